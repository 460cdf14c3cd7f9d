/*
 * Exposes one table of fixed-size event-trigger records, read from a binary asset, through getters
 * that take a record index and return one column. Create loads the data file, checks the MAC
 * stored at its end, builds a random session key, copies sheet 0 into EVENT_TRIGGERBASE_pData and
 * stores a MAC of that copy under the key. Text columns hold a 16-bit index into a separate string
 * table that MEMORYTEXT_Create loads; until it runs, every text getter returns null for a
 * non-negative index. bValid collects the result of every MAC check and, once false, stays false.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_EVENT_TRIGGER
{
	/// <summary>
	/// Whole data file as loaded, trailing 8 bytes included; CreateGameData cuts the sheet out of
	/// it.
	/// </summary>
	byte[] EXCELDATA_pData;
	/// <summary>
	/// Whole string-table file: a 32-bit string count, then 3-byte offsets, then the text.
	/// </summary>
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;

	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Session key: the file's 4 key bytes mixed with random values in LoadGameData, so it differs
	/// from run to run. It is used both to compute the record MAC and to recheck it.
	/// </summary>
	byte[] byBitmask;
	bool bValid;

	public ushort EVENT_TRIGGERBASE_nRecordCount;
	public ushort EVENT_TRIGGERBASE_nRecordSize;
	byte[] EVENT_TRIGGERBASE_pData;
	/// <summary>
	/// MAC of the record block under byBitmask, taken once in CreateGameData;
	/// EVENT_TRIGGERBASE_CheckValid compares a fresh MAC against it.
	/// </summary>
	uint EVENT_TRIGGERBASE_nMAC;

	public CExcelData_EVENT_TRIGGER()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc ();
		strTextFileName = "text_EVENT_TRIGGER";
		strDataFileName = "gamedata_EVENT_TRIGGER";
	}

	public bool IsValid ()
	{
		return bValid;
	}
	
	/// <summary>
	/// bValid is ANDed in, so once any check fails it stays false for the life of the instance.
	/// bValid starts true in the constructor.
	/// </summary>
	bool CheckDataValid (byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid = bValid & (memFunc.MakeMAC (data, len, key) == nMAC);
	}

	public bool CheckAllData ()
	{
		// The return value is not needed because CheckDataValid already folds it into bValid.
		EVENT_TRIGGERBASE_CheckValid ();

		return bValid;
	}

	public bool EVENT_TRIGGERBASE_CheckValid ()
	{
		// The length is count * size, the same span that CreateGameData copied and hashed, so an
		// unchanged block matches the stored MAC.
		return CheckDataValid (EVENT_TRIGGERBASE_pData, 
		                       EVENT_TRIGGERBASE_nRecordCount * EVENT_TRIGGERBASE_nRecordSize,
		                       EVENT_TRIGGERBASE_nMAC,
		                       byBitmask);
	}

	/// <summary>
	/// Each getter reads at nIndex * record size plus a fixed column offset; e.g. record 2 with
	/// size 30 reads this field at byte 60. Offsets go up to 28 plus a 16-bit field, so these
	/// getters need records of at least 30 bytes. nIndex is not range checked here.
	/// </summary>
	public uint EVENT_TRIGGERBASE_GetSTAGE_INDEX (int nIndex)
	{
		return memFunc.MEM_ReadUint32 (EVENT_TRIGGERBASE_pData,
		                               nIndex * EVENT_TRIGGERBASE_nRecordSize + 0);
	}

	public byte EVENT_TRIGGERBASE_GetTRIGGER_IDNEX (int nIndex)
	{
		return memFunc.MEM_ReadUint8 (EVENT_TRIGGERBASE_pData,
		                              nIndex * EVENT_TRIGGERBASE_nRecordSize + 4);
	}

	public string EVENT_TRIGGERBASE_GetCONDITION_STATUS (int nIndex)
	{
		// Text columns store a 16-bit string index that MEMORYTEXT_GetText resolves; an index at
		// or past the string count yields null.
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 5));
	}

	public string EVENT_TRIGGERBASE_GetNOT_NOTE (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 7));
	}

	public string EVENT_TRIGGERBASE_GetCONDITION_TYPE (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 9));
	}

	public byte EVENT_TRIGGERBASE_GetCONDITION_KIND (int nIndex)
	{
		return memFunc.MEM_ReadUint8 (EVENT_TRIGGERBASE_pData,
		                              nIndex * EVENT_TRIGGERBASE_nRecordSize + 11);
	}

	public string EVENT_TRIGGERBASE_GetCONDITION_TARGET (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 12));
	}

	public string EVENT_TRIGGERBASE_GetCONDITION_AREA (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 14));
	}

	public ushort EVENT_TRIGGERBASE_GetCONDITION_VALUE (int nIndex)
	{
		return memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                               nIndex * EVENT_TRIGGERBASE_nRecordSize + 16);
	}

	public string EVENT_TRIGGERBASE_GetACTION_TYPE (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 18));
	}

	public ushort EVENT_TRIGGERBASE_GetACTION_KIND (int nIndex)
	{
		return memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                               nIndex * EVENT_TRIGGERBASE_nRecordSize + 20);
	}

	public string EVENT_TRIGGERBASE_GetACTION_TARGET (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 22));
	}

	public string EVENT_TRIGGERBASE_GetACTION_VALUE (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 24));
	}

	public string EVENT_TRIGGERBASE_GetTRIGGER_ON (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 26));
	}

	public string EVENT_TRIGGERBASE_GetTRIGGER_OFF (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (EVENT_TRIGGERBASE_pData,
		                                                        nIndex * EVENT_TRIGGERBASE_nRecordSize + 28));
	}
	
	static CExcelData_EVENT_TRIGGER m_Instance = null;
	public static CExcelData_EVENT_TRIGGER instance {
		get {
			// Created on first access with nothing loaded; callers still have to run Create and
			// MEMORYTEXT_Create.
			if (m_Instance == null) {
				m_Instance = new CExcelData_EVENT_TRIGGER ();
			}

			return m_Instance;
		}
	}

	public bool Create ()
	{
		// The order matters: CreateGameData reads EXCELDATA_pData and byBitmask, which only
		// LoadGameData sets.
		if (false == LoadGameData ()) {
			return false;
		}
		
		// Sheet 0 is the only sheet this class reads.
		if (false == CreateGameData (0,
		                            out EVENT_TRIGGERBASE_pData,
		                            ref EVENT_TRIGGERBASE_nRecordCount,
		                            ref EVENT_TRIGGERBASE_nRecordSize,
		                            ref EVENT_TRIGGERBASE_nMAC)) {
			return false;
		}
		return true;
	}

	private bool LoadGameData ()
	{
		byte[] pData;
		
		// The returned length is not used; pData.Length gives the size.
		EXCELDATA_LoadFullFile (strDataFileName, out pData);
		
		// The file ends with 8 bytes: a 32-bit MAC at length-8, decoded by BitConverter in machine
		// byte order, then 4 key bytes at length-4. The MAC covers everything before those 8
		// bytes.
		byte[] byPlus = new byte[4];
		uint nDataMAC;
		for (int i = 0; i < 4; ++i) {
			byPlus [i] = pData [pData.Length - 8 + i];
		}
		nDataMAC = BitConverter.ToUInt32 (byPlus, 0);
		
		for (int i = 0; i < 4; ++i) {
			byPlus [i] = pData [pData.Length - 4 + i];
		}
		
		// A mismatch clears bValid, but loading carries on and returns true; callers see the
		// outcome only through IsValid.
		CheckDataValid (pData, pData.Length - 8, nDataMAC, byPlus);
		// Each key byte is XORed with the next one (byte 3 with byte 0, which has already been
		// changed) and with a value from Random.Range(0, 255), which for ints is 0 to 254.
		for (int i = 0; i < 4; ++i) {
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
		
		// The header is a 16-bit sheet count followed by 3-byte sheet addresses, one more than the
		// sheet count. The addresses are measured from the end of that header.
		nSheetCount = memFunc.MEM_ReadUint16_S (pMemory, ref nPos);
		if (nSheetIndex >= nSheetCount)
			return false;
		memFunc.MEM_Skip_S (pMemory, ref nPos, nSheetIndex * 3);
		nAddress = memFunc.MEM_ReadUint24_S (pMemory, ref nPos);
		nNextAddress = memFunc.MEM_ReadUint24_S (pMemory, ref nPos) - nAddress;
		
		nPos = 0;
		// Example: 1 sheet with address 0 gives 2 + 2*3 + 0 = 8, so the count is read at byte 8,
		// the size at byte 12, and the records start at byte 14.
		memFunc.MEM_Skip_S (pMemory, ref nPos, 2 + 
		                    (int)(nSheetCount + 1) * 3 +
		                    (int)nAddress);
		// The count is stored as 32 bits but kept as a ushort, so counts above 65535 keep only
		// their low 16 bits.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pMemory, ref nPos);
		pRecordSize = memFunc.MEM_ReadUint16_S (pMemory, ref nPos);

		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy (pMemory, nPos, ppGameData, 0, pRecordCount * pRecordSize);

        // The MAC is taken on the copy with the session key, so it can only be rechecked within
        // this run.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
	}
	
	public bool MEMORYTEXT_Create ()
	{
		return EXCELDATA_LoadMemoryText (strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText (int nIndex)
	{
		// Before MEMORYTEXT_Create the count is 0, so every non-negative index returns null.
		if (nIndex < MEMORYTEXT_nRecordCount) {
			return EXCELDATA_GetMemoryText (MEMORYTEXT_pData, nIndex);
		}

		return null;
	}

	private string EXCELDATA_GetMemoryText (byte[] pData, int nIndex)
	{
		int nStart, nEnd, nTextCount = 0;
		int nPos;
		// The offset table starts after the 4-byte count. Entry i is where string i starts and
		// entry i+1 is where it ends, so n strings need n+1 entries.
		int nStartPoint = 4 + nIndex * 3;
		int nEndPoint = 4 + (nIndex + 1) * 3;

		nStart = (int)memFunc.MEM_ReadUint24 (pData, nStartPoint);
		nEnd = (int)memFunc.MEM_ReadUint24 (pData, nEndPoint);

		// The first string starts 2 bytes after its table offset.
		if (nIndex == 0) {
			nStart += 2;
		}
		nTextCount = nEnd - nStart;

		// nTextCount is a byte count, but the array is sized in chars, so the array is twice as
		// long as needed. BlockCopy fills only its first half. The string ends at the first 0x0D
		// char or, if none is found, at the end of the filled half.
		char[] text = new char[nTextCount];
		// BlockCopy moves raw bytes, so each 2-byte char is taken in the machine's byte order.
		Buffer.BlockCopy (pData, nStart, text, 0, nTextCount);
		for (nPos = 0; nPos < nTextCount / 2; ++nPos) {
			if (text [nPos] == 0x0d) {
				break;
			}
		}

		// Example: a 10-byte span holds 5 chars; if char 3 is 0x0D, the result holds chars 0 to 2.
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
		// Later lookups read this copy in ppData. The string count comes from the first 4 bytes,
		// truncated to a ushort.
		Buffer.BlockCopy (pBuf2, 0, ppData, 0, nFileLen);
		
		nPos = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pBuf2, ref nPos);
		
		return true;
	}

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nMemorySize, nPos;
        Stream stream;

        // The asset is looked up under "Data/" plus the given name and must be a TextAsset.
        TextAsset data = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        stream = new MemoryStream(data.bytes);
        ppData = null;
        nMemorySize = (int)stream.Length;
        ppData = new byte[nMemorySize];
        nPos = 0;
        // Copies one byte at a time, so ppData ends up equal to data.bytes.
        while (stream.Position < stream.Length)
        {
            ppData[nPos] = (byte)stream.ReadByte();
            nPos++;
        }
        stream.Close();
        return nMemorySize;
    }
}
