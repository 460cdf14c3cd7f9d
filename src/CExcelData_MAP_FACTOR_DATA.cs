/*
 * Loads a packed table of numeric factors from an asset bundle and serves float, byte and integer
 * fields read from fixed-width records. Create checks a MAC over the whole file into the shared
 * bValid flag and derives a per-run key. It then copies sheet 0 into MAP_FACTOR_DATABASE_pData and
 * stores that copy's MAC. CheckAllData recomputes the MAC with the same key, so records changed
 * after Create clear bValid. None of the field getters return text; the string table is reached
 * only by calling MEMORYTEXT_Create and then MEMORYTEXT_GetText.
 */
using UnityEngine;
using System.IO;
using System;
using MemFunction;

public class CExcelData_MAP_FACTOR_DATA {

	/// <summary>
	/// Entire loaded file, including its sheet header and trailing MAC and key bytes.
	/// </summary>
	private byte[]		EXCELDATA_pData;
	private byte[]		MEMORYTEXT_pData;
	/// <summary>
	/// Remains 0 until MEMORYTEXT_Create runs, making MEMORYTEXT_GetText return null until then.
	/// </summary>
	private UInt16		MEMORYTEXT_nRecordCount;
	String			strTextFileName;
	String			strDataFileName;
	MemFunction.CMemFunc	memFunc;
	/// <summary>
	/// Random per-run key; making and checking a MAC need this same array.
	/// </summary>
	byte[] 			byBitmask;
	/// <summary>
	/// Once a check fails this stays false, since checks only AND into it.
	/// </summary>
	bool			bValid;

public CExcelData_MAP_FACTOR_DATA ()
{
	EXCELDATA_pData = null;
	bValid = true;

	memFunc = new MemFunction.CMemFunc();
	strTextFileName = "text_MAP_FACTOR_DATA";
	strDataFileName = "gamedata_MAP_FACTOR_DATA";

}

public bool IsValid ()
{
	return bValid;
}

bool CheckDataValid (byte[] data, int len, UInt32 nMAC, byte[] key)
{
	// & always evaluates MakeMAC, and the flag returned is the running total, not just this check.
	return bValid = (bValid & (memFunc.MakeMAC (data, len, key) == nMAC));
}

public bool CheckAllData ()
{
	MAP_FACTOR_DATABASE_CheckValid ();

	return bValid;
}

////////////////////!
// MAP_FACTOR_DATABASE
////////////////////!

public UInt16		MAP_FACTOR_DATABASE_nRecordCount;
public UInt16		MAP_FACTOR_DATABASE_nRecordSize;
byte[] 			MAP_FACTOR_DATABASE_pData = null;
UInt32			MAP_FACTOR_DATABASE_nMAC;

public bool MAP_FACTOR_DATABASE_CheckValid ()
{
	// Rechecks exactly the count times size bytes that CreateGameData copied and signed.
	return CheckDataValid (MAP_FACTOR_DATABASE_pData, MAP_FACTOR_DATABASE_nRecordCount * MAP_FACTOR_DATABASE_nRecordSize, MAP_FACTOR_DATABASE_nMAC, byBitmask);
}

public float MAP_FACTOR_DATABASE_GetGOLD_QUOT (int nIndex)
{
	// Fields sit at nIndex * record size plus a fixed offset; the index is not checked here and
	// has to be below MAP_FACTOR_DATABASE_nRecordCount.
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 0);
}

public float MAP_FACTOR_DATABASE_GetGOLD_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 4);
}

public float MAP_FACTOR_DATABASE_GetBASE_GOLD_VALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 8);
}

public float MAP_FACTOR_DATABASE_GetMEDAL_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 12);
}

public float MAP_FACTOR_DATABASE_GetMEDAL_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 16);
}

public float MAP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 20);
}

public float MAP_FACTOR_DATABASE_GetMONSTER_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 24);
}

public float MAP_FACTOR_DATABASE_GetMONSTER_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 28);
}

public float MAP_FACTOR_DATABASE_GetBASE_MONSTER_VALUE (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 32);
}

public byte MAP_FACTOR_DATABASE_GetMAX_MONSTER_LEVEL (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 36);
}

public byte MAP_FACTOR_DATABASE_GetMAX_STAGE (int nIndex)
{
	return memFunc.MEM_ReadUint8 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 37);
}

public float MAP_FACTOR_DATABASE_GetHP_NORM (int nIndex)
{
	// After the two single bytes at 36 and 37, the floats from 38 onward start at unaligned
	// offsets.
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 38);
}

public float MAP_FACTOR_DATABASE_GetHP_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 42);
}

public UInt32 MAP_FACTOR_DATABASE_GetHP_START (int nIndex)
{
	return memFunc.MEM_ReadUint32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 46);
}

public UInt16 MAP_FACTOR_DATABASE_GetMAX_FLOOR (int nIndex)
{
	return memFunc.MEM_ReadUint16 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 50);
}

public float MAP_FACTOR_DATABASE_GetSTAGE_REBORN_EXP_QUOT (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 52);
}

public float MAP_FACTOR_DATABASE_GetSTAGE_REBORN_EXP_COEF (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 56);
}

public float MAP_FACTOR_DATABASE_GetAD_START (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 60);
}

public float MAP_FACTOR_DATABASE_GetAD_NORM (int nIndex)
{
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 64);
}

public float MAP_FACTOR_DATABASE_GetAD_QUOT (int nIndex)
{
	// The last field ends at byte 72 of a record; with a record size of 72, record 3's AD_QUOT is
	// read from byte 3 * 72 + 68 = 284.
	return memFunc.MEM_ReadFloat32 (MAP_FACTOR_DATABASE_pData, nIndex * MAP_FACTOR_DATABASE_nRecordSize + 68);
}

//////////////////!
// OBJECT
//////////////////!

static CExcelData_MAP_FACTOR_DATA m_Instance = null;
/// <summary>
/// Builds the single shared object the first time it is asked for; loading still waits for Create.
/// </summary>
public static CExcelData_MAP_FACTOR_DATA instance {
	get {
		if (m_Instance == null)  {
			m_Instance = new CExcelData_MAP_FACTOR_DATA();
		}
		return m_Instance;
	}
}

public bool Create ()
{
	// Must come first: it stores the file and the key that CreateGameData relies on.
	if (false == LoadGameData ()) {
		return false;
	}
	
	if (false == CreateGameData (0, out MAP_FACTOR_DATABASE_pData , ref MAP_FACTOR_DATABASE_nRecordCount, ref MAP_FACTOR_DATABASE_nRecordSize, ref MAP_FACTOR_DATABASE_nMAC)) {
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

	EXCELDATA_LoadFullFile (strDataFileName, out pData);

	//Bitmask, MAC
	byte[] arr = new byte[4];
	for (int i = 0; i < 4; i ++) {
		// Reads the 4-byte MAC that sits just before the 4-byte key at the file's end.
		arr [i] = pData [pData.Length - 8 + i];
	}
	UInt32 nMAC = System.BitConverter.ToUInt32 (arr, 0);
	for (int i = 0; i < 4; i ++) {
		arr [i] = pData [pData.Length - 4 + i];
	}

	// Covers all bytes except the final 8; a mismatch clears bValid but the data is still kept and
	// true returned.
	CheckDataValid (pData, pData.Length - 8, nMAC, arr);

	for (int i = 0; i < 4; i ++) {
		// Each byte is mixed with its already-updated or original neighbour and a random value
		// from 0 to 254, giving a key that only holds within this run.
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

	// Returns false when the file has not been loaded yet.
	if (nSheetIndex<0 || EXCELDATA_pData==null) {
		return false;
	}

	data = EXCELDATA_pData;
	pData = data;
	// First 2 bytes hold the sheet count, followed by count + 1 offsets of 3 bytes each.
	nItemCount = memFunc.MEM_ReadUint16_S (pData, ref idx);
	if (nSheetIndex >= nItemCount) {
		return false;
	}
	memFunc.MEM_Skip_S (pData, ref idx, nSheetIndex * 3);
	offset = memFunc.MEM_ReadUint24_S (pData, ref idx);
	offset2 = memFunc.MEM_ReadUint24_S (pData, ref idx) - offset;
	
	idx = 0;
	// Jumps past the offset table to this sheet's start; for 1 sheet at offset 0 that is byte 8.
	memFunc.MEM_Skip_S (pData, ref idx,  (int)(2 + 3 * (nItemCount + 1) + offset));
	
	// Each sheet begins with a 4-byte record count, cut to 16 bits, and a 2-byte record size.
	pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pData, ref idx);
	pRecordSize = memFunc.MEM_ReadUint16_S (pData, ref idx);
	ppGameData = new byte[pRecordCount * pRecordSize];
	System.Buffer.BlockCopy (pData, idx, ppGameData, 0, pRecordCount * pRecordSize);
	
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
	// Text offsets start after the 4-byte count, 3 bytes per entry; the next entry marks where
	// this string ends.
	int offset = 4 + nIndex * 3;
	int offset2 = 4 + (nIndex + 1) * 3;
	
	int len = 0;
	int nLen;
	
	// UInt24
	int nIndexBegin = (int)memFunc.MEM_ReadUint24(pData, offset);
	int nIndexEnd = (int)memFunc.MEM_ReadUint24(pData, offset2);
	// Only index 0 is shifted 2 bytes forward.
	if (nIndex == 0)
		nIndexBegin += 2;

	len = nIndexEnd - nIndexBegin;

	// Each char takes two raw bytes; 10 bytes become 5 chars, and an odd trailing byte is dropped.
	char[] buff = new char[len / 2];
	Buffer.BlockCopy (pData, nIndexBegin, buff, 0, buff.Length*2);
	
	nLen = 0;
	// The text is cut at the first carriage return.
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
	// The count uses the file's first 4 bytes, truncated to 16 bits.
	pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pFile, ref idx);
	
	return true;
}

	int EXCELDATA_LoadFullFile (String pName, out byte[] ppData)
{
	
	int		nFileSize;
	int		idx;
	System.IO.Stream ms;
	
	// A lookup result that is null or not a TextAsset leaves txtAsset null, and reading bytes then
	// throws.
	UnityEngine.TextAsset txtAsset = AssetBundleManager.instance.GetObjectInAssetbundle ("Data/" + pName) as UnityEngine.TextAsset;
	
	ms = new System.IO.MemoryStream (txtAsset.bytes);
	
	ppData = null;
	
	nFileSize = (int) ms.Length;
	ppData = new byte[nFileSize];
	
	idx = 0;
	// Copies every stream byte into an array as long as the stream.
	while (ms.Position < ms.Length) {
		ppData[idx] = (byte) ms.ReadByte ();
		idx ++;  
	}
	
	ms.Close ();
	
	return nFileSize;
}
}
