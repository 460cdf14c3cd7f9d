/*
 * Plays a gacha reveal cut scene on real-time timers, so its timing ignores Time.timeScale.
 * GachaCutScene switches on a serialized list of objects at start. Once active, a GachaOrb runs
 * its own timeline: it steps its clip by hand, enables the anchor object at 2.4 s and the flash
 * object at 2.8 s, and disables itself at 3.1 s. GachaFlash hides itself 1.5 s after it starts.
 * ActionFinished passes a Finished call on to its subscribers, GachaRenderSetting turns fog off at
 * start and back on through Restore, and GachaPrefabLoader instantiates prefabs from Resources.
 */
using UnityEngine;
using System.Collections;

public class ActionFinished : MonoBehaviour {
    public delegate void func();

    public event func FuncEvent;

    public void Finished()
    {
        // Handlers run only when at least one is subscribed; with none, Finished does nothing.
        if (FuncEvent != null)
            FuncEvent();
    }
}

public class GachaCutScene : MonoBehaviour {
    [SerializeField]
    private GameObject[] m_kObjects = null;

    void Start() {        
        foreach (GameObject obj in m_kObjects) {
            obj.SetActive(true);
        }
    }
}

public class GachaFlash : MonoBehaviour {
    void Start() {
        StartCoroutine(EndAnimation());
    }

    IEnumerator EndAnimation() {
        // The wait is in unscaled real seconds, so it still ends while the game is paused.
        yield return new WaitForSecondsRealtime(0.5f + 1.0f);
        gameObject.SetActive(false);
    }
}

public class GachaOrb : MonoBehaviour {
    public Animation m_kAnimation = null;

    public GameObject m_kAnchorObject = null;
    public GameObject m_kFlashObject = null;

    void Start() {
        StartCoroutine(StartCards());
        StartCoroutine(EndOrb());
        StartCoroutine(StartScreenFlash());
        // Passing false makes Play advance the clip itself with unscaled time rather than leaving
        // it to the normal animation update.
        StartCoroutine(Play(m_kAnimation, m_kAnimation.clip.name, false, null));
    }

    IEnumerator StartCards() {
        yield return new WaitForSecondsRealtime(2.4f);
        m_kAnchorObject.SetActive(true);
    }

    IEnumerator StartScreenFlash() {
        yield return new WaitForSecondsRealtime(2.8f);
        m_kFlashObject.SetActive(true);
    }

    IEnumerator EndOrb() {
        yield return new WaitForSecondsRealtime(3.1f);
        // Deactivating this object also stops its running coroutines, including Play.
        gameObject.SetActive(false);
    }

    public IEnumerator Play(Animation animation, string clipName, bool useTimeScale, System.Action onComplete) {
        if (!useTimeScale) {
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _startTime = 0f;
            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying) {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Progress is mapped to a fraction of the clip's length, and Sample applies that
                // pose at once. For example, 0.6 s into a 1.2 s clip gives 0.5.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                // A non-looping clip stops once progress reaches its length. A looping clip
                // restarts at zero, and any overshoot is dropped.
                if (_progressTime >= _currState.length) {
                    if (_currState.wrapMode != WrapMode.Loop) {
                        isPlaying = false;
                    } else {
                        _progressTime = 0.0f;
                    }
                }

                yield return new WaitForEndOfFrame();
            }
            // The callback runs one frame after the final sampled pose.
            yield return null;
            if (onComplete != null) {
                onComplete();
            }
        } else {
            animation.Play(clipName);
        }
    }
}

public class GachaPrefabLoader {
    public static GameObject Load(string strPrefabName) {
        // Returns a new scene instance of the loaded asset, not the asset itself.
        GameObject prefab = GameObject.Instantiate(Resources.Load(strPrefabName, typeof(GameObject))) as GameObject;

        return prefab;
    }
}

public class GachaRenderSetting : MonoBehaviour {
    void Start() {
        Init();
    }

    void Init() {
        RenderSettings.fog = false;
    }

    public void Restore() {
        // Fog is switched on here, not restored to whatever it was before Init.
        RenderSettings.fog = true;
    }
}
