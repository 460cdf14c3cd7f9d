/*
 * Loads a packed data file from an asset bundle, checks the MAC stored in its trailer, and copies
 * the fixed-size records of sheet 0 into a private buffer along with a MAC computed over them. The
 * getters read typed values at fixed byte offsets in each record, and the string fields hold a row
 * index into a separate text table. Create must run before any getter or CheckAllData, and
 * MEMORYTEXT_Create must run before any text getter. A failed check latches bValid to false, and
 * nothing resets it.
 */
using System;
using System.IO;

public class CExcelData_ITEM_SEAL_DATA
{
	public CExcelData_ITEM_SEAL_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();

		// Set File Name
		strTextFileName = "text_ITEM_SEAL_DATA";
		strDataFileName = "gamedata_ITEM_SEAL_DATA";
	}
	private byte[]	EXCELDATA_pData;
	private byte[]	MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;
	private string strTextFileName;
	private string strDataFileName;
	MemFunction.CMemFunc memFunc;
	private byte[] byBitmask;

	private bool bValid = true;

	public bool IsValid()
	{
		return bValid;
	}
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The &= keeps bValid false once any single comparison has failed.
		return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
	}
	public bool CheckAllData()
	{
		ITEM_SEAL_DATABASE_CheckValid();

		return IsValid();
	}

	///////////////////////////////////
	//  Functions for "ITEM_SEAL_DATABASE"	
	// Number of Records
	public ushort	ITEM_SEAL_DATABASE_nRecordCount = 0;
	public ushort	ITEM_SEAL_DATABASE_nRecordSize = 0;
	// Records
	private byte[]	ITEM_SEAL_DATABASE_pData;
	// MAC
	private uint	ITEM_SEAL_DATABASE_nMAC;

	//Check Valid
	public bool ITEM_SEAL_DATABASE_CheckValid()
	{
		// Recomputes the MAC over the copied records using the key set by LoadGameData, then
		// compares it with the MAC stored by CreateGameData.
		return CheckDataValid( ITEM_SEAL_DATABASE_pData, ((ITEM_SEAL_DATABASE_nRecordCount) * (ITEM_SEAL_DATABASE_nRecordSize)), ITEM_SEAL_DATABASE_nMAC, byBitmask ); 
	}			
	// Get SEAL_GROUP_ID
	public uint ITEM_SEAL_DATABASE_GetSEAL_GROUP_ID(int nIndex)
	{
		// The record layout is uint32 at 0, uint16 text row at 4, uint32 at 6, uint16 at 10,
		// uint32 at 12 and uint16 at 16. For example, with a record size of 18, nIndex 2 reads
		// from byte 36.
		return memFunc.MEM_ReadUint32(ITEM_SEAL_DATABASE_pData, (nIndex) * (ITEM_SEAL_DATABASE_nRecordSize)+0);
	}
	// Get NOT_SEAL
	public string ITEM_SEAL_DATABASE_GetNOT_SEAL(int nIndex)
	{
		// The uint16 is a row in the text table, and MEMORYTEXT_GetText returns null when the row
		// is past its record count.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_SEAL_DATABASE_pData, (nIndex) * (ITEM_SEAL_DATABASE_nRecordSize)+4));
	}
	// Get BASE_SKILL_ID
	public uint ITEM_SEAL_DATABASE_GetBASE_SKILL_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_SEAL_DATABASE_pData, (nIndex) * (ITEM_SEAL_DATABASE_nRecordSize)+6);
	}
	// Get NOT_BASE_NAME
	public string ITEM_SEAL_DATABASE_GetNOT_BASE_NAME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_SEAL_DATABASE_pData, (nIndex) * (ITEM_SEAL_DATABASE_nRecordSize)+10));
	}
	// Get GET_SKILL
	public uint ITEM_SEAL_DATABASE_GetGET_SKILL(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_SEAL_DATABASE_pData, (nIndex) * (ITEM_SEAL_DATABASE_nRecordSize)+12);
	}
	// Get NOT_GET_NAME
	public string ITEM_SEAL_DATABASE_GetNOT_GET_NAME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_SEAL_DATABASE_pData, (nIndex) * (ITEM_SEAL_DATABASE_nRecordSize)+16));
	}

	///////////////////////////////////

	/// Singleton
	private static CExcelData_ITEM_SEAL_DATA m_Instance = null;
	public static CExcelData_ITEM_SEAL_DATA instance
	{
		get
		{
			// Creates the instance lazily on first access, with no locking.
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_ITEM_SEAL_DATA();
			}
			return m_Instance;
		}
	}

	public bool Create()
	{
		if ( !LoadGameData() )
		{
			return false;
		}
		// Only sheet 0 is extracted.
		if ( !CreateGameData(0, out ITEM_SEAL_DATABASE_pData, ref ITEM_SEAL_DATABASE_nRecordCount, ref ITEM_SEAL_DATABASE_nRecordSize, ref ITEM_SEAL_DATABASE_nMAC) )
		{
			return false;
		}
		return true;
	}

	private bool LoadGameData()
	{
		byte[] pData;

		EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] byMAC = new byte[4]; 

		uint nMAC;

		for (int i = 0; i < 4; ++i)
		{
			// The last 8 bytes form a trailer: the first 4 hold the stored MAC and the last 4 the
			// key, and the MAC covers every byte before the trailer. A file shorter than 8 bytes
			// throws here.
			byMAC[i] = pData[pData.Length - 8 + i];
		}
		nMAC = BitConverter.ToUInt32(byMAC, 0);
		for (int i = 0; i < 4; ++i)
		{
			byMAC[i] = pData[pData.Length - 4 + i];
		}
		// The result is ignored, so a mismatch only clears bValid and loading goes on.
		CheckDataValid(pData, pData.Length - 8, nMAC, byMAC);
		for (int i = 0; i < 4; ++i)
		{
			// Mixes the key with random bytes, so byBitmask differs on each run. It only keys the
			// MAC over the record copy, so the stored and recomputed MACs agree within one run.
			byMAC[i] = (byte)(byMAC[i] ^ byMAC[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		byBitmask = byMAC;

		EXCELDATA_pData = pData;

		return true;
	}

	/// <summary>
	/// The header is a uint16 sheet count followed by count+1 24-bit offsets relative to the end of
	/// the header. For example, with 1 sheet the header is 2 + 2*3 = 8 bytes, and sheet 0 starts at
	/// 8 + its start offset.
	/// </summary>
	private bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC )
	{
		uint	nSheetCount;

		uint nSheetRecordStart;
		uint nSheetRecordEnd;

		byte[] pData;
		byte[] p;

		int iOffset = 0;

		ppGameData = null;

		if (nSheetIndex < 0)
		{
			return false;
		}
		if (EXCELDATA_pData == null)
		{
			return false;
		}
		pData = EXCELDATA_pData;
		p = pData;

		// Skip Sheet Count	
		nSheetCount = memFunc.MEM_ReadUint16_S(p, ref iOffset);

		if (nSheetIndex >= nSheetCount)
		{
			return false;
		}	

		// Skip Sheet Start Positions
		memFunc.MEM_Skip_S(p, ref iOffset, nSheetIndex * 3);

		// Get Sheet Start & End Positions
		nSheetRecordStart = memFunc.MEM_ReadUint24_S(p, ref iOffset);
		nSheetRecordEnd = memFunc.MEM_ReadUint24_S(p, ref iOffset);
		nSheetRecordEnd = nSheetRecordEnd - nSheetRecordStart;

		// Sheet Data Position
		iOffset = 0;

		memFunc.MEM_Skip_S(p, ref iOffset, (int)(2 + ((nSheetCount + 1) * 3) + nSheetRecordStart));

		// Each sheet body opens with a uint32 record count, truncated to ushort, and a uint16
		// record size; the records follow directly.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(p, ref iOffset);
		pRecordSize = memFunc.MEM_ReadUint16_S(p, ref iOffset);

		ppGameData = new byte[pRecordCount * pRecordSize];

		Buffer.BlockCopy(p, iOffset, ppGameData, 0, (pRecordCount * pRecordSize));

		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
		{
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		}
		return null;
	}
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int nStart;
		int nEnd;
		int nLength = 0;
		int nPos;

		byte[] p;

		// The text file holds a uint32 count and then a table of 24-bit offsets; entries i and i+1
		// bound string i. The first string skips two extra leading bytes.
		nStart = 4 + nIndex * 3;
		nEnd = 4 + (nIndex + 1) * 3;

		nStart = (int)memFunc.MEM_ReadUint24(pData, nStart);
		nEnd = (int)memFunc.MEM_ReadUint24(pData, nEnd);

		if (0 == nIndex)
		{
			nStart += 2;
		}
		p = pData;

		nLength = nEnd - nStart;

		// The bytes are copied as UTF-16 chars, and the text is cut at the first '\r'.
		char[] TempPtr = new char[(nLength + 1) / 2];

		Buffer.BlockCopy(p, nStart, TempPtr, 0, nLength);

		nPos = 0;

		for (; nPos < TempPtr.Length; ++nPos)
		{
			if (TempPtr[nPos] == '\r')
			{
				break;
			}
		}

		char[] TempPtr2 = new char[nPos];

		Buffer.BlockCopy(TempPtr, 0, TempPtr2, 0, TempPtr2.Length * 2);

		return new string(TempPtr2);
	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int 		nLoadBytes;
		int			iOffset;

		byte[] pData = null;
		ppData = null;
		iOffset = 0;
		nLoadBytes = 0;


		nLoadBytes = EXCELDATA_LoadFullFile(pName, out pData);

		if (nLoadBytes < 0)
		{
			return false;
		}
		// Keeps a copy of the whole file, and the record count is read from its first 4 bytes.
		ppData = new byte[nLoadBytes];
		Buffer.BlockCopy(pData, 0, ppData, 0, nLoadBytes);

		iOffset = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref iOffset);

		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int	nLength;
		int nPos;

		// If the loaded object is not a TextAsset, the as-cast yields null and reading bytes
		// throws.
		UnityEngine.TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
		System.IO.Stream s = new System.IO.MemoryStream(textAsset.bytes);

			ppData = null;

			nLength = (int)s.Length;
			ppData = new byte[nLength];

			nPos = 0;
			// Copies the stream one byte at a time; the return value is the full file length.
			while (s.Position < s.Length)
			{
				ppData[nPos] = (byte)s.ReadByte();
				++nPos;
			}

			s.Close();

		return nLength;
	}
}
