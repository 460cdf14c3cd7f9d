// Stand-in for the Google Play services bindings (Stats_LoadPlayerStatsResultObject): written here because it implements Stats_LoadPlayerStatsResult from this folder.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
	{
		readonly Status m_status;
		readonly PlayerStats m_playerStats;

		public Stats_LoadPlayerStatsResultObject(Status status, PlayerStats playerStats)
		{
			m_status = status;
			m_playerStats = playerStats;
		}

		public Status getStatus() { return m_status; }
		public PlayerStats getPlayerStats() { return m_playerStats; }
	}
}
