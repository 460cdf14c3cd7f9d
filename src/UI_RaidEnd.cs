/*
 * Raid result screen. Awake hides the in-game controls, wires the three exit buttons and
 * deactivates the screen. Damage entries are added through SetList, and Init then fills a win or
 * lose layout, starts result music and schedules Show. On a win, the entries are ranked by damage
 * into up to four party rows. Every exit button clears the party member names, rebuilds the scene
 * stack and changes the main flow, and it tells the server the player left the raid unless a loss
 * already did.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class UI_RaidEnd : BaseUIComponent
{
    GameObject      m_goReward;
    GameObject      m_goPartyMemberList;
    /// <summary>
    /// Set on a loss, where the exit message is already sent. EndRaid checks it to avoid sending it
    /// a second time.
    /// </summary>
    bool            m_bLostConnect = false;

    class RaidDamageInfo//게임객체id,데미지
    {
        public int  m_nObjID;
        public int  m_nDamage;
    };
    /// <summary>
    /// Filled by SetList before Init(true), because Win reads and sorts it.
    /// </summary>
    List<RaidDamageInfo>    m_listRaidDamageInfo = new List<RaidDamageInfo>();

    /// <summary>
    /// Records which result track OnDisable must stop.
    /// </summary>
    bool mRaidWin;

    // Use this for initialization
	void Awake ()
    {
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo).gameObject.SetActive(false);
        BaseUIComponent view_change = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
        // Only this component is null-checked. The other three are assumed to exist.
        if(view_change != null)
            view_change.gameObject.SetActive(false);
        InGameManager.instance.HideUI();

        m_goReward = transform.Find("UI_Top/victory_info/UI_ItemGroup").gameObject;
        m_goPartyMemberList = transform.Find("UI_Top/victory_info/UI_PartyRank").gameObject;

        m_goReward.SetActive(false);
        m_goPartyMemberList.SetActive(false);

        UIButton btn = transform.Find("UI_Bottom/Bt_QuickPlay").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickQuickPlay);

        btn = transform.Find("UI_Bottom/Bt_GoMain").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickGoTown);

        btn = transform.Find("UI_Bottom/Bt_GoRaid").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickGoRaidStep);     
        
        // The screen stays inactive until Init schedules Show.
        gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Init(bool bCheckWin)
    {
        // Fades out the raid music before the result track starts.
        SoundManager.instance.Stop("Riad_Music", 0.4f);
        if (bCheckWin)
        {
            Win();

            // The win screen appears after 5 seconds and the lose screen after 1 second.
            Invoke("Show", 5f);
            mRaidWin = true;
            SoundManager.instance.PlayMusic("Result_win");
        }
        else
        {
            //서버에게 레이드 실패했음을 알린다
            m_bLostConnect = true;
            // The exit message goes out at once on a loss, and the flag above stops EndRaid from
            // repeating it.
            NetworkManager.instance.networkSender.SendExitRaid();
            Lose();

            Invoke("Show", 1f);
            mRaidWin = false;
            SoundManager.instance.PlayMusic("Result_lose");
        }
    }

    void OnDisable()
    {
        // Stops whichever result track Init started, with the same 0.4 fade.
        if (mRaidWin)
        {
            SoundManager.instance.Stop("Result_win", 0.4f);
        }
        else
        {
            SoundManager.instance.Stop("Result_lose", 0.4f);
        }
    }

    public void SetList(int nObjID,int nDamage)
    {
        RaidDamageInfo  damageInfo = new RaidDamageInfo();
        damageInfo.m_nObjID = nObjID;
        damageInfo.m_nDamage = nDamage;

        // Appends without checking for duplicates, so each object ID should be added only once.
        m_listRaidDamageInfo.Add(damageInfo);
    }
    public void SetRewardItem(int p_iSlotIndex, ItemData p_ItemData, int p_iItemCount)
    {
        // Slot names are built from the index. For example, index 2 looks up "UI_Item2", and a
        // missing slot is skipped without error.
        Transform l_traSlot = m_goReward.transform.Find("UI_Item" + p_iSlotIndex);
        if (l_traSlot != null)
        {
            // A new slot component is added each time this is called.
            UI_RaidItemSlot l_ItemSlot = l_traSlot.gameObject.AddComponent<UI_RaidItemSlot>();
            l_ItemSlot.InitItem(p_ItemData, p_iItemCount);
        }
    }
    public void SetRewardGold(int p_iSlotIndex, int p_iGold)
    {
        Transform l_traSlot = m_goReward.transform.Find("UI_Item" + p_iSlotIndex);
        if (l_traSlot != null)
        {
            UI_RaidItemSlot l_ItemSlot = l_traSlot.gameObject.AddComponent<UI_RaidItemSlot>();
            l_ItemSlot.InitGold(p_iGold);
        }
    }

    class PartyMemberInfoUI
    {
        public GameObject           m_goPartyMemberUI;
        public UISprite             m_spMarking;
        public UILabel              m_lbLevel;
        public UILabel              m_lbName;
        public UILabel              m_lbLevelOfContribution;
        public UILabel              m_lbOrder;
    }
    /// <summary>
    /// Builds up to four party rows from the damage list. Row i shows the i-th entry after a
    /// descending sort. Rows past the list length are hidden.
    /// </summary>
    void Win()
    {
        m_goReward.SetActive(true);
        m_goPartyMemberList.SetActive(true);

        //데이터 세팅
        PartyMemberInfoUI[]         pmInfoUI = new PartyMemberInfoUI[4];
        for (int i = 0; i < pmInfoUI.Length; ++i)
        {
            pmInfoUI[i] = new PartyMemberInfoUI();
            // These rows are looked up under the victory_info path used for m_goPartyMemberList.
            pmInfoUI[i].m_goPartyMemberUI           = m_goPartyMemberList.transform.Find("UI_PartyMember"+i).gameObject;

            pmInfoUI[i].m_spMarking                 = pmInfoUI[i].m_goPartyMemberUI.transform.Find("Sp_Marking").GetComponent<UISprite>();
            pmInfoUI[i].m_lbLevel                   = pmInfoUI[i].m_goPartyMemberUI.transform.Find("UI_UserInfo/Lb_Level").GetComponent<UILabel>();
            pmInfoUI[i].m_lbName                    = pmInfoUI[i].m_goPartyMemberUI.transform.Find("UI_UserInfo/Lb_Name").GetComponent<UILabel>();
            pmInfoUI[i].m_lbLevelOfContribution     = pmInfoUI[i].m_goPartyMemberUI.transform.Find("UI_LevelOfContribution/Lb_Value").GetComponent<UILabel>();
            pmInfoUI[i].m_lbOrder                   = pmInfoUI[i].m_goPartyMemberUI.transform.Find("UI_Order/Lb_Order").GetComponent<UILabel>();
        }

        //ui정보에 셋팅 시작
        if (m_listRaidDamageInfo.Count > 1)
        {
            // An ascending sort followed by Reverse gives descending damage. For example, 300,
            // 900, 500 becomes 900, 500, 300, so row 0 is the top dealer.
            m_listRaidDamageInfo.Sort(
                delegate (RaidDamageInfo info0, RaidDamageInfo info1)
                {
                    return info0.m_nDamage.CompareTo(info1.m_nDamage);
                });
            m_listRaidDamageInfo.Reverse();
        }
        int nSetCount = 0;
        for (int i = 0; i < m_listRaidDamageInfo.Count; ++i)
        {
            pmInfoUI[i].m_goPartyMemberUI.SetActive(true);

            // Shows the marker on the row whose player name matches the local player's name.
            if (PlayerManager.instance.playerInfoList[PlayerManager.instance.GetPlayerIndexByObjID(m_listRaidDamageInfo[i].m_nObjID)].strName.Equals(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName))
            {
                pmInfoUI[i].m_spMarking.gameObject.SetActive(true);
            }

            pmInfoUI[i].m_lbLevel.text = "LV. " + PlayerManager.instance.playerInfoList[PlayerManager.instance.GetPlayerIndexByObjID(m_listRaidDamageInfo[i].m_nObjID)].level;
            pmInfoUI[i].m_lbName.text = PlayerManager.instance.playerInfoList[PlayerManager.instance.GetPlayerIndexByObjID(m_listRaidDamageInfo[i].m_nObjID)].strName;
            // Damage divided by the boss's max hit points, times 100, truncated to an int and
            // shown with a percent sign.
            pmInfoUI[i].m_lbLevelOfContribution.text = ((int)((m_listRaidDamageInfo[i].m_nDamage / NpcManager.instance.NpcBoss.damageCalculationData.fMAX_HIT_POINT) * 100)).ToString()+"%";
            // Counts the filled rows so the loop below hides only the rest.
            ++nSetCount;
        }
        for (int i = nSetCount; i < pmInfoUI.Length; ++i)
        {
            pmInfoUI[i].m_goPartyMemberUI.SetActive(false);
        }
        NpcAI target_ai = (NpcAI)NpcManager.instance.NpcBoss.m_CharAi;
        if (target_ai != null)
        {
            // The boss AI is cast to NpcAI, and the mission check runs only when the result is not
            // null.
            MissionManager.instance.CheckMission_NpcType(target_ai.m_NpcProp);
        }
    }
    void Lose()
    {
        // The loss layout hides the victory panel and shows UI_Lose, and each part is skipped if
        // it is not found.
        Transform l_winPanel = transform.Find("UI_Top");
        Transform l_gooRetry = transform.Find("UI_Lose");
        if (l_winPanel != null)
        {
            l_winPanel.gameObject.SetActive(false);
        }
        if (l_gooRetry != null)
        {
            l_gooRetry.gameObject.SetActive(true);
        }
    }

    void ClickReTry()
    {
        
    }

    void ClickQuickPlay()
    {
        // Quick play is the world-map exit with RaidManager's quick-play flag set first.
        RaidManager.instance.m_eQuickPlay = RaidManager.eRaidQuickPlay.QUICK;
        EndRaid(false);
    }

    void ClickGoTown()
    {
        EndRaid(true);
    }

    void ClickGoRaidStep()
    {
        EndRaid(false);
    }

    /// <summary>
    /// bGotoTown true면 마을로 false면 월드맵으로 가서 종료차례 진행
    /// </summary>
    /// <param name="p_bGotoTown"></param>
    void EndRaid(bool p_bGotoTown)
    {
        // Clears the names of members that have info, so later name lookups no longer match this
        // party.
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
        }
        Stack<SceneManager.eSCENE_STATE> sceneStack = new Stack<SceneManager.eSCENE_STATE>();
        sceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
        // Going to town leaves only MyLobby. Otherwise WorldMap is pushed last, so it sits on top
        // of MyLobby.
        if (!p_bGotoTown)
            sceneStack.Push(SceneManager.eSCENE_STATE.WorldMap);

        SceneManager.instance.ResetSceneStack(sceneStack);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

        if (!m_bLostConnect)
        {
            NetworkManager.instance.networkSender.SendExitRaid();
        }
    }
}
