public enum EModeAwake
{
	/// <summary>
	/// NORMAL is 0, so an unassigned value means normal rather than forced.
	/// </summary>
	NORMAL = 0,	//정상
	FORCE		//강제
}
