/// <summary>
/// Card tiers with explicit values: NORMAL is 0 and RARE is 1.
/// </summary>
public enum ESummonCardTier
{
    NORMAL = 0,
    RARE = 1,
}
