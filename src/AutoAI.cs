/*
 * Plays the player's character in auto battle: each frame it first advances the queued actions,
 * then moves from ready to play once the D-pad is not held. Whenever the current action has ended
 * it picks the nearest enemy and either walks toward it or attacks. An equipped skill whose
 * cooldown is over comes first; otherwise it steps through the normal-attack combo.
 * SetCharacter_Auto and SetRevivalState put it in eReady, StopAutoPlay switches it off and drops
 * all queued actions, and UseSkill goes straight to the attack-ready state with a chosen skill.
 */
using UnityEngine;

/// <summary>
/// 플레이어 캐릭터의 자동 전투 AI. 자동 진행 상태(eAutoProcessState)와 스탠스, 스킬 상태를 가집니다.
/// </summary>
public class AutoAI : NpcAI
{
    public enum eAutoProcessState { eNone, eReady, ePlay, eEnding }

    public eAutoProcessState m_eAutoPlayState = eAutoProcessState.eNone;
    public eATTACKCOMBO_TREE m_AtkComboTree;
    private PlayerInfo m_PlayerInfo;
    private int m_nStanceIndex;
    private int m_nComboIndex;

    // 플레이어는 NPC 상태 기계 대신 행동 큐와 자동 전투만 돌립니다.
    private new void Update()
    {
        // While the game holds everyone still, not even queued actions advance.
        if (m_CharBaseScr == null || m_ActionController == null || InGameManager.instance.DontMoveEveryOne())
            return;
        // Actions run before the death check, so a dead character's queued actions still play out.
        m_ActionController.UpdateActions();
        if (m_CharBaseScr.m_CharState == CHAR_STATE.DEATH)
            return;
        UI_DPad kDPad = InGameManager.instance.m_uiDPad;
        // A held D-pad keeps auto play waiting in eReady, so the player's own movement is not
        // overridden.
        if (m_eAutoPlayState == eAutoProcessState.eReady && (kDPad == null || !kDPad.bPressed))
            m_eAutoPlayState = eAutoProcessState.ePlay;
        // Only one decision is made per finished action: a new step starts only when the current
        // action reports eEND.
        if (m_eAutoPlayState == eAutoProcessState.ePlay && m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND)
            AutoPlayStep();
    }

    // 가장 가까운 적을 노려, 사거리 밖이면 다가가고 안이면 자동 스킬이 켜져 있을 때 장착한 스킬을 먼저 쓰고, 아니면 일반 공격 콤보를 이어 갑니다.
    private void AutoPlayStep()
    {
        CharacterBase kTarget = null;
        float fBest = float.MaxValue;
        foreach (CharacterBase kChar in NpcManager.instance.GetNpcTargetsBySpwaned())
        {
            // Squared distances are only compared with each other, so no square root is needed;
            // characters on the same team are skipped by IsEnemy.
            float fSqr = (kChar.m_MyObj.position - m_CharBaseScr.m_MyObj.position).sqrMagnitude;
            if (CharacterBase.IsEnemy(m_CharBaseScr, kChar) && fSqr < fBest)
            {
                fBest = fSqr;
                kTarget = kChar;
            }
        }
        if (kTarget == null)
            return;
        m_CharBaseScr.SetAttackTarget(kTarget, true);
        int nAutoSkill = GetAutoSkill();
        int nSkill = nAutoSkill > 0 ? nAutoSkill : PlayerManager.instance.GetCurNormalAttack(m_CharBaseScr, m_nComboIndex);
        CAttackInfo kAttack = m_CharBaseScr.GetAttackInfo(nSkill);
        // A skill with no loaded info is treated as having a range of 1.
        float fRange = kAttack != null ? kAttack.skillinfo.skill_Dist : 1.0f;
        if (!GetAvailableRange(fRange))
        {
            // When out of range, the character only moves this step, stopping at the attack range;
            // the attack comes on a later step.
            SetMoveState(kTarget.m_MyObj.position, null, fRange);
            return;
        }
        m_CharBaseScr.m_currSkillIndex = nSkill;
        if (nAutoSkill == 0)
            m_nComboIndex = (m_nComboIndex + 1) % System.Math.Max(1, PlayerManager.instance.GetMaxNormalAttackCount(m_CharBaseScr, m_nStanceIndex));
        SetAttackReadyCompleteState(nSkill);
    }

    // 자동 스킬이 켜져 있으면 장착한 스킬 중 쿨타임이 끝난 첫 스킬 (없으면 0).
    private int GetAutoSkill()
    {
        if (!PlayerManager.instance.m_bAutoPlay_SKill || m_PlayerInfo.curSkillSlots == null)
            return 0;
        for (int i = 0; i < m_PlayerInfo.curSkillSlots.Length; ++i)
        {
            // A slot value of 0 or less counts as empty; slots are checked in order, and the first
            // loaded skill with cooldown at or below 0 wins.
            CAttackInfo kInfo = m_PlayerInfo.curSkillSlots[i] > 0 ? m_CharBaseScr.GetAttackInfo((int)m_PlayerInfo.curSkillSlots[i]) : null;
            if (kInfo != null && kInfo.skillinfo.fCheckCoolTime <= 0.0f)
                return (int)m_PlayerInfo.curSkillSlots[i];
        }
        return 0;
    }

    // 스킬 버튼: 지금 행동을 끊고(끊을 수 없으면 다음에) 그 스킬을 지금 노리는 적에게 씁니다.
    public void UseSkill(int nSkill)
    {
        // The skill index is set before entering the attack-ready state, so the hit uses this
        // skill.
        m_CharBaseScr.m_currSkillIndex = nSkill;
        SetAttackReadyCompleteState(nSkill);
    }

    public void SetCharacter_Auto(PlayerInfo p_Info)
    {
        m_PlayerInfo = p_Info;
        // Starting in eReady means Update waits for the D-pad to be released before playing.
        m_eAutoPlayState = eAutoProcessState.eReady;
    }

    public override PlayerInfo GetPlayProp() { return m_PlayerInfo; }

    public eAutoProcessState GetAutoPlayState() { return m_eAutoPlayState; }
    public eAutoProcessState GetAutoState() { return m_eAutoPlayState; }
    public void SetAutoPlayState(eAutoProcessState eState) { m_eAutoPlayState = eState; }
    public int GetStanceForIndex() { return m_nStanceIndex; }

    public bool CheckMontionStateChange()
    {
        return m_CharBaseScr != null && m_CharBaseScr.m_bMotionCancel;
    }

    public void StopAutoPlay()
    {
        m_eAutoPlayState = eAutoProcessState.eNone;
        // Clearing the action queue stops the character at once instead of after its current
        // action.
        m_ActionController.RemoveAllAction();
    }

    public void SetMoveState(Vector3 p_TargetPos, float p_fStopDistance)
    {
        SetMoveState(p_TargetPos, null, p_fStopDistance);
    }

    public void SetRevivalState()
    {
        m_CharBaseScr.SetCharRevival();
        // After revival it goes back to eReady and waits again for the D-pad.
        m_eAutoPlayState = eAutoProcessState.eReady;
    }
}
