using UnityEngine;

public class UI_CreateCharacter : BaseScene {

	/// <summary>
	/// Scene that only opens the character select component with a null argument.
	/// </summary>
	private void Awake() {
		
		UI_CharacterSelect _select = (UI_CharacterSelect)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.CharacterSelect );
		_select.Show( SceneManager.instance.GoPrevScene );
	}
}
