/// <summary>
/// Keeps one state object for each EBlacksmithShopState value and switches between them, passing
/// item selection and per-frame updates to whichever is current. Init builds a shared UI layer from
/// the root transform and asks the factory for every state, handing each the same UI layer, party
/// slot and SetState as a callback, so a state can start a transition itself. SetState must run
/// before SelectedItem or Update, because both use the current state without a null check.
/// </summary>
public class BlacksmithShop : System.IDisposable
{
    private System.Collections.Generic.Dictionary<EBlacksmithShopState, BlacksmithShopState> m_dicBlacksmithState;
    private BlacksmithShopState m_kCurrentState;
    private UI_BlacksmithShop_PartySlot m_kUiPartySlot;
    private BlacksmithShopUiLayer m_kUiLayer;

    public BlacksmithShop(UnityEngine.Transform kRootTran, UI_BlacksmithShop_PartySlot kUiPartySlot)
    {
        m_kUiPartySlot = kUiPartySlot;

        Init(kRootTran);
    }

    public BlacksmithShopState CurrentState
    {
        get { return m_kCurrentState; }
    }

    public BlacksmithShopUiLayer UiLayer
    {
        get { return m_kUiLayer; }
    }

    private void Init(UnityEngine.Transform kRootTran)
    {
        m_dicBlacksmithState = new System.Collections.Generic.Dictionary<EBlacksmithShopState, BlacksmithShopState>();
        m_kUiLayer = new BlacksmithShopUiLayer(kRootTran);

        BlacksmithShopState kState = null;
        foreach (EBlacksmithShopState eState in System.Enum.GetValues(typeof(EBlacksmithShopState)))
        {
            kState = BlacksmithShopStateFactory.Create(eState, kRootTran, m_kUiLayer, m_kUiPartySlot, SetState);
            m_dicBlacksmithState.Add(eState, kState);
        }
    }

    public void SetState(EBlacksmithShopState eState)
    {
        // The first call has no previous state to close; every later call closes the outgoing
        // state before the new one's SetState runs, so both are never open at once.
        if (m_kCurrentState != null)
        {
            m_kCurrentState.Close();
        }

        // Init adds every enum value, so this lookup always finds a state while the object is not
        // disposed.
        m_kCurrentState = m_dicBlacksmithState[eState];
        m_kCurrentState.SetState();
    }

    public BlacksmithShopState GetState(EBlacksmithShopState eState)
    {
        return m_dicBlacksmithState[eState];
    }

    public void SelectedItem(ItemData kItemData)
    {
        m_kCurrentState.SelectedItem(kItemData);
    }

    public void Update()
    {
        m_kCurrentState.Update();
    }

    #region Destroy
    private void Destroy()
    {
        m_dicBlacksmithState.Clear();
        m_dicBlacksmithState = null;

        m_kCurrentState = null;
        m_kUiLayer = null;
    }

    public void Dispose()
    {
        Destroy();
    }
    #endregion
}
