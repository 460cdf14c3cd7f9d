/*
 * Groups plain data classes for player-like NPC records: model entries that point at a data route
 * and a prefab name, a large property record covering stats, AI, movement, battle and drop
 * settings, state action file references, placement entries with position and rotation vectors, AI
 * rows split into trigger, condition and action columns, and drop table rows. None of the classes
 * has methods or validation, so callers fill the public fields directly. Apart from DropItemInfos,
 * every list and array field starts null, numeric fields start at zero and enum fields start at
 * their zero value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerNpcInfo
{
    #region ModelList
    public class PlayerNpcModelList
    {
        public uint Index;
        public string Model_Data_route;
        public string Model_Prefabs_Name;
    }
    #endregion

    #region Colosseum
    public class PlayerNpcProp
    {
        public uint Npc_Code;
        public string Npc_NameID;
        public float Npc_Scale;
        public uint Npc_ArcheType;
        public eNPC_BATTLE_TYPE Battle_Type;
        public uint Npc_Size;
        public eNPC_TYPE Npc_Type;
        public eNPC_CLASS Npc_Class;
        public uint Att_Cancel;
        public uint Hit_Ani;
        public uint Target_Ruling;

        public uint Npc_Level;
        public uint Npc_Exp;
        public uint Drop_Id;
        public uint Drop_Count;

        public eTargetState Identity_Fnd;
        public uint Npc_Search;
        public uint Search_Range;
        public uint Free_Activity;
        public uint Patrol_Link_Id;

        public uint First_Agro;
        public uint Family_Group;
        /// <summary>
        /// The array stays null until a loader assigns it, and nothing here limits its length.
        /// </summary>
        public int[] Enemy_Group;

        // AI 관련 
        public uint Ai_Type;
        public uint Ai_Pattern_id;
        public uint Time_Trigger_id;

        public float Dead_Zone;
        public float Alert_Distance_Min;
        /// <summary>
        /// No ordering between the minimum and maximum alert distances is enforced here.
        /// </summary>
        public float Alert_Distance_Max;

        //Battle 관련 
        public uint Npc_Attack_Min;
        public uint Npc_Attack_Max;
        public float[] Att_CoolTime;
        public float Att_Speed;

        public uint Casting_Speed; 

        // Move 관련 
        public float Walk_Speed;       // 걷기 
        public float Run_Speed;        // 달리기 

        //Status
        public int Npc_Att_Min;
        public int Npc_Att_Max;
        /// <summary>
        /// Null until assigned; nothing here keeps it the same length as link_SkillRate.
        /// </summary>
        public List<int> link_SkillCode;
        public List<int> link_SkillRate;
        public int[] Npc_skill_Id;

        public float Npc_Def;
        public uint Max_Hp;
        public uint Hp_Recovery;
        public uint Hp_Absorb;
        public float Critical_Rate;
        public float Critical_Power;
        public float Accuracy_Rate;
        public float Dodge_Rate;
        public float DeBuffResist;
        /// <summary>
        /// A byte, so the stored value is limited to 0 through 255.
        /// </summary>
        public byte BattleLVValue;

        // Die 
        public int Die_Effect_Idx;
        /// <summary>
        /// Holds a GameObject reference next to the numeric Die_Effect_Idx; nothing in this class
        /// links the two.
        /// </summary>
        public GameObject Die_EffectObj;
        public int SpawnEff;
        public SkillDataInfo.EffectResInfo SpawnEffResInfo;

        //배율
        public float Att_Revision;
        public float HP_Revision;

        public float Npc_AttackValue;
        public float Npc_DefenseValue;
        public float Npc_HPValue;
        public float Npc_ExpValue;


        public float AttackBase;
        public float DefenseBase;
        public float HPBase;
        public float ExpBase;
        public float ExpCorrec;

        /// <summary>
        /// The only field with an initializer, so callers can add drop entries without a null
        /// check.
        /// </summary>
        public List<DropItemInfo> DropItemInfos = new List<DropItemInfo>();
    }
    #endregion

    #region StateAction
    public class PlayerNpcStateAction
    {
        public string filePath;
        public string name;
    }
    #endregion

    #region NpcArrangementList
    public class PlayerNpcArrangement
    {
        public int index;
        public int group_Idx;
        public int npc_idx;
        /// <summary>
        /// Placement position; the rotation is kept separately in eulerAngles as a Vector3 rather
        /// than as a Quaternion.
        /// </summary>
        public Vector3 point;
        public Vector3 eulerAngles;
    }
    #endregion

    #region AIData
    public class PlayerNpcAIData
    {
        public int index;
        public int maxCount;

        //Trigger
        public int trigger_type;
        public int trigger_check_01;
        public int trigger_check_02;
        //Condition
        public int condition_type;
        public int condition_check_01;
        public int condition_check_02;
        //Action
        public int action_type;
        /// <summary>
        /// Action values and rates are three fixed value/rate pairs rather than a list, so a fourth
        /// option would need new fields.
        /// </summary>
        public int action_value_01;
        public int action_rate_01;
        public int action_value_02;
        public int action_rate_02;
        public int action_value_03;
        public int action_rate_03;
    }
    #endregion

    #region Drop_Table
    public class PlayerNpcDropData
    {
        public int IndexGroup;
        public int DropRate;
        public eDROP_TYPE DropType;
        public int DropRewardGroupID;
        /// <summary>
        /// Minimum and maximum counts are stored as given; nothing here keeps the minimum at or
        /// below the maximum.
        /// </summary>
        public int ValueCnt_Min;
        public int ValueCnt_Max;
    }
    #endregion
}
