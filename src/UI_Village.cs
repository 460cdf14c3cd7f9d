/*
 * Builds the village HUD. Awake binds its buttons to scene-state changes, a not-ready popup, the
 * shop and NPC talk, hides the "new" markers, and hides the free-pass panel once it has been used.
 * Start wires the side toggle to slide the side button panel in and out with a tween. Every frame,
 * Update refreshes the EXP bar and the level/name label, but only when the cached value differs
 * from the player's current one. Other code can show or hide the talk button through
 * SetTalkActive.
 */
using UnityEngine;

public class UI_Village : BaseScene
{
	/// <summary>
	/// Kept as a field so SetTalkActive can show or hide the talk button after Awake.
	/// </summary>
	private	UIButton	m_btTalk = null;
	private	UISlider	m_sliderEXP;
	/// <summary>
	/// Starts at -1 so the first SetEXP call differs from any non-negative exp and always writes
	/// the slider.
	/// </summary>
	private	float		m_fCurEXP = -1;
	/// <summary>
	/// Defaults to 0, so the name label is first written on the first frame whose level is not 0.
	/// </summary>
	private	long		m_nCurLevel;
	private	UIToggle	m_tgSide;
	private	UILabel		m_lbName;
	
	void	Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);
			
		m_sliderEXP = this.transform.Find("UI_CharacterInfo/Pb_Exp").GetComponent<UISlider>();
		
		UISprite	spCharacter	= this.transform.Find("UI_CharacterInfo/UI_Icon/Sp_Character").GetComponent<UISprite>();
		// The portrait sprite is named after the job type's enum name, so the atlas must contain
		// one sprite per job type.
		spCharacter.spriteName = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].jobType.ToString();
		
		m_lbName = this.transform.Find("UI_CharacterInfo/UI_Name/Lb_Name").GetComponent<UILabel>();
		
		UIButton	btAdventure = this.transform.Find("UI_Buttons/Bt_Advanture").GetComponent<UIButton>();
		EventDelegate.Set (btAdventure.onClick, () => {
			ClickVillageUIButton(SceneManager.eSCENE_STATE.StageSelect);	
		});
		
		UIButton	btBattle	= this.transform.Find("UI_Buttons/Bt_Battle").GetComponent<UIButton>();
		EventDelegate.Set (btBattle.onClick, () => {
			ClickVillageUIButton(SceneManager.eSCENE_STATE.BattleLobby);	
		});
		
		UIButton	btSmithy	= this.transform.Find("UI_Buttons/Bt_Smithy").GetComponent<UIButton>();
		EventDelegate.Set (btSmithy.onClick, () => {
			ClickVillageUIButton(SceneManager.eSCENE_STATE.BlacksmithShop);	
		});
		
		UIButton	btSkill		= this.transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
		
		UIButton	btShop		= this.transform.Find("UI_Buttons/Bt_Shop").GetComponent<UIButton>();
		EventDelegate.Set (btShop.onClick, () => {		
			ClickShop();	
		});
		
		UIButton	btQuest		= this.transform.Find("UI_Buttons/Bt_Quest").GetComponent<UIButton>();
		EventDelegate.Set (btQuest.onClick, () => {
			ClickVillageUIButton(SceneManager.eSCENE_STATE.Scenario);	
		});

		UISprite	spQuestNew	= this.transform.Find("UI_Buttons/Bt_Quest/Sp_New").GetComponent<UISprite>();
		spQuestNew.gameObject.SetActive(false);
		
		UIButton	btInventory	= this.transform.Find("UI_Buttons/Bt_Inventory").GetComponent<UIButton>();
		EventDelegate.Set (btInventory.onClick, () => {
			ClickVillageUIButton(SceneManager.eSCENE_STATE.Inventory);
		});
		
		UIButton	btMission	= transform.Find("Tg_SideButtons/UI_Buttons/Bt_Achievement").GetComponent<UIButton>();
		EventDelegate.Set (btMission.onClick, () => {
			ClickVillageUIButton (SceneManager.eSCENE_STATE.Mission);
		});
		UISprite	spMissionNew	= btMission.transform.Find("Sp_New").GetComponent<UISprite>();
		spMissionNew.gameObject.SetActive(false);
		
		UIButton	btGuild		= transform.Find("Tg_SideButtons/UI_Buttons/Bt_Guild").GetComponent<UIButton>();
		EventDelegate.Set (btGuild.onClick, () => {
			ShowReadyPopup();
		});
		UISprite	spGuildNew	= btGuild.transform.Find("Sp_New").GetComponent<UISprite>();
		spGuildNew.gameObject.SetActive(false);
		
		UIButton	btFriend	= transform.Find("Tg_SideButtons/UI_Buttons/Bt_Friend").GetComponent<UIButton>();
		EventDelegate.Set (btFriend.onClick, () => {
			ClickVillageUIButton (SceneManager.eSCENE_STATE.Friend);
		});
		UISprite	spFriendNew	= btFriend.transform.Find("Sp_New").GetComponent<UISprite>();
		spFriendNew.gameObject.SetActive(false);
		
		// 마을 NPC만 대화 버튼 제어(존 이동 exit도 있어서)
		m_btTalk = this.transform.Find("UI_Buttons/Bt_Talk").GetComponent<UIButton> ();
		EventDelegate.Set(m_btTalk.onClick, () => {
			ClickTalk ();	
		});

		UIButton	btCharIcon = this.transform.Find("UI_CharacterInfo/UI_Icon/Sp_Frame").GetComponent<UIButton>();
		EventDelegate.Set (btCharIcon.onClick, () => {
			ClickVillageUIButton (SceneManager.eSCENE_STATE.Inventory);
		});
		
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Quest);

		// The free-pass panel is hidden once DayOfTheWeekDungeonManager reports the pass as used.
		if( DayOfTheWeekDungeonManager.instance.bFreePassUse )
			this.transform.FindChild("UI_FreePass").gameObject.SetActive(false);
	}
	
	void	Start()
	{
		// The tween and the toggle sit on the same Tg_SideButtons object; the handler captures tp
		// so ClickSide can drive it.
		TweenPosition tp = this.transform.Find("Tg_SideButtons").GetComponent <TweenPosition>();
		m_tgSide = this.transform.Find("Tg_SideButtons").GetComponent<UIToggle>();
		EventDelegate.Add(m_tgSide.onChange, () => {
			ClickSide(m_tgSide.value, tp);	
		});
		UISprite	spSideNew	= tp.transform.Find("Sp_New").GetComponent<UISprite>();
		spSideNew.gameObject.SetActive(false);
	}
	
	void	Update()
	{
		// Both refreshes are polled every frame; the caches inside them keep the UI writes to
		// frames where something changed.
		SetEXP();
		SetLevel();
	}
	
	public void	SetTalkActive(bool bActive)
	{
		// Hides or shows the whole talk button object, not just its collider.
		m_btTalk.gameObject.SetActive(bActive);
	}
	
	void ClickSide(bool bActive, TweenPosition tp)
	{
		bool bOn = true;
		bool bOff = false;
		// The two branches cover true and false, so exactly one tween direction plays on each
		// toggle change.
		if (bActive == bOn)
		{
			tp.PlayForward();
		}
		else if (bActive == bOff)
		{
			tp.PlayReverse();
		}
	}// ClickSide(bool bActive, TweenPosition tp)
	
	void	SetEXP()
	{
		long nEXPPoint = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp;
		float	fEXPMax = PlayerManager.instance.GetFactorInfoMaxExp(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]);
		// The long exp is compared with the float cache; the slider is only rewritten when exp
		// moved.
		if (nEXPPoint != m_fCurEXP)
		{
			// Fill ratio, for example 250 exp of a 1000 maximum gives 0.25; because this is float
			// division, a zero maximum gives infinity or NaN rather than throwing.
			m_sliderEXP.value = nEXPPoint / fEXPMax;
			m_fCurEXP = nEXPPoint;
		}
	}
	
	void SetLevel()
	{
		// The label is only rebuilt when the level changes, so a name change alone does not
		// refresh it.
		if (m_nCurLevel != PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level)
		{
			m_nCurLevel = PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].level;
			string	strName = PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].strName;
			// The NGUI colour tag tints only the level part; [-] ends the colour before the name,
			// e.g. "LV 12" followed by the player name.
			m_lbName.text =  string.Format("[FFB350]LV {0}[-]   {1}", m_nCurLevel, strName);
		}
	}// SetLevel()
	
	void	ShowReadyPopup()
	{
		// Shows a fixed not-ready message with the localized ok label and no callback.
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
	}
	
	void	ClickVillageUIButton(SceneManager.eSCENE_STATE sceneState)	//  클릭했을 때
	{
		SceneManager.instance.SetSceneState(sceneState);
	}
	
	void	ClickShop()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Shop);
	}
	
	void	ClickTalk()
	{
		TalkManager.instance.Talk();
	}
}
