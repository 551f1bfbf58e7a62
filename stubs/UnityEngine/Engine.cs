// Stand-in for the Unity engine: Engine is the host's side of it and no Unity API. It builds the
// scene, runs frames with a fixed time step, feeds input and tells where saved data lives.
//
// One frame (Step): Time advances by Delta; pending Starts (creation order); Update; coroutines
// waiting for the next frame or for seconds; OnGUI; coroutines waiting for the end of
// the frame; then the frame's input is cleared and destroyed objects are removed. Life-cycle
// methods are found by name on any access level, on the type or a base type. Exceptions in them
// and in coroutines are logged with Debug.LogException and do not stop the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<string> guiLabels = new List<string>();
        private static readonly List<Task> requests = new List<Task>();

        private static float delta = 0.02f;
        private static int building;
        private static bool anyDestroyed;
        private static string dataPath;
        private static string pendingGui;
        private static string activeGui;

        internal static bool inStep;
        internal static bool inEndOfFrame;
        internal static int frame;
        internal static double time;
        internal static float deltaTime;

        /// <summary>
        /// Game time of one frame, in seconds (default 0.02).
        /// </summary>
        public static float Delta
        {
            get { return delta; }
        }

        /// <summary>
        /// Live objects in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed).ToArray(); }
        }

        /// <summary>
        /// The labels that GUILayout.Button drew in the last OnGUI pass.
        /// </summary>
        public static IReadOnlyList<string> GuiLabels
        {
            get { return guiLabels; }
        }

        /// <summary>
        /// Where Application.persistentDataPath points and PlayerPrefs are saved. Default: env
        /// SEVENS_DATA if set, else ~/.local/share/Sevens. Created if missing. Setting it reloads
        /// PlayerPrefs from the new folder.
        /// </summary>
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("SEVENS_DATA");
                    dataPath = !string.IsNullOrEmpty(env)
                        ? Path.GetFullPath(env)
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Sevens");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value);
                PlayerPrefs.Reload();
            }
        }

        /// <summary>
        /// Runs build with Awake held back; then Awake runs for every component added, in
        /// creation order.
        /// </summary>
        public static void BuildScene(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
                if (building == 0)
                {
                    while (pendingAwake.Count > 0)
                    {
                        MonoBehaviour[] list = pendingAwake.ToArray();
                        pendingAwake.Clear();
                        foreach (MonoBehaviour b in list)
                        {
                            CallAwake(b);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One frame.
        /// </summary>
        public static void Step()
        {
            if (inStep)
            {
                throw new InvalidOperationException("Engine.Step called inside a frame");
            }
            inStep = true;
            try
            {
                AwaitRequests();
                frame++;
                deltaTime = delta;
                time += delta;
                Input.BeginFrame();
                RunStarts();
                RunUpdates();
                RunCoroutines(false);
                RunGui();
                inEndOfFrame = true;
                RunCoroutines(true);
            }
            finally
            {
                inEndOfFrame = false;
                Input.EndFrame();
                Purge();
                inStep = false;
            }
        }

        /// <summary>
        /// Web requests are quick next to game time: a frame does not begin while a request that a
        /// stand-in started (WWW, UniWeb) is still running, for up to 10 s of real time.
        /// </summary>
        public static void Track(Task request)
        {
            lock (requests)
            {
                requests.Add(request);
            }
        }

        private static void AwaitRequests()
        {
            Task[] running;
            lock (requests)
            {
                running = requests.ToArray();
                requests.Clear();
            }
            if (running.Length > 0)
            {
                Task.WaitAll(running, 10000);
            }
        }

        /// <summary>
        /// For tests: destroys every object and clears coroutines, input, time, GUI state and
        /// Application's quit flag. PlayerPrefs and DataPath stay.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            foreach (Coroutine c in coroutines)
            {
                c.done = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingStart.Clear();
            pendingAwake.Clear();
            guiLabels.Clear();
            building = 0;
            anyDestroyed = false;
            pendingGui = null;
            activeGui = null;
            frame = 0;
            time = 0;
            deltaTime = 0f;
            Input.Reset();
            Application.QuitRequested = false;
        }

        /// <summary>
        /// GetKeyDown is true during the next frame, GetKeyUp the frame after.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// <summary>
        /// GetMouseButtonDown(0) is true during the next frame, with the pointer on target: its
        /// collider is the one that Camera.ScreenPointToRay's ray hits.
        /// </summary>
        public static void MouseDown(GameObject target)
        {
            Input.MouseDown(target);
        }

        /// <summary>
        /// GetMouseButtonUp(0) is true during the next frame.
        /// </summary>
        public static void MouseUp()
        {
            Input.MouseUp();
        }

        /// <summary>
        /// Input.inputString is text during the next frame.
        /// </summary>
        public static void Type(string text)
        {
            Input.TypeText(text);
        }

        /// <summary>
        /// GUILayout.Button(label) returns true once, in the next OnGUI pass.
        /// </summary>
        public static void PressGui(string label)
        {
            pendingGui = label;
        }

        // ---- inside the engine ----

        internal static void ComponentAdded(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b is null)
            {
                return;
            }
            behaviours.Add(b);
            pendingStart.Add(b);
            if (building > 0)
            {
                pendingAwake.Add(b);
            }
            else
            {
                CallAwake(b);
            }
        }

        private static void CallAwake(MonoBehaviour b)
        {
            if (b.destroyed || b.awoken)
            {
                return;
            }
            b.awoken = true;
            MethodInfo awake = Messages.Of(b.GetType()).Awake;
            if (awake != null)
            {
                Call(b, awake, null);
            }
        }

        /// <summary>
        /// Invokes the method; an exception it throws is logged and null returned.
        /// </summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (!b.awoken || !Runs(b))
                {
                    continue;
                }
                b.started = true;
                MethodInfo start = Messages.Of(b.GetType()).Start;
                if (start == null)
                {
                    continue;
                }
                IEnumerator routine = Call(b, start, null) as IEnumerator;
                if (routine != null)
                {
                    b.StartCoroutine(routine);
                }
            }
            pendingStart.RemoveAll(b => b.started || b.destroyed);
        }

        private static void RunUpdates()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo update = Messages.Of(b.GetType()).Update;
                if (update != null && b.started && Runs(b))
                {
                    Call(b, update, null);
                }
            }
        }

        private static void RunGui()
        {
            guiLabels.Clear();
            activeGui = pendingGui;
            pendingGui = null;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo onGui = Messages.Of(b.GetType()).OnGUI;
                if (onGui != null && b.started && Runs(b))
                {
                    Call(b, onGui, null);
                }
            }
            activeGui = null;
        }

        internal static bool GuiButton(string label)
        {
            guiLabels.Add(label);
            if (activeGui != null && activeGui == label)
            {
                activeGui = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Coroutines of inactive objects wait (keeping their state) until the object is active.
        /// </summary>
        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.eligibleFrame > frame)
                {
                    continue;
                }
                if (c.owner.destroyed)
                {
                    c.Stop();
                    continue;
                }
                if (!c.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                bool go;
                switch (c.wait)
                {
                    case Coroutine.Wait.EndOfFrame:
                        go = endOfFrame;
                        break;
                    case Coroutine.Wait.NextFrame:
                        go = !endOfFrame;
                        break;
                    default: // Wait.Seconds
                        go = !endOfFrame && time + 1e-4 >= c.until;
                        break;
                }
                if (go)
                {
                    c.Advance();
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            GameObject go = obj as GameObject;
            if (go is not null)
            {
                DestroyTree(go);
            }
            else
            {
                MarkDestroyed(obj);
            }
            anyDestroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                MarkDestroyed(c);
            }
            foreach (Transform child in go.transform.children)
            {
                DestroyTree(child.gameObject);
            }
        }

        private static void MarkDestroyed(Object obj)
        {
            obj.destroyed = true;
            MonoBehaviour b = obj as MonoBehaviour;
            if (b is not null)
            {
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (ReferenceEquals(c.owner, b))
                    {
                        c.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Takes destroyed objects out of the scene's lists at the end of a frame.
        /// </summary>
        private static void Purge()
        {
            coroutines.RemoveAll(c => c.done);
            if (!anyDestroyed)
            {
                return;
            }
            anyDestroyed = false;
            foreach (GameObject go in objects)
            {
                Transform parent = go.transform.parentTransform;
                if (go.destroyed && parent is not null)
                {
                    parent.children.Remove(go.transform);
                    go.transform.parentTransform = null;
                }
            }
            objects.RemoveAll(o => o.destroyed);
            foreach (GameObject go in objects)
            {
                go.components.RemoveAll(c => c.destroyed);
            }
            behaviours.RemoveAll(b => b.destroyed);
            pendingStart.RemoveAll(b => b.destroyed);
        }
    }

    /// <summary>
    /// The life-cycle methods of a MonoBehaviour type, found once by reflection.
    /// </summary>
    internal sealed class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<System.Type, Messages> cache = new Dictionary<System.Type, Messages>();

        internal MethodInfo Awake;
        internal MethodInfo Start;
        internal MethodInfo Update;
        internal MethodInfo OnGUI;

        internal static Messages Of(System.Type type)
        {
            Messages m;
            if (!cache.TryGetValue(type, out m))
            {
                m = new Messages();
                m.Awake = Find(type, "Awake", 0);
                m.Start = Find(type, "Start", 0);
                m.Update = Find(type, "Update", 0);
                m.OnGUI = Find(type, "OnGUI", 0);
                cache[type] = m;
            }
            return m;
        }

        /// <summary>
        /// The most derived instance method of that name and parameter count, on any access
        /// level, below the engine's own MonoBehaviour.
        /// </summary>
        internal static MethodInfo Find(System.Type type, string name, int parameterCount)
        {
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == parameterCount)
                    {
                        return method;
                    }
                }
            }
            return null;
        }
    }
}
