/*
 * Drives the three in-game potion buttons for heal, attack-up and speed-up, which share arrays
 * indexed by the same EPotionCode value. A press or an enabled auto toggle goes to UsePotion,
 * which writes the new count and a start time into the user's potion data, applies the potion and
 * notifies the cooldown timer. Attack and speed cooldowns are then redrawn by UpdateCoolTime,
 * which reschedules itself every half second through InvokeRepeating until the time runs out and
 * then reverts the potion's effect. Auto-heal polls HP on its own repeating invoke. Whether these
 * invokes are running also serves as the "potion active" signal read by IsUsingUpPoion.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UI_PotionButtons : BaseUIComponent
{
    /// <summary>
    /// Cached in Awake from the local player's slot.
    /// </summary>
    private PlayerInfo          m_kPlayerInfo;
    private PotionCoolDownTimer m_kPotionCoolDownTimer;

    /// <summary>
    /// Item ids of the attack and speed potions, resolved once in Awake and used by IsUsingUpPoion.
    /// </summary>
    private int m_nAttackUpPotionCode;
    private int m_nSpeedUpPotionCode;

    /// <summary>
    /// Per-button widget arrays. Awake fills them from children named Button0 to Button2, and slot
    /// i pairs with the click handler wired to button i.
    /// </summary>
    public	UIButton[]	            m_uiButtons = new UIButton[3];
	private GameObject[]            m_goOnIcons = new GameObject[3];
	private UISprite[]              m_spCooltimeBgs = new UISprite[3];
	private UILabel[]               m_lbCooltimes = new UILabel[3];
    public UISpriteAnimation[]      m_ActiveEffectAnims = new UISpriteAnimation[3];
    private UILabel[]               m_lbHaveCnts = new UILabel[3];
    private GameObject[]            m_goAdsIcons = new GameObject[3];

    /// <summary>
    /// Remembers across an application pause whether the attack and speed refresh invokes were
    /// running. Only the HP flag below is read back on resume.
    /// </summary>
    private bool[]                  m_isCoolTimeProcess = new bool[2];
    private bool                    m_isHpPotionProcess = false;
    /// <summary>
    /// Start times in realtime seconds. UpdateCoolTime adds a cooldown from these only while a
    /// value is above zero, and it clears a slot once that cooldown has elapsed.
    /// </summary>
    private float[]                 m_fStartTimes = new float[3];
    /// <summary>
    /// Raised by SetActive and Refresh(ATTACK) so that the next running attack cooldown replays the
    /// buff sound and effect once.
    /// </summary>
    public  bool                    m_AttackPotion_Flag = false;
    public bool                    m_coroutine_is_running = false;
    /// <summary>
    /// Auto-use toggles. AutoPotionActive shows or hides them, and their onChange is routed to
    /// Click_SetAutoPotion.
    /// </summary>
    public UIToggle[]               m_tgAutoPotion = new UIToggle[3];
    #region private method
    /// <summary>
    /// These names are passed as strings to InvokeRepeating, IsInvoking and CancelInvoke, so they
    /// must match the method names exactly.
    /// </summary>
    const string UPDATE_COOLTIME_ATTACK_METHOD = "UpdateCoolTimeAttack";
    const string UPDATE_COOLTIME_SPEED_METHOD = "UpdateCoolTimeSpeed";
    const string UPDATE_HPPOTION_METHOD = "UpdateHPPotion";
    private void Awake()
    {
        var panel = transform.FindChild("Panel");

        // The hierarchy is assumed to hold exactly three buttons. A missing child makes FindChild
        // return null and the chained calls throw.
        for (int i = 0; i < 3; ++i)
        {
            var kChild  = panel.FindChild("Button" + i);

            m_uiButtons[i] = kChild.GetComponent<UIButton>();
            m_goOnIcons[i] = kChild.FindChild("on").gameObject;
            m_spCooltimeBgs[i] = kChild.FindChild("progress").GetComponent<UISprite>();
            m_lbCooltimes[i] = kChild.FindChild("Label").GetComponent<UILabel>();
            m_ActiveEffectAnims[i] = kChild.FindChild("SpriteAnimation").GetComponent<UISpriteAnimation>();
            m_ActiveEffectAnims[i].gameObject.SetActive( false );
            m_lbHaveCnts[i] = kChild.FindChild("HaveCnt/Label").GetComponent<UILabel>();
            SetHaveCnt(i, GetPotionData(i).PotionCount);
            m_goAdsIcons[i] = kChild.FindChild("Sp_icon_ads").gameObject;
            m_goAdsIcons[i].SetActive(false);
                        
            m_tgAutoPotion[i] = kChild.FindChild("UI_Toggle").GetComponent<UIToggle>();
            // The loop variable is shared by every iteration of a C# for loop, so each delegate
            // captures its own copy. Without it, every toggle would report index 3.
            int nPotionIndex = i;
            EventDelegate.Add(m_tgAutoPotion[nPotionIndex].onChange, delegate() { Click_SetAutoPotion(nPotionIndex); });
        }

        EventDelegate.Set(m_uiButtons[0].onClick, ClickHp);
        EventDelegate.Set(m_uiButtons[1].onClick, ClickAttack);
        EventDelegate.Set(m_uiButtons[2].onClick, ClickSpeed);

        m_kPlayerInfo   = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        m_kPotionCoolDownTimer = MainManager.instance.PotionCoolDownTimer;

        m_nAttackUpPotionCode = (int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK);
        m_nSpeedUpPotionCode = (int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED);
    }
    /// <summary>
    /// On pause, it records which repeating invokes were running and stops them. On resume, it
    /// restarts auto-heal only if it had been running. Both cooldown refreshes run unconditionally
    /// and reschedule themselves only if time remains.
    /// </summary>
    private void OnApplicationPause(bool _pause)
    {
        if (_pause == true)
        {
            m_isHpPotionProcess = IsInvoking(UPDATE_HPPOTION_METHOD);
            CancelHp_Invoke();
            m_isCoolTimeProcess[0] = IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD);
            CancelInvoke(UPDATE_COOLTIME_ATTACK_METHOD);
            m_isCoolTimeProcess[1] = IsInvoking(UPDATE_COOLTIME_SPEED_METHOD);
            CancelInvoke(UPDATE_COOLTIME_SPEED_METHOD);
        }
        else
        {
            if (m_isHpPotionProcess)
                AutoHpPotion();
            UpdateCoolTimeAttack();
            UpdateCoolTimeSpeed();            
        }
    }
    /// <summary>
    /// Autosave is switched off while the buttons are shown and back on when they are hidden.
    /// Hiding also stops the heal effect coroutine.
    /// </summary>
    public void PotionButtonActive(bool bActive)
    {
        if(true == bActive)
        {
            InGameManager.instance.SetAutoSave( false );
            gameObject.SetActive( true );
        }
        else
        {
            InGameManager.instance.SetAutoSave( true );
            StopAllCoroutines();
            gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Detaches the ad-cooldown handlers so a disabled panel no longer redraws from AdsMgr events.
    /// </summary>
    private void OnDisable()
    {
        SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAttackAds;
        SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeSpeedAds;
    }
    void OnDestroy()
    {
        StopAllCoroutines();
        CancelHp_Invoke();
    }
    #endregion

    #region auto
    /// <summary>
    /// Starts polling UpdateHPPotion every 0.5 s, after 0.01 s. The IsInvoking guard keeps repeated
    /// calls from stacking duplicate schedules.
    /// </summary>
    public void AutoHpPotion()
    {
        CharacterBase kCharacterBase = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
        DamageCalculationData kDamageData = kCharacterBase.damageCalculationData;

        if (false == IsInvoking(UPDATE_HPPOTION_METHOD))
        {
            InvokeRepeating(UPDATE_HPPOTION_METHOD, 0.01f, 0.5f);
        }
    }
    /// <summary>
    /// Reports whether auto-heal should fire. A threshold of 1.0 or more disables it outright.
    /// Otherwise the player qualifies when the current/max HP ratio is at or below the threshold,
    /// e.g. 250/1000 = 0.25 with a threshold of 0.3 returns true. Failing that, summon HP values
    /// are checked when CheckHpAll passes, ignoring zero entries.
    /// </summary>
    public bool Hp_Check()
    {
        CharacterBase kOwner = UI_Menu.GetCurrPlayerInfo().playerCharBase;
        if( kOwner == null ) return false;

        DamageCalculationData kDamage = UI_Menu.GetCurrPlayerInfo().playerCharBase.damageCalculationData;
        double HpRatio = 0;

        if(MainManager.instance.m_AutoHpPer >= 1.0f)
            return false;
            
        HpRatio = kDamage.fCURRENT_HIT_POINT / kDamage.fMAX_HIT_POINT;

        double HpCheck = MainManager.instance.m_AutoHpPer;

        if( HpRatio <= HpCheck )
        {
            return true;
        }
        ISummonAbilities kISummonAbilities = PlayerManager.instance.GetPlayerSummonAbilities();
        bool bCheck = kISummonAbilities.CheckHpAll();
        if( true == bCheck )
        { 
            for (int i = 0; i < InGameManager.instance.m_fSummonHP.Length; i++)
            {
                if (InGameManager.instance.m_fSummonHP[i] != 0 && InGameManager.instance.m_fSummonHP[i] <= HpCheck)
                { 
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    #region click event

    /// <summary>
    /// A manual or auto heal with no potions left opens the magic-item shop, but only in chapter
    /// mode. A heal is spent only when the player is alive and below max HP, or a summon's HP value
    /// lies strictly between 0 and 1. A heal at full health therefore costs nothing.
    /// </summary>
    public void ClickHp()
    {
        if( false == InGameManager.instance.CanAccessState() )
            return;

        PotionData pData = GetPotionData((int)EPotionCode.HP);
        if( 0 >= pData.PotionCount )
        {
            if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
            {
                InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.MAGIC_ITEM);
            }
                
            return;
        }
        
        DamageCalculationData kMyDamage = UI_Menu.GetCurrPlayerInfo().playerCharBase.damageCalculationData;
        ISummonAbilities kISABase = PlayerManager.instance.GetPlayerSummonAbilities();
        
        bool bCheck = kISABase.CheckHpAll();
        if (0 < kMyDamage.fCURRENT_HIT_POINT && kMyDamage.fCURRENT_HIT_POINT < kMyDamage.fMAX_HIT_POINT || (true == bCheck && (0 < InGameManager.instance.m_fSummonHP[0] && InGameManager.instance.m_fSummonHP[0] < 1 || 0 < InGameManager.instance.m_fSummonHP[1] && InGameManager.instance.m_fSummonHP[1] < 1 || 0 < InGameManager.instance.m_fSummonHP[2] && InGameManager.instance.m_fSummonHP[2] < 1)))
        {
            UsePotion((int)EPotionCode.HP, pData.PotionCount - 1, DateTime.Now.Ticks );
            // Stopping coroutines first restarts the flash effect from the beginning when heals
            // are used in quick succession.
            StopAllCoroutines();
            RefreshPotionHP();
            
            // Unity cannot start a coroutine on an inactive GameObject, so the effect is skipped
            // when the panel is hidden.
            if(this.gameObject.activeSelf == false) return;
            
            StartCoroutine(PlayActiveEffectHp());
        }
    }

    /// <summary>
    /// Shows the heal animation for one real-time second. WaitForSecondsRealtime keeps the duration
    /// unaffected by the speed potion's timeScale change.
    /// </summary>
    IEnumerator PlayActiveEffectHp()
    {
        m_ActiveEffectAnims[(int)EPotionCode.HP].gameObject.SetActive( true );

        m_ActiveEffectAnims[(int)EPotionCode.HP].ResetToBeginning();
        m_ActiveEffectAnims[(int)EPotionCode.HP].Play();

        yield return new WaitForSecondsRealtime(1.0f);

        m_ActiveEffectAnims[(int)EPotionCode.HP].gameObject.SetActive( false );
    }

    /// <summary>
    /// Shows the auto toggle only for potions the player still holds. A toggle whose visibility
    /// changes is reset to off.
    /// </summary>
    public void SetAutoPotionActive()
    {
        for (int i = 0; i < m_tgAutoPotion.Length; i++)
        {
            PotionData pData = GetPotionData(i);
            if (pData.PotionCount > 0)
            {
                AutoPotionActive(m_tgAutoPotion[i], i, true);
            }
            else
            {
                AutoPotionActive(m_tgAutoPotion[i], i, false);
            }
        }
        InGameManager.instance.SetAutoSave(false);
    }

    /// <summary>
    /// Does nothing when the visibility already matches. Otherwise it flips the visibility and
    /// clears the toggle value, so a toggle that reappears starts with auto-use off.
    /// </summary>
    void AutoPotionActive(UIToggle TgPotion, int toggleIndex, bool Active)
    {
        if (Active == TgPotion.gameObject.activeSelf)
            return;

        TgPotion.gameObject.SetActive(Active);
        {
            TgPotion.value = false;
        }
    }

    /// <summary>
    /// Hidden toggles are ignored. Turning HP on starts polling, and turning it off cancels it.
    /// Turning attack or speed on uses one immediately through ClickPotion, which refuses while
    /// cooling down or empty. Turning them off has no immediate effect. The choice is persisted
    /// only during ePLAY.
    /// </summary>
    void Click_SetAutoPotion(int potionIndex)
    {
        if (m_tgAutoPotion[potionIndex] == null || AutoPotion_ActiveCheck(m_tgAutoPotion[potionIndex]) == false)
            return;

        if (m_tgAutoPotion[potionIndex].value == true)
        {
            if (potionIndex == (int)EPotionCode.HP)
                AutoHpPotion();
            else
                ClickPotion(potionIndex);
        }
        else
        {
            if (potionIndex == (int)EPotionCode.HP)
                CancelHp_Invoke();
        }


        if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY)
        {
            SaveAutoPotion(potionIndex);
        }

    }
    void SaveAutoPotion(int PotionIndex)
    {
        if (m_tgAutoPotion[PotionIndex] == null || AutoPotion_ActiveCheck(m_tgAutoPotion[PotionIndex]) == false)
            return;

        // Persisted as PLAYABLE or DISABLE. SetActive reads the same states back into the toggles.
        int value = m_tgAutoPotion[PotionIndex].value == false ? (int)eTOGGLESTATE.DISABLE : (int)eTOGGLESTATE.PLAYABLE;
        eOPTIONVALUE OptionType = eOPTIONVALUE.OP_HPPOTION;

        switch ((EPotionCode)PotionIndex)
        {
            case EPotionCode.HP:
                OptionType = eOPTIONVALUE.OP_HPPOTION;
                break;
            case EPotionCode.ATTACKPOWER:
                OptionType = eOPTIONVALUE.OP_ATTACKPOTION;
                break;
            case EPotionCode.SPEEDUP:
                OptionType = eOPTIONVALUE.OP_SPEEDPOTION;
                break;
        }

        MainManager.instance.SaveOptionData(OptionType, value);
    }
    private bool AutoPotion_ActiveCheck(UIToggle TgPotion)
    {
        return TgPotion.gameObject.activeSelf;
    }

    void ClickAttack()
    {
        if( false == InGameManager.instance.CanAccessState() )
            return;

        ClickPotion((int)EPotionCode.ATTACKPOWER);
    }

    void ClickSpeed()
    {
        if( false == InGameManager.instance.CanAccessState() )
            return;

        ClickPotion((int)EPotionCode.SPEEDUP);
    }

    /// <summary>
    /// Refuses while the potion's cooldown has time left or while the count is zero. After use, the
    /// matching cooldown refresh starts the repeating redraw.
    /// </summary>
    void ClickPotion(int _idx)
    {
        PotionData pData = GetPotionData(_idx);

        long remain = 0, cool = 0;
        GetCoolTimeInfo(_idx, out remain, out cool);
        if (0 < remain)
            return;

        // 포션이 0개일때
        if (pData.PotionCount <= 0)
        {
            return;
        }

        // use
        UsePotion(_idx, pData.PotionCount - 1, DateTime.Now.Ticks);

        if (_idx == (int)EPotionCode.ATTACKPOWER)
        {
            UpdateCoolTimeAttack();
        }
        else if (_idx == (int)EPotionCode.SPEEDUP)
        {
            UpdateCoolTimeSpeed();
        }
    }

    /// <summary>
    /// Maps a button index to the user's stored potion record. Any other index yields null, which
    /// every caller here would dereference.
    /// </summary>
    PotionData GetPotionData(int _idx)
    {
        if (_idx == (int)EPotionCode.HP)
        {
            return UI_Menu.GetUserPotionData((int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.HEAL));
        }
        else if (_idx == (int)EPotionCode.ATTACKPOWER)
        {
            return UI_Menu.GetUserPotionData((int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK));
        }
        else if (_idx == (int)EPotionCode.SPEEDUP)
        {
            return UI_Menu.GetUserPotionData((int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED));
        }

        return null;
    }
    /// <summary>
    /// Computes the cooldown from the stored start time. For a cooldown of 600 with ElapsedSecond
    /// 150, remain is 450 and cool is 600. A StartTime of zero or a finished cooldown leaves both
    /// at 0 and returns false.
    /// </summary>
    bool GetCoolTimeInfo(int _idx, out long _remain, out long _cool)
    {
        _remain = 0;
        _cool = 0;
        PotionData pDate = GetPotionData(_idx);
        long coolTime = (long)pDate.PotionCoolTime;

        long now = DateTime.Now.Ticks;
        if (0 < pDate.StartTime)
        {
            long elapsedSeconds = pDate.ElapsedSecond;

            if (elapsedSeconds < coolTime)
            {
                _remain += coolTime - elapsedSeconds;
                _cool += coolTime;
            }
        }

        if (_remain <= 0 || _cool <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resets every HP overlay and then shows either "+" with the toggle hidden and polling
    /// cancelled, or the count with the toggle shown. In the second case, Click_SetAutoPotion
    /// restarts polling if the toggle is on.
    /// </summary>
    void RefreshPotionHP()
    {
        PotionData kPotionData = GetPotionData((int)EPotionCode.HP);
        int kCount = (int)kPotionData.PotionCount;

        SetButtonEnable((int)EPotionCode.HP, true);
        m_goOnIcons[(int)EPotionCode.HP].SetActive(false);
        m_spCooltimeBgs[(int)EPotionCode.HP].gameObject.SetActive(false);
        m_lbCooltimes[(int)EPotionCode.HP].gameObject.SetActive(false);
        m_ActiveEffectAnims[(int)EPotionCode.HP].gameObject.SetActive( false );
        m_lbHaveCnts[(int)EPotionCode.HP].transform.parent.gameObject.SetActive( false );
        m_goAdsIcons[(int)EPotionCode.HP].SetActive(false);
        m_lbHaveCnts[(int)EPotionCode.HP].transform.parent.gameObject.SetActive( true );

        if (kCount <= 0)
        {
            m_lbHaveCnts[(int)EPotionCode.HP].text = "+";
            AutoPotionActive(m_tgAutoPotion[(int)EPotionCode.HP], (int)EPotionCode.HP, false);

            // Always true here, because kCount was just taken from the same count.
            if(kPotionData.PotionCount <= 0)
            {
                AutoPotionActive(m_tgAutoPotion[(int)EPotionCode.HP], (int)EPotionCode.HP, false);
                CancelHp_Invoke();
            }
        }
        else
        {
            m_goOnIcons[(int)EPotionCode.HP].SetActive(true);
            m_lbHaveCnts[(int)EPotionCode.HP].text = kCount.ToString();
            AutoPotionActive(m_tgAutoPotion[(int)EPotionCode.HP], (int)EPotionCode.HP, true);
            Click_SetAutoPotion((int)EPotionCode.HP);
        }
    }

    /// <summary>
    /// The record is updated in place before SetUserPotionData, so the decremented count and the
    /// DateTime.Now tick start time are what later GetCoolTimeInfo calls read. The speed potion
    /// plays a sound but no character effect.
    /// </summary>
    void UsePotion(int _idx, uint _cnt, long _start)
    {
        // Dic update
        PotionData kPotionData = GetPotionData(_idx);
        kPotionData.PotionCount = _cnt;
        kPotionData.StartTime = _start;

        UI_Menu.SetUserPotionData((int)kPotionData.PotionCode, kPotionData);
        // For heals, the ability is also triggered on the player's summons.
        PlayerManager.instance.UseMyPotion((int)kPotionData.PotionCode);

        // client value update
        SetHaveCnt(_idx, _cnt);

        switch (_idx)
        {
            case (int)EPotionCode.HP:
                SoundManager.instance.PlayFx("Button_HP_Potion", Vector3.zero);
                PositionEffect(EPostionEffectCode.FX_HEALING_POSION);
                ISummonAbilities isaAbilities    = PlayerManager.instance.GetPlayerSummonAbilities();
                isaAbilities.UseAbility((int)kPotionData.PotionCode);
                break;
            case (int)EPotionCode.ATTACKPOWER:
                SoundManager.instance.PlayFx("Button_Power_Potion", Vector3.zero);
                PositionEffect(EPostionEffectCode.FX_POWER_POTION);
                break;
            case (int)EPotionCode.SPEEDUP:
                SoundManager.instance.PlayFx("Button_Speed_Potion", Vector3.zero);
                break;
        }

        if (_idx == (int)EPotionCode.HP || _idx == (int)EPotionCode.ATTACKPOWER || _idx == (int)EPotionCode.SPEEDUP)
        {
            MainManager kMain = MainManager.instance;
            PotionCoolDownTimer kTimer = kMain.PotionCoolDownTimer;
            kTimer.OnUesdPotion((int)kPotionData.PotionCode);
        }
    }
    /// <summary>
    /// Consumes the replay flag, so the sound and effect fire at most once per SetActive or
    /// Refresh(ATTACK).
    /// </summary>
    void SetAttackPowerEff()
    {
        if(m_AttackPotion_Flag == true)
        {
            SoundManager.instance.PlayFx("Button_Power_Potion", Vector3.zero);
            PositionEffect(EPostionEffectCode.FX_POWER_POTION);
            m_AttackPotion_Flag = false;
        }
    }
    /// <summary>
    /// Starts the buff effect only when it is not already playing, so the half-second refresh does
    /// not stack copies. Passing false stops it instead.
    /// </summary>
    private void PositionEffect(EPostionEffectCode eEffectCode, bool fxPowerPotionStart=true)
    {
        SkillDataInfo.EffectResInfo kEffectResInfo = SkillDataManager.instance.GetEffectResInfoByEffID((int)eEffectCode);
        
        PlayerInfo kPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        CharacterBase kCharBase = kPlayerInfo.playerCharBase;

        EffectSkillManager kEffectSkillManager = kCharBase.m_EffectSkillManager;

        if(fxPowerPotionStart == true)
        {
            if (isEffectPlay(kEffectSkillManager, (int)kEffectResInfo.unEffectID) == false)
            {
                kEffectSkillManager.FX_BUFF(kCharBase, kEffectResInfo, -1.0f, true, false);
            }
        }
        else
        {
            kEffectSkillManager.StopPlayingEffect((int)kEffectResInfo.unEffectID);
        }
    }
    bool isEffectPlay( EffectSkillManager a_kEffectSkillManager, int effIdx )
    {
        return a_kEffectSkillManager.IsPlayingSameEffect( effIdx );
    }
    #endregion

    #region cooltime
    /// <summary>
    /// Redraws one potion and returns true while it is still cooling down. It also returns true for
    /// an Invalid potion and false during a character change, so callers keep or stop their
    /// repeating invoke accordingly. Each call while time remains runs ActivateValue again, so the
    /// effect is reapplied every tick.
    /// </summary>
    public bool UpdateCoolTime(int _idx)
    {
        if (MyLobbyManager.instance.m_bChangeChar)
            return false;

        PotionData kPotionData = GetPotionData(_idx);
        if (true == kPotionData.Invalid)		return true;
        #region default event
        long lRemain = 0, lCool = 0;
        GetCoolTimeInfo(_idx, out lRemain, out lCool);

        // 즉발성 포션은 startTime을 받아서 처리하도록 함.
        float fStartTime = m_fStartTimes[_idx];
        // Adds a second cooldown measured in realtime seconds. A slot whose time has passed is
        // cleared so it stops counting.
        if (fStartTime > 0)
        {
            long lCoolTimeReal = (long)GetPotionData(_idx).PotionCoolTime;
            long lElapsedSeconds = (long)(Time.realtimeSinceStartup - fStartTime);
            if (lElapsedSeconds < lCoolTimeReal)
            {
                lRemain += lCoolTimeReal - lElapsedSeconds;
                lCool += lCoolTimeReal;
            }
            else
            {
                m_fStartTimes[_idx] = 0;
            }

        }

        if (0 < lRemain)
        {
            ActivateValue(_idx);
            m_goAdsIcons[_idx].SetActive(false);
            m_goOnIcons[_idx].SetActive(true);
            m_ActiveEffectAnims[_idx].gameObject.SetActive( true );
            SetButtonEnable(_idx, false);
            ShowCoolTime(_idx, lRemain, lCool);
            return true;
        }

        uint iPotionCount = GetPotionData(_idx).PotionCount;

        // Once no time remains, the potion's effect is reverted before the button is re-enabled.
        DeactivateValue(_idx);
        m_goOnIcons[_idx].SetActive(false);
        SetButtonEnable(_idx, true);
        m_spCooltimeBgs[_idx].gameObject.SetActive(false);
        m_lbCooltimes[_idx].gameObject.SetActive(false);
        m_ActiveEffectAnims[_idx].gameObject.SetActive( false );

        // With no potions and an ad cooldown running, the button stays disabled and counts down
        // against a 300-second total. For example, 120 seconds left draws a fill of 0.4.
        if (iPotionCount <= 0 && 0 < SOLVITIX.AdsMgr.Instance.RemainCoolTime)
        {
            m_goAdsIcons[_idx].SetActive(true);
            SetButtonEnable(_idx, false);
            ShowCoolTime(_idx, (long)SOLVITIX.AdsMgr.Instance.RemainCoolTime, 300);   // 5분이 쿨이니까 300초
        }
        else
        {
            bool on = 0 != iPotionCount;
            m_goOnIcons[_idx].SetActive(on);
            SetHaveCnt(_idx, iPotionCount);
        }
        #endregion
        return false;
    }

    /// <summary>
    /// Polled every half second while auto-heal is on. ClickHp still applies its own state, count
    /// and HP checks.
    /// </summary>
    void UpdateHPPotion()
    {
        if (Hp_Check())
        {
            ClickHp();
        }
    }

    void CancelHp_Invoke()
    {
        if (IsInvoking(UPDATE_HPPOTION_METHOD))
            CancelInvoke(UPDATE_HPPOTION_METHOD);
    }
    void CancelAttack_Invoke()
    {
        if (IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD))
            CancelInvoke(UPDATE_COOLTIME_ATTACK_METHOD);
    }
    void CancelSpeed_Invoke()
    {
        if (IsInvoking(UPDATE_COOLTIME_SPEED_METHOD))
            CancelInvoke(UPDATE_COOLTIME_SPEED_METHOD);
    }
    /// <summary>
    /// Keeps the half-second redraw running while the attack cooldown lasts and replays the buff
    /// once if flagged. At expiry it stops the redraw and the buff effect, hides the toggle when
    /// the player has none left, and otherwise re-applies the toggle so an enabled auto toggle uses
    /// the next potion at once.
    /// </summary>
    public void UpdateCoolTimeAttack()
    {
        if (UpdateCoolTime((int)EPotionCode.ATTACKPOWER))
        {
            if (false == IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD))
            {
                InvokeRepeating(UPDATE_COOLTIME_ATTACK_METHOD, 0.01f, 0.5f);
            }

            SetAttackPowerEff();
        }
        else
        {
            CancelInvoke(UPDATE_COOLTIME_ATTACK_METHOD);
            if (GetPotionData((int)EPotionCode.ATTACKPOWER).PotionCount <= 0)
            {
                AutoPotionActive(m_tgAutoPotion[(int)EPotionCode.ATTACKPOWER], (int)EPotionCode.ATTACKPOWER, false);
                PositionEffect(EPostionEffectCode.FX_POWER_POTION, false);
            }
            else
            {
                PositionEffect(EPostionEffectCode.FX_POWER_POTION, false);
                Click_SetAutoPotion((int)EPotionCode.ATTACKPOWER);

            }
            m_AttackPotion_Flag = false;
        }
    }
    /// <summary>
    /// Starts both cooldown redraws regardless of state. The first tick of each cancels itself when
    /// no cooldown remains.
    /// </summary>
    public void StartCoolTime()
    {
        if (false == IsInvoking(UPDATE_COOLTIME_ATTACK_METHOD))
        {
            InvokeRepeating(UPDATE_COOLTIME_ATTACK_METHOD, 0.01f, 0.5f);
        }

        if (false == IsInvoking(UPDATE_COOLTIME_SPEED_METHOD))
        {
            InvokeRepeating(UPDATE_COOLTIME_SPEED_METHOD, 0.01f, 0.5f);
        }
    }
    /// <summary>
    /// Same cycle as the attack version, but without a visual effect to stop or replay.
    /// </summary>
    public void UpdateCoolTimeSpeed()
    {
        if (UpdateCoolTime((int)EPotionCode.SPEEDUP))
        {
            if (false == IsInvoking(UPDATE_COOLTIME_SPEED_METHOD))
            {
                InvokeRepeating(UPDATE_COOLTIME_SPEED_METHOD, 0.01f, 0.5f);
            }
        }
        else
        {
            CancelInvoke(UPDATE_COOLTIME_SPEED_METHOD);
            if (GetPotionData((int)EPotionCode.SPEEDUP).PotionCount <= 0)
            {
                AutoPotionActive(m_tgAutoPotion[(int)EPotionCode.SPEEDUP], (int)EPotionCode.SPEEDUP, false);
            }
            else
            {
                Click_SetAutoPotion((int)EPotionCode.SPEEDUP);
            }
        }
    }

    /// <summary>
    /// Shows the ad icon and countdown while time remains. Once time is up it hides the icon and
    /// returns false, so the caller can fall back to the normal cooldown redraw.
    /// </summary>
    bool UpdateCoolTimeAds(int _idx, float _remain, float _cool)
    {
        if (_remain > 0)
        {
            SetButtonEnable(_idx, false);
            m_goAdsIcons[_idx].SetActive(true);
            m_goOnIcons[_idx].SetActive(false);
            ShowCoolTime(_idx, (long)_remain, (long)_cool);
            return true;
        }

        m_goAdsIcons[_idx].SetActive(false);
        return false;
    }
    /// <summary>
    /// Detaches itself when the ad cooldown ends, so it runs once more at most and then hands
    /// control back to UpdateCoolTimeAttack.
    /// </summary>
    void OnUpdateCoolTimeAttackAds(float _remain, float _cool)
    {
        if (!UpdateCoolTimeAds((int)EPotionCode.ATTACKPOWER, _remain, _cool))
        {
            SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAttackAds;
            UpdateCoolTimeAttack();
        }
    }
    void OnUpdateCoolTimeSpeedAds(float _remain, float _cool)
    {
        if (!UpdateCoolTimeAds((int)EPotionCode.SPEEDUP, _remain, _cool))
        {
            SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeSpeedAds;
            UpdateCoolTimeSpeed();
        }
    }

    /// <summary>
    /// The fill is the remaining fraction, e.g. 450/600 = 0.75. The font shrinks as the clock gains
    /// fields: 30 under a minute, 24 under an hour, 18 beyond. The text turns red under ten
    /// seconds.
    /// </summary>
    void ShowCoolTime(int _idx, float _remain, float _cool)
    {
        m_spCooltimeBgs[_idx].gameObject.SetActive(true);
        m_spCooltimeBgs[_idx].fillAmount = _remain / _cool;

        m_lbCooltimes[_idx].gameObject.SetActive(true);

		m_lbCooltimes[_idx].text = UI_Menu.SecToStrTimeClock((int)_remain);
		if (_remain < 60)
			m_lbCooltimes[_idx].fontSize = 30;
		else if (_remain < 60*60)
			m_lbCooltimes[_idx].fontSize = 24;	// 분:초
		else
			m_lbCooltimes[_idx].fontSize = 18;	// 시:분:초

        m_lbCooltimes[_idx].color = Color.white;
        if (_remain < 10f)
        {
            m_lbCooltimes[_idx].color = Color.red;
        }
}
    #endregion

    #region util event   
    /// <summary>
    /// The HP badge always stays visible and shows "+" at zero, matching ClickHp's shop shortcut.
    /// Other badges are hidden at zero.
    /// </summary>
    void SetHaveCnt(int _idx, uint _count)
    {
        m_lbHaveCnts[_idx].transform.parent.gameObject.SetActive(true);

        if (_idx == (int)EPotionCode.HP)
        {
            if (_count <= 0)
            {
                m_lbHaveCnts[_idx].text = "+";
            }
            else
            {
                m_lbHaveCnts[_idx].text = _count.ToString();
            }
        }
        else
        {
            m_lbHaveCnts[_idx].text = _count.ToString();

            if (_count <= 0)
            {                
                m_lbHaveCnts[_idx].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-applies the potion through PlayerManager by its item id. UpdateCoolTime calls this on
    /// every tick while time remains.
    /// </summary>
    void ActivateValue(int _idx)
    {
        if (_idx == (int)EPotionCode.HP)
        {
            PlayerManager.instance.UseMyPotion((int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.HEAL));
        }
        else if (_idx == (int)EPotionCode.ATTACKPOWER)
        {
            PlayerManager.instance.UseMyPotion((int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK));
        }
        else if (_idx == (int)EPotionCode.SPEEDUP)
        {
            PlayerManager.instance.UseMyPotion((int)UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED));
        }
    }
    /// <summary>
    /// Reverting speed restores timeScale to 1 only when no last-attack event is running and no
    /// Talk UI is open, so a slowdown set elsewhere is left intact.
    /// </summary>
    void DeactivateValue(int _idx)
    {
        if (UI_Menu.GetCurrPlayerInfo().playerCharBase == null)
        {
            return;
        }
        if (_idx == (int)EPotionCode.ATTACKPOWER)
        {
            UI_Menu.GetCurrPlayerInfo().playerCharBase.damageCalculationData.fPHYSICAL_ATTACK_MULTI = 0.0f;
        }
        else if (_idx == (int)EPotionCode.SPEEDUP)
        {
            if (false == InGameManager.instance.m_lastAtkEvent)
            {
                if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Talk) == null)
                    Time.timeScale = 1.0f;
            }
        }
    }



    /// <summary>
    /// Hidden buttons are left untouched.
    /// </summary>
    void SetButtonEnable(int _idx, bool _enable)
    {
        if (m_uiButtons[_idx] != null && m_uiButtons[_idx].gameObject.activeSelf == true)
        {
            m_uiButtons[_idx].isEnabled = _enable;
        }
    }
    /// <summary>
    /// Skips null objects and avoids calling SetActive when the state already matches.
    /// </summary>
    private void GameObjectActive(GameObject kGameObject, bool kActive)
    {
        if (kGameObject == null) return;

        if (kGameObject.activeSelf != kActive)
            kGameObject.SetActive(kActive);
    }
    /// <summary>
    /// Disabling also hides the cooldown overlay. Enabling leaves it for the next cooldown redraw
    /// to restore.
    /// </summary>
    public void PotionButtonEnable(int PotionkIndex, bool kEnable)
    {
        GameObjectActive(m_goOnIcons[PotionkIndex], kEnable);
        GameObjectActive(m_tgAutoPotion[PotionkIndex].gameObject, kEnable);

        if (!kEnable)
        {
            GameObjectActive(m_spCooltimeBgs[PotionkIndex].gameObject, kEnable);
            GameObjectActive(m_lbCooltimes[PotionkIndex].gameObject, kEnable);
        }

        SetButtonEnable(PotionkIndex, kEnable);
    }
    #endregion

    #region public method
    /// <summary>
    /// Outside PvP, activation restores the saved toggle states, redraws the HP button and restarts
    /// both cooldown redraws, replaying the attack buff once. Deactivation stops every coroutine
    /// and repeating invoke. In PvP, the attack and speed effects are always reverted.
    /// </summary>
    public void SetActive(bool _active)
    {
        gameObject.SetActive(_active);

        if (_active)
        {
            if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_PVP)
            {
                m_tgAutoPotion[(int)EPotionCode.HP].value = MainManager.instance.m_HpPotionState == eTOGGLESTATE.PLAYABLE ? true : false;
                m_tgAutoPotion[(int)EPotionCode.ATTACKPOWER].value = MainManager.instance.m_AttackPotionState == eTOGGLESTATE.PLAYABLE ? true : false;
                m_tgAutoPotion[(int)EPotionCode.SPEEDUP].value = MainManager.instance.m_SpeedPotionState == eTOGGLESTATE.PLAYABLE ? true : false;

                RefreshPotionHP();

                m_AttackPotion_Flag = true;
                UpdateCoolTimeSpeed();
                UpdateCoolTimeAttack();
            }
        }
        else
        {
            StopAllCoroutines();
            CancelHp_Invoke();
            CancelAttack_Invoke();
            CancelSpeed_Invoke();
        }

        if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
        {
            DeactivateValue((int)EPotionCode.ATTACKPOWER);
            DeactivateValue((int)EPotionCode.SPEEDUP);
        }
    }
    /// <summary>
    /// Called after a potion count changes. It updates the badge and redraws the matching button.
    /// Attack also re-arms the buff replay.
    /// </summary>
    public void Refresh(PotionData.ePOTION_KIND _etype)
    {
        switch (_etype)
        {
            case PotionData.ePOTION_KIND.HEAL:
                SetHaveCnt((int)EPotionCode.HP, GetPotionData((int)EPotionCode.HP).PotionCount);
                RefreshPotionHP();
                break;
            case PotionData.ePOTION_KIND.ATTACK:
                SetHaveCnt((int)EPotionCode.ATTACKPOWER, GetPotionData((int)EPotionCode.ATTACKPOWER).PotionCount);
                m_AttackPotion_Flag = true;
                UpdateCoolTimeAttack();
                break;
            case PotionData.ePOTION_KIND.GAME_SPEED:
                SetHaveCnt((int)EPotionCode.SPEEDUP, GetPotionData((int)EPotionCode.SPEEDUP).PotionCount);
                UpdateCoolTimeSpeed();
                break;
        }
    }
    /// <summary>
    /// Shows the auto toggle for a potion the player holds. Potion code 2 maps to button 1, code 3
    /// to button 2, and any other code to button 0. Nothing happens when the count is zero.
    /// </summary>
    public void AutoPotionActive(int nPotionCode)
    {
        PlayerManager kPM = PlayerManager.instance;
        PlayerInfo kPlayerInfo = kPM.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        PotionData kPotionData = kPlayerInfo.myPotionDic[nPotionCode];

        uint nPotionCount = kPotionData.PotionCount;
        if (nPotionCount <= 0)
        {
            return;
        }

        InGameManager kInGameM = InGameManager.instance;
        UI_PotionButtons kUIPotionButtons = kInGameM.m_uiPotionButtons;
        int nPotionButtonIndex = 0;
        switch (nPotionCode)
        {
            case 2:
                nPotionButtonIndex = 1;
                break;
            case 3:
                nPotionButtonIndex = 2;
                break;
        }

        AutoPotionActive(m_tgAutoPotion[nPotionButtonIndex], nPotionButtonIndex, true);
    }

    /// <summary>
    /// Treats a running cooldown redraw as proof that the potion is active. It then adds a fixed
    /// bonus to the caller's ratio: 0.5 for attack and 0.25 for speed. For example, a ratio of 0.1
    /// becomes 0.6 during an attack potion.
    /// </summary>
    public bool IsUsingUpPoion(PotionData.ePOTION_KIND ePotionKind, ref float fEffectRatio)
    {
        float fPotionEffectMax = 0.0f;
        string sPotionMethodName = string.Empty;
        bool bIsUsingPotion = false;
        int nPotionCode = 0;
        float fPotionEffect = 0.0f;
        switch (ePotionKind)
        {
            case PotionData.ePOTION_KIND.ATTACK:
                sPotionMethodName = UPDATE_COOLTIME_ATTACK_METHOD;
                nPotionCode = m_nAttackUpPotionCode;
                fPotionEffectMax = 0.5f;//노력스킬의 포션적용은 0.5가 최대
                break;
            case PotionData.ePOTION_KIND.GAME_SPEED:
                sPotionMethodName = UPDATE_COOLTIME_SPEED_METHOD;
                nPotionCode = m_nSpeedUpPotionCode;
                fPotionEffectMax = 0.25f;//노력스킬의 포션적용은 0.25f가 최대
                break;
        }
        
        bIsUsingPotion = IsInvoking(sPotionMethodName);
        if (!bIsUsingPotion)
        {            
            return false;
        }

        fPotionEffect = fPotionEffectMax;
        fEffectRatio += fPotionEffect;
        return true;
    }

    public void SetActivePotionUi(EPotionCode ePotionCode, bool bActive)
    {
        m_uiButtons[(int)ePotionCode].gameObject.SetActive(bActive);
    }
    #endregion
}
