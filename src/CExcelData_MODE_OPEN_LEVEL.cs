/*
 * Loads a two-byte-per-field table of mode types and their open levels, plus an unused-by-getters
 * text table, from asset data. Create must run before any getter: it reads the data file, checks
 * the trailing MAC into bValid, builds a random-mixed key and copies sheet 0 into
 * MODE_OPEN_LEVELBASE_pData with a stored MAC. CheckAllData recomputes that MAC; because bValid
 * only ever loses truth, one failure stays visible through IsValid.
 */
using System.IO;
using MemFunction;
using UnityEngine;

public class CExcelData_MODE_OPEN_LEVEL
{

	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;
	private string strDataFileName;

	private CMemFunc memFunc;

	/// <summary>
	/// Key for MACs of the copied sheet; random bytes are mixed in at load, so it differs every
	/// run.
	/// </summary>
	private byte[] byBitmask;

	private bool bValid;

	public ushort MODE_OPEN_LEVELBASE_nRecordCount;
	public ushort MODE_OPEN_LEVELBASE_nRecordSize;
	private byte[] MODE_OPEN_LEVELBASE_pData;
	/// <summary>
	/// MAC of the copied records made at creation; checks compare against it.
	/// </summary>
	private uint MODE_OPEN_LEVELBASE_nMAC;

	private static CExcelData_MODE_OPEN_LEVEL m_Instance;

	public CExcelData_MODE_OPEN_LEVEL()
	{
		EXCELDATA_pData = null;
		bValid = true;

		memFunc = new CMemFunc();

		strTextFileName = "text_MODE_OPEN_LEVEL";
		strDataFileName = "gamedata_MODE_OPEN_LEVEL";
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Folds a fresh MAC comparison into bValid with AND and returns the combined result.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
		return bValid;
	}

	public bool CheckAllData()
	{
		MODE_OPEN_LEVELBASE_CheckValid();

		return bValid;
	}

	public bool MODE_OPEN_LEVELBASE_CheckValid()
	{
		return CheckDataValid(MODE_OPEN_LEVELBASE_pData, MODE_OPEN_LEVELBASE_nRecordCount * MODE_OPEN_LEVELBASE_nRecordSize, MODE_OPEN_LEVELBASE_nMAC, byBitmask);
	}


	/// <summary>
	/// Each record holds a byte at offset 0 and a byte at 1; with record size 2, record 5's level
	/// is at 5*2+1 = 11.
	/// </summary>
	public byte MODE_OPEN_LEVELBASE_GetMODE_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(MODE_OPEN_LEVELBASE_pData, nIndex * MODE_OPEN_LEVELBASE_nRecordSize + 0);
	}
	public byte MODE_OPEN_LEVELBASE_GetOPEN_LEVEL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(MODE_OPEN_LEVELBASE_pData, nIndex * MODE_OPEN_LEVELBASE_nRecordSize + 1);
	}

	public static CExcelData_MODE_OPEN_LEVEL instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new CExcelData_MODE_OPEN_LEVEL();
			return m_Instance;
		}
	}

	public bool Create()
	{
		if (!LoadGameData())
			return false;

		if (!CreateGameData(0, out MODE_OPEN_LEVELBASE_pData, ref MODE_OPEN_LEVELBASE_nRecordCount, ref MODE_OPEN_LEVELBASE_nRecordSize, ref MODE_OPEN_LEVELBASE_nMAC))
			return false;

		return true;
	}

	/// <summary>
	/// The last 8 bytes are the stored MAC, then the key; the MAC covers the rest. The return is
	/// true whether or not the check passed.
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

		// Each key byte XORs with its wrapping neighbour and a random value in 0..254; byte 3 sees
		// byte 0 already changed.
		for (int k = 0; k < 4; k++)
			byMAC[k] = (byte)(byMAC[k] ^ byMAC[(k+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));

		byBitmask = byMAC;
		EXCELDATA_pData = pData;
		return true;
	}

	/// <summary>
	/// Reads the 2-byte sheet count, the 3-byte offset for this sheet, then jumps past the offset
	/// table of count+1 entries. With two sheets and offset 20, the sheet starts at 2+3*3+20 = 31,
	/// where a 4-byte record count and a 2-byte record size precede the records.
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

		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pSheetCountData, ref index);
		pRecordSize = memFunc.MEM_ReadUint16_S(pSheetCountData, ref index);

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pSheetCountData, index, ppGameData, 0, pRecordCount * pRecordSize);

		// Baseline MAC under byBitmask, so CheckValid can spot later edits to the copy.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	/// <summary>
	/// Out-of-range ids, and every id before MEMORYTEXT_Create, return null.
	/// </summary>
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;
	}

	/// <summary>
	/// String i lies between 3-byte offsets at 4 + i*3 and 4 + (i+1)*3; entry 0 skips two bytes,
	/// and the UTF-16 text is cut at the first '\r'.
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
	/// Copies the file into its own array; the first 4 bytes hold the string count, cut to ushort.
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
	/// Looks up "Data/" plus the name as a TextAsset in the asset bundle and copies its bytes,
	/// returning their count.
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
