/*
 * Reads the skill attribute table the same way as the shop table: a bundled binary file is checked
 * against its trailing MAC, sheet 0 is copied into fixed-size records, and per-field getters read
 * them by record index and byte offset. Create fills the records and their MAC, MEMORYTEXT_Create
 * loads the string table the text getters use, and CheckAllData recomputes the MAC with the
 * per-run key in byBitmask. Any failed check clears bValid for good.
 */
using UnityEngine;
using System.IO;
using System;

public class CExcelData_SKILL_ATTRIBUTE_DATA
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;	
	string	strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	byte[] byBitmask;
	/// <summary>
	/// Starts true; CheckDataValid can only turn it false, never back to true.
	/// </summary>
	bool bValid = true;

	public ushort STANCE_DATABASE_nRecordCount;
	public ushort STANCE_DATABASE_nRecordSize;
	byte[] STANCE_DATABASE_pData;
	/// <summary>
	/// MAC of the copied records, computed with byBitmask in CreateGameData and compared again by
	/// STANCE_DATABASE_CheckValid.
	/// </summary>
	uint STANCE_DATABASE_nMAC;

	private static CExcelData_SKILL_ATTRIBUTE_DATA m_Instance	=	null;

	public CExcelData_SKILL_ATTRIBUTE_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_SKILL_ATTRIBUTE_DATA";	
		strDataFileName = "gamedata_SKILL_ATTRIBUTE_DATA";
	}
	
	public bool IsValid()
	{
		return bValid;
	}

	bool	CheckDataValid(	byte[] data, int len, uint nMAC, byte[] key )
	{
		return	bValid &= memFunc.MakeMAC( data, len, key ) == nMAC;
	}

	public bool CheckAllData()
	{
	
			STANCE_DATABASE_CheckValid();
	
		
		return bValid;
	}

	public bool STANCE_DATABASE_CheckValid()
	{
		 // The length checked is count times size, exactly the bytes CreateGameData copied into
		 // STANCE_DATABASE_pData.
		 return CheckDataValid( STANCE_DATABASE_pData, STANCE_DATABASE_nRecordCount * STANCE_DATABASE_nRecordSize, STANCE_DATABASE_nMAC, byBitmask );
	}

	public ushort STANCE_DATABASE_GetSKILL_CODE(int nIndex)
	{
		// Record nIndex starts at nIndex * STANCE_DATABASE_nRecordSize; fields are packed at fixed
		// offsets and the last one ends at byte 23 of the record.
		return	memFunc.MEM_ReadUint16( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize );
	}

	public byte STANCE_DATABASE_GetATTRIBUTE_LEVEL(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 2 );
	}

	public byte STANCE_DATABASE_GetATTRIBUTE_POINT(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 3 );
	}

	public byte STANCE_DATABASE_GetATTRIBUTE_POS(int nIndex)
	{
		return	memFunc.MEM_ReadUint8( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 4 );
	}

	public string STANCE_DATABASE_GetNOT_AFFECT_NAME(int nIndex)
	{
		// Stored as a 16-bit string-table index; the text is null until MEMORYTEXT_Create has
		// loaded the table, since the count is still zero before that.
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 5 ) );
	}

	public ushort STANCE_DATABASE_GetADD_AFFECT_ID(int nIndex)
	{
		return	memFunc.MEM_ReadUint16( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 7 );
	}

	public float STANCE_DATABASE_GetAFFECT_VALUE(int nIndex)
	{
		// Four-byte float at offset 9, e.g. with a 23-byte record size, record 4's value starts at
		// 4 * 23 + 9 = 101.
		return	memFunc.MEM_ReadFloat32( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 9 );
	}

	public uint STANCE_DATABASE_GetAFFECT_ICON(int nIndex)
	{
		return	memFunc.MEM_ReadUint32( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 13 );
	}

	public string STANCE_DATABASE_GetATTRIBUTE_NAME(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 17 ) );
	}

	public string STANCE_DATABASE_GetATTRIBUTE_TEXT(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 19 ) );
	}

	public string STANCE_DATABASE_GetNOT_LINK_SKILL_NAME(int nIndex)
	{
		return	MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 21 ) );
	}

	public static CExcelData_SKILL_ATTRIBUTE_DATA instance
	{
		get 
		{
			if (m_Instance == null) 
			{
				m_Instance = new CExcelData_SKILL_ATTRIBUTE_DATA(); 
			}
			return m_Instance;
		}
	}
	
	public bool Create()
	{
		if( LoadGameData() == false )
			return false;

		if( CreateGameData( 0, out STANCE_DATABASE_pData, ref STANCE_DATABASE_nRecordCount, ref STANCE_DATABASE_nRecordSize, ref STANCE_DATABASE_nMAC ) == false )
			return false;

		return true;
	}

	bool LoadGameData()
	{
		byte[] pData;

		EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] key = new byte[4];
		uint mac;
		// Splits the eight-byte trailer: stored MAC first, then the key for the file-wide check,
		// which covers all bytes before the trailer.
		for( int i = 0; i < 4; ++i ) key[i] = pData[pData.Length - 8 + i];
		mac = System.BitConverter.ToUInt32(key, 0);
		for( int i = 0; i < 4; ++i ) key[i] = pData[pData.Length - 4 + i];
		CheckDataValid( pData, pData.Length - 8, mac, key );
		// The key is rewritten in place with neighbour XORs and random bytes, so a sheet MAC made
		// from byBitmask cannot be reproduced in another run.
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

		pSheetCount = memFunc.MEM_ReadUint16_S( pHeader, ref index );

		if( nSheetIndex >= pSheetCount )
			return false;

		memFunc.MEM_Skip_S( pHeader, ref index, (nSheetIndex * 3) );
		sheetOffset = memFunc.MEM_ReadUint24_S( pHeader, ref index );
		headerSize = memFunc.MEM_ReadUint24_S( pHeader, ref index ) - sheetOffset;

		index = 0;
		memFunc.MEM_Skip_S( pHeader, ref index, 2 + 3 * (int)(pSheetCount + 1) + (int)(sheetOffset) );

		// The 32-bit count is cut to 16 bits; the copy length is count times record size, starting
		// right after the size field.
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
		// Indexes at or past the loaded count return null instead of reading the offset table.
		if( nIndex < MEMORYTEXT_nRecordCount )
		{
			return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
		}

		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int startingOffset = 4 + (nIndex * 3);
		int endingOffset = 4 + ((nIndex + 1) * 3);
		int length = 0;	
		int i = 0;
		
		int ofStart = (int)memFunc.MEM_ReadUint24( pData, startingOffset );	
		int ofEnd = (int)memFunc.MEM_ReadUint24( pData, endingOffset );
		
		if (nIndex == 0)
			ofStart += 2;
		
		length = ofEnd - ofStart;
		
		// The byte span is halved into two-byte chars, and an odd span drops its last byte, e.g. 9
		// bytes give four chars.
		char[] txt = new char[length / 2];
		
		System.Buffer.BlockCopy(pData, ofStart, txt, 0, txt.Length * 2);
						
		// i stops at the first '\r' or at the span's end, and becomes the length of the returned
		// string.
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

		// Reads the 32-bit count from the start of the file and keeps its low 16 bits.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pTempData, ref nIndex );

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nFileSize;
		int nIndex = 0;

		
		// Assets are looked up as Data/ plus the name in the bundle held by AssetBundleManager.
		UnityEngine.Object temp		= AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName);
		TextAsset txt				= temp as TextAsset;
		
		Stream stream				= new MemoryStream( txt.bytes );

		ppData						= null;
			
		
		nFileSize					= (int)stream.Length;
		
		ppData						= new byte[nFileSize];
		
		nIndex						= 0;
		
		while (stream.Position < stream.Length)
		{
			ppData[nIndex]			= (byte)stream.ReadByte();
			nIndex++;
		}
		
		stream.Close();
		
		return nFileSize;
	}
}
