/*
 * Loads the character-class table from a packed binary asset and returns each class row's fields
 * by row index. Create reads the data file, checks the MAC in its trailer, and replaces the stored
 * key with a per-run key. It then copies sheet 0 into its own buffer and records that buffer's MAC
 * so CHARACTER_DATABASE_CheckValid can re-check it. Getters compute nIndex * record size plus a
 * fixed field offset and read a byte, ushort or float there. Text fields hold an index into the
 * text file, which MEMORYTEXT_Create loads separately.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_CHARACTER_DATA 
{
	/// <summary>
	/// Entire loaded data file, holding the sheet directory, the sheet bodies and the trailing MAC
	/// and key.
	/// </summary>
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Number of strings in the text file. MEMORYTEXT_GetText returns null for indexes at or above
	/// it.
	/// </summary>
	ushort MEMORYTEXT_nRecordCount;
	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Key derived in LoadGameData from the file's key and random bytes. CreateGameData and the
	/// later check both need this same value.
	/// </summary>
	byte[] byBitmask;
	bool bValid;

	public ushort CHARACTER_DATABASE_nRecordCount;
	public ushort CHARACTER_DATABASE_nRecordSize;
	/// <summary>
	/// Sheet 0's records copied out of EXCELDATA_pData; all getters read from this buffer.
	/// </summary>
	byte[] CHARACTER_DATABASE_pData;
	/// <summary>
	/// Expected MAC of CHARACTER_DATABASE_pData, fixed when the sheet is created.
	/// </summary>
	uint CHARACTER_DATABASE_nMAC;

	public CExcelData_CHARACTER_DATA()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_CHARACTER_DATA";
		strDataFileName = "gamedata_CHARACTER_DATA";
	}

	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// LoadGameData and CHARACTER_DATABASE_CheckValid both feed the same flag, and the value
	/// returned is the combined result.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// bValid starts true and is only combined with &=, so once a check fails it stays false.
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		CHARACTER_DATABASE_CheckValid();

		return bValid;
	}

	/// <summary>
	/// Hashes nRecordCount * nRecordSize bytes, the full length copied in CreateGameData, so any
	/// changed byte in the table changes the outcome.
	/// </summary>
	public bool CHARACTER_DATABASE_CheckValid()
	{
		return CheckDataValid(CHARACTER_DATABASE_pData, CHARACTER_DATABASE_nRecordCount * CHARACTER_DATABASE_nRecordSize, CHARACTER_DATABASE_nMAC, byBitmask);
	}

	/// <summary>
	/// The fields used here run from offset 0 to 87, so a row spans at least 88 bytes. With 88-byte
	/// rows, row 2 starts at 176 and its ATTACK_SPEED is read at 187.
	/// </summary>
	public byte CHARACTER_DATABASE_GetCLASS_ID(int nIndex)// 캐릭터 클래스
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 0);
	}

	public string CHARACTER_DATABASE_GetCLASS_NAME(int nIndex)// 캐릭터 이름
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 1));
	}

	/// <summary>
	/// Fields are byte-packed with no alignment, so 4-byte floats start at offsets 3, 7 and 11.
	/// </summary>
	public float CHARACTER_DATABASE_GetPHY_GAP(int nIndex)// 물리  증감치 %로 증감(1~100)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 3);
	}

	public float CHARACTER_DATABASE_GetMAG_GAP(int nIndex)// 마항  증감치 %로 증감(1~100)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 7);
	}

	public float CHARACTER_DATABASE_GetATTACK_SPEED(int nIndex)// 공격 속도
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 11);
	}

	/// <summary>
	/// A single byte sits between float fields, which is why CASTING_SPEED starts at 16 rather than
	/// 15.
	/// </summary>
	public byte CHARACTER_DATABASE_GetMOVE_SPEED(int nIndex)// 이동 속도
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 15);
	}

	public float CHARACTER_DATABASE_GetCASTING_SPEED(int nIndex)// 스킬 시전 속도
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 16);
	}

	public float CHARACTER_DATABASE_GetAGG_RATIO(int nIndex)// 어그로 수치
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 20);
	}

	public byte CHARACTER_DATABASE_GetREQUIRE_TYPE(int nIndex)// 요구 타입
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 24);
	}

	/// <summary>
	/// A 2-byte value directly after the 1-byte REQUIRE_TYPE at 24.
	/// </summary>
	public ushort CHARACTER_DATABASE_GetREQUIR_VALUE(int nIndex)// 요구 값
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 25);
	}

	public float CHARACTER_DATABASE_GetDEAD_ZONE(int nIndex)// 아날로그 입력 데드존
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 27);
	}

	public float CHARACTER_DATABASE_GetSEMI_TARGET_AREA(int nIndex)// 아날로그 입력 시 타겟 범위
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 31);
	}

	public ushort CHARACTER_DATABASE_GetSEMI_TARGET_ANGLE(int nIndex)// 아날로그 시 target 각도
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 35);
	}

	public float CHARACTER_DATABASE_GetMAX_TARGET_AREA(int nIndex)// 아날로그 입력 끝까지 시 타겟 범위
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 37);
	}

	public float CHARACTER_DATABASE_GetAUTO_TARGET_AREA(int nIndex)// 스킬입력 시 자동 타겟 설정 범위
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 41);
	}

	public ushort CHARACTER_DATABASE_GetSTART_ATTACK_ID(int nIndex)// 대쉬 시전가능
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 45);
	}

	public ushort CHARACTER_DATABASE_GetDASH_ATTACK_ID(int nIndex)// 대쉬 공격 ID
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 47);
	}

	public ushort CHARACTER_DATABASE_GetMAX_DASH_ATTACK_ID(int nIndex)// 꾹 공격 ID
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 49);
	}

	/// <summary>
	/// Returned as a string from the text table, not as a numeric ID; null if the stored index is
	/// out of range.
	/// </summary>
	public string CHARACTER_DATABASE_GetNORMAL_ATTACK_ID(int nIndex)// 기본 공격 ID 리스트
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 51));
	}

	public string CHARACTER_DATABASE_GetEND_ATTACK_ID(int nIndex)// 마지막 기본 공격 ID//
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 53));
	}

	public string CHARACTER_DATABASE_GetSPECIAL_ATTACK_ID(int nIndex)// 특수 공격 ID//
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 55));
	}

	public ushort CHARACTER_DATABASE_GetRESURRECTION(int nIndex)// 부활시 스킬 ID
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 57);
	}

	public string CHARACTER_DATABASE_GetSKILL_FIRST_ID(int nIndex)// 초기 장착 스킬
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 59));
	}

	public string CHARACTER_DATABASE_GetSKILL_PASSIVE(int nIndex)// 패시브 스킬(보유)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 61));
	}

	public string CHARACTER_DATABASE_GetSKILL_GLOBAL(int nIndex)// 글로벌 스킬(장착가능 관계없이 사용)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 63));
	}

	/// <summary>
	/// The three inventory fields are single bytes, each limited to 0–255.
	/// </summary>
	public byte CHARACTER_DATABASE_GetINVENTORY_FIRST(int nIndex)// 기본 소지품 창 칸수
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 65);
	}

	public byte CHARACTER_DATABASE_GetADD_INVENTORY(int nIndex)// 소지품 창 확장당 칸수
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 66);
	}

	public byte CHARACTER_DATABASE_GetMAX_INVENTORY(int nIndex)// 소지품 창 최대 확장 횟수
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 67);
	}

	public string CHARACTER_DATABASE_GetDEFAULT_BODY(int nIndex)// 기본 몸체(갑옷)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 68));
	}

	public string CHARACTER_DATABASE_GetEQUIP_FIRST(int nIndex)// 기본 방어구세트
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 70));
	}

	public string CHARACTER_DATABASE_GetITEM_FIRST(int nIndex)// 기본 장신구세트
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 72));
	}

	public byte CHARACTER_DATABASE_GetFIRST_STONE_PAGE(int nIndex)// 기본 마법석 페이지
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 74);
	}

	public byte CHARACTER_DATABASE_GetADD_STONE_PAGE(int nIndex)// 마법석 페이지 확장 부여(단계별)
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 75);
	}

	public byte CHARACTER_DATABASE_GetMAX_STONE_PAGE(int nIndex)// 마법석 페이지 최대 확장 횟수(최대 칸수는 스테이지별)
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 76);
	}

	public string CHARACTER_DATABASE_GetWEAPON_TOUNGHEN_EFFECT(int nIndex)// 무기 강화 성공 이펙트
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 77));
	}

	/// <summary>
	/// Numeric, unlike the text fields on either side of it.
	/// </summary>
	public ushort CHARACTER_DATABASE_GetWARP_EFFECT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 79);
	}

	public string CHARACTER_DATABASE_GetATTK_TYPE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 81));
	}

	public string CHARACTER_DATABASE_GetEXPLAIN(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 83));
	}

	public string CHARACTER_DATABASE_GetPOTION_FIRST(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 85));
	}

	/// <summary>
	/// The last byte of the layout, at offset 87.
	/// </summary>
	public byte CHARACTER_DATABASE_GetPET_FIRST(int nIndex)
	{
		return memFunc.MEM_ReadUint8(CHARACTER_DATABASE_pData, nIndex * CHARACTER_DATABASE_nRecordSize + 87);
	}

	/// <summary>
	/// The first access creates the instance; later accesses return the same object and its loaded
	/// data.
	/// </summary>
	public static CExcelData_CHARACTER_DATA instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CExcelData_CHARACTER_DATA();
			}
			return m_Instance;
		}
	}
	static CExcelData_CHARACTER_DATA m_Instance;

	/// <summary>
	/// LoadGameData must run first: it fills EXCELDATA_pData and byBitmask, which CreateGameData
	/// reads.
	/// </summary>
	public bool Create()
	{
		if (!LoadGameData())
		{
			return false;
		}

		if (!CreateGameData(0, out CHARACTER_DATABASE_pData, ref CHARACTER_DATABASE_nRecordCount, ref CHARACTER_DATABASE_nRecordSize, ref CHARACTER_DATABASE_nMAC))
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

		for(int i = 0; i < 4; i++)
			byTmpBitmask[i] = pTmpData[pTmpData.Length-8+i];
		nMac = BitConverter.ToUInt32(byTmpBitmask, 0);
		for(int i = 0; i < 4; i++)
			byTmpBitmask[i] = pTmpData[pTmpData.Length-4+i];

		// The result is not acted on here, but a mismatch still clears bValid for IsValid.
		CheckDataValid(pTmpData, pTmpData.Length-8, nMac, byTmpBitmask);
		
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

		// Sheet indexes are zero-based. With a count of 1, only index 0 passes.
		if(nSheetIndex >= nSheetCount)
		{
			return false;
		}

		memFunc.MEM_Skip_S(pSheet, ref nPos, nSheetIndex*3);
		nStart = memFunc.MEM_ReadUint24_S(pSheet, ref nPos);
		// Reads the next directory entry, so the two offsets frame the requested sheet.
		nEnd = memFunc.MEM_ReadUint24_S(pSheet, ref nPos)-nStart;

		nPos = 0;
		// Restarts at 0 and skips the count and all count+1 offsets. For one sheet whose start is
		// 0, the body begins at 2 + 6 = 8.
		memFunc.MEM_Skip_S(pSheet, ref nPos, 2 + 3*((int)nSheetCount+1) + (int)nStart);
		
		// 게임데이타
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pSheet, ref nPos);
		pRecordSize = memFunc.MEM_ReadUint16_S(pSheet, ref nPos);
		// Sized from the header values. A zero count or size gives an empty table whose MAC covers
		// zero bytes.
		ppGameData = new byte[pRecordCount*pRecordSize];
		
		Buffer.BlockCopy(pSheet, nPos, ppGameData, 0, pRecordCount*pRecordSize);

		// Made with byBitmask, which LoadGameData must already have set.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount*pRecordSize, byBitmask);

		return true;
	}



	public bool MEMORYTEXT_Create()
	{
		// Fills MEMORYTEXT_pData and MEMORYTEXT_nRecordCount; required before any string getter
		// returns text.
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
		// Entry nIndex is framed by the 24-bit offsets at 4 + 3*nIndex and the next slot. For
		// index 5, these are bytes 19 and 22.
		int nOffset1 = 4+nIndex*3;
		int nOffset2 = 4+(nIndex+1)*3;
		int nCount = 0;
		int i;
		
		int nStart = (int)memFunc.MEM_ReadUint24(pData, nOffset1);
		int nEnd = (int)memFunc.MEM_ReadUint24(pData, nOffset2);

		if(nIndex == 0)
		{
			nStart += 2;
		}

		nCount = nEnd - nStart;

		// With offsets 300 and 311, nCount is 11 and the array holds 5 chars, so an odd final byte
		// is dropped.
		char[] pTmpData = new char[nCount / 2];
		
		Buffer.BlockCopy(pData, nStart, pTmpData, 0, pTmpData.Length*2);

		// i stops at the first '\r' or at the array length, and that many chars are copied into
		// the result.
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
		// ppData receives a copy sized to the full file, so later offsets are taken from its
		// start, count field included.
		ppData = new byte[nSize];
		Buffer.BlockCopy(pTmpData, 0, ppData, 0, nSize);

		nPos = 0;

		// The 4-byte count is truncated to 16 bits by the cast.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTmpData, ref nPos);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int i;
		int nFilesize;

		// The asset is looked up under "Data/" + name; the same loader serves both the gamedata_
		// and text_ files.
		TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream stream = new MemoryStream(asset.bytes);

		ppData = null;
		nFilesize = (int)stream.Length;
		ppData = new byte[nFilesize];
		
		i = 0;
		// Copies byte by byte until the stream is exhausted, giving an array the size of the
		// asset.
		while(stream.Position < stream.Length)
		{
			ppData[i] = (byte)stream.ReadByte();
			i++;
		}

		stream.Close();

		return nFilesize;

	}

}
