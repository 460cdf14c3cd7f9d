// Requests and replies of the game's protocol: login, characters, tutorials, attendance and cheats.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class AttendanceRewardRepl : Extensible { }
	public class AttendanceRewardReq : Extensible { }
	public class BroadCastBannedUserLogOutRepl : Extensible { }
	public class BroadCastChangePublicRepl : Extensible { }
	public class BroadCastDuplicatedLogInRepl : Extensible { }
	public class BroadCastMaintenanceRepl : Extensible { }
	public class BroadCastPcIntroSkipRepl : Extensible { }
	public class BroadCastRestApiCashRepl : Extensible { }
	public class BroadCastRestApiCoinRepl : Extensible { }
	public class ChangePublicRepl : Extensible { }
	public class ChangePublicReq : Extensible { }
	public class ChangeStanceRepl : Extensible { }
	public class ChangeStanceReq : Extensible { }
	public class CheatEraseIDRepl : Extensible { }
	public class CheatExpRepl : Extensible { }
	public class CheckAttendanceRepl : Extensible { }
	public class CheckAttendanceReq : Extensible { }
	public class CheckUserModulatedDataReq : Extensible { }
	public class CreateCharacterRepl : Extensible { }
	public class CreateCharacterReq : Extensible { }
	public class DeleteCharacterRepl : Extensible { }
	public class DeleteCharacterReq : Extensible { }
	public class GetUserInfoRepl : Extensible { }
	public class GetUserInfoReq : Extensible { }
	public class HeartBeatRepl : Extensible { }
	public class HeartBeatReq : Extensible { }
	public class LogOutRepl : Extensible { }
	public class LogOutReq : Extensible { }
	public class LoginRepl : Extensible { }
	public class LoginReq : Extensible { }
	public class PlayerLevelUpRepl : Extensible { }
	public class PlayerLevelUpReq : Extensible { }
	public class PutInCharacterInfoRepl : Extensible { }
	public class PutInCharacterInfoReq : Extensible { }
	public class SelectCharacterRepl : Extensible { }
	public class SelectCharacterReq : Extensible { }
	public class SetFinishTutorialRepl : Extensible { }
	public class SetFinishTutorialReq : Extensible { }
	public class SetTutorialRepl : Extensible { }
	public class SetTutorialReq : Extensible { }
	public class SimpleCharacterInfoRepl : Extensible { }
	public class SimpleCharacterInfoReq : Extensible { }
	public class SkipTutorialRepl : Extensible { }
	public class SkipTutorialReq : Extensible { }
}
