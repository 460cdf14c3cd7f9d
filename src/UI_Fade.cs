/*
 * Drives a full-screen fade by configuring the TweenAlpha on the Sp_Layer child for the requested
 * state and playing it forward. An optional callback runs when a fade-in or fade-out finishes.
 */
using UnityEngine;

public class UI_Fade : BaseUIComponent
{
    public enum eSTATE
    {
        IN      = 0,
        OUT     = 1,
        DARK    = 2,
    }

    readonly float m_fDelay     = 0f;
    readonly float m_fDuration  = 0.1f;
    eSTATE m_State;

    /// <summary>
    /// Each state lasts 0.1 seconds with no delay. IN goes from opaque to clear, OUT from clear to
    /// opaque, and DARK tweens from 1 to 1, which holds the layer opaque. The callback is attached
    /// only for IN and OUT, and DARK ignores it.
    /// </summary>
    public void Init(eSTATE eState, EventDelegate.Callback callback = null)
    {
        TweenAlpha tweenAlpha = transform.Find("Sp_Layer").GetComponent<TweenAlpha>();
        m_State = eState;
        switch (eState)
        {
            case eSTATE.IN:
                tweenAlpha.from = 1f;
                tweenAlpha.to = 0f;
                tweenAlpha.duration = m_fDuration;
                tweenAlpha.delay = m_fDelay;
                tweenAlpha.PlayForward();
                if (callback != null)
                {
                    EventDelegate.Add(tweenAlpha.onFinished, callback);
                }
                break;
            case eSTATE.OUT:
                tweenAlpha.from = 0f;
                tweenAlpha.to = 1f;
                tweenAlpha.duration = m_fDuration;
                tweenAlpha.delay = 0f;
                tweenAlpha.PlayForward();
                if (callback != null)
                {
                    EventDelegate.Add(tweenAlpha.onFinished, callback);
                }
                break;
            case eSTATE.DARK:
                tweenAlpha.from = 1f;
                tweenAlpha.to = 1f;
                tweenAlpha.duration = m_fDuration;
                tweenAlpha.delay = 0f;
                tweenAlpha.PlayForward();
                break;
            default:
                break;
        }
    }

    private void SetEnd()
    {

    }


}
