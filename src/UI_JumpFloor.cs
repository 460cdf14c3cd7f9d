/*
 * Runs the floor-jump popup, where the player picks a target floor between the current floor and a
 * cap derived from the rebirth floor, then pays rebirth stones to jump there. Show computes the
 * cap and either refuses with a message or resets the popup and plays its scale tween. The minus
 * and plus buttons, their hold-to-repeat in Update, and the slider all go through
 * SetSelectedFloorValue to recompute cost and OK state. The m_bChangedByButton flag is shared by
 * the button path and SlideValue, so a slider value set by code is not converted back into a
 * floor. ClickOK sends the jump request only when the cost is affordable and the floor differs.
 */
using UnityEngine;
using System;

public class UI_JumpFloor : BaseUIComponent
{
    #region member variables

    /// <summary>
    /// Seconds a minus or plus button must stay pressed before auto-repeat starts.
    /// </summary>
    private const int BUTTON_HOLD_DELAY_TIME = 1;
    /// <summary>
    /// During a hold, one floor step happens every this many Update frames.
    /// </summary>
    private const int REFRESH_DELAY_TIME = 5;

    private Transform panalObj;
    private GameObject gammaObj;

    private Camera m_uiCam = null;
    private Collider m_okCol;

    private PlayerInfo m_PlayerInfo;
    private Action m_onCallbackClose;
    private TweenScale m_TweenScale;
    private UILabel m_LbNoti;
    private UILabel m_LbMinFloor;
    private UILabel m_LbMaxFloor;
    private UILabel m_LbSelectedFloor;
    private UILabel m_LbPayRebirthStone;
    private UISprite m_spOK;
    private UIButton m_BtnOK;

    private GameObject m_objFloorDec;
    private GameObject m_objFloorInc;
    private UIButton m_btFloorDec;
    private UIButton m_btFloorInc;
    private UISlider m_slFloor;
    /// <summary>
    /// Frame counter for hold auto-repeat. It is shared by both buttons and reset to zero on any
    /// release.
    /// </summary>
    private long m_FrameDelay;
    private bool m_bPressDecBtn = false;
    private bool m_bHoldDecBtn = false;
    private bool m_bPressIncBtn = false;
    private bool m_bHoldIncBtn = false;
    /// <summary>
    /// DateTime ticks taken when either floor button was last pressed down. bHoldButtonByTime
    /// measures from this value.
    /// </summary>
    private long m_PressingTime = 0;

    /// <summary>
    /// Upper limit of the selectable floor, set in Show. It is stored as a float so the slider
    /// ratio math stays in floating point.
    /// </summary>
    private float m_MaxFloor;
    private float m_CurSelectedFloor;
    private int m_PayRebirthStone;
    private bool m_bCanJump;
    /// <summary>
    /// True while the slider value is being set by code rather than dragged, so the next SlideValue
    /// call skips recomputing the floor.
    /// </summary>
    private bool m_bChangedByButton;
    #endregion

    void Awake()
    {
        // The popup reads its player data once here. Show, the clamps and the cost checks all use
        // this cached reference.
        m_PlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        panalObj = transform.FindChild("Panel");
        gammaObj = transform.FindChild("Gamma").gameObject;
        m_uiCam = transform.parent.FindChild("Camera").GetComponent<Camera>();
        m_TweenScale = UI_Menu.GetTweener<TweenScale>(panalObj);

        UILabel title = transform.FindChild("Panel/UI_Popup/Bg/Lb_Title").GetComponent<UILabel>();
        UILabel selectFloor = transform.FindChild("Panel/UI_Popup/UI_Contents/Lb_SelectFloor").GetComponent<UILabel>();
        UILabel selectNotice = transform.FindChild("Panel/UI_Popup/UI_Contents/Lb_SelectNotice").GetComponent<UILabel>();
        UILabel lastNotice = transform.FindChild("Panel/UI_Popup/UI_Contents/Lb_NoticeBtn").GetComponent<UILabel>();

        m_LbNoti = transform.FindChild("Panel/UI_Popup/UI_Contents/Lb_Notice").GetComponent<UILabel>();
        m_LbMinFloor = transform.FindChild("Panel/UI_Popup/UI_SlideBar/lb_Floor1").GetComponent<UILabel>();
        m_LbMaxFloor = transform.FindChild("Panel/UI_Popup/UI_SlideBar/lb_FloorMax").GetComponent<UILabel>();
        m_LbSelectedFloor = transform.FindChild("Panel/UI_Popup/UI_Contents/Sp_FloorBg/Lb_Floor").GetComponent<UILabel>();
        m_LbPayRebirthStone = transform.FindChild("Panel/UI_Popup/UI_Contents/UI_Cash/Lb_Cash").GetComponent<UILabel>();
        m_spOK = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_Ok").GetComponent<UISprite>();
        m_BtnOK = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_Ok").GetComponent<UIButton>();
        m_okCol = m_BtnOK.GetComponent<Collider>();

        UIButton cancel = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_Cancel").GetComponent<UIButton>();
        UIButton Close = transform.FindChild("Panel/Bt_Close").GetComponent<UIButton>();
        // OK sends the jump request. Cancel and the close button both go through ClickCancel, so
        // they share Hide and the stored close callback.
        EventDelegate.Set(m_BtnOK.onClick, () => {ClickOK(); });
        EventDelegate.Set(cancel.onClick, () => { ClickCancel(); });
        EventDelegate.Set(Close.onClick, () => { ClickCancel(); });

        UILabel LbOK = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_Ok/Lb_Ok").GetComponent<UILabel>();
        UILabel LbCancel = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_Cancel/Lb_Cancel").GetComponent<UILabel>();

        //- Floor Slider
        m_btFloorDec = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_minus").GetComponent<UIButton>();
        m_btFloorInc = transform.FindChild("Panel/UI_Popup/UI_Buttons/Btn_plus").GetComponent<UIButton>();

        m_objFloorDec = m_btFloorDec.transform.gameObject;
        // onPress fires on press and on release, which lets the handlers start and stop the hold
        // auto-repeat.
        UIEventListener.Get(m_objFloorDec).onPress += PressFloorDecrease;
        m_objFloorInc = m_btFloorInc.transform.gameObject;
        UIEventListener.Get(m_objFloorInc).onPress += PressFloorIncrease;

        // Starts true, so the first slider onChange does not overwrite the floor chosen in code.
        m_bChangedByButton = true;
        m_slFloor = transform.FindChild("Panel/UI_Popup/UI_SlideBar").GetComponent<UISlider>();
        EventDelegate.Set(m_slFloor.onChange, () => { SlideValue(); });

        //- titles
        title.text = CDataManager.m_LocalText["floor_jumping"];
        selectFloor.text = CDataManager.m_LocalText["msg_selectfloor"];
        selectNotice.text = CDataManager.m_LocalText["msg_how_arrow"];
        lastNotice.text = CDataManager.m_LocalText["msg_how_button"];
        LbOK.text = CDataManager.m_LocalText["ok"];
        LbCancel.text = CDataManager.m_LocalText["cancel"];

        // The popup stays hidden until Show activates it.
        this.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    /// <summary>
    /// Subtracts the press timestamp from the current ticks and reports true once the Seconds part
    /// of the elapsed span reaches BUTTON_HOLD_DELAY_TIME.
    /// </summary>
    private bool bHoldButtonByTime()
    {
        long heldTicks; 
        heldTicks = System.DateTime.Now.Ticks - m_PressingTime;
        TimeSpan duration = new TimeSpan(heldTicks);
        if(duration.Seconds >= BUTTON_HOLD_DELAY_TIME)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        // Below rebirth floor 1000, hold auto-repeat and the slider-drag detection below never
        // run.
        if (m_PlayerInfo.m_lRebirthFloor < 1000L)
        {
            return;
        }

        // A click on a collider tagged JumpFloorArr, cast from the UI camera, clears the flag so
        // that SlideValue turns later drag changes into a floor.
        if(Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = m_uiCam.ScreenPointToRay(Input.mousePosition);
            bool isHit = Physics.Raycast(ray.origin, ray.direction, out hit, 10f);

            if(isHit && hit.collider.CompareTag("JumpFloorArr"))
            {
                m_bChangedByButton = false;
            }

        }
        if(Input.GetMouseButtonUp(0))
        {
            // Releasing the mouse sets the flag again, so slider changes made by code are ignored
            // until the next drag.
            m_bChangedByButton = true;
        }
        // Auto-repeat begins only after the button has been held for the delay. It then steps
        // every REFRESH_DELAY_TIME frames, for example on frames 5, 10, 15.
        if(m_bPressDecBtn && !m_bHoldDecBtn && bHoldButtonByTime())
        {
            m_bHoldDecBtn = true;
        }
        if(m_bHoldDecBtn)
        {
            ++m_FrameDelay;
            if(m_FrameDelay % REFRESH_DELAY_TIME == 0)
            {
                SetCurSelectedFloor(false);
            }
        }

        if(m_bPressIncBtn && !m_bHoldIncBtn && bHoldButtonByTime())
        {
            m_bHoldIncBtn = true;
        }
        if(m_bHoldIncBtn)
        {
            ++m_FrameDelay;
            if(m_FrameDelay % REFRESH_DELAY_TIME == 0)
            {
                SetCurSelectedFloor(true);
            }
        }

    }

    /// <summary>
    /// On press, steps one floor at once and records the press time. On release, stops the hold and
    /// resets the shared frame counter.
    /// </summary>
    void PressFloorDecrease(GameObject _obj, bool isPressed)
    {
        m_bPressDecBtn = isPressed;
        if(!m_bPressDecBtn)
        {
            m_bHoldDecBtn = false;
            m_FrameDelay = 0;
        }
        else
        {
            m_PressingTime = System.DateTime.Now.Ticks;
            SetCurSelectedFloor(false);
        }
    }
    void PressFloorIncrease(GameObject _obj, bool isPressed)
    {
        m_bPressIncBtn = isPressed;
        if(!m_bPressIncBtn)
        {
            m_bHoldIncBtn = false;
            m_FrameDelay = 0;
        }
        else
        {
            m_PressingTime = System.DateTime.Now.Ticks;
            SetCurSelectedFloor(true);
        }
    }
    void ClickFloorDecrease()
    {
        SetCurSelectedFloor(false);
    }

    void ClickFloorIncrease()
    {
        SetCurSelectedFloor(true);
    }

    /// <summary>
    /// Steps the selection by one floor and clamps it to the range from the current floor to
    /// m_MaxFloor. It then moves the slider to match and refreshes cost and OK state.
    /// </summary>
    void SetCurSelectedFloor(bool isIncrease)
    {
        // Set before the slider value is written, so the onChange-driven SlideValue leaves
        // m_CurSelectedFloor alone.
        m_bChangedByButton = true;
        if (isIncrease == false)
        {
            --m_CurSelectedFloor;
            if (m_CurSelectedFloor <= m_PlayerInfo.m_CurFloor)
            {
                m_CurSelectedFloor = m_PlayerInfo.m_CurFloor;
            }
        }
        else
        {
            ++m_CurSelectedFloor;
            if (m_CurSelectedFloor >= m_MaxFloor)
            {
                m_CurSelectedFloor = m_MaxFloor;
            }
        }
        // Maps the floor to a 0..1 slider position. For example, current 100, max 800 and selected
        // 170 give 70 / 700 = 0.1.
        m_slFloor.value = (m_CurSelectedFloor - m_PlayerInfo.m_CurFloor) / (m_MaxFloor - m_PlayerInfo.m_CurFloor);
        SetSelectedFloorValue();
    }

    void SetSelectedFloorValue()
    {
        m_LbSelectedFloor.text = m_CurSelectedFloor.ToString();
        // Costs one stone per started group of ten floors above the current floor, plus one. For
        // example, 25 floors gives (int)2.5 + 1 = 3.
        m_PayRebirthStone = (int)((m_CurSelectedFloor - m_PlayerInfo.m_CurFloor) / 10.0f) + 1;
        // When stones are short, the OK collider is disabled so the button cannot be clicked. The
        // two color helpers use the same comparison.
        if (m_PlayerInfo.RebirthStone < m_PayRebirthStone)
        {
            m_bCanJump = false;
            m_okCol.enabled = false;
        }
        else
        {
            m_bCanJump = true;
            m_okCol.enabled = true;
        }
        m_LbPayRebirthStone.color = GetPayRebirthStoneColor();
        m_LbPayRebirthStone.text = m_PayRebirthStone.ToString();
        m_spOK.color = GetOKButtonColor();
    }

    /// <summary>
    /// Converts a dragged slider position back into a whole floor. For example, 0.25 with current
    /// 100 and max 800 gives (int)(0.25 * 700) + 100 = 275. A code-driven change only consumes the
    /// flag.
    /// </summary>
    void SlideValue()
    {
        if(!m_bChangedByButton)
        {
            m_CurSelectedFloor = (int)(m_slFloor.value * (m_MaxFloor - m_PlayerInfo.m_CurFloor)) + m_PlayerInfo.m_CurFloor;
            if (m_CurSelectedFloor < m_PlayerInfo.m_CurFloor)
            {
                m_CurSelectedFloor = m_PlayerInfo.m_CurFloor;
            }
            SetSelectedFloorValue();
        }
        else
        {
            m_bChangedByButton = false;
        }
    }

    /// <summary>
    /// Repeats the stone check and rejects a jump to the floor the player is already on before
    /// sending the target floor to the server.
    /// </summary>
    void ClickOK()
    {
        if (m_PlayerInfo.RebirthStone < m_PayRebirthStone)
        {
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["notEnoughRebirthStone"], null);
        }
        else
        {
            if (m_CurSelectedFloor == m_PlayerInfo.m_CurFloor)
            {
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["err_msg_same_floor"], null);
            }
            else
            {
                NetworkManager.instance.networkSender.SendJumpStageFloor((int)m_CurSelectedFloor);
            }
        }

    }

    void ClickCancel()
    {
        Hide(m_onCallbackClose);
    }

    Color GetPayRebirthStoneColor()
    {
        Color color = new Color();

        // Label color: one fixed color when the cost exceeds the player's stones, another
        // otherwise.
        if (m_PlayerInfo.RebirthStone < m_PayRebirthStone) //구매 불가
        {
            color.r = 182 / 255.0f;
            color.g = 26 / 255.0f;
            color.b = 0 / 255.0f;
        }
        else
        {
            color.r = 206 / 255.0f;
            color.g = 206 / 255.0f;
            color.b = 206 / 255.0f;
        }
        color.a = 1.0f;
        return color;
    }

    Color GetOKButtonColor()
    {
        Color color = new Color();

        // OK sprite tint uses the same affordability test as the cost label.
        if (m_PlayerInfo.RebirthStone < m_PayRebirthStone) //구매 불가
        {
            color.r = 158 / 255.0f;
            color.g = 158 / 255.0f;
            color.b = 158 / 255.0f;

        }
        else
        {
            color.r = 131 / 255.0f;
            color.g = 21 / 255.0f;
            color.b = 3 / 255.0f;
        }
        color.a = 1.0f;
        return color;
    }

    /// <summary>
    /// Computes the cap and refuses the jump if the rebirth floor is under 500 or the current floor
    /// already reaches the cap. Otherwise it resets the selection, the labels, the slider and the
    /// hold state, then plays the open tween.
    /// </summary>
    public void Show(Action _onClose)
    {
        PlayerInfo myPlayerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];

        AttributeAffect jumpRatio = myPlayerInfo.GetAttributeAffect(EAttributeAffect.JUMPFLOOR_MAXRATIO_ADD);
        float ratio = (float)jumpRatio.Value * 0.01f;

        // Cap is the rebirth floor times 0.7 plus the attribute percentage. For example, rebirth
        // floor 1000 with value 10 gives (int)(1000 * 0.8) = 800.
        m_MaxFloor = (int)(m_PlayerInfo.m_lRebirthFloor * (0.7f + ratio));
        this.gameObject.SetActive(true);

        // In both refusal branches the component's GameObject remains active while only the panel
        // and gamma objects are hidden, and a message popup is shown instead.
        if (m_PlayerInfo.m_lRebirthFloor < 500L)
        {
            panalObj.gameObject.SetActive(false);
            gammaObj.SetActive(false);
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["limit_jump_floor"], null);
        }
        else if (m_PlayerInfo.m_CurFloor >= m_MaxFloor)
        {
            panalObj.gameObject.SetActive(false);
            gammaObj.SetActive(false);
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["err_msg_over_req_jumpfloor"], null);
        }
        else
        {
            // The slowed time scale set here is undone in Hide.
            InGameManager.instance.SlowTimeScale(true);
            panalObj.gameObject.SetActive(true);
            gammaObj.SetActive(true);
            m_onCallbackClose = _onClose;

            // The selection always starts at the current floor, so the equality branch below is
            // the one taken and the cost shows as zero.
            m_CurSelectedFloor = m_PlayerInfo.m_CurFloor;

            m_LbSelectedFloor.text = m_CurSelectedFloor.ToString();
            m_LbMinFloor.text = m_PlayerInfo.m_CurFloor + CDataManager.m_LocalText["floor"];
            m_LbMaxFloor.text = m_MaxFloor + CDataManager.m_LocalText["floor"];

            if (m_CurSelectedFloor == m_PlayerInfo.m_CurFloor)
            {
                m_LbPayRebirthStone.color = GetPayRebirthStoneColor();
                m_LbPayRebirthStone.text = "0";
            }
            else
            {
                SetSelectedFloorValue();
            }

            m_spOK.color = GetOKButtonColor();
            m_slFloor.value = 0.0f;
            m_LbNoti.text = CDataManager.m_LocalText["msg_limit_jumpfloor"];

            m_bPressDecBtn = false;
            m_bPressIncBtn = false;
            m_bHoldIncBtn = false;
            m_bHoldDecBtn = false;
            m_FrameDelay = 0;
            // Scale starts at zero and is forced to one when the tween finishes.
            m_TweenScale.transform.localScale = Vector3.zero;
            UI_Menu.PlayTweenScale(m_TweenScale, delegate()
            {
                m_TweenScale.transform.localScale = Vector3.one;
            });
        }
    }

    /// <summary>
    /// Restores the time scale even when the popup is already inactive, then deactivates it and
    /// invokes the callback only if it was active.
    /// </summary>
    public void Hide(Action _onFinish = null)
    {
        InGameManager.instance.SlowTimeScale(false);

        if (!this.gameObject.activeSelf)
        {
            return;
        }
        this.gameObject.SetActive(false);

        if (_onFinish != null)
        {
            _onFinish();
        }
    }
}
