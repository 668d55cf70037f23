// A plain stand-in for the Unity engine, written for this project, not the engine: only what src/
// calls and what the host's part in example/ needs to drive it. Here: objects, frames, scenes.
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

        /// <summary>A GameObject leaves the scene; a component leaves its object.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            // Unlike Unity, which destroys at the end of the frame and takes a GameObject's
            // children with it, this removes the object at once and leaves its children in the
            // scene.
            obj.destroyed = true;
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            Engine.objects.Remove(go);
            foreach (Component part in go.components) part.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            (component != null ? component.gameObject : (GameObject)target).kept = true;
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

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called here.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public bool CompareTag(string value) { return tag == value; }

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

        /// <summary>The object's own component first, then its children's.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                // Inactive children are searched too, which Unity's GetComponentInChildren skips
                // unless asked.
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
                // A method that no behaviour has is skipped silently, whereas Unity reports an
                // error when a message finds no receiver.
                if (behaviour != null && !behaviour.destroyed) behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the method once the given seconds of scaled time have passed.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
        }

        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Vector3 local;

        public Transform parent { get; private set; }

        /// <summary>The position in the world; a child keeps its offset to its parent.</summary>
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
        public static float deltaTime, time, timeScale = 1f, fixedDeltaTime = 0.02f;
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

        public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString()); }
    }

    public static class Application
    {
        public static bool quitRequested;

        public static void Quit() { quitRequested = true; }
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

        /// <summary>
        /// One frame of the given real seconds: Awake once, Start once, then Update on the behaviours
        /// of active objects, the Invoke calls that are due, and a scene load asked for meanwhile.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Unity calls Awake when an object is created or loaded; here it waits for the next
            // frame. No FixedUpdate, LateUpdate or physics step runs either.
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

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        public static void LoadScene(string sceneName) { pending = Array.IndexOf(sceneNames, sceneName); }

        public static Scene GetActiveScene() { return active; }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and tells the host.</summary>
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
