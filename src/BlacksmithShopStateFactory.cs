/*
 * Maps each EBlacksmithShopState value to its concrete state class, passing the same root, UI
 * layer, party slot and state-switch delegate to every constructor. Because the base constructor
 * calls InitState, each state comes back already initialised.
 */
using UnityEngine;

public class BlacksmithShopStateFactory
{
    public static BlacksmithShopState Create(EBlacksmithShopState eBlacksmithState,
                                             Transform           kRootTran,
                                             BlacksmithShopUiLayer     kUiLayer,
                                             UI_BlacksmithShop_PartySlot kUiPartySlot,
                                             BlacksmithShopState.DelegateSetState funcSetState)
    {
        BlacksmithShopState kState = null;
        // A value that has no case here leaves kState null, so the caller receives null instead of
        // an exception.
        switch (eBlacksmithState)
        {
            case EBlacksmithShopState.OPEN       : kState = new BlacksmithShopState_Open(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, funcSetState); break;
            case EBlacksmithShopState.MAIN_MENU  : kState = new BlacksmithShopState_MainMenu(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, funcSetState); break;
            case EBlacksmithShopState.ENCHANT    : kState = new BlacksmithShopState_Enchant(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, funcSetState); break;
            case EBlacksmithShopState.DECOMPOSITION : kState = new BlacksmithShopState_Decomposition(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, funcSetState); break;
            case EBlacksmithShopState.CLOSE      : kState = new BlacksmithShopState_Close(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, funcSetState); break;
        }
        return kState;
    }
}
