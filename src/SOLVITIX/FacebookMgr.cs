/*
 * Wraps the Facebook Unity SDK in a persistent singleton component that initializes the SDK and
 * logs the user in. Instance reuses an existing FacebookMgr in the scene or creates one on a new
 * GameObject, and Awake marks it to survive scene loads. Init and Login chain through a completion
 * action. Login first makes sure the SDK is initialized, then reports whether a login already
 * existed or was obtained. Resuming the app runs Init again, so the app is activated again.
 */
namespace SOLVITIX
{
	using System;
	using System.Collections.Generic;
	using Facebook.Unity;
	using UnityEngine;
	
	public class FacebookMgr : MonoBehaviour
	{
		//------------------------------------------------------------------------------
		// variable
		//------------------------------------------------------------------------------
		private static FacebookMgr 	m_inst;
		private static Action<bool> mCallback;

		//------------------------------------------------------------------------------
		// property
		//------------------------------------------------------------------------------
		public	static	FacebookMgr		Instance
		{
			get
			{
				if (m_inst == null)
				{
					m_inst = FindObjectOfType<FacebookMgr>();
					
					if (m_inst == null)
					{
						var go		= new GameObject("FacebookMgr");
						m_inst		= go.AddComponent<FacebookMgr>();	
					}
				}
				
				return m_inst;
			}
		}
		
		public	static	bool			IsLoggedIn
		{
			get { return FB.IsLoggedIn; }
		}
		
		public	static	string			USER_ID
		{
			get
			{
				// Returns an empty string, not null, when no one is logged in, without touching
				// the access token.
				if (!FB.IsLoggedIn)
					return string.Empty;

				return AccessToken.CurrentAccessToken.UserId;
			}
		}
		
		//------------------------------------------------------------------------------
		// private
		//------------------------------------------------------------------------------
		private	void	Awake()
		{
			m_inst	= this;
			DontDestroyOnLoad(this.gameObject);
		}
		
		private	void	OnApplicationPause(bool pauseStatus)
		{			
			if (!pauseStatus)
			{
				this.Init(null);
			}			
		}
		
		//------------------------------------------------------------------------------
		// public
		//------------------------------------------------------------------------------
		public	void	Init(Action _onComplete)
		{
			_onComplete		= _onComplete ?? (()=>{});
			
			// Only Android does any work. On other platforms _onComplete is not called, so a Login
			// callback is never reached.
			if (Application.platform == RuntimePlatform.Android)
            {
                if(FB.IsInitialized == true)
                {
                    FB.ActivateApp();
                    _onComplete();
                }
                else
                {
                    InitDelegate initDel			= ()=> {
						FB.ActivateApp();
						_onComplete();
					};
					
					// While the SDK hides the game the time scale is set to 0. It goes back to 1
					// when the game is shown, whatever the scale was before hiding.
					HideUnityDelegate unityDel	= delegate(bool _isGameShown) 
					{
						if (!_isGameShown)
						{
							Time.timeScale	= 0;
						}
						else
						{
                            Time.timeScale  = 1; 
						}
					};
					
					FB.Init(initDel, unityDel);
                }
			}
		}
		
		public	void	Login(Action<bool> _callback)
		{
			_callback				= _callback ?? ((_b)=>{});
			Init(()=>
			{
				if (FB.IsLoggedIn)
				{
					_callback(true);
				}
				else
				{
					List<string> perms = new List<string>(){"public_profile", "email", "user_friends"};

					FB.LogInWithPublishPermissions(perms, delegate(ILoginResult _result) 
					{
						// The result object is not inspected, and success is judged only by
						// FB.IsLoggedIn after the request.
						if (FB.IsLoggedIn)
							_callback(true);
						else
							_callback(false);
					});
				}
			});
		}
	}
}
