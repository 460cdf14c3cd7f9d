using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Singleton for the stage reward class table. Create must run before the getters, and
/// MEMORYTEXT_Create before the class text lookups.
/// </summary>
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
		// Once this is false, it stays false for this instance.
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
		// Rechecks the record copy against the code taken at load, using the runtime key.
		return this.CheckDataValid(this.REWARD_STAGE_INFOBASE_pData, (int)(this.REWARD_STAGE_INFOBASE_nRecordCount * this.REWARD_STAGE_INFOBASE_nRecordSize), this.REWARD_STAGE_INFOBASE_nMAC, this.byBitmask);
	}

	public uint REWARD_STAGE_INFOBASE_GetINDEX(int nIndex)
	{
		// Layout: a 4-byte index at +0, then two 2-byte text indexes at +4 and +6. For example,
		// with a record size of 8, record 5 starts at byte 40.
		return this.memFunc.MEM_ReadUint32(this.REWARD_STAGE_INFOBASE_pData, nIndex * (int)this.REWARD_STAGE_INFOBASE_nRecordSize);
	}

	public string REWARD_STAGE_INFOBASE_GetREWARD_CLASS_1(int nIndex)
	{
		// Returns null when the stored text index is at or past the text entry count.
		return this.MEMORYTEXT_GetText((int)this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_INFOBASE_pData, nIndex * (int)this.REWARD_STAGE_INFOBASE_nRecordSize + 4));
	}

	public string REWARD_STAGE_INFOBASE_GetREWARD_CLASS_2(int nIndex)
	{
		return this.MEMORYTEXT_GetText((int)this.memFunc.MEM_ReadUint16(this.REWARD_STAGE_INFOBASE_pData, nIndex * (int)this.REWARD_STAGE_INFOBASE_nRecordSize + 6));
	}

	public static CExcelData_REWARD_STAGE_INFO instance
	{
		get
		{
			if (CExcelData_REWARD_STAGE_INFO.m_Instance == null)
			{
				CExcelData_REWARD_STAGE_INFO.m_Instance = new CExcelData_REWARD_STAGE_INFO();
			}
			return CExcelData_REWARD_STAGE_INFO.m_Instance;
		}
	}

	public bool Create()
	{
		// byBitmask from LoadGameData feeds the code made in CreateGameData, so this order is
		// required.
		return this.LoadGameData() && this.CreateGameData(0, out this.REWARD_STAGE_INFOBASE_pData, ref this.REWARD_STAGE_INFOBASE_nRecordCount, ref this.REWARD_STAGE_INFOBASE_nRecordSize, ref this.REWARD_STAGE_INFOBASE_nMAC);
	}

	/// <summary>
	/// Trailer: a 4-byte code, then a 4-byte key, covering all bytes before them.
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
		this.CheckDataValid(array, array.Length - 8, nMAC, array2);
		for (int k = 0; k < 4; k++)
		{
			// Each byte is mixed with the next one (wrapping from the last byte to the first) and
			// a random value.
			array2[k] = (byte)(array2[k] ^ array2[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		this.byBitmask = array2;
		this.EXCELDATA_pData = array;
		return true;
	}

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
		// Data begins after the 2-byte count, count+1 three-byte offsets, and the sheet's own
		// offset.
		this.memFunc.MEM_Skip_S(array, ref num, (int)(2u + 3u * (num2 + 1u) + num3));
		// The 32-bit count is cut to 16 bits. The record buffer is count × size bytes.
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

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if ((int)this.MEMORYTEXT_nRecordCount > nIndex)
		{
			return this.EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
		}
		return null;
	}

	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// The 3-byte offsets start after the 4-byte count. Entry n's end is entry n+1's start.
		int num = 4 + nIndex * 3;
		int num2 = 4 + (nIndex + 1) * 3;
		int num3 = 0;
		int num5;
		int num4 = (int)this.memFunc.MEM_ReadUint24(pData, num);
		int num6 = (int)this.memFunc.MEM_ReadUint24(pData, num2);
		// The first entry's text begins 2 bytes after its stored offset.
		if (nIndex == 0)
		{
			num4 += 2;
		}
		num3 = num6 - num4;
		char[] array = new char[num3 / 2];
		Buffer.BlockCopy(pData, num4, array, 0, array.Length * 2);
		num5 = 0;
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
		// Count from the first 4 bytes, cut to 16 bits.
		pRecordCount = (ushort)this.memFunc.MEM_ReadUint32_S(array, ref num2);
		return true;
	}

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
