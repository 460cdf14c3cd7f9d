/*
 * Loads the hot time popup, maintenance popup and in-game hot time components hidden and stores
 * them on InGameManager. It then initializes them through the callback, with the in-game hot time
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadSequence_DungeonEnchant : PreloadSequence
{
    public PreloadSequence_DungeonEnchant(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, delegateInitialiaze func) : base(eSegment, kSceneManager, kInGameManager, func) { }

    /// <summary>
    /// This override is empty, so Init leaves the base state unset.
    /// </summary>
    protected override void OnInitialize()
    { }

    public override void OnReset()
    { }

    protected override void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    {
        // All three components are queued before any callback runs, and each direct cast throws on
        // a component of another type.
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
