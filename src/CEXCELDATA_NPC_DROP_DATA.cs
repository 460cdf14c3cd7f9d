/*
 * Loads the packed NPC drop table from an asset bundle, verifies its MAC, copies sheet 0's
 * fixed-size records and exposes one reader per column by record index. It works like
 * CExcelData_NPC_DATA: Create reads the file, checks the trailing MAC, randomizes the key,
 * extracts the records and signs them. CheckAllData later re-verifies those bytes. String columns
 * resolve through the text table that MEMORYTEXT_Create loads, and bValid only moves from true to
 * false.
 */
using System;

using System.Security.Cryptography;

using System.IO;







public class CExcelData_NPC_DROP_DATA
{
    //for Data
    private byte[]	            EXCELDATA_pData;
    private byte[]              MEMORYTEXT_pData;
    private UInt16              MEMORYTEXT_nRecordCount;
    
    private string              strTextFileName;
    private string              strDataFileName;
    private MemFunction.CMemFunc memFunc;
    
    /// <summary>
    /// Key derived from the file tail and mixed with random bytes in LoadGameData, so record MACs
    /// are valid only for the current run.
    /// </summary>
    private byte[]				byBitmask;
    /// <summary>
    /// Starts true and is ANDed with each MAC result; it is never reset.
    /// </summary>
    private bool				bValid;
    
public ushort NPC_DROP_DATABASE_nRecordCount;
public ushort NPC_DROP_DATABASE_nRecordSize;
private byte[] NPC_DROP_DATABASE_pData;
private uint   NPC_DROP_DATABASE_nMAC;
    
    private static CExcelData_NPC_DROP_DATA   m_Instance;

    public CExcelData_NPC_DROP_DATA()
    {
        EXCELDATA_pData     = null;
        memFunc             = new MemFunction.CMemFunc();
        bValid              = true;
        
        strTextFileName     = "text_" + "NPC_DROP_DATA";
        strDataFileName     = "gamedata_" + "NPC_DROP_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// The non-short-circuit &amp; always computes the MAC, and it returns the combined flag, so an
    /// earlier failure makes every later check return false.
    /// </summary>
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid = (bValid & (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {
        NPC_DROP_DATABASE_CheckValid();
        return bValid;
    }
    
/// <summary>
/// Compares a fresh MAC of all count * size record bytes with the one computed at extraction.
/// </summary>
public bool NPC_DROP_DATABASE_CheckValid() 
{ 
    return CheckDataValid(NPC_DROP_DATABASE_pData, NPC_DROP_DATABASE_nRecordCount * NPC_DROP_DATABASE_nRecordSize, NPC_DROP_DATABASE_nMAC, byBitmask); 
}
/// <summary>
/// Reads at nIndex * NPC_DROP_DATABASE_nRecordSize plus the column offset, e.g. with size 16,
/// record 3 starts at byte 48; nIndex is not bounds-checked here.
/// </summary>
public UInt32 NPC_DROP_DATABASE_GetINDEX_GROUP(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 0); }
public UInt16 NPC_DROP_DATABASE_GetDROP_RATE(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 4); }
public byte NPC_DROP_DATABASE_GetDROP_TYPE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 6); }
/// <summary>
/// Packed columns: a byte at 6, then this 16-bit value at the unaligned offset 7.
/// </summary>
public UInt16 NPC_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 7); }
/// <summary>
/// The 16-bit value is a text index; the result is null if it is not below the loaded text count or
/// if MEMORYTEXT_Create has not run.
/// </summary>
public string NPC_DROP_DATABASE_GetVALUE_COUNT(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 9)); }
public string NPC_DROP_DATABASE_GetNOT_NOTE_2(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 11)); }
public byte NPC_DROP_DATABASE_GetNOT_NPC_LV(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 13); }
public byte NPC_DROP_DATABASE_GetNOT_REWARD_GROUP(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 14); }
/// <summary>
/// Last column, one byte at offset 15, so all columns fit within the first 16 bytes of a record.
/// </summary>
public byte NPC_DROP_DATABASE_GetNOT_NPC_TYPE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 15); }

    public static CExcelData_NPC_DROP_DATA instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new CExcelData_NPC_DROP_DATA();
            return m_Instance;
        }
    }
    /// <summary>
    /// Calls LoadGameData before CreateGameData, which needs its byBitmask and file bytes. It
    /// returns true even when the file MAC mismatched; only IsValid reports that.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
            return false;
        if (!CreateGameData(0, out NPC_DROP_DATABASE_pData, ref NPC_DROP_DATABASE_nRecordCount, ref NPC_DROP_DATABASE_nRecordSize, ref NPC_DROP_DATABASE_nMAC))
            return false;

        return true;
    }

    /// <summary>
    /// Reads the 4-byte MAC (host byte order) and 4-byte key from the last 8 bytes and checks the
    /// MAC over everything before them.
    /// </summary>
    private bool LoadGameData()
    {
        byte[] tmpArray;
        EXCELDATA_LoadFullFile(strDataFileName, out tmpArray);
        byte[] tmpbyBitmask = new byte[4];
        System.UInt32 tmpnMAC;

        for (int i = 0; i < 4; i++)
        {
            tmpbyBitmask[i] = tmpArray[tmpArray.Length - 8 + i];
        }
        tmpnMAC = System.BitConverter.ToUInt32(tmpbyBitmask, 0);
        for (int i = 0; i < 4; i++)
        {
            tmpbyBitmask[i] = tmpArray[tmpArray.Length - 4 + i];
        }

        CheckDataValid(tmpArray, tmpArray.Length - 8, tmpnMAC, tmpbyBitmask);
        // Mixes each key byte with the following one (index 3 wraps to 0, already changed) and a
        // random value in 0..254.
        for (int i = 0; i < 4; i++)
        {
            tmpbyBitmask[i] = (byte)(tmpbyBitmask[i] ^ tmpbyBitmask[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        }
        byBitmask = tmpbyBitmask;
        EXCELDATA_pData = tmpArray;
        return true;
    }

    /// <summary>
    /// Reads the uint16 sheet count and 24-bit body offsets, then the uint32 record count and
    /// uint16 record size at the sheet body, and copies count * size bytes.
    /// </summary>
    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref UInt16 pRecordCount, ref UInt16 pRecordSize, ref UInt32 pMAC)
    {
        UInt32 nSheetCount;
        UInt32 nBodyBegin, nBodyEnd;
        byte[] pData, pSrcData;
        int nSrcPos = 0;

        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;

        pData = EXCELDATA_pData;
        pSrcData = pData;
        nSheetCount = memFunc.MEM_ReadUint16_S(pSrcData, ref nSrcPos);


        if (nSheetIndex >= nSheetCount)
        {
            return false;
        }
        memFunc.MEM_Skip_S(pSrcData, ref nSrcPos, nSheetIndex * 3);

        nBodyBegin = memFunc.MEM_ReadUint24_S(pSrcData, ref nSrcPos);
        nBodyEnd = memFunc.MEM_ReadUint24_S(pSrcData, ref nSrcPos) - nBodyBegin;
        nSrcPos = 0;

        // Offsets are measured from the end of the 2-byte count plus the (count+1)-entry table.
        memFunc.MEM_Skip_S(pSrcData, ref nSrcPos, 2 + (3) * (((int)nSheetCount + 1)) + (int)nBodyBegin);

        // 32-bit count cast to 16 bits; values above 65535 wrap.
        pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S(pSrcData, ref nSrcPos);
        pRecordSize = memFunc.MEM_ReadUint16_S(pSrcData, ref nSrcPos);
        


        ppGameData = new byte[pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pSrcData, nSrcPos, ppGameData, 0, (pRecordCount * pRecordSize));
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }

    
    //memory text
    public bool   MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }
    public string MEMORYTEXT_GetText(int nIndex)
    {
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }

    /// <summary>
    /// String i runs from 24-bit entry i to entry i+1 in the table at byte 4; index 0 skips a
    /// 2-byte prefix.
    /// </summary>
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int nOffset2 = 4 + nIndex * 3;
        int nOffset3 = 4 + (nIndex + 1) * 3;

        int nBodyEnd = 0;

        int nBegin, nEnd;

        nBegin = ((int)memFunc.MEM_ReadUint24(pData, nOffset2));
        nEnd = ((int)memFunc.MEM_ReadUint24(pData, nOffset3));
        if (nIndex == 0)
        {
            nBegin += 2;  //pass BOM
        }

        nBodyEnd = nEnd - nBegin;

        // Byte length is halved to get UTF-16 chars; an odd final byte is dropped.
        char[] ary = new char[nBodyEnd / 2];
        System.Buffer.BlockCopy(pData, nBegin, ary, 0, ary.Length * 2);

        //check rn
        int nLen = 0;
        // Stops at the first carriage return (char 13), or keeps the full text if there is none.
        for (nLen = 0; nLen < ary.Length; nLen++)
        {
            if (ary[nLen] == 13)
            {
                break;
            }
        }

        char[] rt = new char[nLen];
        System.Buffer.BlockCopy(ary, 0, rt, 0, (rt.Length) * 2);
        return new string(rt);
    }

    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref UInt16 pRecordCount)
    {
        int nLength;
        int nCount;
        byte[] pSrc = null;
        ppData = null;
        nCount = 0;
        nLength = 0;
        nLength = EXCELDATA_LoadFullFile(pName, out pSrc);
        if (nLength < 0)
            return false;
        else
        {
            ppData = new byte[nLength];
            System.Buffer.BlockCopy(pSrc, 0, ppData, 0, nLength);

        }

        //memory text header read
        nCount = 0;
        // Reads the 32-bit record count from the first 4 bytes and truncates it to 16 bits.
        pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S(pSrc, ref nCount);
        return true;
    }

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nCount, nLength;
        // The as-cast gives null for a missing or non-TextAsset result, and accessing .bytes then
        // throws NullReferenceException.
        System.IO.Stream stream = new MemoryStream((AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset).bytes);
        ppData = null;
        nLength = (int)stream.Length;
        ppData = new byte[nLength];

        nCount = 0;
        while (stream.Position < stream.Length)
        {
            ppData[nCount] = (byte)stream.ReadByte();
            nCount++;
        }
        stream.Close();
        return nLength;
    }
    }
