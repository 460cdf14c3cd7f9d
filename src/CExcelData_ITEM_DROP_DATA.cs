/*
 * Loads a packed binary table of item drop records and a string table of drop texts from asset
 * bundles, and reads fields by fixed offsets within each record. Create runs LoadGameData, which
 * checks the whole file against its trailing MAC and makes a per-run key. It then runs
 * CreateGameData, which copies sheet 0's records and stores their MAC under that key. CheckAllData
 * recomputes that MAC and folds the result into the shared bValid flag, which once false never
 * becomes true again. The two text getters resolve a stored 16-bit index through the table that
 * MEMORYTEXT_Create loads.
 */
using System;

public class CExcelData_ITEM_DROP_DATA
{
    private byte[] EXCELDATA_pData;

    // Text
    private byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Stays 0 until MEMORYTEXT_Create runs, so every text lookup returns null before then.
    /// </summary>
    private UInt16 MEMORYTEXT_nRecordCount;
    string strTextFileName;
    // Data
    string strDataFileName;

    // Mem func.
    MemFunction.CMemFunc memFunc = null;

    /// <summary>
    /// Random per-run key, also used by ITEM_DROP_DATABASE_CheckValid, so the stored MAC cannot be
    /// compared across runs.
    /// </summary>
    byte[] byBitmask;

    // 유효성
    private bool bValid = true;

    // ITEM_DROP_DATABASE 변수
	public UInt16 ITEM_DROP_DATABASE_nRecordCount;
	public UInt16 ITEM_DROP_DATABASE_nRecordSize;
    private byte[] ITEM_DROP_DATABASE_pData;
	/// <summary>
	/// MAC of the copied record bytes, taken right after the copy in CreateGameData.
	/// </summary>
	private UInt32 ITEM_DROP_DATABASE_nMAC;

	// 생성자
    public CExcelData_ITEM_DROP_DATA()
    {
        this.EXCELDATA_pData = null;

        this.memFunc = new MemFunction.CMemFunc();

        this.strTextFileName = "text_ITEM_DROP_DATA";
        this.strDataFileName = "gamedata_ITEM_DROP_DATA";

    }

    //--- 유효성확인 --------------------------------------------
    public bool IsValid()
    {
        return bValid;
    }

    private bool CheckDataValid(byte[] data, int len, UInt32 nMAC, byte[] key)
    {
        // Compares the keyed MAC of the first len bytes with nMAC and ANDs the outcome into
        // bValid.
        return bValid = bValid & (memFunc.MakeMAC(data, len, key) == nMAC);
    }

    // 각 데이타 파일별로 체크함수 구현
    public bool CheckAllData()
    {
        ITEM_DROP_DATABASE_CheckValid();
        return bValid;
    }

    //----
    // 각 데이타 파일별로 체크함수 구현
    public bool ITEM_DROP_DATABASE_CheckValid()
    {
        // Length is record count times record size, the same bytes CreateGameData hashed.
        return CheckDataValid(this.ITEM_DROP_DATABASE_pData, this.ITEM_DROP_DATABASE_nRecordCount * this.ITEM_DROP_DATABASE_nRecordSize, this.ITEM_DROP_DATABASE_nMAC, this.byBitmask);
    }

    // 각 데이타 파일별로 Get함수 구현
	//--- INDEX_GROUP
	public UInt16 ITEM_DROP_DATABASE_GetINDEX_GROUP(int nIndex)
	{
		// Fields are packed with no padding; nIndex must be below ITEM_DROP_DATABASE_nRecordCount,
		// since there is no bounds check here.
		return memFunc.MEM_ReadUint16( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+0 );
    }

	//--- DROP_RATE
	public UInt16 ITEM_DROP_DATABASE_GetDROP_RATE(int nIndex)
	{
		return memFunc.MEM_ReadUint16( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+2 );
    }

	//--- DROP_TYPE
	public byte ITEM_DROP_DATABASE_GetDROP_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+4 );
    }

	//--- DROP_REWARD_GROUP_ID
	public UInt16 ITEM_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(int nIndex)
	{
		// Starts at offset 5 after the 1-byte DROP_TYPE; with a record size of 14, record 2 reads
		// bytes 33 and 34.
		return memFunc.MEM_ReadUint16( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+5 );
    }

	//--- VALUE_COUNT
	public string ITEM_DROP_DATABASE_GetVALUE_COUNT(int nIndex)
	{
		// The 16-bit value at offset 7 is a string-table index; null if it is not below the loaded
		// string count.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+7 ) );
    }

	//--- NOT_NOTE_2
	public string ITEM_DROP_DATABASE_GetNOT_NOTE_2(int nIndex)
	{
		// The second text index, at offset 9, right after VALUE_COUNT's index.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+9 ) );
    }

	//--- NOT_NPC_LV
	public byte ITEM_DROP_DATABASE_GetNOT_NPC_LV(int nIndex)
	{
		return memFunc.MEM_ReadUint8( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+11 );
    }

	//--- NOT_REWARD_GROUP
	public byte ITEM_DROP_DATABASE_GetNOT_REWARD_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint8( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+12 );
    }

	//--- NOT_NPC_TYPE
	public byte ITEM_DROP_DATABASE_GetNOT_NPC_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8( this.ITEM_DROP_DATABASE_pData, nIndex*ITEM_DROP_DATABASE_nRecordSize+13 );
    }

    // -------------------------------------------------------------------------
    static CExcelData_ITEM_DROP_DATA m_Instance;
    /// <summary>
    /// Lazily creates the shared instance; loading still needs Create and, for text,
    /// MEMORYTEXT_Create.
    /// </summary>
    public static CExcelData_ITEM_DROP_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_ITEM_DROP_DATA();
            }
            return m_Instance;
        }
    }

    // 게임 데이타 생성...
    public bool Create()
    {
        // The file and key must be loaded before the sheet can be sliced out of them.
        if (false == LoadGameData())
            return false;

		if (false == CreateGameData(0, out this.ITEM_DROP_DATABASE_pData, ref this.ITEM_DROP_DATABASE_nRecordCount, ref this.ITEM_DROP_DATABASE_nRecordSize, ref this.ITEM_DROP_DATABASE_nMAC))
			return false;

        return true;
    }

    //------

    private bool LoadGameData()
    {
        byte[] pData;
        // The returned size is unused; later steps use pData.Length.
        EXCELDATA_LoadFullFile(this.strDataFileName, out pData);

        // Read MAC
        byte[] mac = new byte[4];
        UInt32 pMAC;
        for (int i = 0; i < 4; i++)
            mac[i] = pData[pData.Length - 8 + i];
        // The stored MAC is the 4 bytes before the trailing key, read in machine byte order.
        pMAC = BitConverter.ToUInt32(mac, 0);

        // Read bitmask
        for (int i = 0; i < 4; i++)
            mac[i] = pData[pData.Length - 4 + i];

        // Checks everything before the 8-byte trailer against the stored MAC using the stored key;
        // loading carries on even if this fails.
        this.CheckDataValid(pData, pData.Length - 8, pMAC, mac);

        // create bitmask;
        for (int i = 0; i < 4; i++)
            mac[i] = (byte)(mac[i] ^ mac[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255)); // must be [0~255]....

        this.byBitmask = mac;

        this.EXCELDATA_pData = pData;

        return true;
    }

    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref UInt16 pRecordCount, ref UInt16 pRecordSize, ref UInt32 pMAC)
    {
        UInt32 nSheetCount, nDataPos, nDataEndPos;
        byte[] pData;

        int cnt = 0;

        ppGameData = null;
        // Fails on a negative sheet index or when LoadGameData has not stored a file yet.
        if (nSheetIndex < 0 || this.EXCELDATA_pData == null)
        {
            return false;
        }

        pData = this.EXCELDATA_pData;// 복사

        nSheetCount = memFunc.MEM_ReadUint16_S(pData, ref cnt);						// 시트 수
        if (nSheetIndex >= nSheetCount)
        {
            return false;
        }
        // Skips to this sheet's 3-byte entry in the offset table that follows the 2-byte sheet
        // count.
        memFunc.MEM_Skip_S(pData, ref cnt, nSheetIndex * 3);
        nDataPos = memFunc.MEM_ReadUint24_S(pData, ref cnt);							// 데이타 위치
        nDataEndPos = memFunc.MEM_ReadUint24_S(pData, ref cnt) - nDataPos;	// 데이타 위치

        cnt = 0;
        // The skip goes past the 2-byte count, all sheetCount+1 offset entries, then the sheet
        // offset; with 1 sheet at offset 0 that is 8 bytes.
        memFunc.MEM_Skip_S(pData, ref cnt, 2 + 3 * ((int)nSheetCount + 1) + (int)nDataPos);

        pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S(pData, ref cnt);
        pRecordSize = memFunc.MEM_ReadUint16_S(pData, ref cnt);
        // A record count of 0 gives an empty array and an empty span to hash.
        ppGameData = new byte[pRecordCount * pRecordSize];

        Buffer.BlockCopy(pData, cnt, ppGameData, 0, pRecordCount * pRecordSize);

        // The MAC is taken under the per-run key so CheckAllData can detect later changes to
        // ppGameData.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, this.byBitmask);

        return true;
    }

    // Loading (Text)
    public bool MEMORYTEXT_Create()
    {
        // Create does not call this; text getters need it first.
        return EXCELDATA_LoadMemoryText(this.strTextFileName, out this.MEMORYTEXT_pData, ref this.MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        if (nIndex < this.MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(this.MEMORYTEXT_pData, nIndex);
        }
        return null;
    }

    //------
    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Offset entries are 3 bytes each after the 4-byte count; string i ends where string i+1
        // begins.
        int nPos = 4 + nIndex * 3;
        int nPos1 = 4 + (nIndex + 1) * 3;

        int nCount = 0;
        int i;
        UInt32 nFirst = memFunc.MEM_ReadUint24(pData, nPos);
        UInt32 nLast = memFunc.MEM_ReadUint24(pData, nPos1);
        if (nIndex == 0)	// 첫번째인 경우 ...
        {
            // The first string's data starts 2 bytes after its table offset.
            nFirst += 2;		// 시작위치는 + 2
        }
        nCount = (int)nLast - (int)nFirst;

        // An odd trailing byte is dropped: 11 bytes give 5 chars from 10 bytes.
        char[] buf = new char[nCount / sizeof(char)];
        Buffer.BlockCopy(pData, (int)nFirst, buf, 0, buf.Length * sizeof(char));

        // The string stops at the first carriage return, or runs to the full span if there is
        // none.
        for (i = 0; i < buf.Length; i++)
        {
            if (buf[i] == '\r')
            {
                break;
            }
        }

        char[] dest = new char[i];

        Buffer.BlockCopy(buf, 0, dest, 0, dest.Length * sizeof(char));

        return new string(dest);
    }

    //------
    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref UInt16 pRecordCount)
    {
        int nDataSize, cnt;
        byte[] pData = null;

        ppData = null;

        cnt = 0;
        nDataSize = 0;

        // The whole file is copied, and only the string count is read now; offsets are read on
        // each lookup.
        nDataSize = EXCELDATA_LoadFullFile(pName, out pData);
        if (nDataSize < 0)
        {
            return false;
        }

        ppData = new byte[nDataSize];
        Buffer.BlockCopy(pData, 0, ppData, 0, nDataSize);

        cnt = 0;
        pRecordCount = (UInt16)memFunc.MEM_ReadUint32_S(pData, ref cnt);

        return true;
    }

    // 파일을 통채로 읽어 온다...
    //------
    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int size, cnt;

        // The asset comes from the bundle under "Data/" and its raw bytes are used.
        var textasset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;

        System.IO.Stream file = new System.IO.MemoryStream(textasset.bytes);

        ppData = null;
        size = (int)file.Length;
        ppData = new byte[size];

        cnt = 0;

        // Copies one byte at a time until the stream ends, giving a full copy of the asset bytes.
        while (file.Position < file.Length)
        {
            ppData[cnt] = (byte)file.ReadByte();
            cnt++;
        }
        file.Close();


        return size;
    }
}
