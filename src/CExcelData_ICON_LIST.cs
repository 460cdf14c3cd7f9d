/*
 * Exposes a table of fixed-size icon records, an integer id plus five text columns, from a binary
 * asset through getters indexed by record. Create reads the data file, checks its trailing MAC,
 * makes a random per-run key, copies sheet 0 into ICON_LISTBASE_pData and stores a MAC of the copy
 * under that key. ICON_LISTBASE_CheckValid recomputes the MAC to detect any change to those bytes,
 * and bValid keeps every check's result. Each text column holds a 16-bit index into the string
 * table that MEMORYTEXT_Create loads separately.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_ICON_LIST
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;

	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Random per-run key from LoadGameData, shared by the MAC made in CreateGameData and every
	/// later check.
	/// </summary>
	byte[] byBitmask;
	bool bValid;

	public ushort ICON_LISTBASE_nRecordCount;
	public ushort ICON_LISTBASE_nRecordSize;
	byte[] ICON_LISTBASE_pData;
	/// <summary>
	/// Record-block MAC under byBitmask, computed once at Create.
	/// </summary>
	uint ICON_LISTBASE_nMAC;

	public CExcelData_ICON_LIST()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc ();
		strTextFileName = "text_ICON_LIST";
		strDataFileName = "gamedata_ICON_LIST";
	}

	public bool IsValid ()
	{
		return bValid;
	}
	
	bool CheckDataValid (byte[] data, int len, uint nMAC, byte[] key)
	{
		// bValid is ANDed, so one failure keeps it false for this instance.
		return bValid = bValid & (memFunc.MakeMAC (data, len, key) == nMAC);
	}

	public bool CheckAllData ()
	{
		// Its result is already folded into bValid, which is returned.
		ICON_LISTBASE_CheckValid ();

		return bValid;
	}

	public bool ICON_LISTBASE_CheckValid ()
	{
		return CheckDataValid (ICON_LISTBASE_pData, 
		                       ICON_LISTBASE_nRecordCount * ICON_LISTBASE_nRecordSize,
		                       ICON_LISTBASE_nMAC,
		                       byBitmask);
	}

	public uint ICON_LISTBASE_GetINDEX (int nIndex)
	{
		// Fields are read at nIndex * record size plus an offset; offsets up to 12 plus a 16-bit
		// field need records of at least 14 bytes. E.g. record 3 with size 14 reads this field at
		// byte 42.
		return memFunc.MEM_ReadUint32 (ICON_LISTBASE_pData,
		                               nIndex * ICON_LISTBASE_nRecordSize + 0);
	}

	public string ICON_LISTBASE_GetATLAS_NAME (int nIndex)
	{
		// The stored 16-bit value is a string index; an index at or past the string count, or any
		// index before MEMORYTEXT_Create runs, gives null.
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (ICON_LISTBASE_pData,
		                                                        nIndex * ICON_LISTBASE_nRecordSize + 4));
	}

	public string ICON_LISTBASE_GetSPRITE_NAME (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (ICON_LISTBASE_pData,
		                                                        nIndex * ICON_LISTBASE_nRecordSize + 6));
	}

	public string ICON_LISTBASE_GetNOT_DOCUMENT (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (ICON_LISTBASE_pData,
		                                                        nIndex * ICON_LISTBASE_nRecordSize + 8));
	}

	public string ICON_LISTBASE_GetNOT_DOCUMENT1 (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (ICON_LISTBASE_pData,
		                                                        nIndex * ICON_LISTBASE_nRecordSize + 10));
	}

	public string ICON_LISTBASE_GetNOT_MEMO1 (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (ICON_LISTBASE_pData,
		                                                        nIndex * ICON_LISTBASE_nRecordSize + 12));
	}
	
	static CExcelData_ICON_LIST m_Instance = null;
	public static CExcelData_ICON_LIST instance {
		get {
			if (m_Instance == null) {
				m_Instance = new CExcelData_ICON_LIST ();
			}

			return m_Instance;
		}
	}

	public bool Create ()
	{
		// Must come first: it sets the file bytes and the key that CreateGameData uses.
		if (false == LoadGameData ()) {
			return false;
		}
		
		if (false == CreateGameData (0,
		                            out ICON_LISTBASE_pData,
		                            ref ICON_LISTBASE_nRecordCount,
		                            ref ICON_LISTBASE_nRecordSize,
		                            ref ICON_LISTBASE_nMAC)) {
			return false;
		}
		return true;
	}

	private bool LoadGameData ()
	{
		byte[] pData;
		
		EXCELDATA_LoadFullFile (strDataFileName, out pData);
		
		byte[] byPlus = new byte[4];
		uint nDataMAC;
		for (int i = 0; i < 4; ++i) {
			// The file ends with a 4-byte MAC then 4 key bytes; the MAC covers everything before
			// these 8 bytes.
			byPlus [i] = pData [pData.Length - 8 + i];
		}
		nDataMAC = BitConverter.ToUInt32 (byPlus, 0);
		
		for (int i = 0; i < 4; ++i) {
			byPlus [i] = pData [pData.Length - 4 + i];
		}
		
		// A mismatch clears bValid without stopping the load.
		CheckDataValid (pData, pData.Length - 8, nDataMAC, byPlus);
		for (int i = 0; i < 4; ++i) {
			// Each byte is XORed with the following one, where byte 3 uses the already changed
			// byte 0, and with a random 0 to 254 value.
			byPlus [i] = (byte)(byPlus [i] ^ byPlus [(i + 1) % 4] ^ (byte)UnityEngine.Random.Range (0, 255)); // XOR
		}

		byBitmask = byPlus;
		EXCELDATA_pData = pData;

        return true;
	}

	private bool CreateGameData (int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		uint nSheetCount, nAddress, nNextAddress;
		byte[] pData, pMemory;
		int nPos = 0;
		
		ppGameData = null;
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;
		
		pData = EXCELDATA_pData;
		pMemory = pData;
		
		nSheetCount = memFunc.MEM_ReadUint16_S (pMemory, ref nPos);
		if (nSheetIndex >= nSheetCount)
			return false;
		// Moves to the 3-byte address of the requested sheet in the table that follows the 16-bit
		// count.
		memFunc.MEM_Skip_S (pMemory, ref nPos, nSheetIndex * 3);
		nAddress = memFunc.MEM_ReadUint24_S (pMemory, ref nPos);
		nNextAddress = memFunc.MEM_ReadUint24_S (pMemory, ref nPos) - nAddress;
		
		nPos = 0;
		// The sheet data begins after the 2-byte count and (count + 1) addresses; e.g. 2 sheets
		// with address 0 gives 2 + 9 = 11.
		memFunc.MEM_Skip_S (pMemory, ref nPos, 2 + 
		                    (int)(nSheetCount + 1) * 3 +
		                    (int)nAddress);
		// The count is read as 32 bits and truncated to 16, then the 16-bit record size follows.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pMemory, ref nPos);
		pRecordSize = memFunc.MEM_ReadUint16_S (pMemory, ref nPos);

		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy (pMemory, nPos, ppGameData, 0, pRecordCount * pRecordSize);

        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
	}
	
	public bool MEMORYTEXT_Create ()
	{
		return EXCELDATA_LoadMemoryText (strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText (int nIndex)
	{
		// With no string table loaded the count is 0, so this returns null.
		if (nIndex < MEMORYTEXT_nRecordCount) {
			return EXCELDATA_GetMemoryText (MEMORYTEXT_pData, nIndex);
		}

		return null;
	}

	private string EXCELDATA_GetMemoryText (byte[] pData, int nIndex)
	{
		int nStart, nEnd, nTextCount = 0;
		int nPos;
		// Offsets are 3-byte entries after the 4-byte count; string i spans from entry i to entry
		// i+1.
		int nStartPoint = 4 + nIndex * 3;
		int nEndPoint = 4 + (nIndex + 1) * 3;

		nStart = (int)memFunc.MEM_ReadUint24 (pData, nStartPoint);
		nEnd = (int)memFunc.MEM_ReadUint24 (pData, nEndPoint);

		// String 0 is read from 2 bytes after its offset.
		if (nIndex == 0) {
			nStart += 2;
		}
		nTextCount = nEnd - nStart;

		// Two bytes per char; a byte count of 7 yields 3 chars and drops the last byte.
		char[] text = new char[nTextCount / 2];
		Buffer.BlockCopy (pData, nStart, text, 0, text.Length * 2);
		// Stops at the first 0x0D char; otherwise the whole span is kept.
		for (nPos = 0; nPos < text.Length; ++nPos) {
			if (text [nPos] == 0x0d) {
				break;
			}
		}

		char[] newText = new char[nPos];
		Buffer.BlockCopy (text, 0, newText, 0, newText.Length * 2);
		return new string (newText);
	}

	private bool EXCELDATA_LoadMemoryText (string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nFileLen, nPos = 0;
		byte[] pBuf2 = null;
		
		ppData = null;
		nPos = 0;
        nFileLen = 0;

        nFileLen = EXCELDATA_LoadFullFile(pName, out pBuf2);
		if (nFileLen < 0)
			return false;
		
		ppData = new byte[nFileLen];
		Buffer.BlockCopy (pBuf2, 0, ppData, 0, nFileLen);
		
		nPos = 0;
		// The string count comes from the first 4 bytes, truncated to a ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pBuf2, ref nPos);
		
		return true;
	}

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nMemorySize, nPos;
        Stream stream;

        // Loaded from the asset bundle as "Data/" plus the name and read as a TextAsset.
        TextAsset data = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        stream = new MemoryStream(data.bytes);
        ppData = null;
        nMemorySize = (int)stream.Length;
        ppData = new byte[nMemorySize];
        nPos = 0;
        while (stream.Position < stream.Length)
        {
            ppData[nPos] = (byte)stream.ReadByte();
            nPos++;
        }
        stream.Close();
        return nMemorySize;
    }
}
