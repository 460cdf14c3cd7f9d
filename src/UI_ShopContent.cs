/*
UI_ShopContent
*/

using UnityEngine;
using System.Collections;
using blame_messages;
using System;
using System.Collections.Generic;

/// <summary>
/// Displays one shop row: item icon, name, optional benefit badge, price and buy button, plus the
/// lock (countdown), purchase-complete and max-level overlays. Init can be called again on the same
/// row to show different data.
/// </summary>
public class UI_ShopContent : MonoBehaviour {
    public enum eNET_STATE { READY, WAITING }  // SetButtonState: 0 구매 가능, 1 잠김

    // UI
    private UILabel     m_lbName;
    private UISprite    m_spItemIcon;
    private UILabel     m_lbBenefit;
    
    private UILabel     m_lbBuy;
    public UIButton    m_btBuy;
    private GameObject  m_goBuyLock;
    private GameObject  m_goBuyComplete;
    /// <summary>
    /// Found lazily in SetActiveMaxBlock on first use rather than in Awake, so the "MaxBlock" child
    /// is only needed on rows that reach RestrictionStat.
    /// </summary>
    private GameObject  m_kMaxBlock;

    private FixedPriceManager m_kFixedPriceManager;

    private UISprite    m_spCostIcon;
    private UILabel     m_lbPrice;
    /// <summary>
    /// Countdown text under "BuyLock". SetButtonState shows and hides it together with the lock
    /// overlay, and the countdown coroutines rewrite it.
    /// </summary>
    private UILabel     m_lbLockTime;

    /// <summary>
    /// Caches child widgets by fixed hierarchy paths and sets the static localized captions once.
    /// If a path is missing, FindChild returns null and the chained GetComponent throws. OnAwake is
    /// called last, so an override runs after every base reference is cached.
    /// </summary>
    void Awake()
    {
        Transform kTran = transform;

        // UI
        m_spItemIcon        = kTran.FindChild( "icon"               ).GetComponent<UISprite>();
        m_lbName            = kTran.FindChild( "Lb_name"            ).GetComponent<UILabel>();
        m_lbBenefit        = kTran.FindChild( "Benefit/Label"      ).GetComponent<UILabel>();
        
        {
            Transform kTranBuy  = kTran.FindChild( "Bt_Buy" );
            m_btBuy             = kTranBuy.GetComponent<UIButton>();
            m_lbBuy = kTran.FindChild("Bt_Buy/Lb_buy").GetComponent<UILabel>();
            m_lbBuy.text        = CDataManager.m_LocalText[ "buy" ];

            // for UI_Shop
            m_spCostIcon = kTranBuy.FindChild("Cost/icon").GetComponent<UISprite>();
            m_lbPrice = kTranBuy.FindChild("Cost/Lb_Value").GetComponent<UILabel>();
        }
        {
            Transform kTran2 = kTran.FindChild("BuyLock");
            m_goBuyLock = kTran2.gameObject;
            kTran2.FindChild("Lb_LeftTime").GetComponent<UILabel>().text = CDataManager.m_LocalText["remain_time"];
            m_lbLockTime        = kTran2.FindChild("Lb_Time"            ).GetComponent<UILabel>();
        }
        {
            Transform kTran2 = kTran.FindChild("BuyComplete");
            m_goBuyComplete = kTran2.gameObject;
            kTran2.FindChild("Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["purchase_complete"];
        }

        // Singleton kept for Init, which looks up timed fixed-price data by item type.
        m_kFixedPriceManager = FixedPriceManager.Instance;

        this.OnAwake();
    }

    /// <summary>
    /// Counts down to midnight on day 1 of the month after UI_Menu.CurrDate. For any day in month M
    /// the target is the start of M+1, and AddMonths rolls December into January of the next year.
    /// The difference is taken in ticks and converted with TicksToSec. The first text is written
    /// before the first wait so the label is never stale. Polling uses real time every 0.5 s, so
    /// Time.timeScale does not slow it. At zero or below it reopens the buy button and ends.
    /// </summary>
    private IEnumerator UpdateBuyRemainTime( ShopData _shopdata )
    {
        DateTime kDateTime = UI_Menu.CurrDate;
        DateTime kCurrMonth = new DateTime(kDateTime.Year, kDateTime.Month, 1);
        long target_ticks = kCurrMonth.AddMonths(1).Ticks;

        long remain = UI_Menu.TicksToSec( target_ticks - UI_Menu.CurrTime );

        m_lbLockTime.gameObject.SetActive(true);
        m_lbLockTime.text = UI_Menu.SecToStrTimeClock( remain );
            
        while(true)
        {
            yield return new WaitForSecondsRealtime (0.5f);

            remain = UI_Menu.TicksToSec( target_ticks - UI_Menu.CurrTime );
            m_lbLockTime.text = UI_Menu.SecToStrTimeClock( remain );

            if ( remain <= 0 )
            {
                SetButtonState( 0 );
                break;
            }
        }
    }

    /// <summary>
    /// The FixedPriceData object keeps its own timer and text, so this loop only mirrors it. It
    /// checks before waiting, so an entry that has already expired unlocks on the first frame
    /// instead of after 0.5 s.
    /// </summary>
    private IEnumerator UpdateBuyRemainTime( FixedPriceData kFixedPriceData )
    {
        while ( true )
        {
            m_lbLockTime.text = kFixedPriceData.RemainTimeText;

            if ( kFixedPriceData.RemainTime <= 0 )
            {
                SetButtonState( 0 );
                break;
            }

            yield return new WaitForSecondsRealtime ( 0.5f );            
        }
    }

    /// <summary>
    /// Subclass hook, called once at the end of Awake.
    /// </summary>
    protected virtual void OnAwake()
    {
    }
    
    /// <summary>
    /// Rows can be reused for other ShopData. StopAllCoroutines comes first so a countdown started
    /// by an earlier call cannot keep writing this row's label or later flip its button back to
    /// buy.
    /// </summary>
    public virtual void Init( ShopData _shopdata, Action< ShopData > _onClick )
    {
        StopAllCoroutines();

        // Backtick characters are removed from the icon name before it is used as a sprite name.
        m_spItemIcon.spriteName = _shopdata.ItemIcon.Replace("`", string.Empty);
        m_spItemIcon.MakePixelPerfect();

        m_lbName.text       = UI_Shop.GetShopDataName( _shopdata );

        // Both an empty value and the literal "none" hide the whole badge, which is the label's
        // parent object.
        if ( string.IsNullOrEmpty(_shopdata.Benefit) || _shopdata.Benefit == "none" )
        {
            m_lbBenefit.transform.parent.gameObject.SetActive( false );                
        }
        else
        {
            m_lbBenefit.transform.parent.gameObject.SetActive( true );
            m_lbBenefit.text = _shopdata.Benefit;
        }
        
        ShopData.eNCOST_TYPE kCostType = _shopdata.CostType;

        // Base offset for centering the Cost group. It is added to the price label width and then
        // halved and negated. Example: a CASH price whose label is 80 wide gives 35+80 = 115, and
        // -115/2 = -57 under integer division, so the group sits at x = -57.
        int kPriceCenterX = 35;

        m_spCostIcon.gameObject.SetActive( true );
        m_lbPrice.gameObject.SetActive(true);

        // Reset on every Init because the COIN branch below can replace it with the level text.
        // Without the reset that text would stay on a reused row.
        m_lbBuy.text = CDataManager.m_LocalText["buy"];
        
        if ( _shopdata.CostType == ShopData.eNCOST_TYPE.FREE )
        {
            m_spCostIcon.gameObject.SetActive( false );
            
            // Index 1101 gets an arrow prefix and a negative offset, which pushes the group right.
            // Other FREE rows use offset 70.
            if(_shopdata.Index == 1101)
            {
                m_lbPrice.text = " → \\ " + UI_Shop.GetShopDataCostStr( _shopdata );
                kPriceCenterX = -63;
            }
            else
            {
                m_lbPrice.text = "\\ " + UI_Shop.GetShopDataCostStr( _shopdata );
                kPriceCenterX = 70;
            }
        }
        else if( _shopdata.CostType == ShopData.eNCOST_TYPE.CASH )
        {
            m_spCostIcon.spriteName = "icon_cash";
            m_lbPrice.text = UI_Shop.GetShopDataCostStr( _shopdata );
        }
        else if ( _shopdata.CostType == ShopData.eNCOST_TYPE.GOLD )
        {
            m_spCostIcon.spriteName = "icon_gold";
            m_lbPrice.text = UI_Shop.GetShopDataCostStr( _shopdata );
        }
        else if ( _shopdata.CostType == ShopData.eNCOST_TYPE.COIN )
        {
            m_spCostIcon.spriteName = "icon_coin";
            m_lbPrice.text = UI_Shop.GetShopDataCostStr( _shopdata );
            
            // COIN rows with Level 1 or more show a level-up caption on the button instead of the
            // buy caption.
            if ( _shopdata.Level >= 1 )
            {
                m_lbBuy.text = "Level  +1";
            }
        }

        // Must follow the text assignment, because the label width reflects the text just set.
        kPriceCenterX += m_lbPrice.width;

        m_lbPrice.transform.parent.localPosition = new Vector3(-kPriceCenterX/2, 0, 0);
        
        // EventDelegate.Set replaces the existing handlers instead of adding to them, so calling
        // Init again does not stack callbacks. The closure captures this call's _shopdata.
        EventDelegate.Set(m_btBuy.onClick, delegate() 
        {
            _onClick( _shopdata );
        });

        // Index 1101 also writes the sibling labels "Lb_SubTitle" and "Lb_Purchase_limit" under
        // this row's parent. The parent must contain both, or the GetComponent calls throw.
        if(_shopdata.Index == 1101)
        {
            Transform tr = gameObject.transform;
            Transform trParent = tr.parent;
            tr = trParent.FindChild("Lb_SubTitle");
            UILabel lbSubTitle = tr.GetComponent<UILabel>();
            lbSubTitle.text = CDataManager.m_LocalText["travelBoxPopupSubTitle"];

            tr = trParent.FindChild("Lb_Purchase_limit");
            UILabel lbPurchaseLimit = tr.GetComponent<UILabel>();
            // Fixed Korean caption meaning the item can be bought once per character.
            lbPurchaseLimit.text = "케릭터 당 1회 구매가능";
        }

        // The branches are tested in order. ItemLimit of 0 or less means a stat-upgrade row capped
        // by level. Otherwise a non-positive StartTime means a fixed-price row whose lock comes
        // from the manager. ItemLimit 1 is a time-locked row, and ItemLimit 4 shows the complete
        // overlay. Any other ItemLimit with a positive StartTime leaves the button state as it
        // was.
        if ( _shopdata.ItemLimit <= 0)
        {
            this.SetButtonState( 0 );
            // Runs after the buy button is shown, so it can hide the button again when the stat is
            // at max level.
            this.RestrictionStat(_shopdata);
        }
        else if ( _shopdata.StartTime <= 0 )
        {
            // Buy is shown by default. It switches to the locked countdown only when the manager's
            // own ShopData copy for this item type has a positive StartTime.
            SetButtonState( 0 );

            FixedPriceData kFixedPriceData = m_kFixedPriceManager.GetFixedPriceData( _shopdata.ItemType );
            if ( kFixedPriceData != null )
            {
                ShopData kShopData = kFixedPriceData.ShopData;

               if ( kShopData.StartTime > 0 )
               {
                    SetButtonState( 1 );

                    StartCoroutine( UpdateBuyRemainTime( kFixedPriceData ) );                   
               }
            }
        }
        else if( _shopdata.ItemLimit == 1 )
        {
            // For range type 0, StartTime is read as DateTime ticks. If it falls in the current
            // year and month, the row stays locked with a countdown to the next month; otherwise
            // it is buyable.
            if ( _shopdata.ItemFixedRangeType == 0 )
            {
                DateTime kStartTime = new DateTime(_shopdata.StartTime);
                DateTime kCurrTime = UI_Menu.CurrDate;

                if (kCurrTime.Year == kStartTime.Year
                    && kCurrTime.Month == kStartTime.Month)
                {
                    SetButtonState(1);
                    
                    StartCoroutine(UpdateBuyRemainTime(_shopdata));
                }
                else
                {
                    SetButtonState(0);
                }
            }
            else
            {
                // Other range types defer to the manager. StartTime is already positive here
                // because the earlier branch took all non-positive values, so any existing
                // FixedPriceData leads to the lock.
                FixedPriceData kFixedPriceData = m_kFixedPriceManager.GetFixedPriceData( _shopdata.ItemType );

                if ( kFixedPriceData == null )
                {
                    this.SetButtonState( 0 );
                }
                else if ( _shopdata.StartTime > 0 )
                {
                    SetButtonState( 1 );

                    StartCoroutine( UpdateBuyRemainTime( kFixedPriceData ) );
                }  
            }            
        }
        else if ( _shopdata.ItemLimit == 4)
        {
            this.SetButtonState( 2 );
        }
    }

	/// <summary>
	/// State 0 = buy button shown, 1 = locked with a countdown, 2 = purchased; any other
	/// value shows none of them.
	/// </summary>
	public void SetButtonState( int _state )
    {
        m_btBuy.gameObject.SetActive( _state == 0 );
        m_goBuyLock.SetActive( _state == 1 );
        m_lbLockTime.gameObject.SetActive(_state == 1 );
        m_goBuyComplete.SetActive( _state == 2 );
	}

    private IEnumerator UpdateCoolTime( ShopData _shopdata )
    {
        while(true)
        {
            yield return new WaitForSecondsRealtime (0.5f);

            int remain = (int) UI_Shop.GetTotalRemainCoolTime( _shopdata );
            if (remain <= 0)
                break;

            m_lbLockTime.gameObject.SetActive(true);
            m_lbLockTime.text = UI_Menu.SecToStrTimeClock( remain );
        }
        SetButtonState( 0 );
    }
    
    /// <summary>
    /// Only the buy button carries a UIDragScrollView, so a drag that starts on it scrolls _view
    /// instead of being swallowed by the button.
    /// </summary>
    public void SetScrollView( UIScrollView _view )
    {
        Transform kTran = transform;
        kTran.FindChild( "Bt_Buy" ).GetComponent<UIDragScrollView>().scrollView    = _view;
    }

    /// <summary>
    /// Maps stat shop indices to stats by implicit increment: ATTACK 101, DEFENSE 102, GOLD 103,
    /// COIN 104, HP 105.
    /// </summary>
    enum EStatShopIndex : int
    {
        NONE        = -1,
        STAT_ATTACK = 101,
        STAT_DEFENSE,
        STAT_GOLD,
        STAT_COIN,
        STAT_HP
    }

    /// <summary>
    /// Runs only while the shop state equals its first enum value (0). It compares the local
    /// player's purchased level for this shop index with the matching max level and toggles the
    /// max-level overlay.
    /// </summary>
    private void RestrictionStat(ShopData kShopData)
    {
        UI_Shop.eSTATE kUiState = UI_Shop.Instance.STATE;
        if (kUiState != 0)
        {
            return;
        }

        const int nHavePlayer = 0;
        PlayerInfo kInfo = PlayerManager.instance.m_PlayerInfo[nHavePlayer];

        uint nShopIndex = kShopData.Index;
        uint nCurrentLevel = 0;
        uint nMaxLevel = 0;
        bool bisMaxState = false;
        EStatShopIndex kStatShopIndex = EStatShopIndex.NONE;
        // The dictionary indexer throws KeyNotFoundException when player 0 has no purchase entry
        // for this index.
        nCurrentLevel = kInfo.myShopPurchaseDic[(int) nShopIndex].Level;
        kStatShopIndex = (EStatShopIndex) ((int) nShopIndex);
        switch ( kStatShopIndex )
        {
            case EStatShopIndex.STAT_ATTACK: 
            case EStatShopIndex.STAT_DEFENSE:
            case EStatShopIndex.STAT_HP:
            {
                nMaxLevel = (uint) (kInfo.m_StatMaxLv_Base);
            }break;
            case EStatShopIndex.STAT_COIN:
            {
                nMaxLevel = (uint) (kInfo.m_StatMaxLv_Coin);
            }break;
            // For STAT_GOLD or any other index, nMaxLevel stays 0. An unsigned level is always at
            // least 0, so the max block is shown.
            default:
            {
                Debug.Log("[!!Error] >> Not Found RestrictionStat ");
            }break;
        }

        bisMaxState = nCurrentLevel >= nMaxLevel;   
        this.SetActiveMaxBlock(bisMaxState);
    }

    /// <summary>
    /// Shows the max-level overlay and the buy button as opposites.
    /// </summary>
    private void SetActiveMaxBlock(bool bActive)
    {
        const bool bisNormal = true;
        
        if (m_kMaxBlock == null)
        {
            Transform kTrans = this.transform.FindChild("MaxBlock");
            m_kMaxBlock = kTrans.gameObject;
        }

        // XOR with true negates. For example, bActive true gives true^true = false, so the button
        // hides exactly when the block shows.
        this.m_btBuy.gameObject.SetActive(bActive ^ bisNormal);
        m_kMaxBlock.SetActive(bActive);
    }
}
