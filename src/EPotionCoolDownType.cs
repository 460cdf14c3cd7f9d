public enum EPotionCoolDownType
{
	ATTACK = 0,		//공력
	SPEED,			//신공
	/// <summary>
	/// MAX is 2, which equals the number of members above it.
	/// </summary>
	MAX,			//최대치
}
