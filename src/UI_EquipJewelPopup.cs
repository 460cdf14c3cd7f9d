/*
 * Runs a popup for putting a jewel into one socket of an item. Init keeps only the inventory
 * jewels whose sub-kind matches the socket's grade. If any match, it fills a wrapped table with
 * them; if none do, it shows an empty label and locks OK. InitContent lays out two jewels per
 * table row, ClickJewel moves the check mark, and ClickEquip stores the chosen jewel and slot and
 * sends the equip request.
 */
using ObteVex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_EquipJewelPopup : BaseUIComponent
{
	private List<ItemData> m_jewelInInventory;

	/// <summary>
	/// This is the index into m_jewelInInventory. It starts at 0, so the first matching jewel is
	/// checked and used if the player never clicks one.
	/// </summary>
	private int m_nSelectedIndex;

	/// <summary>
	/// Each row cell's component is added here once, when that cell is first set up. ClickJewel
	/// walks this list to update every check mark.
	/// </summary>
	private List<UI_EquipJewelPopup_Content> m_contents = new List<UI_EquipJewelPopup_Content>();

	private ItemData m_selecetedJewel;

	/// <summary>
	/// Set by ClickEquip together with SelectedJewel, so both can be read after the request is
	/// sent.
	/// </summary>
	public int m_EquipSlot;

	public ItemData SelectedJewel
	{
		get
		{
			return this.m_selecetedJewel;
		}
	}

	public void Init(ItemData itemData, int nSlot)
	{
		GameObject table = base.transform.Find("UI_Table").gameObject;
		KSTableUtil tableUtil = table.AddComponent<KSTableUtil>();
		GameObject noneLabel = base.transform.FindChild("Lb_None").gameObject;
		this.m_jewelInInventory = new List<ItemData>();
		int subKind = 0;
		for (int i = 0; i < InventoryManager.instance.Jewels.Count; i++)
		{
			subKind = (int)InventoryManager.instance.Jewels[i].ItemSubKind;
			// A jewel matches when its sub-kind, as an integer, equals the grade of the socket at
			// nSlot.
			if (subKind == itemData.SocketProp[nSlot].grade)
			{
				this.m_jewelInInventory.Add(InventoryManager.instance.Jewels[i]);
			}
		}
		UIButton cancelButton = base.transform.Find("UI_Button/Bt_Cancel").GetComponent<UIButton>();
		EventDelegate.Set(cancelButton.onClick, delegate()
		{
			this.ClickCancel();
		});
		UIButton okButton = base.transform.Find("UI_Button/Bt_Ok").GetComponent<UIButton>();
		EventDelegate.Set(okButton.onClick, delegate()
		{
			this.ClickEquip(itemData, nSlot);
		});
		GameObject okLock = base.transform.Find("UI_Button/Sp_OkLock").gameObject;
		// With no matching jewel the OK button is hidden, so ClickEquip can't index an empty list.
		if (this.m_jewelInInventory.Count > 0)
		{
			table.SetActive(true);
			noneLabel.SetActive(false);
			okLock.SetActive(false);
			okButton.gameObject.SetActive(true);
			tableUtil.SetInit(new UIWrapContent.OnInitializeItem(this.InitContent), this.m_jewelInInventory.Count);
		}
		else
		{
			table.SetActive(false);
			noneLabel.SetActive(true);
			okLock.SetActive(true);
			okButton.gameObject.SetActive(false);
		}
	}

	private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		// Every table row holds two cells. Row r shows jewels 2r and 2r+1, so row 3 shows jewels 6
		// and 7. If the count is odd, the second cell of the last row is hidden.
		for (int i = 0; i < 2; i++)
		{
			Transform cell = go.transform.Find("UI_Content" + i);
			UI_EquipJewelPopup_Content content = cell.GetComponent<UI_EquipJewelPopup_Content>();
			if (content == null)
			{
				content = cell.gameObject.AddComponent<UI_EquipJewelPopup_Content>();
				this.m_contents.Add(content);
			}
			int jewelIndex = nRealIndex * 2 + i;
			if (jewelIndex < this.m_jewelInInventory.Count)
			{
				ItemData jewel = this.m_jewelInInventory[jewelIndex];
				content.Init(jewel, jewelIndex, delegate()
				{
					this.ClickJewel(jewel, content);
				});
				content.gameObject.SetActive(true);
				// Rows are reused while scrolling, so the check mark is set again from the stored
				// index each time a row is filled.
				content.SetCheck(jewelIndex == this.m_nSelectedIndex);
			}
			else
			{
				content.gameObject.SetActive(false);
			}
		}
	}

	private void ClickJewel(ItemData jewel, UI_EquipJewelPopup_Content content)
	{
		// The selection is stored as the jewel's list index, which stays valid for whichever cell
		// shows that jewel later.
		this.m_nSelectedIndex = content.Index;
		for (int i = 0; i < this.m_contents.Count; i++)
		{
			this.m_contents[i].SetCheck(this.m_contents[i].Index == this.m_nSelectedIndex);
		}
	}

	private void ClickCancel()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
		SoundManager.instance.PlayFx("Button_Menu_Close", new Vector3(0f, 0f, 0f));
	}

	private void ClickEquip(ItemData itemData, int nSlot)
	{
		// Uses the stored index. It sends the item's server id, the jewel's server id and the slot
		// number.
		this.m_selecetedJewel = this.m_jewelInInventory[this.m_nSelectedIndex];
		this.m_EquipSlot = nSlot;
		NetworkManager.instance.networkSender.SendEquipJewel(itemData.m_lServerUniqueId, this.m_selecetedJewel.m_lServerUniqueId, nSlot);
	}
}
