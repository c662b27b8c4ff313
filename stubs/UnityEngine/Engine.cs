// Stand-in for the Unity engine: the frame loop, the physics step, input, time and the console log that is
// its screen and speakers; Frame, Reset, Input.Hold and SceneManager.Register are the host's calls into it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = System.Console.Out;
        public static bool QuitRequested;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        internal static void Log(string line) => Out.WriteLine($"{Time.time:0.00} {line}");

        // Empties the scene and starts the clock and the input anew.
        public static void Reset()
        {
            Clear();
            doomed.Clear();
            Time.frame = 0;
            QuitRequested = false;
            Input.Hold();
            Input.EndFrame();
        }

        // One frame, which is one fixed step.
        public static void Frame()
        {
            Time.frame++;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            SendAll("FixedUpdate");
            Step();
            SendAll("Update");
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
                source.Tick();
            Input.EndFrame();
            foreach (Object o in doomed.ToList())
                Kill(o);
            doomed.Clear();
            SceneManager.Load();
        }

        internal static void Clear()
        {
            foreach (GameObject o in objects.ToList())
                Kill(o);
            touching.Clear();
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled)
                    Send(b, message);
            }
        }

        // Script messages are private methods, called by name.
        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        // Moves the bodies, then tells triggers and solid colliders which bodies lie inside them.
        static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.velocity = body.velocity * Mathf.Max(0, 1 - body.drag * Time.fixedDeltaTime);
                    body.position += body.velocity * Time.fixedDeltaTime;
                }
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            var inside = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                Rigidbody own = a.attachedRigidbody;
                if (!a.isTrigger && own)
                    continue;
                foreach (Collider b in colliders)
                {
                    Rigidbody body = b.attachedRigidbody;
                    // Only the body's position point is tested against the collider's shape,
                    // unlike Unity, which tests the two colliders' shapes for overlap. Bodies are
                    // not pushed apart either.
                    if (body && body != own && a.Contains(a.transform.InverseTransformPoint(body.position)))
                        inside.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in inside)
            {
                bool enter = !touching.Contains((a, b));
                // Messages go only to scripts on the trigger's side or the body-less collider's
                // side, and no Exit or OnCollisionStay message is sent. Unity also tells the other
                // side and sends these.
                foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>())
                {
                    if (a.isTrigger)
                    {
                        if (enter)
                            Send(m, "OnTriggerEnter", b);
                        Send(m, "OnTriggerStay", b);
                    }
                    else if (enter)
                        Send(m, "OnCollisionEnter", new Collision(b.gameObject));
                }
            }
            touching = inside;
        }

        // A destroyed game object takes its components and children with it.
        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            o.destroyed = true;
            if (o is Component component)
                component.gameObject.components.Remove(component);
            if (!(o is GameObject g))
                return;
            objects.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (Component c in g.components)
                c.destroyed = true;
            foreach (Transform child in g.transform.children.ToList())
                Kill(child.gameObject);
        }
    }

    public static class Time
    {
        internal static int frame;
        public static float time => frame * fixedDeltaTime;
        /// <summary>
        /// Every frame lasts exactly one fixed step here, whereas Unity's deltaTime outside
        /// FixedUpdate is the measured time of the frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // The host's part: holds the buttons "NAME" and sets the axes "NAME=VALUE"; all others are released.
        public static void Hold(params string[] inputs)
        {
            held.Clear();
            axes.Clear();
            foreach (string input in inputs)
            {
                string[] parts = input.Split('=');
                if (parts.Length == 1)
                    held.Add(input);
                else
                    axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }

        internal static void EndFrame() => last = new HashSet<string>(held);

        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => held.Contains(name) && !last.Contains(name);
        public static bool GetButtonUp(string name) => last.Contains(name) && !held.Contains(name);
        /// <summary>
        /// Gives the set value at once and 0 for an unknown name. Unity's keyboard axes instead
        /// move toward the input over time, and Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Log("quit");
            Engine.QuitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static string next;

        public static void Register(string name, System.Action build) => scenes[name] = build;

        // Takes effect at the end of the frame: everything is destroyed and the scene built anew.
        public static void LoadScene(string name) => next = name;

        internal static void Load()
        {
            if (next == null)
                return;
            string name = next;
            next = null;
            Engine.Clear();
            Engine.Log("scene " + name);
            scenes[name]();
        }
    }
}
