/*
 * Loading indicator whose camera, container and sprite children are shown in Awake only for
 * guest-to-Google login or the title or in-game flow, and hidden otherwise.
 */
using UnityEngine;

public class UI_Indicator : BaseUIComponent {

	private UISprite m_spIndicator;

	public UI_Indicator()
	{
	}

	public void Awake()
	{
		GameObject camera = transform.FindChild ("Camera").gameObject;
		GameObject contariner = transform.FindChild ("Container").gameObject;

		UISprite spIndicator = transform.FindChild("Sprite").GetComponent<UISprite>();

		if(MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE || MainManager.instance.currentFlow == eMAIN_FLOW.eTITLE
		   || MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
		{
			camera.SetActive(true);
			contariner.SetActive(true);
			spIndicator.gameObject.SetActive(true);
		}
		else
		{
			camera.SetActive(false);
			contariner.SetActive(false);
			spIndicator.gameObject.SetActive(false);
		}

		m_spIndicator = spIndicator;
    }
	
	/// <summary>
	/// Turns on only the sprite; the camera and container keep the state Awake set.
	/// </summary>
	public void Show() 
	{
		m_spIndicator.gameObject.SetActive(true);
    }
}
