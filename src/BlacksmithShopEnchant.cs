/// <summary>
/// Tracks one enchant attempt: the cost, rate and owned count for each stone class, plus a working
/// gold balance and accumulated rate. MakeEnchantItemData loads the item and fills costs and rates
/// from ItemManager tables. UpdateUserInfo fills stone counts from the inventory and gold from the
/// player. UseOrichalcon then spends only from these working values, never the real inventory or
/// player gold. GetUsedOrichalcon compares the inventory with the remaining counts to report what
/// was spent, and Reset clears everything between items.
/// </summary>
public class BlacksmithShopEnchant : System.IDisposable
{
    /// <summary>
    /// 정제석 클래스별 오리하르콘 정제 데이터
    /// </summary>
    private System.Collections.Generic.Dictionary<EOrichalconClass, OrichalconEnchantData> m_dicOrichalconEnchantData;

    /// <summary>
    /// 정제할 아이템
    /// </summary>
    private ItemDataExtension m_kCurrentItem;

    /// <summary>
    /// 정제 임시 데이터
    /// </summary>
    private EnchantTemporaryData m_kTempData;

    /// <summary>
    /// 유저 정보
    /// </summary>
    private PlayerInfo m_kPlayerInfo;

    /// <summary>
    /// 소지한 전체 정제석 갯수
    /// </summary>
    private long m_lOrichalconTotalCount;

    /// <summary>
    /// One entry is created for every EOrichalconClass value, so lookups by any class key elsewhere
    /// in this class always find an entry.
    /// </summary>
    public BlacksmithShopEnchant()
    {
        m_kCurrentItem = new ItemDataExtension();
        m_kTempData = new EnchantTemporaryData();

        m_dicOrichalconEnchantData = new System.Collections.Generic.Dictionary<EOrichalconClass, OrichalconEnchantData>();
        foreach (EOrichalconClass eClass in System.Enum.GetValues(typeof(EOrichalconClass)))
        {
            m_dicOrichalconEnchantData.Add(eClass, new OrichalconEnchantData());
        }

        // The player info is captured once here; UpdateUserInfo reads gold from this same
        // reference later.
        m_kPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
    }

    public ItemDataExtension CurrentItem
    {
        get { return m_kCurrentItem; }
    }

    public long OrichalconTotalCount
    {
        get { return m_lOrichalconTotalCount; }
    }

    public double CurrentGold
    {
        get { return m_kTempData.Gold; }
        private set { m_kTempData.Gold = value; }
    }

    public float EchantRateValue
    {
        get { return m_kTempData.EchantRateValue; }
        private set { m_kTempData.EchantRateValue = value; }
    }

    /// <summary>
    /// 데이터를 초기화한다. 클래스 및 값을 제거해준다.
    /// </summary>
    public void Reset()
    {
        m_kTempData.Clear();

        m_kTempData.Gold = 0;
        m_kTempData.EchantRateValue = 0;

        m_kCurrentItem.Clear();

        OrichalconEnchantData kData = null;
        foreach (System.Collections.Generic.KeyValuePair<EOrichalconClass, OrichalconEnchantData> kKeyValue in m_dicOrichalconEnchantData)
        {
            kData = kKeyValue.Value;
            kData.Clear();
        }
    }

    public ItemDataExtension MakeEnchantItemData(ItemData kItemData, float fReduceCost)
    {
        m_kCurrentItem.InsertItemData(kItemData);

        InsertOrichalconEnchantCost(fReduceCost);
        InsertOrichalconEnchantRate(kItemData);

        return m_kCurrentItem;
    }

    public void InsertOrichalconEnchantRate(ItemData kItemData)
    {
        // Rates come from the row for the item's grade and its current enchant level, so they
        // change as the item levels up.
        ItemEnchantData kEnchantData = ItemManager.ItemEnchantDataDic[(uint)kItemData.Grade][kItemData.enchantLevel];

        OrichalconEnchantData kNormalData = null;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_BOTTOM];
        kNormalData.Rate = kEnchantData.m_EnchantRate_Low;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_MIDDLE];
        kNormalData.Rate = kEnchantData.m_EnchantRate_Middle;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_HIGH];
        kNormalData.Rate = kEnchantData.m_EnchantRate_High;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_HIGHEST];
        kNormalData.Rate = kEnchantData.m_EnchantRate_Highest;
    }

    public System.Collections.Generic.Dictionary<EOrichalconClass, OrichalconEnchantData> InsertOrichalconEnchantCost(float fReduceCost)
    {
        // Costs always come from one fixed row; its four rate columns serve as base costs,
        // multiplied by fReduceCost. Example: a base of 1000 with fReduceCost 0.9 gives a Cost of
        // 900.
        ItemEnchantData kEnchantData = ItemManager.ItemEnchantDataDic[8][0];

        OrichalconEnchantData kNormalData = null;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_BOTTOM];
        kNormalData.Cost = kEnchantData.m_EnchantRate_Low * fReduceCost;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_MIDDLE];
        kNormalData.Cost = kEnchantData.m_EnchantRate_Middle * fReduceCost;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_HIGH];
        kNormalData.Cost = kEnchantData.m_EnchantRate_High * fReduceCost;

        kNormalData = m_dicOrichalconEnchantData[EOrichalconClass.ORICHALCON_HIGHEST];
        kNormalData.Cost = kEnchantData.m_EnchantRate_Highest * fReduceCost;

        return m_dicOrichalconEnchantData;
    }

    /// <summary>
    /// 유저인포 정보를 업데이트 한다.
    /// </summary>
    public void UpdateUserInfo()
    {
        // Every non-equipped etc item goes through here, not only stones. A code that does not map
        // to an EOrichalconClass key is skipped.
        System.Collections.Generic.Dictionary<uint, long> inventoryOrichalconCountDic = GetInventoryOrichalconCount();

        long lCount = 0;
        // The total restarts at zero so repeated calls do not add up. A class with no stones in
        // the inventory keeps the Count it already had, which is zero after Reset.
        m_lOrichalconTotalCount = 0;

        foreach (System.Collections.Generic.KeyValuePair<uint, long> kOrichalconCount in inventoryOrichalconCountDic)
        {
            lCount = kOrichalconCount.Value;

            // The item code is cast straight to EOrichalconClass, so a stone's enum value must
            // equal its item code.
            if (m_dicOrichalconEnchantData.ContainsKey((EOrichalconClass)kOrichalconCount.Key) == false)
            {
                continue;
            }

            m_dicOrichalconEnchantData[(EOrichalconClass)kOrichalconCount.Key].Count = lCount;
            m_lOrichalconTotalCount += lCount;
        }
        
        // Gold is copied into the working data; UseOrichalcon subtracts from this copy only.
        m_kTempData.Gold = m_kPlayerInfo.gold;
    }

    /// <summary>
    /// The same item code can sit in several stacks, so counts are summed per code. Example: stacks
    /// of 5 and 3 with one code give 8.
    /// </summary>
    private System.Collections.Generic.Dictionary<uint, long> GetInventoryOrichalconCount()
    {
        System.Collections.Generic.List<ItemData> kEtcItemList = InventoryManager.instance.EtcsWithOutEquiped;
        System.Collections.Generic.Dictionary<uint, long> kItemStackCount = new System.Collections.Generic.Dictionary<uint, long>();

        bool bContains = false;
        uint nItemCode = 0;

        foreach (ItemData kItemData in kEtcItemList)
        {
            nItemCode = kItemData.ItemCode;

            bContains = kItemStackCount.ContainsKey(nItemCode);
            if (bContains == true)
            {
                kItemStackCount[nItemCode] = kItemStackCount[nItemCode] + kItemData.m_nCurrentStackCount;
            }
            else
            {
                kItemStackCount.Add(nItemCode, kItemData.m_nCurrentStackCount);
            }
        }

        return kItemStackCount;
    }

    public System.Collections.Generic.Dictionary<uint, long> GetUsedOrichalcon()
    {
        System.Collections.Generic.Dictionary<uint, long> dicStackCount = GetInventoryOrichalconCount();
        // The keys are copied to a list first because removing from a dictionary while enumerating
        // its own Keys throws.
        System.Collections.Generic.List<uint> listOrichalconCode = System.Linq.Enumerable.ToList(dicStackCount.Keys);

        foreach (uint nCode in listOrichalconCode)
        {
            // Etc items that are not stones are not used, so they are left out of the result.
            if (m_dicOrichalconEnchantData.ContainsKey((EOrichalconClass)nCode) == false)
            {
                dicStackCount.Remove(nCode);
                continue;
            }

            // Inventory count minus the count left gives stones used this attempt. Example: 10 in
            // the inventory and a Count of 7 after three uses gives 3.
            dicStackCount[nCode] = dicStackCount[nCode] - (long)m_dicOrichalconEnchantData[(EOrichalconClass)nCode].Count;
        }

        return dicStackCount;
    }

    public bool IsEqualItemData(ItemData kItemData)
    {
        return m_kCurrentItem.Equal(kItemData);
    }

    public bool IsEnableEnchant()
    {
        // True while the item is below its maximum level.
        return m_kCurrentItem.EnchantLv < m_kCurrentItem.EnchantMaxLv;
    }

    public EUseOrichalconResult UseOrichalcon(EOrichalconClass eClass)
    {
        OrichalconEnchantData kOrichalconData = m_dicOrichalconEnchantData[eClass];

        EUseOrichalconResult eResult = EUseOrichalconResult.NONE;
        // Checks run in order: stones owned, then gold, then the rate cap; the first that fails is
        // returned.
        if (kOrichalconData.Count <= 0)
        {
            return EUseOrichalconResult.NOT_ENOUGH_ORICHALCON;
        }

        eResult = m_kTempData.IsEnough(kOrichalconData);
        if(eResult != EUseOrichalconResult.ENCHANT_POSSIBLE)
        {
            return eResult;
        }

        // Gold is taken, the rate added (capped at 100 by the working data), and only then the
        // stone count lowered.
        m_kTempData.ReduceGold(kOrichalconData.Cost);
        m_kTempData.AddEnchatRateValue(kOrichalconData.Rate);
        kOrichalconData.Use();

        return EUseOrichalconResult.SUCCESS;
    }

    public OrichalconEnchantData GetOrichalconEchantData(EOrichalconClass eClass)
    {
        return m_dicOrichalconEnchantData[eClass];
    }

    #region Destroy
    private void Destroy()
    {
        m_kCurrentItem = null;
        m_kTempData = null;
        m_kPlayerInfo = null;

        m_dicOrichalconEnchantData.Clear();
        m_dicOrichalconEnchantData = null;
    }

    public void Dispose()
    {
        Destroy();
    }
    #endregion
}
