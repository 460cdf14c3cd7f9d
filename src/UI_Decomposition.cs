/*
 * Runs the item decomposition screen. Awake looks up the child widgets, opens the shared inventory
 * list filtered to weapon, defence and accessory items, and wires the buttons. An item picked in
 * that list goes through an item popup; Init then loads the chosen item into the centre slot, and
 * Update keeps that item's row checked in the list every frame. ClickDecomposition asks for
 * confirmation before anything is sent. The SetResult coroutine clears the selection and plays the
 * result effects, then fills up to five material slots one by one before it refreshes the
 * inventory.
 */
using blame_messages;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Decomposition : BaseUIComponent
{
	/// <summary>
	/// Five material slots. Awake fills each index from the child "UI_Slot" plus that index, and
	/// m_goMaterialEffects keeps the same order, so slot i and effect i always belong together.
	/// </summary>
	public UI_Inventory_EquipedSlot[] m_slots = new UI_Inventory_EquipedSlot[5];

	private UIButton m_btDecomposition;

	private UISprite m_spItem;

	private UISprite m_spGradeBack;

	private UIButton m_btSeletedItem;

	private UILabel m_lbPrice;

	private GameObject m_goRunEffect;

	private GameObject m_goHighlightEffect;

	private UILabel m_lbName;

	private UI_InventoryItems m_inventoryItems;

	/// <summary>
	/// Holds one "UI_FX_04" effect per material slot, in slot order. SetResult restarts the effect
	/// at index i when it fills slot i.
	/// </summary>
	private List<GameObject> m_goMaterialEffects = new List<GameObject>();

	/// <summary>
	/// This is null when no item is loaded. Init sets it, while SetResult and ClickSeletedItem
	/// clear it, and Update and ClickDecomposition read it.
	/// </summary>
	public ItemData selectedItem { get; private set; }

	private void Awake()
	{
		this.m_inventoryItems = (UI_InventoryItems)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
		// Only these three item kinds are shown in the inventory list, and clicking a row calls
		// ClickInvenItem.
		UI_InventoryItems.eOPTION[] type = new UI_InventoryItems.eOPTION[]
		{
			UI_InventoryItems.eOPTION.WEAPON,
			UI_InventoryItems.eOPTION.DEFENCE,
			UI_InventoryItems.eOPTION.ACCESSORY
		};
		this.m_inventoryItems.Init(type, new UI_InventoryItems.Callback_ClickInvenItem(this.ClickInvenItem), null, null);
		this.m_btSeletedItem = base.transform.Find("UI_Item/Bt_Icon").GetComponent<UIButton>();
		EventDelegate.Set(this.m_btSeletedItem.onClick, delegate()
		{
			this.ClickSeletedItem();
		});
		// The centre icon stays hidden until Init loads an item.
		this.m_btSeletedItem.gameObject.SetActive(false);
		this.m_spItem = base.transform.Find("UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite>();
		this.m_spGradeBack = base.transform.Find("UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite>();
		for (int i = 0; i < this.m_slots.Length; i++)
		{
			UI_Inventory_EquipedSlot slot = base.transform.Find("UI_Info/UI_Materials/UI_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			slot.Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
			this.m_slots[i] = slot;
			this.m_goMaterialEffects.Add(slot.transform.Find("UI_FX_04").gameObject);
			// Each material effect starts off, so SetResult can turn it on later to play it.
			this.m_goMaterialEffects[i].SetActive(false);
		}
		this.m_goRunEffect = base.transform.Find("UI_FX_01").gameObject;
		this.m_goRunEffect.SetActive(false);
		this.m_goHighlightEffect = base.transform.Find("UI_Item/Bt_Icon/UI_FX_02").gameObject;
		this.m_goHighlightEffect.SetActive(false);
		this.m_lbPrice = base.transform.Find("Sp_Price/Lb_Price_Value").GetComponent<UILabel>();
		// A dash means no item is loaded. SetResult puts it back after a run.
		this.m_lbPrice.text = "-";
		this.m_btDecomposition = base.transform.Find("Bt_Decomposition").GetComponent<UIButton>();
		EventDelegate.Set(this.m_btDecomposition.onClick, delegate()
		{
			this.ClickDecomposition();
		});
		this.m_lbName = base.transform.Find("UI_Item/Sp_Name/Label").GetComponent<UILabel>();
		this.m_lbName.text = string.Empty;
	}

	private void Update()
	{
		// Every visible inventory row is rechecked each frame, so exactly the row holding
		// selectedItem shows its check mark. With no selection, no row does.
		for (int i = 0; i < this.m_inventoryItems.contents.Count; i++)
		{
			if (this.selectedItem != null && this.selectedItem == this.m_inventoryItems.contents[i].item)
			{
				this.m_inventoryItems.contents[i].SetCheck(true);
			}
			else
			{
				this.m_inventoryItems.contents[i].SetCheck(false);
			}
		}
	}

	public void Init(ItemData itemData)
	{
		this.selectedItem = itemData;
		// Builds the grade frame from the grade's integer value. For example, a grade whose value
		// is 3 gives "img_forge_grade_3".
		this.m_goHighlightEffect.SetActive(true);
		this.m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		this.m_spItem.spriteName = itemData.SpriteName;
		this.m_spGradeBack.spriteName = "img_forge_grade_" + (int)itemData.Grade;
		this.m_btSeletedItem.gameObject.SetActive(true);
		this.m_lbName.text = itemData.ItemNameId;
		for (int i = 0; i < this.m_slots.Length; i++)
		{
			// Clears all five material slots so results from an earlier run don't stay next to the
			// new item.
			this.m_slots[i].Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
		}
		this.m_lbPrice.text = this.selectedItem.DisPrice.ToString();
		// Refreshes the inventory list so it reflects the newly loaded item.
		this.m_inventoryItems.Refresh(null);
	}

	public IEnumerator SetResult(List<ItemData> materials, List<MaterialInfo> materialInfos)
	{
		// Puts up a transparent block for the whole sequence so input is held until it is removed
		// at the end.
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
		// The selection is cleared at the start, so Update unchecks the row straight away and a
		// second decomposition can't start from the same item.
		this.selectedItem = null;
		this.m_lbPrice.text = "-";
		this.m_goRunEffect.SetActive(false);
		// Turning the effect off and then on again restarts it, even if it was still active from
		// an earlier run.
		this.m_goRunEffect.SetActive(true);
		this.m_goHighlightEffect.SetActive(false);
		this.m_lbName.text = string.Empty;
		yield return new WaitForSeconds(2f);
		this.m_btSeletedItem.gameObject.SetActive(false);
		// There are four seconds in total before the first material appears, and then 0.3 s before
		// each one. For example, three materials finish at about 4.9 s.
		yield return new WaitForSeconds(2f);
		// materials and materialInfos are read at the same index, so materialInfos must be at
		// least as long as materials. Only five slots exist, so more than five materials cannot be
		// shown.
		for (int i = 0; i < materials.Count; i++)
		{
			yield return new WaitForSeconds(0.3f);
			this.m_goMaterialEffects[i].SetActive(false);
			this.m_goMaterialEffects[i].SetActive(true);
			this.m_slots[i].Init(materials[i], null, UI_Inventory_EquipedSlot.eSET.NONE);
			// Writes the material count as "x" followed by the value. A value of 12 shows "x12".
			this.m_slots[i].transform.Find("Bt_Item/Lb_Number").GetComponent<UILabel>().text = "x" + materialInfos[i].value;
		}
		this.m_inventoryItems.Refresh(null);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
		yield break;
	}

	private void ClickInvenItem(ItemData itemData)
	{
		UI_ItemPopup itemPopup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
		// The popup shows only the register-for-decomposition button, with item comparison turned
		// off.
		itemPopup.Init(itemData, new UI_Inventory_ItemPopup.eBUTTON[]
		{
			UI_Inventory_ItemPopup.eBUTTON.REGIST_DECOMPOSITION
		}, UI_Inventory_ItemPopup.eCOMPARE.OFF);
	}

	private void ClickDecomposition()
	{
		// With an item loaded, a two-button confirmation appears, and its second button calls
		// ClickDecompositionYes. Without one, a one-button notice appears instead.
		if (this.selectedItem != null)
		{
			PopupManager.instance.ShowPopupTwoButton("아이템을 분해하시겠습니까?\n한번 분해된 아이템은\n복구되지 않습니다.", "아니오", "예", null, delegate()
			{
				this.ClickDecompositionYes();
			}, string.Empty);
		}
		else
		{
			PopupManager.instance.ShowPopupOneButton("분해할 아이템을 넣어주세요.", CDataManager.m_LocalText["ok"], null, false);
		}
	}

	private void ClickDecompositionYes()
	{
	}

	private void ClickSeletedItem()
	{
		// Clicking the loaded icon unloads the item, hides the icon and refreshes the list. The
		// price label and highlight effect are left as they are.
		this.selectedItem = null;
		this.m_lbName.text = string.Empty;
		this.m_btSeletedItem.gameObject.SetActive(false);
		this.m_inventoryItems.Refresh(null);
	}
}
