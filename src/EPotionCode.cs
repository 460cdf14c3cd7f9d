public enum EPotionCode
{
	/// <summary>
	/// This has the same order as the potion list, but is a separate enum from EPotionCoolDownType.
	/// SPEEDUP is 2 here, while SPEED is 1 there.
	/// </summary>
	HP = 0,			// 체력
	ATTACKPOWER,	// 공력
	SPEEDUP,		// 이속
}
