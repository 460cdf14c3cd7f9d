/*
 * Loads one table of fixed-size binary records from an asset-bundle file, checks it with a keyed
 * MAC, and returns typed fields by record index. Create reads the whole data file and verifies its
 * trailer MAC. It then builds a per-run key, copies sheet 0's records into their own buffer and
 * stores a MAC of that copy. Each getter reads one field at a fixed byte offset in a record; the
 * text field holds a row number in a separate string table, which MEMORYTEXT_Create must load
 * first. A shared validity flag can only go from true to false, so a failed check stays visible
 * through IsValid.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_LEVELUP_REBORN_DATA
{
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Per-run key built in LoadGameData; the MAC of the record copy is computed with it and later
    /// re-checked with the same key.
    /// </summary>
    private byte[] byBitmask;
    /// <summary>
    /// Starts true and is only ANDed with check results, so one failed MAC check leaves it false
    /// for the life of the object.
    /// </summary>
    private bool bValid;
    public ushort LEVELUP_REBORN_DATABASE_nRecordCount;
    public ushort LEVELUP_REBORN_DATABASE_nRecordSize;
    private byte[] LEVELUP_REBORN_DATABASE_pData;
    /// <summary>
    /// MAC of the record buffer, taken when the buffer was copied;
    /// LEVELUP_REBORN_DATABASE_CheckValid recomputes it and compares.
    /// </summary>
    private uint LEVELUP_REBORN_DATABASE_nMAC;
    private static CExcelData_LEVELUP_REBORN_DATA m_Instance;
    /// <summary>
    /// Only sets file names and helpers; no data is read until Create and MEMORYTEXT_Create are
    /// called.
    /// </summary>
    public CExcelData_LEVELUP_REBORN_DATA()
    {
        this.EXCELDATA_pData = null;
        this.bValid = true;
        this.memFunc = new MemFunction.CMemFunc();
        this.strTextFileName = "text_LEVELUP_REBORN_DATA";
        this.strDataFileName = "gamedata_LEVELUP_REBORN_DATA";
    }
    public bool IsValid()
    {
        return this.bValid;
    }
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Uses &= so a passing check cannot restore a flag that an earlier check cleared.
        this.bValid &= (this.memFunc.MakeMAC(data, len, key) == nMAC);
        return this.bValid;
    }
    public bool CheckAllData()
    {
        this.LEVELUP_REBORN_DATABASE_CheckValid();
        return this.bValid;
    }
    public bool LEVELUP_REBORN_DATABASE_CheckValid()
    {
        // The length is count times size, the same span hashed in CreateGameData; if those bytes
        // changed since then, the MACs differ and bValid becomes false.
        return this.CheckDataValid(this.LEVELUP_REBORN_DATABASE_pData, this.LEVELUP_REBORN_DATABASE_nRecordCount * this.LEVELUP_REBORN_DATABASE_nRecordSize, this.LEVELUP_REBORN_DATABASE_nMAC, this.byBitmask);
    }
    /// <summary>
    /// Record layout: a 2-byte value at 0, a 4-byte value at 2, 2-byte fields from 6 to 28 (the one
    /// at 28 is a text row), and 4-byte floats from 30 to 58, so the fields span 62 bytes. A field
    /// sits at nIndex times the record size plus its offset; with a size of 62, the field at 30 in
    /// record 3 starts at byte 216. nIndex is not checked against the record count here.
    /// </summary>
    public ushort LEVELUP_REBORN_DATABASE_GetLEVEL_INDEX(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize);
    }
    public uint LEVELUP_REBORN_DATABASE_GetNEXT_EXP(int nIndex)
    {
        return this.memFunc.MEM_ReadUint32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 2);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetCHARACTER_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 6);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetADD_CHARACTER_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 8);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetSERVER_ADD_CHARACTER_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 10);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetSUMMON_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 12);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetADD_SUMMON_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 14);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetSERVER_ADD_SUMMON_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 16);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetADD_ENCHANT_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 18);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetOPEN_MODE(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 20);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetMEDALSHOP_STAT_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 22);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetMEDALSHOP_GOLD_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 24);
    }
    public ushort LEVELUP_REBORN_DATABASE_GetMEDALSHOP_COIN_MAX_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 26);
    }
    public string LEVELUP_REBORN_DATABASE_GetATTRIBUTE(int nIndex)
    {
        // The stored 2-byte value is a row in the string table, so MEMORYTEXT_Create must have run
        // first; a row at or above that table's count gives null.
        return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 28));
    }
    public float LEVELUP_REBORN_DATABASE_GetVALUE(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 30);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_COIN_GAIN_RATIO(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 34);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_GOLD_GAIN_RATIO(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 38);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_ATTACK_UP_ALL_RATIO(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 42);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_DEFENSE_UP_ALL_RATIO(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 46);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_MAX_HP_ALL_RATIO(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 50);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_MONSTOR_LV_REDUCE(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 54);
    }
    public float LEVELUP_REBORN_DATABASE_GetLV_JUMPFLOOR_MAXRATIO_ADD(int nIndex)
    {
        return this.memFunc.MEM_ReadFloat32(this.LEVELUP_REBORN_DATABASE_pData, nIndex * this.LEVELUP_REBORN_DATABASE_nRecordSize + 58);
    }
    public static CExcelData_LEVELUP_REBORN_DATA instance
    {
        get
        {
            // Created lazily on first access, with no locking; the instance has no data until
            // Create is called.
            if (CExcelData_LEVELUP_REBORN_DATA.m_Instance == null)
            {
                CExcelData_LEVELUP_REBORN_DATA.m_Instance = new CExcelData_LEVELUP_REBORN_DATA();
            }
            return CExcelData_LEVELUP_REBORN_DATA.m_Instance;
        }
    }
    public bool Create()
    {
        // LoadGameData always returns true, so this result depends only on whether sheet 0 exists;
        // a failed file MAC shows up in IsValid, not here.
        return this.LoadGameData() && this.CreateGameData(0, out this.LEVELUP_REBORN_DATABASE_pData, ref this.LEVELUP_REBORN_DATABASE_nRecordCount, ref this.LEVELUP_REBORN_DATABASE_nRecordSize, ref this.LEVELUP_REBORN_DATABASE_nMAC);
    }
    private bool LoadGameData()
    {
        byte[] fileData;
        this.EXCELDATA_LoadFullFile(this.strDataFileName, out fileData);
        byte[] key = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            // The file ends with an 8-byte trailer: a 4-byte MAC followed by a 4-byte key. The MAC
            // covers every byte before the trailer.
            key[i] = fileData[fileData.Length - 8 + i];
        }
        // BitConverter builds the MAC in the machine's byte order.
        uint nMAC = BitConverter.ToUInt32(key, 0);
        for (int j = 0; j < 4; j++)
        {
            key[j] = fileData[fileData.Length - 4 + j];
        }
        // The result is kept only in bValid; loading continues even if the check fails.
        this.CheckDataValid(fileData, fileData.Length - 8, nMAC, key);
        for (int k = 0; k < 4; k++)
        {
            // Each byte is mixed with its neighbour and a value from Random.Range(0, 255), which
            // is 0 to 254. key[3] mixes with key[0] after key[0] has already changed. The key
            // differs on every run, so it only matches MACs made in the same run.
            key[k] = (byte)(key[k] ^ key[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        }
        this.byBitmask = key;
        this.EXCELDATA_pData = fileData;
        return true;
    }
    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        ppGameData = null;
        int offset = 0;
        // Header: a 2-byte sheet count, then sheetCount + 1 offsets of 3 bytes each; entries i and
        // i + 1 bound sheet i, counted from the end of that table.
        if (nSheetIndex >= 0 && this.EXCELDATA_pData != null)
        {
            byte[] buffer = this.EXCELDATA_pData;
            uint sheetCount = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
            if (nSheetIndex < (long)((ulong)sheetCount))
            {
                // Moves to entry nSheetIndex in the offset table.
                this.memFunc.MEM_Skip_S(buffer, ref offset, nSheetIndex * 3);
                uint sheetStart = this.memFunc.MEM_ReadUint24_S(buffer, ref offset);
                uint sheetSize = this.memFunc.MEM_ReadUint24_S(buffer, ref offset) - sheetStart;
                offset = 0;
                // Offsets count from the data area after the header. With one sheet the header is
                // 2 + 3 * 2 = 8 bytes, so a sheet start of 0 means the sheet begins at byte 8.
                this.memFunc.MEM_Skip_S(buffer, ref offset, 2 + 3 * ((int)sheetCount + 1));
                this.memFunc.MEM_Skip_S(buffer, ref offset, (int)sheetStart);
                // Each sheet begins with a 4-byte record count, cut to 16 bits here, and a 2-byte
                // record size, followed directly by the records. For example, 10 records of 62
                // bytes copy 620 bytes.
                pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(buffer, ref offset);
                pRecordSize = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
                ppGameData = new byte[pRecordCount * pRecordSize];
                Buffer.BlockCopy(buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
                // Hashed with the scrambled key so later CheckValid calls can detect changes to
                // this copy.
                pMAC = this.memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, this.byBitmask);
                return true;
            }
        }
        return false;
    }
    public bool MEMORYTEXT_Create()
    {
        return this.EXCELDATA_LoadMemoryText(this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount);
    }
    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is checked; a row at or above the count gives null.
        if (nIndex < this.MEMORYTEXT_nRecordCount)
        {
            return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
        }
        return null;
    }
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // The string file holds a 4-byte count, then 3-byte offsets from byte 4; entries i and i +
        // 1 bound string i. For row 1 with entries 10 and 20, the text is 10 bytes, or 5 two-byte
        // characters.
        int startPos = 4 + nIndex * 3;
        int endPos = 4 + (nIndex + 1) * 3;
        int length;
        // String 0 starts 2 bytes past its table entry, so those leading bytes are skipped.
        int textStart = (int)(this.memFunc.MEM_ReadUint24(pData, startPos + 0) + (uint)((nIndex != 0) ? 0 : 2));
        int byteCount = (int)this.memFunc.MEM_ReadUint24(pData, endPos + 0) - textStart;
        // Halving drops an odd last byte. The raw bytes are copied straight into chars, so the
        // text is read as 2-byte units in machine byte order.
        char[] buffer = new char[byteCount / 2];
        Buffer.BlockCopy(pData, textStart, buffer, 0, buffer.Length * 2);
        // The text ends at the first carriage return, or at the end of the slot if there is none.
        for (length = 0; length < buffer.Length && buffer[length] != '\r'; length++)
        {
        }
        char[] chars = new char[length];
        Buffer.BlockCopy(buffer, 0, chars, 0, chars.Length * 2);
        return new string(chars);
    }
    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        byte[] src = null;
        ppData = null;
        int offset = 0;
        int fileSize = 0;
        // The whole file is kept, header included, because EXCELDATA_GetMemoryText reads its
        // offsets from it.
        fileSize = this.EXCELDATA_LoadFullFile(pName, out src);
        if (fileSize < 0)
        {
            return false;
        }
        ppData = new byte[fileSize];
        Buffer.BlockCopy(src, 0, ppData, 0, fileSize);
        offset = 0;
        // The first 4 bytes hold the string count, cut to 16 bits.
        pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(src, ref offset);
        return true;
    }
    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        // If the lookup does not yield a TextAsset, the as cast gives null and reading bytes
        // throws.
        TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        Stream stream = new MemoryStream(textAsset.bytes);
        ppData = null;
        int length = (int)stream.Length;
        ppData = new byte[length];
        int pos = 0;
        // Copies byte by byte until the stream ends, so ppData matches the asset's bytes and
        // length.
        while (stream.Position < stream.Length)
        {
            ppData[pos] = (byte)stream.ReadByte();
            pos++;
        }
        stream.Close();
        return length;
    }
}
