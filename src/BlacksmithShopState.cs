/*
 * Base for each blacksmith-shop screen state. The constructor looks up this state's UI objects
 * from the shared layer and then calls the subclass's InitState. SetState shows the layer for this
 * state and then calls OnState, and Close resets the layer and then calls OnClose. Subclasses fill
 * and toggle widgets through the key-based helpers below, which all read one dictionary of UI
 * objects keyed by EBlacksmithShopObject. A subclass asks its owner to switch states by calling
 * the protected SetState(EBlacksmithShopState), which forwards to the delegate passed in at
 * construction; Dispose drops that delegate and then calls OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class BlacksmithShopState : IDisposable
{
    /// <summary>
    /// Callback from the owner that lets a state request a switch to another state without holding
    /// a reference to the owner.
    /// </summary>
    public delegate void DelegateSetState(EBlacksmithShopState eBlacksmithState);


    protected Transform     m_kUiRootTran;
    protected UI_BlacksmithShop_PartySlot m_kUiPartySlot;
    /// <summary>
    /// Read once at construction, so this keeps whatever object
    /// NetworkManager.instance.networkSender returned at that moment.
    /// </summary>
    protected syraVex.DsLocalMachine m_kNetworkSender;
    protected UI_BlacksmithShop m_kUiBlacksmithShop;
    private BlacksmithShopUiLayer m_kUiLayer;

    /// <summary>
    /// Identity of this state; it is the key for the layer's show, reset and object lookups.
    /// </summary>
    protected EBlacksmithShopState m_eBlacksmithState = EBlacksmithShopState.CLOSE;
    public EBlacksmithShopState BlacksmithState { get { return m_eBlacksmithState; } }

    /// <summary>
    /// Per-state UI objects; every helper below indexes this dictionary directly, so a key the
    /// layer did not supply throws KeyNotFoundException.
    /// </summary>
    protected Dictionary<EBlacksmithShopObject, GameObject> m_dicUiObject;

    public BlacksmithShopState(EBlacksmithShopState eBlacksmithState,
                               Transform kRootTran,
                               BlacksmithShopUiLayer  kUiLayer,
                               UI_BlacksmithShop_PartySlot kUiPartySlot,
                               DelegateSetState delegateFunc)
    {
        m_eBlacksmithState = eBlacksmithState;
        m_kUiRootTran = kRootTran;
        // Needs a UI_BlacksmithShop component on the root transform; otherwise this field stays
        // null.
        m_kUiBlacksmithShop = m_kUiRootTran.GetComponent<UI_BlacksmithShop>();
        m_kUiLayer = kUiLayer;
        m_kUiPartySlot = kUiPartySlot;

        funcSetState += delegateFunc;
        m_kNetworkSender = NetworkManager.instance.networkSender;

        // 상속 : UiLayer의 GameObject 모임.
        m_dicUiObject = m_kUiLayer.GetUiLayerObjects(this.m_eBlacksmithState);

        // InitState runs inside the base constructor, so it sees m_dicUiObject and the other base
        // fields but runs before the derived constructor body; derived fields assigned in that
        // body are still unset here, while derived field initializers have already run.
        InitState();
    }

    #region State


    protected abstract void InitState();
    protected abstract void ResetState();
    protected abstract void OnState();
    protected abstract void OnClose();
    protected abstract void OnDestroy();
    #endregion


    /// <summary>
    /// Activates this state's layer first so the objects that OnState touches are already set up,
    /// then lets the subclass refresh them.
    /// </summary>
    public void SetState()
    {
        m_kUiLayer.SetUiLayer(this.m_eBlacksmithState);

        OnState();
    }
    public virtual void Update()
    { }

    /// <summary>
    /// The public entry points forward to protected virtual hooks, which do nothing unless a
    /// subclass overrides them.
    /// </summary>
    public void SelectedItem(ItemData kItemData)
    {
        OnSelectedItem(kItemData);
    }

    public void SetDecompositionResult(ItemData baseMat)
    {
        OnSetSetDecompositionResult(baseMat);
    }

    #region Event ( Inherit on down class )

    protected virtual void OnSelectedItem(ItemData kItemData)
    { }

    protected virtual void OnSetSetDecompositionResult(ItemData baseMat)
    { }

    #endregion 


    #region Set Buttton, Sprite, Label

    public void SetButton(EBlacksmithShopObject eKey, EventDelegate.Callback callback)
    {
        UIButton kBtn = m_dicUiObject[eKey].GetComponent<UIButton>();
        // Adds the callback to the button's onClick list rather than replacing what is already
        // there.
        EventDelegate.Add(kBtn.onClick, callback);
    }
    public RealtimeParticale GetRealtimeParticle(EBlacksmithShopObject eKey)
    {
        return m_dicUiObject[eKey].GetComponent<RealtimeParticale>();
    }

    public GameObject GetObject(EBlacksmithShopObject eKey)
    {
        return m_dicUiObject[eKey];
    }

    public T GetComponent<T>(EBlacksmithShopObject eKey)
    {
        return m_dicUiObject[eKey].GetComponent<T>();
    }

    public void SetSprite(EBlacksmithShopObject eKey, UIAtlas kAtlas, string strSpriteName)
    {
        UISprite spr = m_dicUiObject[eKey].GetComponent<UISprite>();
        spr.atlas = kAtlas;
        spr.spriteName = strSpriteName;
    }

    public void SetSprite(EBlacksmithShopObject eKey, string strAtlas, string strSpriteName)
    {
        UISprite spr = m_dicUiObject[eKey].GetComponent<UISprite>();
        // Looks the atlas up by name through ResourceManager, unlike the overload that takes a
        // UIAtlas directly.
        spr.atlas = ResourceManager.instance.GetAtlas(strAtlas);
        spr.spriteName = strSpriteName;
    }

    public void SetSprite(EBlacksmithShopObject eKey, string strSpriteName)
    {
        UISprite spr = m_dicUiObject[eKey].GetComponent<UISprite>();
        spr.spriteName = strSpriteName;
    }

    public void SetSpriteColor(EBlacksmithShopObject eKey, Color kColor)
    {
        UISprite spr = m_dicUiObject[eKey].GetComponent<UISprite>();
        spr.color = kColor;
    }

    public void ResetSprite(EBlacksmithShopObject eKey)
    {
        UISprite spr = m_dicUiObject[eKey].GetComponent<UISprite>();
        spr.spriteName = string.Empty;
    }

    public void SetLabel(EBlacksmithShopObject eKey, string strText)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        lbl.text = strText;
    }
    public void SetLabel(EBlacksmithShopObject eKey, string strText, Color kColor)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        lbl.text = strText;
        lbl.color = kColor;
    }

    public void SetLabelNumber(EBlacksmithShopObject eKey, double fValue, bool bStraightLine = false)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        lbl.text = UI_Menu.NumToUnitStr2(fValue);
    }

    public void SetLabelNumber(EBlacksmithShopObject eKey, double fValue, Color kColor)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        lbl.text = UI_Menu.NumToUnitStr2(fValue);
        lbl.color = kColor;
    }
    const string BLANK = "";
    const string CHAR_PERCENTAGE = "%";
    const string PLUS = "+ ";
    /// <summary>
    /// NGUI strikethrough markup; SetLabelNumberStraightLine prefixes it to the number and colours
    /// the label red.
    /// </summary>
    const string STRAIGHTLINE = "[s]";
    public void SetLabelNumberStraightLine(EBlacksmithShopObject eKey, double fValue)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        lbl.text = STRAIGHTLINE + UI_Menu.NumToUnitStr2(fValue);
        lbl.color = Color.red;
    }

    public void SetLabelEnchantLevel(EBlacksmithShopObject eKey, double fValue)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        // An enchant level of zero shows nothing; any other value, for example 3, shows "+ "
        // followed by NumToUnitStr2(3).
        if (fValue == 0)
        {
            lbl.text = BLANK;
        }
        else
        {
            lbl.text = PLUS + UI_Menu.NumToUnitStr2(fValue);
        }
    }

    public void SetLabelPercent(EBlacksmithShopObject eKey, float fValue)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        // N2 gives two decimals with the current culture's separators, so for example 7.5f becomes
        // "7.50%".
        lbl.text = fValue.ToString("N2") + CHAR_PERCENTAGE;
    }

    public void SetLabel(EBlacksmithShopObject eKey, string strText, ItemData.eGRADE eGrade)
    {
        UILabel lbl = m_dicUiObject[eKey].GetComponent<UILabel>();
        // Puts the grade name on a second line in parentheses and colours the whole label by
        // grade.
        lbl.text = strText + " \n (" + ItemManager.instance.GetGradeText(eGrade) + ")";
        lbl.color = ItemManager.instance.GetColorOfGrade(eGrade);
    }

    public void ResetLabel(EBlacksmithShopObject eKey)
    {
        // Clears only the text; the label keeps its current colour and active state.
        SetLabel(eKey, string.Empty);
    }
    #endregion

    public void SetActive(EBlacksmithShopObject eKey, bool bActive)
    {
        m_dicUiObject[eKey].SetActive(bActive);
    }

    public void Close()
    {
        // Resets the layer before OnClose, the same layer-then-hook order that SetState uses.
        m_kUiLayer.ResetUiLayer(this.m_eBlacksmithState);

        OnClose();
    }

    public void Dispose()
    {
        // The root, the shop and the state-switch delegate are dropped before OnDestroy, so
        // OnDestroy overrides must not use them.
        m_kUiRootTran = null;
        m_kUiBlacksmithShop = null;
        funcSetState = null;
        OnDestroy();
    }

    protected void SetState(EBlacksmithShopState eBlacksmithState)
    {
        // Forwards to the owner's delegate; after Dispose the delegate is null, so a call then
        // throws.
        funcSetState(eBlacksmithState);
    }

    private DelegateSetState funcSetState;

}
