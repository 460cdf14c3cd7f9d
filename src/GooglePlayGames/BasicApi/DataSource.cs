using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Specifies where to load data from.
	/// </summary>
	public enum DataSource
	{
		/// <summary>
		/// Load from either the on-device cache or from the network, depending on cache availability.
		/// </summary>
		ReadCacheOrNetwork,
				
		/// <summary>
		/// Load from the network and bypass all on-device caches.
		/// </summary>
		ReadNetworkOnly
	}
}
