/*
 * Reads one binary pattern table and its text table from asset bundle assets, and exposes typed
 * per-record field getters at fixed byte offsets. Create must run before any numeric getter. It
 * loads the data file, checks its trailing MAC, and derives a session key. It then copies sheet
 * 0's records out and records their MAC so CheckAllData can detect later changes. String getters
 * depend on MEMORYTEXT_Create having loaded the text table; otherwise they return null.
 */
using UnityEngine;
using System.IO;
using MemFunction;

public class CExcelData_PATTERN_SUMMON_DATA
{
    /// <summary>
    /// Full data file kept for CreateGameData to slice sheets from. Its last 8 bytes are the stored
    /// MAC and key.
    /// </summary>
    private byte[]  EXCELDATA_pData = null;

	/// <summary>
	/// Text table bytes; entry count and offset table come first, text spans follow.
	/// </summary>
	private byte[]	MEMORYTEXT_pData;
	private ushort	MEMORYTEXT_nRecordCount;

	
	private string	strTextFileName = "text_PATTERN_SUMMON_DATA";
	private string	strDataFileName = "gamedata_PATTERN_SUMMON_DATA";
	
	private CMemFunc memFunc = new CMemFunc();
	
	/// <summary>
	/// Session key shared by the MAC taken in CreateGameData and every later
	/// PATTERN_DATABASE_CheckValid.
	/// </summary>
	private byte[] byBitmask;
	/// <summary>
	/// Only ever ANDed with check results, so one failure keeps it false.
	/// </summary>
	private bool   bValid = true;

	public ushort PATTERN_DATABASE_nRecordCount;
	public ushort PATTERN_DATABASE_nRecordSize;
	private byte[] PATTERN_DATABASE_pData;
	private uint PATTERN_DATABASE_nMAC;
	

    private static CExcelData_PATTERN_SUMMON_DATA m_Instance = null;

	public CExcelData_PATTERN_SUMMON_DATA()
    {

        EXCELDATA_pData = null;
    }

    public bool IsValid() { return bValid; }

    /// <summary>
    /// Folds this check into bValid and returns the combined flag. MakeMAC is always evaluated
    /// because &amp; does not short-circuit.
    /// </summary>
    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
		PATTERN_DATABASE_CheckValid();
        return bValid;
    }


	/// <summary>
	/// Compares a fresh MAC of the record buffer against the one stored at Create time, using the
	/// same key and length.
	/// </summary>
	public bool PATTERN_DATABASE_CheckValid()	{    return CheckDataValid( PATTERN_DATABASE_pData, PATTERN_DATABASE_nRecordCount * PATTERN_DATABASE_nRecordSize, PATTERN_DATABASE_nMAC, byBitmask);	}

	/// <summary>
	/// Field address is nIndex * record size + field offset. For record 2 with size 41, REPEAT_TIME
	/// is read at 2*41+21 = 103. Fields are packed without alignment.
	/// </summary>
	public uint PATTERN_DATABASE_GetINDEX(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 0);}
	public uint PATTERN_DATABASE_GetPAGE_INDEX(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 4);}
	public uint PATTERN_DATABASE_GetEND_CONDITION(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 8);}
	public byte PATTERN_DATABASE_GetCONDITION_VALUE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 12);}
	public byte PATTERN_DATABASE_GetPATTERN_TYPE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 13);}
	public byte PATTERN_DATABASE_GetACTION_INDEX(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 14);}
	public byte PATTERN_DATABASE_GetACTION_RATE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 15);}
	public float PATTERN_DATABASE_GetCOOL_TIME(int nIndex){ return memFunc.MEM_ReadFloat32( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 16);}
	public byte PATTERN_DATABASE_GetREPEAT_TYPE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 20);}
	public float PATTERN_DATABASE_GetREPEAT_TIME(int nIndex){ return memFunc.MEM_ReadFloat32( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 21);}
	/// <summary>
	/// The record holds a 16-bit text index. MEMORYTEXT_GetText turns it into a string, or null if
	/// it is past the loaded entry count.
	/// </summary>
	public string PATTERN_DATABASE_GetACTION_TYPE(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 25));}
	public string PATTERN_DATABASE_GetACTION_INFO(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 27));}
	public string PATTERN_DATABASE_GetTARGET_TYPE(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 29));}
	public string PATTERN_DATABASE_GetTARGET_INFO(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 31));}
	public string PATTERN_DATABASE_GetWARNING_ID(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 33));}
	public byte PATTERN_DATABASE_GetPATTERN_SKIP(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 35);}
	public byte PATTERN_DATABASE_GetPATTERN_CANCEL(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 36);}
	public uint PATTERN_DATABASE_GetACTION_GUIDE(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_DATABASE_pData, nIndex * PATTERN_DATABASE_nRecordSize + 37);}


    /// <summary>
    /// Built lazily on first use and then shared. Its tables stay empty until Create and
    /// MEMORYTEXT_Create are called.
    /// </summary>
    public static CExcelData_PATTERN_SUMMON_DATA instance
    {
        get
        {
            if( m_Instance == null )
            {
                m_Instance = new CExcelData_PATTERN_SUMMON_DATA();
            }
            return m_Instance;
        }
    }

    public bool Create()
    {
        //ALL Game Data 참조
        if (!LoadGameData())
        {
            return false;
        }

		// Sheet 0 supplies the record buffer, count, size and MAC in a single call.
		if (!CreateGameData (0, out PATTERN_DATABASE_pData, ref PATTERN_DATABASE_nRecordCount, ref PATTERN_DATABASE_nRecordSize, ref PATTERN_DATABASE_nMAC)) {
			return false;
		}
	
		return true;
    }

    private bool LoadGameData()
    {
        byte[] data;

		EXCELDATA_LoadFullFile (strDataFileName, out data);

		byte[] bitmask;
		bitmask = new byte[4];
		for (int i = 0; i < 4; i++) {
			// The 4 bytes starting 8 from the end are the expected MAC for the rest of the file.
			bitmask [i] = data[data.Length - (8) + i];	
		}
		uint nMAC = System.BitConverter.ToUInt32(bitmask, 0);

		for (int i = 0; i < 4; i++) {
			bitmask [i] = data[data.Length - (4) + i];	
		}

		// Checks every byte before the trailer. A failure clears bValid but does not stop loading.
		CheckDataValid (data, data.Length - 8, nMAC, bitmask);

		for (int i = 0; i < 4; i++) {
			// Mixes each key byte with its neighbour and a random 0 to 254 value, with byte 3
			// using the already changed byte 0. The new key makes stored MACs valid for this load
			// only.
			bitmask [i] = (byte)(bitmask[i] ^ bitmask[(i + 1) % 4] ^ (byte)Random.Range (0, 255));
		}


		this.byBitmask = bitmask;
		
		this.EXCELDATA_pData = data;
        return true;
    }

    private bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nSheetCount = 0;
        uint nRecordOffset = 0;
        uint nRecordSize = 0;
        byte[] pData = EXCELDATA_pData;
        byte[] pData2;   //sheet count ,i recordCount ,recordsize
        int offset = 0;
        

        

        ppGameData = null;
        
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
        {
            return false;
        }


        pData2 = pData;
        // The header starts with a 16-bit sheet count. A table of sheetCount + 1 three-byte
        // offsets follows it, one entry more than the number of sheets.
        nSheetCount = memFunc.MEM_ReadUint16_S(pData2, ref offset);
       

        if (nSheetIndex >= nSheetCount) { return false; }
        memFunc.MEM_Skip_S(pData2, ref offset, nSheetIndex * 3);
        nRecordOffset = memFunc.MEM_ReadUint24_S(pData2, ref offset);
        nRecordSize = (memFunc.MEM_ReadUint24_S(pData2, ref offset) - nRecordOffset);
        offset = 0;
        // With 3 sheets and sheet 0 at offset 0, the sheet begins at 2 + 3*4 + 0 = 14. It starts
        // with a 32-bit count, a 16-bit record size, and then the records.
        memFunc.MEM_Skip_S(pData2, ref offset, (int)(2 + 3 * (nSheetCount + 1) + nRecordOffset));
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData2, ref offset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pData2, ref offset);

        ppGameData = new byte[pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pData2, offset, ppGameData, 0, pRecordCount * pRecordSize);

		// Depends on byBitmask from LoadGameData; the same key is reused by the later recheck.
		pMAC = memFunc.MakeMAC ( ppGameData , pRecordCount * pRecordSize, byBitmask);

        return true;
    }
	
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, out MEMORYTEXT_nRecordCount);
	}
	
	public string MEMORYTEXT_GetText(int nIndex)
    {
        // A count of 0 before MEMORYTEXT_Create makes every lookup return null.
        if (nIndex < MEMORYTEXT_nRecordCount)
		{
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		}
		return null;
	}
	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Entry i's bounds are the 3-byte offsets at 4 + 3i and 4 + 3(i+1). Index 0 uses bytes 4
        // and 7.
        int nStartPos = 4 + nIndex * 3;
        int nNextPos = 4 + (nIndex + 1) * 3;
        int nSize = 0, i;

        int pos_s = (int)memFunc.MEM_ReadUint24(pData, nStartPos);;
        int pos_e = (int)memFunc.MEM_ReadUint24(pData, nNextPos);
        if (nIndex == 0)
        {
            // Entry 0's text starts two bytes after its stored offset.
            pos_s += 2;
        }

        nSize = pos_e - pos_s;

		// Bytes are copied raw into UTF-16 chars, so the nSize/2 chars hold the text.
		char[] charBuffer = new char[nSize / 2];
        // Copies raw bytes into chars; a trailing odd byte is not copied.
        System.Buffer.BlockCopy(pData, pos_s, charBuffer, 0, charBuffer.Length*2);

		//\r/n전까지를 string으로 변환.
        for (i = 0; i < charBuffer.Length; i++)
		{
			// Text stops at the first '\r'. If there is none, the whole buffer stays in the string.
			if (charBuffer[i] == '\r') break;
		}
			
		char[] convert = new char[i];
		// Keeps the chars before the stop position, excluding the '\r'.
		System.Buffer.BlockCopy(charBuffer, 0, convert, 0, convert.Length*2);
		
		return new string(convert);
	}
	
	private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, out ushort pRecordCount)
    {
        int nFileSize;
		int nOffset;
		
		byte[] pData = null;
		ppData = null;
		nOffset = 0;
        pRecordCount = 0;
		nFileSize = EXCELDATA_LoadFullFile (pName, out pData); 
        if (nFileSize < 0)
        {
            return false;
        }
		
        ppData = new byte[nFileSize];
        System.Buffer.BlockCopy(pData, 0, ppData, 0, nFileSize);
		nOffset = 0;
		// The entry count is the first 4 bytes of the file, truncated to ushort.
		pRecordCount = (ushort)(memFunc.MEM_ReadUint32_S(pData, ref nOffset) );
		
		return true;

	}
	
	private int EXCELDATA_LoadFullFile( string pName, out byte[] ppData)
    {
        int nFileSize,ret;
		
		// Fetches the named asset under the Data/ prefix and uses its raw bytes.
		TextAsset ta = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		
		Stream stream = new MemoryStream(ta.bytes);
        ppData = null;
        nFileSize = (int)stream.Length;

        ppData = new byte[nFileSize];

        ret = 0;
        // Copies until the stream ends, so every byte of the asset lands in ppData.
        while (stream.Position < stream.Length)
        {
			ppData[ret] = (byte)stream.ReadByte();
            ret++;
        }
        stream.Close();
        return nFileSize;
	}
}
