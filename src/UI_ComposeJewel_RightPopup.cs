using System;
using UnityEngine;

/// <summary>
/// Detail popup for an item picked as a composition candidate; it can register that item in the
/// Composition window.
/// </summary>
public class UI_ComposeJewel_RightPopup : UI_Inventory_ItemPopup
{
	private ItemData m_selectedItem;

	public ItemData SelectedItem
	{
		get
		{
			return this.m_selectedItem;
		}
	}

	/// <summary>
	/// Handlers are set, not added, so calling Init again replaces the item used by Registration.
	/// </summary>
	public void Init(ItemData itemData)
	{
		this.m_selectedItem = itemData;
		UIButton component = base.transform.Find("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(component.onClick, delegate
		{
			this.ClickClose();
		});
		UILabel component2 = base.transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
		component2.text = itemData.ItemNameId;
		UISprite component3 = base.transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
		component3.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		component3.spriteName = itemData.SpriteName;
		UILabel component4 = base.transform.Find("UI_Infos/UI_Sell/Label").GetComponent<UILabel>();
		this.InitPrice(component4, itemData);
		UILabel component5 = base.transform.Find("UI_Stat/Lb_Toughen").GetComponent<UILabel>();
		UISlider component6 = base.transform.Find("UI_Stat/Progress Bar").GetComponent<UISlider>();
		this.InitToughen(component5, component6, itemData);
		UIButton component7 = base.transform.Find("UI_Buttons/Bt_Registration").GetComponent<UIButton>();
		EventDelegate.Set(component7.onClick, delegate
		{
			this.ClickRegistration(itemData);
		});
		UILabel component8 = base.transform.Find("UI_Info/Label").GetComponent<UILabel>();
		component8.text = itemData.ItemHistoryId;
	}

	/// <summary>
	/// Needs the Composition window to be open, since its component is cast and used directly; the
	/// popup closes after inserting.
	/// </summary>
	private void ClickRegistration(ItemData itemData)
	{
		UI_Composition ui_Composition = (UI_Composition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Composition);
		ui_Composition.Insert(itemData);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewel_RightPopup);
	}

	private void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewel_RightPopup);
	}
}
