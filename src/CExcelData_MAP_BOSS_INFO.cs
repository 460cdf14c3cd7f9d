/*
 * Reads a boss-info table: fixed-size binary records from one asset-bundle file, checked by a
 * keyed MAC, with reward fields looked up in a separate string table. Create loads the data file,
 * verifies its trailer MAC, builds a per-run key, copies sheet 0's records and stores their MAC;
 * CheckAllData later recomputes that MAC. MEMORYTEXT_Create loads the strings and must run before
 * the reward getters. Every check writes to one shared validity flag, which never turns true again
 * once cleared.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_MAP_BOSS_INFO
{
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    private MemFunction.CMemFunc memFunc;
    private byte[] byBitmask;
    /// <summary>
    /// Cleared by any failed MAC check and never set back.
    /// </summary>
    private bool bValid;
    public ushort MAP_BOSS_INFOBASE_nRecordCount;
    public ushort MAP_BOSS_INFOBASE_nRecordSize;
    private byte[] MAP_BOSS_INFOBASE_pData;
    /// <summary>
    /// Reference MAC of the record copy, made with byBitmask at copy time.
    /// </summary>
    private uint MAP_BOSS_INFOBASE_nMAC;
    private static CExcelData_MAP_BOSS_INFO m_Instance;
    public CExcelData_MAP_BOSS_INFO()
    {
        this.EXCELDATA_pData = null;
        this.memFunc = new MemFunction.CMemFunc();
        this.bValid = true;
        this.strTextFileName = "text_MAP_BOSS_INFO";
        this.strDataFileName = "gamedata_MAP_BOSS_INFO";
    }
    public bool IsValid()
    {
        return this.bValid;
    }
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        this.bValid &= (this.memFunc.MakeMAC(data, len, key) == nMAC);
        return this.bValid;
    }
    public bool CheckAllData()
    {
        this.MAP_BOSS_INFOBASE_CheckValid();
        return this.bValid;
    }
    public bool MAP_BOSS_INFOBASE_CheckValid()
    {
        // Recomputes the MAC over count times size bytes and compares it with the stored one.
        return this.CheckDataValid(this.MAP_BOSS_INFOBASE_pData, this.MAP_BOSS_INFOBASE_nRecordCount * this.MAP_BOSS_INFOBASE_nRecordSize, this.MAP_BOSS_INFOBASE_nMAC, this.byBitmask);
    }
    /// <summary>
    /// Record layout: a 4-byte value at 0, 2-byte fields at 4 and 6, a 4-byte value at 8, and three
    /// 2-byte string rows at 12, 14 and 16, so the fields cover 18 bytes. With a size of 18, the
    /// field at 8 in record 2 is at 2 * 18 + 8 = 44.
    /// </summary>
    public uint MAP_BOSS_INFOBASE_GetSTAGE_INDEX(int nIndex)
    {
        return this.memFunc.MEM_ReadUint32(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize);
    }
    public ushort MAP_BOSS_INFOBASE_GetBOSS_LV(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize + 4);
    }
    public ushort MAP_BOSS_INFOBASE_GetENTER_TICKET_NUM(int nIndex)
    {
        return this.memFunc.MEM_ReadUint16(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize + 6);
    }
    public uint MAP_BOSS_INFOBASE_GetDIFFICULTY(int nIndex)
    {
        return this.memFunc.MEM_ReadUint32(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize + 8);
    }
    public string MAP_BOSS_INFOBASE_GetREWARD_1(int nIndex)
    {
        // The stored value is a row number in the string table; a row out of range gives null.
        return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize + 12));
    }
    public string MAP_BOSS_INFOBASE_GetREWARD_2(int nIndex)
    {
        return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize + 14));
    }
    public string MAP_BOSS_INFOBASE_GetREWARD_3(int nIndex)
    {
        return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.MAP_BOSS_INFOBASE_pData, nIndex * this.MAP_BOSS_INFOBASE_nRecordSize + 16));
    }
    public static CExcelData_MAP_BOSS_INFO instance
    {
        get
        {
            // Created on first use; the object holds no data until Create runs.
            if (CExcelData_MAP_BOSS_INFO.m_Instance == null)
            {
                CExcelData_MAP_BOSS_INFO.m_Instance = new CExcelData_MAP_BOSS_INFO();
            }
            return CExcelData_MAP_BOSS_INFO.m_Instance;
        }
    }
    public bool Create()
    {
        // Sheet 0 is read once the trailer check step finishes; a MAC mismatch is reported through
        // IsValid, not through this result.
        return this.LoadGameData() && this.CreateGameData(0, out this.MAP_BOSS_INFOBASE_pData, ref this.MAP_BOSS_INFOBASE_nRecordCount, ref this.MAP_BOSS_INFOBASE_nRecordSize, ref this.MAP_BOSS_INFOBASE_nMAC);
    }
    private bool LoadGameData()
    {
        byte[] fileData;
        this.EXCELDATA_LoadFullFile(this.strDataFileName, out fileData);
        byte[] key = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            // The last 8 bytes are a 4-byte MAC in machine byte order, then a 4-byte key.
            key[i] = fileData[fileData.Length - 8 + i];
        }
        uint nMAC = BitConverter.ToUInt32(key, 0);
        for (int j = 0; j < 4; j++)
        {
            key[j] = fileData[fileData.Length - 4 + j];
        }
        this.CheckDataValid(fileData, fileData.Length - 8, nMAC, key);
        for (int k = 0; k < 4; k++)
        {
            // Mixing in random bytes makes the key differ on each run; it is used only for MACs
            // made and checked in memory.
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
        if (nSheetIndex >= 0 && this.EXCELDATA_pData != null)
        {
            byte[] buffer = this.EXCELDATA_pData;
            uint sheetCount = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
            // The sheet index must be below the count read from the first 2 bytes; otherwise
            // nothing is copied and false is returned.
            if (nSheetIndex < (long)((ulong)sheetCount))
            {
                this.memFunc.MEM_Skip_S(buffer, ref offset, nSheetIndex * 3);
                uint sheetStart = this.memFunc.MEM_ReadUint24_S(buffer, ref offset);
                uint sheetSize = this.memFunc.MEM_ReadUint24_S(buffer, ref offset) - sheetStart;
                offset = 0;
                // Skips the count and all sheetCount + 1 offsets, then the sheet's start offset,
                // to reach its 4-byte record count and 2-byte record size.
                this.memFunc.MEM_Skip_S(buffer, ref offset, 2 + 3 * ((int)sheetCount + 1));
                this.memFunc.MEM_Skip_S(buffer, ref offset, (int)sheetStart);
                pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(buffer, ref offset);
                pRecordSize = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
                ppGameData = new byte[pRecordCount * pRecordSize];
                Buffer.BlockCopy(buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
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
        if (nIndex < this.MEMORYTEXT_nRecordCount)
        {
            return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
        }
        return null;
    }
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int startPos = 4 + nIndex * 3;
        int endPos = 4 + (nIndex + 1) * 3;
        int length;
        // The first string begins 2 bytes after its table entry; later strings begin at their
        // entry.
        int textStart = (int)(this.memFunc.MEM_ReadUint24(pData, startPos + 0) + (uint)((nIndex != 0) ? 0 : 2));
        int byteCount = (int)this.memFunc.MEM_ReadUint24(pData, endPos + 0) - textStart;
        char[] buffer = new char[byteCount / 2];
        Buffer.BlockCopy(pData, textStart, buffer, 0, buffer.Length * 2);
        // Stops at the first carriage return, or at the end of the slot if there is none.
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
        fileSize = this.EXCELDATA_LoadFullFile(pName, out src);
        if (fileSize < 0)
        {
            return false;
        }
        ppData = new byte[fileSize];
        Buffer.BlockCopy(src, 0, ppData, 0, fileSize);
        offset = 0;
        // The string count comes from the first 4 bytes and is cut to 16 bits.
        pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(src, ref offset);
        return true;
    }
    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        // The asset path is "Data/" plus the name; a result that is not a TextAsset makes the cast
        // null, and the bytes access then throws.
        TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        Stream stream = new MemoryStream(textAsset.bytes);
        ppData = null;
        int length = (int)stream.Length;
        ppData = new byte[length];
        int pos = 0;
        while (stream.Position < stream.Length)
        {
            ppData[pos] = (byte)stream.ReadByte();
            pos++;
        }
        stream.Close();
        return length;
    }
}
