// Requests and replies of the game's protocol: PvP, free fight, raids, multiplay and rankings.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class BroadCastFreeFightKillRepl : Extensible
	{
		public string killer;
		public string victim;
	}
	public class BroadCastHotTimeRepl : Extensible
	{
		public HotTimeInfo hottime_info;
	}
	public class BroadCastNpcFuryRepl : Extensible { }
	public class BroadCastPvpResultRepl : Extensible
	{
		public long lose_lose_count;
		public long lose_stack_point;
		public long lose_streak;
		public long lose_win_count;
		public long win_lose_count;
		public long win_stack_point;
		public long win_streak;
		public long win_win_count;
	}
	public class BroadCastRaidResultRepl : Extensible
	{
		public ItemInfo getitem;
	}
	public class BroadCastReviveRepl : Extensible { }
	public class BroadCastUpdateMultiPartyRepl : Extensible
	{
		public List<MultiMemberInfo> new_members = new List<MultiMemberInfo>();
	}
	public class BroadcastAttackRepl : Extensible
	{
		public Vec3 new_pos;
		public long normal_attack_type;
		public Vec3 pos;
		public int remain_fury_gauge;
		public bool remain_fury_gaugeSpecified;
		public long skill_code;
		public int special_attack_type;
	}
	public class BroadcastCompleteMultiLoadRepl : Extensible { }
	public class BroadcastEndMultiRepl : Extensible { }
	public class BroadcastMoveRepl : Extensible
	{
		public Vec3 current_pos;
		public Vec3 direction;
		public Vec3 end_pos;
		public float speed;
		public byte type;
	}
	public class BroadcastPutObjectsRepl : Extensible { }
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
	public class FreeFightInfoRepl : Extensible
	{
		public int current_rank;
		public int current_rank_friend;
		public long daypoint;
		public bool daypointSpecified;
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
	}
	public class Get4v4PvpHighRankersReq : Extensible
	{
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
		public string chat_channel;
		public bool chat_channelSpecified;
		public int dungeon_uid;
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
	public class Load4v4PvpCompleteRepl : Extensible
	{
		public ErrorCode error_code;
		public int remain_pvp_ticket;
		public bool remain_pvp_ticketSpecified;
		public long ticket_charge_finish_time;
		public bool ticket_charge_finish_timeSpecified;
		public double total_cash;
		public bool total_cashSpecified;
	}
	public class Load4v4PvpCompleteReq : Extensible { }
	public class Matching4v4PvpRepl : Extensible
	{
		public ErrorCode error_code;
		public bool finish_charge;
		public bool finish_chargeSpecified;
		public int remain_pvp_ticket;
		public bool remain_pvp_ticketSpecified;
		public long ticket_charge_finish_time;
	}
	public class Matching4v4PvpReq : Extensible { }
	public class NpcControllerRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PcAttackRepl : Extensible
	{
		public ErrorCode @error_code;
	}
	public class PcAttackReq : Extensible
	{
		public Vec3 new_pos;
		public int normal_attack_type;
		public long object_id;
		public Vec3 pos;
		public int skill_code;
		public int special_attack_type;
		public List<AffectedTargetInfo> targets = new List<AffectedTargetInfo>();
	}
	public class PcIntroSkipReq : Extensible
	{
		public long object_id;
	}
	public class PcMoveRepl : Extensible
	{
		public ErrorCode @error_code;
	}
	public class PcMoveReq : Extensible
	{
		public Vec3 current_pos;
		public Vec3 direction;
		public Vec3 end_pos;
		public long object_id;
		public float speed;
		public int type;
	}
	public class PcReviveReq : Extensible
	{
		public bool is_cash;
	}
	public class Pick4v4PvpPlayerRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetInfo> my_pets = new List<PetInfo>();
		public List<MyShopInfo> pvp_player_stats = new List<MyShopInfo>();
	}
	public class Pick4v4PvpPlayerReq : Extensible
	{
		public long character_exp;
		public long character_uid;
		public double gold;
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
	public class PvpInfoRepl : Extensible
	{
		public int current_rank;
		public int current_rank_friend;
		public long daypoint;
		public bool daypointSpecified;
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
		public ErrorCode error_code;
	}
	public class Result4v4PvpReq : Extensible
	{
		public string pvp_player_name;
	}
	public class StageRankingListRepl : Extensible
	{
		public ErrorCode error_code;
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
}
