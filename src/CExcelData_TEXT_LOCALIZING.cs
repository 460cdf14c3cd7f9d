/*
 * Loads a localisation table from two binary assets and returns its rows as strings. Create reads
 * the gamedata asset and checks the MAC stored at its end. It keeps the derived mask in byBitmask,
 * then copies sheet 0's fixed-size records into TEXT_DATABASE_pData and stores a MAC over them.
 * Each record holds two 16-bit indexes into a string table that MEMORYTEXT_Create loads separately
 * from the text asset. The getters therefore return text only after both Create and
 * MEMORYTEXT_Create have run.
 */
using UnityEngine;

public class CExcelData_TEXT_LOCALIZING
{
    byte[] EXCELDATA_pData;
    
    byte[] MEMORYTEXT_pData;
    ushort MEMORYTEXT_nRecordCount;
    
    string strTextFileName;
    string strDataFileName;
    
    MemFunction.CMemFunc memFunc;
    
    byte[] byBitmask;
    /// <summary>
    /// Starts true and is only ever ANDed with check results, so after one failed MAC check IsValid
    /// stays false for the life of the instance.
    /// </summary>
    bool bValid;
    
    public ushort TEXT_DATABASE_nRecordCount;
    public ushort TEXT_DATABASE_nRecordSize;
    byte[] TEXT_DATABASE_pData;
    uint TEXT_DATABASE_nMAC;
    
    public CExcelData_TEXT_LOCALIZING()
    {
        EXCELDATA_pData = null;
        
        memFunc = new MemFunction.CMemFunc();
        bValid = true;
        
        strTextFileName = "text_TEXT_LOCALIZING";
        strDataFileName = "gamedata_TEXT_LOCALIZING";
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
        // Runs MakeMAC again over the record bytes with byBitmask and compares the result with the
        // value CreateGameData stored from the same inputs, so a change to either after Create
        // makes this false.
        TEXT_DATABASE_CheckValid();
        return bValid;
    }
    
    
    
    
    public bool TEXT_DATABASE_CheckValid()
    {
        // The length is records times record size, the whole of TEXT_DATABASE_pData; for example
        // 10 records of 4 bytes give 40 bytes.
        return CheckDataValid(TEXT_DATABASE_pData, TEXT_DATABASE_nRecordCount * TEXT_DATABASE_nRecordSize, TEXT_DATABASE_nMAC, byBitmask);
    }
    public string TEXT_DATABASE_GetKEY(int nIndex)
    {
        // Record nIndex starts at nIndex times the record size. Its first two bytes hold the key's
        // string index and the next two hold the text's (read by GetTEXT); with size 4, record 3's
        // key index is at byte 12.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TEXT_DATABASE_pData, nIndex * TEXT_DATABASE_nRecordSize +  0));
    }
    public string TEXT_DATABASE_GetTEXT(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(TEXT_DATABASE_pData, nIndex * TEXT_DATABASE_nRecordSize +  2));
    }

    
    private static CExcelData_TEXT_LOCALIZING m_Instance = null;
    public static CExcelData_TEXT_LOCALIZING instance
    {
        get
        {
            // Built on first access; later accesses return the same object, which holds no data
            // until Create is called on it.
            if(m_Instance == null)
            {
                m_Instance = new CExcelData_TEXT_LOCALIZING();
            }

            return m_Instance;
        }
    }
    
    public bool Create()
    {
        // LoadGameData must run first because it fills EXCELDATA_pData and byBitmask, which
        // CreateGameData reads; without EXCELDATA_pData, CreateGameData returns false.
        if (!LoadGameData())
            return false;
        
        if (!CreateGameData(0, out TEXT_DATABASE_pData, ref TEXT_DATABASE_nRecordCount, ref TEXT_DATABASE_nRecordSize, ref TEXT_DATABASE_nMAC))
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
            // The asset ends with 8 bytes: the first four are a MAC read in the machine's byte
            // order by BitConverter, and the last four are the mask key. The MAC covers every byte
            // before them.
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
            // Each byte is XORed with the next one (byte 3 wraps to byte 0) and with a value from
            // Random.Range. The update is in place, so byte 3 uses the already changed byte 0. The
            // result becomes the key for later MakeMAC calls on sheet data.
            pTempBitmask[i] = (byte)(pTempBitmask[i] ^ pTempBitmask[(i+1)%4] ^ Random.Range(0, 255));
        }
        
        byBitmask = pTempBitmask;
        EXCELDATA_pData = pTempBuf;
            
        // Returns true whatever the MAC check found; that result shows only through bValid.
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

        // The header is a 16-bit sheet count followed by count + 1 three-byte offsets, read
        // through the running cursor i.
        count = memFunc.MEM_ReadUint16_S(p,ref i);
        if (nSheetIndex >= count)
            return false;

        // Skipping 3 bytes per sheet reaches that sheet's offset entry, and the next entry marks
        // its end; for sheet 0 of 1, entries are at bytes 2 and 5.
        memFunc.MEM_Skip_S(p, ref i, nSheetIndex * 3);
        pbase = memFunc.MEM_ReadUint24_S(p, ref i);
        plen = memFunc.MEM_ReadUint24_S(p, ref i) - pbase;

        i = 0;
        // Offsets count from the end of the header, which is 2 + 3 × (count + 1) bytes long. With
        // one sheet at offset 0, the record count is at byte 8, the record size at byte 12, and
        // the records start at byte 14.
        memFunc.MEM_Skip_S(p, ref i, 2 + 3 * ((int)count + 1) + (int)pbase);
        // The 32-bit record count is cast to ushort, keeping only its low 16 bits.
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
        // Before MEMORYTEXT_Create the count is 0, so every non-negative index returns null.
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

        // The text asset starts with a 4-byte record count followed by 3-byte offsets; string n
        // runs from offset n to offset n + 1.
        startEntryPos = 4 + (nIndex * 3);
        endEntryPos = 4 + ((nIndex+1) * 3);

        byteLength = 0;
        start = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
        end = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);

        // The first string starts two bytes past its recorded offset.
        if (0 == nIndex)
            start += 2;

        byteLength = end - start;

        char[] buffer;
        char[] DstString;
        // Each char takes two bytes, so an odd byte span drops its last byte; for example start
        // 100 and end 112 give 6 chars.
        buffer = new char[byteLength / 2];

        System.Buffer.BlockCopy (pData, start, buffer, 0, buffer.Length * 2);

        index = 0;
        // The string ends at the first carriage return (0x0D) or at the end of the span; if the
        // fourth of 6 chars is 0x0D, the result has 3 chars.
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
        // Only the 4-byte count is parsed here; EXCELDATA_GetMemoryText reads offsets and strings
        // from ppData when they are requested.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref i);
        return true;
    }
    
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int len, readBytes;
        
        // Asks AssetBundleManager.instance for the object at "Data/" plus the name, takes it as a
        // TextAsset and wraps its bytes in a memory stream.
        TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        System.IO.Stream fp = new System.IO.MemoryStream(textAsset.bytes);
        
        
        ppData = null;
        
        len = (int)fp.Length;
        ppData = new byte[len];
        
        readBytes = 0;
        // Copies the stream one byte at a time until its end; the method returns the stream
        // length.
        while(fp.Position < fp.Length)
        {
            ppData[readBytes] = (byte)fp.ReadByte();
            readBytes++;
        }
        
        fp.Close();
        
        return len;
    }
}
