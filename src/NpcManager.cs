/*
 * Manages the monsters spawned in a map and the player's summons, both built from table rows.
 * LoadExcelDataTable fills code-to-row indexes, the model dictionary, the summon list and the
 * slot-price table; it must run before CreateNpcProp or spawning can find anything. After
 * Initialize, setting npcMgrStatus to ePREPARE makes the next Process spawn every spawner row once
 * into spawn groups that stay hidden until SetActiveNpcGroup turns them on. Summon stats are
 * recomputed from level and enchant formulas, and server slot and pet data are copied into the
 * summon properties. Monsters and summons draw their object IDs from one shared counter.
 */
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
        /// <summary>
        /// Defaults to false, so NPCs spawned into a new group start inactive.
        /// </summary>
        public bool bEnable;
        public List<CharacterBase> m_NpcObjects = new List<CharacterBase>();
    }

    /// <summary>
    /// Grade multiplier in summon table keys: grade 1 rows are keyed below 1000, grade 2 from 1000,
    /// and so on.
    /// </summary>
    private const int SUMMON_GRADE_KEY = 1000;
    private static NpcManager m_Instance = null;
    private Coroutine m_PetMenuCoroutine;
    /// <summary>
    /// Keyed by the model table's INDEX column; looked up by NPC archetype or NPC code.
    /// </summary>
    private Dictionary<uint, NpcInfo.NpcModelList> m_dicNpcModel = new Dictionary<uint, NpcInfo.NpcModelList>();
    /// <summary>
    /// Shared by monsters and summons, so an object ID is unique across both lists within this
    /// manager.
    /// </summary>
    private int m_nNextObjectID = 1000;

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
    /// <summary>
    /// NPC code to row number in the NPC table.
    /// </summary>
    public Dictionary<uint, uint> m_NpcDataIndexs = new Dictionary<uint, uint>();
    /// <summary>
    /// Summon table key ((grade-1)*1000 + content number) to row number.
    /// </summary>
    public Dictionary<uint, uint> m_SummonDataIndexs = new Dictionary<uint, uint>();
    /// <summary>
    /// Keyed by SlotLevel - 1 from the slot price table.
    /// </summary>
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
            // The object cast tests for a real null reference; the second test uses Unity's
            // equality, which also reports a destroyed component as null, so a destroyed instance
            // is recreated while MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(NpcManager).Name).AddComponent<NpcManager>();
                else
                    m_Instance = new NpcManager();
            }
            return m_Instance;
        }
    }

    public override void Initialize()
    {
        ClearLists();
        npcMgrStatus = eSTATUS.eNONE;
    }

    // ePREPARE 가 되면 스폰 데이터대로 몬스터를 만듭니다 (그룹은 꺼진 채로, 이벤트 트리거가 켭니다).
    public override void Process()
    {
        if (npcMgrStatus != eSTATUS.ePREPARE)
            return;
        // Switching to ePLAY first makes this run once per ePREPARE; it stays in ePLAY even if the
        // spawner list is null.
        npcMgrStatus = eSTATUS.ePLAY;
        // 몬스터가 떨어뜨리는 재화 모델 (DropItemInfo 가 복제합니다).
        if (m_DropGoldObj == null)
        {
            // Loaded only on the first spawn pass; the gold check stands for all three.
            m_DropGoldObj = Resources.Load("Drop/Gold", typeof(GameObject)) as GameObject;
            m_DropCoinObj = Resources.Load("Drop/Coin", typeof(GameObject)) as GameObject;
            m_DropCashObj = Resources.Load("Drop/Cash", typeof(GameObject)) as GameObject;
        }
        List<NpcSpawnerData> listSpawner = SpawnDataManager.instance.NpcSpawnerDataList;
        if (listSpawner == null)
            return;
        for (int i = 0; i < listSpawner.Count; ++i)
            SpawnNpc(listSpawner[i]);
    }

    private void SpawnNpc(NpcSpawnerData kSpawner)
    {
        NpcInfo.NpcProp kProp = CreateNpcProp((uint)kSpawner.m_nNpcCode);
        if (kProp == null)
            return;
        NpcInfo.NpcModelList kModel = GetNpcModel(kProp);
        // Without a model row or prefab, an empty object named after the NPC code is used so the
        // NPC still exists.
        GameObject kPrefab = kModel != null ? Resources.Load(kModel.Model_Data_route + "/" + kModel.Model_Prefabs_Name, typeof(GameObject)) as GameObject : null;
        GameObject kObj = kPrefab != null ? Instantiate(kPrefab) : new GameObject("Npc_" + kProp.Npc_Code);
        kObj.transform.position = kSpawner.m_v3Position;
        kObj.transform.eulerAngles = kSpawner.m_v3EulerAngles;
        // A table scale of 0 or less counts as 1; for example, spawner scale (2,2,2) and Npc_Scale
        // 1.5 give (3,3,3).
        kObj.transform.localScale = kSpawner.m_v3LocalScale * (kProp.Npc_Scale > 0 ? kProp.Npc_Scale : 1.0f);

        CharacterBase kChar = kObj.GetComponent<CharacterBase>() ?? kObj.AddComponent<CharacterBase>();
        kChar.SetCharType(eCharacter.eNPC);
        kChar.SetTeam(1);
        kChar.m_nSpawnerId = kSpawner.m_nSpawnerID;
        // Both IDs take the same value from the shared counter.
        kChar.m_ObjectID = kChar.m_IngameObjectID = m_nNextObjectID++;
        kChar.damageCalculationData = new DamageCalculationData(kChar);
        kChar.damageCalculationData.SetCharacterLevelAbility(null, kProp);
        NpcAI kAI = kObj.GetComponent<NpcAI>() ?? kObj.AddComponent<NpcAI>();
        kChar.m_CharAi = kAI;
        kAI.Init(eAIType.eNPC, kChar.OnAiEventEnd);
        kAI.SetCharacter_Npc(kProp, kModel, null, null);
        kChar.InitAttackInfos();
        // 스포너 줄의 자유행동 반경(cm)과 자리: 평화 상태의 순찰이 읽습니다.
        kAI.nNpcGroup = kSpawner.m_nAIGroupID;
        // Divides by 100 to turn the spawner's centimetre radius into the AI's radius.
        kAI.nFreeActivityRadius = kSpawner.m_nFreeActivityRadius_cm / 100;
        kAI.v3SourcePosition = kSpawner.m_v3Position;

        NpcSpawnGroupInfo kGroup;
        // A group is created on the first NPC that names it; later NPCs of that group join the
        // same entry.
        if (!m_NpcSpawnGroupInfos.TryGetValue(kSpawner.m_nNpcSpawnerGroup, out kGroup))
            m_NpcSpawnGroupInfos.Add(kSpawner.m_nNpcSpawnerGroup, kGroup = new NpcSpawnGroupInfo());
        kGroup.m_NpcObjects.Add(kChar);
        m_monsterCharObjects.Add(kChar);
        // The last boss or raid boss spawned becomes NpcBoss.
        if (kProp.Npc_Class == eNPC_CLASS.eBOSS || kProp.Npc_Class == eNPC_CLASS.eRAIDBOSS)
            NpcBoss = kChar;
        // NPCs spawned into a group that is already enabled appear at once; otherwise they wait
        // for SetActiveNpcGroup.
        kObj.SetActive(kGroup.bEnable);
    }

    public void SetActiveNpcGroup(int nGroupID, bool bActive)
    {
        NpcSpawnGroupInfo kGroup;
        // An unknown group ID does nothing.
        if (!m_NpcSpawnGroupInfos.TryGetValue(nGroupID, out kGroup))
            return;
        kGroup.bEnable = bActive;
        for (int i = 0; i < kGroup.m_NpcObjects.Count; ++i)
            if (kGroup.m_NpcObjects[i] != null)
            {
                kGroup.m_NpcObjects[i].gameObject.SetActive(bActive);
                // Only turning a group on starts the spawn sequence; turning it off just hides the
                // objects.
                if (bActive)
                    SetSpawnStandBy(kGroup.m_NpcObjects[i]);
            }
    }

    // 켜진 몬스터는 등장 대기로 넘어갑니다: 등장 시간(등장 클립이 있으면 그 클립)이 끝나면 NpcAI 가 평화 상태로 바꿔 적을 찾습니다.
    public void SetSpawnStandBy(CharacterBase kChar)
    {
        NpcAI kAI = kChar.m_CharAi as NpcAI;
        // Only NPCs still in the spawn state enter stand-by, so showing an NPC that has already
        // spawned does not replay its spawn effect.
        if (kAI == null || kAI.GetNpcState() != NpcAI.eNpcState.eSPWAN)
            return;
        kChar.m_EffectSkillManager.SetEffSPAWN(kChar);
        kAI.SetSpwanStandByState();
    }

    #region table
    // 모델 목록은 NPC 종류(archetype) 번호로, 없으면 NPC 코드로 찾습니다.
    private NpcInfo.NpcModelList GetNpcModel(NpcInfo.NpcProp kProp)
    {
        NpcInfo.NpcModelList kModel;
        // The archetype lookup wins; the NPC code is tried only when no model row matches the
        // archetype.
        if (m_dicNpcModel.TryGetValue(kProp.Npc_ArcheType, out kModel) || m_dicNpcModel.TryGetValue(kProp.Npc_Code, out kModel))
            return kModel;
        return null;
    }

    /// <summary>
    /// Splits on any of , / ; | and silently skips parts that are not integers; for example, "101,
    /// 102|x" gives [101, 102]. Null or empty input gives an empty array.
    /// </summary>
    private static int[] SplitInts(string strValue)
    {
        List<int> list = new List<int>();
        if (!string.IsNullOrEmpty(strValue))
            foreach (string strPart in strValue.Split(',', '/', ';', '|'))
            {
                int nValue;
                if (int.TryParse(strPart.Trim(), out nValue))
                    list.Add(nValue);
            }
        return list.ToArray();
    }

    private static float[] SplitFloats(string strValue)
    {
        List<float> list = new List<float>();
        if (!string.IsNullOrEmpty(strValue))
            foreach (string strPart in strValue.Split(',', '/', ';', '|'))
            {
                float fValue;
                // Invariant culture makes "1.5" parse the same whatever the device locale;
                // unparsable parts are skipped as in SplitInts.
                if (float.TryParse(strPart.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue))
                    list.Add(fValue);
            }
        return list.ToArray();
    }

    // NPC 테이블 한 줄로 능력치를 만듭니다. 없는 코드는 null.
    public NpcInfo.NpcProp CreateNpcProp(uint nNpcCode)
    {
        uint nRow;
        // Codes are looked up in the index LoadExcelDataTable builds, so before that runs every
        // code returns null.
        if (!m_NpcDataIndexs.TryGetValue(nNpcCode, out nRow))
            return null;
        int i = (int)nRow;
        CExcelData_NPC_DATA t = CExcelData_NPC_DATA.instance;
        NpcInfo.NpcProp p = new NpcInfo.NpcProp();
        p.Npc_Code = nNpcCode;
        p.Npc_ID = nNpcCode.ToString();
        p.Npc_NameID = t.NPC_DATABASE_GetNPC_NAME_ID(i);
        p.Npc_Scale = t.NPC_DATABASE_GetNPC_SCALE(i);
        p.Npc_ArcheType = t.NPC_DATABASE_GetNPC_ARCHETYPE(i);
        p.Battle_Type = (eNPC_BATTLE_TYPE)t.NPC_DATABASE_GetBATTLE_TYPE(i);
        p.Npc_Type = (eNPC_TYPE)t.NPC_DATABASE_GetNPC_TYPE(i);
        p.Npc_Size = t.NPC_DATABASE_GetNPC_SIZE(i);
        p.Npc_Class = (eNPC_CLASS)t.NPC_DATABASE_GetNPC_CLASS(i);
        p.Att_Cancel = t.NPC_DATABASE_GetATT_CANCEL(i);
        p.Hit_Ani = t.NPC_DATABASE_GetHIT_ANI(i);
        p.Target_Ruling = t.NPC_DATABASE_GetTARGET_RULING(i);
        p.Npc_Level = t.NPC_DATABASE_GetNPC_LEVEL(i);
        p.Npc_Exp = t.NPC_DATABASE_GetNCP_EXP(i);
        p.Drop_Id = t.NPC_DATABASE_GetDROP_ID(i);
        p.Drop_Count = t.NPC_DATABASE_GetDROP_COUNT(i);
        p.Identity_Fnd = (eTargetState)t.NPC_DATABASE_GetIDENTITY_FRIENDLY(i);
        p.Npc_Search = t.NPC_DATABASE_GetNPC_SEARCH(i);
        p.Search_Range = t.NPC_DATABASE_GetSEARCH_RANGE(i);
        p.Free_Activity = t.NPC_DATABASE_GetFREE_ACTIVITY(i);
        p.Patrol_Link_Id = t.NPC_DATABASE_GetPATROL_LINK_ID(i);
        p.First_Agro = t.NPC_DATABASE_GetFIRST_AGRO(i);
        p.Family_Group = t.NPC_DATABASE_GetFAMILY_GROUP(i);
        p.Enemy_Group = SplitInts(t.NPC_DATABASE_GetENEMY_GROUP(i));
        p.Ai_Type = t.NPC_DATABASE_GetAI_TYPE(i);
        p.Ai_Pattern_id = t.NPC_DATABASE_GetAI_PATTERN_ID(i);
        p.Time_Trigger_id = t.NPC_DATABASE_GetTIME_TRIGGER_ID(i);
        p.Dead_Zone = t.NPC_DATABASE_GetDEAD_ZONE(i);
        p.Alert_Distance_Min = t.NPC_DATABASE_GetALERT_DISTANCE_MIN(i);
        p.Alert_Distance_Max = t.NPC_DATABASE_GetALERT_DISTANCE_MAX(i);
        p.Att_CoolTime = SplitFloats(t.NPC_DATABASE_GetATT_COOLTIME(i));
        // The Default_ copies keep the table speeds alongside the working speeds.
        p.Att_Speed = p.Default_Att_Speed = t.NPC_DATABASE_GetATTACK_SPEED(i);
        p.Walk_Speed = p.Default_Walk_Speed = t.NPC_DATABASE_GetWALK_SPEED(i);
        p.Run_Speed = p.Default_Run_Speed = t.NPC_DATABASE_GetRUN_SPEED(i);
        p.Npc_Att_Min = (int)t.NPC_DATABASE_GetNPC_ATT_MIN(i);
        p.Npc_Att_Max = (int)t.NPC_DATABASE_GetNPC_ATT_MAX(i);
        p.link_SkillCode = new List<int>(SplitInts(t.NPC_DATABASE_GetNORMAL_ATT_ID(i)));
        p.Npc_skill_Id = SplitInts(t.NPC_DATABASE_GetNPC_SKILL_ID(i));
        p.Npc_Def = t.NPC_DATABASE_GetNPC_DEFENSE(i);
        p.Max_Hp = t.NPC_DATABASE_GetNPC_MAX_HP(i);
        p.Critical_Rate = t.NPC_DATABASE_GetNPC_CRITICAL_RATE(i);
        p.Critical_Power = t.NPC_DATABASE_GetNPC_CRITICAL_POWER(i);
        p.Accuracy_Rate = t.NPC_DATABASE_GetNPC_ACCURACY(i);
        p.Dodge_Rate = t.NPC_DATABASE_GetNPC_DODGE(i);
        p.DeBuffResist = t.NPC_DATABASE_GetNPC_DEBUFF_RESIST(i);
        p.BattleLVValue = (byte)t.NPC_DATABASE_GetNPC_BATTLE_LV_VALUE(i);
        p.Die_Effect_Idx = t.NPC_DATABASE_GetDIE_EFFECT(i);
        p.SpawnEff = t.NPC_DATABASE_GetSPAWN_EFFECT(i);
        p.Att_Revision = t.NPC_DATABASE_GetATT_REVISION(i);
        p.HP_Revision = t.NPC_DATABASE_GetHP_REVISION(i);
        // The attack value is the mean of min and max; for example, 100 and 150 give 125.
        p.Npc_AttackValue = (p.Npc_Att_Min + p.Npc_Att_Max) * 0.5f;
        p.Npc_DefenseValue = p.Npc_Def;
        p.Npc_HPValue = p.Max_Hp;
        return p;
    }

    // NPC/모델/소환수/슬롯 가격 테이블을 읽어 색인과 소환수 목록을 만듭니다.
    public void LoadExcelDataTable()
    {
        CExcelData_NPC_DATA kNpc = CExcelData_NPC_DATA.instance;
        // Each table is created and its text memory built before its records are read.
        kNpc.Create();
        kNpc.MEMORYTEXT_Create();
        m_NpcDataIndexs.Clear();
        for (int i = 0; i < kNpc.NPC_DATABASE_nRecordCount; ++i)
            m_NpcDataIndexs[kNpc.NPC_DATABASE_GetNPC_CODE(i)] = (uint)i;

        CExcelData_NPC_MODEL_LIST kModel = CExcelData_NPC_MODEL_LIST.instance;
        kModel.Create();
        kModel.MEMORYTEXT_Create();
        // The NPC index is filled before this and the model dictionary before the summon loop,
        // because CreateNpcProp and GetNpcModel in that loop read them.
        m_dicNpcModel.Clear();
        for (int i = 0; i < kModel.NPC_MODEL_LISTBASE_nRecordCount; ++i)
        {
            NpcInfo.NpcModelList kEntry = new NpcInfo.NpcModelList();
            kEntry.Index = kModel.NPC_MODEL_LISTBASE_GetINDEX(i);
            kEntry.Model_Data_route = kModel.NPC_MODEL_LISTBASE_GetMODEL_DATA_ROUTE(i);
            kEntry.Model_Prefabs_Name = kModel.NPC_MODEL_LISTBASE_GetPREFABS_NAME(i);
            // A duplicate model index keeps the later row.
            m_dicNpcModel[kEntry.Index] = kEntry;
        }

        // 소환수 키 = (등급-1)*1000 + 내용 번호. 1등급 줄이 플레이어 소환수 목록이 됩니다.
        CExcelData_SUMMON_DATA kSummon = CExcelData_SUMMON_DATA.instance;
        kSummon.Create();
        kSummon.MEMORYTEXT_Create();
        m_SummonDataIndexs.Clear();
        m_PlayerSummonList.Clear();
        m_PlayerSummonProp.Clear();
        m_PlayerSummonModelList.Clear();
        for (int i = 0; i < kSummon.SUMMON_DATABASE_nRecordCount; ++i)
        {
            uint nKey = kSummon.SUMMON_DATABASE_GetSUMMON_INDEX(i);
            // Every row is indexed, but only keys below 1000 become entries in the player summon
            // lists.
            m_SummonDataIndexs[nKey] = (uint)i;
            if (nKey >= SUMMON_GRADE_KEY)
                continue;
            // A summon whose NPC code has no NPC row still gets a blank NpcProp, so the parallel
            // summon lists stay aligned.
            NpcInfo.NpcProp kProp = CreateNpcProp(kSummon.SUMMON_DATABASE_GetNPC_CODE(i)) ?? new NpcInfo.NpcProp();
            kProp.Npc_NameID = kSummon.SUMMON_DATABASE_GetNPC_NAME_ID(i);
            kProp.Summon_IconPathName = kSummon.SUMMON_DATABASE_GetSUMMON_ICON(i);
            kProp.Summon_MenuScale = kSummon.SUMMON_DATABASE_GetSUMMON_SCALE(i);
            kProp.Summon_Size = kSummon.SUMMON_DATABASE_GetSUMMON_SIZE(i);
            kProp.Summon_Type = kSummon.SUMMON_DATABASE_GetSUMMON_TYPE(i);
            kProp.Grade = kSummon.SUMMON_DATABASE_GetGRADE(i);
            kProp.Summon_NextGradePieceCount = kSummon.SUMMON_DATABASE_GetCHANGE_COUNT(i);
            kProp.Summon_EnchantLevelMax = kSummon.SUMMON_DATABASE_GetMAX_UPGRADE(i);
            // The content index is the position in m_PlayerSummonProp, so m_PlayerSummonProp,
            // m_PlayerSummonList and m_PlayerSummonModelList share indexes.
            kProp.Summon_nContentIndex = m_PlayerSummonProp.Count;
            kProp.SummonExpLevel = 1;
            m_PlayerSummonProp.Add(kProp);
            m_PlayerSummonList.Add(new SummonData(i));
            m_PlayerSummonModelList.Add(GetNpcModel(kProp));
            Set_SummonExpAbility(kProp);
            SummonManager.instance.LoadHeroActionGuideDataLode(kProp, i);
            SummonManager.instance.LoadHeroNewPatternSkillIdDataLode(kProp);
        }

        CExcelData_PET_OPEN_LEVELPERPRICE kPrice = CExcelData_PET_OPEN_LEVELPERPRICE.instance;
        kPrice.Create();
        kPrice.MEMORYTEXT_Create();
        m_SummonSlavePriceData.Clear();
        for (int i = 0; i < kPrice.PET_OPEN_LEVELPERPRICEBASE_nRecordCount; ++i)
        {
            SummonSlotPrice kSlot = new SummonSlotPrice();
            kSlot.SlotLevel = kPrice.PET_OPEN_LEVELPERPRICEBASE_GetSLOT_LEVEL(i);
            kSlot.SlotLevelPerExpRatio = (int)kPrice.PET_OPEN_LEVELPERPRICEBASE_GetLEVEL_PER_EXPRATIO(i);
            kSlot.Price = kPrice.PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_1_SLOT(i);
            // If several rows have the same slot level, the first one is kept.
            if (!m_SummonSlavePriceData.ContainsKey(kSlot.SlotLevel - 1))
                m_SummonSlavePriceData.Add(kSlot.SlotLevel - 1, kSlot);
        }
        // Resets equip and death state on the freshly built summon properties.
        InitSummonDatas();
    }
    #endregion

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
            // Builds a new list each call with only non-null, active and alive monsters, so hidden
            // groups and dead NPCs are never returned as targets.
            if (kChar != null && kChar.gameObject.activeSelf && kChar.m_CharState == CHAR_STATE.ALIVE)
                kList.Add(kChar);
        }
        return kList;
    }

    public CharacterBase GetNpcByIndex(int nSpawnerID)
    {
        // Linear search; the first monster with that spawner ID wins.
        for (int i = 0; i < m_monsterCharObjects.Count; ++i)
            if (m_monsterCharObjects[i] != null && m_monsterCharObjects[i].m_nSpawnerId == nSpawnerID)
                return m_monsterCharObjects[i];
        return null;
    }

    public uint GetNpcBySpawnerID(int nSpawnerID)
    {
        CharacterBase kChar = GetNpcByIndex(nSpawnerID);
        // Returns 0 when no monster has that spawner ID.
        return kChar == null ? 0 : kChar.m_CharAi.GetNpcProp().Npc_Code;
    }

    public CharacterBase FindCharacterBase(long nObjectID)
    {
        // Monsters are searched before summons; the shared ID counter keeps the two lists from
        // colliding.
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
        // A live monster's property object is returned before the summon table is tried.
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
        // Removes the character from the flat list and from every spawn group, so later group
        // activation or alarms skip it.
        m_monsterCharObjects.Remove(kChar);
        foreach (NpcSpawnGroupInfo kGroup in m_NpcSpawnGroupInfos.Values)
            kGroup.m_NpcObjects.Remove(kChar);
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
        // Walks from the end so that, if SetDie removes the character from this list, entries not
        // yet visited do not shift.
        for (int i = m_monsterCharObjects.Count - 1; i >= 0; --i)
            if (m_monsterCharObjects[i] != null)
                m_monsterCharObjects[i].SetDie();
    }

    public void ClearLists()
    {
        // Only references are dropped; the spawned game objects are not destroyed here.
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
            // Disables the HPbar component instead of the object, so passing false shows the bars
            // again.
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
        // The boss name is the localized text for its NPC name ID; no boss gives an empty string.
        return CDataManager.m_LocalText[NpcBoss.m_CharAi.GetNpcProp().Npc_NameID];
    }

    public eBOSS_DIFFICULTY GetBossDifficulty()
    {
        if (NpcBoss == null)
            return 0;
        // The boss's Grade is cast to the difficulty enum; no boss gives 0.
        return (eBOSS_DIFFICULTY)NpcBoss.m_CharAi.GetNpcProp().Grade;
    }
    #endregion

    #region dungeon boss
    public void SetDungeonBossInfos(CharacterInfo kInfo)
    {
        // Cleared first, so null info or an empty list leaves no boss data.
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
    public void InitSummonDatas()
    {
        // Drops references to summon objects without destroying them.
        m_PlayerSummonObjs.Clear();
        for (int i = 0; i < m_PlayerSummonProp.Count; ++i)
        {
            // -1 marks a summon as not equipped in any slot, slot group or object.
            m_PlayerSummonProp[i].Summon_EquipIndex = -1;
            m_PlayerSummonProp[i].Summon_EquipSlotGroupIndex = -1;
            m_PlayerSummonProp[i].Summon_EquipObjIndex = -1;
            m_PlayerSummonProp[i].Summon_Check_Die = false;
        }
    }

    public NpcInfo.NpcProp GetSummonNpcPropByIndex(int nIndex)
    {
        // Out-of-range indexes return null instead of throwing.
        return nIndex >= 0 && nIndex < m_PlayerSummonProp.Count ? m_PlayerSummonProp[nIndex] : null;
    }

    public void SummonSlotGroupInit(Dictionary<int, List<SummonSlotData>> kGroup)
    {
        // A null group is replaced with an empty dictionary so later lookups need no null check.
        m_SummonSlotGroup = kGroup ?? new Dictionary<int, List<SummonSlotData>>();
    }

    public void SetPetSlotInfo(List<PetSlotInfo> kInfos)
    {
        m_PetSlotInfos = kInfos ?? new List<PetSlotInfo>();
        // 슬롯 그룹(type)마다 세 슬롯의 레벨과 장착한 펫 번호(-1은 빈 슬롯)를 플레이어의 그룹에 옮깁니다.
        foreach (PetSlotInfo kInfo in m_PetSlotInfos)
            m_SummonSlotGroup[(int)kInfo.type] = new List<SummonSlotData> {
                new SummonSlotData { m_SlotLavel = (int)kInfo.first_slot_level, m_SlotSummonIndex = (int)kInfo.first_slot_petindex },
                new SummonSlotData { m_SlotLavel = (int)kInfo.second_slot_level, m_SlotSummonIndex = (int)kInfo.second_slot_petindex },
                new SummonSlotData { m_SlotLavel = (int)kInfo.third_slot_level, m_SlotSummonIndex = (int)kInfo.third_slot_petindex } };
        // 펫 목록(SetMyPets) 다음에 오므로, 소환수 창이 읽는 속성에 획득/개수/레벨을 옮겨 둡니다.
        for (int i = 0; i < m_PlayerSummonProp.Count && i < m_PlayerSummonList.Count; ++i)
        {
            NpcInfo.NpcProp kProp = m_PlayerSummonProp[i];
            SummonData kData = m_PlayerSummonList[i];
            kProp.Summon_Check_Acquire = kData.Acquire;
            kProp.Summon_Check_isAcquire = kData.isAcquire;
            kProp.Summon_nCount = kData.nCount;
            kProp.SummonExpLevel = (uint)kData.ExpLevel;
            kProp.SummonLevelMaxExp = HeroMedalLvUpFactorData.GetSummonMaxExp(kProp.SummonExpLevel);
            kProp.SummonExp = kData.Exp;
            kProp.Summon_EnchantLevel = kData.EnchantLevel;
        }
    }

    public void CheckLockOpen(int nSlotIndex)
    {
        // Only records the slot index; no unlocking happens here.
        m_TeamSlotIndex = nSlotIndex;
    }

    public bool CheckSlaveSlotLevelUp(int nSlotIndex)
    {
        SummonSlotPrice kPrice;
        // The price table is keyed by SlotLevel - 1, so this asks whether a row with SlotLevel =
        // nSlotIndex + 2 exists; for example, slot index 2 needs a SlotLevel 4 row.
        return m_SummonSlavePriceData.TryGetValue(nSlotIndex + 1, out kPrice) && kPrice != null;
    }

    public bool CheckSwapBlock()
    {
        // Returns true while no team swap is flagged.
        return !m_TeamSwap;
    }

    public int NextGradePieceCount(SummonData kData)
    {
        return NextGradePieceCount(GetSummonNpcPropByIndex(kData.nContentIndex));
    }

    public int NextGradePieceCount(NpcInfo.NpcProp kProp)
    {
        // A missing property gives 0 pieces needed.
        return kProp == null ? 0 : kProp.Summon_NextGradePieceCount;
    }

    // 소환수 능력치 = START + NORM * round(레벨^QUOT), 소환수 테이블 nDataIndex 줄 기준.
    private static float LevelValue(uint nStart, float fNorm, float fQuot, uint nLevel)
    {
        // Levels below 1 count as 1. For example, start 100, norm 10, quot 1.5 and level 4 give
        // 4^1.5 = 8, so 100 + 10 * 8 = 180.
        return nStart + fNorm * Mathf.Round(Mathf.Pow(nLevel < 1 ? 1 : nLevel, fQuot));
    }

    // 강화 단계(1 ~ 현재 강화 레벨)마다 그 단계의 증가율을 곱합니다. 강화 창은 이 값에 다음 단계 하나를 더 곱해 "강화 후" 로 보여 줍니다.
    private static float EnchantedValue(float fValue, NpcInfo.NpcProp kProp, System.Func<float, int, int, float> fnEnchantUp)
    {
        // Each step feeds the previous result into the factor function, so increases compound;
        // enchant level 0 returns the level value unchanged.
        for (int i = 1; i <= kProp.Summon_EnchantLevel; ++i)
            fValue = fnEnchantUp(fValue, i, kProp.Grade);
        return fValue;
    }

    public float SummonAttackValue(NpcInfo.NpcProp kProp, int nDataIndex)
    {
        CExcelData_SUMMON_DATA t = CExcelData_SUMMON_DATA.instance;
        // The table row gives the level formula, and the enchant step factors for attack are
        // applied on top.
        return EnchantedValue(LevelValue(t.SUMMON_DATABASE_GetATTACK_START(nDataIndex), t.SUMMON_DATABASE_GetATTACK_NORM(nDataIndex), t.SUMMON_DATABASE_GetATTACK_QUOT(nDataIndex), kProp.SummonExpLevel), kProp, HeroMedalLvUpFactorData.GetEnchantUpAbilityAttack);
    }

    public float SummonDefenseValue(NpcInfo.NpcProp kProp, int nDataIndex)
    {
        CExcelData_SUMMON_DATA t = CExcelData_SUMMON_DATA.instance;
        // Same path as attack, with the defense columns and defense enchant factors.
        return EnchantedValue(LevelValue(t.SUMMON_DATABASE_GetDEFENSE_START(nDataIndex), t.SUMMON_DATABASE_GetDEFENSE_NORM(nDataIndex), t.SUMMON_DATABASE_GetDEFENSE_QUOT(nDataIndex), kProp.SummonExpLevel), kProp, HeroMedalLvUpFactorData.GetEnchantUpAbilityDefense);
    }

    public float SummonHpValue(NpcInfo.NpcProp kProp, int nDataIndex)
    {
        CExcelData_SUMMON_DATA t = CExcelData_SUMMON_DATA.instance;
        // Same path as attack, with the HP columns and HP enchant factors.
        return EnchantedValue(LevelValue(t.SUMMON_DATABASE_GetHP_START(nDataIndex), t.SUMMON_DATABASE_GetHP_NORM(nDataIndex), t.SUMMON_DATABASE_GetHP_QUOT(nDataIndex), kProp.SummonExpLevel), kProp, HeroMedalLvUpFactorData.GetEnchantUpAbilityHP);
    }

    // 현재 등급과 레벨로 소환수 능력치를 다시 계산합니다.
    public void Set_SummonExpAbility(NpcInfo.NpcProp kProp)
    {
        uint nRow;
        // Grade is at least 1 and the content index is 0-based, so grade 2 with content index 4
        // looks up key 1000 + 4 + 1 = 1005. With no such row, the stored values stay as they were.
        if (kProp == null || !m_SummonDataIndexs.TryGetValue((uint)((System.Math.Max(kProp.Grade, 1) - 1) * SUMMON_GRADE_KEY + kProp.Summon_nContentIndex + 1), out nRow))
            return;
        kProp.Npc_AttackValue = SummonAttackValue(kProp, (int)nRow);
        kProp.Npc_DefenseValue = SummonDefenseValue(kProp, (int)nRow);
        kProp.Npc_HPValue = SummonHpValue(kProp, (int)nRow);
    }

    public void AddPartyAbilities(CharacterBase kChar, int nPlayerIndex)
    {
        if (kChar != null)
            PlayerManager.instance.GetPartyMemberAbilities().SetEquipSummonPartyAbility(kChar, nPlayerIndex);
    }

    public void SetSummonEquipItems(ItemData kItem, int nSummonIndex)
    {
        // Creates the equip container first so SetEquip always has one; nSummonIndex must be valid
        // in m_PlayerSummonList.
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
        // Nothing to unequip when the summon has no container yet.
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
        // The action queue is emptied before the object is hidden, so a resumed summon starts
        // without old actions.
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
        // Inverts the flag and delegates, so true here means activate every summon object.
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

    // 소환수 모델을 만들고 영웅 NPC AI 와 능력치를 붙여 소환수 오브젝트 목록에 넣습니다.
    public void LoadPlayerSummonPrefabObj(string strPath, NpcInfo.NpcProp kProp, NpcInfo.NpcModelList kModel, int nSummonIndex, bool bEquip, SummonData kSummonData)
    {
        GameObject kPrefab = Resources.Load(strPath, typeof(GameObject)) as GameObject;
        // Without a prefab, an empty object named after the model, or the path, is used.
        GameObject kObj = kPrefab != null ? Instantiate(kPrefab) : new GameObject(kModel != null ? kModel.Model_Prefabs_Name : strPath);
        CharacterBase kChar = kObj.GetComponent<CharacterBase>() ?? kObj.AddComponent<CharacterBase>();
        kChar.SetCharType(eCharacter.eHERONPC);
        kChar.m_SummonSlotIndex = nSummonIndex;
        kChar.m_ObjectID = kChar.m_IngameObjectID = m_nNextObjectID++;
        kChar.damageCalculationData = new DamageCalculationData(kChar);
        kChar.damageCalculationData.SetCharacterLevelAbility(null, kProp);
        HeroNpcAI kAI = kObj.GetComponent<HeroNpcAI>() ?? kObj.AddComponent<HeroNpcAI>();
        kChar.m_CharAi = kAI;
        kAI.SetCharacter_Npc(kProp, kModel, null, null);
        if (kSummonData != null)
            kSummonData.summonCBase = kChar;
        // The equip object index is the summon's position in m_PlayerSummonObjs, recorded before
        // the add.
        kProp.Summon_EquipObjIndex = m_PlayerSummonObjs.Count;
        m_PlayerSummonObjs.Add(kChar);
        // Unequipped summons are built but kept inactive.
        kObj.SetActive(bEquip);
    }

    public void PetMenuStartCoroutine(Animation kAni, string strClip, bool bLoop)
    {
        // Any running menu animation is stopped first, so only one plays at a time.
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
            // Waits one frame after Play before checking isPlaying, then waits until the clip
            // ends; with bLoop it replays until stopped or the Animation is destroyed.
            yield return null;
            while (kAni != null && kAni.isPlaying)
                yield return null;
        } while (bLoop);
    }
    #endregion
}
