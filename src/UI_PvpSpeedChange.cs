/*
 * Lets the player change the game speed in non-sync PvP or boss mode by setting Unity's
 * Time.timeScale. Initialize caches the current game mode, finds the button and its label, applies
 * a starting speed and then wires the click handler. In PvP the speed starts from the saved value
 * in MainManager and cycles through three steps, and each change is saved again. In boss mode it
 * starts at normal and toggles between two steps without saving. The label text is rebuilt after
 * every change.
 */
using UnityEngine;

public class UI_PvpSpeedChange : BaseUIComponent
{
    public enum PVPMODEGAMESPEED
    {
        SPEEDNORMAL = 1,
        SPEEDQUICK = 2,
        SPEEDVERYQUICK = 3,
    }

    /// <summary>
    /// Current speed step. The enum values 1 to 3 are the integers stored and loaded through
    /// MainManager's PvP speed option.
    /// </summary>
    PVPMODEGAMESPEED    m_TypeGameSpeed;

    /// <summary>
    /// Time scale for the current step, kept between calls so a step that matches no switch case
    /// leaves the previous value in place.
    /// </summary>
    float               m_GameSpeed;
    UILabel             lbValue;
    /// <summary>
    /// Mode cached once in Initialize and used to route both the first speed setup and each click
    /// to the PvP or boss path.
    /// </summary>
    private SceneManager.eGAMEMODE m_eGameMode;
    public void Initialize()
    {
        m_eGameMode = SceneManager.instance.GetCurGameMode();

        UIButton btn = transform.Find("Bt_SpeedChange").GetComponent<UIButton>();
        lbValue = transform.Find("Bt_SpeedChange/Lb").GetComponent<UILabel>();

        // Runs after lbValue is assigned because both change paths write the label.
        SetPvpGameSpeed();

        EventDelegate.Set(btn.onClick, delegate ()
        {
            Click(lbValue);
        });
    }

    void LoadSavedPvpSpeed()
    {
        m_TypeGameSpeed = (PVPMODEGAMESPEED)MainManager.instance.m_PvpSpeed;
    }

    void SetPvpGameSpeed()
    {
        if (m_eGameMode == SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            // The saved integer is cast as is. A value outside 1 to 3 matches no case in
            // PvpGameSpeedChange, so the time scale stays at whatever m_GameSpeed already held.
            m_TypeGameSpeed = (PVPMODEGAMESPEED)MainManager.instance.m_PvpSpeed;
            PvpGameSpeedChange();
        }
        else
        {
            // Boss mode ignores the saved PvP speed and always starts at 1.0.
            m_TypeGameSpeed = PVPMODEGAMESPEED.SPEEDNORMAL;
            BossGameSpeedChange();
        }
    }

    void Click ( UILabel lb )
    {
        // Clicks do nothing while the in-game manager reports that its state cannot be accessed.
        if (InGameManager.instance.CanAccessState() == false)
            return;

        if(m_eGameMode == SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            ClickPvpGameSpeed();
        }
        else
        {
            ClickBossGameSpeed();
        }

    }

    void ClickPvpGameSpeed()
    {
        // Cycles NORMAL to QUICK to VERYQUICK and back to NORMAL. For example, two clicks from
        // NORMAL give VERYQUICK, which is a time scale of 3.0.
        switch (m_TypeGameSpeed)
        {
            case PVPMODEGAMESPEED.SPEEDNORMAL:
                m_TypeGameSpeed = PVPMODEGAMESPEED.SPEEDQUICK;
                break;
            case PVPMODEGAMESPEED.SPEEDQUICK:
                m_TypeGameSpeed = PVPMODEGAMESPEED.SPEEDVERYQUICK;
                break;
            case PVPMODEGAMESPEED.SPEEDVERYQUICK:
                m_TypeGameSpeed = PVPMODEGAMESPEED.SPEEDNORMAL;
                break;
        }

        PvpGameSpeedChange();
    }

    void ClickBossGameSpeed()
    {
        // Toggles only between NORMAL and QUICK. Any other value, such as VERYQUICK, is left
        // unchanged and simply reapplied.
        switch (m_TypeGameSpeed)
        {
            case PVPMODEGAMESPEED.SPEEDNORMAL:
                m_TypeGameSpeed = PVPMODEGAMESPEED.SPEEDQUICK;
                break;
            case PVPMODEGAMESPEED.SPEEDQUICK:
                m_TypeGameSpeed = PVPMODEGAMESPEED.SPEEDNORMAL;
                break;
        }

        BossGameSpeedChange();
    }
    void PvpGameSpeedChange()
    {
        // Checks the live scene mode instead of m_eGameMode, so a call made after the mode has
        // changed returns without touching the time scale, the label or the saved option.
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eNONSYNC_PVP)
            return;

        switch (m_TypeGameSpeed)
        {
            case PVPMODEGAMESPEED.SPEEDNORMAL:
                m_GameSpeed = 1.0f;
                break;
            case PVPMODEGAMESPEED.SPEEDQUICK:
                m_GameSpeed = 1.5f;
                break;
            case PVPMODEGAMESPEED.SPEEDVERYQUICK:
                m_GameSpeed = 3.0f;
                break;
        }

        Time.timeScale = m_GameSpeed;

        SetSpeedLabel();
        // Only the PvP path saves the step, as its enum integer, so the next Initialize in PvP
        // starts from it.
        MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_PVPSPEED, (int)(m_TypeGameSpeed));
    }
        
    void BossGameSpeedChange()
    {
        // Same live-mode guard as the PvP path, here for boss mode.
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_BOSS)
            return;

        switch (m_TypeGameSpeed)
        {
            case PVPMODEGAMESPEED.SPEEDNORMAL:
                m_GameSpeed = 1.0f;
                break;
            case PVPMODEGAMESPEED.SPEEDQUICK:
                m_GameSpeed = 1.5f;
                break;
        }

        Time.timeScale = m_GameSpeed;

        SetSpeedLabel();
    }

    void SetSpeedLabel  ()
    {
        lbValue.text = GetLabelSpeed();
    }

    private string GetLabelSpeed()
    {
        if (m_TypeGameSpeed == PVPMODEGAMESPEED.SPEEDNORMAL)
            return "X 1";

        if (m_TypeGameSpeed == PVPMODEGAMESPEED.SPEEDQUICK)
            return "X 2";

        // Every step other than NORMAL and QUICK falls through to this text.
        return "X 3";
    }
    
    /// <summary>
    /// Re-applies the current PvP speed.
    /// </summary>
    public void ApplyPvpGameSpeed()
    {
        // Does nothing unless the current scene mode is non-sync PvP.
        PvpGameSpeedChange();
    }
}
