/*
 * Shows one entry of a skill list: an icon, a name, a total of points spent, and one of three
 * state panels (equipped, owned but not equipped, or locked until a level). Init loads the skill
 * info, routes clicks to the caller's callback and sets the state; skill code 0 hides the entry.
 * SetState compares the player's level with the unlock level and, the first time the skill
 * unlocks, marks it open and shows the acquisition notice. Refresh re-checks the state with the
 * stored unlock level but leaves the points label unchanged.
 */
using UnityEngine;

public class UI_Skill_Slot : MonoBehaviour {

	UIToggle				m_tg;
	UISprite				m_spIcon;
	UILabel					m_lbName;

	GameObject				m_goState0;
	GameObject				m_goState1;
	GameObject				m_goState2;

	/// <summary>
	/// This is kept so that Refresh can re-check the lock without the caller passing the level
	/// again.
	/// </summary>
	int						m_nOpenLevel;

	UILabel					m_lbOpenLevel;
	UILabel					m_lbUsingPoint0;
	UILabel					m_lbUsingPoint1;

	public SkillDataInfo.SkillInfo		SkillInfo
	{
		get;
		private set;
	}

	public int				m_SkillCode;
	/// <summary>
	/// This is set to true once the player's level reaches the unlock level, and nothing here sets
	/// it back to false.
	/// </summary>
	public bool				m_bRegist;

	public UISprite				m_spCheck;

	/// <summary>
	/// The fixed panel captions are filled from localized text once here. Init only fills the
	/// values.
	/// </summary>
	void Awake()
	{
		m_tg					= GetComponent<UIToggle>();
		m_spIcon				= transform.Find("Sp_Icon/Sp_Icon").GetComponent<UISprite>();
		m_lbName				= transform.Find("Lb_Name").GetComponent<UILabel>();

		m_goState0				= transform.Find("UI_State0").gameObject;
		UILabel lbState			= m_goState0.transform.FindChild("Lb_State").GetComponent<UILabel>();
		lbState.text			= CDataManager.m_LocalText["skill_state_equip"];
		UILabel lbPoint			= m_goState0.transform.FindChild("Lb_SkillPoint").GetComponent<UILabel>();
		lbPoint.text			= CDataManager.m_LocalText["skill_point_en"];
		m_lbUsingPoint0			= m_goState0.transform.FindChild("Lb_UsingPoint").GetComponent<UILabel>();

		m_goState1				= transform.Find("UI_State1").gameObject;
		lbState					= m_goState1.transform.FindChild("Lb_State").GetComponent<UILabel>();
		lbState.text			= CDataManager.m_LocalText["skill_state_notuse"];
		lbPoint					= m_goState1.transform.FindChild("Lb_SkillPoint").GetComponent<UILabel>();
		lbPoint.text			= CDataManager.m_LocalText["skill_point_en"];
		m_lbUsingPoint1			= m_goState1.transform.FindChild("Lb_UsingPoint").GetComponent<UILabel>();

		m_goState2				= transform.Find("UI_State2").gameObject;
		lbState					= m_goState2.transform.FindChild("Lb_State").GetComponent<UILabel>();
		lbState.text			= CDataManager.m_LocalText["skill_state_not"];
		m_lbOpenLevel			= m_goState2.transform.FindChild("Lb_GetLv").GetComponent<UILabel>();
		
		m_spCheck				= transform.Find("Sp_Check").GetComponent<UISprite>();
		
	}

	public void Init(int nSkillCode, int nOpenLevel, EventDelegate.Callback callback )
	{
		if( nSkillCode != 0 )
		{
			UIButton bt							= transform.GetComponent<UIButton>();
			EventDelegate.Set(bt.onClick, callback );

			m_SkillCode							= nSkillCode;

			SkillInfo							= SkillDataManager.instance.Load(nSkillCode).skillinfo;
			m_nOpenLevel						= nOpenLevel;
	
			// The atlas name is the skill's strAtlasName with "_FOR_INGAME_A" appended.
			m_spIcon.atlas						= ResourceManager.instance.GetAtlas(SkillInfo.strAtlasName + "_FOR_INGAME_A");
			m_spIcon.spriteName					= SkillInfo.strSpriteName;
			
			m_lbName.text						= SkillInfo.skill_Name;

			m_spCheck.gameObject.SetActive( false );

			SetPoint();
			SetCurSkillPoint();
			SetState(nOpenLevel);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void SetActive( bool bActive )
	{
		m_tg.value			= bActive;
		if( bActive )
			EventDelegate.Execute(m_tg.onChange);
	}

	public void Refresh()
	{
		SetPoint();
		SetState(m_nOpenLevel);
	}

	public bool IsActive()
	{
		return m_tg.value;
	}

	void SetPoint()
	{
		blame_messages.SkillInfo info		= SkillDataManager.instance.MySkills[SkillInfo.skill_Code];

		long lPoint		= info.first + info.second + info.third + info.fourth;
	}

	public void SetState( int nOpenLevel )
	{
		// All three panels are hidden first, so exactly one is visible afterwards.
		m_goState0.SetActive( false );
		m_goState1.SetActive( false );
		m_goState2.SetActive( false );

		// For example, at player level 10 with unlock level 15, the "skill_get_lv" text is
		// formatted with 15 and the locked panel is shown.
		if( UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < nOpenLevel )
		{
			m_lbOpenLevel.text				= string.Format( CDataManager.m_LocalText["skill_get_lv"], nOpenLevel );
			m_goState2.SetActive( true );


		}

		else
		{
			if( IsEquiped() )
			{
				m_goState0.SetActive( true );
			}
			else m_goState1.SetActive( true );

			m_bRegist				= true;
			// Setting isopen to true makes the notice appear only on the first unlock of each
			// skill.
			if( SkillDataManager.instance.MySkills[m_SkillCode].isopen == false )
			{
				SkillDataManager.instance.MySkills[m_SkillCode].isopen				= true;
				// isopen is set even when there is no notice UI, so in that case the notice is
				// never shown for this skill.
				if( InGameManager.instance.m_uiNotice != null )
				{
					InGameManager.instance.m_uiNotice.Set_SkillAcquireNotic( SkillInfo.skill_Name, SkillInfo.strSpriteName );
					InGameManager.instance.m_uiNotice.SetActive_SkillAcquire( true );
				}
			}

		}
	}

	bool IsEquiped()
	{
		// The skill counts as equipped only when slot_no is 1 to 4.
		long nSlotNumber		= SkillDataManager.instance.MySkills[SkillInfo.skill_Code].slot_no;
		if( 1 <= nSlotNumber && nSlotNumber <= 4 )
		{
			return true;
		}
		return false;
	}

	public void SetCurSkillPoint()
	{
		long	lMaxPoint		= 20;
		// Sums the four slot levels, for example 2+3+0+1 = 6, which is written as "6/20" to the
		// labels of both the equipped and unequipped panels.
		long	lTotalPoint		= (int)(
			SkillDataManager.instance.MySkills[m_SkillCode].first +
			SkillDataManager.instance.MySkills[m_SkillCode].second +
			SkillDataManager.instance.MySkills[m_SkillCode].third +
			SkillDataManager.instance.MySkills[m_SkillCode].fourth
			);

		m_lbUsingPoint1.text			= m_lbUsingPoint0.text		= string.Format("{0}/{1}", lTotalPoint, lMaxPoint);
	}
}
