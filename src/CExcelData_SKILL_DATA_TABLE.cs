/*
 * Loads a packed skill table from a binary resource, checks it against a MAC stored at the file's
 * end, and returns fields of any record by index. Create runs LoadGameData first: it checks the
 * whole file and turns the file's key into a per-run key in byBitmask. CreateGameData then copies
 * sheet 0's records into their own buffer and stores a MAC of them made with that key.
 * MEMORYTEXT_Create loads a separate text file, and string getters resolve a 2-byte index from the
 * record against it. CheckAllData recomputes the sheet MAC later, and any failed check leaves
 * IsValid false for the life of the instance.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_SKILL_DATA_TABLE
{
    //! 엑셀 데이터 원본.
    private byte[] EXCELDATA_pData;
    
    //! 엑셀 텍스트 데이터.
    private byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Number of strings in the text file, read from its first 4 bytes and cut to 16 bits. It stays
    /// 0 until MEMORYTEXT_Create runs, so every text lookup returns null before then.
    /// </summary>
    private ushort MEMORYTEXT_nRecordCount;
    
    //! 데이터와 텍스트 파일 명.
    private string strTextFileName;
    private string strDataFileName;
    
    //! 함수.
    private MemFunction.CMemFunc	memFunc;
    //! 랜덤생성 비트맵 변수.
    private byte[]	byBitmask;
    /// <summary>
    /// Set true by the constructor and afterwards only ANDed with MAC results, so IsValid reports
    /// whether every check so far passed.
    /// </summary>
    private bool	bValid;
    
    //! 게임에서 사용할 게임 데이터.
    public ushort SKILL_DATA_TABLEBASE_nRecordCount;
    public ushort SKILL_DATA_TABLEBASE_nRecordSize;
    /// <summary>
    /// Sheet 0's records laid end to end, nRecordCount * nRecordSize bytes, so record n starts at n
    /// * nRecordSize.
    /// </summary>
    private byte[] SKILL_DATA_TABLEBASE_pData;
    /// <summary>
    /// MAC of that buffer, computed with byBitmask when the buffer is built;
    /// SKILL_DATA_TABLEBASE_CheckValid compares against it.
    /// </summary>
    private uint SKILL_DATA_TABLEBASE_nMAC;
    
    //! 싱글턴 변수.
    static private CExcelData_SKILL_DATA_TABLE m_Instance = null;
    
    //! 생성자. 생성 함수.
    public CExcelData_SKILL_DATA_TABLE()
    {
        //! 원본 데이터를 NULL 마킹한다.
        EXCELDATA_pData = null;
        bValid = true;
        
        //! 함수 연결.
        memFunc	= new MemFunction.CMemFunc();
        //! 파일 명 지정.
        strTextFileName = "text_SKILL_DATA_TABLE";
        // Both names are resolved under "Data/" by EXCELDATA_LoadFullFile.
        strDataFileName = "gamedata_SKILL_DATA_TABLE";
    }
    
    //! 데이터의 정상 여부 확인.
    public bool IsValid() 
    { 
        return bValid; 
    }
    
    //! 데이터의 무결성 확인.
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Non-short-circuit &: once any check fails, bValid stays false for good. It starts true
        // in the constructor.
        return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC;
    }
    
    //! 모든 데이터를 확인하는 함수.
    public bool CheckAllData() 
    { 
        // 시트의 무결성을 확인한다.
        SKILL_DATA_TABLEBASE_CheckValid();
        
        return bValid;
    }

    //! 워크시트의 무결성을 확인하는 함수.
    public bool SKILL_DATA_TABLEBASE_CheckValid() 
    { 
        // Recomputes the MAC over record count times record size bytes with the same runtime key
        // CreateGameData used. Any change to the buffer after Create makes it differ and clears
        // bValid.
        return CheckDataValid(	SKILL_DATA_TABLEBASE_pData, 
								SKILL_DATA_TABLEBASE_nRecordCount * SKILL_DATA_TABLEBASE_nRecordSize, 
								SKILL_DATA_TABLEBASE_nMAC, byBitmask);
    }
    
	public ushort SKILL_DATA_TABLEBASE_GetSKILL_CODE(int nIndex)
	{
		// Each getter reads at nIndex * nRecordSize plus a fixed field offset. Fields are packed
		// with no padding, so the offsets must match the data file's layout. For example, with a
		// record size of 66, index 3 reads bytes 198 and 199 here.
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 0 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetSKILL_NAME(int nIndex)
	{
		// A string field holds a 2-byte index into the text table, resolved by MEMORYTEXT_GetText,
		// which returns null if the text is not loaded or the index is past its count.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 2 ) );
	}
	
	public string SKILL_DATA_TABLEBASE_GetSKILL_HISTORY(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 4 ) );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetREQUIRE_USE_STATE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 6 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetSKILL_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 7 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetSKILL_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 8 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetTARGET_STATE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 9 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetTARGET_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 10 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetTARGET_MAX(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 11 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetSKILL_ACTION_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 12 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetCASTING_TIME(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 13 ) );
	}
	
	public float SKILL_DATA_TABLEBASE_GetCOOL_TIME(int nIndex)
	{
		// CASTING_TIME takes bytes 13 and 14, so this 4-byte float starts at offset 15 and the
		// next field at 19.
		return memFunc.MEM_ReadFloat32(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 15 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetREQUIRE_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 19 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetREQUIRE_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 20 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetCHARGE(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 21 ) );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetRANGE_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 23 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetDIRECTION_TYPE_SELECT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 24 );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetAPPLY_AREA_SIZE_CIRCLE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 25 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetAPPLY_AREA_SIZE_RECTANGLE(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 27 ) );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetSKILL_DISTANCE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 29 );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetSKILL_DISTANCE_RANGE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 31 );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetPROJECTILE_SPEED(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 33 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetPROJECTILE_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 35 ) );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetRATE_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 37 );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetSKILL_RATE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 38 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetSYSTEM_AFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 40 ) );
	}
	
	public string SKILL_DATA_TABLEBASE_GetLINK_SKILL(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 42 ) );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetCHAIN_SKILL_CONDITION(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 44 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetCHAIN_AFFCTE(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 46 ) );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetPARENT_SKILL(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 48 );
	}
	
	public ushort SKILL_DATA_TABLEBASE_GetCHANGE_SKILL(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 50 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetBUFF_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 52 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetBUFF_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 53 );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetBUFF_LV(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 54 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetBUFF_TIME(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 55 ) );
	}
	
	public byte SKILL_DATA_TABLEBASE_GetBUFF_STACK_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 57 );
	}
	
	public string SKILL_DATA_TABLEBASE_GetSKILL_ICON(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 58 ) );
	}
	
	public string SKILL_DATA_TABLEBASE_GetBUFF_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 60 ) );
	}
	
	public string SKILL_DATA_TABLEBASE_GetSKILL_HIT_EFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 62 ) );
	}
	
	public string SKILL_DATA_TABLEBASE_GetSKILL_ANIMATION(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_DATA_TABLEBASE_pData, (nIndex * SKILL_DATA_TABLEBASE_nRecordSize) + 64 ) );
	}

    /// <summary>
    /// Creates one shared instance on first access. The constructor only sets file names, so
    /// Create, and MEMORYTEXT_Create for string fields, must still run before any getter.
    /// </summary>
    static public CExcelData_SKILL_DATA_TABLE instance 
    {
        get
        {
            if( m_Instance == null )
            {
                m_Instance = new CExcelData_SKILL_DATA_TABLE();
            }

            return m_Instance;
        }
    }
    // 데이터을 저장하고 버퍼를 만든다.
    public bool Create()
    {
        // Must come first because it builds byBitmask, which CreateGameData needs for its MAC.
        if( !LoadGameData() )
        {
            return false;
        }

        // 워크시트를 읽어 내여 버퍼에 저장한다.
        if( !CreateGameData(0, out SKILL_DATA_TABLEBASE_pData, 
									ref SKILL_DATA_TABLEBASE_nRecordCount,
									ref SKILL_DATA_TABLEBASE_nRecordSize, 
									ref SKILL_DATA_TABLEBASE_nMAC) ) 
			return false;
        return true;
   }
   
    //-----------------------------------------------------------------------------
    //! 엑셀 원본 데이터를 읽는 함수.
    //-----------------------------------------------------------------------------
    private bool LoadGameData()
    {
        byte[] pData;
        // 엑셀 파일을 로드.
        EXCELDATA_LoadFullFile(strDataFileName, out pData);

        // The last 8 bytes of the file are left out of its MAC. Bytes Length-8 to Length-5 hold
        // the expected MAC, read in machine byte order by BitConverter, and the last 4 hold the
        // key it was made with.
        byte[] mac = new byte[4];
        for (int i = 0; i < 4; i++ ) mac[i] = pData[pData.Length - 8 + i];
		Int32 nMAC = BitConverter.ToInt32(mac, 0);

        for (int i = 0; i < 4; i++ ) mac[i] = pData[pData.Length - 4 + i];

        // A mismatch only clears bValid. Loading goes on and the method still returns true, so
        // callers learn of the failure through IsValid.
        CheckDataValid(pData, pData.Length - 8, (UInt32)nMAC, mac);
        // Makes this run's key by XORing each key byte with its neighbour and a random value from
        // 0 to 254. The update is in place, so mac[3] mixes with the already changed mac[0].
        for (int i = 0; i < 4; i++ ) mac[i] = (byte)(mac[i] ^ mac[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));
        byBitmask = mac;
        // Kept whole, trailer included, for CreateGameData to parse.
        EXCELDATA_pData = pData;
        return true;
    }
    
    //-----------------------------------------------------------------------------
    //! 게임에 사용될 데이터 버퍼를 만드는 함수.
    //-----------------------------------------------------------------------------
    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref UInt32 pMAC)
    {
        ppGameData = null;

        //유효성 체크.
        if( nSheetIndex < 0 || EXCELDATA_pData == null ) return false;
        
        //! 엑셀 원본 데이터 읽어오기.
        //! 원본 데이터 해석하기.
        int nPoint = 0;
        byte[] pTempData = EXCELDATA_pData;
        
        // Layout is a 2-byte sheet count, then count+1 3-byte offsets, then the sheet bodies. The
        // _S reads start at nPoint and move it forward.
        UInt32	nSheetCount		= memFunc.MEM_ReadUint16_S (pTempData, ref nPoint);
        
        if( nSheetIndex >= nSheetCount ) return false;
        
        // Moves to this sheet's table entry; the start comes from entry nSheetIndex and the end
        // from the entry after it.
        memFunc.MEM_Skip_S(pTempData, ref nPoint, nSheetIndex * 3 );
        
        uint nSheetStart = memFunc.MEM_ReadUint24_S(pTempData, ref nPoint);
        uint nSheetEnd	= memFunc.MEM_ReadUint24_S(pTempData, ref nPoint);
        uint nSheetSize	= nSheetEnd - nSheetStart;
        
        nPoint = 0;
        // Offsets count from the end of the table, so a body starts after 2 + 3 * (count + 1)
        // bytes. For example, one sheet at offset 0 begins at byte 8.
        memFunc.MEM_Skip_S(pTempData, ref nPoint, 2 + 3 * (((int)nSheetCount) +1) + (int)nSheetStart);
        
        // Each sheet body begins with a 4-byte record count, cut here to 16 bits, and a 2-byte
        // record size, followed by the records.
        pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref nPoint);
        pRecordSize		= memFunc.MEM_ReadUint16_S(pTempData, ref nPoint);
        
        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(pTempData, nPoint, ppGameData, 0, pRecordCount * pRecordSize );
        
        // The MAC uses the runtime key from LoadGameData, so it matches only within this run;
        // CheckValid later compares against it.
        pMAC  = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        if (!EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount))
        {
            return false;
        }

        return true;
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is checked. Getters pass values from 0 to 65535, and an index at or
        // past the count gives null.
        if (nIndex < MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        }

        return null;
    }

    // 파일에서 읽고 저장해 놓은 버퍼를 파싱하는 함수.
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // The text file holds a 4-byte count followed by 3-byte offsets, where entries n and n+1
        // bound string n, so the table needs count+1 entries.
        int startEntryPos = 4 + nIndex * 3;
        int endEntryPos = 4 + (nIndex + 1) * 3;
        int pTextLength = 0;
        int pTextData = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
        int pNextTextData = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);
        // Length in bytes, halved to UTF-16 chars with an odd byte dropped. For example, offsets
        // 100 and 110 give 5 chars.
        pTextLength = pNextTextData - pTextData;

        char[] text = new char[pTextLength / 2];
        // A raw byte copy into chars, so the text is taken in machine byte order.
        Buffer.BlockCopy(pData, pTextData, text, 0, text.Length * 2);
        return new string(text);
    }
    
    //!데이터 파일을 로드하는 함수(파일명, 원본 버퍼, 전체사이즈.).
    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        ppData = null;
        int nPos = 0;
        int nRecordCount = 0;
        nRecordCount = 0;
        
        byte[] pTempData = null;
        //데이터 파일을 읽어와서 버퍼에 저장한다.
        if( (nRecordCount = EXCELDATA_LoadFullFile(pName, out pTempData)) < 0 ) return false;
        
        // nRecordCount holds the file's byte length here, not a count; the whole file is copied
        // into the output buffer.
        ppData = new byte[nRecordCount];
        Buffer.BlockCopy(pTempData, 0, ppData, 0, nRecordCount );
        
        nPos = 0;
        //전체 레코드 수를 읽어서 저장한다.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref nPos);
        
        return true;
    }
    
    //!데이터 파일을 로딩하는 함수(파일명, 버퍼, 사이즈).
    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        // Loads from a Resources folder under "Data/" and uses the asset's raw bytes, not its
        // text.
        TextAsset file = Resources.Load("Data/" + pName) as TextAsset;
        Stream stream = new MemoryStream(file.bytes);
        int n, nRead;
        
        ppData = null;
        nRead = (int)stream.Length;
        
        ppData = new byte[nRead];
        
        n = 0;
        // Copies one byte at a time up to the stream's end, so n ends equal to nRead.
        while (stream.Position < stream.Length)
        {
            ppData[n] = (byte)stream.ReadByte();
            n++;
        }
        
        // 파일 닫기.
        stream.Close();
        
        return nRead;
    }

}
