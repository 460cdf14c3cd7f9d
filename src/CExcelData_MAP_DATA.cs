/*
 * Loads a packed binary table and a string table from asset bundles and serves typed field reads
 * from fixed-width records. Create reads the whole data file, checks a MAC over it into the shared
 * bValid flag, and derives a per-run key. It then copies sheet 0 into MAP_DATABASE_pData and
 * stores a MAC of that copy. MEMORYTEXT_Create has to run separately before any string getter,
 * because those getters turn a 16-bit field into an index into the string table. CheckAllData
 * later recomputes the copy's MAC with the same key, so any change to the records after Create
 * clears bValid.
 */
using UnityEngine;
using System.IO;
using System;
using MemFunction;

public class CExcelData_MAP_DATA {

	/// <summary>
	/// Whole data file as loaded, including the sheet header and the trailing 8 bytes of MAC and
	/// key; CreateGameData copies records out of it.
	/// </summary>
	private byte[]		EXCELDATA_pData;
	/// <summary>
	/// Whole text file: a 4-byte count, a table of 3-byte offsets, then the string bytes.
	/// </summary>
	private byte[]		MEMORYTEXT_pData;
	/// <summary>
	/// Stays 0 until MEMORYTEXT_Create runs, so until then MEMORYTEXT_GetText returns null for
	/// every non-negative index.
	/// </summary>
	private UInt16		MEMORYTEXT_nRecordCount;
	String			strTextFileName;
	String			strDataFileName;
	MemFunction.CMemFunc	memFunc;
	/// <summary>
	/// Per-run key derived in LoadGameData; the same array has to be used both when a table's MAC
	/// is made and when it is checked, or the two will not match.
	/// </summary>
	byte[] 			byBitmask;
	/// <summary>
	/// Sticky flag: CheckDataValid only ANDs into it, so one failed check keeps it false for the
	/// life of the object.
	/// </summary>
	bool			bValid = true;

public CExcelData_MAP_DATA ()
{
	EXCELDATA_pData = null;

	memFunc = new MemFunction.CMemFunc();
	strTextFileName = "text_MAP_DATA";
	strDataFileName = "gamedata_MAP_DATA";

}

public bool IsValid ()
{
	return bValid;
}

bool CheckDataValid (byte[] data, int len, UInt32 nMAC, byte[] key)
{
	// The non-short-circuit & means MakeMAC always runs, and the value returned is the accumulated
	// flag, not the result of this check alone.
	return bValid = (bValid & (memFunc.MakeMAC (data, len, key) == nMAC));
}

public bool CheckAllData ()
{
	// The return value is ignored because the check has already folded its result into bValid.
	MAP_DATABASE_CheckValid ();

	return bValid;
}

////////////////////!
// MAP_DATABASE
////////////////////!

public UInt16		MAP_DATABASE_nRecordCount;
public UInt16		MAP_DATABASE_nRecordSize;
byte[] 			MAP_DATABASE_pData = null;
UInt32			MAP_DATABASE_nMAC;

public bool MAP_DATABASE_CheckValid ()
{
	// Count times size is the exact byte length CreateGameData copied, so the MAC is recomputed
	// over the same span it was first made from.
	return CheckDataValid (MAP_DATABASE_pData, MAP_DATABASE_nRecordCount * MAP_DATABASE_nRecordSize, MAP_DATABASE_nMAC, byBitmask);
}

public UInt32 MAP_DATABASE_GetSTAGE_INDEX (int nIndex)
{
	// Each getter reads at nIndex * record size plus a fixed field offset; nothing here checks
	// nIndex, so it has to be below MAP_DATABASE_nRecordCount.
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 0);
}

public byte MAP_DATABASE_GetMODE_TYPE (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 4);
}

public byte MAP_DATABASE_GetTHEME_INDEX (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 5);
}

public String MAP_DATABASE_GetSTAGE_NAME (int nIndex)
{
	// String fields hold a 16-bit text index rather than characters; MEMORYTEXT_GetText resolves
	// it and yields null when the text table is not loaded or the index is past its count.
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 6));
}

public String MAP_DATABASE_GetSTAGE_HISTORY (int nIndex)
{
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 8));
}

public String MAP_DATABASE_GetSTAGE_FILE_NAME (int nIndex)
{
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 10));
}

public UInt32 MAP_DATABASE_GetNORMAL_DROP_ID (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 12);
}

public UInt32 MAP_DATABASE_GetBOSS_ID (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 16);
}

public UInt32 MAP_DATABASE_GetREWARD_GOLD (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 20);
}

public UInt32 MAP_DATABASE_GetREWARD_EXP (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 24);
}

public UInt16 MAP_DATABASE_GetREWARD_GROUP (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 28);
}

public String MAP_DATABASE_GetREWARD_POTION (int nIndex)
{
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 30));
}

public String MAP_DATABASE_GetSPAWN_BIN_FILE (int nIndex)
{
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 32));
}

public UInt32 MAP_DATABASE_GetBEFORE_STAGE_INDEX (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 34);
}

public UInt32 MAP_DATABASE_GetNEXT_STAGE_INDEX (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 38);
}

public UInt32 MAP_DATABASE_GetEVENTTRIGGER_INDEX (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 42);
}

public byte MAP_DATABASE_GetOPEN_LEVEL (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 46);
}

public byte MAP_DATABASE_GetTICKET_TYPE (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 47);
}

public UInt16 MAP_DATABASE_GetTICKET_POINT (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 48);
}

public UInt16 MAP_DATABASE_GetNOT_STAGE_NUM (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 50);
}

public float MAP_DATABASE_GetNOT_LEVEL (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 52);
}

public UInt32 MAP_DATABASE_GetOPTIMAL_ATT (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 56);
}

public UInt32 MAP_DATABASE_GetNormal_NPC_HP (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 60);
}

public UInt32 MAP_DATABASE_GetCLEAR_REWARD_1 (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 64);
}

public String MAP_DATABASE_GetITEM_2 (int nIndex)
{
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 68));
}

public String MAP_DATABASE_GetITEM_3 (int nIndex)
{
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 70));
}

public UInt32 MAP_DATABASE_GetAUTO_SKILL (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 72);
}

public UInt16 MAP_DATABASE_GetCLEAR_RANK_1 (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 76);
}

public UInt16 MAP_DATABASE_GetCLEAR_RANK_2 (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 78);
}

public byte MAP_DATABASE_GetNOT_STAGE_LV (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 80);
}

public byte MAP_DATABASE_GetNOT_STAGE_ROTATE (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 81);
}

public byte MAP_DATABASE_GetKILL_COUNT (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 82);
}

public String MAP_DATABASE_GetFOG_COLOR (int nIndex)
{
	// Fields from here on sit at odd offsets, so these reads are unaligned; the last field ends at
	// byte 87 of a record. With a record size of 87, record 2's TIME_LIMIT is read from byte 2 *
	// 87 + 85 = 259.
	return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 83));
}

public UInt16 MAP_DATABASE_GetTIME_LIMIT (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_DATABASE_pData, nIndex * MAP_DATABASE_nRecordSize + 85);
}

//////////////////!
// OBJECT
//////////////////!

static CExcelData_MAP_DATA m_Instance = null;
/// <summary>
/// Lazily makes one shared object on first access; the constructor loads nothing, so Create still
/// has to be called.
/// </summary>
public static CExcelData_MAP_DATA instance {
	get {
		if (m_Instance == null)  {
			m_Instance = new CExcelData_MAP_DATA();
		}
		return m_Instance;
	}
}

public bool Create ()
{
	// LoadGameData has to run first, since it sets EXCELDATA_pData and byBitmask, which
	// CreateGameData reads.
	if (false == LoadGameData ()) {
		return false;
	}
	
	if (false == CreateGameData (0, out MAP_DATABASE_pData , ref MAP_DATABASE_nRecordCount, ref MAP_DATABASE_nRecordSize, ref MAP_DATABASE_nMAC)) {
		return false;
	}

	return true;
}

///////////////////////!
// GAME DATA
///////////////////////!

bool LoadGameData ()
{
	byte[]		pData;

	// The returned size is not used; the array length serves instead.
	EXCELDATA_LoadFullFile (strDataFileName, out pData);

	//Bitmask, MAC
	byte[] arr = new byte[4];
	// The file ends with a 4-byte MAC followed by a 4-byte key; BitConverter reads the MAC in the
	// platform's byte order.
	for (int i = 0; i < 4; i ++) {
		arr [i] = pData [pData.Length - 8 + i];
	}
	UInt32 nMAC = System.BitConverter.ToUInt32 (arr, 0);
	for (int i = 0; i < 4; i ++) {
		arr [i] = pData [pData.Length - 4 + i];
	}

	// The MAC covers every byte except the final 8. A mismatch only clears bValid; the method
	// still keeps the data and returns true.
	CheckDataValid (pData, pData.Length - 8, nMAC, arr);

	for (int i = 0; i < 4; i ++) {
		// Mixes each key byte with its neighbour and a random int from 0 to 254, since Range
		// excludes its upper bound. The array changes in place, so at i = 3 the neighbour arr[0]
		// is already the new value. The key differs on each run, so MACs made with it only compare
		// within this process.
		arr [i] = (byte)(arr [i] ^ arr [((i + 1) % 4)] ^ UnityEngine.Random.Range(0, 255));
	}
	byBitmask = arr;

	EXCELDATA_pData = pData;
	return true;
}

bool CreateGameData (int nSheetIndex, out byte[] ppGameData, ref UInt16 pRecordCount, ref UInt16 pRecordSize, ref UInt32 pMAC)
{
	UInt32 nItemCount = 0;
	UInt32 offset;
	UInt32 offset2;
	byte[] data;
	byte[] pData;
	int idx = 0;
	ppGameData = null;

	// Fails when LoadGameData has not yet stored the file.
	if (nSheetIndex<0 || EXCELDATA_pData==null) {
		return false;
	}

	data = EXCELDATA_pData;
	pData = data;
	// Header: a 2-byte sheet count N, then N + 1 entries of 3-byte offsets; each _S call reads at
	// idx and moves it forward.
	nItemCount = memFunc.MEM_ReadUint16_S (pData, ref idx);
	if (nSheetIndex >= nItemCount) {
		return false;
	}
	// Moves to this sheet's offset entry; the entry after it is read as well.
	memFunc.MEM_Skip_S (pData, ref idx, nSheetIndex * 3);
	offset = memFunc.MEM_ReadUint24_S (pData, ref idx);
	offset2 = memFunc.MEM_ReadUint24_S (pData, ref idx) - offset;
	
	idx = 0;
	// Sheet offsets count from the end of the offset table. With N = 1 and offset 0 the table ends
	// at 2 + 3 * 2 = 8, so the record count is at bytes 8 to 11, the record size at 12 and 13, and
	// records start at 14.
	memFunc.MEM_Skip_S (pData, ref idx,  (int)(2 + 3 * (nItemCount + 1) + offset));
	
	// The 32-bit count is cast to ushort, keeping only its low 16 bits.
	pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pData, ref idx);
	pRecordSize = memFunc.MEM_ReadUint16_S (pData, ref idx);
	// The table gets its own array, separate from EXCELDATA_pData.
	ppGameData = new byte[pRecordCount * pRecordSize];
	System.Buffer.BlockCopy (pData, idx, ppGameData, 0, pRecordCount * pRecordSize);
	
	// MAP_DATABASE_CheckValid later compares against this MAC.
	pMAC = memFunc.MakeMAC (ppGameData, pRecordCount * pRecordSize, byBitmask);

	return true;
}

//////////////////////!
// MEMORY TEXT
//////////////////////!

public bool MEMORYTEXT_Create ()
{
	return EXCELDATA_LoadMemoryText (strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
}

public String MEMORYTEXT_GetText (int nIndex)
{
	if (nIndex < MEMORYTEXT_nRecordCount) {
		return EXCELDATA_GetMemoryText (MEMORYTEXT_pData, nIndex);
	}
	return null;
}

String EXCELDATA_GetMemoryText (byte[] pData, int nIndex)
{
	// Offset entry i sits at 4 + 3 * i, after the 4-byte count; string i ends where entry i + 1
	// begins.
	int offset = 4 + nIndex * 3;
	int offset2 = 4 + (nIndex + 1) * 3;
	
	int len = 0;
	int nLen;
	
	// UInt24
	int nIndexBegin = (int)memFunc.MEM_ReadUint24(pData, offset);
	int nIndexEnd = (int)memFunc.MEM_ReadUint24(pData, offset2);
	// The first string starts 2 bytes past its stored offset.
	if (nIndex == 0)
		nIndexBegin += 2;

	len = nIndexEnd - nIndexBegin;

	// Bytes are copied raw into chars, two per char in the platform's byte order, and an odd
	// length drops the last byte. Begin 100 and end 110 give len 10 and 5 chars.
	char[] buff = new char[len / 2];
	Buffer.BlockCopy (pData, nIndexBegin, buff, 0, buff.Length*2);
	
	nLen = 0;
	// The string stops at the first carriage return, or at the end of its span if it has none.
	for (; nLen < buff.Length; nLen ++) {
		if (buff[nLen] == '\r')
			break;
	}
	char[] szRet = new char[nLen];
	Buffer.BlockCopy (buff, 0, szRet, 0, szRet.Length*2);
	
	return new string (szRet);
}
    
bool EXCELDATA_LoadMemoryText (    String pName,  out byte[] ppData, ref UInt16 pRecordCount)
{
	int nFileSize;
	int idx;
	byte[]		pFile = null;
	ppData = null;
	
	idx = 0;
	nFileSize = 0;

	nFileSize = EXCELDATA_LoadFullFile (pName, out pFile);
	if (nFileSize < 0)
		return false;

	ppData = new byte[nFileSize];
	System.Buffer.BlockCopy (pFile, 0, ppData, 0, nFileSize);
	
	idx = 0;
	// The count comes from the first 4 bytes and keeps only its low 16 bits.
	pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pFile, ref idx);
	
	return true;
}

	int EXCELDATA_LoadFullFile (String pName, out byte[] ppData)
{
	
	int		nFileSize;
	int		idx;
	System.IO.Stream ms;
	
	// If this lookup gives null or an object that is not a TextAsset, txtAsset is null and reading
	// bytes throws.
	UnityEngine.TextAsset txtAsset = AssetBundleManager.instance.GetObjectInAssetbundle ("Data/" + pName) as UnityEngine.TextAsset;
	
	ms = new System.IO.MemoryStream (txtAsset.bytes);
	
	ppData = null;
	
	nFileSize = (int) ms.Length;
	ppData = new byte[nFileSize];
	
	idx = 0;
	// Copies the stream one byte at a time into an array sized to its full length.
	while (ms.Position < ms.Length) {
		ppData[idx] = (byte) ms.ReadByte ();
		idx ++;  
	}
	
	ms.Close ();
	
	return nFileSize;
}
}
