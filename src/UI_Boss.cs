/*
 * Shows the boss name intro. The four-argument Init hides the name and decorations, waits the
 * given delay, shows them and freezes game time. When the name's alpha tween finishes, Restart
 * unfreezes time, restores the in-game UI and camera and hides this object. The one-argument Init
 * only sets a name label and shows the object.
 */
using UnityEngine;
using System.Collections;

public class UI_Boss : BaseUIComponent {
	
	#region Public Functions
	public void Init( CameraManager cameraManager, string strBossName, float fDelayTime, GameObject goAni ) {

		UILabel lbBossName		= transform.Find( "Lb_Name" ).GetComponent< UILabel >();
		lbBossName.text	= strBossName;
		lbBossName.gameObject.SetActive( false );
		
		gameObject.SetActive( true );
		
		TweenAlpha twnAlpha		= lbBossName.GetComponent< TweenAlpha >();
		// Set replaces earlier handlers, so calling Init again does not stack Restart calls.
		EventDelegate.Set( twnAlpha.onFinished, () => { Restart( cameraManager, goAni ); } );
				
		GameObject goDeco0	= transform.Find( "UI_Deco0" ).gameObject;
		GameObject goDeco1	= transform.Find( "UI_Deco1" ).gameObject;
		GameObject goDeco2	= transform.Find( "UI_Deco2" ).gameObject;

		goDeco0.SetActive( false );
		goDeco1.SetActive( false );
		goDeco2.SetActive( false );
		
		StartCoroutine( ShowName( fDelayTime, lbBossName, goDeco0, goDeco1, goDeco2, cameraManager, goAni ) );
		
	}
	
	public void Init( string strBossName ) {
		UILabel lbBossName		= transform.Find( "UI_Bossname/Lb_Name" ).GetComponent< UILabel >();
		lbBossName.text	= strBossName;
		
		gameObject.SetActive( true );
	}
	#endregion
	
	#region Private Functions
		
	private IEnumerator ShowName( float fDelayTime, UILabel lb, GameObject goDeco0, GameObject goDeco1, GameObject goDeco2, CameraManager cameraManager, GameObject goAni ) {
		
		yield return new WaitForSeconds( fDelayTime );
		
		lb.gameObject.SetActive( true );
		goDeco0.SetActive( true );
		goDeco1.SetActive( true );
		goDeco2.SetActive( true );
		
		// A time scale of 0 stops scaled time for the whole game until Restart sets it back to 1.
		Time.timeScale = 0f;
	}
		
	private void Restart( CameraManager cameraManager, GameObject goAni ) {
		
		Time.timeScale = 1f;
		
		goAni.SetActive( false );
		
		// The camera's local position is zeroed, and it is later turned to face the local player,
		// before this object hides itself.
		Camera.main.transform.localPosition = Vector3.zero;
		
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameButtons ).gameObject.SetActive( true );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameMenu ).gameObject.SetActive( true );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameCharacterInfo ).gameObject.SetActive( true );
		InGameManager.instance.UiIngameSummonSetActive( true );
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.BossHP );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.DPad ).gameObject.SetActive( true );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.CameraViewChange ).gameObject.SetActive( true );
		
		cameraManager.RollBackCameraMode();
		cameraManager.transform.LookAt( PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.transform.position );
		
		gameObject.SetActive( false );
	}
		
	#endregion
	
}
