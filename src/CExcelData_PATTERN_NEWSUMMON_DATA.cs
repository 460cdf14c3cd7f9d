/*
 * Loads one binary record table and its text table from asset bundle assets, and serves typed
 * field reads from fixed byte offsets in each record. Create reads the data file and checks its
 * trailing MAC against a key stored with it. It then swaps that key for a randomized one, copies
 * sheet 0's records into their own buffer, and stores their MAC under the new key so CheckAllData
 * can recheck them later. MEMORYTEXT_Create loads the text table separately. String getters read a
 * 16-bit text index from the record and resolve it through MEMORYTEXT_GetText.
 */
using UnityEngine;
using System.IO;
using MemFunction;

public class CExcelData_PATTERN_NEWSUMMON_DATA
{
    /// <summary>
    /// Whole data file including its 8-byte trailer. LoadGameData sets it and CreateGameData reads
    /// it, so CreateGameData fails unless LoadGameData ran first.
    /// </summary>
    private byte[]  EXCELDATA_pData = null;

	/// <summary>
	/// Text file copy: a 4-byte entry count, then a table of 3-byte offsets, then the
	/// two-byte-per-char text spans they bound.
	/// </summary>
	private byte[]	MEMORYTEXT_pData;
	private ushort	MEMORYTEXT_nRecordCount;

	
	private string	strTextFileName = "text_PATTERN_NEWSUMMON_DATA";
	private string	strDataFileName = "gamedata_PATTERN_NEWSUMMON_DATA";
	
	private CMemFunc memFunc = new CMemFunc();
	
	/// <summary>
	/// Per-load key built from the file's trailing key plus random bytes. The stored record MAC and
	/// every later recheck both use it, so it must stay unchanged between CreateGameData and the
	/// CheckValid calls.
	/// </summary>
	private byte[] byBitmask;
	/// <summary>
	/// Starts true and is only ever ANDed, so after any failed MAC check it stays false for the
	/// life of the instance.
	/// </summary>
	private bool   bValid = true;

	public ushort PATTERN_NEWSUMMON_DATABASE_nRecordCount;
	public ushort PATTERN_NEWSUMMON_DATABASE_nRecordSize;
	private byte[] PATTERN_NEWSUMMON_DATABASE_pData;
	/// <summary>
	/// MAC of the copied records under byBitmask, taken when CreateGameData copied them.
	/// </summary>
	private uint PATTERN_NEWSUMMON_DATABASE_nMAC;
	

    private static CExcelData_PATTERN_NEWSUMMON_DATA m_Instance = null;

	public CExcelData_PATTERN_NEWSUMMON_DATA()
    {

        EXCELDATA_pData = null;
    }

    public bool IsValid() { return bValid; }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // The non-short-circuit & makes MakeMAC run even when bValid is already false. The return
        // is the accumulated flag, not just this check.
        return bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
		PATTERN_NEWSUMMON_DATABASE_CheckValid();
        return bValid;
    }


	/// <summary>
	/// Recomputes the MAC over exactly recordCount * recordSize bytes with the current key. Any
	/// change to the record buffer since Create makes it differ and clears bValid.
	/// </summary>
	public bool PATTERN_NEWSUMMON_DATABASE_CheckValid()	{    return CheckDataValid( PATTERN_NEWSUMMON_DATABASE_pData, PATTERN_NEWSUMMON_DATABASE_nRecordCount * PATTERN_NEWSUMMON_DATABASE_nRecordSize, PATTERN_NEWSUMMON_DATABASE_nMAC, byBitmask);	}

	/// <summary>
	/// Every getter reads at nIndex * record size plus a fixed field offset. For record 3 with size
	/// 50, ACTION_INDEX is at 3*50+16 = 166. Fields are packed, so the uint at +17 and the float at
	/// +25 start on odd bytes.
	/// </summary>
	public uint PATTERN_NEWSUMMON_DATABASE_GetINDEX(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 0);}
	public uint PATTERN_NEWSUMMON_DATABASE_GetPAGE_INDEX(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 4);}
	public uint PATTERN_NEWSUMMON_DATABASE_GetPAGESTART_CONDITION(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 8);}
	public uint PATTERN_NEWSUMMON_DATABASE_GetPAGESTART_CONDITIONVALUE(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 12);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTION_INDEX(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 16);}
	public uint PATTERN_NEWSUMMON_DATABASE_GetACTIONSTART_CONDITION(int nIndex){ return memFunc.MEM_ReadUint32( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 17);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTIONCONDITION_VALUE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 21);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTIONCONDITION_STANDARDS(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 22);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTIONCONDITION_TYPE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 23);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTIONCONDITION_RATE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 24);}
	public float PATTERN_NEWSUMMON_DATABASE_GetACTIONCOOL_TIME(int nIndex){ return memFunc.MEM_ReadFloat32( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 25);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTIONREPEAT_TYPE(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 29);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetACTIONCOUNT(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 30);}
	/// <summary>
	/// String fields hold a 16-bit index into the text table. The result is null unless
	/// MEMORYTEXT_Create loaded a table with more entries than that index.
	/// </summary>
	public string PATTERN_NEWSUMMON_DATABASE_GetACTION_TYPE(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 31));}
	public string PATTERN_NEWSUMMON_DATABASE_GetACTION_INFO(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 33));}
	public string PATTERN_NEWSUMMON_DATABASE_GetSEARCHTARGET_TYPE(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 35));}
	public string PATTERN_NEWSUMMON_DATABASE_GetTARGET_INFO(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 37));}
	public string PATTERN_NEWSUMMON_DATABASE_GetWARNING_ID(int nIndex){ return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 39));}
	public byte PATTERN_NEWSUMMON_DATABASE_GetPATTERN_SKIP(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 41);}
	public byte PATTERN_NEWSUMMON_DATABASE_GetPATTERN_CANCEL(int nIndex){ return memFunc.MEM_ReadUint8( PATTERN_NEWSUMMON_DATABASE_pData, nIndex * PATTERN_NEWSUMMON_DATABASE_nRecordSize + 42);}


    /// <summary>
    /// Created on first access and reused afterwards. It holds no data until Create and
    /// MEMORYTEXT_Create are called on it.
    /// </summary>
    public static CExcelData_PATTERN_NEWSUMMON_DATA instance
    {
        get
        {
            if( m_Instance == null )
            {
                m_Instance = new CExcelData_PATTERN_NEWSUMMON_DATA();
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

		// Only sheet 0 is read. The one call fills the record buffer, count, size and MAC fields
		// together.
		if (!CreateGameData (0, out PATTERN_NEWSUMMON_DATABASE_pData, ref PATTERN_NEWSUMMON_DATABASE_nRecordCount, ref PATTERN_NEWSUMMON_DATABASE_nRecordSize, ref PATTERN_NEWSUMMON_DATABASE_nMAC)) {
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
			// Bytes length-8 to length-5 hold the expected MAC, converted by BitConverter in the
			// platform byte order.
			bitmask [i] = data[data.Length - (8) + i];	
		}
		uint nMAC = System.BitConverter.ToUInt32(bitmask, 0);

		for (int i = 0; i < 4; i++) {
			// The final 4 bytes are the key for the whole-file check.
			bitmask [i] = data[data.Length - (4) + i];	
		}

		// The MAC covers everything but the 8-byte trailer. A mismatch only clears bValid; loading
		// goes on and true is still returned.
		CheckDataValid (data, data.Length - 8, nMAC, bitmask);

		for (int i = 0; i < 4; i++) {
			// Each key byte is XORed with the next one and a random value from 0 to 254. At i = 3
			// the neighbour is byte 0, which this loop already changed. The key differs per load,
			// so MACs made with it only match within this session.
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
        // Header: a 16-bit sheet count, then sheetCount + 1 three-byte offsets, where entries i
        // and i + 1 bound sheet i.
        nSheetCount = memFunc.MEM_ReadUint16_S(pData2, ref offset);
       

        if (nSheetIndex >= nSheetCount) { return false; }
        memFunc.MEM_Skip_S(pData2, ref offset, nSheetIndex * 3);
        nRecordOffset = memFunc.MEM_ReadUint24_S(pData2, ref offset);
        nRecordSize = (memFunc.MEM_ReadUint24_S(pData2, ref offset) - nRecordOffset);
        offset = 0;
        // Sheet data follows the header. With 2 sheets and sheet 0 at offset 0 that is 2 + 3*3 + 0
        // = 11, where a 32-bit record count and a 16-bit record size precede the records.
        memFunc.MEM_Skip_S(pData2, ref offset, (int)(2 + 3 * (nSheetCount + 1) + nRecordOffset));
        // The cast keeps only the low 16 bits of the stored count.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData2, ref offset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pData2, ref offset);

        ppGameData = new byte[pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pData2, offset, ppGameData, 0, pRecordCount * pRecordSize);

		// Uses the key LoadGameData just set. PATTERN_NEWSUMMON_DATABASE_CheckValid later
		// recomputes this same MAC.
		pMAC = memFunc.MakeMAC ( ppGameData , pRecordCount * pRecordSize, byBitmask);

        return true;
    }
	
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, out MEMORYTEXT_nRecordCount);
	}
	
	public string MEMORYTEXT_GetText(int nIndex)
    {
        // Before MEMORYTEXT_Create the count is 0, so every index gives null.
        if (nIndex < MEMORYTEXT_nRecordCount)
		{
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		}
		return null;
	}
	
	private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Offset entries start at byte 4, after the count. Index 2 reads its start at byte 10 and
        // its end from the next entry at byte 13.
        int nStartPos = 4 + nIndex * 3;
        int nNextPos = 4 + (nIndex + 1) * 3;
        int nSize = 0, i;

        int pos_s = (int)memFunc.MEM_ReadUint24(pData, nStartPos);;
        int pos_e = (int)memFunc.MEM_ReadUint24(pData, nNextPos);
        if (nIndex == 0)
        {
            // The first entry's text begins two bytes past its recorded offset.
            pos_s += 2;
        }

        nSize = pos_e - pos_s;

		// Text is two bytes per char. nSize bytes fill the nSize/2 chars of the buffer.
		char[] charBuffer = new char[nSize / 2];
        // An odd nSize leaves its final byte out of the buffer.
        System.Buffer.BlockCopy(pData, pos_s, charBuffer, 0, charBuffer.Length*2);

		//\r/n전까지를 string으로 변환.
        for (i = 0; i < charBuffer.Length; i++)
		{
			// The string ends at the first '\r'. Without one, the whole buffer is kept.
			if (charBuffer[i] == '\r') break;
		}
			
		// Holds only the chars before the stop point, so the '\r' and anything after it are
		// dropped.
		char[] convert = new char[i];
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
		// Reads the entry count from the first 4 bytes of the original buffer, cast to ushort.
		pRecordCount = (ushort)(memFunc.MEM_ReadUint32_S(pData, ref nOffset) );
		
		return true;

	}
	
	private int EXCELDATA_LoadFullFile( string pName, out byte[] ppData)
    {
        int nFileSize,ret;
		
		// Assets are looked up under the Data/ prefix, and their raw bytes are used.
		TextAsset ta = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		
		Stream stream = new MemoryStream(ta.bytes);
        ppData = null;
        nFileSize = (int)stream.Length;

        ppData = new byte[nFileSize];

        ret = 0;
        // Copies one byte per pass until the stream ends, so the returned size equals the number
        // of bytes copied.
        while (stream.Position < stream.Length)
        {
			ppData[ret] = (byte)stream.ReadByte();
            ret++;
        }
        stream.Close();
        return nFileSize;
	}
}
