/*
 * Popup for swapping which skills sit in the four equipped slots. Init fills a table of skills on
 * the left and builds four EquipedSkill buttons on the right from the slot-sorted skill list.
 * Clicking a left skill selects it and lights the right slots if its open level is reached.
 * Clicking a right slot then swaps the two skills' slot_no values through ReceiveFromServer and
 * rebinds the right buttons, the in-game skill buttons and the left slots. Closing deletes the
 * popup and refreshes the skill screen.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

public class UI_Skill_Equip : BaseUIComponent
{
	/// <summary>
	/// One equipped-slot button with an icon and a TweenAlpha effect. The effect is hidden in Awake
	/// and replayed from the start each time SetEffect(true) is called.
	/// </summary>
	public class EquipedSkill : MonoBehaviour
	{
		private UIButton m_bt;
		private UISprite m_spIcon;
		private TweenAlpha m_ta;

		public SkillDataInfo.SkillInfo SkillInfo { get; private set; }

		void Awake()
		{
			this.m_bt = this.transform.GetComponent<UIButton>();
			this.m_spIcon = this.transform.Find("Sp_Icon").GetComponent<UISprite>();
			this.m_ta = this.transform.Find("Sp_Effect").GetComponent<TweenAlpha>();
			this.m_ta.gameObject.SetActive(false);
		}

		public void Init(int nSkillCode, EventDelegate.Callback callback)
		{
			this.SkillInfo = SkillDataManager.instance.Load(nSkillCode).skillinfo;
			this.m_spIcon.atlas = ResourceManager.instance.GetAtlas(this.SkillInfo.strAtlasName+"_FOR_INGAME_A");
			this.m_spIcon.spriteName = this.SkillInfo.strSpriteName;

			// Set replaces the previous handler, so Refresh can rebind a button without stacking
			// clicks.
			EventDelegate.Set(this.m_bt.onClick, callback);
		}

		public void SetEffect(bool bActive)
		{
			this.m_ta.gameObject.SetActive(bActive);
			if (bActive) 
			{
				this.m_ta.ResetToBeginning();
				this.m_ta.PlayForward();
			}
		}
	}

	List<UI_Skill_Slot> m_contentsSkill;
	/// <summary>
	/// Left skill chosen in ClickSkill; null until a skill is clicked, and null again after a swap.
	/// </summary>
	UI_Skill_Slot m_SelectSkill;
	EquipedSkill[] m_rightSkills;

	UI_Skill_Slot m_seletedLeftSkill;
	EquipedSkill m_seletedRightSkill;
	
	PlayerStanceInfo m_stanceInfo;
	
	/// <summary>
	/// Check sprite of the selected left slot; ClickSkill and ReceiveFromServer hide it and drop
	/// the reference.
	/// </summary>
	UISprite m_SpCheck;

	public void Init(PlayerStanceInfo stanceInfo)
	{
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

		this.m_contentsSkill = new List<UI_Skill_Slot>();

		ObteVex.KSTableUtil table_Skill = this.transform.Find("UI_Table").gameObject.AddComponent<ObteVex.KSTableUtil>();
		this.m_stanceInfo = stanceInfo;
		// The table size comes from the job's first stance entry, not from stanceInfo.
		// m_stanceInfo is what the click handlers check open levels against.
		table_Skill.SetInit(InitContent, PlayerManager.instance.m_PlayerStanceData[(int)info.jobType][0].m_nActiveSkillID.Length);


		UIButton btClose = this.transform.Find("UI_Buttons/Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, () => ClickClose());

		this.m_rightSkills = InitRightSkills(stanceInfo);

	}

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

			content.Init(nSkillId, reqLevel, () => ClickSkill(nSkillId,content));
		}
		else
		{
			content.Init(0, 0, null);
		}
	}

	/// <summary>
	/// Swaps slot_no between the selected left and right skills in MySkills, so a left skill in
	/// slot 3 and a right skill in slot 1 end up in 1 and 3. Needs both selections and m_SpCheck
	/// set. All selection state and the slot effects are cleared before Refresh redraws.
	/// </summary>
	public void ReceiveFromServer()
	{
		// 스킬 슬롯 변경.
		SkillInfo left = SkillDataManager.instance.MySkills[m_seletedLeftSkill.SkillInfo.skill_Code];
		SkillInfo right = SkillDataManager.instance.MySkills[m_seletedRightSkill.SkillInfo.skill_Code];
		long temp = left.slot_no;
		left.slot_no = right.slot_no;
		right.slot_no = temp;

		this.SetSkillSlot(false);
		m_seletedRightSkill = null;
		m_seletedLeftSkill = null;
		m_SelectSkill =null;
		m_SpCheck.gameObject.SetActive(false);
		m_SpCheck = null;

		Refresh (m_stanceInfo, left, right);
	}

	void Refresh(PlayerStanceInfo stanceInfo, SkillInfo newSkill, SkillInfo oldSkill)
	{
		Dictionary<long, SkillInfo> sortedSkills = SkillDataManager.instance.SortSkillBySlot(stanceInfo);
		// Right button i shows the skill stored under key i + 1 in the sorted dictionary; a
		// missing key from 1 to 4 throws KeyNotFoundException.
		for(int i = 0; i < this.m_rightSkills.Length; ++i)
		{
			EquipedSkill skill = this.m_rightSkills[i];
			int skillCode = (int)(sortedSkills[(i+1)].id);
			this.m_rightSkills[i].Init(skillCode, () => ClickRightSkill(skill));
		}

		// 스킬 슬롯 셋팅
		SkillDataManager.instance.SetSortCurrentSkillSlot (stanceInfo);
		// 게임 버튼 스킬 아이콘 셋팅
		CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
		PlayerManager.instance.m_inGameButtons.m_ButtonGroup.SetSkill(player, true);

		for (int index = 0; index < m_contentsSkill.Count; index++) 
		{
			m_contentsSkill [index].Refresh ();
		}
	}

	private EquipedSkill[] InitRightSkills(PlayerStanceInfo stanceInfo)
	{
		// 신규 보유 스킬 셋팅.
		// 하위 스킬 4개의 이미지, 터치 이벤트 등 설정
		Dictionary<long, SkillInfo> sortedSkills = SkillDataManager.instance.SortSkillBySlot(stanceInfo);
		EquipedSkill[] rightSkills = new EquipedSkill[4];
		for(int i = 0; i < rightSkills.Length; ++i)
		{
			EquipedSkill equipedSkill = this.transform.Find("Sp_Equiped/Bt_Slot" + i).gameObject.AddComponent<EquipedSkill>();
			int skillCode = (int)(sortedSkills[(i+1)].id);
			equipedSkill.Init(skillCode, () => ClickRightSkill(equipedSkill));
			rightSkills[i] = equipedSkill;
		}
		return rightSkills;
	}

	public void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Skill_Equip);
		UI_Skill uiSkill = (UI_Skill)SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.Skill);
		uiSkill.Refresh ();

		SoundManager.instance.PlayFx("Button_Menu_Close", new Vector3(0f, 0, 0));
	}

	void ClickRightSkill (EquipedSkill equipedSkill)
	{
		// Scans the stance's active skills for the selected left skill. With nothing selected the
		// loop ends at once, and a skill below its open level returns without a sound. A swap
		// happens only when the selected skill differs from the clicked slot's skill.
		// ReceiveFromServer clears m_SelectSkill, so the next iteration then breaks.
		for (int index=0; index<m_stanceInfo.m_nActiveSkillID.Length; index++) 
		{
			if (null == m_SelectSkill)
				break;

			if (m_stanceInfo.m_nActiveSkillID [index] == m_SelectSkill.SkillInfo.skill_Code) 
			{
				if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < m_stanceInfo.m_nOpenLevels [index]) 
				{
					return;
				}

				if (m_SelectSkill != null) 
				{ 
					if (m_SelectSkill.SkillInfo.skill_Code != equipedSkill.SkillInfo.skill_Code) 
					{
						m_seletedLeftSkill = m_SelectSkill;
						m_seletedRightSkill = equipedSkill;

						//------------------------------------------
						// 새로운 슬롯으로 변경 요청.						
						ReceiveFromServer();
						//------------------------------------------
					}
				}
			}
			// Runs on every iteration that neither breaks nor returns.
			SoundManager.instance.PlayFx("Button_Normal", new Vector3 (0f, 0f, 0f));
		}
	}
	
	/// <summary>
	/// Hides any previous check mark before the new one is found and shown. The right-slot effects
	/// turn on only if the clicked skill is in the stance and its open level is reached. They turn
	/// off if the skill is below that level, and stay as they were if the code is not found.
	/// </summary>
	private void ClickSkill(int nSkillId, UI_Skill_Slot clickedSkill)
	{
		// 기존꺼 이펙트 끄기
		if (m_SpCheck != null) 
		{			
			m_SpCheck.gameObject.SetActive(false);
			m_SpCheck = null;
		}

		m_SpCheck = clickedSkill.transform.FindChild ("Sp_Check").GetComponent<UISprite> ();
		m_SpCheck.gameObject.SetActive (true);
		m_SelectSkill = clickedSkill;

		for(int i=0; i<m_stanceInfo.m_nActiveSkillID.Length; i++)
		{
			if(m_stanceInfo.m_nActiveSkillID[i] == nSkillId)
			{
				if(UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= m_stanceInfo.m_nOpenLevels[i])
				{	
					// 스킬 덮개 끄기.
					this.SetSkillSlot(true);
					return;
				}
				this.SetSkillSlot(false);
				return;
			}
		}
	}

	/// <summary>
	/// Gives all four right buttons the same effect state.
	/// </summary>
	void SetSkillSlot(bool bActive)
	{
		for (int i = 0; i < this.m_rightSkills.Length; i++) {
			m_rightSkills [i].SetEffect (bActive);
		}
	}
}
