/// <summary>
/// Outcome codes for using orichalcon, from NONE (0) to SUCCESS (5).
/// </summary>
public enum EUseOrichalconResult
{
    NONE,
    NOT_ENOUGH_GOLD,
    NOT_ENOUGH_ORICHALCON,
    MAX_ENCHANT_RATE,
    ENCHANT_POSSIBLE,
    SUCCESS,
}
