using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
    /// This is used to specify where the loading of the board should start.
    /// </summary>
    public enum LeaderboardStart
    {
    	/// <summary>
    	/// This instruct the requester to start loading the board
    	/// from the very top.
    	/// </summary>
    	TopScores = 1,
    	
    	/// <summary>
    	/// This will instruct the requester to start loading the
    	/// scores centered around the player because it is expected
    	/// the player will be interested in where they are on
    	/// the leaderboard entire range (all of time, this week, etc.)
    	/// </summary>
    	PlayerCentered = 2
	}
}
