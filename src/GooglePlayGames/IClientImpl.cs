using System;

using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.OurUtils;

using GooglePlayGames.BasicApi;
using Logger = GooglePlayGames.OurUtils.Logger;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.Cwrapper.Types;


namespace GooglePlayGames
{
	/// <summary>
	/// This interface must be implemented by both Native & DummyClient.
	/// Note that all methods here are expected to be non-static.
	/// </summary>
	internal interface IClientImpl
	{
		PlatformConfiguration CreatePlatformConfiguration();
		
		/// <summary>
		/// Create a wrapper around the native TokenClient class.
		/// If reset is true, then the first call to GetAccessToken will 
		/// indicate that the access token should be reset.
		/// </summary>
		TokenClient CreateTokenClient(string playerId, bool reset);

    /// <summary>
    /// Stats come back through the callback along with a status code, so check the code before
    /// using the PlayerStats argument. apiClientPtr is a raw native handle.
    /// </summary>
    void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
	}
}
