/*
 * Loads the loading-tip table from two binary assets: each row is a one-byte id followed by a
 * 16-bit index into a separately loaded string table. Create reads the gamedata asset, checks the
 * MAC in its last 8 bytes, derives the mask kept in byBitmask, then copies sheet 0's rows into
 * TIP_LOADINGBASE_pData and stores a MAC over them. MEMORYTEXT_Create loads the text asset.
 * TIP_LOADINGBASE_GetKR returns null until that method has run.
 */
using UnityEngine;

public class CExcelData_TIP_LOADING
{
    byte[] EXCELDATA_pData;
    
    byte[] MEMORYTEXT_pData;
    ushort MEMORYTEXT_nRecordCount;
    
    string strTextFileName;
    string strDataFileName;
    
    MemFunction.CMemFunc memFunc;
    
    byte[] byBitmask;
    /// <summary>
    /// Set true once and afterwards only ANDed with MAC results, so any mismatch is permanent for
    /// this instance.
    /// </summary>
    bool bValid;
    
    public ushort TIP_LOADINGBASE_nRecordCount;
    public ushort TIP_LOADINGBASE_nRecordSize;
    byte[] TIP_LOADINGBASE_pData;
    uint TIP_LOADINGBASE_nMAC;
    
    public CExcelData_TIP_LOADING()
    {
        EXCELDATA_pData = null;
        bValid = true;
        
        memFunc = new MemFunction.CMemFunc();
        
        strTextFileName = "text_TIP_LOADING";
        strDataFileName = "gamedata_TIP_LOADING";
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
        // Recomputes the row MAC with byBitmask and compares it with the value stored at Create,
        // so changed row bytes or a changed mask make the result false.
        TIP_LOADINGBASE_CheckValid();
        return bValid;
    }
    
    
    
    
    public bool TIP_LOADINGBASE_CheckValid()
    {
        // Length is rows times row size; for example 8 rows of 3 bytes give 24.
        return CheckDataValid(TIP_LOADINGBASE_pData, TIP_LOADINGBASE_nRecordCount * TIP_LOADINGBASE_nRecordSize, TIP_LOADINGBASE_nMAC, byBitmask);
    }
    public byte TIP_LOADINGBASE_GetID(int nIndex)
    {
        // Row n starts at n times the row size; the id is byte 0 and KR's string index is bytes 1
        // and 2, so rows are at least 3 bytes. With size 3, row 4's index is at byte 13.
        return memFunc.MEM_ReadUint8(TIP_LOADINGBASE_pData, nIndex * TIP_LOADINGBASE_nRecordSize +  0);
    }
    public string TIP_LOADINGBASE_GetKR(int nIndex)
    {
        // The index is resolved through the text table; an index at or past its count gives null.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TIP_LOADINGBASE_pData, nIndex * TIP_LOADINGBASE_nRecordSize +  1));
    }

    
    private static CExcelData_TIP_LOADING m_Instance = null;
    public static CExcelData_TIP_LOADING instance
    {
        get
        {
            if(m_Instance == null)
            {
                // Lazily created once and then shared; no asset is read until Create runs.
                m_Instance = new CExcelData_TIP_LOADING();
            }

            return m_Instance;
        }
    }
    
    public bool Create()
    {
        // Fills the file buffer and mask that CreateGameData needs; CreateGameData returns false
        // if the buffer is null.
        if(!LoadGameData())
            return false;
        
        if(!CreateGameData(0, out TIP_LOADINGBASE_pData, ref TIP_LOADINGBASE_nRecordCount, ref TIP_LOADINGBASE_nRecordSize, ref TIP_LOADINGBASE_nMAC))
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
            // The file's last 8 bytes are a 4-byte MAC, read in the machine's byte order, and then
            // a 4-byte key; the MAC covers the bytes before them.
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
            // In-place XOR of each byte with the next (wrapping to the already changed first byte)
            // and a Random.Range value; the result is the key for the sheet MAC.
            pTempBitmask[i] = (byte)(pTempBitmask[i] ^ pTempBitmask[(i+1)%4] ^ Random.Range(0, 255));
        }
        
        byBitmask = pTempBitmask;
        EXCELDATA_pData = pTempBuf;
            
        // Returns true even when the MAC differs; only bValid records that.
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

        // A 16-bit sheet count comes first, then count + 1 three-byte offsets.
        count = memFunc.MEM_ReadUint16_S(p,ref i);
        if (nSheetIndex >= count)
            return false;

        memFunc.MEM_Skip_S(p, ref i, nSheetIndex * 3);
        pbase = memFunc.MEM_ReadUint24_S(p, ref i);
        plen = memFunc.MEM_ReadUint24_S(p, ref i) - pbase;

        i = 0;
        // Offsets start after the 2 + 3 × (count + 1) byte header; then come a uint32 row count,
        // truncated to ushort, and a uint16 row size, then the rows.
        memFunc.MEM_Skip_S(p, ref i, 2 + 3 * ((int)count + 1) + (int)pbase);
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(p, ref i);
        pRecordSize = memFunc.MEM_ReadUint16_S(p, ref i);
        ppGameData  = new byte[pRecordCount * pRecordSize];

        System.Buffer.BlockCopy (p, i, ppGameData, 0, pRecordCount * pRecordSize);

        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }
    
    
    
    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }
    
    public string MEMORYTEXT_GetText(int nIndex)
    {
        // The count stays 0 until MEMORYTEXT_Create, so every non-negative index yields null
        // before then.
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

        // Offsets begin after the 4-byte count, 3 bytes each; string n ends where string n + 1
        // begins.
        startEntryPos = 4 + (nIndex * 3);
        endEntryPos = 4 + ((nIndex+1) * 3);

        byteLength = 0;
        start = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
        end = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);

        // The first string is read from two bytes past its offset.
        if (0 == nIndex)
            start += 2;

        byteLength = end - start;

        char[] buffer;
        char[] DstString;
        // Two bytes make one char, rounded down, so 10 bytes give 5 chars.
        buffer = new char[byteLength / 2];

        System.Buffer.BlockCopy (pData, start, buffer, 0, buffer.Length * 2);

        index = 0;
        // Stops at the first carriage return char; without one, the full span is returned.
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
        // Reads just the leading count; string offsets are read later from ppData.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref i);
        return true;
    }
    
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int len, readBytes;
        
        // Fetches "Data/" plus the name from AssetBundleManager.instance as a TextAsset and
        // streams its bytes.
        TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        System.IO.Stream fp = new System.IO.MemoryStream(textAsset.bytes);
        
        
        ppData = null;
        
        len = (int)fp.Length;
        ppData = new byte[len];
        
        readBytes = 0;
        // Copies byte by byte until the stream position reaches its length, which is also the
        // return value.
        while(fp.Position < fp.Length)
        {
            ppData[readBytes] = (byte)fp.ReadByte();
            readBytes++;
        }
        
        fp.Close();
        
        return len;
    }
}
