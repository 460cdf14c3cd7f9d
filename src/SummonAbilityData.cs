/*
 * Holds summon stat totals in three groups, each with its own reset method, plus a helper that
 * turns a percentage into a multiplier. Extension methods on NpcProp build a link-skill dictionary
 * keyed by required grade. They are meant to be called in order: SetSummonAbilityLinkSkill once
 * per property index, then SummonAbilityLinkSkillLevelSorting to drop entries above the NPC's
 * grade and keep one entry per skill code. A lazily created factory returns a real or a null
 * abilities object depending on the character type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

// 소환수 능력치 저장 데이터
public class SummonAbilityData
{
    /// <summary>
    /// This group has public setters, unlike the character-buff and in-game totals below, which
    /// only subclasses can change; ResetAbility zeroes exactly these eight fields.
    /// </summary>
    protected float m_fTotalPhysicalAttackRatio = 0.0f;
    protected float m_fTotalDefense             = 0.0f;
    protected float m_fAttackSpeed              = 0.0f;
    protected float m_fMoveSpeed                = 0.0f;
    protected float m_fTotalAccuracy            = 0.0f;
    protected float m_fTotalDodge               = 0.0f;
    protected float m_fTotalCriticalRate        = 0.0f;
    protected float m_fTotalCriticalPower       = 0.0f;

    // 소환수 스킬 + 버프
    protected List<ESummonAbilityLinkSkillCode> m_listAbilitySkills;

    // 소환수 캐릭터 전용 버프
    protected float m_fCharTotalAttack          = 0.0f;
    protected float m_fCharTotalDefense         = 0.0f;
    protected float m_fCharTotalCriticalRate    = 0.0f;
    protected float m_fCharTotalCriticalPower   = 0.0f;

    // 인게임 버프
    protected List<ESummonAbilityInGameBuff> m_listAbilityInGameBuff;
    protected float m_fInGameBuffGetGoldRatio       = 0.0f;
    protected float m_fInGameBuffSellItemGoldRatio  = 0.0f;

    public float TotalPhysicalAttackRatio   { get { return m_fTotalPhysicalAttackRatio; }  set{m_fTotalPhysicalAttackRatio = value;}}
    public float TotalDefense               { get { return m_fTotalDefense; }             set{m_fTotalDefense = value;}}
    public float AttackSpeed                { get { return m_fAttackSpeed; }              set{m_fAttackSpeed = value;}}
    public float MoveSpeed                  { get { return m_fMoveSpeed; }                set{m_fMoveSpeed = value;}}
    public float TotalAccuracy              { get { return m_fTotalAccuracy; }            set{m_fTotalAccuracy = value;}}
    public float TotalDodge                 { get { return m_fTotalDodge; }               set{m_fTotalDodge = value;}}
    public float TotalCriticalRate          { get { return m_fTotalCriticalRate; }        set{m_fTotalCriticalRate = value;}}
    public float TotalCriticalPower         { get { return m_fTotalCriticalPower; }       set{m_fTotalCriticalPower = value;}}
    /// <summary>
    /// Returns the list instance itself, so callers can change its contents.
    /// </summary>
    public List<ESummonAbilityLinkSkillCode> AbilitySkills { get { return m_listAbilitySkills; } }

    /// <summary>
    /// Read-only from outside; ResetCharBuff zeroes these four values.
    /// </summary>
    public float CharTotalAttack            { get { return m_fCharTotalAttack; } }
    public float CharTotalDefense           { get { return m_fCharTotalDefense; } }
    public float CharTotalCriticalRate      { get { return m_fCharTotalCriticalRate; } }
    public float CharTotalCriticalPower     { get { return m_fCharTotalCriticalPower; } }
    public List<ESummonAbilityInGameBuff> AbilityInGameBuff { get { return m_listAbilityInGameBuff; } }
    public float InGameBuffGetGoldRatio     { get { return m_fInGameBuffGetGoldRatio; } }
    public float InGameBuffSellItemGoldRatio { get { return m_fInGameBuffSellItemGoldRatio; } }

    protected void ResetAbility()
    {
        m_fTotalPhysicalAttackRatio   = 0.0f;
        m_fTotalDefense               = 0.0f;
        m_fAttackSpeed                = 0.0f;
        m_fMoveSpeed                  = 0.0f;
        m_fTotalAccuracy              = 0.0f;
        m_fTotalDodge                 = 0.0f;
        m_fTotalCriticalRate          = 0.0f;
        m_fTotalCriticalPower         = 0.0f;
    }

    protected void ResetCharBuff()
    {
        m_fCharTotalAttack            = 0.0f;
        m_fCharTotalDefense           = 0.0f;
        m_fCharTotalCriticalRate      = 0.0f;
        m_fCharTotalCriticalPower     = 0.0f;
    }

    protected void ResetInGameBuff()
    {
        m_fInGameBuffGetGoldRatio       = 0.0f;
        m_fInGameBuffSellItemGoldRatio  = 0.0f;
        // Unlike the other two resets, this one also empties the buff list, which must already be
        // assigned because this class never creates it.
        m_listAbilityInGameBuff.Clear();
    }

    /// <summary>
    /// Converts a percentage bonus into a multiplier: 25 gives 1.25, -10 gives 0.9, and 0 gives
    /// 1.0.
    /// </summary>
    protected float CalcRatio(float fValue)
    {
        return (1.0f + fValue * 0.01f);
    }
}

public static class SummonAbilityLinkSkill
{
    /// <summary>
    /// Reads the option at nIndex and stores it only when its affect code is a defined link-skill
    /// code. The key nIndex + 2 is the grade at which the option becomes available, so index 0 is
    /// keyed 2 and index 1 is keyed 3. Dictionary.Add throws if the same index is added twice
    /// without ResetSummonAbillityLinkSkill in between.
    /// </summary>
    public static void SetSummonAbilityLinkSkill(this NpcInfo.NpcProp kNpcProperty, CAttackInfo kAttackInfo, int nIndex)
    {
        NpcInfo.SummonPropetyOptions kSummonProperty = kNpcProperty.SummonPropety[nIndex];
        ESummonAbilityLinkSkillCode LinkCode = kSummonProperty.AffectCode.GetSummonAbilityCode<ESummonAbilityLinkSkillCode>();
        // GetSummonAbilityCode yields the zero value when the affect code is not a link-skill
        // code, so such options are skipped.
        if (LinkCode == SummonAbilityCode.INVALID_CODE) { return; }

        NpcInfo.SummonPropetyLinkskill kSummonPropertyLinkSkill = new NpcInfo.SummonPropetyLinkskill(kSummonProperty);
        kNpcProperty._SummonPropetyLinkskill.Add(nIndex + 2, kSummonPropertyLinkSkill);
    }

    public static void ResetSummonAbillityLinkSkill(this NpcInfo.NpcProp kNpcProperty)
    {
        kNpcProperty._SummonPropetyLinkskill.Clear();
    }

    /// <summary>
    /// Keeps only entries whose grade key is at most the NPC's Grade, and for each skill code keeps
    /// the entry with the highest key. Example with Grade 4 and entries {2: skill 10, 3: skill 11,
    /// 4: skill 10, 5: skill 12}: key 5 is removed, then skill 10 is overwritten by key 4, so the
    /// result is {4: skill 10, 3: skill 11}.
    /// </summary>
    public static void SummonAbilityLinkSkillLevelSorting(this NpcInfo.NpcProp kNpcProperty)
    {
        Dictionary<int, NpcInfo.SummonPropetyLinkskill> dicSkill = kNpcProperty._SummonPropetyLinkskill;
        // With no entries there is nothing to filter, and the property's dictionary is left as it
        // is.
        if (dicSkill.Count <= 0) { return; }

        int nMaxGrade = kNpcProperty.Grade;

         // The SortedDictionary copies the entries, so the later Clear of dicSkill does not touch
         // it, and iterating it visits keys in ascending order.
         System.Collections.Generic.SortedDictionary<int, NpcInfo.SummonPropetyLinkskill> sortDic = new System.Collections.Generic.SortedDictionary<int, NpcInfo.SummonPropetyLinkskill>(dicSkill);
         List<int> sortedKeys = sortDic.Keys.ToList();

         Dictionary<int, KeyValuePair<int, NpcInfo.SummonPropetyLinkskill>> overlapSkillDic = new Dictionary<int, KeyValuePair<int, NpcInfo.SummonPropetyLinkskill>>();

         int nSkillCode = 0;
         NpcInfo.SummonPropetyLinkskill kSkillInfo = null;
         bool bContains = false;

         // Keys are read from sortedKeys rather than from sortDic itself, because removing from a
         // collection while enumerating it throws.
         foreach (int nKey in sortedKeys)
         {
             if (nKey > nMaxGrade) 
             {
                 sortDic.Remove(nKey);
             }
         }

         // Because keys ascend, a later entry with the same skill code replaces the earlier one,
         // so the highest qualifying grade wins.
         foreach (KeyValuePair<int, NpcInfo.SummonPropetyLinkskill> kData in sortDic)
         {
             kSkillInfo = kData.Value;
             nSkillCode = kSkillInfo.skillcode;
             bContains = overlapSkillDic.ContainsKey(nSkillCode);

             if (bContains) 
             {
                 overlapSkillDic[nSkillCode] = kData;
             }
             else 
             {
                 overlapSkillDic.Add(nSkillCode, kData);
             }
         }

         sortedKeys.Clear();
         sortDic.Clear();
         // dicSkill is the property's own dictionary, so it is empty from here until the
         // reassignment below; overlapSkillDic has to be complete before this point.
         dicSkill.Clear();
         dicSkill = null;


         System.Collections.Generic.Dictionary<int, KeyValuePair<int, NpcInfo.SummonPropetyLinkskill>>.ValueCollection valueCol = overlapSkillDic.Values;

        kNpcProperty._SummonPropetyLinkskill.Clear();
         // The new dictionary is keyed by the original grade keys, not by skill code, since each
         // value is the grade/entry pair saved above.
         kNpcProperty._SummonPropetyLinkskill = valueCol.ToDictionary(k => k.Key, k => k.Value);
    }
}

public class SummonAbilityFactory
{
    private static SummonAbilityFactory m_Instance = null;
    /// <summary>
    /// Created on first access with no locking.
    /// </summary>
    public static SummonAbilityFactory Instance
    {
        get 
        {
            if (m_Instance == null) { m_Instance = new SummonAbilityFactory(); }
            return m_Instance;
        }
    }

    /// <summary>
    /// Warriors and wizards get a RealSummonAbilities initialised from the slot groups of the
    /// player found by charUniqID. Every other character type gets a NullSummonAbilities, so a new
    /// non-null object is returned in every case.
    /// </summary>
    public SummonAbilities Create(CharacterBase kCharacterBase)
    {
        SummonAbilities kSummonAbilities = null;
        eCharacter eCharType = kCharacterBase.m_CharacterType;
        PlayerInfo kPlayerInfo;

        switch (eCharType)
        {
            case eCharacter.eWarrior:
            case eCharacter.eWizard:
                {
                    kPlayerInfo = PlayerManager.instance.m_PlayerInfo[kCharacterBase.charUniqID];
                    kSummonAbilities = new RealSummonAbilities();
                    kSummonAbilities.Initialize(kPlayerInfo.m_SummonSlotGroup);
                    break;
                }
            default:
                {
                    kSummonAbilities = new NullSummonAbilities();
                    break;
                }
        }

        return kSummonAbilities;
    }
}
