// Info types of the game's protocol: mail, friends, multiplay members and rankings.
using System.Collections.Generic;

namespace blame_messages
{
	public class MailInfo
	{
		public long characteruid;
		public RewardType type;
		public string memo;
		public long mailnum;
		public long value;
		public bool isNewMail;
	}

	public class MailBoxInfo
	{
		public long index;
		public long order_index;
		public MailBoxOwn own;
		public MailBoxType type;
		public MailBoxSource source;
		public RewardType reward_type;
		public long value;
		public bool is_new;
		public string reason;
		public long remain_time;
		public bool is_lock;
		public long item_index;
	}

	/// <summary>
	/// FriendInfo and FriendMailInfo share index, name, class and level; the first carries a login
	/// date and a gift date, the second a single date.
	/// </summary>
	public class FriendInfo
	{
		public long index;
		public string cname;
		public CharacterClass attrclass;
		public long level;
		public long logindate;
		public long giftdate;
	}

	public class FriendMailInfo
	{
		public long index;
		public string cname;
		public CharacterClass attrclass;
		public long level;
		public long date;
	}

	/// <summary>
	/// Declares no fields; the message itself is the whole request.
	/// </summary>
	public class FriendMailListreq
	{
	}

	/// <summary>
	/// pvp_win_score and pvp_rank set their Specified flags on assignment, so a member whose values
	/// were never set can be told apart from one with 0.
	/// </summary>
	public class MultiMemberInfo
	{
		public long position;
		public string name;
		public long level;
		public CharacterClass attrclass;
		public bool is_order;
		public bool is_public;
		public List<ItemInfo> items = new List<ItemInfo>();
		public List<SkillInfo> skills = new List<SkillInfo>();
		long _pvp_win_score; public bool pvp_win_scoreSpecified;
		public long pvp_win_score { get { return _pvp_win_score; } set { _pvp_win_score = value; pvp_win_scoreSpecified = true; } }
		long _pvp_rank; public bool pvp_rankSpecified;
		public long pvp_rank { get { return _pvp_rank; } set { _pvp_rank = value; pvp_rankSpecified = true; } }
	}

	/// <summary>
	/// Differs from LeaderBoardInfo only by LeaderBoardInfo's percent field.
	/// </summary>
	public class RankingInfo
	{
		public long rank;
		public string name;
		public long score;
	}

	/// <summary>
	/// total_rankers_count is repeated in every entry rather than held once per list.
	/// </summary>
	public class RankerInfo
	{
		public long rank;
		public string name;
		public long floor;
		public string grade_name;
		public long grade_number;
		public long total_rankers_count;
	}

	/// <summary>
	/// rank_rate is a float, while the counts are long.
	/// </summary>
	public class RankGradeInfo
	{
		public long grade;
		public long people_num;
		public float rank_rate;
		public long floor_area_max;
	}

	public class PvpRankerInfo
	{
		public long rank;
		public string name;
		public CharacterClass job_type;
		public List<ItemInfo> items = new List<ItemInfo>();
	}

	public class LeaderBoardInfo
	{
		public long rank;
		public string name;
		public long score;
		public double percent;
	}

	/// <summary>
	/// Declares no fields.
	/// </summary>
	public class PvpInfo
	{
	}
}
