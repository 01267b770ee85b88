// Stand-in for the Unity engine, which can't be had here: only the members that src/ calls, and
// the player loop that the host (example/) drives. Nothing is drawn.
#pragma warning disable 0660, 0661
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in the scene. A destroyed object is false and equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// A component gets its own name, left null, unlike Unity, where a component's name is its
        /// GameObject's.
        /// </summary>
        public string name;
        internal bool destroyed;
        internal static readonly List<Component> scene = new List<Component>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Also finds components on inactive objects, unlike Unity, whose FindObjectOfType skips
        /// them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return scene.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Takes the object out of its parent at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            doomed.Add(obj);
        }

        /// <summary>
        /// Copies the object with its components and children. References inside the copy point
        /// into the copy; click listeners are not copied.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.transform.parent = null;
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(o);
                        if (value is Object inside && map.ContainsKey(inside))
                        {
                            f.SetValue(o, map[inside]);
                        }
                        else if (value is UnityEvent)
                        {
                            f.SetValue(o, new UnityEvent());
                        }
                    }
                }
            }
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
            {
                PlayerLoop.Send(b, "Awake");
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            map[original] = copy;
            copy.components = new List<Component>();
            foreach (Component c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                map[c] = k;
                copy.components.Add(k);
            }
            scene.AddRange(copy.components);
            copy.transform.children = original.transform.children.Select(child => Copy(child.gameObject, map).transform).ToList();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            scene.Add(c);
            // Awake runs at once even on an inactive object and OnEnable never runs, unlike Unity,
            // which sends Awake only once the object is active, followed by OnEnable.
            PlayerLoop.Send(c, "Awake");
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Activating sends nothing, unlike Unity, which calls OnEnable on the object's components.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value && activeInHierarchy)
            {
                PlayerLoop.Disable(this);
            }
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// An object's place among the others: its parent and its children in order.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;
        public Vector3 localEulerAngles { get; private set; }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Turns about z only; the angle stays within 0..360.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            localEulerAngles = new Vector3(0, 0, (localEulerAngles.z + z) % 360);
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    /// <summary>
    /// Every object in this game is a UI object, so this is every object's transform.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        /// <summary>
        /// One object per file under Resources/path beside the program, named by its file name
        /// without extension, in name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            return LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(o => o.name == Path.GetFileName(path));
        }
    }

    /// <summary>
    /// Repeatable when the environment variable RANDOM_SEED holds a seed.
    /// </summary>
    public static class Random
    {
        static readonly System.Random random = int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    /// <summary>
    /// Saved ints, kept as key=value lines in PlayerPrefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// What Unity does each frame, called by the host. Awake runs when a component is added, Start
    /// once before its first Update, Update on components whose object and parents are active, and
    /// OnDisable when an object is deactivated or destroyed, and for every component at quit.
    /// </summary>
    public static class PlayerLoop
    {
        static readonly HashSet<Component> started = new HashSet<Component>();

        public static void Frame(float deltaTime, params Touch[] touches)
        {
            Time.deltaTime = deltaTime;
            Input.touches = touches;
            foreach (MonoBehaviour b in Running())
            {
                if (started.Add(b))
                {
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Running())
            {
                Send(b, "Update");
            }
            foreach (GameObject g in Object.doomed)
            {
                if (g.activeInHierarchy)
                {
                    Disable(g);
                }
                g.transform.SetParent(null);
                Kill(g);
            }
            Object.doomed.Clear();
        }

        public static void Quit()
        {
            // Sends only OnDisable, unlike Unity, which also sends OnApplicationQuit and OnDestroy
            // at quit.
            foreach (MonoBehaviour b in Running())
            {
                Send(b, "OnDisable");
            }
        }

        static MonoBehaviour[] Running()
        {
            return Object.scene.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToArray();
        }

        internal static void Send(Component c, string method)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
        }

        internal static void Disable(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
            {
                Send(b, "OnDisable");
            }
            foreach (Transform child in g.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Disable(child.gameObject);
                }
            }
        }

        /// <summary>
        /// No OnDestroy is sent, unlike Unity, which calls it on each destroyed script that had
        /// been active.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                Object.scene.Remove(c);
            }
            foreach (Transform child in g.transform)
            {
                Kill(child.gameObject);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public Image image;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
