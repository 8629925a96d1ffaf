// A plain stand-in of the Unity engine, not the engine itself: only the members that src/ calls,
// plus Engine, the small part that the host (example/ and tests/) drives: frames, scene loads,
// collisions and keys. No physics solver, renderer or sound output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // A copy of the original's object, at its position, with copies of its other components.
        public static T Instantiate<T>(T original) where T : Object
        {
            var g = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(g.name + "(Clone)");
            copy.transform.position = g.transform.position;
            copy.transform.eulerAngles = g.transform.eulerAngles;
            // Only the object's own components are copied, not its children, unlike Unity's
            // Instantiate, which copies the whole hierarchy.
            foreach (var c in g.components.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.started = false;
                copy.components.Add(k);
            }
            return (T)(original is GameObject ? copy : (Object)copy.components[g.components.IndexOf(original as Component)]);
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        Vector3 angles;
        readonly List<Transform> children = new();
        public Vector3 position;
        // Each angle is kept in [0, 360).
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Mathf.Wrap(value.x), Mathf.Wrap(value.y), Mathf.Wrap(value.z));
        }
        /// <summary>
        /// Setting a parent only adds this transform to the new parent's list. Unity also removes
        /// it from the old parent, and Unity's parent can be read.
        /// </summary>
        public Transform parent { set => value.children.Add(this); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(angles.x + x, angles.y + y, angles.z + z);
    }

    /// <summary>
    /// Bodies here have no gravity; Engine.Step only moves them by their velocity. A Unity
    /// Rigidbody2D falls under a gravity scale of 1 by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position => new Vector2(transform.position.x, transform.position.y);
    }

    public class BoxCollider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public readonly List<AudioClip> played = new();
        /// <summary>
        /// Both only record the clip in played and make no sound, and PlayOneShot ignores
        /// volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
        public void Play() => played.Add(clip);
    }

    /// <summary>
    /// As record structs, these vectors compare exactly with ==. Unity's == treats vectors that are
    /// very close as equal.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 up => new(0, 1);
        public static Vector2 zero => new(0, 0);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new(0, 1, 0, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public static class Mathf
    {
        // Lerp that goes the short way round the circle; t is clamped to [0, 1].
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Wrap(b - a);
            if (delta > 180) delta -= 360;
            return a + delta * Math.Clamp(t, 0f, 1f);
        }
        internal static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public static class Time
    {
        /// <summary>
        /// The step stays 0.02 s every frame unless set, while Unity's varies from frame to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode { UpArrow, RightArrow, LeftArrow, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new(), letGo = new();
        internal static float vertical;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => letGo.Contains(key);
        /// <summary>
        /// Vertical follows only the Up key and never goes below 0, unlike Unity's default axis,
        /// which Down drives to -1. Any other axis name reads 0 here.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Vertical" ? vertical : 0;
    }

    public static class Application
    {
        public static bool quit;
        /// <summary>
        /// Only raises the flag for the host to read, where Unity closes the player.
        /// </summary>
        public static void Quit() => quit = true;
    }

    // The engine's own part, for the host.
    public static class Engine
    {
        public static Action<string> build;
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new();

        // Drops the scene's objects and pending Invoke calls, then has the host build the new scene.
        public static void Load(string sceneName)
        {
            objects.Clear();
            invokes.Clear();
            SceneManager.active = new Scene(sceneName);
            build?.Invoke(sceneName);
        }

        // One frame: Start once and Update on the behaviours of active objects, then the Invoke
        // calls that fall due, the bodies' moves, and a scene load asked for during the frame.
        public static void Step()
        {
            // The axis eases toward the Up key's state at 3 a second.
            Input.vertical = Math.Clamp(Input.held.Contains(KeyCode.UpArrow) ? 1 : 0, Input.vertical - 3 * Time.deltaTime, Input.vertical + 3 * Time.deltaTime);
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours) Call(b, "Update");
            Time.time += Time.deltaTime;
            foreach (var i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(i);
                Call(i.target, i.method);
            }
            foreach (var r in objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                var p = r.transform.position;
                r.transform.position = new Vector3(p.x + r.velocity.x * Time.deltaTime, p.y + r.velocity.y * Time.deltaTime, p.z);
            }
            Input.letGo.Clear();
            var next = SceneManager.next;
            SceneManager.next = null;
            if (next != null) Load(next);
        }

        // Delivers OnCollisionEnter2D to both objects, unless either one's collider is switched off.
        public static void Collide(GameObject a, GameObject b)
        {
            if (a.GetComponent<BoxCollider2D>()?.enabled == false || b.GetComponent<BoxCollider2D>()?.enabled == false) return;
            Hit(a, b);
            Hit(b, a);
        }

        static void Hit(GameObject self, GameObject other)
        {
            foreach (var m in self.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnCollisionEnter2D", new Collision2D { gameObject = other });
        }

        public static void Press(KeyCode key) => Input.held.Add(key);

        public static void Release(KeyCode key)
        {
            Input.held.Remove(key);
            Input.letGo.Add(key);
        }

        static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        internal static Scene active;
        internal static string next;
        public static void LoadScene(string sceneName) => next = sceneName;
        public static Scene GetActiveScene() => active;
    }
}
