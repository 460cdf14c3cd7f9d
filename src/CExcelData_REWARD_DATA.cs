/*
 * Loads one table of reward records from a binary asset and serves each record's fields by fixed
 * byte offset, resolving some fields to strings through a second text asset. Create reads the data
 * file, checks its trailing MAC and derives a per-load key, then copies sheet 0's record block and
 * stores a MAC of it made with that key. MEMORYTEXT_Create loads the text file separately and must
 * run before any string getter can return text. All checks AND into one flag, so IsValid and
 * CheckAllData report whether any check so far has failed.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_REWARD_DATA
{
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private MemFunction.CMemFunc memFunc;

	private byte[] byBitmask;

	private bool bValid;

	public ushort REWARD_DATABASE_nRecordCount;

	public ushort REWARD_DATABASE_nRecordSize;

	private byte[] REWARD_DATABASE_pData;

	private uint REWARD_DATABASE_nMAC;

	private static CExcelData_REWARD_DATA m_Instance;

	public CExcelData_REWARD_DATA()
	{
		this.EXCELDATA_pData = null;
		// Starts true because CheckDataValid can only clear it; after one failed comparison it
		// stays false for this instance.
		this.bValid = true;
		this.memFunc = new MemFunction.CMemFunc();
		this.strTextFileName = "text_REWARD_DATA";
		this.strDataFileName = "gamedata_REWARD_DATA";
	}

	public bool IsValid()
	{
		return this.bValid;
	}

	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// `&` does not short-circuit, so MakeMAC is computed even when the flag is already false.
		this.bValid = (this.bValid & this.memFunc.MakeMAC(data, len, key) == nMAC);
		return this.bValid;
	}

	public bool CheckAllData()
	{
		this.REWARD_DATABASE_CheckValid();
		return this.bValid;
	}

	public bool REWARD_DATABASE_CheckValid()
	{
		// Recomputes the MAC over RecordCount × RecordSize bytes with byBitmask and compares it
		// with the value CreateGameData stored, so Create must have run first.
		return this.CheckDataValid(this.REWARD_DATABASE_pData, this.REWARD_DATABASE_nRecordCount * this.REWARD_DATABASE_nRecordSize, this.REWARD_DATABASE_nMAC, this.byBitmask);
	}

	/// <summary>
	/// No range check: nIndex must be below REWARD_DATABASE_nRecordCount. Record layout is a uint16
	/// at 0, a byte at 2, a uint16 at 3, and three uint16 text indices at 5, 7 and 9.
	/// </summary>
	public ushort REWARD_DATABASE_GetINDEX_GROUP(int nIndex)
	{
		return this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * this.REWARD_DATABASE_nRecordSize);
	}

	public byte REWARD_DATABASE_GetSLOT_GROUP_TYPE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.REWARD_DATABASE_pData, nIndex * this.REWARD_DATABASE_nRecordSize + 2);
	}

	public ushort REWARD_DATABASE_GetSLOT_LATE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * this.REWARD_DATABASE_nRecordSize + 3);
	}

	public string REWARD_DATABASE_GetCLASS_KIND1(int nIndex)
	{
		// The uint16 is a text index, e.g. record 2 with RecordSize 11 reads at 22 + 5 = 27; the
		// result is null if that index is not below the text count, as on every call before
		// MEMORYTEXT_Create.
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * this.REWARD_DATABASE_nRecordSize + 5));
	}

	public string REWARD_DATABASE_GetCLASS_KIND2(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * this.REWARD_DATABASE_nRecordSize + 7));
	}

	public string REWARD_DATABASE_GetNOT_NOTE1(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * this.REWARD_DATABASE_nRecordSize + 9));
	}

	public static CExcelData_REWARD_DATA instance
	{
		get
		{
			// Created on first access; the constructor loads nothing, so Create and
			// MEMORYTEXT_Create are still needed.
			if (CExcelData_REWARD_DATA.m_Instance == null)
			{
				CExcelData_REWARD_DATA.m_Instance = new CExcelData_REWARD_DATA();
			}
			return CExcelData_REWARD_DATA.m_Instance;
		}
	}

	public bool Create()
	{
		// `&&` fixes the order: LoadGameData must set EXCELDATA_pData and byBitmask before
		// CreateGameData reads them.
		return this.LoadGameData() && this.CreateGameData(0, out this.REWARD_DATABASE_pData, ref this.REWARD_DATABASE_nRecordCount, ref this.REWARD_DATABASE_nRecordSize, ref this.REWARD_DATABASE_nMAC);
	}

	private bool LoadGameData()
	{
		byte[] fileData = null;
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out fileData);
		byte[] key = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			// The file ends in an 8-byte trailer: the stored MAC in bytes Length−8 to Length−5 and
			// the key used for it in Length−4 to Length−1.
			key[i] = fileData[fileData.Length - 8 + i];
		}
		uint nMAC = BitConverter.ToUInt32(key, 0);
		for (int j = 0; j < 4; j++)
		{
			key[j] = fileData[fileData.Length - 4 + j];
		}
		// Covers everything but the trailer; a mismatch only clears bValid, and loading continues
		// and returns true.
		this.CheckDataValid(fileData, fileData.Length - 8, nMAC, key);
		for (int k = 0; k < 4; k++)
		{
			// Changed in place, so key[3] mixes with the already changed key[0]; with the random
			// byte, MACs made from byBitmask only match within this load.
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
		// Skips the header of a uint16 sheet count plus sheetCount + 1 three-byte offsets, then
		// sheetStart. Example: sheetCount 1, sheetStart 0 gives 2 + 6 + 0 = 8, so the count is at
		// 8, the size at 12 and records start at 14.
		this.memFunc.MEM_Skip_S(buffer, ref offset, (int)(2u + 3u * (sheetCount + 1u) + sheetStart));
		// Only the low 16 bits of the count are kept.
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
		// The text file holds a uint32 count, then three-byte offsets from byte 4; entry n spans
		// offset n to offset n+1.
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
		// Copies raw bytes two per char, dropping an odd last byte; offsets 10 and 20 give 5
		// chars.
		Buffer.BlockCopy(pData, textStart, buffer, 0, buffer.Length * 2);
		length = 0;
		// The string stops at the first '\r', or else runs to the end of the entry.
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
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(fileData, ref offset);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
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
