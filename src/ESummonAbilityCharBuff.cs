/// <summary>
/// CharBuff 계열 버프 코드를 정의.
/// </summary>
public enum ESummonAbilityCharBuff
{
	INVALID_CODE = 0,						// 유효하지 않은 코드

	/// <summary>
	/// This is pinned to 83, and the next member implicitly becomes 84.
	/// </summary>
	eCHAR_PHYSICAL_ATTACK_UP_RATIO = 83,	// 물리 공격력 증가 버프    = 공력 계열 소환 스킬 효과
	eCHAR_PHYSICAL_DEFENSE_UP_RATIO,		// 물리 방어력 증가 버프    = 수비견 소환 스킬 효과
	/// <summary>
	/// The numbering restarts at 81 here, and the next member is 82. Inserting a member between
	/// them would change the implicit values.
	/// </summary>
	eCHAR_CRITICAL_RATE_RATIO = 81,			// 크리티컬 확률 증가 버프	= 전사 소환 스킬 효과
	eCHAR_CRITICAL_POWER_RATIO,				// 크리티컬 데미지 증가 버프	= 전사 소환 스킬 효과
} 
