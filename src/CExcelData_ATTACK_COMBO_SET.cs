/*
 * Provides the combo-set table: it loads a binary data file from an asset bundle, checks its
 * trailing MAC, and copies sheet 0's fixed-size records. Numeric fields come straight from each
 * record, while the text field is an index into a separately loaded string table. Create must
 * precede the getters, and MEMORYTEXT_Create must precede the text getter. All MAC checks feed one
 * flag that never turns true again after a mismatch.
 */
using UnityEngine;

public class CExcelData_ATTACK_COMBO_SET
{
	private byte[] EXCELDATA_pData;
	private byte[] MEMORYTEXT_pData; // 엑셀에서 불러온 문자열 테이블 데이터
	private ushort MEMORYTEXT_nRecordCount; // 엑셀에서 불러온 문자열 개수

	private string strTextFileName;
	private string strDataFileName;

	private MemFunction.CMemFunc	memFunc;
	private byte[] byBitmask = null;
	/// <summary>
	/// Set to true in the constructor and only ever ANDed afterwards, so it can go from true to
	/// false but not back.
	/// </summary>
	private bool bValid;

	//////////////////////////////////////////////////////////////////////////
	// Table( ATTACK_COMBO_SETBASE )
	public ushort ATTACK_COMBO_SETBASE_nRecordCount = 0;
	public ushort ATTACK_COMBO_SETBASE_nRecordSize = 0;
	private byte[] ATTACK_COMBO_SETBASE_pData = null;
	private uint ATTACK_COMBO_SETBASE_nMAC = 0;

	public CExcelData_ATTACK_COMBO_SET()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_ATTACK_COMBO_SET";
		strDataFileName = "gamedata_ATTACK_COMBO_SET";
	}
	
	//////////////////////////////////////////////////////////////////////////
	public bool IsValid() { return bValid; }
	
	bool CheckDataValid( byte[] data, int len, uint nMAC, byte[] key )
	{
		// Returns the combined flag, not this check alone. An earlier failure makes this return
		// false even if the MACs match.
		return ( bValid &= (memFunc.MakeMAC(data, len, key) == nMAC) );
	}
	public bool CheckAllData()
	{
		ATTACK_COMBO_SETBASE_CheckValid();return bValid;
	}
	/// <summary>
	/// Uses the same byte span, RecordCount * RecordSize, and the same byBitmask that
	/// CreateGameData used, so equal records give an equal MAC.
	/// </summary>
	public bool ATTACK_COMBO_SETBASE_CheckValid() { return CheckDataValid( ATTACK_COMBO_SETBASE_pData, ATTACK_COMBO_SETBASE_nRecordCount * ATTACK_COMBO_SETBASE_nRecordSize, ATTACK_COMBO_SETBASE_nMAC, byBitmask ); }
	public ushort ATTACK_COMBO_SETBASE_GetSTART_ATTACK ( int nIndex )
	{
		// Field byte offset = nIndex * RecordSize + fixed field offset. Here the fields occupy
		// bytes 0 to 9, so records need at least 10 bytes.
		return memFunc.MEM_ReadUint16(ATTACK_COMBO_SETBASE_pData, nIndex * ATTACK_COMBO_SETBASE_nRecordSize + 0);
	}
	public ushort ATTACK_COMBO_SETBASE_GetNORMAL ( int nIndex )
	{
		return memFunc.MEM_ReadUint16(ATTACK_COMBO_SETBASE_pData, nIndex * ATTACK_COMBO_SETBASE_nRecordSize + 2);
	}
	public ushort ATTACK_COMBO_SETBASE_GetGOOD ( int nIndex )
	{
		// Example: with a record size of 10, record 4 reads this value at 4 * 10 + 4 = 44.
		return memFunc.MEM_ReadUint16(ATTACK_COMBO_SETBASE_pData, nIndex * ATTACK_COMBO_SETBASE_nRecordSize + 4);
	}
	public ushort ATTACK_COMBO_SETBASE_GetPERFECT ( int nIndex )
	{
		return memFunc.MEM_ReadUint16(ATTACK_COMBO_SETBASE_pData, nIndex * ATTACK_COMBO_SETBASE_nRecordSize + 6);
	}
	public string ATTACK_COMBO_SETBASE_GetNOT_TYPE ( int nIndex )
	{
		// Reads a 16-bit string index at offset 8 and resolves it through the string table. The
		// result is null if the index is at or past the string count.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ATTACK_COMBO_SETBASE_pData, nIndex * ATTACK_COMBO_SETBASE_nRecordSize + 8) );
	}
	/////////////////////////////////////////////////////////////////////
	
	private static CExcelData_ATTACK_COMBO_SET m_Instance = null;
	public static CExcelData_ATTACK_COMBO_SET instance
	{
		get {
			// The first access builds the instance without loading anything; Create does the
			// loading.
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_ATTACK_COMBO_SET();
			}
			return m_Instance;
		}
	}

	public bool Create()
	{
		if( !LoadGameData() )	
			return false;
		// Always extracts sheet 0, filling the ATTACK_COMBO_SETBASE fields directly.
		if( !CreateGameData( 0, out ATTACK_COMBO_SETBASE_pData, ref ATTACK_COMBO_SETBASE_nRecordCount, ref ATTACK_COMBO_SETBASE_nRecordSize, ref ATTACK_COMBO_SETBASE_nMAC ) )
			return false;

		return true;
	}
	
	bool LoadGameData()
	{
		byte[] pData;
		// The data file is assumed to end with a 4-byte MAC and then a 4-byte key. Fewer than
		// eight bytes causes an out-of-range exception.
		EXCELDATA_LoadFullFile( strDataFileName, out pData );
		
		byte[] key = new byte[4];
		uint nMAC;
		for( int i = 0; i < 4; ++i )
			key[i] = pData[pData.Length - 8 + i];
		nMAC = System.BitConverter.ToUInt32(key,0);

		for( int i = 0; i < 4; ++i )
			key[i] = pData[pData.Length - 4 + i];

		// Only a bValid update results from this check. The data is still kept, and the method
		// returns true.
		CheckDataValid( pData, pData.Length - 8, nMAC, key );

		// 다시 바이트 스트림으로 흩뜨리기
		for ( int i = 0; i < 4; ++i )
		{
			// Each key byte is XORed with its next neighbour, updated in place, and a random byte.
			// The stored byBitmask therefore differs from run to run.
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

		// The sheet count from the first two bytes bounds the index, so a file with 0 sheets fails
		// here.
		if( nSheetIndex >= size )
			return false;

		// 지정 레코드 오프셋 읽기 
		memFunc.MEM_Skip_S( pSrc, ref nPos, nSheetIndex * (3) );
		offset = memFunc.MEM_ReadUint24_S( pSrc, ref nPos );
		end = memFunc.MEM_ReadUint24_S( pSrc, ref nPos);
		end = end - offset;

		// 데이터 바이트 목록으로 부터의 실제 위치
		nPos = 0;
		// Skips the 2-byte count and the (count + 1) 3-byte offsets, then the sheet offset.
		// Example: 1 sheet with offset 0 lands at byte 8.
		memFunc.MEM_Skip_S( pSrc, ref nPos, 2 + (3) * ((int)size + 1) + (int)offset );

		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pSrc, ref nPos );
		pRecordSize = memFunc.MEM_ReadUint16_S( pSrc, ref nPos );

		// The records are copied out of the file buffer, so getters and MAC checks work on this
		// separate array.
		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy( pSrc, nPos, ppGameData, 0, pRecordCount * pRecordSize );
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount*pRecordSize, byBitmask ); 
		return true;
	}



	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}

	public string MEMORYTEXT_GetText ( int nIndex )
	{
		// With no strings loaded the count is 0, so every non-negative index gives null.
		if ( nIndex >= MEMORYTEXT_nRecordCount )
			return null;
		return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
	}

	string EXCELDATA_GetMemoryText ( byte[] pData, int nIndex )
	{
		int offset = 4 + nIndex * 3; // start pos
		// Offsets are 24-bit values starting at byte 4, and the next entry's value is this
		// string's end.
		int end = 4 + (nIndex + 1) * 3; // end pos
		int size = 0;
		int i = 0;
		int nOffset = (int)memFunc.MEM_ReadUint24(pData, offset );
		int nEnd = (int)memFunc.MEM_ReadUint24(pData, end );
		
		if ( nIndex == 0 )
		{
			// For index 0 the string begins two bytes later than its stored offset.
			nOffset += 2;
		}
		
		size = nEnd - nOffset;
		
		// The byte span is read as UTF-16 chars, for example 8 bytes giving 4 chars.
		char[] pSrc = new char[size / 2];
		System.Buffer.BlockCopy( pData, nOffset, pSrc, 0, pSrc.Length*2 );
		// The result ends before the first carriage return, or covers every char if none appears.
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
		System.Buffer.BlockCopy( pFile, 0, ppData, 0, nRead );
		nPos = 0;
		// Reads the first four bytes as the string count, narrowed to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pFile, ref nPos );
		return true;
	}
	int EXCELDATA_LoadFullFile( string pName, out byte[] ppData)
	{
		int nLen, nRead;
		ppData = null;
		// A null result from the bundle lookup, or a non-TextAsset, throws on the following line.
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

		// The full asset length is returned and becomes the size of the text buffer copy.
		return nLen;
	}
};
