/*
 * Holds a game character's saved state as plain data objects. DsCharacter carries scalar progress,
 * currency, timer and PvP fields, plus twelve keyed collections of child records such as items,
 * pets, skills and missions. The other classes describe those child records and mail entries. The
 * classes are field bags with get/set pairs, and several have a static Create factory that only
 * calls the constructor, so nothing here validates, clamps or derives values. Collections are
 * built with their owner and handed out by reference, so callers fill and edit them in place;
 * DsItem nests further dictionaries for stats, options, jewels and socket properties.
 */
using UnityEngine;
using System.Collections.Generic;

namespace syraVex
{
	/// <summary>
	/// Root record for one character. The Serializable attribute only marks the type as
	/// serializable; which private fields actually get written depends on the serializer used.
	/// </summary>
	[System.Serializable]
	public class DsCharacter
	{
		/// <summary>
		/// Currency-like amounts are doubles. They hold very large totals, but whole numbers above
		/// 2^53 can no longer be stored exactly, so adding 1 to such a value may leave it
		/// unchanged.
		/// </summary>
		private double col_Gold;
		private double col_GainGold;
		private double col_MaxGainGold;
		private double col_Coin;
		private double col_GainCoin;
		private double col_MaxGainCoin;
		/// <summary>
		/// Level is an int while Exp is a long, so experience can grow past 2,147,483,647 without
		/// the level field needing the wider type.
		/// </summary>
		private int col_AttrClass;
		private int col_Level;
		private long col_Exp;
		private int col_RebirthLevel;
		private long col_RebirthExp;
		private int col_SkillPoint1;
		private int col_SkillPoint2;
		private int col_CurrentStage;
		private int col_MaxCurrentStage;
		private int col_RebirthFloor;
		private int col_RebirthTimes;
		private int col_MaxRebirthTimes;
		private int col_RebirthStone;
		private int col_EnchantStone;
		/// <summary>
		/// Some counters here are doubles rather than ints, so a caller reading them as counts has
		/// to convert, and any fractional part is kept as stored.
		/// </summary>
		private double col_TicketBossDungeon;
		private double col_ImmotalStone;
		/// <summary>
		/// Play time and kill counts come in current/total pairs. Nothing in this class updates one
		/// when the other changes; keeping them consistent is up to the caller.
		/// </summary>
		private long col_PlayTime;
		private long col_TotalPlayTime;
		private long col_KillMonsterCount;
		private long col_TotalKillMonsterCount;
		private int col_ExtendInventorySlotCount;
		private int col_ExtendInventoryCount;
		private int col_FSPoint;
		private double col_TutorialType;
		private double col_TutorialStep;
		private bool col_Tutorial_IsComplete;
		private int col_CurrentStance;
		private int col_APoint;
		/// <summary>
		/// Each point pool has a matching last-reset timestamp stored as a long. No unit conversion
		/// happens in this class, so the value keeps whatever unit the caller wrote.
		/// </summary>
		private long col_LastResetAPointTime;
		private int col_PvpPoint;
		private long col_LastResetPPointTime;
		private int col_FFPoint;
		private long col_LastResetFPointTime;
		private int col_TrialPoint;
		private long col_LastResetTPointTime;
		private long col_LastTrialDungeon;
		private int col_TrialGauge;
		private int col_MySeason;
		private bool col_PvpWeekReward;
		private bool col_FFWeekReward;
		private int col_DeleteFriendCount;
		private long col_MissionResetTime;
		private int col_BingoStartTime;
		private bool col_NewMail;
		private bool col_NewFriendMail;
		private double col_PvpDayPoint;
		private double col_PvpDayRewardStep;
		private double col_FFDayPoint;
		private double col_FFDayRewardStep;
		private long col_ShopFreeTicketTime;
		private int col_PvpRank;
		private int col_PvpMaxRank;
		private int col_PvpStreak;
		private int col_PvpTotalBattleCount;
		private int col_PvpWinStackPoint;
		private int col_PvpWinCount;
		private int col_PvpLoseCount;
		private int col_PvpDrawCount;
		private int col_PvpTicketCount;
		private int col_PvpScore;
		/// <summary>
		/// These time-like fields are ints, unlike the long timestamps above, so they cannot hold
		/// values beyond 2,147,483,647 and callers must convert wider values before storing them.
		/// </summary>
		private int col_PvpTicketChargeStartTime;
		private int col_PvpTicketChargeFinishTime;
		private int col_PvpMyAttackPower;
		private int col_PvpTicketTime;
		private int col_PvpAttackPower;
		private bool col_IsPvpRankReward;
		private double col_PvpReqTime;
		private int col_SavedVersion;
		private bool col_IsBanned;
		private long col_CreatedDate;
		private bool col_IsRecvUpdateReward;
		private bool col_IsRecvUpdateReward2;
		private bool col_IsRecvUpdateReward3;
		private bool col_IsRecvUpdateReward4;
		private bool col_IsRecvUpdateReward5;
		private bool col_IsRecvUpdateReward6;
		private bool col_HasEnteredDailyRebirthDG;
		private int col_EnterRebirthDGCount;
		private int col_EnteredDailyRebirthDGTime;
		private bool col_HasEnteredDailyEnchantDG;
		private int col_EnterEnchantDGCount;
		private int col_EnteredDailyEnchantDGTime;
		private int col_BoughtSkillPoint;
		private bool col_IsResetSkillPoint;
		private int col_GameSeason;
		private int col_RebirthDG_Level;
		private int col_EnchantDG_Level;
		/// <summary>
		/// String fields start as string.Empty, so GetName, GetAccount and GetObjectId return an
		/// empty string rather than null until set. The setters store whatever they receive, null
		/// included.
		/// </summary>
		private string col__ObjectId_ = string.Empty;
		private string col_Name = string.Empty;
		private string col_Account_Account = string.Empty;
		private string col_BanReason = string.Empty;
		private string col__tag = string.Empty;
		/// <summary>
		/// Every collection is created along with the object and never reassigned in this class, so
		/// the Fetch methods below never return null. A new character starts with twelve empty
		/// dictionaries.
		/// </summary>
		private Dictionary<int, DsShopInfo> m_dicShopInfos = new Dictionary<int, DsShopInfo>();
		private Dictionary<int, DsItem> m_dicItems = new Dictionary<int, DsItem>();
		private Dictionary<int, DsPotion> m_dicPotions = new Dictionary<int, DsPotion>();
		private Dictionary<int, DsPet> m_dicPets = new Dictionary<int, DsPet>();
		private Dictionary<int, DsSkill> m_dicSkills = new Dictionary<int, DsSkill>();
		private Dictionary<int, DsMission> m_dicMissions = new Dictionary<int, DsMission>();
		private Dictionary<int, DsMyShop> m_dicMyShops = new Dictionary<int, DsMyShop>();
		private Dictionary<int, DsPetSlot> m_dicPetSlos = new Dictionary<int, DsPetSlot>();
		private Dictionary<int, DsTutorial> m_dicTutorials = new Dictionary<int, DsTutorial>();
		private Dictionary<int, DsBaseMaterial> m_dicBaseMaterials = new Dictionary<int, DsBaseMaterial>();
		private Dictionary<int, DsDungeonBoss> m_dicDungeonBosses = new Dictionary<int, DsDungeonBoss>();
		private Dictionary<int, DsEnableAffect> m_dicEnableAffects = new Dictionary<int, DsEnableAffect>();

		/// <summary>
		/// Sets only the name. Every other scalar keeps its type default: zero for numbers, false
		/// for flags, and string.Empty for the strings initialised above.
		/// </summary>
		public DsCharacter(string strName) {
			col_Name = strName;
		}

		/// <summary>
		/// Id and GetObjectId read the same field, so both return whatever SetObjectId last stored,
		/// or an empty string before that.
		/// </summary>
		public string Id() {
			return col__ObjectId_;
		}

		public string GetObjectId() {
			return col__ObjectId_;
		}

		public void SetObjectId(string strValue) {
			col__ObjectId_ = strValue;
		}

		public string GetName() {
			return col_Name;
		}

		public void SetName(string strValue) {
			col_Name = strValue;
		}

		public string GetAccount() {
			return col_Account_Account;
		}

		public void SetAccount(string strValue) {
			col_Account_Account = strValue;
		}

		/// <summary>
		/// Like every accessor pair in this class, these read or overwrite a field directly, with
		/// no range check. SetGold(-10) stores -10 and a later GetGold returns -10.
		/// </summary>
		public double GetGold() {
			return col_Gold;
		}

		public void SetGold(double dValue) {
			col_Gold = dValue;
		}

		public double GetGainGold() {
			return col_GainGold;
		}

		public void SetGainGold(double dValue) {
			col_GainGold = dValue;
		}

		public double GetMaxGainGold() {
			return col_MaxGainGold;
		}

		public void SetMaxGainGold(double dValue) {
			col_MaxGainGold = dValue;
		}

		public double GetCoin() {
			return col_Coin;
		}

		public void SetCoin(double dValue) {
			col_Coin = dValue;
		}

		public double GetMaxGainCoin() {
			return col_MaxGainCoin;
		}

		public void SetMaxGainCoin(double dValue) {
			col_MaxGainCoin = dValue;
		}

		public int GetAttrClass() {
			return col_AttrClass;
		}

		public void SetAttrClass(int nValue) {
			col_AttrClass = nValue;
		}

		public int GetLevel() {
			return col_Level;
		}

		public void SetLevel(int nValue) {
			col_Level = nValue;
		}

		public long GetExp() {
			return col_Exp;
		}

		public void SetExp(long lValue) {
			col_Exp = lValue;
		}

		public int GetRebirthLevel() {
			return col_RebirthLevel;
		}

		public void SetRebirthLevel(int nValue) {
			col_RebirthLevel = nValue;
		}

		public long GetRebirthExp() {
			return col_RebirthExp;
		}

		public void SetRebirthExp(long lValue) {
			col_RebirthExp = lValue;
		}

		public int GetSkillPoint1() {
			return col_SkillPoint1;
		}

		public void SetSkillPoint1(int nValue) {
			col_SkillPoint1 = nValue;
		}

		public int GetSkillPoint2() {
			return col_SkillPoint2;
		}

		public void SetSkillPoint2(int nValue) {
			col_SkillPoint2 = nValue;
		}

		/// <summary>
		/// Current and max stage are independent fields. SetCurrentStage(12) does not raise the max
		/// stage, so a caller that needs max &gt;= current must update both.
		/// </summary>
		public int GetCurrentStage() {
			return col_CurrentStage;
		}

		public void SetCurrentStage(int nValue) {
			col_CurrentStage = nValue;
		}

		public int GetMaxCurrentStage() {
			return col_MaxCurrentStage;
		}

		public void SetMaxCurrentStage(int nValue) {
			col_MaxCurrentStage = nValue;
		}

		public int GetRebirthFloor() {
			return col_RebirthFloor;
		}

		public void SetRebirthFloor(int nValue) {
			col_RebirthFloor = nValue;
		}

		/// <summary>
		/// Rebirth count and its maximum are likewise separate; neither setter consults the other.
		/// </summary>
		public int GetRebirthTimes() {
			return col_RebirthTimes;
		}

		public void SetRebirthTimes(int nValue) {
			col_RebirthTimes = nValue;
		}

		public int GetMaxRebirthTimes() {
			return col_MaxRebirthTimes;
		}

		public void SetMaxRebirthTimes(int nValue) {
			col_MaxRebirthTimes = nValue;
		}

		public int GetRebirthStone() {
			return col_RebirthStone;
		}

		public void SetRebirthStone(int nValue) {
			col_RebirthStone = nValue;
		}

		public int GetEnchantStone() {
			return col_EnchantStone;
		}

		public void SetEnchantStone(int nValue) {
			col_EnchantStone = nValue;
		}

		public double GetTicketBossDungeon() {
			return col_TicketBossDungeon;
		}

		public void SetTicketBossDungeon(double dValue) {
			col_TicketBossDungeon = dValue;
		}

		public double GetImmotalStone() {
			return col_ImmotalStone;
		}

		public void SetImmotalStone(double dValue) {
			col_ImmotalStone = dValue;
		}

		public long GetPlayTime() {
			return col_PlayTime;
		}

		public void SetPlayTime(long lValue) {
			col_PlayTime = lValue;
		}

		public long GetTotalPlayTime() {
			return col_TotalPlayTime;
		}

		public void SetTotalPlayTime(long lValue) {
			col_TotalPlayTime = lValue;
		}

		public long GetKillMonsterCount() {
			return col_KillMonsterCount;
		}

		public void SetKillMonsterCount(long lValue) {
			col_KillMonsterCount = lValue;
		}

		public long GetTotalKillMonsterCount() {
			return col_TotalKillMonsterCount;
		}

		public void SetTotalKillMonsterCount(long lValue) {
			col_TotalKillMonsterCount = lValue;
		}

		public int GetExtendInventorySlotCount() {
			return col_ExtendInventorySlotCount;
		}

		public void SetExtendInventorySlotCount(int nValue) {
			col_ExtendInventorySlotCount = nValue;
		}

		public int GetExtendInventoryCount() {
			return col_ExtendInventoryCount;
		}

		public void SetExtendInventoryCount(int nValue) {
			col_ExtendInventoryCount = nValue;
		}

		public int GetFSPoint() {
			return col_FSPoint;
		}

		public void SetFSPoint(int nValue) {
			col_FSPoint = nValue;
		}

		/// <summary>
		/// The tutorial-complete flag is separate from the keyed tutorial records returned by
		/// FetchTutorials, and nothing here keeps the two in step.
		/// </summary>
		public bool GetTutorial_IsComplete() {
			return col_Tutorial_IsComplete;
		}

		public void SetTutorial_IsComplete(bool bValue) {
			col_Tutorial_IsComplete = bValue;
		}

		public int GetCurrentStance() {
			return col_CurrentStance;
		}

		public void SetCurrentStance(int nValue) {
			col_CurrentStance = nValue;
		}

		public int GetAPoint() {
			return col_APoint;
		}

		public void SetAPoint(int nValue) {
			col_APoint = nValue;
		}

		/// <summary>
		/// The stored timestamp is returned unchanged; whether a reset is due must be decided by
		/// the caller comparing it with the current time.
		/// </summary>
		public long GetLastResetAPointTime() {
			return col_LastResetAPointTime;
		}

		public void SetLastResetAPointTime(long lValue) {
			col_LastResetAPointTime = lValue;
		}

		public int GetPvpPoint() {
			return col_PvpPoint;
		}

		public void SetPvpPoint(int nValue) {
			col_PvpPoint = nValue;
		}

		public long GetLastResetPPointTime() {
			return col_LastResetPPointTime;
		}

		public void SetLastResetPPointTime(long lValue) {
			col_LastResetPPointTime = lValue;
		}

		public int GetFFPoint() {
			return col_FFPoint;
		}

		public void SetFFPoint(int nValue) {
			col_FFPoint = nValue;
		}

		public long GetLastResetFPointTime() {
			return col_LastResetFPointTime;
		}

		public void SetLastResetFPointTime(long lValue) {
			col_LastResetFPointTime = lValue;
		}

		public int GetTrialPoint() {
			return col_TrialPoint;
		}

		public void SetTrialPoint(int nValue) {
			col_TrialPoint = nValue;
		}

		public long GetLastResetTPointTime() {
			return col_LastResetTPointTime;
		}

		public void SetLastResetTPointTime(long lValue) {
			col_LastResetTPointTime = lValue;
		}

		public long GetLastTrialDungeon() {
			return col_LastTrialDungeon;
		}

		public void SetLastTrialDungeon(long lValue) {
			col_LastTrialDungeon = lValue;
		}

		public int GetTrialGauge() {
			return col_TrialGauge;
		}

		public void SetTrialGauge(int nValue) {
			col_TrialGauge = nValue;
		}

		public int GetMySeason() {
			return col_MySeason;
		}

		public void SetMySeason(int nValue) {
			col_MySeason = nValue;
		}

		public bool GetPvpWeekReward() {
			return col_PvpWeekReward;
		}

		public void SetPvpWeekReward(bool bValue) {
			col_PvpWeekReward = bValue;
		}

		public bool GetFFWeekReward() {
			return col_FFWeekReward;
		}

		public void SetFFWeekReward(bool bValue) {
			col_FFWeekReward = bValue;
		}

		public int GetDeleteFriendCount() {
			return col_DeleteFriendCount;
		}

		public void SetDeleteFriendCount(int nValue) {
			col_DeleteFriendCount = nValue;
		}

		public long GetMissionResetTime() {
			return col_MissionResetTime;
		}

		public void SetMissionResetTime(long lValue) {
			col_MissionResetTime = lValue;
		}

		/// <summary>
		/// Returns an int, whereas the reset timestamps above are longs, so callers must not mix
		/// the two widths without converting.
		/// </summary>
		public int GetBingoStartTime() {
			return col_BingoStartTime;
		}

		public void SetBingoStartTime(int nValue) {
			col_BingoStartTime = nValue;
		}

		public bool GetNewMail() {
			return col_NewMail;
		}

		public void SetNewMail(bool bValue) {
			col_NewMail = bValue;
		}

		public bool GetNewFriendMail() {
			return col_NewFriendMail;
		}

		public void SetNewFriendMail(bool bValue) {
			col_NewFriendMail = bValue;
		}

		public double GetPvpDayPoint() {
			return col_PvpDayPoint;
		}

		public void SetPvpDayPoint(double dValue) {
			col_PvpDayPoint = dValue;
		}

		public double GetPvpDayRewardStep() {
			return col_PvpDayRewardStep;
		}

		public void SetPvpDayRewardStep(double dValue) {
			col_PvpDayRewardStep = dValue;
		}

		public double GetFFDayPoint() {
			return col_FFDayPoint;
		}

		public void SetFFDayPoint(double dValue) {
			col_FFDayPoint = dValue;
		}

		public double GetFFDayRewardStep() {
			return col_FFDayRewardStep;
		}

		public void SetFFDayRewardStep(double dValue) {
			col_FFDayRewardStep = dValue;
		}

		public long GetShopFreeTicketTime() {
			return col_ShopFreeTicketTime;
		}

		public void SetShopFreeTicketTime(long lValue) {
			col_ShopFreeTicketTime = lValue;
		}

		public int GetPvpStreak() {
			return col_PvpStreak;
		}

		public void SetPvpStreak(int nValue) {
			col_PvpStreak = nValue;
		}

		public int GetPvpTotalBattleCount() {
			return col_PvpTotalBattleCount;
		}

		public void SetPvpTotalBattleCount(int nValue) {
			col_PvpTotalBattleCount = nValue;
		}

		public int GetPvpWinCount() {
			return col_PvpWinCount;
		}

		public void SetPvpWinCount(int nValue) {
			col_PvpWinCount = nValue;
		}

		public int GetPvpLoseCount() {
			return col_PvpLoseCount;
		}

		public void SetPvpLoseCount(int nValue) {
			col_PvpLoseCount = nValue;
		}

		public int GetPvpDrawCount() {
			return col_PvpDrawCount;
		}

		public void SetPvpDrawCount(int nValue) {
			col_PvpDrawCount = nValue;
		}

		public int GetPvpTicketCount() {
			return col_PvpTicketCount;
		}

		public void SetPvpTicketCount(int nValue) {
			col_PvpTicketCount = nValue;
		}

		public int GetPvpScore() {
			return col_PvpScore;
		}

		public void SetPvpScore(int nValue) {
			col_PvpScore = nValue;
		}

		/// <summary>
		/// The charge start and finish values are both plain ints. Nothing enforces finish &gt;=
		/// start, so SetPvpTicketChargeFinishTime(0) after a start of 100 is accepted.
		/// </summary>
		public int GetPvpTicketChargeStartTime() {
			return col_PvpTicketChargeStartTime;
		}

		public void SetPvpTicketChargeStartTime(int nValue) {
			col_PvpTicketChargeStartTime = nValue;
		}

		public int GetPvpTicketChargeFinishTime() {
			return col_PvpTicketChargeFinishTime;
		}

		public void SetPvpTicketChargeFinishTime(int nValue) {
			col_PvpTicketChargeFinishTime = nValue;
		}

		public int GetPvpMyAttackPower() {
			return col_PvpMyAttackPower;
		}

		public void SetPvpMyAttackPower(int nValue) {
			col_PvpMyAttackPower = nValue;
		}

		/// <summary>
		/// Stores whatever version number the caller writes. No comparison or migration happens
		/// here.
		/// </summary>
		public int GetSavedVersion() {
			return col_SavedVersion;
		}

		public void SetSavedVersion(int nValue) {
			col_SavedVersion = nValue;
		}

		public long GetCreatedDate() {
			return col_CreatedDate;
		}

		public void SetCreatedDate(long lValue) {
			col_CreatedDate = lValue;
		}

		/// <summary>
		/// Each daily dungeon has a flag, an entry count and an entry time kept as three separate
		/// fields. Resetting one does not reset the others.
		/// </summary>
		public bool GetHasEnteredDailyRebirthDG() {
			return col_HasEnteredDailyRebirthDG;
		}

		public void SetHasEnteredDailyRebirthDG(bool bValue) {
			col_HasEnteredDailyRebirthDG = bValue;
		}

		public int GetEnterRebirthDGCount() {
			return col_EnterRebirthDGCount;
		}

		public void SetEnterRebirthDGCount(int nValue) {
			col_EnterRebirthDGCount = nValue;
		}

		public int GetEnteredDailyRebirthDGTime() {
			return col_EnteredDailyRebirthDGTime;
		}

		public void SetEnteredDailyRebirthDGTime(int nValue) {
			col_EnteredDailyRebirthDGTime = nValue;
		}

		public bool GetHasEnteredDailyEnchantDG() {
			return col_HasEnteredDailyEnchantDG;
		}

		public void SetHasEnteredDailyEnchantDG(bool bValue) {
			col_HasEnteredDailyEnchantDG = bValue;
		}

		public int GetEnterEnchantDGCount() {
			return col_EnterEnchantDGCount;
		}

		public void SetEnterEnchantDGCount(int nValue) {
			col_EnterEnchantDGCount = nValue;
		}

		public int GetEnteredDailyEnchantDGTime() {
			return col_EnteredDailyEnchantDGTime;
		}

		public void SetEnteredDailyEnchantDGTime(int nValue) {
			col_EnteredDailyEnchantDGTime = nValue;
		}

		public int GetBoughtSkillPoint() {
			return col_BoughtSkillPoint;
		}

		public void SetBoughtSkillPoint(int nValue) {
			col_BoughtSkillPoint = nValue;
		}

		public int GetGameSeason() {
			return col_GameSeason;
		}

		public void SetGameSeason(int nValue) {
			col_GameSeason = nValue;
		}

		public int GetRebirthDG_Level() {
			return col_RebirthDG_Level;
		}

		public void SetRebirthDG_Level(int nValue) {
			col_RebirthDG_Level = nValue;
		}

		public int GetEnchantDG_Level() {
			return col_EnchantDG_Level;
		}

		public void SetEnchantDG_Level(int nValue) {
			col_EnchantDG_Level = nValue;
		}
		
		/// <summary>
		/// Factory that only forwards to the constructor, so Create("x") and new DsCharacter("x")
		/// produce equivalent objects.
		/// </summary>
		public static DsCharacter Create(string strName)
		{
			return new DsCharacter(strName);
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Adding, removing or replacing entries through
		/// it changes this character's data directly, and the int keys are whatever the caller
		/// chooses.
		/// </summary>
		public Dictionary<int, DsShopInfo> FetchShopInfos() {
			return m_dicShopInfos;
		}

		public Dictionary<int, DsItem> FetchItems() {
			return m_dicItems;
		}

		/// <summary>
		/// Uses the dictionary indexer directly, so a key that is absent throws
		/// KeyNotFoundException instead of returning null. For example, on a new character
		/// Item_Fetch(5) throws; use FetchItems().TryGetValue when the key may be missing.
		/// </summary>
		public DsItem Item_Fetch(int nKey) {
			return m_dicItems[nKey];
		}

		public Dictionary<int, DsPotion> FetchPotions() {
			return m_dicPotions;
		}

		public Dictionary<int, DsPet> FetchPets() {
			return m_dicPets;
		}

		public Dictionary<int, DsSkill> FetchSkills() {
			return m_dicSkills;
		}

		public Dictionary<int, DsMission> FetchMissions() {
			return m_dicMissions;
		}

		public Dictionary<int, DsMyShop> FetchMyShops() {
			return m_dicMyShops;
		}

		public Dictionary<int, DsPetSlot> FetchPetSlots() {
			return m_dicPetSlos;
		}

		public Dictionary<int, DsTutorial> FetchTutorials() {
			return m_dicTutorials;
		}

		public Dictionary<int, DsBaseMaterial> FetchBaseMaterials() {
			return m_dicBaseMaterials;
		}

		public Dictionary<int, DsDungeonBoss> FetchDungeonBosses() {
			return m_dicDungeonBosses;
		}

		public Dictionary<int, DsEnableAffect> FetchEnableAffects() {
			return m_dicEnableAffects;
		}
	}

	/// <summary>
	/// Per-boss record keyed inside DsCharacter's dungeon-boss dictionary. Only the level has
	/// accessors; the object id and tag fields have none in this class.
	/// </summary>
	[System.Serializable]
	public class DsDungeonBoss
	{
		private int col_Level;
		private string col__ObjectId_ = string.Empty;
		private string col__tag = string.Empty;

		public DsDungeonBoss()
		{
		}

		public int GetLevel() {
			return col_Level;
		}

		public void SetLevel(int nValue) {
			col_Level = nValue;
		}
		
		/// <summary>
		/// Factory equivalent to calling the parameterless constructor; the new boss starts at
		/// level 0.
		/// </summary>
		public static DsDungeonBoss Create()
		{
			return new DsDungeonBoss();
		}
	}

	/// <summary>
	/// Record held in DsCharacter's enable-affect dictionary. Its fields have no accessors in this
	/// class, so as shown they keep their defaults (0 and string.Empty).
	/// </summary>
	[System.Serializable]
	public class DsEnableAffect
	{
		private int col_Affect;
		private int col_Value;
		private string col__ObjectId_ = string.Empty;
		private string col__tag = string.Empty;

		public DsEnableAffect()
		{
		}
	}
	
	/// <summary>
	/// One inventory item, stored in DsCharacter's item dictionary. Besides scalar fields it owns
	/// four nested dictionaries for stats, options, jewels and socket properties.
	/// </summary>
	[System.Serializable]
	public class DsItem
	{
		/// <summary>
		/// ID is a long while the dictionary key in DsCharacter is an int, so the two are separate
		/// values and nothing here ties a key to this ID.
		/// </summary>
		private long col_ID;
		private int col_Kind;
		private int col_Owner;
		private int col_Level;
		private int col_EnchantLevel;
		private long col_Exp;
		private int col_Status;
		private long col_GetTime;
		/// <summary>
		/// New and locked flags both start false on a freshly built item.
		/// </summary>
		private bool col_isNew;
		private bool col_isLock;
		private int col_SocketChangeCount;
		private string col__ObjectId_ = string.Empty;
		private string col__tag = string.Empty;
		/// <summary>
		/// The nested dictionaries are created with the item and never reassigned here, so their
		/// getters never return null; values are doubles for stats and options and ints for socket
		/// properties.
		/// </summary>
		private Dictionary<int, double> m_dicStats = new Dictionary<int, double>();
		private Dictionary<int, double> m_dicOptions = new Dictionary<int, double>();
		private Dictionary<int, DsJewel> m_dicJewels = new Dictionary<int, DsJewel>();
		private Dictionary<int, int> m_dicSocketProps = new Dictionary<int, int>();

		public DsItem()
		{
		}

		public long GetID() {
			return col_ID;
		}

		public void SetID(long lValue) {
			col_ID = lValue;
		}

		public int GetKind() {
			return col_Kind;
		}

		public void SetKind(int nValue) {
			col_Kind = nValue;
		}

		public int GetOwner() {
			return col_Owner;
		}

		public void SetOwner(int nValue) {
			col_Owner = nValue;
		}

		public int GetLevel() {
			return col_Level;
		}

		public void SetLevel(int nValue) {
			col_Level = nValue;
		}

		public int GetEnchantLevel() {
			return col_EnchantLevel;
		}

		public void SetEnchantLevel(int nValue) {
			col_EnchantLevel = nValue;
		}

		public long GetExp() {
			return col_Exp;
		}

		/// <summary>
		/// Takes an int even though the field is a long. The argument is widened on assignment, so
		/// SetExp(5) makes GetExp return 5L, but values above 2,147,483,647 cannot be passed
		/// through this setter.
		/// </summary>
		public void SetExp(int nValue) {
			col_Exp = nValue;
		}

		public int GetStatus() {
			return col_Status;
		}

		public void SetStatus(int nValue) {
			col_Status = nValue;
		}

		public long GetGetTime() {
			return col_GetTime;
		}

		public void SetGetTime(long lValue) {
			col_GetTime = lValue;
		}

		public bool GetisNew() {
			return col_isNew;
		}

		public void SetisNew(bool bValue) {
			col_isNew = bValue;
		}

		public bool GetisLock() {
			return col_isLock;
		}

		public void SetisLock(bool bValue) {
			col_isLock = bValue;
		}

		public int GetSocketChangeCount() {
			return col_SocketChangeCount;
		}

		public void SetSocketChangeCount(int nValue) {
			col_SocketChangeCount = nValue;
		}
		
		/// <summary>
		/// Factory equivalent to new DsItem(); every numeric field starts at zero and every nested
		/// dictionary starts empty.
		/// </summary>
		public static DsItem Create()
		{
			return new DsItem();
		}

		/// <summary>
		/// Returns the live stats dictionary, so edits through it change the item itself.
		/// </summary>
		public Dictionary<int, double> GetStats() {
			return m_dicStats;
		}

		public Dictionary<int, double> GetOptions() {
			return m_dicOptions;
		}

		/// <summary>
		/// Jewels are keyed by int inside the item. DsJewel also carries its own socket index, and
		/// nothing here checks that the key and that index agree.
		/// </summary>
		public Dictionary<int, DsJewel> GetJewels() {
			return m_dicJewels;
		}

		/// <summary>
		/// Socket properties map an int key to an int value and are returned by reference like the
		/// other collections.
		/// </summary>
		public Dictionary<int, int> GetSocketProps() {
			return m_dicSocketProps;
		}
	}
	
	/// <summary>
	/// Jewel record nested inside DsItem. Only ID, socket index and input time have accessors;
	/// level and exp have none in this class.
	/// </summary>
	[System.Serializable]
	public class DsJewel
	{
		private long col_ID;
		private int col_Level;
		private int col_Exp;
		private int col_SocketIdx;
		private long col_InputTime;
		private string col__ObjectId_ = string.Empty;
		private string col__tag = string.Empty;
		private Dictionary<int, double> m_dicOptions = new Dictionary<int, double>();

		public DsJewel()
		{
		}

		public long GetID() {
			return col_ID;
		}

		public void SetID(long lValue) {
			col_ID = lValue;
		}

		public int GetSocketIdx() {
			return col_SocketIdx;
		}

		public void SetSocketIdx(int nValue) {
			col_SocketIdx = nValue;
		}

		public long GetInputTime() {
			return col_InputTime;
		}

		public void SetInputTime(long lValue) {
			col_InputTime = lValue;
		}
		
		/// <summary>
		/// Factory equivalent to the parameterless constructor; the jewel starts with an empty
		/// options dictionary.
		/// </summary>
		public static DsJewel Create()
		{
			return new DsJewel();
		}

		/// <summary>
		/// Returns the jewel's own live options dictionary, which is separate from the owning
		/// item's options.
		/// </summary>
		public Dictionary<int, double> GetOptions() {
			return m_dicOptions;
		}
	}
	
	/// <summary>
	/// One mailbox entry. Scalar fields describe the reward and its display state, and the reason
	/// string starts as string.Empty.
	/// </summary>
	[System.Serializable]
	public class DsMailABox
	{
		private int col_MailOwned;
		private int col_MailBoxOrderIndex;
		private int col_MailBoxType;
		private int col_MailBoxSource;
		private int col_RewardType;
		private int col_ItemIndex;
		private int col_Value;
		private bool col_IsMailNew;
		private string col__ObjectId_ = string.Empty;
		private string col_Reason = string.Empty;
		/// <summary>
		/// The remaining time is a plain int that this class never decrements; any countdown is the
		/// caller's job.
		/// </summary>
		private int col_RemainTime;
		private bool col_IsLock;
		private string col__tag = string.Empty;

		public DsMailABox()
		{
		}

		public int GetMailOwned() {
			return col_MailOwned;
		}

		public void SetMailOwned(int nValue) {
			col_MailOwned = nValue;
		}

		public int GetMailBoxOrderIndex() {
			return col_MailBoxOrderIndex;
		}

		public void SetMailBoxOrderIndex(int nValue) {
			col_MailBoxOrderIndex = nValue;
		}

		public int GetMailBoxType() {
			return col_MailBoxType;
		}

		public void SetMailBoxType(int nValue) {
			col_MailBoxType = nValue;
		}

		public int GetMailBoxSource() {
			return col_MailBoxSource;
		}

		public void SetMailBoxSource(int nValue) {
			col_MailBoxSource = nValue;
		}

		public int GetRewardType() {
			return col_RewardType;
		}

		public void SetRewardType(int nValue) {
			col_RewardType = nValue;
		}

		public int GetItemIndex() {
			return col_ItemIndex;
		}

		public void SetItemIndex(int nValue) {
			col_ItemIndex = nValue;
		}

		/// <summary>
		/// The reward amount is an int, so amounts above 2,147,483,647 cannot be stored in it.
		/// </summary>
		public int GetValue() {
			return col_Value;
		}

		public void SetValue(int nValue) {
			col_Value = nValue;
		}

		public bool GetIsMailNew() {
			return col_IsMailNew;
		}

		public void SetIsMailNew(bool bValue) {
			col_IsMailNew = bValue;
		}

		public string GetReason() {
			return col_Reason;
		}

		public void SetReason(string strValue) {
			col_Reason = strValue;
		}

		public int GetRemainTime() {
			return col_RemainTime;
		}

		public void SetRemainTime(int nValue) {
			col_RemainTime = nValue;
		}

		public bool GetIsLock() {
			return col_IsLock;
		}

		public void SetIsLock(bool bValue) {
			col_IsLock = bValue;
		}
		
		/// <summary>
		/// Factory equivalent to new DsMailABox(); the entry starts unlocked and not marked new.
		/// </summary>
		public static DsMailABox Create()
		{
			return new DsMailABox();
		}
	}
	
	/// <summary>
	/// Event record kept inside DsMailRewardInfo. Its fields have no accessors in this class, so as
	/// shown they keep their defaults.
	/// </summary>
	[System.Serializable]
	public class DsMailEvent
	{
		private int col_MailOwned;
		private int col_MailBoxType;
		private int col_MailBoxSource;
		private int col_RewardType;
		private int col_Value;
		private string col__ObjectId_ = string.Empty;
		private string col_Reason = string.Empty;
		private string col__tag = string.Empty;

		public DsMailEvent()
		{
		}
	}
	
	/// <summary>
	/// Groups reward fields with a dictionary of DsMailEvent records keyed by int.
	/// </summary>
	[System.Serializable]
	public class DsMailRewardInfo
	{
		private int col_MailOwned;
		private int col_MailBoxType;
		private int col_MailBoxSource;
		private int col_RewardType;
		private int col_Value;
		private string col__ObjectId_ = string.Empty;
		private string col_Key = string.Empty;
		private string col_Reason = string.Empty;
		private string col__tag = string.Empty;
		/// <summary>
		/// Declared public, unlike the other collections, so outside code can replace it;
		/// FetchMailEvents then returns whatever was assigned, null included.
		/// </summary>
		public Dictionary<int, DsMailEvent> m_dicMailEvents = new Dictionary<int, DsMailEvent>();

		public DsMailRewardInfo()
		{
		}

		/// <summary>
		/// Returns the same dictionary object as the public field, not a copy.
		/// </summary>
		public Dictionary<int, DsMailEvent> FetchMailEvents() {
			return m_dicMailEvents;
		}

		public DsMailRewardInfo FetchByKey(string strKey) {
			return this;
		}
	}
	
	/// <summary>
	/// Progress record for one mission, held in DsCharacter's mission dictionary by int key.
	/// </summary>
	[System.Serializable]
	public class DsMission
	{
		private int col_Step;
		private int col_Count;
		private bool col_IsReward;
		private string col__ObjectId_ = string.Empty;
		private string col__tag = string.Empty;

		public DsMission()
		{
		}

		public int GetStep() {
			return col_Step;
		}

		public void SetStep(int nValue) {
			col_Step = nValue;
		}

		/// <summary>
		/// The count is stored as given. Nothing here compares it with a target or advances the
		/// step.
		/// </summary>
		public int GetCount() {
			return col_Count;
		}

		public void SetCount(int nValue) {
			col_Count = nValue;
		}

		/// <summary>
		/// The reward flag is independent of step and count; setting it does not change either of
		/// them.
		/// </summary>
		public bool GetIsReward() {
			return col_IsReward;
		}

		public void SetIsReward(bool bValue) {
			col_IsReward = bValue;
		}
		
		/// <summary>
		/// Factory equivalent to new DsMission(); step and count start at 0 and the reward flag at
		/// false.
		/// </summary>
		public static DsMission Create()
		{
			return new DsMission();
		}
	}

	/// <summary>
	/// Per-shop record held in DsCharacter's my-shop dictionary. It has no Create factory, so
	/// callers construct it with new.
	/// </summary>
	[System.Serializable]
	public class DsMyShop
	{
		private int col_Level;
		private int col_StartTime;
		private string col__ObjectId_ = string.Empty;
		private string col__tag = string.Empty;

		public DsMyShop()
		{
		}

		public int GetLevel() {
			return col_Level;
		}

		public void SetLevel(int nValue) {
			col_Level = nValue;
		}

		/// <summary>
		/// Start time is an int, stored and returned unchanged with no conversion.
		/// </summary>
		public int GetStartTime() {
			return col_StartTime;
		}

		public void SetStartTime(int nValue) {
			col_StartTime = nValue;
		}
	}
}
