/*
 * Holds the recipe data for one craftable item and for each material it needs. Each item keeps two
 * ItemData records and picks one by the current character's job. It also keeps a kind, a base
 * price, a list of material entries and a production flag. Each material entry pairs an item code
 * with how many units one craft uses. ItemProductionManager.ProductionMaterialCheck sets the flag
 * by comparing these entries against the inventory.
 */
using UnityEngine;
using System.Collections.Generic;

// 제조 가능한 아이템 정보
public class ProductionItemData
{
    /// <summary>
    /// POSSIBLE is 0 and IMPOSSIBLE is 1. ItemProductionManager.SortProductionCompare compares
    /// these numeric values, so changing them changes the sort order.
    /// </summary>
    public enum ePRODUCTION_TYPE    // 제조 가능 여부
    {
        POSSIBLE = 0,
        IMPOSSIBLE = 1,
    };

    /// <summary>
    /// The constructor does not set this, so it stays 0 until assigned.
    /// ItemProductionManager.SortBaseCompare uses it as the primary sort key.
    /// </summary>
    private int m_nExcelSequenceIndex;                      // 엑셀에서 읽은 시퀀스번호. ItemManager에서 아이템 데이터를 읽게됨
    private ItemData.eITEM_SUB_KIND m_eItemKind;            // 아이템 성격
    private int m_nPrice;                                   // 아이템 기본 가격
    private List<ProductionMaterialItemData> m_MaterialItemList;    // 제조하기 위해 필요한 소재 아이템 리스트
    private ProductionItemData.ePRODUCTION_TYPE m_eProductionType;  // 제작 가능여부
    
    public ProductionItemData()
    {
        m_eItemKind                     = ItemData.eITEM_SUB_KIND.NONE;
        m_nPrice                        = 0;
        m_MaterialItemList              = new List<ProductionMaterialItemData>();
        // An item counts as not craftable until a material check proves otherwise.
        m_eProductionType               = ePRODUCTION_TYPE.IMPOSSIBLE;
    }

    ~ProductionItemData()
    {
    }

    //------
    // Property
    //------
    public int nExcelSequenceIndex
    {
        get { return m_nExcelSequenceIndex; }
        set { m_nExcelSequenceIndex = value; }
    }

    public ItemData itemData
    {
        get 
        {
            // A warrior gets itemData0 and every other job gets itemData1. The sort comparers read
            // names through this property, so the name order depends on the character currently
            // playing.
            if( UserManager.instance.m_CurPlayingCharInfo.playerInfo.jobType == eCharacter.eWarrior )
                return itemData0;
            else
                return itemData1;
        }
    }

    public ItemData itemData0
    {
        get;
        set;
    }

    public ItemData itemData1
    {
        get;
        set;
    }

    public ItemData.eITEM_SUB_KIND eItemKind
    {
        get { return m_eItemKind; }
        set { m_eItemKind = value; }
    }

    public int nPrice
    {
        get { return m_nPrice; }
        set { m_nPrice = value; }
    }

    public List<ProductionMaterialItemData> materialItemList
    {
        get { return m_MaterialItemList; }
        set { m_MaterialItemList = value; }
    }

    public ProductionItemData.ePRODUCTION_TYPE eProductionType
    {
        get { return m_eProductionType; }
        set { m_eProductionType = value; }
    }
}

// 제조시 필요한 재료 아이템
public class ProductionMaterialItemData
{
    private int m_nItemCode;                                // 소재 아이템 ItemCode
    /// <summary>
    /// This count is for one crafted unit. ReceiveMakeItem removes exactly this many from the
    /// inventory per material.
    /// </summary>
    private int m_nItemNeedCount;                           // 제조할 아이템 하나를 만들때 소모되는 개수

    public ProductionMaterialItemData()
    {
    }

    ~ProductionMaterialItemData()
    {
    }

    // Property
    public int nItemCode
    {
        get { return m_nItemCode; }
        set { m_nItemCode = value; }
    }

    public int nItemNeedCount
    {
        get { return m_nItemNeedCount; }
        set { m_nItemNeedCount = value; }
    }
}
