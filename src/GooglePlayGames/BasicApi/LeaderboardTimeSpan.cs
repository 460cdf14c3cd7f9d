using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
    /// Enue to indicate the time span we are interested in.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
    	/// <summary>
    	/// This indicates we are asking for the daily scores on the
    	/// leaderboard.
    	/// </summary>
    	Daily = 1,
    	
    	/// <summary>
    	/// This indicates we are asking for the weekly scores on the
    	/// leaderboard.
    	/// </summary>
    	Weekly = 2,
    	
    	/// <summary>
    	/// This indicates we are asking for the score over all of time
    	/// on the leaderboard.
    	/// </summary>
    	AllTime = 3
    }
}
