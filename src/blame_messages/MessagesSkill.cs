// Requests and replies of the game's protocol: skills and stances.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Carries the same skill fields as PcActiveSkillReq, plus remain_fury_gauge and remain_hp.
	/// normal_attack_type is a long here but an int in the request, so copying it from this reply
	/// into a request needs an explicit cast.
	/// </summary>
	public class BroadcastActiveSkillRepl : Extensible
	{
		public List<AffectedTargetInfo> affected_targets = new List<AffectedTargetInfo>();
		public Vec3 area;
		public bool isdamage;
		public Vec3 new_pos;
		public long normal_attack_type;
		public long object_id;
		public Vec3 pos;
		/// <summary>
		/// Only the fury gauge records whether it was set; remain_hp reads 0 whether it was sent as
		/// 0 or never set.
		/// </summary>
		int _remain_fury_gauge; public bool remain_fury_gaugeSpecified;
		public int remain_fury_gauge { get { return _remain_fury_gauge; } set { _remain_fury_gauge = value; remain_fury_gaugeSpecified = true; } }
		public double remain_hp;
		public int skill_code;
	}
	public class ChangeSkillSlotRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ChangeSkillSlotReq : Extensible
	{
		public long skill_code1;
		public long skill_code2;
	}
	public class PcActiveSkillRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PcActiveSkillReq : Extensible
	{
		/// <summary>
		/// affected_targets starts as an empty list, so a new request never holds null here.
		/// </summary>
		public List<AffectedTargetInfo> affected_targets = new List<AffectedTargetInfo>();
		public Vec3 area;
		public bool isdamage;
		public Vec3 new_pos;
		public int normal_attack_type;
		public long object_id;
		public Vec3 pos;
		public int skill_code;
	}
	public class ResetSkillRepl : Extensible
	{
		public ErrorCode error_code;
		public long remain_skillpoint;
		public long total_skillpoint;
	}
	public class ResetSkillReq : Extensible
	{
		public StanceType stancetype;
	}
	/// <summary>
	/// skills starts empty. remain_skill_point has a *Specified flag that turns true on any
	/// assignment, while total_skill_point has none.
	/// </summary>
	public class UpdateSkillRepl : Extensible
	{
		public ErrorCode error_code;
		long _remain_skill_point; public bool remain_skill_pointSpecified;
		public long remain_skill_point { get { return _remain_skill_point; } set { _remain_skill_point = value; remain_skill_pointSpecified = true; } }
		public List<SkillInfo> skills = new List<SkillInfo>();
		public long total_skill_point;
	}
	public class UpdateSkillReq : Extensible
	{
		public List<SkillInfo> skills = new List<SkillInfo>();
	}
	public class UpgradeSkillRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class UpgradeSkillReq : Extensible
	{
		public long skill_code;
		public long slot;
	}
}
