/*
 * Attaches a guide object, loaded from a UI prefab, to a character and works out which enemy the
 * character should head for and where its goal is. While the guide is active, LateUpdate runs the
 * target search and then takes its goal from the current spawn waypoint, or from the boss position
 * when the boss button flag is set. Outside non-sync PVP the search picks the nearest live hostile
 * spawned NPC by squared distance. In non-sync PVP it compares the opponent player with the
 * nearest live summoned pet. Awake must run first because it caches the character transform and
 * CharacterBase that every search reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Navigation : MonoBehaviour
{
	/// <summary>
	/// Last chosen target. It is written only when a search finds a candidate, so it keeps its old
	/// value on frames where nothing is found.
	/// </summary>
	public CharacterBase	    m_target;
	/// <summary>
	/// Guide instance created in Awake and parented to this character; DestroyNavigation sets it to
	/// null.
	/// </summary>
	public Transform            m_trNavigtion;
	private Transform           m_trCharacter;
	private CharacterBase       m_CharacterBase;
	/// <summary>
	/// Found by child name inside the prefab. If the child is missing, reading gameObject on the
	/// null result throws in Awake.
	/// </summary>
	public GameObject			m_FxNaviCircle;
	/// <summary>
	/// Stays Vector3.zero until LateUpdate finds a waypoint or the boss flag is set, then keeps the
	/// last value it was given.
	/// </summary>
	public Vector3 m_trNavigationGoal = Vector3.zero;

	public void SetActiveOn()
	{
		m_trNavigtion.gameObject.SetActive(true);
	}
	
	public void SetActiveOff()
	{
		m_trNavigtion.gameObject.SetActive(false);
	}


	void Awake()
	{
		// The prefab loaded from Resources is instantiated and cast. If the load fails, the cast
		// yields null and the transform access throws.
		m_trNavigtion = (Instantiate(Resources.Load("UI/Prefabs/UI_Navigation")) as GameObject).transform;

		m_FxNaviCircle = m_trNavigtion.FindChild("FX_PC_NAVI_CIRCLE").gameObject;
		
		m_trNavigtion.parent = this.transform;

		m_trNavigtion.localPosition = new Vector3(0.0F, 0.0F, 0.0F);

		// Scales the guide uniformly by 0.01, so a feature 100 units wide in the prefab appears 1
		// unit wide.
		m_trNavigtion.localScale = Vector3.one * 0.01f;

		// Every distance check in this class measures from this transform.
		m_trCharacter = this.transform;

		m_CharacterBase = m_trCharacter.GetComponent<CharacterBase>();

	}
	
	void OnDestroy()
	{
		m_target = null;
		m_trNavigtion = null;
		m_trCharacter = null;
		m_CharacterBase = null;
	}
	
	void LateUpdate()
	{
		// Both checks are needed: DestroyNavigation nulls the reference, and SetActiveOff hides
		// the object.
		if (m_trNavigtion != null && m_trNavigtion.gameObject.activeSelf)
		{			
			// In non-sync PVP the search stops once the 4v4 finish flag is set. Other modes search
			// every frame.
			if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
			{
				if (InGameManager.instance.m_bFinish4v4Pvp == false)
				{
					GetTarget();
				}
			}
			else
			{
				GetTarget();
			}
			
			if (EventTriggerManager.instance.m_bPressButtonBoss == false)
			{
				// The key check means a missing waypoint index keeps the previous goal instead of
				// throwing.
				if (SpawnDataManager.instance.m_WayPointsDic.ContainsKey(SpawnDataManager.instance.m_WayPointIdx) == true)
				{
					m_trNavigationGoal = SpawnDataManager.instance.m_WayPointsDic[SpawnDataManager.instance.m_WayPointIdx];
				}
			}
			else
			{
				// Reads NpcBoss with no null check, so this branch needs a boss to exist while the
				// button flag is set.
				m_trNavigationGoal = NpcManager.instance.NpcBoss.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Only clears references and does not destroy the guide object. Afterwards LateUpdate skips
	/// all work because m_trNavigtion is null.
	/// </summary>
	public void DestroyNavigation()
	{
		if (m_target != null)
		{
			m_target = null;
		}
		
		if (m_trNavigtion != null)
		{
			m_trNavigtion = null;
		}
		
		if (m_trCharacter != null)
		{
			m_trCharacter = null;
		}
	}
	
	/** 
	 * 처치 우선 대상 찾기 
	 * 1. 자기 자신이 공격 대상
	 * */
	private Vector3 GetTarget()
	{
		List<CharacterBase> targets = NpcManager.instance.GetNpcTargetsBySpwaned();
		
		Transform trTarget = null;
		Vector3 vtNeedVec = Vector3.zero;
		float fNeedDot = 0.0F;
		
		//하이어라키 몬스터
		if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eNONSYNC_PVP && targets != null)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				// A candidate must be enabled, alive, not in the die motion, active, neither a
				// zone wall nor a destroyable object, and flagged hostile.
				if (targets[i].enabled && targets[i].m_CharState == CHAR_STATE.ALIVE && targets[i].m_MotionState != MOTION_STATE.eMOTION_DIE
					&& targets[i].gameObject.activeSelf == true
					&& targets[i].m_CharAi.GetNpcProp().Npc_Type != eNPC_TYPE.eZONEWALL_OBJ
					&& targets[i].m_CharAi.GetNpcProp().Npc_Type != eNPC_TYPE.eDESTROYABLE_OBJ
					&& targets[i].m_CharAi.GetNpcProp().Identity_Fnd == eTargetState.eHOSTILE)
				{					
					// 몬스터(공격형)인 경우
					if (trTarget == null)
					{
						//처음 찾는 대상
						trTarget = targets[i].transform;
						m_target = targets[i];
						// Squared distance keeps the same ordering as true distance without a
						// square root. For example, distances 3 and 4 compare as 9 and 16.
						fNeedDot = Vector3.SqrMagnitude(m_trCharacter.position - trTarget.position);
					}
					else
					{
						//나와 각 목표와의 거리계산을 하러 거리 비교
						Transform targetOne = targets[i].transform;
						float fTargetDot = Vector3.SqrMagnitude(m_trCharacter.position - targetOne.position);
						
						// Strict comparison means that on a tie the earlier entry in the list
						// stays the target.
						if (fNeedDot > fTargetDot)
						{
							//현재 체크된 적중에
							//더 가까운 적 찾기
							trTarget = targetOne;
							m_target = targets[i];
							fNeedDot = fTargetDot;
						}
					}
				}
			}
		}
		
		//적이 없는 경우
		if (trTarget == null)
		{
			CharacterBase characterBase = null;
			
			//PVP전체
			if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
			{
				// While everything is paused no fallback target is chosen, and the method returns
				// Vector3.zero.
				if (InGameManager.instance.m_bPauseAll == false)
				{
					//Navi를 PVP 캐릭와 같이 생성하고,
					// 10초 전?? 로딩 컴플릿 시키게 하면
					// 바로 느셔져 버림..!!@
					if (InGameManager.instance.m_bNonPvpLoadComplete == false)
					{
						return Vector3.zero;
					}
					
					// A non-null result has already been written to m_target by
					// GetNonSyncPVPLastTarget.
					characterBase = GetNonSyncPVPLastTarget();
					if (characterBase != null)
					{
						trTarget = characterBase.transform;
					}
				}
			}
			else
			{
				// With 0, GetTargetTransform returns null at once. So when no hostile NPC exists
				// outside non-sync PVP, the result is Vector3.zero.
				characterBase = GetTargetTransform(0);
				if (characterBase != null)
				{
					trTarget = characterBase.transform;
				}
			}

			if (trTarget != null)
			{
				vtNeedVec = trTarget.position;
			}
		}
		else
		{
			//Target 데드로 체크시키기
			if (m_target.m_CharAi != null && m_CharacterBase.m_CharState == CHAR_STATE.ALIVE && m_CharacterBase.m_CharAi.GetCollisionDetection() == false)
			{
				NpcInfo.NpcProp pNpcProp = m_target.m_CharAi.GetNpcProp();

				float petSactter = m_CharacterBase.GetRadius() + m_target.GetRadius() - 0.05F;

				if ( pNpcProp != null && pNpcProp.Npc_Size >= 3)
				{
					if (pNpcProp.Npc_Type == eNPC_TYPE.eMONSTER || pNpcProp.Npc_Type == eNPC_TYPE.eNPC)
					{
						if (fNeedDot < petSactter * petSactter)
						{
							m_CharacterBase.SetCollisionDetection(true);
						}
					}
				}
			}

			vtNeedVec = trTarget.position;	
		}
		
		
		return vtNeedVec;
	}

	/** 
	 * 게임 모드 타입별 플레이어 캐릭 타겟 찾기 
	 * */
	private CharacterBase GetTargetTransform(int gameMode)
	{
		float fNeedDot = 0.0f;
		CharacterBase trTarget = null;
		
		if (gameMode == 0)
		{
			return null;
		}
		
		// 대적할 플레이어 캐릭
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[(int)eSYNC_USERTYPE.eOPPONENT];
		
		// Only this one slot is examined, so any result is simply that opponent.
		if (info.playerObj != null &&
			info.playerObj.activeSelf == true &&
			info.Team != PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].Team &&
			info.playerCharBase.chrState == CHAR_STATE.ALIVE &&
		    info.playerCharBase.m_IngameObjectID != PlayerManager.instance.m_PlayerInfo[(int)eSYNC_USERTYPE.eMINE].playerCharBase.m_IngameObjectID)
		{
			if (trTarget == null)
			{
				trTarget = PlayerManager.instance.m_PlayerInfo[(int)eSYNC_USERTYPE.eOPPONENT].playerCharBase;
				
				if (gameMode == 0)
				{
					m_target = PlayerManager.instance.m_PlayerInfo[(int)eSYNC_USERTYPE.eOPPONENT].playerCharBase;
				}
				
				fNeedDot = Vector3.SqrMagnitude(m_trCharacter.position - trTarget.transform.position);
				
			}
			else
			{
				CharacterBase targetOne = PlayerManager.instance.m_PlayerInfo[(int)eSYNC_USERTYPE.eOPPONENT].playerCharBase;
				Vector3 vtRand = m_trCharacter.position - targetOne.transform.position;
				float fTargetDot = Vector3.SqrMagnitude(vtRand);
				if (fNeedDot > fTargetDot)
				{
					trTarget = targetOne;
					
					if (gameMode == 0)
					{
						m_target = PlayerManager.instance.m_PlayerInfo[(int)eSYNC_USERTYPE.eOPPONENT].playerCharBase;
					}
					
					fNeedDot = fTargetDot;
				}
			}
		}
		
		return trTarget;
	}
	
	
	/* 
	 * NonSync_PVP에서 가까왼 적을 그대로 타겟으로 전환하면
	 * PVP 끝날때까지 다른적 처치하는게 조금 번거로움
	 * 
	 * 그래서 처치되면 THELAST TARGET으로 교체해 버리는 개념을 만듬.
	 * */
	private CharacterBase GetNonSyncPVPLastTarget()
	{
		float fNeedDot = 0.0f;
		CharacterBase trTarget = null;
		CharacterBase trTargetOne = null;
		CharacterBase DiffTeamPlayer = null;
		
		List<CharacterBase> targetTran = new List<CharacterBase>();
		
		//4vs4
		DiffTeamPlayer = GetTargetTransform(1);
		// Added even when null. The null check in the loop handles it, and the pet is added only
		// when found, so later entries are never null.
		targetTran.Add(DiffTeamPlayer);
		trTargetOne = GetPvpPetTargerTransform();
		if (trTargetOne != null)
		{
			targetTran.Add(trTargetOne);
		}
		
		
		for (int i = 0; i < targetTran.Count; i++)
		{
			if (trTarget == null)
			{
				if (targetTran[i] == null)
				{
					continue;
				}
				
				trTarget = targetTran[i];
				m_target = targetTran[i];

				//처음 찾는 대상
				fNeedDot = Vector3.SqrMagnitude(m_trCharacter.position - trTarget.transform.position);
			}
			else
			{
				//나와 각 목표와의 거리계산을 하러 거리 비교
				CharacterBase targetOne = targetTran[i];
				
				float fTargetDot = Vector3.SqrMagnitude(m_trCharacter.position - targetOne.transform.position);
				
				if (fNeedDot > fTargetDot)
				{
					//현재 체크된 적중에
					//더 가까운 적 찾기
					trTarget = targetOne;
					m_target = targetTran[i];
					fNeedDot = fTargetDot;
				}
			}
		}
		
		return trTarget;
	}
	
	/** Ver.3.0 MultiMode 신규기능
	 * NonSync_PVP전체 컨텐츠에서 소환 펫을 배치
	 * 대적?상대의 소환펫 타겟찾기
	 * */
	private CharacterBase GetPvpPetTargerTransform()
	{
		CharacterBase trTarget = null;
		float fNeedDot = 0.0f;
		
		if (NpcManager.instance.m_bPutPvpPet == true)
		{
			for (int i = 0; i < RaidManager.instance.m_NonSyncPvpPlayerPets.Count; i++)
			{
				if (RaidManager.instance.m_NonSyncPvpPlayerPets[i].summonCBase != null 
				    && RaidManager.instance.m_NonSyncPvpPlayerPets[i].summonCBase.m_CharState == CHAR_STATE.ALIVE)
				{
					if (trTarget == null)
					{
						//처음 찾는 대상
						trTarget = RaidManager.instance.m_NonSyncPvpPlayerPets[i].summonCBase;
						fNeedDot = Vector3.SqrMagnitude(m_trCharacter.position - trTarget.transform.position);
					}
					else
					{
						//나와 각 목표와의 거리계산을 하러 거리 비교
						CharacterBase targetOne = RaidManager.instance.m_NonSyncPvpPlayerPets[i].summonCBase;
						
						float fTargetDot = Vector3.SqrMagnitude(m_trCharacter.position - targetOne.transform.position);
						
						if (fNeedDot > fTargetDot)
						{
							//현재 체크된 적중에
							//더 가까운 적 찾기
							trTarget = targetOne;
							fNeedDot = fTargetDot;
						}
					}
				}
			}
		}
		
		return trTarget;
	}

	
	void Start()
	{
		Vector3 vCharBasePosition = m_trCharacter.position;

		//보스 죽으면 취소..
		if (NpcManager.instance.NpcBoss != null && NpcManager.instance.NpcBoss.m_CharState == CHAR_STATE.ALIVE)
		{
			vCharBasePosition = NpcManager.instance.NpcBoss.gameObject.transform.position;
		}
	}
}
