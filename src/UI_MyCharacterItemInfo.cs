/*
 * Fills and animates a detail panel for one item. Init stores the item, button flags, compare mode
 * and refresh callback, then each Init helper finds child widgets by path and passes them to
 * inherited fill methods. The jewel, equip and sell click handlers are rebound on every Init and
 * call Refresh afterwards, which reruns Init with the stored values and then invokes the stored
 * refresh callback. Show slides the panel from START_POS to the origin and records the close
 * callback. Hide either deactivates at once or slides out first, and both paths reactivate the
 * player's weapon effect objects before running the finish callback.
 */
using UnityEngine;

public class UI_MyCharacterItemInfo : UI_Inventory_ItemPopup
{
    /// <summary>
    /// Assigned only by Init; Refresh and the change-jewel button read it to rebuild or act on the
    /// item currently shown.
    /// </summary>
    public ItemData					selectedItem												{ get; private set; }
    /// <summary>
    /// Set by Show and handed to Hide by ClickClose, so the close button runs whatever callback the
    /// most recent effective Show supplied.
    /// </summary>
    private System.Action			m_onCallbackClose;
    /// <summary>
    /// Set by Init and invoked at the end of every Refresh, after the panel has been rebuilt.
    /// </summary>
    private System.Action			m_onCallbackRefresh;

    /// <summary>
    /// Kept together with compare so that Refresh can replay Init with exactly the arguments of the
    /// last call.
    /// </summary>
    public eBUTTON[]				buttonsOption												{ get; private set; }
    public eCOMPARE					compare														{ get; private set; }

    private Transform				m_tfThis;
    private TweenPosition			m_TweenPosition;
    /// <summary>
    /// Local position Show starts the slide-in from and the position Hide's animated path returns
    /// the panel to.
    /// </summary>
    private readonly Vector3		START_POS	= new Vector3(540, 0, 0);

    private void Awake()
    {
        m_tfThis = transform;
        // The cached tweener drives both the Show and Hide animations, so it must exist before
        // either is called.
        m_TweenPosition = UI_Menu.GetTweener<TweenPosition>(m_tfThis);

        m_tfThis.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>().Set(CDataManager.m_LocalText["item_info_en"], CDataManager.m_LocalText["item_info"], true, false);

        // Buttun
        Transform tfButtons = m_tfThis.FindChild("UI_Buttons");
        tfButtons.FindChild("Bt_Sell/Label").GetComponent<UILabel>().text               	= CDataManager.m_LocalText["sell"];
        tfButtons.FindChild("Sp_Sell_Block/Label").GetComponent<UILabel>().text			= CDataManager.m_LocalText["sell"];
        tfButtons.FindChild("Bt_Equip/Label").GetComponent<UILabel>().text					= CDataManager.m_LocalText["equip"];

		// Starting inactive matters because Show returns early when the object is already active.
		gameObject.SetActive(false);
    }

    /// <summary>
    /// Close
    /// </summary>
    private void ClickClose()
    {
        Hide(false, m_onCallbackClose);
    }

    /// <summary>
    /// Name
    /// </summary>
    private void InitName(ItemData itemdata)
    {
        UILabel lbName  = m_tfThis.FindChild("Sp_Name/Lb_Name").GetComponent<UILabel>();
		lbName.text = itemdata.ItemNameId;
    }

    /// <summary>
    /// Icon
    /// </summary>
    private void InitItemIcon(ItemData itemdata)
    {
        Transform tfIcon    = m_tfThis.FindChild("Sp_Item");
        UISprite spGrade    = tfIcon.FindChild("Sp_Grade").GetComponent<UISprite>();
        UISprite spIcon     = tfIcon.FindChild("Sp_Icon").GetComponent<UISprite>();
		UILabel spEnchant	= tfIcon.FindChild ("Sp_Toughen").GetComponent<UILabel> ();
        spEnchant.text = CDataManager.m_LocalText["level_short"];
		UILabel lbEnchant   = tfIcon.FindChild("Sp_Toughen/Lb").GetComponent<UILabel>();
        UILabel lbGrade     = tfIcon.FindChild("Lb_Grade").GetComponent<UILabel>();
        UILabel lbPosition  = tfIcon.FindChild("Lb_Position").GetComponent<UILabel>();
        UILabel lbSub       = tfIcon.FindChild("Lb_Sub").GetComponent<UILabel>();
        // The inherited overload fills the grade, icon, level, position and sub labels from the
        // item; the "level_short" text is written here first.
        InitItemIcon(spIcon, spGrade, lbGrade, lbEnchant, spEnchant,lbPosition, itemdata, lbSub);
    }

    /// <summary>
    /// Exp
    /// </summary>
    private void InitExp(ItemData itemdata)
    {
		Transform tfSlider  = m_tfThis.FindChild("Sl_Exp");
		UISlider slider		= tfSlider.GetComponent<UISlider>();
		UILabel lbExp       = tfSlider.FindChild("Lb_Exp").GetComponent<UILabel>();

		// The inherited InitToughen fills both the experience label and the slider from the item.
		InitToughen(lbExp, slider, itemdata);
    }

    /// <summary>
    /// Stat
    /// </summary>
    private void InitStat(ItemData itemdata, eCOMPARE eCompare)
    {
        Transform tfStat    = m_tfThis.FindChild("Sp_Stat");
        UILabel lbName		= tfStat.FindChild("Lb_Stat").GetComponent<UILabel>();
        UILabel lbValue		= tfStat.FindChild("Lb_Value").GetComponent<UILabel>();
        // The stat name and value are filled first, then the difference widgets for the same stat
        // under the chosen compare mode.
        InitStat(itemdata, lbName, lbValue);

        UILabel lbDiff		= tfStat.FindChild("Lb_Diff").GetComponent<UILabel>();
        UISprite spDiff		= tfStat.FindChild("Sp_Diff").GetComponent<UISprite>();
        InitDiff_Stat(itemdata, eCompare, lbDiff, spDiff);
    }

    /// <summary>
    /// BaseOption
    /// </summary>
    private void InitBaseOption(ItemData itemdata, eCOMPARE eCompare)
    {
        Transform tfOptionRoot  = m_tfThis.FindChild("Sp_BaseOption");
        // The layout has exactly two base-option rows, UI_Option0 and UI_Option1, and the row
        // index is passed through as the option index.
        for(int i=0; i<2; ++i)
        {
            UILabel lbOptionName    = tfOptionRoot.FindChild("UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
            UILabel lbOptionValue   = tfOptionRoot.FindChild("UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_baseOptions, i, lbOptionName, lbOptionValue);

            UILabel lbDiff          = tfOptionRoot.FindChild("UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spDiff         = tfOptionRoot.FindChild("UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();
            // When GetEquipedItem returns null, null is passed as the comparison list instead of
            // the equipped item's options.
            ItemData itemEquiped    = GetEquipedItem(itemdata, true);
            if (itemEquiped == null)
            {
                InitDiff_Option(itemdata.m_baseOptions, i, eCompare, null, lbDiff, spDiff);
            }
            else
            {
                InitDiff_Option(itemdata.m_baseOptions, i, eCompare, itemEquiped.m_baseOptions, lbDiff, spDiff);
            }
        }

        // "Lb_None" is shown only when the item has no base options at all.
        tfOptionRoot.FindChild("Lb_None").gameObject.SetActive((itemdata.m_baseOptions.Count <= 0));
    }

    /// <summary>
    /// RandomOption
    /// </summary> 
    private void InitRandomOption(ItemData itemdata, eCOMPARE eCompare)
    {
        Transform tfOptionRoot  = m_tfThis.FindChild("Sp_RandomOption");
        // Same scheme as the base options, but with three rows, the random option list, and the
        // equipped item's random options.
        for(int i = 0; i < 3; ++i)
        {
            UILabel lbOptionName    = tfOptionRoot.FindChild("UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
            UILabel lbOptionValue   = tfOptionRoot.FindChild("UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_randomOptions, i, lbOptionName, lbOptionValue);

            UILabel lbDiff          = tfOptionRoot.FindChild("UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spDiff         = tfOptionRoot.FindChild("UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();
            ItemData itemEquiped    = GetEquipedItem(itemdata, true);
            if (itemEquiped == null)
            {
                InitDiff_Option(itemdata.m_randomOptions, i, eCompare, null, lbDiff, spDiff);
            }
            else
            {
                InitDiff_Option(itemdata.m_randomOptions, i, eCompare, itemEquiped.m_randomOptions, lbDiff, spDiff);
            }
        }

        tfOptionRoot.FindChild("Lb_None").gameObject.SetActive((itemdata.m_randomOptions.Count<= 0));
    }

    /// <summary>
    /// Jewel
    /// </summary>
    private void InitJewels(ItemData itemdata)
    {
        Transform tfJewelRoot = m_tfThis.FindChild("Sp_Jewels");

        // Shown first and hidden again once any socket index falls inside the item's jewel array.
        // For example, with m_jewels.Length 2, sockets 0 and 1 are filled and hidden "Lb_None",
        // and sockets 2 and 3 keep both states off.
        tfJewelRoot.FindChild ("Lb_None").gameObject.SetActive (true);

        for(int i = 0; i < 4; ++i)
        {
            GameObject goJewelEquiped   = tfJewelRoot.FindChild("UI_Socket" + i + "/UI_Equiped").gameObject;
            GameObject goJewelUnEquiped = tfJewelRoot.FindChild("UI_Socket" + i + "/UI_UnEquiped").gameObject;

            // 장착 가능한 슬롯
            if((i < itemdata.m_jewels.Length) == true)
            {
                // 비었음
                if(itemdata.m_jewels[i] == null)
                {
                    goJewelEquiped.SetActive(false);
                    goJewelUnEquiped.SetActive(true);

                    UIButton btEquip    = goJewelUnEquiped.transform.Find("Bt").GetComponent<UIButton>();
                    UILabel lbDesc      = goJewelUnEquiped.transform.FindChild("Lb").GetComponent<UILabel>();

                    lbDesc.text = itemdata.jewelGroupName[itemdata.SocketProp[i].grade - 11] + " : " + CDataManager.m_LocalText["enable_equip"];

                    // The loop variable is copied because a lambda capturing i directly would see
                    // its final value of 4, not the socket it was built for.
                    int nIndex = i;
                    // EventDelegate.Set replaces the button's handler list instead of appending,
                    // so rerunning Init does not stack handlers from earlier items.
                    EventDelegate.Set (btEquip.onClick, () => {
                        ClickEquipJewel (itemdata, nIndex);
                        // Refresh rebuilds the whole panel from selectedItem, so the socket
                        // immediately shows its new state.
                        Refresh ();
                    });
				} 
				// 장착된 슬롯
                else
                {
                    goJewelEquiped.SetActive(true);
                    goJewelUnEquiped.SetActive(false);

                    UISprite spIcon	= goJewelEquiped.transform.FindChild("Sp/Sp_On").GetComponent<UISprite>();
					// The atlas is assigned before the sprite name so that the name is resolved
					// inside the "GEMSTONE_B" atlas.
					spIcon.atlas	= ResourceManager.instance.GetAtlas("GEMSTONE_B");
					spIcon.spriteName = itemdata.m_jewels[i].SpriteName;

                    UILabel lbStat      = goJewelEquiped.transform.Find("Lb_Stat").GetComponent<UILabel>();
                    UILabel lbValue     = goJewelEquiped.transform.Find("Lb_Value").GetComponent<UILabel>();
                    // An equipped jewel shows only the first entry, index 0, of its own random
                    // option list.
                    InitOption(itemdata.m_jewels[i].m_randomOptions, 0, lbStat, lbValue);

                    UIButton btUnEquip  = goJewelEquiped.transform.Find("Bt").GetComponent<UIButton>();

                    int nIndex = i;
                    EventDelegate.Set (btUnEquip.onClick, () => {
                        ClickUnequipJewel (itemdata, nIndex);
                        Refresh ();
                    });

                    UIButton btChangeJewel	= goJewelEquiped.transform.Find("Bt_ChangeJewel").GetComponent<UIButton>();
					// This handler does not call Refresh. OpenChangeJewelByPopup reads
					// selectedItem rather than the captured itemdata.
					EventDelegate.Set (btChangeJewel.onClick, () => OpenChangeJewelByPopup(nIndex));
                }

                tfJewelRoot.FindChild("Lb_None").gameObject.SetActive(false);
            }
            else
            {
                // Sockets past the end of the item's jewel array hide both the equipped and
                // unequipped views.
                goJewelEquiped.SetActive(false);
                goJewelUnEquiped.SetActive(false);
            }
        }

        // base.transform is the same transform cached in m_tfThis.
        UILabel lb_info = base.transform.Find("Sp_Jewels/Lb_info").GetComponent<UILabel>();
		lb_info.text = CDataManager.m_LocalText ["change_jewel_msg"];
    }
    
    /// <summary>
    /// Set
    /// </summary>
    private void InitSet(ItemData itemdata)
    {
        UILabel[] lbNames       = new UILabel[3];
        UILabel[] lbOptionNames = new UILabel[3];

        // The set state is worked out from the set indexes of the leader's equipped items and is
        // passed to every SetItemInfo call below.
        UI_Inventory_EquipedSlot.eSET eSet = InventoryManager.instance.IsSet(InGameManager.instance.m_uiInven.LeaderEquipItemSetIndexs, itemdata);

        Transform tfSetRoot = m_tfThis.FindChild("Sp_Set");
        Transform tfNone    = tfSetRoot.FindChild("Lb_None");

        // All three rows are hidden first so that rows left over from a previously shown item do
        // not stay visible.
        for (int i=0; i<3; ++i) {
            lbNames [i]			= tfSetRoot.FindChild("UI_Info" + i + "/Lb0").GetComponent<UILabel>();
            lbOptionNames [i]	= tfSetRoot.FindChild("UI_Info" + i + "/Lb1").GetComponent<UILabel>();
		
			lbNames [i].gameObject.SetActive (false);
			lbOptionNames [i].gameObject.SetActive (false);
		}

        // 세트능력이 없다.
		if (itemdata.setGroupId == 0) {
			tfNone.gameObject.SetActive (true);
			return;
		}

        // One row is filled per entry of the item's set group, in order. Because the label arrays
        // hold three, the entry index used here has to stay below three.
        for (int i = 0; i < CDataManager.setItemDatas[itemdata.setGroupId].Count; ++i) {
			tfNone.gameObject.SetActive (false);

			lbNames [i].gameObject.SetActive (true);
			lbOptionNames [i].gameObject.SetActive (true);

			SetItemInfo (itemdata, eSet, CDataManager.setItemDatas [itemdata.setGroupId] [i], lbNames [i], lbOptionNames [i]);
		}
    }
    
    /// <summary>
    /// 버튼 초기화
    /// </summary>
    private void InitButtons(ItemData itemdata, eBUTTON[] eButtons)
    {
        // Close
        UIButton btClose    = m_tfThis.FindChild("Bt_Close").GetComponent<UIButton>();
        // The close button goes through ClickClose, which plays Hide's animated path with the
        // callback stored by Show.
        EventDelegate.Set(btClose.onClick, () => ClickClose());
        
        // Equip
        Transform tfButtons = m_tfThis.FindChild("UI_Buttons");
        // The equip handler runs ClickEquipItem and then Refresh, so the panel is rebuilt from
        // selectedItem afterwards.
        UIButton btEquip    = tfButtons.FindChild("Bt_Equip").GetComponent<UIButton>();
        EventDelegate.Set (btEquip.onClick, () => {
            ClickEquipItem(itemdata);
   	        Refresh();
        });

        btEquip.gameObject.SetActive(IsOption(eButtons, eBUTTON.EQUIP));
        
        btEquip.gameObject.SetActive(false);

        // Upgrade
        UIButton btUpgrade      = tfButtons.FindChild("Bt_Upgrade").GetComponent<UIButton>();
        btUpgrade.gameObject.SetActive(false);
        UISprite spCostIcon    = tfButtons.FindChild("Bt_Upgrade/Sp_icon_gold").GetComponent<UISprite>();
        UILabel lbCost     = tfButtons.FindChild("Bt_Upgrade/Lb_cost").GetComponent<UILabel>();
		// The upgrade cost is the item's level-up price from InGameItemManager, formatted by
		// NumToUnitStr.
		lbCost.text = UI_Menu.NumToUnitStr(InGameItemManager.instance.GetLevelUpPrice(itemdata));
        // The icon and the cost label are repositioned after the label text is set, so the label's
        // width reflects the new text.
        RepositionCost(spCostIcon, lbCost);
        
        // Sell
        UIButton btnSell        = tfButtons.FindChild("Bt_Sell").GetComponent<UIButton>();
        EventDelegate.Set(btnSell.onClick, () => {
       	    ClickSell(itemdata);
   	        Refresh();
        });
		// The variables are reused to point at the sell button's own icon and cost label, which
		// show the item's sell price.
		spCostIcon    = tfButtons.FindChild("Bt_Sell/Sp_icon_gold").GetComponent<UISprite>();
		lbCost    = tfButtons.FindChild("Bt_Sell/Lb_cost").GetComponent<UILabel>();
		lbCost.text = UI_Menu.NumToUnitStr(itemdata.PriceSell);
        RepositionCost(spCostIcon, lbCost);

        btnSell.gameObject.SetActive(IsOption(eButtons, eBUTTON.SELL));
        btnSell.gameObject.SetActive(false);
        
        // The blocked-sell widget shows the same sell price under its own icon and label.
        GameObject goSellBlock  = tfButtons.FindChild("Sp_Sell_Block").gameObject;
        spCostIcon      = tfButtons.FindChild("Sp_Sell_Block/Sp_icon_gold").GetComponent<UISprite>();
        lbCost      = tfButtons.FindChild("Sp_Sell_Block/Lb_cost").GetComponent<UILabel>();
        lbCost.text = UI_Menu.NumToUnitStr(itemdata.PriceSell);
        RepositionCost(spCostIcon, lbCost);

        goSellBlock.SetActive(IsOption(eButtons, eBUTTON.SELL_BLOCK));
        goSellBlock.SetActive(false);
    }
    
    /// <summary>
    /// Is Option
    /// </summary>
    private bool IsOption(eBUTTON[] _eButtons, eBUTTON _eTarget)
    {
        // A linear scan. An empty array returns false, and a null array throws on .Length.
        for (int i = 0; i < _eButtons.Length; ++i)
        {
            if (_eButtons[i] == _eTarget)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Cost 위치보장(Widget Ref X)
    /// </summary>
    private void RepositionCost(UISprite _icon, UILabel _cost)
    {
        // The icon and the cost are spread symmetrically around zero with a 10-unit gap. For
        // example, an icon 30 wide and a cost 50 wide give a total of 90 and an offset of 45, so
        // the icon sits at x -45 and the cost at x 45. Integer division drops halves, so a total
        // of 91 also gives 45.
        int nIconWidth      = _icon.width;
        int nCostWidth      = _cost.width;
        int nTotalWidth     = (nIconWidth + 10 + nCostWidth);
        int nPosOffset      = (nTotalWidth / 2);
        
        Vector3 vResultPos  = _icon.transform.localPosition;
        vResultPos.x        = -nPosOffset;
        _icon.transform.localPosition   = vResultPos;

        vResultPos          = _cost.transform.localPosition;
        vResultPos.x        = nPosOffset;
        _cost.transform.localPosition   = vResultPos;
    }

	/// <summary>
	/// 보석 재설정 팝업에서 바로 설정하는 것 같이 하기 위한 함수
	/// </summary>
	/// <param name="socketIndex">Of the socket you want to change  current item.</param>
	private void OpenChangeJewelByPopup(int socketIndex)
	{
		// Acts on selectedItem, the item from the latest Init, rather than an item captured when
		// the button was bound.
		ClickChangeJewelByPopup (this.selectedItem, socketIndex);
	}

    /// <summary>
    /// 재설정
    /// </summary>
    public void Refresh()
    {
        // Rebuilds every section from the stored item, buttons and compare mode before notifying
        // the caller. A Refresh before any Init would pass a null item.
        Init(selectedItem, buttonsOption, compare, m_onCallbackRefresh);
        m_onCallbackRefresh?.Invoke();
    }
    
    /// <summary>
    /// Init
    /// </summary>
    public void Init(ItemData _itemdata, eBUTTON[] _eButtons, eCOMPARE _eCompare, System.Action _onRefresh)
    {
        // The fields are stored before the helpers run because the handlers they bind call
        // Refresh, which reads these fields.
        selectedItem        = _itemdata;
        buttonsOption       = _eButtons;
        compare             = _eCompare;
        m_onCallbackRefresh = _onRefresh;
        
        InitName(_itemdata);
        InitItemIcon(_itemdata);
        InitStat(_itemdata, _eCompare);
        InitBaseOption(_itemdata, _eCompare);
        InitRandomOption(_itemdata, _eCompare);
        InitJewels(_itemdata);
        InitSet(_itemdata);
        InitButtons(_itemdata, _eButtons);

        string strItemKind = string.Empty;
        // Five armor kinds, two hand kinds and three accessory kinds map to three localized
        // category texts. Any other sub kind leaves the string empty, so the kind label is blank.
        switch(_itemdata.ItemSubKind)
        {
        case ItemData.eITEM_SUB_KIND.HELMET:        strItemKind     = CDataManager.m_LocalText["armor_en"];       break;
        case ItemData.eITEM_SUB_KIND.CHEST:         strItemKind     = CDataManager.m_LocalText["armor_en"];       break;
        case ItemData.eITEM_SUB_KIND.GLOVES:        strItemKind     = CDataManager.m_LocalText["armor_en"];       break;
        case ItemData.eITEM_SUB_KIND.PANTS:         strItemKind     = CDataManager.m_LocalText["armor_en"];       break;
        case ItemData.eITEM_SUB_KIND.SHOES:         strItemKind     = CDataManager.m_LocalText["armor_en"];       break;

        case ItemData.eITEM_SUB_KIND.HAND_RIGHT:    strItemKind     = CDataManager.m_LocalText["weapon_en"];      break;
        case ItemData.eITEM_SUB_KIND.HAND_LEFT:     strItemKind     = CDataManager.m_LocalText["weapon_en"];      break;

        case ItemData.eITEM_SUB_KIND.NECKLACE:      strItemKind     = CDataManager.m_LocalText["accessories_en"];      break;
        case ItemData.eITEM_SUB_KIND.RING:          strItemKind     = CDataManager.m_LocalText["accessories_en"];      break;
        case ItemData.eITEM_SUB_KIND.EARRING:       strItemKind     = CDataManager.m_LocalText["accessories_en"];      break;
        }
        Transform tfThis    = transform;
        tfThis.FindChild("Lb_kind").GetComponent<UILabel>().text    = strItemKind.ToUpper();

        // The origin matches the end point of Show's slide-in.
        tfThis.localPosition                            = Vector3.zero;
    }

    /// <summary>
    /// Show
    /// </summary>
    public void Show(System.Action _onClose)
    {
        // A Show while the panel is already visible is ignored entirely, including its callback,
        // so the close callback from the earlier Show is kept.
        if(gameObject.activeSelf == true)
        {
            return;
        }
        gameObject.SetActive(true);

        m_onCallbackClose   = _onClose;

        // The party slots are loaded each time the panel actually opens.
        InGameManager.instance.m_uiInven.LoadPartySlot();

        // The panel snaps to START_POS before the tween, so every opening slides from the same
        // place. The completion callback pins the position exactly at the origin.
        m_TweenPosition.transform.localPosition = START_POS;
        UI_Menu.PlayTweenPosition(m_TweenPosition, m_TweenPosition.transform.localPosition, Vector3.zero, () =>
            {
                m_TweenPosition.transform.localPosition = Vector3.zero;
            }, 0.2f);
    }

    /// <summary>
    /// Hide
    /// </summary>
    public void Hide(bool _immediate = false, System.Action _onFinish = null)
    {
        // Hiding an inactive panel does nothing, and _onFinish is not invoked in that case.
        if(gameObject.activeSelf == false)
        {
            return;
        }

        if(_immediate == true)
        {
            // Only the immediate path deactivates the panel without animation and deletes the
            // jewel-equip and item popup components.
            gameObject.SetActive(false);

            // 2nd 추가 팝업창 닫
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);

            // Each weapon effect object is null-checked separately and reactivated, the same as in
            // the animated path.
            if(PlayerManager.instance.m_WeaponEffObj != null) {
                PlayerManager.instance.m_WeaponEffObj.SetActive (true);
            }
            if (PlayerManager.instance.m_WeaponEffObj_2nd != null) {
                PlayerManager.instance.m_WeaponEffObj_2nd.SetActive (true);
            }

            _onFinish?.Invoke();
        }
        else
        {
            // The animated path slides from the current position back to START_POS. It deactivates
            // the panel, restores the weapon effects and calls _onFinish only when the tween
            // completes.
            UI_Menu.PlayTweenPosition(m_TweenPosition, m_TweenPosition.transform.localPosition, START_POS, () =>
                {
                    m_TweenPosition.transform.localPosition = START_POS;
                    gameObject.SetActive(false);

                    if(PlayerManager.instance.m_WeaponEffObj != null) {
                        PlayerManager.instance.m_WeaponEffObj.SetActive (true);
                    }
                    if (PlayerManager.instance.m_WeaponEffObj_2nd != null) {
                        PlayerManager.instance.m_WeaponEffObj_2nd.SetActive (true);
                    }

                    _onFinish?.Invoke();
                }, 0.2f);
        }
    }
}
