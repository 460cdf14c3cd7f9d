// Requests and replies of the game's protocol: dungeons, stages, scenarios and missions.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class ClearBossDungeonRepl : Extensible
	{
		public DungeonBossInfo boss_dungeon_info;
		public ErrorCode error_code;
		public bool mailbox_tab_new_0;
		public bool mailbox_tab_new_1;
		public bool mailbox_tab_new_2;
		public double remain_ticket;
		public bool remain_ticketSpecified;
		public List<DungeonRewardInfo> reward_infos = new List<DungeonRewardInfo>();
	}
	public class ClearBossDungeonReq : Extensible
	{
		public int boss_level;
		public int dungopn_index;
	}
	public class ClearDailyDungeonRepl : Extensible
	{
		public long add_enchant_stone;
		public bool add_enchant_stoneSpecified;
		public long add_rebirth_stone;
		public bool add_rebirth_stoneSpecified;
		public long enter_count_enchant_dungeon;
		public bool enter_count_enchant_dungeonSpecified;
		public long enter_count_rebirth_dungeon;
		public bool enter_count_rebirth_dungeonSpecified;
		public ErrorCode error_code;
		public bool has_entered_enchant_dungeon;
		public bool has_entered_enchant_dungeonSpecified;
		public bool has_entered_rebirth_dungeon;
		public bool has_entered_rebirth_dungeonSpecified;
		public bool mailbox_tab_new_0;
		public bool mailbox_tab_new_0Specified;
		public bool mailbox_tab_new_2;
		public bool mailbox_tab_new_2Specified;
		public long randombox_index;
		public long remain_enchant_stone;
		public long remain_rebirth_stone;
	}
	public class ClearDailyDungeonReq : Extensible
	{
		public long dg_index;
		public DungeonType dg_type;
		public long wave_count;
	}
	public class ClearDayDungeonRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ClearDayDungeonReq : Extensible { }
	public class ClearDungeonRepl : Extensible
	{
		public long add_ticket_count;
		public bool add_ticket_countSpecified;
		public ErrorCode error_code;
		public long remain_ticket_count;
		public bool remain_ticket_countSpecified;
	}
	public class ClearDungeonReq : Extensible
	{
		public long dungeon_id;
	}
	public class ClearTrialDungeonRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ClearTrialDungeonReq : Extensible
	{
		public bool is_clear;
	}
	public class CompleteScenarioRepl : Extensible
	{
		public long complete_scenario_id;
		public bool complete_scenario_idSpecified;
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
		public long remain_cash;
		public bool remain_cashSpecified;
	}
	public class EnterDailyDungeonReq : Extensible
	{
		public DungeonType dg_type;
	}
	public class EnterDayDungeonRepl : Extensible
	{
		public ErrorCode error_code;
	}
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
	public class EnterDungeonRepl : Extensible
	{
		public ErrorCode error_code;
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
	public class EnterTrialDungeonRepl : Extensible
	{
		public ErrorCode error_code;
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
		public int rermain_rebirth_stone;
		public bool rermain_rebirth_stoneSpecified;
		public byte today_jump_count;
		public bool today_jump_countSpecified;
	}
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
		public long exp;
		public bool expSpecified;
		public bool levelSpecified;
	}
	public class KillMonsterReq : Extensible
	{
		public int monster_index;
	}
	public class OpenScenarioRepl : Extensible
	{
		public ErrorCode error_code;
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
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
	public class RebirthRewardRepl : Extensible
	{
		public long add_coin;
		public long add_rebirth_exp;
		public long char_max_lv;
		public ErrorCode error_code;
		public bool mailbox_tap_new_1;
		public long pet_max_level;
		public long rebirth_exp;
		public bool rebirth_expSpecified;
		public long rebirth_floor;
		public long rebirth_level;
		public bool rebirth_levelSpecified;
		public bool rebirth_levelup;
		public bool rebirth_levelupSpecified;
		public long remain_cash;
		public bool remain_cashSpecified;
		public int remain_rebirth_stone;
		public bool remain_rebirth_stoneSpecified;
	}
	public class RebirthRewardReq : Extensible
	{
		public long character_uid;
		public bool double_coin;
	}
	public class ReceiveChapterRewardRepl : Extensible
	{
		public ErrorCode error_code;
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
	public class RewardDungeonReq : Extensible
	{
		public int count;
	}
	public class RewardMissionRepl : Extensible
	{
		public ErrorCode error_code;
		public bool mission_reward;
		public long missionIndex;
		public long reward_cash;
		public bool reward_cashSpecified;
		public long reward_gold;
		public bool reward_goldSpecified;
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
		public double remain_cash;
		public bool remain_cashSpecified;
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
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
}
