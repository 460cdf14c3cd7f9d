public enum ELowEnergyMode
{
	ON = 0,
	OFF,
}
