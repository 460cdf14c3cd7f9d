/*
 * Runs the screen where a selected item is strengthened with material items, or promoted with
 * stones once it reaches its maximum level. Awake finds the NGUI widgets, builds ten material
 * slots and registers ClickInvenItem as the inventory list's click handler. Init loads a chosen
 * item and picks the toughen or promotion state from its level. Clicks on inventory entries and
 * slots then move items in and out of the slots, and each change recomputes price, exp and level
 * through MaterialNextDataInfo. The result coroutines play the effect, open a popup comparing the
 * old and new item, and re-run Init with the new item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Toughen : BaseUIComponent
{
	/// <summary>
	/// Width the material row may fill before the slots are squeezed evenly across it in
	/// ClickInvenItem.
	/// </summary>
	private const int MATERIALBOX_WIDTH = 483;

	/// <summary>
	/// TOUGHEN shows the material slots, price and toughen button; PROMOTION hides them and shows
	/// the promotion button and stone text.
	/// </summary>
	public enum eSTATE
	{
		TOUGHEN = 0,
		PROMOTION = 1,
	}

	ItemData m_selectedItem;
	public ItemData selectedItem
	{
		get
		{
			return m_selectedItem;
		}
	}

	/// <summary>
	/// Refreshed by SetUIState each time it enters PROMOTION, and read by the promotion button.
	/// </summary>
	ItemData m_usedPromotionStone;
	public ItemData usedPromotionStone
	{
		get
		{
			return m_usedPromotionStone;
		}
	}

	UILabel m_lbPrice ;	
	UISlider m_slExp;
	UISprite m_spExp;
	UILabel m_lbToughen;
	UILabel m_lbStat_Name;
	UILabel m_lbStat_Current;
	UILabel m_lbStat_Next;

	eSTATE m_eState;

	UISprite m_spItem;
	UISprite m_spGradeBack;
	/// <summary>
	/// Ten slots, bound to the scene objects UI_Slot0 to UI_Slot9 in Awake; filled slots hold the
	/// current materials.
	/// </summary>
	public UI_Inventory_EquipedSlot[] m_materialSlots;

	GameObject m_goInfo;
	UIButton m_btToughen;
	UIButton m_btPromotion;
	UIButton m_btSeletedItem;
	GameObject m_goMaterial;
	UILabel m_lbPromotionText;
	GameObject m_goToughenMax;

	GameObject m_goHighlightEffect;
	/// <summary>
	/// Restarted by the result coroutines by turning it off and then on.
	/// </summary>
	GameObject m_goRunEffect;

	UILabel m_lbName;

	UILabel m_lbInsertInfo;

	UILabel m_lbExpPercent;

	UI_InventoryItems m_inventoryItems;

	/// <summary>
	/// The weapon, defence and accessory block objects of the inventory list, always switched
	/// together; m_goBlock1 is the jewel one.
	/// </summary>
	GameObject[] m_goBlock0 = new GameObject[3];
	GameObject m_goBlock1;

	/// <summary>
	/// Running sum of slot widths used to place each newly added material; Init resets it to zero.
	/// </summary>
	public int m_MaterialPutWidth;
	private void Awake()
	{
		// Opens the inventory list filtered to the four categories below, and routes its item
		// clicks to ClickInvenItem.
		m_inventoryItems = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems;

		UI_InventoryItems.eOPTION[] options = new UI_InventoryItems.eOPTION[]
		{
			UI_InventoryItems.eOPTION.WEAPON,
			UI_InventoryItems.eOPTION.DEFENCE,
			UI_InventoryItems.eOPTION.ACCESSORY,
			UI_InventoryItems.eOPTION.JEWEL,
		};
		m_MaterialPutWidth = 0;
		m_inventoryItems.Init(options, ClickInvenItem, null, null);
		
		m_btSeletedItem = transform.Find("UI_Item/Bt_Icon").GetComponent<UIButton>();
		EventDelegate.Set(m_btSeletedItem.onClick, () =>
		                  {
			ClickSeletedItem();
		}
		);		
		m_btSeletedItem.gameObject.SetActive(false);
		
		m_spItem = transform.Find("UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite>();
		m_spGradeBack = transform.Find("UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite>();
		
		m_btToughen = transform.Find("Bt_Toughen").GetComponent<UIButton>();
		EventDelegate.Set(m_btToughen.onClick, () =>
		                  {
			ClickToughen(m_selectedItem);
		}
		);
		
		m_btPromotion = transform.Find("Bt_Promotion").GetComponent<UIButton>();
		EventDelegate.Set(m_btPromotion.onClick, () =>
		                  {
			ClickPromotion(m_selectedItem, m_usedPromotionStone);
		}
		);
		
		UIButton btClear = transform.Find("UI_Info/UI_Active/Bt_Clear").GetComponent<UIButton>();
		EventDelegate.Set(btClear.onClick, () =>
		                  {
			ClickClear();
		}
		);
		
		
		m_lbPrice = transform.Find("Sp_Price/Lb_Price_Value").GetComponent<UILabel>();
		m_lbPrice.text = "-";		
		m_goInfo = transform.Find("UI_Info/UI_Active").gameObject;
		m_goInfo.SetActive(false);
		m_slExp = m_goInfo.transform.Find("Progress Bar").GetComponent<UISlider>();
		m_spExp = m_goInfo.transform.Find("Sp_GaugeFore").GetComponent<UISprite>();
		m_lbToughen = m_goInfo.transform.Find("Lb_Toughen").GetComponent<UILabel>();
		m_lbStat_Name = m_goInfo.transform.Find("Lb_Stat").GetComponent<UILabel>();
		m_lbStat_Current = m_goInfo.transform.Find("Lb_Before").GetComponent<UILabel>();
		m_lbStat_Next = m_goInfo.transform.Find("Lb_After").GetComponent<UILabel>();
		m_goToughenMax = m_goInfo.transform.Find("Lb_ToughenMax").gameObject;
		m_lbExpPercent = m_goInfo.transform.Find("Sp_GaugeFore/Lb").GetComponent<UILabel>();
		
		m_materialSlots = new UI_Inventory_EquipedSlot[10];
		
		m_goMaterial = transform.Find("UI_Info/UI_Materials").gameObject;
		for( int i=0; i<m_materialSlots.Length; ++i ) {
			// Adds the slot component at runtime to each child UI_Slot0..UI_Slot9, so those ten
			// children must exist under UI_Materials.
			UI_Inventory_EquipedSlot slotMaterial = transform.Find("UI_Info/UI_Materials/UI_Slot"+i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			slotMaterial.Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
			m_materialSlots[i] = slotMaterial;
		}
		m_lbInsertInfo = m_goMaterial.transform.Find("Lb_InsertInfo").GetComponent<UILabel>();
		m_lbInsertInfo.gameObject.SetActive( true );
		
		m_lbPromotionText = transform.Find("UI_Info/UI_PromotionText/Label").GetComponent<UILabel>();

		m_goHighlightEffect = transform.Find("UI_Item/Bt_Icon/UI_FX_02").gameObject;
		m_goHighlightEffect.SetActive(false);
		m_goRunEffect = transform.Find("UI_FX_05").gameObject;
		m_goRunEffect.SetActive(false);

		m_lbName = transform.Find("UI_Item/Sp_Name/Label").GetComponent<UILabel>();
		m_lbName.text = string.Empty;
		
		// Fetches the list opened above to borrow its block objects, then hides them all until an
		// item is selected.
		UI_InventoryItems invenItems = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems;
		if( invenItems != null ) {
			m_goBlock0[0] = invenItems.m_goBlock_Weapon;
			m_goBlock0[1] = invenItems.m_goBlock_Defence;
			m_goBlock0[2] = invenItems.m_goBlock_Accessory;
			m_goBlock1 = invenItems.m_goBlock_Jewel;
			
			SetActiveBlock0( false );
			m_goBlock1.SetActive( false );
		}
		
		// Starts in TOUGHEN; this branch of SetUIState does not read m_selectedItem, which is
		// still null here.
		SetUIState( eSTATE.TOUGHEN );
	}

	/// <summary>
	/// Each frame, marks inventory entries: the selected item is checked, items already in a slot
	/// are flagged as inserted, empty entries are cleared.
	/// </summary>
	void Update()
	{
		for( int i = 0; i < m_inventoryItems.contents.Count; i++ ) {
			UI_Inventory_Content content = m_inventoryItems.contents[i];
			if( content.item == null ) {
				content.SetCheck( false );
				content.SetInserted( false );
				continue;
			}
			
			if( content.item == m_selectedItem ) {
				content.SetCheck( true );
				content.SetInserted( false );
				continue;
			}			

			// IsInMaterial treats null as matching an empty slot, so the null check above must
			// come first.
			if( IsInMaterial( content.item ) ) {
				content.SetCheck( false );
				content.SetInserted( true );	
			}
		}
	}

	/// <summary>
	/// Loads itemData, which must not be null, as the selected item and resets the panel around it;
	/// also used by Clear and by both result coroutines.
	/// </summary>
	public void Init( ItemData itemData )
	{
		m_selectedItem = itemData;
		m_spItem.atlas = ResourceManager.instance.GetAtlas( itemData.AtlasName );
		m_spItem.spriteName = itemData.SpriteName;
		m_spGradeBack.spriteName = "img_forge_grade_" + (int)itemData.Grade;
		m_btSeletedItem.gameObject.SetActive(true);
		m_goInfo.SetActive( true );
		
		m_lbName.text = itemData.ItemNameId;
		
		SetItemExp( itemData );
		SetToughenText( m_selectedItem, m_lbToughen, m_goToughenMax, itemData.enchantLevel );
		m_lbStat_Name.text = InventoryManager.instance.GetItemStatName( itemData );
		
		m_lbStat_Current.text = InventoryManager.instance.GetItemStatValue( itemData, itemData.enchantLevel );
		// Shows the current level's value on both sides until materials are added; SetNextInfo
		// then replaces the right-hand value.
		m_lbStat_Next.text = InventoryManager.instance.GetItemStatValue( itemData, itemData.enchantLevel );
		
		// Empties every slot and restarts the layout width, so a re-Init drops all placed
		// materials from the slots.
		m_MaterialPutWidth = 0;
		for( int i=0; i<m_materialSlots.Length; ++i ) {
			if( m_materialSlots != null ) {
				m_materialSlots[i].Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
			}
		}

		m_goHighlightEffect.SetActive(true);

		if( itemData.ItemKind == ItemData.eITEM_KIND.EQUIP ) {
			
			// An equip item below its MaxLevel can still be toughened; at MaxLevel it switches to
			// promotion. Every other kind stays in TOUGHEN.
			eSTATE eState = (itemData.MaxLevel != itemData.enchantLevel) ? eSTATE.TOUGHEN : eSTATE.PROMOTION;			
			SetUIState( eState );
			
		} else {
			SetUIState( eSTATE.TOUGHEN );
		}			
		
		// Equip items show only the jewel block and jewels show only the other three; other kinds
		// leave the blocks as they were.
		if( itemData.ItemKind == ItemData.eITEM_KIND.EQUIP ) {
			SetActiveBlock0( false );
			m_goBlock1.SetActive( true );
		}
		else if( itemData.ItemKind == ItemData.eITEM_KIND.JEWEL ) {
			SetActiveBlock0( true );
			m_goBlock1.SetActive( false );
		}

		m_inventoryItems.Refresh();
	}

	/// <summary>
	/// Coroutine: shows a transparency block for the whole sequence, plays the run effect, waits
	/// 4.3 seconds in total, then shows the result popup.
	/// </summary>
	public IEnumerator ShowToughenResult( ItemData toughenedItem, bool bAddExp )
	{
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.TransparencyBlock );
		
		m_goRunEffect.SetActive(false);
		m_goRunEffect.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		m_goHighlightEffect.SetActive(false);
		yield return new WaitForSeconds(4.0f);

		UI_ToughenResultPopup resultPopup = (UI_ToughenResultPopup)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ToughenResultPopup );
		// The popup gets m_selectedItem before Init overwrites it, so it receives the old item and
		// the new one side by side.
		resultPopup.Init( m_selectedItem, toughenedItem, bAddExp );

		Init( toughenedItem );
		
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.TransparencyBlock );
	}

	/// <summary>
	/// Same sequence as ShowToughenResult but with the advance popup and no transparency block.
	/// </summary>
	public IEnumerator ShowPromotionResult( ItemData resultItem ) 
	{
		m_goRunEffect.SetActive(false);
		m_goRunEffect.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		m_goHighlightEffect.SetActive(false);
		yield return new WaitForSeconds(4.0f);
		
		UI_AdvanceResultPopup resultPopup = (UI_AdvanceResultPopup)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.AdvanceResultPopup );
		resultPopup.Init( m_selectedItem, resultItem );

		Init( resultItem );
	}

	/// <summary>
	/// Clears the selection and hides the info panel, slots and all blocks, returning the screen to
	/// its empty state.
	/// </summary>
	public void EmptyToughenSlots()
	{		
		m_selectedItem = null;
		
		m_lbName.text = string.Empty;
		m_btSeletedItem.gameObject.SetActive(false);
		
		for( int i=0; i<m_materialSlots.Length; ++i )
			m_materialSlots[i].Init( null, null, UI_Inventory_EquipedSlot.eSET.NONE );
		
		m_goInfo.gameObject.SetActive( false );
		SetUIState( eSTATE.TOUGHEN );
		
		m_lbPrice.text = "0";
		
		m_inventoryItems.Refresh();
		SetInsertInfo();

		SetActiveBlock0( false );
		m_goBlock1.SetActive( false );
	}

	/// <summary>
	/// With nothing selected, clicking an equip item opens its popup with a register-for-toughen
	/// button. With an item selected in TOUGHEN, the click either removes the item from the slots,
	/// rejects it, or places it in the first empty slot. In PROMOTION clicks are ignored.
	/// </summary>
	private void ClickInvenItem( ItemData itemData )
	{
		if( m_selectedItem == null ) {
			if( itemData.ItemKind == ItemData.eITEM_KIND.EQUIP ) {
				UI_ItemPopup popup = SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ItemPopup ) as UI_ItemPopup;
				popup.Init( itemData, new UI_Inventory_ItemPopup.eBUTTON[]{ UI_Inventory_ItemPopup.eBUTTON.REGIST_TOUGHEN }, UI_Inventory_ItemPopup.eCOMPARE.OFF );
			}
		} else {
			if( m_eState == eSTATE.PROMOTION ) {
				// nothing
			} else if( m_eState == eSTATE.TOUGHEN ) {
				if( m_selectedItem == itemData ) {
					// nothing
				} else if( IsInMaterial( itemData ) ) {
					for( int i=0; i<m_materialSlots.Length; ++i ) {
						if( m_materialSlots[i].Item == itemData ) {
							ClickSlotItem( itemData, m_materialSlots[i]);
							break;
						}
					}
				} else if( itemData.m_eState == blame_messages.ItemStatus.ACTIVE){
					// Items whose status is ACTIVE are refused as material.
					PopupManager.instance.ShowPopupOneButton( "장착중인 아이템은 재료로 사용할 수 없습니다.", CDataManager.m_LocalText["ok"], null);
				} else {
					List<ItemData> materials = new List<ItemData>();
					for( int i=0; i<m_materialSlots.Length; ++i ) {
						if( m_materialSlots[i].Item != null )
							materials.Add( m_materialSlots[i].Item );
					}
					
					// Checks the level the current materials already reach, before adding this
					// one; if that equals MaxLevel, no further material is accepted.
					MaterialNextDataInfo nextDataInfo = new MaterialNextDataInfo(m_selectedItem, materials);
					if( nextDataInfo.resultLevel == m_selectedItem.MaxLevel ) {
						PopupManager.instance.ShowPopupOneButton( "최대 강화 수치에 도달하였습니다.", CDataManager.m_LocalText["ok"], null);
					} else {
						if( m_selectedItem.ItemKind != itemData.ItemKind ) {
							PopupManager.instance.ShowPopupOneButton( "같은 종류의 아이템을 재료로 넣어야 합니다.", CDataManager.m_LocalText["ok"], null);
						} else {
						
							Vector3 vStartPos = m_materialSlots[0].gameObject.transform.localPosition;
							Debug.Log(m_materialSlots[0].gameObject.transform);
							
							for( int i=0; i<m_materialSlots.Length; ++i ) {
								if( m_materialSlots[i].Item == null ) {
									// Copied to a local so the click callback keeps this slot; a
									// lambda capturing the loop variable i would see its final
									// value instead.
									UI_Inventory_EquipedSlot slot = m_materialSlots[i];
									m_materialSlots[i].Init(itemData, ()=>
									                        {
										ClickSlotItem( itemData, slot );
									}, UI_Inventory_EquipedSlot.eSET.NONE
									                        );
									
									Transform tr = m_materialSlots[i].gameObject.transform;
									Vector3 pos = vStartPos;
									int iItemWidth = (int)m_materialSlots[i].m_MaterialItem.localSize.x;
									
									// Slot 0 stays at the start position. Later slots move right
									// by the accumulated width, and once the row would exceed
									// MATERIALBOX_WIDTH, slots 0..i are spread evenly. With
									// 100-wide slots, slots 1 to 3 go to +100, +200 and +300; at
									// slot 4 the sum reaches 400, and 400 + 100 ≥ 483, so the five
									// slots sit 96 apart (483 / 5).
									if(i != 0)
									{										
										m_MaterialPutWidth += iItemWidth;
										if(m_MaterialPutWidth + iItemWidth < MATERIALBOX_WIDTH)
										{												
											pos.x = vStartPos.x + m_MaterialPutWidth;
											tr.localPosition = pos;
										}
										else
										{
											int iAddWidth = MATERIALBOX_WIDTH / (i+1);
											for(int j=0;j<i+1;j++)
											{
												pos.x = vStartPos.x + (j * iAddWidth);
												m_materialSlots[j].gameObject.transform.localPosition = pos;												
											}
										}											
									}
									
										
									SetPrice( m_lbPrice );
									SetNextInfo();
									
									m_inventoryItems.Refresh();
									SetInsertInfo();
									
									
									return;
								}
							}
						
							// Reached only when all ten slots are occupied.
							PopupManager.instance.ShowPopupOneButton( "재료칸이 꽉 찼습니다.", CDataManager.m_LocalText["ok"], null);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Asks for confirmation only when at least one material slot is filled.
	/// </summary>
	private void ClickToughen( ItemData itemData )
	{
		if( CanToughen() ) {
			PopupManager.instance.ShowPopupTwoButton( "아이템을 강화하시겠습니까?\n재료 아이템은\n복구되지 않습니다.", "아니오", "예", null,
			                                         	()=> { ClickToughenYes( itemData ); }, string.Empty);
		} else {
			PopupManager.instance.ShowPopupOneButton( "재료 아이템을 하나 이상 넣어야 합니다.", CDataManager.m_LocalText["ok"], null);
		}
	}

	void ClickToughenYes( ItemData itemData )
	{
	}

	/// <summary>
	/// Removes one material, returns it to the inventory list, and packs the remaining materials
	/// into the lowest slots in their order. For example, with slots 0, 1 and 2 filled, clicking
	/// slot 1 moves the item from slot 2 to slot 1. Callbacks are rebound so each one refers to its
	/// new slot.
	/// </summary>
	void ClickSlotItem( ItemData itemData, UI_Inventory_EquipedSlot slot )
	{
		slot.Init( null, null, UI_Inventory_EquipedSlot.eSET.NONE );
		
		m_inventoryItems.InsertItem( itemData );
		
		List<ItemData> materials = new List<ItemData>();
		for( int i=0; i<m_materialSlots.Length; ++i ) {
			if( m_materialSlots[i].Item != null )
				materials.Add( m_materialSlots[i].Item );
		}
		
		for( int i=0; i<m_materialSlots.Length; ++i )
			m_materialSlots[i].Init( null, null, UI_Inventory_EquipedSlot.eSET.NONE );
		
		for( int i=0; i<materials.Count; ++i ) {
			int nSlot = i;
			ItemData material = materials[i];
			m_materialSlots[i].Init( material, ()=> { ClickSlotItem( material, m_materialSlots[nSlot] ); }, UI_Inventory_EquipedSlot.eSET.NONE );
		}		

		SetPrice( m_lbPrice );
		SetNextInfo();
		
		m_inventoryItems.Refresh();
		SetInsertInfo();
	}
	
	/// <summary>
	/// Shows the insert hint only while every slot is empty.
	/// </summary>
	void SetInsertInfo()
	{
		int nCount = 0;
		for( int i = 0; i < m_materialSlots.Length; ++i ) {
			if( m_materialSlots[i].Item != null )
				nCount++;
		}
		
		m_lbInsertInfo.gameObject.SetActive( nCount == 0 );
	}
	
	/// <summary>
	/// Previews the result of the current materials. With none, it shows the item's own exp. An
	/// expPercent of 0 fills the gauge and hides the percent label. Otherwise it shows the
	/// truncated percent, e.g. 0.456 gives "45%".
	/// </summary>
	void SetNextInfo()
	{
		List<ItemData> materials = new List<ItemData>();
		
		for( int i = 0; i < m_materialSlots.Length; ++i ) {
			if( m_materialSlots[i].Item != null )
				materials.Add( m_materialSlots[i].Item );
		}
		
		MaterialNextDataInfo nextDataInfo = new MaterialNextDataInfo( m_selectedItem, materials );
		
		if( materials.Count == 0 ) {
			SetItemExp( m_selectedItem );
		} else if( nextDataInfo.expPercent == 0.0f ) {
			m_spExp.fillAmount = 1.0f;
			m_lbExpPercent.gameObject.SetActive( false );
		} else {
			m_spExp.fillAmount = nextDataInfo.expPercent;
			m_lbExpPercent.gameObject.SetActive( true );
			m_lbExpPercent.text = string.Format( "{0}%", (int)(nextDataInfo.expPercent * 100.0f));
		}
		
		SetToughenText( m_selectedItem, m_lbToughen, m_goToughenMax, nextDataInfo.resultLevel );
		m_lbStat_Next.text = InventoryManager.instance.GetItemStatValue( m_selectedItem, (int)nextDataInfo.resultLevel );
	}
	
	/// <summary>
	/// Writes the level text in both branches; the max marker shows only when the level equals
	/// MaxLevel, and only the other branch re-activates the label.
	/// </summary>
	void SetToughenText( ItemData itemData, UILabel lbToughen, GameObject goMax, long nToughenLevel )
	{
		if( nToughenLevel == itemData.MaxLevel ) {
			goMax.SetActive( true );
			lbToughen.text = nToughenLevel.ToString();
		} else {
			goMax.SetActive( false );
			lbToughen.gameObject.SetActive( true );
			lbToughen.text = nToughenLevel.ToString();
		}
	}

	/// <summary>
	/// Stores the state and switches the widgets. PROMOTION also looks up the stone for
	/// m_selectedItem, so that item must already be set.
	/// </summary>
	void SetUIState( eSTATE eState )
	{
		m_eState = eState;
		
		if( eState == eSTATE.PROMOTION ) {
			m_btPromotion.gameObject.SetActive(true);
			m_btToughen.gameObject.SetActive( false );
			m_lbPrice.transform.parent.gameObject.SetActive( false );
			m_goMaterial.SetActive( false );
			
			m_lbPromotionText.gameObject.SetActive( true );
			
			m_usedPromotionStone = ItemManager.instance.GetPromotionStoneInInven( m_selectedItem );
			long nOwnStoneCount = ( m_usedPromotionStone != null ) ? m_usedPromotionStone.m_nCurrentStackCount : 0;
			string strNecessaryStone = ItemManager.instance.GetNecessaryPromotionStoneName( m_selectedItem );
			int nNecessaryStone = ItemManager.instance.GetNeedPromotionStoneNumber( m_selectedItem );
			
			// With enough stones, the text uses the lighter gradient and an NGUI colour tag before
			// the count; otherwise it uses the darker gradient and no tag.
			if( nNecessaryStone <= nOwnStoneCount ) {
				m_lbPromotionText.gradientTop = new Color( 1.0f, 1.0f, 1.0f );
				m_lbPromotionText.gradientBottom = new Color( 0.6745098f, 0.6745098f, 0.6745098f );
				m_lbPromotionText.text = string.Format( "필요 승급서 : {0} [ff0000]({1}/{2})", strNecessaryStone, nOwnStoneCount, nNecessaryStone );
			} else {
				m_lbPromotionText.gradientTop = new Color( 0.5490196f, 0.5490196f, 0.5490196f );
				m_lbPromotionText.gradientBottom = new Color( 0.3607843f, 0.3607843f, 0.3607843f );
				m_lbPromotionText.text = string.Format( "필요 승급서 : {0} ({1}/{2})", strNecessaryStone, nOwnStoneCount, nNecessaryStone );
			}
			
		} else if( eState == eSTATE.TOUGHEN ) {
			
			m_btPromotion.gameObject.SetActive(false);
			m_btToughen.gameObject.SetActive( true );
			m_lbPrice.transform.parent.gameObject.SetActive( true );
			m_lbPrice.text = "0";
			m_goMaterial.SetActive( true );
			
			m_lbPromotionText.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// True as soon as any slot holds an item.
	/// </summary>
	private bool CanToughen()
	{
		for( int i=0; i<m_materialSlots.Length; ++i ) {
			if( m_materialSlots[i].Item != null )
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Sends the advance request with both server ids only if a stone was found and its stack
	/// covers the required count; otherwise it shows a popup.
	/// </summary>
	private void ClickPromotion( ItemData itemData, ItemData promotionStone )
	{
		int nNecessaryStone = ItemManager.instance.GetNeedPromotionStoneNumber( itemData );
		if( promotionStone != null && nNecessaryStone <= promotionStone.m_nCurrentStackCount ) {
			NetworkManager.instance.networkSender.SendAdvanceItem( itemData.m_lServerUniqueId, promotionStone.m_lServerUniqueId );
		} else {
			PopupManager.instance.ShowPopupOneButton( "승급석이 부족합니다.", CDataManager.m_LocalText["ok"], null );
		}
	}
	
	void ClickSeletedItem()
	{
		EmptyToughenSlots();
	}
	
	/// <summary>
	/// The Clear button sits inside m_goInfo, which is only active after Init, so m_selectedItem is
	/// set whenever this runs.
	/// </summary>
	void ClickClear()
	{
		Init( m_selectedItem );
	}
	
	/// <summary>
	/// The price comes from MaterialNextDataInfo for the selected item and the materials currently
	/// in the slots.
	/// </summary>
	void SetPrice( UILabel lbPrice )
	{
		List<ItemData> materials = new List<ItemData>();
		for( int i = 0; i < m_materialSlots.Length; ++i ) {
			if( m_materialSlots[i].Item != null )
				materials.Add( m_materialSlots[i].Item );
		}
		
		MaterialNextDataInfo nextDataInfo = new MaterialNextDataInfo( m_selectedItem, materials );	
		lbPrice.text = nextDataInfo.price.ToString();
	}
	
	/// <summary>
	/// A max exp of 0 from GetExp shows a full gauge with no percent label. Otherwise the gauge is
	/// the exp-to-max ratio, and the label is that ratio times 100, truncated to an int.
	/// </summary>
	void SetItemExp( ItemData itemdata)
	{	
		uint nMaxExp = ItemManager.instance.GetExp( itemdata );
		if( nMaxExp == 0 ) {
			m_spExp.fillAmount = 1.0f;
			m_lbExpPercent.gameObject.SetActive( false );
		} else {
			m_spExp.fillAmount = itemdata.m_fExp/nMaxExp;
			m_lbExpPercent.gameObject.SetActive( true );
			
			m_lbExpPercent.text = string.Format( "{0}%", (int)(itemdata.m_fExp/nMaxExp*100.0f ));
		}
	}

	/// <summary>
	/// Compares by reference against each slot.
	/// </summary>
	bool IsInMaterial( ItemData item )
	{
		for( int i = 0; i < m_materialSlots.Length; ++i ) {
			if( item == m_materialSlots[i].Item )
				return true;
		}

		return false;
	}

	/// <summary>
	/// Uses the array filled in Awake from the inventory list's block objects.
	/// </summary>
	void SetActiveBlock0( bool bActive )
	{
		for( int i = 0; i < m_goBlock0.Length; i++ ) {
			m_goBlock0[i].SetActive( bActive );
		}
	}
}
