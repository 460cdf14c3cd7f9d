/*
 * Builds a jewel detail popup whose action buttons come from the eBUTTON list the caller passes
 * in. Init stores the item and puts the popup at a fixed right-side spot. It then fills the name,
 * icon, toughen progress, stat, buttons and history text through the UI_Inventory_ItemPopup
 * helpers. Last, it deletes the ItemPopup component.
 */
using UnityEngine;

public class UI_JewelPopup : UI_Inventory_ItemPopup
{
	public ItemData selectedItem { get; private set; }

	public void Init( ItemData itemdata, UI_Inventory_ItemPopup.eBUTTON[] eButtons )
	{
		selectedItem = itemdata;
		
		InitPosition( itemdata );
		InitName( itemdata );
		InitItemIcon( itemdata );
		InitExp( itemdata );
		InitStat( itemdata );
		InitButtons( itemdata, eButtons );
		InitInfo( itemdata );

		// Deletes the generic item popup only after this popup is fully built.
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.ItemPopup );
	}

	void ClickClose()
	{

	}

	void InitPosition( ItemData itemdata )
	{
		Vector3 posR = new Vector3( 307.87f, 0, 0 );
		Vector3 posL = new Vector3( -306.55f, 0, 0 );

		// Always uses the right-side position, whatever the item is.
		transform.localPosition = posR;
	}

	void InitName( ItemData itemdata )
	{
		UILabel labelName  = transform.Find( "Sp_Name/Lb_Name" ).GetComponent< UILabel >();
		UISprite spriteName = transform.Find( "Sp_Name" ).GetComponent< UISprite >();
		labelName.text = itemdata.ItemNameId;


		InitName( labelName, spriteName, itemdata );
	}

	void InitItemIcon( ItemData itemdata )
	{
		UISprite spriteIcon = transform.Find( "Sp_Item/Sp_Icon" ).GetComponent< UISprite >();
		UISprite spriteRank = transform.Find( "Sp_Item" ).GetComponent< UISprite >();
		UILabel labelToughen = transform.Find("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();

		InitItemIcon( spriteIcon, spriteRank, labelToughen, itemdata );
	}

	void InitStat( ItemData itemdata )
	{
		UILabel labelStatName = transform.Find( "Sp_Stat/Lb_Stat" ).GetComponent< UILabel >();
		UILabel labelStatValue = transform.Find( "Sp_Stat/Lb_Value" ).GetComponent< UILabel >();
		InitStat( itemdata, labelStatName, labelStatValue );
	}

	void InitExp( ItemData itemdata )
	{
		UILabel labelToughen = transform.Find( "Sl_Exp/Label" ).GetComponent< UILabel >();
		UISlider sliderExp = transform.Find( "Sl_Exp" ).GetComponent< UISlider >();

		// The exp area shows toughen progress. The label and slider are both handed to the shared
		// InitToughen.
		InitToughen( labelToughen, sliderExp, itemdata );
	}

	/// <summary>
	/// Every button gets its handler whether or not it is listed. Listing only controls whether the
	/// button is shown, so an empty array leaves just the close button.
	/// </summary>
	void InitButtons( ItemData itemdata, UI_Inventory_ItemPopup.eBUTTON[] eButtons )
	{
		// Default button
		UIButton buttonClose = transform.Find( "Bt_Close" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonClose.onClick, () => {
				ClickClose();
			} );

		UIButton buttonToughen = transform.Find( "UI_Buttons/Bt_Toughen" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonToughen.onClick, () => {
				ClickToughenButton( itemdata );
			} );
		buttonToughen.gameObject.SetActive( IsOption( eButtons, UI_Inventory_ItemPopup.eBUTTON.TOUGHEN ) );

		UIButton buttonSell = transform.Find( "UI_Buttons/Bt_Sell" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonSell.onClick, () => {
			ClickSell( itemdata );
			} );
		buttonSell.gameObject.SetActive( IsOption( eButtons, UI_Inventory_ItemPopup.eBUTTON.SELL ) );

		UIButton buttonJeweling = transform.Find( "UI_Buttons/Bt_Composition" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonJeweling.onClick, () => {
				ClickComposition_Jewel( itemdata );
			} );
		buttonJeweling.gameObject.SetActive( IsOption( eButtons, UI_Inventory_ItemPopup.eBUTTON.COMPOSITION ) );

		// 강화재료(user_item)
		UIButton buttonRegistToughen = transform.Find( "UI_Buttons/Bt_RegistToughen" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonRegistToughen.onClick, () => {
				ClickRegist_Toughen( itemdata );
			} );
		buttonRegistToughen.gameObject.SetActive( IsOption( eButtons, UI_Inventory_ItemPopup.eBUTTON.REGIST_TOUGHEN ) );

		// 조합재료(user_item)
		UIButton buttonRegistComposition = transform.Find( "UI_Buttons/Bt_RegistComposition" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonRegistComposition.onClick, () => {
				ClickRegist_Composition( itemdata );
			} );
		buttonRegistComposition.gameObject.SetActive( IsOption( eButtons, UI_Inventory_ItemPopup.eBUTTON.REGIST_COMPOSITION ) );
	}

	/// <summary>
	/// A linear scan; duplicate entries in the array have no extra effect.
	/// </summary>
	bool IsOption( UI_Inventory_ItemPopup.eBUTTON[] eButtons, UI_Inventory_ItemPopup.eBUTTON eTarget )
	{
		for( int i = 0; i < eButtons.Length; ++i )
		{
			if( eButtons[ i ] == eTarget ) return true;
		}

		return false;
	}

	void InitInfo( ItemData itemdata )
	{
		UILabel labelHistory = transform.Find( "Sp_Info/Lb" ).GetComponent< UILabel >();
		labelHistory.text = itemdata.ItemHistoryId;
	}

	void ClickToughenButton( ItemData itemData )
	{
		// Sets the inventory tab option to jewels before the shared toughen flow starts.
		InventoryManager.instance.m_SelTabOption = UI_InventoryItems.eOPTION.JEWEL;

		ClickToughen_Jewel( itemData );
	}

}
