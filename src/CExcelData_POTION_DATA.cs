/*
 * Loads a potion table from an asset bundle, checks it with a MAC and reads fixed-size potion
 * records, whose name, description and icon fields point into a separate string table. Create
 * verifies the MAC in the file's 8-byte trailer, builds a per-run key, copies sheet 0's records
 * out and stores a MAC over them that CheckAllData recomputes. Numeric getters read straight from
 * the record bytes. String getters need MEMORYTEXT_Create too and return null without it. A lazily
 * created singleton exposes the instance.
 */
using UnityEngine;
using System.IO;

public class CExcelData_POTION_DATA {

	/// <summary>
	/// Holds the full data file until CreateGameData copies sheet 0 out of it.
	/// </summary>
	private byte[] EXCELDATA_pData;
	private byte[] MEMORYTEXT_pData;
	private ushort MEMORYTEXT_nRecordCount;
    private string strTextFileName;
    private string strDataFileName;
    public CExcelData_POTION_DATA()
    {
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_POTION_DATA";
		strDataFileName = "gamedata_POTION_DATA";
    }

    // other
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Randomized in LoadGameData, so record MACs can only be rechecked by this instance.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid = true;

    public bool IsValid()
    {
        return bValid;
    }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Latching `&=`: once false, bValid never turns true again.
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
        POTION_DATABASE_CheckValid();
        return bValid;
    }



	// Record Table POTION_DATABASE
	public ushort POTION_DATABASE_nRecordCount;
	public ushort POTION_DATABASE_nRecordSize;
	private byte[] POTION_DATABASE_pData;
	private uint POTION_DATABASE_nMAC;

    public bool POTION_DATABASE_CheckValid()
    {
        // Count × size matches the span hashed in CreateGameData.
        return CheckDataValid(POTION_DATABASE_pData, POTION_DATABASE_nRecordCount * POTION_DATABASE_nRecordSize, POTION_DATABASE_nMAC, byBitmask);
    }

	//@POTION_CODE sTable(포션 id )
	public uint POTION_DATABASE_GetPOTION_CODE(int nIndex)
	{
		// Records are laid out back to back; for example, with 21-byte records, record 2's
		// POTION_CODE starts at 42.
		return memFunc.MEM_ReadUint32(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 0);
	}

	//@POTION_NAME_ID sTable(포션명 )
	public string POTION_DATABASE_GetPOTION_NAME_ID(int nIndex)
	{
		// Reads a 2-byte string index at offset 4 and looks it up in the string table.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 4));
	}

	//@POTION_HISTORY_ID sTable(포션 설명 )
	public string POTION_DATABASE_GetPOTION_HISTORY_ID(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 6));
	}

	//@POTION_KIND sTable(포션 종류 (1: 체력회복, 2: 마나 회복, 3. 공격력, 4. 방어력, 5. 생명력, 6. 강화속도, 7 황금성공, 8 무한마나, 9 무결점연출, 10 스킬쿨타임, 11골드, 12 체력20 %, 13 블랙홀) )
	public byte POTION_DATABASE_GetPOTION_KIND(int nIndex)
	{
		// One byte at offset 8, so the 2-byte EFFECT_RATIO after it begins at the odd offset 9.
		return memFunc.MEM_ReadUint8(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 8);
	}

	//@EFFECT_RATIO sTable( 효과비율 )
	public ushort POTION_DATABASE_GetEFFECT_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadUint16(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 9);
	}

	//@ABILITY_LINK_ID sTable(능력치 id( 플러스 효과주는 ability id) )
	public uint POTION_DATABASE_GetABILITY_LINK_ID(int nIndex)
	{
		// A 4-byte value at offset 11, followed by the 4-byte float cooldown at 15.
		return memFunc.MEM_ReadUint32(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 11);
	}

	//@COOL_TIME sTable( 쿨타임 )
	public float POTION_DATABASE_GetCOOL_TIME(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 15);
	}

	//@POTION_ICON sTable(포션 아이콘 )
	public string POTION_DATABASE_GetPOTION_ICON(int nIndex)
	{
		// The last field ends at byte 21 of the record.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(POTION_DATABASE_pData, nIndex * POTION_DATABASE_nRecordSize + 19));
	}

	/* ---------------------------------------------------------------------- */

	public bool Create() {
		if( !LoadGameData() ) return false;
		// Needs LoadGameData first for the key and the file buffer.
		if( !CreateGameData( 0, out POTION_DATABASE_pData, ref POTION_DATABASE_nRecordCount, ref POTION_DATABASE_nRecordSize, ref POTION_DATABASE_nMAC ) ) return false;

		return true;
	}

	bool LoadGameData() {
		byte[] pData;
		EXCELDATA_LoadFullFile( strDataFileName, out pData );

		byte[] bitmask = new byte[4];
		uint nMAC;

		// Trailer layout: bytes −8 to −5 form the MAC in the platform's byte order, and bytes −4
		// to −1 form the key.
		for( int i = 0; i < 4; ++i ) bitmask[i] = pData[pData.Length-8+i];
		nMAC = System.BitConverter.ToUInt32( bitmask, 0 );

		for( int i = 0; i < 4; ++i ) bitmask[i] = pData[pData.Length-4+i];

		// The MAC spans all bytes before the trailer; the result only affects bValid.
		CheckDataValid( pData, pData.Length-8, nMAC, bitmask );

		// The in-place XOR with the neighbour byte and a random value from 0 to 254 gives a fresh
		// key each run.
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
		uint nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref index);		
		// Rejects sheet indexes at or past the 2-byte sheet count.
		if( nSheetIndex >= nSheetCount ) return false;
		
		memFunc.MEM_Skip_S(pData, ref index, nSheetIndex * 3 );
		
		uint nBeginOffset = memFunc.MEM_ReadUint24_S(pData, ref index );
		uint nFullSize = memFunc.MEM_ReadUint24_S(pData, ref index ) - nBeginOffset;
        
		index = 0;
		// Skips the header and offset table, then the sheet's own offset; 2 sheets with offset 40
		// give 2 + 9 + 40 = 51.
		memFunc.MEM_Skip_S( pData, ref index, 2 + 3 * unchecked((int)nSheetCount + 1) + unchecked((int)nBeginOffset) );		
                
		// The record count is stored in 4 bytes but kept as 16 bits.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pData, ref index );
		pRecordSize = memFunc.MEM_ReadUint16_S( pData, ref index );
		
		ppGameData = new byte[1 * pRecordCount * pRecordSize];
        System.Buffer.BlockCopy(pData, index, ppGameData, 0, pRecordCount * pRecordSize);

		// The MAC uses the randomized key, not the one from the file.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );
		return true;
	}
    
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}
	
	public string MEMORYTEXT_GetText( int nIndex )
	{
		// Returns null for any index not below the string count, and for every index before
		// MEMORYTEXT_Create.
		if( nIndex >= MEMORYTEXT_nRecordCount )
			return null;
		
		return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
	}
	
	private string EXCELDATA_GetMemoryText( byte[] pData, int nIndex )
	{
		// Two adjacent 3-byte entries after the 4-byte count bound string i; index 0 reads entries
		// at 4 and 7.
		int begin = 4 + nIndex * 3;
		int end = 4 + ( nIndex + 1 ) * 3;
		int length = 0;
		int nLength;
		int nBegin = (int)(memFunc.MEM_ReadUint24( pData, begin ));
		int nEnd = (int)(memFunc.MEM_ReadUint24( pData, end ));
		
		if( nIndex == 0 )
		{
			// Skips two leading bytes of the first string only.
			nBegin += 2;
		}
		
		length = nEnd - nBegin;
		
		char[] charArray = new char[length / 2];
		
		// Copies whole UTF-16 characters; an odd byte length drops the last byte.
		System.Buffer.BlockCopy( pData, nBegin, charArray, 0, charArray.Length * 2 );
		
		
		// Cuts the text at the first carriage return.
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
		
		ppData = new byte[fileSize];
		System.Buffer.BlockCopy( pData, 0, ppData, 0, fileSize );
		
		index = 0;
        // The first 4 bytes give the string count, truncated to 16 bits.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pData, ref index );
		
		return true;
	}
	
	private int EXCELDATA_LoadFullFile( string pName, out byte[] ppData )
	{
		int position;
		int fileSize;
		// The asset path is "Data/" + name; a failed cast to TextAsset leaves null, and the stream
		// creation then throws.
		TextAsset textasset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		
		Stream stream = new MemoryStream( textasset.bytes );
		
		ppData = null;
		
		fileSize = (int)stream.Length;
		ppData = new byte[fileSize];
		
		
		position = 0;
		// Copies until the stream position reaches its length, so the returned size equals the
		// array length.
		while( stream.Position < stream.Length )
		{
			ppData[position] = (byte)stream.ReadByte();
			position++;
		}
		
		stream.Close();
		
		return fileSize;
	}
	
	private static CExcelData_POTION_DATA m_Instance;
	
	public static CExcelData_POTION_DATA instance
	{
		get
		{ 
			// Makes the instance on first use without loading any data.
			if(m_Instance == null)
			{
				m_Instance = new CExcelData_POTION_DATA();
			}
			return m_Instance;
		}
	}
}
