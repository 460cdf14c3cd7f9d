/*
 * Loads one binary table from an asset bundle and serves typed reads of its fixed-size records by
 * row index, with a MAC kept over the in-memory copy. Create runs LoadGameData first, which checks
 * the file's trailing MAC and derives a per-load key. It then runs CreateGameData, which copies
 * sheet 0 into its own buffer and stores that buffer's MAC under the key. Getters read bytes 0, 1
 * and 2–3 of a record, and CheckAllData recomputes the MAC, clearing bValid for good on a
 * mismatch. The text file is loaded separately by MEMORYTEXT_Create and is not touched by Create.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_ITEM_COMPOUND_DATA{
	private byte[] EXCELDATA_pData;		// 데이터가 들어갈 포인터
	
	private byte[] MEMORYTEXT_pData;				// 데이터가 들어갈 포인터
	private ushort MEMORYTEXT_nRecordCount;
	
	private string strTextFileName;			// 텍스트 파일명
	private string strDataFileName;		// 게임 데이터 파일명
	private MemFunction.CMemFunc memFunc;				// byte[]에서 데이터를 검색함
	
	/// <summary>
	/// Per-load key for MakeMAC, set by LoadGameData; CreateGameData and
	/// ITEM_COMPOUND_DATABASE_CheckValid both pass this same array, so the stored and recomputed
	/// MACs use one key.
	/// </summary>
	private byte[] byBitmask;
	
	/// <summary>
	/// Starts true and is only ever combined with &amp;=, so once it is false it stays false for
	/// this instance.
	/// </summary>
	private bool bValid = true;
	
	//////////////////////////////////////////////////////////////////  ITEM_COMPOUND_DATABASE
	public ushort ITEM_COMPOUND_DATABASE_nRecordCount;
	public ushort ITEM_COMPOUND_DATABASE_nRecordSize;
	private byte[] ITEM_COMPOUND_DATABASE_pData;		// 데이터가 들어갈 포인터
	private uint ITEM_COMPOUND_DATABASE_nMAC;
	
	private static CExcelData_ITEM_COMPOUND_DATA m_Instance = null;
		
	public CExcelData_ITEM_COMPOUND_DATA() {
		EXCELDATA_pData = null;
		
		memFunc = new MemFunction.CMemFunc();
		
		strTextFileName = "text_ITEM_COMPOUND_DATA";
		strDataFileName = "gamedata_ITEM_COMPOUND_DATA";
	}
	
	public bool IsValid() {
		return bValid;
	}
	
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key) {
		return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
	}
	
	public bool CheckAllData() {
		ITEM_COMPOUND_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public bool ITEM_COMPOUND_DATABASE_CheckValid() {
		// The length is count times size, the same span CreateGameData copied and hashed; the
		// return is the running bValid, so true means every check so far passed.
		return CheckDataValid(ITEM_COMPOUND_DATABASE_pData, ITEM_COMPOUND_DATABASE_nRecordCount*ITEM_COMPOUND_DATABASE_nRecordSize, ITEM_COMPOUND_DATABASE_nMAC, byBitmask);
	}
	/// <summary>
	/// Record nIndex starts at byte nIndex*nRecordSize, with no bounds check here; with a record
	/// size of 4, row 3 gives GRADE_GROUP at byte 12, COMPOUND_GROUP at 13 and COMPOUND_RATE at
	/// 14–15.
	/// </summary>
	public byte ITEM_COMPOUND_DATABASE_GetGRADE_GROUP(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_COMPOUND_DATABASE_pData, nIndex*ITEM_COMPOUND_DATABASE_nRecordSize+0);
	}
	public byte ITEM_COMPOUND_DATABASE_GetCOMPOUND_GROUP(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_COMPOUND_DATABASE_pData, nIndex*ITEM_COMPOUND_DATABASE_nRecordSize+1);
	}
	public ushort ITEM_COMPOUND_DATABASE_GetCOMPOUND_RATE(int nIndex) {
		return memFunc.MEM_ReadUint16(ITEM_COMPOUND_DATABASE_pData, nIndex*ITEM_COMPOUND_DATABASE_nRecordSize+2);
	}
/////////////////////////////////

	
	public static CExcelData_ITEM_COMPOUND_DATA instance {
        get {
            if (m_Instance == null) {
                m_Instance = new CExcelData_ITEM_COMPOUND_DATA();
            }
            return m_Instance;
        }
    }
	
	/// <summary>
	/// LoadGameData must run first, since CreateGameData reads EXCELDATA_pData and byBitmask. A bad
	/// file MAC does not make this return false; it only clears bValid, so IsValid tells whether
	/// the load passed.
	/// </summary>
	public bool Create() {
		/////////////////// DATA LOAD ////////////////////////////
		if (!LoadGameData()) {
			return false;
		}
		
		if (!CreateGameData(0, out ITEM_COMPOUND_DATABASE_pData, ref ITEM_COMPOUND_DATABASE_nRecordCount, ref ITEM_COMPOUND_DATABASE_nRecordSize, ref ITEM_COMPOUND_DATABASE_nMAC)) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// The file ends with an 8-byte trailer, a 4-byte MAC then a 4-byte key, and the MAC covers
	/// everything before them. For a 100-byte file the MAC is bytes 92–95, the key 96–99 and the
	/// checked span 0–91.
	/// </summary>
	private bool LoadGameData() {
		byte[] pData;
		EXCELDATA_LoadFullFile(strDataFileName, out pData);
		
		byte[] tpData = new byte[4];
		uint nMAC;
		for(int i=0;i<4;i++)
		{
			tpData[i] = pData[pData.Length-8+i];
		}
		
		nMAC = BitConverter.ToUInt32(tpData, 0);
		for(int i=0;i<4;i++)
		{
			tpData[i] = pData[pData.Length-4+i];
		}
		
		CheckDataValid(pData, pData.Length-8, nMAC, tpData);
		
		for(int i=0;i<4;i++)
		{
			// Mixes in place, so at i=3 the neighbour tpData[0] is the already-mixed byte; the
			// integer Random.Range gives 0 to 254, so the key changes on each load.
			tpData[i] = (byte)(tpData[i] ^ tpData[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0,255));
		}
		
		byBitmask = tpData;
		
		EXCELDATA_pData = pData;
		
		return true;
	}
	
	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC) {
		uint nSheetCount;			// Sheet의 개수를 저장

	uint nOffset;			// Sheet의 Offset
	uint nSheetSize;		// Sheet의 크기

	byte[] pTempData;
		byte[] pData;		// 데이터가 들어갈 포인터
		int tTempIndex = 0;
		
		ppGameData = null;
		
		if (nSheetIndex < 0 || EXCELDATA_pData == null) return false;
		
		pTempData = EXCELDATA_pData;
		
		pData = pTempData;
		
		nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref tTempIndex); 
		
		if (nSheetIndex >= nSheetCount) 
			return false;
		
		memFunc.MEM_Skip_S(pData, ref tTempIndex, nSheetIndex * 3);
		
		nOffset = memFunc.MEM_ReadUint24_S(pData, ref tTempIndex);
		
		nSheetSize = memFunc.MEM_ReadUint24_S(pData, ref tTempIndex) - nOffset;

		
		tTempIndex = 0;
		// Sheet data begins after the 2-byte count and nSheetCount+1 three-byte offsets; with one
		// sheet at offset 0 that is byte 8.
		memFunc.MEM_Skip_S(pData, ref tTempIndex, 2 + 3 * ((int)nSheetCount + 1) + (int)nOffset); 
		
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref tTempIndex);
		pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref tTempIndex);
		
		ppGameData = new byte[pRecordCount*pRecordSize];
		
		Buffer.BlockCopy(pData, tTempIndex, ppGameData, 0, pRecordCount*pRecordSize);
		
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount*pRecordSize, byBitmask);
		
		return true;
	}
	
	public bool MEMORYTEXT_Create() {
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	public string MEMORYTEXT_GetText(int nIndex) {
		if (nIndex<MEMORYTEXT_nRecordCount) {
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		}
		
		return null;
	}
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex) {
		int nOffStart, nOffEnd;
		int nTextLength, nTextLength2;
		
		
		// Entry nIndex runs from the 3-byte offset at 4+3*nIndex to the next one, so the table
		// holds one more offset than there are entries.
		nOffStart = (4 + nIndex*3);
		nOffEnd = (4 + (nIndex+1)*3);
		     
		nTextLength = 0;
		
		int ofst = (int)memFunc.MEM_ReadUint24(pData, nOffStart);
		int ofed = (int)memFunc.MEM_ReadUint24(pData, nOffEnd);
		if(nIndex==0)
			ofst+=2;
		
		nTextLength = ofed - ofst;
		
		char[] string1 = new char[nTextLength/2];
		
		Buffer.BlockCopy(pData, ofst, string1, 0, string1.Length*2);
		
		int i;
		// Text ends at the first carriage return, or at the end of the entry if there is none.
		for (i=0; i<string1.Length; i++) {
			
			if (string1[i]== '\r') 
				break;
			
		}
		
		nTextLength2 = i;
		
		char[] string2 = new char[nTextLength2];
		
		Buffer.BlockCopy(string1, 0, string2, 0, string2.Length*2);
		
		return new string(string2);
	}
	
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount) {
		
		int nFileSize;
		int nTemp;
		
		byte[] pTempData = null;
		
		ppData = null;
		nTemp = 0;
		nFileSize = 0;
		nFileSize = EXCELDATA_LoadFullFile(pName, out pTempData);
		if (nFileSize < 0) 
			return false;
		
		ppData = new byte[nFileSize];
		
		Buffer.BlockCopy(pTempData,0,ppData,0,nFileSize);
		
		nTemp = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref nTemp);
		
		return true;
	}
	
		private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData) {
		int nCounter;
		int nFileSize;
		
		// If the lookup does not give a TextAsset, the as cast yields null and reading bytes
		// throws rather than returning.
		TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName) as TextAsset;
		
		MemoryStream file = new MemoryStream(textAsset.bytes);
		
		ppData = null;
		nFileSize = (int)file.Length;
		ppData = new byte[nFileSize];
		
		nCounter = 0;
		while (file.Position < file.Length) {
			ppData[nCounter] = (byte)file.ReadByte();
			nCounter++;
		}
		
		file.Close();
		
		return nFileSize;
	}
}
