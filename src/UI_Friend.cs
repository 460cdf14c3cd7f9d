/*
 * Sets up the friends scene by registering the back button and top info bar and attaching the game
 * friend, application and search controllers to their child panels. It also toggles a new badge on
 * the first and third tabs.
 */
using UnityEngine;

public class UI_Friend : BaseScene {

	GameObject newObj_GameFriend;
	GameObject newObj_Application;

	public UI_Friend_GameFriend GameFriend { get; private set; }
	public UI_Friend_Application Application { get; private set; }
	public UI_Friend_Search SearchFriend { get; private set; }

	void Awake() {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

		// The controllers are added at runtime, so they exist only after this Awake has run.
		GameFriend = transform.Find("Sp_GameFriend").gameObject.AddComponent<UI_Friend_GameFriend>();
		Application = transform.Find("Sp_FriendApplication").gameObject.AddComponent<UI_Friend_Application>();
		SearchFriend = transform.Find("Sp_SearchFriend").gameObject.AddComponent<UI_Friend_Search>();

		newObj_GameFriend = transform.FindChild("UI_Tab/Tg_Tab0/Sp_New").gameObject;
		newObj_GameFriend.SetActive(CheckGameFriendNew());

		newObj_Application = transform.FindChild("UI_Tab/Tg_Tab2/Sp_New").gameObject;
		newObj_Application.SetActive(CheckFriendApplicationNew());

        // Places the scene root 2000 units along z.
        Vector3 pos = new Vector3(0, 0, 2000);
        transform.localPosition = pos;
	}

    bool CheckGameFriendNew()
    {
        if (UtilManager.instance.CheckNewGameFriend())
        {
            return true;
        }

		return false;
    }

    bool CheckFriendApplicationNew()
    {
        // The badge shows while any friend mail is pending.
        if (UserManager.instance.m_CurPlayingCharInfo.friendsMail.Count > 0)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Recomputes both badges from current state; the search tab has none.
	/// </summary>
	public void RefleshNewMark()
	{
		newObj_GameFriend.SetActive (CheckGameFriendNew());
		newObj_Application.SetActive (CheckFriendApplicationNew());
	}
}
