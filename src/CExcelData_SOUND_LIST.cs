/*
 * Holds the sound list, one binary sheet of fixed-size records plus a string table, both read from
 * asset bundles and exposed through per-column getters that take a record index. Create loads the
 * data file, checks its trailing MAC into bValid, derives a random mask key, then copies sheet 0
 * into SOUND_LISTBASE_pData and takes a MAC of that copy, which CheckAllData recomputes later.
 * Name and memo columns are string-table indexes resolved through MEMORYTEXT_GetText, which
 * returns null until MEMORYTEXT_Create has loaded the text file.
 */
using UnityEngine;

public class CExcelData_SOUND_LIST
{
	// 엑셀 원본 데이터.
	byte[] EXCELDATA_pData = null;

	// 인게임용 메모리 테이블
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName = "text_SOUND_LIST", strDataFileName = "gamedata_SOUND_LIST";

	MemFunction.CMemFunc	memFunc = new MemFunction.CMemFunc();

	/// <summary>
	/// Mask key built from the file's key plus random bytes; it feeds the MAC of the in-memory
	/// table.
	/// </summary>
	byte[] byBitmask;
	/// <summary>
	/// Starts true; any failed check sets it false with no way back.
	/// </summary>
	bool bValid = true;

	public ushort	SOUND_LISTBASE_nRecordCount;
	public ushort	SOUND_LISTBASE_nRecordSize;
	byte[] SOUND_LISTBASE_pData;
	uint SOUND_LISTBASE_nMAC;

	// Singleton
	static CExcelData_SOUND_LIST m_Instance = null;

	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The non-short-circuit & means MakeMAC runs on every call.
		return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		SOUND_LISTBASE_CheckValid();

		return bValid;
	}

	public bool SOUND_LISTBASE_CheckValid()
	{
		return CheckDataValid(SOUND_LISTBASE_pData, SOUND_LISTBASE_nRecordCount * SOUND_LISTBASE_nRecordSize, SOUND_LISTBASE_nMAC, byBitmask);
	}

	/// <summary>
	/// Fields sit at fixed byte offsets inside each record: ID at 0-1, name index at 2-3, loop at
	/// 4, memo index at 5-6. Create must have run, and nIndex must stay below
	/// SOUND_LISTBASE_nRecordCount.
	/// </summary>
	public ushort SOUND_LISTBASE_GetSOUND_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SOUND_LISTBASE_pData, nIndex * SOUND_LISTBASE_nRecordSize); 
	}

	public string SOUND_LISTBASE_GetSOUND_NAME(int nIndex)
	{
		// An index at or above the text count returns null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SOUND_LISTBASE_pData, nIndex * SOUND_LISTBASE_nRecordSize + 2)); 
	}

	public byte SOUND_LISTBASE_GetLOOP(int nIndex)
	{
		// A single byte at offset 4, which puts the memo index at the odd offset 5.
		return memFunc.MEM_ReadUint8(SOUND_LISTBASE_pData, nIndex * SOUND_LISTBASE_nRecordSize + 4); 
	}

	public string SOUND_LISTBASE_GetNot_Memo(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SOUND_LISTBASE_pData, nIndex * SOUND_LISTBASE_nRecordSize + 5)); 
	}

	public static CExcelData_SOUND_LIST instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_SOUND_LIST();
			}

			return m_Instance;
		}
	}

	public bool Create()
	{
		// LoadGameData sets EXCELDATA_pData and byBitmask; CreateGameData returns false if
		// EXCELDATA_pData is still null.
		if (!LoadGameData())
			return false;
		if (!CreateGameData(0, out SOUND_LISTBASE_pData, ref SOUND_LISTBASE_nRecordCount, ref SOUND_LISTBASE_nRecordSize, ref SOUND_LISTBASE_nMAC))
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

		// The trailing 8 bytes are a 4-byte MAC, read with BitConverter, and then a 4-byte key.
		for (int i = 0; i < 4; i++)
			newkey[i] = data[data.Length - 8 + i];

		unMac = System.BitConverter.ToUInt32(newkey, 0);

		for (int i = 0; i < 4; i++)
			newkey[i] = data[data.Length - 4 + i];

		// Only bValid records the outcome; LoadGameData returns true regardless.
		CheckDataValid(data, data.Length - 8, unMac, newkey);

		for (int i = 0; i < 4; i++)
		{
            // XORs with the next byte and with Random.Range(0, 255), which is 0-254, so byBitmask
            // differs on each load.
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

		// Fails unless the requested sheet is below the stored count.
		uint nSheetNum = memFunc.MEM_ReadUint16_S(pTemp, ref index);

		if (nSheetIndex >= nSheetNum)
			return false;

		memFunc.MEM_Skip_S(pTemp, ref index, nSheetIndex * 3);

		uint GameDataStart = memFunc.MEM_ReadUint24_S(pTemp, ref index);
		uint GameDataSize = memFunc.MEM_ReadUint24_S(pTemp, ref index) - GameDataStart;

		index = 0;

		// Example: with 3 sheets and sheet 0 at offset 0, the skip is 2 + 3*4 = 14, so the record
		// header is at byte 14.
		memFunc.MEM_Skip_S(pTemp, ref index, 2 + 3 * ((int)nSheetNum + 1) + (int)GameDataStart);

		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref index);
		pRecordSize = memFunc.MEM_ReadUint16_S(pTemp, ref index);

		ppGameData = new byte[pRecordCount * pRecordSize];
		// Copies count*size bytes that follow the 6-byte sheet header.
		System.Buffer.BlockCopy(pTemp, index, ppGameData, 0, pRecordCount * pRecordSize);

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
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		else
			return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// Entries i and i+1 of the offset table, starting at byte 4, bound string i, so the last
		// string still needs a closing offset.
		int index = 4 + nIndex * 3;
		int index2 = 4 + (nIndex + 1) * 3;

		int	nRealRecordSize = 0;

		uint nStrStart = memFunc.MEM_ReadUint24(pData, index);
		uint nStrEnd = memFunc.MEM_ReadUint24(pData, index2);

		// Index 0 skips two bytes at the start of its span.
		if (nIndex == 0)
            nStrStart += 2;

		nRealRecordSize = (int)(nStrEnd - nStrStart);

		// A 20-byte span gives 10 chars.
		char[] temp = new char[nRealRecordSize / 2];

		System.Buffer.BlockCopy(pData, (int)nStrStart, temp, 0, temp.Length * 2);

		int nTerminatingNull = 0;

		// Truncates at the first 0x0D.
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
		// The count is the first 32 bits of the file, narrowed to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref index);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int		nLength, nRead;

		// Loads "Data/" plus the name; throws if the lookup yields null or a non-TextAsset.
		UnityEngine.TextAsset txtAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
		System.IO.Stream stream = new System.IO.MemoryStream(txtAsset.bytes);

		ppData = null;

		nLength = (int)stream.Length;
		ppData = new byte[nLength];

		nRead = 0;
		// Returns the stream length, which is the size of ppData.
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
