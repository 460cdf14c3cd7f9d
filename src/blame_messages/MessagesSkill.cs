// Requests and replies of the game's protocol: skills and stances.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class BroadcastActiveSkillRepl : Extensible { }
	public class ChangeSkillSlotRepl : Extensible { }
	public class ChangeSkillSlotReq : Extensible { }
	public class PcActiveSkillRepl : Extensible { }
	public class PcActiveSkillReq : Extensible { }
	public class ResetSkillRepl : Extensible { }
	public class ResetSkillReq : Extensible { }
	public class UpdateSkillRepl : Extensible { }
	public class UpdateSkillReq : Extensible { }
	public class UpgradeSkillRepl : Extensible { }
	public class UpgradeSkillReq : Extensible { }
}
