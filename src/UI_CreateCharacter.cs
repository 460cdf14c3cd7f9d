using UnityEngine;

public class UI_CreateCharacter : BaseScene {

	/// <summary>
	/// Scene that only opens the character select component; closing it (from the lobby) turns the
	/// lobby camera back on and returns to the previous scene.
	/// </summary>
	private void Awake() {
		
		UI_CharacterSelect _select = (UI_CharacterSelect)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.CharacterSelect );
		_select.Show( () => { MyLobbyManager.instance.m_MainCam.SetActive(true); SceneManager.instance.GoPrevScene(); } );
	}
}
