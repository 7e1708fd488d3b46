// Stand-in for the Unity engine: only the members the game's scripts call, and a frame loop in
// place of Unity's player loop. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// The copy starts at the origin with a fresh Transform, since the original's is skipped,
        /// unlike Unity, which places the clone at the original's position.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            foreach (Component c in original.components.Skip(1).Select(c => (Component)c.MemberwiseClone()))
            {
                c.gameObject = copy;
                copy.components.Add(c);
            }
            return copy;
        }

        /// <summary>
        /// With no delay the object counts as destroyed at once, unlike Unity, which defers
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.timers.Add((Engine.now + t, () => Destroy(obj)));
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject g && Engine.objects.Remove(g))
            {
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        // An asset (a prefab) stays out of the scene.
        public GameObject(string name, bool asset = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!asset)
            {
                Engine.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A message that no component handles is dropped silently here, while Unity by default
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string method) => components.ForEach(c => c.Call(method));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        public Vector2 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);

        public void InvokeRepeating(string method, float time, float repeatRate) => Schedule(Engine.now + time, method, repeatRate);

        // A destroyed script gets no more calls.
        void Schedule(double due, string method, float every) => Engine.timers.Add((due, () =>
        {
            if (this != null)
            {
                if (every > 0)
                {
                    Schedule(due + every, method, every);
                }
                Call(method);
            }
        }));
    }

    public class Animator : Component
    {
        // No animation plays: the trigger is kept.
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class SerializeField : Attribute
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float k = maxDistanceDelta / Distance(current, target);
            return k < 1 ? new Vector2(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k) : target;
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static List<KeyCode> pressed = new(), down = new();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // The host's key press, seen by the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only the quitting event is raised and nothing stops, unlike a built Unity player, which
        /// then shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // The player loop: the host calls Frame once a frame.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        // Due invokes and destroys, by game time.
        internal static readonly List<(double due, Action action)> timers = new();
        internal static double now;

        static MonoBehaviour[] Scripts(bool started) => Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.started == started).ToArray();

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            (Input.down, Input.pressed) = (Input.pressed, new());

            for (MonoBehaviour[] fresh; (fresh = Scripts(false)).Length > 0;)
            {
                foreach (MonoBehaviour s in fresh)
                {
                    s.started = true;
                    s.Call("Start");
                }
            }
            // The margin keeps float frame lengths from making a due call a frame late.
            foreach (var t in timers.Where(t => t.due <= now + 1e-4).ToArray())
            {
                timers.Remove(t);
                t.action();
            }
            foreach (MonoBehaviour s in Scripts(true).Where(s => s != null))
            {
                s.Call("Update");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value, maxValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new();
        static string current;

        // The host's way to register a scene.
        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static Scene GetSceneAt(int index) => new Scene { name = current };

        /// <summary>
        /// The old objects go and the new scene is built within this call, unlike Unity, which
        /// finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            Engine.objects.ToList().ForEach(g => Object.Destroy(g));
            Engine.timers.Clear();
            current = name;
            scenes[name]();
        }
    }
}
