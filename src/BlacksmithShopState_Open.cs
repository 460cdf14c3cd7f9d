/*
 * Opening step of the blacksmith shop: on entry it shows the shop UI, slows the game's time scale,
 * hides the in-game top info bar and moves straight to the main menu state.
 */
using UnityEngine;

public class BlacksmithShopState_Open : BlacksmithShopState
{
	public BlacksmithShopState_Open(EBlacksmithShopState eBlacksmithState, Transform kRootTran, BlacksmithShopUiLayer kUiLayer, UI_BlacksmithShop_PartySlot kUiPartySlot, DelegateSetState delegateFunc)
		: base(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, delegateFunc)
	{ }

	protected override void InitState()
	{ }

	protected override void ResetState()
	{ }

	protected override void OnState()
	{
		InGameManager kInGameManager = InGameManager.instance;
		UI_InGameTopInfo kTopInfo = kInGameManager.m_uiInGameTopInfo;

		m_kUiBlacksmithShop.SetActiveGameObject(true);

		kInGameManager.SlowTimeScale(true);
		kTopInfo.SetActiveGameObject(false);
		
		SetState(EBlacksmithShopState.MAIN_MENU);
	}

	protected override void OnClose()
	{ }

	protected override void OnDestroy()
	{ }
}
