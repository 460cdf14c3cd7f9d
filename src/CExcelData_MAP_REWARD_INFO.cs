/*
 * Loads a binary reward table and a separate text table from asset data, and answers per-record
 * field reads at fixed byte offsets. Create must run first: LoadGameData reads the whole file,
 * folds a check of its trailing MAC into bValid and builds a per-run key in byBitmask;
 * CreateGameData then copies sheet 0 into MAP_REWARD_INFOBASE_pData and stores a MAC of it under
 * that key. MAP_REWARD_INFOBASE_CheckValid and CheckAllData recompute that MAC to catch changes to
 * the copied records. String fields hold 16-bit ids into the text table, which MEMORYTEXT_Create
 * loads on its own.
 */
using System.IO;
using MemFunction;
using UnityEngine;

public class CExcelData_MAP_REWARD_INFO
{

	/// <summary>
	/// Whole data file as read, trailing 8 bytes included; CreateGameData parses the sheet table
	/// out of it.
	/// </summary>
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;
	private string strDataFileName;

	private CMemFunc memFunc;

	/// <summary>
	/// Key for MakeMAC over the copied records; it mixes in random bytes at load, so MACs made
	/// under it only match within this instance.
	/// </summary>
	private byte[] byBitmask;

	/// <summary>
	/// Starts true and CheckDataValid only ANDs into it, so once it is false it stays false.
	/// </summary>
	private bool bValid;

	public ushort MAP_REWARD_INFOBASE_nRecordCount;
	public ushort MAP_REWARD_INFOBASE_nRecordSize;
	private byte[] MAP_REWARD_INFOBASE_pData;
	/// <summary>
	/// MAC of MAP_REWARD_INFOBASE_pData taken when the sheet is copied; later checks compare a
	/// fresh MAC against it.
	/// </summary>
	private uint MAP_REWARD_INFOBASE_nMAC;

	private static CExcelData_MAP_REWARD_INFO m_Instance;

	public CExcelData_MAP_REWARD_INFO()
	{
		EXCELDATA_pData = null;
		bValid = true;

		memFunc = new CMemFunc();

		strTextFileName = "text_MAP_REWARD_INFO";
		strDataFileName = "gamedata_MAP_REWARD_INFO";
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Recomputes a MAC over the first len bytes; the return value therefore reports every check so
	/// far, not only this one.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
		return bValid;
	}

	public bool CheckAllData()
	{
		MAP_REWARD_INFOBASE_CheckValid();

		return bValid;
	}

	public bool MAP_REWARD_INFOBASE_CheckValid()
	{
		return CheckDataValid(MAP_REWARD_INFOBASE_pData, MAP_REWARD_INFOBASE_nRecordCount * MAP_REWARD_INFOBASE_nRecordSize, MAP_REWARD_INFOBASE_nMAC, byBitmask);
	}


	/// <summary>
	/// Records are packed with no padding: uint32 at 0, text id at 4, byte at 6, text id at 7, so a
	/// record needs at least 9 bytes; with record size 9, record 2's description id is read at
	/// 2*9+7 = 25.
	/// </summary>
	public uint MAP_REWARD_INFOBASE_GetSTAGE_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(MAP_REWARD_INFOBASE_pData, nIndex * MAP_REWARD_INFOBASE_nRecordSize + 0);
	}
	public string MAP_REWARD_INFOBASE_GetREWARD_TYPE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MAP_REWARD_INFOBASE_pData, nIndex * MAP_REWARD_INFOBASE_nRecordSize + 4));
	}
	public byte MAP_REWARD_INFOBASE_GetWAVE_CLEAR(int nIndex)
	{
		return memFunc.MEM_ReadUint8(MAP_REWARD_INFOBASE_pData, nIndex * MAP_REWARD_INFOBASE_nRecordSize + 6);
	}
	public string MAP_REWARD_INFOBASE_GetDESCRIPTION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MAP_REWARD_INFOBASE_pData, nIndex * MAP_REWARD_INFOBASE_nRecordSize + 7));
	}

	/// <summary>
	/// Created on first access; the public constructor still allows other instances with their own
	/// data and flag.
	/// </summary>
	public static CExcelData_MAP_REWARD_INFO instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new CExcelData_MAP_REWARD_INFO();
			return m_Instance;
		}
	}

	public bool Create()
	{
		if (!LoadGameData())
			return false;

		if (!CreateGameData(0, out MAP_REWARD_INFOBASE_pData, ref MAP_REWARD_INFOBASE_nRecordCount, ref MAP_REWARD_INFOBASE_nRecordSize, ref MAP_REWARD_INFOBASE_nMAC))
			return false;

		return true;
	}

	/// <summary>
	/// The file ends with a 4-byte stored MAC and then a 4-byte key; for a 100-byte file the MAC is
	/// bytes 92..95, the key 96..99, and bytes 0..91 are checked. The outcome lands in bValid only;
	/// this method returns true either way.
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

		// Scrambles the key in place: each byte XORs with the next one (wrapping, so byte 3 uses
		// the already changed byte 0) and a random value from the int Range, which excludes 255.
		for (int k = 0; k < 4; k++)
			byMAC[k] = (byte)(byMAC[k] ^ byMAC[(k+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));

		byBitmask = byMAC;
		EXCELDATA_pData = pData;
		return true;
	}

	/// <summary>
	/// The header is a 2-byte sheet count, then count+1 3-byte offsets counted from the end of that
	/// table. With one sheet at offset 0 the table is 2+3*2 = 8 bytes, so the record count is the 4
	/// bytes at 8, the record size the 2 bytes at 12, and records start at 14.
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

		// The records are copied out so the MAC and every getter work on this array alone.
		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pSheetCountData, index, ppGameData, 0, pRecordCount * pRecordSize);

		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	/// <summary>
	/// Ids at or past the loaded count give null; before MEMORYTEXT_Create the count is 0, so every
	/// id does.
	/// </summary>
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;
	}

	/// <summary>
	/// The text file holds a 4-byte count, then 3-byte start offsets at 4 + i*3; string i runs from
	/// its offset to entry i+1's. Entry 0 starts two bytes after its stored offset, and only the
	/// text before the first '\r' is returned.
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
		// len is in bytes and the text is UTF-16, so a byte span of 10 gives 5 chars.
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
	/// Fetches "Data/" plus the name as a TextAsset through AssetBundleManager and copies its bytes
	/// one by one; the result is the byte length.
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
