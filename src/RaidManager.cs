/*
 * Keeps one shared record of raid and PvP state: the selected mode, four fixed party slots with
 * their in-battle info, the boss fury state, and the opponent's pets, pet slots and skills for
 * non-sync PvP. The instance getter creates the object on first use and fills every party slot, so
 * each slot holds an object from the start. Setter methods copy server message lists into game
 * data. CleanUpPvp clears the PvP parts and leaves the party data as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

/// <summary>
/// 레이드/PvP 파티 정보: 선택한 모드, 파티원, 방장, 보스 분노 게이지, 비동기 PvP 상대의 펫/스킬.
/// </summary>
public class RaidManager : IxbeTra
{
    public const int MAX_PARTY_MEMBER = 4;

    public enum SelectedMode { NONE, RAID, PVP, FREE_PVP, NONSYNC_PVP, BOSSDG, DAILYDG }
    public enum eRaidQuickPlay { NONE, QUICK, RETRY, INVITE }

    public class RaidMemberInfo
    {
        public long position;
        public PlayerInfo rMemInfo;
        public long pvpScore;
        public long pvpRank;
        public bool bAI;
    }

    public class RaidPcInfo
    {
        public long id;
        public string name;
        public long iHP;
        public long imax_hp;
        public int istance;
        public Vector3 iStartPos;
    }

    private static RaidManager m_Instance = null;

    public SelectedMode m_SelectedMode = SelectedMode.NONE;
    public eRaidQuickPlay m_eQuickPlay = eRaidQuickPlay.NONE;
    public int dungeonID;
    public int m_nLastDungeonIndex;
    public string m_strDungeonKey;
    public string m_MasterRaidName = string.Empty;
    public bool m_bPublicRaid;
    public bool m_bRaidCutScene;
    public bool m_bBossFury;
    public float m_fRaidBossFuryGage;
    public RaidStateData m_CurRaidStateData = new RaidStateData();
    /// <summary>
    /// These arrays are sized once to MAX_PARTY_MEMBER, and only their slots change; the instance
    /// getter fills the slots.
    /// </summary>
    public RaidMemberInfo[] m_PartyMemberList = new RaidMemberInfo[MAX_PARTY_MEMBER];
    public string[] m_DeletedMembers = new string[MAX_PARTY_MEMBER];
    public RaidPcInfo[] m_RaidPcInfo = new RaidPcInfo[MAX_PARTY_MEMBER];
    public CharacterLobbyInfo m_NonPvpPlayer;
    public List<SkillComboSet> m_AttackComboSet;
    public List<SummonData> m_NonSyncPvpPlayerPets = new List<SummonData>();
    public List<PetSlotInfo> m_NonSyncPvpPlayerPetSlot = new List<PetSlotInfo>();
    public Dictionary<int, blame_messages.SkillInfo> m_NonSyncPvpPlayerSkills = new Dictionary<int, blame_messages.SkillInfo>();

    public static RaidManager instance
    {
        get
        {
            // The object cast catches a reference that was never assigned, while the second test
            // uses Unity's equality, which also reports a destroyed component as null, so a
            // destroyed manager is rebuilt while MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(RaidManager).Name).AddComponent<RaidManager>();
                else
                    m_Instance = new RaidManager();
                for (int i = 0; i < MAX_PARTY_MEMBER; ++i)
                {
                    m_Instance.m_PartyMemberList[i] = new RaidMemberInfo();
                    m_Instance.m_RaidPcInfo[i] = new RaidPcInfo();
                }
            }
            return m_Instance;
        }
    }

    #region party
    public int GetMemberIndexByName(string strName)
    {
        // Linear scan over all slots; the first slot whose player name matches wins, and empty
        // slots or slots without player info are skipped.
        for (int i = 0; i < m_PartyMemberList.Length; ++i)
        {
            RaidMemberInfo kMember = m_PartyMemberList[i];
            if (kMember != null && kMember.rMemInfo != null && kMember.rMemInfo.strName == strName)
                return i;
        }
        return -1;
    }

    public RaidMemberInfo GetMemberInfoByName(string strName)
    {
        int nIndex = GetMemberIndexByName(strName);
        // Unknown names give null rather than an exception.
        return nIndex < 0 ? null : m_PartyMemberList[nIndex];
    }

    public void InitDeleteMember()
    {
        for (int i = 0; i < m_DeletedMembers.Length; ++i)
            m_DeletedMembers[i] = null;
    }

    // 초대받은 레이드: 방 번호와 입장 키를 기억하고 월드맵에서 레이드 창을 다시 엽니다.
    public void InviateRaid(int nDungeonUID, string strKey)
    {
        dungeonID = nDungeonUID;
        m_strDungeonKey = strKey;
        m_eQuickPlay = eRaidQuickPlay.INVITE;
    }

    public MapData GetMapDataCurRaidDungeon()
    {
        return MapManager.instance.GetMapDataByStageIndex(dungeonID);
    }

    public void SetRaidCutScene(bool bPlay)
    {
        m_bRaidCutScene = bPlay;
    }
    #endregion

    #region boss fury
    public void FuryBossFury()
    {
        m_bBossFury = true;
        // Filling the gauge means setting it to the current raid state's condition maximum;
        // BrokenBossFury drops it back to zero.
        m_fRaidBossFuryGage = m_CurRaidStateData.m_iConditionMax;
    }

    public void BrokenBossFury()
    {
        m_bBossFury = false;
        m_fRaidBossFuryGage = 0;
    }
    #endregion

    #region non-sync pvp
    public void SetNonSyncPvpPlayerPets(List<PetInfo> listPets)
    {
        // The list is replaced, not appended to: earlier pets are dropped first.
        m_NonSyncPvpPlayerPets.Clear();
        for (int i = 0; i < listPets.Count; ++i)
        {
            PetInfo kPet = listPets[i];
            // The content index is the server index modulo 1000; for example, 2015 gives 15.
            // GetPetSlotIndex and GetSummonIndex use the same reduction, so the three agree.
            SummonData kData = new SummonData((int)kPet.cont_index % 1000);
            kData.Grade = (int)kPet.grade;
            // A level of 0 is read as level 1, and the max experience is then looked up for that
            // adjusted level.
            kData.ExpLevel = kPet.exp_level == 0 ? 1 : (int)kPet.exp_level;
            kData.SummonLevelMaxExp = HeroMedalLvUpFactorData.GetSummonMaxExp(kData.ExpLevel);
            kData.EnchantLevel = (int)kPet.enchant_level;
            kData.Exp = kPet.exp;
            kData.Equip = kPet.is_equip;
            kData.EquipIdx = (int)kPet.equip_index;
            kData.Acquire = kPet.acquire;
            kData.isAcquire = kPet.is_acquire;
            kData.Die = kPet.is_die;
            kData.nCount = (int)kPet.count;
            m_NonSyncPvpPlayerPets.Add(kData);
        }
    }

    public void SetNonSyncPvpPlayerPetSlotInfo(List<PetSlotInfo> listSlots)
    {
        // A null list becomes an empty list, so later loops and CleanUpPvp's Clear need no null
        // check.
        m_NonSyncPvpPlayerPetSlot = listSlots ?? new List<PetSlotInfo>();
    }

    public void SetPvpPlayerSkill(List<blame_messages.SkillInfo> listSkills)
    {
        m_NonSyncPvpPlayerSkills.Clear();
        for (int i = 0; i < listSkills.Count; ++i)
            m_NonSyncPvpPlayerSkills[(int)listSkills[i].id] = listSkills[i];
    }

    // 상대 펫이 몇 번째 슬롯에 장착되어 있는지 (없으면 -1).
    public int GetPetSlotIndex(int nContentIndex)
    {
        for (int i = 0; i < m_NonSyncPvpPlayerPetSlot.Count; ++i)
        {
            PetSlotInfo kSlot = m_NonSyncPvpPlayerPetSlot[i];
            // Slot records are checked in list order and, within one record, first, second, then
            // third slot; the result is the slot position 0 to 2, not the record's position.
            if (kSlot.first_slot_petindex % 1000 == nContentIndex) return 0;
            if (kSlot.second_slot_petindex % 1000 == nContentIndex) return 1;
            if (kSlot.third_slot_petindex % 1000 == nContentIndex) return 2;
        }
        return -1;
    }

    public int GetSummonIndex(int nPetIndex)
    {
        // Gives a position in the pet list or -1; 2015 and 15 both match a pet with content index
        // 15.
        for (int i = 0; i < m_NonSyncPvpPlayerPets.Count; ++i)
            if (m_NonSyncPvpPlayerPets[i].nContentIndex == nPetIndex % 1000)
                return i;
        return -1;
    }

    public void CleanUpPvp()
    {
        m_NonSyncPvpPlayerPets.Clear();
        m_NonSyncPvpPlayerPetSlot.Clear();
        m_NonSyncPvpPlayerSkills.Clear();
        m_NonPvpPlayer = null;
        // Party slots, dungeon key and boss fury stay as they are; only the opponent data and the
        // selected mode are reset.
        m_SelectedMode = SelectedMode.NONE;
    }
    #endregion
}
