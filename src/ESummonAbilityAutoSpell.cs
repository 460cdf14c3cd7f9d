/// <summary>
/// 소환수 자동 발동 스킬 코드를 정의.
/// </summary>
public enum ESummonAbilityAutoSpell
{
	/// <summary>
	/// INVALID_CODE (0) is the default value, and OVERUSED (-1) is a separate sentinel.
	/// </summary>
	INVALID_CODE = 0,					// 유효하지 않은 코드
	OVERUSED = -1,						// 소환 소켓에 해당 코드 종류가 너무 많이 장착됨

	/// <summary>
	/// This is pinned to 85, so its position in the list does not matter.
	/// </summary>
	SUMMON_RESURRECTION = 85,			// 소환수 부활
}
