using System.IO;
using System.Linq;
using blame_messages;
using syraVex;
using UnityEngine;
using Xunit;
using R = syraVex.JalvaLor;

public class CharacterRuleTests
{
    // A new character's name may be at most 18 characters; a refused name adds nothing, an accepted one starts from the
    // class and restriction tables (start gold and cash, equipped items) and is saved.
    [Fact]
    public void CreatingACharacterChecksTheNameLengthAndStartsFromTheTables()
    {
        LocalServer s = LocalServer.LoggedIn();
        var refused = s.Call<CreateCharacterRepl>("OnCreateCharacter", new R.CreateCharacterReq { attrclass = CharacterClass.WARRIOR, name = new string('a', 19) });
        Assert.Equal(ErrorCode.CHARACTER_NAME_LENGTH_TOO_LONG, refused.error_code);
        Assert.Empty(s.Account.FetchCharacters());

        var made = s.Call<CreateCharacterRepl>("OnCreateCharacter", new R.CreateCharacterReq { attrclass = CharacterClass.WARRIOR, name = new string('b', 18) });
        Assert.Equal(ErrorCode.SUCCESS, made.error_code);
        Assert.Equal(new string('b', 18), s.Hero.GetName());
        Assert.Equal(1000, s.Hero.GetGold());
        Assert.Equal(100, s.Account.GetCash());
        Assert.Contains(s.Hero.FetchItems().Values, i => i.GetStatus() == (int)blame_messages.ItemStatus.EQUIPED);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Account_tester.n3f")));
    }

    // A level-up needs the level's whole exp (100 at level 1): short of it the reply says so and the exp gained is kept;
    // once the exp reaches it the level rises by one, exp restarts at 0 and one skill point is earned.
    [Fact]
    public void LevellingUpNeedsTheLevelsExpAndGivesASkillPoint()
    {
        LocalServer s = LocalServer.Playing();
        var shortOf = s.Call<PlayerLevelUpRepl>("OnPlayerLevelUp", new R.PlayerLevelUpReq { character_uid = 1, gain_exp = 99 });
        Assert.Equal(ErrorCode.MAX_LEVEL, shortOf.error_code);
        Assert.Equal(1, s.Hero.GetLevel());
        Assert.Equal(99, s.Hero.GetExp());

        var up = s.Call<PlayerLevelUpRepl>("OnPlayerLevelUp", new R.PlayerLevelUpReq { character_uid = 1, gain_exp = 1 });
        Assert.Equal(2, up.level);
        Assert.Equal(2, s.Hero.GetLevel());
        Assert.Equal(0, s.Hero.GetExp());
        Assert.Equal(1, up.my_skill_point);
    }

    // Skill points spent can't exceed those earned by levels (and bought): an over-spend is refused and changes no
    // skill; a spend within them raises the skill and leaves the rest.
    [Fact]
    public void SkillPointsSpentCannotExceedThoseEarned()
    {
        LocalServer s = LocalServer.Playing();
        s.Call<PlayerLevelUpRepl>("OnPlayerLevelUp", new R.PlayerLevelUpReq { character_uid = 1, gain_exp = 100 });  // 1 point
        DsSkill skill = s.Hero.FetchSkills()[1101];
        int first = skill.GetFirst();
        var refused = s.Call<UpdateSkillRepl>("OnUpdateSkill", new R.UpdateSkillReq { skills = { new SkillInfo { id = 1101, first = first + 2 } } });
        Assert.Equal(ErrorCode.InvalidSkillPoint, refused.error_code);
        Assert.Equal(first, skill.GetFirst());

        var spent = s.Call<UpdateSkillRepl>("OnUpdateSkill", new R.UpdateSkillReq { skills = { new SkillInfo { id = 1101, first = first + 1 } } });
        Assert.Equal(first + 1, skill.GetFirst());
        Assert.Equal(0, spent.remain_skill_point);
    }

    // PvP tickets recovered while away (one per recovery time after the charge's end) are given at the next selection
    // and not again at the one after it.
    [Fact]
    public void PvpTicketsRecoveredWhileAwayAreGivenOnce()
    {
        LocalServer s = LocalServer.Playing();
        int recovery = DsDataTable.GetPvpDataTable().m_recoverySec;
        s.Hero.SetPvpTicketCount(0);
        s.Hero.SetPvpTicketChargeFinishTime((int)DsLocalMachine.CurrentTime() - recovery * 2 - 5);
        s.Call<SelectCharacterRepl>("OnSelectCharacter", new R.SelectCharacterReq { character_uid = 1 });
        Assert.Equal(2, s.Hero.GetPvpTicketCount());
        s.Call<SelectCharacterRepl>("OnSelectCharacter", new R.SelectCharacterReq { character_uid = 1 });
        Assert.Equal(2, s.Hero.GetPvpTicketCount());
    }
}

public class ShopRuleTests
{
    internal static PurchaseShopItemRepl Buy(LocalServer s, long shop) =>
        s.Call<PurchaseShopItemRepl>("OnPurchaseShopItem", new R.PurchaseShopItemReq { market_type = "Google", shopindex = shop });

    // A purchase paid in gold or gems takes the price and gives the goods; once the purse is short it is refused and
    // nothing is taken or given.
    [Fact]
    public void APurchaseTakesItsPriceAndIsRefusedWhenTheCurrencyIsShort()
    {
        LocalServer s = LocalServer.Playing();
        var potions = s.Hero.FetchPotions();
        int heal = potions.ContainsKey(1) ? potions[1].GetCount() : 0;
        for (int i = 0; i < 5; i++) Buy(s, 201);  // 5 healing potions for 200 gold, gold 1000
        Assert.Equal(0, s.Hero.GetGold());
        Assert.Equal(heal + 25, potions[1].GetCount());
        Assert.Equal(ErrorCode.ERROR_PURCHASE_SHORT_GOLD, Buy(s, 201).error_code);
        Assert.Equal(0, s.Hero.GetGold());
        Assert.Equal(heal + 25, potions[1].GetCount());

        int rage = potions.ContainsKey(2) ? potions[2].GetCount() : 0;
        for (int i = 0; i < 10; i++) Buy(s, 202);  // a rage potion for 10 gems, gems 100
        Assert.Equal(0, s.Account.GetCash());
        Assert.Equal(ErrorCode.ERROR_PURCHASE_SHORTCASH, Buy(s, 202).error_code);
        Assert.Equal(0, s.Account.GetCash());
        Assert.Equal(rage + 10, potions[2].GetCount());
    }

    // A summon egg costs its gems and hatches one summon (a new one or one more of an owned one); without the gems it
    // is refused and nothing hatches.
    [Fact]
    public void ASummonEggCostsItsGemsAndHatchesOneSummon()
    {
        LocalServer s = LocalServer.Playing();
        var pets = s.Hero.FetchPets();
        int before = pets.Values.Sum(p => p.GetCount());
        var egg = s.Call<UsePetRandomBoxRepl>("OnUsePetRandomBox", new R.UsePetRandomBoxReq { shop_index = 901 });  // 100 gems, 100 held
        Assert.Equal(ErrorCode.EC_SUCCESS, egg.error_code);
        Assert.Equal(0, s.Account.GetCash());
        Assert.Equal(before + 1, pets.Values.Sum(p => p.GetCount()));

        var refused = s.Call<UsePetRandomBoxRepl>("OnUsePetRandomBox", new R.UsePetRandomBoxReq { shop_index = 901 });
        Assert.Equal(ErrorCode.EC_NOTENOUGHCASH, refused.error_code);
        Assert.Equal(before + 1, pets.Values.Sum(p => p.GetCount()));
    }

    // A real-money pack is given only when the store's receipt check answered yes: without it the purchase is refused
    // and no mail is sent; with it the gems come by mail and are added to the account when the mail is received.
    [Fact]
    public void ARealMoneyPackIsGivenOnlyForAValidatedReceipt()
    {
        LocalServer s = LocalServer.Playing();
        var mails = s.Account.FetchMailABoxes();
        int before = mails.Count;
        var refused = Buy(s, 401);
        Assert.Equal(ErrorCode.ERROR_PURCHASE_GOOGLE_RESPONSE_FAIL, refused.error_code);
        Assert.False(refused.is_receipt_validate);
        Assert.Equal(before, mails.Count);

        typeof(DsLocalMachine).GetField("m_ResponseValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(s, 1);
        var bought = Buy(s, 401);
        Assert.Equal(ErrorCode.ERROR_SUCCESS, bought.error_code);
        Assert.Equal(before + 1, mails.Count);
        int key = mails.First(m => m.Value.GetRewardType() == (int)RewardType.Cash && m.Value.GetValue() == 100).Key;
        long cash = s.Account.GetCash();
        s.Call<ReceiveMailRepl>("OnReceiveMail", new R.ReceiveMailReq { mailuids = { key } });
        Assert.Equal(cash + 100, s.Account.GetCash());
        Assert.False(mails.ContainsKey(key));
    }
}

public class AttendanceAndMailRuleTests
{
    // The day's attendance reward is mailed once: the entry is marked received, a second claim is refused and mails
    // nothing, and an index that is not an attendance is refused.
    [Fact]
    public void TheAttendanceRewardCanBeClaimedOnlyOnce()
    {
        LocalServer s = LocalServer.Playing();
        var mails = s.Account.FetchMailABoxes();
        int before = mails.Count;
        var claim = s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 101 });
        Assert.Equal(ErrorCode.OK, claim.error_code);
        Assert.Equal(before + 1, mails.Count);
        Assert.Equal((long)AttendanceStatus.REWARD, s.Account.FetchAttends()[101].GetStatus());

        var again = s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 101 });
        Assert.Equal(ErrorCode.ATTENDANCE_INDEX_INVALID, again.error_code);
        Assert.Equal(before + 1, mails.Count);
        var unknown = s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 999 });
        Assert.Equal(ErrorCode.ATTENDANCE_REWARD_TABLE_INVALID, unknown.error_code);
    }

    // Attendance follows the calendar: the day after a claim opens the track's next day (day 2 mails 1000 gold); a gap
    // of more days restarts the 7-day track at day 1.
    [Fact]
    public void TheNextDayOpensTheNextAttendanceDayAndAGapRestartsTheWeek()
    {
        LocalServer s = LocalServer.Playing();
        var week = s.Account.FetchAttends()[101];
        s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 101 });
        week.SetRewardReceiveTime((int)DsLocalMachine.ToUnixtime(System.DateTime.Now.AddDays(-1)));
        s.Call<SelectCharacterRepl>("OnSelectCharacter", new R.SelectCharacterReq { character_uid = 1 });
        Assert.Equal((long)AttendanceStatus.NOT_YET, week.GetStatus());
        Assert.Equal(1, week.GetDayCount());
        Assert.Equal(ErrorCode.OK, s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 101 }).error_code);
        Assert.Contains(s.Account.FetchMailABoxes().Values, m => m.GetRewardType() == (int)RewardType.Gold && m.GetValue() == 1000);

        week.SetRewardReceiveTime((int)DsLocalMachine.ToUnixtime(System.DateTime.Now.AddDays(-3)));
        s.Call<SelectCharacterRepl>("OnSelectCharacter", new R.SelectCharacterReq { character_uid = 1 });
        Assert.Equal((long)AttendanceStatus.NOT_YET, week.GetStatus());
        Assert.Equal(0, week.GetDayCount());
    }

    // The mailbox lists the mails for everyone and for the character's class; an unlocked mail past its expiry time
    // is dropped, while mails without expiry (attendance rewards) stay.
    [Fact]
    public void TheMailboxListsTheClasssMailsAndDropsExpiredOnes()
    {
        LocalServer s = LocalServer.Playing();
        var mails = s.Account.FetchMailABoxes();
        mails.Clear();
        s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 101 });
        DsMailABox forWizards = DsMailABox.Create(), expired = DsMailABox.Create();
        forWizards.SetMailOwned((int)MailBoxOwn.MAGICIAN);
        forWizards.SetRemainTime((int)DsLocalMachine.CurrentTime() + 3600);
        expired.SetMailOwned((int)MailBoxOwn.ALL);
        expired.SetRemainTime((int)DsLocalMachine.CurrentTime() - 1);
        mails.Add(50, forWizards);
        mails.Add(51, expired);

        var list = s.Call<MailListRepl>("OnMailList", new R.MailListReq());
        MailBoxInfo shown = Assert.Single(list.mails);
        Assert.Equal(500, shown.value);
        Assert.False(mails.ContainsKey(51));
        Assert.True(mails.ContainsKey(50));
    }

    // Receiving a mail moves its reward into the character (day 1's 500 gold) and removes the mail; with an empty
    // mailbox the request is refused.
    [Fact]
    public void ReceivingAMailAddsItsRewardAndRemovesIt()
    {
        LocalServer s = LocalServer.Playing();
        s.Call<AttendanceRewardRepl>("OnAttendanceReward", new R.AttendanceRewardReq { attend_index = 101 });
        var mails = s.Account.FetchMailABoxes();
        int key = mails.First(m => m.Value.GetRewardType() == (int)RewardType.Gold && m.Value.GetValue() == 500).Key;
        double gold = s.Hero.GetGold();
        var got = s.Call<ReceiveMailRepl>("OnReceiveMail", new R.ReceiveMailReq { mailuids = { key } });
        Assert.Equal(500, got.add_gold);
        Assert.Equal(gold + 500, s.Hero.GetGold());
        Assert.False(mails.ContainsKey(key));

        mails.Clear();
        var empty = s.Call<ReceiveMailRepl>("OnReceiveMail", new R.ReceiveMailReq { mailuids = { key } });
        Assert.Equal(ErrorCode.USE_MAIL_INDEX_UNAVILABLE, empty.error_code);
    }

    static int Mail(LocalServer s, RewardType type, int value)
    {
        DsMailABox mail = DsMailABox.Create();
        mail.SetRewardType((int)type);
        mail.SetValue(value);
        int key = 100 + s.Account.FetchMailABoxes().Count;
        s.Account.FetchMailABoxes().Add(key, mail);
        return key;
    }

    // Gems, then two boss chests with one free slot in the bag: the second chest finds the bag full and the whole
    // claim is refused; the gems and the first chest's item are not given and all three mails stay.
    [Fact]
    public void AClaimRefusedAtALaterMailGivesNothingAndKeepsItsMails()
    {
        LocalServer s = LocalServer.Playing();
        s.Hero.SetExtendInventorySlotCount(1);
        long cash = s.Account.GetCash();
        int items = s.Hero.FetchItems().Count;
        var refused = s.Call<ReceiveMailRepl>("OnReceiveMail", new R.ReceiveMailReq { mailuids = { Mail(s, RewardType.Cash, 100), Mail(s, RewardType.Normalbox, 1), Mail(s, RewardType.Normalbox, 1) } });
        Assert.Equal(ErrorCode.CANT_ADD_INVENTORY, refused.error_code);
        Assert.Equal(cash, s.Account.GetCash());
        Assert.Equal(items, s.Hero.FetchItems().Count);
        Assert.Equal(3, s.Account.FetchMailABoxes().Count(m => m.Key >= 100));
    }

    // Two boss chests, two summon eggs and two gold mails taken at once: the reply lists both chests' items and both
    // eggs' summons and adds up both mails' gold, so the game gets every reward, not only the last of each.
    [Fact]
    public void AClaimOfSeveralMailsRepliesEveryReward()
    {
        LocalServer s = LocalServer.Playing();
        double gold = s.Hero.GetGold();
        var got = s.Call<ReceiveMailRepl>("OnReceiveMail", new R.ReceiveMailReq { mailuids = { Mail(s, RewardType.Normalbox, 1), Mail(s, RewardType.Normalbox, 1), Mail(s, RewardType.PetBox, 4), Mail(s, RewardType.PetBox, 4), Mail(s, RewardType.Gold, 500), Mail(s, RewardType.Gold, 1000) } });
        Assert.Equal(2, got.getitem.Count);
        Assert.All(got.getitem, item => Assert.True(s.Hero.FetchItems().ContainsKey((int)item.uid)));
        Assert.NotEqual(got.getitem[0].uid, got.getitem[1].uid);
        Assert.Equal(2, got.pet_info.Count);
        Assert.Equal(1500, got.add_gold);
        Assert.Equal(gold + 1500, s.Hero.GetGold());
    }
}

public class ItemRuleTests
{
    static int Equipped(LocalServer s, int code) => s.Hero.FetchItems().First(i => i.Value.GetID() == code).Key;

    static void GiveMaterial(LocalServer s, int index, int count)
    {
        DsBaseMaterial m = DsBaseMaterial.Create();
        m.SetIndex(index);
        m.SetCount(count);
        s.Hero.FetchBaseMaterials().Add(9000 + s.Hero.FetchBaseMaterials().Count, m);
    }

    static EnchantItemRepl Enchant(LocalServer s, int uid, int orichalk) =>
        s.Call<EnchantItemRepl>("OnEnchantItem", new R.EnchantItemReq { item_uid = uid, materials = { new blame_messages.BaseMaterialInfo { item_index = 10001, value = orichalk } } });

    // Enchanting checks the item, the gold and the materials before anything changes; 10 Lesser Orichalcon give a
    // level-0 grade-7 item a 100% chance, so the level rises by one, the materials are used up and 1000 gold is paid.
    [Fact]
    public void EnchantingChecksItsCostsAndRaisesTheLevelByOne()
    {
        LocalServer s = LocalServer.Playing();
        int sword = Equipped(s, 101060101);
        DsItem item = s.Hero.FetchItems()[sword];
        GiveMaterial(s, 10001, 5);
        Assert.Equal(ErrorCode.E_ERROR_INVALID_ITEM_UID, Enchant(s, 777, 10).error_code);
        Assert.Equal(ErrorCode.E_ERROR_FIELD_GOLD, Enchant(s, sword, 11).error_code);  // 1100 gold, 1000 held
        Assert.Equal(ErrorCode.E_ERROR_NOT_ENOUGH_BASE_MATERIAL, Enchant(s, sword, 10).error_code);
        Assert.Equal(0, item.GetEnchantLevel());
        Assert.Equal(1000, s.Hero.GetGold());

        GiveMaterial(s, 10001, 5);
        var done = Enchant(s, sword, 10);
        Assert.Equal(ErrorCode.E_ERROR_SUCCESS, done.error_code);
        Assert.True(done.is_success);
        Assert.Equal(1, item.GetEnchantLevel());
        Assert.Equal(0, s.Hero.GetGold());
        Assert.DoesNotContain(s.Hero.FetchBaseMaterials().Values, m => m.GetIndex() == 10001);
    }

    // Dismantling refuses unknown and worn items (in use) and then changes nothing; an item in the bag is removed and
    // gives one of its dismantle group's materials (1 to 3 of them).
    [Fact]
    public void DismantlingTurnsABagItemIntoMaterialsAndRefusesWornOnes()
    {
        LocalServer s = LocalServer.Playing();
        var items = s.Hero.FetchItems();
        int sword = Equipped(s, 101060101);
        int count = items.Count;
        Assert.Equal(ErrorCode.ERR_NOT_FOUND_ITEM, s.Call<DismantleItemRepl>("OnDismantleItem", new R.DismantleItemReq { item_uid = { 777 } }).error_code);
        Assert.Equal(ErrorCode.ERR_ITEM_IN_USE, s.Call<DismantleItemRepl>("OnDismantleItem", new R.DismantleItemReq { item_uid = { sword } }).error_code);
        Assert.Equal(count, items.Count);

        items[sword].SetStatus((int)blame_messages.ItemStatus.NORMAL);  // taken off into the bag
        items[sword].SetOwner(-1);
        var done = s.Call<DismantleItemRepl>("OnDismantleItem", new R.DismantleItemReq { item_uid = { sword } });
        Assert.Equal(ErrorCode.ERR_NONE, done.error_code);
        Assert.False(items.ContainsKey(sword));
        DsBaseMaterial got = Assert.Single(s.Hero.FetchBaseMaterials().Values);
        Assert.Contains(got.GetIndex(), new[] { 10001, 10002, 10003 });
        Assert.InRange(got.GetCount(), 1, 3);
    }

    static EquipItemRepl Wear(LocalServer s, int uid, blame_messages.ItemStatus want, int owner) =>
        s.Call<EquipItemRepl>("OnEquipItem", new R.EquipItemReq { item_uid = uid, want_status = want, owner = owner });

    // Equipping puts the item on its owner and takes off the piece of the same kind that owner wore; another class's
    // gear and things that are not gear are refused; taking off puts the item back in the bag.
    [Fact]
    public void EquippingSwapsThePieceOfTheSameKindAndRefusesWhatTheClassCannotWear()
    {
        LocalServer s = LocalServer.Playing();
        var items = s.Hero.FetchItems();
        int old = Equipped(s, 101060101), owner = items[old].GetOwner();
        int knight = s.Give(103060103), staff = s.Give(201060101), stone = items.First(i => i.Value.GetID() == 200011).Key;
        Assert.Equal(ErrorCode.E_ERROR_SUCCESS, Wear(s, knight, blame_messages.ItemStatus.IS_EQUIP, owner).error_code);
        Assert.Equal((int)blame_messages.ItemStatus.IS_EQUIP, items[knight].GetStatus());
        Assert.Equal((int)blame_messages.ItemStatus.IS_INVEN, items[old].GetStatus());
        Assert.Equal(-1, items[old].GetOwner());

        Assert.Equal(ErrorCode.E_ERROR_NOT_EQUIP_PART, Wear(s, staff, blame_messages.ItemStatus.IS_EQUIP, owner).error_code);
        Assert.Equal(ErrorCode.E_ERROR_ITEM_CANNOT_EQUIP, Wear(s, stone, blame_messages.ItemStatus.IS_EQUIP, owner).error_code);
        Assert.Equal((int)blame_messages.ItemStatus.IS_INVEN, items[staff].GetStatus());
        Assert.Equal((int)blame_messages.ItemStatus.IS_EQUIP, items[knight].GetStatus());

        Assert.Equal(ErrorCode.E_ERROR_SUCCESS, Wear(s, knight, blame_messages.ItemStatus.IS_INVEN, owner).error_code);
        Assert.Equal((int)blame_messages.ItemStatus.IS_INVEN, items[knight].GetStatus());
        Assert.Equal(-1, items[knight].GetOwner());
    }

    // Using a potion takes one; a potion the character has none of (or never had) is refused.
    [Fact]
    public void UsingAPotionTakesOneAndNeedsOneLeft()
    {
        LocalServer s = LocalServer.Playing();
        DsPotion rage = s.Hero.FetchPotions()[2];  // one rage potion to start with
        Assert.Equal(1, rage.GetCount());
        Assert.NotNull(s.Call<UsePotionRepl>("OnUsePotion", new R.UsePotionReq { potion_info = new PotionInfo { code = 2 } }));
        Assert.Equal(0, rage.GetCount());
        Assert.Equal(ErrorCode.NOT_ENOUGH_POTION, s.Call<UsePotionRepl>("OnUsePotion", new R.UsePotionReq { potion_info = new PotionInfo { code = 2 } }).error_code);
        Assert.Equal(0, rage.GetCount());
        Assert.Equal(ErrorCode.UNKNOWN_POTION_CODE, s.Call<UsePotionRepl>("OnUsePotion", new R.UsePotionReq { potion_info = new PotionInfo { code = 99 } }).error_code);
    }

    // Each bag extension adds 5 slots for 50 gems times the number of extensions so far; when the gems are short the
    // bag, the gems and the count of extensions stay as they are.
    [Fact]
    public void ExtendingTheBagCostsMoreEachTimeAndNeedsTheGems()
    {
        LocalServer s = LocalServer.Playing();
        int slots = s.Hero.GetExtendInventorySlotCount();
        var first = s.Call<ExtendInvenSlotRepl>("OnExtendInvenSlot", new R.ExtendInvenSlotReq());
        Assert.Equal(ErrorCode.SUCCESS, first.error_code);
        Assert.Equal(slots + 5, s.Hero.GetExtendInventorySlotCount());
        Assert.Equal(50, s.Account.GetCash());

        var second = s.Call<ExtendInvenSlotRepl>("OnExtendInvenSlot", new R.ExtendInvenSlotReq());  // 100 gems, 50 held
        Assert.Equal(ErrorCode.CASH_SHORTAGE, second.error_code);
        Assert.Equal(slots + 5, s.Hero.GetExtendInventorySlotCount());
        Assert.Equal(50, s.Account.GetCash());

        s.Account.SetCash(100);  // the refused extension doesn't count: the second still costs 100
        Assert.Equal(ErrorCode.SUCCESS, s.Call<ExtendInvenSlotRepl>("OnExtendInvenSlot", new R.ExtendInvenSlotReq()).error_code);
        Assert.Equal(0, s.Account.GetCash());
    }

    // Selling pays each item's sell price and removes it; an empty offer or one with an unknown uid is refused and
    // nothing is removed or paid.
    [Fact]
    public void SellingPaysThePriceAndRefusesABadOfferWhole()
    {
        LocalServer s = LocalServer.Playing();
        var items = s.Hero.FetchItems();
        int stone = items.First(i => i.Value.GetID() == 200011).Key;
        int count = items.Count;
        Assert.Equal(ErrorCode.EC_ITEM_NO_OFFERED, s.Call<SellItemRepl>("OnSellItem", new R.SellItemReq()).error_code);
        Assert.Equal(ErrorCode.EC_SERVER_ITEM_NOT_FOUND, s.Call<SellItemRepl>("OnSellItem", new R.SellItemReq { offeritem_uids = { stone, 777 } }).error_code);
        Assert.Equal(count, items.Count);
        Assert.Equal(1000, s.Hero.GetGold());

        s.Call<SellItemRepl>("OnSellItem", new R.SellItemReq { offeritem_uids = { stone } });
        Assert.False(items.ContainsKey(stone));
        Assert.Equal(1050, s.Hero.GetGold());
    }
}

public class StageRuleTests
{
    static PutInCharacterInfoRepl Save(LocalServer s, NextStageState next, double gold) =>
        s.Call<PutInCharacterInfoRepl>("OnPutInCharacterInfo", new R.PutInCharacterInfoReq { character_uid = 1, stage_select_state = next, gold = gold });

    // After a stage the save moves the character on by exactly one stage (the best stage only rises), a retry keeps
    // the stage, a rebirth restarts at stage 1; the gold the client reports is kept unless it is 0.
    [Fact]
    public void StageResultsMoveOnOneStageAndRebirthRestartsAtOne()
    {
        LocalServer s = LocalServer.Playing();
        Assert.Equal(2, Save(s, NextStageState.NEXT_STAGE, 1500).current_stage);
        Assert.Equal(1500, s.Hero.GetGold());
        Assert.Equal(2, Save(s, NextStageState.RETRY_CURRENT_STAGE, 0).current_stage);
        Assert.Equal(1500, s.Hero.GetGold());
        var rebirth = Save(s, NextStageState.REBIRTH_RETRY, 0);
        Assert.Equal(1, rebirth.current_stage);
        Assert.Equal(2, rebirth.max_stage);
    }

    // Late play passes the int range: the stage save and the character info keep the gained-gold tally and closing the
    // summons keeps the gold total whole.
    [Fact]
    public void SavesKeepGoldBeyondTheIntRange()
    {
        LocalServer s = LocalServer.Playing();
        s.Call<PutInCharacterInfoRepl>("OnPutInCharacterInfo", new R.PutInCharacterInfoReq { character_uid = 1, pi_gaingold = 3e9 });
        Assert.Equal(3e9, s.Hero.GetGainGold());
        s.Call<PutInPetRepl>("OnPutInPet", new R.PutInPetReq { character_uid = 1, total_gold = 3e9 });
        Assert.Equal(3e9, s.Hero.GetGold());
        s.Call<R.SimpleCharacterInfoRepl>("OnSimpleCharacterInfo", new R.SimpleCharacterInfoReq { character_uid = 1, pi_gaingold = 4e9 });
        Assert.Equal(4e9, s.Hero.GetGainGold());
    }

    // Clearing a stage with a reward group gives its boss tickets (stage 1: one); an unknown stage is refused.
    [Fact]
    public void ClearingAStageGivesItsBossTickets()
    {
        LocalServer s = LocalServer.Playing();
        double tickets = s.Hero.GetTicketBossDungeon();
        var clear = s.Call<ClearDungeonRepl>("OnClearDungeon", new R.ClearDungeonReq { dungeon_id = 10001 });
        Assert.Equal(ErrorCode.SUCCESS, clear.error_code);
        Assert.Equal(1, clear.add_ticket_count);
        Assert.Equal(tickets + 1, s.Hero.GetTicketBossDungeon());
        Assert.Equal(ErrorCode.MAP_DOES_NOT_EXIST, s.Call<ClearDungeonRepl>("OnClearDungeon", new R.ClearDungeonReq { dungeon_id = 99999 }).error_code);
    }

    // A boss's gear drop (group 2, the tier-3 gear chest) puts a new tier-3 piece of the character's class in the bag;
    // a full bag refuses the drop.
    [Fact]
    public void AGearDropGoesIntoTheBagUnlessItIsFull()
    {
        LocalServer s = LocalServer.Playing();
        var items = s.Hero.FetchItems();
        int count = items.Count;
        var drop = s.Call<DropItemRepl>("OnDropItem", new R.DropItemReq { drop_type = DropType.DROP_TYPE_EQUIP, drop_reward_group_id = 2, is_boss = true });
        Assert.Equal(ErrorCode.E_ERROR_SUCCESS, drop.error_code);
        Assert.Equal(count + 1, items.Count);
        Assert.InRange(drop.dropitem.id, 103010103, 103070103);
        Assert.Equal((int)blame_messages.ItemStatus.IS_INVEN, items[(int)drop.dropitem.uid].GetStatus());

        s.Hero.SetExtendInventorySlotCount(1);
        var full = s.Call<DropItemRepl>("OnDropItem", new R.DropItemReq { drop_type = DropType.DROP_TYPE_EQUIP, drop_reward_group_id = 2, is_boss = true });
        Assert.Equal(ErrorCode.E_ERROR_INVALID_ITEM_INVENTORY, full.error_code);
        Assert.Equal(count + 1, items.Count);
    }

    // Entering the boss dungeon (20001) needs the level's entry tickets; clearing it takes them and mails the level's
    // rewards.
    [Fact]
    public void TheBossDungeonNeedsItsTicketsAndClearingTakesThem()
    {
        LocalServer s = LocalServer.Playing();
        Assert.Equal(ErrorCode.NOT_ENOUGH_TICKET, s.Call<EnterBossDungeonRepl>("OnEnterBossDungeon", new R.EnterBossDungeonReq { boss_level = 1 }).error_code);
        s.Hero.SetTicketBossDungeon(1);
        Assert.Equal(ErrorCode.OK, s.Call<EnterBossDungeonRepl>("OnEnterBossDungeon", new R.EnterBossDungeonReq { boss_level = 1 }).error_code);
        int mails = s.Account.FetchMailABoxes().Count;
        var clear = s.Call<ClearBossDungeonRepl>("OnClearBossDungeon", new R.ClearBossDungeonReq { dungopn_index = 20001, boss_level = 1 });
        Assert.Equal(ErrorCode.OK, clear.error_code);
        Assert.Equal(0, s.Hero.GetTicketBossDungeon());
        Assert.True(s.Account.FetchMailABoxes().Count > mails);
    }
}

public class SummonRuleTests
{
    static EquipPetSlotRepl Place(LocalServer s, int pet, int slot) =>
        s.Call<EquipPetSlotRepl>("OnEquipPetSlot", new R.EquipPetSlotReq { pet_index = pet, slot_type = PetSlotType.MAIN, slot_index = slot });

    // A summon placed in a slot leaves its old slot empty; placed on another summon's slot the two change places; a
    // summon not owned is refused.
    [Fact]
    public void PlacingASummonMovesItAndSwapsWithTheOneInTheSlot()
    {
        LocalServer s = LocalServer.Playing();
        var pets = s.Hero.FetchPets();
        int a = pets.Keys.First(), b = a + 1;
        pets.Add(b, DsPet.Create());
        DsPetSlot main = s.Hero.FetchPetSlots().Values.First(p => p.GetType() == (int)PetSlotType.MAIN);
        Assert.Equal(ErrorCode.SUCCESS, Place(s, a, 0).error_code);
        Place(s, a, 1);
        Assert.Equal(-1, main.GetFirstSlot_PetIndex());
        Assert.Equal(a, main.GetSecondSlot_PetIndex());

        Place(s, b, 0);
        Place(s, b, 1);
        Assert.Equal(b, main.GetSecondSlot_PetIndex());
        Assert.Equal(a, main.GetFirstSlot_PetIndex());
        Assert.Equal(ErrorCode.NOT_EXISTED_GAIN_PET, Place(s, 99, 2).error_code);
        Assert.Equal(-1, main.GetThirdSlot_PetIndex());
    }
}
