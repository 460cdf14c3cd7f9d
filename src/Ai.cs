/*
 * Defines the shared base for character AI. Subclasses supply navigation-mesh control, target
 * searches, NPC and player property lookups, and skill cooldown handling. The base keeps the AI
 * type, a pool of NpcAction objects and an event callback. Init must run before the pool or
 * callback is used: it builds the pool and stores the callback that OnEvent later forwards actions
 * to. End clears and drops the pool, so Init has to run again before the pool is reused.
 * Action_GuideInfo is a plain holder of integer fields passed to CheckActionGuide.
 */
using UnityEngine;
using System.Collections.Generic;

abstract public class AI : ObteVex.KSMono
{
    public eAIType              m_eType;
    /// <summary>
    /// OnEvent passes its own parameter by ref. A handler that reassigns the reference therefore
    /// changes only that parameter, not the variable of whoever called OnEvent.
    /// </summary>
    public delegate void        OnAiEventEnd( ref NpcAction p_Action );

    /// <summary>
    /// Null until Init runs, and null again after End.
    /// </summary>
    public ObjectPool<NpcAction>   m_Ai_ActionPool      = null;
	public MOTION_STATE             m_eEndMotionState;
    public eMoveType                m_eMoveType;
	public float					m_fCorrectionSpeed;
	/// <summary>
	/// Backs nUniqueID and stays 0 until something assigns it.
	/// </summary>
	private int						m_nUniqueID = 0;
	public int						m_OriginalNavMeshavoidancePriority;
	public bool						m_OnlineUser = false;
	public PATTERN_TARGET_STATE     m_ePatternState;

    /// <summary>
    /// When left null, OnEvent does nothing with the actions it is given.
    /// </summary>
    public OnAiEventEnd         m_AiEventCallBack = null; 

    abstract public CharacterBase           GetCharacterBase();
    abstract public NpcActionController     GetAIController();
    abstract public bool                    GetAvailableRange(float range);
    abstract public void                    SetNavMeshAgent(bool bTurnOn);
	abstract public void					SetNavMeshAgent(bool bTurnOn  , Vector3 DestPosition);
	abstract public void					SetNavMeshAgentSpeed();
    abstract public void                    SetNavMeshobstacleAvoidanceType(ObstacleAvoidanceType p_eType);
    abstract public void                    SetNavMeshavoidancePriority(int p_iPriority);
	abstract public void					RollBackNavMeshavoidancePriority();
    abstract public void                    SampleNavMesh(out NavMeshHit hit);
    abstract public bool                    RayCastNavMesh(Vector3 p_TargetPos, out NavMeshHit hit);
	abstract public void					GetNavMeshPath(Vector3 p_TargetPos, ref NavMeshPath p_Paths);
	abstract public Vector3					GetNavMeshAgentDest();
	abstract public float					GetNavMeshAgentSpeed();
	abstract public void					FreezeRotate(bool p_bOn);
	abstract public bool 					HasPath();
	abstract public void					NavMeshAgentMove(Vector3 p_Offset);
	abstract public NavMeshPathStatus		NavPathState();
    abstract public List<CharacterBase>     FindTarget(eTargetState p_TargetState, eCharacter[] p_TargetClass, int p_AggroRank);
    abstract public void                    SetAniEnd(MOTION_STATE eMotionState);

    abstract public NpcInfo.NpcProp         GetNpcProp();
    abstract public PlayerInfo              GetPlayProp();
    abstract public PlayerNpcInfo.PlayerNpcProp     GetPlayerNpcProp();

    abstract public void                    CheckActionGuide(Action_GuideInfo kActuinGuide);

    abstract public List<CharacterBase>     FindFriendlyTarget();       //! @brief 우호적인 Npc 찾기
    abstract public List<CharacterBase>     FindAllMyTeamTarget();      //! @brief 나포함 우호적인 Npc 찾기
    abstract public List<CharacterBase>     FindEnemyTarget(eTargetState p_TargetState);        //! @brief 적대적인 Npc 찾기

    abstract public bool                    CheckCurrentTargetHostile();        //! @brief 현재 타겟이 AI에게 적대적인지?
    abstract public CharacterBase           FindAttackNearTarget(List<CharacterBase> listCharacterBase);
    abstract public CharacterBase           FindRecoverySingleTarget(double kActionCondition_Value, List<CharacterBase> kListTarget);
    abstract public CharacterBase           FindRecoveryPartyTarget(double kActionCondition_Value, List<CharacterBase> kListTarget);

    abstract public void                    NewSkillCoolTimeSetting(int nSkillId);

    abstract public bool                    IsBattle();
    abstract public bool                    GetCollisionDetection();
    public void Init(eAIType p_eType, OnAiEventEnd p_Callback)
    {
        // The delegate gives the pool a way to build new NpcAction instances. Calling Init again
        // replaces the current pool object with a new one.
        m_Ai_ActionPool = new ObjectPool<NpcAction>(delegate() { return new NpcAction(); }, 8);
        m_eType = p_eType;

        m_AiEventCallBack = p_Callback;
    }

    /// <summary>
    /// Virtual so subclasses can extend teardown. The null check lets End run before Init or twice
    /// in a row without throwing.
    /// </summary>
    public virtual void End()
    {
        if (m_Ai_ActionPool != null)
        {
            m_Ai_ActionPool.Clear();
        }

        // After this, code that draws from the pool needs Init again. OnEvent keeps working
        // because it only uses the callback.
        m_Ai_ActionPool = null;
    }

    /** Ai 객체 고유번호
     * 4vs 모드 진영 판단 기준??
     * */
	public int	nUniqueID
	{
		get { return m_nUniqueID; }
		set { m_nUniqueID = value; }
	}

    /// <summary>
    /// Forwards the action to the callback stored by Init. When no callback is set, the action is
    /// dropped without any error.
    /// </summary>
    public void OnEvent(NpcAction p_Action)
    {
        if (m_AiEventCallBack != null)
        {
            m_AiEventCallBack(ref p_Action);
        }
    }
}

public class Action_GuideInfo
{
    public int nIndex;
    public int nAction_Type;
    public int nTarget_Starte;
    public int nCondition_Type;
    public int nCondition_Value;
    public int nCondition_Standards;

    public Action_GuideInfo()
    {
    }
}
