// Stand-in for the Unity player's frame loop, which the host drives: input, Start, fixed steps
// with physics, Update, coroutines and invokes, tweens, then the end-of-frame destroys and scene
// loads. Scenes are built by builders that the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool mouseTarget, escapeNext;

        /// <summary>Where the engine prints: logs, sounds played and the Android activity's calls.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Runs once a frame after Update and the coroutines; the tween library hooks in here.</summary>
        public static event Action TweenUpdate;
        public static string SceneName { get; private set; } = "";
        public static bool Quitting { get; internal set; }

        public static IEnumerable<GameObject> ActiveObjects => objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Drops every object and all saved state, for a fresh run.</summary>
        public static void Reset(int width, int height)
        {
            foreach (var o in objects) MarkDestroyed(o);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Physics.contacts.Clear();
            PlayerPrefs.values.Clear();
            Time.now = Time.fixedNow = Time.levelLoad = 0;
            Input.held = Input.down = Input.up = Input.escape = mouseTarget = escapeNext = false;
            Screen.width = width; Screen.height = height;
            pendingScene = null; Quitting = false; SceneName = "";
            RenderSettings.skybox = null;
        }

        public static void SetMouse(bool pressed) => mouseTarget = pressed;
        public static void PressEscape() => escapeNext = true;

        /// <summary>Loads a scene now, between frames, as opening it in the editor would.</summary>
        public static void LoadNow(string name) { pendingScene = name; FinishLoad(); }

        internal static AsyncOperation RequestLoad(string name)
        {
            pendingScene = name;
            return pendingOperation = new AsyncOperation();
        }

        public static void Frame()
        {
            Input.down = mouseTarget && !Input.held;
            Input.up = !mouseTarget && Input.held;
            Input.held = mouseTarget;
            Input.escape = escapeNext; escapeNext = false;
            Time.now += Time.deltaTime;

            RunStarts();
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-5f)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                foreach (var b in Live()) if (b.started) Call(b, "FixedUpdate", null);
                Physics.Step();
            }
            foreach (var b in Live()) if (b.started) Call(b, "Update", null);
            foreach (var co in coroutines.ToList())
                if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.Where(i => i.at <= Time.now + 1e-5f).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }
            TweenUpdate?.Invoke();
            foreach (var o in destroyQueue.ToList()) MarkDestroyed(o);
            destroyQueue.Clear();
            if (pendingScene != null) FinishLoad();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            behaviours.Where(b => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy).ToList();

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in Live().Where(b => !b.started))
                {
                    if (b.started || !b.gameObject.activeInHierarchy) continue;
                    b.started = any = true;
                    if (Call(b, "Start", null) is IEnumerator e) b.StartCoroutine(e);
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
            switch (co.waiting)
            {
                case WaitForSeconds w: return Time.now + 1e-5f >= w.until;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext()) { co.done = true; return; }
            co.waiting = co.routine.Current;
            if (co.waiting is WaitForSeconds w) w.until = Time.now + w.seconds;
        }

        static void FinishLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError("Scene not found: " + name); return; }
            foreach (var o in objects.Where(o => !o.destroyed && !o.transform.root.gameObject.keep).ToList()) MarkDestroyed(o);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            int first = objects.Count;
            building = true;
            try { build(); } finally { building = false; }
            SceneName = name;
            Time.levelLoad = Time.now;
            foreach (var o in objects.Skip(first).ToList())
                if (o.activeInHierarchy)
                    foreach (var c in o.components.ToList()) Wake(c);
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
        }

        static void MarkDestroyed(Object o)
        {
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (var mb in go.components.OfType<MonoBehaviour>()) if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o != null) o.destroyed = true;
        }

        /// <summary>Awake once, then OnEnable, for a component that has just become active.</summary>
        internal static void Wake(Component c)
        {
            if (c is Rigidbody rb) rb.velocity = Vector3.zero;
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void Activated(GameObject go, bool active)
        {
            var all = new List<GameObject>();
            void Collect(GameObject g)
            {
                all.Add(g);
                foreach (var ch in g.transform.children.ToList()) if (ch.gameObject.activeSelf) Collect(ch.gameObject);
            }
            Collect(go);
            foreach (var g in all)
                foreach (var c in g.components.ToList())
                {
                    if (active) Wake(c);
                    else if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    {
                        Call(mb, "OnDisable", null);
                        foreach (var co in coroutines.Where(x => x.owner == mb)) co.done = true;
                    }
                }
        }

        /// <summary>Calls a message by name, private ones and those of base classes included.</summary>
        internal static object Call(MonoBehaviour target, string name, object arg)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }

        internal static void Print(string line) => Out.WriteLine(line);
    }

    public static class Time
    {
        internal static float now, fixedNow, levelLoad;
        internal static float time => now;
        /// <summary>
        /// Fixed at 1/60 s in this stub, so every Frame advances the clock by the same step; Unity
        /// measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 1f / 60;
        /// <summary>
        /// Fixed at 0.02 s with no setter here, while Unity lets code assign Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Returns game time in this stub; Unity's realtimeSinceStartup counts real time since the
        /// player started.
        /// </summary>
        public static float realtimeSinceStartup => now;
        public static float timeSinceLevelLoad => now - levelLoad;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static bool held, down, up, escape;
        /// <summary>
        /// Only button 0 is ever reported here; Unity also tracks buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// Only Escape can read as pressed in this stub; Unity reports any key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Application
    {
        /// <summary>
        /// Always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Stored but never read here, since deltaTime is fixed; in Unity it sets the frame rate
        /// the player aims for.
        /// </summary>
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Only sets a flag that callers can read, where Unity's Quit ends a built player.
        /// </summary>
        public static void Quit() => Player.Quitting = true;

        /// <summary>Follows LANG: zh_CN simplified, zh_TW and zh_HK traditional, other zh Chinese.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("zh_CN")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                return lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Print("[log] " + message);
        public static void LogError(object message) => Player.Print("[error] " + message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Resources
    {
        /// <summary>The project ships no art: a blank placeholder named by the path.</summary>
        public static Object Load(string path, Type type)
        {
            // Always builds a new instance of the given type; Unity's Resources.Load returns null
            // when no asset is at the path.
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Player.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Player.RequestLoad(sceneName);
    }
}
