/// <summary>
/// Screen saver camera culling choices: IGNORE (0) and RESTORE (1).
/// </summary>
public enum EScreenSaverCameraCulling
{
	IGNORE = 0,
	RESTORE,
}
