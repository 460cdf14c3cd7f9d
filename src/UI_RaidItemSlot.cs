/*
 * Fills one reward slot. InitItem shows an item's atlas sprite and name, or blanks both for a null
 * item, and InitGold writes a gold amount into the same label.
 */
using UnityEngine;

public class UI_RaidItemSlot : MonoBehaviour 
{
	public void InitItem(ItemData itemData, int iCount)
	{
		UISprite spIcon = transform.Find( "Sp_Item" ).GetComponent<UISprite>();
		if (itemData != null)
		{
			spIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
			spIcon.spriteName = itemData.SpriteName;
		}
		else 
		{
			spIcon.spriteName = string.Empty;
		}

		UILabel lbItem = transform.Find( "Lb_Item" ).GetComponent<UILabel>();
		if (itemData != null)
		{
			lbItem.text = itemData.ItemNameId;
		}
		else 
		{
			lbItem.text = string.Empty;
		}

		// The count is appended even for a null item, so a null item with count 3 shows just x3.
		if (iCount > 1)
		{
			lbItem.text += "x" + iCount;
		}

		if (itemData == null)
		{
			return;
		}

		switch (itemData.Grade)
		{
		case ItemData.eGRADE.MYTH:
			break;		
		case ItemData.eGRADE.LEGEND:
			break;
		case ItemData.eGRADE.ANCIENT:
			break;
		case ItemData.eGRADE.HERO:
			break;
		case ItemData.eGRADE.RARE:
			break;
		case ItemData.eGRADE.PREMIUM:
			break;
		case ItemData.eGRADE.NORMAL:
			break;
		}
	}

	public void InitGold(int p_iGold)
	{
		UILabel lbItem = transform.Find( "Lb_Item" ).GetComponent<UILabel>();
		lbItem.text = p_iGold.ToString () + "골드";
	}
}
