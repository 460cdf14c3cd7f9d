/*
 * Runs a two-slot composition screen in which the player picks two inventory items, either two
 * jewels or two pieces of equipment, and sends a compose request to the server. Each slot is
 * wrapped by SlotData, and the slots' contents are the only selection state. Insert,
 * ClickInvenItem and ClickSeletedJewel change the slots and then call RefreshTable, which rebuilds
 * the inventory list from GetWithoutList. Update re-marks the check state of the inventory rows
 * every frame. The compose button leads through confirmation popups to a network request.
 * RunResult later plays the animation, shows the result popup and empties both slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;

public class UI_Composition : BaseUIComponent
{
	/// <summary>
	/// Wraps one slot transform, which must have a TweenPosition and the children Bt_Icon,
	/// Bt_Icon/Sp_Item, Bt_Icon/Lb_Name and Bt_Icon/Sp_Rank. The button's visibility tracks whether
	/// the slot holds an item.
	/// </summary>
	public class SlotData
	{
		private TweenPosition m_tp;
		private UIButton m_bt;
		private UISprite m_spItem;
		private UILabel m_lbName;
		private ItemData m_item;
		private UISprite m_spRank;

		public SlotData(Transform trParent)
		{
			m_tp = trParent.GetComponent<TweenPosition>();
			// The tween is disabled here so it only moves when RunTween plays it.
			m_tp.enabled = false;
			m_bt = trParent.Find("Bt_Icon").GetComponent<UIButton>();
			m_spItem = trParent.Find("Bt_Icon/Sp_Item").GetComponent<UISprite>();
			m_lbName = trParent.Find("Bt_Icon/Lb_Name").GetComponent<UILabel>();
			m_spRank = trParent.Find("Bt_Icon/Sp_Rank").GetComponent<UISprite>();
		}

		/// <summary>
		/// A null item hides the icon button and clears Item, which is how a slot is emptied.
		/// Otherwise the click callback replaces any earlier handler, the icon and name are filled
		/// in, and the rank badge is shown for every kind except jewels.
		/// </summary>
		public void SetData(ItemData item, EventDelegate.Callback callback)
		{
			if (item == null)
			{
				m_bt.gameObject.SetActive(false);
				m_item = null;
			}
			else
			{
				m_bt.gameObject.SetActive(true);
				// EventDelegate.Set replaces the existing handlers, so a refilled slot never keeps
				// the callback of a previous item.
				EventDelegate.Set(m_bt.onClick, callback);
				m_spItem.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
				m_spItem.spriteName = item.SpriteName;
				m_lbName.text = item.ItemNameId;
				m_item = item;

				if(item.ItemKind == ItemData.eITEM_KIND.JEWEL)
				{
					m_spRank.gameObject.SetActive(false);
				}
				else
				{
					m_spRank.gameObject.SetActive(true);
					// The sprite name is built from the grade's integer value, for example Grade 3
					// gives "img_forge_grade_3".
					m_spRank.spriteName = "img_forge_grade_"+ ((int)item.Grade);
				}
			}
		}

		/// <summary>
		/// The argument goes straight to SetActive, so true makes the button visible.
		/// </summary>
		public void HideIcon(bool bHide)
		{
			m_bt.gameObject.SetActive(bHide);
		}

		public ItemData Item 
		{ 
			get{return m_item;}
		}

		/// <summary>
		/// Forward moves the slot along its tween, and reverse plays it back to the start position.
		/// </summary>
		public void RunTween(bool bForward)
		{
			if(bForward)
			{
				m_tp.PlayForward();
			}
			else
			{
				m_tp.PlayReverse();
			}
		}
	}

	private SlotData m_slot0;
	private SlotData m_slot1;
	private UIButton m_btCompose;
	private GameObject m_goRunEffect;
	private UI_InventoryItems m_inventoryItems;

	private UISprite m_spGauge;
	private UILabel m_lbGaugeValue;

	/// <summary>
	/// Null while slot 0 is empty. Update and ClickCompose read the slots through these.
	/// </summary>
	public ItemData SelectedItem0
	{
		get{return m_slot0.Item;}
	}

	public ItemData SelectedItem1
	{
		get{return m_slot1.Item;}
	}
	
	/// <summary>
	/// Both slots start empty, with hidden buttons and a null Item. The gauge starts at 0 and its
	/// label reads "0%". The inventory component is created through SceneManager and given four
	/// tabs, the item and tab click handlers, and the initial list from GetWithoutList.
	/// </summary>
	void Awake()
	{
		m_slot0 = new SlotData(transform.Find("UI_Item0"));
		m_slot0.SetData(null, null);

		m_slot1 = new SlotData(transform.Find("UI_Item1"));
		m_slot1.SetData(null, null);

		m_btCompose = transform.Find("Bt_Compose").GetComponent<UIButton>();
		// The lambda reads the slots when the button is clicked, not when Awake runs, so it always
		// sees the current selection.
		EventDelegate.Set(m_btCompose.onClick, ()=>
		{
			ClickCompose(m_slot0.Item, m_slot1.Item);
		});

		m_goRunEffect = transform.Find("UI_FX_05").gameObject;
		// The effect stays hidden until RunResult toggles it on.
		m_goRunEffect.gameObject.SetActive(false);

		m_spGauge = transform.FindChild("UI_Gauge/Sp_GaugeFore").GetComponent<UISprite>();
		m_spGauge.fillAmount = 0f;
		
		m_lbGaugeValue = transform.FindChild("UI_Gauge/Lb_Value").GetComponent<UILabel>();
		m_lbGaugeValue.text = string.Format("{0}%", m_spGauge.fillAmount);

		m_inventoryItems = (UI_InventoryItems)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
		UI_InventoryItems.eOPTION[] options = {UI_InventoryItems.eOPTION.WEAPON, UI_InventoryItems.eOPTION.DEFENCE, 
		UI_InventoryItems.eOPTION.ACCESSORY, UI_InventoryItems.eOPTION.JEWEL};
		m_inventoryItems.Init(options, ClickInvenItem, GetWithoutList(), ClickTab);
	}

	/// <summary>
	/// Runs every frame. A row is checked when its item is the same object as either slot's item,
	/// and every other row is unchecked, so the marks follow the slots with no extra bookkeeping.
	/// </summary>
	void Update()
	{
		for(int i=0; i<m_inventoryItems.contents.Count; i++)
		{
			if(SelectedItem0 != null && SelectedItem0 == m_inventoryItems.contents[i].item)
			{
				m_inventoryItems.contents[i].SetCheck(true);
			}
			else if(SelectedItem1 != null && SelectedItem1 == m_inventoryItems.contents[i].item)
			{
				m_inventoryItems.contents[i].SetCheck(true);
			}
			else
			{
				m_inventoryItems.contents[i].SetCheck(false);
			}
		}
	}

	/// <summary>
	/// Puts the item into the first empty slot, slot 0 before slot 1. If both slots are full, no
	/// slot changes, but the table refresh and tab narrowing below still run.
	/// </summary>
	public void Insert(ItemData itemData)
	{
		if(m_slot0.Item == null)
		{
			m_slot0.SetData(itemData, ()=>
			{
				ClickSeletedJewel(m_slot0);
			});
		}
		else if(m_slot1.Item == null)
		{
			m_slot1.SetData(itemData, ()=>
			{
				ClickSeletedJewel(m_slot1);
			});
		}

		// Refreshing first lets the later tab narrowing hold, since RefreshTable only restores all
		// tabs when both slots are empty, and by now at least one slot is full.
		RefreshTable();

		// Limits the inventory to the category of the inserted item. For example, a HAND_LEFT
		// equip leaves only the WEAPON tab enabled and active, so the second pick comes from the
		// same category. Sub kinds not listed here leave the tabs as they were.
		if(itemData.ItemKind == ItemData.eITEM_KIND.JEWEL)
		{			
			m_inventoryItems.SetTabState(new UI_InventoryItems.eOPTION[]{UI_InventoryItems.eOPTION.JEWEL});
			m_inventoryItems.SetActiveTab(UI_InventoryItems.eOPTION.JEWEL);
		}
		else if(itemData.ItemKind == ItemData.eITEM_KIND.EQUIP)
		{
			if(itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT)
			{			
				m_inventoryItems.SetTabState(new UI_InventoryItems.eOPTION[]{UI_InventoryItems.eOPTION.WEAPON});
				m_inventoryItems.SetActiveTab(UI_InventoryItems.eOPTION.WEAPON);
			}
			else if(itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET
				|| itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES
				|| itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES)
			{			
				m_inventoryItems.SetTabState(new UI_InventoryItems.eOPTION[]{UI_InventoryItems.eOPTION.DEFENCE});
				m_inventoryItems.SetActiveTab(UI_InventoryItems.eOPTION.DEFENCE);
			}
			else if(itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE
				|| itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING)
			{			
				m_inventoryItems.SetTabState(new UI_InventoryItems.eOPTION[]{UI_InventoryItems.eOPTION.ACCESSORY});
				m_inventoryItems.SetActiveTab(UI_InventoryItems.eOPTION.ACCESSORY);
			}
		}
	}

	/// <summary>
	/// Coroutine for a finished composition. A transparency block is added at the start and removed
	/// at the end, and the whole sequence takes about 3.3 seconds. The slots tween out, the effect
	/// plays, the slots tween back, and then the result popup opens and both slots are emptied.
	/// </summary>
	public IEnumerator RunResult(ItemData jewel)
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
		m_slot0.RunTween(true);
		m_slot1.RunTween(true);
		Debug.Log("0000000");
		yield return new WaitForSeconds(0.3f);
		// Turning the effect off before turning it on restarts it even if it is still active from
		// an earlier run.
		m_goRunEffect.SetActive(false);
		m_goRunEffect.SetActive(true);
		Debug.Log("1111111");
		yield return new WaitForSeconds(3.0f);
		m_slot0.RunTween(false);
		m_slot1.RunTween(false);
		Debug.Log("2222222");

		UI_ComposeJewelResultPopup popup  = (UI_ComposeJewelResultPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ComposeJewelResultPopup);
		popup.Init(jewel);

		// The slots are cleared after the popup is opened, so RefreshTable below restores all
		// tabs.
		m_slot0.SetData(null, null);
		m_slot1.SetData(null, null);
		RefreshTable();
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
	}

	/// <summary>
	/// Clicking an item that already sits in a slot removes it from that slot. Otherwise, when a
	/// slot is free and the item is not a jewel, an item popup opens with only the
	/// REGIST_COMPOSITION button. A jewel clicked here, or any item clicked when both slots are
	/// full, has no effect in this method.
	/// </summary>
	private void ClickInvenItem(ItemData itemData)
	{
		if(m_slot0.Item == itemData)
		{
			ClickSeletedJewel(m_slot0);
		}
		else if(m_slot1.Item == itemData)
		{
			ClickSeletedJewel(m_slot1);
		}
		else if(m_slot0.Item == null || m_slot1.Item == null)
		{
			if(itemData.ItemKind != ItemData.eITEM_KIND.JEWEL)
			{
				Debug.Log ("Equiped jewel???? count = " + (itemData.m_jewels != null ? itemData.m_jewels.Length : 0));
				UI_ItemPopup popup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
				UI_Inventory_ItemPopup.eBUTTON[] btOptions = {UI_Inventory_ItemPopup.eBUTTON.REGIST_COMPOSITION};
				popup.Init(itemData, btOptions, UI_Inventory_ItemPopup.eCOMPARE.OFF);
			}
		}
	}
	/// <summary>
	/// Rebuilds the inventory rows from GetWithoutList. When both slots are empty it re-enables all
	/// four tabs, undoing the narrowing done in Insert.
	/// </summary>
	private void RefreshTable()
	{
		m_inventoryItems.Refresh(GetWithoutList());
		
		if(m_slot0.Item == null && m_slot1.Item == null)
		{
			m_inventoryItems.SetTabState(new UI_InventoryItems.eOPTION[]{UI_InventoryItems.eOPTION.WEAPON, UI_InventoryItems.eOPTION.DEFENCE,
			UI_InventoryItems.eOPTION.JEWEL, UI_InventoryItems.eOPTION.ACCESSORY});
		}
	}

	/// <summary>
	/// Builds the list that Init and Refresh receive, drawn from the inventory minus equipped
	/// items. The first pass adds each item that is below its MaxLevel or whose ChangeGrade is 0.
	/// Each filled slot then adds every inventory item whose Grade differs from that slot's item.
	/// The same item can be added by more than one pass.
	/// </summary>
	private List<ItemData> GetWithoutList()
	{
		List<ItemData> targetList = new List<ItemData>();
		List<ItemData> inventory = InventoryManager.instance.AllItemsWithOutEquiped;
		//기본적으로 보석, 강화가안되있거나 또는 그레이드 변경 전거
		for(int i=0; i<inventory.Count; i++)
		{
			if(inventory[i].enchantLevel < inventory[i].MaxLevel || inventory[i].ChangeGrade == 0)
			{
				targetList.Add(inventory[i]);
			}
		}

		if(m_slot0.Item != null)
		{
			for(int i=0; i<inventory.Count; i++)
			{
				if(m_slot0.Item.Grade != inventory[i].Grade)
				{
					targetList.Add(inventory[i]);
				}
			}
		}

		if(m_slot1.Item != null)
		{
			for(int i=0; i<inventory.Count; i++)
			{
				if(m_slot1.Item.Grade != inventory[i].Grade)
				{
					targetList.Add(inventory[i]);
				}
			}
		}

		return targetList;
	}

	/// <summary>
	/// Both slots must hold an item, or a one-button popup opens instead. Either branch that passes
	/// this check ends in a confirmation popup whose confirm button calls ClickComposeYes.
	/// </summary>
	private void ClickCompose(ItemData jewel0, ItemData jewel1)
	{
		if(jewel0 != null && jewel1 != null )
		{
			if(jewel0.m_jewels != null || jewel1.m_jewels != null)
			{
				// Reached when at least one m_jewels is non-null; a null array counts as empty.
				if ((jewel0.m_jewels != null && jewel0.m_jewels.Length > 0) || (jewel1.m_jewels != null && jewel1.m_jewels.Length > 0))
				{
					// This two-button variant warns that the socketed jewels will be lost, and it
					// passes the second label as the confirm button's text.
					PopupManager.instance.ShowPopupTwoButton("합성하시겠습니까?\n보석이 박혀 있습니다. 보석은 사라집니다. ", 
					                                         "아니오", 
					                                         "예", 
					                                         null, 
					                                         ()=>
					{
						ClickComposeYes(jewel0, jewel1);
					}, string.Empty );
				}
				else
				{
					ShowCompPopup(jewel0, jewel1);
				}
			}
			else
			{
				ShowCompPopup(jewel0, jewel1);
			}
		}
		else
		{
			PopupManager.instance.ShowPopupOneButton("보석을 넣어주세요", CDataManager.m_LocalText["ok"], null, false);
		}
	}

	/// <summary>
	/// Plain confirmation popup with localized cancel and ok labels, used when neither item has
	/// socketed jewels.
	/// </summary>
	private void ShowCompPopup (ItemData jewel0, ItemData jewel1)
	{
		PopupManager.instance.ShowPopupTwoButton("합성하시겠습니까?",
		                                         CDataManager.m_LocalText["cancel"],
		                                         CDataManager.m_LocalText["ok"], null,
		                                         ()=>
		{
			ClickComposeYes(jewel0, jewel1);
		}, string.Empty );
	}

	/// <summary>
	/// The request type is chosen from item0's kind only: SendComposeJewelReq when it is a jewel,
	/// SendComposeItemReq otherwise. Both send the two server unique ids in slot order.
	/// </summary>
	private void ClickComposeYes(ItemData item0, ItemData item1)
	{
		if(item0.ItemKind == ItemData.eITEM_KIND.JEWEL)
		{
			NetworkManager.instance.networkSender.SendComposeJewelReq(item0.m_lServerUniqueId, item1.m_lServerUniqueId);
		}
		else
		{
			NetworkManager.instance.networkSender.SendComposeItemReq(item0.m_lServerUniqueId, item1.m_lServerUniqueId);
		}
	}

	/// <summary>
	/// Empties the given slot and refreshes the list. It is used both by the slot button's click
	/// callback and by clicking the same item again in the inventory.
	/// </summary>
	private void ClickSeletedJewel(SlotData slotData)
	{
		slotData.SetData(null, null);
		RefreshTable();
	}

	/// <summary>
	/// WEAPON, DEFENCE and ACCESSORY show UI_Info0, while JEWEL and ETC show UI_Info1. Any other
	/// tab value leaves both panels as they are.
	/// </summary>
	private void ClickTab(UI_InventoryItems.eTAB eTab)
	{
		GameObject uiInfo0 = transform.Find("UI_Info0").gameObject;
		GameObject uiInfo1 = transform.Find("UI_Info1").gameObject;
		
		switch(eTab)
		{
		case UI_InventoryItems.eTAB.WEAPON:
		case UI_InventoryItems.eTAB.DEFENCE:
		case UI_InventoryItems.eTAB.ACCESSORY:
			uiInfo0.SetActive(true);
			uiInfo1.SetActive(false);
			break;
			
		case UI_InventoryItems.eTAB.JEWEL:
		case UI_InventoryItems.eTAB.ETC:
			uiInfo0.SetActive(false);
			uiInfo1.SetActive(true);
			break;
		}
	}
}
