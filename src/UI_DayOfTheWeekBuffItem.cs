/*
 * Holds the widgets of one selectable buff item: Awake caches the toggle and cost label found
 * among its children by name, and the properties expose them for other code to read or replace.
 * The icon sprite is not looked up here, so it stays null until assigned through spIcon.
 */
using UnityEngine;

/// <summary>
/// 요일 던전 축복의 성물
/// </summary>
public class UI_DayOfTheWeekBuffItem : MonoBehaviour
{
    private UIToggle m_tgBuffItem;
    private UISprite m_spIcon;
    private UILabel m_lbCost;

    public UI_DayOfTheWeekBuffItem() {}

    private void Awake()
    {
        // If no child has this exact name, FindChild returns null and the GetComponent call
        // throws.
        m_tgBuffItem = transform.FindChild("Tg_BuffItem").GetComponent<UIToggle>();
        m_lbCost = transform.FindChild("Lb_Cost").GetComponent<UILabel>();
    }

    /// <summary>
    /// 토글
    /// </summary>
    public UIToggle tgBuffItem
    {
        get { return m_tgBuffItem; }
        set { m_tgBuffItem = value; }
    }

    /// <summary>
    /// 아이콘
    /// </summary>
    public UISprite spIcon
    {
        get { return m_spIcon; }
        set { m_spIcon = value; }
    }

    /// <summary>
    /// 구매 비용
    /// </summary>
    public UILabel lbCost
    {
        get { return m_lbCost; }
        set { m_lbCost = value; }
    }
}
