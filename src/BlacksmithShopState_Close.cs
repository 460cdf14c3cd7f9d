/*
 * State for the closed shop: entering it hides the shop UI, shows the in-game top info bar and
 * passes false to InGameManager.SlowTimeScale, while its other hooks do nothing.
 */
using UnityEngine;


/// <summary>
/// UI가 닫혔을때의 State
/// </summary>
public class BlacksmithShopState_Close : BlacksmithShopState
{

    public BlacksmithShopState_Close(EBlacksmithShopState eBlacksmithState,
                                                  Transform kRootTran,
                                                  BlacksmithShopUiLayer     kUiLayer,
                                                  UI_BlacksmithShop_PartySlot kUiPartySlot,
                                                  BlacksmithShopState.DelegateSetState delegateFunc)
                                        : base(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, delegateFunc)
    {
    }

    #region State

    protected override void InitState()
    {
    }

    protected override void ResetState()
    {
    }

    protected override void OnState()
    {
        // Reads InGameManager.instance each time the state is entered instead of caching it at
        // construction.
        InGameManager kInGame = InGameManager.instance;
        UI_InGameTopInfo uiInGameTopInfo = kInGame.m_uiInGameTopInfo;

        m_kUiBlacksmithShop.SetActiveGameObject(false);
        uiInGameTopInfo.SetActiveGameObject(true);
        kInGame.SlowTimeScale(false);
    }
    protected override void OnClose()
    {
    }
    protected override void OnDestroy()
    {
    }

    #endregion

}
