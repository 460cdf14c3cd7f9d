/*
 * Loads one binary game-data table and its string pool from asset bundles, and returns the fields
 * of each fixed-size record by index. Create must run first. LoadGameData reads the whole data
 * file, checks its trailing MAC against the bytes before it, and derives a mask for this run.
 * CreateGameData then copies sheet 0's records into their own array and stores a MAC of them under
 * that mask. Getters read a field at the record index times the record size plus a fixed byte
 * offset, and text fields resolve through the pool that MEMORYTEXT_Create loads.
 */
using System;
using System.Resources;
using System.IO;
using UnityEngine;
using MemFunction;

public class CExcelData_PASSIVE_TREE_DATA
{
	private byte [] EXCELDATA_pData;
	private byte[] MEMORYTEXT_pData = null;
	/// <summary>
	/// Read from the first four bytes of the text file. It stays 0 until MEMORYTEXT_Create runs, so
	/// every text lookup returns null before then.
	/// </summary>
	private ushort MEMORYTEXT_nRecordCount = 0;

	private string strTextFileName;
	private string strDataFileName;

	private MemFunction.CMemFunc memFunc = null;

	// Security

	private byte[] byBitmask = null;
	/// <summary>
	/// Updated with &amp;= in CheckDataValid, so once a check fails this stays false for the life
	/// of the instance.
	/// </summary>
	private bool bValid = true;

	// PASSIVE_TREE_DATABASE

	public ushort PASSIVE_TREE_DATABASE_nRecordCount;
	public ushort PASSIVE_TREE_DATABASE_nRecordSize;
	private byte[] PASSIVE_TREE_DATABASE_pData = null;

	private uint PASSIVE_TREE_DATABASE_nMAC = 0;

	private static CExcelData_PASSIVE_TREE_DATA m_Instance = null;

	public CExcelData_PASSIVE_TREE_DATA(){
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();

		strTextFileName = "text_PASSIVE_TREE_DATA";
		strDataFileName = "gamedata_PASSIVE_TREE_DATA";
	}

	public bool IsValid(){
		return bValid;
	}

	/// <summary>
	/// The return value is the accumulated flag, so it can be false even when this particular MAC
	/// matched.
	/// </summary>
	private bool CheckDataValid(byte[ ] data, int len, uint nMAC, byte[] key){
		return bValid &= (memFunc.MakeMAC(data,len,key) == nMAC);
	}

	public bool CheckAllData(){
		PASSIVE_TREE_DATABASE_CheckValid ();
		return bValid;
	}

	public bool PASSIVE_TREE_DATABASE_CheckValid(){
		return CheckDataValid(PASSIVE_TREE_DATABASE_pData, PASSIVE_TREE_DATABASE_nRecordCount*PASSIVE_TREE_DATABASE_nRecordSize, PASSIVE_TREE_DATABASE_nMAC, byBitmask);
	}


	/// <summary>
	/// With a 20-byte record, index 2 starts at byte 40, so this 32-bit field is read from bytes 40
	/// to 43.
	/// </summary>
	public uint PASSIVE_TREE_DATABASE_GetINDEX_GROUP(int nIndex){
		return memFunc.MEM_ReadUint32(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 0);
	}

	public byte PASSIVE_TREE_DATABASE_GetLV_INDEX(int nIndex){
		return memFunc.MEM_ReadUint8(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 4);
	}

	public byte PASSIVE_TREE_DATABASE_GetLIMIT_LV(int nIndex){
		return memFunc.MEM_ReadUint8(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 5);
	}

	public byte PASSIVE_TREE_DATABASE_GetSLOT_TYPE(int nIndex){
		return memFunc.MEM_ReadUint8(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 6);
	}

	public uint PASSIVE_TREE_DATABASE_GetBEFORE_SKILL_ID(int nIndex){
		return memFunc.MEM_ReadUint32(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 7);
	}

	public uint PASSIVE_TREE_DATABASE_GetNEXT_SKILL_ID(int nIndex){
		return memFunc.MEM_ReadUint32(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 11);
	}

	public string PASSIVE_TREE_DATABASE_GetNOT_NAME(int nIndex){
		// The record holds a 16-bit index into the text pool rather than the string itself.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 15));
	}

	public byte PASSIVE_TREE_DATABASE_GetSPEND_JOBPINT(int nIndex){
		return memFunc.MEM_ReadUint8(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 17);
	}

	public string PASSIVE_TREE_DATABASE_GetSPEND_ITEM(int nIndex){
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(PASSIVE_TREE_DATABASE_pData, nIndex*PASSIVE_TREE_DATABASE_nRecordSize + 18));
	}


	/// <summary>
	/// The constructor only sets file names, so Create and MEMORYTEXT_Create must still be called
	/// before any getter returns data.
	/// </summary>
	public static CExcelData_PASSIVE_TREE_DATA instance
	{
		get{
			if(m_Instance == null)
			{
				m_Instance = new CExcelData_PASSIVE_TREE_DATA();
			}
			return m_Instance;
		}
	}

	#region Basic
	public bool Create(){
		if( !LoadGameData() ) {
			return false;
		}

		if( false == CreateGameData( 0, out PASSIVE_TREE_DATABASE_pData, ref PASSIVE_TREE_DATABASE_nRecordCount,
                                                           ref PASSIVE_TREE_DATABASE_nRecordSize, ref PASSIVE_TREE_DATABASE_nMAC ) ) {
			return false;
		}

		return true;
	}

	private bool LoadGameData() {
		byte [] FullData = null;

		// ------ DATA
		EXCELDATA_LoadFullFile(strDataFileName, out FullData);

		// MAC
		byte [] MAC = new byte[4];
		// The file ends with 8 bytes: a 4-byte stored MAC, then a 4-byte key. The MAC covers every
		// byte before them.
		uint nMAC;
		for (int i = 0; i < 4 ; i++){
			MAC[i] = FullData[FullData.Length-8+i];
		}

		nMAC = BitConverter.ToUInt32(MAC, 0);

		for (int i = 0; i < 4 ; i++){
			MAC[i] = FullData[FullData.Length-4+i];
		}

		CheckDataValid(FullData, FullData.Length-8, nMAC, MAC);

		// BitMask
		for (int i = 0; i < 4 ; i++){
			// The update is done in place. For i from 0 to 2 the neighbouring byte is still an
			// original key byte, but for i = 3 it is the already updated MAC[0]. The random term
			// makes the mask differ on each run.
			MAC[i] = (byte)(MAC[i] ^ MAC[(i+1)%4] ^ UnityEngine.Random.Range(0,255));
		}

		// The key array itself becomes the mask. It must be set before CreateGameData, which
		// hashes the table with it.
		byBitmask = MAC;

		EXCELDATA_pData = FullData;

		return true;
	}

	private bool CreateGameData( int nSheetIndex, out byte [] ppGameData, ref ushort pRecordCount,
                                         ref ushort pRecordSize, ref uint pMAC )
	{
		uint SheetCount;
		uint DXLRecordSize, TextLen;
		byte[] pData;
		byte[] pGameData;
		int nLen = 0;

		ppGameData = null;

		if( ( nSheetIndex < 0 ) ||
		    ( null == EXCELDATA_pData ) ) {
			return false;
		}

		pData = EXCELDATA_pData;
		pGameData = pData;

		// SheetCount
		SheetCount = memFunc.MEM_ReadUint16_S(pGameData, ref nLen);

		if( nSheetIndex >= SheetCount ) {
			return false;
		}

		// DXL Record Size
		memFunc.MEM_Skip_S( pGameData, ref nLen, nSheetIndex * 3 );
		// After the 16-bit count the cursor is at 2, so sheet i's offset is read at 2 + 3*i, and
		// the next read returns sheet i+1's offset.
		DXLRecordSize = memFunc.MEM_ReadUint24_S(pGameData, ref nLen);

		// Text Length
		TextLen = memFunc.MEM_ReadUint24_S(pGameData, ref nLen) - DXLRecordSize;

		// Record Count
		nLen = 0;
		// Offsets count from the end of the offset table. For example, SheetCount 1 and sheet 0 at
		// offset 0 put the cursor at 2 + 6 + 0 = 8.
		memFunc.MEM_Skip_S( pGameData, ref nLen, 2 + 3 * ( (int)(SheetCount+1) ) + (int)DXLRecordSize );
		pRecordCount = (ushort) memFunc.MEM_ReadUint32_S(pGameData, ref nLen);

		// Record Size
		pRecordSize = memFunc.MEM_ReadUint16_S(pGameData, ref nLen);

		// Game Data
		ppGameData = new byte [ pRecordCount * pRecordSize ];
		System.Buffer.BlockCopy( pGameData, nLen, ppGameData, 0, pRecordCount * pRecordSize );
		
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );

		return true;
	}
	#endregion

	//-------- MEMORYTEXT - ABOUT NAME READ ONLY ------------
	public bool MEMORYTEXT_Create() {
		if( false == EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount ) ) {
			return false;
		}
		return true;
	}

	public string MEMORYTEXT_GetText(int nIndex) {
		if( nIndex < MEMORYTEXT_nRecordCount ) {
			return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
		}
		return null;
	}

	private string EXCELDATA_GetMemoryText( byte[] pData, int nIndex ) {
		// The offset table starts after the 4-byte count and uses 3 bytes per entry. For example,
		// index 3 reads its start at byte 13 and its end at byte 16, which is the next entry's
		// start.
		int	nStartPos = 4 + ( nIndex * 3 );
		int nEndPos = 4 + ( (nIndex + 1) * 3 );
		int nGap = 0;
		int nLen;

		int nTextStartPos = (int)memFunc.MEM_ReadUint24( pData, nStartPos );
		int nTextEndPos = (int)memFunc.MEM_ReadUint24( pData, nEndPos );
		
		// The first entry's text begins two bytes past its stored offset.
		if( nIndex == 0 ) nTextStartPos = nTextStartPos + 2;
		
		nGap = nTextEndPos - nTextStartPos;
		char[] pValue = new char[nGap / 2];
		
		System.Buffer.BlockCopy( pData, nTextStartPos, pValue, 0, pValue.Length*2 );
		
		// clear suffix
		nLen = 0;
		// The string is cut at the first carriage return; if there is none, the whole entry is
		// kept.
		for( nLen=0; nLen<pValue.Length; nLen++ ) { if( pValue[nLen] == '\r' ) break; }
		char[] pValue2 = new char[ nLen ];
		System.Buffer.BlockCopy( pValue, 0, pValue2, 0, pValue2.Length*2 );
		
		return new string( pValue2 );
	}

	private bool EXCELDATA_LoadMemoryText( string pName,  out byte[] ppData, ref ushort pRecordCount ) {
		int nLen, nPos;
		byte[] pFullData = null;

		ppData = null;

		nPos = 0;
		nLen = 0;

		nLen = EXCELDATA_LoadFullFile( pName, out pFullData );
		if( nLen < 0 ) {
			return false;
		}

		ppData = new byte[nLen];
		System.Buffer.BlockCopy( pFullData, 0, ppData, 0, nLen );

		nPos = 0;
		pRecordCount = (ushort) memFunc.MEM_ReadUint32_S( pFullData, ref nPos );

		return true;
	}

	// FullFile Load from AssetBundle
	private int EXCELDATA_LoadFullFile( string pName, out byte[] ppData ) {
		int nLen, nRdPos;

		TextAsset textData = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream mappingProjectStream = new MemoryStream(textData.bytes);

		ppData = null;
		nLen = (int)mappingProjectStream.Length;
		ppData = new byte[ nLen ];
		nRdPos = 0;
		
		while (mappingProjectStream.Position != mappingProjectStream.Length ) {
			ppData[nRdPos++] =  (byte)mappingProjectStream.ReadByte();
		}

		mappingProjectStream.Close();

		return nLen;
	}
}
