/*
 * Runs the timed enchant variant of the daily dungeon. A singleton manager creates the timer and
 * wave UI, counts the time limit down every frame, and ends the run when time runs out or when a
 * caller passes true to CheckDungeonComplete. Initialize or Set_UIEnchantDungeon caches the game
 * mode and dungeon type, and the wave, completion and countdown paths test those cached copies
 * rather than asking again. The expected order is Set_UIEnchantDungeon to build the UI and load
 * the limit, then SetDungeonGameStart to start the countdown, then CheckDungeonComplete. That last
 * call stops the timer, settles the wave count, reports the result to the server and deletes both
 * UI components.
 */
using UnityEngine;

public class InstanceDungeonManager : ObteVex.IxbeTra
{
    public int m_LastFloor;
    public int m_SelFloor;

    private int m_DungeonIdx;           //! 선택된 인던 번호
    private uint m_LastDungeonIdx;

    public bool m_bStartTimer;          //! 던전인경우 타이머를 시작할지 말지.
    /// <summary>
    /// Seconds left in the run; loaded from the map's ushort limit and decreased by frame time
    /// while m_bStartTimer is set.
    /// </summary>
    private float m_fTimeLimit;


    private UI_Timer m_uiTimer;
    private UI_InGameEnchant m_uiInGameEnchantDungeon;

    private SceneManager.eGAMEMODE m_GameMode;
    private blame_messages.DungeonType m_DailyDG_type;

    private static InstanceDungeonManager m_Instance = null;

    public static InstanceDungeonManager Instance
    {
        get
        {
            // The cast to object catches a reference that was never set, while the plain
            // comparison uses Unity's overloaded equality, which also reports a destroyed
            // component as null, so a destroyed manager is rebuilt whenever MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                // Without MainManager the manager is created with new and is not attached to any
                // GameObject.
                if (MainManager.instance != null)
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(InstanceDungeonManager).Name).AddComponent<InstanceDungeonManager>();
                else
                    m_Instance = new InstanceDungeonManager();
            }

            return m_Instance;
        }
    }

    //! 시련의 던전 인덱스번호 SET.
    public int curTrialDungeonIdx
    {
        get { return m_DungeonIdx; }
        set { m_DungeonIdx = value; }
    }

    public override void Initialize()
    {
        m_bStartTimer = false;
        m_fTimeLimit = 0.0f;

        // These copies are what CheckDungeonInGameState and CheckDungeonComplete test, so those
        // methods see the mode current at the last call of Initialize or Set_UIEnchantDungeon.
        m_GameMode = SceneManager.instance.GetCurGameMode();
        m_DailyDG_type = InGameManager.instance.m_DailyDG_type;

        // Passing false still creates the timer component if it does not exist yet, then hides it.
        SetUITimerActive(false);
    }

    public void Awake()
    {
    }

    public override void Destroy()
    {
        base.Destroy();

        if (m_uiTimer != null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Timer);
            m_uiTimer = null;
        }

        if (m_uiInGameEnchantDungeon != null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameEnchant);
            m_uiInGameEnchantDungeon = null;
        }


        // Clearing the static reference makes the next Instance access build a new manager instead
        // of returning this torn-down one.
        m_Instance = null;
    }

    public override void Process()
    {
    }

    private void Update()
    {
        // Unity calls Update every frame only while this is attached as a component; the flag is
        // set by SetDungeonGameStart and cleared by CheckDungeonComplete.
        if (m_bStartTimer)
        {
            UpdateTime();
        }
    }

    //! UIEnchantDungeon을 만드는 함수.
    public void Set_UIEnchantDungeon()
    {
        m_GameMode = SceneManager.instance.GetCurGameMode();
        m_DailyDG_type = InGameManager.instance.m_DailyDG_type;

        // Only the daily enchant dungeon gets the timer and wave UI; any other mode leaves both UI
        // fields untouched.
        if (m_GameMode == SceneManager.eGAMEMODE.eMODE_DAILY && m_DailyDG_type == blame_messages.DungeonType.EnchantDungeon)
        {
            m_uiTimer = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Timer) as UI_Timer;
            m_uiInGameEnchantDungeon = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameEnchant) as UI_InGameEnchant;
            m_uiInGameEnchantDungeon.SetRewordInfoActive(false);

            // At this point m_bStartTimer is normally still false, so SetDungeonTimerInit shows
            // the limit through SetDisPlayTimer rather than DisPlayTimer.
            SetDungeonTimerInit(MapManager.instance.LastPlayMapData.TimeLimit);     //! 던전 타이머 세팅

        }
    }

    //! 게임이 시작될때
    public void SetDungeonGameStart()
    {
        // Reads the mode and type freshly here instead of using the cached fields.
        SceneManager.eGAMEMODE GameMode = SceneManager.instance.GetCurGameMode();
        blame_messages.DungeonType DailyDG_type = InGameManager.instance.m_DailyDG_type;

        if (GameMode == SceneManager.eGAMEMODE.eMODE_DAILY && DailyDG_type == blame_messages.DungeonType.EnchantDungeon)
        {
            m_bStartTimer = true;           //! 타이머 시작.
            
            // Both UI references must already exist, normally from Set_UIEnchantDungeon, because
            // their gameObject is read before SetGameObjcetActive can test for null.
            SetGameObjcetActive(m_uiTimer.gameObject, true);
            SetGameObjcetActive(m_uiInGameEnchantDungeon.gameObject, true);
            m_uiInGameEnchantDungeon.SetWaveInfoGameObjectActive(true);

            // Starts the wave display at stage 1; this works only because m_bStartTimer was set
            // just above, which CheckDungeonInGameState requires.
            CheckDungeonInGameState(1);
        }
    }

    //! 타이머 설정
    public void SetDungeonTimerInit(ushort TimeLimit)
    {
        // The ushort limit is widened to float so per-frame fractions can be subtracted; for
        // example 90 becomes 90.0 seconds.
        m_fTimeLimit = TimeLimit;

        if (SetUITimerActive(true))
        {
            // A running timer is refreshed with DisPlayTimer, as UpdateTime does; before the start
            // it goes through SetDisPlayTimer.
            if (m_bStartTimer)
                m_uiTimer.DisPlayTimer((int)m_fTimeLimit);
            else m_uiTimer.SetDisPlayTimer((int)m_fTimeLimit);
        }
    }

    //! 타이머 Active Set.
    private bool SetUITimerActive(bool kActive)
    {
        bool bResult = false;

        // The timer UI is created lazily on first use, so callers never need to build it
        // beforehand.
        if (m_uiTimer == null)
        {
            m_uiTimer = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Timer) as UI_Timer;
        }

        SetGameObjcetActive(m_uiTimer.gameObject, kActive);
        return true;
    }

    //! GameObject Active 처리.
    private void SetGameObjcetActive(GameObject kGameObject, bool kActive)
    {
        if (kGameObject == null)
            return;

        // SetActive is called only when the state actually changes.
        if (kGameObject.activeSelf != kActive)
        {
            kGameObject.SetActive(kActive);
        }
    }    

    //! 타이머 시작
    private void UpdateTime()
    {
        // Example: with 90 seconds left at 60 frames per second each frame subtracts about 0.0167,
        // and the display, which truncates to int, shows 89 as soon as the value drops below 90.
        m_fTimeLimit -= Time.deltaTime;

        // Clamped to zero so the display never goes negative; in the daily enchant dungeon
        // CheckDungeonComplete clears m_bStartTimer, so the countdown stops after this frame.
        if (m_fTimeLimit <= 0.0f)
        {
            m_fTimeLimit = 0.0f;

            CheckDungeonComplete(false);
        }

        // CheckDungeonComplete just above may have deleted the timer and nulled this field, so
        // this check keeps the final display from touching a removed component.
        if (m_uiTimer != null)
        {
            if (!m_uiTimer.gameObject.activeSelf)
                m_uiTimer.gameObject.SetActive(true);
            m_uiTimer.DisPlayTimer((int)m_fTimeLimit);
        }
    }

    public void CheckDungeonInGameState(int kInGameNextStageIndex)
    {
        if (m_GameMode == SceneManager.eGAMEMODE.eMODE_DAILY)
        {
            switch(m_DailyDG_type)
            {
                case blame_messages.DungeonType.EnchantDungeon:

                    // Wave updates are ignored until the enchant UI exists and the countdown has
                    // started.
                    if (m_uiInGameEnchantDungeon == null || !m_bStartTimer)
                        return;

                    m_uiInGameEnchantDungeon.SetWaveInfo(kInGameNextStageIndex);
                    break;
                default:
                    break;
            }
        }
    }

    //! 던전 컴플리트 체크.
    public bool CheckDungeonComplete(bool EventTiggerMissonComplete)
    {
        // Returns true only when the cached mode is the daily enchant dungeon; every other mode or
        // dungeon type returns false and leaves the timer running.
        if (m_GameMode == SceneManager.eGAMEMODE.eMODE_DAILY)
        {
            switch (m_DailyDG_type)
            {
                case blame_messages.DungeonType.EnchantDungeon:
                    // The timer is stopped before the completion work so UpdateTime cannot start a
                    // second completion on a later frame.
                    m_bStartTimer = false;
                    EnchantDungeonCimplete(EventTiggerMissonComplete);
                    return true;
            }
        }
        return false;
    }

    //! 인첸트 던전 컴플리트 함수
    //! 마지막에 보스를 죽여서 이겼을때랑, 타이머를 다 써서 졌을때는 달라야 한다.
    //! @param ( EventTiggerMissonComplete ) : 마지막 보스를 죽여서 승리했는가 ?
    private void EnchantDungeonCimplete(bool EventTiggerMissonComplete)
    {
        // Both outcomes first kill all NPCs and halt summons so nothing keeps fighting during the
        // result scene.
        NpcManager.instance.SetAllNpcDie();
        
        NpcManager.instance.SetSummonAllEffect_Init();
        NpcManager.instance.SetSummonAllStop(true);
        
        if (!EventTiggerMissonComplete)
        {
            //! UI를 비활성화 시키고.
            InGameManager.instance.m_EnchantDGWaveCount = m_uiInGameEnchantDungeon.m_WaveClearCount;

            // Trigger checking is switched off only on the timeout path.
            EventTriggerManager.instance.m_bTriggerCheckStart = false;
            EventTriggerManager.instance.PlayPlayerVictoryScene();
            // The final false reports that time ran out; the server receives the waves cleared so
            // far.
            NetworkManager.instance.networkSender.SendClearDailyDungeon(InGameManager.instance.m_DailyDG_type, InGameManager.instance.m_EnteredDailyDG_Index,
                                                                         InGameManager.instance.m_EnchantDGWaveCount, false);
            ClearEnchantDungeon();
        }
        else
        {
            int m_MapIndex = 40001;

            // On a boss kill the count is the number of reward entries stored under key 40001,
            // minus one; for example 6 entries give a wave count of 5.
            int kCount = CDataManager.dyStageIndexMapRewardInfoData[m_MapIndex].Count - 1;
            InGameManager.instance.m_EnchantDGWaveCount = kCount;

            EventTriggerManager.instance.PlayPlayerVictoryScene();
            // Here the UI is removed before the report is sent, the reverse of the timeout order;
            // the UI is no longer needed because the count comes from the table.
            ClearEnchantDungeon();
            NetworkManager.instance.networkSender.SendClearDailyDungeon(InGameManager.instance.m_DailyDG_type, InGameManager.instance.m_EnteredDailyDG_Index,
                                                                         InGameManager.instance.m_EnchantDGWaveCount, true);
        }
        
    }

    /// <summary>
    /// Deletes both UI components and nulls the fields, so the null checks in UpdateTime and
    /// CheckDungeonInGameState skip them afterwards.
    /// </summary>
    private void ClearEnchantDungeon()
    {
        if (m_uiTimer != null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Timer);
            m_uiTimer = null;
        }

        if (m_uiInGameEnchantDungeon != null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameEnchant);
            m_uiInGameEnchantDungeon = null;
        }
    }
}
