/*
 * Loads a popup shop table from an asset bundle, checks it with a MAC and reads fixed-size records
 * in which most fields are indexes into a separate string table. Create reads the data file,
 * checks the trailer MAC, derives a per-run key and copies sheet 0's records out with a fresh MAC
 * for later CheckAllData calls. The text getters read a 2-byte string index from the record and
 * resolve it through MEMORYTEXT_GetText. They therefore need MEMORYTEXT_Create to have run as well
 * as Create. One instance is handed out through a lazily created static property.
 */
using UnityEngine;
using System.IO;

public class CExcelData_POPUP_SHOP_DATA {

	/// <summary>
	/// Whole data file from LoadGameData; CreateGameData returns false while it is null.
	/// </summary>
	private byte[] EXCELDATA_pData;
	private byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Stays 0 until MEMORYTEXT_Create, so until then every text getter returns null.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    public CExcelData_POPUP_SHOP_DATA()
    {
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_POPUP_SHOP_DATA";
		strDataFileName = "gamedata_POPUP_SHOP_DATA";
    }

    // other
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Per-run key shared by CreateGameData, when it makes the MAC, and by CheckValid, when it
    /// rechecks it.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid = true;

    public bool IsValid()
    {
        return bValid;
    }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // `&=` keeps bValid false once any check has failed.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
        POPUP_SHOP_DATABASE_CheckValid();
        return bValid;
    }



	// Record Table POPUP_SHOP_DATABASE
	public ushort POPUP_SHOP_DATABASE_nRecordCount;
	public ushort POPUP_SHOP_DATABASE_nRecordSize;
	private byte[] POPUP_SHOP_DATABASE_pData;
	private uint POPUP_SHOP_DATABASE_nMAC;

    public bool POPUP_SHOP_DATABASE_CheckValid()
    {
        // Same span and key as the MAC made in CreateGameData, so only bytes changed after Create
        // make this fail.
        return CheckDataValid(POPUP_SHOP_DATABASE_pData, POPUP_SHOP_DATABASE_nRecordCount * POPUP_SHOP_DATABASE_nRecordSize, POPUP_SHOP_DATABASE_nMAC, byBitmask);
    }

	//@INDEX top_day_view_of_shop(top_day_view_of_shop_database.cash_shop_popup상점팝업 pk값 )
	public byte POPUP_SHOP_DATABASE_GetINDEX(int nIndex)
	{
		// Fields start at nIndex × record size; this layout packs one byte, two 4-byte values and
		// six 2-byte string indexes into offsets 0 to 20, with no padding.
		return memFunc.MEM_ReadUint8(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 0);
	}

	//@SHOP_DATA_INDEX top_day_view_of_shop(상점데이터 링크 인덱스!!! )
	public uint POPUP_SHOP_DATABASE_GetSHOP_DATA_INDEX(int nIndex)
	{
		// An unaligned 4-byte read at offset 1, straight after the 1-byte INDEX.
		return memFunc.MEM_ReadUint32(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 1);
	}

	//@VIEW_FLOOR top_day_view_of_shop(상점 노출 조건: 해당 층수 이상일 떄 상점 노출 )
	public uint POPUP_SHOP_DATABASE_GetVIEW_FLOOR(int nIndex)
	{
		return memFunc.MEM_ReadUint32(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 5);
	}

	//@TITLE top_day_view_of_shop(inapp 이벤트 타이틀 )
	public string POPUP_SHOP_DATABASE_GetTITLE(int nIndex)
	{
		// The record holds a 2-byte string index at offset 9; an index at or past the string count
		// gives null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 9));
	}

	//@NAME top_day_view_of_shop(InApp제품명 )
	public string POPUP_SHOP_DATABASE_GetNAME(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 11));
	}

	//@DESC1 top_day_view_of_shop(InApp제품 설명 )
	public string POPUP_SHOP_DATABASE_GetDESC1(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 13));
	}

	//@DESC2 top_day_view_of_shop(InApp제품 설명 )
	public string POPUP_SHOP_DATABASE_GetDESC2(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 15));
	}

	//@ICON top_day_view_of_shop(icon_1_5.png:팩 아이콘 이미지 )
	public string POPUP_SHOP_DATABASE_GetICON(int nIndex)
	{
		// The six string fields sit at offsets 9, 11, 13, 15, 17 and 19, two bytes apart.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 17));
	}

	//@ATLAS top_day_view_of_shop(main_cash_shop_pop.png:imageAtlas 이미지 )
	public string POPUP_SHOP_DATABASE_GetATLAS(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POPUP_SHOP_DATABASE_pData, nIndex * POPUP_SHOP_DATABASE_nRecordSize + 19));
	}

	/* ---------------------------------------------------------------------- */

	public bool Create() {
		if( !LoadGameData() ) return false;
		// Runs only after LoadGameData has set the key and the file buffer.
		if( !CreateGameData( 0, out POPUP_SHOP_DATABASE_pData, ref POPUP_SHOP_DATABASE_nRecordCount, ref POPUP_SHOP_DATABASE_nRecordSize, ref POPUP_SHOP_DATABASE_nMAC ) ) return false;

		return true;
	}

	bool LoadGameData() {
		byte[] pData;
		EXCELDATA_LoadFullFile( strDataFileName, out pData );

		byte[] bitmask = new byte[4];
		uint nMAC;

		// The last 8 bytes are a 4-byte MAC, in the platform's byte order, and then a 4-byte key.
		for( int i = 0; i < 4; ++i ) bitmask[i] = pData[pData.Length-8+i];
		nMAC = System.BitConverter.ToUInt32( bitmask, 0 );

		for( int i = 0; i < 4; ++i ) bitmask[i] = pData[pData.Length-4+i];

		// Only clears bValid on a mismatch; Create still goes on.
		CheckDataValid( pData, pData.Length-8, nMAC, bitmask );

		// Mixes each key byte with its neighbour and a random value from 0 to 254, in place, so
		// byte 3 uses the new byte 0. MACs made with this key only match within this run.
		for( int i = 0; i < 4; ++i ) bitmask[i] = (byte)(bitmask[i]^bitmask[(i+1)%4]^(byte)UnityEngine.Random.Range(0,255));

		byBitmask = bitmask;
		EXCELDATA_pData = pData;

		return true;
	}

	bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC ) {
		ppGameData = null;
		
		if( nSheetIndex < 0 || EXCELDATA_pData == null ) return false;
        
		byte[] ppThisData = EXCELDATA_pData;
		byte[] pData = ppThisData;
		
		int index = 0;
		// A 2-byte sheet count; asking for a sheet at or past it returns false.
		uint nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref index);		
		if( nSheetIndex >= nSheetCount ) return false;
		
		memFunc.MEM_Skip_S(pData, ref index, nSheetIndex * 3 );
		
		// Reads this sheet's 3-byte start offset and the next entry, since the table holds one
		// more entry than there are sheets.
		uint nBeginOffset = memFunc.MEM_ReadUint24_S(pData, ref index );
		uint nFullSize = memFunc.MEM_ReadUint24_S(pData, ref index ) - nBeginOffset;
        
		index = 0;
		// Moves to the sheet body: 2-byte count, (count + 1) × 3 offset bytes, then the sheet's
		// start offset; one sheet at offset 0 gives 8.
		memFunc.MEM_Skip_S( pData, ref index, 2 + 3 * unchecked((int)nSheetCount + 1) + unchecked((int)nBeginOffset) );		
                
		// A 4-byte record count, truncated to 16 bits, then a 2-byte size per record.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pData, ref index );
		pRecordSize = memFunc.MEM_ReadUint16_S( pData, ref index );
		
		ppGameData = new byte[1 * pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pData, index, ppGameData, 0, pRecordCount * pRecordSize);

		// Stored for CheckValid, which recomputes it over the same bytes.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );
		return true;
	}
    
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}
	
	public string MEMORYTEXT_GetText( int nIndex )
	{
		// Only the upper bound is tested here.
		if( nIndex >= MEMORYTEXT_nRecordCount )
			return null;
		
		return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
	}
	
	private string EXCELDATA_GetMemoryText( byte[] pData, int nIndex )
	{
		// The offset table starts after the 4-byte count, 3 bytes per entry; string i spans
		// entries i and i + 1, so index 1 reads entries at 7 and 10.
		int begin = 4 + nIndex * 3;
		int end = 4 + ( nIndex + 1 ) * 3;
		int length = 0;
		int nLength;
		int nBegin = (int)(memFunc.MEM_ReadUint24( pData, begin ));
		int nEnd = (int)(memFunc.MEM_ReadUint24( pData, end ));
		
		if( nIndex == 0 )
		{
			// String 0's bytes begin two bytes after its recorded offset.
			nBegin += 2;
		}
		
		length = nEnd - nBegin;
		
		char[] charArray = new char[length / 2];
		
		// Length is in bytes; the char array holds length / 2 chars.
		System.Buffer.BlockCopy( pData, nBegin, charArray, 0, charArray.Length * 2 );
		
		
		// Keeps characters up to the first '\r', or all of them when there is none.
		for( nLength = 0; nLength < charArray.Length; nLength ++ )
		{
			if( charArray[nLength] == '\r' )
				break;
		}
		
		char[] result = new char[nLength];

		System.Buffer.BlockCopy( charArray, 0, result, 0, result.Length * 2 );
		
		return new string( result );
	}
	
	private bool EXCELDATA_LoadMemoryText( string pName, out byte[] ppData, ref ushort pRecordCount )
	{
		int fileSize = 0;
		int index;
		byte[] pData = null;
		ppData = null;
		
		index = 0;
		fileSize = EXCELDATA_LoadFullFile( pName, out pData );
		if( fileSize < 0 )
			return false;
		
		// The string table keeps its own copy of the file, with the count from its first 4 bytes.
		ppData = new byte[fileSize];
		System.Buffer.BlockCopy( pData, 0, ppData, 0, fileSize );
		
		index = 0;
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pData, ref index );
		
		return true;
	}
	
	private int EXCELDATA_LoadFullFile( string pName, out byte[] ppData )
	{
		int position;
		int fileSize;
		// Looks up "Data/" + name; a missing or non-TextAsset object gives null, and reading
		// .bytes then throws.
		TextAsset textasset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		
		Stream stream = new MemoryStream( textasset.bytes );
		
		ppData = null;
		
		fileSize = (int)stream.Length;
		ppData = new byte[fileSize];
		
		
		position = 0;
		// Reads one byte per pass until the stream ends, filling the array that was sized to the
		// stream length.
		while( stream.Position < stream.Length )
		{
			ppData[position] = (byte)stream.ReadByte();
			position++;
		}
		
		stream.Close();
		
		return fileSize;
	}
	
	private static CExcelData_POPUP_SHOP_DATA m_Instance;
	
	public static CExcelData_POPUP_SHOP_DATA instance
	{
		get
		{ 
			// Lazy creation only; loading is still up to the caller.
			if(m_Instance == null)
			{
				m_Instance = new CExcelData_POPUP_SHOP_DATA();
			}
			return m_Instance;
		}
	}
}
