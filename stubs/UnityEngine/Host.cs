// Stand-in for the Unity engine: the player loop (lifecycle messages, coroutines, Invoke, destroys,
// scene loads) and the host's side that a player program or a test drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a fixed-step imitation of the Unity player loop for tests and a headless player, with
    /// Host holding every GameObject and MonoBehaviour. Each Frame applies queued pointer and
    /// Escape input, then calls Start where due, FixedUpdate and physics, Update, coroutines, due
    /// Invoke calls and end-of-frame coroutines. It then carries out queued destroys and any
    /// requested scene load. Messages are found by reflection and sent by name, and their
    /// exceptions go to Host.log. Reset clears all of this state, so it comes before a test's
    /// AddScene and Start calls, and Time, Input, Debug, Application, PlayerPrefs and SceneManager
    /// read or feed the same state.
    /// </summary>
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done, endOfFrame;
        internal int frame;
        internal float until;
        internal Coroutine nested;
    }

    public static class Time
    {
        public const float step = 0.02f;
        public static float timeScale = 1;
        public static float time;
        public static int frameCount;
        /// <summary>
        /// Each frame advances a fixed 0.02 s times timeScale in this stub, unlike Unity, where
        /// deltaTime follows the measured frame time and fixedDeltaTime can be set.
        /// </summary>
        public static float deltaTime => step * timeScale;
        public static float unscaledDeltaTime => step;
        public static float fixedDeltaTime => step;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static int downFrame = -1, upFrame = -1, escapeFrame = -1;
        internal static bool held;
        public static Vector3 mousePosition;
        /// <summary>
        /// Only button 0 is tracked here, and the other buttons always read false, unlike Unity,
        /// which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && upFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// The key argument is ignored, so any key reads as Escape in this stub, unlike Unity,
        /// which checks the key asked for.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => escapeFrame == Time.frameCount;
    }

    /// <summary>The host's side, not Unity's API: scenes, frames, input and the log.</summary>
    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building, pressPending, releasePending, escapePending;
        static int pendingScene = -1;
        static GameObject pressedUI;

        public static readonly List<string> log = new List<string>();
        public static bool quit;
        public static Scene activeScene;

        public static void Print(string line) => log.Add(line);

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Clears every object, the clock and the scene list (tests start from here).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear(); toDestroy.Clear(); scenes.Clear(); log.Clear();
            Time.timeScale = 1; Time.time = 0; Time.frameCount = 0;
            Input.held = pressPending = releasePending = escapePending = quit = false;
            pressedUI = null; pendingScene = -1;
        }

        public static void Start(string firstScene)
        {
            pendingScene = scenes.FindIndex(s => s.name == firstScene);
            LoadPending();
        }

        public static void Press(float x, float y, GameObject ui = null)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            pressedUI = ui;
            pressPending = true;
        }

        public static void Release() => releasePending = true;
        public static void Escape() => escapePending = true;
        public static void ApplicationPause(bool paused) => SendAll("OnApplicationPause", paused);

        public static void RunSeconds(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / Time.step) && !quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var released = releasePending;
            if (pressPending)
            {
                pressPending = false;
                Input.downFrame = Time.frameCount;
                Input.held = true;
                pressedUI?.GetComponent<EventSystems.IPointerDownHandler>()?.OnPointerDown(new EventSystems.PointerEventData());
            }
            else if (releasePending)
            {
                releasePending = false;
                Input.upFrame = Time.frameCount;
                Input.held = false;
                if (pressedUI && pressedUI.activeInHierarchy)
                {
                    pressedUI.GetComponent<EventSystems.IPointerUpHandler>()?.OnPointerUp(new EventSystems.PointerEventData());
                    var toggle = pressedUI.GetComponent<UI.Toggle>();
                    if (toggle) toggle.isOn = !toggle.isOn;
                    var button = pressedUI.GetComponent<UI.Button>();
                    if (button) button.onClick.Invoke();
                }
            }
            if (escapePending) { escapePending = false; Input.escapeFrame = Time.frameCount; }

            RunStarts();
            // FixedUpdate and the physics step run once per frame while timeScale is above zero.
            // Unity instead runs as many fixed steps as the elapsed scaled time calls for, which
            // can be none or several.
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Physics2D.Step();
            }
            RunStarts();
            SendAll("Update");
            RunRoutines(false);
            foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            RunRoutines(true);
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (released) pressedUI = null;
            LoadPending();
        }

        internal static bool IsPointerOverUI => pressedUI;

        static void RunStarts()
        {
            for (var again = true; again;)
            {
                again = false;
                foreach (var mb in behaviours.ToList())
                {
                    if (mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = again = true;
                    if (Send(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        static void SendAll(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, args);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name, private ones included; an exception is logged, as Unity does.</summary>
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = Find(mb.GetType(), message);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == args.Length ? args : new object[0]);
            }
            catch (TargetInvocationException e)
            {
                Print("Exception in " + mb.GetType().Name + "." + message + ": " + e.InnerException);
                return null;
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Send(mb, message, arg);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        static IEnumerable<MonoBehaviour> Within(GameObject go) =>
            behaviours.Where(mb => !mb.destroyed && mb.transform.IsChildOf(go.transform)).ToList();

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var mb in Within(go))
            {
                if (nowActive)
                {
                    if (mb.gameObject.activeInHierarchy) Wake(mb);
                }
                else if (mb.awoken && mb.enabled && ActiveBelow(mb.gameObject, go))
                {
                    StopCoroutines(mb);
                    Send(mb, "OnDisable");
                }
            }
        }

        static bool ActiveBelow(GameObject g, GameObject top)
        {
            for (var t = g.transform; t != top.transform; t = t.parent)
                if (!t.gameObject.active) return false;
            return true;
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in routines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.nested = null;
            c.endOfFrame = false;
            c.until = 0;
            c.frame = Time.frameCount + 1;
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Print("Exception in coroutine of " + c.owner.GetType().Name + ": " + e); c.done = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: c.stack.Push(inner); continue;
                    case WaitForSeconds w: c.until = Time.time + w.seconds; break;
                    case Coroutine n: c.nested = n; break;
                    case WaitForEndOfFrame _: c.endOfFrame = true; break;
                }
                return;
            }
            c.done = true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var c in routines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; routines.Remove(c); continue; }
                if (c.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (c.frame > Time.frameCount || Time.time + 1e-4f < c.until || (c.nested != null && !c.nested.done))) continue;
                Step(c);
                if (c.done) routines.Remove(c);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (o is not GameObject go) { o.destroyed = true; return; }
            foreach (var mb in Within(go))
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
            foreach (var mb in Within(go))
                if (mb.awoken) Send(mb, "OnDestroy");
            go.transform.parent?.children.Remove(go.transform);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            foreach (var child in go.transform.children) Mark(child.gameObject);
        }

        static void LoadPending()
        {
            if (pendingScene < 0) return;
            var index = pendingScene;
            pendingScene = -1;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            var before = behaviours.Count;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            activeScene = new Scene { name = scenes[index].name, buildIndex = index };
            foreach (var mb in behaviours.Skip(before).ToList())
                if (mb.gameObject.activeInHierarchy) Wake(mb);
            SceneManager.RaiseLoaded(activeScene);
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogError("Scene " + index + " is not in the build");
            else pendingScene = index;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Deep copy: new components of the same types, public and serialized fields copied,
        /// references into the copied hierarchy pointed at the copies.</summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy)
                foreach (var mb in Within(copy))
                    if (mb.gameObject.activeInHierarchy) Wake(mb);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = Clone(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (var i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Map(item, map));
                    return copy;
                // Any other value is shared by reference with the original in this stub, including
                // instances of [Serializable] classes and public dictionaries. Unity's
                // instantiation gives the copy its own instances of serializable classes and
                // leaves unserialized types at their initial values.
                default: return value;
            }
        }

        public static GameObject Find(string name, Func<GameObject, bool> match = null) =>
            objects.LastOrDefault(g => g.name == name && g.activeInHierarchy && (match == null || match(g)));
    }

    public static class Debug
    {
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here, unlike Unity, which reports the actual screen or window.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static string version = "1.0";
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Only logs the URL in this stub, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("Open URL: " + url);
        public static void Quit()
        {
            Host.Print("Application.Quit");
            Host.quit = true;
        }
    }

    /// <summary>Kept in memory and in a plain file (PLAYERPREFS_PATH, else playerprefs.txt here).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(Path))
                    foreach (var line in System.IO.File.ReadAllLines(Path))
                    {
                        var tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        /// <summary>
        /// Every Set rewrites the whole file at once in this stub, so values persist with no Save
        /// call, unlike Unity, which writes to disk on Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(Path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            System.IO.File.Delete(Path);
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

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        public static Scene GetActiveScene() => Host.activeScene;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int index) => Host.RequestScene(index);
        public static void LoadScene(string name) => Host.RequestScene(Host.SceneIndex(name));
    }
}
