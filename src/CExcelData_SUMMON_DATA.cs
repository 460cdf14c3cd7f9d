/*
 * Loads the summon table from a packed binary asset, records whether its integrity tag matched,
 * and exposes each record field through getters that read at fixed byte offsets. Create must run
 * first: LoadGameData reads the file, checks the trailing tag and derives a per-run key, then
 * CreateGameData copies sheet 0's records into their own buffer and tags them with that key.
 * String fields are 16-bit indexes into a separate text table that MEMORYTEXT_Create loads; until
 * it runs, every string getter returns null. The shared instance, the key and the validity flag
 * are the state that ties these steps together.
 */
using UnityEngine;
using System.IO;
using MemFunction;

public class CExcelData_SUMMON_DATA
{
	/// <summary>
	/// Whole gamedata file kept after LoadGameData; CreateGameData reads the sheet header and
	/// records out of it.
	/// </summary>
	private byte[] EXCELDATA_pData = null;
	/// <summary>
	/// Text asset bytes: a 4-byte entry count, a table of 3-byte offsets, then the text itself.
	/// </summary>
	private byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Stays 0 until MEMORYTEXT_Create runs, which makes MEMORYTEXT_GetText return null for every
	/// index.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName = "text_SUMMON_DATA";
	private string strDataFileName = "gamedata_SUMMON_DATA";
	private CMemFunc memFunc = new CMemFunc();
	/// <summary>
	/// Per-run key made in LoadGameData; CreateGameData and SUMMON_DATABASE_CheckValid both use it,
	/// so the stored MAC only matches while this array and the records are unchanged.
	/// </summary>
	private byte[] byBitmask;
    /// <summary>
    /// Starts true and can only go false, because CheckDataValid ANDs each result into it.
    /// </summary>
    private bool bValid = true;

	public CExcelData_SUMMON_DATA()
	{
		EXCELDATA_pData = null;
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Recomputes the MAC of the first len bytes with key and compares it to nMAC; a mismatch
	/// clears bValid for good, and the value returned is the running flag, not only this check.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
	}
	#region SUMMON_DATABASE
	/// <summary>
	/// Read as 32 bits from the sheet header and truncated to 16 bits.
	/// </summary>
	public ushort SUMMON_DATABASE_nRecordCount;
	public ushort SUMMON_DATABASE_nRecordSize;
	private byte[] SUMMON_DATABASE_pData = null;
	/// <summary>
	/// MAC of the copied records, computed with byBitmask when the sheet is created.
	/// </summary>
	private uint SUMMON_DATABASE_nMAC;

	/// <summary>
	/// Re-checks the record buffer against the MAC taken at load time, so bytes changed in memory
	/// after Create give false; the result also carries any earlier failed file check.
	/// </summary>
	public bool CheckAllData()
	{
		SUMMON_DATABASE_CheckValid();
		return bValid;
	}

	public bool SUMMON_DATABASE_CheckValid()
	{

		return CheckDataValid(SUMMON_DATABASE_pData, SUMMON_DATABASE_nRecordCount * SUMMON_DATABASE_nRecordSize, SUMMON_DATABASE_nMAC, byBitmask);

	}
	/// <summary>
	/// Each getter reads record nIndex at nIndex * record size plus a fixed field offset; fields
	/// run from 0 to 83, so a record is at least 84 bytes.
	/// </summary>
	public uint SUMMON_DATABASE_GetSUMMON_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 0);
	}

	public uint SUMMON_DATABASE_GetNPC_CODE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 4);
	}

	public string SUMMON_DATABASE_GetNPC_NAME_ID(int nIndex)
	{
		// The 16-bit value is an index into the text table, turned into a string by
		// MEMORYTEXT_GetText, or null when past the entry count.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 8));
	}

	public string SUMMON_DATABASE_GetSUMMON_ICON(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 10));
	}

	public float SUMMON_DATABASE_GetSUMMON_SCALE(int nIndex)
	{
		// With a record size of 84, nIndex 2 reads the float at 168 + 12 = 180.
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 12);
	}

	public uint SUMMON_DATABASE_GetATTACK_START(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 16);
	}

	public float SUMMON_DATABASE_GetATTACK_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 20);
	}

	public float SUMMON_DATABASE_GetATTACK_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 24);
	}

	public uint SUMMON_DATABASE_GetDEFENSE_START(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 28);
	}

	public float SUMMON_DATABASE_GetDEFENSE_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 32);
	}

	public float SUMMON_DATABASE_GetDEFENSE_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 36);
	}

	public uint SUMMON_DATABASE_GetHP_START(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 40);
	}

	public float SUMMON_DATABASE_GetHP_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 44);
	}

	public float SUMMON_DATABASE_GetHP_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 48);
	}

	public byte SUMMON_DATABASE_GetSUMMON_TYPE(int nIndex)
	{
		// Offsets 52 to 55 hold single bytes, 56 to 60 hold 16-bit numbers, and from 62 on every
		// field is a 16-bit text index two bytes apart.
		return memFunc.MEM_ReadUint8(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 52);
	}

	public byte SUMMON_DATABASE_GetSUMMON_SIZE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 53);
	}

	public byte SUMMON_DATABASE_GetSUMMON_CLASS(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 54);
	}

	public byte SUMMON_DATABASE_GetGRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 55);
	}

	public ushort SUMMON_DATABASE_GetCHANGE_GRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 56);
	}

	public ushort SUMMON_DATABASE_GetCHANGE_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 58);
	}

	public ushort SUMMON_DATABASE_GetMAX_UPGRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 60);
	}

	public string SUMMON_DATABASE_GetSTAR_STAT_RATIO(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 62));
	}

	public string SUMMON_DATABASE_GetTWOSTAR_OPTION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 64));
	}

	public string SUMMON_DATABASE_GetTHREESTAR_OPTION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 66));
	}

	public string SUMMON_DATABASE_GetFOURSTAR_OPTION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 68));
	}

	public string SUMMON_DATABASE_GetFIVESTAR_OPTION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 70));
	}

	public string SUMMON_DATABASE_GetTWOSTAR_OPTION_DISC(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 72));
	}

	public string SUMMON_DATABASE_GetTHREESTAR_OPTION_DISC(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 74));
	}

	public string SUMMON_DATABASE_GetFOURSTAR_OPTION_DISC(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 76));
	}

	public string SUMMON_DATABASE_GetFIVESTAR_OPTION_DISC(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 78));
	}

	public string SUMMON_DATABASE_GetACTION_GUIDECODE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 80));
	}

	public string SUMMON_DATABASE_GetNPC_SKILL_ID(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SUMMON_DATABASE_pData, (nIndex * SUMMON_DATABASE_nRecordSize) + 82));
	}
	#endregion SUMMON_DATABASE

	/// <summary>
	/// Created on first access through instance and shared after that.
	/// </summary>
	private static CExcelData_SUMMON_DATA m_Instance = null;

	public static CExcelData_SUMMON_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_SUMMON_DATA();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// LoadGameData must come first, since the sheet copy reads EXCELDATA_pData and keys its MAC
	/// with byBitmask. A failed file MAC does not make this return false; it only clears bValid, so
	/// callers need IsValid.
	/// </summary>
	public bool Create()
	{
		if (LoadGameData() == false) {
			return false;
		}
		if (CreateGameData(0, out SUMMON_DATABASE_pData, ref SUMMON_DATABASE_nRecordCount, ref SUMMON_DATABASE_nRecordSize, ref SUMMON_DATABASE_nMAC) == false) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The file ends with 8 extra bytes: a 4-byte MAC, then a 4-byte key, both read in the
	/// machine's byte order; the MAC covers every byte before them.
	/// </summary>
	private bool LoadGameData()
	{
	
		byte[] data;
		EXCELDATA_LoadFullFile(strDataFileName, out data);

		byte[] bitMask = new byte[4];
		uint readMac;
		for(int i=0; i<4; i++) {
			bitMask[i] = data[data.Length - 8 + i];
		}
		readMac = System.BitConverter.ToUInt32(bitMask, 0);
		for(int i=0; i<4; i++) {
			bitMask[i] = data[data.Length - 4 + i];
		}
		// Verifies the file with the key as stored, before it is altered below; the result lands
		// only in bValid.
		CheckDataValid(data, (data.Length - 8), readMac, bitMask);
		for(int i=0; i<4; i++) {
			// Mixes each key byte with its neighbour and a random value from 0 to 254, so the key
			// for in-memory MACs differs per run. Byte 3 mixes with byte 0 after byte 0 has
			// already changed.
			bitMask[i] = (byte)(bitMask[i] ^ bitMask[(i + 1) % 4] ^ (byte)Random.Range(0, 255));
		}
		byBitmask = bitMask;


		EXCELDATA_pData = data;

		return true;
	}

	/// <summary>
	/// Layout read here: a 2-byte sheet count, then sheetCount + 1 offsets of 3 bytes each, then
	/// sheet bodies. Each body starts with a 4-byte record count and a 2-byte record size, followed
	/// by the records.
	/// </summary>
	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		ppGameData = null;

		if (nSheetIndex < 0 || EXCELDATA_pData == null) {
			return false;
		}

		byte[] pSrc = EXCELDATA_pData;
		byte[] pExcelData = pSrc;

		int nOfs = 0;

		uint nSheetCount = memFunc.MEM_ReadUint16_S(pExcelData, ref nOfs);
		// Sheet 0 therefore needs a count of at least 1.
		if (nSheetIndex >= nSheetCount) {
			return false;
		}

		// Moves to this sheet's 3-byte entry in the offset table.
		memFunc.MEM_Skip_S(pExcelData, ref nOfs, nSheetIndex * 3);

		uint nStartAddr = memFunc.MEM_ReadUint24_S(pExcelData, ref nOfs);
		uint nEndAddr = memFunc.MEM_ReadUint24_S(pExcelData, ref nOfs) - nStartAddr;

		nOfs = 0;
		// Sheet offsets count from the end of the table. Example: 1 sheet gives a table of 2 + 3 *
		// 2 = 8 bytes, so an offset of 0 puts the record count at byte 8 and the records at byte
		// 14.
		memFunc.MEM_Skip_S(pExcelData, ref nOfs, 2 + 3 * (int)(nSheetCount + 1) + (int)nStartAddr);

		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pExcelData, ref nOfs);
		pRecordSize = memFunc.MEM_ReadUint16_S(pExcelData, ref nOfs);

		// The records get their own array so the MAC and getters cover only this sheet; a count or
		// size of 0 gives an empty array.
		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pExcelData, nOfs, ppGameData, 0, pRecordCount * pRecordSize);

		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	/// <summary>
	/// Loads the text table; separate from Create and needed before any string getter returns text.
	/// </summary>
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	/// <summary>
	/// Indexes at or past the entry count give null instead of reading past the offset table.
	/// </summary>
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount) {
			return (EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex));
		}
		else {
			return null;
		}

	}
	#region [Function-MEMORYTEXT]
	/// <summary>
	/// Entry nIndex spans from its own 3-byte offset to the next one, so the table holds one more
	/// offset than entries. Example: offsets 10 and 20 give 10 bytes, read as 5 UTF-16 chars in
	/// memory byte order.
	/// </summary>
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int nCntIdx = 4 + (nIndex * 3);
		int nCntIdx2 = 4 + ((nIndex + 1) * 3);

		int startPoint = 0;
		int getLen = 0;
		int resultLen;
		startPoint = (int)memFunc.MEM_ReadUint24(pData, nCntIdx);
		getLen = (int)memFunc.MEM_ReadUint24(pData, nCntIdx2);

		// 최초 Index의 경우 BOM가 포함되있으므로, 2byte 보정
		if (nIndex == 0) {
			startPoint += 2;
		}
		
		// getLen is in bytes. The char buffer is sized in chars, so it holds half as many
		// elements as there are bytes.
		getLen -= startPoint;

		// An odd byte count drops its last byte.
		char[] pTextBuff = new char[getLen / 2];
			
		//TextBuff에 버퍼영역 복사
		System.Buffer.BlockCopy(pData, startPoint, pTextBuff, 0, pTextBuff.Length * 2);

		// Line코드까지만 구하기 위해서 Length 구함
		for(resultLen = 0; resultLen < pTextBuff.Length; resultLen++)
			if (pTextBuff[resultLen] == '\r')
				break;

		//'\r'전까지만 복사
		char[] pResultBuff = new char[resultLen];
		// Text stops at the first carriage return; with none, the whole entry is kept.
		System.Buffer.BlockCopy(pTextBuff, 0, pResultBuff, 0, pResultBuff.Length * 2);	// char형은 2byte니까 보정						

		return new string(pResultBuff);
	}


	/// <summary>
	/// Keeps a copy of the whole file and takes the entry count from its first 4 bytes, truncated
	/// to 16 bits.
	/// </summary>
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nReadSize;
		byte[] tempBuff = null;
		ppData = null;
		
		int nOfs;
		
		nOfs = 0;		

		// 읽어들일 사이즈를 구함
		nReadSize = EXCELDATA_LoadFullFile(pName, out tempBuff);

		if (nReadSize < 0)
			return false;


		//새로운 메모리 영역을 차지함, 이전 메모리의 참조는 가비지 컬렉팅 처리됨
		ppData = new byte[nReadSize];		

		System.Buffer.BlockCopy(tempBuff, 0, ppData, 0, nReadSize);
				
		nOfs = 0;
		
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(tempBuff, ref nOfs);
				

		return true;
	}
	#endregion [Function-MEMORYTEXT]

	#region [Common ExcelLoader]
	/// <summary>
	/// Fetches the asset at Data/ plus pName from the asset bundle, copies its bytes one at a time
	/// and returns the byte count.
	/// </summary>
	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int read_len;
		int read_index;

		TextAsset temp = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;

		Stream pFP = new MemoryStream(temp.bytes);

		ppData = null;

		read_len = (int)pFP.Length;

		ppData = new byte[read_len];

		read_index = 0;

		// 파일 사이즈만큼 읽는다
		while (pFP.Position < pFP.Length)
		{
			ppData[read_index++] = (byte)pFP.ReadByte();
		}
		
		pFP.Close();

		return read_len;
	}
	#endregion [Common ExcelLoader]

}
