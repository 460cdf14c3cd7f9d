using System.Collections.Generic;

namespace blame_messages
{
	public class AttendInfo
	{
		public long index;
		public AttendanceType type;
		public AttendanceStatus status;
		public long day_count;
		public long reward_receive_time;
	}

	public class WalletInfo
	{
	}

	public class MissionInfo
	{
		public long index;
		public long count;
		public bool is_reward;
		public MISSION_CLEAR_STATE state;
	}

	public class BingoMissionInfo
	{
		public long number;
		public long index;
		public long count;
		public bool is_reward;
	}

	public class MyShopInfo
	{
		public long code;
		public long level;
		public long start_time;
	}

	public class FreeGiftInfo
	{
		public long drop_type;
		public long drop_value;
	}

	public class ShopPurchasedInfo
	{
		public long shop_code;
		public long purchased_time;
		public long count;
		public long finish_time;
		public long flat_rate_ticket_index;
	}

	public class PurchaseShopItemInfo
	{
	}

	public class HotTimeInfo
	{
	}

	public class ScenarioInfo
	{
	}

	public class DungeonRewardInfo
	{
		public RewardType reward_type;
		public long index;
		public long count;
	}

	public class InDungeonRewardInfo
	{
	}

	public class WorldMapInfo
	{
	}

	public class SoulStoneInfo
	{
	}

	public class NewInfo
	{
	}

	public class ChapterCount
	{
	}
}
