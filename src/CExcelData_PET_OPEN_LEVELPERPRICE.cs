/*
 * Loads a binary table of pet slot level prices from an asset bundle, checks it against a MAC and
 * reads fixed-size record fields by record index, with a separate string table beside it. Create
 * must run before any getter. LoadGameData reads the whole file, checks the MAC stored at its end
 * and derives a per-run key. CreateGameData then copies sheet 0's records into their own buffer
 * and stores a MAC over them, which CheckAllData recomputes later. MEMORYTEXT_Create loads the
 * string file on its own path, and callers reach both through a lazily created singleton.
 */
using UnityEngine;
using System.IO;

public class CExcelData_PET_OPEN_LEVELPERPRICE {

	/// <summary>
	/// Whole data file, set by LoadGameData; CreateGameData needs it non-null to read the sheet
	/// header.
	/// </summary>
	private byte[] EXCELDATA_pData;
	/// <summary>
	/// String file bytes, starting with a 4-byte count and then a table of 3-byte offsets.
	/// </summary>
	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    public CExcelData_PET_OPEN_LEVELPERPRICE()
    {
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_PET_OPEN_LEVELPERPRICE";
		strDataFileName = "gamedata_PET_OPEN_LEVELPERPRICE";
    }

    // other
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Key derived in LoadGameData; the same array both makes the record MAC in CreateGameData and
    /// rechecks it in CheckValid.
    /// </summary>
    private byte[] byBitmask;
    /// <summary>
    /// Starts true and is only ever cleared, so one failed check marks the instance invalid for
    /// good.
    /// </summary>
    private bool bValid = true;

    public bool IsValid()
    {
        return bValid;
    }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // The `&=` latches the result: after one mismatch, a later matching check still returns
        // false.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
        PET_OPEN_LEVELPERPRICEBASE_CheckValid();
        return bValid;
    }



	// Record Table PET_OPEN_LEVELPERPRICEBASE
	public ushort PET_OPEN_LEVELPERPRICEBASE_nRecordCount;
	public ushort PET_OPEN_LEVELPERPRICEBASE_nRecordSize;
	private byte[] PET_OPEN_LEVELPERPRICEBASE_pData;
	private uint PET_OPEN_LEVELPERPRICEBASE_nMAC;

    public bool PET_OPEN_LEVELPERPRICEBASE_CheckValid()
    {
        // Hashes the same count × size span that CreateGameData hashed with the same key, so this
        // passes until the record bytes change after Create.
        return CheckDataValid(PET_OPEN_LEVELPERPRICEBASE_pData, PET_OPEN_LEVELPERPRICEBASE_nRecordCount * PET_OPEN_LEVELPERPRICEBASE_nRecordSize, PET_OPEN_LEVELPERPRICEBASE_nMAC, byBitmask);
    }

	//@SLOT_GROUP_TYPE fdspfdsof~dsadasjidjas(  기준 슬롯(1) 스탠딩(0) )
	public byte PET_OPEN_LEVELPERPRICEBASE_GetSLOT_GROUP_TYPE(int nIndex)
	{
		// Field address is nIndex × record size + field offset; for example, with 12-byte records,
		// record 3's SLOT_LEVEL byte is at 37. Keeping nIndex below nRecordCount is left to the
		// caller.
		return memFunc.MEM_ReadUint8(PET_OPEN_LEVELPERPRICEBASE_pData, nIndex * PET_OPEN_LEVELPERPRICEBASE_nRecordSize + 0);
	}

	//@SLOT_LEVEL fdspfdsof~dsadasjidjas(   슬롯 레벨 )
	public byte PET_OPEN_LEVELPERPRICEBASE_GetSLOT_LEVEL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(PET_OPEN_LEVELPERPRICEBASE_pData, nIndex * PET_OPEN_LEVELPERPRICEBASE_nRecordSize + 1);
	}

	//@LEVELPERPRICE_1_SLOT fdspfdsof~dsadasjidjas( 레벨1 슬롯 가격 )
	public ushort PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_1_SLOT(int nIndex)
	{
		// The three price fields are consecutive 2-byte values at offsets 2, 4 and 6.
		return memFunc.MEM_ReadUint16(PET_OPEN_LEVELPERPRICEBASE_pData, nIndex * PET_OPEN_LEVELPERPRICEBASE_nRecordSize + 2);
	}

	//@LEVELPERPRICE_2_SLOT fdspfdsof~dsadasjidjas( 레벨2 슬롯 가격 )
	public ushort PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_2_SLOT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PET_OPEN_LEVELPERPRICEBASE_pData, nIndex * PET_OPEN_LEVELPERPRICEBASE_nRecordSize + 4);
	}

	//@LEVELPERPRICE_3_SLOT fdspfdsof~dsadasjidjas( 레벨3 슬롯 가격 )
	public ushort PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_3_SLOT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PET_OPEN_LEVELPERPRICEBASE_pData, nIndex * PET_OPEN_LEVELPERPRICEBASE_nRecordSize + 6);
	}

	//@LEVEL_PER_EXPRATIO fdspfdsof~dsadasjidjas(레벨 단계별 경험치 비율 (%) )
	public float PET_OPEN_LEVELPERPRICEBASE_GetLEVEL_PER_EXPRATIO(int nIndex)
	{
		// A 4-byte float at offset 8, so a record needs at least 12 bytes.
		return memFunc.MEM_ReadFloat32(PET_OPEN_LEVELPERPRICEBASE_pData, nIndex * PET_OPEN_LEVELPERPRICEBASE_nRecordSize + 8);
	}

	/* ---------------------------------------------------------------------- */

	public bool Create() {
		// Order matters: LoadGameData sets byBitmask and EXCELDATA_pData, and CreateGameData reads
		// both.
		if( !LoadGameData() ) return false;
		if( !CreateGameData( 0, out PET_OPEN_LEVELPERPRICEBASE_pData, ref PET_OPEN_LEVELPERPRICEBASE_nRecordCount, ref PET_OPEN_LEVELPERPRICEBASE_nRecordSize, ref PET_OPEN_LEVELPERPRICEBASE_nMAC ) ) return false;

		return true;
	}

	bool LoadGameData() {
		byte[] pData;
		EXCELDATA_LoadFullFile( strDataFileName, out pData );

		byte[] bitmask = new byte[4];
		uint nMAC;

		// The file ends in an 8-byte trailer: 4 bytes of MAC, read in the platform's byte order,
		// then a 4-byte key.
		for( int i = 0; i < 4; ++i ) bitmask[i] = pData[pData.Length-8+i];
		nMAC = System.BitConverter.ToUInt32( bitmask, 0 );

		for( int i = 0; i < 4; ++i ) bitmask[i] = pData[pData.Length-4+i];

		// The MAC covers everything before the trailer; a mismatch only clears bValid and loading
		// carries on.
		CheckDataValid( pData, pData.Length-8, nMAC, bitmask );

		// Each key byte is XORed with its right neighbour and a random value from 0 to 254, in
		// place, so i = 3 uses the already-changed byte 0. The result differs every run, so stored
		// record MACs only match within this instance.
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
		// Header: a 2-byte sheet count followed by nSheetCount + 1 three-byte offsets.
		uint nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref index);		
		if( nSheetIndex >= nSheetCount ) return false;
		
		memFunc.MEM_Skip_S(pData, ref index, nSheetIndex * 3 );
		
		uint nBeginOffset = memFunc.MEM_ReadUint24_S(pData, ref index );
		uint nFullSize = memFunc.MEM_ReadUint24_S(pData, ref index ) - nBeginOffset;
        
		index = 0;
		// Sheet offsets count from the end of the offset table; for example, with 1 sheet and
		// begin offset 0, the skip is 2 + 3 × 2 + 0 = 8 bytes.
		memFunc.MEM_Skip_S( pData, ref index, 2 + 3 * unchecked((int)nSheetCount + 1) + unchecked((int)nBeginOffset) );		
                
		// Each sheet starts with a 4-byte record count, cut to 16 bits, and a 2-byte record size.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pData, ref index );
		pRecordSize = memFunc.MEM_ReadUint16_S( pData, ref index );
		
		ppGameData = new byte[1 * pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pData, index, ppGameData, 0, pRecordCount * pRecordSize);

		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );
		return true;
	}
    
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}
	
	public string MEMORYTEXT_GetText( int nIndex )
	{
		// Indexes at or past the loaded count give null; before MEMORYTEXT_Create the count is 0.
		if( nIndex >= MEMORYTEXT_nRecordCount )
			return null;
		
		return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
	}
	
	private string EXCELDATA_GetMemoryText( byte[] pData, int nIndex )
	{
		// Entry i of the offset table sits at 4 + 3i, and string i runs from entry i to entry i +
		// 1; for example, index 2 reads entries at 10 and 13.
		int begin = 4 + nIndex * 3;
		int end = 4 + ( nIndex + 1 ) * 3;
		int length = 0;
		int nLength;
		int nBegin = (int)(memFunc.MEM_ReadUint24( pData, begin ));
		int nEnd = (int)(memFunc.MEM_ReadUint24( pData, end ));
		
		if( nIndex == 0 )
		{
			// The first string's data starts two bytes past its stored offset.
			nBegin += 2;
		}
		
		length = nEnd - nBegin;
		
		char[] charArray = new char[length / 2];
		
		// Bytes are copied straight into chars, two bytes per char, so text is stored as UTF-16;
		// an odd byte length drops the last byte.
		System.Buffer.BlockCopy( pData, nBegin, charArray, 0, charArray.Length * 2 );
		
		
		// Text stops at the first carriage return; without one the whole span is kept.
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
		
		// Copies the loaded buffer before reading the count from its first 4 bytes, cut to 16
		// bits.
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
		// The asset path is "Data/" plus the name; if the object is missing or not a TextAsset,
		// `as` yields null and the next line throws.
		TextAsset textasset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		
		Stream stream = new MemoryStream( textasset.bytes );
		
		ppData = null;
		
		fileSize = (int)stream.Length;
		ppData = new byte[fileSize];
		
		
		position = 0;
		// Copies the stream byte by byte into an array of its full length, and returns that
		// length.
		while( stream.Position < stream.Length )
		{
			ppData[position] = (byte)stream.ReadByte();
			position++;
		}
		
		stream.Close();
		
		return fileSize;
	}
	
	private static CExcelData_PET_OPEN_LEVELPERPRICE m_Instance;
	
	public static CExcelData_PET_OPEN_LEVELPERPRICE instance
	{
		get
		{ 
			// Created on first access; the getter does not call Create or MEMORYTEXT_Create.
			if(m_Instance == null)
			{
				m_Instance = new CExcelData_PET_OPEN_LEVELPERPRICE();
			}
			return m_Instance;
		}
	}
}
