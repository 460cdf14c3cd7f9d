// Requests and replies of the game's protocol: PvP, free fight, raids, multiplay and rankings.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class BroadCastFreeFightKillRepl : Extensible { }
	public class BroadCastHotTimeRepl : Extensible { }
	public class BroadCastNpcFuryRepl : Extensible { }
	public class BroadCastPvpResultRepl : Extensible { }
	public class BroadCastRaidResultRepl : Extensible { }
	public class BroadCastReviveRepl : Extensible { }
	public class BroadCastUpdateMultiPartyRepl : Extensible { }
	public class BroadcastAttackRepl : Extensible { }
	public class BroadcastCompleteMultiLoadRepl : Extensible { }
	public class BroadcastEndMultiRepl : Extensible { }
	public class BroadcastMoveRepl : Extensible { }
	public class BroadcastPutObjectsRepl : Extensible { }
	public class CancelInvitePvpRepl : Extensible { }
	public class CancelInvitePvpReq : Extensible { }
	public class CompleteMultiLoadRepl : Extensible { }
	public class CompleteMultiLoadReq : Extensible { }
	public class ConfirmRaidMessageRepl : Extensible { }
	public class ConfirmRaidMessageReq : Extensible { }
	public class CreateMultiRepl : Extensible { }
	public class CreateMultiReq : Extensible { }
	public class ExitMultiRepl : Extensible { }
	public class ExitMultiReq : Extensible { }
	public class FreeFightInfoRepl : Extensible { }
	public class FreeFightInfoReq : Extensible { }
	public class FreeFightResultRepl : Extensible { }
	public class Get4v4PvpHighRankersRepl : Extensible { }
	public class Get4v4PvpHighRankersReq : Extensible { }
	public class InvitePvpRepl : Extensible { }
	public class InvitePvpReq : Extensible { }
	public class InviteRaidMessageRepl : Extensible { }
	public class InviteRaidMessageResultRepl : Extensible { }
	public class InviteRaidRepl : Extensible { }
	public class InviteRaidReq : Extensible { }
	public class InviteResultPvpRepl : Extensible { }
	public class InviteResultPvpReq : Extensible { }
	public class JoinMultiRepl : Extensible { }
	public class JoinMultiReq : Extensible { }
	public class Load4v4PvpCompleteRepl : Extensible { }
	public class Load4v4PvpCompleteReq : Extensible { }
	public class Matching4v4PvpRepl : Extensible { }
	public class Matching4v4PvpReq : Extensible { }
	public class NpcControllerRepl : Extensible { }
	public class PcAttackRepl : Extensible { }
	public class PcAttackReq : Extensible { }
	public class PcIntroSkipReq : Extensible { }
	public class PcMoveRepl : Extensible { }
	public class PcMoveReq : Extensible { }
	public class PcReviveReq : Extensible { }
	public class Pick4v4PvpPlayerRepl : Extensible { }
	public class Pick4v4PvpPlayerReq : Extensible { }
	public class PvpInfoRepl : Extensible { }
	public class PvpInfoReq : Extensible { }
	public class PvpRankRewardRepl : Extensible { }
	public class PvpRankRewardReq : Extensible { }
	public class RankingListRepl : Extensible { }
	public class ReceiveInviteCancelPvpRepl : Extensible { }
	public class ReceiveInvitePvpRepl : Extensible { }
	public class ReceiveMultiDayRewardRepl : Extensible { }
	public class ReceiveMultiDayRewardReq : Extensible { }
	public class Result4v4PvpRepl : Extensible { }
	public class Result4v4PvpReq : Extensible { }
	public class StageRankingListRepl : Extensible { }
	public class StageRankingListReq : Extensible { }
	public class StartMultiRepl : Extensible { }
	public class StartMultiReq : Extensible { }
}
