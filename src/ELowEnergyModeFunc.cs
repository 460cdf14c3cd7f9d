/// <summary>
/// Function selectors numbered from SETSTATE (0) to APP_PAUSE (3).
/// </summary>
public enum ELowEnergyModeFunc
{
	SETSTATE = 0,
	UPDATE,
    UPDATE_TOUCH,
	APP_PAUSE
}
