using UnityEngine;
using MemFunction;
using System.IO;

/// <summary>
/// Holds one table loaded from an encrypted asset. Call Create before any row getter, and
/// MEMORYTEXT_Create before any text lookup. The integrity state lives in bValid and byBitmask.
/// </summary>
public class CExcelData_NPC_FACTOR_DATA {

    byte[] EXCELDATA_pData;

    byte[] MEMORYTEXT_pData;
    ushort MEMORYTEXT_nRecordCount;

    //File Name
    string strTextFileName;
    string strDataFileName;
    CMemFunc memFunc;

    /// <summary>
    /// Masked key for the per-sheet MAC. It is set once in LoadGameData and must stay unchanged
    /// afterwards, because the stored MAC was computed with it.
    /// </summary>
    byte[] byBitmask;

    /// <summary>
    /// Combined with &amp;= on every check, so one failed check keeps it false for the lifetime of
    /// the instance.
    /// </summary>
    bool bValid;

        public ushort NPC_FACTOR_DATABASE_nRecordCount;

        //fileName : gamedata_NPC_FACTOR_DATA    sheetName : NPC_FACTOR_DATABASE
        public ushort NPC_FACTOR_DATABASE_nRecordSize;
        byte[] NPC_FACTOR_DATABASE_pData;
        /// <summary>
        /// MAC of the sheet bytes, computed at load time with byBitmask. CheckValid recomputes it
        /// and compares the two.
        /// </summary>
        uint NPC_FACTOR_DATABASE_nMAC;

    static CExcelData_NPC_FACTOR_DATA m_Instance = null;

    public CExcelData_NPC_FACTOR_DATA()
    {
        EXCELDATA_pData = null;
        bValid = true;
        memFunc = new CMemFunc();
        strTextFileName = "text_NPC_FACTOR_DATA";
        strDataFileName = "gamedata_NPC_FACTOR_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// ANDs the result into bValid rather than replacing it, so a later passing check never clears
    /// an earlier failure.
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

        NPC_FACTOR_DATABASE_CheckValid();

        return bValid;
    }

    /// <summary>
    /// The length checked is RecordCount*RecordSize, the same span that CreateGameData copied and
    /// MACed.
    /// </summary>
    public bool NPC_FACTOR_DATABASE_CheckValid()
    {
        return CheckDataValid(NPC_FACTOR_DATABASE_pData, NPC_FACTOR_DATABASE_nRecordCount*NPC_FACTOR_DATABASE_nRecordSize, NPC_FACTOR_DATABASE_nMAC, byBitmask);
    }

        /// <summary>
        /// Row getters read at nIndex*RecordSize + field offset and do no bounds check. Fields are
        /// packed with no padding: the last field starts at 210 and is 4 bytes, so RecordSize must
        /// be at least 214. For example, with RecordSize 214, HP_START of row 2 is read at 428 + 48
        /// = 476.
        /// </summary>
        public uint NPC_FACTOR_DATABASE_GetATTACK_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                   0 );
        }

        public float NPC_FACTOR_DATABASE_GetATTACK_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                   4 );
        }

        public float NPC_FACTOR_DATABASE_GetATTACK_ELITE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                   8 );
        }

        public float NPC_FACTOR_DATABASE_GetATTACK_BOSS(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  12 );
        }

        public float NPC_FACTOR_DATABASE_GetATTACK_RAID(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  16 );
        }

        public float NPC_FACTOR_DATABASE_GetATTACK_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  20 );
        }

        public uint NPC_FACTOR_DATABASE_GetDEFENSE_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  24 );
        }

        public float NPC_FACTOR_DATABASE_GetDEFENSE_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  28 );
        }

        public float NPC_FACTOR_DATABASE_GetDEFENSE_ELITE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  32 );
        }

        public float NPC_FACTOR_DATABASE_GetDEFENSE_BOSS(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  36 );
        }

        public float NPC_FACTOR_DATABASE_GetDEFENSE_RAID(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  40 );
        }

        public float NPC_FACTOR_DATABASE_GetDEFENSE_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  44 );
        }

        public uint NPC_FACTOR_DATABASE_GetHP_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  48 );
        }

        public float NPC_FACTOR_DATABASE_GetHP_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  52 );
        }

        public float NPC_FACTOR_DATABASE_GetHP_ELITE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  56 );
        }

        public float NPC_FACTOR_DATABASE_GetHP_BOSS(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  60 );
        }

        public float NPC_FACTOR_DATABASE_GetHP_RAID(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  64 );
        }

        public float NPC_FACTOR_DATABASE_GetHP_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  68 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  72 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_ELITE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  76 );
        }

        public uint NPC_FACTOR_DATABASE_GetEXP_BOSS(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  80 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_RAID(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  84 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_CORREC_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  88 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_CORREC_ELITE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  92 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_CORREC_BOSS(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                  96 );
        }

        public float NPC_FACTOR_DATABASE_GetEXP_CORREC_RAID(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 100 );
        }

        public uint NPC_FACTOR_DATABASE_GetSTAGE_CIRCLE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 104 );
        }

        public uint NPC_FACTOR_DATABASE_GetSTAGE_ADD_CIRCLE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 108 );
        }

        public float NPC_FACTOR_DATABASE_GetSTAGE_COEFFICENT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 112 );
        }

        public float NPC_FACTOR_DATABASE_GetSTAGE_ADD_COEFFICENT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 116 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ONESTAR_RATIO(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 120 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_TWOSTAR_RATIO(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 124 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_THREESTAR_RATIO(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 128 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_FOURSTAR_RATIO(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 132 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_FIVESTAR_RATIO(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 136 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_ATTDEF_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 140 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_ATTDEF_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 144 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_ATTDEF_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 148 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_HP_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 152 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_HP_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 156 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_HP_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 160 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_GOLD_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 164 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_GOLD_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 168 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_GOLD_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 172 );
        }

        public uint NPC_FACTOR_DATABASE_GetPET_EXP_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 176 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_EXP_QUOT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 180 );
        }

        /// <summary>
        /// The two 1-byte fields at 184 and 185 shift every later float to an unaligned offset
        /// (186, 190, ...). Any reordering of fields here must keep these offsets matched to the
        /// file.
        /// </summary>
        public byte NPC_FACTOR_DATABASE_GetUPGRADE_STONE_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint8( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 184 );
        }

        public byte NPC_FACTOR_DATABASE_GetUPGRADE_STONE_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadUint8( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 185 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_MEDAL_QUOT_START(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 186 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_MEDAL_QUOT_NORM(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 190 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_MEDAL_QUOT_LEVEL(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 194 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_CIRCLE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 198 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_ENCHANT_COEFFICENT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 202 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_LEVEL_CIRCLE(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 206 );
        }

        public float NPC_FACTOR_DATABASE_GetPET_LEVEL_COEFFICENT(int nIndex)
        {
                                                         //index * RecordSize + startOffest of this Field
            return memFunc.MEM_ReadFloat32( NPC_FACTOR_DATABASE_pData, nIndex * NPC_FACTOR_DATABASE_nRecordSize +                 210 );
        }
    /// <summary>
    /// Created lazily on first access. Getting the instance does not load anything; Create must
    /// still be called.
    /// </summary>
    public static CExcelData_NPC_FACTOR_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_NPC_FACTOR_DATA();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Loads the file first, because CreateGameData needs both EXCELDATA_pData and byBitmask to be
    /// set.
    /// </summary>
    public bool Create()
    {
        //----- memory management and file loading are separated.

        //--- 파일에서 데이터 데이터 로딩
        if (LoadGameData() == false)
        {
            //--- XLS file이 변경되었다면, XLS파일을 텍스트로 출력해서 ExcelTextToBinaryText.exe를 실행시키고, ExcelBinaryToCsharp.exe를 사용해야함

            return false;
        }


        //fileName : gamedata_NPC_FACTOR_DATA    sheetName : NPC_FACTOR_DATABASE

        if (CreateGameData(0, out NPC_FACTOR_DATABASE_pData, ref NPC_FACTOR_DATABASE_nRecordCount, ref NPC_FACTOR_DATABASE_nRecordSize, ref NPC_FACTOR_DATABASE_nMAC) == false)
        {
            return false;
        }


        return true;
    }



    /// <summary>
    /// The data file ends with 8 bytes: a 4-byte MAC, then a 4-byte key. The MAC covers everything
    /// before those 8 bytes, so a file shorter than 8 bytes throws here.
    /// </summary>
    bool LoadGameData()
    {
        byte[] pGameData;
        EXCELDATA_LoadFullFile(strDataFileName, out pGameData);

        byte [] pByteArray = new byte[4];
        //--- BitMask Setting

        for (int i = 0; i < 4; i++)
            pByteArray[i] = pGameData[ pGameData.Length - 8 + i];

        // BitConverter uses the machine's byte order, so the stored MAC must be written in that
        // order.
        uint nBitmaskMAC = System.BitConverter.ToUInt32(pByteArray, 0);

        for (int i = 0; i < 4; i++)
            pByteArray[i] = pGameData[ pGameData.Length - 4 + i];


        // Verifies the whole file with the raw key, before the key is masked below.
        CheckDataValid(pGameData, (pGameData.Length - 8), nBitmaskMAC, pByteArray);

        // The key is masked in place with random bytes, so each run gets a different byBitmask.
        // Byte 3 mixes in byte 0 after byte 0 has already changed. All later MACs use only this
        // masked key.
        for (int i = 0; i < 4; i++)
            pByteArray[i] = (byte) (pByteArray[i] ^ pByteArray[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        byBitmask = pByteArray;

        // The raw file buffer is kept for CreateGameData, which extracts sheets from it.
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

        if (nSheetIndex >= nSheetCount)
        {
            return false;
        }

        // Each offset entry is 3 bytes, so index i starts at byte 2 + 3*i.
        memFunc.MEM_Skip_S(pGameData, ref nSheetPosition, nSheetIndex * 3);
        nSheetOffset = memFunc.MEM_ReadUint24_S(pGameData, ref nSheetPosition); 
        nSheetMax    = memFunc.MEM_ReadUint24_S(pGameData, ref nSheetPosition)- nSheetOffset;


        //----------------------------------- Skip Sheet
        nSheetPosition = 0;
        // The sheet body starts after the header. For example, with 1 sheet at offset 0: 2 + 3*2 +
        // 0 = 8, so the record count is read at byte 8, the record size at byte 12, and the
        // records start at byte 14.
        memFunc.MEM_Skip_S(pGameData, ref nSheetPosition, 2 + 3*(int)(nSheetCount+1) + (int)nSheetOffset);

        //----------------------------------- Get Record Count
        pRecordCount    = (ushort)memFunc.MEM_ReadUint32_S(pGameData, ref nSheetPosition);

        //----------------------------------- Get Record Size
        pRecordSize     = memFunc.MEM_ReadUint16_S(pGameData, ref nSheetPosition);

        //----------------------------------- Move Current Game Data
        ppGameData      = new byte[pRecordCount * pRecordSize];

        // Copies only this sheet's records, so later getters index from 0 within the sheet.
        System.Buffer.BlockCopy(pGameData, nSheetPosition, ppGameData, 0,pRecordCount * pRecordSize);

        // The MAC is taken over the copied records with the masked key, which is the same span and
        // key that CheckValid uses later.
        pMAC            = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    /// <summary>
    /// Returns null for an index at or past the record count. MEMORYTEXT_Create must have run
    /// first.
    /// </summary>
    public string MEMORYTEXT_GetText(int nIndex)
    {
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);

        return null;
    }

    /// <summary>
    /// Text file layout: a uint32 count at byte 0, then 24-bit end offsets starting at byte 4.
    /// Entry i runs from offset[i] to offset[i+1].
    /// </summary>
    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    { 
        int nStartPos = 4 + nIndex * 3;
        int nEndtPos  = 4 + (nIndex+1) * 3;
        int nLength   = 0;

        int nStart    = (int)memFunc.MEM_ReadUint24(pData, nStartPos);
        int nEnd      = (int)memFunc.MEM_ReadUint24(pData, nEndtPos);

        // The first entry skips 2 leading bytes, so its length is 2 less than its offset span.
        if (nIndex == 0)
        {
            nStart += 2;
        }

        nLength = nEnd - nStart;

        // The copy below counts bytes while the array holds 2-byte chars. A span of n bytes fills
        // the n/2 chars as UTF-16 code units.
        char[] pChars = new char[nLength / 2];

        //Memory Copy
        System.Buffer.BlockCopy(pData, nStart, pChars, 0, pChars.Length*(sizeof(char)));

        int nPos = 0;
        // The text ends at the first '\r'. If there is none, the whole char array is kept.
        for (; nPos < pChars.Length; nPos++)
        {
            if (pChars[nPos] == '\r')
                break;
        }

        char[] pCharsNew = new char[nPos];

        // The copy length is in bytes, so the char count is multiplied by sizeof(char), which is
        // 2.
        System.Buffer.BlockCopy(pChars, 0, pCharsNew, 0, pCharsNew.Length*(sizeof(char)));


        return new string(pCharsNew);
    }


    /// <summary>
    /// Keeps a private copy of the whole text file. The record count is the low 16 bits of the
    /// uint32 at byte 0.
    /// </summary>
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

        TextAsset _textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        
        Stream pFile = new MemoryStream(_textAsset.bytes);

        ppData = null;

        nSize = (int)pFile.Length;

        ppData = new byte[nSize];

        nPos = 0;
        // Copies one byte at a time until the stream is exhausted. The array was sized to the
        // stream length, so nPos ends equal to nSize.
        while (pFile.Position < pFile.Length)
        {
            ppData[nPos] = (byte)pFile.ReadByte();
            nPos++;
        }

        pFile.Close();

        return nSize;

    }
};
