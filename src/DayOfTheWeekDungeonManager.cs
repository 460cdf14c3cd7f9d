using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;
using blame_messages;

/// <summary>
/// 요일 던전을 제어하기 위한 클래스;
/// </summary>
public class DayOfTheWeekDungeonManager : IxbeTra
{
    private int m_nMapIndex;
    private int m_nStageIndex;

    private blame_messages.DayoftheWeek m_eDayOfTheWeek;
    private blame_messages.DayoftheWeek m_eToday;
    private blame_messages.DungeonLevel m_eDungeonLevel;

    private bool m_bFirstDayOfTheWeek;
    private bool m_bFreePassUse;

    public DayOfTheWeekDungeonManager() 
    {
        
    }

    /// <summary>
    /// 싱글톤
    /// </summary>
    private static DayOfTheWeekDungeonManager m_Instance = null;
    /// <summary>
    /// Created on first access. With a MainManager present the manager lives as a component on a
    /// created object; otherwise it is a plain instance. Either way Initialize runs once, right
    /// after creation.
    /// </summary>
    public static DayOfTheWeekDungeonManager instance
    {
        get
        {
            if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if(MainManager.instance != null)
                {
                    m_Instance = IxbeTra.CreateManager(typeof(DayOfTheWeekDungeonManager).Name).AddComponent<DayOfTheWeekDungeonManager>();
                }
                else
                {
                    m_Instance = new DayOfTheWeekDungeonManager();
                }

                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    public override void Initialize()
    {
        // DayOfWeek numbers Sunday as 0 through Saturday as 6, so this cast relies on DayoftheWeek
        // using the same order; eWEEK_TYPE in EventMapData follows it too.
        m_eDayOfTheWeek = (blame_messages.DayoftheWeek)System.DateTime.Now.DayOfWeek;
        // The selected weekday starts equal to today and can be changed later through
        // eDayOfTheWeek, while eToday keeps the day the manager was created on.
        m_eToday = m_eDayOfTheWeek;
        // Zero is the first DungeonLevel value, used as the default difficulty.
        m_eDungeonLevel = 0;

        m_bFirstDayOfTheWeek = false;
        m_bFreePassUse = false;
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Process()
    {

    }

    /// <summary>
    /// 로비에서 던전으로 들어가기 전에 값을 셋팅해준다.
    /// </summary>
    public void FirstStart()
    {
        m_nStageIndex = 0;
    }

    /// <summary>
    /// 로비에서 던전으로 들어감
    /// </summary>
    public void LobbyDungeonJoin()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.DayOfTheWeekDungeon);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);
    }

    /// <summary>
    /// 던전을 시작한다.
    /// </summary>
    public void DungeonStart()
    {
        // The event map table is indexed first by weekday and then by difficulty, so both casts
        // must fall inside the loaded table or the lookup throws.
        EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)DayOfTheWeekDungeonManager.instance.eDungeonLevel];
        DayOfTheWeekDungeonManager.instance.nMapIndex = eventMapData.nStartStageIndex;
        // Sets the stage counter back to zero after the start map is chosen, so each run counts
        // its stages from the first one.
        FirstStart();

        SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        NpcManager.instance.ClearLists();
        
        // The first stage gets its trigger index from the map table through the sequence index,
        // as NextStageStart does.
        SpawnDataManager.instance.EventTriggerIndex = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX(CDataManager.dyMapDataSequenceIndex[(uint)DayOfTheWeekDungeonManager.instance.nMapIndex]);
        MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)DayOfTheWeekDungeonManager.instance.nMapIndex]);
        InGameManager.instance.m_bOffLine = true;

        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON);
        // The game mode and map name must be set before the flow changes to in-game, because
        // loading reads them.
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
    }

    /// <summary>
    /// 축복의 성물을 선택하고 다음 
    /// 전투씬으로 넘어간다.
    /// </summary>
    /// <param name="p_nMapIndex"></param>
    public void NextStage(int p_nMapIndex)
    {
        // The stage counter goes up here, before the coroutine runs, so it already holds the new
        // stage during the transition.
        m_nStageIndex++;
        m_nMapIndex = p_nMapIndex;
        // Runs on MainManager, so this method needs a MainManager to exist, even when this manager
        // was built without one.
        MainManager.instance.StartCoroutine(DayOfTheWeekDungeonNextStage());
    }

    /// <summary>
    /// 던전 스테이지 끝나고 다음 스테이지로 이동
    /// </summary>
    /// <returns></returns>
    IEnumerator DayOfTheWeekDungeonNextStage()
    {
        // 페이드 아웃
        yield return new WaitForSeconds(0.75f);
        // Waits 0.75 seconds, then fades out, then waits another 0.15 seconds before ending the
        // in-game state, so the fade has started before the stage is torn down.
        UI_Fade fade = (UI_Fade)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Fade);
        fade.Init(UI_Fade.eSTATE.OUT, null);

        // 인게임 매니저 상태 변경
        yield return new WaitForSeconds(0.15f);
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;

        // 이펙트 리소스 매니저 
        EffectResourcesManager.instance.m_EffectResObj.Clear();

        // 현재 씬 정보를 초기화 해준다. 이 부분에서 맵이 먼저 없어질 가능성이 있으므로 맵을 없애기 전에 미리 초기화를 한다.
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        CameraManager mainCam = Camera.main.GetComponent<CameraManager>();
        mainCam.RollBackCameraDistMode();

        SpawnDataManager.instance.InitSpawnData();

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

        InGameManager.instance.m_bOffLine = true;

        // 애니메이션 멈춘다.
        for (int i = 0; i < NpcManager.instance.GetNpcTargetsBySpwaned().Count; i++)
        {
            CharacterBase cBase = NpcManager.instance.GetNpcTargetsBySpwaned()[i];

            if (cBase.m_CharAi != null)
            {
                NpcInfo.NpcProp npcProp = cBase.m_CharAi.GetNpcProp();
                if (npcProp != null && npcProp.Npc_Type == eNPC_TYPE.eMONSTER)
                    cBase.ksAnimation.GetAnimation(cBase.ksAnimation.GetCurrentClipName()).speed = 0;
            }
        }

        // Resumes the game after the monsters are frozen, so the game runs again but they stay
        // still until the scene changes.
        InGameManager.instance.ResumeGame();

        // 씬을 완전 꺼준다음에 이슈가 있어서 조정한다.
        SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.VILLAGE);
        NpcManager.instance.m_dropItems = null;

        // 몬스터 넣다 빼다 이슈.
        SpawnDataManager.instance.InitSpawnData();

        // 로딩
        UI_Loading loading = (UI_Loading)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Loading);

        // Holds for half a second so the loading UI is on screen before the next stage starts
        // building.
        yield return new WaitForSeconds(0.5f);

        instance.NextStageStart();

        // The loading UI is removed 0.1 seconds after the next stage's flow change has been
        // requested.
        loading.DestroyLoadingUI(0.1f);

        yield break;
    }

    /// <summary>
    /// 던전 스테이지 시작
    /// </summary>
    public void NextStageStart()
    {
        SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        NpcManager.instance.ClearLists();
        // Looks the trigger index up in the map table, as DungeonStart does.
        SpawnDataManager.instance.EventTriggerIndex = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX(CDataManager.dyMapDataSequenceIndex[(uint)DayOfTheWeekDungeonManager.instance.nMapIndex]);
        MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)DayOfTheWeekDungeonManager.instance.nMapIndex]);
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
    }

    /// <summary>
    /// 클리어 보상 받음.
    /// </summary>
    /// <param name="clrMsg"></param>
    public void ClearDungeon(ClearDayDungeonRepl clrMsg)
    {

    }

    /// <summary>
    /// 메인 로비로 이동
    /// </summary>
    void GoToMainLobby()
    {
        // Resume is called before leaving, so the lobby does not open with the game still paused.
        InGameManager.instance.ResumeGame();
        SceneManager.instance.GoDirectToMyLobby();
        EventTriggerManager.instance.Destroy();
        EffectResourcesManager.instance.m_EffectResObj.Clear();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    /// <summary>
    /// 맵 인덱스
    /// </summary>
    public int nMapIndex
    {
        get { return m_nMapIndex; }
        set { m_nMapIndex = value; }
    }

    /// <summary>
    /// 스테이지 인덱스
    /// </summary>
    public int nStageIndex
    {
        get { return m_nStageIndex; }
        set { m_nStageIndex = value; }
    }

    /// <summary>
    /// 요일
    /// </summary>
    public blame_messages.DayoftheWeek eDayOfTheWeek
    {
        get { return m_eDayOfTheWeek; }
        set { m_eDayOfTheWeek = value; }
    }

    /// <summary>
    /// 오늘
    /// </summary>
    public blame_messages.DayoftheWeek eToday
    {
        get { return m_eToday; }
        set { m_eToday = value; }
    }

    /// <summary>
    /// 던전 레벨
    /// </summary>
    public blame_messages.DungeonLevel eDungeonLevel
    {
        get { return m_eDungeonLevel; }
        set { m_eDungeonLevel = value; }
    }

    /// <summary>
    /// 처음 들어가는 날인가? 
    /// </summary>
    public bool bFirstDayOfTheWeek
    {
        get { return m_bFirstDayOfTheWeek; }
        set { m_bFirstDayOfTheWeek = value; }
    }

    /// <summary>
    /// 무료 이용권을 사용했는가?
    /// </summary>
    public bool bFreePassUse
    {
        get { return m_bFreePassUse; }
        set { m_bFreePassUse = value; }
    }
}
