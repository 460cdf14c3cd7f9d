/*
 * Loads the skill enchant table the same way. Create checks the file's trailing MAC and derives a
 * per-run key, then copies sheet 0's records and stores their MAC. Getters read fields at fixed
 * offsets into a record, and string fields resolve through the text file loaded by
 * MEMORYTEXT_Create. Files come from an asset bundle through AssetBundleManager. Each string is
 * cut at its first carriage return, and the first string starts 2 bytes past its table offset.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_SKILL_ENCHANT_DATA
{
    //! 엑셀 데이터 원본.
    private byte[] EXCELDATA_pData;
    
    //! 엑셀 텍스트 데이터.
    private byte[] MEMORYTEXT_pData;
    private ushort MEMORYTEXT_nRecordCount;
    
    //! 데이터와 텍스트 파일 명.
    private string strTextFileName;
    private string strDataFileName;
    
    //! 함수.
    private MemFunction.CMemFunc	memFunc;
    //! 랜덤생성 비트맵 변수.
    private byte[]	byBitmask;
    /// <summary>
    /// Starts true here and is only ANDed with later MAC results, so a single failure stays for the
    /// life of the instance.
    /// </summary>
    private bool	bValid = true;
    
    //! 게임에서 사용할 게임 데이터.
    public ushort SKILL_ENCHANT_DATABASE_nRecordCount;
    public ushort SKILL_ENCHANT_DATABASE_nRecordSize;
    private byte[] SKILL_ENCHANT_DATABASE_pData;
    private uint SKILL_ENCHANT_DATABASE_nMAC;
    
    //! 싱글턴 변수.
    static private CExcelData_SKILL_ENCHANT_DATA m_Instance = null;
    
    //! 생성자. 생성 함수.
    public CExcelData_SKILL_ENCHANT_DATA()
    {
        //! 원본 데이터를 NULL 마킹한다.
        EXCELDATA_pData = null;
        
        //! 함수 연결.
        memFunc	= new MemFunction.CMemFunc();
        //! 파일 명 지정.
        strTextFileName = "text_SKILL_ENCHANT_DATA";
        strDataFileName = "gamedata_SKILL_ENCHANT_DATA";
    }
    
    //! 데이터의 정상 여부 확인.
    public bool IsValid() 
    { 
        return bValid; 
    }
    
    //! 데이터의 무결성 확인.
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Every call recomputes the MAC even after an earlier failure, and the flag can only move
        // from true to false.
        return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC;
    }
    
    //! 모든 데이터를 확인하는 함수.
    public bool CheckAllData() 
    { 
        // 시트의 무결성을 확인한다.
        SKILL_ENCHANT_DATABASE_CheckValid();
        
        return bValid;
    }

    //! 워크시트의 무결성을 확인하는 함수.
    public bool SKILL_ENCHANT_DATABASE_CheckValid() 
    { 
        // Compares the buffer's current MAC with the one stored by CreateGameData under the same
        // runtime key, so any change to the buffer after Create clears bValid.
        return CheckDataValid(	SKILL_ENCHANT_DATABASE_pData, 
								SKILL_ENCHANT_DATABASE_nRecordCount * SKILL_ENCHANT_DATABASE_nRecordSize, 
								SKILL_ENCHANT_DATABASE_nMAC, byBitmask);
    }
    
	public byte SKILL_ENCHANT_DATABASE_GetCLASS_CODE(int nIndex)
	{
		// Fields of 1, 2 and 4 bytes are packed without padding at these fixed offsets from nIndex
		// * nRecordSize, and they must match the data file's layout.
		return memFunc.MEM_ReadUint8(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 0 );
	}
	
	public byte SKILL_ENCHANT_DATABASE_GetSKILL_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 1 );
	}
	
	public ushort SKILL_ENCHANT_DATABASE_GetSKILL_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 2 );
	}
	
	public string SKILL_ENCHANT_DATABASE_GetNOT_SKILL_NAME(int nIndex)
	{
		// Holds a 2-byte text index; the result is null when the text is not loaded or the index
		// is past the string count.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 4 ) );
	}
	
	public uint SKILL_ENCHANT_DATABASE_GetPRESENT_SKILL(int nIndex)
	{
		// A 4-byte field: PRESENT_SKILL takes record bytes 6 to 9, and NEXT_LV_SKILL takes 10 to
		// 13.
		return memFunc.MEM_ReadUint32(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 6 );
	}
	
	public uint SKILL_ENCHANT_DATABASE_GetNEXT_LV_SKILL(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 10 );
	}
	
	public ushort SKILL_ENCHANT_DATABASE_GetREQUIRED_LEVEL(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 14 );
	}
	
	public uint SKILL_ENCHANT_DATABASE_GetREQUIRED_GOLD(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 16 );
	}
	
	public string SKILL_ENCHANT_DATABASE_GetREQUIRED_ITEM(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(SKILL_ENCHANT_DATABASE_pData, (nIndex * SKILL_ENCHANT_DATABASE_nRecordSize) + 20 ) );
	}

    /// <summary>
    /// Creates one shared instance on first access; Create and MEMORYTEXT_Create still have to run
    /// before the getters return data.
    /// </summary>
    static public CExcelData_SKILL_ENCHANT_DATA instance 
    {
        get
        {
            if( m_Instance == null )
            {
                m_Instance = new CExcelData_SKILL_ENCHANT_DATA();
            }

            return m_Instance;
        }
    }
    // 데이터을 저장하고 버퍼를 만든다.
    public bool Create()
    {
        // Must run first because it builds byBitmask, which CreateGameData uses for the sheet MAC.
        if( !LoadGameData() )
        {
            return false;
        }

        // 워크시트를 읽어 내여 버퍼에 저장한다.
        if( !CreateGameData(0, out SKILL_ENCHANT_DATABASE_pData, 
									ref SKILL_ENCHANT_DATABASE_nRecordCount,
									ref SKILL_ENCHANT_DATABASE_nRecordSize, 
									ref SKILL_ENCHANT_DATABASE_nMAC) ) 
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

        byte[] mac = new byte[4];
        // The last 8 bytes are the trailer: the first 4 are the expected MAC in machine byte
        // order, and the last 4 are the key.
        for (int i = 0; i < 4; i++ ) mac[i] = pData[pData.Length - 8 + i];
		Int32 nMAC = BitConverter.ToInt32(mac, 0);

        for (int i = 0; i < 4; i++ ) mac[i] = pData[pData.Length - 4 + i];

        // A failed check only clears bValid; the load still returns true.
        CheckDataValid(pData, pData.Length - 8, (UInt32)nMAC, mac);
        // In-place mixing with random values from 0 to 254 gives a new key each run, and mac[3]
        // uses the already updated mac[0].
        for (int i = 0; i < 4; i++ ) mac[i] = (byte)(mac[i] ^ mac[(i+1)%4] ^ (byte)UnityEngine.Random.Range(0, 255));
        byBitmask = mac;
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
        
        // The file starts with a 2-byte sheet count and count+1 3-byte sheet offsets; the _S reads
        // advance nPoint.
        UInt32	nSheetCount		= memFunc.MEM_ReadUint16_S (pTempData, ref nPoint);
        
        if( nSheetIndex >= nSheetCount ) return false;
        
        memFunc.MEM_Skip_S(pTempData, ref nPoint, nSheetIndex * 3 );
        
        uint nSheetStart = memFunc.MEM_ReadUint24_S(pTempData, ref nPoint);
        uint nSheetEnd	= memFunc.MEM_ReadUint24_S(pTempData, ref nPoint);
        uint nSheetSize	= nSheetEnd - nSheetStart;
        
        nPoint = 0;
        // Sheet offsets count from the end of the offset table, which is 2 + 3 * (count + 1) bytes
        // into the file.
        memFunc.MEM_Skip_S(pTempData, ref nPoint, 2 + 3 * (((int)nSheetCount) +1) + (int)nSheetStart);
        
        // The sheet starts with a 4-byte record count, cut to 16 bits, and a 2-byte record size
        // before the records.
        pRecordCount	= (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref nPoint);
        pRecordSize		= memFunc.MEM_ReadUint16_S(pTempData, ref nPoint);
        
        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(pTempData, nPoint, ppGameData, 0, pRecordCount * pRecordSize );
        
        // The MAC is made with this run's key, so CheckValid can only match it within the same
        // run.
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
        // Only the upper bound is checked; with no text loaded the count is 0, so every lookup
        // returns null.
        if (nIndex < MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        }

        return null;
    }

    // 파일에서 읽고 저장해 놓은 버퍼를 파싱하는 함수.
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int startEntryPos = 4 + nIndex * 3;
        int endEntryPos = 4 + (nIndex + 1) * 3;
        int pTextLength = 0;
        int nLineLength;
        int pTextData = (int)memFunc.MEM_ReadUint24(pData, startEntryPos);
        int pNextTextData = (int)memFunc.MEM_ReadUint24(pData, endEntryPos);

        // The first string starts 2 bytes past its table offset, so its length is also 2 bytes
        // shorter.
        if (nIndex == 0)
        {
            pTextData += 2;
        }

        pTextLength = pNextTextData - pTextData;

        // Byte length halved to UTF-16 chars, with an odd byte dropped.
        char[] text = new char[pTextLength / 2];
        Buffer.BlockCopy(pData, pTextData, text, 0, text.Length * 2);

        // Finds the first carriage return; if there is none, nLineLength ends at text.Length and
        // the whole text is kept. For example, "AB\r\n" gives "AB".
        for (nLineLength = 0; nLineLength < text.Length; nLineLength++)
        {
            if (text[nLineLength] == (char)0x0d)
            {
                break;
            }
        }

        char[] lineChars = new char[nLineLength];
        // Copies the chars before the carriage return as raw bytes, 2 per char.
        Buffer.BlockCopy(text, 0, lineChars, 0, lineChars.Length * 2);

        return new string(lineChars);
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
        // Fetches "Data/" plus the name from the asset bundle rather than from Resources.
        TextAsset file = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        Stream stream = new MemoryStream(file.bytes);
        int n, nRead;
        
        ppData = null;
        nRead = (int)stream.Length;
        
        ppData = new byte[nRead];
        
        n = 0;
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
