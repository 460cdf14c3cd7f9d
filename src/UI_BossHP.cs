/*
 * Drives the boss health bar and, for raids, the fury state bar. Initialized caches widgets and
 * hides the panel; SetBossInit shows it, sets the boss name and turns on per-frame updates through
 * m_UpdateFlag. Update then refreshes the bars each frame from NpcManager.NpcBoss and RaidManager,
 * shows the super-armor marker when the boss gains super armor, and counts frames while it is
 * shown. SetBossHP decides by game mode whether the raid state group is visible.
 */
using UnityEngine;
public class UI_BossHP : BaseUIComponent
{
    private UISlider m_hpBar;
    private UILabel m_lbBossName;
    private UISlider m_stateBar;
    private UISprite m_spBroken;
    private UISprite m_spFury;

    private Transform m_RaidState;

    private Transform m_BossHpObj;

    private bool m_BossActiveFlag;

    public bool BossActiveFlag
    {
        get { return m_BossActiveFlag; }
        set { m_BossActiveFlag = value; }
    }

    /// <summary>
    /// Starts at -1 so the first SetBossHPbarValue always writes the bar, since a real HP never
    /// equals it.
    /// </summary>
    private float fCurHP = -1f;

    private GameObject m_uiSuperArmor;
    private bool       m_SuperArmorEff_Flag;
    /// <summary>
    /// Incremented once per frame in Update while the super-armor marker is shown.
    /// </summary>
    private int        m_SuperArmorCount;

    private TweenPosition m_SuperArmor_TweenPos;
    private TweenAlpha m_SuperArmor_TweenAlpha;

    void Update()
    {
        // Update needs Initialized to have run and SetBossInit (or SetUpdateFlag) to have enabled
        // it.
        if (m_UpdateFlag == false)
            return;
        if( NpcManager.instance.NpcBoss == null )
            return;

        SetBossHPbarValue();

        // The marker is only turned on here; nothing in this class hides it again after
        // Initialized.
        if (NpcManager.instance.NpcBoss.m_bBossSuperArmor && (m_uiSuperArmor.gameObject.activeSelf == false))
        {
            m_uiSuperArmor.gameObject.SetActive(true);
        }
        if (m_uiSuperArmor.gameObject.activeSelf)
        {
            m_SuperArmorCount++;
        }
            
    }

    void OnDisable()
    {

    }

    public void Initialized()
    {
        m_BossHpObj     = this.transform;
        m_hpBar         = transform.Find("Slider").GetComponent<UISlider>();
        m_lbBossName    = transform.Find("Slider/Lb_BossNameFrame/Lb_BossName").GetComponent<UILabel>();
        m_RaidState     = transform.Find("State_Raid");
        m_spBroken      = transform.Find("State_Raid/BrokenState").GetComponent<UISprite>();
        m_spBroken.gameObject.SetActive(false);
        m_spFury        = transform.Find("State_Raid/FuryState").GetComponent<UISprite>();
        m_spFury.gameObject.SetActive(false);
        m_stateBar      = transform.Find("State_Raid/SliderState").GetComponent<UISlider>();
        m_uiSuperArmor  = transform.Find("UI_SuperArmor").gameObject;
        m_uiSuperArmor.gameObject.SetActive(false);

        // The panel starts hidden and inactive until SetBossInit shows it.
        this.gameObject.SetActive(false);
        m_BossActiveFlag = false;
    }

    public void SetBossInit()
    {
        this.gameObject.SetActive(true);
        string bossName         = NpcManager.instance.GetBossName();
        m_lbBossName.text       = bossName;
        m_UpdateFlag            = true;
        m_BossActiveFlag        = true;
        // Refreshes the bar at once so it does not show stale values until the next Update.
        SetBossHPbarValue();
    }

    public void SetBossActiveFlag(bool Flag)
    {
        m_BossActiveFlag = Flag; 
    }
    public void SetBossHP(SceneManager.eGAMEMODE mode)
    {
        switch (mode)
        {
            case SceneManager.eGAMEMODE.eMODE_RAID:
                m_RaidState.gameObject.SetActive(true);
                break;
            default:
                m_RaidState.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Declared here but read by Update; false until SetBossInit or SetUpdateFlag(true).
    /// </summary>
    bool m_UpdateFlag = false;
    public void SetUpdateFlag(bool sw)
    {
        m_UpdateFlag = sw;
    }

    private void SetBossHPbarValue()
    {
        float maxHp = (float)NpcManager.instance.NpcBoss.damageCalculationData.fMAX_HIT_POINT;
        float curHp = (float)NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT;
        // The bar is only written when HP changes, e.g. 500 of 1000 gives 0.5 once and is then
        // skipped until HP moves again.
        if (fCurHP != curHp)
        {
            fCurHP = curHp;
            m_hpBar.value = fCurHP / maxHp;
            if( m_uiSuperArmor.gameObject.activeSelf == true )
            {
                m_uiSuperArmor.gameObject.SetActive(true);
            }
        }

        if (m_stateBar != null)
        {

            // Shows the remaining room below the fury limit: a gauge of zero gives 1 and a gauge
            // equal to m_iConditionMax gives 0.
            m_stateBar.value = 1 - (RaidManager.instance.m_fRaidBossFuryGage / RaidManager.instance.m_CurRaidStateData.m_iConditionMax);
            // At exactly 1 (no fury built up) the fury sprite is shown, and hidden at any other
            // value; the activeSelf checks avoid calling SetActive every frame.
            if (m_stateBar.value == 1 && m_spFury.gameObject.activeSelf == false)
                m_spFury.gameObject.SetActive(true);
            else if (m_stateBar.value != 1 && m_spFury.gameObject.activeSelf == true)
                m_spFury.gameObject.SetActive(false);
            

            // At exactly 0 (gauge at its maximum) the broken sprite is shown, and hidden
            // otherwise.
            if (m_stateBar.value == 0 && m_spBroken.gameObject.activeSelf == false)
            {
                m_spBroken.gameObject.SetActive(true);
            }
            else if (m_stateBar.value != 0 && m_spBroken.gameObject.activeSelf == true )
            {
                m_spBroken.gameObject.SetActive(false);

            }
        }
    }
}
