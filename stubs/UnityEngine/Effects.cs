// Stand-in for the Unity engine (UnityEngine): particle systems and audio keep their values and run their clocks per frame; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode { get; set; }
        public float constant { get => constantMax; set => constantMin = constantMax = value; }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public MinMaxCurve(float constant) : this() { this.constant = constant; }
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }
    public struct MinMaxGradient
    {
        public Color color { get => colorMax; set => colorMin = colorMax = value; }
        public Color colorMin { get; set; }
        public Color colorMax { get; set; }
        public MinMaxGradient(Color color) : this() { this.color = color; }
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }


    // Plays for its duration (or until stopped when looping); Play/Stop/Clear act on its child systems too unless told otherwise.
    public sealed class ParticleSystem : Component, EngineLoop.ITick
    {
        bool m_playing, m_paused, m_wasActive, m_emit = true;
        float m_time;
        public ParticleSystem() { EngineLoop.s_ticking.Add(this); }
        internal float m_duration = 5f, m_startLifetime = 5f, m_startSpeed = 5f, m_startSize = 1f, m_startRotation, m_startDelay, m_simulationSpeed = 1f, m_gravity, m_rate = 10f;
        internal bool m_loop = true, m_playOnAwake = true, m_unscaled;
        internal Color m_startColor = Color.white;
        internal int m_maxParticles = 1000;
        internal ParticleSystemSimulationSpace m_space;
        internal ParticleSystemScalingMode m_scaling = ParticleSystemScalingMode.Local;

        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem ps) { p = ps; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem ps) { p = ps; }
        }
        public bool enableEmission { get => m_emit; set => m_emit = value; }
        public float time { get => m_time; set => m_time = value; }
        public bool isPlaying => m_playing && !m_paused;

        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (!p.m_playing) p.m_time = 0f; p.m_playing = true; p.m_paused = false; });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => { p.m_playing = false; p.m_paused = false; p.m_time = 0f; });
        public void Pause(bool withChildren) => Each(withChildren, p => p.m_paused = p.m_playing);
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) => Each(withChildren, p => { p.m_time = restart ? t : p.m_time + t; p.m_paused = true; p.m_playing = true; });
        public bool IsAlive(bool withChildren) { bool alive = false; Each(withChildren, p => alive |= p.m_playing); return alive; }

        void EngineLoop.ITick.Tick()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !m_wasActive && m_playOnAwake) Play(false);
            if (!active && m_wasActive) { m_playing = false; m_paused = false; m_time = 0f; }
            m_wasActive = active;
            if (!active || !m_playing || m_paused) return;
            m_time += (m_unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * m_simulationSpeed;
            if (!m_loop && m_time >= m_startDelay + m_duration + m_startLifetime) { m_playing = false; m_time = 0f; }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    // Plays for its clip's length (until stopped when looping).
    public class AudioSource : Behaviour, EngineLoop.ITick
    {
        bool m_playing, m_paused, m_wasOn;
        public AudioSource() { EngineLoop.s_ticking.Add(this); }
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerPause { get; set; }
        public float time { get; set; }
        public void Play() { if (clip == null || !isActiveAndEnabled) return; m_playing = true; m_paused = false; time = 0f; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; m_paused = false; time = 0f; }
        void EngineLoop.ITick.Tick()
        {
            bool on = isActiveAndEnabled;
            if (on && !m_wasOn && playOnAwake) Play();
            m_wasOn = on;
            if (!on) { m_playing = false; return; }
            if (!m_playing || m_paused || AudioListener.pause && !ignoreListenerPause) return;
            time += Time.deltaTime * pitch;
            float len = clip?.length ?? 0f;
            if (time >= len) { if (loop && len > 0f) time %= len; else Stop(); }
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
