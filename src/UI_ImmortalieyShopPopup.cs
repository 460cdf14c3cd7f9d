/*
 * Popup that shows a shop item's name and description with an alpha fade. Awake caches the title
 * labels, sets the supplies notice text, wires the back button to OnClose, hides itself and
 * collects the background and window TweenAlpha components. OnOpen activates it and plays those
 * tweens forward; OnClose plays them in reverse and deactivates the object after a 0.2 second
 * real-time wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_ImmortalieyShopPopup : MonoBehaviour
{
    const string OBJECT_PATH_SP_BACKGROUND = "Sp_Background";
    const string OBJECT_PATH_SP_WINDOW = "Sp_Window";
    const string OBJECT_PATH_UI_TITLE = "Sp_Window/UI_Title";

    const string OBJECT_PATH_LB_TITLE = "Lb_Title";
    const string OBJECT_PATH_LB_DESC = "Lb_Desc";

    const string OBJECT_PATH_BT_BACK = "Bt_Back";

    const string OBJECT_PATH_LB_GIVEITEMS = "Lb_GiveItems";

    UILabel a_kTitleLabel = null;
    UILabel a_kDescLabel = null;
    List<UITweener> m_dicUITweener = null;

    void Awake()
    {
        //텍스트
        Transform a_Tran = null;
        a_Tran = transform.FindChild(OBJECT_PATH_UI_TITLE);

        a_kTitleLabel = a_Tran.FindChild(OBJECT_PATH_LB_TITLE).GetComponent<UILabel>();
        a_kDescLabel = a_Tran.FindChild(OBJECT_PATH_LB_DESC).GetComponent<UILabel>();

        // a_Tran moves to Lb_GiveItems, whose parent UI_Title is then searched for the back
        // button.
        a_Tran = a_Tran.FindChild(OBJECT_PATH_LB_GIVEITEMS);
        UILabel a_kGiveItemsLabel = a_Tran.GetComponent<UILabel>();
        a_kGiveItemsLabel.text = CDataManager.m_LocalText["supplies_notice"];

        //닫기 버튼
        a_Tran = a_Tran.parent.FindChild(OBJECT_PATH_BT_BACK);
        UIButton a_kBackButton = a_Tran.GetComponent<UIButton>();
        EventDelegate.Add(a_kBackButton.onClick, () =>
        {
            this.OnClose();
        });

        // Awake keeps running after this, so the tweener list below is still built.
        this.gameObject.SetActive(false);

        m_dicUITweener = new List<UITweener>();
        AddUITweener();
    }

    public void OnOpen(ShopData kShopData)
    {
        this.gameObject.SetActive(true);

        this.a_kTitleLabel.text = kShopData.ItemName;
        this.a_kDescLabel.text = kShopData.ItemDesc;

        UiAnimation(false);
    }

    void AddUITweener()
    {
        TweenAlpha a_kTweenAlpha = null;

        a_kTweenAlpha = transform.FindChild(OBJECT_PATH_SP_BACKGROUND).GetComponent<TweenAlpha>();
        m_dicUITweener.Add(a_kTweenAlpha);

        a_kTweenAlpha = transform.FindChild(OBJECT_PATH_SP_WINDOW).GetComponent<TweenAlpha>();
        m_dicUITweener.Add(a_kTweenAlpha);
    }

    void UiAnimation(bool bReverse = false)
    {
        // Every collected tweener plays in the same direction at once.
        foreach( UITweener uiTween in m_dicUITweener )
        {
            if( bReverse == false )
            {
                uiTween.PlayForward();
            }
            else
            {
                uiTween.PlayReverse();
            }
        }
    }

    public void OnClose()
    {
        UiAnimation(true);
        StartCoroutine(this.Close());
    }

    IEnumerator Close()
    {
        // The real-time wait ignores Time.timeScale, so closing still completes while the game is
        // paused.
        yield return new WaitForSecondsRealtime(0.2f);
        this.gameObject.SetActive(false);
    }
}
