/*
 * Runs the mailbox and two mission syncs through request and reply objects. Each public Send
 * method fills a request, passes it to a private handler in this class, and then acts on the
 * reply's error code by updating the game managers and the UI. The handlers read the account from
 * m_kSchema, change its mails, currencies, items, materials and pets, and save it through
 * LocalDBManager. A mail claim either keeps every reward and removes all claimed mails together,
 * or restores the account from a byte snapshot taken before the first reward. Expiry and deletion
 * both treat a mail's stored time as a finish time and compare it with the current time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using syraVex;
using LitJson;
using System;
using blame_messages;


namespace syraVex
{
    public partial class DsLocalMachine : NetworkSender
    {
        /// <summary>
        /// Claims the given mails and turns the reply into manager updates and reward popups.
        /// Client state is changed only after OnReceiveMail returns, so a refused claim changes
        /// nothing here and only shows a popup. In the reply, remain_* fields carry totals after
        /// the claim and add_* fields carry gained amounts. Managers receive the totals and
        /// messages show the gained amounts, except for gold, which has no total.
        /// </summary>
        public void SendReceiveMailReq(System.Collections.Generic.List<long> lMailIds)
        {
            syraVex.JalvaLor.ReceiveMailReq pReq = new syraVex.JalvaLor.ReceiveMailReq();
            syraVex.JalvaLor.ReceiveMailRepl pRepl = null;

            for (int i = 0; i < lMailIds.Count; i++)
            {
                pReq.mailuids.Add(lMailIds[i]);
            }
            pRepl = OnReceiveMail(pReq);

            switch (pRepl.error_code)
            {
                // The zero code takes the reward branch; each block below runs only when its field
                // or list in the reply is filled.
                case 0:
                    {
                        UI_Mail MailPopup = (UI_Mail)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail);
                        // The reward window is opened before any reward is read, and every reward
                        // kind below reports into this one window.
                        UI_ReceiveMail pUIReward = (UI_ReceiveMail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ReceiveMail);

                        // The reply has no gold total, so add_gold, which is summed over every
                        // gold mail of the claim, is what SetGoods receives.
                        if (pRepl.add_goldSpecified)
                        {
                            long add_gold = pRepl.add_gold;

                            string UnitStr = UI_Menu.NumToUnitStr(add_gold);
                            string addGoldMsg = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UnitStr);

                            UserManager.instance.SetGoods(RewardType.Gold, add_gold);
                            pUIReward.ShowGoods(RewardType.Gold, addGoldMsg);
                        }

                        // The manager gets remain_cash, the account's cash after the claim, while
                        // the message formats add_cash. add_cash holds the value of the last cash
                        // mail handled.
                        if (pRepl.remain_cashSpecified)
                        {
                            long add_cash = pRepl.remain_cash;
                            string UnitStr = UI_Menu.NumToUnitStr(pRepl.add_cash);
                            string addCashMsg = string.Format(CDataManager.m_LocalText["reward_gem"], UnitStr);

                            UserManager.instance.InsertGoods(RewardType.Cash, add_cash);
                            pUIReward.ShowGoods(RewardType.Cash, addCashMsg);
                        }

                        // Same pattern as cash: InsertGoods gets the coin total and the message
                        // shows add_coin.
                        if (pRepl.remain_coinSpecified)
                        {
                            long getCoin = pRepl.remain_coin;
                            string UnitStr = UI_Menu.NumToUnitStr(pRepl.add_coin);
                            string addCoinMsg = string.Format(CDataManager.m_LocalText["rebirth_reward_1"], UnitStr);

                            UserManager.instance.InsertGoods(RewardType.Coin, getCoin);
                            pUIReward.ShowGoods(RewardType.Coin, addCoinMsg);
                        }

                        for (int i = 0; i < pRepl.getitem.Count; i++)
                        {
                            // Every item of the claim (one for each box or equipment mail) goes into
                            // the inventory; the reward popup is left showing the last one.
                            ItemData pItemInfo = NetworkManager.instance.ParseItemInfo(pRepl.getitem[i]);

                            InventoryManager.instance.InsertItemToInventory(pItemInfo, true);

                            string itemName = pItemInfo.ItemNameId;
                            pUIReward.ShowItemRandomBox(pItemInfo, itemName);

                            // The inventory view is refreshed inside the loop, once for each item
                            // received.
                            InGameManager.instance.m_uiInven.Refresh();

                            // 아이템 NEW
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(true);
                        }

                        // A null material list is treated the same as an empty one, and neither
                        // opens the material popup.
                        if (pRepl.get_material != null && pRepl.get_material.Count > 0)
                        {
                            ItemData pMaterialInfo = null;
                            // nFirstItemIndex is overwritten on each pass, so it ends up holding
                            // the item_index of the last material in the list. With materials of
                            // index 5 and then 9, the popup names item 9.
                            long nFirstItemIndex = 0;
                            long nTotalCount = 0;

                            for (int i = 0; i < pRepl.get_material.Count; i++)
                            {
                                pMaterialInfo = NetworkManager.instance.ParseMaterialInfo(pRepl.get_material[i]);

                                InventoryManager.instance.PutBaseMaterialToInventory(pMaterialInfo);
                                nFirstItemIndex = pRepl.get_material[i].item_index;
                            }

                            // The item's name text is used as a format string, with the claim's
                            // add_material_count as its argument.
                            string szMaterialName = string.Format(ItemManager.instance.GetName(nFirstItemIndex), pRepl.add_material_count);
                            pUIReward.ShowGoods(RewardType.Material, szMaterialName, nFirstItemIndex);

                            InGameManager.instance.m_uiInven.Refresh();

                            // 인벤토리 NEW
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(true);
                        }
                        // Each pet_info entry carries the pet's table index and count, which are
                        // cast to int and used to index both summon arrays.
                        for (int i = 0; i < pRepl.pet_info.Count; i++)
                        {
                            int nSummonIndex = (int)(pRepl.pet_info[i].index);
                            int nSummonCount = (int)(pRepl.pet_info[i].count);

                            // A pet already acquired only has its count and isAcquire updated. A
                            // new one also gets Acquire set, its summon info entry updated through
                            // SetActiveAcquire, and the pet mission checked.
                            if (NpcManager.instance.m_PlayerSummonList[nSummonIndex].Acquire == true)
                            {
                                NpcManager.instance.m_PlayerSummonList[nSummonIndex].nCount = nSummonCount;
                                NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_nCount = nSummonCount;
                                NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[nSummonIndex].isAcquire = true;

                                // 소환수 NEW
                                InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                            }
                            else
                            {
                                // Each chained assignment writes the same value into the list
                                // entry and the matching prop entry.
                                NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_Check_Acquire = NpcManager.instance.m_PlayerSummonList[nSummonIndex].Acquire = true;
                                NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[nSummonIndex].isAcquire = true;
                                NpcManager.instance.m_PlayerSummonList[nSummonIndex].nCount = nSummonCount;
                                NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_nCount = nSummonCount;

                                // 소환수 NEW
                                InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);

                                UI_SummonInfo pUISummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
                                pUISummonInfo.contents[nSummonIndex].SetActiveAcquire(pUISummonInfo.contents[nSummonIndex].m_spSummonBackAcquireOff.gameObject, false);
                                MissionManager.instance.CheckMission(eMISSION_KIND.eGET_PET);
                            }

                            // The up mark is set for every pet in the reply, whether it is new or
                            // already owned.
                            InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[nSummonIndex]);

                            string strSummonName = NpcManager.instance.m_PlayerSummonList[nSummonIndex].m_PlayerSummonName
                                                 + " " + CDataManager.m_LocalText["mail_info_msg_2"];

                            // pet_star_count is one field for the whole reply. Each pet box in
                            // OnReceiveMail overwrites it, so every pet popup of one claim shows
                            // the value of the last box handled.
                            pUIReward.ShowPetRandomBox((int)pRepl.pet_info[i].index, strSummonName, (int)pRepl.pet_star_count);
                        }

                        // Rebirth, enchant and immortal stones and boss tickets follow one
                        // pattern: the player info gets the remain_* total and the message shows
                        // the add_* amount.
                        if (pRepl.add_rebirth_stoneSpecified)
                        {
                            double nRebirthStone = pRepl.remain_rebirth_stone;
                            double nAddRebirthStone = pRepl.add_rebirth_stone;
                            string addRebirthStoneMsg = string.Format(CDataManager.m_LocalText["rebirth_reward_2"], nAddRebirthStone);

                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertRebirthStone(nRebirthStone);
                            pUIReward.ShowGoods(RewardType.RebirthStone, addRebirthStoneMsg);
                        }

                        if (pRepl.add_enchant_stoneSpecified)
                        {
                            double nEnchantStone = pRepl.remain_enchant_stone;
                            double nAddEnchantStone = pRepl.add_enchant_stone;
                            string addEnchantStoneMsg = string.Format(CDataManager.m_LocalText["rebirth_reward_3"], nAddEnchantStone);

                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertEnchantStone(nEnchantStone);
                            pUIReward.ShowGoods(RewardType.EnchantStone, addEnchantStoneMsg);
                        }

                        if (pRepl.add_immotal_stoneSpecified)
                        {
                            double nImmotalStone = pRepl.remain_immotal_stone;
                            double nAddImmotalStone = pRepl.add_immotal_stone;
                            string addImmotalStoneMsg = string.Format(CDataManager.m_LocalText["reward_immotal_stone"], nAddImmotalStone);

                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertImmotalStone(nImmotalStone);
                            // Besides the popup, an immortal stone reward also marks the
                            // immortality shop as new.
                            pUIReward.ShowGoods(RewardType.ImmotalStone, addImmotalStoneMsg);

                            // 상점 NEW
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_ImmotalityShop();
                        }

                        if (pRepl.add_ticket_boss_dgSpecified)
                        {
                            double nTicketBossDG = pRepl.remain_ticket_boss_dg;
                            double nAddTicketBossDG = pRepl.add_ticket_boss_dg;
                            string addTicketBossDGMsg = string.Format(CDataManager.m_LocalText["reward_bossdg_ticket"], nAddTicketBossDG);

                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertTicketBossDG(nTicketBossDG);
                            pUIReward.ShowGoods(RewardType.BossStageTicket, addTicketBossDGMsg);
                        }

                        // The mail window may be closed. Only when it is open are the claimed uids
                        // echoed by the reply removed from it and its new mark recomputed.
                        if (MailPopup != null)
                        {
                            MailPopup.RemoveMails(pRepl.mailuids);
                            MailPopup.SetNewMark();
                        }

                        // The top bar is refreshed once, after every total above has been set.
                        InGameManager.instance.m_uiInGameTopInfo.RefleshAll();
                    }
                    break;
                // Full inventory. OnReceiveMail restored the account, so nothing was granted. No
                // second popup is opened while a one-button popup is already showing.
                case ErrorCode.CANT_ADD_INVENTORY:
                    {
                        if (PopupManager.instance.m_PopupOneButton == null)
                        {
                            if (InGameManager.instance.m_uiInven.GetActiveInventory())
                            {
                                // With the inventory open, its step is set to 1 and the OK button
                                // closes the inventory popup through ClickPopupClose.
                                InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;

                                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"],
                                    CDataManager.m_LocalText["ok"], () =>
                                    {
                                        InGameManager.instance.m_uiInven.ClickPopupClose();
                                    }, false);
                            }
                            else
                            {
                                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"],
                                    CDataManager.m_LocalText["ok"], null, false);
                            }
                        }
                    }
                    break;
                // Both codes share the random box error text: a pet box row index of -1, or a null
                // mail or mail entry.
                case ErrorCode.ITEM_INDEX_ERROR:
                case ErrorCode.NULL_MAIL_BOX:
                    {
                        string msg = CDataManager.m_LocalText["randombox_error_0"];
                        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                    }
                    break;
                // Every other code, such as USE_MAIL_INDEX_UNAVILABLE for an unknown uid or
                // INVALID_TABLE_INDEX and TABLE_INDEX_ERROR from table lookups, shows the generic
                // text followed by the numeric code.
                default:
                    {
                        string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes one mail and, on success, removes it from the mail window if that window is
        /// open. Any refusal, including IMPOSSIBLE_DEL_MAIL for a mail whose time has not come,
        /// shows the generic text without the code.
        /// </summary>
        public void SendDeleteMail(long mailUid)
        {
            syraVex.JalvaLor.DeleteMailReq pReq = new syraVex.JalvaLor.DeleteMailReq();
            syraVex.JalvaLor.DeleteMailRepl pRepl = null;
            pReq.mailuid = mailUid;
            pRepl = OnDeleteMail(pReq);

            switch (pRepl.error_code)
            {
                case 0:
                    {
                        UI_Mail MailPopup = (UI_Mail)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail);

                        if (MailPopup != null)
                        {
                            List<long> lMailId = new List<long>();
                            // The uid echoed by the reply is wrapped in a one-element list so that
                            // RemoveMails can be reused.
                            lMailId.Add(pRepl.mailuid);

                            MailPopup.RemoveMails(lMailId);
                            MailPopup.SetNewMark();
                        }
                    }
                    break;
                default:
                    {
                        string msg = CDataManager.m_LocalText["wrong_request"];
                        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the mail list for the current character's class and drops expired mails from the
        /// dictionary. Class 1 sees mails owned by All or Attack, and class 2 sees mails owned by
        /// All or Defence. Any other class gets an empty list together with ERROR_NONE. Nothing is
        /// saved here.
        /// </summary>
        private syraVex.JalvaLor.MailListRepl OnMailList(syraVex.JalvaLor.MailListReq pRequest)
        {
            syraVex.JalvaLor.MailListRepl pRepl = new syraVex.JalvaLor.MailListRepl();

            DsAccount pAccount = m_kSchema.Account_Fetch();
            DsCharacter pCurrentChar = pAccount.GetCharacter(pAccount.GetCurrentCharacter());

            System.Collections.Generic.Dictionary<int, DsMailABox> mailboxes = pAccount.FetchMailABoxes();
            System.Collections.Generic.List<int> listDel = new System.Collections.Generic.List<int>();

            // Null entries are collected first and removed after the loop. Removing from a
            // Dictionary while a foreach enumerates it makes the enumerator throw
            // InvalidOperationException.
            foreach (KeyValuePair<int, DsMailABox> info in mailboxes)
            {
                var mailbox = info.Value;
                if (mailbox == null)
                {
                    listDel.Add(info.Key);
                }
            }

            foreach (var key in listDel)
                mailboxes.Remove(key);


            int nIndex = 0;
            listDel.Clear();

            foreach (var mail in mailboxes)
            {
                nIndex = mail.Key;
                DsMailABox pMailBox = mail.Value;

                if (pMailBox == null)
                {
                    pRepl.set_error_code(ErrorCode.NULL_MAIL_BOX);
                    return null;
                }
                else if (!pMailBox.GetIsLock() && pMailBox.GetRemainTime() != -1 && CheckExpiryDate(pMailBox.GetRemainTime()))
                {
                    listDel.Add(mail.Key);
                }

                // 포지셔닝에 따른 목록 추가
                else if (pCurrentChar.GetAttrClass() == 1) // 포지셔닝 공격형(1)
                {
                    if (pMailBox.GetMailOwned() == (int)MailBoxOwn.All || pMailBox.GetMailOwned() == (int)MailBoxOwn.Attack)
                    {
                        syraVex.JalvaLor.MailBoxInfo pMailBoxInfo = pRepl.add_mails();
                        MakeMailBoxListInfo(nIndex, pMailBoxInfo, pMailBox);
                    }
                }
                else if (pCurrentChar.GetAttrClass() == 2) // 포지셔닝 방어형(2)
                {
                    if (pMailBox.GetMailOwned() == (int)MailBoxOwn.All || pMailBox.GetMailOwned() == (int)MailBoxOwn.Defence)
                    {
                        syraVex.JalvaLor.MailBoxInfo pMailBoxInfo = pRepl.add_mails();
                        MakeMailBoxListInfo(nIndex, pMailBoxInfo, pMailBox);
                    }
                }
            }

            foreach (var key in listDel)
                mailboxes.Remove(key);

            pRepl.set_error_code(ErrorCode.ERROR_NONE);
            return pRepl;
        }

        /// <summary>
        /// Copies one mail into its reply entry, casting the stored ints to the message enums. A
        /// mail that is unlocked and has time -1 is reported as locked. The stored mail itself
        /// keeps its lock flag.
        /// </summary>
        private void MakeMailBoxListInfo(int index, syraVex.JalvaLor.MailBoxInfo pMailBoxInfo, DsMailABox pMailBox)
        {
            int nRemainTime = pMailBox.GetRemainTime();
            bool bIsLock = pMailBox.GetIsLock();
            if (bIsLock == false && nRemainTime == -1)
            {
                bIsLock = true;
            }

            pMailBoxInfo.set_index(index);
            pMailBoxInfo.set_order_index(pMailBox.GetMailBoxOrderIndex());
            pMailBoxInfo.set_own((MailBoxOwn)pMailBox.GetMailOwned());
            pMailBoxInfo.set_type((MailBoxType)pMailBox.GetMailBoxType());
            pMailBoxInfo.set_source((MailBoxSource)pMailBox.GetMailBoxSource());
            pMailBoxInfo.set_reward_type((RewardType)pMailBox.GetRewardType());
            pMailBoxInfo.set_value(pMailBox.GetValue());
            pMailBoxInfo.set_is_new(pMailBox.GetIsMailNew());
            pMailBoxInfo.set_reason(pMailBox.GetReason());
            pMailBoxInfo.set_remain_time(nRemainTime);
            pMailBoxInfo.set_is_lock(bIsLock);
            pMailBoxInfo.set_item_index(pMailBox.GetItemIndex());
        }

        /// <summary>
        /// Applies the request's three tab new-flags to the mails and to the account, then saves.
        /// Alert_Admin mails take tab 0, Alert_INGame mails tab 1 and Restrictions mails tab 2.
        /// Null entries and mails of any other type keep their flag.
        /// </summary>
        private syraVex.JalvaLor.MailBoxNewRepl OnMailBoxNew(syraVex.JalvaLor.MailBoxNewReq pRequest)
        {
            syraVex.JalvaLor.MailBoxNewRepl pRepl = new syraVex.JalvaLor.MailBoxNewRepl();

            syraVex.JalvaLor.MailBoxNewReq pReq = pRequest;
            bool bNew_0 = pReq.mailbox_tap_new_0;
            bool bNew_1 = pReq.mailbox_tap_new_1;
            bool bNew_2 = pReq.mailbox_tap_new_2;

            DsAccount pAccount = m_kSchema.Account_Fetch();
            DsCharacter pCurrentChar = pAccount.GetCharacter(pAccount.GetCurrentCharacter());

            Dictionary<int, DsMailABox> mailboxes = pAccount.FetchMailABoxes();

            foreach (KeyValuePair<int, DsMailABox> mail in mailboxes)
            {
                var mailbox = mail.Value;
                if (mailbox == null)
                {
                    continue;
                }

                switch (mailbox.GetMailBoxType())
                {
                    case (int)MailBoxType.Alert_Admin:
                        {
                            mailbox.SetIsMailNew(bNew_0);
                        }
                        break;
                    case (int)MailBoxType.Alert_INGame:
                        {
                            mailbox.SetIsMailNew(bNew_1);
                        }
                        break;
                    case (int)MailBoxType.Restrictions:
                        {
                            mailbox.SetIsMailNew(bNew_2);
                        }
                        break;
                }
            }

            // The account's tab flags are written whether or not any mail of that tab exists.
            pAccount.SetMailBoxTapNew_0(bNew_0);
            pAccount.SetMailBoxTapNew_1(bNew_1);
            pAccount.SetMailBoxTapNew_2(bNew_2);

            pRepl.set_error_code(ErrorCode.ERROR_NONE);
            LocalDBManager.instance.SaveAccount(pAccount);
            return pRepl;
        }


        /// <summary>
        /// Claims each requested mail, applies its reward to the account or current character, then
        /// removes all requested mails and saves. An unknown uid is rejected with an error before
        /// any reward is applied; a mail refused later puts the account back as it was before the claim.
        /// </summary>
        private syraVex.JalvaLor.ReceiveMailRepl OnReceiveMail(syraVex.JalvaLor.ReceiveMailReq pRequest)
        {
            syraVex.JalvaLor.ReceiveMailRepl pRepl = new syraVex.JalvaLor.ReceiveMailRepl();

            DsAccount pAccount = m_kSchema.Account_Fetch();
            DsCharacter pCurrentChar = pAccount.GetCharacter(pAccount.GetCurrentCharacter());

            syraVex.JalvaLor.ReceiveMailReq pReq = pRequest;

            var mailboxes = pAccount.FetchMailABoxes();
            var pets = pCurrentChar.FetchPets();
            var items = pCurrentChar.FetchItems();
            var baseMaterials = pCurrentChar.FetchBaseMaterials();

            Dictionary<RewardType, int> lRewardType = new Dictionary<RewardType, int>();
            Dictionary<MissionType, Dictionary<int, int>> missionData = new Dictionary<MissionType, Dictionary<int, int>>();

            int systemTime = (int)CurrentTime(0);

            // An account with no mails refuses any claim with USE_MAIL_INDEX_UNAVILABLE, even an
            // empty one. If mails exist, an empty request passes every check, saves, and returns
            // ERROR_NONE.
            int nCount = mailboxes.Count;
            if (nCount <= 0)
            {
                pRepl.set_error_code(ErrorCode.USE_MAIL_INDEX_UNAVILABLE);
                return pRepl;
            }

            // Every uid is checked before the snapshot is taken, so an unknown uid returns with
            // nothing changed and nothing to restore. Uids are cast to int to match the
            // dictionary's keys.
            foreach (long mailUId in pReq.mailuids)
            {
                if (!mailboxes.ContainsKey((int)mailUId))
                {
                    pRepl.set_error_code(ErrorCode.USE_MAIL_INDEX_UNAVILABLE);
                    return pRepl;
                }
            }

            // The account as it was before any reward. A mail refused in this loop puts it back, so no
            // reward of the request is kept while its mails stay.
            byte[] bAccountBefore = LocalDBManager.instance.ClassToByteArray(pAccount);

            foreach (long mailUId in pReq.mailuids)
            {
                int nMailId = (int)mailUId;
                DsMailABox pMailList = null;
                // A key can still map to null, so the value is checked. A null mail restores the
                // snapshot and returns NULL_MAIL_BOX.
                mailboxes.TryGetValue(nMailId, out pMailList);

                if (pMailList == null)
                {
                    pRepl.set_error_code(ErrorCode.NULL_MAIL_BOX);
                    PutAccountBack(bAccountBefore);
                    return pRepl;
                }

                RewardType eRewardType = (RewardType)pMailList.GetRewardType();
                int nTotalReward = 0;

                if (eRewardType == RewardType.Cash)
                {
                    int getValue = pMailList.GetValue();
                    // GetCash is cast to int before the mail's value is added. For example, cash
                    // 1200 and a mail of 300 give 1500. remain_cash is the running total, and
                    // add_cash is replaced by each cash mail.
                    nTotalReward = (int)pAccount.GetCash() + getValue;

                    pAccount.SetCash(nTotalReward);

                    pRepl.set_remain_cash(pAccount.GetCash());
                    pRepl.set_add_cash(pMailList.GetValue());
                }
                else if (eRewardType == RewardType.Coin)
                {
                    int getValue = pMailList.GetValue();
                    nTotalReward = (int)pCurrentChar.GetCoin() + getValue;

                    pCurrentChar.SetCoin(nTotalReward);

                    // The maximum is compared with the coin total after the addition. Example:
                    // coin 100 and a mail of 50 give 150. A max of 200 is above 150, so it becomes
                    // 250. A max of 120 is not above 150, so it stays unchanged.
                    if (pCurrentChar.GetMaxGainCoin() > pCurrentChar.GetCoin())
                    {
                        double MaxCoin = pCurrentChar.GetMaxGainCoin() + getValue;
                        pCurrentChar.SetMaxGainCoin(MaxCoin);
                    }

                    pRepl.set_remain_coin((long)pCurrentChar.GetCoin());
                    pRepl.set_add_coin(pMailList.GetValue());
                }
                else if (eRewardType == RewardType.Gold)
                {
                    // No remaining gold is put in the reply; only add_gold is set, summed over the
                    // gold mails of the claim, and the client relies on that.
                    pCurrentChar.SetGold(pCurrentChar.GetGold() + pMailList.GetValue());

                    pRepl.set_add_gold(pRepl.add_gold + pMailList.GetValue());
                }
                else if (eRewardType == RewardType.Normalbox
                    || eRewardType == RewardType.Rarebox
                    || eRewardType == RewardType.Eliteboz
                    || eRewardType == RewardType.Heroesbox)
                {
                    Dictionary<int, DsItem> inven_temp = pCurrentChar.FetchItems();
                    int nMaxInventorySlotCount = pCurrentChar.GetExtendInventorySlotCount();
                    // The claim is refused once the count returned by GetAvailableInvenSlotCount
                    // for items reaches the extended slot count. The new item itself goes into
                    // inven_temp, a second FetchItems result.
                    int availableInvenCount = GetAvailableInvenSlotCount(pCurrentChar, items, nMaxInventorySlotCount);
                    if (availableInvenCount >= nMaxInventorySlotCount)
                    {
                        pRepl.set_error_code(ErrorCode.CANT_ADD_INVENTORY);
                        PutAccountBack(bAccountBefore);
                        return pRepl;
                    }

                    int nSlotRate = 0;
                    // For a non-negative rand() the roll lies in 1..10000 and is compared with a
                    // running sum of row rates. With rates 6000, 3000 and 1000, a roll of 7500
                    // first fits at the second row, where the sum reaches 9000.
                    int nRandRange = rand() % 10000 + 1;
                    for (int i = 0; i < 100; ++i)
                    {
                        // The box id in the mail's value and a row number from 0 to 99 key the
                        // table rows, and the scan stops at the first missing row. A roll above
                        // the sum of all rates grants nothing, and the mail is still removed at
                        // the end.
                        DsDataTable.RandomBoxDataTable RandomBoxData = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(pMailList.GetValue(), i));
                        if (RandomBoxData == null)
                        {
                            break;
                        }

                        nSlotRate = nSlotRate + RandomBoxData.m_lSlotRate;
                        if (nRandRange <= nSlotRate)
                        {
                            // The item code depends on the character's class, the box id and the
                            // chosen row.
                            int nItemCode = MakeDropItemCode(pCurrentChar.GetAttrClass(), pMailList.GetValue(), i);
                            List<int> lItemIndex = new List<int>();
                            Dictionary<MissionType, Dictionary<int, int>> MissionData = new Dictionary<MissionType, Dictionary<int, int>>();
                            bool bOut = ItemCreates(inven_temp, nItemCode, 0, 1, lItemIndex, MissionData);
                            if (bOut == false)
                            {
                                pRepl.set_error_code(ErrorCode.INVALID_TABLE_INDEX);
                                PutAccountBack(bAccountBefore);
                                return pRepl;
                            }
                            DsItem pAddItem = null;
                            inven_temp.TryGetValue(lItemIndex[0], out pAddItem);
                            if (pAddItem == null)
                            {
                                // continue moves on to the next row. Its rate is added to a sum
                                // that still covers the roll, so that row is chosen next.
                                continue;
                            }

                            // Grade 0 items are locked. Any other grade takes the level of an
                            // equipped item with the same sub kind, when one exists.
                            if (RandomBoxData.m_lItemGrade == 0)
                            {
                                pAddItem.SetisLock(true);
                            }
                            else
                            {
                                DsDataTable.ItemDataTable pDstItem = DsDataTable.GetItemDataTable((int)pAddItem.GetID());
                                if (pDstItem == null)
                                {
                                    pRepl.set_error_code(ErrorCode.INVALID_TABLE_INDEX);
                                    PutAccountBack(bAccountBefore);
                                    return pRepl;
                                }
                                // The walk stops at the first equipped item whose sub kind
                                // matches. With no match, the new item keeps the level ItemCreates
                                // gave it.
                                foreach (KeyValuePair<int, DsItem> info in items)
                                {
                                    var item = info.Value;
                                    if (item == null)
                                    {
                                        // A null inventory entry ends the whole claim with
                                        // NULL_MAIL_BOX, the same code used for a missing mail.
                                        pRepl.set_error_code(ErrorCode.NULL_MAIL_BOX);
                                        PutAccountBack(bAccountBefore);
                                        return pRepl;
                                    }

                                    if (item.GetStatus() == (int)blame_messages.ItemStatus.Equip)
                                    {
                                        DsDataTable.ItemDataTable pSrcItem = DsDataTable.GetItemDataTable((int)item.GetID());
                                        if (pSrcItem == null)
                                        {
                                            pRepl.set_error_code(ErrorCode.INVALID_TABLE_INDEX);
                                            PutAccountBack(bAccountBefore);
                                            return pRepl;
                                        }

                                        if (pDstItem.m_lItemSubKind == pSrcItem.m_lItemSubKind)
                                        {
                                            //현재 장착된 아이템을 상자에서 나온 아이템의 레벨로 설정한다.
                                            int nEquipItemLevel = item.GetLevel();
                                            pAddItem.SetLevel(nEquipItemLevel);
                                            break;
                                        }
                                    }
                                }
                            }

                            syraVex.JalvaLor.ItemInfo pItemInfo = pRepl.add_getitem();
                            MakeItemInfo(lItemIndex[0], pItemInfo, pAddItem);
                            // This break ends the row scan, so one box yields at most one item.
                            break;
                        }
                    }
                }
                else if (eRewardType == RewardType.PetBox)
                {
                    int nTier = pMailList.GetValue();
                    int nRandRange = rand() % 10000 + 1;
                    // The roll picks a row for the tier, and GetRealRandomBoxIndex turns it into
                    // the real row using the current stage. A result of -1 refuses the claim with
                    // ITEM_INDEX_ERROR.
                    int nRandromBoxDataIndex = GetRandomBoxDataIndex(nTier, nRandRange);
                    int nRealDataIndex = GetRealRandomBoxIndex(pCurrentChar.GetCurrentStage(), pMailList.GetValue(), nRandromBoxDataIndex);
                    if (nRealDataIndex == -1)
                    {
                        pRepl.set_error_code(ErrorCode.ITEM_INDEX_ERROR);
                        PutAccountBack(bAccountBefore);
                        return pRepl;
                    }

                    var RandomBoxData = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(nTier, nRealDataIndex));
                    var pSummonIndex = 0;

                    int nPetCount = 0;

                    // Rows of item type 15 name the pet directly by a 1-based tier, so tier 3
                    // gives pet index 2. Other rows pass their tier to GetPetRandomBoxReward.
                    if (RandomBoxData.m_lItemType == 15)
                    {
                        pSummonIndex = RandomBoxData.m_lItemTier - 1;
                    }
                    else
                    {
                        pSummonIndex = DsDataTable.GetPetRandomBoxReward(RandomBoxData.m_lItemTier);
                    }

                    // The last SetPetDataBase argument is the count. A new pet starts with the
                    // row's grade as its count, and an owned pet adds the grade to its count: a
                    // count of 4 and a grade of 2 give 6. All other fields of an owned pet are
                    // written back unchanged.
                    if (!pets.ContainsKey(pSummonIndex))
                    {
                        var pPet = DsPet.Create();

                        SetPetDataBase(pPet, 1, 1, 0, 1, 0, false, -1, true, true, false, pSummonIndex, RandomBoxData.m_lItemGrade);
                        pets.Add(pSummonIndex, pPet);
                        syraVex.JalvaLor.PetInfo pPetInfo = pRepl.add_pet_info();
                        MakePetInfo(pSummonIndex, pPetInfo, pPet);

                        nPetCount = pPet.GetCount();
                    }
                    else
                    {
                        DsPet pPetAdd = null;
                        pets.TryGetValue(pSummonIndex, out pPetAdd);

                        SetPetDataBase(pPetAdd, pPetAdd.GetGrade(), pPetAdd.GetLevel(), pPetAdd.GetEnchantLevel(), pPetAdd.GetExpLevel(), pPetAdd.GetExp(), pPetAdd.GetIsEquip(), pPetAdd.GetEquipIndex(), pPetAdd.GetAcquire(), pPetAdd.GetIsAcquire(), pPetAdd.GetIsDie(), pPetAdd.GetContentIndex(),
                            (pPetAdd.GetCount() + RandomBoxData.m_lItemGrade));
                        syraVex.JalvaLor.PetInfo pPetInfo2 = pRepl.add_pet_info();
                        MakePetInfo(pSummonIndex, pPetInfo2, pPetAdd);

                        nPetCount = pPetAdd.GetCount();
                    }


                    pRepl.set_pet_star_count(RandomBoxData.m_lItemGrade);
                }
                else if (eRewardType == RewardType.EnchantStone)
                {
                    // Enchant and rebirth stones are added as int, while immortal stones and boss
                    // tickets are cast to int first. Each add_* field keeps the value of the last
                    // mail of its kind.
                    int nLimitBreakStone = pCurrentChar.GetEnchantStone() + pMailList.GetValue();

                    pCurrentChar.SetEnchantStone(nLimitBreakStone);
                    pRepl.set_remain_enchant_stone(pCurrentChar.GetEnchantStone());
                    pRepl.set_add_enchant_stone(pMailList.GetValue());
                }
                else if (eRewardType == RewardType.RebirthStone)
                {
                    int nRebirthStone = pCurrentChar.GetRebirthStone() + pMailList.GetValue();

                    pCurrentChar.SetRebirthStone(nRebirthStone);
                    pRepl.set_remain_rebirth_stone(pCurrentChar.GetRebirthStone());
                    pRepl.set_add_rebirth_stone(pMailList.GetValue());
                }
                else if (eRewardType == RewardType.ImmotalStone)
                {
                    int nImmotalStone = (int)pCurrentChar.GetImmotalStone() + pMailList.GetValue();

                    pCurrentChar.SetImmotalStone(nImmotalStone);
                    pRepl.set_remain_immotal_stone(pCurrentChar.GetImmotalStone());
                    pRepl.set_add_immotal_stone(pMailList.GetValue());
                }
                else if (eRewardType == RewardType.BossStageTicket)
                {
                    int nBossDGTicket = (int)pCurrentChar.GetTicketBossDungeon() + pMailList.GetValue();

                    pCurrentChar.SetTicketBossDungeon(nBossDGTicket);
                    pRepl.set_remain_ticket_boss_dg(pCurrentChar.GetTicketBossDungeon());
                    pRepl.set_add_ticket_boss_dg(pMailList.GetValue());
                }

                else if (eRewardType == RewardType.Material)
                {
                    // For a material mail, the item index names the material and the value is the
                    // amount to add. An index with no item table row refuses the claim.
                    int nItemTableIndex = pMailList.GetItemIndex();
                    int nItemChangeCount = pMailList.GetValue();

                    var pDataTable = DsDataTable.GetItemDataTable(nItemTableIndex);
                    if (pDataTable == null)
                    {
                        pRepl.set_error_code(ErrorCode.TABLE_INDEX_ERROR);
                        PutAccountBack(bAccountBefore);
                        return pRepl;
                    }

                    Dictionary<int, int> addedMaterials = new Dictionary<int, int>();
                    // addedMaterials is filled with material key to gained amount. Each entry that
                    // exists in the inventory becomes one material in the reply.
                    SetDBAndMakeBaseMaterial(baseMaterials, nItemTableIndex, nItemChangeCount, addedMaterials);

                    int nKeyInven = 0;
                    foreach (KeyValuePair<int, int> inven in addedMaterials)
                    {
                        nKeyInven = inven.Key;

                        DsBaseMaterial pBaseMaterial = null;
                        baseMaterials.TryGetValue(nKeyInven, out pBaseMaterial);
                        if (pBaseMaterial == null)
                            continue;

                        syraVex.JalvaLor.BaseMaterialInfo pBaseMaterialInfo = pRepl.add_get_material();
                        MakeBaseMaterialInfo(nKeyInven, pBaseMaterialInfo, pBaseMaterial, inven.Value);
                    }

                    // add_material_count is replaced by each material mail, and the client uses it
                    // in the material popup text.
                    pRepl.set_add_material_count(nItemChangeCount);
                }
                else if (eRewardType == RewardType.RewardTypeEquipment)
                {
                    List<int> lItemIndex = new List<int>();
                    // The mail's value is the item table id. The item goes straight into items
                    // with IS_INVEN status. If the created index is not a key of items, the
                    // indexer below throws KeyNotFoundException.
                    if (ItemCreates(items, pMailList.GetValue(), blame_messages.ItemStatus.IS_INVEN, 1, lItemIndex, missionData) == false)
                    {
                        pRepl.set_error_code(ErrorCode.INVALID_TABLE_INDEX);
                        PutAccountBack(bAccountBefore);
                        return pRepl;
                    }
                    MakeItemInfo(lItemIndex[0], pRepl.add_getitem(), items[lItemIndex[0]]);
                }
            }

            // Runs only after the loop, so every requested mail is removed together.
            foreach (long mailUId in pReq.mailuids)
            {
                // The uids are echoed in the reply, and the client removes them from the mail
                // window using that list.
                pRepl.add_mailuids(mailUId);
                int nMailId = (int)mailUId;
                mailboxes.Remove(nMailId);
            }

            // The account is saved here only when every mail succeeded. Each refusal above saved
            // the restored snapshot instead.
            pRepl.set_error_code(ErrorCode.ERROR_NONE);
            LocalDBManager.instance.SaveAccount(pAccount);
            return pRepl;
        }

        /// <summary>
        /// Puts back the account serialized before a refused claim, as this machine's account and, saved, as
        /// LocalDBManager's, as the login does with a loaded account.
        /// </summary>
        private void PutAccountBack(byte[] bAccountBefore)
        {
            // Every caller returns right after this call, so none of the locals it fetched before
            // the restore are used again.
            m_kSchema.Account = LocalDBManager.instance.ByteArrayToClass(bAccountBefore);
            LocalDBManager.instance.SaveAccount(m_kSchema.Account);
        }

        /// <summary>
        /// Deletes one mail once its time allows it, then saves. An unknown uid, a null entry or a
        /// time still ahead each return an error with nothing changed.
        /// </summary>
        private syraVex.JalvaLor.DeleteMailRepl OnDeleteMail(syraVex.JalvaLor.DeleteMailReq pRequest)
        {
            syraVex.JalvaLor.DeleteMailRepl pRepl = new syraVex.JalvaLor.DeleteMailRepl();

            DsAccount pAccount = m_kSchema.Account_Fetch();
            DsCharacter pCurrentChar = pAccount.GetCharacter(pAccount.GetCurrentCharacter());

            syraVex.JalvaLor.DeleteMailReq pReq = pRequest;

            int nMailId = (int)pReq.mailuid;

            var mailboxes = pAccount.FetchMailABoxes();

            if (!mailboxes.ContainsKey(nMailId))
            {
                pRepl.set_error_code(ErrorCode.USE_MAIL_INDEX_UNAVILABLE);
                return pRepl;
            }

            DsMailABox pMailList = null;
            mailboxes.TryGetValue(nMailId, out pMailList);

            if (pMailList == null)
            {
                pRepl.set_error_code(ErrorCode.NULL_MAIL_BOX);
                return pRepl;
            }

            // Deletion opens 10 units before the mail's stored time, counted in CurrentTime's
            // units. With a time of 5000, the threshold is 4990: a current time of 4980 is refused
            // and 4995 is accepted. A time of -1 gives -11, which any non-negative current time
            // passes.
            int nDeletableTime = pMailList.GetRemainTime() - 10;

            if (CurrentTime(0) < nDeletableTime)
            {
                pRepl.set_error_code(ErrorCode.IMPOSSIBLE_DEL_MAIL);
                return pRepl;
            }
            mailboxes.Remove(nMailId);

            pRepl.set_mailuid(nMailId);

            pRepl.set_error_code(ErrorCode.ERROR_NONE);
            LocalDBManager.instance.SaveAccount(pAccount);
            return pRepl;
        }

        /// <summary>
        /// Returns true when the given finish time is not after the current time, converted by
        /// ToUnixtime from DateTime.Now.
        /// </summary>
        private bool CheckExpiryDate(long _finishtime)
        {
            long finishtime = _finishtime;
            long unixtime = ToUnixtime(System.DateTime.Now);

            long remaspan = finishtime - unixtime;
            // A finish time equal to now counts as expired. Finish 1000 and now 1000 give 0, which
            // returns true, while finish 1200 gives 200, which returns false.
            if (remaspan <= 0)
                return true;
            else
                return false;
        }

        //Mission
        public void SendSyncDailyMissionsReq()
        {
            // Sends the playing character's uid and every daily mission, each converted in list
            // order. On ERROR_NONE the ads manager's daily state is reset.
            // CANT_REWARD_DAILY_MISSION is ignored without a popup, and any other code shows the
            // generic text with the code.
            syraVex.JalvaLor.SyncDailyMissionsReq pReq = new syraVex.JalvaLor.SyncDailyMissionsReq();
            syraVex.JalvaLor.SyncDailyMissionsRepl pRepl = null;

            pReq.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

            for (int i = 0; i < MissionManager.instance.m_DailyMission.missionData.Count; i++)
            {
                MissionInfo info = GetMissionInfoForSyncDailyMission(MissionManager.instance.m_DailyMission.missionData[i]);
                pReq.missions.Add(info);
            }
            pRepl = OnSyncDailyMissions(pReq);

            switch (pRepl.error_code)
            {
                case ErrorCode.ERROR_NONE:
                    SOLVITIX.AdsMgr.Instance.ResetDaily();
                    break;

                case ErrorCode.CANT_REWARD_DAILY_MISSION:
                    break;

                default:
                    {
                        string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// PutMissionLocalDB runs before m_DbDataInfo_Mission's count is read, and each entry is
        /// converted by its position in that list. Only a failure is reported; success does nothing
        /// further here.
        /// </summary>
        public void SendPutInMission()
        {
            syraVex.JalvaLor.PutInMissionReq pReq = new syraVex.JalvaLor.PutInMissionReq();
            syraVex.JalvaLor.PutInMissionRepl pRepl = null;

            LocalDBManager.instance.PutMissionLocalDB();

            for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Mission.Count; i++)
            {
                MissionInfo info = GetMissionInfoForPutIn(i);
                pReq.missions.Add(info);
            }
            pRepl = OnPutinMission(pReq);

            string msg = string.Empty;
            switch (pRepl.error_code)
            {
                case ErrorCode.ERROR_NONE:
                    break;
                default:
                    msg = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                    break;
            }
        }

    }
}
