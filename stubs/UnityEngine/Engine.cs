// Stand-in for the Unity engine: the host's side. Unity has no such class; here it keeps the
// objects, runs their messages frame by frame, loads scenes from the builders the host registers
// and takes the player's input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Scene name to the builder that makes its objects.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        // Every line that Debug printed.
        public static readonly List<string> log = new List<string>();
        // The last address Application.OpenURL was asked to open.
        public static string openedURL;
        public static bool quit;
        public static Vector3 mousePosition;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes =
            new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3];
        internal static bool building;
        internal static double time, fixedTime;
        internal static float deltaTime, timeScale = 1;
        internal static int frameCount;
        internal static string activeScene = "", pendingScene;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool held) { mouse[button] = held; }

        public static AudioClip LastClip(AudioSource source) => source.lastClip;

        // Loads a scene at once, as the host does at start.
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            DestroyAll();
            activeScene = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
            {
                if (g.activeInHierarchy)
                    Activate(g);
            }
        }

        // Runs one frame of that many unscaled seconds.
        public static void Step(float seconds)
        {
            frameCount++;
            float scaled = seconds * timeScale;
            deltaTime = scaled;
            time += scaled;

            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.awoken && !m.started && Runs(m))
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }

            // Here fixed steps catch up without limit, whereas Unity caps the time one frame may
            // cover by Time.maximumDeltaTime.
            while (timeScale > 0 && fixedTime + Physics.fixedStep <= time + 1e-6)
            {
                fixedTime += Physics.fixedStep;
                deltaTime = Physics.fixedStep;
                foreach (MonoBehaviour m in behaviours.ToArray())
                    Call(m, ref m.fixedUpdate, "FixedUpdate");
                Physics.Simulate();
            }
            deltaTime = scaled;

            foreach (MonoBehaviour m in behaviours.ToArray())
                Call(m, ref m.update, "Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !c.atEndOfFrame && c.frame < frameCount && c.resumeAt <= time + 1e-6)
                    c.Resume();
            }
            foreach (var invoke in invokes.Where(i => i.due <= time + 1e-6).ToArray())
            {
                invokes.Remove(invoke);
                Send(invoke.owner, invoke.method);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (MonoBehaviour m in behaviours.ToArray())
                Call(m, ref m.lateUpdate, "LateUpdate");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.atEndOfFrame)
                    c.Resume();
            }

            foreach (Object o in pendingDestroy.ToArray())
                DestroyNow(o);
            pendingDestroy.Clear();
            Array.Copy(mouse, mouseBefore, mouse.Length);

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        // Runs frames of 1/60 s until that much time has passed or the game quits.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++)
                Step(1 / 60f);
        }

        // Back to nothing: no objects, time, input, saved values, quit state or scene.
        public static void Reset()
        {
            DestroyAll();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            keys.Clear();
            Array.Clear(mouse);
            Array.Clear(mouseBefore);
            mousePosition = Vector3.zero;
            PlayerPrefs.values.Clear();
            log.Clear();
            openedURL = null;
            quit = false;
            activeScene = "";
            pendingScene = null;
            time = fixedTime = 0;
            deltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }

        static bool Runs(MonoBehaviour m) => m.enabled && !m.destroyed && m.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour m, ref Action message, string name)
        {
            if (!m.started || !Runs(m))
                return;
            if (message == null)
            {
                MethodInfo method = Find(m.GetType(), name, 0);
                message = method == null ? () => { } : (Action)method.CreateDelegate(typeof(Action), m);
            }
            try
            {
                message();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= parameters);
                if (method != null)
                    return method;
            }
            return null;
        }

        // Calls a message by name, with or without its argument; false when the class has none.
        internal static bool Send(MonoBehaviour m, string name, object value = null)
        {
            MethodInfo method = Find(m.GetType(), name, value == null ? 0 : 1);
            if (method == null)
                return false;
            try
            {
                method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (Runs(m))
                Send(m, "OnEnable");
        }

        // Awake and OnEnable down an object that has just become active.
        internal static void Activate(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (g.activeInHierarchy)
                    Wake(m);
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
            }
        }

        // OnDisable down an object that has just become inactive; its coroutines stop.
        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (m.awoken && m.enabled)
                    Send(m, "OnDisable");
                foreach (Coroutine c in coroutines.Where(c => c.owner == m))
                    c.done = true;
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
            }
        }

        static void DestroyNow(Object o)
        {
            if (!o)
                return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy)
                    Deactivate(g);
                g.transform.parent?.children.Remove(g.transform);
                Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m && m.awoken && m.enabled && c.gameObject.activeInHierarchy)
                    Send(m, "OnDisable");
                c.gameObject.components.Remove(c);
                RemoveComponent(c);
            }
            else
                o.destroyed = true;
        }

        static void Remove(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
                Remove(child.gameObject);
            foreach (Component c in g.components)
                RemoveComponent(c);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.awoken)
                    Send(m, "OnDestroy");
                behaviours.Remove(m);
                coroutines.RemoveAll(x => x.owner == m);
                invokes.RemoveAll(x => x.owner == m);
            }
            c.destroyed = true;
        }

        static void DestroyAll()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value;
        }
    }

    /// <summary>
    /// This stub has only these keys, numbered from zero, unlike Unity's KeyCode, which has many
    /// more and gives Space the value 32.
    /// </summary>
    public enum KeyCode { Space, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, LeftAlt }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetMouseButton(int button) => Engine.mouse[button];
        // True only in the frame the button went down.
        public static bool GetMouseButtonDown(int button) => Engine.mouse[button] && !Engine.mouseBefore[button];
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;

        /// <summary>
        /// Here it logs a line and sets Engine.quit, which stops Engine.Run and the host's loops;
        /// Unity closes the running player and ignores the call in the editor.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }

        // There is no browser here: the address is logged and kept.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            Engine.openedURL = url;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Print(message?.ToString());
        /// <summary>
        /// This stub adds an "Error: " prefix and writes to the console and Engine.log, whereas
        /// Unity logs the message itself as an error entry.
        /// </summary>
        public static void LogError(object message) => Print("Error: " + message);

        static void Print(string line)
        {
            Engine.log.Add(line);
            Console.WriteLine(line);
        }

        // No renderer: nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }

    // No renderer: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the size of the actual window
        /// or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect = 16 / 9f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// The ray starts at the camera's position and its direction comes from the field of view
        /// and the aspect field, whereas Unity's ray starts on the near clip plane and follows the
        /// camera's projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var direction = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }
}
