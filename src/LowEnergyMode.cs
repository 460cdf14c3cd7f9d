using UnityEngine;
using UnityEngine.SceneManagement;

public class LowEnergyMode : MonoBehaviour
{
	/// <summary>
	/// 300 seconds of real time with no touch or back key, i.e. five minutes.
	/// </summary>
	private const float LOWENERGYMODE_ENTRY_TIME = 300f;        // 절전 모드 진입 시간
	private const int LOWENERGYMODE_FRAME_RATE = 10;            // 절전 모드 fps
	private const string OBJECTPATH_SCREENSAVER = "ScreenSaver";// 절전 모드 ui 오브젝트 경로

	private const string SCENE_NAME_TITLE = "Title";		// 씬 이름: 타이틀

	private const string SCENE_NAME_DUNGEON01 = "Dungeon01";// 씬 이름: 던전01
	private const string SCENE_NAME_DUNGEON02 = "Dungeon02";// 씬 이름: 던전02
	private const string SCENE_NAME_DUNGEON03 = "Dungeon03";// 씬 이름: 던전03

    private static LowEnergyMode instance   = null;	// 절전모드 참조

    private ScreenSaver m_kScreenSaver;				// 절전 모드

    private float m_fDeltaTime;						// DeltaTime
    private float m_fCurrentTime;					// 누적 시간

    private ELowEnergyMode      m_eLowEnergyMode;         // 절전 모드
    private ELowEnergyModeState m_eLowEnergyModeState;    // 절전 모드 상태
    private ELowEnergyModePossible m_eLowEnergyModePossible;    // 절전 모드 활성화 여부

    public static LowEnergyMode Instance { get { return instance; } }

    /// <summary>
    /// The static instance is overwritten by each Awake. The object survives scene loads, so the
    /// sceneLoaded hook keeps firing.
    /// </summary>
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        // Runs in Awake, so the handlers and the scene hook exist before Start fills the UI text.
        Init();
    }
	/// <summary>
	/// 절전모드 이벤트 설정
	/// </summary>
    private void Init()
    {
		// 절전 모드 UI
        Transform kScreenSaverTran      = this.transform.FindChild(OBJECTPATH_SCREENSAVER);
        // The ScreenSaver child must exist under this object. FindChild returns null otherwise,
        // and this line throws.
        m_kScreenSaver = new ScreenSaver(kScreenSaverTran.gameObject);

		// 절전 모드 이벤트 설정 : 켜짐
        LowEnergyModeFunc.SetFunc(ELowEnergyMode.ON
            , (ELowEnergyModeState eLowEnergyMode) => { SetState(eLowEnergyMode); }
            , (ELowEnergyModeState eLowEnergyMode) => { UpdateMode(eLowEnergyMode); }
            , (ELowEnergyModeState eLowEnergyMode) => { UpdateTouch(eLowEnergyMode); }
            , (ELowEnergyModeState eLowEnergyMode) => { AppPause(eLowEnergyMode); }
            );

		// 절전 모드 이벤트 설정 : 꺼짐
        LowEnergyModeFunc.SetFunc(ELowEnergyMode.OFF, null, null, null, null);

		// 씬 로드 이벤트 설정
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
	/// <summary>
	/// 시작
	/// </summary>
    private void Start()
    {
        m_kScreenSaver.SetUIObject();
    }
	/// <summary>
	/// 절전 모드 설정
	/// </summary>
	/// <param name="eLowEnergyMode"> 유형, 켜짐: ON, 꺼짐: OFF</param>
    public void Switch(ELowEnergyMode eLowEnergyMode)
    {
        m_eLowEnergyMode = eLowEnergyMode;

        // ON only requests START, and the next ENABLE update moves it on to WAITING. OFF requests
        // STOP.
        switch(m_eLowEnergyMode)
        {
            case ELowEnergyMode.ON:
                SetLowEnergyModeState(ELowEnergyModeState.START);
                break;
            case ELowEnergyMode.OFF:
                SetLowEnergyModeState(ELowEnergyModeState.STOP);
                break;
        }
    }
	/// <summary>
	/// 활성화 여부 설정
	/// </summary>
	/// <param name="ePossibleLowEnergyMode"></param>
    public void SetPossible(ELowEnergyModePossible ePossibleLowEnergyMode)
    {
        m_eLowEnergyModePossible = ePossibleLowEnergyMode;

        m_kScreenSaver.OnPossible(m_eLowEnergyModePossible);
    }

	/// <summary>
	/// 절전모드 상태 설정
	/// </summary>
	/// <param name="eLowEnergyMode">절전모드 상태</param>
    private void SetLowEnergyModeState(ELowEnergyModeState eLowEnergyMode)
    {
        LowEnergyModeFunc.SetState(m_eLowEnergyMode, eLowEnergyMode);
    }
	/// <summary>
	/// 절전모드 상태 변경
	/// </summary>
	/// <param name="eLowEnergyMode">절전모드 상태</param>
    private void SetState(ELowEnergyModeState eLowEnergyMode)
    {
        // WAITING and STOP restart the idle count. ENTRY turns the saver screen on.
        m_eLowEnergyModeState = eLowEnergyMode;
        switch(m_eLowEnergyModeState)
        {
            case ELowEnergyModeState.WAITING:
                ResetEntryTime();
                break;
            case ELowEnergyModeState.ENTRY:
                m_kScreenSaver.Switch(EScreenSaverState.ON);
                break;
            case ELowEnergyModeState.STOP:
                ResetEntryTime();
                m_kScreenSaver.ResetTipUpdateTime();
                break;
        }
    }
	/// <summary>
	/// 업데이트
	/// </summary>
    private void Update()
    {
        // The idle timer advances only while ENABLE. Touch handling is passed on in both cases, so
        // a blanked screen can still be woken while DISABLE.
        switch(m_eLowEnergyModePossible)
        {
            case ELowEnergyModePossible.ENABLE:
                LowEnergyModeFunc.Update(m_eLowEnergyMode, m_eLowEnergyModeState);
                LowEnergyModeFunc.UpdateTouch(m_eLowEnergyMode, m_eLowEnergyModeState);
                break;
            case ELowEnergyModePossible.DISABLE:
                LowEnergyModeFunc.UpdateTouch(m_eLowEnergyMode, m_eLowEnergyModeState);
                break;
        }
    }
	/// <summary>
	/// 절전모드 업데이트
	/// </summary>
	/// <param name="eLowEnergyMode">절전모드 상태</param>
    private void UpdateMode(ELowEnergyModeState eLowEnergyMode)
    {
        // START lasts one update. The next call asks for WAITING, whose state handler resets the
        // timer.
        switch(eLowEnergyMode)
        {
            case ELowEnergyModeState.START:
                SetLowEnergyModeState(ELowEnergyModeState.WAITING);
                break;
            case ELowEnergyModeState.WAITING:
                UpdateEntryTime();
                break;
            case ELowEnergyModeState.ENTRY:
                m_kScreenSaver.Update();
                break;
        }
    }
	/// <summary>
	/// 진입타입 초기화
	/// </summary>
    private void ResetEntryTime()
    {
        // The field holds the last realtime stamp, not a delta. Each UpdateEntryTime adds the gap
        // since this stamp.
        m_fDeltaTime        = Time.realtimeSinceStartup;
        m_fCurrentTime      = 0f;
    }
	/// <summary>
	/// 진입시간 업데이트
	/// </summary>
    private void UpdateEntryTime()
    {
        // 시간 갱신
        m_fCurrentTime += Time.realtimeSinceStartup - m_fDeltaTime;
        // The stamp moves forward after every add, so no gap is counted twice.
        // realtimeSinceStartup ignores Time.timeScale, so a paused game clock still counts. E.g.
        // 3000 frames 0.1 s apart add 300 s and trigger ENTRY.
        m_fDeltaTime    = Time.realtimeSinceStartup;

        // 진입 시간 조건
        bool bIsEntryLowEnergyMode  = m_fCurrentTime >= LOWENERGYMODE_ENTRY_TIME;

        // 상태 변경: 준비 → 진입
        if(bIsEntryLowEnergyMode == true) SetLowEnergyModeState(ELowEnergyModeState.ENTRY);
    }
	/// <summary>
	/// 절전모드 터치 업데이트
	/// </summary>
	/// <param name="eLowEnergyMode">절전모드 상태</param>
	private void UpdateTouch(ELowEnergyModeState eLowEnergyMode)
    {
        // GetMouseButtonUp(0) fires on a touch release when Unity simulates mouse input from
        // touches. Escape is the Android back key.
        bool bTouchUp   = Input.GetMouseButtonUp(0);
        bool bBackkey   = Input.GetKeyDown(KeyCode.Escape);

        if(bTouchUp == false && bBackkey == false) return;        

        switch(eLowEnergyMode)
        {
            // While waiting, any touch restarts the five-minute count.
            case ELowEnergyModeState.WAITING: // 상태 변경: 준비 → 준비
                ResetEntryTime();
                break;
            case ELowEnergyModeState.ENTRY: // 상태 변경: 진입 → 잠시 꺼짐
                ModeAwake(EModeAwake.NORMAL);
                break;
        }
    }
	/// <summary>
	/// 깨우기 설정
	/// </summary>
	/// <param name="eModeAwake">유형을 나타냅니다. 일반적인 경우는 NORMAL, 비활성화 해야하는 경우 FORCE</param>
    public void ModeAwake(EModeAwake eModeAwake)
    {
        // FORCE disables first. After that the timer stays still until SetPossible(ENABLE), while
        // the screen is still switched off below.
        if(eModeAwake == EModeAwake.FORCE) SetPossible(ELowEnergyModePossible.DISABLE);        

        SetLowEnergyModeState(ELowEnergyModeState.WAITING);
        // Restores camera masks before the saver object is hidden.
        m_kScreenSaver.Switch(EScreenSaverState.OFF);
    }
	/// <summary>
	/// 앱이 백그라운드로 간 경우
	/// </summary>
	/// <param name="eLowEnergyMode">절전모드 상태</param>
    private void AppPause(ELowEnergyModeState eLowEnergyMode)
    {
        // Going to background always wakes the screen, so the app resumes without the blank
        // screen.
        ModeAwake(EModeAwake.NORMAL);
    }
	/// <summary>
	/// 씬 로드
	/// </summary>
	/// <param name="scene">씬</param>
	/// <param name="mode">씬 모드</param>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        string strSceneName     = scene.name;

		// Cameras belong to the scene, so each dungeon load has to collect the new ones before it
		// can blank them.
		if (strSceneName == SCENE_NAME_DUNGEON01 ||	// 던전01 인 경우
			strSceneName == SCENE_NAME_DUNGEON02 ||	// 던전02 인 경우
			strSceneName == SCENE_NAME_DUNGEON03)   // 던전03 인 경우
		{
			m_kScreenSaver.FindSceneCamera();       // 절전모드의 카메라 찾기
		}
        else if (strSceneName == SCENE_NAME_TITLE) // 타이틀인 경우
        {
            // Reaching the title leaves the mode woken and disabled until something enables it
            // again.
            ModeAwake(EModeAwake.FORCE);            // 절전모드 강제종료
        }
    }
    private void OnApplicationPause(bool bPause)
    {
        // Acts only on pausing. Resuming does nothing here.
        if(bPause == true) LowEnergyModeFunc.AppPause(m_eLowEnergyMode, m_eLowEnergyModeState);
    }

    private void Destroy()
    {
        instance = null;
    }
}
