namespace syraVex
{
	//! 아이템 스탯 종류. 값은 클라이언트의 StatType 과 같다
	public enum StatType
	{
		MIN_ATTACK_POWER = 1,
		MAX_ATTACK_POWER = 2,
		DEF_POWER = 3,
		HP_POWER = 4,
	}
}
