/*
 * Fills one friend row from a FriendInfo: name, time since last login, class icon, level, and
 * buttons that send delete, send-point and show-info requests for that friend. The remaining-time
 * label on the send button works as the send lock. SetBlock shows or hides it, and CanSend is true
 * only while it is hidden.
 */
using UnityEngine;
using blame_messages;
using System;
using System.Collections.Generic;

public class UI_Friend_Game_Content : UI_FriendContentBase
{
    
    UILabel         m_lbRemainTime;

   	public FriendInfo	FriendData{ get; private set;}
    /// <summary>
    /// Only valid after Init, because m_lbRemainTime is looked up there.
    /// </summary>
    public bool         CanSend{get { return !m_lbRemainTime.gameObject.activeSelf; } }


    public void Init(FriendInfo friendInfo)
    {
        FriendData = friendInfo;

        UILabel lbName          = transform.Find("Lb_Name").GetComponent<UILabel>();
        lbName.text             = friendInfo.cname;

        UILabel lbLastEnter     = transform.Find("Lb_LastEnter").GetComponent<UILabel>();
        lbLastEnter.text        = string.Format("최종 접속 시간 : {0} 전" , GetDateFromNow(friendInfo.logindate));

        UISprite spIcon         = transform.Find("Sp_Icon").GetComponent<UISprite>();
        spIcon.spriteName       = GetIconName(friendInfo.attrclass);

        UILabel lbLevel         = transform.Find("Sp_Icon/Lb_Level").GetComponent<UILabel>();
        lbLevel.text            = string.Format("LV {0}",friendInfo.level);

        UIButton btDelete       = transform.Find("Bt_Delete").GetComponent<UIButton>();
        // The lambdas capture friendInfo, so calling Init again replaces the handlers with ones
        // for the new friend.
        EventDelegate.Set( btDelete.onClick, delegate{ ClickDelete(friendInfo.index); }); 

        UIButton btSend         = transform.Find("Bt_Send").GetComponent<UIButton>();
        EventDelegate.Set( btSend.onClick, delegate{ SendPoint(friendInfo.index); });

        m_lbRemainTime          = transform.Find("Bt_Send/Lb_RemainTime").GetComponent<UILabel>(); 
        // The row starts locked or unlocked according to the time GetDiffTime returns for
        // giftdate.
        SetBlock(UtilManager.instance.GetDiffTime( friendInfo.giftdate ));
        
        UIButton btDetail       = transform.Find("Bt_Detail").GetComponent<UIButton>();
        EventDelegate.Set(btDetail.onClick, delegate {SendGetFriendInfo(friendInfo.cname); }); 

        Vector3 pos             = transform.localPosition;
        pos.z                   = 0;
        transform.localPosition = pos;
    }

    /// <summary>
    /// A positive span shows the label. After one extra hour is added, it shows whole days if there
    /// is at least one, otherwise hours. For example, 2h30m becomes 3h30m and shows "3 시간", and
    /// 23h30m becomes 1d0h30m and shows "1 일". A zero or negative span hides the label and makes
    /// CanSend true.
    /// </summary>
    public void SetBlock(TimeSpan diffTime)
    {
        if (diffTime.TotalHours > 0) 
        {
            m_lbRemainTime.gameObject.SetActive(true);
            diffTime = diffTime.Add(new TimeSpan(1,0,0));
            if (diffTime.Days > 0)
            {
                m_lbRemainTime.text = string.Format("{0} 일", diffTime.Days);
            }
            else
            {
                m_lbRemainTime.text = string.Format("{0} 시간", diffTime.Hours);
            }
        }
        else
        {
            m_lbRemainTime.gameObject.SetActive(false);
        }
    }

    private void SendGetFriendInfo(string strName)
    {
        NetworkManager.instance.networkSender.SendShowFriendInfoReq(strName);
    }

    private void ClickDelete(long lFriendUid)
    {
        NetworkManager.instance.networkSender.SendDeleteFriendReq(lFriendUid);
    }

    /// <summary>
    /// Sends the same request as the send-all button, with a list of just this one friend.
    /// </summary>
    private void SendPoint(long lFriendUid)
    {
        List< long >    lFriendUids = new List<long>();
        lFriendUids.Add(lFriendUid);
        NetworkManager.instance.networkSender.SendSendFriendShipMailReq(lFriendUids);
    }
}
