/*
 * One shop entry. Init fills the entry's name, icon and cost from a ShopData record, hooks its buy
 * and detail buttons to the given callbacks, and swaps the cost icon to match the cost type. Every
 * child part is found by a fixed path under this object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SOLVITIX;

public class UI_ImmortalityShopContent : MonoBehaviour {
    private const string OBJECT_PATH_NAME = "Lb_Name";
    private const string OBJECT_PATH_ITEM = "Sp_Item/Sp_Icon";
    private const string OBJECT_PATH_BT_PURCHASE = "Bt_Buy";
    private const string OBJECT_PATH_COST = "Bt_Buy/Lb_Value";
    private const string OBJECT_PATH_BT_DESC = "Bt_Desc";
    private const string OBJECT_PATH_COST_ICON = "Bt_Buy/Sp_Stone";

    private ShopData                m_kShopData;

    public delegate void            delegatePurchase(ShopData kShopData);
    public delegate void            delegateDesc(ShopData kShopData);

    public void Init(ShopData kShopData, delegatePurchase funcPurchase, delegateDesc funcDesc)
    {
        // Stored in a field that the button lambdas read when clicked, so they pass whichever
        // record was last given to Init.
        m_kShopData = kShopData;
        SetLabel(OBJECT_PATH_NAME, kShopData.ItemName);
        SetSprite(OBJECT_PATH_ITEM, kShopData.ItemIcon);
        SetLabel(OBJECT_PATH_COST, kShopData.CostValue);
        // EventDelegate.Add appends this callback to the button's onClick list.
        SetButton(OBJECT_PATH_BT_PURCHASE, () => funcPurchase(m_kShopData));
        SetButton(OBJECT_PATH_BT_DESC, () => funcDesc(m_kShopData));
        // Only the two known cost types change the icon, and each is set to 45 by 45 after
        // MakePixelPerfect so both show at the same size; any other cost type keeps the prefab's
        // icon.
        if (kShopData.CostType == ShopData.eNCOST_TYPE.TICKETBOSSDG)
        {
            Transform kCostIcon = transform.FindChild(OBJECT_PATH_COST_ICON);
            UISprite kCostIconSprite = kCostIcon.GetComponent<UISprite>();
            kCostIconSprite.spriteName = "icon_deadbook";
            kCostIconSprite.MakePixelPerfect();
            kCostIconSprite.width = 45;
            kCostIconSprite.height = 45;
        }
        else if(kShopData.CostType == ShopData.eNCOST_TYPE.IMMORTAL)
        {
            Transform kCostIcon = transform.FindChild(OBJECT_PATH_COST_ICON);
            UISprite kCostIconSprite = kCostIcon.GetComponent<UISprite>();
            kCostIconSprite.spriteName = "icon_immortal_stone";
            kCostIconSprite.MakePixelPerfect();
            kCostIconSprite.width = 45;
            kCostIconSprite.height = 45;
        }
    }

    private void SetSprite(string strObjectPath, string strValue)
    {
        Transform kTran = transform.FindChild(strObjectPath);
        UISprite kUiSprite = kTran.GetComponent<UISprite>();
        kUiSprite.spriteName = strValue;
        kUiSprite.MakePixelPerfect();
    }

    private void SetLabel(string strObjectPath, string strValue)
    {
        Transform kTran = transform.FindChild(strObjectPath);
        UILabel kUILabel = kTran.GetComponent<UILabel>();
        kUILabel.text = strValue;
    }

    /// <summary>
    /// Overload for the numeric cost, shown as plain decimal text.
    /// </summary>
    private void SetLabel(string strObjectPath, uint unValue)
    {
        Transform kTran = transform.FindChild(strObjectPath);
        UILabel kUILabel = kTran.GetComponent<UILabel>();
        kUILabel.text = unValue.ToString();
    }

    private void SetButton(string strObjectPath, EventDelegate.Callback func)
    {
        Transform kTran = transform.FindChild(strObjectPath);
        UIButton kUIButton = kTran.GetComponent<UIButton>();
        EventDelegate.Add(kUIButton.onClick, func);
    }
}
