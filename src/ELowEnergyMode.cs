/// <summary>
/// INNER_ON equals ON (0) and HIGH equals OFF (1), so each alias shares its value.
/// </summary>
public enum ELowEnergyMode
{
	ON = 0,
	OFF,
	INNER_ON = ON, HIGH = OFF,
}
