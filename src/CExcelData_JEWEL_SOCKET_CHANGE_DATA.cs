/*
 * Loads a binary table of fixed-size records and a separate string table from asset bundles, then
 * serves typed field reads by record index through a lazily created shared instance. Create must
 * run first. LoadGameData reads the whole file, checks its trailing MAC and derives the key
 * byBitmask. CreateGameData then copies sheet 0 out and MACs the copy with that key. CheckAllData
 * recomputes that MAC, so a changed in-memory copy clears bValid, while MEMORYTEXT_Create and
 * MEMORYTEXT_GetText handle the strings on their own.
 */
using UnityEngine;
using System.IO;
using System;

public class CExcelData_JEWEL_SOCKET_CHANGE_DATA
{
    /* generic data */
    private byte[]      EXCELDATA_pData = null;
    private byte[]      MEMORYTEXT_pData;
    private ushort      MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;

    private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();

    /// <summary>
    /// Key used for the MAC of the copied sheet. It is set by LoadGameData, which must run before
    /// CreateGameData computes that MAC.
    /// </summary>
    private byte[] byBitmask;
    /// <summary>
    /// Sticky validity flag: CheckDataValid ANDs every result into it, so one failed check keeps it
    /// false for the instance's lifetime.
    /// </summary>
    private bool bValid = true;

    public ushort       JEWEL_SOCKET_CHANGE_DATABASE_nRecordCount;
    public ushort       JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize;
    private byte[]      JEWEL_SOCKET_CHANGE_DATABASE_pData;
    private uint        JEWEL_SOCKET_CHANGE_DATABASE_nMAC;

    public CExcelData_JEWEL_SOCKET_CHANGE_DATA()
    {
        EXCELDATA_pData = null;
        strTextFileName = "text_JEWEL_SOCKET_CHANGE_DATA";
        strDataFileName = "gamedata_JEWEL_SOCKET_CHANGE_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Recomputes the MAC over the first len bytes with key and folds the comparison into
        // bValid. The return value is the accumulated flag, not only this check's result.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }
    public bool CheckAllData()
    {
        /*check all data valid external ex)archive*/
        JEWEL_SOCKET_CHANGE_DATABASE_CheckValid();
        return bValid;
    }
    public bool JEWEL_SOCKET_CHANGE_DATABASE_CheckValid()
    {
        // The length is record count times record size, which matches exactly the bytes
        // CreateGameData copied.
        return CheckDataValid(JEWEL_SOCKET_CHANGE_DATABASE_pData,
            JEWEL_SOCKET_CHANGE_DATABASE_nRecordCount * JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize,
            JEWEL_SOCKET_CHANGE_DATABASE_nMAC, byBitmask);
    }

	//[ 0]1 	GRADE				BYTE		
	//[ 1]1 	CHANGE_COUNT_MAX	BYTE		
	//[ 2]2 	CHANGE_CASH_PRICE	WORD		
	//[ 4]2 	CHANGE_INIT_STONE_INDEX	WORD		
	//[ 6]2 	CHANGE_INIT_PRICE	WORD		

    public byte JEWEL_SOCKET_CHANGE_DATABASE_GetGRADE(int nIndex)
    {
		// The read offset is nIndex times the record size plus the column offset from the layout
		// table. For example, with an 8-byte record, CHANGE_CASH_PRICE of record 3 is read at
		// 3*8+2 = 26.
		return memFunc.MEM_ReadUint8(JEWEL_SOCKET_CHANGE_DATABASE_pData, nIndex * JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize + 0 );
    }
    public byte JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_COUNT_MAX(int nIndex)
    {
		return memFunc.MEM_ReadUint8(JEWEL_SOCKET_CHANGE_DATABASE_pData, nIndex * JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize + 1 );
    }
    public ushort JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_CASH_PRICE(int nIndex)
    {
		return memFunc.MEM_ReadUint16(JEWEL_SOCKET_CHANGE_DATABASE_pData, nIndex * JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize + 2 );
    }
    public ushort JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_INIT_STONE_INDEX(int nIndex)
    {
		return memFunc.MEM_ReadUint16(JEWEL_SOCKET_CHANGE_DATABASE_pData, nIndex * JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize + 4 );
    }
    public ushort JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_INIT_PRICE(int nIndex)
    {
		return memFunc.MEM_ReadUint16(JEWEL_SOCKET_CHANGE_DATABASE_pData, nIndex * JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize + 6 );
    }
	

    /* for dynamic loading */
    private static CExcelData_JEWEL_SOCKET_CHANGE_DATA m_Instance;
    public static CExcelData_JEWEL_SOCKET_CHANGE_DATA instance
    {
        get
        {
            // The first access creates an empty instance without loading anything, so callers
            // still need Create before reading fields.
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_JEWEL_SOCKET_CHANGE_DATA();
            }

            return m_Instance;
        }
    }

    public bool Create()
    {
        // LoadGameData must come first because CreateGameData needs both EXCELDATA_pData and
        // byBitmask, which it sets.
        if (!LoadGameData())
            return false;
        if (!CreateGameData(0, out JEWEL_SOCKET_CHANGE_DATABASE_pData,
            ref JEWEL_SOCKET_CHANGE_DATABASE_nRecordCount, ref JEWEL_SOCKET_CHANGE_DATABASE_nRecordSize,
            ref JEWEL_SOCKET_CHANGE_DATABASE_nMAC))
            return false;

        return true;
    }

    bool LoadGameData()
    {
        byte[] data;
        // The file must be at least 8 bytes long. Its last 8 bytes hold a 4-byte MAC, read in
        // machine byte order, followed by a 4-byte key.
        EXCELDATA_LoadFullFile(strDataFileName, out data);

        byte[] temp = new byte[4];

        System.Int32 n32MAC;
        for (int i = 0; i < 4; i++)
            temp[i] = data[data.Length - 8 + i];
        n32MAC = BitConverter.ToInt32(temp, 0);

        for (int i = 0; i < 4; i++)
            temp[i] = data[data.Length - 4 + i];

        // This check covers every byte except the last 8. Its outcome only affects bValid;
        // LoadGameData returns true either way.
        CheckDataValid(data, data.Length - 8, (uint)n32MAC, temp);

        // Each key byte is XORed with its right neighbour and a random value from 0 to 254.
        // Because the loop updates in place, byte 3 mixes with the already changed byte 0.
        for (int i = 0; i < 4; i++)
            temp[i] = (byte)(temp[i] ^ temp[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));

        byBitmask = temp;
        EXCELDATA_pData = data;

        return true;
    }

    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint sheetCount, offset_start, offset_end;
        int nOffset = 0;
        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;

        byte[] data = EXCELDATA_pData;
        byte[] pData = data;

        // The header is a 2-byte sheet count followed by sheetCount + 1 three-byte offsets. Entry
        // nSheetIndex gives the sheet's start.
        sheetCount = memFunc.MEM_ReadUint16_S(pData, ref nOffset);
        if (nSheetIndex >= sheetCount)
            return false;

        memFunc.MEM_Skip_S(pData, ref nOffset, nSheetIndex * 3);
        offset_start = memFunc.MEM_ReadUint24_S(pData, ref nOffset);
        offset_end = memFunc.MEM_ReadUint24_S(pData, ref nOffset);

        nOffset = 0;
        // Offsets count from the end of the offset table. For example, with one sheet the table
        // spans bytes 2 to 7, so offset_start 0 puts the record count at bytes 8 to 11, the record
        // size at 12 to 13, and the records from byte 14.
        memFunc.MEM_Skip_S(pData, ref nOffset, 2 + 3 * ((int)sheetCount + 1) + (int)offset_start);
        // The 4-byte count is cast to ushort, which keeps only its low 16 bits.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref nOffset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref nOffset);
        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(pData, nOffset, ppGameData, 0, pRecordCount * pRecordSize);

        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText
            (strTextFileName,
            out MEMORYTEXT_pData,
            ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Indexes at or above the loaded count return null. Before MEMORYTEXT_Create the count is
        // 0, so every non-negative index returns null.
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }

    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // The text file starts with a 4-byte count, then 3-byte offsets. String n spans from entry
        // n to entry n+1.
        int cnt_start = 4 + nIndex * 3;
        int cnt_end = 4 + (nIndex + 1) * 3;
        int nCount = 0;

        uint offset_start = memFunc.MEM_ReadUint24(pData, cnt_start);
        uint offset_end = memFunc.MEM_ReadUint24(pData, cnt_end);

        // Only the first string skips 2 extra bytes at its start.
        if (nIndex == 0)
            offset_start += 2;
        nCount = (int)(offset_end - offset_start);

        // The bytes are taken as UTF-16 chars, so an odd byte count drops the last byte. For
        // example, offsets 10 and 20 give 5 chars.
        char[] buffer = new char[nCount / 2];
        Buffer.BlockCopy(pData, (int)offset_start, buffer, 0, buffer.Length * 2);

        // The text ends at the first carriage return, or at the end of the slice if there is none.
        int len = 0;
        for (; len < buffer.Length; len++)
        {
            if (buffer[len] == '\r')
                break;
        }

        char[] realBuffer = new char[len];
        Buffer.BlockCopy(buffer, 0, realBuffer, 0, realBuffer.Length * 2);
        return new string(realBuffer);
    }

    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nDataSize, nOffset;
        byte[] pData = null;
        ppData = null;

        nOffset = 0;
        nDataSize = 0;

        nDataSize = EXCELDATA_LoadFullFile(pName, out pData);
        if (nDataSize < 0)
            return false;

        ppData = new byte[nDataSize];
        Buffer.BlockCopy(pData, 0, ppData, 0, nDataSize);
        nOffset = 0;
        // Only the count is parsed here; the offsets are read again on each MEMORYTEXT_GetText
        // call.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref nOffset);

        return true;
    }

    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int data_block_size, idx;

        // If the lookup yields null or an object that is not a TextAsset, the as-cast gives null
        // and reading bytes throws.
        UnityEngine.TextAsset pDataBuffer = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
        var stream = new MemoryStream(pDataBuffer.bytes);
        ppData = null;
        data_block_size = (int)stream.Length;

        ppData = new byte[data_block_size];
        idx = 0;
        while (stream.Position < stream.Length)
        {
            ppData[idx] = (byte)stream.ReadByte();
            idx++;
        }
        stream.Close();
        return data_block_size;
    }
}
