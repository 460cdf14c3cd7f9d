/*
 * Gold dungeon lobby scene. Awake shows the shared top bar, back button and character info, fills
 * the four buff slots from the current stage's map data, and wires the inventory, skill and start
 * buttons. The start button saves the mini shop purchases and resets the manager's rewards. It
 * then asks the server to enter the stage chosen by GoldDungeonManager.GetStageIndex.
 */
using UnityEngine;


public class UI_GoldDungeonLobby : BaseScene
{
	void Awake()
	{
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.TopInfo);
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.BackButton);
		UtilManager.instance.SetTicketPointUI (eTICKETPOINT_STATE.eVIEW_GP);

		UI_MyCharacterInfo info = (UI_MyCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MyCharacterInfo);
		info.Init (new UI_MyCharacterInfo.ClickEquipedItem (ClickEquipItem));

		SetRightInfo ();

		UIButton btn;
		btn = transform.Find("UI_GroupButton/Bt_Inventory").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, new EventDelegate.Callback(ClickInventory));

		btn = transform.Find("UI_GroupButton/Bt_Skill").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, new EventDelegate.Callback(ClickSkill));


		btn = transform.Find ("UI_GroupButton/Bt_SinglePlayStart").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, new EventDelegate.Callback(ClickSinglePlayStart));
	}

	void Start()
	{
		UILabel lbItemInfo = transform.Find ("UI_RightInfo/UI_BuffItemInfo/Lb_ItemInfo").GetComponent<UILabel>();
		// Start runs after Awake, so the slot setup is in place before this prompt asks the player
		// to pick a buff item.
		lbItemInfo.text = "버프아이템을 선택해 주세요.";
	}

	public void ShowLeftPopup(ItemData equipItem)
	{
		UI_VillagePCInfoPopup popup = (UI_VillagePCInfoPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.VillagePCInfoPopup);
		popup.Init (equipItem);
	}

	void SetRightInfo()
	{
		SetBuffItemInfo ();
	}

	void SetBuffItemInfo()
	{
		UILabel lbItemInfo = transform.Find ("UI_RightInfo/UI_BuffItemInfo/Lb_ItemInfo").GetComponent<UILabel>();

		CharacterLobbyInfo cli = UserManager.instance.m_CurPlayingCharInfo;
		// The same gModeName entry is used to load here and to save in ClickSinglePlayStart, so
		// purchases round-trip under one key.
		string gModeName = cli.gModeName [1];
		MapData md = MapManager.instance.GetMapDataByStageIndex (GoldDungeonManager.instance.GetStageIndex());

		cli.LoadMiniShopBoughtData (gModeName);

		SetMiniShopBuff (md);

		for(int i = 0; i < 4; ++i)
		{
			UIToggle tgBuffItem = transform.Find ("UI_RightInfo/UI_BuffItemInfo/Slot" + i + "/Tg_Slot").GetComponent<UIToggle>();

			// The loop variable is copied so each toggle handler keeps its own slot index.
			// Capturing i directly would give every handler 4.
			int nIndex = i;

			EventDelegate.Add (tgBuffItem.onChange, delegate()
				{
					ChangeBuffItemInfo(md, nIndex, lbItemInfo, tgBuffItem, tgBuffItem.value);
				});
		}
	}

	void ClickInventory()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
	}

	void ClickSkill()
	{

	}

	void ClickSinglePlayStart()
	{
		CharacterLobbyInfo cli = UserManager.instance.m_CurPlayingCharInfo;
		string gModeName = cli.gModeName [1];

		// Purchases are saved and rewards are cleared before the enter request is sent.
		cli.SaveMiniShopBoughtData (gModeName);

		GoldDungeonManager.instance.InitReward ();
		NetworkManager.instance.networkSender.SendEnterGoldDungeon (GoldDungeonManager.instance.GetStageIndex());  
	}

	void ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
	{
	}

	void SetMiniShopBuff(MapData mData)
	{
		UISprite spSkillIcon = null;
		UILabel lbValue;
		for(int i = 0; i < 3; ++i)
		{
			spSkillIcon = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot" + i + "/Sp_SkillIcon").GetComponent<UISprite>();
			lbValue = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot" + i + "/Lb_GoldValue").GetComponent<UILabel>();
			// Slots 0 to 2 each get their own icon and gold label.
			mData.SetMiniShopBuff (mData, ref spSkillIcon, ref lbValue, i);
		}

		lbValue = transform.Find("UI_RightInfo/UI_BuffItemInfo/Slot3/Lb_GoldValue").GetComponent<UILabel>();
		mData.SetMiniShopBuff (mData, ref spSkillIcon, ref lbValue, 3);
	}	

	void ClickEquipItem(ItemData itemData)
	{
	}

	void ClickGoShop ()
	{
		// The shop opens on the stat item tab only when it is not already showing.
		if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
		{
			InGameManager.instance.m_uiShop.Show (UI_Shop.eSTATE.STAT_ITEM);
		}
	}
}
