/*
 * Keeps two tables of summed party ability bonuses keyed by affect code: one for player index 0
 * and one shared by every other index. Initialize must run first, since both tables are null
 * before it. SetPartyMemberAbilities adds values into a table. The Set…Option methods walk a table
 * and call SetPartyAffectOptions on a player character and on summons found through
 * GetSummonCharacterBase or the PvP pet list. AddAffectValue and ReduceAffectValue change one
 * character's party fields directly for five codes and recompute the values derived from them.
 */
using UnityEngine;

using System.Collections.Generic;


public class PartyMemberAbilities
{
    /// <summary>
    /// Table for player index 0.
    /// </summary>
    public Dictionary<eAffectCode, AffectData> m_dPartyaffects { get; private set; }
    /// <summary>
    /// Table for every index other than 0, including negatives.
    /// </summary>
    public Dictionary<eAffectCode, AffectData> m_dEnemyaffects { get; private set; }

    /// <summary>
    /// Must be called before any add, remove or apply method. Only the clear methods check for
    /// null.
    /// </summary>
    public void Initialize()
    {
        m_dPartyaffects = new Dictionary<eAffectCode, AffectData>();
        m_dEnemyaffects = new Dictionary<eAffectCode, AffectData>();
    }

    /// <summary>
    /// Index 0 clears the own table; any other index clears the enemy table.
    /// </summary>
    public void ClearDicPartyAffects(int nPlayerIndex)
    {
        if (nPlayerIndex == 0)
            ClearMyPartyAffects();
        else
            ClearEnemyPartyAffects();
    }

    void ClearMyPartyAffects()
    {
        if (m_dPartyaffects != null)
        {
            m_dPartyaffects.Clear();
        }
    }

    void ClearEnemyPartyAffects()
    {
        if (m_dEnemyaffects != null)
        {
            m_dEnemyaffects.Clear();
        }
    }

    Dictionary<eAffectCode, AffectData> GetPartyAffects(int nPlayerIndex)
    {
        if (nPlayerIndex == 0)
            return m_dPartyaffects;
        else
            return m_dEnemyaffects;
    }

    //팀원들의 에픽셋 어빌리티 정리
    public void SetPartyMemberAbilities(AffectData kAffectData, int nPlayerIndex)
    {
        eAffectCode code = kAffectData.affectCode;
        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();

        dtempDic = GetPartyAffects(nPlayerIndex);
        AffectData affectTempdata = new AffectData();

        if (dtempDic.ContainsKey(code))
        {
            dtempDic[code].value += kAffectData.value;
        }
        else
        {
            AffectData tempdata = CDataManager.GetAffect((byte)code);
            tempdata.value = kAffectData.value;
            dtempDic.Add(code, tempdata);
        }
    }

    //팀원들의 에픽셋 어빌리티 소멸
    public void RemovePartyMemberAbilities(AffectData kAffectData, int nPlayerIndex)
    {
        eAffectCode code = kAffectData.affectCode;
        CharacterBase myPlayerCharacterBase = GetPlayerCharacterBase(nPlayerIndex);
        List<CharacterBase> mySummonCharacterBase = GetSummonCharacterBase(nPlayerIndex);
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();

        dtempDic = GetPartyAffects(nPlayerIndex);

        // Example: stored 10, removing 5 leaves 5, which is reapplied. A stored 0 or less leaves
        // everything unchanged.
        if (dtempDic[code].value > 0)
        {
            dtempDic[code].value -= kAffectData.value;

            //펫들에게 어빌리티 적용
            for (int i = 0; i < mySummonCharacterBase.Count; ++i)
            {
                NpcInfo.NpcProp prop = mySummonCharacterBase[i].m_CharAi.GetNpcProp();
                DamageCalculationData dData;
                dData = mySummonCharacterBase[i].damageCalculationData;
                dData.SetPartyAffectOptions(dtempDic[code]);
            }

            //캐릭터에게 어빌리티 적용
            myPlayerCharacterBase.damageCalculationData.SetPartyAffectOptions(dtempDic[code]);
        }
    }

    /// <summary>
    /// Applies every entry, including zero or negative ones, to the player character only. Summons
    /// are not touched.
    /// </summary>
    public void SetPlayerPartyAbility(int nPlayerIndex)
    {
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[nPlayerIndex];
        CharacterBase playerCharacter = GetPlayerCharacterBase(nPlayerIndex);
        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();
        DamageCalculationData equipdData;
        dtempDic = GetPartyAffects(nPlayerIndex);

        foreach (var affect in dtempDic)
        {
            playerCharacter.damageCalculationData.SetPartyAffectOptions(affect.Value);
        }
    }

    // 펫의 어빌리티 셋팅 함수
    public void SetEquipSummonPartyAbility(CharacterBase kCharacterBase, int nPlayerIndex)
    {
        ItemStatus pItemInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus;
        NpcInfo.NpcProp pNpcData = kCharacterBase.m_CharAi.GetNpcProp();
        DamageCalculationData dData;

        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();
        dtempDic = GetPartyAffects(nPlayerIndex);

        foreach (var affect in dtempDic)
        {
            kCharacterBase.damageCalculationData.SetPartyAffectOptions(affect.Value);
        }
    }

    // 펫의 어빌리티 셋팅 함수
    public void RemoveSummonPartyAbility(CharacterBase kCharacterBase, int nPlayerIndex)
    {
        ItemStatus pItemInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus;
        NpcInfo.NpcProp pNpcData = kCharacterBase.m_CharAi.GetNpcProp();

        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();
        dtempDic = GetPartyAffects(nPlayerIndex);
        
        foreach (var affect in dtempDic)
        {
        }
    }

    /// <summary>
    /// Indexes the player list directly, so an out-of-range index throws.
    /// </summary>
    CharacterBase GetPlayerCharacterBase(int nPlayerIndex)
    {
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[nPlayerIndex];
        return player.playerCharBase;
    }
    /// <summary>
    /// Only summon group key 1 counts. Slots with a negative summon index and props with a negative
    /// Summon_EquipObjIndex are skipped. Example: slots 3, -1, 7 where prop 7 has index -1 return
    /// just one summon object.
    /// </summary>
    public List<CharacterBase> GetSummonCharacterBase(int nPlayerIndex)
    {
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[nPlayerIndex];
        List<NpcInfo.NpcProp> npcProp = NpcManager.instance.m_PlayerSummonProp;
        Dictionary<int, List<SummonSlotData>> SummonGroup = player.m_SummonSlotGroup;
        List<CharacterBase> kSummonCharacterBase = new List<CharacterBase>();

        foreach (KeyValuePair<int, List<SummonSlotData>> affects in SummonGroup)
        {
            if (affects.Key == 1)
            {
                for (int i = 0; i < affects.Value.Count; ++i)
                {
                    int iEquipIndex = affects.Value[i].m_SlotSummonIndex;
                    int j = i;
                    int type = affects.Key;

                    if (iEquipIndex < 0)
                    {
                        continue;
                    }

                    int nSummonObjIndex;
                    NpcInfo.NpcProp pNpcProp = NpcManager.instance.GetSummonNpcPropByIndex(iEquipIndex);

                    nSummonObjIndex = pNpcProp.Summon_EquipObjIndex;

                    if (nSummonObjIndex < 0)
                    {
                        continue;
                    }

                    kSummonCharacterBase.Add(NpcManager.instance.m_PlayerSummonObjs[nSummonObjIndex]);
                }
            }
        }
        return kSummonCharacterBase;
    }
    /// <summary>
    /// Skips entries whose value is 0 or less, and applies each positive entry to every summon and
    /// then to the player. It returns 0.0f in all cases.
    /// </summary>
    public float SetPartyAffectOption(int nPlayerIndex)
    {
        CharacterBase playerCharacter = GetPlayerCharacterBase(nPlayerIndex);
        List<CharacterBase> mySummonCharacterBase = GetSummonCharacterBase(nPlayerIndex);
        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();

        int iCnt = 0;
        dtempDic = GetPartyAffects(nPlayerIndex);

        foreach (KeyValuePair<eAffectCode, AffectData> affects in dtempDic)
        {
            iCnt++;

            if (affects.Value.value <= 0)
            {
                continue;
            }

            //펫들에게 어빌리티 적용
            for (int i = 0; i < mySummonCharacterBase.Count; ++i)
            {
                DamageCalculationData dData;
                dData = mySummonCharacterBase[i].damageCalculationData;
                dData.SetPartyAffectOptions(affects.Value);
            }

            //캐릭터에게 어빌리티 적용
            playerCharacter.damageCalculationData.SetPartyAffectOptions(affects.Value);
        }

        return 0.0f;
    }
    /// <summary>
    /// Uses the fixed index 1, so the enemy table is applied to the PvP opponent and to the pets
    /// listed by RaidManager.
    /// </summary>
    public void SetPVPPartyAffectOption()
    {
        int nPlayerIndex = 1;
        Dictionary<eAffectCode, AffectData> dtempDic = new Dictionary<eAffectCode, AffectData>();
        dtempDic = GetPartyAffects(nPlayerIndex);
        
        CharacterBase playerCharacter = GetPlayerCharacterBase(nPlayerIndex);
        List<CharacterBase> mySummonCharacterBase = new List<CharacterBase>();
        for(int i = 0; i < RaidManager.instance.m_NonSyncPvpPlayerPets.Count; ++i)
        {
            mySummonCharacterBase.Add(RaidManager.instance.m_NonSyncPvpPlayerPets[i].summonCBase);
        }

        foreach (KeyValuePair<eAffectCode, AffectData> affects in dtempDic)
        {
            if (affects.Value.value <= 0)
            {
                continue;
            }

            //펫들에게 어빌리티 적용
            for (int i = 0; i < mySummonCharacterBase.Count; ++i)
            {
                DamageCalculationData dData;
                dData = mySummonCharacterBase[i].damageCalculationData;
                dData.SetPartyAffectOptions(affects.Value);
            }

            //캐릭터에게 어빌리티 적용
            playerCharacter.damageCalculationData.SetPartyAffectOptions(affects.Value);
        }
    }

    /// <summary>
    /// Handles only five codes; any other code changes nothing. Defense and HP recompute their
    /// ratio and then their values, attack and move speed recompute only the ratio, and physical
    /// attack is just summed.
    /// </summary>
    public void AddAffectValue(CharacterBase kCharacterBase, AffectData kAffectData, PlayerInfo p_PlayerInfo = null, NpcInfo.NpcProp p_NpcProp = null)
    {
        eAffectCode eCode = kAffectData.affectCode;
        DamageCalculationData dData = kCharacterBase.damageCalculationData;
        float fValue = kAffectData.value;

        switch (eCode)
        {
            // 팀원의 물리 공격력 증가
            case eAffectCode.ATTACK_UP_ALL_RATIO:
                dData.fPARTYPHYSICAL_ATTACK += kAffectData.value;
                break;
            // 팀원의 방어력 증가
            case eAffectCode.DEFENSE_UP_ALL_RATIO:
                dData.fPARTYDEFENSE_UP_ALL_RATIO += kAffectData.value;
                dData.SetDefenseRatioValue();
                dData.SetDefenseValues();
                break;
            // 팀원의 HP 증가
            case eAffectCode.MAX_HP_ALL_RATIO:
                dData.dPARTYMAX_HP_ALL_RATIO += kAffectData.value;
                dData.SetHpRatioValue();
                dData.SetHpValues();
                break;
            // 팀원들의 공격속도 증가
            case eAffectCode.ATTACK_SPEED_UP_ALL_RATIO:
                dData.fPARTYATTACK_SPEED_UP_ALL_RATIO += kAffectData.value;
                dData.SetAttackSpeedRatioValue();
                break;
            // 팀원들의 이동속도 증가
            case eAffectCode.MOVE_SPEED_UP_ALL_RATIO:
                dData.fPARTYMOVE_SPEED_UP_ALL_RATIO += kAffectData.value;
                dData.SetMoveSpeedRatioValue();
                break;
        }
    }

    /// <summary>
    /// Mirrors AddAffectValue, so applying Add and then Reduce with the same data returns the
    /// fields to their starting values.
    /// </summary>
    public void ReduceAffectValue(CharacterBase kCharacterBase, AffectData kAffectData, PlayerInfo p_PlayerInfo = null, NpcInfo.NpcProp p_NpcProp = null)
    {
        eAffectCode eCode = kAffectData.affectCode;
        DamageCalculationData dData = kCharacterBase.damageCalculationData;
        float fValue = kAffectData.value;

        switch (eCode)
        {
            // 팀원의 물리 공격력 감소
            case eAffectCode.ATTACK_UP_ALL_RATIO:
                dData.fPARTYPHYSICAL_ATTACK -= kAffectData.value;
                break;
            // 팀원의 방어력 감소
            case eAffectCode.DEFENSE_UP_ALL_RATIO:
                dData.fPARTYDEFENSE_UP_ALL_RATIO -= kAffectData.value;
                dData.SetDefenseRatioValue();
                dData.SetDefenseValues();
                break;
            // 팀원의 HP 감소
            case eAffectCode.MAX_HP_ALL_RATIO:
                dData.dPARTYMAX_HP_ALL_RATIO -= kAffectData.value;
                dData.SetHpRatioValue();
                dData.SetHpValues();
                break;
            // 팀원들의 공격속도 감소
            case eAffectCode.ATTACK_SPEED_UP_ALL_RATIO:
                dData.fPARTYATTACK_SPEED_UP_ALL_RATIO -= kAffectData.value;
                dData.SetAttackSpeedRatioValue();
                break;
            // 팀원들의 이동속도 감소
            case eAffectCode.MOVE_SPEED_UP_ALL_RATIO:
                dData.fPARTYMOVE_SPEED_UP_ALL_RATIO -= kAffectData.value;
                dData.SetMoveSpeedRatioValue();
                break;
        }
    }

    public void AdditiveAbilityPlayer()
    {
    }
}
