using System;
using UnityEngine;

using MemFunction;

//난이도
public class CExcelData_DIFFICULTY_DATA
{
	#region MEMORY TEXT
	//텍스트 변환 성능을 위한 텍스트 바이너리
	private byte[]			EXCELDATA_pData;
	
	//텍스트 바이너리 포인터
	private byte[]			MEMORYTEXT_pData;
	/// <summary>
	/// This is read from the text file's first 4 bytes and truncated to ushort.
	/// </summary>
	private ushort			MEMORYTEXT_nRecordCount;
	
	private string			strTextFileName;
	private string			strDataFileName;
	
	private CMemFunc 		memFunc;
	
	//오피스에서 검증 생성과 연동하여 만드는 key
	private byte[]			byBitmask;
	#endregion

	//데이터 검증
	private bool			bValid;

	#region DATABASE MEMORY
	//게임 데이터 정보
	public ushort			DIFFICULTY_DATABASE_nRecordCount;
	public ushort			DIFFICULTY_DATABASE_nRecordSize;
	private byte[]			DIFFICULTY_DATABASE_pData;
	/// <summary>
	/// This is made from the in-memory copy with this run's randomized byBitmask, so it is not
	/// comparable across runs.
	/// </summary>
	private UInt32			DIFFICULTY_DATABASE_nMAC;	
	#endregion
	
	//CONSTRUCTOR
	public CExcelData_DIFFICULTY_DATA()
	{
		EXCELDATA_pData	= null;
		bValid = true;
		memFunc = new CMemFunc();
		strTextFileName = "text_DIFFICULTY_DATA";
		strDataFileName = "gamedata_DIFFICULTY_DATA";
	}
	
	#region CHECK DATA VALIDATION
	public bool IsValid()
	{
		return bValid;
	}
	
	/// <summary>
	/// This is AND-accumulated, so one mismatch keeps IsValid false from then on.
	/// </summary>
	bool CheckDataValid(byte[] data, int len, UInt32 nMAC, byte[] key)
	{
		bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);

		return bValid;
	}
	
	public bool CheckAllData()
	{
	
		DIFFICULTY_DATABASE_CheckValid();
	
		return bValid;
	}
	
	//게임 데이터 
	public bool DIFFICULTY_DATABASE_CheckValid()
	{
		return CheckDataValid(DIFFICULTY_DATABASE_pData,
					DIFFICULTY_DATABASE_nRecordCount * DIFFICULTY_DATABASE_nRecordSize,
					DIFFICULTY_DATABASE_nMAC,
					byBitmask);
	}	
	#endregion
	
	#region READ FUNCTION DATABASE
	/* DIFFICULTY_DATABASE */
	//DIFFICULTY_DATABASE CHAPTER_INDEX:
	//READ BYTE POSITION(BEGIN:END) = 0:1 (1byte Little Endian UINT8)
	public byte DIFFICULTY_DATABASE_GetCHAPTER_INDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint8(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 0);
	}
	//DIFFICULTY_DATABASE NOT_DIFFICULTY:
	//READ BYTE POSITION(BEGIN:END) = 1:3 (2byte Little Endian UINT16)
	public string DIFFICULTY_DATABASE_GetNOT_DIFFICULTY(int nIndex)
	{
		// The 2-byte field is an index into the text table, not a number. When the index is at or
		// past the text record count, the result is null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 1));
	}
	//DIFFICULTY_DATABASE NCP_EXP:
	//READ BYTE POSITION(BEGIN:END) = 3:5 (2byte Little Endian UINT16)
	public UInt16 DIFFICULTY_DATABASE_GetNCP_EXP(int nIndex)
	{
		// The offset is nIndex * record size + 3. For example, with a size of 21, record 4 is read
		// at byte 87. The index is not bounds-checked.
		return memFunc.MEM_ReadUint16(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 3);
	}
	//DIFFICULTY_DATABASE NPC_ATT_MIN:
	//READ BYTE POSITION(BEGIN:END) = 5:9 (4byte Little Endian UINT32)
	public UInt32 DIFFICULTY_DATABASE_GetNPC_ATT_MIN(int nIndex)
	{
		return memFunc.MEM_ReadUint32(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 5);
	}
	//DIFFICULTY_DATABASE NPC_ATT_MAX:
	//READ BYTE POSITION(BEGIN:END) = 9:13 (4byte Little Endian UINT32)
	public UInt32 DIFFICULTY_DATABASE_GetNPC_ATT_MAX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 9);
	}
	//DIFFICULTY_DATABASE NPC_DEFENSE:
	//READ BYTE POSITION(BEGIN:END) = 13:17 (4byte Little Endian UINT32)
	public UInt32 DIFFICULTY_DATABASE_GetNPC_DEFENSE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 13);
	}
	//DIFFICULTY_DATABASE NPC_MAX_HP:
	//READ BYTE POSITION(BEGIN:END) = 17:21 (4byte Little Endian UINT32)
	public UInt32 DIFFICULTY_DATABASE_GetNPC_MAX_HP(int nIndex)
	{
		return memFunc.MEM_ReadUint32(DIFFICULTY_DATABASE_pData, nIndex * DIFFICULTY_DATABASE_nRecordSize + 17);
	}
	#endregion
	//CLASS SINGLETONE
	private static CExcelData_DIFFICULTY_DATA m_Instance; //Share instance
	
	/// <summary>
	/// Lazily created and not thread-safe. Create() and MEMORYTEXT_Create() must run before the
	/// getters.
	/// </summary>
	public static CExcelData_DIFFICULTY_DATA instance
	{
		get
		{
            
            if (m_Instance == null)
            {
				m_Instance = new CExcelData_DIFFICULTY_DATA(); //Create 		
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
		if (!CreateGameData(0, out DIFFICULTY_DATABASE_pData, ref DIFFICULTY_DATABASE_nRecordCount, ref DIFFICULTY_DATABASE_nRecordSize, ref DIFFICULTY_DATABASE_nMAC))
			return false;

		return true;
	}


	#region ##DATABASE FUNCTION
	//GAME DATA
	private bool LoadGameData()
	{
	  	// The trailing 8 bytes are a 4-byte MAC and then a 4-byte key. The MAC covers all bytes
	  	// before them.
	  	byte[] fileData;
	    EXCELDATA_LoadFullFile(strDataFileName, out fileData);
		
		byte[] key = new byte[4];
		for(int i=0;i<4;i++)
			key[i] = fileData[fileData.Length-8 + i];
		
		UInt32 nMAC = System.BitConverter.ToUInt32(key, 0);
		for(int i=0;i<4;i++)
			key[i] = fileData[fileData.Length-4 + i];
		
		// A failed check only clears bValid. Loading still returns true.
		CheckDataValid(fileData, fileData.Length-8, nMAC, key);
		
		for(int i=0;i<4;i++)
		{
			// Random mixing makes byBitmask unique per run, which is why sheet MACs are computed
			// only after this step.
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

		// Record bytes follow this size field directly. The skip is 2 + 3 * (sheetCount + 1) +
		// table offset, then 6 bytes of count and size.
		pRecordSize = memFunc.MEM_ReadUint16_S(pBuffer, ref nPos);

		//Malloc
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(pBuffer, nPos, ppGameData, 0, (pRecordCount * pRecordSize));
		// This must use the same length that DIFFICULTY_DATABASE_CheckValid passes, count * size.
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
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		
		
		return null;
	}	
	
	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
				int nPos, nNextPos, nLen = 0;
		int i;
		
		// Text offsets are 3-byte entries after a 4-byte count. String i spans from entry i to
		// entry i + 1.
		nPos = (4 + (nIndex*3));
		nNextPos = (4 + ((nIndex+1)*3));
		int size1 = (int)memFunc.MEM_ReadUint24(pData, nPos);
		int size2 = (int)memFunc.MEM_ReadUint24(pData, nNextPos);
		// Index 0 skips 2 leading bytes before its text.
		if(nIndex==0)
			size1 += 2; 
		nLen = size2 - size1;
		char[] pText = new char[nLen / 2];
		
		Buffer.BlockCopy(pData, size1, pText, 0, pText.Length * 2);
	
		i = 0;
		for (; i < pText.Length; i++)
		{
			if (pText[i] == '\r')
			break;
		}
		
		char[] temp = new char[i];
		
		// The copy length is in bytes, 2 per char, and covers only the part before the first '\r'.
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
		
		// A missing asset, or one that is not a TextAsset, makes asset null, and the next line
		// throws.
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
