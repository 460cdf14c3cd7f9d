public enum EPostionEffectCode
{
	//공격력 상승
	FX_POWER_POTION = 194,
	
	//체력 회복
	FX_HEALING_POSION = 197,
};
