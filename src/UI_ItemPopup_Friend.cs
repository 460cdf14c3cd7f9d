/*
 * Fills a read-only detail popup for an item shown from a friend's equipment, a stage-lobby reward
 * or an item recommendation. Init stores the item, places the popup by mode and slot kind, and
 * then fills each section in turn from the same ItemData. The sections are name, exp percentage,
 * main stat, base and random options, jewel sockets and set bonuses. Most sections find fixed
 * child paths under this transform and hand the labels to UI_Inventory_ItemPopup helpers. The
 * close button removes only the ItemPopup_Friend component.
 */
using UnityEngine;

public class UI_ItemPopup_Friend : UI_Inventory_ItemPopup
{
	public ItemData selectedItem { get; private set; }

	/// <summary>
	/// Runs every section initializer against the same item, so each one reads the data as it is at
	/// open time. It then binds the close button. EventDelegate.Set replaces the handlers already
	/// on the button, so opening the popup again does not stack delete calls.
	/// </summary>
	public void Init( ItemData itemdata, InventoryManager.eITEM_INFO_MODE mode )
	{
		selectedItem = itemdata;

		InitPosition( itemdata, mode );
		InitName( itemdata );
		InitItemIcon( itemdata );
		InitExp( itemdata );
		InitStat( itemdata );
		InitBaseOption( itemdata );
		InitRandomOption( itemdata );
		InitJewels( itemdata );
		InitSet( itemdata );

		UIButton buttonClose = transform.FindChild( "Bt_Close" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonClose.onClick, () => {
			SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.ItemPopup_Friend );
		} );
	}

	/// <summary>
	/// Removes the item popup and the compare panel. It then turns the player's two weapon effect
	/// objects back on where they exist. It also restarts every playing effect particle system on
	/// the character info screen, if that screen is open.
	/// </summary>
	void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.ItemPopup );
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Inventory_Compare );

		if( PlayerManager.instance.m_WeaponEffObj != null )
		{
			PlayerManager.instance.m_WeaponEffObj.SetActive( true );
		}

		if( PlayerManager.instance.m_WeaponEffObj_2nd != null )
		{
			PlayerManager.instance.m_WeaponEffObj_2nd.SetActive( true );
		}

		UI_MyCharacterInfo ui = ( UI_MyCharacterInfo )SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.MyCharacterInfo );
		if( ui != null )
		{
			for( int i = 0; i < ui.m_InvenCBase.m_EffectSkillManager.m_PlayingEffObjs.Count; ++i )
			{
				ui.m_InvenCBase.m_EffectSkillManager.m_PlayingEffObjs[ i ].m_EffPS.Play();
			}
		}
	}

	/// <summary>
	/// Only sets the position for the three listed modes. Any other mode, or a FRIEND_INFO item
	/// whose sub kind is not listed, keeps the prefab's current position.
	/// </summary>
	void InitPosition( ItemData itemdata, InventoryManager.eITEM_INFO_MODE mode )
	{
		switch( mode )
		{
			case InventoryManager.eITEM_INFO_MODE.FRIEND_INFO: {
				Vector3 posR = new Vector3( 456, -22, 0 );
				Vector3 posL = new Vector3( -456, -22, 0 );

				// Armour slots put the popup on the left at x -456, and hand and accessory slots
				// put it on the right at x 456. Both sides use the same y of -22.
				switch( itemdata.ItemSubKind )
				{
					case ItemData.eITEM_SUB_KIND.HELMET:
					case ItemData.eITEM_SUB_KIND.CHEST:
					case ItemData.eITEM_SUB_KIND.GLOVES:
					case ItemData.eITEM_SUB_KIND.PANTS:
					case ItemData.eITEM_SUB_KIND.SHOES: {
						transform.localPosition = posL;
					}break;

					case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
					case ItemData.eITEM_SUB_KIND.HAND_LEFT:
					case ItemData.eITEM_SUB_KIND.NECKLACE:
					case ItemData.eITEM_SUB_KIND.RING: {
						transform.localPosition = posR;
					}break;
				}
			}break;

			case InventoryManager.eITEM_INFO_MODE.STAGELOBBY: {
				// Steps the popup 106 units right for each reward slot. For example, reward index
				// 2 gives x = -46 + 2 * 106 = 166.
				int nIndex = InventoryManager.instance.m_IdxOfRewardSL;
				transform.localPosition = new Vector3( -46 + nIndex * 106, -92, 0 );
			}break;

			case InventoryManager.eITEM_INFO_MODE.ITEM_RECOM_POPUP: {
				transform.localPosition = new Vector3( 336, -105, 0 );

			}break;
		}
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
	}

	void InitExp( ItemData itemdata )
	{
		UILabel labelExp = transform.Find( "Sl_Exp/Lb_Exp" ).GetComponent< UILabel >();

		// A max exp of zero is treated as full, which also keeps the division below from dividing
		// by zero.
		uint MaxExp = ItemManager.instance.GetExp( itemdata );

		if( MaxExp == 0 ) {
			labelExp.text = "100%";
		} else {
			// The cast truncates the ratio instead of rounding it. For example, 59 of 60 exp gives
			// 98.33, which shows as "98%".
			labelExp.text = (int)(( itemdata.m_fExp * 1.0f / MaxExp ) * 100.0f) + "%";
		}
	}

	void InitStat( ItemData itemdata )
	{
		UILabel labelStatValue = transform.Find( "Sp_Stat/Lb_Stat" ).GetComponent< UILabel >();
		UILabel labelStat = transform.Find( "Sp_Stat/Lb_Value" ).GetComponent< UILabel >();

		// Passes the "Lb_Stat" label first and the "Lb_Value" label second, the same order the
		// other popups use for the base InitStat.
		InitStat( itemdata, labelStatValue, labelStat );
	}

	void InitBaseOption( ItemData itemdata )
	{
		// There are two fixed base-option slots. Each slot i is handed the whole option list and
		// its index, and the shared InitOption decides what to show.
		for( int i = 0; i < 2; ++i )
		{
			UILabel labelStat = transform.Find( "Sp_BaseOption/UI_Option" + i + "/Lb_Stat" ).GetComponent< UILabel >();
			UILabel labelValue = transform.Find( "Sp_BaseOption/UI_Option" + i + "/Lb_Value" ).GetComponent< UILabel >();

			InitOption( itemdata.m_baseOptions, i, labelStat, labelValue );
		}

		// The "none" label shows only when the item has no base options at all.
		transform.Find( "Sp_BaseOption/Lb_None" ).gameObject.SetActive( itemdata.m_baseOptions.Count == 0 );
	}

	void InitRandomOption( ItemData itemdata )
	{
		// There are three fixed random-option slots, filled the same way as the base options.
		for( int i = 0; i < 3; ++i )
		{
			UILabel labelStat = transform.Find( "Sp_RandomOption/UI_Option" + i + "/Lb_Stat" ).GetComponent< UILabel >();
			UILabel labelValue = transform.Find( "Sp_RandomOption/UI_Option" + i + "/Lb_Value" ).GetComponent< UILabel >();

			InitOption( itemdata.m_randomOptions, i, labelStat, labelValue );
		}

		transform.Find( "Sp_RandomOption/Lb_None" ).gameObject.SetActive( itemdata.m_randomOptions.Count == 0 );
	}

	void InitJewels( ItemData itemdata )
	{
		// This flag ends up true only when the jewel array exists and has length zero. A null
		// array leaves it false, so the "none" label stays hidden and every socket is hidden as
		// well.
		bool bIsEmpty = false;

		for( int i = 0; i < 3; ++i )
		{
			GameObject goOn = transform.Find( "Sp_Jewels/UI_Socket" + i + "/UI_Equiped" ).gameObject;
			GameObject goOff = transform.Find( "Sp_Jewels/UI_Socket" + i + "/UI_UnEquiped" ).gameObject;


			if( itemdata.m_jewels != null )
			{
				bIsEmpty = itemdata.m_jewels.Length == 0;

				if( i < itemdata.m_jewels.Length )
				{
					// A null entry is an open socket. The unequipped view is shown, and its button
					// is wired to equip a jewel into that slot.
					if( itemdata.m_jewels[ i ] == null )
					{
						goOn.SetActive( false );
						goOff.SetActive( true );

						UIButton BtnEquip = goOff.transform.Find( "Bt" ).GetComponent< UIButton >();

						// The copy is needed because the lambda captures the loop's single i.
						// Without it, every socket button would use i's final value, which is 3.
						int nIndex = i;
						EventDelegate.Set( BtnEquip.onClick, () => {
							ClickEquipJewel( itemdata, nIndex );
						} );
					}
					else
					{
						goOn.SetActive( true );
						goOff.SetActive( false );

						UILabel labelStat  = goOn.transform.Find( "Lb_Stat" ).GetComponent< UILabel >();
						UILabel labelValue = goOn.transform.Find( "Lb_Value" ).GetComponent< UILabel >();
						// A filled socket shows only the first random option of the jewel in it.
						InitOption( itemdata.m_jewels[ i ].m_randomOptions, 0, labelStat, labelValue );
					}
				}
				else
				{
					goOn.SetActive( false );
					goOff.SetActive( false );
				}
			}
			else
			{
				goOn.SetActive( false );
				goOff.SetActive( false );
			}

		}

		transform.Find( "Sp_Jewels/Lb_None" ).gameObject.SetActive( bIsEmpty );
	}

	void InitSet( ItemData itemdata )
	{
		for( int i = 0; i < 3; ++i )
		{
			UILabel label01 = transform.Find( "Sp_Set/UI_Info" + i + "/Lb0" ).GetComponent< UILabel >();
			UILabel label02 = transform.Find( "Sp_Set/UI_Info" + i + "/Lb1" ).GetComponent< UILabel >();

			// A slot is filled only when the item's set group exists and has an entry at that
			// index. For example, a group with two entries fills slots 0 and 1 and hides both
			// labels of slot 2.
			if( CDataManager.setItemDatas.ContainsKey( itemdata.setGroupId ) && i < CDataManager.setItemDatas[ itemdata.setGroupId ].Count )
			{
				SetItemData setData = CDataManager.setItemDatas[ itemdata.setGroupId ][ i ];

				InitSet( setData, label01, label02, itemdata.m_eState );
			}
			else
			{
				label01.gameObject.SetActive( false );
				label02.gameObject.SetActive( false );
			}
		}

		// The "none" label depends only on whether the set group exists, not on how many entries
		// it has.
		transform.Find( "Sp_Set/Lb_None" ).gameObject.SetActive( !CDataManager.setItemDatas.ContainsKey( itemdata.setGroupId ) );
	}
}
