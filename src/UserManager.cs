/*
 * Keeps the signed-in user's session data: lobby characters, currencies, mail, attendance and
 * hot-time state, plus a heartbeat loop. Other code reaches it through the lazily built instance.
 * Initialize must run before the character list methods, since it creates that list. Gem changes
 * go into cash here, while REWARD_GOLD and REWARD_CURSEOR go to the local player's PlayerInfo, and
 * the in-game top bar is refreshed when present. The heartbeat coroutine sends a request every 300
 * real seconds unless bSendLivePkt is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using blame_messages;

public class UserManager : ObteVex.IxbeTra
{
    static UserManager m_Instance;
    public static UserManager instance {
        get {
            // The cast compares the raw reference, which catches a never-set instance. The plain
            // comparison uses Unity's overloaded equality, which also treats a destroyed component
            // as null, so a new one is made then. Without MainManager the instance is built with
            // new instead of being added to a created GameObject.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null)) {
                if (MainManager.instance != null)
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(UserManager).Name).AddComponent<UserManager>();
                else
                    m_Instance = new UserManager();
            }
            return m_Instance;
        }
    }

    public int iUserCount;

    public List<CharacterLobbyInfo> m_CharacterInfos { get; private set; }
    public CharacterLobbyInfo m_CurPlayingCharInfo { get; private set; }
    public CharacterInfo SelectedCharacterInfo { get; set; }
    public List<MailBoxInfo> Mails { get; set; }
    public List<ChapterCount> ChapterCounts { get; set; }
    public long cash { get; set; }
    public long cash_B { get; set; }
    public UI_AttendNew.eUSER_TYPE userType { get; set; }
    public List<AttendInfo> m_AttendInfo { get; private set; }
    public NewInfo newInfo { get; set; }
    public long PurchaseSkillPoint { get; set; }

    public long m_last_select_character = 0;
    public int m_CurPlayingCharIdx = -1;

    /// <summary>
    /// Largest gap allowed between time_SendLivePkt and time_RecvLivePkt before
    /// IsOverLimitTimeOnHeartBeat reports a timeout.
    /// </summary>
    const int MAX_RESPONSETIME_HEARTBEAT = 10;

    public float time_SendLivePkt = 0;
    public bool bSendLivePkt = false;
    public float time_RecvLivePkt = 0;

    public eATTEND_STATE m_attendState = eATTEND_STATE.ATTEND_NONE;

    public ShopData m_PaiedShopData = null;

    public HotTimeInfo m_HotTimeInfo = null;
    public float m_HotTime_AddExp_Value = 0f;
    public double m_HotTime_AddGold_Value = 0d;
    public bool m_bLoginFlag = false;

    public override void Initialize()
    {
        m_CharacterInfos = new List<CharacterLobbyInfo>();
        ChapterCounts = new List<ChapterCount>();
    }

    public void AddCharacterLobbyInfo(CharacterLobbyInfo info)
    {
        m_CharacterInfos.Add(info);
    }

    public void InsertCharacterLobbyInfo(int idx, CharacterLobbyInfo info)
    {
        m_CharacterInfos.Insert(idx, info);
    }

    public void SetCurrentPlayingCharacterInfo(int charIdx)
    {
        // Points the inventory manager at the chosen character's InventoryItems. charIdx must be a
        // valid index into m_CharacterInfos.
        InventoryManager.instance.inventoryItems = m_CharacterInfos[charIdx].InventoryItems;
        m_CurPlayingCharInfo = m_CharacterInfos[charIdx];
    }

    public string GetGoodsName(RewardType type) {
        switch (type) {
            // REWARD_GOLD reads the "coin" text and REWARD_CURSEOR reads the "gold" text. Types
            // without a case give an empty string.
            case RewardType.REWARD_GOLD:		return CDataManager.m_LocalText["coin"];
            case RewardType.REWARD_GEMS: 		return CDataManager.m_LocalText["gems"];
            case RewardType.REWARD_CURSEOR:		return CDataManager.m_LocalText["gold"];
            case RewardType.REWARD_ITEM:        return "Item";
            case RewardType.REWARD_TICKET:      return "뽑기권";
            default:							return string.Empty;
        }
    }

    /// <summary>
    /// Gems are added to cash as a delta, and the other two types go to the local player's
    /// PlayerInfo. Only positive REWARD_CURSEOR amounts count toward the gain-gold mission.
    /// </summary>
    public void SetGoods(RewardType rType, double value) {
        switch (rType) {
            case RewardType.REWARD_CURSEOR:
                if (value > 0d) {
                    // 골드는 받는 양만 쌓음.
                    MissionManager.instance.CheckMission_GainGold(value);
                }
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].SetGoods(RewardType.REWARD_CURSEOR, value);
                break;
            case RewardType.REWARD_GOLD:
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].SetGoods(RewardType.REWARD_GOLD, value);
                break;
            case RewardType.REWARD_GEMS:
                cash += (long)value;
                break;
        }

        if (InGameManager.instance.m_uiInGameTopInfo != null) {
            InGameManager.instance.m_uiInGameTopInfo.Refresh(rType);
        }
    }

    /// <summary>
    /// Unlike SetGoods, gems here overwrite cash. With cash at 100, a value of 30 gives 30 here but
    /// 130 in SetGoods.
    /// </summary>
    public void InsertGoods(RewardType rType, double value) {
        switch (rType) {
            case RewardType.REWARD_CURSEOR:	PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertGoods(RewardType.REWARD_CURSEOR, value);	break;
            case RewardType.REWARD_GOLD:	PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertGoods(RewardType.REWARD_GOLD, value);	    break;
            case RewardType.REWARD_GEMS:	cash = (long)value;														                break;

        }

        if (InGameManager.instance.m_uiInGameTopInfo != null) {
            InGameManager.instance.m_uiInGameTopInfo.Refresh(rType);
        }
    }

    /// <summary>
    /// Applies a server wallet balance. Gems and friend points take walletInfo.remain as the new
    /// total. REWARD_CURSEOR and any other type are ignored, and a null wallet does nothing. Unlike
    /// the other goods methods, this one does not refresh the top bar.
    /// </summary>
    public void SetGoods(WalletInfo walletInfo) {
        if (walletInfo == null)
            return;

        switch (walletInfo.type) {
            case RewardType.REWARD_CURSEOR:
                // Do Nothing.
                break;
            case RewardType.REWARD_GEMS:
                cash = walletInfo.remain;
                break;
            case RewardType.REWARD_FRIEND_POINT:
                m_CurPlayingCharInfo.SetFriendPoint(walletInfo.remain);
                break;
        }
    }

    public void BeginSendingHeartBeat() {
        StartCoroutine(StartHeartBeat());
    }

    /// <summary>
    /// Loops until the coroutine stops. Each pass clears bSendLivePkt so that SendHeartBeat sends,
    /// then waits 300 seconds of real time, which is unaffected by Time.timeScale.
    /// </summary>
    private IEnumerator StartHeartBeat() {
        while (true) {
            bSendLivePkt = false;
            SendHeartBeat();

            yield return new WaitForSecondsRealtime(300.0f);
        }
    }

    public void SendHeartBeat() {
        // While bSendLivePkt is true no request goes out, until the next loop pass clears the
        // flag.
        if (!bSendLivePkt) {
            NetworkManager.instance.networkSender.SendHeartBeatReq();
        }
    }

    public void SetCharacterIndex(long charID) {
        // Keeps the first match. With no match, m_CurPlayingCharIdx keeps its old value, which is
        // -1 if it was never set.
        for (int i = 0; i < m_CharacterInfos.Count; ++i) {
            if (m_CharacterInfos[i].UniqueIndex == charID) {
                m_CurPlayingCharIdx = i;
                break;
            }
        }
    }

    public bool GetAreThereNewMail(List<MailInfo> mailInfo) {
        for (int i = 0; i < mailInfo.Count; ++i) {
            if (mailInfo[i].isNewMail) {
                return true;
            }
        }
        return false;
    }

    public void ClickFeedback() {
        var email = "support@feedback.example";
        var subject = EscapeURL("버그 리포트 / 기타 문의사항");
        var body = EscapeURL("이 곳에 내용을 작성해주세요." + 
            "\n\n\n\n________Device Model : " + SystemInfo.deviceModel 
            +"\n\nDevice OS : " + SystemInfo.operatingSystem + "\n\n________");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string EscapeURL(string _url) {
        return WWW.EscapeURL(_url).Replace("+", "%20");
    }

    public void SetAttendInfos(List<AttendInfo> attendInfos, bool bRefresh = false) {
        m_AttendInfo = null;
        m_AttendInfo = new List<AttendInfo>();
        // m_AttendInfo ends up as the caller's own list, so later changes the caller makes to it
        // show here too.
        m_AttendInfo = attendInfos;

        if (bRefresh) {
            InGameManager.instance.ContentsRenewal();
        }
    }

    public void SetAttendRewardInfo(AttendInfo attendInfo) {
        // SetAttendInfos must have run first. Every entry with a matching index is updated and
        // reported to the event UI, with its index cast to the tab type.
        for (int i = 0; i < m_AttendInfo.Count; ++i) {
            if (m_AttendInfo[i].index == attendInfo.index) {
                m_AttendInfo[i].status = attendInfo.status;
                m_AttendInfo[i].reward_receive_time = attendInfo.reward_receive_time;

                InGameManager.instance.m_uiEvent.ConfirmAttendReward((eEVENTTAB_TYPE)(int)m_AttendInfo[i].index);
            }
        }
    }

    public double GetHotTimeValue(HotTimeType type) {

        // Applies only while the stored hot time is active (state 1) and of the requested type. A
        // value of 50 gives a multiplier of 1.5, and any other case gives 1.
        if (m_HotTimeInfo != null && m_HotTimeInfo.state == 1 && m_HotTimeInfo.type == type) {
            switch(m_HotTimeInfo.type) {
                case HotTimeType.HOTTIME_GOLD:
                case HotTimeType.HOTTIME_EXP:
                    return 1d + (m_HotTimeInfo.value * 0.01f);
            }
        }

        return 1d;
    }

    public bool IsOverLimitTimeOnHeartBeat() {
        // Sent at 100 and received at 112 gives a gap of 12, which is over 10, so the result is
        // true. A gap of exactly 10 gives false.
        if (time_RecvLivePkt - time_SendLivePkt > MAX_RESPONSETIME_HEARTBEAT) {
            return true;
        }

        return false;
    }
}
