/*
 * Popup that sells gold, or coin in its coin variant, for cash. Awake wires the cancel and buy
 * buttons, localizes their labels and hides the popup. Show and CoinPopupShow fill the labels,
 * store the offer and callback, and play a scale-in tween when the popup was hidden. ClickBuy
 * routes by shop type to BuyGold or BuyCoin. Each of those checks the cash balance, sends a
 * purchase request and tracks an event. ClickClose clears the game save state, hides the popup and
 * tells the inventory UI when one exists.
 */
using UnityEngine;

public class UI_GoldShopPopup : BaseUIComponent {
    
    UILabel m_lbGainCnt;
    UILabel m_lbRemainTime;
    UILabel m_lbMent;

    public UISprite m_spIcon;

    UILabel m_lbCost;

    TweenScale m_TweenScale;

    ShopData m_ShopData;
    /// <summary>
    /// Set by both Show methods. Only BuyGold invokes it, after the confirmation popup is
    /// dismissed; BuyCoin does not call it.
    /// </summary>
    public System.Action m_onBuyCallback;

    /// <summary>
    /// Cash cost and coin amount for the coin offer, both written by SetCost_CoinValue;
    /// CoinPopupShow and BuyCoin read them.
    /// </summary>
    uint m_CostValue;
    uint m_CoinValue;
    void Awake() {

        Transform panel = transform.FindChild( "Panel" );
        m_TweenScale = UI_Menu.GetTweener<TweenScale>( panel );
        m_spIcon = panel.FindChild( "icon_popup_gold" ).GetComponent<UISprite>();

        m_lbGainCnt = panel.FindChild( "gain_cnt" ).GetComponent<UILabel>();
        m_lbMent = panel.FindChild( "info" ).GetComponent<UILabel>();
        m_lbRemainTime = panel.FindChild( "time" ).GetComponent<UILabel>();

        Transform tr = panel.FindChild( "Buttons/Bt_Left" );
        UIButton bt = tr.GetComponent<UIButton>();
        EventDelegate.Set( bt.onClick, ClickClose );
        tr.FindChild( "Lb_Left" ).GetComponent<UILabel>().text = CDataManager.m_LocalText["cancel"];

        tr = panel.FindChild( "Buttons/Bt_Right" );
        bt = tr.GetComponent<UIButton>();
        EventDelegate.Set( bt.onClick, ClickBuy );
        tr.FindChild( "Lb_buy" ).GetComponent<UILabel>().text = CDataManager.m_LocalText["buy"];

        m_lbCost = tr.FindChild( "Cost/Lb_Value" ).GetComponent<UILabel>();

        // Starting hidden lets the activeSelf check in Show play the opening tween on first
        // display.
        gameObject.SetActive( false );
    }
    /// <summary>
    /// Also the exit path when a purchase check fails and after a gold purchase is confirmed.
    /// </summary>
    public void ClickClose() {
        InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
        Hide();
		if(InGameManager.instance.m_uiInven != null)
            InGameManager.instance.m_uiInven.ClickPopupClose();
    }

    /// <summary>
    /// POPUP_GOLD and INVENTORY_POPUP_GOLD go to BuyGold, POPUP_COIN goes to BuyCoin, and any other
    /// type does nothing. m_ShopData must already be set by a Show call.
    /// </summary>
    private void ClickBuy() {
        if(m_ShopData.ShopType == ShopData.eNSHOP_TYPE.POPUP_GOLD || m_ShopData.ShopType == ShopData.eNSHOP_TYPE.INVENTORY_POPUP_GOLD)
            BuyGold();
        else if(m_ShopData.ShopType == ShopData.eNSHOP_TYPE.POPUP_COIN)
            BuyCoin();
    }

    private void BuyGold() {
        long _cash = m_ShopData.CostValue;
        // When this check returns false, the popup closes and no purchase request is sent.
        if( !UI_Menu.IsLackhCheckGoods(ShopData.eNCOST_TYPE.CASH, _cash ) ) {
            ClickClose();
            return;
        }

        double _gold = GetGainGold( m_ShopData ) + PlayerManager.instance.m_PlayerInfo[0].gold;
        // Only the shop index is sent; the gold amount shown in the popup comes from GetGainGold
        // on this side.
        NetworkManager.instance.networkSender.SendPurchaseGoldBox( m_ShopData.Index);

        if(m_ShopData.ShopType == ShopData.eNSHOP_TYPE.POPUP_GOLD)
            SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.popup_gold.ToString());
        else if(m_ShopData.ShopType == ShopData.eNSHOP_TYPE.INVENTORY_POPUP_GOLD)
            SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.popup_inven_gold.ToString());

        // The callback closes the popup first and then runs m_onBuyCallback, skipping it when it
        // is null.
        UI_Menu.ShowPopupOK( CDataManager.m_LocalText["purchase_complete"],
            () => {
                ClickClose();
                if ( m_onBuyCallback != null )
                    m_onBuyCallback();
            } );
    }

    /// <summary>
    /// Uses m_CostValue rather than ShopData.CostValue, so it depends on CoinPopupShow having run
    /// SetCost_CoinValue. No confirmation popup or callback follows here.
    /// </summary>
    private void BuyCoin() {
        long _cash = m_CostValue;
        if(!UI_Menu.IsLackhCheckGoods(ShopData.eNCOST_TYPE.CASH, _cash)) {
            ClickClose();
            return;
        }

        NetworkManager.instance.networkSender.SendPurchaseCoinBox();

        SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.popup_coin.ToString());
    }

    /// <summary>
    /// Gold scales with the highest equipment upgrade price. For example, a max price of 2,000 and
    /// ItemValue 5 gives 10,000.
    /// </summary>
    double GetGainGold( ShopData _shopdata ) {
        return UI_Menu.GetEquipUpgradePriceMax() * _shopdata.ItemValue;
    }

    /// <summary>
    /// Changes only the icon sprite; any type other than the two listed keeps the current sprite.
    /// </summary>
    public void SetPopup(ShopData.eNSHOP_TYPE ShopType) {
        switch( ShopType ) {
            case ShopData.eNSHOP_TYPE.POPUP_GOLD:
            m_spIcon.spriteName = "icon_popup_gold";
            break;
            case ShopData.eNSHOP_TYPE.POPUP_COIN:
            m_spIcon.spriteName = "icon_popup_coin";
            break;
        }
    }

    /// <summary>
    /// A null offer returns with nothing changed. If the popup is already open, this only refreshes
    /// the data and text, with no layer change or tween.
    /// </summary>
    public void Show(ShopData _shopdata, System.Action _onBuy, bool _hideTime = false) {
        if( _shopdata == null )
            return;

        bool bActiveOld = gameObject.activeSelf;
        gameObject.SetActive( true );
        m_lbRemainTime.gameObject.SetActive( !_hideTime );

        m_ShopData = _shopdata;
        m_onBuyCallback = _onBuy;

        double _gainGold = GetGainGold( _shopdata );
        m_lbGainCnt.text = string.Format("+{0}", UI_Menu.NumToUnitStr(_gainGold));
        m_lbMent.text = string.Format (CDataManager.m_LocalText ["popup_gold_shop_ment"], _shopdata.ItemValue);

        // Centers the cost group: 35 plus the label width, shifted left by half. A width of 65
        // gives w = 100 and x = -50. Integer division means a width of 66 gives -50 as well.
        int w = 35;
        m_lbCost.text = UI_Menu.NumToUnitStr( _shopdata.CostValue );
        w += m_lbCost.width;
        m_lbCost.transform.parent.localPosition = new Vector3( -w / 2, 0, 0 );

        if( !bActiveOld ) {
            // Uses the "UIMenu" layer while the menu is active and "Default" otherwise.
            if( UI_Menu.IsActive )
                UI_Menu.ChangeLayersRecursively( transform, LayerMask.NameToLayer( "UIMenu" ) );
            else
                UI_Menu.ChangeLayersRecursively( transform, LayerMask.NameToLayer( "Default" ) );

            // Starts from zero scale so the tween grows the popup in; the completion callback pins
            // the scale at one.
            m_TweenScale.transform.localScale = Vector3.zero;

            UI_Menu.PlayTweenScale( m_TweenScale,
                ()=> {
                    m_TweenScale.transform.localScale = Vector3.one;
                } );
        }
    }
    /// <summary>
    /// Same flow as Show, but the price and coin amount come from SetCost_CoinValue. The gain label
    /// is cleared and the message shows the coin amount.
    /// </summary>
    public void CoinPopupShow(ShopData _shopdata, System.Action _onBuy, bool _hideTime = false) {
        if(_shopdata == null)
            return;
        bool bActiveOld = gameObject.activeSelf;
        gameObject.SetActive(true);
        SetCost_CoinValue();
        m_lbRemainTime.gameObject.SetActive(!_hideTime);

        m_ShopData = _shopdata;
        m_onBuyCallback = _onBuy;

        m_lbGainCnt.text = string.Empty;
        m_lbMent.text = string.Format(CDataManager.m_LocalText["popup_coin_shop_ment"], UI_Menu.NumToUnitStr(m_CoinValue));

        int w = 35;
        m_lbCost.text = UI_Menu.NumToUnitStr(m_CostValue);
        w += m_lbCost.width;
        m_lbCost.transform.parent.localPosition = new Vector3(-w / 2, 0, 0);

        if(!bActiveOld) {
            if(UI_Menu.IsActive)
                UI_Menu.ChangeLayersRecursively(transform, LayerMask.NameToLayer("UIMenu"));
            else
                UI_Menu.ChangeLayersRecursively(transform, LayerMask.NameToLayer("Default"));

            m_TweenScale.transform.localScale = Vector3.zero;

            UI_Menu.PlayTweenScale(m_TweenScale,
                () => {
                    m_TweenScale.transform.localScale = Vector3.one;
                });
        }
    }
    public void Hide() {
        gameObject.SetActive( false );
    }
    /// <summary>
    /// Compares next-level prices for ATTACK_RATIO and SKILL_DAMAGE, both priced through
    /// GetLvupPrice_AttackRatio, and takes the cheaper one; a tie goes to ATTACK_RATIO. The coin
    /// value is that price. The cash cost is round(150 × 1.07^level) of the chosen item's current
    /// level: level 10 gives 150 × 1.967 ≈ 295.07, so 295.
    /// </summary>
    public void SetCost_CoinValue() {
        PlayerInfo _playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        uint costPrice = 0;
        uint showShopId = (uint)SHOP_PURCHASE_DATA.eINDEX.ATTACK_RATIO;
        uint attackRatioPrice = (uint)SpellBookLvUpFactorData.GetLvupPrice_AttackRatio( _playerInfo.myShopPurchaseDic[(int)SHOP_PURCHASE_DATA.eINDEX.ATTACK_RATIO].Level + 1 );
        uint skillDamagePrice = (uint)SpellBookLvUpFactorData.GetLvupPrice_AttackRatio( _playerInfo.myShopPurchaseDic[(int)SHOP_PURCHASE_DATA.eINDEX.SKILL_DAMAGE].Level + 1 );

        if(attackRatioPrice <= skillDamagePrice) {
            costPrice = attackRatioPrice;
            showShopId = (uint)SHOP_PURCHASE_DATA.eINDEX.ATTACK_RATIO;
        }
        else {
            costPrice = skillDamagePrice;
            showShopId = (uint)SHOP_PURCHASE_DATA.eINDEX.SKILL_DAMAGE;
        }

        float fSpellCost = 150 * UtilManager.instance.CalcPow(1.07f, _playerInfo.myShopPurchaseDic[(int)showShopId].Level); // 150 * pow(1.07, 구매레벨)
        m_CostValue = (uint)Mathf.Round( fSpellCost );
        m_CoinValue = costPrice;
    }
    /// <summary>
    /// Toggles the GameObject only, with no tween and no data reset.
    /// </summary>
    public void SetActive(bool _active) {
        gameObject.SetActive( _active );

    }

    /// <summary>
    /// The gold-shop button calls this every countdown tick, even while this popup is hidden.
    /// </summary>
    public void SetTextRemainTime(int _remain) {
        m_lbRemainTime.text = UI_Menu.SecToStrTimeClock( _remain );
    }
}
