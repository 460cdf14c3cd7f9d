/*
 * Runs a two-tab mission window: one tab lists daily missions directly, the other lists one normal
 * mission per kind. Awake wires the tabs and buttons, creates both recycling tables (sized from
 * the daily list and from a first SortingMission pass), then hides the window. Show makes it
 * visible, updates level missions and opens the daily tab through SetState. SetState re-sorts and
 * rebinds a tab only when the selected state changes. Rows are created lazily by the table
 * callbacks and tracked per tab for rebinding and destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_Mission : BaseUIComponent 
{
	System.Action m_onCallbackClose;

	public enum eSTATE : byte
	{
		NONE,
		VIDEO,
		NORMAL,
	}
	TweenScale m_TweenScale;
	/// <summary>
	/// The tab that was last sorted; NONE makes the next SetState count as a change and re-sort.
	/// </summary>
	eSTATE m_eSTATE = eSTATE.NONE;

	UIButton m_btTabVideo;
	GameObject m_goActiveTabVideo;

	UIButton m_btTabNormal;
	GameObject m_goActiveTabNormal;

	GameObject m_goVideoNew;
	GameObject m_goNormalNew;

	ObteVex.KSTableUtil m_table_Video;
	ObteVex.KSTableUtil m_table_Normal;

	List<UI_Mission_Contents> m_Contents_Video = new List<UI_Mission_Contents>();	// Daily
	List<UI_Mission_Contents> m_Contents_Normal = new List<UI_Mission_Contents>();	// Normal

	List<MissionData> m_DispNormalMissions = new List<MissionData>();	// 미션 종류별 한 개씩 (보여지는 것만)

	void Awake()
	{
		Transform mother = transform.FindChild("Panel");
		Transform trans = mother;
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(mother);
		var go = mother.FindChild("Title").gameObject;
		go.AddComponent<UI_MenuTitle>().Set(CDataManager.m_LocalText["mission_en"], CDataManager.m_LocalText["mission"], true, true);
		var comp_Button = mother.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(comp_Button.onClick, ClickClose);

		trans = mother.FindChild("UI_Tab/Tg_0");
		m_btTabVideo = trans.GetComponent<UIButton>();
		EventDelegate.Set(m_btTabVideo.onClick,() => { SetState(eSTATE.VIDEO); } );
		m_goVideoNew = trans.FindChild("Sp_new_icon").gameObject;
		m_goActiveTabVideo = trans.FindChild("On").gameObject;
		trans.FindChild("On/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["mission_en"];
		trans.FindChild("Off/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["mission_en"];
		
		trans = mother.FindChild("UI_Tab/Tg_1");
		m_btTabNormal = trans.GetComponent<UIButton>();
		EventDelegate.Set(m_btTabNormal.onClick,() => { SetState(eSTATE.NORMAL); } );
		m_goNormalNew = trans.FindChild("Sp_new_icon").gameObject;
		m_goActiveTabNormal = trans.FindChild("On").gameObject;
		trans.FindChild("On/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["mission_en"];
		trans.FindChild("Off/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["mission_en"];

		m_table_Video = mother.FindChild("UI_ScrollView/UI_Video/Tb_Video").gameObject.AddComponent<ObteVex.KSTableUtil>();
		SortingMission(eSTATE.VIDEO);
		// The daily table is sized from the manager's full daily list; the normal table uses the
		// filtered display list instead.
		m_table_Video.SetInit(InitContentVideo, MissionManager.instance.m_DailyMission.missionData.Count);

		m_table_Normal = mother.FindChild("UI_ScrollView/UI_Normal/Tb_Normal").gameObject.AddComponent<ObteVex.KSTableUtil>();
		SortingMission(eSTATE.NORMAL);
		m_table_Normal.SetInit(InitContentNormal, m_DispNormalMissions.Count);

		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (m_Contents_Video != null)
		{
			for (int i = 0; i < m_Contents_Video.Count; i++) { DestroyImmediate(m_Contents_Video[i].gameObject); }
		}
		m_Contents_Video = null;
		if (m_Contents_Normal != null)
		{
			for (int i = 0; i < m_Contents_Normal.Count; i++) { DestroyImmediate(m_Contents_Normal[i].gameObject); }
		}
		m_Contents_Normal = null;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) ClickClose();
	}

	public void Show(System.Action _onClose)
	{
		if (gameObject.activeSelf) return;
		gameObject.SetActive(true);

		m_onCallbackClose = _onClose;

		// 레벨 관련 갱신
		MissionManager.instance.CheckMission_RechedType(eMISSION_KIND.eREACHED_LEVEL, (uint)UI_Menu.GetCurrPlayerInfo().level);

		// SetState returns early while the object is inactive, so this call must come after
		// SetActive(true).
		SetState(eSTATE.VIDEO);
		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(m_TweenScale, () => m_TweenScale.transform.localScale = Vector3.one);
	}
	public void Hide(System.Action _onFinish = null)
	{
		// This is reset before the active check, so even a redundant Hide makes the next SetState
		// re-sort.
		m_eSTATE = eSTATE.NONE;

		if (!gameObject.activeSelf) return;

		if (InGameManager.instance.m_uiMenu != null
			&& InGameManager.instance.m_uiMenu.m_uiMissionReward != null
			&& InGameManager.instance.m_uiMenu.m_uiMissionReward.gameObject.activeSelf)
		{
			InGameManager.instance.m_uiMenu.m_uiMissionReward.Hide();
		}

		gameObject.SetActive(false);

		if (_onFinish != null) _onFinish();
	}

	public void SetState(eSTATE _estata)
	{
		if (!gameObject.activeSelf) return;

		m_goActiveTabVideo.SetActive(false);
		m_goActiveTabNormal.SetActive(false);

		// Both tables and both highlights go off first, so only the chosen tab ends up visible;
		// NONE leaves everything hidden.
		m_table_Normal.transform.parent.gameObject.SetActive(false);
		m_table_Video.transform.parent.gameObject.SetActive(false);

		switch (_estata)
		{
		case eSTATE.VIDEO:
			m_goActiveTabVideo.SetActive(true);
			m_table_Video.transform.parent.gameObject.SetActive(true);
			break;
		case eSTATE.NORMAL:
			m_goActiveTabNormal.SetActive(true);
			m_table_Normal.transform.parent.gameObject.SetActive(true);
			break;
		}

		// Highlighting runs on every call, but sorting and rebinding happen only when the state
		// changes.
		if (m_eSTATE == _estata) return;
		m_eSTATE = _estata;

		SetSortEachMission(_estata);
		CheckNewMark();
	}

	void CheckNewMark()
	{
		// 일일미션을 본 적이 있으면 지운다
		m_goVideoNew.SetActive(MissionManager.instance.GetNewMark(eMISSION_TYPE.eDAILY));
		m_goNormalNew.SetActive(MissionManager.instance.GetNewMark(eMISSION_TYPE.eNORMAL));
	}

	/// <summary>
	/// Comparison for List.Sort: orders by missionState, then breaks ties by mission_Index. If
	/// either side is null it returns 0, so a null compares equal to everything.
	/// </summary>
	public static int GetSortedByState(MissionData x, MissionData y)
	{
		int nCompare = 0;
		if(x != null && y != null)
		{
			nCompare = x.missionState.CompareTo(y.missionState);
			
			if(nCompare == 0)
			{
				return x.mission_Index.CompareTo(y.mission_Index);
			}
		}
		return nCompare;
	}

	public void RefreshContents()
	{
		// Rebinds only the current tab; while m_eSTATE is NONE, nothing is re-sorted.
		SetSortEachMission(m_eSTATE);
		CheckNewMark();
	}

	void ClickClose()
	{
		if (InGameManager.instance.m_uiMenu != null
			&& InGameManager.instance.m_uiMenu.m_uiMissionReward != null
			&& InGameManager.instance.m_uiMenu.m_uiMissionReward.gameObject.activeSelf)
		{
			// 보상을 받지 않았거나, 보상파업을 확인하지 않았다면, 디폴트 동작을 진행하지 않는다.
			InGameManager.instance.m_uiMenu.m_uiMissionReward.Hide();
			
			return;
		}

		Hide(m_onCallbackClose);
	}

	/// <summary>
	/// Table callback for daily rows; indices beyond the daily list bind null.
	/// </summary>
	void InitContentVideo(GameObject go, int nWrapIndex, int nRealIndex)
	{
		var uic = go.GetComponent<UI_Mission_Contents>();
		if (uic == null)
		{
			uic = go.AddComponent<UI_Mission_Contents>();
			m_Contents_Video.Add(uic);
		}

		if (nRealIndex < MissionManager.instance.m_DailyMission.missionData.Count)
		{
			uic.Init(MissionManager.instance.m_DailyMission.missionData[nRealIndex], nRealIndex);
		}
		else
		{
			uic.Init(null, nRealIndex);
		}
	}

	void InitContentNormal(GameObject go, int nWrapIndex, int nRealIndex)
	{
		var uic = go.GetComponent<UI_Mission_Contents>();
		if (uic == null)
		{
			uic = go.AddComponent<UI_Mission_Contents>();
			m_Contents_Normal.Add(uic);
		}

		if (nRealIndex < m_DispNormalMissions.Count)
		{
			uic.Init(m_DispNormalMissions[nRealIndex], nRealIndex);
		}
		else
		{
			uic.Init(null, nRealIndex);
		}
	}

	/// <summary>
	/// Rebinds each row to the entry at the row's own stored index, not its list position. Example:
	/// with five entries and rows holding indices 4, 5 and 6, they bind entry 4, then null, then
	/// null. A row whose list position reaches the data count is bound to null and takes its
	/// position as its new index.
	/// </summary>
	void RefreshContents(List<UI_Mission_Contents> _contents, List<MissionData> _datas)
	{
		for (int i = 0; i < _contents.Count; i++)
		{
			if (i < _datas.Count)
			{
				int idx = _contents[i].m_nContentIndex;
				_contents[i].Init(idx < _datas.Count ? _datas[idx] : null, idx);
			}
			else
			{
				_contents[i].Init(null, i);
			}
		}
	}

	void OnEventMissionComplete(MissionData _data)
	{
		// Both tabs are refreshed whichever one is shown, so the hidden tab is current when the
		// user switches to it.
		SetSortEachMission(eSTATE.VIDEO);
		SetSortEachMission(eSTATE.NORMAL);
		CheckNewMark();
	}
	void SetSortEachMission(eSTATE _estate)
	{
		switch(_estate)
		{
		case eSTATE.VIDEO:
			SortingMission(_estate);
			RefreshContents(m_Contents_Video, MissionManager.instance.m_DailyMission.missionData);
			m_table_Video.ScrollView.enabled = true;
			// Five or fewer rows need no scrolling.
			if (MissionManager.instance.m_DailyMission.missionData.Count <= 5) m_table_Video.ScrollView.enabled = false;
			break;
		case eSTATE.NORMAL:
			SortingMission(_estate);
			RefreshContents(m_Contents_Normal, m_DispNormalMissions);
			m_table_Normal.ScrollView.enabled = true;
			if (m_DispNormalMissions.Count <= 5) m_table_Normal.ScrollView.enabled = false;
			break;
		}
	}

	// 미션 정렬
	void SortingMission(eSTATE _estate)
	{
		// Builds the normal tab's display list from a sorted copy of the manager's normal
		// missions. For each kind it takes the first mission not in eHAVE_CLEARED, or the last one
		// if all are cleared. Example: [A cleared, B cleared, C open] shows C.
		List<MissionData> dataList = MissionManager.instance.m_NormalMission.missionData.GetRange(0, MissionManager.instance.m_NormalMission.missionData.Count);

		dataList.Sort(GetSortedByState);

		Dictionary<eMISSION_KIND, List<MissionData>> missionsByKind = new Dictionary<eMISSION_KIND, List<MissionData>>();

		for (int i = 0, end = dataList.Count; i < end; ++i)
		{
			var data = dataList[i];
			eMISSION_KIND kind = data.mission_Kind;

			if (missionsByKind.ContainsKey(kind) == false) missionsByKind.Add(kind, new List<MissionData>());
			missionsByKind[kind].Add(data);
		}

		// Cleared before each pass so repeated calls do not add duplicates.
		m_DispNormalMissions.Clear();

		var iter = missionsByKind.GetEnumerator();
		while (iter.MoveNext())
		{
			eMISSION_KIND kind = iter.Current.Key;

			bool bHaveNotCleared = false;
			List<MissionData> orderedList = missionsByKind[kind];
			for (int i = 0, end = orderedList.Count; i < end; ++i)
			{
				if (orderedList[i].missionState != eMISSION_CLEAR_STATE.eHAVE_CLEARED)
				{
					bHaveNotCleared = true;
					m_DispNormalMissions.Add(orderedList[i]);
					break;
				}
			}

			if (bHaveNotCleared == false) m_DispNormalMissions.Add(orderedList[orderedList.Count - 1]);
		}
	}

	/// <summary>
	/// Copies the ad view count into every daily mission whose kind is at or after eVIDEO_AD_Daily
	/// in enum order, capped at the target. Example: with a value of 3 and 5 views, progress
	/// becomes 3 and an eNOT_CLEAR mission turns eCLEAR; with 2 views, progress is 2 and the state
	/// is unchanged.
	/// </summary>
	public static void CheckDailyMission()
	{
		int adsViewCount = SOLVITIX.AdsMgr.Instance.ViewCount;
		for (int i = 0; i < MissionManager.instance.m_DailyMission.missionData.Count; ++i)
		{
			var data = MissionManager.instance.m_DailyMission.missionData[i];
			if (data.mission_Kind >= eMISSION_KIND.eVIDEO_AD_Daily)
			{
				data.currentProgress = adsViewCount;
				if (data.currentProgress >= data.mission_Value)
				{
					data.currentProgress = data.mission_Value;
					if (data.missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR)
						data.missionState = eMISSION_CLEAR_STATE.eCLEAR;
				}
				MissionManager.instance.m_DailyMission.missionData[i] = data;
			}
		}
	}
}
