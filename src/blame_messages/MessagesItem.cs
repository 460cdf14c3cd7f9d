// Requests and replies of the game's protocol: items, jewels, potions and goods.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// As in every class of this file, the Extensible base keeps unmatched wire fields. This class
	/// holds only error_code, which reads as the enum's zero member until assigned.
	/// </summary>
	public class AdvanceItemRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class AdvanceItemReq : Extensible
	{
		public long item_uid;
	}
	public class BroadCastRestApiGoldRepl : Extensible
	{
		/// <summary>
		/// This is the only member of the class. With add_goldSpecified false, the instance carries
		/// nothing of its own.
		/// </summary>
		long _add_gold; public bool add_goldSpecified;
		public long add_gold { get { return _add_gold; } set { _add_gold = value; add_goldSpecified = true; } }
	}
	public class ChangeItemSocketRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo item;
		long _remain_cash; public bool remain_cashSpecified;
		public long remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
	}
	/// <summary>
	/// change_socket_index is a list of longs that starts empty, so one request can name several
	/// sockets or none.
	/// </summary>
	public class ChangeItemSocketReq : Extensible
	{
		public List<long> change_socket_index = new List<long>();
		public long item_uid;
	}
	/// <summary>
	/// getitem and getmaterial stay null unless assigned, so a reader must check both.
	/// </summary>
	public class CheatItemRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo getitem;
		public BaseMaterialInfo getmaterial;
	}
	public class CheatItemReq : Extensible
	{
		public int item_index;
	}
	public class ClearGoldDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		public WalletInfo wallet;
	}
	/// <summary>
	/// The request carries reward_gold as a long, while ClearGoldDungeonRepl answers with a
	/// WalletInfo reference that is null until set.
	/// </summary>
	public class ClearGoldDungeonReq : Extensible
	{
		public bool is_clear;
		public long reward_gold;
	}
	public class ComposeItemRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo new_item;
	}
	/// <summary>
	/// The class puts no constraint on the two uids; equal values are accepted as far as this type
	/// is concerned.
	/// </summary>
	public class ComposeItemReq : Extensible
	{
		public long first_item_uid;
		public long second_item_uid;
	}
	public class ComposeJewelRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ComposeJewelReq : Extensible
	{
		public long first_jewel_uid;
		public long second_jewel_uid;
	}
	/// <summary>
	/// material and removed_items_uid are independent lists, and nothing here ties their lengths
	/// together.
	/// </summary>
	public class DismantleItemRepl : Extensible
	{
		public ErrorCode error_code;
		public List<BaseMaterialInfo> material = new List<BaseMaterialInfo>();
		public List<long> removed_items_uid = new List<long>();
	}
	public class DismantleItemReq : Extensible
	{
		/// <summary>
		/// item_uid holds several uids in one list; an empty list names no items.
		/// </summary>
		public List<long> item_uid = new List<long>();
	}
	/// <summary>
	/// dropitem and droppet are both nullable references, so a reader has to check each one.
	/// </summary>
	public class DropItemRepl : Extensible
	{
		public ItemInfo dropitem;
		public PetInfo droppet;
		public ErrorCode error_code;
		public bool is_boss;
	}
	public class DropItemReq : Extensible
	{
		public int drop_reward_group_id;
		public DropType drop_type;
		public bool is_boss;
	}
	public class EnchantItemRepl : Extensible
	{
		public List<BaseMaterialInfo> discount_material = new List<BaseMaterialInfo>();
		public ErrorCode error_code;
		/// <summary>
		/// The flag tells an explicit false (a failed attempt) apart from a reply where is_success
		/// was never assigned, since both read false.
		/// </summary>
		bool _is_success; public bool is_successSpecified;
		public bool is_success { get { return _is_success; } set { _is_success = value; is_successSpecified = true; } }
		public ItemInfo item;
		public List<long> remove_material_uids = new List<long>();
		/// <summary>
		/// total_gold is a double, like gold in SyncGoldReq, and so shares the 2^53 limit on exact
		/// whole numbers.
		/// </summary>
		public double total_gold;
	}
	public class EnchantItemReq : Extensible
	{
		public long item_uid;
		public List<BaseMaterialInfo> materials = new List<BaseMaterialInfo>();
	}
	public class EnterGoldDungeonRepl : Extensible
	{
		public ErrorCode error_code;
		public List<WalletInfo> wallets = new List<WalletInfo>();
	}
	/// <summary>
	/// This has the same six fields as EnterDungeonReq and EnterTrialDungeonReq, so code that fills
	/// one can be mirrored for the others.
	/// </summary>
	public class EnterGoldDungeonReq : Extensible
	{
		public bool buff_1;
		public bool buff_2;
		public bool buff_3;
		public int buff_wallet;
		public int dungeon_id;
		public bool is_auto;
	}
	public class EquipItemRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo item_info;
	}
	public class EquipItemReq : Extensible
	{
		public long item_uid;
		public int owner;
		/// <summary>
		/// want_status defaults to the zero member of ItemStatus, and owner defaults to 0.
		/// </summary>
		public ItemStatus want_status;
	}
	public class EquipJewelRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo iteminfo;
	}
	public class EquipJewelReq : Extensible
	{
		public long item_uid;
		public long jewel_uid;
		public int slot;
	}
	public class ExtendInvenSlotRepl : Extensible
	{
		public ErrorCode error_code;
		public long extended_count;
		public long extended_slot_count;
		long _remain_cash; public bool remain_cashSpecified;
		public long remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
	}
	/// <summary>
	/// Has no members of its own; any data comes only through the Extensible base.
	/// </summary>
	public class ExtendInvenSlotReq : Extensible { }
	public class ExtendSoulPageReq : Extensible
	{
		public int wallet;
	}
	public class FinishPotionRepl : Extensible
	{
		public ErrorCode error_code;
		public PotionInfo potion;
	}
	public class FinishPotionReq : Extensible
	{
		/// <summary>
		/// potion_info is null until assigned.
		/// </summary>
		public PotionInfo potion_info;
	}
	public class InitItemSocketChangeCountRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo item;
		long _remain_enchant_stone; public bool remain_enchant_stoneSpecified;
		public long remain_enchant_stone { get { return _remain_enchant_stone; } set { _remain_enchant_stone = value; remain_enchant_stoneSpecified = true; } }
	}
	public class InitItemSocketChangeCountReq : Extensible
	{
		public long item_uid;
	}
	public class ItemGoldUpgradeRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo upgraded_item;
	}
	public class ItemGoldUpgradeReq : Extensible
	{
		/// <summary>
		/// item_gold_level is a long and total_gold a double.
		/// </summary>
		public long item_gold_level;
		public long item_uid;
		public double total_gold;
	}
	public class LockItemRepl : Extensible
	{
		public ErrorCode error_code;
		public long item_uid;
	}
	public class LockItemReq : Extensible
	{
		public long item_uid;
	}
	public class MakeItemRepl : Extensible
	{
		public ItemInfo Getitem;
		public ErrorCode error_code;
		public WalletInfo wallet;
	}
	public class MakeItemReq : Extensible
	{
		public int item_index;
		public int wallet;
	}
	public class ReNameSoulPageReq : Extensible
	{
		/// <summary>
		/// rename is a string that defaults to null.
		/// </summary>
		public string rename;
		public int soulpage;
	}
	public class RemoveItemNewMarkRepl : Extensible
	{
		public ErrorCode error_code;
		public InventoryTapType type;
		public List<long> uids = new List<long>();
	}
	/// <summary>
	/// The request and RemoveItemNewMarkRepl share the same type and uids members. uids starts as
	/// an empty list in both.
	/// </summary>
	public class RemoveItemNewMarkReq : Extensible
	{
		public InventoryTapType type;
		public List<long> uids = new List<long>();
	}
	public class RemoveSoulStoneReq : Extensible
	{
		public int slot;
		public int soulpage;
	}
	public class SelectSoulPageReq : Extensible
	{
		public int soulpage;
	}
	/// <summary>
	/// gain_gold and total_gold are doubles, and the two removal lists start empty and are filled
	/// separately.
	/// </summary>
	public class SellItemRepl : Extensible
	{
		public ErrorCode error_code;
		public double gain_gold;
		public List<long> remove_item_uids = new List<long>();
		public List<long> remove_material_uid = new List<long>();
		public double total_gold;
	}
	public class SellItemReq : Extensible
	{
		public List<long> offeritem_uids = new List<long>();
		public List<long> offermaterial_uid = new List<long>();
	}
	public class SyncGoldRepl : Extensible
	{
		public ErrorCode error_code;
		public List<BaseMaterialInfo> materials = new List<BaseMaterialInfo>();
	}
	public class SyncGoldReq : Extensible
	{
		public double gold;
	}
	public class UnEquipJewelRepl : Extensible
	{
		public ErrorCode error_code;
		public ItemInfo iteminfo;
		public long slot;
	}
	public class UnEquipJewelReq : Extensible
	{
		public long item_uid;
		public int slot;
	}
	public class UnLockItemRepl : Extensible
	{
		public ErrorCode error_code;
		public long item_uid;
	}
	public class UnLockItemReq : Extensible
	{
		public long item_uid;
	}
	public class UpgradeItemRepl : Extensible
	{
		public ErrorCode error_code;
		bool _is_add_upgrade_chance; public bool is_add_upgrade_chanceSpecified;
		public bool is_add_upgrade_chance { get { return _is_add_upgrade_chance; } set { _is_add_upgrade_chance = value; is_add_upgrade_chanceSpecified = true; } }
		public ItemInfo item;
		public WalletInfo wallet;
	}
	public class UpgradeItemReq : Extensible
	{
		public long item_uid;
		/// <summary>
		/// offeritem_uids is a list of int, while item uids elsewhere in these messages are long.
		/// Adding a long uid needs an explicit cast, which wraps above int.MaxValue in an unchecked
		/// context.
		/// </summary>
		public List<int> offeritem_uids = new List<int>();
		public int wallet;
	}
	public class UseGoodsRepl : Extensible
	{
		public CostType cost_type;
		public ErrorCode error_code;
		/// <summary>
		/// Both totals are flagged doubles, so a reply can report either one alone.
		/// </summary>
		double _max_gain_total; public bool max_gain_totalSpecified;
		public double max_gain_total { get { return _max_gain_total; } set { _max_gain_total = value; max_gain_totalSpecified = true; } }
		double _remain_total; public bool remain_totalSpecified;
		public double remain_total { get { return _remain_total; } set { _remain_total = value; remain_totalSpecified = true; } }
	}
	public class UseGoodsReq : Extensible
	{
		public CostType cost_type;
		/// <summary>
		/// value is a plain double, so 0 and unset are the same.
		/// </summary>
		public double value;
	}
	public class UsePotionRepl : Extensible
	{
		public ErrorCode error_code;
		public PotionInfo potion;
	}
	public class UsePotionReq : Extensible
	{
		public PotionInfo potion_info;
	}
	public class WorkSealReq : Extensible
	{
		public int base_skill_index;
		public long item_uid;
		public int seal_slot;
	}
	/// <summary>
	/// base_soulpage and slot are ints and item_uid is a long.
	/// </summary>
	public class WorkSoulstoneReq : Extensible
	{
		public int base_soulpage;
		public long item_uid;
		public int slot;
	}
}
