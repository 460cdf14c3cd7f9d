/*
 * Fills one row of a mission list from a MissionData record and lets the player claim that
 * mission's reward. Awake caches the row's labels, gauge, reward sprite and button by child path,
 * and Init must run after it. Init hides the row, fills it through SetMissionData and shows it
 * again only when a record is given. SetMissionButtonState maps the clear state onto the button
 * and also writes that state back into the shared record. ClickCommonButton later reads that state
 * to decide whether a click sends a reward request.
 */
using UnityEngine;

public class UI_Mission_Contents : MonoBehaviour {
	private MissionData m_Missiondata;
	/// <summary>
	/// Row position in the list; its parity decides whether the striped background is shown.
	/// </summary>
	public int m_nContentIndex;

	private GameObject		m_goBackground;
	private UILabel			m_lbMissionName;
	private UILabel			m_lbMissionDesc;
	private UISlider		m_slGaugeBar;
	private UIProgressBar	m_ProgressBar;
	private UILabel			m_lbCurGaugeTxt;
	private UISprite		m_spRewardItem;
	private UILabel			m_lbRewardCnt;
	
	private UIButton	    m_BtCommon;
	private UILabel         m_BtStateLabel;
	private GameObject      m_btLockObj;
	private GameObject      m_goComplete;

	private GameObject		m_goActive;

	// Use this for initialization
	void Awake () 
	{
		// Child paths are fixed, so a missing child in the prefab makes its lookup throw here.
		Transform		t = transform;
		m_goBackground	= t.FindChild("Sp_Background").gameObject;
		m_lbMissionName			= t.FindChild("Lb_MissionName").GetComponent<UILabel>();
		m_lbMissionDesc			= t.FindChild("Lb_MissionCont").GetComponent<UILabel>();
		m_ProgressBar			= t.FindChild("Sp_Gauge").GetComponent<UIProgressBar>();
		m_lbCurGaugeTxt			= t.FindChild("Sp_Gauge/Lb_ProgressTxt").GetComponent<UILabel>();
		m_spRewardItem			= t.FindChild("UI_Reward/Sp_RewardItem").GetComponent<UISprite>();
		m_lbRewardCnt			= t.FindChild("UI_Reward/Lb_RewardCountTxt").GetComponent<UILabel>();
		
		m_BtCommon = t.FindChild("Bt_ButtonCommon").GetComponent<UIButton>();
		m_BtStateLabel = t.FindChild("Bt_ButtonCommon/Label").GetComponent<UILabel>();
		m_btLockObj = t.FindChild("Bt_ButtonCommon/Sp_Lock").gameObject;
		m_goComplete = t.FindChild("Bt_ButtonCommon/Sp_img_complete").gameObject;

		m_goActive = this.gameObject;

	}

	/// <summary>
	/// A null record leaves the row inactive and keeps its earlier fields. EventDelegate.Set
	/// replaces the click handlers rather than adding one, so a reused row never fires twice.
	/// </summary>
	public void Init(MissionData _data, int _Index){

		m_goActive.SetActive(false);
		if(_data != null)
		{
			m_Missiondata = _data;

			m_nContentIndex = _Index;
			SetMissionData(_data, _Index);

			EventDelegate.Set(m_BtCommon.onClick, ClickCommonButton);

			// Indices 0, 2 and 4 show the background and 1 and 3 do not, which gives alternating
			// rows.
			bool   isEvenRow = (_Index % 2) == 0 ? true : false;
			m_goBackground.SetActive(isEvenRow);

			m_goActive.SetActive(true);
		}
	}
	private void SetMissionData(MissionData _data, int _index)
	{
		m_lbMissionName.text = _data.mission_Name;

		// Gold missions insert the target, shortened by NumToUnitStr, into the description format
		// and show both numbers in that short form. Other kinds show raw whole numbers.
		if(_data.mission_Kind == eMISSION_KIND.eGAIN_GOLD)
		{
			m_lbMissionDesc.text = string.Format(_data.mission_Desc, UI_Menu.NumToUnitStr(_data.mission_Value));
			m_lbCurGaugeTxt.text = string.Format("{0} / {1}", UI_Menu.NumToUnitStr(_data.currentProgress), UI_Menu.NumToUnitStr(_data.mission_Value));
		}
		else
		{
			m_lbMissionDesc.text = _data.mission_Desc;
			
			// Only the text is clamped: progress 12 of target 10 reads "10 / 10".
			long _cur = (long)_data.currentProgress;
			if(_cur > _data.mission_Value)
				_cur = (long)_data.mission_Value;
			m_lbCurGaugeTxt.text = string.Format("{0} / {1}", _cur, (long)_data.mission_Value);
		}

		// The gauge gets the raw ratio, not the clamped one, and the cast comes after the
		// division.
		m_ProgressBar.value = (float)(_data.currentProgress / _data.mission_Value);

		string spriteName = UI_Menu.GetRewardSpriteName(_data.reward_Type, _data.reward_Index_Warrior);
		if(string.IsNullOrEmpty(spriteName))
		{
			m_spRewardItem.gameObject.SetActive(false);
		}
		else
		{
			m_spRewardItem.gameObject.SetActive(true);
			m_spRewardItem.spriteName = spriteName;
			// Free aspect lets MakePixelPerfect restore the sprite's native size. Switching to
			// BasedOnHeight afterwards makes the height set below scale the width in proportion.
			m_spRewardItem.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			m_spRewardItem.MakePixelPerfect();
			m_spRewardItem.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			if(_data.reward_Type == eMISSION_REWARD_TYPE.ePOTION)
			{
				m_spRewardItem.height = 40;
			}
			else
			{
				m_spRewardItem.height = 32;
			}
		}

			
		m_lbRewardCnt.text = UI_Menu.NumToUnitStr2(_data.reward_Value);

		Vector3		_pos = m_spRewardItem.transform.localPosition;
		// The icon is placed the count label's width plus 5 units to the left of the label. A
		// label at x 100 with width 30 puts the icon at x 65.
		_pos.x = m_lbRewardCnt.transform.localPosition.x - m_lbRewardCnt.width - 5f;
		m_spRewardItem.transform.localPosition = _pos;

		SetMissionButtonState(_data.missionState);

	}

	
	/// <summary>
	/// Every state starts disabled and locked with no complete mark. Only eCLEAR enables and
	/// unlocks the button, and eHAVE_CLEARED adds the mark while staying locked. The label shows
	/// the "recv" text in every state.
	/// </summary>
	public void SetMissionButtonState(eMISSION_CLEAR_STATE _state)
	{
		m_Missiondata.missionState = _state;
		string		     _str = CDataManager.m_LocalText[ "recv" ];
		
		m_BtCommon.isEnabled = false;
		m_btLockObj.SetActive(true);
		m_goComplete.SetActive(false);

		switch(_state)
		{
		case eMISSION_CLEAR_STATE.eNOT_CLEAR:
			break;
		case eMISSION_CLEAR_STATE.eCLEAR:
			m_BtCommon.isEnabled = true;
			m_btLockObj.SetActive(false);
			break;
		case eMISSION_CLEAR_STATE.eHAVE_CLEARED:
			m_goComplete.SetActive(true);
			break;
		}
		
		m_BtStateLabel.text = _str;
		
	}
	private void ClickTakeReward(MissionData _data)
	{
		MissionManager.instance.m_RewardMissionData = _data;

		long _missionIndex = _data.mission_Index;

		// Play is paused through InGameManager before the request goes out, and nothing in this
		// class resumes it.
		InGameManager.instance.NetworkPause(true);

		NetworkManager.instance.networkSender.SendRewardMissionReq(_missionIndex);
	}


	private void ClickCommonButton()
	{
		eMISSION_CLEAR_STATE _state = m_Missiondata.missionState;

		// Only an eCLEAR mission sends the claim. The state is read from the record, which
		// SetMissionButtonState keeps in step with the button.
		if(_state != eMISSION_CLEAR_STATE.eCLEAR)
			return;

		 ClickTakeReward(m_Missiondata);
		
	}
}
