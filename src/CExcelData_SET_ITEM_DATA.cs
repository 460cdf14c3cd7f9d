using System;
using System.IO;

// DB 파일의 정보는 DB2JniGenerator를 통해 DB 파일로부터 Load 되는 게임 데이터입니다.
public class CExcelData_SET_ITEM_DATA
{
	//	메모리 할당을 최소화 하도록 버퍼를 정리해 둠. 
	byte[]					EXCELDATA_pData = null;	//	원본 (Byte) Data
	
	byte[]					MEMORYTEXT_pData;	//	원본 (Byte) Data
	ushort					MEMORYTEXT_nRecordCount;	//	Text Record 수

	string strTextFileName;
	string strDataFileName;
	
	MemFunction.CMemFunc	memFunc = new MemFunction.CMemFunc ();
	
	byte[]					byBitmask;		// 유효성 검사용 비트 마스크..
	bool					bValid = true;	// CheckMac으로 계산하여 본 유효성 검사 값.

	
	public ushort SET_ITEM_DATABASE_nRecordCount;
	public ushort SET_ITEM_DATABASE_nRecordSize;
	byte[] SET_ITEM_DATABASE_pData;

	uint SET_ITEM_DATABASE_nMAC;
	
	
	public CExcelData_SET_ITEM_DATA ( ) {
		strTextFileName = "text_SET_ITEM_DATA";
		strDataFileName = "gamedata_SET_ITEM_DATA";
	}
	
	//	유효성을 리턴합니다.
	public bool IsValid () {
		return bValid;
	}
	
	
	
	//	input 을 통해 계산된 DB Data 의 유효성 값(MAC)을 얻어 Excel의 Validation(Data 위조 Check) 값(CheckCode) 과 비교합니다.
	bool CheckDataValid ( byte[] data , int len , uint nMAC , byte[] key ) {
		// Folds into the shared flag. A false result is never cleared.
		return bValid &= (memFunc.MakeMAC ( data, len, key) == nMAC);
	}
	
	// 각각의 데이타에 대해서, 유효성 검사 함수: CheckValid를 실행한다.
	public bool CheckAllData ( ) {
		SET_ITEM_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public	bool SET_ITEM_DATABASE_CheckValid ( ) {	//	Sheet 로드 시 계산해 둔 유효성 값(nMAC)과 현재 메모리의 Data로 계산한 유효성 값을 Comparing 함.
		// The length is count times size bytes. It is checked against the MAC taken at load with
		// the per-run key.
		return CheckDataValid ( SET_ITEM_DATABASE_pData, SET_ITEM_DATABASE_nRecordCount * SET_ITEM_DATABASE_nRecordSize, SET_ITEM_DATABASE_nMAC, byBitmask );
	}
	
	
	
	// [FIELD]	// SET_INDEX
	public ushort SET_ITEM_DATABASE_GetSET_INDEX(int nIndex){
		// Field address is nIndex times the record size plus the field offset. With a 12-byte
		// record, the field at offset 10 of record 2 is at byte 34.
		return memFunc.MEM_ReadUint16(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 0);
	}
	
	// [FIELD]	// SET_NAME_ID
	public string SET_ITEM_DATABASE_GetSET_NAME_ID(int nIndex){
		// Holds a 16-bit text index. It gives null if that index is past the text count.
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 2) );
	}
	
	// [FIELD]	// SET_COUNT
	public byte SET_ITEM_DATABASE_GetSET_COUNT(int nIndex){
		return memFunc.MEM_ReadUint8(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 4);
	}
	
	// [FIELD]	// NOT_AFFECT_NAME
	public string SET_ITEM_DATABASE_GetNOT_AFFECT_NAME(int nIndex){
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 5) );
	}
	
	// [FIELD]	// NOT_AFFECT_CODE
	public byte SET_ITEM_DATABASE_GetNOT_AFFECT_CODE(int nIndex){
		return memFunc.MEM_ReadUint8(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 7);
	}
	
	// [FIELD]	// AFFECT_VALUE
	public ushort SET_ITEM_DATABASE_GetAFFECT_VALUE(int nIndex){
		return memFunc.MEM_ReadUint16(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 8);
	}
	
	// [FIELD]	// SET_AFFECT
	public string SET_ITEM_DATABASE_GetSET_AFFECT(int nIndex){
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SET_ITEM_DATABASE_pData, nIndex * SET_ITEM_DATABASE_nRecordSize + 10) );
	}
	
	static CExcelData_SET_ITEM_DATA  m_Instance;
	public static CExcelData_SET_ITEM_DATA instance {
	get {
			if(m_Instance==null) {
				m_Instance = new CExcelData_SET_ITEM_DATA();
			}
			return m_Instance;
		}
	}
	
	//	strDataFileName 데이터 파일을 로드합니다.
	public bool		Create(){
		
		// 파일 읽기
		if (!LoadGameData ()) {
			return false;		
		}

		// SET_ITEM_DATABASE
		if ( !CreateGameData ( 0, out SET_ITEM_DATABASE_pData, ref SET_ITEM_DATABASE_nRecordCount, ref SET_ITEM_DATABASE_nRecordSize, ref SET_ITEM_DATABASE_nMAC ) ) {
			return false;
		}
		
		return true;
	} // End of public bool		Create(){
	

	//	LoadGameData ( )	- 내부함수.
	bool LoadGameData ( ) {
		
		// 1.읽기파일(strDataFileName)과 유효성 비트(byBitmask)를 만듭니다.
		{
			byte[] buffer;

			// The file ends with a 4-byte MAC over everything before it, then a 4-byte key.
			EXCELDATA_LoadFullFile ( strDataFileName, out buffer );
			
			byte[] bit32;
			
			bit32 = new byte[4];
			
			uint nOriginalMAC;
			
			//	파일의 가장 마지막 영역에서 MAC 추출.
			for (int i = 0; i < 4; ++i)
				bit32[i] = buffer[buffer.Length - 8+i];
			
			nOriginalMAC = System.BitConverter.ToUInt32(bit32, 0);
			
			//	파일의 가장 마지막 영역에서 Bitmask 추출.
			for (int i = 0; i < 4; ++i)
				bit32[i] = buffer[buffer.Length - 4+i];
			
			//	추출한 원본 파일 MAC 으로 현재 buffer 의 유효성 체크후 bValid에 저장.
			CheckDataValid ( buffer, buffer.Length - 8, nOriginalMAC, bit32 );
			
			// Randomized key, with each random value from 0 to 254. MACs made with it are valid
			// only within this run.
			for (int i = 0; i < 4; ++i)
				bit32[i] = (byte)( bit32[i] ^ bit32[(i+1) % 4] ^ (byte)UnityEngine.Random.Range(0,255));
			
			byBitmask = bit32;
			
			EXCELDATA_pData = buffer;
		}

		return true;
	} // End of bool LoadGameData ( ) {
	
	//	Sheet 의 인덱스와 그에 해당하는 원본 GAME Data 를 담기위한 Array, Record Count 와 Record Size 를 입력받아 해당 Sheet 유효성과 Data이 들어있는 원본 Data 를 채웁니다.
	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC) {
		
		uint nSheetCount, nHeaderOffset, nDataSize;
		
		byte[] buffer;
		byte[] buffer_backup;
		
		int iNowOffset = 0;
		
		ppGameData = null;
		
		//	비정상적인 인덱스 입력 및 GAME Data 가 비어있다면 false 를 리턴합니다.
		if ( nSheetIndex < 0 || EXCELDATA_pData == null )
			return false;
		
		buffer = EXCELDATA_pData;
		buffer_backup = buffer;
		
		nSheetCount = memFunc.MEM_ReadUint16_S( buffer_backup, ref iNowOffset );
		
		if ( nSheetIndex >= nSheetCount  )
			return false;

		//	각 Sheet 가 필요한 인덱스만큼 오프셋된 영역에서 헤더 오프셋을 추출
		memFunc.MEM_Skip_S ( buffer_backup, ref iNowOffset, (nSheetIndex) * 3 );
		
		{
			nHeaderOffset = memFunc.MEM_ReadUint24_S( buffer_backup, ref iNowOffset );
			nDataSize = memFunc.MEM_ReadUint24_S( buffer_backup, ref iNowOffset ) - nHeaderOffset;
		}

		iNowOffset = 0;
		// Body start is 2 + 3*(count+1) + the relative offset.
		memFunc.MEM_Skip_S ( buffer_backup, ref iNowOffset, 2 + ( 3 * ( (int)nSheetCount + 1 ) ) + (int)nHeaderOffset  );
		
		//	지정된 Sheet 의 Record 가 담긴 원본 Data 획득.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( buffer_backup, ref iNowOffset );
		pRecordSize = memFunc.MEM_ReadUint16_S( buffer_backup, ref iNowOffset );
		
		ppGameData = new byte[ pRecordCount * pRecordSize ];
		System.Buffer.BlockCopy( buffer_backup, iNowOffset, ppGameData, 0, pRecordCount * pRecordSize );
		
		//	지정된 Sheet 의 유효성 값(MAC) 계산.
		pMAC = memFunc.MakeMAC ( ppGameData, pRecordCount * pRecordSize, byBitmask );
		return true;
	} // End of bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC) {
	
	
	/*	====================	*/

	
	public bool		MEMORYTEXT_Create() {
		
		return EXCELDATA_LoadMemoryText ( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	} // End of public bool		MEMORYTEXT_Create() {
	
	public string	MEMORYTEXT_GetText ( int nIndex ) {
		// Out-of-range indices return null instead of throwing.
		if ( nIndex < MEMORYTEXT_nRecordCount ) {
			return EXCELDATA_GetMemoryText ( MEMORYTEXT_pData, nIndex );
		}
		
		return null;
	} // End of public string	MEMORYTEXT_GetText ( int nIndex ) {
	
	string EXCELDATA_GetMemoryText ( byte[] pData, int nIndex ) {
		int iOffset = 4 + ( nIndex * 3 );
		// Text i ends where text i+1 starts, so the offset table has one extra entry.
		int iNext = 4 + ( (nIndex + 1) * 3 );
		
		int iLength = 0;
		
		int iStart = (int)memFunc.MEM_ReadUint24 ( pData, iOffset );
		int iStartNext = (int)memFunc.MEM_ReadUint24 ( pData, iNext );
		
		// Skips the 2 bytes that precede the first text.
		if ( nIndex == 0 )
			iStart += 2;
		
		iLength = iStartNext - iStart;
		
		char[] textlin = new char[ iLength / 2 ];
		
		System.Buffer.BlockCopy( pData, iStart, textlin, 0, textlin.Length * 2 );
		
		int iCountLimit = 0;
		// The text stops at the first '\r'.
		for ( ; iCountLimit < textlin.Length; ++iCountLimit ) {
			if ( textlin[iCountLimit] == '\r' )
				break;
		}
		
		char[] textlin2 = new char[iCountLimit];
		
		System.Buffer.BlockCopy( textlin, 0, textlin2, 0, textlin2.Length * 2 );
		
		return new string ( textlin2 );
	} // End of string EXCELDATA_GetMemoryText ( byte[] pData, int nIndex ) {
	

	bool	EXCELDATA_LoadMemoryText ( string pName, out byte[] ppData, ref ushort pRecordCount ) {
		
		int nRead = 0, output_len = 0;
		
		byte[]	input = null;
		
		ppData = null;
		
		output_len = 0;
		nRead = 0;
		
		nRead = EXCELDATA_LoadFullFile ( pName, out input );
		
		if ( nRead < 0 )
			return false;
		
		ppData = new byte[nRead];
		System.Buffer.BlockCopy( input, 0, ppData, 0, nRead );
		
		output_len = 0;
		
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( input, ref output_len );
		
		return true;
	}
	/*	==============================================	*/

	int		EXCELDATA_LoadFullFile ( string pName, out byte[] ppData ) {
		int	nRead, nFileSize;
		
		UnityEngine.TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle ( "Data/" + pName ) as UnityEngine.TextAsset;
		
		Stream	steam 	= new MemoryStream ( textAsset.bytes );
		
		ppData = null;
		
		nFileSize = (int)steam.Length;
		
		ppData = new byte[nFileSize];
		
		nRead	= 0;
		
		while ( steam.Position < steam.Length ) {
			ppData[nRead] = (byte)steam.ReadByte();
			++nRead;
		}
		
		steam.Close();
		return nFileSize;
		
	}
	
}
