/*
 * Holds the gold dungeon run state as a lazily created singleton: the gold dungeon stage indices
 * read from map data, the kill and clear gold rewards, and the cheat keys handed out by bonus
 * pickups. The lobby resets rewards with InitReward and asks GetStageIndex for the highest stage
 * the player may enter. EnterDungeon loads that stage's clear reward and scene name and switches
 * to the in-game flow. Kills feed GoldGain, and ShowDungeonResult passes the totals to the result
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldDungeonManager : ObteVex.IxbeTra
{
	private List<int>			m_nStageIndexList;
	private uint				m_nKillMonsterRewardGold;
	private int 				m_nClearRewardGold;
	private uint				m_nGold;
	private int 				m_nKillMonsterCount;
	private bool				m_bWaveClearComponent;
	private List<KeyCode>		m_kcKeyCodeList;
	static GoldDungeonManager	m_Instance;

	private readonly int 		m_nMaxWave = 5;
	private bool				m_bTimeStop = true;

	public uint m_nTotalGold { get; set; }

	public static GoldDungeonManager instance
	{
		get
		{
			// The instance is recreated when it was never built, or when MainManager exists and
			// the Unity equality test reports null, as for a destroyed component. Without
			// MainManager a plain instance is built instead.
			if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
				if( MainManager.instance != null )
					m_Instance = ObteVex.IxbeTra.CreateManager( typeof( GoldDungeonManager ).Name ).AddComponent<GoldDungeonManager>();
				else
					m_Instance = new GoldDungeonManager();
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	public override void Initialize ()
	{
		m_nStageIndexList = new List<int>();
		// Stage indices are kept in map data order, and GetStageIndex scans them from the end.
		for(int i = 0, count = CDataManager.MapDatas.Count ; i < count ; ++i)
		{
			if(CDataManager.MapDatas[i].ModeType == eMAP_MODE_TYPE.eGOLDDUNGEON)
			{
				m_nStageIndexList.Add(CDataManager.MapDatas[i].StageIndex);
			}
		}

		m_kcKeyCodeList = new List<KeyCode> ();
		// Index 0 is E and index 1 is Q, matching the random pick in GoldDungeonbonus.
		m_kcKeyCodeList.Add (KeyCode.E);
		m_kcKeyCodeList.Add (KeyCode.Q);
	}

	public override void Destroy ()
	{
		base.Destroy ();
	}

	public override void Process ()
	{

	}

	//홈으로 갈때
	public void ClickPauseConfirm()
	{
		// Time scale goes back to 1 before leaving, so the lobby does not run at a changed game
		// speed.
		Time.timeScale = 1f;
		InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;
		SceneManager.instance.GoDirectToMyLobby ();
		EventTriggerManager.instance.Destroy ();
		EffectResourcesManager.instance.m_EffectResObj.Clear ();
		SceneManager.instance.SetCurGameMode (SceneManager.eGAMEMODE.eMODE_NONE);

		CameraManager camera = Camera.main.GetComponent<CameraManager> ();
		camera.RollBackCameraDistMode ();
		SpawnDataManager.instance.InitSpawnData ();
		LoadingManager.instance.ChanageMainFlow (eMAIN_FLOW.eCONTENTS);
	}

	//골드 레이드에 들어갈때
	public void EnterDungeon()
	{
		SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
		NpcManager.instance.ClearLists();
		SpawnDataManager.instance.EventTriggerIndex = GetStageIndex();
		MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)GetStageIndex()]);
		m_nKillMonsterRewardGold = 0;
		// Clear gold comes from the same stage's map row that supplied the scene name, while kill
		// gold is reset to zero here.
		m_nClearRewardGold = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_GOLD(CDataManager.dyMapDataSequenceIndex[(uint)GetStageIndex()]);
		InGameManager.instance.m_bOffLine = true;
		SceneManager.instance.SetCurGameMode( SceneManager.eGAMEMODE.eGOLD_DUNGEON );
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
	}



	public void   InitReward()
	{
		m_nKillMonsterRewardGold = 0;
		m_nClearRewardGold = 0;
		m_nGold = 0;
		m_nTotalGold = 0;
		m_nKillMonsterCount = 0;
	}

	//입장가능한 스테이지
	public int GetStageIndex()
	{
		int nReqLevel = 1;
		long playerLevel = PlayerManager.instance.GetMyPlayerInfo ().level;
		// Scans from the last stage back and returns the first one whose open level the player
		// meets. Example: open levels 1, 10 and 20 with player level 15 give the second stage. If
		// none qualify, the fixed fallback index is returned.
		for (int i = m_nStageIndexList.Count - 1; i >= 0; i--)
		{
			nReqLevel = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetOPEN_LEVEL(CDataManager.dyMapDataSequenceIndex[(uint)m_nStageIndexList[i]]);
			if(nReqLevel <= playerLevel)
			{
				return m_nStageIndexList[i];
			}
		}
		return 35000;
	}


	//몬스터 처치로 돈 정산
	public void GoldGain()
	{
		m_nKillMonsterCount++;
		m_nGold += m_nKillMonsterRewardGold;
		m_nTotalGold += m_nGold;
	}

	public void  ShowDungeonResult()
	{
		int rewardGold = 0;
		UI_GoldDungeonResult result = (UI_GoldDungeonResult)SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.GoldDungeonResult);
		// Clear gold is paid only when a boss exists and is dead; otherwise the result shows 0
		// clear gold.
		if (NpcManager.instance.NpcBoss != null && NpcManager.instance.NpcBoss.m_CharState == CHAR_STATE.DEATH)
			rewardGold = nClearRewardGold;

		result.SetData ((int)InGameManager.instance.m_fGameDurationTime,m_nTotalGold,rewardGold);
		result.gameObject.SetActive (true);

		MissionManager.instance.CheckMission (eMISSION_KIND.eCLEAR_GOLD_DUNGEON);
	}

	#region Accessor
	public List<int> nStageIndexList
	{
		get { return m_nStageIndexList; }
		set { m_nStageIndexList = value;}
	}

	public uint nKillMonsterRewardGold
	{
		get { return m_nKillMonsterRewardGold; }
		set { m_nKillMonsterRewardGold = value;}
	}

	public int nClearRewardGold
	{
		get { return m_nClearRewardGold; }
		set { m_nClearRewardGold = value;}
	}

	public uint nGold
	{
		get { return m_nGold; }
		set { m_nGold = value;}
	}

	public int nKillMonsterCount
	{
		get { return m_nKillMonsterCount; }
		set { m_nKillMonsterCount = value;}
	}

	public int nMaxWave
	{
		get { return m_nMaxWave; }
	}

	public bool bWaveClearComponent
	{
		get { return m_bWaveClearComponent; }
		set { m_bWaveClearComponent = value;}
	}

	public bool bTimeStop
	{
		get { return m_bTimeStop; }
		set { m_bTimeStop = value; }
	}

	public List<KeyCode> kcKeyCodeList
	{
		get { return m_kcKeyCodeList; }
		set { m_kcKeyCodeList = value; }
	}

	#endregion
}
