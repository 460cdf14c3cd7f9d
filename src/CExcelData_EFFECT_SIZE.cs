/*
 * Reads a table of per-effect size records and hands out the ID and six float values of each
 * record by index, plus text from a separate string file. Create reads the data file and checks
 * the trailer MAC over its body. It then scrambles the trailer key with random bytes and copies
 * sheet 0 into a record array, hashing that copy under the new key. CheckAllData or
 * EFFECT_SIZEBASE_CheckValid later compares against that hash, and bValid stays false after any
 * mismatch.
 */
using UnityEngine;
using System;
using System.IO;
using MemFunction;

public class CExcelData_EFFECT_SIZE
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;
	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Per-run key made in LoadGameData and reused by every record MAC; changing it after Create
	/// would make later checks fail.
	/// </summary>
	byte[] byBitmask;
	bool bValid = true;
	public ushort EFFECT_SIZEBASE_nRecordCount;
	public ushort EFFECT_SIZEBASE_nRecordSize;
	byte[] EFFECT_SIZEBASE_pData;
	uint EFFECT_SIZEBASE_nMAC;
	private static CExcelData_EFFECT_SIZE m_Instance;
	public CExcelData_EFFECT_SIZE()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_EFFECT_SIZE";
		strDataFileName = "gamedata_EFFECT_SIZE";
	}
	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The & always evaluates MakeMAC, and the result can only lower bValid, never restore it.
		return bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
	}

	public bool CheckAllData()
	{
		EFFECT_SIZEBASE_CheckValid();
		return bValid;
	}
	public bool EFFECT_SIZEBASE_CheckValid()
	{
		// Hashes exactly count times size bytes, the span hashed when the records were copied.
		return CheckDataValid(EFFECT_SIZEBASE_pData, EFFECT_SIZEBASE_nRecordCount*EFFECT_SIZEBASE_nRecordSize, EFFECT_SIZEBASE_nMAC, byBitmask);
	}

	// ___________________________
	//|EFFECT_SIZEBASE DataGetter
	//|\\//\\//\\//\\//\\//\\//\\
	public ushort EFFECT_SIZEBASE_GetEFFECT_ID(int nIndex)
	{
		// Records begin at nIndex times the record size; the ID is 2 bytes at offset 0. nIndex
		// must be below EFFECT_SIZEBASE_nRecordCount, since no check is done.
		return memFunc.MEM_ReadUint16(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 0);
	}

	public float EFFECT_SIZEBASE_GetSIZE_1(int nIndex)
	{
		// The six floats sit back to back, 4 bytes apart, at offsets 2 through 22, covering bytes
		// 2 to 25 of a record; with a record size of 26, record 1's SIZE_3 is read at 26+10=36.
		return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 2);
	}

	public float EFFECT_SIZEBASE_GetSIZE_2(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 6);
	}

	public float EFFECT_SIZEBASE_GetSIZE_3(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 10);
	}

	public float EFFECT_SIZEBASE_GetSIZE_4(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 14);
	}

	public float EFFECT_SIZEBASE_GetSIZE_5(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 18);
	}

	public float EFFECT_SIZEBASE_GetSIZE_6(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex*EFFECT_SIZEBASE_nRecordSize + 22);
	}


	// ^
	// | EFFECT_SIZEBASE DataGetter
	// |//\\//\\//\\//\\//\\//\\//\\
	// |__________________________________
	public static CExcelData_EFFECT_SIZE instance
    {
        get
        {
            if(m_Instance == null)
            {
                // Created lazily without data; Create loads the table.
                m_Instance = new CExcelData_EFFECT_SIZE();
            }
            return m_Instance;
        }
    }
	
	public bool Create()
	{
		// The order matters: CreateGameData reads EXCELDATA_pData and byBitmask, which
		// LoadGameData sets.
		if(!LoadGameData()){return false;};
		if(!CreateGameData(0, out EFFECT_SIZEBASE_pData, ref EFFECT_SIZEBASE_nRecordCount, ref EFFECT_SIZEBASE_nRecordSize, ref EFFECT_SIZEBASE_nMAC)){return false;};
		return true;
	}

	bool LoadGameData()
	{
        byte[] RawData;

        EXCELDATA_LoadFullFile(strDataFileName, out RawData);

		byte[] pInfo = new byte[4];

		// The trailer is the final 8 bytes: a MAC first, converted in host byte order, then a key.
		for(int clc = 0; clc<4; clc++)
		pInfo[clc] = RawData[RawData.Length - 8 + clc];

		uint nMAC = BitConverter.ToUInt32(pInfo, 0);
		
		for(int clc = 0; clc<4; clc++)
		pInfo[clc] = RawData[RawData.Length - 4 + clc];

		// A wrong file MAC does not stop loading; it only leaves IsValid returning false.
		CheckDataValid(RawData, RawData.Length - 8, nMAC, pInfo);

		for(int clc = 0; clc<4; clc++)
		{
			// Each byte is XORed with its right-hand neighbour and a random value; the last one
			// wraps to pInfo[0], which is already changed.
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

		// Skips to this sheet's entry in the 3-byte offset table, which follows the 2-byte sheet
		// count; the next entry marks where the sheet ends.
		memFunc.MEM_Skip_S(data, ref cur, nSheetIndex * 3);

		nSheetStart = memFunc.MEM_ReadUint24_S(data, ref cur);
		nSheetLen = memFunc.MEM_ReadUint24_S(data, ref cur) - nSheetStart;
		cur = 0;
		// The sheet offset is counted from the end of the table, which holds nSheetCount+1
		// entries; with 3 sheets and a start of 40, the data begins at 2+12+40=54.
		memFunc.MEM_Skip_S(data, ref cur, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetStart);


		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref cur);
		pRecordSize = memFunc.MEM_ReadUint16_S(data, ref cur);

		// The buffer is sized from the header's count and size, and the copy starts right after
		// those 6 bytes.
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(data, cur, ppGameData, 0, pRecordCount * pRecordSize);
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}
	
	public bool MEMORYTEXT_Create()
	{
		// Loads the string table separately from Create; without it, MEMORYTEXT_GetText returns
		// null for every index.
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
		// Offsets start after the 4-byte count, with 3 bytes per entry, and entry n+1 bounds
		// string n.
		int offset = 4 + nIndex*3;
		int next_offset = 4 + (nIndex+1)*3;
		int cb_len = 0, i;
		int begin =  (int)memFunc.MEM_ReadUint24(pData, offset);
		int end =  (int)memFunc.MEM_ReadUint24(pData, next_offset);

		// The first string's data begins two bytes after its stored offset.
		if(nIndex==0) begin+=2;

		cb_len = end - begin;
		char[] data = new char[cb_len / 2];
		Buffer.BlockCopy(pData, begin, data, 0, data.Length*2);
		// Only the characters before the first carriage return are kept.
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
		// The 4-byte count is narrowed to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pBuf, ref cur);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int pAllocated, i;
		TextAsset textAsset =  AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName) as TextAsset;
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
