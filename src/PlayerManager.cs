/*
 * Keeps the player-side game state for a Unity scene. It loads class, stance, level-up and
 * stat-factor tables through the CExcelData_* singletons and holds a list of PlayerInfo records in
 * which slot 0 is the local player. It also builds each player's character object in the scene.
 * Initialize must run first to load the tables and class records. InitPlayerInfoData then fills
 * the level-up and factor tables for one class group, and only after that can LoadPlayerInfo and
 * InsertPlayerInfo compute stats through GetFactorInfo. CreatePlayers calls CreateHero, which
 * spawns the character and, outside lobby-type scenes, passes it to SetCharOption to attach AI and
 * place it at a hero spawner, while server messages feed potion, shop, pet, rebirth and hot-time
 * data into the same records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CinemaDirector;
using ObteVex;

/// <summary>
/// Single manager reached through the static instance property; its public fields are open for
/// other code to read and write directly.
/// </summary>
public sealed class PlayerManager : IxbeTra
{
    /// <summary>
    /// Number of levels loaded into m_playerLevelupData (keys 1 through 50), and the row offset for
    /// wizard rows in GetBasicFactorByLevel.
    /// </summary>
    public const int CHARACTER_MAX_LEVEL = 50;
    /// <summary>
    /// Slot of the local player in m_PlayerInfo; many methods below act only on this slot.
    /// </summary>
    public const int MYPLAYER_INDEX = 0;
    /// <summary>
    /// Slot of the opponent, used by GetEnemySummonAbilities.
    /// </summary>
    public const int PVPPLAYER_INDEX = 1;
    public const int WARRIOR_AVOIDROLLING_SKILL_INDEX = 48;
    /// <summary>
    /// Backing field for instance; it stays null until the first access.
    /// </summary>
    static PlayerManager m_Instance;

    public GameObject m_MyCharScrObj;
    public MyCharacterController m_CharCtl;
    public Navigation m_navigation;
    public DPadMovePlayer m_DpadMovePlayer;
    public CameraManager m_CamManager;

    /// <summary>
    /// Player records by slot. Slot 0 is the local player and later slots hold other players;
    /// RemovePvpPlayerInfo shifts every later slot down by one.
    /// </summary>
    public List<PlayerInfo> m_PlayerInfo;
    /// <summary>
    /// Per-class data keyed by class ID, one entry per character table row. Lookups use the
    /// player's jobType cast to int, so a jobType with no matching class ID throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<int, PlayerDataInfo> m_PlayerDataInfo;
    /// <summary>
    /// Level-up rows for the current class group, keyed by level 1 to CHARACTER_MAX_LEVEL and
    /// rebuilt by LoadPlayerLevelUpData.
    /// </summary>
    public Dictionary<int, PlayerLevelUpData> m_playerLevelupData;
    /// <summary>
    /// Stat growth factors keyed by factor table row 0 and 1; the GetFactorInfo* methods read the
    /// key jobType minus 1.
    /// </summary>
    public Dictionary<int, PlayerFactorDataInfo> m_playerFactorData;
    /// <summary>
    /// Two stance records per class, keyed by class ID; the attack getters pick one of them by
    /// stance index 0 or 1.
    /// </summary>
    public Dictionary<int, List<PlayerStanceInfo>> m_PlayerStanceData;
    /// <summary>
    /// Maps a level index in the level-up table to its row number, for the class group passed to
    /// CreateExcelData only.
    /// </summary>
    public Dictionary<int, int> m_LvIndexDic;

    /// <summary>
    /// Class group last passed to InitPlayerInfoData.
    /// </summary>
    public int m_MyClassGrpID;

    public UI_InGameButtons m_inGameButtons;
    public bool m_bAutoPlay;			// 인게임 자동플레이
    public bool m_bAutoPlay_SKill;		// 인게임 자동 스킬사용 설정
    /// <summary>
    /// SetCheckAuto indexes this array by the current game mode's integer value.
    /// </summary>
    public bool[] m_bCheckAutoInMpde;	// 그게임모드별로 자동진행 여부 체크, 씬이동 바뀌어도 유지

    public GameObject m_WeaponEffObj;
    public GameObject m_WeaponEffObj_2nd;
    public Int64 m_preWeaponEffLevel;
    public ItemData.eGRADE m_preWeaponEffGrade;
    
    public bool m_bStartPvpTicketCharge;
    public Int64 m_FinishPvpTicketChargeTime;
    public Int64 m_RemainPvpTicketChargeTime;
    /// <summary>
    /// Shared party-ability object created once by InitPartyMemberAbilities; both
    /// GetPartyMemberAbilities overloads return it.
    /// </summary>
    private PartyMemberAbilities m_PartyMemberAbilities;

    /// <summary>
    /// Lazily creates the single manager on first access and again whenever the check below finds
    /// it gone.
    /// </summary>
    public static PlayerManager instance
    {
        get
        {
            // The cast to object tests for a true null reference, while the second test uses
            // Unity's overloaded equality, which also reports a destroyed component as null. As a
            // result, when MainManager exists, a destroyed manager is replaced by a new one.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {                
                if (MainManager.instance != null)
                {
                    // With MainManager present the manager lives as a component on the GameObject
                    // returned by CreateManager, named after this type.
                    m_Instance = CreateManager(typeof(PlayerManager).Name).AddComponent<PlayerManager>();
                }
                else
                {
                    // Without MainManager a plain instance is made with new instead of being
                    // attached to a GameObject.
                    m_Instance = new PlayerManager();
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Set only by SetPlayerItemOwner and only for two classes; for other classes it keeps whatever
    /// value it already had.
    /// </summary>
    public blame_messages.ItemOwner m_PlayerItemOwner { get; private set; }

    /// <summary>
    /// 파티플레이 시 스테이터스 존에서 사용하는 플레이어 인포를 로드 후 리턴
    /// </summary>
    public PlayerInfo GetPlayerInfo(int p_iIndex)
    {
        // Outside the village, and for the local player on any map, the record comes from
        // m_PlayerInfo. In the village the other players come from LobbyManager with an offset of
        // one, so index 1 reads m_VillageUserInfos[0].
        if(MapManager.instance.m_bVillage == false || p_iIndex == MYPLAYER_INDEX)
        {
            return m_PlayerInfo[p_iIndex];
        }
        else
        {
            return LobbyManager.instance.m_VillageUserInfos[p_iIndex - 1].m_VpInfo;   
        }
    }

    /// <summary>
    /// <para>PartyMemberAbilities 인스턴스를 생성한다</para>
    /// </summary>
    public void InitPartyMemberAbilities()
    {
        // The null guard means repeated calls keep the existing instance and do not run Initialize
        // on it again.
        if(m_PartyMemberAbilities == null)
        {
            m_PartyMemberAbilities = new PartyMemberAbilities();
            m_PartyMemberAbilities.Initialize();
        }
    }

	public void ClearPartyAffects()
    {
    }

	/// <summary>
	/// Create Excel Data
	/// </summary>
	private void CreateExcelData(int classGroupID)
	{
		// The map is reused across calls; clearing it drops the rows of any class group loaded
		// before.
		if (null == m_LvIndexDic)
			m_LvIndexDic = new Dictionary<int, int>();
		else
			m_LvIndexDic.Clear();

		// Scans every row of the level-up table and keeps only the rows of the requested class
		// group. Dictionary.Add throws if that group has two rows with the same level index.
		for (int i = 0; i < CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_nRecordCount; i++)
		{
			if (classGroupID == CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetCLASS_GROUP(i))
			{
				m_LvIndexDic.Add(CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLEVEL_INDEX(i), i);
			}
		}
	}

	/// <summary>
	/// Builds the class record and the pair of stance records for one character table row and
	/// stores both under the row's class ID. SkillDataManager must already have its effect data,
	/// because effect IDs are resolved to resource info here.
	/// </summary>
	public void LoadClassDataInfo(int nIndex)
	{
		PlayerDataInfo kPlayerDataInfo = new PlayerDataInfo();
		string strTemp = null;
		List<List<string>> list = new List<List<string>>();
		// Scalar columns are copied straight from row nIndex of the character table; the two area
		// fields are cast to int, which drops any fraction.
		kPlayerDataInfo.class_name = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetCLASS_NAME(nIndex);
		kPlayerDataInfo.atk_Speed = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetATTACK_SPEED(nIndex);
		kPlayerDataInfo.move_Speed = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMOVE_SPEED(nIndex);
		kPlayerDataInfo.cast_Speed = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetCASTING_SPEED(nIndex);
		kPlayerDataInfo.req_Type = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetREQUIRE_TYPE(nIndex);
		kPlayerDataInfo.req_Val = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetREQUIR_VALUE(nIndex);
		kPlayerDataInfo.ratio_Aggro = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetAGG_RATIO(nIndex);
		kPlayerDataInfo.deadZone_Dist = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetDEAD_ZONE(nIndex);
		kPlayerDataInfo.semiTarget_Area = (int)CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetSEMI_TARGET_AREA(nIndex);
		kPlayerDataInfo.semiTarget_Angle = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetSEMI_TARGET_ANGLE(nIndex);
		kPlayerDataInfo.maxTarget_Area = (int)CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMAX_TARGET_AREA(nIndex);		
		kPlayerDataInfo.autoTarget_Area = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetAUTO_TARGET_AREA(nIndex);
		kPlayerDataInfo.resurrectionID = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetRESURRECTION(nIndex);
		kPlayerDataInfo.inven_FirstNum = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetINVENTORY_FIRST(nIndex);
		kPlayerDataInfo.inven_AddNum = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetADD_INVENTORY(nIndex);
		kPlayerDataInfo.inven_MaxNum = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMAX_INVENTORY(nIndex);
		kPlayerDataInfo.attackType = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetATTK_TYPE(nIndex);
        kPlayerDataInfo.explain = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetEXPLAIN(nIndex);
        
        // Weapon effect entries are keyed by item grade in row order: the first parsed entry
        // becomes grade 0, the second grade 1, and so on.
        kPlayerDataInfo.weaponEffsDic = new Dictionary<ItemData.eGRADE, WeaponUpgradeEffInfo>();
        
        // GetDataValueArr returns the cell as a list of string lists. Each inner list must hold at
        // least two numeric entries, or the index or int.Parse throws.
        list = UtilManager.instance.GetDataValueArr(CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetWEAPON_TOUNGHEN_EFFECT(nIndex));

        for( int i = 0 ; i < list.Count ; i++ )
        {
            WeaponUpgradeEffInfo newWeaponEffInfo = new WeaponUpgradeEffInfo();
            
            // Each entry carries two effect IDs, and each is resolved to its own effect resource
            // info.
            newWeaponEffInfo.weaponEffID[0] = int.Parse(list[i][0]);
            newWeaponEffInfo.weaponEffResInfo[0] = SkillDataManager.instance.GetEffectResInfoByEffID(newWeaponEffInfo.weaponEffID[0]);
            
            newWeaponEffInfo.weaponEffID[1] = int.Parse(list[i][1]);
            newWeaponEffInfo.weaponEffResInfo[1] = SkillDataManager.instance.GetEffectResInfoByEffID(newWeaponEffInfo.weaponEffID[1]);

            kPlayerDataInfo.weaponEffsDic.Add((ItemData.eGRADE)i, newWeaponEffInfo);
        }

		kPlayerDataInfo.warpEffectIndex = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetWARP_EFFECT(nIndex);
		int nClassID = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetCLASS_ID(nIndex);
		// Keyed by the row's class ID, not its row number; a second call for the same class throws
		// from Dictionary.Add.
		m_PlayerDataInfo.Add(nClassID, kPlayerDataInfo);

		List<PlayerStanceInfo> kPlayerStanceData = new List<PlayerStanceInfo>();
		// Each class row owns exactly two consecutive rows in the stance table.
		for (int i = 0; i < 2; ++i)
		{
			// Stance rows are laid out in pairs by class row, so class row 3 reads stance rows 6
			// and 7.
			int nStanceIndex = i + nIndex * 2;
			PlayerStanceInfo kPlayerStanceInfo = new PlayerStanceInfo();
			kPlayerStanceInfo.m_nStanceID = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_ID(nStanceIndex);
			kPlayerStanceInfo.m_nStanceType = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_TYPE(nStanceIndex);
			kPlayerStanceInfo.m_strStanceName = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_NAME(nStanceIndex);
			kPlayerStanceInfo.m_strStanceHistory = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_HISTORY(nStanceIndex);
			kPlayerStanceInfo.m_strStanceAffect = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_AFFECT(nStanceIndex);
			kPlayerStanceInfo.m_nStanceOpenLV = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_OPEN_LV(nStanceIndex);
			kPlayerStanceInfo.m_nStanceSkill = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_SKILL(nStanceIndex);
			// The int cast truncates the cool time to a whole number before it is stored.
			kPlayerStanceInfo.m_fStanceCoolTime = (int)CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_COOL_TIME(nStanceIndex);
			kPlayerStanceInfo.m_nDashAttackID = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetDASH_ATTACK_ID(nStanceIndex);

			// Each ID list is first passed through SplitString with a backtick separator and then
			// split on commas into an int array. An empty result leaves that array field as it
			// was.
			strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetNORMAL_ATTACK_ID(nStanceIndex));
			if (!string.IsNullOrEmpty(strTemp))
				kPlayerStanceInfo.m_nNormalAttackID = UtilManager.instance.SplitIntArr(",", strTemp);

			strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetACTIVE_SKILL_ID(nStanceIndex));
			if (!string.IsNullOrEmpty(strTemp))
				kPlayerStanceInfo.m_nActiveSkillID = UtilManager.instance.SplitIntArr(",", strTemp);

			strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_PASSIVE_ID(nStanceIndex));
			if (!string.IsNullOrEmpty(strTemp))
				kPlayerStanceInfo.m_nStancePassiveID = UtilManager.instance.SplitIntArr(",", strTemp);

			strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSPECIAL_ATTACK_ID(nStanceIndex));
			if (!string.IsNullOrEmpty(strTemp))
				kPlayerStanceInfo.m_nSpecialAttackID = UtilManager.instance.SplitIntArr(",", strTemp);

			// Special skill entries are stored as two parallel lists, skill ID and value, filled
			// from the first two fields of each entry so that both lists stay the same length.
			kPlayerStanceInfo.m_nSkillSceneSkillID = new List<int>();
			kPlayerStanceInfo.m_nSkillSceneValue = new List<int>();
			list = UtilManager.instance.GetDataValueArr(CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSPECIAL_Skill_ID(nStanceIndex));
			for(int j = 0 ; j < list.Count ; j++ )
			{
				kPlayerStanceInfo.m_nSkillSceneSkillID.Add(int.Parse(list[j][0]));
				kPlayerStanceInfo.m_nSkillSceneValue.Add(int.Parse(list[j][1]));
			}

			// The open levels go to SplitIntArr directly, without the backtick step or the empty
			// check used for the ID lists.
			kPlayerStanceInfo.m_nOpenLevels = UtilManager.instance.SplitIntArr(",", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetACTIVE_SKILL_OPEN_LV(nStanceIndex));
			kPlayerStanceInfo.m_nStanceIdle = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_IDLE(nStanceIndex);
			kPlayerStanceInfo.m_nStanceEffect = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_EFFECT(nStanceIndex);
			kPlayerStanceInfo.m_nStanceSound = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_SOUND_ID(nStanceIndex);
			kPlayerStanceInfo.system_ComboAffect_Code = new List<eAffectCode>();
			list = UtilManager.instance.GetDataValueArr(CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_EFFECT(nStanceIndex));
			for( int j = 0 ; j < list.Count ; j++ )
			{
				// Each combo effect name is built by putting "e" in front of the cell text and is
				// then parsed as eAffectCode. A name that is not a member makes Enum.Parse throw.
				kPlayerStanceInfo.system_ComboAffect_Code.Add((eAffectCode)(byte)Enum.Parse(typeof(eAffectCode), "e" + list[j][0]));
			}
			kPlayerStanceInfo.m_nStanceComboEffect_Value = (int)CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_EFFECT_VALUE(nStanceIndex);
			kPlayerStanceInfo.m_nStanceComboEffect_Max = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_EFFECT_MAX(nStanceIndex);
			kPlayerStanceInfo.m_nStanceComboDuration = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_DURATION(nStanceIndex);

			kPlayerStanceData.Add(kPlayerStanceInfo);
		}
		// The stance pair is stored under the same class ID as the class record, which is how
		// GetPlayerStanceInfo finds it from a jobType.
		m_PlayerStanceData.Add(nClassID, kPlayerStanceData);
	}

	/// <summary>
	/// Rebuilds the level-up table for the class group last given to CreateExcelData, which must
	/// run first to fill m_LvIndexDic. Every level from 1 to CHARACTER_MAX_LEVEL needs a row, or
	/// the m_LvIndexDic lookup throws KeyNotFoundException.
	/// </summary>
	public void LoadPlayerLevelUpData()
	{
		int nIndex = 0;
		m_playerLevelupData.Clear();
		for (int i = 1; i <= CHARACTER_MAX_LEVEL; ++i)
		{
			nIndex = m_LvIndexDic[i];
			PlayerLevelUpData kPlayerLevelUpData = new PlayerLevelUpData();
			kPlayerLevelUpData.m_nClassGroup = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetCLASS_GROUP(nIndex);
			kPlayerLevelUpData.m_nLevelIndex = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLEVEL_INDEX(nIndex);
			// Next-level experience and the skill gain further down are narrowed to int.
			kPlayerLevelUpData.m_nNextExp = (int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetNEXT_EXP(nIndex);
			kPlayerLevelUpData.m_nSkillPoint = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetSKILL_POINT(nIndex);
			kPlayerLevelUpData.m_nLVAttack = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_ATTACK(nIndex);
			kPlayerLevelUpData.m_fLVDefense = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DEFENSE(nIndex);
			kPlayerLevelUpData.m_nLVMaxHP = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_MAX_HP(nIndex);
			kPlayerLevelUpData.m_fLVCriticalRate = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_CRITICAL_RATE(nIndex);
			kPlayerLevelUpData.m_fLVCriticalPower = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_CRITICAL_POWER(nIndex);
			kPlayerLevelUpData.m_fLVAccuracy = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_ACCURACY(nIndex);
			kPlayerLevelUpData.m_fLVDodge = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DODGE(nIndex);
			kPlayerLevelUpData.m_fLVDebuffResist = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DEBUFF_RESIST(nIndex);
			kPlayerLevelUpData.m_fLVHpDrain = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_HP_DRAIN(nIndex);
			kPlayerLevelUpData.m_nAP = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_AP(nIndex);
			kPlayerLevelUpData.m_nGetSkill = (int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetGET_SKILL(nIndex);
			// The key is the loop level, so each level finds its row even when the table stores
			// rows out of order.
			m_playerLevelupData.Add(i, kPlayerLevelUpData);
		}
	}

	/// <summary>
	/// Reads the first two rows of the factor table and stores them under keys 0 and 1, replacing
	/// any earlier contents. The GetFactorInfo* methods look up jobType minus 1, so jobType 1 reads
	/// row 0 and jobType 2 reads row 1.
	/// </summary>
	public void LoadPlayerFactorData(int classID)
	{
		m_playerFactorData.Clear();
		for (int i = 0; i < 2; ++i)
		{
			PlayerFactorDataInfo kPlayerFactorDataInfo = new PlayerFactorDataInfo();
			kPlayerFactorDataInfo.m_ClassGroup = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetCLASS_GROUP(i);
			kPlayerFactorDataInfo.m_AttackStart = (int)CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetATTACK_START(i);
			kPlayerFactorDataInfo.m_AttackQuot = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetATTACK_QUOT(i);
			kPlayerFactorDataInfo.m_AttackNorm = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetATTACK_NORM(i);
			kPlayerFactorDataInfo.m_DefenseStart = (int)CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetDEFENSE_START(i);
			kPlayerFactorDataInfo.m_DefenseQuot = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetDEFENSE_QUOT(i);
			kPlayerFactorDataInfo.m_DefenseNorm = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetDEFENSE_NORM(i);
			kPlayerFactorDataInfo.m_HPNorm = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetHP_NORM(i);
			kPlayerFactorDataInfo.m_HPStart = (int)CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetHP_START(i);
			kPlayerFactorDataInfo.m_HPQuot = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetHP_QUOT(i);
			kPlayerFactorDataInfo.m_LvIncreaseCoefficient = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetLV_INCREASE_COEFFICENT(i);
			kPlayerFactorDataInfo.m_LvIncreaseCycle = CExcelData_CHARACTER_FACTOR_DATA.instance.CHARACTER_FACTOR_DATABASE_GetLV_INCREASE_CYCLE(i);
			m_playerFactorData.Add(i, kPlayerFactorDataInfo);
		}
	}

	/// <summary>
	/// Only the two listed classes change the owner; any other class leaves the property as it was.
	/// </summary>
	public void SetPlayerItemOwner(blame_messages.CharacterClass job)
	{
		if (job == blame_messages.CharacterClass.eTitan || job == blame_messages.CharacterClass.eWithc)
			m_PlayerItemOwner = blame_messages.ItemOwner.BASIC_BUFF;
	}

	/// <summary>
	/// Builds a new record from info and appends it to m_PlayerInfo, so calling it twice for one
	/// player creates two slots. Initialize and InitPlayerInfoData must have run, because the stat
	/// calculation and the class lookup below read their tables.
	/// </summary>
	public void LoadPlayerInfo(PlayerInfo info, int p_iTeam = MYPLAYER_INDEX)
	{
		// 기존서버 로직 : 씬넘어가면서 플레이어 인포를 가지고 있음, 싸우다가 씬 넘어가도 정상작동함
		// 신서버 로직   : 씬넘어가면 정보를 다시 받으므로 초기화 안해줌, 그래서 차후 초기화 필요함
		// 				   현재는 중간에 넘어가는 조건을 두지않아서 표기하지 않음

		PlayerInfo Copy_playerInfo = new PlayerInfo();
		Copy_playerInfo.factorInfo = new FactorListInfo();
		// The skill slot array is sized by the new record's own m_nCurSkillCount, while the copy
		// loop below runs over info's array length, so info must not carry more slots than that.
		Copy_playerInfo.curSkillSlots = new Int64[Copy_playerInfo.m_nCurSkillCount];
		Copy_playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		Copy_playerInfo.m_SkillCutSceneDic = new Dictionary<int, Cutscene>();

		Copy_playerInfo.strName = info.strName;
		// Team comes from the argument, not from info.
		Copy_playerInfo.Team = p_iTeam;
		Copy_playerInfo.level = info.level;
		Copy_playerInfo.exp = info.exp;
		Copy_playerInfo.aPoint = info.aPoint;
		Copy_playerInfo.jobType = info.jobType;
		Copy_playerInfo.gold = info.gold;
		Copy_playerInfo.coin = info.coin;
		// The ticket count is set to a fixed value here rather than copied from info.
		Copy_playerInfo.pvpTicket = 5;

		// Only wizards get the weapon arrays here; in the in-game flow SetCharOption replaces them
		// with the objects it finds by tag.
		if (Copy_playerInfo.jobType == eCharacter.eWizard)
        {
			Copy_playerInfo.m_Weapons = new GameObject[5];
			Copy_playerInfo.m_MWeapons = new GameObject[2];
		}

        if(info.curSkillSlots != null)
        {
            for (int i = 0; i < info.curSkillSlots.Length; ++i)
            {
                Copy_playerInfo.curSkillSlots[i] = info.curSkillSlots[i];
            }
        }		

		if(info.myPotionDic != null)
        {
            // The potion dictionary is assigned, not copied, so the new record and info share one
            // dictionary, and clearing either one empties both.
            Copy_playerInfo.myPotionDic = info.myPotionDic;
        }
		Copy_playerInfo.firstPet_Index = info.firstPet_Index;
        Copy_playerInfo.curEquipItems = info.curEquipItems;
        Copy_playerInfo.m_SavedVersion = info.m_SavedVersion;
		Copy_playerInfo.m_CurFloor = info.m_CurFloor;
		Copy_playerInfo.RebirthTimes = info.RebirthTimes;
		Copy_playerInfo.m_RebirthLevel = info.m_RebirthLevel;
		Copy_playerInfo.m_RebirthExp = info.m_RebirthExp;
		Copy_playerInfo.MySkillPoint = info.MySkillPoint;

		// Stats are derived only after level and jobType are set, because GetFactorInfo reads
		// both.
		Copy_playerInfo.factorInfo = GetFactorInfo(Copy_playerInfo, (int)Copy_playerInfo.level);
		// Throws if no class record exists under this jobType.
		Copy_playerInfo.reserrectionSkillIdx = m_PlayerDataInfo[(int)info.jobType].resurrectionID;

        // All ten equipment slots point to one shared empty GameObject, which is created in the
        // active scene.
        GameObject placeholderObj = new GameObject();
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.CHEST, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.EARRING, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.GLOVES, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.HAND_LEFT, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.HAND_RIGHT, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.HELMET, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.NECKLACE, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.PANTS, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.RING, placeholderObj);
        Copy_playerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.SHOES, placeholderObj);

		Copy_playerInfo.m_PvpInfo = info.m_PvpInfo;
		Copy_playerInfo.m_MaxFloor = info.m_MaxFloor;
		Copy_playerInfo.m_MaxRebirthTimes = info.m_MaxRebirthTimes;
		Copy_playerInfo.m_lRebirthFloor = info.m_lRebirthFloor;
		// Stone and ticket counts go through Insert methods instead of direct assignment.
		Copy_playerInfo.InsertRebirthStone(info.RebirthStone);
		Copy_playerInfo.hasEnteredRebirthDG = info.hasEnteredRebirthDG;
		Copy_playerInfo.enterCountRebirthDG = info.enterCountRebirthDG;
		Copy_playerInfo.InsertEnchantStone(info.EnchantStone);
		Copy_playerInfo.hasEnteredEnchantDG = info.hasEnteredEnchantDG;
		Copy_playerInfo.enterCountEnchantDG = info.enterCountEnchantDG;
		Copy_playerInfo.InsertImmotalStone(info.ImmotalStone);
		Copy_playerInfo.InsertTicketBossDG(info.TicketBossDG);
		Copy_playerInfo.m_EnchantDGLevel = info.m_EnchantDGLevel;
		Copy_playerInfo.m_RebirthDGLevel = info.m_RebirthDGLevel;

		// Result
		Copy_playerInfo.m_PlayTime = info.m_PlayTime;
		Copy_playerInfo.m_TotalPlayTime = info.m_TotalPlayTime;
		Copy_playerInfo.m_KillMonsterCount = info.m_KillMonsterCount;
		Copy_playerInfo.m_MaxKillMonsterCount = info.m_MaxKillMonsterCount;
		Copy_playerInfo.m_GainGold = info.m_GainGold;
		Copy_playerInfo.m_MaxGainGold = info.m_MaxGainGold;
		Copy_playerInfo.m_GainCoin = info.coin;
		Copy_playerInfo.m_MyPvpScore = info.m_MyPvpScore;
		Copy_playerInfo.m_MaxGainCoin = info.m_MaxGainCoin;

		// The two rebirth cap calls below always update slot 0, so they run after the record is
		// appended, and they describe the local player even when another team's record was just
		// added.
		m_PlayerInfo.Add(Copy_playerInfo);
		SetMaxLevel();
		SetMaxLevelByRebirthLevel();

        // Attribute effects are applied last, after the stats and the rebirth caps are in place.
        Copy_playerInfo.UpdateAttributeAffect();
    }

    // 레이드나 PVP에서 정보를 초기화 보내면 서버에 강퇴된 유저와 보상 받지 않은 유저는 상태창에서
    // 빈칸으로 표현된다. 오류를 고치기 위해 PlayerInfo 리스트에서 해당 유저를 제거한다.
    public void RemovePvpPlayerInfo(int playerIndex)
    {
        // Tears down one record's scene objects and collections, then removes the record from the
        // list. Later records shift down by one, so a slot number stored earlier for them, such as
        // the charUniqID that SetCharOption sets from the slot, then points one slot past their
        // new position.
        if(m_PlayerInfo[playerIndex].factorInfo != null)
        {
            m_PlayerInfo[playerIndex].factorInfo = null;
        }

        if (m_PlayerInfo[playerIndex].curSkillSlots != null)
        {
            m_PlayerInfo[playerIndex].curSkillSlots = null;
        }

        if (m_PlayerInfo[playerIndex].equipedItems != null)
        {
            // Every non-null equipment object is destroyed before the dictionary is cleared.
            foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, GameObject> pair in m_PlayerInfo[playerIndex].equipedItems)
            {
                if (pair.Value != null)
                {
                    UnityEngine.Object.DestroyObject(pair.Value);
                }
            }
            m_PlayerInfo[playerIndex].equipedItems.Clear();
            m_PlayerInfo[playerIndex].equipedItems = null;
        }

        // Only the inner item dictionary is cleared and dropped; the curEquipItems object itself
        // stays on the record.
        if (m_PlayerInfo[playerIndex].curEquipItems != null)
        {
            if (m_PlayerInfo[playerIndex].curEquipItems.m_dicItems != null)
            {
                m_PlayerInfo[playerIndex].curEquipItems.m_dicItems.Clear();
                m_PlayerInfo[playerIndex].curEquipItems.m_dicItems = null;
            }            
        }

        if (m_PlayerInfo[playerIndex].m_SkillCutSceneDic != null)
        {
            m_PlayerInfo[playerIndex].m_SkillCutSceneDic.Clear();
            m_PlayerInfo[playerIndex].m_SkillCutSceneDic = null;
        }

        if (m_PlayerInfo[playerIndex].jobType == eCharacter.eWizard)
        {
            if (m_PlayerInfo[playerIndex].m_Weapons != null)
            {
                m_PlayerInfo[playerIndex].m_Weapons = null;
            }

            if (m_PlayerInfo[playerIndex].m_MWeapons != null)
            {
                m_PlayerInfo[playerIndex].m_MWeapons = null;
            }
        }

        if(m_PlayerInfo[playerIndex].m_ItemStatus != null)
        {            
            m_PlayerInfo[playerIndex].m_ItemStatus = null;
        }

        UnityEngine.Object.DestroyObject(m_PlayerInfo[playerIndex].naviObj);

        if (m_PlayerInfo[playerIndex].WarpEffResInfo != null)
        {
            // Each warp effect entry owns a prefab and a particle object, and both are destroyed.
            if(m_PlayerInfo[playerIndex].WarpEffResInfo.m_EffObjList != null)
            {
                for (int i = 0; i < m_PlayerInfo[playerIndex].WarpEffResInfo.m_EffObjList.Count; ++i)
                {
                    UnityEngine.Object.DestroyObject(m_PlayerInfo[playerIndex].WarpEffResInfo.m_EffObjList[i].m_EffPrefab);
                    UnityEngine.Object.DestroyObject(m_PlayerInfo[playerIndex].WarpEffResInfo.m_EffObjList[i].m_EffPS);
                }

                m_PlayerInfo[playerIndex].WarpEffResInfo.m_EffObjList.Clear();
                m_PlayerInfo[playerIndex].WarpEffResInfo.m_EffObjList = null;
            }

            m_PlayerInfo[playerIndex].WarpEffResInfo = null;
        }

        // The CharacterBase reference is simply dropped; destroying playerObj below also removes
        // the components on it, this one included.
        if (m_PlayerInfo[playerIndex].playerCharBase != null)
        {
            m_PlayerInfo[playerIndex].playerCharBase = null;
        }

        if(m_PlayerInfo[playerIndex].playerObj != null)
        {
            UnityEngine.Object.DestroyObject(m_PlayerInfo[playerIndex].playerObj);
        }

        if(m_PlayerInfo[playerIndex].myPotionDic != null)
        {
            m_PlayerInfo[playerIndex].myPotionDic.Clear();
            m_PlayerInfo[playerIndex].myPotionDic = null;
        }

        if (m_PlayerInfo[playerIndex].myShopPurchaseDic != null)
        {
            m_PlayerInfo[playerIndex].myShopPurchaseDic.Clear();
            m_PlayerInfo[playerIndex].myShopPurchaseDic = null;
        }

        if (m_PlayerInfo[playerIndex].purchasedShopInfoDic != null)
        {
            m_PlayerInfo[playerIndex].purchasedShopInfoDic.Clear();
            m_PlayerInfo[playerIndex].purchasedShopInfoDic = null;
        }

        m_PlayerInfo.RemoveAt(playerIndex);
    }

	/// <summary>
	/// Empties each record's potion, equipped-item and equipment-slot dictionaries, then the list
	/// itself. All three must be non-null on every record. A potion dictionary shared with the info
	/// given to LoadPlayerInfo is emptied for that info too.
	/// </summary>
	public void ClearPlayerInfo()
    {        
        for(int i = 0; i < m_PlayerInfo.Count; ++i)
        {
            m_PlayerInfo[i].myPotionDic.Clear();
            m_PlayerInfo[i].curEquipItems.m_dicItems.Clear();
            m_PlayerInfo[i].equipedItems.Clear();
        }
        m_PlayerInfo.Clear();
    }

	/// <summary>
	/// Overwrites a subset of fields in an existing slot instead of appending; fields such as
	/// rebirth and dungeon data keep their old values. idx must already exist, and the slot's
	/// curSkillSlots must be non-null and at least as long as info's.
	/// </summary>
	public void InsertPlayerInfo(PlayerInfo info, int idx, int p_iTeam)
	{
		m_PlayerInfo[idx].strName = info.strName;
		m_PlayerInfo[idx].Team = p_iTeam;
		m_PlayerInfo[idx].level = info.level;
		m_PlayerInfo[idx].exp = info.exp;
		m_PlayerInfo[idx].aPoint = info.aPoint;
		m_PlayerInfo[idx].jobType = info.jobType;
		m_PlayerInfo[idx].gold = info.gold;
		m_PlayerInfo[idx].coin = info.coin;
        if(info.curSkillSlots != null)
		{
            for (int i = 0; i < info.curSkillSlots.Length; ++i)
            {
                m_PlayerInfo[idx].curSkillSlots[i] = info.curSkillSlots[i];
            }
		}		
        if(info.myPotionDic != null)
		{
			m_PlayerInfo[idx].myPotionDic = info.myPotionDic;
        }		
		m_PlayerInfo[idx].firstPet_Index = info.firstPet_Index;
		m_PlayerInfo[idx].curEquipItems = info.curEquipItems;
		m_PlayerInfo[idx].m_CurFloor = info.m_CurFloor;
		m_PlayerInfo[idx].RebirthTimes = info.RebirthTimes;
		m_PlayerInfo[idx].MySkillPoint = info.MySkillPoint;

		// Factors are recomputed from the new level and jobType, which were copied above.
		m_PlayerInfo[idx].factorInfo = GetFactorInfo(m_PlayerInfo[idx], (int)m_PlayerInfo[idx].level);
		m_PlayerInfo[idx].reserrectionSkillIdx = m_PlayerDataInfo[(int)info.jobType].resurrectionID;
		// Clearing the reference lets CreateHero assign a new character; this line does not
		// destroy the old object.
		m_PlayerInfo[idx].playerObj = null;

		m_PlayerInfo[idx].m_PvpInfo = info.m_PvpInfo;
		m_PlayerInfo[idx].m_MaxFloor = info.m_MaxFloor;
		m_PlayerInfo[idx].m_MaxRebirthTimes = info.m_MaxRebirthTimes;

		// Result
		m_PlayerInfo[idx].m_PlayTime = info.m_PlayTime;
		m_PlayerInfo[idx].m_TotalPlayTime = info.m_TotalPlayTime;
		m_PlayerInfo[idx].m_KillMonsterCount = info.m_KillMonsterCount;
		m_PlayerInfo[idx].m_MaxKillMonsterCount = info.m_MaxKillMonsterCount;
		m_PlayerInfo[idx].m_GainGold = info.m_GainGold;
		m_PlayerInfo[idx].m_MaxGainGold = info.m_MaxGainGold;
		m_PlayerInfo[idx].m_GainCoin = info.m_GainCoin;
		m_PlayerInfo[idx].m_MaxGainCoin = info.m_MaxGainCoin;
	}

	/// <summary>
	/// Replaces only the equipped item set of one slot.
	/// </summary>
	public void SetPlayerCurItems(PlayerInfo info, int playerIdx)
    {
		m_PlayerInfo[playerIdx].curEquipItems = info.curEquipItems;
	}

	/// <summary>
	/// Linear search in which records without a name are skipped, the first match wins when names
	/// repeat, and -1 means no match.
	/// </summary>
	public int GetPlayerIndexByName(string name)
	{
		for (int i = 0; i < m_PlayerInfo.Count; ++i)
		{
			if (null == m_PlayerInfo[i].strName)
				continue;
			else if (m_PlayerInfo[i].strName.Equals(name))
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Compares each record's objID cast to int; returns -1 when no record matches.
	/// </summary>
	public int GetPlayerIndexByObjID(int nObjID)
	{
		for (int i = 0; i < m_PlayerInfo.Count; ++i)
		{
			if (nObjID == (int)m_PlayerInfo[i].objID)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Starts at slot 1, so the local player's slot is never returned; a slot counts as empty when
	/// its name is null.
	/// </summary>
	public int GetEmptyPlayerIndex()
	{
		for (int i = 1; i < m_PlayerInfo.Count; ++i)
		{
			if (null == m_PlayerInfo[i].strName)
				return i;
		}
		return -1;
	}

    #region GET_CHAR_ATTACK_SKILLID
    /// <summary>
    /// The GetCur* methods get the character's current stance from its AI and forward to the
    /// stance-indexed getters below. m_CharAi must be an AutoAI, or the cast throws
    /// InvalidCastException.
    /// </summary>
    public int GetCurStartAttack(CharacterBase p_char)
    {
        return GetStartAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex());
    }
    
    public int GetCurNormalAttack(CharacterBase p_char, int p_iIndex)
    {
        return GetNormalAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex(), p_iIndex);
    }

    public int GetCurEndAttack(CharacterBase p_char)
    {
        return GetEndAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex());
    }

    public int GetCurDashAttack(CharacterBase p_char)
    {
        return GetDashAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex());
    }

    public int GetCurSpecialSkill(CharacterBase p_char, int p_iIndex = 0)
    {
        return GetSpecialSkill(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex(), p_iIndex);
    }

    /// <summary>
    /// m_nNormalAttackID holds the start attack at index 0, the chained normal attacks in the
    /// middle and the end attack at the last index.
    /// </summary>
    public int GetStartAttack(CharacterBase p_char, int p_iStance)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        return m_PlayerStanceData[nClassID][p_iStance].m_nNormalAttackID[0];
    }

    public int GetNormalAttack(CharacterBase p_char, int p_iStance, int p_iIndex)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        // Normal attack p_iIndex sits one past its index because entry 0 is the start attack, so
        // with five IDs the indices 0 to 2 read entries 1 to 3.
        return m_PlayerStanceData[nClassID][p_iStance].m_nNormalAttackID[p_iIndex+1];
    }

    public int GetEndAttack(CharacterBase p_char, int p_iStance)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        // Reads the last entry of the same array.
        return m_PlayerStanceData[nClassID][p_iStance].m_nNormalAttackID[m_PlayerStanceData[nClassID][p_iStance].m_nNormalAttackID.Length - 1];
    }

    public int GetDashAttack(CharacterBase p_char, int p_iStance)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        return m_PlayerStanceData[nClassID][p_iStance].m_nDashAttackID;
    }

    public int GetSpecialSkill(CharacterBase p_char, int p_iStance, int p_iIndex)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        // p_iIndex must be below GetMaxSpecialSkillCount for the same stance.
        return m_PlayerStanceData[nClassID][p_iStance].m_nSpecialAttackID[p_iIndex];
    }

    public int GetMaxNormalAttackCount(CharacterBase p_char, int p_iStance)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        // Leaves out the start and end entries: five IDs give three normal attacks, which matches
        // the indices that GetNormalAttack accepts.
        return m_PlayerStanceData[nClassID][p_iStance].m_nNormalAttackID.Length - 2;
    }

    public int GetMaxSpecialSkillCount(CharacterBase p_char, int p_iStance)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        return m_PlayerStanceData[nClassID][p_iStance].m_nSpecialAttackID.Length;
    }

    public PlayerStanceInfo GetPlayerStanceInfo(CharacterBase p_char, int p_iStance)
    {
        int nClassID = (int)p_char.m_CharAi.GetPlayProp().jobType;
        // Both lookups throw for an unknown class ID or for a stance index other than 0 or 1.
        return m_PlayerStanceData[nClassID][p_iStance];
    }
    #endregion
    
    /// <summary>
    /// Attack, defense and HP come from the growth formulas, which use the record's own level. The
    /// five rate stats come from the level-up row for p_nLevel capped at the restriction table's
    /// maximum, so level 60 with a cap of 50 reads the level 50 row. The capped level must be a key
    /// from 1 to CHARACTER_MAX_LEVEL.
    /// </summary>
    public FactorListInfo GetFactorInfo(PlayerInfo pInfo, int p_nLevel)
	{
		// The cap is read from row 0 of the restriction table.
		int MaxCharLevel = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetCHAR_MAX_LV(0);
		int cappedLevel = p_nLevel;
		FactorListInfo factorInfo = new FactorListInfo();
		factorInfo.m_nLV_ATTACK = (float)GetFactorInfoAttack(pInfo);
		factorInfo.m_fLV_DEFENSE = (float)GetFactorInfoDefense(pInfo);
		factorInfo.m_nLV_MAX_HP = (float)GetFactorInfoHp(pInfo);

		if (cappedLevel > MaxCharLevel)
			cappedLevel = MaxCharLevel;
		factorInfo.m_fLV_CRITICAL_RATE = m_playerLevelupData[cappedLevel].m_fLVCriticalRate;
		factorInfo.m_fLV_CRITICAL_POWER = m_playerLevelupData[cappedLevel].m_fLVCriticalPower;
		factorInfo.m_fLV_ACCURACY = m_playerLevelupData[cappedLevel].m_fLVAccuracy;
		factorInfo.m_fLV_DODGE = m_playerLevelupData[cappedLevel].m_fLVDodge;
		factorInfo.m_fLV_DEBUFF_RESIST = m_playerLevelupData[cappedLevel].m_fLVDebuffResist;

		return factorInfo;
	}

	/// <summary>
	/// The result is (AttackStart + AttackNorm * CalcPow(level, AttackQuot)) * LvPow. LvPow stays
	/// 1.0 until the level exceeds m_LvIncreaseCycle, and above that it becomes level / cycle *
	/// coefficient: level 20 with cycle 10 and coefficient 1.5 gives 2 * 1.5 = 3.0, while level 10
	/// with the same cycle keeps 1.0.
	/// </summary>
	public double GetFactorInfoAttack(PlayerInfo kPlayerInfo)
	{
		PlayerFactorDataInfo kPlayerFactorDataInfo = new PlayerFactorDataInfo();
		// Factor rows are keyed from 0, so jobType 1 maps to key 0.
		int nJobIndex = (int)kPlayerInfo.jobType - 1;
		double LvPow = 1.0;
		// On a missing key TryGetValue replaces the new instance with the type's default value, so
		// the job's factor row must already be loaded.
		m_playerFactorData.TryGetValue(nJobIndex, out kPlayerFactorDataInfo);		
		if (kPlayerInfo.level > kPlayerFactorDataInfo.m_LvIncreaseCycle)
		{
			LvPow = kPlayerInfo.level / kPlayerFactorDataInfo.m_LvIncreaseCycle * kPlayerFactorDataInfo.m_LvIncreaseCoefficient;
		}
		return (kPlayerFactorDataInfo.m_AttackStart + kPlayerFactorDataInfo.m_AttackNorm * UtilManager.instance.CalcPow(kPlayerInfo.level, kPlayerFactorDataInfo.m_AttackQuot)) * LvPow;
	}
	/// <summary>
	/// Same formula as attack, using the defense start, norm and quotient fields.
	/// </summary>
	public double GetFactorInfoDefense(PlayerInfo kPlayerInfo)
	{
		PlayerFactorDataInfo kPlayerFactorDataInfo = new PlayerFactorDataInfo();
		int nJobIndex = (int)kPlayerInfo.jobType - 1;
		double LvPow = 1.0;
		m_playerFactorData.TryGetValue(nJobIndex, out kPlayerFactorDataInfo);

		if (kPlayerInfo.level > kPlayerFactorDataInfo.m_LvIncreaseCycle)
		{
			LvPow = kPlayerInfo.level / kPlayerFactorDataInfo.m_LvIncreaseCycle * kPlayerFactorDataInfo.m_LvIncreaseCoefficient;
		}

		return (kPlayerFactorDataInfo.m_DefenseStart + kPlayerFactorDataInfo.m_DefenseNorm * UtilManager.instance.CalcPow(kPlayerInfo.level, kPlayerFactorDataInfo.m_DefenseQuot)) * LvPow;
	}
	/// <summary>
	/// Same formula as attack, using the HP fields.
	/// </summary>
	public double GetFactorInfoHp(PlayerInfo kPlayerInfo)
	{
		PlayerFactorDataInfo kPlayerFactorDataInfo = new PlayerFactorDataInfo();
		int nJobIndex = (int)kPlayerInfo.jobType - 1;
		double LvPow = 1.0;
		m_playerFactorData.TryGetValue(nJobIndex, out kPlayerFactorDataInfo);
		if (kPlayerInfo.level > kPlayerFactorDataInfo.m_LvIncreaseCycle)
		{
			LvPow = kPlayerInfo.level / kPlayerFactorDataInfo.m_LvIncreaseCycle * kPlayerFactorDataInfo.m_LvIncreaseCoefficient;
		}
		return (kPlayerFactorDataInfo.m_HPStart + kPlayerFactorDataInfo.m_HPNorm * UtilManager.instance.CalcPow(kPlayerInfo.level, kPlayerFactorDataInfo.m_HPQuot)) * LvPow;
	}

	/// <summary>
	/// Delegates to the summon max-exp table, keyed by the player's level.
	/// </summary>
	public float GetFactorInfoMaxExp(PlayerInfo kPlayerInfo)
	{
		return HeroMedalLvUpFactorData.GetSummonMaxExp((int)kPlayerInfo.level);
	}

	/// <summary>
	/// Reads one raw stat straight from the level-up table by row number. Warrior rows come first
	/// and wizard rows start CHARACTER_MAX_LEVEL rows later, so warrior level 3 reads row 2 and
	/// wizard level 3 reads row 52. Any other job reads row 0, and a factor type without a case
	/// returns 0.
	/// </summary>
	public int GetBasicFactorByLevel(eCharacter jobType, eFACTORTYPE type, int level)
	{
		int returnValue = 0;
		int levelIndex = 0;
		if (jobType == eCharacter.eWarrior)
		{
			levelIndex = level - 1;
		}
		else if (jobType == eCharacter.eWizard)
		{
			levelIndex = CHARACTER_MAX_LEVEL + (level - 1);
		}

		switch (type)
		{
			case eFACTORTYPE.ATTACK:
				returnValue = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_ATTACK(levelIndex);
				break;
			case eFACTORTYPE.DEFENSE:
				// Defense is truncated to int.
				returnValue = (int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DEFENSE(levelIndex);
				break;
			case eFACTORTYPE.HP:
				returnValue = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_MAX_HP(levelIndex);
				break;
		}
		return returnValue;
	}

    /// <summary>
    /// Spawns the character for one slot, attaches control components according to the game mode
    /// and makes sure the item status and the potion and shop dictionaries exist. It then either
    /// places the character at the origin in lobby-type scenes or hands it to SetCharOption. The
    /// object starts inactive, and whichever path places it also activates it.
    /// </summary>
    public void CreateHero(int playerIdx, SceneManager.eMAP_CREATE_TYPE type)
    {
        m_PlayerInfo[playerIdx].playerObj = CharacterFactory.CreateCharacter(m_PlayerInfo[playerIdx], type);
        m_PlayerInfo[playerIdx].playerObj.SetActive(false);
        m_PlayerInfo[playerIdx].playerCharBase = m_PlayerInfo[playerIdx].playerObj.GetComponent<CharacterBase>();

        // Chapter, daily and boss modes get local control, navigation and a camera manager on the
        // main camera, and the manager's component fields then point at this slot's object.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAILY ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            m_CharCtl = m_PlayerInfo[playerIdx].playerObj.AddComponent<MyCharacterController>();
            m_navigation = m_PlayerInfo[playerIdx].playerObj.GetComponent<Navigation>();
            m_CamManager = Camera.main.gameObject.AddComponent<CameraManager>();
            m_DpadMovePlayer = m_PlayerInfo[playerIdx].playerObj.AddComponent<DPadMovePlayer>();
        }

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            m_DpadMovePlayer = m_PlayerInfo[playerIdx].playerObj.AddComponent<DPadMovePlayer>();
        }

        // Item status is built only once per record, and the shared party effects for this slot
        // are cleared just before that.
        if (m_PlayerInfo[playerIdx].m_ItemStatus == null)
        {
            PartyMemberAbilities partyAbilities = instance.GetPartyMemberAbilities();
            partyAbilities.ClearDicPartyAffects(playerIdx);

            // Requires curEquipItems to be set on the record.
            m_PlayerInfo[playerIdx].m_ItemStatus = new ItemStatus(m_PlayerInfo[playerIdx].curEquipItems.m_dicItems, playerIdx);
        }        

        // Missing potion and shop dictionaries are created empty, so later potion and shop calls
        // find a dictionary.
        if (m_PlayerInfo[playerIdx].myPotionDic == null)
        {
            m_PlayerInfo[playerIdx].myPotionDic = new Dictionary<int, PotionData>();
        }

        if (m_PlayerInfo[playerIdx].myShopPurchaseDic == null)
        {
            m_PlayerInfo[playerIdx].myShopPurchaseDic = new Dictionary<int, ShopData>();
        }

        MainManager mGr = MainManager.instance;
        PotionCoolDownTimer potionCoolDownTimer = mGr.PotionCoolDownTimer;
        // The potion cool-down timer reloads on every hero creation.
        potionCoolDownTimer.OnLoad();

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            // In PvP modes the local player's object is identified by comparing its name with slot
            // 0, not by index.
            if (m_PlayerInfo[playerIdx].strName.Equals(m_PlayerInfo[MYPLAYER_INDEX].strName))
            {
                m_CharCtl = m_PlayerInfo[playerIdx].playerObj.AddComponent<MyCharacterController>();
                DPadMovePlayer kPlayer = m_PlayerInfo[playerIdx].playerObj.AddComponent<DPadMovePlayer>();
                kPlayer.gobjTarget = m_PlayerInfo[playerIdx].playerObj;
                m_navigation = m_PlayerInfo[playerIdx].playerObj.GetComponent<Navigation>();
                Camera.main.gameObject.AddComponent<CameraManager>();
                
                // When the scene has a SpotLightMove object, its SpotLighter follows this player's
                // transform.
                GameObject goTemp = GameObject.Find("SpotLightMove");
                
                if (goTemp != null)
                {
                    SpotLighter kTempSpotLighter = goTemp.GetComponent<SpotLighter>();
                    
                    if (kTempSpotLighter != null)
                    {
                        kTempSpotLighter.m_transform = m_PlayerInfo[playerIdx].playerObj.transform;
                    }
                }
                else
                {
                    // Without a SpotLightMove object, a fixed global shader vector is set instead.
                    Shader.SetGlobalVector("_SpotRadPowDelta", new Vector4(8.0f, 0.15f, 10.0f, 0.0f));
                }
            }
            else
            {
                // Other PvP players have their object renamed with the prefix and slot number, so
                // slot 1 becomes Warrior_1.
                m_PlayerInfo[playerIdx].playerObj.name = "Warrior_" + playerIdx;
            }
            // PvP chooses the spawner entry by the record's objID, so each player can start at its
            // own spawn point.
            SetCharOption(playerIdx, (int)m_PlayerInfo[playerIdx].objID);
        }
        else
        {
            // Lobby and NONE map types only reset the transform and show the object. Returning
            // here skips SetCharOption, so no AI, team or spawn position is set in these scenes,
            // and it also skips the camera UI step at the end.
            if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.NONE ||
                SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.LOBBY)
            {
                m_PlayerInfo[playerIdx].playerObj.transform.localPosition = Vector3.zero;
                m_PlayerInfo[playerIdx].playerObj.transform.localEulerAngles = Vector3.zero;
                m_PlayerInfo[playerIdx].playerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_PlayerInfo[playerIdx].playerObj.SetActive(true);
                return;
            }

            // Same spotlight handling as in the PvP branch.
            GameObject goTemp = GameObject.Find("SpotLightMove");
            if (goTemp != null)
            {
                SpotLighter kTempSpotLighter = goTemp.GetComponent<SpotLighter>();
                if(kTempSpotLighter != null)
                {                    
                    kTempSpotLighter.m_transform = m_PlayerInfo[playerIdx].playerObj.transform;
                }
            }
            else
            {
                Shader.SetGlobalVector("_SpotRadPowDelta", new Vector4(8.0f, 0.15f, 10.0f, 0.0f));
            }
            // Outside PvP every hero uses spawner entry 0.
            SetCharOption(playerIdx, MYPLAYER_INDEX);
        }
        
        // The camera view UI is created only when a CameraManager is on the main camera, and never
        // in boss mode.
        if (Camera.main.GetComponent<CameraManager>() != null && SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            InGameManager.instance.m_uiCamViewChange = (UI_CameraViewChange)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
        }
    }

    /// <summary>
    /// Runs CreateHero and then does slot-specific setup. The local player gets UI, a
    /// CharacterController and its warp effect, while other slots take their object ID and
    /// online-user flag from their slot number.
    /// </summary>
    public void CreatePlayers(int playerIdx, SceneManager.eMAP_CREATE_TYPE type)
    {
        CreateHero(playerIdx, type);
        if (playerIdx == MYPLAYER_INDEX)
        {
            m_MyCharScrObj = m_PlayerInfo[playerIdx].playerObj;
            if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
            {
                // The in-game buttons are bound to slot 0's object.
                m_inGameButtons = (UI_InGameButtons)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons);
                m_inGameButtons.Init(m_PlayerInfo[MYPLAYER_INDEX].playerObj);

                // Restores the auto-skill button state, which the manager keeps across scenes.
                if (PlayerManager.instance.m_bAutoPlay_SKill)
                {
                    m_inGameButtons.m_uiAutoSkillButton.SetAutoSkillState(true);
                }

                if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
                    SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAILY ||
                    SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
                {
                    InGameManager.instance.m_uiIngameCharInfo = (UI_InGameCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
                    InGameManager.instance.m_uiIngameCharInfo.Init(m_PlayerInfo[playerIdx].playerCharBase);
                }

                // The CharacterController's center is raised to twice the character radius, so a
                // radius of 0.5 puts the center at y 1.0.
                CharacterController charController = m_PlayerInfo[playerIdx].playerCharBase.gameObject.AddComponent<CharacterController>();
                if (charController != null)
                {
                    charController.center = new Vector3(0.0f, m_PlayerInfo[playerIdx].playerCharBase.GetRadius() * 2.0f, 0.0f);
                }
            }

            // The warp effect ID comes from the class record for the player's jobType.
            uint warpEffectIndex = m_PlayerDataInfo[(int)m_PlayerInfo[playerIdx].jobType].warpEffectIndex;
            m_PlayerInfo[playerIdx].WarpEffResInfo = SkillDataManager.instance.GetEffectResInfoByEffID((int)warpEffectIndex);
        }
        else
        {
            m_PlayerInfo[playerIdx].playerCharBase.m_IngameObjectID = playerIdx;
            // RaidManager's party list must have an entry at the same index as this slot.
            m_PlayerInfo[playerIdx].playerCharBase.m_CharAi.m_OnlineUser = RaidManager.instance.m_PartyMemberList[playerIdx].bAI;
        }

        // In PvP every player gets a name label, the local one included; the GetComponent check
        // keeps repeat calls from adding a second label.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
        {
            UI_PlayerName pName = m_PlayerInfo[playerIdx].playerObj.GetComponent<UI_PlayerName>();
            if (pName == null)
            {
                pName = m_PlayerInfo[playerIdx].playerObj.AddComponent<UI_PlayerName>();
                pName.Init(playerIdx);
            }
        }

        // In raids only the other players get a label, chosen by comparing names with slot 0.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID && !m_PlayerInfo[playerIdx].strName.Equals(instance.playerInfoList[MYPLAYER_INDEX].strName))
        {
            UI_PlayerName pName = m_PlayerInfo[playerIdx].playerObj.GetComponent<UI_PlayerName>();
            if (pName == null)
            {
                pName = m_PlayerInfo[playerIdx].playerObj.AddComponent<UI_PlayerName>();
                pName.Init(playerIdx);
            }
        }
    }

    /// <summary>
    /// Wires one slot's AI, IDs, team and transform from hero spawner entry objID, which must exist
    /// in SpawnDataManager's list. CreateHero must already have set playerObj and playerCharBase.
    /// </summary>
    public void SetCharOption(int playerIdx, int objID)
    {
        // The AI is fetched from the object and initialized with the character's AI-end callback
        // before anything else uses it.
        m_PlayerInfo[playerIdx].playerCharBase.m_CharAi = m_PlayerInfo[playerIdx].playerObj.GetComponent<AutoAI>();
        m_PlayerInfo[playerIdx].playerCharBase.m_CharAi.Init(eAIType.ePC, m_PlayerInfo[playerIdx].playerCharBase.OnAiEventEnd);
        m_PlayerInfo[playerIdx].playerCharBase.m_CharAi.nUniqueID = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_nHeroSpawnerID;
        m_PlayerInfo[playerIdx].playerCharBase.charUniqID = playerIdx;
        m_PlayerInfo[playerIdx].playerCharBase.m_IngameObjectID = objID;
        // Team equals the slot index, so each slot forms its own team.
        m_PlayerInfo[playerIdx].playerCharBase.SetTeam(playerIdx);
        ((AutoAI)m_PlayerInfo[playerIdx].playerCharBase.m_CharAi).SetCharacter_Auto(m_PlayerInfo[playerIdx]);

        m_PlayerInfo[playerIdx].playerObj.transform.localPosition = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_v3Position;
        m_PlayerInfo[playerIdx].playerObj.transform.localEulerAngles = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_v3EulerAngles;
        // The object is activated after its position and rotation are set and before its scale is
        // set.
        m_PlayerInfo[playerIdx].playerObj.SetActive(true);
        m_PlayerInfo[playerIdx].playerObj.transform.localScale = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_v3LocalScale;

        m_PlayerInfo[playerIdx].playerCharBase.SetCharEffectBone(m_PlayerInfo[playerIdx].playerObj.transform);

        if (playerIdx == MYPLAYER_INDEX)
        {
            // Stance types start at 1, so type 1 reads stance index 0.
            int nIndex = (int)UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType - 1;
            PlayerStanceInfo kStanceInfo = GetPlayerStanceInfo(m_PlayerInfo[playerIdx].playerCharBase, nIndex);
        }

        m_PlayerInfo[playerIdx].playerCharBase.SetCharType(m_PlayerInfo[playerIdx].jobType);

        // The steps below run only in the in-game flow.
        if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
        {   
            // 파티섬멸전, 인게임에서 착용중인 장비 셋업 정보를 넘겨주는 부분
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
            {
                // In chapter mode the inventory UI receives set-item data built from the current
                // player's equipped items.
                PlayerInfo curPlayerInfo = UI_Menu.GetCurrPlayerInfo();
                InGameManager.instance.m_uiInven.LeaderEquipItemSetIndexs = InventoryManager.instance.GetSetItemIndexs(curPlayerInfo.curEquipItems);
                InGameManager.instance.m_uiInven.LeaderSetItems = InventoryManager.instance.GetSetItemDatas(curPlayerInfo.curEquipItems);
            }

            m_PlayerInfo[playerIdx].playerCharBase.InitAttackInfos();
            if (m_PlayerInfo[playerIdx].jobType == eCharacter.eWizard)
            {
                // FindGameObjectsWithTag searches the whole scene for active objects with these
                // tags, so the arrays hold every tagged hand object found, not only this player's.
                m_PlayerInfo[playerIdx].m_MWeapons = GameObject.FindGameObjectsWithTag("HAND_RIGHT");
                m_PlayerInfo[playerIdx].m_Weapons = GameObject.FindGameObjectsWithTag("HAND_LEFT");
            }
              
        }
    }

    /// <summary>
    /// Exposes the same list as m_PlayerInfo; the setter replaces the list object itself.
    /// </summary>
    public List<PlayerInfo> playerInfoList
    {
        set
        {
            m_PlayerInfo = value;
        }

        get
        {
            return m_PlayerInfo;
        }
    }

    /// <summary>
    /// Converts one server potion entry; the integer fields are narrowed by casts.
    /// </summary>
    public PotionData GetPotionData(blame_messages.PotionInfo potionInfo)
    {
        PotionData newPotionData = new PotionData();

        newPotionData.PotionCode = (uint)potionInfo.code;
        newPotionData.PotionCount = (uint)potionInfo.count;
        newPotionData.StartTime = potionInfo.start_time;
        newPotionData.ElapsedTime = (int)potionInfo.elapsed_time;

        return newPotionData;
    }

    public PotionData GetPotionData(int potionCode, uint count)
    {
        // The constructor receives the code minus one while PotionCode keeps the original, so code
        // 4 passes 3 and stores 4. AddPotion and SetTotalPotion pass the code unchanged.
        PotionData newPotionData = new PotionData(potionCode-1);

        newPotionData.PotionCode = (uint)potionCode;
        newPotionData.PotionCount = count;
        newPotionData.StartTime = 0;

        return newPotionData;
    }

    private ShopData GetMyShopData(blame_messages.MyShopInfo myShopInfo)
    {
        ShopData newShopData = new ShopData();

        newShopData.Index = (uint)myShopInfo.code;
        newShopData.Level = (uint)myShopInfo.level;
        newShopData.StartTime = myShopInfo.start_time;

        // Shop codes with stat data take the stat type of their first stat entry; all others get
        // NONE.
        if (CDataManager.ShopDataStatDic.ContainsKey((uint)myShopInfo.code))
        {
            newShopData.StatType = CDataManager.ShopDataStatDic[(uint)myShopInfo.code][0].StatType; // 처음에는 0번째
        }
        else
        {
            newShopData.StatType = ShopData.eSTAT_TYPE.NONE; // 확률, 공격력 증가 상품에서만 쓴다.
        }

        return newShopData;
    }

    /// <summary>
    /// Merges a server potion list into the local player's dictionary: a known code adds its count,
    /// and a new code gets its own entry. Two entries with the same code in one list therefore add
    /// up, so counts 3 and 2 give 5 more. SetTotalPotion, by contrast, replaces a count.
    /// </summary>
    public void SetMyPotion(List<blame_messages.PotionInfo> myPotion)
    {
        if(m_PlayerInfo[MYPLAYER_INDEX].myPotionDic == null)
        {
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic = new Dictionary<int, PotionData>();
        }

        for (int i = 0; i < myPotion.Count; ++i)
        {
            if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.ContainsKey((int)myPotion[i].code))
            {
                m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[(int)myPotion[i].code].PotionCount += (uint)myPotion[i].count;
                continue;
            }

            PotionData newPotionData = GetPotionData(myPotion[i]);
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.Add((int)myPotion[i].code, newPotionData);
        }
    }

    /// <summary>
    /// Adds or updates the shop entries of one slot, skipping any entry whose code is 103. For a
    /// code already present only Level changes, and StartTime and StatType keep their first values.
    /// </summary>
    public void SetMyShop(List<blame_messages.MyShopInfo> myShop, int playerIndex = MYPLAYER_INDEX)
    {
        if(m_PlayerInfo[playerIndex].myShopPurchaseDic == null)
        {
            m_PlayerInfo[playerIndex].myShopPurchaseDic = new Dictionary<int, ShopData>();
        }

        for (int i = 0; i < myShop.Count; ++i)
        {
            if(myShop[i].code == 103)
            {
                continue;
            }

            if (m_PlayerInfo[playerIndex].myShopPurchaseDic.ContainsKey((int)myShop[i].code))
            {
                m_PlayerInfo[playerIndex].myShopPurchaseDic[(int)myShop[i].code].Level = (uint)myShop[i].level;
                continue;
            }

            ShopData newShopData = GetMyShopData(myShop[i]);
            m_PlayerInfo[playerIndex].myShopPurchaseDic.Add((int)myShop[i].code, newShopData);
        }
    }

    /// <summary>
    /// Writes pet data into existing entries of NpcManager's summon list at cont_index modulo 1000,
    /// so 2007 updates entry 7. The list is only created here when it is null and is never filled,
    /// so every index must already exist or the indexer throws.
    /// </summary>
    public void SetMyPets(List<blame_messages.PetInfo> mypet)
    {
        if (NpcManager.instance.m_PlayerSummonList == null)
        {
            NpcManager.instance.m_PlayerSummonList = new List<SummonData>();
        }

        for (int i = 0; i < mypet.Count; ++i)
        {
            int nContentIndex = (int)mypet[i].cont_index % 1000;

            NpcManager.instance.m_PlayerSummonList[nContentIndex].Grade = (int)mypet[i].grade;
            // A level of 0 from the server is stored as 1.
            if (mypet[i].exp_level == 0)
                NpcManager.instance.m_PlayerSummonList[nContentIndex].ExpLevel = 1;
            else
                NpcManager.instance.m_PlayerSummonList[nContentIndex].ExpLevel = (int)mypet[i].exp_level;

            NpcManager.instance.m_PlayerSummonList[nContentIndex].EnchantLevel = (int)mypet[i].enchant_level;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].Exp = (int)mypet[i].exp;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].Equip = mypet[i].is_equip;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].EquipIdx = (int)mypet[i].equip_index;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].Acquire = mypet[i].acquire;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].isAcquire = mypet[i].is_acquire;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].nCount = (int)mypet[i].count;
            NpcManager.instance.m_PlayerSummonList[nContentIndex].nContentIndex = (int)mypet[i].cont_index % 1000;
        }
    }

    public void SetMyShopPurchasedTime(List<blame_messages.ShopPurchasedInfo> myPShop)
    {
        PlayerInfo myInfo = m_PlayerInfo[MYPLAYER_INDEX];
        if (myInfo.purchasedShopInfoDic == null)
        {
            myInfo.purchasedShopInfoDic = new Dictionary<int, long>();
        }

        for (int i = 0; i < myPShop.Count; ++i)
        {
            // Each entry goes through the single-entry overload below, so a later entry for the
            // same code overwrites an earlier one.
            SetMyShopPurchasedTime((int)myPShop[i].shop_code, myPShop[i].purchased_time);
        }
    }	

    // 서버 수정으로 비활성화
    public void SetMyShopFlatRate(List<blame_messages.ShopPurchasedInfo> a_kFlatrateInfo)
    {
    }

    /// <summary>
    /// The long total is narrowed to int.
    /// </summary>
    public void SetMyTotalSkillPoint(long SkillTotalPoint)
    {
        m_PlayerInfo[MYPLAYER_INDEX].MyTotalSkillPoint = (int)SkillTotalPoint;
    }

	// 상품 구매 및 서버 상품 구매 후 스킬포인트를 더한다.
	public void SetMySkillPoint(long purchasedSkillPoint)
	{
		// Stores the purchase amount, adds it to the current points and then subtracts the four
		// tier values of every learned skill. With 10 points, a purchase of 5 and two skills
		// totaling 3 and 4, the result is 10 + 5 - 3 - 4 = 8. The subtraction runs against the
		// current value on every call.
		UserManager.instance.PurchaseSkillPoint = purchasedSkillPoint;
		m_PlayerInfo[MYPLAYER_INDEX].MySkillPoint += (int)UserManager.instance.PurchaseSkillPoint;

		foreach (var item in SkillDataManager.instance.MySkills)
		{
			m_PlayerInfo[MYPLAYER_INDEX].MySkillPoint -= (int)(item.Value.first + item.Value.second + item.Value.third + item.Value.fourth);
		}
	}

	// 구매한 상품에 대한 시간 정보를 받아 딕셔너리에 추가한다.
	public void SetMyShopPurchasedTime(int _code, long _purchase_time)
	{
		PlayerInfo myInfo = m_PlayerInfo[MYPLAYER_INDEX];
		if (myInfo.purchasedShopInfoDic == null)
		{
			myInfo.purchasedShopInfoDic = new Dictionary<int, long>();
		}

		// An existing code is overwritten rather than added again, so the latest time wins.
		if (myInfo.purchasedShopInfoDic.ContainsKey(_code) == true)
		{
			myInfo.purchasedShopInfoDic[_code] = _purchase_time;
		}
		else
		{
			myInfo.purchasedShopInfoDic.Add(_code, _purchase_time);
		}
	}

	//내 포션 사용하기
	public void UseMyPotion(int potionCode)
	{
		// Applies a potion's effect by its kind. potionCode must be in the local player's
		// dictionary, or the lookup throws; the potion count is not changed here.
		FixedPriceManager fixedpriceMgr = FixedPriceManager.Instance;

		bool exist = false;
		switch (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[potionCode].PotionKind)
		{
			// Heal potions go straight to the damage calculation data.
			case PotionData.ePOTION_KIND.HEAL:
				m_PlayerInfo[MYPLAYER_INDEX].playerCharBase.damageCalculationData.SetMyPotion(MYPLAYER_INDEX, potionCode);
				break;
			case PotionData.ePOTION_KIND.ATTACK:
				// Attack and speed potions do nothing when the matching fixed-price item is
				// already active.
				exist = fixedpriceMgr.SearchFixedPrice(ShopData.eNITEM_TYPE.FIXED_PRICE_ATTACKUP);
				if (exist == true)
				{
					// 이미 아이템이 있으면 소모 아이템 사용하지 않는다. 
					return;
				}
				m_PlayerInfo[MYPLAYER_INDEX].playerCharBase.damageCalculationData.SetMyPotion(MYPLAYER_INDEX, potionCode);
				break;
			case PotionData.ePOTION_KIND.GAME_SPEED:
				exist = fixedpriceMgr.SearchFixedPrice(ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP);
				if (exist == true)
				{
					// 이미 아이템이 있으면 소모 아이템 사용하지 않는다. 
					return;
				}
                // The speed change applies only when no slow-time effect is active and either no
                // boss cutscene exists, or one exists that is not playing while no Talk UI is
                // open.
                if (InGameManager.instance.m_SlowTimeScale_Flag == false && EventTriggerManager.instance.Cutscene_Boss == null)       // 보스 컷씬 중일 때는 Time Scale이 1이므로, Multiply(Additive) 되어도 의미없다.
                {
                    // The ratio is a percent, so 150 sets timeScale to 1.5.
                    Time.timeScale = (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[potionCode].PotionEffectRatio / 100.0f);
                }
                else if (EventTriggerManager.instance.Cutscene_Boss != null && EventTriggerManager.instance.Cutscene_Boss.State != Cutscene.CutsceneState.Playing
                    && InGameManager.instance.m_SlowTimeScale_Flag == false && SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Talk) == null)
                {
                    // 보스 컷씬이 끝나자마자 바로 Time Scale 바뀌면 보스가 나타나기 전에 자기가 혼자 움직이니 이를 방지하기 위해
                    // 컷씬이 끝났을 때 Talk 팝업이 생성되기 전으로 한정하여 확인 후, 사용했던 소모 아이템의 Effect를 적용한다.
                    Time.timeScale = (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[potionCode].PotionEffectRatio / 100.0f);
                }
                break;
		}
    }    

	/// <summary>
	/// Applies one purchased shop entry by stat type, and shopCode must be in the slot's purchase
	/// dictionary. Flat stat types go to the damage calculation data. Gold and coin rates are set
	/// only when the level is above 0, so a level 0 entry leaves the current rate unchanged, and
	/// other stat types do nothing.
	/// </summary>
	public void SetAdd_ShopStatValue(int shopCode, int playerIndex)
	{
		switch (m_PlayerInfo[playerIndex].myShopPurchaseDic[shopCode].StatType)
		{
			case ShopData.eSTAT_TYPE.ATTACK_VALUE:
			case ShopData.eSTAT_TYPE.DEFENSE_VALUE:
			case ShopData.eSTAT_TYPE.HP_VALUE:
				m_PlayerInfo[playerIndex].playerCharBase.damageCalculationData.SetShopStatAdd(shopCode, playerIndex);
				break;
			case ShopData.eSTAT_TYPE.RATE_GAINGOLD:
				if (m_PlayerInfo[playerIndex].myShopPurchaseDic[shopCode].Level > 0)
					m_PlayerInfo[playerIndex].gainRate_gold = SpellBookLvUpFactorData.GetGoldBonus(m_PlayerInfo[playerIndex].myShopPurchaseDic[shopCode].Level, false);
				break;
			case ShopData.eSTAT_TYPE.RATE_GAINCOIN:
				if (m_PlayerInfo[playerIndex].myShopPurchaseDic[shopCode].Level > 0)
					m_PlayerInfo[playerIndex].gainRate_coin = SpellBookLvUpFactorData.GetMedalBonus(m_PlayerInfo[playerIndex].myShopPurchaseDic[shopCode].Level, false);
				break;
		}
	}

    /// <summary>
    /// 포션 아이템을 인벤토리에 추가
    /// </summary>
    public void AddPotion(int code, uint count)
    {
        // Adds count to an existing potion or creates a new one, so repeated calls accumulate.
        // myPotionDic must exist, and the auto-potion UI is notified of the code when it is
        // present.
        PotionData potionData;

        if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.ContainsKey(code))
        {	// 추가되는 포션이 이미 매핑되어 있는 경우 개수만 추가해줍니다.
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[code].PotionCount += count;
        }
        else
        {
            potionData = new PotionData(code);
            potionData.PotionCount = count;
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.Add(code, potionData);
        }

        InGameManager mgr = InGameManager.instance;
        UI_PotionButtons potionButtons = mgr.m_uiPotionButtons;
        if (potionButtons != null)
        {
            potionButtons.AutoPotionActive(code);
        }
    }

	/// <summary>
	/// 포션 아이템을 세팅한다. (서버에서 매번 추가하지 않고 총량을 준다.)
	/// </summary>
	public void SetTotalPotion(int code, uint count)
	{
		// Replaces the count, so receiving 5 twice leaves 5, where AddPotion would give 10.
		if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.ContainsKey(code))
		{	// 추가되는 포션이 이미 매핑되어 있는 경우 개수만 갱신해줍니다.
			m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[code].PotionCount = count;
		}
		else
		{
			PotionData potionData = new PotionData(code);
			potionData.PotionCount = count;
			m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.Add(code, potionData);
		}
	}

	/// <summary>
	/// Pvp 결과 message를 가지고, PlayerPvpInfo를 만들어주는 Mathod.
	/// </summary>
	/// <param name="streak">연승 정보</param>
	/// <param name="stackPoint">누적 포인트 정보</param>
	/// <returns>Pvp 결과 message를 가지고 만들어진 PlayerPvpInfo</returns>
	public PlayerPvpInfo MakePvpInfo(long streak, long stackPoint, long winCount, long loseCount)
	{
		// The long values are narrowed to int by plain casts.
		PlayerPvpInfo newInfo = new PlayerPvpInfo();

		// 연승 정보 및 누적 포인트 정보를 셋팅해준다.
		newInfo.streakWinCount = (int)streak;
		newInfo.stackedPoint = (int)stackPoint;
		newInfo.winCount = (int)winCount;
		newInfo.loseCount = (int)loseCount;

		return newInfo;
	}

    public void SetPvpPlayersAI()
    {
        // Starts at slot 0, so the local player's AI is reset too; every playerObj must carry an
        // AI component that is an AutoAI.
        for (int i = MYPLAYER_INDEX; i < m_PlayerInfo.Count; ++i)
        {
            AI playerAI = m_PlayerInfo[i].playerObj.GetComponent<AI>();
            ((AutoAI)playerAI).SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
        }
    }

    /// <summary>
    /// Sets the local player's PvP attack power to the character's total attack plus the total
    /// attack of each summon in active slot group 1. myShopPurchaseDic must hold key 101, or the
    /// lookup in this method throws.
    /// </summary>
    public void SetPlayerAttackPower()
    {
        PlayerInfo kPlayerInfo = m_PlayerInfo[MYPLAYER_INDEX];
        FactorListInfo fInfo = GetFactorInfo(kPlayerInfo, (int)kPlayerInfo.level);
        float fLV_ATTACK = fInfo.m_nLV_ATTACK;
        float fIdem_Attack = kPlayerInfo.m_ItemStatus.attack;
        float fSpell_Attack = SpellBookLvUpFactorData.GetAttackRatio(kPlayerInfo.myShopPurchaseDic[101].Level, false);

        double fTotalCharAttack = DamageManager.instance.GetTotalAttackValue(kPlayerInfo.playerCharBase);
        double fTotalSummonAttack = 0;

        List<SummonSlotData> slotList = new List<SummonSlotData>();
        // On a missing group TryGetValue sets slotList to null, so group 1 must exist before the
        // loop reads Count.
        kPlayerInfo.m_SummonSlotGroup.TryGetValue(1, out slotList); // 활성화 그룹 정보 가져오기
        

        NpcInfo.NpcProp kprop = null;
		CharacterBase Hero = null;
        for (int i = 0; i < slotList.Count; ++i)
        {
            // A slot index below 0 marks an empty slot, which is skipped.
            if (slotList[i].m_SlotSummonIndex >= 0)
            {
                // The summon's prop supplies the object index used to find its character in
                // m_PlayerSummonObjs.
                kprop = NpcManager.instance.m_PlayerSummonProp[slotList[i].m_SlotSummonIndex];
                Hero = NpcManager.instance.m_PlayerSummonObjs[kprop.Summon_EquipObjIndex];
                fTotalSummonAttack += DamageManager.instance.GetTotalAttackValue(Hero);
            }
        }

        kPlayerInfo.m_PvpAttackPower = fTotalCharAttack + fTotalSummonAttack;
    }

	// Use this for initialization
	public override void Initialize()
	{
		// Loads the four data tables first, because every loader below reads them. It then
		// allocates the collections and builds a class record and a stance pair for each character
		// table row; m_LvIndexDic is created later, by CreateExcelData.
		CExcelData_CHARACTER_DATA.instance.Create();
		CExcelData_CHARACTER_DATA.instance.MEMORYTEXT_Create();
		CExcelData_LEVELUP_DATA.instance.Create();
		CExcelData_LEVELUP_DATA.instance.MEMORYTEXT_Create();
		CExcelData_CHARACTER_FACTOR_DATA.instance.Create();
		CExcelData_CHARACTER_FACTOR_DATA.instance.MEMORYTEXT_Create();
		CExcelData_STANCE_DATA.instance.Create();
		CExcelData_STANCE_DATA.instance.MEMORYTEXT_Create();

		m_PlayerInfo = new List<PlayerInfo>();	
		m_playerLevelupData = new Dictionary<int, PlayerLevelUpData>();
		m_PlayerDataInfo = new Dictionary<int, PlayerDataInfo>();
		m_playerFactorData = new Dictionary<int, PlayerFactorDataInfo>();
		m_PlayerStanceData = new Dictionary<int, List<PlayerStanceInfo>>();

		for (int i = 0; i < CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_nRecordCount; ++i)
		{
			LoadClassDataInfo(i);
		}

		// SetCheckAuto indexes this array by the game mode's integer value, so that value must
		// stay below the array's length.
		m_bCheckAutoInMpde = new bool[13];

		for (int i = 0; i < 13; ++i)
		{
			m_bCheckAutoInMpde[i] = false;
		}
		// Creates the shared party-ability object that CreateHero later reads through
		// GetPartyMemberAbilities.
		InitPartyMemberAbilities();
	}

	/// <summary>
	/// Order matters: CreateExcelData fills m_LvIndexDic, which LoadPlayerLevelUpData reads. This
	/// must run before LoadPlayerInfo, whose stat calculation reads both the level-up and the
	/// factor tables.
	/// </summary>
	public void InitPlayerInfoData(int classID)
	{
		m_MyClassGrpID = classID;
		CreateExcelData(classID);
		LoadPlayerLevelUpData();
		LoadPlayerFactorData(classID);
	}

	public override void Process()
	{
	}

	public PlayerInfo GetMyPlayerInfo()
	{
		return m_PlayerInfo[MYPLAYER_INDEX];
	}

	public PlayerInfo GetMyPlayerInfo( int playerIndex )
	{
		return m_PlayerInfo[playerIndex];
	}

	public void SetCheckAuto(bool bCheckAuto)
	{
		m_bCheckAutoInMpde[(int)SceneManager.instance.GetCurGameMode()] = bCheckAuto;
	}

	/// <summary>
	/// Releases the controller and the navigation through their own destroy calls and drops the
	/// other references before base cleanup; the player records are left as they are.
	/// </summary>
	public override void Destroy()
	{
		if (m_MyCharScrObj != null)
        {
			m_MyCharScrObj = null;
        }
		if (m_CharCtl != null)
        {
			m_CharCtl.DestroyCharController();
			m_CharCtl = null;
        }
		if (m_navigation != null)
        {
			m_navigation.DestroyNavigation();
			m_navigation = null;
        }
		if (m_inGameButtons != null)
        {
			m_inGameButtons = null;
        }

		base.Destroy();
	}

	/// <summary>
	/// Empties each record's skill cutscene dictionary and skips null ones; the dictionaries
	/// themselves stay on the records.
	/// </summary>
	public void DestroyCutScene()
	{
		if (m_PlayerInfo == null)
        {
			return;
        }

		for (int nIndex = 0; nIndex < m_PlayerInfo.Count; nIndex++)
		{
			if (m_PlayerInfo[nIndex].m_SkillCutSceneDic == null)
            {
				continue;
            }

			m_PlayerInfo[nIndex].m_SkillCutSceneDic.Clear();
		}
	}

	/// <summary>
	/// 플레이어의 귀속된 소환 요소를 조회한다.
	/// </summary>
	/// <param name="nPlayerIndex">PlayerManager에서 플레이어 인덱스</param>
	/// <returns>ISummonAbilities ref</returns>
	public ISummonAbilities GetCharacterSummonAbilities( int nPlayerIndex )
	{
		// Returns null when the slot has no character yet, for example before CreateHero has run.
		CharacterBase pCharacter = m_PlayerInfo[nPlayerIndex].playerCharBase;
		ISummonAbilities kSummonAbilities = null;

		if (pCharacter == null)
			return kSummonAbilities;

		kSummonAbilities = pCharacter.SummonAbilities;

		return kSummonAbilities;
	}

	public ISummonAbilities GetPlayerSummonAbilities()
	{
		return GetCharacterSummonAbilities(MYPLAYER_INDEX);
	}
	
	public ISummonAbilities GetEnemySummonAbilities()
	{	//여러명일 경우는 없으므로 PVP용은 하나만 반환하면 됩니다.
		return GetCharacterSummonAbilities(PVPPLAYER_INDEX);
	}

	public PartyMemberAbilities GetPartyMemberAbilities()
	{
		return GetPartyMemberAbilities(MYPLAYER_INDEX);
	}

	public PartyMemberAbilities GetPartyMemberAbilities(int nPlayerIndex)
	{
		// Any index returns the same shared instance, which is null until InitPartyMemberAbilities
		// has run.
		PartyMemberAbilities kPartyMemberAbilities = m_PartyMemberAbilities;

		return kPartyMemberAbilities;
	}

	#region 핫타임 이벤트

	/// <summary>
	/// Stores the message, and state 1 then applies its value and, during play, shows the hot-time
	/// popup and event UI. Any other state resets the value for that type to 0 and ends the
	/// hot-time UI.
	/// </summary>
	public void SetHotTime(blame_messages.HotTimeInfo message)
	{
		UserManager.instance.m_HotTimeInfo = message;

		if (UserManager.instance.m_HotTimeInfo.state == 1)
		{
			SetHotTimeValue(UserManager.instance.m_HotTimeInfo.type, UserManager.instance.m_HotTimeInfo.value);

			if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && UserManager.instance.m_HotTimeInfo.state == 1)
			{
				InGameManager.instance.m_uiHotTimePopup.SetHotTimeInfo();
				InGameManager.instance.m_uiHotTimePopup.SetActiveGameObject(true);
				InGameManager.instance.m_uiInGameHotTime.SetHotEvent();
			}
		}
		else
		{
			SetHotTimeValue(UserManager.instance.m_HotTimeInfo.type, 0);
			InGameManager.instance.m_uiInGameHotTime.Start_EndHotTime(false);
		}
	}

	/// <summary>
	/// 핫타임 타입별 증가량 설정
	/// </summary>
	private void SetHotTimeValue(blame_messages.HotTimeType type, double value)
	{
		// Only EXP and GOLD have fields, so other types are ignored; the EXP value is narrowed to
		// float.
		switch (type)
		{
			case blame_messages.HotTimeType.EXP:
				UserManager.instance.m_HotTime_AddExp_Value = (float)value;
				break;
			case blame_messages.HotTimeType.GOLD:
				UserManager.instance.m_HotTime_AddGold_Value = value;
				break;
		}
	}

	#endregion
	
	/// <summary>
	/// Rebirth level and experience change only when the message marks them as present, while the
	/// floor is always taken. The caps are then recomputed from the possibly new rebirth level.
	/// </summary>
	public void SetPlayerRebirthInfo(blame_messages.RebirthRewardRepl message )
	{
		// 스타트에 있는 Player_Info...널러블이 None이면 쓰레기 값이 들어가므로..
		// RebirthRepl이 살아있으면 레벨은 1, exp는 0이라는 전제..
		if ( message.rebirth_levelSpecified == true )
			m_PlayerInfo[MYPLAYER_INDEX].m_RebirthLevel = message.rebirth_level;
		if (message.rebirth_expSpecified == true)
			m_PlayerInfo[MYPLAYER_INDEX].m_RebirthExp = message.rebirth_exp;
		m_PlayerInfo[MYPLAYER_INDEX].m_lRebirthFloor = message.rebirth_floor;

		SetMaxLevel();
		SetMaxLevelByRebirthLevel();


        // Attribute effects are refreshed only when the message marks a rebirth level-up.
        if (message.rebirth_levelupSpecified == true && message.rebirth_levelup == true)
        {
            m_PlayerInfo[MYPLAYER_INDEX].UpdateAttributeAffect();
        }
    }

	public void SetMaxLevelByRebirthLevel()
	{
		// The rebirth level is used directly as the row index into the rebirth table, so level 2
		// reads row 2.
		int rebirthIndex = (int)m_PlayerInfo[MYPLAYER_INDEX].m_RebirthLevel;
		m_PlayerInfo[MYPLAYER_INDEX].m_StatMaxLv_Base = CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_StatMaxLv_Base;
		m_PlayerInfo[MYPLAYER_INDEX].m_StatMaxLv_Gold = CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_StatMaxLv_Gold;
		m_PlayerInfo[MYPLAYER_INDEX].m_StatMaxLv_Coin = CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_StatMaxLv_Coin;
	}

	public void SetMaxLevel()
	{
		int rebirthIndex = (int)m_PlayerInfo[MYPLAYER_INDEX].m_RebirthLevel;
		// The character max level is the row's base cap plus its stacked cap, so a row with 50 and
		// 10 gives 60. The summon max level on NpcManager is set the same way.
		m_PlayerInfo[MYPLAYER_INDEX].m_MaxLevel = CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_MaxLv_Char + CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_StackMaxLv_Char;
		
		NpcManager.instance.SUMMON_MAX_EXP_LV = CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_MaxLv_Summon + CDataManager.m_LevelUpRebornDataList[rebirthIndex].m_StackMaxLv_Summon;
	}

	private enum eStatus : byte
	{
		ePrepare = 0,
		eLoadCharacterInfo = 1,
		eCreateHero = 2,
		eReady = 3,
	}
}
