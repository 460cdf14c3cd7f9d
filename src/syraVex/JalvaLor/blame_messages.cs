/*
 * Defines subclasses of the blame_messages request, reply and info types that let calling code
 * fill a message through set_, add_ and mutable_ methods instead of assigning inherited members
 * directly. Scalar setters copy one argument into one inherited member. add_ methods create a
 * nested info object, append it to an inherited list and return it for the caller to fill.
 * mutable_ methods replace a single nested member with a fresh object and return it. The nested
 * objects are the info classes declared lower in this namespace, so a reply is built top-down:
 * create the reply, obtain its children, then set their fields. Request classes expose only a
 * set_error_code that discards its argument, and a few classes add private fields reachable only
 * through their own get_/set_ pairs.
 */
namespace syraVex.JalvaLor
{

    /// <summary>
    /// Reply for an attendance reward: an error code, three mailbox tab flags and one nested
    /// AttendInfo, all written into members inherited from blame_messages.AttendanceRewardRepl.
    /// </summary>
    public class AttendanceRewardRepl : blame_messages.AttendanceRewardRepl, IWrapMessage<blame_messages.AttendanceRewardRepl> {
      public AttendanceRewardRepl() {
      }
      /// <summary>
      /// Stores the code exactly as given. Nothing here checks it against the other fields, so a
      /// failure code can sit beside populated flags or attend info, and the caller decides which
      /// combination is sent.
      /// </summary>
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// The three mailbox tab setters are independent. Each writes only its own numbered flag, and
      /// a flag that is never set keeps whatever default the inherited member has.
      /// </summary>
      public void set_mailbox_tab_new_0(bool bValue){
        mailbox_tab_new_0 = bValue;
      }
      
      
      public void set_mailbox_tab_new_1(bool bValue){
        mailbox_tab_new_1 = bValue;
      }
      
      
      public void set_mailbox_tab_new_2(bool bValue){
        mailbox_tab_new_2 = bValue;
      }
      
      
      /// <summary>
      /// Each call replaces attend_info with a new, empty AttendInfo, then reads the field back and
      /// casts it to the derived type. Values set through an object returned by an earlier call are
      /// no longer reachable from this reply, so call it once and fill the result.
      /// </summary>
      public AttendInfo mutable_attend_info(){
        attend_info = new AttendInfo();
        return (AttendInfo)attend_info;
      }
      
    }
    
    /// <summary>
    /// Request counterpart. Its only added member, set_error_code, has an empty body: the value
    /// passed in is dropped and the object is left unchanged. Every Req class below follows the
    /// same pattern.
    /// </summary>
    public class AttendanceRewardReq : blame_messages.AttendanceRewardReq, IWrapMessage<blame_messages.AttendanceRewardReq> {
      public AttendanceRewardReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class ChangeItemSocketRepl : blame_messages.ChangeItemSocketRepl, IWrapMessage<blame_messages.ChangeItemSocketRepl> {
      public ChangeItemSocketRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// remain_cash takes a long, so cash is a whole number here. Gold and ticket amounts
      /// elsewhere in this file use doubles.
      /// </summary>
      public void set_remain_cash(long lVlaue){
        remain_cash = lVlaue;
      }
      
      
      /// <summary>
      /// Keeps the new ItemInfo in a local and returns that reference instead of re-reading the
      /// field. A second call still replaces item: after two calls, item points at the second
      /// object, while the first stays only with whoever holds it.
      /// </summary>
      public ItemInfo mutable_item(){
        ItemInfo item_ = new ItemInfo();
        item = item_;
        return item_;
      }
      
    }
    
    public class ChangeItemSocketReq : blame_messages.ChangeItemSocketReq, IWrapMessage<blame_messages.ChangeItemSocketReq> {
      public ChangeItemSocketReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for an attendance check. It carries a status, a reward count and two lists, one of
    /// plain missions and one of bingo missions, each grown one entry at a time.
    /// </summary>
    public class CheckAttendanceRepl : blame_messages.CheckAttendanceRepl, IWrapMessage<blame_messages.CheckAttendanceRepl> {
      public CheckAttendanceRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      public void set_status(blame_messages.AttendanceStatus eStatus){
        status = eStatus;
      }
      
      
      /// <summary>
      /// reward_count is stored as given. No check ties it to the number of missions or bingo
      /// missions added.
      /// </summary>
      public void set_reward_count(long lValue){
        reward_count = lValue;
      }
      
      
      /// <summary>
      /// Appends a fresh MissionInfo to the inherited missions list and returns it. Each call adds
      /// exactly one entry, so two calls give two entries in call order. The list must already
      /// exist, because Add on a null list throws NullReferenceException.
      /// </summary>
      public MissionInfo add_missions() {
        MissionInfo ret = new MissionInfo();
        missions.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Same pattern as add_missions, but for the separate bingomissions list. Entries added here
      /// never appear in missions, or the other way round.
      /// </summary>
      public BingoMissionInfo add_bingomissions() {
        BingoMissionInfo ret = new BingoMissionInfo();
        bingomissions.Add(ret);
        return ret;
      }
      
    }
    
    public class CheckAttendanceReq : blame_messages.CheckAttendanceReq, IWrapMessage<blame_messages.CheckAttendanceReq> {
      public CheckAttendanceReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for a boss dungeon clear: mailbox flags, the remaining ticket amount, an error code, a
    /// list of rewards and one nested DungeonBossInfo.
    /// </summary>
    public class ClearBossDungeonRepl : blame_messages.ClearBossDungeonRepl, IWrapMessage<blame_messages.ClearBossDungeonRepl> {
      public ClearBossDungeonRepl() {
      }
      public void set_mailbox_tab_new_0(bool bValue){
        mailbox_tab_new_0 = bValue;
      }
      
      
      public void set_mailbox_tab_new_1(bool bValue){
        mailbox_tab_new_1 = bValue;
      }
      
      
      public void set_mailbox_tab_new_2(bool bValue){
        mailbox_tab_new_2 = bValue;
      }
      
      
      /// <summary>
      /// remain_ticket takes a double, like ticket_boss_dungeon in CharacterInfo. ClearDungeonRepl
      /// counts its tickets as longs instead.
      /// </summary>
      public void set_remain_ticket(double dValue){
        remain_ticket = dValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Appends one DungeonRewardInfo per call to reward_infos and returns it. Rewards keep the
      /// order in which they were added.
      /// </summary>
      public DungeonRewardInfo add_reward_infos() {
        DungeonRewardInfo ret = new DungeonRewardInfo();
        reward_infos.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Replaces boss_dungeon_info with a new DungeonBossInfo and returns the local reference.
      /// Calling it again discards the earlier object from this reply.
      /// </summary>
      public DungeonBossInfo mutable_boss_dungeon_info(){
        DungeonBossInfo boss_dungeon_info_ = new DungeonBossInfo();
        boss_dungeon_info = boss_dungeon_info_;
        return boss_dungeon_info_;
      }
      
    }
    
    public class ClearBossDungeonReq : blame_messages.ClearBossDungeonReq, IWrapMessage<blame_messages.ClearBossDungeonReq> {
      public ClearBossDungeonReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for a daily dungeon clear. It carries two parallel groups of rebirth and enchant
    /// dungeon state, two mailbox flags, a random box index and an error code, plus two levels kept
    /// only on this subclass.
    /// </summary>
    public class ClearDailyDungeonRepl : blame_messages.ClearDailyDungeonRepl, IWrapMessage<blame_messages.ClearDailyDungeonRepl> {
      public ClearDailyDungeonRepl() {
      }
      /// <summary>
      /// The rebirth and enchant groups each have an entered flag, an enter count, a stone amount
      /// added and a remaining stone total. Every setter writes just one of these, so keeping a
      /// group consistent is the caller's job.
      /// </summary>
      public void set_has_entered_rebirth_dungeon(bool bValue){
        has_entered_rebirth_dungeon = bValue;
      }
      
      
      public void set_enter_count_rebirth_dungeon(long lVlaue){
        enter_count_rebirth_dungeon = lVlaue;
      }
      
      
      public void set_mailbox_tab_new_0(bool bValue){
        mailbox_tab_new_0 = bValue;
      }
      
      
      public void set_mailbox_tab_new_2(bool bValue){
        mailbox_tab_new_2 = bValue;
      }
      
      
      /// <summary>
      /// The added amount and the remaining total are separate values, and neither is derived from
      /// the other here. A gain of 5 on a balance of 20 therefore takes two calls:
      /// set_add_rebirth_stone(5) and set_remain_rebirth_stone(25).
      /// </summary>
      public void set_add_rebirth_stone(long lValue){
        add_rebirth_stone = lValue;
      }
      
      
      public void set_remain_rebirth_stone(long lValue){
        remain_rebirth_stone = lValue;
      }
      
      
      public void set_randombox_index(long lValue){
        randombox_index = lValue;
      }
      
      
      public void set_has_entered_enchant_dungeon(bool bValue){
        has_entered_enchant_dungeon = bValue;
      }
      
      
      public void set_enter_count_enchant_dungeon(long lValue){
        enter_count_enchant_dungeon = lValue;
      }
      
      
      /// <summary>
      /// Same split as the rebirth stones. set_add_enchant_stone records the gain and
      /// set_remain_enchant_stone the resulting total, each stored without calculation.
      /// </summary>
      public void set_add_enchant_stone(long lValue){
        add_enchant_stone = lValue;
      }
      
      
      public void set_remain_enchant_stone(long lValue){
        remain_enchant_stone = lValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      /// <summary>
      /// Declared on this subclass rather than inherited, so only get_enchantdglevel reads it back.
      /// It is 0 until set_enchantdglevel is called.
      /// </summary>
      private int enchantdglevel;
      public void set_enchantdglevel(int nVlaue){
        enchantdglevel = nVlaue;
      }
      
      public int get_enchantdglevel(){
        return enchantdglevel;
      }
      
      /// <summary>
      /// Subclass-only rebirth dungeon level with the same rules as enchantdglevel: it defaults to
      /// 0 and is reachable only through its own getter and setter.
      /// </summary>
      private int rebirthdglevel;
      public void set_rebirthdglevel(int nVlaue){
        rebirthdglevel = nVlaue;
      }
      
      public int get_rebirthdglevel(){
        return rebirthdglevel;
      }
      
    }
    
    public class ClearDailyDungeonReq : blame_messages.ClearDailyDungeonReq, IWrapMessage<blame_messages.ClearDailyDungeonReq> {
      public ClearDailyDungeonReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
      /// <summary>
      /// Starts as true, so a request whose caller never calls set_stageclear reads back as a
      /// cleared stage from get_stageclear. Only an explicit set_stageclear(false) changes that.
      /// </summary>
      bool stageclear = true;
      public void set_stageclear(bool bVlaue){
        stageclear = bVlaue;
      }
      
      public bool get_stageclear(){
        return stageclear;
      }
      
    }
    
    public class ClearDungeonRepl : blame_messages.ClearDungeonRepl, IWrapMessage<blame_messages.ClearDungeonRepl> {
      public ClearDungeonRepl() {
      }
      /// <summary>
      /// The remaining and added ticket counts are stored independently as longs. No arithmetic
      /// links them, so both need setting when a clear changes the balance.
      /// </summary>
      public void set_remain_ticket_count(long lVlaue){
        remain_ticket_count = lVlaue;
      }
      
      
      public void set_add_ticket_count(long lValue){
        add_ticket_count = lValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
    }
    
    public class ClearDungeonReq : blame_messages.ClearDungeonReq, IWrapMessage<blame_messages.ClearDungeonReq> {
      public ClearDungeonReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for character creation: a starting cash amount, the index of the first pet, an error
    /// code, one CharacterInfo and a list of potions.
    /// </summary>
    public class CreateCharacterRepl : blame_messages.CreateCharacterRepl, IWrapMessage<blame_messages.CreateCharacterRepl> {
      public CreateCharacterRepl() {
      }
      public void set_start_cash(long lVlaue){
        start_cash = lVlaue;
      }
      
      
      public void set_first_pet_index(long lValue){
        first_pet_index = lValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Assigns a new CharacterInfo to character, then reads the field back cast to the derived
      /// type. Repeated calls discard whatever was filled into the earlier object.
      /// </summary>
      public CharacterInfo mutable_character(){
        character = new CharacterInfo();
        return (CharacterInfo)character;
      }
      
      
      /// <summary>
      /// Appends one PotionInfo per call to potions and returns it. The caller sets its fields
      /// afterwards.
      /// </summary>
      public PotionInfo add_potions() {
        PotionInfo ret = new PotionInfo();
        potions.Add(ret);
        return ret;
      }
      
    }
    
    public class CreateCharacterReq : blame_messages.CreateCharacterReq, IWrapMessage<blame_messages.CreateCharacterReq> {
      public CreateCharacterReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class DeleteMailRepl : blame_messages.DeleteMailRepl, IWrapMessage<blame_messages.DeleteMailRepl> {
      public DeleteMailRepl() {
      }
      /// <summary>
      /// mailuid is stored as a long and echoed in the reply as given. Nothing here checks whether
      /// such a mail exists.
      /// </summary>
      public void set_mailuid(long lValue){
        mailuid = lValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
    }
    
    public class DeleteMailReq : blame_messages.DeleteMailReq, IWrapMessage<blame_messages.DeleteMailReq> {
      public DeleteMailReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for dismantling items. It lists the materials produced and the uids of the items
    /// removed, both built up one call at a time.
    /// </summary>
    public class DismantleItemRepl : blame_messages.DismantleItemRepl, IWrapMessage<blame_messages.DismantleItemRepl> {
      public DismantleItemRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Each call appends one new BaseMaterialInfo to material and returns it for the caller to
      /// fill with uid, index and amounts.
      /// </summary>
      public BaseMaterialInfo add_material() {
        BaseMaterialInfo ret = new BaseMaterialInfo();
        material.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Appends the key exactly as given to removed_items_uid. Duplicates are not filtered, so
      /// adding the same uid twice lists it twice.
      /// </summary>
      public void add_removed_items_uid(int nKey) {
        removed_items_uid.Add(nKey);
      }
      
    }
    
    public class DismantleItemReq : blame_messages.DismantleItemReq, IWrapMessage<blame_messages.DismantleItemReq> {
      public DismantleItemReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for a drop. It can carry an item, a pet or both, each in its own member, plus a boss
    /// flag and an error code.
    /// </summary>
    public class DropItemRepl : blame_messages.DropItemRepl, IWrapMessage<blame_messages.DropItemRepl> {
      public DropItemRepl() {
      }
      public void set_is_boss(bool bValue){
        is_boss = bValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Replaces dropitem with a new ItemInfo. It does not touch droppet, so calling both mutable
      /// methods fills both members.
      /// </summary>
      public ItemInfo mutable_dropitem(){
        ItemInfo dropitem_ = new ItemInfo();
        dropitem = dropitem_;
        return dropitem_;
      }
      
      
      /// <summary>
      /// Replaces droppet with a new PetInfo and returns the local reference. A repeated call drops
      /// the earlier pet object from the reply.
      /// </summary>
      public PetInfo mutable_droppet(){
        PetInfo droppet_ = new PetInfo();
        droppet = droppet_;
        return droppet_;
      }
      
    }
    
    public class DropItemReq : blame_messages.DropItemReq, IWrapMessage<blame_messages.DropItemReq> {
      public DropItemReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Reply for enchanting an item. It carries the resulting gold total, a success flag, the
    /// consumed material uids, discounted materials and the updated item.
    /// </summary>
    public class EnchantItemRepl : blame_messages.EnchantItemRepl, IWrapMessage<blame_messages.EnchantItemRepl> {
      public EnchantItemRepl() {
      }
      public void set_total_gold(double dValue){
        total_gold = dValue;
      }
      
      
      /// <summary>
      /// is_success is independent of error_code. A reply can report a processed attempt that
      /// failed with no error, and the caller sets the two separately.
      /// </summary>
      public void set_is_success(bool bValue){
        is_success = bValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Appends the given int to remove_material_uids without checking for duplicates or for a
      /// matching entry in discount_material.
      /// </summary>
      public void add_remove_material_uids(int nKey) {
        remove_material_uids.Add(nKey);
      }
      
      
      /// <summary>
      /// Adds one BaseMaterialInfo per call to discount_material, a list separate from the removed
      /// uids above.
      /// </summary>
      public BaseMaterialInfo add_discount_material() {
        BaseMaterialInfo ret = new BaseMaterialInfo();
        discount_material.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Replaces item with a fresh ItemInfo and returns it. The caller must refill every field of
      /// the enchanted item, since nothing carries over.
      /// </summary>
      public ItemInfo mutable_item(){
        ItemInfo item_ = new ItemInfo();
        item = item_;
        return item_;
      }
      
    }
    
    public class EnchantItemReq : blame_messages.EnchantItemReq, IWrapMessage<blame_messages.EnchantItemReq> {
      public EnchantItemReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class EnterBossDungeonRepl : blame_messages.EnterBossDungeonRepl, IWrapMessage<blame_messages.EnterBossDungeonRepl> {
      public EnterBossDungeonRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
    }
    
    public class EnterBossDungeonReq : blame_messages.EnterBossDungeonReq, IWrapMessage<blame_messages.EnterBossDungeonReq> {
      public EnterBossDungeonReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class EnterDailyDungeonRepl : blame_messages.EnterDailyDungeonRepl, IWrapMessage<blame_messages.EnterDailyDungeonRepl> {
      public EnterDailyDungeonRepl() {
      }
      /// <summary>
      /// Entering a daily dungeon reports the remaining cash as a long, using the same whole-number
      /// convention as ChangeItemSocketRepl.
      /// </summary>
      public void set_remain_cash(long lValue){
        remain_cash = lValue;
      }
      
      
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
    }
    
    public class EnterDailyDungeonReq : blame_messages.EnterDailyDungeonReq, IWrapMessage<blame_messages.EnterDailyDungeonReq> {
      public EnterDailyDungeonReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class EquipItemRepl : blame_messages.EquipItemRepl, IWrapMessage<blame_messages.EquipItemRepl> {
      public EquipItemRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Replaces item_info with a new ItemInfo and returns the local reference for the caller to
      /// fill.
      /// </summary>
      public ItemInfo mutable_item_info(){
        ItemInfo item_info_ = new ItemInfo();
        item_info = item_info_;
        return item_info_;
      }
      
    }
    
    public class EquipItemReq : blame_messages.EquipItemReq, IWrapMessage<blame_messages.EquipItemReq> {
      public EquipItemReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class EquipJewelRepl : blame_messages.EquipJewelRepl, IWrapMessage<blame_messages.EquipJewelRepl> {
      public EquipJewelRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Writes the new object to the member named iteminfo. This is a different member name from
      /// item_info in EquipItemRepl, although both hold an ItemInfo.
      /// </summary>
      public ItemInfo mutable_iteminfo(){
        ItemInfo iteminfo_ = new ItemInfo();
        iteminfo = iteminfo_;
        return iteminfo_;
      }
      
    }
    
    public class EquipJewelReq : blame_messages.EquipJewelReq, IWrapMessage<blame_messages.EquipJewelReq> {
      public EquipJewelReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class EquipPetSlotRepl : blame_messages.EquipPetSlotRepl, IWrapMessage<blame_messages.EquipPetSlotRepl> {
      public EquipPetSlotRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Appends one PetSlotInfo per call to pet_slot_infos, so a reply can describe several slots
      /// in the order they are added.
      /// </summary>
      public PetSlotInfo add_pet_slot_infos() {
        PetSlotInfo ret = new PetSlotInfo();
        pet_slot_infos.Add(ret);
        return ret;
      }
      
    }
    
    public class EquipPetSlotReq : blame_messages.EquipPetSlotReq, IWrapMessage<blame_messages.EquipPetSlotReq> {
      public EquipPetSlotReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class ExtendInvenSlotRepl : blame_messages.ExtendInvenSlotRepl, IWrapMessage<blame_messages.ExtendInvenSlotRepl> {
      public ExtendInvenSlotRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      public void set_remain_cash(long lValue){
        remain_cash = lValue;
      }
      
      
      /// <summary>
      /// extended_slot_count and extended_count are separate longs. Each is stored as given, and
      /// neither is computed from the other or from remain_cash.
      /// </summary>
      public void set_extended_slot_count(long lValue){
        extended_slot_count = lValue;
      }
      
      
      public void set_extended_count(long lValue){
        extended_count = lValue;
      }
      
    }
    
    public class ExtendInvenSlotReq : blame_messages.ExtendInvenSlotReq, IWrapMessage<blame_messages.ExtendInvenSlotReq> {
      public ExtendInvenSlotReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class FinishPotionRepl : blame_messages.FinishPotionRepl, IWrapMessage<blame_messages.FinishPotionRepl> {
      public FinishPotionRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// Replaces potion with a new PotionInfo and returns it. Only one potion is carried, unlike
      /// the potions list in CreateCharacterRepl.
      /// </summary>
      public PotionInfo mutable_potion(){
        PotionInfo potion_ = new PotionInfo();
        potion = potion_;
        return potion_;
      }
      
    }
    
    public class FinishPotionReq : blame_messages.FinishPotionReq, IWrapMessage<blame_messages.FinishPotionReq> {
      public FinishPotionReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    public class FreeGiftRepl : blame_messages.FreeGiftRepl, IWrapMessage<blame_messages.FreeGiftRepl> {
      public FreeGiftRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      /// <summary>
      /// popup_type is a plain long, stored without validation.
      /// </summary>
      public void set_popup_type(long lValue){
        popup_type = lValue;
      }
      
      
      /// <summary>
      /// Creates a FreeGiftInfo and stores it in the inherited drop_info member, not in a member
      /// named after the method. The new object is returned for filling.
      /// </summary>
      public FreeGiftInfo mutable_freegiftnfo(){
        FreeGiftInfo freegiftinfo_ = new FreeGiftInfo();
        drop_info = freegiftinfo_;
        return freegiftinfo_;
      }
      
    }
    
    public class FreeGiftReq : blame_messages.FreeGiftReq, IWrapMessage<blame_messages.FreeGiftReq> {
      public FreeGiftReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Periodic reply that carries attendance and daily dungeon state: a new-attendance flag, enter
    /// counts and entered flags for the rebirth and enchant dungeons, and a list of AttendInfo.
    /// </summary>
    public class HeartBeatRepl : blame_messages.HeartBeatRepl, IWrapMessage<blame_messages.HeartBeatRepl> {
      public HeartBeatRepl() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
        error_code = eValue;
      }
      
      
      public void set_attend_new(bool bValue){
        attend_new = bValue;
      }
      
      
      /// <summary>
      /// Enter counts here are longs, while CharacterInfo stores its dungeon enter counts as ints,
      /// so a value copied across must fit in an int.
      /// </summary>
      public void set_rebirthdg_enter_count(long mValue){
        rebirthdg_enter_count = mValue;
      }
      
      
      public void set_has_entered_rebirth_dungeon(bool bValue){
        has_entered_rebirth_dungeon = bValue;
      }
      
      
      public void set_enchantdg_enter_count(long mValue){
        enchantdg_enter_count = mValue;
      }
      
      
      public void set_has_entered_enchant_dungeon(bool bValue){
        has_entered_enchant_dungeon = bValue;
      }
      
      
      /// <summary>
      /// Appends one AttendInfo per call to attend_infos. Unlike AttendanceRewardRepl, which holds
      /// a single replaceable AttendInfo, this reply accumulates a list.
      /// </summary>
      public AttendInfo add_attend_infos() {
        AttendInfo ret = new AttendInfo();
        attend_infos.Add(ret);
        return ret;
      }
      
    }
    
    public class HeartBeatReq : blame_messages.HeartBeatReq, IWrapMessage<blame_messages.HeartBeatReq> {
      public HeartBeatReq() {
      }
      public void set_error_code(blame_messages.ErrorCode eValue){
      }
      
    }
    
    /// <summary>
    /// Attendance entry, returned by AttendanceRewardRepl.mutable_attend_info and
    /// HeartBeatRepl.add_attend_infos. Each setter writes one inherited member.
    /// </summary>
    public class AttendInfo : blame_messages.AttendInfo {
      public AttendInfo() {
      }
      public void set_index(long lValue){
        index = lValue;
      }
      
      
      public void set_type(blame_messages.AttendanceType eValue){
        type = eValue;
      }
      
      
      public void set_status(blame_messages.AttendanceStatus eValue){
        status = eValue;
      }
      
      
      public void set_day_count(long lValue){
        day_count = lValue;
      }
      
      
      /// <summary>
      /// reward_receive_time is stored as a long exactly as passed. Nothing here converts or checks
      /// its unit.
      /// </summary>
      public void set_reward_receive_time(long lValue){
        reward_receive_time = lValue;
      }
      
    }
    
    /// <summary>
    /// Material entry used by DismantleItemRepl, EnchantItemRepl and CharacterInfo.add_materials.
    /// All five setters are plain assignments.
    /// </summary>
    public class BaseMaterialInfo : blame_messages.BaseMaterialInfo {
      public BaseMaterialInfo() {
      }
      public void set_uid(long lValue){
        uid = lValue;
      }
      
      
      public void set_item_index(long lValue){
        item_index = lValue;
      }
      
      
      public void set_value(long lValue){
        value = lValue;
      }
      
      
      /// <summary>
      /// value and remain are independent fields. Neither is computed from the other, so the caller
      /// sets both when they change.
      /// </summary>
      public void set_remain(long lValue){
        remain = lValue;
      }
      
      
      public void set_is_new(bool bValue){
        is_new = bValue;
      }
      
    }
    
    /// <summary>
    /// Bingo mission entry created by CheckAttendanceRepl.add_bingomissions. number and index are
    /// separate longs, each set by its own call.
    /// </summary>
    public class BingoMissionInfo : blame_messages.BingoMissionInfo {
      public BingoMissionInfo() {
      }
      public void set_number(long eValue){
        number = eValue;
      }
      
      
      public void set_index(long lValue){
        index = lValue;
      }
      
      
      public void set_count(long lValue){
        count = lValue;
      }
      
      
      public void set_is_reward(bool bValue){
        is_reward = bValue;
      }
      
    }
    
    /// <summary>
    /// Full character state, returned by CreateCharacterRepl.mutable_character. Most setters copy
    /// one scalar into an inherited member, and three add_ methods grow the item, material and
    /// dungeon boss lists.
    /// </summary>
    public class CharacterInfo : blame_messages.CharacterInfo {
      public CharacterInfo() {
      }
      /// <summary>
      /// Current and maximum values come in separate pairs, such as gaincoin and max_gaincoin. No
      /// setter compares or clamps them, so a current value above its maximum is stored as given.
      /// </summary>
      public void set_max_gaincoin(double dValue){
        max_gaincoin = dValue;
      }
      
      
      public void set_gaincoin(double dValue){
        gaincoin = dValue;
      }
      
      
      public void set_max_gaingold(double dValue){
        max_gaingold = dValue;
      }
      
      
      public void set_gaingold(double dValue){
        gaingold = dValue;
      }
      
      
      public void set_total_killmonster(long lValue){
        total_killmonster = lValue;
      }
      
      
      public void set_killmonster(long lValue){
        killmonster = lValue;
      }
      
      
      public void set_playtime(long lValue){
        playtime = lValue;
      }
      
      
      /// <summary>
      /// Counters are set with a mix of int, long and double parameters. The parameter type decides
      /// the range a caller can pass, for example int for levels and long for exp.
      /// </summary>
      public void set_max_rebirthtimes(int nValue){
        max_rebirthtimes = nValue;
      }
      
      
      public void set_max_floor(int nValue){
        max_floor = nValue;
      }		
      
      
      public void set_coin(double dValue){
        coin = dValue;
      }
      
      
      public void set_gold(double dValue){
        gold = dValue;
      }
      
      
      public void set_total_playtime(long lValue){
        total_playtime = lValue;
      }
      
      
      /// <summary>
      /// savedversion is stored as a plain int without any comparison against earlier values.
      /// </summary>
      public void set_savedversion(int nValue){
        savedversion = nValue;
      }
      
      
      public void set_rebirth_floor(int nValue){
        rebirth_floor = nValue;
      }
      
      
      public void set_rebirth_stone(int nValue){
        rebirth_stone = nValue;
      }
      
      
      public void set_rebirth_exp(long lValue){
        rebirth_exp = lValue;
      }
      
      
      public void set_rebirth_level(int nValue){
        rebirth_level = nValue;
      }
      
      
      public void set_pvp_ticket_count(int nValue){
        pvp_ticket_count = nValue;
      }
      
      
      public void set_enter_count_enchantdg(int nValue){
        enter_count_enchantdg = nValue;
      }
      
      
      public void set_has_entered_enchantdg(bool bValue){
        has_entered_enchantdg = bValue;
      }
      
      
      public void set_enchant_stone(int nValue){
        enchant_stone = nValue;
      }
      
      
      public void set_enter_count_rebirthdg(int nValue){
        enter_count_rebirthdg = nValue;
      }
      
      
      public void set_has_entered_rebirthdg(bool bValue){
        has_entered_rebirthdg = bValue;
      }
      
      
      public void set_rebirthtimes(int nValue){
        rebirthtimes = nValue;
      }
      
      
      public void set_lastresetpvppointtime(long lValue){
        lastresetpvppointtime = lValue;
      }
      
      
      public void set_pvppoint(int nValue){
        pvppoint = nValue;
      }
      
      
      /// <summary>
      /// The lowercase method name writes the mixed-case inherited member extendInventoryCount, and
      /// the next setter writes extendinventorySlotCount. Search by member name, not by method
      /// name, when tracing these.
      /// </summary>
      public void set_extendinventorycount(int nValue){
        extendInventoryCount = nValue;
      }
      
      
      public void set_extendinventoryslotcount(int nValue){
        extendinventorySlotCount = nValue;
      }
      
      
      public void set_lastresetapointtime(long lValue){
        lastresetapointtime = lValue;
      }
      
      
      public void set_apoint(int nValue){
        apoint = nValue;
      }
      
      
      public void set_exp(long lValue){
        exp = lValue;
      }
      
      
      public void set_level(int nLevel){
        level = nLevel;
      }
      
      
      public void set_attrclass(blame_messages.CharacterClass eValue){
        attrclass = eValue;
      }
      
      
      /// <summary>
      /// The string is stored as passed, so a null or empty name is kept without a check.
      /// </summary>
      public void set_name(string strValue){
        name = strValue;
      }
      
      
      public void set_uid(int nValue){
        uid = nValue;
      }
      
      
      public void set_ffpoint(int nValue){
        ffpoint = nValue;
      }
      
      
      public void set_lastresetffpointtime(long lValue){
        lastresetffpointtime = lValue;
      }
      
      
      public void set_currentstage(long lValue){
        currentstage = lValue;
      }
      
      
      public void set_shopfreetickettime(long lValue){
        shopFreeTicketTime = lValue;
      }
      
      
      public void set_current_stance(blame_messages.StanceType eValue){
        current_stance = eValue;
      }
      
      
      public void set_fspoint(int nValue){
        fspoint = nValue;
      }
      
      
      public void set_skillpoint2(int nValue){
        skillpoint2 = nValue;
      }
      
      
      public void set_trialgauge(int nValue){
        trialgauge = nValue;
      }
      
      
      public void set_lasttrialdungeon(long lValue){
        lasttrialdungeon = lValue;
      }
      
      
      public void set_daydungeoncheck(int nValue){
        daydungeoncheck = nValue;
      }
      
      
      public void set_lastresettpointtime(long lValue){
        lastresettpointtime = lValue;
      }
      
      
      public void set_trialpoint(int nValue){
        trialpoint = nValue;
      }
      
      
      public void set_skillpoint1(int nValue){
        skillpoint1 = nValue;
      }
      
      
      public void set_pvp_score(long lValue){
        pvp_score = lValue;
      }
      
      
      /// <summary>
      /// The boss dungeon ticket and the immotal_stone amount take doubles, unlike the int stone
      /// counters set above.
      /// </summary>
      public void set_ticket_boss_dungeon(double dValue){
        ticket_boss_dungeon = dValue;
      }
      
      
      public void set_immotal_stone(double dValue){
        immotal_stone = dValue;
      }
      
      /// <summary>
      /// These private levels belong to CharacterInfo alone. They are separate from the identically
      /// named fields in ClearDailyDungeonRepl, and nothing copies between the two, so each starts
      /// at 0 until set.
      /// </summary>
      private int enchantdglevel;
      public void set_enchantdglevel(int nVlaue){
        enchantdglevel = nVlaue;
      }
      
      public int get_enchantdglevel(){
        return enchantdglevel;
      }
      
      private int rebirthdglevel;
      public void set_rebirthdglevel(int nVlaue){
        rebirthdglevel = nVlaue;
      }
      
      public int get_rebirthdglevel(){
        return rebirthdglevel;
      }
      
      
      /// <summary>
      /// Appends one ItemInfo per call to items and returns it. A character with three items needs
      /// three calls, and the order of the calls is the order in the list.
      /// </summary>
      public ItemInfo add_items() {
        ItemInfo ret = new ItemInfo();
        items.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Appends one BaseMaterialInfo to materials and returns it, following the same per-call
      /// pattern as add_items.
      /// </summary>
      public BaseMaterialInfo add_materials() {
        BaseMaterialInfo ret = new BaseMaterialInfo();
        materials.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Adds an entry to the dungeon_boss_info list. The same DungeonBossInfo type is stored as a
      /// single member in ClearBossDungeonRepl.
      /// </summary>
      public DungeonBossInfo add_dungeon_boss_info() {
        DungeonBossInfo ret = new DungeonBossInfo();
        dungeon_boss_info.Add(ret);
        return ret;
      }
      
    }
    
    /// <summary>
    /// Boss dungeon entry holding a map index and a boss level, both longs stored as given.
    /// </summary>
    public class DungeonBossInfo : blame_messages.DungeonBossInfo {
      public DungeonBossInfo() {
      }
      public void set_boss_map_index(long lValue){
        boss_map_index = lValue;
      }
      
      
      public void set_boss_level(long lValue){
        boss_level = lValue;
      }
      
    }
    
    /// <summary>
    /// Reward entry created by ClearBossDungeonRepl.add_reward_infos. The RewardType enum selects
    /// the kind of reward, while index and count are plain longs.
    /// </summary>
    public class DungeonRewardInfo : blame_messages.DungeonRewardInfo {
      public DungeonRewardInfo() {
      }
      public void set_reward_type(blame_messages.RewardType eValue){
        reward_type = eValue;
      }
      
      
      public void set_index(long lValue){
        index = lValue;
      }
      
      
      public void set_count(long lValue){
        count = lValue;
      }
      
    }
    
    /// <summary>
    /// Free gift details, stored in FreeGiftRepl.drop_info. The drop type and value are both
    /// untyped longs.
    /// </summary>
    public class FreeGiftInfo : blame_messages.FreeGiftInfo {
      public FreeGiftInfo() {
      }
      public void set_drop_type(long lValue){
        drop_type = lValue;
      }
      
      
      public void set_drop_value(long lValue){
        drop_value = lValue;
      }
      
    }
    
    /// <summary>
    /// Item state used by several replies and by CharacterInfo.add_items. Scalar setters write one
    /// member each, and four add_ methods grow the nested stat, option, jewel and socket lists.
    /// </summary>
    public class ItemInfo : blame_messages.ItemInfo {
      public ItemInfo() {
      }
      public void set_uid(long lValue){
        uid = lValue;
      }
      
      
      public void set_id(long lValue){
        id = lValue;
      }
      
      
      public void set_level(int nValue){
        level = nValue;
      }
      
      
      public void set_exp(long lValue){
        exp = lValue;
      }
      
      
      public void set_enchant_level(int nValue){
        enchant_level = nValue;
      }
      
      public void set_status(blame_messages.ItemStatus eValue){
        status = eValue;
      }
      
      
      public void set_gettime(long lValue){
        gettime = lValue;
      }
      
      
      public void set_isnew(bool bValue){
        isNew = bValue;
      }
      
      
      public void set_islock(bool bValue){
        islock = bValue;
      }
      
      
      public void set_socket_change_count(long lValue){
        socket_change_count = lValue;
      }
      
      
      /// <summary>
      /// owner is a long written as given. Nothing here ties it to a CharacterInfo uid, which is
      /// set as an int.
      /// </summary>
      public void set_owner(long lValue){
        owner = lValue;
      }
      
      
      /// <summary>
      /// add_stats and add_options both create StatInfo objects but append them to different lists,
      /// stats and options, so the method chosen decides which list an entry lands in.
      /// </summary>
      public StatInfo add_stats() {
        StatInfo ret = new StatInfo();
        stats.Add(ret);
        return ret;
      }
      
      
      public StatInfo add_options() {
        StatInfo ret = new StatInfo();
        options.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Appends one JewelInfo per call to jewels. The socket number of each jewel is set later
      /// through JewelInfo.set_socket, and this method does not check for duplicates.
      /// </summary>
      public JewelInfo add_jewels() {
        JewelInfo ret = new JewelInfo();
        jewels.Add(ret);
        return ret;
      }
      
      
      /// <summary>
      /// Appends to the inherited socketProps member, which uses mixed casing unlike the method
      /// name.
      /// </summary>
      public SocketProp add_socketprops() {
        SocketProp ret = new SocketProp();
        socketProps.Add(ret);
        return ret;
      }
      
    }
    
    /// <summary>
    /// Jewel entry created by ItemInfo.add_jewels. It holds a socket number, an id, an input time
    /// and one nested StatInfo.
    /// </summary>
    public class JewelInfo : blame_messages.JewelInfo {
      public JewelInfo() {
      }
      public void set_socket(int nValue){
        socket = nValue;
      }
      
      
      public void set_id(long lValue){
        id = lValue;
      }
      
      
      public void set_inputtime(long lValue){
        inputTime = lValue;
      }
      
      
      /// <summary>
      /// Assigns a new StatInfo to option and returns the field cast back to StatInfo. A second
      /// call replaces the earlier option object.
      /// </summary>
      public StatInfo mutable_option(){
        option = new StatInfo();
        return (StatInfo)option;
      }
      
    }
    
    /// <summary>
    /// Mail entry with ordering, ownership, type, source, reward and lock fields. Every setter is a
    /// single assignment to an inherited member.
    /// </summary>
    public class MailBoxInfo : blame_messages.MailBoxInfo {
      public MailBoxInfo() {
      }
      public void set_index(long lValue){
        index = lValue;
      }
      
      
      /// <summary>
      /// index and order_index are separate values, each stored as given, and neither is derived
      /// from the other.
      /// </summary>
      public void set_order_index(long lValue){
        order_index = lValue;
      }
      
      
      public void set_own(blame_messages.MailBoxOwn eValue){
        own = eValue;
      }
      
      
      public void set_type(blame_messages.MailBoxType eValue){
        type = eValue;
      }
      
      
      public void set_source(blame_messages.MailBoxSource eValue){
        source = eValue;
      }
      
      
      public void set_reward_type(blame_messages.RewardType eValue){
        reward_type = eValue;
      }
      
      
      public void set_value(long lValue){
        value = lValue;
      }
      
      
      public void set_is_new(bool bValue){
        is_new = bValue;
      }
      
      
      /// <summary>
      /// reason is stored as passed, including null or an empty string.
      /// </summary>
      public void set_reason(string strValue){
        reason = strValue;
      }
      
      
      public void set_remain_time(long lValue){
        remain_time = lValue;
      }
      
      
      public void set_is_lock(bool bValue){
        is_lock = bValue;
      }      

      
      public void set_item_index(long lValue){
        item_index = lValue;
      }
            
    }
    
    /// <summary>
    /// Mission entry created by CheckAttendanceRepl.add_missions. Its state is a
    /// MISSION_CLEAR_STATE value, kept apart from the is_reward flag.
    /// </summary>
    public class MissionInfo : blame_messages.MissionInfo {
      public MissionInfo() {
      }
      public void set_index(long lValue){
        index = lValue;
      }
      
      
      public void set_count(long lValue){
        count = lValue;
      }	
      
      
      public void set_is_reward(bool bValue){
        is_reward = bValue;
      }
      
      
      public void set_state(blame_messages.MISSION_CLEAR_STATE eValue){
        state = eValue;
      }
      
    }

    /// <summary>
    /// Shop entry holding a code, a level and a start time, all longs written without checks.
    /// </summary>
    public class MyShopInfo : blame_messages.MyShopInfo {
		public MyShopInfo () {
		}
		public void set_code(long lValue){
			code = lValue;
		}
		
		
		public void set_level(long lValue){
			level = lValue;
		}
		
		
		public void set_start_time(long lValue){
			start_time = lValue;
		}
		
    }

}
