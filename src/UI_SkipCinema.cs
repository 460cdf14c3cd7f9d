/*
 * Ends the current cinematic scene when the Lb_Skip button is clicked, by calling
 * InGameManager.SetEndSceneEvent.
 */
using UnityEngine;

public class UI_SkipCinema : BaseUIComponent 
{
	UIButton						m_btSkip;

	void Awake()
	{
		m_btSkip			= transform.Find("Lb_Skip").GetComponent<UIButton>();
		EventDelegate.Set( m_btSkip.onClick, delegate(){ InGameManager.instance.SetEndSceneEvent(); } );
	}
}
