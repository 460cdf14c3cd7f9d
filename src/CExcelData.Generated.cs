/*
 * Loads a binary data file and a UTF-16 string file from Unity assets, and gives typed reads of
 * one sheet of fixed-size records whose text fields are indexes into the string file. Create must
 * run first. It reads the whole data file, checks its trailing MAC and builds a scrambled key,
 * then copies sheet 0 out and stores that sheet's MAC under the key. MEMORYTEXT_Create loads the
 * strings and must run before any text getter. Every MAC comparison is ANDed into one bValid flag
 * that never resets.
 */
using UnityEngine;
using System.IO;

public class CExcelData_TOTAL_RANDOMBOX_DATA
{
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Key for every sheet MAC. Random bytes are mixed in at load, so stored MACs only match
    /// recomputations made in the same run.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid;

    public ushort TOTAL_RANDOMBOX_DATABASE_nRecordCount;
    public ushort TOTAL_RANDOMBOX_DATABASE_nRecordSize;
    private byte[] TOTAL_RANDOMBOX_DATABASE_pData;
    private uint TOTAL_RANDOMBOX_DATABASE_nMAC;

    private static CExcelData_TOTAL_RANDOMBOX_DATA m_Instance = null;

    public CExcelData_TOTAL_RANDOMBOX_DATA()
    {
        EXCELDATA_pData = null;
        bValid = true;
        memFunc = new MemFunction.CMemFunc();
        strTextFileName = "text_TOTAL_RANDOMBOX_DATA";
        strDataFileName = "gamedata_TOTAL_RANDOMBOX_DATA";
    }

    public bool IsValid() { return bValid; }

    /// <summary>
    /// Returns the accumulated flag, not just this comparison, so after one mismatch every later
    /// call returns false.
    /// </summary>
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }
    
    public bool CheckAllData()
    {
        TOTAL_RANDOMBOX_DATABASE_CheckValid();
        return bValid;
    }
    
    public bool TOTAL_RANDOMBOX_DATABASE_CheckValid()
    {
        return CheckDataValid(TOTAL_RANDOMBOX_DATABASE_pData, TOTAL_RANDOMBOX_DATABASE_nRecordCount * TOTAL_RANDOMBOX_DATABASE_nRecordSize, TOTAL_RANDOMBOX_DATABASE_nMAC, byBitmask);
    }
    
    /// <summary>
    /// Record layout: 4 bytes at 0, 2 at 4, 1 at 6, 4 at 7, then 2-byte text indexes at 11, 13 and
    /// 15, so a record spans at least 17 bytes. Example: with size 17, nIndex 2 reads here at 34.
    /// nIndex is not checked against the record count.
    /// </summary>
    public uint TOTAL_RANDOMBOX_DATABASE_GetINDEX_GROUP(int nIndex)
    {
        return memFunc.MEM_ReadUint32(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 0);
    }
    public ushort TOTAL_RANDOMBOX_DATABASE_GetSLOT_RATE(int nIndex)
    {
        return memFunc.MEM_ReadUint16(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 4);
    }
    public byte TOTAL_RANDOMBOX_DATABASE_GetREWARD_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 6);
    }
    public uint TOTAL_RANDOMBOX_DATABASE_GetREWARD_COUNT(int nIndex)
    {
        return memFunc.MEM_ReadUint32(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 7);
    }
    /// <summary>
    /// MEMORYTEXT_GetText returns null when the index is at or past the string count, which is 0
    /// until MEMORYTEXT_Create runs.
    /// </summary>
    public string TOTAL_RANDOMBOX_DATABASE_GetCLASS_KIND1(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 11));
    }
    public string TOTAL_RANDOMBOX_DATABASE_GetCLASS_KIND2(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 13));
    }
    public string TOTAL_RANDOMBOX_DATABASE_GetNOT_NOTE1(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TOTAL_RANDOMBOX_DATABASE_pData, (nIndex * TOTAL_RANDOMBOX_DATABASE_nRecordSize) + 15));
    }
    
    public static CExcelData_TOTAL_RANDOMBOX_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_TOTAL_RANDOMBOX_DATA();
            }
            
            return m_Instance;
        }
    }

    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }

        if (!CreateGameData(0, out TOTAL_RANDOMBOX_DATABASE_pData, ref TOTAL_RANDOMBOX_DATABASE_nRecordCount, ref TOTAL_RANDOMBOX_DATABASE_nRecordSize, ref TOTAL_RANDOMBOX_DATABASE_nMAC))
        {
            return false;
        }

        return true;
    }

    private bool LoadGameData()
    {
        byte[] pData;

        EXCELDATA_LoadFullFile(strDataFileName, out pData);

        // The file ends with an 8-byte trailer, a 4-byte MAC at Length-8 and a 4-byte key at
        // Length-4, read in turn through this one buffer.
        byte[] BIT_MASK = new byte[4];

        for (int n = 0; n < 4; n++)
        {
            BIT_MASK[n] = pData[pData.Length - 8 + n];
        }

        uint nmac = System.BitConverter.ToUInt32(BIT_MASK, 0);

        for (int n = 0; n < 4; n++)
        {
            BIT_MASK[n] = pData[pData.Length - 4 + n];
        }

        // The MAC covers every byte before the trailer. A mismatch only clears bValid: the method
        // still returns true, so callers see it through IsValid.
        CheckDataValid(pData, pData.Length - 8, nmac, BIT_MASK);

        // For n = 3 the mix reads byte 0, which was already changed. The int overload of
        // Random.Range excludes its upper bound, so each mixed-in value is 0 to 254.
        for (int n = 0; n < 4; n++)
        {
            BIT_MASK[n] = (byte)(BIT_MASK[n] ^ BIT_MASK[(n + 1) % 4] ^ UnityEngine.Random.Range(0, 255));
        }

        byBitmask = BIT_MASK;
        EXCELDATA_pData = pData;

        return true;
    }

    /// <summary>
    /// Layout: a 2-byte sheet count, count + 1 three-byte offsets, then the sheet bodies, with
    /// offsets counted from the end of that table. Each body holds a 4-byte record count cut to
    /// ushort, a 2-byte record size, then the records. Example: with 5 sheets, sheet 2's entry is
    /// at 2 + 2 * 3 = 8 and its body starts at 2 + 6 * 3 + nOffset = 20 + nOffset.
    /// </summary>
    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nRecordCount;
        uint nOffset;
        uint nOffset2;
        byte[] pData;
        byte[] pFullData;
        int nPos = 0;

        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null)
        {
            return false;
        }

        pData = EXCELDATA_pData;
        pFullData = pData;

        nRecordCount = memFunc.MEM_ReadUint16_S(pFullData, ref nPos);
        if (nSheetIndex >= nRecordCount)
        {
            return false;
        }

        memFunc.MEM_Skip_S(pFullData, ref nPos, (nSheetIndex * 3));
        nOffset = memFunc.MEM_ReadUint24_S(pFullData, ref nPos);
        nOffset2 = memFunc.MEM_ReadUint24_S(pFullData, ref nPos);
        nOffset2 -= nOffset;

        nPos = 0;
        memFunc.MEM_Skip_S(pFullData, ref nPos, 2 + (((int)nRecordCount + 1) * 3) + (int)nOffset);

        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pFullData, ref nPos);
        pRecordSize = memFunc.MEM_ReadUint16_S(pFullData, ref nPos);

        ppGameData = new byte[pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pFullData, nPos, ppGameData, 0, (pRecordCount * pRecordSize));

        // Needs the byBitmask set by LoadGameData. A sheet with no bytes gets MAC 0.
        pMAC = memFunc.MakeMAC(ppGameData, (pRecordCount * (int)pRecordSize), byBitmask);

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

    /// <summary>
    /// Entries n and n + 1 of the 3-byte table give the absolute start and end of string n, so the
    /// table holds count + 1 entries. Bytes are copied straight into chars. Example: offsets 100
    /// and 110 give 10 bytes, which is 5 chars. An odd length drops its last byte.
    /// </summary>
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int startEntryPos = 4 + (nIndex * 3);      // sBuffer Offset, 4Byte RecordCount = 4
        int endEntryPos = 4 + ((nIndex + 1) * 3);    
        int byteLength = 0;
        int i;

        int offset1 = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
        int offset2 = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);

        // first text -> bom
        if (nIndex == 0)
        {
            offset1 += 2;
        }

        byteLength = offset2 - offset1;

        char[] szText = new char[byteLength / 2];
        System.Buffer.BlockCopy(pData, offset1, szText, 0, szText.Length * 2);

        for (i = 0; i < szText.Length; i++)
        {
            if (szText[i] == '\r') break;
        }

        char[] szDisplayText = new char[i];
        System.Buffer.BlockCopy(szText, 0, szDisplayText, 0, szDisplayText.Length * 2);

        return new string(szDisplayText);
    }

    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int n, nfileLength;
        byte[] pData = null;
        ppData = null;

        n = 0;
        nfileLength = 0;

        // load file
        nfileLength = EXCELDATA_LoadFullFile(pName, out pData);
        if (nfileLength < 0) return false;
        // The record count at the start of the file is read as 4 bytes and cut to ushort.
        ppData = new byte[nfileLength];
        System.Buffer.BlockCopy(pData, 0, ppData, 0, nfileLength);
        n = 0;
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref n);

        return true;
    }

    /// <summary>
    /// If the lookup yields no TextAsset, the as-cast gives null and reading bytes throws.
    /// </summary>
    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int n, nfileLength;
        TextAsset textData;
        Stream stream;
        ppData = null;

        textData = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;

        stream = new MemoryStream(textData.bytes);
        
        nfileLength = (int)(stream.Length);
        ppData = new byte[nfileLength];

        n = 0;
        while (stream.Position < stream.Length)
        {
            ppData[n] = (byte)stream.ReadByte();
            n++;
        }

        stream.Close();

        return nfileLength;
    }
}
