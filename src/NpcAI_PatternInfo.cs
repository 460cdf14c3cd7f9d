/*
 * Holds the table rows that describe NPC AI patterns and turns each row into runtime pattern
 * objects that own a list of NpcAction instances. Init copies one row's per-action info and target
 * info into arrays and builds one pattern-grade NpcAction per entry. Each action is bound to the
 * HeroNpcAI when one is given, and otherwise to the NpcAI. The owner then rearms ended actions
 * with ReadyForAction and feeds one ready action at a time to the character's action controller
 * from UpdatePattern or SetPattern, reporting each finished action to the server. Clear,
 * CancelPattern and StopPattern end or stop the actions early.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcAI_PatternInfo {
		// ai_pattern_list

	public class Pattern_List {
		public uint Index;
		public string Pattern_data;
	}

		// ai_pattern
	public class Pattern_TableData {
		public uint Page_Index;
		public uint End_ConDition;
		public int Condition_value;
		public int Pattern_Type;
		public int Action_Index;
		public int Action_Rate;
		public float Cool_Time;
		public float Repeat_Time;
		public int Repeat_Type;
		/// <summary>
		/// Action_Type, Action_Info, Target_Type and Target_Info are parallel: entry i of each
		/// describes the i-th action, and Init reads all four at the same index. Action_Info,
		/// Target_Info and Target_Type therefore need at least as many entries as Action_Type.
		/// </summary>
		public int[] Action_Type;
		public List<List<float>> Action_Info;
		public int[] Target_Type;
		public List<List<float>> Target_Info;
		public int[] Warning_Id;
		public int Pattern_Skip;
		/// <summary>
		/// Nonzero lets CancelPattern end every action of the pattern when its current action is
		/// cancelled; zero only drops the current action.
		/// </summary>
		public int Pattern_Cancleable;
	}

	/// <summary>
	/// Row for the paged summon patterns: consecutive rows with the same Page_Index form one page,
	/// and a PageStart_COndition of 1 makes PageStart_COnditionValue the pattern's start delay.
	/// </summary>
	public class Pattern_NewSummonTableData {
		public uint Page_Index;
		public uint PageStart_COndition;
		public uint PageStart_COnditionValue;
		public int Action_Index;

		public uint ActionStart_Condition;      // 시작 조건;
		public int ActionCondition_value;       // 시작 조건에 대한 값.
		public int ActionConditionStandards;
		public int ActionCondition_Type;        // 시작 조건에 대한 타입 값; 
		public int ActionConditionRate;         // 시작 조건에 대한 확률.
		public float ActionCool_Time;
		
		public int ActionRepeat_Type;           // 연속 타입
		public int ActionCount;                 // 카운드 체크.


		public int[] Action_Type;               // 어떤 액션이 있는지.
		public List<List<float>> Action_Info;   // 해당 액션의 Infomation
		/// <summary>
		/// Read in Init in place of Target_Type, at the same index as Action_Type.
		/// </summary>
		public List<int> SearchTarget_Type;      // 타겟 지정 타입.
		public List<List<float>> Target_Info;   // 타겟지정 타입 별 Infomation
		public int[] Warning_Id;                // 경고 액션 pattern id.


		public int Pattern_Skip;
		public int Pattern_Cancleable;
	}
    /// <summary>
    /// Runtime state of one pattern built from a Pattern_TableData row. Init and UpdatePattern use
    /// m_HeroNpcAI when it is non-null, and m_NpcAI otherwise.
    /// </summary>
    public class NpcAIPatternData {
        public float      m_fRepeatStartTime;
        /// <summary>
        /// Row index used by the Get methods into Action_Info and Target_Type; ReadyForAction and
        /// Clear reset it to 0.
        /// </summary>
        public int        m_nCurActionType;
        public bool       m_bNpcPatternActive;

        public Pattern_TableData m_NpcPatternTableData;
        public NpcAIPatternData m_NextPatterData;
        public List<NpcAction> m_NpcAI_PatternActions = new List<NpcAction>();
        /// <summary>
        /// Action last handed to the action controller; while it is non-null, UpdatePattern queues
        /// no other action.
        /// </summary>
        public NpcAction     m_CurAction;
        public NpcAI         m_NpcAI;
        public HeroNpcAI     m_HeroNpcAI;
        public int           m_nPlayCount;

        public NpcAIPatternData( NpcAI p_NpcAI, HeroNpcAI p_HeroNpcAI ) {
            m_NpcAI     = p_NpcAI;
            m_HeroNpcAI = p_HeroNpcAI;
        }

        public void Init(Pattern_TableData p_Pattern_TableData) {
            // The repeat start time begins at the row's cool time.
            m_fRepeatStartTime = p_Pattern_TableData.Cool_Time;
            m_NpcPatternTableData = p_Pattern_TableData;

            for ( int i = 0; i < p_Pattern_TableData.Action_Type.Length; i++ ) {
                NpcAction npcAction = new NpcAction();

                // Row i of Action_Info is copied element by element into a new array, so each
                // action gets its own array rather than the table's list.
                var ActionInfo			= new float[p_Pattern_TableData.Action_Info[i].Count];
                for ( int j = 0; j < p_Pattern_TableData.Action_Info[i].Count; j++ ) {
                    ActionInfo[j] = p_Pattern_TableData.Action_Info[i][j];
                }

                var nTargetInfo			= new float[p_Pattern_TableData.Target_Info[i].Count];
                for ( int k = 0; k < p_Pattern_TableData.Target_Info[i].Count; k++ ) {
                    nTargetInfo[k] = p_Pattern_TableData.Target_Info[i][k];
                }

                if ( m_HeroNpcAI == null )
                    npcAction.InitAction( m_NpcAI, NpcAction.eNpcActionGrade.ePATTERN, p_Pattern_TableData.Action_Type[i], ActionInfo, p_Pattern_TableData.Target_Type[i], nTargetInfo, true );
                else
                    npcAction.InitAction( m_HeroNpcAI, NpcAction.eNpcActionGrade.ePATTERN, p_Pattern_TableData.Action_Type[i], ActionInfo, p_Pattern_TableData.Target_Type[i], nTargetInfo, true );

                m_NpcAI_PatternActions.Add( npcAction );
            }
        }

        //! 현재 액션타입에 대한 액션 인포를 전달합니다
        public float[] GetNpcAIPatternActionInfo() {
            // Example: an Action_Info row 0 of [1.5, 3] with m_nCurActionType 0 returns a new
            // array [1.5, 3]. With no table data, a one-element array holding 0 is returned, so
            // callers get at least one value.
            if (m_NpcPatternTableData != null) {
                float[] ActionInfo = new float[m_NpcPatternTableData.Action_Info[m_nCurActionType].Count];
                m_NpcPatternTableData.Action_Info[m_nCurActionType].CopyTo (ActionInfo);
                return ActionInfo;
            }
            return new float[1];
        }

        //! 현재 액션타입에 대한 타겟 타입을 전달합니다
        public int GetNpcAIPatternTargetType() {
            if (m_NpcPatternTableData != null) {
                return m_NpcPatternTableData.Target_Type [m_nCurActionType];
            }
            // 0 is returned when no table data has been set.
            return 0;
        }

        /// <summary>
        /// Rearms the pattern for another run. Only actions in eEND go back to eREADY, so an action
        /// still running keeps its state, while the current action and action type are reset.
        /// </summary>
        public void ReadyForAction() {
            m_CurAction = null;
            m_nCurActionType = 0;

            for ( int i = 0; i < m_NpcAI_PatternActions.Count; i++ ) {
                if ( m_NpcAI_PatternActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eEND ) {
                    m_NpcAI_PatternActions[i].m_eNpcActionState = NpcAction.eNpcActionState.eREADY;
                }
            }
        }

        /// <summary>
        /// Deactivates the pattern and calls StopAction on every action not yet in eEND; actions
        /// that have already ended are left alone.
        /// </summary>
        public void Clear() {
            m_CurAction = null;
            m_nCurActionType = 0;

			m_bNpcPatternActive = false;
            for ( int i = 0; i < m_NpcAI_PatternActions.Count; i++ ) {
                if ( m_NpcAI_PatternActions[i].m_eNpcActionState!= NpcAction.eNpcActionState.eEND ) {
                    m_NpcAI_PatternActions[i].StopAction();
                }
            }
        }

        /// <summary>
        /// While m_bNpcPatternActive is false the state test can never fail, so true is returned at
        /// once and m_CurAction is dropped. An active pattern returns true only when every action
        /// is in eEND. An empty list also returns true.
        /// </summary>
        public bool IsAllActionEnd() {
            for ( int i = 0; i < m_NpcAI_PatternActions.Count; i++ ) {
				if (m_bNpcPatternActive && m_NpcAI_PatternActions [i].m_eNpcActionState != NpcAction.eNpcActionState.eEND) {
                    return false;
                }
            }
			m_CurAction = null;
            return true;
        }

        public void UpdatePattern() {
			// 몬스터이고, 액션이 실행이 가능할 때,( 멈춤 ) ;
            if ( m_HeroNpcAI == null ) {
                // A silenced character queues nothing, but the end check below still runs, so a
                // finished action is still reported.
                if ( !m_NpcAI.GetCharacterBase().m_Silence ) {
                    for ( int i = 0; i < m_NpcAI_PatternActions.Count; i++ ) {
                        // Because m_CurAction is set on the first match, at most one ready action
                        // is queued per call: the first in list order.
                        if ( m_CurAction == null && m_NpcAI_PatternActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eREADY ) {
                            m_NpcAI.m_ActionController.AddAction( m_NpcAI_PatternActions[i] );
                            m_CurAction = m_NpcAI_PatternActions[i];
                        }
                    }
                }
                // When the queued action reaches eEND, the server gets an NPC update request and
                // m_CurAction is cleared, letting a later call queue the next ready action.
                // Example: three ready actions play one at a time, in list order, over successive
                // calls.
                if ( m_CurAction != null && m_CurAction.m_eNpcActionState == NpcAction.eNpcActionState.eEND ) {
                    NetworkManager.instance.networkSender.SendNpcUpdateReq( m_NpcAI.m_CharBaseScr );
                    m_CurAction = null;
                }
            }
            else {
                // Same flow for a hero NPC, using the hero's character, action controller and
                // character script.
                if ( !m_HeroNpcAI.GetCharacterBase().m_Silence ) {
                    for ( int i = 0; i < m_NpcAI_PatternActions.Count; i++ ) {
                        if ( m_CurAction == null && m_NpcAI_PatternActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eREADY ) {
                            m_HeroNpcAI.m_ActionController.AddAction( m_NpcAI_PatternActions[i] );
                            m_CurAction = m_NpcAI_PatternActions[i];
                        }
                    }
                }
                if ( m_CurAction != null && m_CurAction.m_eNpcActionState == NpcAction.eNpcActionState.eEND ) {
                    NetworkManager.instance.networkSender.SendNpcUpdateReq( m_HeroNpcAI.m_CharBaseScr );
                    m_CurAction = null;
                }
            }
        }

        /// <summary>
        /// Acts only when the cancelled action is the current one. With Pattern_Cancleable nonzero,
        /// every action is set to eEND, so the pattern counts as finished. With zero, only
        /// m_CurAction is cleared, so the next ready action can be queued.
        /// </summary>
        public void CancelPattern( NpcAction p_CanceldAction ) {
            if ( m_CurAction == p_CanceldAction ) {
                if ( m_NpcPatternTableData.Pattern_Cancleable != 0 ) {
                    for ( int i = 0; i < m_NpcAI_PatternActions.Count; i++ ) {
                        m_NpcAI_PatternActions[i].m_eNpcActionState = NpcAction.eNpcActionState.eEND;
                    }
                }
                m_CurAction = null;
            }
        }

    }


    /// <summary>
    /// Runtime state of one summon pattern row inside a page. Unlike NpcAIPatternData, SetPattern
    /// queues its actions through NewAddAction and also sets the character's current skill index.
    /// </summary>
    public class NpcAINewPatternData {
        public float      m_fStartDealylTime;
        public float    m_fActionCoolTime;
        public int        m_nCurActionType;

        public Pattern_NewSummonTableData    m_PatternTableData;
        public List<NpcAction> m_listPatternActions = new List<NpcAction>();
        public NpcAction     m_CurAction;
        public NpcAI         m_NpcAI;
        public HeroNpcAI     m_HeroNpcAI;
        public int           m_nPlayCount;

        public AI m_CharAi;

        public NpcAction.eNpcPatternState m_PatternState;
        public NpcAINewPatternData( NpcAI p_NpcAI, HeroNpcAI p_HeroNpcAI ) {
            m_NpcAI = p_NpcAI;
            m_HeroNpcAI = p_HeroNpcAI;
        }

        public void Init(Pattern_NewSummonTableData p_Pattern_TableData, AI kNpcai ) {
            m_CharAi = kNpcai;
            m_PatternTableData		= p_Pattern_TableData;

            // The action cool time restarts at 0 on every Init.
            m_fActionCoolTime		= 0;
            //! 시작조건이 시간인 경우
         
            if ( p_Pattern_TableData.PageStart_COndition == 1 ) {
                // Only start condition 1 sets the delay; any other condition leaves
                // m_fStartDealylTime at its previous value, which is 0 on a new object.
                m_fStartDealylTime	= p_Pattern_TableData.PageStart_COnditionValue;
            }

            // Same construction as NpcAIPatternData.Init, except that the target type comes from
            // SearchTarget_Type.
            for ( int i = 0; i < p_Pattern_TableData.Action_Type.Length; i++ ) {
                NpcAction npcAction		= new NpcAction();

                var ActionInfo			= new float[p_Pattern_TableData.Action_Info[i].Count];
                for ( int j = 0; j < p_Pattern_TableData.Action_Info[i].Count; j++ ) {
                    ActionInfo[j]			    = p_Pattern_TableData.Action_Info[i][j];
                }

                var nTargetInfo			= new float[p_Pattern_TableData.Target_Info[i].Count];
                for ( int k = 0; k < p_Pattern_TableData.Target_Info[i].Count; k++ ) {
                    nTargetInfo[k]		= p_Pattern_TableData.Target_Info[i][k];
                }

                if ( m_HeroNpcAI == null ) {
                    npcAction.InitAction( m_NpcAI, NpcAction.eNpcActionGrade.ePATTERN, p_Pattern_TableData.Action_Type[i], ActionInfo, p_Pattern_TableData.SearchTarget_Type[i], nTargetInfo, true );
                }
                else {
                    npcAction.InitAction( m_HeroNpcAI, NpcAction.eNpcActionGrade.ePATTERN, p_Pattern_TableData.Action_Type[i], ActionInfo, p_Pattern_TableData.SearchTarget_Type[i], nTargetInfo, true );
                }

                m_listPatternActions.Add( npcAction );
            }
        }

        /// <summary>
        /// Rearms only actions in eEND and resets the current action and action type, leaving
        /// running actions as they are.
        /// </summary>
        public void ReadyForAction() {
            m_CurAction	= null;
            m_nCurActionType = 0;

            for ( int i=0; i<m_listPatternActions.Count; ++i ) {
                if ( m_listPatternActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eEND )
                {
                    m_listPatternActions[i].m_eNpcActionState = NpcAction.eNpcActionState.eREADY;
                }
            }
        }

        /// <summary>
        /// Unlike NpcAIPatternData.IsAllActionEnd, there is no active-flag test and m_CurAction is
        /// kept; an empty list returns true.
        /// </summary>
        public bool IsAllActionEnd() {
            for ( int i=0; i < m_listPatternActions.Count; ++i ) {
				if ( m_listPatternActions[i].m_eNpcActionState != NpcAction.eNpcActionState.eEND ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stops every action not in eEND and drops the current action; m_nCurActionType is not
        /// reset here.
        /// </summary>
        public void Clear() {
            m_CurAction	= null;

            for ( int i=0; i<m_listPatternActions.Count; ++i ) {
                if ( m_listPatternActions[i].m_eNpcActionState != NpcAction.eNpcActionState.eEND ) {
                    m_listPatternActions[i].StopAction();
                }
            }
        }

        public void isAllActionInit()
        {

        }

        public void SetPattern() {
            // m_nPlayCount starts at 0 here and is moved to the queued action, so m_CurAction and
            // the skill index below point at the queued action (the first one if none is queued).
            m_nPlayCount				= 0;

            if ( m_HeroNpcAI == null ) {
                // A silenced character skips both queuing and setting the skill index, but the end
                // check below still runs.
                if ( !m_NpcAI.GetCharacterBase().m_Silence ) {
                    for ( int i=0; i<m_listPatternActions.Count; ++i ) {
                        if ( m_CurAction == null 
                             && m_listPatternActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eREADY ) 
                        {
                            m_NpcAI.m_ActionController.NewAddAction( m_listPatternActions[i] );
                            m_nPlayCount = i;
                            m_CurAction = m_listPatternActions[ m_nPlayCount];
                        }
                    }

                    // This line runs even when the loop queued nothing, so the action list must be
                    // non-empty whenever the character is not silenced.
                    m_NpcAI.GetCharacterBase().m_currSkillIndex = (int)m_listPatternActions[m_nPlayCount].m_ActionTypeAndInfo.Value[0];
                }

                // A finished current action is reported to the server with an NPC update request
                // and then cleared, so a later call can queue the next ready action.
                if ( m_CurAction != null && 
                     m_CurAction.m_eNpcActionState == NpcAction.eNpcActionState.eEND ) 
                {
                    NetworkManager.instance.networkSender.SendNpcUpdateReq(m_NpcAI.m_CharBaseScr);
                    m_CurAction	= null;
                }
            }
            else {
                // Same flow for a hero NPC, using the hero's character, action controller and
                // character script.
                if ( !m_HeroNpcAI.GetCharacterBase().m_Silence ) {
                    for ( int i=0; i<m_listPatternActions.Count; ++i ) {
                        if ( m_CurAction == null 
                             && m_listPatternActions[i].m_eNpcActionState == NpcAction.eNpcActionState.eREADY ) 
                        {
                            m_HeroNpcAI.m_ActionController.NewAddAction( m_listPatternActions[i] );
                            m_nPlayCount = i;
                            m_CurAction = m_listPatternActions[ m_nPlayCount ];
                        }
                    }

                    m_HeroNpcAI.GetCharacterBase().m_currSkillIndex = (int)m_listPatternActions[m_nPlayCount].m_ActionTypeAndInfo.Value[0];
                }

                if ( m_CurAction != null 
                     && m_CurAction.m_eNpcActionState == NpcAction.eNpcActionState.eEND ) 
                {
                    NetworkManager.instance.networkSender.SendNpcUpdateReq( m_HeroNpcAI.m_CharBaseScr );
                    m_CurAction	= null;
                }
            }
        }

        public void UpdatePattern() {
        }

        /// <summary>
        /// Ends every action and removes each one from the owner's action controller, then clears
        /// the current action.
        /// </summary>
        public void CancelPattern( NpcAction p_CanceldAction ) {
            for ( int i = 0; i < m_listPatternActions.Count; i++ ) {
                m_listPatternActions[i].m_eNpcActionState = NpcAction.eNpcActionState.eEND;
                if ( m_HeroNpcAI == null )
                    m_NpcAI.m_ActionController.RemoveAction (m_listPatternActions [i]);
                else
                    m_HeroNpcAI.m_ActionController.RemoveAction (m_listPatternActions [i]);
            }

            m_CurAction = null;

        }

        /// <summary>
        /// Ends every action like CancelPattern does, but leaves the actions in the action
        /// controller.
        /// </summary>
        public void StopPattern( NpcAction p_CanceldAction ) {
            for ( int i = 0; i < m_listPatternActions.Count; i++ ) {
                m_listPatternActions[i].m_eNpcActionState = NpcAction.eNpcActionState.eEND;
            }

            m_CurAction = null;
        }
    }
}
