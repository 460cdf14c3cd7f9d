/*
 * Builds one item's definition from a row of the item table: codes, kind, grade, prices, icon and
 * model paths, base stats, and base options parsed from a packed string. Attack, defense and HP
 * ratios are drawn at random from ranges in the table, so every construction gives new ratios.
 * Server fields such as owner, level, experience and jewels are public and left unset by the
 * constructors. OptionSetting and JewelOptionSetting total the random options of the item and of
 * its jewels per affect code, and must be rerun after those lists change. CopyProp and Clone build
 * new items from table data, and Lock flips the lock flag through a registered callback.
 */
using System.Collections.Generic;
using UnityEngine;
using blame_messages;
using System;

public class ItemData
{
    /// <summary>
    /// Thirteen fixed group names, allocated again for each new instance.
    /// </summary>
    public string[] jewelGroupName = new string[13] { "가넷", "자수정", "다이아몬드", "에메랄드", "진주", "루비", "페리도트", "사파이어", "오팔", "토파즈", "아쿠아마린", "터키석", "산호" };

    public string ModelFileName { get; private set; }

    /// <summary>
    /// Kinds are spaced by tens, with subtypes just above their base (21, 22, 24 after 20). The
    /// constructor casts the table number straight in, so an unlisted number gives an unnamed value
    /// instead of failing.
    /// </summary>
    public enum eITEM_KIND
    {
        NONE = 0,
        EQUIP = 1,
        JEWEL = 10,
        STONE = 11,
        USE_ITEM = 20,
        SKILL_BOOK = 21,
        SEAL = 22,
        PROMOTION_STONE = 24,
        QUEST = 30,
        ETC = 40,
        GOOD = 50,
        SINGLE_AP = 60,
        RAID_AP = 70,
        MISSION_AP = 80,
        PVP_AP = 90,
        CASH = 100,
    }   

    public eITEM_KIND ItemKind { get; private set; }
    public int ItemTier { get; private set; }

    /// <summary>
    /// Read from the table; the SocketProp and SocketJewelKind lists start empty and nothing in
    /// this class fills them.
    /// </summary>
    public uint SocketCount { get; set;}
    public List<SocketProp>  SocketProp = new List<SocketProp>();
    public List<int> SocketJewelKind = new List<int>();


    public enum eOWNER { SHOP = -2 }	// 상점 진열품 (ItemOwner 밖의 값)
    /// <summary>
    /// NONE is -1 so it stays apart from IMMORTAL at 0 and the grades after it, which count up by
    /// one to NORMAL at 7.
    /// </summary>
    public enum eGRADE
    {
        NONE = -1,
        IMMORTAL = 0,
        MYTH,
        LEGEND,
        ANCIENT,
        HERO,
        RARE,
        PREMIUM,
        NORMAL,
    }

    public enum eGRADE_ALPHA : byte
    {
        NONE = 0,
        S,
        A,
        B,
        C,
        D,
    }

    public eGRADE Grade { get; private set; }
    public uint ItemCode { get; private set; }    
    public string ItemNameId { get; private set; }

    public int StackCount { get; private set; }
    
    public enum CLASS_KIND
    {
        eALL = 0,
        eWARRIOR,
        eWIZARD,
        eHUNTER,
    }
    public CLASS_KIND ClassKind { get; private set; }

    /// <summary>
    /// Values 1 to 10 are equipment parts and 11 to 23 are jewel effects; ItemSubKind is cast from
    /// the table's number.
    /// </summary>
    public enum eITEM_SUB_KIND
    {
        NONE = 0,
        HELMET,
        CHEST,
        GLOVES,
        PANTS,
        SHOES,
        HAND_RIGHT,
        HAND_LEFT,
        NECKLACE,
        RING,
        EARRING,

        /// 보석 종류
        JEWEL_ATTACK_ADD = 11,              // 공격력 증가
        JEWEL_DEFENCE_ADD,                  // 방어력 증가
        JEWEL_HP_ADD,                       // 체력 증가
        JEWEL_CRITICAL_RATE_RATIO,          // 크리티컬 확률 증가
        JEWEL_CRITICAL_DAMAGE_RATIO,        // 크리티컬 데미지 증가
        JEWEL_ATTACK_SPEED,                 // 공격 속도 증가
        JEWEL_MOVE_SPEED,                   // 이동 속도 증가        
        JEWEL_REDUCE_DAMAGE_RATIO,          // 받는 데미지 감소
        JEWEL_ACCURACY_RATE,                // 명중수치 증가
        JEWEL_EVASION,                      // 회피수치 증가
        JEWEL_ATTACK_RATIO,                 // 공격력(%) 증가
        JEWEL_DEFENCE_RATIO,                // 방어력(%) 증가
        JEWEL_HP_RATIO,                     // 체력(%) 증가
    }

    public eITEM_SUB_KIND ItemSubKind { get; private set; }
    public uint PriceSell { get; private set; }
    /// <summary>
    /// Both unItemAttack and baseItemAttack start as the table's attack value; baseItemAttack keeps
    /// it if unItemAttack is later changed through its public setter.
    /// </summary>
    public float unItemAttack { get; set; }
    public float baseItemAttack { get; set; }
    public float prevItemAttack { get; set; }
    /// <summary>
    /// Raw table cells for the attack ratio ranges; their parsed numbers live in itemAtkMinRatios
    /// and itemAtkMaxRatios.
    /// </summary>
    public string strItemAttackMinRatio { get; private set; }
    public string strItemAttackMaxRatio { get; private set; }

    /// <summary>
    /// Ranges parsed from the table, with element 0 as the lower bound and element 1 as the upper.
    /// The constructor draws the matching ratio properties from them, and CopyProp reads them from
    /// the template item to draw again.
    /// </summary>
    public float[] itemAtkMinRatios;
    public float[] itemAtkMaxRatios;
    public float[] itemDefRatios;
    public float[] itemHPRatios;

    public float ItemAttackRatio { get; private set; }
    /// <summary>
    /// Drawn once per construction, so two items built from one row usually differ.
    /// </summary>
    public float itemAttackMinRatio { get; set; }
    public float itemAttackMaxRatio { get; set; }
    public float fItemDefense { get; set; }
    public float itemDefenseRatio { get; set; }
    public float usItemMaxHP { get; set; }
    public float itemMaxHPRatio { get; set; }
    public float baseItemDefense { get; set; }
    public float baseItemMaxHP { get; set; }
    public int MaxLevel { get; private set; }
    public uint DisPrice { get; private set; }
    public uint ChangeGrade { get; private set; }
    public int ModelType { get; private set; }

    #region [[ Server ]] ************************************************************************
    /// <summary>
    /// Kept so Clone can rebuild from the same table row; the parameterless constructor leaves it
    /// 0.
    /// </summary>
    private int m_nExcelIndex;                                          // 서버 호출 멤버 변수 (for SetServerItem)
    public ItemOwner m_ItemOwner;                                       // 이 아이템의 주인
    public long m_lServerUniqueId;                                      // 아이템 고유 아이디
    public long m_nAddStackCount;                                       // (옵티). 이 아이템 서버 획득 시 획득 갯수
    public long m_nCurrentStackCount;                                   // (옵티). 이 아이템 인벤토리에 있는 갯수
    public int m_lLevel;                                                // 레벨
    public float m_fExp;                                                // 경험치
    public blame_messages.ItemStatus m_eState;                                         // 상태
    /// <summary>
    /// Null entries are treated as empty slots by JewelOptionSetting, but the array itself must be
    /// assigned first.
    /// </summary>
    public ItemData[] m_jewels;                                         // 보석
	public long m_lGetTime;												// 획득 시간
    #endregion ***************************************************************************************

    /// <summary>
    /// Plain holder for one option rule: group, rate, ability and a value range.
    /// </summary>
    public class ItemOptionData
    {
        public uint GroupIndex;
        public float OptionRate;
        public byte OptionAbliity;
        public float AbilityValueMin;
        public float AbilityValueMax;
    }

    private System.Action<ItemData> m_kLockAction;

    /// <summary>
    /// Per-affect-code totals of m_randomOptions, rebuilt by OptionSetting.
    /// </summary>
    public Dictionary<eAffectCode, float> m_dyOptionValue = new Dictionary<eAffectCode, float>();
    /// <summary>
    /// Per-affect-code totals over all socketed jewels, rebuilt by JewelOptionSetting.
    /// </summary>
    public Dictionary<eAffectCode, float> m_dyJewelOptionValue = new Dictionary<eAffectCode, float>();

    public int setGroupId { get; private set; }
    public string ItemHistoryId { get; private set; }    
    public string AtlasName { get; private set; }
    public string SpriteName { get; private set; }
    public uint ItemExp { get; private set; }    

    public float fITEM_FIX_ATTACK_MIN { get; set; }
    public float fITEM_FIX_ATTACK_MAX { get; set; }
    public float prevITEM_FIX_DEFENSE { get; set; }
    public float fITEM_FIX_DEFENSE { get; set; }
    public float prevITEM_FIX_MAX_HP { get; set; }
    public float fITEM_FIX_MAX_HP { get; set; }

    public float itemValue { get; private set; }

    public bool itemIsNew { get; set; }
    public bool itemIsLock { get; set; }
    public uint dismantleID { get; set; }
    public float Cost_nextLevel { get; set; }

    /// <summary>
    /// m_baseOptions is filled by the table constructor; m_randomOptions is filled elsewhere and
    /// summed by OptionSetting.
    /// </summary>
    public List<AffectData> m_baseOptions        = new List<AffectData>();
    public List<AffectData> m_randomOptions      = new List<AffectData>();

    /// <summary>
    /// Random option id and option count come straight from the table row.
    /// </summary>
    public uint m_unRandomOptionId { get; private set; }
    public int m_nOptionCount { get; private set; }

    #region [[ CTOR ]] ************************************************************************
    // Server(NetWork)에서 UserInven 셋팅할 때 호출하는 생성자
    public ItemData(){
    }
    
    // 테이블의 ItemData를 불러오는 생성자
    public ItemData(int nExcelIndex)
    {
        // Every value below comes from the same table row.
        m_nExcelIndex = nExcelIndex;
        ItemCode = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_CODE(nExcelIndex);
        ItemNameId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_NAME_ID(nExcelIndex);
        ItemHistoryId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_HISTORY_ID(nExcelIndex);
        ItemKind = (eITEM_KIND)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_KIND(nExcelIndex);
        ItemTier = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_TIER(nExcelIndex);
        ClassKind = (CLASS_KIND)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetCLASS_KIND(nExcelIndex);
        ItemSubKind = (eITEM_SUB_KIND)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_SUBKIND(nExcelIndex);
        Grade = (eGRADE)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetGRADE(nExcelIndex);
        ChangeGrade = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetCHANGE_GRADE(nExcelIndex);
        ModelType = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetMODEL_TYPE(nExcelIndex);

        setGroupId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetSET_GROUP_ID(nExcelIndex);
        MaxLevel = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetMAX_LEVEL(nExcelIndex);
        DisPrice = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetDIS_PRICE(nExcelIndex);
        ItemExp = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_EXP(nExcelIndex);
        
        StackCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetSTACK_COUNT(nExcelIndex);
        PriceSell = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetPRICE_SELL(nExcelIndex);

        unItemAttack = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ATTACK(nExcelIndex);
        baseItemAttack = unItemAttack;

        strItemAttackMinRatio = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ATTACK_MIN_RATIO(nExcelIndex);
        // The cell is split on the backtick and then on commas. Elements 0 and 1 of the result
        // become the range, so a cell with fewer than two numbers throws IndexOutOfRangeException.
        string attackRatios = UtilManager.instance.SplitString("`", strItemAttackMinRatio);        
        itemAtkMinRatios = UtilManager.instance.SplitFloatArr(",", attackRatios);
        // The float overload of UnityEngine.Random.Range returns a value between the two bounds,
        // both included.
        itemAttackMinRatio = UnityEngine.Random.Range(itemAtkMinRatios[0], itemAtkMinRatios[1]);

        strItemAttackMaxRatio = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ATTACK_MAX_RATIO(nExcelIndex);
        attackRatios = UtilManager.instance.SplitString("`", strItemAttackMaxRatio);        
        itemAtkMaxRatios = UtilManager.instance.SplitFloatArr(",", attackRatios);
        itemAttackMaxRatio = UnityEngine.Random.Range(itemAtkMaxRatios[0], itemAtkMaxRatios[1]);

        fItemDefense = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_DEFENSE(nExcelIndex);
        // Defense and HP ranges use the same split-then-draw steps, read from the max-ratio cells.
        string defRatio = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_DEF_MAX_RATIO(nExcelIndex);
        string defRatios = UtilManager.instance.SplitString("`", defRatio);
        itemDefRatios = UtilManager.instance.SplitFloatArr(",", defRatios);
        itemDefenseRatio = UnityEngine.Random.Range(itemDefRatios[0], itemDefRatios[1]);
        usItemMaxHP = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_MAX_HP(nExcelIndex);

        string hpratio = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_HP_MAX_RATIO(nExcelIndex);
        string hpRatios = UtilManager.instance.SplitString("`", hpratio);
        itemHPRatios = UtilManager.instance.SplitFloatArr(",", hpRatios);
        itemMaxHPRatio = UnityEngine.Random.Range(itemHPRatios[0], itemHPRatios[1]);

        // These keep the table values even if fItemDefense or usItemMaxHP are later changed
        // through their public setters.
        baseItemDefense = fItemDefense;        
        baseItemMaxHP = usItemMaxHP;

        m_unRandomOptionId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetRANDOM_OPTION_ID(nExcelIndex);
        m_nOptionCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetOPTION_COUNT(nExcelIndex);
        SocketCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetSOCKET_COUNT(nExcelIndex);

        itemValue = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_VALUE(nExcelIndex);

        uint nIconIndex = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEMICON(nExcelIndex);
        // Icon index 0 means no icon, and AtlasName and SpriteName stay null. Any other index is
        // mapped through CDataManager's sequence index to an icon-list row, so it must be present
        // there.
        if (nIconIndex != 0)
        {
            int nSequence = CDataManager.dyIconListSequenceIndex[nIconIndex];

            AtlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(nSequence);
            SpriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(nSequence);
        }
        
        dismantleID = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetDISMANTLE_ID (nExcelIndex);
        
        uint nItemModelIndex = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ARCHETYPE( nExcelIndex );
        // Archetype 0 leaves ModelFileName null; any other value must map to a model-list row.
        if (nItemModelIndex != 0)
        {
            ModelFileName = CExcelData_ITEM_MODEL_LIST.instance.ITEM_MODEL_LISTBASE_GetMODEL_DATA_ROUTE
                ( CDataManager.m_dyItemModelListSequenceIndex[nItemModelIndex] );
        }

        string baseOptions = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetBASE_OPTION_AFFECT(nExcelIndex); 
        // The comparison is exact, so only the literal `NONE skips parsing. Otherwise every
        // backtick is removed and the text is split on '|' into entries of the form id,value. For
        // example `3,1.5|8,20 gives two options: affect 3 with value 1.5 and affect 8 with value
        // 20.
        if( baseOptions != "`NONE" )
        {
            string[] options = baseOptions.Replace("`",string.Empty).Split('|');

            foreach(string option in options)
            {
                string[] abilitys = option.Split(',');

                // The first field is an affect id that m_dyAffectData maps to an affect-table row,
                // from which the text, format and code are loaded.
                AffectData optionData = new AffectData( CDataManager.m_dyAffectData[ int.Parse( abilitys[0] ) ] );

                // InvariantCulture makes '.' the decimal separator whatever the device locale, so
                // 1.5 parses the same everywhere.
                optionData.value = float.Parse(abilitys[1], System.Globalization.CultureInfo.InvariantCulture);
                
                m_baseOptions.Add( optionData );

            }
        }
    }

    public int enchantLevel { get; set; }
    #endregion

    public void OptionSetting()
    {
        // Clearing first keeps totals from an earlier call from carrying over. Options sharing a
        // code are added together: values 5 and 3 for one code give a single entry of 8.
        m_dyOptionValue.Clear();

        for (int i = 0, n = m_randomOptions.Count; i < n; i++)
        {
            eAffectCode affectCode = m_randomOptions[i].affectCode;

            if (m_dyOptionValue.ContainsKey(affectCode))
            {
                m_dyOptionValue[affectCode] += m_randomOptions[i].value;
            }
            else
            {
                m_dyOptionValue.Add(affectCode, m_randomOptions[i].value);
            }
        }
    }

    public void JewelOptionSetting()
    {
        // Uses the same totaling as OptionSetting, but across every non-null jewel's random
        // options: two jewels each granting 10 of one code give 20.
        m_dyJewelOptionValue.Clear();

        for(int i = 0, n = m_jewels.Length; i < n; i++)
        {
            if (m_jewels[i] != null)
            {
                for( int j = 0, k = m_jewels[i].m_randomOptions.Count; j < k; j++ )
                {
                    eAffectCode affectCode = m_jewels[i].m_randomOptions[j].affectCode;
                    
                    if( m_dyJewelOptionValue.ContainsKey(affectCode))
                    {
                        m_dyJewelOptionValue[affectCode] += m_jewels[i].m_randomOptions[j].value;
                    }
                    else
                    {
                        m_dyJewelOptionValue.Add(affectCode, m_jewels[i].m_randomOptions[j].value);
                    }
                }
            }
        }
    }
     
    /// <summary>    
    /// 상점 NPC 전용 - 인벤에 있는 아이템 정보(현재레벨/인벤의 현재 아이템정보) 그대로 가져오기.
    /// </summary>
    public ItemData CopyProp(uint itemCode)
    {
        // Builds a new item from the table-derived fields of the ItemManager template entry and
        // draws the four ratios again from the template's ranges instead of copying them. Server
        // fields, random options, jewels, ratio arrays and ratio strings keep their defaults. The
        // base option list is new but holds the template's AffectData objects, so changing one
        // entry's value changes it in both items.
        ItemData Item = new ItemData();
       
        Item.ItemCode = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemCode;
        Item.ItemNameId = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemNameId;
        Item.ItemHistoryId = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemHistoryId;
        Item.ItemKind = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemKind;
        Item.ItemTier = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemTier;
        Item.ClassKind = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ClassKind;
        Item.ModelType = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ModelType;
        Item.ItemSubKind = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemSubKind;
        Item.Grade = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].Grade;
        Item.ChangeGrade = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ChangeGrade;
        Item.setGroupId = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].setGroupId;
        Item.MaxLevel = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].MaxLevel;
        Item.DisPrice = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].DisPrice;
        Item.ItemExp = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ItemExp;

        Item.StackCount = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].StackCount;
        Item.PriceSell = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].PriceSell;
        Item.unItemAttack = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].unItemAttack;
        Item.baseItemAttack = unItemAttack;
        Item.itemAttackMinRatio = UnityEngine.Random.Range(ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemAtkMinRatios[0], ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemAtkMinRatios[1]);
        Item.itemAttackMaxRatio = UnityEngine.Random.Range(ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemAtkMaxRatios[0], ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemAtkMaxRatios[1]);
        Item.itemDefenseRatio = UnityEngine.Random.Range(ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemDefRatios[0], ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemDefRatios[1]);
        Item.itemMaxHPRatio = UnityEngine.Random.Range(ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemHPRatios[0], ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemHPRatios[1]);
        Item.fItemDefense = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].fItemDefense;
        Item.baseItemDefense = fItemDefense;
        Item.usItemMaxHP = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].usItemMaxHP;
        Item.baseItemMaxHP = usItemMaxHP;
        Item.m_unRandomOptionId = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].m_unRandomOptionId;
        Item.m_nOptionCount = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].m_nOptionCount;
        Item.SocketCount = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].SocketCount;
        Item.dismantleID = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].dismantleID;
        Item.itemValue = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].itemValue;
        Item.AtlasName = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].AtlasName;
        Item.SpriteName = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].SpriteName;
        Item.ModelFileName = ItemManager.instance.m_dicItemdataByItemCode[ItemCode].ModelFileName;

        for (int i = 0; i < ItemManager.instance.m_dicItemdataByItemCode[ItemCode].m_baseOptions.Count; i++)
        {
            Item.m_baseOptions.Add(ItemManager.instance.m_dicItemdataByItemCode[ItemCode].m_baseOptions[i]);
        }

        return Item;
    }

    public ItemData Clone()
    {
        // Reloads the row stored in m_nExcelIndex. The result has table values and newly drawn
        // ratios, but none of this item's level, experience, owner, jewels or options. An item
        // made with the parameterless constructor reloads row 0.
        ItemData itemData = new ItemData(m_nExcelIndex);
        
        return itemData;
    }


    /// <summary>
    /// Callback run by Lock after the flag changes; while it is null, Lock does nothing.
    /// </summary>
    public System.Action<ItemData> LockAction
    {
        get
        {
            return m_kLockAction;
        }
        set
        {
            m_kLockAction = value;
        }
    }

    public void Lock()
    {
        bool bIsLock = true;
        if(null == m_kLockAction)
        {
            return;
        }

        // XOR with true flips itemIsLock, so calls alternate between locked and unlocked. The
        // callback then receives this item with the new state.
        itemIsLock ^= bIsLock;

        m_kLockAction.Invoke(this);        
    }

    public int m_SocketChangeCount { get; set; }
}
