/*
 * Random-option and socket-jewel pairs listed per item by ClintItemDBInfo.
 */
namespace blame_messages
{
	public class ItemRandomOption
	{
		public int affect;
		public float value;
	}

	public class ItemSocketProperty
	{
		public uint socketIdx;
		public uint jewel_kind;
	}
}
