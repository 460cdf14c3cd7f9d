/*
 * Builds the four party slots of the inventory screen from child objects and routes equipment
 * actions to whichever slot is selected. Init, run from Awake, creates slot 0 as the leader and
 * slots 1 to 3 as members, and binds each slot's button to OnSelected. Load fills slot 0 with the
 * main player and the other slots with equipped pets, then selects the leader; after that,
 * clicking a filled slot moves the selection. Each selection change reloads the selected slot's
 * set item indexes and set item data from InventoryManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_InventoryPartySlot : MonoBehaviour, IEquipmentAvailable
{
    /// <summary>
    /// Slot keys run from 0 to 3. Load places pets at equip index plus one, so only equip indexes 0
    /// to 2 have a slot.
    /// </summary>
    const int PARTY_SLOT_MAX_COUNT = 4;

    /// <summary>
    /// 파티슬롯
    /// </summary>
    Dictionary<int, PartySlot> m_dicPartySlot;

    /// <summary>
    /// 현재 선택된 슬롯
    /// </summary>
    protected PartySlot m_kSelectedSlot = null;

    public Dictionary<int, PartySlot> PartySlots
    {
        get { return m_dicPartySlot; }
    }

    #region For InGameManager

    public PartySlot SelectedSlot
    {
        get { return m_kSelectedSlot; }
    }

    /// <summary>
    /// m_kSelectedSlot stays null until Load runs, so these Current properties throw before then.
    /// </summary>
    public virtual List<int> CurrentEquipItemSetIndexs
    {
        get { return m_kSelectedSlot.EquipItemSetIndexs; }
        set { m_kSelectedSlot.EquipItemSetIndexs = value; }
    }

    public virtual List<int> LeaderEquipItemSetIndexs 
    {
        get { return LeaderSlot.EquipItemSetIndexs; }
        set { LeaderSlot.EquipItemSetIndexs = value; }
    }

    public virtual List<SetItemData> CurrentSetItems
    {
        get { return m_kSelectedSlot.SetItems; }
        set { m_kSelectedSlot.SetItems = value; }
    }

    public virtual List<SetItemData> LeaderSetItems
    {
        get { return LeaderSlot.SetItems; }
        set { LeaderSlot.SetItems = value; }
    }

    #endregion

    public PartySlot LeaderSlot
    {
        // Key 0 is always created as the leader slot in Init.
        get { return m_dicPartySlot[0]; }
    }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        m_dicPartySlot = new Dictionary<int, PartySlot>();

        PartySlot kSlot = null;
        Transform t = null;
        GameObject go = null;
        UIButton button = null;
        UISprite kIcon = null;
        string strName = null;
        EPartySlotType ePartySlotType = EPartySlotType.NONE;

        EventDelegate kEvent = null;
        EventDelegate.Parameter kParameter = null;

        for (int i = 0; i < PARTY_SLOT_MAX_COUNT; ++i)
        {
            strName = string.Format("Sp_Slot{0}/Sp_Icon_Slot", i);
            // FindChild returns null when the path is missing, which makes the next line throw, so
            // the object must have these children for every index.
            t = transform.FindChild(strName);
            go = t.gameObject;
            kIcon = go.GetComponent<UISprite>();

            strName = string.Format("Sp_Slot{0}/Sp_Selected", i);
            t = transform.FindChild(strName);

            //리더 인지
            if (i == 0)
            {
                ePartySlotType = EPartySlotType.LEADER;
            }
            else
            {
                ePartySlotType = EPartySlotType.MEMBER;
            }

            kSlot = PartySlotFactory.Create(ePartySlotType, kIcon, t.gameObject);
            
			strName = string.Format("Sp_Slot{0}", i);
			t = transform.FindChild(strName);
            button = t.GetComponent<UIButton>();

            // NGUI finds OnSelected by its name string, so renaming that method breaks the
            // binding. parameters[0] carries this slot as the click argument.
            kEvent = new EventDelegate(this, "OnSelected");
            kParameter = new EventDelegate.Parameter();
            kParameter.value = kSlot;
            kParameter.expectedType = typeof(PartySlot);

            kEvent.parameters[0] = kParameter;
            EventDelegate.Add(button.onClick, kEvent);

            m_dicPartySlot.Add(i, kSlot);
        }
    }

    /// <summary>
    /// 파티 정보 갱신
    /// </summary>
    public void Load()
    {
        NpcInfo.NpcProp kProp = null;
        int nIndex = 0;
        int nMainPlayerIndex = 0;
        PartySlot kSlot = null;

        List<CharacterBase> characterBases = SummonManager.instance.GetEquipedPetCharacterBase();
        // Pets are fetched first, then every slot is emptied before it is refilled.
        ClearPartySlot();

        // MainPlayer
        PlayerInfo mainPlayer = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        m_dicPartySlot[nMainPlayerIndex].InsertCharacter(mainPlayer.playerCharBase);

        // Sub Pet
        foreach (CharacterBase kBase in characterBases)
        {
            kProp = kBase.m_CharAi.GetNpcProp();
            // For example, a pet with equip index 0 goes to slot 1 and one with index 2 goes to
            // slot 3, while slot 0 stays the main player's.
            nIndex = kProp.Summon_EquipIndex + 1;

            kSlot = m_dicPartySlot[nIndex];
            kSlot.InsertCharacter(kBase);
        }

        // The previous selection, if any, is unhighlighted before the leader becomes selected.
        // Unlike OnSelected, no equipment view refresh follows.
        if (m_kSelectedSlot != null)
            m_kSelectedSlot.UnSelected();

        m_kSelectedSlot = m_dicPartySlot[nMainPlayerIndex];
        m_kSelectedSlot.OnSelected();

        EquipedItems kEquipItems = m_kSelectedSlot.GetEquipedItems();
        m_kSelectedSlot.EquipItemSetIndexs = InventoryManager.instance.GetSetItemIndexs(kEquipItems);
        m_kSelectedSlot.SetItems = InventoryManager.instance.GetSetItemDatas(kEquipItems);
    }

    /// <summary>
    /// 슬롯선택 OnClick Event
    /// </summary>
    /// <param name="kPartySlot"></param>
	public virtual void OnSelected(PartySlot kPartySlot)
	{
		bool isEmpty = kPartySlot.IsEmpty();
		
		// Empty slots and the slot already selected are ignored, so clicking them changes nothing.
		if (isEmpty)
			return;
		
		//이전선택과같으면 리턴
		if (m_kSelectedSlot == kPartySlot)
			return;

	    // This dereferences the current selection, so Load must have selected a slot before any
	    // click.
	    m_kSelectedSlot.UnSelected();
	    m_kSelectedSlot = kPartySlot;
	    m_kSelectedSlot.OnSelected();
    
	    EquipedItems kEquipedItems = m_kSelectedSlot.GetEquipedItems();
	    m_kSelectedSlot.EquipItemSetIndexs = InventoryManager.instance.GetSetItemIndexs(kEquipedItems);
	    m_kSelectedSlot.SetItems = InventoryManager.instance.GetSetItemDatas(kEquipedItems);

	    // The inventory equipment view is refreshed only after the new slot's set data is stored.
	    InGameManager.instance.m_uiInven.RefreshEquipments();
    }
    
    /// <summary>
    /// 장착아이템 얻기
    /// </summary>
    /// <returns></returns>
    public EquipedItems GetEquipedItems()
    {
        return m_kSelectedSlot.GetEquipedItems();
    }

    /// <summary>
    /// 아이템 장착 시도
    /// </summary>
    /// <param name="kItemdata"></param>
    public void TryEquip(ItemData kItemdata)
    {
        // This only forwards to the selected slot; unlike OnEquip, no view refresh happens here.
        m_kSelectedSlot.TryEquip(kItemdata);
    }

    /// <summary>
    /// 아이템 탈착 시도
    /// </summary>
    /// <param name="kItemdata"></param>
    public void TryUnEquip(ItemData kItemdata)
    {
        m_kSelectedSlot.TryUnEquip(kItemdata);
    }

    /// <summary>
    /// 아이템 장착
    /// </summary>
    /// <param name="kItemdata"></param>
    public void OnEquip(ItemData kItemdata)
    {
        m_kSelectedSlot.OnEquip(kItemdata);
        // The view refresh runs after the slot records the change.
        InGameManager.instance.m_uiInven.RefreshEquipments();
    }

    /// <summary>
    /// 아이템 탈착
    /// </summary>
    /// <param name="kItemdata"></param>
    public void OnUnEquip(ItemData kItemdata)
    {
        m_kSelectedSlot.OnUnEquip(kItemdata);
        InGameManager.instance.m_uiInven.RefreshEquipments();
    }

    /// <summary>
    /// 파티 슬롯 정리
    /// </summary>
    void ClearPartySlot()
    {
        PartySlot kPartySlot = null;

        foreach (var kValuePair in m_dicPartySlot)
        {
            kPartySlot = kValuePair.Value;
            kPartySlot.Clear();
        }
    }
}
