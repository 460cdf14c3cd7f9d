// Stand-in for the Unity engine (UnityEngine): particle systems and audio keep their values and run their clocks per frame; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    // Plays for its duration (or until stopped when looping); Play/Stop/Clear act on its child systems too unless told otherwise.
    public sealed class ParticleSystem : Component, EngineLoop.ITick
    {
        bool m_playing, m_paused, m_wasActive, m_emit = true;
        float m_time;
        public ParticleSystem() { EngineLoop.s_ticking.Add(this); }
        [SerializeField] float m_duration = 5f, m_startLifetime = 5f, m_startDelay;
        [SerializeField] bool m_loop = true, m_playOnAwake = true;

        public bool enableEmission { get => m_emit; set => m_emit = value; }
        public float time { get => m_time; set => m_time = value; }

        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (!p.m_playing) p.m_time = 0f; p.m_playing = true; p.m_paused = false; });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => { p.m_playing = false; p.m_paused = false; p.m_time = 0f; });
        public void Clear() => Clear(true);
        /// <summary>
        /// Clear does nothing here, even with children, while Unity removes every live particle
        /// from the system.
        /// </summary>
        public void Clear(bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) => Each(withChildren, p => { p.m_time = restart ? t : p.m_time + t; p.m_paused = true; p.m_playing = true; });

        void EngineLoop.ITick.Tick()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !m_wasActive && m_playOnAwake) Play(false);
            if (!active && m_wasActive) { m_playing = false; m_paused = false; m_time = 0f; }
            m_wasActive = active;
            if (!active || !m_playing || m_paused) return;
            m_time += Time.deltaTime;
            if (!m_loop && m_time >= m_startDelay + m_duration + m_startLifetime) { m_playing = false; m_time = 0f; }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Plays for its clip's length (until stopped when looping).
    public class AudioSource : Behaviour, EngineLoop.ITick
    {
        bool m_playing, m_wasOn;
        public AudioSource() { EngineLoop.s_ticking.Add(this); }
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        /// <summary>
        /// An inactive or disabled source returns here with no message, where Unity logs a warning.
        /// </summary>
        public void Play() { if (clip == null || !isActiveAndEnabled) return; m_playing = true; time = 0f; }
        /// <summary>
        /// PlayOneShot ignores both arguments and changes no state, unlike Unity, which plays the
        /// clip at volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; time = 0f; }
        void EngineLoop.ITick.Tick()
        {
            bool on = isActiveAndEnabled;
            if (on && !m_wasOn && playOnAwake) Play();
            m_wasOn = on;
            if (!on) { m_playing = false; return; }
            if (!m_playing) return;
            time += Time.deltaTime * pitch;
            float len = clip?.length ?? 0f;
            if (time >= len) { if (loop && len > 0f) time %= len; else Stop(); }
        }
    }
}
