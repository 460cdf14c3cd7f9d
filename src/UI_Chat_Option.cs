/*
 * Chat filter options popup. Four toggles are loaded from PlayerPrefs strings on wake and written
 * back as boolean strings when the popup closes through its close button.
 */
using UnityEngine;

public class UI_Chat_Option : BaseUIComponent
{
	private void Awake()
	{
		UIToggle tgWhisper = base.transform.Find("UI_Option/Tg_Whisper").GetComponent<UIToggle>();
		UIToggle tgGuild = base.transform.Find("UI_Option/Tg_Guild").GetComponent<UIToggle>();
		UIToggle tgParty = base.transform.Find("UI_Option/Tg_Party").GetComponent<UIToggle>();
		UIToggle tgSystem = base.transform.Find("UI_Option/Tg_System").GetComponent<UIToggle>();
		bool value;
		// A key that is missing, or whose string is not a boolean, fails TryParse, so that toggle
		// keeps the value set in the scene.
		if (bool.TryParse(PlayerPrefs.GetString("Chat_Whisper"), out value))
		{
			tgWhisper.value = value;
		}
		if (bool.TryParse(PlayerPrefs.GetString("Chat_Guild"), out value))
		{
			tgGuild.value = value;
		}
		if (bool.TryParse(PlayerPrefs.GetString("Chat_Party"), out value))
		{
			tgParty.value = value;
		}
		if (bool.TryParse(PlayerPrefs.GetString("Chat_System"), out value))
		{
			tgSystem.value = value;
		}
		UIButton closeButton = base.transform.Find("Bt_Close").GetComponent<UIButton>();
		// The toggles are captured by the delegate, so ClickClose reads their state at click time.
		// Values are saved only on this path.
		EventDelegate.Set(closeButton.onClick, delegate
		{
			this.ClickClose(tgWhisper, tgGuild, tgParty, tgSystem);
		});
	}

	private void ClickClose(UIToggle tgWhisper, UIToggle tgGuild, UIToggle tgParty, UIToggle tgSystem)
	{
		this.SaveOption(tgWhisper, tgGuild, tgParty, tgSystem);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Chat_Option);
	}

	/// <summary>
	/// bool.ToString writes "True" or "False", which bool.TryParse in Awake reads back on the next
	/// open.
	/// </summary>
	private void SaveOption(UIToggle tgWhisper, UIToggle tgGuild, UIToggle tgParty, UIToggle tgSystem)
	{
		PlayerPrefs.SetString("Chat_Whisper", tgWhisper.value.ToString());
		PlayerPrefs.SetString("Chat_Guild", tgGuild.value.ToString());
		PlayerPrefs.SetString("Chat_Party", tgParty.value.ToString());
		PlayerPrefs.SetString("Chat_System", tgSystem.value.ToString());
	}
}
