/*
 * Battle result screen whose full-screen touch area appears only after a one second delay each
 * time the object is enabled; GoToMainLobby clears event triggers and cached effect resources
 * before switching to the contents flow.
 */
using UnityEngine;
using System.Collections;

public class UI_BattleResult : BaseUIComponent
{
    private UIButton m_touchArea;

    private void Awake()
    {
        m_touchArea = transform.FindChild("TouchArea").GetComponent<UIButton>();

        EventDelegate.Set(m_touchArea.onClick, delegate()
        {
            Click();
        });

        // Hidden here so the touch cannot be used until SetActiveTouchArea turns it back on.
        m_touchArea.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StartCoroutine(SetActiveTouchArea(1.0f));
        StartCoroutine(PlaySound(1.4f));
    }

    private void Click()
    {
    }

    private void GoToMainLobby()
    {
		EventTriggerManager.instance.Destroy();
		EffectResourcesManager.instance.m_EffectResObj.Clear();
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

    private void GoToNextStage()
    {
    }

    private IEnumerator SetActiveTouchArea(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        m_touchArea.gameObject.SetActive(true);
    }

    private IEnumerator PlaySound(float fTime)
    {
        yield return new WaitForSeconds(fTime);
    }
}
