/*
 * Loads a small text table from a packed binary asset: each record holds a numeric key and three
 * 16-bit indexes into a separately loaded string table. Create reads the file, checks its trailing
 * MAC, scrambles the file's key with random bytes, then copies sheet 0 and stores a MAC of it
 * under that key for TEXT_DATABASE_CheckValid. MEMORYTEXT_Create must also run before the string
 * getters return anything other than null.
 */
using UnityEngine;
using System.IO;
using MemFunction;

public class CExcelData_TEXT_DATA
{
	/// <summary>
	/// Full gamedata file; CreateGameData copies sheet 0 out of it.
	/// </summary>
	private byte[] EXCELDATA_pData = null;
	private byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Left at 0 until MEMORYTEXT_Create, making every text lookup null.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName = "text_TEXT_DATA";
	private string strDataFileName = "gamedata_TEXT_DATA";
	private CMemFunc memFunc = new CMemFunc();
	/// <summary>
	/// Per-run key; the record MAC is only reproducible with these same bytes.
	/// </summary>
	private byte[] byBitmask;
    /// <summary>
    /// Cleared permanently by the first failed check.
    /// </summary>
    private bool bValid = true;
	
	public CExcelData_TEXT_DATA()
	{
		EXCELDATA_pData = null;
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Returns the running validity flag, not just whether this one MAC matched.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
	}
	#region TEXT_DATABASE
	public ushort TEXT_DATABASE_nRecordCount;
	public ushort TEXT_DATABASE_nRecordSize;
	private byte[] TEXT_DATABASE_pData = null;
	private uint TEXT_DATABASE_nMAC;

	/// <summary>
	/// False if the record bytes changed after Create or the file check failed earlier.
	/// </summary>
	public bool CheckAllData()
	{
		TEXT_DATABASE_CheckValid();
		return bValid;
	}

	public bool TEXT_DATABASE_CheckValid()
	{

		return CheckDataValid(TEXT_DATABASE_pData, TEXT_DATABASE_nRecordCount * TEXT_DATABASE_nRecordSize, TEXT_DATABASE_nMAC, byBitmask);

	}
	/// <summary>
	/// Fields occupy offsets 0 to 9, so a record is at least 10 bytes; with size 10, record 5
	/// starts at byte 50.
	/// </summary>
	public uint TEXT_DATABASE_GetINDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(TEXT_DATABASE_pData, (nIndex * TEXT_DATABASE_nRecordSize) + 0);
	}

	public string TEXT_DATABASE_GetTALK_DATA(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TEXT_DATABASE_pData, (nIndex * TEXT_DATABASE_nRecordSize) + 4));
	}

	public string TEXT_DATABASE_GetTALK_NAME(int nIndex)
	{
		// With a record size of 10, nIndex 5 reads its text index at 50 + 6 = 56.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TEXT_DATABASE_pData, (nIndex * TEXT_DATABASE_nRecordSize) + 6));
	}

	public string TEXT_DATABASE_GetCHARACTER_IMAGE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TEXT_DATABASE_pData, (nIndex * TEXT_DATABASE_nRecordSize) + 8));
	}
	#endregion TEXT_DATABASE

	private static CExcelData_TEXT_DATA m_Instance = null;

	public static CExcelData_TEXT_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_TEXT_DATA();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Returns true even when the file MAC fails; IsValid carries that result.
	/// </summary>
	public bool Create()
	{
		if (LoadGameData() == false) {
			return false;
		}
		if (CreateGameData(0, out TEXT_DATABASE_pData, ref TEXT_DATABASE_nRecordCount, ref TEXT_DATABASE_nRecordSize, ref TEXT_DATABASE_nMAC) == false) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Verifies the file body against the MAC in its last 8 bytes, then scrambles the stored key
	/// before keeping it.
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
	/// Finds sheet nSheetIndex through the 3-byte offset table, reads its 4-byte record count and
	/// 2-byte record size, then copies count times size bytes.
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
		// The sheet body sits after 2 + 3 * (sheetCount + 1) header bytes plus the sheet offset.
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
	/// Indexes at or past the entry count give null.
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
	/// Entry 0 skips two leading bytes; an entry from offset 10 to 20 yields up to 5 chars, cut at
	/// a carriage return.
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
	/// Copies the file and takes the entry count from its first 4 bytes, kept to 16 bits.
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
	/// Reads the asset from the bundle under Data/ and returns its length in bytes.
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
