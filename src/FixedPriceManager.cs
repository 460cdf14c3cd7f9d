/*
 * Keeps the active timed shop boosts, one per item kind, and connects them to the game loop and
 * the shop UI. Purchase records enter through RegistShopPurchasedList, which filters them and
 * creates one FixedPriceData per kind. The same dictionary is handed to the FixedPriceTimer and to
 * the shop UI, so all three see one set of entries. Update ticks the timer only during play,
 * Expire undoes and removes entries, and OnUiLoaded sets which boosts the UI shows for the current
 * game mode. The class also inherits IncreasementData and acts as the target that receives the
 * experience boost.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class FixedPriceManager : IncreasementData
{
    private static FixedPriceManager m_Instance;

    private Dictionary<ShopData.eNITEM_TYPE, FixedPriceData> m_dicFixedPriceData;
    
    private FixedPriceTimer m_kFixedPriceTimer;

    private InGameManager m_kInGameManager;
    private NetworkSender m_kNetworkSender;

    private UI_ShopInfo m_kShopInfo;

    /// <summary>
    /// Created on first access, and Initialize runs before the instance is returned.
    /// </summary>
    public static FixedPriceManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new FixedPriceManager();
                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    private void Initialize()
    {
        m_dicFixedPriceData = new Dictionary<ShopData.eNITEM_TYPE, FixedPriceData>();
        m_kFixedPriceTimer = new FixedPriceTimer(m_dicFixedPriceData, null);

        MainManager a_KMainManager = MainManager.instance;

        NetworkManager a_kNetworkManager = NetworkManager.instance;
        m_kNetworkSender = a_kNetworkManager.networkSender;

        m_kInGameManager = InGameManager.instance;
    }

    public FixedPriceData GetFixedPriceData(ShopData.eNITEM_TYPE eItemType)
    {
        bool a_bResult = m_dicFixedPriceData.ContainsKey(eItemType);
        if (!a_bResult)
        {
            return null;
        }

        return m_dicFixedPriceData[eItemType];
    }

    public void OnUiLoaded(UI_ShopInfo kShopInfo)
    {
        // Each boost is shown when its Lock is false, because Lock ^ true inverts it: a Lock of
        // false yields true.
        bool a_bLockInvert = true;

        m_kShopInfo = kShopInfo;
        m_kShopInfo.DicFixedPriceData = m_dicFixedPriceData;


        SceneManager.eGAMEMODE a_eGameMode = SceneManager.instance.GetCurGameMode();
        FixedPriceData a_kFixedPriceData = null;
        

        switch (a_eGameMode)
        {
            // Non-sync PvP returns before any lock change or visibility update, so the UI is left
            // as it was.
            case SceneManager.eGAMEMODE.eNONSYNC_PVP:
                return;

            // Boss mode locks only the speed boost, and the other entries keep their current Lock
            // values.
            case SceneManager.eGAMEMODE.eMODE_BOSS:
                LockFixedPrice(ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP);
                break;

            default:
                UnlockAllFixedPrice();
                break;
        }

        foreach (KeyValuePair<ShopData.eNITEM_TYPE, FixedPriceData> a_kKeyValue in m_dicFixedPriceData)
        {
            a_kFixedPriceData = a_kKeyValue.Value;
            m_kShopInfo.SetActive(a_kFixedPriceData.ShopData, (a_kFixedPriceData.Lock ^ a_bLockInvert));
        }
    }

    public void RegistShopPurchasedList(List<ShopPurchasedInfo> listShopInfo)
    {
        ShopData a_kShopData = null;
        bool a_bResult = false;

        long a_lShopCode = 0;
        foreach (ShopPurchasedInfo a_kShopInfo in listShopInfo)
        {
            a_lShopCode = a_kShopInfo.shop_code;

            // Shop code 103 is skipped before any shop data lookup.
            if (a_lShopCode == 103)
            {
                continue;
            }

            a_kShopData = UI_Menu.GetUserShopData((int)a_lShopCode);
            a_bResult = IsFixedPrice(a_kShopData);
            if (!a_bResult)
            {
                continue;
            }

            // A record with a zero purchased time or a zero finish time is dropped.
            a_bResult = Valid(a_kShopInfo);
            if (!a_bResult)
            {
                continue;
            }

            Regist(a_kShopInfo, a_kShopData);
        }
    }

    private bool IsFixedPrice(ShopData a_kShopData)
    {
        return a_kShopData.ItemFixedRangeType > 0;
    }

    private bool Valid(ShopPurchasedInfo kShopPurchasedInfo)
    {
        if (kShopPurchasedInfo.purchased_time == 0 || kShopPurchasedInfo.finish_time == 0)
        {
            return false;
        }

        return true;
    }

    private void Regist(ShopPurchasedInfo kShopPurchasedInfo, ShopData kShopData)
    {
        // The new FixedPriceData is built before the duplicate check. Its constructor therefore
        // runs even when an entry of the same kind already exists, and the new one is then
        // discarded. The first registered entry for each kind wins.
        FixedPriceData a_kNewFixedPriceData = new FixedPriceData(kShopPurchasedInfo, kShopData);
        ShopData.eNITEM_TYPE a_eItemType = a_kNewFixedPriceData.ItemType;
        bool a_bResult = m_dicFixedPriceData.ContainsKey(a_eItemType);
        if (a_bResult)
        {
            return;
        }

        m_dicFixedPriceData.Add(a_kNewFixedPriceData.ItemType, a_kNewFixedPriceData);

        switch (a_eItemType)
        {
            // The experience boost copies its ratio into this manager once, at registration.
            case ShopData.eNITEM_TYPE.FIXED_PRICE_EXPUP:
                a_kNewFixedPriceData.ExpUp(this);
                break;
        }

        if (m_kShopInfo != null)
        {
            m_kShopInfo.SetActive(kShopData, true);
        }
    }

    public void Expire(ShopData.eNITEM_TYPE eItemType)
    {
        // The indexer throws KeyNotFoundException when the kind was never registered or has
        // already expired. Reset receives this manager, so an experience boost clears the
        // manager's own IncreasementData.
        FixedPriceData a_kRemoved = m_dicFixedPriceData[eItemType];
        ShopData a_kShopData = a_kRemoved.ShopData;
        a_kRemoved.Reset(this);
        m_dicFixedPriceData.Remove(eItemType);

        if (m_kShopInfo != null)
        {
            m_kShopInfo.SetActive(a_kShopData, false);
        }
    }

    public void Expire(List<ShopPurchasedInfo> kSimpleCharacterInfoRepl)
    {
        foreach (ShopPurchasedInfo _Object in kSimpleCharacterInfoRepl)
        {
            // Each record's ticket index is cast to the kind, the same mapping that FixedPriceData
            // uses in its constructor.
            Expire((ShopData.eNITEM_TYPE)_Object.flat_rate_ticket_index);
        }
    }

    public void Update()
    {
        bool a_bBlock = Block();
        if (a_bBlock)
        {
            return;
        }

        // The timer advances only in ePLAY status; other statuses and non-sync PvP skip the tick.
        InGameManager.eSTATUS eStatus = m_kInGameManager.m_eStatus;
        switch (eStatus)
        {
            case InGameManager.eSTATUS.ePLAY:
                m_kFixedPriceTimer.Update();
                break;
        }
    }

    private bool Block()
    {
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            return true;
        }

        return false;
    }

    private void LockFixedPrice(ShopData.eNITEM_TYPE eItemType)
    {
        bool a_bResult = m_dicFixedPriceData.ContainsKey(eItemType);
        if (!a_bResult)
        {
            return;
        }

        m_dicFixedPriceData[eItemType].Lock = true;
    }

    private void UnlockAllFixedPrice()
    {
        FixedPriceData a_kFixedPriceData = null;

        foreach (KeyValuePair<ShopData.eNITEM_TYPE, FixedPriceData> a_kKeyValue in m_dicFixedPriceData)
        {
            a_kFixedPriceData = a_kKeyValue.Value;
            a_kFixedPriceData.Lock = false;
        }
    }

    public bool SearchFixedPrice(ShopData.eNITEM_TYPE eItemType)
    {
        FixedPriceData a_kFixedPriceData = GetFixedPriceData(eItemType);
        if (a_kFixedPriceData == null)
        {
            return false;
        }

        return true;
    }

    public void Clear()
    {
        // Entries are dropped without calling their Reset, so their speed, attack and defence
        // effects are not undone here. Only the inherited Reset is called afterwards.
        if (m_dicFixedPriceData != null)
        {
            if (m_dicFixedPriceData.Count > 0)
            {
                m_dicFixedPriceData.Clear();
            }
        }

        Reset();
    }
}
