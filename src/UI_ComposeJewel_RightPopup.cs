/*
 * Item detail side popup used in jewel composition. Init stores the item and shows its name, icon,
 * price, toughening bar and history text, using the inherited helpers for price and toughening. It
 * also wires the close and registration buttons. Registration hands the item to the composition
 * window and then removes this popup.
 */
using System;
using UnityEngine;

public class UI_ComposeJewel_RightPopup : UI_Inventory_ItemPopup
{
	private ItemData m_selectedItem;

	/// <summary>
	/// Holds the item from the last Init call, and is null before any Init.
	/// </summary>
	public ItemData SelectedItem
	{
		get
		{
			return this.m_selectedItem;
		}
	}

	/// <summary>
	/// EventDelegate.Set replaces a button's handlers, so a repeated Init rebinds them to the new
	/// item instead of stacking them.
	/// </summary>
	public void Init(ItemData itemData)
	{
		this.m_selectedItem = itemData;
		UIButton closeButton = base.transform.Find("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(closeButton.onClick, delegate
		{
			this.ClickClose();
		});
		UILabel nameLabel = base.transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
		nameLabel.text = itemData.ItemNameId;
		UISprite itemIcon = base.transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
		itemIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		itemIcon.spriteName = itemData.SpriteName;
		UILabel priceLabel = base.transform.Find("UI_Infos/UI_Sell/Label").GetComponent<UILabel>();
		// InitPrice and InitToughen come from UI_Inventory_ItemPopup and write into the label and
		// slider found here.
		this.InitPrice(priceLabel, itemData);
		UILabel toughenLabel = base.transform.Find("UI_Stat/Lb_Toughen").GetComponent<UILabel>();
		UISlider toughenBar = base.transform.Find("UI_Stat/Progress Bar").GetComponent<UISlider>();
		this.InitToughen(toughenLabel, toughenBar, itemData);
		UIButton registrationButton = base.transform.Find("UI_Buttons/Bt_Registration").GetComponent<UIButton>();
		EventDelegate.Set(registrationButton.onClick, delegate
		{
			this.ClickRegistration(itemData);
		});
		UILabel historyLabel = base.transform.Find("UI_Info/Label").GetComponent<UILabel>();
		historyLabel.text = itemData.ItemHistoryId;
	}

	private void ClickRegistration(ItemData itemData)
	{
		// The Composition component must be open and be a UI_Composition, since the result is cast
		// and used without a check.
		UI_Composition compositionWindow = (UI_Composition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Composition);
		compositionWindow.Insert(itemData);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewel_RightPopup);
	}

	private void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewel_RightPopup);
	}
}
