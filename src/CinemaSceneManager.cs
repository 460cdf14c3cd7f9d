/*
 * Loads the scene event table and builds cutscenes from Resources prefabs, or in raid mode from
 * objects already in the scene. Each builder binds empty actor tracks to the player or boss, adds
 * CinemaSceneEvent to the actors, registers a finish callback and returns the scene inactive.
 * Callers start scenes through CutScenePlay or BossDieSceneStart. Cameras of skill and boss-death
 * cutscenes are collected for the darkness setters. The finish callbacks restore time scale, the
 * navigation object and the player's motion. InitCinemaData must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using CinemaDirector;		
using System;
using ObteVex;

public class CinemaSceneManager : IxbeTra 
{

	/// <summary>
	/// Layers the darkness cameras keep drawing; passed to LayerMask.GetMask.
	/// </summary>
	public string[] layer = {"Character", "NPC", "Effect"};

	static CinemaSceneManager m_Instance;
	public static CinemaSceneManager instance
	{
		get
		{
			// The object cast catches a true null. The Unity comparison also catches a destroyed
			// component while MainManager exists, so a new instance is made and initialized.
			if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
				if (MainManager.instance != null)
				{
					// With MainManager present the manager lives as a component on its own
					// GameObject; otherwise it is a plain object.
					m_Instance = CreateManager(typeof(CinemaSceneManager).Name).AddComponent<CinemaSceneManager>();
				}
				else
				{
					m_Instance = new CinemaSceneManager();
				}
				
				m_Instance.Initialize();
			}
			
			return m_Instance;
		}
	}

	/// <summary>
	/// Scene event records keyed by StageIndex; null until InitCinemaData runs.
	/// </summary>
	public Dictionary<int, SceneEventData> m_SceneEventIdxDic;
	public Cutscene m_CutSkillCutScene { get; set; }	// PlayerSkill
	public float m_Cutscene_SpeedTime = 1f;

	/// <summary>
	/// Darknesss 상황에서 사용되는 카메라
	/// </summary>
	List<Camera> m_CamEffDarks = null;
	public bool m_bSkillCutScenePlaying = false;

	/// <summary>
	/// Boss Die 상황에서 사용되는 카메라
	/// </summary>
	List<Camera> m_CamBossDieDarks = null;
	public bool m_bBossCutScenePlaying = false;
    //보스 컷씬 진행시간
    public float StartTime;     
    public float second;

	public CinemaDirector.Cutscene m_CutScene { get; set; }

    public float m_Cutscene_Duration;

	public override void Process()
	{
		base.Process();
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	#region SceneData
	public bool IsExist(int index) 
	{
		if (m_SceneEventIdxDic.ContainsKey(index) == true)
		{
			return true;
		}

		return false;
	}

	private string GetScenePath(int index)
	{
		if (m_SceneEventIdxDic.ContainsKey(index) == true)
		{
			// Resources path under Cinema, named by the record's SceneCamera.
			return "Cinema/" + m_SceneEventIdxDic[index].SceneCamera;
		}

		return null;
	}

    private GameObject GetSceneObject(int index)
    {
        if (m_SceneEventIdxDic.ContainsKey(index) == true)
        {
            // Finds an already placed scene object by the same name; raid mode uses this instead
            // of loading a prefab.
            return GameObject.Find(m_SceneEventIdxDic[index].SceneCamera);
        }

        return null;
    }

    private Cutscene GetCutScene(GameObject csObj)
    {
        if (csObj == null)
        {
            return null;
        }

        return csObj.GetComponent<Cutscene>();
    }

	public List<int> GetCinemaEffectIndexes(int index)
	{
		if (m_SceneEventIdxDic.ContainsKey(index) == true)
		{
			return m_SceneEventIdxDic[index].Effect_Idx;
		}

		return null;
	}


	#endregion

	#region InitData
	/// <summary>
	/// Must run before any lookup or cutscene builder, because it creates the dictionary and both
	/// camera lists. A repeated StageIndex makes Dictionary.Add throw.
	/// </summary>
	public  void InitCinemaData()
	{
		CExcelData_SCENE_EVENT.instance.Create();
		CExcelData_SCENE_EVENT.instance.MEMORYTEXT_Create();

		m_CamEffDarks = new List<Camera>();
		m_CamBossDieDarks = new List<Camera>();
		m_SceneEventIdxDic = new Dictionary<int, SceneEventData>();
		for (int i = 0; i < CExcelData_SCENE_EVENT.instance.SCENE_EVENTBASE_nRecordCount; ++i)
		{
			SceneEventData sceneEvt = new SceneEventData(i);
			m_SceneEventIdxDic.Add(sceneEvt.StageIndex, sceneEvt);
		}
		m_bSkillCutScenePlaying = false;
	}
	#endregion

	#region SetData

	public void SetCutSceneTransform(Cutscene scene, Transform obj)
	{
		scene.transform.position = obj.position;
		scene.transform.rotation = obj.rotation;
	}
	
	// 자식 오브젝트들 옮겨진 데이터를 초기화한다.
	public void SetCutSceneObjectTransformZero(GameObject obj)
	{
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Makes each collected skill-cutscene camera clear to black and draw only the layers in layer.
	/// </summary>
	public void SetCameraEffDarkness()
	{
		for (int i = 0; i < m_CamEffDarks.Count; ++i)
		{
			m_CamEffDarks[i].clearFlags = CameraClearFlags.Color;
			m_CamEffDarks[i].backgroundColor = Color.black;
			m_CamEffDarks[i].cullingMask = LayerMask.GetMask(layer);
		}
	}

	public void SetCameraBossDieDarkness()
	{
		for (int i = 0; i < m_CamBossDieDarks.Count; ++i)
		{
			m_CamBossDieDarks[i].clearFlags = CameraClearFlags.Color;
			m_CamBossDieDarks[i].backgroundColor = Color.black;
			m_CamBossDieDarks[i].cullingMask = LayerMask.GetMask(layer);
		}
	}

	#endregion
	
	#region GetData

	/// <summary>
	/// Returns an inactive cutscene, or null when the stage has no record or the object has no
	/// Cutscene. csEvt stays null when no trigger has START_SCENE_EVENT with ActionKind 1.
	/// </summary>
	public Cutscene GetBossCutscene(int nStageIndex, List<EventTriggerData> evtTriggerDatas)
	{
		if ( IsExist(nStageIndex) == true)
		{
			EventTriggerData csEvt = null;

			GameObject cutsceneObj = null;

			string path = GetScenePath(nStageIndex);

			m_bBossCutScenePlaying = false;

			for (int i = 0; i < evtTriggerDatas.Count; ++i)
			{
				if (evtTriggerDatas[i].ActionType == EventTriggerData.eACTION_TYPE.START_SCENE_EVENT
				    && evtTriggerDatas[i].ActionKind == 1)
				{// 시네마CC 시작임.
					csEvt = evtTriggerDatas[i];
					break;
				}
			}

            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
            {       // 공성전일때
                cutsceneObj = GetSceneObject(nStageIndex);
            }
            else
            {       // 공성전 아닐때 (필드)
			    cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
            }
			Cutscene scene = GetCutScene(cutsceneObj);
			
			if (scene != null)
			{
				scene.CutsceneFinished += new CutsceneHandler(this.FinishCutsceneCallback);

				ActorTrackGroup[] groups = scene.GetComponentsInChildren<ActorTrackGroup>();
				for (int i = 0; i < groups.Length; ++i)
				{
					if (groups[i].Actor == null)
					{
						// Unbound actor tracks are bound to the current boss.
						groups[i].Actor = NpcManager.instance.NpcBoss.transform;
					}
					
					if (groups[i].Actor.GetComponent<CinemaSceneEvent>() == null)
					{
						// The trigger is handed to InGameManager only when a CinemaSceneEvent is
						// newly added to an actor.
						InGameManager.instance.bossEvtTriggerData = csEvt;
						groups[i].Actor.gameObject.AddComponent<CinemaSceneEvent>();
					}
				}
				
				scene.gameObject.SetActive(false);
				
				return scene;
			}


		}
		return null;
	}

	/// <summary>
	/// Picks the prefab by job; any other job loads nothing and null is returned. Empty actor
	/// tracks take the player object when it exists.
	/// </summary>
	public Cutscene GetStartCutscene(PlayerInfo playerInfo)
	{
		GameObject cutsceneObj = null;
		
		if( playerInfo.jobType == eCharacter.eWarrior )
		{
			cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load("Cinema/Start_Scene")) as GameObject;
		}
		else if( playerInfo.jobType == eCharacter.eWizard )
		{
			cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load("Cinema/Start_M_Scene")) as GameObject;
		}

		Cutscene scene = GetCutScene(cutsceneObj);
		
		if (scene != null)
		{
			ActorTrackGroup[] groups = scene.GetComponentsInChildren<ActorTrackGroup>();

			for (int i = 0; i < groups.Length; ++i)
			{
				if (groups[i].Actor == null && playerInfo.playerObj != null)
				{
					groups[i].Actor = playerInfo.playerObj.transform;
				}
				
				if (groups[i].Actor != null && groups[i].Actor.GetComponent<CinemaSceneEvent>() == null)
				{
					groups[i].Actor.gameObject.AddComponent<CinemaSceneEvent>();
				}
			}

			// When it ends, this scene runs the same reset as the other cutscenes through
			// FinishBossCutSceneCallback.
			scene.CutsceneFinished += new CutsceneHandler(this.FinishBossCutSceneCallback);
			scene.gameObject.SetActive(false);
			
			return scene;
		}
		
		
		return null;
	}

	public Cutscene GetVictoryCutscene(PlayerInfo playerInfo)
	{
		GameObject cutsceneObj = null;

		if( playerInfo.jobType == eCharacter.eWarrior )
		{
			cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load("Cinema/Victory_01")) as GameObject;
		}
		else if( playerInfo.jobType == eCharacter.eWizard )
		{
			cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load("Cinema/Victory_M_01")) as GameObject;
		}
		
		Cutscene scene = GetCutScene(cutsceneObj);
		
		if (scene != null)
		{
			ActorTrackGroup[] groups = scene.GetComponentsInChildren<ActorTrackGroup>();

			for (int i = 0; i < groups.Length; ++i)
			{
				if (groups[i].Actor == null && playerInfo.playerObj != null)
				{
					groups[i].Actor = playerInfo.playerObj.transform;
				}
					
				if (groups[i].Actor != null && groups[i].Actor.GetComponent<CinemaSceneEvent>() == null)
				{
					groups[i].Actor.gameObject.AddComponent<CinemaSceneEvent>();
				}
			}

			// No finish callback is registered for the victory cutscene.
			scene.gameObject.SetActive(false);
			
			return scene;
		}
		
		return null;		
	}

	public Cutscene GetBossDieCutscene()
	{
        if (NpcManager.instance.NpcBoss == null)
        {
            return null;
        }

		GameObject cutsceneObj = null;
		NpcAI monster = null;
		// Default prefab. Npc_Size 4 to 6 selects _B and 7 selects _R, so a size 5 boss loads
		// Boss_Die_01_B.
		string path = "Cinema/Boss_Die_01_M";
        monster = (NpcAI)NpcManager.instance.NpcBoss.m_CharAi;
		if (monster != null)
		{
			if (monster.GetNpcProp().Npc_Size >= 4
			    && monster.GetNpcProp().Npc_Size < 7)
			{  // 4(보스) ~ 6(레어)
				path = "Cinema/Boss_Die_01_B";
			}
			else if (monster.GetNpcProp().Npc_Size == 7)
			{
				path = "Cinema/Boss_Die_01_R";
			}
		}
		cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
		
		if (cutsceneObj != null)
		{
			Cutscene scene = GetCutScene(cutsceneObj);
			
			if (scene != null)
			{
				// Every camera joins the darkness list, but only the first one found stays active.
				Camera[] cams  = cutsceneObj.GetComponentsInChildren<Camera>();
				for (int i = 0; i < cams.Length; ++i)
				{
					if (cams[i] != null)
					{
						m_CamBossDieDarks.Add(cams[i]);
						
						if (i != 0)
						{
							cams[i].gameObject.SetActive(false);
						}
					}
				}
				
				scene.CutsceneFinished += new CutsceneHandler(this.FinishBossDieCutsceneCallback);
				
				ActorTrackGroup[] groups = scene.GetComponentsInChildren<ActorTrackGroup>();
				
				for (int i = 0; i < groups.Length; ++i)
				{
					if (groups[i].Actor != null && groups[i].Actor.GetComponent<CinemaSceneEvent>() == null)
					{
						groups[i].Actor.gameObject.AddComponent<CinemaSceneEvent>();
					}
				}
				
				scene.gameObject.SetActive(false);
				
				return scene;
			}
		}
		
		return null;
	}

    public Cutscene GetPlayerSkillCutScene(PlayerInfo pInfo, int cSceneIdx)
    {
        GameObject cutsceneObj = null;
        
		string path = GetScenePath(cSceneIdx);
		cutsceneObj = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
        
        if (cutsceneObj != null)
        {
            // Parenting the cutscene to the player and zeroing its local transform make it play at
            // the player's position and facing.
            cutsceneObj.transform.parent = pInfo.playerObj.transform;

			SetCutSceneObjectTransformZero(cutsceneObj);

            Cutscene scene = GetCutScene(cutsceneObj);
            
            if (scene != null)
            {
                Camera[] cams  = cutsceneObj.GetComponentsInChildren<Camera>();
                for (int i = 0; i < cams.Length; ++i)
                {
                    if (cams[i] != null)
                    {
                        m_CamEffDarks.Add(cams[i]);
                        
                        if (i != 0)
                        {
                            cams[i].gameObject.SetActive(false);
                        }
                    }
                }
                
                scene.CutsceneFinished += new CutsceneHandler(this.FinishSkillCutSceneCallBack);
                scene.gameObject.SetActive(false);
                
                return scene;
            }
        }
        
        return null;
    }
	#endregion

	#region CutSceneController

    public void BossDieSceneStart(Cutscene scene)
    {
        if (scene == null)
        {
            return;
        }

        // Places and turns the cutscene to match the boss before it plays; m_CutScene keeps this
        // scene.
        scene.transform.localPosition = NpcManager.instance.NpcBoss.transform.position;
        scene.transform.localEulerAngles = NpcManager.instance.NpcBoss.transform.eulerAngles;
        m_CutScene = scene;
        scene.gameObject.SetActive(true);
		scene.Play();
    }

	public void CutScenePlay(Cutscene scene)
	{
		if (scene == null)
		{
			return;
		}
		// This flag is set for any scene played here, and is cleared by
		// FinishSkillCutSceneCallBack or DestroyCutSceneCameras.
		m_bBossCutScenePlaying = true;
		scene.gameObject.SetActive(true);
		scene.Play();
	}

	public void CutSceneStop(Cutscene scene)
	{
		if (scene != null)
		{
			scene.Stop();
			scene.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Emptying both lists limits later darkness calls to cameras from cutscenes loaded afterward.
	/// </summary>
	public void DestroyCutSceneCameras()
	{
		m_bBossCutScenePlaying = false;
		if (m_CamEffDarks != null)
		{
			m_CamEffDarks.Clear();
		}
		
		if (m_CamBossDieDarks != null)
		{
			m_CamBossDieDarks.Clear();
		}
	}

	/// <summary>
	/// Shared end-of-cutscene reset: hides the scene, restores normal time scale and speed, shows
	/// the navigation object unless the last-attack effect is on, and resamples the player's
	/// animation.
	/// </summary>
	void InitCutSceneCallback(object sender)
	{
		StartTime = 0f;
		
		Cutscene scene = (Cutscene)sender;
		scene.gameObject.SetActive(false);
		
		if (Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
		}
		m_Cutscene_SpeedTime = 1f;

		if (!InGameManager.instance.m_bLastAttackEffect)
		{
			PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].naviObj.SetActive(true);
		}

		CharacterBase player = PlayerManager.instance.GetMyPlayerInfo().playerCharBase;
		player.ksAnimation.ReSample();
		
		// The player passes through WIN and ends in IDLE.
		player.SetChangeMotionState(MOTION_STATE.WIN);
		player.SetChangeMotionState(MOTION_STATE.IDLE);
	}

	/// <summary>
	/// Runs the same reset as InitCutSceneCallback without hiding a scene, for callers that have no
	/// sender.
	/// </summary>
	public void InitCutScene()
	{
		StartTime = 0f;
		if (Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
		}
		m_Cutscene_SpeedTime = 1f;

		if (!InGameManager.instance.m_bLastAttackEffect)
		{
			PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].naviObj.SetActive(true);
		}

		CharacterBase player = PlayerManager.instance.GetMyPlayerInfo().playerCharBase;
		player.ksAnimation.ReSample();
		
		player.SetChangeMotionState(MOTION_STATE.WIN);
		player.SetChangeMotionState(MOTION_STATE.IDLE);
	}
	
	#endregion

	#region CutSceneCallback

	public void FinishCutsceneCallback(object sender, CutsceneEventArgs e)
	{
		InitCutSceneCallback(sender);

		// After the reset, InGameManager is told the scene event has ended.
		InGameManager.instance.SetEndSceneEvent();
	}

    // PlayerSkill
    public void FinishSkillCutSceneCallBack(object sender, CutsceneEventArgs cea)
    {
        Cutscene scene = (Cutscene)sender;
        m_bBossCutScenePlaying = false;
        scene.gameObject.SetActive(false);
    }

	public void FinishBossCutSceneCallback(object sender, CutsceneEventArgs e)
	{
		InitCutSceneCallback(sender);
	}

	public void FinishBossDieCutsceneCallback(object sender, CutsceneEventArgs e)
	{
		InitCutSceneCallback(sender);
	}

	#endregion
}
