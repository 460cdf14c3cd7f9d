/*
 * Fills the production item popup with the item's stat name and value, name, icon sprite,
 * equipment grade badge and socket slots, and closes it through SceneManager when confirm is
 * pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class UI_ProductionItemPopup : BaseUIComponent
{
    // 아이템1개 정보만 표시한다
    public void Init(ItemData itemData)
    {
        UILabel lbInfo = transform.Find("Lb_Info").GetComponent<UILabel>();
        lbInfo.text = InventoryManager.instance.GetItemStatName(itemData);
        UILabel lbInfoValue = transform.Find("Lb_Info_Value").GetComponent<UILabel>();
        lbInfoValue.text = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
        UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
        lbName.text = itemData.ItemNameId;
        UIButton btConfirm = transform.Find("Bt_Confirm").GetComponent<UIButton>();
        EventDelegate.Set(btConfirm.onClick, delegate ()
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ProductionItemPopup);
        });
        UISprite spItem = transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
        spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        spItem.spriteName = itemData.SpriteName;
        UISprite spRank = transform.Find("UI_Item/Sp_Rank").GetComponent<UISprite>();
        if (itemData.ItemKind == ItemData.eITEM_KIND.EQUIP)
        {
            // Only equipment gets a grade badge; a Grade printing as "b" gives sprite
            // "ico_big_grade_B", and other kinds keep the sprite the prefab has.
            spRank.spriteName = "ico_big_grade_" + itemData.Grade.ToString().ToUpper();
        }
        List<GameObject> slotList = new List<GameObject>();
        List<GameObject> jewelList = new List<GameObject>();
        // All three slots start hidden so prefab slots don't show for items with fewer sockets;
        // the prefab must hold Sp_Slot0 to Sp_Slot2.
        for (int i = 0; i < 3; ++i)
        {
            slotList.Add(transform.Find("UI_Socket/Sp_Slot" + i).gameObject);
            slotList[i].SetActive(false);
            jewelList.Add(slotList[i].transform.Find("Sp_Jewel").gameObject);
        }
        // With SocketCount 2 and jewels [set, null], slot 0 shows a jewel, slot 1 shows empty and
        // slot 2 stays hidden; counts above three run past slotList.
        for (int i = 0; i < itemData.SocketCount; ++i)
        {
            slotList[i].SetActive(true);
            jewelList[i].SetActive(itemData.m_jewels[i] != null);
        }
    }
}
