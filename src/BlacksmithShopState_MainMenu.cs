/*
 * Runs the blacksmith's main menu. InitState caches the menu object, fills the pool of NPC lines
 * and wires the enchant, decomposition and back buttons. Each OnState greets the player by name
 * with a randomly picked line. Until the enchant tutorial is done, the enchant button reports the
 * tutorial as finished to the server instead of opening the enchant screen.
 */
using UnityEngine;



public class BlacksmithShopState_MainMenu : BlacksmithShopState
{
	private GameObject m_kMainMenu;

	/// <summary>
	/// Pool of NPC lines filled in InitState; OnState reads a random index from it.
	/// </summary>
	string[] talks = new string[7] ;

	public BlacksmithShopState_MainMenu(EBlacksmithShopState eBlacksmithState, Transform kRootTran, BlacksmithShopUiLayer kUiLayer, UI_BlacksmithShop_PartySlot kUiPartySlot, DelegateSetState delegateFunc)
		: base(eBlacksmithState, kRootTran, kUiLayer, kUiPartySlot, delegateFunc)
	{ }

	protected override void InitState()
	{
		m_kMainMenu = m_dicUiObject[EBlacksmithShopObject.UI_MAIN_MENU];


		talks[0] = "전 보기보다 거칠게 장비를 다루는 대장장이죠~ 후후~ 당신은 제스타일~";
		talks[1] = "등급이 높은 장비를 분해하면 강화를 더 편하게 할 수 있어요. 아깝다고 생각하지 말고 절 믿어보세요.";
		talks[2] = "강화에 모험을 걸어보세요~ 성공하면 절 만난 것 만큼 짜릿한 느낌일걸요.";
		talks[3] = "높은 등급의 오리하르콘이 강화 확률도 높여줘요~ 제가 당신을 존경하는 것처럼요..";
		talks[4] = "높은 등급의 장비를 분해하면 높은 등급의 오리하르콘을 얻을 수 있어요~ 과감하게 분해해서 투자하세요.";
		talks[5] = "장비의 등급마다 최대 강화 수치가 달라요~ 제가 당신을 만날 때마다 다른 느낌인 것처럼요~";
		talks[6] = "어서와 ~대장간은 처음이지?";
		
		UIButton kButton = null;
		kButton = m_dicUiObject[EBlacksmithShopObject.BT_MAIN_ENCHANT].GetComponent<UIButton>();
		EventDelegate.Add(kButton.onClick, OnEnchant);
		kButton = m_dicUiObject[EBlacksmithShopObject.BT_MAIN_DECOMPOSITION].GetComponent<UIButton>();
		EventDelegate.Add(kButton.onClick, OnDecomposition);

		kButton = m_dicUiObject[EBlacksmithShopObject.BT_MAIN_MENU_BACK].GetComponent<UIButton>();
		EventDelegate.Add(kButton.onClick, OnBack);
	}

	protected override void ResetState()
	{ }

	protected override void OnState()
	{
		string name = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;


		int val = UnityEngine.Random.Range(0, talks.Length-1);
		// The [FFA300]…[-] pair is NGUI colour markup that highlights the player's name.
		string strTalk = string.Format("어서오세요, [FFA300]{0}[-]님~ ♡\n{1}", name, talks[val] );

		SetLabel(EBlacksmithShopObject.LB_MAIN_MENU_NPC_NAME, "대장장이 세르세이");
		SetLabel(EBlacksmithShopObject.LB_MAIN_MENU_TALK, strTalk);
	}

	public void OnEnchant()
	{
		// When the tutorial is incomplete, this press only sends the finish message; the state
		// does not change here.
		if (TutorialManager.instance.CheckComplete_ItemEnchantTutorial() == false )
			NetworkManager.instance.networkSender.SendSetFinishTutorial(blame_messages.TutorialType.ITEM_ENCHANT);	
		else
			SetState(EBlacksmithShopState.ENCHANT);
	}

	public void OnDecomposition()
	{
		SetState(EBlacksmithShopState.DECOMPOSITION);
	}

	private void OnBack()
	{
		// Turns the menu camera back on before the shop closes.
		UI_Menu.SetActiveMenuCamera(true);
		SetState(EBlacksmithShopState.CLOSE);
	}

	protected override void OnClose()
	{ }

	protected override void OnDestroy()
	{
		m_kMainMenu = null;
	}
}
