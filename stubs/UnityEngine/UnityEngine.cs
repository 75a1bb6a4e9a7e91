// Stands in for the Unity engine (UnityEngine), which is not rebuilt: only the members that the game's scripts,
// the example and the tests call, each doing its work on the console.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<GameObject> destroyed = new List<GameObject>();

        public virtual string name { get; set; }

        /// <summary>Copies the object with its components and children under parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            // Copied components get no Awake here, unlike Unity, which runs Awake on the new
            // components of an active copy.
            foreach (Component component in original.components.Skip(1))   // [0] is the transform
                copy.Attach(component.Copy());
            for (int i = 0; i < original.transform.childCount; i++)
                Instantiate(original.transform.GetChild(i).gameObject, copy.transform);
            return copy;
        }

        /// <summary>Takes effect when the current message returns, as Unity's does at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => destroyed.Add(obj);

        public static void DestroyImmediate(GameObject obj)
        {
            if (obj == null) return;
            obj.transform.parent = null;
            Forget(obj);
        }

        static void Forget(GameObject obj)
        {
            GameObject.all.Remove(obj);
            for (int i = 0; i < obj.transform.childCount; i++) Forget(obj.transform.GetChild(i).gameObject);
        }

        internal static void DestroyPending()
        {
            GameObject[] pending = destroyed.ToArray();
            destroyed.Clear();
            foreach (GameObject obj in pending) DestroyImmediate(obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            Attach(new RectTransform());   // the game is all UI, and a UI object's transform is a RectTransform
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component and calls its Awake, as Unity does.</summary>
        public Component AddComponent(Type componentType)
        {
            Component component = Attach((Component)Activator.CreateInstance(componentType));
            // Here Awake runs even on an inactive object, and no OnEnable follows. Unity instead
            // waits until the object is active and then also calls OnEnable.
            component.Receive("Awake", null);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls methodName on each component that has it; parameters that value does not fill keep their default.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently, unlike Unity, whose default
            // SendMessage logs an error when there is no receiver.
            foreach (Component component in components.ToArray()) component.Receive(methodName, value);
            DestroyPending();
        }

        /// <summary>The active object of that name.</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(obj => obj.name == name && obj.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();

        internal void Receive(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Select((parameter, i) => i == 0 && value != null ? value : parameter.DefaultValue).ToArray());
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine through.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are not waited on, so the routine ends within this call. Unity
            // instead resumes it over later frames.
            while (routine.MoveNext()) { }
        }
    }

    public record struct Vector2(float x, float y);
    public record struct Vector3(float x, float y, float z);
    public record struct Color(float r, float g, float b, float a = 1);

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        bool played;
        public bool isPlaying => enabled && played;   // a disabled source is silent

        public void Play()
        {
            if (!enabled) Debug.LogWarning("Can not play a disabled audio source");
            played = enabled;
        }
    }

    public static class Resources
    {
        /// <summary>A Sprite from Resources/PATH.png, its texture's size read from the PNG's header; a TextAsset from Resources/PATH.json; else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (systemTypeInstance == typeof(Sprite) && File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                var texture = new Texture2D { width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
                return new Sprite { name = path, texture = texture };
            }
            if (systemTypeInstance == typeof(TextAsset) && File.Exists(file + ".json"))
                return new TextAsset { name = path, text = File.ReadAllText(file + ".json") };
            return null;
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
        /// <summary>
        /// This only prints and the program keeps running, unlike Unity's player, which closes.
        /// </summary>
        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
