/*
 * Drives the PvP lobby scene. Awake registers the back button and top info, caches the right-panel
 * labels, wires the buttons, creates the two ranking layers before the tab toggles, and copies the
 * reset target time from ArenaManager. If a PvpInfoRepl was stored by an earlier instance, Awake
 * replays it through Init. Init writes the day point, rank, score and friend rank labels and
 * stores the message in a static field. Update redraws the countdown label to the reset time, and
 * ChangeTab picks a ranking layer or a "none" label from the static ranking lists.
 */
using UnityEngine;
using blame_messages;
using System;
using System.Collections.Generic;

public class UI_PvpManagement : BaseScene
{
	public enum eTAB
	{
		LEAGUE					= 0,
		FRIEND
	}

	/// <summary>
	/// These statics outlive any single scene instance, so the last server info and the ranking
	/// lists are still there when the scene is opened again.
	/// </summary>
	static DateTime m_dtResetTime	= default(DateTime);
	static List<RankingInfo> m_leagueRankings = new List<RankingInfo>();
	static List<RankingInfo> m_FriendRankings = new List<RankingInfo>();
	static PvpInfoRepl m_info = null;
	UILabel							m_lbRemainTime;

	UIToggle						m_tgLeagueRanking;
	UIToggle						m_tgFriendRanking;

	UI_PvpLeagueLayer				m_LeagueLayer;
	UI_PvpFriendLayer				m_FriendLayer;
	UILabel 						m_LbLeagueNone;
	UILabel 						m_LbFriendsNone;
	/// <summary>
	/// Target time copied from ArenaManager.RemainTime in Awake; Update counts down to it.
	/// </summary>
	DateTime 						m_dtSetting;
	/// <summary>
	/// Seconds component last drawn; it starts at 0, so if the first frame also reads 0 seconds the
	/// label stays blank until the next second.
	/// </summary>
	int 							m_nTime;
	UIButton						m_btStart;
	UIButton 						m_btGetReward;

	UILabel							m_lbMyWinningStreak;
	UILabel							m_lbMyRank;
	UILabel							m_lbAccumulateScore;
	UILabel							m_lbMyFriendRanking;
	int								m_MyRankInFriend;

	UIButton						m_btWinningStreak;
	UIButton						m_btDayRewardView;
	UILabel							m_lbCurReward;

	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);

		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_CP);

		m_lbRemainTime 					= transform.Find("UI_Right/UI_RemainTime/Lb_RemainTime").GetComponent<UILabel>();
		m_MyRankInFriend				= -1;

		InitInfo();
		InitButtons();
		// Layers are set up before the toggles, since a toggle change reads them.
		InitLayer();
		InitTab();

		m_dtSetting						= ArenaManager.instance.RemainTime;
		Debug.Log("PVP MANAGEMENT curTime = " + (System.DateTime.Now - m_dtResetTime).Minutes);

		if(m_info != null)
		{
			Init(m_info);
		}
		
        eGAMEMODE gameMode = eGAMEMODE.ePVP;

        if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(gameMode))
            UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(gameMode, false);
    }

	/// <summary>
	/// The label is rebuilt only when the TimeSpan's seconds component changes, about once per
	/// second. A gap of 1 day 2:03:04 shows as 1일 02시간 03분 04초, and after the target passes the
	/// parts turn negative, such as "-05".
	/// </summary>
	void Update()
	{
		var remainTime				= m_dtSetting - DateTime.Now;

		if(remainTime.Seconds != m_nTime)
		{
			m_nTime					= remainTime.Seconds;
			string str				= string.Format("초기화까지 남은시간 : {0}일 {1}시간 {2}분 {3}초", 
					remainTime.Days, remainTime.Hours.ToString("00"), remainTime.Minutes.ToString("00"), remainTime.Seconds.ToString("00"));
			m_lbRemainTime.text		= str;
		}
	}

	/// <summary>
	/// Stores the message statically before writing labels, so a later Awake can replay it.
	/// </summary>
	public void Init(PvpInfoRepl info)
	{
		m_info								= info;

		// A server-sent day point is shown and saved on the current character; when it is not
		// sent, the saved value is shown instead. Zero or less shows as "- 점".
		if(info.daypointSpecified == true)
		{
			if(info.daypoint > 0)
			{
				m_lbMyWinningStreak.text	= info.daypoint + " 점";
			}
			else
			{
				m_lbMyWinningStreak.text	= "- 점";
			}

			UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint	= info.daypoint;
			SetReward(info.dayrewardstep, info.daypoint);
		}
		else if(UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint > 0)
		{
			m_lbMyWinningStreak.text	= UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint + " 점";
		}
		else
		{
			m_lbMyWinningStreak.text	= "- 점";
		}

		// Rank, score and friend rank follow one rule: a positive value is shown with its unit,
		// while zero or a negative one shows a dash.
		if(info.current_rank > 0)
		{
			m_lbMyRank.text			= info.current_rank + " 위";
		}
		else
		{
			m_lbMyRank.text			= "- 위";
		}

		if(info.score > 0)
		{
			m_lbAccumulateScore.text		= info.score + " 점";
		}
		else
		{
			m_lbAccumulateScore.text		= "- 점";
		}
		
			if(info.current_rank_friend > 0)
		{
			m_lbMyFriendRanking.text	= info.current_rank_friend + " 위";
		}
		else
		{
			m_lbMyFriendRanking.text	= "- 위";
		}

		// Exactly one of the two buttons stays active: the weekly reward button when
		// is_week_reward is false, the battle start button otherwise.
		if(info.is_week_reward == false)
		{
			m_btGetReward.gameObject.SetActive(true);
			m_btStart.gameObject.SetActive(false);
		}
		else
		{
			m_btGetReward.gameObject.SetActive(false);
			m_btStart.gameObject.SetActive(true);
		}
	}

	public void SetRanking(RankingListRepl message)
	{

	}

	void InitInfo()
	{
		m_lbMyWinningStreak				= transform.Find("UI_Right/UI_WinningStreakCount/Lb_WinningStreak").GetComponent<UILabel>();
		m_lbMyRank						= transform.Find("UI_Right/UI_CurrentLeagueRanking/Lb_CurrentLeague").GetComponent<UILabel>();
		m_lbAccumulateScore 			= transform.Find("UI_Right/UI_AccumulateScore/Lb_AccumulateScore").GetComponent<UILabel>();




		// Champion name and level are taken from the current character, not from the server
		// message.
		UILabel 						lbChampionName = transform.Find("UI_Right/Lb_ChampionName").GetComponent<UILabel>();
		lbChampionName.text 			= UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName;
		UILabel 						lbChampionLevel = transform.Find("UI_Right/Lb_ChampionLevel").GetComponent<UILabel>();
		lbChampionLevel.text			= UserManager.instance.m_CurPlayingCharInfo.playerInfo.level.ToString();

		m_lbCurReward					= transform.FindChild("UI_Right/UI_CurRewardCon/Lb_CurReward").GetComponent<UILabel>();

		m_lbMyFriendRanking				= transform.Find("UI_Right/UI_FriendRanking/Lb_FriendRanking").GetComponent<UILabel>();

	}

	void InitLayer()
	{
		// The layer scripts are added at run time to the UI_Table nodes, and both "none" labels
		// start hidden.
		m_LeagueLayer					= transform.Find("UI_Left/UI_PvpLeagueLayer/UI_Table").gameObject.AddComponent<UI_PvpLeagueLayer>();
		m_FriendLayer					= transform.Find("UI_Left/UI_PvpFriendLayer/UI_Table").gameObject.AddComponent<UI_PvpFriendLayer>();
		m_LbLeagueNone					= transform.FindChild("UI_Left/UI_PvpLeagueLayer/Lb_None").GetComponent<UILabel>();	
		m_LbFriendsNone					= transform.FindChild("UI_Left/UI_PvpFriendLayer/Lb_None").GetComponent<UILabel>();	
		m_LbLeagueNone.gameObject.SetActive(false);
		m_LbFriendsNone.gameObject.SetActive(false);
	}

	void InitButtons()
	{
		m_btStart							= transform.Find("UI_Right/Bt_BattleStart").GetComponent<UIButton>();
		// EventDelegate.Set replaces any handlers already on onClick, so each button ends up with
		// just this one.
		EventDelegate.Set(m_btStart.onClick, delegate()
		{
        	ClickBattleStart();
		});

		UIButton 							btRankingReward = transform.Find("UI_Right/Bt_RankingReward").GetComponent<UIButton>();
		EventDelegate.Set(btRankingReward.onClick, delegate()
		{
        	ClickRankingReward();
		});

		// The winning-streak and day-reward buttons are wired but hidden right after.
		m_btWinningStreak					= transform.Find("UI_Right/Bt_WinningStreakReward").GetComponent<UIButton>();
		EventDelegate.Set(m_btWinningStreak.onClick, delegate()
		{
        	ClickWinningStreakReward();
		});
		m_btWinningStreak.gameObject.SetActive(false);	/* 시즌2 보류. */

		m_btDayRewardView					= transform.Find("UI_Right/Bt_DayRewardView").GetComponent<UIButton>();
		EventDelegate.Set(m_btDayRewardView.onClick, delegate()
		{
			ClickDayRewardView();
		});
		m_btDayRewardView.gameObject.SetActive(false);
		
		m_btGetReward						= transform.Find("UI_Right/Bt_GetReward").GetComponent<UIButton>();
		EventDelegate.Set(m_btGetReward.onClick, delegate()
		{
			ClickGetReward();
		});
	}	

	void InitTab()
	{
		m_tgLeagueRanking					= transform.Find("Tg_LeagueRanking").GetComponent<UIToggle>();
		// EventDelegate.Add appends the handler, and each call passes the toggle's current value
		// so ChangeTab can tell a toggle being turned on from one being turned off.
		EventDelegate.Add(m_tgLeagueRanking.onChange, delegate()
		{
			ChangeTab(eTAB.LEAGUE, m_tgLeagueRanking.value);
		});

		m_tgFriendRanking					= transform.Find("Tg_FriendRanking").GetComponent<UIToggle>();
		EventDelegate.Add(m_tgFriendRanking.onChange, delegate()
		{
			ChangeTab(eTAB.FRIEND, m_tgFriendRanking.value);
		});
	}
	/// <summary>
	/// Only a toggle turning on does anything. Both layers are hidden, the other tab's "none" label
	/// is hidden, and then the chosen tab shows its layer if its list has entries or its "none"
	/// label if the list is empty.
	/// </summary>
	void ChangeTab(eTAB eCurrentTab, bool bActive)
	{
		if(bActive == true)
		{
			m_LeagueLayer.gameObject.SetActive(false);
			m_FriendLayer.gameObject.SetActive(false);
			switch(eCurrentTab)
			{
				case eTAB.LEAGUE:
					m_LbFriendsNone.gameObject.SetActive(false);
					if (m_leagueRankings.Count>0)
					{
						m_LeagueLayer.gameObject.SetActive(true);
					}
					else
					{
						m_LbLeagueNone.gameObject.SetActive(true);
					}
				break;
				case eTAB.FRIEND:
					m_LbLeagueNone.gameObject.SetActive(false);
					if (m_FriendRankings.Count > 0)
					{
						m_FriendLayer.gameObject.SetActive(true);
					}
					else
					{
						m_LbFriendsNone.gameObject.SetActive(true);
					}
				break;
			}
		}
	}

	void SetReward(long step, long point)
	{
	}

	void ClickBattleStart()
	{
	}

	void ClickRecordView()
	{
		Debug.Log("RecordViewClick");
	}

	void ClickRankingReward()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.WeeklyRewardInfo);
	}

	void ClickWinningStreakReward()
	{
		NetworkManager.instance.networkSender.SendMultiDayRewardReq(MultiMode.P_VP);
	}
	
	void ClickDayRewardView()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DailyStreakRewardInfo);
	}

	void ClickGetReward()
	{
		NetworkManager.instance.networkSender.SendReceiveWeekRewardReq(RankType.P_VP);
	}

	void ConfirmEnterByCash(MapData mData)
	{
		// The price is restriction entry 0. With enough cash the ticket purchase is sent straight
		// away. Otherwise any open two-button popup is closed and a prompt is shown whose delegate
		// opens the cash shop.
		var cost				= CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetPP_ADD_CASH(0);
		if(UserManager.instance.cash >= cost)
		{
			NetworkManager.instance.networkSender.SendPurchaseMultiTicket(MultiMode.P_VP);
		}
		else
		{
			PopupManager.instance.PopupTwoButtonClose();
			PopupManager.instance.ShowPopupTwoButtonSec("소지 [2fc7e2]루비[-]가 부족합니다.\n상점으로 이동하여 [2fc7e2]루비[-]를 구입 하시겠습니까?", CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, delegate()
			{
				ClickGoShop();
			}, string.Empty);
		}
	}

	void ClickGoShop()
	{
		// An inactive shop is opened in the cash state, while an already open shop is only
		// switched to that state.
		if(InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
		{
			InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
		}
		else
		{
			InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
		}
	}
}
