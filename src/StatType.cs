//! 아이템 스탯 종류 (서버가 보내는 StatInfo.type)
public enum StatType
{
	kNone = 0,
	kAttackMin = 1,
	kAttackMax = 2,
	kDefense = 3,
	kHp = 4,
}
