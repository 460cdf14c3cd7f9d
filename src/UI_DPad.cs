/*
 * Turns NGUI press and drag events into a stick direction. Drag deltas add up while the pad is
 * pressed, and GetDirection divides them by 100 and caps the length at 1. Presses are ignored
 * until SetHero gives a hero.
 */
using UnityEngine;

/// <summary>
/// 화면 방향 패드. NGUI 의 OnPress/OnDrag 로 누름 상태와 방향(-1~1)을 기록합니다.
/// </summary>
public class UI_DPad : BaseUIComponent
{
    private const float DRAG_RADIUS = 100.0f;

    public bool bPressed;
    private Vector2 m_v2Drag = Vector2.zero;
    private GameObject m_Hero;

    public void SetHero(GameObject kHero)
    {
        m_Hero = kHero;
    }

    public Vector2 GetDirection()
    {
        if (!bPressed)
            return Vector2.zero;
        Vector2 v2Dir = m_v2Drag / DRAG_RADIUS;
        // A drag of (300, 400) gives (3, 4), which is capped to (0.6, 0.8).
        return v2Dir.sqrMagnitude > 1.0f ? v2Dir.normalized : v2Dir;
    }

    public void DoRelease()
    {
        bPressed = false;
        m_v2Drag = Vector2.zero;
    }

    private void OnPress(bool bPress)
    {
        if (bPress && m_Hero == null)
            return;
        bPressed = bPress;
        if (!bPress)
            m_v2Drag = Vector2.zero;
    }

    private void OnDrag(Vector2 v2Delta)
    {
        if (bPressed)
            m_v2Drag += v2Delta;
    }
}
