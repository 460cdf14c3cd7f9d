/// <summary>
/// 소환 수와 배율 계열 효과 코드를 정의.
/// </summary>
public enum ESummonAbilityCode
{
	/// <summary>
	/// Every value is explicit and the numbers are not sorted or contiguous. Declaration order
	/// carries no meaning, and a duplicate number would silently create an alias.
	/// </summary>
	INVALID_CODE = 0,						// 유효하지 않은 코드

	PHYSICAL_ATTACK_UP_RATIO = 1,			// 물리 공격력 증가 배율    = 공력 계열 소환 스킬 효과
	PHYSICAL_DEFENSE_UP_RATIO = 3,			// 물리 방어력 증가 배율    = 수비견 소환 스킬 효과
	ATTACK_SPEED_UP_RATIO = 41,				// 공격 속도 증가 배율		= 수비견 소환 스킬 효과
	MOVE_SPEED_UP_RATIO = 43,				// 이동 속도 증가 배율		= 수비견 소환 스킬 효과

	DODGE_RATIO = 15,						// 회피율 증가 배율
	ACCURACY_RATIO = 12,					// 명중률 증가 배율

	CRITICAL_RATE_RATIO = 7,				// 크리탈 확률 배율
	CRITICAL_POWER_RATIO = 9,				// 크리탈 데미지 배율
} 
