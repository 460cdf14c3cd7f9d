/// <summary>
/// Preload state with two values: EMPTY (0) and LOADED (1).
/// </summary>
public enum EPreloadState
{
    EMPTY,
    LOADED
}
