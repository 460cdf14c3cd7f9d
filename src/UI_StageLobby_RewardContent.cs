/*
 * Fills one reward item cell in the stage lobby from an ItemData: grade background, item sprite,
 * enchant badge, jewel sockets and grade label. Init draws everything, calls InitJewels for the
 * socket row and binds the info button to ClickItemInfo, which opens the friend item popup and
 * passes it the content index through InventoryManager.
 */
using UnityEngine;
using System;

public class UI_StageLobby_RewardContent : MonoBehaviour
{
	public void Init(ItemData itemData, int conIdx)
	{
		UISprite sp_Grade = this.transform.Find("UI_Item/Sp_Grade").GetComponent<UISprite>();
		// The background name is built from the lowercased grade enum name, so eGRADE.NONE gives
		// bg_item_info_none.
		sp_Grade.spriteName = "bg_item_info_" + itemData.Grade.ToString().ToLower();

		UISprite sp_Item = this.transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
		sp_Item.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		sp_Item.spriteName = itemData.SpriteName;

		UISprite sp_Toughen = this.transform.Find("UI_Item/Sp_Toughen").GetComponent<UISprite>();
		UILabel lb_Toughen = this.transform.Find("UI_Item/Sp_Toughen/Lb_Toughen").GetComponent<UILabel>();

		//아이템 강화 레벨이 0이면 관련 컴포넌트를 비활성화
		if (itemData.enchantLevel == 0)
		{
			sp_Toughen.gameObject.SetActive(false);
			lb_Toughen.gameObject.SetActive(false);
		}
		else
		{
			lb_Toughen.text = itemData.enchantLevel.ToString();
			sp_Toughen.gameObject.SetActive(true);
			lb_Toughen.gameObject.SetActive(true);
		}

		UIButton bt_ItemInfo = this.transform.FindChild("Bt_ItemInfo").GetComponent<UIButton>();
		// EventDelegate.Set replaces any earlier handlers, and the lambda captures this item and
		// index, so a later click opens the popup for this cell.
		EventDelegate.Set(bt_ItemInfo.onClick, () => ClickItemInfo(itemData, conIdx));

		InitJewels(itemData);

		//아이템등급
		if (itemData.Grade != ItemData.eGRADE.NONE)
		{
			Color color = ItemManager.instance.GetColorOfGrade(itemData.Grade);
			UILabel lb_Grade = this.transform.Find("UI_Item/Lb_Grade").GetComponent<UILabel>();
			lb_Grade.text = ItemManager.instance.GetGradeText(itemData.Grade);
			lb_Grade.color = color;
		}
	}

	void InitJewels(ItemData item)
	{
		if (item != null)
		{
			// All three slots are hidden first, then the first SocketCount slots are turned back
			// on as empty sockets; the slots are named UI_Slot0 to UI_Slot2.
			for (int i = 0; i < 3; i++)
			{
				GameObject go_Slot = this.transform.Find("UI_Item/UI_Jewels/UI_Slot" + i).gameObject;
				go_Slot.SetActive(false);
			}

			for (int i = 0; i < item.SocketCount; i++)
			{
				GameObject go_Slot = this.transform.Find("UI_Item/UI_Jewels/UI_Slot" + i).gameObject;
				go_Slot.SetActive(true);

				GameObject go_Socket = go_Slot.transform.Find("Sp_Socket").gameObject;
				go_Socket.SetActive(true);

				GameObject go_Jewel = go_Slot.transform.Find("Sp_Jewel").gameObject;
				go_Jewel.SetActive(false);
			}
		}
	}

	void ClickItemInfo(ItemData itemData, int conIdx)
	{
		UI_ItemPopup_Friend itemPopup = (UI_ItemPopup_Friend)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);

		//아이템팝업을 호출하면서 어떤 컨텐츠에 대한 보상인지를 넘겨준다 
		InventoryManager.instance.m_IdxOfRewardSL = conIdx;
		// The index is stored before Init runs, so the value is already set when the popup sets
		// itself up in STAGELOBBY mode.
		itemPopup.Init(itemData, InventoryManager.eITEM_INFO_MODE.STAGELOBBY);
	}
}
