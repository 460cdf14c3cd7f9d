/*
 * Holds one table of event-map records, each mixing 8-, 16- and 32-bit fields at unaligned
 * offsets, and reads those fields by record index. Several fields store an index into a separately
 * loaded string table and come back as text. Create reads the data file, checks its trailer MAC,
 * replaces the trailer key with a randomized one, and copies sheet 0's records out with a MAC
 * under that key. CheckAllData repeats that MAC over the copied records; bValid, once false, stays
 * false. MEMORYTEXT_Create must run before the text getters return anything other than null.
 */
using UnityEngine;
using System;
using System.IO;
using MemFunction;

public class CExcelData_EVENT_MAP_DATA
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;
	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Key derived at load time; both the first record MAC and every later recheck use it, so it
	/// must not change between them.
	/// </summary>
	byte[] byBitmask;
	bool bValid = true;
	public ushort EVENT_MAP_DATABASE_nRecordCount;
	public ushort EVENT_MAP_DATABASE_nRecordSize;
	byte[] EVENT_MAP_DATABASE_pData;
	uint EVENT_MAP_DATABASE_nMAC;
	private static CExcelData_EVENT_MAP_DATA m_Instance;
	public CExcelData_EVENT_MAP_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_EVENT_MAP_DATA";
		strDataFileName = "gamedata_EVENT_MAP_DATA";
	}
	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// Both sides of & are evaluated, so the MAC is always computed; bValid can only go from
		// true to false.
		return bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
	}

	public bool CheckAllData()
	{
		EVENT_MAP_DATABASE_CheckValid();
		return bValid;
	}
	public bool EVENT_MAP_DATABASE_CheckValid()
	{
		// Covers count times size bytes of the copied records, the same range hashed in
		// CreateGameData.
		return CheckDataValid(EVENT_MAP_DATABASE_pData, EVENT_MAP_DATABASE_nRecordCount*EVENT_MAP_DATABASE_nRecordSize, EVENT_MAP_DATABASE_nMAC, byBitmask);
	}

	// _________________________________
	//|EVENT_MAP_DATABASE DataGetter
	//|\\//\\//\\//\\//\\//\\//\\
	public byte EVENT_MAP_DATABASE_GetWEEK_TYPE(int nIndex)
	{
		// A field's position is nIndex times the record size plus its offset; nIndex must be below
		// EVENT_MAP_DATABASE_nRecordCount, which is not checked here.
		return memFunc.MEM_ReadUint8(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 0);
	}

	public string EVENT_MAP_DATABASE_GetSTAGE_NAME(int nIndex)
	{
		// STAGE_NAME is stored as a 2-byte string index at offset 1, right after the 1-byte
		// WEEK_TYPE, so fields are packed with no alignment.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 1));
	}

	public byte EVENT_MAP_DATABASE_GetDIFFICULTY(int nIndex)
	{
		return memFunc.MEM_ReadUint8(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 3);
	}

	public byte EVENT_MAP_DATABASE_GetFREE_TRY_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 4);
	}

	public ushort EVENT_MAP_DATABASE_GetREENTRY_PRICE(int nIndex)
	{
		// The two prices and START_STAGE_INDEX are 2-byte values at offsets 5, 7 and 9.
		return memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 5);
	}

	public ushort EVENT_MAP_DATABASE_GetDIFFERENT_REENTRY_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 7);
	}

	public ushort EVENT_MAP_DATABASE_GetSTART_STAGE_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 9);
	}

	public string EVENT_MAP_DATABASE_GetREWARD_GROUP(int nIndex)
	{
		// Gives null when the stored index is not below the loaded string count, including when no
		// string table has been loaded.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 11));
	}

	public ushort EVENT_MAP_DATABASE_GetREWARD_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 13);
	}

	public uint EVENT_MAP_DATABASE_GetOPTIMAL_ATT(int nIndex)
	{
		// 4-byte fields at offset 15 and 19; with a record size of 25, record 2's OPTIMAL_ATT is
		// read at 50+15=65.
		return memFunc.MEM_ReadUint32(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 15);
	}

	public uint EVENT_MAP_DATABASE_GetOPTIMAL_HP(int nIndex)
	{
		return memFunc.MEM_ReadUint32(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 19);
	}

	public string EVENT_MAP_DATABASE_GetDESCRIPTION(int nIndex)
	{
		// The last field, a string index at offset 23, ends the record's used bytes at 25.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(EVENT_MAP_DATABASE_pData, nIndex*EVENT_MAP_DATABASE_nRecordSize + 23));
	}


	// ^
	// | EVENT_MAP_DATABASE DataGetter
	// |//\\//\\//\\//\\//\\//\\//\\
	// |__________________________________
	public static CExcelData_EVENT_MAP_DATA instance
    {
        get
        {
            if(m_Instance == null)
            {
                // Creates an empty instance on first use; Create fills it.
                m_Instance = new CExcelData_EVENT_MAP_DATA();
            }
            return m_Instance;
        }
    }
	
	public bool Create()
	{
		// LoadGameData sets the raw bytes and the key that CreateGameData needs.
		if(!LoadGameData()){return false;};
		if(!CreateGameData(0, out EVENT_MAP_DATABASE_pData, ref EVENT_MAP_DATABASE_nRecordCount, ref EVENT_MAP_DATABASE_nRecordSize, ref EVENT_MAP_DATABASE_nMAC)){return false;};
		return true;
	}

	bool LoadGameData()
	{
        byte[] RawData;

        EXCELDATA_LoadFullFile(strDataFileName, out RawData);

		byte[] pInfo = new byte[4];

		// The data file ends with 4 MAC bytes and then 4 key bytes; BitConverter reads the MAC in
		// host byte order.
		for(int clc = 0; clc<4; clc++)
		pInfo[clc] = RawData[RawData.Length - 8 + clc];

		uint nMAC = BitConverter.ToUInt32(pInfo, 0);
		
		for(int clc = 0; clc<4; clc++)
		pInfo[clc] = RawData[RawData.Length - 4 + clc];

		// The body before the trailer is hashed with the stored key; a mismatch just clears
		// bValid, and loading still returns true.
		CheckDataValid(RawData, RawData.Length - 8, nMAC, pInfo);

		for(int clc = 0; clc<4; clc++)
		{
			// Scrambles the stored key for this run, after the file check that needed it
			// unchanged. The step for byte 3 XORs with the already updated byte 0.
			pInfo[clc] = (byte)(pInfo[clc] ^ pInfo[(clc+1) %4 ] ^ UnityEngine.Random.Range(0, 0xFF));
		}

		byBitmask = pInfo;
		EXCELDATA_pData = RawData;
		return true;
	}

	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		// Header layout: a 2-byte sheet count, then nSheetCount+1 3-byte offsets, then the sheet
		// bodies; each sheet's start and end come from consecutive entries.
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

		// Sheet indexes go from 0 to nSheetCount-1, so an empty sheet table fails for any index.
		if (nSheetIndex >= nSheetCount)
			return false;

		memFunc.MEM_Skip_S(data, ref cur, nSheetIndex * 3);

		nSheetStart = memFunc.MEM_ReadUint24_S(data, ref cur);
		nSheetLen = memFunc.MEM_ReadUint24_S(data, ref cur) - nSheetStart;
		cur = 0;
		// Restarts from byte 0 and skips the whole table plus the sheet offset; with 2 sheets and
		// a start of 0, the body starts at 2+9=11.
		memFunc.MEM_Skip_S(data, ref cur, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetStart);


		// The body opens with a 4-byte record count, narrowed to ushort, and a 2-byte record size.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref cur);
		pRecordSize = memFunc.MEM_ReadUint16_S(data, ref cur);

		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(data, cur, ppGameData, 0, pRecordCount * pRecordSize);
		// Hashes the copied records with the randomized key; EVENT_MAP_DATABASE_CheckValid
		// compares later results with this value.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}
	
	public bool MEMORYTEXT_Create()
	{
		// Loads the string table that the STAGE_NAME, REWARD_GROUP and DESCRIPTION getters resolve
		// through.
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
		// After the 4-byte count come 3-byte offsets; for index 1, begin is read at 7 and end at
		// 10.
		int offset = 4 + nIndex*3;
		int next_offset = 4 + (nIndex+1)*3;
		int cb_len = 0, i;
		int begin =  (int)memFunc.MEM_ReadUint24(pData, offset);
		int end =  (int)memFunc.MEM_ReadUint24(pData, next_offset);

		// Index 0 skips two bytes at the start of its span.
		if(nIndex==0) begin+=2;

		cb_len = end - begin;
		// Bytes are copied as UTF-16 chars in host byte order, half the byte span long.
		char[] data = new char[cb_len / 2];
		Buffer.BlockCopy(pData, begin, data, 0, data.Length*2);
		// The string is cut at the first carriage return, if there is one.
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
		// The string count is the first 4 bytes of the file, narrowed to ushort.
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
		
		// The byte array matches the asset's length exactly, and the length is returned.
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
