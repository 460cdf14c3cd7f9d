/*
 * Shows a popup listing the weekly PvP ranking rewards. Awake wires up the title, the close button
 * and a KSTableUtil list, then hides the object. Show reactivates the popup, reloads the reward
 * table from CDataManager and tells the list how many rows to build. The list calls InitContent
 * back for each row it fills; InitContent attaches a UI_RankingRewardInfo_Contents once per row
 * object and passes it the matching reward entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_RankingRewardInfo : BaseUIComponent
{
    private List<UI_RankingRewardInfo_Contents> m_Contents = new List<UI_RankingRewardInfo_Contents>();

    private TweenScale m_TweenScale;
    private ObteVex.KSTableUtil m_table;
    private Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> m_PvpInfo;

    private void Awake()
    {
        Transform tfPanel = transform.FindChild("Panel");

        m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);

        Transform tf = tfPanel.FindChild("Title");
        UI_MenuTitle title = tf.gameObject.AddComponent<UI_MenuTitle>();
        title.Set(CDataManager.m_LocalText["reward_info_en"], CDataManager.m_LocalText["reward_info"]);

        UIButton bt = tfPanel.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickClose);

        m_table = tfPanel.Find("UI_List").gameObject.AddComponent<ObteVex.KSTableUtil>();

        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Calling Show while the popup is already open returns before the list is rebuilt or the
        // open tween replays.
        if (gameObject.activeSelf) return;
        gameObject.SetActive(true);

        m_PvpInfo = CDataManager.pvp_WeeklyRewardInfo;
        m_table.SetInit(InitContent, m_PvpInfo.Count);

        // The scale starts at zero so the tween grows the panel in, and the completion callback
        // pins it at exactly one.
        m_TweenScale.transform.localScale = Vector3.zero;
        UI_Menu.PlayTweenScale(m_TweenScale, () =>
        {
            m_TweenScale.transform.localScale = Vector3.one;
        });
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ClickClose()
    {
        Hide();
    }

    private void InitContent(GameObject _go, int _nWrapIndex, int _nRealIndex)
    {
        UI_RankingRewardInfo_Contents contents = _go.GetComponent<UI_RankingRewardInfo_Contents>();
        // The list recycles row objects, so the component is added only the first time a given
        // object is seen.
        if (contents == null)
        {
            contents = _go.AddComponent<UI_RankingRewardInfo_Contents>();
            m_Contents.Add(contents);
        }

        // The real index is used directly as the dictionary key, so entries are expected under
        // keys 0 to Count-1; indices at or past Count leave the row unchanged.
        if (_nRealIndex < m_PvpInfo.Count)
            contents.Set(m_PvpInfo[_nRealIndex]);
    }
}
