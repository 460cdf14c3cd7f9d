/*
 * Loads a packed binary NPC table from an asset bundle, verifies it with a MAC, copies out the
 * fixed-size records of sheet 0 and exposes one reader per column, keyed by record index. Create
 * must run before any getter. LoadGameData checks the file's trailing MAC and leaves a randomized
 * key in byBitmask. CreateGameData then extracts the records and signs them with that key, so
 * CheckAllData can recheck the in-memory bytes later. String columns hold a 16-bit index into a
 * separate text table, which MEMORYTEXT_Create must load first. bValid only ever moves from true
 * to false.
 */
using System;

using System.Security.Cryptography;

using System.IO;







public class CExcelData_NPC_DATA
{
    //for Data
    private byte[]	            EXCELDATA_pData;
    /// <summary>
    /// Raw bytes of the text file: a 32-bit record count, then a table of 24-bit offsets starting
    /// at byte 4, then UTF-16 string bodies.
    /// </summary>
    private byte[]              MEMORYTEXT_pData;
    /// <summary>
    /// Header count cast down to 16 bits; it stays 0 until MEMORYTEXT_Create runs, and with 0 every
    /// text lookup returns null.
    /// </summary>
    private UInt16              MEMORYTEXT_nRecordCount;
    
    private string              strTextFileName;
    private string              strDataFileName;
    private MemFunction.CMemFunc memFunc;
    
    /// <summary>
    /// Four-byte key taken from the data file's tail and then mixed with random bytes, so it
    /// differs on every run and is used only to sign the extracted records in memory.
    /// </summary>
    private byte[]				byBitmask;
    /// <summary>
    /// Starts true and is ANDed with every MAC comparison; nothing in the class sets it back to
    /// true.
    /// </summary>
    private bool				bValid;
    
/// <summary>
/// Filled by CreateGameData from the sheet header; NPC_DATABASE_pData holds exactly
/// NPC_DATABASE_nRecordCount * NPC_DATABASE_nRecordSize bytes.
/// </summary>
public ushort NPC_DATABASE_nRecordCount;
public ushort NPC_DATABASE_nRecordSize;
private byte[] NPC_DATABASE_pData;
/// <summary>
/// MAC of NPC_DATABASE_pData computed with byBitmask at extraction time, compared again by
/// NPC_DATABASE_CheckValid.
/// </summary>
private uint   NPC_DATABASE_nMAC;
    
    /// <summary>
    /// Lazily created by the instance property.
    /// </summary>
    private static CExcelData_NPC_DATA   m_Instance;

    /// <summary>
    /// Only sets up names and the helper; nothing is loaded until Create and MEMORYTEXT_Create are
    /// called.
    /// </summary>
    public CExcelData_NPC_DATA()
    {
        EXCELDATA_pData     = null;
        bValid              = true;
        memFunc             = new MemFunction.CMemFunc();
        
        strTextFileName     = "text_" + "NPC_DATA";
        strDataFileName     = "gamedata_" + "NPC_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// Uses non-short-circuit &amp; so MakeMAC always runs, and it returns the combined flag, so
    /// once an earlier check has failed this returns false even when this MAC matches.
    /// </summary>
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid = (bValid & (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {
        NPC_DATABASE_CheckValid();
        return bValid;
    }
    
/// <summary>
/// Recomputes the MAC over all record bytes with the current byBitmask, which catches any change to
/// NPC_DATABASE_pData made after Create.
/// </summary>
public bool NPC_DATABASE_CheckValid() 
{ 
    return CheckDataValid(NPC_DATABASE_pData, NPC_DATABASE_nRecordCount * NPC_DATABASE_nRecordSize, NPC_DATABASE_nMAC, byBitmask); 
}
/// <summary>
/// Each getter reads at nIndex * NPC_DATABASE_nRecordSize plus a fixed column offset, e.g. with a
/// record size of 170, record 2 starts at byte 340. nIndex is not compared with
/// NPC_DATABASE_nRecordCount here.
/// </summary>
public UInt32 NPC_DATABASE_GetNPC_CODE(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 0); }
/// <summary>
/// String columns store a 16-bit text index; MEMORYTEXT_GetText returns null when that index is not
/// below the loaded text count.
/// </summary>
public string NPC_DATABASE_GetNPC_NAME_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 4)); }
public string NPC_DATABASE_GetNOT_FILE_NAME(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 6)); }
public string NPC_DATABASE_GetNOT_STAGE(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 8)); }
public byte NPC_DATABASE_GetNOT_SMOB_INDEX(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 10); }
/// <summary>
/// Columns are packed with no alignment: the byte at offset 10 is followed directly by this 16-bit
/// value at 11, and a float at 13.
/// </summary>
public UInt16 NPC_DATABASE_GetNOT_CHAPTER(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 11); }
public float NPC_DATABASE_GetNPC_SCALE(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 13); }
public UInt32 NPC_DATABASE_GetNPC_ARCHETYPE(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 17); }
public byte NPC_DATABASE_GetBATTLE_TYPE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 21); }
public byte NPC_DATABASE_GetNPC_TYPE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 22); }
public byte NPC_DATABASE_GetNPC_SIZE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 23); }
public byte NPC_DATABASE_GetNPC_CLASS(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 24); }
public byte NPC_DATABASE_GetNOT_CLASS_BALANCE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 25); }
public byte NPC_DATABASE_GetATT_CANCEL(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 26); }
public byte NPC_DATABASE_GetHIT_ANI(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 27); }
public byte NPC_DATABASE_GetTARGET_RULING(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 28); }
public float NPC_DATABASE_GetNPC_LEVEL(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 29); }
public byte NPC_DATABASE_GetNPC_STAGE_ROTATE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 33); }
public float NPC_DATABASE_GetNOT_EXP_REVISION(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 34); }
public UInt32 NPC_DATABASE_GetNCP_EXP(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 38); }
public UInt32 NPC_DATABASE_GetDROP_ID(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 42); }
public UInt32 NPC_DATABASE_GetDROP_COUNT(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 46); }
public byte NPC_DATABASE_GetIDENTITY_FRIENDLY(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 50); }
public byte NPC_DATABASE_GetNPC_SEARCH(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 51); }
public byte NPC_DATABASE_GetSEARCH_RANGE(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 52); }
public byte NPC_DATABASE_GetFREE_ACTIVITY(int nIndex) { return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 53); }
public UInt32 NPC_DATABASE_GetPATROL_LINK_ID(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 54); }
public UInt16 NPC_DATABASE_GetFIRST_AGRO(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 58); }
public UInt16 NPC_DATABASE_GetFAMILY_GROUP(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 60); }
public string NPC_DATABASE_GetENEMY_GROUP(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 62)); }
public UInt32 NPC_DATABASE_GetAI_TYPE(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 64); }
public UInt32 NPC_DATABASE_GetAI_PATTERN_ID(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 68); }
public UInt32 NPC_DATABASE_GetTIME_TRIGGER_ID(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 72); }
public float NPC_DATABASE_GetDEAD_ZONE(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 76); }
public float NPC_DATABASE_GetALERT_DISTANCE_MIN(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 80); }
public float NPC_DATABASE_GetALERT_DISTANCE_MAX(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 84); }
public float NPC_DATABASE_GetATT_COOL_BASE(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 88); }
public string NPC_DATABASE_GetATT_COOLTIME(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 92)); }
public float NPC_DATABASE_GetATTACK_SPEED(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 94); }
public UInt16 NPC_DATABASE_GetWALK_SPEED(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 98); }
public UInt16 NPC_DATABASE_GetRUN_SPEED(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 100); }
public UInt32 NPC_DATABASE_GetNOT_ATT_BASE(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 102); }
public float NPC_DATABASE_GetATT_REVISION(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 106); }
public UInt32 NPC_DATABASE_GetNPC_ATT_MIN(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 110); }
public UInt32 NPC_DATABASE_GetNPC_ATT_MAX(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 114); }
public string NPC_DATABASE_GetNORMAL_ATT_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 118)); }
public string NPC_DATABASE_GetNPC_SKILL_ID(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 120)); }
public float NPC_DATABASE_GetNPC_DEFENSE(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 122); }
public float NPC_DATABASE_GetHP_REVISION(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 126); }
public UInt32 NPC_DATABASE_GetNPC_MAX_HP(int nIndex) { return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 130); }
public float NPC_DATABASE_GetNPC_CRITICAL_RATE(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 134); }
public float NPC_DATABASE_GetNPC_CRITICAL_POWER(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 138); }
public float NPC_DATABASE_GetNPC_ACCURACY(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 142); }
public float NPC_DATABASE_GetNPC_DODGE(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 146); }
public float NPC_DATABASE_GetNPC_DEBUFF_RESIST(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 150); }
public UInt16 NPC_DATABASE_GetNPC_BATTLE_LV_VALUE(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 154); }
public float NPC_DATABASE_GetNOT_CHAPTER_REVISION(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 156); }
public float NPC_DATABASE_GetNOT_STAGE_REVISION(int nIndex) { return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 160); }
public UInt16 NPC_DATABASE_GetDIE_EFFECT(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 164); }
public UInt16 NPC_DATABASE_GetSPAWN_EFFECT(int nIndex) { return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 166); }
/// <summary>
/// Highest column read: offsets 168 and 169, so every column lies inside the first 170 bytes of a
/// record.
/// </summary>
public string NPC_DATABASE_GetNOT_SHAPE_NAME(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 168)); }

    /// <summary>
    /// Created on first access without locking; the getter does not load data, so Create still has
    /// to be called.
    /// </summary>
    public static CExcelData_NPC_DATA instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new CExcelData_NPC_DATA();
            return m_Instance;
        }
    }
    /// <summary>
    /// LoadGameData has to come first because CreateGameData reads EXCELDATA_pData and byBitmask,
    /// which it sets. Only sheet 0 is used. A MAC mismatch in the file does not make this return
    /// false; it is recorded only in bValid, so callers check IsValid.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
            return false;
        if (!CreateGameData(0, out NPC_DATABASE_pData, ref NPC_DATABASE_nRecordCount, ref NPC_DATABASE_nRecordSize, ref NPC_DATABASE_nMAC))
            return false;

        return true;
    }

    /// <summary>
    /// Expects the file to end with a 4-byte MAC followed by a 4-byte key; both are read from the
    /// tail before anything else.
    /// </summary>
    private bool LoadGameData()
    {
        byte[] tmpArray;
        EXCELDATA_LoadFullFile(strDataFileName, out tmpArray);
        byte[] tmpbyBitmask = new byte[4];
        System.UInt32 tmpnMAC;

        // Bytes Length-8 to Length-5 become the stored MAC, converted with BitConverter in host
        // byte order.
        for (int i = 0; i < 4; i++)
        {
            tmpbyBitmask[i] = tmpArray[tmpArray.Length - 8 + i];
        }
        tmpnMAC = System.BitConverter.ToUInt32(tmpbyBitmask, 0);
        // The same buffer is reused for the key bytes Length-4 to Length-1; this is fine because
        // the MAC was already converted to a value.
        for (int i = 0; i < 4; i++)
        {
            tmpbyBitmask[i] = tmpArray[tmpArray.Length - 4 + i];
        }

        // The MAC covers everything except the trailing 8 bytes; the result goes into bValid and
        // is not returned.
        CheckDataValid(tmpArray, tmpArray.Length - 8, tmpnMAC, tmpbyBitmask);
        // Mixes the key in place: byte i ^= next byte ^ a random value in 0..254 (the int Range
        // overload excludes 255). Because the loop runs forward, byte 3 is mixed with byte 0 after
        // byte 0 has already changed.
        for (int i = 0; i < 4; i++)
        {
            tmpbyBitmask[i] = (byte)(tmpbyBitmask[i] ^ tmpbyBitmask[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        }
        // Only in-memory record MACs use this key, so they cannot be compared across runs.
        byBitmask = tmpbyBitmask;
        // The whole file, including the 8-byte tail, is kept for CreateGameData to parse.
        EXCELDATA_pData = tmpArray;
        return true;
    }

    /// <summary>
    /// Layout: uint16 sheet count, then count+1 24-bit body offsets measured from the end of that
    /// table, then per sheet a uint32 record count, a uint16 record size and the records. Example
    /// with 1 sheet: the table ends at 2 + 3*2 = 8, so with offset 0 the count is at byte 8, the
    /// size at 12 and the records start at 14.
    /// </summary>
    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref UInt16 pRecordCount, ref UInt16 pRecordSize, ref UInt32 pMAC)
    {
        UInt32 nSheetCount;
        UInt32 nBodyBegin, nBodyEnd;
        byte[] pData, pSrcData;
        int nSrcPos = 0;

        ppGameData = null;

        // Fails with ppGameData left null if the index is negative or LoadGameData has not stored
        // a file.
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;

        pData = EXCELDATA_pData;
        pSrcData = pData;
        nSheetCount = memFunc.MEM_ReadUint16_S(pSrcData, ref nSrcPos);


        // An index past the sheet count also returns false with ppGameData null.
        if (nSheetIndex >= nSheetCount)
        {
            return false;
        }
        // Moves to the 24-bit offset entry for this sheet.
        memFunc.MEM_Skip_S(pSrcData, ref nSrcPos, nSheetIndex * 3);

        nBodyBegin = memFunc.MEM_ReadUint24_S(pSrcData, ref nSrcPos);
        nBodyEnd = memFunc.MEM_ReadUint24_S(pSrcData, ref nSrcPos) - nBodyBegin;
        // Resets to 0 because the next skip is measured from the start of the file.
        nSrcPos = 0;

        // Skips the count (2 bytes), the whole offset table (3 * (count + 1)) and this sheet's
        // body offset.
        memFunc.MEM_Skip_S(pSrcData, ref nSrcPos, 2 + (3) * (((int)nSheetCount + 1)) + (int)nBodyBegin);

        // The stored count is 32-bit but is cast to 16 bits, so a count above 65535 wraps.
        pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S(pSrcData, ref nSrcPos);
        pRecordSize = memFunc.MEM_ReadUint16_S(pSrcData, ref nSrcPos);
        


        // The product is computed in int, so two ushort values cannot overflow it.
        ppGameData = new byte[pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pSrcData, nSrcPos, ppGameData, 0, (pRecordCount * pRecordSize));
        // Signed with the randomized key so NPC_DATABASE_CheckValid can recompute and compare it
        // later.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }

    
    //memory text
    public bool   MEMORYTEXT_Create()
    {
        // Must be called before any string getter; it copies the text file into MEMORYTEXT_pData
        // and reads the record count from its first 4 bytes.
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }
    /// <summary>
    /// Only the upper bound is checked. The getters pass unsigned 16-bit values, so the value is
    /// never negative on that path.
    /// </summary>
    public string MEMORYTEXT_GetText(int nIndex)
    {
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }

    /// <summary>
    /// String i spans from offset-table entry i to entry i+1, both absolute byte positions.
    /// Example: entries 100 and 120 for index 0 give begin 102 after the 2-byte skip, 18 bytes, 9
    /// chars.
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

        // Integer division drops a trailing odd byte.
        char[] ary = new char[nBodyEnd / 2];
        // Raw bytes are copied straight into chars, so the bodies are read as UTF-16 in host byte
        // order.
        System.Buffer.BlockCopy(pData, nBegin, ary, 0, ary.Length * 2);

        //check rn
        int nLen = 0;
        // Finds the first carriage return (char 13); if there is none, nLen ends at ary.Length and
        // the whole text is kept.
        for (nLen = 0; nLen < ary.Length; nLen++)
        {
            if (ary[nLen] == 13)
            {
                break;
            }
        }

        // Copies only the part before the carriage return, so each line ending is removed from the
        // result.
        char[] rt = new char[nLen];
        System.Buffer.BlockCopy(ary, 0, rt, 0, (rt.Length) * 2);
        return new string(rt);
    }

    /// <summary>
    /// Returns the copied data through ppData, but reads the count from pSrc, which holds the same
    /// bytes.
    /// </summary>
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
        // Header count cast from 32 to 16 bits.
        pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S(pSrc, ref nCount);
        return true;
    }

    /// <summary>
    /// Looks up "Data/" + pName through AssetBundleManager as a TextAsset and returns its byte
    /// length. If the lookup yields null or another type, the as-cast gives null and reading .bytes
    /// throws NullReferenceException.
    /// </summary>
    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nCount, nLength;
        System.IO.Stream stream = new MemoryStream((AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset).bytes);
        ppData = null;
        nLength = (int)stream.Length;
        ppData = new byte[nLength];

        nCount = 0;
        // Copies one byte per iteration until the stream position reaches its length, so nCount
        // ends equal to nLength.
        while (stream.Position < stream.Length)
        {
            ppData[nCount] = (byte)stream.ReadByte();
            nCount++;
        }
        stream.Close();
        return nLength;
    }
    }
