/*
 * Loads the talk event table from a packed binary asset and reads its records through getters at
 * fixed byte offsets. Create runs LoadGameData, which checks the file's trailing MAC and makes a
 * randomized per-run key, then CreateGameData, which copies sheet 0's records and tags them with
 * that key so TALK_EVENTBASE_CheckValid can spot later changes. Image, name and text fields are
 * 16-bit indexes into a text table that MEMORYTEXT_Create loads separately; before that, they all
 * come back null.
 */
using UnityEngine;
using System.IO;
using MemFunction;

public class CExcelData_TALK_EVENT
{
	/// <summary>
	/// Whole gamedata file, read by CreateGameData for the sheet header and records.
	/// </summary>
	private byte[] EXCELDATA_pData = null;
	private byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Zero until MEMORYTEXT_Create, so text lookups return null before then.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName = "text_TALK_EVENT";
	private string strDataFileName = "gamedata_TALK_EVENT";
	private CMemFunc memFunc = new CMemFunc();
	/// <summary>
	/// Key shared by CreateGameData and TALK_EVENTBASE_CheckValid; both must see the same bytes for
	/// the MAC to match.
	/// </summary>
	private byte[] byBitmask;
    /// <summary>
    /// Once cleared by CheckDataValid it never becomes true again.
    /// </summary>
    private bool bValid = true;
	

	public CExcelData_TALK_EVENT()
	{
		EXCELDATA_pData = null;
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// The result is the running flag after ANDing in this comparison, not this check alone.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
	}
	#region TALK_EVENTBASE
	public ushort TALK_EVENTBASE_nRecordCount;
	public ushort TALK_EVENTBASE_nRecordSize;
	private byte[] TALK_EVENTBASE_pData = null;
	private uint TALK_EVENTBASE_nMAC;

	/// <summary>
	/// Detects record bytes changed since Create, and also reports an earlier failed file check.
	/// </summary>
	public bool CheckAllData()
	{
		TALK_EVENTBASE_CheckValid();
		return bValid;
	}

	public bool TALK_EVENTBASE_CheckValid()
	{

		return CheckDataValid(TALK_EVENTBASE_pData, TALK_EVENTBASE_nRecordCount * TALK_EVENTBASE_nRecordSize, TALK_EVENTBASE_nMAC, byBitmask);

	}
	/// <summary>
	/// Fields sit at offsets 0 to 15, so a record is at least 16 bytes; with size 16, record 3
	/// starts at byte 48.
	/// </summary>
	public uint TALK_EVENTBASE_GetINDEX_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint32(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 0);
	}

	public byte TALK_EVENTBASE_GetTALK_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint8(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 4);
	}

	public byte TALK_EVENTBASE_GetCHARACTER_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 5);
	}

	public string TALK_EVENTBASE_GetLEFT_IMG(int nIndex)
	{
		// The 16-bit value at offset 6 is a text table index; out-of-range values give null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 6));
	}

	public string TALK_EVENTBASE_GetRIGHT_IMG(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 8));
	}

	public byte TALK_EVENTBASE_GetACTIVE_TALK(int nIndex)
	{
		return memFunc.MEM_ReadUint8(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 10);
	}

	public byte TALK_EVENTBASE_GetTALK_ACTIV_TIME(int nIndex)
	{
		return memFunc.MEM_ReadUint8(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 11);
	}

	public string TALK_EVENTBASE_GetTALK_NAME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 12));
	}

	public string TALK_EVENTBASE_GetTALK_TEXT(int nIndex)
	{
		// With a record size of 16, nIndex 3 reads its text index at 48 + 14 = 62.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TALK_EVENTBASE_pData, (nIndex * TALK_EVENTBASE_nRecordSize) + 14));
	}
	#endregion TALK_EVENTBASE

	private static CExcelData_TALK_EVENT m_Instance = null;

	public static CExcelData_TALK_EVENT instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_TALK_EVENT();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// A bad file MAC still returns true here; only IsValid reports it.
	/// </summary>
	public bool Create()
	{
		if (LoadGameData() == false) {
			return false;
		}
		if (CreateGameData(0, out TALK_EVENTBASE_pData, ref TALK_EVENTBASE_nRecordCount, ref TALK_EVENTBASE_nRecordSize, ref TALK_EVENTBASE_nMAC) == false) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The last 8 bytes are a 4-byte MAC over everything before them, then a 4-byte key; after the
	/// check the key is scrambled with random bytes for in-memory use.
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
		CheckDataValid(data, (data.Length - 8), readMac, bitMask);
		for(int i=0; i<4; i++) {
			bitMask[i] = (byte)(bitMask[i] ^ bitMask[(i + 1) % 4] ^ (byte)Random.Range(0, 255));
		}
		byBitmask = bitMask;


		EXCELDATA_pData = data;

		return true;
	}

	/// <summary>
	/// Header: 2-byte sheet count, sheetCount + 1 three-byte offsets measured from the end of that
	/// table, then per sheet a 4-byte record count, 2-byte record size and the records.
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
		if (nSheetIndex >= nSheetCount) {
			return false;
		}

		memFunc.MEM_Skip_S(pExcelData, ref nOfs, nSheetIndex * 3);

		uint nStartAddr = memFunc.MEM_ReadUint24_S(pExcelData, ref nOfs);
		uint nEndAddr = memFunc.MEM_ReadUint24_S(pExcelData, ref nOfs) - nStartAddr;

		nOfs = 0;
		// With 1 sheet the table ends at byte 8, so sheet offset 0 starts the body there.
		memFunc.MEM_Skip_S(pExcelData, ref nOfs, 2 + 3 * (int)(nSheetCount + 1) + (int)nStartAddr);

		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pExcelData, ref nOfs);
		pRecordSize = memFunc.MEM_ReadUint16_S(pExcelData, ref nOfs);

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pExcelData, nOfs, ppGameData, 0, pRecordCount * pRecordSize);

		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	/// <summary>
	/// Indexes at or past the entry count return null.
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
	/// Reads from this entry's offset to the next entry's offset as UTF-16, cut at the first
	/// carriage return.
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
		
		getLen -= startPoint;

		char[] pTextBuff = new char[getLen / 2];
			
		//TextBuff에 버퍼영역 복사
		System.Buffer.BlockCopy(pData, startPoint, pTextBuff, 0, pTextBuff.Length * 2);

		// Line코드까지만 구하기 위해서 Length 구함
		for(resultLen = 0; resultLen < pTextBuff.Length; resultLen++)
			if (pTextBuff[resultLen] == '\r')
				break;

		//'\r'전까지만 복사
		char[] pResultBuff = new char[resultLen];
		System.Buffer.BlockCopy(pTextBuff, 0, pResultBuff, 0, pResultBuff.Length * 2);	// char형은 2byte니까 보정						

		return new string(pResultBuff);
	}


	/// <summary>
	/// The entry count comes from the first 4 bytes, truncated to 16 bits.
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
	/// Returns the asset's byte count after copying every byte into ppData.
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
