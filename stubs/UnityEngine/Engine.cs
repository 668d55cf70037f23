// A plain stand-in for the Unity engine, written for this project. It is not the engine: it holds
// only what src/ calls and what the host's part in example/ needs to drive it: objects, the frame
// loop, time, input, scenes and the application.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            obj.destroyed = true;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                return;
            }
            Engine.objects.Remove(go);
            foreach (Component component in go.components) component.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null) go = ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>Calls the named method, private ones too, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed) behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
        }

        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Vector3 local;

        public Transform parent { get; private set; }

        /// <summary>The world position; a child keeps its offset to its parent.</summary>
        public Vector3 position
        {
            get { return parent == null ? local : parent.position + local; }
            set { local = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode { R, LeftShift }

    /// <summary>The host holds axes and presses buttons or keys; a press lasts one frame.</summary>
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> pressed = new HashSet<string>();

        public static float GetAxisRaw(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key.ToString());
        }
    }

    public static class Application
    {
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>The engine's loop, for the host to call.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        /// <summary>Starts afresh with the scenes in build order and loads scene 0.</summary>
        public static void Begin(string[] sceneNames, Action<Scene> sceneLoaded)
        {
            objects.Clear();
            invokes.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.axes.Clear();
            Input.pressed.Clear();
            Application.quitRequested = false;
            SceneManager.sceneNames = sceneNames;
            SceneManager.sceneLoaded = sceneLoaded;
            SceneManager.LoadScene(0);
            SceneManager.LoadPending();
        }

        /// <summary>Runs one frame of the given real seconds.</summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.awoken || behaviour.destroyed) continue;
                behaviour.awoken = true;
                behaviour.Call("Awake", null);
            }
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started || !behaviour.enabled || behaviour.destroyed) continue;
                behaviour.started = true;
                behaviour.Call("Start", null);
            }
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.enabled && !behaviour.destroyed) behaviour.Call("Update", null);
            }
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.due > Time.time) continue;
                invokes.Remove(invocation);
                if (!invocation.target.destroyed) invocation.target.Call(invocation.method, null);
            }
            foreach (AudioSource source in Live<AudioSource>())
            {
                if (source.isPlaying) source.time += seconds;
            }
            Input.pressed.Clear();
            SceneManager.LoadPending();
        }

        internal static List<T> Live<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component component in go.components)
                {
                    if (component is T match) found.Add(match);
                }
            }
            return found;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>A load asked for during a frame happens at the frame's end.</summary>
    public static class SceneManager
    {
        public static string[] sceneNames = new string[0];
        public static Action<Scene> sceneLoaded;
        private static Scene active;
        private static int pending = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pending = Array.IndexOf(sceneNames, sceneName);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.kept) Object.Destroy(go);
            }
            active = new Scene { name = sceneNames[pending], buildIndex = pending };
            pending = -1;
            if (sceneLoaded != null) sceneLoaded(active);
        }
    }
}
