using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
    /// This enumeration provides the set of collections we fetch for leaderboards.
    /// What that means is which subset you want to fetch.
    /// Sorry that the name doesn't exactly capture the essence.
    /// </summary>
    public enum LeaderboardCollection
    {
    	/// <summary>
    	/// The public leaderboard rankings across all players.
    	/// </summary>
    	Public = 1,
    	
    	/// <summary>
    	/// The rankings only for your social circle.
    	/// </summary>
    	Social = 2
    }
}
