/*
 * Configures one row of the village character list as either an NPC row or a player row, setting
 * the button sprite, showing the matching sub-panel, filling the name (and level for players), and
 * binding the click. Both click handlers first close the list popup, and the NPC handler then
 * starts a talk with that NPC. m_Button is found in Awake, so the Set methods rely on Awake having
 * run, which AddComponent does at once on an active object.
 */
using UnityEngine;

public class UI_VillageCharacterListButton : MonoBehaviour
{
	private	UIButton				m_Button;
	
	void	Awake()
	{
		m_Button = transform.Find("Button").GetComponent<UIButton>();
	}
	
	public void	SetNPCButton(GameObject goNPC)
	{
		m_Button.normalSprite = "btn_guest_close_on";
		
		GameObject goNPCDescribe = transform.Find("Button/NPC").gameObject;
		goNPCDescribe.SetActive(true);
		
		UILabel	lbName = goNPCDescribe.transform.Find("Lb_Name").GetComponent<UILabel>();
		// The NPC object must carry a VillageCharacterInfo; its name is read here and the same
		// component is passed to TalkTo on click.
		lbName.text = goNPC.GetComponent<VillageCharacterInfo>().m_strName;
		
		EventDelegate.Set(m_Button.onClick, () => {
			TalkToNPC(goNPC);	
		});
	}

	public void	SetPCButton(PlayerInfo playerInfoPC)
	{
		m_Button.normalSprite = "btn_guest_war_on";
		
		GameObject goPCDescribe = transform.Find("Button/PC").gameObject;
		goPCDescribe.SetActive(true);

		UILabel	lbName = goPCDescribe.transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = playerInfoPC.strName;
		
		lbName = goPCDescribe.transform.Find("Lb_Level").GetComponent<UILabel>();
		lbName.text = "Lv. " + playerInfoPC.level.ToString();
		
		EventDelegate.Set(m_Button.onClick, () => {
			OpenPCTalkPopup(playerInfoPC);	
		});
	}
	
	void TalkToNPC(GameObject goNPC)	
	{
		// The popup is removed before the talk starts, so the list does not stay open over the
		// conversation.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
		TalkManager.instance.TalkTo(goNPC.GetComponent<VillageCharacterInfo>());
	}
	
	void	OpenPCTalkPopup(PlayerInfo playerInfoPC)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
	}
}
