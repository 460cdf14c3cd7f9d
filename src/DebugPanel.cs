/*
 * Keeps one lazily created panel object that holds the registered debug items, each added once and
 * initialised when it is registered.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 디버그 항목들을 모아 화면에 그립니다. 사각형은 화면 비율(0~1)로 주고 GetResizedRect로 픽셀로 바꿉니다.
/// </summary>
public class DebugPanel : MonoBehaviour
{
    private static DebugPanel m_Instance = null;
    public GUIStyle m_style = new GUIStyle();
    public List<DebugObject> m_listPanel = new List<DebugObject>();

    public static DebugPanel instance
    {
        get
        {
            // The first access creates a GameObject carrying the panel, so registration from
            // ConsoleObject's constructor always finds one.
            if (m_Instance == null)
                m_Instance = new GameObject("DebugPanel").AddComponent<DebugPanel>();
            return m_Instance;
        }
    }

    public static Rect GetResizedRect(Rect p_Rect)
    {
        return new Rect(p_Rect.x * Screen.width, p_Rect.y * Screen.height, p_Rect.width * Screen.width, p_Rect.height * Screen.height);
    }

    public void AddPanel(DebugObject p_Object)
    {
        // A repeated registration is ignored, so Init runs at most once per item.
        if (m_listPanel.Contains(p_Object))
            return;
        m_listPanel.Add(p_Object);
        p_Object.Init();
    }
}
