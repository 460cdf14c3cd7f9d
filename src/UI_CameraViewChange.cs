/*
 * Shows the camera view mode on one button and cycles it. Start binds the button to Click and
 * fills in the label. Click, when InGameManager allows it, asks CameraManager to change the raid,
 * non-sync PvP or default view according to the current game mode, then refreshes the label from
 * GetModeName.
 */
using UnityEngine;

public class UI_CameraViewChange : BaseUIComponent 
{
	void Start()
	{
		UIButton btChangeViewMode = transform.Find ("Bt_ViewChange").GetComponent<UIButton> ();
		CameraManager cameraManager	= Camera.main.GetComponent<CameraManager> ();
		UILabel lbValue = transform.Find ("Bt_ViewChange/Lb").GetComponent<UILabel> ();
		lbValue.text = GetModeName ();

		EventDelegate.Set (btChangeViewMode.onClick, () => 
			{
				Click(lbValue, cameraManager);
			});
	}

	void Click( UILabel lb, CameraManager cameraManager )
	{
		// When state access is refused, the click does nothing and the label keeps its text.
		if (InGameManager.instance.CanAccessState () == false)
			return;
		
		if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_RAID) 
		{
			cameraManager.ChangeRaidCameraView ();
		} 
		else if(SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eNONSYNC_PVP)
		{
			cameraManager.ChangePvpCamera ();
		}
		else 
		{
			cameraManager.ChangeCameraView ();
		}
		lb.text = GetModeName ();
	}

	/// <summary>
	/// Chooses a view-mode key by game mode, reads the stored mode from CameraManager and casts it
	/// to CAME_DIST_MODE. The three distance values for that game mode map to fixed labels, and any
	/// other value gives an empty string.
	/// </summary>
	string GetModeName()
	{	
		CameraManager cameraManager	= Camera.main.GetComponent<CameraManager> ();

		if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_RAID) 
		{
			CameraManager.CAME_DIST_MODE raidCamMode = (CameraManager.CAME_DIST_MODE)cameraManager.GetCameraViewMode ("RaidCameraViewMode");

			if (raidCamMode == CameraManager.CAME_DIST_MODE.eRAID_NEAR)
				return "주시";
			else if (raidCamMode == CameraManager.CAME_DIST_MODE.eRAID_MID)
				return "X 3";
			else if( raidCamMode == CameraManager.CAME_DIST_MODE.eRAID_FAR)
				return "X 2";
			else 
				return string.Empty;
		}
		else if(SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eNONSYNC_PVP)
		{
			CameraManager.CAME_DIST_MODE pvpCamMode = (CameraManager.CAME_DIST_MODE)cameraManager.GetCameraViewMode ("PvpCameraViewMode");
			
			if (pvpCamMode == CameraManager.CAME_DIST_MODE.ePVP_NEAR)
				return "X 3";
			else if (pvpCamMode == CameraManager.CAME_DIST_MODE.ePVP_MID)
				return "X 2";
			else if( pvpCamMode == CameraManager.CAME_DIST_MODE.ePVP_FAR)
				return "X 1";
			else 
				return string.Empty;
		}
		else 
		{
			// Every game mode other than raid and non-sync PvP uses the quarter-view key.
			CameraManager.CAME_DIST_MODE enumValue = (CameraManager.CAME_DIST_MODE)cameraManager.GetCameraViewMode ("QuarterViewCameraModeEnumValue");

			if (enumValue == CameraManager.CAME_DIST_MODE.eNEAR)
				return "X 3";
			else if (enumValue == CameraManager.CAME_DIST_MODE.eMIDDLE)
				return "X 2";
			else if( enumValue == CameraManager.CAME_DIST_MODE.eFAR)
				return "X 1";
			else 
				return string.Empty;
		}
	}
}
