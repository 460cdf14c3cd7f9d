/*
 * Runs a daily attendance reward screen that lays out four weeks of seven reward cards read from a
 * reward table for the current user type. Awake caches the detail panel and markers, and Init must
 * follow it: Init splits the reward day count into week and day, then builds three card pages
 * (start, idle, select) whose widgets are stored in dictionaries keyed by page object name. The
 * start page's tween ending switches to idle, and arrow clicks redraw every page for another week
 * and replay the select tween, which also returns to idle. Slot clicks and state changes refill
 * the detail panel through SetSlotItemDesc, and the receive button marks today claimed on all
 * pages.
 */
using UnityEngine;
using System.Collections.Generic;
using DoozyUI;

public class UI_AttendNew : BaseScene {
	/// <summary>
	/// One week's seven cards held as parallel arrays, where index 0 is the first day of the week.
	/// </summary>
	public class WeekSlotInfo{
		public const int SEVENDAYS = 7;
		public UISprite[] Icon = new UISprite[7];
		public UIAtlas[] AtlasName = new UIAtlas[7];
		public string[] SpriteName = new string[7];
		public byte[] Type = new byte[7];
		public string[] Name = new string[7];
		public uint[] Quantity = new uint[7];
		public UILabel[] lbDayCnt = new UILabel[7];
		public string[] explain = new string[7];
		public string[] speExplain = new string[7];
		public UILabel[] lbValue = new UILabel[7];
		public string[] Value = new string[7];
		/// <summary>
		/// SetCurAttendPage sets this for the days before today, and for today once attendance is
		/// done; it decides which connecting lines light.
		/// </summary>
		public bool[] bComplete = new bool[7];

		public GameObject[] LineEffObj;
		public EventDelegate.Callback m_callback;

		public WeekSlotInfo(){
			for(int i=0;i<7;i++){
				this.bComplete[i] = false;
			}

			LineEffObj = new GameObject[7];
		}
	}

	/// <summary>
	/// START shows the intro page, IDLE the interactive page, and SELECT replays the card scale
	/// tweens after a page change.
	/// </summary>
	public enum eATTENDUI_STATE{
		START,
		IDLE,
		SELECT
	}

	/// <summary>
	/// The integer values index m_SpUserType's three sprites and are compared with the table's user
	/// type column.
	/// </summary>
	public enum eUSER_TYPE
	{
		NEW = 0,
		NORMAL,
		DORMANT,
	}

	/// <summary>
	/// One reward table row, read by its row index.
	/// </summary>
	public class AttendData
	{
		public eUSER_TYPE m_eUserType { get; private set; }
		public byte m_byAccrueDay { get; private set; }
		public byte m_byRewardType { get; private set; }
		public uint m_unRewardQuantity { get; private set; }
		public string m_RewardName { get; private set; }
		public UIAtlas m_atlas { get; private set; }
		public string m_strSprite { get; private set; }
		public string m_strDescription { get; private set; }
		public string m_strSpecialDescription { get; private set; }

		public AttendData( int nExcelIndex ){
			m_eUserType					= (eUSER_TYPE)CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetUSER_TYPE( nExcelIndex );
			m_byAccrueDay				= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetACCRUE_DAY( nExcelIndex );
			m_byRewardType				= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_TYPE( nExcelIndex );
			m_unRewardQuantity			= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_QUANTITY( nExcelIndex );
			m_RewardName				= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_NAME( nExcelIndex );
			// The icon column holds an atlas name and a sprite name separated by a comma; a value
			// without a comma makes Split return one element, so the [1] below throws
			// IndexOutOfRangeException.
			string unit					= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetITEM_ICON( nExcelIndex );
			string atlasName 	 		= unit.Split(',')[0];
			m_atlas						= ResourceManager.instance.GetAtlas( atlasName );
			m_strSprite					= unit.Split(',')[1];
			m_strDescription			= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetDESCRIPTION( nExcelIndex );
			m_strSpecialDescription		= CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetDESCRIPTION2( nExcelIndex );
		}
	}

	/// <summary>
	/// The m_attend data dic.
	/// </summary>
	Dictionary<byte, AttendData> m_AttendDataDic;

	/// <summary>
	/// Filled by initWeekData from reward keys 1 to 28, seven per week.
	/// </summary>
	WeekSlotInfo[] m_WeekSlotInfo = new WeekSlotInfo[4];

	/// <summary>
	/// Week holding today, zero-based, fixed after Init; m_CurWeekIdx is the week on screen and
	/// moves with the arrows.
	/// </summary>
	int m_WeekIdx;
	int m_CurWeekIdx;
	/// <summary>
	/// Today's day within its week, from 1 to 7.
	/// </summary>
	int m_DayPerWeekIdx;
	int m_DayIdx;
	/// <summary>
	/// Today's slot, 0 to 6, set only when SetCurAttendPage draws today's week.
	/// </summary>
	int m_TodayIdx;
	int m_SelectedSlotIdx;

	/// <summary>
	/// Keyed by page root object name; SetSlotItemDesc looks them up by the literal names
	/// "UI_Start", "UI_Idle" and "UI_Select", so renaming those objects breaks the lookups.
	/// </summary>
	public Dictionary<string, UISprite[]> iconDic = new Dictionary<string, UISprite[]>();
	public Dictionary<string, UILabel[]> lbValueDic = new Dictionary<string, UILabel[]>();
	public Dictionary<string, UILabel[]> lbDayCntDic = new Dictionary<string, UILabel[]>();
	public Dictionary<string, ParticleSystem[]> FxFramePSDic = new Dictionary<string, ParticleSystem[]>();
	public Dictionary<string, GameObject[]> CompleteObjDic = new Dictionary<string, GameObject[]>();
	public Dictionary<string, GameObject[]> LineObjDic = new Dictionary<string, GameObject[]>();

	eATTENDUI_STATE m_State;
	GameObject m_uiIdle;
	GameObject m_uiStart;
	GameObject m_uiSelect;

	/// <summary>
	/// One "slot_on" marker per week; SetWeekIndexer shows exactly one.
	/// </summary>
	GameObject[] m_uiPageIndexer;

	TweenScale m_uiStartTScale;
	TweenScale[] m_uiSelectTScales;

	UIButton[] m_btItemSlot;

	GameObject m_ItemSlotDetail;

	//header
	UILabel m_lbWeekIdx;
	UILabel m_lbDayCnt;

	//ItItemSlotDetail
	UILabel m_lbItemName;
	UISprite m_spSlotItem;
	UILabel m_lbValue;
	UILabel m_lbSItemDayCnt;
	UILabel m_lbExplan;
	UILabel m_lbGoalItemExp;

	UIButton m_btReceive;
	UISprite m_btRecvLock;

	ParticleSystem m_FxFramePS;

	//UserType
	UISprite[] m_SpUserType;

	string m_rewardMsg;

	#region MonoBehaviour Methods
	/// <summary>
	/// Init relies on what is cached here: initWeekData uses m_SpUserType and SetWeekIndexer uses
	/// m_uiPageIndexer.
	/// </summary>
	public void Awake(){
		m_btItemSlot		= new UIButton[7];
		m_uiPageIndexer		= new GameObject[4];
		m_uiSelectTScales	= new TweenScale[7];
		m_SpUserType		= new UISprite[3];

		m_ItemSlotDetail	= this.transform.FindChild( "receive_item_slot" ).gameObject;
		m_ItemSlotDetail.SetActive( false );
		m_lbDayCnt 			= m_ItemSlotDetail.transform.FindChild( "banner/count" ).GetComponent<UILabel>();
		m_lbItemName		= m_ItemSlotDetail.transform.FindChild( "item_info/info_name" ).GetComponent<UILabel>();
		m_spSlotItem		= m_ItemSlotDetail.transform.FindChild( "UI_SlotItem/Sp_Item" ).GetComponent<UISprite>();
		m_lbValue			= m_ItemSlotDetail.transform.FindChild( "UI_SlotItem/value" ).GetComponent<UILabel>();
		m_lbSItemDayCnt		= m_ItemSlotDetail.transform.FindChild( "UI_SlotItem/day_slot/day_count" ).GetComponent<UILabel>();
		m_lbExplan			= m_ItemSlotDetail.transform.FindChild( "item_info/info_itemDetail" ).GetComponent<UILabel>();
		m_lbGoalItemExp		= m_ItemSlotDetail.transform.FindChild( "item_info/info_font" ).GetComponent<UILabel>();
		m_btReceive			= m_ItemSlotDetail.transform.FindChild( "Bt_Receive" ).GetComponent<UIButton>();
		EventDelegate.Set( m_btReceive.onClick, delegate() {
			Click_AttendToday();
		});
		m_btRecvLock		= m_ItemSlotDetail.transform.FindChild( "ReceiveLock" ).GetComponent<UISprite>();

		m_FxFramePS			= m_ItemSlotDetail.transform.FindChild( "UI_SlotItem/slot/FX_UI_Button_Twinkle_0" ).GetComponent<ParticleSystem>();
		m_FxFramePS.Stop();
		m_FxFramePS.gameObject.SetActive(false);

		for( int i=0; i<3; i++ ){
			m_SpUserType[i]		= this.transform.FindChild( "week_lable/sp_UserType_"+i ).GetComponent<UISprite>();
			m_SpUserType[i].gameObject.SetActive( false );
		}

		for( int i=0; i<4; i++ ){
			// Builds the names page_01 to page_04.
			m_uiPageIndexer[i]	= this.transform.FindChild( "page_slot/page_0"+(i+1)+"/slot_on" ).gameObject;
			m_uiPageIndexer[i].SetActive( false );
		}
	}

	/// <summary>
	/// Order matters here: the week data must exist and m_lbWeekIdx must be found before
	/// InitWeekPage draws the pages, and SetAttendState(START) needs the m_TodayIdx that drawing
	/// sets.
	/// </summary>
	public void Init( long curRewardDay ){
		initWeekData();

		// The reward day count is the day's number from 1 and splits into a week and a day within
		// it. For example, 10 gives week 1 and day 3, so today is the third card (slot 2) and
		// slots 0 and 1 are shown claimed, and 28 gives week 3 and day 7, the last card.
		m_WeekIdx = (int) ((curRewardDay - 1) / 7);
		m_CurWeekIdx 	= m_WeekIdx;
		m_DayPerWeekIdx = (int) ((curRewardDay - 1) % 7) + 1;
		m_DayIdx		= (int)curRewardDay;

		m_lbWeekIdx		= this.transform.FindChild( "week_lable/num_weekIdx" ).GetComponent<UILabel>();
		m_lbWeekIdx.text= (m_WeekIdx + 1).ToString();

		SetWeekIndexer( m_WeekIdx );

		// close        
        UIButton btnBack = this.transform.FindChild("title/btn_close").GetComponent<UIButton>();
		EventDelegate.Set( btnBack.onClick, delegate() {
			ClickClose();
		});
		
		m_uiStart	= 	this.transform.FindChild( "UI_Start" ).gameObject;
		m_uiIdle	= 	this.transform.FindChild( "UI_Idle" ).gameObject;
		m_uiSelect	= 	this.transform.FindChild( "UI_Select" ).gameObject;

		InitWeekPage();

		// Slot buttons exist only on the idle page, so clicks always come from there.
		for( int i=0; i<7; i++ ){
			m_btItemSlot[i] = m_uiIdle.transform.FindChild( "attend_table/day"+(i+1)+"_card/item_slot" ).GetComponent<UIButton>();
		}

		// Each handler passes its own literal index, so every button reports a fixed slot.
		EventDelegate.Set( m_btItemSlot[0].onClick, delegate() {
			ClickItemSlot( 0 );
		});

		EventDelegate.Set( m_btItemSlot[1].onClick, delegate() {
			ClickItemSlot( 1 );
		});

		EventDelegate.Set( m_btItemSlot[2].onClick, delegate() {
			ClickItemSlot( 2 );
		});

		EventDelegate.Set( m_btItemSlot[3].onClick, delegate() {
			ClickItemSlot( 3 );
		});

		EventDelegate.Set( m_btItemSlot[4].onClick, delegate() {
			ClickItemSlot( 4 );
		});

		EventDelegate.Set( m_btItemSlot[5].onClick, delegate() {
			ClickItemSlot( 5 );
		});

		EventDelegate.Set( m_btItemSlot[6].onClick, delegate() {
			ClickItemSlot( 6 );
		});

		SetAttendState( eATTENDUI_STATE.START );

		m_uiStartTScale	= m_uiStart.transform.FindChild( "attend_table" ).GetComponent<TweenScale>();
		// When the start page's table finishes scaling, the screen moves to IDLE.
		EventDelegate.Set( m_uiStartTScale.onFinished, delegate() {
			OnStateChangeFinished( eATTENDUI_STATE.START );
		});
		for( int i=0; i<7; i++ ){
			m_uiSelectTScales[i]	= m_uiSelect.transform.FindChild( "attend_table/day"+(i+1)+"_card" ).GetComponent<TweenScale>();
		}
		// Only the seventh card's tween ends the SELECT state and returns to IDLE.
		EventDelegate.Set( m_uiSelectTScales[6].onFinished, delegate() {
			OnStateChangeFinished( eATTENDUI_STATE.SELECT );
		});

		// page arrows
        UIButton btn_l = this.transform.FindChild("btn_arrow/btn_l").GetComponent<UIButton>();
		// Direction 0 moves back one week and 1 moves forward.
		EventDelegate.Set( btn_l.onClick, delegate() {
			ClickMovePage(0);
		});

        UIButton btn_r = this.transform.FindChild("btn_arrow/btn_r").GetComponent<UIButton>();
		EventDelegate.Set( btn_r.onClick, delegate() {
			ClickMovePage(1);
		});
	}
	#endregion MonoBehaviour Methods

	#region Public Methods
	/// <summary>
	/// Walks key from 1 to 28 across the weeks in order, so week i, day j reads key 7*i+j+1; for
	/// example, week 1, day 2 reads key 10. A key missing for this user type throws
	/// KeyNotFoundException.
	/// </summary>
	public void initWeekData(){
		byte key = 1;
		m_AttendDataDic = GetAttendDatas( UserManager.instance.userType );
		m_SpUserType[(int)UserManager.instance.userType].gameObject.SetActive( true );
		for( int i=0; i<m_WeekSlotInfo.Length; i++ ){
			m_WeekSlotInfo[i] = new WeekSlotInfo();
			for( int j=0; j<m_WeekSlotInfo[i].AtlasName.Length; j++ ){
				m_WeekSlotInfo[i].AtlasName[j] = m_AttendDataDic[key].m_atlas;
				m_WeekSlotInfo[i].SpriteName[j]	= m_AttendDataDic[key].m_strSprite;
				m_WeekSlotInfo[i].Type[j] = m_AttendDataDic[key].m_byRewardType;
				m_WeekSlotInfo[i].Name[j] = m_AttendDataDic[key].m_RewardName;
				m_WeekSlotInfo[i].Quantity[j] = m_AttendDataDic[key].m_unRewardQuantity;
				m_WeekSlotInfo[i].explain[j] = m_AttendDataDic[key].m_strDescription;
				m_WeekSlotInfo[i].speExplain[j] = m_AttendDataDic[key].m_strSpecialDescription;
				// Reward types below 7 show a quantity with thousands separators, so 1500 becomes
				// "x 1,500" (a quantity of 0 prints as "x " because "#,###" drops a lone zero);
				// types 7 and above show the reward name instead.
				if( m_WeekSlotInfo[i].Type[j] < 7 )		m_WeekSlotInfo[i].Value[j] = string.Format( "x {0:#,###}", m_AttendDataDic[key].m_unRewardQuantity );
				else									m_WeekSlotInfo[i].Value[j] = m_WeekSlotInfo[i].Name[j];
				++key;
			}
		}
	}
	#endregion Public Methods

	#region Private Methods

	/// <summary>
	/// Rebuilds the table objects on every call, keeps only rows of the given user type, and keys
	/// them by accrued day; two rows with the same day for one type make Add throw
	/// ArgumentException.
	/// </summary>
	private Dictionary<byte, AttendData> GetAttendDatas( eUSER_TYPE eUserType )
	{
		Dictionary<byte, AttendData> datas = new Dictionary<byte, AttendData>();

		CExcelData_ATTEND_REWARD.instance.Create();
		CExcelData_ATTEND_REWARD.instance.MEMORYTEXT_Create();
		for( int nExcelIndex=0; nExcelIndex<CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_nRecordCount; nExcelIndex++ )
		{
			if( CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetUSER_TYPE( nExcelIndex ) != (int)eUserType )continue;

			AttendData _data = new AttendData( nExcelIndex );

			datas.Add( _data.m_byAccrueDay, _data );
		}
		
		return datas;
	}

	/// <summary>
	/// Fills one page's cards for the given week. Only today's week gets claimed marks and today's
	/// effect; any other week has its marks and effects cleared.
	/// </summary>
	private void SetCurAttendPage( GameObject rootObj, int weekIdx ){
		m_lbWeekIdx.text = ( weekIdx + 1 ).ToString();

		for( int i=0; i<7; i++ ){
			iconDic[rootObj.name][i].atlas = m_WeekSlotInfo[weekIdx].AtlasName[i];
			iconDic[rootObj.name][i].spriteName = m_WeekSlotInfo[weekIdx].SpriteName[i];
			lbDayCntDic[rootObj.name][i].text = (i+1).ToString();
			lbValueDic[rootObj.name][i].text = m_WeekSlotInfo[weekIdx].Value[i];

			if( m_WeekIdx == weekIdx ){
				if( i < m_DayPerWeekIdx-1 ){
					m_WeekSlotInfo[weekIdx].bComplete[i] = true;
					CompleteObjDic[rootObj.name][i].SetActive(true);
				}else if( i == m_DayPerWeekIdx-1 ){
					m_TodayIdx = i;
					// Once attendance is DONE, today is drawn as claimed; otherwise its card
					// twinkles.
					if( UserManager.instance.m_attendState == eATTEND_STATE.DONE ){
						m_WeekSlotInfo[weekIdx].bComplete[i] = true;
						CompleteObjDic[rootObj.name][i].SetActive(true);
					}else{
						FxFramePSDic[rootObj.name][i].gameObject.SetActive(true);
						FxFramePSDic[rootObj.name][i].Play();
					}
				}
			}else{
				CompleteObjDic[rootObj.name][i].SetActive(false);
				FxFramePSDic[rootObj.name][i].Stop();
				FxFramePSDic[rootObj.name][i].gameObject.SetActive(false);
			}

			if( i < 6 ){
				bool bLine = false;
				if( m_WeekIdx == weekIdx && i == m_TodayIdx || m_WeekSlotInfo[weekIdx].bComplete[i] ){
					bLine = true;
				}else bLine = false;
				LineObjDic[rootObj.name][i].gameObject.SetActive( bLine );
			}
		}
	}

	/// <summary>
	/// Finds one page's card widgets and registers them under the page's name; a second call for
	/// the same page throws, because Dictionary.Add rejects a duplicate key.
	/// </summary>
	private void InitAttendPacks( GameObject setRootObj ){
		GameObject[] completeObj = new GameObject[7];
		ParticleSystem[] fxFramePS = new ParticleSystem[7];
		UISprite[] icons = new UISprite[7];
		UILabel[] lbDayCnt = new UILabel[7];
		UILabel[] lbItemValue = new UILabel[7];
		GameObject[] lineObj = new GameObject[6];

		for( int i=0; i<7; i++ ){
			icons[i] = setRootObj.transform.FindChild( "attend_table/day"+(i+1)+"_card/item_reward" ).GetComponent<UISprite>();
			lbDayCnt[i] = setRootObj.transform.FindChild( "attend_table/day"+(i+1)+"_card/day_slot/day"+(i+1) ).GetComponent<UILabel>();
			lbItemValue[i] = setRootObj.transform.FindChild( "attend_table/day"+(i+1)+"_card/Label_name" ).GetComponent<UILabel>();
			completeObj[i] = setRootObj.transform.FindChild( "attend_table/day"+(i+1)+"_card/icon_complete" ).gameObject;
			completeObj[i].SetActive( false );
			fxFramePS[i] = setRootObj.transform.FindChild( "attend_table/day"+(i+1)+"_card/item_slot/FX_UI_Button_Twinkle_0" ).GetComponent<ParticleSystem>();
			fxFramePS[i].gameObject.SetActive(false);
			if( i < 6 ){
				lineObj[i] = setRootObj.transform.FindChild( "attend_table/bg_deco/bg_line0"+(i+1)+"/fx" ).gameObject;
				lineObj[i].SetActive( false );
			}
		}
		iconDic.Add( setRootObj.name, icons );
		lbDayCntDic.Add( setRootObj.name, lbDayCnt );
		lbValueDic.Add( setRootObj.name, lbItemValue );
		LineObjDic.Add( setRootObj.name, lineObj );
		CompleteObjDic.Add( setRootObj.name, completeObj );
		FxFramePSDic.Add( setRootObj.name, fxFramePS );
	}

	private void InitWeekPage(){
		InitAttendPacks( m_uiStart );
		InitAttendPacks( m_uiIdle );
		InitAttendPacks( m_uiSelect );
		SetCurAttendPage( m_uiStart, m_WeekIdx );
		SetCurAttendPage( m_uiIdle, m_WeekIdx );
		SetCurAttendPage( m_uiSelect, m_WeekIdx );

		SetWeekIndexer( 0 );
	}

	/// <summary>
	/// Sets the state of the attend.
	/// </summary>
	private void SetAttendState( eATTENDUI_STATE state ){
		m_State = state;

		switch( state ){
		case eATTENDUI_STATE.START:
			m_uiStart.SetActive( true );
			m_ItemSlotDetail.SetActive(true);
			m_SelectedSlotIdx = m_TodayIdx;
			SetSlotItemDesc(state);
			m_uiIdle.SetActive( false );
			m_uiSelect.SetActive( false );
			break;

		case eATTENDUI_STATE.IDLE:
			m_uiIdle.SetActive( true );
			m_uiStart.SetActive( false );
			m_uiSelect.SetActive( false );
			break;

		case eATTENDUI_STATE.SELECT:
			m_uiIdle.SetActive( false );
			m_uiStart.SetActive( false );
			m_uiSelect.SetActive( true );
			Vector3 from = new Vector3( 1, 1, 1 );
			for( int i=0; i<7; i++ ){
				// The first six cards grow from 0.85 scale and the last from 0.75, each up to 1;
				// Vector3 is a struct, so each tween receives its own copy of from.
				if( i < 6 )from.x = from.y = 0.85f;
				else	  from.x = from.y = 0.75f;
				m_uiSelectTScales[i].from = from;
				m_uiSelectTScales[i].to = new Vector3( 1, 1, 1 );
				m_uiSelectTScales[i].ResetToBeginning();
				m_uiSelectTScales[i].PlayForward();
			}

			SetSlotItemDesc(state);

			break;
		}
	}

	/// <summary>
	/// The state only picks which page's icons to copy. Browsing another week always shows that
	/// week's slot 0, whatever slot was selected.
	/// </summary>
	private void SetSlotItemDesc( eATTENDUI_STATE state ){
		string fromPagePacks = string.Empty;
		string replaceStr = string.Empty;
		// The search text is the two characters backslash and n, and it is passed with a space as
		// the replacement when the name is shown.
		string searchStr = "\\n";
		string replacement = " ";
		int weekIndex = 0;
		int slotIndex = 0;
		switch( state ){
			case eATTENDUI_STATE.START:
				fromPagePacks = "UI_Start";
				break;
			case eATTENDUI_STATE.IDLE:
				fromPagePacks = "UI_Idle";
				break;
			case eATTENDUI_STATE.SELECT:
				fromPagePacks = "UI_Select";
				break;
		}

		if( m_CurWeekIdx == m_WeekIdx ){
			weekIndex	= m_WeekIdx;
			slotIndex	= m_SelectedSlotIdx;
		}else{
			weekIndex	= m_CurWeekIdx;
			slotIndex	= 0;
		}

		m_lbDayCnt.text	= ( slotIndex + 1 ).ToString();
		replaceStr		= UtilManager.instance.ReplaceStr( m_WeekSlotInfo[weekIndex].Name[slotIndex], searchStr, replacement );
		m_lbItemName.text = replaceStr;

		m_spSlotItem.atlas					= iconDic[fromPagePacks][slotIndex].atlas;
		m_spSlotItem.spriteName 			= iconDic[fromPagePacks][slotIndex].spriteName;
		if( m_WeekSlotInfo[weekIndex].Type[slotIndex] < 7 ){
			// Unlike the card label, no separators are used here: 1500 shows as "x 1500".
			m_lbValue.text 						= string.Format( "x {0}", m_WeekSlotInfo[weekIndex].Quantity[slotIndex] );
		}else{
			m_lbValue.text = string.Format( "{0}", m_WeekSlotInfo[weekIndex].Name[slotIndex] );
		}
		m_lbSItemDayCnt.text					= ( slotIndex + 1 ).ToString();
		m_lbExplan.text						= m_WeekSlotInfo[weekIndex].explain[slotIndex];
		m_lbGoalItemExp.text					= m_WeekSlotInfo[weekIndex].speExplain[slotIndex];
		// The receive button appears only for today's slot, before attendance, on today's week.
		// When another week is shown and today is slot 0, the lock appears but the effect still
		// plays.
		if( slotIndex == m_TodayIdx && UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET ){
			if( m_CurWeekIdx == m_WeekIdx ){
				m_btReceive.gameObject.SetActive( true );
				m_btRecvLock.gameObject.SetActive( false );
			}else{
				m_btReceive.gameObject.SetActive( false );
				m_btRecvLock.gameObject.SetActive( true );
			}
			m_FxFramePS.gameObject.SetActive(true);
			m_FxFramePS.Play();
		}else{
			m_btReceive.gameObject.SetActive( false );
			m_btRecvLock.gameObject.SetActive( true );
			m_FxFramePS.Stop();
			m_FxFramePS.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the week indexer.
	/// </summary>
	/// <param name="idx">Index.</param>
	private void SetWeekIndexer( int idx ){
		for( int i=0; i<4; i++ ){
			if( i == idx ){
				m_uiPageIndexer[i].SetActive( true );
			}else{
				m_uiPageIndexer[i].SetActive( false );
			}
		}
	}

	#endregion Private Methods

	#region EventsHandler
	/// <summary>
	/// Raises the state change finished event.
	/// </summary>
	/// <param name="state">State.</param>
	private void OnStateChangeFinished( eATTENDUI_STATE state ){
		Debug.Log("UI_AttendNew.OnStateChangeFinished() state = "+state);
		switch( state ){
			case eATTENDUI_STATE.START:
				SetAttendState( eATTENDUI_STATE.IDLE );
				break;
			case eATTENDUI_STATE.SELECT:
				SetAttendState( eATTENDUI_STATE.IDLE );
				break;
			case eATTENDUI_STATE.IDLE:
				break;
		}
	}

	/// <summary>
	/// The idle page's icons are used because the slot buttons live there.
	/// </summary>
	private void ClickItemSlot( int itemIdx ){
		m_SelectedSlotIdx = itemIdx;
		SetSlotItemDesc( eATTENDUI_STATE.IDLE );
	}

	/// <summary>
	/// Sets the user's attend state to DONE, then marks today claimed and stops today's effects on
	/// all three pages and in the detail panel. bComplete is not set here, but the next redraw
	/// derives it from the DONE state.
	/// </summary>
	private void Click_AttendToday(){
		UserManager.instance.m_attendState = eATTEND_STATE.DONE;
		m_btReceive.gameObject.SetActive( false );
		m_btRecvLock.gameObject.SetActive( true );

		CompleteObjDic[m_uiStart.name][m_TodayIdx].SetActive(true);
		CompleteObjDic[m_uiIdle.name][m_TodayIdx].SetActive(true);
		CompleteObjDic[m_uiSelect.name][m_TodayIdx].SetActive(true);

		FxFramePSDic[m_uiStart.name][m_TodayIdx].Stop();
		FxFramePSDic[m_uiStart.name][m_TodayIdx].gameObject.SetActive( false );
		FxFramePSDic[m_uiIdle.name][m_TodayIdx].Stop();
		FxFramePSDic[m_uiIdle.name][m_TodayIdx].gameObject.SetActive( false );
		FxFramePSDic[m_uiSelect.name][m_TodayIdx].Stop();
		FxFramePSDic[m_uiSelect.name][m_TodayIdx].gameObject.SetActive( false );
		m_FxFramePS.Stop();
		m_FxFramePS.gameObject.SetActive(false);
	}

	/// <summary>
	/// The week index wraps around, so moving left from week 0 goes to week 3 and moving right from
	/// week 3 goes to week 0. All three pages are redrawn before SELECT refreshes the details from
	/// the select page.
	/// </summary>
	private void ClickMovePage( int dir ){
		switch( dir ){
			case 0:
				--m_CurWeekIdx;
				if( m_CurWeekIdx < 0 ){
					m_CurWeekIdx = 3;
				}
				break;
			case 1:
				++m_CurWeekIdx;
				if( m_CurWeekIdx > 3 ){
					m_CurWeekIdx  = 0;
				}
				break;
		}

		SetCurAttendPage( m_uiStart, m_CurWeekIdx );
		SetCurAttendPage( m_uiIdle, m_CurWeekIdx );
		SetCurAttendPage( m_uiSelect, m_CurWeekIdx );

		SetAttendState( eATTENDUI_STATE.SELECT );
		SetWeekIndexer( m_CurWeekIdx );
	}

	/// <summary>
	/// Raises the click close event.
	/// </summary>
	private void ClickClose(){
		UI_TopInfo uiScene = (UI_TopInfo)SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.TopInfo );
		if( uiScene != null ){
			uiScene.SetNewMark();
		}
		SceneManager.instance.GoPrevScene();
	}

	#endregion EventsHandler

	/// <summary>
	/// Builds the text from today's week and the selected slot. The two listed reward types show
	/// only the name, and all others show the name and quantity. The fixed Korean message wraps the
	/// item in a colour tag.
	/// </summary>
	public void ShowAttendanceRewardPopup( blame_messages.RewardType type ){
		string rewardItem = string.Empty;
		if( type != blame_messages.RewardType.REWARD_CAKE_PIECE && type != blame_messages.RewardType.REWARD_PHONE_REGISTED_REWARD ){
			rewardItem = string.Format("{0} x {1}", m_WeekSlotInfo[m_WeekIdx].Name[m_SelectedSlotIdx], m_WeekSlotInfo[m_WeekIdx].Quantity[m_SelectedSlotIdx] );
		}else{
			rewardItem = string.Format( "{0}", m_WeekSlotInfo[m_WeekIdx].Name[m_SelectedSlotIdx] );
		}
		m_rewardMsg = string.Format( "출석 보상으로[FF370A] {0} [-]이(가) 우편으로\n 발송 되었습니다.\n 우편함을 확인하세요.", rewardItem );
		// Invoke calls Show by name after 0.7 seconds, so renaming Show would stop the popup
		// without any compile error.
		Invoke( "Show", 0.7f );
	}

	/// <summary>
	/// Shows the stored message in a one-button popup whose label comes from the localized "ok"
	/// text.
	/// </summary>
	public void Show(){
        PopupManager.instance.ShowPopupOneButton(m_rewardMsg, CDataManager.m_LocalText["ok"], null, true);
	}
}
