/*
 * Handles the in-game pause button and the gold counter on the pause HUD. Pressing pause silences
 * audio and opens a two-button confirmation popup. In single-player-style modes it also pauses the
 * game. Cancel runs ClickResumeConfirm to unpause, and ok runs ClickPauseConfirm to end the run.
 * Ending marks the game status as finished. Then, by game mode, it either notifies the server,
 * opens a mode-specific failure or result screen, or tears down the floor and returns to the
 * contents flow with a rebuilt scene stack.
 */
using UnityEngine;
using System.Collections;

public class UI_InGamePause :BaseUIComponent
{
	UIButton m_BtPause;	
	/// <summary>
	/// Running total shown on the gold label. It is unsigned, so additions past uint.MaxValue wrap
	/// around in C#'s default unchecked context.
	/// </summary>
	private uint m_unTotalGold = 0;
	private UILabel m_lbGold;
	private MapData m_MapData;	
	private UIToggle[] toggle;

	
	/// <summary>
	/// Caches the pause button and gold label and wires the click handler. The label starts from
	/// the field's initial value of 0, shown as "0".
	/// </summary>
	void Awake()
	{
		m_MapData = MapManager.instance.GetMapDataByStageIndex(SpawnDataManager.instance.EventTriggerIndex);	
		m_BtPause = transform.FindChild("Bt_Pause").GetComponent<UIButton>();
		EventDelegate.Add( m_BtPause.onClick, ClickPause);
		m_lbGold = transform.Find("Sp_Money/Label").GetComponent<UILabel>();
		// The "n0" format adds group separators and no decimals, so 1234567 shows as "1,234,567"
		// under a culture that uses commas.
		m_lbGold.text = m_unTotalGold.ToString("n0");
	}		
	
	/// <summary>
	/// Adds to the running total and redraws the label, whereas SetGold replaces the total
	/// outright.
	/// </summary>
	public void AddGold(uint unGold)
	{
		m_unTotalGold += unGold;
		m_lbGold.text = m_unTotalGold.ToString("n0");
	}

	public void SetGold(uint unGold)
	{
		m_unTotalGold = unGold;
		m_lbGold.text = m_unTotalGold.ToString("n0");
	}

	public void DisPlayTimerAndStar(int curTime )
	{
	}

	/// <summary>
	/// Audio is paused before the popup, so sound stops even in modes where gameplay keeps running.
	/// Raid has its own message, and other modes pick a message by whether the mode is free fight.
	/// In each case the first callback, passed next to the cancel label, resumes, and the second,
	/// next to ok, ends the run.
	/// </summary>
	void ClickPause()
	{
		AudioController.PauseAll();

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
        {
            PopupManager.instance.ShowPopupTwoButton("정말로 나가시겠습니까?\n(본 레이드의 승리 보상을 획득할 수 없습니다,)",
                CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                () => { ClickResumeConfirm(); }, () => { ClickPauseConfirm(); },
                string.Empty);

        }
        else
        {
            string str = string.Empty;
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
                str = "게임을 중지하고 나가시겠습니까?\n(본 난투장의 보상을 획득할 수 없습니다.)";
            else
                str = "게임을 중지하고 나가시겠습니까?";
      
            PopupManager.instance.ShowPopupTwoButton(str,
           CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
           () => { ClickResumeConfirm(); }, () => { ClickPauseConfirm(); },
           string.Empty);
        }       

        // Only these modes freeze gameplay while the popup is open; raid, PvP and free fight keep
        // running behind it.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNPC_TEST_TOOL ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_SCENARIO)
        {
            InGameManager.instance.PauseGame();
        }
	}
		
	void ClickPauseConfirm()
	{
        // Status is set to end first, so every later step runs with the game already marked as
        // finished.
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;

        // In networked modes, each party member entry that has member info gets its name cleared;
        // entries without info are skipped.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID || SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP || SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
        {
            for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
            {
                if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
                {
                    RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
                }
            }
        }

        // PvP and free fight only tell the server the player left; no result screen is opened on
        // this path.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP || SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
        {
            NetworkManager.instance.networkSender.SendExitRaid();
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON)
        {
            // Opens the day-of-the-week failure screen with elapsed play time truncated to whole
            // seconds (83.7 becomes 83), then removes all NPC HP bars.
            UI_DayOfTheWeekFail packet = (UI_DayOfTheWeekFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DayOfTheWeekFail);
            int time = (int)InGameManager.instance.m_fGameDurationTime;
            packet.Init(time);
            CharacterBase mainPlayer = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
			NpcManager.instance.AllClearNPCHPbar();
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
        {
            TrialDungeonManager.instance.ShowMissionFailResult();
        }
		else if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON)
		{
			GoldDungeonManager.instance.ShowDungeonResult();
        }
        else if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_PVP && SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
        {
            // Raid opens the raid end screen with false. Every other mode not handled above leaves
            // the dungeon directly and switches to the contents main flow.
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
            {
                UI_RaidEnd packet = (UI_RaidEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidEnd);
                packet.Init(false);
            }
            else
            {
                // Order matters: the scene stack is built from the current mode before the mode is
                // reset to none, otherwise GetSceneStack would fall to its default of lobby only.
                InGameManager.instance.CleanUpFloor(true);
                SceneManager.instance.ResetSceneStack(GetSceneStack(SceneManager.instance.GetCurGameMode()));
                EffectResourcesManager.instance.m_EffectResObj.Clear();
                SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
                // The camera distance mode is rolled back and spawn data reset before the main
                // flow change loads the next content.
                CameraManager cameraManager = Camera.main.GetComponent<CameraManager>();
                cameraManager.RollBackCameraDistMode();
                SpawnDataManager.instance.InitSpawnData();
                LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
            }
        }

        // Runs for every mode after the branches above, stopping NPC actions.
        NpcManager.instance.SetNpcActionStop();
    }

    /// <summary>
    /// Builds the scene history to restore after leaving a mode. A Stack is last-in first-out, so
    /// the last pushed state is on top. For chapter mode the top is StageSelect with MyLobby
    /// beneath it. Modes without a case get MyLobby alone.
    /// </summary>
    System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> GetSceneStack(SceneManager.eGAMEMODE gameMode)
    {
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> curSceneStack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

        switch (gameMode)
        {
            case SceneManager.eGAMEMODE.eMODE_CHAPTER:                    
                curSceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
				curSceneStack.Push(SceneManager.eSCENE_STATE.StageSelect);
                break;

            case SceneManager.eGAMEMODE.eMODE_PVP:                    
                curSceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
                curSceneStack.Push(SceneManager.eSCENE_STATE.WorldMap);
                curSceneStack.Push(SceneManager.eSCENE_STATE.PvpManagement);


                break;

            case SceneManager.eGAMEMODE.eMODE_RAID:                    
                curSceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
                curSceneStack.Push(SceneManager.eSCENE_STATE.WorldMap);
                break;

            case SceneManager.eGAMEMODE.eGOLD_DUNGEON:
			case SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON:
            case SceneManager.eGAMEMODE.eNPC_TEST_TOOL:
            case SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON:	            
                curSceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);                
                curSceneStack.Push(SceneManager.eSCENE_STATE.WorldMap);                               			
                break;


            default:
                curSceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
                break;
        }
		return curSceneStack;
    }                      
    
    /// <summary>
    /// Cancel path of the popup: resumes audio and the game. ResumeGame is called for every mode,
    /// including those ClickPause did not pause.
    /// </summary>
    void ClickResumeConfirm()
    {
        AudioController.UnpauseAll(); 		
        InGameManager.instance.ResumeGame(); 
    }
}
