/*
 * Loads the reward chapter table from an asset bundle: the data file is MAC-checked, sheet 0 is
 * copied into fixed-size records, and accessors read fields by byte offset. Each record packs a
 * 1-byte chapter index, a 2-byte text index and a 4-byte reward value. The description accessor
 * goes through the text table, so it needs MEMORYTEXT_Create as well as Create, or it returns
 * null. Callers use the lazily built singleton, and bValid keeps the combined result of every MAC
 * check.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_REWARD_CHAPTER_DATA{
	private byte[] 	 EXCELDATA_pData;
	private byte[]  MEMORYTEXT_pData;
	private ushort  MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	byte[] byBitmask;
	/// <summary>
	/// Cleared by the first failed MAC check and never set back to true.
	/// </summary>
	bool bValid = true;

	// -------------------------------------------------------
	// 데이터 정보 
	// -------------------------------------------------------
	public UInt16 REWARD_CHAPTER_DATABASE_nRecordCount;
	public UInt16 REWARD_CHAPTER_DATABASE_nRecordSize;
	byte[] REWARD_CHAPTER_DATABASE_pData;
	UInt32 REWARD_CHAPTER_DATABASE_nMAC;

	// -------------------------------------------------------
	// Instance
	// -------------------------------------------------------
	private static CExcelData_REWARD_CHAPTER_DATA			m_Instance;

	// -------------------------------------------------------
	// 생성자/파괴자
	// -------------------------------------------------------
	public CExcelData_REWARD_CHAPTER_DATA(){
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_REWARD_CHAPTER_DATA";
		strDataFileName = "gamedata_REWARD_CHAPTER_DATA";
	}

	public bool IsValid(){ return bValid; }
/// <summary>
/// MakeMAC always runs because &amp; does not short-circuit; the AND result is both stored and
/// returned.
/// </summary>
bool CheckDataValid( byte[] data, int	len,  uint nMAC, byte[] key)	{	return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC; }

public bool CheckAllData(){
		REWARD_CHAPTER_DATABASE_CheckValid();
		return  bValid;
	}

	// default checker
	public bool REWARD_CHAPTER_DATABASE_CheckValid()
	{
		// Compares a fresh MAC of the record bytes, keyed by byBitmask, with the one saved in
		// Create.
		return CheckDataValid( REWARD_CHAPTER_DATABASE_pData, REWARD_CHAPTER_DATABASE_nRecordCount * REWARD_CHAPTER_DATABASE_nRecordSize, REWARD_CHAPTER_DATABASE_nMAC, byBitmask);
	}


	// TABLE DATABASE Accessor
	public byte REWARD_CHAPTER_DATABASE_GetCHAPTER_INDEX(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( REWARD_CHAPTER_DATABASE_pData, (nIndex * REWARD_CHAPTER_DATABASE_nRecordSize) );												}
	/// <summary>
	/// Reads the 2-byte text index at offset 1 and resolves it through MEMORYTEXT_GetText; an index
	/// at or above the text count returns null.
	/// </summary>
	public string REWARD_CHAPTER_DATABASE_GetNOT_DESCRIPTION(int nIndex ){									return	MEMORYTEXT_GetText	 ( memFunc.MEM_ReadUint16( REWARD_CHAPTER_DATABASE_pData, (nIndex * REWARD_CHAPTER_DATABASE_nRecordSize) + 1 ));										}
	/// <summary>
	/// REWARD_VALUE fills offsets 3–6, so a record needs at least 7 bytes. With a record size of 7,
	/// record 2 reads it at 2*7+3 = 17.
	/// </summary>
	public uint REWARD_CHAPTER_DATABASE_GetREWARD_VALUE(int nIndex ){										return	memFunc.MEM_ReadUint32	 ( REWARD_CHAPTER_DATABASE_pData, (nIndex * REWARD_CHAPTER_DATABASE_nRecordSize) + 3);										}

	// Instance Get
	public static CExcelData_REWARD_CHAPTER_DATA instance
	{
		get
		{
			// Created on first use without loading any data; Create and MEMORYTEXT_Create fill it.
			if( m_Instance == null ){
				m_Instance = new CExcelData_REWARD_CHAPTER_DATA();
			}
			return m_Instance;
		}
	}

	// -------------------------------------------------------
	// 생성
	// -------------------------------------------------------
	public bool Create(){
		// Load Game data
		if( !LoadGameData() ){
			return false;
		}

		// Load Game data
		if( !CreateGameData( 0, out REWARD_CHAPTER_DATABASE_pData, ref REWARD_CHAPTER_DATABASE_nRecordCount, ref REWARD_CHAPTER_DATABASE_nRecordSize, ref REWARD_CHAPTER_DATABASE_nMAC ) ){
			return false;
		}
		// A MAC mismatch in the data file still reaches this point; only IsValid reports it.
		return true;
	}


	// -------------------------------------------------------
	// 흔해 빠진 내부 로딩 함수.
	//  이건 계속 쓰는 루틴이므로.. ㅎㅎ
	//  힘차게 복사해다 붙여넣기
	// -------------------------------------------------------
	bool LoadGameData(){
		byte[] pALLFile;
		EXCELDATA_LoadFullFile( strDataFileName, out pALLFile );

		byte[] byMAC = new byte[4];

		UInt32 nSavedMAC;

		for( int i = 0; i < 4; i++){
			// The last 8 bytes are the saved MAC and then the key; a shorter file throws on the
			// negative index.
			byMAC[i] = pALLFile[ pALLFile.Length - 8 + i ];
		}

		nSavedMAC = BitConverter.ToUInt32( byMAC, 0);

		for( int i = 0; i < 4; i++){
			byMAC[i] = pALLFile[ pALLFile.Length - 4 + i ];
		}

		// MACs everything except the trailing 8 bytes with the file's key; the result matters only
		// through bValid.
		CheckDataValid( pALLFile, pALLFile.Length - 8, nSavedMAC, byMAC );

		for( int i = 0; i < 4; i++){	
			// Scrambles the key with neighbouring bytes and random values, and byte 3 uses the
			// already changed byte 0. The key only has to stay the same between CreateGameData and
			// the later checks.
			byMAC[i] = (byte)(byMAC[i] ^ byMAC[ (i+1)%4 ] ^ (byte)UnityEngine.Random.Range( 0, 255 )) ;
		}

		byBitmask = byMAC;


		EXCELDATA_pData = pALLFile;
		return true;
	}
	bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref UInt16 pRecordCount, ref UInt16 pRecordSize, ref uint pMAC ){
		int Position;
		uint Position2, nLength;
		Position = 0;
		ppGameData = null;
		if( nSheetIndex < 0 || EXCELDATA_pData == null ){
			return false;
		}

		byte[] pData;
		byte[] pTempData;
		pData = EXCELDATA_pData;
		pTempData = pData;

		UInt32 nCount;
		nCount		=	memFunc.MEM_ReadUint16_S( pTempData, ref Position );

		if( nSheetIndex >= nCount ){
			return false;
		}

		memFunc.MEM_Skip_S( pTempData, ref Position, nSheetIndex * 3 );

		Position2 = memFunc.MEM_ReadUint24_S( pTempData, ref Position );
		nLength = memFunc.MEM_ReadUint24_S( pTempData, ref Position ) - Position2;


		Position = 0;
		// Skips the 2-byte sheet count and all N+1 3-byte offsets, then this sheet's relative
		// offset, landing on the sheet header.
		memFunc.MEM_Skip_S( pTempData, ref Position, 2 + 3 * ((int)nCount + 1 ) + (int)Position2);

		// Sheet header: a 4-byte record count, truncated to 16 bits, then a 2-byte record size.
		pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S( pTempData, ref Position );
		pRecordSize	= memFunc.MEM_ReadUint16_S( pTempData, ref Position );


		ppGameData = new byte[  pRecordCount * pRecordSize ];
		Buffer.BlockCopy( pTempData, Position, ppGameData, 0, pRecordCount * pRecordSize );


		// Uses the randomized key, so LoadGameData must run first.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );

		return true;
	}

	// -------------------------------------------------------
	// Memory Text Table Part
	//	Load / Get Text
	// -------------------------------------------------------
	public bool MEMORYTEXT_Create(){
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}

	public string MEMORYTEXT_GetText( int nIndex ){
		// Looks up only indices below the loaded text count, which is 0 until MEMORYTEXT_Create
		// runs.
		if( nIndex < MEMORYTEXT_nRecordCount ){
			return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
		}
		return null;
	}

	// ------------------------------------------------------
	// 세부 함수 부분.
	//  외부에선 이 함수를 사용하지 마자..
	// ------------------------------------------------------
	string EXCELDATA_GetMemoryText( byte[] pData, int nIndex )
		{
			// Offsets are 3-byte entries after the 4-byte count; index 1 reads them at bytes 7 and
			// 10.
			int nPos = 4 + nIndex * 3;
			int nNextPos = 4 + (nIndex+1) *3;
			int nLen = 0;
			int nActualTextLength;

			uint nTextOffsetIndex		= memFunc.MEM_ReadUint24( pData, nPos );
			uint nTextOffsetNextIndex	= memFunc.MEM_ReadUint24( pData, nNextPos );

			if( nIndex == 0 )
				nTextOffsetIndex += 2;

			// Only entry 0 begins 2 bytes past its stored offset, which shortens it by one char.
			nLen = (int)nTextOffsetNextIndex - (int)nTextOffsetIndex;


			char[] array = new char[ nLen / 2 ];
			Buffer.BlockCopy( pData, (int)nTextOffsetIndex, array, 0, array.Length * 2);

			// Scans for the first '\r'; the text is cut there, or kept whole if none is found.
			for( nActualTextLength = 0; nActualTextLength < array.Length; nActualTextLength++ ){
				if( array[nActualTextLength] == '\r' )
					break;
			}

			char[] newarray = new char[ nActualTextLength ];
			Buffer.BlockCopy( array, 0, newarray, 0, newarray.Length * 2 );
	

			return new string(newarray);
		}

		bool EXCELDATA_LoadMemoryText( string pName, out byte[] ppData, ref UInt16 pRecordCount ){
			int nSizeGameSheet;
			byte[] pAllFile = null;
			ppData = null;
			int i = 0;

			nSizeGameSheet = 0;

			nSizeGameSheet = EXCELDATA_LoadFullFile( pName, out pAllFile );

			if( nSizeGameSheet < 0 )
				return false;

			ppData = new byte[nSizeGameSheet];
			Buffer.BlockCopy( pAllFile, 0, ppData, 0, nSizeGameSheet );


			i = 0;
			// The first 4 bytes give the text record count, cast to 16 bits.
			pRecordCount		= (UInt16)memFunc.MEM_ReadUint32_S( pAllFile, ref i );	
			return true;
		}


		int EXCELDATA_LoadFullFile( string pName, out byte[] ppData ){
			int nFullSize;
			int nCurrentPosition;
			TextAsset CurrentTextData;

			// A null lookup or a non-TextAsset result leaves CurrentTextData null, and .bytes then
			// throws.
			CurrentTextData = ((AssetBundleManager.instance.GetObjectInAssetbundle( "Data/" + pName ) as TextAsset ));
			Stream fsFile = new MemoryStream(CurrentTextData.bytes);

			ppData= null;

			nFullSize = (int)fsFile.Length;
			ppData = new byte[nFullSize];
			nCurrentPosition = 0;



			while (fsFile.Position < fsFile.Length)
			{
				ppData[nCurrentPosition] = (byte)fsFile.ReadByte ();
				nCurrentPosition++;
			}


			fsFile.Close();

			return nFullSize;
		}



	}
