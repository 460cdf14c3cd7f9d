/*
 * Drives the final reward screen, which lists the items gained in battle plus the picked reward in
 * a scrolling table and offers retry, next stage and exit buttons. Awake wires the buttons and
 * attaches the table helper. SetData appends the picked item and builds the table through the
 * InitContents callback, and Update keeps short lists centred.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class UI_BattleReward_Phase4 : MonoBehaviour {
	
	#region Member Variables
	List< ItemData > m_getItems	= null;
	
	KSTableUtil m_tableUtil		= null;
	#endregion		 
	
	#region MonoBehaviour Functions
	void Awake() {
		
		UIButton btRetry	= transform.FindChild( "UI_ButtonGroup/Bt_TryAgain" ).GetComponent< UIButton >();		
		UIButton btNextStage	= transform.FindChild( "UI_ButtonGroup/Bt_NextStage" ).GetComponent< UIButton >();
		UIButton btExit		= transform.FindChild( "UI_ButtonGroup/Bt_Exit" ).GetComponent< UIButton >();
		
		EventDelegate.Set( btRetry.onClick, ClickRetry );
		EventDelegate.Set( btNextStage.onClick, ClickNextStage );
		EventDelegate.Set( btExit.onClick, ClickExit );
	
		int nNextStage = MapManager.instance.LastPlayMapData.NextStage;
		
		// A NextStage of 0 is treated as no next stage, so the button is disabled both in look and
		// by switching off its collider.
		if( nNextStage == 0 ) {
			btNextStage.state = UIButtonColor.State.Disabled;
			btNextStage.GetComponent<BoxCollider>().enabled = false;
		}
		
		m_tableUtil	= transform.FindChild( "UI_RewardGroup" ).gameObject.AddComponent<KSTableUtil>();		
				
	}
	
	void Update() {
		
		// With three or fewer items, the scroll view is pinned to horizontal drag 0.5 every frame,
		// applied first without and then with a scrollbar update.
		if( m_getItems.Count <= 3 ) {
			m_tableUtil.ScrollView.SetDragAmount( 0.5f, 0, false );
			m_tableUtil.ScrollView.SetDragAmount( 0.5f, 0, true );
		}
		
	}
	#endregion
	 
	#region Public Functions
	/// <summary>
	/// getItemsIngame is kept by reference and the picked item is appended to it, so the caller's
	/// list grows by one.
	/// </summary>
	public void SetData( List<ItemData> getItemsIngame, ItemData selectedItem ) {		
	
		m_getItems	= getItemsIngame;		
		m_getItems.Add( selectedItem );
				
		m_tableUtil.SetInit( InitContents, m_getItems.Count );
		
		if( m_getItems.Count <= 3 ) {
			transform.Find( "UI_Deco/Sp_RightArrow" ).gameObject.SetActive( false );
			transform.Find( "UI_Deco/Sp_LeftArrow" ).gameObject.SetActive( false );
		}
		
	}
	#endregion
	
	#region Private Functions
	/// <summary>
	/// Row callback from the table helper, where nRealIndex indexes m_getItems. Equipment gets a
	/// 140 icon and its stat string, while other items get a 100 icon and the stack count with a
	/// suffix.
	/// </summary>
	void InitContents( GameObject go, int nWrapIndex, int nRealIndex ) {
		
		UISprite spIcon	= go.transform.FindChild( "Sp_Icon" ).GetComponent< UISprite >();
		spIcon.atlas	= ResourceManager.instance.GetAtlas( m_getItems[nRealIndex].AtlasName );
		spIcon.spriteName	= m_getItems[nRealIndex].SpriteName;
		
		UILabel lbName	= go.transform.FindChild( "Lb_Name" ).GetComponent< UILabel >();
		UILabel lbValue	= go.transform.FindChild( "Lb_Value" ).GetComponent< UILabel >();
		
		lbName.text		= m_getItems[nRealIndex].ItemNameId;
		
		if( m_getItems[nRealIndex].ItemKind == ItemData.eITEM_KIND.EQUIP ) {
			lbValue.text	= InventoryManager.instance.GetItemStatValue( m_getItems[nRealIndex], m_getItems[nRealIndex].enchantLevel );
			
			spIcon.width	= 140;
			spIcon.height	= 140;
		}
		else {
			spIcon.width	= 100;
			spIcon.height	= 100;
			
			lbValue.text	= m_getItems[nRealIndex].m_nCurrentStackCount + "개";
		}
				
		switch( m_getItems[nRealIndex].Grade ) {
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
	
	private void ClickRetry() {
		SceneManager.instance.GoDirectToStageLobby();		
		LoadingManager.instance.ChanageMainFlow( eMAIN_FLOW.eCONTENTS );	
	}
	
	private void ClickNextStage() {		
		
		// Looks up the next stage's map data and makes it the last played map before loading the
		// stage lobby. The dictionary lookup needs that stage index to exist; the button is
		// already disabled in Awake when the index is 0.
		int nextStageIndex = MapManager.instance.LastPlayMapData.NextStage;		
		MapData mapData = MapManager.instance.DicMapDatasByStageIndex[nextStageIndex];
							
		MapManager.instance.LastPlayMapData = mapData;
		
		SceneManager.instance.GoDirectToStageLobby();
		LoadingManager.instance.ChanageMainFlow( eMAIN_FLOW.eCONTENTS );
	}
	
	private void ClickConfirm() {
		SceneManager.instance.GoDirectToMyLobby();		
		LoadingManager.instance.ChanageMainFlow( eMAIN_FLOW.eCONTENTS );
	}
	
	/// <summary>
	/// Unlike retry, exit also resets the game mode to none before switching the main flow.
	/// </summary>
	private void ClickExit() {
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode( SceneManager.eGAMEMODE.eMODE_NONE );
		LoadingManager.instance.ChanageMainFlow( eMAIN_FLOW.eCONTENTS );
	}
	#endregion
	
}
