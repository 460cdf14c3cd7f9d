/*
 * Runs the daily dungeon lobby, which has two panels: a rebirth dungeon with four difficulties and
 * an enchant dungeon. Awake caches the widgets and appends the player's next level to both titles.
 * SetActive(true) refreshes the entry costs through SetTicket and the difficulty toggles and
 * reward texts through SetDailyDG. The start buttons record the chosen dungeon type and index in
 * InGameManager and send an enter request.
 */
using UnityEngine;

public class UI_DungeonsLobby : BaseUIComponent
{
	private UIButton m_BtClose;

	private Transform m_uiDailyDG;

	private Transform m_uiRewardInfo;

	private Transform m_uiRebirthDGTicket;

	private Transform m_uiBlockRebirthDGStart;

	private UIButton btRebirthDGStart;

	private UILabel m_LbRewardInfo;

	private UILabel[] m_LbReward;

	private UILabel m_LbRebirthDGTicket;

	private UIToggle[] m_LODToggle;

	/// <summary>
	/// Cash needed for a rebirth-dungeon entry, worked out in SetTicket.
	/// </summary>
	private int m_PayCash_RebirthDG;

	private Transform m_uiEnchantDGTicket;

	private Transform m_uiBlockEnchantDGStart;

	private UIButton btEnchantDungeonStart;

	private UILabel m_LbEnchantDGTicket;

	private UILabel m_LbRewardEnchant;

	/// <summary>
	/// Holds the stage index of the chosen rebirth difficulty, 38000 to 38003. It also keys the
	/// reward table. ClickStartEnchantDungeon sets it to 40001.
	/// </summary>
	private int m_IndexOfDifficulty;

	private SceneManager.eGAMEMODE m_SelectMode;

	private int m_PayCash_EnchantDG;

	private void Awake()
	{
		this.m_BtClose = base.transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(this.m_BtClose.onClick, delegate()
		{
			// Closing drops the toggle references, and SetActive(false) then restores the time
			// scale and hides the lobby.
			for (int i = 0; i < this.m_LODToggle.Length; i++)
			{
				this.m_LODToggle[i] = null;
			}
			this.SetActive(false);
		});
		this.m_LODToggle = new UIToggle[4];
		this.m_LbReward = new UILabel[2];
		this.m_IndexOfDifficulty = 38000;
		this.m_uiDailyDG = base.transform.FindChild("UI_RebirthDGLobby");
		this.m_uiRewardInfo = this.m_uiDailyDG.FindChild("UI_RewardInfo");
		this.m_uiRebirthDGTicket = this.m_uiDailyDG.FindChild("UI_Ticket");
		UILabel rebirthTitle = this.m_uiDailyDG.FindChild("Lb_Title").GetComponent<UILabel>();
		// Titles show the stored level plus one. For example, a stored m_RebirthDGLevel of 4 shows
		// "Lv.  5".
		rebirthTitle.text = rebirthTitle.text + "  Lv.  " + (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_RebirthDGLevel + 1);
		for (int i = 0; i < this.m_LbReward.Length; i++)
		{
			this.m_LbReward[i] = this.m_uiRewardInfo.FindChild("Lb_Reward" + i).GetComponent<UILabel>();
		}
		this.btRebirthDGStart = this.m_uiDailyDG.FindChild("Bt_Start").GetComponent<UIButton>();
		EventDelegate.Set(this.btRebirthDGStart.onClick, delegate()
		{
			this.ClickStartRebirthDG();
		});
		this.m_LbRewardInfo = this.m_uiRewardInfo.FindChild("Lb_Info").GetComponent<UILabel>();
		this.m_uiBlockRebirthDGStart = this.m_uiRebirthDGTicket.FindChild("Sp_BlockStart");
		this.m_LbRebirthDGTicket = this.m_uiRebirthDGTicket.FindChild("Lb_Ticket").GetComponent<UILabel>();
		Transform enchantLobby = base.transform.FindChild("UI_EnchantDGLobby").transform;
		this.m_uiEnchantDGTicket = enchantLobby.FindChild("UI_Ticket");
		UILabel enchantTitle = enchantLobby.FindChild("Lb_Title").GetComponent<UILabel>();
		enchantTitle.text = enchantTitle.text + "  Lv.  " + (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_EnchantDGLevel + 1);
		this.btEnchantDungeonStart = enchantLobby.FindChild("Bt_Start").GetComponent<UIButton>();
		EventDelegate.Set(this.btEnchantDungeonStart.onClick, delegate()
		{
			this.ClickStartEnchantDungeon();
		});
		this.m_uiBlockEnchantDGStart = this.m_uiEnchantDGTicket.FindChild("Sp_BlockStart");
		this.m_LbEnchantDGTicket = this.m_uiEnchantDGTicket.FindChild("Lb_Ticket").GetComponent<UILabel>();
		this.m_LbRewardEnchant = enchantLobby.FindChild("UI_RewardInfo/Lb_Reward0").GetComponent<UILabel>();
	}

	private void SetTicket()
	{
		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		// The ticket cost row is shown only after the player has entered this dungeon before.
		if (!playerInfo.hasEnteredRebirthDG)
		{
			this.m_uiRebirthDGTicket.gameObject.SetActive(false);
		}
		else
		{
			this.m_uiRebirthDGTicket.gameObject.SetActive(true);
			// The cost is the entry count multiplied by the per-entry cash from the restriction
			// data. For example, 2 entries at 50 each cost 100. If cash is below the cost, a block
			// sprite covers the start button.
			this.m_PayCash_RebirthDG = playerInfo.enterCountRebirthDG * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetRS_ADD_CASH(0);
			if (UserManager.instance.cash < this.m_PayCash_RebirthDG)
			{
				this.m_uiBlockRebirthDGStart.gameObject.SetActive(true);
			}
			else
			{
				this.m_uiBlockRebirthDGStart.gameObject.SetActive(false);
			}
			this.m_LbRebirthDGTicket.text = string.Format(" x {0}", UI_Menu.NumToUnitStr(this.m_PayCash_RebirthDG));
		}
		if (!playerInfo.hasEnteredEnchantDG)
		{
			this.m_uiEnchantDGTicket.gameObject.SetActive(false);
		}
		else
		{
			this.m_uiEnchantDGTicket.gameObject.SetActive(true);
			this.m_PayCash_EnchantDG = playerInfo.enterCountEnchantDG * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetUS_ADD_CASH(0);
			if (UserManager.instance.cash < this.m_PayCash_EnchantDG)
			{
				this.m_uiBlockEnchantDGStart.gameObject.SetActive(true);
			}
			else
			{
				this.m_uiBlockEnchantDGStart.gameObject.SetActive(false);
			}
			this.m_LbEnchantDGTicket.text = string.Format(" x {0}", UI_Menu.NumToUnitStr(this.m_PayCash_EnchantDG));
		}
	}

	public void SetDailyDG()
	{
		// Each toggle's onChange handler passes its own toggle to ClickDifficulty. Handlers are
		// added with Add rather than Set.
		this.m_LODToggle[0] = this.m_uiDailyDG.FindChild("UI_Difficulty/Tg_LevelOfDifficulty" + 0).GetComponent<UIToggle>();
		EventDelegate.Add(this.m_LODToggle[0].onChange, delegate()
		{
			this.ClickDifficulty(this.m_LODToggle[0]);
		});
		this.m_LODToggle[1] = this.m_uiDailyDG.FindChild("UI_Difficulty/Tg_LevelOfDifficulty" + 1).GetComponent<UIToggle>();
		EventDelegate.Add(this.m_LODToggle[1].onChange, delegate()
		{
			this.ClickDifficulty(this.m_LODToggle[1]);
		});
		this.m_LODToggle[2] = this.m_uiDailyDG.FindChild("UI_Difficulty/Tg_LevelOfDifficulty" + 2).GetComponent<UIToggle>();
		EventDelegate.Add(this.m_LODToggle[2].onChange, delegate()
		{
			this.ClickDifficulty(this.m_LODToggle[2]);
		});
		this.m_LODToggle[3] = this.m_uiDailyDG.FindChild("UI_Difficulty/Tg_LevelOfDifficulty" + 3).GetComponent<UIToggle>();
		EventDelegate.Add(this.m_LODToggle[3].onChange, delegate()
		{
			this.ClickDifficulty(this.m_LODToggle[3]);
		});
		// The saved selection must be in 0..3 to index the four toggles. Turning that toggle on
		// and calling ClickDifficulty restores both the difficulty index and the reward text.
		UIToggle savedToggle = this.m_LODToggle[MainManager.instance.DailyEnchantDungeonSelectedLevel];
		savedToggle.value = true;
		this.ClickDifficulty(savedToggle);
		this.SetEnchantDGRewardText();
	}

	public void SetActive(bool bActive)
	{
		if (bActive)
		{
			this.SetTicket();
			this.SetDailyDG();
		}
		else
		{
			// Hiding the lobby turns off the slowed time scale.
			InGameManager.instance.SlowTimeScale(false);
		}
		base.gameObject.SetActive(bActive);
	}

	public void SetGotoDungeon()
	{
		// Uses whatever index is current: the chosen difficulty, or 40001 after an enchant start.
		InGameManager.instance.SetMoveToDungeons(SceneManager.eGAMEMODE.eMODE_DAILY, RaidManager.SelectedMode.DAILYDG, this.m_IndexOfDifficulty);
	}

	private void ClickDifficulty(UIToggle tgDifficulty)
	{
		// onChange fires both for the toggle being turned off and for the one being turned on.
		// Only the one turning on changes the index.
		if (tgDifficulty.value)
		{
			if (tgDifficulty == this.m_LODToggle[0])
			{
				this.m_IndexOfDifficulty = 38000;
				this.SetRebirthDGRewardText(this.m_IndexOfDifficulty);
			}
			else if (tgDifficulty == this.m_LODToggle[1])
			{
				this.m_IndexOfDifficulty = 38001;
				this.SetRebirthDGRewardText(this.m_IndexOfDifficulty);
			}
			else if (tgDifficulty == this.m_LODToggle[2])
			{
				this.m_IndexOfDifficulty = 38002;
				this.SetRebirthDGRewardText(this.m_IndexOfDifficulty);
			}
			else if (tgDifficulty == this.m_LODToggle[3])
			{
				this.m_IndexOfDifficulty = 38003;
				this.SetRebirthDGRewardText(this.m_IndexOfDifficulty);
			}
		}
	}

	private void SetRebirthDGRewardText(int dgIndex)
	{
		// Only the first reward line gets a number. It multiplies the table value by 1 + 0.1 ×
		// (level + 1), then truncates. For example, 200 at stored level 4 gives 200 × 1.5 = 300.
		// The other lines show their description text as it is. There are only two reward labels,
		// so the table may list at most two rewards.
		for (int i = 0; i < CDataManager.dyStageIndexMapRewardInfoData[dgIndex][0].m_RewardType.Count; i++)
		{
			if (i == 0)
			{
				string rewardFormat = CDataManager.dyStageIndexMapRewardInfoData[dgIndex][0].m_strDescription[i];
				int level = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_RebirthDGLevel + 1;
				int nValue = CDataManager.dyStageIndexMapRewardInfoData[dgIndex][0].m_RewardValue[i];
				nValue = (int)(nValue * (1f + level * 0.1f));
				this.m_LbReward[i].text = string.Format(rewardFormat, nValue);
			}
			else
			{
				this.m_LbReward[i].text = CDataManager.dyStageIndexMapRewardInfoData[dgIndex][0].m_strDescription[i];
			}
		}
		// Saves the difficulty as an offset from 38000. For example, 38002 saves 2, which
		// SetDailyDG uses as the toggle index next time.
		MainManager.instance.DailyEnchantDungeonSelectedLevel = dgIndex - 38000;
	}

	private void SetEnchantDGRewardText()
	{
		// Uses the last entry of stage 40001's reward list, scaled by the enchant level in the
		// same way as the rebirth reward.
		int index = CDataManager.dyStageIndexMapRewardInfoData[40001].Count - 1;
		int level = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_EnchantDGLevel + 1;
		int nValue = CDataManager.dyStageIndexMapRewardInfoData[40001][index].m_RewardValue[0];
		nValue = (int)(nValue * (1f + level * 0.1f));
		string rewardFormat = CDataManager.dyStageIndexMapRewardInfoData[40001][index].m_strDescription[0];
		this.m_LbRewardEnchant.text = string.Format(rewardFormat, nValue);
	}

	private void ClickStartRebirthDG()
	{
		// Both start handlers store the dungeon type and index in InGameManager before sending the
		// enter request.
		InGameManager.instance.SetAutoSave(true);
		InGameManager.instance.m_DailyDG_type = blame_messages.DungeonType.DG_DEFAULT;
		InGameManager.instance.m_EnteredDailyDG_Index = this.m_IndexOfDifficulty;
		NetworkManager.instance.networkSender.SendEnterDailyDungeon(blame_messages.DungeonType.DG_DEFAULT);
	}

	private void ClickStartEnchantDungeon()
	{
		InGameManager.instance.SetAutoSave(true);
		// This overwrites the rebirth difficulty index. A later SetGotoDungeon therefore passes
		// 40001 until a difficulty toggle is turned on again.
		this.m_IndexOfDifficulty = 40001;
		InGameManager.instance.m_DailyDG_type = blame_messages.DungeonType.DG_ENCHANT;
		InGameManager.instance.m_EnteredDailyDG_Index = this.m_IndexOfDifficulty;
		NetworkManager.instance.networkSender.SendEnterDailyDungeon(blame_messages.DungeonType.DG_ENCHANT);
	}
}
