/*
 * Loads the item table from an asset bundle into a private byte buffer and exposes each column as
 * a typed getter by row index, with some columns resolved through a separate text file. Create
 * must run before any getter: LoadGameData checks the file trailer and derives a per-load key, and
 * CreateGameData copies sheet 0 out and stores its MAC under that key. Columns returning string
 * read a 16-bit text index and pass it to MEMORYTEXT_GetText, which needs MEMORYTEXT_Create to
 * have run. CheckAllData compares a fresh MAC with the stored one, and a mismatch clears bValid
 * for good.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_ITEM_DATA{
	private byte[] EXCELDATA_pData;		// 데이터가 들어갈 포인터
	
	private byte[] MEMORYTEXT_pData;				// 데이터가 들어갈 포인터
	private ushort MEMORYTEXT_nRecordCount;
	
	private string strTextFileName;			// 텍스트 파일명
	private string strDataFileName;		// 게임 데이터 파일명
	private MemFunction.CMemFunc memFunc;				// byte[]에서 데이터를 검색함
	
	/// <summary>
	/// Key for the in-memory MAC, rebuilt with random bytes on each load; the stored
	/// ITEM_DATABASE_nMAC is only comparable with a MAC computed under this same array.
	/// </summary>
	private byte[] byBitmask;
	
	/// <summary>
	/// Defaults to true and is only updated with &amp;=. A failed check can never be cleared by a
	/// later one.
	/// </summary>
	private bool bValid = true;
	
	//////////////////////////////////////////////////////////////////  ITEM_DATABASE
	public ushort ITEM_DATABASE_nRecordCount;
	/// <summary>
	/// Bytes per row as read from the file; the getters use fixed offsets reaching byte 172, so
	/// they expect at least 173 here, and row nIndex starts at nIndex*nRecordSize.
	/// </summary>
	public ushort ITEM_DATABASE_nRecordSize;
	private byte[] ITEM_DATABASE_pData;		// 데이터가 들어갈 포인터
	/// <summary>
	/// Set by CreateGameData from the freshly copied buffer; ITEM_DATABASE_CheckValid compares
	/// against it.
	/// </summary>
	private uint ITEM_DATABASE_nMAC;
	
	private static CExcelData_ITEM_DATA m_Instance = null;
		
	public CExcelData_ITEM_DATA() {
		EXCELDATA_pData = null;
		
		memFunc = new MemFunction.CMemFunc();
		
		strTextFileName = "text_ITEM_DATA";
		strDataFileName = "gamedata_ITEM_DATA";
	}
	
	public bool IsValid() {
		return bValid;
	}
	
	/// <summary>
	/// Returns the combined flag, so a passing comparison still yields false if any earlier one
	/// failed.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key) {
		return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
	}
	
	public bool CheckAllData() {
		ITEM_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public bool ITEM_DATABASE_CheckValid() {
		return CheckDataValid(ITEM_DATABASE_pData, ITEM_DATABASE_nRecordCount*ITEM_DATABASE_nRecordSize, ITEM_DATABASE_nMAC, byBitmask);
	}
	/// <summary>
	/// ITEM_CODE is the first four bytes of row nIndex; nIndex is not range-checked, so callers
	/// keep it below ITEM_DATABASE_nRecordCount.
	/// </summary>
	public uint ITEM_DATABASE_GetITEM_CODE(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+0);
	}
	/// <summary>
	/// String columns hold a 16-bit index into the text file, not text; MEMORYTEXT_GetText returns
	/// null when that index is not below the loaded entry count, including every index before
	/// MEMORYTEXT_Create has run, since the count starts at 0.
	/// </summary>
	public string ITEM_DATABASE_GetITEM_NAME_ID(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+4));
	}
	public string ITEM_DATABASE_GetITEM_HISTORY_ID(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+6));
	}
	public string ITEM_DATABASE_GetNOT_ITEM_N(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+8));
	}
	public byte ITEM_DATABASE_GetITEM_TIER(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+10);
	}
	public byte ITEM_DATABASE_GetITEM_KIND(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+11);
	}
	public byte ITEM_DATABASE_GetCLASS_KIND(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+12);
	}
	public byte ITEM_DATABASE_GetITEM_SUBKIND(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+13);
	}
	public byte ITEM_DATABASE_GetGRADE(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+14);
	}
	public byte ITEM_DATABASE_GetNOT_GROUP_NO(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+15);
	}
	public byte ITEM_DATABASE_GetMODEL_TYPE(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+16);
	}
	/// <summary>
	/// Fields are packed with no alignment: CHANGE_GRADE starts at byte 17 right after the one-byte
	/// MODEL_TYPE, and SET_GROUP_ID takes bytes 21–22.
	/// </summary>
	public uint ITEM_DATABASE_GetCHANGE_GRADE(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+17);
	}
	public ushort ITEM_DATABASE_GetSET_GROUP_ID(int nIndex) {
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+21);
	}
	public byte ITEM_DATABASE_GetMAX_LEVEL(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+23);
	}
	public uint ITEM_DATABASE_GetDISMANTLE_ID(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+24);
	}
	public uint ITEM_DATABASE_GetDIS_COUNT(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+28);
	}
	public uint ITEM_DATABASE_GetDIS_PRICE(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+32);
	}
	public uint ITEM_DATABASE_GetITEM_EXP(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+36);
	}
	public byte ITEM_DATABASE_GetUSE_ITEM(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+40);
	}
	public uint ITEM_DATABASE_GetABILITY_LINK_ID(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+41);
	}
	/// <summary>
	/// COOL_TIME is a 4-byte float at bytes 45–48; with a record size of 173, row 2 reads it from
	/// byte 391.
	/// </summary>
	public float ITEM_DATABASE_GetCOOL_TIME(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+45);
	}
	public byte ITEM_DATABASE_GetCOOL_GROUP(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+49);
	}
	public byte ITEM_DATABASE_GetOWN_ITEM(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+50);
	}
	public ushort ITEM_DATABASE_GetSTACK_COUNT(int nIndex) {
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+51);
	}
	public byte ITEM_DATABASE_GetQUICK_SLOT(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+53);
	}
	public byte ITEM_DATABASE_GetPOST(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+54);
	}
	public byte ITEM_DATABASE_GetCELLAR_KEEP(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+55);
	}
	public byte ITEM_DATABASE_GetUSER_TRADE(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+56);
	}
	public byte ITEM_DATABASE_GetCASH_ITEM(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+57);
	}
	public byte ITEM_DATABASE_GetBREAK(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+58);
	}
	public uint ITEM_DATABASE_GetPRICE_SELL(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+59);
	}
	public uint ITEM_DATABASE_GetITEMICON(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+63);
	}
	public uint ITEM_DATABASE_GetITEM_ARCHETYPE(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+67);
	}
	public uint ITEM_DATABASE_GetITEM_ATTACK(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+71);
	}
	/// <summary>
	/// The attack, defense and HP ratio columns are text indices, while ITEM_ATTACK and ITEM_MAX_HP
	/// are integers and ITEM_DEFENSE is a float, so neighbouring columns differ in type.
	/// </summary>
	public string ITEM_DATABASE_GetITEM_ATTACK_MIN_RATIO(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+75));
	}
	public string ITEM_DATABASE_GetITEM_ATTACK_MAX_RATIO(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+77));
	}
	public float ITEM_DATABASE_GetITEM_DEFENSE(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+79);
	}
	public string ITEM_DATABASE_GetITEM_DEF_MAX_RATIO(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+83));
	}
	public uint ITEM_DATABASE_GetITEM_MAX_HP(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+85);
	}
	public string ITEM_DATABASE_GetITEM_HP_MAX_RATIO(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+89));
	}
	public float ITEM_DATABASE_GetITEM_VALUE(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+91);
	}
	public float ITEM_DATABASE_GetNOT_ATT_RATIO(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+95);
	}
	public float ITEM_DATABASE_GetNOT_DEF_RATIO(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+99);
	}
	public float ITEM_DATABASE_GetNOT_HP_RATIO(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+103);
	}
	public float ITEM_DATABASE_GetNOT_TIER_RATIO(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+107);
	}
	public float ITEM_DATABASE_GetNOT_GRADE_RATIO(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+111);
	}
	public float ITEM_DATABASE_GetNOT_ITEM_LV_VALUE(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+115);
	}
	public float ITEM_DATABASE_GetNOT_ITEM_VALUE_RATIO(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+119);
	}
	public string ITEM_DATABASE_GetMANA_DECLINE(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+123));
	}
	public string ITEM_DATABASE_GetACCURACY_RATE(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+125));
	}
	public string ITEM_DATABASE_GetNON_BASE_OPTION_1(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+127));
	}
	public float ITEM_DATABASE_GetNON_OPTION_1_VALUE(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+129);
	}
	public string ITEM_DATABASE_GetNON_BASE_OPTION_2(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+133));
	}
	public float ITEM_DATABASE_GetNON_OPTION_2_VALUE(int nIndex) {
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+135);
	}
	public string ITEM_DATABASE_GetBASE_OPTION_AFFECT(int nIndex) {
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+139));
	}
	public uint ITEM_DATABASE_GetRANDOM_OPTION_ID(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+141);
	}
	public byte ITEM_DATABASE_GetOPTION_COUNT(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+145);
	}
	public uint ITEM_DATABASE_GetHIDDEN_OPTION_ID(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+146);
	}
	public byte ITEM_DATABASE_GetHID_OP_COUNT(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+150);
	}
	public uint ITEM_DATABASE_GetSKILL_OPTION_ID(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+151);
	}
	public uint ITEM_DATABASE_GetSOCKET_COUNT(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+155);
	}
	public uint ITEM_DATABASE_GetSOCKET_COUNT_MAX(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+159);
	}
	public uint ITEM_DATABASE_GetGET_SKILL_ID(int nIndex) {
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+163);
	}
	public ushort ITEM_DATABASE_GetNORMAL_WORK_PRICE(int nIndex) {
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+167);
	}
	public ushort ITEM_DATABASE_GetCASH_WORK_PRICE(int nIndex) {
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+169);
	}
	public byte ITEM_DATABASE_GetCOST(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+171);
	}
	public byte ITEM_DATABASE_GetLIMIT_COUNT(int nIndex) {
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, nIndex*ITEM_DATABASE_nRecordSize+172);
	}
/////////////////////////////////

	
	public static CExcelData_ITEM_DATA instance {
        get {
            if (m_Instance == null) {
                m_Instance = new CExcelData_ITEM_DATA();
            }
            return m_Instance;
        }
    }
	
	/// <summary>
	/// Order is fixed: CreateGameData needs EXCELDATA_pData and byBitmask, which only LoadGameData
	/// sets. A failed file MAC does not return false here; only IsValid reveals it. Only sheet 0 is
	/// extracted.
	/// </summary>
	public bool Create() {
		/////////////////// DATA LOAD ////////////////////////////
		if (!LoadGameData()) {
			return false;
		}
		
		if (!CreateGameData(0, out ITEM_DATABASE_pData, ref ITEM_DATABASE_nRecordCount, ref ITEM_DATABASE_nRecordSize, ref ITEM_DATABASE_nMAC)) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// The file ends with a 4-byte MAC followed by a 4-byte key, and the MAC covers all bytes
	/// before that trailer. For a 100-byte file the MAC is bytes 92–95, the key 96–99 and the
	/// checked span 0–91; a file shorter than 8 bytes throws on the indexing.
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
			// The key is mixed in place, so for i=3 the neighbour tpData[0] has already been
			// changed; the integer Random.Range returns 0 to 254, giving a different key on each
			// load.
			tpData[i] = (byte)(tpData[i] ^ tpData[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0,255));
		}
		
		byBitmask = tpData;
		
		// The whole file, trailer included, is kept for CreateGameData, which reads its header
		// from byte 0.
		EXCELDATA_pData = pData;
		
		return true;
	}
	
	/// <summary>
	/// The header is a 2-byte sheet count followed by nSheetCount+1 three-byte offsets; sheet k
	/// runs from offset k to offset k+1, counted from the end of that table. A sheet starts with a
	/// 4-byte record count, truncated to ushort, and a 2-byte record size, followed by count*size
	/// bytes.
	/// </summary>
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
		
		// Skipping nSheetIndex*3 bytes lands on this sheet's offset; for index 0 the offset is
		// read at byte 2 and the next one at byte 5.
		memFunc.MEM_Skip_S(pData, ref tTempIndex, nSheetIndex * 3);
		
		nOffset = memFunc.MEM_ReadUint24_S(pData, ref tTempIndex);
		
		nSheetSize = memFunc.MEM_ReadUint24_S(pData, ref tTempIndex) - nOffset;

		
		tTempIndex = 0;
		// Rewinds and skips the whole header; with one sheet, 2+3*2 = 8, so a sheet at offset 0
		// starts at byte 8.
		memFunc.MEM_Skip_S(pData, ref tTempIndex, 2 + 3 * ((int)nSheetCount + 1) + (int)nOffset); 
		
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref tTempIndex);
		pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref tTempIndex);
		
		// A new array filled by BlockCopy, so ITEM_DATABASE_pData shares no bytes with
		// EXCELDATA_pData; the MAC is computed over this copy with the per-load key.
		ppGameData = new byte[pRecordCount*pRecordSize];
		
		Buffer.BlockCopy(pData, tTempIndex, ppGameData, 0, pRecordCount*pRecordSize);
		
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount*pRecordSize, byBitmask);
		
		return true;
	}
	
	/// <summary>
	/// Loads the text file used by the string getters; it is separate from Create and must be
	/// called for those getters to return text instead of null.
	/// </summary>
	public bool MEMORYTEXT_Create() {
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	public string MEMORYTEXT_GetText(int nIndex) {
		// Only the upper bound is compared; the string getters pass a ushort, so their indices are
		// never negative.
		if (nIndex<MEMORYTEXT_nRecordCount) {
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		}
		
		return null;
	}
	/// <summary>
	/// Text layout: a 4-byte count, then 3-byte offsets from byte 4, one per entry plus one closing
	/// offset; entry n spans offset n to offset n+1, and entry 0 starts two bytes after its stored
	/// offset. For entry 1 with offsets 10 and 20, the 10 bytes become 5 chars.
	/// </summary>
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex) {
		int nOffStart, nOffEnd;
		int nTextLength, nTextLength2;
		
		
		nOffStart = (4 + nIndex*3);
		nOffEnd = (4 + (nIndex+1)*3);
		     
		nTextLength = 0;
		
		int ofst = (int)memFunc.MEM_ReadUint24(pData, nOffStart);
		int ofed = (int)memFunc.MEM_ReadUint24(pData, nOffEnd);
		if(nIndex==0)
			ofst+=2;
		
		nTextLength = ofed - ofst;
		
		char[] string1 = new char[nTextLength/2];
		
		// BlockCopy copies the entry's bytes into a char array of nTextLength/2 chars,
		// reinterpreting byte pairs as chars.
		Buffer.BlockCopy(pData, ofst, string1, 0, string1.Length*2);
		
		int i;
		// Text is cut at the first carriage return: if the third of 5 chars is '\r', only the
		// first two are returned, and with none the whole entry is kept.
		for (i=0; i<string1.Length; i++) {
			
			if (string1[i]== '\r') 
				break;
			
		}
		
		nTextLength2 = i;
		
		char[] string2 = new char[nTextLength2];
		
		// string2 is a prefix of string1, so the byte count is its length times 2 bytes per char.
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
		
		// The loaded array is copied into a new one of the same size, which becomes
		// MEMORYTEXT_pData.
		ppData = new byte[nFileSize];
		
		Buffer.BlockCopy(pTempData,0,ppData,0,nFileSize);
		
		nTemp = 0;
		// The entry count is the first four bytes of the file cast to ushort, so only its low 16
		// bits reach MEMORYTEXT_nRecordCount.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref nTemp);
		
		return true;
	}
	
		/// <summary>
		/// Loads Data/ plus the name through AssetBundleManager and copies its bytes one at a time
		/// into a new array of the stream's length, returning that length. If the lookup does not
		/// give a TextAsset, the as cast yields null and reading bytes throws instead of returning.
		/// </summary>
		private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData) {
		int nCounter;
		int nFileSize;
		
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
