/*
 * Loads an encrypted-looking binary skill table and its companion string table from asset-bundle
 * text assets, then serves typed per-record field reads at fixed byte offsets. Create() must run
 * first: LoadGameData reads the whole data file, verifies its trailing MAC and derives a per-run
 * key, then CreateGameData copies one sheet's records out and stores a MAC of them under that key.
 * String fields hold a 16-bit index into the text table, which MEMORYTEXT_Create must load
 * separately. The bValid flag is shared by every check and, once cleared, stays false for the
 * lifetime of the instance.
 */
using System;
using System.IO;
using MemFunction;
using UnityEngine;

public class CExcelData_SKILL_DATA
{
	/// <summary>
	/// Only sets up state; no file is read until Create and MEMORYTEXT_Create are called.
	/// </summary>
	public CExcelData_SKILL_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new CMemFunc();
		bValid = true;

		strTextFileName = "text_SKILL_DATA";
		strDataFileName = "gamedata_SKILL_DATA";
	}

	//##################### MemFunction #####################
	private byte[] EXCELDATA_pData;

	/// <summary>
	/// Provides every raw read, skip and MAC routine used below; the _S reads take the position by
	/// ref and the code relies on them advancing it.
	/// </summary>
	private CMemFunc memFunc;

	//#################### TEXT MEMORY ####################
	private byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Taken from the first four bytes of the text file and truncated to 16 bits; stays 0 until
	/// MEMORYTEXT_Create succeeds, so MEMORYTEXT_GetText returns null for every index before then.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	// #################### STance Excel ####################

	private string strDataFileName;

	//************************** Secure Game Data **************************
	private byte[] byBitmask;
	/// <summary>
	/// Starts true and is only ever ANDed with later results, so a single failed check is never
	/// undone.
	/// </summary>
	private bool bValid;

	public ushort SKILL_DATABASE_nRecordCount;
	/// <summary>
	/// Read from the sheet header; the getters below read up to byte 111 of a record, so records
	/// must be at least 112 bytes or fields spill into the next record.
	/// </summary>
	public ushort SKILL_DATABASE_nRecordSize;
	private byte[] SKILL_DATABASE_pData;
	/// <summary>
	/// MAC of the copied records computed at load time under byBitmask, compared again by
	/// SKILL_DATABASE_CheckValid to detect later changes to SKILL_DATABASE_pData.
	/// </summary>
	private uint SKILL_DATABASE_nMAC;

	public bool IsValid()
	{
		return bValid;
	}

	//************************ Secure Game Data Validity ************************
	private bool CheckDataValid(byte[] data, int len, uint nMAC,byte[] key)
	{
		// Computes the MAC of the first len bytes of data under key and folds the comparison into
		// bValid, returning the accumulated flag rather than this check's own result.
		return this.bValid = this.bValid & memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		SKILL_DATABASE_CheckValid();
		return bValid;
	}

	public bool SKILL_DATABASE_CheckValid()
	{
		// The length checked is count times size, exactly the region copied in CreateGameData, and
		// the key is the same byBitmask used then, so an unmodified buffer matches within the same
		// run.
		return CheckDataValid(SKILL_DATABASE_pData, SKILL_DATABASE_nRecordCount * SKILL_DATABASE_nRecordSize, SKILL_DATABASE_nMAC, byBitmask);
	}

	public uint SKILL_DATABASE_GetSKILL_CODE(int nIndex)
	{
		// Each getter addresses record nIndex at nIndex times the record size plus a fixed field
		// offset; no bounds check is made here. With a record size of 112 and nIndex 3, this field
		// is read at byte 336.
		return memFunc.MEM_ReadUint32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 0);
	}

	public ushort SKILL_DATABASE_GetNEXT_SKILL(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 4);
	}
	
	public string SKILL_DATABASE_GetNOT_TYPE(int nIndex)
	{
		// String-typed getters read a 16-bit text index at the field offset and resolve it through
		// MEMORYTEXT_GetText, returning null when the index is beyond the loaded text count.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 6));
	}
	
	public string SKILL_DATABASE_GetNOT_2(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 8));
	}
	
	public string SKILL_DATABASE_GetSKILL_NAME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 10));
	}
	
	public string SKILL_DATABASE_GetSKILL_HISTORY(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 12));
	}
	
	public string SKILL_DATABASE_GetNOT_SKILL_HISTORY(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 14));
	}
	
	public string SKILL_DATABASE_GetSKILL_AFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 16));
	}
	
	public byte SKILL_DATABASE_GetCLASS_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 18);
	}
	
	public byte SKILL_DATABASE_GetSKILL_LV(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 19);
	}
	
	public byte SKILL_DATABASE_GetREQUIRE_USE_STATE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 20);
	}
	
	public byte SKILL_DATABASE_GetSKILL_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 21);
	}
	
	public byte SKILL_DATABASE_GetCASTING_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 22);
	}
	
	public byte SKILL_DATABASE_GetTARGET_STATE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 23);
	}
	
	public byte SKILL_DATABASE_GetTARGET_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 24);
	}

	public byte SKILL_DATABASE_GetTARGET_CONDITION_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 25);
	}
	
	public byte SKILL_DATABASE_GetACTION_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 26);
	}
	
	public string SKILL_DATABASE_GetCASTING_TIME(int nIndex)
	{
		// Field offsets from here on are odd, so the layout is packed with no alignment between
		// fields.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 27));
	}
	
	public ushort SKILL_DATABASE_GetNOT_SKILL_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 29);
	}
	
	public float SKILL_DATABASE_GetNOT_ATTACK_SPEED(int nIndex)
	{
		// Reads four bytes at offset 31 as a 32-bit float through CMemFunc.
		return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 31);
	}
	
	public float SKILL_DATABASE_GetCOOL_TIME(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 35);
	}
	
	public byte SKILL_DATABASE_GetDIRECTION(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 39);
	}
	
	public float SKILL_DATABASE_GetAREA_SIZE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 40);
	}
	
	public ushort SKILL_DATABASE_GetAREA_ANGLE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 44);
	}
	
	public ushort SKILL_DATABASE_GetSKILL_DISTANCE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 46);
	}
	
	public ushort SKILL_DATABASE_GetDISTANCE_RANGE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 48);
	}
	
	public string SKILL_DATABASE_GetNOT_AFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 50));
	}
	
	public string SKILL_DATABASE_GetNOT_VALUE1(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 52));
	}
	
	public string SKILL_DATABASE_GetSYSTEM_AFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 54));
	}
	
	public string SKILL_DATABASE_GetSTOP_TIME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 56));
	}
	
	public string SKILL_DATABASE_GetNOT_D_1(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 58));
	}
	
	public string SKILL_DATABASE_GetLINK_SKILL(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 60));
	}
	
	public string SKILL_DATABASE_GetNOT_VALUE2(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 62));
	}
	
	public string SKILL_DATABASE_GetCHAIN_CONDITION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 64));
	}
	
	public string SKILL_DATABASE_GetCHAIN_AFFCTE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 66));
	}
	
	public byte SKILL_DATABASE_GetBUFF_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 68);
	}
	
	public byte SKILL_DATABASE_GetBUFF_TRAIT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 69);
	}
	
	public byte SKILL_DATABASE_GetBUFF_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 70);
	}
	
	public byte SKILL_DATABASE_GetBUFF_LV(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 71);
	}
	
	public float SKILL_DATABASE_GetNOT_BUFF_TIME(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 72);
	}
	
	public string SKILL_DATABASE_GetBUFF_TIME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 76));
	}
	
	public byte SKILL_DATABASE_GetBUFF_DEAD(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 78);
	}
	
	public byte SKILL_DATABASE_GetBUFF_LOGOUT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 79);
	}
	
	public byte SKILL_DATABASE_GetBUFF_STAGE_OUT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 80);
	}
	
	public byte SKILL_DATABASE_GetBUFF_HIT_CANCEL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 81);
	}
	
	public byte SKILL_DATABASE_GetBUFF_ATT_CONTROL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 82);
	}
	
	public byte SKILL_DATABASE_GetBUFF_MOVE_CONTROL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 83);
	}
	
	public byte SKILL_DATABASE_GetBUFF_ITEM_CONTROL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 84);
	}
	
	public byte SKILL_DATABASE_GetBUFF_SKILL_CONTROL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 85);
	}
	
	public ushort SKILL_DATABASE_GetSKILL_ICON(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 86);
	}
	
	public string SKILL_DATABASE_GetSKILL_ANIMATION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 88));
	}
	
	public string SKILL_DATABASE_GetSKILL_SOUND(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 90));
	}
	
	public string SKILL_DATABASE_GetSKILL_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 92));
	}
	
	public string SKILL_DATABASE_GetSKILL_HIT_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 94));
	}
	
	public string SKILL_DATABASE_GetBUFF_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 96));
	}
	
	public ushort SKILL_DATABASE_GetGUIDE_EFFECT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 98);
	}
	
	public string SKILL_DATABASE_GetPROJECTILE_SPEED(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 100));
	}
	
	public string SKILL_DATABASE_GetPROJECTILE_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 102));
	}
	
	public byte SKILL_DATABASE_GetTARGET_CHASE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 104);
	}
	
	public byte SKILL_DATABASE_GetSKILL_CANCEL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 105);
	}
	
	public byte SKILL_DATABASE_GetHIT_CANCEL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 106);
	}
	
	public string SKILL_DATABASE_GetHIT_ANI(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 107));
	}
	
	public byte SKILL_DATABASE_GetDIRECTION_CONTROL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 109);
	}
	
	public byte SKILL_DATABASE_GetATTACK_PUSH(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 110);
	}
	
	public byte SKILL_DATABASE_GetADD_CLASS_BUFF(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 111);
	}


	static CExcelData_SKILL_DATA m_Instance = null;
	public static CExcelData_SKILL_DATA instance
	{
		get
		{
			// Lazily creates the single shared instance on first access; the instance is not
			// loaded until Create is called on it.
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_SKILL_DATA();
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Loading the whole file must happen before sheet extraction, because CreateGameData depends
	/// on EXCELDATA_pData and byBitmask set by LoadGameData; only sheet 0 is extracted.
	/// </summary>
	public bool Create()
	{
		if (!LoadGameData())
			return false;

		if (!CreateGameData(0, out SKILL_DATABASE_pData, ref SKILL_DATABASE_nRecordCount, ref SKILL_DATABASE_nRecordSize, ref SKILL_DATABASE_nMAC))
			return false;

		return true;
	}
	
	private bool LoadGameData()
	{
		byte[] pData = null;
		// The file ends with eight extra bytes: a four-byte MAC followed by a four-byte key, both
		// excluded from the MAC'd region.
		int nBytes = EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] pBitmask = new byte[4];

		for (int i = 0; i < 4; i++)
		{
			pBitmask[i] = pData[nBytes - 8 + i];
		}

		// BitConverter uses the platform's byte order to assemble the stored MAC.
		uint nMAC = System.BitConverter.ToUInt32(pBitmask, 0);

		for (int i = 0; i < 4; i++)
		{
			pBitmask[i] = pData[nBytes - 4 + i];
		}

		// Verifies the body (everything before the trailing eight bytes) against the stored MAC
		// using the stored key; a mismatch only clears bValid and loading still continues.
		CheckDataValid(pData, nBytes - 8, nMAC, pBitmask);

		// Scrambles the key with the next byte in a circular order and a random value from 0 to
		// 254, so the key used for in-memory MACs differs from the file key and from run to run.
		for (int i = 0; i < 4; i++)
		{
			pBitmask[i] = (byte)(pBitmask[i] ^ pBitmask[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}

		// The scrambled key is kept for both the MAC computed in CreateGameData and every later
		// CheckValid call, so the two stay consistent for this instance.
		byBitmask = pBitmask;
		EXCELDATA_pData = pData;

		return true;
	}

	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		uint nTableCount;
		uint nSheetOffset;
		uint nSheetSize;
		int nNdx = 0;
		
		byte[] pData;
		byte[] pBlock;
		
		ppGameData = null;
		
		if (nSheetIndex < 0
		    || EXCELDATA_pData == null)
		{ return false; }
		
		pData = EXCELDATA_pData;
		pBlock = pData;
		// The file begins with a 16-bit sheet count followed by count plus one 24-bit offsets,
		// where sheet i spans from entry i to entry i plus one.
		nTableCount = memFunc.MEM_ReadUint16_S(pBlock, ref nNdx);
		
		if (nSheetIndex >= nTableCount)
		{ return false; }
		
		// Skips three bytes per preceding offset entry to reach entry nSheetIndex; reading the
		// following entry gives the sheet's end.
		memFunc.MEM_Skip_S(pBlock, ref nNdx, 3 * (nSheetIndex));
		nSheetOffset = memFunc.MEM_ReadUint24_S(pBlock, ref nNdx);
		nSheetSize = memFunc.MEM_ReadUint24_S(pBlock, ref nNdx) - nSheetOffset;
		
		nNdx = 0;
		// Sheet bodies start after the header of 2 plus 3 times (count plus 1) bytes; with one
		// sheet at offset 0 the body begins at byte 8.
		memFunc.MEM_Skip_S(pBlock, ref nNdx, (2 + 3 * ((int)nTableCount + 1) + (int)nSheetOffset));
		
		// Each sheet body starts with a 32-bit record count, truncated here to 16 bits, followed
		// by a 16-bit record size and then the packed records.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pBlock, ref nNdx);
		pRecordSize = memFunc.MEM_ReadUint16_S(pBlock, ref nNdx);
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		
		Buffer.BlockCopy(pBlock, nNdx, ppGameData, 0, pRecordCount * pRecordSize);
		// Records are copied into their own array so the MAC covers only the table, independent of
		// the whole-file buffer.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
		
		return true;
	}

	// ############################ CREATE GAME # ############################

	// ############################ Text Excel ############################

	//****** Text Data ******
	public bool MEMORYTEXT_Create()
	{
		// Must be called before any string getter; a failed load leaves the text count at 0.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	
	public string MEMORYTEXT_GetText(int nIndex)
	{
		// The index comes from a 16-bit field and is never negative, so only the upper bound needs
		// checking.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		else
			return null;
	}

	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// Text offsets are 24-bit entries after the four-byte count; text i runs from entry i to
		// entry i plus one, so the table needs one more entry than texts.
		int nNdx0 = 4 + nIndex * 3;
		int nNdx1 = 4 + (nIndex + 1) * 3;

		int nLen = 0;
		int nTextSize;

		int nOffset0 = (int)memFunc.MEM_ReadUint24(pData, nNdx0);
		int nOffset1 = (int)memFunc.MEM_ReadUint24(pData, nNdx1);

		// The first text skips two leading bytes of its range before characters are taken.
		if (nIndex == 0)
		{ nOffset0 += 2; }

		// The byte span is copied as two-byte characters; for offsets 10 and 20 that is 10 bytes,
		// giving five characters, and an odd trailing byte is dropped.
		nTextSize = nOffset1 - nOffset0;

		char[] pBlock = new char[nTextSize / 2];
		Buffer.BlockCopy(pData, nOffset0, pBlock, 0, pBlock.Length * 2);

		// Truncates at the first carriage return, so only text before it is returned; with none
		// the whole span is kept.
		for (nLen = 0; nLen < pBlock.Length; nLen++)
		{
			if (pBlock[nLen] == '\r')
				break;
		}

		char[] pNewBlock = new char[nLen];
		Buffer.BlockCopy(pBlock, 0, pNewBlock, 0, pNewBlock.Length * 2);

		return new string(pNewBlock);
	}
	
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nBytes, nOffset;
		byte[] pTemp = null;
		ppData = null;
		nOffset = 0;
		nBytes = 0;
		
		nBytes = EXCELDATA_LoadFullFile(pName, out pTemp);
		if (nBytes < 0)
		{ return false; }
		
		ppData = new byte[nBytes];
		// Keeps a separate copy of the whole file, including the leading count, so the offsets
		// above stay relative to the file start.
		Buffer.BlockCopy(pTemp, 0, ppData, 0, nBytes);
		
		nOffset = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref nOffset);

		return true;
	}
	
	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nCnt, nIndex;
		
		// Looks up the asset by prefixing Data/ to the name and casting the result to TextAsset.
		TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;

		Stream stream = new MemoryStream(textAsset.bytes);

		ppData = null;
		nCnt = (int)stream.Length;
		ppData = new byte[nCnt];
		
		// Copies the stream one byte at a time into an array sized to the stream length, and
		// returns that length as the byte count.
		for (nIndex = 0; stream.Position < stream.Length; nIndex++)
			ppData[nIndex] = (byte)stream.ReadByte();

		stream.Close();
		
		return nCnt;
	}

}
