/*
 * Loads a shop table from the asset bundle as one binary blob, checks it against a MAC stored in
 * its last eight bytes, and copies sheet 0 into a packed array of fixed-size records. Per-field
 * getters then read those records by record index and byte offset. Create must run first:
 * LoadGameData fills EXCELDATA_pData and byBitmask, and CreateGameData needs both to cut out the
 * sheet and compute its MAC. Text columns hold a 16-bit index into a separate string table that
 * MEMORYTEXT_Create loads; until it runs, the record count is zero and every text getter returns
 * null. CheckAllData later recomputes the sheet MAC and folds any mismatch into the shared bValid
 * flag.
 */
using UnityEngine;
using System.IO;
using System;

public class CExcelData_SHOP_DATA
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;	
	string	strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Per-run key for the sheet MACs, made in LoadGameData by mixing the file's key with random
	/// bytes, so SHOP_DATABASE_nMAC only matches a recomputation done in this same run.
	/// </summary>
	byte[] byBitmask;
	/// <summary>
	/// Sticky validity flag: CheckDataValid ANDs each result into it, so one failed check keeps it
	/// false for the rest of the instance's life.
	/// </summary>
	bool bValid;

	public ushort SHOP_DATABASE_nRecordCount;
	public ushort SHOP_DATABASE_nRecordSize;
	byte[] SHOP_DATABASE_pData;
	/// <summary>
	/// MAC of SHOP_DATABASE_pData taken right after the copy in CreateGameData;
	/// SHOP_DATABASE_CheckValid compares against it to detect record bytes that changed since then.
	/// </summary>
	uint SHOP_DATABASE_nMAC;

	private static CExcelData_SHOP_DATA m_Instance	=	null;

	public CExcelData_SHOP_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		bValid = true;
		strTextFileName = "text_SHOP_DATA";	
		strDataFileName = "gamedata_SHOP_DATA";
	}
	
	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Recomputes the MAC over the first len bytes with key and ANDs the match into bValid; the
	/// return value is the accumulated flag, not just this check's result.
	/// </summary>
	bool	CheckDataValid(	byte[] data, int len, uint nMAC, byte[] key )
	{
		return	bValid &= memFunc.MakeMAC( data, len, key ) == nMAC;
	}

	public bool CheckAllData()
	{
	
			SHOP_DATABASE_CheckValid();
	
		
		return bValid;
	}

	public bool SHOP_DATABASE_CheckValid()
	{
		 return CheckDataValid( SHOP_DATABASE_pData, SHOP_DATABASE_nRecordCount * SHOP_DATABASE_nRecordSize, SHOP_DATABASE_nMAC, byBitmask );
	}

	public uint SHOP_DATABASE_GetINDEX(int nIndex)
	{
		// Each record starts at nIndex * SHOP_DATABASE_nRecordSize and fields sit at fixed byte
		// offsets with no alignment, e.g. with a record size of 43, record 2 begins at byte 86 and
		// its cost value at 86 + 11 = 97.
		return	memFunc.MEM_ReadUint32( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize );
	}

	public byte SHOP_DATABASE_GetSHOP_TYPE(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 4 );
	}

	public byte SHOP_DATABASE_GetADD_ITEM(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 5 );
	}

	public byte SHOP_DATABASE_GetGET_ITEM(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 6 );
	}

	public byte SHOP_DATABASE_GetITEM_ORDER(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 7 );
	}

	public byte SHOP_DATABASE_GetITEM_SHOW(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 8 );
	}

	public byte SHOP_DATABASE_GetLEVEL_LIMIT(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 9 );
	}

	public byte SHOP_DATABASE_GetCOST_TYPE(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 10 );
	}

	public uint SHOP_DATABASE_GetCOST_VALUE(int nIndex)
	{
		return	memFunc.MEM_ReadUint32( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 11 );
	}

	public byte SHOP_DATABASE_GetITEM_TYPE(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 15 );
	}

	public uint SHOP_DATABASE_GetITEM_VALUE(int nIndex)
	{
		return	memFunc.MEM_ReadUint32( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 16 );
	}

	public ushort SHOP_DATABASE_GetGIVE_COUNT(int nIndex)
	{
		return	memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 20 );
	}

	public ushort SHOP_DATABASE_GetEFFECT_RATIO(int nIndex)
	{
		return	memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 22 );
	}

	public string SHOP_DATABASE_GetITEM_NAME(int nIndex)
	{
		// The stored 16-bit value is an index into the string table, not the text itself; indexes
		// at or past MEMORYTEXT_nRecordCount come back as null.
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 24 ) );
	}

	public string SHOP_DATABASE_GetITEM_DESC(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 26 ) );
	}

	public string SHOP_DATABASE_GetITEM_ICON(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 28 ) );
	}

	public byte SHOP_DATABASE_GetITEM_LIMIT(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 30 );
	}

	public uint SHOP_DATABASE_GetITEM_LIMIT_MAX(int nIndex)
	{
		return	memFunc.MEM_ReadUint32( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 31 );
	}

	public byte SHOP_DATABASE_GetNEW_ITME(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 35 );
	}

	public string SHOP_DATABASE_GetBENEFIT(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 36 ) );
	}

	public byte SHOP_DATABASE_GetITEM_FIXRAGE_TYPE(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 38 );
	}

	public string SHOP_DATABASE_GetGOOGLE_PRODUCTID(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 39 ) );
	}

	public string SHOP_DATABASE_GetONE_PRODUCTID(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 41 ) );
	}

	public static CExcelData_SHOP_DATA instance
	{
		get 
		{
			// Created on first access; the constructor only sets file names, so Create and
			// MEMORYTEXT_Create still have to be called on this instance before the getters return
			// data.
			if (m_Instance == null) 
			{
				m_Instance = new CExcelData_SHOP_DATA(); 
			}
			return m_Instance;
		}
	}
	
	public bool Create()
	{
		if( LoadGameData() == false )
			return false;

		if( CreateGameData( 0, out SHOP_DATABASE_pData, ref SHOP_DATABASE_nRecordCount, ref SHOP_DATABASE_nRecordSize, ref SHOP_DATABASE_nMAC ) == false )
			return false;

		return true;
	}

	bool LoadGameData()
	{
		byte[] pData;

		EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] key = new byte[4];
		uint mac;
		// The file ends with an eight-byte trailer, four bytes of stored MAC followed by a
		// four-byte key, and the MAC covers every byte before that trailer.
		for( int i = 0; i < 4; ++i ) key[i] = pData[pData.Length - 8 + i];
		mac = System.BitConverter.ToUInt32(key, 0);
		for( int i = 0; i < 4; ++i ) key[i] = pData[pData.Length - 4 + i];
		// Only bValid records the outcome; LoadGameData returns true either way, so callers learn
		// of a mismatching file through IsValid or CheckAllData.
		CheckDataValid( pData, pData.Length - 8, mac, key );
		// Mixes the key in place: each byte is XORed with its neighbour and a value from
		// Random.Range(0, 255), which yields 0 to 254; at i = 3 the neighbour is key[0], already
		// changed at i = 0.
		for( int i = 0; i < 4; ++i ) key[i] = (byte)((key[i] ^ key[(i+1)%4]) ^ UnityEngine.Random.Range(0, 255));
		byBitmask = key;

		EXCELDATA_pData = pData;

		return true;
	}

	bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC )
	{
		uint pSheetCount;
		uint sheetOffset, headerSize;
		ppGameData = null;

		if( nSheetIndex < 0 || EXCELDATA_pData == null )
			return false;

		int index = 0;
		byte[] pData = EXCELDATA_pData;
		byte[] pHeader = pData;

		// Header layout is a 16-bit sheet count, then sheet count + 1 offsets of three bytes each,
		// then the sheet blocks; the _S readers take index by ref and the code relies on them
		// advancing it.
		pSheetCount = memFunc.MEM_ReadUint16_S( pHeader, ref index );

		if( nSheetIndex >= pSheetCount )
			return false;

		memFunc.MEM_Skip_S( pHeader, ref index, (nSheetIndex * 3) );
		sheetOffset = memFunc.MEM_ReadUint24_S( pHeader, ref index );
		// The following table entry bounds this sheet, which is why the table holds one more
		// offset than there are sheets.
		headerSize = memFunc.MEM_ReadUint24_S( pHeader, ref index ) - sheetOffset;

		index = 0;
		// Jumps past the count and the whole offset table into this sheet's block, e.g. with two
		// sheets and sheetOffset 0 the skip is 2 + 3 * 3 + 0 = 11 bytes.
		memFunc.MEM_Skip_S( pHeader, ref index, 2 + 3 * (int)(pSheetCount + 1) + (int)(sheetOffset) );

		// Each sheet block starts with a 32-bit record count, kept here only in its low 16 bits,
		// and a 16-bit record size; the records follow directly after.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pHeader, ref index );
		pRecordSize = memFunc.MEM_ReadUint16_S( pHeader, ref index );
		ppGameData = new byte[ pRecordCount * pRecordSize ];
		System.Buffer.BlockCopy(pHeader, index, ppGameData, 0, pRecordCount * pRecordSize);

		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		if( EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount ) == false )
			return false;
				
		return true;
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if( nIndex < MEMORYTEXT_nRecordCount )
		{
			return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
		}

		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// The string file begins with a 32-bit record count, then a table of three-byte offsets;
		// entry n spans from offset n to offset n + 1.
		int startingOffset = 4 + (nIndex * 3);
		int endingOffset = 4 + ((nIndex + 1) * 3);
		int length = 0;	
		int i = 0;
		
		int ofStart = (int)memFunc.MEM_ReadUint24( pData, startingOffset );	
		int ofEnd = (int)memFunc.MEM_ReadUint24( pData, endingOffset );
		
		if (nIndex == 0)
			ofStart += 2;
		
		length = ofEnd - ofStart;
		
		// Text is stored as two-byte chars copied raw with Buffer.BlockCopy, so the byte span is
		// halved, e.g. offsets 40 and 52 give 12 bytes and six chars; for entry 0 the start is
		// first moved two bytes on.
		char[] txt = new char[length / 2];
		
		System.Buffer.BlockCopy(pData, ofStart, txt, 0, txt.Length * 2);
						
		// Everything from the first carriage return on is dropped; with no '\r' the whole span is
		// kept.
		for (i = 0; i < txt.Length; i++)
		{
			if (txt[i] == '\r')
				break;
		}
				
		char[] str = new char[i];
		
		System.Buffer.BlockCopy(txt, 0, str, 0, str.Length * 2);
		
		return new string(str);
	}

	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nFileSize;
		int nIndex = 0;
		byte[] pTempData = null;
		
		ppData = null;
		
		nIndex = 0;

		nFileSize = EXCELDATA_LoadFullFile(pName, out pTempData);
		
		if (nFileSize < 0)
			return false;

		ppData = new byte[nFileSize];
		
		System.Buffer.BlockCopy(pTempData, 0, ppData, 0, nFileSize);

		nIndex = 0;		

		// Only the count is read here; the offset table is read again on each lookup in
		// EXCELDATA_GetMemoryText.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pTempData, ref nIndex );

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nFileSize;
		int nIndex = 0;

		// Files are looked up in the loaded asset bundle under the Data/ prefix as TextAssets, and
		// their raw bytes are copied one at a time into a new array whose length is returned.
		UnityEngine.Object temp		= AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName);
		TextAsset txt	= temp as TextAsset;

		Stream stream	= new MemoryStream( txt.bytes );

		ppData = null;
			
		nFileSize = (int)stream.Length;
		
		ppData = new byte[nFileSize];
		
		nIndex = 0;
		
		while (stream.Position < stream.Length)
		{
			ppData[nIndex] = (byte)stream.ReadByte();
			nIndex++;
		}
		
		stream.Close();
		
		return nFileSize;
	}
}
