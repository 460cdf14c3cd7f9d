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
        public float curveMultiplier { get; set; }
        public MinMaxCurve(float constant) : this() { this.constant = constant; }
        public MinMaxCurve(float min, float max) : this() { constantMin = min; constantMax = max; mode = ParticleSystemCurveMode.TwoConstants; }
        public float Evaluate(float time) => constantMax;
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }
    public struct MinMaxGradient
    {
        public Color color { get => colorMax; set => colorMin = colorMax = value; }
        public Color colorMin { get; set; }
        public Color colorMax { get; set; }
        public MinMaxGradient(Color color) : this() { this.color = color; }
        public MinMaxGradient(Color min, Color max) : this() { colorMin = min; colorMax = max; }
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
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
            public float duration { get => p.m_duration; set => p.m_duration = value; }
            public bool loop { get => p.m_loop; set => p.m_loop = value; }
            public bool playOnAwake { get => p.m_playOnAwake; set => p.m_playOnAwake = value; }
            public MinMaxCurve startDelay { get => p.m_startDelay; set => p.m_startDelay = value.constant; }
            public MinMaxCurve startLifetime { get => p.m_startLifetime; set => p.m_startLifetime = value.constant; }
            public MinMaxCurve startSpeed { get => p.m_startSpeed; set => p.m_startSpeed = value.constant; }
            public MinMaxCurve startSize { get => p.m_startSize; set => p.m_startSize = value.constant; }
            public MinMaxCurve startRotation { get => p.m_startRotation; set => p.m_startRotation = value.constant; }
            public MinMaxCurve gravityModifier { get => p.m_gravity; set => p.m_gravity = value.constant; }
            public MinMaxGradient startColor { get => p.m_startColor; set => p.m_startColor = value.color; }
            public float simulationSpeed { get => p.m_simulationSpeed; set => p.m_simulationSpeed = value; }
            public int maxParticles { get => p.m_maxParticles; set => p.m_maxParticles = value; }
            public bool useUnscaledTime { get => p.m_unscaled; set => p.m_unscaled = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => p.m_space; set => p.m_space = value; }
            public ParticleSystemScalingMode scalingMode { get => p.m_scaling; set => p.m_scaling = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem ps) { p = ps; }
            public bool enabled { get => p.m_emit; set => p.m_emit = value; }
            public MinMaxCurve rateOverTime { get => p.m_rate; set => p.m_rate = value.constant; }
            public MinMaxCurve rate { get => p.m_rate; set => p.m_rate = value.constant; }
        }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public float duration => m_duration;
        public bool loop { get => m_loop; set => m_loop = value; }
        public bool playOnAwake { get => m_playOnAwake; set => m_playOnAwake = value; }
        public float startDelay { get => m_startDelay; set => m_startDelay = value; }
        public float startLifetime { get => m_startLifetime; set => m_startLifetime = value; }
        public float startSpeed { get => m_startSpeed; set => m_startSpeed = value; }
        public float startSize { get => m_startSize; set => m_startSize = value; }
        public float startRotation { get => m_startRotation; set => m_startRotation = value; }
        public Color startColor { get => m_startColor; set => m_startColor = value; }
        public float gravityModifier { get => m_gravity; set => m_gravity = value; }
        public float playbackSpeed { get => m_simulationSpeed; set => m_simulationSpeed = value; }
        public int maxParticles { get => m_maxParticles; set => m_maxParticles = value; }
        public bool enableEmission { get => m_emit; set => m_emit = value; }
        public float emissionRate { get => m_rate; set => m_rate = value; }
        public ParticleSystemSimulationSpace simulationSpace { get => m_space; set => m_space = value; }
        public ParticleSystemScalingMode scalingMode { get => m_scaling; set => m_scaling = value; }
        public float time { get => m_time; set => m_time = value; }
        public bool isPlaying => m_playing && !m_paused;
        public bool isPaused => m_paused;
        public bool isStopped => !m_playing && !m_paused;
        public bool isEmitting => isPlaying && m_emit;
        public int particleCount => isPlaying && m_emit ? Math.Min(m_maxParticles, (int)(m_rate * Math.Min(m_time, m_startLifetime))) : 0;
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (!p.m_playing) p.m_time = 0f; p.m_playing = true; p.m_paused = false; });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => { p.m_playing = false; p.m_paused = false; p.m_time = 0f; });
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Stop(withChildren);
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => Each(withChildren, p => p.m_paused = p.m_playing);
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
        public void Simulate(float t, bool withChildren, bool restart) => Each(withChildren, p => { p.m_time = restart ? t : p.m_time + t; p.m_paused = true; p.m_playing = true; });
        public void Emit(int count) { }
        public bool IsAlive() => IsAlive(true);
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
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    // Plays for its clip's length (until stopped when looping).
    public class AudioSource : Behaviour, EngineLoop.ITick
    {
        bool m_playing, m_paused, m_wasOn;
        public AudioSource() { EngineLoop.s_ticking.Add(this); }
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool bypassEffects { get; set; }
        public float time { get; set; }
        public bool isPlaying => m_playing && !m_paused;
        public void Play() { if (clip == null || !isActiveAndEnabled) return; m_playing = true; m_paused = false; time = 0f; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; m_paused = false; time = 0f; }
        public void Pause() => m_paused = m_playing;
        public void UnPause() => m_paused = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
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
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    public class AudioReverbZone : Behaviour { }
}
