// Stand-in for the Google Play Games plugin (PlayGamesPlatform): written here because its saved-game client names DataSource from src/GooglePlayGames/BasicApi. No Play Games service answers: nobody signs in (unless the device has an account, DeviceAccount), nothing is reported, cloud saves answer AuthenticationError.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform m_instance = null;
		readonly PlayGamesClientConfiguration m_configuration;
		readonly ISavedGameClient m_savedGameClient = new SignedOutSavedGameClient();

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			m_configuration = configuration;
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (m_instance == null)
					m_instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
				return m_instance;
			}
		}

		public static bool DebugLogEnabled
		{
			get { return OurUtils.Logger.DebugLogEnabled; }
			set { OurUtils.Logger.DebugLogEnabled = value; }
		}

		// Like the plugin, the first configuration wins.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (m_instance == null)
				m_instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		// The Google account on the device (set by the start's --account); null: none, so nobody signs in.
		public static string DeviceAccount = null;
		bool m_signedIn = false;

		public ISavedGameClient SavedGame { get { return m_savedGameClient; } }
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return m_signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			m_signedIn = DeviceAccount != null;
			if (callback != null)
				callback(m_signedIn);
		}

		// The plugin answers "0" while no player is signed in.
		public string GetUserId()
		{
			return m_signedIn ? DeviceAccount : "0";
		}

		public void SignOut() { m_signedIn = false; }

		public void ShowLeaderboardUI() { }

		public void ShowAchievementsUI() { }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		class SignedOutSavedGameClient : ISavedGameClient
		{
			public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
			}

			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
			}

			public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
			}
		}
	}
}
