/*
 * Reads the animation table from an asset bundle: a MAC-checked data file whose sheet 0 records
 * are copied out, plus a separate string table for its text fields. Call Create first, then
 * MEMORYTEXT_Create, before reading fields. CheckAllData later recomputes the records' MAC with
 * the key kept from loading. Any mismatch, at load or later, leaves bValid false for good.
 */
using UnityEngine;

public class CExcelData_ANIMATION_LIST
{
	private byte[] EXCELDATA_pData;
	private byte[] MEMORYTEXT_pData; // 엑셀에서 불러온 문자열 테이블 데이터
	private ushort MEMORYTEXT_nRecordCount; // 엑셀에서 불러온 문자열 개수

	private string strTextFileName;
	private string strDataFileName;

	private MemFunction.CMemFunc	memFunc;
	/// <summary>
	/// Set by LoadGameData from the file's last four bytes after random mixing. It stays null until
	/// Create runs.
	/// </summary>
	private byte[] byBitmask = null;
	private bool bValid = true;

	//////////////////////////////////////////////////////////////////////////
	// Table( ANIMATION_LISTBASE )
	public ushort ANIMATION_LISTBASE_nRecordCount = 0;
	public ushort ANIMATION_LISTBASE_nRecordSize = 0;
	private byte[] ANIMATION_LISTBASE_pData = null;
	private uint ANIMATION_LISTBASE_nMAC = 0;

	public CExcelData_ANIMATION_LIST()
	{
		EXCELDATA_pData = null;

		memFunc = new MemFunction.CMemFunc();

		strTextFileName = "text_ANIMATION_LIST";
		strDataFileName = "gamedata_ANIMATION_LIST";
	}
	
	//////////////////////////////////////////////////////////////////////////
	public bool IsValid() { return bValid; }
	
	bool CheckDataValid( byte[] data, int len, uint nMAC, byte[] key )
	{
		// Because of the &=, once any check fails, this and every later check return false.
		return ( bValid &= (memFunc.MakeMAC(data, len, key) == nMAC) );
	}
	public bool CheckAllData()
	{
		ANIMATION_LISTBASE_CheckValid();return bValid;
	}
	/// <summary>
	/// Recomputes the MAC over the same RecordCount * RecordSize bytes that CreateGameData hashed,
	/// using the same key array.
	/// </summary>
	public bool ANIMATION_LISTBASE_CheckValid() { return CheckDataValid( ANIMATION_LISTBASE_pData, ANIMATION_LISTBASE_nRecordCount * ANIMATION_LISTBASE_nRecordSize, ANIMATION_LISTBASE_nMAC, byBitmask ); }
	public ushort ANIMATION_LISTBASE_GetEFFECT_ID ( int nIndex )
	{
		// Record n begins at n * RecordSize. Fields here sit at offsets 0, 2, 4 and 5, so a record
		// needs at least 7 bytes.
		return memFunc.MEM_ReadUint16(ANIMATION_LISTBASE_pData, nIndex * ANIMATION_LISTBASE_nRecordSize + 0);
	}
	public string ANIMATION_LISTBASE_GetANIMATION_NAME ( int nIndex )
	{
		// The stored value is a string-table index, not text, so results depend on
		// MEMORYTEXT_Create having run. Before that, every index returns null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ANIMATION_LISTBASE_pData, nIndex * ANIMATION_LISTBASE_nRecordSize + 2) );
	}
	public byte ANIMATION_LISTBASE_GetLOOP_TYPE ( int nIndex )
	{
		// A single byte at offset 4, which shifts the following text index to the odd offset 5.
		return memFunc.MEM_ReadUint8(ANIMATION_LISTBASE_pData, nIndex * ANIMATION_LISTBASE_nRecordSize + 4);
	}
	public string ANIMATION_LISTBASE_GetNot_Memo ( int nIndex )
	{
		// Example: with a 7-byte record size, record 2 reads its text index at 2 * 7 + 5 = 19.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ANIMATION_LISTBASE_pData, nIndex * ANIMATION_LISTBASE_nRecordSize + 5) );
	}
	/////////////////////////////////////////////////////////////////////
	
	private static CExcelData_ANIMATION_LIST m_Instance = null;
	public static CExcelData_ANIMATION_LIST instance
	{
		get {
			// Lazily created, but the constructor only sets file names, so the tables are empty
			// until Create is called.
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_ANIMATION_LIST();
			}
			return m_Instance;
		}
	}

	public bool Create()
	{
		if( !LoadGameData() )	
			return false;
		if( !CreateGameData( 0, out ANIMATION_LISTBASE_pData, ref ANIMATION_LISTBASE_nRecordCount, ref ANIMATION_LISTBASE_nRecordSize, ref ANIMATION_LISTBASE_nMAC ) )
			return false;

		return true;
	}
	
	bool LoadGameData()
	{
		byte[] pData;
		EXCELDATA_LoadFullFile( strDataFileName, out pData );
		
		byte[] key = new byte[4];
		uint nMAC;
		for( int i = 0; i < 4; ++i )
			key[i] = pData[pData.Length - 8 + i];
		nMAC = System.BitConverter.ToUInt32(key,0);

		for( int i = 0; i < 4; ++i )
			key[i] = pData[pData.Length - 4 + i];

		// The MAC check excludes those eight trailing bytes. A failure only clears bValid, and the
		// method still returns true.
		CheckDataValid( pData, pData.Length - 8, nMAC, key );

		// 다시 바이트 스트림으로 흩뜨리기
		for ( int i = 0; i < 4; ++i )
		{
			// In-place mixing, so later bytes use already-changed neighbours. With a random term,
			// the key differs between runs but stays fixed for this instance.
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

		// A sheet index at or beyond the file's sheet count is rejected before any offset is read.
		if( nSheetIndex >= size )
			return false;

		// 지정 레코드 오프셋 읽기 
		memFunc.MEM_Skip_S( pSrc, ref nPos, nSheetIndex * (3) );
		offset = memFunc.MEM_ReadUint24_S( pSrc, ref nPos );
		end = memFunc.MEM_ReadUint24_S( pSrc, ref nPos);
		// This difference is not read again. The record count and size come from the sheet header
		// instead.
		end = end - offset;

		// 데이터 바이트 목록으로 부터의 실제 위치
		nPos = 0;
		// Example: with 2 sheets and a sheet offset of 10, records start after 2 + 3 * 3 + 10 = 21
		// bytes, at the record-count field.
		memFunc.MEM_Skip_S( pSrc, ref nPos, 2 + (3) * ((int)size + 1) + (int)offset );

		// The 32-bit count is narrowed to ushort, so values above 65535 wrap.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pSrc, ref nPos );
		pRecordSize = memFunc.MEM_ReadUint16_S( pSrc, ref nPos );

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy( pSrc, nPos, ppGameData, 0, pRecordCount * pRecordSize );
		// Stores the MAC of the copied records for later comparison by
		// ANIMATION_LISTBASE_CheckValid.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount*pRecordSize, byBitmask ); 
		return true;
	}



	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}

	public string MEMORYTEXT_GetText ( int nIndex )
	{
		// Only the upper bound is checked against the loaded count, which is 0 before
		// MEMORYTEXT_Create.
		if ( nIndex >= MEMORYTEXT_nRecordCount )
			return null;
		return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
	}

	string EXCELDATA_GetMemoryText ( byte[] pData, int nIndex )
	{
		int offset = 4 + nIndex * 3; // start pos
		// Entry n + 1 marks where string n ends, so the offset table needs count + 1 entries.
		int end = 4 + (nIndex + 1) * 3; // end pos
		int size = 0;
		int i = 0;
		int nOffset = (int)memFunc.MEM_ReadUint24(pData, offset );
		int nEnd = (int)memFunc.MEM_ReadUint24(pData, end );
		
		if ( nIndex == 0 )
		{
			// The first string's data starts two bytes after its recorded offset.
			nOffset += 2;
		}
		
		size = nEnd - nOffset;
		
		// Each char takes two bytes, so (end - start) / 2 chars are copied.
		char[] pSrc = new char[size / 2];
		System.Buffer.BlockCopy( pData, nOffset, pSrc, 0, pSrc.Length*2 );
		// Stops at the first '\r'. Text after it is dropped, and with no '\r' the full span is
		// returned.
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
		// The copy keeps the 4-byte count header, so string offsets are measured from the file's
		// start.
		System.Buffer.BlockCopy( pFile, 0, ppData, 0, nRead );
		nPos = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pFile, ref nPos );
		return true;
	}
	int EXCELDATA_LoadFullFile( string pName, out byte[] ppData)
	{
		int nLen, nRead;
		ppData = null;
		// Assets are looked up under "Data/" plus the name. A non-TextAsset result becomes null
		// and throws on the next line.
		TextAsset oTextAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		System.IO.Stream stream = new System.IO.MemoryStream(oTextAsset.bytes);
		nLen = (int)stream.Length;
		ppData = new byte[nLen];

		nRead = 0;
		// Copies byte by byte until the stream position reaches its length, so nRead ends equal to
		// nLen.
		while( stream.Position < stream.Length )
		{
			ppData[nRead] = (byte)stream.ReadByte();
			++nRead;
		}
		stream.Close();

		return nLen;
	}
};
