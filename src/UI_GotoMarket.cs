/*
 * Popup that sends the player to the app's store page. CheckShow displays it only at one floor
 * after at least one rebirth, and only until the player has opened the store once.
 */
using UnityEngine;

public class UI_GotoMarket : BaseUIComponent {

    /// <summary>
    /// PlayerPrefs key; a value above zero means the store was opened and suppresses the popup for
    /// good.
    /// </summary>
    const string SAVE_KEY = "GotoMarket";
    const int VIEW_FLOOR = 32;
    const string MARKET_URL = "market://details?id=com.allaza.aod";

    private TweenScale m_TweenScale;

    void Awake() {

        Transform panel = transform.FindChild("Panel");
        m_TweenScale = UI_Menu.GetTweener<TweenScale>(panel);

        UIButton bt;
        bt = panel.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickClose);

        bt = panel.FindChild("Bt_Market1").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickGotoMarket);

        bt = panel.FindChild("Bt_Market2").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickGotoMarket);

        gameObject.SetActive(false);
    }

    void ClickGotoMarket() {

        // The flag is saved before opening the URL. The popup itself stays open.
        PlayerPrefs.SetInt(SAVE_KEY, 1);
        Application.OpenURL(MARKET_URL);
    }

    /// <summary>
    /// Hides first, so any failed condition leaves the popup hidden. The floor must equal
    /// VIEW_FLOOR exactly.
    /// </summary>
    public void CheckShow() {
        gameObject.SetActive(false);

        if(PlayerPrefs.GetInt(SAVE_KEY, 0) > 0)
            return;

        PlayerInfo playerInfo = UI_Menu.GetCurrPlayerInfo();

        if(playerInfo.m_MaxRebirthTimes <= 0)
            return;

        if(playerInfo.m_CurFloor != VIEW_FLOOR)
            return;

        gameObject.SetActive(true);

        UI_Menu.PlayTweenScale(m_TweenScale,
            () => {
                m_TweenScale.transform.localScale = Vector3.one;
            });
    }

    /// <summary>
    /// Closing does not set the flag, so the popup can appear again on a later CheckShow at that
    /// floor.
    /// </summary>
    public void ClickClose() {
        gameObject.SetActive(false);
    }
}
