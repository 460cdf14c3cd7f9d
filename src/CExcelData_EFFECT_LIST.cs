/*
 * Loads one table of fixed-size binary records, plus a separate string table, from asset-bundle
 * files and returns typed fields of a record by index. Create first reads the data file and checks
 * the MAC in its trailer. It then derives a randomized key and copies sheet 0's records into their
 * own array, with a fresh MAC under that key. MEMORYTEXT_Create loads the strings on its own, and
 * the string getters resolve 16-bit indexes stored in the records through it. CheckAllData later
 * recomputes the record MAC, and once any check fails, IsValid stays false.
 */
using UnityEngine;
using System;
using System.IO;
using MemFunction;

public class CExcelData_EFFECT_LIST
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;
	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Key for the record MAC, set by LoadGameData; CreateGameData and EFFECT_LISTBASE_CheckValid
	/// both need it, so LoadGameData must run first.
	/// </summary>
	byte[] byBitmask;
	bool bValid = true;
	public ushort EFFECT_LISTBASE_nRecordCount;
	public ushort EFFECT_LISTBASE_nRecordSize;
	byte[] EFFECT_LISTBASE_pData;
	uint EFFECT_LISTBASE_nMAC;
	private static CExcelData_EFFECT_LIST m_Instance;
	public CExcelData_EFFECT_LIST()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_EFFECT_LIST";
		strDataFileName = "gamedata_EFFECT_LIST";
	}
	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The non-short-circuit & makes MakeMAC run every time, and ANDing into bValid means a
		// single failed check keeps the instance invalid.
		return bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
	}

	public bool CheckAllData()
	{
		EFFECT_LISTBASE_CheckValid();
		return bValid;
	}
	public bool EFFECT_LISTBASE_CheckValid()
	{
		// The length is count times size, the same span CreateGameData copied and hashed, so a
		// match means the records have not changed since loading.
		return CheckDataValid(EFFECT_LISTBASE_pData, EFFECT_LISTBASE_nRecordCount*EFFECT_LISTBASE_nRecordSize, EFFECT_LISTBASE_nMAC, byBitmask);
	}

	// __________________________
	//|EFFECT_LISTBASE DataGetter
	//|\\//\\//\\//\\//\\//\\//\\
	public ushort EFFECT_LISTBASE_GetEFFECT_ID(int nIndex)
	{
		// Each getter reads at nIndex times the record size plus a fixed field offset; with a
		// record size of 13, record 2 starts at 26. nIndex must be below
		// EFFECT_LISTBASE_nRecordCount, because the getters do not check it.
		return memFunc.MEM_ReadUint16(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 0);
	}

	public string EFFECT_LISTBASE_GetEFFECT_NAME(int nIndex)
	{
		// The stored 16-bit value is a string-table index, and the result is null until
		// MEMORYTEXT_Create has loaded a table with more entries than that index.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 2));
	}

	public byte EFFECT_LISTBASE_GetEFFECT_KEY_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint8(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 4);
	}

	public byte EFFECT_LISTBASE_GetREUSABLE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 5);
	}

	public byte EFFECT_LISTBASE_GetEFFECT_ORPHAN(int nIndex)
	{
		return memFunc.MEM_ReadUint8(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 6);
	}

	public string EFFECT_LISTBASE_GetEFFECT_TARGET_POSITION(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 7));
	}

	public string EFFECT_LISTBASE_GetNOT_MEMO(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 9));
	}

	public string EFFECT_LISTBASE_GetNOT_SKILLCODE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EFFECT_LISTBASE_pData, nIndex*EFFECT_LISTBASE_nRecordSize + 11));
	}


	// ^
	// | EFFECT_LISTBASE DataGetter
	// |//\\//\\//\\//\\//\\//\\//\\
	// |______________________________
	public static CExcelData_EFFECT_LIST instance
    {
        get
        {
            // Built on first access with no data; Create still has to be called on it.
            if(m_Instance == null)
            {
                m_Instance = new CExcelData_EFFECT_LIST();
            }
            return m_Instance;
        }
    }
	
	public bool Create()
	{
		// LoadGameData must come first, since CreateGameData needs both the raw bytes and the key
		// it sets.
		if(!LoadGameData()){return false;};
		if(!CreateGameData(0, out EFFECT_LISTBASE_pData, ref EFFECT_LISTBASE_nRecordCount, ref EFFECT_LISTBASE_nRecordSize, ref EFFECT_LISTBASE_nMAC)){return false;};
		return true;
	}

	bool LoadGameData()
	{
        byte[] RawData;

        EXCELDATA_LoadFullFile(strDataFileName, out RawData);

		byte[] pInfo = new byte[4];

		// The last 8 bytes form a trailer: a 4-byte MAC, read here in host byte order, followed by
		// a 4-byte key.
		for(int clc = 0; clc<4; clc++)
		pInfo[clc] = RawData[RawData.Length - 8 + clc];

		uint nMAC = BitConverter.ToUInt32(pInfo, 0);
		
		for(int clc = 0; clc<4; clc++)
		pInfo[clc] = RawData[RawData.Length - 4 + clc];

		// The file MAC covers every byte before the trailer; a mismatch only clears bValid, and
		// loading goes on.
		CheckDataValid(RawData, RawData.Length - 8, nMAC, pInfo);

		for(int clc = 0; clc<4; clc++)
		{
			// Mixes each key byte with its neighbour and a random value, giving each run its own
			// key. At clc 3 the neighbour pInfo[0] has already been changed. This has to happen
			// after the file check, which needs the stored key.
			pInfo[clc] = (byte)(pInfo[clc] ^ pInfo[(clc+1) %4 ] ^ UnityEngine.Random.Range(0, 0xFF));
		}

		byBitmask = pInfo;
		EXCELDATA_pData = RawData;
		return true;
	}

	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		int cur = 0;
		uint nSheetCount;
		uint nSheetStart, nSheetLen;
		byte[] pRealData, data;
		ppGameData = null;

		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pRealData = EXCELDATA_pData;
		data = pRealData;

		nSheetCount = memFunc.MEM_ReadUint16_S(data, ref cur);

		if (nSheetIndex >= nSheetCount)
			return false;

		memFunc.MEM_Skip_S(data, ref cur, nSheetIndex * 3);

		nSheetStart = memFunc.MEM_ReadUint24_S(data, ref cur);
		nSheetLen = memFunc.MEM_ReadUint24_S(data, ref cur) - nSheetStart;
		cur = 0;
		// Example: with 1 sheet and a sheet start of 0, the table takes 2+3*2 bytes, so the sheet
		// begins at byte 8.
		memFunc.MEM_Skip_S(data, ref cur, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetStart);


		// A sheet begins with a 4-byte record count, narrowed to ushort, and a 2-byte record size;
		// the records follow back to back.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref cur);
		pRecordSize = memFunc.MEM_ReadUint16_S(data, ref cur);

		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(data, cur, ppGameData, 0, pRecordCount * pRecordSize);
		// This MAC over the copy, under the randomized key, is the baseline that
		// EFFECT_LISTBASE_CheckValid compares against.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}
	
	public bool MEMORYTEXT_Create()
	{
		// Call this before any string getter; otherwise MEMORYTEXT_nRecordCount stays 0 and every
		// string getter returns null.
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if(nIndex<MEMORYTEXT_nRecordCount)
		return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		else
		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// The string file holds a 4-byte count, then 3-byte offsets, and string n runs from entry
		// n to entry n+1; for n=2 the bounds are read at bytes 10 and 13.
		int offset = 4 + nIndex*3;
		int next_offset = 4 + (nIndex+1)*3;
		int cb_len = 0, i;
		int begin =  (int)memFunc.MEM_ReadUint24(pData, offset);
		int end =  (int)memFunc.MEM_ReadUint24(pData, next_offset);

		// Only the first string skips two bytes past its start offset.
		if(nIndex==0) begin+=2;

		cb_len = end - begin;
		char[] data = new char[cb_len / 2];
		// cb_len bytes fill the cb_len/2 UTF-16 chars, in host byte order.
		Buffer.BlockCopy(pData, begin, data, 0, data.Length*2);
		// The text ends at the first carriage return; with none, all the characters are kept, and
		// an odd byte length drops the last byte.
		for(i=0; i<data.Length; i++)
		{
			if(data[i] == '\r')
			{
				break;
			}
		}
		char[] endData = new char[i];
		Buffer.BlockCopy(data, 0, endData, 0, endData.Length*2);
		return new string(endData);

	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int pAllocated, cur;
		byte[] pBuf=null;
		ppData = null;
		cur = 0;

		pAllocated = 0;

		if((pAllocated=EXCELDATA_LoadFullFile(pName, out pBuf))<0)
		{
			return false;
		}

		ppData = new byte[pAllocated];
		Buffer.BlockCopy(pBuf, 0, ppData, 0, pAllocated);

		cur = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pBuf, ref cur);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int pAllocated, i;
		TextAsset textAsset =  AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName) as TextAsset;
		// Copies the asset's bytes one at a time; the returned count equals the length of the
		// array.
		Stream fp = new MemoryStream(textAsset.bytes);
		
		ppData = null;
		
		pAllocated = (int)fp.Length;
		
		ppData = new byte[pAllocated];
		i = 0;
		while(fp.Position < fp.Length)
		{
			ppData[i] = (byte)fp.ReadByte();
			i++;
		}
		fp.Close();
		return pAllocated;
	}
}
