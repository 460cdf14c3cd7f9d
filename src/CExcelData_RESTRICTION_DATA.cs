/*
 * Loads a binary table from an asset bundle, checks a MAC stored at the end of the file, copies
 * sheet 0 into a flat array of fixed-size records and reads each field at a fixed byte offset
 * within a record. Callers reach it through the lazily built singleton; Create must succeed before
 * any Get accessor or CheckAllData is used, and MEMORYTEXT_Create separately loads a text table
 * for MEMORYTEXT_GetText. LoadGameData sets the key byBitmask, which CreateGameData and later
 * checks share. Every MAC check ANDs into bValid, so one failure keeps it false for the life of
 * the object.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_RESTRICTION_DATA{
	/// <summary>
	/// Holds the whole data file as loaded, including its header and the trailing 8 MAC bytes;
	/// CreateGameData slices the table out of it.
	/// </summary>
	private byte[] 	 EXCELDATA_pData;
	/// <summary>
	/// Raw text table bytes: a 4-byte count, then 3-byte offsets, then 2-byte chars.
	/// </summary>
	private byte[]  MEMORYTEXT_pData;
	private ushort  MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Key for the table MAC. LoadGameData sets it, and CreateGameData and
	/// RESTRICTION_DATABASE_CheckValid both reuse it, so both must see the same array.
	/// </summary>
	byte[] byBitmask;
	/// <summary>
	/// Starts true and is only ever ANDed with check results, so once a check fails it never
	/// returns to true.
	/// </summary>
	bool bValid = true;

	// -------------------------------------------------------
	// 데이터 정보 
	// -------------------------------------------------------
	public UInt16 RESTRICTION_DATABASE_nRecordCount;
	/// <summary>
	/// Byte width of one record; every accessor offsets by nIndex times this value.
	/// </summary>
	public UInt16 RESTRICTION_DATABASE_nRecordSize;
	byte[] RESTRICTION_DATABASE_pData;
	/// <summary>
	/// MAC of the extracted table, computed once in CreateGameData and compared against a fresh MAC
	/// on each check.
	/// </summary>
	UInt32 RESTRICTION_DATABASE_nMAC;

	// -------------------------------------------------------
	// Instance
	// -------------------------------------------------------
	private static CExcelData_RESTRICTION_DATA			m_Instance;

	// -------------------------------------------------------
	// 생성자/파괴자
	// -------------------------------------------------------
	public CExcelData_RESTRICTION_DATA(){
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_RESTRICTION_DATA";
		strDataFileName = "gamedata_RESTRICTION_DATA";
	}

	public bool IsValid(){ return bValid; }
/// <summary>
/// The non-short-circuit &amp; means MakeMAC runs even when bValid is already false. The combined
/// value is stored back and returned, so a passing check still returns false after an earlier
/// failure.
/// </summary>
bool CheckDataValid( byte[] data, int	len,  uint nMAC, byte[] key)	{	return bValid = bValid & memFunc.MakeMAC(data, len, key) == nMAC; }

public bool CheckAllData(){
		// Only one table is held here, so checking all data means checking this one table.
		RESTRICTION_DATABASE_CheckValid();
		return  bValid;
	}

	// default checker
	public bool RESTRICTION_DATABASE_CheckValid()
	{
		// Recomputes the MAC over RecordCount times RecordSize bytes with the current key; any
		// byte changed since Create makes it differ from the stored MAC.
		return CheckDataValid( RESTRICTION_DATABASE_pData, RESTRICTION_DATABASE_nRecordCount * RESTRICTION_DATABASE_nRecordSize, RESTRICTION_DATABASE_nMAC, byBitmask);
	}


	// TABLE DATABASE Accessor
	public ushort RESTRICTION_DATABASE_GetINDEX(int nIndex ){												return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) );												}
	/// <summary>
	/// Every accessor reads at nIndex * RecordSize plus a fixed offset. Fields are packed back to
	/// back with no padding, so INDEX takes bytes 0–1 and START_GOLD starts at 2. With a record
	/// size of 112, START_GOLD of record 3 is read at 3*112+2 = 338.
	/// </summary>
	public uint RESTRICTION_DATABASE_GetSTART_GOLD(int nIndex ){											return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 2 );										}
	public uint RESTRICTION_DATABASE_GetSTART_CASH(int nIndex ){											return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 6 );										}
	public uint RESTRICTION_DATABASE_GetSTART_COIN(int nIndex ){											return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 10);										}
	public uint RESTRICTION_DATABASE_GetSTART_AP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 14);										}
	public uint RESTRICTION_DATABASE_GetSTART_FP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 18);										}
	public uint RESTRICTION_DATABASE_GetSTART_PP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 22);										}
	public uint RESTRICTION_DATABASE_GetSTART_GP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 26);										}
	/// <summary>
	/// Single-byte fields fill offsets 30 to 38, so the 4-byte MAX_GOLD below starts at the odd
	/// offset 39.
	/// </summary>
	public byte RESTRICTION_DATABASE_GetCHAR_MAX_LV(int nIndex ){											return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 30);										}
	public byte RESTRICTION_DATABASE_GetSTART_CREATE_SLOT(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 31);										}
	public byte RESTRICTION_DATABASE_GetADD_CREATE_SLOT(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 32);										}
	public byte RESTRICTION_DATABASE_GetADD_CREATE_COUNT(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 33);										}
	public byte RESTRICTION_DATABASE_GetSTART_INVEN_SLOT(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 34);										}
	public byte RESTRICTION_DATABASE_GetADD_INVEN_SLOT(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 35);										}
	public byte RESTRICTION_DATABASE_GetADD_INVEN_COUNT(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 36);										}
	public byte RESTRICTION_DATABASE_GetADD_INVEN_COUNT_LIMIT(int nIndex ){									return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 37);										}
	public byte RESTRICTION_DATABASE_GetADD_INVEN_CASH(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 38);										}
	public uint RESTRICTION_DATABASE_GetMAX_GOLD(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 39);										}
	public uint RESTRICTION_DATABASE_GetMAX_AP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 43);										}
	public uint RESTRICTION_DATABASE_GetMAX_FP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 47);										}
	public uint RESTRICTION_DATABASE_GetMAX_PP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 51);										}
	public uint RESTRICTION_DATABASE_GetMAX_GP(int nIndex ){												return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 55);										}
	/// <summary>
	/// Recovery settings alternate a 2-byte seconds value with 1-byte fields: AP uses 59–60 and 61,
	/// and FP uses 62–63, 64 and 65.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetAP_RECOVERY_SEC(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 59);										}
	public byte RESTRICTION_DATABASE_GetAP_RECOVERY_MAX(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 61);										}
	public ushort RESTRICTION_DATABASE_GetFP_RECOVERY_SEC(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 62);										}
	public byte RESTRICTION_DATABASE_GetFP_ADD_CASH(int nIndex ){											return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 64);										}
	public byte RESTRICTION_DATABASE_GetFP_RECOVERY_MAX(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 65);										}
	public ushort RESTRICTION_DATABASE_GetPP_RECOVERY_SEC(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 66);										}
	public byte RESTRICTION_DATABASE_GetPP_ADD_CASH(int nIndex ){											return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 68);										}
	public byte RESTRICTION_DATABASE_GetPP_RECOVERY_MAX(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 69);										}
	public ushort RESTRICTION_DATABASE_GetGP_RECOVERY_SEC(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 70);										}
	public byte RESTRICTION_DATABASE_GetGP_ADD_CASH(int nIndex ){											return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 72);										}
	public byte RESTRICTION_DATABASE_GetGP_RECOVERY_MAX(int nIndex ){										return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 73);										}
	/// <summary>
	/// Offsets 74 to 85 mix 2-byte and 1-byte widths in the same packed order.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetPVP_WIN_POINT(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 74);										}
	public ushort RESTRICTION_DATABASE_GetPVP_LOSE_POINT(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 76);										}
	public ushort RESTRICTION_DATABASE_GetPVP_BATTLE_TIME(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 78);										}
	public ushort RESTRICTION_DATABASE_GetADD_SP_CASH(int nIndex ){											return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 80);										}
	public byte RESTRICTION_DATABASE_GetADD_SKILL_MAX(int nIndex ){											return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 82);										}
	public byte RESTRICTION_DATABASE_GetSURVIVAL_CASH(int nIndex ){											return	memFunc.MEM_ReadUint8	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 83);										}
	public ushort RESTRICTION_DATABASE_GetFREE_GOTCHA_1_SEC(int nIndex ){									return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 84);										}
	/// <summary>
	/// Eight 2-byte stat caps occupy offsets 86 to 101.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_ATT(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 86);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_DEF(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 88);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_GOLD(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 90);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_COIN(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 92);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_ATT2(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 94);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_DEF2(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 96);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_GOLD2(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 98);										}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_COIN2(int nIndex ){										return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 100);										}
	public ushort RESTRICTION_DATABASE_GetRS_ADD_CASH(int nIndex ){											return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 102);										}
	public ushort RESTRICTION_DATABASE_GetUS_ADD_CASH(int nIndex ){											return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 104);										}
	/// <summary>
	/// The last two fields end at byte 111, so each record must be at least 112 bytes for these
	/// reads to stay inside it.
	/// </summary>
	public uint RESTRICTION_DATABASE_GetMAX_SUMMON_LEVEL(int nIndex ){										return	memFunc.MEM_ReadUint32	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 106);										}
	public ushort RESTRICTION_DATABASE_GetMAX_REBORN_LEVEL(int nIndex ){									return	memFunc.MEM_ReadUint16	 ( RESTRICTION_DATABASE_pData, (nIndex * RESTRICTION_DATABASE_nRecordSize) + 110);										}

	// Instance Get
	public static CExcelData_RESTRICTION_DATA instance
	{
		get
		{
			// Built on first access. The constructor only sets names and helpers, so the data
			// stays empty until Create is called.
			if( m_Instance == null ){
				m_Instance = new CExcelData_RESTRICTION_DATA();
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
			// LoadGameData always returns true or throws. A MAC mismatch in the file does not stop
			// Create and shows only through IsValid.
			return false;
		}

		// Load Game data
		if( !CreateGameData( 0, out RESTRICTION_DATABASE_pData, ref RESTRICTION_DATABASE_nRecordCount, ref RESTRICTION_DATABASE_nRecordSize, ref RESTRICTION_DATABASE_nMAC ) ){
			return false;
		}
		// On success the table bytes, count, size and MAC fields are all filled from sheet 0.
		return true;
	}


	// -------------------------------------------------------
	// 흔해 빠진 내부 로딩 함수.
	//  이건 계속 쓰는 루틴이므로.. ㅎㅎ
	//  힘차게 복사해다 붙여넣기
	// -------------------------------------------------------
	bool LoadGameData(){
		// The file ends with a 4-byte saved MAC followed by a 4-byte key; everything before those
		// 8 bytes is the body covered by the MAC.
		byte[] pALLFile;
		EXCELDATA_LoadFullFile( strDataFileName, out pALLFile );

		byte[] byMAC = new byte[4];

		UInt32 nSavedMAC;

		for( int i = 0; i < 4; i++){
			// Bytes Length-8 to Length-5 hold the saved MAC; a file shorter than 8 bytes gives a
			// negative index and throws.
			byMAC[i] = pALLFile[ pALLFile.Length - 8 + i ];
		}

		// BitConverter reads in the platform's byte order.
		nSavedMAC = BitConverter.ToUInt32( byMAC, 0);

		for( int i = 0; i < 4; i++){
			byMAC[i] = pALLFile[ pALLFile.Length - 4 + i ];
		}

		// Checks the body against the saved MAC using the file's own key. The result only lands in
		// bValid, and loading continues either way.
		CheckDataValid( pALLFile, pALLFile.Length - 8, nSavedMAC, byMAC );

		for( int i = 0; i < 4; i++){	
			// Rewrites the key in place: each byte is XORed with its neighbour and with a value
			// from the int overload of Range(0, 255), which yields 0 to 254. For i = 3 the
			// neighbour is byte 0, already rewritten in this loop. The key changes each run, which
			// works because it only has to match between CreateGameData and the later checks.
			byMAC[i] = (byte)(byMAC[i] ^ byMAC[ (i+1)%4 ] ^ (byte)UnityEngine.Random.Range( 0, 255 )) ;
		}

		// byBitmask shares this array, so any later write to byMAC would change the key.
		byBitmask = byMAC;


		// Kept whole for CreateGameData, which must run after this method.
		EXCELDATA_pData = pALLFile;
		return true;
	}
	/// <summary>
	/// Data file layout: a 2-byte sheet count N, then N+1 3-byte offsets, then the sheet bodies,
	/// with offsets relative to the end of that table. Each body starts with a 4-byte record count
	/// and a 2-byte record size, followed by the records. With N = 1 the offset table spans bytes
	/// 2–7, so sheet 0 starts at 8 plus its offset.
	/// </summary>
	bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref UInt16 pRecordCount, ref UInt16 pRecordSize, ref uint pMAC ){
		int Position;
		uint Position2, nLength;
		Position = 0;
		ppGameData = null;
		// Fails when the index is negative or when LoadGameData has not yet stored the file.
		if( nSheetIndex < 0 || EXCELDATA_pData == null ){
			return false;
		}

		byte[] pData;
		byte[] pTempData;
		pData = EXCELDATA_pData;
		pTempData = pData;

		UInt32 nCount;
		nCount		=	memFunc.MEM_ReadUint16_S( pTempData, ref Position );

		// The index must be below the sheet count read from the first two bytes.
		if( nSheetIndex >= nCount ){
			return false;
		}

		// Skips the earlier sheets' 3-byte entries so the next read returns this sheet's offset.
		memFunc.MEM_Skip_S( pTempData, ref Position, nSheetIndex * 3 );

		Position2 = memFunc.MEM_ReadUint24_S( pTempData, ref Position );
		nLength = memFunc.MEM_ReadUint24_S( pTempData, ref Position ) - Position2;


		Position = 0;
		// Rewinds, jumps past the count and all N+1 offsets, then moves on by this sheet's offset.
		memFunc.MEM_Skip_S( pTempData, ref Position, 2 + 3 * ((int)nCount + 1 ) + (int)Position2);

		// The 4-byte count is truncated to its low 16 bits.
		pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S( pTempData, ref Position );
		pRecordSize	= memFunc.MEM_ReadUint16_S( pTempData, ref Position );


		// Copies exactly count times size bytes, starting after the 6-byte sheet header.
		ppGameData = new byte[  pRecordCount * pRecordSize ];
		Buffer.BlockCopy( pTempData, Position, ppGameData, 0, pRecordCount * pRecordSize );


		// Keyed with byBitmask, so this must follow LoadGameData; RESTRICTION_DATABASE_CheckValid
		// later uses the same key for its comparison.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );

		return true;
	}

	// -------------------------------------------------------
	// Memory Text Table Part
	//	Load / Get Text
	// -------------------------------------------------------
	public bool MEMORYTEXT_Create(){
		// Loads the text asset separately from Create, in either order.
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}

	public string MEMORYTEXT_GetText( int nIndex ){
		// The count stays 0 until MEMORYTEXT_Create runs, so any index at or above it returns
		// null.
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
			// The offset table begins after the 4-byte count, 3 bytes per entry, and entry i spans
			// from its offset to entry i+1's offset. For nIndex 2 the offsets are read at bytes 10
			// and 13.
			int nPos = 4 + nIndex * 3;
			int nNextPos = 4 + (nIndex+1) *3;
			int nLen = 0;
			int nActualTextLength;

			uint nTextOffsetIndex		= memFunc.MEM_ReadUint24( pData, nPos );
			uint nTextOffsetNextIndex	= memFunc.MEM_ReadUint24( pData, nNextPos );

			if( nIndex == 0 )
				nTextOffsetIndex += 2;

			// Entry 0 starts 2 bytes past its stored offset. If offsets 0 and 1 are 100 and 140,
			// entry 0 is read from 102 for 38 bytes, giving 19 chars.
			nLen = (int)nTextOffsetNextIndex - (int)nTextOffsetIndex;


			// An odd byte length loses its last byte through the integer division.
			char[] array = new char[ nLen / 2 ];
			// BlockCopy counts bytes, so nLen bytes fill the nLen/2 UTF-16 chars.
			Buffer.BlockCopy( pData, (int)nTextOffsetIndex, array, 0, array.Length * 2);

			// Text ends at the first carriage return. Without one, the whole array is kept.
			for( nActualTextLength = 0; nActualTextLength < array.Length; nActualTextLength++ ){
				if( array[nActualTextLength] == '\r' )
					break;
			}

			// Copies only the chars before the stop point; an entry that starts with '\r' gives an
			// empty string.
			char[] newarray = new char[ nActualTextLength ];
			Buffer.BlockCopy( array, 0, newarray, 0, newarray.Length * 2 );
	

			return new string(newarray);
		}

		/// <summary>
		/// Keeps a copy of the whole text file and takes its record count from the first 4 bytes,
		/// truncated to 16 bits.
		/// </summary>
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
			pRecordCount		= (UInt16)memFunc.MEM_ReadUint32_S( pAllFile, ref i );	
			return true;
		}


		/// <summary>
		/// Fetches the asset at "Data/" + name as a TextAsset. If the lookup gives null or a
		/// non-TextAsset, the as cast yields null and reading .bytes throws.
		/// </summary>
		int EXCELDATA_LoadFullFile( string pName, out byte[] ppData ){
			int nFullSize;
			int nCurrentPosition;
			TextAsset CurrentTextData;

			CurrentTextData = ((AssetBundleManager.instance.GetObjectInAssetbundle( "Data/" + pName ) as TextAsset ));
			Stream fsFile = new MemoryStream(CurrentTextData.bytes);

			ppData= null;

			nFullSize = (int)fsFile.Length;
			ppData = new byte[nFullSize];
			nCurrentPosition = 0;



			// Copies byte by byte until the stream ends, so ppData holds the same bytes as the
			// asset.
			while (fsFile.Position < fsFile.Length)
			{
				ppData[nCurrentPosition] = (byte)fsFile.ReadByte ();
				nCurrentPosition++;
			}


			fsFile.Close();

			// Returns the byte count, which EXCELDATA_LoadMemoryText uses as its copy length.
			return nFullSize;
		}



	}
