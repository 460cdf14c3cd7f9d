/*
 * Title screen UI that picks a login path. Awake caches the title background, touch area and login
 * popup buttons, hides the touch area, guest button and popup, and wires the click handlers. Start
 * then calls SetLoginPopup. That method shows the login popup, or, when a saved ID exists,
 * restores the saved login type and sends a login request with that ID. Guest login builds an ID
 * from the device identifier plus MakeTimeChar's text, sends it, then saves it.
 */
using System.CodeDom.Compiler;
using System;
using UnityEngine;
using Facebook.Unity;

public class UI_Title : BaseScene
{
    private long m_lID;

    private TweenAlpha m_taTitle;
    private UIButton m_btTouch;
    private UILabel m_lbTouch;

    private Transform m_trLoginPopup;
    private UIButton m_btLogin;
    private UIButton m_btGuestLogin;
    private string m_strID = string.Empty;

    void Awake()
    {
        m_taTitle = transform.FindChild("bg").GetComponent<TweenAlpha>();
        m_taTitle.gameObject.SetActive(true);

        m_btTouch = transform.FindChild("Bt_TouchArea").GetComponent<UIButton>();
        m_lbTouch = m_btTouch.transform.FindChild("Label").GetComponent<UILabel>();
        m_lbTouch.text = CDataManager.m_LocalText["touch_screen"];
        m_btTouch.gameObject.SetActive(false);

        m_trLoginPopup = transform.FindChild("UI_LoginPopup");
        m_btLogin = m_trLoginPopup.FindChild("Bt_Login").GetComponent<UIButton>();
        m_btGuestLogin = m_trLoginPopup.FindChild("Bt_GuestLogin").GetComponent<UIButton>();
        m_btGuestLogin.gameObject.SetActive(false);
        m_trLoginPopup.gameObject.SetActive(false);

        // EventDelegate.Set replaces any existing handlers on each button rather than adding to
        // them.
        EventDelegate.Set(m_btTouch.onClick, () => { ClickTouchArea(); });
        EventDelegate.Set(m_btLogin.onClick, () => { ClickGoogleLogin(); });
        EventDelegate.Set(m_btGuestLogin.onClick, () => { ClickGuestLogin(); });
    }

    // Use this for initialization
    void Start()
    {
        // Both branches end in SetLoginPopup; only a run without a saved ID also starts the title
        // music and shows the background.
        if (IsExistUserInfo())
        {
            SetLoginPopup();
        }
        else
        {
            SoundManager.instance.PlayMusic("Title_Music");
            m_taTitle.gameObject.SetActive(true);
            SetLoginPopup();
        }
    }

    void OnDestroy()
    {
        // Leaving this scene tells SceneManager to tear it down.
        SceneManager.instance.DestroyScene();
    }

    public void ReceiveLogin()
    {
        TitleManager.instance.SetLogIn();
    }

    void SetButtonActive(bool bActive)
    {
        if (bActive)
        {
            // Only a change from Disabled to Normal or back is applied, with the collider toggled
            // to match so clicks follow the visual state; hover or pressed states are left alone.
            if (m_btLogin.state == UIButtonColor.State.Disabled)
            {
                m_btLogin.SetState(UIButtonColor.State.Normal, true);
                m_btLogin.GetComponent<Collider>().enabled = true;
            }
        }
        else if (!bActive && m_btLogin.state == UIButtonColor.State.Normal)
        {
            m_btLogin.SetState(UIButtonColor.State.Disabled, true);
            m_btLogin.GetComponent<Collider>().enabled = false;
        }
    }

    void ShowDoReadyPopup()
    {
        PopupManager.instance.ShowPopupOneButton("지금은 사용할 수 없는 기능입니다.", CDataManager.m_LocalText["ok"], null);
    }

    // 기존 사용자 존재 여부 체크
    private bool IsExistUserInfo()
    {
        string strID = string.Empty;

        if (PlayerPrefs.HasKey("ID"))
        {
            strID = PlayerPrefs.GetString("ID");

            // Side effect: the saved ID is cached in m_strID for the login request in
            // SetLoginPopup.
            m_strID = strID;

            return true;
        }

        return false;
    }

    // 마지막 로그인 타입 받아오기.
    void LoadLogInType()
    {
        string strKey = "LoginType";

        // 기존 로그인 타입이 존재할 경우.
        if (PlayerPrefs.HasKey(strKey))
        {
            // Enum.Parse throws ArgumentException if the saved text is not a member name of
            // eLOGIN_TYPE.
            MainManager.instance.m_LastLogInType = (eLOGIN_TYPE)Enum.Parse(typeof(eLOGIN_TYPE), PlayerPrefs.GetString(strKey));
        }
        else // 로그인 타입이 없을 경우.
        {
            // Without a saved type the account-change flag is also cleared.
            MainManager.instance.m_LastLogInType = eLOGIN_TYPE.NONE;
            NetworkManager.instance.m_bChangeAccount = false;
        }
    }

    private eLOGIN_TYPE GetLogInType()
    {
        return MainManager.instance.m_LastLogInType;
    }

    // 로그인 UI 설정
    void SetLoginPopup()
    {
        m_btTouch.gameObject.SetActive(false);
        

        // 기존 사용자 정보가 없는 경우 OR 게스트 -> 구글 연동으로 넘어온 경우      =>      로그인 팝업 띄우기
        if (!IsExistUserInfo() || MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
        {
            // A guest-to-Google link forces the popup even with a saved ID, and the type is reset
            // to NONE before the popup opens.
            MainManager.instance.m_LastLogInType = eLOGIN_TYPE.NONE;
            NetworkManager.instance.m_bChangeAccount = false;
            m_trLoginPopup.gameObject.SetActive(true);
        }
        // 기존 사용자 정보가 있을 경우     =>      바로 서버에 로그인 패킷 보내기
        else if (IsExistUserInfo())
        {
            // The saved type is loaded before the login request; m_strID was filled by the
            // IsExistUserInfo call above.
            LoadLogInType();
            m_btTouch.gameObject.SetActive(false);
            NetworkManager.instance.networkSender.SendLogin(m_strID, "NONE");
        }
    }

    // 터치시 구글 로그인
    void ClickTouchArea()
    {
        // Tapping the touch area starts the same Google login as the popup button, without hiding
        // the area first.
        NetworkManager.instance.GoogleLogIn();
    }

    //! 구글 로그인
    void ClickGoogleLogin()
    {
        m_btTouch.gameObject.SetActive(false);
        NetworkManager.instance.GoogleLogIn();
    }

    //! 게스트 로그인
    void ClickGuestLogin()
    {
        string strID = SystemInfo.deviceUniqueIdentifier + NetworkManager.instance.MakeTimeChar();
        NetworkManager.instance.networkSender.SendLogin(strID, "NONE");
        NetworkManager.instance.SaveID(strID, eLOGIN_TYPE.GUEST);
    }

    //! 유니티 인트로 무비재생 => 현재 인트로무비 떼어냄, 사용안함.
    void PlayIntro()
    {
        Handheld.PlayFullScreenMovie("Sequence 01_5.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    /// <summary>
    /// Sets range, duration and style, then ResetToBeginning and PlayForward restart the tween from
    /// fFrom instead of continuing from its current point.
    /// </summary>
    void SetTweenAlpha(TweenAlpha tweenAlpha, float fFrom, float fTo, float fDuration, UITweener.Style style)
    {
        tweenAlpha.from = fFrom;
        tweenAlpha.to = fTo;
        tweenAlpha.duration = fDuration;
        tweenAlpha.style = style;

        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }
}
