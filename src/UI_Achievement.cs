/*
 * Shows one achievement per mission kind in a recycling table, and keeps level and pet achievement
 * progress up to date. Awake builds the title, close button and table once, sizes the table from a
 * first sort, then hides the panel. Show makes it visible again, re-sorts and rebinds the rows,
 * and plays a scale-in tween. The table calls InitContent as rows come into view; rows are created
 * lazily and tracked in m_Contents so RefreshContents can rebind them and OnDestroy can destroy
 * them. Closing first dismisses an open mission-reward popup before the panel itself hides.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Achievement : BaseUIComponent
{
	private System.Action			m_onCallbackClose;
	private TweenScale				m_TweenScale;
	private ObteVex.KSTableUtil	m_table;
	/// <summary>
	/// Every row component added by InitContent, kept so refreshes can rebind rows in place and
	/// OnDestroy can destroy their objects.
	/// </summary>
	private List<UI_Achievement_Contents> m_Contents = new List<UI_Achievement_Contents>();
	/// <summary>
	/// One mission per kind, rebuilt by SortingMission; the table's real row indices index into
	/// this list.
	/// </summary>
	private List<MissionData>		m_DispMissions = new List<MissionData>();

	void Awake()
	{
		Transform panel = this.transform.FindChild("Panel");
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(panel);

		// 제목 Setting
		UI_MenuTitle title = panel.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>();
		title.Set(CDataManager.m_LocalText["achivements_en"], CDataManager.m_LocalText["achivements"], true, true);

		UIButton button = panel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickClose);

		Transform kTableTransform = panel.FindChild( "UI_ScrollView/UI_Normal/Tb_Normal" );
		m_table = kTableTransform.gameObject.AddComponent< ObteVex.KSTableUtil >();
		// The table needs its row count up front, so the display list is built here before
		// SetInit.
		SortingMission();
		m_table.SetInit( InitContent, m_DispMissions.Count );

		this.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (m_Contents != null)
		{
			for (int i=0; i<m_Contents.Count; ++i)
				DestroyImmediate(m_Contents[i].gameObject);
		}
		m_Contents = null;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}

	void ClickClose()
	{
		// Escape and the close button both land here; an open reward popup is closed on its own,
		// and the panel stays up until the next close.
		if (InGameManager.instance.m_uiMenu != null && InGameManager.instance.m_uiMenu.m_uiMissionReward != null &&
			InGameManager.instance.m_uiMenu.m_uiMissionReward.gameObject.activeSelf == true)
		{
			InGameManager.instance.m_uiMenu.m_uiMissionReward.Hide();
		}
		else
		{
			Hide( m_onCallbackClose );
		}
	}

	/// <summary>
	/// Table callback for each visible row; a real index past the display list binds null, so that
	/// row shows empty.
	/// </summary>
	void InitContent( GameObject _go, int _nWrapIndex, int _nRealIndex )
	{
		UI_Achievement_Contents content = _go.GetComponent<UI_Achievement_Contents>();
		if (content == null)
		{
			content = _go.AddComponent<UI_Achievement_Contents>();
			m_Contents.Add(content);
		}

		if ( _nRealIndex < m_DispMissions.Count )
		{
			content.Init( m_DispMissions[ _nRealIndex ] , _nRealIndex );
		}
		else
		{
			content.Init( null , _nRealIndex );
		}
	}

	void OnEventMissionComplete(MissionData _data)
	{
		RefreshContents();
	}

	private void SortingMission()
	{
		//미션을 달성 조건으로 소팅
		CheckAchievements();
		// Sorting a copy by state, then by index, leaves the manager's list alone here; each
		// kind's sub-list keeps this order, and that order decides which mission represents the
		// kind.
		List<MissionData> sortedMission = MissionManager.instance.m_AchievementMission.missionData.GetRange(0, MissionManager.instance.m_AchievementMission.missionData.Count);
		sortedMission.Sort(UI_Mission.GetSortedByState);

		//미션을 종류별로 나눈다.
		var dicSplitedMission = new Dictionary<eMISSION_KIND, List<MissionData>>();
		for (int i = 0; i < sortedMission.Count; ++i)
		{
			var curMission = sortedMission[i];
			eMISSION_KIND key = curMission.mission_Kind;


			if (!dicSplitedMission.ContainsKey(key))
				dicSplitedMission.Add(key, new List<MissionData>());

			dicSplitedMission[key].Add(curMission);
		}

		//종류별로 분리된 미션중 대표미션을 선정한다.
		m_DispMissions.Clear();
		// Picks, per kind, the first mission not in eHAVE_CLEARED, or the last one if every
		// mission is cleared. Example: [A cleared, B open, C open] shows B; [A cleared, B cleared]
		// also shows B.
		foreach (var kvPair in dicSplitedMission)
		{
			bool bAddedOpenMission = false;

			List<MissionData> list = dicSplitedMission[kvPair.Key];
			for (var i = 0; i < list.Count; ++i)
			{
				if (list[i].missionState != eMISSION_CLEAR_STATE.eHAVE_CLEARED)
				{
					bAddedOpenMission = true;
					m_DispMissions.Add(list[i]);
					break;
				}
			}

			//달성한 미션으로만 이루어진 미션이면
			if (!bAddedOpenMission)
			{
				m_DispMissions.Add(list[list.Count - 1]);
			}
		}
	}

	public void Show(System.Action _onClose)
	{
		// A second Show while open returns early, so the earlier close callback is kept.
		if (this.gameObject.activeSelf)
			return;

		this.gameObject.SetActive(true);

		m_onCallbackClose = _onClose;

		RefreshContents();

		// Scale starts at zero and the tween grows it; the finish callback pins it to exactly one.
		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(m_TweenScale, delegate()
		{
			m_TweenScale.transform.localScale = Vector3.one;
		});
	}

	public void Hide(System.Action _onFinish = null)
	{
		if (!this.gameObject.activeSelf)
			return;

		// Hiding the list also hides a reward popup shown over it, so the popup is not left open
		// above a hidden panel.
		if (InGameManager.instance.m_uiMenu != null && InGameManager.instance.m_uiMenu.m_uiMissionReward != null &&
			InGameManager.instance.m_uiMenu.m_uiMissionReward.gameObject.activeSelf == true)
		{
			InGameManager.instance.m_uiMenu.m_uiMissionReward.Hide();
		}

		this.gameObject.SetActive(false);

		if (_onFinish != null)
			_onFinish();
	}

	public void RefreshContents()
	{
		SortingMission();

		for (int i = 0; i < m_Contents.Count; ++i)
		{
			int nTableIndex = m_Contents[ i ].m_nContentIndex;
			if (nTableIndex < m_DispMissions.Count)
			{
				// Rows are matched by their own table index rather than by list position. An index
				// at or beyond the display count shows as empty.
				m_Contents[i].Init(m_DispMissions[ nTableIndex ], nTableIndex);
			}
			else
			{
				m_Contents[ i ].Init( null, nTableIndex );
			}
		}

		m_table.ScrollView.enabled = true;
		// Five or fewer rows fit without scrolling, so the scroll view is switched off.
		if( m_DispMissions.Count <= 5 )
		{
			m_table.ScrollView.enabled = false;
		}
	}

	/// <summary>
	/// Raises level and pet achievement progress from the current player state, moves missions that
	/// reached their target to eCLEAR, then sorts the manager's own list.
	/// </summary>
	public static void CheckAchievements()
	{
		long level = UI_Menu.GetCurrPlayerInfo().level;

		int petCount = 0;
		// Counts only summons that have already been acquired.
		for (int i=0; i<NpcManager.instance.m_PlayerSummonList.Count; ++i)
		{
			if (NpcManager.instance.m_PlayerSummonList[i].Acquire)
				++petCount;
		}

		var list = MissionManager.instance.m_AchievementMission.missionData;
		for (int i = 0; i < list.Count; ++i)
		{
			var mission = list[i];

			switch (mission.mission_Kind)
			{
				case eMISSION_KIND.eREACHED_LEVEL:
					// Progress only rises: with level 12 and stored progress 10 it becomes 12,
					// while a stored 15 stays 15.
					mission.currentProgress = (level > mission.currentProgress) ? level : mission.currentProgress;
					break;

				case eMISSION_KIND.eGET_PET:
					mission.currentProgress = (petCount > mission.currentProgress) ? petCount : mission.currentProgress;
					break;
			}

			// Only eNOT_CLEAR moves to eCLEAR, so missions in any other state keep it. Example:
			// progress 12 against a mission_Value of 10 clears the mission.
			if (mission.missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR &&
				mission.currentProgress >= mission.mission_Value)
			{
				mission.missionState = eMISSION_CLEAR_STATE.eCLEAR;
			}

			MissionManager.instance.m_AchievementMission.missionData[i] = mission;
		}

		list.Sort(UI_Mission.GetSortedByState);
	}
}

public class UI_Achievement_Contents : UI_Mission_Contents
{
}
