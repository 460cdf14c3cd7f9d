/// <summary>
/// Steps of the blacksmith shop flow, running from NONE through CLOSE.
/// </summary>
public enum EBlacksmithShopState
{
    NONE,
    OPEN,
	MAIN_MENU,
	ENCHANT,
	DECOMPOSITION,
	CLOSE,
}
