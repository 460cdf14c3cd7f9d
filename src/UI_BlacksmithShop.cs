/*
 * Hosts the blacksmith shop screen. Awake attaches the inventory, party slot and equipment
 * components to fixed children and builds a BlacksmithShop from this transform and the party slot;
 * Update forwards every frame to that shop. Opening takes two steps: RequestOpen hides the menu
 * camera, sends a gold sync and can queue a target state and item. OnOpen then sets OPEN, reloads
 * the panels and applies the queued state once. Start puts the shop in CLOSE.
 */
using UnityEngine;

public class UI_BlacksmithShop : BaseUIComponent
{
    public BlacksmithShop BlackSmithShop { get { return m_kBlackSmithShop; } }
    public UI_BlacksmithShop_Equipments UiEquipments { get { return m_kUiEquipments; } }

    private BlacksmithShop m_kBlackSmithShop;

    private BlacksmithShopUiLayer m_kUiLayer;
    private UI_BlacksmithShop_InventoryItems m_kInventoryItems;    
    private UI_BlacksmithShop_PartySlot m_kUiPartySlot;
    private UI_BlacksmithShop_Equipments m_kUiEquipments;

    private BlacksmithShopNextState m_kNextState;


    /// <summary>
    /// Holds one pending state and item between RequestOpen and OnOpen; NONE means nothing is
    /// queued.
    /// </summary>
    private class BlacksmithShopNextState
    {
        public BlacksmithShopNextState(EBlacksmithShopState eState, ItemData kData)
        {
            State = eState;
            Data = kData;
        }

        public EBlacksmithShopState State { get; set; }
        public ItemData Data { get; set; }

        public void Clear()
        {
            State = EBlacksmithShopState.NONE;
            Data = null;
        }
    }

    public void Awake()
    {
        UnityEngine.Transform kFind = null;
        GameObject kGameObject = null;

        kFind = transform.FindChild("UI_Blacksmith_Equipments/UI_Blacksmith_InventoryItems");
        kGameObject = kFind.gameObject;
        m_kInventoryItems = kGameObject.AddComponent<UI_BlacksmithShop_InventoryItems>();

        kFind = transform.FindChild("UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots");
        kGameObject = kFind.gameObject;
        m_kUiPartySlot = kGameObject.AddComponent<UI_BlacksmithShop_PartySlot>();

        kFind = transform.FindChild("UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots/UI_Equipments");
        kGameObject = kFind.gameObject;
        m_kUiEquipments = kGameObject.AddComponent<UI_BlacksmithShop_Equipments>();


        // The party slot component is added first because it is passed to the shop's constructor.
        m_kBlackSmithShop = new BlacksmithShop(transform, m_kUiPartySlot);
        m_kUiLayer = m_kBlackSmithShop.UiLayer;

        m_kNextState = new BlacksmithShopNextState(EBlacksmithShopState.NONE, null);
    }

    public void Start()
    {
        InitInventoryItems();

        m_kBlackSmithShop.SetState(EBlacksmithShopState.CLOSE);         
    }

    private void InitInventoryItems()
    {        
        UI_InventoryItems.eOPTION[] eType = new UI_InventoryItems.eOPTION[] {
            UI_InventoryItems.eOPTION.WEAPON,
            UI_InventoryItems.eOPTION.DEFENCE ,
            UI_InventoryItems.eOPTION.ACCESSORY ,
            UI_InventoryItems.eOPTION.JEWEL ,
            UI_InventoryItems.eOPTION.ETC ,
            UI_InventoryItems.eOPTION.POSSESSION_NUMBER ,
            UI_InventoryItems.eOPTION.SELL };

        // SelectedItem is passed as a method group, so inventory picks go straight to the shop's
        // selection.
        m_kInventoryItems.Init(eType, m_kBlackSmithShop.SelectedItem, null, null);            
    }


    public EquipedItems GetEquipedItems()
    {
        return m_kUiPartySlot.GetEquipedItems();
    }

    public void OnOpen()
    {        
        m_kBlackSmithShop.SetState(EBlacksmithShopState.OPEN);
        
        m_kInventoryItems.InitTabWeapon();

        m_kUiPartySlot.Load();
        m_kUiEquipments.Load(m_kBlackSmithShop.SelectedItem);

        MoveNextState();
    }

    public void RequestOpen()
    {
        UI_Menu.SetActiveMenuCamera(false);
        NetworkManager.instance.networkSender.SendSyncGold();
    }

    /// <summary>
    /// RequestOpen runs first, then the state is queued. A second call before OnOpen overwrites the
    /// earlier queued state and item.
    /// </summary>
    public void RequestOpen(EBlacksmithShopState eNextState, ItemData kItemdata)
    {
        RequestOpen();
        SetNextState(eNextState, kItemdata);
    }

    private void SetNextState(EBlacksmithShopState eNextState, ItemData kItemdata)
    {        
        m_kNextState.State = eNextState;
        m_kNextState.Data = kItemdata;        
    }

    /// <summary>
    /// Applies the queued state after OnOpen has loaded the panels. For ENCHANT, if a party slot
    /// can take the item, that slot is selected. Otherwise the current state is cast to the enchant
    /// state and its inventory submenu is opened, which relies on the SetState call just above. The
    /// item is then selected and the queue cleared, so this runs once per request.
    /// </summary>
    private void MoveNextState()
    {
        EBlacksmithShopState eState = m_kNextState.State;

        if(eState == EBlacksmithShopState.NONE)
        {
            return;
        }

        ItemData kData = m_kNextState.Data;
        
        m_kBlackSmithShop.SetState(eState);
        
        if(eState == EBlacksmithShopState.ENCHANT)
        {            
            PartySlot kSelectSlot = m_kUiPartySlot.GetSlotToEquipItem(kData);
            if(kSelectSlot != null)
            {                
                m_kUiPartySlot.OnSelected(kSelectSlot);                
            }
            else
            {                
                BlacksmithShopState_Enchant kState = (BlacksmithShopState_Enchant)(m_kBlackSmithShop.CurrentState);
                kState.SubMenuSelect(EEnchantSubMenuType.INVENTORYITEMS);
            }
        }

        m_kBlackSmithShop.SelectedItem(kData);
        m_kNextState.Clear();
    }

    /// <summary>
    /// Sets the state directly, skipping the open request and the queue.
    /// </summary>
    public void ForceState(EBlacksmithShopState eNextState)
    {
        m_kBlackSmithShop.SetState(eNextState);
    }

    /// <summary>
    /// Refreshes the inventory list and reloads the equipment with the shop's selection callback;
    /// the two methods below each do only one of these.
    /// </summary>
    public void Refresh()
    {
        this.m_kInventoryItems.Refresh(null);
        this.m_kUiEquipments.Load(this.m_kBlackSmithShop.SelectedItem);         
    }

    public void RefreshEquipments()
    {
        this.m_kUiEquipments.Refresh();
    }

    public void RefreshInventoryItems()
    {
        this.m_kInventoryItems.Refresh(null);
    }

    private void Update()
    {
        m_kBlackSmithShop.Update();
    }

    private void OnClose()
    {
    }

    void OnDestroy()
    {
        m_kBlackSmithShop = null;
    }

}
