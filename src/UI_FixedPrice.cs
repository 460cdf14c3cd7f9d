/*
 * Builds the fixed price tab of the shop by cloning one content template per shop entry into an
 * NGUI grid, and defines the content component those entries carry. UI_FixedPrice.Init registers
 * each entry's UI_ShopContent in the shared dictionary under its state, while
 * UI_ShopFixedPriceContent.Init fills an entry's label and icon from shop data.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;
public class UI_FixedPrice
{
    Transform m_kUiShopTrans;
    UI_Shop.eSTATE m_eState = UI_Shop.eSTATE.FIXED_PRICE;

    public UI_FixedPrice(UI_Shop.eSTATE eState, Transform kParent)
    {
        m_eState = eState;
        m_kUiShopTrans = kParent;
    }

    public void Init(Transform kTableTransform, List<ShopData> listShopData, Dictionary<UI_Shop.eSTATE, List<UI_ShopContent>> m_ShopContents)
    {
        Transform a_RootTran;
        UIScrollView a_kScrollView;
        UIGrid a_kUiGrid;
        Transform a_kUiGridTrans;
        GameObject a_gocontents;
        Transform a_kContentsTrans;

        a_RootTran = kTableTransform.FindChild("ScrollView");
        a_kScrollView = a_RootTran.GetComponent<UIScrollView>();
        a_RootTran = kTableTransform.FindChild("ScrollView/UIGrid");
        a_kUiGrid = a_RootTran.GetComponent<UIGrid>();
        a_kUiGridTrans = a_kUiGrid.transform;
        a_RootTran = a_kUiGridTrans.FindChild("FixedPriceContents");
        a_gocontents = a_RootTran.gameObject;
        a_kContentsTrans = a_gocontents.transform;
        // The component is added to the template before cloning, so every copy carries it and
        // GetComponent<UI_ShopContent> below finds it.
        a_gocontents.AddComponent<UI_ShopFixedPriceContent>();

        ShopData a_kShopData = null;
        UI_ShopContent a_kShopContent = null;
        int a_nIndex = 0;
        for( int i = 0, max = listShopData.Count; i < max; ++i )
        {
            a_kShopData = listShopData[i];
            a_nIndex = ( int )a_kShopData.Index;
            // Entry 0 reuses the template itself; later entries clone the original template and
            // are named FixedPriceContents1, FixedPriceContents2 and so on. An empty list adds
            // nothing.
            if( i > 0 )
            {
               
                a_kContentsTrans = CopyObject( a_gocontents, a_kUiGridTrans, "FixedPriceContents" + i);
            }

            a_kShopContent = a_kContentsTrans.GetComponent<UI_ShopContent>();
            a_kShopContent.SetScrollView(a_kScrollView);

            // The dictionary must already hold a list for m_eState, or the indexer throws
            // KeyNotFoundException.
            m_ShopContents[m_eState].Add(a_kShopContent);
        }
    }

    Transform CopyObject( GameObject kObject, Transform kParentTran, string strName )
    {
        GameObject a_kCopyObject = null;
        Transform a_kCopyTransform = null;

        a_kCopyObject = GameObject.Instantiate(kObject);
        a_kCopyTransform = a_kCopyObject.transform;
        a_kCopyTransform.SetParent(kParentTran);
        a_kCopyTransform.name = strName;
        a_kCopyTransform.localScale = Vector3.one;
        a_kCopyTransform.localPosition = Vector3.zero;

        return a_kCopyTransform;
    }
}

public class UI_ShopFixedPriceContent : UI_ShopContent
{
    //상품 설명
    UILabel m_lbInfo;

    //타입 스프라이트
    UISprite m_kSprite;

    /// <summary>
    /// Caches the description label and icon sprite by child path; Init writes to both.
    /// </summary>
    protected override void OnAwake()
    {
        m_lbInfo = transform.FindChild("ItemGroup/Label").GetComponent<UILabel>();
        m_kSprite = transform.FindChild("icon").GetComponent<UISprite>();
    }
    public override void Init(ShopData _shopdata, System.Action<ShopData> _onClick)
    {
        base.Init(_shopdata, _onClick);

        
        m_lbInfo.text = _shopdata.ItemDesc;
        // The icon is forced to 90 by 90 after the base setup.
        m_kSprite.SetDimensions(90, 90);
    }
}
