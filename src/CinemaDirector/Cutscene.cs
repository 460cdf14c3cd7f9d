// Stand-in for the Cinema Director library: a Cutscene plays over the frames of the engine loop for its Duration
// and raises CutsceneFinished when it ends or is stopped. Its tracks are not rebuilt.
using System;
using System.Collections;
using UnityEngine;

namespace CinemaDirector
{
    public class CutsceneEventArgs : EventArgs { }

    public class ShotEventArgs : EventArgs { }

    // A cached value of a cutscene item, put back when the cutscene reverts.
    public class RevertInfo { }

    // A track group that drives one actor.
    public class ActorTrackGroup : MonoBehaviour, IActorTrack
    {
        [SerializeField] Transform actor;
        public Transform Actor { get { return actor; } set { actor = value; } }
    }

    public class Cutscene : MonoBehaviour
    {
        public enum CutsceneState { Inactive, Playing, PreviewPlaying, Scrubbing, Paused }

        [SerializeField] float duration = 30f;
        float runningTime;
        CutsceneState state = CutsceneState.Inactive;

        public event CutsceneHandler CutsceneFinished;

        public float Duration { get { return duration; } set { duration = Mathf.Max(value, 0f); } }
        public CutsceneState State { get { return state; } }

        public void Play()
        {
            if (state != CutsceneState.Inactive) return;
            runningTime = 0f;
            state = CutsceneState.Playing;
            StartCoroutine(updateCoroutine());
        }

        public void Stop()
        {
            bool wasRunning = state != CutsceneState.Inactive;
            runningTime = 0f;
            state = CutsceneState.Inactive;
            if (wasRunning && CutsceneFinished != null) CutsceneFinished(this, new CutsceneEventArgs());
        }

        IEnumerator updateCoroutine()
        {
            while (state != CutsceneState.Inactive)
            {
                yield return null;
                if (state != CutsceneState.Playing) continue;
                runningTime += Time.deltaTime;
                if (runningTime >= duration) Stop();
            }
        }
    }
}
