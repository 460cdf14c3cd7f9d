/*
 * Hides the invite row template and finds the table during Awake. Nothing else is set up here.
 */
using UnityEngine;
using blame_messages;
using Facebook.Unity;

public class UI_Friend_Invite : MonoBehaviour
{
    GameObject              m_goContent_Original;
    UITable                 m_table;

    void Awake()
    {
        m_goContent_Original        = transform.Find("UI_Right/UI_Table/Sp_Content").gameObject;
        m_goContent_Original.SetActive(false);
        m_table                     = transform.Find("UI_Right/UI_Table/ScrollView/Table").GetComponent<UITable>();
    }
}
