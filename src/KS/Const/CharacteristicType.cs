namespace KS.Const
{
	//! 스탠스(특성) 종류. 0부터 센다 (StanceType - 1)
	public enum CharacteristicType
	{
		STANCE_1 = 0,
		STANCE_2 = 1,
	}
}
