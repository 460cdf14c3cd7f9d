using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi.Events
{
	/// <summary>
	/// Visibility of an event.
	/// </summary>
	public enum EventVisibility
	{
		/// <summary>
		/// The event is not visible to players by default, and may contain spoilers.
		/// </summary>
		Hidden = 1,

		/// <summary>
		/// The event is visible to players automatically.
		/// </summary>
		Revealed = 2
	}
}
