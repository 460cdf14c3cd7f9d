/*
 * Shows the 4v4 PvP result screen and returns the player to the lobby. Initialize caches the
 * labels and sets their fixed captions. InitResult then fills them from the server's
 * Result4v4PvpRepl and arms an exit timer. FixedUpdate polls that timer, so ClickGotoDungeon runs
 * either from the exit button or when the timer reports it has run out. ClickGotoDungeon tears
 * down the PvP state and switches the game back to chapter mode.
 */
using UnityEngine;
using blame_messages;

public class UI_PvpEnd : BaseUIComponent
{
	private Transform m_winObj;
	private Transform m_loseObj;
	private Transform m_drawObj;
	private Transform spNameBgObj;
	private UILabel m_lbName;
	private UILabel m_lbSubRank;
	private UILabel m_lbRank;
	private UILabel m_lbSubWinLose;
	private UILabel m_lbWinLose;
	private UILabel m_lbSubWinPoint;
	private UILabel m_lbWinPoint;
	private UILabel m_lbSubStackPoint;
	private UILabel m_lbStackPoint;

	private UILabel m_lbAUName;
	private UILabel m_lbAUSubScore;
	private UILabel m_lbAUScore;
	private UILabel m_lbAUSubAtkPower;
	private UILabel m_lbAUAtkPower;

	private Transform uiRewardObj;
	private Transform uiRewardConObj;
	private UILabel m_lbRwdTitle;
	private UILabel m_lbNoneMsg;

	// Rewards Buff
	private UISprite[] m_spPotions = new UISprite[3];
	/// <summary>
	/// Holds one sprite and one label per potion reward, filled from children Sp_Potion0 to
	/// Sp_Potion2; reward index 0 is heal, 1 is power and 2 is speed.
	/// </summary>
	private UILabel[] m_lbPotions = new UILabel[3];
	
	/// <summary>
	/// True while the automatic exit is armed; FixedUpdate checks the timer only while it is set.
	/// </summary>
	private bool m_bStopTimer = false;

	/// <summary>
	/// Empty; setup happens in Initialize, which must be called before InitResult.
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// Hooks the exit button and caches widgets. The caption labels get their localized text once
	/// here, while the values come later from InitResult.
	/// </summary>
	public void Initialize()
	{
		UIButton btClose = transform.FindChild("Result/ExitButton/Bt_Exit").GetComponent<UIButton>();
		EventDelegate.Set( btClose.onClick, ClickGotoDungeon );

		m_winObj = transform.FindChild("Result/Outcome/UI_Win");
		m_loseObj = transform.FindChild("Result/Outcome/UI_Lose");
		m_drawObj = transform.FindChild("Result/Outcome/UI_Draw");

		spNameBgObj = transform.FindChild("Result/Common/Sp_NameBg");
		m_lbName = spNameBgObj.FindChild("Lb_Name").GetComponent<UILabel>();
		m_lbSubRank = spNameBgObj.FindChild("Lb_SubRank").GetComponent<UILabel>();
		m_lbSubRank.text = CDataManager.m_LocalText["my_pvp_rank"];
		m_lbRank = spNameBgObj.FindChild("Lb_Rank").GetComponent<UILabel>();
		m_lbSubWinLose = spNameBgObj.FindChild("Lb_SubWinLose").GetComponent<UILabel>();
		m_lbSubWinLose.text = CDataManager.m_LocalText["season_score"];
		m_lbWinLose = spNameBgObj.FindChild("Lb_WinLose").GetComponent<UILabel>();
		m_lbSubWinPoint = spNameBgObj.FindChild("Lb_SubPoint").GetComponent<UILabel>();
		m_lbSubWinPoint.text = CDataManager.m_LocalText["win_point"];
		m_lbWinPoint = spNameBgObj.FindChild("Lb_Point").GetComponent<UILabel>();
		m_lbSubStackPoint = spNameBgObj.FindChild("Lb_SubMyScore").GetComponent<UILabel>();
		m_lbSubStackPoint.text = CDataManager.m_LocalText["acc_point"];
		m_lbStackPoint = spNameBgObj.FindChild("Lb_Score").GetComponent<UILabel>();

		Transform uiOtherInfoObj = transform.FindChild("Result/Common/UI_OtherInfo");
		m_lbAUName = uiOtherInfoObj.FindChild("Lb_Name").GetComponent<UILabel>();
		m_lbAUSubScore = uiOtherInfoObj.FindChild("Lb_SubScore").GetComponent<UILabel>();
		m_lbAUSubScore.text = CDataManager.m_LocalText["score"];
		m_lbAUScore = uiOtherInfoObj.FindChild("Lb_Score").GetComponent<UILabel>();
		m_lbAUSubAtkPower = uiOtherInfoObj.FindChild("Lb_SubAtkPower").GetComponent<UILabel>();
		m_lbAUSubAtkPower.text = CDataManager.m_LocalText["TotalAttack"];
		m_lbAUAtkPower = uiOtherInfoObj.FindChild("Lb_AtkPower").GetComponent<UILabel>();

		uiRewardObj = transform.FindChild("Result/UI_Reward");
		uiRewardConObj = uiRewardObj.FindChild("UI_Rewards");
		m_lbRwdTitle = uiRewardObj.FindChild("Lb_STitle").GetComponent<UILabel>();

		for( int i=0; i<m_spPotions.Length; ++i )
		{
			m_spPotions[i] = uiRewardObj.FindChild( "UI_Rewards/Sp_Potion" + i + "/Sp_Icon" ).GetComponent<UISprite>();
			m_lbPotions[i] = uiRewardObj.FindChild( "UI_Rewards/Sp_Potion" + i + "/Lb_Value" ).GetComponent<UILabel>();
		}

		m_lbNoneMsg = uiRewardObj.FindChild( "Lb_NoneMsg" ).GetComponent<UILabel>();
	}

	void FixedUpdate()
	{
		if (m_bStopTimer)
		{
			// Once UtilManager reports that the exit timer has run out, the flag is cleared first
			// so the exit runs only once from here.
			bool bTimerOut = UtilManager.instance.CheckExitTimer(m_bStopTimer);
			if (bTimerOut)
			{
				m_bStopTimer = false;
				ClickGotoDungeon();
			}
		}
	}

	public void InitResult(Result4v4PvpRepl serverMsg)
	{
		// GetStartTime(false) is called on the in-game PvP time counter only when one exists.
		if (InGameManager.instance.m_uiInGamePvPTimeCount != null)
		{
			InGameManager.instance.m_uiInGamePvPTimeCount.GetStartTime(false);
		}

		// Exactly one outcome object is shown, and any state other than Win or Draw is treated as
		// a loss. A win and a loss each report a mission event; a draw reports none.
		if (serverMsg.win_state == PvpResultState.PvpResult_Win)
		{
			m_winObj.gameObject.SetActive(true);
			m_loseObj.gameObject.SetActive(false);
			m_drawObj.gameObject.SetActive(false);
			MissionManager.instance.CheckMission(eMISSION_KIND.eWIN_PVP);
		}
		else if (serverMsg.win_state == PvpResultState.PvpResult_Draw)
		{
			m_winObj.gameObject.SetActive(false);
			m_loseObj.gameObject.SetActive(false);
			m_drawObj.gameObject.SetActive(true);
		}
		else
		{
			m_winObj.gameObject.SetActive(false);
			m_loseObj.gameObject.SetActive(true);
			m_drawObj.gameObject.SetActive(false);
			MissionManager.instance.CheckMission(eMISSION_KIND.eLOSE_PVP);
		}

		m_lbName.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;
		// The localized patterns take the rank and its percentage, then the win, loss and draw
		// counts in that order.
		m_lbRank.text = string.Format (CDataManager.m_LocalText["my_pvp_percentage"], serverMsg.my_rank, serverMsg.my_rank_percentage);
		m_lbWinLose.text = string.Format (CDataManager.m_LocalText["rank_win_lose"], serverMsg.win_count, serverMsg.lose_count, serverMsg.draw_count);
		// Point values are shown as the number followed by the localized "point" suffix.
		m_lbWinPoint.text = string.Format ("{0}" + CDataManager.m_LocalText["point"], serverMsg.my_pvp_point);
		m_lbStackPoint.text = string.Format ("{0}" + CDataManager.m_LocalText["point"], serverMsg.my_pvp_score);
		m_lbAUName.text = serverMsg.other_name;
		
		m_lbAUScore.text = string.Format ("{0}" + CDataManager.m_LocalText["point"], serverMsg.other_pvp_score);
		m_lbAUAtkPower.text = UI_Menu.NumToUnitStr(serverMsg.other_attack_power);

		int CHAR_SURVIVAL_POINT = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetCHAR_SURVIVAL_POINT(0);
		int SUMMON_SURVIVAL_POINT = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetSUMMON_SURVIVAL_POINT(0);
		int Cnt_survive = 0;
		int WIN_POINT = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetWIN_POINT(0);

		// Each party entry below 10 adds CHAR_SURVIVAL_POINT, and each entry of 10 or more adds
		// SUMMON_SURVIVAL_POINT; e.g. entries 1, 2 and 12 give two character points plus one
		// summon point.
		for (int i = 0; i < InGameManager.instance.m_myPartys.Count; i++)
		{
			if (InGameManager.instance.m_myPartys[i] < 10)
			{
				Cnt_survive += CHAR_SURVIVAL_POINT;
			}
			else if (InGameManager.instance.m_myPartys[i] >= 10)
			{
				Cnt_survive += SUMMON_SURVIVAL_POINT;
			}
		}

		m_lbRwdTitle.text = CDataManager.m_LocalText["attend_reward"];

		// Rewards Buff
		string lbText = string.Format(CDataManager.m_LocalText["pvp_reward_potion_heal"], serverMsg.reward_potion[0].count);
		m_lbPotions[0].text = lbText;

		lbText = string.Format(CDataManager.m_LocalText["pvp_reward_potion_power"], serverMsg.reward_potion[1].count);
		m_lbPotions[1].text = lbText;

		lbText = string.Format(CDataManager.m_LocalText["pvp_reward_potion_speed"], serverMsg.reward_potion[2].count);
		m_lbPotions[2].text = lbText;

		// The reward list is always shown and the "none" message is always hidden.
		uiRewardConObj.gameObject.SetActive( true );
		m_lbNoneMsg.gameObject.SetActive( false );

		// Sets the shared exit timer to 5 and arms the poll in FixedUpdate.
		UtilManager.instance.m_ExitTimer = 5f;
		m_bStopTimer = true;

	}

	/// <summary>
	/// The order of steps matters. The screen hides and the loading view appears before the mission
	/// request is sent. Then the floor, the party lists and the PvP data are cleared, and only
	/// after that does the mode switch to chapter and the lobby load.
	/// </summary>
	void ClickGotoDungeon()
	{
		gameObject.SetActive(false);
		InGameManager.instance.m_Loading.LoadingSetGameObjectInit();
		InGameManager.instance.m_Loading.SetActive(true);
		NetworkManager.instance.networkSender.SendPutInMission();
		InGameManager.instance.CleanUpFloor(true);
		InGameManager.instance.m_myPartys.Clear();
		InGameManager.instance.m_otherPartys.Clear();

		RaidManager.instance.CleanUpPvp();
		// Removes the PvP player info at index 1.
		PlayerManager.instance.RemovePvpPlayerInfo(1);

		m_bStopTimer = true;
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_CHAPTER);
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;

		InGameManager.instance.m_fadeOutStep = 0;
		SceneManager.instance.GoDirectToMyLobby();
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
