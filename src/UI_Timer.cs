/*
 * Shows a countdown on the label that Awake finds, with formatting done by UtilManager.
 * SetDisPlayTimer always updates the label. DisPlayTimer updates it only while the dungeon's
 * m_bStartTimer is set.
 */
using UnityEngine;

public class UI_Timer : BaseUIComponent {
    UILabel m_lbCountDown;
    int m_PrevTime = 0;

    public void Awake()
    {
        m_lbCountDown = gameObject.transform.Find("CountDown/Lb_CountDown").GetComponent<UILabel>();
    }

    public void SetDisPlayTimer(int curTime)
    {
        UtilManager.instance.DisPlayTimer(curTime, ref m_lbCountDown);
    }

    public void DisPlayTimer(int curTime)
    {
        if (InstanceDungeonManager.Instance.m_bStartTimer)
            UtilManager.instance.DisPlayTimer(curTime, ref m_lbCountDown);
    }
}
