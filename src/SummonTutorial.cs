/*
 * Runs the summon tutorial as a chain of numbered steps held in m_TutorialStep. Talk steps open
 * the Talk UI and advance from its completion callback. Guide steps place a marker through
 * TutorialManager and advance when CheckCompleteButton_Tutorial runs, either from the manager's
 * guide-button click or from its Check_CompleteSummonTutorial. Both paths increment m_TutorialStep
 * and feed it back into ChangeStep, so the counter and ChangeStep's switch must stay aligned.
 */
using UnityEngine;
using blame_messages;

public class SummonTutorial
{
	
	#region private Var

	UI_SummonInfo m_uiSummonInfo;

	#endregion

	#region public Var

	/// <summary>
	/// Local positions that SetTutoiale_Button gives the guide marker; the X/Y pairs below work the
	/// same way, and some pairs serve more than one step.
	/// </summary>
	public const int SUMMON_SELECTGUIDE_POS_X 			= -566;
	public const int SUMMON_SELECTGUIDE_POS_Y 			= 236;

	public const int SUMMON_COUNTGUIDE_POS_X 			= 360;
	public const int SUMMON_COUNTGUIDE_POS_Y 			= -108;

	public const int SUMMON_ENCHANTTAB_GUIDE_POS_X 	= 156;
	public const int SUMMON_ENCHANTTAB_GUIDE_POS_Y 	= 270;

	public const int SUMMON_TEAMMTAB_GUIDE_POS_X 		= 378;
	public const int SUMMON_TEAMMTAB_GUIDE_POS_Y 		= 270;

	public const int SUMMON_ENCHANTSTONE_GUIDE_POS_X 	= 380;
	public const int SUMMON_ENCHANTSTONE_GUIDE_POS_Y 	= -240;

	public const int SUMMON_BUTTON_GUIDE_POS_X 		= -134;
	public const int SUMMON_BUTTON_GUIDE_POS_Y 		= -324;

	public const int SUMMON_SLOTSELECTGUIDE_POS_X 		= -134;
	public const int SUMMON_SLOTSELECTGUIDE_POS_Y 		= 144;

	/// <summary>
	/// Set to 0 by Initialize, raised by one in the talk callback and in
	/// CheckCompleteButton_Tutorial, and read by TutorialManager when it forwards clicks.
	/// </summary>
	public int m_TutorialStep;
	
	#endregion
	
	#region Public Function
	
	public void Initialize()
	{
		m_TutorialStep 	= 	0;
	}
	
	/// <summary>
	/// ChangeStep calls this first so no step inherits these manager flags from the step before.
	/// </summary>
	void VariableInit()
	{
		TutorialManager.instance.m_Process_Flag = false;
		TutorialManager.instance.m_Complete_Bool 	= false;
	}
	
	#region StartTutorial
	
	/// <summary>
	/// Only index 0 acts: it marks the step type TALK and opens talk for the current step, whose
	/// callback then drives the chain.
	/// </summary>
	public void StartTutorial(int StepIndex)
	{
		switch (StepIndex)
		{
		case 0:
			TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
			SetTalkEvEnt(m_TutorialStep);
			break;
			
#region Summon StartTutorial
			//================================================== 소환 튜토리얼
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
#endregion
			
		}
	}
	
	
	
	#endregion

	
	#region ChangeStep
	/// <summary>
	/// Steps 0, 4, 5, 9 and 13 open talk; steps 1 to 3, 6 to 8 and 10 to 12 show a guide; step 14
	/// only closes talk. Values outside 0 to 14 only reset the flags and the type.
	/// </summary>
	public void ChangeStep(int nChangeStep)
	{
		VariableInit();
		
		// Set on every step so that the manager's ClickTutoialButton routes the guide-button click
		// back to this tutorial.
		TutorialManager.instance.m_TutorialType = eTUTORIAL_TYPE.SUMMONTUTORIAL;
		
		switch(nChangeStep)
		{
			#region Summon TutorialStep
		case 0:		//// 캐릭터를 영입합니다. Talk.
			SetTalkEvEnt(m_TutorialStep);
			break;
		case 1:		////- 보유한 캐릭터를 선택하고, 영입하세요. 이벤트
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 2:		////- 영입하려는 캐릭터의 숫자를 선택하세요.   이벤트
			{
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 3:		////3. 하단의 영입 버튼을 눌러주세요. 이벤트
			{
				SetTutoiale_Button(nChangeStep);
			}
			break; 
		case 4:		////- 이렇게 영입한 캐릭터는 독립적인 정보를 가지고 있습니다. Talk.
			SetTalkEvEnt(m_TutorialStep);
			break;
		case 5:		/// - 캐릭터는 등급에 따라 나뉘며, 기본 등급은 배경과 함께 나타납니다. Talk.
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				SetTalkEvEnt(m_TutorialStep);
			}
			break;
		case 6:		/// - 자세한 내역은 좌측상단 초상화를 눌러, 볼 수 있습니다. 이벤트
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				SetTutoiale_Button(nChangeStep);
			}
		    break;
		case 7:		/// - 자세한 내역에서는 스킬이나, 최종강화 횟수등을 확인할 수 있습니다. 이벤트 
			{
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 8:		/// - 돌아가기 버튼을 눌러주세요. 이벤트 
			{
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 9:		/// - 또한 캐릭터는 신의 조각을 이용해 강화할 수 있습니다. Talk.
			{
				SetTalkEvEnt(m_TutorialStep);
			}
			break;
		case 10:	/// - 강화를 누르면 강화 슬롯으로 이동하며, 그 아래의 강화재료에 신의 조각을 선택 후 강화를 눌러주세요. 이벤트
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 11:	/// - 신의 조각의 종류는 많고, 한 개의 캐릭터에 여러 개의 재료를 사용해 최종강화를 이끌어낼 수 있습니다. 이벤트
			{
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 12:	/// 이벤트
			{
				SetTutoiale_Button(nChangeStep);
			}
			break;
		case 13:	/// - 위와 같이 무기 장비 강화와 그 시스템까지 알아보았습니다. Talk.
			{
				SetTalkEvEnt(m_TutorialStep);
			}
			break;
		case 14:	/// 끝나는 대화
			{
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
			}
			break;
			#endregion
		}
	}
	#endregion
	
	/// <summary>
	/// Uses talk group 400 + StepIndex * 10, so step 4 gives 440 and step 13 gives 530. When the
	/// talk ends, the callback advances m_TutorialStep and runs ChangeStep on the new value.
	/// </summary>
	void SetTalkEvEnt(int StepIndex)
	{
		UI_Talk TalkBoard = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
		int nStartTalkIndex = 400;
		
		int nIndex = nStartTalkIndex + (StepIndex * 10);
		
		TalkBoard.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(uint)nIndex], delegate
		{
			m_TutorialStep++;
			ChangeStep(m_TutorialStep);
		});	
	}
	
	
	#region 튜토리얼 버튼 처리 Set / Check
	
	
	
	/// <summary>
	/// Steps 1, 2, 3, 7 and 8 use the clickable guide button, whose click advances the tutorial.
	/// Steps 6, 10 and 12 highlight an element of the summon info UI. Step 11 highlights the first
	/// content slot and shows its icon. Other steps show nothing.
	/// </summary>
	public void SetTutoiale_Button(int nStepIndex)
	{
		UI_SummonInfo uiSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
		Vector3 vectorPosition = new Vector3(0f, 0f, 0f);

		switch (nStepIndex)
		{
		case 1:
			{
				vectorPosition = new Vector3(SUMMON_SELECTGUIDE_POS_X, SUMMON_SELECTGUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffectButton(true, vectorPosition, null);
			}
			break;
		case 2:
			{
				vectorPosition = new Vector3(SUMMON_COUNTGUIDE_POS_X, SUMMON_COUNTGUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffectButton(true, vectorPosition, null);
			}
			break;
		case 3:
			{
				vectorPosition = new Vector3(SUMMON_BUTTON_GUIDE_POS_X, SUMMON_BUTTON_GUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffectButton(true, vectorPosition, null);
			}
			break;
		case 6:
			{
				vectorPosition = new Vector3(SUMMON_ENCHANTTAB_GUIDE_POS_X, SUMMON_ENCHANTTAB_GUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffect(true, vectorPosition, uiSummonInfo.m_tgEnchantTab.transform);
			}
			break;
		case 7:
			{
				vectorPosition = new Vector3(SUMMON_ENCHANTSTONE_GUIDE_POS_X, SUMMON_ENCHANTSTONE_GUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffectButton(true, vectorPosition, null);
			}
			break;
		case 8:
			{
				vectorPosition = new Vector3(SUMMON_BUTTON_GUIDE_POS_X, SUMMON_BUTTON_GUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffectButton(true, vectorPosition, null);
			}
			break;
		case 10:
			{
				vectorPosition = new Vector3(SUMMON_TEAMMTAB_GUIDE_POS_X, SUMMON_TEAMMTAB_GUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffect(true, vectorPosition, uiSummonInfo.m_tgTeamManagement.transform);
			}
			break;
		case 11:
			{
				vectorPosition = new Vector3(SUMMON_SELECTGUIDE_POS_X, SUMMON_SELECTGUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffect2(true, vectorPosition, uiSummonInfo.contents[0].m_btSummonSlot.transform);
				uiSummonInfo.contents[0].m_spSummonIcon.gameObject.SetActive(true);
			}
			break;
		case 12:
			{
				vectorPosition = new Vector3(SUMMON_SLOTSELECTGUIDE_POS_X, SUMMON_SLOTSELECTGUIDE_POS_Y, 0);
				TutorialManager.instance.SetTutoialGuideEffect(true, vectorPosition, uiSummonInfo.m_dicTeamSlotGroup[1][0].m_btSummonSlotButton.transform);
			}
			break;
		}
	}
	
	
	/// <summary>
	/// The highlight steps 6, 10, 11 and 12 first remove their panel. Then the step advances:
	/// called at step 3 it moves to 4 and opens that talk, while called at 12 it reaches 13 and
	/// reports completion to the server instead of calling ChangeStep.
	/// </summary>
	public void CheckCompleteButton_Tutorial(int nStepIndex)
	{
		switch(nStepIndex)
		{
		case 6:
		case 10:
		case 11:
		case 12:
			TutorialManager.instance.SetTutoialGuideEffect(false, Vector3.zero);
			break;
		}
		
		m_TutorialStep++;
		if(m_TutorialStep == 13)
		{
			// The cast keeps eTUTORIAL_TYPE's numeric value, so the two enums must share values.
			NetworkManager.instance.networkSender.SendSetTutorial((blame_messages.TutorialType)TutorialManager.instance.m_TutorialType, true);
		}
		else
			ChangeStep(m_TutorialStep);
	}
	
	
	#endregion
	
	
	
	//====================================================================================== 칭호 Start
	#region 칭호.
	public void SetTutorialCloseing()
	{
		// With m_TutorialStep at 13 this opens talk group 530, and its callback moves the step to
		// 14, which closes the Talk UI.
		TutorialManager.instance.m_Complete_SummonTutorial = true;
		SetTalkEvEnt(m_TutorialStep);
	}
	#endregion
	//====================================================================================== 칭호 End
	
	#endregion
	
}
