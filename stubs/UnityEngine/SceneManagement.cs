// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the host's EngineLoop.sceneBuilder hook.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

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

        // Single mode destroys every root object but those kept by DontDestroyOnLoad; then the host builds the scene.
        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (GameObject g in EngineLoop.s_objects.ToArray())
                    if (!g.m_destroyed && g.transform.parent == null && !g.m_dontDestroy) EngineLoop.DestroyNow(g);
            EngineLoop.sceneBuilder?.Invoke(name);
            sceneLoaded?.Invoke(new Scene(name), mode);
        }
    }
}
