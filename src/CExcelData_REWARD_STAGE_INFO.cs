/*
 * Holds the reward stage info table, loaded from a binary asset, and reads each record's uint32
 * index and two text fields by fixed offset. Create loads the data file, checks its trailer MAC,
 * makes a random per-load key, then copies sheet 0's records and stores their MAC under that key.
 * Strings come from a separate text table loaded by MEMORYTEXT_Create. Validity is one flag that
 * each check can only clear.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_REWARD_STAGE_INFO
{
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private MemFunction.CMemFunc memFunc;

	private byte[] byBitmask;

	private bool bValid;

	public ushort REWARD_STAGE_INFOBASE_nRecordCount;

	public ushort REWARD_STAGE_INFOBASE_nRecordSize;

	private byte[] REWARD_STAGE_INFOBASE_pData;

	private uint REWARD_STAGE_INFOBASE_nMAC;

	private static CExcelData_REWARD_STAGE_INFO m_Instance;

	public CExcelData_REWARD_STAGE_INFO()
	{
		this.EXCELDATA_pData = null;
		// Stays true until a MAC comparison fails, then stays false.
		this.bValid = true;
		this.memFunc = new MemFunction.CMemFunc();
		this.strTextFileName = "text_REWARD_STAGE_INFO";
		this.strDataFileName = "gamedata_REWARD_STAGE_INFO";
	}

	public bool IsValid()
	{
		return this.bValid;
	}

	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		this.bValid = (this.bValid & this.memFunc.MakeMAC(data, len, key) == nMAC);
		return this.bValid;
	}

	public bool CheckAllData()
	{
		this.REWARD_STAGE_INFOBASE_CheckValid();
		return this.bValid;
	}

	public bool REWARD_STAGE_INFOBASE_CheckValid()
	{
		// Compares a fresh MAC of the RecordCount × RecordSize record block with the one
		// CreateGameData stored.
		return this.CheckDataValid(this.REWARD_STAGE_INFOBASE_pData, this.REWARD_STAGE_INFOBASE_nRecordCount * this.REWARD_STAGE_INFOBASE_nRecordSize, this.REWARD_STAGE_INFOBASE_nMAC, this.byBitmask);
	}

	public uint REWARD_STAGE_INFOBASE_GetINDEX(int nIndex)
	{
		// No bounds check: nIndex must be below REWARD_STAGE_INFOBASE_nRecordCount. Layout is a
		// uint32 at 0 and uint16 text indices at 4 and 6.
		return this.memFunc.MEM_ReadUint32(this.REWARD_STAGE_INFOBASE_pData, nIndex * this.REWARD_STAGE_INFOBASE_nRecordSize);
	}

	public string REWARD_STAGE_INFOBASE_GetREWARD_CLASS_1(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_INFOBASE_pData, nIndex * this.REWARD_STAGE_INFOBASE_nRecordSize + 4));
	}

	public string REWARD_STAGE_INFOBASE_GetREWARD_CLASS_2(int nIndex)
	{
		// Example: record 1 with RecordSize 8 reads the text index at 8 + 6 = 14, and the result
		// is null if that index is not below the text count.
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_INFOBASE_pData, nIndex * this.REWARD_STAGE_INFOBASE_nRecordSize + 6));
	}

	public static CExcelData_REWARD_STAGE_INFO instance
	{
		get
		{
			// Created lazily without loading; Create and MEMORYTEXT_Create must still be called.
			if (CExcelData_REWARD_STAGE_INFO.m_Instance == null)
			{
				CExcelData_REWARD_STAGE_INFO.m_Instance = new CExcelData_REWARD_STAGE_INFO();
			}
			return CExcelData_REWARD_STAGE_INFO.m_Instance;
		}
	}

	public bool Create()
	{
		// The `&&` ensures the file and byBitmask exist before the sheet is copied and hashed.
		return this.LoadGameData() && this.CreateGameData(0, out this.REWARD_STAGE_INFOBASE_pData, ref this.REWARD_STAGE_INFOBASE_nRecordCount, ref this.REWARD_STAGE_INFOBASE_nRecordSize, ref this.REWARD_STAGE_INFOBASE_nMAC);
	}

	private bool LoadGameData()
	{
		byte[] fileData = null;
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out fileData);
		byte[] key = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			key[i] = fileData[fileData.Length - 8 + i];
		}
		uint nMAC = BitConverter.ToUInt32(key, 0);
		for (int j = 0; j < 4; j++)
		{
			key[j] = fileData[fileData.Length - 4 + j];
		}
		// Checks all bytes except the 8-byte trailer against the MAC stored at Length−8, using the
		// key in the last four bytes; failure only clears bValid.
		this.CheckDataValid(fileData, fileData.Length - 8, nMAC, key);
		for (int k = 0; k < 4; k++)
		{
			// Changed in place, so the last byte mixes with the new key[0]; the random byte makes
			// byBitmask differ on every load.
			key[k] = (byte)(key[k] ^ key[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		this.byBitmask = key;
		this.EXCELDATA_pData = fileData;
		return true;
	}

	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		ppGameData = null;
		if (nSheetIndex < 0 || this.EXCELDATA_pData == null)
		{
			return false;
		}
		byte[] buffer = this.EXCELDATA_pData;
		int offset = 0;
		uint sheetCount = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
		if (nSheetIndex >= (long)((ulong)sheetCount))
		{
			return false;
		}
		this.memFunc.MEM_Skip_S(buffer, ref offset, nSheetIndex * 3);
		uint sheetStart = this.memFunc.MEM_ReadUint24_S(buffer, ref offset);
		uint sheetSize = this.memFunc.MEM_ReadUint24_S(buffer, ref offset) - sheetStart;
		offset = 0;
		// Jumps past the uint16 sheet count and sheetCount + 1 three-byte offsets to this sheet's
		// body; with one sheet at start 0 that is byte 8.
		this.memFunc.MEM_Skip_S(buffer, ref offset, (int)(2u + 3u * (sheetCount + 1u) + sheetStart));
		// The uint32 count is cut to 16 bits; the uint16 record size follows, then the records.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(buffer, ref offset);
		pRecordSize = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
		pMAC = this.memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, this.byBitmask);
		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return this.EXCELDATA_LoadMemoryText(this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (this.MEMORYTEXT_nRecordCount > nIndex)
		{
			return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
		}
		return null;
	}

	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// Entry n's text spans the three-byte offsets at 4 + 3n and 4 + 3(n + 1).
		int startPos = 4 + nIndex * 3;
		int endPos = 4 + (nIndex + 1) * 3;
		int byteCount = 0;
		int length;
		int textStart = (int)this.memFunc.MEM_ReadUint24(pData, startPos);
		int textEnd = (int)this.memFunc.MEM_ReadUint24(pData, endPos);
		if (nIndex == 0)
		{
			textStart += 2;
		}
		byteCount = textEnd - textStart;
		char[] buffer = new char[byteCount / 2];
		// Copies raw bytes two per char, so 12 bytes give 6 chars and an odd byte is dropped.
		Buffer.BlockCopy(pData, textStart, buffer, 0, buffer.Length * 2);
		length = 0;
		// Cuts the text at the first '\r'.
		while (length < buffer.Length && buffer[length] != '\r')
		{
			length++;
		}
		char[] chars = new char[length];
		Buffer.BlockCopy(buffer, 0, chars, 0, chars.Length * 2);
		return new string(chars);
	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int fileSize;
		byte[] fileData = null;
		ppData = null;
		int offset = 0;
		fileSize = 0;
		fileSize = this.EXCELDATA_LoadFullFile(pName, out fileData);
		if (fileSize < 0)
		{
			return false;
		}
		ppData = new byte[fileSize];
		Buffer.BlockCopy(fileData, 0, ppData, 0, fileSize);
		offset = 0;
		// The text count is the first four bytes, cut to 16 bits.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(fileData, ref offset);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		// Reads the "Data/" asset through AssetBundleManager into a new byte array and returns its
		// length.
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
