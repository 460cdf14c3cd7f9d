// Info types of the game's protocol: attendance, wallet, missions, shop, hot time, scenarios, dungeons and maps.
namespace blame_messages
{
	/// <summary>
	/// Sent as lists in HeartBeatRepl and SelectCharacterRepl, and as a single entry in
	/// AttendanceRewardRepl.
	/// </summary>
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
		public RewardType type;
		public long remain;
		public long value;
	}

	/// <summary>
	/// The state property sets stateSpecified when assigned, so an unset state can be told apart
	/// from the enum's default value.
	/// </summary>
	public class MissionInfo
	{
		public long index;
		public double count;
		public bool is_reward;
		MISSION_CLEAR_STATE _state; public bool stateSpecified;
		public MISSION_CLEAR_STATE state { get { return _state; } set { _state = value; stateSpecified = true; } }
	}

	public class BingoMissionInfo
	{
		public long number;
		public long index;
		public long count;
		public bool is_reward;
	}

	/// <summary>
	/// Returned in SelectCharacterRepl.myshop.
	/// </summary>
	public class MyShopInfo
	{
		public long code;
		public long level;
		public long start_time;
	}

	public class FreeGiftInfo
	{
		public long drop_type;
		public double drop_value;
	}

	/// <summary>
	/// Returned as lists by SelectCharacterRepl and SimpleCharacterInfoRepl.
	/// </summary>
	public class ShopPurchasedInfo
	{
		public long shop_code;
		public long purchased_time;
		public long count;
		public long finish_time;
		public long flat_rate_ticket_index;
	}

	/// <summary>
	/// Listed in CharacterInfo.purchaseShopInfo.
	/// </summary>
	public class PurchaseShopItemInfo
	{
		public long index;
		public bool is_reset_count;
	}

	/// <summary>
	/// state is a plain int, unlike the enum-typed fields of the other info types.
	/// </summary>
	public class HotTimeInfo
	{
		public HotTimeType type;
		public int state;
		public long value;
		public long start_time;
		public long finish_time;
		public long remain_time;
	}

	public class ScenarioInfo
	{
		public long id;
		public bool isclear;
		public bool isreward;
	}

	public class DungeonRewardInfo
	{
		public RewardType reward_type;
		public long index;
		public long count;
	}

	public class InDungeonRewardInfo
	{
		public long npc_index;
		public DropType type;
		public long value;
	}

	/// <summary>
	/// Listed in CharacterInfo.maps.
	/// </summary>
	public class WorldMapInfo
	{
		public long dungeon_id;
		public long rank;
	}

	public class SoulStoneInfo
	{
		public long index;
	}

	/// <summary>
	/// Declares no fields.
	/// </summary>
	public class NewInfo
	{
	}

	public class ChapterCount
	{
		public long chapter_id;
		public long count;
	}
}
