/*
 * Holds one item's stat values: a dictionary of option values keyed by affect code, and named
 * float properties that each only get and set a private backing field. Nothing here computes or
 * validates anything; callers fill the values and read them back. All float fields start at 0, and
 * the dictionary stays null until a caller assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemOptionData
{
	~ItemOptionData()
	{
	}
	
	#region ItemOption
	/// <summary>
	/// Must be assigned before GetItemOption is called, since no code here creates it; a null
	/// dictionary makes the ContainsKey call throw NullReferenceException.
	/// </summary>
	public Dictionary<eAffectCode, float>	m_dyOptionValue;
	
	/// <summary>
	/// Gets the item option.
	/// </summary>
	/// <returns>The item option.</returns>
	/// <param name="p_eAffectCode">P e affect code.</param>
	public float GetItemOption(eAffectCode p_eAffectCode)
	{
		// An affect code with no entry reads as 0, so callers can sum options without checking
		// presence; a stored 0 and a missing code look the same.
		if (m_dyOptionValue.ContainsKey(p_eAffectCode))
			return m_dyOptionValue[p_eAffectCode];
		else
			return 0.0f;
	}
	#endregion
	
	
	#region ItemStatData
	/// <summary>
	/// Minimum and maximum are stored independently; nothing keeps the minimum at or below the
	/// maximum.
	/// </summary>
	private float m_fITEM_FIX_ATTACK_MIN;
	public float fITEM_FIX_ATTACK_MIN
	{
		get { return m_fITEM_FIX_ATTACK_MIN; }
		set { m_fITEM_FIX_ATTACK_MIN = value; }
	}
	
	private float m_fITEM_FIX_ATTACK_MAX;
	public float fITEM_FIX_ATTACK_MAX
	{
		get { return m_fITEM_FIX_ATTACK_MAX; }
		set { m_fITEM_FIX_ATTACK_MAX = value; }
	}
	
	/// <summary>
	/// The TOTAL_LEVEL values and the TOTAL_ITEM values below are separate fields, and nothing here
	/// adds them together.
	/// </summary>
	private float m_fTOTAL_LEVEL_PHYSICAL_ATTACK;
	public float fTOTAL_LEVEL_PHYSICAL_ATTACK
	{
		get { return m_fTOTAL_LEVEL_PHYSICAL_ATTACK; }
		set { m_fTOTAL_LEVEL_PHYSICAL_ATTACK = value; }
	}
	
	private float m_fTOTAL_LEVEL_PHYSICAL_DEFENSE;
	public float fTOTAL_LEVEL_PHYSICAL_DEFENSE
	{
		get { return m_fTOTAL_LEVEL_PHYSICAL_DEFENSE; }
		set { m_fTOTAL_LEVEL_PHYSICAL_DEFENSE = value; }
	}
	
	private float m_fTOTAL_LEVEL_SHIELD_DEFENSE;
	public float fTOTAL_LEVEL_SHIELD_DEFENSE
	{
		get { return m_fTOTAL_LEVEL_SHIELD_DEFENSE; }
		set { m_fTOTAL_LEVEL_SHIELD_DEFENSE = value; }
	}
	
	private float m_fTOTAL_LEVEL_ACCURACY_RATE;
	public float fTOTAL_LEVEL_ACCURACY_RATE
	{
		get { return m_fTOTAL_LEVEL_ACCURACY_RATE; }
		set { m_fTOTAL_LEVEL_ACCURACY_RATE = value; }
	}
	
	private float m_fTOTAL_ITEM_DEFENSE;
	public float fTOTAL_ITEM_DEFENSE
	{
		get { return m_fTOTAL_ITEM_DEFENSE; }
		set { m_fTOTAL_ITEM_DEFENSE = value; }
	}
	
	private float m_fTOTAL_ITEM_MAX_HP;
	public float fTOTAL_ITEM_MAX_HP
	{
		get { return m_fTOTAL_ITEM_MAX_HP; }
		set { m_fTOTAL_ITEM_MAX_HP = value; }
	}
	
	private float m_fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION;
	public float fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION
	{
		get { return m_fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION; }
		set { m_fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION = value; }
	}
	
	private float m_fTOTAL_ITEM_SPECIAL_GUAGE;
	public float fTOTAL_ITEM_SPECIAL_GUAGE
	{
		get { return m_fTOTAL_ITEM_SPECIAL_GUAGE; }
		set { m_fTOTAL_ITEM_SPECIAL_GUAGE = value; }
	}
	
	private float m_fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE;
	public float fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE
	{
		get { return m_fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE; }
		set { m_fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE = value; }
	}
	
	/// <summary>
	/// Distinct from fTOTAL_LEVEL_SHIELD_DEFENSE above and fSHIELD_DEFENSE below; each has its own
	/// backing field, and setting one leaves the others unchanged.
	/// </summary>
	private float m_fTOTAL_SHIELD_DEFENSE;
	public float fTOTAL_SHIELD_DEFENSE
	{
		get { return m_fTOTAL_SHIELD_DEFENSE; }
		set { m_fTOTAL_SHIELD_DEFENSE = value; }
	}
	
	/// <summary>
	/// PVP additions are stored apart from the general attack and defense values; nothing here
	/// applies them.
	/// </summary>
	private float m_fPVP_ADDITIONAL_ATTACK_VALUE;
	public float fPVP_ADDITIONAL_ATTACK_VALUE
	{
		get { return m_fPVP_ADDITIONAL_ATTACK_VALUE; }
		set { m_fPVP_ADDITIONAL_ATTACK_VALUE = value; }
	}
	
	private float m_fPVP_ADDITIONAL_DEFENSE_VALUE;
	public float fPVP_ADDITIONAL_DEFENSE_VALUE
	{
		get { return m_fPVP_ADDITIONAL_DEFENSE_VALUE; }
		set { m_fPVP_ADDITIONAL_DEFENSE_VALUE = value; }
	}
	#endregion
	
	#region CShieldDefense
	/// <summary>
	/// This group's backing fields are named differently from their properties, for example
	/// fSHIELD_DURABILITY reads m_fShieldDurability, so trace uses by property name.
	/// </summary>
	private float m_fShieldDefense;
	public float fSHIELD_DEFENSE
	{
		get { return m_fShieldDefense; }
		set { m_fShieldDefense = value; }
	}
	
	private float m_fShieldDefenseRate;
	public float fSHIELD_DEFENSE_RATE
	{
		get { return m_fShieldDefenseRate; }
		set { m_fShieldDefenseRate = value; }
	}
	
	private float m_fShieldDamageDecline;
	public float fSHIELD_DAMAGE_DECLINE
	{
		get { return m_fShieldDamageDecline; }
		set { m_fShieldDamageDecline = value; }
	}
	
	private float m_fShieldDurability;
	public float fSHIELD_DURABILITY
	{
		get { return m_fShieldDurability; }
		set { m_fShieldDurability = value; }
	}
	#endregion
	

	
}
