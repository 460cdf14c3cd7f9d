/*
 * Drives an equipment panel that shows ten equipped-item slots beside a scrollable list of
 * computed character stats. Show activates the object, enters the DETAIL state and calls Init,
 * which rebuilds the stat rows from the selected party slot's damage data and binds each slot to
 * the item currently equipped in it. Clicking a slot moves the panel to the ITEM state and opens
 * an item popup. ClickClose, which the Escape key also fires, steps back one level: from ITEM to
 * DETAIL, or from DETAIL it slides the panel out through Hide and then runs the close callback
 * given to Show. Awake must run before any of this, because it builds the slot list and finds the
 * scroll view that later calls rely on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class UI_InventoryEquipments : MonoBehaviour
{
	/// <summary>
	/// View state that ClickClose reads to decide how far one close step goes. NONE means hidden or
	/// closing, DETAIL is the stat view, and ITEM means an item popup is open; ClickClose treats
	/// MAX the same as ITEM.
	/// </summary>
	private enum eSTATE : byte
    {
        NONE,
        DETAIL,
        ITEM,
        MAX
    }
    
    private eSTATE m_eSTATE;
    /// <summary>
    /// Off-screen local position where both tweened panels rest while hidden. Both slide-out tweens
    /// end here, and an immediate Hide snaps the panels straight to it.
    /// </summary>
    private readonly Vector3 START_POS = new Vector3(900, 0, 0);
    /// <summary>
    /// Set by Show and passed as the finish callback when ClickClose hides the panel, so it runs
    /// only after the slide-out completes.
    /// </summary>
    protected System.Action m_onCallbackClose = null;
    
    private Transform m_tfCharacterPanel;
    private TweenPosition m_TweenPositionCharacter;
	private Transform m_tfDetailInfoPanel;
    private TweenPosition m_TweenPositionDetailInfo;
    
    private GameObject m_goCharacter = null;
	private CharacterBase m_InvenCBase;
    private Transform m_trCharacterPosition;
	/// <summary>
	/// Kept from the last Init so that Refresh can rebuild the slots with the same click handler.
	/// </summary>
	protected ClickEquipedItem m_clickEquipedItem;
    private UIScrollView m_uiScrollViewDetailInfo;
	
	private UI_MyCharacterItemInfo m_uiMyCharacterItemInfo;
    private Transform uiDetailInfo;
	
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
	
	private ItemData m_SelectedItem;

    /// <summary>
    /// Rows computed by SetDetailCharacterInfo. The list is cleared and refilled on every call,
    /// then copied by index into the pooled row components.
    /// </summary>
    private List<DetailInfoText> m_DetailInfoTextLists = new List<DetailInfoText>();
	
	/// <summary>
	/// Ten slot components in child order Sp_Slot1 to Sp_Slot10. RefreshItemInfo maps an item to
	/// index ItemSubKind minus one, so the order InitSlot fills them in, helmet first through
	/// earring, must agree with that mapping.
	/// </summary>
	protected List<UI_Inventory_EquipedSlot> m_slots = new List<UI_Inventory_EquipedSlot>();
    /// <summary>
    /// Pool of row components for the stat list. It only grows; rows beyond the current list length
    /// are deactivated rather than destroyed.
    /// </summary>
    private List<UI_MyCharacterInfo_Contents> m_uiMyCharacterInfoContents = new List<UI_MyCharacterInfo_Contents>();
    #region Define
    /// <summary>
    /// One stat row as handed to UI_MyCharacterInfo_Contents.Set. Section headers put the localized
    /// total word in total and use backgroundColor, spacer rows leave every string empty, and this
    /// class always leaves current empty.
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
            background = _background;
            name = _name;
            current = _current;
            total = _total;
            color = _color;
        }
    }
    /// <summary>
    /// Handler that a slot click forwards its item to; Show supplies one that opens the item popup.
    /// </summary>
    public delegate void ClickEquipedItem(ItemData itemData);
    #endregion
    public List<UI_Inventory_EquipedSlot> Slots
    {
        get { return m_slots; }
    }
    private void Awake()
    {
        // Adds a slot component to Sp_Slot1 through Sp_Slot10 under UI_Slot, in that order, so the
        // list index equals the slot number minus one. A missing child makes the .gameObject
        // access throw.
        for (int i = 1; i <= 10; ++i)
		{
            UI_Inventory_EquipedSlot slot = transform.FindChild("UI_Slot/Sp_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			m_slots.Add(slot);
		}
        m_uiScrollViewDetailInfo = transform.FindChild("DetailInfo/UI_ScrollView/UI_Info/Tb_Info/ScrollView").GetComponent<UIScrollView>();

        // Starts hidden until Show reactivates it. While inactive, Update does not run, so Escape
        // is ignored.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Escape acts like the close button, so each press steps back exactly one state level.
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            ClickClose();
        }
    }

    public void Show(System.Action _onClose)
    {
        bool activeSelf = gameObject.activeSelf;
        
        gameObject.SetActive(true);
        
        m_onCallbackClose = _onClose;
        
        // DETAIL is set before Init, so a close during or right after the rebuild hides the whole
        // panel.
        m_eSTATE = eSTATE.DETAIL;

        // Each slot invokes this handler. It switches to ITEM so the next close step returns to
        // DETAIL, creates the item popup through SceneManager, stores it on the inventory UI, and
        // shows it with the equip, sell and decomposition buttons blocked and comparison off.
        Init((itemData) =>
        {
            m_eSTATE = eSTATE.ITEM;
            
            InGameManager.instance.m_uiInven.m_ItemPopup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
            InGameManager.instance.m_uiInven.m_ItemPopup.Init(itemData, new UI_Inventory_ItemPopup.eBUTTON[] 
			{
                UI_Inventory_ItemPopup.eBUTTON.EQUIP_BLOCK, 
                UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
                UI_Inventory_ItemPopup.eBUTTON.DECOMPOSITION_BLOCK
			}, UI_Inventory_ItemPopup.eCOMPARE.OFF);
        });
    }

    /// <summary>
    /// The immediate path deactivates the panel, snaps both panels to START_POS, resets the state,
    /// hides any open item info and runs _onFinish at once. The animated path runs two chained
    /// 0.2-second tweens, detail panel first and then character panel, and runs _onFinish only at
    /// the end of the second.
    /// </summary>
    public void Hide(bool _immediate = false, System.Action _onFinish = null)
    {
        // Returns early when already hidden, so _onFinish is not called in that case.
        if (gameObject.activeSelf == false)
            return;

        if (_immediate == true)
        {
            gameObject.SetActive(false);

            m_TweenPositionCharacter.transform.localPosition = START_POS;
            m_TweenPositionDetailInfo.transform.localPosition = START_POS;
            
            m_eSTATE = eSTATE.NONE;
            
            if (m_uiMyCharacterItemInfo != null && m_uiMyCharacterItemInfo.gameObject.activeSelf)
                m_uiMyCharacterItemInfo.Hide(true);

            if (_onFinish != null)
                _onFinish();
        }
        else
        {
            // The state becomes NONE before the animation starts, so ClickClose or Escape during
            // the slide-out returns early instead of starting a second Hide.
            m_eSTATE = eSTATE.NONE;

            if (m_uiMyCharacterItemInfo != null && m_uiMyCharacterItemInfo.gameObject.activeSelf)
                m_uiMyCharacterItemInfo.Hide(true);

            // Both panels are first snapped to their on-screen positions so each tween starts from
            // a known place even if an earlier tween was interrupted.
            m_TweenPositionCharacter.transform.localPosition = new Vector3(-148f, 0, 0);
            m_TweenPositionDetailInfo.transform.localPosition = new Vector3(361f, 0, 0);

            // The character tween stays disabled while the detail panel slides out and is only
            // enabled in the first completion callback, so the two panels leave one after the
            // other.
            m_TweenPositionCharacter.enabled = false;
            m_TweenPositionDetailInfo.enabled = true;
            // Slides the detail panel from x=361 to START_POS, x=900, over 0.2 seconds. The panel
            // is deactivated only inside the nested callback, once both tweens have finished.
            UI_Menu.PlayTweenPosition(m_TweenPositionDetailInfo, new Vector3(361f, 0, 0), START_POS, delegate ()
            {
                m_TweenPositionDetailInfo.enabled = false;
                m_TweenPositionDetailInfo.transform.localPosition = START_POS;

                m_TweenPositionCharacter.enabled = true;
                UI_Menu.PlayTweenPosition(m_TweenPositionCharacter, new Vector3(-148f, 0, 0), START_POS, delegate ()
                {
                    m_TweenPositionCharacter.enabled = false;
                    m_TweenPositionCharacter.transform.localPosition = START_POS;

                    gameObject.SetActive(false);

                    if (_onFinish != null)
                        _onFinish();
                }, 0.2f);

            }, 0.2f);
        }
    }
	
	/// <summary>
	/// Does nothing unless the item info view is showing. Otherwise it re-initialises that view
	/// with sell-block and upgrade buttons and Refresh as its callback, then redraws the matching
	/// slot's jewel display.
	/// </summary>
	public void RefreshItemInfo(ItemData item)
    {
        UI_Inventory_ItemPopup.eBUTTON[] ButtonEnumList = { UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK, UI_Inventory_ItemPopup.eBUTTON.UPGRADE }; // 버튼 기능 정의~!

        if (m_uiMyCharacterItemInfo.gameObject.activeSelf)
        {
            m_uiMyCharacterItemInfo.Init(item, ButtonEnumList, UI_Inventory_ItemPopup.eCOMPARE.OFF, Refresh);

			// Converts the sub kind to a slot index. Sub kind 1 maps to slot 0, and values outside
			// 1 to 10 (the slot count) skip the slot refresh.
			int slotsIndex = (int) item.ItemSubKind-1;
			if(slotsIndex >= 0 && slotsIndex < m_slots.Count)
            {
				m_slots[slotsIndex].RefreshItemByJewel(item);
            }
        }
    }

    public ItemData GetSelectedItem()
    {
        return m_SelectedItem;
    }
	
	
	public void ClickClose()
    {
        if (m_eSTATE == eSTATE.NONE)
        {
            return;
        }
        else if (m_eSTATE == eSTATE.ITEM || m_eSTATE == eSTATE.MAX)
        {
            // Closing from an item popup only hides the item info and returns to the stat view;
            // the panel itself stays open.
            m_eSTATE = eSTATE.DETAIL;

            m_uiMyCharacterItemInfo.Hide();
        }
        else
        {
            // From DETAIL, hides the whole panel with animation and passes the callback stored by
            // Show to run when it finishes.
            m_eSTATE = eSTATE.NONE;
            Hide(false, m_onCallbackClose);
        }
    }

    /// <summary>
    /// Stores the handler for later Refresh calls, then rebuilds the stat rows and slot bindings
    /// from current inventory data. Repeat calls reuse the pooled rows instead of creating new
    /// ones.
    /// </summary>
    public virtual void Init(ClickEquipedItem clickEquipedItem)
    {
        m_clickEquipedItem = clickEquipedItem;
        InitInfo();
        InitSlot(clickEquipedItem);
    }
    /// <summary>
    /// Reruns Init with the stored handler. RefreshItemInfo passes it to the item info view so that
    /// changes made there redraw this panel.
    /// </summary>
    public void Refresh()
    {
        Init(m_clickEquipedItem);
    }
    private void InitInfo()
    {
        SetDetailCharacterInfo();
    }
    protected virtual void InitSlot(ClickEquipedItem clickEquipedItem)
    {
		// Reads the equipped item for each of the ten sub kinds by key before binding any slot.
		EquipedItems equipedItems = InGameManager.instance.m_uiInven.GetEquipedItems();
		ItemData helmet = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.HELMET];
		ItemData chest = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.CHEST];
		ItemData gloves = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.GLOVES];
		ItemData pants = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.PANTS];
		ItemData shoes = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.SHOES];
		ItemData handRight = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
		ItemData handLeft = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_LEFT];
		ItemData necklace = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.NECKLACE];
		ItemData ring = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.RING];
		ItemData earring = equipedItems.m_dicItems[ItemData.eITEM_SUB_KIND.EARRING];

        // Computed once from the equipped items and shared by every IsSet call below, so each slot
        // gets its set flag.
        List<int> setItemIndexes = InventoryManager.instance.GetSetItemIndexs(equipedItems);

		// Each lambda captures its own local, so a click passes the item as read during this Init.
		// Later equipment changes show only after Init or Refresh runs again.
		m_slots[0].Init(helmet, () =>
		{
			clickEquipedItem(helmet);
		}, InventoryManager.instance.IsSet(setItemIndexes, helmet));

		m_slots[1].Init(chest, () =>
		{
			clickEquipedItem(chest);
		}, InventoryManager.instance.IsSet(setItemIndexes, chest));

		m_slots[2].Init(gloves, () =>
		{
			clickEquipedItem(gloves);
		}, InventoryManager.instance.IsSet(setItemIndexes, gloves));

		m_slots[3].Init(pants, () =>
		{
			clickEquipedItem(pants);
		}, InventoryManager.instance.IsSet(setItemIndexes, pants));

		m_slots[4].Init(shoes, () =>
		{
			clickEquipedItem(shoes);
		}, InventoryManager.instance.IsSet(setItemIndexes, shoes));

		m_slots[5].Init(handRight, () =>
		{
			clickEquipedItem(handRight);
		}, InventoryManager.instance.IsSet(setItemIndexes, handRight));

		m_slots[6].Init(handLeft, () =>
		{
			clickEquipedItem(handLeft);
		}, InventoryManager.instance.IsSet(setItemIndexes, handLeft));

		m_slots[7].Init(necklace, () =>
		{
			clickEquipedItem(necklace);
		}, InventoryManager.instance.IsSet(setItemIndexes, necklace));

		m_slots[8].Init(ring, () =>
		{
			clickEquipedItem(ring);
		}, InventoryManager.instance.IsSet(setItemIndexes, ring));

		m_slots[9].Init(earring, () =>
		{
			clickEquipedItem(earring);
		}, InventoryManager.instance.IsSet(setItemIndexes, earring));
    }
    /// <summary>
    /// The goCharacter argument is used only when no player name matches; in that case it must be
    /// non-null, because the lines after the loop use it directly.
    /// </summary>
    private void InitCharacter(GameObject goCharacter)
    {
        PlayerInfo _myinfo = UI_Menu.GetCurrPlayerInfo();

        // Any earlier preview model for this job type is found by its "_InvevChar" name and
        // destroyed, so repeat calls do not stack models.
        Transform _character = m_trCharacterPosition.FindChild(_myinfo.jobType + "_InvevChar");
        if (_character != null)
        {
            UnityEngine.Object.DestroyObject(_character.gameObject);
        }

        for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
        {
            // The first entry whose name matches the currently playing character wins, and the
            // loop stops there.
            if (PlayerManager.instance.m_PlayerInfo[i].strName.Equals(UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName))
            {
                goCharacter = CharacterFactory.CreateCharacter(PlayerManager.instance.m_PlayerInfo[i], SceneManager.eMAP_CREATE_TYPE.UI);
                break;
            }
        }

        _character = goCharacter.transform;

        goCharacter.name = _myinfo.jobType + "_InvevChar";
        m_InvenCBase = goCharacter.GetComponent<CharacterBase>();
        m_InvenCBase.SetCharEffectBone(_character); // 버프타격용.
		

        // Parents the model under the character anchor, resets its position and scale, and turns
        // it 180 degrees about Y.
        _character.SetParent(m_trCharacterPosition);
        _character.localPosition = Vector3.zero;
        _character.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
        _character.localScale = Vector3.one;

        // Moves the model and all its children to the UIMenu layer.
        UI_Menu.ChangeLayersRecursively(_character, LayerMask.NameToLayer("UIMenu"));
    }

    private void SetDetailCharacterInfo()
    {
		// Every figure below comes from the currently selected party slot's character, except the
		// two combo speed values, which are read from the MYPLAYER_INDEX player.
		PartySlot partySlot = InGameManager.instance.m_uiInven.GetSelectedPartySlot();
		CharacterBase cBase = partySlot.Character;
		DamageCalculationData _pdamage = cBase.damageCalculationData;

		ItemStatus itemStatus = partySlot.GetItemStatus();
        float totalAttack = 0;
        float totalDefence = 0;
        double totalHp = 0;
        // Item attack, defence and HP stay zero when the party slot has no item status.
        if (itemStatus != null)
        {
		    totalAttack = itemStatus.attack;
		    totalDefence = itemStatus.fTOTAL_ITEM_DEFENSE;
		    totalHp = itemStatus.hp;
        }
        ISummonAbilities summonAbilities = PlayerManager.instance.GetPlayerSummonAbilities();
        SummonAbilityData summonAbilityData = summonAbilities.GetSummonAbilityData();
		
		double _TOTAL_AD, _ADD, _RATIO, statValue = 0;
        double SUMMON_ATTACK = 0, SUMMON_DEFENSE = 0, SUMMON_CRITICAL_RATE = 0, SUMMON_CRITICAL_POWER_RATIO = 0;

        m_DetailInfoTextLists.Clear();

        Color backgroundColor = new Color32(121, 116, 104, 255);
        Color titleColor = new Color32(167, 159, 139, 255);

        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["attack"], string.Empty, CDataManager.m_LocalText["total"], backgroundColor));
        // Summon ability bonuses apply only to warriors and wizards. Other character types keep
        // zero here, which adds nothing to the ratios below and leaves out the summon section.
        if (cBase.m_CharacterType == eCharacter.eWarrior || cBase.m_CharacterType == eCharacter.eWizard)
        {
            SUMMON_ATTACK = summonAbilityData.CharTotalAttack;
            SUMMON_DEFENSE = summonAbilityData.CharTotalDefense;
            SUMMON_CRITICAL_RATE = summonAbilityData.CharTotalCriticalRate;
            SUMMON_CRITICAL_POWER_RATIO = summonAbilityData.CharTotalCriticalPower;
        }

        // Flat attack is the base value, plus the add and increase values, plus the average of the
        // fixed item min and max. For example, 100 + 20 + 10 + (4 + 6) / 2 = 135; with ratios of
        // 10 + 15 + 5 = 30 percent, the total is 135 × 1.3 = 175.5.
        _ADD = _pdamage.nCHAR_BASE_PHYSICAL_ATTACK + _pdamage.fTOTAL_PHYSICAL_ATTACK_ADD + _pdamage.fINC_ATTACK + (_pdamage.fITEM_FIX_ATTACK_MIN + _pdamage.fITEM_FIX_ATTACK_MAX) / 2.0f;
        _RATIO = _pdamage.dSUMMONATTRIBUTE_ATTACK_RATIO + _pdamage.fTOTAL_PHYSICAL_ATTACK_RATIO + SUMMON_ATTACK;
        _TOTAL_AD = _ADD * (1 + (_RATIO) * 0.01);
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["TotalAttack"], string.Empty, UI_Menu.NumToUnitStr(_TOTAL_AD), titleColor));

        statValue = _pdamage.nCHAR_BASE_PHYSICAL_ATTACK;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["CharacterBaseAttack"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        statValue = totalAttack;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["weapon_attack"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        statValue = _pdamage.fINC_ATTACK;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["rebirthShopAttack"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        statValue = _RATIO;
        // The ratio is a percentage sum, shown beside the total it was applied to.
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["addAttackPercent"], string.Empty, string.Format("{0:F0}%", UI_Menu.NumToUnitStr(statValue)), titleColor));

        m_DetailInfoTextLists.Add(new DetailInfoText(false, string.Empty, string.Empty, string.Empty, titleColor));

        statValue = _pdamage.fPVP_ATTACK_VALUE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["PVPAttackPercent"], string.Empty, string.Format("{0:F2}%", UI_Menu.NumToUnitStr(statValue)), titleColor));

        // Critical rate and dodge are formatted directly with two decimals rather than through
        // NumToUnitStr.
        statValue = _pdamage.fTOTAL_CRITICAL_RATE + _pdamage.dSUMMONATTRIBUTE_CRITICAL_RATE_RATIO + SUMMON_CRITICAL_RATE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["critical_rate"], string.Empty, string.Format("{0:F2}%", statValue), titleColor));

        statValue = _pdamage.fTOTAL_CRITICL_POWER_ADD;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["critical_power"], string.Empty, string.Format("{0:F2}%", UI_Menu.NumToUnitStr(statValue)), titleColor));


        statValue = _pdamage.fTOTAL_CRITICAL_POWER_RATIO + _pdamage.dSUMMONATTRIBUTE_CRITICAL_POWER_RATIO + SUMMON_CRITICAL_POWER_RATIO;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["critical_powerRatio"], string.Empty, string.Format("{0:F2}%", UI_Menu.NumToUnitStr(statValue)), titleColor));

        m_DetailInfoTextLists.Add(new DetailInfoText(false, string.Empty, string.Empty, string.Empty, titleColor));
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["defense"], string.Empty, CDataManager.m_LocalText["total"], backgroundColor));

        // Total defence starts from fTOTAL_DEFENSE_ADD alone; the base and armour values are
        // listed as separate rows. For example, add 200 with a ratio of 25 gives 200 × 1.25 = 250.
        _ADD = _pdamage.fTOTAL_DEFENSE_ADD;
        _RATIO = (_pdamage.fTOTAL_DEFENSE_RATIO + _pdamage.dSUMMONATTRIBUTE_DEFENSE_RATIO + SUMMON_DEFENSE);
        _TOTAL_AD = _ADD * (1 + (_RATIO) * 0.01f);
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["TotalDefense"], string.Empty, UI_Menu.NumToUnitStr(_TOTAL_AD), titleColor));

        statValue = _pdamage.nCHAR_BASE_PHYSICAL_DEFENSE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["CharacterBaseDefense"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        statValue = totalDefence;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["armor_defense"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        statValue = _pdamage.fINC_DEFENSE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["rebirthShopDefense"], string.Empty, string.Format("{0:F2}", UI_Menu.NumToUnitStr(statValue)), titleColor));

        statValue = _RATIO;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["addDefensePercent"], string.Empty, string.Format("{0:F2}%", UI_Menu.NumToUnitStr(statValue)), titleColor));

        m_DetailInfoTextLists.Add(new DetailInfoText(false, string.Empty, string.Empty, string.Empty, titleColor));
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["status_hp"], string.Empty, CDataManager.m_LocalText["total"], backgroundColor));
        // HP uses the same add-times-ratio pattern: add 1000 with a ratio of 10 gives 1100.
        _ADD = _pdamage.fTOTAL_HP_ADD;
        _RATIO = _pdamage.dTOTAL_HP_RATIO;
        _TOTAL_AD = _ADD * (1 + (_RATIO) * 0.01f);
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["Total_Hp"], string.Empty, UI_Menu.NumToUnitStr(_TOTAL_AD), titleColor));

        statValue = _pdamage.nCHAR_BASE_PHYSICAL_HP;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["BaseStatus_hp"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        // The item HP row combines the item status HP with fPHYSICAL_MAXHP_UP_ADD.
        statValue = totalHp + _pdamage.fPHYSICAL_MAXHP_UP_ADD;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["ItemStatus_Hp"], string.Empty, UI_Menu.NumToUnitStr(statValue), titleColor));

        statValue = _pdamage.fINC_HP;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["rebirthShopHp"], string.Empty, string.Format("{0:F2}", UI_Menu.NumToUnitStr(statValue)), titleColor));

        statValue = _RATIO;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["status_hp_Percent"], string.Empty, string.Format("{0:F2}%", UI_Menu.NumToUnitStr(statValue)), titleColor));

        m_DetailInfoTextLists.Add(new DetailInfoText(false, string.Empty, string.Empty, string.Empty, titleColor));

        statValue = _pdamage.fPVP_DEFENSE_VALUE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["PVPDefensePercent"], string.Empty, string.Format("{0:F2}%", UI_Menu.NumToUnitStr(statValue)), titleColor));

        statValue = _pdamage.fTOTAL_DODGE + _pdamage.dSUMMONATTRIBUTE_DODGE_RATIO;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["dodge_rate"], string.Empty, string.Format("{0:F2}%", statValue), titleColor));

        m_DetailInfoTextLists.Add(new DetailInfoText(false, string.Empty, string.Empty, string.Empty, titleColor));

        statValue = _pdamage.fTOTAL_DEBUFF_RESIST;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["addResistPercent"], string.Empty, string.Format("{0:F2}%", statValue), titleColor));

        statValue = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase.damageCalculationData.fCOMBOMOVE_SPEED;
        _ADD = _pdamage.fTOTAL_MOVESPEED_ADD;
        // Move speed is shown as the percentage sum of the combo value, the total ratio and the
        // summon attribute ratio; for example, 5 + 10 + 3 shows 18.00%. This is the only row
        // created with its background flag set.
        _RATIO = statValue + _pdamage.fTOTAL_MOVESPEED_RATIO + _pdamage.dSUMMONATTRIBUTE_RUN_SPEED_RATIO;
        m_DetailInfoTextLists.Add(new DetailInfoText(true, CDataManager.m_LocalText["addMoveSpeedPercent"], string.Empty, string.Format("{0:F2}%", _RATIO), titleColor));

        statValue = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase.damageCalculationData.fCOMBOATTACK_SPEED;
        _ADD = _pdamage.fTOTAL_ATTACKSPEED_ADD;
        // Attack speed uses the same three-part sum as move speed, built from the attack-speed
        // fields.
        _RATIO = statValue + _pdamage.fTOTAL_ATTACKSPEED_RATIO + _pdamage.dSUMMONATTRIBUTE_ATT_SPEED_RATIO;
        m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["addAttackSpeedPercent"], string.Empty, string.Format("{0:F2}%", _RATIO), titleColor));

        m_DetailInfoTextLists.Add(new DetailInfoText(false, string.Empty, string.Empty, string.Empty, titleColor));
        // The summon section shows each SUMMON_* bonus as a raw number with a percent sign.
        if (cBase.m_CharacterType == eCharacter.eWarrior || cBase.m_CharacterType == eCharacter.eWizard)
        {
            m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["summon_add_ability"], string.Empty, CDataManager.m_LocalText["total"], backgroundColor));
            statValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
            m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["summon_add_attack"], string.Empty, string.Format("{0}%", SUMMON_ATTACK), titleColor));

            statValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
            m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["summon_add_defense"], string.Empty, string.Format("{0}%", SUMMON_DEFENSE), titleColor));

            statValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
            m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["summon_critical_rate"], string.Empty, string.Format("{0}%", SUMMON_CRITICAL_RATE), titleColor));

            statValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
            m_DetailInfoTextLists.Add(new DetailInfoText(false, CDataManager.m_LocalText["summon_critical_power"], string.Empty, string.Format("{0}%", SUMMON_CRITICAL_POWER_RATIO), titleColor));
        }
        
        // The row pool grows whenever the list is longer than the pool. The template object is reused as row 0
        // and cloned for every later row. The loop below relies on each cloned row keeping the
        // component added here.
        if (m_uiMyCharacterInfoContents.Count < m_DetailInfoTextLists.Count)
		{
            // The template row already placed under Grid is both the first pooled row and the
            // source of every clone.
            GameObject obj = transform.FindChild("DetailInfo/UI_ScrollView/UI_Info/Tb_Info/ScrollView/Grid/MyCharacterInfo_Contents").gameObject;
            if (obj.GetComponent<UI_MyCharacterInfo_Contents>() == null)
                obj.AddComponent<UI_MyCharacterInfo_Contents>();

            Transform target = obj.transform;
            Transform parent = target.parent;

            for (int i = m_uiMyCharacterInfoContents.Count; i < m_DetailInfoTextLists.Count; ++i)
            {
                // The index is 0 only when the pool is empty; then the template itself becomes row
                // 0. For example, an empty pool and 30 rows give the template plus 29 clones, and
                // a later 32-row list adds two more clones.
                if (i > 0)
                    target = Instantiate(obj, parent).transform;
                // Each new row's local position and scale are reset after it is placed under the
                // Grid parent.
                target.localPosition = Vector3.zero;
                target.localScale = Vector3.one;

                m_uiMyCharacterInfoContents.Add(target.gameObject.GetComponent<UI_MyCharacterInfo_Contents>());
            }
        }

        // This takes the larger of the list and pool sizes, which after the growth step is always
        // the pool size. For example, with a pool of 32 and 28 rows, rows 28 to 31 are hidden.
        int infoListMaxCount = (m_DetailInfoTextLists.Count <= m_uiMyCharacterInfoContents.Count) ? m_uiMyCharacterInfoContents.Count : m_DetailInfoTextLists.Count;
        for (int i = 0; i < infoListMaxCount; ++i)
        {
            if (m_DetailInfoTextLists.Count <= i)
            {
                m_uiMyCharacterInfoContents[i].GameobjectSetActive(m_uiMyCharacterInfoContents[i].gameObject, false);
                continue;
            }

            m_uiMyCharacterInfoContents[i].GameobjectSetActive(m_uiMyCharacterInfoContents[i].gameObject, true);

            DetailInfoText detailInfo = m_DetailInfoTextLists[i];
            m_uiMyCharacterInfoContents[i].Set(detailInfo.background, detailInfo.name, detailInfo.current, detailInfo.total, detailInfo.color);
        }

        // Moves the scroll view back to its start position so a rebuilt list is not left scrolled
        // past its new end.
        m_uiScrollViewDetailInfo.ResetPosition();
    }
}
