/*
 * Shows a raid revive prompt with a once-per-second countdown. Declining, by button or when the
 * countdown runs out, resumes the game, opens the raid end screen, clears party member names, and
 * drops event triggers and cached effects. Accepting revives the player and closes the prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_PopupRaidRebirth : BaseUIComponent
{
    UILabel m_lbCountDown;
    /// <summary>
    /// Seconds left. Ticks show 10 down to 0, so the twelfth tick, about 11 seconds after Start,
    /// declines automatically.
    /// </summary>
    long m_lTime = 10;

    void Awake()
    {
        UIButton rBt = transform.Find("Bt_Left").GetComponent<UIButton>();
        EventDelegate.Set(rBt.onClick, RejectReBirth);
        rBt = transform.Find("Bt_Right").GetComponent<UIButton>();
        EventDelegate.Set(rBt.onClick, AccpetRibirth);
    }

    void Start()
    {
        m_lbCountDown = transform.Find("Lb_CountDown").GetComponent<UILabel>();
        InvokeRepeating("DoTimer", 0, 1);
    }

    void RejectReBirth()
    {
        InGameManager.instance.ResumeGame();

        UI_RaidEnd rRaidEnd = (UI_RaidEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidEnd);
        rRaidEnd.Init(false);

        // Only members that have info get their name cleared.
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
        }

        EventTriggerManager.instance.Destroy();
        EffectResourcesManager.instance.m_EffectResObj.Clear();
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);
    }

    void AccpetRibirth()
    {
        // Online, the revive is sent as a network request. Offline, the local player's character
        // is revived directly.
        if (!InGameManager.instance.m_bOffLine)
            NetworkManager.instance.networkSender.SendPcRevive(true);
        else
            PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase.SetCharRevival();
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);
    }

    Stack<SceneManager.eSCENE_STATE> GetSceneStack(SceneManager.eGAMEMODE gameMode)
    {
        Stack<SceneManager.eSCENE_STATE> rStack = new Stack<SceneManager.eSCENE_STATE>();
        rStack.Push(SceneManager.eSCENE_STATE.MyLobby);
        rStack.Push(SceneManager.eSCENE_STATE.WorldMap);
        return rStack;
    }

    void DoTimer()
    {
        if (m_lTime >= 0)
        {
            m_lbCountDown.text = m_lTime.ToString();
            --m_lTime;
        }
        else
        {
            // Stopping the timer first makes the automatic decline run only once.
            CancelInvoke();
            RejectReBirth();
        }
    }
}
