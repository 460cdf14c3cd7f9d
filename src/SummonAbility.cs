/*
 * Derives one summon's bonuses from the option list on its NpcProp, applying options in order up
 * to the summon's effective grade. Each option goes into stat totals, the auto-spell flag, linked
 * skills, character buffs or in-game buffs according to the enum its AffectCode maps to. The
 * effective grade is the NpcProp grade capped by the level of the slot holding the summon, except
 * in the master slot group. Initialize rebuilds the totals, SetAbility copies the stat totals into
 * a DamageCalculationData, and GetDirectAbillityData builds a separate stat-only copy from the
 * uncapped grade.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonAbility : SummonAbilityData
{
    /// <summary>
    /// Key of the slot group whose summons keep their full NpcProp grade instead of being capped by
    /// slot level.
    /// </summary>
    private const int SLOT_MASTER = 1;

    private readonly SummonData m_kSummonData;
    private readonly NpcInfo.NpcProp m_kNpcProperty;
    private readonly List<NpcInfo.SummonPropetyOptions> m_listSummonPropertys;

    // 소환수 폰 어빌리티
    private ESummonAbilityAutoSpell m_eAutoSelfResurrection;

    /// <summary>
    /// Shared slot-group reference from the owner, searched by GetSummonSlotLevelToGrade on each
    /// Initialize and ResetAutoSpell.
    /// </summary>
    private Dictionary<int, List<SummonSlotData>> m_dicSummonSlotGroup;

    // Mono에 있지 않아서, 생성자를 통해 넘김.
    public SummonAbility(SummonData kSummonData, NpcInfo.NpcProp kNpcProp, Dictionary<int, List<SummonSlotData>> dicSummonSlotGroup)
    {
        m_kSummonData = kSummonData;
        m_kNpcProperty = kNpcProp;
        m_listSummonPropertys = m_kNpcProperty.SummonPropety;

        m_listAbilitySkills = new List<ESummonAbilityLinkSkillCode>();
        m_listAbilityInGameBuff = new List<ESummonAbilityInGameBuff>();

        m_dicSummonSlotGroup = dicSummonSlotGroup;
    }

    public SummonData SummonData
    {
        get { return m_kSummonData; }
    }

    public NpcInfo.NpcProp NpcProperty
    {
        get { return m_kNpcProperty; }
    }

    /// <summary>
    /// After the three reset calls, feeds options 0 to grade-2 through each Register method, so
    /// grade g applies g-1 options and grade 1 applies none. The option list must hold at least g-1
    /// entries, or the indexer throws ArgumentOutOfRangeException. Example: effective grade 3
    /// applies options 0 and 1. m_eAutoSelfResurrection is not cleared here, so an OVERUSED value
    /// stays.
    /// </summary>
    public void Initialize(Dictionary<int, List<SummonSlotData>> dicSummonSlotGroup)
    {
        NpcInfo.SummonPropetyOptions kSummonProperty = null;

        int nGrade = 0;

        ResetAbility();
        ResetCharBuff();
        ResetInGameBuff();

        nGrade = GetSummonSlotLevelToGrade();

        for (int i = 1; i < nGrade; i++)
        {
            kSummonProperty = m_listSummonPropertys[i - 1];

            RegisterAbility(kSummonProperty);
            RegisterAbilityAutoSpell(kSummonProperty);
            RegisterCharBuff(kSummonProperty);
            RegisterAbilitySkill(kSummonProperty);
            RegisterAbilityInGameBuff(kSummonProperty);
        }

    }

    /// <summary>
    /// Takes the level of the first slot, across groups in enumeration order, whose
    /// m_SlotSummonIndex equals this summon's content index. Outside SLOT_MASTER the result is the
    /// smaller of grade and that level. Example: grade 5 at slot level 3 in group 2 gives 3, while
    /// in group 1 it gives 5. If no slot matches, nKey is the last group's key and the level stays
    /// -1, so unless that key is SLOT_MASTER the result is -1 and callers apply nothing. An empty
    /// dictionary also gives -1.
    /// </summary>
    public int GetSummonSlotLevelToGrade()
    {
        int nKey = -1;
        int nSummonLevel = -1;
        int nSlotMaxIndex = 0;
        List<SummonSlotData> listData = null;
        SummonSlotData kSummonSlotData = null;
        bool bContains = false;

        int nSummonGrade = m_kNpcProperty.Grade;

        foreach(KeyValuePair<int, List<SummonSlotData>> kPair in m_dicSummonSlotGroup)
        {
            nKey = kPair.Key;
            listData = kPair.Value;

            // 슬롯의 7가지 소환수는 마스터체인지로 슬롯을 변화시킬 수 없음.
            nSlotMaxIndex = listData.Count;
            for (int i = 0; i < nSlotMaxIndex; i++)
            {  
                kSummonSlotData = listData[i];
                bContains = m_kNpcProperty.Summon_nContentIndex == kSummonSlotData.m_SlotSummonIndex;
                if(bContains)
                {
                    nSummonLevel = kSummonSlotData.m_SlotLavel;
                    break;
                }
            }

            // The inner break leaves only the slot loop; this one stops the group loop so nKey
            // keeps the matching group's key.
            if (bContains)
                break;
        }

        if(nKey != SLOT_MASTER)
        {
            nSummonGrade = (nSummonGrade <= nSummonLevel) ? nSummonGrade : nSummonLevel;
        }

        return nSummonGrade;
    }

    public CharacterBase GetCharacterBase()
    {
        return m_kSummonData.summonCBase;
    }

    /// <summary>
    /// Writes into the shared SummonData, which GetCharacterBase and the owner's sums read back.
    /// </summary>
    public void SetCharacterBase(CharacterBase kSummonBase)
    {
        m_kSummonData.summonCBase = kSummonBase;
    }

    /// <summary>
    /// Also re-registers the auto spell through ResetAutoSpell, so Reset can leave the
    /// self-resurrection flag armed again.
    /// </summary>
    public void Reset()
    {
        ResetAbility();
        ResetCharBuff();
        ResetInGameBuff();
        ResetAutoSpell();
    }

    /// <summary>
    /// Setting INVALID_CODE first clears any OVERUSED value, which RegisterAbilityAutoSpell alone
    /// would keep. It then walks the same slot-capped option range as Initialize.
    /// </summary>
    public void ResetAutoSpell()
    {
        m_eAutoSelfResurrection = ESummonAbilityAutoSpell.INVALID_CODE;
        int nMaxIndex = GetSummonSlotLevelToGrade();

        NpcInfo.SummonPropetyOptions kSummonProperty = null;

        for (int i = 1; i < nMaxIndex; i++)
        {
            kSummonProperty = m_listSummonPropertys[i - 1];
            RegisterAbilityAutoSpell(kSummonProperty);
        }
    }

    /// <summary>
    /// Adds the option Value, cast to float, to the stat total matching its code, so repeated
    /// options of one code stack. Codes outside the eight listed are ignored.
    /// </summary>
    private void RegisterAbility(NpcInfo.SummonPropetyOptions kSummonProperty)
    {
        ESummonAbilityCode eCode = SummonAbilityCode.GetSummonAbilityCode<ESummonAbilityCode>(kSummonProperty.AffectCode);
        if (eCode == ESummonAbilityCode.INVALID_CODE)
            return;

        switch (eCode)
        {
            case ESummonAbilityCode.PHYSICAL_ATTACK_UP_RATIO: m_fTotalPhysicalAttackRatio   += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.PHYSICAL_DEFENSE_UP_RATIO: m_fTotalDefense               += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.ATTACK_SPEED_UP_RATIO:     m_fAttackSpeed                += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.MOVE_SPEED_UP_RATIO:       m_fMoveSpeed                  += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.ACCURACY_RATIO:            m_fTotalAccuracy              += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.DODGE_RATIO:               m_fTotalDodge                 += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.CRITICAL_RATE_RATIO:       m_fTotalCriticalRate          += (float)kSummonProperty.Value; break;
            case ESummonAbilityCode.CRITICAL_POWER_RATIO:      m_fTotalCriticalPower         += (float)kSummonProperty.Value; break;
        }
    }

    /// <summary>
    /// Arms SUMMON_RESURRECTION unless the flag is OVERUSED; the break inside the if leaves only
    /// the switch.
    /// </summary>
    private void RegisterAbilityAutoSpell(NpcInfo.SummonPropetyOptions kSummonProperty)
    {
        ESummonAbilityAutoSpell eCode = SummonAbilityCode.GetSummonAbilityCode<ESummonAbilityAutoSpell>(kSummonProperty.AffectCode);
        if (eCode == ESummonAbilityAutoSpell.INVALID_CODE)
            return;

        switch (eCode)
        {
            case ESummonAbilityAutoSpell.SUMMON_RESURRECTION:
                {
                    if (m_eAutoSelfResurrection == ESummonAbilityAutoSpell.OVERUSED)
                    {
                        break;
                    }

                    m_eAutoSelfResurrection = ESummonAbilityAutoSpell.SUMMON_RESURRECTION;
                }
                break;
        }
    }


    /// <summary>
    /// Appends with no duplicate check, so an option code seen twice appears twice in
    /// m_listAbilitySkills.
    /// </summary>
    private void RegisterAbilitySkill(NpcInfo.SummonPropetyOptions kSummonProperty)
    {
        ESummonAbilityLinkSkillCode eCode = SummonAbilityCode.GetSummonAbilityCode<ESummonAbilityLinkSkillCode>(kSummonProperty.AffectCode);
        if (eCode == ESummonAbilityLinkSkillCode.INVALID_CODE)
            return;

        m_listAbilitySkills.Add(eCode);
    }

    /// <summary>
    /// Follows the same pattern as RegisterAbility for the four character-buff totals that the
    /// owner later sums across equipped summons.
    /// </summary>
    private void RegisterCharBuff(NpcInfo.SummonPropetyOptions kSummonProperty)
    {
        ESummonAbilityCharBuff eCode = SummonAbilityCode.GetSummonAbilityCode<ESummonAbilityCharBuff>(kSummonProperty.AffectCode);
        if (eCode == ESummonAbilityCharBuff.INVALID_CODE)
            return;

        switch (eCode)
        {
            case ESummonAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO :     m_fCharTotalAttack        += (float)kSummonProperty.Value; break;
            case ESummonAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO:     m_fCharTotalDefense       += (float)kSummonProperty.Value; break;
            case ESummonAbilityCharBuff.eCHAR_CRITICAL_RATE_RATIO:           m_fCharTotalCriticalRate  += (float)kSummonProperty.Value; break;
            case ESummonAbilityCharBuff.eCHAR_CRITICAL_POWER_RATIO :         m_fCharTotalCriticalPower += (float)kSummonProperty.Value; break;
        }
    }

    /// <summary>
    /// Gold ratios stack, while HP_ALL and RESURRECTION are added to m_listAbilityInGameBuff only
    /// if not already there. That list is what the owner's attach and detach walk.
    /// </summary>
    private void RegisterAbilityInGameBuff(NpcInfo.SummonPropetyOptions kSummonProperty)
    {
        ESummonAbilityInGameBuff eCode = SummonAbilityCode.GetSummonAbilityCode<ESummonAbilityInGameBuff>(kSummonProperty.AffectCode);
        if (eCode == ESummonAbilityInGameBuff.INVALID_CODE)
            return;

        switch (eCode)
        {
            case ESummonAbilityInGameBuff.SELL_ITEM_GOLD_RATIO: m_fInGameBuffSellItemGoldRatio += (float)kSummonProperty.Value; break;
            case ESummonAbilityInGameBuff.GET_GOLD_RATIO:       m_fInGameBuffGetGoldRatio += (float)kSummonProperty.Value; break;
            case ESummonAbilityInGameBuff.HP_ALL:
            case ESummonAbilityInGameBuff.RESURRECTION:
                {
                    if (m_listAbilityInGameBuff.Contains(eCode))
                        return;

                    m_listAbilityInGameBuff.Add(eCode);
                }
                break;
        }
    }

    /// <summary>
    /// 소환수 등록 시 콜백
    /// 계산된 데미지 계산방식에 적용
    /// </summary>
    /// <param name="kDamageData"></param>
    public void SetAbility(DamageCalculationData kDamageData)
    {
        // Assigns rather than adds, so calling this again replaces the eight summon ratios with
        // the current totals instead of stacking them.
        kDamageData.dSUMMONATTRIBUTE_ATTACK_RATIO               = m_fTotalPhysicalAttackRatio;
        kDamageData.dSUMMONATTRIBUTE_DEFENSE_RATIO              = m_fTotalDefense;
        kDamageData.dSUMMONATTRIBUTE_ATT_SPEED_RATIO            = m_fAttackSpeed;
        kDamageData.dSUMMONATTRIBUTE_RUN_SPEED_RATIO            = m_fMoveSpeed;
        kDamageData.dSUMMONATTRIBUTE_ACCURACY_RATIO             = m_fTotalAccuracy;
        kDamageData.dSUMMONATTRIBUTE_DODGE_RATIO                = m_fTotalDodge;
        kDamageData.dSUMMONATTRIBUTE_CRITICAL_RATE_RATIO        = m_fTotalCriticalRate;
        kDamageData.dSUMMONATTRIBUTE_CRITICAL_POWER_RATIO       = m_fTotalCriticalPower;
    }

    // 손 퓨어 데이터를 만들어서 리턴해준다.
    public SummonAbilityData GetDirectAbillityData()
    {
        // Builds a new object from the stat codes only, using the raw NpcProp grade without the
        // slot-level cap and leaving this instance untouched. Example: at grade 4 in a non-master
        // slot of level 2, Initialize applies option 0 while this applies options 0 to 2.
        SummonAbilityData kSummonData = new SummonAbilityData();

        int nMaxIndex = m_kNpcProperty.Grade;

        NpcInfo.SummonPropetyOptions kSummonProperty = null;
        ESummonAbilityCode eCode = ESummonAbilityCode.INVALID_CODE;

        for (int i = 1; i < nMaxIndex; i++)
        {
            kSummonProperty = m_listSummonPropertys[i - 1];
            eCode = SummonAbilityCode.GetSummonAbilityCode<ESummonAbilityCode>(kSummonProperty.AffectCode);
            if (eCode == ESummonAbilityCode.INVALID_CODE)
                continue;

            switch (eCode)
            {
                case ESummonAbilityCode.PHYSICAL_ATTACK_UP_RATIO:   kSummonData.TotalPhysicalAttackRatio += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.PHYSICAL_DEFENSE_UP_RATIO:  kSummonData.TotalDefense += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.ATTACK_SPEED_UP_RATIO:      kSummonData.AttackSpeed += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.MOVE_SPEED_UP_RATIO:        kSummonData.MoveSpeed += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.ACCURACY_RATIO:             kSummonData.TotalAccuracy += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.DODGE_RATIO:                kSummonData.TotalDodge += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.CRITICAL_RATE_RATIO:        kSummonData.TotalCriticalRate += (float)kSummonProperty.Value; break;
                case ESummonAbilityCode.CRITICAL_POWER_RATIO:       kSummonData.TotalCriticalPower += (float)kSummonProperty.Value; break;
            }
        }

        return kSummonData;
    }
}
