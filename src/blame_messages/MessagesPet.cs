// Requests and replies of the game's protocol: pets and pet slots.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// The Extensible base keeps unmatched wire fields here too. pet_slot_infos starts empty, and
	/// SwapPetSlotSetRepl and UnEquipPetSlotRepl share this exact layout.
	/// </summary>
	public class EquipPetSlotRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetSlotInfo> pet_slot_infos = new List<PetSlotInfo>();
	}
	public class EquipPetSlotReq : Extensible
	{
		public int pet_index;
		public int slot_index;
		public PetSlotType slot_type;
	}
	public class PetEnchantLevelRepl : Extensible
	{
		public ErrorCode error_code;
		public PetInfo petinfo;
		/// <summary>
		/// remain_enchant_stone is a flagged double here but a flagged long in
		/// InitItemSocketChangeCountRepl.
		/// </summary>
		double _remain_enchant_stone; public bool remain_enchant_stoneSpecified;
		public double remain_enchant_stone { get { return _remain_enchant_stone; } set { _remain_enchant_stone = value; remain_enchant_stoneSpecified = true; } }
		double _remain_gold; public bool remain_goldSpecified;
		public double remain_gold { get { return _remain_gold; } set { _remain_gold = value; remain_goldSpecified = true; } }
	}
	public class PetEnchantLevelReq : Extensible
	{
		/// <summary>
		/// pet_index is a long here but an int in EquipPetSlotReq and UnEquipPetSlotReq, so passing
		/// it on needs a narrowing cast.
		/// </summary>
		public long pet_index;
		public double total_gold;
	}
	public class PetExpLevelUpRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetInfo> petinfos = new List<PetInfo>();
	}
	public class PetExpLevelUpReq : Extensible
	{
		/// <summary>
		/// mypets starts empty and can carry any number of PetInfo entries.
		/// </summary>
		public List<PetInfo> mypets = new List<PetInfo>();
	}
	public class PetGradeUpRepl : Extensible
	{
		public ErrorCode error_code;
		public PetInfo petinfo;
	}
	public class PetGradeUpReq : Extensible
	{
		public PetInfo petinfo;
	}
	public class PetSlotLevelUpRepl : Extensible
	{
		public ErrorCode error_code;
		long _remain_cash; public bool remain_cashSpecified;
		public long remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
		public int slot_index;
		public long slot_level;
		/// <summary>
		/// slot_type is an int here but a PetSlotType in PetSlotLevelUpReq. Moving between them
		/// needs an explicit cast, and no check ensures the int matches a defined member.
		/// </summary>
		public int slot_type;
	}
	public class PetSlotLevelUpReq : Extensible
	{
		public int slot_index;
		public PetSlotType slot_type;
	}
	public class PutInPetRepl : Extensible
	{
		public ErrorCode error_code;
	}
	/// <summary>
	/// pvp_attack_power and total_gold are plain doubles, and mypets starts empty.
	/// </summary>
	public class PutInPetReq : Extensible
	{
		public long character_uid;
		public List<PetInfo> mypets = new List<PetInfo>();
		public double pvp_attack_power;
		public double total_gold;
	}
	public class SwapPetSlotSetRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetSlotInfo> pet_slot_infos = new List<PetSlotInfo>();
	}
	/// <summary>
	/// Has no members of its own.
	/// </summary>
	public class SwapPetSlotSetReq : Extensible { }
	public class UnEquipPetSlotRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetSlotInfo> pet_slot_infos = new List<PetSlotInfo>();
	}
	public class UnEquipPetSlotReq : Extensible
	{
		public int pet_index;
		public int slot_index;
		public PetSlotType slot_type;
	}
	public class UsePetRandomBoxRepl : Extensible
	{
		public ErrorCode error_code;
		public List<PetInfo> pets = new List<PetInfo>();
		/// <summary>
		/// Both totals are flagged doubles, so a reader can tell which of the two was sent.
		/// </summary>
		double _total_cash; public bool total_cashSpecified;
		public double total_cash { get { return _total_cash; } set { _total_cash = value; total_cashSpecified = true; } }
		double _total_coin; public bool total_coinSpecified;
		public double total_coin { get { return _total_coin; } set { _total_coin = value; total_coinSpecified = true; } }
	}
	public class UsePetRandomBoxReq : Extensible
	{
		public long shop_index;
	}
}
