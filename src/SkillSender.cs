/*
 * Resolves a skill into hits. The position-based DoSkill gathers live candidates through
 * GetAllTargets, keeps those in range and inside the skill's cone, and hands them to
 * ApplyToTargets; the list-based DoSkill passes its given targets straight through. Both clear and
 * refill m_listTargetsInRange, which GetTargetsInRange reads back. The exception list persists
 * until ClearExceptionTarget, so every DoSkill in between skips those characters.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

/// <summary>
/// 스킬 판정: 스킬 범위(area_Size, area_Angle) 안의 대상을 찾아 데미지와 버프를 줍니다.
/// 마지막 판정에 맞은 대상은 GetTargetsInRange 로 얻습니다.
/// </summary>
public class SkillSender : KSMono
{
    /// <summary>
    /// Results of the most recent DoSkill. GetTargetsInRange returns this same instance, so a
    /// caller holding it sees it emptied and refilled by the next call.
    /// </summary>
    private List<CharacterBase> m_listTargetsInRange = new List<CharacterBase>();
    private List<CharacterBase> m_listException = new List<CharacterBase>();

    public void AddExceptionTarget(CharacterBase kChar)
    {
        if (kChar != null && !m_listException.Contains(kChar))
            m_listException.Add(kChar);
    }

    public void ClearExceptionTarget()
    {
        m_listException.Clear();
    }

    public List<CharacterBase> GetTargetsInRange()
    {
        return m_listTargetsInRange;
    }

    // 살아 있는 모든 캐릭터 중 공격자 입장에서 eState 에 맞는 대상.
    public List<CharacterBase> GetAllTargets(CharacterBase kAttacker, eTargetState eState)
    {
        List<CharacterBase> listAll = new List<CharacterBase>();
        if (PlayerManager.instance.m_PlayerInfo != null)
            for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
                listAll.Add(PlayerManager.instance.m_PlayerInfo[i].playerCharBase);
        listAll.AddRange(NpcManager.instance.m_monsterCharObjects);
        listAll.AddRange(NpcManager.instance.m_PlayerSummonObjs);

        List<CharacterBase> listTarget = new List<CharacterBase>();
        for (int i = 0; i < listAll.Count; ++i)
        {
            CharacterBase kChar = listAll[i];
            // A character can appear in more than one source list, so the Contains check keeps it
            // from being counted twice; null, dead and inactive entries are dropped.
            if (kChar == null || kChar.m_CharState == CHAR_STATE.DEATH || !kChar.gameObject.activeSelf || listTarget.Contains(kChar))
                continue;
            bool bEnemy = CharacterBase.IsEnemy(kAttacker, kChar);
            // Any eState other than these three matches nothing; when called from DoSkill,
            // TargetState has already turned eNONE into eHOSTILE.
            if ((eState == eTargetState.eHOSTILE && bEnemy) || (eState == eTargetState.eFRIENDLY && !bEnemy)
                || (eState == eTargetState.eMYSELF && kChar == kAttacker))
                listTarget.Add(kChar);
        }
        return listTarget;
    }

    public void DoSkill(CharacterBase kAttacker, GameObject kTarget, SkillDataInfo.SkillInfo kSkill, int nHitIndex, bool bDot = false)
    {
        Vector3 vPos = kTarget != null ? kTarget.transform.position : kAttacker.m_MyObj.transform.position;
        DoSkill(kAttacker, vPos, kSkill, nHitIndex, bDot);
    }

    // 정해진 대상들에게 바로 판정합니다.
    public void DoSkill(CharacterBase kAttacker, List<CharacterBase> listTargets, SkillDataInfo.SkillInfo kSkill, bool bDot)
    {
        // No distance, angle, death or target-state filter is applied on this path, and the hit
        // index passed on is always 0.
        m_listTargetsInRange.Clear();
        for (int i = 0; i < listTargets.Count; ++i)
            if (listTargets[i] != null && !m_listException.Contains(listTargets[i]))
                m_listTargetsInRange.Add(listTargets[i]);
        ApplyToTargets(kAttacker, kSkill, 0, bDot, TargetState(kSkill));
    }

    private static eTargetState TargetState(SkillDataInfo.SkillInfo kSkill)
    {
        return kSkill.target_State == eTargetState.eNONE ? eTargetState.eHOSTILE : kSkill.target_State;
    }

    public void DoSkill(CharacterBase kAttacker, Vector3 vCenter, SkillDataInfo.SkillInfo kSkill, int nHitIndex, bool bDot = false)
    {
        m_listTargetsInRange.Clear();
        // The list is cleared before this return, so a null attacker or skill leaves
        // GetTargetsInRange empty.
        if (kAttacker == null || kSkill == null)
            return;
        eTargetState eState = TargetState(kSkill);
        List<CharacterBase> listTarget = GetAllTargets(kAttacker, eState);
        // Distance is measured from vCenter, but the cone faces the attacker's forward, even when
        // vCenter is a target's position.
        Vector3 vForward = kAttacker.m_MyObj.transform.forward;
        float fRange = kSkill.area_Size > 0 ? kSkill.area_Size : 1.0f;
        for (int i = 0; i < listTarget.Count; ++i)
        {
            CharacterBase kChar = listTarget[i];
            if (m_listException.Contains(kChar))
                continue;
            Vector3 vDir = kChar.m_MyObj.transform.position - vCenter;
            // Height is ignored. Example: area_Size 3 with both body radii 0.5 reaches targets
            // whose centre lies up to 4 units from vCenter; an area_Size of 0 falls back to 1.
            vDir.y = 0;
            // 사거리는 NpcAI.GetAvailableRange 처럼 두 몸 반지름을 더해 가장자리끼리 잽니다.
            if (vDir.magnitude > fRange + kChar.GetRadius() + kAttacker.GetRadius())
                continue;
            // The cone applies only for angles strictly between 0 and 360 and allows half the
            // angle to each side, so 90 allows 45 degrees either way. A target almost exactly on
            // vCenter passes regardless of direction.
            if (kSkill.area_Angle > 0 && kSkill.area_Angle < 360 && vDir.sqrMagnitude > 0.0001f
                && Vector3.Angle(vForward, vDir) > kSkill.area_Angle * 0.5f)
                continue;
            m_listTargetsInRange.Add(kChar);
        }
        ApplyToTargets(kAttacker, kSkill, nHitIndex, bDot, eState);
    }

    private void ApplyToTargets(CharacterBase kAttacker, SkillDataInfo.SkillInfo kSkill, int nHitIndex, bool bDot, eTargetState eState)
    {
        // listStatus and nStatusNum are shared by reference across all targets, so each
        // BuffLinkSkill call sees what the earlier ones added.
        List<long> listStatus = new List<long>();
        int nStatusNum = 0;
        for (int i = 0; i < m_listTargetsInRange.Count; ++i)
        {
            CharacterBase kChar = m_listTargetsInRange[i];
            // Only hostile skills deal damage and check for death; friendly and self skills only
            // buff.
            if (eState == eTargetState.eHOSTILE)
            {
                kChar.GetHitSkill(kAttacker, kSkill, nHitIndex, bDot);
                kChar.CheckDie(DIE_TYPE.eDIE_NORMAL);
            }
            // A target killed by this hit gets no buff.
            if (kChar.m_CharState != CHAR_STATE.DEATH)
                kChar.BuffLinkSkill(kAttacker, kSkill, nHitIndex, false, ref listStatus, ref nStatusNum);
        }
    }
}
