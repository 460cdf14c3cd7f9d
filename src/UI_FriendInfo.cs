/*
 * Hosts the friend detail screen: Awake sets up the top bar and close button, then creates the
 * character panel and hands it the item-click handler that opens an item popup.
 */
using UnityEngine;
using blame_messages;

public class UI_FriendInfo : BaseUIComponent {
	void Awake () {
		#region 기본 UI 설정
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.TopInfo );
		
		UtilManager.instance.SetTicketPointUI( UtilManager.instance.m_CurTpState );
		#endregion
		
		UIButton btnClose = transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btnClose.onClick, new EventDelegate.Callback(()=>
        {
			ClickClose();
		}));

		UI_FriendCharacterInfo friendInfo = SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.FriendCharacterInfo ) as UI_FriendCharacterInfo;
		friendInfo.Init( ClickFriendsEquipedItem );
	}

	void ClickFriendsEquipedItem(ItemData itemData) {
		// 팝업이 존제하면
		UI_ItemPopup_Friend existingPopup = SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.ItemPopup_Friend ) as UI_ItemPopup_Friend;
		// Any open friend item popup is deleted first, so clicking another slot replaces the popup
		// instead of stacking a second one.
		if( existingPopup != null ) {
			SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.ItemPopup_Friend );
		}
		UI_ItemPopup_Friend popup = SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ItemPopup_Friend ) as UI_ItemPopup_Friend;
		popup.Init( itemData, InventoryManager.eITEM_INFO_MODE.FRIEND_INFO );
	}

	void ClickClose() {
		// Clears the model reference before nulling the friend entry, since this line reaches
		// through that entry; the two components are removed afterwards.
		MyLobbyManager.instance.m_FriendInfo.playerInfo.playerCharBase = null;
		MyLobbyManager.instance.m_FriendInfo = null;
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.FriendInfo);
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.FriendCharacterInfo );
	}
}
