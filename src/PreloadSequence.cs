/*
 * Base class for the segment sequences. The public Init, Load and Reset methods wrap protected
 * hooks that subclasses override. The state moves to LOADED after a load and back to EMPTY on
 * close. ComponentLoad is the helper subclasses use to create a UI component, queue it for data
 * and set its active flag, while the stored callback initializes the queued components.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadSequence : LoadSequence<EPreloadSegment>
{
    public delegate void delegateInitialiaze(SceneManager.eCOMPONENT eComponent);

    protected delegateInitialiaze ComponentInitialize;

    protected EPreloadState m_ePreloadState;

    protected SceneManager m_kSceneManager;
    protected InGameManager m_kInGameManager;
    
    public PreloadSequence(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, delegateInitialiaze func) : base(eSegment)
    {
        m_kSceneManager = kSceneManager;
        m_kInGameManager = kInGameManager;
        
        this.ComponentInitialize += func;
    }

    public override void Init()
    {
        OnInitialize();
    }

    protected override void OnInitialize() 
    {
        // The subclasses shown override this without calling base, so for them Init does not set
        // this state.
        m_ePreloadState = EPreloadState.EMPTY;
    }

    public override void Reset()
    {
        OnReset();
        // Close is also called from the base class finalizer, so OnClose can run outside an
        // explicit Reset.
        Close();
    }

    public override void OnReset()
    { }

    public override void Load(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    {
        OnLoad(dicComponentInitialize);
        // The state is set only after OnLoad returns, so an exception inside OnLoad leaves the
        // earlier state.
        m_ePreloadState = EPreloadState.LOADED;
    }

    protected override void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize)
    { }

    protected BaseUIComponent ComponentLoad(SceneManager.eCOMPONENT eComponent, Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize, EComponentLoadType eComponentLoadType, bool bActive)
    {        
        BaseUIComponent kBaseUIComponent = m_kSceneManager.SetUIComponent(eComponent);
	    GameObject kGameObject = null;

        switch (eComponentLoadType)
        {
            case EComponentLoadType.FULL_LOAD :
                // Only FULL_LOAD queues the component for the callback, and Add throws if the same
                // component is still queued.
                dicComponentInitialize.Add(eComponent, kBaseUIComponent);   
                break;
        }

        kGameObject = kBaseUIComponent.gameObject;
        kGameObject.SetActive(bActive);

        return kBaseUIComponent;
    }

    protected override void Close()
    {
        m_ePreloadState = EPreloadState.EMPTY;
        OnClose();
    }

    protected override void OnClose()
    { }
}
