/*
 * Shows the boss dungeon result and lets the player exit, retry the same level or try the next
 * one. ComponentInitialize binds the widgets and buttons once. SetResultInfo must then run for
 * each result: it reads the player's boss tickets and the selected level, looks up ticket costs in
 * the boss info table for stage 20001, and chooses which buttons are enabled or replaced by
 * blocked sprites. When the boss-name fade finishes, an exit timer starts. Update polls that timer
 * and exits on its own once it runs out.
 */
using System.Collections.Generic;
using blame_messages;
using UnityEngine;

public class UI_ResultBossDungeon : BaseUIComponent
{
	/// <summary>
	/// One reward slot on the screen: the name label and icon under UI_Reward/UI_Reward{n}.
	/// </summary>
	public struct RewardInfo
	{
		public UILabel m_LbName;

		public UISprite m_SpIcon;
	}

	private MapData m_MapData;

	private UILabel m_LbBossName;

	private UILabel m_LbLevelNotice;

	private TweenAlpha m_TwnBossNameAlpha;

	private UILabel m_LbTicketValue;

	private UIButton m_BtTryNext;

	private UILabel m_LbTryNext;

	private UILabel m_LbTryNextCost;

	private UIButton m_BtRetry;

	private UISprite m_SpRetryBlock;

	private UISprite m_SpTryNextBlock;

	private UILabel m_LbTryNextBlkCost;

	/// <summary>
	/// Three fixed slots, one per reward kind: 0 is item, 1 is forever stone, 2 is random box.
	/// </summary>
	private UI_ResultBossDungeon.RewardInfo[] m_RewardInfo;

	/// <summary>
	/// Set when the boss-name alpha tween finishes. While it is true, Update asks UtilManager
	/// whether the exit timer has run out.
	/// </summary>
	private bool m_bStartExitTimer;

	private void Update()
	{
		if (this.m_bStartExitTimer)
		{
			if (UtilManager.instance.CheckExitTimer(this.m_bStartExitTimer))
			{
				// The flag is cleared before exiting, so ClickExit runs only once per timeout.
				this.m_bStartExitTimer = false;
				this.ClickExit();
			}
		}
	}

	/// <summary>
	/// Each reward type writes to its own slot instead of the next free one. If two rewards share a
	/// type, the later one overwrites the earlier. Any other reward type is not shown.
	/// </summary>
	private void SetRewardInfo(DungeonRewardInfo rewardInfo)
	{
		switch (rewardInfo.reward_type)
		{
		case RewardType.REWARD_ITEM:
		{
			this.m_RewardInfo[0].m_SpIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			this.m_RewardInfo[0].m_SpIcon.spriteName = ItemManager.instance.GetSpriteNameByItemCode(rewardInfo.index);
			string itemName = ItemManager.instance.m_dicItemdataByItemCode[(uint)rewardInfo.index].ItemNameId;
			this.m_RewardInfo[0].m_LbName.text = string.Format("{0}x{1}", itemName, rewardInfo.count);
			break;
		}
		case RewardType.REWARD_FOREVER_STONE:
			this.m_RewardInfo[1].m_SpIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			this.m_RewardInfo[1].m_SpIcon.spriteName = "icon_immortal_stone";
			this.m_RewardInfo[1].m_LbName.text = string.Format("불멸석x{0}", rewardInfo.count);
			break;
		case RewardType.REWARD_RANDOM_BOX:
		{
			this.m_RewardInfo[2].m_SpIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			this.m_RewardInfo[2].m_SpIcon.spriteName = "tab_pkg_icon";
			// The box name is taken from the first entry of that box's data list.
			string boxName = CDataManager.m_RandomBoxDataDic[(int)rewardInfo.index][0].boxName;
			this.m_RewardInfo[2].m_LbName.text = string.Format("{0}x{1}", boxName, rewardInfo.count);
			break;
		}
		}
	}

	private void ClickExit()
	{
		InGameManager.instance.SetExitBossDungeon(this);
		InGameManager.instance.SetExitMode();
	}

	private void ClickRetry()
	{
		InGameManager.instance.SetEnterBossDungeon(this);
	}

	private void ClickTryNext()
	{
		// The level is raised before entering, so the dungeon entry sees the next level. Retry
		// keeps the level as it is.
		NpcManager.instance.m_SelectedBossDGLevel++;
		InGameManager.instance.SetEnterBossDungeon(this);
	}

	public override void ComponentInitialize()
	{
		this.m_RewardInfo = new UI_ResultBossDungeon.RewardInfo[3];
		this.m_LbBossName = base.transform.FindChild("UI_BossInfo/Lb_Name").GetComponent<UILabel>();
		this.m_TwnBossNameAlpha = this.m_LbBossName.GetComponent<TweenAlpha>();
		// When the boss name finishes fading, the automatic exit countdown begins.
		EventDelegate.Set(this.m_TwnBossNameAlpha.onFinished, delegate
		{
			this.m_bStartExitTimer = true;
		});
		this.m_LbLevelNotice = base.transform.FindChild("UI_BossInfo/Lb_LvNotice").GetComponent<UILabel>();
		this.m_LbTicketValue = base.transform.FindChild("UI_Ticket/Lb_TicketValue").GetComponent<UILabel>();
		for (int i = 0; i < this.m_RewardInfo.Length; i++)
		{
			this.m_RewardInfo[i].m_SpIcon = base.transform.FindChild("UI_Reward/UI_Reward" + i + "/Sp_Icon").GetComponent<UISprite>();
			this.m_RewardInfo[i].m_LbName = base.transform.FindChild("UI_Reward/UI_Reward" + i + "/Lb_Name").GetComponent<UILabel>();
		}
		UIButton btOk = base.transform.FindChild("UI_Buttons/Bt_OK").GetComponent<UIButton>();
		EventDelegate.Set(btOk.onClick, delegate
		{
			this.ClickExit();
		});
		this.m_BtRetry = base.transform.FindChild("UI_Buttons/Bt_Retry").GetComponent<UIButton>();
		EventDelegate.Set(this.m_BtRetry.onClick, delegate
		{
			this.ClickRetry();
		});
		this.m_SpRetryBlock = base.transform.FindChild("UI_Buttons/Sp_RetryBlock").GetComponent<UISprite>();
		this.m_SpRetryBlock.gameObject.SetActive(false);
		this.m_BtTryNext = base.transform.FindChild("UI_Buttons/Bt_TryNext").GetComponent<UIButton>();
		this.m_LbTryNext = this.m_BtTryNext.transform.FindChild("Lb_Val").GetComponent<UILabel>();
		this.m_LbTryNextCost = this.m_BtTryNext.transform.FindChild("Sp_Icon/Lb_Value").GetComponent<UILabel>();
		EventDelegate.Set(this.m_BtTryNext.onClick, delegate
		{
			this.ClickTryNext();
		});
		this.m_SpTryNextBlock = base.transform.FindChild("UI_Buttons/Sp_TryNextBlock").GetComponent<UISprite>();
		this.m_LbTryNextBlkCost = this.m_SpTryNextBlock.transform.FindChild("Sp_Icon/Lb_Value").GetComponent<UILabel>();
		this.m_SpTryNextBlock.gameObject.SetActive(false);
	}

	public void SetResultInfo(List<DungeonRewardInfo> rewardInfos)
	{
		// Tickets are compared against the ticket cost of the current level for Retry and of the
		// next level for Try Next.
		double ticketBossDG = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].TicketBossDG;
		int selectedBossDGLevel = NpcManager.instance.m_SelectedBossDGLevel;
		this.m_bStartExitTimer = false;
		// Resets the countdown to 10 seconds and stops it. It restarts only when the name fade
		// finishes again.
		UtilManager.instance.m_ExitTimer = 10f;
		this.m_MapData = MapManager.instance.GetMapDataByStageIndex(20001);
		// Levels start at 1 but the list is indexed from 0, so level - 1 is the current level's
		// entry and level is the next one. For example, at level 3 the current cost comes from
		// index 2, the next cost from index 3, and the button reads "Lv.4".
		MapBossInfoData mapBossInfoData = CDataManager.m_MapBossInfoDic[20001][selectedBossDGLevel - 1];
		int ticket = mapBossInfoData.m_Ticket;
		this.m_LbBossName.text = string.Format("{0} Lv.{1}", this.m_MapData.StageName, selectedBossDGLevel);
		this.m_LbTryNext.text = string.Format("Lv.{0} 도전", selectedBossDGLevel + 1);
		// Below level 20 a next level exists, so Try Next is offered. At level 20 only Retry can
		// appear, and a completion notice is shown instead.
		if (selectedBossDGLevel < 20)
		{
			int nextTicket = CDataManager.m_MapBossInfoDic[20001][selectedBossDGLevel].m_Ticket;
			UILabel tryNextCostLabel = this.m_LbTryNextCost;
			string nextCostText = string.Format("x{0}", nextTicket);
			// The blocked sprite shows the same cost text, so the cost stays visible when Try Next
			// is unaffordable.
			this.m_LbTryNextBlkCost.text = nextCostText;
			tryNextCostLabel.text = nextCostText;
			// Each action shows its real button when the player can afford it and its blocked
			// sprite when not. For example, with 4 tickets and a cost of 5, Retry is replaced by
			// Sp_RetryBlock.
			if (ticketBossDG < ticket)
			{
				this.m_SpRetryBlock.gameObject.SetActive(true);
				this.m_BtRetry.gameObject.SetActive(false);
			}
			else
			{
				this.m_SpRetryBlock.gameObject.SetActive(false);
				this.m_BtRetry.gameObject.SetActive(true);
			}
			if (ticketBossDG < nextTicket)
			{
				this.m_SpTryNextBlock.gameObject.SetActive(true);
				this.m_BtTryNext.gameObject.SetActive(false);
			}
			else
			{
				this.m_SpTryNextBlock.gameObject.SetActive(false);
				this.m_BtTryNext.gameObject.SetActive(true);
			}
			this.m_LbLevelNotice.gameObject.SetActive(false);
		}
		else
		{
			this.m_SpRetryBlock.gameObject.SetActive(ticketBossDG < ticket);
			this.m_BtRetry.gameObject.SetActive(ticketBossDG >= ticket);
			this.m_SpTryNextBlock.gameObject.SetActive(false);
			this.m_BtTryNext.gameObject.SetActive(false);
			this.m_LbLevelNotice.text = string.Format("* 축하합니다!! 만랩의 {0}을(를) 처치하셨군요!!", this.m_MapData.StageName);
			this.m_LbLevelNotice.gameObject.SetActive(true);
		}
		this.m_LbTicketValue.text = string.Format("{0}개", ticketBossDG);
		// All slots are cleared first, so slots with no matching reward in this result show
		// nothing from a previous run.
		for (int i = 0; i < this.m_RewardInfo.Length; i++)
		{
			this.m_RewardInfo[i].m_SpIcon.spriteName = string.Empty;
			this.m_RewardInfo[i].m_LbName.text = string.Empty;
		}
		for (int i = 0; i < rewardInfos.Count; i++)
		{
			this.SetRewardInfo(rewardInfos[i]);
		}
	}
}
