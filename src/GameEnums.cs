/// <summary>
/// Declares the game's shared enumerations and one extension block, so the code is only named
/// numbers that other systems pass around and compare by value. Several enums give one number more
/// than one name, and some leave gaps or start away from zero. Enums with matching member names
/// often use different numbers, so casting one into another changes meaning. Backing types are
/// either byte or int, which bounds what each can hold. The eAffectCodeParty block adds two
/// read-only properties to eAffectCode that mark the bounds of the party-effect codes.
/// </summary>
public enum TARGET_STATE : int
{
	eTARGET_NONE = 0,
	eTARGET_SEARCH = 1,
	eTARGET_ALERT = 2,
	eTARGET_ORDER = 3,
	eTARGET_FIND = 4,
	eTARGET_TRACE = 5,
	eTARGET_ATTACK_STAND = 6,
	eTARGET_ATTACK_START = 7,
	eTARGET_ATTACK = 8,
	eTARGET_ATTACK_NONE = 9,
	eTARGET_Die = 10,
	/// <summary>
	/// eTARGET_END is 11, one past eTARGET_Die, so a loop from 0 while less than eTARGET_END would
	/// visit every named state once.
	/// </summary>
	eTARGET_END = 11,
}

public enum TIME_TRIGER_TARGET_STATE : int
{
	eTIME_TARGET_NONE = 0,
	eTIME_TARGET_START = 1,
	eTIME_TARGET_STAND = 2,
}

public enum TTDT_END_CONDITION : int
{
	eTTDT_ENDCONDITION_NONE = 0,
	eTTDT_ENDCONDITION_TIME = 1,
	eTTDT_ENDCONDITION_HP = 2,
	eTTDT_ENDCONDITION_SUMMON_NPC = 3,
	eTTDT_ENDCONDITION_MAP_OBJECT = 4,
	eTTDT_ENDCONDITION_BUFF = 5,
	eTTDT_ENDCONDITION_DEBUFF = 6,
}

public enum TTDT_EVENT_TYPE : int
{
	eTTDT_ENDEVENT_TYPE_TURN = 0,
}

/// <summary>
/// Numbers here differ from eCharacter for the same names: eAIType.eNPC is 2 but eCharacter.eNPC is
/// 4, so casting eAIType.eNPC through its number into eCharacter yields eWizard.
/// </summary>
public enum eAIType : int
{
	eNONE = 0,
	ePC = 1,
	eNPC = 2,
	eHERONPC = 3,
}

public enum eATTACKCOMBO_TREE : byte
{
	START = 0,
	DASH = 1,
	MAX_DASH = 2,
	NORMAL = 3,
	GOOD = 4,
	GREAT = 5,
	PERFECT = 6,
	/// <summary>
	/// NONE is 7, the last value, so default(eATTACKCOMBO_TREE) is START rather than NONE.
	/// </summary>
	NONE = 7,
}

public enum eATTACK_TYPE : byte
{
	eNONE = 0,
	eATTACK_NORMAL = 1,
	eATTACK_SKILL = 2,
}

public enum eATTEND_STATE : int
{
	NONE = 0,
	NOT_YET = 1,
	DONE = 2,
	/// <summary>
	/// ATTEND_NONE and NONE are both 0, so they compare equal, and ToString on 0 may print either
	/// name.
	/// </summary>
	ATTEND_NONE = NONE,
}

public enum eActionTargetType : byte
{
	eNONE = 0,
	eNOWTARGET = 1,
	eSKILLRULE = 2,
	eAGGRO = 3,
	eMYSELF = 4,
	eNPCCODE = 5,
	eFIXEDCHARACTER = 6,
	eRANDOM = 7,
	/// <summary>
	/// 8 has no name here; a byte 8 cast to this enum still converts but matches no member, and
	/// Enum.IsDefined returns false for it.
	/// </summary>
	ePOSITION = 9,
	eDIRECTION = 10,
	eNEARHOSTILE = 11,
	eFARHOSTILE = 12,
	eALLFRIENDLY = 13,
	eALLHOSTILE = 14,
	eENEMYPLAYERPARTY = 15,
}

public enum eAffectCode : byte
{
	eNONE = 0,
	ePHYSICAL_ATTACK_UP_RATIO = 1,
	ePHYSICAL_ATTACK_UP_ADD = 2,
	ePHYSICAL_DEFENSE_UP_RATIO = 3,
	ePHYSICAL_DEFENSE_UP_ADD = 4,
	eITEM_CRITICAL_RATE = 5,
	eITEM_CRITICAL_POWER = 6,
	eCRITICAL_RATE_RATIO = 7,
	eCRITICAL_RATE_ADD = 8,
	eCRITICAL_POWER_RATIO = 9,
	eCRITICAL_POWER_ADD = 10,
	eITEM_ACCURACY = 11,
	eACCURACY_RATIO = 12,
	eACCURACY_ADD = 13,
	eITEM_DODGE = 14,
	eDODGE_RATIO = 15,
	eDODGE_ADD = 16,
	eMAX_HP_RATIO = 17,
	eMAX_HP_ADD = 18,
	ePHYSICAL_DAMAGE_RATIO = 19,
	ePHYSICAL_DAMAGE_ADD = 20,
	eITEM_DEBUFF_RESIST = 21,
	eDEBUFF_RESIST_RATIO = 22,
	eDEBUFF_RESIST_ADD = 23,
	eSTUNNED_N = 24,
	eSLEEP_N = 25,
	eROOTED_N = 26,
	ePANIC_N = 27,
	eDOT_DAMAGE_N = 28,
	eAIRBORNE_N = 29,
	eDOWN_N = 30,
	eKNOCK_BACK_N = 31,
	ePULLING_N = 32,
	eSLOW_N = 33,
	eFROZEN_N = 34,
	eCOVERING_SHIELD_N = 35,
	eTELEPORT_N = 36,
	eSPECIAL_GUAGE_RATIO = 37,
	eSPECIAL_GUAGE_ADD = 38,
	eSPECIAL_GUAGE_RECHARGE_RATIO = 39,
	eSPECIAL_GUAGE_RECHARGE_ADD = 40,
	eATTACK_SPEED_UP_RATIO = 41,
	eATTACK_SPEED_DOWN_RATIO = 42,
	eMOVE_SPEED_UP_RATIO = 43,
	eMOVE_SPEED_DOWN_RATIO = 44,
	eHP_DRAIN_RATIO = 45,
	eHP_RECOVERY_RATIO = 46,
	eHP_RECOVERY_ADD = 47,
	ePVP_ATT_RATIO = 48,
	ePVP_DEF_RATIO = 49,
	eMAX_CHARGING_RATIO = 50,
	eMAX_CHARGING_ADD = 51,
	eCOOL_TIME_RATIO = 52,
	eAREA_SIZE_RATIO = 53,
	eBUFF_TIME_RATIO = 54,
	eGET_GOLD_RATIO = 55,
	eGET_EXP_RATIO = 56,
	eSKILL_DISTANCE_RATIO = 57,
	eABSOLUTE_DAMAGE_ADD = 58,
	eABSOLUTE_DAMAGE_CUT = 59,
	eWEAPON_VALUE_ADD = 60,
	eCLOTHE_VALUE_ADD = 61,
	eRESURRECTION = 62,
	eSUMMON_NPC = 63,
	eREDUCTION_DAMAGE_RATIO = 64,
	eDOT_DAMAGE_RATIO = 65,
	eBUFF_POWER_UP_RATIO = 66,
	eLINK_SKILL_RATE_ADD = 67,
	eGROGGY_N = 68,
	eTAUNT_N = 69,
	ePHYSICAL_ATTACK_DOWN_RATIO = 70,
	ePHYSICAL_DEFENSE_DOWN_RATIO = 71,
	eRESURRECTION_N = 72,
	eSUMMON_NPC_N = 73,
	eKNOCKBACK_INT = 74,
	eKNOCKBACK_INT_2 = 75,
	ePUSHING = 76,
	eSCREW = 77,
	eFULL_AGGRO = 78,
	eHP_ALL = 79,
	eSELL_ITEM_GOLD_RATIO = 80,
	eCHAR_CRITICAL_RATE_RATIO = 81,
	eCHAR_CRITICAL_POWER_RATIO = 82,
	eCHAR_PHYSICAL_ATTACK_UP_RATIO = 83,
	eCHAR_PHYSICAL_DEFENSE_UP_RATIO = 84,
	eSUMMON_RESURRECTION = 85,
	eSILENCE_N = 86,
	REBIRTH_REWARD_GOLD_RATIO = 87,
	GOLD_GAIN_RATIO = 88,
	ITEM_UPGRADEPRICE_REDUCE = 89,
	ATTACK_UP_ALL_RATIO = 90,
	DEFENSE_UP_ALL_RATIO = 91,
	MAX_HP_ALL_RATIO = 92,
	ATTACK_SPEED_UP_ALL_RATIO = 93,
	MOVE_SPEED_UP_ALL_RATIO = 94,
	COIN_GAIN_RATIO = 95,
	MONSTOR_LV_REDUCE = 96,
	JUMPFLOOR_MAXRATIO_ADD = 97,
	eATTACKED = 98,
	eSTANDUP = 99,
	eGUARDBREAK = 100,
	eMAX_HP_RATOP = 101,
	/// <summary>
	/// eMAX is 102, one past eMAX_HP_RATOP; the byte backing lets codes go up to 255.
	/// </summary>
	eMAX = 102,
	/// <summary>
	/// These names reuse earlier numbers: eDEAD_1 is 72, ATTACK_RATIO_UP is 1, DEFENSE_RATIO_UP is
	/// 3, and both RUNSPEED_RATIO_UP and eMOVE_SPD_VARIABLE_PER are 43. None adds a new code, and a
	/// switch cannot label an alias and its original as separate cases.
	/// </summary>
	eDEAD_1 = eRESURRECTION_N, ATTACK_RATIO_UP = ePHYSICAL_ATTACK_UP_RATIO, DEFENSE_RATIO_UP = ePHYSICAL_DEFENSE_UP_RATIO, RUNSPEED_RATIO_UP = eMOVE_SPEED_UP_RATIO, eMOVE_SPD_VARIABLE_PER = eMOVE_SPEED_UP_RATIO,
}

// The party effects' range of codes: eAffectCode.MEMBER_ATTACK is its first (ATTACK_UP_ALL_RATIO) and
// eAffectCode.MEMBER_DEFENCE its last (MOVE_SPEED_UP_ALL_RATIO).
public static class eAffectCodeParty
{
	/// <summary>
	/// These are static extension properties, not enum members or constants, so they cannot be
	/// switch case labels or attribute arguments. With bounds 90 and 94, a test such as
	/// MEMBER_ATTACK &lt;= c &amp;&amp; c &lt;= MEMBER_DEFENCE accepts MAX_HP_ALL_RATIO at 92 and
	/// rejects COIN_GAIN_RATIO at 95.
	/// </summary>
	extension(eAffectCode)
	{
		public static eAffectCode MEMBER_ATTACK => eAffectCode.ATTACK_UP_ALL_RATIO;
		public static eAffectCode MEMBER_DEFENCE => eAffectCode.MOVE_SPEED_UP_ALL_RATIO;
	}
}

public enum eAttackCombo_Key : int
{
	eAttackCombo_Normal = 0,
	eAttackCombo_Good = 1,
	eAttackCombo_Perfect = 2,
}

public enum eAttackType : int
{
	/// <summary>
	/// eAccackNone is -1, so default(eAttackType), which is 0, is eBasicSkill and not the none
	/// value; 1 to 10 have no name.
	/// </summary>
	eAccackNone = -1,
	eBasicSkill = 0,
	eSkill1 = 11,
	eSkill2 = 12,
	eSkill3 = 13,
	eSkill4 = 14,
	eComboSkill = 15,
	eEventSkill = 16,
}

public enum eBATTLE_PERFOMANCE : int
{
	eATTACK_SPEED = 1,
	eMOVE_SPEED = 2,
	/// <summary>
	/// eALL is 3, numerically eATTACK_SPEED | eMOVE_SPEED, though the enum has no Flags attribute.
	/// </summary>
	eALL = 3,
}

public enum eBOSS_DIFFICULTY : int
{
	EASY = 0,
	NORMAL = 1,
	HARD = 2,
	VERY_HARD = 3,
	IMPOSSIBLE = 4,
}

public enum eBuffType : byte
{
	eNONE = 0,
	eBUFF = 1,
	eDEBUFF = 2,
	eACTIVE = 3,
}

public enum eBuff_Trait : byte
{
	eNONE = 0,
	eKNOCKBACK = 1,
	eAIRBORNE = 2,
	eDOWN = 3,
	ePULLING = 4,
	eBLEEDING = 10,
	eBURN = 11,
	ePAIN = 12,
	eLACERATION = 13,
	eIGNITE = 14,
	ePOISION = 15,
	eSTUNNED = 30,
	ePANIC = 31,
	eSLEEP = 32,
	eBLIND = 33,
	eMOVEIMPAIR = 34,
	eFROZEN = 35,
	eTAUNT = 36,
	eSILENCE = 39,
	eBLESS = 40,
	eSTANCE = 60,
	eWARRIOR_BUFF = 61,
	eFIRE_SEAL = 70,
	eICE_SEAL = 71,
	eDARK_SEAL = 72,
	eRESURRECTION = 100,
	eENRAGED = 101,
	eGROGGY = 102,
	eSUPERARMOR = 103,
	ePUSHING = 201,
	eSCREW = 202,
	eGUARDBREAK = 203,
	eATTACKED = 204,
	eCOUNTERATTACK = 205,
}

public enum eCastingType : byte
{
	eNONE = 0,
	eDIRECT = 1,
	eCASTING = 2,
	eCHANNELING = 3,
}

public enum eCharacter : byte
{
	NONE = 0,
	eWarrior = 1,
	eWizard = 2,
	eArcher = 3,
	eNPC = 4,
	eHERONPC = 5,
}

public enum eDASH_TYPE : int
{
	NONE = 0,
	DEAD_ZONE = 1,
	DASH = 2,
	MAXIMUN = 3,
}

public enum eDROP_TYPE : byte
{
	NONE = 0,
	GOLD = 1,
	COIN = 2,
	CASH = 3,
	RANDOMBOX_ALL = 4,
	RANDOMBOX_WEAPON = 5,
	RANDOMBOX_DEF_ITEM = 6,
	RANDOMBOX_ACC = 7,
	GOLD_AD = 8,
	COIN_AD = 9,
	CASH_AD = 10,
	POTION_HEAL = 11,
	POTION_ATTACK = 12,
	POTION_GAME_SPD = 13,
	PET = 20,
	/// <summary>
	/// These names reuse drop codes 4, 20 and 10, and the next line reuses 11, 12 and 13, so each
	/// equals an existing member; 14 to 19 have no name.
	/// </summary>
	POINT_ALAM_WIN_REWARD = RANDOMBOX_ALL, POINT_ALAM_LOSE_REWARD = PET, POINT_CASH_REWARD = CASH_AD,
	POINT_POTION_HP_REWARD = POTION_HEAL, POINT_POTION_SP_REWARD = POTION_ATTACK, POINT_POTION_SV_REWARD = POTION_GAME_SPD,
}

public enum eDUNGEONPOINT_TYPE : int
{
	eAP = 0,
	eCP = 1,
	eLP = 2,
	eGP = 3,
	eGOLD = 4,
}

public enum eDirTypeSelect : byte
{
	eEVERYWHERE = 0,
	eFOWARD = 1,
	eBACKWARD = 2,
	eHORIZON = 3,
	eVERTICAL = 4,
}

public enum eEVENTTAB_TYPE : int
{
	NONE = 0,
	/// <summary>
	/// Codes are 101 and 201 with NONE at 0, so default(eEVENTTAB_TYPE) is NONE.
	/// </summary>
	RUNNNINGATTENDREWARD = 101,
	DAYATTENDREWARD = 201,
}

public enum eEquipment : byte
{
	eHead = 0,
	eUpperBody = 1,
	eLowerBody = 2,
	eArm = 3,
	eLeg = 4,
	eLeftWeapon = 5,
	eRightWeapon = 6,
}

/// <summary>
/// No member is 0, so default(eFACTORTYPE) holds a value with no name.
/// </summary>
public enum eFACTORTYPE : byte
{
	ATTACK = 1,
	DEFENSE = 2,
	HP = 3,
}

public enum eGAMEMODE : byte
{
	eNONE = 0,
	eRAID = 1,
	ePVP = 2,
	eFREEFIGHT = 3,
	eTRIALDUNGEON = 4,
	eDAILYDUNGEON = 5,
	eGOLDDUNGEON = 6,
}

public enum eHITANI_TYPE : byte
{
	eNONE = 0,
	eNPC = 1,
	ePC = 2,
	eNPC_PC = 3,
}

public enum eLOBBY_FLOW : byte
{
	eMAIN_LOBBY = 0,
	eSELECT_CHARACTER = 1,
	eITEM_SHOP = 2,
	eFRIEND = 3,
	eINVENTORY = 4,
	eSKILL_SHOP = 5,
	eQUEST = 6,
	eOPTION = 7,
}

public enum eLOGIN_TYPE : int
{
	NONE = 0,
	GUEST = 1,
	GOOGLE = 2,
	GUEST_TO_GOOGLE = 3,
}

public enum eMAIN_FLOW : byte
{
	eLOGO = 0,
	eTITLE = 1,
	eCONTENTS = 2,
	eVILLAGE = 3,
	eINGAME = 4,
}

/// <summary>
/// eRAID is 2 here but 1 in eGAMEMODE, and eSINGLE is 1 here but 0 in eMODE_DUNGEON, so these enums
/// cannot be cast into each other by number.
/// </summary>
public enum eMAP_MODE_TYPE : int
{
	eNONE = 0,
	eSINGLE = 1,
	eRAID = 2,
	ePVP = 3,
	eFREEFIGHT = 4,
	eTRIAL = 5,
	eGOLDDUNGEON = 6,
	eSCENARIO = 7,
}

public enum eMISSION_CLEAR_STATE : int
{
	eCLEAR = 0,
	eNOT_CLEAR = 1,
	eHAVE_CLEARED = 2,
}

public enum eMISSION_KIND : int
{
	/// <summary>
	/// Kinds start at 11; 0 to 10 have no name, so default(eMISSION_KIND) matches none.
	/// </summary>
	eCLEAR_SINGLE_DUNGEON = 11,
	eTRIED_RAID = 12,
	eCLEAR_RAID = 13,
	eCLEAR_DAILY_DUNGEON = 14,
	eCLEAR_GOLD_DUNGEON = 15,
	eCLEAR_TRIAL_DUNGEON = 16,
	eTRIED_PVP = 17,
	eTRIED_FREEFIGHT = 18,
	eWIN_PVP = 19,
	eKILL_FREEFIGHT = 20,
	eLOSE_PVP = 21,
	eKILL_NPC = 22,
	eKILL_BOSS = 23,
	eUSED_SKILL = 24,
	eGET_ITEM = 25,
	eTOUGHEN_ITEM = 26,
	ePROMOTION_ITEM = 27,
	eGAIN_GOLD = 28,
	eREACHED_LEVEL = 29,
	eUSE_SINGLEDUNGEON_MINISHOP = 30,
	eCLEAR_SPECIFIC_SINGLE_DUNGEON = 31,
	eCLEAR_SPECIFIC_SCENARIO_DUNGEON = 32,
	eCLEAR_SPECIFIC_TRIAL_DUNGEON = 33,
	eKILL_SPECIFIC_BOSS = 34,
	eKILL_SPECIFIC_RAIDBOSS = 35,
	eGET_SPECIFIC_LEVELLED_ITEM = 36,
	eCLEAR_DAILY_MISSION = 37,
	eCLEAR_WEEKLY_MISSION = 38,
	eHELP_FRIEND = 39,
	eLOGIN_CONSECUTIVE_DAY = 40,
	eREBIRTH_TIME = 41,
	eGET_PET = 42,
	/// <summary>
	/// 43 and 44 have no name; the ad-view kinds run as a contiguous block from 45 to 49.
	/// </summary>
	eVIEW_VIDEO_ADS_5 = 45,
	eVIEW_VIDEO_ADS_10 = 46,
	eVIEW_VIDEO_ADS_20 = 47,
	eVIEW_VIDEO_ADS_30 = 48,
	eVIEW_VIDEO_ADS_40 = 49,
	eVIDEO_AD_Daily = eVIEW_VIDEO_ADS_5,	// 광고 시청 미션의 시작
}

public enum eMISSION_REWARD_TYPE : int
{
	eGOLD = 1,
	eAP = 2,
	/// <summary>
	/// eAP and eCOIN share the value 2, so they compare equal and a switch cannot have case labels
	/// for both.
	/// </summary>
	eCOIN = 2,
	eCASH = 3,
	eFRIENDSPOINT = 4,
	eITEM = 5,
	eGACHA = 6,
	ePOTION = 7,
	eITEMGACHA = 8,
}

public enum eMISSION_TYPE : int
{
	/// <summary>
	/// Types are 1, 4 and 9; 0 and the numbers between have no name.
	/// </summary>
	eDAILY = 1,
	eNORMAL = 4,
	eACHIEVEMENT = 9,
}

public enum eMODE_DUNGEON : int
{
	eSINGLE = 0,
	eGOLD = 1,
	eDAY = 2,
	eTRIAL = 3,
}

public enum eMoveType : int
{
	eNONE = 0,
	eWALK = 1,
	eRUN = 2,
	eSIDE = 3,
	eWARP = 4,
	eCHECK = 5,
	eHEARTBEAT = 6,
	/// <summary>
	/// eTELEPORT equals eWARP at 4, and eMAX is 9, one past eSTOP.
	/// </summary>
	eJUMP = 7, eSTOP = 8, eTELEPORT = eWARP, eMAX = 9,
}

public enum eNET_PROTOCOL : byte
{
	eSTART_TEST = 0,
	eREQUEST_LOGIN = 1,
}

public enum eNPC_BATTLE_TYPE : int
{
	eBATTLE = 1,
	eNON_BATTLE = 2,
	eOBJECT = 3,
}

public enum eNPC_CLASS : int
{
	eNONE = 0,
	eNORMAL = 1,
	eELITE = 2,
	eBOSS = 3,
	eRAIDBOSS = 4,
}

public enum eNPC_TYPE : int
{
	eNONE = 0,
	eMONSTER = 1,
	eNPC = 2,
	eDESTROYABLE_OBJ = 3,
	eZONEWALL_OBJ = 4,
}

public enum eOPTIONVALUE : int
{
	NONE = 0,
	OP_BG_VOL = 1,
	OP_FX_VOL = 2,
	OP_HP_VOL = 3,
	OP_BG_MUTE = 4,
	OP_FX_MUTE = 5,
	OP_SCREENSLEEP = 6,
	OP_VIBRATION = 7,
	OP_NOTICE = 8,
	OP_NOTICE_NIGHT_TIME = 9,
	OP_INVITE_RAID = 10,
	OP_NOTICE_TICKET = 11,
	OP_CAMERASHAKING = 12,
	OP_LOWENERGY_MODE = 13,
	OP_PVPSPEED = 14,
	OP_HPPOTION = 15,
	OP_ATTACKPOTION = 16,
	OP_SPEEDPOTION = 17,
}

public enum ePROJECTILE_TYPE : byte
{
	eNORMAL = 0,
	ePENETRATION = 1,
}

public enum ePVP_REWARD_TYPE : int
{
	eNONE = 0,
	eCASH = 1,
	eGOLD = 2,
	eGACHA = 3,
	eITEM = 4,
}

public enum eREACTION_TYPE : byte
{
	ePHYGICAL_DAMAGE = 0,
	eSTUNNED = 1,
	eKNOCKBACK = 2,
	eKNOCKBACK_INT = 3,
	eKNOCKBACK_INT_2 = 4,
	eKNOCKDOWN = 5,
	eAIRBONE = 6,
	ePULLING = 7,
	eSTANDUP = 8,
	ePANIC = 9,
	ePUSHING = 10,
	eSCREW = 11,
	eGUARDBREAK = 12,
	eFROZEN = 13,
	/// <summary>
	/// eNONE is 14, the last value, so default(eREACTION_TYPE) is ePHYGICAL_DAMAGE rather than
	/// eNONE.
	/// </summary>
	eNONE = 14,
}

public enum eREFRESH_TYPE : byte
{
	NONE = 0,
	ATTACK_VALUE = 1,
	DEFENSE_VALUE = 2,
	HP_VALUE = 3,
}

public enum eREWARD_TYPE : byte
{
	NONE = 0,
	GOLD = 1,
	COIN = 2,
	CASH = 3,
	ITEM = 4,
	CASH_B = 5,
	GOLD_TOTAL = 6,
}

public enum eRangeType : byte
{
	eSINGLE = 0,
	eCIRCLE = 1,
	eRACTANGLE = 2,
}

public enum eRequireUseState : byte
{
	eNORMAL = 0,
	ePEACE = 1,
	eBATTLE = 2,
	eDIE = 3,
}

public enum eSKILL_TYPE : byte
{
	eSKILL_0 = 0,
	eSKILL_1 = 1,
	eSKILL_2 = 2,
	eSKILL_3 = 3,
	eSKILL_4 = 4,
	eSKILL_5 = 5,
	eSKILL_SPECIAL = 6,
	eSKILL_AVOIDROLLING = 7,
}

public enum eSTATE_HIDE : int
{
	/// <summary>
	/// The default, 0, is eSTATE_HIDE, while eSTATE_NONE is 2.
	/// </summary>
	eSTATE_HIDE = 0,
	eSTATE_HIDENOT = 1,
	eSTATE_NONE = 2,
}

public enum eSkillActionType : byte
{
	eNORMAL = 0,
	eSHOOT = 1,
	eMOVEMENT = 2,
	eRUSH = 3,
	eTYPE_PENETRATION = 4,
	eCHAIN = 5,
	eSHIELD_BLOCK = 6,
	eAERO = 7,
	eMAGICCIRCLE = 8,
	ePUSH = 9,
}

public enum eSkillActiveType : byte
{
	eACTIVE = 1,
	ePASSIVE = 2,
	eBUFF = 3,
	eSINGLERECOVERY = 4,
	ePARTYRECOVERY = 5,
	eSINGLEBUFF = 6,
	ePARTYBUFF = 7,
}

public enum eTICKETPOINT_STATE : int
{
	eVIEW_AP = 0,
	eVIEW_CP = 1,
	eVIEW_LP = 2,
	eVIEW_GP = 3,
}

public enum eTOGGLESTATE : int
{
	NONE = 0,
	PLAYABLE = 1,
	NOTUSE = 2,
	/// <summary>
	/// ON equals PLAYABLE at 1, and OFF and DISABLE equal NOTUSE at 2, so these six names hold
	/// three values.
	/// </summary>
	ON = PLAYABLE, OFF = NOTUSE, DISABLE = NOTUSE,
}

public enum eTUTORIALSTEP_TYPE : int
{
	/// <summary>
	/// NPCKILL is 0 here but 1 in eTUTORIAL_STEP, and SKILLBUTTON is 1 here but 2 there.
	/// </summary>
	NPCKILL = 0,
	SKILLBUTTON = 1,
}

public enum eTUTORIAL_FLOOR : int
{
	eNONE = 0,
	eTUTORIAL_FLOOR_1 = 1,
	eTUTORIAL_FLOOR_2 = 2,
	eTUTORIAL_FLOOR_3 = 3,
	eTUTORIAL_FLOOR_5 = 5,
	eTUTORIAL_FLOOR_7 = 7,
	eTUTORIAL_FLOOR_9 = 9,
	eTUTORIAL_FLOOR_10 = 10,
	/// <summary>
	/// Declaration order is not numeric order: this 29 is declared before 16, but Enum.GetValues
	/// returns members sorted by value, so 16 comes first there.
	/// </summary>
	eTUTORIAL_FLOOR_1_29 = 29,
	eTUTORIAL_FLOOR_16 = 16,
	eTUTORIAL_FLOOR_1_1 = 32,
	eTUTORIAL_FLOOR_2_3 = 33,
}

public enum eTUTORIAL_STEP : int
{
	eNONE = 0,
	NPCKILL = 1,
	SKILLBUTTON = 2,
	UIBUTTON = 3,
	TALK = 4,
}

public enum eTUTORIAL_TYPE : int
{
	eNONE = 0,
	BASICTUTORIAL = 1,
	SUMMONTUTORIAL = 2,
	ITEMENCHANT = 3,
}

/// <summary>
/// Shared names differ from eActionTargetType: eAGGRO is 4 here and 3 there, and eNEARHOSTILE is 10
/// here and 11 there.
/// </summary>
public enum eTargetState : byte
{
	eNONE = 0,
	eFRIENDLY = 1,
	eHOSTILE = 2,
	eMYSELF = 3,
	eAGGRO = 4,
	eNPCCODE = 5,
	eJOB = 6,
	eENEMYRANDOM = 7,
	ePOSITION = 8,
	eDIRECTION = 9,
	eNEARHOSTILE = 10,
	eFARHOSTILE = 11,
	eNEARFRIENDLY = 12,
	eFARFRIENDLY = 13,
	eALLMYTEAM = 14,
	eHOSTILECURRENT = 15,
	eALL = 16,
}

public enum eTargetType : byte
{
	eNONE = 0,
	eTARGET = 1,
	eTARGET_AREA = 2,
	eSELF = 3,
	eSELF_AREA = 4,
	eAREA = 5,
	eAREA_ALLTARGET = 6,
}
