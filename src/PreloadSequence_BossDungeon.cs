/*
 * Loads the boss dungeon HP bar, result and fail UI components hidden and stores each on
 * InGameManager. The callback then fills each one with data, in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadSequence_BossDungeon : PreloadSequence
{
    public PreloadSequence_BossDungeon(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, delegateInitialiaze func) : base(eSegment, kSceneManager, kInGameManager, func) { }

    /// <summary>
    /// This override is empty, so Init leaves the base state unset.
    /// </summary>
    protected override void OnInitialize()
    { }

    public override void OnReset()
    { }

    protected override void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    {
        // All three components are created and queued before any is initialized. Each cast throws
        // if SceneManager returns a component of another type.
        m_kInGameManager.m_uiBossDGHP = (UI_BossDG_HP)ComponentLoad(SceneManager.eCOMPONENT.BossDG_HP, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiBossDGResult = (UI_ResultBossDungeon)ComponentLoad(SceneManager.eCOMPONENT.ResultBossDungeon, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        m_kInGameManager.m_uiBossDGFail = (UI_BossDungeonFail)ComponentLoad(SceneManager.eCOMPONENT.BossDungeonFail, dicComponentInitialize, EComponentLoadType.FULL_LOAD, false);
        
        ComponentInitialize(SceneManager.eCOMPONENT.BossDG_HP);
        ComponentInitialize(SceneManager.eCOMPONENT.ResultBossDungeon);
        ComponentInitialize(SceneManager.eCOMPONENT.BossDungeonFail);
    }

    protected override void OnClose()
    { }
}
