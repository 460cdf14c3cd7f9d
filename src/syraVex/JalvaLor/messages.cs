/*
 * Subclasses each blame_messages request and reply type under the same name and implements
 * IWrapMessage<T> on it, adding set_, add_ and mutable_ methods that write the inherited members.
 * To build a reply, code creates a Repl and fills its plain values with set_ calls. add_ methods
 * append a new child object to an inherited list, and mutable_ methods replace a single child
 * member. Both return the new child already attached, so it is filled after the call. Every class
 * has set_error_code: Repl classes store the code in error_code, while Req classes ignore it.
 */
using blame_messages;

namespace syraVex.JalvaLor
{
	//----------------------------------------------------------------------------------
	public class InitItemSocketChangeCountRepl : blame_messages.InitItemSocketChangeCountRepl, IWrapMessage<blame_messages.InitItemSocketChangeCountRepl>
	{
		/// <summary>
		/// The constructor is empty, so a new reply starts with the defaults of its blame_messages
		/// base, and any member no set_ call touches keeps that default.
		/// </summary>
		public InitItemSocketChangeCountRepl()
		{
		}

		/// <summary>
		/// Each Repl's set_error_code is a plain assignment to error_code; calling it again
		/// overwrites the earlier code, so the last call wins.
		/// </summary>
		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// lVlaue is stored in remain_enchant_stone unchanged; no range is checked, so zero or a
		/// negative count is kept as passed.
		/// </summary>
		public void set_remain_enchant_stone(long lVlaue)
		{
			this.remain_enchant_stone = lVlaue;
		}

		/// <summary>
		/// Each call builds a fresh ItemInfo, stores it in item and returns that same object, so
		/// fields set on the result after the call land in this reply; a second call replaces item
		/// and the first ItemInfo is no longer held.
		/// </summary>
		public ItemInfo mutable_item()
		{
			ItemInfo itemInfo = new ItemInfo();

			this.item = itemInfo;

			return itemInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class InitItemSocketChangeCountReq : blame_messages.InitItemSocketChangeCountReq, IWrapMessage<blame_messages.InitItemSocketChangeCountReq>
	{
		public InitItemSocketChangeCountReq()
		{
		}

		/// <summary>
		/// The body is empty, here and on every Req class below, so the error code passed in is
		/// dropped and error_code stays as it was.
		/// </summary>
		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class JumpStageFloorRepl : blame_messages.JumpStageFloorRepl, IWrapMessage<blame_messages.JumpStageFloorRepl>
	{
		public JumpStageFloorRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Writes rermain_rebirth_stone under the name the base member has; it takes an int, as
		/// RebirthRewardRepl.set_remain_rebirth_stone does, while ReceiveMailRepl's
		/// remain_rebirth_stone setter takes a double.
		/// </summary>
		public void set_rermain_rebirth_stone(int nValue)
		{
			this.rermain_rebirth_stone = nValue;
		}

		/// <summary>
		/// current_stage_floor is stored as given; nothing here compares it with any earlier floor.
		/// </summary>
		public void set_current_stage_floor(int nValue)
		{
			this.current_stage_floor = nValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class JumpStageFloorReq : blame_messages.JumpStageFloorReq, IWrapMessage<blame_messages.JumpStageFloorReq>
	{
		public JumpStageFloorReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class LockItemRepl : blame_messages.LockItemRepl, IWrapMessage<blame_messages.LockItemRepl>
	{
		public LockItemRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// The uid is an int here, matching SellItemRepl's add_remove_item_uids, while the mail
		/// uids in ReceiveMailRepl are long.
		/// </summary>
		public void set_item_uid(int nValue)
		{
			this.item_uid = nValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class LockItemReq : blame_messages.LockItemReq, IWrapMessage<blame_messages.LockItemReq>
	{
		public LockItemReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class LoginRepl : blame_messages.LoginRepl, IWrapMessage<blame_messages.LoginRepl>
	{
		public LoginRepl()
		{
		}

		public void set_cash(long lValue)
		{
			this.cash = lValue;
		}

		public void set_current_time(long lValue)
		{
			this.current_time = lValue;
		}

		/// <summary>
		/// This select_character takes a long, while SelectCharacterRepl.mutable_select_character
		/// stores a whole CharacterInfo in its own select_character; the two are separate members
		/// of different classes.
		/// </summary>
		public void set_select_character(long lValue)
		{
			this.select_character = lValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Appends a new CharacterInfo to characters before returning it, so the list grows by one
		/// per call in call order; three calls give characters[0], [1] and [2] in the order made,
		/// and nothing stops two entries from being filled alike.
		/// </summary>
		public CharacterInfo add_characters()
		{
			CharacterInfo characterInfo = new CharacterInfo();
			base.characters.Add(characterInfo);
			return characterInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class LoginReq : blame_messages.LoginReq, IWrapMessage<blame_messages.LoginReq>
	{
		public LoginReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class MailBoxNewRepl : blame_messages.MailBoxNewRepl, IWrapMessage<blame_messages.MailBoxNewRepl>
	{
		public MailBoxNewRepl()
		{
		}

		/// <summary>
		/// This reply has no value setter besides set_error_code, so error_code is the only member
		/// these wrapper methods fill on it.
		/// </summary>
		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class MailBoxNewReq : blame_messages.MailBoxNewReq, IWrapMessage<blame_messages.MailBoxNewReq>
	{
		public MailBoxNewReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class MailListRepl : blame_messages.MailListRepl, IWrapMessage<blame_messages.MailListRepl>
	{
		public MailListRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Same append-then-return pattern as add_characters: each call adds one MailBoxInfo to
		/// mails and hands it back for filling.
		/// </summary>
		public MailBoxInfo add_mails()
		{
			MailBoxInfo mailBoxInfo = new MailBoxInfo();
			base.mails.Add(mailBoxInfo);
			return mailBoxInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class MailListReq : blame_messages.MailListReq, IWrapMessage<blame_messages.MailListReq>
	{
		public MailListReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PetEnchantLevelRepl : blame_messages.PetEnchantLevelRepl, IWrapMessage<blame_messages.PetEnchantLevelRepl>
	{
		public PetEnchantLevelRepl()
		{
		}

		/// <summary>
		/// Gold and enchant stones are passed as double on this reply, so fractional values are
		/// accepted and kept as given.
		/// </summary>
		public void set_remain_gold(double dValue)
		{
			this.remain_gold = dValue;
		}

		public void set_remain_enchant_stone(double dValue)
		{
			this.remain_enchant_stone = dValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Because this namespace declares its own PetInfo, new PetInfo() here builds the
		/// syraVex.JalvaLor wrapper with its set_ methods, and petinfo accepts it since it derives
		/// from blame_messages.PetInfo; a second call replaces the first.
		/// </summary>
		public PetInfo mutable_petinfo()
		{
			PetInfo petInfo = new PetInfo();

			this.petinfo = petInfo;

			return petInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class PetEnchantLevelReq : blame_messages.PetEnchantLevelReq, IWrapMessage<blame_messages.PetEnchantLevelReq>
	{
		public PetEnchantLevelReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PetExpLevelUpRepl : blame_messages.PetExpLevelUpRepl, IWrapMessage<blame_messages.PetExpLevelUpRepl>
	{
		public PetExpLevelUpRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Unlike the single petinfo on PetEnchantLevelRepl and PetGradeUpRepl, this reply keeps a
		/// list, so each call adds one more pet and earlier ones stay.
		/// </summary>
		public PetInfo add_petinfos()
		{
			PetInfo petInfo = new PetInfo();
			base.petinfos.Add(petInfo);
			return petInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class PetExpLevelUpReq : blame_messages.PetExpLevelUpReq, IWrapMessage<blame_messages.PetExpLevelUpReq>
	{
		public PetExpLevelUpReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PetGradeUpRepl : blame_messages.PetGradeUpRepl, IWrapMessage<blame_messages.PetGradeUpRepl>
	{
		public PetGradeUpRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Same replace-on-call rule as PetEnchantLevelRepl.mutable_petinfo: only the PetInfo from
		/// the last call remains in petinfo.
		/// </summary>
		public PetInfo mutable_petinfo()
		{
			PetInfo petInfo = new PetInfo();

			this.petinfo = petInfo;

			return petInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class PetGradeUpReq : blame_messages.PetGradeUpReq, IWrapMessage<blame_messages.PetGradeUpReq>
	{
		public PetGradeUpReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}

	//----------------------------------------------------------------------------------
	public class PetSlotLevelUpRepl : blame_messages.PetSlotLevelUpRepl, IWrapMessage<blame_messages.PetSlotLevelUpRepl>
	{
		public PetSlotLevelUpRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// slot_level takes a long, while slot_type and slot_index below take int despite their
		/// lValue parameter names.
		/// </summary>
		public void set_slot_level(long lValue)
		{
			this.slot_level = lValue;
		}

		public void set_slot_type(int lValue)
		{
			this.slot_type = lValue;
		}

		public void set_slot_index(int lValue)
		{
			this.slot_index = lValue;
		}

		public void set_remain_cash(long lValue)
		{
			// remain_cash is stored exactly as passed; this reply holds the resulting balance,
			// with no amount spent beside it.
			this.remain_cash = lValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class PetSlotLevelUpReq : blame_messages.PetSlotLevelUpReq, IWrapMessage<blame_messages.PetSlotLevelUpReq>
	{
		public PetSlotLevelUpReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PlayerLevelUpRepl : blame_messages.PlayerLevelUpRepl, IWrapMessage<blame_messages.PlayerLevelUpRepl>
	{
		public PlayerLevelUpRepl()
		{
		}

		/// <summary>
		/// The three skill-point values are set independently; no setter derives one from another,
		/// so the caller has to supply all three consistently.
		/// </summary>
		public void set_total_skill_point(long lValue)
		{
			this.total_skill_point = lValue;
		}

		public void set_my_skill_point(long lValue)
		{
			this.my_skill_point = lValue;
		}

		public void set_remain_skill_point(long lValue)
		{
			this.remain_skill_point = lValue;
		}

		/// <summary>
		/// Level and exp are plain assignments; setting level does not reset or adjust exp.
		/// </summary>
		public void set_level(long lValue)
		{
			this.level = lValue;
		}

		public void set_exp(long lValue)
		{
			this.exp = lValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class PlayerLevelUpReq : blame_messages.PlayerLevelUpReq, IWrapMessage<blame_messages.PlayerLevelUpReq>
	{
		public PlayerLevelUpReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PurchaseShopItemRepl : blame_messages.PurchaseShopItemRepl, IWrapMessage<blame_messages.PurchaseShopItemRepl>
	{
		public PurchaseShopItemRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// The p_ setters take long for cash and coin but int for skillpoint and petcode, matching
		/// the parameter types shown.
		/// </summary>
		public void set_p_cash(long lValue)
		{
			this.p_cash = lValue;
		}

		public void set_p_coin(long lValue)
		{
			this.p_coin = lValue;
		}

		public void set_p_skillpoint(int lValue)
		{
			this.p_skillpoint = lValue;
		}

		public void set_p_petcode(int lValue)
		{
			this.p_petcode = lValue;
		}

		/// <summary>
		/// Three independent flags numbered 0 to 2; each setter writes only its own flag, so unset
		/// ones keep the base default.
		/// </summary>
		public void set_mailbox_tap_new_0(bool bValue)
		{
			this.mailbox_tap_new_0 = bValue;
		}

		public void set_mailbox_tap_new_1(bool bValue)
		{
			this.mailbox_tap_new_1 = bValue;
		}

		public void set_mailbox_tap_new_2(bool bValue)
		{
			this.mailbox_tap_new_2 = bValue;
		}

		public void set_shopindex(long lValue)
		{
			this.shopindex = lValue;
		}

		/// <summary>
		/// The total_remain_ values hold balances after the purchase, separate from p_cash and
		/// p_coin, and none of these setters updates another.
		/// </summary>
		public void set_total_remain_cash(long lValue)
		{
			this.total_remain_cash = lValue;
		}

		public void set_total_remain_coin(long lValue)
		{
			this.total_remain_coin = lValue;
		}

		public void set_purchase_time(long lValue)
		{
			this.purchase_time = lValue;
		}

		public void set_max_coin(long lValue)
		{
			this.max_coin = lValue;
		}

		public void set_total_skillpoint(long lValue)
		{
			this.total_skillpoint = lValue;
		}

		public void set_immortality_stone(long lValue)
		{
			this.immortality_stone = lValue;
		}

		/// <summary>
		/// is_receipt_validate is only stored here; nothing in this class checks a receipt.
		/// </summary>
		public void set_is_receipt_validate(bool bValue)
		{
			this.is_receipt_validate = bValue;
		}

		/// <summary>
		/// petCount is declared on the wrapper itself, unlike the other values here, which are
		/// written to members inherited from blame_messages.PurchaseShopItemRepl.
		/// </summary>
		public int petCount { get; set; }

		/// <summary>
		/// ShopPurchasedInfo resolves to the wrapper in messages_exprand.cs, so the returned entry
		/// offers set_shop_code, set_finish_time and the other setters.
		/// </summary>
		public ShopPurchasedInfo add_flat_rate_info()
		{
			ShopPurchasedInfo shopPurchasedInfo = new ShopPurchasedInfo();
			base.flat_rate_info.Add(shopPurchasedInfo);

			return shopPurchasedInfo;
		}

		/// <summary>
		/// Each call appends one MyShopInfo to p_stats; the list keeps call order and allows as
		/// many entries as calls.
		/// </summary>
		public MyShopInfo add_p_stats()
		{
			MyShopInfo myShopInfo = new MyShopInfo();
			base.p_stats.Add(myShopInfo);

			return myShopInfo;
		}

		/// <summary>
		/// Appends to p_potion a PotionInfo from messages_exprand.cs, whose set_code and set_count
		/// fill the entry after it is attached.
		/// </summary>
		public PotionInfo add_p_potion()
		{
			PotionInfo potionInfo = new PotionInfo();
			base.p_potion.Add(potionInfo);

			return potionInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class PurchaseShopItemReq : blame_messages.PurchaseShopItemReq, IWrapMessage<blame_messages.PurchaseShopItemReq>
	{
		public PurchaseShopItemReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PutInCharacterInfoRepl : blame_messages.PutInCharacterInfoRepl, IWrapMessage<blame_messages.PutInCharacterInfoRepl>
	{
		public PutInCharacterInfoRepl()
		{
		}

		public void set_current_stage(long lValue)
		{
			this.current_stage = lValue;
		}

		public void set_max_stage(long lVlaue)
		{
			this.max_stage = lVlaue;
		}

		/// <summary>
		/// stage_select_state takes a NextStageState enum value, stored as given.
		/// </summary>
		public void set_stage_select_state(NextStageState eValue)
		{
			this.stage_select_state = eValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class PutInCharacterInfoReq : blame_messages.PutInCharacterInfoReq, IWrapMessage<blame_messages.PutInCharacterInfoReq>
	{
		public PutInCharacterInfoReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class PutInMissionRepl : blame_messages.PutInMissionRepl, IWrapMessage<blame_messages.PutInMissionRepl>
	{
		public PutInMissionRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class PutInMissionReq : blame_messages.PutInMissionReq, IWrapMessage<blame_messages.PutInMissionReq>
	{
		public PutInMissionReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}

		/// <summary>
		/// Returns how many entries the inherited missions list holds, giving 0 for a request
		/// carrying none; it is the only reader among these wrappers.
		/// </summary>
		public int missions_size()
		{
			return base.missions.Count;
		}
	}
	//----------------------------------------------------------------------------------
	public class PutInPetRepl : blame_messages.PutInPetRepl, IWrapMessage<blame_messages.PutInPetRepl>
	{
		public PutInPetRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class PutInPetReq : blame_messages.PutInPetReq, IWrapMessage<blame_messages.PutInPetReq>
	{
		public PutInPetReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class RebirthRewardRepl : blame_messages.RebirthRewardRepl, IWrapMessage<blame_messages.RebirthRewardRepl>
	{
		public RebirthRewardRepl()
		{
		}

		/// <summary>
		/// rebirth_levelup is a separate flag from rebirth_level, and setting one does not change
		/// the other.
		/// </summary>
		public void set_remain_rebirth_stone(int nValue)
		{
			this.remain_rebirth_stone = nValue;
		}

		public void set_rebirth_levelup(bool bValue)
		{
			this.rebirth_levelup = bValue;
		}

		public void set_char_max_lv(long lValue)
		{
			this.char_max_lv = lValue;
		}

		public void set_pet_max_level(long lValue)
		{
			this.pet_max_level = lValue;
		}

		/// <summary>
		/// Of the three mailbox flags on PurchaseShopItemRepl, this reply has a setter only for
		/// mailbox_tap_new_1.
		/// </summary>
		public void set_mailbox_tap_new_1(bool bValue)
		{
			this.mailbox_tap_new_1 = bValue;
		}

		public void set_add_coin(long lValue)
		{
			this.add_coin = lValue;
		}

		public void set_remain_cash(long lValue)
		{
			this.remain_cash = lValue;
		}

		public void set_rebirth_level(long lValue)
		{
			this.rebirth_level = lValue;
		}

		public void set_rebirth_exp(long lValue)
		{
			this.rebirth_exp = lValue;
		}

		/// <summary>
		/// add_rebirth_exp and rebirth_exp are separate members; storing the added amount does not
		/// raise rebirth_exp, which must be set on its own.
		/// </summary>
		public void set_add_rebirth_exp(long lValue)
		{
			this.add_rebirth_exp = lValue;
		}

		public void set_rebirth_floor(long lValue)
		{
			this.rebirth_floor = lValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}
	}
	//----------------------------------------------------------------------------------
	public class RebirthRewardReq : blame_messages.RebirthRewardReq, IWrapMessage<blame_messages.RebirthRewardReq>
	{
		public RebirthRewardReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class ReceiveMailRepl : blame_messages.ReceiveMailRepl, IWrapMessage<blame_messages.ReceiveMailRepl>
	{
		public ReceiveMailRepl()
		{
		}

		/// <summary>
		/// The remain_ and add_ setters come in pairs holding the new total and the amount gained;
		/// neither updates the other, so set_add_coin(50) leaves remain_coin as it was.
		/// </summary>
		public void set_remain_cash(long lValue)
		{
			this.remain_cash = lValue;
		}

		public void set_add_cash(long lValue)
		{
			this.add_cash = lValue;
		}

		public void set_remain_coin(long lValue)
		{
			this.remain_coin = lValue;
		}

		public void set_add_coin(long lValue)
		{
			this.add_coin = lValue;
		}

		/// <summary>
		/// Gold has only an add_ setter on this reply, with no remaining-total partner.
		/// </summary>
		public void set_add_gold(long lValue)
		{
			this.add_gold = lValue;
		}

		public void set_pet_star_count(long lValue)
		{
			this.pet_star_count = lValue;
		}

		/// <summary>
		/// The stone and ticket values from here to add_ticket_boss_dg take double, while cash,
		/// coin and gold above take long.
		/// </summary>
		public void set_remain_enchant_stone(double dValue)
		{
			this.remain_enchant_stone = dValue;
		}

		public void set_add_enchant_stone(double dValue)
		{
			this.add_enchant_stone = dValue;
		}

		public void set_remain_rebirth_stone(double dValue)
		{
			this.remain_rebirth_stone = dValue;
		}

		public void set_add_rebirth_stone(double dValue)
		{
			this.add_rebirth_stone = dValue;
		}

		public void set_remain_immotal_stone(double dValue)
		{
			this.remain_immotal_stone = dValue;
		}

		public void set_add_immotal_stone(double dValue)
		{
			this.add_immotal_stone = dValue;
		}

		public void set_remain_ticket_boss_dg(double dValue)
		{
			this.remain_ticket_boss_dg = dValue;
		}

		public void set_add_ticket_boss_dg(double dValue)
		{
			this.add_ticket_boss_dg = dValue;
		}

		public void set_add_material_count(long lValue)
		{
			this.add_material_count = lValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// getitem and pet_info each get one more entry on every call, one for each item or pet the
		/// claim gives.
		/// </summary>
		public ItemInfo add_getitem()
		{
			ItemInfo itemInfo = new ItemInfo();

			base.getitem.Add(itemInfo);

			return itemInfo;
		}

		public PetInfo add_pet_info()
		{
			PetInfo petInfo = new PetInfo();

			base.pet_info.Add(petInfo);

			return petInfo;
		}

		/// <summary>
		/// get_material grows by one BaseMaterialInfo per call, in call order.
		/// </summary>
		public BaseMaterialInfo add_get_material()
		{
			BaseMaterialInfo baseMaterialInfo = new BaseMaterialInfo();
			base.get_material.Add(baseMaterialInfo);
			return baseMaterialInfo;
		}

		/// <summary>
		/// Stores the uid value itself in mailuids rather than a new object, so nothing is returned
		/// and repeated uids are kept as repeats.
		/// </summary>
		public void add_mailuids(long lValue)
		{
			base.mailuids.Add(lValue);
		}
	}
	//----------------------------------------------------------------------------------
	public class ReceiveMailReq : blame_messages.ReceiveMailReq, IWrapMessage<blame_messages.ReceiveMailReq>
	{
		public ReceiveMailReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class RewardMissionRepl : blame_messages.RewardMissionRepl, IWrapMessage<blame_messages.RewardMissionRepl>
	{
		public RewardMissionRepl()
		{
		}

		/// <summary>
		/// The setter's name is all lower case, but it writes the member spelled missionIndex.
		/// </summary>
		public void set_missionindex(long lValue)
		{
			this.missionIndex = lValue;
		}

		public void set_mission_reward(bool bValue)
		{
			this.mission_reward = bValue;
		}

		public void set_reward_gold(long lValue)
		{
			this.reward_gold = lValue;
		}

		public void set_reward_cash(long lValue)
		{
			this.reward_cash = lValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Assigns reward_potion without a this. prefix, the same member; a new PotionInfo replaces
		/// it on each call.
		/// </summary>
		public PotionInfo mutable_reward_potion()
		{
			PotionInfo potionInfo = new PotionInfo();

			reward_potion = potionInfo;

			return potionInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class RewardMissionReq : blame_messages.RewardMissionReq, IWrapMessage<blame_messages.RewardMissionReq>
	{
		public RewardMissionReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class SelectCharacterRepl : blame_messages.SelectCharacterRepl, IWrapMessage<blame_messages.SelectCharacterRepl>
	{
		public SelectCharacterRepl()
		{
		}

		public void set_remain_pvp_ticket_count(long lValue)
		{
			this.remain_pvp_ticket_count = lValue;
		}

		/// <summary>
		/// The finish time and the finish_pvp_ticket_charge flag are stored separately; nothing
		/// here keeps them in step.
		/// </summary>
		public void set_pvp_ticket_charge_finish_time(long lValue)
		{
			this.pvp_ticket_charge_finish_time = lValue;
		}

		public void set_finish_pvp_ticket_charge(bool bValue)
		{
			this.finish_pvp_ticket_charge = bValue;

		}

		/// <summary>
		/// These flags are spelled mailbox_tab_new_ on this reply, unlike the mailbox_tap_new_
		/// members of PurchaseShopItemRepl and RebirthRewardRepl.
		/// </summary>
		public void set_mailbox_tab_new_0(bool bValue)
		{
			this.mailbox_tab_new_0 = bValue;
		}

		public void set_mailbox_tab_new_1(bool bValue)
		{
			this.mailbox_tab_new_1 = bValue;
		}

		public void set_mailbox_tab_new_2(bool bValue)
		{
			this.mailbox_tab_new_2 = bValue;
		}

		public void set_is_new_day(bool bValue)
		{
			this.is_new_day = bValue;
		}

		public void set_my_total_skillpoint(long lValue)
		{
			this.my_total_skillpoint = lValue;
		}

		/// <summary>
		/// Each dungeon has an entry flag and an entry count set independently; a count of zero
		/// does not clear the flag.
		/// </summary>
		public void set_can_enter_rebirth_dungeon(bool bValue)
		{
			this.can_enter_rebirth_dungeon = bValue;
		}

		public void set_enter_count_rebirth_dg(long lValue)
		{
			this.enter_count_rebirth_dg = lValue;
		}

		public void set_can_enter_enchant_dungeon(bool bValue)
		{
			this.can_enter_enchant_dungeon = bValue;
		}

		public void set_enter_count_enchant_dg(long lValue)
		{
			this.enter_count_enchant_dg = lValue;
		}

		public void set_tutorial_is_complete(bool bValue)
		{
			this.tutorial_is_complete = bValue;
		}

		public void set_remain_cash(long lValue)
		{
			this.remain_cash = lValue;
		}

		public void set_current_stance(long lValue)
		{
			this.current_stance = lValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Each add_ method below appends one new object to its own list and returns it; the lists
		/// are separate, so adding to mypets leaves pet_slot_infos unchanged.
		/// </summary>
		public MissionInfo add_missions()
		{
			MissionInfo missionInfo = new MissionInfo();
			base.missions.Add(missionInfo);
			return missionInfo;
		}

		public SkillInfo add_skills()
		{
			SkillInfo skillInfo = new SkillInfo();
			base.skills.Add(skillInfo);
			return skillInfo;
		}

		public MyShopInfo add_myshop()
		{
			MyShopInfo myShopInfo = new MyShopInfo();
			base.myshop.Add(myShopInfo);

			return myShopInfo;
		}

		public PotionInfo add_potions()
		{
			PotionInfo potionInfo = new PotionInfo();
			base.potions.Add(potionInfo);

			return potionInfo;
		}

		/// <summary>
		/// new PetInfo() is the wrapper from messages_exprand.cs, so the caller can fill grade,
		/// level and equip state through its setters after the call.
		/// </summary>
		public PetInfo add_mypets()
		{
			PetInfo petInfo = new PetInfo();
			base.mypets.Add(petInfo);

			return petInfo;
		}

		public PetSlotInfo add_pet_slot_infos()
		{
			PetSlotInfo petSlotInfo = new PetSlotInfo();
			base.pet_slot_infos.Add(petSlotInfo);

			return petSlotInfo;
		}

		public TutorialInfo add_tutorials()
		{
			TutorialInfo tutorialInfo = new TutorialInfo();
			base.tutorials.Add(tutorialInfo);

			return tutorialInfo;
		}

		public ShopPurchasedInfo add_purchased_shop_timeinfo()
		{
			ShopPurchasedInfo shopPurchasedInfo = new ShopPurchasedInfo();
			base.purchased_shop_timeinfo.Add(shopPurchasedInfo);

			return shopPurchasedInfo;
		}

		/// <summary>
		/// Replaces select_character with a fresh CharacterInfo on each call; only the last one is
		/// kept.
		/// </summary>
		public CharacterInfo mutable_select_character()
		{
			CharacterInfo characterInfo = new CharacterInfo();

			this.select_character = characterInfo;

			return characterInfo;
		}

		public AttendInfo add_attend_infos()
		{
			AttendInfo attendInfo = new AttendInfo();
			base.attend_infos.Add(attendInfo);

			return attendInfo;
		}

		/// <summary>
		/// Replaces hottime_info with a new empty HotTimeInfo on each call and returns it.
		/// </summary>
		public blame_messages.HotTimeInfo mutable_hottime_info()
		{
			blame_messages.HotTimeInfo time_info = new blame_messages.HotTimeInfo();

			this.hottime_info = time_info;

			return time_info;
		}
	}
	//----------------------------------------------------------------------------------
	public class SelectCharacterReq : blame_messages.SelectCharacterReq, IWrapMessage<blame_messages.SelectCharacterReq>
	{
		public SelectCharacterReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class SellItemRepl : blame_messages.SellItemRepl, IWrapMessage<blame_messages.SellItemRepl>
	{
		public SellItemRepl()
		{
		}

		public void set_gain_gold(double dValue)
		{
			this.gain_gold = dValue;
		}

		public void set_total_gold(double dValue)
		{
			this.total_gold = dValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Adds one int uid per call to remove_item_uids; duplicates are not filtered.
		/// </summary>
		public void add_remove_item_uids(int nValue)
		{
			this.remove_item_uids.Add(nValue);
		}
		/// <summary>
		/// Same as add_remove_item_uids, but for remove_material_uid.
		/// </summary>
		public void add_remove_material_uid(int nValue)
		{
			this.remove_material_uid.Add(nValue);
		}
	}
	//----------------------------------------------------------------------------------
	public class SellItemReq : blame_messages.SellItemReq, IWrapMessage<blame_messages.SellItemReq>
	{
		public SellItemReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class SetFinishTutorialRepl : blame_messages.SetFinishTutorialRepl, IWrapMessage<blame_messages.SetFinishTutorialRepl>
	{
		public SetFinishTutorialRepl()
		{
		}

		/// <summary>
		/// add_gold takes a double here, while ReceiveMailRepl.set_add_gold takes a long.
		/// </summary>
		public void set_add_gold(double dValue)
		{
			this.add_gold = dValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		public BaseMaterialInfo add_materials()
		{
			BaseMaterialInfo materialInfo = new BaseMaterialInfo();
			base.materials.Add(materialInfo);

			return materialInfo;
		}

		/// <summary>
		/// SetFinishTutorialRepl and SetTutorialRepl both build tutorial_result_info the same way,
		/// one TutorialInfo per call.
		/// </summary>
		public TutorialInfo add_tutorial_result_info()
		{
			TutorialInfo tutorialInfo = new TutorialInfo();
			base.tutorial_result_info.Add(tutorialInfo);

			return tutorialInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class SetFinishTutorialReq : blame_messages.SetFinishTutorialReq, IWrapMessage<blame_messages.SetFinishTutorialReq>
	{
		public SetFinishTutorialReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class SetTutorialRepl : blame_messages.SetTutorialRepl, IWrapMessage<blame_messages.SetTutorialRepl>
	{
		public SetTutorialRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		public TutorialInfo add_tutorial_result_info()
		{
			TutorialInfo tutorialInfo = new TutorialInfo();
			base.tutorial_result_info.Add(tutorialInfo);

			return tutorialInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class SetTutorialReq : blame_messages.SetTutorialReq, IWrapMessage<blame_messages.SetTutorialReq>
	{
		public SetTutorialReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class SimpleCharacterInfoRepl : blame_messages.SimpleCharacterInfoRepl, IWrapMessage<blame_messages.SimpleCharacterInfoRepl>
	{
		public SimpleCharacterInfoRepl()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// shop_init_info gets one ShopPurchasedInfo per call, filled afterwards through its
		/// setters.
		/// </summary>
		public ShopPurchasedInfo add_shop_init_info()
		{
			ShopPurchasedInfo shopPurchasedInfo = new ShopPurchasedInfo();
			base.shop_init_info.Add(shopPurchasedInfo);

			return shopPurchasedInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class SimpleCharacterInfoReq : blame_messages.SimpleCharacterInfoReq, IWrapMessage<blame_messages.SimpleCharacterInfoReq>
	{
		public SimpleCharacterInfoReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
	//----------------------------------------------------------------------------------
	public class SkipTutorialRepl : blame_messages.SkipTutorialRepl, IWrapMessage<blame_messages.SkipTutorialRepl>
	{
		public SkipTutorialRepl()
		{
		}

		/// <summary>
		/// result_skip is stored separately from the tutorials list, and setting it does not add or
		/// change any entry there.
		/// </summary>
		public void set_result_skip(bool bValue)
		{
			this.result_skip = bValue;
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
			this.error_code = eValue;
		}

		/// <summary>
		/// Appends a TutorialInfo whose set_type and set_is_complete fill it after it is in
		/// tutorials.
		/// </summary>
		public TutorialInfo add_tutorials()
		{
			TutorialInfo tutorialInfo = new TutorialInfo();
			base.tutorials.Add(tutorialInfo);

			return tutorialInfo;
		}
	}
	//----------------------------------------------------------------------------------
	public class SkipTutorialReq : blame_messages.SkipTutorialReq, IWrapMessage<blame_messages.SkipTutorialReq>
	{
		public SkipTutorialReq()
		{
		}

		public void set_error_code(blame_messages.ErrorCode eValue)
		{
		}
	}
}
