/*
 * Builds a three-tab mail box screen from the user's shared mail list. SetMailList splits the
 * mails by type into the three tab lists, sorts each so higher order_index comes first, wires the
 * tab toggles and feeds each list to its table. The table calls the InitContent_ callbacks to bind
 * pooled rows, and those rows are recorded so RemoveMails can rebind them in place after mails
 * leave. Tab clicks clear that tab's new flag on InGameManager and toggle the empty label; for the
 * goods and etc tabs they also toggle the block over the get-all button. SetMailList must run
 * before any tab or get-all click, since it assigns the toggles those handlers read.
 */
using System.Collections.Generic;
using System.Linq;
using blame_messages;
using ObteVex;
using UnityEngine;
using UnityEngine.UI;

public class UI_Mail : BaseUIComponent {

	/// <summary>
	/// Per-tab views of UserManager.instance.Mails, rebuilt by SetMailList; they hold the same
	/// MailBoxInfo objects as the shared list.
	/// </summary>
	List<MailBoxInfo> m_mails_RBox;
	List<MailBoxInfo> m_mails_Goods;
	List<MailBoxInfo> m_mails_Etc;

	KSTableUtil table_RBox;
	KSTableUtil table_Goods;
	KSTableUtil table_Etc;
	
	/// <summary>
	/// Row components that a table has bound, in the order first seen, kept so RemoveMails can
	/// rebind them without rebuilding the table.
	/// </summary>
	List<UI_Mail_Content> m_contents_RBox;
	List<UI_Mail_Content> m_contents_Goods;
	List<UI_Mail_Content> m_contents_Etc;

	UIToggle m_tgRBox;
	UIToggle m_tgGoods;
	UIToggle m_tgEtc;

	GameObject m_newObj_RBox;
	GameObject m_newObj_Goods;
	GameObject m_newObj_Etc;

	GameObject m_goGetAllBlock;

	private bool m_bActive;

	private UILabel m_LbEmpty;

	public enum eMAIL_TAB{
		RBOX, GOODS, ETC
	}

	public enum eTAB{
		LOTTERY, TICKET, GOODS, ITEM, FRIENDSHIP
	}

	/// <summary>
	/// Finds child widgets and creates the three tables. The new marks start from InGameManager's
	/// per-tab flags, and SetNewMark in SetMailList later replaces them with the mails' own is_new
	/// state.
	/// </summary>
	public void Awake(){
		UIButton _btn = transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Add(_btn.onClick, delegate(){			
			ClickBack();
		});

		table_RBox = transform.Find("UI_Table1").gameObject.AddComponent<KSTableUtil>();
		table_Goods = transform.Find("UI_Table2").gameObject.AddComponent<KSTableUtil>();
		table_Etc = transform.Find("UI_Table3").gameObject.AddComponent<KSTableUtil>();

		m_contents_RBox = new List<UI_Mail_Content>();
		m_contents_Goods = new List<UI_Mail_Content>();
		m_contents_Etc = new List<UI_Mail_Content>();

		m_newObj_RBox = transform.Find("UI_Tab/Tg_Tab1/Sp_New").gameObject;
		m_newObj_Goods = transform.Find("UI_Tab/Tg_Tab2/Sp_New").gameObject;
		m_newObj_Etc = transform.Find("UI_Tab/Tg_Tab3/Sp_New").gameObject;

		m_newObj_RBox.SetActive(InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.RBOX]);
		m_newObj_Goods.SetActive(InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.GOODS]);
		m_newObj_Etc.SetActive(InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.ETC]);

		m_goGetAllBlock = transform.Find("Bt_GetAll/Sp_Block").gameObject;
		EventDelegate.Add(transform.Find("Bt_GetAll").GetComponent<UIButton>().onClick, delegate(){
			// Picks the list of the selected tab, falling back to the RBox list when neither the
			// goods nor the etc toggle is on. The toggles read here are assigned in SetMailList.
			ClickGetAll(m_tgGoods.value ? m_mails_Goods : m_tgEtc.value ? m_mails_Etc : m_mails_RBox);
		});

		m_LbEmpty = transform.FindChild("Lb_Empty").GetComponent<UILabel>();
		m_LbEmpty.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reads the shared list each call, so the tabs reflect whatever UserManager holds at that
	/// moment.
	/// </summary>
	public void SetMailList(){

		List<MailBoxInfo> allMails = UserManager.instance.Mails;

		m_mails_RBox = GetMailBoxes(eMAIL_TAB.RBOX, allMails);
		m_mails_Goods = GetMailBoxes(eMAIL_TAB.GOODS, allMails);
		m_mails_Etc = GetMailBoxes(eMAIL_TAB.ETC, allMails);

		// Sorting comes before SetInit because the tables bind rows by position in these lists.
		SortMailByNewOne(eMAIL_TAB.RBOX);
		SortMailByNewOne(eMAIL_TAB.GOODS);
		SortMailByNewOne(eMAIL_TAB.ETC);

		m_tgRBox = transform.Find("UI_Tab/Tg_Tab1").GetComponent<UIToggle>();
		m_tgGoods = transform.Find("UI_Tab/Tg_Tab2").GetComponent<UIToggle>();
		m_tgEtc = transform.Find("UI_Tab/Tg_Tab3").GetComponent<UIToggle>();

		EventDelegate.Add(m_tgRBox.onChange, delegate(){
			ClickTab(m_tgRBox);
		});
		EventDelegate.Add(m_tgGoods.onChange, delegate(){
			ClickTab(m_tgGoods);
		});
		EventDelegate.Add(m_tgEtc.onChange, delegate(){
			ClickTab(m_tgEtc);
		});

		table_RBox.SetInit(InitContent_RBox, m_mails_RBox.Count);
		table_Goods.SetInit(InitContent_Goods, m_mails_Goods.Count);
		table_Etc.SetInit(InitContent_Etc, m_mails_Etc.Count);

		SetNewMark();
	}

	/// <summary>
	/// The ids are removed from the shared list and from each tab list, so all of them stay in
	/// step.
	/// </summary>
	public void RemoveMails(List<long> lMailIds){
		RemoveMail(UserManager.instance.Mails, lMailIds);
		RemoveMail(m_mails_RBox, lMailIds);
		RemoveMail(m_mails_Goods, lMailIds);
		RemoveMail(m_mails_Etc, lMailIds);

		// Rows keep their old Index, so each row now shows whatever mail has moved into its slot.
		// Rows past the new end are bound to null and hide.
		RefreshContents(m_contents_RBox, m_mails_RBox);
		RefreshContents(m_contents_Goods, m_mails_Goods);
		RefreshContents(m_contents_Etc, m_mails_Etc);
		
		// Replays the selected tab's click handler to update the empty label and get-all block for
		// the shortened list.
		if(m_tgRBox.value)
			ClickTab(m_tgRBox);
		if(m_tgGoods.value)
			ClickTab(m_tgGoods);
		if(m_tgEtc.value)
			ClickTab(m_tgEtc);
	}

	/// <summary>
	/// onChange fires for both the toggle being turned on and the one turned off, so only the
	/// toggle that became selected is handled.
	/// </summary>
	void ClickTab(UIToggle tgTab){
		if(tgTab.value){
			if(tgTab == m_tgRBox){
				
				// Clearing the stored flag first keeps the mark hidden the next time Awake reads
				// InGameManager's flags.
				InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.RBOX] = false;
				m_newObj_RBox.SetActive(InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.RBOX]);

				if(m_mails_RBox.Count == 0)
					m_LbEmpty.gameObject.SetActive(true);
				else
					m_LbEmpty.gameObject.SetActive(false);
			}
			else if(tgTab == m_tgGoods){

				InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.GOODS] = false;
				m_newObj_Goods.SetActive(InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.GOODS]);

				if(0 < m_mails_Goods.Count){
					m_goGetAllBlock.SetActive(false);
					m_LbEmpty.gameObject.SetActive(false);
				}
				else{
					m_goGetAllBlock.SetActive(true);
					m_LbEmpty.gameObject.SetActive(true);
				}
			}
			else if(tgTab == m_tgEtc){
				InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.ETC] = false;
				m_newObj_Etc.SetActive(InGameManager.instance.m_MailBoxTapNew[(int)eMAIL_TAB.ETC]);

				if(0 < m_mails_Etc.Count){
					m_goGetAllBlock.SetActive(false);
					m_LbEmpty.gameObject.SetActive(false);
				}
				else{
					m_goGetAllBlock.SetActive(true);
					m_LbEmpty.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Collects every mail index of the given tab into one receive request, so a single server call
	/// covers the whole tab.
	/// </summary>
	void ClickGetAll(List<MailBoxInfo> mailInfo){
		List<long> _ign = new List<long>();
		for(int i=0; i<mailInfo.Count; i++){
			_ign.Add(mailInfo[i].index);
			
		}	
		NetworkManager.instance.networkSender.SendReceiveMailReq(_ign);		
	}

	/// <summary>
	/// Index values past the list end bind null, which hides the row; for example, with two mails
	/// left, the row with Index 2 is hidden.
	/// </summary>
	void RefreshContents(List<UI_Mail_Content> contents, List<MailBoxInfo> mailInfos){
		for(int i=0; i<contents.Count; i++){
			if(contents[i].Index < mailInfos.Count){
				contents[i].Init(mailInfos[contents[i].Index], contents[i].Index);
			}else{
				contents[i].Init(null, contents[i].Index);
			}
		}
	}

	/// <summary>
	/// For each id, only the first mail with that index is removed. The break after RemoveAt stops
	/// the inner loop before the shifted positions are read.
	/// </summary>
	void RemoveMail(List<MailBoxInfo> mailInfos, List<long> lMailIds){
		for(int i=0; i<lMailIds.Count; i++){
			for(int j=0; j<mailInfos.Count; j++){
				if(mailInfos[j].index == lMailIds[i]){
					mailInfos.RemoveAt(j);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Table callback for one row object. The component is added and recorded only the first time
	/// this object is seen, so each pooled object appears once in m_contents_RBox.
	/// </summary>
	void InitContent_RBox(GameObject go, int nWrapIndex, int nRealIndex){
		UI_Mail_Content _content = go.GetComponent<UI_Mail_Content>();
		if(_content == null){
			_content = go.AddComponent<UI_Mail_Content>();
			m_contents_RBox.Add(_content);
		}

		if(nRealIndex < m_mails_RBox.Count)
			_content.Init(m_mails_RBox[nRealIndex], nRealIndex);
		else
			_content.Init(null, nRealIndex);
	}
	void InitContent_Goods(GameObject go, int nWrapIndex, int nRealIndex){
		UI_Mail_Content _content = go.GetComponent<UI_Mail_Content>();
		if(_content == null){
			_content = go.AddComponent<UI_Mail_Content>();
			m_contents_Goods.Add(_content);
		}

		if(nRealIndex < m_mails_Goods.Count)
			_content.Init(m_mails_Goods[nRealIndex], nRealIndex);
		else
			_content.Init(null, nRealIndex);
	}
	void InitContent_Etc(GameObject go, int nWrapIndex, int nRealIndex){
		UI_Mail_Content _content = go.GetComponent<UI_Mail_Content>();
		if(_content == null){
			_content = go.AddComponent<UI_Mail_Content>();
			m_contents_Etc.Add(_content);
		}

		if(nRealIndex < m_mails_Etc.Count)
			_content.Init(m_mails_Etc[nRealIndex], nRealIndex);
		else
			_content.Init(null, nRealIndex);
	}

	void InitContent_Friendship(GameObject go, int nWrapIndex, int nRealIndex){
	}

	/// <summary>
	/// Sorts in descending order by swapping the comparison operands: order_index values 3, 7, 5
	/// become 7, 5, 3.
	/// </summary>
	void SortMailByNewOne(eMAIL_TAB Tab){
		switch(Tab){
		case eMAIL_TAB.RBOX:			
			m_mails_RBox.Sort((_a, _b) => { return _b.order_index.CompareTo(_a.order_index); });
			break;
		case eMAIL_TAB.GOODS:
			m_mails_Goods.Sort((_a, _b) => { return _b.order_index.CompareTo(_a.order_index); });
			break;
		case eMAIL_TAB.ETC:
			m_mails_Etc.Sort((_a, _b) => { return _b.order_index.CompareTo(_a.order_index); });			
			break;
		}
	}

	/// <summary>
	/// Maps each tab to one MailBoxType, with GOODS taking MailBoxType.ITEM. A mail of any other
	/// type lands in no tab.
	/// </summary>
	List<MailBoxInfo> GetMailBoxes(eMAIL_TAB Tab, List<MailBoxInfo> totalMails){
		List<MailBoxInfo> resultMails = new List<MailBoxInfo>();

		for(int i=0; i<totalMails.Count; i++){
			switch(Tab){
			case eMAIL_TAB.RBOX:
				if(totalMails[i].type == MailBoxType.R_BOX)
					resultMails.Add(totalMails[i]);
				break;
			case eMAIL_TAB.GOODS:
				if(totalMails[i].type == MailBoxType.ITEM)
					resultMails.Add(totalMails[i]);
				break;
			case eMAIL_TAB.ETC:
				if(totalMails[i].type == MailBoxType.ETC)
					resultMails.Add(totalMails[i]);
				break;
			}
		}

		return resultMails;
	}

	/// <summary>
	/// Keeps mails addressed to no character (characteruid 0) or to the current character, and
	/// buckets them by the tens digit of the type code. For example, a code of 23 gives 23/10 = 2,
	/// so it matches LOTTERY and ITEM. GOODS and FRIENDSHIP instead match exact RewardType values.
	/// </summary>
	List<MailInfo> GetMails(eTAB eTab, List<MailInfo> totalMails){
		List<MailInfo> resultMails = new List<MailInfo>();

		for(int i=0; i<totalMails.Count; i++){
			if(totalMails[i].characteruid == 0 || totalMails[i].characteruid == UserManager.instance.m_CurPlayingCharInfo.UniqueIndex){
				switch(eTab){
				case eTAB.LOTTERY:
				case eTAB.ITEM:
					int typeCode = (int)totalMails[i].type;
					if(typeCode/10 == 2 || typeCode/10 == 1)
						resultMails.Add(totalMails[i]);
					break;
				case eTAB.TICKET:
					if((int)totalMails[i].type/10 == 3)
						resultMails.Add(totalMails[i]);
					break;
				case eTAB.GOODS:
					if(totalMails[i].type == RewardType.ITEM_GOLD || totalMails[i].type == RewardType.ITEM_DIA)
						resultMails.Add(totalMails[i]);
					break;
				case eTAB.FRIENDSHIP:
					if(totalMails[i].type == RewardType.ITEM_FRIENDSHIP)
						resultMails.Add(totalMails[i]);
					break;
				}
			}
		}
		return resultMails;
	}

	/// <summary>
	/// Hides the UI through InGameManager and then asks the server for the mail new state.
	/// </summary>
	void ClickBack(){
		InGameManager.instance.SetHideUI(true);
		NetworkManager.instance.networkSender.SendMailBoxNewReq();
	}

	bool IsNewMark(List<MailBoxInfo> mails){
		for(int i=0; i<mails.Count; i++){
			if(mails[i].is_new){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A tab shows its new mark when at least one of its mails has is_new set; an empty tab shows
	/// none.
	/// </summary>
	public void SetNewMark(){
		m_newObj_RBox.SetActive(IsNewMark(m_mails_RBox));
		m_newObj_Goods.SetActive(IsNewMark(m_mails_Goods));
		m_newObj_Etc.SetActive(IsNewMark(m_mails_Etc));
	}

	/// <summary>
	/// Keeps m_bActive alongside the GameObject state so GetActiveMail reports the last value set
	/// here.
	/// </summary>
	public void SetActiveMail(bool bActive){
		m_bActive = bActive;
		gameObject.SetActive(bActive);
	}

	public bool GetActiveMail(){
		return m_bActive;
	}


}
