/*
 * Result popup after composing a jewel. Init fills in the item's stat name, its stat value at the
 * enchant level, its name and its icon. The confirm button removes the popup.
 */
using System;
using UnityEngine;

public class UI_ComposeJewelResultPopup : BaseUIComponent
{
	public void Init(ItemData item)
	{
		UILabel statNameLabel = base.transform.Find("Lb_Info").GetComponent<UILabel>();
		statNameLabel.text = InventoryManager.instance.GetItemStatName(item);
		UILabel statValueLabel = base.transform.Find("Lb_Info_Value").GetComponent<UILabel>();
		statValueLabel.text = InventoryManager.instance.GetItemStatValue(item, item.enchantLevel);
		UILabel nameLabel = base.transform.Find("Lb_Name").GetComponent<UILabel>();
		nameLabel.text = item.ItemNameId;
		UIButton confirmButton = base.transform.Find("Bt_Confirm").GetComponent<UIButton>();
		EventDelegate.Set(confirmButton.onClick, delegate
		{
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewelResultPopup);
		});
		UISprite itemIcon = base.transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
		itemIcon.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
		itemIcon.spriteName = item.SpriteName;
		UISprite gradeIcon = base.transform.Find("UI_Item/Sp_Rank").GetComponent<UISprite>();
		// Jewels hide the grade badge. Other kinds show a sprite named from the lowercased Grade
		// enum name; a grade named Rare would give "ico_big_grade_rare".
		if (item.ItemKind == ItemData.eITEM_KIND.JEWEL)
		{
			gradeIcon.gameObject.SetActive(false);
		}
		else
		{
			gradeIcon.gameObject.SetActive(true);
			gradeIcon.spriteName = "ico_big_grade_" + item.Grade.ToString().ToLower();
		}
	}
}
