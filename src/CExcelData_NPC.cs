/*
 * Loads NPC game tables from a packed binary resource and answers field queries by reading each
 * value straight out of byte arrays. Create reads the whole data file, checks a MAC stored at its
 * end, derives a per-run key, then copies five sheets into their own arrays and stores a MAC of
 * each made with that key. Getters read at record index times record size plus a fixed field
 * offset. Text fields hold a 16-bit index into a separate text resource loaded by
 * MEMORYTEXT_Create. Both loaders must run before the getters, and every integrity check feeds one
 * shared flag.
 */
using UnityEngine;

/// <summary>
/// One shared instance is reached through the static instance property, and all sheet arrays, MACs
/// and the key live in its fields, so the getters read whatever the most recent Create call loaded.
/// </summary>
public class CExcelData_NPC
{
    // 전체 엑셀 데이터
    private byte[] EXCELDATA_pData = null;

    // 문자열 데이터
    private byte[] MEMORYTEXT_pData = null;
    /// <summary>
    /// Comes from the first four bytes of the text file and is narrowed to ushort.
    /// MEMORYTEXT_GetText returns null for any index at or above it, so it stays 0 and every text
    /// lookup returns null until MEMORYTEXT_Create has run.
    /// </summary>
    private ushort MEMORYTEXT_nRecordCount = 0;

    /// <summary>
    /// Both names are resolved under the Resources "Data/" folder by EXCELDATA_LoadFullFile, one
    /// for the text resource and one for the sheet data.
    /// </summary>
    string strTextFileName;
    string strDataFileName;

    /// <summary>
    /// Every byte read, skip and MAC computation in this class goes through this one helper
    /// instance.
    /// </summary>
    MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();
    // 데이터 변조 가능성을 체크 할 수 있도록 한다.
    byte[]	byBitmask = null;
    /// <summary>
    /// Only ever combined with &amp;=, so the first failed check keeps it false for the rest of the
    /// instance's life, and later successful checks cannot reset it.
    /// </summary>
    bool bValid = true;

    ////////////////////////////////////////////////////////////////////
    // NPCBASE
    public ushort	NPCBASE_nRecordCount = 0;
    /// <summary>
    /// Byte length of one NPCBASE record. The getters below read up to offset 208 plus 4 bytes, so
    /// a record must be at least 212 bytes for every field to fall inside it.
    /// </summary>
    public ushort	NPCBASE_nRecordSize = 0;
    /// <summary>
    /// Holds exactly RecordCount * RecordSize bytes copied out of the full file by CreateGameData.
    /// Getters do no range check on the index.
    /// </summary>
    byte[]			NPCBASE_pData = null;
    /// <summary>
    /// MAC of this sheet taken right after it was copied, keyed with byBitmask, which
    /// NPCBASE_CheckValid compares against a fresh MAC.
    /// </summary>
    uint			NPCBASE_nMAC = 0;

    ////////////////////////////////////////////////////////////////////
    // NPC_STATE_ACTIONBASE
    public ushort	NPC_STATE_ACTIONBASE_nRecordCount = 0;
    /// <summary>
    /// Its getters read text indices up to offset 8, so a record needs at least 10 bytes.
    /// </summary>
    public ushort	NPC_STATE_ACTIONBASE_nRecordSize = 0;
    byte[]			NPC_STATE_ACTIONBASE_pData = null;
    uint			NPC_STATE_ACTIONBASE_nMAC = 0;

    ////////////////////////////////////////////////////////////////////
    // NPC_AIBASE
    public ushort	NPC_AIBASE_nRecordCount = 0;
    /// <summary>
    /// Fields here follow a 2-byte text index at offset 12, so the 4-byte fields start at 14 and
    /// the last one ends at 66.
    /// </summary>
    public ushort	NPC_AIBASE_nRecordSize = 0;
    byte[]			NPC_AIBASE_pData = null;
    uint			NPC_AIBASE_nMAC = 0;

    ////////////////////////////////////////////////////////////////////
    // DROP_LISTBASE
    public ushort	DROP_LISTBASE_nRecordCount = 0;
    /// <summary>
    /// The last field read is at offset 82, so a record spans at least 86 bytes.
    /// </summary>
    public ushort	DROP_LISTBASE_nRecordSize = 0;
    byte[]			DROP_LISTBASE_pData = null;
    uint			DROP_LISTBASE_nMAC = 0;

    ////////////////////////////////////////////////////////////////////
    // DROP_GROUPBASE
    public ushort	DROP_GROUPBASE_nRecordCount = 0;
    /// <summary>
    /// The last field read is at offset 30, so a record spans at least 34 bytes.
    /// </summary>
    public ushort	DROP_GROUPBASE_nRecordSize = 0;
    byte[]			DROP_GROUPBASE_pData = null;
    uint			DROP_GROUPBASE_nMAC = 0;


    ////////////////////////////////////////////////////////////////////
    // 기본적인 제어 함수

    public CExcelData_NPC()
    {
        // The constructor only records the resource names; no file is read until Create and
        // MEMORYTEXT_Create are called.
        strTextFileName = "text_NPC";
        strDataFileName = "gamedata_NPC";
    }

    // 데이터 유효성 체크
    public bool IsValid()
    {
        // Returns the latched flag without recomputing anything, so it reflects only the checks
        // that have already run.
        return bValid;
    }

    /// <summary>
    /// Recomputes a MAC over the first len bytes with the given key and folds the comparison into
    /// bValid. The return value is the latched flag, not the result of this one comparison, so it
    /// is false whenever any earlier check has failed.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        bValid &= (memFunc.MakeMAC(data, len, key) == nMAC);
        return bValid;
    }

    public bool CheckAllData()
    {
        // All five checks run even after one fails, since each only ANDs into bValid. The single
        // result tells that some sheet differs, not which one.
        NPCBASE_CheckValid();
        NPC_STATE_ACTIONBASE_CheckValid();
        NPC_AIBASE_CheckValid();
        DROP_LISTBASE_CheckValid();
        DROP_GROUPBASE_CheckValid();

        return bValid;
    }

    public bool NPCBASE_CheckValid()
    {
        // The length is count times size, the same span CreateGameData hashed, so an unchanged
        // array gives the stored MAC again.
        return CheckDataValid(NPCBASE_pData, NPCBASE_nRecordCount * NPCBASE_nRecordSize, NPCBASE_nMAC, byBitmask);
    }

    public int NPCBASE_GetNPC_Index(int nIndex)
    {
        // Field offset 0 of the record. With a record size of 212, record 3 is read at byte 636.
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 0);
    }

    public string NPCBASE_GetName(int nIndex)
    {
        // Offset 4 holds a 16-bit index into the text table, not the text itself. The string is
        // looked up on each call and is null when the index is beyond the loaded text count.
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 4));
    }

    public string NPCBASE_GetNot_Dev_Note(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 6));
    }

    /// <summary>
    /// The first 4-byte field after the two 2-byte text indices at 4 and 6.
    /// </summary>
    public int NPCBASE_Get3DModel_index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 8);
    }

    /// <summary>
    /// From here on the record alternates between int and float fields, all 4 bytes wide, so each
    /// offset is 4 past the previous one.
    /// </summary>
    public float NPCBASE_GetModel_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 12);
    }

    public int NPCBASE_GetWeight(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 16);
    }

    public int NPCBASE_GetAI_Index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 20);
    }

    public int NPCBASE_GetCategory(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 24);
    }

    public int NPCBASE_GetTribe(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 28);
    }

    public int NPCBASE_GetAggressive_Type(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 32);
    }

    public int NPCBASE_GetShare_Point(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 36);
    }

    public int NPCBASE_GetLevel(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 40);
    }

    public int NPCBASE_GetHit_Point(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 44);
    }

    public float NPCBASE_GetNot_HP_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 48);
    }

    public int NPCBASE_GetShield_Point(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 52);
    }

    public float NPCBASE_GetNot_SP_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 56);
    }

    /// <summary>
    /// Part of a run of paired fields in which an int value is followed by its float scale at the
    /// next 4-byte slot.
    /// </summary>
    public int NPCBASE_GetMeleeAttack_Power(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 60);
    }

    public float NPCBASE_GetNot_Melee_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 64);
    }

    public int NPCBASE_GetRangeAttack_Power(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 68);
    }

    public float NPCBASE_GetNot_Range_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 72);
    }

    public int NPCBASE_GetMagicAttack_Power(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 76);
    }

    public float NPCBASE_GetNot_Magic_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 80);
    }

    public int NPCBASE_GetDefense_Power(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 84);
    }

    public float NPCBASE_GetNot_Def_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 88);
    }

    public int NPCBASE_GetCritical_Chance(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 92);
    }

    public float NPCBASE_GetNot_Cri_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 96);
    }

    public int NPCBASE_GetElementType_Weapon(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 100);
    }

    public int NPCBASE_GetAffinity_Cold(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 104);
    }

    public float NPCBASE_GetNot_Affi_C_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 108);
    }

    public int NPCBASE_GetAffinity_Fire(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 112);
    }

    public float NPCBASE_GetNot_Affi_F_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 116);
    }

    public int NPCBASE_GetAffinity_Lightning(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 120);
    }

    public float NPCBASE_GetNot_Affi_L_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 124);
    }

    public int NPCBASE_GetResist_Cold(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 128);
    }

    public float NPCBASE_GetNot_Resi_C_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 132);
    }

    public int NPCBASE_GetResist_Fire(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 136);
    }

    public float NPCBASE_GetNot_Resi_F_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 140);
    }

    public int NPCBASE_GetResist_Lightning(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 144);
    }

    public float NPCBASE_GetNot_Resi_L_Scale(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 148);
    }

    public int NPCBASE_GetView_Range(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 152);
    }

    public int NPCBASE_GetBasic_Attack(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 156);
    }

    public int NPCBASE_GetWalk_Speed(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 160);
    }

    public int NPCBASE_GetRun_Speed(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 164);
    }

    public int NPCBASE_GetReward_exp(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 168);
    }

    public int NPCBASE_GetReward_GameMoney(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 172);
    }

    public int NPCBASE_GetReward_GameMoney_rate(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 176);
    }

    public int NPCBASE_GetReward_Point_Type(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 180);
    }

    public int NPCBASE_GetReward_Point_Value(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 184);
    }

    public int NPCBASE_GetReward_Point_rate(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 188);
    }

    /// <summary>
    /// This value is the kind of index DROP_LISTBASE_GetDrop_Index returns, but nothing here
    /// performs that lookup; a caller must find the matching record.
    /// </summary>
    public int NPCBASE_GetDrop_Index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 192);
    }

    public int NPCBASE_GetSkill_Index_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 196);
    }

    public int NPCBASE_GetSkill_Index_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 200);
    }

    public int NPCBASE_GetSkill_Index_03(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 204);
    }

    /// <summary>
    /// The last NPCBASE field, ending at byte 212 of the record.
    /// </summary>
    public int NPCBASE_GetSkill_Index_04(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPCBASE_pData,
            (nIndex * NPCBASE_nRecordSize) + 208);
    }

    public bool NPC_STATE_ACTIONBASE_CheckValid()
    {
        // Same scheme as the other sheet checks, using this sheet's stored MAC and the shared key.
        return CheckDataValid(NPC_STATE_ACTIONBASE_pData, NPC_STATE_ACTIONBASE_nRecordCount * NPC_STATE_ACTIONBASE_nRecordSize, NPC_STATE_ACTIONBASE_nMAC, byBitmask);
    }

    /// <summary>
    /// Every other field of this sheet is a text index resolved through MEMORYTEXT_GetText.
    /// </summary>
    public int NPC_STATE_ACTIONBASE_GetNPC_Model_idx(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_STATE_ACTIONBASE_pData,
            (nIndex * NPC_STATE_ACTIONBASE_nRecordSize) + 0);
    }

    public string NPC_STATE_ACTIONBASE_GetNot_Dev_Note(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            NPC_STATE_ACTIONBASE_pData,
            (nIndex * NPC_STATE_ACTIONBASE_nRecordSize) + 4));
    }

    /// <summary>
    /// Offsets 4, 6 and 8 each hold a 2-byte text index, so these three text fields sit back to
    /// back.
    /// </summary>
    public string NPC_STATE_ACTIONBASE_GetModel_Path(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            NPC_STATE_ACTIONBASE_pData,
            (nIndex * NPC_STATE_ACTIONBASE_nRecordSize) + 6));
    }

    public string NPC_STATE_ACTIONBASE_GetModel_FileName(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            NPC_STATE_ACTIONBASE_pData,
            (nIndex * NPC_STATE_ACTIONBASE_nRecordSize) + 8));
    }

    public bool NPC_AIBASE_CheckValid()
    {
        // Same scheme as the other sheet checks, using this sheet's stored MAC and the shared key.
        return CheckDataValid(NPC_AIBASE_pData, NPC_AIBASE_nRecordCount * NPC_AIBASE_nRecordSize, NPC_AIBASE_nMAC, byBitmask);
    }

    public int NPC_AIBASE_Getindex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 0);
    }

    public int NPC_AIBASE_GetAI_index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 4);
    }

    public int NPC_AIBASE_GetAI_MaxCount(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 8);
    }

    /// <summary>
    /// A 2-byte text index at 12, which shifts every later field off a 4-byte boundary.
    /// </summary>
    public string NPC_AIBASE_GetNot_Dev_Note(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 12));
    }

    /// <summary>
    /// Read at offset 14, straight after the 2-byte text index, so the offsets from here run 14,
    /// 18, 22 and so on.
    /// </summary>
    public int NPC_AIBASE_GetTrigger_Type(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 14);
    }

    public int NPC_AIBASE_GetTrigger_Check_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 18);
    }

    public int NPC_AIBASE_GetTrigger_Check_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 22);
    }

    public int NPC_AIBASE_GetCondition_Type(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 26);
    }

    public int NPC_AIBASE_GetCondition_Check_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 30);
    }

    public int NPC_AIBASE_GetCondition_Check_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 34);
    }

    public int NPC_AIBASE_GetAction_Type(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 38);
    }

    /// <summary>
    /// Value and rate fields alternate in three pairs, each field 4 bytes, from 42 to 62.
    /// </summary>
    public int NPC_AIBASE_GetAction_Value_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 42);
    }

    public int NPC_AIBASE_GetAction_Rate_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 46);
    }

    public int NPC_AIBASE_GetAction_Value_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 50);
    }

    public int NPC_AIBASE_GetAction_Rate_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 54);
    }

    public int NPC_AIBASE_GetAction_Value_03(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 58);
    }

    public int NPC_AIBASE_GetAction_Rate_03(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            NPC_AIBASE_pData,
            (nIndex * NPC_AIBASE_nRecordSize) + 62);
    }

    public bool DROP_LISTBASE_CheckValid()
    {
        // Same scheme as the other sheet checks, using this sheet's stored MAC and the shared key.
        return CheckDataValid(DROP_LISTBASE_pData, DROP_LISTBASE_nRecordCount * DROP_LISTBASE_nRecordSize, DROP_LISTBASE_nMAC, byBitmask);
    }

    public int DROP_LISTBASE_GetDrop_Index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 0);
    }

    public string DROP_LISTBASE_GetNot_Dev_Note(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 4));
    }

    /// <summary>
    /// Starts at 6 because the text index at 4 is only 2 bytes wide. From here each group has an
    /// index field followed by its rate field 4 bytes later.
    /// </summary>
    public int DROP_LISTBASE_GetDropGroup_Potion_idx(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 6);
    }

    public int DROP_LISTBASE_GetDropGroup_Potion_rate(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 10);
    }

    public int DROP_LISTBASE_GetDropGroup_Equip_idx(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 14);
    }

    public int DROP_LISTBASE_GetDropGroup_Equip_rate(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 18);
    }

    public int DROP_LISTBASE_GetDropGroup_Material_idx(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 22);
    }

    public int DROP_LISTBASE_GetDropGroup_Material_rate(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 26);
    }

    public int DROP_LISTBASE_GetDropGroup_Quest_idx_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 30);
    }

    public int DROP_LISTBASE_GetDropGroup_Quest_rate_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 34);
    }

    public int DROP_LISTBASE_GetDropGroup_Quest_idx_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 38);
    }

    public int DROP_LISTBASE_GetDropGroup_Quest_rate_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 42);
    }

    /// <summary>
    /// Same index-and-rate pairing as the named groups above, continuing at 4-byte steps.
    /// </summary>
    public int DROP_LISTBASE_GetDropGroup_idx_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 46);
    }

    public int DROP_LISTBASE_GetDropGroup_rate_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 50);
    }

    public int DROP_LISTBASE_GetDropGroup_idx_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 54);
    }

    public int DROP_LISTBASE_GetDropGroup_rate_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 58);
    }

    public int DROP_LISTBASE_GetDropGroup_idx_03(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 62);
    }

    public int DROP_LISTBASE_GetDropGroup_rate_03(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 66);
    }

    public int DROP_LISTBASE_GetDropGroup_Event_idx_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 70);
    }

    public int DROP_LISTBASE_GetDropGroup_Event_rate_01(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 74);
    }

    public int DROP_LISTBASE_GetDropGroup_Event_idx_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 78);
    }

    public int DROP_LISTBASE_GetDropGroup_Event_rate_02(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_LISTBASE_pData,
            (nIndex * DROP_LISTBASE_nRecordSize) + 82);
    }

    public bool DROP_GROUPBASE_CheckValid()
    {
        // Same scheme as the other sheet checks, using this sheet's stored MAC and the shared key.
        return CheckDataValid(DROP_GROUPBASE_pData, DROP_GROUPBASE_nRecordCount * DROP_GROUPBASE_nRecordSize, DROP_GROUPBASE_nMAC, byBitmask);

    }

    public int DROP_GROUPBASE_GetIndex(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 0);
    }

    public string DROP_GROUPBASE_GetNot_Dev_Note(int nIndex)
    {
        return MEMORYTEXT_GetText(
            memFunc.MEM_ReadUint16(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 4));
    }

    /// <summary>
    /// Starts at 6 because the text index at 4 is only 2 bytes wide.
    /// </summary>
    public int DROP_GROUPBASE_GetGroup_Index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 6);
    }

    public int DROP_GROUPBASE_GetGroup_Sub(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 10);
    }

    public int DROP_GROUPBASE_GetType(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 14);
    }

    public int DROP_GROUPBASE_GetItem_Index(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 18);
    }

    public int DROP_GROUPBASE_GetRate(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 22);
    }

    public int DROP_GROUPBASE_GetCount_min(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 26);
    }

    /// <summary>
    /// The last field, occupying bytes 30 to 33 of the record.
    /// </summary>
    public int DROP_GROUPBASE_GetCount_Max(int nIndex)
    {
        return memFunc.MEM_ReadInt32(
            DROP_GROUPBASE_pData,
            (nIndex * DROP_GROUPBASE_nRecordSize) + 30);
    }


    // --------------------------------------------------

    static CExcelData_NPC m_Instance = null;
    /// <summary>
    /// Builds the object on first access only. It still holds no data until Create and
    /// MEMORYTEXT_Create are called on it.
    /// </summary>
    public static CExcelData_NPC instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = new CExcelData_NPC();
            return m_Instance;
        }
    }

    /// <summary>
    /// Sheet order in the file is fixed: indices 0 to 4 map to the five tables in the order below.
    /// The method stops at the first sheet that fails and returns false, and sheets loaded before
    /// that point keep their data.
    /// </summary>
    public bool Create()
    {
        // 게임 데이터 로딩
        if (!LoadGameData()) return false;
        // Must come after LoadGameData, which sets EXCELDATA_pData and byBitmask. Without them
        // CreateGameData returns false, and the stored MAC would be made with no key.
        if (!CreateGameData(0, out NPCBASE_pData, ref NPCBASE_nRecordCount, ref NPCBASE_nRecordSize, ref NPCBASE_nMAC)) return false;
        if (!CreateGameData(1, out NPC_STATE_ACTIONBASE_pData, ref NPC_STATE_ACTIONBASE_nRecordCount, ref NPC_STATE_ACTIONBASE_nRecordSize, ref NPC_STATE_ACTIONBASE_nMAC)) return false;
        if (!CreateGameData(2, out NPC_AIBASE_pData, ref NPC_AIBASE_nRecordCount, ref NPC_AIBASE_nRecordSize, ref NPC_AIBASE_nMAC)) return false;
        if (!CreateGameData(3, out DROP_LISTBASE_pData, ref DROP_LISTBASE_nRecordCount, ref DROP_LISTBASE_nRecordSize, ref DROP_LISTBASE_nMAC)) return false;
        if (!CreateGameData(4, out DROP_GROUPBASE_pData, ref DROP_GROUPBASE_nRecordCount, ref DROP_GROUPBASE_nRecordSize, ref DROP_GROUPBASE_nMAC)) return false;

        return true;
    }

    /// <summary>
    /// The data file ends with 8 bytes: a 4-byte MAC, then a 4-byte key for it. For a 1000-byte
    /// file, bytes 992 to 995 are the MAC, 996 to 999 the key, and the MAC covers bytes 0 to 991.
    /// </summary>
    private bool LoadGameData()
    {
        byte[] pDataSource;

        // A file shorter than 8 bytes makes the indexing below go negative and throws
        // IndexOutOfRangeException.
        EXCELDATA_LoadFullFile(strDataFileName, out pDataSource);

        /*================================================================*/
        // pDataSource 데이터의 유효성을 체크한다.

        byte[] byMac = new byte[4];
        uint nMac;

        for (int loop = 0; loop < 4; loop++)
            byMac[loop] = pDataSource[pDataSource.Length - 8 + loop];
        // BitConverter uses the platform's byte order to assemble the stored MAC.
        nMac = System.BitConverter.ToUInt32(byMac, 0);

        // 데이터 유효성 변수 세팅
        for (int loop = 0; loop < 4; loop++)
            byMac[loop] = pDataSource[pDataSource.Length - 4 + loop];
        // The outcome is only recorded in bValid. The method goes on and returns true either way,
        // so a mismatch shows up through IsValid or CheckAllData.
        CheckDataValid(pDataSource, (pDataSource.Length - 8), nMac, byMac);

        // 실제로 사용할 byBitmask 셋팅
        for (int loop = 0; loop < 4; loop++)
        {
            // Mixes in place, so the last byte uses the already changed first byte. With key bytes
            // a, b, c, d and random bytes r0 to r3, the result is a^b^r0, b^c^r1, c^d^r2,
            // d^(a^b^r0)^r3.
            byMac[loop] = (byte)(byMac[loop] ^ byMac[(loop + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        }
        // The random part means the key differs on each load, so sheet MACs are only comparable
        // within one loaded instance.
        byBitmask = byMac;

        // The full file stays referenced after loading because CreateGameData copies each sheet
        // out of it.
        EXCELDATA_pData = pDataSource;
        return true;
    }

    /// <summary>
    /// Finds one sheet in the full file and copies its records into a new array. The header is a
    /// 2-byte sheet count followed by count+1 three-byte offsets, and each sheet starts with a
    /// 4-byte record count and a 2-byte record size.
    /// </summary>
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nSheetCount;
        uint nOffsetStart;
        uint nOffsetEnd;
        int pos = 0;

        // The out parameter is set to null first so every early false return leaves it null.
        ppGameData = null;

        // EXCELDATA_pData is null until LoadGameData has run, so this also enforces the call
        // order.
        if ((nSheetIndex < 0) || (EXCELDATA_pData == null))
            return false;

        byte[] p = EXCELDATA_pData;
        byte[] pSrc = p;

        // Sheet 개수
        nSheetCount = memFunc.MEM_ReadUint16_S(pSrc, ref pos);

        // Sheet index 유효성 체크
        if (nSheetIndex >= nSheetCount)
            return false;

        // 해당 Sheet의 Offset Start, End를 세팅
        memFunc.MEM_Skip_S(pSrc, ref pos, nSheetIndex * 3);
        // With 5 sheets and index 2, the count takes bytes 0 and 1 and the skip moves past 6
        // bytes, so the start offset is read at byte 8 and the next sheet's offset at byte 11.
        nOffsetStart = memFunc.MEM_ReadUint24_S(pSrc, ref pos);
        // Holds the sheet's byte length (next offset minus start) despite its name, and is not
        // used afterwards.
        nOffsetEnd = memFunc.MEM_ReadUint24_S(pSrc, ref pos) - nOffsetStart;

        // 사용할 데이터 할당
        pos = 0;
        // Sheet offsets count from the end of the header. With 5 sheets the header is 2 + 3*6 = 20
        // bytes, so a sheet with start offset 100 begins at byte 120.
        memFunc.MEM_Skip_S(pSrc, ref pos, 2 + 3 * (((int)nSheetCount + 1)) + (int)(nOffsetStart));
        // The stored count is 32 bits but is narrowed to ushort, so only its low 16 bits are kept.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pSrc, ref pos);
        pRecordSize = memFunc.MEM_ReadUint16_S(pSrc, ref pos);

        // 사용할 데이터 복사
        ppGameData = new byte[pRecordCount * pRecordSize];
        // Copies exactly count times size bytes that follow the two header fields, and any bytes
        // after that stay in the full file only.
        System.Buffer.BlockCopy(pSrc, pos, ppGameData, 0, (pRecordCount * pRecordSize));

        // 데이터 유효성 체크 - pRecordCount는 처리 안됨 주의 요망.
        pMAC = memFunc.MakeMAC(ppGameData, (pRecordCount * pRecordSize), byBitmask);

        // Reaching here means the sheet was copied and its MAC stored. No check compares the
        // copied size with the offset span read above.
        return true;
    }

    /// <summary>
    /// Independent of Create and may run before or after it, but every text getter returns null
    /// until it has succeeded.
    /// </summary>
    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is checked. Callers pass values from MEM_ReadUint16, which are
        // never negative.
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }


    /// <summary>
    /// The text file starts with a 4-byte count, then 3-byte offsets, one per entry, and entry i
    /// runs from offset i to offset i+1.
    /// </summary>
    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int nOffsetStart = 4 + (nIndex * 3);
        // Reads the following entry's start as this entry's end, so the offset table must hold one
        // more entry than the count for the last text to have an end.
        int nOffsetEnd = 4 + ((nIndex + 1) * 3);
        int nLenAll = 0;
        int pos = 0;
        int textOffsetStart = (int)memFunc.MEM_ReadUint24(pData, nOffsetStart);
        int textOffsetEnd = (int)memFunc.MEM_ReadUint24(pData, nOffsetEnd);

        // The first text skips its first two bytes, so its length is two bytes less than its
        // offset span.
        if (nIndex == 0)
            textOffsetStart += 2;

        // An odd byte length loses its last byte when divided by two below.
        nLenAll = textOffsetEnd - textOffsetStart;

        // The text is UTF-16, two bytes per char, and Buffer.BlockCopy counts bytes. A 10-byte
        // span, for example offsets 100 to 110, fills the 5-char buffer.
        char[] buf = new char[nLenAll / 2];
        System.Buffer.BlockCopy(pData, textOffsetStart, buf, 0, (buf.Length * 2));

        // Stops at the first carriage return, so a stored "ab\r\n" yields "ab". With no carriage
        // return, pos ends at buf.Length and the whole span is kept.
        for (pos = 0; pos < buf.Length; pos++)
        {
            if (buf[pos] == '\r') break;
        }

        // buf[pos]는 len 또는 \r에 위치함.
        char[] pText = new char[pos];
        // pText holds pos chars, so pos * 2 bytes are copied from the start of buf.
        System.Buffer.BlockCopy(buf, 0, pText, 0, (pText.Length * 2)); // copy 시에는 byte 단위 조정

        return new string(pText);
    }

    /// <summary>
    /// Loads the whole text file into ppData and reads its entry count from the first four bytes.
    /// </summary>
    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nLen, pos;
        byte[] szSource = null;
        ppData = null;
        pos = 0;
        nLen = 0;

        // The returned length is the stream length, so it is never negative, and the early return
        // below only runs on a negative length.
        nLen = EXCELDATA_LoadFullFile(pName, out szSource);

        if (nLen < 0)
            return false;

        // A second copy of the file is made, and lookups use only this copy.
        ppData = new byte[nLen];
        System.Buffer.BlockCopy(szSource, 0, ppData, 0, nLen);

        // 추출한 데이터에 접근
        pos = 0;
        // The 32-bit count is narrowed to ushort here as well, keeping only its low 16 bits.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(szSource, ref pos);

        return true;
    }

    // Asset 폴더 내 리소스를 로딩한다.
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int len, offset;
        // The path has no extension, as Resources.Load expects. If no asset is found there, or it
        // is not a TextAsset, asset is null and reading asset.bytes throws NullReferenceException.
        TextAsset asset = Resources.Load("Data/" + pName) as TextAsset;        
        // The stream wraps the asset's byte array, so its length equals the asset size.
        System.IO.Stream ms = new System.IO.MemoryStream(asset.bytes);

        // Read File Size
        ppData = null;

        len = (int)ms.Length;

        // 버퍼 할당
        ppData = new byte[len];

        // 버퍼에 데이터 읽기
        offset = 0;
        // Copies one byte per iteration until the stream position reaches its length, filling the
        // buffer in file order.
        while (ms.Position < ms.Length)
        {
            ppData[offset] = (byte)ms.ReadByte();
            offset++;
        }
        ms.Close();

        // Returns the file length, which EXCELDATA_LoadMemoryText uses as its copy size.
        return len;
    }

};
