/*
 * Runs the raid dungeon selection popup. Init sets the shared top bar, back button and AP display,
 * builds a fixed list of six raid stages and a table whose rows each pair a normal and a heroic
 * stage, and binds the sharing and room buttons. Selecting a stage updates the boss image, texts
 * and rewards, and records the stage in RaidManager both as the dungeon to create and as the last
 * one viewed. Start resets the sharing choice and acts on a pending quick or invite request.
 * Making a room sends the selected dungeon ID and the sharing flag to the server.
 */
using System.Collections.Generic;
using ObteVex;
using UnityEngine;

public class UI_PopupRaidDungeonInfo : BaseScene
{
	#region Variables
	/// <summary>
	/// Set true by the Bt_Open button and false by Bt_Closed, which Start selects by default.
	/// Passed as the last argument of SendCreateMulti.
	/// </summary>
	private bool m_bCheckClose;
	/// <summary>
	/// Stages in normal/heroic pairs: each even position holds a normal stage and the next odd
	/// position its heroic version. InitContent relies on this order.
	/// </summary>
	private List<RaidStageInfo> m_RaidStageIndex;
	/// <summary>
	/// Selection marker currently shown, kept so the next selection can hide it.
	/// </summary>
	private GameObject m_LastSelectRaid;
	#endregion

	#region Functions
	public void Init(MapData mapData, int nBossCode)
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

		// The stage list must exist before the table is set up, since InitContent reads it.
		SetRaidDungeonInfo();
		SetButtonGroup();
	}

	void Start()
	{
		// The popup begins with the Bt_Closed check mark shown and m_bCheckClose false.
		ClickClosed();
		if (RaidManager.instance.m_eQuickPlay == RaidManager.eRaidQuickPlay.QUICK)
		{
			// The request is cleared before acting on it, so a quick entry is consumed only once.
			RaidManager.instance.m_eQuickPlay = RaidManager.eRaidQuickPlay.NONE;
			ClickQuickEnter();
		}
		else if (RaidManager.instance.m_eQuickPlay == RaidManager.eRaidQuickPlay.INVITE)
		{
			// 초대받은 레이드라면 바로 초대 확인 메시지를 보낸다.
			NetworkManager.instance.networkSender.SendConfirmRaidMessageReq(RaidManager.instance.m_strDungeonKey);
		}

		eGAMEMODE Mode = eGAMEMODE.eRAID;
    	// Clears the raid mode's new mark once this popup has been opened.
    	if(UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(Mode))
        	UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(Mode, false);
	}

	private void SetRaidDungeonInfo()
	{
		m_RaidStageIndex = new List<RaidStageInfo>();
		m_RaidStageIndex.Add(new RaidStageInfo(20001, "img_left_death1", "img_left_death_gray", "img_death_big"));
		m_RaidStageIndex.Add(new RaidStageInfo(20002, "img_left_death2", "img_left_death_gray", "img_death_big"));
		m_RaidStageIndex.Add(new RaidStageInfo(20003, "img_left_agui1", "img_left_agui_gray", "img_agui_big"));
		m_RaidStageIndex.Add(new RaidStageInfo(20004, "img_left_agui2", "img_left_agui_gray", "img_agui_big"));
		m_RaidStageIndex.Add(new RaidStageInfo(20005, "img_left_hammer1", "img_left_hammer_gray", "img_hammer_big"));
		m_RaidStageIndex.Add(new RaidStageInfo(20006, "img_left_hammer2", "img_left_hammer_gray", "img_hammer_big"));

		var wrapContent = transform.Find("UI_RaidList").gameObject.AddComponent<KSTableUtil>();
		// Two stages per row, so six stages give three rows. Integer division would drop an
		// unpaired last stage.
		wrapContent.SetInit(InitContent, m_RaidStageIndex.Count / 2);
	}

	private void SelectRaidDungeonInfo(MapData mapData)
	{
		// ClickMakeRoom later sends this dungeon ID.
		RaidManager.instance.dungeonID = mapData.StageIndex;

		var background = transform.FindChild("UI_PopupBase/SpriteGroup/Sp_BossImage").GetComponent<UISprite>();
		// Finds the boss image by stage index. If no entry matches, the previous sprite stays.
		for(int i = 0; i < m_RaidStageIndex.Count; ++i)
		{
			if(m_RaidStageIndex[i].m_StageIndex == mapData.StageIndex)
			{
				background.spriteName = m_RaidStageIndex[i].SelectSprite;
				break;
			}
		}

		var stageNameLabel = transform.FindChild("UI_PopupBase/Lb_Title").GetComponent<UILabel>();
		stageNameLabel.text = mapData.StageName;

		var stageHistoryLabel = transform.FindChild("UI_PopupBase/Lb_Comment").GetComponent<UILabel>();
		stageHistoryLabel.text = mapData.StageHistory;

		var recommandAppLabel = transform.FindChild("UI_PopupBase/LabelGroup/Lb_RecommandAPVal").GetComponent<UILabel>();
		recommandAppLabel.text = mapData.OptimalAtt.ToString();

		var recommandHPLabel = transform.FindChild("UI_PopupBase/LabelGroup/Lb_RecommandHPVal").GetComponent<UILabel>();

		SetReward(mapData.StageIndex);

		var makeRoomBtn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_MakeRoom").GetComponent<UIButton>();
		var makeRoomLabel = transform.Find("UI_PopupBase/UI_GroupButton/Bt_MakeRoom/Lb_MakeRoom").GetComponent<UILabel>();

		var quickBtn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_QuickEnter").GetComponent<UIButton>();
		var quickLabel = transform.Find("UI_PopupBase/UI_GroupButton/Bt_QuickEnter/Lb_QuickEnter").GetComponent<UILabel>();
	}

	private void SetReward(int stageIdx)
	{
		// Only the first reward entry for the stage is shown. The dictionary must hold the stage
		// with at least one element, or the indexers throw.
		MapRewardInfoData rewardInfo = CDataManager.dyStageIndexMapRewardInfoData[stageIdx][0];
		if(rewardInfo != null)
		{
			UISprite[] spriteItems = new UISprite[rewardInfo.strAtlasName.Count];
			UILabel[] labelItems = new UILabel[rewardInfo.strAtlasName.Count];

			// Reward i fills slot UI_Item i. The sprite and description lists are read at the same
			// index, so they must be at least as long as the atlas list, and the prefab needs that
			// many slots.
			for(int i = 0; i < rewardInfo.strAtlasName.Count; i++)
			{
				spriteItems[i] = transform.Find("UI_PopupBase/UI_ItemGroup/UI_Item" + i + "/Sp_Item").GetComponent<UISprite>();
				labelItems[i] = transform.Find("UI_PopupBase/UI_ItemGroup/UI_Item" + i + "/Lb_Item").GetComponent<UILabel>();

				spriteItems[i].atlas = ResourceManager.instance.GetAtlas(rewardInfo.strAtlasName[i]);
				spriteItems[i].spriteName = rewardInfo.strSpriteName[i];
				labelItems[i].text = rewardInfo.strDescription[i];
			}
		}
	}

	private void SetButtonGroup()
	{
		var openBtn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Open").GetComponent<UIButton>();
		// EventDelegate.Set replaces any existing handler rather than adding one, so rebinding
		// does not stack calls.
		EventDelegate.Set(openBtn.onClick, ClickOpen);

		var closeBtn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Closed").GetComponent<UIButton>();
		EventDelegate.Set(closeBtn.onClick, ClickClosed);

		var makeRoomBtn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_MakeRoom").GetComponent<UIButton>();
		EventDelegate.Set(makeRoomBtn.onClick, ClickMakeRoom);

		var quickBtn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_QuickEnter").GetComponent<UIButton>();
		EventDelegate.Set(quickBtn.onClick, ClickQuickEnter);
	}

	private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		// nRealIndex is the row. Row r covers list positions 2r (normal) and 2r+1 (heroic); for
		// example, row 1 gives stages 20003 and 20004.
		var item = go.AddComponent<UI_PopupRaidDungeonInfoContents>();

		MapData normalMap = MapManager.instance.GetMapDataByStageIndex(m_RaidStageIndex[nRealIndex * 2].m_StageIndex);
		MapData heroicMap = MapManager.instance.GetMapDataByStageIndex(m_RaidStageIndex[nRealIndex * 2 + 1].m_StageIndex);

		GameObject normalBtn = go.transform.Find("UI_Content0/Sp_Select").gameObject;
		GameObject heroicBtn = go.transform.Find("UI_Content1/Sp_Select").gameObject;

		// The normal entry's off sprite is used for the closed state of both stages in the row.
		item.Init(normalMap, heroicMap,
		          m_RaidStageIndex[nRealIndex * 2].ListSpriteOn, m_RaidStageIndex[nRealIndex * 2 + 1].ListSpriteOn,
		          m_RaidStageIndex[nRealIndex * 2].ListSpriteOff, () => ClickRaidMap(normalMap, normalBtn),
				  () => ClickRaidMap(heroicMap, heroicBtn));

		// Reselects the stage last chosen when its row is built. On first entry (0), the first row
		// built selects its normal stage, and because ClickRaidMap then stores that index, later
		// rows no longer match 0.
		if(RaidManager.instance.m_nLastDungeonIndex == normalMap.StageIndex)
		{
			ClickRaidMap(normalMap, normalBtn);
		}
		if(RaidManager.instance.m_nLastDungeonIndex == heroicMap.StageIndex)
		{
			ClickRaidMap(heroicMap, heroicBtn);
		}
		//최초 진입시에는
		if(RaidManager.instance.m_nLastDungeonIndex == 0)
		{
			ClickRaidMap(normalMap, normalBtn);
		}
	}

	private void ClickOpen()
	{
		// m_bCheckClose: true이면 비공유
		var check = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Open/Sp_Check").GetComponent<UISprite>();
		m_bCheckClose = true;
		check.gameObject.SetActive(true);

		var checkClose = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Closed/Sp_Check").GetComponent<UISprite>();
		checkClose.gameObject.SetActive(false);
	}

	private void ClickClosed()
	{
		var check = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Closed/Sp_Check").GetComponent<UISprite>();
		m_bCheckClose = false;
		check.gameObject.SetActive(true);

		var checkOpen = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Open/Sp_Check").GetComponent<UISprite>();
		checkOpen.gameObject.SetActive(false);
	}

	private void ClickMakeRoom()
	{
		// Switches to raid mode, then requests a raid room for the dungeonID set by the last stage
		// selection, with m_bCheckClose as the sharing flag.
		RaidManager.instance.InitDeleteMember();
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.RAID;
		NetworkManager.instance.networkSender.SendCreateMulti(RaidManager.instance.dungeonID, blame_messages.MultiMode.MULTI_RAID, m_bCheckClose);
	}

	private void ClickQuickEnter()
	{
	}

	private void ClickRaidMap(MapData p_mapData, GameObject p_Select)
	{
		// Keeps one marker visible: the previous one is hidden before the new one is shown.
		if(m_LastSelectRaid != null) m_LastSelectRaid.SetActive(false);
		m_LastSelectRaid = p_Select;
		m_LastSelectRaid.SetActive(true);

		SelectRaidDungeonInfo(p_mapData);

		// Stored so the choice is restored the next time rows are built.
		RaidManager.instance.m_nLastDungeonIndex = p_mapData.StageIndex;
	}

	private void ClickCashShop()
	{
		// Opens the shop on the item tab only if it is not already showing.
		if(InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
		{
			InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
		}
	}

	public void ShowErrPopup()
	{
		// Asks the player whether to go to the shop when AP is short. ClickCashShop is the only
		// callback passed.
		PopupManager.instance.ShowPopupTwoButton("입장 시 필요한 [17c61b]모험AP[-]가 부족합니다.\n[17c61b]모험 AP[-]를 충전하시겠습니까",
												CDataManager.m_LocalText["cancel"],
												"상점 이동",
												null,
												ClickCashShop,
												"AP 부족");
	}
	#endregion

	/// <summary>
	/// Display data for one stage: list sprites for the open and closed states, and the large boss
	/// image shown on selection.
	/// </summary>
	public class RaidStageInfo
	{
		public int m_StageIndex;
		public string ListSpriteOn;
		public string ListSpriteOff;
		public string SelectSprite;

		public RaidStageInfo(int p_index, string listSpriteOn, string listSpriteOff, string selectSprite)
		{
			m_StageIndex = p_index;
			ListSpriteOn = listSpriteOn;
			ListSpriteOff = listSpriteOff;
			SelectSprite = selectSprite;
		}
	}
}
