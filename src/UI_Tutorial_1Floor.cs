/*
 * Runs a scripted, floor-by-floor in-game tutorial. Each SetChangeStep_* method clears per-step
 * state, then reads the floor's step index and TutorialManager.m_FoorStepInStep to do one thing:
 * open a talk dialog, point the shared guide effect at a UI control, or close the talk and resume
 * play. Progress runs in a loop. Talk callbacks in SetTalkEvEnt, the Complete_* handlers and the
 * CheckComplete_* handlers each bump m_FoorStepInStep or m_TutoriaStep and call the floor's
 * SetChangeStep method again. All step counters, pause and process flags and the guide effect
 * object live on TutorialManager.instance. Init (run from Awake) must fill the skill button cache
 * before any method that touches skillbutton.
 */
using UnityEngine;

/// <summary>
/// Keeps no step counter of its own: the current outer and inner step are read from TutorialManager
/// on every call, so any method here can be re-entered from a callback or button handler.
/// </summary>
public class UI_Tutorial_1Floor : BaseUIComponent
{
	/// <summary>
	/// Local-space offset for the guide effect on the first skill button, used by
	/// CheckStartTutoiale_1Floor_SkillButton; each *_POS_X/Y pair below becomes a Vector3 with z =
	/// 0.
	/// </summary>
	public const int FLOOR1_SKIITGUIDE_POS_X = 354;
	public const int FLOOR1_SKIITGUIDE_POS_Y = -296;

	/// <summary>
	/// Guide offset for the first potion button, shown at floor 2 inner step 1 by
	/// SetTutoiale_2Floor_Button.
	/// </summary>
	public const int FLOOR1_POTION_0_GUIDE_POS_X	= 0;
	public const int FLOOR1_POTION_0_GUIDE_POS_Y	= -292;
	
	/// <summary>
	/// Guide offset for the second potion button, shown at floor 2 inner step 3.
	/// </summary>
	public const int FLOOR1_POTION_1_GUIDE_POS_X	= 80;
	public const int FLOOR1_POTION_1_GUIDE_POS_Y	= -292;
	
	/// <summary>
	/// Guide offset handed to SetTutoialGuideEffect together with the boss sprite transform at
	/// floor 3 inner step 1.
	/// </summary>
	public const int FLOOR1_BOSSBUTTON_GUIDE_POS_X	= 0;
	public const int FLOOR1_BOSSBUTTON_GUIDE_POS_Y	= 234;
	
	/// <summary>
	/// Guide offset for the skill menu button at floor 5 inner step 1.
	/// </summary>
	public const int FLOOR1_INGAMESKILL_GUIDE_POS_X 	= 594;
	public const int FLOOR1_INGAMESKILL_GUIDE_POS_Y		= 294;

	/// <summary>
	/// Guide offset for the first skill property's plus button at floor 5 inner step 3; the X value
	/// is also the floor multiplier in SetTalkEvEnt's talk group formula, so changing it moves
	/// every talk group.
	/// </summary>
	public const int FLOOR1_SKILLPOINTPLUS_GUIDE_POS_X	= 10;
	public const int FLOOR1_SKILLPOINTPLUS_GUIDE_POS_Y	= -154;

	/// <summary>
	/// Guide offset for the in-game rebirth menu button at floor 31 inner step 1.
	/// </summary>
	public const int FLOOR1_REBIRTH_GUIDE_POS_X 		= 594;
	public const int FLOOR1_REBIRTH_GUIDE_POS_Y			= 238;

	/// <summary>
	/// Guide offset for the rebirth popup's confirm button at floor 31 inner step 2.
	/// </summary>
	public const int FLOOR1_REBIRTHPOPUP_REBIRTHGUIDE_POS_X	= -127;
	public const int FLOOR1_REBIRTHPOPUP_REBIRTHGUIDE_POS_Y	= -278;

	/// <summary>
	/// Guide offset for the first stat item's buy button in the shop, floor 1_1 inner step 3.
	/// </summary>
	public const int FLOOR1_SHOPREBIRTH_GUIDE_POS_X		= -426;
	public const int FLOOR1_SHOPREBIRTH_GUIDE_POS_Y		= 62;

	public const int FLOOR1_STEP_COUNT 				= 4;

	/// <summary>
	/// Kill targets written into m_CompleteFlag_Number by SetTutoiale_1Floor_NpcKill: 9 for floor 1
	/// step 1, 15 for floor 2 idx 3 and 3 for floor 2 idx 0 at inner step 0.
	/// </summary>
	public const int FLOOR1_STEP1_NPCKILL_COUNT		= 9;
	public const int FLOOR1_STEP3_NPCKILL_COUNT		= 15;
	public const int FLOOR2_STEP0_NPCKILL_COUNT		= 3;

	public int m_nTutoEffectGuide_PosX;
	public int m_nTutoEffectGuide_PosY;
	public int m_FloorStep;
	
	/// <summary>
	/// Kill target for the current NPC-kill step; VariableInit resets it to 0 before every step
	/// change.
	/// </summary>
	public int m_CompleteFlag_Number;
	/// <summary>
	/// Kills counted so far; this class only resets and reads it, and CheckComplete_NpcKill
	/// finishes the step once it reaches m_CompleteFlag_Number.
	/// </summary>
	public int m_CompleteFlag_Count;

	/// <summary>
	/// Stamped with Time.time when a floor 9 button step completes; VariableInit sets it back to 0.
	/// </summary>
	public float m_TutorialStart_time;

	public bool m_Complete_AniBool;
	
	/// <summary>
	/// The first four in-game skill buttons, cached once in Init; indices 0 and 1 are the only ones
	/// the tutorial unlocks.
	/// </summary>
	private UI_InGameButton[] skillbutton;
	public UI_InGameButtons m_inGameButtons = default(UI_InGameButtons);
	private UI_InventoryItems m_uiInventoryitems;
	private UnityEngine.ParticleSystem obj;
	private int m_buttons_idx;

	/// <summary>
	/// Init runs here so skillbutton is filled before any step method uses it;
	/// PlayerManager.instance and TutorialManager.instance must already exist when this component
	/// wakes.
	/// </summary>
	public void Awake()
	{
		Init();
	}
	
	/// <summary>
	/// Full reset. Unlike VariableInit it also zeroes TutorialManager.m_FoorStepInStep and rebuilds
	/// the skill button cache, so calling it mid-floor restarts that floor's inner sequence.
	/// </summary>
	public void Init()
	{
		this.m_FloorStep = 0;
		TutorialManager.instance.m_FoorStepInStep = 0;

		m_CompleteFlag_Number 		= 0;
		m_CompleteFlag_Count		= 0;

		m_Complete_AniBool			= false;

		TutorialManager.instance.m_Process_Flag	= false;

		// Fixed size of four; the loop expects m_ButtonGroup.Skills to hold at least four entries,
		// each carrying a UI_InGameButton.
		skillbutton = new UI_InGameButton[4];
		for( int i = 0; i < skillbutton.Length ; ++i ) 
		{
			skillbutton[i] = (PlayerManager.instance.m_inGameButtons.m_ButtonGroup.Skills[i]).GetComponent<UI_InGameButton>();
		}
	}
	/// <summary>
	/// Per-step reset called first by the SetChangeStep_* methods that have a body. It leaves
	/// m_FoorStepInStep and m_TutoriaStep untouched, so the inner step chosen by the caller
	/// survives the reset.
	/// </summary>
	void VariableInit()
	{
		this.m_FloorStep = 0;
		m_CompleteFlag_Number = 0;
		m_CompleteFlag_Count = 0;
		m_buttons_idx = 0;
		// Clearing m_Process_Flag re-arms CheckStartTutoiale_1Floor_Button, which does nothing
		// while the flag is true.
		TutorialManager.instance.m_Process_Flag = false;
		// Clearing m_Complete_Bool re-arms CheckComplete_NpcKill and CheckComplete_Button, which
		// return early while it is true.
		TutorialManager.instance.m_Complete_Bool = false;
		m_Complete_AniBool = false;
		this.m_TutorialStart_time = 0.0f;
		
	}
	public void Update()
	{
	}


	/// <summary>
	/// Floor 1 outer sequence, keyed by StepIndex rather than the inner step. Traced: 0 shows the
	/// intro talk; its callback sets step 1, the kill phase with a target of 9; reaching 9 kills
	/// opens the talk for step 1, whose callback sets step 2; the skill step follows, and
	/// CheckComplete_SkillButton moves to 3, a talk; that callback sets 4, which closes everything.
	/// Any other value runs only VariableInit.
	/// </summary>
	public void SetChangeStep_1Floor(int StepIndex)
	{
		VariableInit();
		switch ((StepIndex))
		{
		case 0:
			this.SetTutoiale_1Floor_Lavel_0();
			break;
		case 1:
			TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.NPCKILL;
			this.SetTutoiale_1Floor_NpcKill(StepIndex);
			break;
		case 2:
			TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.SKILLBUTTON;
			this.SetTutoiale_1Floor_SkillButton(0);
			break;
		case 3:
			// Passes m_TutoriaStep rather than StepIndex; the two are equal when the call comes
			// from the callbacks above, which store the step before calling.
			SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
			break;
		case 4:
			// Final floor 1 step: removes the talk, clears the in-progress flag and resumes play.
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
			TutorialManager.instance.m_TutorialFlag_Proc = false;
			TutorialManager.instance.SetInGameProc_Pause(false);
			break;
		}
	}

	/// <summary>
	/// Floor 2 inner sequence, active only for StepIndex 0. Inner steps alternate: 0 talk, 1 first
	/// potion guide, 2 talk, 3 second potion guide, 4 talk, 5 finish. SetTalkEvEnt's callback
	/// advances from 0, 2 and 4; Complete_PotionButton or CheckComplete_Button advance from 1 and
	/// 3.
	/// </summary>
	public void SetChangeStep_2Floor(int StepIndex)
	{
		VariableInit();
		switch (StepIndex)
		{
		case 0:
			if(TutorialManager.instance.m_FoorStepInStep == 0){
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTutoiale_1Floor_Talk(StepIndex);
				
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 1){
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				// The guide is placed before the previous talk component is deleted.
				SetTutoiale_2Floor_Button(StepIndex);
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 2){
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 3)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutoiale_2Floor_Button(StepIndex);
				
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 4)
			{
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTalkEvEnt(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 5)
			{
			
				// Inner step 5 ends floor 2: talk removed, in-progress flag cleared, play resumed.
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialFlag_Proc = false;
				TutorialManager.instance.SetInGameProc_Pause(false);
			
			}
			break;
		}
	}
	
	/// <summary>
	/// Floor 3 inner sequence for StepIndex 0. Steps 0 and 2 only set the step type to TALK and
	/// open no dialog here; step 1 points the guide at the boss button; step 3 closes the talk and
	/// resumes play. The talk callback moves 0→1 and 2→3; Complete_BossFloor_Button or
	/// CheckComplete_Button moves from 1.
	/// </summary>
	public void SetChangeStep_3Floor(int StepIndex)
	{
		VariableInit();
		

		switch( StepIndex ) 
		{
			case 0:
				if (TutorialManager.instance.m_FoorStepInStep == 0)
				{
					TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				}
				else if(TutorialManager.instance.m_FoorStepInStep == 1)
				{
					SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
					TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
					SetTutorial_1Floor_Button(StepIndex);
				}
				else if (TutorialManager.instance.m_FoorStepInStep == 2)
				{
					TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;	
				}
				else if(TutorialManager.instance.m_FoorStepInStep == 3)
				{
					SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
					TutorialManager.instance.m_TutorialFlag_Proc = false;
					TutorialManager.instance.SetInGameProc_Pause(false);
				}
			break;
		}
	}

	/// <summary>
	/// Floor 5 inner sequence for StepIndex 0: 0 talk (pauses play), 1 skill menu guide, 2 talk, 3
	/// skill point plus guide, 4 talk, 5 close and resume. Talk callbacks advance from 0, 2 and 4;
	/// Complete_SkillMenu_Button or CheckComplete_Button advance from 1 and 3.
	/// </summary>
	public void SetChangeStep_5Floor(int StepIndex)
	{
		VariableInit();
		
		switch( StepIndex ) 
		{
		case 0:
			if (TutorialManager.instance.m_FoorStepInStep == 0)
			{
					TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
					TutorialManager.instance.m_TutorialFlag_Proc = true;
					TutorialManager.instance.SetInGameProc_Pause(true);
					SetTalkEvEnt(StepIndex);
			}
		else if(TutorialManager.instance.m_FoorStepInStep == 1)
					{
						SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
						TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
						SetTutorial_1Floor_Button(StepIndex);

					}
			else if (TutorialManager.instance.m_FoorStepInStep == 2)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTalkEvEnt(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 3)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutorial_1Floor_Button(StepIndex);

			}
			else if (TutorialManager.instance.m_FoorStepInStep == 4)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTalkEvEnt(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 5)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialFlag_Proc = false;
				TutorialManager.instance.SetInGameProc_Pause(false);
			}
			break;
			}
	}
	
	public void SetChangeStep_7Floor(int StepIndex)
	{
	}

	/// <summary>
	/// Floor 10 inner sequence for StepIndex 0: 0 talk with play paused, 1 opens the shop on its
	/// magic item tab, 2 talk, 3 removes the talk and reports the tutorial as done to the server.
	/// Talk callbacks advance from 0 and 2; Complete_ShopMenu_Button or CheckComplete_Button
	/// advance from 1.
	/// </summary>
	public void SetChangeStep_10Floor(int StepIndex)
	{
		VariableInit();
		
		switch( StepIndex ) 
		{
		case 0:
			if (TutorialManager.instance.m_FoorStepInStep == 0)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTalkEvEnt(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 1)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.MAGIC_ITEM);

			}
			else if (TutorialManager.instance.m_FoorStepInStep == 2)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTalkEvEnt(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 3)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialFlag_Proc = false;
				// Sends the manager's m_TutorialType, cast to the network enum, with true as the
				// second argument.
				NetworkManager.instance.networkSender.SendSetTutorial((blame_messages.TutorialType)TutorialManager.instance.m_TutorialType,true);
			}
			break;
		}
	}

	/// <summary>
	/// Floor 31 inner sequence for StepIndex 0: 0 saves the time scale, pauses and opens a talk; 1
	/// guides to the in-game rebirth button; 2 guides to the rebirth popup's button; 3 restores the
	/// saved time scale and resumes play. Complete_Ribirth_Button moves the inner step forward one
	/// at a time.
	/// </summary>
	public void SetChangeStep_31Floor(int StepIndex)
	{
		VariableInit();
		
		switch( StepIndex ) 
		{
		case 0:
			if (TutorialManager.instance.m_FoorStepInStep == 0)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;

				// The value saved here is written back to Time.timeScale by
				// SetPauseTimeScale(false) at inner step 3.
				SetPauseTimeScale(true);
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTutoiale_1Floor_Talk(StepIndex);

			}
			else if(TutorialManager.instance.m_FoorStepInStep == 1)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutoiale_31Floor_Button(StepIndex);

			}
			else if (TutorialManager.instance.m_FoorStepInStep == 2)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutoiale_31Floor_Button(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 3)
			{
				SetPauseTimeScale(false);
				TutorialManager.instance.m_TutorialFlag_Proc = false;
				TutorialManager.instance.SetInGameProc_Pause(false);
			}
			break;
		}
	}

/// <summary>
/// Floor 1_1 inner sequence for StepIndex 0: 0 hides the rebirth notice and opens a paused talk; 1
/// opens the shop on the stat item tab; 2 talk; 3 guides to the first stat item's buy button; 4
/// talk; 5 closes the talk, resumes play and reports completion to the server.
/// Complete_Ribirth1_1Foor_Button advances it.
/// </summary>
public void SetChangeStep_1_1Floor(int StepIndex)
	{
		VariableInit();
	
		switch( StepIndex ) 
		{
		case 0:
			if (TutorialManager.instance.m_FoorStepInStep == 0)
			{
				InGameManager.instance.m_uiRebirthNotice.SetActiveGameObject(false);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetPauseTimeScale(true);
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 1)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 2)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 3)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutoiale_1_1Floor_Button(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 4)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 5)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialFlag_Proc = false;
				TutorialManager.instance.SetInGameProc_Pause(false);
				NetworkManager.instance.networkSender.SendSetTutorial((blame_messages.TutorialType)TutorialManager.instance.m_TutorialType,true);
			}
			break;
		}
	}

	/// <summary>
	/// Floor 1_29 inner sequence for StepIndex 0: 0 paused talk; 1 removes that talk, shows the PvP
	/// request button with the guide on it and opens a new talk; 2 hides the guide, sets the step
	/// type to eNONE and resumes play.
	/// </summary>
	public void SetChangeStep_1_29Floor(int StepIndex)
	{
		VariableInit();
	
		switch( StepIndex ) 
		{
		case 0:
			if (TutorialManager.instance.m_FoorStepInStep == 0)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 1)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				// The step type stays TALK even though a button guide is shown, because a new
				// dialog is opened in the same step.
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTutoiale_1_29Floor_Button(StepIndex);
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 2)
			{
				if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf){
					TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
				}
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
				TutorialManager.instance.m_TutorialFlag_Proc = false;
				TutorialManager.instance.SetInGameProc_Pause(false);
			}
			break;
		}
	}

	/// <summary>
	/// Floor 2_3 inner sequence for StepIndex 0: 0 paused talk, 1 guide on the menu show button, 2
	/// guide on the option entry, 3 talk, 4 pauses networking and asks the server to skip the
	/// tutorial.
	/// </summary>
	public void SetChangeStep_2_3Floor(int StepIndex)
	{
		VariableInit();
	
		switch( StepIndex ) 
		{
		case 0:
			if (TutorialManager.instance.m_FoorStepInStep == 0)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				TutorialManager.instance.m_TutorialFlag_Proc = true;
				TutorialManager.instance.SetInGameProc_Pause(true);
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 1)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutoiale_2_3Floor_Button(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 2)
			{
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
				SetTutoiale_2_3Floor_Button(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 3)
			{
			
				TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
				SetTutoiale_1Floor_Talk(StepIndex);
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 4)
			{
				InGameManager.instance.NetworkPause(true);
				NetworkManager.instance.networkSender.SendSkipTutorial(true);
			
			}

			break;
		}
	}

	/// <summary>
	/// Pausing only records the current Time.timeScale on TutorialManager; it does not change the
	/// scale. Unpausing writes the recorded value back, so a false call without an earlier true
	/// restores whatever m_PrevTimeScale held.
	/// </summary>
	public void SetPauseTimeScale(bool Pause)
	{
		if(Pause == true)
		{
			TutorialManager.instance.m_PrevTimeScale	= Time.timeScale;
		}
		else
		{
			Time.timeScale = TutorialManager.instance.m_PrevTimeScale;
		}
	}
	
	/// <summary>
	/// Opens a talk dialog and hands UI_Talk a callback that moves the tutorial on. The event
	/// window is hidden first if it is showing. The talk group is derived from floor, step and
	/// inner step, and the callback later re-enters the matching SetChangeStep_* method.
	/// </summary>
	public void SetTalkEvEnt(int StepIndex)
	{

		if(InGameManager.instance.m_uiEvent.gameObject.activeSelf == true)
		{
			InGameManager.instance.m_uiEvent.GameObjectActive(InGameManager.instance.m_uiEvent.gameObject, false);
		}
		UI_Talk uiTalk	= (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
		int nTalkGroup	= 0;
		// The group is computed only before the first rebirth; otherwise nTalkGroup keeps its
		// initial value.
		if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0)
		{
			// Group = floor × 10 + StepIndex + inner step. For example, floor 2 with StepIndex 0
			// at inner step 4 gives 24, and floor 1 with StepIndex 3 at inner step 0 gives 13. The
			// result is cast to uint to index DicTalkDatasByGroupIndex.
			nTalkGroup = (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor * FLOOR1_SKILLPOINTPLUS_GUIDE_POS_X) + StepIndex + TutorialManager.instance.m_FoorStepInStep;
		}

		uiTalk.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(uint)nTalkGroup],delegate()
		{
			// The callback reads the floor and m_FoorStepInStep when it runs, not when the dialog
			// opened; only StepIndex is captured from the call.
			switch(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor)
			{
				case 1:
				{
					// Floor 1 advances only before the first rebirth. StepIndex 0 goes to 1, 1
					// goes to 2 and 3 goes to 4; StepIndex 2 has no branch because that step is
					// ended by CheckComplete_SkillButton.
					if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0)
					{

							if(StepIndex == 0)
							{
								TutorialManager.instance.m_TutoriaStep = 1;
								this.SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
							}
							else if(StepIndex == 1)
							{
								TutorialManager.instance.m_TutoriaStep = 2;
								this.SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
							}
							else if(StepIndex == 3)
							{
								TutorialManager.instance.m_TutoriaStep = 4;
								this.SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
							}
					}

				}
					break;
				case 2:
				{
					if(StepIndex == 0)
					{
						// After the talks at inner steps 0 and 2, move to the potion button step
						// that follows.
						if(TutorialManager.instance.m_FoorStepInStep == 0 || TutorialManager.instance.m_FoorStepInStep == 2)
						{
							TutorialManager.instance.m_FoorStepInStep++;
							SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
						}
						else if(TutorialManager.instance.m_FoorStepInStep == 4)
						{
							// After the last talk at step 4, setting eNONE before re-entry lets
							// step 5 close the tutorial without a step type still set.
							TutorialManager.instance.m_FoorStepInStep++;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
							SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
						}

					}
				}
					break;
				case 3:
				{
					if(StepIndex == 0)
					{
						if(TutorialManager.instance.m_FoorStepInStep == 0)
						{
							// Floor 3: the first talk leads to the boss button step, the second
							// talk to the close-out step.
							TutorialManager.instance.m_FoorStepInStep++;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
							SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
						}
						else if(TutorialManager.instance.m_FoorStepInStep == 2)
						{
							TutorialManager.instance.m_FoorStepInStep++;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
							SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
						}
					}
				}
					break;
				case 5:
				{
					if(StepIndex == 0)
					{
						if(TutorialManager.instance.m_FoorStepInStep == 0)
						{
							// Floor 5: talks at inner steps 0 and 2 lead to the next button step,
							// and the talk at 4 leads to the close-out at 5.
							TutorialManager.instance.m_FoorStepInStep += 1;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
							SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
						}
						else if(TutorialManager.instance.m_FoorStepInStep == 2)
						{
							TutorialManager.instance.m_FoorStepInStep += 1;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
							SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
						}
						else if(TutorialManager.instance.m_FoorStepInStep == 4)
						{
							TutorialManager.instance.m_FoorStepInStep++;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
							SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
						}
					}
				}
					break;
				case 10:
				{
					if(StepIndex == 0)
					{
						if(TutorialManager.instance.m_FoorStepInStep == 0)
						{
							// Floor 10: the first talk leads to the shop step, the second talk to
							// the close-out.
							TutorialManager.instance.m_FoorStepInStep++;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
							SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
						}
						else if(TutorialManager.instance.m_FoorStepInStep == 2)
						{
							TutorialManager.instance.m_FoorStepInStep++;
							TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
							SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
						}
					}
				}
					break;
			}
		});
	}
	
	/// <summary>
	/// Intro of floor 1: marks the process flag, pauses play, opens the first talk and locks all
	/// four cached skill buttons until the skill button step unlocks two of them.
	/// </summary>
	public void SetTutoiale_1Floor_Lavel_0()
	{
		TutorialManager.instance.m_Process_Flag = true;
		TutorialManager.instance.m_TutorialFlag_Proc = true;
		TutorialManager.instance.SetInGameProc_Pause(true);

		SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);


		for( int i = 0; i < skillbutton.Length ; ++i ) 
		{
			skillbutton[i].m_goLock.SetActive( true );
			skillbutton[i].SetBlock( true );
		}
	}

	/// <summary>
	/// The talk group comes from m_TutoriaStep; idx is not used.
	/// </summary>
	public void SetTutoiale_1Floor_Talk(int idx)
	{
		SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// Sets the kill target for the current floor and idx, then resumes play so the player can
	/// fight. Combinations with no case leave the target at the 0 set by VariableInit, and the
	/// first CheckComplete_NpcKill call then finishes at once because 0 &gt;= 0.
	/// </summary>
	public void SetTutoiale_1Floor_NpcKill(int idx)
	{
		int floorIndex = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
		switch( floorIndex ) 
		{
		case 1:
			if( idx == 1)
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				m_CompleteFlag_Number = FLOOR1_STEP1_NPCKILL_COUNT;
			}
			break;
		case 2:
			switch(idx)
			{
			case 0:
				if(TutorialManager.instance.m_FoorStepInStep == 0)
				{
					m_CompleteFlag_Number = FLOOR2_STEP0_NPCKILL_COUNT;
				}
				break;
			case 3:
				m_CompleteFlag_Number = FLOOR1_STEP3_NPCKILL_COUNT;
			break;
			}
			break;
		}
		// Runs for every floor and idx, including those that set no target.
		TutorialManager.instance.m_TutorialFlag_Proc = false;
		TutorialManager.instance.SetInGameProc_Pause(false);
	}
	/// <summary>
	/// Calls SetActive only when the state would change.
	/// </summary>
	public void SetActiveGameObject( GameObject Obj, bool bActive)
	{
		
		if(Obj.activeSelf != bActive)
		{
			Obj.SetActive(bActive);
		}
	}
	/// <summary>
	/// Shows the in-game buttons and locks all four skill buttons, resumes play, then
	/// CheckStartTutoiale_1Floor_SkillButton unlocks the first two and pauses again. The net result
	/// is a paused game with buttons 0 and 1 usable and the guide on them.
	/// </summary>
	public void SetTutoiale_1Floor_SkillButton(int buttonIdx)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
		InGameManager.instance.m_uiIngameButtons.gameObject.SetActive( true );
	
		for( int i = 0; i < 4 ; ++i ) 
		{
			skillbutton[i].m_goLock.SetActive(true);
			skillbutton[i].SetBlock(true);
		}

		TutorialManager.instance.m_TutorialFlag_Proc = false;

		TutorialManager.instance.SetInGameProc_Pause(false);

		CheckStartTutoiale_1Floor_SkillButton();
	}

	/// <summary>
	/// Unlocks skill buttons 0 and 1, pauses play and shows the button guide effect at the fixed
	/// skill guide offset.
	/// </summary>
	public void CheckStartTutoiale_1Floor_SkillButton()
	{
		for( int i = 0; i < 2 ; ++i ) 
		{
			skillbutton[i].m_goLock.SetActive(false);
			skillbutton[i].SetBlock(false);
		}

		TutorialManager.instance.m_TutorialFlag_Proc = true;

		TutorialManager.instance.SetInGameProc_Pause(true);

		#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
		Vector3 vecSkillButton1 = new Vector3(FLOOR1_SKIITGUIDE_POS_X, FLOOR1_SKIITGUIDE_POS_Y,0);
		TutorialManager.instance.SetTutoialGuideEffectButton( true , vecSkillButton1);
		#endregion
	}
	/// <summary>
	/// Button-guide dispatcher keyed by the current floor and inner step. Floor 2 handles inner
	/// steps 1, 2 or 5, 4 and 6; floor 3 handles inner step 1; floor 5 handles inner steps 1 and 3.
	/// Floor 5 also turns the effect on afterwards for any inner step.
	/// </summary>
	public void SetTutorial_1Floor_Button(int idx)
	{
		int floorIndex = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
		switch( floorIndex ) 
		{
		case 2:
			if (TutorialManager.instance.m_FoorStepInStep == 1)
			{
				InGameManager.instance.SetActiveInGameMenu(true);
				// The inventory button is hidden, and the effect is moved under the button's
				// parent at the button's local position, so it appears where the button was.
				InGameManager.instance.m_uiIngameMenu.btInven.gameObject.SetActive(false);
				Transform transf = InGameManager.instance.m_uiIngameMenu.btInven.transform;

				TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = transf.parent;
				TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = transf.localPosition;
				if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
				{
					TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
				}
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 2 || TutorialManager.instance.m_FoorStepInStep == 5)
			{				
				for( int i = 0; i < TutorialManager.instance.m_uiInventoryitems.contents.Count ; ++i ) 
				{
					if(TutorialManager.instance.m_uiInventoryitems.contents[i].item != null)
						break;
				}
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 4)
			{
				// Turning the parent off and on again re-runs Unity's OnEnable on it and its
				// children, with the effect switched on in between.
				TutorialManager.instance.m_uiInventoryitems.m_goBlock_Defence.transform.parent.gameObject.SetActive(false);
				if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
				{
					TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
				}	
				TutorialManager.instance.m_uiInventoryitems.m_goBlock_Defence.transform.parent.gameObject.SetActive(true);
				
			}
			else if(TutorialManager.instance.m_FoorStepInStep == 6)
			{
				GameObject goBgBack=TutorialManager.instance.m_uiInventoryitems.transform.Find("Sp_BgBack").gameObject;
				// Same off/on toggle on the background sprite so it re-enables.
				goBgBack.SetActive(false);
				goBgBack.SetActive ( true );
				
				Transform transf = TutorialManager.instance.m_uiInventoryitems.transform.Find("Sp_Background").transform;
				TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = transf.parent;
				Vector3 vecEffect_Pos = new Vector3(0.0f,0.0f,0.0f);
				vecEffect_Pos = transf.localPosition;
				// The effect is placed 200 units left of the background sprite on the same parent;
				// a background at x = 50 puts the effect at x = -150, with y and z unchanged.
				vecEffect_Pos.x = transf.localPosition.x - 200;
				TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = vecEffect_Pos;
				if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
				{
					TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
				}
			}
			break;
		case 3:
			if (TutorialManager.instance.m_FoorStepInStep == 1)
			{
				// The boss button is switched off while the guide is attached to the boss sprite,
				// then switched back on.
				InGameManager.instance.m_uiInGameInfo.SetBossButtonActive(false);
				#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
				Vector3 vecBossButton1 = new Vector3(FLOOR1_BOSSBUTTON_GUIDE_POS_X, FLOOR1_BOSSBUTTON_GUIDE_POS_Y,0);
				TutorialManager.instance.SetTutoialGuideEffect( true , vecBossButton1, InGameManager.instance.m_uiInGameInfo.m_spBoss.transform );
				#endregion
				
				InGameManager.instance.m_uiInGameInfo.SetBossButtonActive(true);
			}
			break;
		case 5:
			if (TutorialManager.instance.m_FoorStepInStep == 1)
			{
				InGameManager.instance.m_uiIngameMenu.btSkill.gameObject.SetActive(false);
				#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
				Vector3 vecSkillButton1 = new Vector3(FLOOR1_INGAMESKILL_GUIDE_POS_X, FLOOR1_INGAMESKILL_GUIDE_POS_Y,0);
				TutorialManager.instance.SetTutoialGuideEffect( true , vecSkillButton1, InGameManager.instance.m_uiIngameMenu.btSkill.transform );
				#endregion
			}
			else if (TutorialManager.instance.m_FoorStepInStep == 3)
			{
				// Toggling the first plus button off and on re-enables it before the guide is
				// attached to its transform.
				InGameManager.instance.m_uiSkill.m_properties[0].btPlus.gameObject.SetActive(false);
				InGameManager.instance.m_uiSkill.m_properties[0].btPlus.gameObject.SetActive(true);
				#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
				Vector3 vecSkillButton1 = new Vector3(FLOOR1_SKILLPOINTPLUS_GUIDE_POS_X, FLOOR1_SKILLPOINTPLUS_GUIDE_POS_Y,0);
				TutorialManager.instance.SetTutoialGuideEffect( true , vecSkillButton1, InGameManager.instance.m_uiSkill.m_properties[0].btPlus.transform );
				#endregion
			}
			// Runs for every floor 5 inner step, not only steps 1 and 3.
			if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
			{
				TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// Potion guides for floor 2: inner step 1 points at the first potion and inner step 3 at the
	/// second; idx is not used.
	/// </summary>
	public void SetTutoiale_2Floor_Button(int idx)
	{
		if (TutorialManager.instance.m_FoorStepInStep == 1)
		{
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			Vector3 vecLifePotionButton1 = new Vector3(FLOOR1_POTION_0_GUIDE_POS_X	, FLOOR1_POTION_0_GUIDE_POS_Y,0);
			TutorialManager.instance.SetTutoialGuideEffectButton( true , vecLifePotionButton1);
			#endregion
		}
		else if (TutorialManager.instance.m_FoorStepInStep == 3)
		{
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			Vector3 vecLifePotionButton2 = new Vector3(FLOOR1_POTION_1_GUIDE_POS_X	, FLOOR1_POTION_1_GUIDE_POS_Y,0);
			TutorialManager.instance.SetTutoialGuideEffectButton( true , vecLifePotionButton2);
			#endregion
		}
	}

	/// <summary>
	/// Points the effect at the shop menu button at inner step 1, or at shop tab 2 at inner step 3,
	/// through SetGameObj_Button.
	/// </summary>
	public void SetTutoiale_10Floor_Button(int idx)
	{
		if (TutorialManager.instance.m_FoorStepInStep == 1)
		{
			SetGameObj_Button(InGameManager.instance.m_uiIngameMenu.btShop.gameObject);
		}
		else if (TutorialManager.instance.m_FoorStepInStep == 3)
		{
			SetGameObj_Button(InGameManager.instance.m_uiShop.m_btTabs[2].gameObject);
		}
	}

	/// <summary>
	/// Floor 31 guides: inner step 1 targets the in-game rebirth menu button and step 2 the rebirth
	/// popup's button. Each target is made active after the guide is attached to it.
	/// </summary>
	public void SetTutoiale_31Floor_Button(int idx)
	{
		if (TutorialManager.instance.m_FoorStepInStep == 1)
		{
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			Vector3 vecInGameRebirth = new Vector3(FLOOR1_REBIRTH_GUIDE_POS_X ,FLOOR1_REBIRTH_GUIDE_POS_Y,0);
			TutorialManager.instance.SetTutoialGuideEffect( true , vecInGameRebirth , InGameManager.instance.m_uiIngameMenu.btRebirth.transform );
			InGameManager.instance.m_uiIngameMenu.btRebirth.gameObject.SetActive(true);
			#endregion

			
		
		}

		if (TutorialManager.instance.m_FoorStepInStep == 2)
		{
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			Vector3 vecRebirthPopup = new Vector3(FLOOR1_REBIRTHPOPUP_REBIRTHGUIDE_POS_X , FLOOR1_REBIRTHPOPUP_REBIRTHGUIDE_POS_Y,0);
			TutorialManager.instance.SetTutoialGuideEffect( true , vecRebirthPopup , InGameManager.instance.m_uiRebirth.btRebirth.transform );
			InGameManager.instance.m_uiRebirth.btRebirth.gameObject.SetActive(true);
			#endregion
		}
	}

	/// <summary>
	/// Guide for floor 1_1 inner step 3 on the buy button of the first STAT_ITEM shop entry; that
	/// entry list must hold at least one item.
	/// </summary>
	public void SetTutoiale_1_1Floor_Button(int idx)
	{
		if(TutorialManager.instance.m_FoorStepInStep == 3)
		{
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			Vector3 vecShopStat = new Vector3(FLOOR1_SHOPREBIRTH_GUIDE_POS_X ,FLOOR1_SHOPREBIRTH_GUIDE_POS_Y,0);
			TutorialManager.instance.SetTutoialGuideEffect( true , vecShopStat, InGameManager.instance.m_uiShop.m_ShopContents[UI_Shop.eSTATE.STAT_ITEM][0].m_btBuy.transform );
			#endregion
		}
	}

	/// <summary>
	/// Shows the PvP request button and moves the guide effect under its parent at the same local
	/// position.
	/// </summary>
	public void SetTutoiale_1_29Floor_Button(int idx)
	{
		if(TutorialManager.instance.m_FoorStepInStep == 1)
		{
			InGameManager.instance.m_uiIngameMenu.m_btPvpReq.gameObject.SetActive(true);
			Transform transf = InGameManager.instance.m_uiIngameMenu.m_btPvpReq.transform;
			
			TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = transf.parent;
			TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = transf.localPosition;
			if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
			{
				TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Floor 2_3 guides: inner step 1 uses the menu show button and step 2 the option content. The
	/// effect is set 75 units right of the target's local position; a target at x = 100 puts it at
	/// x = 175. The effect is not reparented here, so the position is read in its current parent's
	/// space.
	/// </summary>
	public void SetTutoiale_2_3Floor_Button(int idx)
	{
		if(TutorialManager.instance.m_FoorStepInStep == 1)
		{
			
			SetGameObj_Button(InGameManager.instance.m_uiMenu.m_btShow.gameObject);
			Transform showTransform = InGameManager.instance.m_uiMenu.m_btShow.transform;
			Vector3 showEffectPos = new Vector3(0.0f, 0.0f, 0.0f);
			showEffectPos = showTransform.localPosition;
			Vector3 showLocalPos = showTransform.localPosition;
			showEffectPos.x = (showLocalPos.x + 75);
			TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = showEffectPos;
		}
		else if(TutorialManager.instance.m_FoorStepInStep == 2)
		{
			
			SetGameObj_Button(InGameManager.instance.m_uiMenu.m_uiMenuContents[UI_Menu.eSTATE.OPTION].gameObject);

			Transform optionTransform = InGameManager.instance.m_uiMenu.m_uiMenuContents[UI_Menu.eSTATE.OPTION].transform;
			Vector3 optionEffectPos = new Vector3(0.0f, 0.0f, 0.0f);
			optionEffectPos = optionTransform.localPosition;
			optionEffectPos.x = optionTransform.localPosition.x + 75;
			TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = optionEffectPos;
		}
	}

	/// <summary>
	/// Deactivates the object passed in, resets the guide effect to unit scale and turns the effect
	/// on if it is off.
	/// </summary>
	public void SetGameObj_Button(GameObject go)
	{
		go.SetActive(false);
		TutorialManager.instance.m_Tuto_Effect_Obj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f);
		if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
		{
			TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
		}
	}

	/// <summary>
	/// One-shot guard: it acts only while m_Process_Flag is false, and then sets it true. After the
	/// first call it does nothing until VariableInit or Init clears the flag. When it runs, it
	/// unlocks skill buttons 0 and 1, puts the effect on button 0 and pauses play.
	/// </summary>
	public void CheckStartTutoiale_1Floor_Button()
	{
		if(TutorialManager.instance.m_Process_Flag == false)
		{
			for( int i = 0; i < 2 ; ++i ) 
			{
				skillbutton[i].m_goLock.SetActive(false);
				skillbutton[i].SetBlock(false);
			}
			TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = skillbutton[0].transform.parent;
			TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = skillbutton[0].transform.localPosition;
			TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);

			TutorialManager.instance.m_TutorialFlag_Proc = true;
			TutorialManager.instance.SetInGameProc_Pause(true);
			
			TutorialManager.instance.m_Process_Flag = true;
		}
		
	}

	/// <summary>
	/// Called to test the kill step. m_Complete_Bool makes it fire at most once per step. When the
	/// count reaches the target it pauses play. On floor 1 it opens the talk for the current step,
	/// e.g. step 1 gives group 11. On floor 2 at inner step 0 it first moves the guide onto the
	/// gold icon.
	/// </summary>
	public void CheckComplete_NpcKill()
	{
		if(TutorialManager.instance.m_Complete_Bool)
			return;
	
		if( m_CompleteFlag_Count >= m_CompleteFlag_Number)
		{
			TutorialManager.instance.m_Complete_Bool = true;
			TutorialManager.instance.m_TutorialFlag_Proc = true;
			TutorialManager.instance.SetInGameProc_Pause(true);
			
			int floorIndex = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
			switch( floorIndex ) 
			{
				case 1:
					this.SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
				break;
				case 2:
					if(TutorialManager.instance.m_FoorStepInStep == 0)
					{
						// Transform.Find returns null for a missing path, so the .transform access
						// that follows would throw if the top info hierarchy lacks this child.
						Transform transf = InGameManager.instance.m_uiInGameTopInfo.transform.Find("Bt_Gold/Sp_Icon").transform;
						
						TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = transf.parent;
						TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = transf.localPosition;
						if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
						{
							TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
						}
						this.SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
						
					}
					break;
			}
		}
	}

	/// <summary>
	/// Ends the skill button step unless the whole tutorial is already marked complete. It hides
	/// the guide effect and advances the outer step: 2 goes to 3, the follow-up talk. Any other
	/// step becomes 5, for which SetChangeStep_1Floor only runs VariableInit.
	/// </summary>
	public void CheckComplete_SkillButton()
	{
		if( !TutorialManager.instance.m_CompleteTutoria )
		{
			TutorialManager.instance.m_Complete_Bool = true;
			m_Complete_AniBool = false;

			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			TutorialManager.instance.SetTutoialGuideEffectButton( false , Vector3.zero );
			#endregion

			if (TutorialManager.instance.m_TutoriaStep == 2)
				TutorialManager.instance.m_TutoriaStep = 3;
			else
				TutorialManager.instance.m_TutoriaStep = 5;
			this.SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
		}
	}

	
	/// <summary>
	/// Potion press handler for floor 2. The effect is hidden only when m_TutoriaStep is 0. The
	/// inner step then advances and floor 2 is re-entered, e.g. inner step 1 becomes 2, which opens
	/// the next talk.
	/// </summary>
	public void Complete_PotionButton()
	{
		if (TutorialManager.instance.m_TutoriaStep == 0)
		{
			if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf)
			{
				TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
			}
		}
		
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			TutorialManager.instance.SetTutoialGuideEffectButton( false , Vector3.zero );
			#endregion

		TutorialManager.instance.m_FoorStepInStep++;
		this.SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// At inner step 1, play resumes before the guide is removed. The inner step then advances to 2
	/// and floor 3 is re-entered, setting the step type back to TALK.
	/// </summary>
	public void Complete_BossFloor_Button()
	{
		if (TutorialManager.instance.m_FoorStepInStep == 1)
		{
			TutorialManager.instance.SetInGameProc_Pause(false);
			TutorialManager.instance.m_TutorialFlag_Proc = false;
		}
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			TutorialManager.instance.SetTutoialGuideEffect( false , Vector3.zero );
			#endregion
		TutorialManager.instance.m_FoorStepInStep++;
		this.SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// Clears the guide and moves floor 5 to its next inner step, e.g. 1 to the talk at 2, or 3 to
	/// the talk at 4.
	/// </summary>
	public void Complete_SkillMenu_Button()
	{
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			TutorialManager.instance.SetTutoialGuideEffect( false , Vector3.zero );
			#endregion

		TutorialManager.instance.m_FoorStepInStep++;
		this.SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// Clears the guide and moves floor 10 forward, e.g. inner step 1 to the talk at 2.
	/// </summary>
	public void Complete_ShopMenu_Button()
	{
		
			#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
			TutorialManager.instance.SetTutoialGuideEffect( false , Vector3.zero );
			#endregion
		TutorialManager.instance.m_FoorStepInStep++;
		this.SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// Advances floor 31: inner step 1 becomes 2, which shows the popup guide, and 2 becomes 3,
	/// which restores the time scale and resumes play.
	/// </summary>
	public void Complete_Ribirth_Button()
	{
		TutorialManager.instance.m_FoorStepInStep++;
		#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
		TutorialManager.instance.SetTutoialGuideEffect( false , Vector3.zero );
		#endregion
		this.SetChangeStep_31Floor(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// Advances floor 1_1: inner step 1 becomes the talk at 2, and 3 becomes the talk at 4.
	/// </summary>
	public void Complete_Ribirth1_1Foor_Button()
	{
		TutorialManager.instance.m_FoorStepInStep++;
		#region Button의 Effect를 호출 할 시 변경부분 ( 전 작업은 파라미터 XY값 지정 -> (변경) Transform 정보 )
		TutorialManager.instance.SetTutoialGuideEffect( false , Vector3.zero );
		#endregion
		this.SetChangeStep_1_1Floor(TutorialManager.instance.m_TutoriaStep);
	}

	/// <summary>
	/// Generic button completion for the floor passed in. It acts only while the tutorial is not
	/// complete and the current step has not already completed. Floors 2, 3, 5 and 10 hide the
	/// effect, bump the inner step and re-enter their SetChangeStep method. Floor 9 only resumes
	/// play and stamps m_TutorialStart_time. Any other floor does nothing.
	/// </summary>
	public void CheckComplete_Button(int CurFloor)
	{
		if( TutorialManager.instance.m_CompleteTutoria == false && !TutorialManager.instance.m_Complete_Bool)
		{
			TutorialManager.instance.m_Complete_Bool = false;
			int floorIndex = CurFloor;
			switch( floorIndex ) 
			{
			case 2:
				// On floor 2 the effect is hidden only while m_TutoriaStep is 0.
				if (TutorialManager.instance.m_TutoriaStep == 0)
				{
					if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf)
					{
						TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
					}
				}

				TutorialManager.instance.m_FoorStepInStep++;
				this.SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
				break;
			case 3:
				if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf)
				{
					TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
				}
				
				// At floor 3 inner step 1 the boss button step hands control back to play before
				// moving on.
				if(TutorialManager.instance.m_FoorStepInStep == 1)
				{
					TutorialManager.instance.SetInGameProc_Pause(false);
					TutorialManager.instance.m_TutorialFlag_Proc = false;
				}
				TutorialManager.instance.m_FoorStepInStep++;
				this.SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
				break;
			case 5:
					
					if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf)
					{
						TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
					}
					TutorialManager.instance.m_FoorStepInStep++;
					this.SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
				break;
			case 9:
				if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf)
				{
					TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
				}
				if(TutorialManager.instance.m_FoorStepInStep == 1)
				{
					TutorialManager.instance.SetInGameProc_Pause(false);
					TutorialManager.instance.m_TutorialFlag_Proc = false;
					m_TutorialStart_time = Time.time;
				}
				else
				{
					TutorialManager.instance.SetInGameProc_Pause(false);
					TutorialManager.instance.m_TutorialFlag_Proc = false;
					m_TutorialStart_time = Time.time;
				}
				break;

			case 10:
					if(TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf)
					{
						TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
					}
					TutorialManager.instance.m_FoorStepInStep++;
					this.SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
				break;
			}
		}
	}

	/// <summary>
	/// Sets each in-game menu button's visibility straight from its argument. PvP and daily dungeon
	/// differ: false hides both the button and its block overlay, while true leaves the choice to
	/// the menu's own Check_SetActivePVP or Check_SetActiveDailyDG.
	/// </summary>
	public void SetIngameMenu( bool BT_Inven, bool BT_Skill, bool BT_Pet, bool BT_Shop, bool BT_Rebirth, bool BT_Pvp, bool BT_Mail , bool BT_Event, bool BT_BlackSmith, bool BT_DailyDG )
	{
		InGameManager.instance.m_uiIngameMenu.btInven.gameObject.SetActive( BT_Inven );
		InGameManager.instance.m_uiIngameMenu.btSkill.gameObject.SetActive( BT_Skill );
		InGameManager.instance.m_uiIngameMenu.btPet.gameObject.SetActive( BT_Pet );
		InGameManager.instance.m_uiIngameMenu.btShop.gameObject.SetActive( BT_Shop );
		InGameManager.instance.m_uiIngameMenu.btRebirth.gameObject.SetActive( BT_Rebirth );
		InGameManager.instance.m_uiIngameMenu.btMail.gameObject.SetActive( BT_Mail );
		InGameManager.instance.m_uiIngameMenu.btBlacksmith.gameObject.SetActive( BT_BlackSmith );
		InGameManager.instance.m_uiIngameMenu.btEvent.gameObject.SetActive( BT_Event );
		
		if(BT_Pvp == false)
		{
			InGameManager.instance.m_uiIngameMenu.btPvpMode.gameObject.SetActive( BT_Pvp );
			InGameManager.instance.m_uiIngameMenu.btPvpModeBlock.gameObject.SetActive( BT_Pvp );
		}
		else
		{
			InGameManager.instance.m_uiIngameMenu.Check_SetActivePVP();
		}

		if(BT_DailyDG == false)
		{
			InGameManager.instance.m_uiIngameMenu.btDailyDG.gameObject.SetActive( BT_DailyDG );
			InGameManager.instance.m_uiIngameMenu.btDailyDGBlock.gameObject.SetActive( BT_DailyDG );
		}
		else
		{
			InGameManager.instance.m_uiIngameMenu.Check_SetActiveDailyDG();
		}
		

	}
	
}
