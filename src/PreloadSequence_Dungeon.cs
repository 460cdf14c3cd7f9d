/*
 * Loads six dungeon UI components hidden: the hot time popup and banner, the maintenance popup,
 * the event, the rebirth notice and the boss dungeon lobby. Each one is stored on its
 * InGameManager field and queued, then initialized through the callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadSequence_Dungeon : PreloadSequence
{
    public PreloadSequence_Dungeon(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, delegateInitialiaze func) : base(eSegment, kSceneManager, kInGameManager, func) { }

    /// <summary>
    /// This override is empty, so Init does not reset the base state for this sequence.
    /// </summary>
    protected override void OnInitialize()
    { }

    public override void OnReset()
    { }

    protected override void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    {
        // All six components are created and queued before the first callback, and each cast
        // throws if the returned component is of another type.
        m_kInGameManager.m_uiHotTimePopup = (UI_HotTimePopup)ComponentLoad(SceneManager.eCOMPONENT.HotTimePopup, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiMainTenancePopup = (UI_MaintenancePopup)ComponentLoad(SceneManager.eCOMPONENT.MaintenancePopup, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiInGameHotTime = (UI_InGameHotTime)ComponentLoad(SceneManager.eCOMPONENT.InGameHotTime, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiEvent = (UI_Event)ComponentLoad(SceneManager.eCOMPONENT.Event, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiRebirthNotice = (UI_RebirthNotice)ComponentLoad(SceneManager.eCOMPONENT.RebirthNotice, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiBossDGLobby = (UI_BossDungeonLobby)ComponentLoad(SceneManager.eCOMPONENT.BossDungeonLobby, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);

        // Initialization order differs from load order: the in-game hot time component is filled
        // before the hot time popup.
        ComponentInitialize(SceneManager.eCOMPONENT.InGameHotTime);
        ComponentInitialize(SceneManager.eCOMPONENT.HotTimePopup);
        ComponentInitialize(SceneManager.eCOMPONENT.MaintenancePopup);
        ComponentInitialize(SceneManager.eCOMPONENT.Event);
        ComponentInitialize(SceneManager.eCOMPONENT.RebirthNotice);
        ComponentInitialize(SceneManager.eCOMPONENT.BossDungeonLobby);
    }

    protected override void OnClose()
    { }
}
