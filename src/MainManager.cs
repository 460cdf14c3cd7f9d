/*
 * Acts as the persistent root object of the game. On Awake it starts platform services, picks the
 * flow manager for the serialized starting flow, builds an ordered list of system managers and
 * loads saved options. Each frame it drives that flow manager, every listed manager and the potion
 * cooldown timer. Options are held both in public fields and in PlayerPrefs, and SaveOptionData
 * and LoadOptionData keep the two in step. The back key walks a fixed priority chain of open
 * popups and panels. A tick timestamp stored on pause is later turned by CheckDoingSimulation into
 * simulated kills and gold for the time the app was away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using LitJson;
using UnityEngine;
using ObteVex;
using syraVex;
using SelreTix;
using SOLVITIX;
using com.sleepingpanda.lowenergymode;

/// <summary>
/// Single scene-surviving manager found through the lazy instance property; every other part of
/// this class reads and writes PlayerPrefs keys that must stay stable across app versions, or saved
/// settings are silently lost.
/// </summary>
public sealed class MainManager : KSMono
{
    /// <summary>
    /// PlayerPrefs key for the low energy toggle, used by LoadOption, SaveOptionData and
    /// LoadOptionData alike.
    /// </summary>
    const string m_strLowEnergyMode = "LowEnergyMode";
	const string DAILY_ENCHANT_DUNGEON_SELECTED_LEVEL = "DailyEnchantDungeonSelectedLevel";
	/// <summary>
	/// Persisted dungeon level choice that reads as 0 when nothing has been saved yet, so callers
	/// must treat 0 as "no selection stored".
	/// </summary>
	public int DailyEnchantDungeonSelectedLevel
	{
		get
		{
			// Explicit default kept in step with the HasKey check; when the key is absent, the
			// getter returns this 0 without touching PlayerPrefs.
			int result = 0;
			bool ret = PlayerPrefs.HasKey(DAILY_ENCHANT_DUNGEON_SELECTED_LEVEL);
			if ( ret) {
				result = PlayerPrefs.GetInt(DAILY_ENCHANT_DUNGEON_SELECTED_LEVEL);
			}
			return result;
		}

		set {
			PlayerPrefs.SetInt(DAILY_ENCHANT_DUNGEON_SELECTED_LEVEL, value);
		}
	}
    #region static
    /// <summary>
    /// Minimum background absence in minutes before offline rewards are simulated; compared against
    /// TimeSpan.TotalMinutes in both CheckConditionForSumulate and CheckDoingSimulation.
    /// </summary>
    const int SIMULATION_START_MIN = 10;
    private static MainManager m_Instance;
    /// <summary>
    /// Lazily resolves the scene object on first access and caches it; it returns null if no
    /// MainManager exists, and Destroy clears the cache so the next access searches again.
    /// </summary>
    public static MainManager instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType( typeof( MainManager ) ) as MainManager;
            }


            return m_Instance;
        }
    }
    #endregion static

    #region flow
    /// <summary>
    /// Flow manager chosen by InitFlow from m_eCurrentFlow; Update calls its Process before any
    /// system manager runs.
    /// </summary>
    private ObteVex.IxbeTra m_FlowManager;
    /// <summary>
    /// Ordered list of system managers; Update processes and OnDisable destroys them in insertion
    /// order, so adding a manager earlier or later changes when it runs each frame.
    /// </summary>
    private List<ObteVex.IxbeTra> m_SystemManagers;
    [SerializeField]
    private eMAIN_FLOW m_ePrevFlow;
    [SerializeField]
    private eMAIN_FLOW m_eCurrentFlow;

    public eMAIN_FLOW prevFlow
    {
        get { return m_ePrevFlow; }
        set { m_ePrevFlow = value; }
    }

    public eMAIN_FLOW currentFlow
    {
        get { return m_eCurrentFlow; }
        set { m_eCurrentFlow = value; }
    }

    public IxbeTra flowManager
    {
        get { return m_FlowManager; }
        set { m_FlowManager = value; }
    }
    #endregion flow  
    
    #region Option
    public float m_FxVolume; // 이펙트 볼륨
    public eTOGGLESTATE m_FxMuteState; // 이펙트 상태
    public float m_MusicVolume; // 뮤직 볼륨
    public eTOGGLESTATE m_MusicMuteState; // 뮤직 상태
    public float m_AutoHpPer; // auto HP 퍼센트
    public eTOGGLESTATE m_ScreenSleepState; // screen state
	public eTOGGLESTATE m_VibratioinState;// vibration진동
    public eTOGGLESTATE m_NoticeState; // 이벤트 알림
    public eTOGGLESTATE m_NightTimeState; // 이벤트 야간 알림
    public eTOGGLESTATE m_InviteRaidState; // 레이드 파티 초대알림
    public eTOGGLESTATE m_NotiTicketState; // 입장권 알림
	public eTOGGLESTATE m_CameraShakingState;
    public eTOGGLESTATE m_eLowEnergyMode;
    /// <summary>
    /// Created at the end of Awake and ticked from Update; it is never replaced afterwards.
    /// </summary>
    private PotionCoolDownTimer m_kPotionCoolDownTimer;
    public int m_PvpSpeed;
    public eTOGGLESTATE m_HpPotionState;
    public eTOGGLESTATE m_AttackPotionState;
    public eTOGGLESTATE m_SpeedPotionState;

    public PotionCoolDownTimer PotionCoolDownTimer
    {
        get { return m_kPotionCoolDownTimer; }
    }
    #endregion

    #region State
    /// <summary>
    /// Cleared in Awake and by InitSimulationInfo together with m_bSimReward.
    /// </summary>
    public bool m_bCheckSimul;
    public bool m_bSimReward;
    /// <summary>
    /// Accumulated simulated gold; CheckDoingSimulation adds to it with +=, so it relies on
    /// InitSimulationInfo to zero it between runs.
    /// </summary>
    public double m_SimReward;
    /// <summary>
    /// Accumulated simulated kill count, reset alongside m_SimReward.
    /// </summary>
    public int m_SimKillCount;
    public eLOGIN_TYPE m_LastLogInType;
    private bool IsKeyPause;
    /// <summary>
    /// Shared counter for checkQuitApp; it is never reset here, so a second start continues from
    /// the current value.
    /// </summary>
    public int appQuitWaitTime;
    /// <summary>
    /// Full elapsed background time from the last CheckDoingSimulation, before the seven-day cap
    /// that applies only to the reward loop.
    /// </summary>
    public TimeSpan m_SimulTime;
    public bool m_bGotoTitle;

    /// <summary>
    /// The strings below are PlayerPrefs key names; renaming one makes LoadOption treat that option
    /// as never saved and reset it to its default.
    /// </summary>
    private string m_MusicVolDataName = "MusicVolume";
    private string m_MusicMuteDataName = "MusicMute";
    private string m_FxVolDataName = "FxVolume";
    private string m_FxMuteDataName = "FxMute";
    private string m_AutoHpDataName = "AutoHp";
    private string m_ScreenSleepDataName = "ScreenSleep";
    private string m_VibrationDataName = "Vibration";
    private string m_NoticeDataName = "Notice";
    private string m_NotiNightTimeDataName = "NotiNightTime";
    private string m_InviteRaidDataName = "InviteRaid";
    private string m_NotiTicketDataName = "NotiTicket";
    public string m_CameraShakingDataName = "CameraShaking";
    private string m_PvpSpeedDataName = "PvpSpeed";
    private string m_HpPotionDataName = "HpPotion";
    private string m_AttackPotionDataName = "AttackPotion";
    private string m_SpeedPotionDataName = "SpeedPotion";
    /// <summary>
    /// Prefix of the background-time key; the player's jobType is appended, so each job keeps its
    /// own timestamp.
    /// </summary>
    public string m_BgTimeKey = "BgTime_";
    #endregion State

    #region Flow
    /// <summary>
    /// Initialization order matters: m_SystemManagers must exist before InitManagers appends to it,
    /// and managers are registered before LoadOption writes options that have side effects such as
    /// screen sleep and push settings.
    /// </summary>
    public void Awake()
    {
        CGPGS.Instance.Init();
        AdsMgr.Instance.Init();
        // Caps rendering at 30 frames per second for the whole app.
        Application.targetFrameRate = 30;
        IAPMgr.Instance.Init();
        TapjoyMgr.Instance.Init();

        DRARIRANativeUtil.Instance.SetHideSystemUI(true);
        // Keeps this object, and with it the manager list, alive across scene loads.
        DontDestroyOnLoad( this.gameObject );
        
        // m_eCurrentFlow must be one of the four flows InitFlow maps, because
        // m_FlowManager.Initialize below is called unconditionally.
        InitFlow();

        m_SystemManagers = new List<IxbeTra>();
        m_SystemManagers.Add( NetworkManager.instance );
        m_SystemManagers.Add( ChatNetworkManager.instance );
        // Chat, then asset bundles, are initialized right after being listed, so the resource
        // loader hook below can bind to an asset bundle manager that is already set up.
        ChatNetworkManager.instance.Initialize();
        m_SystemManagers.Add( LoadingManager.instance );
        m_SystemManagers.Add( AssetBundleManager.instance );
        AssetBundleManager.instance.Initialize();
        // Routes KSResource's external loads through the asset bundle manager's lookup method.
        KSResource.g_ExternResourceLoader = new KSResource.ExternResourceLoader( AssetBundleManager.instance.Tmp_GetObjectInAssetbundle );
        m_SystemManagers.Add( CinemaSceneManager.instance );

        // Adds the data, map, player, scene and other managers after the network, loading, bundle
        // and cinema managers, which fixes their order in each Update pass.
        InitManagers();

        m_FlowManager.Initialize();

        // Sets two global shader vectors that every shader reading _SpotRadPowDelta or
        // _SpotPosition sees.
        Shader.SetGlobalVector("_SpotRadPowDelta", new Vector4(7.6f, 0.31f, 4.0f, 1.0f));
        Shader.SetGlobalVector("_SpotPosition", new Vector4(512.0f, 512.0f, 512.0f, 0.0f));

        // Restores every option from PlayerPrefs and applies the audio volumes and the low energy
        // mode.
        LoadOption();
        
        m_bCheckSimul = false;
        m_bSimReward = false;

        m_LastLogInType = eLOGIN_TYPE.NONE;

        // Loads the DsDataTable data once at startup, before the potion timer is created.
        DsDataTable.Load();

        m_kPotionCoolDownTimer = new PotionCoolDownTimer();
        m_kPotionCoolDownTimer.Initialize();
    }

    /// <summary>
    /// Each frame runs the flow manager first, then every system manager in list order, then the
    /// potion timer, and finally handles the back, Home and Menu keys.
    /// </summary>
    private void Update()
    {
        if( m_FlowManager != null )
            m_FlowManager.Process();
        if( m_SystemManagers != null )
        {
            for( int i = 0; i < m_SystemManagers.Count; ++i )
            {
                m_SystemManagers[i].Process();
            }
            // Ticked inside the list null check, so the timer only advances after Awake has built
            // the list.
            m_kPotionCoolDownTimer.Update();
        }

        #region KEY_PAUSE

        // The back key closes only the first open element in a fixed priority order: global popups
        // first, then the exit prompt on the title screen, then in-game panels, and finally the
        // exit prompt when nothing else is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On the logo screen the back key is ignored.
            if( currentFlow != eMAIN_FLOW.eLOGO )
            {
                if (PopupManager.instance.m_PopupOneButton != null && PopupManager.instance.m_PopupOneButton.gameObject.activeSelf)
                {
                    PopupManager.instance.PopupOneButtonClose();
                    return;
                }
                else if (PopupManager.instance.m_PopupTwoButton != null && PopupManager.instance.m_PopupTwoButton.gameObject.activeSelf)
                {
                    // While InGameManager reports m_bRisenPopup, back acts as a press of the left
                    // button instead of simply closing the two-button popup.
                    if (InGameManager.instance.m_bRisenPopup)
                        PopupManager.instance.m_PopupTwoButton.ClickLeft();
                    else
                        PopupManager.instance.PopupTwoButtonClose();
                    return;
                }
                else if (PopupManager.instance.m_PopupTwoButton_Sec != null && PopupManager.instance.m_PopupTwoButton_Sec.gameObject.activeSelf)
                {
                    PopupManager.instance.PopupTwoButtonClose();
                    return;
                }
                else if( currentFlow == eMAIN_FLOW.eTITLE )
                {
                    // On the title screen back always asks for exit confirmation; only the confirm
                    // callback calls ApplicationExit.
                    UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"], CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, () =>
                                               {
                                                    MainManager.instance.ApplicationExit();
                                               });
                }
                else
                {
                    // The gold shop popup has top priority in game; when it is hidden, the rest of
                    // the chain is skipped because it sits in the else branch.
                    if (InGameManager.instance.m_uiGoldShopPopup != null && InGameManager.instance.m_uiGoldShopPopup.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiGoldShopPopup.Hide();
                    }
                    else
                    {
                        // Shop, rebirth and summon return right after closing, so nothing below
                        // runs on that press.
                        if (InGameManager.instance.m_uiShop != null && InGameManager.instance.m_uiShop.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiShop.Hide();
                            return;
                        }
                        else if (InGameManager.instance.m_uiRebirth != null && InGameManager.instance.m_uiRebirth.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiRebirth.ClickClose();
                            return;
                        }
                        else if (InGameManager.instance.m_uiSummon != null && InGameManager.instance.m_uiSummon.gameObject.activeSelf)
                        {
                            // The summon panel is closed by hiding its detail info, and the rest
                            // of the in-game UI is hidden as well.
                            InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false, UI_SummonInfo.eOPTION.DETAILINFO, false);
                            InGameManager.instance.SetHideUI(true);
                            return;
                        }
                        else if (InGameManager.instance.m_uiPvpRanking != null && InGameManager.instance.m_uiPvpRanking.gameObject.activeSelf)
                        {
                            // This branch does not return and the next if is a separate statement,
                            // so the same press continues into the chain below.
                            InGameManager.instance.m_uiPvpRanking.SetActivePvpRanking(false);
                        }
                        // Closing mail also hides the UI and calls SlowTimeScale(false) before the
                        // mail component is deleted.
                        if (SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Mail ) != null && SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Mail ).gameObject.activeSelf)
                        {
                            InGameManager.instance.SetHideUI(true);
                            InGameManager.instance.SlowTimeScale(false);
                            SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Mail );
                        }
                        else if (InGameManager.instance.m_uiDungeonsLobby != null && InGameManager.instance.m_uiDungeonsLobby.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiDungeonsLobby.SetActive( false );
                        }
                        else if (InGameManager.instance.m_uiSkill != null && InGameManager.instance.m_uiSkill.gameObject.activeSelf)
                        {
                            // An open skill equip popup is closed before the skill panel itself.
                            if (InGameManager.instance.m_uiSkill.m_EquipPopup != null)
                            {
                                InGameManager.instance.m_uiSkill.CloseEquipPopup();
                            }
                            else
                            {
                                InGameManager.instance.m_uiSkill.SkillCloseButton();
                            }
                        }                   
                        else if (SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Mail ) != null && SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Mail ).gameObject.activeSelf)
                        {
                            InGameManager.instance.SetHideUI(true);
                            SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Mail );
                        }
                        else if (InGameManager.instance.m_uiDungeonsLobby != null && InGameManager.instance.m_uiDungeonsLobby.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiDungeonsLobby.SetActive( false );
                        }

                        else if( InGameManager.instance.m_uiInven != null && InGameManager.instance.m_uiInven.gameObject.activeSelf )
                        {
                            // Inventory closes inside-out: the jewel change popup, then an active
                            // socket change, then the item popup, and only with no item popup the
                            // inventory itself.
                            if (InGameManager.instance.m_uiInven.m_ItemPopup != null)
                            {
                                if (SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.ChangeJewelPopup ) != null)
                                {
                                    SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.ChangeJewelPopup );
                                }
                                else if( InGameManager.instance.m_uiInven.m_ChangeItemSocket != null )
                                {
                                    // A socket view that exists but is inactive falls back to
                                    // closing the item popup.
                                    if( InGameManager.instance.m_uiInven.m_ChangeItemSocket.GetActiveChangeItemSocket() )
                                        InGameManager.instance.m_uiInven.m_ChangeItemSocket.SetActiveChangeItemSocket( false );
                                    else
                                        InGameManager.instance.m_uiInven.CloseItemPopup();
                                }
                                else
                                {
                                    InGameManager.instance.m_uiInven.CloseItemPopup();
                                }
                            }
                            else
                                InGameManager.instance.m_uiInven.ClickInvenClose();
                        }
                        else if (InGameManager.instance.m_uiFreeGiftPopup != null && InGameManager.instance.m_uiFreeGiftPopup.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiFreeGiftPopup.ClickCancel();
                        }
                        else if (InGameManager.instance.m_uiFreePotionPopup != null && InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiFreePotionPopup.Hide();
                        }
                        else if (InGameManager.instance.m_uiPurchasePopup != null && InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiPurchasePopup.Hide();
                        }
                        else if (InGameManager.instance.m_uiGotoMarket != null && InGameManager.instance.m_uiGotoMarket.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiGotoMarket.ClickClose();
                        }
                        else if (InGameManager.instance.m_uiPvpLobby != null && InGameManager.instance.m_uiPvpLobby.gameObject.activeSelf)
                        {
                            InGameManager.instance.m_uiPvpLobby.SetActive(false);
                        }
                        else
                        {
                            // Reached only when none of the panels above is open.
                            UI_Menu uiComponent = (SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Menu ) as UI_Menu);
                            // The quit prompt only appears when no menu page is open (state NONE), or when
                            // no menu component exists. Any other menu state ignores the press.
                            if ( uiComponent == null || (uiComponent != null && uiComponent.STATE == UI_Menu.eSTATE.NONE))
                            {
                                UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"], CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, () => 
                                                           {
                                                                MainManager.instance.ApplicationExit();
                                                           });
                            }
                        }
                    }
                }
            }                
        }
        else if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu))
        {
            // Home or Menu only sets IsKeyPause; no popup is touched.
            IsKeyPause = true;
        }
        #endregion KEY_PAUSE
    }
    #endregion Flow

    /// <summary>
    /// Calls Destroy on every registered system manager in list order whenever this object is
    /// disabled.
    /// </summary>
    private void OnDisable()
    {
        if( m_SystemManagers != null )
        {
            for( int i = 0; i < m_SystemManagers.Count; ++i )
            {
                m_SystemManagers[i].Destroy();
            }
        }
    }

    /// <summary>
    /// Maps the serialized flow to the matching singleton flow manager; any other value leaves
    /// m_FlowManager unchanged.
    /// </summary>
    private void InitFlow()
    {
        switch( m_eCurrentFlow )
        {
            case eMAIN_FLOW.eLOGO:
            {
                m_FlowManager = LogoManager.instance;
            }
            break;

            case eMAIN_FLOW.eTITLE:
            {
                m_FlowManager = TitleManager.instance;
            }   
            break;

            case eMAIN_FLOW.eCONTENTS:
            {   
                m_FlowManager = MyLobbyManager.instance;
            }   
            break;

            case eMAIN_FLOW.eINGAME:
            {
                m_FlowManager = InGameManager.instance;
            }
            break;
        }
    }

	/// <summary>
	/// Saves the background timestamp first so the next launch can simulate offline time, then
	/// replaces any pending notification with id 1 before quitting.
	/// </summary>
	public void ApplicationExit()
	{
		SaveBackTime();
		// 알림시간 설정, 12시간 후.
		DRARIRANativeUtil.Instance.CancelScheduleLocalNotification(1);
		// The delay is 60*60*12 = 43200, counted in seconds.
		DRARIRANativeUtil.Instance.ScheduleLocalNotification(1, "icon", "던전시대", "당신이 쉬는 동안 몬스터를 잡고 획득한 골드를 확인하세요.", -1, 0, 60 * 60 * 12, false);
    
		Application.Quit();
	}
	
	/// <summary>
	/// Starts the countdown coroutine; each call starts another coroutine that shares
	/// appQuitWaitTime.
	/// </summary>
	public void StartCheckQuitApp()
	{
		StartCoroutine(checkQuitApp());
	}
	
	/// <summary>
	/// Runs once per real-time second, so it ignores Time.timeScale. Starting from 0, the counter
	/// is 1 to 4 on the first four passes (t=0 to 3 s), and the fifth pass at about 4 s sees 5 and
	/// quits.
	/// </summary>
	private IEnumerator checkQuitApp()
	{
		while (true)
		{
			appQuitWaitTime++;
			
			// Refreshes the maintenance popup's quit message on every tick.
			InGameManager.instance.m_uiMainTenancePopup.SetQuitMsg();
			
			if (appQuitWaitTime > 4)
			{
				Application.Quit();
			}
			yield return new WaitForSecondsRealtime(1.0f);
		}
	}
	
	/// <summary>
	/// For each option, a missing key writes the default through SaveOptionData, which also sets
	/// the field; an existing key loads into the field. Volumes default to 1.0, auto HP to 0.5, PVP
	/// speed to 1, and toggles to PLAYABLE.
	/// </summary>
	private void LoadOption()
	{
		#region bg Volume
		if (PlayerPrefs.HasKey( m_MusicVolDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_BG_VOL, 1.0f);
		}
		else
		{
			m_MusicVolume = LoadOptionData( eOPTIONVALUE.OP_BG_VOL);
		}
		#endregion Bg Volume
        
		#region music Mute
		if (PlayerPrefs.HasKey( m_MusicMuteDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_BG_MUTE, (float)(eTOGGLESTATE.PLAYABLE));
		}
		else
		{
			m_MusicMuteState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_BG_MUTE);
		}

		// The music category is silenced only for NOTUSE; any other stored state is normalized to
		// PLAYABLE and saved back.
		if (m_MusicMuteState == eTOGGLESTATE.NOTUSE)
		{
			AudioController.SetCategoryVolume("01_Music", 0.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("01_Music", m_MusicVolume);
			m_MusicMuteState = eTOGGLESTATE.PLAYABLE;
			SaveOptionData( eOPTIONVALUE.OP_BG_MUTE, (float)(m_MusicMuteState));
		}
		#endregion bg Mute

		#region fx Volume
		if (PlayerPrefs.HasKey( m_FxVolDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_FX_VOL, 1.0f);
		}
		else
		{
			m_FxVolume = LoadOptionData( eOPTIONVALUE.OP_FX_VOL);
		}
		#endregion fx Volume

		#region fx Mute
		if (PlayerPrefs.HasKey( m_FxMuteDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_FX_MUTE, (float)(eTOGGLESTATE.PLAYABLE));
		}
		else
		{
			m_FxMuteState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_FX_MUTE);
		}

		// The effect category uses the same rule, but an unexpected stored state is left as it is
		// rather than rewritten.
		if (m_FxMuteState == eTOGGLESTATE.NOTUSE)
		{
			AudioController.SetCategoryVolume("05_Effect", 0.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("05_Effect", m_FxVolume);
		}
		#endregion fxMute

		#region Auto Hp   
		if (PlayerPrefs.HasKey( m_AutoHpDataName ) == false)
		{
			// The field is set before saving, but SaveOptionData assigns it again, so both paths
			// end with the field at 0.5.
			m_AutoHpPer = 0.5f;
			SaveOptionData( eOPTIONVALUE.OP_HP_VOL, m_AutoHpPer);
		}
		else
		{
			m_AutoHpPer = LoadOptionData( eOPTIONVALUE.OP_HP_VOL);
		}
		#endregion Auto Hp

		#region Screen Sleep
		if (PlayerPrefs.HasKey( m_ScreenSleepDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_SCREENSLEEP, (float)(eTOGGLESTATE.PLAYABLE));
		}
		else
		{
			// LoadOptionData also applies the screen sleep timeout for this option.
			m_ScreenSleepState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_SCREENSLEEP);
		}
		#endregion
        
		#region m_VibrationDataName
		if (PlayerPrefs.HasKey( m_VibrationDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_VIBRATION, (float)(eTOGGLESTATE.PLAYABLE));
		}
		else
		{
			m_VibratioinState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_VIBRATION);
		}
		#endregion
		
		#region m_NoticeDataName
		if (PlayerPrefs.HasKey( m_NoticeDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_NOTICE, (float)(eTOGGLESTATE.PLAYABLE));
		}
		else
		{
			m_NoticeState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_NOTICE);
		}
		#endregion
        
        #region NightTimeDataName
        if (PlayerPrefs.HasKey( m_NotiNightTimeDataName ) == false)
        {
            SaveOptionData( eOPTIONVALUE.OP_NOTICE_NIGHT_TIME, (float)(eTOGGLESTATE.PLAYABLE));
        }
        else
        {
            m_NightTimeState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_NOTICE_NIGHT_TIME);
        }
        #endregion
        
        #region m_InviteRaidDataName
        if (PlayerPrefs.HasKey( m_InviteRaidDataName ) == false)
        {
            SaveOptionData( eOPTIONVALUE.OP_INVITE_RAID, (float)(eTOGGLESTATE.PLAYABLE));
        }
        else
        {
            m_InviteRaidState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_INVITE_RAID);
        }
        #endregion
        
        #region m_NotiTicketDataName
        if (PlayerPrefs.HasKey( m_NotiTicketDataName ) == false)
        {
            SaveOptionData( eOPTIONVALUE.OP_NOTICE_TICKET, (float)(eTOGGLESTATE.PLAYABLE));
        }
        else
        {
            m_NotiTicketState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_NOTICE_TICKET);
        }
        #endregion
        #region m_CameraShakingDataName
		if (PlayerPrefs.HasKey( m_CameraShakingDataName ) == false)
		{
			SaveOptionData( eOPTIONVALUE.OP_CAMERASHAKING, (float)(eTOGGLESTATE.PLAYABLE));
		}
		else
		{
			m_CameraShakingState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_CAMERASHAKING);
		}
		#endregion

        #region LowEnergyMode
        // A first run switches low energy mode on, matching the PLAYABLE default that is saved.
        LowEnergyMode lowEnergyMode = LowEnergyMode.Instance;
        if (PlayerPrefs.HasKey(m_strLowEnergyMode) == false)
        {
            SaveOptionData(eOPTIONVALUE.OP_LOWENERGY_MODE, (float)(eTOGGLESTATE.PLAYABLE));
            lowEnergyMode.Switch(ELowEnergyMode.ON);
        }
        else
        {
            m_eLowEnergyMode = (eTOGGLESTATE)LoadOptionData(eOPTIONVALUE.OP_LOWENERGY_MODE);
            // Only PLAYABLE and NOTUSE change the mode; any other stored value leaves
            // LowEnergyMode as it is.
            switch (m_eLowEnergyMode)
            {
                case eTOGGLESTATE.PLAYABLE: lowEnergyMode.Switch(ELowEnergyMode.ON); break;
                case eTOGGLESTATE.NOTUSE: lowEnergyMode.Switch(ELowEnergyMode.OFF); break;
            }
        }
        #endregion
        #region PVP속도 설정
        if (PlayerPrefs.HasKey( m_PvpSpeedDataName ) == false)
        {
            // The int literal 1 converts to float 1.0 for SaveOptionData and is stored back as int
            // 1.
            SaveOptionData( eOPTIONVALUE.OP_PVPSPEED, (1));//PVP기본배속
        }
        else
        {
            m_PvpSpeed = (int)LoadOptionData( eOPTIONVALUE.OP_PVPSPEED);
        }
        #endregion

        #region 자동포션 선택
        if (PlayerPrefs.HasKey(m_HpPotionDataName) == false)
        {
            SaveOptionData(eOPTIONVALUE.OP_HPPOTION, (float)(eTOGGLESTATE.PLAYABLE));
        }
        else
        {
            m_HpPotionState = (eTOGGLESTATE)LoadOptionData(eOPTIONVALUE.OP_HPPOTION);
        }
        if (PlayerPrefs.HasKey(m_AttackPotionDataName) == false)
        {
            SaveOptionData(eOPTIONVALUE.OP_ATTACKPOTION, (float)(eTOGGLESTATE.PLAYABLE));
        }
        else
        {
            m_AttackPotionState = (eTOGGLESTATE)LoadOptionData(eOPTIONVALUE.OP_ATTACKPOTION);
        }
        if (PlayerPrefs.HasKey(m_SpeedPotionDataName) == false)
        {
            SaveOptionData(eOPTIONVALUE.OP_SPEEDPOTION, (float)(eTOGGLESTATE.PLAYABLE));
        }
        else
        {
            m_SpeedPotionState = (eTOGGLESTATE)LoadOptionData(eOPTIONVALUE.OP_SPEEDPOTION);
        }
        #endregion
    }
    
    #region manager init
    /// <summary>
    /// Registers the remaining system managers in their Update order, with several Initialize calls
    /// between the Add calls; CDataManager.Init runs first, before any of them.
    /// </summary>
    public void InitManagers()
    {
        CDataManager.Init();
    	m_SystemManagers.Add( VersionManager.instance );
        m_SystemManagers.Add( MapManager.instance );
        m_SystemManagers.Add( SkillDataManager.instance );
        m_SystemManagers.Add( UtilManager.instance );
        m_SystemManagers.Add( PlayerManager.instance );
		m_SystemManagers.Add( SceneManager.instance );

        // PlayerManager is initialized before UserManager, and both after PlayerManager has been
        // registered.
        PlayerManager.instance.Initialize();
        UserManager.instance.Initialize();

        m_SystemManagers.Add( MissionManager.instance );
        MissionManager.instance.Initialize();
        m_SystemManagers.Add( NpcManager.instance );
        // NpcManager starts in eNONE status rather than through an Initialize call.
        NpcManager.instance.npcMgrStatus = NpcManager.eSTATUS.eNONE;

        m_SystemManagers.Add( SpawnDataManager.instance );
        SpawnDataManager.instance.Initialize();
        m_SystemManagers.Add( EventTriggerManager.instance );

        // PreloadComponent is initialized before it is listed, unlike the managers above it.
        PreloadComponent.instance.Initialize();
        m_SystemManagers.Add( PreloadComponent.instance );

        // Jewel info is set last, after all data managers exist.
        ItemManager.instance.SetJewelInfo();
    }
    #endregion manager init

    #region userOption Setting
    /// <summary>
    /// Updates the in-memory field and its PlayerPrefs key in one step; volumes and auto HP are
    /// stored as floats, while toggles and PVP speed are cast and stored as ints, so 2.7 would be
    /// stored as 2. Unknown types do nothing.
    /// </summary>
    public void SaveOptionData(eOPTIONVALUE type, float value)
    {
        switch (type)
        {
            case eOPTIONVALUE.OP_BG_VOL:
            {
                m_MusicVolume = value;
                PlayerPrefs.SetFloat( m_MusicVolDataName, value);
            }
            break;

            case eOPTIONVALUE.OP_FX_VOL :
            {
                m_FxVolume = value;
                PlayerPrefs.SetFloat( m_FxVolDataName, value);
            }
            break;

            case eOPTIONVALUE.OP_BG_MUTE :
            {
                m_MusicMuteState = (eTOGGLESTATE)value;
                // Mute states are cast from the float argument both to the enum and to the stored
                // int.
                PlayerPrefs.SetInt( m_MusicMuteDataName, (int)value);
            }
            break;

            case eOPTIONVALUE.OP_FX_MUTE :
            {
                m_FxMuteState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_FxMuteDataName, (int)value);
            }
            break;

            case eOPTIONVALUE.OP_HP_VOL :
            {
                m_AutoHpPer = value;
                PlayerPrefs.SetFloat( m_AutoHpDataName, value);
            }
            break;
            case eOPTIONVALUE.OP_SCREENSLEEP:
            {
                m_ScreenSleepState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_ScreenSleepDataName, (int)m_ScreenSleepState);
                // Saving the screen sleep option also applies it to Screen.sleepTimeout
                // immediately.
                SetScreenSleep( m_ScreenSleepState );
            }
            break;
            case eOPTIONVALUE.OP_VIBRATION:
            {
                m_VibratioinState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_VibrationDataName, (int)m_VibratioinState);
            }
            break;
            case eOPTIONVALUE.OP_NOTICE:
            {
                m_NoticeState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_NoticeDataName, (int)m_NoticeState);
                
                // Push is enabled when the notice state is PLAYABLE. This matches
                // how the other toggles map PLAYABLE.
                TapjoyMgr.Instance.SetEnablePush( m_NoticeState == eTOGGLESTATE.PLAYABLE );
            }
            break;
            case eOPTIONVALUE.OP_NOTICE_NIGHT_TIME:
            {
                m_NightTimeState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_NotiNightTimeDataName, (int)m_NightTimeState);
            }
            break;
            case eOPTIONVALUE.OP_INVITE_RAID:
            {
                m_InviteRaidState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_InviteRaidDataName, (int)m_InviteRaidState);
            }
            break;
            
			case eOPTIONVALUE.OP_NOTICE_TICKET:
			{
				m_NotiTicketState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_NotiTicketDataName, (int)m_NotiTicketState);
			}
			break;
            
			case eOPTIONVALUE.OP_CAMERASHAKING:
			{
				m_CameraShakingState = (eTOGGLESTATE)value;
				PlayerPrefs.SetInt( m_CameraShakingDataName, (int)m_CameraShakingState);
			}
			break;
            #region LowEnergyMode
            case eOPTIONVALUE.OP_LOWENERGY_MODE:
            {
                m_eLowEnergyMode = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt(m_strLowEnergyMode, (int)m_eLowEnergyMode);
            }break;
            #endregion
            case eOPTIONVALUE.OP_PVPSPEED:
            {
                m_PvpSpeed = (int)value;
                PlayerPrefs.SetInt( m_PvpSpeedDataName, m_PvpSpeed);
            }
            break;
            case eOPTIONVALUE.OP_HPPOTION:
            {
                m_HpPotionState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_HpPotionDataName, (int)m_HpPotionState);
            }
            break;
            case eOPTIONVALUE.OP_ATTACKPOTION:
            {
                m_AttackPotionState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_AttackPotionDataName, (int)m_AttackPotionState);
            }
            break;
            case eOPTIONVALUE.OP_SPEEDPOTION:
            {
                m_SpeedPotionState = (eTOGGLESTATE)value;
                PlayerPrefs.SetInt( m_SpeedPotionDataName, (int)m_SpeedPotionState);
            }
            break;
        }
    }

    /// <summary>
    /// Returns the stored value as a float; missing keys read as PlayerPrefs' default 0, and types
    /// without a case also return 0. Int-stored toggles come back as whole floats for the callers
    /// to cast to eTOGGLESTATE.
    /// </summary>
    public float LoadOptionData(eOPTIONVALUE val)
    {
        float fLoadValue = 0;

        switch (val)
        {
            case eOPTIONVALUE.OP_BG_VOL :   // value Bg Volume
            {
                return PlayerPrefs.GetFloat( m_MusicVolDataName);
            }
            
            case eOPTIONVALUE.OP_FX_VOL :   // value fx Volume
            {
                return PlayerPrefs.GetFloat( m_FxVolDataName);
            }

            case eOPTIONVALUE.OP_BG_MUTE :  // value Bg Mute
            {
                fLoadValue = PlayerPrefs.GetInt( m_MusicMuteDataName);
                return PlayerPrefs.GetInt( m_MusicMuteDataName);
            }

            case eOPTIONVALUE.OP_FX_MUTE :  // value Fx Mute
            {
                return PlayerPrefs.GetInt( m_FxMuteDataName);
            }

            case eOPTIONVALUE.OP_HP_VOL :   // AUTO Hp Percent    //여기부터 옵션 설정.
            {
                return PlayerPrefs.GetFloat( m_AutoHpDataName);
            }
            case eOPTIONVALUE.OP_SCREENSLEEP:
            {
                fLoadValue = PlayerPrefs.GetInt( m_ScreenSleepDataName); 
                // Loading screen sleep has a side effect: the stored state is applied to the
                // device right away.
                SetScreenSleep((eTOGGLESTATE)(int)fLoadValue );
                return fLoadValue;
            }
		case  eOPTIONVALUE.OP_VIBRATION :
			{
				return PlayerPrefs.GetInt( m_VibrationDataName);
			}       
        case eOPTIONVALUE.OP_NOTICE:
			{
				return PlayerPrefs.GetInt( m_NoticeDataName);
			}
        case eOPTIONVALUE.OP_NOTICE_NIGHT_TIME:
            {
                return PlayerPrefs.GetInt( m_NotiNightTimeDataName);
            }
        case eOPTIONVALUE.OP_INVITE_RAID:
            {
                return PlayerPrefs.GetInt( m_InviteRaidDataName);
            }
        case eOPTIONVALUE.OP_NOTICE_TICKET:
			{
				return PlayerPrefs.GetInt( m_NotiTicketDataName);
			}
        case eOPTIONVALUE.OP_CAMERASHAKING:
			{
				return PlayerPrefs.GetInt( m_CameraShakingDataName);
			}
            #region LowEnergyMode
            case eOPTIONVALUE.OP_LOWENERGY_MODE:
            {
                return PlayerPrefs.GetInt(m_strLowEnergyMode);
            }
            #endregion
            case eOPTIONVALUE.OP_PVPSPEED:
            {
                return PlayerPrefs.GetInt( m_PvpSpeedDataName);
            }
            case eOPTIONVALUE.OP_HPPOTION:
            {
                return PlayerPrefs.GetInt( m_HpPotionDataName);
            }
            case eOPTIONVALUE.OP_ATTACKPOTION:
            {
                return PlayerPrefs.GetInt( m_AttackPotionDataName);
            }
            case eOPTIONVALUE.OP_SPEEDPOTION:
            {
                return PlayerPrefs.GetInt( m_SpeedPotionDataName);
            }
        }

        return 0;
    }

    /// <summary>
    /// PLAYABLE keeps the screen awake, and NOTUSE returns control to the system timeout; other
    /// values leave the timeout unchanged.
    /// </summary>
    public void SetScreenSleep( eTOGGLESTATE state )
    {
        switch( state )
        {
            case eTOGGLESTATE.PLAYABLE :
            {
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            break;
            
            case eTOGGLESTATE.NOTUSE :
            {
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            break;
        }
    }

	public void SetVibration( eTOGGLESTATE state )
	{
		switch( state )
		{
		case eTOGGLESTATE.PLAYABLE :
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			break;
			
		case eTOGGLESTATE.NOTUSE :
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			break;
		}
	}

    /// <summary>
    /// Stores the flag as 1 or 0 under the caller's key.
    /// </summary>
    public void SetNewMark( string name, bool isnew )
    {
        int isnew_int = 0;
        if( isnew )
            isnew_int = 1;
        else
            isnew_int = 0;

        PlayerPrefs.SetInt( name, isnew_int );
    }

    /// <summary>
    /// Only a stored 1 counts as new; a missing key reads as 0 and yields false.
    /// </summary>
    public bool GetNewMark( string name )
    {
        bool isnew = false;
        if( PlayerPrefs.GetInt( name ) == 1 )
            isnew = true;
        else
            isnew = false;

        return isnew;
    }

    /// <summary>
    /// True only when the key has been written before, whatever its value.
    /// </summary>
    public bool IsLocalData(string name)
    {
        if (PlayerPrefs.HasKey(name))
            return true;

        return false;
    }

    
    /// <summary>
    /// Copies the current character's purchase counters for the item into three PlayerPrefs keys;
    /// the dictionary indexer throws if the item has no purchase entry.
    /// </summary>
    public void SaveShopPurchaseFreeInfo(uint itemIdx)
    {
        string key = string.Empty;
        int lastCount = UserManager.instance.m_CurPlayingCharInfo.m_ShopPurchaseInfoDic[itemIdx].LastCount;
        int lastTime = UserManager.instance.m_CurPlayingCharInfo.m_ShopPurchaseInfoDic[itemIdx].LastTime;

        // Item 1203, for example, uses the keys 1203_SaveShopItemIdx, 1203_LastCount and
        // 1203_LastTime.
        key = itemIdx + "_SaveShopItemIdx";
        // The index marker is written once; the count and time are overwritten on every call.
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, (int)itemIdx);
        }

        key = itemIdx + "_LastCount";
        PlayerPrefs.SetInt(key, lastCount);

        key = itemIdx + "_LastTime";
        PlayerPrefs.SetInt(key, lastTime);
    }
    #endregion userOption Setting
    
    #region BackGround Time
    /// <summary>
    /// Pausing records the timestamp. On resuming in game, an absence under 10 minutes discards the
    /// timestamp and the counters, and a longer one triggers a login retry instead.
    /// </summary>
    private void OnApplicationPause(bool isPauseState)
    {
       
        if( isPauseState )
        {
            SaveBackTime();
        }
        else
        {
            if (currentFlow == eMAIN_FLOW.eINGAME)
            {
                if (!CheckConditionForSumulate())
                {
                    instance.InitSimulationInfo();
                }
                else
                {
                    NetworkManager.instance.ReTryLogin();
                }
            }
        }
    }
    // BackGround Time을 DataBase가 아닌 PlayerPref에 저장하는 방식으로 변경 
    public string GetSaveTimeKey()
    {
        // Builds the same per-job key that the methods below build inline, without their null or
        // count guard.
        return m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
    }


    /// <summary>
    /// Writes nothing until player info exists and holds at least one entry, because the key needs
    /// the player's jobType.
    /// </summary>
    public void SaveBackTime()
    {
        if(PlayerManager.instance.m_PlayerInfo == null)
        {
            return;
        }
        if(PlayerManager.instance.m_PlayerInfo.Count <= 0)
        {
            return;
        }
        // Stored as a decimal string of local DateTime ticks; CheckConditionForSumulate and
        // CheckDoingSimulation parse it back with Int64.Parse.
        string cTime = System.DateTime.Now.Ticks.ToString();
        string strKey = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        PlayerPrefs.SetString(strKey, cTime);
    }

    // InitSimulationInfo() - 보상 계산과정에서 활용되는 데이터 초기화
    public void InitSimulationInfo()
    {
        // Deleting the key means the next check finds no timestamp and no simulation runs until a
        // new pause is saved.
        string strKey = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
        PlayerPrefs.DeleteKey(strKey);
        m_bSimReward = m_bCheckSimul = false;
        m_SimReward = m_SimKillCount = 0;
    }

    /// <summary>
    /// Estimates the seconds needed per kill as hits-to-kill against one reference NPC, averaged
    /// over the player and any of up to three pets that kill faster than the player, then clamped
    /// to the range 2 to 3600.
    /// </summary>
    private int GetSimulatedOneKillBattleTime(PlayerInfo pInfo, int StageIdx)
    {
        int count = 1;

        double totalTime = 9999999999d;
        double[] killCountArray = new double[4];
        
        
        CharacterBase player = pInfo.playerCharBase;
        // The reference NPC is always the first object of spawn group 1, not an NPC of the stage
        // being simulated.
        CharacterBase npc = NpcManager.instance.m_NpcSpawnGroupInfos[1].m_NpcObjects[0];
        CharacterBase npc_temp = npc;

        double damage = DamageManager.instance.GetPhysicalDamage(player, npc_temp, false);
        // Hits needed is max HP divided by damage per hit; for example, 1000 HP and 100 damage
        // give 10.
        killCountArray[0] = npc_temp.damageCalculationData.fMAX_HIT_POINT / damage;
        totalTime = killCountArray[0];

        List<CharacterBase> equippedPets = SummonManager.instance.GetEquipedPetCharacterBase();
        // Slot 0 holds the player, so pet slots run from 1 to 3 and the loop stops at the fourth
        // pet.
        int cnt = 1;
        for (int i = 0; i < equippedPets.Count; i++)
        {
            CharacterBase summonChar = equippedPets[i];
            damage = DamageManager.instance.GetPhysicalDamage(summonChar, npc_temp, false);
            killCountArray[cnt] = npc_temp.damageCalculationData.fMAX_HIT_POINT / damage;
            // Only pets that kill faster than the player count. With the player at 10 and a pet at
            // 5, the total becomes 15 with count 2; a pet at 20 is ignored.
            if (killCountArray[cnt] < killCountArray[0])
            {
                totalTime += killCountArray[cnt];
                ++count;
            }

            ++cnt;

            if (cnt >= 4)
                break;
        }

        // Averages over the contributors; in the example above, 15 / 2 = 7.5, which the int cast
        // later truncates to 7.
        if (count > 1)
        {
            totalTime = totalTime / count;
        }

        // Caps one kill at an hour and floors it at two seconds, so very strong or very weak
        // setups stay within that range.
        if (totalTime >= 3600d)
        {
            totalTime = 3600d;
        }
        if (totalTime <= 2d)
        {
            totalTime = 2d;
        }

        return (int)totalTime;

    }

    /// <summary>
    /// Gold for a number of kills on a floor: kills × (log10(15 + floor²) × 3.75 + 15) × a floor
    /// step bonus × (1 + gold gain percent / 100), with a minimum result of 1.
    /// </summary>
    private double GetSimulatedReward(int npcKill, int floor)
    {
        double resultGold = 0;
        float X = 0.05f;
        int Y = 15;
        float tmpBonus = 1;

        PlayerInfo pInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];

        float item_Gold = pInfo.m_ItemStatus.GetAffectValue(eAffectCode.GOLD_GAIN_RATIO);
        AttributeAffect attr_Gold = pInfo.GetAttributeAffect(EAttributeAffect.GOLD_GAIN_RATIO);
        double add_Gold = pInfo.gainRate_gold + item_Gold + attr_Gold.Value;
        ISummonAbilities summonAbilities = PlayerManager.instance.GetPlayerSummonAbilities();
        summonAbilities.AdditiveInGameBuff(ref add_Gold, ESummonAbilityInGameBuff.GET_GOLD_RATIO);
        // The gold percent sums the base rate, the item affect and the attribute affect, plus
        // whatever the summon buff adds through the ref argument; 20 percent gives a multiplier of
        // 1.2.
        tmpBonus = (float)(1 + (add_Gold / 100));

        // For floor 5: log10(15 + 25) = log10(40) ≈ 1.602.
        float l_log10 = Mathf.Log10(15 + (floor * floor));
        // floor / 30 is integer division, so floors 0 to 29 give a base of exactly 1, and the base
        // rises by 0.01 every 30 floors.
        float l_countBonus = UtilManager.instance.CalcPow(1 + (( floor / 30 ) * 0.01f), 0.9f);

        // Y = 15 gives a fixed weight of 3.75 on the log term.
        float l_yBonus = (Y * 0.25f);

        // For floor 5 with 10 kills and a 1.2 multiplier: 10 × (1.602 × 3.75 + 15) × 1.2 ≈ 252.1,
        // times the floor step bonus.
        resultGold = npcKill * (l_log10 * l_yBonus + 15) * l_countBonus * tmpBonus;

        if (resultGold < 1)
            resultGold = 1;

        return resultGold;
    }

    /// <summary>
    /// True when a stored timestamp is at least SIMULATION_START_MIN minutes old. A missing key, or
    /// a device clock moved back so the difference is negative, yields false.
    /// </summary>
    private bool CheckConditionForSumulate()
    {
        string strKey = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        if(PlayerPrefs.HasKey(strKey))
        {
            long lTime = DateTime.Now.Ticks;
            // Int64.Parse throws if the stored string is not a valid integer.
            long bgTime = Int64.Parse(PlayerPrefs.GetString(strKey));

            long resultTime = lTime - bgTime;
            TimeSpan ts = new TimeSpan(resultTime);

            if( ts.TotalMinutes >= SIMULATION_START_MIN )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// When the stored absence reaches 10 minutes, it replays the time as repeated stage clears,
    /// adds the results to m_SimReward and m_SimKillCount, flags m_bSimReward and shows the result
    /// UI; a shorter absence clears the simulation state.
    /// </summary>
    public void CheckDoingSimulation()
    {
        Debug.Log("CheckDoingSimulation() 1");
        string strKey = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
        Debug.Log("CheckDoingSimulation() 2");
        if (PlayerPrefs.HasKey(strKey))
        {
            Debug.Log("CheckDoingSimulation() 3");
            long lTime = DateTime.Now.Ticks;
            long bgTime = Int64.Parse( PlayerPrefs.GetString( strKey ) );
            Debug.Log("CheckDoingSimulation() 4");
            long resultTime = lTime - bgTime;
            TimeSpan ts = new TimeSpan(resultTime);
            Debug.Log("CheckDoingSimulation() 5");
            // Keeps the uncapped elapsed time for other code to read.
            m_SimulTime = new TimeSpan(resultTime);
            Debug.Log("CheckDoingSimulation() 6");
            // ts.Minutes is only the 0 to 59 minute component, so this log can show less than the
            // total minutes that the check below uses.
            Debug.Log("#### CheckDoingSimulation() call leftTime = " + ts.Minutes + "/" + SIMULATION_START_MIN );
            if (ts.TotalMinutes >= SIMULATION_START_MIN)
            {
                Debug.Log("CheckDoingSimulation() 11");
                PlayerInfo pInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
                int npcKillTime = 0;
                int player_battleTime = 0;
                int remainTime = (int)ts.TotalSeconds;
                Debug.Log("CheckDoingSimulation() 12");
                // 604800 seconds is 7 × 24 × 3600, so at most seven days of absence are rewarded.
                int maxRemainTime = 604800;
                int stageAddedIndex = 0;
                int stageIndex = 0;

                int previousFloor = InGameManager.instance.GetModefiedCurrentFloor();
                
                Debug.Log("CheckDoingSimulation() 13");
                
                if( remainTime > maxRemainTime )
                    remainTime = maxRemainTime;
                Debug.Log("CheckDoingSimulation() 14");
                int stageFloor = previousFloor + stageAddedIndex;
                // Stage data is keyed as 10000 plus the floor; the dictionary indexer throws if no
                // map exists for that key.
                stageIndex = 10000 + stageFloor;
                MapData mapData = MapManager.instance.DicMapDatasByStageIndex[stageIndex];  // 게임데이터에 의한 시험검증용
                
                npcKillTime = GetSimulatedOneKillBattleTime(pInfo, stageIndex);
                // Seconds per stage clear: for example, 7 s per kill × 20 kills = 140 s.
                player_battleTime = npcKillTime * mapData.KillCount;
                Debug.Log("CheckDoingSimulation() 15 === npcKillTime   ==   " + npcKillTime );
                Debug.Log("CheckDoingSimulation() 15 === mapData.KillCount   ==   " + mapData.KillCount );
                Debug.Log("CheckDoingSimulation() 15 === player_battleTime   ==   " + player_battleTime );
                Debug.Log("CheckDoingSimulation() 15 === remainTime   ==   " + remainTime );
                // The reward floor comes from the player's m_CurFloor, while the stage lookup
                // above uses InGameManager's modified floor.
                int kFloor = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor + stageAddedIndex;

                Debug.Log("CheckDoingSimulation() 16");
                // The loop runs at least once and ends only after the partial-stage branch drives
                // remainTime below zero.
                do
                {
                    Debug.Log("CheckDoingSimulation() 16 === player_battleTime   ==   " + player_battleTime );
                    Debug.Log("CheckDoingSimulation() 16 === remainTime   ==   " + remainTime );
                    // Whole stages are paid while time remains; with 600 s and 140 s per stage:
                    // 600 → 460 → 320 → 180 → 40, four stages and 80 kills.
                    if (remainTime >= player_battleTime)
                    {
                        Debug.Log("CheckDoingSimulation() 17");
                        remainTime -= player_battleTime;
                        m_SimReward += GetSimulatedReward(mapData.KillCount, kFloor);
                        m_SimKillCount += mapData.KillCount;
                        Debug.Log("CheckDoingSimulation() 18");
                    }
                    else
                    {
                        Debug.Log("CheckDoingSimulation() 19");
                        // The leftover time pays partial kills, with at least one; 40 / 7 = 5
                        // kills, for 85 kills in total in the example.
                        int lastStageKillCount = remainTime / npcKillTime;
                        if (lastStageKillCount < 1) lastStageKillCount = 1; // 최소값 보장

                        m_SimReward += GetSimulatedReward(lastStageKillCount, kFloor);
                        m_SimKillCount += lastStageKillCount;
                        // Subtracting a full stage time here makes remainTime negative (40 − 140 =
                        // −100), which ends the loop.
                        remainTime -= player_battleTime;
                        Debug.Log("CheckDoingSimulation() 20");
                    }
                } while (remainTime >= 0);

                // Marks a pending reward for the UI; InitSimulationInfo clears the flag later.
                m_bSimReward = true;

                InGameManager.instance.SetSimResultUI();
            }
            else
            {
                // An absence under 10 minutes drops the timestamp and resets the counters.
                InitSimulationInfo();
            }
        }
    }
    #endregion BackGround Time

    #region Destroy
    /// <summary>
    /// Releases the flow manager and the manager list, then clears the cached instance so the
    /// instance property searches the scene again.
    /// </summary>
    protected override void Destroy()
    {
        SafeRelease( m_FlowManager );
        SafeRelease( m_SystemManagers );

        m_Instance = null;
    }
    #endregion
}
