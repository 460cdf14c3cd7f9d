/*
 * Loads the reward stage table from a binary asset and returns each record's fields by fixed byte
 * offset, with one field resolved through a separate text asset. Create first reads the data file,
 * checks the MAC in its trailer and turns the trailer key into a random per-load key, then copies
 * sheet 0's records and keeps their MAC under that key for later checks. MEMORYTEXT_Create loads
 * the string table on its own, and string getters return null until it has run. Every check ANDs
 * into bValid, which never returns to true once cleared.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_REWARD_STAGE_DATA
{
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private MemFunction.CMemFunc memFunc;

	private byte[] byBitmask;

	private bool bValid;

	public ushort REWARD_STAGE_DATABASE_nRecordCount;

	public ushort REWARD_STAGE_DATABASE_nRecordSize;

	private byte[] REWARD_STAGE_DATABASE_pData;

	private uint REWARD_STAGE_DATABASE_nMAC;

	private static CExcelData_REWARD_STAGE_DATA m_Instance;

	public CExcelData_REWARD_STAGE_DATA()
	{
		this.EXCELDATA_pData = null;
		// Only CheckDataValid writes this after construction, and it can only turn it false.
		this.bValid = true;
		this.memFunc = new MemFunction.CMemFunc();
		this.strTextFileName = "text_REWARD_STAGE_DATA";
		this.strDataFileName = "gamedata_REWARD_STAGE_DATA";
	}

	public bool IsValid()
	{
		return this.bValid;
	}

	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The non-short-circuit `&` still runs MakeMAC when the flag is already false.
		this.bValid = (this.bValid & this.memFunc.MakeMAC(data, len, key) == nMAC);
		return this.bValid;
	}

	public bool CheckAllData()
	{
		this.REWARD_STAGE_DATABASE_CheckValid();
		return this.bValid;
	}

	public bool REWARD_STAGE_DATABASE_CheckValid()
	{
		// The length is RecordCount × RecordSize, the same span CreateGameData hashed, and
		// byBitmask must be the key from the same load or the values will not match.
		return this.CheckDataValid(this.REWARD_STAGE_DATABASE_pData, this.REWARD_STAGE_DATABASE_nRecordCount * this.REWARD_STAGE_DATABASE_nRecordSize, this.REWARD_STAGE_DATABASE_nMAC, this.byBitmask);
	}

	public ushort REWARD_STAGE_DATABASE_GetINDEX_GROUP(int nIndex)
	{
		// nIndex is not range-checked and must be below REWARD_STAGE_DATABASE_nRecordCount.
		// Layout: uint16 at 0 and 2, bytes at 4, 5 and 6, a uint16 text index at 7, bytes at 9 and
		// 10, so a record needs at least 11 bytes.
		return this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize);
	}

	public ushort REWARD_STAGE_DATABASE_GetSLOT_RATE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 2);
	}

	public byte REWARD_STAGE_DATABASE_GetITEM_TIER(int nIndex)
	{
		// Example: record 3 with RecordSize 11 starts at 33, so this reads byte 37.
		return this.memFunc.MEM_ReadUint8(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 4);
	}

	public byte REWARD_STAGE_DATABASE_GetITEM_GRADE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 5);
	}

	public byte REWARD_STAGE_DATABASE_GetPARTS_GROUP(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 6);
	}

	public string REWARD_STAGE_DATABASE_GetNOT_NOTE1(int nIndex)
	{
		// Returns null when the index is not below MEMORYTEXT_nRecordCount, which is 0 until
		// MEMORYTEXT_Create runs.
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 7));
	}

	public byte REWARD_STAGE_DATABASE_GetNOT_ROTATE_STAGE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 9);
	}

	public byte REWARD_STAGE_DATABASE_GetNOT_REWARD_LV(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.REWARD_STAGE_DATABASE_pData, nIndex * this.REWARD_STAGE_DATABASE_nRecordSize + 10);
	}

	public static CExcelData_REWARD_STAGE_DATA instance
	{
		get
		{
			if (CExcelData_REWARD_STAGE_DATA.m_Instance == null)
			{
				CExcelData_REWARD_STAGE_DATA.m_Instance = new CExcelData_REWARD_STAGE_DATA();
			}
			return CExcelData_REWARD_STAGE_DATA.m_Instance;
		}
	}

	public bool Create()
	{
		// LoadGameData must finish first, since it sets the buffer and the key that CreateGameData
		// reads.
		return this.LoadGameData() && this.CreateGameData(0, out this.REWARD_STAGE_DATABASE_pData, ref this.REWARD_STAGE_DATABASE_nRecordCount, ref this.REWARD_STAGE_DATABASE_nRecordSize, ref this.REWARD_STAGE_DATABASE_nMAC);
	}

	private bool LoadGameData()
	{
		byte[] fileData = null;
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out fileData);
		byte[] key = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			// The stored MAC is taken from the four bytes at Length−8 and the key from the last
			// four bytes.
			key[i] = fileData[fileData.Length - 8 + i];
		}
		uint nMAC = BitConverter.ToUInt32(key, 0);
		for (int j = 0; j < 4; j++)
		{
			key[j] = fileData[fileData.Length - 4 + j];
		}
		// A mismatch only clears bValid; the data is still kept and the method returns true.
		this.CheckDataValid(fileData, fileData.Length - 8, nMAC, key);
		for (int k = 0; k < 4; k++)
		{
			// Each byte is XORed with its next neighbour and a random byte; key[3] uses key[0] as
			// already changed in this loop.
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
		// Sheet table: a uint16 count, then count + 1 three-byte offsets; sheet n spans offset n
		// to offset n+1.
		uint sheetCount = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
		if (nSheetIndex >= (long)((ulong)sheetCount))
		{
			return false;
		}
		this.memFunc.MEM_Skip_S(buffer, ref offset, nSheetIndex * 3);
		uint sheetStart = this.memFunc.MEM_ReadUint24_S(buffer, ref offset);
		uint sheetSize = this.memFunc.MEM_ReadUint24_S(buffer, ref offset) - sheetStart;
		offset = 0;
		// The offsets are relative to the end of the header, so the body is at 2 + 3 × (sheetCount
		// + 1) + sheetStart; with two sheets and sheetStart 40 that is 49.
		this.memFunc.MEM_Skip_S(buffer, ref offset, (int)(2u + 3u * (sheetCount + 1u) + sheetStart));
		// The body starts with a uint32 record count, cut to 16 bits, then a uint16 record size.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(buffer, ref offset);
		pRecordSize = this.memFunc.MEM_ReadUint16_S(buffer, ref offset);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
		// This MAC is what REWARD_STAGE_DATABASE_CheckValid later compares against.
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
		Buffer.BlockCopy(pData, textStart, buffer, 0, buffer.Length * 2);
		length = 0;
		// Text ends at the first '\r' or the end of the entry; if char 4 of 6 is '\r', 4 chars are
		// returned.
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
		// The count comes from the first four bytes, cut to 16 bits; the whole file is kept so
		// table offsets stay file-relative.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(fileData, ref offset);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		// Fetches the asset named "Data/" plus pName via AssetBundleManager and copies its bytes
		// one at a time into a new array, returning the length.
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
