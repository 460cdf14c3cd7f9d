using System.Collections.Generic;

namespace blame_messages
{
	public class MailInfo
	{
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

	public class FriendInfo
	{
	}

	public class FriendMailInfo
	{
	}

	public class FriendMailListreq
	{
	}

	public class MultiMemberInfo
	{
	}

	public class RankingInfo
	{
	}

	public class RankerInfo
	{
	}

	public class RankGradeInfo
	{
	}

	public class PvpRankerInfo
	{
	}

	public class LeaderBoardInfo
	{
	}

	public class PvpInfo
	{
	}
}
