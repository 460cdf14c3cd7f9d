/*
 * One row of an incoming friend request: Init fills name, last access time, class icon and level
 * from the request, and binds accept, reject and detail buttons to network requests.
 */
using UnityEngine;
using blame_messages;

public class UI_Friend_Application_Accept_Content : UI_FriendContentBase {
	public FriendMailInfo	FriendMail { get; private set; }

	public void Init(FriendMailInfo friendMailInfo) {
		// Kept so UI_Friend_Application can find this row by FriendMail.index when the accept
		// result arrives.
		FriendMail = friendMailInfo;

		UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = friendMailInfo.cname;

		UILabel lbLastEnter = transform.Find("Lb_LastEnter").GetComponent<UILabel>();
		lbLastEnter.text = string.Format("최종 접속 시간 : {0} 전", GetDateFromNow( friendMailInfo.date));

		UISprite spIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
		spIcon.spriteName = GetIconName(friendMailInfo.attrclass);

		UILabel lbIconLevel = transform.Find("Sp_Icon/Lb_Level").GetComponent<UILabel>();
		lbIconLevel.text = string.Format("LV {0}", friendMailInfo.level );

		UIButton btnOk = transform.Find("Bt_Ok").GetComponent<UIButton>();
		// Accept and reject send the same request with the mail index and a true or false flag;
		// EventDelegate.Set replaces earlier callbacks rather than adding another.
		EventDelegate.Set(btnOk.onClick, delegate() { SendAccept(friendMailInfo.index, true); });

		UIButton btnCancel = transform.Find("Bt_Cancel").GetComponent<UIButton>();
		EventDelegate.Set(btnCancel.onClick, delegate() { SendAccept(friendMailInfo.index, false); });

		UIButton btnDetail = transform.Find("Bt_Detail").GetComponent<UIButton>();
		EventDelegate.Set(btnDetail.onClick, delegate() { SendFriendInfo(friendMailInfo.cname); });

		Vector3 vPos = transform.localPosition;
		// Zeroes the local depth after the row was placed under the table.
		vPos.z = 0;
		transform.localPosition = vPos;
	}

	private void SendFriendInfo(string strName) {
		NetworkManager.instance.networkSender.SendShowFriendInfoReq(strName);
	}

	private void SendAccept(long lId, bool bAccept) {
		NetworkManager.instance.networkSender.SendAcceptFriendMailReq(lId, bAccept);
	}
}
