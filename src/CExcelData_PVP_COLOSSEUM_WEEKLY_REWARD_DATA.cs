/*
 * Loads a binary table of weekly colosseum reward rows and its string table from asset bundles,
 * and reads single fields from any row. Create checks the MAC at the end of the data file, turns
 * that file's key into a randomised key, and copies sheet 0's rows into a separate buffer together
 * with a MAC of that buffer. CheckAllData recomputes that MAC, so any change to the rows after
 * loading clears the shared valid flag. Reward type, count, amount and image are 16-bit indexes
 * into the text table loaded by MEMORYTEXT_Create, while rank fields are read directly as numbers.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA
{
	/// <summary>
	/// The raw data file, with the trailing MAC and key still attached.
	/// </summary>
	private byte[]			EXCELDATA_pData;
	/// <summary>
	/// The raw text file; its string count and offset table are read from it each time a string is
	/// looked up.
	/// </summary>
	private byte[]			MEMORYTEXT_pData;
	private ushort			MEMORYTEXT_nRecordCount;
	
	private string			strTextFileName;
	private string			strDataFileName;
	private MemFunction.CMemFunc memFunc;
	
	//--------------------------------------------------------------------------
	// Check valid Function
	byte[]	byBitmask;
	/// <summary>
	/// The accumulated MAC result; it starts true and can only be turned false by CheckDataValid.
	/// </summary>
	bool	bValid = true;
	
	
	public CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_PVP_COLOSSEUM_WEEKLY_REWARD_DATA";
		strDataFileName = "gamedata_PVP_COLOSSEUM_WEEKLY_REWARD_DATA";	
	}	
	
	public bool	IsValid()
	{
		return bValid;
	}
		
	
	/// <summary>
	/// The flag is ANDed with this comparison, so a single failed check keeps IsValid false from
	/// then on.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)	
	{	
		return bValid = bValid & ( (memFunc.MakeMAC(data, len, key)) == nMAC);
	}
	
	
	public bool CheckAllData()
	{
			PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_CheckValid();						
			return bValid;
	}
	
	//--------------------------------------------------------------------------
public ushort	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordCount;
/// <summary>
/// Filled from the sheet header by CreateGameData. Count times size gives the number of bytes that
/// are copied and covered by the MAC.
/// </summary>
public ushort	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize;
private byte[]	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData;
/// <summary>
/// The reference MAC for the row copy, taken with byBitmask right after copying.
/// </summary>
private uint	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nMAC;


	public bool		PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_CheckValid()
	{
return CheckDataValid( PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordCount*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize, PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nMAC, byBitmask );
		
	}

	/// <summary>
	/// A field sits at row index times the row size plus its offset. The fields are packed: CODE at
	/// 0, the 16-bit ranks at 1 and 3, the rank type at 5, and 16-bit text indexes at 6, 8, 10 and
	/// 12, so a row is at least 14 bytes long.
	/// </summary>
	public byte 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetCODE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 0 );
	}

	public ushort 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MIN(int nIndex)
	{
		// Example: with a 14-byte row, index 3 reads bytes 43 and 44 for the minimum rank.
		return memFunc.MEM_ReadUint16(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 1 );
	}

	public ushort 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MAX(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 3 );
	}

	public byte 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 5 );
	}

	public string 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_TYPE(int nIndex)
	{
		// Returns null when the stored text index is not below the string count, or when the text
		// table has not been loaded.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 6 ));
	}

	public string 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_COUNT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 8 ));
	}

	public string 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_AMOUNT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 10 ));
	}

	public string 	PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_IMG(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, nIndex*PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize + 12 ));
	}

#region Export
	//--------------------------------------------------------------------------
	// Create Function : Create excel data in Memory
	private static CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA		m_Instance;

	/// <summary>
	/// The first access creates the shared object; loading still waits for Create.
	/// </summary>
	public static CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA();		//calls default constructor
			}
			return m_Instance;
		}
	}

		
	/// <summary>
	/// Loads and checks the file, then extracts sheet 0; a false result from either step is passed
	/// through.
	/// </summary>
	public bool Create()
	{
		if( LoadGameData() == false )
		{
			return false;
		}
		
		if( !CreateGameData(0, out PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_pData, ref PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordCount, ref PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordSize, ref PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nMAC) )
		{
			return false;
		}
		return true;
	}
		
	private bool	LoadGameData()
	{
		byte[]	temp;
		this.EXCELDATA_LoadFullFile( this.strDataFileName, out temp );
		
		byte[]	byMAC = new byte[4];
		uint	nMAC;
		// Takes the stored MAC from bytes Length-8 to Length-5, read in BitConverter order.
		for( int i = 0; i < 4; i ++ )
		{
			byMAC[i] = temp[temp.Length-8+i];
		}
		nMAC = System.BitConverter.ToUInt32( byMAC, 0);

		for( int i = 0; i < 4; i ++ )
		{
			// Takes the key from the final 4 bytes; it is used both to check the file and as the
			// seed for byBitmask.
			byMAC[i] = temp[temp.Length-4+i];
		}
		
		CheckDataValid( temp, temp.Length - 8 , nMAC, byMAC );
		
		// Mixes each byte with the next one and a random value; byte 3 is mixed with the
		// already-changed byte 0. The mixed key exists only in this object, so the row MAC cannot
		// be precomputed from file contents alone.
		for( int i = 0; i < 4; i ++ )
		{
			byMAC[i] = (byte)(byMAC[i] ^ byMAC[(i+1)%4] ^ UnityEngine.Random.Range( 0, 255 ) );
		}
		byBitmask = byMAC;
		
		this.EXCELDATA_pData = temp;		
		return true;
	}

    /// <summary>
    /// Parses the sheet offset table, reads the chosen sheet's row count and size, copies its rows,
    /// and computes their MAC. It returns false for a negative index, for data that is not loaded,
    /// or for an index at or past the sheet count.
    /// </summary>
    private bool	CreateGameData( int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC )
    {
    	int		nAddress = 0;
    	
    	uint    nSheetCount;
        uint   	nSheetOffset;
        uint   	nSheetSize;

        byte[]   	pExceldataTemp, pMemoryTemp;

        ppGameData = null;
        
        if( nSheetIndex < 0 || this.EXCELDATA_pData == null )
        {
        	return false;
        }
        
        pExceldataTemp = this.EXCELDATA_pData;
        pMemoryTemp = pExceldataTemp;
        
        nSheetCount = memFunc.MEM_ReadUint16_S( pMemoryTemp, ref nAddress );
        if( nSheetIndex >= nSheetCount )
        {
        	return false;
        }
	
        // Moves past the first nSheetIndex 3-byte entries; the next two reads give this sheet's
        // start offset and the following sheet's start offset.
        memFunc.MEM_Skip_S( pMemoryTemp, ref nAddress, nSheetIndex*3 );

        nSheetOffset = memFunc.MEM_ReadUint24_S( pMemoryTemp, ref nAddress );
        nSheetSize = memFunc.MEM_ReadUint24_S( pMemoryTemp, ref nAddress ) - nSheetOffset;   
        
        nAddress = 0;
        // Offsets are relative to the end of the table: 2 bytes for the count plus 3 for each of
        // the sheetCount+1 entries. For example, with 2 sheets and an offset of 40, the body
        // starts at 2+9+40 = 51.
        memFunc.MEM_Skip_S( pMemoryTemp, ref nAddress, 2+3*((int)nSheetCount+1)+(int)nSheetOffset );
        
        // The count is stored in 32 bits but kept as 16, so only its low 16 bits survive.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pMemoryTemp, ref nAddress );
        pRecordSize = memFunc.MEM_ReadUint16_S( pMemoryTemp, ref nAddress );

        ppGameData = new byte[pRecordCount*pRecordSize];
        Buffer.BlockCopy( pMemoryTemp, nAddress, ppGameData, 0, pRecordCount*pRecordSize );
        // The MAC is made with byBitmask, so this has to run after LoadGameData has set it.
        pMAC = memFunc.MakeMAC( ppGameData, pRecordCount*pRecordSize, byBitmask );
        
        return true;
    }
    
    
    public bool		MEMORYTEXT_Create()
    {
    	if( !this.EXCELDATA_LoadMemoryText( this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount ) )
    	{
     		return false;
		} 
			
		return true;
    }    	
    
    /// <summary>
    /// Any index at or past the loaded count returns null, and the count is 0 until
    /// MEMORYTEXT_Create succeeds.
    /// </summary>
    public string MEMORYTEXT_GetText( int nIndex )
    {
    	if( nIndex < this.MEMORYTEXT_nRecordCount )
    	{
    		return this.EXCELDATA_GetMemoryText( this.MEMORYTEXT_pData, nIndex );
    	}
    	return null;
	}
    
    
    private string EXCELDATA_GetMemoryText( byte[] pData, int nIndex )
    {
    	int		nAddress1, nAddress2;
        int     nLength=0;        

        // The string count occupies 4 bytes, so entry i of the 3-byte offset table is at 4+3i;
        // string i ends where entry i+1 begins.
        nAddress1 = 4 + nIndex * 3;
        nAddress2 = 4 + (nIndex+1) * 3;        

        int	nTextOffset1, nTextOffset2;

        nTextOffset1 = (int)this.memFunc.MEM_ReadUint24( pData, nAddress1 );
        nTextOffset2 = (int)this.memFunc.MEM_ReadUint24( pData, nAddress2 );	

		// Only the first string's span begins with 2 extra bytes, which are skipped here.
		if( nIndex == 0 )
		{
			nTextOffset1 += 2;	// string size 2byte
		}
        nLength = nTextOffset2-nTextOffset1;
        
        // The bytes are copied into 2-byte chars, so the length is halved and a trailing odd byte
        // is dropped.
        char[]	temp = new char[nLength / 2];
        Buffer.BlockCopy( pData, nTextOffset1, temp, 0, temp.Length*2 );


		int	nSize = 0;
		// Stops at the first '\r'; that char and everything after it are left out of the result.
		for( ; nSize < temp.Length; nSize ++ )
		{
			if( temp[nSize] == '\r' )
				break;
		}
		
		char[]	ret = new char[nSize];
		Buffer.BlockCopy( temp, 0, ret, 0, ret.Length*2 );
		return new string( ret );
    }

    private bool EXCELDATA_LoadMemoryText( string pName, out byte[] ppData, ref ushort pRecordCount )
    {
    	int	nLength, nAddress;
   		byte[] pTemp = null;
   		ppData = null;
		nAddress = 0;
		
   		nLength = 0;
		nLength = this.EXCELDATA_LoadFullFile( pName, out pTemp );
		if( nLength < 0 )
		{
			return false;
		}

        // Copies the whole file, since the lookup reads offsets and text from the same buffer.
        ppData = new byte[nLength];
        Buffer.BlockCopy( pTemp, 0, ppData, 0, nLength );
        
        nAddress = 0;
		// The first 4 bytes are read as a 32-bit count and kept as 16 bits.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pTemp, ref nAddress );

        return true;
    }

    /// <summary>
    /// Fetches the named TextAsset from the asset bundle under "Data/", copies it byte by byte into
    /// a new array, and returns its length.
    /// </summary>
    private int EXCELDATA_LoadFullFile( string pName, out byte[] ppData )
    {
        int   nPosition, nSize;
        
		//load file
		TextAsset	txAsset = (AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName)) as TextAsset;
        Stream file = new MemoryStream(txAsset.bytes);
        
        ppData = null;
        nSize = (int)file.Length;
        ppData = new byte[nSize];
        nPosition = 0;
        while (file.Position < file.Length)
        {
            ppData[nPosition] = (byte)file.ReadByte();
            nPosition++;
        }
                
        file.Close();

        return nSize;
    }	
#endregion   	
}
