/*
 * Loads one event-trigger table row by index from the CExcelData_EVENT_TRIGGER singleton into
 * read-only properties. These cover when the trigger may run, the condition to test, the action to
 * take, and which triggers to switch on or off afterwards. Text columns become enums through
 * Enum.Parse, comma lists become int lists, and the on/off columns are parsed into On and Off
 * entries. All parsing happens in the constructor, so a malformed row throws there.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventTriggerData
{
    public UInt32 StageIndex { get; private set; }
    public byte TriggerIndex { get; private set; }

    // event original
    public eCONDITION_STATUS ConditionStatus { get; private set; }

    // condition
    public eCONDITION_TYPE ConditionType { get; private set; }
    /// <summary>
    /// Raw kind number whose meaning depends on ConditionType. It is read by casting to the
    /// matching kind enum, such as eCONDITIONKIND_TIMER.
    /// </summary>
    public byte ConditionKind { get; private set; }
    /// <summary>
    /// Parsed from a comma-separated column. Its entries are read as NPC indexes, NPC codes or
    /// spawn group keys, depending on ConditionType and ConditionKind.
    /// </summary>
    public List<int> ConditionTargets { get; private set; }
    /// <summary>
    /// Name of the scene GameObject that an ENTRY_AREA condition watches.
    /// </summary>
    public string ConditionArea { get; private set; }
    /// <summary>
    /// Read as a threshold count, a timer length in seconds or a value to match, depending on the
    /// condition.
    /// </summary>
    public UInt32 ConditionValue { get; private set; }

    // action
    public eACTION_TYPE ActionType { get; private set; }
    public int ResetIndex { get; private set; }
    public UInt32 ActionKind { get; private set; }
    public List<int> ActionTargets { get; private set; }
    public string ActionValue { get; private set; }

    // trigger
    public List<On> TriggerON { get; private set; }
    public List<Off> TriggerOff { get; private set; }

    public EventTriggerData(int nExcelIndex)
    {
        StageIndex          = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetSTAGE_INDEX(nExcelIndex);
        TriggerIndex        = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetTRIGGER_IDNEX(nExcelIndex);
        // Every getter reads the same row index, and the enum parses here throw if a column names
        // no enum member.
        ConditionStatus     = GetConditionStatus(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetCONDITION_STATUS(nExcelIndex));

        ConditionType       = GetConditionType(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetCONDITION_TYPE(nExcelIndex));
        ConditionKind		= CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetCONDITION_KIND(nExcelIndex);
		ConditionTargets	= UtilManager.instance.SplitIntList(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetCONDITION_TARGET(nExcelIndex), ",");
		ConditionArea		= CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetCONDITION_AREA(nExcelIndex);
        ConditionValue      = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetCONDITION_VALUE(nExcelIndex);

        ActionType          = GetActionType(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetACTION_TYPE(nExcelIndex));
        ActionKind          = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetACTION_KIND(nExcelIndex);
        ActionTargets       = UtilManager.instance.SplitIntList(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetACTION_TARGET(nExcelIndex), ",");
        ActionValue         = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetACTION_VALUE(nExcelIndex);

        TriggerON           = GetTriggerOn(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetTRIGGER_ON(nExcelIndex));
        TriggerOff          = GetTriggerOff(CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_GetTRIGGER_OFF(nExcelIndex));
    }

    #region GET_ENUM_TYPE
    private eCONDITION_STATUS GetConditionStatus(string strType)
    {
        // Enum.Parse accepts either a member name or a numeric string and throws ArgumentException
        // for an unknown name.
        return (eCONDITION_STATUS)Enum.Parse(typeof(eCONDITION_STATUS), strType);
    }
    private eCONDITION_TYPE GetConditionType(string strType)
    {
        return (eCONDITION_TYPE)Enum.Parse(typeof(eCONDITION_TYPE), strType);
    }

    private eACTION_TYPE GetActionType(string strType)
    {
        return (eACTION_TYPE)Enum.Parse(typeof(eACTION_TYPE), strType);
    }

    /// <summary>
    /// Splits the column by '|' into entries of the form index,probability. For example,
    /// "3,50|4,100" yields (3, 50) and (4, 100). Each entry must hold two integers, or int.Parse or
    /// the array indexing throws.
    /// </summary>
    private List<On> GetTriggerOn(string str)
    {
        var TriggerONList = new List<On>();
        string strVarType1 = "|";
        string[] strBuffDatas = UtilManager.instance.GetDataValue(str, strVarType1);
        for (int i = 0; i < strBuffDatas.Length; i++)
        {
            string[] strBuffs = strBuffDatas[i].Split(',');
            // add class
            On triggerOn = new On();
            triggerOn.m_nTriggerIndex = int.Parse(strBuffs[0]);
            triggerOn.m_nProbability = int.Parse(strBuffs[1]);
            TriggerONList.Add(triggerOn);
        }
        return TriggerONList;
    }

    /// <summary>
    /// Same format and parsing as GetTriggerOn, producing Off entries instead.
    /// </summary>
    private List<Off> GetTriggerOff(string str)
    {
        var TriggerOffList = new List<Off>();
        string strVarType1 = "|";
        string[] strBuffDatas = UtilManager.instance.GetDataValue(str, strVarType1);
        for (int i = 0; i < strBuffDatas.Length; i++)
        {
            string[] strBuffs = strBuffDatas[i].Split(',');
            // add class
            Off triggerOff = new Off();
            triggerOff.m_nTriggerIndex = int.Parse(strBuffs[0]);
            triggerOff.m_nProbability = int.Parse(strBuffs[1]);
            TriggerOffList.Add(triggerOff);
        }
        return TriggerOffList;
    }

    #endregion

    #region EVENT ENUM
    /// <summary>
    /// Only ONCE lets EventTriggerChecker evaluate a condition.
    /// </summary>
    public enum eCONDITION_STATUS
    {
        ONCE = 1,           // 1번만 실행.
        CLOSED = 2,         // 연계되는 이벤트에 의하여 닫히는 경우.
        ALWAYS = 3,         // 항상
    }

    /// <summary>
    /// Values start at 1, and EventTriggerChecker routes each member to its own check method.
    /// </summary>
    public enum eCONDITION_TYPE
    {
        MISSION_START = 1,
        ENTRY_AREA,
        DEAD,
        TIMER,
        END_SCENE_EVENT,
        END_POINT,
        BUTTON_BOSS,
    }

    /// <summary>
    /// Read by casting ConditionKind for TIMER conditions; EventTriggerChecker shows a timer only
    /// for DISPLAY_ALLHERO.
    /// </summary>
    public enum eCONDITIONKIND_TIMER
    {
        DISPLAY_NONE = 1,       // TIMER에 적용하지 않음.
        DISPLAY_ALLIESHERO,     // 모든 아군 주인공
        DISPLAY_ALLHERO,        // 파티원만(default)
    }

    /// <summary>
    /// NONE takes 0 implicitly and SPAWN is set to 1, so the remaining members continue from 2.
    /// </summary>
    public enum eACTION_TYPE
    {
        NONE,
        SPAWN = 1,
        CHANGE_STATE,
        MOVE_AREA,
        ADD_BUFF_AREA,
        HERO_RESPAWN,
        START_SCENE_EVENT,
        MISSION_COMPLETE,
        MISSION_FAIL,
        PRINT_TEXT,
        TARGET_POINT,
        KILL,
        NEXT_STAGE,
        RESET_CONDITION_STATUS,
        RESET_EXTRA_GROUP,
    }

    public enum eACTION_TYPE_SPAWN
    {
        NPC = 1,
        NPC_SEQUENTIAL,
    }

    public enum eACTION_TYPE_CHANGE_STATE
    {
        A=1,
        B,
        BATTLE,
        NON_BATTLE,
    }

    public enum eACTION_TYPE_MOVE_AREA
    {
        MOVE = 1,
        WARP,
    }

    public enum eACTION_TYPE_ADD_BUFF_AREA
    {
        SELF = 1,
        HERO_GROUP,
        TARGET_NPC,
        NPC_GROUP,
        ALL_NPC,
    }

    public enum eACTION_TYPE_HERO_RESPAWN
    {
        THIS_POSITION = 1,
        AREA,
    }

    public enum eACTION_TYPE_START_SCENE_EVENT
    {
        BOSS = 1,
        TALK_EVENT
    }

    public enum eACTION_TYPE_MISSION_FAIL
    {
        DUNGEON = 1,
        RAID,
        BATTLE,
        SCENARIO,
        GOLD,
        DAY,
        TRIAL,
    }

    public enum eACTION_TYPE_PRINT_TEXT
    {
        SELF = 1,
        HERO_GROUP,
        ALL,
    }

    public enum eACTION_TYPE_TARGET_POINT
    {
        ACCUMULATE = 1,
        DEDUCTION,
    }

    public enum eACTION_TYPE_KILL
    {
        TARGET_NPC = 1,
        TARGET_GROUP,
        ALL_ENEMY_NPC,
    }
    #endregion

    #region Action / Trigger
    /// <summary>
    /// Built by GetTriggerOn from one index,probability pair of the TRIGGER_ON column.
    /// </summary>
    public class On
    {
        // target group
        public int m_nTriggerIndex;
        // percentage of probability
        public int m_nProbability;
    }

    public class Off
    {
        /// <summary>
        /// Same meaning as the matching fields of On, filled by GetTriggerOff.
        /// </summary>
        public int m_nTriggerIndex;
        public int m_nProbability;
    }

    #endregion
}
