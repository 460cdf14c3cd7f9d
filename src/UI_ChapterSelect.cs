/*
 * Scene script that, on Awake, requests the top info bar and back button from SceneManager and
 * binds the Bt_Chapter1 child button's click to ClickChapter1.
 */
using UnityEngine;

public class UI_ChapterSelect : BaseScene 
{
    UIButton m_btChapter1 = null;

	void Awake()
	{
        // 개체 생성
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);

        m_btChapter1 = transform.FindChild("Bt_Chapter1").GetComponent<UIButton>();


        EventDelegate.Set( m_btChapter1.onClick, ClickChapter1);

    }


    void ClickChapter1()
    {


    }
}
