/*
 * Builds the stage mission panel: a header with a star gauge for the current mission, its reward
 * icon and list/reward buttons, plus a hidden detail list of every stage mission. Awake runs
 * InitCurrentStageMission, which reads the current mission from MissionManager and the star total
 * from the playing character. It then passes InitContent and the mission count to a list
 * component, and InitContent gives each row a UI_StageMission_Contents filled with one mission.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_StageMission : BaseUIComponent
{
    private List<UI_StageMission_Contents> m_Contents;  //미션 컨텐츠들

    private int m_NumOfStarPoint;       //누적 별들의 수
    /// <summary>
    /// Mission chosen by MissionManager.m_CurStageMissionIdx; its mission_Value is the star target
    /// shown in the gauge.
    /// </summary>
    private MissionData m_CurStageMission;

	void Awake()
	{
        InitCurrentStageMission();

        m_Contents = new List<UI_StageMission_Contents>();
	}

    public void InitCurrentStageMission()
    {
        int grantedItemIdx = 0;
        m_CurStageMission = MissionManager.instance.m_TotalStageMissions[MissionManager.instance.m_CurStageMissionIdx];

        m_NumOfStarPoint = UserManager.instance.m_CurPlayingCharInfo.GetAllStageRankInfo();
        MissionManager.instance.CheckMission_StackUpStar();

        //1. 상단부
        //별 개수 게이지바
        UISprite sp_Gauge = this.transform.Find("UI_SimpleInfo/UI_Gauge/Sp_Gauge").GetComponent<UISprite>();
        sp_Gauge.fillAmount = m_NumOfStarPoint / m_CurStageMission.mission_Value;
        UILabel lb_Value = this.transform.Find("UI_SimpleInfo/UI_Gauge/Lb_Value").GetComponent<UILabel>();
        // Shows collected over required stars; 12 stars against a target of 30 reads 12/30.
        lb_Value.text = string.Format("{0}/{1}", m_NumOfStarPoint, m_CurStageMission.mission_Value);

        //보상아이콘
        UISprite sp_Icon = this.transform.FindChild("UI_SimpleInfo/Sp_Icon").GetComponent<UISprite>();

        // Only warrior and wizard pick a reward index; any other job keeps 0, so the icon comes
        // from RandomBoxInfo entry 0.
        switch (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType)
        {
            case eCharacter.eWarrior:
                grantedItemIdx = (int)m_CurStageMission.reward_Index_Warrior;
                break;
            case eCharacter.eWizard:
                grantedItemIdx = (int)m_CurStageMission.reward_Index_Magician;
                break;
        }

        sp_Icon.atlas = ResourceManager.instance.GetAtlas(CDataManager.m_RandomBoxInfo[grantedItemIdx].atlasName);
        sp_Icon.spriteName = CDataManager.m_RandomBoxInfo[grantedItemIdx].spriteName;

        //미션 리스트 팝업
        Transform uiDetailInfo = this.transform.Find("UI_DetailInfo");
        // The panel is switched on while the list component is added and set up, because Unity
        // delays Awake on components added to inactive objects. It is then hidden until Btn_List
        // opens it.
        uiDetailInfo.gameObject.SetActive(true); 
               
        ObteVex.VelnoVel wrapContent = uiDetailInfo.Find("UI_List").gameObject.AddComponent<ObteVex.VelnoVel>();
        wrapContent.SetInit(InitContent, MissionManager.instance.m_TotalStageMissions.Count);

        uiDetailInfo.gameObject.SetActive(false);         
        UIButton btn_Close = uiDetailInfo.Find("Btn_Close").GetComponent<UIButton>();
        EventDelegate.Set(btn_Close.onClick, () => uiDetailInfo.gameObject.SetActive(false));

        //상단부에 생성되는 상세정보, 보상받기 버튼
        Transform uiSimpleInfo= this.transform.Find("UI_SimpleInfo");
        uiSimpleInfo.gameObject.SetActive(true);        

        UIButton btn_List = uiSimpleInfo.Find("Btn_List").GetComponent<UIButton>();
        EventDelegate.Set(btn_List.onClick, () => uiDetailInfo.gameObject.SetActive(true));

        UIButton btn_Reward = uiSimpleInfo.Find("Btn_Reward").GetComponent<UIButton>();
        EventDelegate.Set(btn_Reward.onClick, () => ClickReward());
        btn_Reward.gameObject.SetActive(false);

        // Not cleared shows the list button; cleared swaps it for the reward button; any other
        // state keeps the list button as found and the reward button hidden.
        switch (m_CurStageMission.missionState)
        {
            case eMISSION_CLEAR_STATE.eNOT_CLEAR:
                btn_List.gameObject.SetActive(true);

                break;
            case eMISSION_CLEAR_STATE.eCLEAR:
                btn_List.gameObject.SetActive(false);       //list버튼 비활성화
                btn_Reward.gameObject.SetActive(true);
                break;
        }
    }
    
    void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        UI_StageMission_Contents mission_Data = go.GetComponent<UI_StageMission_Contents>();

        // A row keeps its component between calls, so one is added and recorded in m_Contents only
        // the first time that GameObject is seen.
        if (mission_Data == null)
        {
            mission_Data = go.AddComponent<UI_StageMission_Contents>();
            m_Contents.Add(mission_Data);
        }
        // Indices past the mission count pass null, which UI_StageMission_Contents.Init ignores,
        // leaving the row as it was.
        if (nRealIndex < MissionManager.instance.m_TotalStageMissions.Count)
        {
            mission_Data.Init(MissionManager.instance.m_TotalStageMissions[nRealIndex], nRealIndex);
        }
        else
        {
            mission_Data.Init(null, nRealIndex);
        }
    }

    void ClickReward()
    {
    }
}
