/*
 * Subclasses blame_messages data types under the same names and adds set_ methods that each assign
 * one inherited member, with no checks, so values are kept as passed and a later call overwrites.
 * The reply builders in messages.cs create these types through their add_ and mutable_ methods and
 * fill them with these setters. PurchaseShopItemInfo, PvpInfo and WorldMapInfo have only an empty
 * constructor and add nothing to their bases.
 */
namespace syraVex.JalvaLor
{
	//----------------------------------------------------------------------------------------
	public class PetInfo : blame_messages.PetInfo
	{
		/// <summary>
		/// Created by mutable_petinfo, add_petinfos, add_pet_info and add_mypets in messages.cs.
		/// </summary>
		public PetInfo()
		{			
		}

		public void set_index(long lValue)
		{
			this.index = lValue;
		}

		public void set_grade(long lValue)
		{
			this.grade = lValue;
		}

		public void set_level(long lValue)
		{
			this.level = lValue;
		}

		public void set_toughen_level(long lValue)
		{
			this.toughen_level = lValue;
		}

		public void set_enchant_level(long lValue)
		{
			this.enchant_level = lValue;
		}

		public void set_exp_level(double dValue)
		{
			this.exp_level = dValue;
		}

		public void set_exp(double dValue)
		{
			this.exp = dValue;
		}

		public void set_is_equip(bool bValue)
		{
			this.is_equip = bValue;
		}

		public void set_equip_index(long lValue)
		{
			this.equip_index = lValue;
		}

		/// <summary>
		/// set_acquire and set_is_acquire write two separate members, acquire and is_acquire;
		/// setting one leaves the other unchanged.
		/// </summary>
		public void set_acquire(bool bValue)
		{
			this.acquire = bValue;
		}

		public void set_is_acquire(bool bValue)
		{
			this.is_acquire = bValue;
		}

		public void set_is_die(bool bValue)
		{
			this.is_die = bValue;
		}

		public void set_cont_index(long lValue)
		{
			this.cont_index = lValue;
		}

		public void set_count(long lValue)
		{
			this.count = lValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class PetSlotInfo : blame_messages.PetSlotInfo
	{
		/// <summary>
		/// Three slots live in fixed named members rather than a list, each with a level and a pet
		/// index, so the setter called picks the slot.
		/// </summary>
		public PetSlotInfo()
		{			
		}

		public void set_type(long lValue)
		{
			this.type = lValue;
		}

		public void set_first_slot_level(long lValue)
		{
			this.first_slot_level = lValue;
		}

		public void set_first_slot_petindex(long lValue)
		{
			this.first_slot_petindex = lValue;
		}

		public void set_second_slot_level(long lValue)
		{
			this.second_slot_level = lValue;
		}

		public void set_second_slot_petindex(long lValue)
		{
			this.second_slot_petindex = lValue;
		}

		public void set_third_slot_level(long lValue)
		{
			this.third_slot_level = lValue;
		}

		public void set_third_slot_petindex(long lValue)
		{
			this.third_slot_petindex = lValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class PotionInfo : blame_messages.PotionInfo
	{
		/// <summary>
		/// Created by add_p_potion, add_potions and mutable_reward_potion.
		/// </summary>
		public PotionInfo()
		{			
		}

		public void set_code(long lValue)
		{
			this.code = lValue;
		}

		public void set_count(long lValue)
		{
			this.count = lValue;
		}

		/// <summary>
		/// start_time and elapsed_time are stored independently; neither is computed from the
		/// other.
		/// </summary>
		public void set_start_time(long lValue)
		{
			this.start_time = lValue;
		}

		public void set_elapsed_time(long lValue)
		{
			this.elapsed_time = lValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class PurchaseShopItemInfo : blame_messages.PurchaseShopItemInfo
	{
		public PurchaseShopItemInfo()
		{			
		}
	}

	//----------------------------------------------------------------------------------------
	public class PvpInfo : blame_messages.PvpInfo
	{
		public PvpInfo()
		{			
		}
	}

	//----------------------------------------------------------------------------------------
	public class ShopPurchasedInfo : blame_messages.ShopPurchasedInfo
	{
		/// <summary>
		/// Created by add_flat_rate_info, add_purchased_shop_timeinfo and add_shop_init_info.
		/// </summary>
		public ShopPurchasedInfo()
		{			
		}

		public void set_shop_code(long lValue)
		{
			this.shop_code = lValue;
		}

		public void set_purchased_time(long lValue)
		{
			this.purchased_time = lValue;
		}

		public void set_count(long lValue)
		{
			this.count = lValue;
		}

		public void set_finish_time(long lValue)
		{
			this.finish_time = lValue;
		}

		public void set_flat_rate_ticket_index(long lValue)
		{
			this.flat_rate_ticket_index = lValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class SkillInfo : blame_messages.SkillInfo
	{
		public SkillInfo()
		{			
		}

		public void set_id(long lValue)
		{
			this.id = lValue;
		}

		public void set_stance(long lValue)
		{
			this.stance = lValue;
		}

		public void set_slot_no(long lValue)
		{
			this.slot_no = lValue;
		}

		/// <summary>
		/// first through fourth are four separate members, each set on its own.
		/// </summary>
		public void set_first(long lValue)
		{
			this.first = lValue;
		}

		public void set_second(long lValue)
		{
			this.second = lValue;
		}

		public void set_third(long lValue)
		{
			this.third = lValue;
		}

		public void set_fourth(long lValue)
		{
			this.fourth = lValue;
		}

		public void set_isopen(bool bValue)
		{
			this.isopen = bValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class SocketProp : blame_messages.SocketProp
	{
		public SocketProp()
		{			
		}

		/// <summary>
		/// SocketProp and StatInfo take int for index, grade and type, while the other setters here
		/// take long.
		/// </summary>
		public void set_index(int nValue)
		{
			this.index = nValue;
		}

		public void set_grade(int nValue)
		{
			this.grade = nValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class StatInfo : blame_messages.StatInfo
	{
		public StatInfo()
		{			
		}

		public void set_type(int nValue)
		{
			this.type = nValue;
		}

		public void set_value(double dValue)
		{
			this.value = dValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class TutorialInfo : blame_messages.TutorialInfo
	{
		/// <summary>
		/// Created by add_tutorials and add_tutorial_result_info in messages.cs.
		/// </summary>
		public TutorialInfo()
		{			
		}

		public void set_type(blame_messages.TutorialType eValue)
		{
			this.type = eValue;
		}

		public void set_is_complete(bool bValue)
		{
			this.is_complete = bValue;
		}
	}

	//----------------------------------------------------------------------------------------
	public class WorldMapInfo : blame_messages.WorldMapInfo
	{
		public WorldMapInfo()
		{			
		}
	}
}
