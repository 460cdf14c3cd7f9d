/*
 * Shows one inventory row for an item. Awake caches the labels, sprites and three socket/jewel
 * pairs under the row. Init either fills them from an ItemData or hides the whole "UI_Info" group
 * when it is given null. SetCheck turns only the check mark on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Decomposition_Content : MonoBehaviour
{
	public int m_nContentIndex;

	private UILabel m_lbName;

	private UISprite m_spCheck;

	private UISprite m_spRankBack;

	private UISprite m_spItem;

	private UILabel m_lbToughen;

	private UILabel m_lbStat;

	private UIButton m_bt;

	private UISprite m_spGrade;

	private GameObject m_goActive;

	private List<GameObject> m_goSocket = new List<GameObject>();

	private List<GameObject> m_goJewel = new List<GameObject>();

	private void Awake()
	{
		this.m_lbName = base.transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
		this.m_spRankBack = base.transform.Find("UI_Info/Sp_Rank_Back").GetComponent<UISprite>();
		this.m_spItem = base.transform.Find("UI_Info/Sp_Item").GetComponent<UISprite>();
		this.m_spCheck = base.transform.Find("UI_Info/Sp_Check").GetComponent<UISprite>();
		this.m_lbToughen = base.transform.Find("UI_Info/Lb_Toughen").GetComponent<UILabel>();
		this.m_lbStat = base.transform.Find("UI_Info/Lb_Stat").GetComponent<UILabel>();
		this.m_bt = base.transform.Find("Bt_Background").GetComponent<UIButton>();
		this.m_spGrade = base.transform.Find("UI_Info/Sp_GradeValue").GetComponent<UISprite>();
		// There are exactly three socket objects, each with a "Sp_Jewel" child. m_goJewel[i] is
		// always the jewel of m_goSocket[i].
		for (int i = 0; i < 3; i++)
		{
			this.m_goSocket.Add(base.transform.Find("UI_Info/UI_Socket/Sp_Slot" + i).gameObject);
			this.m_goJewel.Add(this.m_goSocket[i].transform.Find("Sp_Jewel").gameObject);
		}
		this.m_goActive = base.transform.Find("UI_Info").gameObject;
	}

	public void Init(ItemData itemData, EventDelegate.Callback callBack = null)
	{
		if (itemData != null)
		{
			this.SetItemData(itemData, callBack);
			this.m_goActive.SetActive(true);
		}
		else
		{
			// A null item hides the info group but keeps the background button, so an empty row
			// stays in place.
			this.m_goActive.SetActive(false);
		}
	}

	public void SetCheck(bool bActive)
	{
		this.m_spCheck.gameObject.SetActive(bActive);
	}

	private void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
	{
		this.m_lbName.text = itemData.ItemNameId;
		this.m_spRankBack.spriteName = "bg_inven_rank_" + itemData.Grade.ToString().ToLower();
		this.m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		this.m_spItem.spriteName = itemData.SpriteName;
		this.m_spCheck.gameObject.SetActive(false);
		// An enchant level of 0 shows "-", and any other level shows with a plus sign. For
		// example, 3 shows "+3".
		this.m_lbToughen.text = (itemData.enchantLevel != 0) ? ("+" + itemData.enchantLevel) : "-";
		this.m_lbStat.text = InventoryManager.instance.GetItemStatName(itemData) + " " + InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
		// Set replaces the click handlers rather than adding to them, so a reused row only
		// responds for the item it holds now.
		EventDelegate.Set(this.m_bt.onClick, callBack);
		// All sockets are hidden first, so a row reused for an item with fewer sockets doesn't
		// keep extra ones.
		for (int i = 0; i < 3; i++)
		{
			this.m_goSocket[i].SetActive(false);
		}
		// Shows one socket per SocketCount and shows the jewel only where m_jewels has an entry.
		// This indexing requires SocketCount to be at most 3 and m_jewels to hold at least
		// SocketCount entries.
		for (uint socketIndex = 0u; socketIndex < itemData.SocketCount; socketIndex += 1u)
		{
			this.m_goSocket[(int)socketIndex].SetActive(true);
			this.m_goJewel[(int)socketIndex].SetActive(itemData.m_jewels[(int)socketIndex] != null);
		}
		this.m_spGrade.spriteName = "img_info_rank_" + itemData.Grade.ToString().ToUpper();
		this.m_spGrade.gameObject.SetActive(true);
		base.transform.Find("UI_Info/Sp_Grade").gameObject.SetActive(true);
		this.m_spRankBack.spriteName = "img_ico_grade_" + itemData.Grade.ToString().ToUpper();
	}
}
