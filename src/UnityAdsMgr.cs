/*
 * Shows Unity Ads placements through a persistent singleton. ShowAd only records the placement and
 * callback and sets m_UnityAdsShow. Update then polls every frame until the SDK is initialized and
 * the placement is ready, starts the ad, and HandleShowResult reports the outcome through
 * SetResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsMgr : MonoBehaviour
{
	public bool IsTestMode;

	//광고 result를 선택했을때 호출되는 func
	private System.Action<bool> m_onFinish;

	public string GameId = "YOUR_UNITY_ADS_GAME_ID";

	//광고 타입별 placement ID 정리
	public static string[] ZONE_IDS = { "speedPotion" , "powerPotion"  , "autoSkill" , "rewardedVideo" };	// eTYPE 기준

	//--------------------------------------------------------------------------------//

	private static UnityAdsMgr m_inst = null;
	public static UnityAdsMgr Instance
	{
		get
		{
			if( m_inst == null )
			{
				m_inst = FindObjectOfType( typeof( UnityAdsMgr ) ) as UnityAdsMgr;
				if( m_inst == null )
				{
					var obj = new GameObject( "UnityAdsMgr" );
					m_inst = obj.AddComponent( typeof( UnityAdsMgr ) ) as UnityAdsMgr;
				}
			}
			return m_inst;
		}
	}

	//--------------------------------------------------------------

	private string m_zoneID = string.Empty;

	//--------------------//

	public bool IsInitialize
	{
		get
		{
			//초기화 되었으나, 서버측의 활성화(?) 상태 수락은 별도....
			return Advertisement.isInitialized;
		}
	}

	//--------------------------------------------------------------

	void Awake()
	{
		m_inst = this;
		DontDestroyOnLoad( gameObject );
	}

	//--------------------------------------------------------------

	void Update()
	{
		if( m_UnityAdsShow == true )
			AdvertisementShow();
	}

	//--------------------------------------------------------------

	private void SetResult( bool _b )
	{
		StopAllCoroutines();

		if( m_onFinish != null )
			m_onFinish( _b );
	}

	//--------------------------------------------------------------

	private void Show( string _zoneID )
	{
		m_UnityAdsShow = true;

		m_zoneID = _zoneID;
	}

	//--------------------------------------------------------------
	
	private void AdvertisementShow()
	{
		// Returning without clearing m_UnityAdsShow makes Update try again next frame, logging
		// both states each time.
		if( Advertisement.isInitialized == false
			|| Advertisement.IsReady( m_zoneID ) == false )
		{
			Debug.Log( "Advertisement.isInitialized == " + Advertisement.isInitialized );
			Debug.Log( "Advertisement.IsReady(_zoneID) == " + Advertisement.IsReady( m_zoneID ) );
			return;
		}

		m_UnityAdsShow = false;

		if( !Advertisement.isSupported )
			SetResult( false );

		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show( m_zoneID , options );				
	}

	//--------------------------------------------------------------

	private void HandleShowResult( ShowResult _result )
	{
		// Only a finished view counts as success; skipped and failed both report false.
		switch( _result )
		{
			case ShowResult.Finished:
				SetResult( true );
				break;

			case ShowResult.Skipped:
				SetResult( false );
				break;
			case ShowResult.Failed:
				SetResult( false );
				break;
		}
	}

	//--------------------------------------------------------------


	public bool m_UnityAdsShow = false;

	//--------------------------------//

	public void Init()
	{
		// Does nothing on unsupported platforms or when already initialized, so it can be called
		// repeatedly.
		if( Advertisement.isSupported && !Advertisement.isInitialized )
			Advertisement.Initialize( GameId , IsTestMode );
	}

	//--------------------------------//

	public void ShowAd( string _zoneID , System.Action<bool> _onFinish )
	{
		// A second call before the first ad starts replaces both the callback and the placement.
		m_onFinish = _onFinish;
		Show( _zoneID );
	}

}
