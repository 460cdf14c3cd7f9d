/*
 * Shows one chapter of stages at a time, starting from the theme of the last played map, and lets
 * the player step between chapters with next and previous buttons. SetStage checks the chapter
 * range, sets the buttons, replaces the chapter component with an NChapter layout chosen by the
 * chapter's position in a group of five, and hands it the chapter's map data. Picking a stage
 * stores it as LastPlayMapData and moves to the stage lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_StageSelect : BaseScene
{
    int m_nCurrentChapter;
    
    UIButton m_btNext;
    UIButton m_btPrev;

    UI_NChapter m_chapter;

    void Awake()
    {
        m_nCurrentChapter = MapManager.instance.LastPlayMapData.ThemeIndex;

        MapManager.instance.Refresh();

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.StageMission);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        m_btNext = transform.Find("Bt_NextStage").GetComponent<UIButton>();
        // The delegate reads m_nCurrentChapter at click time, so each click steps from whatever
        // chapter SetStage last accepted.
        EventDelegate.Set(m_btNext.onClick, delegate()
        {
            SetStage(m_nCurrentChapter + 1);
        });

        m_btPrev = transform.Find("Bt_PrevStage").GetComponent<UIButton>();
        EventDelegate.Set(m_btPrev.onClick, delegate()
        {
            SetStage(m_nCurrentChapter - 1);
        });

        SetStage(m_nCurrentChapter);
    }

    void SetStage(int nChapterIndex)
    {
        int columns = 0;

        // Indices outside FirstChapterIndex to LastChapterIndex return before any state changes,
        // so the current chapter stays as it was.
        if (MapManager.instance.LastChapterIndex < nChapterIndex)
            return;
        if (nChapterIndex < MapManager.instance.FirstChapterIndex)
            return;

        m_nCurrentChapter = nChapterIndex;

        // bMapCleared is always true here, so the next button shows on every chapter except the
        // last.
        bool bMapCleared = true;


        // 컬럼 처리
        if (nChapterIndex % 5 != 0)
        {
            // Chapter 7 gives 2 columns and chapter 10 gives 5, since a remainder of 0 maps to 5.
            columns = nChapterIndex % 5;
        }
        else
        {
            columns = 5;
        }

        // 버튼 초기화
        m_btNext.GetComponent<TweenPosition>().ResetToBeginning();
        m_btPrev.GetComponent<TweenPosition>().ResetToBeginning();

        // 이전 챕터 버튼 활성화 체크
        if (nChapterIndex == MapManager.instance.FirstChapterIndex)
        {
            m_btPrev.gameObject.SetActive(false);

            if (bMapCleared == true)
                m_btNext.gameObject.SetActive(true);
            else
                m_btNext.gameObject.SetActive(false);
        }
        // 다음 챕터 버튼 활성화 체크
        else if (nChapterIndex == MapManager.instance.LastChapterIndex)
        {
            m_btPrev.gameObject.SetActive(true);
            m_btNext.gameObject.SetActive(false);
        }
        else
        {
            m_btPrev.gameObject.SetActive(true);

            if (bMapCleared == true)
                m_btNext.gameObject.SetActive(true);
            else
                m_btNext.gameObject.SetActive(false);
        }

        if(m_chapter != null)
        {
            // Destroy is deferred to the end of the frame, while the new component is created
            // right away.
            Destroy(m_chapter.gameObject);
        }
        
        // Enum.Parse needs an eCOMPONENT member named NChapter_ plus the column count, such as
        // NChapter_2.
        SceneManager.eCOMPONENT comp = (SceneManager.eCOMPONENT)System.Enum.Parse(typeof(SceneManager.eCOMPONENT), "NChapter_" + columns);
        m_chapter = (UI_NChapter)SceneManager.instance.SetUIComponent(comp);

        List<MapData> listMapData = MapManager.instance.GetMapDataByChapter(nChapterIndex);

        // The chapter title comes from the first map, so the list must hold at least one entry.
        string strChapterName = listMapData[0].StageName;

        m_chapter.Init(strChapterName, listMapData, ClickStage);
    }

    void ClickWorldMap()
    {
        Debug.Log("ClickWorldMap");
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
    }

    void ClickStage(MapData mapData)
    {
        // LastPlayMapData is set first because the theme line and the lobby scene read it.
        MapManager.instance.LastPlayMapData = mapData;
        NpcManager.instance.m_bLoadNpcPrefab = true;
        InGameManager.instance.m_CurTheme = MapManager.instance.LastPlayMapData.ThemeIndex;
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageNewLobby);
    }

    string GetChapterName(int nChapter)
    {
        // Fixed Korean names for chapters 1 to 8; any other number returns an empty string.
        switch (nChapter)
        {
            case 1:
                return "1. 미지의 키린숲";
            case 2:
                return "2. 지워진 무덤";
            case 3:
                return "3. 하임스버그 유적";
            case 4:
                return "4. 바빌러스 사막";
            case 5:
                return "5. 심연의 호수";
            case 6:
                return "6. 만펠하임 설원";
            case 7:
                return "7. 비알리 폐허";
            case 8:
                return "8. 쿠르네이트 화산";
            default:
                return string.Empty;
        }
    }
}
