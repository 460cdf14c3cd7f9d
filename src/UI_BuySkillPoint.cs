/*
 * Lets the player pick how many skill points to buy, shows the ruby cost and sends the purchase
 * request. Awake reads the price of one point, starts at a count of 1 and wires the up, down,
 * confirm and cancel buttons; every count change goes through ClickPointUpDown and then
 * SetCurrentPoint to redraw the labels. Confirm sends the request when the player has enough cash
 * and otherwise offers to open the cash shop.
 */
using UnityEngine;

public class UI_BuySkillPoint : BaseUIComponent {

    /// <summary>
    /// Kept between 0 and 50 by ClickPointUpDown.
    /// </summary>
    int m_CurPointNum;

    UILabel m_lbCurPoint;
    UILabel m_lbCurPay;
    UILabel m_lbWarn;

    public enum eARR : int
    {
        UP,
        DOWN,
    }

    /// <summary>
    /// Price of one skill point, read once in Awake from restriction data at index 0.
    /// </summary>
    int m_BaseCash;

    void Awake()
    {
        m_BaseCash = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_SP_CASH(0);
        m_CurPointNum = 1;

        m_lbCurPoint = transform.FindChild("Lb_CurPoint").GetComponent<UILabel>();
        m_lbCurPay = transform.FindChild("Lb_CurPay").GetComponent<UILabel>();
        m_lbWarn = transform.FindChild("Lb_Message2").GetComponent<UILabel>();

        m_lbWarn.text = string.Format("* 1 스킬 포인트: [2fc7e2]{0} 루비[-]", m_BaseCash);

        SetCurrentPoint();

        UIButton BtUp = transform.FindChild("Bt_Right").GetComponent<UIButton>();
        EventDelegate.Set(BtUp.onClick, new EventDelegate.Callback(() =>
        {
            ClickPointUpDown(eARR.UP);
        }
        ));
        UIButton BtDown = transform.FindChild("Bt_Left").GetComponent<UIButton>();
        EventDelegate.Set(BtDown.onClick, new EventDelegate.Callback(() =>
        {
            ClickPointUpDown(eARR.DOWN);
        }
        ));
        UIButton BtConfirm = transform.FindChild("Bt_Confirm").GetComponent<UIButton>();
        UIButton BtCancel  = transform.FindChild("Bt_Cancel").GetComponent<UIButton>();

        EventDelegate.Set(BtConfirm.onClick, new EventDelegate.Callback(() =>       { ClickConfirm(); }));
        EventDelegate.Set(BtCancel.onClick, new EventDelegate.Callback(() => { ClickCancel(); }));
         
    }


    void SetCurrentPoint()
    {
        m_lbCurPoint.text = m_CurPointNum.ToString();
        // Total cost is count times unit price, e.g. 3 points at 10 each shows 30.
        m_lbCurPay.text = string.Format("[2fc7e2]{0} 루비[-]가 소요됩니다.", (m_CurPointNum * m_BaseCash));
    }

    void ClickPointUpDown(eARR dir)
    {
        switch (dir)
        {
            case eARR.UP :
                ++m_CurPointNum;
                // Capped at 50; a click at 50 leaves it at 50.
                if (m_CurPointNum > 50)
                    m_CurPointNum = 50;
                    break;

            case eARR.DOWN :
                --m_CurPointNum;
                    // Floored at 0, so a count of 0 can be reached and confirmed.
                    if (m_CurPointNum < 0 )
                        m_CurPointNum = 0;
                    break;
        }

        SetCurrentPoint();
    }

    void ClickConfirm() 
    {
        // The same product as the displayed cost is checked against the player's cash before
        // sending.
        if (UserManager.instance.cash >= m_CurPointNum * m_BaseCash)
        {
            NetworkManager.instance.networkSender.SendPurchaseSkillPointReq(m_CurPointNum);
        }
        else
        {
            // The go-to-shop callback is passed alongside the ok label; the cancel side gets null.
            PopupManager.instance.ShowPopupTwoButton("소지 [2fc7e2]루비[-]가 부족합니다.\n상점으로 이동하여 [2fc7e2]루비[-]를 구입 하시겠습니까?",
                CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, ()=>{ClickGoShop();}, string.Empty );
        }

    }

    void ClickCancel() 
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.BuySkillPoint);
     }

    void ClickGoShop() 
    {
        // Opens the shop on the cash tab if it is hidden, otherwise only switches the open shop to
        // that tab.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
        else
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
    }

}
