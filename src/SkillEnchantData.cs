/*
 * Holds one row of the skill enchant table: class, skill type, group, the current and next-level
 * skill ids, and the level, gold and item needed. The index constructor reads each of these from
 * the CExcelData_SKILL_ENCHANT_DATA singleton for that row, so the table must be loaded first. The
 * parameterless constructor leaves them all at their defaults. Skill level is not a table column;
 * both constructors set it to 0, and afterwards only its setter changes it.
 */
using UnityEngine;

public class SkillEnchantData
{
	/// <summary>
	/// NONE is 0, WARRIOR is 1 and MAX is 2, sitting after the last real class.
	/// </summary>
	public enum eCLASS_CODE
	{
		NONE = 0,
		WARRIOR,
		MAX
	}

	/// <summary>
	/// NONE is 0, then ACTIVE 1, PASSIVE 2, BUFF 3 and MAX 4; codes from the table are cast
	/// straight onto these values.
	/// </summary>
	public enum eSKILL_TYPE
	{
		NONE = 0,
		ACTIVE,
		PASSIVE,
		BUFF,
		MAX
	}

	private int					m_nExcelSequenceIndex;      // 엑셀 시퀀스 인덱스
    private eCLASS_CODE         m_eClassCode;               // 직업
    private eSKILL_TYPE         m_eSkillType;               // 타입 
    private ushort              m_usSkillGroup;             // 스킬 그룹화 번호
    private int					m_nPresentSkill;            // 현재 스킬
    private int					m_nNextLVSkill;             // 다음 레벨 스킬 
    private ushort              m_usRequiredLevel;          // 필요레벨
    private uint                m_unRequiredGold;           // 필요골드
    private string				m_strRequiredItem;          // 필요아이템
    private int					m_nSkillLevel;              // 스킬 레벨
    
    public SkillEnchantData()
    {
		m_nSkillLevel = 0;
    }

	/***
	* @param p_nExcelSequenceIndex : SKILL_ENCHANT_DATABASE 엑셀 시퀀스 인덱스
	*/
	public SkillEnchantData( int p_nExcelSequenceIndex )
	{
		// The table row has no skill-level column, so this starts at 0 here as well.
		m_nSkillLevel = 0;

		m_nExcelSequenceIndex	= p_nExcelSequenceIndex;
		// Casting to an enum does not check range, so a table code outside the listed values is
		// stored as an unnamed enum value instead of failing.
		m_eClassCode			= (eCLASS_CODE)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetCLASS_CODE(p_nExcelSequenceIndex);
		m_eSkillType			= (eSKILL_TYPE)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetSKILL_TYPE(p_nExcelSequenceIndex);
		m_usSkillGroup			= CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetSKILL_GROUP(p_nExcelSequenceIndex);
		m_nPresentSkill			= (int)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetPRESENT_SKILL(p_nExcelSequenceIndex);
		m_nNextLVSkill			= (int)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetNEXT_LV_SKILL(p_nExcelSequenceIndex);
		m_usRequiredLevel		= CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetREQUIRED_LEVEL(p_nExcelSequenceIndex);
		m_unRequiredGold		= CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetREQUIRED_GOLD(p_nExcelSequenceIndex);
		m_strRequiredItem		= CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetREQUIRED_ITEM(p_nExcelSequenceIndex);
	}

    ~SkillEnchantData()
    {
    }

	public int nExcelSequenceIndex
	{
		set { m_nExcelSequenceIndex = value; }
		get { return m_nExcelSequenceIndex; }
	}

	public SkillEnchantData.eCLASS_CODE eClassCode
	{
		set { m_eClassCode = value; }
		get { return m_eClassCode; }
	}
	
	public SkillEnchantData.eSKILL_TYPE eSkillType
	{ 
		set { m_eSkillType = value; } 
		get { return m_eSkillType; }
	}

	public ushort usSkillGroup
	{
		set { m_usSkillGroup = value; }
		get { return m_usSkillGroup; }
	}

	public int nPresentSkill
	{
		set { m_nPresentSkill = value; }
		get { return m_nPresentSkill; }
	}

	public int nNextLVSkill
	{
		set { m_nNextLVSkill = value; }
		get { return m_nNextLVSkill; }
	}

	public ushort usRequiredLevel
	{
		set { m_usRequiredLevel = value; }
		get { return m_usRequiredLevel; }
	}

	public uint unRequiredGold
	{
		set { m_unRequiredGold = value; }
		get { return m_unRequiredGold; }
	}

	public string strRequiredItem
	{
		set { m_strRequiredItem = value; }
		get { return m_strRequiredItem; }
	}

	/// <summary>
	/// Kept apart from the table row; this setter is the only way to change it after construction.
	/// </summary>
	public int nSkillLevel
	{
		set { m_nSkillLevel = value; }
		get { return m_nSkillLevel; }
	}
}
