/*
 * Singleton state for the crafting screen. It holds three lists of craftable items (all, weapons
 * and defence), which the UI fills through the Add methods. It also holds the active tab, a
 * selected index per list, sort directions and the item chosen for crafting.
 * ProductionMaterialCheck compares that item's materials with inventory stacks and records the
 * outcome on the item. ReceiveMakeItem handles the server reply: it starts the effect and a
 * delayed result popup, adds the new item, applies the wallet and deducts materials through
 * productionItem. So productionItem must still be set when the reply arrives. Three comparers suit
 * List.Sort, and each breaks ties by item name id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;
using blame_messages;

public class ItemProductionManager : IxbeTra
{
    private static ItemProductionManager m_Instance;
    private ProductionItemData m_ProductionItem;
    private List<ProductionItemData> m_ProDuctionItemTotalItemList;
    private List<ProductionItemData> m_ProDuctionWeaponItemList;
    private List<ProductionItemData> m_ProDuctionDefenceItemList;
    private UI_ItemProduction.eTAB_TYPE m_eTabType;
    /// <summary>
    /// After Initialize, -1 means nothing is selected in that list.
    /// </summary>
    private int m_nSelectTotalListIndex;
    private int m_nSelectWeaponListIndex;
    private int m_nSelectDefenceListIndex;
    private KSPopupList.eVECTOR m_eSortNoneCompare;
    /// <summary>
    /// Only the grade comparer and the production comparer read their direction field.
    /// SortBaseCompare ignores m_eSortNoneCompare.
    /// </summary>
    private KSPopupList.eVECTOR m_eSortGradeCompare;
    private KSPopupList.eVECTOR m_eSortProductionCompare;

    /// <summary>
    /// Fixed caps of 3 material slots and 3 sockets, exposed read-only through nMaterialCount and
    /// nSocketCount.
    /// </summary>
    private readonly int m_nMaterialCount = 3;
    private readonly int m_nSocketCount = 3;

    public static ItemProductionManager instance
    {
        get
        {
            // AddComponent<T> proves this is a Unity Component. The cast to object catches a true
            // null. Unity's overloaded == also reports a destroyed component as null, so the
            // second test rebuilds the instance after it was destroyed while MainManager still
            // exists.
            if( (object)m_Instance == null || (MainManager.instance != null && m_Instance == null) )
            {
                if( MainManager.instance != null )
                    m_Instance = CreateManager( typeof( ItemProductionManager ).Name ).AddComponent<ItemProductionManager>();
                else
                    m_Instance = new ItemProductionManager();

                // Initialize runs only when a new instance is created, so the lists survive
                // between calls to instance.
                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Replaces all three lists with empty ones and clears the chosen item and selections. The tab
    /// and the sort directions keep whatever values they had.
    /// </summary>
    public override void Initialize()
    {
        m_ProductionItem                = null;
        m_ProDuctionItemTotalItemList   = new List<ProductionItemData>();
        m_ProDuctionWeaponItemList      = new List<ProductionItemData>();
        m_ProDuctionDefenceItemList     = new List<ProductionItemData>();
        m_nSelectTotalListIndex         = -1;
        m_nSelectWeaponListIndex        = -1;
        m_nSelectDefenceListIndex       = -1;
    }

    /// <summary>
    /// 선택한 분류에 대한 아이템 리스트를 가져오기
    /// </summary>
    /// <returns></returns>
    public List<uint> GetSelectTabItemIndexList()
    {
        List<uint>  List = null;

        return List;
    }

    /// <summary>
    /// 전체 아이템 리스트에 제작 가능한 아이템을 추가하기
    /// </summary>
    /// <param name="p_Item"></param>
    public void AddTotalItem( ProductionItemData p_Item )
    {
        // No duplicate check is made, and the same object may also be added to the weapon or
        // defence list.
        m_ProDuctionItemTotalItemList.Add( p_Item );
    }

    /// <summary>
    /// 무기 아이템 리스트에 제작 가능한 아이템을 추가하기
    /// </summary>
    /// <param name="p_Item"></param>
    public void AddWeaponItem( ProductionItemData p_Item )
    {
        m_ProDuctionWeaponItemList.Add( p_Item );
    }

    /// <summary>
    /// 전체 방어구 리스트에 제작 가능한 아이템을 추가하기
    /// </summary>
    /// <param name="p_unIndex"></param>
    public void AddDefenceItem( ProductionItemData p_unIndex )
    {
        m_ProDuctionDefenceItemList.Add( p_unIndex );
    }

    //--------
    // Property
    //--------
    /// <summary>
    /// 제작 가능한 전체 아이템 리스트 Getter
    /// </summary>
    public List<ProductionItemData> proDuctionItemTotalItemList
    {
        get { return m_ProDuctionItemTotalItemList; }
    }

    /// <summary>
    /// 제작 가능한 무기 아이템 리스트 Getter
    /// </summary>
    public List<ProductionItemData> proDuctionWeaponItemList
    {
        get { return m_ProDuctionWeaponItemList; }
    }
    
    /// <summary>
    /// 제작 가능한 방어구 아이템 리스트 Getter
    /// </summary>
    public List<ProductionItemData> proDuctionDefenceItemList
    {
        get { return m_ProDuctionDefenceItemList; }
    }

    /// <summary>  
    /// 제조할 아이템 초기화
    /// </summary>
    public void ProductionItemClear()
    {
        // Only drops the reference. ReceiveMakeItem reads productionItem.materialItemList, so
        // clearing it before the reply is handled leaves nothing to deduct from.
        if( m_ProductionItem != null )
            m_ProductionItem = null;
    }

    /// <summary>
    /// 로컬에서 사용할 아이템 정보 구성을 얻어옴. itemID0는 Excel Sequence Index
    /// </summary>
    /// <param name="p_nItemCode"></param>
    /// <returns></returns>
    public blame_messages.ItemInfo GetLocalItemInfo( int p_nItemCode )
    {
        // Builds an ItemInfo locally from the code alone. The id is the given code, the level is
        // 1, and exp, gettime, status and uid are all 0.
        blame_messages.ItemInfo     Info = new blame_messages.ItemInfo();

        Info.exp                = 0;
        Info.gettime            = 0;
        Info.id                 = p_nItemCode;
        Info.level              = 1;
        Info.status             = 0;
        Info.uid                = 0;

        return Info;
    }


    /// <summary>
    /// 재료 아이템 체크
    /// </summary>
    /// <param name="p_ProductionItem"></param>
    /// <returns></returns>
    public bool ProductionMaterialCheck( ProductionItemData p_ProductionItem )
    {
        // bState records whether the current material was found in the inventory at all.
        bool                        bState              = false;
        int                         nItemCode           = 0;

        // Materials are checked in list order, and the first failure ends the check. An empty
        // material list marks the item POSSIBLE.
        for( int i = 0, max = p_ProductionItem.materialItemList.Count; i < max; i++ )
        {
            bState  = false;
            nItemCode = p_ProductionItem.materialItemList[ i ].nItemCode;

            // Linear scan of the inventory for the first stack whose ItemCode matches the
            // material.
            for( int j = 0, max2 = InventoryManager.instance.inventoryItems.Count; j < max2; j++ )
            {
                if( nItemCode == InventoryManager.instance.inventoryItems[ j ].ItemCode )
                {
                    bState  = true;

                    // Example: a material needs 5 and the matching stack holds 3, so the item is
                    // marked IMPOSSIBLE and false is returned.
                    if( InventoryManager.instance.inventoryItems[ j ].m_nCurrentStackCount < p_ProductionItem.materialItemList[ i ].nItemNeedCount )
                    {   // 개수가 모자라면 아이템 제작이 불가능하게 처리함
                        p_ProductionItem.eProductionType    = ProductionItemData.ePRODUCTION_TYPE.IMPOSSIBLE;
                        return false;
                    }

                    // Only the first matching stack is compared. Further stacks of the same code
                    // are not added together.
                    break;
                }
            }

            if( !bState )
            {
                // The material is absent from the inventory, which also makes the item not
                // craftable.
                p_ProductionItem.eProductionType    = ProductionItemData.ePRODUCTION_TYPE.IMPOSSIBLE;
                return false;
            }
        }

        // Reached only after every material has a stack at or above its need count.
        p_ProductionItem.eProductionType            = ProductionItemData.ePRODUCTION_TYPE.POSSIBLE;
        return true;
    }

    // 아이템 제작응답
    public void ReceiveMakeItem( blame_messages.MakeItemRepl receiveMessage )
    {
        // The effect coroutine starts before the popup coroutine. The popup waits 3.5 seconds, so
        // the effect plays first.
        UI_ItemProduction   Component           = ( UI_ItemProduction )SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.ItemProduction );

        // 연출 시작
        MainManager.instance.StartCoroutine( Component.StartRunEffect() );

        // The crafted item is parsed once. The same object is inserted into the inventory and
        // passed to the delayed popup.
        ItemData            Item                = NetworkManager.instance.ParseItemInfo( receiveMessage.Getitem );
        MainManager.instance.StartCoroutine( ShowResultPopup( Item, Component ) );

        // 인벤토리 아이템 추가
        InventoryManager.instance.InsertItemToInventory( Item, true );

        // 화폐관련 정산
        UserManager.instance.SetGoods( receiveMessage.wallet );

        // 재료 아이템 개수 정산
        for( int i = 0, max = productionItem.materialItemList.Count; i < max; i++ )
        {
            // Finds the stack by material code and removes the need count for one crafted unit.
            // These removals run synchronously, before the popup coroutine resumes.
            InventoryManager.instance.InventoryItemRemove( InventoryManager.instance.GetInventoryItemByUnCode( ( uint )productionItem.materialItemList[ i ].nItemCode ), productionItem.materialItemList[ i ].nItemNeedCount );
        }
    }

    // 결과 팝업 표시
    private IEnumerator ShowResultPopup( ItemData itemData, UI_ItemProduction component )
    {
        // The 3.5 second wait lets the run effect play before the result popup appears.
        yield return new WaitForSeconds( 3.5f );

        UI_ProductionItemPopup popup = ( UI_ProductionItemPopup )SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ProductionItemPopup );
        popup.Init( itemData );

        // The material slots are refreshed after the deductions in ReceiveMakeItem have already
        // run, so they show the reduced counts.
        component.MaterialItemRefresh();
    }


    /// <summary>
    /// 정렬 기준 비교
    /// </summary>
    public int SortBaseCompare( ProductionItemData a, ProductionItemData b )
    {
        // The same reference, or a null on either side, compares as 0.
        if( a != b )
        {
            if( a != null && b != null )
            {
                // Ascending by sequence index, e.g. 3 against 7 gives -1. No direction field is
                // applied here.
                if( a.nExcelSequenceIndex < b.nExcelSequenceIndex )
                {
                    return -1;
                }
                else if( a.nExcelSequenceIndex > b.nExcelSequenceIndex )
                {
                    return 1;
                }
                else
                {
                    // Equal indexes fall back to string.Compare on the item name ids of the
                    // job-chosen itemData.
                    var result = string.Compare( a.itemData.ItemNameId, b.itemData.ItemNameId );
                    if( result != 0 )
                    {
                        return result;
                    }
                }
            }
        }

        return 0;
    }


    // 아이템 등급 비교
    public int SortGradeCompare( ProductionItemData a, ProductionItemData b )
    {
        int nScale  = 1;
        // DOWN flips the sign of the grade result. The name tie-break is not flipped.
        if( m_eSortGradeCompare == KSPopupList.eVECTOR.DOWN )
            nScale  = -1;

        if( a != b )
        {
            if( a != null && b != null )
            {
                // By default a higher grade sorts first, e.g. grade 5 against grade 2 gives -1.
                if( a.itemData.Grade > b.itemData.Grade )
                {
                    return -1 * nScale;
                }
                else if( a.itemData.Grade < b.itemData.Grade )
                {
                    return 1 * nScale;
                }
                else
                {
                    // Equal grades are ordered by name id in ascending order, whatever the
                    // direction.
                    var result = string.Compare( a.itemData.ItemNameId, b.itemData.ItemNameId );
                    if( result != 0 )
                    {
                        return result;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 제작 가능 여부 정렬 비교
    /// </summary>
    public int SortProductionCompare( ProductionItemData a, ProductionItemData b )
    {
        int     nScale  = 1;
        // DOWN flips the sign of the production result. The name tie-break is not flipped.
        if( m_eSortProductionCompare == KSPopupList.eVECTOR.DOWN )
            nScale  = -1;

        if( a != b )
        {
            if( a != null && b != null )
            {
                // IMPOSSIBLE (1) is greater than POSSIBLE (0), so by default non-craftable items
                // sort first. DOWN puts craftable items first.
                if( a.eProductionType > b.eProductionType )
                {
                    return -1 * nScale;
                }
                else if( a.eProductionType < b.eProductionType )
                {
                    return 1 * nScale;
                }
                else
                {
                    // Equal production types are ordered by name id in ascending order, whatever
                    // the direction.
                    var result = string.Compare( a.itemData.ItemNameId, b.itemData.ItemNameId );
                    if( result != 0 )
                    {
                        return result;
                    }
                }
            }
        }

        return 0;
    }

    //--------
    // Property
    //--------
    /// <summary>
    /// 아이템 조합 최대 개수
    /// </summary>
    public int nMaterialCount
    {
        get { return m_nMaterialCount; }
    }

    /// <summary>
    /// 추가 가능한 최대 소켓 개수
    /// </summary>
    public int nSocketCount
    {
        get { return m_nSocketCount; }
    }

    /// <summary>
    /// 제조할 아이템
    /// </summary>
    public ProductionItemData productionItem
    {
        get { return m_ProductionItem; }
        set { m_ProductionItem = value; }
    }

    /// <summary>
    /// 탭 타입
    /// </summary>
    public UI_ItemProduction.eTAB_TYPE eTabType
    {
        get { return m_eTabType; }
        set { m_eTabType = value; }
    }

    /// <summary>
    /// 선택된 전체 리스트 인덱스
    /// </summary>
    public int nSelectTotalListIndex
    {
        get { return m_nSelectTotalListIndex; }
        set { m_nSelectTotalListIndex = value; }
    }

    /// <summary>
    /// 선택된 무기 리스트 인덱스
    /// </summary>
    public int nSelectWeaponListIndex
    {
        get { return m_nSelectWeaponListIndex; }
        set { m_nSelectWeaponListIndex = value; }
    }

    /// <summary>
    /// 선택된 방어구 리스트 인덱스
    /// </summary>
    public int nSelectDefenceListIndex
    {
        get { return m_nSelectDefenceListIndex; }
        set { m_nSelectDefenceListIndex = value; }
    }

    /// <summary>
    /// 순차 정렬
    /// </summary>
    public KSPopupList.eVECTOR eSortNoneCompare
    {
        get { return m_eSortNoneCompare; }
        set { m_eSortNoneCompare = value; }
    }

    /// <summary>
    /// 아이템 등급 순 정렬
    /// </summary>
    public KSPopupList.eVECTOR eSortGradeCompare
    {
        get { return m_eSortGradeCompare; }
        set { m_eSortGradeCompare = value; }
    }

    /// <summary>
    /// 제작 가능 여부 정렬
    /// </summary>
    public KSPopupList.eVECTOR eSortProductionCompare
    {
        get { return m_eSortProductionCompare; }
        set { m_eSortProductionCompare = value; }
    }
}
