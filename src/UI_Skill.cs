/*
 * Drives the skill screen: a table of skill slots, four attribute toggles for the selected skill,
 * stat labels and a remaining/total skill point label. Awake builds the slot table and then looks
 * up the buttons, toggles and labels in a fixed order. SetSkill refreshes slot states and selects
 * the first slot. Slot and toggle clicks then rewrite the shared m_curSkill and m_curProperty,
 * which point upgrades read. Closing sends an update request; the reply, handled in
 * ConfirmSkillClose, stores the server's skill points, reapplies attributes and hides the screen.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using ObteVex;
using KS.Const;
using blame_messages;

public class UI_Skill : BaseUIComponent
{
	/// <summary>
	/// Four attribute toggles created in InitProperties from the children Tg_Stat0 to Tg_Stat3;
	/// index i stands for attribute position i + 1.
	/// </summary>
	public UI_Skill_Property[] m_properties;
	/// <summary>
	/// Filled by InitContent as the table hands out each new slot object, so list order is creation
	/// order, which Refresh pairs index by index with the stance's open levels.
	/// </summary>
	public List<UI_Skill_Slot> m_contentsSkill;

	private UILabel m_lbSkillInfo;
	private UILabel m_lbCurStat;
	private UILabel m_lbNextStat;
	private UILabel m_lbSkillPoint;
	/// <summary>
	/// Currently selected slot, first set by SetFirstSkillSlot. ClickSkill dereferences it, so a
	/// slot must be selected before any slot is clicked.
	/// </summary>
	private UI_Skill_Slot m_curSkill;
	/// <summary>
	/// Toggle last shown in the stat labels; ClickPointUp reads its attribute position.
	/// </summary>
	private UI_Skill_Property m_curProperty;
	/// <summary>
	/// ClickInit and ClickInsert index stance data with this value minus one.
	/// </summary>
	private StanceType m_eCurTab = StanceType.PLAYER_STANCE1;
	private UISprite m_InsertBlock;
	/// <summary>
	/// Flag reported by GetActiveSkill; the Close path of SetActiveSkill leaves it unchanged.
	/// </summary>
	private bool m_bActive;
	private KSTableUtil table_Skill;
	public UI_Skill_Equip m_EquipPopup;
	private int m_PrevSkillIndex;

	/// <summary>
	/// Order matters here. InitProperties must run before InitInfo, because InitInfo calls
	/// SetEachSlotAttribute, which walks m_properties and writes m_lbSkillInfo. SetSkillPointInfo
	/// needs m_lbSkillPoint, which InitInfo looks up.
	/// </summary>
	void Awake()
	{
		m_PrevSkillIndex = -1;

		this.table_Skill = this.transform.Find("UI_Table").gameObject.AddComponent<KSTableUtil>();
		this.m_contentsSkill = new List<UI_Skill_Slot>();

		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		// Item count equals the number of active skills in the job's first stance entry;
		// InitContent is called back for each item.
		this.table_Skill.SetInit(InitContent, PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID.Length);
		this.InitButtons();
		this.InitProperties();
		this.InitInfo();
		this.SetSkillPointInfo();
	}

	public void Callback_ChangeStance()
	{
		UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType = m_eCurTab;

		SceneManager.instance.GoPrevScene();
	}

	public void Refresh()
	{
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		// Slot i is paired with open level i of the first stance entry, so the list must be in
		// skill order; the point label is then redrawn for stance 1 only.
		for (int i = 0; i < this.m_contentsSkill.Count; i++) {
			int reqLevel = PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nOpenLevels[i];

			UI_Skill_Slot skill = this.m_contentsSkill[i];
			skill.SetState(reqLevel);
		}
		SetRemainPoint(StanceType.PLAYER_STANCE1);
	}

	public void InitNewMark()
	{
	}

	public void SkillCloseButton()
	{
		// The screen is not hidden here; ConfirmSkillClose, which takes the update reply, does
		// that.
		NetworkManager.instance.networkSender.SendUpdateSkillReq();
	}

	/// <summary>
	/// Every branch stores the server's point counts when present and hides the screen. Only
	/// CONFIRM reapplies attributes to the equipped skills, and only the not-enough-points branch
	/// restores skills from the reply. Both error branches show the same wrong-request popup.
	/// </summary>
	public void ConfirmSkillClose(UpdateSkillRepl receiveMessage)
	{
		switch(receiveMessage.error_code)
		{
			case ErrorCode.CONFIRM:
			{
				if(receiveMessage.remain_skill_pointSpecified)
				{
					SetRemainMySkillPoint(receiveMessage.remain_skill_point, receiveMessage.total_skill_point);
				}

				PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
				// Each entry of curSkillSlots indexes m_AttackInfos. That attack info is first
				// reset from its attribute list and then upgraded from the same list.
				for(int i = 0; i < player.curSkillSlots.Length; i++)
				{
					int skillCode = player.playerCharBase.m_AttackInfos[(int)player.curSkillSlots[i]].skillinfo.skill_Code;
					List<SkillAttributeData> skillAttList = SkillDataManager.instance.GetMySkillAttribute(skillCode);

					SkillDataManager.instance.InitSkillFromAtt(player.playerCharBase.m_AttackInfos[(int)player.curSkillSlots[i]], skillAttList);
					SkillDataManager.instance.UpgradeSkillFromAtt(player.playerCharBase.m_AttackInfos[(int)player.curSkillSlots[i]], skillAttList);
				}
				// Close=true hides the in-game UI and restores time scale without deactivating
				// this object; SetSkillHide on the InGameManager's skill screen then deactivates
				// it and clears m_bActive.
				SetActiveSkill(false, true);

				InGameManager.instance.m_uiSkill.SetSkillHide(false);
			}
			break;
			case ErrorCode.ERROR_NOT_ENOUGH_SKILL_POINT:
			{
				if(receiveMessage.remain_skill_pointSpecified)
				{
					SetRemainMySkillPoint(receiveMessage.remain_skill_point, receiveMessage.total_skill_point);
				}

				// Hands the reply's skill list to SkillDataManager through ErrorBeforeSetSkill
				// before the screen closes.
				BeforeSetSkill(receiveMessage.skills);
				SetActiveSkill(false, true);

				InGameManager.instance.m_uiSkill.SetSkillHide(false);

				string strPopupMessage = CDataManager.m_LocalText["wrong_request"];
				PopupManager.instance.ShowPopupOneButton(strPopupMessage, CDataManager.m_LocalText["ok"], null, true);
			}
			break;
			default:
			{
				if(receiveMessage.remain_skill_pointSpecified)
				{
					SetRemainMySkillPoint(receiveMessage.remain_skill_point, receiveMessage.total_skill_point);
				}

				SetActiveSkill(false, true);

				InGameManager.instance.m_uiSkill.SetSkillHide(false);

				string strPopupMessage = CDataManager.m_LocalText["wrong_request"];
				PopupManager.instance.ShowPopupOneButton(strPopupMessage, CDataManager.m_LocalText["ok"], null, true);
			}
			break;
		}
	}

	/// <summary>
	/// Server values arrive as long and are cast to int; in the default unchecked context, values
	/// above int.MaxValue wrap.
	/// </summary>
	private void SetRemainMySkillPoint(long RemainSkillPoint, long TotalSkillPoint)
	{
		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint = (int)RemainSkillPoint;
		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MyTotalSkillPoint = (int)TotalSkillPoint;
	}

	private void BeforeSetSkill(List<SkillInfo> skillInfos)
	{
		SkillDataManager.instance.ErrorBeforeSetSkill(skillInfos);
	}

	/// <summary>
	/// With bActive false, the current slot's check mark is hidden and time scale is restored.
	/// Close then chooses between hiding the whole in-game UI, which leaves this object and
	/// m_bActive untouched, and deactivating only this object. With bActive true the object is only
	/// activated, and no time-scale call is made.
	/// </summary>
	public void SetActiveSkill(bool bActive, bool Close)
	{
		//------------------------------------------
		// UI 활성화시 Time관련 셋팅.
		if (bActive == false) {
			if (m_curSkill != null) {
				m_curSkill.m_spCheck.gameObject.SetActive (false);
			}

			if (Close) {
				InGameManager.instance.SetHideUI(true);
			} else {
				m_bActive = bActive;
				this.gameObject.SetActive(m_bActive);
			}
			InGameManager.instance.SlowTimeScale(false);
		} else {
			m_bActive = bActive;
			this.gameObject.SetActive(m_bActive);
		}
		//------------------------------------------
	}

	/// <summary>
	/// The object is deactivated whatever bActive is; the argument only sets what GetActiveSkill
	/// reports.
	/// </summary>
	public void SetSkillHide(bool bActive)
	{
		m_bActive = bActive;
		this.gameObject.SetActive(false);
	}

	public bool GetActiveSkill()
	{
		return m_bActive;
	}
		
	/// <summary>
	/// Each toggle is initialised in a fixed order: attribute data, skill attribute, name, then the
	/// icon from its current attribute. The description label shows the first active skill's
	/// history, found through the playing character's job.
	/// </summary>
	public void SetEachSlotAttribute()
	{
		PlayerInfo info = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
		int firstSkillCode = PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID[0];
		SkillDataInfo.SkillInfo skill = SkillDataManager.instance.Load(firstSkillCode).skillinfo;

		for(int i = 0; i < m_properties.Length; ++i)
		{
			m_properties[i].InitAttribute();
			m_properties[i].SetSkillAttribute();
			m_properties[i].SetAttributeName();
			m_properties[i].InitIcon(m_properties[i].SkillAttribute_Cur);
		}

		m_lbSkillInfo.text = skill.skill_History;
	}

	/// <summary>
	/// Selects slot 0 and shows its check mark; on a null or empty list nothing is selected and
	/// m_curSkill keeps its old value.
	/// </summary>
	public void SetFirstSkillSlot()
	{
		if(m_contentsSkill != null)
		{
			if(m_contentsSkill.Count > 0)
			{
				m_curSkill = m_contentsSkill[0];
				m_curSkill.m_spCheck.gameObject.SetActive(true);
			}
		}
	}

	int GetOpenedSkillNum()
	{
		int nCount = 0;
		for(int i = 0; i < m_contentsSkill.Count; i++)
		{
			if(m_contentsSkill[i].m_bRegist)
				nCount++;
		}
		return nCount;
	}

	public void SetSkill()
	{
		bool activeSlots = true;
		this.Refresh ();
		// The insert block stays visible while 4 or fewer slots are registered: 4 registered gives
		// true, 5 gives false and hides it.
		if (GetOpenedSkillNum () > 4) {
			activeSlots = false;
		}

		m_InsertBlock.gameObject.SetActive (activeSlots);

		PlayerInfo info = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
		int nSkillId = PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID[0];
		SkillDataInfo.SkillInfo skillInfo = SkillDataManager.instance.Load(nSkillId).skillinfo;

		for (int i = 0; i < this.m_properties.Length; ++i)
		{
			// Copying i into nIndex gives each lambda its own index. A for-loop variable is shared
			// by all its closures, so without the copy every callback would read m_properties[4]
			// after the loop ends.
			int nIndex = i;
			m_properties[i].Init(skillInfo.skill_Code, i + 1, () => ClickProperty(skillInfo, m_properties[nIndex]));
		}

		// Runs after the toggles are bound. Selecting the first slot last leaves m_curSkill set
		// for later ClickSkill and ClickPointUp calls.
		this.SetEachSlotAttribute();
		this.SetFirstSkillSlot();
	}

	public void SetRemainPoint(StanceType eTab)
	{
		long totalSkillPoint = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MyTotalSkillPoint;
		// Shows remaining/total, for example 3 remaining of 10 gives 3/10; for any tab other than
		// stance 1 the remaining part is 0.
		this.m_lbSkillPoint.text = string.Format("{0}/{1}", GetRemainPoint(eTab), totalSkillPoint);
	}

	/// <summary>
	/// Uses the same label logic as ClickProperty and also redraws the selected slot's point count.
	/// When SkillAttribute_Next is null, the skill_max_limit text replaces the next value.
	/// </summary>
	public void SetProperty(int nSkillId, UI_Skill_Property clickedProperty)
	{
		SkillDataInfo.SkillInfo skill = SkillDataManager.instance.Load(nSkillId).skillinfo;
		this.m_lbCurStat.text = clickedProperty.SkillAttribute_Cur.AttributeText;
		if(clickedProperty.SkillAttribute_Next != null)
		{
			this.m_lbNextStat.text = clickedProperty.SkillAttribute_Next.AttributeText;
		}
		else
		if(clickedProperty.SkillAttribute_Next == null)
		{
			this.m_lbNextStat.text = CDataManager.m_LocalText["skill_max_limit"];
		}
		this.m_curProperty = clickedProperty;

		if(m_curSkill != null)
		{
			m_curSkill.SetCurSkillPoint();
		}
	}

	private void InitInfo()
	{
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		int nSkillId = PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID[0];
		SkillDataInfo.SkillInfo skillInfo = SkillDataManager.instance.Load(nSkillId).skillinfo;

		this.m_lbSkillInfo = this.transform.Find("Sp_Stats/Lb_Info").GetComponent<UILabel>();
		this.m_lbCurStat = this.transform.Find("Sp_Stats/Lb_Current/Lb").GetComponent<UILabel>();
		this.m_lbNextStat = this.transform.Find("Sp_Stats/Lb_Next/Lb").GetComponent<UILabel>();
		this.m_lbSkillPoint = this.transform.Find("Sp_SkillPoint/Lb_Value").GetComponent<UILabel>();
		UILabel lbAmount = this.transform.Find("Sp_SkillPoint/Lb").GetComponent<UILabel>();
		lbAmount.text = CDataManager.m_LocalText["skill_point"];

		this.SetEachSlotAttribute();
	}

	/// <summary>
	/// EventDelegate.Set replaces any existing onClick handlers. m_InsertBlock is the Sp_Block
	/// child of the insert button, which SetSkill shows or hides.
	/// </summary>
	private void InitButtons()
	{	
		UIButton btInit = this.transform.Find("UI_Buttons/Bt_Init").GetComponent<UIButton>();
		EventDelegate.Set(btInit.onClick, () => ClickInit());

		UIButton btInsert = this.transform.Find("UI_Buttons/Bt_Insert").GetComponent<UIButton>();
		EventDelegate.Set(btInsert.onClick, () => ClickInsert());

		m_InsertBlock = btInsert.transform.FindChild ("Sp_Block").GetComponent<UISprite> ();

		UIButton btClose = this.transform.Find("UI_Buttons/Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, () => SkillCloseButton());
	}
		
	/// <summary>
	/// Table callback for one item. An object without a slot component is new, so one is added and
	/// appended to m_contentsSkill; a reused object keeps its place. Items whose real index is past
	/// the active skill list get code 0 and no click handler.
	/// </summary>
	private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		UI_Skill_Slot content = go.GetComponent<UI_Skill_Slot>();

		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		
		if(content == null)
		{
			content = go.AddComponent<UI_Skill_Slot>();
			this.m_contentsSkill.Add(content);
		}

		if(nRealIndex < PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID.Length)
		{
			int nSkillId = PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID[nRealIndex];

			// 스킬 오픈 레벨
			int reqLevel = PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nOpenLevels[nRealIndex];

			// content and nSkillId are locals of this call, so each slot's handler captures its
			// own values.
			content.Init(nSkillId, reqLevel, () => ClickSkill(nSkillId, content));
		}
		else
		{
			content.Init(0, 0, null);
		}
	}

	private void InitProperties()
	{
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

		// Fixed at four toggles, bound to attribute positions 1 to 4 of the first active skill.
		this.m_properties = new UI_Skill_Property[4];

		for(int i = 0; i < this.m_properties.Length; ++i)
		{
			UI_Skill_Property skillProperty = this.transform.Find("Sp_Stats/Tg_Stat" + i).gameObject.AddComponent<UI_Skill_Property>();
			this.m_properties[i] = skillProperty;
			this.m_properties[i].initSlot(PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID[0],i+1);
		}
	}

	/// <summary>
	/// Only stance 1 has a stored point count; any other tab yields 0.
	/// </summary>
	private long GetRemainPoint(StanceType eTab)
	{
		if(eTab == StanceType.PLAYER_STANCE1)
		{
			return PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint;
		}
		return 0;
	}

	/// <summary>
	/// Dereferences m_curSkill, so a slot must already be selected. The check mark moves only when
	/// the skill codes differ, so clicking the same slot keeps it on. The toggles are then rebound
	/// to the clicked skill, and toggle 0 fills the labels and is left as the only active toggle.
	/// </summary>
	private void ClickSkill(int nSkillId, UI_Skill_Slot clickedSkill)
	{
		if (this.m_curSkill.m_SkillCode != clickedSkill.m_SkillCode) 
		{
			clickedSkill.m_spCheck.gameObject.SetActive (true);
			m_curSkill.m_spCheck.gameObject.SetActive (false);
		}

		this.m_curSkill = clickedSkill;

		SkillDataInfo.SkillInfo skill = SkillDataManager.instance.Load(nSkillId).skillinfo;

		for (int i = 0; i < this.m_properties.Length; ++i)
		{
			int nIndex = i;
			m_properties[i].Init(skill.skill_Code, i + 1, () => ClickProperty(skill, m_properties[nIndex]));
		}
		this.SetProperty(m_curSkill.m_SkillCode, this.m_properties[0]);

		this.m_properties[0].SetActive(true);
		for(int i = 1; i < this.m_properties.Length; ++i)
		{
			this.m_properties[i].SetActive(false);
		}

		m_lbSkillInfo.text = skill.skill_History;
	}

	/// <summary>
	/// Storing the toggle in m_curProperty makes ClickPointUp upgrade the attribute last shown.
	/// </summary>
	private void ClickProperty(SkillDataInfo.SkillInfo skillInfo, UI_Skill_Property clickedProperty)
	{
		this.m_lbCurStat.text = clickedProperty.SkillAttribute_Cur.AttributeText;
		if(clickedProperty.SkillAttribute_Next != null)
		{
			this.m_lbNextStat.text = clickedProperty.SkillAttribute_Next.AttributeText;
		}
		else if(clickedProperty.SkillAttribute_Next == null)
		{
			this.m_lbNextStat.text = CDataManager.m_LocalText["skill_max_limit"];
		}
		this.m_curProperty = clickedProperty;
	}

	private void ClickBuy()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BuySkillPoint);
	}
		
	/// <summary>
	/// Nothing is reset until the popup is answered. The reset request for m_eCurTab is sent only
	/// from the second callback, which is paired with the ok text; the first callback is null.
	/// </summary>
	private void ClickInit()
	{
		PlayerInfo player = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
		string stanceName = PlayerManager.instance.m_PlayerStanceData[(int)player.jobType][(int)(m_eCurTab - 1)].m_strStanceName;
		string strPopupMessage = string.Format(CDataManager.m_LocalText["skill_initpoint"], stanceName);

		PopupManager.instance.ShowPopupTwoButton(
			strPopupMessage, 
			CDataManager.m_LocalText["cancel"], 
			CDataManager.m_LocalText["ok"], 
			null, 
			() => NetworkManager.instance.networkSender.SendResetSkillReq(m_eCurTab),
			string.Empty);
	}

	/// <summary>
	/// Uses the stance stored on the player, taking its value minus one as the CharacteristicType.
	/// Each skill from SortSkillBySlot has its attack info, looked up by skill code, rebuilt from
	/// its attributes, and then its four used-point fields zeroed. The new totals are stored before
	/// Refresh so the point label shows them; every slot and toggle then redraws.
	/// </summary>
	public void InitAllSkillAttributeData(long remainSkillPoint, long TotalSkillPoint)
	{
		PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		CharacteristicType characteristicType = (CharacteristicType)(player.m_eStanceType - 1);
		PlayerStanceInfo stanceInfo = PlayerManager.instance.GetPlayerStanceInfo(player.playerCharBase, (int)(characteristicType));

		Dictionary<long, SkillInfo> currentSkills =  SkillDataManager.instance.SortSkillBySlot(stanceInfo);
		foreach(SkillInfo skill in currentSkills.Values)
		{
			int skillCode = (int)(skill.id);
			List<SkillAttributeData> skillAttList = SkillDataManager.instance.GetMySkillAttribute(skillCode);
			SkillDataManager.instance.InitSkillFromAtt(player.playerCharBase.m_AttackInfos[skillCode], skillAttList);
			InitUsedSkillPoint (skill);
		}

		PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].MySkillPoint = (int)remainSkillPoint;
		PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].MyTotalSkillPoint = (int)TotalSkillPoint;

		this.Refresh ();
		for(int i = 0; i < m_contentsSkill.Count; ++i)
		{
			m_contentsSkill[i].Refresh();
			m_contentsSkill[i].SetCurSkillPoint();
		}

		for(int i = 0; i < m_properties.Length; ++i)
		{
			m_properties[i].Refresh();
		}
	}

	/// <summary>
	/// True only when the code is one of the first stance entry's active skills and the playing
	/// character's level reaches that skill's open level. For example, open level 10 with level 9
	/// gives false and level 10 gives true; an unknown code gives false.
	/// </summary>
	bool CheckCanUpSkillPoint(int skillCode)
	{
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		PlayerStanceInfo stanceInfo =  PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0];
		for(int i = 0; i < stanceInfo.m_nActiveSkillID.Length; i++)
		{
			if(stanceInfo.m_nActiveSkillID[i] == skillCode && UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= stanceInfo.m_nOpenLevels[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sums the four per-position point fields in a long and casts the result to int, for example
	/// 2+1+0+3 gives 6.
	/// </summary>
	int GetReturnSkillPoint(SkillInfo skill)
	{
		long returnPoint = 0;
		returnPoint += skill.first;
		returnPoint += skill.second;
		returnPoint += skill.third;
		returnPoint += skill.fourth;

		return (int)returnPoint;
	}

	void InitUsedSkillPoint(SkillInfo skill)
	{
		skill.first = 0;
		skill.second = 0;
		skill.third = 0;
		skill.fourth = 0;
	}

	/// <summary>
	/// Needs both m_curSkill and m_curProperty set. The request carries the skill code and the
	/// attribute position of the toggle last shown; a skill below its open level gets the
	/// skill_warn_get popup instead.
	/// </summary>
	private void ClickPointUp()
	{
		long skillCode = m_curSkill.SkillInfo.skill_Code;
		long attrPos = m_curProperty.SkillAttribute_Cur.AttributePos;

		if(CheckCanUpSkillPoint(m_curSkill.SkillInfo.skill_Code) == true)
		{
			NetworkManager.instance.networkSender.SendUpgradeSkillReq(skillCode, attrPos);
		}
		else
		{
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["skill_warn_get"], CDataManager.m_LocalText["ok"], null, false);
		}
	}
	
	/// <summary>
	/// True only if every slot is registered; an empty list gives true.
	/// </summary>
	private bool CanOpenEquip()
	{
		for(int i = 0; i < this.m_contentsSkill.Count; i++)
		{
			if(m_contentsSkill[i].m_bRegist == false)
				return false;
		}
		return true;
	}

	/// <summary>
	/// The popup is kept in m_EquipPopup so that CloseEquipPopup can close it later.
	/// </summary>
	private void ClickInsert()
	{
		PlayerInfo player = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
		PlayerStanceInfo stanceInfo = PlayerManager.instance.m_PlayerStanceData[(int)player.jobType][(int)(m_eCurTab-1)];

		m_EquipPopup = (UI_Skill_Equip)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Skill_Equip);
		m_EquipPopup.Init(stanceInfo);
	}

	/// <summary>
	/// Does nothing when the popup was never opened.
	/// </summary>
	public void CloseEquipPopup()
	{
		if (m_EquipPopup != null)
		{
			m_EquipPopup.ClickClose ();
		}
	}

	private void ClickInfo()
	{
		PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["info"], CDataManager.m_LocalText["ok"], null, false);
	}

	public void SetSkillPointInfo()
	{
		SetRemainPoint(StanceType.PLAYER_STANCE1);
	}
}
