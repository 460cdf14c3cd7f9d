/*
 * Loads one binary game-data table from an asset bundle, copies out a single sheet of fixed-size
 * records and exposes each record's fields through typed getters at fixed byte offsets. Create
 * must run first. LoadGameData reads the whole file, checks its trailing MAC and derives the
 * byBitmask key; CreateGameData then copies sheet 0's records and stores a MAC of them under that
 * key. CheckAllData later recomputes that MAC, so any change to the copied records clears bValid
 * for good. A separate localized text file is loaded by MEMORYTEXT_Create and read entry by entry
 * through an offset table.
 */
using UnityEngine;


public class CExcelData_SHOPITEM_LV_UP_FACTOR_DATA
{
	/// <summary>
	/// Whole data file as loaded, including its 8-byte trailer; CreateGameData parses the sheet out
	/// of it and refuses to run while it is null.
	/// </summary>
	private byte[] EXCELDATA_pData;

	/// <summary>
	/// Raw bytes of the text file: a uint32 record count, a table of 3-byte offsets from byte 4,
	/// then the UTF-16 text.
	/// </summary>
	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private MemFunction.CMemFunc memFunc;

	/// <summary>
	/// Four-byte key for MakeMAC, set in LoadGameData from the file trailer mixed with random
	/// bytes. The same array is used when the record MAC is made and when it is checked, so it must
	/// not change between the two.
	/// </summary>
	private byte[] byBitmask;

	private bool bValid;

	public ushort SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount;

	public ushort SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize;

	/// <summary>
	/// Copy of sheet 0's records, nRecordCount * nRecordSize bytes long; record i starts at i *
	/// nRecordSize.
	/// </summary>
	private byte[] SHOPITEM_LV_UP_FACTOR_DATABASE_pData;

	/// <summary>
	/// MAC of the record copy, made by CreateGameData with byBitmask and compared again by
	/// SHOPITEM_LV_UP_FACTOR_DATABASE_CheckValid.
	/// </summary>
	private uint SHOPITEM_LV_UP_FACTOR_DATABASE_nMAC;



	private static CExcelData_SHOPITEM_LV_UP_FACTOR_DATA m_Instance;


	//SHOPITEM_LV_UP_FACTOR_DATABASE
	#region MemberFunction

	public CExcelData_SHOPITEM_LV_UP_FACTOR_DATA ()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc ();
		strTextFileName = "text_SHOPITEM_LV_UP_FACTOR_DATA";
		strDataFileName = "gamedata_SHOPITEM_LV_UP_FACTOR_DATA";
	}

	/// <summary>
	/// True until a MAC check fails; bValid starts true and checks only clear it, so IsValid
	/// stays false once any check has failed.
	/// </summary>
	public bool IsValid ()
	{
		return bValid;
	}

	/// <summary>
	/// Returns the combined result of this check and all earlier ones, because &amp;= folds it into
	/// bValid; a check that passes still returns false if any earlier check failed.
	/// </summary>
	private bool CheckDataValid (byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &=(memFunc.MakeMAC (data, len, key) == nMAC);
	}

	/// <summary>
	/// Only meaningful after Create, since the record copy and its MAC are set there; the result
	/// also includes the file check made in LoadGameData.
	/// </summary>
	public bool CheckAllData ()
	{


		SHOPITEM_LV_UP_FACTOR_DATABASE_CheckValid();

		return bValid;
	}


		public bool SHOPITEM_LV_UP_FACTOR_DATABASE_CheckValid ()
	{
		// The length is nRecordCount * nRecordSize, the exact size of the copy made in
		// CreateGameData, so the MAC covers every record byte.
		return CheckDataValid (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize, SHOPITEM_LV_UP_FACTOR_DATABASE_nMAC, byBitmask);
	}



	/// <summary>
	/// Each getter reads record nIndex at nIndex * nRecordSize plus the field's fixed offset. With
	/// a record size of 168, ATT_QUOT of record 2 is read at 2*168+2 = 338. Valid indexes run from
	/// 0 to nRecordCount - 1. ushort fields take 2 bytes and float and uint fields take 4, which
	/// sets the offset steps.
	/// </summary>
	public ushort SHOPITEM_LV_UP_FACTOR_DATABASE_GetINDEX (int nIndex)
	{
		return memFunc.MEM_ReadUint16 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x0);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_QUOT (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x2);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_NORM (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x6);
	}


	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_VALUE (int nIndex)
	{
		return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0xa);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_QUOT (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0xe);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_NORM (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x12);
	}


	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_VALUE (int nIndex)
	{
		return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x16);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_QUOT (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x1a);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x1e);
	}


	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_VALUE (int nIndex)
	{
		return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x22);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_QUOT (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x26);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_NORM (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x2a);
	}


	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_VALUE (int nIndex)
	{
		return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x2e);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_QUOT (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x32);
	}


	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_NORM (int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x36);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x3a);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x3e);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x42);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_COST_VALUE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x46);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x4a);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x4e);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_COST_VALUE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x52);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_COST_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x56);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_COST_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x5a);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_COST_VALUE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x5e);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x62);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x66);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_COST_VALUE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x6a);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x6e);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x72);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_COST_VALUE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x76);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetSTAT_ADD_QUOTVALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x7a);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetSTAT_PRICE_ADD_QUOTVALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x7e);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_PRICE_ADD_QUOTVALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x82);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_PRICE_ADD_QUOTVALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x86);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetATTDEF_LV_GRADE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x8a);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetATTDEF_LV_PRICE_GRADE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x8e);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_LV_PRICE_GRADE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x92);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_LV_PRICE_GRADE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x96);
}


public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_ADD_QUOTVALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x9a);
}


public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_LV_GRADE (int nIndex)
{
	return memFunc.MEM_ReadUint32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0x9e);
}


/// <summary>
/// This and INDEX are the only 2-byte fields, so the next float starts at 0xa4 rather than 0xa6.
/// </summary>
public ushort SHOPITEM_LV_UP_FACTOR_DATABASE_GetSHOPSTAT_INCREASE_CIRCLE (int nIndex)
{
	return memFunc.MEM_ReadUint16 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0xa2);
}


/// <summary>
/// Last field: it ends at byte 0xa8 of the record, so nRecordSize must be at least 168 for every
/// getter to stay inside its record.
/// </summary>
public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetSHOPSTAT_INCREASE_COEFFICENT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0xa4);
}

/// <summary>
/// Created on first access without loading anything; callers still need Create, and
/// MEMORYTEXT_Create for text, before reading.
/// </summary>
static public CExcelData_SHOPITEM_LV_UP_FACTOR_DATA instance {
	get { 
		if (m_Instance == null)
			m_Instance = new CExcelData_SHOPITEM_LV_UP_FACTOR_DATA ();
		return m_Instance;
	}
}

/// <summary>
/// LoadGameData fills EXCELDATA_pData and byBitmask, and CreateGameData needs both to find sheet 0
/// and MAC its records, so the order of these calls matters.
/// </summary>
public bool Create()
{
	// LoadGameData returns true on every path shown, so a failed trailer MAC shows up only through
	// bValid, not here.
	if (!LoadGameData())
		return false;
	
	if (!CreateGameData(0, out SHOPITEM_LV_UP_FACTOR_DATABASE_pData, ref SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount, ref SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize, ref SHOPITEM_LV_UP_FACTOR_DATABASE_nMAC))
		return false;
	return true;
}

private bool LoadGameData()
	{
		byte[]		pTemp;
		byte[]	arrMAC=new byte[4];
		uint	nMAC;

		// The file ends with a 4-byte MAC followed by a 4-byte key; everything before them is the
		// body.
		EXCELDATA_LoadFullFile(strDataFileName, out pTemp);

		for(int i=0;i<4;i++)
		{
			// Bytes Length-8 to Length-5 hold the stored MAC, which BitConverter reads in the
			// machine's byte order.
			arrMAC[i]=pTemp[pTemp.Length-8+i];
		}
		nMAC=System.BitConverter.ToUInt32(arrMAC, 0);

		for(int i=0;i<4;i++)
		{
			// The last four bytes are the key the body's MAC was made with.
			arrMAC[i]=pTemp[pTemp.Length-4+i];
		}

		// Checks everything before the trailer. The result isn't returned, but a mismatch clears
		// bValid.
		CheckDataValid(pTemp, pTemp.Length-8, nMAC, arrMAC);

		// Each key byte is XORed with its neighbour and a random byte. The array is updated in
		// place, so byte 3 mixes with the already changed byte 0. Unity's integer Random.Range
		// excludes its upper bound, so the random bytes run from 0 to 254. The key differs on each
		// run, which is consistent here because byBitmask only serves the record MAC that is made
		// and checked in the same session.
		for(int i=0;i<4;i++)
		{
			//0,1,2,3<-1,2,3,0
			arrMAC[i]=(byte)(arrMAC[i]^arrMAC[(i+1)%4]^ (byte)Random.Range(0,255));
		}
		byBitmask=arrMAC;
		EXCELDATA_pData=pTemp;
		return true;
	}

	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, 
		ref ushort pRecordSize, ref uint pMAC)
{
	int nTemp = 0;
	ppGameData=null;
	// Rejects a negative sheet index and any call made before LoadGameData.
	if (nSheetIndex < 0 || EXCELDATA_pData == null)
		return false;

	byte[]	pData=EXCELDATA_pData;
	byte[]	pTemp=pData;
	

		// The header is a uint16 sheet count followed by sheetCount + 1 three-byte offsets; each
		// sheet ends where the next one begins.
		uint	nSheetCount = memFunc.MEM_ReadUint16_S(pTemp, ref nTemp);
		uint	nOffset;
		uint	nSize;
		
		if (nSheetIndex >= nSheetCount)
			return false;
		
		// The _S readers advance nTemp. Skipping nSheetIndex*3 lands on this sheet's offset entry,
		// so the next two reads give its start and the following sheet's start.
		memFunc.MEM_Skip_S(pTemp, ref nTemp, nSheetIndex*3);
		
		nOffset = memFunc.MEM_ReadUint24_S(pTemp, ref nTemp);
		nSize = memFunc.MEM_ReadUint24_S(pTemp, ref nTemp) - nOffset;
		
		// Offsets count from the end of the header, so the cursor restarts at 0 and skips 2 +
		// 3*(sheetCount+1) + offset. With one sheet and offset 0, the body begins at byte 8.
		nTemp = 0;
		memFunc.MEM_Skip_S(pTemp, ref nTemp, 2+3*((int)nSheetCount+1)+(int)nOffset);       // MAGIC_CODE + HEADER + OFFSET
		
		// The sheet body starts with a uint32 record count, cut to ushort here, then a uint16
		// record size; the records follow directly.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref nTemp);
		pRecordSize = memFunc.MEM_ReadUint16_S(pTemp, ref nTemp);
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		
		System.Buffer.BlockCopy(pTemp, nTemp, ppGameData, 0, pRecordCount*pRecordSize);
		// This MAC uses byBitmask, the same key CheckValid recomputes with.
		pMAC=memFunc.MakeMAC(ppGameData, pRecordCount*pRecordSize, byBitmask);





	return true;
}




	// MemoryText - 지역화 처리
	public bool MEMORYTEXT_Create()
	{
		// Loads the localized text file independently of Create; the text getters use only
		// MEMORYTEXT_pData and its count.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		// An index at or above the record count returns null.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;		
	}

	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int startEntryPos;
		int endEntryPos;
		int nFinder=0;
		
		// Entry i starts at the offset stored at 4 + 3i and ends at entry i+1's offset, so the
		// table holds one more offset than there are entries.
		startEntryPos = 4 + (nIndex)*3;
		endEntryPos = 4 + (nIndex+1)*3;

		int nOffset=(int)memFunc.MEM_ReadUint24(pData, startEntryPos);
		int nOffset2=(int)memFunc.MEM_ReadUint24(pData, endEntryPos);
		// The first entry starts 2 bytes after its recorded offset.
		if (nIndex == 0) nOffset += 2;

		// Example: offsets 100 and 112 give 12 bytes, which become 6 chars.
		int nSize = nOffset2 - nOffset;
		// The byte range is copied into UTF-16 chars, so each character takes 2 bytes; an odd size
		// drops the last byte.
		char[]	temp=new char[nSize / 2];
		System.Buffer.BlockCopy(pData, nOffset, temp, 0, temp.Length*2);
		
		// The text is cut at the first carriage return; if there is none, the whole entry is kept.
		for (nFinder = 0; nFinder < temp.Length; nFinder++)
		{
			if (temp[nFinder] == '\r') break;
		}
		
		char[] tempFormatText=new char[nFinder];
		System.Buffer.BlockCopy(temp, 0, tempFormatText, 0, tempFormatText.Length*2);
		
		return new string(tempFormatText);
	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int	nTotalBytes;
		int	nTemp;
		
		byte[]	pTemp=null;
		
		ppData=null;
		nTemp = 0;
		nTotalBytes = 0;
		
		nTotalBytes = EXCELDATA_LoadFullFile(pName, out pTemp);
		
		if (nTotalBytes < 0)
			return false;
		
		// Keeps its own copy of the file bytes; the count comes from the first four bytes as a
		// uint32 and is cut to ushort.
		ppData = new byte[nTotalBytes];
		System.Buffer.BlockCopy (pTemp, 0, ppData, 0, nTotalBytes);

		nTemp = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref nTemp);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nDataLength= 0;
		int	nTemp;

		// Looks the asset up under "Data/" plus the name set in the constructor, copies the stream
		// out byte by byte and returns its full length.
		TextAsset TheFile=AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName) as TextAsset;
		System.IO.Stream TheStream = new System.IO.MemoryStream(TheFile.bytes);

		ppData = null;
		
		nDataLength = (int)TheStream.Length;

		ppData = new byte[nDataLength];
		nTemp = 0;
		

		while (TheStream.Position < TheStream.Length)
		{
			ppData[nTemp] = (byte)TheStream.ReadByte();			
			nTemp++;
		}
		
		TheStream.Close();
		return nDataLength;
	}

	#endregion
}
