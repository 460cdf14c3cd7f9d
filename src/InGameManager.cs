/*
 * Runs the in-game flow as a lazily created singleton manager. Initialize resets the status.
 * Process then moves from prepare to a load coroutine that builds the map, UI, players and
 * triggers and switches to play. During play, Process loads the next stage once a chapter floor is
 * finished, spawns grouped NPCs one by one and adds up the run's time. Floor, rebirth and mode
 * methods send requests through the network sender and reload through InGameItemManager. UI
 * methods show and hide the cached panels as groups. Per-run totals sit in public fields that
 * InitInGameDatas resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

/// <summary>
/// 인게임 흐름 매니저 (eMAIN_FLOW.eINGAME). 인게임 UI와 층/보상/모드 상태를 가집니다.
/// </summary>
public class InGameManager : IxbeTra
{
    /// <summary>
    /// Process and LoadInGame move this from ePREPARE through eLOAD to ePLAY. Destroy sets eEND.
    /// </summary>
    public enum eSTATUS { ePREPARE, eLOAD, ePLAY, eEND }
    public enum eGAME_FLOW_STATE { NONE, PLAY, GOOUT_GAME }
    public enum eGAME_SAVE_STATE { NONE, LEVELUP, DIE, NPCGROUP_ALL_DIE, REBIRTH }
    public enum ePVP_STATUS { NORMAL, MATCHING, MATCHED, BATTLEPLAY }

    private const float INVEN_CLOSE_DELAY = 0.2f;
    /// <summary>
    /// Time scale while slowed: the game runs at one fifth speed.
    /// </summary>
    private const float SLOW_TIME_SCALE = 0.2f;
    /// <summary>
    /// Minimum gap in seconds, measured against Time.time, between two sequential NPC activations.
    /// </summary>
    private const float NPC_SEQ_SPAWN_INTERVAL = 0.5f;
    private static InGameManager m_Instance = null;

    public eSTATUS m_eStatus = eSTATUS.ePREPARE;
    public eGAME_FLOW_STATE m_GameFlowState;
    public eGAME_SAVE_STATE m_GameSaveState;
    private ePVP_STATUS m_ePvpStatus = ePVP_STATUS.NORMAL;
    /// <summary>
    /// SlowTimeScale(true) saves the scale here and SlowTimeScale(false) restores it.
    /// </summary>
    private float m_fPrevTimeScale = 1.0f;
    private bool m_bAutoSave;
    private bool m_bHideUI;
    private bool m_bCinema;

    #region UI
    public UI_BlacksmithShop m_uiBlacksmithShop;
    public UI_BossDungeonFail m_uiBossDGFail;
    public UI_BossDG_HP m_uiBossDGHP;
    public UI_BossDungeonLobby m_uiBossDGLobby;
    public UI_ResultBossDungeon m_uiBossDGResult;
    public UI_BossHP m_uiBossHP;
    public UI_CameraViewChange m_uiCamViewChange;
    public UI_Combo m_uiCombo;
    public UI_DPad m_uiDPad;
    public UI_DungeonsLobby m_uiDungeonsLobby;
    public UI_Event m_uiEvent;
    public UI_FreeGiftButton m_uiFreeGiftButton;
    public UI_FreeGiftPopup m_uiFreeGiftPopup;
    public UI_FreePotionPopup m_uiFreePotionPopup;
    public UI_GoldShopButton m_uiGoldShopButton;
    public UI_GoldShopPopup m_uiGoldShopPopup;
    public UI_GotoMarket m_uiGotoMarket;
    public UI_HotTimePopup m_uiHotTimePopup;
    public UI_ImmortalityShop m_uiImmortalityShop;
    public UI_InGameButtons m_uiIngameButtons;
    public UI_InGameCharacterInfo m_uiIngameCharInfo;
    public UI_InGameFloor m_uiIngameFloor;
    public UI_InGameHotTime m_uiInGameHotTime;
    public UI_InGameInfo m_uiInGameInfo;
    public UI_InGameMenu m_uiIngameMenu;
    public UI_IngamePvpTimeCount m_uiInGamePvPTimeCount;
    public UI_InGameSummonInfo m_uiIngameSummonInfo;
    public UI_InGameTopInfo m_uiInGameTopInfo;
    public UI_Inventory m_uiInven;
    public UI_MaintenancePopup m_uiMainTenancePopup;
    public UI_Menu m_uiMenu;
    public UI_Notice m_uiNotice;
    public UI_PotionButtons m_uiPotionButtons;
    public UI_PurchasePopup m_uiPurchasePopup;
    public UI_PurchasePopupTwoButton m_uiPurchasePopupTwoButton;
    public UI_PvpEnd m_uiPvpEnd;
    public UI_PvpSpeedChange m_uiPvpGameSpeedChange;
    public UI_PvpLobby m_uiPvpLobby;
    public UI_PvpRanking m_uiPvpRanking;
    public UI_Rebirth m_uiRebirth;
    public UI_RebirthLevelAttribute m_uiRebirthLevelAttribute;
    public UI_RebirthNotice m_uiRebirthNotice;
    public UI_Shop m_uiShop;
    public UI_Skill m_uiSkill;
    public UI_StageClear m_uiStageClear;
    public UI_Summon m_uiSummon;
    public UI_Loading m_Loading;
    public CameraManager m_MainCam;
    public GameObject m_PlayerAllItemRoot;
    /// <summary>
    /// Mirrors the last value passed to SetActiveIngameUI.
    /// </summary>
    public bool IsShowing = true;
    #endregion

    #region state
    public EventTriggerData bossEvtTriggerData;
    public ItemData dropItem;
    public ItemData m_BossDropItem;
    public SummonData m_BossDropPet;
    public eDROP_TYPE m_BossDropType;
    public bool IsAutoBossCheck;
    public bool m_bAutoClearSingleMode;
    public bool m_bAutoNextFloor;
    public bool m_bCheckTime;
    public bool m_bEnterEnchantDGFree;
    public bool m_bEnterRebirthDGFree;
    public bool m_bEnterPvpByCash;
    public bool m_bFinish4v4Pvp;
    public bool m_bFinishFloor;
    public bool m_bHostPlay = true;
    public bool m_bIngameFail;
    public bool m_bLastAttackEffect;
    public bool m_bLevelUp;
    public bool m_bNonPvpLoadComplete;
    public bool m_bNpcSpawnSeq;
    public bool m_bOffLine;
    public bool m_bPauseAll;
    public bool m_bRebirthStart;
    public bool m_bRibirthPopup;
    public bool m_bRisenPopup;
    public bool m_bStartCheckLoadTime;
    public bool m_lastAtkEvent;
    public bool m_MailNew;
    public bool m_ResetEvent;
    public bool m_SlowTimeScale_Flag;
    public bool m_StopTimer;
    public bool m_TutoialStart_Popup;
    public bool m_WarpInFinish;
    public bool m_bCheck4v4PvpTicketTime;
    public bool[] m_MailBoxTapNew = new bool[8];
    public int m_CurTheme;
    public int m_PreThemeIdx;
    public int m_fadeOutStep;
    public int m_nDelayStart;
    public float m_fDelay;
    public float m_fGameDurationTime;
    public float[] m_fSummonHP = new float[4];
    public int m_nCurretnGainExp;
    public long m_nTotalGainExp;
    public int m_NpcSpawnGrpID;
    public float m_NpcSpnedSeqTime;
    public int m_TotalGainCash;
    public int m_TotalGainCoin;
    public double m_TotalGainGold;
    public float m_TrialDungeonPTime;
    public float m_RisenTimer;
    public float m_RebirthCoinReward;
    public float m_RebirthExpReward;
    public int m_nNextStageIdx;
    public NextStageState m_eNextStageState;
    public DungeonType m_DailyDG_type;
    public long m_EnchantDGWaveCount;
    public long m_EnteredDailyDG_Index;
    public uint m_EnterCount_EnchantDG;
    public uint m_EnterCount_RebirthDG;
    public RebirthRewardRepl m_RebirthFinishInfo;
    public LeaderBoardInfo m_MyPvpRanking;
    public List<LeaderBoardInfo> m_PvpRanking = new List<LeaderBoardInfo>();
    public RankerInfo m_MyRankers = new RankerInfo();
    public List<RankerInfo> m_CurGroupRankers = new List<RankerInfo>();
    public List<RankGradeInfo> m_GroupRankers = new List<RankGradeInfo>();
    public List<int> m_myPartys = new List<int>();
    public List<int> m_otherPartys = new List<int>();
    #endregion

    // 장면 이벤트(보스 등장 컷신) 중에는 모두 멈추고, 장면 이벤트를 끝내는 건너뛰기 버튼을 띄웁니다.
    public bool isCinema
    {
        get { return m_bCinema; }
        set
        {
            m_bCinema = value;
            if (value)
                SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.SkipCinema);
            else
                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.SkipCinema);
        }
    }

    public static InGameManager instance
    {
        get
        {
            // Same lazy creation as the other managers. The (object) test catches a field never
            // set, and Unity's == replaces a destroyed component while MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(InGameManager).Name).AddComponent<InGameManager>();
                else
                    m_Instance = new InGameManager();
            }
            return m_Instance;
        }
    }

    #region flow
    /// <summary>
    /// Putting the status back to ePREPARE makes the next Process call start a fresh load.
    /// </summary>
    public override void Initialize()
    {
        m_eStatus = eSTATUS.ePREPARE;
        m_GameFlowState = eGAME_FLOW_STATE.NONE;
        InitInGameDatas();
    }

    public override void Process()
    {
        // ePREPARE switches to eLOAD before the coroutine starts, so later calls match no case and
        // only one load runs. LoadInGame sets ePLAY itself.
        switch (m_eStatus)
        {
            case eSTATUS.ePREPARE:
                SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
                // A game started with no mode chosen is played as chapter mode.
                if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_NONE)
                    SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_CHAPTER);
                m_GameFlowState = eGAME_FLOW_STATE.PLAY;
                m_eStatus = eSTATUS.eLOAD;
                MainManager.instance.StartCoroutine(LoadInGame());
                break;
            case eSTATUS.ePLAY:
                // 층 저장 응답(PutInCharacterInfo)이 다음 층을 정하고 게임에서 나가게 하면 그 층을 불러옵니다.
                if (m_GameFlowState == eGAME_FLOW_STATE.GOOUT_GAME && m_bFinishFloor && SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
                {
                    // GoNextStage clears m_bFinishFloor through CleanUpFloor, so this branch runs
                    // once per finished floor.
                    GoNextStage();
                    break;
                }
                // A pause or a stopped timer freezes sequential spawning and both timers.
                if (m_bPauseAll || m_StopTimer)
                    break;
                // After an activation at 10.0 s, the next comes on the first call at or after 10.5
                // s.
                if (m_bNpcSpawnSeq && Time.time - m_NpcSpnedSeqTime >= NPC_SEQ_SPAWN_INTERVAL)
                    SpawnNextSequentialNpc();
                // Time.deltaTime is scaled, so slow motion also slows the recorded duration.
                m_fGameDurationTime += Time.deltaTime;
                if (m_bCheckTime)
                    m_TrialDungeonPTime += Time.deltaTime;
                break;
        }
    }

    // 인게임 불러오기: 로딩 화면 → 맵 → 인게임 UI → 프리로드 → 스폰 데이터 → 내 캐릭터 → 몬스터 → 이벤트 트리거.
    private IEnumerator LoadInGame()
    {
        // If a loading UI already exists, m_Loading is not reassigned and keeps whatever it held.
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Loading) == null)
        {
            m_Loading = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Loading) as UI_Loading;
            m_Loading.Initialize();
            m_Loading.LoadingSetGameObjectInit();
        }
        yield return MainManager.instance.StartCoroutine(MapManager.instance.LoadGameMap());

        LoadInGameUI();
        PreloadComponent.instance.PreloadLevel(GetPreloadSegment());

        // LastPlayMapData is read only after the map coroutine has finished. Without a map the
        // spawn data stays as InitSpawnData left it.
        MapData kMap = MapManager.instance.LastPlayMapData;
        SpawnDataManager.instance.InitSpawnData();
        if (kMap != null)
            SpawnDataManager.instance.SpawnDataLoad(CDataManager.GetSpawnBinFile((uint)kMap.StageIndex), false);
        DamageUIManager.instance.Initialize();
        SummonManager.instance.Initialize();
        PlayerManager.instance.CreatePlayers(PlayerManager.MYPLAYER_INDEX, SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        // Null when there is no main camera or it has no CameraManager.
        m_MainCam = Camera.main != null ? Camera.main.GetComponent<CameraManager>() : null;
        NpcManager.instance.npcMgrStatus = NpcManager.eSTATUS.ePREPARE;
        yield return null;
        // 스킬 창은 첫 프레임에 목록(Start에서 채워짐)을 만든 뒤 숨깁니다.
        m_uiSkill.SetSkillHide(false);
        LoadTutorial();

        EventTriggerManager.instance.Initialize();
        if (m_Loading != null)
            m_Loading.DestroyLoadingUI(0.5f);
        // ePLAY is set before the 0.5 s wait, so Process starts timing and spawning while the
        // loading UI fades out.
        m_eStatus = eSTATUS.ePLAY;
        yield return new WaitForSeconds(0.5f);
        m_uiIngameFloor.Init();  // 층 표시: 지금 층과 그 앞뒤 층
        WarpIn();
        // 환생 뒤 1층을 불러오면 환생 결과를 보여 줍니다 (확인 버튼이 결과를 지웁니다).
        if (m_bRebirthStart && m_RebirthFinishInfo != null)
        {
            m_uiRebirthNotice.SetNotice(m_RebirthFinishInfo);
            m_uiRebirthNotice.RebirthNoticeActive(true);
        }
        m_bRebirthStart = false;  // 환생 뒤 불러오는 동안만 로딩 화면이 환생 배경을 씁니다
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
            TutorialManager.instance.SetTutorial_Change(GetModefiedCurrentFloor());
        // 캐릭터 선택 뒤 첫 인게임: 자리를 비운 시간만큼의 보상(UI_SimulResult)을 셈합니다.
        if (MainManager.instance.m_bCheckSimul)
            MainManager.instance.CheckDoingSimulation();
    }

    // 튜토리얼 UI(UI_Tutorial_1Floor)는 인게임 스킬 버튼을 잡으므로 버튼이 채워진 첫 프레임 뒤에 만들고, 가이드 이펙트는 한 번 만듭니다.
    private void LoadTutorial()
    {
        TutorialManager.instance.Initialize();
        // The guide effect object is reused across loads, so it is made only when absent.
        if (TutorialManager.instance.m_Tuto_Effect_Obj == null)
            TutorialManager.instance.Init_Tuto_Obj();
        TutorialManager.instance.SetTutorial_Init(GetModefiedCurrentFloor());
    }

    // 워프 인: 로딩 화면이 걷히면 내 캐릭터의 등장 컷신을 틀고, 인게임 UI 를 켜고 자동 전투를 시작합니다 (장면 이벤트 중이면 그것이 끝날 때 켭니다).
    private void WarpIn()
    {
        m_WarpInFinish = true;
        LowEnergyMode.Instance.SetPossible(ELowEnergyModePossible.ENABLE);  // 스테이지에 들어서면 절전 모드(화면 보호기)가 가능합니다
        // A null start cutscene simply skips the intro.
        CinemaDirector.Cutscene kStart = CinemaSceneManager.instance.GetStartCutscene(MyPlayer);
        if (kStart != null)
        {
            // 끝나면 CinemaSceneManager 가 캐릭터를 대기 동작으로 돌리고, 다 쓴 컷신은 지웁니다.
            kStart.CutsceneFinished += delegate { Destroy(kStart.gameObject); };
            CinemaSceneManager.instance.SetCutSceneTransform(kStart, MyPlayer.playerObj.transform);
            kStart.gameObject.SetActive(true);
            kStart.Play();
        }
        // During a scene event the UI and auto play stay off until SetEndSceneEvent turns them on.
        if (isCinema)
            return;
        // SetHideUI's parameter is bShow, so true shows the in-game UI.
        SetHideUI(true);
        SetActive(m_uiInGameInfo, true);
        StartAutoPlay();
    }

    private void StartAutoPlay()
    {
        // Without a player object or an AutoAI component, auto play is not started.
        AutoAI kAI = MyPlayer != null && MyPlayer.playerObj != null ? MyPlayer.playerObj.GetComponent<AutoAI>() : null;
        if (kAI != null)
            kAI.SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
    }

    /// <summary>
    /// Chapter, PvP and every other mode not listed use the general dungeon segment.
    /// </summary>
    private EPreloadSegment GetPreloadSegment()
    {
        switch (SceneManager.instance.GetCurGameMode())
        {
            case SceneManager.eGAMEMODE.eMODE_BOSS: return EPreloadSegment.BOSS_DUNGEON;
            case SceneManager.eGAMEMODE.eNONSYNC_PVP: return EPreloadSegment.NONSYNC_PVP;
            case SceneManager.eGAMEMODE.eMODE_DAILY: return EPreloadSegment.DUNGEON_ENCHANT;
        }
        return EPreloadSegment.DUNGEON;
    }

    /// <summary>
    /// The as cast yields null for a missing or wrongly typed component, and the active state is
    /// then left alone. Callers that call Initialize right away need a non-null result.
    /// </summary>
    private static T LoadUI<T>(SceneManager.eCOMPONENT eComponent, bool bActive) where T : BaseUIComponent
    {
        T kUI = SceneManager.instance.SetUIComponent(eComponent) as T;
        if (kUI != null)
            kUI.gameObject.SetActive(bActive);
        return kUI;
    }

    private void LoadInGameUI()
    {
        // These assignments always overwrite the fields. LoadMenuUI, called at the end, fills only
        // the fields still null.
        m_uiIngameButtons = LoadUI<UI_InGameButtons>(SceneManager.eCOMPONENT.InGameButtons, true);
        m_uiDPad = LoadUI<UI_DPad>(SceneManager.eCOMPONENT.DPad, true);
        m_uiInGameInfo = LoadUI<UI_InGameInfo>(SceneManager.eCOMPONENT.InGameInfo, true);
        m_uiIngameMenu = LoadUI<UI_InGameMenu>(SceneManager.eCOMPONENT.InGameMenu, true);
        m_uiIngameMenu.Initialize();
        m_uiInGameTopInfo = LoadUI<UI_InGameTopInfo>(SceneManager.eCOMPONENT.InGameTopInfo, true);
        m_uiInGameTopInfo.RefleshAll();
        m_uiPotionButtons = LoadUI<UI_PotionButtons>(SceneManager.eCOMPONENT.PotionButtons, true);
        m_uiIngameFloor = LoadUI<UI_InGameFloor>(SceneManager.eCOMPONENT.InGameFloor, true);
        m_uiIngameSummonInfo = LoadUI<UI_InGameSummonInfo>(SceneManager.eCOMPONENT.InGameSummonInfo, true);
        m_uiCombo = LoadUI<UI_Combo>(SceneManager.eCOMPONENT.Combo, false);
        // The pause panel is loaded active but not kept in a field.
        LoadUI<UI_InGamePause>(SceneManager.eCOMPONENT.InGamePause, true);
        m_uiInven = LoadUI<UI_Inventory>(SceneManager.eCOMPONENT.Inventory, false);
        m_uiInven.m_inventoryItems.gameObject.SetActive(false);  // 아이템 목록도 인벤토리를 열 때 켜집니다
        m_uiSkill = LoadUI<UI_Skill>(SceneManager.eCOMPONENT.Skill, true);
        m_uiShop = LoadUI<UI_Shop>(SceneManager.eCOMPONENT.Shop, false);
        // 골드 상점 버튼과 팝업: 컴포넌트 목록에 없어 프리팹으로 만들며, 보스 등장 컷신이 둘을 숨깁니다.
        if (m_uiGoldShopButton == null)
        {
            // The popup is made only together with the button, so both are created on the first
            // load. They are made again if the button has been destroyed, since Unity's == treats
            // it as null.
            m_uiGoldShopButton = KSUIManager.CreateUI("UI/Prefabs/UI_GoldShopButton").GetComponent<UI_GoldShopButton>();
            m_uiGoldShopPopup = KSUIManager.CreateUI("UI/Prefabs/UI_GoldShopPopup").GetComponent<UI_GoldShopPopup>();
        }
        LoadMenuUI();
    }

    // 메뉴 버튼과 상점 구매 응답이 찾는 UI: 인게임 밖(로비)에서 상점을 열 때도 숨긴 채 불러 둡니다.
    public void LoadMenuUI()
    {
        // Every step checks for null, so repeated calls from the lobby or from LoadInGameUI create
        // each panel once.
        if (m_uiShop == null)
            m_uiShop = LoadUI<UI_Shop>(SceneManager.eCOMPONENT.Shop, false);
        if (m_uiInGameTopInfo == null)
        {
            m_uiInGameTopInfo = LoadUI<UI_InGameTopInfo>(SceneManager.eCOMPONENT.InGameTopInfo, false);
            m_uiInGameTopInfo.RefleshAll();
        }
        if (m_uiIngameMenu == null)
        {
            m_uiIngameMenu = LoadUI<UI_InGameMenu>(SceneManager.eCOMPONENT.InGameMenu, false);
            m_uiIngameMenu.Initialize();
        }
        if (m_uiDPad == null)
            m_uiDPad = LoadUI<UI_DPad>(SceneManager.eCOMPONENT.DPad, false);
        if (m_uiSummon == null)
        {
            m_uiSummon = LoadUI<UI_Summon>(SceneManager.eCOMPONENT.Summon, false);
            m_uiSummon.Initialize();
            m_uiSummon.SummonInfoInit();
        }
        if (m_uiPurchasePopup == null)
            m_uiPurchasePopup = LoadUI<UI_PurchasePopup>(SceneManager.eCOMPONENT.PurchasePopup, false);
        if (m_uiFreePotionPopup == null)
            m_uiFreePotionPopup = LoadUI<UI_FreePotionPopup>(SceneManager.eCOMPONENT.FreePotionPopup, false);
        if (m_uiImmortalityShop == null)
            m_uiImmortalityShop = LoadUI<UI_ImmortalityShop>(SceneManager.eCOMPONENT.ImmortalityShop, false);
        if (m_uiInven == null)
        {
            m_uiInven = LoadUI<UI_Inventory>(SceneManager.eCOMPONENT.Inventory, false);
            m_uiInven.m_inventoryItems.gameObject.SetActive(false);
        }
        // 대장간은 컴포넌트 목록에 없어 프리팹을 만든 뒤(이펙트가 깨어난 뒤) 붙이며, Start에서 닫힘 상태로 스스로 숨습니다.
        if (m_uiBlacksmithShop == null)
            m_uiBlacksmithShop = KSUIManager.CreateUI("UI/Prefabs/UI_BlacksmithShop").AddComponent<UI_BlacksmithShop>();
        // 메뉴(옵션, 캐릭터 선택)는 불러온 쪽이 Initialize 하며, 캐릭터 선택은 보스 HP와 포션 버튼을 건드립니다.
        if (m_uiMenu == null)
        {
            m_uiMenu = LoadUI<UI_Menu>(SceneManager.eCOMPONENT.Menu, false);
            m_uiMenu.Initialize();
        }
        if (m_uiBossHP == null)
        {
            m_uiBossHP = LoadUI<UI_BossHP>(SceneManager.eCOMPONENT.BossHP, false);
            m_uiBossHP.Initialized();
        }
        if (m_uiPotionButtons == null)
            m_uiPotionButtons = LoadUI<UI_PotionButtons>(SceneManager.eCOMPONENT.PotionButtons, false);
        // 로비 밖 화면의 윗줄(UI_TopInfo)이 PvP 로비가 열려 있는지 봅니다: 컴포넌트 목록에 없어 프리팹으로 만들어 숨깁니다.
        if (m_uiPvpLobby == null)
        {
            m_uiPvpLobby = KSUIManager.CreateUI("UI/Prefabs/UI_PvpLobby").GetComponent<UI_PvpLobby>();
            m_uiPvpLobby.gameObject.SetActive(false);
        }
        // 인게임 메뉴의 환생 버튼과 던전(일일 던전) 버튼이 여는 창입니다.
        if (m_uiRebirth == null)
            m_uiRebirth = LoadUI<UI_Rebirth>(SceneManager.eCOMPONENT.Rebirth, false);
        if (m_uiDungeonsLobby == null)
            m_uiDungeonsLobby = LoadUI<UI_DungeonsLobby>(SceneManager.eCOMPONENT.DungeonsLobby, false);
    }

    // 순차 스폰: 그룹에서 아직 꺼진 몬스터를 하나씩 켭니다.
    private void SpawnNextSequentialNpc()
    {
        // The time is taken first, so the 0.5 s gap counts from this attempt even when the group
        // is missing.
        m_NpcSpnedSeqTime = Time.time;
        NpcManager.NpcSpawnGroupInfo kGroup;
        if (!NpcManager.instance.m_NpcSpawnGroupInfos.TryGetValue(m_NpcSpawnGrpID, out kGroup))
        {
            m_bNpcSpawnSeq = false;
            return;
        }
        kGroup.bEnable = true;
        for (int i = 0; i < kGroup.m_NpcObjects.Count; ++i)
        {
            // Only the first inactive, non-null NPC is turned on per call. With three NPCs they
            // appear roughly 0, 0.5 and 1.0 s apart, and the fourth call ends the sequence.
            if (kGroup.m_NpcObjects[i] != null && !kGroup.m_NpcObjects[i].gameObject.activeSelf)
            {
                kGroup.m_NpcObjects[i].gameObject.SetActive(true);
                return;
            }
        }
        m_bNpcSpawnSeq = false;
    }

    public override void Destroy()
    {
        m_eStatus = eSTATUS.eEND;
        LowEnergyMode.Instance.SetPossible(ELowEnergyModePossible.DISABLE);  // 스테이지를 떠나면 다시 불가능합니다
        SetActiveAllUI(false);
        // Restores the saved time scale, so the next flow does not start at 0.2.
        if (m_SlowTimeScale_Flag)
            SlowTimeScale(false);
    }

    public void InitInGameDatas()
    {
        // Resets only per-run counters and drops. Status, flow state, UI and rebirth info are
        // kept.
        m_bFinishFloor = m_bLevelUp = m_bIngameFail = m_bPauseAll = false;
        m_GameSaveState = eGAME_SAVE_STATE.NONE;
        m_nCurretnGainExp = 0;
        m_nTotalGainExp = 0;
        m_TotalGainGold = 0;
        m_TotalGainCoin = m_TotalGainCash = 0;
        m_fGameDurationTime = 0;
        m_TrialDungeonPTime = 0.0f;
        dropItem = m_BossDropItem = null;
        m_BossDropPet = null;
    }

    private bool IsInGameFlow
    {
        // False when MainManager is absent or the flow is not eINGAME.
        get { return MainManager.instance != null && MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME; }
    }

    // 전투 결과/실패/일시정지 중에는 메뉴 입력을 받지 않습니다 (인게임 밖에서는 항상 받음).
    public bool CanAccessState()
    {
        if (!IsInGameFlow)
            return true;
        return m_eStatus == eSTATUS.ePLAY && !m_bFinishFloor && !m_bIngameFail && !m_bPauseAll && m_GameFlowState != eGAME_FLOW_STATE.GOOUT_GAME;
    }

    public bool DontMoveEveryOne()
    {
        if (m_bPauseAll || isCinema)
            return true;
        // Pause or a scene event freezes movement in any flow. In-game, loading and a finished
        // floor freeze it too.
        return IsInGameFlow && (m_eStatus != eSTATUS.ePLAY || m_bFinishFloor);
    }

    public bool TutorialClickPass()
    {
        return !m_TutoialStart_Popup;
    }

    public void TutorialSkip(bool bSkip)
    {
        // Skipping clears the popup flag and shows every panel. Not skipping only sets the flag
        // and leaves the UI as it is.
        m_TutoialStart_Popup = !bSkip;
        if (bSkip)
            SetActiveAllUI(true);
    }

    public void PauseGame()
    {
        m_bPauseAll = true;
        NpcManager.instance.SetNpcActionStop();
    }

    public void ResumeGame()
    {
        // Only the flag is cleared; the NPC actions stopped by PauseGame are not restarted here.
        m_bPauseAll = false;
    }

    public void NetworkPause(bool bPause)
    {
        if (bPause) PauseGame(); else ResumeGame();
    }

    public void SlowTimeScale(bool bSlow)
    {
        // A repeated call is ignored, so a second slow call cannot overwrite the saved scale with
        // 0.2. From scale 1: slow saves 1 and sets 0.2, and normal restores 1.
        if (bSlow == m_SlowTimeScale_Flag)
            return;
        m_SlowTimeScale_Flag = bSlow;
        if (bSlow)
        {
            m_fPrevTimeScale = Time.timeScale;
            Time.timeScale = SLOW_TIME_SCALE;
        }
        else
            Time.timeScale = m_fPrevTimeScale;
    }

    public void SetAutoSave(bool bAuto)
    {
        m_bAutoSave = bAuto;
    }

    public float GetInvenCloseDelayTime()
    {
        return INVEN_CLOSE_DELAY;
    }
    #endregion

    #region floor
    private PlayerInfo MyPlayer
    {
        get
        {
            // Null while the player list is missing or empty. Otherwise the entry at
            // MYPLAYER_INDEX is returned.
            if (PlayerManager.instance.m_PlayerInfo == null || PlayerManager.instance.m_PlayerInfo.Count == 0)
                return null;
            return PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        }
    }

    public int GetModefiedCurrentFloor()
    {
        PlayerInfo pInfo = MyPlayer;
        // A missing player or a floor below 1 reads as floor 1.
        return pInfo == null || pInfo.m_CurFloor < 1 ? 1 : pInfo.m_CurFloor;
    }

    public void SetNextStageDatas(int nStageIdx)
    {
        m_nNextStageIdx = nStageIdx;
        PlayerInfo pInfo = MyPlayer;
        // Stage indices above 10000 set the floor: 10025 gives floor 25. Other indices change only
        // the stage index and the theme.
        if (pInfo != null && nStageIdx > 10000)
            pInfo.m_CurFloor = nStageIdx - 10000;
        MapData kMap;
        // The theme changes only when the stage has map data.
        if (MapManager.instance.DicMapDatasByStageIndex != null && MapManager.instance.DicMapDatasByStageIndex.TryGetValue(nStageIdx, out kMap))
            m_CurTheme = kMap.ThemeIndex;
    }

    public void SetNextFloorInfos(int nStageIdx, NextStageState eState)
    {
        m_eNextStageState = eState;
        SetNextStageDatas(nStageIdx);
    }

    public void SetNextStageForLoad(NextStageState eState)
    {
        m_eNextStageState = eState;
        // Process loads the next stage once this flag is set and the flow state is GOOUT_GAME in
        // chapter mode.
        m_bFinishFloor = true;
    }

    // 클리어한 층을 서버에 저장합니다: 응답이 다음 층(m_nNextStageIdx)과 미션을 정합니다.
    public void SetNextFloor()
    {
        NetworkManager.instance.networkSender.SendPutInCharacterInfoReq(NextStageState.NEXT_STAGE);
    }

    public void NextFloor()
    {
        // The save request is sent first, and the floor is cleaned up without waiting for the
        // response.
        SetNextFloor();
        CleanUpFloor(false);
        m_bFinishFloor = false;
    }

    public void SetClearNextTheme()
    {
        m_PreThemeIdx = m_CurTheme;
    }

    public void CleanUpFloor(bool bAll = false)
    {
        // 층을 떠나면 이 층의 이벤트 트리거는 닫습니다 (다음 층을 불러올 때 새로 만듭니다).
        EventTriggerManager.instance.CleanEventTrigger();
        NpcManager.instance.SetNpcActionStop();
        m_bNpcSpawnSeq = false;
        m_bFinishFloor = false;
        if (bAll)
            InitInGameDatas();
    }

    // 스테이지 클리어: 챕터 모드면 클리어를 알리고 결과 창(UI_StageClear)을 띄웁니다.
    public void ClearBossStage()
    {
        // The finish flag and save state are set in every mode. Only chapter mode loads the hidden
        // clear UI, stops auto next floor and sends the clear request.
        m_bFinishFloor = true;
        m_GameSaveState = eGAME_SAVE_STATE.NPCGROUP_ALL_DIE;
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_CHAPTER)
            return;
        m_bAutoNextFloor = false;
        m_uiStageClear = LoadUI<UI_StageClear>(SceneManager.eCOMPONENT.StageClear, false);
        NetworkManager.instance.networkSender.SendClearDungeonReq();
        InGameItemManager.instance.ClearDungeon();
    }

    // 결과 창의 다음: 다음 스테이지가 있으면 그 맵으로 다시 불러오고, 없으면 스테이지 선택으로 돌아갑니다.
    private void GoNextStage()
    {
        MapData kNext = MapManager.instance.GetMapDataByStageIndex(m_nNextStageIdx);
        CleanUpFloor(true);
        // Without map data for the next index, the game returns to the stage lobby with no mode
        // and switches to the contents flow.
        if (kNext != null)
        {
            MapManager.instance.LastPlayMapData = kNext;
            InGameItemManager.instance.GoInGame(SceneManager.instance.GetCurGameMode());
            return;
        }
        SceneManager.instance.GoDirectToStageLobby();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    // 실패: 내 캐릭터가 부활하지 않으면 판을 접고 결과 창을 띄웁니다 (보스 던전은 보스 던전 실패 창). 창의 버튼이 인게임을 떠납니다.
    public void SetIngameFail()
    {
        // The totals are taken before CleanUpFloor(true) resets them. The casts truncate, so 12.7
        // s shows as 12.
        int nTime = (int)m_fGameDurationTime, nExp = (int)m_nTotalGainExp, nGold = (int)m_TotalGainGold;
        CleanUpFloor(true);
        m_bIngameFail = true;
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            m_uiBossDGFail.SetResultInfo();
            m_uiBossDGFail.gameObject.SetActive(true);
            return;
        }
        UI_StageFail kFail = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.StageFail) as UI_StageFail;
        kFail.Init(nTime, nExp, nGold);
    }

    // 장면 이벤트가 끝나거나 건너뛰면: 보스 등장 컷신은 멈추고 그 끝(행의 대상 번호)을 이벤트 트리거에 알린 뒤, UI 와 자동 전투를 다시 켭니다.
    public void SetEndSceneEvent()
    {
        EventTriggerData kData = bossEvtTriggerData;
        // Clearing the field first means a later call, from both skip and finish, skips the boss
        // branch.
        bossEvtTriggerData = null;
        if (kData != null && EventTriggerManager.instance.Cutscene_Boss != null)
        {
            CinemaSceneManager.instance.CutSceneStop(EventTriggerManager.instance.Cutscene_Boss);
            EventTriggerManager.instance.BossSceneEndEvent(kData.ActionTargets[0]);
            SetBossEnterFight();
        }
        // Also removes the skip button through the isCinema setter.
        isCinema = false;
        SetActiveAllUI(true);
        StartAutoPlay();
    }

    public void SetActiveNpcGroupSpawn(bool bActive, int nGroupID)
    {
        NpcManager.instance.SetActiveNpcGroup(nGroupID, bActive);
        // 보스 등장 장면이 없으면 보스는 스폰되면서 싸움에 들어섭니다 (장면이 있으면 그 끝에서).
        NpcManager.NpcSpawnGroupInfo kGroup;
        // Enters the fight only when the group just enabled contains the current boss.
        if (bActive && EventTriggerManager.instance.Cutscene_Boss == null && NpcManager.instance.m_NpcSpawnGroupInfos.TryGetValue(nGroupID, out kGroup) && kGroup.m_NpcObjects.Contains(NpcManager.instance.NpcBoss))
            SetBossEnterFight();
    }

    // 보스가 싸움에 들어서면 보스 HP 바를 켭니다: 보스 던전은 던전의 HP 바(이름과 HP 값)를 씁니다.
    private void SetBossEnterFight()
    {
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            m_uiBossDGHP.SetActiveBossDG_HP(true);
            m_uiBossDGHP.SetBossDG_HP();
            return;
        }
        // Other modes use the shared boss HP bar set for the current mode.
        m_uiBossHP.SetBossHP(SceneManager.instance.GetCurGameMode());
        m_uiBossHP.SetBossInit();
    }

    // 환생 창의 환생(bDouble: 보석으로 두 배): 보상을 받은 뒤 층을 저장하면 그 응답이 1층을 다시 불러오게 합니다.
    public void SetRebirth(bool bDouble)
    {
        m_RebirthFinishInfo = null;
        NetworkManager.instance.networkSender.SendRebirthReward(bDouble);
        // Rebirth starts only if the reward call has filled m_RebirthFinishInfo by the time it
        // returns. Only then is the floor saved with the stored next-stage state.
        m_bRebirthStart = m_RebirthFinishInfo != null;
        if (m_bRebirthStart)
            NetworkManager.instance.networkSender.SendPutInCharacterInfoReq(m_eNextStageState);
    }

    // 환생 창이 열릴 때: 지금 층에서 환생하면 받을 보상입니다 (로컬 서버 OnRebirthReward 와 같은 식).
    public void SetRebirthGoodsReward()
    {
        // Reads the player entry directly, so the player list must be filled.
        PlayerInfo kInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        CExcelData_MAP_FACTOR_DATA kFactor = CExcelData_MAP_FACTOR_DATA.instance;
        int nFloor = kInfo.m_CurFloor;
        // Truncated to an integer. With COEF 2 and QUOT 1, floor 100 gives 100 + 200 = 300.
        m_RebirthExpReward = (int)(nFloor + kFactor.MAP_FACTOR_DATABASE_GetSTAGE_REBORN_EXP_COEF(0) * Mathf.Pow(nFloor, kFactor.MAP_FACTOR_DATABASE_GetSTAGE_REBORN_EXP_QUOT(0)));
        // 코인 보너스(%)는 환생 노드 3(상점 104)이 있을 때만: 그 레벨의 보너스 + 환생 레벨의 코인 획득 비율
        float fBonus = 0;
        ShopData kMedal;
        if (kInfo.myShopPurchaseDic.TryGetValue(104, out kMedal))
            fBonus = SpellBookLvUpFactorData.GetMedalBonus(kMedal.Level) + kInfo.GetAttributeAffect(EAttributeAffect.COIN_GAIN_RATIO).Value;
        // nFloor / 30 is integer division: floors 1 to 29 scale by 0.8, 30 to 59 by 1.0 and 60 to
        // 89 by 1.2.
        float fCoin = Mathf.Round(kFactor.MAP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(0) + kFactor.MAP_FACTOR_DATABASE_GetMEDAL_NORM(0) * Mathf.Pow(nFloor, kFactor.MAP_FACTOR_DATABASE_GetMEDAL_QUOT(0)) * (0.8f + 0.2f * (nFloor / 30)));
        // Coin 100 with a 10% bonus gives 110, then times 1.5 gives 165. Each step truncates.
        m_RebirthCoinReward = (int)((int)(fCoin * (1 + fBonus * 0.01f)) * 1.5f);
    }

    public void SetDropItem(ItemData kItem)
    {
        dropItem = kItem;
    }

    public void SetSimpleCharacterInfo(eGAME_SAVE_STATE eState)
    {
        m_GameSaveState = eState;
        NetworkManager.instance.networkSender.SendSimpleCharacterInfoReq();
    }

    public void SetPutInCharacterInfoForSend(NextStageState eState)
    {
        m_eNextStageState = eState;
    }

    // 캐릭터 변경: 인게임 데이터를 비우고, 인게임에서 바꿨을 때만 인게임 UI 를 다시 켭니다 (로비의 캐릭터 화면에서는 켜지 않음).
    public void SetCharacterChangeDatas()
    {
        InitInGameDatas();
        if (IsInGameFlow)
            SetActiveAllUI(true);
    }

    public void ContentsRenewal()
    {
        if (m_uiInGameTopInfo != null)
            m_uiInGameTopInfo.RefleshAll();
    }
    #endregion

    #region mode
    // 던전으로: 던전 맵을 마지막 플레이 맵으로 두고 그 모드로 인게임을 다시 불러옵니다.
    public void SetMoveToDungeons(SceneManager.eGAMEMODE eMode, RaidManager.SelectedMode eSelected, int nStageIdx)
    {
        // An unknown stage index leaves the previous map in place. CleanUpFloor(false) keeps the
        // run totals.
        RaidManager.instance.m_SelectedMode = eSelected;
        MapData kMap = MapManager.instance.GetMapDataByStageIndex(nStageIdx);
        if (kMap != null)
            MapManager.instance.LastPlayMapData = kMap;
        CleanUpFloor(false);
        InGameItemManager.instance.GoInGame(eMode);
    }

    // 보스 던전 다시 도전: 결과 창을 닫고 같은 난이도로 입장을 요청합니다.
    public void SetEnterBossDungeon(BaseUIComponent kUI)
    {
        if (kUI != null)
            kUI.gameObject.SetActive(false);
        NetworkManager.instance.networkSender.SendEnterBossDungeon(NpcManager.instance.m_SelectedBossDGLevel);
    }

    public void SetExitBossDungeon(BaseUIComponent kUI)
    {
        if (kUI != null)
            kUI.gameObject.SetActive(false);
    }

    // 던전에서 나와 현재 층(챕터)으로 돌아갑니다.
    public void SetExitMode()
    {
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
        // Chapter stage indices are 10000 plus the floor, so floor 25 maps to 10025. This is the
        // inverse of SetNextStageDatas.
        MapData kMap = MapManager.instance.GetMapDataByStageIndex(10000 + GetModefiedCurrentFloor());
        if (kMap != null)
            MapManager.instance.LastPlayMapData = kMap;
        CleanUpFloor(true);
        InGameItemManager.instance.GoInGame(SceneManager.eGAMEMODE.eMODE_CHAPTER);
    }

    // 레벨이 오르면 열림 레벨에 닿은 게임 모드를 로비의 열린 모드 목록에 넣습니다.
    public void SetOpenMode()
    {
        PlayerInfo pInfo = MyPlayer;
        CExcelData_MODE_OPEN_LEVEL kTable = CExcelData_MODE_OPEN_LEVEL.instance;
        if (pInfo == null)
            return;
        Dictionary<eGAMEMODE, MyLobbyManager.GameModeOpenData> dicOpen = MyLobbyManager.instance.m_gModeOpenDataDic;
        for (int i = 0; i < kTable.MODE_OPEN_LEVELBASE_nRecordCount; ++i)
        {
            eGAMEMODE eMode = (eGAMEMODE)kTable.MODE_OPEN_LEVELBASE_GetMODE_TYPE(i);
            uint nOpenLevel = kTable.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL(i);
            // Modes already present are skipped, so repeated calls add each mode once.
            if (!dicOpen.ContainsKey(eMode) && pInfo.level >= nOpenLevel)
                dicOpen.Add(eMode, new MyLobbyManager.GameModeOpenData { mode_Type = eMode, open_Level = nOpenLevel });
        }
    }

    public void SetPvpMode()
    {
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_PVP);
        // Sets the battle status directly without passing through matching.
        m_ePvpStatus = ePVP_STATUS.BATTLEPLAY;
    }

    public ePVP_STATUS GetPvpStatus() { return m_ePvpStatus; }
    public void SetPvpStatus(ePVP_STATUS eStatus) { m_ePvpStatus = eStatus; }

    public void BeginCheck4v4PvpTicketTime() { m_bCheck4v4PvpTicketTime = true; }
    public void StopCheck4v4PvpTicketTime() { m_bCheck4v4PvpTicketTime = false; }

    public void CouponServerDisconnect()
    {
        m_bOffLine = true;
    }

    public bool IsEventNewMarkActive()
    {
        return m_ResetEvent;
    }

    public void SetSimResultUI()
    {
        if (!MainManager.instance.m_bSimReward)
            return;
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.SimulResult);
    }
    #endregion

    #region characters
    public CharacterBase FindCharacterBase(long nObjectID)
    {
        // Players are searched first; only an ID no player holds falls through to the NPC lookup.
        if (PlayerManager.instance.m_PlayerInfo != null)
        {
            for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
            {
                CharacterBase kChar = PlayerManager.instance.m_PlayerInfo[i].playerCharBase;
                if (kChar != null && kChar.m_ObjectID == nObjectID)
                    return kChar;
            }
        }
        return NpcManager.instance.FindCharacterBase(nObjectID);
    }

    public void LoadPlayerAllItems(PlayerInfo pInfo)
    {
        // The root is created even when there is nothing to load, and all item models are parented
        // under it.
        if (m_PlayerAllItemRoot == null)
            m_PlayerAllItemRoot = new GameObject("PlayerAllItemRoot");
        if (pInfo == null || pInfo.curEquipItems == null)
            return;
        foreach (var item in pInfo.curEquipItems.GetEquipedItems())
            CDataManager.SetItemModelObjectData(item.Value, pInfo.jobType, m_PlayerAllItemRoot.transform);
    }

    public void LoadAllOtherPlayerItems()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
            return;
        // Starts at index 1, leaving out the entry at index 0.
        for (int i = 1; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
            LoadPlayerAllItems(PlayerManager.instance.m_PlayerInfo[i]);
    }

    public void LoadPvpPlayerItems()
    {
        LoadAllOtherPlayerItems();
    }

    public void AddSummonAllPartyAffect()
    {
        List<CharacterBase> kList = SummonManager.instance.GetEquipedPetCharacterBase();
        for (int i = 0; i < kList.Count; ++i)
            PlayerManager.instance.GetPartyMemberAbilities().SetEquipSummonPartyAbility(kList[i], 0);
    }

    public void RemoveSummonAllPartyAffect()
    {
        List<CharacterBase> kList = SummonManager.instance.GetEquipedPetCharacterBase();
        for (int i = 0; i < kList.Count; ++i)
            PlayerManager.instance.GetPartyMemberAbilities().RemoveSummonPartyAbility(kList[i], 0);
    }

    public void SetHideSummon(bool bHide)
    {
        List<CharacterBase> kList = SummonManager.instance.GetEquipedPetCharacterBase();
        for (int i = 0; i < kList.Count; ++i)
            kList[i].gameObject.SetActive(!bHide);
    }

    public void UiEquipSummonHpRefresh(CharacterBase kSummon)
    {
        NpcInfo.NpcProp kProp = kSummon.m_CharAi.GetNpcProp();
        // A negative equip index means the summon has no slot bar, so nothing is updated.
        if (m_uiIngameSummonInfo != null && kProp != null && kProp.Summon_EquipIndex >= 0)
            m_uiIngameSummonInfo.Set_HPBar(kProp.Summon_EquipIndex, kSummon.damageCalculationData.fMAX_HIT_POINT, kSummon.damageCalculationData.fCURRENT_HIT_POINT, false);
    }

    public void UiSetEquipSummon(NpcInfo.NpcProp kProp, int nSlot)
    {
        if (m_uiIngameSummonInfo != null)
            m_uiIngameSummonInfo.SetSummonSlot(kProp, nSlot);
    }

    public void UISetEquipSummonDie(NpcInfo.NpcProp kProp, bool bDie)
    {
        // The die flag is stored even when the summon UI is not loaded.
        if (kProp != null)
            kProp.Summon_Check_Die = bDie;
        if (m_uiIngameSummonInfo != null && kProp != null && kProp.Summon_EquipIndex >= 0)
            m_uiIngameSummonInfo.Set_PlSummonSlot(kProp.Summon_EquipIndex, !bDie);
    }

    public void UiIngameSummonSetActive(bool bActive)
    {
        if (m_uiIngameSummonInfo != null)
            m_uiIngameSummonInfo.gameObject.SetActive(bActive);
    }

    public void SetActiveAllSummonHpBar(bool bActive)
    {
        List<CharacterBase> kList = SummonManager.instance.GetEquipedPetCharacterBase();
        for (int i = 0; i < kList.Count; ++i)
        {
            // Summons without an HPbar component are skipped.
            HPbar kBar = kList[i].GetComponent<HPbar>();
            if (kBar != null)
                kBar.enabled = bActive;
        }
    }
    #endregion

    #region ui
    private static void SetActive(Component kUI, bool bActive)
    {
        // Unity's == also treats destroyed panels as null, so they are skipped.
        if (kUI != null)
            kUI.gameObject.SetActive(bActive);
    }

    public void SetHideUI(bool bShow)
    {
        // The hidden flag is always recorded, but panels are toggled only in the in-game flow.
        m_bHideUI = !bShow;
        // 로비 흐름에서 연 인벤토리·상점이 닫힐 때 숨겨 둔 인게임 UI를 켜지 않습니다.
        if (IsInGameFlow)
            SetActiveIngameUI(bShow);
    }

    public void HideUI()
    {
        SetHideUI(false);
    }

    public void SetActiveIngameUI(bool bActive)
    {
        // The info panel and combo are not part of this group; SetActiveAllUI adds them.
        IsShowing = bActive;
        SetActive(m_uiIngameButtons, bActive);
        SetActive(m_uiDPad, bActive);
        SetActive(m_uiIngameCharInfo, bActive);
        SetActive(m_uiIngameSummonInfo, bActive);
        if (m_uiPotionButtons != null)
            m_uiPotionButtons.SetActive(bActive);   // 포션 버튼은 켜질 때 자동 포션과 쿨타임을 되살립니다
        SetActive(m_uiIngameFloor, bActive);
        SetActive(m_uiInGameTopInfo, bActive);
        SetActive(m_uiIngameMenu, bActive);
        SetActive(m_uiMenu, bActive);
    }

    public void SetActiveAllUI(bool bActive)
    {
        SetActiveIngameUI(bActive);
        SetActive(m_uiInGameInfo, bActive);
        SetActive(m_uiCombo, bActive);
    }

    public void SetActiveInGameCharInfo(bool bActive) { SetActive(m_uiIngameCharInfo, bActive); }
    public void SetActiveInGameMenu(bool bActive) { SetActive(m_uiIngameMenu, bActive); }
    public void SetActiveUiMenu(bool bActive) { SetActive(m_uiMenu, bActive); }
    /// <summary>
    /// Shows or hides both the pop-up menu and the in-game menu bar together.
    /// </summary>
    public void SetMenuUIActive(bool bActive) { SetActive(m_uiMenu, bActive); SetActive(m_uiIngameMenu, bActive); }
    #endregion
}
