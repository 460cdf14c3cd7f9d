// Stand-in for the Unity engine (UnityEngine): animation, animator, particles and audio keep their values and run their clocks per frame; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get => m_events.ToArray(); set { m_events.Clear(); if (value != null) m_events.AddRange(value); } }
        // Sends each event whose time lies in (from, to] to the object, as Unity does.
        internal void Fire(GameObject go, float from, float to) { foreach (AnimationEvent e in m_events.ToArray()) if (e.time > from && e.time <= to) go.SendMessage(e.functionName, e.objectReferenceParameter ?? e.stringParameter ?? (object)e.floatParameter, SendMessageOptions.DontRequireReceiver); }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_keys;
        public AnimationCurve() { m_keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { m_keys = keys ?? new Keyframe[0]; Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time)); }
        public void SmoothTangents(int index, float weight) { }
        // Cubic Hermite between keys, with the keys' tangents.
        public float Evaluate(float t)
        {
            if (m_keys.Length == 0) return 0f;
            if (t <= m_keys[0].time) return m_keys[0].value;
            Keyframe last = m_keys[m_keys.Length - 1];
            if (t >= last.time) return last.value;
            int i = 1; while (m_keys[i].time < t) i++;
            Keyframe a = m_keys[i - 1], b = m_keys[i];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public class AnimationState
    {
        internal bool m_playing;
        public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip?.wrapMode ?? WrapMode.Default; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public bool enabled { get => m_playing; set => m_playing = value; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip?.length ?? 0f;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public int layer { get; set; }
    }

    // Legacy animation: states by name; a playing state's time runs each frame, fires the clip's events it passes and a non-looping one stops at its clip's end.
    // A view declares the clips: "clips":[{"name","length","wrapMode","events":[{"time","functionName","objectReferenceParameter":{"$ref"}}]}] (the first is the default clip).
    public class Animation : Behaviour, IEnumerable, EngineLoop.ITick
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        public Animation() { EngineLoop.s_ticking.Add(this); }
        public AnimationClip clip { get; set; }
        AnimationClip[] clips { set { foreach (AnimationClip c in value) AddClip(c, c.name); if (clip == null && value.Length > 0) clip = value[0]; } }
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] => m_states.Find(s => s.name == name);
        public bool isPlaying => m_states.Exists(s => s.m_playing);
        public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();
        public int GetClipCount() => m_states.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName) { RemoveClip(newName); m_states.Add(new AnimationState(clip, newName)); }
        public void RemoveClip(string clipName) => m_states.RemoveAll(s => s.name == clipName);
        public bool IsPlaying(string name) => this[name]?.m_playing ?? false;
        AnimationState State(string name)
        {
            AnimationState s = name == null ? (clip != null ? m_states.Find(x => x.clip == clip) ?? this[clip.name] : null) : this[name];
            if (s == null && name == null && clip != null) { s = new AnimationState(clip, clip.name); m_states.Add(s); }
            return s;
        }
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (s == null || !isActiveAndEnabled) return false;
            foreach (AnimationState o in m_states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_playing = false; o.time = 0f; }
            s.m_playing = true; s.time = s.speed < 0f ? s.length : 0f;
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void Sample() { }
        void EngineLoop.ITick.Tick()
        {
            if (!isActiveAndEnabled) return;
            foreach (AnimationState s in m_states.ToArray())
            {
                if (!s.m_playing) continue;
                float before = s.time;
                s.time += Time.deltaTime * s.speed;
                s.clip?.Fire(gameObject, before, s.time);
                WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong) { if (s.length > 0f) s.time %= s.length; }
                else if (w != WrapMode.ClampForever && (s.time >= s.length || s.time < 0f)) { s.m_playing = false; s.time = 0f; }
            }
        }
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }

    public struct AnimatorStateInfo
    {
        internal float m_time, m_length;
        public float normalizedTime => m_length > 0f ? m_time / m_length : m_time;
    }

    // Keeps parameters and the state it was told to play; the state's time runs with the frames (1 s long unless a clip of that name says otherwise)
    // and fires the clip's events it passes. Enabled with no state, it enters the default state: the controller's first clip.
    public class Animator : Behaviour, EngineLoop.ITick
    {
        readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
        readonly Dictionary<int, AnimatorStateInfo> m_layers = new Dictionary<int, AnimatorStateInfo>();
        readonly Dictionary<int, AnimationClip> m_clips = new Dictionary<int, AnimationClip>();
        public Animator() { EngineLoop.s_ticking.Add(this); }
        public static int StringToHash(string name) { unchecked { int h = 23; foreach (char c in name ?? "") h = h * 31 + c; return h; } }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public void SetTrigger(string name) => m_params[StringToHash(name)] = true;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimationClip c = runtimeAnimatorController == null ? null : Array.Find(runtimeAnimatorController.animationClips, x => x != null && x.name == stateName);
            float len = c != null && c.length > 0f ? c.length : 1f;
            m_layers[Math.Max(0, layer)] = new AnimatorStateInfo { m_length = len, m_time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * len };
            m_clips[Math.Max(0, layer)] = c;
        }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(stateName, layer, normalizedTime);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_layers.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : default;
        public void Update(float deltaTime) { foreach (int k in new List<int>(m_layers.Keys)) { AnimatorStateInfo s = m_layers[k]; float before = s.m_time; s.m_time += deltaTime * speed; m_layers[k] = s; if (m_clips.TryGetValue(k, out AnimationClip c)) c?.Fire(gameObject, before, s.m_time); } }
        void EngineLoop.ITick.Tick()
        {
            if (!isActiveAndEnabled) return;
            if (m_layers.Count == 0 && runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0) Play(runtimeAnimatorController.animationClips[0].name, 0);
            Update(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }
}
