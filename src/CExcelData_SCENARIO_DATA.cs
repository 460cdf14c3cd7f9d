using System;
using System.IO;

// DB 파일의 정보는 DB2JniGenerator를 통해 DB 파일로부터 Load 되는 게임 데이터입니다.
public class CExcelData_SCENARIO_DATA
{
	//	메모리 할당을 최소화 하도록 버퍼를 정리해 둠. 
	byte[]					EXCELDATA_pData = null;	//	원본 (Byte) Data
	
	byte[]					MEMORYTEXT_pData;	//	원본 (Byte) Data
	ushort					MEMORYTEXT_nRecordCount;	//	Text Record 수

	string strTextFileName;
	string strDataFileName;
	
	MemFunction.CMemFunc	memFunc = new MemFunction.CMemFunc ();
	
	/// <summary>
	/// Per-run key for the sheet checks. It is derived from the file's trailing key and then
	/// randomized, so it never matches the key stored in the file.
	/// </summary>
	byte[]					byBitmask;		// 유효성 검사용 비트 마스크..
	/// <summary>
	/// This is only ever combined with AND in CheckDataValid, so once it turns false it stays false
	/// for the life of the instance.
	/// </summary>
	bool					bValid = true;	// CheckMac으로 계산하여 본 유효성 검사 값.

	
	public ushort SCENARIO_DATABASE_nRecordCount;
	public ushort SCENARIO_DATABASE_nRecordSize;
	byte[] SCENARIO_DATABASE_pData;

	uint SCENARIO_DATABASE_nMAC;
	
	
	public CExcelData_SCENARIO_DATA ( ) {
		strTextFileName = "text_SCENARIO_DATA";
		strDataFileName = "gamedata_SCENARIO_DATA";
	}
	
	//	유효성을 리턴합니다.
	public bool IsValid () {
		return bValid;
	}
	
	
	
	//	input 을 통해 계산된 DB Data 의 유효성 값(MAC)을 얻어 Excel의 Validation(Data 위조 Check) 값(CheckCode) 과 비교합니다.
	bool CheckDataValid ( byte[] data , int len , uint nMAC , byte[] key ) {
		// Every check is folded into the shared flag rather than standing alone. The return value
		// reflects this check together with all earlier ones.
		return bValid &= (memFunc.MakeMAC ( data, len, key) == nMAC);
	}
	
	// 각각의 데이타에 대해서, 유효성 검사 함수: CheckValid를 실행한다.
	public bool CheckAllData ( ) {
		SCENARIO_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public	bool SCENARIO_DATABASE_CheckValid ( ) {	//	Sheet 로드 시 계산해 둔 유효성 값(nMAC)과 현재 메모리의 Data로 계산한 유효성 값을 Comparing 함.
		// The length covers only the record bytes. With 10 records of 53 bytes, 530 bytes are
		// hashed under the per-run key set in LoadGameData.
		return CheckDataValid ( SCENARIO_DATABASE_pData, SCENARIO_DATABASE_nRecordCount * SCENARIO_DATABASE_nRecordSize, SCENARIO_DATABASE_nMAC, byBitmask );
	}
	
	
	
	// [FIELD]	// SCENARIO_INDEX
	public ushort SCENARIO_DATABASE_GetSCENARIO_INDEX(int nIndex){
		// Record nIndex starts at nIndex times the record size. Each getter adds its fixed byte
		// offset, so with a 53-byte record, field offset 27 of record 3 is at byte 186. No bounds
		// check is made on nIndex.
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 0);
	}
	
	// [FIELD]	// CHAPTER_INDEX
	public byte SCENARIO_DATABASE_GetCHAPTER_INDEX(int nIndex){
		return memFunc.MEM_ReadUint8(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 2);
	}
	
	// [FIELD]	// SCENARIO_STAGE
	public ushort SCENARIO_DATABASE_GetSCENARIO_STAGE(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 3);
	}
	
	// [FIELD]	// CONDITION_TYPE
	public byte SCENARIO_DATABASE_GetCONDITION_TYPE(int nIndex){
		return memFunc.MEM_ReadUint8(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 5);
	}
	
	// [FIELD]	// CONDITION_TYPE_VALUE
	public string SCENARIO_DATABASE_GetCONDITION_TYPE_VALUE(int nIndex){
		// The stored value is a 16-bit index into the text table, not the text itself. It yields
		// null if that index is not below the text record count.
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 6) );
	}

	// [FIELD]	// CREATED_LEVEL
	public byte SCENARIO_DATABASE_GetCREATED_LEVEL(int nIndex){
		return memFunc.MEM_ReadUint8(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 8);
	}
	
	// [FIELD]	// PRE_CLEAR_SCENARIO
	public ushort SCENARIO_DATABASE_GetPRE_CLEAR_SCENARIO(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 9);
	}
	
	// [FIELD]	// START_SCENARIO_NPC
	public uint SCENARIO_DATABASE_GetSTART_SCENARIO_NPC(int nIndex){
		return memFunc.MEM_ReadUint32(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 11);
	}
	
	// [FIELD]	// START_TALK_EVENT
	public ushort SCENARIO_DATABASE_GetSTART_TALK_EVENT(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 15);
	}
	
	// [FIELD]	// START_SCENE_EVENT
	public ushort SCENARIO_DATABASE_GetSTART_SCENE_EVENT(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 17);
	}
	
	// [FIELD]	// END_SCENARIO_NPC
	public uint SCENARIO_DATABASE_GetEND_SCENARIO_NPC(int nIndex){
		return memFunc.MEM_ReadUint32(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 19);
	}
	
	// [FIELD]	// END_TALK_EVENT
	public ushort SCENARIO_DATABASE_GetEND_TALK_EVENT(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 23);
	}
	
	// [FIELD]	// END_SCENE_EVENT
	public ushort SCENARIO_DATABASE_GetEND_SCENE_EVENT(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 25);
	}
	
	// [FIELD]	// SCENARIO_NAME
	public string SCENARIO_DATABASE_GetSCENARIO_NAME(int nIndex){
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 27) );
	}

	// [FIELD]	// SCENARIO_IMG
	public ushort SCENARIO_DATABASE_GetSCENARIO_IMG(int nIndex){
		return memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 29);
	}
	
	// [FIELD]	// NON_STAGE_NUM
	public uint SCENARIO_DATABASE_GetNON_STAGE_NUM(int nIndex){
		return memFunc.MEM_ReadUint32(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 31);
	}
	
	// [FIELD]	// NON_GOLD_BASE
	public uint SCENARIO_DATABASE_GetNON_GOLD_BASE(int nIndex){
		return memFunc.MEM_ReadUint32(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 35);
	}

	// [FIELD]	// REWARD_GOLD
	public uint SCENARIO_DATABASE_GetREWARD_GOLD(int nIndex){
		return memFunc.MEM_ReadUint32(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 39);
	}
	
	// [FIELD]	// RANDOMBOX_REWARD
	public uint SCENARIO_DATABASE_GetRANDOMBOX_REWARD(int nIndex){
		return memFunc.MEM_ReadUint32(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 43);
	}
	
	// [FIELD]	// SCENARIO_INFO
	public string SCENARIO_DATABASE_GetSCENARIO_INFO(int nIndex){
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 47) );
	}
	
	// [FIELD]	// START_SCENARIO_NPC_ICON
	public string SCENARIO_DATABASE_GetSTART_SCENARIO_NPC_ICON(int nIndex){
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 49) );
	}
	
	// [FIELD]	// END_SCENARIO_NPC_ICON
	public string SCENARIO_DATABASE_GetEND_SCENARIO_NPC_ICON(int nIndex){
		return MEMORYTEXT_GetText ( memFunc.MEM_ReadUint16(SCENARIO_DATABASE_pData, nIndex * SCENARIO_DATABASE_nRecordSize + 51) );
	}
	
	static CExcelData_SCENARIO_DATA  m_Instance;
	/// <summary>
	/// Created lazily on first access. Create and MEMORYTEXT_Create must still be called before any
	/// getter returns data.
	/// </summary>
	public static CExcelData_SCENARIO_DATA instance {
	get {
			if(m_Instance==null) {
				m_Instance = new CExcelData_SCENARIO_DATA();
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

		// SCENARIO_DATABASE
		if ( !CreateGameData ( 0, out SCENARIO_DATABASE_pData, ref SCENARIO_DATABASE_nRecordCount, ref SCENARIO_DATABASE_nRecordSize, ref SCENARIO_DATABASE_nMAC ) ) {
			return false;
		}
		
		return true;
	} // End of public bool		Create(){
	

	//	LoadGameData ( )	- 내부함수.
	bool LoadGameData ( ) {
		
		// 1.읽기파일(strDataFileName)과 유효성 비트(byBitmask)를 만듭니다.
		{
			byte[] buffer;

			// The data file's last 8 bytes are a 4-byte MAC followed by a 4-byte key. The MAC
			// covers everything before those 8 bytes.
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
			
			// Each key byte is mixed with its neighbour and a random value from 0 to 254, since
			// Range(int,int) excludes the upper bound. Bytes 0 to 2 read neighbours not yet
			// changed, but byte 3 reads the new byte 0. Sheet MACs are then only comparable within
			// this run.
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
		
		// Layout: a 2-byte sheet count, then count+1 3-byte offsets, then the sheet bodies.
		// Offsets are relative to the end of that table.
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
		// The body start is 2 + 3*(count+1) + offset. With 1 sheet and an offset of 0, that is
		// byte 8.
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
		// Indices at or past the count give null. Before MEMORYTEXT_Create the count is 0, so
		// every lookup gives null.
		if ( nIndex < MEMORYTEXT_nRecordCount ) {
			return EXCELDATA_GetMemoryText ( MEMORYTEXT_pData, nIndex );
		}
		
		return null;
	} // End of public string	MEMORYTEXT_GetText ( int nIndex ) {
	
	string EXCELDATA_GetMemoryText ( byte[] pData, int nIndex ) {
		// After the 4-byte count comes a table of 3-byte start offsets. Text i spans offset i up
		// to offset i+1, so the table needs count+1 entries.
		int iOffset = 4 + ( nIndex * 3 );
		int iNext = 4 + ( (nIndex + 1) * 3 );
		
		int iLength = 0;
		
		int iStart = (int)memFunc.MEM_ReadUint24 ( pData, iOffset );
		int iStartNext = (int)memFunc.MEM_ReadUint24 ( pData, iNext );
		
		// The first text is preceded by 2 extra bytes, which are skipped here.
		if ( nIndex == 0 )
			iStart += 2;
		
		iLength = iStartNext - iStart;
		
		char[] textlin = new char[ iLength / 2 ];
		
		// The byte span is copied raw into the char array. The chars are read as in-memory UTF-16
		// units.
		System.Buffer.BlockCopy( pData, iStart, textlin, 0, textlin.Length * 2 );
		
		int iCountLimit = 0;
		// The text ends at the first '\r', or at the end of the array if none is found.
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
		
		// Only the first 4 bytes are read, as the record count. The full copy in ppData is what
		// the text reads use.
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
		
		// Reads byte by byte until the stream ends. The returned size always equals the asset
		// length.
		while ( steam.Position < steam.Length ) {
			ppData[nRead] = (byte)steam.ReadByte();
			++nRead;
		}
		
		steam.Close();
		return nFileSize;
		
	}
	
}
