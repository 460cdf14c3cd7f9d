/*
 * Shows and edits the points placed in one attribute slot (1 to 4) of one skill, as a row with an
 * icon, a name, an "n/5" value and plus and minus buttons. Awake finds the child widgets and wires
 * the buttons. Init stores the skill code and slot, reads the slot's level from
 * SkillDataManager.MySkills, looks up the attribute records for that level and the next, and
 * registers the row with the UI_Skill screen. AddPoint and TakeAwayPoint change the slot counter
 * by one and the player's free MySkillPoint the other way, save the character and redraw the
 * screen. Refresh and InitAttribute re-read the stored level without changing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Skill_Property : MonoBehaviour {

	/// <summary>
	/// When this toggle's onChange fires, the row hands itself to UI_Skill.SetProperty, so
	/// selecting a row or changing its points updates the shared detail view.
	/// </summary>
	UIToggle							m_tg;
	UISprite							m_spIcon;
	UIPlayTween							m_playTween;
	UILabel								m_lbName;
	UILabel								m_lbValue;

	public UIButton						btPlus;

	/// <summary>
	/// The record for the slot's current level; SkillAttribute_Next is the one for the level above.
	/// Either is null when GetAttributeData finds no match, for example Next at level 5.
	/// </summary>
	public SkillAttributeData			SkillAttribute_Cur
	{
		get;
		private set;
	}
	public SkillAttributeData			SkillAttribute_Next
	{
		get;
		private set;
	}

	/// <summary>
	/// Together these select the data: the skill code keys MySkills and AttributeDatas, and the
	/// slot (1 to 4) picks first, second, third or fourth.
	/// </summary>
	int									m_nSkillCode;
	int									m_nSlot;

	/// <summary>
	/// Every child path found here must exist under this object, or GetComponent is called on null
	/// and Awake throws.
	/// </summary>
	void Awake()
	{
		m_tg			= GetComponent<UIToggle>();
		m_spIcon		= transform.Find("Sp_Icon").GetComponent<UISprite>();
		m_playTween		= GetComponent<UIPlayTween>();
		m_lbName		= transform.Find("Lb_Name").GetComponent<UILabel>();
		m_lbValue		= transform.Find("Sp_Value/Lb").GetComponent<UILabel>();
		
		btPlus			= transform.Find("Sp_Value/bt_Plus").GetComponent<UIButton>();
		// EventDelegate.Set replaces whatever handlers onClick already had, so each button runs
		// exactly one action.
		EventDelegate.Set(btPlus.onClick, delegate()
		{
			AddPoint();
		});
		UIButton btMinus	= transform.Find("Sp_Value/bt_Minus").GetComponent<UIButton>();
		EventDelegate.Set(btMinus.onClick, delegate()
		{
			TakeAwayPoint();
		});
	}

	public void Init(int nSkillCode, int nSlot, EventDelegate.Callback callback )
	{
		m_nSkillCode					= nSkillCode;
		m_nSlot							= nSlot;

		long lPoint						= GetCurPoint(nSkillCode, nSlot);
		SetSkillAttribute();

		SetAttributeName();

		// 레이어 On

		UI_Skill uiSkill				= (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
		if (uiSkill != null)
		{
			uiSkill.SetRemainPoint(blame_messages.StanceType.NORMAL);
			uiSkill.SetProperty(m_nSkillCode, this);
		}

		// The handler keeps the uiSkill found at Init time and does not look it up again.
		EventDelegate.Set(m_tg.onChange, delegate()
		{
			if (uiSkill != null)
			{
				uiSkill.SetProperty(m_nSkillCode, this);
			}
		});

		SetValue(lPoint);
		InitIcon(SkillAttribute_Cur);
	}

	/// <summary>
	/// At level 2 this gives Cur as the record with AttributeLevel 2 and Next as the one with level
	/// 3, both at this slot's AttributePos.
	/// </summary>
	public void SetSkillAttribute()
	{
		long lPoint						= GetCurPoint(m_nSkillCode, m_nSlot);
		SkillAttribute_Cur				= GetAttributeData(m_nSkillCode, m_nSlot, lPoint);
		SkillAttribute_Next				= GetAttributeData(m_nSkillCode, m_nSlot, lPoint+1);
	}

	public void SetAttributeName()
	{
		m_lbName.text				= SkillAttribute_Cur.AttributeName;
	}

	/// <summary>
	/// Only stores the code and slot. The labels and attributes stay stale until InitAttribute or
	/// Refresh runs.
	/// </summary>
	public void initSlot( int code ,int slotIdx )
	{
		m_nSkillCode	= code;
		m_nSlot			= slotIdx;
	}

	/// <summary>
	/// Adds up the levels of all four slots of this skill, for example 2+0+1+0 = 3.
	/// </summary>
	int GetSkillPoint()
	{
		int nTotalPoint		= (int)(
			SkillDataManager.instance.MySkills[m_nSkillCode].first +
				SkillDataManager.instance.MySkills[m_nSkillCode].second +
				SkillDataManager.instance.MySkills[m_nSkillCode].third +
				SkillDataManager.instance.MySkills[m_nSkillCode].fourth
				);

		return nTotalPoint;
	}

	bool CanAddPoint()
	{
		if( PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint < 1 )
			return false;

		return true;
	}

	/// <summary>
	/// This checks the whole skill's total, not this slot. The per-slot floor of 0 is checked in
	/// TakeAwayPoint.
	/// </summary>
	bool CanTakeAwayPoint()
	{
		if( GetSkillPoint() <= 0 ) return false;

		return true;
	}

	/// <summary>
	/// Does the same as Refresh, but it also updates the remaining points and pushes the row to the
	/// screen directly instead of firing the toggle.
	/// </summary>
	public void InitAttribute()
	{
		// 레이블 넣어준다!!
		blame_messages.SkillInfo info		= SkillDataManager.instance.MySkills[m_nSkillCode];

		long lPoint			= 0;
		// A slot outside 1 to 4 leaves the level at 0.
		if( m_nSlot == 1 )			lPoint		= info.first;
		else if( m_nSlot == 2 )		lPoint		= info.second;
		else if( m_nSlot == 3 )		lPoint		= info.third;
		else if( m_nSlot == 4 )		lPoint		= info.fourth;

		SkillAttribute_Cur		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint );
		SkillAttribute_Next		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint+1 );

		SetValue(lPoint);

		// 스킬포인트 세팅 및 레이어에 갱신한다..
		UI_Skill uiSkill				= (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
		if (uiSkill != null)
		{
			uiSkill.SetRemainPoint(blame_messages.StanceType.NORMAL);
			uiSkill.SetProperty(m_nSkillCode, this);
		}
	}

	// 스킬포인트 올릴때 
	public void AddPoint()
	{
		UI_Skill uiSkill			= (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		int _nOpenLevel;
		// The tutorial check runs before the lock, pool and cap checks, so it is reached even when
		// the add is later refused.
		if (!TutorialManager.instance.m_CompleteTutoria)
			if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 5 && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0)
				if (TutorialManager.instance.m_FoorStepInStep == 3)
					TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
		// The position i of this skill in the screen's m_contentsSkill list selects its unlock
		// level from entry 0 of the stance data for the player's job. A player below that level
		// gets the "not_skill" popup and nothing changes.
		for (int i = 0; i < uiSkill.m_contentsSkill.Count; i++)
		{
			if (uiSkill.m_contentsSkill[i].m_SkillCode == m_nSkillCode)
			{
				_nOpenLevel = PlayerManager.instance.m_PlayerStanceData[(int)playerInfo.jobType][0].
				  m_nOpenLevels[i];

				if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < _nOpenLevel)
				{
					UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_skill"], null);
					return;
				}
			}
		}
		if (!CanAddPoint())
			return;

		blame_messages.SkillInfo info		= SkillDataManager.instance.MySkills[m_nSkillCode];

		int nUsingCount				= 0;
		long lPoint					= 0;
		// Each slot is capped at 5. For example, second = 4 becomes 5 and lPoint = 5, while second
		// = 5 returns with no change.
		if( m_nSlot == 1 )
		{
			if( info.first >= 5 )
				return;
			lPoint		= ++info.first;
		}
		else if( m_nSlot == 2 )
		{
			if( info.second >= 5 )
				return;
			lPoint		= ++info.second;
		}
		else if( m_nSlot == 3 )
		{
			if( info.third >= 5 )
				return;
			lPoint		= ++info.third;
		}
		else if( m_nSlot == 4 )
		{
			if( info.fourth >= 5 )
				return;
			lPoint		= ++info.fourth;
		}

		// nUsingCount is the number of points spent. It is subtracted from the free pool below.
		nUsingCount++;

		SkillAttribute_Cur		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint );
		SkillAttribute_Next		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint+1 );

		SetValue(lPoint);

		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint -= nUsingCount;

		// The character is saved after the pool changes, so the stored data includes the new free
		// point count.
		LocalDBManager.instance.PutCharacterData(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX]);

		// 스킬포인트 세팅 및 레이어에 갱신한다..
		uiSkill.SetRemainPoint(blame_messages.StanceType.NORMAL);
		uiSkill.SetProperty(m_nSkillCode, this);

		// Firing the toggle's handlers pushes the new values to the skill screen again, through
		// the handler set in Init.
		EventDelegate.Execute(m_tg.onChange);
	}

	// 스킬포인트 내릴때 
	public void TakeAwayPoint()
	{
		UI_Skill uiSkill			= (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		int _nOpenLevel;
		// The same level lock also blocks removing points from a skill the player has not
		// unlocked.
		for (int i = 0; i < uiSkill.m_contentsSkill.Count; i++)
		{
			if (uiSkill.m_contentsSkill[i].m_SkillCode == m_nSkillCode)
			{
				_nOpenLevel = PlayerManager.instance.m_PlayerStanceData[(int)playerInfo.jobType][0].
				  m_nOpenLevels[i];

				if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < _nOpenLevel)
				{
					UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_skill"], null);
					return;
				}
			}
		}

		if( !CanTakeAwayPoint() )
			return;

		blame_messages.SkillInfo info			= SkillDataManager.instance.MySkills[m_nSkillCode];

		int nUsingCount				= 0;
		long lPoint					= 0;
		// The floor is 0. For example, third = 1 becomes 0 and lPoint = 0, while third = 0
		// returns.
		if( m_nSlot == 1 )
		{
			if( info.first <= 0 )
				return;
			lPoint		= --info.first;
		}
		else if( m_nSlot == 2 )
		{
			if( info.second <= 0 )
				return;
			lPoint		= --info.second;
		}
		else if( m_nSlot == 3 )
		{
			if( info.third <= 0 )
				return;
			lPoint		= --info.third;
		}
		else if( m_nSlot == 4 )
		{
			if( info.fourth <= 0 )
				return;
			lPoint		= --info.fourth;
		}

		nUsingCount++;

		SkillAttribute_Cur		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint );
		SkillAttribute_Next		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint+1 );

		SetValue(lPoint);

		// The removed point goes back to the free pool, mirroring the subtraction in AddPoint.
		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint += nUsingCount;

		LocalDBManager.instance.PutCharacterData(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX]);

		// 스킬포인트 세팅 및 레이어에 갱신한다..
		uiSkill.SetRemainPoint(blame_messages.StanceType.NORMAL);
		uiSkill.SetProperty(m_nSkillCode, this);

		EventDelegate.Execute(m_tg.onChange);

	}

	public void Refresh()
	{
		// 레이블 넣어준다!!
		blame_messages.SkillInfo info		= SkillDataManager.instance.MySkills[m_nSkillCode];

		long lPoint			= 0;
		if( m_nSlot == 1 )			lPoint		= info.first;
		else if( m_nSlot == 2 )		lPoint		= info.second;
		else if( m_nSlot == 3 )		lPoint		= info.third;
		else if( m_nSlot == 4 )		lPoint		= info.fourth;

		SkillAttribute_Cur		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint );
		SkillAttribute_Next		= GetAttributeData(m_nSkillCode, m_nSlot, lPoint+1 );

		SetValue(lPoint);

		// Only the selected row fires onChange, so refreshing every row does not make each one
		// take over the detail view.
		if (m_tg.value == true)
		{
			EventDelegate.Execute(m_tg.onChange);
		}
	}

	/// <summary>
	/// Maps the attribute's AffectIcon to an index in the icon table, then takes the atlas name and
	/// sprite name at that index.
	/// </summary>
	public void InitIcon(SkillAttributeData attribute)
	{
		int idx = CDataManager.dyIconListSequenceIndex[attribute.AffectIcon];
		string atlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(idx);
		UIAtlas atlas = ResourceManager.instance.GetAtlas(atlasName);
		string spriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(idx);
		m_spIcon.atlas = atlas;
		m_spIcon.spriteName = spriteName;
	}

	void SetValue(long lPoint)
	{
		// For example, level 3 shows "3/5".
		m_lbValue.text		= lPoint + "/5";
	}

	public void SetActive(bool bActive)
	{
		m_tg.value			= bActive;
		// Setting the toggle to false does nothing more. Setting it to true also forces the
		// handlers to run and plays the tween forward.
		if( bActive )
		{
			EventDelegate.Execute(m_tg.onChange);
			m_playTween.Play(true);
		}
	}

	/// <summary>
	/// Any slot other than 1 to 3 returns fourth, while the inline branches elsewhere give 0 for an
	/// unknown slot.
	/// </summary>
	long GetCurPoint(int nSkillCode, int nSlot)
	{
		blame_messages.SkillInfo info		= SkillDataManager.instance.MySkills[nSkillCode];
		if( nSlot == 1 )			return info.first;
		else if( nSlot == 2 )		return info.second;
		else if( nSlot == 3 )		return info.third;
		return info.fourth;
	}

	/// <summary>
	/// Scans this skill's attribute list in order and returns the first record with the same
	/// position and level, or null if none matches.
	/// </summary>
	SkillAttributeData GetAttributeData(long nSkillCode, int nSlot, long nLevel)
	{
		Dictionary<int, List<SkillAttributeData>> datas		= SkillDataManager.instance.AttributeDatas;

		for( int i = 0; i < datas[(int)nSkillCode].Count; i++ )
		{
			if( datas[(int)nSkillCode][i].AttributePos == nSlot && datas[(int)nSkillCode][i].AttributeLevel == nLevel )
			{
				return datas[(int)nSkillCode][i];
			}
		}
		return null;
	}
}
