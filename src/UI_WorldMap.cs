/*
 * Builds the world map scene. On Awake it reads each mode's unlock level from the open-level table
 * and, depending on the current character's level, shows either the mode's entry button or its
 * lock sprite with a required-level label. It also wires each button to its network request or
 * scene change and shows a new-mark sprite for each mode. Awake also fills m_iStageAndBoss, which
 * SetRaidDungeon uses to find a raid stage's boss key. Start then reads RaidManager's quick-play
 * state and may reopen the raid info popup for the last stage, and OnDestroy resets that state so
 * it only affects one scene load.
 */
using UnityEngine;

public class UI_WorldMap : BaseScene
{
	/// <summary>
	/// Keyed by stage index, as passed to MapManager.GetMapDataByStageIndex; each value is the key
	/// into NpcManager.m_NpcDataIndexs that yields that stage's boss code. It is filled in Awake,
	/// so Start and the Raid02 click handler can rely on it.
	/// </summary>
	System.Collections.Generic.Dictionary<int, uint>	m_iStageAndBoss;
	
	//---------------------------------------------------------------------------------------------------
	public void Awake()
	{
		// Created before any SetGameModeOpen or SetRaidActive call below, since both read unlock
		// levels from this table.
		CExcelData_MODE_OPEN_LEVEL.instance.Create();
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);
		
		//베이스 버튼
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);

		UIButton refBtn = transform.Find("SkyCastle/Sp_UnLock").GetComponent<UIButton>();
		UISprite refSpr = transform.Find("SkyCastle/Sp_Lock").GetComponent<UISprite>();
		// The lock sprite is hidden and then the whole SkyCastle node is deactivated, so this
		// entry does not show on the map.
		refSpr.gameObject.SetActive(false);
		
		Transform tr = transform.Find("SkyCastle");
		tr.gameObject.SetActive(false);

		// 뉴표시 전투
		string strModeName = eGAMEMODE.eFREEFIGHT + "_New";
		refBtn = transform.Find("FreeFight/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("FreeFight/Sp_Lock").GetComponent<UISprite>();
		UILabel refLb = transform.Find("FreeFight/Sp_Lock/lb_limit").GetComponent<UILabel>();
        // EventDelegate.Set replaces any handlers already on the button, so each entry ends up
        // with just this one callback.
        EventDelegate.Set(refBtn.onClick, delegate()
        { NetworkManager.instance.networkSender.SendFreeFightInfo(); });
		// Runs after the handler is wired. When the character is below the unlock level, the
		// button is deactivated so the handler cannot fire, and the label shows the required
		// level.
		SetGameModeOpen (eGAMEMODE.eFREEFIGHT, ref refBtn, ref refSpr, ref refLb);

		GameObject goNew = transform.FindChild("FreeFight/Sp_New").gameObject;
		// The new mark is looked up by the enum name plus the _New suffix, e.g.
		// eGAMEMODE.eFREEFIGHT gives the key "eFREEFIGHT_New".
		goNew.SetActive (MainManager.instance.GetNewMark (strModeName));

		// 대결
		strModeName = eGAMEMODE.ePVP + "_New";
		refBtn = transform.Find("PvP/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("PvP/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("PvP/Sp_Lock/lb_limit").GetComponent<UILabel>();
		EventDelegate.Set(refBtn.onClick, delegate()
        { NetworkManager.instance.networkSender.SendPvpInfo(); });
		SetGameModeOpen (eGAMEMODE.ePVP, ref refBtn, ref refSpr, ref refLb);

		goNew = transform.FindChild("PvP/Sp_New").gameObject;
		goNew.SetActive (MainManager.instance.GetNewMark (strModeName));

		// 시련의 간
		strModeName = eGAMEMODE.eTRIALDUNGEON + "_New";
		refBtn = transform.Find("TrialDungeon/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("TrialDungeon/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("TrialDungeon/Sp_Lock/lb_limit").GetComponent<UILabel>();
		EventDelegate.Set(refBtn.onClick, delegate()
		{ SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby); });
		SetGameModeOpen (eGAMEMODE.eTRIALDUNGEON, ref refBtn, ref refSpr, ref refLb);

		goNew = transform.FindChild("TrialDungeon/Sp_New").gameObject;
		goNew.SetActive (MainManager.instance.GetNewMark (strModeName));

		// 요일 던전
		strModeName = eGAMEMODE.eDAILYDUNGEON + "_New";
		refBtn = transform.Find("DailyDungeon/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("DailyDungeon/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("DailyDungeon/Sp_Lock/lb_limit").GetComponent<UILabel>();
		EventDelegate.Set(refBtn.onClick, delegate()
		{ DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin(); });
		SetGameModeOpen (eGAMEMODE.eDAILYDUNGEON, ref refBtn, ref refSpr, ref refLb);

		goNew = transform.FindChild("DailyDungeon/Sp_New").gameObject;
		goNew.SetActive (MainManager.instance.GetNewMark (strModeName));

		// 골드던전
		refBtn = transform.Find("GoldDungeon/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("GoldDungeon/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("GoldDungeon/Sp_Lock/lb_limit").GetComponent<UILabel>();

		// Built fresh on each Awake; Add throws on a duplicate key, so each stage index must
		// appear once.
		m_iStageAndBoss = new System.Collections.Generic.Dictionary<int, uint>();
		m_iStageAndBoss.Add(20000, 2000);
		m_iStageAndBoss.Add(20001, 2001);
		m_iStageAndBoss.Add(20002, 2002);
		m_iStageAndBoss.Add(20003, 2003);

		// 레이드던전
		refBtn = transform.Find("Raid01/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("Raid01/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("Raid01/Sp_Lock/lb_limit").GetComponent<UILabel>();

		// 지하사원 <- 레이드
		strModeName = eGAMEMODE.eRAID + "_New";
		refBtn = transform.Find("Raid02/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("Raid02/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("Raid02/Sp_Lock/lb_limit").GetComponent<UILabel>();
		// SetGameModeOpen runs first to write the required-level text. SetRaidActive then
		// recomputes visibility with the extra rule that map data for stage 20001 must exist, and
		// it leaves the label text as written here.
		SetGameModeOpen (eGAMEMODE.eRAID, ref refBtn, ref refSpr, ref refLb);
		SetRaidActive (eGAMEMODE.eRAID, ref refBtn, ref refSpr, ref refLb);

		// The dictionary lookup inside the handler runs at click time and opens the raid popup for
		// stage 20001 with that stage's boss key.
		EventDelegate.Set(refBtn.onClick, delegate()
		{ SetRaidDungeon(m_iStageAndBoss[20001], 20001); });

		goNew = transform.FindChild("Raid02/Sp_New").gameObject;
		goNew.SetActive (MainManager.instance.GetNewMark (strModeName));

		refBtn = transform.Find("Raid03/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("Raid03/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("Raid03/Sp_Lock/lb_limit").GetComponent<UILabel>();

		refBtn = transform.Find("Raid04/Sp_UnLock").GetComponent<UIButton>();
		refSpr = transform.Find("Raid04/Sp_Lock").GetComponent<UISprite>();
		refLb = transform.Find("Raid04/Sp_Lock/lb_limit").GetComponent<UILabel>();

		refBtn = transform.Find("UI_Buttons/Btn_Inventory").GetComponent<UIButton>();
		EventDelegate.Set(refBtn.onClick, delegate()
		{ SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory); });

		refBtn = transform.Find("UI_Buttons/Btn_Skill").GetComponent<UIButton>();
		EventDelegate.Set(refBtn.onClick, delegate()
		{ });
	}

	void Start()
	{
		// Start runs after Awake, so m_iStageAndBoss is already filled. QUICK and INVITE reopen
		// the raid popup for the last stored stage, while RETRY and any other value leave the map
		// as is. If m_nLastDungeonIndex is not a key in the dictionary, the indexer throws
		// KeyNotFoundException.
		switch (RaidManager.instance.m_eQuickPlay)
		{
			case RaidManager.eRaidQuickPlay.QUICK:
				{
					SetRaidDungeon(m_iStageAndBoss[RaidManager.instance.m_nLastDungeonIndex], RaidManager.instance.m_nLastDungeonIndex);
					break;
				}
			case RaidManager.eRaidQuickPlay.RETRY:
				{
					break;
				}
			case RaidManager.eRaidQuickPlay.INVITE:
				{
					SetRaidDungeon(m_iStageAndBoss[RaidManager.instance.m_nLastDungeonIndex], RaidManager.instance.m_nLastDungeonIndex);
					break;
				}
		}	
	}

	void OnDestroy()
	{
		if(null != RaidManager.instance)
		{
			// Cleared on destroy so a later world map load does not reopen the raid popup; the
			// null check covers RaidManager already being gone at teardown.
			RaidManager.instance.m_eQuickPlay = RaidManager.eRaidQuickPlay.NONE;
		}
	}
	//---------------------------------------------------------------------------------------------------
	void SetRaidDungeon(uint bossIdx, int stageIdx)
	{
		// Gets the stage's map data and turns the stored boss key into a boss code through
		// NpcManager. It opens the popup with both, then records the stage so a later QUICK or
		// INVITE start reopens the same one.
		MapData mapData = MapManager.instance.GetMapDataByStageIndex (stageIdx);
		int nBossCode = (int)NpcManager.instance.m_NpcDataIndexs [bossIdx];
		SetPopupRaidDungeonInfo (mapData, nBossCode);
		RaidManager.instance.m_nLastDungeonIndex = stageIdx;
	}
	//---------------------------------------------------------------------------------------------------
	void SetRaidActive(eGAMEMODE mode, ref UIButton refBtn, ref UISprite refSpr, ref UILabel refLb)
	{
		// Unlike SetGameModeOpen, the button shows only when the stage-20001 map data exists and
		// the level is high enough; missing map data locks the entry at any level. The label text
		// is not written here.
		MapData mapData = MapManager.instance.GetMapDataByStageIndex (20001);
		// The table is indexed by mode value minus one, e.g. a mode whose value is 5 reads row 4.
		int openLevel = CExcelData_MODE_OPEN_LEVEL.instance.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL ((byte)(mode - 1));

		if(null != mapData)
		{
			if(UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= openLevel)
			{
				refBtn.gameObject.SetActive(true);
				refLb.gameObject.SetActive(false);
				refSpr.gameObject.SetActive(false);
			}
			else
			{
				refBtn.gameObject.SetActive(false);
				refSpr.gameObject.SetActive(true);
				refLb.gameObject.SetActive(true);
			}
		}
		else
		{
			refBtn.gameObject.SetActive(false);
			refSpr.gameObject.SetActive(true);
			refLb.gameObject.SetActive(true);
		}
	}
	//---------------------------------------------------------------------------------------------------
	void SetGameModeOpen(eGAMEMODE mode, ref UIButton refBtn, ref UISprite refSpr, ref UILabel refLb)
	{
		int openLevel = CExcelData_MODE_OPEN_LEVEL.instance.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL ((byte)(mode - 1));
		// A level equal to the open level counts as unlocked: with open level 10, a level-10
		// character sees the button, and the lock sprite and label are hidden.
		if(UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= openLevel)
		{
			refBtn.gameObject.SetActive(true);
			refLb.gameObject.SetActive(false);
			refSpr.gameObject.SetActive(false);
		}
		else
		{
			// Written only on the locked branch, e.g. "10레벨 이상" for open level 10.
			refLb.text = openLevel + "레벨 이상";
			refBtn.gameObject.SetActive(false);
			refSpr.gameObject.SetActive(true);
			refLb.gameObject.SetActive(true);
		}
	}
	//---------------------------------------------------------------------------------------------------
	void SetPopupRaidDungeonInfo(MapData mapData, int nBossCode)
	{
		// SetSceneState returns the opened scene. It is cast to the popup type so Init can fill it
		// with the stage's map data and boss code.
		UI_PopupRaidDungeonInfo popup = (UI_PopupRaidDungeonInfo)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.PopupRaidDungeonInfo);
		popup.Init (mapData, nBossCode);
	}
}
