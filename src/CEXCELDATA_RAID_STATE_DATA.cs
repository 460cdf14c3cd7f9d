/*
 * Loads one packed binary table of fixed-size records holding only integer fields, each read at a
 * fixed byte offset. Create reads the full data file, checks it against the MAC in its trailing
 * eight bytes, turns the file key into a randomized in-memory key, copies sheet 0's records and
 * records their MAC. CheckAllData hashes the records again, and a mismatch clears bValid for good
 * because the flag is only and-ed. None of this table's getters reads text, but MEMORYTEXT_Create
 * and MEMORYTEXT_GetText can still load and look up strings from the paired text file.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_RAID_STATE_DATA
{
	/// <summary>
	/// Holds the entire data file after LoadGameData, including the stored MAC and key at its end.
	/// </summary>
	private byte[]			EXCELDATA_pData					= null;
	private byte[]			MEMORYTEXT_pData				= null;
	/// <summary>
	/// Zero until MEMORYTEXT_Create loads the text file; until then MEMORYTEXT_GetText returns null
	/// for every index.
	/// </summary>
	private ushort			MEMORYTEXT_nRecordCount			= 0;
	private string			strTextFileName					= "text_RAID_STATE_DATA";
	private string			strDataFileName					= "gamedata_RAID_STATE_DATA";
	private MemFunction.CMemFunc memFunc					= new MemFunction.CMemFunc();

	/// <summary>
	/// Key for the record MAC, derived at load time with a random mix; it stays null before
	/// LoadGameData.
	/// </summary>
	private byte[]			byBitmask						= null;
	/// <summary>
	/// Once false it stays false, since every check and-s into it.
	/// </summary>
	private bool			bValid							= true;

	public ushort			RAID_STATE_DATABASE_nRecordCount;
	public ushort			RAID_STATE_DATABASE_nRecordSize;
	private byte[]			RAID_STATE_DATABASE_pData			= null;
	/// <summary>
	/// Set from the copied records when they are created; a later hash over the same span must
	/// equal it.
	/// </summary>
	private uint			RAID_STATE_DATABASE_nMAC			= 0;


	public CExcelData_RAID_STATE_DATA() { }

	public bool IsValid()
	{
		return bValid;
	}

	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The result is the combined flag, so a match here still returns false after any earlier
		// mismatch.
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}
	public bool CheckAllData()
	{
		RAID_STATE_DATABASE_CheckValid();

		return bValid; 
	}


	// RAID_STATE_DATABASE -----------------------------------------
	public bool RAID_STATE_DATABASE_CheckValid()
	{
		// Hashes exactly record count times record size bytes, the span CreateGameData hashed.
		return CheckDataValid(RAID_STATE_DATABASE_pData, RAID_STATE_DATABASE_nRecordCount * RAID_STATE_DATABASE_nRecordSize, RAID_STATE_DATABASE_nMAC, byBitmask);
	}
	/// <summary>
	/// Offsets 0, 2, 4 and 6 hold 2-byte fields and offsets 8 to 11 hold 1-byte fields. For index 3
	/// with a 12-byte record, GetGROOGY_TIME reads byte 3 * 12 + 8 = 44.
	/// </summary>
	public ushort RAID_STATE_DATABASE_GetINDEX( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 0);
	}
	public ushort RAID_STATE_DATABASE_GetGROGGY_SKILL( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 2);
	}
	public ushort RAID_STATE_DATABASE_GetFURY_SKILL( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 4);
	}
	public ushort RAID_STATE_DATABASE_GetCONDITION_MAX( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 6);
	}
	public byte RAID_STATE_DATABASE_GetGROOGY_TIME( int nIndex )
	{
		return memFunc.MEM_ReadUint8(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 8);
	}
	public byte RAID_STATE_DATABASE_GetCONDITION_CUT( int nIndex )
	{
		return memFunc.MEM_ReadUint8(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 9);
	}
	public byte RAID_STATE_DATABASE_GetFURY_FIRST_BUFF( int nIndex )
	{
		return memFunc.MEM_ReadUint8(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 10);
	}
	public byte RAID_STATE_DATABASE_GetFURY_SECOND_BUFF( int nIndex )
	{
		return memFunc.MEM_ReadUint8(RAID_STATE_DATABASE_pData, nIndex * RAID_STATE_DATABASE_nRecordSize + 11);
	}
	//-------------------------------------------
	private static CExcelData_RAID_STATE_DATA m_Instance;

	/// <summary>
	/// Made on first use; Create still has to run before any getter has records to read.
	/// </summary>
	public static CExcelData_RAID_STATE_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_RAID_STATE_DATA();
			}
			return m_Instance;
		}
	}
	//-------------------------------------------
	public bool Create()
	{
		// CreateGameData needs byBitmask and the file bytes that LoadGameData leaves behind, so
		// this order is fixed. A failed file MAC still lets Create return true.
		if (!LoadGameData())
			return false;
		if (!CreateGameData(0, out RAID_STATE_DATABASE_pData, ref RAID_STATE_DATABASE_nRecordCount, ref RAID_STATE_DATABASE_nRecordSize, ref RAID_STATE_DATABASE_nMAC))
			return false;
		return true;
	}

	//-------------------------------------------
	private bool LoadGameData()
	{
		byte[] dst;

		// The file must be at least eight bytes long for the tail reads below.
		EXCELDATA_LoadFullFile(strDataFileName, out dst);

		byte[] key	= new byte[4];
		uint nMAC;
		// Bytes Length - 8 to Length - 5 form the stored MAC, in BitConverter's platform byte
		// order, and the final four bytes are the file key.
		for (int i = 0; i < 4; ++i)
		{
			key[i]	= dst[dst.Length - 8 + i];
		}
		nMAC		= BitConverter.ToUInt32(key, 0);
		for (int i = 0; i < 4; ++i)
		{
			key[i]	= dst[dst.Length - 4 + i];
		}
		// The file's body, without its last eight bytes, is hashed, and only bValid records the
		// outcome.
		CheckDataValid(dst, dst.Length - 8, nMAC, key);
		for (int i = 0; i < 4; ++i)
		{
			// Each byte takes its neighbour and a random 0..254 value; key[3] mixes in the new
			// key[0]. The key therefore changes every run.
			key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ UnityEngine.Random.Range(0, 255));
		}

		byBitmask	= key;
		EXCELDATA_pData = dst;

		return true;
	}
	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		uint						SheetCount;
		uint						Offset1;
		uint						nLen;
		byte[]						pData;
		byte[]						pMemPos;
		int						nMemPosIndex			= 0;

		ppGameData = null;
		// Returns false with ppGameData null for a missing file, a negative index or an index at
		// or past SheetCount.
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pData			= EXCELDATA_pData;
pMemPos = pData;

		// The file opens with a 2-byte sheet count followed by SheetCount + 1 3-byte offsets that
		// bound each sheet.
		SheetCount		= memFunc.MEM_ReadUint16_S(pMemPos, ref nMemPosIndex);
		if (nSheetIndex >= SheetCount)
			return false;

		memFunc.MEM_Skip_S(pMemPos, ref nMemPosIndex, nSheetIndex * 3);

		Offset1			= memFunc.MEM_ReadUint24_S(pMemPos, ref nMemPosIndex);
		nLen			= memFunc.MEM_ReadUint24_S(pMemPos, ref nMemPosIndex) - Offset1;

		nMemPosIndex		= 0;

		// Jumps past the count and offset table to the sheet: with 2 sheets and Offset1 40 the
		// skip is 2 + 9 + 40 = 51 bytes.
		memFunc.MEM_Skip_S(pMemPos, ref nMemPosIndex, 2 + 3 * (int)(SheetCount + 1) + (int)Offset1);

		// The sheet starts with a 4-byte record count cut to ushort and a 2-byte record size; the
		// records follow at the cursor.
		pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pMemPos, ref nMemPosIndex);
		pRecordSize		= memFunc.MEM_ReadUint16_S(pMemPos, ref nMemPosIndex);
		ppGameData		= new byte [pRecordCount * pRecordSize];
		Buffer.BlockCopy(pMemPos, nMemPosIndex, ppGameData, 0, pRecordCount * pRecordSize);

		// Needs byBitmask to be set, which only LoadGameData does.
		pMAC			= memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	//-------------------------------------------
	// MemoryText

	public bool MEMORYTEXT_Create()
	{
		// Separate from Create; only text lookups need it.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		// Any index at or past the count gives null, and so does every index before the text file
		// is loaded.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);

		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// After a 4-byte count come 3-byte absolute offsets; string n runs from entry n to entry n
		// + 1. Offsets 30 and 44 give 14 bytes, or 7 chars.
		int nStart		= 4 + nIndex * 3;
		int nEnd		= 4 + (nIndex + 1) * 3;
		int Len			= 0;
		int i			= 0;
		string str		= null;

		int Offset		= (int)memFunc.MEM_ReadUint24(pData, nStart);
		int OffsetNext	= (int)memFunc.MEM_ReadUint24(pData, nEnd);

		// String 0 begins two bytes after its recorded offset, so offsets 0 and 8 give bytes 2 to
		// 7, which is 3 chars.
		if (nIndex == 0)
			Offset		+= 2;
		
		Len				= OffsetNext - Offset;
		// An odd byte count drops the final byte.
		char		[]buffer		= new char[Len / 2];
		

		// Len is a byte count, so the chars are 2-byte units and the buffer holds Len / 2 chars.
		Buffer.BlockCopy(pData, Offset, buffer, 0, buffer.Length * 2);

		i				= 0;
		// The string is cut at the first carriage return; with none, the whole buffer stays in it.
		for (; i < buffer.Length; ++i)
		{
			if (buffer[i] == '\r')
			{
				break;
			}
		}

		// Keeps only the chars before the stop, possibly none.
		char		[]Trim_buffer	= new char[i];
		Buffer.BlockCopy(buffer, 0, Trim_buffer, 0, Trim_buffer.Length * 2);
		str				= new string(Trim_buffer);
		return str;
	}

	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nLen		= 0;int nPosIndex;
		byte[] pData	= null;

		ppData			= null;
		{nPosIndex = 0;}
		nLen		= EXCELDATA_LoadFullFile(pName, out pData);
		if (nLen < 0)
			return false;

		// Copies the whole file; the first four bytes give the text count, truncated to ushort.
		ppData		= new byte[nLen];
		Buffer.BlockCopy(pData, 0, ppData, 0, nLen);

		{nPosIndex = 0;}
		pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pData, ref nPosIndex);
		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int				nLen;
		// A missing object, or one that is not a TextAsset, leaves asset null, and asset.bytes
		// then throws.
		TextAsset asset		= AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream			stm	= new MemoryStream(asset.bytes);
		ppData				= null;

		nLen				= (int)stm.Length;
		ppData				= new byte[nLen];

		int nIndex			= 0;
		// Reads every byte in order, so the result equals the asset's bytes.
		while (stm.Position < stm.Length)
		{
			ppData[nIndex] = (byte)stm.ReadByte();
			++nIndex;
		}

		stm.Close();

		return nLen;
	} 
	//-------------------------------------------
}
