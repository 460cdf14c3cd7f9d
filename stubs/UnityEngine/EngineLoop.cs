// Stand-in for the Unity engine (UnityEngine): the player loop. EngineLoop is the entry the start (host) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    // Host entry: RunFrame advances time and runs Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines and destroys.
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> s_destroys = new List<(Object, float)>();
        internal static bool s_buildingAsset, s_inFrame;
        internal static readonly List<Component> s_ticking = new List<Component>();
        internal interface ITick { void Tick(); }
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        // Builds the objects of a scene by name when SceneManager loads it (registered by the host).
        public static Action<string> sceneBuilder;
        // Scene names in build order (the host's list).
        public static List<string> scenesInBuild = new List<string>();
        public static bool logToConsole = true;
        // Web requests and coupon connections for any host but this machine go to this address instead (the game names fixed servers).
        // "address:port" also sends the web requests made to a default port (http://name/...) to that port.
        public static string fixedHost = Environment.GetEnvironmentVariable("GAME_FIXED_HOST") ?? "127.0.0.1";
        static bool IsHere(string host) => host == "localhost" || (System.Net.IPAddress.TryParse(host.Trim('[', ']'), out var ip) && System.Net.IPAddress.IsLoopback(ip));
        static int FixedColon => fixedHost.IndexOf(':') is int c && c > 0 && c == fixedHost.LastIndexOf(':') ? c : -1;
        internal static string Route(string host) => IsHere(host) ? host : FixedColon < 0 ? fixedHost : fixedHost.Substring(0, FixedColon);
        internal static Uri Route(Uri url) => IsHere(url.Host) ? url : new UriBuilder(url) { Host = Route(url.Host), Port = url.IsDefaultPort && FixedColon > 0 ? int.Parse(fixedHost.Substring(FixedColon + 1)) : url.Port }.Uri;
        public static GameObject[] rootObjects => s_objects.FindAll(g => !g.m_destroyed && g.transform.parent == null).ToArray();
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested { get; internal set; }
        public static string persistentDataPath { get => Application.s_persistentDataPath; set { Application.s_persistentDataPath = value; PlayerPrefs.s_data = null; } }
        public static void KeyDown(KeyCode key) => Input.Press(key, true);
        public static void KeyUp(KeyCode key) => Input.Press(key, false);
        public static void SetMousePosition(Vector3 p) => Input.mousePosition = p;
        public static void SetTouches(params Touch[] touches) { Input.s_touches.Clear(); Input.s_touches.AddRange(touches); }

        public static void RunFrame(float deltaTime)
        {
            s_inFrame = true;
            try { Frame(deltaTime); } finally { s_inFrame = false; }
        }

        static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            // realtimeSinceStartup grows only by the host's deltaTime on each RunFrame, unlike
            // Unity, where it follows the real clock, moves between frames and keeps running while
            // timeScale is 0.
            Time.realtimeSinceStartup += deltaTime;
            UnityEngine.SceneManagement.SceneManager.ProcessPending();
            RunStarts();
            // FixedUpdate runs exactly once per RunFrame, and inside it Time.deltaTime is the
            // scaled frame step. Unity instead runs it zero or more times per frame on a fixed
            // step and gives Time.fixedDeltaTime as deltaTime there.
            foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
            s_ticking.RemoveAll(c => c.m_destroyed);
            foreach (Component c in s_ticking.ToArray()) if (c.gameObject != null) ((ITick)c).Tick();
            RunInvokes();
            StepCoroutines(false);
            RunStarts();
            foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            StepCoroutines(true);
            Input.EndFrame();
            foreach (var d in s_destroys.ToArray()) if (d.at <= Time.time) { s_destroys.Remove(d); DestroyNow(d.obj); }
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    if (!mb.m_started && mb.m_onEnabled && mb.isActiveAndEnabled) { mb.m_started = true; again = true; Call(mb, "Start"); }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(i) || i.at > Time.time) continue;
                if (i.owner.m_destroyed) { s_invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else s_invokes.Remove(i);
                if (i.repeat <= 0f || i.owner.isActiveAndEnabled) Call(i.owner, i.method);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done || c.m_endOfFrame != endOfFrame || (c.m_frame == Time.frameCount && !endOfFrame)) continue;
                if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (endOfFrame || c.Ready()) c.Step();
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's active state and enabled flag.
        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); if (mb.m_destroyed) return; active = mb.gameObject.activeInHierarchy; }
            bool on = active && mb.m_enabled;
            if (on && !mb.m_onEnabled) { mb.m_onEnabled = true; Call(mb, "OnEnable"); }
            else if (!on && mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable"); }
            if (!active) foreach (Coroutine c in s_coroutines) if (c.m_owner == mb) c.Stop();
        }
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour mb && !go.m_destroyed) UpdateState(mb);
            foreach (Transform t in go.transform.m_children.ToArray()) if (t.m_parent == go.transform) Refresh(t.gameObject);
        }

        internal static void QueueDestroy(Object obj, float t) => s_destroys.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.m_active) { go.m_active = false; Refresh(go); go.m_active = true; }
                foreach (Transform t in go.transform.m_children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.m_destroyed = true;
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.transform.m_parent = null;
                s_objects.Remove(go);
                go.m_destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable"); }
                    foreach (Coroutine co in s_coroutines) if (co.m_owner == mb) co.Stop();
                    s_invokes.RemoveAll(i => i.owner == mb);
                    if (mb.m_awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else obj.m_destroyed = true;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // The instance method of that name (private ones too): argc 0 takes none, 1 prefers one, -1 prefers none but takes one.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1 || argc == 0 && n != 0) continue;
                    if (best == null || (argc == 1 ? n == 1 : n == 0)) best = m;
                }
            return s_methods[key] = best;
        }

        internal static bool Call(MonoBehaviour mb, string name) => Invoke(mb, FindMethod(mb.GetType(), name, 0), null);
        static bool Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object r = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) any |= Invoke(mb, FindMethod(mb.GetType(), name, value != null ? 1 : -1), value);
            return any;
        }
        public static void Broadcast(string name, object value = null)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray()) if (!mb.m_destroyed && mb.m_awoken) Invoke(mb, FindMethod(mb.GetType(), name, value != null ? 1 : -1), value);
        }
    }
}
