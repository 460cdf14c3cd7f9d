/*
 * Loads a packed binary table and a matching string table from an asset bundle and serves record
 * fields by row index. Create runs LoadGameData, which reads the whole file, checks its trailing
 * MAC and builds a per-run key. It then runs CreateGameData, which copies sheet 0 into its own
 * buffer and stores a MAC of that buffer under the key. Field getters read fixed byte offsets from
 * that buffer, and the string getters turn a 16-bit value into text from the table that
 * MEMORYTEXT_Create loads. Until MEMORYTEXT_Create succeeds the text count is zero, so text
 * lookups return null. All checks AND into the shared bValid flag.
 */
using UnityEngine;
using MemFunction;
using System.IO;

public class CExcelData_NPC_MODEL_LIST {

    byte[] EXCELDATA_pData;

    byte[] MEMORYTEXT_pData;
    ushort MEMORYTEXT_nRecordCount;

    //File Name
    string strTextFileName;
    string strDataFileName;
    CMemFunc memFunc;

    /// <summary>
    /// Key for the sheet MAC, set by LoadGameData, so Create must run before any CheckValid call.
    /// </summary>
    byte[] byBitmask;

    /// <summary>
    /// Once any check fails, the &amp;= in CheckDataValid keeps this false for the life of the
    /// object.
    /// </summary>
    bool bValid = true;

        public ushort NPC_MODEL_LISTBASE_nRecordCount;

        //fileName : gamedata_NPC_MODEL_LIST    sheetName : NPC_MODEL_LISTBASE
        public ushort NPC_MODEL_LISTBASE_nRecordSize;
        byte[] NPC_MODEL_LISTBASE_pData;
        /// <summary>
        /// The MAC taken over the sheet buffer at load time. CheckValid recomputes it, so any
        /// change to the buffer after loading makes the check fail.
        /// </summary>
        uint NPC_MODEL_LISTBASE_nMAC;

    static CExcelData_NPC_MODEL_LIST m_Instance = null;

    public CExcelData_NPC_MODEL_LIST()
    {
        EXCELDATA_pData = null;
        memFunc = new CMemFunc();
        strTextFileName = "text_NPC_MODEL_LIST";
        strDataFileName = "gamedata_NPC_MODEL_LIST";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// Returns the combined flag and not only this comparison, so an earlier failure makes this
    /// return false too.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
    }


    /// <summary>
    /// returns whether integrity of valid data is normal after verification of Bitmask and MAC.
    /// 
    /// Every time data is referenced, integrity should be identified through this Validation.
    /// Number of verifications can be controlled (time decrease). For more verification check, call $IsValid.
    /// </summary>
    /// <returns></returns>
    public bool CheckAllData()
    {

        NPC_MODEL_LISTBASE_CheckValid();

        return bValid;
    }

    public bool NPC_MODEL_LISTBASE_CheckValid()
    {
        // The length is count times size, the same span that CreateGameData hashed. Both ushorts
        // are promoted to int before the multiply.
        return CheckDataValid(NPC_MODEL_LISTBASE_pData, NPC_MODEL_LISTBASE_nRecordCount*NPC_MODEL_LISTBASE_nRecordSize, NPC_MODEL_LISTBASE_nMAC, byBitmask);
    }

        /// <summary>
        /// A field sits at row * record size + its offset. For example, with a record size of 11,
        /// row 2 has INDEX at byte 22 and THEME at byte 26.
        /// </summary>
        public uint NPC_MODEL_LISTBASE_GetINDEX(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_MODEL_LISTBASE_pData, nIndex * NPC_MODEL_LISTBASE_nRecordSize +                   0 );
        }

        public byte NPC_MODEL_LISTBASE_GetTHEME(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint8( NPC_MODEL_LISTBASE_pData, nIndex * NPC_MODEL_LISTBASE_nRecordSize +                   4 );
        }

        /// <summary>
        /// The two bytes at offset 5 hold an index into the text table, not the text itself.
        /// </summary>
        public string NPC_MODEL_LISTBASE_GetMODEL_DATA_ROUTE(int nIndex)
        {
            return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_MODEL_LISTBASE_pData, nIndex * NPC_MODEL_LISTBASE_nRecordSize + 5));
        }

        public string NPC_MODEL_LISTBASE_GetPREFABS_NAME(int nIndex)
        {
            return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_MODEL_LISTBASE_pData, nIndex * NPC_MODEL_LISTBASE_nRecordSize + 7));
        }

        public string NPC_MODEL_LISTBASE_GetNOT_DOCUMENT(int nIndex)
        {
            return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(NPC_MODEL_LISTBASE_pData, nIndex * NPC_MODEL_LISTBASE_nRecordSize + 9));
        }
    /// <summary>
    /// The first access builds the object, but Create and MEMORYTEXT_Create still have to be called
    /// on it.
    /// </summary>
    public static CExcelData_NPC_MODEL_LIST instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_NPC_MODEL_LIST();
            }

            return m_Instance;
        }
    }

    public bool Create()
    {
        //----- memory management and file loading are separated.

        //--- 파일에서 데이터 데이터 로딩
        if (LoadGameData() == false)
        {
            //--- XLS file이 변경되었다면, XLS파일을 텍스트로 출력해서 ExcelTextToBinaryText.exe를 실행시키고, ExcelBinaryToCsharp.exe를 사용해야함

            return false;
        }


        //fileName : gamedata_NPC_MODEL_LIST    sheetName : NPC_MODEL_LISTBASE

        if (CreateGameData(0, out NPC_MODEL_LISTBASE_pData, ref NPC_MODEL_LISTBASE_nRecordCount, ref NPC_MODEL_LISTBASE_nRecordSize, ref NPC_MODEL_LISTBASE_nMAC) == false)
        {
            return false;
        }


        return true;
    }



    /// <summary>
    /// The file ends with a 4-byte MAC and then a 4-byte key, and the MAC covers every byte before
    /// those 8. This method returns true whatever the result, so a bad MAC shows only through
    /// bValid.
    /// </summary>
    bool LoadGameData()
    {
        byte[] pGameData;
        EXCELDATA_LoadFullFile(strDataFileName, out pGameData);

        byte [] pByteArray = new byte[4];
        //--- BitMask Setting

        for (int i = 0; i < 4; i++)
            pByteArray[i] = pGameData[ pGameData.Length - 8 + i];

        // BitConverter reads the bytes in the machine's byte order.
        uint nBitmaskMAC = System.BitConverter.ToUInt32(pByteArray, 0);

        for (int i = 0; i < 4; i++)
            pByteArray[i] = pGameData[ pGameData.Length - 4 + i];


        CheckDataValid(pGameData, (pGameData.Length - 8), nBitmaskMAC, pByteArray);

        // Each key byte is XORed with the next byte and a random value. For i = 3 the next byte is
        // byte 0, which has already been changed. The key differs on each run, but within a run it
        // is used both to hash the sheet and to check it later.
        for (int i = 0; i < 4; i++)
            pByteArray[i] = (byte) (pByteArray[i] ^ pByteArray[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        byBitmask = pByteArray;

        // The whole file is kept so that CreateGameData can find the sheet in it.
        EXCELDATA_pData = pGameData;

        return true;
    }

    //input
    //	nSheetIndex : Get Sheet Index
    //	ppGameData	: Game Data
    //output
    //	pRecordCount	: Get Record Count
    //	pRecordSize		: Get Record Size
    //	pMAC			: Get MAC

    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nSheetCount, nSheetOffset, nSheetMax;
        byte[] pData;
        byte[] pGameData;

        int nSheetPosition = 0;

        ppGameData = null;
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
        {
            return false;
        }

        pData = EXCELDATA_pData;
        pGameData = pData;

        //----------------------------------- Get Sheet Data
        nSheetCount = memFunc.MEM_ReadUint16_S(pGameData, ref nSheetPosition);

        // The header is a 2-byte sheet count followed by count + 1 three-byte offsets. Sheet i
        // runs from offset[i] to offset[i+1], counted from the end of that table.
        if (nSheetIndex >= nSheetCount)
        {
            return false;
        }

        memFunc.MEM_Skip_S(pGameData, ref nSheetPosition, nSheetIndex * 3);
        nSheetOffset = memFunc.MEM_ReadUint24_S(pGameData, ref nSheetPosition); 
        nSheetMax    = memFunc.MEM_ReadUint24_S(pGameData, ref nSheetPosition)- nSheetOffset;


        //----------------------------------- Skip Sheet
        nSheetPosition = 0;
        // For example, with 1 sheet the header is 2 + 3*2 = 8 bytes, so sheet 0 starts at byte 8 +
        // offset[0].
        memFunc.MEM_Skip_S(pGameData, ref nSheetPosition, 2 + 3*(int)(nSheetCount+1) + (int)nSheetOffset);

        //----------------------------------- Get Record Count
        pRecordCount    = (ushort)memFunc.MEM_ReadUint32_S(pGameData, ref nSheetPosition);

        //----------------------------------- Get Record Size
        pRecordSize     = memFunc.MEM_ReadUint16_S(pGameData, ref nSheetPosition);

        //----------------------------------- Move Current Game Data
        ppGameData      = new byte[pRecordCount * pRecordSize];

        // The sheet body starts with a 4-byte record count, cut to ushort, and a 2-byte record
        // size. The data that follows is copied into its own buffer.
        System.Buffer.BlockCopy(pGameData, nSheetPosition, ppGameData, 0,pRecordCount * pRecordSize);

        pMAC            = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // A row past the loaded count gives null.
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);

        return null;
    }

    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    { 
        // After the 4-byte count comes a table of 3-byte offsets, and entry i spans offset[i] to
        // offset[i+1]. For example, offsets 100 and 120 give 20 bytes, which is 10 chars. Entry 0
        // skips its first 2 bytes.
        int nStartPos = 4 + nIndex * 3;
        int nEndtPos  = 4 + (nIndex+1) * 3;
        int nLength   = 0;

        int nStart    = (int)memFunc.MEM_ReadUint24(pData, nStartPos);
        int nEnd      = (int)memFunc.MEM_ReadUint24(pData, nEndtPos);

        if (nIndex == 0)
        {
            nStart += 2;
        }

        nLength = nEnd - nStart;

        // A span of n bytes fills the n/2 chars, because BlockCopy counts bytes.
        char[] pChars = new char[nLength / 2];

        //Memory Copy
        System.Buffer.BlockCopy(pData, nStart, pChars, 0, pChars.Length*(sizeof(char)));

        int nPos = 0;
        // The text is cut at the first '\r'. If there is none, all chars are kept.
        for (; nPos < pChars.Length; nPos++)
        {
            if (pChars[nPos] == '\r')
                break;
        }

        char[] pCharsNew = new char[nPos];

        System.Buffer.BlockCopy(pChars, 0, pCharsNew, 0, pCharsNew.Length*(sizeof(char)));


        return new string(pCharsNew);
    }


    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nSize, nPos;

        byte[] pTempData = null;

        ppData = null;

        nPos = 0;
        nSize = 0;

        //Text File Load 및 File Size 얻기
        nSize = EXCELDATA_LoadFullFile(pName, out pTempData);


        if (nSize < 0)
        {
            return false;
        }


        ppData = new byte[nSize];
        System.Buffer.BlockCopy(pTempData, 0, ppData, 0 , nSize);

        nPos = 0;
        // The first 4 bytes of the text file hold the entry count, cut to ushort.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pTempData, ref nPos);

        return true;
    }

    //input
    //	pName : game data file name

    //output
    //	ppData		: data
    //return
    //	file size
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nSize, nPos;

        // The asset is looked up as "Data/" plus the name, and its raw bytes are read as a
        // TextAsset.
        TextAsset _textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        
        Stream pFile = new MemoryStream(_textAsset.bytes);

        ppData = null;

        nSize = (int)pFile.Length;

        ppData = new byte[nSize];

        nPos = 0;
        // Copies one byte at a time until the stream is used up, so the array is filled exactly to
        // nSize.
        while (pFile.Position < pFile.Length)
        {
            ppData[nPos] = (byte)pFile.ReadByte();
            nPos++;
        }

        pFile.Close();

        return nSize;

    }
};
