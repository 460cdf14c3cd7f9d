/*
 * Loads one sheet of a binary item-level upgrade table from an asset bundle and serves typed field
 * reads from its fixed-size records. Create runs LoadGameData, which reads the file and checks its
 * trailing MAC, and then CreateGameData, which copies sheet 0 and records a MAC of the copy under
 * a per-session key. CheckAllData recomputes that MAC to detect changes to the copy.
 * MEMORYTEXT_Create loads a companion text file whose entries are read as UTF-16 strings. All
 * checks share one validity flag that never returns to true once cleared.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;



public class CExcelData_ITEM_LV_UPGRADE_DATA
{
	/// <summary>
	/// Holds the complete loaded file until CreateGameData extracts the sheet's records.
	/// </summary>
	private byte[] EXCELDATA_pData = null;
	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;
	private string strTextFileName = "text_ITEM_LV_UPGRADE_DATA";
	private string strDataFileName = "gamedata_ITEM_LV_UPGRADE_DATA";
	private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();
	/// <summary>
	/// Per-session key derived in LoadGameData; the stored MAC and every later check use this same
	/// array.
	/// </summary>
	private byte[] byBitmask;
	/// <summary>
	/// Cleared by any failed MAC check and never set back to true.
	/// </summary>
	private bool bValid = true;
	public ushort ITEM_LV_UPGRADE_DATABASE_nRecordCount;
	public ushort ITEM_LV_UPGRADE_DATABASE_nRecordSize;
	private byte[] ITEM_LV_UPGRADE_DATABASE_pData;
	private uint ITEM_LV_UPGRADE_DATABASE_nMAC;
	
	private static CExcelData_ITEM_LV_UPGRADE_DATA m_Instance;
	public static CExcelData_ITEM_LV_UPGRADE_DATA instance {
		get {
			if (m_Instance == null) m_Instance = new CExcelData_ITEM_LV_UPGRADE_DATA();
			return m_Instance;
		}
	}
	
	public bool IsValid() { return  bValid; }

	private bool CheckDataValid(byte[] data,int len,uint nMAC,byte[] key)
	{
		// The MAC is computed even if bValid is already false, because & does not short-circuit.
		return  (bValid = (bValid & memFunc.MakeMAC(data,len,key) == nMAC));
	}
	public bool CheckAllData()
	{
		ITEM_LV_UPGRADE_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public bool ITEM_LV_UPGRADE_DATABASE_CheckValid()
	{
		// Requires Create first, since the data, size and MAC come from CreateGameData.
		return (CheckDataValid(ITEM_LV_UPGRADE_DATABASE_pData,ITEM_LV_UPGRADE_DATABASE_nRecordCount * ITEM_LV_UPGRADE_DATABASE_nRecordSize,ITEM_LV_UPGRADE_DATABASE_nMAC,byBitmask));
	}
	
	/// <summary>
	/// Field address = nIndex * nRecordSize + field offset; with a record size of 20, index 3
	/// starts at byte 60. There is no bounds check.
	/// </summary>
	public uint ITEM_LV_UPGRADE_DATABASE_GetCTSG(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 0);
	}
	public uint ITEM_LV_UPGRADE_DATABASE_GetNOT_CLASS(int nIndex)
	{
		return memFunc.MEM_ReadUint32 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 4);
	}
	public byte ITEM_LV_UPGRADE_DATABASE_GetNOT_KIND(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 8);
	}
	public byte ITEM_LV_UPGRADE_DATABASE_GetNOT_TIER(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 9);
	}
	public byte ITEM_LV_UPGRADE_DATABASE_GetNOT_GRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint8 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 10);
	}
	/// <summary>
	/// The floats sit at byte offsets 11 and 15, not 4-byte aligned, so records span at least 19
	/// bytes.
	/// </summary>
	public float ITEM_LV_UPGRADE_DATABASE_GetNOT_BASE_ABILITY(int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 11);
	}
	public float ITEM_LV_UPGRADE_DATABASE_GetMAX_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32 (ITEM_LV_UPGRADE_DATABASE_pData, nIndex * ITEM_LV_UPGRADE_DATABASE_nRecordSize + 15);
	}
	
	/// <summary>
	/// LoadGameData must come first because it sets EXCELDATA_pData and byBitmask. A file MAC
	/// mismatch does not make this return false.
	/// </summary>
	public bool Create()
	{
		if (!LoadGameData())
		return false;
		
		if (!CreateGameData(0,out ITEM_LV_UPGRADE_DATABASE_pData,ref ITEM_LV_UPGRADE_DATABASE_nRecordCount,ref ITEM_LV_UPGRADE_DATABASE_nRecordSize,ref ITEM_LV_UPGRADE_DATABASE_nMAC))
		return false;
	
		return true;
	}
	
	private bool LoadGameData()
	{
		byte[] szGameData;
		EXCELDATA_LoadFullFile(strDataFileName, out szGameData);
		
		byte[] szTmp = new byte[4 ];
		// The trailer is the MAC at Length - 8 and the key at Length - 4.
		for (int i=0;i<4;i++) szTmp[i] = szGameData[szGameData.Length - 8 + i];
		uint nMAC = BitConverter.ToUInt32( szTmp,0);
		for (int i=0;i<4;i++) szTmp[i] = szGameData[szGameData.Length - 4 + i];
		
		// Checks everything before the trailer and only updates bValid.
		CheckDataValid(szGameData,
		               szGameData.Length - 8,
		               nMAC,szTmp);
		
		// Mixes each key byte with the next byte and a random value in 0 to 254, so the key
		// differs every run.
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
		nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref pIndex);
		// Only sheet 0 is requested by Create.
		if (nSheetIndex >= nSheetCount) return false;
		
		memFunc.MEM_Skip_S(pData, ref pIndex, nSheetIndex * 3);
		
		uint nOffsetStart;
		uint nSize;
		nOffsetStart = memFunc.MEM_ReadUint24_S(pData, ref pIndex);
		nSize = memFunc.MEM_ReadUint24_S(pData, ref pIndex) - nOffsetStart;
		
		pIndex = 0;
		// Jumps past the count and the nSheetCount + 1 three-byte entries; for 2 sheets that is 2
		// + 9 = 11 bytes, plus the sheet's offset.
		memFunc.MEM_Skip_S(pData, ref pIndex, 2 + (3 * (int)(nSheetCount + 1)) + (int)nOffsetStart);
		
		// The uint32 count is truncated to ushort; the record bytes start right after the uint16
		// size.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref pIndex);
		pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref pIndex);
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(pData, pIndex, ppGameData,0 , pRecordCount * pRecordSize);
		
		// This MAC is the reference for later ITEM_LV_UPGRADE_DATABASE_CheckValid calls.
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
		// A negative index is not rejected here.
		if (nIndex >= MEMORYTEXT_nRecordCount)
			return null;
		
		return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
	}
	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// Offsets are 3-byte entries after the 4-byte count; the next entry's offset marks this
		// entry's end.
		int nIdxOffset = 4 + (nIndex * 3);
		int nIdxOffsetNxt = 4 + ((nIndex + 1) * 3);
		int nLength = 0;

		int nDataOffset = (int)memFunc.MEM_ReadUint24(pData, nIdxOffset);
		int nDataOffsetNxt = (int)memFunc.MEM_ReadUint24(pData,  nIdxOffsetNxt);
		
		// Index 0's text begins 2 bytes past its stored offset.
		if (nIndex == 0) nDataOffset += 2;
		
		// For example, offsets 40 and 52 at index 2 give 12 bytes, or 6 chars.
		nLength = nDataOffsetNxt - nDataOffset;
		
		char[] chTextData = new char[nLength / 2];
		// nLength bytes fill the nLength / 2 chars of the array as UTF-16.
		Buffer.BlockCopy(pData, nDataOffset, chTextData, 0, chTextData.Length * 2);
		
		int nCnt;
		// Keeps the chars before the first '\r', or all of them if none is found.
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
		// The record count is the file's first 4 bytes, cast to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(szFullData,ref nRealSize);
		return true;
	}
	
	private int EXCELDATA_LoadFullFile(string pName,out byte[]  ppData)
	{
		ppData = null;
		int Size = 0;
		int dwSize=0;

		TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream fp = new MemoryStream(asset.bytes);

			Size = (int)fp.Length;
		
			ppData=new byte[Size];
			dwSize = 0;
			// Reads one byte at a time until the stream ends, matching the preallocated length.
			while (fp.Position < fp.Length ) {

				ppData[ dwSize ] = (byte)fp.ReadByte();
				dwSize++;
			}
		
			fp.Close();
		
		return Size;
	}
	
}
