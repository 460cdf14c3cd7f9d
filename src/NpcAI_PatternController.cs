/*
 * Drives an NPC's scripted behaviour as a sequence of pages, each holding the pattern entries that
 * share one Page_Index in the pattern table. The controller's constructor groups consecutive table
 * rows into pages, chains each page to the following one, and starts on the first. On each update,
 * UpdatePatern waits until the current page's start condition reports START. It then lets the page
 * pick and run one entry at a time, using a delay countdown and a percentage roll, until all of
 * the page's actions end. A finished page either jumps to a page queued through JumpPageStart or
 * advances once the next page's start condition is met, and passed pages are dropped from the
 * front of the list. GetOutPatternInfo and JumptoAction export and restore per-entry progress as
 * blame_messages.Node lists in page order.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One page of pattern entries sharing a page index, kept in table order, with each entry linked to
/// the next through m_NextPatterData so that TURN entries can arm their successor.
/// </summary>
public class NpcAI_Pattern_Page
{
	/// <summary>
	/// When this is non-null, HP and aggro come from it; otherwise they come from m_NpcAI.
	/// </summary>
	HeroNpcAI m_HeroNpcAI	= null;
	NpcAI m_NpcAI = null;
    /// <summary>
    /// Page_Index shared by every entry on this page; AddPatternDataIndex accepts only entries with
    /// this value.
    /// </summary>
    public uint m_nCurPatternIndex = 0;
    /// <summary>
    /// Set once the running entry finishes and no entry on the page still has unfinished actions;
    /// the controller reads it to decide when to leave the page.
    /// </summary>
    public bool m_bEndActionActive = false;
    public float m_fCoolStartTime = 0.0f;

    /// <summary>
    /// Copied from the first entry's Pattern_Type each time the start condition is checked.
    /// </summary>
    PDT_PATTERN_TYPE m_ePdtEndPatterntype = PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_NONE;

    public List<NpcAI_PatternInfo.NpcAIPatternData> m_NpcPatternPageDatas = null;

    /// <summary>
    /// Time.time at which a TIME wait began. A value of 0 means no wait is in progress, and it is
    /// reset to 0 once the wait elapses.
    /// </summary>
    public float m_fEndConditiontime = 0.0f;
    
    /// <summary>
    /// Last result of CheckPageStartCondition; the controller only updates the page once this is
    /// START.
    /// </summary>
    public PATTERN_TARGET_STATE m_ePatternState = PATTERN_TARGET_STATE.ePATTERN_TARGET_NONE;
    /// <summary>
    /// Following page in table order, set by the controller constructor; null for the last page.
    /// </summary>
    public NpcAI_Pattern_Page m_NextPagePattern = null;

	public NpcAI_Pattern_Page( NpcAI p_NpcAI, uint nPatternIndex, HeroNpcAI p_HeroNpcAI )
    {
		m_HeroNpcAI = p_HeroNpcAI;
		m_NpcAI = p_NpcAI;
        m_nCurPatternIndex = nPatternIndex;
        m_bEndActionActive = false;
        m_fCoolStartTime = 0.0f;
        m_NpcPatternPageDatas = new List<NpcAI_PatternInfo.NpcAIPatternData>();

        m_ePdtEndPatterntype = PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_NONE;

        m_fEndConditiontime = 0.0f;

    }

    /// <summary>
    /// Entry currently running its actions; null while the page is choosing which entry to start
    /// next.
    /// </summary>
    private NpcAI_PatternInfo.NpcAIPatternData m_CurPattern = null;

    /// <summary>
    /// Uses the first entry's End_ConDition as this page's start condition. NONE and the other
    /// listed kinds give STAND, and unknown kinds give NONE. With p_bStartOnly the page is forced
    /// to START. On START the entries are armed: for NONE or TIME only the first entry is armed,
    /// with Condition_value as its delay; for HP every entry is armed with no delay.
    /// </summary>
    public PATTERN_TARGET_STATE CheckPageStartCondition( bool p_bStartOnly = false)
    {
        int i = 0;

        PATTERN_TARGET_STATE ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_NONE;

        m_ePdtEndPatterntype = ( PDT_PATTERN_TYPE )m_NpcPatternPageDatas[i].m_NpcPatternTableData.Pattern_Type;

        switch( ( PDT_END_CONDITION )m_NpcPatternPageDatas[i].m_NpcPatternTableData.End_ConDition )
        {
            case PDT_END_CONDITION.ePDT_ENDCONDITION_NONE:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_STAND;
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_TIME:
                {
                    // The timer is stamped only when idle (0), so repeated calls measure from the
                    // first call instead of restarting the wait.
                    if( m_NpcPatternPageDatas[i].m_NpcPatternTableData.Condition_value >= 0 && m_fEndConditiontime == 0.0f ) 
                    {
                        m_fEndConditiontime = Time.time;
                    }
                    // With Condition_value 5 and a stamp at 10.0, START is first reported on a
                    // call after 15.0, and the timer is cleared for any later wait.
                    if( Time.time - m_fEndConditiontime > m_NpcPatternPageDatas[i].m_NpcPatternTableData.Condition_value )
                    {
                        m_fEndConditiontime = 0.0f;
                        ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_START;
                    }
                }
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_HP:
                {
					float fCurrHp = 0.0f;
					float fMaxHp = 0.0f;

					if( m_HeroNpcAI == null )
					{
						fCurrHp = (float)m_NpcAI.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT;
						fMaxHp = (float)m_NpcAI.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT;
					}
					else
					{
						fCurrHp = (float)m_HeroNpcAI.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT;
						fMaxHp = (float)m_HeroNpcAI.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT;
					}

                    // Condition_value is a percentage of max HP: with value 30 and max HP 1000,
                    // the page starts at 300 HP or less.
                    if( fCurrHp <= fMaxHp * ( m_NpcPatternPageDatas[i].m_NpcPatternTableData.Condition_value / 100.0f ) )
                    {
                        ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_START;
                    }
                }
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_SUMMON_NPC:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_STAND;
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_MAP_OBJECT:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_STAND;
                
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_BUFF:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_STAND;
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_DEBUFF:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_STAND;
                break;
            case PDT_END_CONDITION.ePDT_ENDCONDITION_ENDLESS:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_STAND;
                break;
            default:
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_NONE;
                break;
        }

        // A forced start overrides a STAND or NONE result, but only when the page has entries.
        if( ePattern_Target_State == PATTERN_TARGET_STATE.ePATTERN_TARGET_START
            || p_bStartOnly == true )
        {
            if( m_NpcPatternPageDatas.Count > 0 )
            {
                ePattern_Target_State = PATTERN_TARGET_STATE.ePATTERN_TARGET_START;

                switch( ( PDT_END_CONDITION )m_NpcPatternPageDatas[i].m_NpcPatternTableData.End_ConDition )
                {
                    case PDT_END_CONDITION.ePDT_ENDCONDITION_NONE:
                    case PDT_END_CONDITION.ePDT_ENDCONDITION_TIME:
                        {
                            // Only the first entry is armed here; later entries in a TURN chain
                            // are armed by UpdatePage when their predecessor ends.
                            m_NpcPatternPageDatas[0].m_bNpcPatternActive = true;
                            m_NpcPatternPageDatas[0].m_fRepeatStartTime = m_NpcPatternPageDatas[0].m_NpcPatternTableData.Condition_value;
                        }
                        break;
                    case PDT_END_CONDITION.ePDT_ENDCONDITION_HP:
                        {
                            for( int j = 0; j < m_NpcPatternPageDatas.Count; j++ )
                            {
                                m_NpcPatternPageDatas[j].m_bNpcPatternActive = true;
                                m_NpcPatternPageDatas[j].m_fRepeatStartTime = 0.0f;
                            }
                         }
                         break;
                }
            }
        }

        m_ePatternState = ePattern_Target_State;

        return ePattern_Target_State;
    }

    /// <summary>
    /// A page ends when the next page's start condition is met. This call therefore also advances
    /// the next page's TIME timer and arms its entries when it reports START. Returns false on the
    /// last page.
    /// </summary>
    public bool CheckPageEndCondition()
    {
        if( m_NextPagePattern != null )
        {
            if(  m_NextPagePattern.CheckPageStartCondition() == PATTERN_TARGET_STATE.ePATTERN_TARGET_START )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its upper bound, so nRate is 0 to 100. A rate
    /// of 100 or more always passes, a negative rate never does, and a rate of 0 passes only on a
    /// roll of 0.
    /// </summary>
    public bool CheckRate( int p_iRate )
    {
        int nRate = UnityEngine.Random.Range( 0, 101 /*0 ~ 100*/ );

        return ( p_iRate >= nRate ) ? true : false;
    }

    /// <summary>
    /// While no entry is running, each active entry counts its delay down by the frame time. The
    /// first entry whose delay reaches zero and wins its Action_Rate roll becomes m_CurPattern, and
    /// the remaining entries stop counting down until it finishes.
    /// </summary>
    public void UpdatePage()
    {
        for( int i = 0; i < m_NpcPatternPageDatas.Count; ++i )
        {
            if( m_NpcPatternPageDatas[i].m_bNpcPatternActive == true )
            {
                if( m_CurPattern == null )
                {
                    m_NpcPatternPageDatas[i].m_fRepeatStartTime -= Time.deltaTime;
                    if( m_NpcPatternPageDatas[i].m_fRepeatStartTime <= 0.0f )
                    {
                        if( CheckRate(m_NpcPatternPageDatas[i].m_NpcPatternTableData.Action_Rate) == true )
                        {
                            m_CurPattern = m_NpcPatternPageDatas[i];
                            m_CurPattern.ReadyForAction();

                            m_bEndActionActive = false;
                        }
                        else
                        {
                            // A lost roll waits Repeat_Time seconds before rolling again.
                            m_NpcPatternPageDatas[i].m_fRepeatStartTime = m_NpcPatternPageDatas[i].m_NpcPatternTableData.Repeat_Time;
                        }
                    }
                }
            }
        }

        if( m_CurPattern != null )
        {
            m_CurPattern.UpdatePattern();

            if( m_CurPattern.IsAllActionEnd() == true )
            {
				// When the running entry ends, aggro is dispersed on whichever owner is set,
				// preferring the hero.
				if( m_HeroNpcAI == null )
				{
					m_NpcAI.DisperseAllAggro();
				}
				else
				{
					m_HeroNpcAI.DisperseAllAggro();
				}

                m_CurPattern.m_nPlayCount++;

                switch( ( PDT_REPEAT_TYPE )m_CurPattern.m_NpcPatternTableData.Repeat_Type )
                {
                    case PDT_REPEAT_TYPE.ePDT_REPEAT_TYPE_REPEAT:
                        // REPEAT entries wait Cool_Time before they can be chosen again; ONCE
                        // entries are switched off.
                        m_CurPattern.m_fRepeatStartTime = m_CurPattern.m_NpcPatternTableData.Cool_Time;
                        m_CurPattern.m_bNpcPatternActive = true;
                        break;
                    case PDT_REPEAT_TYPE.ePDT_REPEAT_TYPE_ONCE:
                        m_CurPattern.m_fRepeatStartTime = 0.0f;
                        m_CurPattern.m_bNpcPatternActive = false;
                        break;
                }

                switch ((PDT_PATTERN_TYPE)m_CurPattern.m_NpcPatternTableData.Pattern_Type)
                {
                    case PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_TURN:
                        {
                            // The successor is armed only if it is not already active, so a
                            // repeating predecessor does not restart its Condition_value delay.
                            if( m_CurPattern.m_NextPatterData != null && !m_CurPattern.m_NextPatterData.m_bNpcPatternActive )
                            {
                                m_CurPattern.m_NextPatterData.m_fRepeatStartTime = m_CurPattern.m_NextPatterData.m_NpcPatternTableData.Condition_value;
                                m_CurPattern.m_NextPatterData.m_bNpcPatternActive = true;
                            }
                        }
                        break;
                    case PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_PROBABILITY:{}
                        break;
                }

                m_CurPattern = null;
                m_bEndActionActive = true;

                // The page counts as ended only if every entry, not just the one that ran, reports
                // all actions ended.
                for( int i = 0; i < m_NpcPatternPageDatas.Count; i++ )
                {
                    if( m_NpcPatternPageDatas[i].IsAllActionEnd() == false )
                    {
                        m_bEndActionActive = false;

                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entries with another page index and null data are ignored. Each accepted entry becomes the
    /// previous entry's m_NextPatterData, which builds the TURN chain in insertion order.
    /// </summary>
    public void AddPatternDataIndex(uint nPatternIndex, NpcAI_PatternInfo.NpcAIPatternData data)
    {
        if( m_nCurPatternIndex == nPatternIndex )
        {
            if( data != null )
            {
                m_NpcPatternPageDatas.Add(data);

                if( m_NpcPatternPageDatas.Count >= 2 )
                {
                    m_NpcPatternPageDatas[( m_NpcPatternPageDatas.Count - 2 )].m_NextPatterData = data;
                }
            }
        }
    }

    /// <summary>
    /// Resets each entry. The page's own timers, flags and m_CurPattern are left unchanged.
    /// </summary>
    public void Clear()
    {
        for( int i = 0; i < m_NpcPatternPageDatas.Count; ++i )
        {
            m_NpcPatternPageDatas[i].Clear();
        }
    }

    /// <summary>
    /// Restores one entry from saved progress. The entry is active only when the saved active value
    /// is positive and complete is 0. With a non-negative action index the entry becomes the
    /// running entry, is forced active, and its actions 0 through that index are marked eEND. For
    /// example, action index 1 marks actions 0 and 1.
    /// </summary>
    public void JumpAction( int p_iIndex, long p_iActive, long p_iComplete, long p_iActionIndex )
    {
        int iIndex = p_iIndex;

        m_NpcPatternPageDatas[iIndex].m_bNpcPatternActive = ( p_iActive > 0 && p_iComplete == 0 ) ? true : false;

        if( p_iIndex < 0 )
        {
            m_NpcPatternPageDatas[iIndex].m_fRepeatStartTime = 0.0f;
        }
        else if( p_iActionIndex >= 0 )
        {
            m_CurPattern = m_NpcPatternPageDatas[iIndex];
            m_NpcPatternPageDatas[iIndex].ReadyForAction();
            m_bEndActionActive = false;

            m_NpcPatternPageDatas[iIndex].m_bNpcPatternActive = true;

            for( int nActionCount = 0; nActionCount < m_NpcPatternPageDatas[iIndex].m_NpcAI_PatternActions.Count; ++nActionCount )
            {
                if( nActionCount <= p_iActionIndex )
                {
                    m_NpcPatternPageDatas[iIndex].m_NpcAI_PatternActions[nActionCount].m_eNpcActionState = NpcAction.eNpcActionState.eEND;
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Forwards the cancel to the running entry only; with no running entry nothing happens.
    /// </summary>
    public void CancelPattern(NpcAction p_CanceldAction)
    {
        if( m_CurPattern != null )
        {
            m_CurPattern.CancelPattern( p_CanceldAction );
        }
    }

    /// <summary>
    /// A page is skippable only when none of its entries has a positive Pattern_Skip; an empty page
    /// counts as skippable.
    /// </summary>
    public bool IsSkipAble()
    {
        for( int i = 0; i < m_NpcPatternPageDatas.Count; i++ )
        {
            if( m_NpcPatternPageDatas[i].m_NpcPatternTableData.Pattern_Skip > 0 )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Cancelling is blocked only while a running entry has Pattern_Cancleable 0; with no running
    /// entry it is allowed.
    /// </summary>
    public bool IsCancelAble()
    {
        if( m_CurPattern != null )
        {
            if( m_CurPattern.m_NpcPatternTableData.Pattern_Cancleable == 0 )
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// Owns the page list for one NPC and moves through it. Pages before the current one are removed
/// from the list, so m_NpcPatternsPage[0] is the current page once advancing or jumping has
/// happened.
/// </summary>
public class NpcAI_PatternController
{	
	public NpcAI	m_NpcAI	= null;
	public HeroNpcAI	m_HeroNpcAI	= null;

    public List<NpcAI_Pattern_Page> m_NpcPatternsPage = new List<NpcAI_Pattern_Page>();
    public NpcAI_Pattern_Page m_CurPage = null;

    /// <summary>
    /// Page index queued by JumpPageStart. A value of 0 means no jump is pending, so a jump to page
    /// index 0 cannot be queued this way.
    /// </summary>
    private int m_iJumpPageIndex = 0;

    /// <summary>
    /// Rows are grouped into pages by runs of equal Page_Index: a new page starts whenever a row's
    /// index differs from the last page created, so rows for one page must be adjacent. For
    /// example, indices 1, 1, 2, 1 give three pages (1, 2, 1). Each row becomes one entry bound to
    /// the hero owner when it is set, otherwise to the NPC owner.
    /// </summary>
    public NpcAI_PatternController( NpcAI p_NpcAI, NpcAI_PatternInfo.Pattern_TableData[] p_Pattern_TableData, HeroNpcAI p_HeroNpcAI )
    {
		m_NpcAI = p_NpcAI;
		m_HeroNpcAI = p_HeroNpcAI;

		NpcAI_Pattern_Page	p_pagePattern;
		NpcAI_PatternInfo.NpcAIPatternData	p_patternData;

        // Index of the last page created. It is -1 until the first page exists, and the Count
        // check short-circuits before that value is used.
        int nSameIndex = -1;

        for( int i = 0; i < p_Pattern_TableData.Length; ++i )
        {
            if ( m_NpcPatternsPage.Count == 0
                || p_Pattern_TableData[i].Page_Index != m_NpcPatternsPage[nSameIndex].m_nCurPatternIndex )
            {
                nSameIndex++;

				if( m_HeroNpcAI == null )
				{
					p_pagePattern = new NpcAI_Pattern_Page( m_NpcAI, p_Pattern_TableData[i].Page_Index, null );
					p_patternData = new NpcAI_PatternInfo.NpcAIPatternData( m_NpcAI, null );
					p_patternData.Init( p_Pattern_TableData[i] );

					p_pagePattern.AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, p_patternData );
					m_NpcPatternsPage.Add( p_pagePattern );
				}
				else
				{
					p_pagePattern = new NpcAI_Pattern_Page( null, p_Pattern_TableData[i].Page_Index, m_HeroNpcAI );
					p_patternData = new NpcAI_PatternInfo.NpcAIPatternData( null, m_HeroNpcAI );
					p_patternData.Init( p_Pattern_TableData[i] );

					p_pagePattern.AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, p_patternData );
					m_NpcPatternsPage.Add( p_pagePattern );
				}
            }
            else if( p_Pattern_TableData[i].Page_Index == m_NpcPatternsPage[nSameIndex].m_nCurPatternIndex )
            {
				if( m_HeroNpcAI == null )
				{
					NpcAI_PatternInfo.NpcAIPatternData p_data = new NpcAI_PatternInfo.NpcAIPatternData( m_NpcAI, null );
					p_data.Init( p_Pattern_TableData[i] );

					m_NpcPatternsPage[nSameIndex].AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, p_data );
				}
				else
				{
					NpcAI_PatternInfo.NpcAIPatternData p_data = new NpcAI_PatternInfo.NpcAIPatternData( null, m_HeroNpcAI );
					p_data.Init( p_Pattern_TableData[i] );

					m_NpcPatternsPage[nSameIndex].AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, p_data );
				}
            }
        }

        // Chains each page to the next so that CheckPageEndCondition can test the following page's
        // start condition.
        for( int i = 0; i < m_NpcPatternsPage.Count - 1; ++i )
        {
            m_NpcPatternsPage[i].m_NextPagePattern = m_NpcPatternsPage[( i + 1 )];
        }

        if( m_NpcPatternsPage.Count > 0 )
        {
            m_CurPage = m_NpcPatternsPage[0];
        }

    }

    /// <summary>
    /// Until the current page reports START, each call only re-checks its start condition. After
    /// that the page runs, and once its end flag is set a queued jump takes priority over the
    /// normal advance.
    /// </summary>
    public void UpdatePatern()
    {
        if( m_CurPage != null )
        {
            if( m_CurPage.m_ePatternState != PATTERN_TARGET_STATE.ePATTERN_TARGET_START )
            {
                m_CurPage.CheckPageStartCondition();

                return;
            }

            m_CurPage.UpdatePage();
            if( m_CurPage.m_bEndActionActive == true )
            {
                if( m_iJumpPageIndex > 0 )
                {
                    JumpToPage( m_iJumpPageIndex );
                    m_iJumpPageIndex = 0;
                }
                else if( m_CurPage.CheckPageEndCondition() == true )
                {
                    // Advancing drops the finished page from the front. The new current page has
                    // already been through its start check inside CheckPageEndCondition, so it is
                    // in START with its entries armed. It is passed over in the same call only
                    // when it is skippable and its own next page's start condition is already met.
                    while( true )
                    {
                        m_NpcPatternsPage.RemoveAt(0);
                        m_CurPage = m_NpcPatternsPage[0];

                        if( !m_CurPage.IsSkipAble() )
                        {
                            break;
                        }

                        if( !m_CurPage.CheckPageEndCondition() )
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only queues the jump; the jump happens in UpdatePatern after the current page's end flag is
    /// set.
    /// </summary>
    public void JumpPageStart(int p_iPageIndex)
    {
        m_iJumpPageIndex = p_iPageIndex;
    }

    /// <summary>
    /// Finds the first remaining page with the given index, removes every page before it, and
    /// forces that page to start. Pages already removed cannot be reached, and an unknown index
    /// leaves everything unchanged.
    /// </summary>
    public void JumpToPage( long p_iPageIndex )
    {
        for( int i = 0; i < m_NpcPatternsPage.Count; i++ )
        {
            if( m_NpcPatternsPage[i].m_nCurPatternIndex == p_iPageIndex )
            {
                for( int k = 0; k < i; k++ )
                {
                    m_NpcPatternsPage.RemoveAt( 0 );
                }

                m_CurPage = m_NpcPatternsPage[0];
                m_CurPage.CheckPageStartCondition( true );

                return;
            }
        }
    }

    /// <summary>
    /// The i-th node restores the i-th entry of the current page, matching the order in which
    /// GetOutPatternInfo writes them.
    /// </summary>
    public void JumptoAction(List<blame_messages.Node> p_listActionIndex)
    {
        if( m_CurPage != null )
        {
            for( int i = 0; i < p_listActionIndex.Count; i++ )
            {
                m_CurPage.JumpAction( i, p_listActionIndex[i].active, p_listActionIndex[i].complete, p_listActionIndex[i].action_number );
            }
        }
    }

    public void Clear()
    {
        // Every remaining page is reset, and updating restarts from the first remaining page.
        for( int i = 0; i < m_NpcPatternsPage.Count; i++ )
        {
            m_NpcPatternsPage[i].m_bEndActionActive = false;
            m_NpcPatternsPage[i].m_ePatternState = PATTERN_TARGET_STATE.ePATTERN_TARGET_NONE;
            m_NpcPatternsPage[i].Clear();
        }

        m_CurPage = null;
        if( m_NpcPatternsPage.Count > 0 )
        {
            m_CurPage = m_NpcPatternsPage[0];
        }
    }

    /// <summary>
    /// True when no entry on the current page holds a current action, and also when there is no
    /// current page.
    /// </summary>
    public bool IsCurPatternPageActionAllEnd()
    {
        if( m_CurPage != null )
        {
            for( int i = 0; i < m_CurPage.m_NpcPatternPageDatas.Count; i++ )
            {
                if( m_CurPage.m_NpcPatternPageDatas[i].m_CurAction != null )
                {
                    return false;
                }
            }
        }

        return true;
    }

    public void CancelPattern(NpcAction p_CanceldAction)
    {
        if( m_CurPage != null )
        {
            m_CurPage.CancelPattern( p_CanceldAction );
        }
    }

    /// <summary>
    /// Reports false only when the current page blocks cancelling; with no current page it returns
    /// true.
    /// </summary>
    public bool IsCancelAble()
    {
        if( m_CurPage != null )
        {
            if( m_CurPage.IsCancelAble() == false )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Writes the current page index and one node per entry. active is 1 or 0. complete is 1 only
    /// for a ONCE entry that has played at least once. action_number is the index of the entry's
    /// current action, or -1 when it has none. Without a current page the result is page 0 and an
    /// empty list.
    /// </summary>
    public void GetOutPatternInfo(out int p_iPage, out List<blame_messages.Node> p_PageActions)
    {
        p_iPage = 0;
        p_PageActions = new List<blame_messages.Node>();

        if( m_CurPage != null )
        {
            p_iPage = (int)m_CurPage.m_nCurPatternIndex;

            for( int i = 0; i < m_CurPage.m_NpcPatternPageDatas.Count; i++ )
            {
                blame_messages.Node p_node = new blame_messages.Node();

                int nCurActionIndex = -1;

                for( int j = 0; j < m_CurPage.m_NpcPatternPageDatas[i].m_NpcAI_PatternActions.Count; j++ )
                {
                    if( m_CurPage.m_NpcPatternPageDatas[i].m_NpcAI_PatternActions[j] == m_CurPage.m_NpcPatternPageDatas[i].m_CurAction )
                    {
                        nCurActionIndex = j;
                    }
                }

                switch( ( PDT_REPEAT_TYPE )m_CurPage.m_NpcPatternPageDatas[i].m_NpcPatternTableData.Repeat_Type )
                {
                    case PDT_REPEAT_TYPE.ePDT_REPEAT_TYPE_REPEAT:
                        break;
                    case PDT_REPEAT_TYPE.ePDT_REPEAT_TYPE_ONCE:
                        if( m_CurPage.m_NpcPatternPageDatas[i].m_nPlayCount > 0 )
                        {
                            p_node.complete = 1;
                        }
                        break;
                }

                p_node.active = ( m_CurPage.m_NpcPatternPageDatas[i].m_bNpcPatternActive == false ) ? 0 : 1;
                p_node.action_number = nCurActionIndex;

                p_PageActions.Add( p_node );
            }
        }
    }
}
