/*
 * Controls one bingo cell. Awake caches labels, icons, gauge and buttons from fixed child paths,
 * and Init stores the mission data and cell type and binds the reward button.
 * SetMissionButtonState swaps which buttons and completion icon show for a clear state.
 * SetTookReward marks the cell claimed and raises OnMissionComplete with the mission type. Init
 * must run after Awake, since it uses the cached button.
 */
using UnityEngine;
using blame_messages;
using ObteVex;

public class UI_Mission_Bingo_Contents : MonoBehaviour 
{
	public MissionData m_Missiondata;
	UI_Mission_Bingo.BONGO_TYPE m_BingoType;

	UILabel		m_Achiev_Title, m_RewardName, m_GageTxt;
	UISprite	m_Reward_ico, m_Cptico;
	UIButton	m_bt_Reward;
	UISprite	m_bt_NotActiveReward, m_bt_CptReward;

	public int m_CurCompletBingoRow = 0, m_CurCompletBingoCol = 0;


	UISlider m_GageBar;

	public delegate void MissionCompletEvent(eMISSION_TYPE missionType);
	/// <summary>
	/// Raised only from SetTookReward, after the cell shows as claimed.
	/// </summary>
	public event MissionCompletEvent OnMissionComplete;

	public void Awake()
	{
		m_Achiev_Title = transform.Find("Reward_box/Achiev_label").GetComponent<UILabel>();
		m_RewardName = transform.Find("Reward_box/Reward_box_ico/Reward_label").GetComponent<UILabel>();
		m_GageTxt = transform.Find("Achiev_gage_label").GetComponent<UILabel>();

		m_Reward_ico = transform.Find("Achiev_ico").GetComponent<UISprite>();
		m_Cptico = transform.Find("Achiev_Completion_ico").GetComponent<UISprite>();

		m_GageBar = transform.Find("Achiev_gage").GetComponent<UISlider>();

		m_bt_Reward = transform.Find("Achiev_rewardButtion").GetComponent<UIButton>();
		// These child names contain a space before _buttonImg, and Find needs the exact text.
		m_bt_NotActiveReward = transform.Find("Reward_Notactive _buttonImg").GetComponent<UISprite>();
		m_bt_CptReward = transform.Find("Reward_Completion _buttonImg").GetComponent<UISprite>();
	}
	public void Init(MissionData data, UI_Mission_Bingo.BONGO_TYPE type, int m_CurCompletBingoRow, int m_CurCompletBingoCol)
	{
		m_Missiondata = data;
		m_BingoType = type;

		// 보상받기 버튼 눌렀을때 이벤트 처리
		EventDelegate.Set(m_bt_Reward.onClick, () => { ClickTakeReward(data); });
	}

	void SetMissionData(MissionData data, int nIndex, UI_Mission_Bingo.BONGO_TYPE type)
	{
		// 미션데이터를 받고 빙고칸 정보에 뿌려줌
		m_Achiev_Title.text = data.mission_Name;
		
		switch (data.reward_Type)
		{
		case eMISSION_REWARD_TYPE.eGOLD: 
		case eMISSION_REWARD_TYPE.eAP: 
		case eMISSION_REWARD_TYPE.eCASH: 
		case eMISSION_REWARD_TYPE.eFRIENDSPOINT:
			
			m_Reward_ico.atlas = ResourceManager.instance.GetAtlas("MISSION_A");
			// The sprite name is the enum member's name, so the MISSION_A atlas needs sprites
			// named after those members.
			m_Reward_ico.spriteName = data.reward_Type.ToString();
			m_RewardName.text = data.reward_Value.ToString();
			break;
		case eMISSION_REWARD_TYPE.eGACHA:
			break;
		case eMISSION_REWARD_TYPE.eITEM:
			
			uint classRewardIndex = 0;

			// Picks the reward index for the local player's job; the archer and unlisted jobs keep
			// 0.
			switch(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType)
			{
			case eCharacter.eWarrior: classRewardIndex = data.reward_Index_Warrior; break;
			case eCharacter.eWizard: classRewardIndex = data.reward_Index_Magician; break;
			case eCharacter.eArcher: break;
			}

			var item = ItemManager.instance.GenerateItem(classRewardIndex);
			break;
		}
		
		// Block cells then overwrite the title with the description and fill the gauge; special
		// cells keep the mission name.
		if (type != UI_Mission_Bingo.BONGO_TYPE.TYPE_SPECIAL)
		{
			SetData_BingoBlock(data);
		}
	}

	void SetData_BingoBlock(MissionData data)
	{
		m_Achiev_Title.text = data.mission_Desc;
		// The float cast keeps the fraction: progress 3 of 10 gives 0.3 on the slider and the text
		// 3/10.
		m_GageBar.value = (float)data.currentProgress / data.mission_Value;
		m_GageTxt.text = data.currentProgress + "/" + data.mission_Value;
	}

	void SetData_BingoSpecial()
	{
	}
	
	void Bingo_Block_CompleteCheck()
	{
	}

	public void SetMissionButtonState(eMISSION_CLEAR_STATE state, UI_Mission_Bingo.BONGO_TYPE type)
	{
		// The state is stored on m_Missiondata first, so Init must have run.
		m_Missiondata.missionState = state;

		// Block cells show the claim button and a prompt label when cleared, and eNOT_CLEAR leaves
		// the gauge text as it is; other cells also toggle two button images per state.
		if (type == UI_Mission_Bingo.BONGO_TYPE.TYPE_BLOCK)
		{
			switch (state)
			{
			case eMISSION_CLEAR_STATE.eCLEAR:
				m_bt_Reward.gameObject.SetActive(true);
				m_GageTxt.text = "보상받기";
				m_Cptico.gameObject.SetActive(false);
				break;
			case eMISSION_CLEAR_STATE.eHAVE_CLEARED:
				m_bt_Reward.gameObject.SetActive(false);
				m_GageTxt.text = string.Empty;
				m_Cptico.gameObject.SetActive(true);
				break;
			case eMISSION_CLEAR_STATE.eNOT_CLEAR:
				m_bt_Reward.gameObject.SetActive(false);
				m_Cptico.gameObject.SetActive(false);
				break;
			}
		}
		else
		{
			switch (state)
			{
			case eMISSION_CLEAR_STATE.eCLEAR:
				
				m_bt_Reward.gameObject.SetActive(true);
				m_bt_CptReward.gameObject.SetActive(false);
				m_bt_NotActiveReward.gameObject.SetActive(false);
				m_Cptico.gameObject.SetActive(false);
				break;
				
			case eMISSION_CLEAR_STATE.eHAVE_CLEARED:
				
				m_bt_Reward.gameObject.SetActive(false);
				m_bt_CptReward.gameObject.SetActive(false);
				m_bt_NotActiveReward.gameObject.SetActive(true);
				m_Cptico.gameObject.SetActive(true);
				break;
				
			case eMISSION_CLEAR_STATE.eNOT_CLEAR:
				
				m_bt_Reward.gameObject.SetActive(false);
				m_bt_CptReward.gameObject.SetActive(true);
				m_bt_NotActiveReward.gameObject.SetActive(false);
				m_Cptico.gameObject.SetActive(false);
				break;
			}
		}
	}

	void SetTookReward()
	{
		// Uses the cell type stored by Init to pick the block or special layout.
		SetMissionButtonState(eMISSION_CLEAR_STATE.eHAVE_CLEARED, m_BingoType);

		if (OnMissionComplete != null) 
		{
			OnMissionComplete(m_Missiondata.mission_Type);
		}
	}

	// 보상받기 버튼 눌렀을때 이벤트
	void ClickTakeReward(MissionData data)
	{
	}

	void ClickShortCut(MissionData data)
	{
	}
}
