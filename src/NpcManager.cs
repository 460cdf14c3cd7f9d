using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

/// <summary>
/// 몬스터(스폰 그룹)와 플레이어 소환수(펫)의 오브젝트/데이터를 관리합니다.
/// </summary>
public class NpcManager : IxbeTra
{
    public enum eSTATUS { eNONE, ePREPARE, ePLAY }

    public class SummonSlotPrice
    {
        public int SlotLevel;
        public int SlotLevelPerExpRatio;
        public int Price;
    }

    public class NpcSpawnGroupInfo
    {
        public bool bEnable;
        public List<CharacterBase> m_NpcObjects = new List<CharacterBase>();
    }

    private static NpcManager m_Instance = null;
    private Coroutine m_PetMenuCoroutine;

    public eSTATUS npcMgrStatus = eSTATUS.eNONE;
    public int SUMMON_MAX_EXP_LV = 100;
    public bool m_bLoadNpcPrefab;
    public bool m_bPutPvpPet;
    public bool m_TeamSummonSlotChange;
    public bool m_TeamSwap;
    public int m_TeamSlotGroupIndex;
    public int m_TeamSlotIndex;
    public int m_TeamSlotSummonIndex;
    public int m_SelectedBossDGLevel;
    public GameObject m_DropGoldObj;
    public GameObject m_DropCoinObj;
    public GameObject m_DropCashObj;
    public CharacterBase NpcBoss;
    public List<DropItemInfo> m_dropItems;
    public List<CharacterBase> m_monsterCharObjects = new List<CharacterBase>();
    public Dictionary<int, NpcSpawnGroupInfo> m_NpcSpawnGroupInfos = new Dictionary<int, NpcSpawnGroupInfo>();
    public Dictionary<long, long> m_DungeonBossInfo = new Dictionary<long, long>();
    public Dictionary<uint, uint> m_NpcDataIndexs = new Dictionary<uint, uint>();
    public Dictionary<uint, uint> m_SummonDataIndexs = new Dictionary<uint, uint>();
    public Dictionary<int, SummonSlotPrice> m_SummonSlavePriceData = new Dictionary<int, SummonSlotPrice>();
    public List<SummonData> m_PlayerSummonList = new List<SummonData>();
    public List<NpcInfo.NpcProp> m_PlayerSummonProp = new List<NpcInfo.NpcProp>();
    public List<NpcInfo.NpcModelList> m_PlayerSummonModelList = new List<NpcInfo.NpcModelList>();
    public List<CharacterBase> m_PlayerSummonObjs = new List<CharacterBase>();
    public Dictionary<int, List<SummonSlotData>> m_SummonSlotGroup = new Dictionary<int, List<SummonSlotData>>();
    public List<PetSlotInfo> m_PetSlotInfos = new List<PetSlotInfo>();

    public static NpcManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(NpcManager).Name).AddComponent<NpcManager>();
                else
                    m_Instance = new NpcManager();
            }
            return m_Instance;
        }
    }

    public override void Process()
    {
        if (npcMgrStatus == eSTATUS.ePREPARE)
            npcMgrStatus = eSTATUS.ePLAY;
    }

    #region monsters
    public List<CharacterBase> GetMonsterCharObjects()
    {
        return m_monsterCharObjects;
    }

    public List<CharacterBase> GetNpcTargetsBySpwaned()
    {
        List<CharacterBase> kList = new List<CharacterBase>();
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
        {
            CharacterBase kChar = m_monsterCharObjects[i];
            if (kChar != null && kChar.gameObject.activeSelf && kChar.m_CharState == CHAR_STATE.ALIVE)
                kList.Add(kChar);
        }
        return kList;
    }

    public CharacterBase GetNpcByIndex(int nSpawnerID)
    {
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
            if (m_monsterCharObjects[i] != null && m_monsterCharObjects[i].m_nSpawnerId == nSpawnerID)
                return m_monsterCharObjects[i];
        return null;
    }

    public uint GetNpcBySpawnerID(int nSpawnerID)
    {
        CharacterBase kChar = GetNpcByIndex(nSpawnerID);
        return kChar == null ? 0 : kChar.m_CharAi.GetNpcProp().Npc_Code;
    }

    public CharacterBase FindCharacterBase(long nObjectID)
    {
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
            if (m_monsterCharObjects[i] != null && m_monsterCharObjects[i].m_ObjectID == nObjectID)
                return m_monsterCharObjects[i];
        for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
            if (m_PlayerSummonObjs[i] != null && m_PlayerSummonObjs[i].m_ObjectID == nObjectID)
                return m_PlayerSummonObjs[i];
        return null;
    }

    public NpcInfo.NpcProp GetNpcPropDataPublic(int nNpcCode)
    {
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
            if (m_monsterCharObjects[i] != null && m_monsterCharObjects[i].m_CharAi.GetNpcProp().Npc_Code == (uint)nNpcCode)
                return m_monsterCharObjects[i].m_CharAi.GetNpcProp();
        for (int i = 0; i < m_PlayerSummonProp.Count; ++i)
            if (m_PlayerSummonProp[i].Npc_Code == (uint)nNpcCode)
                return m_PlayerSummonProp[i];
        return null;
    }

    public void NpcSpwanedListRemove(CharacterBase kChar)
    {
        m_monsterCharObjects.Remove(kChar);
        foreach (NpcSpawnGroupInfo kGroup in m_NpcSpawnGroupInfos.Values)
            kGroup.m_NpcObjects.Remove(kChar);
        if (NpcBoss == kChar)
            NpcBoss = null;
    }

    // 같은 스폰 그룹의 몬스터들이 함께 공격자를 노립니다.
    public void AlarmGroup(CharacterBase kChar)
    {
        foreach (NpcSpawnGroupInfo kGroup in m_NpcSpawnGroupInfos.Values)
        {
            if (!kGroup.m_NpcObjects.Contains(kChar))
                continue;
            for (int i = 0; i < kGroup.m_NpcObjects.Count; ++i)
                if (kGroup.m_NpcObjects[i] != kChar && kGroup.m_NpcObjects[i] != null)
                    kGroup.m_NpcObjects[i].SetAttackTarget(kChar.attackTarget, false);
        }
    }

    public void SetNpcActionStop()
    {
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
            if (m_monsterCharObjects[i] != null && m_monsterCharObjects[i].m_CharAi != null)
                m_monsterCharObjects[i].m_CharAi.GetAIController().RemoveAllAction();
    }

    public void SetHeroNpcActionRemove()
    {
        for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
            if (m_PlayerSummonObjs[i] != null && m_PlayerSummonObjs[i].m_CharAi != null)
                m_PlayerSummonObjs[i].m_CharAi.GetAIController().RemoveAllAction();
    }

    public void SetAllNpcDie()
    {
        for (int i = m_monsterCharObjects.Count - 1; i >= 0; --i)
            if (m_monsterCharObjects[i] != null)
                m_monsterCharObjects[i].SetDie();
    }

    public void ClearLists()
    {
        m_monsterCharObjects.Clear();
        m_NpcSpawnGroupInfos.Clear();
        NpcBoss = null;
    }

    public void HideAllNpcHPbar(bool bHide)
    {
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
        {
            if (m_monsterCharObjects[i] == null) continue;
            HPbar kBar = m_monsterCharObjects[i].GetComponent<HPbar>();
            if (kBar != null) kBar.enabled = !bHide;
        }
    }

    public void AllClearNPCHPbar() { HideAllNpcHPbar(true); }

    public void SelDeleteDamageUI()
    {
        DamageUIManager.instance.RemoveDamageGroupPool();
    }

    public void SelectFocusInit()
    {
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
            if (m_monsterCharObjects[i] != null)
                m_monsterCharObjects[i].m_bSelectFocus = false;
    }

    public string GetBossName()
    {
        if (NpcBoss == null)
            return string.Empty;
        return CDataManager.m_LocalText[NpcBoss.m_CharAi.GetNpcProp().Npc_NameID];
    }

    public eBOSS_DIFFICULTY GetBossDifficulty()
    {
        if (NpcBoss == null)
            return (eBOSS_DIFFICULTY)0;
        return (eBOSS_DIFFICULTY)NpcBoss.m_CharAi.GetNpcProp().Grade;
    }
    #endregion

    #region dungeon boss
    public void SetDungeonBossInfos(CharacterInfo kInfo)
    {
        m_DungeonBossInfo.Clear();
        if (kInfo == null || kInfo.dungeon_boss_info == null)
            return;
        for (int i = 0; i < kInfo.dungeon_boss_info.Count; ++i)
            RefreshDungeonBossInfo(kInfo.dungeon_boss_info[i]);
    }

    public void RefreshDungeonBossInfo(DungeonBossInfo kInfo)
    {
        if (kInfo != null)
            m_DungeonBossInfo[kInfo.boss_map_index] = kInfo.boss_level;
    }
    #endregion

    #region summons
    public void LoadExcelDataTable()
    {
        InitSummonDatas();
    }

    public void InitSummonDatas()
    {
        m_PlayerSummonObjs.Clear();
        for (int i = 0; i < m_PlayerSummonProp.Count; ++i)
        {
            m_PlayerSummonProp[i].Summon_EquipIndex = -1;
            m_PlayerSummonProp[i].Summon_EquipSlotGroupIndex = -1;
            m_PlayerSummonProp[i].Summon_EquipObjIndex = -1;
            m_PlayerSummonProp[i].Summon_Check_Die = false;
        }
    }

    public NpcInfo.NpcProp GetSummonNpcPropByIndex(int nIndex)
    {
        return nIndex >= 0 && nIndex < m_PlayerSummonProp.Count ? m_PlayerSummonProp[nIndex] : null;
    }

    public void SummonSlotGroupInit(Dictionary<int, List<SummonSlotData>> kGroup)
    {
        m_SummonSlotGroup = kGroup ?? new Dictionary<int, List<SummonSlotData>>();
    }

    public void SetPetSlotInfo(List<PetSlotInfo> kInfos)
    {
        m_PetSlotInfos = kInfos ?? new List<PetSlotInfo>();
    }

    public void CheckLockOpen(int nSlotIndex)
    {
        m_TeamSlotIndex = nSlotIndex;
    }

    public bool CheckSlaveSlotLevelUp(int nSlotIndex)
    {
        SummonSlotPrice kPrice;
        return m_SummonSlavePriceData.TryGetValue(nSlotIndex + 1, out kPrice) && kPrice != null;
    }

    public bool CheckSwapBlock()
    {
        return !m_TeamSwap;
    }

    public int NextGradePieceCount(SummonData kData)
    {
        return NextGradePieceCount(GetSummonNpcPropByIndex(kData.nContentIndex));
    }

    public int NextGradePieceCount(NpcInfo.NpcProp kProp)
    {
        return kProp == null ? 0 : kProp.Summon_NextGradePieceCount;
    }

    // 소환수 능력치 = 기본값 + 레벨 보정
    public float SummonAttackValue(NpcInfo.NpcProp kProp, int nLevel) { return kProp.AttackBase + kProp.Att_Revision * nLevel; }
    public float SummonDefenseValue(NpcInfo.NpcProp kProp, int nLevel) { return kProp.DefenseBase + kProp.Att_Revision * nLevel; }
    public float SummonHpValue(NpcInfo.NpcProp kProp, int nLevel) { return kProp.HPBase + kProp.HP_Revision * nLevel; }

    public void Set_SummonExpAbility(NpcInfo.NpcProp kProp)
    {
        if (kProp == null)
            return;
        int nLevel = (int)kProp.SummonExpLevel;
        kProp.Npc_AttackValue = SummonAttackValue(kProp, nLevel);
        kProp.Npc_DefenseValue = SummonDefenseValue(kProp, nLevel);
        kProp.Npc_HPValue = SummonHpValue(kProp, nLevel);
    }

    public void AddPartyAbilities(CharacterBase kChar, int nPlayerIndex)
    {
        if (kChar != null)
            PlayerManager.instance.GetPartyMemberAbilities().SetEquipSummonPartyAbility(kChar, nPlayerIndex);
    }

    public void SetSummonEquipItems(ItemData kItem, int nSummonIndex)
    {
        SetSummonEquipItems(nSummonIndex);
        m_PlayerSummonList[nSummonIndex].equipItems.SetEquip(kItem);
    }

    public void SetSummonEquipItems(int nSummonIndex)
    {
        if (m_PlayerSummonList[nSummonIndex].equipItems == null)
            m_PlayerSummonList[nSummonIndex].equipItems = new EquipedItems();
    }

    public void SetSummonUnEquipItems(ItemData kItem, int nSummonIndex)
    {
        if (m_PlayerSummonList[nSummonIndex].equipItems != null)
            m_PlayerSummonList[nSummonIndex].equipItems.SetUnEquip(kItem);
    }

    public void SetEquipRefresh(CharacterBase kChar)
    {
        if (kChar != null && kChar.damageCalculationData != null)
            kChar.damageCalculationData.SetDamageCalculationData();
    }

    public void SetActiveGameObject(GameObject kObj, bool bActive)
    {
        if (kObj != null)
            kObj.SetActive(bActive);
    }

    public void SetSummonStop(CharacterBase kChar)
    {
        if (kChar == null) return;
        kChar.m_CharAi.GetAIController().RemoveAllAction();
        kChar.gameObject.SetActive(false);
    }

    public void SetSummonWork(CharacterBase kChar)
    {
        if (kChar != null)
            kChar.gameObject.SetActive(true);
    }

    public void SetSummonAllStop(bool bStop)
    {
        for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
            if (bStop) SetSummonStop(m_PlayerSummonObjs[i]); else SetSummonWork(m_PlayerSummonObjs[i]);
    }

    public void SetSummonAllWork(bool bWork)
    {
        SetSummonAllStop(!bWork);
    }

    public void SummonRevival(CharacterBase kChar)
    {
        if (kChar == null) return;
        kChar.SetRevival();
        NpcInfo.NpcProp kProp = kChar.m_CharAi.GetNpcProp();
        if (kProp != null)
            kProp.Summon_Check_Die = false;
    }

    public void SetSummonAllEffect_Init()
    {
        for (int i = 0; i < m_PlayerSummonObjs.Count; ++i)
            if (m_PlayerSummonObjs[i] != null && m_PlayerSummonObjs[i].m_BuffController != null)
                m_PlayerSummonObjs[i].m_BuffController.AllBuffEnd();
    }

    public void LoadPlayerSummonPrefabObj(string strPath, NpcInfo.NpcProp kProp, NpcInfo.NpcModelList kModel, int nSummonIndex, bool bEquip, SummonData kSummonData)
    {
        GameObject kPrefab = Resources.Load(strPath, typeof(GameObject)) as GameObject;
        GameObject kObj = kPrefab != null ? Instantiate(kPrefab) as GameObject : new GameObject(kModel != null ? kModel.Model_Prefabs_Name : strPath);
        CharacterBase kChar = kObj.GetComponent<CharacterBase>();
        if (kChar == null)
            kChar = kObj.AddComponent<CharacterBase>();
        kChar.m_CharacterType = eCharacter.eHERONPC;
        kProp.Summon_EquipObjIndex = m_PlayerSummonObjs.Count;
        m_PlayerSummonObjs.Add(kChar);
        kObj.SetActive(bEquip);
    }

    public void PetMenuStartCoroutine(Animation kAni, string strClip, bool bLoop)
    {
        PetMenuStopCoroutine();
        m_PetMenuCoroutine = StartCoroutine(PlayPetMenuAni(kAni, strClip, bLoop));
    }

    public void PetMenuStopCoroutine()
    {
        if (m_PetMenuCoroutine != null)
            StopCoroutine(m_PetMenuCoroutine);
        m_PetMenuCoroutine = null;
    }

    private IEnumerator PlayPetMenuAni(Animation kAni, string strClip, bool bLoop)
    {
        do
        {
            if (kAni == null)
                yield break;
            kAni.Play(strClip);
            yield return null;
            while (kAni != null && kAni.isPlaying)
                yield return null;
        } while (bLoop);
    }
    #endregion
}
