// Info types of the game's protocol: items, stats, jewels, sockets and materials.
using System.Collections.Generic;

namespace blame_messages
{
	/// <summary>
	/// Item entry used by CharacterInfo, MultiMemberInfo and PvpRankerInfo; its four lists start
	/// empty.
	/// </summary>
	public class ItemInfo
	{
		public long uid;
		public long id;
		public int level;
		public long exp;
		public int enchant_level;
		public ItemStatus status;
		public long gettime;
		public bool isNew;
		public bool islock;
		public long socket_change_count;
		public long owner;
		public List<StatInfo> stats = new List<StatInfo>();
		public List<StatInfo> options = new List<StatInfo>();
		public List<JewelInfo> jewels = new List<JewelInfo>();
		public List<SocketProp> socketProps = new List<SocketProp>();
	}

	/// <summary>
	/// Shared by item stats and options, a jewel's option and ClintItemDBInfo.statInfo.
	/// </summary>
	public class StatInfo
	{
		public long type;
		public double value;
	}

	/// <summary>
	/// option is a single StatInfo and starts null, unlike the item lists.
	/// </summary>
	public class JewelInfo
	{
		public int socket;
		public long id;
		public long inputTime;
		public StatInfo option;
	}

	public class SocketProp
	{
		public int index;
		public int grade;
	}

	public class BaseMaterialInfo
	{
		public long uid;
		public long item_index;
		public long material_index;
		public long value;
		public long remain;
		public bool is_new;
	}

	/// <summary>
	/// Holds only a value, unlike BaseMaterialInfo.
	/// </summary>
	public class MaterialInfo
	{
		public long value;
	}

	/// <summary>
	/// Combines ItemRandomOption and ItemSocketProperty lists with jewels and stats. The item
	/// number field is named code here, not id as in ItemInfo.
	/// </summary>
	public class ClintItemDBInfo
	{
		public long code;
		public long level;
		public long uids;
		public ItemStatus equipState;
		public List<ItemRandomOption> rand_option = new List<ItemRandomOption>();
		public List<ItemSocketProperty> socket_prop = new List<ItemSocketProperty>();
		public List<JewelInfo> jewels = new List<JewelInfo>();
		public List<StatInfo> statInfo = new List<StatInfo>();
	}

}
