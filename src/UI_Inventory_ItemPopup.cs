/*
 * Base popup component for item details, giving subclasses shared helpers that fill labels and
 * sprites from an ItemData and handle popup buttons. The Init helpers read display data from
 * ItemManager, InventoryManager and the CDataManager lookup tables. The compare helpers fetch the
 * matching equipped item through the inventory UI and format the stat difference through SetDiff.
 * Click handlers either change scene state, open a blacksmith, toughen, composition or jewel
 * component, or send a request through NetworkManager. Several of them close the item popup or the
 * inventory first. The class holds no fields; all state lives in the managers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Inventory_ItemPopup : BaseUIComponent 
{

	public enum eBUTTON
	{
		EQUIP,
		EQUIP_BLOCK,
		UNEQUIP,
		UNEQUIP_BLOCK,
		SELL,
		SELL_BLOCK,
		ENCHANT,
		DECOMPOSITION,
		DECOMPOSITION_BLOCK,
		UPGRADE,
		TOUGHEN,
		COMPOSITION,
		CHANGE_RANDOM_OPTION,
		REGIST_TOUGHEN,
		REGIST_DECOMPOSITION,
		REGIST_COMPOSITION,
	}

	/// <summary>
	/// Chooses whether the diff helpers compute a comparison or blank the diff label and hide its
	/// arrow.
	/// </summary>
	public enum eCOMPARE
	{
		ON,
		OFF,
	}
	
	
	////////////////////////////////////////////////////////////////////////
	// UI 초기화.
	protected void InitItemIcon(UISprite spItemIcon, UISprite spGrade, UILabel lbGrade, UILabel lbToughen, UILabel lbLvText, UILabel lbPosition, ItemData itemData, UILabel lbSub)
	{
		spItemIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItemIcon.spriteName = itemData.SpriteName;
		
		// Only icons from these two atlases are resized to 96 pixels; others keep their current
		// size.
		if ( itemData.AtlasName.Equals("ItemIcon1_A") || itemData.AtlasName.Equals("ItemIcon_A"))
		{
			spItemIcon.MakePixelPerfect( );
			spItemIcon.height = 96;
			spItemIcon.width = 96;
		}
		
		spGrade.spriteName = string.Format("ico_grade_{0}", itemData.Grade.ToString().ToLower());
		Color gradeColor = ItemManager.instance.GetColorOfGrade( itemData.Grade);
		
		
		lbGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);
		lbGrade.color = gradeColor;
		
		// Sub-kind names come from a lookup table; a sub-kind with no entry shows an empty label
		// instead of throwing.
		if(CDataManager.m_SubItemNameDic.ContainsKey(itemData.ItemSubKind)) lbSub.text = CDataManager.m_SubItemNameDic[itemData.ItemSubKind];
		else lbSub.text = string.Empty;
		
		
		
		// Any status other than NORMAL is labelled as equipped.
		if(itemData.m_eState == blame_messages.ItemStatus.NORMAL) lbPosition.text = "인벤토리";
		else lbPosition.text = "장착중";
		
		long nLv = itemData.enchantLevel;
		// Level 0 hides both the level caption and the value; any other level shows the bare
		// number.
		if(nLv == 0)
		{
			lbLvText.gameObject.SetActive(false);
			lbToughen.gameObject.SetActive(false);
			lbToughen.text = string.Empty;
		}
		else
		{
			lbLvText.gameObject.SetActive(true);
			lbToughen.gameObject.SetActive(true);	
			lbToughen.text = nLv.ToString();
		}
	}
	
	protected void InitItemIcon(UISprite spItemIcon, UISprite spGrade, UILabel lbToughen, ItemData itemData)
	{

		spItemIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItemIcon.spriteName = itemData.SpriteName;
		// This smaller variant always uses a fixed grade frame, and at level 0 it hides the
		// enchant label's parent object.
		spGrade.spriteName = "ico_big_grade_normal";
		if(itemData.enchantLevel == 0)
		{
			lbToughen.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			lbToughen.text = itemData.enchantLevel.ToString();
		}
	}
	
	
	protected void InitGrade(UISprite spGrade, UISprite spGradeEffect, ItemData itemData) 
	{
		spGrade.spriteName = "info_big_rank_" + itemData.Grade.ToString().ToUpper();
		spGrade.MakePixelPerfect();
		// The right-hand weapon sub-kind uses an effect sprite name ending in 1; all others use
		// the plain uppercased grade name. MakePixelPerfect then sizes each sprite to its source.
		if(itemData.ItemSubKind==ItemData.eITEM_SUB_KIND.HAND_RIGHT)
		{
			spGradeEffect.spriteName = string.Format("item_grade_eff_{0}1", itemData.Grade.ToString().ToUpper() );
			spGradeEffect.MakePixelPerfect( );
		}
		else
		{
			spGradeEffect.spriteName = string.Format("item_grade_eff_{0}", itemData.Grade.ToString().ToUpper() );
			spGradeEffect.MakePixelPerfect( );
		}
		
	}
	
	protected void InitPrice(UILabel lbPrice, ItemData itemData) 
	{
		// The n0 format prints the price with thousands separators and no decimals.
		lbPrice.text = string.Format("판매가 :  {0}",itemData.PriceSell.ToString("n0") );
	}
	
	protected void InitToughen(UILabel lbExp, UISlider slExp, ItemData itemData) 
	{
		uint MaxExp = ItemManager.instance.GetExp(itemData);
		
		// A zero maximum is shown as a full bar at 100 percent, which avoids dividing by zero.
		if(MaxExp == 0) 
		{
			slExp.value = 1f;
			lbExp.text = "강화 +100%";
		}
		else 
		{
			// Experience divided by the maximum gives the bar fill. For example, 50 of 200 gives
			// 0.25 and a label of 25; the int cast drops any fraction.
			slExp.value = itemData.m_fExp / MaxExp;
			lbExp.text = string.Format("강화 +{0}%",(int)((itemData.m_fExp / MaxExp) * 100f));
		}
	}
	
	////////////////////////////////////////////////////////////////////////
	// 버튼 핸들러.
	protected void ClickToughen_Item(ItemData itemData) 
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}
	
	protected void ClickToughen_Jewel(ItemData itemData) 
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}
	
	protected void ClickSell(ItemData itemData) 
	{
		// ETC items go to the material list and all others to the item list. Both lists are sent
		// whole, so anything already selected in InventoryManager is sold in the same request.
		if(itemData.ItemKind == ItemData.eITEM_KIND.ETC)
		{
			InventoryManager.instance.m_selectedMaterials.Add(itemData);
		}
		else
		{
			InventoryManager.instance.m_selectedItems.Add(itemData);
		}
		
		NetworkManager.instance.networkSender.SendSellItemReq(InventoryManager.instance.m_selectedItems, InventoryManager.instance.m_selectedMaterials);
	}
	
	protected void ClickComposition_Jewel(ItemData itemData) 
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}

	protected void InitStat(ItemData itemData, UILabel lbStat, UILabel lbStatValue) 
	{
		lbStat.text = InventoryManager.instance.GetItemStatName(itemData);
		lbStatValue.text = InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
	}
	
	protected void InitDiff_Stat(ItemData itemdata, eCOMPARE eCompare, UILabel lbDiff, UISprite spDiff) 
	{
		switch(eCompare) 
		{
		case eCOMPARE.ON:
			// Compares against the regular equipped set, not the leader's.
			ItemData equip = GetEquipedItem( itemdata,false);
			float dDiff = 0;
			// With nothing equipped in that sub-kind, the diff is the item's own average value, a
			// gain over zero.
			if(equip == null) dDiff = InventoryManager.instance.GetItemStatAverageValue(itemdata, itemdata.enchantLevel);
			else 
			{
				float dUpdateVal = InventoryManager.instance.GetItemStatAverageValue(equip, equip.enchantLevel);
				float dCurrentVal = InventoryManager.instance.GetItemStatAverageValue(itemdata, itemdata.enchantLevel);
				// A positive result means the viewed item is higher; for example, 120 viewed
				// against 100 equipped gives 20.
				dDiff = dCurrentVal - dUpdateVal;
			}
			
			// 업데이트 수치.
			SetDiff(dDiff, "{0}", lbDiff, spDiff);
			break;
		case eCOMPARE.OFF:
			lbDiff.text = string.Empty;
			spDiff.gameObject.SetActive(false);
			break;
		}
	}
	
	protected void InitDiff_Option(List<AffectData> options, int nIndex, eCOMPARE eCompare, List<AffectData> targetOptions, UILabel lbDiff, UISprite spDiff) 
	{
		// An index past the option list, or compare OFF, blanks the label and hides the arrow.
		if(nIndex < options.Count && eCompare == eCOMPARE.ON)
		{	
			float dDiff = (float)options[nIndex].value;
			if((targetOptions != null))
			{	
				// Only the first target option with the same affect code is used; with no match,
				// the diff is the option's full value.
				for(int i = 0;i < targetOptions.Count; i ++)
				{
					if(options[nIndex].affectCode == 	targetOptions[i].affectCode)
					{
						dDiff = (float)options[nIndex].value - (float)targetOptions[i].value;
						break;
					}
				}
			}
			
			// 업데이트 수치.
			string strFormat = string.Format("{0}", options[nIndex].valueFormat);
			SetDiff(dDiff, strFormat, lbDiff, spDiff);
		}
		else
		{
			lbDiff.text = string.Empty;
			spDiff.gameObject.SetActive(false);
		}
	}
	
	protected void InitInfo(List<UILabel> lbInfos, ItemData itemData) 
	{
		// All rows are hidden first, then one row is shown per random option, so lbInfos needs at
		// least as many entries as m_randomOptions.
		for(int i = 0; i < lbInfos.Count ; i ++)
		{
			lbInfos[i].transform.parent.gameObject.SetActive(false);
		}
		for(int i = 0; i < itemData.m_randomOptions.Count ; i ++)
		{
			lbInfos[i].transform.parent.gameObject.SetActive(true);
			// The bracketed hex prefixes are NGUI colour tags that tint the name and value parts
			// differently.
			string strName = "[6482DC]"+itemData.m_randomOptions[i].text;
			string strValue = "[FF9B28]" + string.Format(itemData.m_randomOptions[i].valueFormat, itemData.m_randomOptions[i].value.ToString());
			
			lbInfos[i].text = string.Format("{0} {1}",strName, strValue);
		}
	}
	
	protected void InitOption(List<AffectData> options, int nOptionIndex, UILabel lbName, UILabel lbValue) 
	{
		// Rows past the option count are hidden. Every affect code that is shown must have entries
		// in both CDataManager dictionaries, since they are indexed directly.
		if(nOptionIndex < options.Count)
		{
			lbName.text = CDataManager.m_affectCodeNameDic[options[nOptionIndex].affectCode];
			
			// These three affect codes are passed through NumToUnitStr2 before formatting; all
			// others format the raw value.
			if(options[nOptionIndex].affectCode== eAffectCode.eMAX_HP_ADD || options[nOptionIndex].affectCode == eAffectCode.ePHYSICAL_ATTACK_UP_ADD ||options[nOptionIndex].affectCode == eAffectCode.ePHYSICAL_DEFENSE_UP_ADD )
			{
				lbValue.text = string.Format(CDataManager.m_affectCodeValFormatDic[options[nOptionIndex].affectCode], UI_Menu.NumToUnitStr2(options[nOptionIndex].value));
			}
			else {
				lbValue.text = string.Format(CDataManager.m_affectCodeValFormatDic[options[nOptionIndex].affectCode], options[nOptionIndex].value);
			}
			
			lbName.gameObject.SetActive(true);
			lbValue.gameObject.SetActive(true);
		}
		else
		{	
			lbName.gameObject.SetActive(false);
			lbValue.gameObject.SetActive(false);
		}
		
	}
	
	protected ItemData GetEquipedItem(ItemData itemData ,bool bLeader = false) 
	{
		// Reads from the inventory UI held by InGameManager; bLeader selects the leader's
		// equipment instead.
		UI_Inventory ui = InGameManager.instance.m_uiInven;				
		EquipedItems items  = null;
		if (bLeader) {
			items = ui.GetLeaderEquipedItems();
		}
		else
		{
			items = ui.GetEquipedItems();
		}
		
		Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dic = items.m_dicItems;
		
		// The lookup is by sub-kind, so the result is whatever occupies the same slot, or null
		// when that sub-kind has no key.
		if(dic.ContainsKey(itemData.ItemSubKind)) return dic[itemData.ItemSubKind];
		else return null;
	}

	protected void InitName(UILabel lbName, UISprite spTitle, ItemData itemdata)
	{
		// Grade NONE maps to the normal title sprite; other grades use their lowercased name.
		if( itemdata.Grade==ItemData.eGRADE.NONE)
			spTitle.spriteName = "title_grade_normal";
		else
			spTitle.spriteName = "title_grade_"+itemdata.Grade.ToString().ToLower();
		
	}
	
	
	/// <summary>
	/// //////////////세트/////////////
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="lbOption">Lb option.</param>
	/// <param name="lbValue">Lb value.</param>
	protected void InitSet(SetItemData data, UILabel lbOption, UILabel lbValue, blame_messages.ItemStatus eItemStatus)
	{
		// Grey gradient used when the set bonus is not active.
		Color upColor = new Color(0.549019635f, 0.549019635f, 0.549019635f,1);
		Color downColor = new Color(0.360784322f, 0.360784322f, 0.360784322f,1);
		// Only equipped items are checked for activation; for any other status the bonus stays
		// grey.
		if(eItemStatus == blame_messages.ItemStatus.EQUIP)
		{
			EquipedItems equip = InGameManager.instance.m_uiInven.GetEquipedItems();			
			Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems = equip.m_dicItems;
			int count = 0;
			
			// Counts equipped items whose setGroupId equals this set's index. For example, a
			// two-piece bonus with three matching pieces equipped turns blue.
			foreach(KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> kv in dicItems)
			{
				if(kv.Value != null)
				{
					if(kv.Value.setGroupId == data.setIndex)
					{
						count++;
					}
				}		
			}
			
			if(data.setCount <= count)
			{
				upColor = new Color(0.3137255f,0.88235295f,1,1);
				downColor = new Color(0.21568628f,0.627451f,0.7058824f,1);
			}
		}
		
		
		lbOption.text = string.Format("{0}세트 : {1}", data.setCount, data.affect.text);
		lbOption.gradientTop = upColor;
		lbOption.gradientBottom = downColor;
		lbValue.text = string.Format(data.affect.valueFormat, data.affect.value);
		lbValue.gradientTop = upColor;
		lbValue.gradientBottom = downColor; 
		
	}
	/// <summary>
	/// Returns true when any current set entry has the same piece count as data; setIndex is not
	/// compared.
	/// </summary>
	private bool CheckSetItemSame(SetItemData data)
	{
		List<SetItemData> setitem = InGameManager.instance.m_uiInven.CurrentSetItems;
		
		for(int i = 0, nMax = setitem.Count; i < nMax; i ++)
		{
			if(setitem[i].setCount == data.setCount) return true;
		}
		
		return false;
	}
	
	protected void SetItemInfo(ItemData itemData, UI_Inventory_EquipedSlot.eSET setType, SetItemData data, UILabel lbOption, UILabel lbValue)
	{
		Color color;
		// Green when a current set entry has the same piece count, grey otherwise; a slot of set
		// type NONE is always grey.
		if(CheckSetItemSame(data)) color = new Color(0.07450981f,1,0.11764706f,1);
		else color = new Color(0.52156866f, 0.52156866f, 0.52156866f,1);
		
		if(setType == UI_Inventory_EquipedSlot.eSET.NONE) color = new Color(0.52156866f, 0.52156866f, 0.52156866f,1);
		
		
		lbOption.text = string.Format("{0}세트 : {1}", data.setCount, data.affect.text);
		lbOption.color = color;
		lbValue.text = string.Format(data.affect.valueFormat, data.affect.value);
		lbValue.color = color;
	}
	
	//////////////////////////팝업에서 버튼 클릭 /////////////////////////
	protected void ClickEquipItem(ItemData itemdata)
	{
		InGameManager.instance.m_uiInven.TryEquip(itemdata);
	}
	protected void ClickUnEquipItem(ItemData itemdata)
	{
		InGameManager.instance.m_uiInven.TryUnEquip(itemdata);
	}

	protected void ClickEnchantItem(ItemData itemdata)
	{
		InGameManager kInGamMan = InGameManager.instance;
		UI_Inventory kInven = kInGamMan.m_uiInven;
		UI_BlacksmithShop kBlackSmith = kInGamMan.m_uiBlacksmithShop;
		
		// Closing the popup and inventory first leaves the blacksmith, opened in ENCHANT state, as
		// the visible view.
		kInven.CloseItemPopup();
		kInven.ClickInvenClose();
		kBlackSmith.RequestOpen( EBlacksmithShopState.ENCHANT, itemdata ); //강화
	}
	//분해
	protected void ClickDismantleItem(ItemData itemdata)
	{
		InGameManager kInGamMan = InGameManager.instance;
		UI_Inventory kInven = kInGamMan.m_uiInven;
		UI_BlacksmithShop kBlackSmith = kInGamMan.m_uiBlacksmithShop;
		
		kInven.CloseItemPopup();
		kInven.ClickInvenClose();
		// Same closing sequence as enchanting, but the blacksmith opens in DECOMPOSITION state.
		kBlackSmith.RequestOpen( EBlacksmithShopState.DECOMPOSITION, itemdata ); //분해
	}

	//보석 교체
	protected void ClickChangeItemSocket(ItemData item)
	{
		// The socket editor is filled with the item before it is made visible.
		InGameManager.instance.m_uiInven.m_ChangeItemSocket.Init_ItemJewelSocketInfo(item, false);
		InGameManager.instance.m_uiInven.m_ChangeItemSocket.SetActiveChangeItemSocket(true);
	}

	//아이템 잠금
	protected void OnClickItemLock(ItemData kItem)
	{
		bool bValue = true;
		// The item is passed to ReserveLockItems before the lock request is sent.
		InventoryManager.instance.ReserveLockItems(kItem);

		// XOR with true inverts the current flag, so the request asks for the opposite lock state;
		// a locked item sends false.
		bool bIsLock = kItem.itemIsLock ^ bValue;
		NetworkManager.instance.networkSender.SendItemLock(kItem.m_lServerUniqueId, bIsLock );
	}

	//장비 아이템 잠금
	protected void ClickItemLock(ItemData itemdata)
	{
	}

	//보석 장착 해제
	protected void ClickUnequipJewel(ItemData itemData, int nSlot)
	{
		// The unequip request is sent only when the popup calls the supplied delegate.
		PopupManager.instance.ShowPopupTwoButton( CDataManager.m_LocalText["jewel_delete"], //"Delete this jewel?"
		                                         CDataManager.m_LocalText["cancel"],
		                                         CDataManager.m_LocalText["ok"],
		                                         null,
		                                         delegate( ){
			SendUnEquipJewel(itemData, nSlot);
		}, 
		"" );
	}

	//보석 교체( 창열기 )
	protected void ClickChangeJewelByPopup(ItemData selItem, int socketIndex)
	{
		SetJewelComponent( selItem, socketIndex);
	}

	//보석 장착
	protected void ClickEquipJewel(ItemData itemData, int nSlot)
	{
		SetJewelComponent(itemData, nSlot);
	}

	private void SetJewelComponent(ItemData itemData, int slotIdx)
	{
		// SetUIComponent supplies the popup instance and the inventory keeps the reference.
		// slotIdx must be a valid m_jewels index; its current entry, possibly null, is passed on
		// as the jewel being replaced.
		InGameManager.instance.m_uiInven.m_ChangeJewelPopup = (UI_ChangeJewelPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ChangeJewelPopup);
		InGameManager.instance.m_uiInven.m_ChangeJewelPopup.SetJewelPopupForChange( itemData, itemData.m_jewels[slotIdx], slotIdx);
		InGameManager.instance.m_uiInven.m_ChangeJewelPopup.SetActiveChangeJewelPopup(true);
	}

	////세공
	protected void ClickDecomposition(ItemData itemData)
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}
	
	protected void ClickUnequipItem(ItemData itemdata)
	{
	}
	
	//등록 강화
	protected void ClickRegist_Toughen(ItemData itemdata)
	{
		UI_Toughen ui = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);
		
		// The item is handed to the toughen component, then the item popup is deleted.
		ui.Init(itemdata);
		
		//////////닫아주어야 함/////
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
	}
	
	//등록 합성
	protected void ClickRegist_Composition(ItemData itemdata)
	{
		RegistComposition(itemdata);
	}
	//등록 분해
	protected void ClickRegist_Decomposition(ItemData itemdata)
	{
		UI_Decomposition ui = (UI_Decomposition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Decomposition);
		
		// The item is handed to the decomposition component, then the item popup is deleted.
		ui.Init(itemdata);
		
		//////////닫아주어야 함/////
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
	}
	
	
	
	//내부 세부 함수들...
	private void SendUnEquipJewel(ItemData itemData, int nSlot)
	{
		NetworkManager.instance.networkSender.SendUnEquipJewel(itemData.m_lServerUniqueId, nSlot);
	}
	
	
	
	private void SetDiff(float dDiff, string strFormat, UILabel lbDiff, UISprite spDiff)
	{
		// Picks the arrow and gradient by sign and always prints the absolute value. The number of
		// decimals comes from the digits after the dot in the default float string. Below 10 it
		// prints up to 3 places, below 100 up to 2, otherwise up to 1. For example, 2.5 has one
		// digit after the dot and prints as 2.5.
		float dAbsDiff = Mathf.Abs(dDiff);
		int nDecimalCount = 0;
		int nDotIdx = System.Math.Abs(dDiff).ToString().IndexOf('.');
		string subStr = Mathf.Abs(dDiff).ToString().Substring(nDotIdx + 1, Mathf.Abs(dDiff).ToString().Length - 1 - nDotIdx);
		nDecimalCount = subStr.Length;
		int nDecimalCount2 = 0;
		if(nDotIdx != -1)
		{
			nDecimalCount2 = dDiff.ToString().Substring(nDotIdx, dDiff.ToString().Length - 1 - nDotIdx).Length;
		}
		
		spDiff.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
		if(dDiff > 0)
		{
			spDiff.spriteName = "icon_up";
			spDiff.transform.localScale = Vector3.one;
			spDiff.color = new Color(0.60784316f, 0.9490196f, 0.18039216f);
			// Diffs above 9999 go through NumToUnitStr2 instead of the decimal rules.
			if(dDiff > 9999)
			{
				lbDiff.text =  UI_Menu.NumToUnitStr2(dDiff);
			}
			else 
			{
				lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("n0"+nDecimalCount2));
				
				if(dAbsDiff < 10)
				{
					if(nDecimalCount >= 3)
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f3"));
					}
					else
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f0" + nDecimalCount));
					}
					
				}
				else if(dAbsDiff < 100)
				{
					if(nDecimalCount >= 2)
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f2"));
					}
					else
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f0" + nDecimalCount));
					}
				}
				else
				{
					if(nDecimalCount >= 1)
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f1"));
					}
					else
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("n0"));
					}
				}
				
			}
			lbDiff.gradientTop = new Color(80/ 255f, 195 / 255f, 110 / 255f, 255 / 255f);
			lbDiff.gradientBottom = new Color(55 / 255f, 135 / 255f, 75 / 255f, 255 / 255f);
		}
		else if(dDiff < 0)
		{
			spDiff.spriteName = "icon_up";
			// A negative diff reuses the up icon, flipped upside down by the negative y scale.
			spDiff.transform.localScale = new Vector3(1, -1, 1);
			spDiff.color = new Color(255, 0, 0);
			// Diffs below -9999 pass their absolute value to NumToUnitStr2.
			if(dDiff < -9999)
			{
				
				lbDiff.text = UI_Menu.NumToUnitStr2(Mathf.Abs(dDiff));
			}
			else 
			{
				lbDiff.text = string.Format(strFormat, Mathf.Abs(dDiff).ToString("n0"+nDecimalCount2));	
				if(dAbsDiff < 10)
				{
					if(nDecimalCount >= 3)
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f3"));
					}
					else
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f0" + nDecimalCount));
					}
					
				}
				else if(dAbsDiff < 100)
				{
					if(nDecimalCount >= 2)
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f2"));
					}
					else
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f0" + nDecimalCount));
					}
				}
				else
				{
					if(nDecimalCount >= 1)
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("f1"));
					}
					else
					{
						lbDiff.text = string.Format(strFormat,Mathf.Abs(dDiff).ToString("n0"));
					}
				}
				
			}
			lbDiff.gradientTop = new Color(255 / 255f, 55 / 255f, 10/ 255f, 255 / 255f);
			lbDiff.gradientBottom = new Color(170 / 255f, 35 / 255f, 5 / 255f, 255 / 255f);
		}
		else 
		{
			// A zero diff shows the same-value icon, an empty label and a grey gradient.
			spDiff.spriteName = "icon_same";
			spDiff.color = new Color(255, 255, 255);
			lbDiff.text = string.Empty;
			lbDiff.gradientTop = new Color(140 / 255f, 140 / 255f, 140 / 255f, 255 / 255f);
			lbDiff.gradientBottom = new Color(92 / 255f, 92 / 255f, 92 / 255f, 255 / 255f);
			
			
			
		}
		
	}
	
	//합성
	public void RegistComposition(ItemData itemdata)
	{
		// Reuses an open composition component or creates one, adds the item, then deletes the
		// item popup.
		UI_Composition ui = (UI_Composition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Composition);
		
		if(ui == null)
		{
			ui = (UI_Composition)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Composition);
		}
		
		ui.Insert(itemdata);
		
		//////////닫아주어야 함/////
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
	}
	
	public void RegistCompositionFromInven(ItemData itemdata)
	{
		// Sets the inventory tab option to DEFENCE before switching to the blacksmith scene.
		InventoryManager.instance.m_SelTabOption = UI_InventoryItems.eOPTION.DEFENCE;
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}
}
