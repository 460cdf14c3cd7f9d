/*
 * Finds the object named InGameButton when the scene starts and hides it once it is clicked.
 */
using UnityEngine;


public class UI_MainLobby : BaseScene {
	
	private GameObject m_goInGameButton ;
	
	
	void Start () 
	{
		m_goInGameButton = GameObject.Find("InGameButton");
		EventDelegate.Set( m_goInGameButton.GetComponent<UIButton>().onClick , ClickButton ) ;
	}
	
	
	public void ClickButton()
	{
		m_goInGameButton.SetActive( false );
	}
}
