/// <summary>
/// Server choices; NONE is 0, so a default-initialized field reads NONE.
/// </summary>
public enum EDSDServer
{
    NONE,
    DEV_199,
    DEV_198,
    DEV_197,
    LIVE,
}
