/*
 * Loads the game's data tables from the CExcelData_* singletons into static dictionaries and
 * single-row objects. Lookup methods return these, giving null for any key not present. Load runs
 * each loader in turn. Every loader calls Create and MEMORYTEXT_Create on its source, clears its
 * own collections, then copies each row, so the getters return nothing useful until Load has run,
 * and a later Load replaces the data. Rows are keyed by one source column, by
 * CalcDoubleKeyDataIndex of two columns, or through NextKey; text cells are parsed by Values,
 * Ints, Floats and Pairs.
 */
using System.Collections.Generic;
using System.Globalization;

namespace syraVex
{
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 로컬 서버가 쓰는 데이터 테이블. 클라이언트(CDataManager)와 같은 gamedata_*/text_* 파일을
	/// CExcelData_* 로 읽어 키별로 들고 있는다. 두 키 테이블은 CalcDoubleKeyDataIndex(첫 키, 둘째 키)로 찾는다.
	/// </summary>
	//--------------------------------------------------------------------------------
	public class DsDataTable
	{
		/// <summary>
		/// One item row. Each Min/Max ratio pair comes from one cell through Floats, so a cell
		/// holding a single number gives Min equal to Max.
		/// </summary>
		public class ItemDataTable
		{
			public int m_lItemKind, m_lClassKind, m_lItemSubKind, m_lGrade, m_lSetGroupID, m_lDisMantleID, m_lStackCount, m_lPriceSell;
			public int m_lRandomOptionID, m_lOptionCount, m_lSocketCount, m_lSocketCountMax;
			public float m_fItemAttackMinRatioMin, m_fItemAttackMinRatioMax, m_fItemAttackMaxRatioMin, m_fItemAttackMaxRatioMax;
			public float m_fItemDefMaxRatioMin, m_fItemDefMaxRatioMax, m_fItemHpMaxRatioMin, m_fItemHpMaxRatioMax;
		}
		/// <summary>
		/// The start item lists, like the two potion lists, are parallel: Pairs appends to both
		/// together, so entry i of the count list belongs to entry i of the id list.
		/// </summary>
		public class CharacterDataTable
		{
			public List<int> m_EquipItemVec = new(), m_StartItemVec = new List<int>(), m_StartItemCountVec = new List<int>();
			public List<int> m_StartPotionVec = new(), m_StartPotionCountVec = new List<int>();
		}
		/// <summary>
		/// m_lMissionValue is a float while the other numbers are ints; m_bMissionRepeat is true
		/// for any nonzero source value.
		/// </summary>
		public class MissionDataTable
		{
			public float m_lMissionValue;
			public bool m_bMissionRepeat;
			public int m_lInitType, m_lRewardType, m_lRewardIndex1, m_lRewardValue, m_lCount;
		}
		public class ShopDataTable
		{
			public int m_lShopType, m_lCostType, m_lCostValue, m_lItemType, m_lItemValue, m_lGiveCount, m_lFixRageType;
			public string m_sItemName;
		}
		/// <summary>
		/// Only one instance is kept, built from the first source row.
		/// </summary>
		public class ShopFactorDataTable
		{
			public double m_lAttCostQuot, m_lAttCostNorm, m_lDefCostQuot, m_lDefCostNorm, m_lGoldCostQuot, m_lGoldCostNorm;
			public double m_lCoinCostQuot, m_lCoinCostNorm, m_lHPCostQuot, m_lHPCostNorm, m_lCoinBQuot, m_lCoinBNorm, m_lMedalAddQuotValue;
			public int m_lAttBaseCostValue, m_lDefBaseCostValue, m_lGoldBaseCostValue, m_lCoinBaseCostValue, m_BaseHPCostValue, m_lCoinBValue;
		}
		public class RestrictionDataTable
		{
			public int m_lCharMaxLevel, m_lAddInvenSlot, m_lAddInvenCountLimit, m_IAddInvenCash, m_lRsAddCash, m_lUsAddCash;
		}
		public class RandomBoxDataTable
		{
			public int m_lSlotRate, m_lItemType, m_llimitStage, m_lItemTier, m_lItemGrade;
		}
		public class LevelUpDataTable
		{
			public long m_lNextExp;
		}
		public class LevelUpRebornDataTable
		{
			public int m_NextExp, m_Max_Lv_Char, m_add_Max_Lv_Character, m_Max_Lv_Pet, m_add_Max_Lv_Pet, m_Stat_Max_Lv_Base, m_Stat_Max_Lv_Coin;
			public float m_fCoinGainRatio, m_fJumpFloorMaxRatioAdd;
		}
		public class SummonDataTable
		{
			public int m_SummonMaxEnchant, m_ChangeCount, m_lGrade;
		}
		public class MapDataTable
		{
			public int m_lRewardGroup;
		}
		public class MapFactorDataTable
		{
			public double m_StageReborn_ExpQuot, m_StageReborn_ExpCoef, m_CoinQuot, m_CoinNorm, m_CoinValue;
		}
		public class NpcDropDataTable
		{
			public int m_DropRate, m_DropType, m_DropRewardGroupID, m_ValueCountMin, m_ValueCountMax;
		}
		public class AttendRewardTable
		{
			public int m_lRewardType, m_lRewardIndex, m_lRewardQty;
		}
		public class StanceTable
		{
			public List<int> m_ActiveSkillVec = new();
		}
		public class PvpDataTable
		{
			public int m_ticketMax, m_recoverySec;
		}
		public class SetItemDataTable
		{
			public int m_lSetCount, m_lAffect, m_AffectValue;
		}
		public class NpcFactorDataTable
		{
			public double m_PetGoldStart, m_PetGoldNorm, m_PetGoldQuot, m_PetExpNorm, m_PetExpQuot, m_PetEnchantStoneStart, m_PetEnchantStoneNorm;
		}
		public class MapRewardInfoTable
		{
			public List<int> m_RewardTypeVec = new(), m_RewardValueVec = new List<int>();
		}
		/// <summary>
		/// One boss reward, read from an "index,min,max" cell.
		/// </summary>
		public class RewardInfo
		{
			public int index, randMin, randMax;
		}
		public class MapBossInfoTable
		{
			public double m_EnterTicketValue;
			public List<RewardInfo> m_RewardInfo = new();
		}
		public class JewelSocketChangeDataTable
		{
			public int m_ChangeMaxCount, m_Price_Cash, m_Price_Init;
		}
		public class ItemOptionDataTable
		{
			public int m_lOptionRate, m_lOptionAbility;
			public double m_dAbilityValueMin, m_dAbilityValueMax;
		}
		public class ItemEnchantDataTable
		{
			public float m_Rate_Low, m_Rate_Middle, m_Rate_High, m_Rate_Highest;
		}
		/// <summary>
		/// After loading, m_lPercentage is in hundredths of a percent and m_lMaterialCountVec holds
		/// at least two entries.
		/// </summary>
		public class ItemDismantleDataTable
		{
			public int m_lPercentage, m_DisItem;
			public List<int> m_lMaterialCountVec = new();
		}
		public class PetOpenLevelUpPerPriceTable
		{
			public int m_PriceOfLevelUp_1stSlot, m_PriceOfLevelUp_2ndSlot, m_PriceOfLevelUp_3rdSlot;
		}

		/// <summary>
		/// Each dictionary is keyed by a long built by the loader that fills it. The instances are
		/// created once, then cleared and refilled on every load, never replaced.
		/// </summary>
		static Dictionary<long, ItemDataTable> m_ItemDataTable = new();
		static Dictionary<long, CharacterDataTable> m_CharacterDataTable = new();
		static Dictionary<long, MissionDataTable> m_MissionDataTable = new();
		static Dictionary<long, ShopDataTable> m_ShopDataTable = new();
		static Dictionary<long, RandomBoxDataTable> m_RandomBoxDataTable = new();
		static Dictionary<long, LevelUpDataTable> m_LevelUpDataTable = new();
		static Dictionary<long, LevelUpRebornDataTable> m_LevelUpRebornDataTable = new();
		static Dictionary<long, SummonDataTable> m_SummonDataTable = new();
		static Dictionary<long, MapDataTable> m_MapDataTable = new();
		static Dictionary<long, NpcDropDataTable> m_NpcDropDataTable = new();
		static Dictionary<long, AttendRewardTable> m_AttendRewardTable = new();
		static Dictionary<long, StanceTable> m_StanceTable = new();
		static Dictionary<long, SetItemDataTable> m_SetItemDataTable = new();
		static Dictionary<long, MapRewardInfoTable> m_MapRewardInfoTable = new();
		static Dictionary<long, MapBossInfoTable> m_MapBossInfoTable = new();
		static Dictionary<long, JewelSocketChangeDataTable> m_JewelSocketChangeDataTable = new();
		static Dictionary<long, ItemOptionDataTable> m_ItemOptionDataTable = new();
		static Dictionary<long, ItemEnchantDataTable> m_ItemEnchantDataTable = new();
		static Dictionary<long, ItemDismantleDataTable> m_ItemDismantleDataTable = new();
		static Dictionary<long, PetOpenLevelUpPerPriceTable> m_PetOpenLevelUpPerPriceTable = new();
		/// <summary>
		/// Single-row tables. Each is null until LoadFactors runs, and null again after a load
		/// whose source has no rows.
		/// </summary>
		static ShopFactorDataTable m_ShopFactorDataTable;
		static RestrictionDataTable m_RestrictionDataTable;
		static MapFactorDataTable m_MapFactorDataTable;
		static PvpDataTable m_PvpDataTable;
		static NpcFactorDataTable m_NpcFactorDataTable;
		/// <summary>
		/// These lists, like those on the next line, are returned by reference from the getters and
		/// refilled in place on reload, so a list a caller holds sees each new load.
		/// </summary>
		static List<int> m_JewelSubkind = new();
		static List<int> m_MissionVec = new(), m_AcvMissionVec = new List<int>(), m_DayMissionVec = new List<int>();
		/// <summary>
		/// One shared generator, used only by GetPetRandomBoxReward.
		/// </summary>
		static System.Random m_Random = new System.Random();

		/// <summary>
		/// Packs two keys as lKey1 * 100000 + lKey2, so (12, 3) gives 1200003. Keys stay distinct
		/// only while lKey2 is between 0 and 99999: (1, 100000) and (2, 0) both give 200000.
		/// </summary>
		public static long CalcDoubleKeyDataIndex(long lKey1, long lKey2)
		{
			return lKey1 * 100000 + lKey2;
		}

		/// <summary>
		/// Returns null instead of throwing for a missing key, which is why T is limited to
		/// reference types.
		/// </summary>
		static T Find<T>(Dictionary<long, T> dic, long key) where T : class
		{
			T value;
			return dic.TryGetValue(key, out value) ? value : null;
		}
		/// <summary>
		/// Every keyed getter below returns null when Load has not run or the row is absent, so
		/// callers must check the result before using it.
		/// </summary>
		public static ItemDataTable GetItemDataTable(long key) => Find(m_ItemDataTable, key);
		public static CharacterDataTable GetCharacterDataTable(long key) => Find(m_CharacterDataTable, key);
		public static MissionDataTable GetMissionDataTable(long key) => Find(m_MissionDataTable, key);
		public static ShopDataTable GetShopDataTable(long key) => Find(m_ShopDataTable, key);
		public static RandomBoxDataTable GetRandomBoxDataTable(long key) => Find(m_RandomBoxDataTable, key);
		public static LevelUpDataTable GetLevelUpDataTable(long key) => Find(m_LevelUpDataTable, key);
		public static LevelUpRebornDataTable GetLevelUpRebornDataTable(long key) => Find(m_LevelUpRebornDataTable, key);
		public static SummonDataTable GetSummonDataTable(long key) => Find(m_SummonDataTable, key);
		public static MapDataTable GetMapDataTable(long key) => Find(m_MapDataTable, key);
		public static NpcDropDataTable GetNpcDropDataTable(long key) => Find(m_NpcDropDataTable, key);
		public static AttendRewardTable GetAttendRewardTable(long key) => Find(m_AttendRewardTable, key);
		public static StanceTable GetStanceTable(long key) => Find(m_StanceTable, key);
		public static SetItemDataTable GetSetItemDataTable(long key) => Find(m_SetItemDataTable, key);
		public static MapRewardInfoTable GetMapRewardInfoTable(long key) => Find(m_MapRewardInfoTable, key);
		public static MapBossInfoTable GetMapBossInfoTable(long key) => Find(m_MapBossInfoTable, key);
		public static JewelSocketChangeDataTable GetJewelSocketChangeDataTable(long key) => Find(m_JewelSocketChangeDataTable, key);
		public static ItemOptionDataTable GetItemOptionDataTable(long key) => Find(m_ItemOptionDataTable, key);
		public static ItemEnchantDataTable GetItemEnchantDataTable(long key) => Find(m_ItemEnchantDataTable, key);
		public static ItemDismantleDataTable GetItemDismantleDataTable(long key) => Find(m_ItemDismantleDataTable, key);
		public static PetOpenLevelUpPerPriceTable GetPetOpenLevelUpPerPriceTable(long key) => Find(m_PetOpenLevelUpPerPriceTable, key);
		/// <summary>
		/// These return the single-row objects directly, and each can be null.
		/// </summary>
		public static ShopFactorDataTable GetShopFactorDataTable() => m_ShopFactorDataTable;
		public static RestrictionDataTable GetRestrictionDataTable() => m_RestrictionDataTable;
		public static MapFactorDataTable GetMapFactorDataTable() => m_MapFactorDataTable;
		public static PvpDataTable GetPvpDataTable() => m_PvpDataTable;
		public static NpcFactorDataTable GetNpcFactorDataTable() => m_NpcFactorDataTable;
		//! 보석 아이템의 하위 종류(오름차순)
		public static List<int> GetJewelSubkind() => m_JewelSubkind;
		//! 미션별 첫 단계 인덱스 (미션키 * 100 + 단계)
		public static List<int> GetMissionVec() => m_MissionVec;
		/// <summary>
		/// Step-1 indices of achievement and daily missions, in source order, chosen by the same
		/// rule as GetMissionVec.
		/// </summary>
		public static List<int> GetAcvMissionVec() => m_AcvMissionVec;
		public static List<int> GetDayMissionVec() => m_DayMissionVec;

		//! 펫 상자 보상: 그 등급의 펫 가운데 하나, 그 등급이 없으면 아무 펫.
		//! 소환 인덱스 = (등급 - 1) * 1000 + 펫 인덱스 + 1 이고, 돌려주는 펫 인덱스는 0부터
		public static int GetPetRandomBoxReward(int lGrade)
		{
			// candidates gathers pets of the requested grade and all gathers every pet. The
			// Contains checks keep each pet index once, so a pet listed in several summon rows is
			// not favored.
			List<int> candidates = new List<int>(), all = new List<int>();
			foreach (KeyValuePair<long, SummonDataTable> pair in m_SummonDataTable)
			{
				// The summon key's last three digits minus one give the pet index; for example,
				// key 2005 gives 5 - 1 = 4.
				int nPetIndex = (int)(pair.Key % 1000) - 1;
				if (pair.Value.m_lGrade == lGrade && !candidates.Contains(nPetIndex)) candidates.Add(nPetIndex);
				if (!all.Contains(nPetIndex)) all.Add(nPetIndex);
			}
			// With no pet of the requested grade, any pet can be drawn.
			if (candidates.Count == 0) candidates = all;
			// An empty summon table yields 0, the same value as the first pet index. Otherwise
			// Next picks uniformly from 0 to Count - 1.
			return candidates.Count == 0 ? 0 : candidates[m_Random.Next(candidates.Count)];
		}

		// "이름`값,값|값,값" 형식의 칸에서 ` 뒤의 값들
		static string[] Values(string cell, char delim)
		{
			// A null or empty cell gives no values. A cell without a backtick is read whole, and
			// only the first backtick splits the name from the values.
			if (string.IsNullOrEmpty(cell)) return new string[0];
			int mark = cell.IndexOf('`');
			string values = mark < 0 ? cell : cell.Substring(mark + 1);
			// Split keeps empty pieces, so "a`1,,2" split on commas gives three strings, the
			// middle one empty.
			return values.Length == 0 ? new string[0] : values.Split(delim);
		}
		static List<int> Ints(string cell)
		{
			List<int> output = new List<int>();
			// Pieces that do not parse after trimming are dropped, so "a`1, x,3" gives [1, 3] and
			// every later number shifts position. Parsing uses the current culture.
			foreach (string s in Values(cell, ','))
			{
				int v;
				if (int.TryParse(s.Trim(), out v)) output.Add(v);
			}
			return output;
		}
		static float[] Floats(string cell)
		{
			string[] s = Values(cell, ',');
			float a, b;
			// A missing or unreadable first number becomes 0, and a missing second copies the
			// first. So "a`0.8,1.2" gives {0.8, 1.2}, "a`0.8" gives {0.8, 0.8} and an empty cell
			// gives {0, 0}. The invariant culture fixes '.' as the decimal mark.
			if (s.Length == 0 || !float.TryParse(s[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a)) a = 0f;
			if (s.Length < 2 || !float.TryParse(s[1], NumberStyles.Float, CultureInfo.InvariantCulture, out b)) b = a;
			return new float[] { a, b };
		}
		// "id,개수|id,개수" (개수가 없으면 1)
		static void Pairs(string cell, List<int> ids, List<int> counts)
		{
			// Each |-separated zone gives one pair, so "a`101,3|102" appends 101 and 102 to ids
			// and 3 and 1 to counts. A zone whose id does not parse is skipped whole, which keeps
			// both lists the same length. The lists are appended to, never cleared.
			foreach (string zone in Values(cell, '|'))
			{
				string[] s = zone.Split(',');
				int id, count;
				if (!int.TryParse(s[0].Trim(), out id)) continue;
				ids.Add(id);
				counts.Add(s.Length > 1 && int.TryParse(s[1].Trim(), out count) ? count : 1);
			}
		}
		// 같은 첫 키를 가진 줄들에 0부터 차례로 둘째 키를 붙인다
		static long NextKey(Dictionary<long, int> order, long lKey1)
		{
			int n;
			// TryGetValue leaves n at 0 for a new group, so group 7 gets keys 700000, 700001 and
			// so on in row order. Each loader passes a fresh order dictionary, so the numbering
			// restarts on every load.
			order.TryGetValue(lKey1, out n);
			order[lKey1] = n + 1;
			return CalcDoubleKeyDataIndex(lKey1, n);
		}
		static void Add<T>(Dictionary<long, T> dic, long key, T value)
		{
			// A repeated key keeps the first row and drops later ones silently, where
			// Dictionary.Add would throw.
			if (!dic.ContainsKey(key)) dic.Add(key, value);
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// 모든 테이블을 읽는다. 다시 부르면 처음부터 다시 읽는다.
		/// </summary>
		//--------------------------------------------------------------------------------
		public static void Load()
		{
			// No loader reads another loader's tables, so the order of these calls does not change
			// the results.
			LoadItem();
			LoadCharacter();
			LoadMission();
			LoadShop();
			LoadFactors();
			LoadRandomBox();
			LoadLevelUp();
			LoadSummon();
			LoadMap();
			LoadNpcDrop();
			LoadAttendReward();
			LoadSetItem();
			LoadJewelSocketChange();
			LoadItemOption();
			LoadItemEnchant();
			LoadItemDismantle();
			LoadPetOpenLevelUpPerPrice();
		}

		static void LoadItem()
		{
			CExcelData_ITEM_DATA t = CExcelData_ITEM_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			// Cleared before the refill so a reload drops rows that are gone from the source.
			m_ItemDataTable.Clear();
			m_JewelSubkind.Clear();
			for (int i = 0; i < t.ITEM_DATABASE_nRecordCount; ++i)
			{
				ItemDataTable d = new ItemDataTable();
				d.m_lItemKind = t.ITEM_DATABASE_GetITEM_KIND(i);
				d.m_lClassKind = t.ITEM_DATABASE_GetCLASS_KIND(i);
				d.m_lItemSubKind = t.ITEM_DATABASE_GetITEM_SUBKIND(i);
				d.m_lGrade = t.ITEM_DATABASE_GetGRADE(i);
				d.m_lSetGroupID = t.ITEM_DATABASE_GetSET_GROUP_ID(i);
				d.m_lDisMantleID = (int)t.ITEM_DATABASE_GetDISMANTLE_ID(i);
				d.m_lStackCount = t.ITEM_DATABASE_GetSTACK_COUNT(i);
				d.m_lPriceSell = (int)t.ITEM_DATABASE_GetPRICE_SELL(i);
				d.m_lRandomOptionID = (int)t.ITEM_DATABASE_GetRANDOM_OPTION_ID(i);
				d.m_lOptionCount = t.ITEM_DATABASE_GetOPTION_COUNT(i);
				d.m_lSocketCount = (int)t.ITEM_DATABASE_GetSOCKET_COUNT(i);
				d.m_lSocketCountMax = (int)t.ITEM_DATABASE_GetSOCKET_COUNT_MAX(i);
				float[] r = Floats(t.ITEM_DATABASE_GetITEM_ATTACK_MIN_RATIO(i));
				d.m_fItemAttackMinRatioMin = r[0]; d.m_fItemAttackMinRatioMax = r[1];
				r = Floats(t.ITEM_DATABASE_GetITEM_ATTACK_MAX_RATIO(i));
				d.m_fItemAttackMaxRatioMin = r[0]; d.m_fItemAttackMaxRatioMax = r[1];
				r = Floats(t.ITEM_DATABASE_GetITEM_DEF_MAX_RATIO(i));
				d.m_fItemDefMaxRatioMin = r[0]; d.m_fItemDefMaxRatioMax = r[1];
				r = Floats(t.ITEM_DATABASE_GetITEM_HP_MAX_RATIO(i));
				d.m_fItemHpMaxRatioMin = r[0]; d.m_fItemHpMaxRatioMax = r[1];
				// Keyed by item code. The jewel subkind check below still runs for a row whose
				// code was a duplicate and so was not stored.
				Add(m_ItemDataTable, t.ITEM_DATABASE_GetITEM_CODE(i), d);
				if (d.m_lItemKind == (int)ItemData.eITEM_KIND.JEWEL && !m_JewelSubkind.Contains(d.m_lItemSubKind))
					m_JewelSubkind.Add(d.m_lItemSubKind);
			}
			// Sorted after the loop so GetJewelSubkind returns subkinds in ascending order.
			m_JewelSubkind.Sort();
		}

		static void LoadCharacter()
		{
			CExcelData_CHARACTER_DATA t = CExcelData_CHARACTER_DATA.instance;
			CExcelData_STANCE_DATA s = CExcelData_STANCE_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			s.Create();
			s.MEMORYTEXT_Create();
			m_CharacterDataTable.Clear();
			m_StanceTable.Clear();
			for (int i = 0; i < t.CHARACTER_DATABASE_nRecordCount; ++i)
			{
				CharacterDataTable d = new CharacterDataTable();
				// Equipment is a plain id list, while start items and potions go through Pairs, so
				// any of them listed without a count gets 1.
				d.m_EquipItemVec = Ints(t.CHARACTER_DATABASE_GetEQUIP_FIRST(i));
				Pairs(t.CHARACTER_DATABASE_GetITEM_FIRST(i), d.m_StartItemVec, d.m_StartItemCountVec);
				Pairs(t.CHARACTER_DATABASE_GetPOTION_FIRST(i), d.m_StartPotionVec, d.m_StartPotionCountVec);
				int nClassID = t.CHARACTER_DATABASE_GetCLASS_ID(i);
				// Keyed by class id, not by row position.
				Add(m_CharacterDataTable, nClassID, d);
				// 직업마다 스탠스 두 줄이 차례로 있다 (PlayerManager와 같은 배치). 둘째 키는 그 안의 순서 0, 1
				for (int j = i * 2; j < i * 2 + 2 && j < s.STANCE_DATABASE_nRecordCount; ++j)
				{
					StanceTable st = new StanceTable();
					st.m_ActiveSkillVec = Ints(s.STANCE_DATABASE_GetACTIVE_SKILL_ID(j));
					// Character row i takes stance rows 2i and 2i+1; for example, class id 3 on
					// row 1 gets stance rows 2 and 3 under keys 300000 and 300001. If the stance
					// source runs short, later classes get one stance entry or none.
					Add(m_StanceTable, CalcDoubleKeyDataIndex(nClassID, j - i * 2), st);
				}
			}
		}

		static void LoadMission()
		{
			CExcelData_MISSION_DATA t = CExcelData_MISSION_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_MissionDataTable.Clear();
			m_MissionVec.Clear();
			m_AcvMissionVec.Clear();
			m_DayMissionVec.Clear();
			for (int i = 0; i < t.MISSION_DATABASE_nRecordCount; ++i)
			{
				MissionDataTable d = new MissionDataTable();
				d.m_lMissionValue = t.MISSION_DATABASE_GetMISSION_VALUE(i);
				// Any nonzero source value counts as repeatable.
				d.m_bMissionRepeat = t.MISSION_DATABASE_GetMISSION_REPEAT(i) != 0;
				d.m_lInitType = t.MISSION_DATABASE_GetMISSION_INIT_TYPE(i);
				d.m_lRewardType = t.MISSION_DATABASE_GetREWARD_TYPE(i);
				d.m_lRewardIndex1 = (int)t.MISSION_DATABASE_GetREWARD_INDEX(i);
				d.m_lRewardValue = (int)t.MISSION_DATABASE_GetREWARD_VALUE(i);
				d.m_lCount = t.MISSION_DATABASE_GetMISSION_COUNT(i);
				// 인덱스 = 종류 * 1000 + 타입 * 100 + 단계
				int index = (int)t.MISSION_DATABASE_GetINDEX(i);
				Add(m_MissionDataTable, index, d);
				// Only step-1 rows enter the lists: 2101 passes and 2103 does not. The type digit
				// is index % 1000 / 100, so 2101 gives 1. A type that matches none of the three
				// cases below is stored in the table but listed nowhere.
				if (index % 100 != 1) continue;
				switch ((eMISSION_TYPE)(index % 1000 / 100))
				{
					case eMISSION_TYPE.eNORMAL: m_MissionVec.Add(index); break;
					case eMISSION_TYPE.eACHIEVEMENT: m_AcvMissionVec.Add(index); break;
					case eMISSION_TYPE.eDAILY: m_DayMissionVec.Add(index); break;
				}
			}
		}

		static void LoadShop()
		{
			CExcelData_SHOP_DATA t = CExcelData_SHOP_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_ShopDataTable.Clear();
			// Rows sharing a shop INDEX get second keys 0, 1, 2 in file order, so the items of
			// index 12 sit at 1200000, 1200001 and so on. A caller can walk n upward until
			// GetShopDataTable returns null.
			Dictionary<long, int> order = new Dictionary<long, int>();
			for (int i = 0; i < t.SHOP_DATABASE_nRecordCount; ++i)
			{
				ShopDataTable d = new ShopDataTable();
				d.m_lShopType = t.SHOP_DATABASE_GetSHOP_TYPE(i);
				d.m_lCostType = t.SHOP_DATABASE_GetCOST_TYPE(i);
				d.m_lCostValue = (int)t.SHOP_DATABASE_GetCOST_VALUE(i);
				d.m_lItemType = t.SHOP_DATABASE_GetITEM_TYPE(i);
				d.m_lItemValue = (int)t.SHOP_DATABASE_GetITEM_VALUE(i);
				d.m_lGiveCount = t.SHOP_DATABASE_GetGIVE_COUNT(i);
				d.m_lFixRageType = t.SHOP_DATABASE_GetITEM_FIXRAGE_TYPE(i);
				d.m_sItemName = t.SHOP_DATABASE_GetITEM_NAME(i);
				Add(m_ShopDataTable, NextKey(order, t.SHOP_DATABASE_GetINDEX(i)), d);
			}
		}

		//! 한 줄짜리 테이블들 (첫 줄을 쓴다)
		static void LoadFactors()
		{
			CExcelData_SHOPITEM_LV_UP_FACTOR_DATA sf = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance;
			sf.Create();
			sf.MEMORYTEXT_Create();
			// Reset first so an empty source leaves the getter returning null rather than the
			// previous load's data. The same pattern repeats for each single-row table below.
			m_ShopFactorDataTable = null;
			if (sf.SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount > 0)
			{
				ShopFactorDataTable d = new ShopFactorDataTable();
				d.m_lAttCostQuot = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_QUOT(0);
				d.m_lAttCostNorm = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_NORM(0);
				d.m_lAttBaseCostValue = (int)sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_COST_VALUE(0);
				d.m_lDefCostQuot = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_QUOT(0);
				d.m_lDefCostNorm = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_NORM(0);
				d.m_lDefBaseCostValue = (int)sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_COST_VALUE(0);
				d.m_lGoldCostQuot = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_QUOT(0);
				d.m_lGoldCostNorm = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_NORM(0);
				d.m_lGoldBaseCostValue = (int)sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_COST_VALUE(0);
				// The Coin fields are filled from the MEDAL columns.
				d.m_lCoinCostQuot = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_QUOT(0);
				d.m_lCoinCostNorm = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_NORM(0);
				d.m_lCoinBaseCostValue = (int)sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_COST_VALUE(0);
				d.m_lHPCostQuot = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_COST_QUOT(0);
				d.m_lHPCostNorm = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_COST_NORM(0);
				d.m_BaseHPCostValue = (int)sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_COST_VALUE(0);
				d.m_lCoinBQuot = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_QUOT(0);
				d.m_lCoinBNorm = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_NORM(0);
				d.m_lCoinBValue = (int)sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(0);
				d.m_lMedalAddQuotValue = sf.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_ADD_QUOTVALUE(0);
				m_ShopFactorDataTable = d;
			}

			CExcelData_RESTRICTION_DATA rs = CExcelData_RESTRICTION_DATA.instance;
			rs.Create();
			rs.MEMORYTEXT_Create();
			m_RestrictionDataTable = null;
			if (rs.RESTRICTION_DATABASE_nRecordCount > 0)
			{
				m_RestrictionDataTable = new RestrictionDataTable
				{
					m_lCharMaxLevel = rs.RESTRICTION_DATABASE_GetCHAR_MAX_LV(0),
					m_lAddInvenSlot = rs.RESTRICTION_DATABASE_GetADD_INVEN_SLOT(0),
					m_lAddInvenCountLimit = rs.RESTRICTION_DATABASE_GetADD_INVEN_COUNT_LIMIT(0),
					m_IAddInvenCash = rs.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0),
					m_lRsAddCash = rs.RESTRICTION_DATABASE_GetRS_ADD_CASH(0),
					m_lUsAddCash = rs.RESTRICTION_DATABASE_GetUS_ADD_CASH(0),
				};
			}

			CExcelData_MAP_FACTOR_DATA mf = CExcelData_MAP_FACTOR_DATA.instance;
			mf.Create();
			mf.MEMORYTEXT_Create();
			m_MapFactorDataTable = null;
			if (mf.MAP_FACTOR_DATABASE_nRecordCount > 0)
			{
				m_MapFactorDataTable = new MapFactorDataTable
				{
					m_StageReborn_ExpQuot = mf.MAP_FACTOR_DATABASE_GetSTAGE_REBORN_EXP_QUOT(0),
					m_StageReborn_ExpCoef = mf.MAP_FACTOR_DATABASE_GetSTAGE_REBORN_EXP_COEF(0),
					m_CoinQuot = mf.MAP_FACTOR_DATABASE_GetMEDAL_QUOT(0),
					m_CoinNorm = mf.MAP_FACTOR_DATABASE_GetMEDAL_NORM(0),
					m_CoinValue = mf.MAP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(0),
				};
			}

			CExcelData_PVP_DATA pvp = CExcelData_PVP_DATA.instance;
			pvp.Create();
			pvp.MEMORYTEXT_Create();
			m_PvpDataTable = null;
			if (pvp.PVP_DATABASE_nRecordCount > 0)
			{
				m_PvpDataTable = new PvpDataTable
				{
					m_ticketMax = pvp.PVP_DATABASE_GetPVP_TICKET_MAX(0),
					m_recoverySec = pvp.PVP_DATABASE_GetPVP_RECOVERY_SEC(0),
				};
			}

			CExcelData_NPC_FACTOR_DATA nf = CExcelData_NPC_FACTOR_DATA.instance;
			nf.Create();
			nf.MEMORYTEXT_Create();
			m_NpcFactorDataTable = null;
			if (nf.NPC_FACTOR_DATABASE_nRecordCount > 0)
			{
				m_NpcFactorDataTable = new NpcFactorDataTable
				{
					m_PetGoldStart = nf.NPC_FACTOR_DATABASE_GetPET_GOLD_START(0),
					m_PetGoldNorm = nf.NPC_FACTOR_DATABASE_GetPET_GOLD_NORM(0),
					m_PetGoldQuot = nf.NPC_FACTOR_DATABASE_GetPET_GOLD_QUOT(0),
					m_PetExpNorm = nf.NPC_FACTOR_DATABASE_GetPET_EXP_NORM(0),
					m_PetExpQuot = nf.NPC_FACTOR_DATABASE_GetPET_EXP_QUOT(0),
					m_PetEnchantStoneStart = nf.NPC_FACTOR_DATABASE_GetUPGRADE_STONE_START(0),
					m_PetEnchantStoneNorm = nf.NPC_FACTOR_DATABASE_GetUPGRADE_STONE_NORM(0),
				};
			}
		}

		static void LoadRandomBox()
		{
			CExcelData_RANDOMBOX_DATA t = CExcelData_RANDOMBOX_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_RandomBoxDataTable.Clear();
			Dictionary<long, int> order = new Dictionary<long, int>();
			for (int i = 0; i < t.RANDOMBOX_DATABASE_nRecordCount; ++i)
			{
				RandomBoxDataTable d = new RandomBoxDataTable();
				d.m_lSlotRate = t.RANDOMBOX_DATABASE_GetSLOT_RATE(i);
				d.m_lItemType = (int)t.RANDOMBOX_DATABASE_GetITEM_TYPE(i);
				d.m_llimitStage = t.RANDOMBOX_DATABASE_GetLIMIT_STAGE(i);
				d.m_lItemTier = (int)t.RANDOMBOX_DATABASE_GetITEM_TIER(i);
				d.m_lItemGrade = (int)t.RANDOMBOX_DATABASE_GetITEM_GRADE(i);
				// Random box rows are grouped by INDEX_GROUP and numbered within each group by
				// NextKey.
				Add(m_RandomBoxDataTable, NextKey(order, t.RANDOMBOX_DATABASE_GetINDEX_GROUP(i)), d);
			}
		}

		static void LoadLevelUp()
		{
			CExcelData_LEVELUP_DATA t = CExcelData_LEVELUP_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_LevelUpDataTable.Clear();
			for (int i = 0; i < t.LEVELUP_DATABASE_nRecordCount; ++i)
			{
				LevelUpDataTable d = new LevelUpDataTable();
				d.m_lNextExp = t.LEVELUP_DATABASE_GetNEXT_EXP(i);
				// Keyed by (class group, level index), while the reborn table below uses the level
				// index alone.
				Add(m_LevelUpDataTable, CalcDoubleKeyDataIndex(t.LEVELUP_DATABASE_GetCLASS_GROUP(i), t.LEVELUP_DATABASE_GetLEVEL_INDEX(i)), d);
			}

			CExcelData_LEVELUP_REBORN_DATA r = CExcelData_LEVELUP_REBORN_DATA.instance;
			r.Create();
			r.MEMORYTEXT_Create();
			m_LevelUpRebornDataTable.Clear();
			for (int i = 0; i < r.LEVELUP_REBORN_DATABASE_nRecordCount; ++i)
			{
				LevelUpRebornDataTable d = new LevelUpRebornDataTable();
				d.m_NextExp = (int)r.LEVELUP_REBORN_DATABASE_GetNEXT_EXP(i);
				d.m_Max_Lv_Char = r.LEVELUP_REBORN_DATABASE_GetCHARACTER_MAX_LV(i);
				d.m_add_Max_Lv_Character = r.LEVELUP_REBORN_DATABASE_GetSERVER_ADD_CHARACTER_MAX_LV(i);
				d.m_Max_Lv_Pet = r.LEVELUP_REBORN_DATABASE_GetSUMMON_MAX_LV(i);
				d.m_add_Max_Lv_Pet = r.LEVELUP_REBORN_DATABASE_GetSERVER_ADD_SUMMON_MAX_LV(i);
				d.m_Stat_Max_Lv_Base = r.LEVELUP_REBORN_DATABASE_GetMEDALSHOP_STAT_MAX_LV(i);
				d.m_Stat_Max_Lv_Coin = r.LEVELUP_REBORN_DATABASE_GetMEDALSHOP_COIN_MAX_LV(i);
				d.m_fCoinGainRatio = r.LEVELUP_REBORN_DATABASE_GetLV_COIN_GAIN_RATIO(i);
				d.m_fJumpFloorMaxRatioAdd = r.LEVELUP_REBORN_DATABASE_GetLV_JUMPFLOOR_MAXRATIO_ADD(i);
				Add(m_LevelUpRebornDataTable, r.LEVELUP_REBORN_DATABASE_GetLEVEL_INDEX(i), d);
			}
		}

		static void LoadSummon()
		{
			CExcelData_SUMMON_DATA t = CExcelData_SUMMON_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_SummonDataTable.Clear();
			for (int i = 0; i < t.SUMMON_DATABASE_nRecordCount; ++i)
			{
				SummonDataTable d = new SummonDataTable();
				d.m_SummonMaxEnchant = t.SUMMON_DATABASE_GetMAX_UPGRADE(i);
				d.m_ChangeCount = t.SUMMON_DATABASE_GetCHANGE_COUNT(i);
				d.m_lGrade = t.SUMMON_DATABASE_GetGRADE(i);
				// GetPetRandomBoxReward decodes these keys, taking key % 1000 - 1 as the pet
				// index.
				Add(m_SummonDataTable, t.SUMMON_DATABASE_GetSUMMON_INDEX(i), d);
			}
		}

		static void LoadMap()
		{
			CExcelData_MAP_DATA t = CExcelData_MAP_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_MapDataTable.Clear();
			for (int i = 0; i < t.MAP_DATABASE_nRecordCount; ++i)
			{
				MapDataTable d = new MapDataTable();
				d.m_lRewardGroup = t.MAP_DATABASE_GetREWARD_GROUP(i);
				Add(m_MapDataTable, t.MAP_DATABASE_GetSTAGE_INDEX(i), d);
			}

			CExcelData_MAP_REWARD_INFO ri = CExcelData_MAP_REWARD_INFO.instance;
			ri.Create();
			ri.MEMORYTEXT_Create();
			m_MapRewardInfoTable.Clear();
			for (int i = 0; i < ri.MAP_REWARD_INFOBASE_nRecordCount; ++i)
			{
				MapRewardInfoTable d = new MapRewardInfoTable();
				// "이름`타입,값|타입,값"
				Pairs(ri.MAP_REWARD_INFOBASE_GetREWARD_TYPE(i), d.m_RewardTypeVec, d.m_RewardValueVec);
				// Keyed by (stage, cleared wave).
				Add(m_MapRewardInfoTable, CalcDoubleKeyDataIndex(ri.MAP_REWARD_INFOBASE_GetSTAGE_INDEX(i), ri.MAP_REWARD_INFOBASE_GetWAVE_CLEAR(i)), d);
			}

			CExcelData_MAP_BOSS_INFO bi = CExcelData_MAP_BOSS_INFO.instance;
			bi.Create();
			bi.MEMORYTEXT_Create();
			m_MapBossInfoTable.Clear();
			for (int i = 0; i < bi.MAP_BOSS_INFOBASE_nRecordCount; ++i)
			{
				MapBossInfoTable d = new MapBossInfoTable();
				d.m_EnterTicketValue = bi.MAP_BOSS_INFOBASE_GetENTER_TICKET_NUM(i);
				// 보상 칸은 "이름`인덱스,최소,최대"
				foreach (string cell in new string[] { bi.MAP_BOSS_INFOBASE_GetREWARD_1(i), bi.MAP_BOSS_INFOBASE_GetREWARD_2(i), bi.MAP_BOSS_INFOBASE_GetREWARD_3(i) })
				{
					List<int> v = Ints(cell);
					// A cell with fewer than three readable numbers adds nothing, so m_RewardInfo
					// holds zero to three rewards, in column order.
					if (v.Count < 3) continue;
					RewardInfo reward = new RewardInfo();
					reward.index = v[0]; reward.randMin = v[1]; reward.randMax = v[2];
					d.m_RewardInfo.Add(reward);
				}
				// Keyed by (stage, boss level).
				Add(m_MapBossInfoTable, CalcDoubleKeyDataIndex(bi.MAP_BOSS_INFOBASE_GetSTAGE_INDEX(i), bi.MAP_BOSS_INFOBASE_GetBOSS_LV(i)), d);
			}
		}

		static void LoadNpcDrop()
		{
			CExcelData_NPC_DROP_DATA t = CExcelData_NPC_DROP_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_NpcDropDataTable.Clear();
			Dictionary<long, int> order = new Dictionary<long, int>();
			for (int i = 0; i < t.NPC_DROP_DATABASE_nRecordCount; ++i)
			{
				NpcDropDataTable d = new NpcDropDataTable();
				d.m_DropRate = t.NPC_DROP_DATABASE_GetDROP_RATE(i);
				d.m_DropType = t.NPC_DROP_DATABASE_GetDROP_TYPE(i);
				d.m_DropRewardGroupID = t.NPC_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(i);
				List<int> count = Ints(t.NPC_DROP_DATABASE_GetVALUE_COUNT(i));
				d.m_ValueCountMin = count.Count > 0 ? count[0] : 0;
				// "a`2,5" gives a range of 2 to 5; a single number gives the same min and max; an
				// empty cell gives 0 and 0.
				d.m_ValueCountMax = count.Count > 1 ? count[1] : d.m_ValueCountMin;
				// Grouped by INDEX_GROUP through NextKey.
				Add(m_NpcDropDataTable, NextKey(order, t.NPC_DROP_DATABASE_GetINDEX_GROUP(i)), d);
			}
		}

		static void LoadAttendReward()
		{
			CExcelData_ATTEND_REWARD t = CExcelData_ATTEND_REWARD.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_AttendRewardTable.Clear();
			for (int i = 0; i < t.ATTEND_REWARDBASE_nRecordCount; ++i)
			{
				AttendRewardTable d = new AttendRewardTable();
				d.m_lRewardType = t.ATTEND_REWARDBASE_GetREWARD_TYPE(i);
				d.m_lRewardIndex = (int)t.ATTEND_REWARDBASE_GetREWARD_INDEX(i);
				d.m_lRewardQty = (int)t.ATTEND_REWARDBASE_GetREWARD_QUANTITY(i);
				// Keyed by (reward index, accumulated day).
				Add(m_AttendRewardTable, CalcDoubleKeyDataIndex(t.ATTEND_REWARDBASE_GetINDEX(i), t.ATTEND_REWARDBASE_GetACCRUE_DAY(i)), d);
			}
		}

		static void LoadSetItem()
		{
			CExcelData_SET_ITEM_DATA t = CExcelData_SET_ITEM_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_SetItemDataTable.Clear();
			Dictionary<long, int> order = new Dictionary<long, int>();
			for (int i = 0; i < t.SET_ITEM_DATABASE_nRecordCount; ++i)
			{
				SetItemDataTable d = new SetItemDataTable();
				d.m_lSetCount = t.SET_ITEM_DATABASE_GetSET_COUNT(i);
				// m_lAffect is read from the NOT_AFFECT_CODE column.
				d.m_lAffect = t.SET_ITEM_DATABASE_GetNOT_AFFECT_CODE(i);
				d.m_AffectValue = t.SET_ITEM_DATABASE_GetAFFECT_VALUE(i);
				// Grouped by SET_INDEX, with each row of a set taking the next second key.
				Add(m_SetItemDataTable, NextKey(order, t.SET_ITEM_DATABASE_GetSET_INDEX(i)), d);
			}
		}

		static void LoadJewelSocketChange()
		{
			CExcelData_JEWEL_SOCKET_CHANGE_DATA t = CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_JewelSocketChangeDataTable.Clear();
			for (int i = 0; i < t.JEWEL_SOCKET_CHANGE_DATABASE_nRecordCount; ++i)
			{
				JewelSocketChangeDataTable d = new JewelSocketChangeDataTable();
				d.m_ChangeMaxCount = t.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_COUNT_MAX(i);
				d.m_Price_Cash = t.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_CASH_PRICE(i);
				d.m_Price_Init = t.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_INIT_PRICE(i);
				// Keyed by grade alone.
				Add(m_JewelSocketChangeDataTable, t.JEWEL_SOCKET_CHANGE_DATABASE_GetGRADE(i), d);
			}
		}

		static void LoadItemOption()
		{
			CExcelData_ITEM_OPTION_DATA t = CExcelData_ITEM_OPTION_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_ItemOptionDataTable.Clear();
			Dictionary<long, int> order = new Dictionary<long, int>();
			for (int i = 0; i < t.ITEM_OPTION_DATABASE_nRecordCount; ++i)
			{
				ItemOptionDataTable d = new ItemOptionDataTable();
				d.m_lOptionRate = (int)t.ITEM_OPTION_DATABASE_GetOPTION_RATE(i);
				d.m_lOptionAbility = t.ITEM_OPTION_DATABASE_GetOPTION_ABILITY(i);
				d.m_dAbilityValueMin = t.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MIN(i);
				d.m_dAbilityValueMax = t.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MAX(i);
				// Rows of one option group become second keys 0, 1, 2 in file order.
				Add(m_ItemOptionDataTable, NextKey(order, t.ITEM_OPTION_DATABASE_GetGROUP_INDEX(i)), d);
			}
		}

		static void LoadItemEnchant()
		{
			CExcelData_ITEM_ENCHANT_DATA t = CExcelData_ITEM_ENCHANT_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_ItemEnchantDataTable.Clear();
			for (int i = 0; i < t.ITEM_ENCHANT_DATABASE_nRecordCount; ++i)
			{
				ItemEnchantDataTable d = new ItemEnchantDataTable();
				d.m_Rate_Low = t.ITEM_ENCHANT_DATABASE_GetLOW_ENCHANT_RATE(i);
				d.m_Rate_Middle = t.ITEM_ENCHANT_DATABASE_GetMIDDLE_ENCHANT_RATE(i);
				d.m_Rate_High = t.ITEM_ENCHANT_DATABASE_GetHIGH_ENCHANT_RATE(i);
				d.m_Rate_Highest = t.ITEM_ENCHANT_DATABASE_GetHIGHEST_ENCHANT_RATE(i);
				// Keyed by (enchant grade index, enchant level).
				Add(m_ItemEnchantDataTable, CalcDoubleKeyDataIndex(t.ITEM_ENCHANT_DATABASE_GetENCHANT_GRADE_INDEX(i), t.ITEM_ENCHANT_DATABASE_GetENCHANT_LEVEL(i)), d);
			}
		}

		static void LoadItemDismantle()
		{
			CExcelData_ITEM_DISMANTLE_DATA t = CExcelData_ITEM_DISMANTLE_DATA.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_ItemDismantleDataTable.Clear();
			Dictionary<long, int> order = new Dictionary<long, int>();
			for (int i = 0; i < t.ITEM_DISMANTL_DATABASE_nRecordCount; ++i)
			{
				ItemDismantleDataTable d = new ItemDismantleDataTable();
				// 백분율(소수 둘째 자리까지)을 만분율로: 서버는 1~10000 으로 굴린다
				d.m_lPercentage = (int)System.Math.Round(t.ITEM_DISMANTL_DATABASE_GetPERCENTAGE(i) * 100);
				d.m_DisItem = (int)t.ITEM_DISMANTL_DATABASE_GetDIS_ITEM(i);
				// Padded below to two entries: an empty cell gives [0, 0] and a single number v
				// gives [v, v].
				d.m_lMaterialCountVec = Ints(t.ITEM_DISMANTL_DATABASE_GetMATERIAL_COUNT(i));
				while (d.m_lMaterialCountVec.Count < 2) d.m_lMaterialCountVec.Add(d.m_lMaterialCountVec.Count == 0 ? 0 : d.m_lMaterialCountVec[0]);
				Add(m_ItemDismantleDataTable, NextKey(order, t.ITEM_DISMANTL_DATABASE_GetINDEX(i)), d);
			}
		}

		static void LoadPetOpenLevelUpPerPrice()
		{
			CExcelData_PET_OPEN_LEVELPERPRICE t = CExcelData_PET_OPEN_LEVELPERPRICE.instance;
			t.Create();
			t.MEMORYTEXT_Create();
			m_PetOpenLevelUpPerPriceTable.Clear();
			for (int i = 0; i < t.PET_OPEN_LEVELPERPRICEBASE_nRecordCount; ++i)
			{
				PetOpenLevelUpPerPriceTable d = new PetOpenLevelUpPerPriceTable();
				d.m_PriceOfLevelUp_1stSlot = t.PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_1_SLOT(i);
				d.m_PriceOfLevelUp_2ndSlot = t.PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_2_SLOT(i);
				d.m_PriceOfLevelUp_3rdSlot = t.PET_OPEN_LEVELPERPRICEBASE_GetLEVELPERPRICE_3_SLOT(i);
				// Keyed by (slot group type, slot level).
				Add(m_PetOpenLevelUpPerPriceTable, CalcDoubleKeyDataIndex(t.PET_OPEN_LEVELPERPRICEBASE_GetSLOT_GROUP_TYPE(i), t.PET_OPEN_LEVELPERPRICEBASE_GetSLOT_LEVEL(i)), d);
			}
		}
	}
}

namespace DataSchema
{
	/// <summary>
	/// An empty subclass, so calls made through DataSchema.DsDataTable reach the same static
	/// members and the same loaded data as syraVex.DsDataTable.
	/// </summary>
	public class DsDataTable : syraVex.DsDataTable {}
}
