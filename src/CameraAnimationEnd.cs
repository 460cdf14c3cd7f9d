/*
 * Relays an animation-end callback to the CameraManager assigned through cameraManager, which must
 * be set beforehand.
 */
using UnityEngine;

public class CameraAnimationEnd : MonoBehaviour {

    CameraManager m_CameraManager = null;

    public void CameraAnimationEndEnter()
    {
        m_CameraManager.CameraAnimationEnd();
    }

    public CameraManager cameraManager
    {
        set { this.m_CameraManager = value; }
    }

}
