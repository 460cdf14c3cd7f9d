/*
 * Loads one packed binary table from an asset bundle and reads each record field at a fixed byte
 * offset, with two fields resolved as strings through a separate text file. Create loads the data
 * file, checks its trailing MAC, builds a randomized key, then copies sheet 0's records and stores
 * their MAC under that key. CheckAllData repeats the hash, and a mismatch leaves bValid false from
 * then on. MEMORYTEXT_Create has to load the text file before the name and image getters can
 * return anything but null.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_RANDOMBOX_DATA
{
	/// <summary>
	/// The full data file, trailing MAC and key included; CreateGameData parses the sheet header
	/// and records from it.
	/// </summary>
	private byte[]			EXCELDATA_pData					= null;
	private byte[]			MEMORYTEXT_pData				= null;
	/// <summary>
	/// Zero before MEMORYTEXT_Create, which makes both text getters return null.
	/// </summary>
	private ushort			MEMORYTEXT_nRecordCount			= 0;
	private string			strTextFileName					= "text_RANDOMBOX_DATA";
	private string			strDataFileName					= "gamedata_RANDOMBOX_DATA";
	private MemFunction.CMemFunc memFunc					= new MemFunction.CMemFunc();

	/// <summary>
	/// Randomized key for the record MAC, set by LoadGameData and needed by every later hash.
	/// </summary>
	private byte[]			byBitmask						= null;
	/// <summary>
	/// Only and-ed, never reset, so a single mismatch is permanent.
	/// </summary>
	private bool			bValid							= true;

	public ushort			RANDOMBOX_DATABASE_nRecordCount;
	public ushort			RANDOMBOX_DATABASE_nRecordSize;
	private byte[]			RANDOMBOX_DATABASE_pData			= null;
	/// <summary>
	/// Computed when the records are copied; later hashes of the same bytes must equal it.
	/// </summary>
	private uint			RANDOMBOX_DATABASE_nMAC			= 0;


	public CExcelData_RANDOMBOX_DATA() { }

	public bool IsValid()
	{
		return bValid;
	}

	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// Yields the accumulated flag, so it stays false after any earlier mismatch even when this
		// MAC matches.
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}
	public bool CheckAllData()
	{
		RANDOMBOX_DATABASE_CheckValid();

		return bValid; 
	}


	// RANDOMBOX_DATABASE -----------------------------------------
	public bool RANDOMBOX_DATABASE_CheckValid()
	{
		// Covers record count times record size bytes, matching the span CreateGameData hashed.
		return CheckDataValid(RANDOMBOX_DATABASE_pData, RANDOMBOX_DATABASE_nRecordCount * RANDOMBOX_DATABASE_nRecordSize, RANDOMBOX_DATABASE_nMAC, byBitmask);
	}
	/// <summary>
	/// Offsets 0, 2 and 8 hold 2-byte fields, while offsets 4, 10 and 14 hold 4-byte fields. With a
	/// 22-byte record, index 1's ITEM_TIER starts at 22 + 10 = 32.
	/// </summary>
	public ushort RANDOMBOX_DATABASE_GetINDEX_GROUP( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 0);
	}
	public ushort RANDOMBOX_DATABASE_GetSLOT_RATE( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 2);
	}
	public uint RANDOMBOX_DATABASE_GetITEM_TYPE( int nIndex )
	{
		return memFunc.MEM_ReadUint32(RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 4);
	}
	public ushort RANDOMBOX_DATABASE_GetLIMIT_STAGE( int nIndex )
	{
		return memFunc.MEM_ReadUint16(RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 8);
	}
	public uint RANDOMBOX_DATABASE_GetITEM_TIER( int nIndex )
	{
		return memFunc.MEM_ReadUint32(RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 10);
	}
	public uint RANDOMBOX_DATABASE_GetITEM_GRADE( int nIndex )
	{
		return memFunc.MEM_ReadUint32(RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 14);
	}
	/// <summary>
	/// Offsets 18 and 20 hold 2-byte text indices, which MEMORYTEXT_GetText turns into strings or
	/// null.
	/// </summary>
	public string RANDOMBOX_DATABASE_GetBOX_NAME( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 18 ) );
	}
	public string RANDOMBOX_DATABASE_GetBOX_IMG( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( RANDOMBOX_DATABASE_pData, nIndex * RANDOMBOX_DATABASE_nRecordSize + 20 ) );
	}
	//-------------------------------------------
	private static CExcelData_RANDOMBOX_DATA m_Instance;

	/// <summary>
	/// Built lazily on first access; its tables stay empty until Create runs.
	/// </summary>
	public static CExcelData_RANDOMBOX_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_RANDOMBOX_DATA();
			}
			return m_Instance;
		}
	}
	//-------------------------------------------
	public bool Create()
	{
		// Runs before CreateGameData, which needs both the file and the key. A file MAC mismatch
		// still returns true here.
		if (!LoadGameData())
			return false;
		if (!CreateGameData(0, out RANDOMBOX_DATABASE_pData, ref RANDOMBOX_DATABASE_nRecordCount, ref RANDOMBOX_DATABASE_nRecordSize, ref RANDOMBOX_DATABASE_nMAC))
			return false;
		return true;
	}

	//-------------------------------------------
	private bool LoadGameData()
	{
		byte[] dst;

		// The file needs at least eight bytes for the tail reads that follow.
		EXCELDATA_LoadFullFile(strDataFileName, out dst);

		byte[] key	= new byte[4];
		uint nMAC;
		// The first four of the last eight bytes give the stored MAC, in BitConverter's platform
		// byte order; the last four give the file key.
		for (int i = 0; i < 4; ++i)
		{
			key[i]	= dst[dst.Length - 8 + i];
		}
		nMAC		= BitConverter.ToUInt32(key, 0);
		for (int i = 0; i < 4; ++i)
		{
			key[i]	= dst[dst.Length - 4 + i];
		}
		// Hashes everything before the trailing eight bytes, and the result goes only into bValid.
		CheckDataValid(dst, dst.Length - 8, nMAC, key);
		for (int i = 0; i < 4; ++i)
		{
			// Mixes each byte with its neighbour and a random 0..254 value; key[3] uses the
			// updated key[0]. Stored MACs therefore differ per run.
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
		// A missing file, a negative index or an index at or past the sheet count yields false and
		// a null ppGameData.
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pData			= EXCELDATA_pData;
pMemPos = pData;

		// The header is a 2-byte sheet count and SheetCount + 1 3-byte offsets that bound each
		// sheet.
		SheetCount		= memFunc.MEM_ReadUint16_S(pMemPos, ref nMemPosIndex);
		if (nSheetIndex >= SheetCount)
			return false;

		memFunc.MEM_Skip_S(pMemPos, ref nMemPosIndex, nSheetIndex * 3);

		Offset1			= memFunc.MEM_ReadUint24_S(pMemPos, ref nMemPosIndex);
		nLen			= memFunc.MEM_ReadUint24_S(pMemPos, ref nMemPosIndex) - Offset1;

		nMemPosIndex		= 0;

		// Moves from the file start past the header to the sheet: for SheetCount 3 and Offset1 100
		// that is 2 + 12 + 100 = 114 bytes.
		memFunc.MEM_Skip_S(pMemPos, ref nMemPosIndex, 2 + 3 * (int)(SheetCount + 1) + (int)Offset1);

		// The sheet starts with a 4-byte record count cut to ushort and a 2-byte size; the records
		// follow at the cursor.
		pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pMemPos, ref nMemPosIndex);
		pRecordSize		= memFunc.MEM_ReadUint16_S(pMemPos, ref nMemPosIndex);
		ppGameData		= new byte [pRecordCount * pRecordSize];
		Buffer.BlockCopy(pMemPos, nMemPosIndex, ppGameData, 0, pRecordCount * pRecordSize);

		// Uses byBitmask, so LoadGameData has to run first.
		pMAC			= memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	//-------------------------------------------
	// MemoryText

	public bool MEMORYTEXT_Create()
	{
		// Loaded apart from Create; only the name and image getters need it.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		// Null for any index at or past the loaded count.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);

		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// After a 4-byte count, 3-byte absolute offsets bound each string; entries 5 and 6 at 60
		// and 72 give 12 bytes, or 6 chars.
		int nStart		= 4 + nIndex * 3;
		int nEnd		= 4 + (nIndex + 1) * 3;
		int Len			= 0;
		int i			= 0;
		string str		= null;

		int Offset		= (int)memFunc.MEM_ReadUint24(pData, nStart);
		int OffsetNext	= (int)memFunc.MEM_ReadUint24(pData, nEnd);

		// String 0 starts two bytes past its offset: offsets 0 and 10 give bytes 2 to 9, which is
		// 4 chars.
		if (nIndex == 0)
			Offset		+= 2;
		
		Len				= OffsetNext - Offset;
		char		[]buffer		= new char[Len / 2];
		

		// Copies the 2-byte chars as raw bytes; an odd byte count loses its final byte.
		Buffer.BlockCopy(pData, Offset, buffer, 0, buffer.Length * 2);

		i				= 0;
		// Cut at the first carriage return; without one, the whole buffer stays in the string.
		for (; i < buffer.Length; ++i)
		{
			if (buffer[i] == '\r')
			{
				break;
			}
		}

		// Copies only the chars before the stop, possibly none.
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

		// Keeps a full copy of the file; its first four bytes give the text count, cut to ushort.
		ppData		= new byte[nLen];
		Buffer.BlockCopy(pData, 0, ppData, 0, nLen);

		{nPosIndex = 0;}
		pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pData, ref nPosIndex);
		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int				nLen;
		// Needs a TextAsset under Data/; otherwise asset is null and asset.bytes throws.
		TextAsset asset		= AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream			stm	= new MemoryStream(asset.bytes);
		ppData				= null;

		nLen				= (int)stm.Length;
		ppData				= new byte[nLen];

		int nIndex			= 0;
		// Reads until the stream ends, so the result equals the asset's bytes.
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
