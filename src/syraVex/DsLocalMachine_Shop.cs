/*
 * Handles a shop purchase request against locally held account and character data, and builds the
 * reply the caller receives. The handler looks up the shop's row-0 table entry and, for cost type
 * 0 from the "Google" market, checks the stored response value. It then updates the per-shop
 * purchase record, charges cash, coin, gold, immortality stones or boss dungeon tickets, and
 * grants the reward. Rewards go directly onto the character or into a mailbox. Single-row shops
 * and multi-row shops (types 3, 6 and 101) take separate branches. The price, stat-cap, string and
 * mail helpers below serve that handler, and the account is saved only when the whole purchase
 * succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

using blame_messages;
using syraVex;


namespace syraVex
{
    public partial class DsLocalMachine : NetworkSender
    {
        //--------------------------------------------------------------------------------------------------
        private JalvaLor.PurchaseShopItemRepl OnPurchaseShopItem(JalvaLor.PurchaseShopItemReq pRequest)
        {
            // The reply starts empty and is filled step by step; every early return hands it back
            // with only an error code and whatever fields were set before that point, while the
            // success path fills totals, sets ERROR_SUCCESS and saves the account.
            JalvaLor.PurchaseShopItemRepl l_repl = new JalvaLor.PurchaseShopItemRepl();
            
            // The character used for every coin, stat, potion, pet and skill-point change is the
            // account's current character, so a purchase always applies to whichever character is
            // selected at request time.
            DsAccount l_Account = m_kSchema.Account_Fetch();
            DsCharacter l_Character = l_Account.GetCharacter(l_Account.GetCurrentCharacter());
            //////////////////////////////////////////////////////////////////////////
            Dictionary<MissionType, Dictionary<int, int>> l_MissionPurchases = new Dictionary<MissionType, Dictionary<int, int>>();
            //////////////////////////////////////////////////////////////////////////
            {
                JalvaLor.PurchaseShopItemReq l_Req = pRequest;

                //---------------------------------------------

                string l_eMarket_type = l_Req.market_type;
                string l_p_id = l_Req.p_id;
                string l_p_tocken = l_Req.p_tocken;

                string l_os_txid = l_Req.os_txid;
                string l_os_signdata = l_Req.os_signdata;
                string l_os_product = l_Req.os_product;


                int l_shopIndex = (int)l_Req.shopindex;
                // Shop rows are keyed by a double key of shop index and sub-row; sub-row 0 is the
                // main row that decides shop type, cost type and single-row rewards, while
                // sub-rows 1 to 9 are only read by the multi-row paths below.
                DsDataTable.ShopDataTable l_ShopDataTable = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(l_shopIndex, 0));

                // An unknown shop index is rejected before any balance, record or mailbox is
                // touched.
                if (l_ShopDataTable == null)
                {
                    l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_NOT_EXISTINFO );
                    return l_repl;
                }


                
                //-----------------------

                bool is_Receipt_Validate = false;


                //-----------------------

                double l_iCash = 0;

                long l_iAccountCash = l_Account.GetCash();
                // Holds the character's current coin for the stat-purchase affordability check;
                // the coin-reward branches later reuse this variable for the maximum-gain coin, so
                // it is not a reliable coin value after those branches.
                double l_iCoin = l_Character.GetCoin();
                double l_iCost = 0;

                //-----------------------

                Dictionary<int, DsMyShop> l_MyShops = l_Character.FetchMyShops();
                // Fetched once up front so each branch below can look up, add or update entries by
                // key without fetching again.
                Dictionary<int, DsPotion> l_Potions = l_Character.FetchPotions();
                Dictionary<int, DsShopInfo> l_ShopInfos = l_Character.FetchShopInfos();
                Dictionary<int, DsPet> l_Pets = l_Character.FetchPets();
                Dictionary<int, DsMailABox> l_MailBoxes = l_Account.FetchMailABoxes();



                //-----------------------
                if (l_ShopDataTable.m_lCostType == 0)
                {
                    // The receipt check only runs when the main row has cost type 0 and the market
                    // string is exactly "Google" (ordinal, case-sensitive); any other market or
                    // cost type skips it, and is_receipt_validate is then never set on the reply.
                    if (l_eMarket_type == "Google")
                    {
                        // The receipt result comes from the m_ResponseValue field rather than from
                        // the request's token or signature fields.
                        int l_iResult = m_ResponseValue;
                        
                        // Only a response value of 1 lets the purchase continue; every other
                        // value, including 0 and negatives, returns
                        // ERROR_PURCHASE_GOOGLE_RESPONSE_FAIL with is_receipt_validate false.
                        switch (l_iResult)
                        {
                            default:
                                is_Receipt_Validate = false;
                                l_repl.set_is_receipt_validate(is_Receipt_Validate);
                                l_repl.set_error_code(ErrorCode.ERROR_PURCHASE_GOOGLE_RESPONSE_FAIL);
                                return l_repl;
                            case 1:
                                is_Receipt_Validate = true;
                                l_repl.set_is_receipt_validate(is_Receipt_Validate);
                                break;
                        }

                    }
                }
                //-----------------------
                long l_lRecordTime = CurrentTime();

                long l_lNewPurchaseTime = l_lRecordTime;
                

                // The per-shop record counts purchases of this shop index. A first purchase
                // creates it with count 1, and later purchases raise the count. Either way this
                // runs before any balance check further down.
                if ( !l_ShopInfos.ContainsKey(l_shopIndex) )
                {
                    DsShopInfo l_NewShopInfo = new DsShopInfo();
                    l_NewShopInfo.SetPurchasedCount(1);
                    l_NewShopInfo.SetPurchasedTime((int)l_lNewPurchaseTime);
                    // For shop type 6, sub-rows 0 to 9 are scanned until the first missing row,
                    // because such a shop can hold several reward rows.
                    if (l_ShopDataTable.m_lShopType == 6)
                    {
                        for (int k = 0; k < 10; k++)//창고과 사냥터가 함께 있는  상점이므로 10으로 함
                        {
                            DsDataTable.ShopDataTable data = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(l_shopIndex, k));
                            if(data == null)
                            {
                                break;
                            }
                            // Rows with item type 16 to 19 inclusive set a finish time of now plus
                            // m_lFixRageType days, stored as an int Unix time, and record the item
                            // type as the ticket index. For example, 30 days from the request time
                            // gives that instant's Unix seconds. If several rows match, the last
                            // one wins on the record, but each adds its own flat-rate entry to the
                            // reply.
                            if(data.m_lItemType >= 16 && data.m_lItemType <= 19)
                            {
                                DateTime endTime = DateTime.Now.AddDays(data.m_lFixRageType);
                                int lEndTime = (int)ToUnixtime(endTime);
                                l_NewShopInfo.SetFinishTime(lEndTime);
                                l_NewShopInfo.SetFlatRateTicketIndex(data.m_lItemType);
                                JalvaLor.ShopPurchasedInfo pFlatRateShopPurchasedInfo = l_repl.add_flat_rate_info();
                                MakeShopPurchasedInfo(l_shopIndex, pFlatRateShopPurchasedInfo, l_NewShopInfo);
                            }
                           
                        }
                    }
                    l_ShopInfos.Add(l_shopIndex, l_NewShopInfo);
                }
                else
                {
                    DsShopInfo l_ShopInfo;
                    l_ShopInfos.TryGetValue(l_shopIndex, out l_ShopInfo);

                    //---------------------------------------------

                    if (l_ShopInfo.GetFinishTime() != 0)
                    {
                        Debug.Log("ERROR_PURCHASE_ALREADY_ONCE");
                        l_repl.set_error_code(ErrorCode.ERROR_PURCHASE_ALREADY_ONCE);//한번만 사면되는 아이템 두번사기 방지 추가
                        return l_repl;
                    }
                    // Repeat purchases raise the count by one and overwrite the purchase time with
                    // this request's timestamp.
                    l_ShopInfo.SetPurchasedCount(l_ShopInfo.GetPurchasedCount() + 1);
                    l_ShopInfo.SetPurchasedTime((int)l_lNewPurchaseTime);
                    if (l_ShopDataTable.m_lShopType == 6)
                    {
                        for (int k = 0; k < 10; k++)//창고과 사냥터가 함께 있는  상점이므로 10으로 함
                        {
                            DsDataTable.ShopDataTable data = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(l_shopIndex, k));
                            if (data == null)
                            {
                                break;
                            }
                            if (data.m_lItemType >= 16 && data.m_lItemType <= 19)
                            {
                                DateTime endTime = DateTime.Now.AddDays(data.m_lFixRageType);
                                int lEndTime = (int)ToUnixtime(endTime);
                                l_ShopInfo.SetFinishTime(lEndTime);
                                l_ShopInfo.SetFlatRateTicketIndex(data.m_lItemType);
                                JalvaLor.ShopPurchasedInfo pFlatRateShopPurchasedInfo = l_repl.add_flat_rate_info();
                                MakeShopPurchasedInfo(l_shopIndex, pFlatRateShopPurchasedInfo, l_ShopInfo);
                            }
                        }
                    }
                }


                //-----------------------

                MailBoxOwn l_eMailBoxOwn = MailBoxOwn.MAIL_BOX_ALL_CHAR;

                // Shared by all reward branches: the mail message is rebuilt per reward, and the
                // mail index is recomputed from the account's mail order before each send.
                string l_ItemMessage = string.Empty;
                int l_iSendItemMailIndex = 0;

                // Every reward mail sent by this handler uses the same 31-day expiry type.
                int l_iExpiryDate = GetMailExpiryDate(MailExpiryType.MAIL_31DAY);


                // Class 1 maps to the warrior mailbox and class 2 to the magician mailbox; any
                // other class value leaves the owner as MAIL_BOX_ALL_CHAR.
                if (l_Character.GetAttrClass() == 1)//남자
                {
                    l_eMailBoxOwn = MailBoxOwn.MAIL_BOX_WARRIOR;
                }
                else if (l_Character.GetAttrClass() == 2)//여자
                {
                    l_eMailBoxOwn = MailBoxOwn.MAIL_BOX_MAGICIAN;
                }

                //-----------------------

                if (!(l_ShopDataTable.m_lShopType == 3 || l_ShopDataTable.m_lShopType == 6 || l_ShopDataTable.m_lShopType == 101))
                {
                    //------------------------------------------------------
                    //--캐쉬 팔기
                    if (l_ShopDataTable.m_lItemType == 1)
                    {
                        // This single-row path covers every shop type except 3, 6 and 101, and
                        // reads price and reward only from the main row. Item type 1 is priced in
                        // account cash taken from m_lCostValue.
                        int _price = l_ShopDataTable.m_lCostValue;

                        // Example: with 500 cash and a price of 300 the check passes, and the cash
                        // is later set to 200; with 250 cash the request ends with
                        // ERROR_PURCHASE_SHORTCASH before any mail is sent.
                        if ((l_Account.GetCash() - _price) < 0)
                        {
                            l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCASH );
                            return l_repl;
                        }

                        double _count = l_ShopDataTable.m_lItemValue;
                        l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");

                        //--
                        l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                        // The reward is mailed rather than granted directly: the new mail takes
                        // index mail order + 1, and the order is then advanced to that index so
                        // the next mail gets the following number.
                        SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.MAIL_SEND_TYPE_SYSYTEM, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_CASH_ITEM, (int)RewardType.GIVEN_CASH, (int)_count, l_ItemMessage, l_iExpiryDate);
                        l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                        //캐쉬 획득위치
                        l_Account.SetMailBoxTapNew_1(true);
                        l_repl.set_mailbox_tap_new_1(true);
                        //--
                        l_iCash = l_Account.GetCash() - _price;
                        // The clamp to zero only matters if cash changed between the check above
                        // and this line; after a passed check the result is already non-negative.
                        if (l_iCash < 0)
                        {
                            l_iCash = 0;
                        }
                        l_Account.SetCash((long)l_iCash);
                    }
                    //------------------------------------------------------
                    //--다이아팔기
                    else if (l_ShopDataTable.m_lItemType == 2)
                    {
                        // Item type 2 mails m_lItemValue as a diamond reward under the
                        // cash-purchase mail source and flags mailbox tab 1 as new.
                        int _count = l_ShopDataTable.m_lItemValue;
                        l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");

                        //--
                        l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                        SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.MAIL_SEND_TYPE_SYSYTEM, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHANSE_CASH, (int)RewardType.GIVEN_DIAMOND, _count, l_ItemMessage, l_iExpiryDate);
                        l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                        //캐쉬 획득위치
                        l_Account.SetMailBoxTapNew_1(true);
                        l_repl.set_mailbox_tap_new_1(true);
                    }
                    //------------------------------------------------------
                    //--코인팔기
                    else if (l_ShopDataTable.m_lItemType == 3)
                    {
                        l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");

                        //--
                        l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                        // Item type 3 mails m_lItemValue as a coin reward and flags mailbox tab 1
                        // as new.
                        SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.MAIL_SEND_TYPE_SYSYTEM, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, (int)RewardType.GIVEN_COIN, l_ShopDataTable.m_lItemValue, l_ItemMessage, l_iExpiryDate);
                        l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                        //캐쉬 획득위치
                        l_Account.SetMailBoxTapNew_1(true);
                        l_repl.set_mailbox_tap_new_1(true);

                        // A positive item value also raises the character's maximum gain coin by
                        // that amount. For example, a maximum of 1000 and an item value of 200
                        // become 1200. A zero or negative value leaves it as is.
                        if (l_ShopDataTable.m_lItemValue > 0)
                        {
                            l_iCoin = l_Character.GetMaxGainCoin();
                            l_iCoin = l_iCoin + l_ShopDataTable.m_lItemValue;
                            l_Character.SetMaxGainCoin(l_iCoin);
                        }
                    }
                    //------------------------------------------------------
                    //--스탯팔기
                    else if (l_ShopDataTable.m_lItemType == 6)
                    {
                        double l_iPrice = 0;

                        int l_iCurrStatLevel = 0;
                        // Rebirth level selects the row of stat caps checked by
                        // CheckCanStatLevelUP.
                        int l_RebirthLevel = l_Character.GetRebirthLevel();
                        bool isCanStatLevelUP = true;
                        //--------------------

                        if (!l_MyShops.ContainsKey(l_shopIndex))
                        {
                            // Stat purchases have no stat record on the first buy, so the current
                            // level is treated as 0 and the price is that of level 1. In
                            // GetPriceStatProduct that means a power of 0, which rounds to 0 for a
                            // positive exponent, so the price equals the stat's base cost.
                            l_iCurrStatLevel = 0;
                            l_iPrice = GetPriceStatProduct(l_ShopDataTable.m_lItemValue, l_iCurrStatLevel + 1);

                            // Coin affordability is checked against the snapshot taken at the
                            // start; failing here returns ERROR_PURCHASE_SHORTCOIN before the stat
                            // record is created.
                            if (l_iCoin - l_iPrice < 0)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCOIN );
                                return l_repl;
                            }

                            DsMyShop l_MyShop = new DsMyShop();
                            l_MyShop.SetLevel(l_iCurrStatLevel + 1);
                            l_MyShop.SetStartTime((int)l_lRecordTime);
                            l_MyShops.Add(l_shopIndex, l_MyShop);

                            //-------------

                            JalvaLor.MyShopInfo pMyShopInfo = l_repl.add_p_stats();
                            MakeMyShopInfo(l_shopIndex, pMyShopInfo, l_MyShop);
                        }
                        else
                        {
                            DsMyShop l_MyShop;
                            l_MyShops.TryGetValue(l_shopIndex, out l_MyShop);

                            l_iCurrStatLevel = l_MyShop.GetLevel();

                            // The level cap is checked only when a stat record already exists; a
                            // first purchase from level 0 to 1 never consults the caps.
                            isCanStatLevelUP = CheckCanStatLevelUP(l_shopIndex, l_iCurrStatLevel, l_RebirthLevel);
                            if (!isCanStatLevelUP)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_STAT_CAN_NOT_BUY);
                                return l_repl;
                            }

                            // The price is for the next level. For example, current level 2 prices
                            // level 3, which uses a power base of 2 inside GetPriceStatProduct.
                            l_iPrice = GetPriceStatProduct(l_ShopDataTable.m_lItemValue, l_iCurrStatLevel + 1);

                            if (l_iCoin - l_iPrice < 0)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCOIN );
                                return l_repl;
                            }

                            l_MyShop.SetLevel(l_iCurrStatLevel + 1);
                            l_MyShop.SetStartTime((int)l_lRecordTime);

                            //-------------
                            JalvaLor.MyShopInfo pMyShopInfo = l_repl.add_p_stats();
                            MakeMyShopInfo(l_shopIndex, pMyShopInfo, l_MyShop);
                        }

                        // Coin is deducted only after the level and reply entry are set. The clamp
                        // keeps the stored value at zero or above, so 150 coin and a price of 140
                        // leave 10.
                        l_iCoin = l_iCoin - l_iPrice;
                        if (l_iCoin < 0)
                        {
                            l_iCoin = 0;
                        }
                        l_Character.SetCoin(l_iCoin);
                    }
                    //------------------------------------------------------
                    //--포션팔기
                    else if (l_ShopDataTable.m_lItemType >= 7 && l_ShopDataTable.m_lItemType < 11)
                    {
                        // For potions, m_lItemValue is the potion's key in the character's potion
                        // collection; item types 7 to 10 are accepted here.
                        int lPurchasedIndex = l_ShopDataTable.m_lItemValue;
                        int lPurchasedCount = 0;

                        // Cost type 1 is checked against account cash and cost type 2 against
                        // character gold. Other cost types pass with no check and no charge.
                        if (l_ShopDataTable.m_lCostType == 1)
                        {
                            if ((l_Account.GetCash() - l_ShopDataTable.m_lCostValue) < 0)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCASH );
                                return l_repl;
                            }
                        }
                        else if (l_ShopDataTable.m_lCostType == 2)
                        {
                            double l_iGold = l_Character.GetGold();

                            if (l_iGold < l_ShopDataTable.m_lCostValue)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORT_GOLD );
                                return l_repl;
                            }
                        }

                        //-------------

                        if (!l_Potions.ContainsKey(lPurchasedIndex))
                        {
                            DsPotion l_Potion = DsPotion.Create();
                            if (l_ShopDataTable.m_lItemType >= 7 && l_ShopDataTable.m_lItemType <= 10)
                            {
                                // The stored count becomes the previous count plus m_lGiveCount.
                                // For a new potion the previous count is whatever DsPotion.Create
                                // starts with. Start and elapsed time are reset to 0 on every
                                // purchase.
                                lPurchasedCount = l_Potion.GetCount() + l_ShopDataTable.m_lGiveCount;
                                l_Potion.SetCount(lPurchasedCount);
                                l_Potion.SetStartTime(0);
                                l_Potion.SetElapsedTime(0);
                                l_Potions.Add(lPurchasedIndex, l_Potion);

                                JalvaLor.PotionInfo pMyShopPotionInfo = l_repl.add_p_potion();
                                MakePurchasedShopPotionInfo(lPurchasedIndex, pMyShopPotionInfo, l_Potion, lPurchasedCount);
                            }
                        }
                        else
                        {
                            DsPotion l_Potion;
                            l_Potions.TryGetValue(lPurchasedIndex, out l_Potion);
                            if (l_ShopDataTable.m_lItemType >= 7 && l_ShopDataTable.m_lItemType <= 10)
                            {
                                lPurchasedCount = l_Potion.GetCount() + l_ShopDataTable.m_lGiveCount;
                                l_Potion.SetCount(lPurchasedCount);
                                l_Potion.SetStartTime(0);
                                l_Potion.SetElapsedTime(0);

                                JalvaLor.PotionInfo pMyShopPotionInfo = l_repl.add_p_potion();
                                MakePurchasedShopPotionInfo(lPurchasedIndex, pMyShopPotionInfo, l_Potion, lPurchasedCount);
                            }
                        }

                        //-------------

                        if (l_ShopDataTable.m_lCostType == 1)
                        {
                            // The charge is applied after the potion is granted, using the same
                            // cost type split as the check above.
                            l_iCash = l_Account.GetCash() - l_ShopDataTable.m_lCostValue;
                            if (l_iCash < 0)
                            {
                                l_iCash = 0;
                            }
                            l_Account.SetCash((long)l_iCash);
                        }
                        else if (l_ShopDataTable.m_lCostType == 2)
                        {
                            // Gold is not clamped; the earlier check ensures gold is at least the
                            // cost, so the result stays at zero or above.
                            double l_iGold = l_Character.GetGold();
                            l_iGold -= l_ShopDataTable.m_lCostValue;
                            l_Character.SetGold(l_iGold);

                        }
                    }
                    //------------------------------------------------------
                    //--스킬포인트팔기
                    else if (l_ShopDataTable.m_lItemType == 11)
                    {
                        // Item type 11 adds m_lItemValue to both the bought skill point counter
                        // and skill point 2, so a grant of 5 raises each by 5. The reply's total
                        // later combines skill point 1 with the bought counter.
                        int lSkillPoint = l_Character.GetBoughtSkillPoint() + l_ShopDataTable.m_lItemValue;
                        l_Character.SetBoughtSkillPoint(lSkillPoint);

                        lSkillPoint = l_Character.GetSkillPoint2() + l_ShopDataTable.m_lItemValue;
                        l_Character.SetSkillPoint2(lSkillPoint);

                        l_repl.set_p_skillpoint(l_Character.GetSkillPoint2());
                    }
                    //------------------------------------------------------
                    //--펫 구매하기
                    else if (l_ShopDataTable.m_lItemType == 12)
                    {
                        // Pet keys are one less than the table's item value, so an item value of 5
                        // is stored and reported as pet 4.
                        int lPetCode = l_ShopDataTable.m_lItemValue;

                        if (!l_Pets.ContainsKey(lPetCode - 1))
                        {
                            //--point
                            DsPet l_Pet = DsPet.Create();
                            int iCount = 1;
                            // A new pet is created at grade 1, level 1, enchant 0, exp level 1,
                            // exp 0, unequipped with equip index -1, not dead, and count 1.
                            SetPetDataBase(l_Pet, 1, 1, 0, 1, 0, false, -1, true, true, false, lPetCode - 1, iCount);
                            l_Pets.Add(lPetCode - 1, l_Pet);

                        }
                        else
                        {
                            DsPet l_Pet;
                            l_Pets.TryGetValue(lPetCode - 1, out l_Pet);

                            // An existing pet keeps its grade, levels, exp, equip state and death
                            // flag. The two flags passed as true are forced on, and the count
                            // argument here is 1.
                            SetPetDataBase(l_Pet, l_Pet.GetGrade(), l_Pet.GetLevel(), l_Pet.GetEnchantLevel(), l_Pet.GetExpLevel(), l_Pet.GetExp(), l_Pet.GetIsEquip(), l_Pet.GetEquipIndex(), true, true, l_Pet.GetIsDie(), lPetCode - 1, 1);

                        }
                        l_repl.set_p_petcode(lPetCode - 1);
                    }
                    //------------------------------------------------------
                    //--무기상자 구매하기
                    else if (l_ShopDataTable.m_lItemType == 14)
                    {
                        // Item type 14 charges cash only when the main row's cost type is 1; any
                        // other cost type reaches the mail send without a charge.
                        if (l_ShopDataTable.m_lCostType == 1)
                        {
                            if ((l_Account.GetCash() - l_ShopDataTable.m_lCostValue) < 0)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCASH );
                                return l_repl;
                            }

                            l_iCash = l_Account.GetCash() - l_ShopDataTable.m_lCostValue;
                            if (l_iCash < 0)
                            {
                                l_iCash = 0;
                            }
                            l_Account.SetCash((long)l_iCash);
                        }

                        // The reward goes through SendPuchaseItem, which mails it as a boss box
                        // and flags mailbox tab 2.
                        SendPuchaseItem(l_Account, l_Character, l_repl, l_ShopDataTable, l_shopIndex, l_MailBoxes,
                                        MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GOAL, RewardType.WEAPONBOX_GOAL);
                    }
                    else if (l_ShopDataTable.m_lItemType == 15)
                    {
                        //--------------------------------
                        if (l_ShopDataTable.m_lCostType == 1)
                        {
                            if ((l_Account.GetCash() - l_ShopDataTable.m_lCostValue) < 0)
                            {
                                l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCASH );
                                return l_repl;
                            }

                            l_iCash = l_Account.GetCash() - l_ShopDataTable.m_lCostValue;
                            if (l_iCash < 0)
                            {
                                l_iCash = 0;
                            }
                            l_Account.SetCash((long)l_iCash);
                        }

                        SendPuchaseItem(l_Account, l_Character, l_repl, l_ShopDataTable, l_shopIndex, l_MailBoxes,
                                        MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_PIT_BOSS, RewardType.PIT_BOSS);
                    }
                }
                else
                {
                    //------------------------------------------------------
                    //--팔기 - 레벨링 탭, 골드 탭
                    int lGiveCount = 0;
                    // Shop types 3, 6 and 101 take this path. The price is paid once from sub-row
                    // 0, then every present sub-row from 0 to 9 grants its own reward.
                    String strCurr = "MONEY";

                    for (int i = 0; i < 10; ++i)//창고과 사냥터가 함께 있는  상점이므로 10으로 함
                    {
                        // The first missing sub-row ends the scan, so rows must be numbered
                        // contiguously from 0; a gap hides every row after it.
                        DsDataTable.ShopDataTable data = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(l_shopIndex, i));

                        if (data == null)
                        {
                            break;
                        }

                        // Only sub-row 0's cost type and value are charged. Cost types 1, 5 and 6
                        // are charged; any other cost type grants the rewards without a charge.
                        if (i == 0)
                        {
                            switch (data.m_lCostType)
                            {
                                case 1:
                                    strCurr = "CASH";
                                    break;
                                case 5:
                                    strCurr = "IMMORTALITY_STONE";
                                    break;
                                default:
                                    break;
                            }

                            lGiveCount = data.m_lCostValue;

                            if (data.m_lCostType == 1)
                            {
                                int _price = data.m_lCostValue;

                                if ((l_Account.GetCash() - _price) < 0)
                                {
                                    l_repl.set_error_code( ErrorCode.ERROR_PURCHASE_SHORTCASH );
                                    return l_repl;
                                }

                                // The remaining cash is computed after an int cast of the account
                                // cash, then stored back through SetCash.
                                int _remain = (int)l_Account.GetCash() - _price;
                                if (_remain < 0)
                                {
                                    _remain = 0;
                                }

                                l_Account.SetCash(_remain);
                            }
                            else if (data.m_lCostType == 5)
                            {
                                // Immortality stones are compared and subtracted as ints. For
                                // example, 10 stones and a price of 4 leave 6, and a price of 11
                                // ends the request with ERROR_PURCHASE_SHORT_IMMORTALSTONE.
                                int _price = data.m_lCostValue;
                                int _immortalstone = (int)l_Character.GetImmotalStone();
                                bool bRet = _immortalstone >= _price;
                                if (!bRet)
                                {
                                    l_repl.set_error_code(ErrorCode.ERROR_PURCHASE_SHORT_IMMORTALSTONE);
                                    return l_repl;
                                }

                                int updatestone = _immortalstone - _price;

                                l_Character.SetImmotalStone(updatestone);
                                _immortalstone = (int)l_Character.GetImmotalStone();
                                string name = l_Character.GetName();
                                int recodTime = (int)CurrentTime();
                            }
                            else if (data.m_lCostType == 6)
                            {
                                // Cost type 6 spends boss dungeon tickets with the same
                                // compare-then-subtract steps as the stone branch; with 3 tickets
                                // and a price of 1, 2 remain.
                                int _price = data.m_lCostValue;
                                int _TicketBossDungeon = (int)l_Character.GetTicketBossDungeon();
                                bool bRet = _TicketBossDungeon >= _price;
                                if (!bRet)
                                {
                                    l_repl.set_error_code(ErrorCode.ERROR_PURCHASE_SHORT_IMMORTALSTONE);
                                    return l_repl;
                                }

                                int updatestone = _TicketBossDungeon - _price;

                                l_Character.SetTicketBossDungeon(updatestone);
                                // Besides the character record, the new ticket count is pushed
                                // into the first entry of PlayerManager's player info list so the
                                // running game sees it.
                                PlayerManager.instance.m_PlayerInfo[0].InsertTicketBossDG(updatestone); // 상점에서의 초기값만 변경, 현재 미션도 수행중인 중이므로
                                _TicketBossDungeon = (int)l_Character.GetTicketBossDungeon();
                                string name = l_Character.GetName();
                                int recodTime = (int)CurrentTime();
                            }
                        }

                        //------------------------------------------------------
                        //--레벨링 상점, 골드 상점에서는 아이템 항목이 하나\
                        //--캐쉬팔기
                        if (data.m_lItemType == 1)
                        {
                            // From here each present sub-row grants by its own item type; cash
                            // rewards are mailed and flag mailbox tab 1.
                            int lCashValue = data.m_lItemValue;
                            l_ItemMessage = GetAddString(data.m_sItemName, " 상품");

                            //--
                            l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                            SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.MAIL_SEND_TYPE_SYSYTEM, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHANSE_CASH, (int)RewardType.GIVEN_CASH, lCashValue, l_ItemMessage, l_iExpiryDate);
                            l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            l_Account.SetMailBoxTapNew_1(true);
                            l_repl.set_mailbox_tap_new_1(true);
                        }
                        //------------------------------------------------------
                        //--다이아팔기
                        else if (data.m_lItemType == 2)
                        {
                            // A diamond row mails its item value and also reports it in the
                            // reply's p_cash field.
                            int lDiamondValue = data.m_lItemValue;
                            l_ItemMessage = GetAddString(data.m_sItemName, " 상품");

                            //--
                            l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                            SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.MAIL_SEND_TYPE_SYSYTEM, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHANSE_CASH, (int)RewardType.GIVEN_DIAMOND, lDiamondValue, l_ItemMessage, l_iExpiryDate);
                            l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            l_Account.SetMailBoxTapNew_1(true);
                            l_repl.set_mailbox_tap_new_1(true);

                            l_repl.set_p_cash(data.m_lItemValue);
                        }
                        //------------------------------------------------------
                        //--코인팔기
                        else if (data.m_lItemType == 3)
                        {
                            // A coin row mails its item value, raises the maximum gain coin when
                            // the value is positive, and reports the value in p_coin.
                            l_ItemMessage = GetAddString(data.m_sItemName, " 상품");

                            //--
                            l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                            SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.MAIL_SEND_TYPE_SYSYTEM, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, (int)RewardType.GIVEN_COIN, data.m_lItemValue, l_ItemMessage, l_iExpiryDate);
                            l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            l_Account.SetMailBoxTapNew_1(true);
                            l_repl.set_mailbox_tap_new_1(true);

                            if (data.m_lItemValue > 0)
                            {
                                l_iCoin = l_Character.GetMaxGainCoin();
                                l_iCoin = l_iCoin + data.m_lItemValue;
                                l_Character.SetMaxGainCoin(l_iCoin);
                            }

                            l_repl.set_p_coin(data.m_lItemValue);
                        }
                        else if (data.m_lItemType >= 7 && data.m_lItemType < 11)
                        {
                            // Potion rows follow the single-row potion logic but without a charge
                            // of their own, because sub-row 0 already paid for the whole shop.
                            int lItemID = data.m_lItemValue;
                            int lPurchasedCount = 0;

                            if (!l_Potions.ContainsKey(lItemID))
                            {
                                DsPotion l_Potion = DsPotion.Create();
                                lPurchasedCount = l_Potion.GetCount() + data.m_lGiveCount;
                                l_Potion.SetCount(lPurchasedCount);
                                l_Potion.SetStartTime(0);
                                l_Potion.SetElapsedTime(0);

                                l_Potions.Add(lItemID, l_Potion);

                                JalvaLor.PotionInfo pMyShopPotionInfo = l_repl.add_p_potion();
                                MakePurchasedShopPotionInfo(lItemID, pMyShopPotionInfo, l_Potion, lPurchasedCount);
                            }
                            else
                            {
                                DsPotion l_Potion;
                                l_Potions.TryGetValue(lItemID, out l_Potion);

                                lPurchasedCount = l_Potion.GetCount() + data.m_lGiveCount;
                                l_Potion.SetCount(lPurchasedCount);
                                l_Potion.SetStartTime(0);
                                l_Potion.SetElapsedTime(0);

                                JalvaLor.PotionInfo pMyShopPotionInfo = l_repl.add_p_potion();
                                MakePurchasedShopPotionInfo(lItemID, pMyShopPotionInfo, l_Potion, lPurchasedCount);
                            }
                        }
                        else if (data.m_lItemType == 11)
                        {
                            //--스킬포인트
                            int lSkillPoint = l_Character.GetBoughtSkillPoint() + data.m_lItemValue;
                            // Skill points granted per row accumulate; two rows of 3 points each
                            // raise both counters by 6.
                            l_Character.SetBoughtSkillPoint(lSkillPoint);

                            lSkillPoint = l_Character.GetSkillPoint2() + data.m_lItemValue;
                            l_Character.SetSkillPoint2(lSkillPoint);

                            l_repl.set_p_skillpoint(l_Character.GetSkillPoint2());
                        }
                        else if (data.m_lItemType == 12)
                        {
                            //--펫
                            int lPetCode = data.m_lItemValue - 1;

                            // The pet key is the row's item value minus one, matching the
                            // single-row pet branch.
                            int lPurchasedCount = 0;

                            if (!l_Pets.ContainsKey(lPetCode))
                            {
                                DsPet l_Pet = DsPet.Create();
                                lPurchasedCount = data.m_lGiveCount;
                                SetPetDataBase(l_Pet, 1, 1, 0, 1, 0, false, -1, true, true, false, lPetCode, lPurchasedCount);
                                l_Pets.Add(lPetCode, l_Pet);
                            }
                            else
                            {
                                DsPet l_Pet;
                                l_Pets.TryGetValue(lPetCode, out l_Pet);

                                // Unlike the single-row branch, an existing pet's count grows by
                                // the row's give count. For example, a count of 2 and a give count
                                // of 3 store 5.
                                lPurchasedCount = l_Pet.GetCount() + data.m_lGiveCount;

                                SetPetDataBase(l_Pet, l_Pet.GetGrade(), l_Pet.GetLevel(), l_Pet.GetEnchantLevel(), l_Pet.GetExpLevel(), l_Pet.GetExp(), l_Pet.GetIsEquip(), l_Pet.GetEquipIndex(), true, true, l_Pet.GetIsDie(), lPetCode, lPurchasedCount);
                            }
                            // The reply reports the row's give count and pet key. With several pet
                            // rows, the last row processed decides both values.
                            l_repl.petCount = data.m_lGiveCount;
                            l_repl.set_p_petcode(lPetCode);
                        }

                        else if (data.m_lItemType == 4)
                        {
                            //--장비무기(무기상자 4단계)무기상자 TAB 3번 전리품
                            for (int j = 0; j < data.m_lGiveCount; j++)
                            {
                                // One mail is sent per unit of give count, each with its own
                                // index; the message uses the main row's item name rather than
                                // this sub-row's name.
                                l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");
                                //--
                                l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                                SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.WEAPON_BOX, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, (int)RewardType.WEAPONBOX_TIER4, data.m_lItemValue, l_ItemMessage, l_iExpiryDate);
                                l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            }
                            //캐쉬 획득위치
                            l_Account.SetMailBoxTapNew_0(true);
                            // Weapon box rewards flag mailbox tab 0; tabs 1 and 2 are copied from
                            // the account so the reply shows all three tab states.
                            l_repl.set_mailbox_tap_new_0(true);
                            l_repl.set_mailbox_tap_new_1(l_Account.GetMailBoxTapNew_1());
                            l_repl.set_mailbox_tap_new_2(l_Account.GetMailBoxTapNew_2());
                        }
                        else if (data.m_lItemType == 13)
                        {
                            //--장비무기(무기상자 5단계)무기상자 TAB 4번 전리품
                            for (int j = 0; j < data.m_lGiveCount; j++)
                            {
                                // Item type 13 follows the item type 4 loop, one mail per unit of
                                // give count, but with the WEAPONBOX_GAOL reward type.
                                l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");
                                //--
                                l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                                SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.WEAPON_BOX, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, (int)RewardType.WEAPONBOX_GAOL, data.m_lItemValue, l_ItemMessage, l_iExpiryDate);
                                l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            }
                            //캐쉬 획득위치
                            l_Account.SetMailBoxTapNew_0(true);
                            l_repl.set_mailbox_tap_new_0(true);
                            l_repl.set_mailbox_tap_new_1(l_Account.GetMailBoxTapNew_1());
                            l_repl.set_mailbox_tap_new_2(l_Account.GetMailBoxTapNew_2());
                        }
                        else if (data.m_lItemType == 14)
                        {
                            //--장비무기(핏보스)핏보스 상자 TAB 6번 전리품
                            l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");
                            //--
                            l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                            // Item types 14, 15 and 20 send a single mail regardless of give count
                            // and flag mailbox tab 2 instead of tab 0.
                            SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.BOSS_BOX, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, (int)RewardType.WEAPONBOX_GOAL, data.m_lItemValue, l_ItemMessage, l_iExpiryDate);
                            l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            //캐쉬 획득위치
                            l_Account.SetMailBoxTapNew_2(true);
                            l_repl.set_mailbox_tap_new_0(l_Account.GetMailBoxTapNew_0());
                            l_repl.set_mailbox_tap_new_1(l_Account.GetMailBoxTapNew_1());
                            l_repl.set_mailbox_tap_new_2(true);
                        }
                        else if (data.m_lItemType == 15)
                        {
                            //--장비무기(핏보스)핏보스 소환 기회 TAB 5번 전리품
                            l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");
                            //--
                            l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                            SendMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.BOSS_BOX, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, (int)RewardType.PIT_BOSS, data.m_lItemValue, l_ItemMessage, l_iExpiryDate);
                            l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            //캐쉬 획득위치
                            l_Account.SetMailBoxTapNew_2(true);
                            l_repl.set_mailbox_tap_new_0(l_Account.GetMailBoxTapNew_0());
                            l_repl.set_mailbox_tap_new_1(l_Account.GetMailBoxTapNew_1());
                            l_repl.set_mailbox_tap_new_2(true);
                        }
                       
                        else if (data.m_lItemType == 20)
                        {
                            // Item type 20 passes the item value as the item type and the give
                            // count as the quantity, so one mail carries the whole quantity.
                            l_ItemMessage = GetAddString(l_ShopDataTable.m_sItemName, " 상품");
                            int type = data.m_lItemValue;
                            int count = data.m_lGiveCount;
                            //--
                            l_iSendItemMailIndex = l_Account.GetMailBoxOrder() + 1;
                            // The reward kind argument is passed as the literal 50, unlike the
                            // other branches, which take it from RewardType.
                            SendItemMailToMailBox(l_MailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.BOSS_BOX, (int)MailBoxSource.MAIL_BOX_SOURCE_PURCHASE_WEAPONBOX_GAOL, 50, type,count, l_ItemMessage, l_iExpiryDate);
                            l_Account.SetMailBoxOrder(l_iSendItemMailIndex);
                            //캐쉬 획득위치
                            l_Account.SetMailBoxTapNew_2(true);
                            l_repl.set_mailbox_tap_new_0(l_Account.GetMailBoxTapNew_0());
                            l_repl.set_mailbox_tap_new_1(l_Account.GetMailBoxTapNew_1());
                            l_repl.set_mailbox_tap_new_2(true);
                        }
                    }
                }
                //-----------------------
                
                l_repl.set_shopindex(l_shopIndex);
                // This point is reached only when no branch returned early. The totals are read
                // back from the account and character, so they reflect every charge and grant made
                // above.
                l_repl.set_total_remain_cash(l_Account.GetCash());
                l_repl.set_total_remain_coin((long)l_Character.GetCoin());
                                
                l_repl.set_purchase_time(l_lNewPurchaseTime);
                //-- 

                l_repl.set_max_coin((long)l_Character.GetMaxGainCoin());
                l_repl.set_immortality_stone((long)l_Character.GetImmotalStone());

                // The reported skill point total is skill point 1 plus the bought counter. For
                // example, 10 and 5 report 15, whatever skill point 2 holds.
                int lTotalSkillPoint = l_Character.GetSkillPoint1() + l_Character.GetBoughtSkillPoint();
                l_repl.set_total_skillpoint(lTotalSkillPoint);

                //-------------------------------------------
                //--
                l_repl.set_error_code( ErrorCode.ERROR_SUCCESS );


                //-------------------------------------------

                LocalDBManager.instance.SaveAccount(l_Account);
            }
            // The account is saved just before this return only on the success path; every early
            // return skips SaveAccount.
            return l_repl;
        }


        //--------------------------------------------------------------------------------------------------
        public float StatPriceQuot(int lLevel, double lQuot, double fPriceAddQuot, double fLvPriceGrade, int lPreMaxStatLv)//스탯가격 quot 에서 추가가격 + 기울기 반영된 quot을 구함)
        {
            // Returns the base quotient unchanged up to lPreMaxStatLv. Above it, the add quotient
            // is added once plus once for each full fLvPriceGrade levels past that cap.
            float l_OutQuot = (float)lQuot;

            if (lLevel > lPreMaxStatLv)
            {
                // The level difference is divided as a double and truncated toward zero by the
                // long cast. Example: lQuot 1.5, fPriceAddQuot 0.1, fLvPriceGrade 10, cap 50 and
                // level 75 give 25 / 10 = 2.5, truncated to 2, so 1.5 + 0.1 × 3 = 1.8.
                l_OutQuot += (float)fPriceAddQuot * (1 + (long)((lLevel - lPreMaxStatLv) / fLvPriceGrade));
            }
            return l_OutQuot;
        }

        /// <summary>
        /// Prices a stat level as base cost + norm × round(currentLevel ^ quot), where the current
        /// level is the requested level minus one and the three factors come from the shop factor
        /// table row for the stat type.
        /// </summary>
        public double GetPriceStatProduct(int type, int level)
        {
            DsDataTable.ShopFactorDataTable l_ShopFactorDataTable = DsDataTable.GetShopFactorDataTable();
            DsDataTable.RestrictionDataTable l_RestrictionDataTable = DsDataTable.GetRestrictionDataTable();

            double l_OutPrice = 0;
            double l_RetPow = 0;
            double l_fQuot = 0;
            int l_lBaseValue = 0;
            double l_fNorm = 0;
            
            // Level 1 prices from a power base of 0, so with a positive quotient the rounded power
            // is 0 and the price is just the base cost.
            int l_iCurrStatLevel = level - 1;

            // Types 1 to 5 pick their own quotient, base and norm. Any other type leaves all three
            // at zero, so the price becomes 0 + 0 × round(x ^ 0) = 0.
            switch (type)
            {
                case 1:
                    l_fQuot = l_ShopFactorDataTable.m_lAttCostQuot;
                    l_lBaseValue = l_ShopFactorDataTable.m_lAttBaseCostValue;
                    l_fNorm = l_ShopFactorDataTable.m_lAttCostNorm;                    
                    break;
                case 2:
                    l_fQuot = l_ShopFactorDataTable.m_lDefCostQuot;
                    l_lBaseValue =l_ShopFactorDataTable.m_lDefBaseCostValue;
                    l_fNorm = l_ShopFactorDataTable.m_lDefCostNorm;
                    break;
                case 3:
                    l_fQuot = l_ShopFactorDataTable.m_lGoldCostQuot;
                    l_lBaseValue = l_ShopFactorDataTable.m_lGoldBaseCostValue;
                    l_fNorm = l_ShopFactorDataTable.m_lGoldCostNorm;
                    break;
                case 4:
                    l_fQuot = l_ShopFactorDataTable.m_lCoinCostQuot;
                    l_lBaseValue = l_ShopFactorDataTable.m_lCoinBaseCostValue;
                    l_fNorm = l_ShopFactorDataTable.m_lCoinCostNorm;
                    break;
                case 5:
                    l_fQuot = l_ShopFactorDataTable.m_lHPCostQuot;
                    l_lBaseValue = l_ShopFactorDataTable.m_BaseHPCostValue;
                    l_fNorm = l_ShopFactorDataTable.m_lHPCostNorm;
                    break;
                default:
                    break;
            }
            // Mathf.Pow and Mathf.Round work in float, and Mathf.Round sends exact halves to the
            // even integer. Example: level 3 with quotient 2 gives 2 ^ 2 = 4, so base 100 and norm
            // 10 price it at 140.
            l_RetPow = Mathf.Round(Mathf.Pow(l_iCurrStatLevel, (float)l_fQuot));
            l_OutPrice = l_lBaseValue + (l_fNorm * l_RetPow);
            return l_OutPrice;
        }

        /// <summary>
        /// Returns false when no cap row exists for the rebirth level. Shop indexes 101, 102 and
        /// 105 share the base cap and 104 uses the coin cap, while every other index is uncapped.
        /// </summary>
        public bool CheckCanStatLevelUP(int shopIndex, int level, int rebirthLevel)
        {
            DsDataTable.LevelUpRebornDataTable restriction = DsDataTable.GetLevelUpRebornDataTable(rebirthLevel);
            if (restriction == null)
            {
                return false;
            }

            if (shopIndex == 101 || shopIndex == 102 || shopIndex == 105)
            {
                // The cap is exclusive for buying: at level 10 with a base cap of 10 the request
                // is refused, while at level 9 it may buy level 10.
                if(level >= restriction.m_Stat_Max_Lv_Base)
                {
                    return false;
                }
            }
            else if(shopIndex == 104)
            {
                if (level >= restriction.m_Stat_Max_Lv_Coin)
                {
                    return false;
                }
            }
            return true;
        }
        //--------------------------------------------------------------------------------------------------
        private void MakePurchasedShopPotionInfo(int Index, JalvaLor.PotionInfo pPotionInfo, DsPotion pPotion, int purchaseCount)
        {
            // The count written is the caller's new total rather than a re-read of the potion, and
            // the start time is the one just reset on the potion.
            pPotionInfo.set_code(Index);
            pPotionInfo.set_count(purchaseCount);
            pPotionInfo.set_start_time(pPotion.GetStartTime());
        }

        /// <summary>
        /// Joins origin and add through a StringBuilder. A null origin is treated as empty by
        /// string concatenation, so the result is then just the suffix.
        /// </summary>
        private string GetAddString(string origin, string add)
        {
            System.Text.StringBuilder _stringBuilder = new System.Text.StringBuilder();
            _stringBuilder.Append(origin + add);
            return _stringBuilder.ToString();
        }

        /// <summary>
        /// Mails one reward for a single-row purchase. It takes the next mail index, sends
        /// m_lItemValue as a boss box with the given source and reward type, advances the mail
        /// order, and flags mailbox tab 2 on the account and the reply.
        /// </summary>
        private void SendPuchaseItem(DsAccount pAccount, DsCharacter pCharacter,
            JalvaLor.PurchaseShopItemRepl pFMPurchaseShopItemSub, DsDataTable.ShopDataTable cpShopDataTable, int lShopIndex,
            Dictionary<int, DsMailABox> pMailBoxes,
            MailBoxSource eMailBoxSource, RewardType eRewardType)
        {
            //발송대상 반환
            int l_iSendItemMailIndex = pAccount.GetMailBoxOrder() + 1;
            // Only the warrior class maps to the warrior mailbox; every other class value,
            // including ones the handler would send to MAIL_BOX_ALL_CHAR, goes to the magician
            // mailbox here.
            int l_iClass = pCharacter.GetAttrClass();
            MailBoxOwn l_eMailBoxOwn;
            if (l_iClass == (int)CharacterClass.WARRIOR)
                l_eMailBoxOwn = MailBoxOwn.MAIL_BOX_WARRIOR;
            else
                l_eMailBoxOwn = MailBoxOwn.MAIL_BOX_MAGICIAN;

            //아이템 지급
            string l_ItemMessage = GetAddString(cpShopDataTable.m_sItemName, " 상품");
            int l_iExpiryDate = GetMailExpiryDate(MailExpiryType.MAIL_31DAY);

            // The mail expiry and message are built the same way as in the main handler, so these
            // mails match the handler's own reward mails.
            SendMailToMailBox(pMailBoxes, l_iSendItemMailIndex, l_eMailBoxOwn, (int)MailSendType.BOSS_BOX,
                (int)eMailBoxSource, (int)eRewardType, cpShopDataTable.m_lItemValue, l_ItemMessage, l_iExpiryDate);
            // Advancing the account's mail order right after the send keeps the next mail's index
            // one higher than this one.
            pAccount.SetMailBoxOrder(l_iSendItemMailIndex);

            //아이템 획득위치
            pAccount.SetMailBoxTapNew_2(true);
            // Tabs 0 and 1 are copied from the account while tab 2 is reported as new, so the
            // client sees the full tab state after the purchase.
            pFMPurchaseShopItemSub.set_mailbox_tap_new_0(pAccount.GetMailBoxTapNew_0());
            pFMPurchaseShopItemSub.set_mailbox_tap_new_1(pAccount.GetMailBoxTapNew_1());
            pFMPurchaseShopItemSub.set_mailbox_tap_new_2(true);
        }
    }
}
