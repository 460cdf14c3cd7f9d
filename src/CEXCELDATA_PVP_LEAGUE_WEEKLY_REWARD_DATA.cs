/*
 * Loads one packed binary table from an asset bundle, keeps its fixed-size records in memory and
 * reads each field at a fixed byte offset within a record. Create first reads the whole data file
 * and checks it against a MAC stored in its last eight bytes. It then derives a run-specific key,
 * copies sheet 0's records out and stores their MAC under that key. CheckAllData recomputes that
 * MAC, so any change to the record bytes clears the shared bValid flag, and no later check sets it
 * back. String fields are 2-byte indices into a separate text file, which MEMORYTEXT_Create must
 * load before those getters return anything but null.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA
{
	/// <summary>
	/// Whole data file as loaded, trailing MAC and key bytes included; CreateGameData reads the
	/// sheet header and records from it.
	/// </summary>
	private byte[]			EXCELDATA_pData					= null;
	private byte[]			MEMORYTEXT_pData				= null;
	/// <summary>
	/// Stays 0 until MEMORYTEXT_Create runs, which makes every text lookup return null.
	/// </summary>
	private ushort			MEMORYTEXT_nRecordCount			= 0;
	private string			strTextFileName					= "text_PVP_LEAGUE_WEEKLY_REWARD_DATA";
	private string			strDataFileName					= "gamedata_PVP_LEAGUE_WEEKLY_REWARD_DATA";
	private MemFunction.CMemFunc memFunc					= new MemFunction.CMemFunc();

	/// <summary>
	/// Run-specific 4-byte key for the in-memory MAC; it is null until LoadGameData sets it, and
	/// both CreateGameData and the CheckValid method hash with it.
	/// </summary>
	private byte[]			byBitmask						= null;
	/// <summary>
	/// Starts true and is only ever and-ed, so one failed check keeps it false for the rest of the
	/// instance's life.
	/// </summary>
	private bool			bValid							= true;

	public ushort			PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordCount;
	public ushort			PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize;
	private byte[]			PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData			= null;
	/// <summary>
	/// MAC of the copied records under byBitmask, set by CreateGameData; the CheckValid method
	/// compares a fresh MAC against it.
	/// </summary>
	private uint			PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nMAC			= 0;


	public CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA() { }

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Returns the accumulated flag rather than this check alone: after an earlier failure it stays
	/// false even when this MAC matches.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}
	public bool CheckAllData()
	{
		PVP_LEAGUE_WEEKLY_REWARD_DATABASE_CheckValid();

		return bValid; 
	}


	// PVP_LEAGUE_WEEKLY_REWARD_DATABASE -----------------------------------------
	public bool PVP_LEAGUE_WEEKLY_REWARD_DATABASE_CheckValid()
	{
		// The length is record count times record size, the same span CreateGameData hashed, so
		// the two MACs agree while the bytes are unchanged.
		return CheckDataValid(PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordCount * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize, PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nMAC, byBitmask);
	}
	/// <summary>
	/// Each getter adds a field offset to nIndex times the record size; fields sit at offsets 0, 1,
	/// 3, 5, 6, 8 and 10, matching widths 1, 2, 2 and 1, then three 2-byte text indices. nIndex
	/// should stay in 0..nRecordCount-1.
	/// </summary>
	public byte PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetCODE( int nIndex )
	{
		return memFunc.MEM_ReadUint8(PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 0);
	}
	public ushort PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MIN( int nIndex )
	{
		return memFunc.MEM_ReadUint16(PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 1);
	}
	public ushort PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MAX( int nIndex )
	{
		return memFunc.MEM_ReadUint16(PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 3);
	}
	public byte PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_TYPE( int nIndex )
	{
		return memFunc.MEM_ReadUint8(PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 5);
	}
	/// <summary>
	/// Reads a 2-byte text index and resolves it through MEMORYTEXT_GetText; with a 12-byte record,
	/// index 2 reads bytes 30 and 31. An index past the loaded text count gives null.
	/// </summary>
	public string PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_TYPE( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 6 ) );
	}
	public string PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_AMOUNT( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 8 ) );
	}
	public string PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_IMG( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, nIndex * PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize + 10 ) );
	}
	//-------------------------------------------
	private static CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA m_Instance;

	/// <summary>
	/// Created on first access, without locking; the instance holds no data until Create is called
	/// on it.
	/// </summary>
	public static CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA();
			}
			return m_Instance;
		}
	}
	//-------------------------------------------
	public bool Create()
	{
		// LoadGameData must come first because it sets byBitmask and EXCELDATA_pData. A file MAC
		// mismatch does not make Create fail; it only shows up through IsValid.
		if (!LoadGameData())
			return false;
		if (!CreateGameData(0, out PVP_LEAGUE_WEEKLY_REWARD_DATABASE_pData, ref PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordCount, ref PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordSize, ref PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nMAC))
			return false;
		return true;
	}

	//-------------------------------------------
	private bool LoadGameData()
	{
		byte[] dst;

		// The returned length is not used; dst needs at least eight bytes, or the tail reads below
		// throw.
		EXCELDATA_LoadFullFile(strDataFileName, out dst);

		byte[] key	= new byte[4];
		uint nMAC;
		// Of the last eight bytes, the first four give the stored MAC, read in BitConverter's
		// platform byte order, and the last four give the file key.
		for (int i = 0; i < 4; ++i)
		{
			key[i]	= dst[dst.Length - 8 + i];
		}
		nMAC		= BitConverter.ToUInt32(key, 0);
		for (int i = 0; i < 4; ++i)
		{
			key[i]	= dst[dst.Length - 4 + i];
		}
		// The MAC covers everything but the trailing eight bytes, and its result only lands in
		// bValid.
		CheckDataValid(dst, dst.Length - 8, nMAC, key);
		for (int i = 0; i < 4; ++i)
		{
			// Each byte is XORed with its neighbour and a random value from 0 to 254, because
			// Range's int upper bound is exclusive. key[3] uses the already changed key[0], and
			// the stored MACs differ from run to run.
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
		// A null file, a negative sheet index or an index at or past the sheet count returns false
		// with ppGameData null.
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pData			= EXCELDATA_pData;
pMemPos = pData;

		// The header holds a 2-byte sheet count, then SheetCount + 1 3-byte offsets; an entry and
		// the next one bound a sheet.
		SheetCount		= memFunc.MEM_ReadUint16_S(pMemPos, ref nMemPosIndex);
		if (nSheetIndex >= SheetCount)
			return false;

		memFunc.MEM_Skip_S(pMemPos, ref nMemPosIndex, nSheetIndex * 3);

		Offset1			= memFunc.MEM_ReadUint24_S(pMemPos, ref nMemPosIndex);
		nLen			= memFunc.MEM_ReadUint24_S(pMemPos, ref nMemPosIndex) - Offset1;

		nMemPosIndex		= 0;

		// Rewinds and jumps to the sheet body past the offset table: for SheetCount 1 and Offset1
		// 0 this skips 2 + 6 + 0 = 8 bytes.
		memFunc.MEM_Skip_S(pMemPos, ref nMemPosIndex, 2 + 3 * (int)(SheetCount + 1) + (int)Offset1);

		// The sheet body is a 4-byte record count truncated to ushort, then a 2-byte record size,
		// then the packed records that BlockCopy takes from where the cursor stops.
		pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pMemPos, ref nMemPosIndex);
		pRecordSize		= memFunc.MEM_ReadUint16_S(pMemPos, ref nMemPosIndex);
		ppGameData		= new byte [pRecordCount * pRecordSize];
		Buffer.BlockCopy(pMemPos, nMemPosIndex, ppGameData, 0, pRecordCount * pRecordSize);

		// Hashed with byBitmask, so LoadGameData must already have run.
		pMAC			= memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	//-------------------------------------------
	// MemoryText

	public bool MEMORYTEXT_Create()
	{
		// The text file loads apart from Create; the text getters depend on it and the numeric
		// ones do not.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);

		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// The text file holds a 4-byte count, then 3-byte absolute offsets, and entries n and n +
		// 1 bound string n. For index 1 with offsets 10 and 20, Len is 10 bytes, or 5 chars.
		int nStart		= 4 + nIndex * 3;
		int nEnd		= 4 + (nIndex + 1) * 3;
		int Len			= 0;
		int i			= 0;
		string str		= null;

		int Offset		= (int)memFunc.MEM_ReadUint24(pData, nStart);
		int OffsetNext	= (int)memFunc.MEM_ReadUint24(pData, nEnd);

		// String 0 starts two bytes past its table offset: with offsets 0 and 12 it spans bytes 2
		// to 11, which is 5 chars.
		if (nIndex == 0)
			Offset		+= 2;
		
		Len				= OffsetNext - Offset;
		// An odd Len loses its last byte to the integer division.
		char		[]buffer		= new char[Len / 2];
		

		// The byte count Len fills the Len / 2 chars of the buffer, so the text is read as 2-byte
		// chars.
		Buffer.BlockCopy(pData, Offset, buffer, 0, buffer.Length * 2);

		i				= 0;
		// Text stops at the first carriage return; with none, the whole buffer stays in the string.
		for (; i < buffer.Length; ++i)
		{
			if (buffer[i] == '\r')
			{
				break;
			}
		}

		// Copies only the chars before the cut, so the result may be an empty string.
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

		// Keeps a full copy of the file, and the record count comes from its first four bytes,
		// truncated to ushort.
		ppData		= new byte[nLen];
		Buffer.BlockCopy(pData, 0, ppData, 0, nLen);

		{nPosIndex = 0;}
		pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pData, ref nPosIndex);
		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int				nLen;
		// The asset must exist under Data/ as a TextAsset; otherwise asset is null and reading its
		// bytes throws.
		TextAsset asset		= AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream			stm	= new MemoryStream(asset.bytes);
		ppData				= null;

		nLen				= (int)stm.Length;
		ppData				= new byte[nLen];

		int nIndex			= 0;
		// Copies byte by byte until the stream ends, so ppData matches asset.bytes in length and
		// content.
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
