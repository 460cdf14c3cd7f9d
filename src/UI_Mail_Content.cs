/*
 * Binds one row of the mail list to a single MailBoxInfo, or hides the row when given null so a
 * table can recycle it past the end of the data. Init works out the time left, fills the source
 * and reward text (setting the reward icon along the way) and picks the button's action. Expired
 * mails switch the button to a delete request. For other mails, R_BOX rewards other than the
 * mystery box need a free inventory slot before a receive request is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using blame_messages;

public class UI_Mail_Content : MonoBehaviour {
	private UILabel m_lbInfo;
	private UILabel m_lbName;
	private UIButton m_btReceive;
	private UILabel m_lbReceive;
    private UISprite m_spGrade;
	private UISprite m_spItem;
	private UISprite m_SpNew;
	private UILabel m_lbOwn;
	private UILabel m_lbRemainTime;

	/// <summary>
	/// Fixed Korean reason labels indexed by position.
	/// </summary>
	private string[] m_ReasonText = {"출석 보상", "PVP 보상","환생던전 보상", "도전과제 보상", "미션 보상", "보스던전 보상", "광고시청 보상", "레이드 보상", "패키지 상품 구매", "운영자", "강화던전 보상", "젬 상품 구매", "강화석 상품 구매", "환생석 상품 구매", "골드 상품 구매"};


	/// <summary>
	/// The position this row was last bound to. UI_Mail re-reads it to rebind the row after mails
	/// are removed.
	/// </summary>
	public int Index{get; private set; }
	/// <summary>
	/// Set by Init when the mail has expired, and read by ClickReceive to send a delete instead of
	/// a receive.
	/// </summary>
	private bool m_bRemoveMail = false;

	private void Awake(){
		m_lbInfo = transform.Find("Lb_Info").GetComponent<UILabel>();
        m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
		m_btReceive = transform.Find("Bt_Get").GetComponent<UIButton>();
		m_lbReceive = m_btReceive.gameObject.transform.Find("Lb").GetComponent<UILabel>();
        m_spGrade = transform.Find("Sp_Item").GetComponent<UISprite>();
		m_spItem = transform.Find("Sp_Item/Sp_Icon").GetComponent<UISprite>();
		m_SpNew = transform.Find("Sp_New").GetComponent<UISprite>();
		m_lbOwn = transform.Find("Lb_Own").GetComponent<UILabel>();
		m_lbRemainTime = transform.Find("Lb_RemainTime").GetComponent<UILabel>();

	}

	public void Init(MailBoxInfo mailInfo, int nIndex){
		Index = nIndex;

		if(mailInfo != null){
			gameObject.SetActive(true);
			m_bRemoveMail = false;
			// remain_time is compared with the current Unix time, so it is an absolute expiry. For
			// example, remain_time 1000 at now 900 leaves 100; at now 1000 the result is 0, which
			// counts as expired.
			long limitTime = mailInfo.remain_time;	
			long curTime = syraVex.DsLocalMachine.ToUnixtime(DateTime.Now);
			long _remainTime = limitTime-curTime;
			Debug.Log("@@ remain Time = " + UI_Menu.SecToStrDateTime(_remainTime));
			m_lbName.text = GetSource(mailInfo);

			m_lbInfo.text = GetInfo(mailInfo);

			// Locked mails skip the expiry check entirely, so they never set m_bRemoveMail.
			if(mailInfo.is_lock)
			{
				m_lbRemainTime.text = "[FFFF00][영구 보관][-]";
			}
			else
			{
				if(_remainTime <= 0)
				{
					m_lbRemainTime.text = "[FF0000][기한 만료][-]";
					m_lbReceive.text = "삭제"; 
					m_bRemoveMail = true;
				}
				else
				{
					m_lbRemainTime.text = string.Format("[{0} 남음]", UI_Menu.SecToStrDateTime(_remainTime));
					m_lbReceive.text = "받기";
				}
			}


			m_SpNew.gameObject.SetActive(mailInfo.is_new);
			m_lbOwn.gameObject.SetActive(false);
			// Set replaces any earlier handler, so a recycled row only ever acts on the mail it
			// currently shows.
			EventDelegate.Set(m_btReceive.onClick, delegate(){
				ClickReceive(mailInfo);
			});
		}
		else
			gameObject.SetActive(false);
	}
	/// <summary>
	/// Sets the reward icon as a side effect and returns the formatted reward line. Reward types
	/// not listed return "?" and leave the icon from the row's previous binding.
	/// </summary>
	string GetInfo(MailBoxInfo mailInfo){
		MailBoxSource source = mailInfo.source;
		int i = (int)source;
		string reasonText = "mail_reason_" + i;
		string strReason = CDataManager.m_LocalText[reasonText];
		RewardType reward_type = mailInfo.reward_type;

		switch(reward_type){
		case RewardType.ITEM_GOLD:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "icon_gold";
			string strItemGold = CDataManager.m_LocalText["rebirth_reward_0"];
			return GetMailInfoText(mailInfo, strReason, strItemGold, mailInfo.value);
		case RewardType.ITEM_DIA:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "icon_cash";
			string strItemDia = CDataManager.m_LocalText["reward_gem"];
			return GetMailInfoText(mailInfo, strReason, strItemDia, mailInfo.value);
		case RewardType.ITEM_GOLD_CHAOS:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "icon_coin";
			string strItemGoldCoin = CDataManager.m_LocalText["rebirth_reward_1"];
			return GetMailInfoText(mailInfo, strReason, strItemGoldCoin, mailInfo.value);
		case RewardType.ITEM_GOLDPACK_RAIN:
		case RewardType.ITEM_DIA_RAIN:
		case RewardType.ITEM_MAGICBOX:
		case RewardType.ITEM_DIAMONDROOT:
		case RewardType.ITEM_MYSTERYBOX:{
			// For box rewards, value is the box index used in both box tables rather than a count,
			// so the line always shows a count of 1.
			int nBoxIndex = (int)mailInfo.value;

			m_spItem.atlas = ResourceManager.instance.GetAtlas(CDataManager.m_RandomBoxInfo[nBoxIndex].atlasName);
			m_spItem.spriteName = CDataManager.m_RandomBoxInfo[nBoxIndex].spriteName;
			
			string strGoldPack = CDataManager.m_RandomBoxDataDic[(int)mailInfo.value][0].boxName;
			long Number = 1;            
			return GetMailInfoText(mailInfo, strReason, strGoldPack, Number);
		}	

		case RewardType.ITEM_STONE_NORMAL:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "rebirthStone";
			string strItemRebirthStone = CDataManager.m_LocalText["rebirth_reward_2"];
			return GetMailInfoText(mailInfo, strReason, strItemRebirthStone, mailInfo.value);
		case RewardType.ITEM_STONE_STRONG:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "Stone_01";
			string strItemImproveStone = CDataManager.m_LocalText["rebirth_reward_3"];
			return GetMailInfoText(mailInfo, strReason, strItemImproveStone, mailInfo.value);
		
		case RewardType.ITEM_STONE_IMMORTAL:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "icon_immortal_stone";
			string strItemImmortalStone = CDataManager.m_LocalText["reward_immotal_stone"];
			return GetMailInfoText(mailInfo, strReason, strItemImmortalStone, mailInfo.value);
			
		case RewardType.ITEM_DEADBOOK:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			m_spItem.spriteName = "icon_deadbook";
			string strItemBossDungeonTicket = CDataManager.m_LocalText["reward_bossdg_ticket"];
			return GetMailInfoText(mailInfo, strReason, strItemBossDungeonTicket, mailInfo.value);

        case RewardType.ITEM_ITEM:
			m_spItem.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
            m_spItem.spriteName = ItemManager.instance.GetSpriteName(mailInfo.item_index);
			string strItemItem = ItemManager.instance.GetName(mailInfo.item_index);
			return GetMailInfoText(mailInfo, strReason, strItemItem, mailInfo.value);
        
		}
		return "?";
	}

	/// <summary>
	/// Formats in two steps: the item template gets the count rendered by NumToUnitStr, and that
	/// result fills the mail_info_msg_1 template.
	/// </summary>
	string GetMailInfoText(MailBoxInfo mailInfo, string strReason, string strItem, long strNumber){
        string strMailInfo = strReason;

		string strNumberBuffer;
		string strItemText;
		strNumberBuffer = string.Format(strItem, UI_Menu.NumToUnitStr(strNumber));
		string strInfo = CDataManager.m_LocalText["mail_info_msg_1"];		
		strItemText = string.Format(strInfo, strNumberBuffer);

		return strItemText;
	}

	string GetSource(MailBoxInfo mailiInfo){
		MailBoxSource source = mailiInfo.source;
		// The source's numeric value picks the text key; for example, source 3 reads
		// "mail_reason_3".
		return CDataManager.m_LocalText["mail_reason_"+(int)source];
	}

	void ClickReceive(MailBoxInfo mailInfo){
        // With no network, only a popup is shown and nothing is sent.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["connect_fail"], CDataManager.m_LocalText["ok"], null, false);

            return;
        }

		int nCurInvenSlotCount = InventoryManager.instance.GetCurrentInvenSlotCount();

		if(m_bRemoveMail){
			NetworkManager.instance.networkSender.SendDeleteMail(mailInfo.index);
		}
		else{
			if(mailInfo.type == MailBoxType.R_BOX && mailInfo.reward_type != RewardType.ITEM_MYSTERYBOX){
                // Receiving needs a free slot: with 30 of 30 extended slots in use the check fails
                // and the full-inventory popup is shown.
                if (nCurInvenSlotCount < UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount)
                {
                    SendToServer(mailInfo);
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"], null, false);
                }
			}
			else{
				SendToServer(mailInfo);
			}
		}
	}

	void SendToServer(MailBoxInfo mailInfo)
	{
		System.Collections.Generic.List<long> mailIndexes = new System.Collections.Generic.List<long>();
		mailIndexes.Add(mailInfo.index);
		
		NetworkManager.instance.networkSender.SendReceiveMailReq(mailIndexes);
		// The save coroutine is started on MainManager so it keeps running even if this row is
		// deactivated, since Unity stops a coroutine when its host object goes inactive.
		MainManager.instance.StartCoroutine(LocalDBManager.instance.SaveMailFileUpload());
	}
}
