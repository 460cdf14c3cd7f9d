/*
 * Abstract base for summon ability managers. It holds the owned and equipped SummonAbility maps
 * keyed by content index, the two consumable flags and the shared slot-group dictionary. Each
 * virtual member here does nothing or returns false or null; RealSummonAbilities overrides them to
 * do the work, and NullSummonAbilities keeps these defaults.
 */
using System.Collections.Generic;
using UnityEngine;

// 소환수어빌리티 데이터
// 구조
// 합산 = 소환수 등록 시 어빌리티 합산
// 전체적용 = 소환수 대한 보상계산
// 버프
// 1. 게임버프
// 2. 캐릭버프 : 캐릭터에 행동에 대한 합산 버프후 보상계산
// 3. 스킬 : 스킬만 변화하는 것은 세팅에 대한 조정을 한다.
public abstract class SummonAbilities : SummonAbilityData, ISummonAbilities
{
    // 보유중인 소환수
    protected Dictionary<int, SummonAbility> m_dicSummonAbilities;
    // 장착중인 소환수
    protected Dictionary<int, SummonAbility> m_dicEquipSummonAbilities;
        
    // 게임내 소비되는 어빌리티
    protected ESummonAbilityInGameBuff m_eAutoResurrection;
    /// <summary>
    /// RealSummonAbilities sets this to HP_ALL or INVALID_CODE.
    /// </summary>
    protected ESummonAbilityInGameBuff m_eHPAll;

    // 레벨업 시킨 소환수
    protected List<SummonAbility> m_listLevelUpSummons;

    /// <summary>
    /// Slot groups keyed by group id. RealSummonAbilities hands this same reference to each
    /// SummonAbility it creates, which searches it to cap grades by slot level.
    /// </summary>
    protected Dictionary<int, List<SummonSlotData>> m_dicSummonSlotGroup;

    protected SummonAbilities()
        : base()
    {
    }

    public virtual void Initialize(Dictionary<int, List<SummonSlotData>> dicSummonSlotGroup)
    {
    }

    public virtual void Reset()
    {
    }

    /// <summary>
    /// Returns the live map rather than a copy, so a caller that modifies it changes which summons
    /// the sums include.
    /// </summary>
    public Dictionary<int, SummonAbility> GetEquipSummons()
    {
        return m_dicEquipSummonAbilities;
    }

    public virtual void AddSummon(SummonData kSummonData, NpcInfo.NpcProp kNpcProp)
    {
    }

    public virtual void EquipSummon(CharacterBase kSummonBase, bool bEquip = true)
    {
    }

    public virtual void SummonGradeUp(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
    }

    public virtual void ReloadAllSummonAbility()
    {
    }

    public virtual void ResetAllSummonConsumableAbility()
    {
    }

    public virtual void AdditiveSummonAbility(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
    }

    public virtual SummonAbility GetSummonAbility(int nIndex)
    {
        return null;
    }

    /// <summary>
    /// Exposes this object's own SummonAbilityData base, so values read through it are the current
    /// team totals.
    /// </summary>
    public SummonAbilityData GetSummonAbilityData()
    {
        return this;
    }

    public virtual void AdditiveCharBuff(ref double fValue, ESummonAbilityCharBuff eCode)
    {
    }

    public virtual void AdditiveInGameBuff(ref double fValue, ESummonAbilityInGameBuff eCode)
    {
    }

    public virtual bool UseConsumableAbility()
    {
        return false;
    }


    public virtual bool UseAbility(int nPosionCode)
    {
        return false;
    }

    public virtual bool CheckHpAll()
    {
        return false;
    }

    public virtual void OnSummonDown(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
    }

    public virtual List<SummonData> GetEquipSummonData()
    {
        return null;
    }

    public virtual void SendSummonAbillityInfo()
    {
    }

    public virtual List<SummonAbility> GetEquipSummonAbility()
    {
        return null;
    }

    public virtual void SyncPlayerSummonListWithDicSummons()
    {
    }

    public virtual void SyncPlayerSummonListWithDicSummons(int nPetIndex)
    {
    }
}
