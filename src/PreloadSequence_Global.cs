/*
 * Every hook is empty, so loading this segment only changes the base state to LOADED and touches
 * no components.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadSequence_Global : PreloadSequence
{
    public PreloadSequence_Global(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, delegateInitialiaze func) : base(eSegment, kSceneManager, kInGameManager, func) { }

    protected override void OnInitialize()
    { }

    public override void OnReset()
    { }

    protected override void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    { }

    protected override void OnClose()
    { }
}
