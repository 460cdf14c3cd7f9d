/*
 * Runs an item production screen. The left panel shows the selected recipe's icon, price, required
 * materials and a result preview. The right panel lists items in three tabbed, scrolling tables
 * (total, weapon, defence), with two entries per pooled row. The item lists, the current tab, each
 * tab's selected index and each sort direction are kept on the ItemProductionManager singleton,
 * and this component reads and writes them there. Awake finds the child objects by path and builds
 * the tables and sort popups, and Start wires the tab toggles and empties the left panel. After
 * that, row drawing (InitContents), entry clicks (SelectProductionItem) and sort choices
 * (ChangeTableData) each redraw from that shared state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ObteVex;

/// <summary>
/// Awake must run before MaterialItemRefresh or StartRunEffect is used, because both work on
/// objects that Awake looks up and creates.
/// </summary>
public class UI_ItemProduction : BaseUIComponent {
	/// <summary>
	/// Smallest slot count any table is built with. A list shorter than this still gets 8 slots,
	/// that is 4 two-entry rows, and the slots with no data are drawn as blocked placeholders.
	/// </summary>
	private const int MAXNUM_TABLE_SHOWLIST = 8;

	private UISprite m_spProductionItem;
	private UISprite m_spProductionItemRank;
	private GameObject m_goProductionEffect;
	private GameObject m_goRunEffect;

	/// <summary>
	/// Parent of the result preview (icon, grade, name, stat, sockets). It stays hidden until an
	/// entry is selected and is hidden again on every tab change.
	/// </summary>
	private GameObject m_goResultItem;

	/// <summary>
	/// One sprite per socket on the result preview; only the first SocketCount of them are shown
	/// for the selected item.
	/// </summary>
	private UISprite[] m_spItemSlots;
	private UISprite m_spResultItem;
	private UISprite m_spResultItemRank;

	/// <summary>
	/// Material slot components added in Awake. Index i matches materialItemList[i] of the shown
	/// recipe and the same index in the m_spIcon, m_lbMatNames and m_lbMatNums arrays.
	/// </summary>
	private List<ItemProductionNeedItem> m_ProductionNeedItemList;

	private UIButton m_btProduction;
	private UILabel m_lbProductionPrice;

	private UILabel m_lbProductionItemName;
	private UILabel m_lbProductionItemValue;

	private UISprite m_spGauge;

	/// <summary>
	/// Parallel arrays for the material rows in the info area, filled by SetItemMaterialInfo with
	/// the same index used for m_ProductionNeedItemList.
	/// </summary>
	private UISprite[] m_spIcon;
	private UILabel[] m_lbMatNames;
	private UILabel[] m_lbMatNums ;

	private UIToggle m_tgTotal;
	private UIToggle m_tgWeapon;
	private UIToggle m_tgDefence;

	/// <summary>
	/// One wrap-content table per tab; all three use InitContents as their row callback.
	/// </summary>
	private KSTableUtil m_tbTotal;
	private KSTableUtil m_tbWeapon;
	private KSTableUtil m_tbDefence;

	/// <summary>
	/// Check-mark sprites of every pooled row, added in the order row 0 content 0, row 0 content 1,
	/// row 1 content 0, and so on. Each even index and the odd index after it belong to the same
	/// row.
	/// </summary>
	private List<UISprite> m_spSelectProductionTotalList;
	private List<UISprite> m_spSelectProductionWeaponList;
	private List<UISprite> m_spSelectProductionDefenceList;

	/// <summary>
	/// Sort popups, one per table; PopupListSetting gives each of them its own list of entries.
	/// </summary>
	private KSPopupList m_plTotal;
	private KSPopupList m_plWeapon;
	private KSPopupList m_plDefence;

	/// <summary>
	/// Every fade tween of the production slot and the material slots. Awake disables them, and
	/// only StartRunEffect enables them and plays them all together.
	/// </summary>
	List<TweenAlpha> tweenAlphas = new List<TweenAlpha>();
	/// <summary>
	/// Both counts are 3. They size the material and socket arrays and bound the loops that index
	/// manager data by slot.
	/// </summary>
	private readonly int m_nMaterialCount = 3;
	private readonly int m_nSocketCount = 3;

	#region MonoBehaviour functions
	/// <summary>
	/// The steps run in dependency order: the material checks run before any table is built, and
	/// all three popups exist before PopupListSetting uses them. The tab type is forced to TOTAL
	/// last.
	/// </summary>
	private void Awake() {
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InventoryItems);

		ListProductionMaterialCheck();

		Transform trLeft = transform.Find("UI_Left");

		//SlotItemIconChange
		m_spProductionItem = trLeft.Find("UI_Slot/UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite>();
		// Each sprite's TweenAlpha is collected so StartRunEffect can fade the whole slot at once.
		tweenAlphas.Add(m_spProductionItem.GetComponent<TweenAlpha>());

		m_spProductionItemRank = trLeft.Find("UI_Slot/UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite>();
		tweenAlphas.Add(m_spProductionItemRank.GetComponent<TweenAlpha>());

		// Only the background's tween is kept, not the sprite itself.
		tweenAlphas.Add(trLeft.Find("UI_Slot/UI_Item/Bt_Icon/Sp_Background").GetComponent<TweenAlpha>());

		m_goProductionEffect = trLeft.Find("UI_Slot/UI_Item/Bt_Icon/UI_FX_06").gameObject;
		// Both effects start off. StartRunEffect and SelectProductionItem turn them on later.
		m_goProductionEffect.SetActive(false);
		m_goRunEffect = trLeft.Find("UI_FX_07").gameObject;
		m_goRunEffect.SetActive(false);

		//SlotItemivIconChange
		m_ProductionNeedItemList = new List<ItemProductionNeedItem>();

		ItemProductionNeedItem pni = null;

		for(int i = 0; i < m_nMaterialCount; i++) {
			// A new ItemProductionNeedItem is added to each of Bt_Slot0 to Bt_Slot2, and that
			// slot's three tweens join the shared fade list.
			pni = trLeft.Find("UI_Slot/UI_Materials/Bt_Slot" + i).gameObject.AddComponent<ItemProductionNeedItem>();
			m_ProductionNeedItemList.Add(pni);

			tweenAlphas.Add(pni.TweenAlpha_Background);
			tweenAlphas.Add(pni.TweenAlpha_Item);
			tweenAlphas.Add(pni.TweenAlpha_Name);
		}

		// The tweens are disabled so nothing fades until StartRunEffect enables them again.
		for(int i = 0; i < tweenAlphas.Count; i++) {
			tweenAlphas[ i ].enabled = false;
		}

		m_btProduction = trLeft.Find("Bt_Production").GetComponent<UIButton>();

		m_lbProductionPrice = transform.Find("UI_Left/Sp_Price/Lb_Price_Value").GetComponent<UILabel>();

		m_spResultItem = trLeft.Find("UI_Info/UI_Item/Sp_Item").GetComponent<UISprite>();
		m_spResultItemRank = trLeft.Find("UI_Info/UI_Item/Sp_Grade").GetComponent<UISprite>();

		m_goResultItem = trLeft.Find("UI_Info/UI_Item").gameObject;

		m_spGauge = trLeft.Find("UI_Info/UI_Gauge/Sp_Fore").GetComponent<UISprite>();

		m_spIcon = new UISprite[ m_nMaterialCount ];
		m_lbMatNames = new UILabel[ m_nMaterialCount ];
		m_lbMatNums = new UILabel[ m_nMaterialCount ];

		// Bounded by m_lbMatNames.Length, which equals m_nMaterialCount because all three arrays
		// were just created with that size.
		for(int i = 0; i < m_lbMatNames.Length; i++) {
			m_spIcon[ i ] = trLeft.Find("UI_Info/UI_Material/UI_Mat" + i + "/Sp_Icon").GetComponent<UISprite>();
			m_lbMatNames[ i ] = trLeft.Find("UI_Info/UI_Material/UI_Mat" + i + "/Lb_Name").GetComponent<UILabel>();
			m_lbMatNums[ i ] = trLeft.Find("UI_Info/UI_Material/UI_Mat" + i + "/Lb_MaxValue").GetComponent< UILabel>();
		}

		m_spItemSlots = new UISprite[ m_nSocketCount ];
		for(int i = 0; i < m_spItemSlots.Length; i++) {
			// Socket sprites are looked up under the result item and hidden until an item with
			// sockets is selected.
			m_spItemSlots[ i ] = m_goResultItem.transform.Find("UI_Socket/Sp_Slot" + i).GetComponent<UISprite>();
			m_spItemSlots[ i ].gameObject.SetActive(false);
		}
		m_goResultItem.SetActive(false);

		m_lbProductionItemName = trLeft.Find("UI_Info/UI_Item/Lb_Name").GetComponent<UILabel>();
		m_lbProductionItemValue = trLeft.Find("UI_Info/UI_Item/Lb_Value").GetComponent<UILabel>();

		Transform trRight = transform.Find("UI_Right/UI_Tab");

		m_tgTotal = trRight.Find("UI_Total").GetComponent<UIToggle>();
		m_tgWeapon = trRight.Find("UI_Weapon").GetComponent<UIToggle>();
		m_tgDefence = trRight.Find("UI_Defence").GetComponent<UIToggle>();

		//UI_Inventory
		trRight = transform.Find("UI_Right");
		int nCount = 0;

		m_tbTotal = trRight.Find("UI_ScrollViews/UI_Total/Tb_Total").gameObject.AddComponent<ObteVex.KSTableUtil>();

		// Slot count for the table. A list with 8 or more entries gets Count + 1 slots, so an odd
		// count rounds up when halved; a shorter list gets 8. Example: 11 items gives 12 / 2 = 6
		// rows, 10 items gives 11 / 2 = 5 rows, and 3 items gives 8 / 2 = 4 rows.
		if(ItemProductionManager.instance.proDuctionItemTotalItemList.Count >= MAXNUM_TABLE_SHOWLIST) {
			nCount = ItemProductionManager.instance.proDuctionItemTotalItemList.Count + 1;
		}
		else {
			nCount = MAXNUM_TABLE_SHOWLIST;
		}

		// The slot count is halved because InitContents fills two entries from each row object.
		m_tbTotal.SetInit(InitContents, nCount / 2);

		//인벤토리 최초 팝업 리스트 갖고오기
		m_plTotal = m_tbTotal.transform.parent.Find("UI_PopupList").gameObject.AddComponent<KSPopupList>();

		m_spSelectProductionTotalList = new List<UISprite>();
		m_spSelectProductionWeaponList = new List<UISprite>();
		m_spSelectProductionDefenceList = new List<UISprite>();

		m_tbTotal.transform.Find("ScrollView").GetComponent<UIScrollView>().enabled = true;

		//활성화 된 아이템 갯수만 선정합니다.
		for(int nChild = 0, childMax = m_tbTotal.WrapContent.transform.childCount; nChild < childMax; nChild++) {
			// childMax is read once from the WrapContent. Both contents' Sp_Check sprites of each
			// pooled row are recorded, whether or not the row holds data.
			for(int nInvenChild = 0; nInvenChild < 2; nInvenChild++) {
				m_spSelectProductionTotalList.Add(m_tbTotal.GetContent(nChild).Find("UI_Inventory_Content" + nInvenChild).transform.Find("Sp_Check").GetComponent<UISprite>());
			}
		}

		// Built with the same row rule as the total table, but counted from the weapon list.
		m_tbWeapon = trRight.Find("UI_ScrollViews/UI_Weapon/Tb_Weapon").gameObject.AddComponent<ObteVex.KSTableUtil>();

		if(ItemProductionManager.instance.proDuctionWeaponItemList.Count >= MAXNUM_TABLE_SHOWLIST) {
			nCount = ItemProductionManager.instance.proDuctionWeaponItemList.Count + 1;
		}
		else {
			nCount = MAXNUM_TABLE_SHOWLIST;
		}

		m_tbWeapon.SetInit(InitContents, nCount / 2);

		//인벤토리 최초 팝업 리스트 갖고오기
		m_plWeapon = m_tbWeapon.transform.parent.Find("UI_PopupList").gameObject.AddComponent<KSPopupList>();

		//활성화 된 아이템 갯수만 선정합니다.
		for(int nChild = 0, childMax = m_tbWeapon.WrapContent.transform.childCount; nChild < childMax; nChild++) {
			for(int nInvenChild = 0; nInvenChild < 2; nInvenChild++) {
				m_spSelectProductionWeaponList.Add(m_tbWeapon.GetContent(nChild).Find("UI_Inventory_Content" + nInvenChild).transform.Find("Sp_Check").GetComponent<UISprite>());
			}
		}

		// Same row rule again, counted from the defence list.
		m_tbDefence = trRight.Find("UI_ScrollViews/UI_Defence/Tb_Defence").gameObject.AddComponent<ObteVex.KSTableUtil>();

		if(ItemProductionManager.instance.proDuctionDefenceItemList.Count >= MAXNUM_TABLE_SHOWLIST) {
			nCount = ItemProductionManager.instance.proDuctionDefenceItemList.Count + 1;
		}
		else {
			nCount = MAXNUM_TABLE_SHOWLIST;
		}

		m_tbDefence.SetInit(InitContents, nCount / 2);

		//인벤토리 최초 팝업 리스트 갖고오기
		m_plDefence = m_tbDefence.transform.parent.Find("UI_PopupList").gameObject.AddComponent<KSPopupList>();

		//활성화 된 아이템 갯수만 선정합니다.
		for(int nChild = 0, childMax = m_tbDefence.WrapContent.transform.childCount; nChild < childMax; nChild++) {
			for(int nInvenChild = 0; nInvenChild < 2; nInvenChild++) {
				m_spSelectProductionDefenceList.Add(m_tbDefence.GetContent(nChild).Find("UI_Inventory_Content" + nInvenChild).transform.Find("Sp_Check").GetComponent<UISprite>());
			}
		}
		
		// Runs only after all three popups have been assigned above. It also resets every
		// selection index to -1.
		PopupListSetting();

		// Only the total table's parent stays active, matching the tab forced below.
		m_tbWeapon.transform.parent.gameObject.SetActive(false);
		m_tbDefence.transform.parent.gameObject.SetActive(false);

		//최초 아이템 정렬은 전체 Total
		ItemProductionManager.instance.eTabType = eTAB_TYPE.TOTAL;
		// No toggle listener is registered yet, so this change does not call TabChange.
		m_tgTotal.value = true;
	}

	private void Start() {
		// The listeners are added here, after Awake has set the total toggle, so that first change
		// never reaches TabChange.
		EventDelegate.Add(m_tgTotal.onChange, TabChange);
		EventDelegate.Add(m_tgWeapon.onChange, TabChange);
		EventDelegate.Add(m_tgDefence.onChange, TabChange);

		// The left panel starts with no selection and the production button bound to
		// EmptyItemClick.
		EmptyItem();
	}
	#endregion

	/// <summary>
	/// Shows the materials again from ItemProductionManager.productionItem and redraws all three
	/// tables, which runs the material check again for each drawn entry. materialItemList may hold
	/// at most three entries, one per slot component.
	/// </summary>
	public void MaterialItemRefresh() {
		for(int i = 0, maxiNeedItemCount = ItemProductionManager.instance.productionItem.materialItemList.Count; i < maxiNeedItemCount; i++) {
			m_ProductionNeedItemList[ i ].ShowItem(ItemProductionManager.instance.productionItem.materialItemList[ i ]);
		}

		TotalTabSortRefresh();
		WeaponTabSortRefresh();
		DefenceTabSortRefresh();
	}

	/// <summary>
	/// Coroutine lasting about five seconds. The TransparencyBlock UI component is added at the
	/// start and removed only after the final wait.
	/// </summary>
	public IEnumerator StartRunEffect() {
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);

		m_goProductionEffect.SetActive(false);

		// The object is turned off and then on, so an effect that is already active is enabled
		// again from the start.
		m_goRunEffect.SetActive(false);
		m_goRunEffect.SetActive(true);

		for(int i = 0; i < tweenAlphas.Count; i++) {
			tweenAlphas[ i ].enabled = true;
			tweenAlphas[ i ].PlayForward();
		}
		// Tweens play forward for 4 seconds, then in reverse for 1 second, before the production
		// effect is shown again.
		yield return new WaitForSeconds(4f);

		for(int i = 0; i < tweenAlphas.Count; i++) {
			tweenAlphas[ i ].PlayReverse();
		}

		yield return new WaitForSeconds(1f);

		m_goProductionEffect.SetActive(true);

		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
	}

	/// <summary>
	/// Puts the left panel back into its no-selection state. It is called at Start and on every tab
	/// change, and it does not touch table check marks or the result preview.
	/// </summary>
	private void EmptyItem() {
		m_spProductionItem.gameObject.SetActive(false);
		m_spProductionItemRank.gameObject.SetActive(false);
		m_goProductionEffect.SetActive(false);

		m_lbProductionPrice.text = (0).ToString();

		m_lbProductionItemName.text = string.Empty;
		m_lbProductionItemValue.text = string.Empty;

		// Set replaces any earlier ProductionItemClick binding, so the button does nothing
		// item-specific until another entry is selected.
		EventDelegate.Set(m_btProduction.onClick, () => { EmptyItemClick(); });

		for(int i = 0; i < m_nMaterialCount; i++) {
			m_ProductionNeedItemList[ i ].Empty();
		}

		SetActiveItemMaterialInfo(false);
	}

	/// <summary>
	/// Shared onChange handler of all three toggles. It reads the old tab before TabStateChange
	/// overwrites it and routes to the first toggle that is on; if none is on, nothing changes.
	/// </summary>
	private void TabChange() {
		eTAB_TYPE eBeFore = ItemProductionManager.instance.eTabType;

		if(m_tgTotal.value == true) {
			TabStateChange(eBeFore, eTAB_TYPE.TOTAL);
		}
		else if(m_tgWeapon.value == true) {
			TabStateChange(eBeFore, eTAB_TYPE.WEAPON);
		}
		else if(m_tgDefence.value == true) {
			TabStateChange(eBeFore, eTAB_TYPE.DEFENCE);
		}
	}

	/// <summary>
	/// Empties the left panel, hides every visible check mark of the tab being left, and sets that
	/// tab's index to -1. Because no content index equals -1, returning to that tab later draws no
	/// check mark.
	/// </summary>
	private void TabStateChange(eTAB_TYPE p_eBeforeTab, eTAB_TYPE p_eCurrentTab) {
		Debug.Log(p_eBeforeTab);

		int nLength = 0;

		EmptyItem();

		switch(p_eBeforeTab) {
			case eTAB_TYPE.TOTAL: {
				nLength = m_spSelectProductionTotalList.Count;

				for(int i = 0; i < nLength; i++) {
					if(m_spSelectProductionTotalList[ i ].gameObject.activeSelf == true) {
						m_spSelectProductionTotalList[ i ].gameObject.SetActive(false);
					}
				}

				ItemProductionManager.instance.nSelectTotalListIndex = -1;
			}
			break;

			case eTAB_TYPE.WEAPON: {
				nLength = m_spSelectProductionWeaponList.Count;

				for(int i = 0; i < nLength; i++) {
					if(m_spSelectProductionWeaponList[ i ].gameObject.activeSelf == true) {
						m_spSelectProductionWeaponList[ i ].gameObject.SetActive(false);
					}
				}

				ItemProductionManager.instance.nSelectWeaponListIndex = -1;
			}
			break;

			case eTAB_TYPE.DEFENCE: {
				nLength = m_spSelectProductionDefenceList.Count;

				for(int i = 0; i < nLength; i++) {
					if(m_spSelectProductionDefenceList[ i ].gameObject.activeSelf == true) {
						m_spSelectProductionDefenceList[ i ].gameObject.SetActive(false);
					}
				}

				ItemProductionManager.instance.nSelectDefenceListIndex = -1;
			}
			break;

		}

		// The new tab becomes current only here, and InitContents chooses its list from this
		// value.
		ItemProductionManager.instance.eTabType = p_eCurrentTab;
		m_goResultItem.SetActive(false);
	}

	private void InitContents(GameObject go, int nWrapIndex, int nRealIndex) {
		//테이블 Wrap Content 적용시키고 하나의 프리팹에서 두개의 아이템을 보여줘야하니 두개를 섞어서 뿌려줄 경우 오브젝트를 찾아준다.
		for(int i = 0; i < 2; i++) {
			// Draws the two entries of row nRealIndex from the current tab's list, whichever table
			// calls it. The entry index is nRealIndex * 2 + i, so row 3 draws items 6 and 7; an
			// index at or past the list length becomes a blocked placeholder.
			GameObject goContent = go.transform.Find("UI_Inventory_Content" + i).gameObject;

			UIButton btBackGround = goContent.transform.Find("Bt_Background").GetComponent<UIButton>();
			GameObject goBlock = btBackGround.transform.FindChild("Sp_WindowBlock").gameObject;

			//Icon
			UISprite spIcon = goContent.transform.Find("Sp_Icon").GetComponent<UISprite>();

			//소켓 Slot
			UISprite[] spSockets = new UISprite[ m_nSocketCount ];
			for(int j = 0; j < m_nSocketCount; j++) {
				spSockets[ j ] = goContent.transform.Find("UI_ItemInfo/UI_Jewels/Sp_Slot" + j).GetComponent<UISprite>();
			}

			//제조 가능 Check
			UISprite spCheck = goContent.transform.Find("Sp_Check").GetComponent<UISprite>();

			//제조 가능율
			UILabel lbProductionChange = goContent.transform.Find("Lb_Possibility").GetComponent<UILabel>();

			//아이템 이름
			UILabel lbName = goContent.transform.Find("Lb_Name").GetComponent<UILabel>();

			//등급
			UILabel lbGrade = goContent.transform.Find("UI_ItemInfo/Lb_Grade").GetComponent<UILabel>();

			//스탯
			UILabel lbStat = goContent.transform.Find("UI_ItemInfo/Lb_Stat").GetComponent<UILabel>();

			//제조 가능 여부 Sprite
			UISprite spProductionCheck = goContent.transform.Find("Sp_Possibility").GetComponent<UISprite>();

			//제조 불가능 여부 Sprite
			UISprite spProductionLack = goContent.transform.Find("Sp_Lack").GetComponent<UISprite>();

			int nProductionCount = 0;

			// If eTabType is MAX, no case matches, nProductionCount stays 0, and both entries
			// become placeholders.
			switch(ItemProductionManager.instance.eTabType) {
				case eTAB_TYPE.TOTAL:
					nProductionCount = ItemProductionManager.instance.proDuctionItemTotalItemList.Count;
					break;

				case eTAB_TYPE.WEAPON:
					nProductionCount = ItemProductionManager.instance.proDuctionWeaponItemList.Count;
					break;

				case eTAB_TYPE.DEFENCE:
					nProductionCount = ItemProductionManager.instance.proDuctionDefenceItemList.Count;
					break;
			}

			int nContentIndex = nRealIndex * 2 + i;

			//블락킹
			if(nProductionCount <= nContentIndex) {
				// Placeholder branch: plain background, block overlay shown, and every data widget
				// hidden.
				btBackGround.normalSprite = "bg_item_info_normal";

				goBlock.SetActive(true);
				spIcon.gameObject.SetActive(false);
				GameObject goSockets = goContent.transform.Find("UI_ItemInfo/UI_Jewels").gameObject;
				goSockets.SetActive(false);
				spCheck.gameObject.SetActive(false);

				lbProductionChange.gameObject.SetActive(false);
				lbName.gameObject.SetActive(false);
				lbGrade.gameObject.SetActive(false);
				lbStat.gameObject.SetActive(false);
				spProductionCheck.gameObject.SetActive(false);
				spProductionLack.gameObject.SetActive(false);
			}
			else {
				goContent.gameObject.SetActive(true);

				//오브젝트를 실시간으로 버틀러에 넣어주는 상황에서 Grid의 내부 정렬을 위해서 오브젝트에 Data을 넣어두어 재정렬을 시켜준다.
				TableItemRealIndex tableItemRealIndex = goContent.GetComponent<TableItemRealIndex>();

				// The item index and wrap index are stored on the content object so the
				// TabSortRefresh methods can find and redraw this row later. The stored nRealIndex
				// is the item index, not the row index.
				if(tableItemRealIndex == null) {
					tableItemRealIndex = goContent.AddComponent<TableItemRealIndex>();
				}

				tableItemRealIndex.nRealIndex = nContentIndex;
				tableItemRealIndex.nWrapIndex = nWrapIndex;

				ProductionItemData productionItem = new ProductionItemData();

				int nSelectIndex = 0;

				switch(ItemProductionManager.instance.eTabType) {
					case eTAB_TYPE.TOTAL:
						productionItem = ItemProductionManager.instance.proDuctionItemTotalItemList[ nContentIndex ];
						nSelectIndex = ItemProductionManager.instance.nSelectTotalListIndex;
						break;

					case eTAB_TYPE.WEAPON:
						productionItem = ItemProductionManager.instance.proDuctionWeaponItemList[ nContentIndex ];
						nSelectIndex = ItemProductionManager.instance.nSelectWeaponListIndex;
						break;

					case eTAB_TYPE.DEFENCE:
						productionItem = ItemProductionManager.instance.proDuctionDefenceItemList[ nContentIndex ];
						nSelectIndex = ItemProductionManager.instance.nSelectDefenceListIndex;
						break;
				}

				// goContent, nContentIndex and productionItem are declared inside the loop body,
				// so each entry's lambda captures its own values. Set replaces the handler left
				// from the row's earlier data.
				EventDelegate.Set(btBackGround.onClick,
								  () => { SelectProductionItem(goContent, nContentIndex, productionItem); });

				// The background sprite name is built from the grade's enum name in lower case.
				btBackGround.normalSprite = "bg_item_info_" + productionItem.itemData.Grade.ToString().ToLower();

				goBlock.SetActive(false);

				//아이템 Icon 설정
				spIcon.atlas = ResourceManager.instance.GetAtlas(productionItem.itemData.AtlasName);
				spIcon.spriteName = productionItem.itemData.SpriteName;

				//소켓 설정
				for(int j = 0; j < m_nSocketCount; j++) {
					// Sockets past the item's SocketCount are hidden, and no more than
					// m_nSocketCount can show. Jewel markers are always cleared.
					spSockets[ j ].gameObject.SetActive(j < productionItem.itemData.SocketCount);
					spSockets[ j ].transform.Find("Sp_Jewel").gameObject.SetActive(false);
				}

				spCheck = goContent.transform.Find("Sp_Check").GetComponent<UISprite>();

				// The check mark is on only for the tab's stored selection.
				spCheck.gameObject.SetActive(nSelectIndex == nContentIndex);

				// The manager's material check decides which of the two marker sprites is shown.
				if(ItemProductionManager.instance.ProductionMaterialCheck(productionItem) == true) {
					spProductionCheck.gameObject.SetActive(true);
					spProductionLack.gameObject.SetActive(false);
				}
				else {
					spProductionCheck.gameObject.SetActive(false);
					spProductionLack.gameObject.SetActive(true);
				}

				lbName.text = productionItem.itemData.ItemNameId;
				Color col = ItemManager.instance.GetColorOfGrade(productionItem.itemData.Grade);
				lbName.color = col;

				lbGrade.text = ItemManager.instance.GetGradeText(productionItem.itemData.Grade);
				lbGrade.color = col;

				lbStat.text = GetStat(productionItem.itemData);
			}
		}
	}

	/// <summary>
	/// Returns the stat name followed by a value. For hand items the value is the average of a
	/// minimum and a maximum attack, each a ratio times unItemAttack, truncated to int. Example:
	/// min string "0.8,1.0" gives 0.8 (part 0) and max string "1.0,1.2" gives 1.2 (part 1); with
	/// attack 100 the result is (80 + 120) / 2 = 100.
	/// </summary>
	private string GetStat(ItemData itemdata) {
		switch(itemdata.ItemSubKind) {
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				// Backticks are removed before splitting on commas. The max string needs at least
				// two parts, and float.Parse follows the current culture's number format.
				float min = float.Parse(itemdata.strItemAttackMinRatio.Replace("`", string.Empty).Split(',')[ 0 ]) * itemdata.unItemAttack;
				float max = float.Parse(itemdata.strItemAttackMaxRatio.Replace("`", string.Empty).Split(',')[ 1 ]) * itemdata.unItemAttack;
				return InventoryManager.instance.GetItemStatName(itemdata) + " " + (int)((min + max) / 2);
			default:
				// All other sub kinds show usItemMaxHP as it is.
				return InventoryManager.instance.GetItemStatName(itemdata) + " " + itemdata.usItemMaxHP;
		}
	}

	/// <summary>
	/// Click handler for one entry. It marks the entry selected in the current tab, then fills the
	/// production slot, price, button, result preview and material rows from p_ProductionItem.
	/// </summary>
	private void SelectProductionItem(GameObject p_gobjContent, int p_nSlotIndex, ProductionItemData p_ProductionItem) {
		SelectSlot(p_gobjContent, p_nSlotIndex, p_ProductionItem);

		m_spProductionItem.atlas = ResourceManager.instance.GetAtlas(p_ProductionItem.itemData.AtlasName);
		m_spProductionItem.spriteName = p_ProductionItem.itemData.SpriteName;
		// This rank sprite uses the grade's numeric value, while the result preview's grade sprite
		// below uses the grade name in upper case.
		m_spProductionItemRank.spriteName = "img_forge_grade_" + (int)p_ProductionItem.itemData.Grade;

		m_spProductionItem.gameObject.SetActive(true);
		m_spProductionItemRank.gameObject.SetActive(true);
		m_goProductionEffect.SetActive(true);

		SetActiveItemMaterialInfo(true);

		m_lbProductionPrice.text = p_ProductionItem.nPrice.ToString();
		// Rebinding replaces EmptyItemClick or the handler of a previously selected item.
		EventDelegate.Set(m_btProduction.onClick, () => { ProductionItemClick(p_ProductionItem); });

		m_spResultItem.atlas = ResourceManager.instance.GetAtlas(p_ProductionItem.itemData.AtlasName);
		m_spResultItem.spriteName = p_ProductionItem.itemData.SpriteName;
		m_spResultItemRank.spriteName = "ico_grade_"+ p_ProductionItem.itemData.Grade.ToString().ToUpper();
		
		m_lbProductionItemName.text = p_ProductionItem.itemData.ItemNameId;

		Color color = ItemManager.instance.GetColorOfGrade(p_ProductionItem.itemData.Grade);
		m_lbProductionItemName.color = color;

		m_lbProductionItemValue.text = GetStat(p_ProductionItem.itemData);

		for(int i = 0; i < m_spItemSlots.Length; i++) {
			m_spItemSlots[ i ].gameObject.SetActive(i < p_ProductionItem.itemData.SocketCount);
		}

		m_goResultItem.SetActive(true);

		// materialItemList is indexed 0 to 2 directly, so the recipe must have at least three
		// material entries.
		for(int i = 0; i < m_nMaterialCount; i++) {
			m_ProductionNeedItemList[ i ].ShowItem(p_ProductionItem.materialItemList[ i ]);
			SetItemMaterialInfo(i, p_ProductionItem.materialItemList[ i ]);
		}
	}

	//각 컨텐츠의 Wrap Index를 넘겨주면 체크하는 것으로 종류에따라 다른 index 오브젝트를 가져와야함.
	private void SelectSlot(GameObject p_gobjContent, int p_nSlotIndex, ProductionItemData p_ProductionItem) {
		int nLength = 0;

		switch(ItemProductionManager.instance.eTabType) {
			case eTAB_TYPE.TOTAL: {
				nLength = m_spSelectProductionTotalList.Count;

				for(int i = 0; i < nLength; i++) {
					if(m_spSelectProductionTotalList[ i ].gameObject.activeSelf == true) {
						m_spSelectProductionTotalList[ i ].gameObject.SetActive(false);
					}
				}

				ItemProductionManager.instance.nSelectTotalListIndex = p_nSlotIndex;
			}
			break;

			case eTAB_TYPE.WEAPON: {
				nLength = m_spSelectProductionWeaponList.Count;

				for(int i = 0; i < nLength; i++) {
					if(m_spSelectProductionWeaponList[ i ].gameObject.activeSelf == true) {
						m_spSelectProductionWeaponList[ i ].gameObject.SetActive(false);
					}
				}

				ItemProductionManager.instance.nSelectWeaponListIndex = p_nSlotIndex;
			}
			break;

			case eTAB_TYPE.DEFENCE: {
				nLength = m_spSelectProductionDefenceList.Count;

				for(int i = 0; i < nLength; i++) {
					if(m_spSelectProductionDefenceList[ i ].gameObject.activeSelf == true) {
						m_spSelectProductionDefenceList[ i ].gameObject.SetActive(false);
					}
				}

				ItemProductionManager.instance.nSelectDefenceListIndex = p_nSlotIndex;
			}
			break;
		}

		// The clicked content's Sp_Check is found by path; it is one of the sprites in the tracked
		// lists.
		p_gobjContent.transform.Find("Sp_Check").gameObject.SetActive(true);
	}

	/// <summary>
	/// Bound to the production button once an entry is selected; it only logs the item name.
	/// </summary>
	private void ProductionItemClick(ProductionItemData p_ProductionItem) {
		Debug.Log("ProductionItemClick " + p_ProductionItem.itemData.ItemNameId);
	}

	/// <summary>
	/// Bound while nothing is selected; the body is empty, so clicks at that point have no effect.
	/// </summary>
	private void EmptyItemClick() {

	}

	/// <summary>
	/// The item is stored on the manager before the request is sent, so MaterialItemRefresh, which
	/// reads productionItem, shows this recipe. The request carries the item code cast to int and
	/// the price.
	/// </summary>
	private void ProductionItemStart(ProductionItemData p_ProductionItem) {
		ItemProductionManager.instance.productionItem = p_ProductionItem;
		NetworkManager.instance.networkSender.SendMakeItem((int)p_ProductionItem.itemData.ItemCode, p_ProductionItem.nPrice);
	}

	/// <summary>
	/// Resets all selection indices and sets every sort direction to UP. It then gives each popup
	/// three entries, for eSORT.DEFAULT, GRADE and PRODUCTION, each with an UP and a DOWN callback
	/// into ChangeTableData.
	/// </summary>
	private void PopupListSetting() {
		//초기화
		ItemProductionManager.instance.nSelectTotalListIndex = -1;
		ItemProductionManager.instance.nSelectWeaponListIndex = -1;
		ItemProductionManager.instance.nSelectDefenceListIndex = -1;

		ItemProductionManager.instance.eSortNoneCompare = KSPopupList.eVECTOR.UP;
		ItemProductionManager.instance.eSortGradeCompare = KSPopupList.eVECTOR.UP;
		ItemProductionManager.instance.eSortProductionCompare = KSPopupList.eVECTOR.UP;

		List<KSPopupContentDataBase> kSPopupContentDatas = new List<KSPopupContentDataBase>();

		kSPopupContentDatas.Add(new KSPopupContentDataBase("기본정렬",
			false,
			() => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));

		kSPopupContentDatas.Add(new KSPopupContentDataBase("등급",
			true,
			() => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));

		kSPopupContentDatas.Add(new KSPopupContentDataBase("제조가능",
			true,
			() => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.DOWN); }));

		m_plTotal.Init(kSPopupContentDatas, KSPopupList.eVECTOR.UP);

		// A new list is built for each popup instead of passing one instance to all three.
		kSPopupContentDatas = new List<KSPopupContentDataBase>();

		kSPopupContentDatas.Add(new KSPopupContentDataBase("기본정렬",
			false,
			() => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));

		kSPopupContentDatas.Add(new KSPopupContentDataBase("등급",
			true,
			() => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));

		kSPopupContentDatas.Add(new KSPopupContentDataBase("제조가능",
			true,
			() => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.DOWN); }));

		m_plWeapon.Init(kSPopupContentDatas, KSPopupList.eVECTOR.UP);

		kSPopupContentDatas = new List<KSPopupContentDataBase>();

		kSPopupContentDatas.Add(new KSPopupContentDataBase("기본정렬",
			false,
			() => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));

		kSPopupContentDatas.Add(new KSPopupContentDataBase("등급",
			true,
			() => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));

		kSPopupContentDatas.Add(new KSPopupContentDataBase("제조가능",
			true,
			() => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.UP); },
			() => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.DOWN); }));

		m_plDefence.Init(kSPopupContentDatas, KSPopupList.eVECTOR.UP);
	}

	//테이블의 아이템이 리프레쉬 될 때마다 추가된 UI 원복 시켜줘야 한다. wrapContent를 써서 오브젝트 재사용으로 인해 꼬여버림.
	private void TotalTabSortRefresh() {
		//정렬순서 바꾸고 났을때 다시 Content 순서 맞춰주기
		int nLength = m_spSelectProductionTotalList.Count;
		// For each tracked check sprite whose content object has TableItemRealIndex, the whole row
		// is redrawn through InitContents. The stored item index is halved to get the row (item 7
		// gives row 3), and i then skips the row's second entry. Placeholder contents never
		// received the component, so they are passed over without skipping.
		for(int i = 0; i < nLength; i++) {
			UnityEngine.Transform trContent = m_spSelectProductionTotalList[ i ].transform.parent;

			if(trContent.GetComponent<TableItemRealIndex>() != null) {
				InitContents(trContent.parent.gameObject, trContent.GetComponent<TableItemRealIndex>().nWrapIndex, trContent.GetComponent<TableItemRealIndex>().nRealIndex / 2);
				i++;
			}
		}

		// ResetPosition runs EX_INVENSLOT_COUNT / 6 times with integer division: 12 gives two
		// calls, and any value below 6 gives none.
		for(int i = 0; i < UserManager.instance.m_CurPlayingCharInfo.EX_INVENSLOT_COUNT / 6; i++) {
			m_tbTotal.ScrollView.ResetPosition();
		}
	}

	//테이블의 아이템이 리프레쉬 될 때마다 추가된 UI 원복 시켜줘야 한다. wrapContent를 써서 오브젝트 재사용으로 인해 꼬여버림.
	private void WeaponTabSortRefresh() {
		//정렬순서 바꾸고 났을때 다시 Content 순서 맞춰주기
		int nLength = m_spSelectProductionWeaponList.Count;
		// Same row redraw as the total version, over the weapon table's check sprites.
		for(int i = 0; i < nLength; i++) {
			UnityEngine.Transform trContent = m_spSelectProductionWeaponList[ i ].transform.parent;

			if(trContent.GetComponent<TableItemRealIndex>() != null) {
				InitContents(trContent.parent.gameObject, trContent.GetComponent<TableItemRealIndex>().nWrapIndex, trContent.GetComponent<TableItemRealIndex>().nRealIndex / 2);
				i++;
			}
		}

		// Same repeated ResetPosition count, applied to the weapon table.
		for(int i = 0; i < UserManager.instance.m_CurPlayingCharInfo.EX_INVENSLOT_COUNT / 6; i++) {
			m_tbWeapon.ScrollView.ResetPosition();
		}
	}

	//테이블의 아이템이 리프레쉬 될 때마다 추가된 UI 원복 시켜줘야 한다. wrapContent를 써서 오브젝트 재사용으로 인해 꼬여버림.
	private void DefenceTabSortRefresh() {
		//정렬순서 바꾸고 났을때 다시 Content 순서 맞춰주기
		int nLength = m_spSelectProductionDefenceList.Count;
		// Same row redraw as the total version, over the defence table's check sprites.
		for(int i = 0; i < nLength; i++) {
			UnityEngine.Transform trContent = m_spSelectProductionDefenceList[ i ].transform.parent;

			if(trContent.GetComponent<TableItemRealIndex>() != null) {
				InitContents(trContent.parent.gameObject, trContent.GetComponent<TableItemRealIndex>().nWrapIndex, trContent.GetComponent<TableItemRealIndex>().nRealIndex / 2);
				i++;
			}
		}

		// Same repeated ResetPosition count, applied to the defence table.
		for(int i = 0; i < UserManager.instance.m_CurPlayingCharInfo.EX_INVENSLOT_COUNT / 6; i++) {
			m_tbDefence.ScrollView.ResetPosition();
		}
	}

	//정렬 후 정렬 상태를 KSTableUtil Wrap_Content에 보여줘야 한다. 물론 방향성도 가져와야 한다.
	private void ChangeTableData(eSORT eSort, KSPopupList.eVECTOR eVector) {
		// Popup callback shared by all tabs. The list that is sorted and the table that is
		// refreshed come from the current eTabType, not from which popup fired.
		Debug.Log(eSort + " " + eVector);

		//정렬값에 따라 이전 정렬과 다르기 때문에 선택한 아이템 Check를 다시 해줘야 한다. Null Exception 피하기 위해서
		ItemProductionManager.instance.nSelectTotalListIndex = -1;
		// All three indices are cleared, not only the current tab's.
		ItemProductionManager.instance.nSelectWeaponListIndex = -1;
		ItemProductionManager.instance.nSelectDefenceListIndex = -1;

		eTAB_TYPE eType = ItemProductionManager.instance.eTabType;
		// Stays null if eTabType matches no case.
		List<ProductionItemData> TabList = null;

		switch(eType) {
			case eTAB_TYPE.TOTAL:
				TabList = ItemProductionManager.instance.proDuctionItemTotalItemList;
				break;

			case eTAB_TYPE.WEAPON:
				TabList = ItemProductionManager.instance.proDuctionWeaponItemList;
				break;

			case eTAB_TYPE.DEFENCE:
				TabList = ItemProductionManager.instance.proDuctionDefenceItemList;
				break;
		}

		//정렬값 넣기.
		switch(eSort) {
			case eSORT.DEFAULT:
				// Each direction is stored on the manager before Sort runs the manager's matching
				// comparer.
				ItemProductionManager.instance.eSortNoneCompare = eVector;

				// List.Sort sorts in place and is not stable, so entries the comparer ranks equal
				// may change order.
				TabList.Sort(ItemProductionManager.instance.SortBaseCompare);
				break;

			case eSORT.GRADE:
				ItemProductionManager.instance.eSortGradeCompare = eVector;

				TabList.Sort(ItemProductionManager.instance.SortGradeCompare);
				break;

			case eSORT.PRODUCTION:
				ItemProductionManager.instance.eSortProductionCompare = eVector;

				TabList.Sort(ItemProductionManager.instance.SortProductionCompare);
				break;
		}

		//테이블 갱신
		switch(eType) {
			// Only the current tab's table is redrawn.
			case eTAB_TYPE.TOTAL:
				TotalTabSortRefresh();
				break;

			case eTAB_TYPE.WEAPON:
				WeaponTabSortRefresh();
				break;

			case eTAB_TYPE.DEFENCE:
				DefenceTabSortRefresh();
				break;
		}
	}

	//제조 물품 체크 작업
	private void ListProductionMaterialCheck() {
		// Runs the manager's material check on every entry of all three lists, last entry first;
		// the return values are discarded.
		List<ProductionItemData> ProductionList = ItemProductionManager.instance.proDuctionItemTotalItemList;
		for(int i = ProductionList.Count - 1; i >= 0; i--) {
			ItemProductionManager.instance.ProductionMaterialCheck(ProductionList[ i ]);
		}

		ProductionList = ItemProductionManager.instance.proDuctionWeaponItemList;
		for(int i = ProductionList.Count - 1; i >= 0; i--) {
			ItemProductionManager.instance.ProductionMaterialCheck(ProductionList[ i ]);
		}

		ProductionList = ItemProductionManager.instance.proDuctionDefenceItemList;
		for(int i = ProductionList.Count - 1; i >= 0; i--) {
			ItemProductionManager.instance.ProductionMaterialCheck(ProductionList[ i ]);
		}
	}

	//필요 물품 아이템 보여줌.
	private void SetItemMaterialInfo(int idx, ProductionMaterialItemData p_MaterialItem) {
		// Builds an ItemData from the material's code to get its atlas, sprite and name; the count
		// label shows only the needed amount.
		ItemData itemdata = ItemManager.instance.GenerateItem((uint)p_MaterialItem.nItemCode);
		m_spIcon[ idx ].atlas = ResourceManager.instance.GetAtlas(itemdata.AtlasName);
		m_spIcon[ idx ].spriteName = itemdata.SpriteName;
		m_lbMatNames[ idx ].text = itemdata.ItemNameId;
		m_lbMatNums[ idx ].text = p_MaterialItem.nItemNeedCount.ToString();
	}

	//필요 물품 SetActive
	private void SetActiveItemMaterialInfo(bool bActive) {
		// Bounded by m_spIcon, which has the same length as both label arrays.
		for(int i = 0; i < m_spIcon.Length; i++) {
			m_spIcon[ i ].gameObject.SetActive(bActive);
			m_lbMatNames[ i ].gameObject.SetActive(bActive);
			m_lbMatNums[ i ].gameObject.SetActive(bActive);
		}
	}

	/// <summary>
	/// ChangeTableData has cases only for DEFAULT, PRODUCTION and GRADE, and the popups offer only
	/// those three.
	/// </summary>
	public enum eSORT {
		DEFAULT,
		PRODUCTION,
		GRADE,
		WEAPON_STAT,
		DEFENCE_STAT,
	}

	/// <summary>
	/// TOTAL, WEAPON and DEFENCE pick the lists in every tab switch; MAX matches none of those
	/// cases.
	/// </summary>
	public enum eTAB_TYPE {
		TOTAL = 0,
		WEAPON,
		DEFENCE,
		MAX,
	}
}
