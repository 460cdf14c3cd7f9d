// Stand-in for the Spine runtime (Spine, Spine.Unity): an AnimationState plays animations of the skeleton data on
// tracks over the frames, fires the animations' events and Complete at their ends. Bones and meshes are not rebuilt.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name { get; private set; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; set; }
        public List<Event> Events { get; private set; }
        public Animation(string name, float duration) { Name = name; Duration = duration; Events = new List<Event>(); }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; private set; } = new List<Animation>();
        public Animation FindAnimation(string name) { return Animations.Find(a => a.Name == name); }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData m_data;
        readonly List<TrackEntry> m_tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { m_data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = m_data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            while (m_tracks.Count <= trackIndex) m_tracks.Add(null);
            return m_tracks[trackIndex] = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
        }

        /// <summary>
        /// Events and Complete fire from Update itself, with no Apply step and no mixing; a looping
        /// track subtracts the duration from TrackTime, so with duration 1 a time of 1.1 becomes
        /// 0.1, whereas Spine's TrackTime keeps growing.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < m_tracks.Count; ++i)
            {
                TrackEntry entry = m_tracks[i];
                if (entry == null) continue;
                float before = entry.TrackTime, duration = entry.Animation.Duration;
                entry.TrackTime += delta;
                foreach (Event e in entry.Animation.Events.ToArray())
                    if (e.Time >= before && e.Time < entry.TrackTime && Event != null) Event(entry, e);
                if (before >= duration || entry.TrackTime < duration) continue;
                if (entry.Loop) entry.TrackTime -= duration > 0f ? duration : entry.TrackTime;
                if (Complete != null) Complete(entry);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public SkeletonData skeletonData = new SkeletonData();
        AnimationState m_state;
        public AnimationState state { get { return m_state ?? (m_state = new AnimationState(skeletonData)); } }
        // A view declares the skeleton's animations like clips: "animations":[{"name","length","events":[{"time","functionName"(the event's name)}]}].
        UnityEngine.AnimationClip[] animations { set { foreach (UnityEngine.AnimationClip c in value) { Animation a = new Animation(c.name, c.length); foreach (UnityEngine.AnimationEvent e in c.events) a.Events.Add(new Event(e.time, new EventData(e.functionName))); skeletonData.Animations.Add(a); } } }

        /// <summary>
        /// Steps by the frame's deltaTime only; Spine's SkeletonAnimation also scales it by
        /// timeScale and then applies the state to the skeleton.
        /// </summary>
        void Update() { state.Update(UnityEngine.Time.deltaTime); }
    }
}
