// Requests and replies of the game's protocol: PvP, free fight, raids, multiplay and rankings.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// The Extensible base keeps unmatched wire fields for each message class in this file. killer
	/// and victim are strings that stay null until assigned.
	/// </summary>
	public class BroadCastFreeFightKillRepl : Extensible
	{
		public string killer;
		public string victim;
	}
	public class BroadCastHotTimeRepl : Extensible
	{
		public HotTimeInfo hottime_info;
	}
	public class BroadCastNpcFuryRepl : Extensible
	{
		public RaidBossStatus boss_status;
	}
	/// <summary>
	/// This carries four counters for each side, prefixed win_ and lose_. Nothing in the class
	/// keeps them consistent with each other, and loser is the only name member.
	/// </summary>
	public class BroadCastPvpResultRepl : Extensible
	{
		public long lose_lose_count;
		public long lose_stack_point;
		public long lose_streak;
		public long lose_win_count;
		public string loser;
		public long win_lose_count;
		public long win_stack_point;
		public long win_streak;
		public long win_win_count;
	}
	public class BroadCastRaidResultRepl : Extensible
	{
		public ItemInfo getitem;
		public BaseMaterialInfo getmaterial;
		/// <summary>
		/// rdi starts empty; each ObjectDamageInfo entry pairs an obj_id with a damage amount.
		/// </summary>
		public List<ObjectDamageInfo> rdi = new List<ObjectDamageInfo>();
		public WalletInfo wallet;
	}
	public class BroadCastReviveRepl : Extensible
	{
		public long object_id;
		public Vec3 pos;
	}
	public class BroadCastUpdateMultiPartyRepl : Extensible
	{
		public List<string> deleted_member_name = new List<string>();
		public List<MultiMemberInfo> new_members = new List<MultiMemberInfo>();
	}
	/// <summary>
	/// normal_attack_type and skill_code are longs here but ints in PcAttackReq, so copying from
	/// the request widens without loss. remain_fury_gauge is the only flagged member.
	/// </summary>
	public class BroadcastAttackRepl : Extensible
	{
		public Vec3 new_pos;
		public long normal_attack_type;
		public long object_id;
		public Vec3 pos;
		int _remain_fury_gauge; public bool remain_fury_gaugeSpecified;
		public int remain_fury_gauge { get { return _remain_fury_gauge; } set { _remain_fury_gauge = value; remain_fury_gaugeSpecified = true; } }
		public double remain_hp;
		public long skill_code;
		public int special_attack_type;
		public List<AffectedTargetInfo> targets = new List<AffectedTargetInfo>();
	}
	/// <summary>
	/// This class and BroadcastEndMultiRepl have no members of their own.
	/// </summary>
	public class BroadcastCompleteMultiLoadRepl : Extensible { }
	public class BroadcastEndMultiRepl : Extensible { }
	public class BroadcastMoveRepl : Extensible
	{
		public Vec3 current_pos;
		public Vec3 direction;
		public Vec3 end_pos;
		public long object_id;
		public float speed;
		/// <summary>
		/// type is a byte here but an int in PcMoveReq. Carrying a request value of 300 across
		/// needs an explicit cast, which gives 44 in an unchecked context.
		/// </summary>
		public byte type;
	}
	public class BroadcastPutObjectsRepl : Extensible
	{
		/// <summary>
		/// pcs starts as an empty list of PcObjectInfo.
		/// </summary>
		public List<PcObjectInfo> pcs = new List<PcObjectInfo>();
	}
	public class CancelInvitePvpRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class CancelInvitePvpReq : Extensible { }
	public class CompleteMultiLoadRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class CompleteMultiLoadReq : Extensible { }
	public class ConfirmRaidMessageRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ConfirmRaidMessageReq : Extensible
	{
		/// <summary>
		/// invitation_key defaults to null; InviteRaidMessageRepl carries a field of the same name.
		/// </summary>
		public string invitation_key;
	}
	public class CreateMultiRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class CreateMultiReq : Extensible
	{
		public int dungeon_uid;
		public bool is_public;
	}
	public class ExitMultiRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ExitMultiReq : Extensible { }
	/// <summary>
	/// This has the same members and types as PvpInfoRepl, with daypoint as its only flagged
	/// member.
	/// </summary>
	public class FreeFightInfoRepl : Extensible
	{
		public int current_rank;
		public int current_rank_friend;
		long _daypoint; public bool daypointSpecified;
		public long daypoint { get { return _daypoint; } set { _daypoint = value; daypointSpecified = true; } }
		public long dayrewardstep;
		public ErrorCode error_code;
		public bool is_week_reward;
		public int score;
	}
	public class FreeFightInfoReq : Extensible { }
	public class FreeFightResultRepl : Extensible
	{
		public int score;
	}
	public class Get4v4PvpHighRankersRepl : Extensible
	{
		public ErrorCode error_code;
		public LeaderBoardInfo my_rank;
		public List<LeaderBoardInfo> rankers = new List<LeaderBoardInfo>();
	}
	public class Get4v4PvpHighRankersReq : Extensible
	{
		/// <summary>
		/// top_rank_index is a plain long that defaults to 0.
		/// </summary>
		public long top_rank_index;
	}
	public class InvitePvpRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class InvitePvpReq : Extensible
	{
		public long guest_object_id;
		public long host_object_id;
	}
	public class InviteRaidMessageRepl : Extensible
	{
		/// <summary>
		/// The property raises chat_channelSpecified even when assigned null, so the flag records
		/// that a value was assigned, not that a non-null string is present.
		/// </summary>
		string _chat_channel; public bool chat_channelSpecified;
		public string chat_channel { get { return _chat_channel; } set { _chat_channel = value; chat_channelSpecified = true; } }
		public int dungeon_uid;
		public string invitation_key;
		public string inviter_name;
	}
	public class InviteRaidMessageResultRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class InviteRaidRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class InviteRaidReq : Extensible
	{
		public string invitee_name;
	}
	public class InviteResultPvpRepl : Extensible
	{
		public ErrorCode error_code;
	}
	/// <summary>
	/// result is a plain bool, so a refusal (false) and an unassigned result read the same.
	/// </summary>
	public class InviteResultPvpReq : Extensible
	{
		public long guest_object_id;
		public long host_object_id;
		public bool result;
	}
	public class JoinMultiRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class JoinMultiReq : Extensible
	{
		public int dungeon_uid;
		public MultiMode mode;
	}
	/// <summary>
	/// All three of remain_pvp_ticket, ticket_charge_finish_time and total_cash are flagged here.
	/// </summary>
	public class Load4v4PvpCompleteRepl : Extensible
	{
		public ErrorCode error_code;
		int _remain_pvp_ticket; public bool remain_pvp_ticketSpecified;
		public int remain_pvp_ticket { get { return _remain_pvp_ticket; } set { _remain_pvp_ticket = value; remain_pvp_ticketSpecified = true; } }
		long _ticket_charge_finish_time; public bool ticket_charge_finish_timeSpecified;
		public long ticket_charge_finish_time { get { return _ticket_charge_finish_time; } set { _ticket_charge_finish_time = value; ticket_charge_finish_timeSpecified = true; } }
		double _total_cash; public bool total_cashSpecified;
		public double total_cash { get { return _total_cash; } set { _total_cash = value; total_cashSpecified = true; } }
	}
	public class Load4v4PvpCompleteReq : Extensible
	{
		public bool enter_by_cash;
	}
	public class Matching4v4PvpRepl : Extensible
	{
		public string challenger_name;
		public ErrorCode error_code;
		bool _finish_charge; public bool finish_chargeSpecified;
		public bool finish_charge { get { return _finish_charge; } set { _finish_charge = value; finish_chargeSpecified = true; } }
		public long my_drawcount;
		public long my_losecount;
		public long my_maxrank;
		public long my_pvpscore;
		public long my_rank;
		public long my_wincount;
		int _remain_pvp_ticket; public bool remain_pvp_ticketSpecified;
		public int remain_pvp_ticket { get { return _remain_pvp_ticket; } set { _remain_pvp_ticket = value; remain_pvp_ticketSpecified = true; } }
		/// <summary>
		/// ticket_charge_finish_time is plain here but flagged in Load4v4PvpCompleteRepl, so this
		/// one cannot report that it was left unset.
		/// </summary>
		public long ticket_charge_finish_time;
		public List<PvpRankerInfo> top_rankers = new List<PvpRankerInfo>();
	}
	public class Matching4v4PvpReq : Extensible { }
	public class NpcControllerRepl : Extensible
	{
		public ErrorCode error_code;
		public string order_name;
		/// <summary>
		/// patterns starts empty; order_name is null until assigned.
		/// </summary>
		public List<NpcPatternInfo> patterns = new List<NpcPatternInfo>();
	}
	public class PcAttackRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PcAttackReq : Extensible
	{
		public Vec3 new_pos;
		public int normal_attack_type;
		public long object_id;
		public Vec3 pos;
		public int skill_code;
		public int special_attack_type;
		/// <summary>
		/// targets starts empty, so an attack with no affected targets sends zero entries rather
		/// than null.
		/// </summary>
		public List<AffectedTargetInfo> targets = new List<AffectedTargetInfo>();
	}
	public class PcIntroSkipReq : Extensible
	{
		public long object_id;
	}
	public class PcMoveRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PcMoveReq : Extensible
	{
		public Vec3 current_pos;
		public Vec3 direction;
		public Vec3 end_pos;
		public long object_id;
		/// <summary>
		/// speed is a float and type an int here.
		/// </summary>
		public float speed;
		public int type;
	}
	public class PcReviveReq : Extensible
	{
		public bool is_cash;
		public long object_id;
	}
	/// <summary>
	/// All six lists start empty, and the class does not keep the my_ and pvp_player_ lists in step
	/// with each other.
	/// </summary>
	public class Pick4v4PvpPlayerRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetInfo> my_pets = new List<PetInfo>();
		public List<PetSlotInfo> pet_slot_infos = new List<PetSlotInfo>();
		public List<PetSlotInfo> pvp_player_pet_slot_infos = new List<PetSlotInfo>();
		public List<PetInfo> pvp_player_pets = new List<PetInfo>();
		public List<SkillInfo> pvp_player_skills = new List<SkillInfo>();
		public List<MyShopInfo> pvp_player_stats = new List<MyShopInfo>();
	}
	public class Pick4v4PvpPlayerReq : Extensible
	{
		public long character_exp;
		public long character_uid;
		public double gold;
		public List<MissionInfo> missions = new List<MissionInfo>();
		/// <summary>
		/// other_name is null until set, and missions starts empty.
		/// </summary>
		public string other_name;
	}
	/// <summary>
	/// This mirrors FreeFightInfoRepl member for member, including the flagged daypoint.
	/// </summary>
	public class PvpInfoRepl : Extensible
	{
		public int current_rank;
		public int current_rank_friend;
		long _daypoint; public bool daypointSpecified;
		public long daypoint { get { return _daypoint; } set { _daypoint = value; daypointSpecified = true; } }
		public long dayrewardstep;
		public ErrorCode error_code;
		public bool is_week_reward;
		public int score;
	}
	public class PvpInfoReq : Extensible { }
	public class PvpRankRewardRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PvpRankRewardReq : Extensible { }
	public class RankingListRepl : Extensible { }
	public class ReceiveInviteCancelPvpRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ReceiveInvitePvpRepl : Extensible
	{
		public string name;
		public long object_id;
	}
	public class ReceiveMultiDayRewardRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ReceiveMultiDayRewardReq : Extensible
	{
		public MultiMode multimode;
	}
	public class Result4v4PvpRepl : Extensible
	{
		public long draw_count;
		public ErrorCode error_code;
		public long lose_count;
		public long my_pvp_point;
		public long my_pvp_score;
		public long my_rank;
		public double my_rank_percentage;
		public double other_attack_power;
		public string other_name;
		public long other_pvp_score;
		/// <summary>
		/// reward_potion is a list here, while RewardMissionRepl holds a single PotionInfo under
		/// the same name.
		/// </summary>
		public List<PotionInfo> reward_potion = new List<PotionInfo>();
		public long win_count;
		public PvpResultState win_state;
	}
	public class Result4v4PvpReq : Extensible
	{
		/// <summary>
		/// ateam_count and bteam_count are independent lists of int, and nothing requires them to
		/// have equal lengths.
		/// </summary>
		public List<int> ateam_count = new List<int>();
		public List<int> bteam_count = new List<int>();
		public string pvp_player_name;
	}
	public class StageRankingListRepl : Extensible
	{
		/// <summary>
		/// cur_group_rankers and grade_ranks both start empty.
		/// </summary>
		public List<RankerInfo> cur_group_rankers = new List<RankerInfo>();
		public ErrorCode error_code;
		public List<RankGradeInfo> grade_ranks = new List<RankGradeInfo>();
	}
	public class StageRankingListReq : Extensible
	{
		public long character_uid;
	}
	public class StartMultiRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class StartMultiReq : Extensible { }
	/// <summary>
	/// This class does not derive from Extensible, so it has no store for unmatched wire fields.
	/// Nothing keeps hp at or below max_hp.
	/// </summary>
	public class PcObjectInfo
	{
		public long object_id;
		public string name;
		public long hp;
		public long max_hp;
		public int stance;
		public Vec3 start_pos;
	}
	/// <summary>
	/// This is also a plain class: a long object id paired with a long damage amount.
	/// </summary>
	public class ObjectDamageInfo
	{
		public long obj_id;
		public long damage;
	}
	public class NpcPatternInfo
	{
		/// <summary>
		/// obj_id is flagged, while page_index and battle_status are plain longs.
		/// </summary>
		long _obj_id; public bool obj_idSpecified;
		public long obj_id { get { return _obj_id; } set { _obj_id = value; obj_idSpecified = true; } }
		public long page_index;
		/// <summary>
		/// nodes starts as an empty list of Node.
		/// </summary>
		public List<Node> nodes = new List<Node>();
		public long battle_status;
	}
	public class AffectedTargetInfo
	{
		public long object_id;
		public Vec3 current_pos;
		public Vec3 new_pos;
		public long damage;
		public long status;
		public StatusEffect status_effect;
		/// <summary>
		/// remain_hp is a double here even though PcObjectInfo keeps hp as a long.
		/// extra_affected_value2 is a float, while the other two extra_affected_ members are ints.
		/// </summary>
		public double remain_hp;
		/// <summary>
		/// buff_list starts empty, so a target without buffs sends zero entries rather than null.
		/// </summary>
		public List<long> buff_list = new List<long>();
		public int extra_affected_code;
		public int extra_affected_value;
		public float extra_affected_value2;
	}
}
