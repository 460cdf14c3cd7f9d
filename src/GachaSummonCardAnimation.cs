/*
 * Keeps a callback from SetAnimationFinshied; OnFinished activates the passed object, runs that
 * callback, which must be set, then plays a sound.
 */
using UnityEngine;
using System;

public class GachaSummonCardAnimation : MonoBehaviour {

    Action ActionFinished;

    public void SetAnimationFinshied(Action finished) {

        ActionFinished = finished;
    }

    public void OnFinished(GameObject kObject) {
        
        kObject.SetActive(true);
        ActionFinished();
        SoundManager.instance.PlayFx("FX_Gacha_Fix", Vector3.zero);
    }
}
