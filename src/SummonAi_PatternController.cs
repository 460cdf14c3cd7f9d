/*
 * Runs the paged summon patterns of an NPC or hero NPC. The constructor groups consecutive table
 * rows with the same Page_Index into pages, each holding one NpcAINewPatternData per row. It then
 * chains every page to the next and starts on the first. Each update first checks whether the
 * current page's next-page start condition holds, cancelling the current page's pattern and moving
 * on when it does, and then updates the current page.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonAi_PatternController {
    public NpcAI		m_NpcAI;
    public HeroNpcAI    m_HeroNpcAI;
    /// <summary>
    /// True only when kNpcai's runtime type is exactly HeroNpcAI; a subclass gives false.
    /// </summary>
    public bool         a_bHeroNpcAiType = false;

    public SummonAI_Pattern_Page m_CurPage;
    public List<SummonAI_Pattern_Page> m_PatternsPage = new List<SummonAI_Pattern_Page>();
    public List<SummonAI_Pattern_Page> m_ListCondition_PatternsPage = new List<SummonAI_Pattern_Page>();
    int m_iJumpPageIndex;
    int m_nCurPageIndex;
    public PATTERN_TARGET_STATE m_ePatternState;

    public SummonAi_PatternController( NpcAI p_NpcAI, HeroNpcAI p_HeroNpcAI, List<NpcAI_PatternInfo.Pattern_NewSummonTableData> p_Pattern_TableData, AI kNpcai) {
        m_NpcAI = p_NpcAI;
        m_HeroNpcAI = p_HeroNpcAI;

        a_bHeroNpcAiType = (typeof(HeroNpcAI) == kNpcai.GetType());

        SummonAI_Pattern_Page Page = null;
        NpcAI_PatternInfo.NpcAINewPatternData patternData = null;
        int lastPageIndex = -1;
        // 테이블의 갯수만큼 세팅을합니다.
        for ( int i = 0; i < p_Pattern_TableData.Count; i++ ) {
            // 생성 Page
            if ( m_PatternsPage.Count == 0 || p_Pattern_TableData[i].Page_Index != m_PatternsPage[lastPageIndex].m_nCurPatternPageIndex ) {
                // A new page starts whenever the index differs from the last page's, so only
                // adjacent rows share a page. Example: Page_Index values 0, 0, 1 give two pages,
                // the first holding two patterns.
                lastPageIndex++;

                // Pages and patterns are bound to the hero when m_HeroNpcAI is non-null, and to
                // m_NpcAI otherwise.
                if ( m_HeroNpcAI == null ) {
                    Page = new SummonAI_Pattern_Page( m_NpcAI, null, p_Pattern_TableData[i].Page_Index, kNpcai );
                    patternData = new NpcAI_PatternInfo.NpcAINewPatternData( m_NpcAI, null );
                    patternData.Init( p_Pattern_TableData[i], kNpcai );
                    Page.AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, patternData );
                    m_PatternsPage.Add( Page );
                }
                else {
                    Page = new SummonAI_Pattern_Page( null, m_HeroNpcAI, p_Pattern_TableData[i].Page_Index, kNpcai );
                    patternData = new NpcAI_PatternInfo.NpcAINewPatternData( null, m_HeroNpcAI );
                    patternData.Init( p_Pattern_TableData[i], kNpcai );
                    Page.AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, patternData );
                    m_PatternsPage.Add( Page );
                }
            }
            else {
                // 같은 PageIdx 일 경우.
                if ( p_Pattern_TableData[i].Page_Index == m_PatternsPage[lastPageIndex].m_nCurPatternPageIndex ) {
                    if ( m_HeroNpcAI == null ) {
                        patternData = new NpcAI_PatternInfo.NpcAINewPatternData( m_NpcAI, null );
                        patternData.Init( p_Pattern_TableData[i], kNpcai );
                        m_PatternsPage[lastPageIndex].AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, patternData );
                    }
                    else {
                        patternData = new NpcAI_PatternInfo.NpcAINewPatternData( null, m_HeroNpcAI );
                        patternData.Init( p_Pattern_TableData[i], kNpcai );
                        m_PatternsPage[lastPageIndex].AddPatternDataIndex( p_Pattern_TableData[i].Page_Index, patternData );
                    }
                }
            }
        }

        //다음 Array를 셋팅합니다.
        for ( int i = 0; i < m_PatternsPage.Count - 1; i++ ) {
            m_PatternsPage[i].m_NextPagePattern = m_PatternsPage[i + 1];
        }

        // Every page except the last goes into m_ListCondition_PatternsPage; with a single page,
        // the list stays empty.
        for ( int i = 0; i < m_PatternsPage.Count - 1; i++ ) {
            m_ListCondition_PatternsPage.Add( m_PatternsPage[i] );
        }

        // 맨 처음 자료.
        if ( m_PatternsPage.Count > 0 ) {
            m_CurPage = m_PatternsPage[0];
            // m_nCurPageIndex holds the table page index of the current page, not its list
            // position.
            m_nCurPageIndex = (int)m_CurPage.m_nCurPatternPageIndex;
        }
    }

    // 패턴을 업데이트 합니다.
    public void UpdatePatern() {
        if ( m_CurPage != null ) {
            // The page-jump check runs before the page update, so a page that was just switched to
            // is updated in the same call.
            CheckNextPageJump();
            m_CurPage.UpdatePage();
        }
    }

    void CheckNextPageJump() {
        if ( m_CurPage.CheckNextPageStartCondition( false ) ) {
            // The outgoing page's pattern is cancelled before switching.
            CancelPattern( null );
            // Moves to the page chained as next, so page indices need not run 0,1,2... without gaps.
            m_nCurPageIndex = (int)m_CurPage.m_NextPagePattern.m_nCurPatternPageIndex;
            m_CurPage = m_CurPage.m_NextPagePattern;
        }
    }
    // 패턴을 캔슬합니다.
    public void CancelPattern( NpcAction p_CanceldAction ) {
        if ( m_CurPage != null ) {
            // Forwards to the current page, and does nothing while no page exists.
            m_CurPage.CancelPattern( p_CanceldAction );
        }
    }
}
