using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Singleton wrapper for the reward group table. Call Create before any getter and
/// MEMORYTEXT_Create before any text getter; each record is a fixed-size slice of
/// REWARD_DATABASE_pData.
/// </summary>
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
		// Uses a non-short-circuit AND, so the flag latches: once any check fails it stays false
		// for the life of the instance.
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
		// Recomputes the code over the record copy with the runtime key and compares it with the
		// code taken at load. Any change to the record bytes after Create clears bValid.
		return this.CheckDataValid(this.REWARD_DATABASE_pData, (int)(this.REWARD_DATABASE_nRecordCount * this.REWARD_DATABASE_nRecordSize), this.REWARD_DATABASE_nMAC, this.byBitmask);
	}

	public ushort REWARD_DATABASE_GetINDEX_GROUP(int nIndex)
	{
		// Record layout: group at +0 (2 bytes), slot type at +2 (1), slot value at +3 (2), three
		// text indexes at +5, +7 and +9. For example, with a record size of 11, record 2 starts at
		// byte 22.
		return this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * (int)this.REWARD_DATABASE_nRecordSize);
	}

	public byte REWARD_DATABASE_GetSLOT_GROUP_TYPE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint8(this.REWARD_DATABASE_pData, nIndex * (int)this.REWARD_DATABASE_nRecordSize + 2);
	}

	public ushort REWARD_DATABASE_GetSLOT_LATE(int nIndex)
	{
		return this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * (int)this.REWARD_DATABASE_nRecordSize + 3);
	}

	public string REWARD_DATABASE_GetCLASS_KIND1(int nIndex)
	{
		// The stored 16-bit value is an index into the text table, not the text itself.
		// Out-of-range indexes return null.
		return this.MEMORYTEXT_GetText((int)this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * (int)this.REWARD_DATABASE_nRecordSize + 5));
	}

	public string REWARD_DATABASE_GetCLASS_KIND2(int nIndex)
	{
		return this.MEMORYTEXT_GetText((int)this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * (int)this.REWARD_DATABASE_nRecordSize + 7));
	}

	public string REWARD_DATABASE_GetNOT_NOTE1(int nIndex)
	{
		return this.MEMORYTEXT_GetText((int)this.memFunc.MEM_ReadUint16(this.REWARD_DATABASE_pData, nIndex * (int)this.REWARD_DATABASE_nRecordSize + 9));
	}

	public static CExcelData_REWARD_DATA instance
	{
		get
		{
			if (CExcelData_REWARD_DATA.m_Instance == null)
			{
				CExcelData_REWARD_DATA.m_Instance = new CExcelData_REWARD_DATA();
			}
			return CExcelData_REWARD_DATA.m_Instance;
		}
	}

	public bool Create()
	{
		// The order matters. LoadGameData sets byBitmask, and CreateGameData needs it to compute
		// the runtime code.
		return this.LoadGameData() && this.CreateGameData(0, out this.REWARD_DATABASE_pData, ref this.REWARD_DATABASE_nRecordCount, ref this.REWARD_DATABASE_nRecordSize, ref this.REWARD_DATABASE_nMAC);
	}

	/// <summary>
	/// The file ends with 8 trailer bytes: a 4-byte stored code, then a 4-byte key. The code covers
	/// every byte before the trailer.
	/// </summary>
	private bool LoadGameData()
	{
		byte[] array = null;
		this.EXCELDATA_LoadFullFile(this.strDataFileName, out array);
		byte[] array2 = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			array2[i] = array[array.Length - 8 + i];
		}
		uint nMAC = BitConverter.ToUInt32(array2, 0);
		for (int j = 0; j < 4; j++)
		{
			array2[j] = array[array.Length - 4 + j];
		}
		// The result of this check is only recorded in bValid. Create still returns true whether
		// it passed or failed.
		this.CheckDataValid(array, array.Length - 8, nMAC, array2);
		// Each key byte is mixed with its neighbour and a random byte, so the key for the
		// in-memory copy differs on every run.
		for (int k = 0; k < 4; k++)
		{
			array2[k] = (byte)(array2[k] ^ array2[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		this.byBitmask = array2;
		this.EXCELDATA_pData = array;
		return true;
	}

	/// <summary>
	/// Header: a 2-byte sheet count, then count+1 three-byte offsets, with the data area after
	/// them. For example, with 1 sheet at offset 0 the sheet starts at 2 + 3*2 + 0 = 8. The sheet
	/// begins with a 4-byte record count, cut to 16 bits, and a 2-byte record size.
	/// </summary>
	private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		ppGameData = null;
		if (nSheetIndex < 0 || this.EXCELDATA_pData == null)
		{
			return false;
		}
		byte[] eXCELDATA_pData = this.EXCELDATA_pData;
		byte[] array = eXCELDATA_pData;
		int num = 0;
		uint num2 = (uint)(ushort)this.memFunc.MEM_ReadUint16_S(array, ref num);
		if ((long)nSheetIndex >= (long)((ulong)num2))
		{
			return false;
		}
		this.memFunc.MEM_Skip_S(array, ref num, nSheetIndex * 3);
		uint num3 = (uint)this.memFunc.MEM_ReadUint24_S(array, ref num);
		uint num4 = (uint)this.memFunc.MEM_ReadUint24_S(array, ref num) - num3;
		num = 0;
		this.memFunc.MEM_Skip_S(array, ref num, (int)(2u + 3u * (num2 + 1u) + num3));
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(array, ref num);
		pRecordSize = this.memFunc.MEM_ReadUint16_S(array, ref num);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(array, num, ppGameData, 0, (int)(pRecordCount * pRecordSize));
		pMAC = this.memFunc.MakeMAC(ppGameData, (int)(pRecordCount * pRecordSize), this.byBitmask);
		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return this.EXCELDATA_LoadMemoryText(this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount);
	}

	/// <summary>
	/// Negative indexes pass this check.
	/// </summary>
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if ((int)this.MEMORYTEXT_nRecordCount > nIndex)
		{
			return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
		}
		return null;
	}

	/// <summary>
	/// Offsets start at byte 4, 3 bytes each. Entry n ends where entry n+1 starts, so the table
	/// holds count+1 offsets. For example, index 2 reads the offsets at bytes 10 and 13.
	/// </summary>
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int num = 4 + nIndex * 3;
		int num2 = 4 + (nIndex + 1) * 3;
		int num3 = 0;
		int num5;
		int num4 = (int)this.memFunc.MEM_ReadUint24(pData, num);
		int num6 = (int)this.memFunc.MEM_ReadUint24(pData, num2);
		if (nIndex == 0)
		{
			num4 += 2;
		}
		num3 = num6 - num4;
		char[] array = new char[num3 / 2];
		Buffer.BlockCopy(pData, num4, array, 0, array.Length * 2);
		num5 = 0;
		// Text is cut at the first carriage return; without one, the whole slice is kept.
		while (num5 < array.Length && array[num5] != '\r')
		{
			num5++;
		}
		char[] array2 = new char[num5];
		Buffer.BlockCopy(array, 0, array2, 0, array2.Length * 2);
		string result = new string(array2);
		return result;
	}

	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int num;
		byte[] array = null;
		ppData = null;
		int num2 = 0;
		num = 0;
		num = this.EXCELDATA_LoadFullFile(pName, out array);
		if (num < 0)
		{
			return false;
		}
		ppData = new byte[num];
		Buffer.BlockCopy(array, 0, ppData, 0, num);
		num2 = 0;
		// The first 4 bytes hold the entry count, cut to 16 bits.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(array, ref num2);
		return true;
	}

	/// <summary>
	/// Returns the whole asset under "Data/" as a byte array. The asset must exist as a TextAsset
	/// in a loaded bundle.
	/// </summary>
	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream stream = new MemoryStream(textAsset.bytes);
		ppData = null;
		int num = (int)stream.Length;
		ppData = new byte[num];
		int num2 = 0;
		while (stream.Position < stream.Length)
		{
			ppData[num2] = (byte)stream.ReadByte();
			num2++;
		}
		stream.Close();
		return num;
	}
}
