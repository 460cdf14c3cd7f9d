/*
 * Drives an NPC's time triggers as an ordered queue of groups built from table rows, with the
 * current group kept at the front of the list. Each update first waits for the current group's
 * start condition, then runs the group. Once all its actions have ended, it either jumps to a
 * requested group or drops the front group when the next group's start condition holds. Clear
 * resets the remaining groups for a respawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcAI_TimeTrigerController {
    public NpcAI m_NpcAI;
    public List<NpcAI_TimeTriger_Group> m_NpcTimeTrigersGroup = new List<NpcAI_TimeTriger_Group>();
    NpcAI_TimeTriger_Group m_CurGroup;

    /// <summary>
    /// Group index requested by JumpGroupStart; 0 means no jump is pending.
    /// </summary>
    int m_iJumpGroupIndex;

    public NpcAI_TimeTrigerController( NpcAI p_NpcAI, NpcAI_TimeTrigerInfo.TimeTriger_TableData[] p_TimeTriger_TableData ) {
        m_NpcAI = p_NpcAI;

		NpcAI_TimeTriger_Group _Array;
		NpcAI_TimeTrigerInfo.NpcAITimeTrigerData _Data;
		// Rows with the same Group_Index must be adjacent to share a group, because a new group
		// starts whenever the index differs from the last group's. Example: indices 1, 1, 2, 1
		// give three groups: 1, 2 and 1.
		int _index = -1;
		for ( int i = 0; i < p_TimeTriger_TableData.Length; i++ ) {
			if ( m_NpcTimeTrigersGroup.Count == 0 || p_TimeTriger_TableData[i].Group_Index != m_NpcTimeTrigersGroup[_index].m_nCurTimeTrigerIndex ) {
				_index++;
				_Array = new NpcAI_TimeTriger_Group( m_NpcAI, p_TimeTriger_TableData[i].Group_Index );
				_Data = new NpcAI_TimeTrigerInfo.NpcAITimeTrigerData( m_NpcAI );
				_Data.Init( p_TimeTriger_TableData[i] );
				_Array.AddTimeTrigerDataIndex( p_TimeTriger_TableData[i].Group_Index, _Data );
				m_NpcTimeTrigersGroup.Add( _Array );
			}
			else {       
				if ( p_TimeTriger_TableData[i].Group_Index == m_NpcTimeTrigersGroup[_index].m_nCurTimeTrigerIndex ) {
					_Data = new NpcAI_TimeTrigerInfo.NpcAITimeTrigerData( m_NpcAI );
					_Data.Init( p_TimeTriger_TableData[i] );
					m_NpcTimeTrigersGroup[_index].AddTimeTrigerDataIndex( p_TimeTriger_TableData[i].Group_Index, _Data );
				}
			}
		}

		// 다음 Array 를 설정.
		for ( int i = 0; i < m_NpcTimeTrigersGroup.Count - 1; i++ ) {
			// Each group links to the one after it, so its end check can test the next group's
			// start condition.
			m_NpcTimeTrigersGroup[i].m_NextGroupTimeTriger = m_NpcTimeTrigersGroup[i + 1];
		}

		if ( m_NpcTimeTrigersGroup.Count > 0 ) {
			m_CurGroup = m_NpcTimeTrigersGroup[0];
		}
    }

    //! 패턴을 업데이트합니다 .
    public void UpdatePatern() {
        if ( m_CurGroup != null ) {
            //패턴 시작조건을 만족하지 못한경우는 갱신하지 않는다 .
            if ( m_CurGroup.m_eTimeTrigerState != TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START ) {
                // While not started, the start condition is re-evaluated on every update without
                // forcing it.
                m_CurGroup.CheckTimeTirgerStartCondition( false );
            } 
            else {
                m_CurGroup.UpdateGroup();

                if ( m_CurGroup.m_bEndActionActive ) {
                    // A pending jump takes priority over the normal advance. Group index 0 cannot
                    // be a jump target because of the > 0 test. m_iJumpGroupIndex is reset once
                    // the jump is taken.
                    if ( m_iJumpGroupIndex > 0 ) {
                        int _iJumpIndex = m_iJumpGroupIndex;
                        m_iJumpGroupIndex = 0;
                        JumpToGroup( _iJumpIndex );
                    }
                    else if ( m_CurGroup.CheckTimeTirgerEndCondition() ) {
                        // The current group is always the list's first entry, so removing index 0
                        // drops it and the next group becomes current. This happens only when a
                        // next group exists and its start condition has just passed.
                        m_NpcTimeTrigersGroup.RemoveAt( 0 );
                        m_CurGroup = m_NpcTimeTrigersGroup[0];
                    }
                }
            }
        }
    }

    //! 해당 그룹으로 넘어갑니다 .
    public void JumpGroupStart(int p_iGroupIndex) {
        // Only records the target; the jump happens in UpdatePatern after the current group's
        // actions have all ended.
        m_iJumpGroupIndex = p_iGroupIndex;
    }

    void JumpToGroup(int p_iGroupIndex) {
        for ( int i = 0; i < m_NpcTimeTrigersGroup.Count; i++ ) {
            // Matches on the group's table index, not its list position. Groups before the match
            // are removed, and the match is started with its start condition forced. Example: for
            // groups 1, 2, 3, a jump to 3 removes two entries. A target that was already removed
            // is not found, and nothing changes.
            if ( (int)m_NpcTimeTrigersGroup[i].m_nCurTimeTrigerIndex == p_iGroupIndex ) {
                for ( int j = 0; j < i; j++ ) {
                    m_NpcTimeTrigersGroup.RemoveAt( 0 );
                }
                m_CurGroup = m_NpcTimeTrigersGroup[0];
                m_CurGroup.CheckTimeTirgerStartCondition( true );
                return;
            }
        }
    }

    void JumptoAction( List<int> p_listActionIndex ) {
        if ( m_CurGroup != null ) {
            // Each listed value is a position within the current group, and the trigger at that
            // position is deactivated.
            for ( int i = 0; i < p_listActionIndex.Count; ++i ) {
                m_CurGroup.JumpAction( p_listActionIndex[i] );
            }
        }
    }

    //! 해당 패턴을 리셋합니다 - 몬스터의 Respawn 시에 사용됨,
    public void Clear() {
		// Every remaining group is reset by this loop. Groups removed while advancing stay removed,
		// and updating restarts from the first remaining group.
		for ( int i = 0; i < m_NpcTimeTrigersGroup.Count; i++ ) {
			m_NpcTimeTrigersGroup[i].m_bEndActionActive = false;
			m_NpcTimeTrigersGroup[i].m_eTimeTrigerState = TIME_TRIGER_TARGET_STATE.eTIME_TARGET_NONE;
			m_NpcTimeTrigersGroup[i].Clear();
		}
		m_CurGroup = null;
		if ( m_NpcTimeTrigersGroup.Count > 0 ) {
			m_CurGroup = m_NpcTimeTrigersGroup[0];
		}
    }
}
