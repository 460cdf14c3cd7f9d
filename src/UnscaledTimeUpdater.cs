using UnityEngine;

public class UnscaledTimeUpdater : MonoBehaviour {

    // Time.timeScale = 0f; 활성화되있을때는 Particle 이 Stop 상태. 가시적으로 구분하기 쉬움.
    ParticleSystem[]            m_arrayParticles = null;

    public UnscaledTimeUpdater() { }
    // Use this for initialization
    void Start() {

        // Takes inactive children too, so particles turned on later are still advanced.
        m_arrayParticles = transform.GetComponentsInChildren<ParticleSystem>(true);
    }

    // Update is called once per frame
    void Update() {

        // Works only while paused; at any other time particles run on scaled time as usual.
        if (Time.timeScale > 0)
            return;

        foreach (var particle in m_arrayParticles) {

            particle.Simulate(Time.unscaledDeltaTime, false, false);
        }
    }
}
