/// <summary>
/// Two load modes: FULL_LOAD has value 0 and ONLY_LOAD has value 1.
/// </summary>
public enum EComponentLoadType
{
    FULL_LOAD,
    ONLY_LOAD,
}
