/// <summary>
/// 소환수 LinkSkill 계열에 적용 가능한 코드를 정의.
/// </summary>
public enum ESummonAbilityLinkSkillCode
{
	/// <summary>
	/// All members carry explicit codes, so reordering them is harmless. Reusing a number would
	/// make two names alias one value, and switch on them would fail to compile.
	/// </summary>
	INVALID_CODE = 0,
	FULL_AGGRO = 78,					// 풀 헤이트 

	DOT_DAMAGE_RATIO = 65,				// 도트 데미지
	FROZEN_N = 34,						// 우박 스킬 효과 (이속 -100프로)
	SLOW_N = 33,						// 얼음 스킬 효과 (이속 -40프로)
	STUNNED_N = 24,						// 기절 스킬 효과
	PANIC_N = 27,						// 패닉 스킬 효과
	ROOTED_N = 26,						// 속박 스킬 효과
	HP_DRAIN_RATIO = 45,				// 체력 흡수 스킬 효과

	/// <summary>
	/// This is pinned to 70, while the matching increase code in ESummonAbilityCode is 1. These
	/// enums are separate code spaces.
	/// </summary>
	PHYSICAL_ATTACK_DOWN_RATIO = 70,	// 물리 공격력 감소 배율    = 부스러기 폭탄 소환하여 사용하는 공격 스킬 페일의 저주 효과

	ATTACK_SPEED_DOWN_RATIO = 42,		// 공격 속도 감소 배율		= 수비견 소환하여 증가시킨 효과를 감소시키는 마녀 디버프
	PHYSICAL_DEFENSE_DOWN_RATIO = 71,	// 물리 방어력 감소 배율		= 수비견 소환하여 증가시킨 효과를 감소시키는 마녀 디버프
}
