/// <summary>
/// Overrides nothing, so the base no-op, false and null defaults apply.
/// </summary>
public class NullSummonAbilities : SummonAbilities
{
    public NullSummonAbilities()
    {
    }
}
