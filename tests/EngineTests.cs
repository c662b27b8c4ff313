/*
 * Each test resets the shared engine, sends its output to a StringWriter, builds a few objects by
 * hand, runs a number of frames and then checks positions, velocities, texts or the log. Make
 * creates a GameObject, places it and returns the asked component, while Body adds a Rigidbody and
 * a BoxCollider. The engine's state is static and shared by every test, so parallel runs are
 * switched off for the whole assembly.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs that run on the engine alone, each through the scripts as the engine runs them.
public class EngineTests
{
    /// <summary>
    /// Receives all that the engine writes through Engine.Out; the TextController test searches it
    /// for the logged text.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this Reset gives every test an empty world and
    /// a fresh log.
    /// </summary>
    public EngineTests()
    {
        Engine.Reset();
        Engine.Out = log;
    }

    static T Make<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        // Looks for the component first because every GameObject already gets a Transform in its
        // constructor; Make<Transform> returns that one and adds no second Transform.
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    static Rigidbody Body(float x, float y, float z)
    {
        Rigidbody body = Make<Rigidbody>("body", x, y, z);
        body.gameObject.AddComponent<BoxCollider>();
        return body;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    [Fact]
    public void SpawnerSpawnsLeavesUpToMaxSpawns()
    {
        Transform holder = Make<Transform>("holder");
        // The holder is made inactive, and the template leaf is parented under it, so
        // FindGameObjectsWithTag, which keeps only objects active in the hierarchy, counts only
        // the spawned copies.
        holder.gameObject.SetActive(false);
        MeshRenderer leaf = Make<MeshRenderer>("leaf");
        leaf.gameObject.tag = "leaf";
        leaf.transform.SetParent(holder);
        Spawner spawner = Make<Spawner>("spawner");
        spawner.objectToSpawn = leaf.gameObject;
        spawner.materials = new[] { new Material() };
        spawner.interval = 0.1f;
        spawner.maxSpawns = 3;

        Frames(100);

        GameObject[] leaves = GameObject.FindGameObjectsWithTag("leaf");
        Assert.Equal(3, leaves.Length);
        Assert.All(leaves, l => Assert.Same(spawner.materials[0], l.GetComponent<MeshRenderer>().material));
    }

    [Fact]
    public void LeafKillerDestroysWhatComesIntoIt()
    {
        // A 2-unit box at x = 5 lies in the path of body, which moves along +x at 10; bystander
        // sits 3 units off along z and is kept out of that path.
        Make<LeafKiller>("killer", 5).gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        Rigidbody body = Body(0, 0, 0), bystander = Body(0, 0, 3);
        body.velocity = new Vector3(10, 0, 0);

        Frames(30);

        // The implicit bool of Object is false once an object is destroyed, so this checks that
        // body was removed and that bystander was not.
        Assert.False(body);
        Assert.True(bystander);
    }

    [Fact]
    public void BoomWavePushesABodyAwayAndUpThenGoesAndItsQuadGrowsAndFadesWithIt()
    {
        SphereCollider wave = Make<SphereCollider>("boom");
        wave.isTrigger = true;
        wave.radius = 0.1f;
        wave.gameObject.AddComponent<BoomWave>();
        BoomEffectScript effect = Make<BoomEffectScript>("effect");
        effect.transform.SetParent(wave.transform);
        MeshRenderer quad = Make<MeshRenderer>("Quad");
        quad.transform.SetParent(effect.transform);
        // The body starts at x = 2 on the wave's own y and z, so away and up means +x and +y, and
        // z must stay exactly 0.
        Rigidbody body = Body(2, 0, 0);

        Frames(3);
        // Samples the quad after 3 frames, so that the check after 5 more frames compares growth
        // and fading over time and not against the start.
        float scale = quad.transform.localScale.x, alpha = quad.material.color.a;
        Frames(5);

        Assert.True(quad.transform.localScale.x > scale && quad.material.color.a < alpha);
        Assert.True(body.velocity.x > 0 && body.velocity.y > 0 && body.velocity.z == 0);
        Frames(30);
        Assert.False(wave.gameObject);
        Assert.False(quad);
    }

    [Fact]
    public void LeafCounterCountsTheLeavesOnEachHalf()
    {
        Text one = Make<Text>("PlayerOneLeafCount"), two = Make<Text>("PlayerTwoLeafCount");
        Make<LeafCounterScript>("counter");
        // Two leaves lie at negative z and one at positive z, which the counter must report as "2"
        // for player one and "1" for player two.
        foreach (float z in new[] { -1f, -2, 3 })
            Make<Transform>("leaf", 0, 0, z).gameObject.tag = "leaf";

        Frames(1);

        Assert.Equal(("2", "1"), (one.text, two.text));
    }

    [Fact]
    public void TextControllerTextGrowsAndIsRemoved()
    {
        TextController texts = Make<TextController>("texts");
        texts.AddToScene(1, "Perfect waving!");
        Transform text = texts.transform.GetChild(0);

        Frames(10);
        Assert.True(text.localScale.x > 0.3f);
        // The Text stub logs "name: value" whenever its text changes, so this line proves the new
        // object was named newTextObject and was given the text.
        Assert.Contains("newTextObject: Perfect waving!", log.ToString());
        Frames(100);
        Assert.False(text);
    }

    [Fact]
    public void InputManagerGivesPlayerOneTheDeviceUsedLastAndPlayerTwoGamepad1()
    {
        InputManager input = Make<InputManager>("InputManager");

        // Player two is fed from Gamepad1 whatever was used last, so only player two sees the
        // wave, while player one follows Gamepad2, the device used last, and reads its Horizontal
        // of 1.
        Input.Hold("WaveGamepad1", "HorizontalGamepad2=1");
        Frames(1);
        Assert.Equal(1f, input.GetAxis("Horizontal", 1));
        Assert.False(input.GetButton("Wave", 1));
        Assert.True(input.GetButton("Wave", 2));

        Input.Hold("PickupKeyboard");
        Frames(1);
        Assert.True(input.GetButton("Pickup", 1));
        // A keyboard press makes the keyboard player one's device, so the Horizontal of Gamepad2
        // no longer reaches player one and reads 0.
        Assert.Equal(0f, input.GetAxis("Horizontal", 1));
    }
}
