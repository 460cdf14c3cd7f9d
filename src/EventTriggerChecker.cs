/*
 * Decides, for one event-trigger table row, whether its condition holds now, so that GetState can
 * report READY or RUN_TRIGGER. The constructor prepares per-type state once. TIMER rows get a
 * countdown and an optional hidden timer UI, and ENTRY_AREA rows get an AreaChecker and a resolved
 * NPC list. Each GetState call goes through IsSatisfiedCondition to one Check_ method chosen by
 * ConditionType. Those methods read live state from the player, NPC, spawn and event-trigger
 * singletons. ConditionStatus gates every check: only ONCE lets a check run, and SetStatus,
 * ResetChecker and PreConditionStatus let the owner switch it off and restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class EventTriggerChecker {

    public EventTriggerData EventData { get; private set; }
    public AreaChecker Area { get; private set; }

    // event original
    public EventTriggerData.eCONDITION_STATUS ConditionStatus { get; private set; }
    /// <summary>
    /// Status that ResetChecker restores. It starts as the row's own status but is publicly
    /// settable, so the owner can change what a reset returns to.
    /// </summary>
    public EventTriggerData.eCONDITION_STATUS PreConditionStatus { get; set; }

    /// <summary>
    /// Countdown in seconds for TIMER rows. It starts at ConditionValue and is refilled to it each
    /// time it reaches zero.
    /// </summary>
    private float m_fTime;
    EventTriggerData.eCONDITIONKIND_TIMER m_eTimerKind;
    /// <summary>
    /// Created hidden in the constructor for DISPLAY_ALLHERO timers; Check_Timer later re-reads it
    /// from SceneManager when no scenario UI exists.
    /// </summary>
    UI_Timer m_uiTimer;

    // 던전의 타겟 npc.(확장형으로 할 경우 수정필요)
    private List<CharacterBase> m_targets;

    /// <summary>
    /// The caller's list of ended scene-event values. The reference is kept rather than copied, so
    /// values the caller adds later are seen by Check_EndSceneEvent.
    /// </summary>
    private List<int> m_nEndSceneEvent;
    public EventTriggerChecker(EventTriggerData eventTriggerData, List<int> nEndSceneEvent )
    {
        EventData = eventTriggerData;
        // set original
        ConditionStatus = eventTriggerData.ConditionStatus;
        PreConditionStatus = ConditionStatus;

        // set end scene event
        m_nEndSceneEvent = nEndSceneEvent;
        // making type data
        if( eventTriggerData.ConditionType == EventTriggerData.eCONDITION_TYPE.TIMER)
        {
            // ConditionValue is a UInt32, so the countdown always starts at a whole number of
            // seconds.
            m_fTime = eventTriggerData.ConditionValue;
            m_eTimerKind = (EventTriggerData.eCONDITIONKIND_TIMER)eventTriggerData.ConditionKind;

            if (m_eTimerKind == EventTriggerData.eCONDITIONKIND_TIMER.DISPLAY_ALLHERO)
            {
                // The timer UI is created up front and kept hidden until Check_Timer first needs
                // to display it.
                m_uiTimer = (UI_Timer)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Timer);
                m_uiTimer.gameObject.SetActive(false);
            }
        }
        else if( eventTriggerData.ConditionType == EventTriggerData.eCONDITION_TYPE.ENTRY_AREA)
        {
            // making area
            var areaName = eventTriggerData.ConditionArea;
            // GameObject.Find returns null when no active object has this name, and the next line
            // would then throw. The area object must exist and be active when the checker is
            // built.
            var areaObj = GameObject.Find(areaName);

            // Reuse an AreaChecker already on the object, else add one, so several triggers naming
            // the same area read one component.
            Area = areaObj.gameObject.GetComponent<AreaChecker>();
            if (Area == null)
            {
                Area = areaObj.gameObject.AddComponent<AreaChecker>();
            }

            // Only TARGET_NPC rows resolve their NPCs here, and the TARGET_NPC case of
            // Check_EntryArea relies on m_targets being filled.
            if (eventTriggerData.ConditionKind == (int)eENTRY_AREA.TARGET_NPC)
            {
                m_targets = new List<CharacterBase>();
                for (int i = 0; i < eventTriggerData.ConditionTargets.Count; i++)
                {
                    m_targets.Add(NpcManager.instance.GetNpcByIndex(eventTriggerData.ConditionTargets[i]));
                }
            }
        }
    }


    // Event trigger state READY or RUN
    public EventTriggerChecker.eSTATE GetState()
    {
        // Only ONCE rows are evaluated, so CLOSED and ALWAYS rows report READY. GetState returns
        // only READY or RUN_TRIGGER, never CHECKING.
        if (ConditionStatus == EventTriggerData.eCONDITION_STATUS.ONCE)
        {
            if (IsSatisfiedCondition(EventData))
            {
                return EventTriggerChecker.eSTATE.RUN_TRIGGER;
            }
        }
        return EventTriggerChecker.eSTATE.READY;
    }

    // Event trigger is ON, OFF
    public EventTriggerData.eCONDITION_STATUS GetStatus()
    {
        return ConditionStatus;
    }

    public void SetStatus(EventTriggerData.eCONDITION_STATUS eConditionStatus)
    {
        ConditionStatus = eConditionStatus;
    }

    public void ResetChecker()
    {
        ConditionStatus = PreConditionStatus;
    }



    #region CONDITION FUNCTION

    /// <summary>
    /// Dispatches on ConditionType to one Check_ method. A status other than ONCE, or a type value
    /// outside the switch, yields false.
    /// </summary>
    private bool IsSatisfiedCondition(EventTriggerData data)
    {
        // check is available trigger
        if (ConditionStatus == EventTriggerData.eCONDITION_STATUS.ONCE)
        {
            // check conditions
            switch (data.ConditionType)
            {
                case EventTriggerData.eCONDITION_TYPE.MISSION_START:
                    return Check_MissionStart(data);

                case EventTriggerData.eCONDITION_TYPE.ENTRY_AREA:
                    return Check_EntryArea(data);

                case EventTriggerData.eCONDITION_TYPE.DEAD:
                    return Check_Dead(data);

                case EventTriggerData.eCONDITION_TYPE.TIMER:
                    return Check_Timer(data);

                case EventTriggerData.eCONDITION_TYPE.END_SCENE_EVENT:
                    return Check_EndSceneEvent(data, m_nEndSceneEvent);
                case EventTriggerData.eCONDITION_TYPE.END_POINT:
                    return Check_EndPoint(data);
                case EventTriggerData.eCONDITION_TYPE.BUTTON_BOSS:
                    return Check_ButtonBossPress(data);

            }
        }
        return false;
    }

    /// <summary>
    /// MISSION_START has no requirement, so a ONCE row of this type fires on its first GetState
    /// call.
    /// </summary>
    bool Check_MissionStart(EventTriggerData data)
    {
        return true;
    }

    /// <summary>
    /// Each case counts pairs of a wanted object and an entry in Area.Targets that are the same
    /// GameObject, and fires when the count reaches ConditionValue. For example, with
    /// ConditionValue 2 and two heroes inside the area, count is 2 and the check passes. An object
    /// listed twice in Area.Targets is counted twice.
    /// </summary>
    bool Check_EntryArea(EventTriggerData data)
    {
        switch ((eENTRY_AREA)data.ConditionKind)
        {
            case eENTRY_AREA.ALL_HERO:
                {
                    var pList = PlayerManager.instance.playerInfoList;
                    // 영역 안에 주인공만 카운팅해서 한계치보다 낮으면 아웃.
                    var count = 0;
                    for (int i = 0; i < pList.Count; i++)
                    {
                        for (int k = 0; k < Area.Targets.Count; k++)
                        {
                            if (pList[i].playerObj == Area.Targets[k])
                            {
                                // hit player.
                                count++;
                            }
                        }
                    }
                    // hero count check
                    if (EventData.ConditionValue <= count)
                    {
                        return true;
                    }
                    break;
                }
            // HERO_GROUP runs the same count over playerInfoList as ALL_HERO.
            case eENTRY_AREA.HERO_GROUP:
                {
                    var pList = PlayerManager.instance.playerInfoList;
                    // 영역 안에 주인공만 카운팅해서 한계치보다 낮으면 아웃.
                    var count = 0;
                    for (int i = 0; i < pList.Count; i++)
                    {
                        for (int k = 0; k < Area.Targets.Count; k++)
                        {
                            if (pList[i].playerObj == Area.Targets[k])
                            {
                                // hit player.
                                count++;
                            }
                        }
                    }
                    // hero count check
                    if (EventData.ConditionValue <= count)
                    {
                        return true;
                    }
                    break;
                }
            // Uses the NPCs resolved in the constructor rather than looking them up again.
            case eENTRY_AREA.TARGET_NPC:
                {
                    var count = 0;
                    // 영역에 타입 오브젝트에 해당 되는지 확인 후 True / False
                    for (int i = 0; i < m_targets.Count; i++)
                    {
                        for (int k = 0; k < Area.Targets.Count; k++)
                        {
                            if (m_targets[i].gameObject == Area.Targets[k])
                            {
                                // 타겟에 있음
                                count++;
                            }
                        }
                    }
                    if (EventData.ConditionValue <= count)
                    {
                        return true;
                    }
                }
                break;
            // ALL_NPC performs no check and ends in false.
            case eENTRY_AREA.ALL_NPC:
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the death rule chosen by ConditionKind holds. PARTY and ALL_NPC have empty
    /// cases and end in false.
    /// </summary>
    bool Check_Dead(EventTriggerData data)
    {
        switch ((eDEAD)data.ConditionKind)
        {
            case eDEAD.ALL_HERO:
                {
                    // Only the local player's character is read, so this passes as soon as that
                    // one character is dead.
                    if(PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_CharState == CHAR_STATE.DEATH)
                    {
                        return true;
                    }
                    break;
                }
            case eDEAD.HERO_GROUP:
                {
                    // all hero dead check. -> All Hero Dead check duplicated.(same) 
                    if (PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_CharState == CHAR_STATE.DEATH)
                    {
                        return true;
                    }
                    break;
                }
            case eDEAD.TARGET_NPC:
                {
                    // Here ConditionTargets holds NPC codes. Each dead monster whose code matches
                    // any listed code adds one. For example, with targets [7] and ConditionValue
                    // 3, the check passes once three monsters of code 7 are dead.
                    var targetlist = data.ConditionTargets;
                    var monsters = NpcManager.instance.GetMonsterCharObjects();
                    var deaths = 0;
                    for (int i = 0; i < targetlist.Count; i++)
                    {
                        for (int k = 0; k < monsters.Count; k++)
                        {
                            // Monsters without an AI are skipped, since the code is read through
                            // the NpcAI cast.
                            if (monsters[k].m_CharAi != null)
                            {
                                // if null error.
                                if (((NpcAI)monsters[k].m_CharAi).m_NpcProp.Npc_Code == targetlist[i] &&
                                    monsters[k].m_CharState == CHAR_STATE.DEATH)
                                {
                                    // find target
                                    deaths++;
                                }
                            }
                        }
                    }
                    // target == target dead
                    if (data.ConditionValue <= deaths)
                    {
                        return true;
                    }
                    break;
                }
            case eDEAD.NPC_GROUP:
                {
                    // Here ConditionTargets holds spawn group keys.
                    var targetlist = data.ConditionTargets;
                    // A ConditionValue of exactly 100 selects the rule that every listed group is
                    // dead. Any other value is the number of dead NPCs needed across the listed
                    // groups.
                    if (data.ConditionValue == 100)
                    {
                        bool[] bIsDeathGroup = new bool[targetlist.Count];
                        for (int i = 0; i < targetlist.Count; i++)
                        {
                            bIsDeathGroup[i] = GetTargetGroupDead(targetlist[i]);
                        }

                        // Any group not fully dead ends the check before any side effect, so the
                        // group marking, waypoint step and heartbeat below run only once every
                        // group passes.
                        for (int i = 0; i < bIsDeathGroup.Length; i++)
                        {
                            if (bIsDeathGroup[i] == false)
                            {
                                bIsDeathGroup = null;
                                return false;
                            }
                        }

                        for (int i = 0; i < targetlist.Count; i++)
                        {
                            EventTriggerManager.instance.SetDieGroupArrAsIndex(targetlist[i]);
                        }

                        // Advance the waypoint index, wrapping to 1 after the last one: with three
                        // waypoints the index goes 1 to 2, 2 to 3 and 3 to 1.
                        if (SpawnDataManager.instance.m_WayPointIdx < SpawnDataManager.instance.m_WayPointsDic.Count )
                        {
                            SpawnDataManager.instance.m_WayPointIdx += 1;
                        }
                        else
                        {
                            SpawnDataManager.instance.m_WayPointIdx = 1;
                        }

                        //Heart beat
                        InGameManager.instance.SetSimpleCharacterInfo(InGameManager.eGAME_SAVE_STATE.NONE);

                        // After a wrap to index 1 no heartbeat request is sent; every other index
                        // sends one.
                        if (SpawnDataManager.instance.m_WayPointIdx == 1)
                        {

                        }
                        else
                        {
                            NetworkManager.instance.networkSender.SendHeartBeatReq();
                        }

                        bIsDeathGroup = null;

                        return true;
                    }
                    else
                    {
                        // Counts dead NPCs only in listed groups that exist and are enabled; other
                        // groups add nothing.
                        int deaths = 0;
                        for (int i = 0; i < targetlist.Count; i++)
                        {
                            if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(targetlist[i]))
                            {
                                if (NpcManager.instance.m_NpcSpawnGroupInfos[targetlist[i]].bEnable)
                                {
                                    var charObjList = NpcManager.instance.m_NpcSpawnGroupInfos[targetlist[i]].m_NpcObjects;
                                    for (int k = 0; k < charObjList.Count; k++)
                                    {
                                        if(charObjList[k].m_CharState == CHAR_STATE.DEATH)
                                        {
                                            deaths++;
                                        }
                                    }
                                }
                            }
                        }
                        
                        // On success the waypoint index steps the same way as in the all-groups
                        // rule, but no groups are marked and no heartbeat is sent.
                        if(data.ConditionValue <= deaths)
                        {
                            if (SpawnDataManager.instance.m_WayPointIdx < SpawnDataManager.instance.m_WayPointsDic.Count)
                            {
                                SpawnDataManager.instance.m_WayPointIdx += 1;
                            }
                            else
                            {
                                SpawnDataManager.instance.m_WayPointIdx = 1;
                            }
                            return true;
                        }
                    }

                    break;
                }
            case eDEAD.PARTY:
                break;
            case eDEAD.ALL_NPC:
                break;
        }
        return false;
    }

    /// <summary>
    /// Counts m_fTime down by Time.deltaTime on each call, so it measures real seconds only when
    /// called once per frame. It pauses entirely while EventTriggerManager reports talking. In
    /// trial dungeon mode it also waits for TrialDungeonManager.m_bStartTimer.
    /// </summary>
    bool Check_Timer(EventTriggerData data)
    {
        if (!EventTriggerManager.instance.IsTalking)
        {
            {
                // [추가] 60초 제한시간(던전).
                if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
                {
                    if (TrialDungeonManager.instance.m_bStartTimer)
                    {
                        m_fTime -= Time.deltaTime;
                    }
                }
                else
                {
                    m_fTime -= Time.deltaTime;
                }
            }
            // [추가] gamemode 챕터확인하여 타이머 on / off.
            if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_CHAPTER)
            {
                // Set on every tick outside chapter mode; in chapter mode the flag is left as it
                // is.
                InGameManager.instance.m_bCheckTime = true;
            }

            // 타입에 따른 처리 분리.
            switch ((EventTriggerData.eCONDITIONKIND_TIMER)data.ConditionKind)
            {
                // 모든 아군 주인공 : visual scenario에 이미 포함.
                case EventTriggerData.eCONDITIONKIND_TIMER.DISPLAY_ALLIESHERO:
                    break;
                // 파티원(hint로 사용)
                case EventTriggerData.eCONDITIONKIND_TIMER.DISPLAY_ALLHERO:
                    // 시나리오가 없을 경우 별도로 처리.
                    var uiscenario = (UI_InGameScenario)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameScenario);
                    // With no scenario UI, the standalone timer component is fetched and shown.
                    // Otherwise the scenario UI's own timer is set up when hidden and then
                    // updated.
                    if (uiscenario == null)
                    {
                        m_uiTimer = (UI_Timer)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer);
                        if (m_uiTimer != null)
                        {
                            if (!m_uiTimer.gameObject.activeSelf)
                            {
                                m_uiTimer.gameObject.SetActive(true);
                            }

                            // The cast truncates, so 4.7 seconds left shows as 4.
                            m_uiTimer.DisPlayTimer((int)m_fTime);
                        }
                    }
                    else
                    {
                        if (!uiscenario.m_uiTime.gameObject.activeSelf)
                        {
                            uiscenario.SetTimer(data.ConditionValue);
                        }

                        uiscenario.DisPlayTimer((int)m_fTime);
                    }
                    // trial therapy tpe의 경우 타이머가 파티 타임을 변경해줌.
                    InGameManager.instance.m_TrialDungeonPTime = m_fTime;
                    break;
            }

            // On expiry the countdown refills to ConditionValue, so a row kept at ONCE fires again
            // every ConditionValue seconds.
            if (m_fTime <= 0)
            {
                m_fTime = EventData.ConditionValue;
                // RUN.
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// True when any entry of the ended-scene list equals ConditionValue; an empty list gives
    /// false.
    /// </summary>
    bool Check_EndSceneEvent(EventTriggerData data, List<int> nEndSceneEvent)
    {
        {
            for (int k = 0; k < nEndSceneEvent.Count; k++)
            {
                // 클리어한 카운트와 조건이 만족하여 null exception 하지 않음.
                if (nEndSceneEvent[k] == data.ConditionValue)
                {
                    return true;
                }
            }
        }
        return false;
    }


    private bool Check_EndPoint(EventTriggerData data)
    {
        /*
        NPC_SpawnGroup_Info.bEnable = 몬스터 전부 출몰, true
        EventTrigger.ExcelData.CONDITION_TYPE = ENTRY_AREA,
        EventTrigger.ExcelData.CONDITION_KIND = HERO_GROUP,
        EventTrigger.ExcelData.CONDITION_TARGET = 전체 주인공들이 들어옴.
        EventTrigger.ExcelData.ACTION_TYPE = MISSION_COMPLETE,
        */
        return false;
    }

    /// <summary>
    /// Passes exactly while EventTriggerManager's boss-button flag is set.
    /// </summary>
    bool Check_ButtonBossPress(EventTriggerData data)
    {
        /*
        NPC_SpawnGroup_Info.bEnable = 몬스터 전부 출몰, true
        EventTrigger.ExcelData.CONDITION_TYPE = DEAD,
        EventTrigger.ExcelData.CONDITION_KIND = NPC_GROUP,
        EventTrigger.ExcelData.CONDITION_TARGET = MonsterData npc key 아닌경우 해당 그룹 전체
        EventTrigger.ExcelData.ACTION_TYPE = MISSION_COMPLETE,
        */

        return EventTriggerManager.instance.m_bPressButtonBoss;
    }

    /// <summary>
    /// Returns false only for a known group that is disabled or still holds an NPC that is not
    /// dead. An unknown key, or an enabled group with no NPCs, counts as dead.
    /// </summary>
    private bool GetTargetGroupDead(int grpIdx)
    {
        if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(grpIdx))
        {
            if (NpcManager.instance.m_NpcSpawnGroupInfos[grpIdx].bEnable)
            {
                var charObjList = NpcManager.instance.m_NpcSpawnGroupInfos[grpIdx].m_NpcObjects;

                for (int j = 0; j < charObjList.Count; j++)
                {
                    if (charObjList[j].m_CharState != CHAR_STATE.DEATH)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }


    #endregion

    #region ENUM CONDITION / ACTION
    /// <summary>
    /// States reported by GetState; CHECKING is not among them.
    /// </summary>
    public enum eSTATE
    {
        READY,
        CHECKING,
        RUN_TRIGGER,
    }

    public enum eTIMER
    {
        NONE = 1,
        HERO_GROUP,
        ALL_HERO,
    }

    public enum eDEAD
    {
        ALL_HERO = 1,
        HERO_GROUP,
        TARGET_NPC,
        NPC_GROUP,
        PARTY,
        ALL_NPC,
    }

    /// <summary>
    /// ConditionKind bytes are cast to this enum, so kind 1 is ALL_HERO and kind 3 is TARGET_NPC.
    /// </summary>
    public enum eENTRY_AREA
    {
        ALL_HERO = 1,  // main heroes
        HERO_GROUP,    // event heroes
        TARGET_NPC,
        ALL_NPC,
    }
    #endregion

}
