/*
 * Runs the free-fight screen: party slots with name and HP bar, the local player's job, level and
 * kill score in slot 0, and a countdown. Awake prepares the slots, Start begins a once-per-second
 * timer, and Update copies each tracked player's HP into the matching slot. Players enter and
 * leave through AddUserInfo and DeleteUserInfo, which edit the shared m_userInfoList and then
 * redraw the slots. AddUserInfo moves the local player to index 0, where SetKillScore compares
 * against it. When the timer runs out the list is cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_InGameFreeFightInfo : BaseUIComponent
{
    UILabel m_lbScore;
    int m_nScoreValue;

    UILabel m_lbRemainingTime;
    /// <summary>
    /// DoTimer shows this value and then lowers it, so 150 gives 151 ticks from 02 : 30 down to 00
    /// : 00.
    /// </summary>
    private long m_lTime = 150;

    struct UserInfoUI
    {
        public GameObject m_goUserInfoUI;
        public UILabel m_lbName;
        public UISlider m_slHP;
    }

    /// <summary>
    /// Sized from the raid party list when the component is constructed, so RaidManager.instance
    /// must exist by then. List entry i is drawn in slot i, so the list must not grow past this
    /// length.
    /// </summary>
    UserInfoUI[] m_userInfoUI = new UserInfoUI[RaidManager.instance.m_PartyMemberList.Length];

    class UserInfo
    {
        public PlayerInfo m_playerInfo = null;
        public string m_strName;
        public float m_fCurHP;
        public float m_fMaxHP;
    }

    List<UserInfo> m_userInfoList = new List<UserInfo>();


    void Awake()
    {
        SetUserInfoUI();
        SetPlayerInfo();
    }

    void Start()
    {
        SetRemainingTime();
    }

    void Update()
    {
        SetUserHP();
    }

    private void SetUserInfoUI()
    {
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
        {
            m_userInfoUI[i].m_goUserInfoUI = transform.Find("UserInfo/User" + i).gameObject;
            // Each slot starts hidden, with a dash and a full bar, until SetUserInfo shows it.
            m_userInfoUI[i].m_goUserInfoUI.SetActive(false);

            m_userInfoUI[i].m_lbName = transform.Find("UserInfo/User" + i + "/Lb_Name").GetComponent<UILabel>();
            m_userInfoUI[i].m_lbName.text = "-";

            m_userInfoUI[i].m_slHP = transform.Find("UserInfo/User" + i + "/Sl_HP").GetComponent<UISlider>();
            m_userInfoUI[i].m_slHP.value = 1.0f;
        }
    }

    private void SetPlayerInfo()
    {
        UISprite sJobIcon = transform.Find("UserInfo/User0/Sp_Icon/Sp_Job").GetComponent<UISprite>();
        sJobIcon.spriteName = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].jobType.ToString();
        UILabel lbLevelValue = transform.Find("UserInfo/User0/Sp_Level/Label").GetComponent<UILabel>();
        lbLevelValue.text = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].level.ToString();
        m_lbScore = transform.Find("UserInfo/User0/Lb_ScoreValue").GetComponent<UILabel>();
        m_lbScore.text = "0점";
    }

    private void InitUserInfo()
    {
        for (int i = 0; i < PlayerManager.instance.playerInfoList.Count; i++)
        {
            if (PlayerManager.instance.playerInfoList[i].strName != null)
            {
                UserInfo userInfo = new UserInfo();
                userInfo.m_playerInfo = PlayerManager.instance.playerInfoList[i];
                userInfo.m_strName = userInfo.m_playerInfo.strName;
                // -1 is a sentinel that no real reading matches, so the first SetUserHP pass
                // always writes the slider.
                userInfo.m_fCurHP = -1;
                userInfo.m_fMaxHP = (float)userInfo.m_playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
                m_userInfoList.Add(userInfo);
            }
        }
    }

    private void SetUserHP()
    {
        for (int i = 0; i < m_userInfoList.Count; i++)
        {
            float playerHP = (float)m_userInfoList[i].m_playerInfo.playerCharBase.damageCalculationData.fCURRENT_HIT_POINT;
            // Skips unchanged HP, and skips entries whose maximum is 0 so there is no division by
            // zero.
            if (!playerHP.Equals(m_userInfoList[i].m_fCurHP) && !m_userInfoList[i].m_fMaxHP.Equals(0f))
            {
                m_userInfoList[i].m_fCurHP = playerHP;
                m_userInfoUI[i].m_slHP.value = playerHP / m_userInfoList[i].m_fMaxHP;
            }
        }
    }

    private void PutMyUserInfoOnFirst(int nIndex)
    {
        UserInfo temp = new UserInfo();
        temp = m_userInfoList[0];
        // A swap, so the previous first entry moves to nIndex.
        m_userInfoList[0] = m_userInfoList[nIndex];
        m_userInfoList[nIndex] = temp;
    }

    private void SetUserInfo()
    {
        for (int i = 0; i < m_userInfoUI.Length; i++)
        {
            if (i < m_userInfoList.Count)
            {
                if (m_userInfoList[i].m_strName != null)
                {
                    // Slots are written only when visibility or name differs; an entry with a null
                    // name leaves its slot as it was.
                    if (!m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
                    {
                        m_userInfoUI[i].m_goUserInfoUI.SetActive(true);
                    }

                    if (!string.Equals(m_userInfoList[i].m_strName, m_userInfoUI[i].m_lbName.text))
                    {
                        m_userInfoUI[i].m_lbName.text = m_userInfoList[i].m_strName;
                    }
                }
            }
            else
            {
                if (m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
                {
                    m_userInfoUI[i].m_goUserInfoUI.SetActive(false);
                }
            }
        }
    }

    private void SetRemainingTime()
    {
        m_lbRemainingTime = transform.Find("CountDown/Lb_CountDown").GetComponent<UILabel>();
        InvokeRepeating("DoTimer", 0f, 1f);
    }

    private void DoTimer()
    {
        TimeSpan time = TimeSpan.FromSeconds(m_lTime);

        if (m_lTime >= 0)
        {
            // Builds MM : SS digit by digit: 150 seconds is 2 minutes 30 seconds and shows 02 :
            // 30.
            m_lbRemainingTime.text = ((time.Minutes / 10) + ""
                                   + time.Minutes % 10 + " : "
                                   + time.Seconds / 10 + ""
                                   + time.Seconds % 10).ToString();
            m_lTime--;
        }
        else
        {
            // Runs on the tick after 00 : 00 has shown; CancelInvoke stops every pending Invoke on
            // this component, not just DoTimer.
            CancelInvoke();
            EndFreeFight();
        }
    }

    private void EndFreeFight()
    {
        m_userInfoList.Clear();
    }

    public void AddUserInfo(PlayerInfo playerInfo)
    {
        UserInfo userInfo = new UserInfo();
        userInfo.m_playerInfo = playerInfo;
        userInfo.m_strName = userInfo.m_playerInfo.strName;
        userInfo.m_fCurHP = -1;
        userInfo.m_fMaxHP = (float)playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
        m_userInfoList.Add(userInfo);

        // A swap is needed only when the local player arrives after someone else; as the only
        // entry it is already first.
        if (string.Equals(userInfo.m_strName, PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName) && 
            m_userInfoList.Count > 1)
        {
            PutMyUserInfoOnFirst(m_userInfoList.Count - 1);
        }

        SetUserInfo();
    }

    public void DeleteUserInfo(string strDeletedUserName)
    {
        int nCount = 0;
        // Finds the first entry with this name; an unknown name removes nothing but still redraws
        // the slots.
        for (; nCount < m_userInfoList.Count; nCount++)
        {
            if (string.Equals(strDeletedUserName, m_userInfoList[nCount].m_strName))
            {
                break;
            }
        }

        if (nCount < m_userInfoList.Count)
        {
            m_userInfoList.RemoveAt(nCount);
        }

        SetUserInfo();
    }

    public void SetKillScore(string strKillerName, string strVictimName)
    {
        // Only kills by entry 0 raise the score, and this needs at least one entry in the list.
        // The n0 format adds group separators.
        if (string.Equals(strKillerName, m_userInfoList[0].m_strName))
        {
            m_nScoreValue++;
            MissionManager.instance.CheckMission(eMISSION_KIND.eKILL_FREEFIGHT);
            m_lbScore.text = m_nScoreValue.ToString("n0") + "점";
        }
    }
}
