/*
 * Loads the mission table and its text table from asset data and returns mission fields by record
 * index. Create reads the data file, checks its trailing MAC into bValid, derives a random-mixed
 * key, copies sheet 0 into MISSION_DATABASE_pData and records a MAC of the copy; CheckAllData
 * later recomputes it against that stored value. Getters read numbers directly from the copied
 * bytes and turn 16-bit text ids into strings through the text table from MEMORYTEXT_Create. All
 * checks share one bValid flag, so a single mismatch keeps IsValid false for the life of the
 * instance.
 */
using System.IO;
using MemFunction;
using UnityEngine;

public class CExcelData_MISSION_DATA
{

	/// <summary>
	/// Raw file bytes kept after LoadGameData so CreateGameData can find sheets by their offsets.
	/// </summary>
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;
	private string strDataFileName;

	private CMemFunc memFunc;

	/// <summary>
	/// Per-run key: the file's trailing 4 bytes mixed with random values, so stored MACs cannot be
	/// compared across runs.
	/// </summary>
	private byte[] byBitmask;

	/// <summary>
	/// Pass/fail across all MAC checks; each check ANDs into it.
	/// </summary>
	private bool bValid;

	public ushort MISSION_DATABASE_nRecordCount;
	public ushort MISSION_DATABASE_nRecordSize;
	private byte[] MISSION_DATABASE_pData;
	/// <summary>
	/// Baseline MAC of the copied records, made with byBitmask right after the copy.
	/// </summary>
	private uint MISSION_DATABASE_nMAC;

	private static CExcelData_MISSION_DATA m_Instance;

	public CExcelData_MISSION_DATA()
	{
		EXCELDATA_pData = null;
		bValid = true;

		memFunc = new CMemFunc();

		strTextFileName = "text_MISSION_DATA";
		strDataFileName = "gamedata_MISSION_DATA";
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Builds a MAC over data[0..len) with key and ANDs the comparison into bValid; the returned
	/// value is the combined flag.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
		return bValid;
	}

	public bool CheckAllData()
	{
		MISSION_DATABASE_CheckValid();

		return bValid;
	}

	/// <summary>
	/// The length checked is record count times record size, e.g. 40 records of 35 bytes check 1400
	/// bytes.
	/// </summary>
	public bool MISSION_DATABASE_CheckValid()
	{
		return CheckDataValid(MISSION_DATABASE_pData, MISSION_DATABASE_nRecordCount * MISSION_DATABASE_nRecordSize, MISSION_DATABASE_nMAC, byBitmask);
	}


	/// <summary>
	/// Fields are packed back to back: two uint32 at 0 and 4, a float at 8, bytes at 12 and 13,
	/// text ids at 14 and 16, a byte at 18, uint32 at 19, 23 and 27, a text id at 31 and a uint16
	/// at 33, so records need at least 35 bytes.
	/// </summary>
	public uint MISSION_DATABASE_GetINDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 0);
	}
	public uint MISSION_DATABASE_GetINDEX_DATA(int nIndex)
	{
		return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 4);
	}
	public float MISSION_DATABASE_GetMISSION_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 8);
	}
	public byte MISSION_DATABASE_GetMISSION_REPEAT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 12);
	}
	public byte MISSION_DATABASE_GetMISSION_INIT_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 13);
	}
	public string MISSION_DATABASE_GetMISSION_NAME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 14));
	}
	public string MISSION_DATABASE_GetMISSION_DESC(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 16));
	}
	public byte MISSION_DATABASE_GetREWARD_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 18);
	}
	public uint MISSION_DATABASE_GetREWARD_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 19);
	}
	public uint MISSION_DATABASE_GetREWARD_INDEX2(int nIndex)
	{
		return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 23);
	}
	public uint MISSION_DATABASE_GetREWARD_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 27);
	}
	public string MISSION_DATABASE_GetNOT_REWARD_CONCEPT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 31));
	}
	/// <summary>
	/// With record size 35, record 3's count is read at 3*35+33 = 138.
	/// </summary>
	public ushort MISSION_DATABASE_GetMISSION_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * MISSION_DATABASE_nRecordSize + 33);
	}

	/// <summary>
	/// One shared instance, made on first access.
	/// </summary>
	public static CExcelData_MISSION_DATA instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new CExcelData_MISSION_DATA();
			return m_Instance;
		}
	}

	public bool Create()
	{
		if (!LoadGameData())
			return false;

		if (!CreateGameData(0, out MISSION_DATABASE_pData, ref MISSION_DATABASE_nRecordCount, ref MISSION_DATABASE_nRecordSize, ref MISSION_DATABASE_nMAC))
			return false;

		return true;
	}

	/// <summary>
	/// Trailing layout is MAC then key, each 4 bytes; the MAC covers everything before them. The
	/// check result goes only into bValid, and the method still returns true.
	/// </summary>
	bool LoadGameData()
	{
		byte[] pData;

		EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] byMAC = new byte[4];
		for (int i = 0; i < 4; ++i)
			byMAC[i] = pData[pData.Length - (4 + 4) + i];
		uint nMAC = System.BitConverter.ToUInt32(byMAC, 0);

		for (int i = 0; i < 4; ++i)
			byMAC[i] = pData[pData.Length - 4 + i];

		CheckDataValid(pData, pData.Length - (4 + 4), nMAC, byMAC);

		// Random.Range(0, 255) on ints yields 0..254; byte 3 mixes with byte 0 after byte 0 has
		// already changed.
		for (int k = 0; k < 4; k++)
			byMAC[k] = (byte)(byMAC[k] ^ byMAC[(k+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));

		byBitmask = byMAC;
		EXCELDATA_pData = pData;
		return true;
	}

	/// <summary>
	/// Sheet offsets are stored as 3-byte values after the 2-byte count, and each is relative to
	/// the end of that offset table. For sheet 1 of 3 the offset is read at 2+3 = 5, and the sheet
	/// starts at 2+3*4+offset.
	/// </summary>
	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		uint nSheetCount, offset, next;
		byte[] pData, pSheetCountData;
		int index = 0;

		ppGameData = null;

		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pData = EXCELDATA_pData;
		pSheetCountData = pData;

		nSheetCount = memFunc.MEM_ReadUint16_S(pSheetCountData, ref index);
		if (nSheetIndex >= nSheetCount)
			return false;

		memFunc.MEM_Skip_S(pSheetCountData, ref index, nSheetIndex * 3);

		offset = memFunc.MEM_ReadUint24_S(pSheetCountData, ref index);
		next = memFunc.MEM_ReadUint24_S(pSheetCountData, ref index) - offset;

		index = 0;

		memFunc.MEM_Skip_S(pSheetCountData, ref index, 2 + 3 * ((int)nSheetCount + 1) + (int)offset);

		// Each sheet begins with a 4-byte record count, kept here as ushort, and a 2-byte record
		// size.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pSheetCountData, ref index);
		pRecordSize = memFunc.MEM_ReadUint16_S(pSheetCountData, ref index);

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pSheetCountData, index, ppGameData, 0, pRecordCount * pRecordSize);

		// Taken after the copy, so later checks detect changes to ppGameData rather than to the
		// file.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	/// <summary>
	/// Ids come from 16-bit reads and so are never negative here; ids at or past the count return
	/// null.
	/// </summary>
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;
	}

	/// <summary>
	/// Offsets are 3-byte entries from byte 4; the span to the next entry is UTF-16, and entry 0
	/// skips two bytes.
	/// </summary>
	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int offset = 4 + nIndex * 3;
		int next = 4 + (nIndex + 1) * 3;
		int len = 0;

		int lineLength;

		int offset_int = (int)memFunc.MEM_ReadUint24(pData, offset);
		int next_int = (int)memFunc.MEM_ReadUint24(pData, next);

		if (nIndex == 0)
			offset_int += 2;

		len = next_int - offset_int;

		char[] tmp_char = new char[len / 2];
		System.Buffer.BlockCopy(pData, offset_int, tmp_char, 0, tmp_char.Length * 2);

		// Stops at the first carriage return, so any text from a '\r' onward is dropped.
		for (lineLength = 0; lineLength < tmp_char.Length; lineLength++)
		{
			if (tmp_char[lineLength] == '\r')
				break;
		}

		char[] real_char = new char[lineLength];
		System.Buffer.BlockCopy(tmp_char, 0, real_char, 0, real_char.Length * 2);

		return new string(real_char);
	}

	/// <summary>
	/// The file is copied into a new array; the first 4 bytes give the string count, truncated to
	/// ushort.
	/// </summary>
	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nSize, index;
		byte[] data = null;

		ppData = null;

		index = 0;

		nSize = EXCELDATA_LoadFullFile(pName, out data);

		if (nSize < 0)
			return false;

		ppData = new byte[nSize];
		System.Buffer.BlockCopy(data, 0, ppData, 0, nSize);

		index = 0;

		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref index);

		return true;
	}

	/// <summary>
	/// The bundle path is "Data/" plus the name; the TextAsset's bytes are copied through a
	/// MemoryStream.
	/// </summary>
	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nSize;
		int i;

		TextAsset readtext = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream filestream = new MemoryStream(readtext.bytes);

		ppData = null;

		nSize = (int)filestream.Length;
		ppData = new byte[nSize];

		i = 0;
		while (filestream.Position < filestream.Length)
		{
			ppData[i] = (byte)filestream.ReadByte();
			i++;
		}

		filestream.Close();

		return nSize;
	}
}
