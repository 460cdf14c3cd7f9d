/*
 * Drives the in-game side menu: a sliding panel whose table rows open character info, character
 * select, ranking, missions, achievements, options, floor jump, or a cloud save. STATE records
 * which sub-panel is open. Initialize builds the rows from localized text, and SetState hides the
 * current sub-panel before showing the chosen one with a callback that calls SetState(NONE). Save
 * and ranking run as coroutines that post a form to a web backend and end by hiding the loading
 * indicator. The rest is a static toolbox used from other screens: time and big-number formatting,
 * tween starters, potion and shop inventory lookups with cooldowns, currency checks, popups and
 * the loading indicator.
 */
using ObteVex;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using blame_messages;
using TapjoyUnity;

/// <summary>
/// One live instance is kept in the static m_Inst. Instance members drive the menu itself. Most
/// static members work without the menu existing; RefreshMissionAchievement reads the instance, and
/// SetActiveMenuCamera needs the camera that Initialize finds.
/// </summary>
public class UI_Menu : BaseUIComponent
{
    public enum eUIBuffButtonType { eHUD = 8 }	// UI_Buff 칸 수
    /// <summary>
    /// Returns the first component of type T on the transform, or null when there is none;
    /// Initialize uses it to fetch the panel's TweenPosition.
    /// </summary>
    public static T GetTweener<T>(UnityEngine.Transform tf) where T : UITweener { return tf.GetComponent<T>(); }
    public static T[] GetTweeners<T>(UnityEngine.Transform tf) where T : UITweener { return tf.GetComponents<T>(); }
//#whole menu
	static public int normalLayerMask =  1<<UnityEngine.LayerMask.NameToLayer ("Default")|1<<UnityEngine.LayerMask.NameToLayer ("UI")| 1<<UnityEngine.LayerMask.NameToLayer("UITutorial");
	/// <summary>
	/// Each mask sets the bit at the index NameToLayer returns. For an undefined layer name
	/// NameToLayer returns -1, and because C# masks shift counts to five bits, 1&lt;&lt;-1 becomes
	/// 1&lt;&lt;31, which is int.MinValue. Both masks are computed once, when the class is first
	/// touched.
	/// </summary>
	static public int pvpLobbyLayerMask =  1<<UnityEngine.LayerMask.NameToLayer("UIPvpLobby");
    /// <summary>
    /// CHARACTER_INFO through SAVE run from 1 to 8 and must keep the same order as the entries
    /// added to m_MenuTextLists in Initialize, because InitContentMenu turns a row index into a
    /// state with nRealIndex + 1. NONE and MAX bound the valid range that InitContentMenu and
    /// SetState check.
    /// </summary>
    public enum eSTATE : byte
    {
        NONE = 0,
        CHARACTER_INFO,
        CHARACTER_SELECT,
        RANKING,
        MISSION,
        ACHIEVEMENT,
        OPTION,
        JUMPFLOOR,
        SAVE,
        MAX,
    }

    /// <summary>
    /// Holds the English and Korean captions of one menu row; Initialize fills both from
    /// CDataManager.m_LocalText keys.
    /// </summary>
    public struct MenuText
    {
        public string en;
        public string kr;

        public MenuText(string _en, string _kr)
        {
            en = _en;
            kr = _kr;
        }
    }

    //#pannel
    private const float colorVal_1st    = 0.125f;
    private const float colorVal_2nd    = 0.094f;
    
    private static UnityEngine.Color color_1st   = new UnityEngine.Color(colorVal_1st, colorVal_1st, colorVal_1st);
    private static UnityEngine.Color color_2ndt  = new UnityEngine.Color(colorVal_2nd, colorVal_2nd, colorVal_2nd);


    public UIButton                                         m_btShow;
    public UIButton                                         m_goTouchScreen;

    private UnityEngine.GameObject                            m_goNewIcon;
    private UnityEngine.Transform                             m_tfPanel;
    private TweenPosition                                   m_tweenPosition;
    private List<MenuText>                                  m_MenuTextLists = new List<MenuText>();
    /// <summary>
    /// The panel slides along x only, between these two points. -900 is the hidden position that
    /// Clear snaps to and -670 the shown one, a travel of 230 units.
    /// </summary>
    private readonly UnityEngine.Vector3 PANEL_START_POS                 = new UnityEngine.Vector3(-900.0f, 0.0f, 0.0f);
    private readonly UnityEngine.Vector3 PANEL_END_POS                   = new UnityEngine.Vector3(-670.0f, 0.0f, 0.0f);

    /// <summary>
    /// Table helper added at runtime in Initialize; it calls InitContentMenu for each row it
    /// builds.
    /// </summary>
    private ObteVex.KSTableUtil                           m_table;


    private UnityEngine.Transform                             m_tfArrow;
    /// <summary>
    /// Row components keyed by the state they open. InitContentMenu fills it lazily, so every
    /// lookup elsewhere checks ContainsKey first because a row may not have been built yet.
    /// </summary>
    public Dictionary<eSTATE, UI_Menu_Contents>             m_uiMenuContents = new Dictionary<eSTATE, UI_Menu_Contents>();

    private long                                            m_lStartTime_Auto;
    private long                                            m_lStartTime_Auto_tick;
    private long                                            m_lStartTime_Power;
    private long                                            m_lStartTime_Speed;

    //#instance
    private static UI_Menu          m_Inst = null;

    /// <summary>
    /// False before Initialize has run or after OnDestroy has cleared m_Inst. Otherwise it mirrors
    /// the menu GameObject's own active flag, which Initialize turns off and Show turns on.
    /// </summary>
    public static bool IsActive
    {
        get
        {
            if (m_Inst == null)
            {
                return false;
            }

            return m_Inst.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Reads the stored ID preference and gives an empty string when it is not set.
    /// </summary>
    public static string    USER_ID          { get { return UnityEngine.PlayerPrefs.GetString ("ID", string.Empty); } }
    /// <summary>
    /// CurrTime adds whole seconds converted to ticks onto this value, so it has to hold a tick
    /// count.
    /// </summary>
    public static long      LoginTime        { get; set; }
    public static long      LoginTimeSec     { get; set; }
    /// <summary>
    /// Builds the current time in .NET ticks. The cast to long applies to the float seconds before
    /// the multiplication, so the added part moves in whole seconds: 12.7 s since startup becomes
    /// 12 × 10,000,000 = 120,000,000 ticks.
    /// </summary>
    public static long      CurrTime         { get { return LoginTime + (long)UnityEngine.Time.realtimeSinceStartup * 10000000L; } }
    /// <summary>
    /// Built from the tick count, so it inherits CurrTime's whole-second steps.
    /// </summary>
    public static DateTime  CurrDate         { get { return new DateTime(CurrTime); } }
    /// <summary>
    /// Stored as a decimal string under a preference key with "0" as the default. long.Parse throws
    /// FormatException if the stored text is not a number.
    /// </summary>
    public static long      DailyCheckTime
    {
        get { return long.Parse(UnityEngine.PlayerPrefs.GetString ("DailyCheckTime", "0")); }
        set {UnityEngine.PlayerPrefs.SetString("DailyCheckTime", value.ToString()); }
    }

    /// <summary>
    /// Asks SceneManager to create the menu component the first time it is needed. Initialize also
    /// assigns m_Inst, and OnDestroy clears it so that the next access creates a fresh component.
    /// </summary>
    public static UI_Menu Instance
    {
        get
        {
            if (m_Inst == null)
            {
                m_Inst = (UI_Menu)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.Menu);
            }
            return m_Inst;
        }
    }

    /// <summary>
    /// The sub-panel currently open, or NONE. SetState never stores SAVE here, because the save
    /// confirmation is a popup and not a panel.
    /// </summary>
    public eSTATE STATE { get; private set; }

    /// <summary>
    /// Whether the side panel is slid out. It is static, so Clear and OnDestroy reset it
    /// explicitly.
    /// </summary>
    public static bool IsShowing { get; set; }

    /// <summary>
    /// Each sub-panel is created on first use, by SetState or by SetRanking for the ranking panel,
    /// and then kept for reuse. Clear and HideUIComponent therefore null-check each one.
    /// </summary>
    public UI_MyCharacterInfo   m_uiMyCharacterInfo     { get; private set; }
    public UI_CharacterSelect   m_uiCharacterSelect     { get; private set; }
    public UI_Ranking           m_uiRanking             { get; private set; }
    public UI_Mission           m_uiMission             { get; private set; }
    public UI_Achievement       m_uiAchievement         { get; private set; }
    public UI_Option            m_uiOption              { get; private set; }
    public UI_JumpFloor         m_uiJumpFloor           { get; private set; }
    /// <summary>
    /// Unlike the other sub-panels, this one is created up front in Initialize.
    /// </summary>
    public UI_MissionReward     m_uiMissionReward       { get; private set; }

    /// <summary>
    /// Must run once before the menu is used. Clear and SetMenuPosition rely on m_tfPanel,
    /// m_tfArrow, m_tweenPosition and m_goNewIcon, which are found here, so calling them earlier
    /// throws NullReferenceException. Children are looked up by path name, and FindChild returns
    /// null for a missing path.
    /// </summary>
    public void Initialize()
    {
        m_Inst  = this;
        STATE   = eSTATE.NONE;
        PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        MenuCamera = transform.FindChild ("MenuCamera").GetComponent<UnityEngine.Camera> ();

        //#panel
        UnityEngine.Transform tfPanel = transform.FindChild ("Panel");
        m_tfPanel  = tfPanel;
        // This tweener is reused by every later SetMenuPosition call.
        m_tweenPosition = GetTweener<TweenPosition> (tfPanel);
        m_goTouchScreen = transform.FindChild ("TouchScreen").GetComponent <UIButton> ();
        // EventDelegate.Set replaces whatever listeners the onClick list already holds, so running
        // Initialize again does not stack handlers.
        EventDelegate.Set (this.m_goTouchScreen.onClick, ClickButtonScreen);

        m_btShow        = tfPanel.FindChild ("Bt_Show").GetComponent<UIButton>();
        EventDelegate.Set(m_btShow.onClick, ClickButtonShow);

        // SetMenuPosition flips this arrow's x scale to point in or out.
        m_tfArrow       = tfPanel.FindChild ("Bt_Show/Sp_manu_tip_arrow");
        m_goNewIcon     = tfPanel.FindChild ("Bt_Show/icon_new").gameObject;

        tfPanel.FindChild ("Title/Lb_en").GetComponent<UILabel> ().text = CDataManager.m_LocalText["menu_en"];
        tfPanel.FindChild ("Title/Lb_kr").GetComponent<UILabel> ().text = CDataManager.m_LocalText["menu"];

        //#contents
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["status_en"], CDataManager.m_LocalText["status"]));
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["char_en"] + " "+CDataManager.m_LocalText["select_en"], CDataManager.m_LocalText["char"]+" "+CDataManager.m_LocalText["select"]));
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["rank_en"], CDataManager.m_LocalText["rank"]));
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["mission_en"], CDataManager.m_LocalText["mission"]));
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["achivements_en"], CDataManager.m_LocalText["achivements"]));
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["option_en"], CDataManager.m_LocalText["option"]));
        m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["floor_jumping_en"], CDataManager.m_LocalText["floor_jumping"]));
        m_MenuTextLists.Add (new MenuText (CDataManager.m_LocalText["save_en"], CDataManager.m_LocalText["save"]));

        // The table is told how many rows there are, and it fills each row through InitContentMenu
        // when the row is created or reused.
        m_table = tfPanel.FindChild ("UI_ScrollView/UI_Menu/Tb_Menu").gameObject.AddComponent<KSTableUtil> ();
        m_table.SetInit (InitContentMenu, m_MenuTextLists.Count);

        m_uiMissionReward = (UI_MissionReward)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.MissionReward);
        // Clear puts the panel at its hidden position and hides every sub-panel before the menu
        // GameObject is deactivated.
        Clear();
        gameObject.SetActive(false);
        // If missions were flagged for a daily reset, a sync request is sent to the server at
        // once.
        if( MissionManager.instance.m_bResetDailyMission)
        {
            NetworkManager.instance.networkSender.SendSyncDailyMissionsReq();
        }
    }

    void OnApplicationPause(bool _pause)
    {
    }

    /// <summary>
    /// Resets the static state tied to this instance, so that Instance, IsActive and MenuCamera
    /// don't refer to a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        m_Inst = null;
        IsShowing = false;
        MenuCamera = null;
    }
    void    CheckDaily()
    {
    }

    /// <summary>
    /// Returns the menu to its idle layout: no state, the panel out of view, the arrow unflipped,
    /// every row deselected and every created sub-panel hidden. It then recalculates the new-item
    /// marks. Show and Hide both go through here.
    /// </summary>
    public void Clear()
    {
        STATE = eSTATE.NONE;
        IsShowing = false;

        m_tfArrow.localScale = UnityEngine.Vector3.one;

        // The position is assigned directly rather than tweened, so Clear snaps the panel out of
        // view.
        m_tfPanel.localPosition = PANEL_START_POS;

        foreach (eSTATE state in m_uiMenuContents.Keys)
        {
            m_uiMenuContents [state].IsSelect = false;
        }
        if (m_uiMyCharacterInfo != null)            m_uiMyCharacterInfo.Hide ();
        if (m_uiCharacterSelect != null)            m_uiCharacterSelect.Hide ();
        if (m_uiRanking != null)                    m_uiRanking.Hide (true);
        if (m_uiMission != null)                    m_uiMission.Hide ();
        if (m_uiAchievement != null)                m_uiAchievement.Hide ();
        if (m_uiOption != null)                     m_uiOption.Hide ();
        if(m_uiJumpFloor != null)                   m_uiJumpFloor.Hide();
        // The mission reward popup is hidden only when it is actually active.
        if (m_uiMissionReward != null && m_uiMissionReward.gameObject.activeSelf)    m_uiMissionReward.Hide ();

        CheckNewMark ();
    }

    /// <summary>
    /// Toggles the in-game UI rather than the menu panel. The click is ignored when InGameManager
    /// refuses state access, or when the game is paused at timeScale 0, which is also the case
    /// while ShowIndicator is up. A delay counter and a realtime stamp are handed over together
    /// with the new visibility.
    /// </summary>
    private void    ClickButtonScreen ()
	{
		if( InGameManager.instance.CanAccessState() == false )
			return;
		if (UnityEngine.Time.timeScale == 0)
			return;
		InGameManager.instance.IsShowing = 
			!InGameManager.instance.IsShowing;
		InGameManager.instance.m_nDelayStart= 120;
		InGameManager.instance.m_fDelay = UnityEngine.Time.realtimeSinceStartup;//time delay 
		InGameManager.instance.SetActiveIngameUI(InGameManager.instance.IsShowing);
	}

    /// <summary>
    /// Uses the same guards as ClickButtonScreen. IsShowing is flipped before SetMenuPosition
    /// because that method reads it for the arrow direction. While character select is open, its
    /// camera view is set to the opposite of the panel's visibility.
    /// </summary>
    private void    ClickButtonShow ()
    {
        if( InGameManager.instance.CanAccessState() == false )
            return;
		if (UnityEngine.Time.timeScale == 0)
			return;
        IsShowing = !IsShowing;
        SetMenuPosition(IsShowing);

        if (STATE == eSTATE.CHARACTER_SELECT && m_uiCharacterSelect != null)
        {
            m_uiCharacterSelect.SetCameraView(!IsShowing);
        }
    }

    /// <summary>
    /// Tweens from the panel's current position rather than a fixed start, so reversing mid-slide
    /// continues from where the panel is. The arrow follows the static IsShowing, not bShow, so
    /// callers set IsShowing first: shown gives an x scale of -1, hidden gives 1.
    /// </summary>
    public void SetMenuPosition( bool bShow )
    {
        // #pannel
        if (bShow==false)
            PlayTweenPosition (m_tweenPosition, m_tfPanel.localPosition, PANEL_START_POS);
        else
            PlayTweenPosition (m_tweenPosition, m_tfPanel.localPosition, PANEL_END_POS);
        
        UnityEngine.Vector3    vLocalScale = UnityEngine.Vector3.one;
        if (!IsShowing)
            vLocalScale.x = 1;
        else
            vLocalScale.x *= -1.0f;
        
        m_tfArrow.localScale = vLocalScale;

    }

    /// <summary>
    /// Called by the table for each row, and the row index maps to a state by adding one, so index
    /// 2 gives RANKING. The component is added only the first time a GameObject is seen, and that
    /// is also the only time it is registered in m_uiMenuContents, so a reused row keeps its first
    /// registration. Even rows are white and odd rows gray. A row shows as selected when its state
    /// equals STATE. Indexes past the text list get no caption or handler.
    /// </summary>
    private void    InitContentMenu (UnityEngine.GameObject go, int nWrapIndex, int nRealIndex)
    {
        eSTATE  eState = (eSTATE)(nRealIndex + 1);
        UI_Menu_Contents  uiMenuContents;

        uiMenuContents  = go.GetComponent<UI_Menu_Contents> ();
        if (uiMenuContents == null)
        {
            uiMenuContents = go.AddComponent<UI_Menu_Contents> ();
            m_uiMenuContents.Add (eState, uiMenuContents);
        }

        if (nRealIndex < m_MenuTextLists.Count)
        {
            uiMenuContents.Set (STATE == eState, (nRealIndex % 2 == 0) ? UnityEngine.Color.white : UnityEngine.Color.gray, m_MenuTextLists [nRealIndex].en, m_MenuTextLists [nRealIndex].kr, delegate
                                {
                    // The click handler captures eState, ignores states outside NONE..MAX, and
                    // leaves the switching to SetState.
                    if (eState <= eSTATE.NONE || eState >= eSTATE.MAX)
                        return;

                    SetState (eState);
                });
        }
    }

    /// <summary>
    /// Hides the sub-panel for one state and deselects its row. NONE and SAVE have no panel, so
    /// only the row step and the last step apply to them. Whatever the state, the loaded character
    /// object in character select is released, so leaving any panel clears it.
    /// </summary>
    private void HideUIComponent (eSTATE _estate)
    {
        switch (_estate)
        {
        case eSTATE.CHARACTER_INFO:
            if (m_uiMyCharacterInfo != null)
                m_uiMyCharacterInfo.Hide();
            break;
        case eSTATE.CHARACTER_SELECT:
            if (m_uiCharacterSelect != null)
            {
                m_uiCharacterSelect.Hide();
            }
            break;
        
        case eSTATE.RANKING:
            if (m_uiRanking != null)
                m_uiRanking.Hide (false);
            break;
        
        case eSTATE.MISSION:
            if (m_uiMission != null)
                m_uiMission.Hide ();
            break;
        
        case eSTATE.ACHIEVEMENT:
            if (m_uiAchievement != null)
                m_uiAchievement.Hide ();
            break;

        case eSTATE.OPTION:
            if (m_uiOption != null)
                m_uiOption.Hide ();
            break;
        case eSTATE.JUMPFLOOR:
            if(m_uiJumpFloor != null)
                m_uiJumpFloor.Hide();
            break;
        }

        if (m_uiMenuContents.ContainsKey (_estate))
            m_uiMenuContents [_estate].IsSelect = false;
        if (m_uiCharacterSelect != null)
            m_uiCharacterSelect.RemoveLoadedCharObj ();
    }

    /// <summary>
    /// Clears the show-button icon and the mission and achievement row marks, then turns them back
    /// on from MissionManager. Daily or normal missions light the mission row, achievements light
    /// the achievement row, and either one lights the icon. The reset comes first so that marks go
    /// off once nothing is new.
    /// </summary>
    private void    CheckNewMark ()
    {
        m_goNewIcon.SetActive (false);
        
        if (m_uiMenuContents.ContainsKey (eSTATE.MISSION))
            m_uiMenuContents [eSTATE.MISSION].IsNew = false;
        if (m_uiMenuContents.ContainsKey (eSTATE.ACHIEVEMENT))
            m_uiMenuContents [eSTATE.ACHIEVEMENT].IsNew = false;
        
        
        if (MissionManager.instance.GetNewMark(eMISSION_TYPE.eDAILY) == true || MissionManager.instance.GetNewMark (eMISSION_TYPE.eNORMAL) == true)	
        {
            m_goNewIcon.SetActive (true);
            
            if (m_uiMenuContents.ContainsKey (eSTATE.MISSION))
                m_uiMenuContents [eSTATE.MISSION].IsNew = true;
        }
        
        if (MissionManager.instance.GetNewMark (eMISSION_TYPE.eACHIEVEMENT) == true)
        {
            m_goNewIcon.SetActive (true);
            
            if (m_uiMenuContents.ContainsKey (eSTATE.ACHIEVEMENT))
                m_uiMenuContents [eSTATE.ACHIEVEMENT].IsNew = true;
        }
    }

    /// <summary>
    /// The central switch for the menu. It does nothing when state access is refused or _estate is
    /// already open, so clicking the selected row again has no effect. Otherwise the current panel
    /// is hidden, and the new one is created if needed and shown with a callback that calls
    /// SetState(NONE). That call hides the panel through HideUIComponent(STATE) and leaves the menu
    /// idle. Passing NONE only closes the current panel.
    /// </summary>
    public void    SetState (eSTATE _estate)
    {
		if( InGameManager.instance.CanAccessState() == false )
			return;
        if (STATE == _estate)
            return;
        
        // Hiding runs before the new panel is shown, so at most one sub-panel is open at a time.
        HideUIComponent(STATE);
        
        switch (_estate)
        {
        case eSTATE.CHARACTER_INFO:
            if (m_uiMyCharacterInfo == null)
                m_uiMyCharacterInfo = (UI_MyCharacterInfo)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.MyCharacterInfo);
            m_uiMyCharacterInfo.Show(delegate(){ SetState(eSTATE.NONE); });
            break;
            
        case eSTATE.CHARACTER_SELECT:
			InGameManager.instance.SetSimpleCharacterInfo( InGameManager.eGAME_SAVE_STATE.NONE );
            if (m_uiCharacterSelect == null)
                m_uiCharacterSelect = (UI_CharacterSelect)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.CharacterSelect);
            m_uiCharacterSelect.Show (delegate() { SetState(eSTATE.NONE); });
            break;
        
        case eSTATE.RANKING:
            
            // The ranking panel is not shown here. SetRanking starts a request, and GetRankingList
            // shows the panel once the data returns; -1 is passed as the player's rank index.
            int myRankIndex = -1;
            Instance.SetRanking(myRankIndex);
            break;
        
        case eSTATE.MISSION:
             if (m_uiMission == null)
                 m_uiMission = (UI_Mission)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.Mission);
                m_uiMission.Show (delegate() { SetState(eSTATE.NONE); });
            break;
        
        case eSTATE.ACHIEVEMENT:
             if (m_uiAchievement == null)
                m_uiAchievement = (UI_Achievement)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.Achievement);
                m_uiAchievement.Show (delegate() { SetState(eSTATE.NONE); });
            break;

        case eSTATE.OPTION:
             if (m_uiOption == null)
                m_uiOption = (UI_Option)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.Option);
                m_uiOption.Show (delegate() { SetState(eSTATE.NONE); });
            break;
        case eSTATE.JUMPFLOOR:
            if(m_uiJumpFloor == null)
                m_uiJumpFloor = (UI_JumpFloor)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.JumpFloor);
                m_uiJumpFloor.Show(delegate(){SetState(eSTATE.NONE);});
            break;
        case eSTATE.SAVE:


                        // Two-button confirmation: the left button carries the cancel text and no
                        // action, the right button carries the OK text and runs ClickSave, and the
                        // title is empty.
                        PopupManager.instance.ShowPopupTwoButton ("데이타를 저장하시겠습니까? \n 기기변경시 사용됩니다."
                                                                                                          , CDataManager.m_LocalText["cancel"]//"취소"
                                                                                                          , CDataManager.m_LocalText["ok"] // "확인"
                                                                                                          , null
                                                                                                          , delegate() { ClickSave (); }
                                                                                                          ,string.Empty);
            break;
        	
        }
        // STATE is cleared and then set only for a real panel state, so after SAVE or NONE the
        // menu is idle and no row is highlighted.
        STATE = eSTATE.NONE;
        
        if (_estate > eSTATE.NONE && _estate < eSTATE.MAX && _estate != eSTATE.SAVE)
        {
            STATE = _estate;
            if (m_uiMenuContents.ContainsKey (_estate))
            {
                m_uiMenuContents [_estate].IsSelect = true;
            }
        }
    }


  
    /// <summary>
    /// Runs from the save confirmation. It closes that popup, pauses time through ShowIndicator,
    /// asks InGameManager to slow time and starts the upload coroutine, which hides the indicator
    /// when it finishes.
    /// </summary>
    public void ClickSave()
    {
        PopupManager.instance.PopupTwoButtonClose ();
        UnityEngine.Debug.LogError ("ClickSave()~~~");
        ShowIndicator ();
        InGameManager.instance.SlowTimeScale (true);
        StartCoroutine (SaveFileUpload ());
    }

    /// <summary>
    /// Serializes the local account, compresses it with deflate and posts it as a multipart form
    /// together with the account ID. Every branch ends at HideIndicator, and the OK button of each
    /// result popup calls SlowTimeScale(false).
    /// </summary>
    IEnumerator SaveFileUpload()
    {
        byte[]      bSaveData = LocalDBManager.instance.ClassToByteArray(LocalDBManager.instance.m_kAccount);
        UnityEngine.Debug.LogError("압축 전의 문자열 바이트: bSaveData.Length = " + bSaveData.Length);
        string userid = string.Empty;
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        
        if (UnityEngine.PlayerPrefs.HasKey("ID"))
        {
            userid = UnityEngine.PlayerPrefs.GetString("ID");
        }

        userid = LocalDBManager.instance.m_kAccount.GetID();
        
        byte[]      compressedByte = null;
        using (MemoryStream output = new MemoryStream())
        {
            // The DeflateStream is disposed by its own using block before output.ToArray is read,
            // because disposing is what writes the final compressed block. Reading the array
            // inside that block would give incomplete data.
            using (Unity.IO.Compression.DeflateStream deflate = new Unity.IO.Compression.DeflateStream(output, Unity.IO.Compression.CompressionMode.Compress))
            {
                deflate.Write(bSaveData, 0, bSaveData.Length);
            }
            compressedByte = output.ToArray();
            UnityEngine.Debug.LogError("Deflate 압축 알고리즘을 사용하여 압축한 문자열 바이트: compressedByte.Length = " + compressedByte.Length);
        }

        // The compressed bytes are sent as a file field under a fixed file name, next to the user
        // ID field.
        form.AddBinaryData("SaveData", compressedByte, "Account.n3f");
        form.AddField("UserID", userid);

        UnityEngine.WWW www = new UnityEngine.WWW("http://game-backend.example/Save.php", form);
        // Yielding the WWW suspends the coroutine until the request finishes or fails.
        yield return www;

        if (www.error == null)
        {
            if( www.text == "0")
            {
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["save_fail"],//"실패",
                                                         CDataManager.m_LocalText["ok"],//"확인",
                                                         delegate()
                                                         {
                                                            InGameManager.instance.SlowTimeScale (false);
                                                         },
                                                         false);
            }
            else
            {
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["save_complete"], CDataManager.m_LocalText["ok"],
                                                     delegate()
                                                     {
                                                        InGameManager.instance.SlowTimeScale (false);
                                                     },
                                                     false);
            }
            UnityEngine.Debug.LogError("SaveFileUpload www.text = " + www.text);
        }
        else
        {

            // The error text itself becomes the popup message.
            PopupManager.instance.ShowPopupOneButton(string.Empty + www.error, CDataManager.m_LocalText["ok"],
                                                     delegate()
                                                     {
                                                        InGameManager.instance.SlowTimeScale (false);
                                                     },
                                                     false);
            UnityEngine.Debug.LogError("SaveFileUpload www.error = " + www.error);
        }
        UI_Menu.HideIndicator();
    }


    /// <summary>
    /// Posts the user ID, nickname and best floor, then reads the JSON reply. "ranklist" is an
    /// array of objects with rank, name and floor; "myrank" and "count" are arrays whose first
    /// element holds the player's entry and the total count. The group ranker list is rebuilt and
    /// the player's rank and grade are stored on InGameManager before the ranking panel is shown
    /// and time scale is restored. On an error only a log line is written. The indicator is hidden
    /// in both cases.
    /// </summary>
    IEnumerator GetRankingList(int myRankIndex)
    {
        string userid = string.Empty;
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        if (UnityEngine.PlayerPrefs.HasKey("ID"))
        {
            userid = UnityEngine.PlayerPrefs.GetString("ID");
        }
        userid = LocalDBManager.instance.m_kAccount.GetID();
        form.AddField("UserID", userid);

        PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        form.AddField("NickName", pInfo.strName);
        form.AddField("MaxFloor", pInfo.m_MaxFloor);
        
        UnityEngine.WWW www = new UnityEngine.WWW("http://game-backend.example/Rank.php", form);
        yield return www;
        
        if (www.error == null)
        {
            UnityEngine.Debug.LogError("GetRankingList www.text = " + www.text);
            var jsonTuple = JSON.Parse(www.text);

            if (InGameManager.instance.m_CurGroupRankers != null)
            {
                InGameManager.instance.m_CurGroupRankers.Clear();
            }

            int RankCount = jsonTuple["ranklist"].Count;
            for (int i = 0 ; i < RankCount; ++i)
            {
                UnityEngine.Debug.Log("N[" + i + "][rank] = " + (string)jsonTuple["ranklist"][i]["rank"] + ",  N[" + i + "][name] = " + (string)jsonTuple["ranklist"][i]["name"] + ",  N[" + i + "][floor] = " + (string)jsonTuple["ranklist"][i]["floor"]);
                    InGameManager.instance.m_CurGroupRankers.Add(new RankerInfo()
                    {
                        rank = jsonTuple["ranklist"][i]["rank"].AsInt,
                        name = jsonTuple["ranklist"][i]["name"].Value,
                        floor = jsonTuple["ranklist"][i]["floor"].AsInt
                    });
            }

            // Element 0 of "myrank" and of "count" is read, so the reply is expected to carry both
            // as arrays with at least one entry.
            InGameManager.instance.m_MyRankers.name = (string)jsonTuple["myrank"][0]["name"];
            InGameManager.instance.m_MyRankers.rank = jsonTuple["myrank"][0]["rank"].AsInt;
            InGameManager.instance.m_MyRankers.floor = jsonTuple["myrank"][0]["floor"].AsInt;
            InGameManager.instance.m_MyRankers.total_rankers_count = jsonTuple["count"][0]["count"].AsInt;
            // The grade comes from the floor the server reports, not from the local MaxFloor that
            // was sent.
            SetMyGrade_Name_Number(InGameManager.instance.m_MyRankers.floor );
            SetMyRanking_Info(myRankIndex);
            m_uiRanking.Show(delegate(){SetState(eSTATE.NONE);});
            InGameManager.instance.SlowTimeScale (false);
        }
        else
        {
            UnityEngine.Debug.LogError("GetRankingList www.error = " + www.error);
        }
        UI_Menu.HideIndicator();
    }
    
    /// <summary>
    /// Maps a floor to a grade in which a lower grade_number means a higher grade. Above 9000 gives
    /// 0, Guardian, and 30 or below, including zero and negative floors, gives 26, Iron. Bands are
    /// tested from the top down and the first match wins. For example, 3200 fails every test above
    /// 3000 &lt; floor &lt;= 3500 and gets 7, Diamond 2.
    /// </summary>
    public void SetMyGrade_Name_Number(long _floor)
    {
        long grade_Number = -1;
        string grade_Name = string.Empty;
        if (_floor > 9000)
        {
            grade_Number = 0;
            grade_Name = "Guardian";
        }
        else if (_floor > 8000 && _floor <= 9000)
        {
            grade_Number = 1;
            grade_Name = "Challenger 1";
        }
        else if (_floor > 7000 && _floor <= 8000)
        {
            grade_Number = 2;
            grade_Name = "Challenger 2";
        }
        else if (_floor > 6000 && _floor <= 7000)
        {
            grade_Number = 3;
            grade_Name = "Challenger 3";
        }
        else if (_floor > 5000 && _floor <= 6000)
        {
            grade_Number = 4;
            grade_Name = "Challenger 4";
        }
        else if (_floor > 4000 && _floor <= 5000)
        {
            grade_Number = 5;
            grade_Name = "Challenger 5";
        }
        else if (_floor > 3500 && _floor <= 4000)
        {
            grade_Number = 6;
            grade_Name = "Diamond 1";
        }
        else if (_floor > 3000 && _floor <= 3500)
        {
            grade_Number = 7;
            grade_Name = "Diamond 2";
        }
        else if (_floor > 2500 && _floor <= 3000)
        {
            grade_Number = 8;
            grade_Name = "Diamond 3";
        }
        else if (_floor > 2000 && _floor <= 2500)
        {
            grade_Number = 9;
            grade_Name = "Diamond 4";
        }
        else if (_floor > 1750 && _floor <= 2000)
        {
            grade_Number = 10;
            grade_Name = "Diamond 5";
        }
        else if (_floor > 1500 && _floor <= 1750)
        {
            grade_Number = 11;
            grade_Name = "Gold 1";
        }
        else if (_floor > 1250 && _floor <= 1500)
        {
            grade_Number = 12;
            grade_Name = "Gold 2";
        }
        else if (_floor > 1000 && _floor <= 1250)
        {
            grade_Number = 13;
            grade_Name = "Gold 3";
        }
        else if (_floor > 750 && _floor <= 1000)
        {
            grade_Number = 14;
            grade_Name = "Gold 4";
        }
        else if (_floor > 500 && _floor <= 750)
        {
            grade_Number = 15;
            grade_Name = "Gold 5";
        }
        else if (_floor > 400 && _floor <= 500)
        {
            grade_Number = 16;
            grade_Name = "Silver 1";
        }
        else if (_floor > 350 && _floor <= 400)
        {
            grade_Number = 17;
            grade_Name = "Silver 2";
        }
        else if (_floor > 300 && _floor <= 350)
        {
            grade_Number = 18;
            grade_Name = "Silver 3";
        }
        else if (_floor > 250 && _floor <= 300)
        {
            grade_Number = 19;
            grade_Name = "Silver 4";
        }
        else if (_floor > 200 && _floor <= 250)
        {
            grade_Number = 20;
            grade_Name = "Silver 5";
        }
        else if (_floor > 150 && _floor <= 500)
        {
            // Floors from 201 to 500 are already taken by the Silver bands above, so this branch
            // is reached only for 151 through 200.
            grade_Number = 21;
            grade_Name = "Bronze 1";
        }
        else if (_floor > 120 && _floor <= 150)
        {
            grade_Number = 22;
            grade_Name = "Bronze 2";
        }
        else if (_floor > 90 && _floor <= 120)
        {
            grade_Number = 23;
            grade_Name = "Bronze 3";
        }
        else if (_floor > 60 && _floor <= 90)
        {
            grade_Number = 24;
            grade_Name = "Bronze 4";
        }
        else if (_floor > 30 && _floor <= 60)
        {
            grade_Number = 25;
            grade_Name = "Bronze 5";
        }
        else
        {
            grade_Number = 26;
            grade_Name = "Iron";
        }
        
        // The results are written into InGameManager.m_MyRankers instead of being returned.
        InGameManager.instance.m_MyRankers.grade_number = grade_Number;
        InGameManager.instance.m_MyRankers.grade_name = grade_Name;
    }
    /// <summary>
    /// Creates the ranking panel on first use, slows time and starts GetRankingList. The panel
    /// itself is shown later, from the coroutine.
    /// </summary>
    public void SetRanking(int myRankIndex)
    {
        if (m_uiRanking == null)
        {
            m_uiRanking = (UI_Ranking)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Ranking);
        }
        InGameManager.instance.SlowTimeScale (true);
        StartCoroutine(this.GetRankingList(myRankIndex));
    }

    private void SetMyRanking_Info(long myRankIndex)
    {
    }

    /// <summary>
    /// Shows the ranking panel straight from a given record, without a network request, and
    /// replaces InGameManager's own-ranker entry with it. The panel's callback returns the menu to
    /// NONE.
    /// </summary>
    public void showRanking(RankerInfo myInfo)
    {
            if (m_uiRanking == null)
            {
                m_uiRanking = (UI_Ranking)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Ranking);
            }
            InGameManager.instance.m_MyRankers = myInfo;
            m_uiRanking.Show(delegate(){SetState(eSTATE.NONE);});
    }
    /// <summary>
    /// Resets the layout before activating, so the menu always opens with the panel hidden and no
    /// sub-panel showing.
    /// </summary>
    public void Show()
    {
        Clear();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only resets the layout; the menu GameObject itself stays active.
    /// </summary>
    public void Hide()
    {
        Clear();
    }

    //#menu Camera
    public static UnityEngine.Camera MenuCamera { get; private set; }
    /// <summary>
    /// MenuCamera is set in Initialize and cleared in OnDestroy, so calling this outside that
    /// window throws NullReferenceException.
    /// </summary>
    public static void SetActiveMenuCamera(bool bActive)
    {
        MenuCamera.gameObject.SetActive(bActive);
    }
    //#static
    public static void   ChangeLayersRecursively(UnityEngine.Transform _obj, int _layer)
    {
        // Sets this object's layer, then recurses depth-first through each direct child that the
        // Transform enumerates, so the whole hierarchy ends up on one layer.
        _obj.gameObject.layer = _layer;
        foreach(UnityEngine.Transform child in _obj)
        {
            ChangeLayersRecursively(child, _layer);
        }
    }
    
    /// <summary>
    /// Formats seconds with localized unit words, and zero or less gives "0". From 24 hours on,
    /// only whole days are shown: 90000 s is 25 h, so the result is 1 followed by the day word.
    /// Under one hour, only minutes are shown, plus seconds when _isSec is set: 125 s gives 2
    /// minutes, or 2 minutes 5 seconds.
    /// </summary>
    public static string    SecToStrTime (long _t, bool _isSec = false)
    {
        if (_t <= 0)
        {

            return "0";
        }

        long    t = _t;
        long    hour = t / 3600;
        long    min = (t % 3600) / 60;
        long    sec = t % 60;

        // days are shown once 24 hours have passed
        if (hour >= 24)
        {
            return string.Format("{0}{1}", hour / 24, CDataManager.m_LocalText["day"]);//day
        }
        else if (hour <= 0)
        {
            if (_isSec)
                return string.Format("{0}{1} {2}{3}", min, CDataManager.m_LocalText["minute"], sec, CDataManager.m_LocalText["sec"]);
            else
                return string.Format("{0}{1}", min, CDataManager.m_LocalText["minute"]);
        }
        else
        {
            if (_isSec)
                return string.Format("{0}{1} {2}{3} {4}{5}", hour, CDataManager.m_LocalText["hour"],
                                                            min, CDataManager.m_LocalText["minute"],
                                                            sec, CDataManager.m_LocalText["sec"]);      // 8 hours 26 minutes 14 seconds
            else
                return string.Format("{0}{1} {2}{3}", hour, CDataManager.m_LocalText["hour"],
                                                            min, CDataManager.m_LocalText["minute"]);
        }
    }

    /// <summary>
    /// Gives clock-style text, and zero or less gives "0". Hours are not wrapped at 24, so 90000 s
    /// gives 25:00:00. 3725 s gives 01:02:05, 125 s gives 02:05, and 45 s gives 00:45.
    /// </summary>
    public static string    SecToStrTimeClock(long _t)
    {
        if (_t <= 0)
        {
            return "0";
        }
        
        long    t = _t;
        
        long    day = t / 3600 / 24;
        long    hour = t / 3600;
        long    min = (t % 3600) / 60;
        long    sec = t % 60;

            if (hour > 0)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
            }
            else if (hour <= 0 && min > 0)
            {
                return string.Format("{0:D2}:{1:D2}", min, sec);
            }
            else if (hour <= 0 && min <= 0)
            {
                return string.Format("00:{0:D2}", sec);
            }
        return sec.ToString();
    }

    /// <summary>
    /// Uses the same split with Korean unit suffixes. At 24 hours or more it shows days and the
    /// leftover hours, so 90000 s is 1 day 1 hour. Under that it shows hours and two-digit minutes,
    /// under an hour minutes and seconds, and under a minute only seconds.
    /// </summary>
    public static string    SecToStrDateTime(long _t)
    {
        if (_t <= 0)
        {
            return "0";
        }

        long    t = _t;

        long    hour = t / 3600;
        long    min = (t % 3600) / 60;
        long    sec = t % 60;

        if (hour > 0)
        {
            if (hour >= 24)
            {
                long day = hour / 24;
                long hour2 = hour % 24;
                return string.Format("{0}일{1}시간", day, hour2);
            }
            else
                return string.Format("{0}시간{1:D2}분", hour, min);
        }
        else if (hour <= 0 && min > 0)
        {
            return string.Format("{0:D2}분{1:D2}초", min, sec);
        }
        else if (hour <= 0 && min <= 0)
        {
            return string.Format("{0:D2}초", sec);
        }
        return sec.ToString();
    }

    // 만료일까지 남은 일, 시, 분 계산해서 string 형태로 return
    private static string GetRemainDate(long _timeTick)
    {
        string      str = string.Empty;
        
        // TimeSpan splits the seconds into components. 3700 s has Days 0, Hours 1 and Minutes 1,
        // so it takes the hours-minutes form. 93600 s has Days 1 and Hours 2, so it takes the
        // days-hours form.
        TimeSpan    span = TimeSpan.FromSeconds(_timeTick);

        if (span.Days < 1)
        {
            str = string.Format("{0}시간 {1}분", span.Hours, span.Minutes);
        }
        else
        {
            str = string.Format("{0}일 {1}시", span.Days, span.Hours);
        }
        
        return str;
    }
    
    /// <summary>
    /// One-entry caches holding the last input and its text for DisplayRemainTime and
    /// DisplayRemainTimeMinSec.
    /// </summary>
    private static long         m_PrevTime = 0;
    private static string       m_DispRemainTime = string.Empty;
    private static long         m_PrevTimeMinSec = 0;
    private static string       m_DispRemainTimeMinSec = string.Empty;
    /// <summary>
    /// Repeated calls with the same value skip the formatting. The cache is static and shared by
    /// all callers, so two callers that alternate different values recompute on every call. Zero or
    /// less returns "0" without touching the cache.
    /// </summary>
    public static string    DisplayRemainTime(long _timeTick)
    {
        if (_timeTick <= 0)
        {
            return "0";
        }

        if (m_PrevTime != _timeTick)
        {
            m_DispRemainTime = GetRemainDate(_timeTick);
            m_PrevTime = _timeTick;
        }
        return m_DispRemainTime;
    }

    // 남은 분, 초 계산해서 string 형태로 return
    private static string GetRemainDateMinSec(long _timeTick)
    {
        string str = string.Empty;

        // Only the Minutes and Seconds components are used, so whole hours drop out. 3725 s has
        // Minutes 2 and Seconds 5 and is shown as 02:05.
        TimeSpan span = TimeSpan.FromSeconds(_timeTick);
        string tick = string.Empty;

        // The seconds are formatted to two digits first and then inserted into the final pattern
        // as text.
        tick = String.Format("{0:00}", span.Seconds);

        if (span.Minutes < 1)
        {
            if(span.Seconds > 0)
            {
                str = string.Format("00:{0:00}", tick);
            }
            else
            {
                str = "00:00";
            }
        }
        else
        {
            str = string.Format("{0:00}:{1}", span.Minutes, tick);
        }
        
        return str;
    }

    // 분, 초 까지만 표현하는 함수.
    public static string DisplayRemainTimeMinSec(long _timeTick)
    {
        // Applies the same single-value cache as DisplayRemainTime to the minute-second format.
        if (_timeTick <= 0)
        {
            return "0";
        }

        if (m_PrevTimeMinSec != _timeTick)
        {
            m_DispRemainTimeMinSec = GetRemainDateMinSec(_timeTick);
            m_PrevTimeMinSec = _timeTick;
        }
        return m_DispRemainTimeMinSec;
    }

    //#tween
    public static void  PlayTweener (UITweener _tweener, EventDelegate.Callback _onFinish = null)
    {
        // A duration under 0.2 s is raised to 0.2 s and written back to the tweener, so the change
        // stays for later plays. The finish callback replaces any earlier one. ResetToBeginning
        // before PlayForward restarts the tween from its start even when it is mid-play.
        if (_tweener.duration < 0.2f)
        {
            _tweener.duration = 0.2f;
        }

        EventDelegate.Set (_tweener.onFinished, _onFinish);
        _tweener.ResetToBeginning ();
        _tweener.PlayForward ();
    }

    public static void PlayTweenAlpha( TweenAlpha _tweener, EventDelegate.Callback _onFinish = null)
    {
        PlayTweener (_tweener, _onFinish);
    }

    /// <summary>
    /// The overloads that take from and to set the endpoints and the duration, clamped to at least
    /// 0.2 s, before restarting. The overloads without them replay the tweener's existing settings
    /// through PlayTweener.
    /// </summary>
    public static void PlayTweenAlpha (TweenAlpha _tweener, float _from, float _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
    {
        if (_duration < 0.2f)
        {
            _duration = 0.2f;
        }

        EventDelegate.Set (_tweener.onFinished, _onFinish);
        _tweener.from = _from; 
        _tweener.to = _to; 
        _tweener.duration = _duration; 
        _tweener.ResetToBeginning ();
        _tweener.PlayForward ();
    }

    public static void PlayTweenPosition (TweenPosition _tweener, EventDelegate.Callback _onFinish = null)
    {
        PlayTweener (_tweener, _onFinish);
    }

    /// <summary>
    /// SetMenuPosition calls this with the panel's current position as from, which makes the slide
    /// continue from wherever it stopped.
    /// </summary>
    public static void PlayTweenPosition (TweenPosition _tweener, UnityEngine.Vector3 _from, UnityEngine.Vector3 _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
    {
        if (_duration < 0.2f)
        {
            _duration = 0.2f;
        }
        EventDelegate.Set (_tweener.onFinished, _onFinish);
        _tweener.from = _from; 
        _tweener.to = _to; 
        _tweener.duration = _duration; 
        _tweener.ResetToBeginning ();
        _tweener.PlayForward ();
    }

    public static void PlayTweenScale( TweenScale _tweener, EventDelegate.Callback _onFinish = null)
    {
        PlayTweener (_tweener, _onFinish);
    }
    
    public static void PlayTweenScale( TweenScale _tweener, UnityEngine.Vector3 _from, UnityEngine.Vector3 _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
    {
        if (_duration < 0.2f)
        {
            _duration = 0.2f;
        }
        EventDelegate.Set(_tweener.onFinished, _onFinish);
        _tweener.from = _from; 
        _tweener.to = _to; 
        _tweener.duration = _duration; 
        _tweener.ResetToBeginning ();
        _tweener.PlayForward ();
    }
    
    public static void PlayTweenRotation( TweenRotation _tweener, EventDelegate.Callback _onFinish = null)
    {
        PlayTweener (_tweener, _onFinish);
    }
    
    public static void PlayTweenRotation( TweenRotation _tweener, UnityEngine.Vector3 _from, UnityEngine.Vector3 _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
    {
        if (_duration < 0.2f)
        {
            _duration = 0.2f;
        }

        EventDelegate.Set(_tweener.onFinished, _onFinish);
        _tweener.from = _from; 
        _tweener.to = _to; 
        _tweener.duration = _duration; 
        _tweener.ResetToBeginning ();
        _tweener.PlayForward ();
    }


    // #Transform
    public static void SetPosX (UnityEngine.Transform _obj, float _x)
    {
        // Transform.localPosition returns a Vector3 copy, so x is changed on the copy and the
        // whole vector is written back.
        UnityEngine.Vector3    pos = _obj.localPosition;
        pos.x = _x;
        _obj.localPosition = pos;
    }

    
    /// <summary>
    /// One suffix for each power of 1000. Index 0 means no suffix, index 1 marks thousands, index 2
    /// millions, and so on; NumToUnitStr2 picks the index by how many times it divided by 1000.
    /// </summary>
    private static string[]    STR_UNITS = new string[]
    {
        string.Empty,
        "a",
        "b",
        "c",
        "d",
        "e",
        "f",
        "g",
        "h",
        "i",
        "j",
        "k",
        "l",
        "m",
        "o",
        "p",
        "q",
        "r",
        "s",
        "t",
        "u",
        "v",
        "x",
        "y",
        "z",
        "aa",
        "bb",
        "cc",
        "dd",
        "ee",
    };

    public static string    NumToUnitStr (int _num)
    {
        return NumToUnitStr ((double)_num);
    }

    /// <summary>
    /// A negative number is formatted by its magnitude and prefixed with a dash and a space.
    /// </summary>
    public static string    NumToUnitStr (double _num)
    {
        if (_num < 0)
            return string.Format ("{0}{1}", "- ", NumToUnitStr2(_num * (-1)));

        return NumToUnitStr2 (_num);
    }


    /// <summary>
    /// Going through the float's string form gives the double its short decimal value, so 0.1f
    /// becomes 0.1 rather than the 0.100000001... that a direct widening would give.
    /// </summary>
    public static string    NumToUnitStr (float _num)
    {
        string str = _num.ToString();
        double dNum = double.Parse(str);


        return NumToUnitStr(dNum);
    }

    /// <summary>
    /// Divides the value by 1000 until it is under 1000, then keeps three or four characters and
    /// adds the matching suffix. A value under 1000 is cast to uint and printed whole, so 999.9
    /// prints 999.
    /// </summary>
    public static string    NumToUnitStr2(double _num)
    {
        string      scaledText = string.Empty;

        double      dNum = 0;
        double      dDotNum = 0;
        int         nIdx = 0;
        int         nPos = 0;
        uint        uNum = 0;
        bool        bMinus = false;
        string      strNum = string.Empty;

        if (_num < 0)
        {
            bMinus = true;
            _num = _num * (-1);
        }
        // 1000 미만에는 그냥 출력.
        if (_num < 1000)
        {
            uNum = (uint)_num;
            return uNum.ToString();
        }

        dNum = _num / 1000;
        dDotNum = _num % 1000;
        nIdx = 1;

        while (true)
        {
            // Worked examples. 1500 gives 1.5, with the point at index 1 and length 3, so a 0 is
            // padded to make 1.50a. 12345 gives 12.345, which is cut to four characters, 12.3a.
            // 123456 gives 123.456 with the point at index 3 and is cut to 123a. 2,000,000 needs a
            // second division, gives 2 with no point, and is padded to 2.00b.
            if (dNum < 1000)
            {
                scaledText = dNum.ToString();
                nPos = scaledText.IndexOf(".");

                if (nPos == -1)
                {
                    if (scaledText.Length == 1)
                    {
                        strNum = string.Format("{0}{1}{2}", scaledText, ".00", STR_UNITS[nIdx]);
                    }
                    else if (scaledText.Length == 2)
                    {
                        strNum = string.Format("{0}{1}{2}", scaledText, ".0", STR_UNITS[nIdx]);
                    }
                    else
                    {
                        strNum = string.Format("{0}{1}", scaledText, STR_UNITS[nIdx]);
                    }
                }
                else
                {
                    if (nPos >= 3)
                    {
                        strNum = string.Format("{0}{1}", scaledText.Substring(0, 3), STR_UNITS[nIdx]);
                    }
                    else if (scaledText.Length >= 4)
                    {
                        strNum = string.Format("{0}{1}", scaledText.Substring(0, 4), STR_UNITS[nIdx]);
                    }
                    else
                    {
                        strNum = string.Format("{0}{1}{2}", scaledText, "0", STR_UNITS[nIdx]);
                    }
                }
                break;
            }
            dNum = dNum / 1000;
            dDotNum = dDotNum % 1000;
            // Each further division moves one suffix up. A value big enough to need an index past
            // the end of STR_UNITS throws IndexOutOfRangeException.
            ++nIdx;
        }

        if (bMinus == true)
        {
            return string.Format("{0}{1}", "- ", strNum);
        }
        else
        {
            return strNum;
        }
    }

    /// <summary>
    /// Maps a potion kind to its numeric id: 1 heal, 2 attack, 3 game speed, 4 auto skill. Any
    /// other kind gives 0. GetRewardSpriteName has icons only for ids 1 to 3.
    /// </summary>
    public static uint  GetPotionID(PotionData.ePOTION_KIND _kind)
    {
        if (_kind == PotionData.ePOTION_KIND.HEAL)
        {
            return 1;
        }
        else if (_kind == PotionData.ePOTION_KIND.ATTACK)
        {
            return 2;
        }
        else if (_kind == PotionData.ePOTION_KIND.GAME_SPEED)
        {
            return 3;
        }
        else if (_kind == PotionData.ePOTION_KIND.AUTO_SKILL)
        {
            return 4;
        }
        
        return 0;
    }
    
    /// <summary>
    /// The ad variants of gold, coin and cash are credited exactly like the plain drops, and coin
    /// goes through the eAP reward type. Drop types not listed here add nothing.
    /// </summary>
    public static void  AddGoods (eDROP_TYPE _type, double _amount)
    {
        switch (_type)
        {
        case eDROP_TYPE.GOLD:
        case eDROP_TYPE.GOLD_AD:
            AddRewards (eMISSION_REWARD_TYPE.eGOLD,  0, _amount);
            break;
        case eDROP_TYPE.COIN:
        case eDROP_TYPE.COIN_AD:
            AddRewards (eMISSION_REWARD_TYPE.eAP,  0, _amount);
            break;
        case eDROP_TYPE.CASH:
        case eDROP_TYPE.CASH_AD:
            AddRewards (eMISSION_REWARD_TYPE.eCASH,  0, _amount);
            break;
        case eDROP_TYPE.POTION_HEAL:
            AddRewards (eMISSION_REWARD_TYPE.ePOTION,  GetPotionID(PotionData.ePOTION_KIND.HEAL), _amount);
            break;
        case eDROP_TYPE.POTION_ATTACK:
            AddRewards (eMISSION_REWARD_TYPE.ePOTION,   GetPotionID(PotionData.ePOTION_KIND.ATTACK), _amount);
            break;
        case eDROP_TYPE.POTION_GAME_SPD:
            AddRewards (eMISSION_REWARD_TYPE.ePOTION,   GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED), _amount);
            break;
        }
    }
    
    /// <summary>
    /// Item and gacha rewards are accepted but do nothing here. For potions, _index is the potion
    /// id and the amount is truncated to uint, so 2.9 adds 2.
    /// </summary>
    public static void  AddRewards (eMISSION_REWARD_TYPE _type, uint _index, double _amount)
    {
        switch (_type)
        {
        case eMISSION_REWARD_TYPE.eGOLD:
            UserManager.instance.SetGoods(RewardType.GOLD, _amount);
            break;
        case eMISSION_REWARD_TYPE.eAP:
            UserManager.instance.SetGoods(RewardType.COIN, _amount);
            break;
        case eMISSION_REWARD_TYPE.eCASH:
            UserManager.instance.SetGoods(RewardType.CASH, _amount);
            break;
        case eMISSION_REWARD_TYPE.eITEM:
            break;
        case eMISSION_REWARD_TYPE.eGACHA:
            break;
        case eMISSION_REWARD_TYPE.ePOTION:
            PlayerManager.instance.AddPotion((int)_index, (uint)_amount);
            break;
        }
    }

    /// <summary>
    /// PvP reward types that are not listed fall back to gold.
    /// </summary>
    public static eMISSION_REWARD_TYPE GetMissionRewardType (ePVP_REWARD_TYPE _type)
    {
        switch (_type)
        {
        case ePVP_REWARD_TYPE.eCASH:
            return eMISSION_REWARD_TYPE.eCASH;
        case ePVP_REWARD_TYPE.eGOLD:
            return eMISSION_REWARD_TYPE.eGOLD;
        case ePVP_REWARD_TYPE.eGACHA:
            return eMISSION_REWARD_TYPE.eGACHA;
        case ePVP_REWARD_TYPE.eITEM:
            return eMISSION_REWARD_TYPE.eITEM;
        }

        return eMISSION_REWARD_TYPE.eGOLD;
    }
    
    /// <summary>
    /// Potion names are read with the dictionary indexer, which throws KeyNotFoundException for an
    /// id with no potion data. Item, gacha and unknown types give an empty string.
    /// </summary>
    public static string    GetGoodsName(eMISSION_REWARD_TYPE _reward_Type, uint _reward_idx)
    {
        switch (_reward_Type)
        {
        case eMISSION_REWARD_TYPE.eGOLD:
            return UserManager.instance.GetGoodsName(RewardType.GOLD);		// gold
        case eMISSION_REWARD_TYPE.eAP:
            return UserManager.instance.GetGoodsName(RewardType.COIN);		// coin
        case eMISSION_REWARD_TYPE.eCASH:
            return UserManager.instance.GetGoodsName(RewardType.CASH);		// cash
        case eMISSION_REWARD_TYPE.eITEM:
            break;
        case eMISSION_REWARD_TYPE.eGACHA:
            break;
        case eMISSION_REWARD_TYPE.ePOTION:
            return CDataManager.m_PotionDataDic[_reward_idx].PotionNameId;
        }

        return string.Empty;
    }
    
    /// <summary>
    /// Anything without its own icon, including items and potion ids other than 1 to 3, ends at the
    /// generic icon name.
    /// </summary>
    public static string    GetRewardSpriteName(eMISSION_REWARD_TYPE _reward_Type, uint _reward_idx = 0)
    {
        switch (_reward_Type)
        {
        case eMISSION_REWARD_TYPE.eGOLD:
            return "icon_gold";
        case eMISSION_REWARD_TYPE.eAP:
            return "icon_coin";
        case eMISSION_REWARD_TYPE.eCASH:
            return "icon_cash";
        case eMISSION_REWARD_TYPE.eGACHA:
            return "chest_icon";

        case eMISSION_REWARD_TYPE.eITEMGACHA:
            return "tab_pkg_icon";

        case eMISSION_REWARD_TYPE.eITEM:
            break;

        case eMISSION_REWARD_TYPE.ePOTION:
            switch (_reward_idx)
            {
            case 1:
                return "potion_hp";
            case 2:
                return "potion_power";
            case 3:
                return "potion_speed";
            }
            break;

        }
        
        return "icon_etc";
    }
    
    
    public static PlayerInfo GetCurrPlayerInfo()
    {
        return PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
    }

// Potion
    public static PotionData    GetPotionData(uint _code)
    {
        // Looks up master potion data by code and returns null for an unknown code.
        if (CDataManager.m_PotionDataDic.ContainsKey(_code))
            return CDataManager.m_PotionDataDic[_code];

        return null;
    }
    
    public static Dictionary<int, PotionData>    GetUserPotionData ()
    {
        // When the player has no potion dictionary, a new empty one is returned. It is not stored
        // on the player info, so entries the callers below add to it are not kept there.
        Dictionary<int, PotionData> potionDic = GetCurrPlayerInfo().myPotionDic;
        
        if (potionDic == null)
        {
            potionDic = new Dictionary<int, PotionData>();
        }
        
        return potionDic;
    }

    /// <summary>
    /// Returns the player's entry for a potion code merged with master data. A missing entry is
    /// filled with the master object itself. An existing entry is replaced by the master object
    /// after its count, start time and elapsed time are copied across. PotionData is a reference
    /// type, so the returned object is the one held in CDataManager.m_PotionDataDic, and these
    /// writes land in the master table as well.
    /// </summary>
    public static PotionData    GetUserPotionData(int _code)
    {
        Dictionary<int, PotionData> dic = GetUserPotionData();
        
        if (!dic.ContainsKey(_code))
        {
            // An unknown code is stored as a null entry, which GetUserPotionRemainTime then treats
            // as having no cooldown.
            dic.Add(_code, GetPotionData((uint)_code));
        }
        else
        {
            PotionData inven = dic[_code];
            PotionData pd = GetPotionData((uint)_code);
            
            pd.PotionCount = inven.PotionCount;
            pd.StartTime = inven.StartTime;
            pd.ElapsedTime = inven.ElapsedTime;

            dic[_code] = pd;
        }

        return dic[_code];
    }

    /// <summary>
    /// Inserts or replaces the entry and then saves all potions through LocalDBManager, so every
    /// call writes to local storage.
    /// </summary>
    public static void  SetUserPotionData(int _code, PotionData _data)
    {
        Dictionary<int, PotionData> dic = GetUserPotionData();
        
        if (!dic.ContainsKey(_code))
        {
            dic.Add(_code, _data);
        }
        else
        {
            dic[_code] = _data;
        }
        
        LocalDBManager.instance.PutPotionLocalDB();
    }

    /// <summary>
    /// Returns the seconds left on a potion's cooldown, or 0 when the potion is usable or unknown.
    /// StartTime is in ticks and is compared with CurrTime. For example, a 60-second cooldown
    /// started 45 s ago returns 15. Once the cooldown has passed, the start time is cleared and
    /// saved, so this read also writes local storage.
    /// </summary>
    public static long  GetUserPotionRemainTime(int _code)
    {
        long    curTime = CurrTime;
        PotionData   data = GetUserPotionData(_code);
        
        if (data != null)
        {
            long    coolTime = (long)data.PotionCoolTime;
            if (data.StartTime > 0)							// 물약 사용했는데
            {
                long    nDelta = TicksToSec(curTime - data.StartTime);
                if (nDelta < coolTime)	// 아직 사용할 수 없는가.
                {
                    return coolTime - nDelta;
                }
                else													// 사용할 수 있는가. 값 초기화.
                {
                    data.StartTime = 0;
                    SetUserPotionData(_code, data);
                }
            }
        }
        
        return 0;
    }
    
    // Shop
    static ShopData GetShopData(uint _code)
    {
        // Searches the shop table linearly by Index and returns null when no entry matches.
        for (int i = 0; i < CDataManager.ShopDatas.Count; i++)
        {
            if (CDataManager.ShopDatas[i].Index == _code)
            {
                return CDataManager.ShopDatas[i];
            }
        }

        return null;
    }

    static    Dictionary<int, ShopData> GetUserShopData ()
    {
        // As with potions, a missing purchase dictionary yields a new empty one that is not
        // attached to the player info.
        Dictionary<int, ShopData> dic = GetCurrPlayerInfo().myShopPurchaseDic;
        
        if (dic == null)
        {
            dic = new Dictionary<int, ShopData>();
        }
        
        return dic;
    }

    public static List<ShopData>    GetUserShopData(ShopData.eNITEM_TYPE _type)
    {
        // Collects the purchased entries of one item type and skips null entries.
        List<ShopData> ret = new List<ShopData>();
        
        Dictionary<int, ShopData> dic = GetUserShopData();
        foreach (KeyValuePair<int, ShopData> pair in dic)
        {
            ShopData    data = pair.Value;
            
            if (data != null && _type == data.ItemType)
            {
                ret.Add(data);
            }
        }

        return ret;
    }
    
    /// <summary>
    /// Returns the master shop entry for a code, refreshed with the player's level and start time,
    /// and stores that master object back as the player's entry. When the player has a server
    /// purchase time for the item, that time replaces the start time after conversion with
    /// ServerTimeToTicks. An exception while copying the level is logged and swallowed.
    /// </summary>
    public static ShopData  GetUserShopData(int _code)
    {
        Dictionary<int, ShopData> dic = GetUserShopData();
        
        if (!dic.ContainsKey(_code))
        {
            dic.Add(_code, GetShopData((uint)_code));
        }

        // 일단 레벨과 시작 time은 바뀌므로 신경쓴다.
        ShopData inven = dic[_code];
        ShopData sd = GetShopData((uint)_code);
        try
        {
            sd.Level = inven.Level;
        }
        catch (Exception)
        {
            UnityEngine.Debug.Log("1");
        }
        sd.StartTime = inven.StartTime;
        {
            PlayerInfo playerinfo = GetCurrPlayerInfo ();
            if (playerinfo.purchasedShopInfoDic != null && playerinfo.purchasedShopInfoDic.ContainsKey ((int)inven.Index))
                sd.StartTime = ServerTimeToTicks (playerinfo.purchasedShopInfoDic [(int)inven.Index]);
        }
        
        dic[_code] = sd;

        return dic[_code];
    }

    /// <summary>
    /// Inserts or replaces the entry, then saves all shop data locally, so each call writes
    /// storage.
    /// </summary>
    public static void  SetUserShopData(int _code, ShopData _data)
    {
        Dictionary<int, ShopData> dic = GetUserShopData();
        
        if (!dic.ContainsKey(_code))
        {
            dic.Add(_code, _data);
        }
        else
        {
            dic[_code] = _data;
        }

        // Save
        LocalDBManager.instance.PutMyShopLocalDB();
    }

    public static long  TicksToSec(long _ticks)
    {
        // ticks 는 100 나노초
        TimeSpan    ts = new TimeSpan(_ticks);
        // TotalSeconds is truncated by the cast: 25,000,000 ticks is 2.5 s and returns 2.
        return (long)ts.TotalSeconds;
    }

    // Tick 으로 Potion Remaintime 가져오기
    // 하나라도 시작됐으면 true (UI_CURRENCY)
    public static bool  GetShopDataCoolTimeInfo(ShopData.eNITEM_TYPE _type, out long _remain, out long _cool)
    {
        // Scans the player's shop entries of one type whose potion cooldown is running, measuring
        // time in DateTime.Now ticks rather than CurrTime. Both outs start at 0 and are
        // overwritten by each entry that is still cooling, so when there are several, the last one
        // visited wins. Returns true only when some entry left both outs positive.
        _remain = 0;
        _cool = 0;

        List<ShopData> userShopData = GetUserShopData(_type);
        
        for (int i = 0; i < userShopData.Count; ++i)
        {
            ShopData    data = userShopData[i];

            if (_type == data.ItemType)
            {
                if (data.StartTime > 0)
                {
                    PotionData pdata = GetPotionData(data.ItemValue);		// item.itemValue = Potion.code
                    if (pdata != null)
                    {
                        long    curTick = System.DateTime.Now.Ticks;
                        long    coolTime = (long)pdata.PotionCoolTime;
                        // A start time in the future is treated as just started: the full cooldown
                        // is reported and the start is reset to now. For example, with a cooldown
                        // of 300 s, a start 100 s ago gives remain 200 and cool 300, while a start
                        // 400 s ago clears the start and saves it.
                        if (data.StartTime <= curTick)
                        {
                            long    nDelta = TicksToSec(curTick - data.StartTime);
                            if (nDelta < coolTime)	// 아직 사용할 수 없는가.
                            {
                                _remain = coolTime - nDelta;
                                _cool = coolTime;
                            }
                            else					// 값 초기화.
                            {
                                data.StartTime = 0;
                                SetUserShopData((int)data.Index, data);
                            }
                        }
                        else
                        {
                            _remain = coolTime;
                            _cool = coolTime;
                            data.StartTime  = curTick;
                            SetUserShopData((int)data.Index, data);
                        }
                    }
                }
            }
        }

        if (_remain > 0 && _cool > 0)
        {
            return true;
        }

        return false;
    }

    // 광고 사용이 가능한 상태인지 체크한다.
    public static bool CheckEnoughAdsView()
    {
        // Asks the ads manager whether another ad may be viewed. When it may not, an OK popup is
        // shown and false is returned, so callers can stop at once.
        if (false == SOLVITIX.AdsMgr.Instance.IsEnableViewAds)
        {
            // 보는 광고의 회수가 n번을 넘었음. 광고못보게 막기.
            ShowPopupOK(CDataManager.m_LocalText["not_enough_ads"]);
            return false;
        }
        return true;
    }

    // SpellBook 효과값을 가져온다.
    public static float GetUserSpellBookEffValue(ShopData.eSTAT_TYPE _stat_type)
    {
        // Sums the effect of every owned stat item that has the requested stat type, passing each
        // item's level through the matching SpellBookLvUpFactorData function. Stat types without a
        // branch here add nothing. With no matching items the result is 0.
        float effectValue = 0;
        
        List<ShopData> statItems = GetUserShopData(ShopData.eNITEM_TYPE.STAT_ITEM);
        for (int i = 0; i < statItems.Count; i++)
        {
            if (statItems[i].StatType == _stat_type)
            {
                if (_stat_type == ShopData.eSTAT_TYPE.ATTACK_VALUE)
                    effectValue += (SpellBookLvUpFactorData.GetAttackRatio((int)statItems[i].Level, false));
                else if (_stat_type == ShopData.eSTAT_TYPE.DEFENSE_VALUE)
                    effectValue += (SpellBookLvUpFactorData.GetDefenseRatio(statItems[i].Level, false));
                else if (_stat_type == ShopData.eSTAT_TYPE.RATE_GAINGOLD)
                    effectValue += (SpellBookLvUpFactorData.GetGoldBonus(statItems[i].Level, false));
                else if (_stat_type == ShopData.eSTAT_TYPE.RATE_GAINCOIN)
                    effectValue += (SpellBookLvUpFactorData.GetMedalBonus(statItems[i].Level, false));
                else if (_stat_type == ShopData.eSTAT_TYPE.HP_VALUE)
                    effectValue += (SpellBookLvUpFactorData.GetHPRatio(statItems[i].Level, false));
            }
        }
        
        return effectValue;
    }



    // 하루지남 체크
    public static bool IsOverDay(long _tick1, long _tick2)
    {
        //룰: tick1이 작아야 하며 일 단위가 달라야 TRUE
        UnityEngine.Debug.Log ("called IsOverDay() tick1 = " + _tick1 + "/ tick2 = " + _tick2);
        // Compares calendar parts, not elapsed time, so one minute across midnight returns true
        // while most of a day within the same date returns false. Year, month and day are each
        // tested only with greater-than, so a later year or month returns true even when its day
        // number is lower. If _tick1 is not earlier than _tick2, the result is always false.
        if (_tick1 < _tick2)
        {
            DateTime date1 = new DateTime(_tick1);
            DateTime date2 = new DateTime(_tick2);

            UnityEngine.Debug.Log("date1 = " + date1.Day + "/ date2 = " + date2.Day);

            if (date2.Year > date1.Year)
                return true;
            if (date2.Month > date1.Month)
                return true;
            if (date2.Day > date1.Day)
                return true;
        }

        return false;
    }

    // 장비 강화비용 최대값. 부족시 안내 용도.
    public static double GetEquipUpgradePriceMax()
    {
        // Walks the equipment slots from HELMET to EARRING inclusive by their numeric enum values
        // and returns the highest level-up price among equipped items, or 0 when there are none.
        // The dictionary indexer throws KeyNotFoundException if a slot in that range has no key,
        // while a key that holds a null item is skipped.
        PlayerInfo playerinfo = GetCurrPlayerInfo();
        int start = (int)ItemData.eITEM_SUB_KIND.HELMET;
        int end = (int)ItemData.eITEM_SUB_KIND.EARRING;
        double max = 0;
        double price = 0;
        for(int i=start; i<=end; ++i)
        {
            ItemData item = playerinfo.curEquipItems.m_dicItems[(ItemData.eITEM_SUB_KIND)i];
            if (item != null)
            {

                price = InGameItemManager.instance.GetLevelUpPrice(item);
                if (price > max)
                    max = price;
            }
        }
        return max;
    }

    // 충분한 재화인지 체크.
    public static bool  IsEnoughGoods(ShopData.eNCOST_TYPE _cost_type, long _cost)
    {
        // Cash is checked against UserManager, and gold and coin against the player info. On a
        // shortage a localized OK popup is shown and false is returned. Other cost types always
        // pass.
        PlayerInfo  info = GetCurrPlayerInfo();

        if (_cost_type == ShopData.eNCOST_TYPE.CASH && UserManager.instance.cash < _cost)
        {
            ShowPopupOK(CDataManager.m_LocalText["not_enough_gem"]);
            return false;
        }
        else if (_cost_type == ShopData.eNCOST_TYPE.GOLD && info.gold < _cost)
        {
            ShowPopupOK(CDataManager.m_LocalText["not_enough_gold"]);
            return false;
        }
        else if (_cost_type == ShopData.eNCOST_TYPE.COIN && info.coin < _cost)
        {
            ShowPopupOK(CDataManager.m_LocalText["not_enough_coin"]);
            return false;
        }

        return true;
    }

    // 충분한 재화인지 확인 후 부족하면 상점창 출력 여부 선택.
    public static bool  IsLackhCheckGoods(ShopData.eNCOST_TYPE _cost_type, long _cost)
    {
        // Runs the same checks as IsEnoughGoods, except that the OK button on a cash shortage
        // opens the shop on its cash tab through GotoShop.
        PlayerInfo info = GetCurrPlayerInfo();

        if (_cost_type == ShopData.eNCOST_TYPE.CASH && UserManager.instance.cash < _cost)
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"]
                                                          , CDataManager.m_LocalText["ok"]
                                                          , () =>
                                                     {
                                                         GotoShop(UI_Shop.eSTATE.CASH);
                                                     }
                                                          , false);

            return false;
        }
        else if (_cost_type == ShopData.eNCOST_TYPE.GOLD && info.gold < _cost)
        {
            ShowPopupOK(CDataManager.m_LocalText["not_enough_gold"]);
            return false;
        }
        else if (_cost_type == ShopData.eNCOST_TYPE.COIN && info.coin < _cost)
        {
            ShowPopupOK(CDataManager.m_LocalText["not_enough_coin"]);
            return false;
        }

        return true;
    }
    
    //#GotoShop
    public static void GotoShop(UI_Shop.eSTATE state)
    {
        //상점으로 가는 들어가는 경로는
        //캐릭터 선택시 : m_GameSaveState != eGAME_SAVE_STATE.NONE
        //상단재화, 샵버튼도 눌러서 넘어올수 있음. //m_GameSaveState == eGAME_SAVE_STATE.NONE
		//항상 인게임 입장경로는 캐릭터 선택창, 언제든 마지막으로 선택한 캐릭터로 입장시.
        InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;//지워선 안됨.다른 코드가 이동해서 들어갔는데 예기치못한 저장발생.
        // If the shop is closed, an open inventory is closed first, the shop is shown on the
        // requested tab and time is slowed. If the shop is already open, only the tab changes.
        // bFromDeath is cleared on both paths.
        if(!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
			if (InGameManager.instance.m_uiInven.GetActiveInventory()) {
				InGameManager.instance.m_uiInven.SetActiveInventory (false);
			}
            InGameManager.instance.m_uiShop.Show(state);			// 광고 상점 추가
			InGameManager.instance.SlowTimeScale (true);
        }
        else
        {
            InGameManager.instance.m_uiShop.SetState(state);
        }
		InGameManager.instance.m_uiShop.bFromDeath = false;
    }

    
    // 팝업총괄
    public static void  ShowPopupOK(string _msg, System.Action _callback = null)
    {
        // _callback may be null; the lambda checks it, so the popup always receives a non-null
        // action.
        PopupManager.instance.ShowPopupOneButton(_msg, CDataManager.m_LocalText["ok"], () =>
                                                 {
                                                     if (_callback != null)
                                                         _callback();
                                                 }, true);
    }

    public static void  ShowPopupTwoButton(string _title, string _msg, string _btLeft, string _btRight, System.Action _clickLeft = null, System.Action _clickRight = null)
    {
        // Reorders the arguments for PopupManager, which takes the message first and the title
        // last. Null click actions are allowed for the same reason as in ShowPopupOK.
        PopupManager.instance.ShowPopupTwoButton(_msg, _btLeft, _btRight, () =>
                                                 {
                                                     if (_clickLeft != null)
                                                         _clickLeft();
                                                 }, () =>
                                                 {
                                                     if (_clickRight != null)
                                                         _clickRight();
                                                 }, _title);
    }

    /// <summary>
    /// Holds the last non-zero time scale that ShowIndicator saw before pausing.
    /// </summary>
    public static float m_fPrevTimeScale = 1;
    /// <summary>
    /// Pauses the game at timeScale 0 and shows the loading indicator. The previous scale is stored
    /// only when it is above 0, so a second call while already paused keeps the earlier value
    /// instead of 0. The indicator is created only if none exists, so nested calls share one.
    /// </summary>
    public static void ShowIndicator()
    {
        if( UnityEngine.Time.timeScale > 0.0f )
            m_fPrevTimeScale = UnityEngine.Time.timeScale;
        UnityEngine.Time.timeScale = 0.0f;
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) == null)
        {
            UI_Indicator indicator = (UI_Indicator)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
            indicator.Show();
        }
    }   
       
    /// <summary>
    /// Deletes the indicator if one exists and does nothing otherwise. Time.timeScale is left as it
    /// is.
    /// </summary>
    public static void HideIndicator()
    {
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) == null)
        {
            return;
        }
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
    }

	/// <summary>
	/// Static entry point for other code. It does nothing before the menu exists, refreshes
	/// whichever of the mission or achievement panels is open, and recalculates the new marks
	/// either way.
	/// </summary>
	public static void	RefreshMissionAchievement()
	{
		if (m_Inst == null)	return;

		if(m_Inst.STATE == eSTATE.MISSION && m_Inst.m_uiMission != null)
		{
			m_Inst.m_uiMission.RefreshContents();
		}
		else if (m_Inst.STATE == eSTATE.ACHIEVEMENT && m_Inst.m_uiAchievement != null)
		{
			m_Inst.m_uiAchievement.RefreshContents();
		}
		
		m_Inst.CheckNewMark();
	}

    //#spellbook 스펠북
    // 처음 접속시 클릭했을 때 가격이 가장 낮은것을 기본으로 띄운다
    public static long GetUserShopDataPriceMinStatItem()
    {
        // Returns the lowest current cost among owned stat items via UI_Shop.GetShopDataCost, or 0
        // when the player owns none. Costs of 500, 300 and 800 give 300.
        List<ShopData> statItems = GetUserShopData(ShopData.eNITEM_TYPE.STAT_ITEM);
        long minPrice = 0;
        if (statItems != null)
        {
            if (statItems.Count > 0)
            {
                long tmpPrice = UI_Shop.GetShopDataCost(statItems[0]);
                minPrice = tmpPrice;
                for (int i=1; i < statItems.Count; ++i)
                {
                    tmpPrice = UI_Shop.GetShopDataCost(statItems[i]);
                    if (tmpPrice < minPrice)
                        minPrice = tmpPrice;
                }
            }
        }

        return minPrice;
    }

    /// <summary>
    /// Turns Unix seconds into local-time ticks. The epoch DateTime has Kind Unspecified, which
    /// ToLocalTime treats as UTC, so the result is shifted by the device's offset from UTC. 0 gives
    /// the epoch in local time, and 86400 gives one day later.
    /// </summary>
    public static long ServerTimeToTicks(long _t)
    {
        DateTime date; 
        DateTime unixDate = new DateTime (1970, 1, 1);
        date = unixDate.AddSeconds (_t);
        return date.ToLocalTime ().Ticks;
    }
}
