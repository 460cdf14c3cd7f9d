/*
 * Wraps Google Play Games sign-in, achievements and leaderboards behind static calls through
 * Unity's Social API. Init must run first to activate the Play Games platform. Login then runs one
 * authentication at a time and stores the user id. Static caches remember the achievements
 * unlocked and best scores reported since the last sign-in attempt, so repeat calls are answered
 * from the cache instead of reporting again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;



namespace SOLVITIX
{
	public class CGPGS : MonoBehaviour 
	{
		static CGPGS				m_inst = null;
		static bool 				mAuthenticating = false;
		static Dictionary<string, int> 	mAchievements = new Dictionary<string, int>();	// The dictionary containing all unlocked achievements
		static Dictionary<string, long> mLeaderboards = new Dictionary<string, long>();	// The dictionary containing all reported leaderboard scores

		public static CGPGS Instance
		{
			get
			{
				if (null == m_inst)
				{
					GameObject go = new GameObject ("IAPMgr");
					m_inst = go.AddComponent<CGPGS >();
				}

				return m_inst;
			}
		}

		public static bool Authenticating { get { return mAuthenticating; } }
		public static bool Authenticated { get { return Social.Active.localUser.authenticated; } }
		public static string USER_ID { get; private set; }
		public static string USER_EMAIL { get; private set; }

		public void Init()
		{
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.Build();

			PlayGamesPlatform.InitializeInstance( config );	

			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();

		}

		public static void Login(System.Action<bool> _callback)
		{
			Debug.Log ( "Login  1 Authenticated == " + Authenticated + ",, mAuthenticating == " + mAuthenticating );
			if( Authenticated )
			{
				if( _callback != null )
					_callback( true );

				return;
			}

			// A login already in progress returns without calling this callback, so only the first
			// caller hears the result.
			if( mAuthenticating )
			{
				return;
			}
			Debug.Log ( "Login  2 Authenticated == " + Authenticated + ",, mAuthenticating == " + mAuthenticating );

			// Editor runs report failure at once, since no Play Games sign-in is attempted there.
			if( Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor )
			{
				mAuthenticating = false;
				if( _callback != null )
					_callback( false );

				return;
			}


			// The caches are emptied before each real sign-in attempt, so they only reflect calls
			// made after it.
			mAchievements.Clear();
			mLeaderboards.Clear();
			Debug.Log ( "Login  3 Authenticated == " + Authenticated + ",, mAuthenticating == " + mAuthenticating );

			Debug.Log ( "Login  4 Authenticated == " + Authenticated + ",, mAuthenticating == " + mAuthenticating );
			mAuthenticating = true;
			Social.localUser.Authenticate((bool _success) =>
				{
					if( _success )
					{
						Debug.Log ( "Login  5 USER_ID == " + USER_ID );
						USER_ID = PlayGamesPlatform.Instance.GetUserId();
						Debug.Log ( "Login  6 USER_ID == " + USER_ID );
						Debug.Log ( "Login  6 USER_EMAIL == " + USER_EMAIL );
						mAuthenticating = false;
						if( _callback != null )
							_callback( _success );
					}
					else
					{
						mAuthenticating = false;
						if( _callback != null )
							_callback( _success );
					}
				});
		}

		public static void Logout()
		{
			PlayGamesPlatform.Instance.SignOut();
		}

		public static void UnlockAchievement(string _achId, System.Action<bool> _callback = null)
		{
			// A no-op callback replaces null so the rest of the method can call it
			// unconditionally.
			if( _callback == null )
				_callback = (bool b)=>{};

			if( !Authenticated || string.IsNullOrEmpty( _achId ) )
			{
				_callback( false );
				return;
			}

			if( !mAchievements.ContainsKey( _achId ) )
				mAchievements.Add(_achId, 0);

			// The cache holds 0 or 100. A value of 100 means the achievement was already unlocked
			// since the last login, so the callback gets true without a new report.
			if( mAchievements[_achId] >= 100.0f )
			{
				_callback( true );
				return;
			}

			Social.ReportProgress(_achId, 100.0f, (bool _success) => 
				{
					if( _success )
						mAchievements[_achId] = 100;
					_callback( _success );
				});
		}



		public static void ShowAchievementsUI()
		{
			if( !Authenticated )
				return;

			Social.ShowAchievementsUI();
		}

		public static void ReportLeaderboard(string _leaderId, long _score, System.Action<bool> _callback = null)
		{
			if( _callback == null )
				_callback = (bool b) => {};

			if( !Authenticated || string.IsNullOrEmpty( _leaderId ) )
			{
				_callback( false );
				return;
			}

			if( !mLeaderboards.ContainsKey( _leaderId ) )
				mLeaderboards.Add( _leaderId, 0L );

			// Only a score above the cached best is sent. Example: with 500 cached, a score of 300
			// returns true at once, while 700 is reported and cached on success. New boards start
			// at 0, so scores of 0 or less are never sent.
			if( mLeaderboards[_leaderId] >= _score )
			{
				_callback( true );
				return;
			}

			Social.ReportScore(_score, _leaderId, (bool _success) => 
				{
					if( _success )
						mLeaderboards[_leaderId] = _score;
					_callback( _success );
				});
		}

		public static void ShowLeaderboardUI()
		{
			if( !Authenticated )
				return;

			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
	}
}
