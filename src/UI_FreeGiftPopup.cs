/*
 * Shows one reward popup in one of two modes: CONFIRM asks the player to watch an ad for a gift,
 * and GET announces a gift already granted. Show or ShowInit stores the drop type, amount, ad type
 * and callbacks in fields, fills the panel and activates the object, and ClickOK and ClickCancel
 * later read those same fields. In CONFIRM mode OK hides the popup, plays the ad and, on success,
 * sends m_FreeGiftInfo to the server. SetTakeFreeGift_Show reopens the popup in GET mode, and
 * closing it in GET mode runs the OK callback and refreshes the in-game top bar and potion
 * buttons.
 */
using System;
using UnityEngine;

using PathologicalGames;

public class UI_FreeGiftPopup : BaseUIComponent {
    /// <summary>
    /// CONFIRM shows a cancel button plus an OK button shifted right, while GET hides cancel and
    /// centres OK; the mode also decides what ClickOK and ClickCancel do.
    /// </summary>
    public enum eTYPE : byte {
        CONFIRM,    //받기?
        GET,        //받기!
    }

    TweenScale m_TweenScale;
    /// <summary>
    /// Set by Show and ShowInit and read by the click handlers to choose their branch.
    /// </summary>
    eTYPE m_eTYPE = eTYPE.GET;
    /// <summary>
    /// Request payload sent by ClickOK after a successful ad; Show and ShowInit recreate it if
    /// null, then overwrite drop_type with the enum cast to long and drop_value with the amount.
    /// </summary>
    public syraVex.JalvaLor.FreeGiftInfo m_FreeGiftInfo = new syraVex.JalvaLor.FreeGiftInfo();  //서버로 전송하기 위한 구조체

    /// <summary>
    /// Kept from the last show call so ClickOK can play the matching ad and SetTakeFreeGift_Show
    /// can pass it back in.
    /// </summary>
    SOLVITIX.AdsMgr.eTYPE m_eAdsType;

    UILabel m_lbTitle;
    UISprite m_spIcon;
    UILabel m_lbRewardCnt;
    GameObject m_goButtonCancel;
    Transform m_tfButtonOK;
    GameObject m_goAutoSkill;
    GameObject m_goSpriteAnimation;
    
    /// <summary>
    /// Alternate content root shown by ShowInit; Show activates m_Gift and deactivates this one,
    /// and ShowInit does the reverse.
    /// </summary>
    GameObject m_GiftInit;
    GameObject m_Gift;
    
    eDROP_TYPE m_DropType;
    double m_nDropValue;

    /// <summary>
    /// Callbacks from the latest show call; each call replaces both, and an omitted cancel callback
    /// becomes null.
    /// </summary>
    System.Action m_onOK;
    System.Action m_onCancel;


    /// <summary>
    /// Resolves child widgets by fixed hierarchy paths, so renaming a child under Panel makes
    /// FindChild return null and the chained GetComponent call throw. The tweener is disabled and
    /// both scales are reset to one, the buttons are wired and given localized captions, and the
    /// object is deactivated last so the popup starts hidden.
    /// </summary>
    void Awake() {
        Transform tfPanel = transform.FindChild("Panel");
        m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);
        m_TweenScale.enabled = false;

        transform.localScale = Vector3.one;
        tfPanel.localScale = Vector3.one;

        m_lbTitle = tfPanel.FindChild("Title/Label").GetComponent<UILabel>();
        m_spIcon = tfPanel.FindChild("Gift/Sp_Icon").GetComponent<UISprite>();
        m_lbRewardCnt = tfPanel.FindChild("Gift/Sp_Icon/Label").GetComponent<UILabel>();

        
        m_Gift = tfPanel.FindChild("Gift").gameObject;
        m_GiftInit = tfPanel.FindChild("Gift_Init").gameObject;

        m_goAutoSkill = tfPanel.FindChild("Gift/AutoSkill").gameObject;
        m_goSpriteAnimation = tfPanel.FindChild("Gift/SpriteAnimation").gameObject;

        Transform tfButtonL = tfPanel.FindChild("Buttons/Bt_Left");
        UIButton buttonL = tfButtonL.GetComponent<UIButton>();
        m_goButtonCancel = buttonL.gameObject;
        // EventDelegate.Set replaces any existing handlers on the button rather than adding
        // another.
        EventDelegate.Set(buttonL.onClick, ClickCancel);
        tfButtonL.FindChild("Lb_Left").GetComponent<UILabel>().text = CDataManager.m_LocalText["cancel"];

        m_tfButtonOK = tfPanel.FindChild("Buttons/Bt_Right");
        UIButton buttonR = m_tfButtonOK.GetComponent<UIButton>();
        EventDelegate.Set(buttonR.onClick, ClickOK);
        m_tfButtonOK.FindChild("Lb_Right").GetComponent<UILabel>().text = CDataManager.m_LocalText["ok"];

        gameObject.SetActive(false);
    }

    void ClickOK() {
        if (m_eTYPE == eTYPE.CONFIRM) {
            // While the game state refuses access, OK does nothing and the popup stays open so the
            // player can still cancel.
            if (InGameManager.instance.CanAccessState() == false) {     //전투결과에 들어간 상태인가?
                return;
            }

            // The popup is hidden before the ad plays; the callback sends the request only when
            // the ad reports success, so a failed ad just leaves the popup closed.
            Hide();
            SOLVITIX.AdsMgr.Instance.Show(m_eAdsType, delegate(bool bSuccess) {
                if (bSuccess) {
                    NetworkManager.instance.networkSender.SendTakeFreeGiftReq(m_FreeGiftInfo);
                }
            });
        }
        else if (m_eTYPE == eTYPE.GET) {
            // In GET mode, OK and cancel lead to the same handling.
            ClickCancel();
        }
    }

    /// <summary>
    /// Reopens in GET mode for the given drop, reusing the ad type and OK callback from the
    /// previous show; the cancel callback becomes null because the optional argument is omitted.
    /// </summary>
    public void SetTakeFreeGift_Show( eDROP_TYPE dropType , double value )
    {
        this.Show (eTYPE.GET, dropType, value, m_eAdsType, m_onOK); 
    }

    /// <summary>
    /// Hides first, then in CONFIRM mode runs only the cancel callback. In GET mode it runs the OK
    /// callback and refreshes the top info bar and the heal, attack and game-speed potion buttons
    /// so the new amounts appear.
    /// </summary>
    public void ClickCancel() {
        Hide();

        if (m_eTYPE == eTYPE.CONFIRM) {
            if (m_onCancel != null) {
                m_onCancel();
            }
        } else if (m_eTYPE == eTYPE.GET) {
            if (m_onOK != null) {
                m_onOK();
            }

            InGameManager.instance.m_uiInGameTopInfo.RefleshAll();

            // The potion button UI is null-checked here, unlike the top info bar above.
            if (InGameManager.instance.m_uiPotionButtons != null) {
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.HEAL);
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.ATTACK);
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.GAME_SPEED);
            }
        }
    }

    /// <summary>
    /// Fills the main Gift content for either mode. In CONFIRM mode the reward title set inside the
    /// switch is overwritten later by the ad confirmation text, so only the icon and count differ
    /// between drops there.
    /// </summary>
    public void Show( eTYPE _type , eDROP_TYPE _drop_type , double _value , SOLVITIX.AdsMgr.eTYPE _ads_type ,System.Action _onOK , System.Action _onCancel = null)
    {
        m_GiftInit.SetActive(false);
        m_Gift.SetActive(true);

        // Records whether the popup was hidden before this call; layers are reassigned only in
        // that case, so re-showing an open popup keeps its current layer.
        bool isObjActive = gameObject.activeSelf;
        gameObject.SetActive(true);

        m_eTYPE = _type;
        if (m_FreeGiftInfo == null)
        {
            m_FreeGiftInfo = new syraVex.JalvaLor.FreeGiftInfo();
        }

        m_FreeGiftInfo.drop_type = (long)_drop_type;
        m_FreeGiftInfo.drop_value = _value;
        m_DropType = _drop_type;
        m_nDropValue = _value;

        m_eAdsType = _ads_type;

        m_onOK = _onOK;

        m_onCancel = _onCancel;

        m_spIcon.gameObject.SetActive(false);

        m_goAutoSkill.SetActive(false);

        m_spIcon.gameObject.SetActive(true);

        // Each case picks a reward sprite and, in GET mode, a localized title formatted with the
        // goods name and the amount. MakePixelPerfect first sizes the sprite to its source, then
        // currency icons are forced to 80x80 and potion icons to 64 wide by 80 tall, while the box
        // icons keep their native size.
        switch (_drop_type)
        {
            case eDROP_TYPE.GOLD:
            case eDROP_TYPE.GOLD_AD:
                {
                    if (_type == eTYPE.GET)
                    {
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.eGOLD, 0), UI_Menu.NumToUnitStr(_value));
                    }

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eGOLD, 0);
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 80;
                }
                break;
            case eDROP_TYPE.COIN:
            case eDROP_TYPE.COIN_AD:
                {
                    if (_type == eTYPE.GET)
                    {
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.eAP, 0), UI_Menu.NumToUnitStr(_value));
                    }

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eAP, 0);
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 80;
                }
                break;
            case eDROP_TYPE.CASH:
            case eDROP_TYPE.CASH_AD:
                {
                    if (_type == eTYPE.GET)
                    {
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.eCASH, 0), UI_Menu.NumToUnitStr(_value));
                    }

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eCASH, 0);
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 80;
                }
                break;
            case eDROP_TYPE.POTION_HEAL:
                {
                    if (_type == eTYPE.GET)
                    {
                        // The second argument to the name and sprite lookups is 1, 2 and 3 in the
                        // heal, attack and game-speed cases respectively.
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.ePOTION, 1), UI_Menu.NumToUnitStr(_value));
                    }
                    // Only the potion and box cases reset the icon scale to one before sizing; the
                    // currency cases leave the scale as it is.
                    m_spIcon.transform.localScale = Vector3.one;
                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.ePOTION, 1);
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 64;
                }

                break;
            case eDROP_TYPE.POTION_ATTACK:
                {
                    if (_type == eTYPE.GET)
                    {
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.ePOTION, 2), UI_Menu.NumToUnitStr(_value));
                    }
                    m_spIcon.transform.localScale = Vector3.one;
                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.ePOTION, 2);
                    m_spIcon.MakePixelPerfect();
                    m_spIcon.height = 80;
                    m_spIcon.width = 64;

                }
                break;
            case eDROP_TYPE.POTION_GAME_SPD:
                {
                    if (_type == eTYPE.GET)
                    {
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.ePOTION, 3), UI_Menu.NumToUnitStr(_value));
                    }
                    m_spIcon.transform.localScale = Vector3.one;
					m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.ePOTION, 3);
                    m_spIcon.MakePixelPerfect();
                    m_spIcon.height = 80;
                    m_spIcon.width = 64;
                }
                break;
            case eDROP_TYPE.RANDOMBOX_ALL:
			case eDROP_TYPE.PET:
                {
                    if (_type == eTYPE.GET)
                    {
                        // These titles use fixed literal names and a count of 1 instead of a
                        // localized goods name and the passed amount.
                        if (_drop_type == eDROP_TYPE.RANDOMBOX_ALL)
                        {
                            m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], "고급 장비상자", 1);
                        }
                        else
                        {
                            m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], "소환수 상자", 1);
                        }
                    }
                    m_spIcon.transform.localScale = Vector3.one;
                    if (_drop_type == eDROP_TYPE.RANDOMBOX_ALL)
                    {
                        m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eITEMGACHA, 0);
                    }
                    else
                    {
                        m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eGACHA, 0);
                    }
                    m_spIcon.MakePixelPerfect();
				}
                break;
			
        }

        // Box drops always show +1 whatever the amount; every other drop shows the amount
        // formatted by NumToUnitStr rather than printed raw.
        if (_drop_type == eDROP_TYPE.RANDOMBOX_ALL || _drop_type == eDROP_TYPE.PET)
        {
            m_lbRewardCnt.text = string.Format("+{0}" , UI_Menu.NumToUnitStr(1) );
        }
        else
        {
            m_lbRewardCnt.text = string.Format("+{0}" , UI_Menu.NumToUnitStr(_value) );
        }
        //받기!
        if (_type == eTYPE.GET) {
            m_goSpriteAnimation.SetActive(true);
            
            m_goButtonCancel.SetActive(false);
            m_tfButtonOK.localPosition = Vector3.zero;
        }
        //이 광고를 시청할 수 있는 조건인지 물어봄?
        else {
            m_goSpriteAnimation.SetActive(false);
            
            m_lbTitle.text = CDataManager.m_LocalText["view_ads_confirm"];
            
            m_goButtonCancel.SetActive(true);
            m_tfButtonOK.localPosition = new Vector3(130, 0, 0);
        }

        // Puts the whole hierarchy on the UIMenu layer while the menu UI is active, otherwise on
        // Default.
        if (isObjActive == false) {
            if (UI_Menu.IsActive) {
                UI_Menu.ChangeLayersRecursively(transform, LayerMask.NameToLayer("UIMenu"));
            }
            else {
                UI_Menu.ChangeLayersRecursively(transform, LayerMask.NameToLayer("Default"));
            }
        }
    }

    /// <summary>
    /// Does the same bookkeeping as Show, but displays the Gift_Init content with the ad
    /// confirmation title and the two-button layout whatever _type is, and leaves the icon and
    /// count untouched. m_eTYPE still takes _type, so ClickOK follows the passed mode.
    /// </summary>
    public void ShowInit(eTYPE _type, eDROP_TYPE _drop_type, double _value, SOLVITIX.AdsMgr.eTYPE _ads_type, System.Action _onOK, System.Action _onCancel = null)
    {
        m_Gift.SetActive(false);
        m_GiftInit.SetActive(true);

        bool isObjActive = gameObject.activeSelf;
        gameObject.SetActive(true);

        m_eTYPE = _type;
        if (m_FreeGiftInfo == null)
        {
            m_FreeGiftInfo = new syraVex.JalvaLor.FreeGiftInfo();
        }

        m_FreeGiftInfo.drop_type = (long)_drop_type;
        m_FreeGiftInfo.drop_value = _value;
        m_DropType = _drop_type;
        m_nDropValue = _value;

        m_eAdsType = _ads_type;

        m_onOK = _onOK;

        m_onCancel = _onCancel;

        m_goSpriteAnimation.SetActive(false);

        m_lbTitle.text = CDataManager.m_LocalText["view_ads_confirm"];

        m_goButtonCancel.SetActive(true);
        m_tfButtonOK.localPosition = new Vector3(130, 0, 0);



        if (isObjActive == false)
        {
            if (UI_Menu.IsActive)
            {
                UI_Menu.ChangeLayersRecursively(transform, LayerMask.NameToLayer("UIMenu"));
            }
            else
            {
                UI_Menu.ChangeLayersRecursively(transform, LayerMask.NameToLayer("Default"));
            }
        }

    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void SetActive( bool _active )
    {
        gameObject.SetActive( _active );
    }

}
