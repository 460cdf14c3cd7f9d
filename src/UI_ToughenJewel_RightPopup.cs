/*
 * Side popup for a jewel clicked while no enhancement item is selected. Init fills the name, icon,
 * price, level and exp, and history text, and binds the close and registration buttons.
 * Registration refuses jewels at or above MaxLevel. Otherwise it hands the jewel to the
 * enhancement screen's Init, making it the selected item, and removes this popup.
 */
using UnityEngine;
using ObteVex;
public class UI_ToughenJewel_RightPopup : UI_Inventory_ItemPopup
{
    private ItemData m_selectedItem;
    public ItemData SelectedItem { get {return m_selectedItem;} }

    public void Init(ItemData itemData)
    {
        m_selectedItem = itemData;
        UIButton btClose = transform.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, delegate ()
        {
            ClickClose();
        });

        UILabel lbName = transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
        lbName.text = itemData.ItemNameId;

        UISprite spItem = transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
        spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        spItem.spriteName = itemData.SpriteName;

        UILabel lbSell = transform.Find("UI_Infos/UI_Sell/Label").GetComponent<UILabel>();
        // InitPrice and InitToughen are inherited from UI_Inventory_ItemPopup.
        InitPrice(lbSell, itemData); //가격초기화

        UILabel lbToughen = transform.Find("UI_Stat/Lb_Toughen").GetComponent<UILabel>();
        UISlider sliderStat = transform.Find("UI_Stat/Progress Bar").GetComponent<UISlider>();
        InitToughen(lbToughen,sliderStat, itemData);

        UIButton btRegistration = transform.Find("UI_Buttons/Bt_Registration").GetComponent<UIButton>();
        EventDelegate.Set(btRegistration.onClick, delegate ()
        {
            ClickRegistration(itemData);
        });

        UILabel lbInfo = transform.Find("UI_Info/Label").GetComponent<UILabel>();
        lbInfo.text = itemData.ItemHistoryId;
    }
    private void ClickRegistration(ItemData itemData)
    {
        if (itemData.MaxLevel <= itemData.enchantLevel)
        {
            PopupManager.instance.ShowPopupOneButton("최대 강화 수치에 도달하였습니다.", CDataManager.m_LocalText["ok"]); //텍스트
            return;
        }

        UI_ToughenJewel toughenJewel = (UI_ToughenJewel)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ToughenJewel);
        // The enhancement screen is initialised before this popup is deleted; the registration
        // closure holds itemData, so it does not depend on m_selectedItem.
        toughenJewel.Init(itemData);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ToughenJewel_RightPopup);
    }
    private void ClickClose()
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ToughenJewel_RightPopup);
    }
}
