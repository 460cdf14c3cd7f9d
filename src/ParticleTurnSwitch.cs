/*
 * Lets callers show or hide this component's game object through SetActiveFx.
 */
using UnityEngine;

public class ParticleTurnSwitch : MonoBehaviour
{
    public bool m_bPay;
    private UIToggle m_toggle;

    void Start()
    {
    }

    public void SetActiveFx(bool value)
    {
        gameObject.SetActive(value);
    }
}
