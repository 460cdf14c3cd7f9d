/*
 * Drives one equipped-item slot in the inventory. Init takes an optional item, a click callback
 * and a set marker, then sets up the button, icon, enchant label, jewel sockets and set marker in
 * turn. Each step finds its child objects by fixed paths under Bt_Item. A null item hides the
 * button and the equipped marker and resets the slot tint to white. RefreshItemByJewel redraws
 * only the sockets after jewels change, without a full Init. Item and btItem are filled only by
 * Init, so they stay null until it has run.
 */
using UnityEngine;

public class UI_Inventory_EquipedSlot : MonoBehaviour {
	
	/// <summary>
	/// Chooses which of the two set marker sprites InitSet shows; NONE hides both.
	/// </summary>
	public enum eSET
	{
		NONE,		
		SET1,
		SET2
	}
	
	ItemData m_item = null;
	
	public UISprite m_MaterialItem;
	UISprite m_spToughen;
	UISprite m_spSet1bg;
	UISprite m_spSet2bg;

	UIButton m_btItem;

	public ItemData  Item
	{
		get {
			return m_item;
		}
	}

	public UIButton btItem
	{
		get {
			return m_btItem;
		}
	}

	public void Init( ItemData item = null, EventDelegate.Callback callBack = null, eSET eSet = eSET.NONE )
	{
		
		m_item = item;
		// If the equipped marker child is missing, this step is skipped silently rather than
		// throwing.
		Transform tSlot = transform.FindChild( "Bt_Item/Sp_icon_slot_equipped");
		if( tSlot != null) {
			if( item == null) {
				tSlot.gameObject.SetActive( false);
			}
			else
			{
				tSlot.gameObject.SetActive( true);
			}
		}
		InitButtons( item, callBack);
		InitIcon( item);
		InitToughen( item);
		InitJewels( item);	
		InitSet( eSet);

	}

	/// <summary>
	/// Hides socket slots 0 to 2, then shows one slot per socket, lighting the jewel sprite only
	/// where m_jewels has an entry. For example, SocketCount 2 with a jewel only at index 1 shows
	/// two sockets, and only the second is filled. A null item leaves the slots unchanged.
	/// </summary>
	public void RefreshItemByJewel( ItemData item)
	{
		if( item != null)
		{
			for( int i = 0; i < 3; i ++)
			{
				transform.Find("Bt_Item/UI_Jewels/UI_Slot"+i).gameObject.SetActive(false);
			}
			for( int i = 0; i < item.SocketCount; i++)
			{
				GameObject kSlot = transform.Find("Bt_Item/UI_Jewels/UI_Slot"+i).gameObject;
				kSlot.SetActive(true);
				kSlot.transform.Find("Sp_Socket").gameObject.SetActive(true);
				kSlot.transform.Find("Sp_Jewel").gameObject.SetActive(item.m_jewels[i] != null);
			}
		}
	}

	void InitSet( eSET eSet)
	{
		Transform tSet1 = transform.Find( "Bt_Item/Sp_Set1");
		Transform tSet2 = transform.Find( "Bt_Item/Sp_Set2");
		// Both marker objects must exist; if either is missing, neither is changed.
		if(( tSet1 != null) && ( tSet2 != null)) {
			switch ( eSet) {
			case eSET.NONE:
				tSet1.gameObject.SetActive( false);
				tSet2.gameObject.SetActive( false);
				break;
			case eSET.SET1:
				tSet1.gameObject.SetActive( true);
				tSet2.gameObject.SetActive( false);
				break;
			case eSET.SET2:
				tSet1.gameObject.SetActive( false);
				tSet2.gameObject.SetActive( true);
				break;
			}
		}
	}

	void InitIcon( ItemData item)
	{
		// The set background sprites are cached even for a null item, so the grade tint below can
		// reach them.
		Transform tSet1 = transform.Find( "Bt_Item/Sp_Set1");
		Transform tSet2 = transform.Find( "Bt_Item/Sp_Set2");
		if ( tSet1 != null) {
			m_spSet1bg = tSet1.GetComponent<UISprite>();
		}
		if ( tSet2 != null) {
			m_spSet2bg = tSet2.GetComponent<UISprite>();
		}

		if(item!=null) {   
			m_MaterialItem = transform.Find( "Bt_Item/Sp_Item").GetComponent<UISprite>();
			m_MaterialItem.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
			m_MaterialItem.spriteName = item.SpriteName;
			Color gradeColor = ItemManager.instance.GetGradeColorSprite(item.Grade);
		
			// Icons from these two atlases are drawn 96 pixels square; icons from any other atlas
			// are drawn at 78.
			if ( item.AtlasName.Equals("ItemIcon1_A") || item.AtlasName.Equals("ItemIcon_A"))
			{
				m_MaterialItem.MakePixelPerfect( );
				m_MaterialItem.height = 96;
				m_MaterialItem.width = 96;
			}
			else 
			{
				
				m_MaterialItem.MakePixelPerfect( );
				m_MaterialItem.height = 78;
				m_MaterialItem.width = 78;
				
			}
			
			if( m_spSet1bg != null) {
				m_spSet1bg.color = gradeColor;
			}
			if( m_spSet2bg != null) {
				m_spSet2bg.color = gradeColor;
			}

			string spriteName = string.Empty;			
			// The background sprite name is built from the lowercased grade enum name, so a sprite
			// must exist for every grade.
			spriteName = string.Format("ico_grade_{0}", item.Grade.ToString().ToLower());

			UISprite slotSprite = GetComponent<UISprite>();
			UISprite bgSprite = transform.FindChild("Sp_icon_slot_bg").GetComponent<UISprite>();
			bgSprite.spriteName = spriteName;
			// The frame takes the grade colour while the background goes back to opaque white,
			// undoing the darkened tint SetGradeColor gives empty slots.
			slotSprite.color = gradeColor;
			bgSprite.color = new Color(1.0f, 1.0f, 1.0f); 
		} else {
			SetGradeColor( Color.white);
		}
	}

	void InitToughen( ItemData item)
	{
		// Both children are looked up before the null check, so they must exist even for an empty
		// slot.
		UILabel lbEnchant = transform.Find("Bt_Item/Sp_Toughen/Lb_Toughen").GetComponent<UILabel>(); 
		m_spToughen = transform.FindChild("Bt_Item/Sp_Toughen").GetComponent<UISprite>();
		if(item != null)
		{
			long nLv = item.enchantLevel;
			m_spToughen.color = ItemManager.instance.GetGradeColorSprite(item.Grade);

			// Level 0 hides the label; level 3, for example, shows "+ 3".
			if(nLv == 0)
			{
				lbEnchant.gameObject.SetActive(false);
			}
			else
			{
				lbEnchant.gameObject.SetActive(true);
				lbEnchant.text = "+ " + nLv.ToString();
			}
		} else {
			// For an empty slot only the text is cleared; the label keeps the active state left by
			// the previous item.
			lbEnchant.text = string.Empty;
		}
	}

	void InitJewels( ItemData item)
	{
		if(item != null)
		{
			// Hides slots 0 to 3 first, so sockets left over from an item with more sockets do not
			// stay visible.
			for(int i = 0; i < 4; i ++)
			{
				transform.Find("Bt_Item/UI_Jewels/UI_Slot"+i).gameObject.SetActive(false);
			}
			for(int i = 0; i < item.SocketCount; i++)
			{
				GameObject kSlot = transform.Find("Bt_Item/UI_Jewels/UI_Slot"+i).gameObject;
				kSlot.SetActive(true);
				kSlot.transform.Find("Sp_Socket").gameObject.SetActive(true);
				kSlot.transform.Find("Sp_Jewel").gameObject.SetActive(item.m_jewels[i] != null);
			}
		}
	}


	void InitButtons( ItemData item, EventDelegate.Callback callBack) 
	{
		m_btItem = transform.Find("Bt_Item").GetComponent<UIButton>();

		if(item != null)
		{	
			// EventDelegate.Set replaces earlier handlers, so re-initialising a slot does not
			// stack callbacks.
			EventDelegate.Set(m_btItem.onClick, callBack);
			m_btItem.gameObject.SetActive(true);
		}
		else
		{
			m_btItem.onClick.Clear();
			m_btItem.gameObject.SetActive(false);
		}
	}

	void SetGradeColor(Color kColor)
	{
		UISprite slotSprite = transform.GetComponent< UISprite>();
		UISprite bgSprite = transform.FindChild("Sp_icon_slot_bg").GetComponent<UISprite>();
		
		slotSprite.color = kColor;
		// Multiplying a Color also scales its alpha, so alpha is set back to 1 to keep the
		// darkened background opaque.
		bgSprite.color = kColor * 0.2f;
		bgSprite.alpha = 1.0f;
	}
}
