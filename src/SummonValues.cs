/// <summary>
/// SUMMON_GRADE_MAX holds 5, the highest summon grade value.
/// </summary>
public static class SummonValues
{
	public const int SUMMON_GRADE_MAX = 5;
}
