/*
 * Shows game popups on request, creating each window from its UI prefab on first use and reusing
 * it until a close method destroys it. Two separate two-button slots share one prefab, so two
 * confirmation dialogs can be open at once. After each one- or two-button show, the window is
 * moved to the "Popup" layer while the menu or an active summon screen is up, and back to
 * "Default" otherwise. The shared instance is built on first access: as a component on a manager
 * object when MainManager exists, otherwise with plain construction.
 */
using UnityEngine;
using System;
using ObteVex;

public class PopupManager : IxbeTra
{
    private static PopupManager m_Instance;

    public UI_PopupOneButton m_PopupOneButton = null;
    public UI_PopupTwoButton m_PopupTwoButton = null;
    public UI_PopupTwoButton m_PopupTwoButton_Sec = null;
    public UI_TipPopup m_TipPopup = null;

    public delegate void ObjParam_DlgtFunc1(object obj);

    public static PopupManager instance
    {
        get
        {
            // The object cast tests the raw reference, while the plain comparison uses Unity's
            // overloaded equality, which also reports a destroyed component as null; so with
            // MainManager present a destroyed instance is rebuilt on the next access.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = CreateManager(typeof(PopupManager).Name).AddComponent<PopupManager>();
                else
                    m_Instance = new PopupManager();
            }

            return m_Instance;
        }
    }

    public void ShowPopupTwoButton(string p_strMessage, string p_strLeft, string p_strRight, EventDelegate.Callback p_LeftFunc, EventDelegate.Callback p_RightFunc, string p_strTitle = "")
    {
        // Unity's null check is also true after PopupTwoButtonClose has destroyed the window, so
        // the next show loads a fresh one from the prefab.
        if (m_PopupTwoButton == null)
            m_PopupTwoButton = KSUIManager.CreateUI("UI/Prefabs/UI_PopupTwoButton").gameObject.AddComponent<UI_PopupTwoButton>();

        m_PopupTwoButton.PopupShow(p_strMessage, p_strLeft, p_strRight, p_LeftFunc, p_RightFunc, p_strTitle);

        // Layer choice, in order: an active menu forces "Popup"; otherwise, when the summon UI
        // exists, "Popup" is set only while a summon is active and the layer is left as it is when
        // not; only when neither applies is a "Popup" window reset to "Default".
        if (UI_Menu.IsActive)
        {
            if (m_PopupTwoButton.gameObject.layer != LayerMask.NameToLayer("Popup"))
            {
                UI_Menu.ChangeLayersRecursively(m_PopupTwoButton.transform, LayerMask.NameToLayer("Popup"));
            }
        }
        else if (InGameManager.instance.m_uiSummon != null)
        {
            if (InGameManager.instance.m_uiSummon.GetActiveSummon() && m_PopupTwoButton.gameObject.layer != LayerMask.NameToLayer("Popup"))
            {
                UI_Menu.ChangeLayersRecursively(m_PopupTwoButton.transform, LayerMask.NameToLayer("Popup"));
            }
        }
        else if (m_PopupTwoButton.gameObject.layer == LayerMask.NameToLayer("Popup"))
        {
            UI_Menu.ChangeLayersRecursively(m_PopupTwoButton.transform, LayerMask.NameToLayer("Default"));
        }
    }

    /// <summary>
    /// Independent second slot built from the same prefab as m_PopupTwoButton, with the same layer
    /// rules; PopupAllClose does not close it.
    /// </summary>
    public void ShowPopupTwoButtonSec(string p_strMessage, string p_strLeft, string p_strRight, EventDelegate.Callback p_LeftFunc, EventDelegate.Callback p_RightFunc, string p_strTitle = "")
    {
        if (m_PopupTwoButton_Sec == null)
            m_PopupTwoButton_Sec = KSUIManager.CreateUI("UI/Prefabs/UI_PopupTwoButton").gameObject.AddComponent<UI_PopupTwoButton>();

        m_PopupTwoButton_Sec.PopupShow(p_strMessage, p_strLeft, p_strRight, p_LeftFunc, p_RightFunc, p_strTitle);

        if (UI_Menu.IsActive)
        {
            if (m_PopupTwoButton_Sec.gameObject.layer != LayerMask.NameToLayer("Popup"))
            {
                UI_Menu.ChangeLayersRecursively(m_PopupTwoButton_Sec.transform, LayerMask.NameToLayer("Popup"));
            }
        }
        else if (InGameManager.instance.m_uiSummon != null)
        {
            if (InGameManager.instance.m_uiSummon.GetActiveSummon() && m_PopupTwoButton_Sec.gameObject.layer != LayerMask.NameToLayer("Popup"))
            {
                UI_Menu.ChangeLayersRecursively(m_PopupTwoButton_Sec.transform, LayerMask.NameToLayer("Popup"));
            }
        }
        else if (m_PopupTwoButton_Sec.gameObject.layer == LayerMask.NameToLayer("Popup"))
        {
            UI_Menu.ChangeLayersRecursively(m_PopupTwoButton_Sec.transform, LayerMask.NameToLayer("Default"));
        }
    }

    public void ShowPopupOneButton(string p_strMessage, string p_strCenter, EventDelegate.Callback p_Func = null, bool bPopAction = false)
    {
        if (m_PopupOneButton == null)
            m_PopupOneButton = KSUIManager.CreateUI("UI/Prefabs/UI_PopupOneButton").gameObject.AddComponent<UI_PopupOneButton>();

        m_PopupOneButton.PopupShow(p_strMessage, p_strCenter, p_Func, bPopAction);

        if (UI_Menu.IsActive)
        {
            if (m_PopupOneButton.gameObject.layer != LayerMask.NameToLayer("Popup"))
            {
                UI_Menu.ChangeLayersRecursively(m_PopupOneButton.transform, LayerMask.NameToLayer("Popup"));
            }
        }
        else if (InGameManager.instance.m_uiSummon != null)
        {
            if (InGameManager.instance.m_uiSummon.GetActiveSummon() && m_PopupOneButton.gameObject.layer != LayerMask.NameToLayer("Popup"))
            {
                UI_Menu.ChangeLayersRecursively(m_PopupOneButton.transform, LayerMask.NameToLayer("Popup"));
            }
        }
        else if (m_PopupOneButton.gameObject.layer == LayerMask.NameToLayer("Popup"))
        {
            UI_Menu.ChangeLayersRecursively(m_PopupOneButton.transform, LayerMask.NameToLayer("Default"));
        }


        // While the inventory is open, a window already moved to the "Popup" layer is also tagged
        // "TipPopup".
        if (InGameManager.instance.m_uiInven != null)
        {
            if (InGameManager.instance.m_uiInven.GetActiveInventory())
            {
                if (m_PopupOneButton.gameObject.layer == LayerMask.NameToLayer("Popup"))
                {
                    m_PopupOneButton.gameObject.tag = "TipPopup";
                }
            }
        }
    }

    /// <summary>
    /// The tip window gets no layer adjustment, unlike the button popups.
    /// </summary>
    public void ShowTipPopup(string p_strMessage)
    {
        if (m_TipPopup == null)
            m_TipPopup = KSUIManager.CreateUI("UI/Prefabs/UI_TipPopup").gameObject.AddComponent<UI_TipPopup>();

        m_TipPopup.PopupShow(p_strMessage);
    }

    /// <summary>
    /// Closes the one-button, first two-button and tip windows; the second two-button slot is not
    /// touched.
    /// </summary>
    public void PopupAllClose()
    {
        PopupTwoButtonClose();
        PopupOneButtonClose();
        TipPopupClose();
    }

    public void PopupTwoButtonClose()
    {
        // Destroy removes the whole window object; the field keeps its reference, which Unity then
        // compares equal to null.
        if (m_PopupTwoButton != null)
            UnityEngine.Object.Destroy(m_PopupTwoButton.gameObject);
    }

    public void PopupOneButtonClose()
    {
        if (m_PopupOneButton != null)
            UnityEngine.Object.Destroy(m_PopupOneButton.gameObject);
    }

    public void TipPopupClose()
    {
        if (m_TipPopup != null)
            UnityEngine.Object.Destroy(m_TipPopup.gameObject);
    }
}
