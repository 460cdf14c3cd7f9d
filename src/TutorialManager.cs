/*
 * Keeps shared tutorial state in one lazily created instance. Login data sets the completion
 * flags. The floor-based basic tutorial is driven through m_tutorial_1: SetTutorial_Change runs
 * when a floor begins and CompleteTutorial runs when a floor step finishes. The summon and
 * item-enchant tutorials are created on demand, and m_TutorialType decides which tutorial receives
 * a guide-button click. Init_Tuto_Obj must run before any guide effect is shown, because the
 * SetTutoialGuide methods use the objects it builds.
 */
using ObteVex;
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class TutorialManager : IxbeTra
{
	#region publicVar

	/// <summary>
	/// Set from login, the server or a skip; the basic-tutorial entry points check it first and
	/// return early when it is true.
	/// </summary>
	public bool							m_CompleteTutoria;
	public bool 						m_Complete_SummonTutorial;
	public bool 						m_Complete_ItemEnchantTutorial;
	public bool							m_TutoriaStart;
	public bool							m_TutorialFlag_Proc;
	public bool							m_CompleteTutoria_Lavel;
	public bool							m_Process_Flag;
	public bool							m_Complete_Bool;

	public eTUTORIAL_FLOOR				m_TutorialFloor;
	public eTUTORIAL_STEP				m_TutorialStepType;
	public eTUTORIAL_TYPE				m_TutorialType;


	public int 							m_TutoriaStep;
	/// <summary>
	/// Sub-step within m_TutoriaStep, read by CompleteTutorial on floors 2, 3, 5 and 10.
	/// </summary>
	public int 							m_FoorStepInStep;
	
	public UI_Tutorial_1Floor				m_tutorial_1;	
	public UISprite							m_TutoSprite;

	public GameObject						m_Tuto_Effect_Obj;	
	public GameObject						m_Tuto_EffectGuide_Obj;	
	public GameObject						m_Tuto_Effect_ObjButton;	
	
	public UIButton							m_Tuto_Effect_GuideButton;
	public TweenAlpha						m_Tuto_Effect_Apa;
	public TweenScale						m_Tuto_Effect_Scl;
	
	public UI_InventoryItems				m_uiInventoryitems;


	/// <summary>
	/// Added to the highlighted target and destroyed when the highlight turns off; only the latest
	/// panel is kept.
	/// </summary>
	public UIPanel							m_TutoPanel;
	public UIWidget							m_TutoWidget;

	public int								m_DefaultPaneDepth;



	public float			m_PrevTimeScale;

	public SummonTutorial				m_SummonTutorial;
	public ItemEnchantTutorial			m_EnchantTutorial;
	
	#endregion

	#region privateVar
	static TutorialManager m_Instance;	
	#endregion

	#region Property
	public static TutorialManager instance
	{
		get
		{
			// The object cast tests for a true null reference, while Unity's overloaded comparison
			// also treats a destroyed component as null. This way a destroyed instance is
			// recreated when MainManager exists.
			if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
				if(MainManager.instance)
				{
					m_Instance = CreateManager(typeof(TutorialManager).Name).AddComponent<TutorialManager>();
				}
				else
				{
					m_Instance = new TutorialManager();            
				}
			}
			
			return m_Instance;
		}
	}

	#endregion

	#region public Function
	/// <summary>
	/// Resets the run flags and the tutorial type, then gets the Tutorial_1Floor UI from
	/// SceneManager.
	/// </summary>
	public override void Initialize()
	{
		m_PrevTimeScale 		= 	0.0f;
		m_TutorialFlag_Proc 	=	false;
		m_TutoriaStart	 		=	false;
		m_TutorialType 			= 	eTUTORIAL_TYPE.eNONE;		
		


		if(m_tutorial_1 != null)
			m_tutorial_1 = null;
		m_tutorial_1  = (UI_Tutorial_1Floor)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Tutorial_1Floor);
	}

	/// <summary>
	/// Builds the hidden highlight effect with its tweens, and the guide button whose click runs
	/// ClickTutoialButton; both find their marker through the child named in FindChild.
	/// </summary>
	public void Init_Tuto_Obj()
	{
		
		m_Tuto_Effect_Obj	= 	KSUIManager.CreateUI("UI/Prefabs/UI_Tutorial_Effect");	
		m_Tuto_EffectGuide_Obj = m_Tuto_Effect_Obj.transform.FindChild("spript").gameObject;
		
		m_Tuto_Effect_Apa = m_Tuto_Effect_Obj.GetComponent<TweenAlpha>();
		m_Tuto_Effect_Scl = m_Tuto_Effect_Obj.GetComponent<TweenScale>();
		m_Tuto_Effect_Obj.SetActive(false);
		
		
		m_Tuto_Effect_ObjButton	= 	KSUIManager.CreateUI("UI/Prefabs/UI_Tutorial_Effect_Button");	
		m_Tuto_Effect_GuideButton = m_Tuto_Effect_ObjButton.transform.FindChild("spript").GetComponent<UIButton>();	
		EventDelegate.Add(m_Tuto_Effect_GuideButton.onClick, () => 
		{
			ClickTutoialButton();
		});				

	}
	
	public override void Destroy()
	{
		if(m_Tuto_Effect_Obj != null)
		{
			m_Tuto_Effect_Obj.SetActive(false);
			m_Tuto_Effect_Obj = null;
		}
			
		
		if(m_Tuto_Effect_Apa != null)
		{
			m_Tuto_Effect_Apa = null;
			m_Tuto_Effect_Scl = null;
		}
		
		if(m_uiInventoryitems != null)
			m_uiInventoryitems = null;
	
		if(m_tutorial_1 != null)
			m_tutorial_1 = null;
		
	}


	#region 	튜토리얼 정보 Login / SetTutorial / CheckTutorial	
	// Login
	public void Check_LoginCompleteTutorial(List<blame_messages.TutorialInfo> lTutorialInfos)
	{	
		// Each entry overwrites the flag for its type, so a later duplicate wins. Other types are
		// ignored, and an empty list changes nothing.
		for (int i=0; i<lTutorialInfos.Count; i++)
		{
			bool bComplete = false;
			
			if(lTutorialInfos[i].is_complete)
				bComplete = true;
				
			switch (lTutorialInfos[i].type)
			{
			case blame_messages.TutorialType.BASIC:
				m_CompleteTutoria			=	bComplete;
				break;
			case blame_messages.TutorialType.SUMMON:
				m_Complete_SummonTutorial 	= 	bComplete;				
				break;
			case blame_messages.TutorialType.ITEM_ENCHANT:
				m_Complete_ItemEnchantTutorial 	= 	bComplete;				
				break;
			}
		}
	}
	
	// Set Tutorial.Init2
	public void SetTutorial_Init(int Index)
	{
		// Returns once the basic tutorial is complete; otherwise it makes sure the floor UI
		// exists.
		m_PrevTimeScale 		= 	0.0f;
		
		if (m_CompleteTutoria)
		{
			return;
		}
		
		if(m_tutorial_1 == null)
			m_tutorial_1  = (UI_Tutorial_1Floor)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Tutorial_1Floor);
	}
	
	public bool Check_StartTutorial()
	{
		// Returns false only after at least one rebirth and above floor 1; rebirth 1 on floor 1,
		// or rebirth 0 on floor 7, still gives true.
		bool bCheck = true;
				
		if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes >= 1 && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor > 1)
		{
			bCheck = false;
		}

		return bCheck;
	}
	
	// Setp Check 
	public void SetTutorial_Change(int CurFloor)
	{
		if (m_CompleteTutoria)
		{
			return;
		}
		
		if(!Check_StartTutorial())
		{
			return;
		}
		
		m_TutoriaStart 	= false;
		
		m_TutorialType = eTUTORIAL_TYPE.BASICTUTORIAL;
		
		// CurFloor is cast to the enum, so only floors whose number equals one of these five cases
		// start anything; any other floor leaves m_TutoriaStart false.
		switch ((eTUTORIAL_FLOOR)CurFloor)
		{
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_1:
			m_TutoriaStart 								= 	true;
			
			if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0)		// 1회차 한정으로 상단에 this.m_TutoriaStep == 0 안줌
				m_tutorial_1.SetChangeStep_1Floor(m_TutoriaStep);
			break;

		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_2:
			InGameManager.instance.m_uiPotionButtons.SetActive(true);
			m_TutoriaStart 								= 	true;
			
			// Floors after the first start at step 0, while floor 1 resumes from the stored step.
			this.m_TutoriaStep = 0;
			m_tutorial_1.SetChangeStep_2Floor(m_TutoriaStep);
			break;
			
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_3:
			m_TutoriaStart 								= 	true;
			this.m_TutoriaStep = 0;
			m_tutorial_1.SetChangeStep_3Floor(m_TutoriaStep);
			break;

		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_5:
			m_TutoriaStart 								= 	true;
			this.m_TutoriaStep = 0;
			m_tutorial_1.SetChangeStep_5Floor(m_TutoriaStep);
			break;

		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_10:
			m_TutoriaStart 								= 	true;
			this.m_TutoriaStep = 0;
			m_tutorial_1.SetChangeStep_10Floor(m_TutoriaStep);
			break;
		}
		
	}	
	#endregion
	
	
	// Start Tutorial
	#region Summon Check	
	public  bool CheckComplete_SummonTutorial()
	{
		// Returns true when the tutorial is done; otherwise it creates the summon tutorial if
		// needed and returns false, without starting it.
		var bCheck = true; 
		
		if(!m_Complete_SummonTutorial)
		{
			SetSummonTutorial();
			bCheck = false; 			
		}
		
		return bCheck;
	}
	

	
	public void SetSummonTutorial()
	{
		// Created only once; later calls leave m_TutorialType unchanged.
		if(m_SummonTutorial == null)
		{
			m_TutorialType = eTUTORIAL_TYPE.SUMMONTUTORIAL;
			m_SummonTutorial = new SummonTutorial();
			m_SummonTutorial.Initialize();
		}
			
	}
	#endregion
	
	#region ItemEnchant Check	
	public  bool CheckComplete_ItemEnchantTutorial()
	{
		var bCheck = true; 
		
		if(!m_Complete_ItemEnchantTutorial)
		{
			ItemEnchantTutorial();
			bCheck = false; 			
		}
		
		return bCheck;
	}
	

	
	public void ItemEnchantTutorial()
	{
		if(m_EnchantTutorial == null)
		{
			m_TutorialType = eTUTORIAL_TYPE.ITEMENCHANT;
			// global:: is needed because this class's ItemEnchantTutorial method hides the type
			// name here.
			m_EnchantTutorial = new global::ItemEnchantTutorial();
			m_EnchantTutorial.Initialize();
		}
	}
	
	#endregion

	#region SetTime
	public void SetInGameProc_Pause(bool Active)
	{
		if(Active)
		{			
			InGameManager.instance.PauseGame();
		}
		else
		{		
			InGameManager.instance.ResumeGame();
		}
	}
	#endregion

	#region CheckTutorial Func	
	public void Check_CompleteSummonTutorial()
	{
		if(m_Complete_SummonTutorial)
		{
			return;
		}			
		
		// Expects SetSummonTutorial to have run, since m_SummonTutorial is used without a null
		// check.
		m_SummonTutorial.CheckCompleteButton_Tutorial(m_SummonTutorial.m_TutorialStep);
	}
	
	public void Check_CompleteItemTutorialTutorial()
	{
		// Returns early when m_EnchantTutorial was never created, or when the tutorial is complete
		// and none has started.
		if(m_EnchantTutorial == null || (m_Complete_ItemEnchantTutorial && m_TutoriaStart == false))
		{
			return;
		}
		m_EnchantTutorial.CheckCompleteButton_Tutorial(m_EnchantTutorial.m_TutorialStep);
	}
	

	public void Check_CompleteTutorial(int CurFloor)
	{			
		if (m_CompleteTutoria)
		{
			return;
		}
		
		CompleteTutorial(CurFloor);
	}
	
	// CheckTutorial : Finalize
	#region 	CompleteTutorial
	// 기본 튜토리얼의 진행도를 확인시킨다. LevelMap
	public void CompleteTutorial(int CurFloor)
	{

		// Setting the basic type here also routes later guide-button clicks to the basic tutorial.
		m_TutorialType = eTUTORIAL_TYPE.BASICTUTORIAL;
		
		switch ((eTUTORIAL_FLOOR)CurFloor)
		{
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_1:

			// Applies only on the first run: step 1 counts a kill and checks it, and step 2 checks
			// the skill button.
			if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0)
			{
				if (m_TutoriaStep == 1)
				{
					m_tutorial_1.m_CompleteFlag_Count++;
					m_tutorial_1.CheckComplete_NpcKill();
				}
				else if (m_TutoriaStep == 2)
				{		
					m_tutorial_1.CheckComplete_SkillButton();
					
				}					
			}

			break;
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_2:				// 1층 UI가 세팅 되면, 그때 바로 처리하는 것이므로 CheckCompleteButton에서 하는것.			
			if (m_TutoriaStep == 0)
			{
				// 포션.
				if (m_FoorStepInStep == 1 || m_FoorStepInStep == 3)
				{
					m_tutorial_1.Complete_PotionButton();
				}
			}
			break;
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_3:		// 데스 업적을 염두해 각 플로어 에서만 해당시킴. 
			
			if (m_TutoriaStep == 0)
			{					
				// Sub-steps 0 and 2 pause the game, raise m_TutorialFlag_Proc and open the floor
				// talk; sub-step 1 completes the boss-floor button.
				if (m_FoorStepInStep == 0)
				{
					//UiInGame 멈추기
					SetInGameProc_Pause(true);
					m_TutorialFlag_Proc	=	true;
					m_tutorial_1.SetTutoiale_1Floor_Talk(m_TutoriaStep);
				}
				else if (m_FoorStepInStep == 1)
				{					
					m_tutorial_1.Complete_BossFloor_Button();
				}
				else if (m_FoorStepInStep == 2)
				{						
					//UiInGame 멈추기
					SetInGameProc_Pause(true);
					m_TutorialFlag_Proc	=	true;
					m_tutorial_1.SetTutoiale_1Floor_Talk(m_TutoriaStep);

				}
			}
			
			break;				
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_5:		// 데스 업적을 염두해 각 플로어 에서만 해당시킴. 
			if (m_TutoriaStep == 0)
			{					
				if (m_FoorStepInStep == 1)
				{					
					m_tutorial_1.Complete_SkillMenu_Button();
				}
				else if (m_FoorStepInStep == 3)
				{
					m_tutorial_1.Complete_SkillMenu_Button();	// m_FoorStepInStep == 3
					
				}
				
			}
			break;				
		case eTUTORIAL_FLOOR.eTUTORIAL_FLOOR_10:		// 데스 업적을 염두해 각 플로어 에서만 해당시킴. 
			if (m_TutoriaStep == 0)
			{
				if (m_FoorStepInStep == 1)
				{					
					m_tutorial_1.Complete_ShopMenu_Button();
				}
			}
			break;				
		}
	}
	#endregion
	
	// ClickTutorialGuideButton
	public void ClickTutoialButton()
	{
		// Hides the guide button and hands the click to the tutorial named by m_TutorialType,
		// which must already exist; eNONE does nothing.
		switch (m_TutorialType)
		{
		case eTUTORIAL_TYPE.BASICTUTORIAL:
			SetTutoialGuideEffectButton(false, Vector3.zero);
			Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
			break;
		case eTUTORIAL_TYPE.SUMMONTUTORIAL:
			SetTutoialGuideEffectButton(false, Vector3.zero);
			m_SummonTutorial.CheckCompleteButton_Tutorial(m_SummonTutorial.m_TutorialStep);
			break;
		case eTUTORIAL_TYPE.ITEMENCHANT:
			SetTutoialGuideEffectButton(false, Vector3.zero);
			m_EnchantTutorial.CheckCompleteButton_Tutorial(m_EnchantTutorial.m_TutorialStep);
			break;
		}
	}
	#endregion

	#region Etc Button에 넣어둠, 가이드 심볼.

	/// <summary>
	/// Turning on needs a non-null target. It adds a depth-110 UIPanel while the target is switched
	/// off and back on, and for item-enchant it adds a depth-1 UIWidget when none exists. Turning
	/// off destroys the stored widget and panel, so each on needs an off before the next on.
	/// </summary>
	public void SetTutoialGuideEffect(bool bActive, Vector3 vectorPosition, Transform transform = null)
	{
		if(bActive)
		{
			m_Tuto_EffectGuide_Obj.transform.localPosition = vectorPosition;
			transform.gameObject.SetActive(false);
			
			m_TutoPanel = transform.gameObject.AddComponent<UIPanel>();
			m_TutoPanel.depth = 110;
			
			
			if(m_TutorialType == eTUTORIAL_TYPE.ITEMENCHANT)
			{
				
				UIWidget Widget = transform.gameObject.GetComponent<UIWidget>();
				
				// When the target already has a widget, no widget is added or stored.
				if(Widget == null)
				{
					m_TutoWidget = transform.gameObject.AddComponent<UIWidget>();
					m_TutoWidget.depth = 1;
				}
				else
					m_TutoWidget = null;
			}
			
			
			
			transform.gameObject.SetActive(true);
		}
		else
		{
			if(m_TutoWidget != null)
				GameObject.Destroy(m_TutoWidget);
			
			GameObject.Destroy(m_TutoPanel);
		}


		SetActiveGameObject(m_Tuto_Effect_Obj, bActive);
		
	}

	/// <summary>
	/// Like SetTutoialGuideEffect but without the widget step; its off branch clears the same
	/// fields, so either method can remove a highlight the other made.
	/// </summary>
	public void SetTutoialGuideEffect2(bool bActive, Vector3 vectorPosition, Transform transform = null)
	{
		if(bActive)
		{
			m_Tuto_EffectGuide_Obj.transform.localPosition = vectorPosition;
			transform.gameObject.SetActive(false);

			m_TutoPanel = transform.gameObject.AddComponent<UIPanel>();
			m_TutoPanel.depth = 110;
			
			transform.gameObject.SetActive(true);
		}
		else
		{
			if(m_TutoWidget != null)
				GameObject.Destroy(m_TutoWidget);

			GameObject.Destroy(m_TutoPanel);
		}
		
		
		SetActiveGameObject(m_Tuto_Effect_Obj, bActive);
		
	}

	public void SetTutoialGuideEffectButton(bool bActive, Vector3 vectorPosition, Transform transform = null)
	{
		if(bActive)
		{
			// The button moves only when it is shown; hiding it keeps its last position.
			m_Tuto_Effect_GuideButton.transform.localPosition = vectorPosition;
		}
		
		SetActiveGameObject(instance.m_Tuto_Effect_ObjButton, bActive);
		
	}
	

	#region SetActive체크하고 SetActive
	public void SetActiveGameObject(GameObject Obj, bool bActive)
	{
		// Calls SetActive only when the state would change.
		if (Obj.activeSelf != bActive)
		{
			Obj.SetActive (bActive);
		}
	}
	#endregion
	
	#endregion


	#region 튜토리얼 완전 초기화.
	public void SetAllTutoialComplete()
	{
		// Clears the talk, the run flag and the time-scale pause, resumes the game and the
		// network, then pauses the game again, so it ends paused.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
		instance.m_TutorialFlag_Proc = false;
		m_tutorial_1.SetPauseTimeScale(false);

		instance.SetInGameProc_Pause(false);
		InGameManager.instance.NetworkPause(false);
		instance.SetInGameProc_Pause(true);
	}
	#endregion
	

	#region SetMyTuorial

	// Server 에서 튜토리얼 내용을 읽는, 만들어지는 function
	public void SetMyTutorialByServer(long tutorialFloor, long tutorialStep, bool tutorialIsComplete)
	{
		// These are explicit long-to-int and long-to-enum casts, so in the default unchecked
		// context out-of-range values wrap instead of throwing.
		m_TutorialFloor 		=  	(eTUTORIAL_FLOOR)tutorialFloor;
		m_TutoriaStep			=	(int)tutorialStep;
		m_CompleteTutoria		=	tutorialIsComplete;
	}
		
	public void SetSkipMyTutorial(bool isSkip)
	{
		// A skip counts as completing the basic tutorial, so its entry points return early
		// afterwards.
		m_CompleteTutoria = isSkip;
	}

	#endregion
	
	#endregion

}
