/*
 * Drives the gacha tab of the shop: it clones content entries into an NGUI grid, fills the detail
 * popup's localized labels and star rows, and runs a purchase through a GachaSystem loaded from a
 * prefab. A purchase takes PurchaseInitialize, then PurchaseSummon for each result, then
 * PurchaseComplete, which shows the UI_Gacha object and starts the system with GachaPurchaseData.
 * GachaClose, reached from the system's events or from OpenSummonMenu, drops the system and
 * purchase data and hides the object, so the next purchase must start again with
 * PurchaseInitialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using blame_messages;

public class UI_Gacha
{
    Transform m_kUiShopTrans;
    GameObject m_kUiGachaObject;
    GameObject m_kGachaSystemObject;

    //구매
    ShopData m_kPurchaseData = null;
    UI_Shop.eSTATE m_eState = UI_Shop.eSTATE.GACHA;

    Transform m_kPopupTran = null;
    Transform m_kDescUpgradeTran = null;

    Transform m_kContentsTran = null;
    GameObject m_kContentsObject = null;

    GachaSystem m_kGachaSystem = null;
    /// <summary>
    /// Finds the UI_Gacha child under the shop and hides it until PurchaseComplete.
    /// </summary>
    public UI_Gacha(UI_Shop.eSTATE eState, Transform kParent)
    {
        m_eState = eState;
        m_kUiShopTrans = kParent;

        Transform a_ShopTran = m_kUiShopTrans.FindChild("UI_Gacha");
        m_kUiGachaObject = a_ShopTran.gameObject;
        m_kUiGachaObject.SetActive(false);

    }

    public ShopData GachaPurchaseData { get { return m_kPurchaseData; } set { m_kPurchaseData = value; } }

    public void Init(Transform kTableTransform, int nListCount, Dictionary<UI_Shop.eSTATE, List<UI_ShopContent>> m_ShopContents)
    {
        GameObject a_kCopyObject;
        GameObject a_gocontents;
        Transform a_RootTran;

        UIScrollView a_kScrollView;
        UIGrid a_kUiGrid;
        Transform a_kUiGridTrans;

        Transform a_kContentsTrans;

        a_RootTran = kTableTransform.FindChild("ScrollView");
        a_kScrollView = a_RootTran.GetComponent<UIScrollView>();

        a_RootTran = kTableTransform.FindChild("ScrollView/UIGrid");
        a_kUiGrid = a_RootTran.GetComponent<UIGrid>();
        a_kUiGridTrans = a_kUiGrid.transform;

        a_RootTran = a_kUiGridTrans.FindChild("GachaContents");
        a_gocontents = a_RootTran.gameObject;
        a_gocontents.AddComponent<UI_ShopGachaContent>();
        a_kContentsTrans = a_gocontents.transform;

        // Unlike the fixed price tab, the template itself is also renamed GachaContents0 and reset
        // under the grid; every later entry clones that template. An nListCount of 0 adds nothing.
        for( int i = 0; i < nListCount; ++i )
        {
            if( i > 0 )
            {
                a_kCopyObject = GameObject.Instantiate(a_gocontents);
                a_kContentsTrans = a_kCopyObject.transform;
            }
            a_kContentsTrans.name = "GachaContents" + i;
            a_kContentsTrans.SetParent(a_kUiGridTrans);
            a_kContentsTrans.localScale = Vector3.one;
            a_kContentsTrans.localPosition = Vector3.zero;

            UI_ShopContent a_kShopContent = a_kContentsTrans.GetComponent<UI_ShopContent>();
            a_kShopContent.SetScrollView(a_kScrollView);

            // Requires an existing list for m_eState in the dictionary.
            m_ShopContents[m_eState].Add(a_kShopContent);
        }
    }

    public void SetPopup( Transform kTableTran )
    {
        m_kPopupTran = kTableTran.FindChild("GachaItem_DetailInfoPopup");
        m_kDescUpgradeTran = m_kPopupTran.FindChild("Lb_DescUpgrade");

        m_kContentsTran = m_kDescUpgradeTran.FindChild("Contents");
        m_kContentsObject = m_kContentsTran.gameObject;

        //레어도 별 텍스트는 따로 만들어줌
        Array arrayGachaLocalTextKey = Enum.GetValues(typeof(EGachaPopupLocalTextKey));
        // The title, description and upgrade keys fill fixed labels found by object name; every
        // other key builds its own star row.
        foreach( EGachaPopupLocalTextKey eKey in arrayGachaLocalTextKey )
        {
            switch( eKey )
            {
                case EGachaPopupLocalTextKey.gachaPopupTitle:
                case EGachaPopupLocalTextKey.gachaPopupDesc:
                case EGachaPopupLocalTextKey.gachaPopupDescUpgrade:
                    {
                        SetLabelText(eKey);
                    }
                    break;
                default:
                    {
                        MakeContents( eKey );
                    }
                    break;
            }
        }
        // The template is hidden only after the loop, so the rows copied from it keep its active
        // state.
        m_kContentsObject.SetActive(false);
    }

    void MakeContents( EGachaPopupLocalTextKey eKey )
    {
        // Counts keys past gachaPopupDescUpgrade from zero: a key three past it gives 3 - 1 = 2.
        int nIndex = (int)eKey - (int)EGachaPopupLocalTextKey.gachaPopupDescUpgrade - 1;

        Vector3 vecPos = Vector3.zero;
        Transform a_kScaleTransform = null;

        Transform a_Tran = m_kContentsTran.FindChild("Sp_Star");

        UISprite a_StarSprite = a_Tran.GetComponent<UISprite>();
        Vector2 stafSize = a_StarSprite.localSize;

        a_kScaleTransform = this.CopyObject(m_kContentsObject, m_kDescUpgradeTran);
        // Each row is a copy of the template moved down by nIndex star heights, so row 2 sits at
        // -2h.
        a_kScaleTransform.localPosition = new Vector3( 0, -nIndex * stafSize.y, 0);
        
        GameObject a_kObj = a_Tran.gameObject;
        // The row already carries its own copy of the star; this adds nIndex more at 0.8 star
        // widths apart, so row 2 shows 3 stars with the extra ones at 0.8w and 1.6w.
        for( int i = 0; i < nIndex; i++ )
        {
            Transform a_kCopyStarTran = CopyObject(a_kObj, a_kScaleTransform);
            vecPos = a_Tran.localPosition;
            vecPos.x += (i + 1) * stafSize.x * 0.8f;
            a_kCopyStarTran.localPosition = vecPos;
        }

        a_Tran = a_kScaleTransform.FindChild("Lb_Text");
        SetLabelText(eKey, a_Tran);
    }

    void SetLabelText( EGachaPopupLocalTextKey eKey, Transform kTrans = null )
    {
        UILabel a_uiLabel = null;
        // Without a transform the label is found under the popup by the key's object name; row
        // labels are passed in directly and skip that lookup.
        if( kTrans == null )
        {
            string strObjectName = eKey.GetObjectName();
            Transform a_Tran = m_kPopupTran.FindChild(strObjectName);
            a_uiLabel = a_Tran.GetComponent<UILabel>();
        }
        else
        {
            a_uiLabel = kTrans.GetComponent<UILabel>();
        }
        a_uiLabel.text = eKey.GetLocalText();
    }


    Transform CopyObject(GameObject kObject, Transform kParentTran)
    {
        GameObject a_kCopyObject = null;
        Transform a_kCopyTransform = null;

        a_kCopyObject = GameObject.Instantiate(kObject);
        a_kCopyTransform = a_kCopyObject.transform;
        a_kCopyTransform.SetParent(kParentTran);
        a_kCopyTransform.localScale = Vector3.one;
        a_kCopyTransform.localPosition = Vector3.zero;

        return a_kCopyTransform;
    }

    public void PurchaseInitialize(int nCount)
    {
        m_kGachaSystemObject = GachaPrefabLoader.Load( "Gacha/Prefabs/GachaSystem" );

        m_kGachaSystem = m_kGachaSystemObject.GetComponent<GachaSystem>();
        // Both events lead to GachaClose, which clears m_kGachaSystem.
        m_kGachaSystem.OnSummonMenu += OpenSummonMenu;
        m_kGachaSystem.OnFinished += GachaClose;
    }

    public void PurchaseSummon(SummonData kSummon, PetInfo kPetInfo)
    {
        m_kGachaSystem.AddSummonData(kSummon, kPetInfo);
    }

    /// <summary>
    /// Set GachaPurchaseData before calling, since it is passed to ON.
    /// </summary>
    public void PurchaseComplete()
    {
        m_kUiGachaObject.SetActive(true);
        m_kGachaSystem.ON(m_kUiGachaObject.transform, m_kPurchaseData);
    }

    void OpenSummonMenu()
    {
        // Closes the gacha first, then hides the shop and the menu UI and calls ClickPet on the
        // in-game menu.
        GachaClose();
        InGameManager.instance.m_uiShop.Hide();
        InGameManager.instance.SetMenuUIActive(false);
        InGameManager.instance.m_uiIngameMenu.ClickPet();
    }

    void GachaClose()
    {
        m_kGachaSystem = null;
        m_kPurchaseData = null;
        m_kUiGachaObject.SetActive(false);
    }
}

public class UI_ShopGachaContent : UI_ShopContent
{
    const string DESC_TOP = "DescGroup/DescTop";
    const string DESC_BOTTOM = "DescGroup/DescBottom";

    UILabel m_kDescTopLabel;
    UILabel m_kDescBottomLabel;

    protected override void OnAwake()
    {
        Transform a_objectTransform = null;
        a_objectTransform = this.transform.FindChild(DESC_TOP);
        m_kDescTopLabel = a_objectTransform.GetComponent<UILabel>();

        a_objectTransform = this.transform.FindChild(DESC_BOTTOM);
        m_kDescBottomLabel = a_objectTransform.GetComponent<UILabel>();
    }

    /// <summary>
    /// The top label shows the item description and the bottom one the item name.
    /// </summary>
    public override void Init(ShopData kShopData, System.Action<ShopData> delegateOnClick)
    {
        base.Init(kShopData, delegateOnClick);
        m_kDescTopLabel.text = kShopData.ItemDesc;
        m_kDescBottomLabel.text = kShopData.ItemName;
    }
}
