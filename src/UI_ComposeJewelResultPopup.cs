using System;
using UnityEngine;

/// <summary>
/// Result popup after composing, showing the stat name and value at the item's enchant level.
/// </summary>
public class UI_ComposeJewelResultPopup : BaseUIComponent
{
	public void Init(ItemData item)
	{
		UILabel component = base.transform.Find("Lb_Info").GetComponent<UILabel>();
		component.text = InventoryManager.instance.GetItemStatName(item);
		UILabel component2 = base.transform.Find("Lb_Info_Value").GetComponent<UILabel>();
		component2.text = InventoryManager.instance.GetItemStatValue(item, item.enchantLevel);
		UILabel component3 = base.transform.Find("Lb_Name").GetComponent<UILabel>();
		component3.text = item.ItemNameId;
		UIButton component4 = base.transform.Find("Bt_Confirm").GetComponent<UIButton>();
		EventDelegate.Set(component4.onClick, delegate
		{
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewelResultPopup);
		});
		UISprite component5 = base.transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
		component5.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
		component5.spriteName = item.SpriteName;
		UISprite component6 = base.transform.Find("UI_Item/Sp_Rank").GetComponent<UISprite>();
		// Jewels show no grade badge; other items use "ico_big_grade_" plus the grade name in
		// lower case.
		if (item.ItemKind == ItemData.eITEM_KIND.JEWEL)
		{
			component6.gameObject.SetActive(false);
		}
		else
		{
			component6.gameObject.SetActive(true);
			component6.spriteName = "ico_big_grade_" + item.Grade.ToString().ToLower();
		}
	}
}
