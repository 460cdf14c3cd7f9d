/*
 * Shows the boss dungeon HP bar. Each frame, unless the game reports that nothing may move, it
 * compares the boss's current HP with a cached value. On a change it updates the bar, the effect
 * fill and the text, and plays a short pulse. ComponentInitialize must run first to find the
 * widgets. The pause button asks for confirmation before leaving the dungeon.
 */
using UnityEngine;

public class UI_BossDG_HP : BaseUIComponent {
	
	#region Member Variables
	UISlider m_hpBar		= null;
	
	UILabel m_LbBossName	= null;
	UILabel m_LbBossHPValue	= null;
	
	/// <summary>
	/// Starts at 0, so the first update with nonzero boss HP always counts as a change.
	/// </summary>
	float m_CurHP			= 0.0f;
	
	UISprite m_GauseEff		= null;
	TweenScale m_TwnScale	= null;
	TweenAlpha m_TwnAlpha	= null;
	TweenColor m_TwnColor	= null;
	#endregion
	
	#region MonoBehaviour Functions
	void Update() {
		
		if( InGameManager.instance.DontMoveEveryOne() ) {
			return;
		}
		
		UpdateHPValue();
		
	}
	#endregion
	
	#region Override Functions
	public override void ComponentInitialize() {
		
		m_hpBar			= transform.FindChild( "HP_Slider" ).GetComponent< UISlider >();
		
		m_LbBossName	= transform.FindChild( "UI_BossDG/Lb_BossName" ).GetComponent< UILabel >();
		m_LbBossHPValue	= transform.FindChild( "UI_BossDG/Lb_HPValue" ).GetComponent< UILabel >();
		
		m_GauseEff		= m_hpBar.transform.FindChild( "Sp_Gauge_Eff" ).GetComponent< UISprite >();
				
		m_TwnScale		= m_GauseEff.GetComponent< TweenScale >();
		m_TwnColor 		= m_GauseEff.GetComponent< TweenColor >();
		
		UIButton btPause	= transform.FindChild( "Bt_Pause" ).GetComponent< UIButton >();
		EventDelegate.Set( btPause.onClick, () => { ClickPause(); } );
		
	}
	#endregion
	
	#region Public Functions
	public void SetBossDG_HP() {
		
		m_LbBossName.text	= MapManager.instance.LastPlayMapData.StageName;
		
		SetHPValue();
		UpdateHPValue();
		
	}
	
	public void SetActiveBossDG_HP( bool bActive ) {
		
		// Hiding the bar also closes any open two-button popup, such as the pause confirmation.
		if( !bActive ) {
			SetHidePausePopup();
		}
		
		gameObject.SetActive( bActive );
	}
	
	public void SetHidePausePopup() {
		PopupManager.instance.PopupTwoButtonClose();
	}
	#endregion
	
	#region Private Functions
	private void SetHPValue() {
		m_LbBossHPValue.text = string.Format( "{0} / {1}", UI_Menu.NumToUnitStr2( NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT ), UI_Menu.NumToUnitStr2( NpcManager.instance.NpcBoss.damageCalculationData.fMAX_HIT_POINT ) );
	}
	
	private void UpdateHPValue() {
		
		float fMaxHP = (float)NpcManager.instance.NpcBoss.damageCalculationData.fMAX_HIT_POINT;
		float fCurHP = (float)NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT;
		
		float fAmount = 0.0f;
		
		if( m_CurHP != fCurHP ) {	
			
			SetTweens();
			
			m_CurHP		= fCurHP;
			
			// The bar and the effect share the same ratio; for example, 1500 of 2000 gives 0.75.
			fAmount		= m_CurHP / fMaxHP;
			
			m_hpBar.value			= fAmount;
			
			m_GauseEff.fillAmount	= fAmount;
			
			
			SetHPValue();
			
		}
		
	}
		
	/// <summary>
	/// Both tweens are rewound before playing, so each HP change restarts the pulse: Y scale 1 to
	/// 1.2 over 0.1 s, and colour alpha 1 to 0 over 0.15 s.
	/// </summary>
	private void SetTweens() {
		
		Vector3 scale = new Vector3();
		scale.x = scale.y = scale.z = 1.0f;
		m_TwnScale.from = scale;
		scale.x = scale.z = 1.0f;
		scale.y = 1.2f;
		m_TwnScale.to = scale;
		m_TwnScale.duration = 0.1f;
		m_TwnScale.ResetToBeginning();
		m_TwnScale.PlayForward();

		var gaugeColor = new Color( 1.0f, 0.9f, 0.58f, 1.0f );
		m_TwnColor.from = gaugeColor;
		gaugeColor.r = 1;
		gaugeColor.g = 0.9f;
		gaugeColor.b = 0.58f;
		gaugeColor.a = 0;
		m_TwnColor.to = gaugeColor;
		m_TwnColor.duration = 0.15f;
		m_TwnColor.ResetToBeginning();
		m_TwnColor.PlayForward();
		
	}
	
	private void ClickPause() {
		
		string strMsg = "보스 처치를 종료하시겠습니까?\n사자의 서는 차감되지 않습니다. ";

		// Cancel has no action; only OK leads to SetExit.
		PopupManager.instance.ShowPopupTwoButton( strMsg, CDataManager.m_LocalText[ "cancel" ], CDataManager.m_LocalText[ "ok" ], null, () => { SetExit(); }, string.Empty );

	}

	private void SetExit() {
		
		// The boss dungeon exit is handled before the general exit mode is set.
		InGameManager.instance.SetExitBossDungeon( this );
		
		InGameManager.instance.SetExitMode();
	}
	#endregion
	
}
