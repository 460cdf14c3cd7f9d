/*
 * Loads a binary table of per-level records and a separate string table from asset bundles, and
 * exposes each record's columns as typed getters on a lazily created shared instance. Calling
 * Create reads the data file, checks the whole-file MAC held in its last 8 bytes, derives a key,
 * and copies sheet 0 into a private buffer whose own MAC is stored. LEVELUP_DATABASE_CheckValid
 * and CheckAllData recompute that buffer MAC later and clear the sticky bValid flag on any
 * mismatch. Text loading through MEMORYTEXT_Create is separate and needs no call to Create.
 */
using UnityEngine;
using System.IO;
using System;

public class CExcelData_LEVELUP_DATA
{
    /* generic data */
    private byte[]      EXCELDATA_pData = null;
    private byte[]      MEMORYTEXT_pData;
    private ushort      MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;

    private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();

    /// <summary>
    /// Derived key for the sheet MAC. It must be the same array when CreateGameData stores the MAC
    /// and when LEVELUP_DATABASE_CheckValid recomputes it.
    /// </summary>
    private byte[] byBitmask;
    /// <summary>
    /// Starts true and can only go from true to false, because every check is ANDed in.
    /// </summary>
    private bool bValid = true;

    /// <summary>
    /// These fields are public, and LEVELUP_DATABASE_CheckValid MACs exactly count times size
    /// bytes. Changing either field changes the range that the check covers.
    /// </summary>
    public ushort       LEVELUP_DATABASE_nRecordCount;
    public ushort       LEVELUP_DATABASE_nRecordSize;
    private byte[]      LEVELUP_DATABASE_pData;
    private uint        LEVELUP_DATABASE_nMAC;

    public CExcelData_LEVELUP_DATA()
    {
        EXCELDATA_pData = null;
        strTextFileName = "text_LEVELUP_DATA";
        strDataFileName = "gamedata_LEVELUP_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Uses &= so earlier failures persist. A later matching check still returns false once any
        // check has failed.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }
    public bool CheckAllData()
    {
        /*check all data valid external ex)archive*/
        LEVELUP_DATABASE_CheckValid();
        return bValid;
    }
    public bool LEVELUP_DATABASE_CheckValid()
    {
        return CheckDataValid(LEVELUP_DATABASE_pData,
            LEVELUP_DATABASE_nRecordCount * LEVELUP_DATABASE_nRecordSize,
            LEVELUP_DATABASE_nMAC, byBitmask);
    }

	//[ 0]1 	CLASS_GROUP	BYTE		
	//[ 1]2 	LEVEL_INDEX	WORD		
	//[ 3]4 	NEXT_EXP	DWORD		
	//[ 7]2 	SKILL_POINT	WORD		
	//[ 9]2 	LV_ATTACK	WORD		
	//[11]4 	LV_DEFENSE	FLOAT		
	//[15]2 	LV_MAX_HP	WORD		
	//[17]4 	LV_CRITICAL_RATE	FLOAT		
	//[21]4 	LV_CRITICAL_POWER	FLOAT		
	//[25]4 	LV_ACCURACY	FLOAT		
	//[29]4 	LV_DODGE	FLOAT		
	//[33]4 	LV_DEBUFF_RESIST	FLOAT		
	//[37]4 	LV_HP_DRAIN	FLOAT		
	//[41]1 	LV_AP	BYTE		
	//[42]4 	GET_SKILL	BIT_FLAG		

    public byte LEVELUP_DATABASE_GetCLASS_GROUP(int nIndex)
    {
		// Each getter reads at nIndex times the record size plus a fixed column offset. With a
		// 46-byte record, for example, LV_DEFENSE of record 2 is read at 2*46+11 = 103.
		return memFunc.MEM_ReadUint8(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 0 );
    }
    public ushort LEVELUP_DATABASE_GetLEVEL_INDEX(int nIndex)
    {
		// LEVEL_INDEX starts at byte 1 of the record, right after the one-byte CLASS_GROUP, so the
		// columns are packed with no padding.
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 1 );
    }
    public uint LEVELUP_DATABASE_GetNEXT_EXP(int nIndex)
    {
		return memFunc.MEM_ReadUint32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 3 );
    }
    public ushort LEVELUP_DATABASE_GetSKILL_POINT(int nIndex)
    {
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 7 );
    }
    public ushort LEVELUP_DATABASE_GetLV_ATTACK(int nIndex)
    {
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 9 );
    }
    public float LEVELUP_DATABASE_GetLV_DEFENSE(int nIndex)
    {
		// FLOAT columns are read as 4-byte floats through MEM_ReadFloat32, while WORD and DWORD
		// columns use the unsigned readers.
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 11 );
    }
    public ushort LEVELUP_DATABASE_GetLV_MAX_HP(int nIndex)
    {
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 15 );
    }
    public float LEVELUP_DATABASE_GetLV_CRITICAL_RATE(int nIndex)
    {
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 17 );
    }
    public float LEVELUP_DATABASE_GetLV_CRITICAL_POWER(int nIndex)
    {
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 21 );
    }
    public float LEVELUP_DATABASE_GetLV_ACCURACY(int nIndex)
    {
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 25 );
    }
    public float LEVELUP_DATABASE_GetLV_DODGE(int nIndex)
    {
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 29 );
    }
    public float LEVELUP_DATABASE_GetLV_DEBUFF_RESIST(int nIndex)
    {
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 33 );
    }
    public float LEVELUP_DATABASE_GetLV_HP_DRAIN(int nIndex)
    {
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 37 );
    }
    public byte LEVELUP_DATABASE_GetLV_AP(int nIndex)
    {
		return memFunc.MEM_ReadUint8(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 41 );
    }
    public uint LEVELUP_DATABASE_GetGET_SKILL(int nIndex)
    {
		// GET_SKILL is returned as its raw 32-bit value, leaving bit tests to the caller.
		return memFunc.MEM_ReadUint32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 42 );
    }
	

    /* for dynamic loading */
    private static CExcelData_LEVELUP_DATA m_Instance;
    public static CExcelData_LEVELUP_DATA instance
    {
        get
        {
            // The instance is constructed with only file names set. Getters called before Create
            // work on a null record buffer.
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_LEVELUP_DATA();
            }

            return m_Instance;
        }
    }

    public bool Create()
    {
        // The order matters: CreateGameData fails when EXCELDATA_pData is still null, and it needs
        // byBitmask for its MAC.
        if (!LoadGameData())
            return false;
        if (!CreateGameData(0, out LEVELUP_DATABASE_pData,
            ref LEVELUP_DATABASE_nRecordCount, ref LEVELUP_DATABASE_nRecordSize,
            ref LEVELUP_DATABASE_nMAC))
            return false;

        return true;
    }

    bool LoadGameData()
    {
        byte[] data;
        // The return value is ignored; the array length is used instead.
        EXCELDATA_LoadFullFile(strDataFileName, out data);

        byte[] temp = new byte[4];

        System.Int32 n32MAC;
        // Bytes Length-8 to Length-5 form the stored MAC, and bytes Length-4 to Length-1 are the
        // key for this first check.
        for (int i = 0; i < 4; i++)
            temp[i] = data[data.Length - 8 + i];
        n32MAC = BitConverter.ToInt32(temp, 0);

        for (int i = 0; i < 4; i++)
            temp[i] = data[data.Length - 4 + i];

        CheckDataValid(data, data.Length - 8, (uint)n32MAC, temp);

        // The key is mixed with its neighbour and a random byte before being kept. The buffer MAC
        // therefore depends on this run's key and is only comparable within the same instance.
        for (int i = 0; i < 4; i++)
            temp[i] = (byte)(temp[i] ^ temp[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));

        byBitmask = temp;
        EXCELDATA_pData = data;

        return true;
    }

    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint sheetCount, offset_start, offset_end;
        int nOffset = 0;
        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;

        byte[] data = EXCELDATA_pData;
        byte[] pData = data;

        sheetCount = memFunc.MEM_ReadUint16_S(pData, ref nOffset);
        // Any index at or beyond the header's sheet count fails before any offset is read.
        if (nSheetIndex >= sheetCount)
            return false;

        // The table has one 3-byte entry per sheet, so skipping nSheetIndex * 3 lands on this
        // sheet's start offset.
        memFunc.MEM_Skip_S(pData, ref nOffset, nSheetIndex * 3);
        offset_start = memFunc.MEM_ReadUint24_S(pData, ref nOffset);
        offset_end = memFunc.MEM_ReadUint24_S(pData, ref nOffset);

        nOffset = 0;
        // The skip covers the 2-byte count, the sheetCount + 1 table entries, and then
        // offset_start. With 2 sheets and offset_start 40, for example, the sheet header begins at
        // 2 + 9 + 40 = 51.
        memFunc.MEM_Skip_S(pData, ref nOffset, 2 + 3 * ((int)sheetCount + 1) + (int)offset_start);
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref nOffset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref nOffset);
        ppGameData = new byte[pRecordCount * pRecordSize];
        // The records start right after the 6-byte sheet header, so nOffset already points at
        // them.
        Buffer.BlockCopy(pData, nOffset, ppGameData, 0, pRecordCount * pRecordSize);

        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText
            (strTextFileName,
            out MEMORYTEXT_pData,
            ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is compared against the count read from the text file's first 4
        // bytes.
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }

    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Entry n of the offset table is at 4 + 3n. For index 2, for example, the start offset is
        // at byte 10 and the end offset at byte 13.
        int cnt_start = 4 + nIndex * 3;
        int cnt_end = 4 + (nIndex + 1) * 3;
        int nCount = 0;

        uint offset_start = memFunc.MEM_ReadUint24(pData, cnt_start);
        uint offset_end = memFunc.MEM_ReadUint24(pData, cnt_end);

        // For index 0 the start moves 2 bytes forward, which shortens the slice by one char.
        if (nIndex == 0)
            offset_start += 2;
        nCount = (int)(offset_end - offset_start);

        // The slice length in bytes is halved into a char count, and Buffer.BlockCopy copies the
        // bytes as they lie into the char array.
        char[] buffer = new char[nCount / 2];
        Buffer.BlockCopy(pData, (int)offset_start, buffer, 0, buffer.Length * 2);

        int len = 0;
        for (; len < buffer.Length; len++)
        {
            if (buffer[len] == '\r')
                break;
        }

        // The second copy keeps only the chars before the first carriage return.
        char[] realBuffer = new char[len];
        Buffer.BlockCopy(buffer, 0, realBuffer, 0, realBuffer.Length * 2);
        return new string(realBuffer);
    }

    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nDataSize, nOffset;
        byte[] pData = null;
        ppData = null;

        nOffset = 0;
        nDataSize = 0;

        nDataSize = EXCELDATA_LoadFullFile(pName, out pData);
        if (nDataSize < 0)
            return false;

        // The text buffer is a fresh copy of the file bytes, and MEMORYTEXT_GetText reads offsets
        // from it on each call.
        ppData = new byte[nDataSize];
        Buffer.BlockCopy(pData, 0, ppData, 0, nDataSize);
        nOffset = 0;
        // The record count is the first 4 bytes, narrowed to ushort.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref nOffset);

        return true;
    }

    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int data_block_size, idx;

        // The asset path is "Data/" plus the name. A null or non-TextAsset result makes the bytes
        // access throw.
        UnityEngine.TextAsset pDataBuffer = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
        var stream = new MemoryStream(pDataBuffer.bytes);
        ppData = null;
        data_block_size = (int)stream.Length;

        ppData = new byte[data_block_size];
        idx = 0;
        // The bytes are copied one by one until the stream ends, so idx finishes equal to the
        // returned size.
        while (stream.Position < stream.Length)
        {
            ppData[idx] = (byte)stream.ReadByte();
            idx++;
        }
        stream.Close();
        return data_block_size;
    }
}
