/*
 * HUD for the local player: an HP bar with value text, an EXP bar, the name with level, and either
 * a rebirth-level label or, in non-sync PvP, a job icon. Init must run first; until it sets
 * m_hero, Update does nothing. Each frame Update polls the hero and player info. It rewrites the
 * EXP, level and rebirth labels only when their cached values differ. Every HP change starts a
 * short flash on an overlay bar while a position tween shakes the HP bar.
 */
using UnityEngine;
using System.Text;

public class UI_InGameCharacterInfo : BaseUIComponent{

    CharacterBase m_hero;
    UISlider m_sliderHP;
    /// <summary>
    /// Starts at -1 so the first SetHP takes the change branch (unless HP is exactly -1), which
    /// also runs the flash once.
    /// </summary>
    double m_fCurHP = -1;

    bool m_Demage_EffectHP = false;
    /// <summary>
    /// Frames elapsed in the current flash; DemageEffectHP_Process uses it to drive both the blink
    /// and the end of the effect.
    /// </summary>
    int m_Demage_EffectHP_Count = 0;
    UISlider m_sliderHP_Effect;

    //HP UI 좌우 움직이는 변수들
    TweenPosition m_TweenPos_HPUI;
    GameObject m_TweenObj_HPUI;
    /// <summary>
    /// World position captured in Init; restored when the shake tween stops so the bar does not
    /// stay offset.
    /// </summary>
    Vector3 m_TweenPos_Zero;

    UISlider m_sliderEXP;
    UILabel m_HpVal;
    UILabel m_lbLevel;
    /// <summary>
    /// Starts at -1 so the first SetEXP always writes the slider.
    /// </summary>
    float m_fCurEXP = -1;
    long m_nCurLevel;
    long m_nCurRebirthLevel;

    public UISprite m_spCharJobIco;
    UILabel m_lbUserName;

    UI_BuffContent[] m_stanceBuffs;

    public void Init(CharacterBase hero){
        m_hero = hero;

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];


        m_sliderHP = transform.FindChild("Sl_HP").GetComponent<UISlider>();
        m_TweenPos_HPUI = transform.FindChild("Sl_HP").GetComponent<TweenPosition>();
        m_TweenPos_HPUI.enabled = false;

        // Found by name across the whole scene, not under this transform.
        m_TweenObj_HPUI = GameObject.Find("Sl_HP");
        m_TweenPos_Zero = new Vector3(m_TweenObj_HPUI.transform.position.x, m_TweenObj_HPUI.transform.position.y, m_TweenObj_HPUI.transform.position.z);



        m_sliderHP_Effect = transform.FindChild("Sl_HP/Sl_HP_Effect").GetComponent<UISlider>();
        m_sliderHP_Effect.alpha = 0;

        m_spCharJobIco = transform.FindChild("Sl_HP/Sp_CharJob").GetComponent<UISprite>();
        m_lbUserName = transform.Find("Sl_HP/Sl_CharName/Lb_UserName").GetComponent<UILabel>();
        m_lbUserName.text = playerInfo.strName;
        m_HpVal = m_sliderHP.transform.FindChild("Sp_HPBar/Lb_HPVal").GetComponent<UILabel>();
        m_sliderEXP = transform.FindChild("Sl_Exp").GetComponent<UISlider>();
        m_lbLevel = transform.Find("Sl_HP/Lb_Level").GetComponent<UILabel>();
        // Non-sync PvP shows the job icon and hides the rebirth label; every other mode does the
        // reverse.
        if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eNONSYNC_PVP) {
            m_spCharJobIco.spriteName = playerInfo.jobType.ToString ();
            m_spCharJobIco.gameObject.SetActive (true);
            m_lbLevel.gameObject.SetActive (false);
        } else {
            m_spCharJobIco.gameObject.SetActive (false);
            m_lbLevel.gameObject.SetActive (true);
            m_nCurRebirthLevel = PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].m_RebirthLevel;
            StringBuilder sb = new StringBuilder ();
            sb = sb.Append(" 환생\nLv ").Append(m_nCurRebirthLevel.ToString());
            m_lbLevel.text = string.Format ("{0}", sb);
        }

        UIButton btn = transform.FindChild ("Sl_HP/Bt_Background").GetComponent<UIButton> ();
        // EventDelegate.Add appends, so each Init call adds another handler to this button.
        EventDelegate.Add (btn.onClick, () => {
            ClickRebirthLevelAttribute();
        });

        // Each Init adds a new UI_Buff component to this child object.
        UI_Buff uiBuff = transform.Find("UI_Buff_Character").gameObject.AddComponent<UI_Buff>();
        uiBuff.Init(m_hero, (int)UI_Menu.eUIBuffButtonType.eHUD);
    }

    void Update(){
        if(m_hero == null)
            return;

        SetHP();
        SetEXP();
        SetLevel();

        DemageEffectHP_Process();

    }
    void SetHP(){

        // On a change, negative HP is shown as 0, the bar gets the ratio (750 of 1000 gives 0.75),
        // and the overlay bar copies that value. The flash starts only if one is not already
        // running.
        if(m_fCurHP != m_hero.damageCalculationData.fCURRENT_HIT_POINT) {

            if(m_hero.damageCalculationData.fCURRENT_HIT_POINT < 0.0d)
                m_fCurHP = 0.0d;
            else
                m_fCurHP = m_hero.damageCalculationData.fCURRENT_HIT_POINT;

            m_sliderHP.value = (float)(m_fCurHP / m_hero.damageCalculationData.fMAX_HIT_POINT);

            m_HpVal.text = string.Format ("{0} / {1}", UI_Menu.NumToUnitStr2 (m_fCurHP), UI_Menu.NumToUnitStr2 (m_hero.damageCalculationData.fMAX_HIT_POINT));

            m_sliderHP_Effect.value = m_sliderHP.value;

            if(!m_Demage_EffectHP) {
                m_Demage_EffectHP = true;
                m_Demage_EffectHP_Count = 0;

                m_TweenPos_HPUI.enabled = true;
            }
        }
        else {
            // Unchanged HP still rewrites the bar and text each frame, so a change to max HP alone
            // still appears.
            m_fCurHP = m_hero.damageCalculationData.fCURRENT_HIT_POINT;
            m_sliderHP.value = (float)(m_fCurHP / m_hero.damageCalculationData.fMAX_HIT_POINT);

            m_HpVal.text = string.Format ("{0} / {1}", UI_Menu.NumToUnitStr2 (m_fCurHP), UI_Menu.NumToUnitStr2 (m_hero.damageCalculationData.fMAX_HIT_POINT));
        }
    }

    /// <summary>
    /// Frame-based, so its length depends on frame rate. Counts 0–2 of each group of 6 hide the
    /// overlay and 3–5 show it, giving four blinks. After 24 frames the overlay is hidden, the
    /// tween stops and the bar returns to its saved position.
    /// </summary>
    void DemageEffectHP_Process() {
        if(m_Demage_EffectHP) {
            if(m_Demage_EffectHP_Count % 6 >= 3) {
                m_sliderHP_Effect.alpha = 1.0f;
            }
            else {
                m_sliderHP_Effect.alpha = 0.0f;
            }

            m_Demage_EffectHP_Count++;

            if(m_Demage_EffectHP_Count > 23) {
                m_Demage_EffectHP = false;
                m_Demage_EffectHP_Count = 0;
                m_sliderHP_Effect.alpha = 0;

                m_TweenPos_HPUI.enabled = false;
                m_TweenObj_HPUI.transform.position = m_TweenPos_Zero;

            }
        }
    }

    void SetEXP(){
        long curExp = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp;
        float fMaxExp = PlayerManager.instance.GetFactorInfoMaxExp(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]);
        // A long divided by a float gives a float ratio; 250 of 1000 gives 0.25.
        float fPer = curExp / fMaxExp;
        int Per = (int)(fPer * 100.0f);

        // Only an EXP change refreshes the bar; a change in max EXP alone does not.
        if(curExp != m_fCurEXP){
            m_sliderEXP.value = fPer;
            m_fCurEXP = curExp;
        }
    }

    /// <summary>
    /// The name label reads "Lv" + level + space + name, so level 12 gives "Lv12 " followed by the
    /// name. m_nCurLevel starts at 0, so the first frame writes it unless the level is 0. The
    /// rebirth label is rewritten only when the rebirth level differs from the last value seen.
    /// </summary>
    void SetLevel(){
        if (m_nCurLevel != PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].level) {
            m_nCurLevel = PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].level;
            StringBuilder sb = new StringBuilder ();
            sb = sb.Append("Lv").Append (m_nCurLevel.ToString() + " ").Append (PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].strName);
            m_lbUserName.text = string.Format ("{0}", sb);
        }

        if (m_nCurRebirthLevel != PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].m_RebirthLevel) {
            m_nCurRebirthLevel = PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].m_RebirthLevel;
            StringBuilder sb = new StringBuilder ();
            sb = sb.Append("환생 Lv\n").Append (m_nCurRebirthLevel.ToString ());
            m_lbLevel.text = string.Format ("{0}", sb);
        }
    }

    void SetAntenna()
    {
    }

    /// <summary>
    /// Clears every slot, then fills one slot per stance buff in order. This needs at least as many
    /// slots as there are stance buffs.
    /// </summary>
    void SetStance()
    {
        for( int i = 0; i < m_stanceBuffs.Length; i++) 
            m_stanceBuffs[i].SetData(null);
        
        BuffData[] buffs = null;
        m_hero.m_BuffController.FindBuffs(eBuff_Trait.eSTANCE, out buffs);
        for( int i = 0; i < buffs.Length; i++ )  {
            m_stanceBuffs[i].SetData(buffs[i]);
        }
    } 


    /// <summary>
    /// Taps are ignored in boss mode; elsewhere they open the rebirth-level attribute window.
    /// </summary>
    private void ClickRebirthLevelAttribute() {
        if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_BOSS)
        {
            return;
        }
        InGameManager.instance.m_uiRebirthLevelAttribute.OnOpen ();
    }
}
