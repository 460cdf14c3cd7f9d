/*
 * Shows a friend's character in the lobby UI: Awake caches the stat labels, the nine equipment
 * slots and the model anchor, and fills the name and level from
 * MyLobbyManager.instance.m_FriendInfo, which must already be set. Init then spawns the friend's
 * model, which attaches a CharacterBase with fresh DamageCalculationData to the shared PlayerInfo,
 * and only after that reads those stats into the summary and detail labels. Last, each slot is
 * bound to one equipped item, a click callback that passes the item back to the caller, and a set
 * highlight based on which item sets are complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_FriendCharacterInfo : BaseUIComponent {

	/// <summary>
	/// Invoked with the item of whichever equipment slot was clicked; Init receives it and each
	/// slot's click closure calls it.
	/// </summary>
	public delegate void			ClickFriendsEquipedItem( ItemData itemData );

	private UILabel   				m_lbAttack;
	private UILabel   				m_lbDefence;
	private UILabel   				m_lbHp;
	private UILabel   				m_lbAtkValue;
	private UILabel   				m_lbCriOccValue;
	private UILabel   				m_lbCriValue;
	private UILabel   				m_lbAtkSpeed;
	private UILabel   				m_lbAccValue;
	private UILabel   				m_lbDefValue;
	private UILabel   				m_lbStrValue;
	private UILabel   				m_lbDamageValue;
	private UILabel   				m_lbAvoValue;
	private UILabel   				m_lbPvpAtkValue;
	private UILabel   				m_lbPvpDefValue;
	private UILabel   				m_lbRegValue;
	private UILabel   				m_lbMoveSpeed;

	/// <summary>
	/// Same PlayerInfo object as the lobby manager's friend entry, so writing playerCharBase on it
	/// is seen by every other holder of that entry.
	/// </summary>
	private PlayerInfo				m_FriendInfo;
	private GameObject 				m_goCharacter;

	public  CharacterBase			m_FriendCBase;
	private Transform 				m_trCharacterPosition;

	/// <summary>
	/// Filled in Awake from Sp_Slot0 to Sp_Slot8; InitSlot relies on this order, index 0 helmet
	/// through index 8 ring.
	/// </summary>
	private List<UI_Inventory_EquipedSlot> m_slots = new List<UI_Inventory_EquipedSlot>();

	private ClickFriendsEquipedItem	m_clickEquipedItem;

	void Awake() {
		m_lbAttack   = transform.Find("Bt_Stat/UI_Off/UI_StatBox/Lb_Attack").GetComponent<UILabel>();
		m_lbDefence  = transform.Find("Bt_Stat/UI_Off/UI_StatBox/Lb_Defence").GetComponent<UILabel>();
		m_lbHp       = transform.Find("Bt_Stat/UI_Off/UI_StatBox/Lb_Hp").GetComponent<UILabel>();
		
		for( int i=0; i<9; ++i ) {
			UI_Inventory_EquipedSlot slot = transform.Find( "UI_Slot/Sp_Slot"+i ).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			m_slots.Add( slot );
		}
		//각종 추가한 스텟 정보
		m_lbAtkValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Atk/Lb_Value").GetComponent<UILabel>();
		m_lbCriOccValue   = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_CriOccur/Lb_Value").GetComponent<UILabel>();
		m_lbCriValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_CriValue/Lb_Value").GetComponent<UILabel>();
		m_lbAtkSpeed      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_AtkSpeed/Lb_Value").GetComponent<UILabel>();
		m_lbAccValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Acc/Lb_Value").GetComponent<UILabel>();
		m_lbDefValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Defense/Lb_Value").GetComponent<UILabel>();
		m_lbStrValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Strength/Lb_Value").GetComponent<UILabel>();
		m_lbDamageValue   = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Damage/Lb_Value").GetComponent<UILabel>();
		m_lbAvoValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Avoid/Lb_Value").GetComponent<UILabel>();
		m_lbPvpAtkValue   = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_PvpAtk/Lb_Value").GetComponent<UILabel>();
		m_lbPvpDefValue   = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_PvpDefense/Lb_Value").GetComponent<UILabel>();
		m_lbRegValue      = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Regist/Lb_Value").GetComponent<UILabel>();
		m_lbMoveSpeed     = transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_MoveSpeed/Lb_Value").GetComponent<UILabel>();
		
		m_trCharacterPosition = transform.Find( "UI_Position" );
		#region 캐릭터 이름, 레벨 설정
		// Reads the friend entry directly, so this component must be created after the lobby
		// manager holds it; a null entry throws a NullReferenceException here.
		PlayerInfo pInfo = MyLobbyManager.instance.m_FriendInfo.playerInfo;

		UILabel lbName = transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
		UILabel lbLevel = transform.Find("UI_Name/Lb_Name/Lb_Lv").GetComponent<UILabel>();
		string strName = pInfo.strName;
		long nLevel = pInfo.level;
		lbName.text  = string.Format("{0}", strName);
		lbLevel.text = string.Format("{0}", nLevel);
		#endregion
	}

	void ClickBtnChangingCharacter() {
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.ChangeCharacter);
	}

	public void Init( ClickFriendsEquipedItem clickEquipedItem ) {
		m_clickEquipedItem = clickEquipedItem;

		m_FriendInfo = MyLobbyManager.instance.m_FriendInfo.playerInfo;
		if( m_goCharacter == null ) {
			InitCharacter( m_goCharacter );
		}
		// Must follow InitCharacter, because the stat labels read
		// playerCharBase.damageCalculationData, which InitCharacter creates.
		InitInfo( m_FriendInfo );

		InitSlot( clickEquipedItem, m_FriendInfo );
	}

	private void InitInfo( PlayerInfo playerInfo ) {
		// Attack is level attack plus item attack, truncated toward zero by the int cast: 120 +
		// 35.8 shows as 155.
		m_lbAttack.text  = ((int)(playerInfo.playerCharBase.damageCalculationData.nLV_ATTACK + playerInfo.playerCharBase.damageCalculationData.fITEM_ATTACK) ).ToString();
		m_lbDefence.text = ((int)(playerInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE)).ToString();
		m_lbHp.text      = ((int)(playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT)).ToString();

		SetDetailCharacterInfo( playerInfo );
	}

	/// <summary>
	/// Looks up all nine equipment kinds by key; an empty slot may hold a null item, which IsSet
	/// maps to NONE. Each anonymous delegate captures its own local, so every slot reports its own
	/// item when clicked.
	/// </summary>
	private void InitSlot(ClickFriendsEquipedItem clickEquipedItem, PlayerInfo pInfo) {
		ItemData helmet = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HELMET];
		ItemData chest = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.CHEST];
		ItemData gloves = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.GLOVES];
		ItemData pants = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.PANTS];
		ItemData shoes = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.SHOES];
		ItemData handRight = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
		ItemData handLeft = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_LEFT];
		ItemData necklace = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.NECKLACE];
		ItemData ring = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.RING];

		// Computed once and shared by all nine IsSet calls, so every slot ranks sets against the
		// same list.
		List<int> setIndexs = GetSetIndexs();

		m_slots[ 0 ].Init( helmet, delegate() { clickEquipedItem( helmet); }, IsSet( setIndexs, helmet ) );
		m_slots[ 1 ].Init( chest, delegate() { clickEquipedItem( chest); }, IsSet( setIndexs, chest ) );
		m_slots[ 2 ].Init( gloves, delegate() { clickEquipedItem( gloves); }, IsSet( setIndexs, gloves ) );
		m_slots[ 3 ].Init( pants, delegate() { clickEquipedItem( pants); }, IsSet( setIndexs, pants ) );
		m_slots[ 4 ].Init( shoes, delegate() { clickEquipedItem( shoes); }, IsSet( setIndexs, shoes ) );
		m_slots[ 5 ].Init( handRight, delegate() { clickEquipedItem( handRight); }, IsSet( setIndexs, handRight ) );
		m_slots[ 6 ].Init( handLeft, delegate() { clickEquipedItem( handLeft); }, IsSet( setIndexs, handLeft ) );
		m_slots[ 7 ].Init( necklace, delegate() { clickEquipedItem( necklace); }, IsSet( setIndexs, necklace ) );
		m_slots[ 8 ].Init( ring, delegate() { clickEquipedItem( ring); }, IsSet( setIndexs, ring ) );

	}

	private void InitCharacter(GameObject goCharacter) {
		//이미 생성된 캐릭터가 있을 때 죽임.
		Transform tr = transform.FindChild( "UI_Position/" + (m_FriendInfo.jobType)+"_InvevChar" );
		if( tr !=null ) {
			DestroyObject( tr.gameObject );
		}

		//캐릭터 오브젝트를 생성
		goCharacter = CharacterFactory.CreateCharacter( m_FriendInfo, SceneManager.eMAP_CREATE_TYPE.UI);
		
		goCharacter.name = m_FriendInfo.jobType+"_InvevChar";

		//생성후에 캐릭터 본런처를 가져와 인포에 저장함.
		//이유는 데미지 애니메이션 스크립트에서 연출을 맡기 위하여.
		m_FriendInfo.playerCharBase = goCharacter.GetComponent<CharacterBase>();
		// Stats and buffs are rebuilt for the new CharacterBase; InitInfo and
		// SetDetailCharacterInfo read damageCalculationData right after this.
		m_FriendInfo.playerCharBase.damageCalculationData = new DamageCalculationData( m_FriendInfo.playerCharBase );
		m_FriendInfo.playerCharBase.m_BuffController = new BuffController( m_FriendInfo.playerCharBase );
		m_FriendInfo.playerCharBase.SetCharEffectBone( goCharacter.transform );

		// Parented under the anchor, then position, rotation and scale are set in local space, so
		// the model sits at the anchor's origin, turned 180 degrees about Y, at unit scale.
		goCharacter.transform.parent			= m_trCharacterPosition;
		goCharacter.transform.localPosition		= Vector3.zero;
		goCharacter.transform.localRotation		= Quaternion.Euler(new Vector3(0, 180, 0));
		goCharacter.transform.localScale        = Vector3.one;
	}

	/// <summary>
	/// Groups the equipped non-null items by setGroupId and returns, in ascending id order from the
	/// SortedDictionary, each non-zero id whose equipped count reaches setCount from the first
	/// SetItemData of that set. Example: three items in set 12 with setCount 3 give [12]; only two
	/// of them give [].
	/// </summary>
	private List<int> GetSetIndexs() {
		SortedDictionary<int,List<ItemData>> setItems = new SortedDictionary<int,List<ItemData>>();
		foreach( KeyValuePair<ItemData.eITEM_SUB_KIND,ItemData> item in m_FriendInfo.curEquipItems.m_dicItems ) {
			if( item.Value != null ) {
				if( !setItems.ContainsKey( item.Value.setGroupId ) ) {
					setItems.Add( item.Value.setGroupId, new List<ItemData>() );
				}
				setItems[ item.Value.setGroupId ].Add( item.Value );
			}
		}
	
		List<int> setIndexs = new List<int>();
		foreach( KeyValuePair<int,List<ItemData>> set in setItems ) {
			int setIndex =  set.Value[ 0 ].setGroupId;
			// Group 0 is skipped, so items without a set never count toward a set.
			if( setIndex != 0 ) {
				SetItemData data = CDataManager.setItemDatas[ setIndex ][ 0 ];
				if( data.setCount <= set.Value.Count ) {
					setIndexs.Add( set.Key );
				}
			}
		}

		return setIndexs;
	}

	/// <summary>
	/// Ranks by position in the ascending list: with [4, 9], an item in set 4 gets SET1, one in set
	/// 9 gets SET2, and a null item or any other set gets NONE. A third complete set would also get
	/// SET2.
	/// </summary>
	private UI_Inventory_EquipedSlot.eSET IsSet( List<int> nSetIndexs, ItemData item ) {
		if( ( item != null )  && ( nSetIndexs.Contains( item.setGroupId ) ) ) {
			if( nSetIndexs.IndexOf( item.setGroupId ) == 0 ) {
				return UI_Inventory_EquipedSlot.eSET.SET1;
			} else {
				return UI_Inventory_EquipedSlot.eSET.SET2;
			}
		}
		return UI_Inventory_EquipedSlot.eSET.NONE;
	}

	/// <summary>
	/// Fills the detail panel from damageCalculationData; integer stats are truncated by an int
	/// cast and rates use "f2" plus a percent sign, so 7.5 shows as 7.50%.
	/// </summary>
	private void SetDetailCharacterInfo(PlayerInfo pInfo) {
		float statValue = pInfo.playerCharBase.damageCalculationData.nLV_ATTACK + pInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
		m_lbAtkValue.text      = ((int)(statValue)).ToString();

		statValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_CRITICAL_RATE;
		m_lbCriOccValue.text      = statValue.ToString("f2")+"%";

		statValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_CRITICAL_POWER;
		m_lbCriValue.text      = ((int)(statValue)).ToString();

		statValue = pInfo.playerCharBase.damageCalculationData.fATTACK_SPEED_UP_RATIO;
		m_lbAtkSpeed.text      = statValue.ToString("f2")+"%";

		statValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_ACCURACY;
		m_lbAccValue.text      = statValue.ToString("f2")+"%";

		float nDefence = pInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE;
		m_lbDefValue.text      = ((int)(nDefence)).ToString();

		float nHp = (float)pInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
		m_lbStrValue.text      = ((int)(nHp)).ToString();

		// statValue still holds the accuracy value here, so this label repeats it.
		m_lbDamageValue.text      = statValue.ToString("f2")+"%";

		statValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_DODGE;
		m_lbAvoValue.text      = statValue.ToString("f2")+"%";

		statValue = pInfo.playerCharBase.damageCalculationData.fPVP_ATTACK_VALUE;
		m_lbPvpAtkValue.text      = statValue.ToString("f2")+"%";

		statValue = pInfo.playerCharBase.damageCalculationData.fPVP_DEFENSE_VALUE;
		m_lbPvpDefValue.text      = statValue.ToString("f2")+"%";
		
		statValue = pInfo.playerCharBase.damageCalculationData.fATTACK_SPEED_UP_RATIO;
		m_lbMoveSpeed.text      = statValue.ToString("f2")+"%";
		
		statValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_DEBUFF_RESIST_RATE;
		m_lbRegValue.text      = statValue.ToString("f2")+"%";
	}
}
