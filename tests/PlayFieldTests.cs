/*
 * Each test seeds Random with 1 so that spawning repeats run after run, builds the play field and
 * then drives it with Play, a script of lines such as a count followed by held inputs, "show" or
 * "click" followed by a button name. Play returns the whole screen written since the test began,
 * so a later call still holds earlier output, and tests cut it with Substring or IndexOf. Objects
 * are looked up by name with Find, and a few tests move them or set fields directly before playing
 * on.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs of the players, the items and the game, run from the start as a player would: input lines in, screen out.
public class PlayFieldTests
{
    readonly StringWriter screen = new StringWriter();

    public PlayFieldTests()
    {
        Engine.Reset();
        Engine.Out = screen;
        Random.InitState(1);
        PlayField.Build();
    }

    /// <summary>
    /// The result is cumulative: callers that need only the new output drop the length of an
    /// earlier result.
    /// </summary>
    string Play(string input)
    {
        PlayField.Run(new StringReader(input));
        return screen.ToString();
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    // A leaf of the test's own, where the carried item's trigger will be.
    static Rigidbody LeafInFrontOfTheGate()
    {
        Rigidbody leaf = new GameObject("leaf").AddComponent<Rigidbody>();
        leaf.gameObject.AddComponent<BoxCollider>();
        // One unit above the ground on player one's line z = -7, a few units ahead of where player
        // one stands after walking forward a little.
        leaf.position = new Vector3(11, 1, -7);
        return leaf;
    }

    [Fact]
    public void PlayersWalkByTheirAxesRelativeToTheirCameras()
    {
        Play("50 VerticalKeyboard=1\n20 HorizontalGamepad1=-1");

        // Character1 starts at (8, 0, -7), so 50 lines of forward input carrying it to x = 13
        // means 0.1 units for each counted step.
        Assert.Equal("(13.00, 0.00, -7.00)", Find<Transform>("Character1").position.ToString());
        Assert.Equal("(8.00, 0.00, 9.00)", Find<Transform>("Character2").position.ToString());
    }

    [Fact]
    public void PlayerPicksUpTheNearestFreeItemInReachCarriesItAndDropsIt()
    {
        PlayerController player = Find<PlayerController>("Character1");
        CarryableItem axe = Find<CarryableItem>("Axe"), trumpet = Find<CarryableItem>("Trumpet");
        axe.transform.position = new Vector3(9.5f, 0, -7);
        // From player one at x = 8 the axe is 1.5 away and the trumpet 1.8, so the nearer axe is
        // the one picked up.
        trumpet.transform.position = new Vector3(6.2f, 0, -7);

        Play("1 PickupKeyboard\n10 VerticalKeyboard=1");
        Assert.Same(player, axe.carriedBy);
        Assert.Null(trumpet.carriedBy);
        // After 10 forward steps the player is at x = 9 and the carried axe sits one unit ahead,
        // at x = 10.
        Assert.Equal("(10.00, 0.00, -7.00)", axe.transform.position.ToString());
        Find<Transform>("Character2").position = new Vector3(10, 0, -6);
        // Character2 now stands one unit from the axe and presses pickup, yet the axe stays with
        // player one, because an item that is carried is not free.
        Play("1 PickupGamepad1");
        Assert.Same(player, axe.carriedBy);

        // The first pickup drops the axe at x = 10; the 35 steps take the player 3.5 units past
        // it, so the last pickup finds nothing in reach.
        Play("1 PickupKeyboard\n35 VerticalKeyboard=1\n1 PickupKeyboard");
        Assert.Null(axe.carriedBy);
        Assert.Equal("(10.00, 0.00, -7.00)", axe.transform.position.ToString());
        Assert.False(player.IsCarryingItem());
    }

    [Fact]
    public void AxeRiffsOnWaveAndPushesLeavesInFrontOnlyInTheRiffWindowWhileCarried()
    {
        WaveScript waver = Find<WaveScript>("Character1");
        Transform axe = Find<Transform>("Axe");
        axe.position = new Vector3(9.5f, 0, -7);
        // Turning 90 degrees about y maps the forward (0, 0, 1) to (1, 0, 0), so the axe faces +x,
        // toward the leaf.
        axe.rotation = Quaternion.Euler(0, 90, 0);
        Rigidbody leaf = LeafInFrontOfTheGate();

        // Waving with empty hands for 150 steps must neither push the leaf nor log a riff.
        Play("150 WaveKeyboard");
        Assert.True(waver.waving);
        Assert.Equal(0f, leaf.velocity.magnitude);
        Assert.DoesNotContain("Riff", screen.ToString());

        // The player picks up the axe, steps forward, starts a wave and the field runs 90 steps;
        // the riff is logged but the leaf does not move until 20 steps later, inside the riff
        // window.
        Play("1\n1 PickupKeyboard\n1 VerticalKeyboard=1\n1 WaveKeyboard\n90");
        Assert.False(waver.waving);
        Assert.Contains("Character1: Riff", screen.ToString());
        Assert.Equal(0f, leaf.velocity.magnitude);
        Play("20");
        Assert.True(leaf.velocity.x > 0);
    }

    [Fact]
    public void TrumpetPushesLeavesInFrontOnlyWhileWaveIsHeldWithItsSounds()
    {
        Find<Transform>("Trumpet").position = new Vector3(9.5f, 0, -7);
        Rigidbody leaf = LeafInFrontOfTheGate();

        // Holding the trumpet without waving leaves the leaf untouched for 20 steps.
        Play("1 PickupKeyboard\n1 VerticalKeyboard=1\n20");
        Assert.Equal(0f, leaf.velocity.magnitude);

        string log = Play("50 WaveKeyboard\n1");
        Assert.True(leaf.velocity.x > 0);
        // The check 0 <= start also proves that "trumpet start" was found; the stop sound comes
        // after the final step without the wave.
        int start = log.IndexOf("trumpet start"), middle = log.IndexOf("trumpet middle"), stop = log.IndexOf("trumpet stop");
        Assert.True(0 <= start && start < middle && middle < stop);
    }

    [Theory]
    [InlineData("1 Wave1")]
    [InlineData("click menu-start")]
    public void StartMenuHandsTheCamerasToThePlayersAndShowsTheGameUI(string start)
    {
        string menu = Play("show");
        Assert.Contains("camera MenuCamera on", menu);
        Assert.DoesNotContain("PlayerOneLeafCount", menu);

        // The menu's output is cut off so that the checks see only what was shown after the start.
        string game = Play(start + "\nshow").Substring(menu.Length);
        Assert.Contains("camera Camera1 on", game);
        Assert.Contains("camera Camera2 on", game);
        Assert.DoesNotContain("MenuCamera", game);
        Assert.Contains("slider PlayerOneLikes: 0", game);
    }

    [Fact]
    public void LeavesFallOnBothHalvesAndEachHalfsCountFollowsThem()
    {
        Play("1 Wave1\n500");

        int one = int.Parse(Find<Text>("PlayerOneLeafCount").text), two = int.Parse(Find<Text>("PlayerTwoLeafCount").text);
        Assert.True(one > 0 && two > 0);
        // The two counts must add up to every leaf still active in the field, whatever the spawner
        // has placed after 500 steps.
        Assert.Equal(GameObject.FindGameObjectsWithTag("leaf").Length, one + two);
    }

    [Fact]
    public void MayorStopsAtEachGateAndJudgesTheWavingAndTheLeaves()
    {
        string log = Play("1 Wave1\n900\nshow");

        MainController controller = Find<MainController>("MainController");
        Assert.True(controller.playerOneLikes > 0 && controller.playerTwoLikes > 0);
        Assert.Contains("Mayor: Waving on", log);
        Assert.Contains("You didn't wave to the mayor! >:(", log);
        Assert.Contains("Lost " + controller.playerOneLikes + " likes", log);
        Assert.Contains("Lost " + controller.playerTwoLikes + " likes", log);
        Assert.Contains("mayoraudio_good: sound", log);
        Assert.Contains("slider PlayerOneLikes: " + controller.playerOneLikes, log);
    }

    [Fact]
    public void GameIsOverWhenAPlayerReachesTheLikesLimit()
    {
        Play("1 Wave1");
        // Set after the start so that the next step runs the game's limit check with player one at
        // 960.
        Find<MainController>("MainController").playerOneLikes = 960;

        string log = Play("1\nshow");
        Assert.Contains("text PlayerOneScore: :0", log);
        Assert.Contains("text PlayerTwoScore: :960", log);
        Assert.Contains("text RedLoses", log);
        Assert.Contains("text BlueWins", log);
        Assert.DoesNotContain("text RedWins", log);
        // With the game over, "show" no longer lists Character1, so the field is not shown.
        Assert.DoesNotContain("Character1 at", log);
    }

    [Fact]
    public void GameOverButtonEndsTheGameRestartBuildsTheFieldAnewAndQuitEndsTheProgram()
    {
        string log = Play("1 Wave1\n1 GameOver\nshow\nclick gameover-restart\nshow\nclick menu-quit\nshow");

        // The restart writes "scene PlayField", which splits the game-over screen from the rebuilt
        // field.
        string over = log.Substring(0, log.IndexOf("scene PlayField")), anew = log.Substring(over.Length);
        Assert.Contains("text RedWins", over);
        Assert.Contains("text BlueWins", over);
        Assert.DoesNotContain("Character1 at", over);
        Assert.Contains("camera MenuCamera on", anew);
        // The rebuild puts Character1 back at its start and the field with no leaves at all.
        Assert.Contains("Character1 at (8.00, 0.00, -7.00)", anew);
        Assert.Contains("leaves: 0", anew);
        Assert.EndsWith("quit" + System.Environment.NewLine, log);
    }

    [Fact]
    public void WavingBesideYourGateHalvesTheLikesYouLose()
    {
        // No leaves are spawned, so the field holds only the eight placed here, four on each half
        // at x = -10.
        Find<Spawner>("Spawner").maxSpawns = 0;
        foreach (float z in new[] { -3f, -4, -5, -6, 3, 4, 5, 6 })
            new GameObject("leaf") { tag = "leaf" }.transform.position = new Vector3(-10, 1, z);

        string log = Play("1 Wave1\n50 VerticalKeyboard=1\n900 WaveKeyboard WaveGamepad1");

        MainController controller = Find<MainController>("MainController");
        Assert.Contains("Perfect waving!", log);
        Assert.Contains("Wave closer to the gate!", log);
        // Each half holds four leaves; player one, who walked to the gate, loses 2 of them and
        // player two, who waved from afar, all 4.
        Assert.Equal((2, 4), (controller.playerOneLikes, controller.playerTwoLikes));

        // both wave beside their gates and are judged before either's leaves: each keeps their halving
        controller.playerTwoWaver.playerTransform.position = controller.playerTwoWaver.wallGateTransform.position;
        controller.playerOneWaver.waving = controller.playerTwoWaver.waving = true;
        controller.CheckWaving(1);
        controller.CheckWaving(2);
        // Both were judged beside their gates before their leaves, so each adds half of 4: player
        // one goes from 2 to 4 and player two from 4 to 6.
        controller.CheckLikes(1);
        controller.CheckLikes(2);
        Assert.Equal((4, 6), (controller.playerOneLikes, controller.playerTwoLikes));
    }
}
