// Stand-in for the Unity engine: the built-in components that the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool isKinematic;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // No turning: the whole force goes into the velocity.
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // A point in the collider's transform, its scale taken out.
        internal abstract bool Contains(Vector3 local);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);

        internal override bool Contains(Vector3 p)
        {
            p = p - center;
            return Mathf.Abs(p.x) <= size.x / 2 && Mathf.Abs(p.y) <= size.y / 2 && Mathf.Abs(p.z) <= size.z / 2;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Contains(Vector3 p) => (p - center).magnitude <= radius;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject other) => gameObject = other;
    }

    public class Animator : Behaviour
    {
        static readonly List<string> names = new List<string>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        /// <summary>
        /// Gives the name's index in a list of the names seen so far, unlike Unity, which returns a
        /// hash of the string.
        /// </summary>
        public static int StringToHash(string name)
        {
            if (!names.Contains(name))
                names.Add(name);
            return names.IndexOf(name);
        }

        public void SetBool(int id, bool value)
        {
            if (bools.GetValueOrDefault(id) != value)
                Engine.Log($"{gameObject.name}: {names[id]} {(value ? "on" : "off")}");
            bools[id] = value;
        }

        public void SetTrigger(int id) => Engine.Log($"{gameObject.name}: {names[id]}");
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        float startAt = -1;

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            startAt = Time.time + delay;
            Tick();
        }

        public void Stop() => startAt = -1;

        // Logs the sound when it starts.
        internal void Tick()
        {
            if (startAt < 0 || Time.time < startAt - 0.001f)
                return;
            startAt = -1;
            Engine.Log($"{gameObject.name}: sound {clip?.name}".TrimEnd());
        }
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }

    public class Camera : Behaviour { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// This is a plain field here. Unity's Renderer.material is a property that makes the
        /// renderer its own copy of the shared material on first use.
        /// </summary>
        public Material material = new Material();
    }

    public class Font : Object { }

    // Unity's is the transform of a UI object; here it sits beside the transform, on each object with a UI Text.
    public class RectTransform : Component
    {
        public Vector2 pivot, sizeDelta;
    }
}
