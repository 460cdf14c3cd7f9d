public enum ELowEnergyModePossible
{
	/// <summary>
	/// NONE (0) is the default, and it is neither ENABLE nor DISABLE.
	/// </summary>
	NONE = 0,
	ENABLE = 1,		//상시 가능
	DISABLE = 2,	//상시 불가능
}
