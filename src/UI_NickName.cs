/*
 * Nickname scene that, on Awake, finds its ConfirmButton child and registers DoLogin as the click
 * handler.
 */
using UnityEngine;
using Sw = EZObjectPools.SwManagerUI;

public class UI_NickName : BaseScene
{
    UIButton confirmButton;

    void Awake()
    {
        confirmButton = transform.FindChild("ConfirmButton").GetComponent<UIButton>();
        EventDelegate.Set(confirmButton.GetComponent<UIButton>().onClick, DoLogin);
    }

    void DoLogin()
    {
    }
}
