// Requests and replies of the game's protocol: dungeons, stages, scenarios and missions.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Every class here derives from protobuf-net's Extensible, which keeps wire fields that have
	/// no matching member so they are not lost on a read and rewrite. boss_dungeon_info and
	/// error_code are plain fields with no presence flag, so a fresh instance holds null and the
	/// enum's zero member. remain_ticket is the only member of this class with a presence flag.
	/// </summary>
	public class ClearBossDungeonRepl : Extensible
	{
		public DungeonBossInfo boss_dungeon_info;
		public ErrorCode error_code;
		public bool mailbox_tab_new_0;
		public bool mailbox_tab_new_1;
		public bool mailbox_tab_new_2;
		/// <summary>
		/// The setter raises remain_ticketSpecified on every assignment, including zero. For
		/// example, assigning 0 leaves _remain_ticket at 0 with the flag true, while a new instance
		/// also reads 0 but with the flag false. Nothing here lowers the flag again, so a caller
		/// that wants the value treated as unset must set remain_ticketSpecified to false itself.
		/// </summary>
		double _remain_ticket; public bool remain_ticketSpecified;
		public double remain_ticket { get { return _remain_ticket; } set { _remain_ticket = value; remain_ticketSpecified = true; } }
		/// <summary>
		/// Starts as an empty list, so reward_infos is never null on a fresh instance and callers
		/// can Add to it without a null check. Zero rewards are an empty list, not null.
		/// </summary>
		public List<DungeonRewardInfo> reward_infos = new List<DungeonRewardInfo>();
	}
	/// <summary>
	/// Both members are plain ints with no flag, so an untouched instance and one assigned 0 look
	/// the same.
	/// </summary>
	public class ClearBossDungeonReq : Extensible
	{
		public int boss_level;
		public int dungopn_index;
	}
	/// <summary>
	/// This class mixes flagged and plain members. The add_ stones, the enter counts, the
	/// has_entered flags and the two mailbox flags use the backing-field-plus-Specified pattern.
	/// enchantdglevel, rebirthdglevel, randombox_index and the remain_ stones are plain fields that
	/// report 0 on a fresh instance.
	/// </summary>
	public class ClearDailyDungeonRepl : Extensible
	{
		long _add_enchant_stone; public bool add_enchant_stoneSpecified;
		public long add_enchant_stone { get { return _add_enchant_stone; } set { _add_enchant_stone = value; add_enchant_stoneSpecified = true; } }
		long _add_rebirth_stone; public bool add_rebirth_stoneSpecified;
		public long add_rebirth_stone { get { return _add_rebirth_stone; } set { _add_rebirth_stone = value; add_rebirth_stoneSpecified = true; } }
		public int enchantdglevel;
		long _enter_count_enchant_dungeon; public bool enter_count_enchant_dungeonSpecified;
		public long enter_count_enchant_dungeon { get { return _enter_count_enchant_dungeon; } set { _enter_count_enchant_dungeon = value; enter_count_enchant_dungeonSpecified = true; } }
		long _enter_count_rebirth_dungeon; public bool enter_count_rebirth_dungeonSpecified;
		public long enter_count_rebirth_dungeon { get { return _enter_count_rebirth_dungeon; } set { _enter_count_rebirth_dungeon = value; enter_count_rebirth_dungeonSpecified = true; } }
		public ErrorCode error_code;
		/// <summary>
		/// For a bool the flag carries the most weight: false is also the default value, so
		/// has_entered_enchant_dungeonSpecified is the only thing that tells an explicit false from
		/// an unset one.
		/// </summary>
		bool _has_entered_enchant_dungeon; public bool has_entered_enchant_dungeonSpecified;
		public bool has_entered_enchant_dungeon { get { return _has_entered_enchant_dungeon; } set { _has_entered_enchant_dungeon = value; has_entered_enchant_dungeonSpecified = true; } }
		bool _has_entered_rebirth_dungeon; public bool has_entered_rebirth_dungeonSpecified;
		public bool has_entered_rebirth_dungeon { get { return _has_entered_rebirth_dungeon; } set { _has_entered_rebirth_dungeon = value; has_entered_rebirth_dungeonSpecified = true; } }
		bool _mailbox_tab_new_0; public bool mailbox_tab_new_0Specified;
		public bool mailbox_tab_new_0 { get { return _mailbox_tab_new_0; } set { _mailbox_tab_new_0 = value; mailbox_tab_new_0Specified = true; } }
		bool _mailbox_tab_new_2; public bool mailbox_tab_new_2Specified;
		public bool mailbox_tab_new_2 { get { return _mailbox_tab_new_2; } set { _mailbox_tab_new_2 = value; mailbox_tab_new_2Specified = true; } }
		public long randombox_index;
		public int rebirthdglevel;
		/// <summary>
		/// Unlike the flagged add_ counterparts above, the remain_ stone counts have no presence
		/// flag. A zero here cannot be told apart from a value that was never assigned.
		/// </summary>
		public long remain_enchant_stone;
		public long remain_rebirth_stone;
	}
	/// <summary>
	/// dg_type defaults to the zero member of DungeonType. stageclear defaults to false, and
	/// dg_index and wave_count default to 0.
	/// </summary>
	public class ClearDailyDungeonReq : Extensible
	{
		public long dg_index;
		public DungeonType dg_type;
		public bool stageclear;
		public long wave_count;
	}
	public class ClearDayDungeonRepl : Extensible
	{
		public ErrorCode error_code;
	}
	/// <summary>
	/// Has no members of its own; anything it carries on the wire is held by the Extensible base.
	/// </summary>
	public class ClearDayDungeonReq : Extensible { }
	/// <summary>
	/// Both counts here are flagged longs, whereas ClearBossDungeonRepl holds its remaining tickets
	/// as a flagged double.
	/// </summary>
	public class ClearDungeonRepl : Extensible
	{
		long _add_ticket_count; public bool add_ticket_countSpecified;
		public long add_ticket_count { get { return _add_ticket_count; } set { _add_ticket_count = value; add_ticket_countSpecified = true; } }
		public ErrorCode error_code;
		long _remain_ticket_count; public bool remain_ticket_countSpecified;
		public long remain_ticket_count { get { return _remain_ticket_count; } set { _remain_ticket_count = value; remain_ticket_countSpecified = true; } }
	}
	public class ClearDungeonReq : Extensible
	{
		/// <summary>
		/// dungeon_id is a long here but an int in EnterDungeonReq. A value above 2,147,483,647
		/// fits here but would need a narrowing cast to go into the enter request.
		/// </summary>
		public long dungeon_id;
	}
	/// <summary>
	/// getitems starts as an empty list. getmaterial and wallet are single references that stay
	/// null until assigned.
	/// </summary>
	public class ClearTrialDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		public List<ItemInfo> getitems = new List<ItemInfo>();
		public BaseMaterialInfo getmaterial;
		public WalletInfo wallet;
	}
	public class ClearTrialDungeonReq : Extensible
	{
		public bool is_clear;
	}
	public class CompleteScenarioRepl : Extensible
	{
		/// <summary>
		/// The completed scenario id is a flagged long, while CompleteScenarioReq.scenario_id is an
		/// int. Copying an id back into a request therefore needs an explicit cast, which wraps in
		/// an unchecked context once the value passes int.MaxValue.
		/// </summary>
		long _complete_scenario_id; public bool complete_scenario_idSpecified;
		public long complete_scenario_id { get { return _complete_scenario_id; } set { _complete_scenario_id = value; complete_scenario_idSpecified = true; } }
		public ErrorCode error_code;
	}
	public class CompleteScenarioReq : Extensible
	{
		public int scenario_id;
	}
	public class EnterBossDungeonRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class EnterBossDungeonReq : Extensible
	{
		public int boss_level;
	}
	public class EnterDailyDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		/// <summary>
		/// remain_cash is flagged, so a reply that leaves it unassigned can be told apart from one
		/// reporting 0 cash.
		/// </summary>
		long _remain_cash; public bool remain_cashSpecified;
		public long remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
	}
	public class EnterDailyDungeonReq : Extensible
	{
		public DungeonType dg_type;
	}
	public class EnterDayDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		/// <summary>
		/// Here wallet is a list of WalletInfo, whereas ClearTrialDungeonRepl and several others
		/// hold a single WalletInfo under a similar name.
		/// </summary>
		public List<WalletInfo> wallet = new List<WalletInfo>();
	}
	/// <summary>
	/// The three buff bools and buff_wallet share this layout with EnterDungeonReq,
	/// EnterTrialDungeonReq and EnterGoldDungeonReq. day and level default to the zero members of
	/// their enums.
	/// </summary>
	public class EnterDayDungeonReq : Extensible
	{
		public bool buff_1;
		public bool buff_2;
		public bool buff_3;
		public int buff_wallet;
		public DayoftheWeek day;
		public bool is_auto;
		public DungeonLevel level;
	}
	/// <summary>
	/// Both lists start empty, so r_list and wallets are non-null on a fresh instance.
	/// </summary>
	public class EnterDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		public List<InDungeonRewardInfo> r_list = new List<InDungeonRewardInfo>();
		public List<WalletInfo> wallets = new List<WalletInfo>();
	}
	public class EnterDungeonReq : Extensible
	{
		public bool buff_1;
		public bool buff_2;
		public bool buff_3;
		public int buff_wallet;
		public int dungeon_id;
		public bool is_auto;
	}
	/// <summary>
	/// is_gauge_use and remain_gauge are plain fields, so false and 0 are both their defaults and
	/// their assigned values.
	/// </summary>
	public class EnterTrialDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		public bool is_gauge_use;
		public long remain_gauge;
		public List<WalletInfo> wallets = new List<WalletInfo>();
	}
	public class EnterTrialDungeonReq : Extensible
	{
		public bool buff_1;
		public bool buff_2;
		public bool buff_3;
		public int buff_wallet;
		public int dungeon_id;
		public bool is_auto;
	}
	public class JumpStageFloorRepl : Extensible
	{
		public int current_stage_floor;
		public ErrorCode error_code;
		int _rermain_rebirth_stone; public bool rermain_rebirth_stoneSpecified;
		public int rermain_rebirth_stone { get { return _rermain_rebirth_stone; } set { _rermain_rebirth_stone = value; rermain_rebirth_stoneSpecified = true; } }
		/// <summary>
		/// today_jump_count is a byte, so it holds 0 to 255. Assigning an int needs an explicit
		/// cast; in an unchecked context 256 becomes 0 and 300 becomes 44.
		/// </summary>
		byte _today_jump_count; public bool today_jump_countSpecified;
		public byte today_jump_count { get { return _today_jump_count; } set { _today_jump_count = value; today_jump_countSpecified = true; } }
	}
	/// <summary>
	/// gold and pvp_attack_power are doubles, which keep whole numbers exact only up to
	/// 9,007,199,254,740,992. Past that, neighbouring integers round to the same value.
	/// </summary>
	public class JumpStageFloorReq : Extensible
	{
		public long character_exp;
		public double gold;
		public List<MissionInfo> missions = new List<MissionInfo>();
		public double pvp_attack_power;
		public int request_floor;
	}
	public class KillMonsterRepl : Extensible
	{
		public ErrorCode error_code;
		/// <summary>
		/// exp and level are both flagged, so a reply can set one without the other and a reader
		/// can check which arrived.
		/// </summary>
		long _exp; public bool expSpecified;
		public long exp { get { return _exp; } set { _exp = value; expSpecified = true; } }
		long _level; public bool levelSpecified;
		public long level { get { return _level; } set { _level = value; levelSpecified = true; } }
	}
	public class KillMonsterReq : Extensible
	{
		public int monster_index;
	}
	public class OpenScenarioRepl : Extensible
	{
		public ErrorCode error_code;
		/// <summary>
		/// scenarios starts as an empty list, never null.
		/// </summary>
		public List<ScenarioInfo> scenarios = new List<ScenarioInfo>();
	}
	public class OpenScenarioReq : Extensible
	{
		public int scenario_id;
	}
	public class PutInMissionRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PutInMissionReq : Extensible
	{
		/// <summary>
		/// Starts empty; the request sends as many MissionInfo entries as the caller adds, zero
		/// included.
		/// </summary>
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
	/// <summary>
	/// Five members are flagged: rebirth_exp, rebirth_level, rebirth_levelup, remain_cash and
	/// remain_rebirth_stone. The rest, including mailbox_tap_new_1, are plain. remain_rebirth_stone
	/// is an int here but a long in ClearDailyDungeonRepl.
	/// </summary>
	public class RebirthRewardRepl : Extensible
	{
		public long add_coin;
		public long add_rebirth_exp;
		public long char_max_lv;
		public ErrorCode error_code;
		public bool mailbox_tap_new_1;
		public long pet_max_level;
		long _rebirth_exp; public bool rebirth_expSpecified;
		public long rebirth_exp { get { return _rebirth_exp; } set { _rebirth_exp = value; rebirth_expSpecified = true; } }
		public long rebirth_floor;
		long _rebirth_level; public bool rebirth_levelSpecified;
		public long rebirth_level { get { return _rebirth_level; } set { _rebirth_level = value; rebirth_levelSpecified = true; } }
		bool _rebirth_levelup; public bool rebirth_levelupSpecified;
		public bool rebirth_levelup { get { return _rebirth_levelup; } set { _rebirth_levelup = value; rebirth_levelupSpecified = true; } }
		long _remain_cash; public bool remain_cashSpecified;
		public long remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
		int _remain_rebirth_stone; public bool remain_rebirth_stoneSpecified;
		public int remain_rebirth_stone { get { return _remain_rebirth_stone; } set { _remain_rebirth_stone = value; remain_rebirth_stoneSpecified = true; } }
	}
	public class RebirthRewardReq : Extensible
	{
		public long character_uid;
		public bool double_coin;
	}
	public class ReceiveChapterRewardRepl : Extensible
	{
		public ErrorCode error_code;
		public long remain_chapter_count;
		public WalletInfo wallet;
	}
	public class ReceiveChapterRewardReq : Extensible
	{
		public long chapter_id;
	}
	public class ReceiveWeekRewardRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ReceiveWeekRewardReq : Extensible
	{
		public RankType rtype;
	}
	/// <summary>
	/// count is a plain int that defaults to 0, and nothing in the class bounds it.
	/// </summary>
	public class RewardDungeonReq : Extensible
	{
		public int count;
	}
	/// <summary>
	/// reward_cash and reward_gold are flagged. mission_reward is a plain bool, and reward_potion
	/// is null until set.
	/// </summary>
	public class RewardMissionRepl : Extensible
	{
		public ErrorCode error_code;
		public long missionIndex;
		public bool mission_reward;
		long _reward_cash; public bool reward_cashSpecified;
		public long reward_cash { get { return _reward_cash; } set { _reward_cash = value; reward_cashSpecified = true; } }
		long _reward_gold; public bool reward_goldSpecified;
		public long reward_gold { get { return _reward_gold; } set { _reward_gold = value; reward_goldSpecified = true; } }
		public PotionInfo reward_potion;
	}
	public class RewardMissionReq : Extensible
	{
		public long missionIndex;
	}
	public class RewardScenarioRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class RewardScenarioReq : Extensible
	{
		public int scenario_id;
	}
	public class RisenRepl : Extensible
	{
		public ErrorCode error_code;
		/// <summary>
		/// remain_cash is a double here but a long in EnterDailyDungeonRepl and RebirthRewardRepl,
		/// so moving a value between them needs a conversion.
		/// </summary>
		double _remain_cash; public bool remain_cashSpecified;
		public double remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
	}
	public class RisenReq : Extensible
	{
		public RisenMode mode;
	}
	public class SyncDailyMissionsRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class SyncDailyMissionsReq : Extensible
	{
		public long character_uid;
		/// <summary>
		/// missions starts empty; character_uid is a plain long that defaults to 0.
		/// </summary>
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
}
