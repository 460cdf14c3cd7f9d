/*
 * Tracks which screen is shown through a stack of scene states whose top is the current screen,
 * and keeps one cached instance per UI component kind. Screens and components load from prefabs
 * named after their enum values. The shop, inventory, blacksmith and mission screens instead reuse
 * UI objects owned by the in-game and menu managers. Process, in the contents flow, shows the
 * stack top when it differs from the shown screen, so methods that only rewrite the stack take
 * effect on its next call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ObteVex;

/// <summary>
/// 씬(화면) 상태와 UI 컴포넌트를 관리합니다. 각 UI는 Resources의 "UI/Prefabs/UI_이름" 프리팹에서 만들어집니다.
/// </summary>
public class SceneManager : IxbeTra
{
    public enum eSCENE_STATE
    {
        None, Title, CreateCharacter, CharacterLobby, ChangeCharacter, MyLobby, Village, WorldMap, StageSelect, StageNewLobby,
        BattleLobby, Inventory, BlacksmithShop, Smithy, Shop, Mission, QuestBook, Friend, AttendNew, ShowReward, Scenario,
        PvpManagement, FreeFightManagement, RaidLobby, PopupRaidDungeonInfo, TrialTowerLobby, DayOfTheWeekDungeon,
        GoldDungeonLobby, SoulStoneManagement,
    }

    public enum eCOMPONENT
    {
        Indicator, Talk, ItemPopup, TopInfo, BackButton, Mail, DPad, Inventory_Compare, CameraViewChange, Timer, InGameButtons,
        TransparencyBlock, InventoryItems, InGameCharacterInfo, Skill, JewelEtcPopup, ItemPopup_Friend, CharacterSelect,
        PopupRaidRebirth, MaintenancePopup, Loading, InGameScenario, InGameHotTime, HotTimePopup, Toughen, Inventory,
        VillageCharacterListPopup, ReceiveMail, RaidEnd, PvpReadyCountDown, Composition, ChangeJewelPopup, ToughenResultPopup,
        ToughenJewel_RightPopup, Skill_Equip, SimulResult, MyCharacterInfo, InGameEnchant, Fade, DeleteCharacterPopup,
        DecompositionResultItem, DailyDGClear, Chat, BuySkillPoint, WeeklyRewardInfo, VillagePCInfoPopup, Tutorial_1Floor,
        RisenPopup, ResultBossDungeon, RebirthNotice, Ranking, RaidInvite, PvpLobbyPopupTwoButton, PvpLobbyPopupOneButton,
        ProductionItemPopup, NewItemPopup, Menu, InGameFreeFightInfo, FriendCharacterInfo, Event, EquipJewelPopup,
        DayOftheWeekDungeonReentry, DailyStreakRewardInfo, ComposeJewel_RightPopup, ComposeJewelResultPopup, Combo, Chat_User,
        Chat_Option, BossHP, BossDungeonLobby, BossDungeonFail, BossDG_HP, AdvanceResultPopup, Version, ToughenJewel, Text,
        StageMission, ScenarioReward, ScenarioFail, ScenarioClear, RankingRewardInfo, Quest, PvpLoading, PvpHighRankers, PvpEnd,
        PromotionResult, Option, NpcTestTool, MyCharacterItemInfo, MissionReward, Mission, JumpFloor, Jewel_CenterPopup,
        ItemProduction, InGameMenu, InGameInfo, GoldDungeonResult, GameStart, FriendInfo, FreeFightEnd, Decomposition,
        DayOfTheWeekFail, DailyDGFail, Coupon, ChangeItemSocket, BattleEnd, Achievement,
        NChapter_1, NChapter_2, NChapter_3, NChapter_4, NChapter_5, TrialDungeonClear, TrialDungeonFail,
        InGameTopInfo, PotionButtons, InGameFloor, InGameSummonInfo, Shop, Summon, PurchasePopup, FreePotionPopup, ImmortalityShop,
        StageClear, InGamePause, StageFail, SkipCinema,
        Rebirth, DungeonsLobby,
    }

    // PlayerManager.m_bCheckAutoInMpde 는 모드 값을 인덱스로 씁니다 (13개).
    public enum eGAMEMODE
    {
        eMODE_NONE, eMODE_CHAPTER, eMODE_RAID, eMODE_BOSS, eMODE_PVP, eMODE_DAILY, eMODE_FREEFIGHT,
        eMODE_DAY_OF_THE_WEEK_DUNGEON, eMODE_TRIAL_DUNGEON, eGOLD_DUNGEON, eNONSYNC_PVP, eNPC_TEST_TOOL, eMODE_SCENARIO,
    }

    public enum eMAP_CREATE_TYPE
    {
        NONE, IN_GAME, UI, VILLAGE, LOBBY,
    }

    private const string UI_PATH = "UI/Prefabs/UI_";
    private static SceneManager m_Instance = null;

    /// <summary>
    /// One entry per component kind; an entry may point at a destroyed object, and the lookups
    /// treat that as missing.
    /// </summary>
    private Dictionary<eCOMPONENT, BaseUIComponent> m_dicComponent = new Dictionary<eCOMPONENT, BaseUIComponent>();
    private Stack<eSCENE_STATE> m_SceneStack = new Stack<eSCENE_STATE>();
    /// <summary>
    /// The object of the screen on show; for the borrowed screens it belongs to another manager.
    /// </summary>
    private MonoBehaviour m_CurScene;
    /// <summary>
    /// The state ShowScene last built; Process compares it with the stack top to decide whether to
    /// rebuild.
    /// </summary>
    private eSCENE_STATE m_eShownScene = eSCENE_STATE.None;
    private eGAMEMODE m_eCurGameMode = eGAMEMODE.eMODE_NONE;
    private eMAP_CREATE_TYPE m_eCurMapCreateType = eMAP_CREATE_TYPE.NONE;

    public static SceneManager instance
    {
        get
        {
            // The object cast catches a never-assigned reference, and Unity's equality also
            // catches a destroyed manager, which is rebuilt while MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(SceneManager).Name).AddComponent<SceneManager>();
                else
                    m_Instance = new SceneManager();
            }
            return m_Instance;
        }
    }

    // 로비 흐름에서는 스택 맨 위 씬이 보이도록 합니다 (ResetSceneStack 후 흐름을 바꾸면 그 씬이 열립니다).
    public override void Process()
    {
        if (MainManager.instance == null || MainManager.instance.currentFlow != eMAIN_FLOW.eCONTENTS)
            return;
        // 상점, 인벤토리, 대장간, 미션은 닫히면(숨으면) 빌려 온 UI 묶음에 남기고 이전 화면으로 돌아갑니다.
        if ((m_eShownScene == eSCENE_STATE.Shop || m_eShownScene == eSCENE_STATE.Inventory || m_eShownScene == eSCENE_STATE.BlacksmithShop || m_eShownScene == eSCENE_STATE.Mission)
            && m_CurScene != null && !m_CurScene.gameObject.activeSelf)
        {
            // Clearing the reference first keeps DestroyScene, reached through GoPrevScene, from
            // destroying the borrowed UI object.
            m_CurScene = null;
            GoPrevScene();
            return;
        }
        eSCENE_STATE eTop = GetCurSceneState();
        // For example, after GoDirectToMyLobby the top is MyLobby while the shown state differs,
        // so this call builds MyLobby.
        if (eTop != eSCENE_STATE.None && (eTop != m_eShownScene || m_CurScene == null))
            ShowScene(eTop);
    }

    #region engine scene
    public static void LoadScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded
    {
        add { UnityEngine.SceneManagement.SceneManager.sceneLoaded += value; }
        remove { UnityEngine.SceneManagement.SceneManager.sceneLoaded -= value; }
    }
    #endregion

    #region UI load
    // UI 카메라 밑에 프리팹을 만듭니다. 프리팹이 없으면 같은 이름의 UI 클래스를 빈 오브젝트에 붙여 만듭니다.
    private static GameObject LoadUI(string strName)
    {
        // For example, eCOMPONENT.Chat loads "UI/Prefabs/UI_Chat" and, failing that, looks for a
        // class named UI_Chat.
        string strPath = UI_PATH + strName;
        // Existence is checked with Resources.Load, while creation goes through KSResource, which
        // uses the external loader when one is set.
        GameObject kObj = Resources.Load(strPath, typeof(GameObject)) != null ? KSUIManager.CreateUI(strPath) : null;
        if (kObj == null)
        {
            kObj = new GameObject();
            GameObject kUICamera = GameObject.FindGameObjectWithTag("UICamera");
            if (kUICamera != null)
            {
                kObj.transform.parent = kUICamera.transform;
                kObj.layer = kUICamera.layer;
            }
            System.Type kType = typeof(SceneManager).Assembly.GetType("UI_" + strName);
            // Only a concrete MonoBehaviour type from this assembly is attached; otherwise the
            // object stays empty.
            if (kType != null && typeof(MonoBehaviour).IsAssignableFrom(kType) && !kType.IsAbstract)
                kObj.AddComponent(kType);
        }
        // The name is set on both paths, so every UI object is named UI_ plus its enum name.
        kObj.name = "UI_" + strName;
        return kObj;
    }

    public BaseUIComponent SetUIComponent(eCOMPONENT eComponent)
    {
        BaseUIComponent kComponent;
        // 이미 있는 컴포넌트는 그대로 돌려줍니다: 스스로 숨는 창은 자기 Show 로 열립니다.
        if (m_dicComponent.TryGetValue(eComponent, out kComponent) && kComponent != null)
            return kComponent;
        GameObject kObj = LoadUI(eComponent.ToString());
        kComponent = kObj.GetComponent<BaseUIComponent>();
        if (kComponent == null)
            kComponent = kObj.AddComponent<BaseUIComponent>();
        m_dicComponent[eComponent] = kComponent;
        return kComponent;
    }

    public BaseUIComponent GetUIComponent(eCOMPONENT eComponent)
    {
        BaseUIComponent kComponent;
        if (m_dicComponent.TryGetValue(eComponent, out kComponent) && kComponent != null)
            return kComponent;
        return null;
    }

    public void DeleteUIComponent(eCOMPONENT eComponent)
    {
        BaseUIComponent kComponent;
        if (!m_dicComponent.TryGetValue(eComponent, out kComponent))
            return;
        // The entry is removed even when its object is already destroyed.
        m_dicComponent.Remove(eComponent);
        if (kComponent != null)
            Destroy(kComponent.gameObject);
    }
    #endregion

    #region scene
    // 스택의 맨 위가 현재 씬입니다.
    public MonoBehaviour SetSceneState(eSCENE_STATE eState)
    {
        m_SceneStack.Push(eState);
        // Pushing before showing makes the new state the top that Process compares against, so it
        // is not built a second time.
        ShowScene(eState);
        return m_CurScene;
    }

    public void GoPrevScene()
    {
        if (m_SceneStack.Count > 0)
            m_SceneStack.Pop();
        // An empty stack falls back to MyLobby, so going back from the last screen lands there.
        if (m_SceneStack.Count == 0)
            m_SceneStack.Push(eSCENE_STATE.MyLobby);
        ShowScene(m_SceneStack.Peek());
    }

    // 새 씬 스택으로 갈아탈 때 열려 있던 UI 컴포넌트는 모두 지웁니다 (호출하는 쪽: "마이로비 이외의 UI 전부 삭제").
    public void ResetSceneStack(Stack<eSCENE_STATE> kStack)
    {
        // The object in m_CurScene is not destroyed here; Process replaces it when the new top
        // differs from the shown state.
        foreach (BaseUIComponent kComponent in m_dicComponent.Values)
            if (kComponent != null)
                Destroy(kComponent.gameObject);
        m_dicComponent.Clear();
        eSCENE_STATE[] arr = kStack.ToArray();
        m_SceneStack.Clear();
        // ToArray lists the top first, so pushing from the end restores the same order:
        // StageNewLobby over StageSelect over MyLobby gives [StageNewLobby, StageSelect, MyLobby],
        // and the rebuilt stack again has StageNewLobby on top.
        for (int i = arr.Length - 1; i >= 0; --i)
            m_SceneStack.Push(arr[i]);
    }

    public void GoDirectToMyLobby()
    {
        // Only the stack changes; the shown screen changes at the next Process call.
        m_SceneStack.Clear();
        m_SceneStack.Push(eSCENE_STATE.MyLobby);
    }

    public void GoDirectToStageLobby()
    {
        m_SceneStack.Clear();
        m_SceneStack.Push(eSCENE_STATE.MyLobby);
        m_SceneStack.Push(eSCENE_STATE.StageSelect);
        // Three levels are left, so going back twice passes through StageSelect to MyLobby.
        m_SceneStack.Push(eSCENE_STATE.StageNewLobby);
    }

    public eSCENE_STATE GetCurSceneState()
    {
        return m_SceneStack.Count > 0 ? m_SceneStack.Peek() : eSCENE_STATE.None;
    }

    public eSCENE_STATE GetPrevScene()
    {
        if (m_SceneStack.Count < 2)
            return eSCENE_STATE.None;
        eSCENE_STATE[] arr = m_SceneStack.ToArray();
        // Index 1 of the top-first array is the entry just below the top.
        return arr[1];
    }

    public MonoBehaviour GetCurrentScene()
    {
        return m_CurScene;
    }

    private void ShowScene(eSCENE_STATE eState)
    {
        // The previous screen object is destroyed before the new one is made, so only one built
        // screen exists at a time.
        DestroyScene();
        m_eShownScene = eState;
        // 로비 흐름의 화면들은 인게임 UI 묶음(상점, 메뉴 ...)을 찾으므로 숨긴 채 먼저 불러 둡니다.
        if (MainManager.instance != null && MainManager.instance.currentFlow == eMAIN_FLOW.eCONTENTS)
            InGameManager.instance.LoadMenuUI();
        // 상점 씬은 구매 응답이 찾는 인게임 UI 묶음의 상점을 씁니다 (Awake에서 스스로 숨으므로 Show로 엽니다).
        if (eState == eSCENE_STATE.Shop)
        {
            // Called here as well, so the shop exists even outside the contents flow.
            InGameManager.instance.LoadMenuUI();
            m_CurScene = InGameManager.instance.m_uiShop;
            InGameManager.instance.m_uiShop.Show();
            return;
        }
        // 인벤토리와 대장간도 인게임 UI 묶음의 것을 엽니다 (대장간은 골드 동기화 응답에서 열림).
        InGameManager kGame = InGameManager.instance;
        if (eState == eSCENE_STATE.Inventory)
        {
            m_CurScene = kGame.m_uiInven;
            // The inventory opens through its own activation call rather than by loading a prefab.
            kGame.m_uiInven.SetActiveInventory(true);
            return;
        }
        // Without a blacksmith object in the in-game UI, this state falls through to the generic
        // prefab load below.
        if (eState == eSCENE_STATE.BlacksmithShop && kGame.m_uiBlacksmithShop != null)
        {
            m_CurScene = kGame.m_uiBlacksmithShop;
            kGame.m_uiBlacksmithShop.RequestOpen();
            return;
        }
        // 미션은 메뉴의 미션 창으로 엽니다: 보상 응답은 메뉴 상태가 MISSION 이고 m_uiMission 이 있을 때 보여 줍니다.
        if (eState == eSCENE_STATE.Mission)
        {
            UI_Menu.Instance.SetState(UI_Menu.eSTATE.MISSION);
            m_CurScene = UI_Menu.Instance.m_uiMission;
            return;
        }
        GameObject kObj = LoadUI(eState.ToString());
        // The scene component is chosen in this order: a BaseScene, then any MonoBehaviour on the
        // object, and as a last resort a bare BaseScene, so m_CurScene is set after a generic
        // load.
        m_CurScene = kObj.GetComponent<BaseScene>();
        if (m_CurScene == null)
            m_CurScene = kObj.GetComponent<MonoBehaviour>();
        if (m_CurScene == null)
            m_CurScene = kObj.AddComponent<BaseScene>();
    }

    public void DestroyScene()
    {
        if (m_CurScene != null)
            Destroy(m_CurScene.gameObject);
        m_CurScene = null;
        // Resetting the shown state lets Process rebuild the stack top on its next call in the
        // contents flow, so DestroyScene alone does not keep a screen closed there.
        m_eShownScene = eSCENE_STATE.None;
    }
    #endregion

    #region mode
    public eGAMEMODE GetCurGameMode() { return m_eCurGameMode; }
    public void SetCurGameMode(eGAMEMODE eMode) { m_eCurGameMode = eMode; }
    /// <summary>
    /// Writes the same field as SetCurGameMode.
    /// </summary>
    public void SetSelectedGameMode(eGAMEMODE eMode) { m_eCurGameMode = eMode; }
    public eMAP_CREATE_TYPE GetCurMapCreateType() { return m_eCurMapCreateType; }
    public void SetCurMapCreateType(eMAP_CREATE_TYPE eType) { m_eCurMapCreateType = eType; }
    #endregion
}
