/*
 * Back button: a click returns to the previous scene, and screens can run their own handler first
 * or replace it.
 */
using UnityEngine;

public class UI_BackButton : BaseUIComponent
{
    private UIButton m_btBack;

    private void Awake()
    {
        m_btBack = transform.Find("Bt_Back").GetComponent<UIButton>();

        EventDelegate.Set(m_btBack.onClick, delegate()
        {
            ClickBack();
        });
    }

    public void AddCallback(EventDelegate.Callback callback)
    {
        EventDelegate.Add(m_btBack.onClick, callback);
        // With [ClickBack, cb] the reverse gives [cb, ClickBack], so the added handler runs first;
        // a later call flips the whole list again.
        m_btBack.onClick.Reverse();
    }

    public void ResetCallback(EventDelegate.Callback callback)
    {
        EventDelegate.Set(m_btBack.onClick, callback);
    }

    private void ClickBack()
    {
        SceneManager.instance.GoPrevScene();
    }
}
