using System;
using UnityEngine;

using MemFunction;

//캐릭터 성장
public class CExcelData_CHARACTER_FACTOR_DATA
{
	#region MEMORY TEXT
	//텍스트 변환 성능을 위한 텍스트 바이너리
	private byte[]			EXCELDATA_pData;
	
	//텍스트 바이너리 포인터
	private byte[]			MEMORYTEXT_pData;
	private ushort			MEMORYTEXT_nRecordCount;
	
	private string			strTextFileName;
	/// <summary>
	/// Both names are resolved under "Data/" in the asset bundle by EXCELDATA_LoadFullFile.
	/// </summary>
	private string			strDataFileName;
	
	private CMemFunc 		memFunc;
	
	//오피스에서 검증 생성과 연동하여 만드는 key
	private byte[]			byBitmask;
	#endregion

	//데이터 검증
	private bool			bValid;

	#region DATABASE MEMORY
	//게임 데이터 정보
	public ushort			CHARACTER_FACTOR_DATABASE_nRecordCount;
	public ushort			CHARACTER_FACTOR_DATABASE_nRecordSize;
	private byte[]			CHARACTER_FACTOR_DATABASE_pData;
	/// <summary>
	/// This is computed from the copied sheet bytes at load time, not read from the file, so it
	/// only matches checks made in this run with the same byBitmask.
	/// </summary>
	private UInt32			CHARACTER_FACTOR_DATABASE_nMAC;	
	//게임 데이터 정보
	public ushort			LEVELUP_DATABASE_nRecordCount;
	public ushort			LEVELUP_DATABASE_nRecordSize;
	private byte[]			LEVELUP_DATABASE_pData;
	private UInt32			LEVELUP_DATABASE_nMAC;	
	#endregion
	
	//CONSTRUCTOR
	public CExcelData_CHARACTER_FACTOR_DATA()
	{
		EXCELDATA_pData	= null;
		bValid = true;
		memFunc = new CMemFunc();
		strTextFileName = "text_CHARACTER_FACTOR_DATA";
		strDataFileName = "gamedata_CHARACTER_FACTOR_DATA";
	}
	
	#region CHECK DATA VALIDATION
	public bool IsValid()
	{
		return bValid;
	}
	
	/// <summary>
	/// The flag is ANDed, so one failed check keeps IsValid false for the rest of the object's
	/// life.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, UInt32 nMAC, byte[] key)
	{
		bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);

		return bValid;
	}
	
	/// <summary>
	/// Runs every sheet check even after an earlier one fails. Each one ANDs into the same flag.
	/// </summary>
	public bool CheckAllData()
	{
	
		CHARACTER_FACTOR_DATABASE_CheckValid();
		LEVELUP_DATABASE_CheckValid();
	
		return bValid;
	}
	
	//게임 데이터 
	public bool CHARACTER_FACTOR_DATABASE_CheckValid()
	{
		// The length is count * size in int. It must equal the length the MAC was made over in
		// CreateGameData.
		return CheckDataValid(CHARACTER_FACTOR_DATABASE_pData,
					CHARACTER_FACTOR_DATABASE_nRecordCount * CHARACTER_FACTOR_DATABASE_nRecordSize,
					CHARACTER_FACTOR_DATABASE_nMAC,
					byBitmask);
	}	
	//게임 데이터 
	public bool LEVELUP_DATABASE_CheckValid()
	{
		return CheckDataValid(LEVELUP_DATABASE_pData,
					LEVELUP_DATABASE_nRecordCount * LEVELUP_DATABASE_nRecordSize,
					LEVELUP_DATABASE_nMAC,
					byBitmask);
	}	
	#endregion
	
	#region READ FUNCTION DATABASE
	/* CHARACTER_FACTOR_DATABASE */
	//CHARACTER_FACTOR_DATABASE CLASS_GROUP:
	//READ BYTE POSITION(BEGIN:END) = 0:1 (1byte Little Endian UINT8)
	public byte CHARACTER_FACTOR_DATABASE_GetCLASS_GROUP(int nIndex)
	{
		// A field is read at nIndex * record size + its byte offset. For example, with a record
		// size of 43, record 2's ATTACK_START is at 86 + 1 = 87. The index is not range-checked
		// here.
		return memFunc.MEM_ReadUint8(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 0);
	}
	//CHARACTER_FACTOR_DATABASE ATTACK_START:
	//READ BYTE POSITION(BEGIN:END) = 1:5 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetATTACK_START(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 1);
	}
	//CHARACTER_FACTOR_DATABASE ATTACK_QUOT:
	//READ BYTE POSITION(BEGIN:END) = 5:9 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetATTACK_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 5);
	}
	//CHARACTER_FACTOR_DATABASE ATTACK_NORM:
	//READ BYTE POSITION(BEGIN:END) = 9:13 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetATTACK_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 9);
	}
	//CHARACTER_FACTOR_DATABASE DEFENSE_START:
	//READ BYTE POSITION(BEGIN:END) = 13:17 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetDEFENSE_START(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 13);
	}
	//CHARACTER_FACTOR_DATABASE DEFENSE_QUOT:
	//READ BYTE POSITION(BEGIN:END) = 17:21 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetDEFENSE_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 17);
	}
	//CHARACTER_FACTOR_DATABASE DEFENSE_NORM:
	//READ BYTE POSITION(BEGIN:END) = 21:25 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetDEFENSE_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 21);
	}
	//CHARACTER_FACTOR_DATABASE HP_START:
	//READ BYTE POSITION(BEGIN:END) = 25:29 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetHP_START(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 25);
	}
	//CHARACTER_FACTOR_DATABASE HP_QUOT:
	//READ BYTE POSITION(BEGIN:END) = 29:33 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetHP_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 29);
	}
	//CHARACTER_FACTOR_DATABASE HP_NORM:
	//READ BYTE POSITION(BEGIN:END) = 33:37 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetHP_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 33);
	}
	//CHARACTER_FACTOR_DATABASE LV_INCREASE_CYCLE:
	//READ BYTE POSITION(BEGIN:END) = 37:39 (2byte Little Endian UINT16)
	public UInt16 CHARACTER_FACTOR_DATABASE_GetLV_INCREASE_CYCLE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 37);
	}
	//CHARACTER_FACTOR_DATABASE LV_INCREASE_COEFFICENT:
	//READ BYTE POSITION(BEGIN:END) = 39:43 (4byte Little Endian FLOAT32)
	public float CHARACTER_FACTOR_DATABASE_GetLV_INCREASE_COEFFICENT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(CHARACTER_FACTOR_DATABASE_pData, nIndex * CHARACTER_FACTOR_DATABASE_nRecordSize + 39);
	}
	/* LEVELUP_DATABASE */
	//LEVELUP_DATABASE CLASS_GROUP:
	//READ BYTE POSITION(BEGIN:END) = 0:1 (1byte Little Endian UINT8)
	public byte LEVELUP_DATABASE_GetCLASS_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 0);
	}
	//LEVELUP_DATABASE LEVEL_INDEX:
	//READ BYTE POSITION(BEGIN:END) = 1:3 (2byte Little Endian UINT16)
	public UInt16 LEVELUP_DATABASE_GetLEVEL_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 1);
	}
	//LEVELUP_DATABASE NEXT_EXP:
	//READ BYTE POSITION(BEGIN:END) = 3:7 (4byte Little Endian UINT32)
	public UInt32 LEVELUP_DATABASE_GetNEXT_EXP(int nIndex)
	{
		return memFunc.MEM_ReadUint32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 3);
	}
	//LEVELUP_DATABASE SKILL_POINT:
	//READ BYTE POSITION(BEGIN:END) = 7:9 (2byte Little Endian UINT16)
	public UInt16 LEVELUP_DATABASE_GetSKILL_POINT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 7);
	}
	//LEVELUP_DATABASE LV_ATTACK:
	//READ BYTE POSITION(BEGIN:END) = 9:11 (2byte Little Endian UINT16)
	public UInt16 LEVELUP_DATABASE_GetLV_ATTACK(int nIndex)
	{
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 9);
	}
	//LEVELUP_DATABASE LV_DEFENSE:
	//READ BYTE POSITION(BEGIN:END) = 11:15 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_DEFENSE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 11);
	}
	//LEVELUP_DATABASE LV_MAX_HP:
	//READ BYTE POSITION(BEGIN:END) = 15:17 (2byte Little Endian UINT16)
	public UInt16 LEVELUP_DATABASE_GetLV_MAX_HP(int nIndex)
	{
		return memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 15);
	}
	//LEVELUP_DATABASE LV_CRITICAL_RATE:
	//READ BYTE POSITION(BEGIN:END) = 17:21 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_CRITICAL_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 17);
	}
	//LEVELUP_DATABASE LV_CRITICAL_POWER:
	//READ BYTE POSITION(BEGIN:END) = 21:25 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_CRITICAL_POWER(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 21);
	}
	//LEVELUP_DATABASE LV_ACCURACY:
	//READ BYTE POSITION(BEGIN:END) = 25:29 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_ACCURACY(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 25);
	}
	//LEVELUP_DATABASE LV_DODGE:
	//READ BYTE POSITION(BEGIN:END) = 29:33 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_DODGE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 29);
	}
	//LEVELUP_DATABASE LV_DEBUFF_RESIST:
	//READ BYTE POSITION(BEGIN:END) = 33:37 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_DEBUFF_RESIST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 33);
	}
	//LEVELUP_DATABASE LV_HP_DRAIN:
	//READ BYTE POSITION(BEGIN:END) = 37:41 (4byte Little Endian FLOAT32)
	public float LEVELUP_DATABASE_GetLV_HP_DRAIN(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 37);
	}
	//LEVELUP_DATABASE LV_AP:
	//READ BYTE POSITION(BEGIN:END) = 41:42 (1byte Little Endian UINT8)
	public byte LEVELUP_DATABASE_GetLV_AP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 41);
	}
	//LEVELUP_DATABASE GET_SKILL:
	//READ BYTE POSITION(BEGIN:END) = 42:46 (4byte Little Endian UINT32)
	public UInt32 LEVELUP_DATABASE_GetGET_SKILL(int nIndex)
	{
		return memFunc.MEM_ReadUint32(LEVELUP_DATABASE_pData, nIndex * LEVELUP_DATABASE_nRecordSize + 42);
	}
	#endregion
	//CLASS SINGLETONE
	private static CExcelData_CHARACTER_FACTOR_DATA m_Instance; //Share instance
	
	/// <summary>
	/// Lazily created and not thread-safe. Create() must still be called before any getter is used.
	/// </summary>
	public static CExcelData_CHARACTER_FACTOR_DATA instance
	{
		get
		{
            
            if (m_Instance == null)
            {
				m_Instance = new CExcelData_CHARACTER_FACTOR_DATA(); //Create 		
            }
					
			return m_Instance;			
		}
	}	
	
	//CREATE
	public bool Create()
	{
	
		//텍스트를 바이너리로 모두 읽기
		if (!LoadGameData())
			return false;
		//게임 데이터 생성
		if (!CreateGameData(0, out CHARACTER_FACTOR_DATABASE_pData, ref CHARACTER_FACTOR_DATABASE_nRecordCount, ref CHARACTER_FACTOR_DATABASE_nRecordSize, ref CHARACTER_FACTOR_DATABASE_nMAC))
			return false;
		//게임 데이터 생성
		if (!CreateGameData(1, out LEVELUP_DATABASE_pData, ref LEVELUP_DATABASE_nRecordCount, ref LEVELUP_DATABASE_nRecordSize, ref LEVELUP_DATABASE_nMAC))
			return false;

		return true;
	}


	#region ##DATABASE FUNCTION
	//GAME DATA
	private bool LoadGameData()
	{
	  	// The file layout is a body, then a 4-byte MAC, then a 4-byte key. The body's MAC covers
	  	// everything except the last 8 bytes.
	  	byte[] fileData;
	    EXCELDATA_LoadFullFile(strDataFileName, out fileData);
		
		byte[] key = new byte[4];
		for(int i=0;i<4;i++)
			key[i] = fileData[fileData.Length-8 + i];
		
		// BitConverter follows the platform byte order, so the stored MAC is read in the device's
		// native order.
		UInt32 nMAC = System.BitConverter.ToUInt32(key, 0);
		for(int i=0;i<4;i++)
			key[i] = fileData[fileData.Length-4 + i];
		
		// The result only feeds bValid. Loading continues and returns true whether or not the
		// check passes.
		CheckDataValid(fileData, fileData.Length-8, nMAC, key);
		
		for(int i=0;i<4;i++)
		{
			// The key is scrambled with a fresh random byte per position, so byBitmask differs
			// every run. Sheet MACs must therefore be made after this step, in CreateGameData.
			key[i] = (byte)(key[i] ^ key[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		
		byBitmask = key;
	
		EXCELDATA_pData = fileData;
		
	    return true;
    }
    
    private bool CreateGameData(int nSheetIndex,
						  out byte[] ppGameData,
						  ref ushort pRecordCount,
						  ref ushort pRecordSize,
						  ref UInt32 pMAC)
	{
	// Header layout: a UInt16 sheet count, then count + 1 24-bit offsets into the sheet area, each
	// sheet ending where the next begins.
	UInt32 nSheetCount, nSheetTablePos, nSheetTableSize;
		byte[]	pData;
		byte[]	pBuffer;
		int		nPos = 0;

		ppGameData = null;

		//담을 책상이 없이
		if ((nSheetIndex < 0) || (EXCELDATA_pData == null))
			return false;  

		//Create는 pData 시트에 대한 시트정보를 읽어들여 게임데이터에 레코드수, 크기 스택
		pData = EXCELDATA_pData;
		pBuffer = pData; //전체파일 정보 버퍼
		//파일의 시트의 개수
		nSheetCount = memFunc.MEM_ReadUint16_S(pBuffer, ref nPos);
		//쓸 시트의 인덱스가 시트개수보다 큰 경우는 RETURN
		if (nSheetIndex >= nSheetCount)
			return false;
		//버퍼의 포지션을 시트를 읽기위해서 시프트
		memFunc.MEM_Skip_S(pBuffer, ref nPos, nSheetIndex * 3);
		//시트 테이블의 시작포지션
		nSheetTablePos = memFunc.MEM_ReadUint24_S(pBuffer, ref nPos);
		//시트 테이블의 사이즈
		nSheetTableSize = memFunc.MEM_ReadUint24_S(pBuffer, ref nPos) - nSheetTablePos;

		//시트를 읽기위해서 Position 세팅
		nPos = 0;
		//파일의 시트의 시트 정보에 시트정보에 대한 레코드수, 레코드 크기를 더해주어 원하는 위치로 점프함
		memFunc.MEM_Skip_S(pBuffer, ref nPos, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetTablePos);
		//시트에 대한 정보 읽기
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pBuffer, ref nPos);

		// The sheet's records start right after the 4-byte count and 2-byte size. For example,
		// with 2 sheets and a table offset of 100, the count is read at 2 + 3*3 + 100 = 111 and
		// the records start at 117.
		pRecordSize = memFunc.MEM_ReadUint16_S(pBuffer, ref nPos);

		//Malloc
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(pBuffer, nPos, ppGameData, 0, (pRecordCount * pRecordSize));
		// The MAC is taken over the in-memory copy with the run's byBitmask. The CheckValid
		// methods later compare against this value.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
		

		return true;
	}

	#endregion
	
	#region ##MEMORY TEXT
	public bool MEMORYTEXT_Create()
	{

		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	
	//Get Text In memory
	public string MEMORYTEXT_GetText(int nIndex)
	{	
		// Only the upper bound is checked. Negative indexes are passed through.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		
		
		return null;
	}	
	
	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
				int nPos, nNextPos, nLen = 0;
		int i;
		
		// Entries in the offset table are 3 bytes each and start after the 4-byte record count.
		// Entry i and entry i+1 bound string i.
		nPos = (4 + (nIndex*3));
		nNextPos = (4 + ((nIndex+1)*3));
		int size1 = (int)memFunc.MEM_ReadUint24(pData, nPos);
		int size2 = (int)memFunc.MEM_ReadUint24(pData, nNextPos);
		// The first string begins 2 bytes past its stored offset, so those 2 bytes are skipped
		// only for index 0.
		if(nIndex==0)
			size1 += 2; 
		nLen = size2 - size1;
		char[] pText = new char[(nLen + 1) / 2];
		
		Buffer.BlockCopy(pData, size1, pText, 0, nLen);
	
		i = 0;
		// The text is cut at the first '\r'. When there is none, the whole span is kept.
		for (; i < pText.Length; i++)
		{
			if (pText[i] == '\r')
			break;
		}
		
		char[] temp = new char[i];
		
		// The copy length is in bytes, 2 per char.
		Buffer.BlockCopy(pText, 0, temp, 0, temp.Length * 2);
		
		return new string(temp);
	}	
	
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int i, nSize;
		 
		byte[] pData = null;
		ppData = null;
		i = 0;
	 	nSize = 0; //파일 사이즈
		
		nSize = EXCELDATA_LoadFullFile(pName, out pData); 
		// LoadFullFile returns a length of 0 or more, so this branch never fails on its own.
		if(nSize < 0)
			return false;

		ppData = new byte[nSize]; //pData 
		//벨류오브젝트대신에 버퍼클래스
		Buffer.BlockCopy(pData, 0, ppData, 0, nSize);
		
		i = 0;
		//pData의 i를 4byte어치 읽어서 pRecordCount에 매칭한다.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S (pData, ref i);

		return true;		
	}	
	#endregion	
	
	private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
	 	int i, nSize;
		
		// The result is not null-checked. A missing asset, or one that is not a TextAsset, throws
		// on the next line.
		TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		System.IO.Stream strm = new System.IO.MemoryStream(asset.bytes);
		
		ppData = null;
		
		
    	nSize = (int)strm.Length;
    	
		ppData = new byte[nSize];

		i = 0;
		
		while (strm.Position < strm.Length)
		{
			ppData[i] = (byte)strm.ReadByte();
			i++;
		}
		
		strm.Close();

    	return nSize;
    }
}
