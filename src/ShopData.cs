//! 상점 데이터 (SHOP_DATA 한 줄, 또는 구매한 상품)
public class ShopData
{
    // 1~6 은 상점 탭(UI_Shop.eSTATE) 순서 + 1
    public enum eNSHOP_TYPE : byte { NONE = 0, STAT_ITEM = 1, MAGIC_ITEM = 2, PACKAGE = 3, CASH = 4, GACHA = 5, FIXED_PRICE = 6, POPUP_GOLD = 7, POPUP_COIN = 8, INVENTORY_POPUP_GOLD = 9, IMMORTALITY = 101 }
    /// <summary>
    /// Currency a product costs. Like the other table enums, it is filled by casting a byte read
    /// from the table, and C# does not check that cast, so a number the enum does not name is kept
    /// as an unnamed value.
    /// </summary>
    public enum eNCOST_TYPE : byte { MONEY = 0, CASH = 1, GOLD = 2, COIN = 3, FREE = 4, IMMORTAL = 5, TICKETBOSSDG = 6 }
    /// <summary>
    /// Values are not in numeric order: PET_RANDOMBOX is 13 though it is listed after ORICHALCON,
    /// and 14, 15 and 21 have no name.
    /// </summary>
    public enum eNITEM_TYPE : byte
    {
        NONE = 0, GOLD = 1, CASH = 2, COIN = 3, LOTTO = 4, ENCHANT_STONE = 5, STAT_ITEM = 6,
        HEAL_POTION = 7, POTION_ATTACK = 8, POTION_SPEED = 9, POTION_AUTOSKILL = 10, SKILL_POINT = 11, SUMMON = 12,
        FIXED_PRICE_SPEEDUP = 16, FIXED_PRICE_ATTACKUP = 17, FIXED_PRICE_EXPUP = 18, FIXED_PRICE_DEFENCEUP = 19,
        ORICHALCON = 20, PET_RANDOMBOX = 13, REBIRTH_STONE = 22,
    }
    public enum eSTAT_TYPE : byte { NONE = 0, ATTACK_VALUE = 1, DEFENSE_VALUE = 2, RATE_GAINGOLD = 3, RATE_GAINCOIN = 4, HP_VALUE = 5 }
    // 부족한 재화에 따라 열리는 상점 탭
    public enum eSHOP_TYPE { CASH = 0, GOLD = 1, STAMINA = 2 }

    /// <summary>
    /// Index, Level, StartTime and StatType have public setters, so code outside the class can
    /// change them after loading; every other table field is set only by the constructor.
    /// </summary>
    public uint Index { get; set; }
    public eNSHOP_TYPE ShopType { get; private set; }
    public byte AddItem { get; private set; }
    public byte ItemOrder { get; private set; }
    public byte Show { get; private set; }
    public uint Level { get; set; }
    public eNCOST_TYPE CostType { get; private set; }
    public uint CostValue { get; private set; }
    public eNITEM_TYPE ItemType { get; private set; }
    public uint ItemValue { get; private set; }
    public ushort GiveCount { get; private set; }
    public ushort EffectRatio { get; private set; }
    public string ItemName { get; private set; }
    public string ItemDesc { get; private set; }
    public string ItemIcon { get; private set; }
    public byte ItemLimit { get; private set; }
    public string Benefit { get; private set; }
    public byte ItemFixedRangeType { get; private set; }
    public string ProductID_Google { get; private set; }
    public long StartTime { get; set; }
    public eSTAT_TYPE StatType { get; set; }

    /// <summary>
    /// Leaves every property at its default: strings null, numbers zero, ShopType NONE, CostType
    /// MONEY and StatType NONE.
    /// </summary>
    public ShopData() { }
    /// <summary>
    /// nExcelIndex is the row position in the SHOP_DATA singleton, not the Index column. StatType
    /// is derived last from Index and ItemType: a STAT_ITEM row with Index 60203 gives 60203 % 100
    /// = 3, RATE_GAINGOLD, while a remainder above 5 becomes an unnamed value.
    /// </summary>
    public ShopData(int nExcelIndex)
    {
        CExcelData_SHOP_DATA t = CExcelData_SHOP_DATA.instance;
        Index = t.SHOP_DATABASE_GetINDEX(nExcelIndex);
        ShopType = (eNSHOP_TYPE)t.SHOP_DATABASE_GetSHOP_TYPE(nExcelIndex);
        AddItem = t.SHOP_DATABASE_GetADD_ITEM(nExcelIndex);
        ItemOrder = t.SHOP_DATABASE_GetITEM_ORDER(nExcelIndex);
        Show = t.SHOP_DATABASE_GetITEM_SHOW(nExcelIndex);
        Level = t.SHOP_DATABASE_GetLEVEL_LIMIT(nExcelIndex);
        CostType = (eNCOST_TYPE)t.SHOP_DATABASE_GetCOST_TYPE(nExcelIndex);
        CostValue = t.SHOP_DATABASE_GetCOST_VALUE(nExcelIndex);
        ItemType = (eNITEM_TYPE)t.SHOP_DATABASE_GetITEM_TYPE(nExcelIndex);
        ItemValue = t.SHOP_DATABASE_GetITEM_VALUE(nExcelIndex);
        GiveCount = t.SHOP_DATABASE_GetGIVE_COUNT(nExcelIndex);
        EffectRatio = t.SHOP_DATABASE_GetEFFECT_RATIO(nExcelIndex);
        ItemName = t.SHOP_DATABASE_GetITEM_NAME(nExcelIndex);
        ItemDesc = t.SHOP_DATABASE_GetITEM_DESC(nExcelIndex);
        ItemIcon = t.SHOP_DATABASE_GetITEM_ICON(nExcelIndex);
        ItemLimit = t.SHOP_DATABASE_GetITEM_LIMIT(nExcelIndex);
        Benefit = t.SHOP_DATABASE_GetBENEFIT(nExcelIndex);
        ItemFixedRangeType = t.SHOP_DATABASE_GetITEM_FIXRAGE_TYPE(nExcelIndex);
        ProductID_Google = t.SHOP_DATABASE_GetGOOGLE_PRODUCTID(nExcelIndex);
        // 스탯 상품은 인덱스 끝 두 자리가 스탯 종류 (1 공격, 2 방어, 3 골드, 4 코인, 5 HP)
        StatType = ItemType == eNITEM_TYPE.STAT_ITEM ? (eSTAT_TYPE)(Index % 100) : eSTAT_TYPE.NONE;
    }
}
