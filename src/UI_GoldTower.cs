/*
 * Drives a tower's HP bar by polling the assigned character every frame and reacting only when its
 * current HP changes. A change sets the slider to current over max HP, restarts the shake and
 * flash tweens, and updates a warning gauge that blinks at or below a tenth of the bar and is
 * hidden again at zero.
 */
using UnityEngine;

public class UI_GoldTower : MonoBehaviour 
{
    #region EDITOR_FIELD
    #endregion //EDITOR_FIELD
    //==================================================================================================================================================
    #region INTERNAL_FIELD
    CharacterBase m_TowerCharacter = null;
    UISlider m_hpBar = null;
    UILabel m_lbTowerName = null;
    System.Collections.Generic.List<TweenPosition> m_tpDamageMotionList = null;
    System.Collections.Generic.List<TweenAlpha> m_taDamageMotionList = null;
    UISprite m_spWarning = null;

    /// <summary>
    /// Starts at -1 so the first poll after Setting counts as a change and draws the bar.
    /// </summary>
    double m_fCurHP = -1;
    int m_nWidth;
    /// <summary>
    /// True while no blinking is running; it keeps InvokeRepeating from being started twice.
    /// </summary>
    bool m_bFirstWarning = true;
    int m_nBeforeWidth = -1;
    #endregion //INTERNAL_FIELD
    //==================================================================================================================================================
    #region UNITY_MESSAGE
    void Awake () 
    {
        m_hpBar = transform.FindChild("Slider").GetComponent<UISlider>();
        m_lbTowerName = transform.FindChild("Lb_BossName").GetComponent<UILabel>();

        //DamageMotion
        m_tpDamageMotionList = new System.Collections.Generic.List<TweenPosition>();
        // Expects at least four TweenPosition components on this object and two TweenAlpha on the
        // damage frame, taken in component order; they start disabled so they do not play until a
        // hit.
        for( int i = 0; i < 4; i++ ) 
        {
            m_tpDamageMotionList.Add(gameObject.GetComponents<TweenPosition>()[i]);
            m_tpDamageMotionList[i].enabled = false;
        }

        m_taDamageMotionList = new System.Collections.Generic.List<TweenAlpha>();
        for ( int i = 0; i < 2; i++ )
        {
            m_taDamageMotionList.Add(transform.FindChild("Slider/Sp_DamageFrame").GetComponents<TweenAlpha>()[i]);
            m_taDamageMotionList[i].enabled = false;
        }
        //Warning
        m_spWarning = m_hpBar.transform.FindChild("Sp_WaringGauge").GetComponent<UISprite>();
        m_spWarning.enabled = false;
    }
    void Update () 
    {
        SetBossHPbarValue();
    }
    #endregion //UNITY_MESSAGE
    //==================================================================================================================================================
    #region USER_FUNCTION
    public void Setting (CharacterBase p_characterBase) 
    {
        m_TowerCharacter = p_characterBase;
    }
    #endregion //USER_FUNCTION
    #region INTERNAL_FUNCTION
    void SetBossHPbarValue () 
    {
        if ( m_TowerCharacter == null ) return;
        double dMaxHP = m_TowerCharacter.damageCalculationData.fMAX_HIT_POINT;
        double dCurHP = m_TowerCharacter.damageCalculationData.fCURRENT_HIT_POINT;
        if ( m_fCurHP != dCurHP ) 
        {
            m_fCurHP = dCurHP;
            m_hpBar.value = (float)(m_fCurHP / dMaxHP);

            DamageMotion();
            
            if (m_hpBar.value == 0 ) {
                // At zero the blinking is stopped and the gauge hidden, and the flag is reset so a
                // later drop can start it again.
                if ( !m_bFirstWarning ) {
                    m_bFirstWarning = true;
                    CancelInvoke("Warning");
                    m_spWarning.enabled = false;
                }
            } else if ( m_hpBar.value <= 0.1f ) {
                // The gauge width tracks the bar: at 0.05, (int)(162 * 0.05) + 2 = 8 + 2 = 10.
                m_nWidth = (int)(162 * m_hpBar.value) + 2;
                if ( m_nWidth != m_nBeforeWidth )
                {
                    m_spWarning.width = m_nWidth;
                    m_nBeforeWidth = m_nWidth;
                }
                if ( m_bFirstWarning )
                {
                    m_bFirstWarning = false;
                    // Warning then toggles the sprite every 0.1 seconds until HP reaches zero;
                    // values above 0.1 leave both the blinking and the width unchanged.
                    InvokeRepeating("Warning", 0.0f, 0.1f);
                }
            }
        }
    }
    void DamageMotion () 
    {
        for ( int i = 0, count = m_tpDamageMotionList.Count; i < count; i++ ) 
        {
            if ( !(m_tpDamageMotionList[i].enabled) )
                m_tpDamageMotionList[i].enabled = true;
            // Resetting before playing restarts each tween from its start, even if a previous
            // hit's motion is still running.
            m_tpDamageMotionList[i].ResetToBeginning();
            m_tpDamageMotionList[i].PlayForward();
        }
        for ( int i = 0, count = m_taDamageMotionList.Count; i < count; i++ )
        {
            if ( !(m_taDamageMotionList[i].enabled) )
                m_taDamageMotionList[i].enabled = true;
            m_taDamageMotionList[i].ResetToBeginning();
            m_taDamageMotionList[i].PlayForward();
        }
    }
    void Warning () 
    {
        m_spWarning.enabled = !m_spWarning.enabled;
    }
    #endregion //INTERNAL_FUNCTION
}
