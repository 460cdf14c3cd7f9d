/*
 * Loads one binary sheet of skill-tree records and a separate string table from asset bundles, and
 * serves typed column reads by record index. Create reads the data file, checks its trailing MAC,
 * builds a per-load mask key, then copies sheet 0 into SKILL_TREE_DATABASE_pData and stores a
 * fresh MAC of that copy under the mask. CheckAllData later recomputes that MAC, and a mismatch
 * clears the shared bValid flag. Text columns hold 16-bit indexes into the string table, which
 * MEMORYTEXT_Create loads on its own; until it runs, text getters return null.
 */
using UnityEngine;

public class CExcelData_SKILL_TREE_DATA
{
	// 엑셀 원본 데이터.
	byte[] EXCELDATA_pData = null;

	// 인게임용 메모리 테이블
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	/// <summary>
	/// Asset names; EXCELDATA_LoadFullFile prefixes each with "Data/".
	/// </summary>
	string strTextFileName = "text_SKILL_TREE_DATA", strDataFileName = "gamedata_SKILL_TREE_DATA";

	MemFunction.CMemFunc	memFunc = new MemFunction.CMemFunc();

	/// <summary>
	/// Four-byte key built in LoadGameData from the file's trailing key and random bytes, so it
	/// differs on each load and the stored MAC only matches within one run.
	/// </summary>
	byte[] byBitmask;
	/// <summary>
	/// Sticky result: CheckDataValid ANDs into it, so one failed check keeps IsValid false for the
	/// life of the instance.
	/// </summary>
	bool bValid = true;

	public ushort	SKILL_TREE_DATABASE_nRecordCount;
	public ushort	SKILL_TREE_DATABASE_nRecordSize;
	byte[] SKILL_TREE_DATABASE_pData;
	/// <summary>
	/// MAC of the copied table, taken under byBitmask at load; SKILL_TREE_DATABASE_CheckValid
	/// compares against it.
	/// </summary>
	uint SKILL_TREE_DATABASE_nMAC;

	// Singleton
	static CExcelData_SKILL_TREE_DATA m_Instance = null;

	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// == binds tighter than &, and the non-short-circuit & still runs MakeMAC when bValid is
		// already false.
		return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		SKILL_TREE_DATABASE_CheckValid();

		return bValid;
	}

	public bool SKILL_TREE_DATABASE_CheckValid()
	{
		// The span is count times size, the same bytes CreateGameData took the MAC over.
		return CheckDataValid(SKILL_TREE_DATABASE_pData, SKILL_TREE_DATABASE_nRecordCount * SKILL_TREE_DATABASE_nRecordSize, SKILL_TREE_DATABASE_nMAC, byBitmask);
	}

	/// <summary>
	/// Each record is SKILL_TREE_DATABASE_nRecordSize bytes with fields at fixed offsets; with a
	/// size of 10, record 3 starts at byte 30 and this reads bytes 30-31. Create must have run, and
	/// callers must keep nIndex below SKILL_TREE_DATABASE_nRecordCount.
	/// </summary>
	public ushort SKILL_TREE_DATABASE_GetBASE_SKILL_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_TREE_DATABASE_pData, nIndex * SKILL_TREE_DATABASE_nRecordSize); 
	}

	public byte SKILL_TREE_DATABASE_GetSEAL_OPEN_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_TREE_DATABASE_pData, nIndex * SKILL_TREE_DATABASE_nRecordSize + 2); 
	}

	public ushort SKILL_TREE_DATABASE_GetOPEN_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_TREE_DATABASE_pData, nIndex * SKILL_TREE_DATABASE_nRecordSize + 3); 
	}

	public byte SKILL_TREE_DATABASE_GetSEAL_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_TREE_DATABASE_pData, nIndex * SKILL_TREE_DATABASE_nRecordSize + 5); 
	}

	public string SKILL_TREE_DATABASE_GetSOULSTONE_SOCKET(int nIndex)
	{
		// The column holds a 16-bit string-table index; an index at or above the loaded text count
		// gives null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_TREE_DATABASE_pData, nIndex * SKILL_TREE_DATABASE_nRecordSize + 6)); 
	}

	public string SKILL_TREE_DATABASE_GetNOT_CLASS_TREE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_TREE_DATABASE_pData, nIndex * SKILL_TREE_DATABASE_nRecordSize + 8)); 
	}

	public static CExcelData_SKILL_TREE_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_SKILL_TREE_DATA();
			}

			return m_Instance;
		}
	}

	public bool Create()
	{
		// LoadGameData must come first because it sets byBitmask and EXCELDATA_pData, which
		// CreateGameData reads; only sheet 0 is used.
		if (!LoadGameData())
			return false;
		if (!CreateGameData(0, out SKILL_TREE_DATABASE_pData, ref SKILL_TREE_DATABASE_nRecordCount, ref SKILL_TREE_DATABASE_nRecordSize, ref SKILL_TREE_DATABASE_nMAC))
			return false;

		return true;
	}

	#region LoadData

	bool LoadGameData()
	{
		byte[] data;
		int len = EXCELDATA_LoadFullFile(strDataFileName, out data);

		byte[]	newkey = new byte[4];
		uint unMac;

		// File layout ends with a 4-byte MAC and then a 4-byte key; a file under 8 bytes throws an
		// index exception here.
		for (int i = 0; i < 4; i++)
			newkey[i] = data[data.Length - 8 + i];

		unMac = System.BitConverter.ToUInt32(newkey, 0);

		for (int i = 0; i < 4; i++)
			newkey[i] = data[data.Length - 4 + i];

		// A mismatch only clears bValid; loading continues and still returns true.
		CheckDataValid(data, data.Length - 8, unMac, newkey);

		// Mixes each key byte with its neighbour and a random byte from Random.Range(0, 255),
		// which yields 0-254; byte 3 uses byte 0 as already changed.
		for (int i = 0; i < 4; i++)
		{
            newkey[i] = (byte)(newkey[i] ^ newkey[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}

		byBitmask = newkey;

		EXCELDATA_pData = data;

		return true;
	}

	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		int	index = 0;

		ppGameData = null;

		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		byte[]	pData = EXCELDATA_pData;
		byte[]	pTemp = pData;

		// Header: a 16-bit sheet count, then count+1 three-byte offsets, where entry k is the
		// start of sheet k counted from the end of that table.
		uint nSheetNum = memFunc.MEM_ReadUint16_S(pTemp, ref index);

		if (nSheetIndex >= nSheetNum)
			return false;

		memFunc.MEM_Skip_S(pTemp, ref index, nSheetIndex * 3);

		uint GameDataStart = memFunc.MEM_ReadUint24_S(pTemp, ref index);
		uint GameDataSize = memFunc.MEM_ReadUint24_S(pTemp, ref index) - GameDataStart;

		index = 0;

		// Example: with 1 sheet starting at 0, the header is 2 + 3*2 = 8 bytes, so sheet 0 begins
		// at byte 8.
		memFunc.MEM_Skip_S(pTemp, ref index, 2 + 3 * ((int)nSheetNum + 1) + (int)GameDataStart);

		// A sheet starts with a 32-bit record count and a 16-bit record size, and the records
		// follow directly.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref index);
		pRecordSize = memFunc.MEM_ReadUint16_S(pTemp, ref index);

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pTemp, index, ppGameData, 0, pRecordCount * pRecordSize);

		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		// Independent of Create; it uses neither byBitmask nor any MAC.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		else
			return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// String table: a 32-bit count at byte 0, then three-byte offsets from byte 4; entries i
		// and i+1 bound string i.
		int index = 4 + nIndex * 3;
		int index2 = 4 + (nIndex + 1) * 3;

		int	nRealRecordSize = 0;

		uint nStrStart = memFunc.MEM_ReadUint24(pData, index);
		uint nStrEnd = memFunc.MEM_ReadUint24(pData, index2);

		// String 0 skips two leading bytes of its span.
		if (nIndex == 0)
            nStrStart += 2;

		nRealRecordSize = (int)(nStrEnd - nStrStart);

		// Two bytes per char, so an odd byte count drops the last byte; start 100 and end 110 give
		// 5 chars.
		char[] temp = new char[nRealRecordSize / 2];

		System.Buffer.BlockCopy(pData, (int)nStrStart, temp, 0, temp.Length * 2);

		int nTerminatingNull = 0;

		// Cuts at the first carriage return (0x0D), or keeps the whole span if there is none; if
		// char 3 of 5 is 0x0D, the result has 3 chars.
		for (nTerminatingNull = 0; nTerminatingNull < temp.Length; nTerminatingNull++)
		{
            if (temp[nTerminatingNull] == 0x0D)
				break;
		}

		char[] newtemp = new char[nTerminatingNull];

		System.Buffer.BlockCopy(temp, 0, newtemp, 0, newtemp.Length * 2);

		return new string (newtemp);
	}

	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int		size, index;
		byte[]	pData = null;

		ppData = null;

		index = 0;
		size = 0;

		size = EXCELDATA_LoadFullFile(pName, out pData);

		if (size < 0)
			return false;

		ppData = new byte[size];
		System.Buffer.BlockCopy(pData, 0, ppData, 0, size);

		index = 0;
		// The count is read from the original buffer; ppData holds a copy of the same bytes.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref index);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int		nLength, nRead;

		// If the lookup gives null or a non-TextAsset, txtAsset is null and the next line throws
		// instead of returning a failure.
		UnityEngine.TextAsset txtAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
		System.IO.Stream stream = new System.IO.MemoryStream(txtAsset.bytes);

		ppData = null;

		nLength = (int)stream.Length;
		ppData = new byte[nLength];

		nRead = 0;
		// Copies byte by byte and returns the full stream length, which equals the array size.
		while(stream.Position < stream.Length)
		{
			ppData[nRead] = (byte)stream.ReadByte();
			nRead++;
		}

		stream.Close();

		return nLength;
	}

	#endregion
}
