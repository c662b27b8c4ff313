// The start: does the engine's part for the scene "PlayField". It builds the play field from the game's
// scripts, then runs frames on typed input. See the README for the input lines.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main builds the scene itself before reading any input. Run then registers the same Build method,
/// so a later LoadScene of PlayField clears everything and calls Build again.
/// </summary>
public static class PlayField
{
    public static void Main()
    {
        Build();
        Run(System.Console.In);
    }

    // Reads "N [NAME | NAME=VALUE]...", "click BUTTON" and "show" lines until the input or the game ends.
    public static void Run(TextReader input)
    {
        // SceneManager.Load looks the queued name up in its dictionary at the end of a frame.
        // Without this entry, a LoadScene("PlayField") would throw KeyNotFoundException.
        SceneManager.Register("PlayField", Build);
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Everything after # is dropped, and repeated spaces give no empty words. For example,
            // "50 Pickup Horizontal=1 # walk" gives 50, Pickup and Horizontal=1. A blank or
            // comment-only line gives no words and is skipped.
            string[] words = line.Split('#')[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "show")
            {
                Show();
            }
            else if (words[0] == "click")
            {
                Click(words[1]);
                // Running one frame after the click lets anything queued for the frame's end, such
                // as a LoadScene, take effect before the next line is read.
                Engine.Frame();
            }
            else
            {
                // Hold releases every input not named here, so the line's buttons and axes hold
                // for exactly its frames. A button counts as down only in the first of them,
                // because each frame's end copies the held set into last.
                Input.Hold(words[1..]);
                // The count must parse as an integer. A count of 0 or less runs no frame, and a
                // quit during the run stops it early.
                for (int i = int.Parse(words[0]); i > 0 && !Engine.QuitRequested; i--)
                {
                    Engine.Frame();
                }
                // This clears the held buttons but not last. So a button named again on the very
                // next frame line still counts as held and gives no new GetButtonDown. A line such
                // as "1" that holds nothing in between releases it.
                Input.Hold();
            }
        }
    }

    public static void Build()
    {
        Make<InputManager>("InputManager");
        foreach (string sound in new[] { "playeraudio_waving", "mayoraudio_good", "mayoraudio_bad", "mayoraudio_waving" })
        {
            Make<AudioSource>(sound);
        }

        // the leaf prefab lies under an inactive holder, so that it counts as no leaf
        Transform prefabs = Make<Transform>("Prefabs");
        prefabs.gameObject.SetActive(false);
        Rigidbody leaf = Make<Rigidbody>("Leaf", prefabs);
        // With drag 2 and the fixed 0.02 s step, each frame keeps 1 - 2 × 0.02 = 0.96 of a leaf's
        // velocity.
        leaf.drag = 2;
        leaf.gameObject.tag = "leaf";
        leaf.gameObject.AddComponent<MeshRenderer>();
        leaf.gameObject.AddComponent<BoxCollider>();
        Spawner spawner = Make<Spawner>("Spawner", null, 0, 1, 0);
        spawner.objectToSpawn = leaf.gameObject;
        spawner.materials = new[] { new Material { name = "red" }, new Material { name = "yellow" }, new Material { name = "brown" } };
        LeafCounterScript leafCounter = Make<LeafCounterScript>("LeafCounter");
        // This solid box has no Rigidbody, so it is tested against every body each step and sends
        // OnCollisionEnter to the LeafKiller beside it. Around (30, 0, 0) it spans x 25 to 35, y
        // -20 to 20 and z -50 to 50.
        BoxCollider edge = Make<BoxCollider>("LeafKiller", null, 30, 0, 0);
        edge.size = new Vector3(10, 40, 100);
        edge.gameObject.AddComponent<LeafKiller>();

        // child 0 of the canvas is the in-game UI, shown when the start menu starts the game
        Transform canvas = Make<Transform>("Canvas");
        Transform ingameUI = Make<Transform>("IngameUI", canvas);
        ingameUI.gameObject.SetActive(false);
        MainController mainController = Make<MainController>("MainController");
        mainController.leafCounter = leafCounter;
        mainController.playerOneSlider = Make<Slider>("PlayerOneLikes", ingameUI);
        mainController.playerTwoSlider = Make<Slider>("PlayerTwoLikes", ingameUI);
        Make<Text>("PlayerOneLeafCount", ingameUI);
        Make<Text>("PlayerTwoLeafCount", ingameUI);
        mainController.textController = Make<TextController>("TextController", ingameUI);
        mainController.textController.textFont = new Font();

        Camera menuCamera = Make<Camera>("MenuCamera", null, -40, 10, 0);
        // Euler(20, 90, 0) turns the view toward +x and tilts it 20 degrees down, looking from
        // (-40, 10, 0) toward the field. Both player cameras start with this rotation.
        menuCamera.transform.rotation = Quaternion.Euler(20, 90, 0);
        Make<StartMenu>("StartMenu", canvas).menuCamera = menuCamera;

        Transform gameOverUI = Make<Transform>("GameOverUI", canvas);
        gameOverUI.gameObject.SetActive(false);
        GameOverScreen gameOver = Make<GameOverScreen>("GameOverScreen", canvas);
        gameOver.menuCamera = menuCamera;
        gameOver.gameOverUI = gameOverUI.gameObject;
        gameOver.ingameUI = ingameUI.gameObject;
        gameOver.redWin = Make<Text>("RedWins", gameOverUI).gameObject;
        gameOver.redLose = Make<Text>("RedLoses", gameOverUI).gameObject;
        gameOver.blueWin = Make<Text>("BlueWins", gameOverUI).gameObject;
        gameOver.blueLose = Make<Text>("BlueLoses", gameOverUI).gameObject;
        gameOver.player1Score = Make<Text>("PlayerOneScore", gameOverUI);
        gameOver.player2Score = Make<Text>("PlayerTwoScore", gameOverUI);
        gameOver.player1Leaves = Make<Text>("PlayerOneLeaves", gameOverUI);
        gameOver.player2Leaves = Make<Text>("PlayerTwoLeaves", gameOverUI);

        // each player: a root with a camera and a character; z < 0 is player 1's half
        for (int number = 1; number <= 2; number++)
        {
            float z = number == 1 ? -7 : 7;
            Transform root = Make<Transform>("Player" + number);
            // The camera must share its root with the character, since PlayerController.Start
            // finds it among the children of the character's parent.
            Camera camera = Make<Camera>("Camera" + number, root);
            camera.enabled = false;
            camera.transform.rotation = menuCamera.transform.rotation;
            Animator character = Make<Animator>("Character" + number, root, 8, 0, z);
            PlayerController player = character.gameObject.AddComponent<PlayerController>();
            player.playerNumber = number;
            camera.gameObject.AddComponent<ThirdPersonCamera>().player = player;
            WaveScript waver = character.gameObject.AddComponent<WaveScript>();
            waver.playerTransform = character.transform;
            // the gate beside the point where the mayor stops for this player
            waver.wallGateTransform = Make<Transform>("Gate" + number, null, 13, 0, z);
            if (number == 1)
            {
                mainController.playerOneWaver = waver;
            }
            else
            {
                mainController.playerTwoWaver = waver;
            }
        }

        MayorDriver mayor = Make<MayorDriver>("Mayor");
        mayor.mainController = mainController;
        // Being kinematic, it is not moved by velocity or drag in the physics step. As a body it
        // can still be found inside triggers and the LeafKiller box.
        mayor.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        mayor.gameObject.AddComponent<Animator>();

        Item<AxeScript>("Axe", 5, -10).gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "riff", length = 4 };
        GameObject trumpet = Item<TrumpetScript>("Trumpet", 5, 10).gameObject;
        foreach (string sound in new[] { "start", "middle", "stop" })
        {
            trumpet.AddComponent<AudioSource>().clip = new AudioClip { name = "trumpet " + sound, length = 0.5f };
        }
    }

    // An item that a player can carry, with its particles and its script on a trigger in front of it.
    static T Item<T>(string name, float x, float z) where T : Component, new()
    {
        // The trigger sits at local (0, 0, 1.5) with center (0, 1, 0) and size (2, 2, 3). In the
        // item's own frame it covers x -1 to 1, y 0 to 2 and z 0 to 3, so it lies ahead along the
        // item's forward.
        Transform item = Make<CarryableItem>(name, null, x, 0, z).transform;
        Make<ParticleSystem>(name + "Particles", item);
        BoxCollider trigger = Make<BoxCollider>(name + "Script", item, 0, 0, 1.5f);
        trigger.isTrigger = true;
        trigger.center = new Vector3(0, 1, 0);
        trigger.size = new Vector3(2, 2, 3);
        // The script goes on the trigger's object, which is the one that receives OnTriggerEnter
        // and OnTriggerStay for each body inside the box.
        return trigger.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// GetComponent first returns a component the new object already has, such as its Transform. So
    /// Make&lt;Transform&gt; gives that one instead of adding another.
    /// </summary>
    static T Make<T>(string name, Component parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y, z);
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    // The scene's buttons; each works while the UI that holds it is shown.
    static void Click(string button)
    {
        StartMenu menu = Object.FindObjectOfType<StartMenu>();
        GameOverScreen gameOver = GameObject.Find("GameOverUI") ? Object.FindObjectOfType<GameOverScreen>() : null;
        // Unity's bool conversion of an Object is false for null and for a destroyed object, so a
        // missing menu or game-over screen skips its buttons.
        if (menu && button == "menu-start")
        {
            menu.StartGame();
        }
        else if (menu && button == "menu-quit")
        {
            menu.Quit();
        }
        else if (gameOver && button == "gameover-restart")
        {
            gameOver.RestartGame();
        }
        else if (gameOver && button == "gameover-quit")
        {
            gameOver.Quit();
        }
        else
        {
            Engine.Out.WriteLine("  no button " + button + " on the screen");
        }
    }

    // What the screen shows.
    static void Show()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Engine.Out.WriteLine($"  text {text.gameObject.name}: {text.text}");
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            Engine.Out.WriteLine($"  slider {slider.gameObject.name}: {slider.value}");
        }
        foreach (Camera camera in Object.FindObjectsOfType<Camera>())
        {
            if (camera.enabled)
            {
                Engine.Out.WriteLine($"  camera {camera.gameObject.name} on");
            }
        }
        foreach (string name in new[] { "Character1", "Character2", "Mayor", "Axe", "Trumpet" })
        {
            GameObject shown = GameObject.Find(name);
            if (shown)
            {
                Engine.Out.WriteLine($"  {name} at {shown.transform.position}");
            }
        }
        Engine.Out.WriteLine($"  leaves: {GameObject.FindGameObjectsWithTag("leaf").Length}");
    }
}
