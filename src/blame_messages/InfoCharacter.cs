// Info types of the game's protocol: characters, skills, pets, potions, tutorials and positions.
using System.Collections.Generic;

namespace blame_messages
{
	/// <summary>
	/// Character snapshot sent in the login, create, select and user-info replies. Only coin and
	/// gold here carry Specified flags, and every list starts empty rather than null.
	/// </summary>
	public class CharacterInfo
	{
		public double max_gaincoin;
		public double gaincoin;
		public double max_gaingold;
		public double gaingold;
		public long total_killmonster;
		public long killmonster;
		public long playtime;
		public int max_rebirthtimes;
		public int max_floor;
		/// <summary>
		/// The setter raises coinSpecified, which stays false until coin is assigned, so an unset
		/// value can be told apart from an assigned 0; nothing in the class clears the flag again.
		/// </summary>
		double _coin; public bool coinSpecified;
		public double coin { get { return _coin; } set { _coin = value; coinSpecified = true; } }
		double _gold; public bool goldSpecified;
		public double gold { get { return _gold; } set { _gold = value; goldSpecified = true; } }
		public long total_playtime;
		public int savedversion;
		public int rebirth_floor;
		public int rebirth_stone;
		public long rebirth_exp;
		public int rebirth_level;
		public int pvp_ticket_count;
		public int enter_count_enchantdg;
		public bool has_entered_enchantdg;
		public int enchant_stone;
		public int enter_count_rebirthdg;
		public bool has_entered_rebirthdg;
		public int rebirthtimes;
		public long lastresetpvppointtime;
		public int pvppoint;
		public int extendInventoryCount;
		public int extendinventorySlotCount;
		public long lastresetapointtime;
		public int apoint;
		public long exp;
		public int level;
		public CharacterClass attrclass;
		public string name;
		public int uid;
		public int ffpoint;
		public long lastresetffpointtime;
		public long currentstage;
		public long shopFreeTicketTime;
		public StanceType current_stance;
		public int fspoint;
		public int skillpoint2;
		public int trialgauge;
		public long lasttrialdungeon;
		public int daydungeoncheck;
		public long lastresettpointtime;
		public int trialpoint;
		public int skillpoint1;
		public long pvp_score;
		public double ticket_boss_dungeon;
		public double immotal_stone;
		public List<ItemInfo> items = new List<ItemInfo>();
		public List<BaseMaterialInfo> materials = new List<BaseMaterialInfo>();
		public List<WorldMapInfo> maps = new List<WorldMapInfo>();
		public List<PurchaseShopItemInfo> purchaseShopInfo = new List<PurchaseShopItemInfo>();
		public List<DungeonBossInfo> dungeon_boss_info = new List<DungeonBossInfo>();
	}

	/// <summary>
	/// Listed in CharacterInfo.dungeon_boss_info.
	/// </summary>
	public class DungeonBossInfo
	{
		public long boss_map_index;
		public long boss_level;
	}

	/// <summary>
	/// Listed per character in SelectCharacterRepl.skills and per member in MultiMemberInfo.skills.
	/// </summary>
	public class SkillInfo
	{
		public long id;
		public long stance;
		public long slot_no;
		public long first;
		public long second;
		public long third;
		public long fourth;
		public bool isopen;
	}

	/// <summary>
	/// Pet entry, sent in SelectCharacterRepl.mypets and SimpleCharacterInfoReq.petinfo. exp_level
	/// and exp are doubles, while the level fields are long.
	/// </summary>
	public class PetInfo
	{
		public long index;
		public long grade;
		public long level;
		public long toughen_level;
		public long enchant_level;
		public double exp_level;
		public double exp;
		public bool is_equip;
		public long equip_index;
		public bool acquire;
		public bool is_acquire;
		public bool is_die;
		public long cont_index;
		public long count;
	}

	/// <summary>
	/// Holds three fixed slots as separate level and pet index pairs rather than as a list.
	/// </summary>
	public class PetSlotInfo
	{
		public long type;
		public long first_slot_level;
		public long first_slot_petindex;
		public long second_slot_level;
		public long second_slot_petindex;
		public long third_slot_level;
		public long third_slot_petindex;
	}

	/// <summary>
	/// Sent in the create and select replies and in SimpleCharacterInfoReq.using_potion_info.
	/// </summary>
	public class PotionInfo
	{
		public long code;
		public long count;
		public long start_time;
		public long elapsed_time;
	}

	/// <summary>
	/// Sent alone in SetTutorialReq and returned as lists by the tutorial replies and
	/// SelectCharacterRepl.
	/// </summary>
	public class TutorialInfo
	{
		public TutorialType type;
		public bool is_complete;
	}

	public class Vec3
	{
		public float x;
		public float y;
		public float z;
	}

	public class Node
	{
		public int active;
		public int complete;
		public int action_number;
	}
}
