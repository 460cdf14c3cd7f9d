/*
 * Reads five sheets of fixed-size records, numbered 0 to 4, out of one binary data file found
 * through Resources, plus a separate UTF-16 string file. LoadGameData checks the file's trailing
 * MAC and builds a key mixed with random bytes. CreateGameData then copies each sheet into its own
 * array and records a MAC of it under that key, so each CheckValid method can later recompute and
 * compare. Text fields in records are 2-byte indexes resolved by MEMORYTEXT_GetText against
 * strings loaded by MEMORYTEXT_Create. All checks share one bValid flag that only ever goes from
 * true to false.
 */
using UnityEngine;
using System.IO;

public class CExcelData_Text_UI
{
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Holds the trailer key after random mixing, so it changes on every load and every sheet MAC
    /// depends on it.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid;

    public ushort SYSTEMMSGBASE_nRecordCount;
    public ushort SYSTEMMSGBASE_nRecordSize;
    private byte[] SYSTEMMSGBASE_pData;
    private uint SYSTEMMSGBASE_nMAC;
    public ushort INTERFACEMSGBASE_nRecordCount;
    public ushort INTERFACEMSGBASE_nRecordSize;
    private byte[] INTERFACEMSGBASE_pData;
    private uint INTERFACEMSGBASE_nMAC;
    public ushort FILTER_NAMEBASE_nRecordCount;
    public ushort FILTER_NAMEBASE_nRecordSize;
    private byte[] FILTER_NAMEBASE_pData;
    private uint FILTER_NAMEBASE_nMAC;
    public ushort FILTER_CHATBASE_nRecordCount;
    public ushort FILTER_CHATBASE_nRecordSize;
    private byte[] FILTER_CHATBASE_pData;
    private uint FILTER_CHATBASE_nMAC;
    public ushort IMAGE_INFOBASE_nRecordCount;
    public ushort IMAGE_INFOBASE_nRecordSize;
    private byte[] IMAGE_INFOBASE_pData;
    private uint IMAGE_INFOBASE_nMAC;

    private static CExcelData_Text_UI m_Instance = null;

    public CExcelData_Text_UI()
    {
        EXCELDATA_pData = null;
        bValid = true;
        memFunc = new MemFunction.CMemFunc();
        strTextFileName = "text_Text_UI";
        strDataFileName = "gamedata_Text_UI";
    }

    public bool IsValid() { return bValid; }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }
    
    /// <summary>
    /// Each of the five checks runs even after an earlier one fails. The result also carries the
    /// whole-file check made in LoadGameData.
    /// </summary>
    public bool CheckAllData()
    {
        SYSTEMMSGBASE_CheckValid();
        INTERFACEMSGBASE_CheckValid();
        FILTER_NAMEBASE_CheckValid();
        FILTER_CHATBASE_CheckValid();
        IMAGE_INFOBASE_CheckValid();
        return bValid;
    }
    
    /// <summary>
    /// Before Create, the array is null and the count, size and MAC are zero. MakeMAC then returns
    /// 0 without reading, so this check passes.
    /// </summary>
    public bool SYSTEMMSGBASE_CheckValid()
    {
        return CheckDataValid(SYSTEMMSGBASE_pData, SYSTEMMSGBASE_nRecordCount * SYSTEMMSGBASE_nRecordSize, SYSTEMMSGBASE_nMAC, byBitmask);
    }
    
    /// <summary>
    /// SYSTEMMSGBASE record: 4-byte int at 0, 4-byte int at 4, 2-byte text index at 8, at least 10
    /// bytes. Example: with size 10, nIndex 3 reads the type at 34 and the text index at 38.
    /// </summary>
    public int SYSTEMMSGBASE_GetIndex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(SYSTEMMSGBASE_pData, (nIndex * SYSTEMMSGBASE_nRecordSize) + 0);
    }
    public int SYSTEMMSGBASE_GetMsgType(int nIndex)
    {
        return memFunc.MEM_ReadInt32(SYSTEMMSGBASE_pData, (nIndex * SYSTEMMSGBASE_nRecordSize) + 4);
    }
    public string SYSTEMMSGBASE_GetMessage(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SYSTEMMSGBASE_pData, (nIndex * SYSTEMMSGBASE_nRecordSize) + 8));
    }
    
    public bool INTERFACEMSGBASE_CheckValid()
    {
        return CheckDataValid(INTERFACEMSGBASE_pData, INTERFACEMSGBASE_nRecordCount * INTERFACEMSGBASE_nRecordSize, INTERFACEMSGBASE_nMAC, byBitmask);
    }
    
    /// <summary>
    /// INTERFACEMSGBASE, FILTER_NAMEBASE and FILTER_CHATBASE records share one shape: a 4-byte int
    /// at 0 and a 2-byte text index at 4.
    /// </summary>
    public int INTERFACEMSGBASE_GetIndex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(INTERFACEMSGBASE_pData, (nIndex * INTERFACEMSGBASE_nRecordSize) + 0);
    }
    public string INTERFACEMSGBASE_GetMessage(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(INTERFACEMSGBASE_pData, (nIndex * INTERFACEMSGBASE_nRecordSize) + 4));
    }
    
    public bool FILTER_NAMEBASE_CheckValid()
    {
        return CheckDataValid(FILTER_NAMEBASE_pData, FILTER_NAMEBASE_nRecordCount * FILTER_NAMEBASE_nRecordSize, FILTER_NAMEBASE_nMAC, byBitmask);
    }
    
    public int FILTER_NAMEBASE_GetIndex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(FILTER_NAMEBASE_pData, (nIndex * FILTER_NAMEBASE_nRecordSize) + 0);
    }
    public string FILTER_NAMEBASE_GetFilter_Name(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(FILTER_NAMEBASE_pData, (nIndex * FILTER_NAMEBASE_nRecordSize) + 4));
    }
    
    public bool FILTER_CHATBASE_CheckValid()
    {
        return CheckDataValid(FILTER_CHATBASE_pData, FILTER_CHATBASE_nRecordCount * FILTER_CHATBASE_nRecordSize, FILTER_CHATBASE_nMAC, byBitmask);
    }
    
    public int FILTER_CHATBASE_GetIndex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(FILTER_CHATBASE_pData, (nIndex * FILTER_CHATBASE_nRecordSize) + 0);
    }
    public string FILTER_CHATBASE_GetFilter_Chat(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(FILTER_CHATBASE_pData, (nIndex * FILTER_CHATBASE_nRecordSize) + 4));
    }
    
    public bool IMAGE_INFOBASE_CheckValid()
    {
        return CheckDataValid(IMAGE_INFOBASE_pData, IMAGE_INFOBASE_nRecordCount * IMAGE_INFOBASE_nRecordSize, IMAGE_INFOBASE_nMAC, byBitmask);
    }
    
    /// <summary>
    /// IMAGE_INFOBASE record: a 4-byte int at 0, then three 2-byte text indexes at 4, 6 and 8, at
    /// least 10 bytes.
    /// </summary>
    public int IMAGE_INFOBASE_GetIndex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(IMAGE_INFOBASE_pData, (nIndex * IMAGE_INFOBASE_nRecordSize) + 0);
    }
    public string IMAGE_INFOBASE_GetDev_Note(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(IMAGE_INFOBASE_pData, (nIndex * IMAGE_INFOBASE_nRecordSize) + 4));
    }
    public string IMAGE_INFOBASE_GetAtlas_Name(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(IMAGE_INFOBASE_pData, (nIndex * IMAGE_INFOBASE_nRecordSize) + 6));
    }
    public string IMAGE_INFOBASE_GetSprite_Name(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(IMAGE_INFOBASE_pData, (nIndex * IMAGE_INFOBASE_nRecordSize) + 8));
    }
    
    public static CExcelData_Text_UI instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_Text_UI();
            }
            
            return m_Instance;
        }
    }

    /// <summary>
    /// LoadGameData must come first because it sets EXCELDATA_pData and byBitmask. Sheets are
    /// copied in index order and the method stops at the first failure. Example: if sheet 2 is out
    /// of range, sheets 0 and 1 are filled, sheets 2 to 4 stay null and Create returns false.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }

        if (!CreateGameData(0, out SYSTEMMSGBASE_pData, ref SYSTEMMSGBASE_nRecordCount, ref SYSTEMMSGBASE_nRecordSize, ref SYSTEMMSGBASE_nMAC))
        {
            return false;
        }

        if (!CreateGameData(1, out INTERFACEMSGBASE_pData, ref INTERFACEMSGBASE_nRecordCount, ref INTERFACEMSGBASE_nRecordSize, ref INTERFACEMSGBASE_nMAC))
        {
            return false;
        }

        if (!CreateGameData(2, out FILTER_NAMEBASE_pData, ref FILTER_NAMEBASE_nRecordCount, ref FILTER_NAMEBASE_nRecordSize, ref FILTER_NAMEBASE_nMAC))
        {
            return false;
        }

        if (!CreateGameData(3, out FILTER_CHATBASE_pData, ref FILTER_CHATBASE_nRecordCount, ref FILTER_CHATBASE_nRecordSize, ref FILTER_CHATBASE_nMAC))
        {
            return false;
        }

        if (!CreateGameData(4, out IMAGE_INFOBASE_pData, ref IMAGE_INFOBASE_nRecordCount, ref IMAGE_INFOBASE_nRecordSize, ref IMAGE_INFOBASE_nMAC))
        {
            return false;
        }
        return true;
    }

    private bool LoadGameData()
    {
        byte[] pData;

        // The returned length is not used. The trailer is found from pData.Length: a 4-byte MAC at
        // Length-8, then a 4-byte key at Length-4.
        EXCELDATA_LoadFullFile(strDataFileName, out pData);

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

        // Covers every byte before the trailer. Only bValid records a mismatch, since the method
        // still returns true.
        CheckDataValid(pData, pData.Length - 8, nmac, BIT_MASK);

        for (int n = 0; n < 4; n++)
        {
            // Mixes each key byte with its neighbour and a random value from 0 to 254. Byte 3 uses
            // byte 0 after byte 0 has already changed.
            BIT_MASK[n] = (byte)(BIT_MASK[n] ^ BIT_MASK[(n + 1) % 4] ^ UnityEngine.Random.Range(0, 255));
        }

        byBitmask = BIT_MASK;
        EXCELDATA_pData = pData;

        return true;
    }

    /// <summary>
    /// Layout: a 2-byte sheet count, count + 1 three-byte offsets, then the bodies, with offsets
    /// counted from the end of the table. Example: with 5 sheets, sheet 4's entry sits at 2 + 12 =
    /// 14 and its body at 20 + nOffset. A body holds a 4-byte record count cut to ushort, a 2-byte
    /// record size and the record bytes.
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
        // An index at or past the header count fails with ppGameData null and the ref outputs
        // unchanged.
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

        // Computed with the same byBitmask and length that the CheckValid methods pass later, so
        // the two match unless the array changes.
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
    /// String n spans from entry n to entry n + 1 of the 3-byte offset table. These are absolute
    /// positions, so the table needs count + 1 entries. Bytes become chars by raw copy, so the text
    /// is UTF-16 in the platform's byte order. Example: offsets 200 and 212 give 12 bytes, which is
    /// 6 chars.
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

        // Text stops at the first carriage return. A string with none is kept whole.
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
        ppData = new byte[nfileLength];
        System.Buffer.BlockCopy(pData, 0, ppData, 0, nfileLength);
        n = 0;
        // The count is read from the first 4 bytes and cut to ushort. Text getters compare against
        // it.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref n);

        return true;
    }

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int n, nfileLength;
        // Resources.Load returns null for a missing path, so textData.bytes then throws.
        TextAsset textData = Resources.Load("Data/" + pName) as TextAsset;
        Stream stream = new MemoryStream(textData.bytes);
        ppData = null;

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
