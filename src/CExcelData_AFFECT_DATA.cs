/*
 * Loads one binary game-data table and its companion string table from asset bundle text assets.
 * It checks the data file against a MAC stored in its last eight bytes, then copies sheet 0's
 * fixed-size records into their own buffer. Create must run before the numeric getters, and
 * MEMORYTEXT_Create before the text getters, which turn a stored 16-bit index into a string. Every
 * MAC check ANDs into one validity flag, so a single mismatch leaves IsValid false from then on.
 */
using UnityEngine;

public class CExcelData_AFFECT_DATA
{
	private byte[] EXCELDATA_pData;
	private byte[] MEMORYTEXT_pData; // 엑셀에서 불러온 문자열 테이블 데이터
	private ushort MEMORYTEXT_nRecordCount; // 엑셀에서 불러온 문자열 개수

	private string strTextFileName;
	private string strDataFileName;

	private MemFunction.CMemFunc	memFunc;
	/// <summary>
	/// Scrambled copy of the file's trailing key, set by LoadGameData. CreateGameData and
	/// AFFECT_DATABASE_CheckValid both hash the records with this same array, so their results are
	/// comparable.
	/// </summary>
	private byte[] byBitmask = null;
	private bool bValid = true;

	//////////////////////////////////////////////////////////////////////////
	// Table( AFFECT_DATABASE )
	public ushort AFFECT_DATABASE_nRecordCount = 0;
	public ushort AFFECT_DATABASE_nRecordSize = 0;
	private byte[] AFFECT_DATABASE_pData = null;
	private uint AFFECT_DATABASE_nMAC = 0;

	public CExcelData_AFFECT_DATA()
	{
		EXCELDATA_pData = null;

		memFunc = new MemFunction.CMemFunc();

		strTextFileName = "text_AFFECT_DATA";
		strDataFileName = "gamedata_AFFECT_DATA";
	}
	
	//////////////////////////////////////////////////////////////////////////
	public bool IsValid() { return bValid; }
	
	bool CheckDataValid( byte[] data, int len, uint nMAC, byte[] key )
	{
		// The &= makes the flag sticky. The return value is the running result, so a call whose
		// own MAC matches still returns false after any earlier mismatch.
		return ( bValid &= (memFunc.MakeMAC(data, len, key) == nMAC) );
	}
	public bool CheckAllData()
	{
		AFFECT_DATABASE_CheckValid();return bValid;
	}
	/// <summary>
	/// Hashes exactly RecordCount * RecordSize bytes, the same span CreateGameData copied and
	/// hashed, and compares the result with the MAC stored then.
	/// </summary>
	public bool AFFECT_DATABASE_CheckValid() { return CheckDataValid( AFFECT_DATABASE_pData, AFFECT_DATABASE_nRecordCount * AFFECT_DATABASE_nRecordSize, AFFECT_DATABASE_nMAC, byBitmask ); }
	public ushort AFFECT_DATABASE_GetINDEX ( int nIndex )
	{
		// Record n starts at n * RecordSize, and each field sits at a fixed byte offset inside it,
		// here 0. With a record size of 16, record 3 covers bytes 48 to 63 and this field is read
		// at 48.
		return memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 0);
	}
	/// <summary>
	/// Text fields hold a 16-bit index into the string table rather than characters.
	/// MEMORYTEXT_GetText resolves the index and yields null when it is at or past the loaded
	/// string count.
	/// </summary>
	public string AFFECT_DATABASE_GetNOT_01 ( int nIndex )
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 2) );
	}
	public string AFFECT_DATABASE_GetNOT_02 ( int nIndex )
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 4) );
	}
	public string AFFECT_DATABASE_GetSYSTEM_AFFECT_NAME ( int nIndex )
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 6) );
	}
	public string AFFECT_DATABASE_GetNOT_03 ( int nIndex )
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 8) );
	}
	public string AFFECT_DATABASE_GetNOT_04 ( int nIndex )
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 10) );
	}
	public string AFFECT_DATABASE_GetUI_TEXT ( int nIndex )
	{
		// Example: with a 16-byte record size, record 3 reads its text index at 3 * 16 + 12 = 60.
		// Fields run up to byte 15, so records need at least 16 bytes.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 12) );
	}
	public string AFFECT_DATABASE_GetUI_VALUE ( int nIndex )
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(AFFECT_DATABASE_pData, nIndex * AFFECT_DATABASE_nRecordSize + 14) );
	}
	/////////////////////////////////////////////////////////////////////
	
	private static CExcelData_AFFECT_DATA m_Instance = null;
	public static CExcelData_AFFECT_DATA instance
	{
		get {
			// The instance is created on first access only. The constructor loads nothing, so
			// Create and MEMORYTEXT_Create still have to be called before any getter.
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_AFFECT_DATA();
			}
			return m_Instance;
		}
	}

	public bool Create()
	{
		if( !LoadGameData() )	
			return false;
		// Only sheet 0 is extracted, and its bytes, counts and MAC are written straight into the
		// AFFECT_DATABASE fields.
		if( !CreateGameData( 0, out AFFECT_DATABASE_pData, ref AFFECT_DATABASE_nRecordCount, ref AFFECT_DATABASE_nRecordSize, ref AFFECT_DATABASE_nMAC ) )
			return false;

		return true;
	}
	
	bool LoadGameData()
	{
		byte[] pData;
		// The file is expected to end with a 4-byte MAC followed by a 4-byte key. A file shorter
		// than eight bytes makes the indexing below throw.
		EXCELDATA_LoadFullFile( strDataFileName, out pData );
		
		byte[] key = new byte[4];
		uint nMAC;
		for( int i = 0; i < 4; ++i )
			key[i] = pData[pData.Length - 8 + i];
		nMAC = System.BitConverter.ToUInt32(key,0);

		for( int i = 0; i < 4; ++i )
			key[i] = pData[pData.Length - 4 + i];

		// The MAC covers everything except those last eight bytes. A mismatch only clears bValid,
		// and loading carries on.
		CheckDataValid( pData, pData.Length - 8, nMAC, key );

		// 다시 바이트 스트림으로 흩뜨리기
		for ( int i = 0; i < 4; ++i )
		{
			// Mixes each byte in place with its next neighbour and a random value, so key[3]
			// already sees the new key[0]. The result differs on each run and is used only by this
			// instance's later MAC work.
			key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}
		
		byBitmask = key;
		EXCELDATA_pData = pData;

		return true;
	}	
	bool CreateGameData( int nSheetIndex , out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC )
	{
		int nPos = 0;
		ppGameData = null;

		if( nSheetIndex < 0 )	
			return false;
		if( EXCELDATA_pData == null )
			return false;

		byte[] pData = EXCELDATA_pData;
		byte[] pSrc = pData;
		uint size;
		uint offset;
		uint end;

		// 데이터 바이트 목록
		size = memFunc.MEM_ReadUint16_S( pSrc, ref nPos );

		if( nSheetIndex >= size )
			return false;

		// 지정 레코드 오프셋 읽기 
		memFunc.MEM_Skip_S( pSrc, ref nPos, nSheetIndex * (3) );
		offset = memFunc.MEM_ReadUint24_S( pSrc, ref nPos );
		end = memFunc.MEM_ReadUint24_S( pSrc, ref nPos);
		end = end - offset;

		// 데이터 바이트 목록으로 부터의 실제 위치
		nPos = 0;
		// Data start is the 2-byte sheet count, plus (count + 1) 3-byte offsets, plus this sheet's
		// offset. With 3 sheets and an offset of 0, that is 2 + 12 + 0 = 14.
		memFunc.MEM_Skip_S( pSrc, ref nPos, 2 + (3) * ((int)size + 1) + (int)offset );

		// The sheet header is a 32-bit record count, narrowed to ushort here, then a 16-bit record
		// size. The records follow immediately after it.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pSrc, ref nPos );
		pRecordSize = memFunc.MEM_ReadUint16_S( pSrc, ref nPos );

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy( pSrc, nPos, ppGameData, 0, pRecordCount * pRecordSize );
		// The MAC is taken over the copied records with the scrambled key. This gives the
		// reference value that AFFECT_DATABASE_CheckValid compares against later.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount*pRecordSize, byBitmask ); 
		return true;
	}



	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}

	public string MEMORYTEXT_GetText ( int nIndex )
	{
		// Before MEMORYTEXT_Create the count is 0, so every non-negative index returns null.
		if ( nIndex >= MEMORYTEXT_nRecordCount )
			return null;
		return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
	}

	string EXCELDATA_GetMemoryText ( byte[] pData, int nIndex )
	{
		// Offset entries are 3 bytes each after a 4-byte count. String n ends where entry n + 1
		// begins, so the table holds one more entry than there are strings.
		int offset = 4 + nIndex * 3; // start pos
		int end = 4 + (nIndex + 1) * 3; // end pos
		int size = 0;
		int i = 0;
		int nOffset = (int)memFunc.MEM_ReadUint24(pData, offset );
		int nEnd = (int)memFunc.MEM_ReadUint24(pData, end );
		
		if ( nIndex == 0 )
		{
			// The first string starts two bytes past its stored offset.
			nOffset += 2;
		}
		
		size = nEnd - nOffset;
		
		// Bytes are reinterpreted as 2-byte chars, so an odd byte span drops its last byte.
		// Example: offsets 100 and 112 give 12 bytes, which is 6 chars.
		char[] pSrc = new char[size / 2];
		System.Buffer.BlockCopy( pData, nOffset, pSrc, 0, pSrc.Length*2 );
		// The text is cut at the first carriage return, so a '\r' at char 4 leaves 4 chars. If
		// there is no '\r', the whole span is kept.
		for( i = 0; i < pSrc.Length; ++i )
		{
			if ( pSrc[i] == '\r')
				break;
		}
		
		char[] pDest = new char[i];
		System.Buffer.BlockCopy( pSrc, 0, pDest, 0, pDest.Length*2 ); // char는 2바이트임.
		return new string( pDest );
	}


	bool EXCELDATA_LoadMemoryText( string pName , out byte[] ppData, ref ushort pRecordCount )
	{
		int nRead;
		byte[] pFile = null;
		ppData = null;
		int nPos = 0;
		nRead = 0;
		nRead = EXCELDATA_LoadFullFile( pName, out pFile );
		if( nRead < 0 )
			return false;
		ppData = new byte[nRead];
		// The whole file is kept, count header included, so the offsets read later are positions
		// within this copy.
		System.Buffer.BlockCopy( pFile, 0, ppData, 0, nRead );
		nPos = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pFile, ref nPos );
		return true;
	}
	int EXCELDATA_LoadFullFile( string pName, out byte[] ppData)
	{
		int nLen, nRead;
		ppData = null;
		// A missing asset, or one that isn't a TextAsset, leaves oTextAsset null, and the next
		// line then throws instead of returning a failure value.
		TextAsset oTextAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		System.IO.Stream stream = new System.IO.MemoryStream(oTextAsset.bytes);
		nLen = (int)stream.Length;
		ppData = new byte[nLen];

		nRead = 0;
		while( stream.Position < stream.Length )
		{
			ppData[nRead] = (byte)stream.ReadByte();
			++nRead;
		}
		stream.Close();

		// Returns the asset's byte length, which EXCELDATA_LoadMemoryText uses as the size of its
		// own copy.
		return nLen;
	}
};
