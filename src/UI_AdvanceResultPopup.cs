/*
 * Fills a result popup comparing an item before and after an upgrade: icons and grade badges for
 * both items, then the new item's name and its stat at its current enchant level.
 */
using UnityEngine;

public class UI_AdvanceResultPopup : BaseUIComponent {

    // Use this for initialization
    public void Init(ItemData oldItem, ItemData newItem)
    {
        
        UISprite oldSprite = transform.Find("UI_ItemBefore/Sp_Item").GetComponent<UISprite>();
        oldSprite.atlas = ResourceManager.instance.GetAtlas(oldItem.AtlasName);
        oldSprite.spriteName = oldItem.SpriteName;

        UISprite oldRankSprite = transform.Find("UI_ItemBefore/Sp_Rank").GetComponent<UISprite>();
        // The badge sprite name is built from the grade's enum name in upper case, so the atlas
        // needs one sprite per grade under that pattern.
        oldRankSprite.spriteName = "ico_big_grade_" + oldItem.Grade.ToString().ToUpper();

        UISprite newSprite = transform.Find("UI_ItemAfter/Sp_Item").GetComponent<UISprite>();
        newSprite.atlas = ResourceManager.instance.GetAtlas(newItem.AtlasName);
        newSprite.spriteName = newItem.SpriteName;

        UISprite newRankSprite = transform.Find("UI_ItemAfter/Sp_Rank").GetComponent<UISprite>();
        newRankSprite.spriteName = "ico_big_grade_" + newItem.Grade.ToString().ToUpper();

        UIButton confirmButton = transform.Find("Bt_Confirm").GetComponent<UIButton>();
        // EventDelegate.Set replaces earlier handlers, so calling Init again does not stack them.
        // Confirming removes the popup through SceneManager.
        EventDelegate.Set(confirmButton.onClick ,delegate () {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.AdvanceResultPopup);
        });

        UILabel itemName = transform.Find("Lb_Name").GetComponent<UILabel>();
        itemName.text = newItem.ItemNameId;

        UILabel stat_Name = transform.Find("UI_Info/Lb_Stat_Name").GetComponent<UILabel>();
        stat_Name.text = InventoryManager.instance.GetItemStatName(newItem);

        UILabel stat_Value = transform.Find("UI_Info/Lb_Stat_Value").GetComponent<UILabel>();
        stat_Value.text = InventoryManager.instance.GetItemStatValue(newItem, newItem.enchantLevel);
    }
}
