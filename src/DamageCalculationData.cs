/*
 * Turns a character's base values, equipment affects, temporary boosts and party bonuses into
 * final attack, defense, HP, speed and critical totals. Base values come from level formulas or an
 * NPC property row. Item affects are cached per affect code. SetDamageCalculationData recomputes
 * every total from these stored inputs. The item loaders only store values, and the callers shown
 * here follow them with SetDamageCalculationData. Ratio fields are percentages, applied as 1 +
 * ratio / 100.
 */
using System.Collections.Generic;

/// <summary>
/// 캐릭터 능력치(공격/방어/체력/속도/치명 등)를 기본값 + 아이템 + 버프 + 파티 효과로 계산해 보관합니다.
/// </summary>
public class DamageCalculationData
{
    /// <summary>
    /// Starting run speed, kept until an NPC property row with a positive Run_Speed replaces it.
    /// </summary>
    private const float DEFAULT_MOVE_SPEED = 3.0f;
    private CharacterBase m_Owner;
    private float m_fAttackUp;
    private float m_fDefenceUp;
    /// <summary>
    /// Item and party affect values keyed by affect code; ItemAffect reads a code that was never
    /// stored as 0.
    /// </summary>
    private Dictionary<eAffectCode, float> m_dicItemAffect = new Dictionary<eAffectCode, float>();

    public double dTOTAL_HP_RATIO;
    public double fCOMBOATTACK_SPEED;
    public double fCURRENT_HIT_POINT;
    public double fINC_DEFENSE;
    public double fINC_HP;
    public double fMAX_HIT_POINT;
    public double fPHYSICAL_MAXHP_UP_ADD;
    public float fPVP_DEFENSE_VALUE;
    public double fTOTAL_ATTACKSPEED_RATIO;
    public double fTOTAL_HP_ADD;
    public double nCHAR_BASE_PHYSICAL_DEFENSE;
    public double nCHAR_BASE_PHYSICAL_HP;
    public float PHYSICAL_ATTACK_UP_ADD;
    public float PHYSICAL_ATTACK_UP_RATIO;
    public float dPARTYMAX_HP_ALL_RATIO;
    public float dSUMMONATTRIBUTE_ACCURACY_RATIO;
    public float dSUMMONATTRIBUTE_ATTACK_RATIO;
    public float dSUMMONATTRIBUTE_ATT_SPEED_RATIO;
    public float dSUMMONATTRIBUTE_CRITICAL_POWER_RATIO;
    public float dSUMMONATTRIBUTE_CRITICAL_RATE_RATIO;
    public float dSUMMONATTRIBUTE_DEFENSE_RATIO;
    public float dSUMMONATTRIBUTE_DODGE_RATIO;
    public float dSUMMONATTRIBUTE_RUN_SPEED_RATIO;
    public float fATTACK_SPEED_UP_RATIO;
    public float fCOMBOMOVE_SPEED;
    public float fINC_ATTACK;
    public float fITEM_FIX_ATTACK_MAX;
    public float fITEM_FIX_ATTACK_MIN;
    public float fITEM_REDUCTION_DAMAGE_RATIO;
    public float fMOVE_SPEED;
    public float fPARTYATTACK_SPEED_UP_ALL_RATIO;
    public float fPARTYDEFENSE_UP_ALL_RATIO;
    public float fPARTYMOVE_SPEED_UP_ALL_RATIO;
    public float fPARTYPHYSICAL_ATTACK;
    public float fPHYSICAL_ATTACK;
    public float fPVP_ATTACK_VALUE;
    public float fTOTAL_ACCURACY;
    public float fTOTAL_ATTACKSPEED_ADD;
    public float fTOTAL_CRITICAL_POWER;
    public float fTOTAL_CRITICAL_POWER_RATIO;
    public float fTOTAL_CRITICAL_RATE;
    public float fTOTAL_CRITICL_POWER_ADD;
    public float fTOTAL_DEBUFF_RESIST;
    public float fTOTAL_DEBUFF_RESIST_RATE;
    public float fTOTAL_DEFENSE_ADD;
    public float fTOTAL_DEFENSE_RATIO;
    public float fTOTAL_DODGE;
    public float fTOTAL_MOVESPEED_ADD;
    public float fTOTAL_MOVESPEED_RATIO;
    public float fTOTAL_PHYSICAL_ATTACK_ADD;
    public float fTOTAL_PHYSICAL_ATTACK_RATIO;
    public float fTOTAL_REDUCTION_DAMAGE_RATIO;
    public float nCHAR_BASE_PHYSICAL_ATTACK;
    public float nLV_ATTACK;
    public float nSKILL_PHYSICAL_DAMAGE_ADD;
    public float nSKILL_PHYSICAL_DAMAGE_RATIO;
    public int fITEM_ATTACK;
    public float fPHYSICAL_ATTACK_MULTI;
    public float fPHYSICAL_DEFENCE_MULTI;
    public float fTOTAL_DEFENSE;

    public DamageCalculationData(CharacterBase p_Owner)
    {
        m_Owner = p_Owner;
        fMOVE_SPEED = fTOTAL_MOVESPEED_ADD = DEFAULT_MOVE_SPEED;
        fCOMBOMOVE_SPEED = 0.0f;
        // Combo attack speed starts as the neutral multiplier 1.0 until SetAttackSpeedRatioValue
        // recomputes it.
        fCOMBOATTACK_SPEED = 1.0;
    }

    private float ItemAffect(eAffectCode eCode)
    {
        float fValue;
        return m_dicItemAffect.TryGetValue(eCode, out fValue) ? fValue : 0.0f;
    }

    // 레벨 기반 기본 능력치
    public void SetCharacterInitAbility(int nLevel, BuffController kBuff, PlayerInfo kPlayer, ItemStatus kItemStatus)
    {
        // Example at level 5: attack 20, defense 10, HP 200, level attack 10.
        nCHAR_BASE_PHYSICAL_ATTACK = 10 + nLevel * 2;
        nCHAR_BASE_PHYSICAL_DEFENSE = 5 + nLevel;
        nCHAR_BASE_PHYSICAL_HP = 100 + nLevel * 20;
        nLV_ATTACK = nLevel * 2;
        // Item values must be loaded before the recompute below so the totals include them; with
        // no item status the item fields keep whatever they held, zero on a new object.
        if (kItemStatus != null)
        {
            CharacterItemAttack(kItemStatus);
            CharacterItemDefense(kItemStatus);
            CharacterItemHp(kItemStatus);
        }
        SetDamageCalculationData();
        // Refills HP. On the first call the previous maximum is 0, so SetHpValues leaves current
        // HP untouched and this line sets it.
        fCURRENT_HIT_POINT = fMAX_HIT_POINT;
    }

    public void SetCharacterLevelAbility(PlayerInfo kPlayer, NpcInfo.NpcProp kProp)
    {
        if (kProp != null)
        {
            // Run_Speed is in hundredths, so 350 gives 3.5; zero or negative keeps the current
            // speed.
            if (kProp.Run_Speed > 0)
                fMOVE_SPEED = fTOTAL_MOVESPEED_ADD = kProp.Run_Speed * 0.01f;
            // NPC values replace the level-formula bases entirely.
            nCHAR_BASE_PHYSICAL_ATTACK = kProp.Npc_AttackValue;
            nCHAR_BASE_PHYSICAL_DEFENSE = kProp.Npc_DefenseValue;
            nCHAR_BASE_PHYSICAL_HP = kProp.Npc_HPValue;
        }
        SetDamageCalculationData();
        fCURRENT_HIT_POINT = fMAX_HIT_POINT;
    }

    public void SetLevelUpAbilityVelue()
    {
        SetDamageCalculationData();
        // Recomputes from the stored inputs and refills HP, the same as the end of the two setup
        // methods.
        fCURRENT_HIT_POINT = fMAX_HIT_POINT;
    }

    public void SetDamageCalculationData()
    {
        // Flat parts are summed, then scaled by the summed percentages: base 20 + item 5 = 25 with
        // a 20% ratio gives 25 × 1.2 = 30.
        fPHYSICAL_ATTACK = (nCHAR_BASE_PHYSICAL_ATTACK + fITEM_ATTACK + fTOTAL_PHYSICAL_ATTACK_ADD + PHYSICAL_ATTACK_UP_ADD + m_fAttackUp)
            * (1.0f + (fTOTAL_PHYSICAL_ATTACK_RATIO + PHYSICAL_ATTACK_UP_RATIO + fPARTYPHYSICAL_ATTACK) / 100.0f);
        // Defense and HP read cached add/ratio fields, which change only when SetDefenseAddValues,
        // SetDefenseRatioValue, SetHpAddValues or SetHpRatioValue run; attack speed and move speed
        // read the affect dictionary directly on every recompute.
        SetDefenseValues();
        SetHpValues();
        SetAttackSpeedRatioValue();
        SetMoveSpeedRatioValue();
        fTOTAL_CRITICAL_POWER = fTOTAL_CRITICL_POWER_ADD * (1.0f + fTOTAL_CRITICAL_POWER_RATIO / 100.0f);
    }

    public void SetDefenseAddValues() { fTOTAL_DEFENSE_ADD = ItemAffect(eAffectCode.ePHYSICAL_DEFENSE_UP_ADD); }
    public void SetDefenseRatioValue() { fTOTAL_DEFENSE_RATIO = ItemAffect(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO) + fPARTYDEFENSE_UP_ALL_RATIO; }

    public void SetDefenseValues()
    {
        fINC_DEFENSE = fTOTAL_DEFENSE_ADD + m_fDefenceUp;
        // Example: base 10 + 4 added with a 50% ratio gives 21.
        fTOTAL_DEFENSE = (float)((nCHAR_BASE_PHYSICAL_DEFENSE + fINC_DEFENSE) * (1.0 + fTOTAL_DEFENSE_RATIO / 100.0));
    }

    public void SetHpAddValues() { fTOTAL_HP_ADD = ItemAffect(eAffectCode.eMAX_HP_ADD); }
    public void SetHpRatioValue() { dTOTAL_HP_RATIO = ItemAffect(eAffectCode.eMAX_HP_RATIO) + dPARTYMAX_HP_ALL_RATIO; }

    public void SetHpValues()
    {
        // The previous maximum is kept so current HP can be rescaled to the same fraction.
        double dPrevMax = fMAX_HIT_POINT;
        fINC_HP = fTOTAL_HP_ADD + fPHYSICAL_MAXHP_UP_ADD;
        fMAX_HIT_POINT = (nCHAR_BASE_PHYSICAL_HP + fINC_HP) * (1.0 + dTOTAL_HP_RATIO / 100.0);
        // Flooring at 1 keeps a large negative ratio or add from leaving a zero or negative
        // maximum, so the next rescale never divides by zero.
        if (fMAX_HIT_POINT < 1)
            fMAX_HIT_POINT = 1;
        // Skipped on the first computation, when the previous max is 0, and when current HP is 0
        // or less, so that value is kept. Example: 100 of 200 with the max rising to 300 becomes
        // 150.
        if (dPrevMax > 0 && fCURRENT_HIT_POINT > 0)
            fCURRENT_HIT_POINT = System.Math.Min(fMAX_HIT_POINT, fCURRENT_HIT_POINT * fMAX_HIT_POINT / dPrevMax);
    }

    public void SetAttackSpeedRatioValue()
    {
        fTOTAL_ATTACKSPEED_RATIO = ItemAffect(eAffectCode.eATTACK_SPEED_UP_RATIO) + fATTACK_SPEED_UP_RATIO + fPARTYATTACK_SPEED_UP_ALL_RATIO + dSUMMONATTRIBUTE_ATT_SPEED_RATIO;
        // A 25% ratio gives a 1.25 multiplier.
        fCOMBOATTACK_SPEED = 1.0 + fTOTAL_ATTACKSPEED_RATIO / 100.0;
    }

    public void SetMoveSpeedRatioValue()
    {
        fTOTAL_MOVESPEED_RATIO = ItemAffect(eAffectCode.eMOVE_SPEED_UP_RATIO) + fPARTYMOVE_SPEED_UP_ALL_RATIO + dSUMMONATTRIBUTE_RUN_SPEED_RATIO;
    }

    /// <summary>
    /// Replaces the previous boost rather than adding to it; InvalidAttackUp resets it to 0 and
    /// recomputes.
    /// </summary>
    public void AttackUp(float fValue) { m_fAttackUp = fValue; SetDamageCalculationData(); }
    public void DefenceUp(float fValue) { m_fDefenceUp = fValue; SetDamageCalculationData(); }
    public void InvalidAttackUp() { AttackUp(0.0f); }
    public void InvalidDefenceUp() { DefenceUp(0.0f); }

    public void CharacterItemAttack(ItemStatus kStatus)
    {
        // The int cast truncates the flat item attack, so 7.9 becomes 7. The ratio is written to
        // its field directly, not to the affect dictionary.
        fITEM_ATTACK = (int)kStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_ADD);
        fTOTAL_PHYSICAL_ATTACK_RATIO = kStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_RATIO);
    }

    public void CharacterItemDefense(ItemStatus kStatus)
    {
        // Assignment replaces any value stored under these codes, including amounts added by
        // SetPartyAffectOptions.
        m_dicItemAffect[eAffectCode.ePHYSICAL_DEFENSE_UP_ADD] = kStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_ADD);
        m_dicItemAffect[eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO] = kStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO);
        SetDefenseAddValues();
        SetDefenseRatioValue();
    }

    public void CharacterItemHp(ItemStatus kStatus)
    {
        m_dicItemAffect[eAffectCode.eMAX_HP_ADD] = kStatus.GetAffectValue(eAffectCode.eMAX_HP_ADD);
        m_dicItemAffect[eAffectCode.eMAX_HP_RATIO] = kStatus.GetAffectValue(eAffectCode.eMAX_HP_RATIO);
        SetHpAddValues();
        SetHpRatioValue();
    }

    public void SetAffectOptions(ItemStatus kStatus, eAffectCode eCode)
    {
        // Only stores the value. Totals change once a recompute runs, and for defense or HP codes
        // only after the matching Set...AddValues or Set...RatioValue call.
        m_dicItemAffect[eCode] = kStatus.GetAffectValue(eCode);
    }

    public void Set_SetsItemOption(ItemStatus kStatus, List<SetItemData> listSetItems)
    {
        CharacterItemAttack(kStatus);
        CharacterItemDefense(kStatus);
        CharacterItemHp(kStatus);
    }

    public void SetItemOptionDataOnEquip(ItemStatus kStatus, bool bEquip, ItemData kItem, ItemData kPreItem)
    {
        // Reloads attack, defense and HP item values from the whole status, then recomputes.
        Set_SetsItemOption(kStatus, null);
        SetDamageCalculationData();
    }

    public void SetPartyAffectOptions(AffectData kAffect)
    {
        // Party bonuses accumulate, so applying the same affect twice adds its value twice.
        m_dicItemAffect[kAffect.affectCode] = ItemAffect(kAffect.affectCode) + kAffect.value;
        SetDamageCalculationData();
    }

    // 포션 테이블의 효과 비율(%)을 적용합니다. 회복: 최대 체력의 비율만큼 회복, 공격: 공격력 배율 (끝나면 UI_PotionButtons 가 배율을 0 으로 되돌립니다)
    public void SetMyPotion(int nPlayerIndex, int nPotionCode)
    {
        PotionData kPotion = UI_Menu.GetPotionData((uint)nPotionCode);
        switch (kPotion.PotionKind)
        {
            case PotionData.ePOTION_KIND.HEAL:
                // Heals a percentage of maximum HP, capped at the maximum: 30% of 200 adds 60.
                fCURRENT_HIT_POINT = System.Math.Min(fMAX_HIT_POINT, fCURRENT_HIT_POINT + fMAX_HIT_POINT * kPotion.PotionEffectRatio / 100.0);
                break;
            case PotionData.ePOTION_KIND.ATTACK:
                // A 50% potion gives a 1.5 multiplier. SetDamageCalculationData never writes this
                // field, so a recompute leaves it as set.
                fPHYSICAL_ATTACK_MULTI = 1.0f + kPotion.PotionEffectRatio / 100.0f;
                break;
        }
    }

    public void SetShopStatAdd(int nAttack, int nHp)
    {
        // Shop stats replace earlier shop amounts rather than adding; the recompute rescales
        // current HP to the new maximum.
        fTOTAL_PHYSICAL_ATTACK_ADD = nAttack;
        fPHYSICAL_MAXHP_UP_ADD = nHp;
        SetDamageCalculationData();
    }

    public void SkillDataSetting(SkillDataInfo.SkillInfo kSkill, int nHitIndex)
    {
        // A missing skill, a missing list or an out-of-range hit index leaves the previous skill
        // ratio in place.
        if (kSkill == null || kSkill.system_Affect_Value == null || kSkill.system_Affect_Value.Count <= nHitIndex)
            return;
        nSKILL_PHYSICAL_DAMAGE_RATIO = kSkill.system_Affect_Value[nHitIndex];
    }
}
