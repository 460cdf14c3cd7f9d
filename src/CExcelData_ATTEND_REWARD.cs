/*
 * Loads the attendance-reward table from a packed binary asset and returns each row's fields by
 * row index. Create reads the whole data file, checks the MAC stored in its trailer, and derives a
 * per-run key. It then copies sheet 0 into a buffer of its own and records that buffer's MAC,
 * which CheckAllData compares against later. Numeric getters read fixed byte offsets inside a
 * record. String getters read a 16-bit index into a separate text file, which MEMORYTEXT_Create
 * must load before they are called.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_ATTEND_REWARD 
{
	/// <summary>
	/// Whole data file as loaded: sheet directory, sheet bodies and the 8-byte trailer.
	/// CreateGameData slices sheets out of it.
	/// </summary>
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;
	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Per-run 4-byte key set in LoadGameData. Sheet MACs are made and re-checked with it, so it
	/// must exist before CreateGameData runs.
	/// </summary>
	byte[] byBitmask;
	bool bValid;

	public ushort ATTEND_REWARDBASE_nRecordCount;
	public ushort ATTEND_REWARDBASE_nRecordSize;
	/// <summary>
	/// Private copy of sheet 0's records, nRecordCount * nRecordSize bytes long, which every getter
	/// indexes into.
	/// </summary>
	byte[] ATTEND_REWARDBASE_pData;
	/// <summary>
	/// MAC of ATTEND_REWARDBASE_pData taken right after the copy, using byBitmask.
	/// </summary>
	uint ATTEND_REWARDBASE_nMAC;

	public CExcelData_ATTEND_REWARD()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_ATTEND_REWARD";
		strDataFileName = "gamedata_ATTEND_REWARD";
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Returns the accumulated flag rather than this check alone, so false can come from an earlier
	/// failed check.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		ATTEND_REWARDBASE_CheckValid();

		return bValid;
	}

	public bool ATTEND_REWARDBASE_CheckValid()
	{
		return CheckDataValid(ATTEND_REWARDBASE_pData, ATTEND_REWARDBASE_nRecordCount * ATTEND_REWARDBASE_nRecordSize, ATTEND_REWARDBASE_nMAC, byBitmask);
	}

	/// <summary>
	/// Each field sits at a fixed offset from nIndex * nRecordSize. With 22-byte records, row 3
	/// starts at 66 and its REWARD_INDEX is read at 72. The offsets here run from 0 to 21.
	/// </summary>
	public ushort ATTEND_REWARDBASE_GetINDEX(int nIndex)// 인덱스
	{
		return memFunc.MEM_ReadUint16(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 0);
	}

	public byte ATTEND_REWARDBASE_GetUSER_TYPE(int nIndex)// 대상유저타입
	{
		return memFunc.MEM_ReadUint8(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 2);
	}

	public byte ATTEND_REWARDBASE_GetATTEND_TYPE(int nIndex)// 출석체크타입
	{
		return memFunc.MEM_ReadUint8(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 3);
	}

	public byte ATTEND_REWARDBASE_GetACCRUE_DAY(int nIndex)// 누적일자
	{
		return memFunc.MEM_ReadUint8(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 4);
	}

	public byte ATTEND_REWARDBASE_GetREWARD_TYPE(int nIndex)// 지급 아이템종류
	{
		return memFunc.MEM_ReadUint8(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 5);
	}

	public uint ATTEND_REWARDBASE_GetREWARD_INDEX(int nIndex)// 지급 아이템인덱스
	{
		return memFunc.MEM_ReadUint32(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 6);
	}

	public uint ATTEND_REWARDBASE_GetREWARD_QUANTITY(int nIndex)// 지급 수량
	{
		return memFunc.MEM_ReadUint32(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 10);
	}

	/// <summary>
	/// The record holds a 16-bit text index. The result is null when that index is not below
	/// MEMORYTEXT_nRecordCount.
	/// </summary>
	public string ATTEND_REWARDBASE_GetREWARD_NAME(int nIndex)// 지급 아이템 명
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 14));
	}

	public string ATTEND_REWARDBASE_GetITEM_ICON(int nIndex)// 출석보상설명 아이템 UI 출력
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 16));
	}

	public string ATTEND_REWARDBASE_GetDESCRIPTION(int nIndex)// 보상받기
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 18));
	}

	public string ATTEND_REWARDBASE_GetDESCRIPTION2(int nIndex)// 지급안됨
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ATTEND_REWARDBASE_pData, nIndex * ATTEND_REWARDBASE_nRecordSize + 20));
	}

	/// <summary>
	/// Created on first access. Create and MEMORYTEXT_Create must still be called on it before any
	/// rows are read.
	/// </summary>
	public static CExcelData_ATTEND_REWARD instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_ATTEND_REWARD();
			}
			return m_Instance;
		}
	}
	static CExcelData_ATTEND_REWARD m_Instance;

	public bool Create()
	{
		if (!LoadGameData())
		{
			return false;
		}

		if (!CreateGameData(0, out ATTEND_REWARDBASE_pData, ref ATTEND_REWARDBASE_nRecordCount, ref ATTEND_REWARDBASE_nRecordSize, ref ATTEND_REWARDBASE_nMAC))
		{
			return false;
		}

		return true;
	}

	bool LoadGameData()
	{
		// 데이타 전체를 읽어서 메모리에 올려 놓는다.
		byte[] pTmpData;
		EXCELDATA_LoadFullFile(strDataFileName, out pTmpData);

		byte[] byTmpBitmask = new byte[4];
		uint nMac;

		// The file ends with two 4-byte fields: first the MAC, read by BitConverter in machine
		// byte order, then the key it was made with.
		for(int i = 0; i < 4; i++)
			byTmpBitmask[i] = pTmpData[pTmpData.Length-8+i];
		nMac = BitConverter.ToUInt32(byTmpBitmask, 0);
		for(int i = 0; i < 4; i++)
			byTmpBitmask[i] = pTmpData[pTmpData.Length-4+i];

		// The MAC covers everything before the trailer. A mismatch only clears bValid, and loading
		// continues.
		CheckDataValid(pTmpData, pTmpData.Length-8, nMac, byTmpBitmask);
		
		// Mixes each key byte with its neighbour and a random value, so sheet MACs use a different
		// key on each run. At i = 3 the neighbour is element 0, which was already changed.
		for(int i = 0; i < 4; i++)
			byTmpBitmask[i] = (byte)(byTmpBitmask[i] ^ byTmpBitmask[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0,255));
		byBitmask = byTmpBitmask;

		EXCELDATA_pData = pTmpData;

		return true;
	}

	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		uint nSheetCount;

		uint nStart, nEnd;
		byte[] pTmpData, pSheet;
		int nPos = 0;
		
		ppGameData = null;
		
		if( nSheetIndex < 0 || EXCELDATA_pData == null )
		{
			return false;
		}
		
		pTmpData = EXCELDATA_pData;
		pSheet = pTmpData;

		// Sheet목록의 갯수를 구한다
		nSheetCount = memFunc.MEM_ReadUint16_S(pSheet, ref nPos);

		if(nSheetIndex >= nSheetCount)
		{
			return false;
		}

		// The directory is a 2-byte sheet count followed by count+1 24-bit offsets, where entries
		// k and k+1 bracket sheet k. Skipping nSheetIndex*3 bytes lands on entry k.
		memFunc.MEM_Skip_S(pSheet, ref nPos, nSheetIndex*3);
		nStart = memFunc.MEM_ReadUint24_S(pSheet, ref nPos);
		nEnd = memFunc.MEM_ReadUint24_S(pSheet, ref nPos)-nStart;

		nPos = 0;
		// Bodies follow the directory. With 2 sheets and start 40, the body begins at 2 + 9 + 40 =
		// 51.
		memFunc.MEM_Skip_S(pSheet, ref nPos, 2 + 3*((int)nSheetCount+1) + (int)nStart);
		
		// 게임데이타
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pSheet, ref nPos);
		// The body begins with a 4-byte record count, of which the cast keeps the low 16 bits,
		// then a 2-byte record size; the records follow directly.
		pRecordSize = memFunc.MEM_ReadUint16_S(pSheet, ref nPos);
		ppGameData = new byte[pRecordCount*pRecordSize];
		
		Buffer.BlockCopy(pSheet, nPos, ppGameData, 0, pRecordCount*pRecordSize);

		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount*pRecordSize, byBitmask);

		return true;
	}



	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if(nIndex < MEMORYTEXT_nRecordCount)
		{
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		}
		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// The text file starts with a 4-byte count, followed by 24-bit start offsets. Entry
		// nIndex+1 marks where entry nIndex ends.
		int nOffset1 = 4+nIndex*3;
		int nOffset2 = 4+(nIndex+1)*3;
		int nCount = 0;
		int i;
		
		int nStart = (int)memFunc.MEM_ReadUint24(pData, nOffset1);
		int nEnd = (int)memFunc.MEM_ReadUint24(pData, nOffset2);

		// Only the first entry has its start moved two bytes forward before the length is taken.
		if(nIndex == 0)
		{
			nStart += 2;
		}

		nCount = nEnd - nStart;

		// nCount is a byte count, so the array holds nCount / 2 chars. Text is read as UTF-16; the
		// '\r' scan below ends the string early.
		char[] pTmpData = new char[nCount / 2];
		
		Buffer.BlockCopy(pData, nStart, pTmpData, 0, pTmpData.Length*2);

		for(i=0; i<pTmpData.Length; i++)
		{
			if(pTmpData[i] == '\r')
				break;
		}

		char[] pTmpData2 = new char[i];
		Buffer.BlockCopy(pTmpData, 0, pTmpData2, 0, pTmpData2.Length*2);

		return new string(pTmpData2);
	}

	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nSize, nPos = 0;
		byte[] pTmpData = null;

		ppData = null;

		nPos = 0;
		nSize = 0;

		nSize = EXCELDATA_LoadFullFile(pName, out pTmpData);

		if(nSize < 0)
		{
			return false;
		}
		ppData = new byte[nSize];
		Buffer.BlockCopy(pTmpData, 0, ppData, 0, nSize);

		nPos = 0;

		// Only the count is parsed here. Offsets and text are decoded on each lookup.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTmpData, ref nPos);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int i;
		int nFilesize;

		// Fetches the TextAsset at "Data/" + name through AssetBundleManager and copies its bytes
		// one at a time. The return value is the byte length.
		TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream stream = new MemoryStream(asset.bytes);

		ppData = null;
		nFilesize = (int)stream.Length;
		ppData = new byte[nFilesize];
		
		i = 0;
		while(stream.Position < stream.Length)
		{
			ppData[i] = (byte)stream.ReadByte();
			i++;
		}

		stream.Close();

		return nFilesize;

	}

}
