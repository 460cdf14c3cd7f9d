// Requests and replies of the game's protocol: dungeons, stages, scenarios and missions.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class ClearBossDungeonRepl : Extensible { }
	public class ClearBossDungeonReq : Extensible { }
	public class ClearDailyDungeonRepl : Extensible { }
	public class ClearDailyDungeonReq : Extensible { }
	public class ClearDayDungeonRepl : Extensible { }
	public class ClearDayDungeonReq : Extensible { }
	public class ClearDungeonRepl : Extensible { }
	public class ClearDungeonReq : Extensible { }
	public class ClearTrialDungeonRepl : Extensible { }
	public class ClearTrialDungeonReq : Extensible { }
	public class CompleteScenarioRepl : Extensible { }
	public class CompleteScenarioReq : Extensible { }
	public class EnterBossDungeonRepl : Extensible { }
	public class EnterBossDungeonReq : Extensible { }
	public class EnterDailyDungeonRepl : Extensible { }
	public class EnterDailyDungeonReq : Extensible { }
	public class EnterDayDungeonRepl : Extensible { }
	public class EnterDayDungeonReq : Extensible { }
	public class EnterDungeonRepl : Extensible { }
	public class EnterDungeonReq : Extensible { }
	public class EnterTrialDungeonRepl : Extensible { }
	public class EnterTrialDungeonReq : Extensible { }
	public class JumpStageFloorRepl : Extensible { }
	public class JumpStageFloorReq : Extensible { }
	public class KillMonsterRepl : Extensible { }
	public class KillMonsterReq : Extensible { }
	public class OpenScenarioRepl : Extensible { }
	public class OpenScenarioReq : Extensible { }
	public class PutInMissionRepl : Extensible { }
	public class PutInMissionReq : Extensible { }
	public class RebirthRewardRepl : Extensible { }
	public class RebirthRewardReq : Extensible { }
	public class ReceiveChapterRewardRepl : Extensible { }
	public class ReceiveChapterRewardReq : Extensible { }
	public class ReceiveWeekRewardRepl : Extensible { }
	public class ReceiveWeekRewardReq : Extensible { }
	public class RewardDungeonReq : Extensible { }
	public class RewardMissionRepl : Extensible { }
	public class RewardMissionReq : Extensible { }
	public class RewardScenarioRepl : Extensible { }
	public class RewardScenarioReq : Extensible { }
	public class RisenRepl : Extensible { }
	public class RisenReq : Extensible { }
	public class SyncDailyMissionsRepl : Extensible { }
	public class SyncDailyMissionsReq : Extensible { }
}
