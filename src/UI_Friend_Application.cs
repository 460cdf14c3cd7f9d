/*
 * Manages the list of incoming friend requests. Awake hides the row template and caches the table,
 * empty notice and count label; Start requests the list, and the network reply arrives through
 * ReceiveAcceptList, which clones one row per request. When an accept or reject answer comes back,
 * ReceiveAcceptResult removes the matching row and updates the count and empty notice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;

public class UI_Friend_Application : MonoBehaviour {
	// 수락 관련 변수
	private GameObject						m_goContentOriginal_accept;
	private UITable							m_table_accept;
	private GameObject						m_goNotExistAccept;
	private UILabel							m_lbAcceptNumber;
	private List<UI_Friend_Application_Accept_Content> m_acceptContents;
	// 수락 관련 변수

	// 찾기 관련 변수
	public 	UI_Friend_Application_Search_Content	SearchResultContent { get; private set; }
	// 찾기 관련 변수

	void Awake() {
		// 수락 관련 초기화
		m_goContentOriginal_accept = transform.Find("UI_Left/UI_Table/Sp_Content").gameObject;
		m_goContentOriginal_accept.SetActive(false);
		m_table_accept			   = transform.Find("UI_Left/UI_Table/ScrollView/Table").GetComponent<UITable>();
		m_goNotExistAccept		   = transform.Find("UI_Left/Lb_NotExist").gameObject;
		m_lbAcceptNumber		   = transform.Find("UI_Left/Sp_Info/Lb_Number").GetComponent<UILabel>();
		// 수락 관련 초기화
	}

	void Start() {
		SendAcceptList();
	}

	/// <summary>
	/// Removes only the first row whose mail index matches, stopping at once since the list is
	/// changed inside the loop; DestroyImmediate lets the Reposition right after lay out the table
	/// without the removed row.
	/// </summary>
	public void ReceiveAcceptResult(long lMailIndex) {
		for(int i = 0; i < m_acceptContents.Count; ++i) {
			if(lMailIndex == m_acceptContents[i].FriendMail.index) {
				DestroyImmediate(m_acceptContents[i].gameObject);
				m_acceptContents.Remove(m_acceptContents[i]);
				break;
			}
		}
		m_table_accept.Reposition();
		// 개수 갱신
		SetAcceptNumber(m_lbAcceptNumber, m_acceptContents.Count);

		if(m_acceptContents.Count == 0) {
			m_goNotExistAccept.SetActive(true);
		}
	}

	public void ReceiveAcceptList(List<FriendMailInfo> accepts) {
		
		// 개수 갱신
		SetAcceptNumber(m_lbAcceptNumber, accepts.Count);

		if(accepts.Count == 0) {
			m_goNotExistAccept.SetActive(true);
		}
		else {
			m_goNotExistAccept.SetActive(false);
			m_acceptContents = new List<UI_Friend_Application_Accept_Content>();
			
			for(int i = 0; i < accepts.Count; ++i) {
				// Clones the inactive template, so each copy must be activated and its scale reset
				// to one after reparenting under the table.
				UI_Friend_Application_Accept_Content friendContent = Instantiate(m_goContentOriginal_accept).AddComponent<UI_Friend_Application_Accept_Content>();
				friendContent.transform.parent = m_table_accept.transform;
				friendContent.gameObject.SetActive(true);
				friendContent.transform.localScale = Vector3.one;
				friendContent.Init(accepts[i]);
				m_acceptContents.Add(friendContent);
			}
			m_table_accept.Reposition();
		}
	}

	private void SendAcceptList() {
		NetworkManager.instance.networkSender.SendFriendMailListreq();
	}

	/// <summary>
	/// Shows the label counting down from 10 to 1, one second per step, then hides it.
	/// </summary>
	private IEnumerator SetBlock(UILabel lbTime) {
		lbTime.gameObject.SetActive(true);
		for(int i = 10;i > 0;--i)
		{
			lbTime.text = i.ToString();
			yield return new WaitForSeconds(1.0f);
		}
		lbTime.gameObject.SetActive(false);
	}

	private void SetAcceptNumber( UILabel lb, int nNumber ) {
		// Shows the count against a limit of 50, so 3 gives "3 / 50".
		m_lbAcceptNumber.text =string.Format("{0} / 50", nNumber );
	}
}
