/*
 * Handles the two buttons of the second reward phase: OK moves the scene to PHASE4, and the other
 * button shows a one-button popup with a fixed message.
 */
using UnityEngine;

public class UI_BattleReward_Phase1 : MonoBehaviour {
	
	#region Member Variables
	UIButton m_btOk			= null;
	UIButton m_btOneMore	= null;
		
	UI_BattleReward m_scene	= null;
	#endregion
	
	#region MonoBehaviour Functions
	void Awake() {
				
		m_btOk		= transform.FindChild( "UI_ButtonGroup/Bt_OK" ).GetComponent< UIButton >();
		m_btOneMore	= transform.FindChild( "UI_ButtonGroup/Bt_OneMoreTime" ).GetComponent< UIButton >();
		
		EventDelegate.Set( m_btOk.onClick, ClickOk );
		EventDelegate.Set( m_btOneMore.onClick, ClickOneMore );
		
	}
	#endregion
	
	#region Public Functions
	/// <summary>
	/// Must run before OK is clicked, since ClickOk calls SetState on the stored scene.
	/// </summary>
	public void Init( UI_BattleReward scene ) {
	
		m_scene		= scene;
		
	}
	#endregion
	
	#region Private Functions
	private void ClickOk() {
		m_scene.SetState( UI_BattleReward.eSTATE.PHASE4 );
	}
	
	private void ClickOneMore() {
		PopupManager.instance.ShowPopupOneButton( "준비중입니다.", CDataManager.m_LocalText[ "ok" ], null, false );
	}
	#endregion
	
}
