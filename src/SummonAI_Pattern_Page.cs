/*
 * Runs one page of the newer pattern format for a character driven by an AI. Each frame UpdatePage
 * scans the page's entries in order and runs four checks on each: a start-delay countdown with a
 * percentage roll, a skill cool-down check, a target search that assigns an attack target (it
 * passes only for a hero owner), and a priority check against the running entry. The first
 * candidate that passes all four is started, unless an attack or another entry is already playing,
 * in which case the scan stops. Starting an entry prepares it, sets its pattern, and marks START
 * on this page and on the owning NpcAI or HeroNpcAI. CheckNextPageStartCondition tests whether the
 * following page may begin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Entries are added without a page-index check and are chosen by UpdatePage's checks rather than
/// by a chain.
/// </summary>
public class SummonAI_Pattern_Page
{
    HeroNpcAI m_HeroNpcAI   = null;
    NpcAI m_NpcAI = null;
    /// <summary>
    /// Owner AI used for the NpcProp, skill cool-downs and the current action. Its exact type
    /// decides hero or NPC handling in Check_AttackPlaying.
    /// </summary>
    AI m_CharAi = null;

    public uint m_nCurPatternActionIndex = 0;
    public uint m_nCurPatternPageIndex = 0;

    public bool m_bEndActionActive = false;
    public float m_fCoolStartTime = 0.0f;

    PDT_PATTERN_TYPE m_ePdtStartPatterntype = PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_NONE;

    public List<NpcAI_PatternInfo.NpcAINewPatternData> m_PatternPageDatas = null;

    /// <summary>
    /// Start time of a TIME wait in CheckNextPageStartCondition; 0 means no wait is running.
    /// </summary>
    public float m_fEndConditiontime = 0.0f;

    public PATTERN_TARGET_STATE m_ePatternState = PATTERN_TARGET_STATE.ePATTERN_TARGET_NONE;
    public SummonAI_Pattern_Page m_NextPagePattern = null;

    public NpcAI_PatternInfo.NpcAINewPatternData m_CurPattern = null;

    /// <summary>
    /// Read once in the constructor; its m_NewPatternSkillId list decides which skills hero entries
    /// may use.
    /// </summary>
    NpcInfo.NpcProp m_NpcProp = null;

    /// <summary>
    /// CharAi must be non-null, because its NpcProp is read here.
    /// </summary>
    public SummonAI_Pattern_Page(NpcAI p_NpcAI, HeroNpcAI p_HeroNpcAI, uint nPatternIndex, AI CharAi)
    {
        m_HeroNpcAI = p_HeroNpcAI;
        m_NpcAI = p_NpcAI;
        m_nCurPatternPageIndex = nPatternIndex;
        m_bEndActionActive = false;
        m_fCoolStartTime = 0.0f;
        m_PatternPageDatas = new List<NpcAI_PatternInfo.NpcAINewPatternData>();

        m_ePdtStartPatterntype = PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_NONE;
        m_ePatternState = PATTERN_TARGET_STATE.ePATTERN_TARGET_NONE;
        m_fEndConditiontime = 0.0f;

        m_CharAi = CharAi;
        m_NpcProp = m_CharAi.GetNpcProp();
    }

    /// <summary>
    /// Every entry is appended, including null data and entries whose index differs from this
    /// page's.
    /// </summary>
    public void AddPatternDataIndex(uint nPatternIndex, NpcAI_PatternInfo.NpcAINewPatternData data)
    {
        m_PatternPageDatas.Add(data);
        if (m_nCurPatternPageIndex == nPatternIndex)
        {
            if (data != null)
            {

            }
        }
    }

    /// <summary>
    /// Sets each entry's start delay to its PageStart_COnditionValue, the same value a lost rate
    /// roll restores.
    /// </summary>
    public void InitPatternStartDealyTIme()
    {
        for (int i = 0; i < m_PatternPageDatas.Count; i++)
            m_PatternPageDatas[i].m_fStartDealylTime = m_PatternPageDatas[i].m_PatternTableData.PageStart_COnditionValue;
    }

    /// <summary>
    /// Clears the cool-down of each entry's first skill. The key is the first info value of the
    /// entry's first action and indexes the character's m_AttackInfos, so each entry needs at least
    /// one action.
    /// </summary>
    public void InitPatternSkillCoolTime()
    {
        int Key;
        for (int i = 0; i < m_PatternPageDatas.Count; i++)
        {
            Key = (int)m_PatternPageDatas[i].m_listPatternActions[0].m_ActionTypeAndInfo.Value[0];
            m_CharAi.GetCharacterBase().m_AttackInfos[Key].skillinfo.fCheckCoolTime = 0.0f;
        }
    }

    /// <summary>
    /// The condition kind comes from the next page's first entry, while the TIME and HP thresholds
    /// come from this page's first entry. TIME returns true once more than the value in seconds has
    /// passed since the first call. Every other kind, including unknown ones, returns true at once.
    /// Returns false on the last page.
    /// </summary>
    public bool CheckNextPageStartCondition(bool p_bStartOnly = false)
    {
        int i = 0;

        bool bStartConditionMet = false;

        if (m_NextPagePattern == null)
            return false;

        switch ((PDT_START_CONDITION)m_NextPagePattern.m_PatternPageDatas[0].m_PatternTableData.PageStart_COndition)
        {
            case PDT_START_CONDITION.ePDT_STARTCONDITION_NONE:
                bStartConditionMet = true;
                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_TIME:
                {
                    if (m_PatternPageDatas[i].m_PatternTableData.PageStart_COnditionValue >= 0 && m_fEndConditiontime == 0.0f)
                    {
                        m_fEndConditiontime = Time.time;
                    }
                    if (Time.time - m_fEndConditiontime > m_PatternPageDatas[i].m_PatternTableData.PageStart_COnditionValue)
                    {
                        m_fEndConditiontime = 0.0f;
                        bStartConditionMet = true;
                    }
                }
                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_HP:
                {
                    float fCurrHp = 0.0f;
                    float fMaxHp = 0.0f;

                    if (m_HeroNpcAI == null)
                    {
                        fCurrHp = (float)m_NpcAI.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT;
                        fMaxHp = (float)m_NpcAI.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT;
                    }
                    else
                    {
                        fCurrHp = (float)m_HeroNpcAI.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT;
                        fMaxHp = (float)m_HeroNpcAI.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT;
                    }

                    // With value 50 and max HP 800, the condition holds at 400 HP or less.
                    if (fCurrHp <= fMaxHp * (m_PatternPageDatas[i].m_PatternTableData.PageStart_COnditionValue / 100.0f))
                    {
                        bStartConditionMet = true;
                    }
                }
                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_SUMMON_NPC:
                bStartConditionMet = true;
                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_MAP_OBJECT:
                bStartConditionMet = true;

                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_BUFF:
                bStartConditionMet = true;
                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_DEBUFF:
                bStartConditionMet = true;
                break;
            case PDT_START_CONDITION.ePDT_STARTCONDITION_ENDLESS:
                bStartConditionMet = true;
                break;
            default:
                bStartConditionMet = true;
                break;
        }

        return bStartConditionMet;
    }

    /// <summary>
    /// nRate runs from 0 to 100 inclusive, so a rate of 100 or more always passes and a negative
    /// rate never does.
    /// </summary>
    public bool CheckRate(int p_iRate)
    {
        int nRate = UnityEngine.Random.Range(0, 101 /*0 ~ 100*/);

        return (p_iRate >= nRate) ? true : false;
    }
    /// <summary>
    /// Mirrors the state onto the hero owner when it is set, otherwise onto the NPC owner.
    /// </summary>
    public void SetPatternState(PATTERN_TARGET_STATE kPattern_Target_State)
    {
        if (m_HeroNpcAI == null)
            m_NpcAI.m_ePatternState = kPattern_Target_State;
        else
            m_HeroNpcAI.m_ePatternState = kPattern_Target_State;
    }

    /// <summary>
    /// True only while a chosen entry reports ePLAY; a finished entry or no chosen entry does not
    /// block a new start.
    /// </summary>
    public bool CheckIsPatternPlaying()
    {
        bool bIsHero = (typeof(HeroNpcAI) == m_CharAi.GetType()) ? true : false;

        if (m_CurPattern == null)
            return false;

        if (m_CurPattern.m_PatternState == NpcAction.eNpcPatternState.ePLAY)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the owner's current action. Basic and skill attacks, recoveries and buffs block only
    /// while in ePLAY; being attacked blocks in any state. Having no action, or any other action
    /// kind, does not block. Hero handling needs the exact type HeroNpcAI; any other type is cast
    /// to NpcAI.
    /// </summary>
    public bool Check_AttackPlaying()
    {
        bool bIsHero = (typeof(HeroNpcAI) == m_CharAi.GetType()) ? true : false;
        NpcAction pAction = null;
        if (bIsHero)
        {
            pAction = ((HeroNpcAI)m_CharAi).m_ActionController.GetAction();
        }
        else
        {
            pAction = ((NpcAI)m_CharAi).m_ActionController.GetAction();
        }


        if (pAction == null)
            return false;

        switch (pAction.m_ActionTypeAndInfo.Key)
        {
            case (int)NpcAction.eNPpcActionType.eBASICATTACK:
            case (int)NpcAction.eNPpcActionType.eSKILLATTACK:
            case (int)NpcAction.eNPpcActionType.eSINGLERECOVERY:
            case (int)NpcAction.eNPpcActionType.ePARTYRECOVERY:
            case (int)NpcAction.eNPpcActionType.eSINGLEBUFF:
            case (int)NpcAction.eNPpcActionType.ePARTYBUFF:
                {
                    if (pAction.m_eNpcActionState == NpcAction.eNpcActionState.ePLAY)
                        return true;
                }
                break;
            case (int)NpcAction.eNPpcActionType.eBEATTACKTED:
                {
                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// A failing check moves on to the next entry. The delay check runs first and counts down on
    /// every scan, so entries up to the chosen one lose frame time this update while entries after
    /// it do not. The target check assigns the hero's attack target before the playing checks, so a
    /// target can be set even when nothing starts.
    /// </summary>
    public void UpdatePage()
    {

        for (int i = 0; i < m_PatternPageDatas.Count; ++i)
        {
            if (CheckPatternDealyTIme(m_PatternPageDatas[i]) == false)
                continue;

            if (CheckPatternActionCoolTime(m_PatternPageDatas[i]) == false)
                continue;

            if (CheckPatternActionType(m_PatternPageDatas[i]) == false)
                continue;

            if (CheckSamePatternAction(m_PatternPageDatas[i]) == false)
                continue;

            // Once a candidate qualifies, an attack or entry that is already playing ends the
            // whole scan for this frame, not just this entry.
            if (Check_AttackPlaying())
                return;

            if (CheckIsPatternPlaying() == true)
            {
                return;
            }

            {
                // Only one entry starts per update; the loop breaks after it.
                m_CurPattern = m_PatternPageDatas[i];
                m_CurPattern.ReadyForAction();
                m_CurPattern.SetPattern();

                SetPatternState(PATTERN_TARGET_STATE.ePATTERN_TARGET_START);
                m_ePatternState = PATTERN_TARGET_STATE.ePATTERN_TARGET_START;
            }
            break;
        }
    }

    /// <summary>
    /// Priority by Action_Index: a candidate may replace the running entry only when its index is
    /// lower, and in that case the running entry is cancelled here, before the playing checks in
    /// UpdatePage. Equal or higher indexes are refused. For example, with running index 3,
    /// candidate 1 cancels it and passes, while candidate 3 or 5 fails. With no running entry,
    /// every candidate passes.
    /// </summary>
    private bool CheckSamePatternAction(NpcAI_PatternInfo.NpcAINewPatternData pAtternData)
    {
        if (m_CurPattern == null)
            return true;

        if (m_CurPattern.m_PatternTableData.Action_Index == pAtternData.m_PatternTableData.Action_Index)
        {
            return false;
        }
        else if (m_CurPattern.m_PatternTableData.Action_Index < pAtternData.m_PatternTableData.Action_Index)
        {
            return false;
        }
        else
        {
            CancelPattern(null);
            return true;
        }
    }

    /// <summary>
    /// Reads the skill at Action_Info[play count][0], so the play count must stay within
    /// Action_Info. For a hero owner, the first target from FindSkillTargets that GetTargetDieCheck
    /// does not flag becomes the attack target and the check passes. With no such target, or for a
    /// non-hero owner, it fails.
    /// </summary>
    private bool CheckPatternActionType(NpcAI_PatternInfo.NpcAINewPatternData pAtternData)
    {

        int Playcount = pAtternData.m_nPlayCount;
        CharacterBase pTarget = null;
        List<CharacterBase> pTargetList = new List<CharacterBase>();

        PDT_START_CONDITION eConditionType = (PDT_START_CONDITION)pAtternData.m_PatternTableData.ActionStart_Condition;

        float fconditionValue = pAtternData.m_PatternTableData.ActionCondition_value;
        int skillindex = (int)pAtternData.m_PatternTableData.Action_Info[Playcount][0];

        SkillDataInfo.SkillInfo pSkillInfo = m_CharAi.GetCharacterBase().m_AttackInfos[skillindex].skillinfo;

        if (m_HeroNpcAI != null)
        {
            pTargetList = SkillDataManager.instance.FindSkillTargets(pSkillInfo, m_CharAi.GetCharacterBase());

            for (int i = 0; i < pTargetList.Count; ++i)
            {
                if (m_HeroNpcAI.m_CharBaseScr.GetTargetDieCheck(pTargetList[i]) == true)
                    continue;

                m_HeroNpcAI.m_CharBaseScr.SetAttackTarget(pTargetList[i], true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Linear search of the NpcProp's m_NewPatternSkillId list for the skill key.
    /// </summary>
    private bool CheckPatternSkillIndex(int nIndex)
    {
        for (int i = 0; i < m_NpcProp.m_NewPatternSkillId.Count; i++)
        {
            if (m_NpcProp.m_NewPatternSkillId[i] == nIndex)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the delay down by the frame time. Once the delay is at or below zero, a won
    /// ActionConditionRate roll passes the entry and a lost roll restarts the delay from
    /// PageStart_COnditionValue. This check does not reset the delay after a pass, so later scans
    /// roll again right away.
    /// </summary>
    private bool CheckPatternDealyTIme(NpcAI_PatternInfo.NpcAINewPatternData pAtternData)
    {
        pAtternData.m_fStartDealylTime -= Time.deltaTime;

        if (pAtternData.m_fStartDealylTime <= 0.0f)
        {
            if (CheckRate(pAtternData.m_PatternTableData.ActionConditionRate) == true)
            {
                return true;
            }
            else
            {
                pAtternData.m_fStartDealylTime = pAtternData.m_PatternTableData.PageStart_COnditionValue;
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only hero owners are limited here: the entry's first skill key must be listed in the
    /// NpcProp, and its fCheckCoolTime must be at or below zero. Non-hero owners always pass.
    /// </summary>
    private bool CheckPatternActionCoolTime(NpcAI_PatternInfo.NpcAINewPatternData pAtternData)
    {
        if (m_HeroNpcAI != null)
        {
            int Key = (int)pAtternData.m_listPatternActions[0].m_ActionTypeAndInfo.Value[0];
            if (CheckPatternSkillIndex(Key) == false)
            {
                return false;
            }
            else
            {
                if (m_HeroNpcAI.m_CharBaseScr.m_AttackInfos[Key].skillinfo.fCheckCoolTime <= 0.0f)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// True once the running entry's play count exceeds the candidate's ActionCount; for example,
    /// ActionCount 2 is exceeded at a play count of 3. Needs a running entry.
    /// </summary>
    private bool CheckPatternEndMaxCount(NpcAI_PatternInfo.NpcAINewPatternData pAtternData)
    {
        if (m_CurPattern.m_nPlayCount > pAtternData.m_PatternTableData.ActionCount)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Forwards the cancel to the running entry; m_CurPattern itself is kept.
    /// </summary>
    public void CancelPattern(NpcAction p_CanceldAction)
    {
        if (m_CurPattern != null)
        {
            m_CurPattern.CancelPattern(p_CanceldAction);
        }
    }
}
