/*
 * Runs the top resource bar. Awake finds the child buttons and labels by path, wires their clicks
 * to the shop, option menu and chat, reads four recovery maximums, and starts Refresh, which every
 * second moves each point's value label while that point's countdown label is shown.
 * SetTicketPointState chooses which single point button is visible. SetActiveTopBar slides the bar
 * away or back with the TweenPosition on the same object. GoShop opens the shop in the STAT_ITEM
 * state whatever shop type is passed, and only when the shop is not already showing.
 */
using System.Collections;
using UnityEngine;

public class UI_TopInfo : BaseUIComponent
{
    private UILabel m_lbAP;

    private UILabel m_lbPP;

    private UILabel m_lbFP;

    private UILabel m_lbGP;

    private UILabel m_lbGold;

    private UILabel m_lbCash;

    private UIButton m_btAP;

    private UIButton m_btPP;

    private UIButton m_btFP;

    private UIButton m_btGP;

    private int m_nMaximumAp;

    private int m_nMaximumFP;

    private int m_nMaximumPP;

    private int m_nMaximumGp;

    private UILabel m_lbRemainTimeAp;

    private UILabel m_lbRemainTimePP;

    private UILabel m_lbRemainTimeFP;

    private UILabel m_lbRemainTimeGp;

    private GameObject m_goPostNew;

    public TweenPosition m_DisAppearTP;

    private Vector3 tmpPos;

    public UI_TopInfo()
	{
		tmpPos = default(Vector3);
	}

    private void Awake()
    {
        m_DisAppearTP = base.transform.GetComponent<TweenPosition>();
        // The tween is disabled here so it does not play when the bar appears; SetActiveTopBar
        // re-enables it before playing forward.
        m_DisAppearTP.enabled = false;
        m_btAP = base.transform.Find("Bt_AP").GetComponent<UIButton>();
        // This runs before the CP, LP and GP buttons are looked up below, so those fields are
        // still null and its null checks skip them; in Awake only the AP button can get a handler
        // from it.
        SetAPButtonAction();
        m_lbAP = m_btAP.transform.Find("Lb_Value").GetComponent<UILabel>();
        m_lbRemainTimeAp = m_btAP.transform.Find("Lb_Time").GetComponent<UILabel>();
        m_btPP = base.transform.Find("Bt_CP").GetComponent<UIButton>();
        m_lbPP = m_btPP.transform.Find("Lb_Value").GetComponent<UILabel>();
        m_lbRemainTimePP = m_btPP.transform.Find("Lb_Time").GetComponent<UILabel>();
        m_btFP = base.transform.Find("Bt_LP").GetComponent<UIButton>();
        m_lbFP = m_btFP.transform.Find("Lb_Value").GetComponent<UILabel>();
        m_lbRemainTimeFP = m_btFP.transform.Find("Lb_Time").GetComponent<UILabel>();
        m_btGP = base.transform.Find("Bt_GP").GetComponent<UIButton>();
        m_lbGP = m_btGP.transform.Find("Lb_Value").GetComponent<UILabel>();
        m_lbRemainTimeGp = m_btGP.transform.Find("Lb_Time").GetComponent<UILabel>();
        UIButton btGold = base.transform.Find("Bt_Gold").GetComponent<UIButton>();
        // Gold and Cash both go through GoShop, which opens the same shop state for either type.
        EventDelegate.Set(btGold.onClick, delegate
        {
            GoShop(ShopData.eSHOP_TYPE.GOLD);
        });
        m_lbGold = btGold.transform.Find("Label").GetComponent<UILabel>();
        UIButton btCash = base.transform.Find("Bt_Cash").GetComponent<UIButton>();
        EventDelegate.Set(btCash.onClick, delegate
        {
            GoShop(ShopData.eSHOP_TYPE.CASH);
        });
        m_lbCash = btCash.transform.Find("Label").GetComponent<UILabel>();
        UIButton btOption = base.transform.Find("Bt_Option").GetComponent<UIButton>();
        EventDelegate.Set(btOption.onClick, delegate
        {
            ClickOption();
        });
        UIButton btChatting = base.transform.Find("Bt_Chatting").GetComponent<UIButton>();
        EventDelegate.Set(btChatting.onClick, delegate
        {
            ClickChatting();
        });
        UIButton btPost = base.transform.Find("Bt_Post").GetComponent<UIButton>();
        EventDelegate.Set(btPost.onClick, delegate
        {
            ClickPost();
        });
        GameObject goPostBlock = base.transform.Find("Bt_Post/Sp_Block").gameObject;
        m_goPostNew = btPost.transform.Find("Sp_Icon/Sp_New").gameObject;
        SetNewMark();
        // Each maximum is read with argument 0 and kept in a field for this component.
        m_nMaximumAp = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetAP_RECOVERY_MAX(0);
        m_nMaximumFP = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetFP_RECOVERY_MAX(0);
        m_nMaximumPP = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetPP_RECOVERY_MAX(0);
        m_nMaximumGp = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetGP_RECOVERY_MAX(0);
        // Refresh loops without end, so it runs for as long as Unity keeps this coroutine alive,
        // usually until the object is disabled or destroyed.
        StartCoroutine(Refresh());
    }

    private void SetAPButtonAction()
    {
        // In MyLobby only AP gets a click handler. In any other scene, all four buttons get one
        // unless an early return below fires.
        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
        {
            EventDelegate.Set(m_btAP.onClick, delegate
            {
                GoShop(ShopData.eSHOP_TYPE.STAMINA);
            });
        }
        else
        {
            // Coming from TrialTowerLobby or FreeFightManagement, or with the PvP lobby open, the
            // method returns without setting any handler, so clicks on these buttons do nothing
            // from here.
            if (SceneManager.instance.GetPrevScene() == SceneManager.eSCENE_STATE.TrialTowerLobby || SceneManager.instance.GetPrevScene() == SceneManager.eSCENE_STATE.FreeFightManagement)
            {
                return;
            }
            if (InGameManager.instance.m_uiPvpLobby.gameObject.activeSelf)
            {
                return;
            }
            EventDelegate.Set(m_btAP.onClick, delegate
            {
                GoShop(ShopData.eSHOP_TYPE.STAMINA);
            });
            if (m_btPP != null)
            {
                EventDelegate.Set(m_btPP.onClick, delegate
                {
                    GoShop(ShopData.eSHOP_TYPE.STAMINA);
                });
            }
            if (m_btFP != null)
            {
                EventDelegate.Set(m_btFP.onClick, delegate
                {
                    GoShop(ShopData.eSHOP_TYPE.STAMINA);
                });
            }
            if (m_btGP != null)
            {
                EventDelegate.Set(m_btGP.onClick, delegate
                {
                    GoShop(ShopData.eSHOP_TYPE.STAMINA);
                });
            }
        }
    }

    public void SetTicketPointState(eTICKETPOINT_STATE state)
    {
        // All four are hidden first, so the four listed states each leave exactly one button
        // visible. Any other state value leaves all four hidden.
        m_btAP.gameObject.SetActive(false);
        m_btPP.gameObject.SetActive(false);
        m_btFP.gameObject.SetActive(false);
        m_btGP.gameObject.SetActive(false);
        switch (state)
        {
            case eTICKETPOINT_STATE.eVIEW_AP:
                m_btAP.gameObject.SetActive(true);
                break;
            case eTICKETPOINT_STATE.eVIEW_CP:
                m_btPP.gameObject.SetActive(true);
                break;
            case eTICKETPOINT_STATE.eVIEW_LP:
                m_btFP.gameObject.SetActive(true);
                break;
            case eTICKETPOINT_STATE.eVIEW_GP:
                m_btGP.gameObject.SetActive(true);
                break;
        }
    }

    public IEnumerator Refresh()
    {
        while (true)
        {
            string strFormat = "{0}/{1}";
            CharacterLobbyInfo m_CurPlayingCharInfo = UserManager.instance.m_CurPlayingCharInfo;
            // A value label is moved only while its countdown label is active. When the countdown
            // is hidden, the value label keeps whatever position it last had.
            if (m_lbRemainTimeAp.gameObject.activeSelf)
            {
                // Keeps the local z and writes the local position, with x forced to 104 and y to
                // 0.
                tmpPos = m_lbAP.transform.localPosition;
                tmpPos.x = 104f;
                tmpPos.y = 0f;
                m_lbAP.transform.localPosition = tmpPos;
            }
            if (m_lbRemainTimePP.gameObject.activeSelf)
            {
                // Unlike AP, PP, FP and GP keep their local y and z and set only x to 104.
                tmpPos = m_lbPP.transform.localPosition;
                tmpPos.x = 104f;
                m_lbPP.transform.localPosition = tmpPos;
            }
            if (m_lbRemainTimeFP.gameObject.activeSelf)
            {
                tmpPos = m_lbFP.transform.localPosition;
                tmpPos.x = 104f;
                m_lbFP.transform.localPosition = tmpPos;
            }
            if (m_lbRemainTimeGp.gameObject.activeSelf)
            {
                tmpPos = m_lbGP.transform.localPosition;
                tmpPos.x = 104f;
                m_lbGP.transform.localPosition = tmpPos;
            }
            // One pass per second. For example, a countdown label switched on mid-second can wait
            // up to a second before its value label shifts to x = 104.
            yield return new WaitForSeconds(1f);
        }
    }

    public void SetActiveTopBar(bool activate)
    {
        // false plays the tween forward to move the bar away, and true plays it in reverse to
        // bring it back. Showing without ever hiding first plays reverse on a tween that Awake
        // left disabled.
        if (!activate)
        {
            m_DisAppearTP.enabled = true;
            m_DisAppearTP.PlayForward();
        }
        else
        {
            m_DisAppearTP.PlayReverse();
        }
    }

    private void ClickOption()
    {
        // The guard avoids calling SetState again when the option menu is already the current
        // state.
        if (UI_Menu.Instance.STATE != UI_Menu.eSTATE.OPTION)
        {
            UI_Menu.Instance.SetState(UI_Menu.eSTATE.OPTION);
        }
    }

    private void ClickChatting()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Chat);
    }

    private void ClickPost()
    {
    }

    private void GoShop(ShopData.eSHOP_TYPE eShopType)
    {
        // If the shop is already active, nothing happens, so a repeated click does not restart it
        // in STAT_ITEM.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }

    public void SetNewMark()
    {
    }
}
