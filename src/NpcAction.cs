/*
 * Runs one NPC action from the moment it starts until it ends. StartAction sets the state to
 * ePLAY, and each UpdateAction call then runs movement, a skill, or a timed reaction. When the
 * action finishes, EndAction sets the character to idle, marks the action as ended with the end
 * callback, and notifies the owning AI. If the character is missing or dead, the action stops
 * without notifying the AI. Init clears the owner, callback and state so a pooled object can be
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI 행동 하나 (이동/스킬/반응/이펙트). NpcActionController 의 큐에 들어가 차례로 실행됩니다.
/// </summary>
public class NpcAction : PoolItem
{
    public enum eNpcActionGrade { eBASE, ePATTERN, eTIMETRIGER }
    public enum eNpcActionState { eREADY, ePLAY, eEND }
    public enum eNpcActionType { eMOVING, eSKILL, eREACTION, eEFFECT }
    public enum eNPpcActionType { eBASICATTACK, eNORMALATTACK, eSKILLATTACK, eSINGLEBUFF, ePARTYBUFF, eSINGLERECOVERY, ePARTYRECOVERY, eBEATTACKTED }
    public enum eMovingType { eMOVE, eGUARD, eGUARD_MOVING, eATTACK_READY }
    public enum eEffectType { eCONNECT, eREACTION }
    public enum eSkillType { eSELECT }
    public enum eNpcPatternState { eREADY, ePLAY, eEND }

    public AI m_Owner;
    public eNpcActionGrade m_eGrade;
    public eNpcActionState m_eNpcActionState = eNpcActionState.eREADY;
    /// <summary>
    /// For a move, values 0 to 2 are the target position. For a skill or effect, value 0 is the
    /// skill index.
    /// </summary>
    public KeyValuePair<int, float[]> m_ActionTypeAndInfo;
    /// <summary>
    /// For a move, the key selects which value is the stop distance.
    /// </summary>
    public KeyValuePair<int, float[]> m_TargetTypeAndInfo;
    public bool m_bCancelAble;
    public System.Action m_EndCallBack;

    /// <summary>
    /// Even a zero stop distance ends a move within 0.1 units, so the NPC does not jitter on the
    /// target.
    /// </summary>
    private const float MIN_STOP_DISTANCE = 0.1f;
    private const float DEFAULT_SKILL_TIME = 1.0f;
    private const float REACTION_TIME = 0.5f;
    /// <summary>
    /// m_fElapsed and m_fDuration are timers, and m_bHit keeps the hit to a single one per run.
    /// StartAction resets all three.
    /// </summary>
    private float m_fElapsed;
    private float m_fDuration;
    private bool m_bHit;

    public override void Init()
    {
        m_Owner = null;
        m_eNpcActionState = eNpcActionState.eREADY;
        m_EndCallBack = null;
    }

    public void InitAction(AI p_Owner, eNpcActionGrade p_eGrade, int p_nActionType, float[] p_ActionInfo, int p_nTargetType, float[] p_TargetInfo, bool p_bCancelAble = true, System.Action p_EndCallBack = null)
    {
        m_Owner = p_Owner;
        m_eGrade = p_eGrade;
        m_ActionTypeAndInfo = new KeyValuePair<int, float[]>(p_nActionType, p_ActionInfo);
        m_TargetTypeAndInfo = new KeyValuePair<int, float[]>(p_nTargetType, p_TargetInfo);
        m_bCancelAble = p_bCancelAble;
        m_EndCallBack = p_EndCallBack;
        m_eNpcActionState = eNpcActionState.eREADY;
    }

    public void StartAction()
    {
        m_eNpcActionState = eNpcActionState.ePLAY;
        m_fElapsed = m_fDuration = 0.0f;
        m_bHit = false;
    }

    // 실행 중인 행동을 한 프레임 진행합니다. 끝나면 eEND 가 되고 AI 에 알립니다.
    public void UpdateAction(float fDeltaTime)
    {
        if (m_eNpcActionState != eNpcActionState.ePLAY)
            return;
        CharacterBase kChar = m_Owner != null ? m_Owner.GetCharacterBase() : null;
        // A dead or missing character stops the action through StopAction only, so the AI's
        // OnEvent is not called.
        if (kChar == null || kChar.m_CharState == CHAR_STATE.DEATH)
        {
            StopAction();
            return;
        }
        m_fElapsed += fDeltaTime;
        switch ((eNpcActionType)m_ActionTypeAndInfo.Key)
        {
            case eNpcActionType.eMOVING:
                UpdateMoving(kChar, fDeltaTime);
                break;
            case eNpcActionType.eSKILL:
            case eNpcActionType.eEFFECT:
                UpdateSkill(kChar);
                break;
            // eREACTION and any unknown type play the hit motion for 0.5 seconds.
            default:
                kChar.SetChangeMotionState(MOTION_STATE.eMOTION_BEATTACKED);
                if (m_fElapsed >= REACTION_TIME)
                    EndAction(kChar);
                break;
        }
    }

    // 목표 위치(값 0~2)로 달립니다. 멈춤 거리는 대상 정보 0번 (경계 이동은 1번 반경).
    private void UpdateMoving(CharacterBase kChar, float fDeltaTime)
    {
        float[] arrPos = m_ActionTypeAndInfo.Value;
        float[] arrStop = m_TargetTypeAndInfo.Value;
        // For example, with the eGUARD key and values {2, 5}, the move stops within 5 units.
        int nStop = m_TargetTypeAndInfo.Key == (int)eMovingType.eGUARD ? 1 : 0;
        float fStop = arrStop != null && arrStop.Length > nStop ? arrStop[nStop] : 0.0f;
        Vector3 vTarget = new Vector3(arrPos[0], arrPos[1], arrPos[2]);
        Vector3 vDir = vTarget - kChar.m_MyObj.position;
        vDir.y = 0.0f;
        float fDist = vDir.magnitude;
        if (fDist <= Mathf.Max(fStop, MIN_STOP_DISTANCE))
        {
            EndAction(kChar);
            return;
        }
        DamageCalculationData kData = kChar.damageCalculationData;
        // For example, with an add of 5, a ratio of 20 and an attribute ratio of 10, the speed is
        // 5 × 1.3 = 6.5 per second.
        float fSpeed = kData == null ? 1.0f : kData.fTOTAL_MOVESPEED_ADD * (1.0f + (kData.fTOTAL_MOVESPEED_RATIO + kData.dSUMMONATTRIBUTE_RUN_SPEED_RATIO) * 0.01f);
        kChar.LookAtY(vTarget);
        kChar.SetChangeMotionState(MOTION_STATE.eMOTION_RUN);
        // The step is capped at the remaining distance so the NPC never overshoots the target.
        kChar.Move(vDir / fDist * Mathf.Min(fDist, fSpeed * fDeltaTime), eAffectCode.eNONE, eSkillActionType.eMOVEMENT);
    }

    // 스킬(값 0 = 스킬 번호): 애니메이션 시간의 절반에서 한 번 맞히고, 끝나면 쿨타임을 겁니다.
    private void UpdateSkill(CharacterBase kChar)
    {
        CAttackInfo kAttack = kChar.GetAttackInfo((int)m_ActionTypeAndInfo.Value[0]);
        // The zero duration marks the first frame, which sets up the skill index, the duration,
        // the facing and the motion once.
        if (m_fDuration <= 0.0f)
        {
            kChar.m_currSkillIndex = (int)m_ActionTypeAndInfo.Value[0];
            m_fDuration = kAttack != null && kAttack.skillinfo.aniTime > 0 ? kAttack.skillinfo.aniTime : DEFAULT_SKILL_TIME;
            if (kChar.attackTarget != null)
                kChar.LookAtY(kChar.attackTarget.m_MyObj.position);
            kChar.SetChangeMotionState(MOTION_STATE.eMOTION_SKILL);
        }
        // With a 1 second animation, the hit lands on the first frame at or after 0.5 seconds.
        if (!m_bHit && m_fElapsed >= m_fDuration * 0.5f)
        {
            m_bHit = true;
            kChar.HitPoint_Attack(0);
        }
        if (m_fElapsed < m_fDuration)
            return;
        if (kAttack != null)
            kAttack.skillinfo.fCheckCoolTime = kAttack.skillinfo.coolTime;
        EndAction(kChar);
    }

    private void EndAction(CharacterBase kChar)
    {
        kChar.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
        StopAction();
        // The AI is notified after the end callback has already run.
        m_Owner.OnEvent(this);
    }

    public void StopAction()
    {
        // Once eEND is set, the end callback cannot fire a second time.
        if (m_eNpcActionState == eNpcActionState.eEND)
            return;
        m_eNpcActionState = eNpcActionState.eEND;
        if (m_EndCallBack != null)
            m_EndCallBack();
    }
}
