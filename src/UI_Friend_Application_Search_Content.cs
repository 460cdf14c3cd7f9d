/*
 * One row of a friend search result: Init fills the same fields as a request row and binds a
 * request button that sends a friend request by name, plus a detail button.
 */
using UnityEngine;
using blame_messages;

public class UI_Friend_Application_Search_Content : UI_FriendContentBase {
	private UISprite m_spBlock;

	public void Init(FriendMailInfo friendMailInfo) {
		UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = friendMailInfo.cname;
		
		UILabel lbLastEnter = transform.Find("Lb_LastEnter").GetComponent<UILabel>();
		lbLastEnter.text = string.Format("최종 접속 시간 : {0} 전", GetDateFromNow( friendMailInfo.date));
		
		UISprite spIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
		spIcon.spriteName = GetIconName(friendMailInfo.attrclass);
		
		UILabel lbIconLevel = transform.Find("Sp_Icon/Lb_Level").GetComponent<UILabel>();
		lbIconLevel.text = string.Format("LV {0}", friendMailInfo.level );
		
		UIButton btnApplication = transform.Find("Bt_Application").GetComponent<UIButton>();
		EventDelegate.Set(btnApplication.onClick, delegate() { SendApplication(friendMailInfo.cname); });

		// Cached and hidden here, so SetBlock only works after Init has run.
		m_spBlock = transform.Find("Bt_Application/Sp_Block").GetComponent<UISprite>();
		m_spBlock.gameObject.SetActive(false);
		
		UIButton btnDetail = transform.Find("Bt_Detail").GetComponent<UIButton>();
		EventDelegate.Set(btnDetail.onClick, delegate() { SendFriendInfo(friendMailInfo.cname); });

		Vector3 vPos = transform.localPosition;
		vPos.z = 0;
		transform.localPosition = vPos;
	}

	/// <summary>
	/// Shows or hides the block sprite over the request button.
	/// </summary>
	public void SetBlock(bool bActive) {
		m_spBlock.gameObject.SetActive(bActive);
	}

	private void SendFriendInfo(string strName) {
		NetworkManager.instance.networkSender.SendShowFriendInfoReq(strName);
	}
	
	private void SendApplication(string strName) {
		// Sends a friend request addressed by character name, not by mail index.
		NetworkManager.instance.networkSender.SendSendFriendMailReq(strName);
	}
}
