/*
 * Handles talking to village characters: Talk picks a single target or opens a list popup, and
 * TalkTo checks that the player is within 3 units, then plays the scenario's start or end talk
 * group, whose completion callback sends the open-quest or reward request to the server. Talk
 * events are grouped by their group index each time they are looked up. Two range helpers, marked
 * as not in use, gather NPCs and other players near the player, capping the combined count at six.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ObteVex;

public class TalkManager : IxbeTra
{
    private List<GameObject> m_goTalkableCharacters;
    private List<PlayerInfo> m_villagePlayerInfo;
    private VillageCharacterInfo m_target;

    public bool m_TalkOnFlag = false;
    private int m_nCntTalkableCharacter = 6;

    private static TalkManager m_Instance;

    public static TalkManager instance
    {
        get
        {
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = CreateManager(typeof(TalkManager).Name).AddComponent<TalkManager>();
                else
                    m_Instance = new TalkManager();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Builds a new dictionary on every access, grouping all talk events by IndexGroup in data
    /// order; TalkTo indexes it directly, so a scenario whose talk group has no events throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<uint, List<TalkEventData>> DicTalkDatasByGroupIndex
    {
        get
        {
            Dictionary<uint, List<TalkEventData>> dic = new Dictionary<uint, List<TalkEventData>>();

            List<TalkEventData> datas = CDataManager.TalkEventDatas;
            for (int i = 0; i < datas.Count; i++)
            {
                if (!dic.ContainsKey(datas[i].IndexGroup))
                    dic.Add(datas[i].IndexGroup, new List<TalkEventData>());

                dic[datas[i].IndexGroup].Add(datas[i]);
            }

            return dic;
        }
    }

    public override void Process()
    {
    }

    public void Talk()
    {
        if (m_goTalkableCharacters != null || m_villagePlayerInfo != null)
        {
            // Exactly one NPC and no players talks to that NPC directly; exactly one player and no
            // NPCs does nothing yet; every other mix, including none of either, opens the
            // character list popup.
            if (m_goTalkableCharacters.Count == 1 && m_villagePlayerInfo.Count == 0)
            {
                TalkTo(m_goTalkableCharacters[0].GetComponent<VillageCharacterInfo>());
            }
            else if (m_goTalkableCharacters.Count == 0 && m_villagePlayerInfo.Count == 1)
            {
                // 임시 인터렉션...

            }
            else
            {
                UI_VillageCharacterListPopup popup = (UI_VillageCharacterListPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
                popup.Init(m_goTalkableCharacters, m_villagePlayerInfo);
            }
        }
    }

    public void TalkTo(VillageCharacterInfo target)
    {
        GameObject goPlayer = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj;
        // Out of range, the call does nothing.
        if (IsInRange(goPlayer.transform, target.transform))
        {
            if (target.m_scenarioData != null)
            {
                m_target = target;

                UI_Talk talkUI = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
                // The completion lambdas read the m_target field when they run, not when they are
                // made, so a later TalkTo that replaces the target changes which scenario is sent.
                switch (m_target.m_scenarioData.State)
                {
                    case ScenarioData.eSCENARIO_STATE.NOT_OPEN:
                        // Saves the scenario index under "LastQuestIndex" before playing its start
                        // talk group; OnOpen then requests opening the quest.
                        PlayerPrefs.SetInt("LastQuestIndex", target.m_scenarioData.ScenarioIndex);
                        talkUI.Init(DicTalkDatasByGroupIndex[(uint)m_target.m_scenarioData.StartTalkEvent], () => OnOpen(m_target.m_scenarioData));
                        break;
                    case ScenarioData.eSCENARIO_STATE.OPEN:
                        // An opened scenario has no dialogue here: the scene switches to MyLobby
                        // and a notice with the localized ok label is shown, while the talk UI set
                        // above is not initialized.
                        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.MyLobby);
                        PopupManager.instance.ShowPopupOneButton("대사 준비중입니다.", CDataManager.m_LocalText["ok"], null, false);                        
                        break;
                    case ScenarioData.eSCENARIO_STATE.CLEARED:
                        talkUI.Init(DicTalkDatasByGroupIndex[(uint)m_target.m_scenarioData.EndTalkEvent], () => OnClear(m_target.m_scenarioData));
                        break;
                }
            }
            else
            {
                // Without scenario data, the portal NPC leads to stage select and any other
                // character only shows the notice.
                if (target == QuestManager.instance.GetPotalNpc())
                {
                    SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageSelect);
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton("대사 준비중입니다.", CDataManager.m_LocalText["ok"], null, false);                    
                }
            }
        }
    }

    private void OnOpen(ScenarioData scenarioData)
    {        
        NetworkManager.instance.networkSender.SendOpenQuestReq(scenarioData.ScenarioIndex);
    }

    private void OnClear(ScenarioData scenarioData)
    {        
        NetworkManager.instance.networkSender.SendRewardScenarioReq(scenarioData.ScenarioIndex);
    }

    #region Not in use

    private List<GameObject> CheckNPCInTalkDistace(GameObject goPlayer)
    {
        List<GameObject> goNpcList = new List<GameObject>();

        // Keeps every monster character within talk range; a null list yields an empty result.
        List<CharacterBase> charList = NpcManager.instance.m_monsterCharObjects;

        if (charList != null)
        {
            for (int i = 0; i < charList.Count; i++)
            {
                if (IsInRange(goPlayer.transform, charList[i].transform))
                    goNpcList.Add(charList[i].gameObject);
            }
        }

        return goNpcList;
    }

    private List<PlayerInfo> CheckPCInTalkDistance(GameObject goPlayer)
    {
        List<PlayerInfo> pcList = new List<PlayerInfo>();

        // Players are considered only while fewer than m_nCntTalkableCharacter (6) NPCs are
        // talkable; the player's own character, matched by name, and users without a spawned
        // object are skipped.
        if (m_goTalkableCharacters.Count < m_nCntTalkableCharacter)		// 마을 대화 인원 제한...
        {
            Dictionary<int, LobbyManager.VillageUserInfo> villageUserInfos = LobbyManager.instance.m_VillageUserInfos;
            List<int> userKeys = villageUserInfos.Keys.ToList();

            List<OtherUserInfo> otherUserCharacters = new List<OtherUserInfo>();

            OtherUserInfo otherUser = null;

            if (villageUserInfos != null)
            {
                for (int i = 0; i < villageUserInfos.Count; i++)
                {
                    if (villageUserInfos[userKeys[i]].m_VpInfo.strName.Equals(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName))
                        continue;
                    if (villageUserInfos[userKeys[i]].m_VpInfo.playerObj == null)
                        continue;

                    if (IsInRange(goPlayer.transform, villageUserInfos[userKeys[i]].m_VpInfo.playerObj.transform))
                    {
                        otherUser = new OtherUserInfo();

                        otherUser.m_fDistance = Vector3.Distance(goPlayer.transform.position, villageUserInfos[userKeys[i]].m_VpInfo.playerObj.transform.position);

                        otherUser.m_playerInfo = villageUserInfos[userKeys[i]].m_VpInfo;

                        otherUserCharacters.Add(otherUser);
                    }
                }
            }

            // Sorting by ascending distance lets the loop below keep the nearest players first.
            otherUserCharacters.Sort((tempOtherUser0, tempOtherUser1) => { return tempOtherUser0.m_fDistance.CompareTo(tempOtherUser1.m_fDistance); });

            for (int i = 0; i < otherUserCharacters.Count; i++)
            {
                // Fills only the slots left after NPCs: with 4 NPCs and 5 nearby players, 6 - 4 =
                // 2, so the two closest players are returned.
                if (i < m_nCntTalkableCharacter - m_goTalkableCharacters.Count)
                    pcList.Add(otherUserCharacters[i].m_playerInfo);
            }
        }

        return pcList;
    }

    #endregion

    private bool IsInRange(Transform trPlayer, Transform target)
    {
        // The test is strict, so a target exactly 3 units away is out of range.
        if (Vector3.Distance(trPlayer.position, target.position) < 3f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pairs a player with its distance so candidates can be sorted before the cap is applied.
    /// </summary>
    private class OtherUserInfo
    {
        public float m_fDistance;
        public PlayerInfo m_playerInfo;
    }
}
