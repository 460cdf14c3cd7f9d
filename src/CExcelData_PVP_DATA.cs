/*
 * Loads a binary table of PVP settings from an asset bundle and reads numeric fields from any
 * record by byte offset. Create reads the data file, checks its trailing MAC against a key stored
 * after it, then builds a random key from that one and copies sheet 0's records into a buffer with
 * their own MAC. CheckAllData recomputes that MAC so that later changes to the records clear
 * bValid. Every field here is numeric, so no getter reads the string table that MEMORYTEXT_Create
 * loads.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_PVP_DATA
{
	/// <summary>
	/// Holds the complete data file; the sheet header is parsed from it and the last 8 bytes carry
	/// the MAC and key.
	/// </summary>
	private byte[]			EXCELDATA_pData;
	private byte[]			MEMORYTEXT_pData;
	private ushort			MEMORYTEXT_nRecordCount;
	
	private string			strTextFileName;
	private string			strDataFileName;
	private MemFunction.CMemFunc memFunc;
	
	//--------------------------------------------------------------------------
	// Check valid Function
	byte[]	byBitmask;
	/// <summary>
	/// Set to true in the constructor and afterwards only ANDed with check results, so one failure
	/// keeps it false.
	/// </summary>
	bool	bValid;
	
	
	public CExcelData_PVP_DATA()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_PVP_DATA";
		strDataFileName = "gamedata_PVP_DATA";	
	}	
	
	public bool	IsValid()
	{
		return bValid;
	}
		
	
	/// <summary>
	/// Returns the updated flag rather than this comparison alone.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)	
	{	
		return bValid = bValid & ( (memFunc.MakeMAC(data, len, key)) == nMAC);
	}
	
	
	public bool CheckAllData()
	{
			PVP_DATABASE_CheckValid();						
			return bValid;
	}
	
	//--------------------------------------------------------------------------
public ushort	PVP_DATABASE_nRecordCount;
/// <summary>
/// The record size from the sheet header. Count times size is the length of the record copy and the
/// length passed to every MAC over it.
/// </summary>
public ushort	PVP_DATABASE_nRecordSize;
private byte[]	PVP_DATABASE_pData;
/// <summary>
/// Taken from the record copy in CreateGameData using byBitmask.
/// </summary>
private uint	PVP_DATABASE_nMAC;


	public bool		PVP_DATABASE_CheckValid()
	{
return CheckDataValid( PVP_DATABASE_pData, PVP_DATABASE_nRecordCount*PVP_DATABASE_nRecordSize, PVP_DATABASE_nMAC, byBitmask );
		
	}

	/// <summary>
	/// Fields are packed: a byte at 0, 16-bit values at 1 through 9, a 32-bit value at 11, and
	/// 16-bit values at 15, 17, 19 and 21, so a record is at least 23 bytes. nIndex is not
	/// range-checked here.
	/// </summary>
	public byte 	PVP_DATABASE_GetPVP_CODE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 0 );
	}

	public ushort 	PVP_DATABASE_GetWIN_POINT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 1 );
	}

	public ushort 	PVP_DATABASE_GetDRAW_POINT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 3 );
	}

	public ushort 	PVP_DATABASE_GetLOSE_POINT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 5 );
	}

	public ushort 	PVP_DATABASE_GetCHAR_SURVIVAL_POINT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 7 );
	}

	public ushort 	PVP_DATABASE_GetSUMMON_SURVIVAL_POINT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 9 );
	}

	public uint 	PVP_DATABASE_GetPVP_BATTLETIME(int nIndex)
	{
		// Example: with a 23-byte record, index 1 reads bytes 34 to 37.
		return memFunc.MEM_ReadUint32(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 11 );
	}

	public ushort 	PVP_DATABASE_GetPVP_RECOVERY_SEC(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 15 );
	}

	public ushort 	PVP_DATABASE_GetPVP_TICKET_MAX(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 17 );
	}

	public ushort 	PVP_DATABASE_GetPVP_TICKET_ADD(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 19 );
	}

	public ushort 	PVP_DATABASE_GetREFRESH_TIME(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex*PVP_DATABASE_nRecordSize + 21 );
	}

#region Export
	//--------------------------------------------------------------------------
	// Create Function : Create excel data in Memory
	private static CExcelData_PVP_DATA		m_Instance;

	/// <summary>
	/// Returns one object for all callers, building it on the first call; Create loads its data.
	/// </summary>
	public static CExcelData_PVP_DATA instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_PVP_DATA();		//calls default constructor
			}
			return m_Instance;
		}
	}

		
	/// <summary>
	/// Both steps must succeed; the records and their MAC are set only when CreateGameData returns
	/// true.
	/// </summary>
	public bool Create()
	{
		if( LoadGameData() == false )
		{
			return false;
		}
		
		if( !CreateGameData(0, out PVP_DATABASE_pData, ref PVP_DATABASE_nRecordCount, ref PVP_DATABASE_nRecordSize, ref PVP_DATABASE_nMAC) )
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
		for( int i = 0; i < 4; i ++ )
		{
			// The stored MAC is the 4 bytes just before the final 4 key bytes, and it covers
			// everything up to them.
			byMAC[i] = temp[temp.Length-8+i];
		}
		nMAC = System.BitConverter.ToUInt32( byMAC, 0);

		for( int i = 0; i < 4; i ++ )
		{
			byMAC[i] = temp[temp.Length-4+i];
		}
		
		// The check is not tested here; its result only lowers bValid.
		CheckDataValid( temp, temp.Length - 8 , nMAC, byMAC );
		
		for( int i = 0; i < 4; i ++ )
		{
			// Derives byBitmask: each byte XORs its neighbour, with byte 0 already updated when
			// byte 3 is computed, and a random value, so the key changes on every load.
			byMAC[i] = (byte)(byMAC[i] ^ byMAC[(i+1)%4] ^ UnityEngine.Random.Range( 0, 255 ) );
		}
		byBitmask = byMAC;
		
		this.EXCELDATA_pData = temp;		
		return true;
	}

    /// <summary>
    /// Reads the sheet count and this sheet's offset, skips to the sheet body, and copies count
    /// times size bytes of records into a new array along with their MAC.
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
	
        // Each table entry is 3 bytes, so this moves to entry nSheetIndex; the _S reads then
        // advance through entries nSheetIndex and nSheetIndex+1.
        memFunc.MEM_Skip_S( pMemoryTemp, ref nAddress, nSheetIndex*3 );

        nSheetOffset = memFunc.MEM_ReadUint24_S( pMemoryTemp, ref nAddress );
        nSheetSize = memFunc.MEM_ReadUint24_S( pMemoryTemp, ref nAddress ) - nSheetOffset;   
        
        nAddress = 0;
        // Example: with 3 sheets the header is 2+3*4 = 14 bytes, so a sheet at offset 0 starts at
        // byte 14.
        memFunc.MEM_Skip_S( pMemoryTemp, ref nAddress, 2+3*((int)nSheetCount+1)+(int)nSheetOffset );
        
        // The sheet body begins with a 32-bit count, narrowed to 16 bits, and a 16-bit size, after
        // which the records follow.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pMemoryTemp, ref nAddress );
        pRecordSize = memFunc.MEM_ReadUint16_S( pMemoryTemp, ref nAddress );

        ppGameData = new byte[pRecordCount*pRecordSize];
        Buffer.BlockCopy( pMemoryTemp, nAddress, ppGameData, 0, pRecordCount*pRecordSize );
        // Must come after LoadGameData, which sets byBitmask.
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
    
    public string MEMORYTEXT_GetText( int nIndex )
    {
    	// Returns null for an index at or past the count, including every index before the text
    	// file is loaded.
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

        // Offset entries are 3 bytes each and start after the 4-byte count; each string ends at
        // the next entry's offset.
        nAddress1 = 4 + nIndex * 3;
        nAddress2 = 4 + (nIndex+1) * 3;        

        int	nTextOffset1, nTextOffset2;

        nTextOffset1 = (int)this.memFunc.MEM_ReadUint24( pData, nAddress1 );
        nTextOffset2 = (int)this.memFunc.MEM_ReadUint24( pData, nAddress2 );	

		// For index 0 the span starts 2 bytes early, so those bytes are skipped.
		if( nIndex == 0 )
		{
			nTextOffset1 += 2;	// string size 2byte
		}
        nLength = nTextOffset2-nTextOffset1;
        
        // The span is read as 2-byte chars, and an odd final byte is ignored.
        char[]	temp = new char[nLength / 2];
        Buffer.BlockCopy( pData, nTextOffset1, temp, 0, temp.Length*2 );


		int	nSize = 0;
		// Only the text before the first '\r' is returned.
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

        // The returned copy includes the count and the offset table.
        ppData = new byte[nLength];
        Buffer.BlockCopy( pTemp, 0, ppData, 0, nLength );
        
        nAddress = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pTemp, ref nAddress );

        return true;
    }

    /// <summary>
    /// Reads the TextAsset named "Data/" plus pName from the asset bundle manager and returns a
    /// byte-by-byte copy along with its length.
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
