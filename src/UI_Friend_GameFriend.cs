/*
 * Shows the player's game friends as a sortable list of rows and sends friendship points to them.
 * OnEnable may request a fresh friend list and then starts CreateList, which waits until the
 * current character's friends list is non-null and hands it to CraeteFriendList. CraeteFriendList
 * sorts that list in place, destroys the old rows and builds one UI_Friend_Game_Content per
 * friend. The sort popup and the send-all button both work on the stored m_friends and m_contents.
 * The static flag and the checker coroutine on MainManager allow a list request at most once per
 * 10-second window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;
using Facebook.Unity;
using System;

public class UI_Friend_GameFriend : MonoBehaviour
{
    /// <summary>
    /// NAME_UP and NAME_DOWN order by cname ascending and descending. LOGIN_UP puts larger
    /// logindate values first and LOGIN_DOWN puts smaller ones first.
    /// </summary>
    public enum eSORT
    {
        NAME_UP,
        NAME_DOWN,
        LOGIN_UP,
        LOGIN_DOWN,
    }
    GameObject          m_goOriginalContent;
    UITable             m_table;

    List< UI_Friend_Game_Content >m_contents;
    UILabel             m_lbNumber;
    GameObject          m_goNotExist;

    KSPopupList         m_sort;
    /// <summary>
    /// Remembered by CraeteFriendList, so that when the panel is enabled again CreateList rebuilds
    /// the rows in the last chosen order.
    /// </summary>
    eSORT               m_eSortState;

    /// <summary>
    /// Refers to the same list object as UserManager's friends, not a copy, so sorting and
    /// DeleteFriend change that shared list as well.
    /// </summary>
    List< FriendInfo >  m_friends;

    /// <summary>
    /// Static and false until CheckSendTime's 10 seconds have passed. While it is false, OnEnable
    /// reuses whatever friend list is already held.
    /// </summary>
    public static bool m_bCanSendList;
    private static Coroutine    m_checker;

    void Awake()
    {
        m_goOriginalContent = transform.Find("UI_Table/Sp_Component").gameObject;
        m_goOriginalContent.SetActive(false);
        m_table             = transform.Find("UI_Table/ScrollView/Table").GetComponent<UITable>();
        m_lbNumber          = transform.Find("Sp_Info/Lb_Number").GetComponent<UILabel>();
        m_goNotExist        = transform.Find("Sp_NotExist").gameObject;

        m_sort              = transform.Find("Sp_Info/UI_Sorting").gameObject.AddComponent<KSPopupList>();

        List< KSPopupContentDataBase >  dats = new List<KSPopupContentDataBase>();
        // Each popup entry gets two callbacks that rebuild the list from m_friends, one for the
        // ascending sort and one for the descending sort.
        dats.Add(new KSPopupContentDataBase( "이름 순", true,
                 new EventDelegate.Callback( delegate
                                            {
                                                CraeteFriendList( m_friends, eSORT.NAME_UP);
                                            })
               , new EventDelegate.Callback( delegate
                                            {
                                                CraeteFriendList( m_friends, eSORT.NAME_DOWN);
                                            })));
        dats.Add(new KSPopupContentDataBase( "접속 순", true,
                 new EventDelegate.Callback( delegate
                                            {
                                                CraeteFriendList( m_friends, eSORT.LOGIN_UP);
                                            })
               , new EventDelegate.Callback( delegate
                                            {
                                                CraeteFriendList( m_friends, eSORT.LOGIN_DOWN);
                                            })));
        m_sort.Init(dats, KSPopupList.eVECTOR.DOWN);

        
        UIButton        bt = transform.Find("Sp_Info/Bt_SendAll").GetComponent<UIButton>();
        // The lambda reads m_contents when the button is clicked, so it always uses the rows from
        // the latest rebuild.
        EventDelegate.Set(bt.onClick, delegate{ SendAll(m_contents); });
    }

    void OnEnable()
    {
        if(m_bCanSendList)
        {
            // The friends list is cleared first so that CreateList keeps waiting until friends is
            // set to a non-null list again, instead of drawing the old one.
            UserManager.instance.m_CurPlayingCharInfo.friends = null;
            NetworkManager.instance.networkSender.SendFriendListReq();
        }
        StartCoroutine(CreateList());
    }

    IEnumerator CreateList()
    {
        // Waits frame by frame until the friend list is present, then reads it from UserManager.
        while(UserManager.instance.m_CurPlayingCharInfo.friends == null)
            yield return null;

        m_friends = UserManager.instance.m_CurPlayingCharInfo.friends;
        // Uses the stored m_eSortState. On the first run that is the enum default, NAME_UP.
        CraeteFriendList( m_friends, m_eSortState);
    }

    /// <summary>
    /// The coroutine runs on MainManager, so the cooldown continues while this panel is inactive.
    /// Calling this again stops the running check and starts the 10 seconds over.
    /// </summary>
    public static void StartChecking()
    {
        if(m_checker != null)
            MainManager.instance.StopCoroutine(m_checker);

        m_checker = MainManager.instance.StartCoroutine(CheckSendTime());
    }

    /// <summary>
    /// Each row whose friend index appears in lFriendUids is blocked for 24 hours. SetBlock adds
    /// one hour, so 25 hours gives Days = 1 and the label shows "1 일". The inner break stops
    /// looking once that row's match is found.
    /// </summary>
    public void RecieveSendPoint(List< long > lFriendUids)
    {
        for(int i = 0; i < m_contents.Count; ++i)
        {
            for(int j = 0; j < lFriendUids.Count; ++j)
            {
                if(m_contents[i].FriendData.index == lFriendUids[j])
                {
                    System.TimeSpan     time = new TimeSpan();
                    time = time.Add(new System.TimeSpan(24, 0, 0));
                    m_contents[i].SetBlock(time);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the first friend with a matching index. It then reuses the existing rows instead of
    /// rebuilding them. For example, with 3 friends, deleting the second one re-initialises rows 0
    /// and 1 with the former friends 0 and 2, and hides row 2.
    /// </summary>
    public void DeleteFriend(long lFriendUid)
    {
        for(int i = 0; i < m_friends.Count; ++i)
        {
            if(m_friends[i].index == lFriendUid)
            {
                m_friends.Remove(m_friends[i]);
                break;
            }
        }
        for(int i = 0; i < m_contents.Count; ++i)
        {
            if(i < m_friends.Count)
                m_contents[i].Init(m_friends[i]);
            else
            {
                m_contents[i].gameObject.SetActive(false);
            }
        }

        m_lbNumber.text = GetFriendNumber(m_friends.Count);

        // Shows the "not exist" marker only when no friends remain.
        if(m_friends.Count == 0)
        {
            m_goNotExist.SetActive(true);
        }
        else
        {
            m_goNotExist.SetActive(false);
        }
    }

    /// <summary>
    /// The flag stays false for 10 seconds from the moment the coroutine starts, and only then
    /// allows a new list request.
    /// </summary>
    private static IEnumerator CheckSendTime()
    {
        m_bCanSendList = false;
        yield return new WaitForSeconds(10);
        m_bCanSendList = true;
    }

    private void SendAll(List< UI_Friend_Game_Content > contents)
    {
        List< long >    lFriendUids = new List<long>();
        // m_contents is null until the first non-empty list is built.
        if(m_contents != null)
        {
            for(int i = 0; i < m_contents.Count; ++i)
            {
                // activeSelf skips rows that DeleteFriend hid. CanSend skips rows whose
                // remaining-time label is showing.
                if(m_contents[i].gameObject.activeSelf && m_contents[i].CanSend)
                {
                    lFriendUids.Add(m_contents[i].FriendData.index);
                }
            }
        }

        // If no friend qualifies, a popup is shown and no request is sent.
        if(lFriendUids.Count == 0)
        {
            PopupManager.instance.ShowPopupOneButton("포인트를 보낼 수 있는 친구가 없습니다.", CDataManager.m_LocalText["ok"]);
            return;
        }

        NetworkManager.instance.networkSender.SendSendFriendShipMailReq(lFriendUids);
    }

    /// <summary>
    /// List.Sort reorders the list passed in and returns that same list, not a new one.
    /// </summary>
    private List< FriendInfo > Sort(List< FriendInfo > friends, eSORT eSort)
    {
        switch(eSort)
        {
            case UI_Friend_GameFriend.eSORT.NAME_UP:
                friends.Sort(delegate(FriendInfo friend0, FriendInfo friend1){return friend0.cname.CompareTo(friend1.cname);});
                break;
            case UI_Friend_GameFriend.eSORT.NAME_DOWN:
                friends.Sort(delegate(FriendInfo friend0, FriendInfo friend1){return friend0.cname.CompareTo(friend1.cname) * -1;});
                break;
            case UI_Friend_GameFriend.eSORT.LOGIN_UP:
                friends.Sort(delegate(FriendInfo friend0, FriendInfo friend1){return friend0.logindate.CompareTo(friend1.logindate) * -1;});
                break;
            case UI_Friend_GameFriend.eSORT.LOGIN_DOWN:
                friends.Sort(delegate(FriendInfo friend0, FriendInfo friend1){return friend0.logindate.CompareTo(friend1.logindate);});
                break;
        }
        return friends;
    }

    private string	GetFriendNumber( int nNumber )
    {
       // Only the current count changes. The "/ 50" part is fixed text.
       return string.Format("{0} / 50명", nNumber);
    }

    private void    CraeteFriendList(List< FriendInfo > friends, eSORT eSort)
    {
        m_eSortState = eSort;

        List< FriendInfo >     lSortedFriends = Sort(friends, eSort);

		// DestroyImmediate removes the old rows at once, rather than at the end of the frame, so
		// they are no longer children of the table when Reposition runs.
		if( m_contents != null )
		{

            for(int i = 0; i < m_contents.Count; ++i)
        	{
            	GameObject.DestroyImmediate(m_contents[i].gameObject);
        	}
            m_contents.Clear();
		}


        m_lbNumber.text = GetFriendNumber(lSortedFriends.Count);
        // With zero friends, m_contents stays as the cleared list, or null if it was never
        // created, and only the empty marker is shown.
        if(lSortedFriends.Count == 0)
        {
            m_goNotExist.SetActive(true);
        }
        else
        {
            m_goNotExist.SetActive(false);
            m_contents = new List<UI_Friend_Game_Content>();
            for(int i = 0; i < lSortedFriends.Count; ++i)
            {
                // Each row is cloned from the hidden template and gets a new component. The clone
                // is activated after being parented under the table.
                UI_Friend_Game_Content  content = Instantiate(m_goOriginalContent).AddComponent< UI_Friend_Game_Content >();            
                content.transform.parent        = m_table.transform;
                content.gameObject.SetActive(true);
                content.transform.localScale    = Vector3.one;
                content.Init(lSortedFriends[i]);
                m_contents.Add(content);
            }
            // Lays out the new children in the table after all rows have been added.
            m_table.Reposition();
        }
    }
}
