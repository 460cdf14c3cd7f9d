/*
 * Builds the day-of-the-week dungeon selection screen. Awake finds each widget under fixed child
 * paths, wires the day, difficulty and buff-item toggles and the buttons, and then fills the
 * screen from the selected day. The chosen day, difficulty and map index live in
 * DayOfTheWeekDungeonManager, so the tab handlers write the manager first and then redraw from it.
 * Day tabs cannot be clicked until the change button is pressed, and picking a new day locks them
 * again. ClickStart checks whether the free pass covers the selected day: a free run enters at
 * once, and any other run opens the reentry popup with a price and SendEnterDayDungeon as its
 * confirm action.
 */
using blame_messages;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UI_DayOfTheWeekDungeon : BaseScene
{
	/// <summary>
	/// Seven day tabs. The entry at index i comes from child Tg_Day{i} and stands for DayoftheWeek
	/// value i.
	/// </summary>
	private List<UIToggle> m_tgDayOfTheWeekList;

	/// <summary>
	/// Highlight that is shown only while the day tabs are unlocked for changing.
	/// </summary>
	private UISprite m_spDayOfTheWeekEffect;

	private UILabel m_lbSelectDay;

	private UILabel m_lbSelectFreePassCount;

	private UILabel m_lbMyAttack;

	private UILabel m_lbMyHP;

	private UIButton m_btDayOfTheWeekChange;

	/// <summary>
	/// Recommended attack labels, one per difficulty row and indexed like DungeonLevel. The HP list
	/// and the select toggles below use the same index.
	/// </summary>
	private List<UILabel> m_lbLevelOfDifficultyAttackList;

	private List<UILabel> m_lbLevelOfDifficultyHPList;

	private List<UIToggle> m_tgLevelOfDifficultySelectList;

	/// <summary>
	/// Particle switches added in Awake to each of the four buff item check marks.
	/// </summary>
	private ParticleTurnSwitch[] m_FxButtons;

	private UILabel m_lbStageName;

	private UILabel m_lbStageDescription;

	private UIButton m_btBag;

	private UIButton m_btSkill;

	private UIButton m_btStart;

	private UISprite m_spClearReward;

	private UILabel m_lbClearRewardValue;

	private UILabel m_lbRewardValue;

	/// <summary>
	/// Arrow beside the player's attack that MyInformation flips vertically when attack is below
	/// the recommended value. m_OptHPArr does the same for HP.
	/// </summary>
	private UISprite m_OptAtkArr;

	private UISprite m_OptHPArr;

	private UILabel m_lbBuffItemDescription;

	private void Awake()
	{
		// One builder is reused for every formatted child path below, and it is cleared before
		// each format.
		StringBuilder stringBuilder = new StringBuilder();
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);
		Transform panel = base.transform.FindChild("UI_Left/UI_DayOfTheWeekTab");
		this.m_tgDayOfTheWeekList = new List<UIToggle>(7);
		for (int i = 0; i < 7; i++)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.AppendFormat("Tg_Day{0}", i);
			this.m_tgDayOfTheWeekList.Add(panel.FindChild(stringBuilder.ToString()).GetComponent<UIToggle>());
			// Every tab reports to the same handler, which re-scans all seven tabs to find the
			// selected one.
			EventDelegate.Add(this.m_tgDayOfTheWeekList[i].onChange, new EventDelegate.Callback(this.DayOfTheWeekTabChange));
		}
		// Tabs start with their colliders off, so the day can only be changed after
		// Bt_DayOfTheWeekChange is pressed.
		this.DayOfTheWeekTabToggleEnable(false);
		this.m_spDayOfTheWeekEffect = panel.FindChild("Sp_Effect").GetComponent<UISprite>();
		this.m_spDayOfTheWeekEffect.gameObject.SetActive(false);
		panel = base.transform.FindChild("UI_Left/UI_DayOftheWeekSelectDay");
		this.m_lbSelectDay = panel.FindChild("UI_TabContents/Lb_SelectDay").GetComponent<UILabel>();
		this.m_lbSelectFreePassCount = panel.FindChild("UI_TabContents/Lb_FreePassCountValue").GetComponent<UILabel>();
		this.m_lbMyAttack = panel.FindChild("UI_TabContents/Lb_AttackValue").GetComponent<UILabel>();
		this.m_lbMyHP = panel.FindChild("UI_TabContents/Lb_HPValue").GetComponent<UILabel>();
		UILabel levelLabel = panel.FindChild("UI_TabContents/Sp_MyLevel/Lb_MyLevel").GetComponent<UILabel>();
		// The level label is filled once here and is not refreshed by later handlers.
		levelLabel.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.level.ToString();
		this.m_OptAtkArr = panel.FindChild("UI_TabContents/Sp_AttackArr").GetComponent<UISprite>();
		this.m_OptHPArr = panel.FindChild("UI_TabContents/Sp_HPArr").GetComponent<UISprite>();
		this.m_btDayOfTheWeekChange = panel.FindChild("UI_TabContents/Bt_DayOfTheWeekChange").GetComponent<UIButton>();
		EventDelegate.Add(this.m_btDayOfTheWeekChange.onClick, delegate
		{
			this.DayOfTheWeekChangeClick();
		});
		this.m_lbLevelOfDifficultyAttackList = new List<UILabel>(4);
		this.m_lbLevelOfDifficultyHPList = new List<UILabel>(4);
		this.m_tgLevelOfDifficultySelectList = new List<UIToggle>(4);
		// Four difficulty rows. Each row adds its recommended attack label, recommended HP label
		// and select toggle at the same index j.
		for (int j = 0; j < 4; j++)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.AppendFormat("UI_SelectDifficulty/UI_LevelOfDifficulty{0}/Lb_RecommendAttackValue", j);
			this.m_lbLevelOfDifficultyAttackList.Add(panel.FindChild(stringBuilder.ToString()).GetComponent<UILabel>());
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.AppendFormat("UI_SelectDifficulty/UI_LevelOfDifficulty{0}/Lb_RecommendHPValue", j);
			this.m_lbLevelOfDifficultyHPList.Add(panel.FindChild(stringBuilder.ToString()).GetComponent<UILabel>());
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.AppendFormat("UI_SelectDifficulty/Tg_LevelOfDifficulty{0}", j);
			this.m_tgLevelOfDifficultySelectList.Add(panel.FindChild(stringBuilder.ToString()).GetComponent<UIToggle>());
			EventDelegate.Add(this.m_tgLevelOfDifficultySelectList[j].onChange, new EventDelegate.Callback(this.LevelOfDifficultyTabChange));
		}
		panel = base.transform.FindChild("UI_Right");
		this.m_lbStageName = panel.FindChild("Lb_StageName").GetComponent<UILabel>();
		this.m_lbStageDescription = panel.FindChild("Lb_StageDescription").GetComponent<UILabel>();
		this.m_lbBuffItemDescription = panel.FindChild("Lb_BuffItemDescription").GetComponent<UILabel>();
		this.m_lbBuffItemDescription.text = "버프아이템을 선택해 주세요.";
		CharacterLobbyInfo cCharInfo = UserManager.instance.m_CurPlayingCharInfo;
		string key = cCharInfo.gModeName[2];
		// Bought buff item data is loaded under this key before the buff toggles below read
		// cCharInfo.mShopInfos[key]. ClickStart saves under the same key.
		cCharInfo.LoadMiniShopBoughtData(key);
		this.m_btBag = panel.FindChild("Bt_Bag").GetComponent<UIButton>();
		EventDelegate.Set(this.m_btBag.onClick, new EventDelegate.Callback(this.ClickInventory));
		this.m_btSkill = panel.FindChild("Bt_Skill").GetComponent<UIButton>();
		EventDelegate.Set(this.m_btSkill.onClick, new EventDelegate.Callback(this.ClickSkill));
		this.m_btStart = panel.FindChild("Bt_Start").GetComponent<UIButton>();
		EventDelegate.Set(this.m_btStart.onClick, new EventDelegate.Callback(this.ClickStart));
		this.m_spClearReward = panel.FindChild("Sp_ClearReward").GetComponent<UISprite>();
		this.m_lbClearRewardValue = this.m_spClearReward.transform.FindChild("Lb_Value").GetComponent<UILabel>();
		this.m_lbRewardValue = panel.FindChild("Lb_RewardValue").GetComponent<UILabel>();
		// When the flag is already set, the day stored in the manager is shown. Otherwise the flag
		// is set here and today is shown instead.
		if (DayOfTheWeekDungeonManager.instance.bFirstDayOfTheWeek)
		{
			this.DataSetting(DayOfTheWeekDungeonManager.instance.eDayOfTheWeek);
		}
		else
		{
			DayOfTheWeekDungeonManager.instance.bFirstDayOfTheWeek = true;
			this.DataSetting(DayOfTheWeekDungeonManager.instance.eToday);
		}
		this.MyInformation();
		// nMapIndex was just set by DataSetting through SelectLevelOfDifficulty, so this reads the
		// map of the currently selected stage. The two steps must stay in this order.
		MapData mapDataByStageIndex = MapManager.instance.GetMapDataByStageIndex(DayOfTheWeekDungeonManager.instance.nMapIndex);
		this.SetMiniShopBuff(mapDataByStageIndex);
		this.m_FxButtons = new ParticleTurnSwitch[4];
		for (int k = 0; k < 4; k++)
		{
			// Declared inside the loop so each onChange closure gets its own toggle.
			UIToggle tgBuffItem = base.transform.Find("UI_Right/UI_BuffItem" + k + "/Tg_BuffItem").GetComponent<UIToggle>();
			this.m_FxButtons[k] = tgBuffItem.transform.FindChild("UI_Activate/Sp_Check/FX_UI_Button").gameObject.AddComponent<ParticleTurnSwitch>();
			// The for variable k is shared by all closures. Without this copy, every handler would
			// see the value k has after the loop ends, which is 4.
			int nIndex = k;
			// The toggle starts checked when the loaded shop data marks slot k as bought.
			tgBuffItem.value = cCharInfo.mShopInfos[key].bMiniShopBuy[k];
			EventDelegate.Add(tgBuffItem.onChange, delegate
			{
				this.ChangeBuffItemInfo(mapDataByStageIndex, nIndex, this.m_lbBuffItemDescription, tgBuffItem, tgBuffItem.value);
			});
		}
		// Entering this screen clears the new-content mark for the daily dungeon mode.
		eGAMEMODE curGameMode = eGAMEMODE.eDAILYDUNGEON;
		if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(curGameMode))
		{
			UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(curGameMode, false);
		}
	}

	private void Start()
	{
		// Resets the buff description text after Awake has run.
		this.m_lbBuffItemDescription.text = "버프아이템을 선택 해 주세요.";
	}

	/// <summary>
	/// Locks or unlocks all day tabs by switching their BoxCollider. The tabs stay visible but
	/// ignore clicks while disabled.
	/// </summary>
	private void DayOfTheWeekTabToggleEnable(bool p_bEnable)
	{
		for (int i = 0; i < this.m_tgDayOfTheWeekList.Count; i++)
		{
			this.m_tgDayOfTheWeekList[i].GetComponent<BoxCollider>().enabled = p_bEnable;
		}
	}

	/// <summary>
	/// Shows the highlight and unlocks the day tabs. They stay unlocked until a different day is
	/// picked.
	/// </summary>
	private void DayOfTheWeekChangeClick()
	{
		this.m_spDayOfTheWeekEffect.gameObject.SetActive(true);
		this.DayOfTheWeekTabToggleEnable(true);
	}

	/// <summary>
	/// Runs on every tab's onChange, including the tab being switched off. It acts only on the
	/// first tab whose value is true, and passes the manager's current day as the previous tab.
	/// </summary>
	private void DayOfTheWeekTabChange()
	{
		DayoftheWeek eDayOfTheWeek = DayOfTheWeekDungeonManager.instance.eDayOfTheWeek;
		for (int i = 0; i < this.m_tgDayOfTheWeekList.Count; i++)
		{
			if (this.m_tgDayOfTheWeekList[i].value)
			{
				this.DayOfTheWeekTabStateChange(eDayOfTheWeek, (DayoftheWeek)i);
				break;
			}
		}
	}

	private void DayOfTheWeekTabStateChange(DayoftheWeek p_eBeforeTab, DayoftheWeek p_eCurrentTab)
	{
		// Reselecting the current day stops here, which also absorbs repeated onChange calls for a
		// single switch.
		if (p_eCurrentTab == DayOfTheWeekDungeonManager.instance.eDayOfTheWeek)
		{
			return;
		}
		// Locks the tabs again and stores the new day before redrawing, because MyInformation
		// reads the day from the manager. The difficulty level is kept across the switch.
		this.m_spDayOfTheWeekEffect.gameObject.SetActive(false);
		this.DayOfTheWeekTabToggleEnable(false);
		DayOfTheWeekDungeonManager.instance.eDayOfTheWeek = p_eCurrentTab;
		this.SelectDayOfTheWeekLevelOfDifficultySetting(p_eCurrentTab);
		this.MyInformation();
	}

	/// <summary>
	/// Draws the given day and marks its tab as selected and active. It does not store the day in
	/// the manager, so the stage data loaded by SelectLevelOfDifficulty still follows the manager's
	/// current day.
	/// </summary>
	private void DataSetting(DayoftheWeek p_eDayOfTheWeek)
	{
		this.SelectDayOfTheWeekLevelOfDifficultySetting(p_eDayOfTheWeek);
		this.m_tgDayOfTheWeekList[(int)p_eDayOfTheWeek].value = true;
		this.m_tgDayOfTheWeekList[(int)p_eDayOfTheWeek].transform.FindChild("UI_Activate").gameObject.SetActive(true);
		this.m_tgDayOfTheWeekList[(int)p_eDayOfTheWeek].transform.FindChild("UI_Deactivate").gameObject.SetActive(false);
	}

	/// <summary>
	/// Writes the day name and fills each difficulty row with the recommended attack and HP from
	/// CDataManager.dyEventMapDataList[day][level]. It then reloads the stage info and the free
	/// pass count.
	/// </summary>
	private void SelectDayOfTheWeekLevelOfDifficultySetting(DayoftheWeek p_eDayOfTheWeek)
	{
		switch (p_eDayOfTheWeek)
		{
		// A value outside these seven cases leaves the previous day name in place.
		case DayoftheWeek.DW_SUNDAY:
			this.m_lbSelectDay.text = "일요일";
			break;
		case DayoftheWeek.DW_MONDAY:
			this.m_lbSelectDay.text = "월요일";
			break;
		case DayoftheWeek.DW_TUESDAY:
			this.m_lbSelectDay.text = "화요일";
			break;
		case DayoftheWeek.DW_WEDNESDAY:
			this.m_lbSelectDay.text = "수요일";
			break;
		case DayoftheWeek.DW_THURSDAY:
			this.m_lbSelectDay.text = "목요일";
			break;
		case DayoftheWeek.DW_FRIDAY:
			this.m_lbSelectDay.text = "금요일";
			break;
		case DayoftheWeek.DW_SATURDAY:
			this.m_lbSelectDay.text = "토요일";
			break;
		}
		for (int i = 0; i < this.m_lbLevelOfDifficultyAttackList.Count; i++)
		{
			this.m_lbLevelOfDifficultyAttackList[i].text = UtilManager.instance.GetGoodsString(CDataManager.dyEventMapDataList[(int)p_eDayOfTheWeek][i].nOptmalAtt);
			this.m_lbLevelOfDifficultyHPList[i].text = UtilManager.instance.GetGoodsString(CDataManager.dyEventMapDataList[(int)p_eDayOfTheWeek][i].nOptimalHP);
		}
		this.SelectLevelOfDifficulty(DayOfTheWeekDungeonManager.instance.eDungeonLevel);
		this.FreePassShow();
	}

	/// <summary>
	/// Recomputes the player's ability values through SetCharacterInitAbility before reading them.
	/// It then shows item attack and max HP, and compares each with the recommendation for the
	/// manager's current day and difficulty.
	/// </summary>
	private void MyInformation()
	{
		PlayerInfo myPlayerInfo = PlayerManager.instance.GetMyPlayerInfo();
		int attack = 0;
		int hitPoints = 0;
		EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)DayOfTheWeekDungeonManager.instance.eDungeonLevel];
		myPlayerInfo.playerCharBase.damageCalculationData.SetCharacterInitAbility(myPlayerInfo.playerCharBase.charUniqID, myPlayerInfo.playerCharBase.m_BuffController, myPlayerInfo, myPlayerInfo.m_ItemStatus);
		attack = myPlayerInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
		this.m_lbMyAttack.text = attack.ToString();
		// Max HP is truncated to an int before it is displayed and compared. For example, 1499.9
		// shows as 1499.
		hitPoints = (int)myPlayerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
		this.m_lbMyHP.text = hitPoints.ToString();
		// Meeting the value counts as high. Attack 600 against a recommended 600 keeps the arrow
		// up, while 599 flips it down.
		if (attack >= eventMapData.nOptmalAtt)
		{
			this.m_OptAtkArr.transform.localScale = this.GetArrowScale(true);
		}
		else
		{
			this.m_OptAtkArr.transform.localScale = this.GetArrowScale(false);
		}
		if (hitPoints >= eventMapData.nOptimalHP)
		{
			this.m_OptHPArr.transform.localScale = this.GetArrowScale(true);
		}
		else
		{
			this.m_OptHPArr.transform.localScale = this.GetArrowScale(false);
		}
	}

	/// <summary>
	/// Returns (1, 1, 1) for high and (1, -1, 1) for low, so one arrow sprite serves both
	/// directions by mirroring on y.
	/// </summary>
	private Vector3 GetArrowScale(bool bHigh)
	{
		Vector3 arrowScale = Vector3.one;
		if (!bHigh)
		{
			arrowScale.y = -1f;
		}
		return arrowScale;
	}

	/// <summary>
	/// Works like DayOfTheWeekTabChange: it finds the first checked difficulty toggle and treats
	/// index i as DungeonLevel i.
	/// </summary>
	private void LevelOfDifficultyTabChange()
	{
		DungeonLevel eDungeonLevel = DayOfTheWeekDungeonManager.instance.eDungeonLevel;
		for (int i = 0; i < this.m_tgLevelOfDifficultySelectList.Count; i++)
		{
			if (this.m_tgLevelOfDifficultySelectList[i].value)
			{
				this.LevelOfDifficultyTabStateChange(eDungeonLevel, (DungeonLevel)i);
				break;
			}
		}
	}

	private void LevelOfDifficultyTabStateChange(DungeonLevel p_eBeforeTab, DungeonLevel p_eCurrentTab)
	{
		// Reselecting the current level does nothing. Otherwise the level is stored in the manager
		// first, because MyInformation reads it from there.
		if (p_eCurrentTab == DayOfTheWeekDungeonManager.instance.eDungeonLevel)
		{
			return;
		}
		DayOfTheWeekDungeonManager.instance.eDungeonLevel = p_eCurrentTab;
		this.SelectLevelOfDifficulty(p_eCurrentTab);
		this.MyInformation();
	}

	/// <summary>
	/// Loads the event map entry for the manager's current day and the given level. Its start stage
	/// is stored as nMapIndex, which SendEnterDayDungeon sends.
	/// </summary>
	private void SelectLevelOfDifficulty(DungeonLevel p_eDungeonLevel)
	{
		EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)p_eDungeonLevel];
		DayOfTheWeekDungeonManager.instance.nMapIndex = eventMapData.nStartStageIndex;
		this.m_lbStageName.text = eventMapData.strStageName;
		this.m_lbStageDescription.text = eventMapData.strDescription;
		// Only the first reward info entry of the start stage is used. A null entry leaves the
		// previous reward display unchanged.
		MapRewardInfoData mapRewardInfoData = CDataManager.dyStageIndexMapRewardInfoData[eventMapData.nStartStageIndex][0];
		if (mapRewardInfoData != null)
		{
			// Each pass overwrites the same sprite and count label, so the last atlas and sprite
			// name in the list are what remain shown.
			for (int i = 0; i < mapRewardInfoData.strAtlasName.Count; i++)
			{
				this.m_spClearReward.atlas = ResourceManager.instance.GetAtlas(mapRewardInfoData.strAtlasName[i]);
				this.m_spClearReward.spriteName = mapRewardInfoData.strSpriteName[i];
				// The count comes from the event map's RewardCount for every entry. For example, 3
				// shows as x3.
				this.m_lbClearRewardValue.text = string.Format("x{0}", eventMapData.RewardCount);
			}
			this.m_lbRewardValue.text = mapRewardInfoData.strDescription[0];
		}
	}

	private void ClickInventory()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
	}

	private void ClickSkill()
	{
	}

	/// <summary>
	/// A run on today's day with the free pass unused is free: the bought buff items are saved and
	/// the enter request is sent at once. Every other case picks a price and opens the reentry
	/// popup, which calls SendEnterDayDungeon only from its confirm button.
	/// </summary>
	private void ClickStart()
	{
		bool passUsedToday = false;
		int price = 0;
		if (DayOfTheWeekDungeonManager.instance.eToday == DayOfTheWeekDungeonManager.instance.eDayOfTheWeek)
		{
			if (!DayOfTheWeekDungeonManager.instance.bFreePassUse)
			{
				CharacterLobbyInfo charInfo = UserManager.instance.m_CurPlayingCharInfo;
				string key = charInfo.gModeName[2];
				charInfo.SaveMiniShopBoughtData(key);
				this.SendEnterDayDungeon();
				return;
			}
			// Today's day with the pass already used falls through as a paid reentry.
			passUsedToday = true;
		}
		EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)DayOfTheWeekDungeonManager.instance.eDungeonLevel];
		// nReentryPrice applies to today's day once the pass is used. nDifferentReentryPrice
		// applies to any other day.
		if (passUsedToday)
		{
			price = eventMapData.nReentryPrice;
		}
		else
		{
			price = eventMapData.nDifferentReentryPrice;
		}
		// The popup component is created first and then fetched so it can receive the price text
		// and the confirm callback.
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DayOftheWeekDungeonReentry);
		((UI_DayOftheWeekDungeonReentry)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DayOftheWeekDungeonReentry)).PopupShow(price.ToString(), new EventDelegate.Callback(this.SendEnterDayDungeon));
	}

	private void SendEnterDayDungeon()
	{
		// Sends the manager's day, level and map index. The tab handlers and
		// SelectLevelOfDifficulty keep all three current.
		NetworkManager.instance.networkSender.SendEnterDayDungeon(DayOfTheWeekDungeonManager.instance.eDayOfTheWeek, DayOfTheWeekDungeonManager.instance.eDungeonLevel, DayOfTheWeekDungeonManager.instance.nMapIndex);
	}

	private void ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
	{
	}

	/// <summary>
	/// Fills buff slots 0 to 2 with their icon and cost labels through MapData.SetMiniShopBuff.
	/// Slot 3 is filled by a separate call after the loop, which looks up only its cost label.
	/// </summary>
	private void SetMiniShopBuff(MapData mData)
	{
		UISprite iconSprite = null;
		for (int i = 0; i < 3; i++)
		{
			iconSprite = base.transform.Find(string.Concat(new object[]
			{
				"UI_Right/UI_BuffItem",
				i,
				"/Sp_Icon"
			})).GetComponent<UISprite>();
			UILabel lbCost = base.transform.Find(string.Concat(new object[]
			{
				"UI_Right/UI_BuffItem",
				i,
				"/Lb_Cost"
			})).GetComponent<UILabel>();
			mData.SetMiniShopBuff(mData, ref iconSprite, ref lbCost, i);
		}
		UILabel lbCost2 = base.transform.Find("UI_Right/UI_BuffItem3/Lb_Cost").GetComponent<UILabel>();
		mData.SetMiniShopBuff(mData, ref iconSprite, ref lbCost2, 3);
	}

	private void FreePassShow()
	{
		// Uses the same test as ClickStart's free entry. It shows 1/1 only when the selected day
		// is today and the pass is unused, and 0/1 otherwise.
		if (DayOfTheWeekDungeonManager.instance.eToday == DayOfTheWeekDungeonManager.instance.eDayOfTheWeek && !DayOfTheWeekDungeonManager.instance.bFreePassUse)
		{
			this.m_lbSelectFreePassCount.text = "1/1";
		}
		else
		{
			this.m_lbSelectFreePassCount.text = "0/1";
		}
	}

	private void ClickGoShop()
	{
		// Opens the in-game shop on its stat item tab only when the shop is not already active.
		if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
		{
			InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
		}
	}
}
