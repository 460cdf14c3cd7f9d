/*
 * Loads one sheet of a binary item-level price table from an asset bundle and serves typed field
 * reads from its fixed-size records. Create must run first: LoadGameData reads the whole file and
 * checks its trailing MAC, and then CreateGameData copies sheet 0's records and stores a MAC of
 * that copy. Later CheckAllData recomputes the MAC over the copy to detect changes in memory. A
 * separate text file is loaded by MEMORYTEXT_Create and read per entry as UTF-16 strings. Every
 * check result is folded into one shared validity flag.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

public class CExcelData_ITEM_LV_PRICE_DATA
{
	/// <summary>
	/// Whole gamedata file, including its 8-byte trailer, kept so CreateGameData can slice a sheet
	/// out of it.
	/// </summary>
	private byte[] EXCELDATA_pData = null;
	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;
	private string strTextFileName = "text_ITEM_LV_PRICE_DATA";
	private string strDataFileName = "gamedata_ITEM_LV_PRICE_DATA";
	private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();
	/// <summary>
	/// MAC key for the record copy. It is the file's key scrambled with random bytes, so it differs
	/// per session, and CreateGameData and CheckValid both use this same array.
	/// </summary>
	private byte[] byBitmask;
	/// <summary>
	/// Sticky flag: CheckDataValid ANDs each result into it, so one failed check keeps it false for
	/// the rest of the instance's life.
	/// </summary>
	private bool bValid = true;
	public ushort ITEM_LV_PRICE_DATABASE_nRecordCount;
	public ushort ITEM_LV_PRICE_DATABASE_nRecordSize;
	private byte[] ITEM_LV_PRICE_DATABASE_pData;
	private uint ITEM_LV_PRICE_DATABASE_nMAC;
	
	private static CExcelData_ITEM_LV_PRICE_DATA m_Instance;
	public static CExcelData_ITEM_LV_PRICE_DATA instance {
		get {
			if (m_Instance == null) m_Instance = new CExcelData_ITEM_LV_PRICE_DATA();
			return m_Instance;
		}
	}
	
	public bool IsValid() { return  bValid; }

	private bool CheckDataValid(byte[] data,int len,uint nMAC,byte[] key)
	{
		// == binds before &, so this is bValid & (mac == nMAC), and the non-short-circuit & still
		// computes the MAC when bValid is already false.
		return  (bValid = (bValid & memFunc.MakeMAC(data,len,key) == nMAC));
	}
	public bool CheckAllData()
	{
		ITEM_LV_PRICE_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public bool ITEM_LV_PRICE_DATABASE_CheckValid()
	{
		// The length equals the size of the copy made in CreateGameData, so this only makes sense
		// after Create has succeeded.
		return (CheckDataValid(ITEM_LV_PRICE_DATABASE_pData,ITEM_LV_PRICE_DATABASE_nRecordCount * ITEM_LV_PRICE_DATABASE_nRecordSize,ITEM_LV_PRICE_DATABASE_nMAC,byBitmask));
	}
	
	/// <summary>
	/// Record i starts at i * nRecordSize, and each getter adds a fixed field offset; with a record
	/// size of 32, index 2 reads from byte 64. nIndex is not checked against the record count.
	/// </summary>
	public uint ITEM_LV_PRICE_DATABASE_GetTGL(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 0);
	}
	public byte ITEM_LV_PRICE_DATABASE_GetNOT_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 4);
	}
	public byte ITEM_LV_PRICE_DATABASE_GetNOT_TIER(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 5);
	}
	public byte ITEM_LV_PRICE_DATABASE_GetNOT_GRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 6);
	}
	public byte ITEM_LV_PRICE_DATABASE_GetNOT_LV(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 7);
	}
	public uint ITEM_LV_PRICE_DATABASE_GetNOT_EXP(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 8);
	}
	public uint ITEM_LV_PRICE_DATABASE_GetEXP(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 12);
	}
	public float ITEM_LV_PRICE_DATABASE_GetNOT_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 16);
	}
	public uint ITEM_LV_PRICE_DATABASE_GetNOT_ENCHANT_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 20);
	}
	public uint ITEM_LV_PRICE_DATABASE_GetENCHANT_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 24);
	}
	/// <summary>
	/// Byte 28 is the highest field offset, so records here span at least 29 bytes.
	/// </summary>
	public byte ITEM_LV_PRICE_DATABASE_GetMATERIAL_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_PRICE_DATABASE_pData, nIndex * ITEM_LV_PRICE_DATABASE_nRecordSize + 28);
	}
	
	/// <summary>
	/// Returns true even if the file MAC did not match; that result is only visible through
	/// IsValid.
	/// </summary>
	public bool Create()
	{
		if (!LoadGameData())
		return false;
		
		if (!CreateGameData(0,out ITEM_LV_PRICE_DATABASE_pData,ref ITEM_LV_PRICE_DATABASE_nRecordCount,ref ITEM_LV_PRICE_DATABASE_nRecordSize,ref ITEM_LV_PRICE_DATABASE_nMAC))
		return false;
	
		return true;
	}
	
	private bool LoadGameData()
	{
		byte[] szGameData;
		// The returned size is ignored and the array length is used instead.
		EXCELDATA_LoadFullFile(strDataFileName, out szGameData);
		
		byte[] szTmp = new byte[4 ];
		// The last 8 bytes are the file MAC followed by the 4-byte key used to check the rest of
		// the file.
		for (int i=0;i<4;i++) szTmp[i] = szGameData[szGameData.Length - 8 + i];
		uint nMAC = BitConverter.ToUInt32( szTmp,0);
		for (int i=0;i<4;i++) szTmp[i] = szGameData[szGameData.Length - 4 + i];
		
		// Covers every byte except the trailer. A mismatch only clears bValid and loading
		// continues.
		CheckDataValid(szGameData,
		               szGameData.Length - 8,
		               nMAC,szTmp);
		
		// Each byte is XORed with its neighbour (at i = 3 that is szTmp[0], already changed) and a
		// random value from 0 to 254.
		for (int i=0;i<4;i++) szTmp[i] = (byte)(szTmp[i] ^ szTmp[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0,255));
		
		//==========================================================================
		byBitmask = szTmp;
		// 메모리에 Open한다.
		EXCELDATA_pData = szGameData;
		//==========================================================================
		return true;
	}
	
	private bool CreateGameData(int nSheetIndex,out byte[] ppGameData,ref ushort pRecordCount,ref ushort pRecordSize,ref uint pMAC)
	{
		ppGameData = null;
		if (nSheetIndex < 0 || EXCELDATA_pData == null) return false; 
		
		uint nSheetCount;
		byte[] pFileData = EXCELDATA_pData;
		byte[] pData = pFileData;
		int pIndex = 0;
		// The file starts with a uint16 sheet count followed by a table of 24-bit offsets, 3 bytes
		// each.
		nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref pIndex);
		if (nSheetIndex >= nSheetCount) return false;
		
		memFunc.MEM_Skip_S(pData, ref pIndex, nSheetIndex * 3);
		
		uint nOffsetStart;
		uint nSize;
		nOffsetStart = memFunc.MEM_ReadUint24_S(pData, ref pIndex);
		nSize = memFunc.MEM_ReadUint24_S(pData, ref pIndex) - nOffsetStart;
		
		pIndex = 0;
		// The offset table has nSheetCount + 1 entries. With 1 sheet and nOffsetStart 0, this
		// skips 2 + 6 = 8 bytes to reach sheet 0.
		memFunc.MEM_Skip_S(pData, ref pIndex, 2 + (3 * (int)(nSheetCount + 1)) + (int)nOffsetStart);
		
		// The sheet header is a uint32 record count, truncated to ushort, and a uint16 record
		// size; the records follow directly.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref pIndex);
		pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref pIndex);
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(pData, pIndex, ppGameData,0 , pRecordCount * pRecordSize);
		
		// Stored so ITEM_LV_PRICE_DATABASE_CheckValid can later compare a fresh MAC against it.
		pMAC = memFunc.MakeMAC (ppGameData,pRecordCount * pRecordSize, byBitmask);
		
		return true;
	}
	
	public bool MEMORYTEXT_Create()
	{
		// 텍스트 데이터를 읽어온다.
		if (!EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount))
			return false;
		
		return true;
	}
	public string MEMORYTEXT_GetText(int nIndex)
	{
		// Only the upper bound is checked.
		if (nIndex >= MEMORYTEXT_nRecordCount)
			return null;
		
		return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
	}
	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// Text layout: a uint32 count at byte 0, then 24-bit start offsets from byte 4. Entry i
		// ends where entry i + 1 starts.
		int nIdxOffset = 4 + (nIndex * 3);
		int nIdxOffsetNxt = 4 + ((nIndex + 1) * 3);
		int nLength = 0;

		int nDataOffset = (int)memFunc.MEM_ReadUint24(pData, nIdxOffset);
		int nDataOffsetNxt = (int)memFunc.MEM_ReadUint24(pData,  nIdxOffsetNxt);
		
		// The first entry starts 2 bytes after its stored offset.
		if (nIndex == 0) nDataOffset += 2;
		
		// For index 0 with offsets 10 and 20, the text spans bytes 12 to 20: 8 bytes, or 4 chars.
		nLength = nDataOffsetNxt - nDataOffset;
		
		char[] chTextData = new char[nLength / 2];
		// Copies nLength bytes into a char array, so the text is read as UTF-16 with 2 bytes per
		// char.
		Buffer.BlockCopy(pData, nDataOffset, chTextData, 0, chTextData.Length * 2);
		
		int nCnt;
		// The text is cut at the first '\r'; if there is none, all chars are kept.
		for (nCnt= 0 ; nCnt < chTextData.Length; nCnt ++)
		{
			if (chTextData[nCnt] == '\r')
			break;
		}
		
		char[] chDummy = new char[nCnt];
		Buffer.BlockCopy(chTextData, 0, chDummy,0, chDummy.Length * 2);
		
		return new string(chDummy);
	}
	
	
	private bool EXCELDATA_LoadMemoryText(string pName,out byte[] ppData,ref ushort pRecordCount)
	{
		ppData = null;
		
		int nRealSize = 0;
		int nSize = 0;
		byte[] szFullData = null;
		
		ppData = null;
		nRealSize = 0;
		nSize = 0;
		
		nSize = EXCELDATA_LoadFullFile(pName, out szFullData); 
		if (nSize < 0) return false;
		
		ppData = new byte[nSize];
		Buffer.BlockCopy(szFullData, 0,ppData, 0, nSize);
		
		nRealSize = 0;
		// The count comes from the first 4 bytes, truncated to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(szFullData,ref nRealSize);
		return true;
	}
	
	private int EXCELDATA_LoadFullFile(string pName,out byte[]  ppData)
	{
		ppData = null;
		int Size = 0;
		int dwSize=0;

		// Assets are looked up under "Data/" plus the name and cast to TextAsset.
		TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream fp = new MemoryStream(asset.bytes);

			Size = (int)fp.Length;
		
			ppData=new byte[Size];
			dwSize = 0;
			// Size equals the stream length, so this fills the array exactly.
			while (fp.Position < fp.Length ) {

				ppData[ dwSize ] = (byte)fp.ReadByte();
				dwSize++;
			}
		
			fp.Close();
		
		return Size;
	}
	
}
