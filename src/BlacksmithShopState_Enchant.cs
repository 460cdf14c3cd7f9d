/*
 * Runs the enchant screen of the blacksmith shop, where the player picks an item, spends
 * orichalcon of four classes on it, and sends the enchant request to the server. SetEnchantState
 * is the hub: each state (READY, ITEM_SELECTED, ENCHANTING, RESULT) resets or refreshes the shared
 * BlacksmithShopEnchant model and redraws labels. Button presses reach OnOrichalcon through
 * OnPress, which records the pressed button's handler, and Update repeats that handler while the
 * press is held. OnResult applies a successful server reply to the selected item and, if that item
 * is equipped in the party, recomputes the wearer's stats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BlacksmithShopState_Enchant : BlacksmithShopState
{
	/// <summary>
	/// Seconds a press must be held before Update starts repeating the orichalcon handler; compared
	/// against realtimeSinceStartup, so it is unaffected by Time.timeScale.
	/// </summary>
	private const float REFEAT_DELAY = 1.0f;

	/// <summary>
	/// Orichalcon press handlers keyed by the button GameObject's name, filled by
	/// SetOrichalconButton and read by OnPress.
	/// </summary>
	private Dictionary<string, OnOrichalconPress> m_dicOrichalconPressFunc;
	/// <summary>
	/// For each orichalcon class, its UI objects in the order COUNT, COST, RATE, DISABLE; the lists
	/// are indexed by casting EOrichalconLabelObjectKind, so that enum's order and each list's
	/// order must stay in step.
	/// </summary>
	private Dictionary<EOrichalconClass, List<EBlacksmithShopObject>> m_dicOrichalconLabelObject;

	private Color COLOR_GOLD_TEXT;

	private BlacksmithShopEnchant m_kEnchant;

	private BlacksmithShopEnchantSubMenu m_kSubMenu;

	/// <summary>
	/// Current step of the enchant flow; OnOrichalcon and OnEnchant act only while it is
	/// ITEM_SELECTED.
	/// </summary>
	private EBlacksmithShopEnchantState m_eEnchantItemSlotState;

	private delegate void OnOrichalconPress();

	/// <summary>
	/// Handler for the button currently held down, or null when nothing is pressed.
	/// </summary>
	private event OnOrichalconPress funcOrichalconPress;

	private ItemData m_kSelectedItem;

	private BlacksmithShopEnchantResult m_kResult;

	private RealtimeParticale m_kUseOrichalconEffects;

	private GameObject m_kNotEnoughGoldObject;

	/// <summary>
	/// Gold cost multiplier from party equipment; 1 means no reduction. Set on READY and reused
	/// when building item data on ITEM_SELECTED.
	/// </summary>
	private float m_fReduceCost;

	/// <summary>
	/// True between press-down and release of an orichalcon button; Update does nothing while
	/// false.
	/// </summary>
	private bool m_bPressed;

	private float m_fPressTime;

	/// <summary>
	/// Values are list indices into m_dicOrichalconLabelObject, so COUNT is 0 and DISABLE is 3.
	/// </summary>
	private enum EOrichalconLabelObjectKind
	{
		COUNT,
		COST,
		RATE,
		DISABLE
	}

	public ItemData CurrentSelectedItem
	{
		get { return m_kSelectedItem; }
	}

	public BlacksmithShopState_Enchant(EBlacksmithShopState eBlacksmithState, Transform kRootTran, BlacksmithShopUiLayer kUiLayer, UI_BlacksmithShop_PartySlot kUiPartySlot, DelegateSetState delegateFunc)
		: base(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, delegateFunc)
	{
		// Builds the per-class label table; each list must follow the index order of
		// EOrichalconLabelObjectKind.
		Dictionary<EOrichalconClass, List<EBlacksmithShopObject>> kLabelObject = new Dictionary<EOrichalconClass, List<EBlacksmithShopObject>>();
		kLabelObject.Add(EOrichalconClass.ORICHALCON_BOTTOM,
						new List<EBlacksmithShopObject>() {
							EBlacksmithShopObject.LB_ORICHALCON_BOTTOM_COUNT,
							EBlacksmithShopObject.LB_ORICHALCON_BOTTOM_COST,
							EBlacksmithShopObject.LB_ORICHALCON_BOTTOM_RATE,
							EBlacksmithShopObject.BT_ORICHALCON_BOTTOM_DISABLE
						}
		);
		kLabelObject.Add(EOrichalconClass.ORICHALCON_MIDDLE,
						new List<EBlacksmithShopObject>() {
							EBlacksmithShopObject.LB_ORICHALCON_MIDDLE_COUNT,
							EBlacksmithShopObject.LB_ORICHALCON_MIDDLE_COST,
							EBlacksmithShopObject.LB_ORICHALCON_MIDDLE_RATE,
							EBlacksmithShopObject.BT_ORICHALCON_MIDDLE_DISABLE
						}
		);
		kLabelObject.Add(EOrichalconClass.ORICHALCON_HIGH,
						new List<EBlacksmithShopObject>() {
							EBlacksmithShopObject.LB_ORICHALCON_HIGH_COUNT,
							EBlacksmithShopObject.LB_ORICHALCON_HIGH_COST,
							EBlacksmithShopObject.LB_ORICHALCON_HIGH_RATE,
							EBlacksmithShopObject.BT_ORICHALCON_HIGH_DISABLE
						}
		);
		kLabelObject.Add(EOrichalconClass.ORICHALCON_HIGHEST,
						new List<EBlacksmithShopObject>() {
							EBlacksmithShopObject.LB_ORICHALCON_HIGHEST_COUNT,
							EBlacksmithShopObject.LB_ORICHALCON_HIGHEST_COST,
							EBlacksmithShopObject.LB_ORICHALCON_HIGHEST_RATE,
							EBlacksmithShopObject.BT_ORICHALCON_HIGHEST_DISABLE
						}
		);

        m_dicOrichalconLabelObject = kLabelObject;

		// RGB bytes converted to Unity's 0 to 1 range, used to colour an affordable cost in
		// EnableOrichalcon.
		COLOR_GOLD_TEXT = new Color(163 / 255f, 149 / 255f, 133 / 255f);

		m_fReduceCost = 1f;
	}

	protected override void InitState()
	{
		// Create
		m_kEnchant = new BlacksmithShopEnchant();
		m_kResult = new BlacksmithShopEnchantResult(this);
		// The sub menu receives the shared UI object table, so InitState must run after base has
		// filled m_dicUiObject.
		m_kSubMenu = new BlacksmithShopEnchantSubMenu(base.m_dicUiObject);

		// Functions
		m_dicOrichalconPressFunc = new Dictionary<string, OnOrichalconPress>();

		// Gameobject
		m_kNotEnoughGoldObject = m_dicUiObject[EBlacksmithShopObject.LB_ENCHANT_NOT_ENOUGH_GOLD];

		// Orichalcon button
		SetOrichalconButton(EBlacksmithShopObject.BT_ORICHALCON_BOTTOM,
			delegate()
			{
				this.OnOrichalcon(EOrichalconClass.ORICHALCON_BOTTOM);
			}
		);
		SetOrichalconButton(EBlacksmithShopObject.BT_ORICHALCON_MIDDLE,
			delegate()
			{
				this.OnOrichalcon(EOrichalconClass.ORICHALCON_MIDDLE);
			}
		);
		SetOrichalconButton(EBlacksmithShopObject.BT_ORICHALCON_HIGH,
			delegate()
			{
				this.OnOrichalcon(EOrichalconClass.ORICHALCON_HIGH);
			}
		);
		SetOrichalconButton(EBlacksmithShopObject.BT_ORICHALCON_HIGHEST,
			delegate()
			{
				this.OnOrichalcon(EOrichalconClass.ORICHALCON_HIGHEST);
			}
		);

		SetButton(EBlacksmithShopObject.BT_ENCHANT, OnEnchant);
		SetButton(EBlacksmithShopObject.BT_ENCHANT_RESULT_CONFIRM, m_kResult.Close);
		SetButton(EBlacksmithShopObject.BT_ENCHANT_BACK, OnBack);

		// Effects
		m_kUseOrichalconEffects = GetRealtimeParticle(EBlacksmithShopObject.FX_ENCHANT);
		// Stopped at start so the effect plays only after a successful orichalcon use.
		m_kUseOrichalconEffects.Stop();

		SetEnchantState(EBlacksmithShopEnchantState.LOAD);
	}

	protected override void ResetState()
	{ }

	protected override void OnState()
	{
		// Reset all data
		SetEnchantState(EBlacksmithShopEnchantState.READY);

		m_kSubMenu.SelectType(EEnchantSubMenuType.EQUIPMENTS);
		m_kNotEnoughGoldObject.SetActive(false);
	}

	/// <summary>
	/// Stores the new state and then runs that state's work; states not listed in the switch, such
	/// as NONE from OnClose, only change the stored value. bEnchantSuccess matters only for RESULT.
	/// </summary>
	public void SetEnchantState(EBlacksmithShopEnchantState eEnchantItemSlotState, bool bEnchantSuccess = false)
	{
		m_eEnchantItemSlotState = eEnchantItemSlotState;

		switch (m_eEnchantItemSlotState)
		{
			case EBlacksmithShopEnchantState.LOAD:
				break;

			case EBlacksmithShopEnchantState.READY:
				// Clears the selection before redrawing so the screen shows an empty slot.
				m_kSelectedItem = null;
				m_kEnchant.Reset();
				m_kEnchant.UpdateUserInfo();
				// Recomputes m_fReduceCost from the current party before the cost labels and the
				// enable checks are drawn.
				DefaultOrichalconCost();
				InitUserInfo();
				break;

			case EBlacksmithShopEnchantState.ITEM_SELECTED:
				m_kEnchant.Reset();
				m_kEnchant.UpdateUserInfo();

				// Expects m_kSelectedItem to be set already; OnSelectedItem assigns it before
				// switching to this state.
				ItemDataExtension kItemDataEx = m_kEnchant.MakeEnchantItemData(m_kSelectedItem, m_fReduceCost);
				
				UpdateEnchantInfo(kItemDataEx);
				break;

			case EBlacksmithShopEnchantState.ENCHANTING:
				// Sends the item's server id along with the orichalcon used so far; the reply
				// arrives later through OnResult.
				Dictionary<uint, long> kUsedOrichalcon = m_kEnchant.GetUsedOrichalcon();

				m_kNetworkSender.SendEnchantItem(m_kSelectedItem.m_lServerUniqueId, kUsedOrichalcon);
				break;

			case EBlacksmithShopEnchantState.RESULT:
				BlacksmithShopEnchantResult.EEnchantResult eEchantResult = (bEnchantSuccess == false) ? BlacksmithShopEnchantResult.EEnchantResult.FAILED : BlacksmithShopEnchantResult.EEnchantResult.SUCCESS;
				
				m_kResult.Result(eEchantResult, m_kSelectedItem);
				break;
		}
	}

	/// <summary>
	/// Sums the upgrade-price-reduction percentages of every non-empty party slot's item and turns
	/// them into a multiplier. For example, items giving 5 and 10 make 15, so the result is 1 - 15
	/// * 0.01 = 0.85; with no such items it returns 1.
	/// </summary>
	private float GetEnchantReduceCostAffect()
	{
		Dictionary<int, PartySlot> kPartySlots = m_kUiPartySlot.PartySlots;
		PartySlot kPartySlot = null;
		ItemStatus kEquipItem = null;

		float fReduceCost = 0f;
		bool bIsEmpty = false;

		foreach (var item in kPartySlots)
		{
			kPartySlot = item.Value;
			bIsEmpty = kPartySlot.IsEmpty();
			if (bIsEmpty == true)
			{
				continue;
			}

			kEquipItem = kPartySlot.GetItemStatus();
			fReduceCost += kEquipItem.GetAffectValue(eAffectCode.ITEM_UPGRADEPRICE_REDUCE);
		}

		fReduceCost = 1 - (fReduceCost * 0.01f);

		return fReduceCost;
	}

	/// <summary>
	/// Validates a newly chosen item in a fixed order: same item again, maximum enchant level,
	/// minimum gold, then any orichalcon owned. The first failure shows a one-button popup and
	/// leaves the current selection unchanged.
	/// </summary>
	protected override void OnSelectedItem(ItemData kItemData)
	{
		string kAlertMessage = string.Empty;
		// The value read from the enchant table at index 0 is the minimum gold a player needs
		// before any item can be registered.
		int iMinLowRate = (int)CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetLOW_ENCHANT_RATE(0);
		bool bIsEqualItemData = m_kEnchant.IsEqualItemData(kItemData);

        if(kItemData != null && kItemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
            TutorialManager.instance.Check_CompleteItemTutorialTutorial();

		// Choosing the item that is already loaded does nothing, so its orichalcon use is not
		// reset.
		if (bIsEqualItemData == true)
		{
			return;
		}

		// 강화제한.
		if( kItemData.enchantLevel >= kItemData.MaxLevel )
		{
		    kAlertMessage = "최대 강화된 아이템은 등록할 수 없습니다.";
			PopupManager.instance.ShowPopupOneButton(kAlertMessage, CDataManager.m_LocalText["ok"]);
			return;
		}

		// 골드부족.
		if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold < iMinLowRate)
		{
			kAlertMessage = "골드가 부족하여 아이템을 등록할 수 없습니다.";
			PopupManager.instance.ShowPopupOneButton(kAlertMessage, CDataManager.m_LocalText["ok"]);
			return;
		}

		// 오리하르콘등급별 갯수가 없음.
		if (m_kEnchant.OrichalconTotalCount == 0)
		{
			kAlertMessage = "강화재료(오리하르콘)가 부족하여 아이템을 등록할 수 없습니다.";
			PopupManager.instance.ShowPopupOneButton(kAlertMessage, CDataManager.m_LocalText["ok"]);
			return;
		}

		// 위에 모든 처리완료 후 아이템 선택처리.
		m_kNotEnoughGoldObject.SetActive(false);
		// The selection is stored only after every check has passed, and ITEM_SELECTED then reads
		// it.
		m_kSelectedItem = kItemData;
		SetEnchantState(EBlacksmithShopEnchantState.ITEM_SELECTED);
	}

	private void DefaultOrichalconCost()
	{
		Dictionary<EOrichalconClass, OrichalconEnchantData> kEnchantCost = null;
		EOrichalconClass eOrichalconClass = EOrichalconClass.ORICHALCON_BOTTOM;

		List<EBlacksmithShopObject> kLabelObject = null;

		// 강화시 골드 소모율(%) X.
		m_fReduceCost = GetEnchantReduceCostAffect();

		// 기본가격  입력.
		kEnchantCost = m_kEnchant.InsertOrichalconEnchantCost(m_fReduceCost);

		foreach (var item in m_dicOrichalconLabelObject)
		{
			eOrichalconClass = item.Key;
			kLabelObject = item.Value;

			// Writes the base cost of each class without the affordability colouring;
			// UpdateUserInfo then applies that through EnableOrichalcon.
			SetLabelNumber(kLabelObject[(int)EOrichalconLabelObjectKind.COST], (double)kEnchantCost[eOrichalconClass].Cost, false);
		}
	}

	/// <summary>
	/// Puts the item panel back to its empty look and shows orichalcon counts without rates.
	/// </summary>
	private void InitUserInfo()
	{
		// User info
		UpdateUserInfo(false);

		// Item slot
		SetActive(EBlacksmithShopObject.SP_ENCHANT_ITEM, false);
		ResetLabel(EBlacksmithShopObject.LB_ENCHANT_ITEM_NAME);
		ResetLabel(EBlacksmithShopObject.LB_ENCHANT_ITEM_LEVEL);
		ResetLabel(EBlacksmithShopObject.LB_ENCHANT_RATE);

		// Rate, sign
		SetActive(EBlacksmithShopObject.LB_ENCHANT_RATE_TEXT, false);

		// Abilities
		SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_ATT, false);
		SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_DEF, false);
		SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_HP, false);

		// Enchant result
		SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT, false);

		// Disable button
		SetActive(EBlacksmithShopObject.SP_ENCHANT_DISABLE, true);
	}

	/// <summary>
	/// Fills the item panel from the extended data; weapons show attack and armour pieces show
	/// defence and HP. Sub kinds not listed in the switch leave the slot, rate and ability widgets
	/// as they were.
	/// </summary>
	private void UpdateEnchantInfo(ItemDataExtension kItemDataEx)
	{
		// Item slot
		SetSprite(EBlacksmithShopObject.SP_ENCHANT_ITEM, kItemDataEx.Atlas, kItemDataEx.SpriteName);
		SetLabel(EBlacksmithShopObject.LB_ENCHANT_ITEM_NAME, kItemDataEx.ItemName, kItemDataEx.Grade);

		//결과강화수치.
		SetLabelEnchantLevel(EBlacksmithShopObject.LB_ENCHANT_ITEM_LEVEL, kItemDataEx.EnchantLv);

		switch (kItemDataEx.SubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_ITEM_ATT_VALUE, (double)kItemDataEx.Attack);
				SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_ITEM_ATT_AFTER, (double)kItemDataEx.AttackNext);

				// Item slot
				SetActive(EBlacksmithShopObject.SP_ENCHANT_ITEM, true);

				// Rate, sign
				SetActive(EBlacksmithShopObject.LB_ENCHANT_RATE_TEXT, true);

				// Abilities
				SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_ATT, true);
				SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_DEF, false);
				SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_HP, false);
				break;

			case ItemData.eITEM_SUB_KIND.HELMET:
			case ItemData.eITEM_SUB_KIND.CHEST:
			case ItemData.eITEM_SUB_KIND.GLOVES:
			case ItemData.eITEM_SUB_KIND.PANTS:
			case ItemData.eITEM_SUB_KIND.SHOES:
				SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_ITEM_DEF_VALUE, (double)kItemDataEx.Defence);
				SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_ITEM_DEF_AFTER, (double)kItemDataEx.DefenceNext);
				SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_ITEM_HP_VALUE, (double)kItemDataEx.Hp);
				SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_ITEM_HP_AFTER, (double)kItemDataEx.HpNext);

				// Item slot
				SetActive(EBlacksmithShopObject.SP_ENCHANT_ITEM, true);

				// Rate, sign
				SetActive(EBlacksmithShopObject.LB_ENCHANT_RATE_TEXT, true);

				// Abilities
				SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_ATT, false);
				SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_DEF, true);
				SetActive(EBlacksmithShopObject.UI_ENCHANT_ITEM_HP, true);
				break;
		}

		UpdateUserInfo(true);

		// Shows the success rate for the orichalcon used so far, which starts at its reset value.
		SetLabelPercent(EBlacksmithShopObject.LB_ENCHANT_RATE, m_kEnchant.EchantRateValue);

		// Disable button
		SetActive(EBlacksmithShopObject.SP_ENCHANT_DISABLE, true);
	}

	private void SetOrichalconButton(EBlacksmithShopObject eOrichalconButton, OnOrichalconPress delegateFunc)
	{
		UIButton kButton = GetComponent<UIButton>(eOrichalconButton);
		GameObject kBtnObject = kButton.gameObject;

		// Every orichalcon button shares the one OnPress listener, which tells them apart by
		// GameObject name.
		UIEventListener.Get(kBtnObject).onPress += OnPress;
		m_dicOrichalconPressFunc.Add(kBtnObject.name, delegateFunc);
	}

	/// <summary>
	/// Redraws the player's gold and, for every orichalcon class, its enable state and count;
	/// per-class rates appear only when bViewRate is true, meaning an item is selected.
	/// </summary>
	private void UpdateUserInfo(bool bViewRate)
	{
		OrichalconEnchantData kEnchantData = null;
		List<EBlacksmithShopObject> kLabelObject = null;

		// Current gold
		SetLabelNumber(EBlacksmithShopObject.LB_TOPINFO_GOLD, m_kEnchant.CurrentGold);

		// Orichalcon info
		foreach (EOrichalconClass eOrichalconClass in Enum.GetValues(typeof(EOrichalconClass)))
		{
			kEnchantData = m_kEnchant.GetOrichalconEchantData(eOrichalconClass);

			EnableOrichalcon(eOrichalconClass);

			// Count
			kLabelObject = m_dicOrichalconLabelObject[eOrichalconClass];
			EBlacksmithShopObject eLabelCount = kLabelObject[(int)EOrichalconLabelObjectKind.COUNT];
			SetLabelNumber(eLabelCount, (double)kEnchantData.Count);

			// Rate
			EBlacksmithShopObject eLabelRate = kLabelObject[(int)EOrichalconLabelObjectKind.RATE];

			if (bViewRate == true)
			{
				SetLabelPercent(eLabelRate, kEnchantData.Rate);
			}
			else
			{
				ResetLabel(eLabelRate);
			}
		}
	}

	/// <summary>
	/// Once a button has been held for longer than REFEAT_DELAY, calls the held handler every frame
	/// until release, because m_fPressTime is not advanced after each repeat.
	/// </summary>
	public override void Update()
	{
		if (m_bPressed == false)
		{
			return;
		}

		bool bCalledPressCondition;
		float fTime = Time.realtimeSinceStartup;

		bCalledPressCondition = (fTime - m_fPressTime) > REFEAT_DELAY;
		if (bCalledPressCondition == false)
		{
			return;
		}

		funcOrichalconPress();
	}

	public void SubMenuSelect(EEnchantSubMenuType eEnchantSubMenuType)
	{
		m_kSubMenu.SelectType(eEnchantSubMenuType);
	}

	/// <summary>
	/// A class is usable only with gold at or above its cost and a count above zero. An
	/// unaffordable cost is drawn struck through, and the disable overlay is shown whenever either
	/// condition fails.
	/// </summary>
	public void EnableOrichalcon(EOrichalconClass eOrichalconClass)
	{
		List<EBlacksmithShopObject> kLabelObject = m_dicOrichalconLabelObject[eOrichalconClass];

		EBlacksmithShopObject eLabelCost = kLabelObject[(int)EOrichalconLabelObjectKind.COST];
		EBlacksmithShopObject eDisableButton = kLabelObject[(int)EOrichalconLabelObjectKind.DISABLE];

		OrichalconEnchantData kOrichalconData = m_kEnchant.GetOrichalconEchantData(eOrichalconClass);
		bool bHaveEnoughGold = m_kEnchant.CurrentGold >= kOrichalconData.Cost;
		bool bHaveEnoughOrichalcon = (kOrichalconData.Count > 0);
		bool bEnable = bHaveEnoughGold && bHaveEnoughOrichalcon;

		if (bHaveEnoughGold == true)
		{
			SetLabelNumber(eLabelCost, (double)kOrichalconData.Cost, COLOR_GOLD_TEXT);
		}
		else
		{
			SetLabelNumberStraightLine(eLabelCost, kOrichalconData.Cost);
		}

		SetActive(eDisableButton, !bEnable);
	}

	/// <summary>
	/// Press-down picks the handler by sender name, stamps the time and fires it once at once;
	/// release clears both, so Update stops repeating.
	/// </summary>
	private void OnPress(GameObject kSender, bool bPressed)
	{
		m_bPressed = bPressed;

		if (m_bPressed == true)
		{
			funcOrichalconPress = m_dicOrichalconPressFunc[kSender.name];

			m_fPressTime = Time.realtimeSinceStartup;
			funcOrichalconPress();
		}
		else
		{
			funcOrichalconPress = null;

			m_fPressTime = 0f;
		}
	}

	/// <summary>
	/// Ignored unless an item is selected. SUCCESS refreshes the rate, this class's count and
	/// enable state, and the gold; NOT_ENOUGH_GOLD shows the warning object; any other result is
	/// ignored.
	/// </summary>
	private void OnOrichalcon(EOrichalconClass eOrichalconClass)
	{
		if (m_eEnchantItemSlotState != EBlacksmithShopEnchantState.ITEM_SELECTED)
		{
			return;
		}

		if(eOrichalconClass == EOrichalconClass.ORICHALCON_MIDDLE)
		{
			TutorialManager.instance.Check_CompleteItemTutorialTutorial();
		}

		EUseOrichalconResult eResult =  m_kEnchant.UseOrichalcon(eOrichalconClass);
		switch(eResult)
		{
		    case EUseOrichalconResult.SUCCESS :
		    {
		        SetLabelPercent(EBlacksmithShopObject.LB_ENCHANT_RATE, m_kEnchant.EchantRateValue);

				OrichalconEnchantData kOrichalconData = m_kEnchant.GetOrichalconEchantData(eOrichalconClass);
				EBlacksmithShopObject eLabelCount = m_dicOrichalconLabelObject[eOrichalconClass][(int)EOrichalconLabelObjectKind.COUNT];

				EnableOrichalcon(eOrichalconClass);

				SetLabelNumber(eLabelCount, (double)kOrichalconData.Count);
				SetLabelNumber(EBlacksmithShopObject.LB_TOPINFO_GOLD, m_kEnchant.CurrentGold);

				// Effects
				m_kUseOrichalconEffects.Play();

				// Enable button
				SetActive(EBlacksmithShopObject.SP_ENCHANT_DISABLE, false);
		    }
		    break;
		    case EUseOrichalconResult.NOT_ENOUGH_GOLD :
		    {
		        m_kNotEnoughGoldObject.SetActive(true);
		    }
		    break;
		}
	}

	/// <summary>
	/// Runs only with an item selected; the server request is sent by the ENCHANTING state.
	/// </summary>
	private void OnEnchant()
	{
		if (m_eEnchantItemSlotState != EBlacksmithShopEnchantState.ITEM_SELECTED)
		{
			return;
		}

		Dictionary<uint, long> kUsedOrichalcon = m_kEnchant.GetUsedOrichalcon();
	    
		TutorialManager.instance.Check_CompleteItemTutorialTutorial();

		SetEnchantState(EBlacksmithShopEnchantState.ENCHANTING);
	}

	/// <summary>
	/// A failed reply changes nothing. On success the new enchant level is stored, and if the item
	/// is equipped in a party slot, the equipped copy is updated and the wearer's attack, defence
	/// and HP are recalculated.
	/// </summary>
	public void OnResult(blame_messages.EnchantItemRepl kMessage)
	{
		if (kMessage.is_success == false)
		{
			return;
		}

		m_kSelectedItem.enchantLevel = kMessage.item.enchant_level;

		if (m_kSelectedItem.m_eState != blame_messages.ItemStatus.GRID_PARTY_EQUIP)
		{
			return;
		}

		PartySlot kSlotToEquipItem = m_kUiPartySlot.GetSlotToEquipItem(m_kSelectedItem);
		if (kSlotToEquipItem == null)
		{
			return;
		}

		CharacterBase kCharacter = kSlotToEquipItem.Character;
		DamageCalculationData kCalcData = kCharacter.damageCalculationData;

		ItemStatus kItem = kSlotToEquipItem.GetItemStatus();

		//착용 아이템 정보 업데이트.
		InGameItemManager.instance.SetLevelUpItem(m_kSelectedItem, kItem);

		//다시 데미지 계산.
		kCalcData.CharacterItemAttack(kItem);

		kCalcData.CharacterItemDefense(kItem);
		kCalcData.SetDefenseAddValues();
		kCalcData.SetDefenseValues();

		kCalcData.CharacterItemHp(kItem);
		kCalcData.SetHpAddValues();
		kCalcData.SetHpValues();
	}

	private void OnBack()
	{
		SetState(EBlacksmithShopState.MAIN_MENU);
	}

	protected override void OnClose()
	{
		// All reset
		m_kEnchant.Reset();
		// NONE has no case in SetEnchantState, so this only blocks OnOrichalcon and OnEnchant
		// until the next OnState.
		SetEnchantState(EBlacksmithShopEnchantState.NONE);
	}

	protected override void OnDestroy()
	{
		m_kEnchant = null;
		m_kSubMenu = null;
		m_kSelectedItem = null;

		m_dicOrichalconLabelObject.Clear();
		m_dicOrichalconPressFunc.Clear();
	}
}
