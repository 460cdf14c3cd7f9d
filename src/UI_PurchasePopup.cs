/*
 * Shows a one-time purchase offer tied to the player's current floor. CheckShow picks the first
 * popup entry whose ViewFloor matches, gathers the shop rows it points to, and fills one of three
 * layouts: a gem layout, a package layout with reward icons, or a separate layout for package
 * index 1101. The shop row with the smallest AddItem drives the visibility check, the price and
 * the purchase. Pressing buy stores a PlayerPrefs flag keyed by the popup index, so later
 * CheckShow calls for that entry keep the popup hidden. Awake must run first, because it caches
 * every child widget that CheckShow writes to.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_PurchasePopup : UI_Shop
{

	/// <summary>
	/// PlayerPrefs key prefix with the popup entry's Index appended, giving one flag per entry;
	/// e.g. index 3 reads and writes "DisablePurchasePopup3".
	/// </summary>
	private const string PREFAB_KEY = "DisablePurchasePopup";

	private TweenScale	m_TweenScale;
	private UILabel		m_lbTitle;
	private GameObject	m_goGemGroup;
	private UILabel		m_lbGemInfo;
	private UISprite	m_spGemIcon;
	private GameObject	m_goPkgGroup;
	private UILabel		m_lbPkgInfo;
	private UISprite	m_spPkgIcon;
	private UILabel		m_lbPkgGiveGemCnt;
	private UILabel		m_lbPkgGiveCoinCnt;
	private UILabel		m_lbPkgGivePotionCnt;
	private UILabel		m_lbPkgGiveSPCnt;
	private UILabel		m_lbDesc1;
	private UILabel		m_lbDesc2;
	private UIButton	m_btBuy;
	private UILabel		m_lbCost;

	private Transform m_kTravelBoxTran;
	private GameObject m_kTravelBoxObject;

	public UI_PurchasePopup()
	{
		this.m_TweenScale = null;
		this.m_lbTitle = null;
		this.m_goGemGroup = null;
		this.m_lbGemInfo = null;
		this.m_spGemIcon = null;
		this.m_goPkgGroup = null;
		this.m_lbPkgInfo = null;
		this.m_spPkgIcon = null;
		this.m_lbPkgGiveGemCnt = null;
		this.m_lbPkgGiveCoinCnt = null;
		this.m_lbPkgGivePotionCnt = null;
		this.m_lbPkgGiveSPCnt = null;
		this.m_lbDesc1 = null;
		this.m_lbDesc2 = null;
		this.m_btBuy = null;
		this.m_lbCost = null;
		this.m_kTravelBoxTran = null;
		this.m_kTravelBoxObject = null;
	}

	/// <summary>
	/// Caches widgets by child path under Panel and wires the close button to Hide; the buy button
	/// caption is set from the local text table only here.
	/// </summary>
	void Awake()
	{
		IsAutoHide = true;

		Transform panel = transform.FindChild("Panel");

		m_TweenScale = UI_Menu.GetTweener<TweenScale>(panel);
		UIButton btClose = panel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, Hide);

		m_lbTitle = panel.FindChild("Title/Label").GetComponent<UILabel>();
		Transform gemRoot = panel.FindChild("Gem");
		m_goGemGroup = gemRoot.gameObject;
		m_lbGemInfo = gemRoot.FindChild("Label").GetComponent<UILabel>();
		m_spGemIcon = gemRoot.FindChild("icon").GetComponent<UISprite>();
		
		Transform pkgRoot = panel.FindChild("Pkg");
		m_goPkgGroup = pkgRoot.gameObject;
		m_lbPkgInfo = pkgRoot.FindChild("Label").GetComponent<UILabel>();
		m_spPkgIcon = pkgRoot.FindChild("Icon/icon").GetComponent<UISprite>();
		m_lbPkgGiveGemCnt = pkgRoot.FindChild("ItemGroup/Gem/Label").GetComponent<UILabel>();
		m_lbPkgGiveCoinCnt = pkgRoot.FindChild("ItemGroup/Coin/Label").GetComponent<UILabel>();
		m_lbPkgGivePotionCnt = pkgRoot.FindChild("ItemGroup/Potion/Label").GetComponent<UILabel>();
		m_lbPkgGiveSPCnt = pkgRoot.FindChild("ItemGroup/Skill/Label").GetComponent<UILabel>();

		m_lbDesc1 = panel.FindChild("Lb_info").GetComponent<UILabel>();
		m_lbDesc2 = panel.FindChild("Lb_give").GetComponent<UILabel>();
		Transform buyRoot = panel.FindChild("Bt_Buy");
		m_btBuy = buyRoot.GetComponent<UIButton>();
		buyRoot.FindChild("Lb_buy").GetComponent<UILabel>().text = CDataManager.m_LocalText["purchase"];
		m_lbCost = buyRoot.FindChild("Lb_Value").GetComponent<UILabel>();

		m_kTravelBoxTran = panel.FindChild("Pkg_1101");
		m_kTravelBoxObject = m_kTravelBoxTran.gameObject;

		// Starts inactive; only CheckShow turns the popup on.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Empty because CheckShow fills all the content itself.
	/// </summary>
	protected override void RefreshShopContents() { }

	public void CheckShow()
	{
		PopupShopData popup_data = null;
		List<ShopData> shop_datas = new List<ShopData>();

		// Only the first entry whose ViewFloor equals the current floor is used; the break at the
		// end of the match stops the scan.
		for( int i=0; i<CDataManager.m_PopupShopDatas.Count; ++i )
		{
			if( CDataManager.m_PopupShopDatas[i].ViewFloor == UI_Menu.GetCurrPlayerInfo().m_CurFloor )
			{
				popup_data = CDataManager.m_PopupShopDatas[i];
				// A stored value above 0 means this entry was already bought from this popup, so
				// it stays hidden.
				if( PlayerPrefs.GetInt( PREFAB_KEY + popup_data.Index, 0 ) > 0 )
				{
					gameObject.SetActive( false );
					return;
				}

				// Gathers rows sharing the popup's ShopIndex. A PACKAGE or FIXED_PRICE offer keeps
				// every matching row, one per bundled reward; any other type stops at the first
				// match.
				for( int j=0; j<CDataManager.ShopDatas.Count; ++j )
				{
					ShopData item = CDataManager.ShopDatas[j];
					if( popup_data.ShopIndex == item.Index )
					{
						shop_datas.Add( item );
						if( item.ShopType != ShopData.eNSHOP_TYPE.PACKAGE &&
							item.ShopType != ShopData.eNSHOP_TYPE.FIXED_PRICE )
						{
							break;
						}
					}
				}

				break;
			}
		}

		// The popup is hidden if no entry matches this floor or no shop row has its ShopIndex.
		if( popup_data == null || shop_datas.Count <= 0 )
		{
			gameObject.SetActive( false );
			return;
		}
		
		if( shop_datas.Count > 1 )
		{
			// Orders rows by ascending AddItem so that shop_datas[0] is the row with the smallest
			// AddItem; that row decides the type, the price and the purchase.
			shop_datas.Sort(
				delegate( ShopData _a, ShopData _b )
				{
					return _a.AddItem >= _b.AddItem ? 1 : -1;
				}
			);
		}

		ShopData user_shop_data = UI_Menu.GetUserShopData( (int)shop_datas[0].Index );
		// A StartTime above 0 on the user's copy of that row hides the popup.
		if( user_shop_data.StartTime > 0 )
		{
			gameObject.SetActive( false );
			return;
		}

		gameObject.SetActive( true );
		// All three layouts are hidden first, so only the branch below shows one of them.
		m_goGemGroup.SetActive( false );
		m_goPkgGroup.SetActive( false );
		m_kTravelBoxObject.SetActive( false );

		if( shop_datas[0].ShopType == ShopData.eNSHOP_TYPE.PACKAGE )
		{
			// Shop index 1101 has its own child object and shows only the entry name.
			if (shop_datas[0].Index == 1101)
			{
				m_kTravelBoxObject.SetActive(true);
				UILabel title_label = m_kTravelBoxTran.FindChild("Label").GetComponent<UILabel>();
				title_label.text = popup_data.Name;
			}
			else
			{
				m_goPkgGroup.SetActive( true );

				m_lbPkgInfo.text = popup_data.Name;
				m_spPkgIcon.atlas = ResourceManager.instance.GetAtlas(popup_data.Atlas);
				m_spPkgIcon.spriteName = popup_data.Icon;
				
				List<Transform> targets = new List<Transform>();
				// Each reward slot is the parent of its count label. All four are hidden, then
				// only those with a matching row are shown again.
				m_lbPkgGiveGemCnt.transform.parent.gameObject.SetActive( false );
				m_lbPkgGiveCoinCnt.transform.parent.gameObject.SetActive( false );
				m_lbPkgGivePotionCnt.transform.parent.gameObject.SetActive( false );
				m_lbPkgGiveSPCnt.transform.parent.gameObject.SetActive( false );
				
				for( int i=0; i<shop_datas.Count; ++i )
				{
					ShopData item = shop_datas[i];
					Transform target = null; 
					if( item.ItemType == ShopData.eNITEM_TYPE.CASH )
					{
						target = m_lbPkgGiveGemCnt.transform.parent;
						m_lbPkgGiveGemCnt.text = UI_Menu.NumToUnitStr( item.ItemValue );
						m_lbPkgGiveGemCnt.transform.parent.gameObject.SetActive( true );
					}
					else if( item.ItemType == ShopData.eNITEM_TYPE.COIN )
					{
						target = m_lbPkgGiveCoinCnt.transform.parent;
						m_lbPkgGiveCoinCnt.text = UI_Menu.NumToUnitStr( item.ItemValue );
						m_lbPkgGiveCoinCnt.transform.parent.gameObject.SetActive( true );
					}
					else if( item.ItemType == ShopData.eNITEM_TYPE.HEAL_POTION )
					{
						target = m_lbPkgGivePotionCnt.transform.parent;
						// The potion count comes from GiveCount; the other three counts come from
						// ItemValue.
						m_lbPkgGivePotionCnt.text = UI_Menu.NumToUnitStr( item.GiveCount );
						m_lbPkgGivePotionCnt.transform.parent.gameObject.SetActive( true );
					}
					else if( item.ItemType == ShopData.eNITEM_TYPE.SKILL_POINT )
					{
						target = m_lbPkgGiveSPCnt.transform.parent;
						m_lbPkgGiveSPCnt.text = UI_Menu.NumToUnitStr( item.ItemValue );
						m_lbPkgGiveSPCnt.transform.parent.gameObject.SetActive( true );
					}
					
					// Rows of any other item type produce no slot and are left out of the layout.
					if( target != null )
					{
						target.gameObject.SetActive( true );
						targets.Add( target );
					}
				}
				
				// Centres the shown slots 80 units apart around x = 0; e.g. 3 slots sit at -80, 0
				// and 80, and a single slot sits at 0.
				float startX = -40.0f * (targets.Count - 1);
				for( int i=0; i<targets.Count; ++i )
				{
					targets[i].localPosition = new Vector3( startX + i * 80.0f, 0.0f, 0.0f );
				}
			}
		}
		else
		{
			m_goGemGroup.SetActive( true );
			
			m_lbGemInfo.text = popup_data.Name;
			m_spGemIcon.atlas = ResourceManager.instance.GetAtlas( popup_data.Atlas );
			m_spGemIcon.spriteName = popup_data.Icon;
		}

		m_lbTitle.text = popup_data.Title;
		m_lbDesc1.text = popup_data.Desc1;
		m_lbDesc2.text = popup_data.Desc2;

		// The #,# pattern groups thousands, so 12000 shows as 12,000 after the leading backslash
		// and space; a cost of 0 prints no digits.
		m_lbCost.text = string.Format( "\\ {0:#,#}", shop_datas[0].CostValue );

		// Set replaces any earlier handler, so the button always buys the row from the latest
		// CheckShow. The flag is written before ClickBuy runs.
		EventDelegate.Set( m_btBuy.onClick,
			delegate()
			{
				PlayerPrefs.SetInt( PREFAB_KEY + popup_data.Index, 1 );
				ClickBuy( shop_datas[0] );
			}
		);

		// Plays the panel's scale tween and forces the scale back to one when it finishes.
		UI_Menu.PlayTweener( m_TweenScale,
			delegate()
			{
				m_TweenScale.transform.localScale = Vector3.one;
			}
		);
	}

	/// <summary>
	/// Only deactivates the popup and leaves the purchase flag untouched, so closing without buying
	/// lets the popup appear again.
	/// </summary>
	public override void Hide()
	{
		gameObject.SetActive( false );
	}
}
