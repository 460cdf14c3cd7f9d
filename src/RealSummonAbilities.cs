/*
 * Tracks every owned summon's SummonAbility by content index, plus the equipped subset, and folds
 * the equipped ones into team-wide totals. AddSummon registers owned summons. EquipSummon and
 * SummonGradeUp rebuild one summon's ability from its slot-capped grade, write it into that
 * summon's DamageCalculationData, and then call ReloadAllSummonAbility. That call re-sums
 * character and in-game buffs over equipped summons that are neither marked unequipped nor dead.
 * Auto resurrection and heal-all live in two flags: attached during that sum, detached on unequip
 * or knockdown, and spent through UseConsumableAbility and UseAbility.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RealSummonAbilities : SummonAbilities
{
    /// <summary>
    /// Summon_EquipIndex value that makes a summon in the equip map add nothing to the summed char
    /// and in-game buffs.
    /// </summary>
    protected const int UNEQUIP_INDEX = -1;

    public RealSummonAbilities()
        : base()
    {
    }

    /// <summary>
    /// Only allocates fresh containers and keeps the caller's slot-group dictionary by reference.
    /// It must run before AddSummon, EquipSummon or any sum, since they dereference these
    /// collections.
    /// </summary>
    public override void Initialize(Dictionary<int, List<SummonSlotData>> dicSummonSlotGroup)
    {
        m_dicSummonAbilities = new Dictionary<int, SummonAbility>();
        m_dicEquipSummonAbilities = new Dictionary<int, SummonAbility>();

        m_listLevelUpSummons = new List<SummonAbility>();
        m_listAbilitySkills = new List<ESummonAbilityLinkSkillCode>();
        m_listAbilityInGameBuff = new List<ESummonAbilityInGameBuff>();

        m_dicSummonSlotGroup = dicSummonSlotGroup;
    }

    public override void Reset()
    {
        // 가지고 있는 펫 리소스 삭제
        SummonAbility kSummonAbility = null;
        foreach(KeyValuePair<int, SummonAbility> kPair in m_dicSummonAbilities)
        {
            kSummonAbility = kPair.Value;
            kSummonAbility.Reset();
        }

        // Each ability is reset before the maps are cleared. The slot group is null afterwards, so
        // Initialize has to run again before summons are added and equipped anew.
        m_dicSummonAbilities.Clear();
        m_dicEquipSummonAbilities.Clear();

        m_listAbilitySkills.Clear();
        m_listAbilityInGameBuff.Clear();

        m_dicSummonSlotGroup = null;

        ResetAbility();
        ResetCharBuff();
        ResetInGameBuff();

        // Runs after the maps are emptied, so the SumAllGameBuff inside it finds no equipped
        // summon and attaches nothing.
        ResetConsumableAbility();
    }

    /// <summary>
    /// Keyed by Summon_nContentIndex. A second summon with an index already present is ignored, so
    /// the first registration stays.
    /// </summary>
    public override void AddSummon(SummonData kSummonData, NpcInfo.NpcProp kNpcProp)
    {
        bool bContains = m_dicSummonAbilities.ContainsKey(kNpcProp.Summon_nContentIndex);
        if (bContains)
            return;

        SummonAbility kSummonAbility = new SummonAbility(kSummonData, kNpcProp, m_dicSummonSlotGroup);
        m_dicSummonAbilities.Add(kNpcProp.Summon_nContentIndex, kSummonAbility);
    }

    /// <summary>
    /// The summon's NpcProp comes from its AI, and its content index keys both maps. Equipping
    /// needs an earlier AddSummon for that index and throws ArgumentException if the summon is
    /// already equipped; unequipping throws KeyNotFoundException if it is not.
    /// </summary>
    public override void EquipSummon(CharacterBase kSummonBase, bool bEquip = true)
    {
        // 콘텐츠 썸머인지 파악해야한다.
        SummonAbility kSummonAbility = null;

        AI kAI = kSummonBase.m_CharAi;
        NpcInfo.NpcProp kNpcProp = kAI.GetNpcProp();
        int nContentIndex = kNpcProp.Summon_nContentIndex;

        if (bEquip)
        {
            // 도움효과가 합산된 버프를 합쳐준다.
            // 등록과 동시에 고용버프 초기화 해준다.
            kSummonAbility = ResetSummonAbility(kNpcProp, kSummonBase.damageCalculationData);
            // Stores the live character in the shared SummonData, which the sums and UseAbility
            // later read for death state and GameObject.
            kSummonAbility.SetCharacterBase(kSummonBase);
            m_dicEquipSummonAbilities.Add(nContentIndex, kSummonAbility);
        }
        else
        {
            kSummonAbility = m_dicEquipSummonAbilities[nContentIndex];
            // Clears the flags this summon contributed before it leaves the map. The reload below
            // restores them from any other live equipped summon that also carries them.
            DetachConsumableAbillity(kSummonAbility);
            m_dicEquipSummonAbilities.Remove(nContentIndex);
        }

        // Both the equip and unequip paths end here, so the team totals match the current equip
        // map.
        ReloadAllSummonAbility();
    }

    public override void SummonGradeUp(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        // 등급업이될 경우 호출하고 등급업이 될 때 효과의 합산 변화 값을 적용해 준다.
        ResetSummonAbility(kNpcProp, kDamageData);
        // The summon's own totals are rebuilt first. Re-summing afterwards lets the team totals
        // pick up the new grade, but only if the summon is equipped.
        ReloadAllSummonAbility();
    }

    /// <summary>
    /// 소환수등록시 초기화와 레벨 업시 초기화
    /// </summary>
    /// <param name="kNpcProp"></param>
    /// <param name="kDamageData"></param>
    private SummonAbility ResetSummonAbility(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        // Throws KeyNotFoundException unless AddSummon registered this content index.
        SummonAbility kSummonAbility = m_dicSummonAbilities[kNpcProp.Summon_nContentIndex];
        CharacterBase kSummonBase = kSummonAbility.GetCharacterBase();

        // Initialize re-registers options from scratch up to the slot-capped grade. SetAbility
        // then overwrites the damage ratios, so repeated calls do not stack.
        kSummonAbility.Initialize(m_dicSummonSlotGroup);
        kSummonAbility.SetAbility(kDamageData);

        return kSummonAbility;
    }
     
    /// <summary>
    /// Rebuilds both team totals from the equip map. Call it after any change to the equip set, a
    /// grade or a death state.
    /// </summary>
    public override void ReloadAllSummonAbility()
    {
        SumAllCharBuff();
        SumAllGameBuff();
    }

    /// <summary>
    /// Runs ResetAutoSpell on every owned summon, equipped or not, and then clears the team revive
    /// flag. ResetConsumableAbility is the only code here that moves that flag out of OVERUSED.
    /// </summary>
    public override void ResetAllSummonConsumableAbility()
    {
        SummonAbility kSummonAbility = null;
        foreach (KeyValuePair<int, SummonAbility> kPair in m_dicSummonAbilities)
        {
            kSummonAbility = kPair.Value;
            kSummonAbility.ResetAutoSpell();
        }

        ResetConsumableAbility();
    }

    /// <summary>
    /// 여관 게임시작시 초기화
    /// </summary>
    private void ResetConsumableAbility()
    {
        m_eAutoResurrection = ESummonAbilityInGameBuff.INVALID_CODE;
        // Re-summing right after the flag is cleared lets any live equipped summon with
        // RESURRECTION arm it again.
        SumAllGameBuff();
    }

    /// <summary>
    /// Writes this summon's current totals into the given damage data without re-registering
    /// options and without re-summing the team, unlike SummonGradeUp.
    /// </summary>
    public override void AdditiveSummonAbility(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        SummonAbility kSummonAbility = m_dicSummonAbilities[kNpcProp.Summon_nContentIndex];
        kSummonAbility.SetAbility(kDamageData);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an index AddSummon never registered, while the base version
    /// returns null.
    /// </summary>
    public override SummonAbility GetSummonAbility(int nIndex)
    {
        return m_dicSummonAbilities[nIndex];
    }

    /// <summary>
    /// ResetCharBuff runs first and the loop only adds, so each total is whatever that call leaves
    /// plus each qualifying summon's value. Example: two live equipped summons with CharTotalAttack
    /// 0.1 and 0.05 add 0.15.
    /// </summary>
    private void SumAllCharBuff()
    {
        ResetCharBuff();

        SummonAbility kSummonAbility = null;
        SummonData kSummonData = null;
        CharacterBase kSummonBase = null;
        NpcInfo.NpcProp kNpcProp = null;

        foreach(KeyValuePair<int, SummonAbility> kPair in m_dicEquipSummonAbilities)
        {
            kSummonAbility = kPair.Value;

            kSummonData = kSummonAbility.SummonData;
            kSummonBase = kSummonData.summonCBase;
            kNpcProp = kSummonAbility.NpcProperty;

            // A summon in the equip map can still carry UNEQUIP_INDEX in its NpcProp. Such summons
            // add nothing, and neither do dead ones.
            if (kNpcProp.Summon_EquipIndex == UNEQUIP_INDEX)
                continue;

            if (kSummonBase.m_CharState == CHAR_STATE.DEATH)
                continue;

            m_fCharTotalAttack       += kSummonAbility.CharTotalAttack;
            m_fCharTotalDefense      += kSummonAbility.CharTotalDefense;
            m_fCharTotalCriticalRate += kSummonAbility.CharTotalCriticalRate;
            m_fCharTotalCriticalPower += kSummonAbility.CharTotalCriticalPower;
        }
    }

    /// <summary>
    /// Uses the same filter as SumAllCharBuff, but besides the two gold ratios it re-attaches each
    /// qualifying summon's consumable flags. Neither flag is cleared here, so an OVERUSED revive
    /// survives every reload.
    /// </summary>
    private void SumAllGameBuff()
    {
        ResetInGameBuff();

        SummonAbility kSummonAbility = null;
        SummonData kSummonData = null;
        CharacterBase kSummonBase = null;
        NpcInfo.NpcProp kNpcProp = null;

        foreach (KeyValuePair<int, SummonAbility> kPair in m_dicEquipSummonAbilities)
        {
            kSummonAbility = kPair.Value;

            kSummonData = kSummonAbility.SummonData;
            kSummonBase = kSummonData.summonCBase;
            kNpcProp = kSummonAbility.NpcProperty;

            if (kNpcProp.Summon_EquipIndex == UNEQUIP_INDEX)
                continue;

            if (kSummonBase.m_CharState == CHAR_STATE.DEATH)
                continue;

            m_fInGameBuffGetGoldRatio += kSummonAbility.InGameBuffGetGoldRatio;
            m_fInGameBuffSellItemGoldRatio += kSummonAbility.InGameBuffSellItemGoldRatio;

            AttachConsumableAbillity(kSummonAbility);
        }
    }

    /// <summary>
    /// Adds the summed team total matching eCode onto the caller's value; any other code leaves it
    /// unchanged. Example: fValue 1.0 with a team attack total of 0.15 becomes 1.15.
    /// </summary>
    public override void AdditiveCharBuff(ref double fValue, ESummonAbilityCharBuff eCode)
    {
        switch (eCode)
        {
            case ESummonAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO: fValue += m_fCharTotalAttack; break;
            case ESummonAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO: fValue += m_fCharTotalDefense; break;
            case ESummonAbilityCharBuff.eCHAR_CRITICAL_RATE_RATIO: fValue += m_fCharTotalCriticalRate; break;
            case ESummonAbilityCharBuff.eCHAR_CRITICAL_POWER_RATIO: fValue += m_fCharTotalCriticalPower; break;
        }
    }

    /// <summary>
    /// Only GET_GOLD_RATIO is handled. Any other code, including SELL_ITEM_GOLD_RATIO, leaves
    /// fValue unchanged.
    /// </summary>
    public override void AdditiveInGameBuff(ref double fValue, ESummonAbilityInGameBuff eCode)
    {
        switch (eCode)
        {
            case ESummonAbilityInGameBuff.GET_GOLD_RATIO: fValue += InGameBuffGetGoldRatio; break;
        }
    }

    /// <summary>
    /// Raises the team flags for the consumables this summon lists. The inner break leaves only the
    /// switch, so the loop goes on. RESURRECTION is not re-armed once it is OVERUSED, while HP_ALL
    /// is set every time.
    /// </summary>
    private void AttachConsumableAbillity(SummonAbility kSummonAbility)
    {
        foreach (ESummonAbilityInGameBuff eConsumable in kSummonAbility.AbilityInGameBuff)
        {
            switch (eConsumable)
            {
                case ESummonAbilityInGameBuff.RESURRECTION:
                    {
                        if (m_eAutoResurrection == ESummonAbilityInGameBuff.OVERUSED)
                        {
                            break;
                        }

                        m_eAutoResurrection = ESummonAbilityInGameBuff.RESURRECTION;
                    } break;
                case ESummonAbilityInGameBuff.HP_ALL:
                    {
                        m_eHPAll = ESummonAbilityInGameBuff.HP_ALL;
                    } break;
            }
        }
    }

    /// <summary>
    /// Mirrors AttachConsumableAbillity by clearing the flags this summon lists. An OVERUSED revive
    /// flag is left alone, so a spent revive stays spent after unequipping.
    /// </summary>
    private void DetachConsumableAbillity(SummonAbility kSummonAbility)
    {
        foreach (ESummonAbilityInGameBuff eConsumable in kSummonAbility.AbilityInGameBuff)
        {
            switch (eConsumable)
            {
                case ESummonAbilityInGameBuff.RESURRECTION:
                    {
                        if (m_eAutoResurrection == ESummonAbilityInGameBuff.OVERUSED)
                        {
                            break;
                        }

                        m_eAutoResurrection = ESummonAbilityInGameBuff.INVALID_CODE;
                    }
                    break;
                case ESummonAbilityInGameBuff.HP_ALL:
                    {
                        m_eHPAll = ESummonAbilityInGameBuff.INVALID_CODE;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Spends the team revive. It returns true at most once between ResetConsumableAbility calls,
    /// since the flag moves to OVERUSED and neither attach nor detach changes it back. Example:
    /// with the flag armed, the first call returns true and the second returns false.
    /// </summary>
    public override bool UseConsumableAbility()
    {
        bool bResurrection = m_eAutoResurrection == ESummonAbilityInGameBuff.RESURRECTION;
        if (bResurrection)
        {
            m_eAutoResurrection = ESummonAbilityInGameBuff.OVERUSED;
            return true;
        }

        return false;
    }


    /// <summary>
    /// While HP_ALL is set, applies potion nPosionCode to every equipped summon whose GameObject is
    /// active, plays the effect and refreshes its equip UI entry and HP bar. It returns true even
    /// if no summon was active. Only inactive objects are skipped, not dead or UNEQUIP_INDEX
    /// summons, and m_eHPAll is left set.
    /// </summary>
    public override bool UseAbility(int nPosionCode)
    {
        bool bIsOn = m_eHPAll == ESummonAbilityInGameBuff.HP_ALL;
        if(bIsOn)
        {
            SummonAbility kSummonAbility = null;
            SummonData kSummonData = null;
            CharacterBase kSummonBase = null;
            DamageCalculationData kDamageData = null;
            Transform kTransform = null;
            GameObject kGameObject = null;

 
            foreach (KeyValuePair<int, SummonAbility> kPair in m_dicEquipSummonAbilities)
            {
                kSummonAbility = kPair.Value;
                kSummonData    = kSummonAbility.SummonData;
                kSummonBase    = kSummonData.summonCBase;
                kTransform     = kSummonBase.m_MyObj;

                kGameObject = kTransform.gameObject;
                if (kGameObject.activeSelf == false)
                    continue;

                kDamageData = kSummonBase.damageCalculationData;

                kDamageData.SetMyPotion(0, nPosionCode);

                SkillDataInfo.EffectResInfo kEffectResInfo = SkillDataManager.instance.GetEffectResInfoByEffID(197);
                kSummonBase.m_EffectSkillManager.FX_BUFF(kSummonBase, kEffectResInfo, -1f, true, false);
                InGameManager.instance.UiEquipSummonHpRefresh(kSummonBase);

                kSummonBase.m_hpBar.SetHPBarValue();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports the heal-all flag without spending it.
    /// </summary>
    public override bool CheckHpAll()
    {
        bool bIsOn = m_eHPAll == ESummonAbilityInGameBuff.HP_ALL;
        if (bIsOn)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only detaches the downed summon's consumables and re-sums. The reload skips the summon if
    /// its state is DEATH, while other live equipped summons re-arm any flag they share.
    /// </summary>
    public override void OnSummonDown(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        SummonAbility kSummonAbility = m_dicSummonAbilities[kNpcProp.Summon_nContentIndex];
        DetachConsumableAbillity(kSummonAbility);
        ReloadAllSummonAbility();
    }

    /// <summary>
    /// Returns a new list on each call, in the equip map's enumeration order. Changing the list
    /// leaves the map alone, but its SummonData objects are the same instances.
    /// </summary>
    public override List<SummonData> GetEquipSummonData()
    {
        List<SummonData> listSummonData = new List<SummonData>();
        SummonAbility kSummonAbility = null;

        foreach(KeyValuePair<int, SummonAbility> kPair in m_dicEquipSummonAbilities)
        {
            kSummonAbility = kPair.Value;
            listSummonData.Add(kSummonAbility.SummonData);
        }

        return listSummonData;
    }

    /// <summary>
    /// Sends only the summed get-gold ratio through SendCheckUserModulatedData.
    /// </summary>
    public override void SendSummonAbillityInfo()
    {
        NetworkManager.instance.networkSender.SendCheckUserModulatedData(InGameBuffGetGoldRatio);
    }

    /// <summary>
    /// ToList gives a snapshot, unlike GetEquipSummons, which exposes the map itself.
    /// </summary>
    public override List<SummonAbility> GetEquipSummonAbility()
    {
        return m_dicEquipSummonAbilities.Values.ToList();
    }

    /// <summary>
    /// Copies progress and equip state from each NpcProp back into its SummonData. It looks up keys
    /// 0 to Count-1, so content indices must run from zero without gaps or the indexer throws
    /// KeyNotFoundException. It also rewrites nContentIndex to the loop index.
    /// </summary>
    public override void SyncPlayerSummonListWithDicSummons()
    {
        SummonAbility kSummonAbility = null;
        NpcInfo.NpcProp kNpcProp = null;
        SummonData kSummonData = null;

        for (int i = 0, nCount = m_dicSummonAbilities.Count; i < nCount; i++)
        {
            kSummonAbility = m_dicSummonAbilities[i];
            kNpcProp = kSummonAbility.NpcProperty;
            kSummonData = kSummonAbility.SummonData;

            kSummonData.ExpLevel = (int)kNpcProp.SummonExpLevel;
            kSummonData.Exp = kNpcProp.SummonExp;
            kSummonData.Grade = kNpcProp.Grade;
            kSummonData.Equip = kNpcProp.Summon_Check_equip;
            kSummonData.EquipIdx = kNpcProp.Summon_EquipIndex;
            kSummonData.Acquire = kNpcProp.Summon_Check_Acquire;
            kSummonData.isAcquire = kNpcProp.Summon_Check_isAcquire;
            kSummonData.Die = kNpcProp.Summon_Check_Die;
            kSummonData.nCount = kNpcProp.Summon_nCount;
            kSummonData.nContentIndex = i;
        }
    }

    /// <summary>
    /// Does the same copy for one summon, keyed by nPetIndex, but leaves nContentIndex as it is.
    /// </summary>
    public override void SyncPlayerSummonListWithDicSummons(int nPetIndex)
    {
        SummonAbility kSummonAbility = m_dicSummonAbilities[nPetIndex];
        NpcInfo.NpcProp kNpcProp = kSummonAbility.NpcProperty;
        SummonData kSummonData = kSummonAbility.SummonData;

        kSummonData.ExpLevel = (int)kNpcProp.SummonExpLevel;
        kSummonData.Exp = kNpcProp.SummonExp;
        kSummonData.Grade = kNpcProp.Grade;
        kSummonData.Equip = kNpcProp.Summon_Check_equip;
        kSummonData.EquipIdx = kNpcProp.Summon_EquipIndex;
        kSummonData.Acquire = kNpcProp.Summon_Check_Acquire;
        kSummonData.isAcquire = kNpcProp.Summon_Check_isAcquire;
        kSummonData.Die = kNpcProp.Summon_Check_Die;
        kSummonData.nCount = kNpcProp.Summon_nCount;
    }
}
