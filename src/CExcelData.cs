/*
 * Three lazily created singletons, built almost the same way, each load one binary record table
 * and one string table from an asset bundle and expose typed readers for each record field. Create
 * must run first: LoadGameData reads the data file, folds its trailing checksum into bValid and
 * derives a 4-byte bitmask for this run, and CreateGameData then copies sheet 0's fixed-size
 * records into their own buffer and stores a MAC of them made with that bitmask. MEMORYTEXT_Create
 * loads the string table separately, and string getters resolve a 16-bit index from the record
 * against it. A failed check keeps bValid false from then on.
 */
using MemFunction;
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Records are fixed-size and every getter reads at a fixed byte offset. The furthest field is a
/// 16-bit index at 49, ending at byte 51, so the record size read from the file must be at least 51
/// for reads of the last record to stay inside the buffer.
/// </summary>
public class CExcelData_ITEM_MAKE_DATA
{
	/// <summary>
	/// Holds the whole data file, including its two trailing 4-byte words. CreateGameData reads
	/// this buffer again after LoadGameData stores it.
	/// </summary>
	private byte[] EXCELDATA_pData;

	/// <summary>
	/// Raw string-table file. The count below stays 0 until MEMORYTEXT_Create runs, so every string
	/// getter returns null before then.
	/// </summary>
	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private CMemFunc memFunc;

	/// <summary>
	/// Key derived once per run in LoadGameData. The record MAC is made and later rechecked with
	/// this same key, so it must not change between Create and CheckAllData.
	/// </summary>
	private byte[] byBitmask;

	/// <summary>
	/// Starts true and is only ever ANDed with check results, so once a check fails it stays false
	/// for the life of the instance.
	/// </summary>
	private bool bValid;

	/// <summary>
	/// These public fields set the MAC length in ITEM_MAKE_DATABASE_CheckValid, so writing to them
	/// makes later checks fail.
	/// </summary>
	public ushort ITEM_MAKE_DATABASE_nRecordCount;

	public ushort ITEM_MAKE_DATABASE_nRecordSize;

	private byte[] ITEM_MAKE_DATABASE_pData;

	/// <summary>
	/// MAC over the copied record bytes, computed when CreateGameData runs.
	/// </summary>
	private uint ITEM_MAKE_DATABASE_nMAC;

	private static CExcelData_ITEM_MAKE_DATA m_Instance;

	public CExcelData_ITEM_MAKE_DATA()
	{
		this.EXCELDATA_pData = null;
		this.bValid = true;
		this.memFunc = new CMemFunc();
		this.strTextFileName = "text_ITEM_MAKE_DATA";
		this.strDataFileName = "gamedata_ITEM_MAKE_DATA";
	}

	public bool IsValid()
	{
		return this.bValid;
	}

	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// The non-short-circuit & still calls MakeMAC when bValid is already false. The result
		// only ever lowers the flag.
		this.bValid = (this.bValid & this.memFunc.MakeMAC(data, len, key) == nMAC);
		return this.bValid;
	}

	public bool CheckAllData()
	{
		// The return value is ignored because the result is carried in bValid.
		this.ITEM_MAKE_DATABASE_CheckValid();
		return this.bValid;
	}

	public bool ITEM_MAKE_DATABASE_CheckValid()
	{
		// The checked length is count times size; for example, 100 records of 51 bytes gives 5100
		// bytes.
		return this.CheckDataValid(this.ITEM_MAKE_DATABASE_pData, this.ITEM_MAKE_DATABASE_nRecordCount * this.ITEM_MAKE_DATABASE_nRecordSize, this.ITEM_MAKE_DATABASE_nMAC, this.byBitmask);
	}

	public uint ITEM_MAKE_DATABASE_GetINDEX(int nIndex)
	{
		// Fields sit at nIndex * recordSize + field offset; for example, record 3 with a 51-byte
		// size starts at 153. nIndex is not range-checked here.
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 0);
	}

	public uint ITEM_MAKE_DATABASE_GetMAKE_ITEM(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 4);
	}

	public uint ITEM_MAKE_DATABASE_GetMAKE_ITEM_2(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 8);
	}

	public string ITEM_MAKE_DATABASE_GetNOT_NAME(int nIndex)
	{
		// The record stores only a 16-bit index into the string table. An index at or past the
		// table's count yields null.
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 12));
	}

	public string ITEM_MAKE_DATABASE_GetNOT_TIER(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 14));
	}

	public byte ITEM_MAKE_DATABASE_GetITEM_SUBKIND(int nIndex)
	{
		// A single byte sits at 16, so the next 32-bit field starts at the unaligned offset 17.
		return this.memFunc.MEM_ReadUint8(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 16);
	}

	public uint ITEM_MAKE_DATABASE_GetMAKE_PRICE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 17);
	}

	public uint ITEM_MAKE_DATABASE_GetNOT_MATERIAL_1(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 21);
	}

	public uint ITEM_MAKE_DATABASE_GetNOT_MATERIAL_1_COUNT(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 25);
	}

	public string ITEM_MAKE_DATABASE_GetMATERIAL_ITME_1(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 29));
	}

	public uint ITEM_MAKE_DATABASE_GetNOT_MATERIAL_2(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 31);
	}

	public uint ITEM_MAKE_DATABASE_GetNOT_MATERIAL_2_COUNT(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 35);
	}

	public string ITEM_MAKE_DATABASE_GetMATERIAL_ITME_2(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 39));
	}

	public uint ITEM_MAKE_DATABASE_GetNOT_MATERIAL_3(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 41);
	}

	public uint ITEM_MAKE_DATABASE_GetNOT_MATERIAL_3_COUNT(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 45);
	}

	public string ITEM_MAKE_DATABASE_GetMATERIAL_ITME_3(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MAKE_DATABASE_pData, nIndex * this.ITEM_MAKE_DATABASE_nRecordSize + 49));
	}

	public static CExcelData_ITEM_MAKE_DATA instance
	{
		get
		{
			// Created on first access. A separately constructed instance keeps its own buffers and
			// flag.
			if (CExcelData_ITEM_MAKE_DATA.m_Instance == null)
			{
				CExcelData_ITEM_MAKE_DATA.m_Instance = new CExcelData_ITEM_MAKE_DATA();
			}
			return CExcelData_ITEM_MAKE_DATA.m_Instance;
		}
	}

	public bool Create()
	{
		// LoadGameData must run first because CreateGameData needs byBitmask. LoadGameData always
		// returns true, so a checksum mismatch does not make Create fail; it shows only through
		// IsValid.
		return this.LoadGameData() && this.CreateGameData(0, out this.ITEM_MAKE_DATABASE_pData, ref this.ITEM_MAKE_DATABASE_nRecordCount, ref this.ITEM_MAKE_DATABASE_nRecordSize, ref this.ITEM_MAKE_DATABASE_nMAC);
	}

	private bool LoadGameData()
	{
		// The length returned here is ignored. If the asset is missing or is not a TextAsset, the
		// `as` cast gives null and reading .bytes throws NullReferenceException.
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out byte[] pData);
		byte[] key = new byte[4];
		// The file ends with two 4-byte words. The first, at Length-8, is the expected checksum,
		// turned into a uint in machine byte order.
		for (int i = 0; i < 4; i++)
		{
			key[i] = pData[pData.Length - 8 + i];
		}
		uint pMAC = BitConverter.ToUInt32(key, 0);
		// The last four bytes are the key for the whole-file check. They overwrite the same array.
		for (int j = 0; j < 4; j++)
		{
			key[j] = pData[pData.Length - 4 + j];
		}
		// The check covers everything except the trailing 8 bytes. Its result only affects bValid.
		this.CheckDataValid(pData, pData.Length - 8, pMAC, key);
		// Each byte is XORed with its right neighbour and a random value; Random.Range with ints
		// excludes the maximum, so that value is 0 to 254. Index 3 wraps to key[0], which was
		// already changed at k=0, so the result depends on update order. This makes the bitmask
		// differ from run to run.
		for (int k = 0; k < 4; k++)
		{
			key[k] = (byte)(key[k] ^ key[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		this.byBitmask = key;
		this.EXCELDATA_pData = pData;
		return true;
	}

	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		ppGameData = null;
		// A negative sheet index, or no loaded file because LoadGameData did not run, leaves
		// ppGameData null and returns false.
		if (nSheetIndex < 0 || this.EXCELDATA_pData == null)
		{
			return false;
		}
		byte[] source = this.EXCELDATA_pData;
		int offset = 0;
		byte[] data_Buffer = source;
		// The header is a 16-bit sheet count followed by count+1 24-bit offsets. Entry i is the
		// start of sheet i, and entry i+1 is where sheet i ends.
		ushort sheetCount = this.memFunc.MEM_ReadUint16_S(data_Buffer, ref offset);
		if (nSheetIndex >= sheetCount)
		{
			return false;
		}
		// Skips three bytes per earlier sheet to reach this sheet's offset entry.
		this.memFunc.MEM_Skip_S(data_Buffer, ref offset, nSheetIndex * 3);
		uint sheetOffset = this.memFunc.MEM_ReadUint24_S(data_Buffer, ref offset);
		uint sheetSize = this.memFunc.MEM_ReadUint24_S(data_Buffer, ref offset) - sheetOffset;
		offset = 0;
		// Offsets count from the end of the header. For example, with 1 sheet and sheetOffset 0,
		// the header is 2 + 3*2 = 8 bytes, so the sheet begins at byte 8.
		this.memFunc.MEM_Skip_S(data_Buffer, ref offset, (int)(2 + 3 * (sheetCount + 1) + sheetOffset));
		// Each sheet starts with a 32-bit record count, of which only the low 16 bits are kept,
		// and then a 16-bit record size.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(data_Buffer, ref offset);
		pRecordSize = this.memFunc.MEM_ReadUint16_S(data_Buffer, ref offset);
		// Records follow the 6-byte sheet header directly and are copied into their own buffer, so
		// later reads never touch EXCELDATA_pData.
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(data_Buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
		// The MAC is made with the per-run bitmask, so it only matches checks made in this
		// process.
		pMAC = this.memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, this.byBitmask);
		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return this.EXCELDATA_LoadMemoryText(this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		// Indexes read from records are 16-bit, so they are never negative and only this upper
		// bound applies.
		if (nIndex < this.MEMORYTEXT_nRecordCount)
		{
			return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
		}
		return null;
	}

	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// The table starts with a 4-byte count, then 24-bit offsets. Entry i gives a string's
		// start and entry i+1 its end, so the table needs count+1 entries.
		int startEntryPos = 4 + nIndex * 3;
		int endEntryPos = 4 + (nIndex + 1) * 3;
		int byteLength = 0;
		int start = (int)this.memFunc.MEM_ReadUint24(pData, startEntryPos);
		int end = (int)this.memFunc.MEM_ReadUint24(pData, endEntryPos);
		// Only the first string skips two extra leading bytes.
		if (nIndex == 0)
		{
			start += 2;
		}
		// The bytes are read as 16-bit chars, and an odd byte is dropped. For example, start 100
		// and end 112 give 6 chars.
		byteLength = end - start;
		char[] buffer = new char[byteLength / 2];
		Buffer.BlockCopy(pData, start, buffer, 0, buffer.Length * 2);
		int length = 0;
		// The text is cut at the first '\r'. If char 4 of those 6 is '\r', a 4-char string is
		// returned.
		while (length < buffer.Length && buffer[length] != '\r')
		{
			length++;
		}
		char[] value = new char[length];
		Buffer.BlockCopy(buffer, 0, value, 0, value.Length * 2);
		return new string(value);
	}

	/// <summary>
	/// Copies the whole file into its own array and reads the string count from it.
	/// </summary>
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		ppData = null;
		int size = 0;
		int offset = 0;
		byte[] pData = null;
		size = this.EXCELDATA_LoadFullFile(pName, out pData);
		if (size < 0)
		{
			return false;
		}
		ppData = new byte[size];
		Buffer.BlockCopy(pData, 0, ppData, 0, size);
		offset = 0;
		// The count is a 32-bit value at offset 0, truncated to 16 bits, so at most 65535 strings
		// are reachable.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(pData, ref offset);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int pos = 0;
		// Loads the asset from the bundle under "Data/". Both data and text files go through this
		// method.
		Stream stream = new MemoryStream((AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset).bytes);
		ppData = null;
		int length = (int)stream.Length;
		ppData = new byte[length];
		// Copies one byte per loop. pos advances with the stream position, so the array fills from
		// 0 to length-1.
		for (pos = 0; stream.Position < stream.Length; pos++)
		{
			ppData[pos] = (byte)stream.ReadByte();
		}
		stream.Close();
		return length;
	}
}
/// <summary>
/// The record layout is a 32-bit index at 0, then six 16-bit string indexes at 4 through 14, so
/// records span at least 16 bytes. Every field but the first resolves through the string table, so
/// MEMORYTEXT_Create must also run.
/// </summary>
public class CExcelData_ITEM_MODEL_LIST
{
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private CMemFunc memFunc;

	private byte[] byBitmask;

	private bool bValid;

	public ushort ITEM_MODEL_LISTBASE_nRecordCount;

	public ushort ITEM_MODEL_LISTBASE_nRecordSize;

	private byte[] ITEM_MODEL_LISTBASE_pData;

	private uint ITEM_MODEL_LISTBASE_nMAC;

	private static CExcelData_ITEM_MODEL_LIST m_Instance;

	public CExcelData_ITEM_MODEL_LIST()
	{
		this.EXCELDATA_pData = null;
		this.bValid = true;
		this.memFunc = new CMemFunc();
		this.strTextFileName = "text_ITEM_MODEL_LIST";
		this.strDataFileName = "gamedata_ITEM_MODEL_LIST";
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
		this.ITEM_MODEL_LISTBASE_CheckValid();
		return this.bValid;
	}

	public bool ITEM_MODEL_LISTBASE_CheckValid()
	{
		// The check is the same as the first table's: count times size bytes, against the MAC
		// stored by CreateGameData.
		return this.CheckDataValid(this.ITEM_MODEL_LISTBASE_pData, this.ITEM_MODEL_LISTBASE_nRecordCount * this.ITEM_MODEL_LISTBASE_nRecordSize, this.ITEM_MODEL_LISTBASE_nMAC, this.byBitmask);
	}

	public uint ITEM_MODEL_LISTBASE_GetINDEX(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 0);
	}

	public string ITEM_MODEL_LISTBASE_GetNOT_DOC_1(int nIndex)
	{
		// Reads two bytes at offset 4 and looks up the matching string; a missing string table
		// gives null.
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 4));
	}

	public string ITEM_MODEL_LISTBASE_GetNOT_DOC_2(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 6));
	}

	public string ITEM_MODEL_LISTBASE_GetNOT_DOC_3(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 8));
	}

	public string ITEM_MODEL_LISTBASE_GetMODEL_DATA_ROUTE(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 10));
	}

	public string ITEM_MODEL_LISTBASE_GetNOT_DOCUMENT(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 12));
	}

	public string ITEM_MODEL_LISTBASE_GetNOT_DOCUMENT_1(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_MODEL_LISTBASE_pData, nIndex * this.ITEM_MODEL_LISTBASE_nRecordSize + 14));
	}

	public static CExcelData_ITEM_MODEL_LIST instance
	{
		get
		{
			if (CExcelData_ITEM_MODEL_LIST.m_Instance == null)
			{
				CExcelData_ITEM_MODEL_LIST.m_Instance = new CExcelData_ITEM_MODEL_LIST();
			}
			return CExcelData_ITEM_MODEL_LIST.m_Instance;
		}
	}

	public bool Create()
	{
		// Only sheet 0 is loaded. Create failing means the sheet header could not be read, not
		// that the checksum failed.
		return this.LoadGameData() && this.CreateGameData(0, out this.ITEM_MODEL_LISTBASE_pData, ref this.ITEM_MODEL_LISTBASE_nRecordCount, ref this.ITEM_MODEL_LISTBASE_nRecordSize, ref this.ITEM_MODEL_LISTBASE_nMAC);
	}

	private bool LoadGameData()
	{
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out byte[] pData);
		byte[] key = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			key[i] = pData[pData.Length - 8 + i];
		}
		uint pMAC = BitConverter.ToUInt32(key, 0);
		for (int j = 0; j < 4; j++)
		{
			key[j] = pData[pData.Length - 4 + j];
		}
		// A failed file checksum still lets loading continue; only IsValid reports it.
		this.CheckDataValid(pData, pData.Length - 8, pMAC, key);
		for (int k = 0; k < 4; k++)
		{
			key[k] = (byte)(key[k] ^ key[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		this.byBitmask = key;
		this.EXCELDATA_pData = pData;
		return true;
	}

	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		ppGameData = null;
		if (nSheetIndex < 0 || this.EXCELDATA_pData == null)
		{
			return false;
		}
		byte[] source = this.EXCELDATA_pData;
		int offset = 0;
		byte[] data_Buffer = source;
		ushort sheetCount = this.memFunc.MEM_ReadUint16_S(data_Buffer, ref offset);
		if (nSheetIndex >= sheetCount)
		{
			return false;
		}
		this.memFunc.MEM_Skip_S(data_Buffer, ref offset, nSheetIndex * 3);
		uint sheetOffset = this.memFunc.MEM_ReadUint24_S(data_Buffer, ref offset);
		uint sheetSize = this.memFunc.MEM_ReadUint24_S(data_Buffer, ref offset) - sheetOffset;
		offset = 0;
		// Skips the header and count+1 offset entries to reach this sheet's 6-byte header.
		this.memFunc.MEM_Skip_S(data_Buffer, ref offset, (int)(2 + 3 * (sheetCount + 1) + sheetOffset));
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(data_Buffer, ref offset);
		pRecordSize = this.memFunc.MEM_ReadUint16_S(data_Buffer, ref offset);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(data_Buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
		pMAC = this.memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, this.byBitmask);
		return true;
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
		int startEntryPos = 4 + nIndex * 3;
		int endEntryPos = 4 + (nIndex + 1) * 3;
		int byteLength = 0;
		int start = (int)this.memFunc.MEM_ReadUint24(pData, startEntryPos);
		int end = (int)this.memFunc.MEM_ReadUint24(pData, endEntryPos);
		if (nIndex == 0)
		{
			start += 2;
		}
		byteLength = end - start;
		char[] buffer = new char[byteLength / 2];
		// Copies raw bytes into the char array two bytes per char.
		Buffer.BlockCopy(pData, start, buffer, 0, buffer.Length * 2);
		int length = 0;
		while (length < buffer.Length && buffer[length] != '\r')
		{
			length++;
		}
		char[] value = new char[length];
		Buffer.BlockCopy(buffer, 0, value, 0, value.Length * 2);
		return new string(value);
	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		ppData = null;
		int size = 0;
		int offset = 0;
		byte[] pData = null;
		size = this.EXCELDATA_LoadFullFile(pName, out pData);
		if (size < 0)
		{
			return false;
		}
		ppData = new byte[size];
		Buffer.BlockCopy(pData, 0, ppData, 0, size);
		offset = 0;
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(pData, ref offset);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int pos = 0;
		// The same loader as the other tables; a missing asset throws instead of returning a
		// negative size.
		Stream stream = new MemoryStream((AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset).bytes);
		ppData = null;
		int length = (int)stream.Length;
		ppData = new byte[length];
		for (pos = 0; stream.Position < stream.Length; pos++)
		{
			ppData[pos] = (byte)stream.ReadByte();
		}
		stream.Close();
		return length;
	}
}
/// <summary>
/// The record layout mixes widths: a 32-bit index at 0, floats at 4, 14, 22 and 26, bytes at 10 to
/// 13, and 16-bit string indexes at 8, 18 and 20, so records span at least 30 bytes.
/// </summary>
public class CExcelData_ITEM_OPTION_DATA
{
	private byte[] EXCELDATA_pData;

	private byte[] MEMORYTEXT_pData;

	private ushort MEMORYTEXT_nRecordCount;

	private string strTextFileName;

	private string strDataFileName;

	private CMemFunc memFunc;

	private byte[] byBitmask;

	private bool bValid;

	public ushort ITEM_OPTION_DATABASE_nRecordCount;

	public ushort ITEM_OPTION_DATABASE_nRecordSize;

	private byte[] ITEM_OPTION_DATABASE_pData;

	private uint ITEM_OPTION_DATABASE_nMAC;

	private static CExcelData_ITEM_OPTION_DATA m_Instance;

	public CExcelData_ITEM_OPTION_DATA()
	{
		this.EXCELDATA_pData = null;
		this.bValid = true;
		this.memFunc = new CMemFunc();
		this.strTextFileName = "text_ITEM_OPTION_DATA";
		this.strDataFileName = "gamedata_ITEM_OPTION_DATA";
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
		this.ITEM_OPTION_DATABASE_CheckValid();
		return this.bValid;
	}

	public bool ITEM_OPTION_DATABASE_CheckValid()
	{
		return this.CheckDataValid(this.ITEM_OPTION_DATABASE_pData, this.ITEM_OPTION_DATABASE_nRecordCount * this.ITEM_OPTION_DATABASE_nRecordSize, this.ITEM_OPTION_DATABASE_nMAC, this.byBitmask);
	}

	public uint ITEM_OPTION_DATABASE_GetGROUP_INDEX(int nIndex)
	{
		return this.memFunc.MEM_ReadUint32(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 0);
	}

	public float ITEM_OPTION_DATABASE_GetOPTION_RATE(int nIndex)
	{
		// Four bytes at offset 4 are read as a float through the shared memory helper.
		return this.memFunc.MEM_ReadFloat32(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 4);
	}

	public string ITEM_OPTION_DATABASE_GetNOT_OPTION_ABILITY(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 8));
	}

	public byte ITEM_OPTION_DATABASE_GetOPTION_ABILITY(int nIndex)
	{
		// The four single-byte fields at 10 to 13 are packed back to back, which places the next
		// float at offset 14.
		return this.memFunc.MEM_ReadUint8(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 10);
	}

	public byte ITEM_OPTION_DATABASE_GetNOT_GRADE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 11);
	}

	public byte ITEM_OPTION_DATABASE_GetNOT_CLASS(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 12);
	}

	public byte ITEM_OPTION_DATABASE_GetNOT_PART(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 13);
	}

	public float ITEM_OPTION_DATABASE_GetNOT_BASE_ABILITY(int nIndex)
	{
		return this.memFunc.MEM_ReadFloat32(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 14);
	}

	public string ITEM_OPTION_DATABASE_GetNOT_DOC_1(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 18));
	}

	public string ITEM_OPTION_DATABASE_GetNOT_DOC_3(int nIndex)
	{
		return this.MEMORYTEXT_GetText(this.memFunc.MEM_ReadUint16(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 20));
	}

	public float ITEM_OPTION_DATABASE_GetABILITY_VALUE_MIN(int nIndex)
	{
		// The minimum and maximum are adjacent floats at 22 and 26, and the maximum ends the
		// 30-byte layout.
		return this.memFunc.MEM_ReadFloat32(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 22);
	}

	public float ITEM_OPTION_DATABASE_GetABILITY_VALUE_MAX(int nIndex)
	{
		return this.memFunc.MEM_ReadFloat32(this.ITEM_OPTION_DATABASE_pData, nIndex * this.ITEM_OPTION_DATABASE_nRecordSize + 26);
	}

	public static CExcelData_ITEM_OPTION_DATA instance
	{
		get
		{
			if (CExcelData_ITEM_OPTION_DATA.m_Instance == null)
			{
				CExcelData_ITEM_OPTION_DATA.m_Instance = new CExcelData_ITEM_OPTION_DATA();
			}
			return CExcelData_ITEM_OPTION_DATA.m_Instance;
		}
	}

	public bool Create()
	{
		// The order matters here as well: the bitmask from LoadGameData must exist before
		// CreateGameData computes the record MAC.
		return this.LoadGameData() && this.CreateGameData(0, out this.ITEM_OPTION_DATABASE_pData, ref this.ITEM_OPTION_DATABASE_nRecordCount, ref this.ITEM_OPTION_DATABASE_nRecordSize, ref this.ITEM_OPTION_DATABASE_nMAC);
	}

	private bool LoadGameData()
	{
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out byte[] pData);
		byte[] key = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			key[i] = pData[pData.Length - 8 + i];
		}
		uint pMAC = BitConverter.ToUInt32(key, 0);
		for (int j = 0; j < 4; j++)
		{
			key[j] = pData[pData.Length - 4 + j];
		}
		this.CheckDataValid(pData, pData.Length - 8, pMAC, key);
		for (int k = 0; k < 4; k++)
		{
			// The bitmask changes on each run, so a stored MAC cannot be reused across runs.
			key[k] = (byte)(key[k] ^ key[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		this.byBitmask = key;
		this.EXCELDATA_pData = pData;
		return true;
	}

	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		ppGameData = null;
		if (nSheetIndex < 0 || this.EXCELDATA_pData == null)
		{
			return false;
		}
		byte[] source = this.EXCELDATA_pData;
		int offset = 0;
		byte[] data_Buffer = source;
		ushort sheetCount = this.memFunc.MEM_ReadUint16_S(data_Buffer, ref offset);
		if (nSheetIndex >= sheetCount)
		{
			return false;
		}
		this.memFunc.MEM_Skip_S(data_Buffer, ref offset, nSheetIndex * 3);
		uint sheetOffset = this.memFunc.MEM_ReadUint24_S(data_Buffer, ref offset);
		uint sheetSize = this.memFunc.MEM_ReadUint24_S(data_Buffer, ref offset) - sheetOffset;
		offset = 0;
		// Worked case: with 3 sheets and sheetOffset 40, reading starts at 2 + 12 + 40 = 54.
		this.memFunc.MEM_Skip_S(data_Buffer, ref offset, (int)(2 + 3 * (sheetCount + 1) + sheetOffset));
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(data_Buffer, ref offset);
		pRecordSize = this.memFunc.MEM_ReadUint16_S(data_Buffer, ref offset);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(data_Buffer, offset, ppGameData, 0, pRecordCount * pRecordSize);
		pMAC = this.memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, this.byBitmask);
		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return this.EXCELDATA_LoadMemoryText(this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		// Indexes past the string count return null rather than reading beyond the offset table.
		if (nIndex < this.MEMORYTEXT_nRecordCount)
		{
			return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
		}
		return null;
	}

	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int startEntryPos = 4 + nIndex * 3;
		int endEntryPos = 4 + (nIndex + 1) * 3;
		int byteLength = 0;
		int start = (int)this.memFunc.MEM_ReadUint24(pData, startEntryPos);
		int end = (int)this.memFunc.MEM_ReadUint24(pData, endEntryPos);
		if (nIndex == 0)
		{
			start += 2;
		}
		byteLength = end - start;
		char[] buffer = new char[byteLength / 2];
		Buffer.BlockCopy(pData, start, buffer, 0, buffer.Length * 2);
		int length = 0;
		while (length < buffer.Length && buffer[length] != '\r')
		{
			length++;
		}
		char[] value = new char[length];
		Buffer.BlockCopy(buffer, 0, value, 0, value.Length * 2);
		// The chars before any '\r' become the returned string; with no '\r', every char is kept.
		return new string(value);
	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		ppData = null;
		int size = 0;
		int offset = 0;
		byte[] pData = null;
		size = this.EXCELDATA_LoadFullFile(pName, out pData);
		if (size < 0)
		{
			return false;
		}
		ppData = new byte[size];
		Buffer.BlockCopy(pData, 0, ppData, 0, size);
		offset = 0;
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(pData, ref offset);
		return true;
	}

	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int pos = 0;
		// The cast to TextAsset yields null for another asset type, which throws on .bytes.
		Stream stream = new MemoryStream((AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset).bytes);
		ppData = null;
		int length = (int)stream.Length;
		ppData = new byte[length];
		for (pos = 0; stream.Position < stream.Length; pos++)
		{
			ppData[pos] = (byte)stream.ReadByte();
		}
		stream.Close();
		return length;
	}
}
