// Stand-in for the Unity engine, which this machine does not have: only the members the game calls.
// Host (below) does the Unity player's part: Awake, Start, frames, invokes and mouse clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        // As in Unity, an object destroyed with its scene compares equal to null.
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public Transform transform;
        readonly List<Component> Components = new List<Component>();
        public GameObject(string name)
        {
            this.name = name;
            Host.Objects.Add(this);
            transform = AddComponent<Transform>();
        }
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake on an added MonoBehaviour at once, but this stub only adds it to
            // the list, so its Awake waits for Host.Start.
            T component = new T { gameObject = this, name = name };
            Components.Add(component);
            if (component is MonoBehaviour behaviour) { Host.Behaviours.Add(behaviour); }
            return component;
        }
        public T GetComponent<T>() => (T)(object)Components.Find(c => c is T);
        public static GameObject Find(string name) => Host.Objects.Find(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        public Transform parent;
        readonly List<Transform> Children = new List<Transform>();
        /// <summary>
        /// Unlike Unity, this does not take the child off its old parent's list and does not keep
        /// its world position; only parent and the new parent's child list change.
        /// </summary>
        public void SetParent(Transform p) { parent = p; p.Children.Add(this); }
        public Transform GetChild(int index) => Children[index];
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Invokes.Add(new Host.Invoked { Target = this, Method = methodName, Due = Time.time + time, Rate = repeatRate });
        }
        public void CancelInvoke(string methodName) { Host.Invokes.RemoveAll(i => i.Target == this && i.Method == methodName); }
        // Unity calls Awake, Start, Update and invoked methods by name, private ones too.
        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class SerializeField : Attribute { }
    public class Header : Attribute { public Header(string header) { } }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// The angles are stored as given, while Unity reads eulerAngles back normalised to 0 to
        /// 360, so -30 would come back as 330 there.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => Host.Button == button;
        public static Vector3 mousePosition => Host.MousePosition;
    }

    public class Camera
    {
        public static Camera main = new Camera();
        /// <summary>
        /// Returns the screen point unchanged, where Unity projects it through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size; }
    public struct RaycastHit2D { public Collider2D collider; }

    public static class Physics2D
    {
        /// <summary>
        /// The direction, scale, rotation and collider offset are ignored: the first box, in
        /// creation order, whose centred size contains the origin is hit, where Unity casts a ray
        /// along the direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject o in Host.Objects)
            {
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                Vector3 p = o.transform.position;
                if (box != null && Math.Abs(origin.x - p.x) <= box.size.x / 2 && Math.Abs(origin.y - p.y) <= box.size.y / 2)
                {
                    return new RaycastHit2D { collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> Load() => File.Exists(Host.PrefsFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsFile)) : new Dictionary<string, string>();
        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static string GetString(string key) => Load().GetValueOrDefault(key, "");
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(Host.PrefsFile, JsonSerializer.Serialize(prefs));
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Animator : Behaviour { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute, isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            // Loads nothing: it gives a new object named after the path when a matching .png
            // exists, else null, where Unity loads the asset itself.
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
        }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag, and frames still run after it.
        /// </summary>
        public static void Quit() { Host.Quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>The stand-in's own driver, in place of the Unity player's loop.</summary>
    public static class Host
    {
        internal class Invoked { public MonoBehaviour Target; public string Method; public float Due, Rate; }
        public static List<GameObject> Objects = new List<GameObject>();
        public static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<Invoked> Invokes = new List<Invoked>();
        public static string PrefsFile = "PlayerPrefs.txt";
        public static bool Quit;
        internal static int Button = -1;
        internal static Vector3 MousePosition;
        static int QueuedButton = -1;
        static Vector3 QueuedPosition;

        /// <summary>Forgets the scene, as loading a new one does.</summary>
        public static void Clear()
        {
            foreach (GameObject o in Objects) { o.destroyed = true; }
            foreach (MonoBehaviour b in Behaviours) { b.destroyed = true; }
            Objects.Clear(); Behaviours.Clear(); Invokes.Clear(); Quit = false; Time.time = 0;
        }
        public static void Start()
        {
            List<MonoBehaviour> created = new List<MonoBehaviour>(Behaviours);
            foreach (MonoBehaviour b in created) { b.Call("Awake"); }
            foreach (MonoBehaviour b in created) { b.Call("Start"); }
        }
        public static void Click(int button, Vector3 position) { QueuedButton = button; QueuedPosition = position; }
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            Button = QueuedButton; MousePosition = QueuedPosition; QueuedButton = -1;
            foreach (Invoked i in Invokes.ToArray())
            {
                while (Invokes.Contains(i) && i.Due <= Time.time)
                {
                    i.Due += i.Rate;
                    i.Target.Call(i.Method);
                }
            }
            foreach (MonoBehaviour b in Behaviours.ToArray()) { if (b.enabled) { b.Call("Update"); } }
            Button = -1;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; public Color color; }
    public class Selectable : Component { public bool interactable = true; }
    public class Button : Selectable { }
    public class Toggle : Selectable { public bool isOn; }
    public class InputField : Selectable { public string text = ""; }
}
