/*
 * Tracks seven stat affects granted by rebirth level. The constructor creates one AttributeAffect
 * per EAttributeAffect key, each paired with the affect code of the same name, and looks up each
 * code's affect data once. UpdateAttributeAffect copies the ratios for the player's current
 * rebirth level from the level table into each entry's Value. GetAttributeAffect hands out the
 * stored entries, so callers see the values from the latest update.
 */
using System.Collections.Generic;
using UnityEngine;

public class RebirthLevelAttribute
{
    private Dictionary<EAttributeAffect, AttributeAffect> m_dicAttributeAffect;
    private PlayerInfo m_kPlayerInfo;
    private List<LevelUpRebornData> m_listLevelUpRebornData;

    public RebirthLevelAttribute(PlayerInfo kPlayerInfo)
    {
        Dictionary<EAttributeAffect, AttributeAffect> dicAttributeAffect =
            new Dictionary<EAttributeAffect, AttributeAffect>();
        dicAttributeAffect.Add(EAttributeAffect.COIN_GAIN_RATIO,
            new AttributeAffect(eAffectCode.COIN_GAIN_RATIO, null));
        dicAttributeAffect.Add(EAttributeAffect.GOLD_GAIN_RATIO,
            new AttributeAffect(eAffectCode.GOLD_GAIN_RATIO, null));
        dicAttributeAffect.Add(EAttributeAffect.ATTACK_UP_ALL_RATIO,
            new AttributeAffect(eAffectCode.ATTACK_UP_ALL_RATIO, null));
        dicAttributeAffect.Add(EAttributeAffect.DEFENSE_UP_ALL_RATIO,
            new AttributeAffect(eAffectCode.DEFENSE_UP_ALL_RATIO, null));
        dicAttributeAffect.Add(EAttributeAffect.MAX_HP_ALL_RATIO,
            new AttributeAffect(eAffectCode.MAX_HP_ALL_RATIO, null));
        dicAttributeAffect.Add(EAttributeAffect.MONSTOR_LV_REDUCE,
            new AttributeAffect(eAffectCode.MONSTOR_LV_REDUCE, null));
        dicAttributeAffect.Add(EAttributeAffect.JUMPFLOOR_MAXRATIO_ADD,
            new AttributeAffect(eAffectCode.JUMPFLOOR_MAXRATIO_ADD, null));
        m_dicAttributeAffect = dicAttributeAffect;

        m_kPlayerInfo = kPlayerInfo;
        // This keeps a reference to the manager's list, not a copy, so later changes to that list
        // object show up here.
        m_listLevelUpRebornData = CDataManager.m_LevelUpRebornDataList;

        AttributeAffect kAttributeAffect = null;
        foreach (KeyValuePair<EAttributeAffect, AttributeAffect> kValuePair in m_dicAttributeAffect)
        {
            kAttributeAffect = kValuePair.Value;
            // Only a property of each value changes, so changing entries inside the foreach is
            // allowed. The code is narrowed to byte for the lookup.
            kAttributeAffect.Data = CDataManager.GetAffect((byte)kAttributeAffect.Code);
        }
    }
    
    /// <summary>
    /// Until this runs, every Value is the float default of 0.
    /// </summary>
    public void UpdateAttributeAffect()
    {
        // The list is indexed directly by rebirth level; for example, level 3 reads element 3. A
        // level at or past the list count throws ArgumentOutOfRangeException.
        LevelUpRebornData kLevelUpRebornData = m_listLevelUpRebornData[(int)m_kPlayerInfo.m_RebirthLevel];
        AttributeAffect kAttributeAffect = null;

        foreach (KeyValuePair<EAttributeAffect, AttributeAffect> kValuePair in m_dicAttributeAffect)
        {
            kAttributeAffect = kValuePair.Value;
            switch (kValuePair.Key)
            {
                case EAttributeAffect.COIN_GAIN_RATIO:
                    kAttributeAffect.Value = kLevelUpRebornData.m_CoinGainRatio;
                    break;
                case EAttributeAffect.GOLD_GAIN_RATIO:
                    kAttributeAffect.Value = kLevelUpRebornData.m_GoldGainRatio;
                    break;
                case EAttributeAffect.ATTACK_UP_ALL_RATIO:
                    kAttributeAffect.Value = kLevelUpRebornData.m_AttackUpAllRatio;
                    break;
                case EAttributeAffect.DEFENSE_UP_ALL_RATIO:
                    kAttributeAffect.Value = kLevelUpRebornData.m_DefenseUpAllRatio;
                    break;
                case EAttributeAffect.MAX_HP_ALL_RATIO:
                    kAttributeAffect.Value = kLevelUpRebornData.m_MaxHpAllRatio;
                    break;
                case EAttributeAffect.MONSTOR_LV_REDUCE:
                    kAttributeAffect.Value = kLevelUpRebornData.m_MonstorLvReduce;
                    break;
                case EAttributeAffect.JUMPFLOOR_MAXRATIO_ADD:
                    kAttributeAffect.Value = kLevelUpRebornData.m_JumpFloorMaxRatioAdd;
                    break;
            }
        }
    }

    public AttributeAffect GetAttributeAffect(EAttributeAffect eAttributeAffect)
    {
        // Returns the stored object, not a copy, so a held reference sees later updates. A key
        // outside the seven throws KeyNotFoundException.
        return m_dicAttributeAffect[eAttributeAffect];
    }
}
