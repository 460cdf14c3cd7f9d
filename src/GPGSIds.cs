/// <summary>
/// String identifiers for achievements, each named by its number suffix, plus a single leaderboard;
/// declaration order does not follow the numbers. Because the fields are const, their values are
/// compiled into each caller, so changing one means rebuilding those callers.
/// </summary>
public static class GPGSIds
{
    public const string achievement__50 = "ACHIEVEMENT_50_ID";
    public const string achievement__40 = "ACHIEVEMENT_40_ID";
    /// <summary>
    /// This is the only leaderboard identifier; every other entry is an achievement.
    /// </summary>
    public const string leaderboard = "LEADERBOARD_ID";
    public const string achievement__30 = "ACHIEVEMENT_30_ID";
    public const string achievement__500 = "ACHIEVEMENT_500_ID";
    public const string achievement__1500 = "ACHIEVEMENT_1500_ID";
    public const string achievement__150 = "ACHIEVEMENT_150_ID";
    public const string achievement__100 = "ACHIEVEMENT_100_ID";
    public const string achievement__20 = "ACHIEVEMENT_20_ID";
    public const string achievement__1000 = "ACHIEVEMENT_1000_ID";
    public const string achievement__2500 = "ACHIEVEMENT_2500_ID";
    public const string achievement__250 = "ACHIEVEMENT_250_ID";
    public const string achievement__10 = "ACHIEVEMENT_10_ID";
    public const string achievement__2000 = "ACHIEVEMENT_2000_ID";
    public const string achievement__75 = "ACHIEVEMENT_75_ID";
    public const string achievement__3000 = "ACHIEVEMENT_3000_ID";
}
