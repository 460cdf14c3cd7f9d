/*
 * Runs a table-driven chain of in-game triggers. Initialize loads the trigger entries for the
 * current spawn index and wraps each one in an EventTriggerChecker, kept in table order. It also
 * prepares the cutscenes, buff skills, music and mode UI. Each Process call scans the checkers,
 * runs the action of any checker in RUN_TRIGGER, closes it, and then opens or closes follow-up
 * checkers by trigger index with a percent chance. Actions spawn, kill, move, buff or restate
 * NPCs, start boss or talk scenes, report mission results, or rewind the chain to an earlier
 * trigger and revive monsters. Scene start actions block the potion cooldown, and the public
 * scene-end callbacks restore UI and unblock it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide trigger runner built on ObteVex.IxbeTra; its Initialize, Process and Destroy
/// overrides are the entry points, and the singleton below adds it as a component at play time.
/// </summary>
public class EventTriggerManager : ObteVex.IxbeTra
{
    #region Constants
    /// <summary>
    /// Size of m_ExtraGroupArr and m_TgrIdxExtraGrp. SetDieGroupArrAsIndex shifts slots 0 and 1 by
    /// literal index when both are full, so changing this value needs that shift rewritten as well.
    /// </summary>
    private const int EXTRA_GROUP_MAX = 2;
    /// <summary>
    /// Marks an unused slot in the two extra-group arrays. GetEmptyIdxOfDieGroupArr and
    /// Run_ResetExtraGroup compare against a literal -1, so this value must stay -1 for them to
    /// agree.
    /// </summary>
    private const int EMPTY_VALUE = -1;
    #endregion Constants

    #region Variables
    /// <summary>
    /// One checker per entry of m_CurDatas, in the same order, so a position in this list is also a
    /// position in m_CurDatas. Run_ResetConditionState swaps in a freshly built list, and
    /// CleanEventTrigger sets it to null, which makes Process skip all checking.
    /// </summary>
    public List<EventTriggerChecker> m_eventTriggerCheckers;
    /// <summary>
    /// Trigger entries for the current spawn set, looked up in CDataManager.dyEventTriggerData by
    /// SpawnDataManager's EventTriggerIndex; every list position used in this class indexes into
    /// it.
    /// </summary>
    private List<EventTriggerData> m_CurDatas = null;

    public GameObject m_goVictoryAni = null;

    /// <summary>
    /// Position in m_CurDatas of the last RESET_CONDITION_STATUS entry, or 0 when there is none. A
    /// value of 0 makes InitExtraGroupArr do nothing.
    /// </summary>
    private int m_ResetIndex = 0;
    /// <summary>
    /// Position in m_CurDatas of the last START_SCENE_EVENT entry. Checkers before it are closed by
    /// the boss button, and revival during a rewind stops just before it.
    /// </summary>
    private int m_BossTriggerIndex = 0;
    /// <summary>
    /// Set to true when a rewind runs; Initialize and CleanEventTrigger set it back to false. Other
    /// code reads it through IsResetChecker.
    /// </summary>
    private bool m_bResetChecker = false;
    /// <summary>
    /// Gate for Process. Initialize sets it to true and InvokeStop sets it to false.
    /// </summary>
    public bool m_bTriggerCheckStart = false;
    public float StartTime;
    public float second;

    /// <summary>
    /// Up to two spawn group numbers that a rewind must not revive (see CanResetNpcAlive);
    /// Run_ResetExtraGroup brings them back later. A slot holding EMPTY_VALUE is free.
    /// </summary>
    public int[] m_ExtraGroupArr;                   //dg_ice17-1
    /// <summary>
    /// Runs parallel to m_ExtraGroupArr and holds, for each slot, the trigger index that spawned
    /// that group. Wherever it indexes m_eventTriggerCheckers it is reduced by one, which treats a
    /// stored value as one more than a list position.
    /// </summary>
    public int[] m_TgrIdxExtraGrp;
    /// <summary>
    /// Set from data.TriggerIndex each time Run_Spawn handles an NPC spawn, and read by
    /// SetDieGroupArrAsIndex as a position into m_CurDatas.
    /// </summary>
    private int m_CurTriggerDataIndex;              //dg_goblin7-1

    /// <summary>
    /// Set to true by TurnOnBossTriggerByButtonBoss, and back to false by Initialize and
    /// CleanEventTrigger.
    /// </summary>
    public bool m_bPressButtonBoss;

    private int preTargetIdx;
    #endregion Variable

    #region Properties
    public CameraManager m_cameraManager { get; private set; }
    /// <summary>
    /// Filled in Initialize only when a boss NPC exists; otherwise it stays null and any Cutscene
    /// found in the scene is deactivated.
    /// </summary>
    public CinemaDirector.Cutscene Cutscene_Boss { get; private set; }
    public CinemaDirector.Cutscene Cutscene_BossDie { get; private set; }
    public CinemaDirector.Cutscene Cutscene_Victory { get; private set; }
    /// <summary>
    /// True from the start of a TALK_EVENT until the talk UI's completion callback runs.
    /// </summary>
    public bool IsTalking { get; private set; }
    /// <summary>
    /// Shared list of finished scene or talk ids. Each checker gets this same list object when it
    /// is built, so Initialize must create it before GetEventTriggerCheckers runs.
    /// BossSceneEndEvent and the talk callback append to it.
    /// </summary>
    public List<int> EndScenEventTrigger { get; private set; }
    #endregion Properties


    #region MonoSingleton
    static EventTriggerManager m_Instance = null;
    public static EventTriggerManager instance
    {
        get
        {
            // The cast to object tests for a real null reference. The second test uses Unity's
            // overloaded == operator, which also reports a destroyed component as null during
            // play, so the instance is then created again.
            if ((object)m_Instance == null || (Application.isPlaying && m_Instance == null))
            {
                if (Application.isPlaying)
                {
                    // At play time the instance has to be added as a component to the GameObject
                    // returned by CreateManager. Outside play mode a plain instance is made with
                    // new.
                    m_Instance = CreateManager(typeof(EventTriggerManager).Name).AddComponent<EventTriggerManager>();
                }
                else
                {
                    m_Instance = new EventTriggerManager();
                }
            }
            return m_Instance;
        }
    }
    #endregion MonoSingleton


    #region IxbeTra Overrides
    // 초기화
    public override void Initialize()
    {
        // Must be created before GetEventTriggerCheckers, because each checker is built with a
        // reference to this list.
        EndScenEventTrigger = new List<int>();

        // The uint cast assumes EventTriggerIndex is non-negative. If the key is not present, the
        // dictionary lookup throws and the rest of Initialize does not run.
        m_CurDatas = CDataManager.dyEventTriggerData[(uint)SpawnDataManager.instance.EventTriggerIndex];

        // Both indices are reset so that GetEventTriggerCheckers records them from scratch; each
        // one stays 0 if its action type does not appear in the table.
        m_BossTriggerIndex = 0;
        m_ResetIndex = 0;
        m_eventTriggerCheckers = GetEventTriggerCheckers();

        m_cameraManager = Camera.main.GetComponent<CameraManager>();
        m_bResetChecker = false;
        // Both arrays start with every slot set to EMPTY_VALUE. InitExtraGroupArr then fills them
        // from the table only when a reset entry exists and the boss trigger index is above 0.
        m_ExtraGroupArr = new int[EXTRA_GROUP_MAX];
        m_TgrIdxExtraGrp = new int[EXTRA_GROUP_MAX];
        for (int i = 0; i < EXTRA_GROUP_MAX; ++i)
        {
            m_ExtraGroupArr[i] = EMPTY_VALUE;
            m_TgrIdxExtraGrp[i] = EMPTY_VALUE;
        }
        InitExtraGroupArr();
        m_bPressButtonBoss = false;

        m_bTriggerCheckStart = true;

        // The victory cutscene is fetched only once; later Initialize calls keep it, because
        // CleanEventTrigger clears only the two boss cutscenes.
        if (Cutscene_Victory == null)
        {
            Cutscene_Victory = CinemaSceneManager.instance.GetVictoryCutscene(PlayerManager.instance.GetMyPlayerInfo());
        }

        if ((NpcManager.instance.NpcBoss != null))
        {
            Cutscene_Boss = CinemaSceneManager.instance.GetBossCutscene(SpawnDataManager.instance.EventTriggerIndex, m_CurDatas);
            Cutscene_BossDie = CinemaSceneManager.instance.GetBossDieCutscene();
        }

        // With no boss cutscene, any Cutscene component already in the scene is deactivated, so a
        // scene-placed cutscene stays off.
        if (Cutscene_Boss == null)
        {
            CinemaDirector.Cutscene cutscene_Origin = (CinemaDirector.Cutscene)FindObjectOfType(typeof(CinemaDirector.Cutscene));
            if (cutscene_Origin != null)
            {
                cutscene_Origin.gameObject.SetActive(false);
            }
        }

        // 버프스킬영역 관련 초기화
        for (int i = 0; i < m_CurDatas.Count; ++i)
        {
            // Each ADD_BUFF_AREA skill is prepared on the local player here, before any trigger
            // can fire it. ActionValue must be a plain integer; otherwise int.Parse throws and
            // InitMode is never reached.
            if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.ADD_BUFF_AREA)
            {
                int nSkillNum = int.Parse(m_CurDatas[i].ActionValue);
                PlayerManager.instance.GetMyPlayerInfo().playerCharBase.InitBuffSkill(nSkillNum);
            }
        }

        // Music and mode-specific UI are set up last, after all the trigger state is ready.
        InitMode();
    }

    // 반복되는 처리
    public override void Process()
    {
        if (m_bTriggerCheckStart == false)   //레이드조건만족이후 진행될 수 있으니 예외처리
            return;

        // Null after CleanEventTrigger. The same list is passed in, but a rewind during the scan
        // replaces the field, so CheckTrigger then holds two different lists.
        if (m_eventTriggerCheckers != null)
        {
            CheckTrigger(m_eventTriggerCheckers);
        }
    }

    // 종료시 처리
    public override void Destroy()
    {
        // All cleanup is handled by the base implementation.
        base.Destroy();
    }
    #endregion IxbeTra Overrides
    #region PlayerScene

    public void PlayPlayerVictoryScene()
    {
        if (Cutscene_Victory != null)
        {
            // The camera mode is changed before the cutscene is placed at the local player's
            // transform and played.
            m_cameraManager.ChangeCameraMode(CameraManager.CAMERA_VIEW.eNONE);

            Transform target = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.transform;

            CinemaSceneManager.instance.SetCutSceneTransform(Cutscene_Victory, target);
            CinemaSceneManager.instance.CutScenePlay(Cutscene_Victory);

            // Potion cooldown stays blocked until VictorySceneEndEvent unblocks it.
            MainManager.instance.PotionCoolDownTimer.SetBlock(true);
        }
    }

    public void VictorySceneEndEvent()
    {
        if (Cutscene_Victory != null)
        {
            // Cleanup runs even when no victory cutscene was found: the boss-cutscene flag is
            // cleared, the cutscene manager is reset and potions are unblocked.
            CinemaSceneManager.instance.CutSceneStop(Cutscene_Victory);
        }

        CinemaSceneManager.instance.m_bBossCutScenePlaying = false;
        CinemaSceneManager.instance.InitCutScene();

        MainManager.instance.PotionCoolDownTimer.SetBlock(false);
    }

    // 보스시작 시나리오 종료(보스시작 시나리오 후 진행해야할 동작 정의)
    public void BossSceneEndEvent(int nEndEvent)
    {
        InGameManager.instance.isCinema = false;
        NpcManager.instance.SetSummonAllWork(true);
        InGameManager.instance.SetActiveAllUI(true);

        // Throws if called after CleanEventTrigger has set this list to null and before Initialize
        // has created it again.
        EndScenEventTrigger.Add(nEndEvent);
        CinemaSceneManager.instance.m_bBossCutScenePlaying = false;

        MainManager.instance.PotionCoolDownTimer.SetBlock(false);
    }

    /// <summary>
    /// Does nothing when no boss exists, which matches Initialize fetching Cutscene_BossDie only
    /// when a boss is present.
    /// </summary>
    public void BossDieSceneStart()
    {
        if (NpcManager.instance.NpcBoss == null)
        {
            return;
        }

        CinemaSceneManager.instance.m_bBossCutScenePlaying = true;

        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false, UI_SummonInfo.eOPTION.DETAILINFO, false);
        
        CinemaSceneManager.instance.BossDieSceneStart(Cutscene_BossDie);
    }

    public void BossDieSceneStop()
    {
        // Ends the boss death scene: the boss HP bar flag is cleared, the death cutscene is
        // stopped and potions are unblocked.
        InGameManager.instance.m_uiBossHP.BossActiveFlag = false;

        CinemaSceneManager.instance.CutSceneStop(Cutscene_BossDie);
        MainManager.instance.PotionCoolDownTimer.SetBlock(false);
    }
    #endregion PlayerScene
    /// <summary>
    /// Exposes the rewind flag that Run_ResetConditionState sets.
    /// </summary>
    public bool IsResetChecker()
    {
        return m_bResetChecker;
    }

    public void SetResetChecker(bool bChecker)
    {
        m_bResetChecker = bChecker;
    }
    #region Action Method
    /// <summary>
    /// Returns the first slot holding EMPTY_VALUE, or -1 when both slots are used.
    /// </summary>
    private int GetEmptyIdxOfDieGroupArr()
    {
        for (int i = 0; i < m_ExtraGroupArr.Length; ++i)
        {
            if (m_ExtraGroupArr[i] == EMPTY_VALUE)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Records a spawn group whose NPCs should survive a rewind. It acts only when the entry at
    /// m_CurTriggerDataIndex is a SPAWN or RESET_CONDITION_STATUS action; out-of-range positions
    /// are ignored.
    /// </summary>
    public void SetDieGroupArrAsIndex(int groupNum)      //dg_ice17-1
    {
        if (m_CurTriggerDataIndex > m_CurDatas.Count - 1)
        {
            return;
        }

        if (m_CurDatas[m_CurTriggerDataIndex].ActionType == EventTriggerData.eACTION_TYPE.SPAWN ||
            m_CurDatas[m_CurTriggerDataIndex].ActionType == EventTriggerData.eACTION_TYPE.RESET_CONDITION_STATUS)
        {
            int nEmptyIdx = GetEmptyIdxOfDieGroupArr();

            // A free slot takes the group directly. When both slots are full, the older pair is
            // dropped and the rest shift down. Example: [7, 9] plus group 12 becomes [9, 12], and
            // the trigger indices shift the same way.
            if (nEmptyIdx != -1)
            {
                m_ExtraGroupArr[nEmptyIdx] = groupNum;
                m_TgrIdxExtraGrp[nEmptyIdx] = m_CurTriggerDataIndex;
            }
            else
            {
                m_ExtraGroupArr[0] = m_ExtraGroupArr[1];
                m_ExtraGroupArr[1] = groupNum;

                m_TgrIdxExtraGrp[0] = m_TgrIdxExtraGrp[1];
                m_TgrIdxExtraGrp[1] = m_CurTriggerDataIndex;
            }

            // When m_ResetIndex and m_BossTriggerIndex are both nonzero, this call overwrites both
            // slots with values from the table. The values recorded above therefore last only when
            // one of those indices is 0.
            InitExtraGroupArr();
        }
    }
    #endregion Action Method

    // 다음 TriggerIndex를 접근할 수 없을경우 상태를 초기화(배틀 모두 클리어 후 다시 싸우는 상황)
    public void CleanEventTrigger()
    {
        if (m_eventTriggerCheckers != null)
        {
            for (int i = 0; i < m_eventTriggerCheckers.Count; ++i)
            {
                // Checkers are closed before the list is cleared, because other holders of the
                // same checker objects would otherwise still see them open.
                m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
            }

            m_eventTriggerCheckers.Clear();
        }

        m_bPressButtonBoss = false;

        SetResetChecker(false);
        m_eventTriggerCheckers = null;
        EndScenEventTrigger = null;
        m_cameraManager = null;
        if (Cutscene_Boss != null)
        {
            DestroyObject(Cutscene_Boss.gameObject);
        }
        if (Cutscene_BossDie != null)
        {
            DestroyObject(Cutscene_BossDie.gameObject);
        }
        Cutscene_Boss = null;
        Cutscene_BossDie = null;

        Destroy();
    }

    /// <summary>
    /// Stops Process from checking and cancels a pending revival scheduled by
    /// Run_ResetConditionState. The method name in the string must match Run_ResetExtraGroup
    /// exactly.
    /// </summary>
    public void InvokeStop()    //invoke 중지
    {
        m_bTriggerCheckStart = false;
        CancelInvoke("Run_ResetExtraGroup");
    }

    /// <summary>
    /// Pre-fills the extra-group slots from the two entries just before the reset entry. Each slot
    /// takes that entry's first action target, and the trigger index is stored as its position plus
    /// one. Example: m_ResetIndex 5 gives groups from entries 3 and 4, with trigger indices 4 and
    /// 5. Nothing happens when there is no reset entry or the boss index is 0.
    /// </summary>
    private void InitExtraGroupArr()    //dg_ice17-1
    {
        if (m_ResetIndex == 0)
        {
            return;
        }

        if (m_BossTriggerIndex > 0)
        {
            for (int i = 0; i < m_ExtraGroupArr.Length; ++i)
            {
                // Assumes m_ResetIndex is at least 2 and that each of those two entries has at
                // least one action target.
                m_ExtraGroupArr[i] = m_CurDatas[m_ResetIndex - 2 + i].ActionTargets[0];
                m_TgrIdxExtraGrp[i] = (m_ResetIndex - 1) + i;      //dg_goblin7-1
            }
        }
    }

    #region EventTriggerCheckers
    /// <summary>
    /// Builds new checkers, one per entry and in table order, so list positions match m_CurDatas.
    /// The same pass records the last RESET_CONDITION_STATUS and START_SCENE_EVENT positions; a
    /// type that does not appear leaves its index as it was.
    /// </summary>
    private List<EventTriggerChecker> GetEventTriggerCheckers()
    {
        List<EventTriggerChecker> checkers = new List<EventTriggerChecker>();

        for (int i = 0; i < m_CurDatas.Count; ++i)
        {
            // Each checker gets the same EndScenEventTrigger list, so scene-end ids added later
            // are visible to all checkers.
            EventTriggerChecker checker = new EventTriggerChecker(m_CurDatas[i], EndScenEventTrigger);
            checkers.Add(checker);

            if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.RESET_CONDITION_STATUS)
            {
                m_ResetIndex = i;
            }
            else if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.START_SCENE_EVENT)
            {
                m_BossTriggerIndex = i;
            }
        }

        return checkers;
    }

    // 조건이 만족했는지 체크
    private void CheckTrigger(List<EventTriggerChecker> checkers)
    {
        for (int i = 0; i < checkers.Count; ++i)
        {
            if (checkers[i].GetState() == EventTriggerChecker.eSTATE.RUN_TRIGGER)
            {
                // A RESET_CONDITION_STATUS action replaces m_eventTriggerCheckers here. After
                // that, checkers refers to the old list and m_eventTriggerCheckers to the new one.
                RunAction(checkers[i]);

                // 현재 활성화된 체커 비활성화
                checkers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);

                if (checkers[i].EventData.ActionType != EventTriggerData.eACTION_TYPE.MISSION_COMPLETE)
                {
                    // Closes the checker at the same position in the field's list, which after a
                    // rewind is the new list. MISSION_COMPLETE is left out of this second close.
                    m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
                }

                // 다음 Trigger Turn ON/OFF 처리
                TurnOnNextTrigger(checkers, checkers[i].EventData.TriggerON);
                TurnOffNextTrigger(checkers, checkers[i].EventData.TriggerOff);
            }
        }
    }
    #endregion EventTriggerCheckers
    #region RunAction
    /// <summary>
    /// Sends a checker to the handler for its ActionType; NONE and any unlisted type do nothing.
    /// The caller closes the checker afterwards whatever happened here.
    /// </summary>
    public void RunAction(EventTriggerChecker checker)
    {
        EventTriggerData.eACTION_TYPE type = checker.EventData.ActionType;
        switch (type)
        {
            case EventTriggerData.eACTION_TYPE.NONE: break;
            case EventTriggerData.eACTION_TYPE.SPAWN:
                Run_Spawn(checker.EventData);
                // The dungeon manager is told about the first spawned group, so a SPAWN entry
                // needs at least one action target.
                InstanceDungeonManager.Instance.CheckDungeonInGameState(checker.EventData.ActionTargets[0]);
                break;
            case EventTriggerData.eACTION_TYPE.CHANGE_STATE: Run_ChangeState(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.MOVE_AREA: Run_MoveArea(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.ADD_BUFF_AREA: Run_AddBuffArea(checker.EventData, checker.Area); break;
            case EventTriggerData.eACTION_TYPE.HERO_RESPAWN: Run_HeroRespawn(checker.EventData); break;

            case EventTriggerData.eACTION_TYPE.START_SCENE_EVENT:
                {
                    // Marks the game as in a cinema; BossSceneEndEvent clears the flag.
                    InGameManager.instance.isCinema = true;
                    Run_StartSceneEvent(checker.EventData, Cutscene_Boss);
                    if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerObj != null)
                    {
                        AutoAI pAI = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<AutoAI>();
                        // If the local player's auto AI can change motion state, auto play is set
                        // to ending. It is stopped at once only when the AI has queued actions and
                        // the current one can be cancelled.
                        if (pAI.CheckMontionStateChange())
                        {
                            pAI.SetAutoPlayState(AutoAI.eAutoProcessState.eEnding);
                            if (pAI.GetAIController().GetActionCount() > 0 && pAI.GetAIController().IsCurActionCancelAble())
                            {
                                pAI.StopAutoPlay();
                            }
                        }
                    }
                    NpcManager.instance.SetSummonAllStop(false);
                    break;
                }
            case EventTriggerData.eACTION_TYPE.MISSION_COMPLETE:
            {
                // When the dungeon manager reports completion, the return skips
                // Run_MissionComplete. The caller still closes the checker.
                if (InstanceDungeonManager.Instance.CheckDungeonComplete(true) == true)
                    return;

                Run_MissionComplete(checker.EventData, Cutscene_Victory, m_cameraManager);
            }
            break;
            case EventTriggerData.eACTION_TYPE.MISSION_FAIL: Run_MissionFail(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.PRINT_TEXT: Run_PrintText(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.TARGET_POINT: Run_TargetPoint(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.KILL: Run_Kill(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.NEXT_STAGE: Run_NextStage(checker.EventData); break;
            case EventTriggerData.eACTION_TYPE.RESET_CONDITION_STATUS: Run_ResetConditionState(checker); break;
            case EventTriggerData.eACTION_TYPE.RESET_EXTRA_GROUP: Run_ResetExtraGroup(); break;
        }
    }

    private void Run_Spawn(EventTriggerData data)
    {
        // ActionKind is reinterpreted as the spawn sub-kind; any other value falls through the
        // switch and nothing happens.
        EventTriggerData.eACTION_TYPE_SPAWN act_type = (EventTriggerData.eACTION_TYPE_SPAWN)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_SPAWN.NPC:
                {
                    // Spawn 액션타입으로 그룹이 맞을 경우 다음 TRigger Index를 반환
                    int nTargetIdx = -1;
                    // Records the trigger index so that a later SetDieGroupArrAsIndex call knows
                    // which entry spawned the group.
                    m_CurTriggerDataIndex = data.TriggerIndex;     //dg_goblin7-1
                    for (int i = 0; i < data.ActionTargets.Count; ++i)
                    {
                        nTargetIdx = GetTurnOnNextTriggerIndex(data.TriggerON);
                        // Each listed group is activated for spawning in turn.
                        InGameManager.instance.SetActiveNpcGroupSpawn(true, data.ActionTargets[i]);
                        preTargetIdx = data.ActionTargets[i];
                    }
                }
                break;
            case EventTriggerData.eACTION_TYPE_SPAWN.NPC_SEQUENTIAL:
                // Sequential spawning is handed to InGameManager through a flag, a start time and
                // a group id. With several targets, only the last one stays in m_NpcSpawnGrpID.
                InGameManager.instance.m_bNpcSpawnSeq = true;
                InGameManager.instance.m_NpcSpnedSeqTime = Time.time;
                m_CurTriggerDataIndex = data.TriggerIndex;     //dg_goblin7-1
                for (int i = 0; i < data.ActionTargets.Count; ++i)
                {
                    InGameManager.instance.m_NpcSpawnGrpID = data.ActionTargets[i];
                }
                break;
        }
    }

    private void Run_ChangeState(EventTriggerData data)
    {
        // Every case matches living monster objects to ActionTargets by spawner id, which takes
        // monsters times targets comparisons.
        EventTriggerData.eACTION_TYPE_CHANGE_STATE act_type = (EventTriggerData.eACTION_TYPE_CHANGE_STATE)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.A:
                {
                    List<CharacterBase> monsterCharObjects = NpcManager.instance.GetMonsterCharObjects();
                    for (int i = 0; i < monsterCharObjects.Count; ++i)
                    {
                        for (int j = 0; j < data.ActionTargets.Count; ++j)
                        {
                            if (monsterCharObjects[i].m_nSpawnerId == data.ActionTargets[j])
                            {
                                Animator[] anims = monsterCharObjects[i].GetComponentsInChildren<Animator>();

                                if (anims != null)
                                {
                                    for (int k = 0; k < anims.Length; ++k)
                                    {
                                        // Every Animator under the monster, the root included,
                                        // receives the StateA trigger.
                                        anims[k].SetTrigger("StateA");
                                    }
                                }
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.B:
                {
                    List<CharacterBase> monsterCharObjects = NpcManager.instance.GetMonsterCharObjects();
                    uint monsterCode = 0;
                    for (int i = 0; i < monsterCharObjects.Count; ++i)
                    {
                        for (int j = 0; j < data.ActionTargets.Count; ++j)
                        {
                            if (monsterCharObjects[i].m_nSpawnerId == data.ActionTargets[j])
                            {
                                Animator[] anims = monsterCharObjects[i].GetComponentsInChildren<Animator>();
                                // The NPC code is looked up so the scenario count can be raised
                                // for each matching monster, and a code of 0 is skipped.
                                monsterCode = NpcManager.instance.GetNpcBySpawnerID(monsterCharObjects[i].m_nSpawnerId);

                                if (anims != null)
                                {
                                    for (int k = 0; k < anims.Length; ++k)
                                    {
                                        anims[k].SetTrigger("StateB");
                                    }

                                    if (monsterCode != 0)
                                    {
                                        QuestManager.instance.SetScenarioCurCountByNpcCode(monsterCode);
                                    }
                                }
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.BATTLE:
                {
                    List<CharacterBase> monsterCharObjects = NpcManager.instance.GetMonsterCharObjects();
                    for (int i = 0; i < monsterCharObjects.Count; ++i)
                    {
                        for (int j = 0; j < data.ActionTargets.Count; ++j)
                        {
                            if (monsterCharObjects[i].m_nSpawnerId == data.ActionTargets[j])
                            {
                                // The AI is cast straight to NpcAI and only its battle type is
                                // changed, so combat follows whatever that type controls.
                                NpcAI npcAi = (NpcAI)monsterCharObjects[i].m_CharAi;
                                if (npcAi != null)
                                {
                                    npcAi.GetNpcProp().Battle_Type = eNPC_BATTLE_TYPE.eBATTLE;
                                }
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.NON_BATTLE:
                {
                    List<CharacterBase> monsterCharObjects = NpcManager.instance.GetMonsterCharObjects();
                    for (int i = 0; i < monsterCharObjects.Count; ++i)
                    {
                        for (int j = 0; j < data.ActionTargets.Count; ++j)
                        {
                            if (monsterCharObjects[i].m_nSpawnerId == data.ActionTargets[j])
                            {
                                NpcAI npcAi = (NpcAI)monsterCharObjects[i].m_CharAi;
                                if (npcAi != null)
                                {
                                    npcAi.GetNpcProp().Battle_Type = eNPC_BATTLE_TYPE.eNON_BATTLE;
                                    // Leaving battle also clears the monster's current attack
                                    // target.
                                    monsterCharObjects[i].attackTarget = null;
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    private void Run_MoveArea(EventTriggerData data)
    {
        EventTriggerData.eACTION_TYPE_MOVE_AREA act_type = (EventTriggerData.eACTION_TYPE_MOVE_AREA)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_MOVE_AREA.MOVE:
                {

                    // Movement uses ConditionTargets, not ActionTargets. In MOVE each NPC receives
                    // the whole entry and handles the movement itself.
                    for (int i = 0; i < data.ConditionTargets.Count; i++)
                    {
                        CharacterBase npcChar = NpcManager.instance.GetNpcByIndex(data.ConditionTargets[i]);
                        npcChar.SetEventTriggerData(data);
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_MOVE_AREA.WARP:
                {
                    for (int i = 0; i < data.ConditionTargets.Count; i++)
                    {
                        CharacterBase npcChar = NpcManager.instance.GetNpcByIndex(data.ConditionTargets[i]);
                        if (npcChar != null)
                        {
                            NpcAI npcAI = npcChar.m_MyObj.GetComponent<NpcAI>();
                            // ActionValue names a scene GameObject whose position is the warp
                            // destination; the name must match an active object.
                            Vector3 moveToPos = GameObject.Find(data.ActionValue).transform.position;
                            // Navigation is turned off around the teleport, so the position is set
                            // while navigation is disabled and then switched back on at the new
                            // spot.
                            npcAI.SetNaveMeshEnabled(false);
                            npcChar.m_MyObj.transform.position = moveToPos;
                            npcAI.SetNaveMeshEnabled(true);
                        }
                    }
                }
                break;
        }
    }

    private void Run_AddBuffArea(EventTriggerData data, AreaChecker areaChecker)
    {
        // Every case parses the skill number from ActionValue and casts it from the local player's
        // character. Each case shares one status-id list and counter, passed by ref across all
        // targets of that action.
        EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA act_type = (EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.SELF:
                 {
                    int nSkillNum = int.Parse(data.ActionValue);
                    List<long> characterStatusIDs = new List<long>();
                    int nStatusNum = 0;
                    CharacterBase OwnerCharObj = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
                    // Only objects the area checker currently holds are buffed, and only active
                    // ones with a CharacterBase that has an AI.
                    List<GameObject> checkers = areaChecker.Targets;
                    for (int i = 0; i < checkers.Count; ++i)
                    {
                        GameObject checkerObj = checkers[i];

                        if (checkerObj != null && checkerObj.activeSelf == true)
                        {
                            CharacterBase charTempObj = checkerObj.GetComponent<CharacterBase>();
                            if (charTempObj != null && charTempObj.m_CharAi != null)
                            {
                                charTempObj.BuffLinkSkill(OwnerCharObj, OwnerCharObj.GetAttackInfo(nSkillNum).skillinfo, 0, false, ref characterStatusIDs, ref nStatusNum);
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.HERO_GROUP:
                {
                    int nSkillNum = int.Parse(data.ActionValue);
                    List<long> characterStatusIDs = new List<long>();
                    int nStatusNum = 0;
                    CharacterBase OwnerCharObj = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;

                    for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
                    {
                        if (PlayerManager.instance.m_PlayerInfo[i].playerObj != null && PlayerManager.instance.m_PlayerInfo[i].playerObj.activeSelf == true)   
                        {
                            for (int j = 0; j < data.ActionTargets.Count; ++j)
                            {
                                // Players are matched by objID against ActionTargets; inactive or
                                // missing player objects are skipped.
                                if (PlayerManager.instance.m_PlayerInfo[i].objID == data.ActionTargets[j])
                                {
                                    PlayerManager.instance.m_PlayerInfo[i].playerCharBase.BuffLinkSkill(OwnerCharObj, OwnerCharObj.GetAttackInfo(nSkillNum).skillinfo, 0, false, ref characterStatusIDs, ref nStatusNum);
                                }
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.TARGET_NPC:
                {
                    int nSkillNum = int.Parse(data.ActionValue);
                    List<long> characterStatusIDs = new List<long>();
                    int nStatusNum = 0;
                    CharacterBase OwnerCharObj = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
                    List<CharacterBase> npcTargets = NpcManager.instance.GetNpcTargetsBySpwaned();
                    for (int i = 0; i < npcTargets.Count; ++i)
                    {
                        if (npcTargets[i].m_CharAi != null)
                        {
                            for (int j = 0; j < data.ActionTargets.Count; ++j)
                            {
                                // Spawned NPCs are matched by Npc_Code, so every spawned copy of a
                                // listed code receives the buff.
                                if (npcTargets[i].m_CharAi.GetNpcProp().Npc_Code == data.ActionTargets[j])
                                {
                                    npcTargets[i].BuffLinkSkill(OwnerCharObj, OwnerCharObj.GetAttackInfo(nSkillNum).skillinfo, 0, false, ref characterStatusIDs, ref nStatusNum);
                                }
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.NPC_GROUP:
                {
                    int nSkillNum = int.Parse(data.ActionValue);
                    List<long> characterStatusIDs = new List<long>();
                    int nStatusNum = 0;
                    CharacterBase OwnerCharObj = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
                    for (int i = 0; i < data.ActionTargets.Count; ++i)
                    {
                        // Group numbers with no spawn info are skipped, and only ALIVE members of
                        // a group are buffed.
                        if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(data.ActionTargets[i]))
                        {
                            List<CharacterBase> npcTargets = NpcManager.instance.m_NpcSpawnGroupInfos[data.ActionTargets[i]].m_NpcObjects;
                            for (int j = 0; j < npcTargets.Count; j++)
                            {
                                if (npcTargets[j].chrState == CHAR_STATE.ALIVE)
                                {
                                    npcTargets[j].BuffLinkSkill(OwnerCharObj, OwnerCharObj.GetAttackInfo(nSkillNum).skillinfo, 0, false, ref characterStatusIDs, ref nStatusNum);
                                }
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.ALL_NPC:
                {
                    int nSkillNum = int.Parse(data.ActionValue);
                    List<long> characterStatusIDs = new List<long>();
                    int nStatusNum = 0;
                    CharacterBase OwnerCharObj = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
                    List<CharacterBase> npcTargets = NpcManager.instance.GetNpcTargetsBySpwaned();

                    for (int i = 0; i < npcTargets.Count; ++i)
                    {
                        // Every spawned NPC with an AI is buffed, with no filter on side or type.
                        if (npcTargets[i].m_CharAi != null)
                        {
                            npcTargets[i].BuffLinkSkill(OwnerCharObj, OwnerCharObj.GetAttackInfo(nSkillNum).skillinfo, 0, false, ref characterStatusIDs, ref nStatusNum);
                        }
                    }
                }
                break;
        }
    }

    private void Run_HeroRespawn(EventTriggerData data)
    {
        EventTriggerData.eACTION_TYPE_HERO_RESPAWN act_type = (EventTriggerData.eACTION_TYPE_HERO_RESPAWN)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_HERO_RESPAWN.THIS_POSITION:
                break;
            case EventTriggerData.eACTION_TYPE_HERO_RESPAWN.AREA:
                break;
        }
    }
    #region RUN_STARTSCENEEVENT
    private void Run_StartSceneEvent(EventTriggerData data, CinemaDirector.Cutscene cutscene_Boss)
    {
        EventTriggerData.eACTION_TYPE_START_SCENE_EVENT act_type = (EventTriggerData.eACTION_TYPE_START_SCENE_EVENT)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_START_SCENE_EVENT.BOSS:
                {
                    // For each active player, the camera animator is reset and the queued attack
                    // combo is cleared, so no held or queued attack carries into the cutscene.
                    for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
                    {
                        if (PlayerManager.instance.m_PlayerInfo[i].playerObj != null && PlayerManager.instance.m_PlayerInfo[i].playerObj.activeSelf == true)  
                        {
                            PlayerManager.instance.m_PlayerInfo[i].playerCharBase.CameraAnimatorInit();
                           
                            if (PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController != null)
                            {
                                PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController.m_AtkComboQueue.Clear();
                                PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController.m_bAtkComboHold = false;
                                PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController.m_bAtkComboHoldAgn = false;
                            }
                        }
                    }
                    if (NpcManager.instance.NpcBoss != null)
                    {
                        NpcManager.instance.NpcBoss.SetChangeMotionState(MOTION_STATE.CINEMA);
                        // In raid mode the cutscene position is left alone and the raid manager is
                        // told instead. In other modes the cutscene is placed one unit in front of
                        // the boss with the boss's rotation.
                        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                        {
                            RaidManager.instance.SetRaidCutScene(false);
                        }
                        else
                        {
                            cutscene_Boss.transform.position = NpcManager.instance.NpcBoss.transform.position + NpcManager.instance.NpcBoss.transform.forward;
                            cutscene_Boss.transform.eulerAngles = NpcManager.instance.NpcBoss.transform.eulerAngles;
                        }

                        CinemaSceneManager.instance.CutScenePlay(cutscene_Boss);
                        // Boss mode keeps its UI. Other modes hide the gold shop and menu, and
                        // chapter mode also closes an open inventory.
                        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_BOSS)
                        {
                            InGameManager.instance.m_uiGoldShopPopup.SetActive(false);
                            InGameManager.instance.m_uiGoldShopButton.SetActive(false);
                            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER && InGameManager.instance.m_uiInven.GetActiveInventory())
                            {
                                InGameManager.instance.m_uiInven.ClickInvenClose();
                            }
                            InGameManager.instance.SetMenuUIActive(false);      //ClassChange 당시 들어오는 조건 추가.
                        }

                        // Restores normal game speed for the cutscene.
                        Time.timeScale = 1;
                    }

                    // This runs even when no boss exists, so non-boss modes lose all UI until
                    // BossSceneEndEvent shows it again.
                    if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_BOSS)
                    {
                        InGameManager.instance.SetActiveAllUI(false);
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_START_SCENE_EVENT.TALK_EVENT:
                {
                    // The talk group comes from the first action target. When the talk finishes,
                    // the callback restores the scenario UI and removes the talk UI. It then
                    // records the group in EndScenEventTrigger so checkers can see it, and clears
                    // IsTalking.
                    UI_Talk talkUI = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
                    UI_InGameScenario igscenario = (UI_InGameScenario)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameScenario);
                    IsTalking = true;

                    talkUI.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(uint)data.ActionTargets[0]],
                        delegate
                        {
                            if (igscenario != null)
                            {
                                igscenario.gameObject.SetActive(true);
                            }

                            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                            EndScenEventTrigger.Add(data.ActionTargets[0]);
                            IsTalking = false;
                            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
                            {
                                TrialDungeonManager.instance.m_bStartTimer = true;
                            }


                            if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerObj != null)
                            {
                                AutoAI pAI = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<AutoAI>();
                                // The auto-play flag array is indexed by the current game mode
                                // cast to byte, so every mode value must fall within that array.
                                if (PlayerManager.instance.m_bCheckAutoInMpde[(byte)SceneManager.instance.GetCurGameMode()] == true)
                                {
                                    pAI.SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
                                }
                            }

                        });
                }
                break;
        }

        // Runs for every sub-kind, unknown ones included; the matching scene-end callback unblocks
        // potions.
        MainManager.instance.PotionCoolDownTimer.SetBlock(true);
    }
    #endregion RUN_STARTSCENEEVENT
    #region RUN_MISSIONCOMPLTE
    private void Run_MissionComplete(EventTriggerData data, CinemaDirector.Cutscene cutscene_Victory, CameraManager cameraManager)
    {
        // Boss mode skips the player victory cutscene.
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            PlayPlayerVictoryScene();
        }

        if(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer) != null)
        {
            SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer).gameObject.SetActive(false);
        }

        // Stops the in-game timer check after the timer UI is hidden.
        InGameManager.instance.m_bCheckTime = false;
        
        // Exactly one clear report is sent, chosen by game mode; any mode not listed falls back to
        // ClearBossStage.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON)
        {
            NetworkManager.instance.networkSender.SendClearDayDungeon();
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_SCENARIO)
        {
            int scenarioIndex = QuestManager.instance.CurrentQuest.ScenarioIndex;
            QuestManager.instance.m_bFinishScenario = true;
            NetworkManager.instance.networkSender.SendCompleteScenarioReq(scenarioIndex);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
        {
            NetworkManager.instance.networkSender.SendClearTrialDungeonReq(true);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON)
        {
            NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAILY)
        {
            NetworkManager.instance.networkSender.SendClearDailyDungeon(InGameManager.instance.m_DailyDG_type, InGameManager.instance.m_EnteredDailyDG_Index, InGameManager.instance.m_EnchantDGWaveCount, true);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            // The boss dungeon report passes a fixed id together with the selected boss level.
            NetworkManager.instance.networkSender.SendClearBossDungeon(20001, NpcManager.instance.m_SelectedBossDGLevel);
        }
        else
        {
            InGameManager.instance.ClearBossStage();
        }
        MainManager.instance.PotionCoolDownTimer.SetBlock(true);
    }
    #endregion RUN_MISSIONCOMPLETE
    #region RUN_MISSIONFAIL
    /// <summary>
    /// Hides the timer and sets the local player to MOTION_STATE.VICTORY. All alive monsters are
    /// made non-hostile: battle type off, navigation off, target cleared, idle motion, HP bar
    /// hidden. The game status then becomes eEND before the sub-kind runs.
    /// </summary>
    private void Run_MissionFail(EventTriggerData data)
    {
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer) != null)
        {
            SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer).gameObject.SetActive(false);
        }
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.SetChangeMotionState(MOTION_STATE.VICTORY);
        List<CharacterBase> monsterCharObjects = NpcManager.instance.GetMonsterCharObjects();
        for (int i=0;i < monsterCharObjects.Count; ++i)
        {
            if (monsterCharObjects[i].m_CharState == CHAR_STATE.ALIVE)
            {
                NpcAI npcAi = (NpcAI)monsterCharObjects[i].m_CharAi;
                if (npcAi != null)
                {
                    npcAi.GetNpcProp().Battle_Type = eNPC_BATTLE_TYPE.eNON_BATTLE;
                    npcAi.SetNaveMeshEnabled(false);
                    monsterCharObjects[i].attackTarget = null;
                    monsterCharObjects[i].SetChangeMotionState(MOTION_STATE.IDLE);
                    monsterCharObjects[i].m_hpBar.TurnOff();
                }
            }
        }
        
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;

        EventTriggerData.eACTION_TYPE_MISSION_FAIL act_type = (EventTriggerData.eACTION_TYPE_MISSION_FAIL)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.DUNGEON:
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.RAID:
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.BATTLE:
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.SCENARIO:
                {
                    // The scenario fail screen shows the elapsed game time cut to whole units and
                    // the experience gained so far.
                    NpcManager.instance.SelDeleteDamageUI();
                    UI_ScenarioFail iniScenarioFail = (UI_ScenarioFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ScenarioFail);
                    int nCombatTime = (int)InGameManager.instance.m_fGameDurationTime;
                    int nExp = InGameManager.instance.m_nCurretnGainExp;
                    iniScenarioFail.Init(nCombatTime, nExp);
                }
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.GOLD:
                {
                    // Gold dungeon failure sends the same clear request and arguments as a gold
                    // dungeon completion.
                    NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold);
                }
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.TRIAL:
                {
                    TrialDungeonManager.instance.ShowMissionFailResult();
                }
                break;
        }
    }
    #endregion RUN_MISSIONFAIL

    private void Run_PrintText(EventTriggerData data)
    {
        EventTriggerData.eACTION_TYPE_PRINT_TEXT act_type = (EventTriggerData.eACTION_TYPE_PRINT_TEXT)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_PRINT_TEXT.SELF:
                {
                    // ActionValue must parse as an unsigned integer text id; otherwise uint.Parse
                    // throws.
                    UI_Text uitext = (UI_Text)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Text);
                    uitext.Init(uint.Parse(data.ActionValue));
                }
                break;
            case EventTriggerData.eACTION_TYPE_PRINT_TEXT.HERO_GROUP:
                break;
            case EventTriggerData.eACTION_TYPE_PRINT_TEXT.ALL:
                break;
        }
    }

    private void Run_TargetPoint(EventTriggerData data)
    {
		EventTriggerData.eACTION_TYPE_TARGET_POINT act_type = (EventTriggerData.eACTION_TYPE_TARGET_POINT)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_TARGET_POINT.ACCUMULATE:
                break;
            case EventTriggerData.eACTION_TYPE_TARGET_POINT.DEDUCTION:
                break;
        }
    }
    #region RUN_KILL
    private void Run_Kill(EventTriggerData data)
    {
        EventTriggerData.eACTION_TYPE_KILL act_type = (EventTriggerData.eACTION_TYPE_KILL)data.ActionKind;
        switch (act_type)
        {
            case EventTriggerData.eACTION_TYPE_KILL.TARGET_NPC:
                {
                    // Killing sets current HP to 0 and then calls CheckDie, so normal death
                    // handling runs instead of a direct removal.
                    for (int i = 0; i < data.ActionTargets.Count; i++)
                    {
                        CharacterBase npcChar = NpcManager.instance.GetNpcByIndex(data.ActionTargets[i]);
                        npcChar.damageCalculationData.fCURRENT_HIT_POINT = 0;
                        npcChar.CheckDie(DIE_TYPE.eDIE_NORMAL);
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_KILL.TARGET_GROUP:
                {
                    for (int i = 0; i < data.ActionTargets.Count; i++)
                    {
                        // Group numbers with no spawn info are skipped; every member of a found
                        // group is killed, whatever its current state.
                        if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(data.ActionTargets[i]))
                        {
                            List<CharacterBase> npcTargets = NpcManager.instance.m_NpcSpawnGroupInfos[data.ActionTargets[i]].m_NpcObjects;
                            for (int j = 0; j<npcTargets.Count; j++)
                            {
                                npcTargets[j].damageCalculationData.fCURRENT_HIT_POINT = 0;
                                npcTargets[j].CheckDie(DIE_TYPE.eDIE_NORMAL);
                            }
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_KILL.ALL_ENEMY_NPC:
                {
                    List<CharacterBase> monsterCharObjects = NpcManager.instance.GetMonsterCharObjects();
                    for (int i=0;i< monsterCharObjects.Count; ++i)
                    {
                        NpcAI npcAi = (NpcAI)monsterCharObjects[i].m_CharAi;
                        // Zone wall objects and non-hostile NPCs are left alive; only hostile NPCs
                        // with an AI are killed.
                        if (npcAi != null && npcAi.GetNpcProp().Npc_Type != eNPC_TYPE.eZONEWALL_OBJ && npcAi.GetNpcProp().Identity_Fnd == eTargetState.eHOSTILE)
                        {
                            monsterCharObjects[i].damageCalculationData.fCURRENT_HIT_POINT = 0;
                            monsterCharObjects[i].CheckDie(DIE_TYPE.eDIE_NORMAL);
                        }
                    }
                }
                break;
        }
    }
    #endregion RUN_KILL
    private void Run_NextStage(EventTriggerData data)
    {
        // Destroy runs before the next stage loads, whose id is the first action target.
        Destroy();
        DayOfTheWeekDungeonManager.instance.NextStage(data.ActionTargets[0]);
    }
    #region RUN_RESETCONDITION
    /// <summary>
    /// Rewinds the chain to the first nonzero TriggerON index. The checkers are rebuilt, so every
    /// checker starts fresh; those before the target are closed, and spawned monsters from the
    /// target up to the boss are revived. Extra groups stay down and a revival is scheduled for
    /// them three seconds later. When no nonzero TriggerON exists, the checkers are still rebuilt,
    /// but nothing is closed or revived.
    /// </summary>
    private void Run_ResetConditionState(EventTriggerChecker checker)
    {
        if (m_eventTriggerCheckers != null)
        {
            int nIndex = GetTurnOnNextTriggerIndex(checker.EventData.TriggerON);
            int nCheckerIndex = -1;
            // From here on, m_eventTriggerCheckers is a different list from the one CheckTrigger
            // is iterating.
            m_eventTriggerCheckers = GetEventTriggerCheckers();
            nCheckerIndex = GetCheckIdxByChecker(m_eventTriggerCheckers, checker);
            // 되돌릴 곳 인덱스를 잘 가져왔다면 처리
            if (nIndex != -1)
            {
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.attackTarget = null;
                m_bResetChecker = true;
                // Sets the spawn waypoint index back to 1 and clears the player's target, so
                // nothing carries over from the fight being rewound.
                SpawnDataManager.instance.m_WayPointIdx = 1;

                // 되돌릴 곳 시작 전까지 체크하지 않도록 처리
                for (int i = 0; i < nIndex - 1; ++i)
                {
                    // Closes positions 0 to nIndex - 2. Example: nIndex 4 closes positions 0, 1
                    // and 2 and leaves position 3 open for the restart.
                    m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
                }

                // 되돌릴 곳부터 몬스터 스폰을 체크 해, 살아있게끔 처리
                for (int i = nIndex - 1; i < m_BossTriggerIndex; ++i)
                {
                    if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.SPAWN)
                    {
                        for (int j = 0; j < m_CurDatas[i].ActionTargets.Count; ++j)
                        {
                            int monsterIndex = m_CurDatas[i].ActionTargets[j];
                            // Groups listed in m_ExtraGroupArr are skipped here;
                            // Run_ResetExtraGroup revives them after the delay.
                            if (CanResetNpcAlive(monsterIndex) == true)     //dg_ice17-1 다음 시작 몬스터가 아닌 경우만 되살릴 것.
                            {
                                if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(monsterIndex) == true)
                                {
                                    for (int k = 0; k < NpcManager.instance.m_NpcSpawnGroupInfos[monsterIndex].m_NpcObjects.Count; k++)
                                    {
                                        NpcManager.instance.m_NpcSpawnGroupInfos[monsterIndex].m_NpcObjects[k].m_CharState = CHAR_STATE.ALIVE;
                                        // Members are marked ALIVE and removed from the spawned
                                        // list.
                                        NpcManager.instance.NpcSpwanedListRemove(NpcManager.instance.m_NpcSpawnGroupInfos[monsterIndex].m_NpcObjects[k]);
                                    }
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < m_TgrIdxExtraGrp.Length; ++i) //dg_ice17-1
                {
                    // Closes the checkers for recorded extra groups, so they cannot fire before
                    // the delayed reset reopens them. Empty slots (-1) and 0 fail the > 0 test.
                    if (m_TgrIdxExtraGrp[i] > 0)
                    {
                        m_eventTriggerCheckers[m_TgrIdxExtraGrp[i] - 1].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
                    }
                }
                // Called by name after three seconds; InvokeStop cancels it.
                Invoke("Run_ResetExtraGroup", 3f);
            }
        }
    }

    /// <summary>
    /// Delayed second half of a rewind. It marks every member of each recorded extra group ALIVE
    /// and resets the checkers that spawned those groups as well as the reset checker. It then
    /// refills the slots from the table.
    /// </summary>
    private void Run_ResetExtraGroup()        //dg_ice17-1
    {
        for (int i = 0; i < m_ExtraGroupArr.Length; ++i)
        {
            if (m_ExtraGroupArr[i] != -1)
            {
                // The group must have an entry in m_NpcSpawnGroupInfos, because it is read
                // straight from the dictionary without a key check.
                for (int j = 0; j < NpcManager.instance.m_NpcSpawnGroupInfos[m_ExtraGroupArr[i]].m_NpcObjects.Count; ++j)
                {
                    NpcManager.instance.m_NpcSpawnGroupInfos[m_ExtraGroupArr[i]].m_NpcObjects[j].m_CharState = CHAR_STATE.ALIVE;
                }
            }
        }

        for (int i = 0; i < m_TgrIdxExtraGrp.Length; ++i)
        {
            // Each non-empty value must be at least 1, because one is subtracted to get a list
            // position.
            if (m_TgrIdxExtraGrp[i] != -1)
            {
                m_eventTriggerCheckers[m_TgrIdxExtraGrp[i] - 1].ResetChecker();
            }
        }
        m_eventTriggerCheckers[m_ResetIndex].ResetChecker();

        InitExtraGroupArr();
    }
    #endregion RUN_RESETCONDITION
    #endregion RunAction

    #region InitMode
    private void InitMode()
    {
        SoundManager.instance.Stop("Title_Music", 0.4f);
        switch (SceneManager.instance.GetCurGameMode())
        {
            case SceneManager.eGAMEMODE.eMODE_CHAPTER:
                // Chapter music is picked by theme. Example: ThemeIndex 3 plays Chapter_3.
                string bgmName = "Chapter_" + MapManager.instance.LastPlayMapData.ThemeIndex;
                SoundManager.instance.PlayMusic(bgmName);
                break;
            case SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON:
                SoundManager.instance.PlayMusic("Chapter_1");
                break;
            case SceneManager.eGAMEMODE.eMODE_DAILY:
                SoundManager.instance.PlayMusic("Chapter_2");
                break;
            case SceneManager.eGAMEMODE.eMODE_RAID:
            case SceneManager.eGAMEMODE.eMODE_PVP:
            case SceneManager.eGAMEMODE.eMODE_FREEFIGHT:
            case SceneManager.eGAMEMODE.eGOLD_DUNGEON:
                SoundManager.instance.PlayMusic("Riad_Music");
                break;
            case SceneManager.eGAMEMODE.eMODE_BOSS:
                SoundManager.instance.PlayMusic("Riad_Music");
                break;
        }

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
        {
            // Chapter mode starts with the local player's auto play set to eNone and the UI
            // hidden. The player object must already exist here.
            AutoAI pAI = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<AutoAI>();
            pAI.SetAutoPlayState(AutoAI.eAutoProcessState.eNone);
            InGameManager.instance.HideUI();
            InGameManager.instance.SetActiveAllUI(false);

            Transform target = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.transform;
        }
        else if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNPC_TEST_TOOL )
        {
            // Mob 소환 처리를 담당하는 구현체를 생성
            GameObject obj = new GameObject("NpcTestToolController");
            // The test tool gets a new GameObject carrying the controller, which is registered
            // with NpcTestToolManager.
            NpcTestToolManager.instance.npcTestToolController = obj.AddComponent<NpcTestToolController>();
        }
    }
    #endregion InitMode

    #region Methods
    #region TurnOnOffMethods
    /// <summary>
    /// Each follow-up fires with its own chance: Random.Range(0, 100) on ints returns 0 to 99, so
    /// probability 100 always opens the trigger, 0 never does, and 30 opens it about 30% of the
    /// time. Every m_nTriggerIndex listed must match a checker, because GetChecker returns null
    /// otherwise.
    /// </summary>
    private void TurnOnNextTrigger(List<EventTriggerChecker> checkers, List<EventTriggerData.On> ons)
    {
        for (int i = 0; i < ons.Count; ++i)
        {
            if (UnityEngine.Random.Range(0, 100) < ons[i].m_nProbability)
            {
                EventTriggerChecker checker = GetChecker(checkers, ons[i].m_nTriggerIndex);
                checker.SetStatus(EventTriggerData.eCONDITION_STATUS.ONCE);

                // EventTriggerManager 클래스의 checkers로 체크 (보스 소환 멈춤현상)
                int nCheckerIndex = GetCheckerIdxByIndex(checkers, ons[i].m_nTriggerIndex);
                if (nCheckerIndex != -1)
                {
                    m_eventTriggerCheckers[nCheckerIndex].SetStatus(EventTriggerData.eCONDITION_STATUS.ONCE);
                }
            }
        }
    }

    /// <summary>
    /// Jumps straight to the boss. It closes every checker before the boss trigger, kills all NPCs,
    /// sets m_bPressButtonBoss and hides the in-game info UI. It then opens the boss checker so a
    /// later Process pass can fire it.
    /// </summary>
    public void TurnOnBossTriggerByButtonBoss()
    {
        //강제 보스 진입시 강제로 몹 발동 조건 끄게끔
        for (int i = 0; i < m_BossTriggerIndex; ++i)
        {
            m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
        }

        //혹시 몰라 모든몹 죽이기
        NpcManager.instance.SetAllNpcDie();

        m_bPressButtonBoss = true;

        ((UI_InGameInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameInfo)).gameObject.SetActive(false);

        m_eventTriggerCheckers[m_BossTriggerIndex].SetStatus(EventTriggerData.eCONDITION_STATUS.ONCE);
    }
    #endregion TurnOnOffMethods
    #region Return_Methods
    /// <summary>
    /// Returns the first nonzero trigger index in the list, ignoring probabilities, or -1 when all
    /// are 0 or the list is empty.
    /// </summary>
    private int GetTurnOnNextTriggerIndex(List<EventTriggerData.On> ons)
    {
        for (int i = 0; i < ons.Count; ++i)
        {
            if (ons[i].m_nTriggerIndex != 0)
            {
                return ons[i].m_nTriggerIndex;
            }
        }

        return -1;
    }

    private void TurnOffNextTrigger(List<EventTriggerChecker> checkers, List<EventTriggerData.Off> offs)
    {
        for (int i = 0; i < offs.Count; ++i)
        {
            // Each follow-up is closed with its own chance, using the same 0 to 99 draw as
            // TurnOnNextTrigger.
            if (UnityEngine.Random.Range(0, 100) < offs[i].m_nProbability)
            {
                EventTriggerChecker checker = GetChecker(checkers, offs[i].m_nTriggerIndex);
                checker.SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
            }
        }
    }

    /// <summary>
    /// Linear search by TriggerIndex that returns the first match, or null.
    /// </summary>
    private EventTriggerChecker GetChecker(List<EventTriggerChecker> checkers, int nTriggerIndex)
    {
        for (int i = 0; i < checkers.Count; ++i)
        {
            if (checkers[i].EventData.TriggerIndex == nTriggerIndex)
            {
                return checkers[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by TriggerIndex instead of by reference, so it finds the equivalent checker in a
    /// rebuilt list.
    /// </summary>
    private int GetCheckIdxByChecker(List<EventTriggerChecker> checkers, EventTriggerChecker curChecker)
    {
        for (int i = 0; i < checkers.Count; ++i)
        {
            if (checkers[i].EventData.TriggerIndex == curChecker.EventData.TriggerIndex)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the list position of the first checker with this trigger index, or -1 when none
    /// matches.
    /// </summary>
    private int GetCheckerIdxByIndex(List<EventTriggerChecker> checkers, int nTriggerIndex)
    {
        for (int i = 0; i < checkers.Count; ++i)
        {
            if (checkers[i].EventData.TriggerIndex == nTriggerIndex)
            {
                return i;
            }
        }
        return -1;
    }

    private EventTriggerData GetTriggerData(int nTriggerIndex)
    {
        for (int i = 0; i < m_CurDatas.Count; ++i)
        {
            if (m_CurDatas[i].TriggerIndex == nTriggerIndex)
            {
                return m_CurDatas[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns false for a group held in either extra-group slot, so a rewind leaves that group to
    /// Run_ResetExtraGroup.
    /// </summary>
    private bool CanResetNpcAlive(int groupNum)
    {
        for (int i = 0; i < this.m_ExtraGroupArr.Length; ++i)
        {
            if (this.m_ExtraGroupArr[i] == groupNum)
            {
                return false;
            }
        }

        return true;
    }
    #endregion Return_Methods
    #endregion Methods
}
