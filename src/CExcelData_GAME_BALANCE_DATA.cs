/*
 * Exposes a table of fixed-size balance records (an integer, a text column, a float and a note)
 * from a binary asset through index-based getters. Create loads the data file, checks its trailing
 * MAC, derives a random session key, copies sheet 0 out and stores a MAC of the copy.
 * GAME_BALANCE_DATABASE_CheckValid and CheckAllData later recompute that MAC and compare. Text
 * columns are indexes into a string table loaded by MEMORYTEXT_Create, which must run before any
 * text getter can return a value other than null. bValid starts true and becomes false for good
 * after any failed check.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_GAME_BALANCE_DATA
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;

	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Per-run key built with random bytes in LoadGameData; the stored MAC and every later check
	/// both use it.
	/// </summary>
	byte[] byBitmask;
	bool bValid;

	public ushort GAME_BALANCE_DATABASE_nRecordCount;
	public ushort GAME_BALANCE_DATABASE_nRecordSize;
	byte[] GAME_BALANCE_DATABASE_pData;
	/// <summary>
	/// Set by CreateGameData; a change to any byte of the record block makes the recomputed MAC
	/// differ from this value.
	/// </summary>
	uint GAME_BALANCE_DATABASE_nMAC;

	public CExcelData_GAME_BALANCE_DATA()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc ();
		strTextFileName = "text_GAME_BALANCE_DATA";
		strDataFileName = "gamedata_GAME_BALANCE_DATA";
	}

	public bool IsValid ()
	{
		return bValid;
	}
	
	bool CheckDataValid (byte[] data, int len, uint nMAC, byte[] key)
	{
		// ANDing keeps bValid false once any check has failed, even if later checks pass.
		return bValid = bValid & (memFunc.MakeMAC (data, len, key) == nMAC);
	}

	public bool CheckAllData ()
	{
		GAME_BALANCE_DATABASE_CheckValid ();

		return bValid;
	}

	public bool GAME_BALANCE_DATABASE_CheckValid ()
	{
		return CheckDataValid (GAME_BALANCE_DATABASE_pData, 
		                       GAME_BALANCE_DATABASE_nRecordCount * GAME_BALANCE_DATABASE_nRecordSize,
		                       GAME_BALANCE_DATABASE_nMAC,
		                       byBitmask);
	}

	public uint GAME_BALANCE_DATABASE_GetINDEX (int nIndex)
	{
		// Fields are read at nIndex * record size plus an offset; the offsets 0, 4, 6 and 10 used
		// here need records of at least 12 bytes.
		return memFunc.MEM_ReadUint32 (GAME_BALANCE_DATABASE_pData,
		                               nIndex * GAME_BALANCE_DATABASE_nRecordSize + 0);
	}

	public string GAME_BALANCE_DATABASE_GetCOEFFICIENT_TYPE (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (GAME_BALANCE_DATABASE_pData,
		                                                        nIndex * GAME_BALANCE_DATABASE_nRecordSize + 4));
	}

	public float GAME_BALANCE_DATABASE_GetCOEFFICIENT_DATA (int nIndex)
	{
		// A 32-bit float at offset 6, right after the 16-bit text index at offset 4.
		return memFunc.MEM_ReadFloat32 (GAME_BALANCE_DATABASE_pData,
		                                nIndex * GAME_BALANCE_DATABASE_nRecordSize + 6);
	}

	public string GAME_BALANCE_DATABASE_GetNOT_NOTE (int nIndex)
	{
		return MEMORYTEXT_GetText (memFunc.MEM_ReadUint16 (GAME_BALANCE_DATABASE_pData,
		                                                        nIndex * GAME_BALANCE_DATABASE_nRecordSize + 10));
	}
	
	static CExcelData_GAME_BALANCE_DATA m_Instance = null;
	public static CExcelData_GAME_BALANCE_DATA instance {
		get {
			if (m_Instance == null) {
				m_Instance = new CExcelData_GAME_BALANCE_DATA ();
			}

			return m_Instance;
		}
	}

	public bool Create ()
	{
		// LoadGameData sets EXCELDATA_pData and byBitmask, and CreateGameData needs both.
		if (false == LoadGameData ()) {
			return false;
		}
		
		if (false == CreateGameData (0,
		                            out GAME_BALANCE_DATABASE_pData,
		                            ref GAME_BALANCE_DATABASE_nRecordCount,
		                            ref GAME_BALANCE_DATABASE_nRecordSize,
		                            ref GAME_BALANCE_DATABASE_nMAC)) {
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
		// The last 8 bytes of the file are the MAC (at length-8) and the key bytes (at length-4);
		// the MAC covers all bytes before them.
		for (int i = 0; i < 4; ++i) {
			byPlus [i] = pData [pData.Length - 8 + i];
		}
		nDataMAC = BitConverter.ToUInt32 (byPlus, 0);
		
		for (int i = 0; i < 4; ++i) {
			byPlus [i] = pData [pData.Length - 4 + i];
		}
		
		// A failed check only clears bValid; loading goes on.
		CheckDataValid (pData, pData.Length - 8, nDataMAC, byPlus);
		for (int i = 0; i < 4; ++i) {
			// The key is remixed with random bytes, so byBitmask differs on every run.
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
		memFunc.MEM_Skip_S (pMemory, ref nPos, nSheetIndex * 3);
		nAddress = memFunc.MEM_ReadUint24_S (pMemory, ref nPos);
		nNextAddress = memFunc.MEM_ReadUint24_S (pMemory, ref nPos) - nAddress;
		
		nPos = 0;
		// Skips the 2-byte count and the (count + 1) 3-byte addresses, then the sheet's own
		// address; e.g. 3 sheets with address 40 gives 2 + 12 + 40 = 54.
		memFunc.MEM_Skip_S (pMemory, ref nPos, 2 + 
		                    (int)(nSheetCount + 1) * 3 +
		                    (int)nAddress);
		// The count is stored as 32 bits and truncated to a ushort.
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
		// Before MEMORYTEXT_Create the count is 0, so every non-negative index gives null.
		if (nIndex < MEMORYTEXT_nRecordCount) {
			return EXCELDATA_GetMemoryText (MEMORYTEXT_pData, nIndex);
		}

		return null;
	}

	private string EXCELDATA_GetMemoryText (byte[] pData, int nIndex)
	{
		int nStart, nEnd, nTextCount = 0;
		int nPos;
		int nStartPoint = 4 + nIndex * 3;
		int nEndPoint = 4 + (nIndex + 1) * 3;

		nStart = (int)memFunc.MEM_ReadUint24 (pData, nStartPoint);
		nEnd = (int)memFunc.MEM_ReadUint24 (pData, nEndPoint);

		if (nIndex == 0) {
			// String 0 starts 2 bytes past its table offset.
			nStart += 2;
		}
		nTextCount = nEnd - nStart;

		// Text is stored at 2 bytes per char, so an odd byte count loses its last byte; e.g. 11
		// bytes gives 5 chars.
		char[] text = new char[nTextCount / 2];
		Buffer.BlockCopy (pData, nStart, text, 0, text.Length * 2);
		// The string ends at the first 0x0D char, or at the end of the span if there is none.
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
		// The count is taken from the first 4 bytes of the file and truncated to a ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pBuf2, ref nPos);
		
		return true;
	}

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nMemorySize, nPos;
        Stream stream;

        // The asset comes from the asset bundle under "Data/" plus the name, read as a TextAsset.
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
