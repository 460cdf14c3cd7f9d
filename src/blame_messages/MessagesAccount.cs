// Requests and replies of the game's protocol: login, characters, tutorials, attendance and cheats.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Every message here derives from ProtoBuf's Extensible, which keeps wire fields the class
	/// does not declare. This reply returns the updated attendance entry and three mailbox tab
	/// flags.
	/// </summary>
	public class AttendanceRewardRepl : Extensible
	{
		public AttendInfo attend_info;
		public ErrorCode error_code;
		public bool mailbox_tab_new_0;
		public bool mailbox_tab_new_1;
		public bool mailbox_tab_new_2;
	}
	/// <summary>
	/// attend_index picks the attendance entry to reward.
	/// </summary>
	public class AttendanceRewardReq : Extensible
	{
		public long attend_index;
	}
	/// <summary>
	/// Carries only an error code, as does BroadCastDuplicatedLogInRepl.
	/// </summary>
	public class BroadCastBannedUserLogOutRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class BroadCastChangePublicRepl : Extensible
	{
		public bool is_public;
	}
	public class BroadCastDuplicatedLogInRepl : Extensible
	{
		public ErrorCode error_code;
	}
	/// <summary>
	/// The maintenance and intro-skip broadcasts declare no fields, so receiving the message is the
	/// whole signal.
	/// </summary>
	public class BroadCastMaintenanceRepl : Extensible { }
	public class BroadCastPcIntroSkipRepl : Extensible { }
	/// <summary>
	/// total_cash and total_coin set their Specified flags on assignment, so an unset total can be
	/// told apart from 0.
	/// </summary>
	public class BroadCastRestApiCashRepl : Extensible
	{
		long _total_cash; public bool total_cashSpecified;
		public long total_cash { get { return _total_cash; } set { _total_cash = value; total_cashSpecified = true; } }
	}
	public class BroadCastRestApiCoinRepl : Extensible
	{
		long _total_coin; public bool total_coinSpecified;
		public long total_coin { get { return _total_coin; } set { _total_coin = value; total_coinSpecified = true; } }
	}
	/// <summary>
	/// ChangePublicReq sends is_public and this reply reports only an error code;
	/// BroadCastChangePublicRepl is the message that carries the flag.
	/// </summary>
	public class ChangePublicRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ChangePublicReq : Extensible
	{
		public bool is_public;
	}
	/// <summary>
	/// ChangeStanceReq sends the new StanceType; this reply carries only an error code.
	/// </summary>
	public class ChangeStanceRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ChangeStanceReq : Extensible
	{
		public StanceType stancetype;
	}
	/// <summary>
	/// Cheat replies carry only an error code.
	/// </summary>
	public class CheatEraseIDRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class CheatExpRepl : Extensible
	{
		public ErrorCode error_code;
	}
	/// <summary>
	/// Returns bingo missions, missions, a reward count and the attendance status; both lists start
	/// empty.
	/// </summary>
	public class CheckAttendanceRepl : Extensible
	{
		public List<BingoMissionInfo> bingomissions = new List<BingoMissionInfo>();
		public ErrorCode error_code;
		public List<MissionInfo> missions = new List<MissionInfo>();
		public long reward_count;
		public AttendanceStatus status;
	}
	public class CheckAttendanceReq : Extensible { }
	public class CheckUserModulatedDataReq : Extensible
	{
		public double data_value;
	}
	/// <summary>
	/// Returns the new character, the first pet index and the starting potions. start_cash has a
	/// Specified flag, so an absent value differs from 0.
	/// </summary>
	public class CreateCharacterRepl : Extensible
	{
		public CharacterInfo character;
		public ErrorCode error_code;
		public long first_pet_index;
		public List<PotionInfo> potions = new List<PotionInfo>();
		long _start_cash; public bool start_cashSpecified;
		public long start_cash { get { return _start_cash; } set { _start_cash = value; start_cashSpecified = true; } }
	}
	public class CreateCharacterReq : Extensible
	{
		public CharacterClass attrclass;
		public string name;
	}
	public class DeleteCharacterRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class DeleteCharacterReq : Extensible
	{
		public long character_uid;
	}
	/// <summary>
	/// userinfo is a full CharacterInfo, requested by name through GetUserInfoReq.
	/// </summary>
	public class GetUserInfoRepl : Extensible
	{
		public ErrorCode error_code;
		public CharacterInfo userinfo;
	}
	/// <summary>
	/// Looks up a character by name rather than by uid.
	/// </summary>
	public class GetUserInfoReq : Extensible
	{
		public string name;
	}
	/// <summary>
	/// Carries attendance entries and dungeon entry state. attend_new and the two enter counts have
	/// Specified flags, which read false until those values are assigned.
	/// </summary>
	public class HeartBeatRepl : Extensible
	{
		public List<AttendInfo> attend_infos = new List<AttendInfo>();
		bool _attend_new; public bool attend_newSpecified;
		public bool attend_new { get { return _attend_new; } set { _attend_new = value; attend_newSpecified = true; } }
		long _enchantdg_enter_count; public bool enchantdg_enter_countSpecified;
		public long enchantdg_enter_count { get { return _enchantdg_enter_count; } set { _enchantdg_enter_count = value; enchantdg_enter_countSpecified = true; } }
		public ErrorCode error_code;
		public bool has_entered_enchant_dungeon;
		public bool has_entered_rebirth_dungeon;
		long _rebirthdg_enter_count; public bool rebirthdg_enter_countSpecified;
		public long rebirthdg_enter_count { get { return _rebirthdg_enter_count; } set { _rebirthdg_enter_count = value; rebirthdg_enter_countSpecified = true; } }
	}
	/// <summary>
	/// Declares no fields.
	/// </summary>
	public class HeartBeatReq : Extensible { }
	public class LogOutRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class LogOutReq : Extensible { }
	/// <summary>
	/// cash, current_time and select_character each set their Specified flag on assignment;
	/// characters holds a list of CharacterInfo.
	/// </summary>
	public class LoginRepl : Extensible
	{
		long _cash; public bool cashSpecified;
		public long cash { get { return _cash; } set { _cash = value; cashSpecified = true; } }
		public List<CharacterInfo> characters = new List<CharacterInfo>();
		long _current_time; public bool current_timeSpecified;
		public long current_time { get { return _current_time; } set { _current_time = value; current_timeSpecified = true; } }
		public ErrorCode error_code;
		long _select_character; public bool select_characterSpecified;
		public long select_character { get { return _select_character; } set { _select_character = value; select_characterSpecified = true; } }
	}
	/// <summary>
	/// All five fields are strings, including client_version.
	/// </summary>
	public class LoginReq : Extensible
	{
		public string changed_id;
		public string client_version;
		public string id;
		public string market_type;
		public string user_mail;
	}
	/// <summary>
	/// exp and remain_skill_point have Specified flags, while level and the other point totals do
	/// not.
	/// </summary>
	public class PlayerLevelUpRepl : Extensible
	{
		public ErrorCode error_code;
		long _exp; public bool expSpecified;
		public long exp { get { return _exp; } set { _exp = value; expSpecified = true; } }
		public long level;
		public long my_skill_point;
		long _remain_skill_point; public bool remain_skill_pointSpecified;
		public long remain_skill_point { get { return _remain_skill_point; } set { _remain_skill_point = value; remain_skill_pointSpecified = true; } }
		public long total_skill_point;
	}
	/// <summary>
	/// gain_exp is a float, while the reply's exp and CharacterInfo.exp are long.
	/// </summary>
	public class PlayerLevelUpReq : Extensible
	{
		public long character_uid;
		public float gain_exp;
	}
	/// <summary>
	/// current_stage and max_stage set Specified flags; stage_select_state uses the same
	/// NextStageState type as the request.
	/// </summary>
	public class PutInCharacterInfoRepl : Extensible
	{
		long _current_stage; public bool current_stageSpecified;
		public long current_stage { get { return _current_stage; } set { _current_stage = value; current_stageSpecified = true; } }
		public ErrorCode error_code;
		long _max_stage; public bool max_stageSpecified;
		public long max_stage { get { return _max_stage; } set { _max_stage = value; max_stageSpecified = true; } }
		public NextStageState stage_select_state;
	}
	/// <summary>
	/// Numeric types differ from CharacterInfo: pi_max_rebirthtimes and rebirthtimes are uint
	/// rather than int, and the play times are float rather than long, so values must be converted
	/// when the request is filled.
	/// </summary>
	public class PutInCharacterInfoReq : Extensible
	{
		public long character_exp;
		public long character_uid;
		public double gold;
		public List<MissionInfo> missions = new List<MissionInfo>();
		public double pi_gaingold;
		public long pi_killmonster;
		public int pi_max_floor;
		public double pi_max_gaingold;
		public uint pi_max_rebirthtimes;
		public float pi_playtime;
		public long pi_total_killmonster;
		public float pi_total_playtime;
		public double pvp_attack_power;
		public uint rebirthtimes;
		public NextStageState stage_select_state;
	}
	/// <summary>
	/// Largest reply: the selected CharacterInfo plus pets, pet slots, potions, skills, missions,
	/// shop data and tutorials. The two can_enter flags, the two enter counts, is_new_day and
	/// remain_pvp_ticket_count set Specified flags on assignment, and every list starts empty.
	/// </summary>
	public class SelectCharacterRepl : Extensible
	{
		public List<AttendInfo> attend_infos = new List<AttendInfo>();
		bool _can_enter_enchant_dungeon; public bool can_enter_enchant_dungeonSpecified;
		public bool can_enter_enchant_dungeon { get { return _can_enter_enchant_dungeon; } set { _can_enter_enchant_dungeon = value; can_enter_enchant_dungeonSpecified = true; } }
		bool _can_enter_rebirth_dungeon; public bool can_enter_rebirth_dungeonSpecified;
		public bool can_enter_rebirth_dungeon { get { return _can_enter_rebirth_dungeon; } set { _can_enter_rebirth_dungeon = value; can_enter_rebirth_dungeonSpecified = true; } }
		public long current_stance;
		long _enter_count_enchant_dg; public bool enter_count_enchant_dgSpecified;
		public long enter_count_enchant_dg { get { return _enter_count_enchant_dg; } set { _enter_count_enchant_dg = value; enter_count_enchant_dgSpecified = true; } }
		long _enter_count_rebirth_dg; public bool enter_count_rebirth_dgSpecified;
		public long enter_count_rebirth_dg { get { return _enter_count_rebirth_dg; } set { _enter_count_rebirth_dg = value; enter_count_rebirth_dgSpecified = true; } }
		public ErrorCode error_code;
		public bool finish_pvp_ticket_charge;
		public HotTimeInfo hottime_info;
		bool _is_new_day; public bool is_new_daySpecified;
		public bool is_new_day { get { return _is_new_day; } set { _is_new_day = value; is_new_daySpecified = true; } }
		public bool mailbox_tab_new_0;
		public bool mailbox_tab_new_1;
		public bool mailbox_tab_new_2;
		public List<MissionInfo> missions = new List<MissionInfo>();
		public long my_total_skillpoint;
		public List<PetInfo> mypets = new List<PetInfo>();
		public List<MyShopInfo> myshop = new List<MyShopInfo>();
		public List<PetSlotInfo> pet_slot_infos = new List<PetSlotInfo>();
		public List<PotionInfo> potions = new List<PotionInfo>();
		public List<ShopPurchasedInfo> purchased_shop_timeinfo = new List<ShopPurchasedInfo>();
		public long pvp_ticket_charge_finish_time;
		public long remain_cash;
		long _remain_pvp_ticket_count; public bool remain_pvp_ticket_countSpecified;
		public long remain_pvp_ticket_count { get { return _remain_pvp_ticket_count; } set { _remain_pvp_ticket_count = value; remain_pvp_ticket_countSpecified = true; } }
		public CharacterInfo select_character;
		public List<SkillInfo> skills = new List<SkillInfo>();
		public bool tutorial_is_complete;
		public List<TutorialInfo> tutorials = new List<TutorialInfo>();
	}
	/// <summary>
	/// Selects by character_uid, as DeleteCharacterReq does.
	/// </summary>
	public class SelectCharacterReq : Extensible
	{
		public long character_uid;
	}
	/// <summary>
	/// add_gold has a Specified flag, so a reply without gold differs from one granting 0.
	/// </summary>
	public class SetFinishTutorialRepl : Extensible
	{
		double _add_gold; public bool add_goldSpecified;
		public double add_gold { get { return _add_gold; } set { _add_gold = value; add_goldSpecified = true; } }
		public ErrorCode error_code;
		public List<BaseMaterialInfo> materials = new List<BaseMaterialInfo>();
		public List<TutorialInfo> tutorial_result_info = new List<TutorialInfo>();
	}
	/// <summary>
	/// Names the finished tutorial by TutorialType only, while SetTutorialReq sends a whole
	/// TutorialInfo.
	/// </summary>
	public class SetFinishTutorialReq : Extensible
	{
		public TutorialType type;
	}
	public class SetTutorialRepl : Extensible
	{
		public ErrorCode error_code;
		public List<TutorialInfo> tutorial_result_info = new List<TutorialInfo>();
	}
	public class SetTutorialReq : Extensible
	{
		public TutorialInfo tutorial_req;
	}
	/// <summary>
	/// Returns only an error code and shop purchase timers as ShopPurchasedInfo.
	/// </summary>
	public class SimpleCharacterInfoRepl : Extensible
	{
		public ErrorCode error_code;
		public List<ShopPurchasedInfo> shop_init_info = new List<ShopPurchasedInfo>();
	}
	/// <summary>
	/// Play times are doubles here but floats in PutInCharacterInfoReq.
	/// </summary>
	public class SimpleCharacterInfoReq : Extensible
	{
		public long character_exp;
		public long character_level;
		public long character_uid;
		public List<PetInfo> petinfo = new List<PetInfo>();
		public double pi_gaingold;
		public long pi_killmonster;
		public double pi_max_gaingold;
		public double pi_playtime;
		public long pi_total_killmonster;
		public double pi_total_playtime;
		public int skillpoint_1;
		public double total_gold;
		public List<PotionInfo> using_potion_info = new List<PotionInfo>();
	}
	/// <summary>
	/// result_skip sets result_skipSpecified on assignment; tutorials returns the resulting
	/// tutorial states.
	/// </summary>
	public class SkipTutorialRepl : Extensible
	{
		public ErrorCode error_code;
		bool _result_skip; public bool result_skipSpecified;
		public bool result_skip { get { return _result_skip; } set { _result_skip = value; result_skipSpecified = true; } }
		public List<TutorialInfo> tutorials = new List<TutorialInfo>();
	}
	public class SkipTutorialReq : Extensible
	{
		public bool is_skip;
	}
}
