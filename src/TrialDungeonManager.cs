/*
 * Tracks trial tower progress and moves the game into trial mode. SetDungeonFloor keeps the
 * playable floor one above the last cleared floor. EnterDungeon stores the gauge state and resets
 * the timer and elapsed time before switching game mode and main flow. The two result methods stop
 * the timer and open the clear or fail screen. All callers share one instance obtained through
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

/// <summary>
/// 시련의 탑: 층 진행(마지막으로 깬 층, 도전 가능한 층, 고른 층), 입장, 결과 화면.
/// 층 n 의 스테이지 인덱스는 36000 + n 입니다.
/// </summary>
public class TrialDungeonManager : IxbeTra
{
    private const int STARTING_MAP_INDEX = 36000;
    private static TrialDungeonManager m_Instance = null;

    public int curTrialDungeonIdx;
    public int m_LastFloor;
    public int m_PlayableFloor = 1;
    public int m_SelFloor = 1;
    public bool m_bStartTimer;
    public bool m_bGaugeUse;
    public long m_RemainGauge;

    public static TrialDungeonManager instance
    {
        get
        {
            // The object cast tests the raw reference. The plain comparison, checked only when
            // MainManager exists, also treats a destroyed Unity component as null, so a new one is
            // made.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                // With a MainManager the manager is a component on a created object; without one
                // it is a plain object.
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(TrialDungeonManager).Name).AddComponent<TrialDungeonManager>();
                else
                    m_Instance = new TrialDungeonManager();
            }
            return m_Instance;
        }
    }

    public List<MapData> GetTrialTowerMapdatas(List<MapData> listMap)
    {
        List<MapData> listTrial = new List<MapData>();
        for (int i = 0; i < listMap.Count; ++i)
            if (listMap[i].ModeType == eMAP_MODE_TYPE.eTRIAL)
                listTrial.Add(listMap[i]);
        // Returns a new list sorted by ascending StageIndex; the input list is left unchanged.
        listTrial.Sort((a, b) => a.StageIndex.CompareTo(b.StageIndex));
        return listTrial;
    }

    public void SetDungeonFloor(int nClearedFloor)
    {
        m_LastFloor = nClearedFloor;
        // Clearing floor 5 makes floor 6 playable; m_SelFloor is left as it was.
        m_PlayableFloor = nClearedFloor + 1;
    }

    public void EnterDungeon(bool bGaugeUse, long nRemainGauge)
    {
        m_bGaugeUse = bGaugeUse;
        m_RemainGauge = nRemainGauge;
        m_bStartTimer = false;
        // Reset here because ShowMissionFailResult reports this time, truncated to whole seconds.
        InGameManager.instance.m_TrialDungeonPTime = 0.0f;
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
    }

    public void DungeonResultShow(ClearTrialDungeonRepl kRepl)
    {
        m_bStartTimer = false;
        UI_TrialDungeonClear kUI = (UI_TrialDungeonClear)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TrialDungeonClear);
        kUI.Init(kRepl);
    }

    public void ShowMissionFailResult()
    {
        m_bStartTimer = false;
        UI_TrialDungeonFail kUI = (UI_TrialDungeonFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TrialDungeonFail);
        kUI.Init((int)InGameManager.instance.m_TrialDungeonPTime, InGameManager.instance.m_nCurretnGainExp);
    }
}
