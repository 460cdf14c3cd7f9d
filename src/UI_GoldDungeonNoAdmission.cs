/*
 * Popup that destroys its own GameObject when the Bt_Right button is clicked.
 */
using UnityEngine;

public class UI_GoldDungeonNoAdmission : BaseUIComponent
{
    UIButton m_btRight;
    void Awake()
    {
        m_btRight = transform.FindChild("Bt_Right").GetComponent<UIButton>();
        EventDelegate.Add(m_btRight.onClick, delegate()
        {
            Destroy(gameObject);
        });
    }
}
