/*
 * Raid invite panel that lists the player's friends who are not already in the raid party. Each
 * row is cloned from a hidden template into a table. A static list of names and invite times
 * survives between panel instances and gives rows invited less than 15 seconds ago their remaining
 * cooldown. The list is rebuilt in Awake and on every friend-update event, which is subscribed
 * while the panel is enabled. Refresh requests a new friend list and locks the button while a
 * countdown runs.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class UI_RaidInvite : BaseUIComponent
{
	GameObject	 	m_goOriginalContent;
	UIButton		m_btRefresh;
	UILabel			m_lbCoolTime;

	/// <summary>
	/// Pairs of a friend's name and the Time.time of the invite. The list is static, so it outlives
	/// this component.
	/// </summary>
	public static List<KeyValuePair<string, float>> m_InviateFriend = new List<KeyValuePair<string, float>> ();
	/// <summary>
	/// Time of the last refresh. It is static and starts at 0, so the first enable after 10 seconds
	/// of play refreshes.
	/// </summary>
	static float	m_fAutoRefreshTIme = 0f;

	void Awake()
	{
		UIButton btn = transform.Find("Bt_Back").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, delegate () {
			// Back removes this panel through SceneManager instead of only hiding it.
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.RaidInvite);
		});

		m_btRefresh = transform.Find("Bt_Refresh").GetComponent<UIButton>();
		EventDelegate.Set(m_btRefresh.onClick, delegate () { Refresh(); });

		m_lbCoolTime = transform.Find("Bt_Refresh/Lb_CoolTime").GetComponent<UILabel>();

		m_goOriginalContent = transform.Find("UI_Friends/UI_OriginalContent").gameObject;
		// The template stays hidden, and only its active clones appear as rows.
		m_goOriginalContent.SetActive(false);

		UpdateFriend();
	}

	void OnEnable()
	{
		UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate += UpdateFriend;

		// Refreshes automatically only if more than 10 seconds have passed since the last refresh
		// by any instance.
		if (Time.time - m_fAutoRefreshTIme > 10f)
		{
			Refresh();
		}
	}

	void OnDisable()
	{
		// Each reference is null-checked because OnDisable can run while the managers are being
		// torn down.
		if (UserManager.instance != null && UserManager.instance.m_CurPlayingCharInfo != null &&
			UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate != null)
			UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate -= UpdateFriend;
	}

	void UpdateFriend()
	{
		UITable table = transform.Find("UI_Friends/UI_Table/ScrollView/Table").GetComponent<UITable>();

		if (table != null)
		{
			List<Transform> rList = table.GetChildList();
			MapData mapDataCurRaidDungeon = RaidManager.instance.GetMapDataCurRaidDungeon();

			for (int i = 0; i < rList.Count; ++i)
			{
				// Each old row is detached before Destroy, which takes effect at the end of the
				// frame, so the table no longer counts it as a child when it repositions.
				rList[i].parent = null;
				Destroy(rList[i].gameObject);
			}

			List<blame_messages.FriendInfo>		myFriends = UserManager.instance.m_CurPlayingCharInfo.friends;

			for (int i = 0; i < myFriends.Count; ++i)
			{
				// Friends already listed as raid members get no row.
				if (RaidManager.instance.GetMemberInfoByName(myFriends[i].cname) != null)
					continue;

				UI_RaidInviteContent content = Instantiate(m_goOriginalContent).AddComponent<UI_RaidInviteContent>();
				content.transform.parent = table.transform;
				content.transform.localScale = Vector3.one;
				// 15 is the same cooldown length used by the loop below.
				content.Init(myFriends[i].cname, (int)myFriends[i].level, (int)myFriends[i].attrclass, 15f);
				content.gameObject.SetActive(true);

				for (int j = 0; j < m_InviateFriend.Count; ++j)
				{
					if (m_InviateFriend[j].Key.Equals(myFriends[i].cname))
					{
						float fInviatedTime = m_InviateFriend[j].Value;
						fInviatedTime = Time.time - fInviatedTime;
						// For example, a friend invited at Time.time 100 and listed at 106 has
						// been waiting 6 seconds, so the row starts a 9-second cooldown.
						if (fInviatedTime < 15f)
						{
							float fRemainTime = 15f - fInviatedTime;
							content.StartCoolTime(fRemainTime);
						}
						else
						{
							// An invite that is 15 or more seconds old is dropped from the static
							// list. The break right after it means removing at j is not followed
							// by any further index use.
							m_InviateFriend.RemoveAt(j);
						}
						break;
					}
				}
			}

			// Asks the table to lay out the new rows.
			table.repositionNow = true;
		}
	}

	void Refresh()
	{
		NetworkManager.instance.networkSender.SendFriendListReq();
		// Both the button's enabled state and the component are turned off until BlockRefresh
		// restores them.
		m_btRefresh.isEnabled = false;
		m_btRefresh.enabled = false;
		m_lbCoolTime.gameObject.SetActive(true);

		m_lbCoolTime.text = "10";
		StartCoroutine(BlockRefresh());

		// Stamps the refresh time used by OnEnable's 10-second check.
		m_fAutoRefreshTIme = Time.time;
	}

	IEnumerator BlockRefresh()
	{
		// Counts the label down from 9 to 1, one second apart, after the initial "10". The button
		// comes back right after the ninth wait, about nine seconds after the press.
		for (int i = 9; i > 0; --i)
		{
			yield return new WaitForSeconds(1.0f);
			m_lbCoolTime.text = string.Format("{0}", i);
		}

		m_btRefresh.isEnabled = true;
		m_btRefresh.enabled = true;
		m_lbCoolTime.gameObject.SetActive(false);
	}
}
