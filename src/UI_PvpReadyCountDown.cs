/*
 * Runs the pre-match countdown. Start finds the label and calls DoTimer every second from time
 * zero; in non-sync PvP it also applies the PvP game speed. Each tick shows the remaining number
 * and pops the object with a scale tween that Restore shrinks back. After the last number it stops
 * the timer, unpauses the game, removes this component through SceneManager and starts the timer
 * or summoning that the game mode needs.
 */
using UnityEngine;

public class UI_PvpReadyCountDown : BaseUIComponent
{
    private UILabel m_lbCountDown;
    /// <summary>
    /// Counts down from 3: DoTimer shows "3", "2" and "1" at 0, 1 and 2 seconds, and the call at 3
    /// seconds ends the countdown.
    /// </summary>
    private long m_lTime = 3;

    float duration = 0.2f;
    float startDelay = 0.2f;
    Vector3 scaleTo = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Overshoots to 1.5 at 70 percent of the tween, then settles at 1, which gives each number a
    /// pop.
    /// </summary>
    AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(0.7f, 1.5f, 1f, 1f), new Keyframe(1f, 1f, 1f, 0f));

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_lbCountDown = transform.Find("Lb_CountDown").GetComponent<UILabel>();
        InvokeRepeating("DoTimer", 0f, 1f);

        //처음 시작할 때 초기화는 싱크를 맞추는게 아니라 맞추고 시작하고 현재 배속이 얼마인지 가지고 있는다.
        switch (SceneManager.instance.GetCurGameMode())
        {
            case SceneManager.eGAMEMODE.eNONSYNC_PVP:
                {
                    InGameManager.instance.m_uiPvpGameSpeedChange.ApplyPvpGameSpeed();
                }
                break;
        }
    }

    public void GetStartTime(long lServerStartedTime)
    {
    }


    void DoTimer()
    {
        if (m_lTime > 0)
        {
            m_lbCountDown.text = m_lTime.ToString();
            TweenScale tScale = TweenScale.Begin(gameObject, duration, scaleTo);
            tScale.duration = duration;
            tScale.delay = startDelay;
            tScale.animationCurve = animationCurve;
            // Restore shrinks the object to 0.01 after each pop, so the next tick grows it again
            // from near zero.
            tScale.SetOnFinished(new EventDelegate.Callback(Restore));

            m_lTime--;
        }
        else
        {
            // Stops the repeating DoTimer calls before the scene is unpaused.
            CancelInvoke();

            // In boss mode, potion cooldown blocking is lifted as well.
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
            {
                InGameManager.instance.m_bPauseAll = false;
                MainManager mgrMain = MainManager.instance;
                PotionCoolDownTimer timerPotionCoolDown = mgrMain.PotionCoolDownTimer;
                timerPotionCoolDown.SetBlock(false);
            }

            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PvpReadyCountDown);

            InGameManager.instance.m_bPauseAll = false;
            InGameManager.instance.m_bFinishFloor = false;

            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
            {
                InGameManager.instance.m_uiInGamePvPTimeCount.GetStartTime(true);
            }
            NpcManager.instance.SetSummonAllWork(false);
        }
    }

    void Restore()
    {
        TweenScale.Begin(gameObject, duration, Vector3.one * 0.01f);
    }
}
