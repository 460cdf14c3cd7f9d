/*
 * Loads three components hidden (the hot time popup, the maintenance popup and the in-game hot
 * time) and stores them on InGameManager. The callback then fills them, starting with the in-game
 * hot time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadSequence_DungeonRebirth : PreloadSequence
{
    public PreloadSequence_DungeonRebirth(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, delegateInitialiaze func) : base(eSegment, kSceneManager, kInGameManager, func) { }

    /// <summary>
    /// This override is empty, so Init does not set the base state here.
    /// </summary>
    protected override void OnInitialize()
    { }

    public override void OnReset()
    { }

    protected override void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    {
        // Every component is queued before initialization begins, and each cast throws if
        // SceneManager returns another component type.
        m_kInGameManager.m_uiHotTimePopup = (UI_HotTimePopup)ComponentLoad(SceneManager.eCOMPONENT.HotTimePopup, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiMainTenancePopup = (UI_MaintenancePopup)ComponentLoad(SceneManager.eCOMPONENT.MaintenancePopup, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiInGameHotTime = (UI_InGameHotTime)ComponentLoad(SceneManager.eCOMPONENT.InGameHotTime, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);

        ComponentInitialize(SceneManager.eCOMPONENT.InGameHotTime);
        ComponentInitialize(SceneManager.eCOMPONENT.HotTimePopup);
        ComponentInitialize(SceneManager.eCOMPONENT.MaintenancePopup);
    }

    protected override void OnClose()
    { }
}
