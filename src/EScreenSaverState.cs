/// <summary>
/// Screen saver states; NONE (0) is the value of an unset field.
/// </summary>
public enum EScreenSaverState
{
	NONE = 0,
	ON,
	OFF,
}
