/*
 * Tracks scenario (quest) progress for the local player: ScenarioData rows are built from the
 * spreadsheet table, and the server's list sets their open, clear and reward flags, which feed the
 * State and the "new" mark. QuestManager is a lazily created singleton. CurrentQuest picks the
 * active scenario by player level and state, and the kill/capture counters and the in-game
 * scenario UI are driven from that choice. SetScenarioServerData must run before CurrentQuest or
 * the new mark mean anything, since it resets and then applies the flags.
 */
using UnityEngine;
using ObteVex;
using System.Collections.Generic;
using blame_messages;

public class QuestManager : IxbeTra {
    /// <summary>
    /// PlayerPrefs key checked in SetScenarioNewMarkData and passed to MainManager's mark getter
    /// and setter.
    /// </summary>
    public string m_NameOfNew = "ScenarioNew";

    /// <summary>
    /// Incremented by SetScenarioCurCountByNpcCode on each matching target; nothing in this class
    /// resets it.
    /// </summary>
    public uint m_CurCount = 0;
    public bool m_bFinishScenario = false;
    public bool m_bNewScenario = false;
    static QuestManager m_Instance;
    public static QuestManager instance
    {
        get
        {
            // The object cast tests the raw reference, skipping Unity's overloaded null. The
            // second test uses that overload, so a destroyed component is replaced whenever
            // MainManager exists, while without MainManager any cached reference is reused.
            if ((object)m_Instance != null && (MainManager.instance == null || m_Instance != null))
                return m_Instance;

            if (MainManager.instance != null)
            {
                // With MainManager present the singleton is a component added to the object
                // returned by CreateManager; otherwise it is a plain instance.
                m_Instance = IxbeTra.CreateManager(typeof(QuestManager).Name).AddComponent<QuestManager>();
            }
            else
            {
                m_Instance = new QuestManager();
            }

            return m_Instance;
        }
    }

    public ScenarioData CurrentQuest
    {
        get
        {
            // Returns the first scenario in table order whose CreatedLevel is at or below the
            // player level and whose State is CLEARED, OPEN or NOT_OPEN, so REWARDED ones are
            // skipped; null if none qualify.
            List<ScenarioData> sd = CDataManager.ScenarioDatas;

            long level = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level;
            for (int i = 0; i < sd.Count; i++)
            {
                if (sd[i].CreatedLevel <= level)
                {
                    if (sd[i].State == ScenarioData.eSCENARIO_STATE.CLEARED)
                    {
                        return sd[i];
                    }
                    else if (sd[i].State == ScenarioData.eSCENARIO_STATE.OPEN)
                    {
                        return sd[i];
                    }
                    else if (sd[i].State == ScenarioData.eSCENARIO_STATE.NOT_OPEN)
                    {
                        return sd[i];
                    }
                }
            }

            return null;
        }
    }

    public Dictionary<int, ScenarioData> DicByQuestIndex
    {
        get
        {
            // Rebuilt on every access; Dictionary.Add throws ArgumentException if two rows share a
            // ScenarioIndex.
            Dictionary<int, ScenarioData> dic = new Dictionary<int, ScenarioData>();

            List<ScenarioData> sd = CDataManager.ScenarioDatas;
            for (int i = 0; i < sd.Count; i++)
            {
                dic.Add(sd[i].ScenarioIndex, sd[i]);
            }

            return dic;
        }
    }
    
    public override void Process()
    {
    }

    public void SetScenarioServerData(List<ScenarioInfo> scenarioInfos)
    {
        // All flags are cleared first so any scenario missing from the server list ends up
        // NOT_OPEN.
        for (int i = 0; i < CDataManager.ScenarioDatas.Count; i++)
        {
            var sdata = CDataManager.ScenarioDatas[i];
            sdata.IsClear = false;
            sdata.IsOpen = false;
            sdata.IsRewarded = false;
        }

        Dictionary<int, ScenarioData> dic = DicByQuestIndex;
        for (int i = 0; i < scenarioInfos.Count; i++)
        {
            // Every server entry marks its scenario open; an id absent from the table makes the
            // indexer throw KeyNotFoundException.
            int sceanarioIndex = (int)scenarioInfos[i].id;

            dic[sceanarioIndex].IsClear = scenarioInfos[i].isclear;
            dic[sceanarioIndex].IsOpen = true;
            dic[sceanarioIndex].IsRewarded = scenarioInfos[i].isreward;
        }

        // Refreshes the new mark only after the flags are applied, because the fallback check
        // reads IsClear.
        instance.SetScenarioNewMarkData();
    }

    public void SetGoingtoNextQuestPoint(VillageCharacterInfo target)
    {
        CharacterBase controll = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
        // The callback is registered before the move starts so the talk begins on arrival at the
        // target.
        controll.SetMoveEndCallBack(delegate
        {
            TalkManager.instance.TalkTo(target);
        });

        ((AutoAI)controll.m_CharAi).SetMoveState(target.transform.position, 1.5f);
    }
    
#region Clear Quest
    //========================================================================================
    //				Clear Quest
    //========================================================================================
    public VillageCharacterInfo GetPotalNpc()
    {
        List<CharacterBase> characterList = NpcManager.instance.m_monsterCharObjects;
        for (int i = 0; i < characterList.Count; i++)
		{
			// Matches the NPC by its exact GameObject name; returns null if no NPC in the list has
			// it.
			if(characterList[i].gameObject.name.Equals("NPC_Villager01_8"))
			{
				return characterList[i].GetComponent<VillageCharacterInfo>();
			}
		}

		return null;
    }
	
	public void UpdateQuest(ScenarioData.eCONDITION_TYPE eConditionType, int nStageOrNpcCode)
    {
    }

    public void SetScenarioCurCountByNpcCode(uint index)
    {
        // Counting only happens in scenario game mode.
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_SCENARIO)
            return;

        // CurrentQuest is re-evaluated here and below, each time walking the scenario list.
        switch (CurrentQuest.ConditionType)
        {
            case ScenarioData.eCONDITION_TYPE.KILL_NPC:
            case ScenarioData.eCONDITION_TYPE.CAPTURE:
            case ScenarioData.eCONDITION_TYPE.DESTROY:
            case ScenarioData.eCONDITION_TYPE.COLLECTION:
                {
                    UI_InGameScenario ui_scenario = (UI_InGameScenario)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameScenario);
                    // int and uint are both promoted to long for the comparison; for example code
                    // 3001 and index 3001 match, raising m_CurCount by one and refreshing the UI
                    // count. Condition types not listed above fall out of the switch without
                    // counting.
                    if (CurrentQuest.StageOrNpcCode == index)
                    {
                        m_CurCount++;
                        ui_scenario.SetScenarioCurCount();
                        Debug.Log("QuestManager.SetScenarioCurCount() npcIdx = " + index + "/ m_CurCount = " + m_CurCount);
                    }
                }
                break;
        }
    }

    public void SetScenarioCurNpcHP()
    {
        UI_InGameScenario ui_scenario = (UI_InGameScenario)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameScenario);
        ui_scenario.SetScenarioHP();
    }

    public void SetScenarioNewMarkData()
    {
        // A stored key wins; otherwise the mark is set only if some unclear scenario is within the
        // player's level, and if none is, m_bNewScenario is left unchanged and nothing is written.
        if (PlayerPrefs.HasKey(m_NameOfNew))
            m_bNewScenario = MainManager.instance.GetNewMark(m_NameOfNew);
        else
        {
            for (int i = 0; i < CDataManager.ScenarioDatas.Count; i++)
            {
                if (CDataManager.ScenarioDatas[i].IsClear == false &&
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level >= CDataManager.ScenarioDatas[i].CreatedLevel)
                {
                    SetScenarioNewMark(true);
                    return;
                }
            }
        }
    }

    public void SetScenarioNewMark(bool bActive)
    {
        m_bNewScenario = bActive;
        // Keeps the field and MainManager's stored mark in step under the same key.
        MainManager.instance.SetNewMark(m_NameOfNew, m_bNewScenario);
    }
#endregion
}

/// <summary>
/// One scenario row, read once from the spreadsheet table by row number, plus runtime flags set
/// from server data.
/// </summary>
public class ScenarioData
{
    public enum eCONDITION_TYPE
    {
        STAGE_CLEAR = 1, // 스테이지를 클리어하세요
        KILL_NPC = 2, // 몬스터를 처치하세요
        DEFENSE = 3, // 보물을 잘지키세요
        CAPTURE = 4, // 보물을 훔쳐가는 몬스터를 잡으세요
        DESTROY = 5, // 몬스터를 파괴하세요
        GUARD_NPC = 6, // 몬스터를 보호하세요
        CHASE = 7, // 몬스터를 쫓으세요
        COLLECTION = 8, // 몬스터에게서 보물 X개를 얻어오세요
    }

    public enum eSCENARIO_STATE
    {
        NOT_OPEN,
        OPEN,
        CLEARED,
        REWARDED
    }

    int m_nScenarioIndex = 0;
    int m_nScenarioStage = 0;
    int m_nConditionType = 0;
    string m_strConditionTypeValue = string.Empty;
    int m_nCreatedLevel = 0;
    uint m_unStartScenarioNpc = 0;
    int m_nStartTalkEvent = 0;
    uint m_unEndScenarioNpc = 0;
    int m_nEndTalkEvent = 0;
    string m_strScenarioName = string.Empty;
    uint m_unRewardGold = 0;
    public uint m_randomBoxReward = 0;

    string m_strScenarioInfo = string.Empty;
    string m_strStartScenarioNpcIcon = string.Empty;
    string m_strEndScenarioNpcIcon = string.Empty;

    int m_nStageOrNpcCode = 0;
    int m_nMaxClearOrCatch = 0;

    public int ChapterIndex { get; private set; }
    public ushort PreClearScenario { get; private set; }
    public bool IsClear { get; set; }
    public bool IsOpen { get; set; }
    /// <summary>
    /// The getter is private, so outside the class the reward flag is seen only through State.
    /// </summary>
    public bool IsRewarded { private get; set; }
    public int CreatedLevel { get { return m_nCreatedLevel; } }
    public int ScenarioIndex { get { return m_nScenarioIndex; } }
    public uint StartScenarioNpc { get { return m_unStartScenarioNpc; } }
    public int StartTalkEvent { get { return m_nStartTalkEvent; } }

    public int EndTalkEvent { get { return m_nEndTalkEvent; } }
    public string ScenarioName { get { return m_strScenarioName; } }
    public eCONDITION_TYPE ConditionType { get { return (eCONDITION_TYPE)m_nConditionType; } }
    public int StageOrNpcCode { get { return m_nStageOrNpcCode; } }
    public int MaxClearOrCatch { get { return m_nMaxClearOrCatch; } }
    public string ScenarioInfo { get { return m_strScenarioInfo; } }
    public int ScenarioStage { get { return m_nScenarioStage; } }
    public uint EndScenarioNpc { get { return m_unEndScenarioNpc; } }
    public string StartScenarioNpcIcon { get { return m_strStartScenarioNpcIcon; } }
	public string EndScenarioNpcIcon { get { return m_strEndScenarioNpcIcon; } }
    public uint RewardGold { get { return m_unRewardGold; } }
    public List<ItemData> RewardItems
    {
        get
        {
            string items = string.Empty;
            // Splits on commas, drops empty entries and parses each part as a uint item id for
            // GenerateItem; uint.Parse throws FormatException on non-numeric parts.
            string[] strRewardItems = items.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            List<ItemData> rewardItems = new List<ItemData>();
            for (int i = 0; i < strRewardItems.Length; i++)
            {
                rewardItems.Add(ItemManager.instance.GenerateItem(uint.Parse(strRewardItems[i])));
            }

            return rewardItems;
        }
    }

    public ScenarioData(int nIndex)
    {
        // Each field is read from the same row nIndex of the scenario table.
        m_nScenarioIndex = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_INDEX(nIndex);
        this.ChapterIndex = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetCHAPTER_INDEX(nIndex);
        m_nScenarioStage = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_STAGE(nIndex);
        m_nConditionType = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetCONDITION_TYPE(nIndex);
        m_strConditionTypeValue = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetCONDITION_TYPE_VALUE(nIndex);
        m_nCreatedLevel = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetCREATED_LEVEL(nIndex);
        this.PreClearScenario = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetPRE_CLEAR_SCENARIO(nIndex);
        m_unStartScenarioNpc = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSTART_SCENARIO_NPC(nIndex); 
        m_nStartTalkEvent = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSTART_TALK_EVENT(nIndex);
        m_unEndScenarioNpc = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetEND_SCENARIO_NPC(nIndex);//SCENARIO_DATABASE - END_SCENARIO_NPC
        m_nEndTalkEvent = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetEND_TALK_EVENT(nIndex);
        m_strScenarioName = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_NAME(nIndex);
        m_unRewardGold = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetREWARD_GOLD(nIndex);
        m_randomBoxReward = 1006;

        m_strScenarioInfo = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_INFO(nIndex);
        m_strStartScenarioNpcIcon = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSTART_SCENARIO_NPC_ICON(nIndex);
		m_strEndScenarioNpcIcon = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetEND_SCENARIO_NPC_ICON(nIndex);

        // The condition value is stripped of backticks and split on commas, the first part being
        // the stage or NPC code and the second the target count; for example "`3001,5`" becomes
        // "3001,5", giving code 3001 and max 5. Fewer than two parts throws
        // IndexOutOfRangeException, and non-numeric parts throw FormatException.
        string strTemp = m_strConditionTypeValue.Replace("`", string.Empty);
        string[] strConditionValue = strTemp.Split(',');
        m_nStageOrNpcCode = int.Parse(strConditionValue[0]);
        m_nMaxClearOrCatch = int.Parse(strConditionValue[1]);
    }

    public eSCENARIO_STATE State
    {
        get
        {
            // Open and not cleared is OPEN, open and cleared is CLEARED until rewarded, then
            // REWARDED; anything not open, or open and rewarded but not cleared, falls through to
            // NOT_OPEN.
            if (this.IsOpen && !this.IsClear && !this.IsRewarded)
            {
                return eSCENARIO_STATE.OPEN;
            }
            else if (this.IsOpen && this.IsClear && !this.IsRewarded)
            {
                return eSCENARIO_STATE.CLEARED;
            }
            else if (this.IsOpen && this.IsClear && this.IsRewarded)
            {
                return eSCENARIO_STATE.REWARDED;
            }
            else return eSCENARIO_STATE.NOT_OPEN;
        }
    }
}

/// <summary>
/// Holds raid values for one NPC index as public fields, with no behavior in this class.
/// </summary>
public class RaidStateData
{
    public int m_iNpcIndex;

    public int m_iGroggySkill;
    public int m_iFurySkill;
    public int m_iConditionMax;
    public int m_iGroggyTime;
}
