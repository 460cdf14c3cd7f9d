/*
 * Drives the in-game kill goal, the boss button and the auto-boss toggle. ResetKillCount starts a
 * goal, and SetKillCount counts each kill down while moving the gauge. At zero it offers the boss,
 * either through the button or automatically after one second when the toggle is on; if there is
 * no boss, it clears the floor. SetClearStage tears down the current floor and calls NextFloor as
 * its final step. The toggle state is forwarded to InGameManager only while the game is playing.
 */
using UnityEngine;

public class UI_InGameInfo : BaseUIComponent
{
    UISprite m_spGameInfo;
    UILabel m_lbRemainCount;
    UISprite m_spGauge;

    /// <summary>
    /// These are floats, so the gauge ratio in SetKillCount divides without integer truncation.
    /// </summary>
    float m_KillCountMax;
    float m_KillCount;

    GameObject m_uiAutoBoss;
    UIToggle m_tgCheckBox;

    public GameObject m_spBoss;
    UIButton m_btGoBoss;
    UILabel m_lbDiff;
    UILabel m_lbAutoBoss;

    void Awake()
    {
        m_spGameInfo = transform.FindChild("Sp_GameInfo").GetComponent<UISprite>();
        m_lbRemainCount = transform.FindChild("Sp_GameInfo/Lb_RemainCount").GetComponent<UILabel>();
        m_spGauge = transform.FindChild("Sp_GameInfo/Sp_Gauge").GetComponent<UISprite>();

        m_uiAutoBoss = transform.FindChild("UI_AutoBoss").gameObject;
        m_tgCheckBox = transform.FindChild("UI_AutoBoss/UI_Toggle").GetComponent<UIToggle>();
        // Fires on every toggle change; Click_SetAutoBoss decides whether the new value is stored.
        EventDelegate.Add(m_tgCheckBox.onChange, () => { Click_SetAutoBoss(); });

        m_spBoss = transform.FindChild("Sp_GoBoss").gameObject;
        m_btGoBoss = transform.FindChild("Sp_GoBoss/Bt_GoBoss").GetComponent<UIButton>();
        UILabel lb_Msg = transform.FindChild("Sp_GoBoss/Bt_GoBoss/Lb_Msg").GetComponent<UILabel>();
        lb_Msg.text = CDataManager.m_LocalText["boss_battle"];
        m_lbDiff = transform.FindChild("Sp_GoBoss/Bt_GoBoss/Lb_difficulty").GetComponent<UILabel>();
        // Default difficulty text, shown until SetDifficulty is called.
        m_lbDiff.text = CDataManager.m_LocalText["lod_0"];

        m_lbAutoBoss = transform.FindChild("UI_AutoBoss/Lb_Text").GetComponent<UILabel>();
        m_lbAutoBoss.text = CDataManager.m_LocalText["AutoBossCall"];

        EventDelegate.Add(m_btGoBoss.onClick, () => { ClickGoBoss(); });
        // The boss button starts hidden and appears only once a kill goal is completed.
        SetBossButtonActive(false);
    }

    public void SetKillCount()
    {
        // Once the goal is met, further kills change nothing, and the same holds after
        // ResetKillCount(0).
        if (m_KillCount <= 0) return;
        if (m_KillCount > 0)
        {
            --m_KillCount;
            m_lbRemainCount.text = string.Format(CDataManager.m_LocalText["kill_goal"], m_KillCount);
            // The gauge fills with kills made: with a goal of 10 and 7 left, it is (10 - 7) / 10 =
            // 0.3.
            m_spGauge.fillAmount = (m_KillCountMax - m_KillCount) / m_KillCountMax;
        }

        if(m_KillCount <= 0)
        {
            m_KillCount = 0;

            // If the floor has a boss, the boss must be fought; if not, meeting the goal alone
            // clears the stage.
            if (NpcManager.instance.NpcBoss != null)
            {
                SetGameInfoActive(false);
                SetBossButtonActive(true);
                // Tutorial step 0 on floor 3, for a player with no rebirths, completes when the
                // boss becomes available; ClickGoBoss handles step 1.
                if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 3 &&
                    PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0 &&
                   TutorialManager.instance.m_tutorial_1 != null && TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
                }

                if(m_tgCheckBox.value)
                {
                    // Invoke finds the method by its name string, so renaming ClickGoBoss silently
                    // breaks the automatic call.
                    Invoke("ClickGoBoss", 1.0f);
                }
            }
            else
            {
                SetClearStage();
            }
        }
    }

    public void SetClearStage()
    {
        // Triggers are stopped and the floor is marked finished before the player's actions are
        // cleared and the warp effect and WARP_IN motion start.
        EventTriggerManager.instance.CleanEventTrigger();
        InGameManager.instance.m_bFinishFloor = true;
        ((AutoAI)PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_CharAi).m_ActionController.RemoveAllAction();
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_EffectSkillManager.FX_BUFF(
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase,
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].WarpEffResInfo,
        -1, true, false);
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.SetChangeMotionState(MOTION_STATE.WARP_IN);
        NpcManager.instance.SetHeroNpcActionRemove();
        // All NPCs are killed and summons are reset and stopped before the floor changes.
        NpcManager.instance.SetAllNpcDie();

        NpcManager.instance.SetSummonAllEffect_Init();
        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false, UI_SummonInfo.eOPTION.DETAILINFO, false);
        NpcManager.instance.SetSummonAllStop(false);

        // A new mailbox request is sent, and ReceiveMail is deleted, only when the Mail component
        // exists.
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail) != null)
        {
            NetworkManager.instance.networkSender.SendMailBoxNewReq();
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ReceiveMail);
        }

        InGameManager.instance.m_WarpInFinish = false;
        // Called last, after m_WarpInFinish is reset, so the next floor begins once all teardown
        // steps above are done.
        InGameManager.instance.NextFloor();
    }

    public void SetBossButtonActive(bool bActive)
    {
        bool bSetActvie = bActive;
        // Auto-boss suppresses the button, because in that case SetKillCount invokes ClickGoBoss
        // itself.
        if (bActive && m_tgCheckBox.value)
            bSetActvie = false;
        m_spBoss.SetActive(bSetActvie);
    }
    public void SetAutoBossActive(bool bActive)
    {
        m_tgCheckBox.value = bActive;
    }

    public void SetGameInfoActive(bool bActive)
    {
        m_spGameInfo.gameObject.SetActive(bActive);
        // The auto-boss toggle is shown and hidden together with the kill info.
        if (bActive == true)
            m_uiAutoBoss.SetActive(true);
        else
            m_uiAutoBoss.SetActive(false);
    }

    /// <summary>
    /// 보스 소환버튼에 난이도 셋팅
    /// </summary>
    public void SetDifficulty()
    {
        eBOSS_DIFFICULTY type = NpcManager.instance.GetBossDifficulty();
        // The integer value of the difficulty enum picks the localized key; for example, a value
        // of 2 gives lod_2.
        var lodString = "lod_" + (int)type;
        m_lbDiff.text = CDataManager.m_LocalText[lodString];
    }

    public void ResetKillCount(int count)
    {
        m_KillCountMax = count;
        m_KillCount = m_KillCountMax;
        // The gauge is empty at the start of a goal, while the remaining label shows the full
        // count.
        m_spGauge.fillAmount = 0;

        SetGameInfoActive(true);
        SetBossButtonActive(false);

        m_lbRemainCount.text = string.Format(CDataManager.m_LocalText["kill_goal"], m_KillCount);
    }

    void ClickGoBoss()
    {
        // Blocks any boss call, including the delayed automatic one, while the player's hit points
        // are zero or below.
        if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT <= 0) return;

        //보스 버튼 튜토리얼 공격 단계이면 tutorial complete
        if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 3 &&
            PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0 &&
           TutorialManager.instance.m_tutorial_1 != null && TutorialManager.instance.m_FoorStepInStep == 1)
        {
            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
        }

        EventTriggerManager.instance.TurnOnBossTriggerByButtonBoss();
    }

    /// <summary>
    /// 자동 보스 소환 체크 했을 때
    /// </summary>
    void Click_SetAutoBoss()
    {
        // Toggle changes made outside ePLAY are not copied to IsAutoBossCheck.
        if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY)
        {
            InGameManager.instance.IsAutoBossCheck = m_tgCheckBox.value;
        }
    }
}
