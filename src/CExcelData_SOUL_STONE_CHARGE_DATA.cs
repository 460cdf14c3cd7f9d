/*
 * Loads the soul-stone charge table, one sheet of fixed-size records, and its string table from
 * asset bundles, then answers per-record column reads by index. Create verifies the data file's
 * trailing MAC, builds a random mask key, copies sheet 0 into SOUL_STONE_CHARGE_DATABASE_pData and
 * stores a MAC of that copy. CheckAllData recomputes it, and any mismatch clears the shared bValid
 * flag for good. The one text column stores an index into the string table loaded by
 * MEMORYTEXT_Create, a separate call that must come before text reads or they return null.
 */
using UnityEngine;

public class CExcelData_SOUL_STONE_CHARGE_DATA
{
	// 엑셀 원본 데이터.
	byte[] EXCELDATA_pData = null;

	// 인게임용 메모리 테이블
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName = "text_SOUL_STONE_CHARGE_DATA", strDataFileName = "gamedata_SOUL_STONE_CHARGE_DATA";

	MemFunction.CMemFunc	memFunc = new MemFunction.CMemFunc();

	/// <summary>
	/// Key derived in LoadGameData; it includes random bytes, so it changes on every load.
	/// </summary>
	byte[] byBitmask;
	bool bValid = true;

	public ushort	SOUL_STONE_CHARGE_DATABASE_nRecordCount;
	public ushort	SOUL_STONE_CHARGE_DATABASE_nRecordSize;
	byte[] SOUL_STONE_CHARGE_DATABASE_pData;
	/// <summary>
	/// Reference MAC for the current table copy, computed at load.
	/// </summary>
	uint SOUL_STONE_CHARGE_DATABASE_nMAC;

	// Singleton
	static CExcelData_SOUL_STONE_CHARGE_DATA m_Instance = null;

	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// bValid is ANDed and never set back to true, so IsValid reports whether every check so
		// far passed.
		return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		SOUL_STONE_CHARGE_DATABASE_CheckValid();

		return bValid;
	}

	public bool SOUL_STONE_CHARGE_DATABASE_CheckValid()
	{
		// The span equals count*size, matching what CreateGameData hashed.
		return CheckDataValid(SOUL_STONE_CHARGE_DATABASE_pData, SOUL_STONE_CHARGE_DATABASE_nRecordCount * SOUL_STONE_CHARGE_DATABASE_nRecordSize, SOUL_STONE_CHARGE_DATABASE_nMAC, byBitmask);
	}

	public ushort SOUL_STONE_CHARGE_DATABASE_GetSTONE_GRADE(int nIndex)
	{
		// Record n starts at n times the record size, and the grade is its first two bytes. Create
		// must have run, and nIndex must stay below SOUL_STONE_CHARGE_DATABASE_nRecordCount.
		return memFunc.MEM_ReadUint16(SOUL_STONE_CHARGE_DATABASE_pData, nIndex * SOUL_STONE_CHARGE_DATABASE_nRecordSize); 
	}

	public ushort SOUL_STONE_CHARGE_DATABASE_GetCHARGE_GOLD(int nIndex)
	{
		// Follows the 2-byte grade: gold sits at bytes 2-3 and cash at bytes 4-5.
		return memFunc.MEM_ReadUint16(SOUL_STONE_CHARGE_DATABASE_pData, nIndex * SOUL_STONE_CHARGE_DATABASE_nRecordSize + 2); 
	}

	public ushort SOUL_STONE_CHARGE_DATABASE_GetCHARGE_CASH(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SOUL_STONE_CHARGE_DATABASE_pData, nIndex * SOUL_STONE_CHARGE_DATABASE_nRecordSize + 4); 
	}

	public string SOUL_STONE_CHARGE_DATABASE_GetCHARGE_ITEM(int nIndex)
	{
		// Bytes 6-7 are a string-table index; it yields null when at or above
		// MEMORYTEXT_nRecordCount, including when no text table was loaded.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SOUL_STONE_CHARGE_DATABASE_pData, nIndex * SOUL_STONE_CHARGE_DATABASE_nRecordSize + 6)); 
	}

	public static CExcelData_SOUL_STONE_CHARGE_DATA instance
	{
		get
		{
			// Lazily creates an empty instance; Create must still be called before any getter.
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_SOUL_STONE_CHARGE_DATA();
			}

			return m_Instance;
		}
	}

	public bool Create()
	{
		// Order matters: CreateGameData needs byBitmask and EXCELDATA_pData from LoadGameData.
		if (!LoadGameData())
			return false;
		if (!CreateGameData(0, out SOUL_STONE_CHARGE_DATABASE_pData, ref SOUL_STONE_CHARGE_DATABASE_nRecordCount, ref SOUL_STONE_CHARGE_DATABASE_nRecordSize, ref SOUL_STONE_CHARGE_DATABASE_nMAC))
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

		// The last 8 bytes are the MAC and then the key, and the MAC covers everything before
		// them; fewer than 8 bytes throws.
		for (int i = 0; i < 4; i++)
			newkey[i] = data[data.Length - 8 + i];

		unMac = System.BitConverter.ToUInt32(newkey, 0);

		for (int i = 0; i < 4; i++)
			newkey[i] = data[data.Length - 4 + i];

		// The result lands only in bValid; the load goes on either way.
		CheckDataValid(data, data.Length - 8, unMac, newkey);

		// Each byte becomes itself XOR the next byte XOR a random 0-254 value; the last step sees
		// byte 0 already replaced.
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

		// Sheet count at byte 0, then nSheetNum+1 three-byte offsets; sheet k can only be read if
		// k < nSheetNum.
		uint nSheetNum = memFunc.MEM_ReadUint16_S(pTemp, ref index);

		if (nSheetIndex >= nSheetNum)
			return false;

		// Moves to offset entry k, at byte 2 + 3k.
		memFunc.MEM_Skip_S(pTemp, ref index, nSheetIndex * 3);

		uint GameDataStart = memFunc.MEM_ReadUint24_S(pTemp, ref index);
		uint GameDataSize = memFunc.MEM_ReadUint24_S(pTemp, ref index) - GameDataStart;

		index = 0;

		// Offsets count from the end of the offset table; with two sheets and sheet 1 at 40, the
		// sheet starts at 2 + 3*3 + 40 = 51.
		memFunc.MEM_Skip_S(pTemp, ref index, 2 + 3 * ((int)nSheetNum + 1) + (int)GameDataStart);

		// Each sheet holds a 32-bit count and a 16-bit size, then count*size record bytes, which
		// are copied out.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTemp, ref index);
		pRecordSize = memFunc.MEM_ReadUint16_S(pTemp, ref index);

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pTemp, index, ppGameData, 0, pRecordCount * pRecordSize);

		// Hashed under the masked key so that CheckValid can detect later edits to this copy.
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
		// The offset table starts after the 4-byte count; string i spans from offset i to offset
		// i+1.
		int index = 4 + nIndex * 3;
		int index2 = 4 + (nIndex + 1) * 3;

		int	nRealRecordSize = 0;

		uint nStrStart = memFunc.MEM_ReadUint24(pData, index);
		uint nStrEnd = memFunc.MEM_ReadUint24(pData, index2);

		// The first string starts two bytes later than its offset says.
		if (nIndex == 0)
            nStrStart += 2;

		nRealRecordSize = (int)(nStrEnd - nStrStart);

		// Bytes become UTF-16 chars, two per char, so 12 bytes give 6 chars.
		char[] temp = new char[nRealRecordSize / 2];

		System.Buffer.BlockCopy(pData, (int)nStrStart, temp, 0, temp.Length * 2);

		int nTerminatingNull = 0;

		// Stops at the first 0x0D, and the text from there on is dropped.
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

		// Reads the whole asset; the 32-bit header count becomes the ushort text count.
		size = EXCELDATA_LoadFullFile(pName, out pData);

		if (size < 0)
			return false;

		ppData = new byte[size];
		System.Buffer.BlockCopy(pData, 0, ppData, 0, size);

		index = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref index);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int		nLength, nRead;

		// The asset path is "Data/" plus the name; a null or non-TextAsset result throws on
		// .bytes.
		UnityEngine.TextAsset txtAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
		System.IO.Stream stream = new System.IO.MemoryStream(txtAsset.bytes);

		ppData = null;

		nLength = (int)stream.Length;
		ppData = new byte[nLength];

		nRead = 0;
		// Fills the array one byte at a time until the stream ends.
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
