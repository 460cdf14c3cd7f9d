/*
 * Shows a detail popup for a jewel or a stackable material item in the inventory. Init stores the
 * inventory list component and fixes the position, then fills the panel, the sell price and the
 * buttons according to the item kind. Jewels also get a lock toggle. SetItemLockButton registers
 * ChangeLockItemUi as the item's LockAction, so lock changes redraw the icon. SetActiveSellBlock
 * lets callers refresh the sell blocker by uid. ClickClose removes that callback when it still
 * points at this popup, deletes the popup and refreshes the inventory list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_JewelEtcPopup : UI_Inventory_ItemPopup
{
	private UI_InventoryItems m_InvenItems;

	/// <summary>
	/// Maps the lock state to the sprite name shown on the lock button.
	/// </summary>
	public static Dictionary<bool, string> LockSpriteName = new Dictionary<bool, string>
	{
		{ true, "lock_icon" },
		{ false, "lock_off_icon" },
	};

	private UIButton m_kLockButton;
	private UISprite m_kLockButtonSprite;

	public ItemData selectedItem { get; set; }

	/// <summary>
	/// The overlay over the sell button. It is shown while a jewel is locked and is hidden for
	/// material items.
	/// </summary>
	GameObject m_SellBlockObj;

	public void Init( ItemData itemdata )
	{
		m_InvenItems = ( UI_InventoryItems )SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InventoryItems );

		selectedItem = itemdata;

		transform.localPosition = new Vector3( 307.87f, 0, 0 );

		SetItemByType( itemdata );
		InitStat( itemdata );

		UIButton buttonClose = transform.Find( "Bt_Close" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonClose.onClick, () => {
			ClickClose();
		} );

	}

	/// <summary>
	/// Both the jewel panel and the material panel are hidden first and given the item's icon. The
	/// lock button is hidden too. The item kind then decides which panel is shown and how the sell
	/// value is worked out.
	/// </summary>
	void SetItemByType( ItemData itemdata )
	{
		UILabel labelName = transform.FindChild( "Sp_Name/Lb_Name" ).GetComponent< UILabel >();
		labelName.text = itemdata.ItemNameId;

		GameObject objJewel = transform.FindChild( "Sp_Jewel" ).gameObject;
		objJewel.SetActive( false );
		{
			UISprite spriteIcon = objJewel.transform.FindChild( "Sp_Icon" ).GetComponent< UISprite >();
			spriteIcon.atlas = ResourceManager.instance.GetAtlas( itemdata.AtlasName );
			spriteIcon.spriteName = itemdata.SpriteName;

			UISprite spriteBack = objJewel.transform.FindChild( "Sp_Back" ).GetComponent< UISprite >();
			UISprite spriteBg = spriteBack.transform.FindChild( "Sp_Bg" ).GetComponent< UISprite >();

			UILabel labelGrade = objJewel.transform.FindChild( "Lb_Grade" ).GetComponent< UILabel >();
		}

		GameObject objMatItem = transform.FindChild( "Sp_MatItem" ).gameObject;
		objMatItem.SetActive( false );
		{
			UISprite spriteIcon = objMatItem.transform.FindChild( "Sp_Icon" ).GetComponent< UISprite >();
			spriteIcon.atlas = ResourceManager.instance.GetAtlas( itemdata.AtlasName );
			spriteIcon.spriteName = itemdata.SpriteName;

			UILabel labelCount = objMatItem.transform.FindChild( "Lb_Count" ).GetComponent< UILabel >();
		}


		Transform info = transform.FindChild( "Sp_Info" );

		UILabel labelInfo = info.FindChild( "Lb_History" ).GetComponent< UILabel >();
		labelInfo.text = itemdata.ItemHistoryId;


		UILabel labelSell = info.FindChild( "Lb_Sell" ).GetComponent< UILabel >();
		labelSell.text = CDataManager.m_LocalText[ "shop_sell_price" ];
		labelSell.gameObject.SetActive( true );

		UILabel labelSellValue = info.FindChild( "Lb_SellValue" ).GetComponent< UILabel >();
		labelSellValue.gameObject.SetActive( true );


		UIButton buttonLock = transform.FindChild( "UI_Buttons/Bt_Lock" ).GetComponent< UIButton >();
		buttonLock.gameObject.SetActive( false );

		UIButton buttonSell = transform.FindChild( "UI_Buttons/Bt_Sell" ).GetComponent< UIButton >();
		buttonSell.gameObject.SetActive( true );

		m_SellBlockObj = transform.FindChild( "UI_Buttons/Sp_SellBlock" ).gameObject;

		// The sell handler is bound for every kind. For jewels, the sell block object covers it
		// while the item is locked.
		EventDelegate.Set( buttonSell.onClick, () => {
			ClickSell( itemdata );
		} );

		if( itemdata.ItemKind == ItemData.eITEM_KIND.JEWEL )
		{
			objJewel.SetActive( true );

			SetItemLockButton( itemdata );
			buttonLock.gameObject.SetActive( true );


			m_SellBlockObj.SetActive( itemdata.itemIsLock );

			labelSellValue.text = UI_Menu.NumToUnitStr( itemdata.PriceSell );
				
			Color gradeColor = ItemManager.instance.GetColorOfGrade( itemdata.Grade );

			UISprite spriteBack = objJewel.transform.FindChild( "Sp_Back" ).GetComponent< UISprite >();
			UISprite spriteBg = spriteBack.transform.FindChild( "Sp_Bg" ).GetComponent< UISprite >();
			UILabel labelGrade = objJewel.transform.FindChild( "Lb_Grade" ).GetComponent< UILabel >();

			spriteBack.color = gradeColor;
			// Multiplying a Color scales its alpha as well, so alpha is set back to 1 after the
			// background is darkened to 20% of the grade colour.
			spriteBg.color = gradeColor * 0.2f;
			spriteBg.alpha = 1.0f;
			labelGrade.text = ItemManager.instance.GetGradeText( itemdata.Grade );
			labelGrade.color = gradeColor;
		}
		else
		{
			objMatItem.SetActive( true );
			m_SellBlockObj.SetActive( false );

			UILabel labelCount = objMatItem.transform.FindChild( "Lb_Count" ).GetComponent< UILabel >();
			// Shows the stack size with an x prefix. For example, a stack of 5 shows "x5".
			labelCount.text = string.Format( "x{0}", itemdata.m_nCurrentStackCount );

			// The sell value covers the whole stack. For example, a price of 120 with 5 in the
			// stack passes 600 to NumToUnitStr.
			labelSellValue.text = UI_Menu.NumToUnitStr( ( itemdata.PriceSell * itemdata.m_nCurrentStackCount ) );
		}
	}

	void InitStat( ItemData itemdata )
	{
		UILabel labelStatName = transform.Find( "Sp_Stat/Lb_Stat" ).GetComponent< UILabel >();
		UILabel labelStatValue = transform.Find( "Sp_Stat/Lb_Value" ).GetComponent< UILabel >();

		// The single stat line shows the item's first random option.
		InitOption( itemdata.m_randomOptions, 0, labelStatName, labelStatValue );
	}

	private void SetItemLockButton( ItemData kItemData )
	{
		string strButtonName = "UI_Buttons/Bt_Lock";

		// The button's icon child is found under this name inside the lock button.
		string strSpriteName = "Lock_icon";

		Transform eventButton = null;
		eventButton = transform.FindChild( strButtonName );

		m_kLockButton = eventButton.GetComponent< UIButton >();

		eventButton = m_kLockButton.transform;

		eventButton = eventButton.FindChild( strSpriteName );

		m_kLockButtonSprite = eventButton.GetComponent< UISprite >();

		// The item keeps this callback while the popup is open, so a lock change made elsewhere redraws this button. The
		// callback refers to this popup instance.
		kItemData.LockAction = ChangeLockItemUi;

		EventDelegate.Set( m_kLockButton.onClick, () => {

			OnClickItemLock( kItemData );
		} );

		// Draws the current lock state at once instead of waiting for the first change.
		ChangeLockItemUi( kItemData );
	}

	/// <summary>
	/// Runs both when the popup is built and through the item's LockAction. It swaps only the
	/// sprite name and keeps the width at 21 in both states.
	/// </summary>
	public void ChangeLockItemUi( ItemData kItem )
	{
		if( kItem.itemIsLock )
		{
			m_kLockButtonSprite.spriteName = LockSpriteName[ true ];
			m_kLockButtonSprite.width = 21;
		}
		else
		{
			m_kLockButtonSprite.spriteName = LockSpriteName[ false ];
			m_kLockButtonSprite.width = 21;
		}
	}

	public void SetActiveSellBlock( long itemUid )
	{
		// Looks the item up again by uid, narrowed to int, so the blocker follows the item's
		// current lock state.
		ItemData item = InventoryManager.instance.GetInventoryItemByUid( (int)itemUid );
		m_SellBlockObj.SetActive( item.itemIsLock );
	}

	public void ClickClose()
	{
		// The callback is cleared only when its target is this popup. A LockAction that another
		// object set on the same item is left in place.
		if( selectedItem != null && selectedItem.LockAction != null && selectedItem.LockAction.Target == (object)this )
		{
			selectedItem.LockAction = null;
		}

		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.JewelEtcPopup );

		if( m_InvenItems != null )
		{
			// Redraws the inventory list after the popup is gone, so changes made while it was
			// open show up.
			m_InvenItems.Refresh( null );
		}
	}
}
