/*
 * Loads one row of the reborn level table into public fields, selected by the level passed to the
 * constructor. Each field is read once from the CExcelData_LEVELUP_REBORN_DATA singleton, so the
 * object is a snapshot of numbers and strings that does not follow later table changes. Fields
 * stay public and writable after construction.
 */
using UnityEngine;

public class LevelUpRebornData
{
	public int		m_NextExp 						= 0;
	public int		m_AddMaxLv_Char 				= 0;
	public int		m_AddMaxLv_Summon 				= 0;
	public int		m_StackMaxLv_Char 				= 0;
	public int		m_StackMaxLv_Summon 			= 0;
	public int		m_AddMaxLv_Enchant 				= 0;
	public int		m_OpenMode						= 0;
	public int		m_StatMaxLv_Base 				= 0;
	public int		m_StatMaxLv_Gold				= 0;
	public int		m_StatMaxLv_Coin				= 0;
	public int		m_MaxLv_Char 					= 0;
	public int		m_MaxLv_Summon 					= 0;
	
	public string	m_Attribute						= string.Empty;
	public float	m_AttributeValue				= 0;
	
	public float 	m_CoinGainRatio					= 0;
	public float 	m_GoldGainRatio					= 0;
	public float	m_AttackUpAllRatio				= 0;
	public float	m_DefenseUpAllRatio				= 0;
	public float 	m_MaxHpAllRatio					= 0;
	public float	m_MonstorLvReduce				= 0;
	public float 	m_JumpFloorMaxRatioAdd			= 0;
	
	
	public LevelUpRebornData(int level)
	{
		// The explicit cast narrows whatever numeric type the getter returns to int.
		m_NextExp 				= (int)CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetNEXT_EXP(level);
		
		// Character limits come from three columns: the maximum level, an added amount and a
		// server-side added amount, the last stored in m_StackMaxLv_Char; nothing here combines
		// them.
		m_MaxLv_Char 			= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetCHARACTER_MAX_LV(level);
		m_AddMaxLv_Char			= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetADD_CHARACTER_MAX_LV(level);
		m_StackMaxLv_Char 		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetSERVER_ADD_CHARACTER_MAX_LV(level);
		
		// Summon limits mirror the character trio, with the SERVER_ADD_SUMMON_MAX_LV column stored
		// in m_StackMaxLv_Summon.
		m_MaxLv_Summon			= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetSUMMON_MAX_LV(level);
		m_AddMaxLv_Summon		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetADD_SUMMON_MAX_LV(level);
		m_StackMaxLv_Summon 	= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetSERVER_ADD_SUMMON_MAX_LV(level);
		
		m_AddMaxLv_Enchant 		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetADD_ENCHANT_MAX_LV(level);
		m_OpenMode 				= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetOPEN_MODE(level);
		// The MEDALSHOP_STAT column fills m_StatMaxLv_Base, while the GOLD and COIN columns fill
		// their matching fields.
		m_StatMaxLv_Base 		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetMEDALSHOP_STAT_MAX_LV(level);
		m_StatMaxLv_Gold 		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetMEDALSHOP_GOLD_MAX_LV(level);
		m_StatMaxLv_Coin 		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetMEDALSHOP_COIN_MAX_LV(level);
		
		// Attribute name and value are read as a pair from the same row; what the name means is
		// left to callers.
		m_Attribute				= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetATTRIBUTE(level);
		m_AttributeValue		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetVALUE(level);
		
		// Ratio columns are stored exactly as read; nothing here scales or clamps them.
		m_CoinGainRatio			= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_COIN_GAIN_RATIO(level);
		m_GoldGainRatio			= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_GOLD_GAIN_RATIO(level);
		m_AttackUpAllRatio		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_ATTACK_UP_ALL_RATIO(level);
		m_DefenseUpAllRatio		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_DEFENSE_UP_ALL_RATIO(level);
		m_MaxHpAllRatio			= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_MAX_HP_ALL_RATIO(level);
		
		m_MonstorLvReduce		= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_MONSTOR_LV_REDUCE(level);
		m_JumpFloorMaxRatioAdd	= CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_GetLV_JUMPFLOOR_MAXRATIO_ADD(level);
	}
}
