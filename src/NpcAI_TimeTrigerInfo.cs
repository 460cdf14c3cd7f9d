/*
 * Builds a list of pattern-grade NpcAction objects from one time-trigger table row and gives them
 * to the NPC's action controller one at a time. Init must run first, creating one action per
 * Action_Type entry. While the active flag is set, each UpdateTimeTriger call queues the first
 * ready action if none is in flight. ReadyForAction makes ended actions ready to run again, and
 * Clear stops the unfinished ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NpcAI_TimeTrigerInfo
{
    public class TimeTriger_List
    {
        public UInt32 Index;
        public string TimeTriger_data;
    }
    public class TimeTriger_TableData
    {
        public UInt32 Group_Index;
        public UInt32 Triger_ConDition;
        public UInt32 Condition_Value;
        public float Event_Time;
        public float Skip_Time;
        public int Action_Index;
        public int[] Action_Type;
        public List<List<float>> Action_Info;
        public int[] Target_Type;
        public List<List<float>> Target_Info;
        public int[] Warning_ID;
    }

    /// <summary>
    /// Time-trigger state for one NPC; the table row, action list and current action are kept per
    /// instance.
    /// </summary>
    public class NpcAITimeTrigerData
    {
        public TimeTriger_TableData m_NpcTimeTrigerTableData = null;

        public float m_fEventTime = 0f;
        public float m_fSkipTime = 0f;
        public List<NpcAction> m_NpcAI_TimeTrigerActions = new List<NpcAction>();
        public bool m_bNpcTimeTrigerActive = false;
        public int m_nCurActionType = 0;

        public NpcAITimeTrigerData m_NextTimeTrigerData = null;

        /// <summary>
        /// The action last handed to the controller, held until it is seen in the eEND state.
        /// </summary>
        public NpcAction m_CurAction = null;

        public NpcAI m_NpcAI = null;

        public NpcAITimeTrigerData(NpcAI p_NpcAI)
        {
            m_NpcAI = p_NpcAI;
        }

        /// <summary>
        /// Action_Type sets the number of actions, and Action_Info, Target_Type and Target_Info are
        /// read at the same index i, so each must have at least as many entries. For example, two
        /// Action_Type entries give two actions built from Action_Info[0] and Action_Info[1].
        /// </summary>
        public void Init(TimeTriger_TableData p_TimeTriger_TableData)
        {
            m_fEventTime = p_TimeTriger_TableData.Event_Time;
            m_fSkipTime = p_TimeTriger_TableData.Skip_Time;
            m_NpcTimeTrigerTableData = p_TimeTriger_TableData;

            for (int i = 0; i < p_TimeTriger_TableData.Action_Type.Length; i++)
            {
                NpcAction newAction = new NpcAction();
                // Each inner list is copied into a new array, so the action does not hold the
                // table's list.
                float[] actioninfo = new float[p_TimeTriger_TableData.Action_Info[i].Count];
                for (int info = 0; info < p_TimeTriger_TableData.Action_Info[i].Count; info++)
                {
                    actioninfo[info] = p_TimeTriger_TableData.Action_Info[i][info];
                }

                float[] targetinfo = new float[p_TimeTriger_TableData.Target_Info[i].Count];
                for (int info = 0; info < p_TimeTriger_TableData.Target_Info[i].Count; info++)
                {
                    targetinfo[info] = p_TimeTriger_TableData.Target_Info[i][info];
                }

                newAction.InitAction(
                    m_NpcAI,
                    NpcAction.eNpcActionGrade.ePATTERN,
                    p_TimeTriger_TableData.Action_Type[i],
                    actioninfo,
                    p_TimeTriger_TableData.Target_Type[i],
                    targetinfo,
                    true,
                    null);

                m_NpcAI_TimeTrigerActions.Add(newAction);
            }
        }

        /// <summary>
        /// Returns a fresh copy of the action-info list at m_nCurActionType, so callers cannot
        /// change the table data. With no table row it returns a one-element array holding 0.
        /// </summary>
        public float[] GetNpcAITimeTrigerActionInfo()
        {
            if (m_NpcTimeTrigerTableData != null)
            {
                float[] actionInfo = new float[m_NpcTimeTrigerTableData.Action_Info[m_nCurActionType].Count];
                m_NpcTimeTrigerTableData.Action_Info[m_nCurActionType].CopyTo(actionInfo);
                return actionInfo;
            }
            else
            {
                return new float[1];
            }
        }

        public int GetNpcAITimeTrigerTargetType()
        {
            if (m_NpcTimeTrigerTableData != null)
                return m_NpcTimeTrigerTableData.Target_Type[m_nCurActionType];
            else
                return 0;
        }

        /// <summary>
        /// Only actions in eEND go back to eREADY; actions in any other state keep their state. The
        /// active flag is not set here.
        /// </summary>
        public void ReadyForAction()
        {
            m_CurAction = null;
            m_nCurActionType = 0;
            for (int i = 0; i < m_NpcAI_TimeTrigerActions.Count; i++)
            {
                if(m_NpcAI_TimeTrigerActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eEND)
                    m_NpcAI_TimeTrigerActions[i].m_eNpcActionState = NpcAction.eNpcActionState.eREADY;
            }
        }

        /// <summary>
        /// Clearing the active flag makes UpdateTimeTriger return at once. StopAction is called
        /// only on actions that have not reached eEND.
        /// </summary>
        public void Clear()
        {
            m_CurAction = null;
            m_nCurActionType = 0;
            m_bNpcTimeTrigerActive = false;
            for (int i = 0; i < m_NpcAI_TimeTrigerActions.Count; i++)
            {
                if (m_NpcAI_TimeTrigerActions[i].m_eNpcActionState != NpcAction.eNpcActionState.eEND)
                    m_NpcAI_TimeTrigerActions[i].StopAction();
            }
        }

        /// <summary>
        /// The state check runs only while the trigger is active, so an inactive trigger always
        /// reports true. Each true result also clears m_CurAction.
        /// </summary>
        public bool IsAllActionEnd()
        {
            for (int i = 0; i < m_NpcAI_TimeTrigerActions.Count; i++)
            {
                if (m_bNpcTimeTrigerActive)
                {
                    if (m_NpcAI_TimeTrigerActions[i].m_eNpcActionState != NpcAction.eNpcActionState.eEND)
                        return false;
                }
            }
            m_CurAction = null;
            return true;
        }

        public void UpdateTimeTriger()
        {
            if (m_bNpcTimeTrigerActive == false)
                return;

            for (int i = 0; i < m_NpcAI_TimeTrigerActions.Count; i++)
            {
                // Once m_CurAction is set, later loop passes fail this check, so at most one
                // action is queued per call.
                if (m_CurAction == null && m_NpcAI_TimeTrigerActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eREADY)
                {
                    m_NpcAI.m_ActionController.AddAction(m_NpcAI_TimeTrigerActions[i]);
                    m_CurAction = m_NpcAI_TimeTrigerActions[i];
                }
            }
            // Clearing an ended action frees the slot, and the next ready action is queued on the
            // following call.
            if (m_CurAction != null && m_CurAction.m_eNpcActionState == NpcAction.eNpcActionState.eEND)
            {
                m_CurAction = null;
            }
        }
    }
}
