/*
 * Loads a table of timed trigger rows from two binary assets and reads typed fields from each row.
 * Create reads the gamedata asset, checks the MAC in its last 8 bytes and keeps the derived mask
 * in byBitmask. It then copies sheet 0's fixed-size records into TIME_TRIGER_DATABASE_pData and
 * stores a MAC over them. The getters compute a byte offset from the row index and read a uint32,
 * float, byte or 16-bit text index. MEMORYTEXT_GetText resolves the text index in the string table
 * loaded by MEMORYTEXT_Create, and returns null until that method has run.
 */
using UnityEngine;

public class CExcelData_TIME_TRIGER_DATA
{
    byte[] EXCELDATA_pData;
    
    byte[] MEMORYTEXT_pData;
    ushort MEMORYTEXT_nRecordCount;
    
    string strTextFileName;
    string strDataFileName;
    
    MemFunction.CMemFunc memFunc;
    
    byte[] byBitmask;
    /// <summary>
    /// Only ever ANDed with MAC comparisons, so one mismatch during load or in a later check keeps
    /// IsValid false from then on.
    /// </summary>
    bool bValid;
    
    public ushort TIME_TRIGER_DATABASE_nRecordCount;
    public ushort TIME_TRIGER_DATABASE_nRecordSize;
    byte[] TIME_TRIGER_DATABASE_pData;
    uint TIME_TRIGER_DATABASE_nMAC;
    
    public CExcelData_TIME_TRIGER_DATA()
    {
        EXCELDATA_pData = null;
        bValid = true;
        
        memFunc = new MemFunction.CMemFunc();
        
        strTextFileName = "text_TIME_TRIGER_DATA";
        strDataFileName = "gamedata_TIME_TRIGER_DATA";
    }
    
    
    
    
    public bool IsValid()
    {
        return bValid;
    }
    
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }
    
    public bool CheckAllData()
    {
        // Compares a fresh MakeMAC over the row bytes and byBitmask with the value stored at
        // Create. A change to the rows or the mask after loading turns the result false, and
        // bValid keeps it false.
        TIME_TRIGER_DATABASE_CheckValid();
        return bValid;
    }
    
    
    
    
    public bool TIME_TRIGER_DATABASE_CheckValid()
    {
        // Covers rows times row size; for example 20 rows of 35 bytes check 700 bytes.
        return CheckDataValid(TIME_TRIGER_DATABASE_pData, TIME_TRIGER_DATABASE_nRecordCount * TIME_TRIGER_DATABASE_nRecordSize, TIME_TRIGER_DATABASE_nMAC, byBitmask);
    }
    public uint TIME_TRIGER_DATABASE_GetINDEX(int nIndex)
    {
        // Row layout: four uint32 at offsets 0, 4, 8 and 12, two floats at 16 and 20, one byte at
        // 24, then five 16-bit text indexes at 25 to 33. A row therefore spans at least 35 bytes.
        return memFunc.MEM_ReadUint32(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize +  0);
    }
    public uint TIME_TRIGER_DATABASE_GetGROUP_INDEX(int nIndex)
    {
        return memFunc.MEM_ReadUint32(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize +  4);
    }
    public uint TIME_TRIGER_DATABASE_GetTRIGER_CONDITION(int nIndex)
    {
        return memFunc.MEM_ReadUint32(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize +  8);
    }
    public uint TIME_TRIGER_DATABASE_GetCONDITION_VALUE(int nIndex)
    {
        // With a row size of 35, row 2's condition value is read at 2 × 35 + 12 = 82.
        return memFunc.MEM_ReadUint32(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 12);
    }
    public float TIME_TRIGER_DATABASE_GetEVETN_TIME(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 16);
    }
    public float TIME_TRIGER_DATABASE_GetSKIP_TIME(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 20);
    }
    public byte TIME_TRIGER_DATABASE_GetACTION_INDEX(int nIndex)
    {
        return memFunc.MEM_ReadUint8(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 24);
    }
    public string TIME_TRIGER_DATABASE_GetACTION_TYPE(int nIndex)
    {
        // The two bytes hold an index into the text table, not the text itself; an index at or
        // past that table's count yields null.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 25));
    }
    public string TIME_TRIGER_DATABASE_GetACTION_INFO(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 27));
    }
    public string TIME_TRIGER_DATABASE_GetTARGET_TYPE(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 29));
    }
    public string TIME_TRIGER_DATABASE_GetTARGET_INFO(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 31));
    }
    public string TIME_TRIGER_DATABASE_GetWARNING_ID(int nIndex)
    {
        // The last field, at offset 33, ends at byte 35 of the row.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TIME_TRIGER_DATABASE_pData, nIndex * TIME_TRIGER_DATABASE_nRecordSize + 33));
    }

    
    private static CExcelData_TIME_TRIGER_DATA m_Instance = null;
    public static CExcelData_TIME_TRIGER_DATA instance
    {
        get
        {
            if(m_Instance == null)
            {
                // Created on first access and reused afterwards; the data stays empty until Create
                // is called.
                m_Instance = new CExcelData_TIME_TRIGER_DATA();
            }

            return m_Instance;
        }
    }
    
    public bool Create()
    {
        // Must come before CreateGameData, which needs the file buffer and the mask that
        // LoadGameData stores and returns false if the buffer is null.
        if(!LoadGameData())
            return false;
        
        if(!CreateGameData(0, out TIME_TRIGER_DATABASE_pData, ref TIME_TRIGER_DATABASE_nRecordCount, ref TIME_TRIGER_DATABASE_nRecordSize, ref TIME_TRIGER_DATABASE_nMAC))
            return false;
        return true;
    }
    
    bool LoadGameData()
    {
        // Load File
        byte[] pTempBuf;
        EXCELDATA_LoadFullFile(strDataFileName, out pTempBuf);
        
        // Make bitmask
        byte[] pTempBitmask = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            // The last 8 bytes of the asset are a 4-byte MAC, read in the machine's byte order,
            // and a 4-byte key; the MAC covers all bytes before them.
            pTempBitmask[i] = pTempBuf[pTempBuf.Length - 8 + i];
        }
        
        uint nMAC = System.BitConverter.ToUInt32(pTempBitmask, 0);
        for (int i = 0; i < 4; i++)
        {
            pTempBitmask[i] = pTempBuf[pTempBuf.Length - 4 + i];
        }
        
        // Check MAC
        CheckDataValid(pTempBuf, pTempBuf.Length - 8, nMAC, pTempBitmask);
        
        // Decode mask
        for (int i = 0; i < 4; i++)
        {
            // Updated in place: each byte is XORed with its right neighbour (the last wraps to the
            // first, which is already changed) and a Random.Range value. The result is the key for
            // the sheet MAC.
            pTempBitmask[i] = (byte)(pTempBitmask[i] ^ pTempBitmask[(i+1)%4] ^ Random.Range(0, 255));
        }
        
        byBitmask = pTempBitmask;
        EXCELDATA_pData = pTempBuf;
            
        // Always true; a failed MAC check is recorded only in bValid.
        return true;
    }
    
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        byte[] p = null;

        uint count;
        uint pbase;
        uint plen;

        int i=0;

        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;

        p = EXCELDATA_pData;

        // The file starts with a 16-bit sheet count and count + 1 three-byte offsets, read through
        // cursor i.
        count = memFunc.MEM_ReadUint16_S(p,ref i);
        if (nSheetIndex >= count)
            return false;

        // Each offset entry is 3 bytes, so sheet n's start offset follows the count after 3 × n
        // bytes, and its end is the next entry.
        memFunc.MEM_Skip_S(p, ref i, nSheetIndex * 3);
        pbase = memFunc.MEM_ReadUint24_S(p, ref i);
        plen = memFunc.MEM_ReadUint24_S(p, ref i) - pbase;

        i = 0;
        // Data offsets are relative to the end of the header, which is 2 + 3 × (count + 1) bytes
        // long; with 1 sheet at offset 0, the sheet begins at byte 8.
        memFunc.MEM_Skip_S(p, ref i, 2 + 3 * ((int)count + 1) + (int)pbase);
        // Each sheet starts with a uint32 row count, cut here to 16 bits, then a uint16 row size;
        // the rows follow immediately.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(p, ref i);
        pRecordSize = memFunc.MEM_ReadUint16_S(p, ref i);
        ppGameData  = new byte[pRecordCount * pRecordSize];

        System.Buffer.BlockCopy (p, i, ppGameData, 0, pRecordCount * pRecordSize);

        // Stored for TIME_TRIGER_DATABASE_CheckValid, which recomputes it from the same bytes and
        // key.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }
    
    
    
    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }
    
    public string MEMORYTEXT_GetText(int nIndex)
    {
        // The record count is 0 before MEMORYTEXT_Create, so every non-negative index returns
        // null.
        if (nIndex >= MEMORYTEXT_nRecordCount)
            return null;
        
        return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
    }
    
    // Load index to string
    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int startEntryPos=0;
        int endEntryPos=0;

        int byteLength = 0;
        int index = 0;

        int start = 0, end = 0;

        // After a 4-byte count come 3-byte offsets; string n spans from offset n to offset n + 1,
        // so index 2 reads entries at bytes 10 and 13.
        startEntryPos = 4 + (nIndex * 3);
        endEntryPos = 4 + ((nIndex+1) * 3);

        byteLength = 0;
        start = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
        end = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);

        // The first string's data begins two bytes after its stored offset.
        if (0 == nIndex)
            start += 2;

        byteLength = end - start;

        char[] buffer;
        char[] DstString;
        // Two bytes per char, rounded down; a span of 12 bytes yields 6 chars.
        buffer = new char[byteLength / 2];

        System.Buffer.BlockCopy (pData, start, buffer, 0, buffer.Length * 2);

        index = 0;
        // Cuts the string at the first 0x0D char, or keeps the whole span if there is none.
        while (index < buffer.Length)
        {
            if (buffer [index] == (char)0x0D)
                break;
            index++;
        }

        DstString = new char [index];
        System.Buffer.BlockCopy (buffer, 0, DstString, 0, DstString.Length * 2);

        string tempString;
        tempString = new string (DstString);

        return tempString;
    }
        
    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nSize;
        int i;
        byte[] pTempData = null;

        ppData = null;
        i = 0;
        nSize = 0;

        nSize = EXCELDATA_LoadFullFile(pName, out pTempData);
        if (nSize < 0)
        {
            return false;
        }

        ppData = new byte[nSize];
        System.Buffer.BlockCopy (pTempData, 0, ppData, 0, nSize);

        i = 0;
        // Only the leading 4-byte count is parsed; strings are located later from the offsets in
        // ppData.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref i);
        return true;
    }
    
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int len, readBytes;
        
        // Looks up "Data/" plus the name through AssetBundleManager.instance and reads the asset
        // as a TextAsset.
        TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        System.IO.Stream fp = new System.IO.MemoryStream(textAsset.bytes);
        
        
        ppData = null;
        
        len = (int)fp.Length;
        ppData = new byte[len];
        
        readBytes = 0;
        // Fills ppData one byte at a time until the stream is exhausted; the returned length
        // equals the asset's byte count.
        while(fp.Position < fp.Length)
        {
            ppData[readBytes] = (byte)fp.ReadByte();
            readBytes++;
        }
        
        fp.Close();
        
        return len;
    }
}
