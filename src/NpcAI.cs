/*
 * Drives one NPC's combat and idle behaviour as a per-frame state machine over eNpcState. Update
 * ticks the cooldowns. On the offline or host side it then runs time-trigger and pattern AI before
 * the basic state handlers; other clients only run the death sequence. The Set*State methods take
 * pooled NpcAction objects, hand them to m_ActionController, and advance m_npcState only when the
 * controller accepts them. The matching Proc_* handlers poll the controller for the end of an
 * action and pick the next state. Aggro is a list of (GameObject, points) pairs kept in descending
 * order, which can retarget at once or after a delay. Death swaps renderers to dissolve materials,
 * then deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Pathfinding;

/// <summary>
/// NPC specialisation of AI. SetCharacter_Npc (or SetCharacter_NpcAI alone) must run before Update
/// can act, because it fills m_NpcProp and the NavMesh agent that most methods dereference.
/// </summary>
public class NpcAI : AI
{
	/// <summary>
	/// Orders aggro pairs by points, highest first, so index 0 of m_uAggroData is the top-aggro
	/// source after a Sort. Equal values compare as 0, and List.Sort is not stable, so tied sources
	/// may swap places on each sort.
	/// </summary>
	static public int AggroMemeberComparer(KeyValuePair<GameObject, uint> x, KeyValuePair<GameObject, uint> y)
	{
		if (x.Value > y.Value)
		{
			return -1;
		}
		else if (x.Value < y.Value)
		{
			return 1;
		}

		return 0;
	}
	/// <summary>
	/// Behaviour states. UpdateBasicAction dispatches on them, and SetNpcState maps most of them to
	/// a movement type.
	/// </summary>
	public enum eNpcState : byte
	{
		ePEACE,
		eGUARD,
		eGUARD_TRACE,
		eGUARD_MOVING,
		eATTACK_READY,
		eATTACK_READY_TRACE,
		eATTACK_READY_COMPLETE,
		eATTACK,
		eBEATTACKED,
		eMOVE,
		eDIE,
		eSKILL,
		eSPWAN,
		eSPWAN_STANDBY,
		eNONE,
	};

	/// <summary>
	/// Timing and flags for the death sequence that Proc_DieState reads each frame. Because this is
	/// a struct held in a field, Init and the flag writes change the field in place.
	/// </summary>
	public struct DieVar
	{
		public bool m_bGowayWait;
		public float m_GowayWaitTime;

		public bool m_bGowayStart;
		public bool m_bStandingDeath;
		public float m_fGowayTime;
		public float m_fGowayTime_Dissolve;

		/// <summary>
		/// Stamps the current time as the start of the post-death wait that Proc_DieState measures
		/// against DIE_DELAY_TIME, and sets the dissolve span to 1.5 seconds.
		/// </summary>
		public void Init()
		{
			m_bGowayWait = false;
			m_GowayWaitTime = Time.time;

			m_bGowayStart = false;
			m_bStandingDeath = false;
			m_fGowayTime = 0.0f;
			m_fGowayTime_Dissolve = 1.5f;
		}
	};

	/// <summary>
	/// Seconds between the wait start and the fade-out. SetDieState overwrites it with 2.0 for
	/// eNONE-class NPCs and 1.0 for the other classes.
	/// </summary>
	public float DIE_DELAY_TIME = 3.5f;

	// NPC의 물리적 상태
	eNpcState m_npcState = eNpcState.eSPWAN;

	// NPC의 Power가 명시된 정보.
	public NpcInfo.NpcProp m_NpcProp;

	// NPC의 Aggro 정보
	private List<KeyValuePair<GameObject, uint>> m_uAggroData = new List<KeyValuePair<GameObject, uint>>();
	/// <summary>
	/// Source that has overtaken the current target in aggro but is waiting out the
	/// AggroTargetChange delay. It is null when no switch is pending, and GatherAggro returns early
	/// while the winner equals it.
	/// </summary>
	private GameObject m_NextAggroChar;

	// 평화상태에서의 적 탐색 범위.
	private uint m_uiPeaceSearchRange = 1000;

	/// <summary>
	/// CharacterBase on the same GameObject. It holds the attack target, state, radius and damage
	/// data that almost every decision here reads.
	/// </summary>
	public CharacterBase m_CharBaseScr;
	/// <summary>
	/// Preferred target that Check_IsThereTargets tries before the nearest one.
	/// </summary>
	public CharacterBase m_EnemyBaseScr;

	string m_NpcModelDataRoute;
	string m_NpcModelDataName;

	Transform m_NpcObj;
	NavMeshAgent m_NavMeshAgent;
	NavMeshObstacle m_NavMeshObstacle;

	public bool m_bBattleStart;
	public bool m_bNpcNetworkController;
	public NpcActionController m_ActionController;
	public NpcAI_TimeTrigerController m_NpcAI_TimeTrigger;
	public NpcAI_PatternController m_NpcAI_Pattern;

	// npc 그룹구분
	int m_nNpcGroup;

	// 자유행동 반경
	int m_nFreeActivityRadius;
	/// <summary>
	/// Centre of free-roam patrols. Proc_PeaceState picks destinations within nFreeActivityRadius
	/// of this point.
	/// </summary>
	Vector3 m_v3SourcePosition;

	// 자유행동 타이머
	float m_fPatrolTimer = 0.0f;

	// AI최적화를 위한 타이머
	float m_fAIWaitTimer = 0.0f;

	// 옆으로 이동타이머 
	float m_fSideMoveTimer = 0.0f;

	// 가드 상태 보정이동 타이머
	float m_fGuardMoveTimer = 0.0f;

	//동적으로 행동 제어를 받았을경우
	bool m_bUsePatternAI;

	// 디졸브 effect material
	public List<Material> m_DeathMaterial;

	//처리하면 원본 건드리니까.
	//차라리 캐싱해두는게.
	public List<Material> m_DieMaterialProc;

	/// <summary>
	/// Remaining link-skill cooldown in seconds, counted down by CheckSkillCoolTime.
	/// Proc_GuardState adds it to m_fAIWaitTimer, and an attack starts only when the sum reaches
	/// zero.
	/// </summary>
	float m_LinkSkillCoolTime = 0.0f;


	//hit효과 변경 보간.
	public Color[] m_HColor;

	/// <summary>
	/// Per-death timing state. SetDieState re-initialises it, and Proc_DieState advances it.
	/// </summary>
	public DieVar m_DieVar;

	/// <summary>
	/// Noise and ramp textures, loaded only for eMONSTER NPCs in SetCharacter_Npc. They are bound
	/// to the dissolve materials when the fade begins.
	/// </summary>
	Texture2D m_DeathTexture;
	Texture2D m_DeathTexture2;

	public List<Renderer> m_PrefabRandererCom;

	public string NpcModelDataRoute
	{
		get { return m_NpcModelDataRoute; }
		set { m_NpcModelDataRoute = value; }
	}

	public string NpcModelDataName
	{
		get { return m_NpcModelDataName; }
		set { m_NpcModelDataName = value; }
	}

	public int nNpcGroup
	{
		get { return m_nNpcGroup; }
		set { m_nNpcGroup = value; }
	}

	public int nFreeActivityRadius
	{
		get { return m_nFreeActivityRadius; }
		set { m_nFreeActivityRadius = value; }
	}

	public Vector3 v3SourcePosition
	{
		get { return m_v3SourcePosition; }
		set { m_v3SourcePosition = value; }
	}
	
	/// <summary>
	/// Runs only on the first call of a battle. It raises the flag, alerts the NPC's group through
	/// NpcManager, and seeds aggro for the current target with First_Agro. The immediate flag makes
	/// GatherAggro sort the list at once instead of waiting. Calling again while m_bBattleStart is
	/// true does nothing, until BattleEnd or SetDieState clears it.
	/// </summary>
	public void BattleBegin()
	{
		if (m_bBattleStart == false)
		{
			m_bBattleStart = true;

			NpcManager.instance.AlarmGroup(m_CharBaseScr);

			if (null != m_CharBaseScr.attackTarget)
			{
				GatherAggro(m_CharBaseScr.attackTarget.gameObject, m_NpcProp.First_Agro, true);
			}
		}
	}

	public void BattleEnd()
	{
		// The flag ends up false after this method.
		m_bBattleStart = false;
	}
	
	/// <summary>
	/// Hands every list and reference to the base SafeClear/SafeRelease helpers on teardown.
	/// </summary>
	protected override void Destroy()
	{
		SafeClear( m_uAggroData );
		SafeClear( m_DeathMaterial );
		SafeClear( m_DieMaterialProc );
		SafeClear( m_PrefabRandererCom );

		SafeRelease( m_NpcProp );
		SafeRelease( m_NextAggroChar );

		SafeRelease( m_CharBaseScr );
		SafeRelease( m_EnemyBaseScr );

		SafeRelease( m_NpcObj );
		SafeRelease( m_NavMeshAgent );
		SafeRelease( m_NavMeshObstacle );

		SafeRelease( m_ActionController );
		SafeRelease( m_NpcAI_TimeTrigger );
		SafeRelease( m_NpcAI_Pattern );

		SafeRelease( m_HColor );
		SafeRelease( m_DieVar );

		SafeRelease( m_DeathTexture );
		SafeRelease( m_DeathTexture2 );
	}

	/// <summary>
	/// Builds the action controller in Awake so that it exists before Start and before
	/// SetCharacter_Npc queues the first actions.
	/// </summary>
	protected new void Awake()
	{
		m_ActionController = new NpcActionController( this );
		m_ActionController.Init();
	}

	// Use this for initialization
	protected new void Start()
	{
		// Caches CharacterBase and its model transform, which GetAvailableRange,
		// Check_IsThereTargets and Proc_DieState use as this NPC's position.
		m_CharBaseScr = GetComponent<CharacterBase>();

		m_NpcObj = m_CharBaseScr.m_MyObj;
		m_DieVar = new DieVar();
        m_DieMaterialProc = new List<Material>();
              
		// Builds one death material per prefab renderer. Only renderers using the rim shader named
		// in the string get a dissolve copy carrying over the diffuse texture, rim and emission
		// settings.
		if( m_DeathMaterial == null )
		{
			m_DeathMaterial = new List<Material>();

            for (int EachIndex = 0; EachIndex < m_CharBaseScr.m_preFabRenderer.Count; EachIndex++)
			{
				if (m_CharBaseScr.m_preFabRenderer[EachIndex].GetComponent<Renderer>().material.shader.name == "Britevik/CartoonRim")
				{
					Material TempSrcMat = m_CharBaseScr.m_preFabRenderer[ EachIndex ].GetComponent< Renderer >().material;
					Texture	 TempSrcTexture	= m_CharBaseScr.m_preFabRenderer[ EachIndex ].material.GetTexture("_Diffuse");
					m_DeathMaterial.Add(new Material(Shader.Find("Britevik/CartoonRimDie")));
					m_DeathMaterial[EachIndex].SetFloat("_Dissolve", 0.0f);
					m_DeathMaterial[EachIndex].SetTexture("_Diffuse", TempSrcTexture);
					m_DeathMaterial[EachIndex].SetFloat("_Diffuse_power", TempSrcMat.GetFloat("_Diffuse_power"));
					m_DeathMaterial[EachIndex].SetColor("_RimColor", TempSrcMat.GetColor("_RimColor"));
					m_DeathMaterial[EachIndex].SetFloat("_Emission_Power", TempSrcMat.GetFloat("_Emission_Power"));
					m_DeathMaterial[EachIndex].SetFloat("_RimIn", TempSrcMat.GetFloat("_RimIn"));
					m_DeathMaterial[EachIndex].SetFloat("_RimPower", TempSrcMat.GetFloat("_RimPower"));
				}
				else
				{
					// A null keeps the list index-aligned with the renderer list, so Proc_DieState
					// can use index i for both and skip renderers without a dissolve material.
					m_DeathMaterial.Add(null);
				}
			}
		}

		// Spawns the NPC at full health whenever damage data exists.
		if(m_CharBaseScr.damageCalculationData != null)		
		{
			m_CharBaseScr.damageCalculationData.fCURRENT_HIT_POINT = m_CharBaseScr.damageCalculationData.fMAX_HIT_POINT;
		}
	}

    /// <summary>
    /// Runs base teardown, then empties and nulls the aggro list, death materials and AI
    /// controllers. After this, Update and the aggro methods dereference null members, so they must
    /// not run on this instance again.
    /// </summary>
    public override void End()
	{
		base.End();

		if (m_uAggroData != null)
			m_uAggroData.Clear();

		m_uAggroData = null;
		m_ActionController = null;
		m_NpcAI_TimeTrigger = null;
		m_NpcAI_Pattern = null;

		if (m_DeathMaterial != null)
		{
			m_DeathMaterial.Clear();
		}

		m_DeathMaterial = null;
	}

	/// <summary>
	/// Per-frame driver. It returns at once while the game freezes all movement or the state is
	/// eNONE, which is the state a fully faded corpse ends in.
	/// </summary>
	protected void Update()
	{
		if( InGameManager.instance.DontMoveEveryOne() == true || m_npcState == eNpcState.eNONE )
		{
			return;
		}

		// Cooldowns tick before any AI runs, so a timer that reaches zero this frame can already
		// allow an attack in Proc_GuardState.
		CheckSkillCoolTime();

		// Only the offline or host side makes decisions. Time triggers run before patterns so that
		// UpdatePatternAction can see any time-trigger action they queued and hold back.
		if( InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay )
		{
			if( m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eBATTLE && m_bBattleStart == true )
			{
				UpdateTimeTriggerAction();
				UpdatePatternAction();
			}

			UpdateBasicAction();
		}

		// 온라인 클라이언트는 사망 처리만 진행한다.
		if( InGameManager.instance.m_bOffLine == false && InGameManager.instance.m_bHostPlay == false && m_npcState == eNpcState.eDIE )
		{
			UpdateBasicAction();
		}

		// The controller advances queued actions every frame on every side, including online
		// clients, which only receive actions from elsewhere.
		m_ActionController.UpdateActions();
	}

	/// <summary>
	/// One-time setup from table data. It configures and ranks the NavMesh agent, turns object-type
	/// NPCs into static obstacles, adds a kinematic Rigidbody, assigns layers, preloads the death
	/// effect, then builds the AI controllers and enters eSPWAN through SetCharacter_NpcAI.
	/// </summary>
	public void SetCharacter_Npc(NpcInfo.NpcProp NpcProp,
								NpcInfo.NpcModelList NpcModelList,
								List<NpcAI_PatternInfo.Pattern_TableData> PatternDatas,
								List<NpcAI_TimeTrigerInfo.TimeTriger_TableData> TimeTrigerDatas)
	{
		m_CharBaseScr = gameObject.GetComponent<CharacterBase>();
		
		m_NavMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		if (m_NavMeshAgent != null)
		{
			m_NavMeshAgent.autoTraverseOffMeshLink = true;
			m_NavMeshAgent.autoBraking = false; // 이거 false가 아니면 코 때문에 이동 안함.
			m_NavMeshAgent.autoRepath = false; // 이거 false가 아니면 코 때문에 이동 안함.
			m_NavMeshAgent.acceleration = 1000.0f; // 예전 방식의 즉시 이동 process.
			m_NavMeshAgent.angularSpeed = 360.0f; // 네비게이션 상의 회전속도.(최대)
			m_NavMeshAgent.stoppingDistance = m_NavMeshAgent.radius * 0.1f;
			m_NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
			// Agent radius is measured in the object's local scale, so the world radius is divided
			// by the x scale. For example, a radius of 1 at scale 2 gives 0.5.
			m_NavMeshAgent.radius = m_CharBaseScr.GetRadius() / m_CharBaseScr.m_MyObj.transform.localScale.x;

			// In Unity a lower avoidancePriority wins, so bosses (40) push elites (45), which push
			// normal NPCs (49).
			switch (NpcProp.Npc_Class)
			{
				case eNPC_CLASS.eNORMAL:
					m_NavMeshAgent.avoidancePriority = 49;
					break;
				case eNPC_CLASS.eELITE:
					m_NavMeshAgent.avoidancePriority = 45;
					break;
				case eNPC_CLASS.eBOSS:
				case eNPC_CLASS.eNONE:
				case eNPC_CLASS.eRAIDBOSS:
					m_NavMeshAgent.avoidancePriority = 40;
					break;
			}

			// 사이즈 별로 우선순위 조정.
			switch( NpcProp.Npc_Size )
			{
				// Larger sizes lower the value further. For example, an elite of size 3 ends at 45
				// − 2 = 43. Sizes other than 0 to 3 keep the class value.
				case 0:
				case 1:
					m_NavMeshAgent.avoidancePriority += 0;
					break;
				case 2:
					m_NavMeshAgent.avoidancePriority -= 1;
					break;
				case 3:
					m_NavMeshAgent.avoidancePriority -= 2;
					break;
			}
			// 오브젝트형이면 장애물로 대체.(최적화를 위해서)
			if( NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eOBJECT )
			{
				// Object-type NPCs do not walk. The agent is switched off and the body snapped to
				// the NavMesh height found within 10 units. An obstacle sized from the agent is
				// added only if none exists, so other agents route around it.
				m_NavMeshAgent.updatePosition = false;
				m_NavMeshAgent.avoidancePriority = 1;
				m_NavMeshAgent.enabled = false;

				NavMeshHit hit;
				SampleNavMesh( out hit );
				if( hit.hit )
				{
					m_CharBaseScr.m_MyObj.position = new Vector3( m_CharBaseScr.m_MyObj.position.x, hit.position.y, m_CharBaseScr.m_MyObj.position.z );
				}

				// NavMeshObstacle Component 추가
				NavMeshObstacle navMeshObstacle = GetComponent<NavMeshObstacle>();
				if( navMeshObstacle == null )
				{
					navMeshObstacle = gameObject.AddComponent<NavMeshObstacle>();
					navMeshObstacle.height = m_NavMeshAgent.height;
					navMeshObstacle.radius = m_NavMeshAgent.radius;
				}
			}

			if( NpcProp.Npc_Type == eNPC_TYPE.eMONSTER )
			{
				// Noise and ramp textures are loaded only for monsters. Other types never get
				// them, so their dissolve materials bind whatever these fields hold.
				m_PrefabRandererCom	= new List< Renderer >();

                // Shared Texture 보간
                m_DeathTexture = ObteVex.KSResource.AssetBundleInstantiate<Texture2D>("Effect/Texture/512noise", true);
                m_DeathTexture2 = ObteVex.KSResource.AssetBundleInstantiate<Texture2D>("Effect/Texture/gradient_ramp", true);
			}
			// Saves the final priority, including the object override to 1, so
			// RollBackNavMeshavoidancePriority can restore it after a temporary
			// SetNavMeshavoidancePriority.
			m_OriginalNavMeshavoidancePriority = m_NavMeshAgent.avoidancePriority;
		}

		// A kinematic Rigidbody without gravity lets the body take part in physics contacts while
		// movement stays under the agent and script.
		Rigidbody rigidbody = m_CharBaseScr.GetComponent<Transform>().gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;

		Transform[] rootBones = m_CharBaseScr.GetComponent<Transform>().gameObject.GetComponentsInChildren<Transform>();

		int layerNum;
		// Every child transform gets the same layer: "NPC" for normal to boss classes and
		// "Default" for raid bosses. Raycasts in SetGuardMovingState filter on these layers.
		switch (NpcProp.Npc_Class)
		{
			case eNPC_CLASS.eNONE:
			case eNPC_CLASS.eNORMAL:
			case eNPC_CLASS.eELITE:
			case eNPC_CLASS.eBOSS:
				layerNum = LayerMask.NameToLayer("NPC");
				for (int i = 0; i < rootBones.Length; i++)
				{
					rootBones[i].gameObject.layer = layerNum;
				}
				break;
			case eNPC_CLASS.eRAIDBOSS:
				layerNum = LayerMask.NameToLayer("Default");
				for (int i = 0; i < rootBones.Length; i++)
				{
					rootBones[i].gameObject.layer = layerNum;
				}
				break;
		}

		m_NpcModelDataRoute = NpcModelList.Model_Data_route;
		m_NpcModelDataName = NpcModelList.Model_Prefabs_Name;

		// A non-zero Die_Effect_Idx is resolved through the skill effect table to an asset path.
		// The effect is instantiated under the FX_base bone at its origin and kept hidden.
		if( NpcProp.Die_Effect_Idx != 0 )
		{
			string	TempRoute = CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME( SkillDataManager.instance.m_EffectCodeDic[ NpcProp.Die_Effect_Idx ] );
			NpcProp.Die_EffectObj = ObteVex.KSResource.AssetBundleInstantiate<GameObject>("Effect/" + TempRoute, false);
			UtilManager.instance.ResetShader( NpcProp.Die_EffectObj );
			NpcProp.Die_EffectObj.transform.SetParent( m_CharBaseScr.GetCharEffectBone( "FX_base" ) );
			NpcProp.Die_EffectObj.transform.localPosition	= new Vector3( 0.0f, 0.0f, 0.0f );
			NpcProp.Die_EffectObj.SetActive(false);
		}

		m_NpcProp = NpcProp;
		// Remembers the table search range. Proc_PeaceState widens Search_Range to 1000 during
		// battle and restores it from this value when the battle ends.
		m_uiPeaceSearchRange = m_NpcProp.Search_Range;

		// The first linked skill is the starting attack, so link_SkillCode must hold at least one
		// entry.
		m_CharBaseScr.m_currSkillIndex = NpcProp.link_SkillCode[0];

		// Controllers are built only after m_NpcProp is assigned, since both receive this instance
		// and the spawn state follows.
		SetCharacter_NpcAI(PatternDatas, TimeTrigerDatas);
	}

	// AI만 set ..(for custom)
	public void SetCharacter_NpcAI(List<NpcAI_PatternInfo.Pattern_TableData> PatternDatas,
								List<NpcAI_TimeTrigerInfo.TimeTriger_TableData> TimeTrigerDatas)
	{
		// Missing table lists leave the matching controller null. UpdatePatternAction,
		// UpdateTimeTriggerAction and the Clear helpers all check for that.
		if (PatternDatas != null)
			m_NpcAI_Pattern = new NpcAI_PatternController(this, PatternDatas.ToArray(), null);

		if (TimeTrigerDatas != null)
			m_NpcAI_TimeTrigger = new NpcAI_TimeTrigerController(this, TimeTrigerDatas.ToArray());

		SetSpwanState();
	}

	// Auto 설정.
	public void SetNpcState( eNpcState state )
	{
		// The state is stored on every side, but only the offline or host side derives m_eMoveType
		// from it. SetNavMeshAgentSpeed uses that movement type to choose a walk, side-step or run
		// speed.
		m_npcState = state;

		// 온라인 클라이언트는 다른 Npc의 동작에 개입하지 않는다.//
		if (InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay)
		{
			// eSPWAN_STANDBY and eBEATTACKED keep the previous movement type. eMOVE runs only in
			// battle with a target and walks otherwise.
			switch (m_npcState)
			{
				case eNpcState.eSPWAN_STANDBY:
					break;
				case eNpcState.ePEACE:
				case eNpcState.eSPWAN:
					m_eMoveType = eMoveType.eWALK;
					break;
				case eNpcState.eGUARD:
				case eNpcState.eGUARD_MOVING:
					m_eMoveType = eMoveType.eSIDE;
					break;
				case eNpcState.eGUARD_TRACE:
				case eNpcState.eATTACK_READY:
				case eNpcState.eATTACK_READY_TRACE:
				case eNpcState.eATTACK_READY_COMPLETE:
				case eNpcState.eATTACK:
				case eNpcState.eSKILL:
					m_eMoveType = eMoveType.eRUN;
					break;
				case eNpcState.eMOVE:
					if (m_bBattleStart == true && m_CharBaseScr.attackTarget != null)
					{
						m_eMoveType = eMoveType.eRUN;
					}
					else
					{
						m_eMoveType = eMoveType.eWALK;
					}
					break;
				case eNpcState.eBEATTACKED:
					break;
				case eNpcState.eDIE:
					m_eMoveType = eMoveType.eNONE;
					break;
			}
		}
	}
	
	/// <summary>
	/// With a target, it delegates using the target's position. Without one, only a stop request
	/// acts: the agent is re-enabled first because path calls need an active agent, then its path
	/// is cleared.
	/// </summary>
	public override void SetNavMeshAgent( bool bTurnOn )
	{
		if( m_CharBaseScr.attackTarget != null )
		{
			SetNavMeshAgent( bTurnOn, m_CharBaseScr.attackTarget.transform.position );
		}
		else if( bTurnOn == false )
		{
			if( m_NavMeshAgent.enabled == false )
			{
				m_NavMeshAgent.enabled = true;
			}

			m_NavMeshAgent.ResetPath();
		}
	}

	// NavMesh 상에서 이동을 시키거나, 정지를 시키는 명령.
	public override void SetNavMeshAgent( bool bTurnOn, Vector3 DestPosition )
	{
		// The agent is always re-enabled first, so this overload also undoes
		// SetCollisionDetection(false) or SetNaveMeshEnabled(false).
		if (m_NavMeshAgent.enabled == false)
		{
			m_NavMeshAgent.enabled = true;
		}

		// Move
		if (bTurnOn == true)
		{
			// Speed is refreshed before every new destination, so a change of movement type or
			// buffs takes effect on the next move order.
			SetNavMeshAgentSpeed();
				
			m_NavMeshAgent.SetDestination( DestPosition );
		}
		// Stop
		else
		{
			m_NavMeshAgent.ResetPath();
		}
	}

	// 이동속도를 맞춰주는 함수.
	public override void SetNavMeshAgentSpeed()
	{
		// A zero walk or run speed in the table skips the update, which also avoids dividing by a
		// zero Run_Speed below.
		if( m_NpcProp.Walk_Speed == 0.0f || m_NpcProp.Run_Speed == 0.0f )
		{
			return;
		}

        switch (m_eMoveType)
        {
            case eMoveType.eWALK:
            case eMoveType.eSIDE:
				// Walk and side steps scale the character's move speed by the table's walk/run
				// ratio. For example, (5 + 1) × (2 / 4) = 3.
				m_NavMeshAgent.speed = (m_CharBaseScr.damageCalculationData.fMOVE_SPEED + m_CharBaseScr.damageCalculationData.fCOMBOMOVE_SPEED) * (m_NpcProp.Walk_Speed / m_NpcProp.Run_Speed);
                break;
            case eMoveType.eRUN:
                float totalMovespeedRatio = m_CharBaseScr.damageCalculationData.fTOTAL_MOVESPEED_RATIO + m_CharBaseScr.damageCalculationData.dSUMMONATTRIBUTE_RUN_SPEED_RATIO;
				// Running applies the summed percentage bonuses to the additive move speed. For
				// example, 6 × (1 + (20 + 5) × 0.01) = 7.5.
				m_NavMeshAgent.speed = m_CharBaseScr.damageCalculationData.fTOTAL_MOVESPEED_ADD * (1.0f + (totalMovespeedRatio * 0.01f));
                break;
        }

        // The correction offset is added last, after either formula.
        m_NavMeshAgent.speed += m_fCorrectionSpeed;
	}
	
	public override void SetNavMeshobstacleAvoidanceType( ObstacleAvoidanceType p_eType )
	{
		if (m_NavMeshAgent.obstacleAvoidanceType != p_eType)
		{
			m_NavMeshAgent.obstacleAvoidanceType = p_eType;
		}
	}

	public override void SetNavMeshavoidancePriority( int p_iPriority )
	{
		m_NavMeshAgent.avoidancePriority = p_iPriority;
	}

	public override void RollBackNavMeshavoidancePriority()
	{
		m_NavMeshAgent.avoidancePriority = m_OriginalNavMeshavoidancePriority;
	}

	public override void SampleNavMesh( out NavMeshHit hit )
	{
		// Finds the nearest NavMesh point within 10 units of the model under area mask 255. When
		// no point is found, hit.hit is false.
		NavMesh.SamplePosition( m_CharBaseScr.m_MyObj.transform.position, out hit, 10.0f, 255 );
	}

	public override bool RayCastNavMesh( Vector3 p_TargetPos, out NavMeshHit hit )
	{
		return m_NavMeshAgent.Raycast( p_TargetPos, out hit );
	}

	public override void GetNavMeshPath( Vector3 p_TargetPos, ref NavMeshPath p_Paths )
	{
	}

	public override Vector3 GetNavMeshAgentDest()
	{
		return m_NavMeshAgent.destination;
	}

	public override float GetNavMeshAgentSpeed()
	{
		return m_NavMeshAgent.speed;
	}

	public override void FreezeRotate( bool p_bOn )
	{
		m_NavMeshAgent.updateRotation = !p_bOn;
	}

	public override bool IsBattle()
	{
		return m_bBattleStart;
	}

	public override void NewSkillCoolTimeSetting( int nSkillId )
	{
	}

	// Spwan Type에 맞춰서 행동을 고치기 위해서
	public void SetSpwanState()
	{
		SetNpcState( eNpcState.eSPWAN );
	}

	public void SetSpwanStandByState()
	{
		SetNpcState( eNpcState.eSPWAN_STANDBY );
	}

	// 평화상태일 경우에만 적 탐색 가능.
	public void SetPeaceState()
	{
		SetNpcState( eNpcState.ePEACE );
	}

	// 경계상태.
	private void SetGuardState()
	{
		// 타겟과의 거리를 일단 설정된 DMin과 DMax 사이로 설정한다. 이후 가드 Trace 상태에서 추가 보정이 이루어진다.
		// DMin과 DMax 범위는 Wolk Speed와 타겟과의 거리를 고려해서 정하는 것이 좋다.
		if( GetAvailableRange( m_NpcProp.Alert_Distance_Max ) == false && m_CharBaseScr.attackTarget != null )
		{
			float fGuardRadius	= UtilManager.instance.Random( m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max );
			SetGuardTraceState( ( m_CharBaseScr.attackTarget.m_MyObj.position + ( fGuardRadius * ( m_CharBaseScr.m_MyObj.transform.position - m_CharBaseScr.attackTarget.m_MyObj.position ).normalized ) ), fGuardRadius );
	
			return;
		}

		SetNpcState( eNpcState.eGUARD );
	}

	// 경계상태 보정이동.
	private void SetGuardTraceState( Vector3 p_TargetPos, float p_fGuardRadius )
	{
		if (InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay)
		{
			if (m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
			{
				SetPeaceState();
				return;
			}
		}

		NpcAction action = m_Ai_ActionPool.ObjectNew();

		float[] args = { p_TargetPos.x, p_TargetPos.y, p_TargetPos.z };
		float[] args2 = { 0, p_fGuardRadius };

		action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eMOVING,
			args, ( byte )NpcAction.eMovingType.eGUARD, args2, true, null );

		if ( m_ActionController.ChangeActionOrSkip( action ) == true )
		{
			SetNpcState( eNpcState.eGUARD_TRACE );
			m_fGuardMoveTimer = NetworkManager.NPC_MOVE_DELAY;
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete( action );
		}
			
	}

	// 가드 위치 보정 State 처리 (Guard 상태 에서 사용)
	private void SetGuardMovingState()
	{
		if (InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay)
		{
			if (m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
			{
				SetPeaceState();
				return;
			}
		}

        Vector3 v3Direction = (m_CharBaseScr.m_MyObj.transform.position - m_CharBaseScr.attackTarget.m_MyObj.transform.position).normalized;
		float fDistanceTerm = Vector3.Distance( m_CharBaseScr.m_MyObj.transform.position, m_CharBaseScr.attackTarget.m_MyObj.transform.position ) - ( m_CharBaseScr.GetRadius() + m_CharBaseScr.attackTarget.GetRadius() );

		int nMoveType = 0;
		if( GetAvailableRange( Mathf.Min( m_NpcProp.Alert_Distance_Min, m_NpcProp.Dead_Zone + ( m_NpcProp.Alert_Distance_Min * 0.5f ) ) ) == true )
		{
			fDistanceTerm = UtilManager.instance.Random( m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max ) - fDistanceTerm;
			nMoveType = 1;
		}
		else
		{
			Vector3 v3CrossDirection = Vector3.Cross( v3Direction, Vector3.up );
			if( UtilManager.instance.RandomPercent( 50 ) == true )
			{
				v3Direction = v3CrossDirection;
			}
			else
			{
				v3Direction = -v3CrossDirection;
			}

			fDistanceTerm = UtilManager.instance.Random( m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max ) - m_NpcProp.Alert_Distance_Min + 1.0f;
			int iDis = ( int )( fDistanceTerm * 1000.0f );
			iDis = UnityEngine.Random.Range( iDis/2 , iDis );
			fDistanceTerm	= iDis/1000.0f;
		}

		Vector3 v3RayPos = base.transform.position + new Vector3( 0.0f, 0.5f, 0.0f );
		Ray ray			 = new Ray( v3RayPos, v3Direction );
		float distanceChk = fDistanceTerm * 0.3f;
		RaycastHit hit;
		if( Physics.Raycast( ray, out hit, distanceChk, ( 1 << LayerMask.NameToLayer( "NPC" ) ) | ( 1 << LayerMask.NameToLayer( "Default" ) ) | ( 1 << LayerMask.NameToLayer( "Barricade" ) ) ) == true )
		{
			if( hit.transform.CompareTag( "Col" ) == true || hit.collider.CompareTag( "NPC" ) == true )
			{
				SetGuardState();
				return;
			}
		}

        v3Direction = base.transform.position + v3Direction * fDistanceTerm;
		
		// 웨이포인트 생성 
		NpcAction action = m_Ai_ActionPool.ObjectNew();

		float[] args = { v3Direction.x, v3Direction.y, v3Direction.z };
		float[] args2 = { nMoveType };

		action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eMOVING,
			args, ( byte )NpcAction.eMovingType.eGUARD_MOVING, args2, true, null );

		if ( m_ActionController.ChangeActionOrSkip( action ) == true )
		{
			SetNpcState( eNpcState.eGUARD_MOVING );
			m_fGuardMoveTimer = ( ( fDistanceTerm / m_NpcProp.Walk_Speed ) * 2.0f );
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete( action );
		}
	}

	// 공격준비(남은시간) 스테이트 처리
    private void SetAttackReadyState()
    {
        if (m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
		{
			SetNpcState( eNpcState.ePEACE );
		}
		else
		{
            m_CharBaseScr.m_currSkillIndex = GetNextSkill_Index();

			SetNpcState( eNpcState.eATTACK_READY );
		}
    }

	// 공격준비 상태에서 타겟쪽으로 이동하며 스킬사거리 안에 들어갔을 경우 
	private void SetAttackReadyTraceState()
    {
		if( ( InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay ) && m_CharBaseScr.m_BuffController.GetCharDisable( BuffController.eBuffCharDisable.eMOVE ) > 0 ||
			gameObject.activeInHierarchy == false )
		{
			SetPeaceState();
			return;
		}

		NpcAction action = m_Ai_ActionPool.ObjectNew();

		float[] args = { m_CharBaseScr.attackTarget.transform.position.x, m_CharBaseScr.attackTarget.transform.position.y, m_CharBaseScr.attackTarget.transform.position.z };
		float[] args2 = { ( m_CharBaseScr.m_AttackInfos[m_CharBaseScr.m_currSkillIndex].skillinfo.skill_Dist * 0.5f ) };

		action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eMOVING,
			args, ( byte )NpcAction.eMovingType.eATTACK_READY, args2, true, null );

		m_ActionController.AddAction( action );
		SetNpcState( eNpcState.eATTACK_READY_TRACE );
	}

	// 이동시킬 경우 호출되는 함수. 공격 준비중에 불릴 수도 있기 때문에. 연계를 지원할 수 있는 함수여야 한다.
    public void SetMoveState(Vector3 p_TargetPos, NpcActionController p_ExtraController = null, float p_fStopDistance = 0.0f)
    {
		if (m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || ( ( InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay )&& m_CharBaseScr.m_BuffController.GetCharDisable( BuffController.eBuffCharDisable.eMOVE ) > 0 ) ||
			gameObject.activeInHierarchy == false )
		{
			return;
		}

        if (p_ExtraController == null)
        {
            NpcAction action = m_Ai_ActionPool.ObjectNew();

            float[] args = { p_TargetPos.x, p_TargetPos.y, p_TargetPos.z };
            float[] args2 = { p_fStopDistance };

            action.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (ushort)NpcAction.eNpcActionType.eMOVING,
                args, (byte)NpcAction.eMovingType.eMOVE, args2, true, null);

			if ( m_ActionController.ChangeActionOrSkip( action ) == true )
			{
				SetNpcState( eNpcState.eMOVE );
            }
			else
			{
				m_Ai_ActionPool.ObjectDelete( action );
			}
        }
        else
        {
            NpcAction action = m_Ai_ActionPool.ObjectNew();

            float[] args = { p_TargetPos.x, p_TargetPos.y, p_TargetPos.z };
            float[] args2 = { p_fStopDistance };

            action.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (ushort)NpcAction.eNpcActionType.eMOVING,
                args, (byte)NpcAction.eMovingType.eATTACK_READY, args2, true, null);

            p_ExtraController.ChangeActionOrSkip(action);
        }
    }

	// 스킬 이펙트만 있는 시전 액션
	public bool SetSkillState(long p_iUseSkillIndex )
	{
		if( m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || ( ( InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay ) && m_CharBaseScr.m_BuffController.GetCharDisable( BuffController.eBuffCharDisable.eSKILL ) > 0 ) ||
			gameObject.activeInHierarchy == false )
		{
			return false;
		}

        NpcAction action = m_Ai_ActionPool.ObjectNew();

        float[] args = { p_iUseSkillIndex };
        float[] args2 = { 0 };

		action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eEFFECT,
			args, ( byte )NpcAction.eEffectType.eCONNECT, args2 );

		if ( m_ActionController.ChangeActionOrSkip( action ) == true )
		{
			SetNpcState( eNpcState.eSKILL );
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete( action );
		}

		return false;
    }

	// 격노 스킬 이펙트만 있는 시전 액션
	public bool SetFuryState(long p_iUseSkillIndex)
	{
		if (m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || gameObject.activeInHierarchy == false )
		{
			return false;
		}

		NpcAction action = m_Ai_ActionPool.ObjectNew();

		float[] args = { p_iUseSkillIndex };
		float[] args2 = { 0 };

		action.InitAction(this, NpcAction.eNpcActionGrade.eTIMETRIGER, (ushort)NpcAction.eNpcActionType.eEFFECT,
			args, (byte)NpcAction.eEffectType.eCONNECT, args2);

		m_ActionController.SuperCancelAction(action);
		SetNpcState(eNpcState.eGUARD);

		return true;
	}

    // 일반공격 강제 시전 액션
    public bool SetNormalAttackState(int p_iUseSkillIndex, NpcActionController p_ExtraController = null)
    {
		if( m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || ( ( InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay ) && m_CharBaseScr.m_BuffController.GetCharDisable( BuffController.eBuffCharDisable.eATTACK ) > 0 ) ||
			gameObject.activeInHierarchy == false )
		{
			return false;
		}

		if ( p_ExtraController == null )
		{
			NpcAction action = m_Ai_ActionPool.ObjectNew();

			float[] args	= { p_iUseSkillIndex };
			float[] args2	= { 0 };

			action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eSKILL,
				args, ( byte )NpcAction.eEffectType.eCONNECT, args2 );

			if ( m_ActionController.ChangeActionOrSkip( action ) == true )
			{
				SetNpcState( eNpcState.eSKILL );
			}
			else
			{
				m_Ai_ActionPool.ObjectDelete( action );
			}
		}
		else
		{
			NpcAction action = m_Ai_ActionPool.ObjectNew();

			float[] args	= { p_iUseSkillIndex };
			float[] args2	= { 0 };

			action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eSKILL,
				args, ( byte )NpcAction.eEffectType.eCONNECT, args2 );

			p_ExtraController.AddAction( action );
		}

		return false;
    }

    public void SetAttackReadyCompleteState(long p_iSkillCode)
    {
		if( Check_IsAttackAble() == true ||
			InGameManager.instance.m_bOffLine == false )
		{
            if (InGameManager.instance.m_bOffLine == true)
            {
                if (m_CharBaseScr.attackTarget != null && m_CharBaseScr.attackTarget != m_CharBaseScr)
                {
                    m_CharBaseScr.LookAtY(m_CharBaseScr.attackTarget.m_MyObj.position);
                }
            }
                

			NpcAction action = m_Ai_ActionPool.ObjectNew();

			float[] args	= { p_iSkillCode };
			float[] args2	= { 0 };

			action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eSKILL,
				args, ( byte )NpcAction.eSkillType.eSELECT, args2 );

			if ( m_ActionController.ChangeActionOrSkip( action ) == true )
			{
            	SetNpcState( eNpcState.eATTACK );
			}
			else
			{
				m_ActionController.AddAction( action );
			}
		}
		else
		{
			SetAttackReadyState();
		}
    }

	private void SetTraceState()
	{
	}

	// 공격대기상태(Idle공격모드)
	private void SetAttackIdleState()
	{
	}

	private void SetBattleState()
	{
	}

	// 평화상태에서 피격당했을 시 호출.
    public bool SetDamageState( eREACTION_TYPE type )
    {
        if (m_NpcProp.Battle_Type != eNPC_BATTLE_TYPE.eBATTLE)
            return false;

		NpcAction action = m_Ai_ActionPool.ObjectNew();

		float[] args = { ( byte )type };
		float[] args2 = { 0 };

        if (InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay)
        {
		    action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eREACTION,
			    args, ( byte )NpcAction.eEffectType.eREACTION, args2 );
        }
        else
        {
    		action.InitAction( this, NpcAction.eNpcActionGrade.eBASE, ( ushort )NpcAction.eNpcActionType.eREACTION,
			    args, ( byte )NpcAction.eEffectType.eREACTION, args2 );
        }

		if( m_NpcProp.Hit_Ani == 1 && type == eREACTION_TYPE.ePHYGICAL_DAMAGE )
		{
			m_Ai_ActionPool.ObjectDelete( action );
			return false;
		}

        if (m_ActionController.ChangeActionOrSkip(action) == true)
        {
            SetNpcState(eNpcState.eBEATTACKED);
            return true;
        }
        else
        {
			m_Ai_ActionPool.ObjectDelete( action );
            return false;
        }
    }

	public void SetDieState( DIE_TYPE p_eDieType )
	{
		ClearPatternAction();
		ClearTimeTriggerAction();

		m_DieVar.Init();
		switch (m_NpcProp.Npc_Class)
		{
			case eNPC_CLASS.eNONE:
				DIE_DELAY_TIME = 2.0f;
				break;
			case eNPC_CLASS.eNORMAL:
			case eNPC_CLASS.eELITE:
			case eNPC_CLASS.eBOSS:
			case eNPC_CLASS.eRAIDBOSS:
				DIE_DELAY_TIME = 1.0f;
				break;
		}

		SetNpcState( eNpcState.eDIE );
		
		m_ActionController.RemoveAllAction();
		
		m_bBattleStart = false;
		if( m_NavMeshAgent.enabled == true )
		{
			SetNavMeshAgent( false );
		}
		m_NavMeshAgent.enabled = false;
		//수정:nav제거
		if( GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ )
		{
			NavMeshObstacle navObstacle = m_CharBaseScr.GetComponent<NavMeshObstacle>();
			if( navObstacle != null )
			{
				navObstacle.enabled = false;
			}
		}

		m_uAggroData.Clear();
		m_eEndMotionState = MOTION_STATE.eMOTION_NONE;

		switch( p_eDieType )
		{
			case DIE_TYPE.eDIE_NORMAL:
				m_DieVar.m_bStandingDeath = false;
				break;
			case DIE_TYPE.eDIE_STAND:
				m_DieVar.m_bStandingDeath = true;
				break;
		}

		m_NextAggroChar = null;
	}

	public void SetStopState()
	{
		m_ActionController.RemoveAllAction();
		m_eEndMotionState = MOTION_STATE.eMOTION_NONE;
		SetNpcState(eNpcState.eNONE);
	}
	
	/// <summary>
	/// True when the attack target's centre lies within range plus both radii, compared on squared
	/// distances. For example, range 2 with radii 0.5 and 0.5 gives 3, and a distance of 2.8 yields
	/// 7.84 ≤ 9, so true. A null target gives false, and a self-target adds only its own radius.
	/// </summary>
	public override bool GetAvailableRange( float range )
	{
		if( m_CharBaseScr.attackTarget == null )
		{
			return false;
		}

		range += m_CharBaseScr.GetRadius();
		if( m_CharBaseScr.attackTarget != m_CharBaseScr )
		{
			range += m_CharBaseScr.attackTarget.GetRadius();
		}

		float deltaDis = ( m_NpcObj.position - m_CharBaseScr.attackTarget.transform.position ).sqrMagnitude;
		if( deltaDis <= range * range )
		{
			return true;
		}
		
		return false;
	}

	// 스킬 입력을 적어준다.
	public int GetNextSkill_Index()
	{
		// Returns the only linked skill when the table lists one. Otherwise it draws a random
		// index bounded by the link_SkillRate count. If the draw repeats the current skill, a 50%
		// chance allows one redraw, which may still return the same skill.
		int iNextSkillIndex = 0;

		//스킬팩 사용 안할시 Row 가 1개임 (하드코딩)
		if (m_NpcProp.link_SkillCode.Count == 1)
		{
			return m_NpcProp.link_SkillCode[0];
		}
		iNextSkillIndex = m_NpcProp.link_SkillCode[UtilManager.instance.Random(0, m_NpcProp.link_SkillRate.Count)];
		if (iNextSkillIndex == m_CharBaseScr.m_currSkillIndex && UtilManager.instance.RandomPercent(50))
		{
			iNextSkillIndex = m_NpcProp.link_SkillCode[UtilManager.instance.Random(0, m_NpcProp.link_SkillRate.Count)];
		}
		return iNextSkillIndex; 
	}

    // 맵 정보에 없는 적의 경우에 타겟을 찾는 함수. Player Search Range를 참조함.
    public bool Check_IsThereTargets()
    {
		// Only eBATTLE NPCs search. Candidates are active players, player summons and NPCs marked
		// as friendly.
		if( m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eNON_BATTLE )
		{
			return false;
		}

		if ( m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eBATTLE )
		{
			List<CharacterBase> kListTarget = FindAllPlayer();
			kListTarget.AddRange( FindEnemyNpc() );

			float fMinDistance = 1000000.0f;
			bool bTargetFind = false;
			int iTargetIndex = 0;

			// 선역공 타겟 먼저
			if( m_EnemyBaseScr != null )
			{
				// The preferred enemy wins outright: if it is in the list, active, idle and within
				// Search_Range, it becomes the target and the method returns true without checking
				// nearer candidates.
				for( int i = 0 ; i < kListTarget.Count ; i++ )
				{
					if( kListTarget[ i ] == m_EnemyBaseScr &&
						kListTarget[ i ].gameObject != null &&
						kListTarget[ i ].gameObject.activeSelf == true )
					{
						Vector3 deltaDis = m_NpcObj.position - kListTarget[ i ].m_MyObj.position;
						float sqrMagnitude = deltaDis.sqrMagnitude;
						if( sqrMagnitude <= m_NpcProp.Search_Range * m_NpcProp.Search_Range )
						{
							if( kListTarget[ i ].m_CharState == ( byte )CHAR_STATE.IDLE )
							{
								if ( sqrMagnitude < fMinDistance )
								{
									fMinDistance = sqrMagnitude;
									iTargetIndex = i;
									bTargetFind = true;
									m_CharBaseScr.SetAttackTarget(kListTarget[iTargetIndex], false);
									return bTargetFind;
								}
							}
						}
					}
				}
			}
			// 가까운 target
			for( int i = 0 ; i < kListTarget.Count ; i++ )
			{
				// Otherwise the nearest active, idle candidate within Search_Range is chosen by
				// squared distance. For example, Search_Range 10 means squared distances up to
				// 100. The 1,000,000 starting minimum also excludes anything 1000 units or more
				// away.
				if( kListTarget[ i ].gameObject != null &&
					kListTarget[ i ].gameObject.activeSelf == true )
				{
					float sqrMagnitude = ( m_NpcObj.position - kListTarget[ i ].m_MyObj.position ).sqrMagnitude;
					if( sqrMagnitude <= ( m_NpcProp.Search_Range * m_NpcProp.Search_Range ) )
					{
						if ( kListTarget[i].m_CharState == ( byte )CHAR_STATE.IDLE )
						{
							if( sqrMagnitude < fMinDistance )
							{
								fMinDistance = sqrMagnitude;
								iTargetIndex = i;
								bTargetFind = true;
							}
						}
					}
				}
			}

			if ( bTargetFind == true )
			{
				m_CharBaseScr.SetAttackTarget( kListTarget[ iTargetIndex ], false );
			}

			return bTargetFind;
		}

		return false;
    }

	/// <summary>
	/// Only eFRIENDLY fills the list, with players, summons and friendly NPCs. Other states return
	/// it empty. With p_AggroRank n &gt; 0 and at least n aggro entries, the list keeps only the
	/// living character whose object is the n-th aggro source.
	/// </summary>
	public override List<CharacterBase> FindTarget( eTargetState p_TargetState, eCharacter[] p_TargetClass, int p_AggroRank )
	{
		List<CharacterBase> kListTarget = new List<CharacterBase>();

		switch (p_TargetState)
		{
			case eTargetState.eNONE:
				break;
			case eTargetState.eHOSTILE:
				break;
			case eTargetState.eFRIENDLY:
				kListTarget = FindAllPlayer();
				// 수정 : npc는 파티목록에 추가되지않는다.
				kListTarget.AddRange( FindEnemyNpc() );
				break;
		}

		if ( p_AggroRank > 0 && m_uAggroData.Count > p_AggroRank - 1 )
		{
			// Iterating backwards keeps RemoveAt from shifting entries that have not been checked
			// yet.
			for ( int i = kListTarget.Count - 1 ; i >= 0 ; i-- )
			{
				if (kListTarget[i].gameObject != m_uAggroData[p_AggroRank - 1].Key || kListTarget[i].m_CharState == CHAR_STATE.DEATH)
				{
					kListTarget.RemoveAt(i);
				}
			}
		}

		return kListTarget;
	}

	// 함수만들때 NpcManager 만 건드려야함.
	// 앞으로 Find 이런 함수는 묻고따지지 않고 List<CharacterBase>를 반환한다.
	
	// Player 목록 보유.
    private List<CharacterBase> FindAllPlayer()
    {
		// Collects players whose object exists and is active, then active player summons. Inactive
		// or destroyed entries are skipped rather than returned.
		List<CharacterBase> kListTarget = new List<CharacterBase>();
		for( int i = 0 ; i < PlayerManager.instance.m_PlayerInfo.Count ; i++ )
		{
			if( PlayerManager.instance.m_PlayerInfo[ i ].playerObj != null &&
				PlayerManager.instance.m_PlayerInfo[ i ].playerObj.activeSelf == true )
			{
				kListTarget.Add( PlayerManager.instance.m_PlayerInfo[ i ].playerCharBase );
			}
		}

		// PlayerSummon.
		// 오프라인에서는 이 PlayerSummonObjs에 동최소환몹이 포함되어있다.
		for( int i = 0 ; i < NpcManager.instance.m_PlayerSummonObjs.Count ; i++ )
		{
			if( NpcManager.instance.m_PlayerSummonObjs[ i ] != null &&
				NpcManager.instance.m_PlayerSummonObjs[ i ].gameObject != null &&
				NpcManager.instance.m_PlayerSummonObjs[ i ].gameObject.activeSelf == true )
			{
				kListTarget.Add( NpcManager.instance.m_PlayerSummonObjs[ i ] );
			}
		}

		return kListTarget;
    }

	// Npc 목록 보유.
	private List<CharacterBase> FindAllNpc()
	{
		return NpcManager.instance.GetNpcTargetsBySpwaned();
	}

	/// <summary>
	/// Friendly Npc 에 선공성향이 있을시 타겟을 찾는다
	/// </summary>
	private List<CharacterBase> FindEnemyNpc()
	{
		// Filters spawned NPCs to those whose table identity is friendly. The direct cast throws
		// if m_CharAi is some other AI type; a null one is skipped.
		List<CharacterBase> kListTarget = new List<CharacterBase>();
		List<CharacterBase> npcObjs = NpcManager.instance.GetNpcTargetsBySpwaned();
		for( int i = 0 ; i < npcObjs.Count ; i++ )
		{
			NpcAI kDestAI = ( NpcAI )npcObjs[ i ].m_CharAi;
			if( kDestAI != null && kDestAI.GetNpcProp().Identity_Fnd == eTargetState.eFRIENDLY )
			{
				kListTarget.Add( npcObjs[ i ] );
			}
		}
		return kListTarget;
	}

	/// <summary>
	/// 우호적인 타겟을 찾습니다.
	/// </summary>
	/// <returns>The friendly target.</returns>
	public override List<CharacterBase> FindFriendlyTarget()
	{
		List<CharacterBase> kListTarget = new List<CharacterBase>();
		kListTarget = NpcManager.instance.GetNpcTargetsBySpwaned();
		return kListTarget;
	}

	/// <summary>
	/// 모든 아군 타겟을 가져옵니다
	/// </summary>
	/// <returns>The all my team target.</returns>
	public override List<CharacterBase> FindAllMyTeamTarget()
	{
		// Non-synchronised PvP returns an empty list. All other modes return every spawned NPC.
		List<CharacterBase> kListTarget = new List<CharacterBase>();
		if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP )
		{

		}
		else
		{
			kListTarget = NpcManager.instance.GetNpcTargetsBySpwaned();
		}

		return kListTarget;
	}

	/// <summary>
	/// 비우호적인 타겟을 찾아옵니다.
	/// </summary>
	/// <returns>The enemy target.</returns>
	public override List<CharacterBase> FindEnemyTarget( eTargetState p_TargetState )
	{
		// Hostile requests get active players and active player summons. Any other state returns
		// an empty list.
		List<CharacterBase> kListTarget = new List<CharacterBase>();
		if( p_TargetState == eTargetState.eHOSTILE )
		{
			// Player 목록 보유.
			for( int i = 0 ; i < PlayerManager.instance.m_PlayerInfo.Count ; i++ )
			{
				if( PlayerManager.instance.m_PlayerInfo[ i ].playerObj != null &&
					PlayerManager.instance.m_PlayerInfo[ i ].playerObj.activeSelf == true )
				{
					kListTarget.Add( PlayerManager.instance.m_PlayerInfo[ i ].playerCharBase );
				}
			}

			//pk/dm 때문에 추가.
			// PlayerSummon.
			// 오프라인에서는 이 PlayerSummonObjs에 동최소환몹이 포함되어있다.
			for( int i = 0 ; i < NpcManager.instance.m_PlayerSummonObjs.Count ; i++ )
			{
				if( NpcManager.instance.m_PlayerSummonObjs[ i ] != null &&
					NpcManager.instance.m_PlayerSummonObjs[ i ].gameObject != null &&
					NpcManager.instance.m_PlayerSummonObjs[ i ].gameObject.activeSelf == true )
				{
					kListTarget.Add( NpcManager.instance.m_PlayerSummonObjs[ i ] );
				}
			}
		}

		return kListTarget;
	}

	// 상태확인 체크
	public override bool CheckCurrentTargetHostile()
	{
		// True only when the current target is alive and is itself an NPC.
		if( m_CharBaseScr.attackTarget == null ||
			m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
		{
			return false;
		}

		if( m_CharBaseScr.attackTarget.m_CharacterType != eCharacter.eNPC )
		{
			return false;
		}

		return true;
	}

	// Attack Near Target
	public override CharacterBase FindAttackNearTarget( List<CharacterBase> kListTarget )
	{
		// Nearest idle candidate by squared distance, or null when none is idle. An empty list
		// also gives null.
		int iTargetIndex = -1;
		float fNearDistance = float.MaxValue;

		for( int i = 0 ; i < kListTarget.Count ; i++ )
		{
			float sqrMagnitude = ( kListTarget[ i ].m_MyObj.position - m_CharBaseScr.m_MyObj.position ).sqrMagnitude;
			if ( kListTarget[ i ].m_CharState == ( byte )CHAR_STATE.IDLE )
			{
				if( fNearDistance > sqrMagnitude )
				{
					fNearDistance = sqrMagnitude;
					iTargetIndex = i;
				}
			}
		}

		if( iTargetIndex == -1 )
		{
			return null;
		}

		return kListTarget[ iTargetIndex ];
	}

	// Recovery Single Target
	public override CharacterBase FindRecoverySingleTarget( double kActionCondition_Value, List<CharacterBase> kListTarget )
	{
		int iTargetIndex = -1;
		double 최소HP_다 = kActionCondition_Value;
		double 비교대상HP_수치 = 100;

		// A taunted or silenced NPC picks no heal target.
		if (m_CharBaseScr.m_TauntMove.m_bTaunt || m_CharBaseScr.m_Silence)
		{
			return null;
		}
		
		// Among idle targets at or below the threshold, it keeps the one with the lowest HP
		// percent. For example, with threshold 50 and targets at 40% and 30%, it returns the 30%
		// one. Because the comparison starts at 100 and must be strictly lower, a target at
		// exactly 100% is never chosen.
		for( int i = 0 ; i < kListTarget.Count ; i++ )
		{
			DamageCalculationData damageCalculationData = kListTarget[ i ].damageCalculationData;
			// The threshold is a 0–100 percentage, compared with the target's 0–100 HP
			// percentage.
			double 최소몇프로 = 최소HP_다;

			if( kListTarget[ i ].m_CharState == ( byte )CHAR_STATE.IDLE )
			{
				double fNowHPratio = damageCalculationData.fCURRENT_HIT_POINT / damageCalculationData.fMAX_HIT_POINT;
				double 대상자의_퍼센트 = fNowHPratio * 100;

				if( 대상자의_퍼센트 > 최소몇프로 )
				{
					continue;
				}

				if( 비교대상HP_수치 > 대상자의_퍼센트 )
				{
					비교대상HP_수치 = 대상자의_퍼센트;
					iTargetIndex = i;
				}
			}
		}

		if( iTargetIndex == -1 )
		{
			return null;
		}

		return kListTarget[ iTargetIndex ];
	}

	// Recovery Party Target
	public override CharacterBase FindRecoveryPartyTarget( double kActionCondition_Value, List<CharacterBase> kListTarget )
	{
		int iTargetIndex = -1;
		double 최소HP_다 = kActionCondition_Value;
		double 비교대상HP_수치 = 100;

		if (m_CharBaseScr.m_TauntMove.m_bTaunt || m_CharBaseScr.m_Silence)
		{
			return null;
		}
		
		// Unlike the single-target version, this stops at the first idle target below both the
		// threshold and 100%. With targets at 40% then 30% and threshold 50, it returns the 40%
		// one.
		for( int i = 0 ; i < kListTarget.Count ; i++ )
		{
			DamageCalculationData damageCalculationData = kListTarget[ i ].damageCalculationData;
			double fNowHPratio = damageCalculationData.fCURRENT_HIT_POINT / damageCalculationData.fMAX_HIT_POINT;
			double 대상자의_퍼센트 = fNowHPratio * 100;

			if( kListTarget[ i ].m_CharState == ( byte )CHAR_STATE.IDLE )
			{
				if( 대상자의_퍼센트 > 최소HP_다 )
				{
					continue;
				}

				if( 비교대상HP_수치 > 대상자의_퍼센트 )
				{
					비교대상HP_수치 = 대상자의_퍼센트;
					iTargetIndex = i;
					break;
				}
			}
		}
		if( iTargetIndex == -1 )
		{
			return null;
		}

		return kListTarget[ iTargetIndex ];
	}

	// 공격, 이동, 특수 액션 체크.
	public bool Check_IsAttackAble()
	{
		// Attacking is refused while an attack-disabling buff is active on the deciding side, or
		// while no skill is selected (index 0).
		if ((InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eATTACK) > 0)
		{
			return false;
		}

		if( m_CharBaseScr.m_currSkillIndex == 0 )
		{		
			return false;
		}

		return true;
	}

	public override CharacterBase GetCharacterBase()
	{
		return m_CharBaseScr;
	}

	public override NpcActionController GetAIController()
	{
		return m_ActionController;
	}

	public override void SetAniEnd( MOTION_STATE eMotionState )
	{
		m_eEndMotionState = eMotionState;
	}

    public override NpcInfo.NpcProp GetNpcProp()
	{
		return m_NpcProp;
	}

	public override PlayerNpcInfo.PlayerNpcProp GetPlayerNpcProp()
	{
		return null;
	}

	public override PlayerInfo GetPlayProp()
	{
		return null;
	}

	public override bool HasPath()
	{
		// Reports no path only when nothing is pending, the agent is enabled, it is within
		// stopping distance, and it either has no path or stands still. Every other case,
		// including a disabled agent, counts as moving.
		if( m_NavMeshAgent.pathPending == false &&
			m_NavMeshAgent.enabled == true &&
			m_NavMeshAgent.remainingDistance <= m_NavMeshAgent.stoppingDistance )
		{
			if( m_NavMeshAgent.hasPath == false ||
				m_NavMeshAgent.velocity.sqrMagnitude == 0.0f )
			{
				return false;
			}
		}

		return true;
	}

	public override void NavMeshAgentMove( Vector3 p_Offset )
	{
		m_NavMeshAgent.Move( p_Offset );
	}

	public override NavMeshPathStatus NavPathState()
	{
		return m_NavMeshAgent.path.status;
	}

    public void SetBossHighLight()
    {
    }

    // 공격 가이드 업데이트
	private void UpdateActionGuide()
	{
	}

	// 공격 가이드 체크 // npc 랑 조작독립.
	public override void CheckActionGuide( Action_GuideInfo kActuinGuide )
	{
	}

	private void ClearPatternAction()
	{
		if( m_NpcAI_Pattern != null )
		{
			m_NpcAI_Pattern.Clear();
		}
	}

	private void ClearTimeTriggerAction()
	{
		if( m_NpcAI_TimeTrigger != null )
		{
			m_NpcAI_TimeTrigger.Clear();
		}
	}

	/// <summary>
	/// Time-trigger AI runs only while alive with a target.
	/// </summary>
	private void UpdateTimeTriggerAction()
	{
		if( m_npcState == eNpcState.eDIE || m_CharBaseScr.attackTarget == null )
		{
			return;
		}

		if( m_NpcAI_TimeTrigger != null )
		{
			m_NpcAI_TimeTrigger.UpdatePatern();
		}
	}

	private void UpdatePatternAction()
	{
		if( m_npcState == eNpcState.eDIE || m_CharBaseScr.attackTarget == null )
		{
			return;
		}

		if( m_NpcAI_Pattern != null )
		{
			// 타임트리거 액션 수행중에는 패턴을 갱신하지 않는다.
			if( m_ActionController.GetCountActionGrade( NpcAction.eNpcActionGrade.eTIMETRIGER ) > 0 )
			{
				return;
			}

			m_NpcAI_Pattern.UpdatePatern();
		}
	}

	private void UpdateBasicAction()
	{
		// Non-battle NPCs and Ai_Type 0 skip the basic AI, except while dying so that the corpse
		// still fades.
		if( ( m_NpcProp.Battle_Type != eNPC_BATTLE_TYPE.eBATTLE || m_NpcProp.Ai_Type == 0 ) && m_npcState != eNpcState.eDIE )
		{
			return;
		}

		// While pattern or time-trigger actions are queued, the basic AI stays out of the way and
		// remembers that it did.
		if( m_ActionController.GetCountActionGrade( NpcAction.eNpcActionGrade.ePATTERN ) > 0 ||
			m_ActionController.GetCountActionGrade( NpcAction.eNpcActionGrade.eTIMETRIGER ) > 0 )
		{
			m_bUsePatternAI = true;
			return;
		}

		// Once those actions are done and the character is idle, the NPC falls back to peace,
		// unless it is still spawning, so the basic AI picks up cleanly.
		if( m_bUsePatternAI == true && m_CharBaseScr.m_CharState == ( byte )CHAR_STATE.IDLE )
		{
			m_bUsePatternAI = false;
			if( m_npcState != eNpcState.eSPWAN )
			{
				SetPeaceState();
			}
		}

		// eSPWAN and eNONE have no case, so the basic AI does nothing in them.
		// eATTACK_READY_COMPLETE and eSKILL route to empty handlers.
		switch( m_npcState )
		{
			case eNpcState.ePEACE:
				Proc_PeaceState();
				break;
			case eNpcState.eGUARD:
				Proc_GuardState();
				break;
			case eNpcState.eGUARD_TRACE:
				Proc_GuardTraceState();
				break;
			case eNpcState.eGUARD_MOVING:
				Proc_GuardMovingState();
				break;
			case eNpcState.eATTACK_READY:
				Proc_AttackReady();
				break;
			case eNpcState.eATTACK_READY_TRACE:
				Proc_AttackReadyTraceState();
				break;
			case eNpcState.eATTACK_READY_COMPLETE:
				Proc_AttackReady_Complete();
				break;
			case eNpcState.eATTACK:
				Proc_AttackState();
				break;
			case eNpcState.eMOVE:
				Proc_MoveState();
				break;
			case eNpcState.eSKILL:
				Proc_Skill();
				break;
			case eNpcState.eSPWAN_STANDBY:
				Proc_SpwaneStanbyState();
				break;
			case eNpcState.eBEATTACKED:
				Proc_BeAttackState();
				break;
			case eNpcState.eDIE:
				Proc_DieState();
				break;
		}
	}

	private void Proc_PeaceState()
	{
		// Searching waits while state access is blocked, during dialogue, and while the boss
		// cutscene plays.
		if( InGameManager.instance.CanAccessState() == false )
		{
			return;
		}

		if( EventTriggerManager.instance.IsTalking == true )
		{
			return;
		}

		if( EventTriggerManager.instance.Cutscene_Boss != null &&
			EventTriggerManager.instance.Cutscene_Boss.State == CinemaDirector.Cutscene.CutsceneState.Playing )
		{
			return;
		}

		if( m_bBattleStart == false )
		{
			// Engages when a target is found, or when a target is already set and idle. Ai_Type
			// sets the first-attack delay: 1 attacks at once, 3 waits one attack cooldown scaled
			// by attack speed, and 2 does so with 50% chance (otherwise the old timer stays).
			if( Check_IsThereTargets() == true ||
				( m_CharBaseScr.attackTarget != null && m_CharBaseScr.attackTarget.m_CharState == ( byte )CHAR_STATE.IDLE ) )
			{
				switch( m_NpcProp.Ai_Type )
				{
					case 1:
						m_fAIWaitTimer = 0.0f;
						break;
					case 2:
						if( UtilManager.instance.RandomPercent( 50 ) == true )
						{
							m_fAIWaitTimer = m_NpcProp.Att_CoolTime[ 0 ] * m_CharBaseScr.damageCalculationData.fTOTAL_ATTACKSPEED_ADD;
						}
						break;
					case 3:
						m_fAIWaitTimer = m_NpcProp.Att_CoolTime[ 0 ] * m_CharBaseScr.damageCalculationData.fTOTAL_ATTACKSPEED_ADD;
						break;
				}

				// Guard positioning is chosen before BattleBegin alerts the group and seeds aggro.
				SetGuardState();
				BattleBegin();
			}
			else if( m_NpcProp.Free_Activity >= 2 )
			{
				// 자유행동
				m_eMoveType = eMoveType.eWALK;
				// Patrol every 2 to 12 seconds to a random point 1.5 to nFreeActivityRadius from
				// the source position. The try counter reaches 0 on the third draw before that
				// draw is checked, so at most two points are tested. If both are blocked, the
				// method returns and waits for the next timer.
				if( m_fPatrolTimer <= 0.0f )
				{
					m_fPatrolTimer = UtilManager.instance.Random( 2.0f, 12.0f );

					Vector3 v3Offset = Vector3.zero;
					Vector3 v3CheckedPos = Vector3.zero;
					int nTryCount = 3;
					do
					{
						v3Offset = Quaternion.Euler( 0.0f, UtilManager.instance.Random( 0, 360 ), 0.0f ) * new Vector3( 0.0f, 0.0f, 1.0f ) * UtilManager.instance.Random( 1.5f, nFreeActivityRadius );
						nTryCount--;
						if( nTryCount == 0 )
						{
							return;
						}
					}
					while( m_CharBaseScr.CheckCanMove( v3SourcePosition + v3Offset - m_CharBaseScr.m_MyObj.transform.position, eAffectCode.eNONE, out v3CheckedPos, eSkillActionType.eNORMAL ) == false );

					SetMoveState( v3SourcePosition + v3Offset, null, 0.0f );
				}
				else
				{
					m_fPatrolTimer -= Time.deltaTime;
				}
			}
		}
		else
		{
			// During battle the search widens to 1000. If nobody is left in chapter or daily
			// modes, the battle ends, aggro is wiped and the table range comes back.
			m_NpcProp.Search_Range = 1000;
			if( Check_IsThereTargets() == true )
			{
				SetGuardState();
			}
			else if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
				SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAILY )
			{
				BattleEnd();
				DisperseAllAggro();
				m_NpcProp.Search_Range = m_uiPeaceSearchRange;
			}
		}
	}

	private void Proc_GuardState()
	{
		// Losing the target drops straight to peace.
		if( m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
		{
			SetNpcState( eNpcState.ePEACE );
			return;
		}

		// Beyond the maximum alert distance, it re-approaches to a random radius between the
		// minimum and maximum on the line from the target toward this NPC.
		if( GetAvailableRange( m_NpcProp.Alert_Distance_Max ) == false )
		{
			float fGuardRadius = UtilManager.instance.Random( m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max );
			SetGuardTraceState( ( m_CharBaseScr.attackTarget.m_MyObj.position + ( fGuardRadius * ( m_CharBaseScr.m_MyObj.transform.position - m_CharBaseScr.attackTarget.m_MyObj.position ).normalized ) ), fGuardRadius );
		}
		else
		{
			if( EventTriggerManager.instance.IsTalking == true )
			{
				return;
			}

			// Inside alert range it attacks once the wait timer and link cooldown together reach
			// zero. Until then it re-asserts the target and counts down the side-step timer.
			if( m_fAIWaitTimer + m_LinkSkillCoolTime <= 0.0f )
			{
				m_fSideMoveTimer = m_fAIWaitTimer = 0.0f;
				SetAttackReadyState();
			}
			else if( m_CharBaseScr.attackTarget != null )
			{
				m_CharBaseScr.SetAttackTarget( m_CharBaseScr.attackTarget, true );
				if( m_fSideMoveTimer >= 0.0f )
				{
					m_fSideMoveTimer -= Time.deltaTime;
				}
			}
			else
			{
				SetPeaceState();
			}
		}
	}

	private void Proc_GuardTraceState()
	{
		// Re-evaluates guard once the trace move finishes. While moving, it checks every
		// NPC_MOVE_DELAY whether the target has run past twice the maximum alert distance. For
		// example, a maximum of 5 means a squared distance above 100 triggers a fresh guard
		// decision.
		if( m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND )
		{
			if( m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
			{
				SetNpcState( eNpcState.ePEACE );
				return;
			}

			SetGuardState();
		}
		else
		{
			m_fGuardMoveTimer -= Time.deltaTime;
			if( m_CharBaseScr.attackTarget != null &&
				m_CharBaseScr.attackTarget.m_CharState != CHAR_STATE.DEATH &&
				m_fGuardMoveTimer <= 0.0f )
			{
				// 타겟이 경계거리의 두배 이상 멀어지면 다시 보정한다.
				float fSqrDistance = ( m_CharBaseScr.attackTarget.m_MyObj.position - m_CharBaseScr.m_MyObj.position ).sqrMagnitude;
				float fLimit = m_NpcProp.Alert_Distance_Max * 2.0f;
				if( fSqrDistance > fLimit * fLimit )
				{
					SetGuardState();
				}
			}
		}
	}

	private void Proc_GuardMovingState()
	{
		// Stops side-stepping when the move ends or its time budget from SetGuardMovingState runs
		// out, whichever comes first.
		m_fGuardMoveTimer -= Time.deltaTime;
		if( m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND || m_fGuardMoveTimer < 0.0f )
		{
			if( m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
			{
				SetNpcState( eNpcState.ePEACE );
				return;
			}

			SetGuardState();
		}
	}

	private void Proc_AttackReady()
	{
		// Re-asserts the target every frame, then attacks in place if the chosen skill reaches or
		// chases until it does.
		if( m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
		{
			SetNpcState( eNpcState.ePEACE );
			return;
		}

		m_CharBaseScr.SetAttackTarget( m_CharBaseScr.attackTarget, true );

		if( GetAvailableRange( m_CharBaseScr.m_AttackInfos[ m_CharBaseScr.m_currSkillIndex ].skillinfo.skill_Dist ) == false )
		{
			SetAttackReadyTraceState();
		}
		else
		{
			SetAttackReadyCompleteState( m_CharBaseScr.m_currSkillIndex );
		}
	}

	private void Proc_AttackReadyTraceState()
	{
		// Attacks as soon as the skill reaches. If the chase move ends with the target still
		// alive, it attempts the attack anyway, and SetAttackReadyCompleteState decides what
		// follows.
		if( GetAvailableRange( m_CharBaseScr.m_AttackInfos[ m_CharBaseScr.m_currSkillIndex ].skillinfo.skill_Dist ) == true )
		{
			SetAttackReadyCompleteState( m_CharBaseScr.m_currSkillIndex );
		}
		else if( m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND )
		{
			if( m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
			{
				SetNpcState( eNpcState.ePEACE );
				return;
			}

			SetAttackReadyCompleteState( m_CharBaseScr.m_currSkillIndex );
		}
	}

	private void Proc_AttackReady_Complete()
	{
	}

	private void Proc_AttackState()
	{
		// After an attack action ends, an idle target is kept and guarded again. Otherwise the
		// target is replaced by the top-aggro character, or cleared, before choosing guard or
		// peace. Finishing an attack always zeroes the link cooldown.
		if( m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND )
		{
			List<CharacterBase> kListTarget = null;
			if( m_CharBaseScr.attackTarget != null && m_CharBaseScr.attackTarget.m_CharState == ( byte )CHAR_STATE.IDLE )
			{
				SetGuardState();
			}
			else
			{
				// 어그로 1순위 타겟으로 교체
				kListTarget = FindTarget( eTargetState.eHOSTILE, null, 1 );
				if( kListTarget.Count > 0 )
				{
					m_CharBaseScr.SetAttackTarget( kListTarget[ 0 ], true );
				}
				else
				{
					m_CharBaseScr.SetAttackTarget( null, true );
				}

				if( m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH )
				{
					SetNpcState( eNpcState.ePEACE );
				}
				else
				{
					SetGuardState();
				}
			}

			StartSkillCoolTime( 0.0f );
		}
	}

	private void Proc_MoveState()
	{
		// Outside battle, a patrol is dropped as soon as a target appears, so peace handling can
		// engage it. A finished move also returns to peace.
		if( m_bBattleStart == false )
		{
			if( Check_IsThereTargets() == true || m_CharBaseScr.attackTarget != null )
			{
				SetPeaceState();
				return;
			}
		}

		if( m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND )
		{
			SetPeaceState();
		}
	}

	private void Proc_Skill()
	{
	}

	private void Proc_BeAttackState()
	{
		// When the hit reaction ends, the first hit starts the battle, keeping this state one more
		// frame; later hits go back to guard positioning.
		if( m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND )
		{
			if( m_bBattleStart == false )
			{
				BattleBegin();
			}
			else
			{
				SetGuardState();
			}
		}
	}

	private void Proc_TraceState()
	{
	}

	private void Proc_AttackIdleState()
	{
	}

	private void Proc_BattleState()
	{
	}

	private void Proc_SpwaneStanbyState()
	{
		// With a "Spawn" clip, standby lasts until its animation event ends. Without one, it lasts
		// until the spawn timer passes the damage effect's NpcspwanTime. Either way the NPC goes
		// idle and enters peace.
		if( m_CharBaseScr.ksAnimation.GetAnimationClip( "Spawn" ) != null )
		{
			if( m_CharBaseScr.ksAnimation.bEventEnd == true )
			{
				m_CharBaseScr.SetChangeMotionState( MOTION_STATE.eMOTION_IDLE );
				SetPeaceState();
			}
		}
		else if( m_CharBaseScr.m_spwanTime > m_CharBaseScr.m_CharacterDamageEffect.NpcspwanTime )
		{
			m_CharBaseScr.SetChangeMotionState( MOTION_STATE.eMOTION_IDLE );
			SetPeaceState();
		}
	}

	private void Proc_DieState()
	{
		Vector3 v3Position = new Vector3();

		// The fade starts once the wait flag is set and DIE_DELAY_TIME has passed since
		// SetDieState. Buffs are ended at that moment.
		if( m_DieVar.m_bGowayWait == true && Time.time - m_DieVar.m_GowayWaitTime > DIE_DELAY_TIME )
		{
			m_DieVar.m_bGowayWait = false;
			m_DieVar.m_bGowayStart = true;
			m_CharBaseScr.m_BuffController.End();

			// eNONE corpses sink for 5 seconds. Other classes get 1.5 seconds and, if mesh
			// renderers exist, swap each one with a prepared death material to a dissolve
			// instance.
			switch( m_NpcProp.Npc_Class )
			{
				case eNPC_CLASS.eNONE:
					m_DieVar.m_fGowayTime = 5.0f;
					break;
				case eNPC_CLASS.eNORMAL:
				case eNPC_CLASS.eELITE:
				case eNPC_CLASS.eBOSS:
				case eNPC_CLASS.eRAIDBOSS:
					m_DieVar.m_fGowayTime = 1.5f;

					// 디졸브 material 로 교체
					if( m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer != null )
					{
						if( m_DieMaterialProc != null )
						{
							m_DieMaterialProc.Clear();
						}

						for( int i = 0 ; i < m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer.Length ; i++ )
						{
							if( m_DeathMaterial[ i ] == null )
							{
								continue;
							}

							// Reading material back gives this renderer's own instance, which is
							// the one animated and later destroyed. The shared death material is
							// left untouched.
							m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer[ i ].material = m_DeathMaterial[ i ];
							m_DieMaterialProc.Add( m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer[ i ].material );

							Material DieMaterial = m_DieMaterialProc[ m_DieMaterialProc.Count - 1 ];
							if( DieMaterial != null )
							{
								DieMaterial.SetFloat( "_Dissolve", 0.0f );
								DieMaterial.SetTexture( "_m", m_DeathTexture );
								DieMaterial.SetTextureScale( "_m", new Vector2( 3.0f, 3.0f ) );
								DieMaterial.SetTexture( "_Ramp", m_DeathTexture2 );
								DieMaterial.SetTextureScale( "_Ramp", new Vector2( 3.0f, 3.0f ) );
								DieMaterial.SetFloat( "_OutlineWidth", 0.1f );
								DieMaterial.SetFloat( "_Emission_Power", 1.0f );
								DieMaterial.SetFloat( "_Diffuse_power", 2.0f );
								DieMaterial.SetFloat( "_RimPower", 0.5f );
							}
						}
					}
					break;
			}
		}

		if( m_DieVar.m_bGowayStart == true )
		{
			switch( m_NpcProp.Npc_Class )
			{
				case eNPC_CLASS.eNONE:
					v3Position = m_NpcObj.position;
					v3Position.y = m_NpcObj.position.y - 1.666f * Time.deltaTime;
					m_NpcObj.position = v3Position;
					break;
				case eNPC_CLASS.eNORMAL:
				case eNPC_CLASS.eELITE:
				case eNPC_CLASS.eBOSS:
				case eNPC_CLASS.eRAIDBOSS:
					if( m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer != null )
					{
						// Dissolve grows from 0 to 3 as the time left falls from 1.5 to 0. For
						// example, 0.75 seconds left gives (1 − 0.5) × 3 = 1.5. Only index i
						// entries that exist in the processed list are updated.
						float fDissolve = ( 1.0f - m_DieVar.m_fGowayTime / m_DieVar.m_fGowayTime_Dissolve ) * 3.0f;
						if( fDissolve > 6.0f )
						{
							fDissolve = 6.0f;
						}

						for( int i = 0 ; i < m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer.Length ; i++ )
						{
							if( m_DieMaterialProc.Count > i && m_DieMaterialProc[ i ] != null )
							{
								m_DieMaterialProc[ i ].SetFloat( "_Dissolve", fDissolve );
							}
						}
					}
					else
					{
						// Classes without mesh renderers sink at 2 units per second instead of
						// dissolving.
						v3Position = m_NpcObj.position;
						v3Position.y = m_NpcObj.position.y - 2.0f * Time.deltaTime;
						m_NpcObj.position = v3Position;
					}
					break;
			}

			m_DieVar.m_fGowayTime -= Time.deltaTime;
			// When the time runs out, the body is deactivated and removed from the spawned list
			// unless Npc_Search is 3. The state becomes eNONE so Update stops, original materials
			// come back, and the per-renderer dissolve instances are destroyed.
			if( m_DieVar.m_fGowayTime < 0.0f )
			{
				m_DieVar.m_bGowayStart = false;
				m_NpcObj.gameObject.SetActive( false );

				if( ( ( NpcAI )m_CharBaseScr.m_CharAi ).GetNpcProp().Npc_Search != 3 )
				{
					NpcManager.instance.NpcSpwanedListRemove( m_CharBaseScr );
				}

				SetNpcState( eNpcState.eNONE );
				m_CharBaseScr.attackTarget = null;
				m_CharBaseScr.m_CharacterDamageEffect.Spawn_RecoveryMaterial();

				if( m_DieMaterialProc != null )
				{
					for( int i = 0 ; i < m_DieMaterialProc.Count ; i++ )
					{
						UnityEngine.Object.Destroy( m_DieMaterialProc[ i ] );
					}
					m_DieMaterialProc.Clear();
				}
			}
		}
	}

	public void GatherAggro( GameObject p_Source, uint p_iAggroValue, bool p_bImmedately = false )
	{
		// Adds points to an existing source or appends a new one. The uint sum wraps around in
		// C#'s default unchecked context.
		bool bNewSource = true;
		for( int i = 0 ; i < m_uAggroData.Count ; i++ )
		{
			if( m_uAggroData[ i ].Key == p_Source )
			{
				m_uAggroData[ i ] = new KeyValuePair<GameObject, uint>( p_Source, m_uAggroData[ i ].Value + p_iAggroValue );
				bNewSource = false;
				break;
			}
		}

		if( bNewSource == true )
		{
			m_uAggroData.Add( new KeyValuePair<GameObject, uint>( p_Source, p_iAggroValue ) );
		}

		// Finds the highest strictly positive score, with the first entry winning ties. If every
		// score is 0, the winner is null.
		uint uMaxAggro = 0;
		GameObject MaxAggroChar = null;
		for( int i = 0 ; i < m_uAggroData.Count ; i++ )
		{
			if( m_uAggroData[ i ].Value > uMaxAggro )
			{
				uMaxAggro = m_uAggroData[ i ].Value;
				MaxAggroChar = m_uAggroData[ i ].Key;
			}
		}

		if( m_NextAggroChar == MaxAggroChar )
		{
			return;
		}

		// With no current target, or when asked to act immediately, it sorts now so the winner is
		// index 0 for FindTarget. Otherwise it records the winner, and if that is not the current
		// target, it restarts the delayed switch. StopAllCoroutines also cancels any other
		// coroutine on this component.
		if( p_bImmedately == true || m_CharBaseScr.attackTarget == null )
		{
			m_uAggroData.Sort( AggroMemeberComparer );
			m_NextAggroChar = null;
		}
		else
		{
			m_NextAggroChar = MaxAggroChar;
			if( m_NextAggroChar != m_CharBaseScr.attackTarget.gameObject )
			{
				StopAllCoroutines();
				StartCoroutine( "AggroTargetChange" );
			}
		}
	}

	public void DisperseAggro( GameObject p_Source, uint p_iAggroValue )
	{
		for( int i = 0 ; i < m_uAggroData.Count ; i++ )
		{
			if( m_uAggroData[ i ].Key == p_Source )
			{
				// Zero, or an amount at or above the stored score, clears the score to 0 without
				// removing the entry. Otherwise it subtracts, which avoids uint underflow.
				if( p_iAggroValue == 0 || p_iAggroValue >= m_uAggroData[ i ].Value )
				{
					m_uAggroData[ i ] = new KeyValuePair<GameObject, uint>( p_Source, 0 );
				}
				else
				{
					m_uAggroData[ i ] = new KeyValuePair<GameObject, uint>( p_Source, m_uAggroData[ i ].Value - p_iAggroValue );
				}

				// The list is re-sorted only when the current target lost points, since only then
				// can the ranking at index 0 change.
				if( m_CharBaseScr.attackTarget != null && p_Source == m_CharBaseScr.attackTarget.gameObject )
				{
					m_uAggroData.Sort( AggroMemeberComparer );
				}
				break;
			}
		}
	}

	public void DisperseAllAggro()
	{
		// Forgets all aggro and the attack target in one step. Peace-state cleanup uses it when a
		// battle ends.
		m_uAggroData.Clear();
		m_CharBaseScr.SetAttackTarget( null, false );
	}

	public void SetCollisionDetection( bool p_bEnable )
	{
		m_NavMeshAgent.enabled = p_bEnable;
	}

	public override bool GetCollisionDetection()
	{
		return m_NavMeshAgent.enabled;
	}

	/// <summary>
	/// Same effect as SetCollisionDetection: it toggles the NavMesh agent directly.
	/// </summary>
	public void SetNaveMeshEnabled( bool sw )
	{
		m_NavMeshAgent.enabled = sw;
	}

	public eNpcState GetNpcState()
	{
		return m_npcState;
	}

	public float GetRemainSkillCoolTime()
	{
		return m_LinkSkillCoolTime;
	}

	public bool IsSkillCoolTime()
	{
		return m_LinkSkillCoolTime > 0.0f;
	}

	/// <summary>
	/// Defaults to zero, which ends the cooldown immediately. Proc_AttackState calls it that way.
	/// </summary>
	public void StartSkillCoolTime( float p_fCoolTime = 0.0f )
	{
		m_LinkSkillCoolTime = p_fCoolTime;
	}

	public void StopSkillCoolTime()
	{
		m_LinkSkillCoolTime = 0.0f;
	}

	/// <summary>
	/// Counts down the link cooldown and snaps it to exactly zero when it runs out. The AI wait
	/// timer counts down only while positive and may end slightly below zero.
	/// </summary>
	private void CheckSkillCoolTime()
	{
		if( IsSkillCoolTime() == true )
		{
			m_LinkSkillCoolTime -= Time.deltaTime;
			if( m_LinkSkillCoolTime <= 0.0f )
			{
				StopSkillCoolTime();
			}
		}

		if( m_fAIWaitTimer > 0.0f )
		{
			m_fAIWaitTimer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Waits 3 seconds before re-sorting, so a new aggro leader takes over only after the delay. A
	/// new leader arriving in between restarts the wait from GatherAggro.
	/// </summary>
	private IEnumerator AggroTargetChange()
	{
		yield return new WaitForSeconds( 3.0f );

		m_uAggroData.Sort( AggroMemeberComparer );
		m_NextAggroChar = null;
	}
}
