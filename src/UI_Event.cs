/*
 * Builds and drives an attendance-event panel with two tabs: a 7-slot running attendance track and
 * a 28-slot daily attendance grid. ComponentInitialize creates a content wrapper for each day slot
 * and a select slot with a claim button for each track, plus a final-reward slot for the running
 * track. It then fills them from the user's attendance records and the reward tables. Each track
 * finds its record in UserManager by the event type's numeric value, and that record's day_count
 * decides which slots show as attended and which reward the select slot offers. Claim buttons send
 * a request, and ConfirmAttendReward and the Reset methods update the slots afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

using blame_messages;

public class UI_Event : BaseUIComponent
{
    const int EVENTTAB_MAXCOUNT = 2;
    const int RUNNINGATTENDREWARD_COUNT = 7;
    const int ADAYATTENDREWARD_COUNT = 28;

    int                 m_nRunningAttendIndex;

    public enum eATTENDUI_STATE
    {
        START,
        IDLE,
        SELECT,
    }

    public bool m_GetRunningReward = false;

    List<RunningAttendReward_Contents> m_RunningAttendRewardContents;

    RunningAttendReward_Contents m_SelectRunningAttendRewardContents = null;
    RunningAttendReward_Contents m_EndRunningAttendRewardContents = null;
    GameObject m_RunningAttendReward = null;

    public bool m_GetAdayReward = false;
    TweenColor m_TwGetReward;

    List<AdayAttendReward_Contents> m_ADayAttendRewardContents;

    AdayAttendReward_Contents m_SelectADayAttendRewardContents = null;
    GameObject m_ADayAttendReward = null;

    UIButton m_EventBackButton = null;

    eEVENTTAB_TYPE m_SelectEventTab;
    GameObject     m_EventTab = null;
    GameObject     m_GameobjectSelectTab = null;
    List<UIButton> m_EventTabButton = null;

    UILabel m_GetEventRewardInfo = null;

    /// <summary>
    /// The roots and both lists are assigned before InitRunningAttendEvent and InitAdayAttendEvent
    /// run, because those look up children under the roots and append to the lists.
    /// </summary>
    public override void ComponentInitialize()
    {
        m_RunningAttendReward = transform.FindChild("Go_RunningAttend").gameObject;
        m_ADayAttendReward = transform.FindChild("Go_30DatAttend").gameObject;
        m_EventTab = transform.FindChild("Go_EventTab").gameObject;

        m_GetEventRewardInfo = transform.FindChild("Go_BackGround/Sp_Tip/Lb_Tip").GetComponent<UILabel>();
        m_EventBackButton = transform.FindChild("Go_BackGround/Bt_Back").GetComponent<UIButton>();
        m_GetEventRewardInfo.text = string.Format("{0}", CDataManager.m_LocalText["AttendRewardTip"]);

        m_RunningAttendRewardContents = new List<RunningAttendReward_Contents>();
        m_ADayAttendRewardContents = new List<AdayAttendReward_Contents>();

        EventDelegate.Set(m_EventBackButton.onClick, () => { ClickBackButton(); });

        InitRunningAttendEvent();
        InitAdayAttendEvent();
        InitEventTab();
    }
    public void InitEventTab()
    {
        Transform TabObj    = m_EventTab.transform;
        m_GameobjectSelectTab = TabObj.FindChild("Sp_SelectBack").gameObject;

        UILabel ButtonLabel_7 = TabObj.FindChild("Bt_Event_0/Lb_Name").GetComponent<UILabel>();
        UILabel ButtonLabel_30 = TabObj.FindChild("Bt_Event_1/Lb_Name").GetComponent<UILabel>();

        ButtonLabel_7.text = CDataManager.m_LocalText["7DayAttend"];
        ButtonLabel_30.text = CDataManager.m_LocalText["30DayAttendEvent"];

        m_EventTabButton = new List<UIButton>();
        for (int nTab_Index = 0; nTab_Index < EVENTTAB_MAXCOUNT; nTab_Index++)
        {
            // Tab 0 gives 100 and tab 1 gives 200, and the handler adds 1, so the tabs pass type
            // values 101 and 201 to SetChangeEventTab; a value matching neither case does nothing.
            // nIndex is declared inside the loop, so each lambda captures its own value.
            int nIndex = ((nTab_Index + 1) * 100);

            m_EventTabButton.Add(TabObj.FindChild("Bt_Event_" + nTab_Index + "/Bt_GroundBack").GetComponent<UIButton>());
            EventDelegate.Set(m_EventTabButton[nTab_Index].onClick, () => { SetChangeEventTab((eEVENTTAB_TYPE)nIndex + 1); });
        }
    }


    /// <summary>
    /// The slot wrappers must exist before the SetData calls fill them, since those index the lists
    /// by day.
    /// </summary>
    private void InitRunningAttendEvent()
    {
        Init_RunningAttendReward();
        Init_GetRunningAttendReward();
        Init_EndRunningAttendReward();

        SetDataRunningAttendReward();
        SetDataRunningEndAttendReward();
    }

    private void InitAdayAttendEvent()
    {
        Init_MonthAttendReward();
        Init_GetMonthAttendReward();
        SetDataADayAttendReward();
    }

    /// <summary>
    /// Slot objects are numbered from 1 (Go_AttendDayReward_1 to _7) while the list is 0-based, so
    /// list entry i holds day i+1.
    /// </summary>
    void Init_RunningAttendReward()
    {
        for (int nGropDayIndex = 0; nGropDayIndex < RUNNINGATTENDREWARD_COUNT; nGropDayIndex++)
        {
            int nDayIndex = nGropDayIndex + 1;
            Transform RunningAttendReward = m_RunningAttendReward.transform.FindChild("Go_AttendDayReward_" + nDayIndex);

            RunningAttendReward_Contents contents = new RunningAttendReward_Contents();
            contents.Initialize(RunningAttendReward);
            contents.InitComponents(nDayIndex, false, null);
            m_RunningAttendRewardContents.Add(contents);
        }
    }
    void Init_GetRunningAttendReward()
    {
        Transform GetReward = m_RunningAttendReward.transform.FindChild("Go_AttendSelectReward");

        m_SelectRunningAttendRewardContents = new RunningAttendReward_Contents();
        m_SelectRunningAttendRewardContents.Initialize(GetReward);
        // Unlike the per-day slots, the select slot is built with day 0 and the claim callback.
        m_SelectRunningAttendRewardContents.InitComponents(0, true, () => { ClickGetRunningAttend(); });
    }

    void Init_EndRunningAttendReward()
    {
        Transform EndReward = m_RunningAttendReward.transform.FindChild("Go_Attend7DayReward");

        m_EndRunningAttendRewardContents = new RunningAttendReward_Contents();
        m_EndRunningAttendRewardContents.Initialize(EndReward);
        m_EndRunningAttendRewardContents.InitEndComponents();
    }

    void SetDataRunningAttendReward()
    {
        int     nIndex = GetEventIndex(eEVENTTAB_TYPE.RUNNNINGATTENDREWARD);
        int     nAttendCount = (int)(UserManager.instance.m_AttendInfo[nIndex].day_count);
        bool    bEventComplet = GetEventRewardComplet(nIndex);

        bool bAttend = false;

        // Days before day_count are marked attended. With day_count 3, slots 0 to 2 are attended
        // and slots 3 to 6 are not.
        for (int nDayCount = 0; nDayCount < m_RunningAttendRewardContents.Count; nDayCount++)
        {
            int nDay = nDayCount;
            EventRewardData attendReward = CDataManager.RunningAttendRewardData[nDay];

            if (nDayCount < nAttendCount)
            {
                bAttend = true;
            }
            else
            {
                bAttend = false;
            }

            m_RunningAttendRewardContents[nDayCount].SetRewardData(attendReward, bAttend, false, null);
        }

        // The select slot shows reward entry day_count and is linked to the slot at that index, so
        // day_count has to stay below 7 for the slot list indexer; its completion flag comes from
        // the record's status.
        EventRewardData SelectAttendReward = CDataManager.RunningAttendRewardData[nAttendCount];
        m_SelectRunningAttendRewardContents.SetRewardData(SelectAttendReward, bEventComplet, true, m_RunningAttendRewardContents[nAttendCount]);
    }

    /// <summary>
    /// Marks the slot for the day just counted (day_count − 1) as completed, then refills the
    /// select slot for the next day with the completion flag set to false rather than read from the
    /// status. With day_count 0 no slot is marked.
    /// </summary>
    public void ResetDataRunningAttendReward()
    {
        int nIndex = GetEventIndex(eEVENTTAB_TYPE.RUNNNINGATTENDREWARD);
        int nAttendCount = (int)(UserManager.instance.m_AttendInfo[nIndex].day_count);
        bool bEventComplet = GetEventRewardComplet(nIndex);

        EventRewardData SelectAttendReward = CDataManager.RunningAttendRewardData[nAttendCount];

        if (nAttendCount > 0)
        {
            m_RunningAttendRewardContents[nAttendCount - 1].SetActive_Complet(true);
        }

        m_SelectRunningAttendRewardContents.SetRewardData(SelectAttendReward, false, true, m_RunningAttendRewardContents[nAttendCount]);
    }

    void SetDataRunningEndAttendReward()
    {
        // The final-reward slot shows the last entry of the running reward table, whatever the
        // table's length.
        EventRewardData endAttendReward = CDataManager.RunningAttendRewardData[(CDataManager.RunningAttendRewardData.Count - 1)];
        m_EndRunningAttendRewardContents.SetEndRewardData(endAttendReward);
    }


    /// <summary>
    /// Uses the same naming as the running track but makes 28 slots (Go_AttendDayReward_1 to _28)
    /// under the daily root.
    /// </summary>
    void Init_MonthAttendReward()
    {
        for (int nDayCount = 0; nDayCount < ADAYATTENDREWARD_COUNT; nDayCount++)
        {
            int nDay = nDayCount + 1;
            Transform MonthAttendReward = m_ADayAttendReward.transform.FindChild("Go_AttendDayReward_" + nDay).transform;

            AdayAttendReward_Contents contents = new AdayAttendReward_Contents();
            contents.Initialize(MonthAttendReward);
            contents.InitComponents(nDay, false, null);
            m_ADayAttendRewardContents.Add(contents);
        }
    }

    void Init_GetMonthAttendReward()
    {
        Transform GetReward = m_ADayAttendReward.transform.FindChild("Go_AttendSelectReward").transform;

        m_SelectADayAttendRewardContents = new AdayAttendReward_Contents();
        m_SelectADayAttendRewardContents.Initialize(GetReward);
        m_SelectADayAttendRewardContents.InitComponents(0, true, () => { ClickGetADayAttend(); });
    }

    void SetDataADayAttendReward()
    {
        int nIndex = GetEventIndex(eEVENTTAB_TYPE.DAYATTENDREWARD);
        int     nAttendCount = (int)(UserManager.instance.m_AttendInfo[nIndex].day_count);
        bool    bEventComplet = GetEventRewardComplet(nIndex); 

        bool bAttend = false;

        for (int nDayCount = 0; nDayCount < m_ADayAttendRewardContents.Count; nDayCount++)
        {
            int nDay = nDayCount;
            EventRewardData attendReward = CDataManager.AdayAttendRewardData[nDay];

            if (nDayCount < nAttendCount)
            {
                bAttend = true;
            }
            else
            {
                bAttend = false;
            }

            m_ADayAttendRewardContents[nDayCount].SetRewardData(attendReward, bAttend, false, null);
        }

        // As on the running track, day_count picks both the reward entry and the linked slot, so
        // here it must stay below 28.
        EventRewardData SelectAttendReward = CDataManager.AdayAttendRewardData[nAttendCount];
        m_SelectADayAttendRewardContents.SetRewardData(SelectAttendReward, bEventComplet, true, m_ADayAttendRewardContents[nAttendCount]);
    }

    public void ResetDataAdayAttendReward()
    {
        int nIndex = GetEventIndex(eEVENTTAB_TYPE.DAYATTENDREWARD); 
        int nAttendCount = (int)(UserManager.instance.m_AttendInfo[nIndex].day_count); 
        bool bEventComplet = GetEventRewardComplet(nIndex); 

        if (nAttendCount > 0)
        {
            m_ADayAttendRewardContents[nAttendCount - 1].SetActive_Complet(true);
        }
        EventRewardData SelectAttendReward = CDataManager.AdayAttendRewardData[nAttendCount];

        m_SelectADayAttendRewardContents.SetRewardData(SelectAttendReward, false, true, m_ADayAttendRewardContents[nAttendCount]);
    }

    /// <summary>
    /// Returns the position in m_AttendInfo of the record whose index equals the event type's
    /// numeric value. When no record matches it returns 0, so callers then read the first record.
    /// </summary>
    int GetEventIndex(eEVENTTAB_TYPE eEventTab_Type)
    {
        for (int i = 0; i < UserManager.instance.m_AttendInfo.Count; i++)
        {
            if (UserManager.instance.m_AttendInfo[i].index == (int)eEventTab_Type)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Only AS_REWARD_COMPLETE counts as complete; any other status gives false.
    /// </summary>
    bool GetEventRewardComplet(int nIndex)
    {
        if (UserManager.instance.m_AttendInfo[nIndex].status == AttendanceStatus.AS_REWARD_COMPLETE)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Closing hides the panel, refreshes the menu's event new-mark from InGameManager's check,
    /// then calls SetHideUI(true).
    /// </summary>
    void ClickBackButton()
    {
        GameObjectActive(gameObject, false);
        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Event(InGameManager.instance.IsEventNewMarkActive());

        InGameManager.instance.SetHideUI(true);
    }

    /// <summary>
    /// Both claim buttons send the same request and differ only in the event type's numeric value.
    /// </summary>
    void ClickGetRunningAttend()
    {
        NetworkManager.instance.networkSender.SendAttendanceRewardReq((int)eEVENTTAB_TYPE.RUNNNINGATTENDREWARD);
    }

    void ClickGetADayAttend()
    {
        NetworkManager.instance.networkSender.SendAttendanceRewardReq((int)eEVENTTAB_TYPE.DAYATTENDREWARD);
    }

    // 보상확인을 성공하면 이벤트 페이지의 상태가 바뀜
    public void ConfirmAttendReward(eEVENTTAB_TYPE eSelectEventTab)
    {
        // Any other tab value leaves both select slots unchanged.
        switch (eSelectEventTab)
        {
            case eEVENTTAB_TYPE.RUNNNINGATTENDREWARD:
                m_SelectRunningAttendRewardContents.SetConfirmAttendComplete();
                break;
            case eEVENTTAB_TYPE.DAYATTENDREWARD:
                m_SelectADayAttendRewardContents.SetConfirmAttendComplete();
                break;
        }
    }

    #region Open_Page_event_tab
    /// <summary>
    /// Shows the chosen track, hides the other and moves the highlight sprite to the tab button's
    /// parent (the Bt_Event_N object). Button 0 is the running tab and button 1 the daily tab.
    /// </summary>
    void SetChangeEventTab(eEVENTTAB_TYPE eSelectEventTab)
    {
        switch (eSelectEventTab)
        {
            case eEVENTTAB_TYPE.RUNNNINGATTENDREWARD:
                Show_RunningAttendReward(true);
                GameObjectActive(m_ADayAttendReward, false);
                m_GameobjectSelectTab.transform.position = m_EventTabButton[0].transform.parent.transform.position;
                break;
            case eEVENTTAB_TYPE.DAYATTENDREWARD:
                Show_AdayAttendReward(true);
                GameObjectActive(m_RunningAttendReward, false);
                m_GameobjectSelectTab.transform.position = m_EventTabButton[1].transform.parent.transform.position;
                break;
        }
    }
    #endregion

    #region Open_Page_attend_running
    public void Show()
    {
        // The slot data is refreshed only when InGameManager sets m_ResetEvent; otherwise the
        // panel reopens with the earlier data. The running tab is selected each time the panel
        // opens.
        if (InGameManager.instance.m_ResetEvent)
        {
            ResetDataRunningAttendReward();
            ResetDataAdayAttendReward();
        }

        gameObject.SetActive(true);
        SetChangeEventTab( eEVENTTAB_TYPE.RUNNNINGATTENDREWARD);
    }

    /// <summary>
    /// The per-day slot at index day_count, the one the select slot offers, is hidden and every
    /// other per-day slot is shown. The select and final slots are always shown. With day_count 7
    /// or more, no per-day slot is hidden.
    /// </summary>
    void Show_RunningAttendReward(bool bActive)
    {
        GameObjectActive(m_RunningAttendReward, bActive);

        int nIndex = GetEventIndex(eEVENTTAB_TYPE.RUNNNINGATTENDREWARD);
        int nAttendCount = (int)(UserManager.instance.m_AttendInfo[nIndex].day_count);

        for (int nDayCount = 0; nDayCount < m_RunningAttendRewardContents.Count; nDayCount++)
        {
            if (nDayCount == nAttendCount)
            {
                GameObjectActive(m_RunningAttendRewardContents[nDayCount].m_GameObjectReward, false);
            }
            else
            {
                GameObjectActive(m_RunningAttendRewardContents[nDayCount].m_GameObjectReward, true);
            }
        }
        GameObjectActive(m_SelectRunningAttendRewardContents.m_GameObjectReward, true);
        GameObjectActive(m_EndRunningAttendRewardContents.m_GameObjectReward, true);
    }
    #endregion

    #region Open_Page_attend_aday
    /// <summary>
    /// Follows the same hiding rule as the running track, and also sets the select slot's alpha
    /// tween from the completion status.
    /// </summary>
    void Show_AdayAttendReward(bool bActive)
    {
        GameObjectActive(m_ADayAttendReward, bActive);

        int nIndex = GetEventIndex(eEVENTTAB_TYPE.DAYATTENDREWARD);
        int nAttendCount = (int)(UserManager.instance.m_AttendInfo[nIndex].day_count);
        bool bEventComplet = GetEventRewardComplet(nIndex);

        for (int nDayCount = 0; nDayCount < m_ADayAttendRewardContents.Count; nDayCount++)
        {
            if (nDayCount == nAttendCount)
            {
                GameObjectActive(m_ADayAttendRewardContents[nDayCount].m_GameObjectReward, false);
            }
            else
            {
                GameObjectActive(m_ADayAttendRewardContents[nDayCount].m_GameObjectReward, true);
            }
        }
        GameObjectActive(m_SelectADayAttendRewardContents.m_GameObjectReward, true);

        m_SelectADayAttendRewardContents.SetTweenAlpha(bEventComplet);
    }
    #endregion

    /// <summary>
    /// SetActive is called only when the state differs, so repeated calls with the same value do
    /// nothing.
    /// </summary>
    public void GameObjectActive(GameObject goTarget, bool bActive)
    {
        if (goTarget.activeSelf != bActive)
        {
            goTarget.SetActive(bActive);
        }
    }
}
