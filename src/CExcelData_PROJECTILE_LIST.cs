/*
 * Loads a binary projectile table and its string table from asset bundles and reads single fields
 * of a record by byte offset. Create reads the data file, checks its trailing MAC, and derives a
 * scrambled key. It then copies sheet 0's records into their own buffer and stores a MAC of that
 * copy made with the key, so CheckAllData can later detect any change to the records.
 * MEMORYTEXT_Create loads the text file separately, and string fields only hold a 16-bit index
 * into it. One shared object is reached through instance, and Create and MEMORYTEXT_Create both
 * need to run before the getters are used.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_PROJECTILE_LIST
{
	/// <summary>
	/// The whole data file as loaded, including the 8 trailing MAC and key bytes; CreateGameData
	/// parses sheets out of it.
	/// </summary>
	private byte[]			EXCELDATA_pData;
	/// <summary>
	/// The whole text file: a 4-byte string count, then a table of 24-bit offsets starting at byte
	/// 4, then the string bytes.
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
	/// Sticky result of every MAC check: CheckDataValid ANDs each new result into it, so once false
	/// it stays false for this object. byBitmask above is the scrambled key that LoadGameData
	/// builds and that record MACs use.
	/// </summary>
	bool	bValid;
	
	
	public CExcelData_PROJECTILE_LIST()
	{
		EXCELDATA_pData = null;
		bValid = true;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_PROJECTILE_LIST";
		strDataFileName = "gamedata_PROJECTILE_LIST";	
	}	
	
	public bool	IsValid()
	{
		return bValid;
	}
		
	
	/// <summary>
	/// Recomputes MakeMAC over the first len bytes with key and compares it to nMAC; the return
	/// value is the accumulated flag, not only this check's result.
	/// </summary>
	private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)	
	{	
		return bValid = bValid & ( (memFunc.MakeMAC(data, len, key)) == nMAC);
	}
	
	
	public bool CheckAllData()
	{
			PROJECTILE_LISTBASE_CheckValid();						
			return bValid;
	}
	
	//--------------------------------------------------------------------------
public ushort	PROJECTILE_LISTBASE_nRecordCount;
/// <summary>
/// Both values come from the sheet header in CreateGameData; their product is the byte length of
/// PROJECTILE_LISTBASE_pData and of every MAC taken over it.
/// </summary>
public ushort	PROJECTILE_LISTBASE_nRecordSize;
private byte[]	PROJECTILE_LISTBASE_pData;
/// <summary>
/// MAC of the record copy, made with byBitmask when the sheet is copied;
/// PROJECTILE_LISTBASE_CheckValid recomputes and compares against it.
/// </summary>
private uint	PROJECTILE_LISTBASE_nMAC;


	public bool		PROJECTILE_LISTBASE_CheckValid()
	{
return CheckDataValid( PROJECTILE_LISTBASE_pData, PROJECTILE_LISTBASE_nRecordCount*PROJECTILE_LISTBASE_nRecordSize, PROJECTILE_LISTBASE_nMAC, byBitmask );
		
	}

	/// <summary>
	/// Each getter reads at nIndex times the record size plus a fixed field offset. Fields are
	/// packed with no padding, so a record spans at least 30 bytes, because the last field is a
	/// 16-bit value at offset 28. nIndex is not checked against the record count here, so callers
	/// keep it in 0..count-1.
	/// </summary>
	public ushort 	PROJECTILE_LISTBASE_GetPROJECTILE_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 0 );
	}

	public string 	PROJECTILE_LISTBASE_GetPROJECTILE_INFO(int nIndex)
	{
		// String fields store a 16-bit index into the text table; MEMORYTEXT_GetText turns it into
		// text, or into null when the index is not below the loaded string count.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 2 ));
	}

	public string 	PROJECTILE_LISTBASE_GetPROJECTILE_LOOP(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 4 ));
	}

	public string 	PROJECTILE_LISTBASE_GetPROJECTILE_END(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 6 ));
	}

	public byte 	PROJECTILE_LISTBASE_GetEFFECT_ORPHAN(int nIndex)
	{
		return memFunc.MEM_ReadUint8(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 8 );
	}

	public string 	PROJECTILE_LISTBASE_GetEFFECT_TARGET_POSITION(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 9 ));
	}

	public float 	PROJECTILE_LISTBASE_GetPROJECTILE_SCALE(int nIndex)
	{
		// The float starts at offset 11, right after the 2-byte index at offset 9, so it is
		// unaligned. For example, with a 30-byte record, index 2 reads bytes 71 to 74.
		return memFunc.MEM_ReadFloat32(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 11 );
	}

	public string 	PROJECTILE_LISTBASE_GetEFFECT_SCRIPT(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 15 ));
	}

	public float 	PROJECTILE_LISTBASE_GetPROJECTILE_DESTROY_TIME(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 17 );
	}

	public byte 	PROJECTILE_LISTBASE_GetPROJECTILE_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 21 );
	}

	public string 	PROJECTILE_LISTBASE_GetPROJECTILE_ADDITIVESKILL(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 22 ));
	}

	public string 	PROJECTILE_LISTBASE_GetPROJECTILE_OPTION(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 24 ));
	}

	public string 	PROJECTILE_LISTBASE_GetNot_Memo(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 26 ));
	}

	public string 	PROJECTILE_LISTBASE_GetNot_Memo2(int nIndex)
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16(PROJECTILE_LISTBASE_pData, nIndex*PROJECTILE_LISTBASE_nRecordSize + 28 ));
	}


#region Export
	//--------------------------------------------------------------------------
	// Create Function : Create excel data in Memory
	private static CExcelData_PROJECTILE_LIST		m_Instance;

	/// <summary>
	/// Creates one shared object on first access and returns that same object afterwards; it loads
	/// no data, so Create still has to be called.
	/// </summary>
	public static CExcelData_PROJECTILE_LIST instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_PROJECTILE_LIST();		//calls default constructor
			}
			return m_Instance;
		}
	}

		
	/// <summary>
	/// Stops at the first failing step. On success, sheet 0's records, count, size and MAC fields
	/// are all filled.
	/// </summary>
	public bool Create()
	{
		if( LoadGameData() == false )
		{
			return false;
		}
		
		if( !CreateGameData(0, out PROJECTILE_LISTBASE_pData, ref PROJECTILE_LISTBASE_nRecordCount, ref PROJECTILE_LISTBASE_nRecordSize, ref PROJECTILE_LISTBASE_nMAC) )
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
		// The last 8 bytes of the file are a 4-byte stored MAC followed by a 4-byte key; the MAC
		// covers every byte before them.
		for( int i = 0; i < 4; i ++ )
		{
			byMAC[i] = temp[temp.Length-8+i];
		}
		nMAC = System.BitConverter.ToUInt32( byMAC, 0);

		for( int i = 0; i < 4; i ++ )
		{
			byMAC[i] = temp[temp.Length-4+i];
		}
		
		// The result is folded into bValid rather than acted on here, so a mismatch only shows up
		// later through IsValid or CheckAllData.
		CheckDataValid( temp, temp.Length - 8 , nMAC, byMAC );
		
		for( int i = 0; i < 4; i ++ )
		{
			// Each key byte is XORed with its right neighbour and a random value. Byte 3 uses byte
			// 0 as already changed by this loop. Because the key differs on every run, the record
			// MAC can only be compared inside this object.
			byMAC[i] = (byte)(byMAC[i] ^ byMAC[(i+1)%4] ^ UnityEngine.Random.Range( 0, 255 ) );
		}
		byBitmask = byMAC;
		
		this.EXCELDATA_pData = temp;		
		return true;
	}

    /// <summary>
    /// Finds sheet nSheetIndex through the file header, copies its records into a new array, and
    /// returns the record count, the record size, and a MAC of the copy.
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
        
        // The header is a 16-bit sheet count followed by sheetCount+1 24-bit offsets, so sheet i
        // spans offset[i] to offset[i+1].
        nSheetCount = memFunc.MEM_ReadUint16_S( pMemoryTemp, ref nAddress );
        if( nSheetIndex >= nSheetCount )
        {
        	return false;
        }
	
        memFunc.MEM_Skip_S( pMemoryTemp, ref nAddress, nSheetIndex*3 );

        nSheetOffset = memFunc.MEM_ReadUint24_S( pMemoryTemp, ref nAddress );
        // The _S reads move nAddress past each value, so this read gets the next table entry.
        nSheetSize = memFunc.MEM_ReadUint24_S( pMemoryTemp, ref nAddress ) - nSheetOffset;   
        
        nAddress = 0;
        // Worked example: with 1 sheet the header takes 2+3*2 = 8 bytes, so sheet 0's body starts
        // at 8 plus its offset.
        memFunc.MEM_Skip_S( pMemoryTemp, ref nAddress, 2+3*((int)nSheetCount+1)+(int)nSheetOffset );
        
        // The sheet body starts with a 32-bit record count, cut here to 16 bits, then a 16-bit
        // record size; the records follow immediately after.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pMemoryTemp, ref nAddress );
        pRecordSize = memFunc.MEM_ReadUint16_S( pMemoryTemp, ref nAddress );

        ppGameData = new byte[pRecordCount*pRecordSize];
        Buffer.BlockCopy( pMemoryTemp, nAddress, ppGameData, 0, pRecordCount*pRecordSize );
        // Needs byBitmask from LoadGameData, which is why Create runs LoadGameData first.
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
    /// Until MEMORYTEXT_Create has run the count is 0, so every index returns null.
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

        // The offset table begins after the 4-byte count at 3 bytes per entry; entry nIndex+1
        // marks where string nIndex ends.
        nAddress1 = 4 + nIndex * 3;
        nAddress2 = 4 + (nIndex+1) * 3;        

        int	nTextOffset1, nTextOffset2;

        nTextOffset1 = (int)this.memFunc.MEM_ReadUint24( pData, nAddress1 );
        nTextOffset2 = (int)this.memFunc.MEM_ReadUint24( pData, nAddress2 );	

		// Example: offsets 100 and 110 for index 0 give a start of 102 and a length of 8 bytes,
		// which is 4 two-byte chars.
		if( nIndex == 0 )
		{
			nTextOffset1 += 2;	// string size 2byte
		}
        nLength = nTextOffset2-nTextOffset1;
        
        // An odd byte count loses its last byte through the integer division.
        char[]	temp = new char[nLength / 2];
        Buffer.BlockCopy( pData, nTextOffset1, temp, 0, temp.Length*2 );


		int	nSize = 0;
		// The text is cut at the first carriage return; without one, the whole span is kept.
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

        // Keeps a copy of the whole file, header included, because EXCELDATA_GetMemoryText reads
        // offsets directly from it.
        ppData = new byte[nLength];
        Buffer.BlockCopy( pTemp, 0, ppData, 0, nLength );
        
        nAddress = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pTemp, ref nAddress );

        return true;
    }

    /// <summary>
    /// Loads the asset at "Data/" plus the name through AssetBundleManager as a TextAsset, copies
    /// its bytes one at a time, and returns the byte count.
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
