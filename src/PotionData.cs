/*
 * Describes one potion: its static attributes are copied from a loaded table row through the
 * CExcelData_POTION_DATA singleton, while count, start time, elapsed time and the invalid flag
 * stay settable for runtime tracking.
 */
using UnityEngine;

public class PotionData {

	#region PotionData
	private int m_nExcelIndex;
	public uint PotionCode { get; set; }
	public string PotionNameId { get; private set; }
	public string PotionHistoryId { get; private set; }
	public enum ePOTION_KIND : byte
	{
		NONE = 0,
		HEAL = 1,
		ATTACK = 2,
		GAME_SPEED = 3,
		AUTO_SKILL = 4,
		POSION_FULL = 14,
	};
	public ePOTION_KIND PotionKind { get; private set; }
	
	public ushort PotionEffectRatio { get; private set; }
	public uint PotionAbilityLinkId { get; private set; }
	
	public float PotionCoolTime { get; private set; }
	
	public string PotionIcon { get; set; }
	
	public uint PotionCount { get; set; }
	public long StartTime { get; set; }
	
	public int ElapsedTime { get; set; }
	public int ElapsedSecond
	{
		// Integer division truncates, so an ElapsedTime of 2500 yields 2.
		get { return ElapsedTime / 1000; }
	}
	
	public bool Invalid { get; set; }
	
	#endregion
	
	public PotionData() { }
	/// <summary>
	/// Looks up each table-backed property by the same row index; PotionCount, StartTime and
	/// ElapsedTime are not touched here and stay zero.
	/// </summary>
	public PotionData( int nExcelIndex)
	{
		m_nExcelIndex = nExcelIndex;
		PotionCode = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_CODE(nExcelIndex);
		PotionNameId = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_NAME_ID(nExcelIndex);
		PotionHistoryId = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_HISTORY_ID(nExcelIndex);
		// The raw kind value is cast without checking, so a number with no listed name still
		// passes through unchanged.
		PotionKind = (PotionData.ePOTION_KIND)CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_KIND(nExcelIndex);
		PotionEffectRatio = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetEFFECT_RATIO(nExcelIndex);
		PotionAbilityLinkId = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetABILITY_LINK_ID(nExcelIndex);
		PotionCoolTime = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetCOOL_TIME(nExcelIndex);
		PotionIcon = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_ICON(nExcelIndex);

		Invalid = false;
	}

}
