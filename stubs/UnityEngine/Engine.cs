// Stand-in for the Unity engine, which can't run here: only the types and members the scripts call,
// run as plain .NET objects, and what a scene set up in code needs (marked "stand-in only").
using System;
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
        public string name;

        public static void Destroy(Object obj)
        {
            GameObject.all.Remove(obj as GameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        // Stand-in only: the objects of the loaded scene, in the order they were made.
        public static List<GameObject> all = new List<GameObject>();
        // Stand-in only: Unity's transform.parent.
        public GameObject parent;
        public bool activeSelf = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        public static GameObject Find(string name)
        {
            return all.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine through at once; as in Unity, what it throws is logged.
        public void StartCoroutine(IEnumerator routine)
        {
            try
            {
                while (routine.MoveNext()) { }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        // Stand-in only: sends a message (Awake, Start) to the script if it has one, logging what it throws.
        internal void SendMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
            Debug.Log(gameObject.name + " animator: " + name);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);
        public static readonly Color green = new Color(0, 1, 0);
        public static readonly Color red = new Color(1, 0, 0);
        public static readonly Color white = new Color(1, 1, 1);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        // A per-user folder; a host or a test may point it elsewhere.
        public static string persistentDataPath = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TicketControl")).FullName;
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in calls)
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: how each named scene is set up (the host registers them), and the loaded one.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string loadedScene;

        // Drops the scene's objects but the kept ones, sets up the named scene, then sends Awake and
        // Start to its scripts; an inactive or destroyed object gets neither.
        public static void LoadScene(string sceneName)
        {
            GameObject.all.RemoveAll(o => !o.kept);
            int first = GameObject.all.Count;
            scenes[sceneName]();
            loadedScene = sceneName;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject made in GameObject.all.GetRange(first, GameObject.all.Count - first))
                scripts.AddRange(made.components.OfType<MonoBehaviour>());
            foreach (string message in new[] { "Awake", "Start" })
                foreach (MonoBehaviour script in scripts)
                    if (GameObject.all.Contains(script.gameObject) && script.gameObject.activeInHierarchy)
                        script.SendMessage(message);
        }
    }
}
