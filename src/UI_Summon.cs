/*
 * Controls the summon screen: it slides the panel and the summon camera into place on opening and
 * restores the in-game HUD on closing. Initialize must run first, since it adds the UI_SummonInfo
 * component, finds the cameras and fetches the two tweens that the other methods use.
 * SetActivePlayerSummonInfo does the full open or close. BackButton and SetSummonActive run a
 * shorter close that hands control back through InGameManager. m_bActive holds the open state
 * reported by GetActiveSummon.
 */
using UnityEngine;

public class UI_Summon : BaseUIComponent
{
	public	UI_SummonInfo				m_SummonInfo;
	public	TweenPosition				m_tweenPosition;
	public	TweenPosition				m_tweenCamPosition;

	private	Camera						m_uiCam;
	private	Transform					m_Cam;       
	private	bool						m_bActive = false;

	/// <summary>
	/// The panel starts 800 units to the left of its resting place and the camera 800 units to the
	/// right, so they slide in opposite directions.
	/// </summary>
	private	readonly	Vector3		START_POS		= new Vector3(-800, 0, 0);
	private	readonly	Vector3		END_POS			= Vector3.zero;
	private	readonly	Vector3		CAM_START_POS	= new Vector3(800, 280, -891);
	private	readonly	Vector3		CAM_END_POS		= new Vector3(0, 280, -891);

	public void Initialize()
	{
		m_SummonInfo		= transform.Find("UI_SummonInfo").gameObject.AddComponent<UI_SummonInfo>();
		m_uiCam				= transform.parent.FindChild("Camera").GetComponent<Camera>();
		m_tweenPosition		= UI_Menu.GetTweener<TweenPosition>(transform);

		m_Cam				= transform.Find("UI_SummonInfo/UI_SummonCharacter/Camera").transform;
		m_tweenCamPosition	= UI_Menu.GetTweener<TweenPosition>(m_Cam);

		m_SummonInfo.Initialize();
	}

	public void SummonInfoInit()
	{
		m_SummonInfo.Init();
	}

	void SetSummonActive(Collider hitCol)
	{
		if ( hitCol != null )
		{
			// Touches on the System or Popup layers, or on the summon info itself, keep the screen
			// open; a null collider or any other collider closes it the same way BackButton does.
			if( hitCol.gameObject.layer == LayerMask.NameToLayer( "System" ) || hitCol.CompareTag( "UI_SummonInfo" ) || hitCol.gameObject.layer == LayerMask.NameToLayer( "Popup" ) )
				return;
		}
		if ( hitCol == null || !hitCol.CompareTag( "UI_SummonInfo" ) )
		{
			m_SummonInfo.Set_isNewAcquire();
			InGameManager.instance.SetHideSummon( false );
			InGameManager.instance.SetHideUI( true );
			m_bActive = false;
		}
	}

	public void BackButton()
	{
		m_SummonInfo.Set_isNewAcquire();
		InGameManager.instance.SetHideSummon( false );
		InGameManager.instance.SetHideUI( true );
		m_bActive = false;
	}

	public void SetActivePlayerSummonInfo( bool bActive, UI_SummonInfo.eOPTION k_SummonTab, bool bStartSummonTutorial )
	{
		UI_SummonInfo.eOPTION	eOption = k_SummonTab;

		// Nothing happens if the object is already in the requested state, so repeated calls do
		// not restart the tweens.
		if ( gameObject.activeSelf != bActive )
		{
			gameObject.SetActive( bActive );
			m_SummonInfo.gameObject.SetActive( bActive );
			m_SummonInfo.SetHideSummoninfo( bActive, k_SummonTab );

			UI_Menu.PlayTweenPosition( m_tweenPosition, START_POS, END_POS, () =>
			{
				// Each tween callback snaps to its end position; the summon tutorial step is
				// resumed only after the panel tween finishes.
				m_tweenPosition.transform.localPosition = END_POS;
				if ( bStartSummonTutorial )
				{
					TutorialManager.instance.m_SummonTutorial.ChangeStep( TutorialManager.instance.m_SummonTutorial.m_TutorialStep );
				}
			}, m_tweenPosition.duration );

			UI_Menu.PlayTweenPosition( m_tweenCamPosition, CAM_START_POS, CAM_END_POS, () =>
			{
				m_tweenCamPosition.transform.localPosition = CAM_END_POS;
			}, m_tweenCamPosition.duration );

			if( !bActive )
			{
				if ( InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY )
				{
					m_SummonInfo.Set_isNewAcquire();
				}

				// Closing destroys only the first child under m_MdSummon, if there is one.
				if ( m_SummonInfo.m_MdSummon != null )
				{
					int nChildCount = m_SummonInfo.m_MdSummon.transform.GetChildCount();
					if ( nChildCount > 0 )
					{
						Destroy( m_SummonInfo.m_MdSummon.transform.GetChild(0).gameObject );
					}
				}

				NpcManager.instance.SelectFocusInit();
				InGameManager.instance.m_uiDPad.gameObject.SetActive( true );
				InGameManager.instance.SlowTimeScale( false );
				m_SummonInfo.SendPutGoldLvUp();
				InGameManager.instance.SetActiveInGameCharInfo(true);
				SummonManager.instance.SlaveSlotDeActiveSummon();
				m_bActive = false;
			}
			else
			{
				// Opening starts with an empty m_PutSummonGoldLvUp and hides the DPad, which the
				// close branch shows again.
				m_bActive = true;
				SummonManager.instance.ListSlaveCharacterBaseInit();
				InGameManager.instance.SetActiveInGameCharInfo(false);
				m_SummonInfo.SetContent_GradeNoti();
				m_SummonInfo.m_PutSummonGoldLvUp.Clear();
				InGameManager.instance.m_uiDPad.gameObject.SetActive( false );
			}
		}
	}

	public bool GetActiveSummon()
	{
		return m_bActive;
	}
}
