/*
 * Loads a binary table of stance records and returns typed fields for any record. Create reads the
 * whole data file and checks it against the value in its last eight bytes. It then builds a
 * per-run key, copies sheet 0 into a record buffer and stores a MakeMAC value for that buffer so
 * CheckAllData can recompute and compare later. Most string getters hold only a 16-bit index into
 * a separate text file, which MEMORYTEXT_Create loads on its own. Each check ANDs its result into
 * bValid, so once bValid turns false it stays false.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_STANCE_DATA
{
    /// <summary>
    /// Holds the whole data file after LoadGameData, trailer included; CreateGameData cuts its
    /// sheet out of this buffer.
    /// </summary>
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;

    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Key given to MakeMAC for the record buffer. It must be set by LoadGameData before
    /// CreateGameData runs, and the same array must be used again when CheckValid recomputes.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid = true;

    public ushort STANCE_DATABASE_nRecordCount;
    public ushort STANCE_DATABASE_nRecordSize;
    private byte[] STANCE_DATABASE_pData;
    private uint STANCE_DATABASE_nMAC;

    private static CExcelData_STANCE_DATA m_Instance = null;

    public CExcelData_STANCE_DATA()
    {
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_STANCE_DATA";
        strDataFileName = "gamedata_STANCE_DATA";
    }

    public bool IsValid() { return bValid; }
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Because of &=, the value returned is the running result of every check so far, not just
        // this one.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }
    public bool CheckAllData()
    {
        STANCE_DATABASE_CheckValid();
        return bValid;
    }
    /// <summary>
    /// The length is count times size; both ushorts are promoted to int, so the product does not
    /// wrap at 16 bits.
    /// </summary>
    public bool STANCE_DATABASE_CheckValid() { return CheckDataValid(STANCE_DATABASE_pData, STANCE_DATABASE_nRecordCount * STANCE_DATABASE_nRecordSize, STANCE_DATABASE_nMAC, byBitmask); }
    /// <summary>
    /// A field sits at nIndex * nRecordSize plus a fixed offset. For example, with nRecordSize 44,
    /// record 3 starts at byte 132 and its STANCE_TYPE byte is at 133.
    /// </summary>
    public byte STANCE_DATABASE_GetSTANCE_ID(int nIndex) { return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 0); }
    public byte STANCE_DATABASE_GetSTANCE_TYPE(int nIndex) { return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 1); }
    /// <summary>
    /// The record stores a 16-bit text index. MEMORYTEXT_GetText returns null if that index is not
    /// below the loaded text count, which includes the case where no text file is loaded.
    /// </summary>
    public string STANCE_DATABASE_GetSTANCE_NAME(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 2)); }
    public string STANCE_DATABASE_GetSTANCE_HISTORY(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 4)); }
    public string STANCE_DATABASE_GetSTANCE_AFFECT(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 6)); }
    public ushort STANCE_DATABASE_GetSTANCE_OPEN_LV(int nIndex) { return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 8); }
    public ushort STANCE_DATABASE_GetSTANCE_SKILL(int nIndex) { return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 10); }
    /// <summary>
    /// The float takes bytes 12 to 15, so the next field starts at 16.
    /// </summary>
    public float STANCE_DATABASE_GetSTANCE_COOL_TIME(int nIndex) { return memFunc.MEM_ReadFloat32(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 12); }
    public ushort STANCE_DATABASE_GetDASH_ATTACK_ID(int nIndex) { return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 16); }
    public string STANCE_DATABASE_GetNORMAL_ATTACK_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 18)); }
    public string STANCE_DATABASE_GetACTIVE_SKILL_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 20)); }
    public string STANCE_DATABASE_GetACTIVE_SKILL_OPEN_LV(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 22)); }
    public string STANCE_DATABASE_GetSTANCE_PASSIVE_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 24)); }
    public string STANCE_DATABASE_GetSPECIAL_ATTACK_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 26)); }
    public string STANCE_DATABASE_GetSPECIAL_Skill_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 28)); }
    public ushort STANCE_DATABASE_GetSTANCE_IDLE(int nIndex) { return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 30); }
    public ushort STANCE_DATABASE_GetSTANCE_EFFECT(int nIndex) { return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 32); }
    public ushort STANCE_DATABASE_GetSTANCE_SOUND_ID(int nIndex) { return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 34); }
    public string STANCE_DATABASE_GetCOMBO_EFFECT(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 36)); }
    /// <summary>
    /// The float takes bytes 38 to 41, followed by two single-byte fields at 42 and 43.
    /// </summary>
    public float STANCE_DATABASE_GetCOMBO_EFFECT_VALUE(int nIndex) { return memFunc.MEM_ReadFloat32(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 38); }
    public byte STANCE_DATABASE_GetCOMBO_EFFECT_MAX(int nIndex) { return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 42); }
    public byte STANCE_DATABASE_GetCOMBO_DURATION(int nIndex) { return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 43); }

    public static CExcelData_STANCE_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_STANCE_DATA();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// LoadGameData must come first because it sets EXCELDATA_pData and byBitmask. A failed
    /// integrity check does not make Create return false; only IsValid shows it.
    /// </summary>
    public bool Create()
    {
        //Data Load
        if (false == LoadGameData()) { return false; }


        if (false == CreateGameData(0, out STANCE_DATABASE_pData, ref STANCE_DATABASE_nRecordCount, ref STANCE_DATABASE_nRecordSize, ref STANCE_DATABASE_nMAC)) { return false; }

        return true;
    }

    private bool LoadGameData()
    {

        byte[] data;
        EXCELDATA_LoadFullFile(strDataFileName, out data);

        //Check Integrity
        byte[] key = new byte[4];
        // The file ends with an 8-byte trailer: a 4-byte check value, then a 4-byte key. The check
        // covers every byte before that trailer.
        for (int i = 0; i < 4; i++) { key[i] = data[data.Length - 8 + i]; }
        uint nMAC = BitConverter.ToUInt32(key, 0);

        for (int i = 0; i < 4; i++) { key[i] = data[data.Length - 4 + i]; }

        // The return value is not used here; a mismatch only clears bValid.
        CheckDataValid(data, data.Length - 8, nMAC, key);

        //Make MAC Key
        for (int i = 0; i < 4; i++) { key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255)); }
        byBitmask = key;

        //Get Data
        EXCELDATA_pData = data;
        return true;
    }

    /// <summary>
    /// The file starts with a ushort sheet count and then nSheet + 1 24-bit offsets. Sheet i starts
    /// at 2 + 3 * (nSheet + 1) + offset[i]. For example, with 2 sheets, sheet 0 at offset 0 begins
    /// at byte 11. A sheet begins with a uint32 record count and a ushort record size, followed by
    /// the records.
    /// </summary>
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
        if (nSheetIndex >= nSheet) { return false; }

        memFunc.MEM_Skip_S(pData, ref pOffset, nSheetIndex * 3);
        nDataOffset = memFunc.MEM_ReadUint24_S(pData, ref pOffset);
        nDataSize = memFunc.MEM_ReadUint24_S(pData, ref pOffset) - nDataOffset;

        //Data Offset
        pOffset = 0;
        // The offset is reset because reading the header moved it. The table region is counted
        // from the start of the file.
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
        // This does not depend on Create and must run before any text getter returns a string.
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
        // The text file holds a uint32 count at byte 0, then 24-bit offsets from byte 4. Text i
        // runs from offset[i] to offset[i + 1], so entry i + 1 must exist in the table.
        int nIndexTable = 4 + nIndex * 3;
        int nIndexTable_End = 4 + (nIndex + 1) * 3;

        int nLenght = 0;

        int i;

        int nIndexOffset = (int)memFunc.MEM_ReadUint24(pData, nIndexTable);
        int nIndexOffset_End = (int)memFunc.MEM_ReadUint24(pData, nIndexTable_End);


        // For the first entry only, two leading bytes are skipped.
        if (nIndex == 0)
            nIndexOffset += 2;
        nLenght = (nIndexOffset_End - nIndexOffset);
        // An odd byte count drops the last byte. For example, offsets 100 and 110 give 10 bytes,
        // which is 5 chars.
        char[] buffer = new char[nLenght / 2];
        // Raw bytes are placed into a char array, so each pair of bytes becomes one UTF-16 char.
        // The array has nLenght / 2 chars.
        Buffer.BlockCopy(pData, nIndexOffset, buffer, 0, buffer.Length * 2);

        // The text ends at the first '\r'. If there is none, the whole buffer becomes the string.
        for (i = 0; i < buffer.Length; i++)
        {
            if (buffer[i] == '\r')
                break;
        }

        // i is the position of the first '\r', or the buffer length if none was found.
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
        // The record count comes from the first four bytes and is cut to 16 bits.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref pOffset);

        return true;
    }

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        // Reads the TextAsset named "Data/" + pName from the asset bundle and copies its bytes one
        // at a time into a new array. It returns the byte count.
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
