/*
 * Drives the character screen: two sliding panels, one with the player's ten equipped-item slots
 * and a 3D model, the other with level, rebirth and rebirth-shop labels. Show opens it in the
 * DETAIL state and wires each slot click to open the item info popup, which moves to the ITEM
 * state. ClickClose, also fired by Escape, steps back one state at a time. Init rebuilds labels,
 * slots and model from player data, and Refresh reruns it with the stored click handler so the
 * popup can update this screen. Hide either snaps everything away or slides the detail panel out,
 * then the character panel, before deactivating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_MyCharacterInfo : BaseUIComponent
{
	/// <summary>
	/// Declared order matters: ClickClose compares states with &lt; and &gt;=, so NONE &lt; DETAIL
	/// &lt; ITEM must hold.
	/// </summary>
	private enum eSTATE : byte
	{
		NONE,
		DETAIL,
		ITEM,

		MAX
	}

	/// <summary>
	/// One row of detail text: a background flag, three strings and a color, the same set of values
	/// that UI_MyCharacterInfo_Contents.Set takes.
	/// </summary>
	public struct DetailInfoText
	{
		public bool background;
		public string name;
		public string current;
		public string total;
		public Color32 color;

		public DetailInfoText(bool _background, string _name, string _current, string _total, Color32 _color)
		{
			this.background = _background;
			this.name = _name;
			this.current = _current;
			this.total = _total;
			this.color = _color;
		}
	}

	public delegate void ClickEquipedItem(ItemData itemData);

	/// <summary>
	/// Resting local position for both panels when hidden; Hide moves them here and its tweens end
	/// here.
	/// </summary>
	private readonly Vector3 START_POS = new Vector3(900f, 0f, 0f);

	/// <summary>
	/// Current open depth, read by ClickClose and CheckOpenState and written by Show, ClickClose
	/// and Hide.
	/// </summary>
	private eSTATE m_eSTATE;


	/// <summary>
	/// Close callback from Show, handed to Hide as its finish action when ClickClose closes the
	/// whole screen.
	/// </summary>
	private System.Action m_onCallbackClose;

	private Transform m_tfCharacterPanel;
	private TweenPosition m_TweenPositionCharacter;

	private Transform m_tfDetailInfoPanel;
	private TweenPosition m_TweenPositionDetailInfo;

	private GameObject m_goCharacter;

	public CharacterBase m_InvenCBase;
	private Transform m_trCharacterPosition;

	/// <summary>
	/// Handler given to Init, kept so Refresh can rebuild the slots with the same click behavior.
	/// </summary>
	private ClickEquipedItem m_clickEquipedItem;

	List<DetailInfoText> m_DetailInfoTextLists = new List<DetailInfoText>();
	private UIScrollView m_uiScrollViewDetailInfo;

	/// <summary>
	/// Filled in the order Sp_Slot1 to Sp_Slot10; InitSlot puts the helmet at index 0 through the
	/// earring at index 9, and RefreshItemInfo derives an index from the item's sub kind.
	/// </summary>
	private List<UI_Inventory_EquipedSlot> m_slots = new List<UI_Inventory_EquipedSlot>();

	/// <summary>
	/// Item info popup, created on the first slot click and reused afterwards.
	/// </summary>
	private UI_MyCharacterItemInfo m_uiMyCharacterItemInfo;

	private Transform uiDetailInfo;

	private List<UI_MyCharacterInfo_Contents> m_uiMyCharacterInfoContents = new List<UI_MyCharacterInfo_Contents>();

	private UILabel m_lbCharInfo;
	private UILabel m_lbCharInfo_Name;
	private UILabel m_lbCharInfo_Level;
	private UILabel m_lbCharInfo_RebirthLv;
	private UILabel m_lbCharInfo_MaxLv_Char;
	private UILabel m_lbCharInfo_MaxLv_Pet;
	
	private UILabel m_lbRebirthInfo;
	private UILabel m_lbRebirthInfo_MaxFloor;
	private UILabel m_lbRebirthInfo_Count;
	private UILabel m_lbRebirthInfo_CoinRate;
	private UILabel m_lbRebirthInfo_CoinStack;
	
	private UILabel m_lbRebirthShopInfo;
	private UILabel m_lbRebirthShopInfo_MaxLv_Atk;
	private UILabel m_lbRebirthShopInfo_MaxLv_Def;
	private UILabel m_lbRebirthShopInfo_MaxLv_Hp;
	private UILabel m_lbRebirthShopInfo_MaxLv_Gold;
	private UILabel m_lbRebirthShopInfo_MaxLv_Coin;

	/// <summary>
	/// Last item passed to the slot-click handler, returned by GetSelectedItem.
	/// </summary>
	private ItemData m_SelectedItem;

	/// <summary>
	/// Every child is looked up by path once, so the hierarchy names here must match the prefab; a
	/// missing path makes the chained call fail.
	/// </summary>
	void Awake()
	{
		UIButton btClose = transform.FindChild("UI_DetailInfo/Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);
		
		
		Transform tf = transform.FindChild("Character");
		this.m_tfCharacterPanel = tf;
		
		tf.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>()
			.Set(CDataManager.m_LocalText["char_en"], CDataManager.m_LocalText["char"]);

		this.m_TweenPositionCharacter = UI_Menu.GetTweener<TweenPosition>(tf);

		this.m_trCharacterPosition = tf.FindChild("UI_Position");

		// Slots are numbered from 1 in the hierarchy but stored from index 0.
		for (int i = 1; i <= 10; ++i)
		{
			UI_Inventory_EquipedSlot slot = tf.FindChild("UI_Slot/Sp_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			m_slots.Add(slot);
		}

		tf = this.transform.FindChild("UI_DetailInfo");
		this.m_tfDetailInfoPanel = tf;

		tf.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>()
			.Set(CDataManager.m_LocalText["char_info_en"], CDataManager.m_LocalText["detail_info"]);

		this.m_TweenPositionDetailInfo = UI_Menu.GetTweener<TweenPosition>(tf);

		uiDetailInfo = transform.FindChild("UI_DetailInfo");

		Transform uiCharInfo = uiDetailInfo.FindChild("UI_CharInfo");
		Transform uiRebirthInfo = uiDetailInfo.FindChild("UI_RebirthInfo");
		Transform uiRebirthShopInfo = uiDetailInfo.FindChild("UI_RebirthShopInfo");

		m_lbCharInfo							= uiCharInfo	.FindChild("Lb_Title")					.GetComponent<UILabel>();
		m_lbCharInfo_Name						= uiCharInfo	.FindChild("Lb_Name")					.GetComponent<UILabel>();
		m_lbCharInfo_Level						= uiCharInfo	.FindChild("Lb_Level")					.GetComponent<UILabel>();
		m_lbCharInfo_RebirthLv					= uiCharInfo	.FindChild("Lb_RebirthLevel")			.GetComponent<UILabel>();
		m_lbCharInfo_MaxLv_Char					= uiCharInfo	.FindChild("Lb_MaxLevel_Char")			.GetComponent<UILabel>();
		m_lbCharInfo_MaxLv_Pet					= uiCharInfo	.FindChild("Lb_MaxLevel_Pet")			.GetComponent<UILabel>();
		
		m_lbRebirthInfo							= uiRebirthInfo	.FindChild("Lb_Title")					.GetComponent<UILabel>();
		m_lbRebirthInfo_MaxFloor				= uiRebirthInfo .FindChild("Lb_MaxRebirthFloor")		.GetComponent<UILabel>();
		m_lbRebirthInfo_Count					= uiRebirthInfo	.FindChild("Lb_RebirthCount")			.GetComponent<UILabel>();
		m_lbRebirthInfo_CoinRate				= uiRebirthInfo	.FindChild("Lb_CoinRate")				.GetComponent<UILabel>();
		m_lbRebirthInfo_CoinStack				= uiRebirthInfo	.FindChild("Lb_CoinStack")				.GetComponent<UILabel>();
		
		m_lbRebirthShopInfo						= uiRebirthShopInfo.FindChild("Lb_Title")				.GetComponent<UILabel>();
		m_lbRebirthShopInfo_MaxLv_Atk			= uiRebirthShopInfo.FindChild("Lb_MaxLv_Atk")			.GetComponent<UILabel>();
		m_lbRebirthShopInfo_MaxLv_Def			= uiRebirthShopInfo.FindChild("Lb_MaxLv_Def")			.GetComponent<UILabel>();
		m_lbRebirthShopInfo_MaxLv_Hp			= uiRebirthShopInfo.FindChild("Lb_MaxLv_Hp")			.GetComponent<UILabel>();
		m_lbRebirthShopInfo_MaxLv_Coin			= uiRebirthShopInfo.FindChild("Lb_MaxLv_Coin")			.GetComponent<UILabel>();

		// The screen starts hidden; Show activates it.
		this.gameObject.SetActive(false);
	}

	void Update()
	{
		// Each Escape press goes back one level, the same as the close button.
		if (Input.GetKeyDown(KeyCode.Escape))
			ClickClose();
	}

	/// <summary>
	/// 그냥 show<br></br>
	/// callback 추가
	/// </summary>
	public void Show(Action _onClose)
	{
		// Captured before activation so the panels are positioned only when the screen was hidden,
		// not when Show is called again while open.
		bool isActivate = this.gameObject.activeSelf;

		this.gameObject.SetActive(true);

		this.m_onCallbackClose = _onClose;

		m_eSTATE = eSTATE.DETAIL;

		// A slot click enters ITEM, creates the popup on first use, shows it only if hidden so
		// later clicks just swap its item, and passes Refresh so changes in the popup rebuild this
		// screen. The popup gets this ClickClose as its close action, so closing it returns to
		// DETAIL.
		Init(new ClickEquipedItem((ItemData _itemData) => 
		{
			m_eSTATE = eSTATE.ITEM;
			
			if(m_uiMyCharacterItemInfo == null)
			{
				m_uiMyCharacterItemInfo = (UI_MyCharacterItemInfo)(SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MyCharacterItemInfo));
			}

			UI_Inventory_ItemPopup.eBUTTON[] buttons = new UI_Inventory_ItemPopup.eBUTTON[] {
				UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK
			};

			// 비활성화 상태일때만 Show
			if (!m_uiMyCharacterItemInfo.gameObject.activeSelf)
			{
				m_uiMyCharacterItemInfo.Show(ClickClose);
			}

			m_SelectedItem = _itemData;
			m_uiMyCharacterItemInfo.Init(_itemData, buttons, UI_Inventory_ItemPopup.eCOMPARE.OFF, Refresh);

		}));

		// On first open the character panel goes to x = -148 and the detail panel to the origin.
		if (isActivate == false)
		{
			this.m_TweenPositionCharacter .transform.localPosition = new Vector3(-148f, 0f, 0);
			this.m_TweenPositionDetailInfo.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
	/// <summary>
	/// <para>_immediate = false 예) UI_Inventory.Hide</para>
	/// <para>_immediate = true 예) SceneChange시</para>
	/// </summary>
	/// <param name="_immediate"></param>
	public void Hide(bool _immediate = false, Action _onFinish = null)
	{
		// On an already hidden screen nothing happens and _onFinish is not called.
		if (this.gameObject.activeSelf == false)
		{
			return;
		}

		// Immediate path: no tweens, the popup is hidden at once and _onFinish runs before
		// returning.
		if (_immediate == true)
		{
			this.gameObject.SetActive(false);
			this.m_TweenPositionCharacter.transform.localPosition = START_POS;
			this.m_TweenPositionDetailInfo.transform.localPosition = START_POS;
			m_eSTATE = eSTATE.NONE;

			if (m_uiMyCharacterItemInfo != null && m_uiMyCharacterItemInfo.gameObject.activeSelf)
			{
				m_uiMyCharacterItemInfo.Hide(true);
			}

			if (_onFinish != null)
				_onFinish();
		}
		else
		{
		    // Animated path: state and popup are cleared at once while the panels still slide out.
		    m_eSTATE = eSTATE.NONE;

			if (m_uiMyCharacterItemInfo != null && m_uiMyCharacterItemInfo.gameObject.activeSelf)
			{
				m_uiMyCharacterItemInfo.Hide(true);
			}

            // The panels are placed at their open positions, detail at x = 361, so the tweens
            // start from a known point.
            this.m_TweenPositionCharacter.transform.localPosition = new Vector3(-148f, 0f, 0);
            this.m_TweenPositionDetailInfo.transform.localPosition = new Vector3(361f, 0f, 0f);

            this.m_TweenPositionCharacter.enabled = false;
            this.m_TweenPositionDetailInfo.enabled = true;

            // Chained tweens with 0.2f each: the detail panel slides from x = 361 to START_POS,
            // then the character panel from x = -148; the object is deactivated and _onFinish
            // called only after the second ends.
            UI_Menu.PlayTweenPosition(this.m_TweenPositionDetailInfo, new Vector3(361f, 0f, 0f), this.START_POS, delegate()
            {
                this.m_TweenPositionDetailInfo.enabled = false;
                this.m_TweenPositionDetailInfo.transform.localPosition = this.START_POS;

                this.m_TweenPositionCharacter.enabled = true;

                UI_Menu.PlayTweenPosition(this.m_TweenPositionCharacter, new Vector3(-148f, 0f, 0f), this.START_POS, delegate()
                {
                    this.m_TweenPositionCharacter.enabled = false;
                    this.m_TweenPositionCharacter.transform.localPosition = this.START_POS;

                    this.gameObject.SetActive(false);

                    if (_onFinish != null)
                        _onFinish();

                }, 0.2f);

			}, 0.2f);
		}
	}

	/// <summary>
	/// Updates the open popup with SELL_BLOCK and UPGRADE buttons (the slot-click path gives only
	/// SELL_BLOCK) and refreshes the matching slot; does nothing while the popup is hidden.
	/// </summary>
	public void RefreshItemInfo(ItemData item)
	{
		UI_Inventory_ItemPopup.eBUTTON[] buttons = new UI_Inventory_ItemPopup.eBUTTON[] {
			UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
			UI_Inventory_ItemPopup.eBUTTON.UPGRADE
		};

		if (m_uiMyCharacterItemInfo.gameObject.activeSelf)
		{
			m_uiMyCharacterItemInfo.Init(item, buttons, UI_Inventory_ItemPopup.eCOMPARE.OFF, Refresh);

			// Sub kind value minus one gives the slot: a value of 3 maps to m_slots[2]; values
			// outside 1 to 10 match no slot and are skipped.
			int slotIndex = (int)(item.ItemSubKind) - 1;

			if (slotIndex >= 0 && slotIndex < m_slots.Count)
			{
				m_slots[slotIndex].RefreshItemByJewel(item);
			}
		}
	}

	public ItemData GetSelectedItem()
	{
		return m_SelectedItem;
	}

	public void ClickClose()
	{
		// NONE means already closed.
		if (m_eSTATE < eSTATE.DETAIL)
			return;

		// ITEM closes only the popup and stays on this screen; DETAIL closes the screen with the
		// callback given to Show.
		if (m_eSTATE >= eSTATE.ITEM)
		{
			m_eSTATE = eSTATE.DETAIL;
			m_uiMyCharacterItemInfo.Hide();
		}
		else
		{
			m_eSTATE = eSTATE.NONE;
			Hide(false, m_onCallbackClose);
		}
		
	}

	/// <summary>
	/// Labels come from the MYPLAYER_INDEX entry of playerInfoList, while InitSlot and
	/// InitCharacter read UI_Menu.GetCurrPlayerInfo.
	/// </summary>
	public void Init(ClickEquipedItem clickEquipedItem)
	{
		m_clickEquipedItem = clickEquipedItem;

		PlayerInfo myPlayerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];

		// init - Info
		InitInfo(myPlayerInfo);
		// init - Slot
		InitSlot(clickEquipedItem);

		// init - Character
		if (m_goCharacter == null)
			InitCharacter(m_goCharacter);
	}

	public void Refresh()
	{
		Init(m_clickEquipedItem);
	}

	/// <summary>
	/// True while the screen or its item popup is open.
	/// </summary>
	public bool CheckOpenState()
	{
		if (m_eSTATE == eSTATE.DETAIL || m_eSTATE == eSTATE.ITEM)
			return true;

		return false;
	}

	private void InitInfo(PlayerInfo playerInfo)
	{
		m_tfCharacterPanel.FindChild("UI_Name/Lb_Name").GetComponent<UILabel>().text = playerInfo.strName;
		// Level shows as "Lv." plus the number, e.g. "Lv.25".
		m_tfCharacterPanel.FindChild("UI_Name/Lb_Name/Lb_Lv").GetComponent<UILabel>().text = "Lv." + playerInfo.level;

		SetDetailCharacterInfo(playerInfo);
	}

	

	/// <summary>
	/// Each slot gets its equipped item, a click action forwarding that item to the handler, and a
	/// set flag from IsSet against the indexes GetSetItemIndexs returns for the whole equipment.
	/// </summary>
	private void InitSlot(ClickEquipedItem clickEquipedItem)
	{
		PlayerInfo playerInfo = UI_Menu.GetCurrPlayerInfo();

		// All ten sub kinds must be keys in this dictionary; a missing key makes the indexer throw
		// KeyNotFoundException.
		ItemData helmet = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HELMET];
		ItemData chest = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.CHEST];
		ItemData gloves = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.GLOVES];
		ItemData pants = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.PANTS];
		ItemData shoes = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.SHOES];
		ItemData handRight = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
		ItemData handLeft = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_LEFT];
		ItemData necklace = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.NECKLACE];
		ItemData ring = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.RING];
		ItemData earring = playerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.EARRING];

		List<int> setItemIndexes = InventoryManager.instance.GetSetItemIndexs(playerInfo.curEquipItems);

		m_slots[0].Init(helmet, delegate() { clickEquipedItem(helmet); }, InventoryManager.instance.IsSet(setItemIndexes, helmet));
		m_slots[1].Init(chest, delegate() { clickEquipedItem(chest); }, InventoryManager.instance.IsSet(setItemIndexes, chest));
		m_slots[2].Init(gloves, delegate() { clickEquipedItem(gloves); }, InventoryManager.instance.IsSet(setItemIndexes, gloves));
		m_slots[3].Init(pants, delegate() { clickEquipedItem(pants); }, InventoryManager.instance.IsSet(setItemIndexes, pants));
		m_slots[4].Init(shoes, delegate() { clickEquipedItem(shoes); }, InventoryManager.instance.IsSet(setItemIndexes, shoes));
		m_slots[5].Init(handRight, delegate() { clickEquipedItem(handRight); }, InventoryManager.instance.IsSet(setItemIndexes, handRight));
		m_slots[6].Init(handLeft, delegate() { clickEquipedItem(handLeft); }, InventoryManager.instance.IsSet(setItemIndexes, handLeft));
		m_slots[7].Init(necklace, delegate() { clickEquipedItem(necklace); }, InventoryManager.instance.IsSet(setItemIndexes, necklace));
		m_slots[8].Init(ring, delegate() { clickEquipedItem(ring); }, InventoryManager.instance.IsSet(setItemIndexes, ring));
		m_slots[9].Init(earring, delegate() { clickEquipedItem(earring); }, InventoryManager.instance.IsSet(setItemIndexes, earring));
	}

	private void InitCharacter(GameObject goCharacter)
	{
		PlayerInfo playerInfo = UI_Menu.GetCurrPlayerInfo();

		// Models are named job type plus "_InvevChar"; finding that name under the anchor is how
		// an earlier model is detected.
		Transform t = m_trCharacterPosition.FindChild(playerInfo.jobType + "_InvevChar");

		// 이미 생성된 사람이 있다면
		if (t != null)
		{
			Destroy(t.gameObject);
		}

		// The model is built from the first m_PlayerInfo entry whose name equals the currently
		// playing character's name.
		for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
		{
			if (PlayerManager.instance.m_PlayerInfo[i].strName.Equals(UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName))
			{
				goCharacter = CharacterFactory.CreateCharacter(PlayerManager.instance.m_PlayerInfo[i], SceneManager.eMAP_CREATE_TYPE.UI);
				break;
			}
		}

		t = goCharacter.transform;
		goCharacter.name = playerInfo.jobType + "_InvevChar";
		m_InvenCBase = goCharacter.GetComponent<CharacterBase>();
		m_InvenCBase.SetCharEffectBone(t);
		t.SetParent(m_trCharacterPosition);
		t.localPosition = Vector3.zero;
		// Placed at the anchor's origin at unit scale, turned 180 degrees around Y.
		t.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0));
		t.localScale = Vector3.one;

		// The layer change is recursive so every child of the model, not just its root, moves to
		// UIMenu.
		UI_Menu.ChangeLayersRecursively(t, LayerMask.NameToLayer("UIMenu"));
	}

	private void SetDetailCharacterInfo(PlayerInfo pInfo)
	{
		m_DetailInfoTextLists.Clear();

		DamageCalculationData dmgcalData = pInfo.playerCharBase.damageCalculationData;

		m_lbCharInfo.text = CDataManager.m_LocalText["char_info"];
		m_lbCharInfo_Name.text = string.Format(CDataManager.m_LocalText["char_nick_name"] + " : " + pInfo.strName);

		// At the level cap the label shows "[ MaxLevel ]" instead of progress.
		if (pInfo.level == pInfo.m_MaxLevel)
		{
			m_lbCharInfo_Level.text = string.Format(CDataManager.m_LocalText["lv"] + " : {0} [ MaxLevel ]", pInfo.level);
		}
		else
		{
			long maxExp = HeroMedalLvUpFactorData.GetSummonMaxExp(pInfo.level);
			// The percentage uses long integer math before formatting: exp 450 of 1000 gives
			// 450*100/1000 = 45, printed as 45.0.
			m_lbCharInfo_Level.text = string.Format(CDataManager.m_LocalText["lv"] + " : {0}  [{1}/{2} ({3:0.0}%)]", pInfo.level,
				UI_Menu.NumToUnitStr2(pInfo.exp),
				UI_Menu.NumToUnitStr2(maxExp),
				pInfo.exp * 100 / maxExp);
		}

		// Rebirth cap comes from restriction data at index 0; below it, progress is measured
		// against m_NextExp of the reborn table row indexed by the current rebirth level.
		int maxRebirthLevel = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_REBORN_LEVEL(0);

		if (pInfo.m_RebirthLevel == maxRebirthLevel)
		{
			m_lbCharInfo_RebirthLv.text = string.Format(CDataManager.m_LocalText["rebirth_lv"] + " : {0} [ MaxLevel ]", pInfo.m_RebirthLevel);
		}
		else
		{
			long nextExp = CDataManager.m_LevelUpRebornDataList[(int)pInfo.m_RebirthLevel].m_NextExp;
			m_lbCharInfo_RebirthLv.text = string.Format(CDataManager.m_LocalText["rebirth_lv"] + " : {0}  [ {1}/{2} ({3:0.0}%)]", pInfo.m_RebirthLevel,
				UI_Menu.NumToUnitStr2(pInfo.m_RebirthExp),
				UI_Menu.NumToUnitStr2(nextExp),
				pInfo.m_RebirthExp * 100 / nextExp);
		}

		m_lbCharInfo_MaxLv_Char.text = string.Format(CDataManager.m_LocalText["max_lv_char"] + " : {0}", pInfo.m_MaxLevel);
		m_lbCharInfo_MaxLv_Pet.text = string.Format(CDataManager.m_LocalText["max_lv_pet"] + " : {0}", NpcManager.instance.SUMMON_MAX_EXP_LV);

		m_lbRebirthInfo.text = CDataManager.m_LocalText["rebirth_info"];
		m_lbRebirthInfo_MaxFloor.text = string.Format(CDataManager.m_LocalText["lastRebirthFloor"] + " : {0}", pInfo.m_MaxFloor);

		m_lbRebirthInfo_Count.text = string.Format(CDataManager.m_LocalText["rebirth_count"] + " : {0}", pInfo.m_MaxRebirthTimes);

		m_lbRebirthInfo_CoinRate.text = string.Format(CDataManager.m_LocalText["coin_gain_rate"] + " : {0}", pInfo.gainRate_coin);
		m_lbRebirthInfo_CoinStack.text = string.Format(CDataManager.m_LocalText["coin_max_gain"] + " : {0}", UI_Menu.NumToUnitStr2(pInfo.m_MaxGainCoin));

		m_lbRebirthShopInfo.text = CDataManager.m_LocalText["rebirth_shop_info"];
		// Attack, defense and HP rows all show m_StatMaxLv_Base; only the coin row has its own
		// cap.
		m_lbRebirthShopInfo_MaxLv_Atk.text = string.Format(CDataManager.m_LocalText["atk_up_max_level"] + " : {0}", pInfo.m_StatMaxLv_Base);
		m_lbRebirthShopInfo_MaxLv_Def.text = string.Format(CDataManager.m_LocalText["def_up_max_level"] + " : {0}", pInfo.m_StatMaxLv_Base);
		m_lbRebirthShopInfo_MaxLv_Hp.text = string.Format(CDataManager.m_LocalText["hp_up_max_level"] + " : {0}", pInfo.m_StatMaxLv_Base);
		m_lbRebirthShopInfo_MaxLv_Coin.text = string.Format(CDataManager.m_LocalText["coin_drop_max_level"] + " : {0}", pInfo.m_StatMaxLv_Coin);


		// Puts the detail panel back at the origin and normal scale on every refresh.
		uiDetailInfo.localPosition = Vector3.zero;
		uiDetailInfo.localScale = Vector3.one;
	}
}
