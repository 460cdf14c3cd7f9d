/*
 * Loads a binary table of action-guide records, each made of six uint32 fields, and returns one
 * field per call. Create first reads the whole data file and checks it against its 8-byte trailer,
 * then builds a per-run key. It then copies sheet 0 into a record buffer and stores a MakeMAC
 * value for that buffer. CheckAllData recomputes that value with the same key, and every check
 * ANDs into bValid. Text lookups need a separate call to MEMORYTEXT_Create.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_SUMMON_ACTIONGUIDE_DATA
{
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;

    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Key built by LoadGameData that CreateGameData and ACTIONGUIDE_DATABASE_CheckValid both give
    /// to MakeMAC; the stored value matches only while this array is unchanged.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid;

    public ushort ACTIONGUIDE_DATABASE_nRecordCount;
    public ushort ACTIONGUIDE_DATABASE_nRecordSize;
    private byte[] ACTIONGUIDE_DATABASE_pData;
    private uint ACTIONGUIDE_DATABASE_nMAC;

    private static CExcelData_SUMMON_ACTIONGUIDE_DATA m_Instance = null;

    public CExcelData_SUMMON_ACTIONGUIDE_DATA()
    {
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();
        bValid = true;

        strTextFileName = "text_SUMMON_ACTIONGUIDE_DATA";
        strDataFileName = "gamedata_SUMMON_ACTIONGUIDE_DATA";
    }

    public bool IsValid() { return bValid; }
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // With &=, a single mismatch clears bValid for good, and the value returned covers every
        // earlier check too.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }
    public bool CheckAllData()
    {
        ACTIONGUIDE_DATABASE_CheckValid();
        return bValid;
    }
    public bool ACTIONGUIDE_DATABASE_CheckValid() { return CheckDataValid(ACTIONGUIDE_DATABASE_pData, ACTIONGUIDE_DATABASE_nRecordCount * ACTIONGUIDE_DATABASE_nRecordSize, ACTIONGUIDE_DATABASE_nMAC, byBitmask); }
    /// <summary>
    /// Fields are 4 bytes apart at offsets 0 to 20. For example, with nRecordSize 24, record 2
    /// starts at byte 48 and its ACTION_TYPE is at 52.
    /// </summary>
    public uint ACTIONGUIDE_DATABASE_GetINDEX(int nIndex) { return memFunc.MEM_ReadUint32(ACTIONGUIDE_DATABASE_pData, nIndex * ACTIONGUIDE_DATABASE_nRecordSize + 0); }
    public uint ACTIONGUIDE_DATABASE_GetACTION_TYPE(int nIndex) { return memFunc.MEM_ReadUint32(ACTIONGUIDE_DATABASE_pData, nIndex * ACTIONGUIDE_DATABASE_nRecordSize + 4); }
    public uint ACTIONGUIDE_DATABASE_GetTARGET_STATE(int nIndex) { return memFunc.MEM_ReadUint32(ACTIONGUIDE_DATABASE_pData, nIndex * ACTIONGUIDE_DATABASE_nRecordSize + 8); }
    public uint ACTIONGUIDE_DATABASE_GetCONDITION_TYPE(int nIndex) { return memFunc.MEM_ReadUint32(ACTIONGUIDE_DATABASE_pData, nIndex * ACTIONGUIDE_DATABASE_nRecordSize + 12); }
    public uint ACTIONGUIDE_DATABASE_GetCONDITION_VALUE(int nIndex) { return memFunc.MEM_ReadUint32(ACTIONGUIDE_DATABASE_pData, nIndex * ACTIONGUIDE_DATABASE_nRecordSize + 16); }
    public uint ACTIONGUIDE_DATABASE_GetCONDITION_STANDARDS(int nIndex) { return memFunc.MEM_ReadUint32(ACTIONGUIDE_DATABASE_pData, nIndex * ACTIONGUIDE_DATABASE_nRecordSize + 20); }

    public static CExcelData_SUMMON_ACTIONGUIDE_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_SUMMON_ACTIONGUIDE_DATA();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// LoadGameData must run first because CreateGameData reads EXCELDATA_pData and byBitmask.
    /// Create returns false only when sheet 0 is missing, not when the integrity check fails.
    /// </summary>
    public bool Create()
    {
        //Data Load
        if (false == LoadGameData()) { return false; }


        if (false == CreateGameData(0, out ACTIONGUIDE_DATABASE_pData, ref ACTIONGUIDE_DATABASE_nRecordCount, ref ACTIONGUIDE_DATABASE_nRecordSize, ref ACTIONGUIDE_DATABASE_nMAC)) { return false; }

        return true;
    }

    private bool LoadGameData()
    {

        byte[] data;
        EXCELDATA_LoadFullFile(strDataFileName, out data);

        //Check Integrity
        byte[] key = new byte[4];
        // The last 8 bytes are a 4-byte check value followed by a 4-byte key, and the check covers
        // all bytes before them.
        for (int i = 0; i < 4; i++) { key[i] = data[data.Length - 8 + i]; }
        uint nMAC = BitConverter.ToUInt32(key, 0);

        for (int i = 0; i < 4; i++) { key[i] = data[data.Length - 4 + i]; }

        CheckDataValid(data, data.Length - 8, nMAC, key);

        //Make MAC Key
        for (int i = 0; i < 4; i++) { key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255)); }
        byBitmask = key;

        //Get Data
        EXCELDATA_pData = data;
        return true;
    }

    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nSheet;
        uint nDataOffset;
        uint nDataSize;

        int pOffset = 0;

        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null) { return false; }

        //Header
        byte[] data = EXCELDATA_pData;
        byte[] pData = data;

        //Sheet 읽기
        nSheet = memFunc.MEM_ReadUint16_S(pData, ref pOffset);
        // The sheet index must be below the count in the first two bytes.
        if (nSheetIndex >= nSheet) { return false; }

        memFunc.MEM_Skip_S(pData, ref pOffset, nSheetIndex * 3);
        nDataOffset = memFunc.MEM_ReadUint24_S(pData, ref pOffset);
        nDataSize = memFunc.MEM_ReadUint24_S(pData, ref pOffset) - nDataOffset;

        //Data Offset
        pOffset = 0;
        // The record table of sheet i starts after the 2-byte count and the nSheet + 1 offsets.
        // For example, with 1 sheet and offset 0, it begins at byte 8.
        memFunc.MEM_Skip_S(pData, ref pOffset, 2 + 3 * ((int)nSheet + 1) + (int)nDataOffset);

        //Data Read
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref pOffset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref pOffset);

        //Data Table
        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(pData, pOffset, ppGameData, 0, pRecordCount * pRecordSize);

        //Calculate MAC
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        if (nIndex < MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);

        }
        return null;
    }

    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Offsets are 24-bit values starting at byte 4. Text i ends where text i + 1 begins, and
        // entry 0 skips two leading bytes.
        int nIndexTable = 4 + nIndex * 3;
        int nIndexTable_End = 4 + (nIndex + 1) * 3;

        int nLenght = 0;

        int i;

        int nIndexOffset = (int)memFunc.MEM_ReadUint24(pData, nIndexTable);
        int nIndexOffset_End = (int)memFunc.MEM_ReadUint24(pData, nIndexTable_End);


        if (nIndex == 0)
            nIndexOffset += 2;
        nLenght = (nIndexOffset_End - nIndexOffset);
        char[] buffer = new char[nLenght / 2];
        // The bytes are read as UTF-16 into a char array of nLenght / 2 chars, then cut at the
        // first '\r'.
        Buffer.BlockCopy(pData, nIndexOffset, buffer, 0, buffer.Length * 2);

        for (i = 0; i < buffer.Length; i++)
        {
            if (buffer[i] == '\r')
                break;
        }

        // i is the index of the first '\r', or the full length if there is none.
        char[] buffer2 = new char[i];

        Buffer.BlockCopy(buffer, 0, buffer2, 0, buffer2.Length * 2);

        return new string(buffer2);
    }

    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nTotalLen;
        int pOffset;

        byte[] data = null;
        ppData = null;

        pOffset = 0;
        nTotalLen = 0;

        nTotalLen = EXCELDATA_LoadFullFile(pName, out data);

        if (nTotalLen < 0) { return false; }
        ppData = new byte[nTotalLen];
        Buffer.BlockCopy(data, 0, ppData, 0, nTotalLen);

        pOffset = 0;
        // The first four bytes give the text count, cut to 16 bits; MEMORYTEXT_GetText returns
        // null for any index not below it.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref pOffset);

        return true;
    }

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        // Copies the named asset's bytes one at a time and returns their count.
        UnityEngine.TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
        System.IO.Stream mStream = new System.IO.MemoryStream(textAsset.bytes);

        int nTotalLen;
        int i;

        ppData = null;

        nTotalLen = (int)mStream.Length;
        ppData = new byte[nTotalLen];
        i = 0;
        while (mStream.Position != mStream.Length)
        {
            ppData[i] = (byte)(mStream.ReadByte());
            i++;
        }

        mStream.Close();
        return nTotalLen;
    }
}
