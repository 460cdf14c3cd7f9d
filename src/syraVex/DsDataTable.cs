using System.Collections.Generic;

namespace syraVex
{
	public class DsDataTable
	{
		public class ItemDataTable {}
		public class CharacterDataTable {}
		public class MissionDataTable {}
		public class ShopDataTable {}
		public class ShopFactorDataTable {}
		public class RestrictionDataTable {}
		public class RandomBoxDataTable {}
		public class LevelUpDataTable {}
		public class LevelUpRebornDataTable {}
		public class SummonDataTable {}
		public class MapDataTable {}
		public class MapFactorDataTable {}
		public class NpcDropDataTable {}
		public class AttendRewardTable {}
		public class StanceTable {}
		public class PvpDataTable {}
		public class SetItemDataTable {}
		public class NpcFactorDataTable {}
		public class MapRewardInfoTable {}
		public class MapBossInfoTable {}
		public class RewardInfo {}
		public class JewelSocketChangeDataTable {}
		public class ItemOptionDataTable {}
		public class ItemEnchantDataTable {}
		public class ItemDismantleDataTable {}
		public class PetOpenLevelUpPerPriceTable {}
		public static void Load() {}
		public static long CalcDoubleKeyDataIndex(long a, long b) { return a * 100000 + b; }
		public static ItemDataTable GetItemDataTable(long k) { return null; }
		public static CharacterDataTable GetCharacterDataTable(long k) { return null; }
		public static MissionDataTable GetMissionDataTable(long k) { return null; }
		public static ShopDataTable GetShopDataTable(long k) { return null; }
		public static ShopFactorDataTable GetShopFactorDataTable() { return null; }
		public static RestrictionDataTable GetRestrictionDataTable() { return null; }
		public static RandomBoxDataTable GetRandomBoxDataTable(long k) { return null; }
		public static LevelUpDataTable GetLevelUpDataTable(long k) { return null; }
		public static LevelUpRebornDataTable GetLevelUpRebornDataTable(long k) { return null; }
		public static SummonDataTable GetSummonDataTable(long k) { return null; }
		public static MapDataTable GetMapDataTable(long k) { return null; }
		public static MapFactorDataTable GetMapFactorDataTable() { return null; }
		public static NpcDropDataTable GetNpcDropDataTable(long k) { return null; }
		public static AttendRewardTable GetAttendRewardTable(long k) { return null; }
		public static StanceTable GetStanceTable(long k) { return null; }
		public static PvpDataTable GetPvpDataTable() { return null; }
		public static SetItemDataTable GetSetItemDataTable(long k) { return null; }
		public static NpcFactorDataTable GetNpcFactorDataTable() { return null; }
		public static MapRewardInfoTable GetMapRewardInfoTable(long k) { return null; }
		public static MapBossInfoTable GetMapBossInfoTable(long k) { return null; }
		public static JewelSocketChangeDataTable GetJewelSocketChangeDataTable(long k) { return null; }
		public static ItemOptionDataTable GetItemOptionDataTable(long k) { return null; }
		public static ItemEnchantDataTable GetItemEnchantDataTable(long k) { return null; }
		public static ItemDismantleDataTable GetItemDismantleDataTable(long k) { return null; }
		public static PetOpenLevelUpPerPriceTable GetPetOpenLevelUpPerPriceTable(long k) { return null; }
		public static List<int> GetJewelSubkind() { return null; }
		public static List<int> GetMissionVec() { return null; }
		public static List<int> GetAcvMissionVec() { return null; }
		public static List<int> GetDayMissionVec() { return null; }
		public static int GetPetRandomBoxReward(int tier) { return 0; }
	}
}

namespace DataSchema
{
	public class DsDataTable : syraVex.DsDataTable {}
}
