/*
 * Runs the first phase of a battle reward screen, where the player picks one of three reward slots
 * and the item chosen by the server is revealed in it. Awake builds the slots, and Start runs an
 * intro that keeps every button locked for about three seconds. SetData fills the slots and keeps
 * a reference to the reward list. A click locks all slots, records the clicked one and sends the
 * reward request. SetSelectedItem then reveals the item in the recorded slot, fills the other
 * slots with random leftovers from the same list and moves the scene to PHASE1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_BattleReward_Phase0 : MonoBehaviour {

	#region Member Variables
	/// <summary>
	/// Always holds three entries after Awake, in hierarchy index order 0 to 2; every loop in this
	/// class walks this list.
	/// </summary>
	List< Slot > m_slots		= null;

	UI_BattleReward m_scene		= null;
	/// <summary>
	/// Set by ClickButton and read when SetSelectedItem starts the reveal; null until a slot is
	/// clicked.
	/// </summary>
	Slot m_selectedSlot			= null;
	/// <summary>
	/// This is the same list object the caller passed to SetData, not a copy, so the removals in
	/// SetLastEvent also shrink the caller's list.
	/// </summary>
	List<ItemData> m_rewardItems= null;
	
	GameObject m_goTouchGuide	= null;
	#endregion

	/// <summary>
	/// Caches the widgets under one slot button. The constructor uses each FindChild result without
	/// a check, so every named child below must exist.
	/// </summary>
	public class Slot {

		public UIButton m_bt		= null;
		public UISprite m_spIcon	= null;		
		
		public GameObject m_goSelectedEffect		= null;
		public GameObject m_goSelect				= null;
		
		public UILabel m_lbName		= null;
		public UILabel m_lbValue	= null;
		
		public UISprite m_spRank	= null;	
		public UISprite m_spValue	= null;	

		public Slot( Transform trButton ) {

			m_bt			= trButton.GetComponent< UIButton >();
			m_spIcon		= trButton.FindChild( "Sp_Icon" ).GetComponent< UISprite >();

			m_goSelectedEffect	= trButton.FindChild( "FX_UI_REWARD_02" ).gameObject;		
			// The effect starts hidden and is switched on only for the picked slot at the end of
			// SetLastEvent.
			m_goSelectedEffect.SetActive( false );
			
			m_goSelect		= trButton.FindChild( "Sp_Select" ).gameObject;
			m_goSelect.gameObject.SetActive( false );

			// The render queue is set on the shared material, so it applies to every renderer
			// using that material. The 3300 below is higher than 3200, so those meshes draw after
			// the effect.
			m_goSelectedEffect.GetComponent<Renderer>().sharedMaterial.renderQueue = 3200;
			
			// The effect was deactivated above, and the default GetComponentsInChildren skips
			// inactive objects, so this loop does not reach the effect or its children.
			foreach( MeshFilter meshFilter in trButton.GetComponentsInChildren<MeshFilter>() ) {
				meshFilter.GetComponent<Renderer>().sharedMaterial.renderQueue = 3300;
			}
			
			m_lbName		= trButton.FindChild( "Lb_Name" ).GetComponent< UILabel >();
			m_lbValue		= trButton.FindChild( "Lb_Value" ).GetComponent< UILabel >();

			m_spRank		= trButton.FindChild( "Sp_Rank" ).GetComponent< UISprite >();
			m_spValue		= trButton.FindChild( "Sp_Value" ).GetComponent< UISprite >();

		}
	}

	#region MonoBehaviour Functions
	void Awake() {
		
		m_slots		= new List<Slot>();
		
		for( int i = 0; i < 3; i++ ) {
						
			// Paths are built from the index; for example, i = 1 gives
			// UI_RewardGroup/GameObject1/Bt_Slot1.
			Slot slot	= new Slot( transform.FindChild( "UI_RewardGroup/GameObject" + i + "/Bt_Slot" + i ) );
			
			// slot is declared inside the loop body, so each lambda captures its own slot. Set
			// replaces any earlier click handlers on the button.
			EventDelegate.Set( slot.m_bt.onClick, () => { ClickButton( slot ); } );

			m_slots.Add( slot );
			
		}
		
		m_goTouchGuide	= transform.FindChild( "UI_Deco/Lb_TouchGuide" ).gameObject;
	}

	void Start() {
		StartCoroutine( StartAni() );
	}
	#endregion
	
	#region Public Functions
	/// <summary>
	/// items[i] is read for every slot, so items must hold at least three entries. Each slot shows
	/// the item's icon and name. The value text is either the equipment stat string or the stack
	/// count with a suffix, but the value label and its sprite are hidden at the end.
	/// </summary>
	public void SetData( List<ItemData> items, UI_BattleReward scene ) {
		
		m_scene			= scene;
		
		m_rewardItems	= items;

		for( int i = 0; i < m_slots.Count; i ++ ) {

			m_slots[i].m_spIcon.atlas		= ResourceManager.instance.GetAtlas( items[i].AtlasName );
			m_slots[i].m_spIcon.spriteName	= items[i].SpriteName;
			
			m_slots[i].m_lbName.text		= items[i].ItemNameId;			
						
			if( items[i].ItemKind == ItemData.eITEM_KIND.EQUIP ) {
				m_slots[i].m_lbValue.text = InventoryManager.instance.GetItemStatValue( items[i], items[i].enchantLevel );
			}
			else {
				m_slots[i].m_lbValue.text		= items[i].m_nCurrentStackCount + "개";
			}	
					
			switch( items[i].Grade ) {
				case ItemData.eGRADE.MYTH		:
					break;
				case ItemData.eGRADE.LEGEND		:
					break;
				case ItemData.eGRADE.ANCIENT	:
					break;
				case ItemData.eGRADE.HERO		:
					break;
				case ItemData.eGRADE.RARE		:
					break;
				case ItemData.eGRADE.PREMIUM	:
					break;
				case ItemData.eGRADE.NORMAL		:
					break;
			}
						
			m_slots[i].m_lbValue.gameObject.SetActive( false );
			m_slots[i].m_spValue.gameObject.SetActive( false );	
			
		}

	}
	
	/// <summary>
	/// Needs a prior click, because the reveal uses the slot recorded by ClickButton.
	/// </summary>
	public void SetSelectedItem( ItemData item ) {
		StartCoroutine( SetLastEvent( m_selectedSlot, item ) );
	}	
	#endregion
	
	#region Private Functions
	/// <summary>
	/// Turning off every collider first blocks a second pick while the request is outstanding; the
	/// slot stays recorded until SetSelectedItem uses it.
	/// </summary>
	private void ClickButton( Slot selectedSlot ) {

		for( int i = 0; i < m_slots.Count; i++ ) {
			m_slots[i].m_bt.GetComponent<Collider>().enabled = false;
		}

		m_selectedSlot	= selectedSlot;
		NetworkManager.instance.networkSender.SendRewardDungeonReq( 1 );

	}
	
	/// <summary>
	/// Reveal sequence: a white-out, a 0.04 s wait, then every slot is filled and shown. The first
	/// reward entry whose ItemCode matches item is removed so the leftovers do not repeat it; if
	/// none matches, nothing is removed.
	/// </summary>
	private System.Collections.IEnumerator SetLastEvent( Slot selectedSlot, ItemData item ) {

		m_scene.ShowWhiteOut();
		yield return new WaitForSeconds( 0.04f );
		
		for( int i = 0; i < m_rewardItems.Count; i++ ) {
			if( item.ItemCode == m_rewardItems[i].ItemCode ) {
				m_rewardItems.RemoveAt( i );
				break;
			}
		}
				
		for( int i = 0; i < m_slots.Count; i++ ) {
						
			if( m_slots[i] == selectedSlot ) {				
				m_slots[i].m_spIcon.atlas		= ResourceManager.instance.GetAtlas( item.AtlasName );
				m_slots[i].m_spIcon.spriteName	= item.SpriteName;
				
				m_slots[i].m_spIcon.gameObject.SetActive( true );
				
				m_slots[i].m_bt.transform.localRotation	= Quaternion.Euler( Vector3.zero );					
				m_slots[i].m_goSelect.SetActive( true );
				
				m_slots[i].m_lbName.text	= item.ItemNameId;
				
				if( item.ItemKind == ItemData.eITEM_KIND.EQUIP ) {
					float fUpgradeValue = ItemManager.instance.GetUpgradedValue( item, item.enchantLevel );

					switch( item.ItemSubKind ) {	
						case ItemData.eITEM_SUB_KIND.HAND_LEFT : 
						case ItemData.eITEM_SUB_KIND.HAND_RIGHT : {							
							// Hand items show an attack range, with the upgrade added to both ends
							// and truncated to int; for example, a min of 10.6 plus 2 gives 12.
							// Other equipment shows max HP plus the upgrade as an unrounded float.
							m_slots[i].m_lbValue.text = string.Format( "{0} ~ {1}", (int)( item.fITEM_FIX_ATTACK_MIN + fUpgradeValue ), (int)( item.fITEM_FIX_ATTACK_MAX + fUpgradeValue ) );
						} break;
						default : {
							m_slots[i].m_lbValue.text = string.Format( "{0}", ( item.fITEM_FIX_MAX_HP + fUpgradeValue ) );
						} break;
					}
				}
				else {
					m_slots[i].m_lbValue.text	= item.m_nCurrentStackCount +"개";
				}
				
				switch( item.Grade ) {
					case ItemData.eGRADE.MYTH		:
						break;
					case ItemData.eGRADE.LEGEND		:
						break;
					case ItemData.eGRADE.ANCIENT	:
						break;
					case ItemData.eGRADE.HERO		:
						break;
					case ItemData.eGRADE.RARE		:
						break;
					case ItemData.eGRADE.PREMIUM	:
						break;
					case ItemData.eGRADE.NORMAL		:
						break;
				}
				
			}
			else {
				
				// Each unselected slot takes a random remaining entry, which is removed below, so
				// no two slots show the same entry. Example with rewards A, B, C and item B: B is
				// removed, and slot 0 draws from [A, C]. If it takes C, that leaves [A] for the
				// next unselected slot. The list needs one entry per unselected slot.
				int nRandomIndex	= Random.Range( 0, m_rewardItems.Count );
				
				m_slots[i].m_spIcon.atlas		= ResourceManager.instance.GetAtlas( m_rewardItems[nRandomIndex].AtlasName );
				m_slots[i].m_spIcon.spriteName	= m_rewardItems[nRandomIndex].SpriteName;
				m_slots[i].m_lbName.text		= m_rewardItems[nRandomIndex].ItemNameId;
				
				if( m_rewardItems[nRandomIndex].ItemKind == ItemData.eITEM_KIND.EQUIP ) {
					float fUpgradeValue = ItemManager.instance.GetUpgradedValue( m_rewardItems[nRandomIndex], m_rewardItems[nRandomIndex].enchantLevel );

					switch( m_rewardItems[nRandomIndex].ItemSubKind ) {	
						case ItemData.eITEM_SUB_KIND.HAND_LEFT : 
						case ItemData.eITEM_SUB_KIND.HAND_RIGHT : {							
							m_slots[i].m_lbValue.text = string.Format( "{0} ~ {1}", (int)( m_rewardItems[nRandomIndex].fITEM_FIX_ATTACK_MIN + fUpgradeValue ), (int)( m_rewardItems[nRandomIndex].fITEM_FIX_ATTACK_MAX + fUpgradeValue ) );
						} break;
						default : {
							m_slots[i].m_lbValue.text = string.Format( "{0}", ( m_rewardItems[nRandomIndex].fITEM_FIX_MAX_HP + fUpgradeValue ) );
						} break;
					}
				}
				else {
					m_slots[i].m_lbValue.text	= m_rewardItems[nRandomIndex].m_nCurrentStackCount +"개";
				}
				
				switch( m_rewardItems[nRandomIndex].Grade ) {
					case ItemData.eGRADE.MYTH		:
						break;
					case ItemData.eGRADE.LEGEND		:
						break;
					case ItemData.eGRADE.ANCIENT	:
						break;
					case ItemData.eGRADE.HERO		:
						break;
					case ItemData.eGRADE.RARE		:
						break;
					case ItemData.eGRADE.PREMIUM	:
						break;
					case ItemData.eGRADE.NORMAL		:
						break;
				}
				
				m_rewardItems.RemoveAt( nRandomIndex );
								
				m_slots[i].m_spIcon.gameObject.SetActive( true );
				
				m_slots[i].m_bt.transform.localRotation	= Quaternion.Euler( Vector3.zero );						
				m_slots[i].m_goSelect.SetActive( false );
				
			}
						
			// After this, every slot shows its name and rank sprite, while the value label and
			// value sprite stay hidden whatever text was set above.
			m_slots[i].m_lbName.gameObject.SetActive( true );
			m_slots[i].m_lbValue.gameObject.SetActive( false );
			
			m_slots[i].m_spRank.gameObject.SetActive( true );	
			m_slots[i].m_spValue.gameObject.SetActive( false );
						
		}
		
		m_goTouchGuide.SetActive( false );
		selectedSlot.m_goSelectedEffect.SetActive( true );

		// The guide is hidden and the picked slot's effect lit before the scene moves on to
		// PHASE1.
		m_scene.SetState( UI_BattleReward.eSTATE.PHASE1 );

	}
	
	/// <summary>
	/// Intro timing: colliders off, a 1.55 s wait, slot contents hidden, a 1.5 s wait, then
	/// colliders back on, so the slots become clickable about 3.05 s after Start.
	/// </summary>
	private System.Collections.IEnumerator StartAni() {

		for( int i = 0; i < m_slots.Count; i ++ ) {
			m_slots[i].m_bt.GetComponent<Collider>().enabled = false;
		}

		yield return new WaitForSeconds( 1.55f );		
		
		for( int i = 0; i < m_slots.Count; i ++ ) {
			m_slots[i].m_spIcon.gameObject.SetActive( false );

			m_slots[i].m_lbValue.gameObject.SetActive( false );
			
			m_slots[i].m_lbName.gameObject.SetActive( false );

			m_slots[i].m_spRank.gameObject.SetActive( false );
			m_slots[i].m_spValue.gameObject.SetActive( false );			
		}

		yield return new WaitForSeconds( 1.5f );
		
		for( int i = 0; i < m_slots.Count; i ++ ) {
			m_slots[i].m_bt.GetComponent<Collider>().enabled = true;
		}

	}
	
	#endregion
	
}
