/// <summary>
/// Exposes one read-only flag, isSingletonObject, to singleton MonoBehaviour implementers.
/// </summary>
internal interface ISingletonMonoBehaviour
{
	bool isSingletonObject
	{
		get;
	}
}
