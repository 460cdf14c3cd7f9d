using UnityEngine;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Holds shared state for the bonus shooting wave and the pause exit flow.
/// </summary>
public class QuestIngameManager : IxbeTra
{
	int			m_nSafeConductMapIndex			= 22001;		//원정대 호위 맵 인덱스
	int			m_nRunningFightMapIndex			= 23001;		//뛰뛰 맵 인덱스
	
	private int m_nScore;
	private int m_nWave = 1;		//첫 웨이브는 무조건 1로 시작한다.
	private bool m_bClearComponent;		//슈팅 게임중 완전히 처리해야 할 것 들이 끝났는지 확인
	private bool m_bTimeStop = true;//슈팅 게임이 시작했는지 확인할 변수
	private float m_fWaveTime;		//웨이브를 계속 진행하는 시간재기


	private CharacterBase m_SafeConductCharacterBase;//원정대 호위 캐릭터 정보
	private CharacterBase m_RunningFightCharacterBase;//뛰뛰 캐릭터 정보
	private List<Vector3> m_v3PositionBonusList;//슈팅 게임의 보너스 위치 리스트
	private List<KeyCode> m_kcKeyCodeList;//다이얼로그의 Yes,NO 선택키 정보 리스트

	#region MANAGER_OBJECT

	static QuestIngameManager m_Instance = null;
	public static QuestIngameManager instance
	{
		get{
			if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
				// Initialize runs here on creation, so callers never call it themselves.
				if (MainManager.instance != null) {
					m_Instance = ObteVex.IxbeTra.CreateManager (typeof(QuestIngameManager).Name).AddComponent<QuestIngameManager> ();
					m_Instance.Initialize ();
				} else {
					m_Instance = new QuestIngameManager();
					m_Instance.Initialize();
				}
			}
			return m_Instance;
		}
	}

	public override void Initialize()
	{
		m_v3PositionBonusList = new List<Vector3>();
		// CreateBonus picks from these three positions, so Random.Range(0,3) must match the count.
		m_v3PositionBonusList.Add(new Vector3(36.12f,11.22f,27f));
		m_v3PositionBonusList.Add(new Vector3(46.5f,11.22f,23.66f));
		m_v3PositionBonusList.Add(new Vector3(26.59f,11.22f,23.49f));
		m_kcKeyCodeList = new List<KeyCode>();

		//yes선택
		m_kcKeyCodeList.Add(KeyCode.E);
		//no선택
		m_kcKeyCodeList.Add(KeyCode.Q);
	}

	public override void Destroy() 
	{
		base.Destroy();
	}

	public override void Process()
	{
	}

	#endregion

	public void ClickPauseConfirm()
	{
		// Time scale is restored first because the pause left it changed, and the later steps
		// expect normal time.
		Time.timeScale = 1.0f;

		InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;
		SceneManager.instance.GoDirectToMyLobby ();

		EventTriggerManager.instance.Destroy ();
		EffectResourcesManager.instance.m_EffectResObj.Clear ();
		SceneManager.instance.SetCurGameMode (SceneManager.eGAMEMODE.eMODE_NONE);

		// 카메라 매니저 값 변경 되었던것 롤백..
		CameraManager cameraManager = Camera.main.GetComponent<CameraManager>();
		// Throws if the main camera lacks a CameraManager.
		cameraManager.RollBackCameraDistMode();

		SpawnDataManager.instance.InitSpawnData ();					// npc 스폰 List 관리를 위한 매니저 초기화
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	public void NextWave()
	{
		nWave++;//다음 웨이브로 돌입
	}

	public void FirstWave()
	{
		// Resets wave, timer and score together so a new run starts from wave 1.
		nWave = 1;//첫 웨이브로 시작
		fWaveTime = 0;
		nScore = 0;
	}

	//레일점프액션에서 슈팅 이벤트 보너스를 담당할 부분
	public void CreateBonus()
	{
		GameObject clone = GameObject.CreatePrimitive ( PrimitiveType.Cube );
		GoldDungeonbonus bonus = clone.AddComponent<GoldDungeonbonus>();
		// The int overload excludes 3, giving an index from 0 to 2.
		clone.transform.localPosition = m_v3PositionBonusList[Random.Range(0,3)];//랜덤값 포지션
	}
	
	public void InitSafeConduct()//원정대 호위
	{
	
	}

	public void InitTrack()//뛰뛰
	{
	
	}

	//변수 getter setter
	#region VOIDABLE
	public int nSafeConductMapIndex				//원정대 호위 맵 인덱스
	{
		get 
		{ 
		return m_nSafeConductMapIndex; 
		} 
		set 
		{ 
			m_nSafeConductMapIndex = value; 
		} 
	}

	public int 		nRunningFightMapIndex						//뛰뛰 맵 인덱스
	{ 
		get 
		{ 
		return m_nRunningFightMapIndex; 
		} 
		set 
		{ 
			m_nRunningFightMapIndex = value; 
		} 
	}

	public int nScore						//슈팅 게임 스코어
	{
		get 
		{ 
		return m_nScore; 
		} 
		set 
		{ 
			m_nScore = value; 
		} 
	}

	public int 			nWave						//현재 웨이브 수 확인
	{
		get 
		{ 
		return m_nWave; 
		} 
		set 
		{ 
			m_nWave = value; 
		} 
	}
	
	public bool 		bClearComponent
	{
		get 
		{ 
		return m_bClearComponent; 
		} 
		set 
		{ 
			m_bClearComponent = value; 
		} 
	}

	public float 		fWaveTime						//웨이브가 지속된 시간
	{
		get 
		{ 
		return m_fWaveTime; 
		} 
		set 
		{ 
			m_fWaveTime = value; 
		} 
	}

	public bool 		bTimeStop						//슈팅 게임 시작전에 특정상황에 시간을 멈추기 위한 시간정지 변수
	{
		get 
		{ 
		return m_bTimeStop; 
		} 
		set 
		{ 
			m_bTimeStop = value; 
		} 
	}

	public CharacterBase safeConductCharacterBase			//원정대 호위 캐릭터 정보
	{
		get 
		{ 
		return m_SafeConductCharacterBase; 
		} 
		set 
		{ 
			m_SafeConductCharacterBase = value; 
		}
	}

	public CharacterBase runningFightCharacterBase			//뛰뛰 캐릭터 정보
	{
		get 
		{ 
			return m_RunningFightCharacterBase; 
		} 
		set 
		{ 
			m_RunningFightCharacterBase = value; 
		}
	}

	public List<KeyCode> kcKeyCodeList							//다이얼로그의 Yes,NO 선택키 정보 리스트
	{
		get 
		{ 
		return m_kcKeyCodeList; 
		} 
		set 
		{ 
			m_kcKeyCodeList = value; 
		}
	}
	#endregion
}
