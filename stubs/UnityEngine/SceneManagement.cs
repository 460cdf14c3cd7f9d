// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the host's EngineLoop.sceneBuilder hook.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name => m_name;
        public bool isLoaded => m_name != null && (SceneManager.s_loaded.Contains(m_name) || m_name == "DontDestroyOnLoad");
        public bool IsValid() => m_name != null;
        public GameObject[] GetRootGameObjects() { string n = m_name; return EngineLoop.s_objects.FindAll(g => g.transform.parent == null && g.scene.name == n).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.m_name == b.m_name;
        public static bool operator !=(Scene a, Scene b) => a.m_name != b.m_name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static Scene s_active = new Scene("Main");
        internal static readonly List<string> s_loaded = new List<string> { "Main" };
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static string NameOf(int index) => index >= 0 && index < EngineLoop.scenesInBuild.Count ? EngineLoop.scenesInBuild[index] : throw new ArgumentException("Scene index " + index + " is not in the build.");
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineLoop.s_inFrame) s_pending.Add((sceneName, mode, null)); else Load(sceneName, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_pending.Add((sceneName, mode, op));
            return op;
        }

        // Loads what was asked during the last frame; an async load waits while allowSceneActivation is false.
        internal static void ProcessPending()
        {
            foreach (var p in s_pending.ToArray())
            {
                if (p.op != null && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                s_pending.Remove(p);
                Load(p.name, p.mode);
                p.op?.Finish();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in EngineLoop.s_objects.ToArray())
                    if (!g.m_destroyed && g.transform.parent == null && !g.m_dontDestroy) EngineLoop.DestroyNow(g);
                foreach (string old in s_loaded.ToArray()) sceneUnloaded?.Invoke(new Scene(old));
                s_loaded.Clear();
            }
            if (!s_loaded.Contains(name)) s_loaded.Add(name);
            Scene prev = s_active, scene = new Scene(name);
            if (mode == LoadSceneMode.Single) { s_active = scene; EngineLoop.s_levelLoadTime = Time.time; }
            else if (!s_active.IsValid()) s_active = scene;
            Scene cur = s_active;
            s_active = scene;
            EngineLoop.sceneBuilder?.Invoke(name);
            s_active = mode == LoadSceneMode.Single ? scene : cur;
            if (mode == LoadSceneMode.Single) { activeSceneChanged?.Invoke(prev, scene); EngineLoop.Broadcast("OnLevelWasLoaded", EngineLoop.scenesInBuild.IndexOf(name)); }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
