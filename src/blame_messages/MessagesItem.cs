// Requests and replies of the game's protocol: items, jewels, potions and goods.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class AdvanceItemRepl : Extensible { }
	public class AdvanceItemReq : Extensible { }
	public class BroadCastRestApiGoldRepl : Extensible { }
	public class ChangeItemSocketRepl : Extensible { }
	public class ChangeItemSocketReq : Extensible { }
	public class CheatItemRepl : Extensible { }
	public class CheatItemReq : Extensible { }
	public class ClearGoldDungeonRepl : Extensible { }
	public class ClearGoldDungeonReq : Extensible { }
	public class ComposeItemRepl : Extensible { }
	public class ComposeItemReq : Extensible { }
	public class ComposeJewelRepl : Extensible { }
	public class ComposeJewelReq : Extensible { }
	public class DismantleItemRepl : Extensible { }
	public class DismantleItemReq : Extensible { }
	public class DropItemRepl : Extensible { }
	public class DropItemReq : Extensible { }
	public class EnchantItemRepl : Extensible { }
	public class EnchantItemReq : Extensible { }
	public class EnterGoldDungeonRepl : Extensible { }
	public class EnterGoldDungeonReq : Extensible { }
	public class EquipItemRepl : Extensible { }
	public class EquipItemReq : Extensible { }
	public class EquipJewelRepl : Extensible { }
	public class EquipJewelReq : Extensible { }
	public class ExtendInvenSlotRepl : Extensible { }
	public class ExtendInvenSlotReq : Extensible { }
	public class ExtendSoulPageReq : Extensible { }
	public class FinishPotionRepl : Extensible { }
	public class FinishPotionReq : Extensible { }
	public class InitItemSocketChangeCountRepl : Extensible { }
	public class InitItemSocketChangeCountReq : Extensible { }
	public class ItemGoldUpgradeRepl : Extensible { }
	public class ItemGoldUpgradeReq : Extensible { }
	public class LockItemRepl : Extensible { }
	public class LockItemReq : Extensible { }
	public class MakeItemRepl : Extensible { }
	public class MakeItemReq : Extensible { }
	public class ReNameSoulPageReq : Extensible { }
	public class RemoveItemNewMarkRepl : Extensible { }
	public class RemoveItemNewMarkReq : Extensible { }
	public class RemoveSoulStoneReq : Extensible { }
	public class SelectSoulPageReq : Extensible { }
	public class SellItemRepl : Extensible { }
	public class SellItemReq : Extensible { }
	public class SyncGoldRepl : Extensible { }
	public class SyncGoldReq : Extensible { }
	public class UnEquipJewelRepl : Extensible { }
	public class UnEquipJewelReq : Extensible { }
	public class UnLockItemRepl : Extensible { }
	public class UnLockItemReq : Extensible { }
	public class UpgradeItemRepl : Extensible { }
	public class UpgradeItemReq : Extensible { }
	public class UseGoodsRepl : Extensible { }
	public class UseGoodsReq : Extensible { }
	public class UsePotionRepl : Extensible { }
	public class UsePotionReq : Extensible { }
	public class WorkSealReq : Extensible { }
	public class WorkSoulstoneReq : Extensible { }
}
