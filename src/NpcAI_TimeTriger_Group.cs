/*
 * Holds one time-trigger group: an ordered chain of trigger data entries that share a group index.
 * The group's start condition is read from its first entry, and once it is met the first entry is
 * armed with its event time. UpdateGroup counts down the armed entries and runs at most one
 * trigger at a time. When that trigger's actions end, it arms the next entry in the chain and sets
 * m_bEndActionActive once every entry's actions have ended. The owning controller reads that flag
 * and calls CheckTimeTirgerEndCondition to decide when to move on.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcAI_TimeTriger_Group  {
    public uint m_nCurTimeTrigerIndex;
    public bool m_bEndActionActive;
    public float m_fCoolStartTime;
    /// <summary>
    /// Set to the turn type in the constructor and at every start check, so the turn branches below
    /// are the ones taken.
    /// </summary>
    TTDT_EVENT_TYPE m_eTtEndTimeTrigertype;
    public List<NpcAI_TimeTrigerInfo.NpcAITimeTrigerData> m_NpcTimeTrigerGroupDatas;
	/// <summary>
	/// Time.time stamp at which the time start condition began counting; 0 means it is not
	/// counting.
	/// </summary>
	public float m_fEndConditiontime;
    public TIME_TRIGER_TARGET_STATE m_eTimeTrigerState;
    public NpcAI_TimeTriger_Group m_NextGroupTimeTriger;

    /// <summary>
    /// Trigger currently running; while it is non-null, no other entry counts down or starts.
    /// </summary>
    public NpcAI_TimeTrigerInfo.NpcAITimeTrigerData m_CurTimeTriger;
    public NpcAI m_CharAi;

    // ------------------------------------------------------------------------------ functions

    public NpcAI_TimeTriger_Group( NpcAI p_NpcAI, uint nTimeTrigerIndex ) {
        m_nCurTimeTrigerIndex = nTimeTrigerIndex;
        m_bEndActionActive = false;

        m_fCoolStartTime = 0.0f;
        m_NpcTimeTrigerGroupDatas = new List<NpcAI_TimeTrigerInfo.NpcAITimeTrigerData>();
        m_eTtEndTimeTrigertype = TTDT_EVENT_TYPE.eTTDT_ENDEVENT_TYPE_TURN;        
		m_fEndConditiontime = 0f;
        m_CharAi = p_NpcAI;
    }

    //! 시작조건을 체크합니다 .
    public TIME_TRIGER_TARGET_STATE CheckTimeTirgerStartCondition( bool p_bStartOnly = false ) {
        int _Group = 0;
		TIME_TRIGER_TARGET_STATE _State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_NONE;

        m_eTtEndTimeTrigertype = TTDT_EVENT_TYPE.eTTDT_ENDEVENT_TYPE_TURN;
		// Only the first entry's Triger_ConDition decides the group's start state, so the group
		// needs at least one entry. The other listed conditions give eTIME_TARGET_STAND and
		// unlisted values give eTIME_TARGET_NONE; neither starts the group unless the start is
		// forced.
		switch ((PDT_END_CONDITION)(int)m_NpcTimeTrigerGroupDatas[_Group].m_NpcTimeTrigerTableData.Triger_ConDition	) {
        case PDT_END_CONDITION.ePDT_ENDCONDITION_NONE:
			_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
            break;
        case PDT_END_CONDITION.ePDT_ENDCONDITION_TIME:
			// 설정된 시간 낭비.
			if(m_NpcTimeTrigerGroupDatas[_Group].m_NpcTimeTrigerTableData.Condition_Value >= 0 && m_fEndConditiontime == 0){
				m_fEndConditiontime = Time.time;
			}

			if(Time.time - m_fEndConditiontime > m_NpcTimeTrigerGroupDatas[_Group].m_NpcTimeTrigerTableData.Condition_Value)
			{
				m_fEndConditiontime = 0;
				_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START;
			}
            break;
        case PDT_END_CONDITION.ePDT_ENDCONDITION_HP:            
			// Condition_Value is a percentage of the NPC's max HP; 30 with max 1000 starts the
			// group at 300 HP or less.
			if ( m_CharAi.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT > m_CharAi.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT * ( m_NpcTimeTrigerGroupDatas[_Group].m_NpcTimeTrigerTableData.Condition_Value / 100.0f ) ) {
				_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
			}
			else {
				_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START;
			}
			break;
		case PDT_END_CONDITION.ePDT_ENDCONDITION_SUMMON_NPC:
			_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
			break;
		case PDT_END_CONDITION.ePDT_ENDCONDITION_MAP_OBJECT:
			_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
			break;
		case PDT_END_CONDITION.ePDT_ENDCONDITION_BUFF:
			_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
			break;
		case PDT_END_CONDITION.ePDT_ENDCONDITION_DEBUFF:
			_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
			break;

		case PDT_END_CONDITION.ePDT_ENDCONDITION_ENDLESS:
			_State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_STAND;
			break;
        default:
            _State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_NONE;
            break;
        }

        // A start, whether met or forced by p_bStartOnly, arms the first entry with its own
        // Event_Time, so the group's first trigger runs after that delay.
        if ( _State == TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START || p_bStartOnly ) {
            if ( m_NpcTimeTrigerGroupDatas.Count > 0 ) {
                // 이전 패턴이 끝나고 현재 패턴의 조건이 충족 되면 최초 액션을 해줘야한다.
                _State = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START;
                switch ( (int)m_eTtEndTimeTrigertype ) {
                    case (int)TTDT_EVENT_TYPE.eTTDT_ENDEVENT_TYPE_TURN:
                        m_NpcTimeTrigerGroupDatas[0].m_bNpcTimeTrigerActive = true;
						m_NpcTimeTrigerGroupDatas[0].m_fEventTime = m_NpcTimeTrigerGroupDatas[0].m_NpcTimeTrigerTableData.Event_Time;
                        break;
                }
            }
        }

        m_eTimeTrigerState = _State;
        return _State;
    }

    //! 종료조건을 체크합니다 .
    public bool CheckTimeTirgerEndCondition() {
        // The group ends only when a following group exists and its start condition passes now;
        // that check also records the following group's state and arms its first entry.
        if ( m_NextGroupTimeTriger != null) {
			// 다름 Index의 조건을 충족 하면 종료.
            if ( m_NextGroupTimeTriger.CheckTimeTirgerStartCondition( false ) == TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START ) {
                return true;
            }
        }
        return false;
    }

    //! 그룹을 업데이트합니다 .
    public void UpdateGroup() {

        // Each active entry counts its event time down by the frame time, but only until some
        // trigger becomes current.
        for ( int i = 0; i < m_NpcTimeTrigerGroupDatas.Count; i++ ) {
            if ( m_NpcTimeTrigerGroupDatas[i].m_bNpcTimeTrigerActive &&
                 m_CurTimeTriger == null ) {
					

                m_NpcTimeTrigerGroupDatas[i].m_fEventTime -= Time.deltaTime;

                if ( m_NpcTimeTrigerGroupDatas[i].m_fEventTime <= 0.0f ) {
                    // When due, the trigger waits for the current pattern page's actions to end,
                    // or starts at once when there is no pattern.
                    if ( m_CharAi.m_NpcAI_Pattern == null || m_CharAi.m_NpcAI_Pattern.IsCurPatternPageActionAllEnd() ) {
                            m_CurTimeTriger = m_NpcTimeTrigerGroupDatas[i];
                            m_NpcTimeTrigerGroupDatas[i].m_fEventTime = 0.0f;
                            m_bEndActionActive = false;
                    }
                    else {
                        // While the pattern page is still busy, the entry's skip time counts down
                        // as well; when it runs out, the trigger starts anyway and is deactivated.
                        // Example: a skip time of 2 starts a due trigger about 2 s later even
                        // while the page is busy.
                        m_NpcTimeTrigerGroupDatas[i].m_fSkipTime -= Time.deltaTime;

                        if ( m_NpcTimeTrigerGroupDatas[i].m_fSkipTime <= 0.0f ) {
                            m_CurTimeTriger = m_NpcTimeTrigerGroupDatas[i];
                            m_NpcTimeTrigerGroupDatas[i].m_bNpcTimeTrigerActive = false;
                        }
						
                    }
                }
            }
        }

        if ( m_CurTimeTriger != null ) {
            m_CurTimeTriger.UpdateTimeTriger();

            // When the running trigger's actions all end, it is deactivated and the next entry in
            // the chain is armed, unless that entry is already active.
            if ( m_CurTimeTriger.IsAllActionEnd() ) {
                m_CurTimeTriger.m_fEventTime = 0.0f;
                m_CurTimeTriger.m_bNpcTimeTrigerActive = false;

                switch ( (int)m_eTtEndTimeTrigertype ) {
                    case (int)TTDT_EVENT_TYPE.eTTDT_ENDEVENT_TYPE_TURN:                        
                        if ( m_CurTimeTriger.m_NextTimeTrigerData != null && !m_CurTimeTriger.m_NextTimeTrigerData.m_bNpcTimeTrigerActive ) {
                            // The next trigger is armed with its own Event_Time, so each trigger
                            // waits its own configured delay.
                            m_CurTimeTriger.m_NextTimeTrigerData.m_fEventTime = m_CurTimeTriger.m_NextTimeTrigerData.m_NpcTimeTrigerTableData.Event_Time;
                            m_CurTimeTriger.m_NextTimeTrigerData.m_bNpcTimeTrigerActive = true;
                        }
                        break;
                }


                m_CurTimeTriger = null;

                // The group counts as finished only when every entry reports its actions ended;
                // one unfinished entry keeps m_bEndActionActive false.
                m_bEndActionActive = true;
                for ( int i = 0; i < m_NpcTimeTrigerGroupDatas.Count; i++ ) {
                    if ( !m_NpcTimeTrigerGroupDatas[i].IsAllActionEnd() ) {
                        m_bEndActionActive = false;
                        break;
                    }
                }
            }
        }
    }

    //! TimeTriger 에 인덱스에 맞는 정보를 전달합니다 .
    public void AddTimeTrigerDataIndex( uint nTimeTrigerIndex, NpcAI_TimeTrigerInfo.NpcAITimeTrigerData data ) {
        // Entries with another group index, or null, are ignored. Each accepted entry is linked as
        // the next of the one added before it, so the chain follows table order.
        if ( m_nCurTimeTrigerIndex == nTimeTrigerIndex && data != null ) {
            m_NpcTimeTrigerGroupDatas.Add( data );
            if ( m_NpcTimeTrigerGroupDatas.Count >= 2 ) {
                m_NpcTimeTrigerGroupDatas[m_NpcTimeTrigerGroupDatas.Count - 2].m_NextTimeTrigerData = data;
            }
        }
    }

    //! 해당 그룹을 해제합니다 .
    public void Clear() {
        // Resets each entry's own state; the group's flags are reset by the controller.
        for ( int i = 0; i < m_NpcTimeTrigerGroupDatas.Count; i++ ) {
            m_NpcTimeTrigerGroupDatas[i].Clear();
        }
    }

    public void JumpAction(int p_iIndex) {
        for ( int i = 0; i < m_NpcTimeTrigerGroupDatas.Count; i++ ) {
            // Deactivates the entry at position p_iIndex; an index outside the list changes
            // nothing.
            if(p_iIndex == i) {
                m_NpcTimeTrigerGroupDatas[i].m_bNpcTimeTrigerActive = false;
            }
        }
    }
}
