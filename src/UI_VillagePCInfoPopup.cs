/*
 * Fills an item detail popup from one ItemData: name, icon, grade sprites, sell price, enchant
 * level, an EXP bar and the stat line. It also hides the skill label and the equip markers of
 * three jewel slots, and binds the close button to remove the popup component.
 */
using UnityEngine;

public class UI_VillagePCInfoPopup : BaseUIComponent
{
	public void	Init(ItemData itemData)
	{
		UIButton	btClose	= transform.Find("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, () => {
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillagePCInfoPopup);
		});
		
		UILabel	lbItemName = transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
		lbItemName.text = itemData.ItemNameId;
		
		UISprite	spItemSP = transform.Find ("UI_Item/Sp_Item").GetComponent<UISprite>();
		spItemSP.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItemSP.spriteName = itemData.SpriteName;
		UISprite	spItemRank = transform.Find ("UI_Item/Sp_Rank").GetComponent<UISprite>();
		// Grade sprite names are built from the lower-cased grade enum name, so the atlas needs a
		// rank sprite and a bar sprite for each grade.
		spItemRank.spriteName = "inven_bg_rank_"+itemData.Grade.ToString().ToLower()+"2";
		UISprite spItemBackground = transform.Find ("UI_Grade/Sp_Background").GetComponent<UISprite>();
		spItemBackground.spriteName = "inven_bar_rank_"+itemData.Grade.ToString().ToLower();
		UILabel	lbItemPriceSell	= transform.Find("UI_Info/UI_Sell/Label").GetComponent<UILabel>();
		// The "n0" format adds group separators with no decimals, for example 12500 becomes
		// "12,500" under a culture that uses commas.
		lbItemPriceSell.text = string.Format("판매가 :  {0}", itemData.PriceSell.ToString("n0"));
		
		UILabel	lbItemToughen	= transform.Find("UI_Stat/Lb_Toughen").GetComponent<UILabel>();
		lbItemToughen.text = "강화 " + itemData.enchantLevel;
		
		// 아이템 Exp
		UISlider item_Exp = transform.Find("UI_Stat/Progress Bar").GetComponent<UISlider>();
		uint MaxExp = ItemManager.instance.GetExp(itemData);
		// A zero maximum shows a full bar instead of dividing; otherwise the bar is the ratio,
		// e.g. 30 of 120 gives 0.25.
		item_Exp.value = MaxExp==0? 1.0f : (itemData.m_fExp/MaxExp);
		
		UILabel	lbItemStat		= transform.Find("UI_Stat/Label_Value").GetComponent<UILabel>();
		lbItemStat.text = InventoryManager.instance.GetItemStatName(itemData) + " " + InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
		
		UILabel	lbSkillName		= transform.Find("UI_Info/Label").GetComponent<UILabel>();
		lbSkillName.gameObject.SetActive (false);
		// The three jewel slots are fixed by path, Slot0 to Slot2, and all of their equip markers
		// are hidden.
		for (int i = 0; i < 3; ++i)
		{
			transform.Find("UI_Jewels/UI_Slot"+i+"/UI_Equip").gameObject.SetActive (false);
		}
	}
}
