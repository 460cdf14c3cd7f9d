/*
 * Tracks progress on daily, normal and achievement missions that are defined in the mission table
 * and updated from server data and game events. Initialize loads the table, maps each table INDEX
 * to its row, and builds the three lists. LoadMission rebuilds the lists and overlays each server
 * MissionInfo on them. Game events go through the manager's CheckMission methods to
 * MissionChecker, which edits the singleton's lists in place, and then the menu is refreshed. The
 * lists and the index map exist only after Initialize has run, because the instance getter does
 * not call it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ObteVex;
using blame_messages;

/// <summary>
/// Applies game events to the MissionManager singleton's lists. Each public entry runs one rule
/// over the daily, normal and achievement lists, in that order, and skips any list that is null.
/// </summary>
public class MissionChecker
{
	/// <summary>
	/// Each time a daily mission clears, the helpers call back here with eCLEAR_DAILY_MISSION, so
	/// that clear counts toward missions of that kind in all three lists. The recursion is finite
	/// because only eNOT_CLEAR entries are advanced.
	/// </summary>
	public void CheckMission_ClearMission_StackUpTypeByOneStep(eMISSION_KIND missionKind)
	{
		CheckMission_StackUpByOneStep(missionKind, MissionManager.instance.m_DailyMission);
		CheckMission_StackUpByOneStep(missionKind, MissionManager.instance.m_NormalMission);
		CheckMission_StackUpByOneStep(missionKind, MissionManager.instance.m_AchievementMission);
	}

	/// <summary>
	/// The reported goalIdx replaces progress instead of adding to it; see
	/// CheckMission_ReachedType.
	/// </summary>
	public void CheckMission_ClearMission_ReachedType(eMISSION_KIND missionKind, uint goalIdx)
	{
		CheckMission_ReachedType(missionKind, goalIdx, MissionManager.instance.m_DailyMission);
		CheckMission_ReachedType(missionKind, goalIdx, MissionManager.instance.m_NormalMission);
		CheckMission_ReachedType(missionKind, goalIdx, MissionManager.instance.m_AchievementMission);
	}

	public void CheckMission_ClearMission_SpecificIndexType(eMISSION_KIND missionKind, uint index)
	{
		CheckMission_ListType_CheckIndexData(missionKind, index, MissionManager.instance.m_DailyMission);
		CheckMission_ListType_CheckIndexData(missionKind, index, MissionManager.instance.m_NormalMission);
		CheckMission_ListType_CheckIndexData(missionKind, index, MissionManager.instance.m_AchievementMission);
	}

	/// <summary>
	/// The gold amount is added to progress as a double, so one large gain can clear a mission in a
	/// single call.
	/// </summary>
	public void CheckMission_ClearMission_GainGold(double gGold)
	{
		CheckMission_StackUpByValue(eMISSION_KIND.eGAIN_GOLD, gGold, MissionManager.instance.m_DailyMission);
		CheckMission_StackUpByValue(eMISSION_KIND.eGAIN_GOLD, gGold, MissionManager.instance.m_NormalMission);
		CheckMission_StackUpByValue(eMISSION_KIND.eGAIN_GOLD, gGold, MissionManager.instance.m_AchievementMission);
	}

	public void CheckMission_ClearStageMission()
	{
		MissionData shouldCheckMissionData = MissionManager.instance.m_TotalStageMissions[MissionManager.instance.m_CurStageMissionIdx];

		// Clears once the rank total reaches or passes the goal, unless the reward was already taken.
		if (shouldCheckMissionData.missionState != eMISSION_CLEAR_STATE.eHAVE_CLEARED
		    && UserManager.instance.m_CurPlayingCharInfo.GetAllStageRankInfo() >= shouldCheckMissionData.mission_Value) {
			// Only the state changes here. currentProgress and bNew are left as they are, and the
			// rank total is compared directly against mission_Value.
			shouldCheckMissionData.missionState = eMISSION_CLEAR_STATE.eCLEAR;
		}
	}

	/// <summary>
	/// Adds 1 to matching eNOT_CLEAR missions and clamps at the goal. For example, with
	/// mission_Value 5 and progress 4, progress becomes 5, the state becomes eCLEAR and bNew is
	/// set. For daily lists, every matching entry advances. For the other types, the loop stops at
	/// the first matching entry in list order, so only one tier moves per call.
	/// </summary>
	void CheckMission_StackUpByOneStep(eMISSION_KIND kind, MissionManager.Missions missions)
	{
		if (missions == null) return;

		for (int i = 0; i < missions.missionData.Count; i++)
		{
			if (missions.missionData[i].mission_Kind == kind
			    && missions.missionData[i].missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR)
			{
				missions.missionData[i].currentProgress++;

				if (missions.missionData[i].currentProgress >= missions.missionData[i].mission_Value) {
					missions.missionData[i].currentProgress = missions.missionData[i].mission_Value;
					missions.missionData[i].missionState = eMISSION_CLEAR_STATE.eCLEAR;
					missions.bNew = true;
					if (missions.missionData[i].mission_Type == eMISSION_TYPE.eDAILY) {
						CheckMission_ClearMission_StackUpTypeByOneStep(eMISSION_KIND.eCLEAR_DAILY_MISSION);
					}
				}

				// 업적 미션 리스트들도 동일한 mission kind를 사용하는데 그 중 하나만 클리어해도 list에 있는 모든 항목을 체크해버림.
				if (missions.missionData[i].mission_Type != eMISSION_TYPE.eDAILY) {
					// This reset runs after the clear check above. A tier that has just reached
					// its goal is put back to zero while its predecessor's reward is still
					// untaken, and bNew stays set. A later tier therefore cannot advance until the
					// earlier tier is eHAVE_CLEARED.
					if (i > 0) {
						// 이전 업적이 클리어상태가 아니면 (연속으로 해야하는 업적 중 첫번째를 완료하지 못했으면)
						if (missions.missionData[i - 1].mission_Kind == kind && missions.missionData[i-1].missionState != eMISSION_CLEAR_STATE.eHAVE_CLEARED) {
							missions.missionData[i].currentProgress = 0;
							missions.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
						}
					}

					break;		// 업적 타입은 해당 인덱스만 확인하면 되므로 break
				}
			}
		}
	}

	/// <summary>
	/// Same tier rules as CheckMission_StackUpByOneStep, but it adds the given amount. For example,
	/// with a goal of 1000 and progress 800, adding 300 gives 1100, which is clamped to 1000 and
	/// the mission clears.
	/// </summary>
	void CheckMission_StackUpByValue(eMISSION_KIND kind, double value, MissionManager.Missions missions)
	{
		if (missions == null) return;

		for (int i = 0; i < missions.missionData.Count; i++)
		{
			if (missions.missionData[i].mission_Kind == kind
			    && missions.missionData[i].missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR)
			{
				missions.missionData[i].currentProgress += value;

				if (missions.missionData[i].currentProgress >= missions.missionData[i].mission_Value) {
					missions.missionData[i].currentProgress = missions.missionData[i].mission_Value;
					missions.missionData[i].missionState = eMISSION_CLEAR_STATE.eCLEAR;
					missions.bNew = true;
					if (missions.missionData[i].mission_Type == eMISSION_TYPE.eDAILY) {
						CheckMission_ClearMission_StackUpTypeByOneStep(eMISSION_KIND.eCLEAR_DAILY_MISSION);
					}
				}

				// 업적 미션 리스트들도 동일한 mission kind를 사용하는데 그 중 하나만 클리어해도 list에 있는 모든 항목을 체크해버림.
				if (missions.missionData[i].mission_Type != eMISSION_TYPE.eDAILY) {
					if (i > 0) {
						// 이전 업적이 클리어상태가 아니면 (연속으로 해야하는 업적 중 첫번째를 완료하지 못했으면)
						if (missions.missionData[i - 1].mission_Kind == kind && missions.missionData[i-1].missionState != eMISSION_CLEAR_STATE.eHAVE_CLEARED) {
							missions.missionData[i].currentProgress = 0;
							missions.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
						}
					}

					break;		// 업적 타입은 해당 인덱스만 확인하면 되므로 break
				}
			}
		}
	}

	/// <summary>
	/// Sets progress to the reported value on every matching eNOT_CLEAR entry, with no tier gating
	/// and no early break. Progress follows the latest report and can go down: a report of 7
	/// followed by a report of 3 leaves progress at 3.
	/// </summary>
	void CheckMission_ReachedType(eMISSION_KIND kind, uint value, MissionManager.Missions missions)
	{
		if (missions == null) return;

		for (int i = 0; i < missions.missionData.Count; i++)
		{
			if (missions.missionData[i].mission_Kind == kind) {

				if (missions.missionData[i].missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR)
				{
					missions.missionData[i].currentProgress = value;

					if (missions.missionData[i].currentProgress >= missions.missionData[i].mission_Value) {
						missions.missionData[i].currentProgress = missions.missionData[i].mission_Value;
						missions.missionData[i].missionState = eMISSION_CLEAR_STATE.eCLEAR;
						missions.bNew = true;
						if (missions.missionData[i].mission_Type == eMISSION_TYPE.eDAILY) {
							CheckMission_ClearMission_StackUpTypeByOneStep(eMISSION_KIND.eCLEAR_DAILY_MISSION);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts one step only for entries whose mission_IndexData equals the given index, such as a
	/// specific NPC code. It stops after the first entry that clears. Unlike the other helpers, it
	/// does not forward daily clears to eCLEAR_DAILY_MISSION.
	/// </summary>
	void CheckMission_ListType_CheckIndexData(eMISSION_KIND kind, uint indexData, MissionManager.Missions missions)
	{
		if (missions == null) return;

		for (int i = 0; i < missions.missionData.Count; i++)
		{
			if (missions.missionData[i].mission_Kind == kind
			    && missions.missionData[i].mission_IndexData == indexData
			    && missions.missionData[i].missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR)
			{
				missions.missionData[i].currentProgress++;

				if (missions.missionData[i].currentProgress >= missions.missionData[i].mission_Value) {
					missions.missionData[i].currentProgress = missions.missionData[i].mission_Value;
					missions.missionData[i].missionState = eMISSION_CLEAR_STATE.eCLEAR;

					missions.bNew = true;
					// Once an entry clears, the loop exits, so later entries with the same kind
					// and index data are not advanced by this event.
					break;
				}
			}
		}
	}
}

/// <summary>
/// Singleton component that owns the mission lists. Its CheckMission methods forward to
/// MissionChecker and then call UI_Menu.RefreshMissionAchievement.
/// </summary>
public class MissionManager : IxbeTra
{
	#region pitta
	/// <summary>
	/// InitMissionUITab uses the first entry as the starting previous tab.
	/// </summary>
	public string[] m_MissionTabNames = new string[] { "Daily" , "Weekly", "Monthly", "Normal", "Bingo", "Event" } ;
	
	public int m_CurCompletBingoRow;
	public int m_CurCompletBingoCol;
	public List<MissionData> m_TotalStageMissions;
	public MissionData m_RewardMissionData;
	public uint m_RewardMissionIdx;
	/// <summary>
	/// Sets the length of m_MissionCurCnt.
	/// </summary>
	public const int MISSION_MAX_COUNT = 33;
	public uint[] m_MissionCurCnt;
	public string m_CurTabName;
	public string m_PrevTabName;
	public bool m_bBeforeMission;
	public bool m_bResetDailyMission;
	/// <summary>
	/// Selects which entry of m_TotalStageMissions CheckMission_ClearStageMission evaluates. It is
	/// used as a list index, so it must lie within that list.
	/// </summary>
	public int m_CurStageMissionIdx { get; private set; }
	#endregion

	#region pitta
	MissionChecker m_MissionChecker;
	/// <summary>
	/// Maps a table INDEX value, such as 12101, to its table row number. It is filled with
	/// Dictionary.Add, so a duplicate INDEX in the table throws during Initialize.
	/// </summary>
	Dictionary<uint, uint> m_MissionDataIdx;

	public Missions m_DailyMission;
	public Missions m_NormalMission;
	public Missions m_AchievementMission;

	/// <summary>
	/// One mission list plus a flag. The checker sets bNew whenever an entry clears, and
	/// ClearAllMissionData and ClearDailyMission reset it.
	/// </summary>
	public class Missions
	{
		public List<MissionData> missionData;
		public bool bNew;
	}

	static MissionManager m_Instance = null;
	/// <summary>
	/// The (object) cast tests the raw reference. In play mode, the overloaded Unity == also treats
	/// a destroyed component as null, so a new manager object is created. Outside play mode, a
	/// plain instance is made. Neither path calls Initialize.
	/// </summary>
	public static MissionManager instance
	{
		get{
			if ((object)m_Instance == null || (Application.isPlaying == true && m_Instance == null)) {
				if (Application.isPlaying == true) {
					m_Instance = ObteVex.IxbeTra.CreateManager (typeof(MissionManager).Name).AddComponent<MissionManager> ();
				} else {
					m_Instance = new MissionManager ();
				}
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The table must be created before the row loop reads its record count. The lists must exist
	/// before SetMissionData appends to them, and the index map must be built before any
	/// LoadMission call resolves server indexes.
	/// </summary>
	public override void Initialize()
	{
		CExcelData_MISSION_DATA.instance.Create();
		CExcelData_MISSION_DATA.instance.MEMORYTEXT_Create();

		m_MissionDataIdx = new Dictionary<uint, uint>();

		for (int i = 0; i < CExcelData_MISSION_DATA.instance.MISSION_DATABASE_nRecordCount; i++) 
		{
			m_MissionDataIdx.Add(CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetINDEX(i), (uint)i);
		}

		m_MissionChecker = new MissionChecker();
		m_DailyMission = new Missions();
		m_DailyMission.missionData = new List<MissionData>();
		m_NormalMission = new Missions();
		m_NormalMission.missionData = new List<MissionData>();

		m_AchievementMission = new Missions ();
		m_AchievementMission.missionData = new List<MissionData> ();

		m_TotalStageMissions = new List<MissionData>();

		m_MissionCurCnt = new uint[MISSION_MAX_COUNT];
		InitMissionCurrentCount();
		SetMissionData();
	}
	#endregion

	#region pitta
	public override void Process()
	{
	}
	#endregion

	public override void Destroy() 
	{
		base.Destroy();
	}

	// 처음 받아벗다.. 
	public void LoadMission(List<blame_messages.MissionInfo> missionInfo)
	{
		// The lists are emptied before SetMissionData because that method only appends. Without
		// this step, each load would duplicate every table mission.
		m_DailyMission.missionData.Clear();
		m_NormalMission.missionData.Clear();
		m_AchievementMission.missionData.Clear();

		SetMissionData();

		// Sets bNew back to false on each list. With an empty missionInfo list, every table
		// mission ends up at zero progress and eNOT_CLEAR.
		ClearAllMissionData();
		for (int i = 0; i < missionInfo.Count; ++i)
		{
			LoadEachMissionData(missionInfo[i]);

		}
	}

	public void CheckMission(eMISSION_KIND kind)
	{
		m_MissionChecker.CheckMission_ClearMission_StackUpTypeByOneStep(kind);
		
		UI_Menu.RefreshMissionAchievement();
	}

	public void CheckMission_RechedType(eMISSION_KIND kind, uint goalIdx)
	{
		m_MissionChecker.CheckMission_ClearMission_ReachedType(kind, goalIdx);
		
		UI_Menu.RefreshMissionAchievement();
	}

	public void CheckMission_GainGold(double gGold)
	{
		m_MissionChecker.CheckMission_ClearMission_GainGold(gGold);
		
		UI_Menu.RefreshMissionAchievement();
	}

	/// <summary>
	/// Normal and elite kills count toward eKILL_NPC. A boss kill counts toward eKILL_BOSS and
	/// toward the boss-specific mission keyed by Npc_Code. A raid boss counts only toward its
	/// specific mission. Any other class is ignored.
	/// </summary>
	public void CheckMission_NpcType(NpcInfo.NpcProp prop)
	{
		switch(prop.Npc_Class) 
		{
		case eNPC_CLASS.eNORMAL:
		case eNPC_CLASS.eELITE:
		{
			CheckMission(eMISSION_KIND.eKILL_NPC);
		}
			break;
			
		case eNPC_CLASS.eBOSS:
		{
			CheckMission(eMISSION_KIND.eKILL_BOSS);
			CheckMission_ClearCheckIndexData(eMISSION_KIND.eKILL_SPECIFIC_BOSS, prop.Npc_Code);
		}
			break;
		case eNPC_CLASS.eRAIDBOSS:
		{
			CheckMission_ClearCheckIndexData(eMISSION_KIND.eKILL_SPECIFIC_RAIDBOSS, prop.Npc_Code);
		}
			break;
		}
	}

	public void CheckMission_ClearCheckIndexData(eMISSION_KIND kind, uint index)
	{
		m_MissionChecker.CheckMission_ClearMission_SpecificIndexType (kind, index);
		UI_Menu.RefreshMissionAchievement();
	}

	public void CheckMission_StackUpStar()
	{
		m_MissionChecker.CheckMission_ClearStageMission ();

		UI_Menu.RefreshMissionAchievement ();
	}

	/// <summary>
	/// 보상받기 눌렀을 때에 데이터 정보 받아 state 적용
	/// </summary>
	public void SetRewardState(MissionData _data, eMISSION_CLEAR_STATE _state)
	{
		if (_data.mission_Type == eMISSION_TYPE.eDAILY)
		{
			for (int i = 0; i < m_DailyMission.missionData.Count; ++i)
			{
				if (m_DailyMission.missionData[i].mission_Index == _data.mission_Index)
				{
					m_DailyMission.missionData[i].missionState = _state;
					break;
				}
			}
		}
		else if (_data.mission_Type == eMISSION_TYPE.eNORMAL)
		{
			for (int i = 0; i < m_NormalMission.missionData.Count; ++i)
			{
				if (m_NormalMission.missionData[i].mission_Index == _data.mission_Index)
				{
					m_NormalMission.missionData[i].missionState = _state;
					break;
				}
			}
		}
		else if (_data.mission_Type == eMISSION_TYPE.eACHIEVEMENT)
		{
			for (int i = 0; i < m_AchievementMission.missionData.Count; ++i)
			{
				if (m_AchievementMission.missionData[i].mission_Index == _data.mission_Index)
				{
					m_AchievementMission.missionData[i].missionState = _state;
					break;
				}
			}
		}
	}

	public void SetNewMarkOnEachMission()
	{
	}

	/// <summary>
	/// Checks daily, then normal, then achievement, and stops at the first list that reports a
	/// mark. The achievement check therefore runs only when the first two lists report none.
	/// </summary>
	public bool CheckIsMissionStateNew() {
		if (GetNewMark (eMISSION_TYPE.eDAILY))
			return true;
		if (GetNewMark (eMISSION_TYPE.eNORMAL))
			return true;
		if (GetNewMark (eMISSION_TYPE.eACHIEVEMENT))
			return true;
		
		return false;
	}

	public void InitMissionUITab()
	{
		m_PrevTabName = m_MissionTabNames[0];
	}

	#region pitta
	void InitMissionCurrentCount()
	{
		for (int i = 0; i < m_MissionCurCnt.Length; ++i) 
		{
			m_MissionCurCnt[i] = 0;
		}
	}

	/// <summary>
	/// Decodes each table INDEX as kind*1000 + type digit*100 + order. For example, 12103 gives
	/// kind 12, remainder 103 and type digit 1. Here mission_Order receives the full remainder,
	/// 103. Rows whose type digit is not daily, normal or achievement are not added to any list.
	/// </summary>
	void SetMissionData()
	{
		// 데이터베이스에서 항목 획득
		for (int i = 0; i < CExcelData_MISSION_DATA.instance.MISSION_DATABASE_nRecordCount; i++)
		{
			MissionData newMission = new MissionData();

			uint index = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetINDEX(i);

			// 이 인덱스번호는 Kind에서 1000로 나눈 몫임
			uint enumKind = 0;
			uint converter = 0;
			enumKind = index / 1000;
			converter = index % 1000;
			newMission.mission_Kind = (eMISSION_KIND)enumKind;

			//미션 시트와 적합하지 않은 타입이 있을시 패스하게끔 처리
			uint convertedIndex = (uint)(int)converter / 100;
			eMISSION_TYPE convertedKind = (eMISSION_TYPE)convertedIndex;

			newMission.mission_Type = convertedKind;
			newMission.mission_Order = converter;

			switch (convertedKind) {
			case eMISSION_TYPE.eDAILY:
			case eMISSION_TYPE.eNORMAL:
			case eMISSION_TYPE.eACHIEVEMENT:

				newMission.mission_Index = index;
				newMission.mission_IndexData = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetINDEX_DATA (i);
				newMission.mission_Value = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_VALUE (i);
				newMission.mission_Repeat = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_REPEAT (i);
				newMission.mission_Name = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_NAME (i);
				newMission.mission_Desc = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_DESC (i);
				newMission.reward_Type = (eMISSION_REWARD_TYPE)CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_TYPE (i);
				newMission.reward_Index_Warrior = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_INDEX (i);
				newMission.reward_Index_Magician = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_INDEX2 (i);
				newMission.reward_Value = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_VALUE (i);
				newMission.reward_Concept = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetNOT_REWARD_CONCEPT(i);
				// The type test in the switch above decides which of the three lists receives this
				// row.
				newMission.missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;			// 기본은 NOT_CLEAR 상태, 서버에서 데이터가 들어오면 갱신

				if (convertedKind == eMISSION_TYPE.eDAILY)
				{
					m_DailyMission.missionData.Add(newMission);
				}
				else if (convertedKind == eMISSION_TYPE.eNORMAL)
				{
					m_NormalMission.missionData.Add(newMission);
				}
				else if (convertedKind == eMISSION_TYPE.eACHIEVEMENT)
				{
					m_AchievementMission.missionData.Add (newMission);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Finds a replacement index for one the table lacks: the kind and type base plus the
	/// MISSION_COUNT stored on that group's first tier. For example, 12104 gives kind 12 and
	/// remainder 104, so the base is 12000 + 1*100 = 12100. The row of 12101 is looked up, and if
	/// its MISSION_COUNT is 5, the result is 12105.
	/// </summary>
	int MissionCountCheck(int mIndex)
	{
		int repeatedIdx = 0;

		int currentMissionType = 0;
		int currentMissionNum = 0;

		// 현재 미션의 타입, 넘버
		currentMissionType = mIndex / 1000;
		currentMissionNum = mIndex % 1000;

		// 같은 타입에서 가장 낮은 단계의 미션 인덱스
		repeatedIdx = currentMissionType * 1000;

		int CurrentMissionKindIndex = currentMissionType;

		currentMissionType = currentMissionNum / 100;		// 해당 타입이 ucDaily인지 ucAchieve인지
		currentMissionNum %= 100;							//숫자인지

		// 해당 타입 만큼 더함
		repeatedIdx += currentMissionType * 100;

		// 해당 타입에서 가장 앞단 미션으로 이동시킴
		int default_index = (int)m_MissionDataIdx[(uint)(repeatedIdx+1)];

		int MissionCount = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_COUNT (default_index);

		int targetIndex = repeatedIdx + MissionCount ;

		return targetIndex;

	}


	/// <summary>
	/// 서버에서 미션을 보내는데 미션의 index를 보냄
	/// 그 인덱스는 파일에 전체 경로 index를 가지고 있으므로 
	/// 그 숫자 만큼 체크해서 나갈 때 그 인덱스의 해당 미션의 도달치를 보냄
	/// </summary>
	/// <param name="missionInfo">Mission info.</param>
	void LoadEachMissionData(blame_messages.MissionInfo missionInfo)
	{
		int mIndex = 0;

		//missionInfo.index 를 현재 미션 데이터의 인덱스
		if (m_MissionDataIdx.ContainsKey ((uint)missionInfo.index)) {
			mIndex = (int)m_MissionDataIdx[(uint)missionInfo.index];
		}
		else {
			// When the exact index is missing, index - 1 is tried. For example, if 12106 is absent
			// but 12105 is present, row 12105 is used. Only when index - 1 is also absent is it
			// replaced by MissionCountCheck's result.
			mIndex = (int)missionInfo.index - 1;
			if (m_MissionDataIdx.ContainsKey ((uint)mIndex));
			else { 
				mIndex = MissionCountCheck (mIndex);
			}

			// The resolved index must be in the map, otherwise this throws KeyNotFoundException.
			mIndex = (int)m_MissionDataIdx [(uint)mIndex];
		}

		MissionData newMission = new MissionData();

		uint mCurrMissonType = 0;
		uint mCurrMissionNum = 0;

		newMission.mission_Index = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetINDEX(mIndex);

		// Same decoding as SetMissionData, except that mission_Order gets only the last two
		// digits. For example, 12103 gives order 3.
		mCurrMissonType = newMission.mission_Index / 1000;
		mCurrMissionNum = newMission.mission_Index % 1000;

		newMission.mission_Kind = (eMISSION_KIND)mCurrMissonType;

		mCurrMissonType = mCurrMissionNum / 100;
		mCurrMissionNum = mCurrMissionNum % 100;

		newMission.mission_Type = (eMISSION_TYPE)mCurrMissonType;
		newMission.mission_Order = mCurrMissionNum;
		newMission.mission_IndexData = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetINDEX_DATA (mIndex);
		newMission.mission_Value = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_VALUE (mIndex);
		newMission.mission_Repeat = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_REPEAT (mIndex);
		newMission.mission_Name = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_NAME (mIndex);
		newMission.mission_Desc = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetMISSION_DESC (mIndex);

		newMission.reward_Type = (eMISSION_REWARD_TYPE)CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_TYPE (mIndex);
		newMission.reward_Index_Warrior = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_INDEX (mIndex);
		newMission.reward_Index_Magician = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_INDEX2 (mIndex);
		newMission.reward_Value = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetREWARD_VALUE (mIndex);
		newMission.reward_Concept = CExcelData_MISSION_DATA.instance.MISSION_DATABASE_GetNOT_REWARD_CONCEPT(mIndex);

		// The server count is not clamped here. It can exceed mission_Value unless is_reward is
		// set below.
		newMission.currentProgress = missionInfo.count;

		// 서버에서 stateSpecifed 를 true로 주면, 서버가 준 state로 미션 체크.. false일 경우는 목표치로 미션 체크
		if (missionInfo.stateSpecified) {
			newMission.missionState = (eMISSION_CLEAR_STATE)missionInfo.state;
		} else {
			// Without a server state, the state is derived: below the goal it is eNOT_CLEAR, at or
			// above the goal it is eCLEAR, and with the reward flag it is eHAVE_CLEARED.
			newMission.missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;

			if (newMission.currentProgress >= newMission.mission_Value) 
			{
				newMission.missionState = eMISSION_CLEAR_STATE.eCLEAR;

				if (missionInfo.is_reward) 
				{
					newMission.missionState = eMISSION_CLEAR_STATE.eHAVE_CLEARED;
				}
			} 
		}

		// A rewarded mission always shows full progress, even when the server sent a lower count
		// or an explicit state.
		if (missionInfo.is_reward) 
		{
			newMission.currentProgress = newMission.mission_Value;

			// 서버에서 state 정보 없이 보상 받기 여부만 준다면 
			if (!missionInfo.stateSpecified) 
			{
				newMission.missionState = eMISSION_CLEAR_STATE.eHAVE_CLEARED;
			}
		}

		// 리스트의 업데이트범위를 타입별로 분류
		switch (newMission.mission_Type) {
		case eMISSION_TYPE.eDAILY:
			{
				for (int i = 0; i < m_DailyMission.missionData.Count; i++) 
				{
					if (m_DailyMission.missionData [i].mission_Index == newMission.mission_Index) 
					{
						// Replaces the list slot with the new object, so the object previously in
						// the list is no longer updated by the checker.
						m_DailyMission.missionData[i] = newMission;
						break;
					}
				}
			}
			break;

		case eMISSION_TYPE.eNORMAL:
			{
				for (int i = 0; i < m_NormalMission.missionData.Count; i++) 
				{
					if (m_NormalMission.missionData [i].mission_Kind == newMission.mission_Kind) 
					{
						// Same-kind tiers with a lower index that are met before the matching
						// entry are treated as already rewarded. The break at the match leaves
						// entries after it unchanged.
						if (m_NormalMission.missionData [i].mission_Index < newMission.mission_Index) 
						{
							m_NormalMission.missionData [i].currentProgress = m_NormalMission.missionData [i].mission_Value;
							m_NormalMission.missionData [i].missionState = eMISSION_CLEAR_STATE.eHAVE_CLEARED;
						} 
						else if (m_NormalMission.missionData [i].mission_Index == newMission.mission_Index) 
						{
							m_NormalMission.missionData[i] = newMission;
							break;
						}
					}
				}
			}
			break;

		case eMISSION_TYPE.eACHIEVEMENT:
			{
				for (int i = 0; i < m_AchievementMission.missionData.Count; i++) 
				{
					if (m_AchievementMission.missionData [i].mission_Kind == newMission.mission_Kind) 
					{
						if (m_AchievementMission.missionData [i].mission_Index < newMission.mission_Index) 
						{
							m_AchievementMission.missionData [i].currentProgress = m_AchievementMission.missionData [i].mission_Value;
							m_AchievementMission.missionData [i].missionState = eMISSION_CLEAR_STATE.eHAVE_CLEARED;
						} 
						else if (m_AchievementMission.missionData [i].mission_Index == newMission.mission_Index) 
						{
							m_AchievementMission.missionData[i] = newMission;
							break;
						}
					}
				}			
			}
			break;
		}
	}

	
	#region pitta
	// 미션이 새로 들어왔을 때의 플래그를 보고 미션 new 굿즈 처리
	public bool GetNewMark(eMISSION_TYPE _mission_type)
	{
		if (_mission_type == eMISSION_TYPE.eDAILY)
		{
			for (int i = 0; i < m_DailyMission.missionData.Count; ++i)
			{
				if (m_DailyMission.missionData[i].missionState == default(eMISSION_CLEAR_STATE))
				{
					return true;
				}
			}
		}
		else if (_mission_type == eMISSION_TYPE.eNORMAL)
		{
			for (int i = 0; i < m_NormalMission.missionData.Count; ++i)
			{
				if (m_NormalMission.missionData[i].missionState == default(eMISSION_CLEAR_STATE))
				{
					return true;
				}
			}
		}
		else if (_mission_type == eMISSION_TYPE.eACHIEVEMENT)
		{
			UI_Achievement.CheckAchievements ();
			
			for (int i = 0; i < m_AchievementMission.missionData.Count; ++i)
			{
				if (m_AchievementMission.missionData[i].missionState == default(eMISSION_CLEAR_STATE))
				{
					return true;
				}
			}
		}

		return false;
	}
	#endregion

	/// <summary>
	/// Each list is skipped if null. Entries are kept, but their progress and state go back to zero
	/// and eNOT_CLEAR.
	/// </summary>
	void ClearAllMissionData()
	{
		if (m_DailyMission != null)
		{
			m_DailyMission.bNew = false;

			for (int i = 0; i < m_DailyMission.missionData.Count; ++i)
			{
				m_DailyMission.missionData[i].currentProgress = 0;
				m_DailyMission.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
			}
		}

		if (m_NormalMission != null)
		{
			m_NormalMission.bNew = false;

			for (int i = 0; i < m_NormalMission.missionData.Count; ++i)
			{
				m_NormalMission.missionData[i].currentProgress = 0;
				m_NormalMission.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
			}
		}

		if (m_AchievementMission != null)
		{
			m_AchievementMission.bNew = false;

			for (int i = 0; i < m_AchievementMission.missionData.Count; ++i)
			{
				m_AchievementMission.missionData[i].currentProgress = 0;
				m_AchievementMission.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
			}
		}
	}
	
	/// <summary>
	/// Resets only the daily list, in the same way as ClearAllMissionData.
	/// </summary>
	public void ClearDailyMission()
	{
		if (m_DailyMission != null)
		{
			m_DailyMission.bNew = false;

			for (int i = 0; i < m_DailyMission.missionData.Count; ++i)
			{
				m_DailyMission.missionData[i].currentProgress = 0;
				m_DailyMission.missionData[i].missionState = eMISSION_CLEAR_STATE.eNOT_CLEAR;
			}
		}
	}

	/// <summary>
	/// Daily returns the live list unchanged. Normal and achievement return a new filtered list:
	/// entries in the default state, the next tier after a rewarded one, rewarded non-repeatable
	/// entries, and, for other states, one entry per kind with the lowest index. Any other type
	/// gives an empty list.
	/// </summary>
	public List<MissionData> GetCurrMissionDataList(eMISSION_TYPE _mission_type)
	{
		if (_mission_type == eMISSION_TYPE.eDAILY)
		{
			return m_DailyMission.missionData;
		}

		List<MissionData> RewardResult = new List<MissionData>();
		List<MissionData> tempMissionData = new List<MissionData>();

		//nomal
		if (_mission_type == eMISSION_TYPE.eNORMAL) 
		{
			tempMissionData = m_NormalMission.missionData;
		} 
		//achievement
		else if (_mission_type == eMISSION_TYPE.eACHIEVEMENT) 
		{
			tempMissionData = m_AchievementMission.missionData;
		}

		// 미션 인덱스(=레벨) 순서대로 정렬
		// 2COOL2FAST는 초기 관문 때문에 오름차순으로 만들어야 함
		tempMissionData.Sort((a, b) => a.mission_Index.CompareTo(b.mission_Index));

		for (int i = 0; i < tempMissionData.Count; i++)
		{
			if (tempMissionData[i].missionState == default(eMISSION_CLEAR_STATE))
			{
				RewardResult.Add(tempMissionData[i]);
			} 
			else if (tempMissionData[i].missionState == eMISSION_CLEAR_STATE.eHAVE_CLEARED)
			{
				// 보상받기 안받은거 있으면 출력
				// 2COOL2FAST는 리스트에서 리워드를 받은 항목이 있을 경우는 다음순위 항목의 Kind가 같을 때에만 뒷 항목을 출력
				if (i + 1 < tempMissionData.Count)
				{
					// The next-tier rule depends on the sort above, which places tiers of the same
					// kind next to each other in ascending order.
					if (tempMissionData[i].mission_Kind == tempMissionData[i + 1].mission_Kind)
					{
						if (tempMissionData[i + 1].missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR || tempMissionData[i + 1].missionState == default(eMISSION_CLEAR_STATE))
						{
							RewardResult.Add(tempMissionData[i + 1]);
						}
					} else {
						// 리스트에서 리워드를 받은 항목이 반복 불가(repeat == 1)일 경우는 다음 열의 Kind가 달라도 해당 값 출력
						if (tempMissionData [i].mission_Repeat == 1) {
							RewardResult.Add(tempMissionData[i]);
						}
					}
				} else {
					if (tempMissionData [i].mission_Repeat == 1) {
						RewardResult.Add(tempMissionData[i]);
					}
				}
			}
			else
			{
				// 보상 받을꺼 확인 같은 종류에서 가장 낮은 레벨의 거만 추가
				bool itFind = false;
				// Linear search of the result so far for the same kind. It keeps the lower
				// mission_Index of the two.
				for (int findIndex = 0; findIndex < RewardResult.Count; findIndex++)
				{
					if (tempMissionData[i].mission_Kind == RewardResult[findIndex].mission_Kind)
					{
						// 같은 kind가 있음
						itFind = true;

						// 현재 체크하는 kind index가 이미 넣은 항목보다 낮은 순번일 경우 교체
						if (tempMissionData[i].mission_Index < RewardResult[findIndex].mission_Index)
						{
							RewardResult[findIndex] = tempMissionData[i];
						}
						break;
					}
				}

				if (!itFind)
				{
					RewardResult.Add(tempMissionData[i]);

					// 항목을 넣고 다음 row를 체크할 때 이미 넣은 항목이 현재 항목보다 순번이 높을 수도 있으므로 break를 걸지 않고 다음 rowdata도 체크
				}
			}
		}

		return RewardResult;
	}
	#endregion
}
	#region pitta

//UI에서 표시될 데이터형
//서버에서 내려주는것 + 미션시트를 참고한 프로퍼티
public class MissionData
{
	/// <summary>
	/// Encodes kind*1000 + type digit*100 + order, and is used as the key in m_MissionDataIdx and
	/// when matching server entries.
	/// </summary>
	public uint					mission_Index;
	public eMISSION_KIND		mission_Kind;		// 어떤 컨텐츠에 대한 미션인지
	public eMISSION_TYPE		mission_Type;
	public uint					mission_Order;
	/// <summary>
	/// Compared with the index argument in CheckMission_ListType_CheckIndexData, for example an NPC
	/// code for specific-boss missions.
	/// </summary>
	public uint					mission_IndexData;
	/// <summary>
	/// The goal. Progress at or above it clears the mission, and the checker clamps progress to it.
	/// </summary>
	public float				mission_Value;
	/// <summary>
	/// GetCurrMissionDataList keeps a rewarded entry visible only when this is 1.
	/// </summary>
	public uint					mission_Repeat;
	public string				mission_Name;
	public string				mission_Desc;   //임무내용
	
	//reward 관련 변수들
	public eMISSION_REWARD_TYPE reward_Type;                // 보상 타입
	public uint					reward_Index_Warrior;               // 보상 인덱스
	public uint					reward_Index_Magician;               // 보상 인덱스
	public uint					reward_Value;               // 보상 값
	public string				reward_Concept;
	
	/// <summary>
	/// Compared against its enum default in GetNewMark and GetCurrMissionDataList, so the
	/// zero-valued member has special meaning there.
	/// </summary>
	public eMISSION_CLEAR_STATE missionState;
	/// <summary>
	/// A double so that gold gains can be added directly. It is compared against the float
	/// mission_Value.
	/// </summary>
	public double				currentProgress;
}
#endregion
