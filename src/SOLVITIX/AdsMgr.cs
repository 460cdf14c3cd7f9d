/*
 * Runs rewarded video ads through one persistent singleton and hands the actual display to
 * UnityAdsMgr. Show checks initialization and a shared cooldown, then stores the requested type
 * and callback. OnViewFinish later uses both: it starts the cooldown, updates ad-viewing missions
 * and the stored view count, calls the callback, and starts a repeating timer that broadcasts the
 * remaining cooldown through OnUpdateCoolTime. ResetDaily clears the count and the cooldown.
 */
using UnityEngine;

using SimpleJSON;
using DG.Tweening;

namespace SOLVITIX
{
	public class AdsMgr : MonoBehaviour
	{
		public enum eTYPE : byte
		{
			POTION_SPEED = 0,
			POTION_ATTACK,
			AUTO_SKILL,
			FREE_GIFT,
		}

		public enum ePLATFORM : byte
		{
			UNITY_ADS, // 유니티 광고
			MAX
		}

		private const int DAILY_VIEW_ADS_MAX = 28;

		/// <summary>
		/// Cooldown in seconds that applies to every ad type except FREE_GIFT.
		/// </summary>
		public const float COOL_TIME = 300.0f;

		private static AdsMgr m_inst = null;
		public static AdsMgr Instance
		{
			get
			{
				if ( m_inst == null )
				{
					m_inst = FindObjectOfType( typeof( AdsMgr ) ) as AdsMgr;
					if ( m_inst == null )
					{
						GameObject obj = new GameObject( "AdsMgr" );
						m_inst = obj.AddComponent( typeof( AdsMgr ) ) as AdsMgr;
					}
				}
				return m_inst;
			}
		}

		private eTYPE m_eTYPE = eTYPE.POTION_SPEED;

		/// <summary>
		/// Kept in PlayerPrefs so the count survives restarts; OnViewFinish raises it and
		/// ResetDaily sets it back to 0.
		/// </summary>
		public int ViewCount
		{
			get { return PlayerPrefs.GetInt( "DailyAdsViewCount" , 0 ); }
			set { PlayerPrefs.SetInt( "DailyAdsViewCount" , value ); }
		}

		public bool IsEnableViewAds
		{
			get
			{
				//광고 초기화가 안되었을때
				if( UnityAdsMgr.Instance.IsInitialize == false )
					return false;

				return true;
			}
		}

		float m_fLastViewTime = 0.0f;
		/// <summary>
		/// Zero before any counted view. After that it is COOL_TIME minus the real seconds since
		/// that view, and it goes negative once the cooldown has passed. Example: a view at 100 s
		/// read at 160 s gives 300 - 60 = 240.
		/// </summary>
		public float RemainCoolTime
		{
			get
			{
				if( m_fLastViewTime <= 0.0f )
					return 0.0f;

				return COOL_TIME - ( Time.realtimeSinceStartup - m_fLastViewTime );
			}
		}

		private bool m_isCoolTimeProcess = false;

		//--------------------------------------------------------------------------------//

		public delegate void UpdateCoolTimeEventDelegate( float _remain , float _cool );
        public static event UpdateCoolTimeEventDelegate OnUpdateCoolTime;

		//--------------------------------------------------------------------------------//

		//--------------------------------------------------------------------------------//
		// Func
		//--------------------------------------------------------------------------------//

		void Awake()
		{
			m_inst = this;

			// 초기 설정
			DontDestroyOnLoad( gameObject );
		}

		void OnApplicationPause( bool _pause )
		{
			if( _pause == true )
			{
				// Remembers whether the cooldown timer was running, so resuming restarts it only
				// in that case.
				m_isCoolTimeProcess = IsInvoking( "UpdateCoolTime" );
				CancelInvoke( "UpdateCoolTime" );
			}
			else
			{
				if( m_isCoolTimeProcess == true )
				{
					CancelInvoke( "UpdateCoolTime" );
					InvokeRepeating( "UpdateCoolTime" , 0.1f , 0.5f );
				}
			}
		}

		

		

		//--------------------------------------------------------------------------------//
		// 광고 조회
		//--------------------------------------------------------------------------------//

		//광고 result를 선택했을때 호출되는 func
		private System.Action<bool> m_onFinish;

		/// <summary>
		/// ZONE_IDS is indexed by enum value, so its order must match eTYPE, from POTION_SPEED at 0
		/// to FREE_GIFT at 3.
		/// </summary>
		string GetZoneID( ePLATFORM _platform , eTYPE _type )
		{
			int nType = (int)_type;

			//UnityAds
			if( _platform == ePLATFORM.UNITY_ADS )
			{
				return UnityAdsMgr.ZONE_IDS[ nType ];
			}

			return string.Empty;
		}

		/// <summary>
		/// A failed or skipped view returns here before m_onFinish runs, so from this path the
		/// callback hears only about successes.
		/// </summary>
		private void OnViewFinish( bool _b )
		{
			// 실패
			if( _b == false )
				return;

			//------------------------ 미션 처리 -------------------------//
			// 자유시장 무료 캐쉬 획득은 쿨타임을 갱신 시키지 않음.
			if( m_eTYPE != eTYPE.FREE_GIFT )
				m_fLastViewTime = Time.realtimeSinceStartup;

			//광고 관련 미션 통계 추가
			MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_5 );
            MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_10 );
            MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_20 );
            MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_30 );
            MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_40 );

			ViewCount++;

			//보상 갱신
			if( _b == true )
				UI_Menu.RefreshMissionAchievement();
			//---------------------------------------------------------------//

			if( m_onFinish != null )
				m_onFinish( _b );

			// Listeners get the fresh remaining time at once instead of waiting for the first
			// timer tick.
			if (OnUpdateCoolTime != null)
				OnUpdateCoolTime(RemainCoolTime, COOL_TIME);

			// 쿨타임 반복 시작
			if( IsInvoking( "UpdateCoolTime" ) == false )
				InvokeRepeating( "UpdateCoolTime" , 0.01f , 0.5f );
		}

		void UpdateCoolTime()
		{
			// Outside ePLAY no events are sent, but the cooldown keeps running because it is
			// measured in real time.
			if( InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY )
				return;

			// 쿨타임이 끝나면 반복을 종료
			if ( RemainCoolTime <= 0.0f )
				CancelInvoke( "UpdateCoolTime" );

			// The last tick still broadcasts a value at or below zero, so listeners can show the
			// cooldown as finished.
			if (OnUpdateCoolTime != null)
				OnUpdateCoolTime( RemainCoolTime , COOL_TIME  );
		}

		//UnityAds
		public void ShowUnityAds()
		{
			if( InGameManager.instance.m_uiFreeGiftButton != null )
				InGameManager.instance.m_uiFreeGiftButton.TimerInit();

			if( IsInitialize( ePLATFORM.UNITY_ADS ) == true )
			{
				Show( ePLATFORM.UNITY_ADS , m_eTYPE );
			}
			else
			{
				// Show can run right after Init because UnityAdsMgr retries every frame until the
				// SDK is initialized and the placement is ready.
				CheckInitialize();
				Show( ePLATFORM.UNITY_ADS , m_eTYPE );
			}
		}

		bool IsInitialize( ePLATFORM _platform )
		{
			if( _platform == ePLATFORM.UNITY_ADS && UnityAdsMgr.Instance.IsInitialize == true )
				return true;

			return false;
		}

		void CheckInitialize()
		{
			if( UnityAdsMgr.Instance.IsInitialize == false )
				UnityAdsMgr.Instance.Init();
		}

		void Show( ePLATFORM _platform , eTYPE _type )
		{
			//UnityAds
			if( _platform == ePLATFORM.UNITY_ADS )
			{
				UnityAdsMgr.Instance.ShowAd( GetZoneID( ePLATFORM.UNITY_ADS , _type ) , OnViewFinish );
			}
		}

		//--------------------------------------------------------------------------------//
		// 각 플렛폼 SDK 초기화 ( 앱 최초 실행시 )
		//--------------------------------------------------------------------------------//

		public void Init()
		{
			UnityAdsMgr.Instance.Init();
		}

		//--------------------------------------------------------------------------------//
		// 광고 보기 요청
		// param 1 : 광고 종류 ( 포션 + 배속 , 포션 , 오토기 )
		//--------------------------------------------------------------------------------//

		public void Show( eTYPE _type , System.Action<bool> _onFinish )
		{
			// When the SDK is not ready, initialization is started and the request fails at once
			// instead of waiting.
			if( IsInitialize( ePLATFORM.UNITY_ADS ) == false )
			{
				CheckInitialize();

				if( _onFinish != null )
					_onFinish( false );

				return;
			}

			// FREE_GIFT ignores the cooldown; any other type is refused while time remains.
			if( IsEnableViewAds == false || ( _type != eTYPE.FREE_GIFT && RemainCoolTime > 0.0f ) )
			{
				if( _onFinish != null )
					_onFinish( false );

				return;
			}

			// Type and callback are stored before showing because OnViewFinish reads them when the
			// result arrives.
			m_eTYPE = _type;
			m_onFinish = _onFinish;
			ShowUnityAds();			
		}

		//--------------------------------------------------------------------------------//
		// - 일일 광고 시청가능 횟수 초기화 
		// 자정 체크에서 호출 되도록
        //--------------------------------------------------------------------------------//

        public void ResetDaily()
		{
			// Besides the count and cooldown, this stamps the daily check time, clears daily
			// missions, and refreshes the mission screen when it is open.
			ViewCount = 0;
			m_fLastViewTime = 0.0f;

			UI_Menu.DailyCheckTime = UI_Menu.CurrTime;

			MissionManager.instance.ClearDailyMission();
            MissionManager.instance.m_bResetDailyMission = false;

			//광고 조회 미션인 경우 UI 갱신
			if( InGameManager.instance.m_uiMenu != null
				&& InGameManager.instance.m_uiMenu.STATE == UI_Menu.eSTATE.MISSION )
			{
				InGameManager.instance.m_uiMenu.m_uiMission.RefreshContents();
			}
		}
	}
}
