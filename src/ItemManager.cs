/*
 * Loads item-related tables once and answers lookups over them for the rest of the game. The
 * instance getter creates the manager lazily, as a component when MainManager exists or as a plain
 * object otherwise, and then runs Initialize. Initialize indexes item definitions by code and
 * builds dictionaries of price, upgrade, dismantle and enchant records from their loaded tables.
 * Lookups then compose numeric keys from an item's tier, grade, class, sub kind and level to reach
 * those dictionaries. The other helpers map grades, option codes and fixed item codes to colors,
 * text and sprite names, and reset item stats before level scaling.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : ObteVex.IxbeTra
{
	public const uint JEWEL_MAX_COUNT = 4;

    private static ItemManager m_Instance = null;
    public static ItemManager instance
    {
        get
        {
            // The object cast compares the raw reference, so an instance that was never created is
            // caught first. When MainManager exists, the second test uses Unity's overloaded
            // equality, which also reports a destroyed component as null and so triggers
            // re-creation.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(ItemManager).Name).AddComponent<ItemManager>();
                }
                else
                {
                    m_Instance = new ItemManager();
                }
                // Initialize runs for each new instance, so every table load and dictionary build
                // repeats after re-creation.
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Filled by Initialize from CDataManager.ItemDatas; GenerateItem and the promotion-stone name
    /// lookup read it by item code.
    /// </summary>
    public Dictionary<uint, ItemData> m_dicItemdataByItemCode;

    /// <summary>
    /// ItemLv에 필요한 Exp data Dic
    /// Key : Tgl
    /// </summary>
    public Dictionary<int, ItemLvPriceData> ItemLvPriceByTgl
    {
        get;
        // Only Initialize assigns this, replacing it with the map built by InitItemLvPriceByTgl.
        private set;
    }

    /// <summary>
    /// 아이템 강화관련 데이터들
    /// Key : Ctsg
    /// </summary>
    Dictionary<uint, ItemLvUpgradeData> m_dicItemLvUpgradeDataByCtsg = new Dictionary<uint, ItemLvUpgradeData>();

	/// <summary>
	/// Both jewel maps start empty and are filled only by SetJewelInfo, keyed by the same values 11
	/// through 23.
	/// </summary>
	public Dictionary<int, string> m_JewelSpriteNameDic = new Dictionary<int,string>();
	public Dictionary<int, int> m_JewelAffectDic = new Dictionary<int,int>();
    //================================// 아이템 분해
    public List<ItemDismantleData> ItemDismantleDataList = new List<ItemDismantleData>(); // 임시 리스트

    //Dic key : grade id
    public Dictionary<uint, List<ItemDismantleData>> ItemDismantleDataDic = new Dictionary<uint, List<ItemDismantleData>>();
    //================================//

    //================================// 아이템 연마
    public static List<ItemEnchantData> ItemEnchantDataList = new List<ItemEnchantData>(); // 임시 리스트

    //Dic key : grade id
    public static Dictionary<uint, List<ItemEnchantData>> ItemEnchantDataDic = new Dictionary<uint, List<ItemEnchantData>>();
    //================================//

    public ItemData GenerateItem(uint nItemCode)
    {
        // The indexer throws KeyNotFoundException for a code that was not in
        // CDataManager.ItemDatas, so this must follow Initialize and receive a known code.
        return m_dicItemdataByItemCode[nItemCode].CopyProp(nItemCode);
    }

    public override void Initialize()
    {
        m_dicItemdataByItemCode = new Dictionary<uint, ItemData>();
        // Dictionary.Add throws on a repeated ItemCode, so each code must appear only once in the
        // item list.
        for (int i = 0; i < CDataManager.ItemDatas.Count; ++i)
        {
            m_dicItemdataByItemCode.Add(CDataManager.ItemDatas[i].ItemCode, CDataManager.ItemDatas[i]);
        }
        // Each table is created and loaded into memory here because the Init methods called below
        // read its record count and build records by index from it.
        CExcelData_ITEM_LV_PRICE_DATA.instance.Create();    // 데이터 만들고
        CExcelData_ITEM_LV_PRICE_DATA.instance.MEMORYTEXT_Create(); // 메모리에 데이터 올리고


        CExcelData_ITEM_LV_UPGRADE_DATA.instance.Create();    // 데이터 만들고
        CExcelData_ITEM_LV_UPGRADE_DATA.instance.MEMORYTEXT_Create(); // 메모리에 데이터 올리고

        //=========================// 아이템 분해
        CExcelData_ITEM_DISMANTLE_DATA.instance.Create();    // 데이터 만들고
        CExcelData_ITEM_DISMANTLE_DATA.instance.MEMORYTEXT_Create(); // 메모리에 데이터 올리고
        //=========================//

        //=========================// 아이템 연마
        CExcelData_ITEM_ENCHANT_DATA.instance.Create();    // 데이터 만들고
        CExcelData_ITEM_ENCHANT_DATA.instance.MEMORYTEXT_Create(); // 메모리에 데이터 올리고
        //=========================//

        ItemLvPriceByTgl = InitItemLvPriceByTgl();

        // Replaces the empty dictionary from the field initializer; GetUpgradedValue reads it.
        m_dicItemLvUpgradeDataByCtsg = InitItemLvUpgradeDataByCtsg();


        //=========================// 아이템 분해
        ItemDismantleDataDic = InitIItemDismantleData();
        //=========================//

        //=========================// 아이템 연마
        ItemEnchantDataDic = InitItemEnchantData();
        //=========================//
    }

    public uint GetExp(ItemData itemData)
    {
        // Uses the item's current level, so the experience comes from the price row for its tier,
        // grade and that level; a missing row throws.
        int nTgl = GetTgl(itemData, itemData.m_lLevel);
        return ItemLvPriceByTgl[nTgl].Exp;
    }

    public int GetTgl(ItemData itemData, int nLevel)
    {
        // Packs tier, grade and level into one decimal key: tier 3, grade 2, level 15 gives 3000 +
        // 200 + 15 = 3215. Keys stay distinct only while level is below 100 and grade below 10.
        return itemData.ItemTier * 1000 + (int)itemData.Grade * 100 + nLevel;
    }

    // Class, Tier, SubKind, 등급
    public uint GetCtsg(ItemData itemData)
    {
        // Packs class, tier, sub kind and grade into decimal digit groups: class 2, tier 3, sub
        // kind 4, grade 5 gives 200000 + 3000 + 40 + 5 = 203045, matching the Ctsg keys of the
        // upgrade rows.
        return (uint)itemData.ClassKind * 100000 + (uint)(itemData.ItemTier * 1000) + (uint)itemData.ItemSubKind * 10 + (uint)itemData.Grade;
    }

    public string GetNecessaryPromotionStoneName(ItemData itemData)
    {
        // Weapons, armor pieces and accessories each map to one stone item code;
        // GetPromotionStoneInInven uses the same grouping.
        switch (itemData.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                return GenerateItem(90100).ItemNameId;
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                return GenerateItem(90101).ItemNameId;
            case ItemData.eITEM_SUB_KIND.NECKLACE:
            case ItemData.eITEM_SUB_KIND.RING:
            case ItemData.eITEM_SUB_KIND.EARRING:
                return GenerateItem(90102).ItemNameId;
        }

        // Sub kinds outside the three groups get a placeholder name instead of a lookup.
        return "?";
    }

    public int GetNeedPromotionStoneNumber(ItemData itemData)
    {
        // Reads the row at the item's MaxLevel rather than its current level, so for a given item
        // the count depends only on tier and grade.
        return ItemLvPriceByTgl[GetTgl(itemData, itemData.MaxLevel)].MaterialCount;
    }

    public ItemData GetPromotionStoneInInven(ItemData itemData)
    {
        switch (itemData.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                return InventoryManager.instance.GetInventoryItemByUnCode(90100);
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                return InventoryManager.instance.GetInventoryItemByUnCode(90101);
            case ItemData.eITEM_SUB_KIND.NECKLACE:
            case ItemData.eITEM_SUB_KIND.RING:
            case ItemData.eITEM_SUB_KIND.EARRING:
                return InventoryManager.instance.GetInventoryItemByUnCode(90102);
        }

        // Any other sub kind has no stone, so callers must handle null.
        return null;
    }

    //==============================//
    //강화
    //==============================//
    public float GetUpgradedValue(ItemData itemData, long nLevel)
    {
        uint nCtsg = GetCtsg(itemData);
        // Level zero returns before the lookup, so an item whose Ctsg has no upgrade row still
        // yields 0 there.
        if (nLevel == 0)
            return 0.0f;

        // Scales linearly: the row's MaxValue is split over MaxLevel steps and multiplied by the
        // level. For example, MaxValue 100, MaxLevel 10 and level 3 give 30. A missing Ctsg row
        // throws.
        return (m_dicItemLvUpgradeDataByCtsg[nCtsg].MaxValue / itemData.MaxLevel) * (int)nLevel;
    }

    public Color GetColorOfGrade(ItemData.eGRADE grade)
    {
        // A default Color is transparent black, and grades missing from the switch get that value.
        Color color = new Color();
        switch (grade)
        {
            case ItemData.eGRADE.NONE:      color = Color.white; break;
            // Channels are 0-255 values divided by 255 to fit Color's 0-1 range; this constructor
            // sets alpha to 1.
            case ItemData.eGRADE.IMMORTAL:  color = new Color(247.0f / 255.0f, 1, 116.0f / 255.0f); break;
            case ItemData.eGRADE.MYTH:      color = new Color(213.0f / 255.0f, 125.0f / 255.0f, 22.0f / 255.0f); break;
            case ItemData.eGRADE.LEGEND:    color = new Color(213.0f / 255.0f, 45.0f / 255.0f, 23.0f / 255.0f); break;
            case ItemData.eGRADE.ANCIENT:   color = new Color(177.0f / 255.0f, 1.0f / 255.0f, 235.0f / 255.0f); break;
            case ItemData.eGRADE.HERO:      color = new Color(233.0f / 255.0f, 200.0f / 255.0f, 0); break;
            case ItemData.eGRADE.RARE:      color = new Color(0, 90.0f / 255.0f, 1); break;
            case ItemData.eGRADE.PREMIUM:   color = new Color(50.0f / 255.0f, 210.0f / 255.0f, 2.0f / 255.0f); break;
            case ItemData.eGRADE.NORMAL:    color = new Color(210.0f / 255.0f, 202.0f / 255.0f, 185.0f / 255.0f); break;
        }
        return color;
    }

    public string GetGradeText(ItemData.eGRADE grade)
    {
        // Text comes from the localized table under keys such as grade_3 for a grade whose integer
        // value is 3; a missing key returns a fixed fallback string.
        string sKey = "grade_" + (int)grade;
        if (CDataManager.m_LocalText.ContainsKey(sKey))
            return CDataManager.m_LocalText[sKey];
        return "없음";
    }

    public Color GetGradeColorSprite(ItemData.eGRADE grade)
    {
        Color color;
        float r = 0;
        float g = 0;
        float b = 0;
        // Channels start at zero, so NONE and any other unlisted grade give opaque black here,
        // unlike GetColorOfGrade.
        switch (grade)
        {
            case ItemData.eGRADE.IMMORTAL:  r = 247.0f / 255.0f;    g = 1;                  b = 116.0f / 255.0f; break;
            case ItemData.eGRADE.MYTH:      r = 213.0f / 255.0f;    g = 125.0f / 255.0f;    b = 22.0f / 255.0f; break;
            case ItemData.eGRADE.LEGEND:    r = 213.0f / 255.0f;    g = 45.0f / 255.0f;     b = 23.0f / 255.0f; break;
            case ItemData.eGRADE.ANCIENT:   r = 177.0f / 255.0f;    g = 1.0f / 255.0f;      b = 235.0f / 255.0f; break;
            case ItemData.eGRADE.HERO:      r = 233.0f / 255.0f;    g = 200.0f / 255.0f;    b = 0; break;
            case ItemData.eGRADE.RARE:      r = 0;                  g = 90.0f / 255.0f;     b = 1; break;
            case ItemData.eGRADE.PREMIUM:   r = 50.0f / 255.0f;     g = 210.0f / 255.0f;    b = 2.0f / 255.0f; break;
            // NORMAL is pure white here, while GetColorOfGrade gives it a beige tone.
            case ItemData.eGRADE.NORMAL:    r = 1;                  g = 1;                  b = 1; break;
        }
        color = new Color(r, g, b, 1);
        return color;
    }

    public string GetGradeColor16(ItemData.eGRADE grade)
    {
        // Returns bracketed RRGGBBAA hex tags. Each listed grade's hex equals GetColorOfGrade's
        // channels times 255 with full alpha, except NORMAL, which is white as in
        // GetGradeColorSprite. Unlisted grades keep the white default.
        string sGrade = "[FFFFFFFF]";
        switch (grade)
        {
            case ItemData.eGRADE.IMMORTAL:  sGrade = "[F7FF74FF]"; break;
            case ItemData.eGRADE.MYTH:      sGrade = "[D57D16FF]"; break;
            case ItemData.eGRADE.LEGEND:    sGrade = "[D52D17FF]"; break;
            case ItemData.eGRADE.ANCIENT:   sGrade = "[B101EBFF]"; break;
            case ItemData.eGRADE.HERO:      sGrade = "[E9C800FF]"; break;
            case ItemData.eGRADE.RARE:      sGrade = "[005AFFFF]"; break;
            case ItemData.eGRADE.PREMIUM:   sGrade = "[32D202FF]"; break;
            case ItemData.eGRADE.NORMAL:    sGrade = "[FFFFFFFF]"; break;
        }
        return sGrade;
    }

    public string strGetOptionSprite(eAffectCode eAffect)
    {
        switch (eAffect)
        {
            // All three accuracy codes share one icon; any code not listed returns a placeholder.
            case eAffectCode.eITEM_ACCURACY:
            case eAffectCode.eACCURACY_RATIO:
            case eAffectCode.eACCURACY_ADD:
                return "ico_option_accuracy";
            case eAffectCode.eHP_DRAIN_RATIO:
                return "ico_option_blood";
            case eAffectCode.eITEM_CRITICAL_RATE:
                return "ico_option_cri";
            case eAffectCode.eITEM_CRITICAL_POWER:
                return "ico_option_damage";
            case eAffectCode.eITEM_DEBUFF_RESIST:
                return "ico_option_resist";
            case eAffectCode.eITEM_DODGE:
                return "ico_option_evade";
            case eAffectCode.eATTACK_SPEED_UP_RATIO:
                return "ico_option_speed";
        }

        return "?";
    }

    //===========================================// 오리하르콘
    public string GetSpriteName(long itemIdx)
    {
        // Only codes 10001 to 10004 have sprites; any other code returns an empty string.
        switch (itemIdx)
        {
            case 10001: return "Mat_Orichalcon_0";
            case 10002: return "Mat_Orichalcon_1";
            case 10003: return "Mat_Orichalcon_2";
            case 10004: return "Mat_Orichalcon_3";
        }
        return string.Empty;
    }

    public string GetName(long itemIdx)
    {
        switch (itemIdx)
        {
            // Each name holds a {0} placeholder for the count, to be filled with string.Format.
            case 10001: return "하급 오리하르콘 x{0}개";
            case 10002: return "중급 오리하르콘 x{0}개";
            case 10003: return "상급 오리하르콘 x{0}개";
            case 10004: return "최상급 오리하르콘 x{0}개";
        }
        return string.Empty;
    }
    //===========================================//
    #region // 연마
    public void SetItemStat(ItemData item)
    {
        // Resets the base stats from the fixed stat fields before level scaling; sub kinds other
        // than weapons and armor skip straight to the level call.
        switch(item.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                // Base attack is the mean of min and max, truncated by the uint cast: 10 and 15
                // give 12.5, stored as 12. The current attack starts equal to it.
                item.baseItemAttack = (uint)((float)(item.fITEM_FIX_ATTACK_MIN + item.fITEM_FIX_ATTACK_MAX) / 2);
                item.unItemAttack = item.baseItemAttack;
                break;
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                // Armor gets both defense and max HP reset from their fixed values; defense is
                // truncated to a whole number.
                item.baseItemDefense = (uint)(item.fITEM_FIX_DEFENSE);
                item.fItemDefense = item.baseItemDefense;
                item.baseItemMaxHP = (item.fITEM_FIX_MAX_HP);
                item.usItemMaxHP = item.baseItemMaxHP;
                break;
        }
        // Runs only after the base values above are set, passing enchantLevel as the level.
        InGameItemManager.instance.SetItemStatByLevel(item, item.enchantLevel);
    }
    #endregion

    public int GetItemSocketChangeCashCost(ItemData item)
    {
        int nGrade = (int)item.Grade;
        // The grade's integer value keys the socket-change table; a grade without an entry throws.
        return CDataManager.m_JewelSocketChangeDataDic[nGrade].price_Cash;
    }

    public void SetJewelInfo()
    {
        // Dictionary.Add throws on an existing key, so this method can run only once per instance.
        // The affect map and the sprite map use the same keys, 11 to 23.
        m_JewelAffectDic.Add(11, 2);
        m_JewelAffectDic.Add(12, 4);
        m_JewelAffectDic.Add(13, 18);

        m_JewelAffectDic.Add(14, 7);
        m_JewelAffectDic.Add(15, 9);
        m_JewelAffectDic.Add(16, 41);

        m_JewelAffectDic.Add(17, 48);
        m_JewelAffectDic.Add(18, 49);

        m_JewelAffectDic.Add(19, 12);
        m_JewelAffectDic.Add(20, 15);

        m_JewelAffectDic.Add(21, 1);
        m_JewelAffectDic.Add(22, 3);
	
		m_JewelAffectDic.Add(23, 17);

        m_JewelSpriteNameDic.Add(11, "jewel_powerstone_7");
        m_JewelSpriteNameDic.Add(12, "jewel_endurerstone_7");
        m_JewelSpriteNameDic.Add(13, "jewel_lifestone_7");

        m_JewelSpriteNameDic.Add(14, "jewel_crackstone_7");
        m_JewelSpriteNameDic.Add(15, "jewel_deathstone_7");
        m_JewelSpriteNameDic.Add(16, "jewel_soulstone_7");

        m_JewelSpriteNameDic.Add(17, "jewel_bravestone_7");
        m_JewelSpriteNameDic.Add(18, "jewel_beliefstone_7");

        m_JewelSpriteNameDic.Add(19, "jewel_wisdomstone_7");
        m_JewelSpriteNameDic.Add(20, "jewel_willstone_7");

        m_JewelSpriteNameDic.Add(21, "jewel_aquamarine_7");
        m_JewelSpriteNameDic.Add(22, "jewel_turquoise_7");
        m_JewelSpriteNameDic.Add(23, "jewel_coral_7");
    }

    public string GetSpriteNameByItemCode(long code)
    { 
        // Builds the suffix by subtracting 10001, so codes 10001 to 10004 yield the same names as
        // GetSpriteName; for example, 10003 gives Mat_Orichalcon_2.
        return "Mat_Orichalcon_" + (code - 10001);
    }

    #region Init
    /// <summary>
    /// Builds one price row per table record index and keys it by its Tgl; a duplicate Tgl in the
    /// table throws from Add.
    /// </summary>
    Dictionary<int, ItemLvPriceData> InitItemLvPriceByTgl()
    {
        Dictionary<int, ItemLvPriceData> dicItemLvPriceDataByTgl = new Dictionary<int,ItemLvPriceData>();
        for (int i = 0; i < CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_nRecordCount; i++)
        {
            ItemLvPriceData itemLvPriceData = new ItemLvPriceData(i);
            dicItemLvPriceDataByTgl.Add((int)itemLvPriceData.Tgl, itemLvPriceData);
        }
        return dicItemLvPriceDataByTgl;
    }

    /// <summary>
    /// Builds one upgrade row per record, keyed by Ctsg as GetCtsg composes it; duplicate Ctsg
    /// values throw.
    /// </summary>
    Dictionary<uint, ItemLvUpgradeData> InitItemLvUpgradeDataByCtsg()
    {
        // Class, Tier, SubKind, 등급

        Dictionary<uint, ItemLvUpgradeData> dicItemLvUpgradeDataByCtsg = new Dictionary<uint, ItemLvUpgradeData>();
        for (int i = 0; i < CExcelData_ITEM_LV_UPGRADE_DATA.instance.ITEM_LV_UPGRADE_DATABASE_nRecordCount; i++)
        {
            ItemLvUpgradeData itemLvUpgradeData = new ItemLvUpgradeData(i);

            dicItemLvUpgradeDataByCtsg.Add(itemLvUpgradeData.Ctsg, itemLvUpgradeData);
        }
        return dicItemLvUpgradeDataByCtsg;
    }
    #endregion

    #region // 분해
    /// <summary>
    /// Groups dismantle records by their grade index, keeping table order inside each list.
    /// </summary>
    Dictionary<uint, List<ItemDismantleData>> InitIItemDismantleData()
    {
        Dictionary<uint, List<ItemDismantleData>> dicItemDismantleData = new Dictionary<uint, List<ItemDismantleData>>();

        uint grade_ind = 0;
        for (int i = 0; i < CExcelData_ITEM_DISMANTLE_DATA.instance.ITEM_DISMANTL_DATABASE_nRecordCount; i++)
        {
            grade_ind = CExcelData_ITEM_DISMANTLE_DATA.instance.ITEM_DISMANTL_DATABASE_GetINDEX(i);

            if (!dicItemDismantleData.ContainsKey(grade_ind))
            {
                // This also reassigns the public ItemDismantleDataList field, so after the loop it
                // points to the list for the last grade index first seen.
                ItemDismantleDataList = new List<ItemDismantleData>();
                dicItemDismantleData.Add(grade_ind, ItemDismantleDataList);
            }

            ItemDismantleData itemDismantleData = new ItemDismantleData(i);

            dicItemDismantleData[grade_ind].Add(itemDismantleData);
        }
        return dicItemDismantleData;
    }
    #endregion

    #region // 연마
    /// <summary>
    /// Groups enchant records by enchant grade index, in table order. ItemEnchantDataList and
    /// ItemEnchantDataDic are static, so Initialize's assignment replaces what every instance sees.
    /// </summary>
    Dictionary<uint, List<ItemEnchantData>> InitItemEnchantData()
    {
        Dictionary<uint, List<ItemEnchantData>> dicItemEnchantData = new Dictionary<uint, List<ItemEnchantData>>();
        uint grade_ind = 0;
        for (int i = 0; i < CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_nRecordCount; i++)
        {
            grade_ind = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetENCHANT_GRADE_INDEX(i);
            if (!dicItemEnchantData.ContainsKey(grade_ind))
            {
                // As in the dismantle builder, each new group reassigns the static list field,
                // which ends up pointing to the last group created.
                ItemEnchantDataList = new List<ItemEnchantData>();
                dicItemEnchantData.Add(grade_ind, ItemEnchantDataList);
            }
            ItemEnchantData itemEnchantData = new ItemEnchantData(i);
            dicItemEnchantData[grade_ind].Add(itemEnchantData);
        }
        return dicItemEnchantData;
    }
    #endregion
}
