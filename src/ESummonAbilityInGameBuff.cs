/// <summary>
/// InGameBuff 계열 버프 코드를 정의.
/// </summary>
public enum ESummonAbilityInGameBuff
{
	INVALID_CODE = 0,					// 유효하지 않은 코드
	OVERUSED = -1,						// 소환 소켓에 해당 코드 종류가 너무 많이 장착됨

	/// <summary>
	/// The explicit codes 55, 79, 80 and 62 do not depend on declaration order.
	/// </summary>
	GET_GOLD_RATIO = 55,				// 획득 골드 증가 버프
	HP_ALL = 79,						// 일정 시간마다 체력을 회복시키는 버프
	SELL_ITEM_GOLD_RATIO = 80,			// 아이템 판매가 증가 버프
	RESURRECTION = 62,					// 캐릭터가 사망 시 부활시키는 버프
}
