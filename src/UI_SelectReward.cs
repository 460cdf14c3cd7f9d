/*
 * Reward choice screen with three buttons that all share ClickButton, so any of them moves the
 * scene state to ShowReward.
 */
using UnityEngine;

public class UI_SelectReward : BaseScene 
{
	UIButton	m_button1;
	UIButton	m_button2;
	UIButton	m_button3;

	void Awake()
	{
		m_button1							= transform.FindChild("Bt_Reward1").GetComponent<UIButton>();
		m_button2							= transform.FindChild("Bt_Reward2").GetComponent<UIButton>();
		m_button3							= transform.FindChild("Bt_Reward3").GetComponent<UIButton>();


		EventDelegate.Set(m_button1.onClick, ClickButton);
		EventDelegate.Set(m_button2.onClick, ClickButton);
		EventDelegate.Set(m_button3.onClick, ClickButton);
	}

	public void	ClickButton()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.ShowReward);
	}
}
