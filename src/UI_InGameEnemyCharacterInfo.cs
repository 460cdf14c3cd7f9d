/*
 * Drives an enemy health bar. It binds a character, fills the name and the job icon or level from
 * player slot 1, adds a buff view, and mirrors the character's hit points into a slider and text.
 * SetHP handles HP changes: when the value differs from the cached one, it updates both bars and
 * starts a blink. Update advances that blink frame by frame through DemageEffectHP_Process, and at
 * the end it puts the shaken bar back at its recorded position.
 */
using UnityEngine;

public class UI_InGameEnemyCharacterInfo : BaseUIComponent
{
    private CharacterBase m_hero;
    /// <summary>
    /// Starts at -1 so the first SetHP after binding sees a change, which also starts the blink.
    /// </summary>
    private double m_fCurHP = -1;

    private UISlider m_sliderHP;

    private bool m_Demage_EffectHP = false;
    private int m_Demage_EffectHP_Count = 0;
    private UISlider m_sliderHP_Effect;

    private TweenPosition m_TweenPos_HPUI;
    private GameObject m_TweenObj_HPUI;
    private Vector3 m_TweenPos_Zero;

    private UILabel m_HpVal;
    private UILabel m_lbLevel;
    private long m_nCurLevel;

    private UISprite HpBar;
    private UISprite EffectHpBar;

    public UISprite m_spCharJobIco;

    private UILabel m_lbUserName;


    private UI_BuffContent[] m_stanceBuffs;
    public void Init(CharacterBase hero)
    {
        m_hero = hero;
        PlayerInfo enemyPlayerInfo = PlayerManager.instance.m_PlayerInfo[1];

        m_sliderHP = transform.FindChild("Sl_HP").GetComponent<UISlider>();
        m_TweenPos_HPUI = transform.FindChild("Sl_HP").GetComponent<TweenPosition>();
        m_TweenPos_HPUI.enabled = false;

        m_TweenObj_HPUI = GameObject.Find("Sl_HP");
        // World position recorded before any tween runs; when a blink ends, the object found by
        // name here is moved back to it, undoing the TweenPosition offset.
        m_TweenPos_Zero = new Vector3(m_TweenObj_HPUI.transform.position.x, m_TweenObj_HPUI.transform.position.y, m_TweenObj_HPUI.transform.position.z);


        m_sliderHP_Effect = transform.FindChild("Sl_HP/Sl_HP_Effect").GetComponent<UISlider>();
        m_sliderHP_Effect.alpha = 0.0f;
        EffectHpBar = m_sliderHP_Effect.transform.FindChild("Sp_HPBar_Effect").GetComponent<UISprite>();
        EffectHpBar.invert = true;

        m_spCharJobIco = transform.FindChild("Sl_HP/Sp_CharJob").GetComponent<UISprite>();
        m_lbUserName = transform.Find("Sl_HP/Sl_CharName/Lb_UserName").GetComponent<UILabel>();

        m_lbUserName.text = enemyPlayerInfo.strName;

        HpBar = m_sliderHP.transform.FindChild("Sp_HPBar").GetComponent<UISprite>();
        HpBar.invert = true;
        m_HpVal = m_sliderHP.transform.FindChild("Sp_HPBar/Lb_HPVal").GetComponent<UILabel>();

        m_lbLevel = transform.Find("Sl_HP/Lb_Level").GetComponent<UILabel>();

        // In non-sync PvP mode the job icon takes the level label's place; otherwise the level
        // shows and the icon is hidden.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP) // 대전모드일때만
        {
            m_spCharJobIco.spriteName = enemyPlayerInfo.jobType.ToString();
            m_spCharJobIco.gameObject.SetActive(true);
            m_lbLevel.gameObject.SetActive(false);
        }
        else // 일반일때
        {
            m_spCharJobIco.gameObject.SetActive(false);
            m_lbLevel.gameObject.SetActive(true);
        }

        var goNewBuff = transform.Find("UI_Buff_Character").gameObject;
        var newBuff = goNewBuff.AddComponent<UI_Buff>();
        newBuff.Init(m_hero, 8);

        SetHP();

    }

    //--------------------------------------------------------------------
    void Update()
    {
        DemageEffectHP_Process();
    }
    //--------------------------------------------------------------------
    public void SetHP()
    {
        if (m_fCurHP != m_hero.damageCalculationData.fCURRENT_HIT_POINT)
        {
            // Negative hit points are shown as 0, so neither the slider nor the text goes below
            // empty.
            if (m_hero.damageCalculationData.fCURRENT_HIT_POINT < 0)
            {
                m_fCurHP = 0;
            }
            else
            {
                m_fCurHP = m_hero.damageCalculationData.fCURRENT_HIT_POINT;
            }


            // Ratio of current to maximum HP. With a maximum of 0, the double division gives
            // infinity or NaN rather than throwing.
            m_sliderHP.value = (float)(m_fCurHP / m_hero.damageCalculationData.fMAX_HIT_POINT);
            HpBar.invert = true;
            m_HpVal.text = string.Format("{0} / {1}", UI_Menu.NumToUnitStr2(m_fCurHP), UI_Menu.NumToUnitStr2(m_hero.damageCalculationData.fMAX_HIT_POINT));

            // The effect slider jumps to the new value at once; the blink, not a lag, is what
            // signals the change.
            m_sliderHP_Effect.value = m_sliderHP.value;
            EffectHpBar.invert = true;

            // A change during a running blink doesn't reset its counter, so the blink still ends
            // on schedule.
            if (m_Demage_EffectHP == false) {
                m_Demage_EffectHP = true;
                m_Demage_EffectHP_Count = 0;
                m_TweenPos_HPUI.enabled = true;
            }
        }
        else
        {
            m_fCurHP = m_hero.damageCalculationData.fCURRENT_HIT_POINT;
            m_sliderHP.value = (float)(m_fCurHP / m_hero.damageCalculationData.fMAX_HIT_POINT);
            m_HpVal.text = string.Format("{0} / {1}", UI_Menu.NumToUnitStr2(m_fCurHP), UI_Menu.NumToUnitStr2(m_hero.damageCalculationData.fMAX_HIT_POINT));
        }
    }

    private void DemageEffectHP_Process()
    {
        if (m_Demage_EffectHP)
        {
            // The blink cycles every six frames: counts 0 to 2 hide the effect bar and 3 to 5 show
            // it.
            if (m_Demage_EffectHP_Count % 6 >= 3)
            {
                m_sliderHP_Effect.alpha = 1.0f;
            }
            else
            {
                m_sliderHP_Effect.alpha = 0.0f;
            }
            m_Demage_EffectHP_Count++;
            // After 24 frames, four cycles, the effect bar is hidden, the position tween is
            // disabled and the bar returns to its recorded spot.
            if (m_Demage_EffectHP_Count > 23)
            {
                m_Demage_EffectHP_Count = 0;
                m_Demage_EffectHP = false;
                m_sliderHP_Effect.alpha = 0.0f;
                m_TweenPos_HPUI.enabled = false;

                m_TweenObj_HPUI.transform.position = m_TweenPos_Zero;


            }
        }
    }
    //--------------------------------------------------------------------
    private void SetEXP()
    {

    }
    //--------------------------------------------------------------------
    private void SetLevel()
    {
        // Reads the level from the MYPLAYER_INDEX slot and writes the label only when it changed;
        // m_nCurLevel starts at 0.
        if (m_nCurLevel != PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level)
        {
            m_nCurLevel = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level;
            m_lbLevel.text = m_nCurLevel.ToString();
        }
    }
    //--------------------------------------------------------------------
    private void SetAntenna()
    {
    }
    //--------------------------------------------------------------------
    private void SetStance()
    {
        int slotIndex;

        // Every slot is cleared first, so slots filled by a previous call show nothing.
        for (slotIndex = 0; slotIndex < m_stanceBuffs.Length; ++slotIndex)
            m_stanceBuffs[slotIndex].SetData(null);

        BuffData[] buffs;
        m_hero.m_BuffController.FindBuffs(eBuff_Trait.eSTANCE, out buffs, null);

        // Each buff goes into the slot with the same index, so FindBuffs must return no more
        // stance buffs than there are slots.
        for (int i = 0; i < buffs.Length; ++i)
            m_stanceBuffs[i].SetData(buffs[i]);
    }


}
