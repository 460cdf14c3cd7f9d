/*
 * Steps its own ParticleSystem and children by real elapsed time each frame, independent of the
 * game's time scale; Play restarts every child system and Stop halts them.
 */
using UnityEngine;

public class RealtimeParticale : MonoBehaviour {

    double                      lastTime        = 0;

    ParticleSystem              particle        = null;
    ParticleSystem []           m_particles     = null;

    public RealtimeParticale() { }
    // Use this for initialization
    void Awake() {

        particle    = GetComponent<ParticleSystem>();
        m_particles = GetComponentsInChildren<ParticleSystem>();
    }

    // Initialise time
    void Start() {

        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update() {

        // Wall-clock seconds since the last frame, for example 10.52 minus 10.50 gives 0.02,
        // passed to Simulate with children included and no restart.
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
        particle.Simulate(deltaTime, true, false);

        lastTime = Time.realtimeSinceStartup;
    }

    public void Play() {

        if (particle.time < 0.1f )
            return;

        foreach (var kv in m_particles) {
            kv.Stop();
            kv.Clear();
            kv.Play();
        }
    }

    public void Stop() {

        foreach (var kv in m_particles) {
            kv.Stop();
        }
    }
}
