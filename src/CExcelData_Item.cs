/*
 * Loads a packed binary item-data resource and a separate string-table resource from Unity
 * Resources, then exposes typed readers for nine record tables. Create first reads the whole data
 * file, checks it against the MAC stored in its last 8 bytes and derives a per-session 4-byte key.
 * It then copies each sheet's record block into its own array and stores a MAC of that block made
 * with the key. Each getter finds its field at record index times record size plus a fixed offset
 * and reads it through CMemFunc; text fields hold a 16-bit index into the string table that
 * MEMORYTEXT_Create loads. The CheckValid methods recompute the MACs and fold the results into a
 * validity flag that, once false, stays false.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_Item
{
	/// <summary>
	/// The whole data file, including the sheet offset table and the trailing 8 MAC/key bytes.
	/// LoadGameData sets it and every CreateGameData call slices from it, so LoadGameData must run
	/// first.
	/// </summary>
	private byte[] EXCELDATA_pData = null;

	// MEMORYTEXT
	private byte[] MEMORYTEXT_pData = null;
	/// <summary>
	/// Only the low 16 bits of the file's 32-bit count are kept. Before MEMORYTEXT_Create runs it
	/// is 0, so every text lookup returns null.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount;

	// Binding
	private string strTextFileName;
	private string strDataFileName;
	
	/// <summary>
	/// A single reader instance shared by all getters, MAC creation and the file parsing below.
	/// </summary>
	private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();
	
	/// <summary>
	/// The 4-byte MAC key for the per-table blocks. LoadGameData builds it from the file's key
	/// bytes mixed with random values, so each table MAC stored at load only matches a key from the
	/// same session. CreateGameData reads it, so it must be set first.
	/// </summary>
	private byte[] byBitmask = null;
	/// <summary>
	/// Starts true and is only ever ANDed with MAC results, so a single mismatch anywhere makes it
	/// false for the life of the object.
	/// </summary>
	private bool bValid = true;

	// Convert
	public ushort EQUIPBASE_nRecordCount;
	public ushort EQUIPBASE_nRecordSize;

	/// <summary>
	/// A private copy of this sheet's records, laid out back to back with no header. Its MAC,
	/// computed at load with byBitmask, is kept in the field that follows.
	/// </summary>
	private byte[] EQUIPBASE_pData;
	private UInt32 EQUIPBASE_nMAC;

	public ushort SUPPLIESBASE_nRecordCount;
	public ushort SUPPLIESBASE_nRecordSize;

	private byte[] SUPPLIESBASE_pData;
	private UInt32 SUPPLIESBASE_nMAC;

	public ushort MODEL3DBASE_nRecordCount;
	public ushort MODEL3DBASE_nRecordSize;

	private byte[] MODEL3DBASE_pData;
	private UInt32 MODEL3DBASE_nMAC;

	public ushort RARITY_SETTINGBASE_nRecordCount;
	public ushort RARITY_SETTINGBASE_nRecordSize;

	private byte[] RARITY_SETTINGBASE_pData;
	private UInt32 RARITY_SETTINGBASE_nMAC;

	public ushort OPTION_LISTBASE_nRecordCount;
	public ushort OPTION_LISTBASE_nRecordSize;

	private byte[] OPTION_LISTBASE_pData;
	private UInt32 OPTION_LISTBASE_nMAC;

	public ushort OPTION_FIXBASE_nRecordCount;
	public ushort OPTION_FIXBASE_nRecordSize;

	private byte[] OPTION_FIXBASE_pData;
	private UInt32 OPTION_FIXBASE_nMAC;

	public ushort OPTION_SETITEMBASE_nRecordCount;
	public ushort OPTION_SETITEMBASE_nRecordSize;

	private byte[] OPTION_SETITEMBASE_pData;
	private UInt32 OPTION_SETITEMBASE_nMAC;

	public ushort PACKAGEBASE_nRecordCount;
	public ushort PACKAGEBASE_nRecordSize;

	private byte[] PACKAGEBASE_pData;
	private UInt32 PACKAGEBASE_nMAC;

	public ushort CASHSHOPBASE_nRecordCount;
	public ushort CASHSHOPBASE_nRecordSize;

	private byte[] CASHSHOPBASE_pData;
	private UInt32 CASHSHOPBASE_nMAC;


	/// <summary>
	/// The lazily created shared object behind the instance property. The public constructor can
	/// still make separate objects with their own state.
	/// </summary>
	private static CExcelData_Item m_Instance = null;
	/// <summary>
	/// Only binds the two resource names. No file is read until Create and MEMORYTEXT_Create are
	/// called.
	/// </summary>
	public CExcelData_Item()
	{
		EXCELDATA_pData = null;
		strTextFileName = "text_Item";
		strDataFileName = "gamedata_Item";
	}
	/// <summary>
	/// Reports the accumulated flag without recomputing anything. It reflects only the checks that
	/// have already run.
	/// </summary>
	public bool IsValid()
	{
		return bValid;
	}

	// MAC 검사
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The &= makes the return value cumulative. A table that matches still returns false if an
		// earlier check failed, because bValid can never go back to true.
		return this.bValid &= (nMAC == memFunc.MakeMAC(data, len, key));
	}
	/// <summary>
	/// All nine checks run even after one fails, because each call is a separate statement. The
	/// result is the combined flag, which also includes the file check made in LoadGameData.
	/// </summary>
	public bool CheckAllData()
	{
		EQUIPBASE_CheckValid();
		SUPPLIESBASE_CheckValid();
		MODEL3DBASE_CheckValid();
		RARITY_SETTINGBASE_CheckValid();
		OPTION_LISTBASE_CheckValid();
		OPTION_FIXBASE_CheckValid();
		OPTION_SETITEMBASE_CheckValid();
		PACKAGEBASE_CheckValid();
		CASHSHOPBASE_CheckValid();
		return bValid;
	}

	public bool EQUIPBASE_CheckValid()
	{
		// The length passed is count times size, the same length CreateGameData used when it made
		// the stored MAC. This makes the check cover exactly the copied block.
		return CheckDataValid(EQUIPBASE_pData, EQUIPBASE_nRecordCount * EQUIPBASE_nRecordSize, EQUIPBASE_nMAC, byBitmask);
	}
	public int EQUIPBASE_GetItem_idx(int nIndex)
	{
		// Each record starts at nIndex * EQUIPBASE_nRecordSize. If the record size were 112,
		// record 3's Rarity field would be read from byte 3*112+24 = 360. No index or bounds check
		// is made here.
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 0);
	}
	public string EQUIPBASE_GetName(int nIndex)
	{
		// Bytes 4 and 5 hold a 16-bit string-table index rather than text. The name comes from
		// MEMORYTEXT_GetText, so it is null if the text table is not loaded.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 4));
	}
	public string EQUIPBASE_GetDescription(int nIndex)
	{
		// The description index is the second 16-bit value, at byte 6. The 32-bit fields then
		// resume at byte 8.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 6));
	}
	public int EQUIPBASE_GetIcon(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 8);
	}
	public int EQUIPBASE_GetModel3D(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 12);
	}
	public int EQUIPBASE_GetCategory(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 16);
	}
	public int EQUIPBASE_GetSlot(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 20);
	}
	public int EQUIPBASE_GetRarity(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 24);
	}
	public int EQUIPBASE_GetLimit_Class(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 28);
	}
	public int EQUIPBASE_GetLimit_LV_min(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 32);
	}
	public int EQUIPBASE_GetLimit_LV_Max(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 36);
	}
	public int EQUIPBASE_GetEquip_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 40);
	}
	public int EQUIPBASE_GetAttack_Power(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 44);
	}
	public int EQUIPBASE_GetDefence_Power(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 48);
	}
	public int EQUIPBASE_GetResist_Power(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 52);
	}
	public int EQUIPBASE_GetUprade_Exp(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 56);
	}
	public int EQUIPBASE_GetLog_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 60);
	}
	public int EQUIPBASE_GetLimit_Sell(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 64);
	}
	public int EQUIPBASE_GetLimit_Trade(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 68);
	}
	public int EQUIPBASE_GetLimit_Storage(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 72);
	}
	public int EQUIPBASE_GetLimit_Upgrade(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 76);
	}
	public int EQUIPBASE_GetLimit_Break(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 80);
	}
	public int EQUIPBASE_GetBuy_GameMoney(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 84);
	}
	public int EQUIPBASE_GetSell_GameMoney(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 88);
	}
	public int EQUIPBASE_GetBuy_CashPoint(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 92);
	}
	public int EQUIPBASE_GetBuy_PointType(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 96);
	}
	public int EQUIPBASE_GetBuy_PointValue(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 100);
	}
	public int EQUIPBASE_GetExpiration_Date(int nIndex)
	{
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 104);
	}
	public int EQUIPBASE_GetSetItem_idx(int nIndex)
	{
		// This is the last EQUIPBASE field, at byte 108, so a record must be at least 112 bytes
		// for this read to stay inside the record.
		return memFunc.MEM_ReadInt32(EQUIPBASE_pData, nIndex * EQUIPBASE_nRecordSize + 108);
	}

	
	
	


	public bool SUPPLIESBASE_CheckValid()
	{
		// Same check as the other tables, over SUPPLIESBASE_nRecordCount *
		// SUPPLIESBASE_nRecordSize bytes of the supplies copy.
		return CheckDataValid(SUPPLIESBASE_pData, SUPPLIESBASE_nRecordCount * SUPPLIESBASE_nRecordSize, SUPPLIESBASE_nMAC, byBitmask);
	}
	public int SUPPLIESBASE_GetItem_idx(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 0);
	}
	public string SUPPLIESBASE_GetName(int nIndex)
	{
		// As in EQUIPBASE, bytes 4 and 6 are two 16-bit text indices and 32-bit values start at
		// byte 8.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 4));
	}
	public string SUPPLIESBASE_GetDescription(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 6));
	}
	public int SUPPLIESBASE_GetIcon(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 8);
	}
	public int SUPPLIESBASE_GetCategory(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 12);
	}
	public int SUPPLIESBASE_GetRarity(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 16);
	}
	public int SUPPLIESBASE_GetLimit_Class(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 20);
	}
	public int SUPPLIESBASE_GetLimit_LV_min(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 24);
	}
	public int SUPPLIESBASE_GetLimit_LV_Max(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 28);
	}
	public int SUPPLIESBASE_GetStack_Count(int nIndex)
	{
		// Stack_Count sits at byte 32, where EQUIPBASE has its Equip_Type field. The two tables
		// share their leading fields but diverge after the level limits.
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 32);
	}
	public int SUPPLIESBASE_GetBuy_GameMoney(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 36);
	}
	public int SUPPLIESBASE_GetSell_GameMoney(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 40);
	}
	public int SUPPLIESBASE_GetBuy_CashPoint(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 44);
	}
	public int SUPPLIESBASE_GetBuy_PointType(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 48);
	}
	public int SUPPLIESBASE_GetBuy_PointValue(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 52);
	}
	public int SUPPLIESBASE_GetLog_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 56);
	}
	public int SUPPLIESBASE_GetLimit_Sell(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 60);
	}
	public int SUPPLIESBASE_GetLimit_Trade(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 64);
	}
	public int SUPPLIESBASE_GetLimit_Storage(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 68);
	}
	public int SUPPLIESBASE_GetLimit_Upgrade(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 72);
	}
	public int SUPPLIESBASE_GetLimit_Break(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 76);
	}
	public int SUPPLIESBASE_GetExpiration_Date(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 80);
	}
	public int SUPPLIESBASE_GetFunc_Type_01(int nIndex)
	{
		// The three Func_Type/Func_Value pairs are adjacent 32-bit values at 84/88, 92/96 and
		// 100/104. Pair n starts at byte 84 + (n-1)*8.
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 84);
	}
	public int SUPPLIESBASE_GetFunc_Value_01(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 88);
	}
	public int SUPPLIESBASE_GetFunc_Type_02(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 92);
	}
	public int SUPPLIESBASE_GetFunc_Value_02(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 96);
	}
	public int SUPPLIESBASE_GetFunc_Type_03(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 100);
	}
	public int SUPPLIESBASE_GetFunc_Value_03(int nIndex)
	{
		return memFunc.MEM_ReadInt32(SUPPLIESBASE_pData, nIndex * SUPPLIESBASE_nRecordSize + 104);
	}

	public bool MODEL3DBASE_CheckValid()
	{
		// Covers the MODEL3DBASE block. Its records hold one 32-bit key and two text indices.
		return CheckDataValid(MODEL3DBASE_pData, MODEL3DBASE_nRecordCount * MODEL3DBASE_nRecordSize, MODEL3DBASE_nMAC, byBitmask);
	}
	public int MODEL3DBASE_GetItem_Model_idx(int nIndex)
	{
		// A 32-bit key at byte 0, followed only by the two 16-bit text indices at 4 and 6, so each
		// record needs at least 8 bytes.
		return memFunc.MEM_ReadInt32(MODEL3DBASE_pData, nIndex * MODEL3DBASE_nRecordSize + 0);
	}
	public string MODEL3DBASE_GetNot_Dev_Note(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MODEL3DBASE_pData, nIndex * MODEL3DBASE_nRecordSize + 4));
	}
	public string MODEL3DBASE_GetModel_FileName(int nIndex)
	{
		// The file name is not stored in the record. It comes from the string table through the
		// 16-bit index at byte 6.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MODEL3DBASE_pData, nIndex * MODEL3DBASE_nRecordSize + 6));
	}

	public bool RARITY_SETTINGBASE_CheckValid()
	{
		// Covers the RARITY_SETTINGBASE block, whose fields are packed without alignment padding.
		return CheckDataValid(RARITY_SETTINGBASE_pData, RARITY_SETTINGBASE_nRecordCount * RARITY_SETTINGBASE_nRecordSize, RARITY_SETTINGBASE_nMAC, byBitmask);
	}
	public int RARITY_SETTINGBASE_GetIndex(int nIndex)
	{
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 0);
	}
	public string RARITY_SETTINGBASE_GetRarity_Name(int nIndex)
	{
		// Only one 16-bit text index follows the key here, so the 32-bit fields after it start at
		// byte 6, not 8.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 4));
	}
	public int RARITY_SETTINGBASE_GetRarity_Decision(int nIndex)
	{
		// Read at the unaligned offset 6. The five Option fields follow at 10, 14, 18, 22 and 26,
		// each 4 bytes past the last.
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 6);
	}
	public int RARITY_SETTINGBASE_GetOption_01(int nIndex)
	{
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 10);
	}
	public int RARITY_SETTINGBASE_GetOption_02(int nIndex)
	{
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 14);
	}
	public int RARITY_SETTINGBASE_GetOption_03(int nIndex)
	{
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 18);
	}
	public int RARITY_SETTINGBASE_GetOption_04(int nIndex)
	{
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 22);
	}
	public int RARITY_SETTINGBASE_GetOption_05(int nIndex)
	{
		return memFunc.MEM_ReadInt32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 26);
	}
	public Single RARITY_SETTINGBASE_GetPower_min(int nIndex)
	{
		// The three floats are read as 32-bit values at 30, 34 and 38, so a record needs at least
		// 42 bytes.
		return memFunc.MEM_ReadFloat32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 30);
	}
	public Single RARITY_SETTINGBASE_GetPower_Max(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 34);
	}
	public Single RARITY_SETTINGBASE_GetPower_RankUp(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(RARITY_SETTINGBASE_pData, nIndex * RARITY_SETTINGBASE_nRecordSize + 38);
	}
	
	public bool OPTION_LISTBASE_CheckValid()
	{
		// Covers the OPTION_LISTBASE block, which uses the same packed layout: key, one text
		// index, then 32-bit values from byte 6.
		return CheckDataValid(OPTION_LISTBASE_pData, OPTION_LISTBASE_nRecordCount * OPTION_LISTBASE_nRecordSize, OPTION_LISTBASE_nMAC, byBitmask);
	}
	public int OPTION_LISTBASE_GetIndex(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 0);
	}
	public string OPTION_LISTBASE_GetNot_Dev_Note(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 4));
	}
	public int OPTION_LISTBASE_GetGroup(int nIndex)
	{
		// Group comes after the single text index at byte 4, so it is read from byte 6.
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 6);
	}
	public int OPTION_LISTBASE_GetLimit_LV_min(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 10);
	}
	public int OPTION_LISTBASE_GetLimit_LV_Max(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 14);
	}
	public int OPTION_LISTBASE_GetLimit_Class(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 18);
	}
	public int OPTION_LISTBASE_GetLimit_Slot(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 22);
	}
	public int OPTION_LISTBASE_GetRank_C(int nIndex)
	{
		// The six rank values sit 4 bytes apart from byte 26 (C) to byte 46 (SSS).
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 26);
	}
	public int OPTION_LISTBASE_GetRank_B(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 30);
	}
	public int OPTION_LISTBASE_GetRank_A(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 34);
	}
	public int OPTION_LISTBASE_GetRank_S(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 38);
	}
	public int OPTION_LISTBASE_GetRank_SS(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 42);
	}
	public int OPTION_LISTBASE_GetRank_SSS(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 46);
	}
	public int OPTION_LISTBASE_GetStatistics_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 50);
	}
	public int OPTION_LISTBASE_GetStatistics_Value_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 54);
	}
	public Single OPTION_LISTBASE_GetStatistics_Value_min(int nIndex)
	{
		// The min and max floats at 58 and 62 are the last fields, so records must be at least 66
		// bytes.
		return memFunc.MEM_ReadFloat32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 58);
	}
	public Single OPTION_LISTBASE_GetStatistics_Value_Max(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(OPTION_LISTBASE_pData, nIndex * OPTION_LISTBASE_nRecordSize + 62);
	}
	
 
	public bool OPTION_FIXBASE_CheckValid()
	{
		// Covers the OPTION_FIXBASE block, which also has the key at 0 and one text index at 4.
		return CheckDataValid(OPTION_FIXBASE_pData, OPTION_FIXBASE_nRecordCount * OPTION_FIXBASE_nRecordSize, OPTION_FIXBASE_nMAC, byBitmask);
	}
	public int OPTION_FIXBASE_GetItem_Index(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 0);
	}
	public string OPTION_FIXBASE_GetNot_Dev_Note(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 4));
	}
	public int OPTION_FIXBASE_GetRank_C_Rate(int nIndex)
	{
		// The six per-rank rates run from byte 6 to byte 26 in steps of 4, in the same C-to-SSS
		// order as OPTION_LISTBASE's rank fields.
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 6);
	}
	public int OPTION_FIXBASE_GetRank_B_Rate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 10);
	}
	public int OPTION_FIXBASE_GetRank_A_Rate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 14);
	}
	public int OPTION_FIXBASE_GetRank_S_Rate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 18);
	}
	public int OPTION_FIXBASE_GetRank_SS_Rate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 22);
	}
	public int OPTION_FIXBASE_GetRank_SSS_Rate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 26);
	}
	public int OPTION_FIXBASE_GetRarity_SetOption(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 30);
	}
	public int OPTION_FIXBASE_GetOption_01(int nIndex)
	{
		// Option_01 to Option_05 are at 34, 38, 42, 46 and 50, so option n is at 30 + 4n.
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 34);
	}
	public int OPTION_FIXBASE_GetOption_02(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 38);
	}
	public int OPTION_FIXBASE_GetOption_03(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 42);
	}
	public int OPTION_FIXBASE_GetOption_04(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 46);
	}
	public int OPTION_FIXBASE_GetOption_05(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_FIXBASE_pData, nIndex * OPTION_FIXBASE_nRecordSize + 50);
	}
	

	public bool OPTION_SETITEMBASE_CheckValid()
	{
		// Covers the OPTION_SETITEMBASE block. Unlike the other tables, every field in its records
		// is a 32-bit value at a 4-byte step.
		return CheckDataValid(OPTION_SETITEMBASE_pData, OPTION_SETITEMBASE_nRecordCount * OPTION_SETITEMBASE_nRecordSize, OPTION_SETITEMBASE_nMAC, byBitmask);
	}
	public int OPTION_SETITEMBASE_GetIndex(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 0);
	}
	public int OPTION_SETITEMBASE_GetSet_Index(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 4);
	}
	public int OPTION_SETITEMBASE_GetSet_Name(int nIndex)
	{
		// Set_Name is read as a raw 32-bit integer at byte 8 and returned as is. It is not looked
		// up in the string table, unlike the string-returning getters.
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 8);
	}
	public int OPTION_SETITEMBASE_GetComposition_Number(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 12);
	}
	public int OPTION_SETITEMBASE_GetOption_01(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 16);
	}
	public int OPTION_SETITEMBASE_GetOption_02(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 20);
	}
	public int OPTION_SETITEMBASE_GetOption_03(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 24);
	}
	public int OPTION_SETITEMBASE_GetOption_04(int nIndex)
	{
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 28);
	}
	
	public int OPTION_SETITEMBASE_GetOption_05(int nIndex)
	{
		// Option_05 at byte 32 is the last field, so records need at least 36 bytes.
		return memFunc.MEM_ReadInt32(OPTION_SETITEMBASE_pData, nIndex * OPTION_SETITEMBASE_nRecordSize + 32);
	}
	
	public bool PACKAGEBASE_CheckValid()
	{
		// Covers the PACKAGEBASE block: a key, one text index at 4, then 32-bit values from byte
		// 6.
		return CheckDataValid(PACKAGEBASE_pData, PACKAGEBASE_nRecordCount * PACKAGEBASE_nRecordSize, PACKAGEBASE_nMAC, byBitmask);
	}
	public int PACKAGEBASE_GetIndex(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 0);
	}
	public string PACKAGEBASE_GetNOT_Dev_Note(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 4));
	}
	public int PACKAGEBASE_GetKeyItem_Index(int nIndex)
	{
		// Starts at byte 6, right after the 16-bit note index. The remaining fields step by 4 up
		// to Result_Count_Max at 38.
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 6);
	}
	public int PACKAGEBASE_GetKeyItem_Number(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 10);
	}
	public int PACKAGEBASE_GetPackage_GroupMain(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 14);
	}
	public int PACKAGEBASE_GetPackage_Group_Sub(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 18);
	}
	public int PACKAGEBASE_GetResult_Rate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 22);
	}
	public int PACKAGEBASE_GetResult_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 26);
	}
	public int PACKAGEBASE_GetResult_Item_index(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 30);
	}
	/// <summary>
	/// Result_Count_min and Result_Count_Max, at 34 and 38, bound a range. Nothing here checks
	/// their order.
	/// </summary>
	public int PACKAGEBASE_GetResult_Count_min(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 34);
	}
	public int PACKAGEBASE_GetResult_Count_Max(int nIndex)
	{
		return memFunc.MEM_ReadInt32(PACKAGEBASE_pData, nIndex * PACKAGEBASE_nRecordSize + 38);
	}
	
	public bool CASHSHOPBASE_CheckValid()
	{
		// Covers the CASHSHOPBASE block, which uses the EQUIPBASE-style layout with two text
		// indices at 4 and 6.
		return CheckDataValid(CASHSHOPBASE_pData, CASHSHOPBASE_nRecordCount * CASHSHOPBASE_nRecordSize, CASHSHOPBASE_nMAC, byBitmask);
	}
	public int CASHSHOPBASE_GetIndex(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 0);
	}
	public string CASHSHOPBASE_GetName(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 4));
	}
	public string CASHSHOPBASE_GetDescription(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 6));
	}
	public int CASHSHOPBASE_GetIcon(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 8);
	}
	public int CASHSHOPBASE_GetCategory(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 12);
	}
	public int CASHSHOPBASE_GetEvent_Type(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 16);
	}
	public int CASHSHOPBASE_GetEvent_Period_Start(int nIndex)
	{
		// The period start and end are plain 32-bit integers. No conversion to a time type is done
		// here.
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 20);
	}
	public int CASHSHOPBASE_GetEvent_Period_End(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 24);
	}
	public int CASHSHOPBASE_GetEvent_DiscountRate(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 28);
	}
	public int CASHSHOPBASE_GetEvent_Number(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 32);
	}
	public int CASHSHOPBASE_GetLimit_LV_min(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 36);
	}
	public int CASHSHOPBASE_GetLimit_LV_Max(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 40);
	}
	public int CASHSHOPBASE_GetLimit_Class(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 44);
	}
	public int CASHSHOPBASE_GetLimit_SendGift(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 48);
	}
	
	public int CASHSHOPBASE_GetItem_Index_01(int nIndex)
	{
		// The ten item slots are consecutive 32-bit values. Slot n is at 48 + 4n, so slot 10 ends
		// at byte 92 and records must be at least 92 bytes.
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 52);
	}
	public int CASHSHOPBASE_GetItem_Index_02(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 56);
	}
	public int CASHSHOPBASE_GetItem_Index_03(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 60);
	}
	public int CASHSHOPBASE_GetItem_Index_04(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 64);
	}
	public int CASHSHOPBASE_GetItem_Index_05(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 68);
	}
	public int CASHSHOPBASE_GetItem_Index_06(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 72);
	}
	public int CASHSHOPBASE_GetItem_Index_07(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 76);
	}
	public int CASHSHOPBASE_GetItem_Index_08(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 80);
	}
	public int CASHSHOPBASE_GetItem_Index_09(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 84);
	}
	public int CASHSHOPBASE_GetItem_Index_10(int nIndex)
	{
		return memFunc.MEM_ReadInt32(CASHSHOPBASE_pData, nIndex * CASHSHOPBASE_nRecordSize + 88);
	}
	public static CExcelData_Item instance
	{
		get
		{
			// The shared object is made on first access by its constructor alone. Callers still
			// have to call Create and MEMORYTEXT_Create on it.
			if (null == m_Instance)
				m_Instance = new CExcelData_Item();
			return m_Instance;
		}
	}
	public bool Create()
	{
		// LoadGameData must come first because it sets EXCELDATA_pData and byBitmask, which every
		// CreateGameData call reads. A failed file MAC does not stop loading; it only clears
		// bValid.
		if (false == LoadGameData())
			return false;

		//Create
		if (false == CreateGameData(0, out EQUIPBASE_pData, ref EQUIPBASE_nRecordCount, ref EQUIPBASE_nRecordSize, ref EQUIPBASE_nMAC))
			return false;
		// Sheets are taken by position in the file: 0 equip, 1 supplies, 2 model3d, 3 rarity, 4
		// option list, 5 option fix, 6 set item, 7 package, 8 cash shop. The first failure returns
		// false and leaves every later table's array unset.
		if (false == CreateGameData(1, out SUPPLIESBASE_pData, ref SUPPLIESBASE_nRecordCount, ref SUPPLIESBASE_nRecordSize, ref SUPPLIESBASE_nMAC))
			return false;
		if (false == CreateGameData(2, out MODEL3DBASE_pData, ref MODEL3DBASE_nRecordCount, ref MODEL3DBASE_nRecordSize, ref MODEL3DBASE_nMAC))
			return false;
		if (false == CreateGameData(3, out RARITY_SETTINGBASE_pData, ref RARITY_SETTINGBASE_nRecordCount, ref RARITY_SETTINGBASE_nRecordSize, ref RARITY_SETTINGBASE_nMAC))
			return false;
		if (false == CreateGameData(4, out OPTION_LISTBASE_pData, ref OPTION_LISTBASE_nRecordCount, ref OPTION_LISTBASE_nRecordSize, ref OPTION_LISTBASE_nMAC))
			return false;
		if (false == CreateGameData(5, out OPTION_FIXBASE_pData, ref OPTION_FIXBASE_nRecordCount, ref OPTION_FIXBASE_nRecordSize, ref OPTION_FIXBASE_nMAC))
			return false;
		if (false == CreateGameData(6, out OPTION_SETITEMBASE_pData, ref OPTION_SETITEMBASE_nRecordCount, ref OPTION_SETITEMBASE_nRecordSize, ref OPTION_SETITEMBASE_nMAC))
			return false;
		if (false == CreateGameData(7, out PACKAGEBASE_pData, ref PACKAGEBASE_nRecordCount, ref PACKAGEBASE_nRecordSize, ref PACKAGEBASE_nMAC))
			return false;
		if (false == CreateGameData(8, out CASHSHOPBASE_pData, ref CASHSHOPBASE_nRecordCount, ref CASHSHOPBASE_nRecordSize, ref CASHSHOPBASE_nMAC))
			return false;

		// Text tables are not loaded here. MEMORYTEXT_Create is a separate call and is needed
		// before any string getter returns text.
		return true;
	}
	private bool LoadGameData()
	{
		byte[] tempData;
		// The returned size is ignored. The rest of the method assumes the file has at least 8
		// bytes for the MAC and key at its end.
		EXCELDATA_LoadFullFile(strDataFileName, out tempData);
		
		byte [] tempMask = new byte [4];
		uint tempMac;
		
		// The 4 bytes at Length-8 hold the file's stored MAC. BitConverter builds the uint in the
		// machine's byte order.
		for( int i =0 ; i < 4 ; ++i )
			tempMask[i] = tempData[tempData.Length - 8 + i];		
		tempMac = System.BitConverter.ToUInt32(tempMask, 0);
		
		// The same buffer is refilled with the last 4 bytes, which act as the key for checking the
		// file's first Length-8 bytes.
		for( int i =0 ; i < 4 ; ++i )
			tempMask[i] = tempData[tempData.Length - 4 + i];		
		// The result is kept only through bValid. Loading goes on whatever the outcome.
		CheckDataValid(tempData, tempData.Length - 8, tempMac, tempMask);

		// Each key byte is mixed with its neighbour and a random value. Unity's int Random.Range
		// excludes its upper bound, giving 0 to 254. The buffer is updated in place, so step 3
		// uses the new byte 0, not the original.
		for( int i =0 ; i < 4 ; ++i )
			tempMask[i]= (byte) (tempMask[i] ^ tempMask[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));
		// Because the random mix changes on every load, each table MAC computed in CreateGameData
		// is tied to this session's key.
		byBitmask = tempMask;
		
		// Only the reference is stored; the sheets are copied out of it by CreateGameData.
		EXCELDATA_pData = tempData;
		return true;
	}
	
	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		//Convert
		uint nCount, nSheetNameOffset, nSheetNameSize;
		byte[] pData, pTemp;
		int nPosition = 0;

		ppGameData = null;

		// ppGameData is already null, so every early return leaves the table unset.
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pData = EXCELDATA_pData;
		pTemp = pData;
		// The file starts with a 16-bit sheet count. The _S readers move nPosition forward, so
		// after this read it is 2.
		nCount = memFunc.MEM_ReadUint16_S(pTemp, ref nPosition);
		// With a count of 9, indices 0 to 8 pass and 9 is rejected.
		if ((nSheetIndex + 1) > (int)nCount)
			return false;

		// The offset table holds count+1 entries of 3 bytes. Skipping 3*index lands on this
		// sheet's entry, and the next read takes the following entry.
		memFunc.MEM_Skip_S(pTemp, ref nPosition, nSheetIndex * 3);
		nSheetNameOffset = memFunc.MEM_ReadUint24_S(pTemp, ref nPosition);
		nSheetNameSize = memFunc.MEM_ReadUint24_S(pTemp, ref nPosition) - nSheetNameOffset;

		nPosition = 0;
		// Sheet data starts after the 2-byte count and the (count+1)*3-byte table, then at the
		// sheet's offset. With 9 sheets and offset 500 that is 2+30+500 = 532.
		memFunc.MEM_Skip_S(pTemp, ref nPosition, 2 + (3 * (int)(nCount + 1)) + (int)nSheetNameOffset);
		
		// Each sheet begins with a 32-bit record count, truncated here to 16 bits, then a 16-bit
		// record size. The records follow right after.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref nPosition);
		pRecordSize = memFunc.MEM_ReadUint16_S(pTemp, ref nPosition);
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		// The records are copied into a new array, so the getters never index into the shared file
		// buffer.
		Buffer.BlockCopy(pTemp, nPosition, ppGameData, 0, pRecordCount * pRecordSize);

		// The MAC is computed from the copy just made, using the session key, and is later
		// compared by the matching CheckValid method.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
		
		return true;
	}
	
	
	public bool MEMORYTEXT_Create()
	{
		// The count is written into the ref field only if loading reaches that step. Until this
		// succeeds, MEMORYTEXT_GetText returns null for every index.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	public string MEMORYTEXT_GetText(int nIndex)
	{
		// The 16-bit indices stored in the records are never negative, so comparing against the
		// count is the bound that decides between text and null.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
			
		return null;
	}	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int startEntryPos, endEntryPos, nSize;

		// The offset table starts after the 4-byte count. String i is bounded by entries i and
		// i+1, so index 2 uses entries at bytes 10 and 13.
		startEntryPos = 4 + (nIndex * 3);
		endEntryPos = 4 + ((nIndex + 1) * 3);
	
		// The offsets are absolute positions in the whole text file, which is why pData is indexed
		// with them directly.
		int nPosition = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
		int nPositionEnd = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);

		// The first string's range begins with 2 extra bytes that are stepped over, so its length
		// is 2 bytes shorter than the raw offset gap.
		if (0 == nIndex)
			nPosition += 2;
		
		// With offsets 100 and 120 this is 20 bytes, giving 10 chars. An odd byte count loses its
		// last byte to the integer division.
		nSize = (nPositionEnd - nPosition);
		char[] temp = new char[nSize / 2];
		// Buffer.BlockCopy counts bytes, so nSize bytes fill nSize/2 chars, decoded as 2-byte
		// UTF-16 units.
		Buffer.BlockCopy(pData, nPosition, temp, 0, temp.Length * 2);

		int count = 0;
		// The text ends at the first '\r'. If there is none, the whole buffer is kept.
		for (; count < temp.Length; ++count)
		{
			if(temp[count] == '\r')
				break;
		}
		
		
		// Only the chars before the first '\r' are copied, so a string whose first char is '\r'
		// comes back empty.
		char[] temp2 = new char[count];
		Buffer.BlockCopy(temp, 0, temp2, 0, temp2.Length * 2);
		
		return new string(temp2);
	}
	
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nFileSize;
		byte[] pFile = null;
		ppData = null;
		
		int nPosition;
		nFileSize = 0;
		nPosition = 0;



		// The returned value is the file length, which is then used as the copy size.
		nFileSize = EXCELDATA_LoadFullFile(pName, out pFile);
		if (nFileSize < 0)
			return false;

		ppData = new byte[nFileSize];
		// ppData gets its own copy; pFile is used only to read the header below.
		Buffer.BlockCopy(pFile, 0, ppData, 0, nFileSize);


		nPosition = 0;
		// The first 4 bytes of the text file are the string count, and only the low 16 bits are
		// kept.
		pRecordCount = ((ushort)memFunc.MEM_ReadUint32_S(pFile, ref nPosition));
		
		return true;
	}
	// Data 가져오기
	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int i;
		int nSize;
		// Resources.Load returns null when no asset exists at the path, and reading .bytes from a
		// null reference then throws NullReferenceException.
		TextAsset textAsset = (Resources.Load("Data/" + pName) as TextAsset);
		System.IO.Stream reader = new MemoryStream(textAsset.bytes);
		ppData = null;

		nSize = (int)reader.Length;
		ppData = new byte[nSize];

		i = 0;

		// The stream is copied one byte at a time into an array of its full length, so on return
		// ppData holds every byte of the asset.
		while (reader.Position < reader.Length)
		{
			ppData[i] = (byte)reader.ReadByte();
			++i;
		}

		reader.Close();
				

		// The full byte length is returned, which LoadMemoryText uses as its copy size.
		return nSize;
	}
}
