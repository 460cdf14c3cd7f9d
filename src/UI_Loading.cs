/*
 * Controls the loading screen: a random tip, an optional saving message, a background chosen by
 * whether a rebirth is starting and by the player's job, a scale tween on the background when
 * shown, and fade-in or fade-out overlay sprites. Initialize must run before the other methods,
 * because it detaches the object from its parent and caches every child reference they use.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Loading : BaseUIComponent
{
    #region member variables

    private GameObject m_goBackground;

    private GameObject m_goBackground_w;
    private GameObject m_goBackground_m;

    private UILabel m_lbText;
    private UILabel m_lbSaveText;
    private UISprite m_spFadeOut;
    private TweenAlpha m_twAlphaOut;

    private UISprite m_spFadeIn;
    private TweenAlpha m_twAlphaIn;
    private TweenScale m_twScale;
    /// <summary>
    /// Fade states used by SetFade. Only IN and OUT have a case there.
    /// </summary>
    public eSTATE m_FadeState;
    private readonly float m_fDelay = 0.2f;
    private readonly float m_fDuration = 1.0f;
    private Dictionary<eSTATE, System.Action> m_dicCallback = new Dictionary<eSTATE, System.Action>();
    #endregion

    public enum eSTATE
    {
        IN,
        OUT,
        DARK,
    }

    void Awake()
    {
    }

    void OnEnable()
    {
    }

    public void Initialize()
    {
        Transform transform = base.transform;
        // Detaching to the scene root keeps the loading screen independent of its former parent's
        // lifetime.
        transform.parent = null;
        m_goBackground = transform.FindChild("background").gameObject;
        m_twScale = m_goBackground.GetComponent<TweenScale>();
        
        m_goBackground_m = transform.FindChild("background_M").gameObject;
        m_goBackground_w = transform.FindChild("background_W").gameObject;

        
        m_lbText = transform.FindChild("Label").GetComponent<UILabel>();
        m_lbText.text = string.Empty;

        m_lbSaveText = transform.FindChild("SaveLabel").GetComponent<UILabel>();
        m_lbSaveText.text = string.Empty;
        

        m_spFadeOut = transform.FindChild("UI_Fades/Sp_FadeOut").GetComponent<UISprite>();
        m_twAlphaOut = m_spFadeOut.GetComponent<TweenAlpha>();
        // Both fade overlays start hidden until SetFade or one of the SetActive fade methods turns
        // one on.
        m_spFadeOut.gameObject.SetActive(false);

        m_spFadeIn = transform.FindChild("UI_Fades/Sp_FadeIn").GetComponent<UISprite>();
        m_twAlphaIn = m_spFadeIn.GetComponent<TweenAlpha>();
        m_spFadeIn.gameObject.SetActive(false);
    }

    public void LoadingSetGameObjectInit()
    {
        if (CDataManager.m_TextLoadingTips != null)
        {
            // The tip and save labels change only when the tip list exists. Otherwise they keep
            // whatever text they already had.
            m_lbText.text = CDataManager.m_TextLoadingTips[Random.Range(0, CDataManager.m_TextLoadingTips.Count - 1)];

            // 타이틀에서 저장중 메세지 뿌리지 않도록 수정
            if(!TitleManager.instance.m_bFromTitle)
            {
                m_lbSaveText.text = CDataManager.m_LocalText["loading_save"];
            }
            else
            {
                m_lbSaveText.text = string.Empty;
            }
        }

        // The generic background is used unless a rebirth is starting. In that case warriors and
        // wizards get their own backgrounds, and any other job falls back to the generic one.
        if (InGameManager.instance.m_bRebirthStart == false)
        {
            m_goBackground.SetActive(true);
            m_goBackground_m.SetActive(false);
            m_goBackground_w.SetActive(false);
        }
        else
        {
            if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].jobType == eCharacter.eWarrior)
            {
                m_goBackground.SetActive(false);
                m_goBackground_m.SetActive(false);
                m_goBackground_w.SetActive(true);
            }
            else if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].jobType == eCharacter.eWizard)
            {
                m_goBackground.SetActive(false);
                m_goBackground_m.SetActive(true);
                m_goBackground_w.SetActive(false);
            }
            else
            {
                m_goBackground.SetActive(true);
                m_goBackground_m.SetActive(false);
                m_goBackground_w.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Changes the GameObject's active state only when it differs. The background scale tween
    /// replays every time this is called with true, even if the object was already active.
    /// </summary>
    public void SetActive(bool bActive)
    {
        if(this.gameObject.activeSelf != bActive)
        {
            this.gameObject.SetActive(bActive);
        }

        if (bActive)
        {
            UI_Menu.PlayTweenScale(m_twScale);
        }
    }

    public void SetValue(float fCurrentValue, float fMaxValue)
    {
        // Replaces the tip with another random entry. The progress arguments do not affect it.
        m_lbText.text = CDataManager.m_TextLoadingTips[Random.Range(0, CDataManager.m_TextLoadingTips.Count - 1)];
    }

    public void DestroyLoadingUI(float fTime = 0)
    {
        // fTime is the delay in seconds before the whole loading object is destroyed.
        Destroy(this.gameObject, fTime);
    }

    public void SetText(string strText)
    {
    }

    /// <summary>
    /// Exactly one overlay is visible after each of these setters, or none after SetHideFade.
    /// </summary>
    public void SetActiveFadeOut()
    {
        m_spFadeOut.gameObject.SetActive(true);
        m_spFadeIn.gameObject.SetActive(false);
    }

    public void SetActiveFadeIn()
    {
        m_spFadeOut.gameObject.SetActive(false);
        m_spFadeIn.gameObject.SetActive(true);
    }

    public void SetHideFade()
    {
        m_spFadeOut.gameObject.SetActive(false);
        m_spFadeIn.gameObject.SetActive(false);
    }

    public void SetActiveTween()
    {

    }


    /// <summary>
    /// DARK has no case, so it leaves the fade sprites unchanged.
    /// </summary>
    public void SetFade(eSTATE eState)
    {
        switch(eState)
        {
            case eSTATE.IN:
                {
                    SetActiveFadeIn();
                }
                break;
            case eSTATE.OUT:
                {
                    SetActiveFadeOut();
                }
                break;
        }
    }
}
