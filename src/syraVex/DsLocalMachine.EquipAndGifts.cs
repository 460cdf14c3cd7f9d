/*
 * Runs equipment, pet-slot, inventory-extension, free-gift, currency and heartbeat requests
 * against locally stored account data instead of sending them over a network. Each public Send
 * method builds a request object and passes it straight to its matching On handler. The handler
 * fetches the account and its current character through m_kSchema, checks the request, changes the
 * stored data and saves the account with LocalDBManager when it succeeds. The Send method then
 * switches on the reply's error_code to update managers, inventory views and popups. The handler
 * always runs before any UI work, so the UI only ever reflects data that has already been changed.
 */
using UnityEngine;

using System.Collections.Generic;
using blame_messages;

namespace syraVex {
    using syraVex.JalvaLor;
    public partial class DsLocalMachine : NetworkSender {

        /// <summary>
        /// Equips a jewel into one socket of an equipment item. On success the reply's item info is
        /// parsed into a fresh ItemData. That ItemData replaces the stale copy in whichever view is
        /// showing the item: the item popup, the compare window or the character info panel.
        /// </summary>
        public void SendEquipJewel(long nItemUid, long nJewelUid, int nSlot)
        {
            EquipJewelReq request = new EquipJewelReq();
            EquipJewelRepl repl = null;
            request.item_uid = nItemUid;
            request.jewel_uid = nJewelUid;
            request.slot = nSlot;
            repl = OnEquipJewel(request);
            // OnEquipJewel returns null when a uid was missing, so nothing is updated then.
            if (repl == null)
                return;
            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    if (repl.iteminfo != null)
                    {
                        ItemData item = NetworkManager.instance.ParseItemInfo(repl.iteminfo);
                        // The jewel is only applied through InGameItemManager when the
                        // change-jewel popup is open. In that case it uses the popup's selected
                        // jewel and index, and then closes the popup.
                        if(InGameManager.instance.m_uiInven.m_ChangeJewelPopup != null && 
                            InGameManager.instance.m_uiInven.m_ChangeJewelPopup.GetActiveChangeJewelPopup())
                        {
                            InGameItemManager.instance.EquipJewel(item , 
                                InGameManager.instance.m_uiInven.m_ChangeJewelPopup.m_SelectedJewel , 
                                InGameManager.instance.m_uiInven.m_ChangeJewelPopup.m_nSelectedIndex);

                            InGameManager.instance.m_uiInven.m_ChangeJewelPopup.SetActiveChangeJewelPopup(false);
                        }

                        UI_ItemPopup itemPopup = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;
                        // Items are matched by server unique id, because the popup still holds the
                        // ItemData from before the equip.
                        if (itemPopup != null && itemPopup.selectedItem.m_lServerUniqueId == item.m_lServerUniqueId)
                        {
                            InventoryManager.instance.ReplaceItem(itemPopup.selectedItem, item);

                            // The popup's button set and compare mode are read before Init, so the
                            // popup is rebuilt with the same mode around the updated item.
                            UI_Inventory_ItemPopup.eBUTTON[] buttons = itemPopup.buttonsOption;
                            UI_Inventory_ItemPopup.eCOMPARE compare = itemPopup.compare;
                            itemPopup.Init(item, buttons, compare);
                        }
                        else
                        {
                            // item 비교창 보이는 상태에서 보석 장착하면 호출
                            UI_Inventory_Compare compare = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare) as UI_Inventory_Compare;
                            // This view is checked only when the item popup did not match. At most
                            // one of the three views is updated per reply.
                            if (compare != null && compare.selectedItem.m_lServerUniqueId == item.m_lServerUniqueId)
                            {
                                InventoryManager.instance.ReplaceItem(compare.selectedItem, item);

                                // Init is called on the component returned by SetUIComponent, not
                                // on the one found by GetUIComponent above.
                                compare = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare) as UI_Inventory_Compare;
                                compare.Init(item);
                            }
                            else if (InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo != null &&
                                    InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.gameObject.activeSelf)
                            {
                                // The panel's selected item is the one replaced. No uid comparison
                                // is made here, so this branch trusts that the panel is showing
                                // the item just changed.
                                ItemData originItem = InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.GetSelectedItem();
                                if (originItem != null)
                                {
                                    InventoryManager.instance.ReplaceItem(originItem, item);
                                    InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.RefreshItemInfo(item);
                                }
                            }
                        }

                        // The inventory's equipment list and contents are refreshed after every
                        // successful equip, whichever view matched.
                        InGameManager.instance.m_uiInven.RefreshEquipments();
                        InGameManager.instance.m_uiInven.Refresh();

                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["item_equiped"], CDataManager.m_LocalText["ok"]);
                        SoundManager.instance.PlayFx("Button_Inven_Equip", new Vector3(0f, 0f, 0f));
                    }
                    else
                    {
                        // item정보 없음.
                        PopupManager.instance.ShowPopupOneButton(repl.GetType().ToString() + "\nItem정보 없음.", CDataManager.m_LocalText["ok"]);
                    }
                    break;
                // NOT_EXISTED ends the call with no popup and no refresh.
                case ErrorCode.NOT_EXISTED:
                    break;
                // WRONG_REQUEST and every other code fall through to one message showing the raw
                // code. This includes ItemDataTableError, InvalidItemType, OverSocketIndex and
                // InvalidJewelType from OnEquipJewel.
                case ErrorCode.WRONG_REQUEST:
                default:
                    {
                        string strMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                        PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: both uids exist, the target is an EQUIP item with sockets,
        /// the slot is in range, the jewel is of kind JEWEL, and the jewel's sub-kind matches the
        /// slot's socket type. The first failing check returns before anything is changed or saved.
        /// </summary>
        EquipJewelRepl OnEquipJewel(EquipJewelReq pRequest)
        {
            EquipJewelRepl repl = new EquipJewelRepl();
            DsAccount ptAccount = m_kSchema.Account_Fetch();
            DsCharacter ptCharacter = ptAccount.GetCharacter(ptAccount.GetCurrentCharacter());

            EquipJewelReq req = pRequest;
            // The uids arrive as long but the item map is keyed by int, so only the int-cast value
            // is looked up.
            int nItemUid = (int)req.item_uid;
            int nSlot = req.slot;
            int nJewelUid = (int)req.jewel_uid;
            Dictionary<int, DsItem> itemDBMap = ptCharacter.FetchItems();

            // The list holds the item at index 0 and the jewel at index 1. The checks below read
            // them back from those positions.
            List<DsItem> tmpList = new List<DsItem>();

            DsItem tmpItem = null;
            itemDBMap.TryGetValue(nItemUid, out tmpItem);
            if (tmpItem == null)
            {
                Debug.LogError("tmpItem == null");
                return null;
            }
            tmpList.Add(tmpItem);

            DsItem tmpJewelItem = null;
            itemDBMap.TryGetValue(nJewelUid, out tmpJewelItem);
            if (tmpJewelItem == null)
            {
                Debug.LogError("tmpJewelItem == null");
                return null;
            }
            tmpList.Add(tmpJewelItem);

#region 소켓에 넣을수 있는 조건
            // 장비템 
            DsItem tmpDsItem = tmpList[0];
            DsDataTable.ItemDataTable targetItemDataTable = DsDataTable.GetItemDataTable((int)tmpDsItem.GetID());

            if (targetItemDataTable == null)
            {
                repl.error_code = ErrorCode.ItemDataTableError;
                return repl;
            }

            if(targetItemDataTable.m_lItemKind != (int)ItemData.eITEM_KIND.EQUIP)
            {
                repl.error_code = ErrorCode.InvalidItemType;
                return repl;
            }

            // The slot is compared only against the upper bound. With a socket count of 3, slot 3
            // passes and slot 4 gets OverSocketIndex. A socket count of 0 always fails.
            if (targetItemDataTable.m_lSocketCount == 0 ||
               nSlot > targetItemDataTable.m_lSocketCount)
            {
                repl.error_code = ErrorCode.OverSocketIndex;
                return repl;
            }

            // 보석
            DsItem tmpDsJewel = tmpList[1];
            DsDataTable.ItemDataTable equipJewelDataTable = DsDataTable.GetItemDataTable((int)tmpDsJewel.GetID());

            if (equipJewelDataTable == null)
            {
                repl.error_code = ErrorCode.ItemDataTableError;
                return repl;
            }

            if (equipJewelDataTable.m_lItemKind != (int)ItemData.eITEM_KIND.JEWEL)
            {
                repl.error_code = ErrorCode.InvalidJewelType;
                return repl;
            }

            Dictionary<int, int> itemSocketInfo = tmpDsItem.GetSocketProps();
            int nSocketType = 0;
            // When the item has no entry for this slot, TryGetValue leaves nSocketType at 0. That
            // slot then only accepts a jewel whose sub-kind is 0.
            itemSocketInfo.TryGetValue(nSlot, out nSocketType);

            if (nSocketType != equipJewelDataTable.m_lItemSubKind)
            {
                repl.error_code = ErrorCode.InvalidJewelType;
                return repl;
            }
#endregion

            // A new DsJewel is built rather than reusing the stored jewel item. It gets the same
            // id, the current time as its input time, and a copy of each option.
            DsJewel tmpSocketJewel = DsJewel.Create();

            tmpSocketJewel.SetID(tmpDsJewel.GetID());
            tmpSocketJewel.SetInputTime(CurrentTime());

            Dictionary<int, double> tmpSocketList = tmpSocketJewel.GetOptions();
            Dictionary<int, double> tmpDsItemOptions = tmpDsJewel.GetOptions();

            foreach (KeyValuePair<int, double> currentOption in tmpDsItemOptions)
            {
                double value = currentOption.Value;
                tmpSocketList.Add(currentOption.Key, value);
            }

            Dictionary<int, DsJewel> tmpJewels = tmpDsItem.GetJewels();

            // A jewel already in this slot is dropped from the item's jewel map. Nothing here puts
            // it back into the character's item map.
            if (tmpJewels.ContainsKey(nSlot) == true)
            {
                tmpJewels.Remove(nSlot);
            }

            tmpSocketJewel.SetSocketIdx(nSlot);
            // The earlier Remove ensures this Add never meets an existing key.
            tmpJewels.Add(nSlot, tmpSocketJewel);

            // 착용할 보석템 DB에 있는거 지움
            itemDBMap.Remove(nJewelUid);

            // 아이템 정보 만들고
            ItemInfo tmpItemInfo = repl.mutable_iteminfo();
            // The reply's item info is filled from the updated item, socketed jewel included.
            // SendEquipJewel parses this to refresh the UI.
            MakeItemInfo(nItemUid, tmpItemInfo, tmpDsItem);

            repl.error_code = ErrorCode.SUCCESS;

            //account update
            LocalDBManager.instance.SaveAccount(ptAccount);

            return repl;
        }

        /// <summary>
        /// Places an owned pet into a slot of a given slot type. On success the full slot layout
        /// from the reply is reapplied to the summon UI, NPC manager and party effects.
        /// </summary>
        public void SendEquipPetSlot(int petIndex, PetSlotType slotType, int slotIndex)
        {
            EquipPetSlotReq request = new EquipPetSlotReq();
            EquipPetSlotRepl repl = null;
            request.pet_index = petIndex;
            request.slot_type = slotType;
            request.slot_index = slotIndex;
            // OnEquipPetSlot always returns a new reply object, so repl is never null here.
            repl = OnEquipPetSlot(request);

            UI_SummonInfo summonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
            PartyMemberAbilities partyAbilties = PlayerManager.instance.GetPartyMemberAbilities();

            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    {
                        if (repl.pet_slot_infos != null)
                        {
                            // Party effects and the current summon are torn down first. Then the
                            // new slot info is applied and confirmed, and only after that are the
                            // summon and party effects set up again.
                            InGameManager.instance.RemoveSummonAllPartyAffect();

                            //펫 장착하기전에 현재 장착된 펫이 있으면 제거..
                            summonInfo.RemoveSummon();

                            //전체초기화 //펫장착설정
                            NpcManager.instance.SetPetSlotInfo(repl.pet_slot_infos);

                            InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmSummonEquipSlot();

                            // 재설정된 펫을 장착...
                            summonInfo.SetEquipSummon();
                            InGameManager.instance.AddSummonAllPartyAffect();

                            // Pet option effects on party abilities are reset with argument 0
                            // after the pets change. Focus is cleared last.
                            partyAbilties.SetPartyAffectOption(0); // 펫 보석 재설정   
                            
                            NpcManager.instance.SelectFocusInit(); // 포커스 초기화 
                        }
                    }
                    break;
                case ErrorCode.NOT_EXISTED:
                    {   // 슬롯 비우기
                        // The slot-change selection is reset without showing any message.
                        InGameManager.instance.m_uiSummon.m_SummonInfo.SlotChangeSelectFocusInit(false,1); 
                    }
                    break;
                case ErrorCode.NOT_EXISTED_GAIN_PET:
                    {
                        string strMsg = CDataManager.m_LocalText["gain_pet_notyet"];
                        PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"]);
                    }
                    break;
                default:
                    {
                        // Slot type and slot index errors from OnEquipPetSlot land here. They show
                        // the raw code and reset the slot-change selection.
                        string strMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                        PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"]);
                        InGameManager.instance.m_uiSummon.m_SummonInfo.SlotChangeSelectFocusInit(false,1); //슬롯 변경 초기화 
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts pet nPetIndex into slot nSlotIndex of slotType, swapping with any pet already
        /// there. The first loop reads the occupant of the target slot, the second finds where the
        /// requested pet currently sits, and the third writes the requested pet. Finally the
        /// occupant is moved to the pet's old place, or that old place is emptied. Every slot
        /// record is returned, not only the changed ones.
        /// </summary>
        public EquipPetSlotRepl OnEquipPetSlot(EquipPetSlotReq pRequest)
        {
            EquipPetSlotRepl repl = new EquipPetSlotRepl();
            DsAccount ptAccount = m_kSchema.Account_Fetch();
            DsCharacter ptCharacter = ptAccount.GetCharacter(ptAccount.GetCurrentCharacter());

            EquipPetSlotReq req = pRequest;
            int nPetIndex = req.pet_index;
            PetSlotType slotType = req.slot_type;
            int nSlotIndex = req.slot_index;

            // A slot type of 0 or below is rejected before any data is read.
            if (slotType <= 0)
            {
                repl.error_code = ErrorCode.NOT_EXISTED_PET_SLOT_TYPE;
                return repl;
            }

            // Only negative indexes are rejected here. An index that matches none of the three
            // slot branches below changes nothing, yet still reaches SUCCESS.
            if (nSlotIndex < 0)
            {
                repl.error_code = ErrorCode.NOT_EXISTED_PET_SLOT_INDEX;
                return repl;
            }

            Dictionary<int, DsPetSlot> petSlotDBMap = ptCharacter.FetchPetSlots();
            Dictionary<int, DsPet> petDBMap = ptCharacter.FetchPets();


            // The pet must be in the character's owned-pet map, keyed by pet index.
            bool bCheckPetSlot = petDBMap.ContainsKey(nPetIndex);
            //장착하려는 펫이 소유하고 있지 않으면 오류..
            if (bCheckPetSlot == false)
            {
                repl.error_code = ErrorCode.NOT_EXISTED_GAIN_PET;
                return repl;
            }

            //장착하려는 슬롯에 다른 펫이 있는지 체크...
            int nExistPetIndex = -1;
            // A value of -1 means the target slot is empty. It stays -1 when no record of slotType
            // is found.
            int nExchangePetIndex = nExistPetIndex;

            // Only a record of the requested type is used. The loop stops at the first such record
            // whose index branch matches.
            foreach (KeyValuePair<int, DsPetSlot> petSlotInfo in petSlotDBMap)
            {
                DsPetSlot petSlot = petSlotInfo.Value;

                if (petSlot == null)
                    continue;

                if ((int)slotType != petSlot.GetType())
                {
                    continue; //소환수 슬롯타입확인
                }

                if (nSlotIndex == 0)
                {
                    nExchangePetIndex = petSlot.GetFirstSlot_PetIndex();
                    break;
                }
                else if (nSlotIndex == 1)
                {
                    nExchangePetIndex = petSlot.GetSecondSlot_PetIndex();
                    break;
                }
                else if (nSlotIndex == 2)
                {
                    nExchangePetIndex = petSlot.GetThirdSlot_PetIndex();
                    break;
                }
            }

            PetSlotType exchangeSlotType = 0;
            // This starts at -1 and, together with exchangeSlotType 0, records that the pet is not
            // placed in any slot yet.
            int nExchangeSlotIndex = nExistPetIndex;

            //바꾸려는 펫이 있으면...
            foreach (KeyValuePair<int, DsPetSlot> petSlotInfo in petSlotDBMap)
            {
                DsPetSlot petSlot = petSlotInfo.Value;

                if (petSlot == null)
                    continue;

                if (nPetIndex == petSlot.GetFirstSlot_PetIndex())
                {
                    exchangeSlotType = (PetSlotType)petSlot.GetType();
                    nExchangeSlotIndex = ((int)ePET_SLOT_INDEX.FIRST);
                    break;
                }
                else if (nPetIndex == petSlot.GetSecondSlot_PetIndex())
                {
                    exchangeSlotType = (PetSlotType)petSlot.GetType();
                    nExchangeSlotIndex = ((int)ePET_SLOT_INDEX.SECOND);
                    break;
                }
                else if (nPetIndex == petSlot.GetThirdSlot_PetIndex())
                {
                    exchangeSlotType = (PetSlotType)petSlot.GetType();
                    nExchangeSlotIndex = ((int)ePET_SLOT_INDEX.THIRD);
                    break;
                }
             }

            //기존에 펫을 세팅하고 있으면 위치교체..
            foreach (KeyValuePair<int, DsPetSlot> petSlotInfo in petSlotDBMap)
            {
                DsPetSlot petSlot = petSlotInfo.Value;

                if (petSlot == null)
                    continue;

                if ((int)slotType != petSlot.GetType())
                {
                    continue; //소환수 슬롯타입확인
                }

                if (nSlotIndex == (int)ePET_SLOT_INDEX.FIRST)
                {
                    petSlot.SetFirstSlot_PetIndex(nPetIndex);
                    break;
                }
                else if (nSlotIndex == (int)ePET_SLOT_INDEX.SECOND)
                {
                    petSlot.SetSecondSlot_PetIndex(nPetIndex);
                    break;
                }
                else if (nSlotIndex == (int)ePET_SLOT_INDEX.THIRD)
                {
                    petSlot.SetThirdSlot_PetIndex(nPetIndex);
                    break;
                }
            }


            // This completes a swap, but only when the target was occupied and the pet was already
            // placed. For example, if the first slot holds pet 5 and pet 7 sits in the third slot,
            // then after asking for pet 7 in the first slot, the first slot holds 7 and the third
            // holds 5. When the pet was not placed anywhere, the displaced occupant is left out of
            // every slot.
            if (nExchangePetIndex != nExistPetIndex)
            {
                if (exchangeSlotType != 0)
                {
                    foreach (KeyValuePair<int, DsPetSlot> petSlotInfo in petSlotDBMap)
                    {
                        DsPetSlot petSlot = petSlotInfo.Value;

                        if (petSlot == null)
                            continue;

                        if ((int)exchangeSlotType != petSlot.GetType())
                        {
                            continue; //소환수 슬롯타입확인
                        }

                        if (nExchangeSlotIndex == (int)ePET_SLOT_INDEX.FIRST)
                        {
                            petSlot.SetFirstSlot_PetIndex(nExchangePetIndex);
                            break;
                        }
                        else if (nExchangeSlotIndex == (int)ePET_SLOT_INDEX.SECOND)
                        {
                            petSlot.SetSecondSlot_PetIndex(nExchangePetIndex);
                            break;
                        }
                        else if (nExchangeSlotIndex == (int)ePET_SLOT_INDEX.THIRD)
                        {
                            petSlot.SetThirdSlot_PetIndex(nExchangePetIndex);
                            break;
                        }
                    }
                }
            }
            else if (exchangeSlotType != 0)
            {
                // 원래 있던 슬롯은 비움
                foreach (KeyValuePair<int, DsPetSlot> petSlotInfo in petSlotDBMap)
                {
                    DsPetSlot petSlot = petSlotInfo.Value;

                    if (petSlot == null)
                        continue;

                    if ((int)exchangeSlotType != petSlot.GetType())
                    {
                        continue; //소환수 슬롯타입확인
                    }

                    if (nExchangeSlotIndex == (int)ePET_SLOT_INDEX.FIRST)
                    {
                        petSlot.SetFirstSlot_PetIndex(nExistPetIndex);
                        break;
                    }
                    else if (nExchangeSlotIndex == (int)ePET_SLOT_INDEX.SECOND)
                    {
                        petSlot.SetSecondSlot_PetIndex(nExistPetIndex);
                        break;
                    }
                    else if (nExchangeSlotIndex == (int)ePET_SLOT_INDEX.THIRD)
                    {
                        petSlot.SetThirdSlot_PetIndex(nExistPetIndex);
                        break;
                    }
                }
            }


            //입력요청 슬롯 인덱스 그대로입력하고..전송...
            foreach (KeyValuePair<int, DsPetSlot> petSlotInfo in petSlotDBMap)
            {
                DsPetSlot petSlot = petSlotInfo.Value;

                if (petSlot == null)
                    continue;

                // One PetSlotInfo is added per non-null record, so the reply carries the complete
                // layout that SetPetSlotInfo applies.
                PetSlotInfo addPetSlot = repl.add_pet_slot_infos();
                MakePetSlotInfo(addPetSlot, petSlot);
            } //반복..


            repl.error_code = ErrorCode.SUCCESS;

            //account update
            LocalDBManager.instance.SaveAccount(ptAccount);

            return repl;
        }

        // 무기 방어구 추가 슬롯 추가.
        public void SendExtendInvenSlotReq()
        {
            ExtendInvenSlotReq request = new ExtendInvenSlotReq();
            ExtendInvenSlotRepl repl = null;
            repl = OnExtendInvenSlot(request);
            string strMsg = string.Empty;

            // On success the current character's extension counters are overwritten from the
            // reply. Remaining cash is applied only when the reply set it, and then the
            // inventory's extend button and extension view are refreshed.
            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    {
                        UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount = repl.extended_slot_count;
                        UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount = repl.extended_count;

                        if (repl.remain_cashSpecified == true)
                        {
                            UserManager.instance.InsertGoods(RewardType.CASH, repl.remain_cash);
                        }

                        UI_InventoryItems itemBase = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems;
                        itemBase.SetActiveExtendButton();
                        itemBase.RefreshExtend();
                    }
                    break;
                default:
                    // Any error shows the ErrorCode name as the popup text, not a localized
                    // message.
                    PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString() , CDataManager.m_LocalText["ok"]);
                    break;
            }
        }

        /// <summary>
        /// Buys one more inventory extension with cash. The price grows with the extension count:
        /// the new count times m_IAddInvenCash, capped at the limit times that price. For example,
        /// with a limit of 5 and a price of 100, going from 2 to 3 extensions costs 300 and the cap
        /// is 500. Each success adds m_lAddInvenSlot slots and saves the account.
        /// </summary>
        ExtendInvenSlotRepl OnExtendInvenSlot(ExtendInvenSlotReq pRequest)
        {
            ExtendInvenSlotRepl repl = new ExtendInvenSlotRepl();
            DsAccount ptAccount = m_kSchema.Account_Fetch();
            DsCharacter ptCharacter = ptAccount.GetCharacter(ptAccount.GetCurrentCharacter());
            Dictionary<int, DsBaseMaterial> playerMaterialItemMap = ptCharacter.FetchBaseMaterials();

            ExtendInvenSlotReq req = pRequest;

            DsDataTable.RestrictionDataTable tableRestriction = DsDataTable.GetRestrictionDataTable();

            int nCount = ptCharacter.GetExtendInventoryCount();

            // Once the count reaches m_lAddInvenCountLimit, every further request fails before any
            // cost is charged.
            if (nCount >= tableRestriction.m_lAddInvenCountLimit)
            {
                repl.error_code = ErrorCode.EXCEED_MAX_EXTEND_INVEN_COUNT;
                return repl;
            }
                
            // The count is incremented before the cash check, and CASH_SHORTAGE restores it
            // before returning.
            ptCharacter.SetExtendInventoryCount(nCount + 1);

            nCount = ptCharacter.GetExtendInventoryCount();

            // 젬으로 인벤 추가 요금 계산법.
            int nCost = nCount * tableRestriction.m_IAddInvenCash;

            // 계속 동적으로 늘어야하나. 최대값 이상 젬이 걷히면 최대 젬까지만 걷히게.
            int nMaxCost = tableRestriction.m_lAddInvenCountLimit * tableRestriction.m_IAddInvenCash;

            // The count after the increment is at most the limit, so with a non-negative price the
            // cost can reach nMaxCost but never exceed it.
            if (nCost >= nMaxCost)
            {
                nCost = nMaxCost;
            }

            // 값이 젬보다 높으면 슬나..
            if (ptAccount.GetCash() - nCost < 0)
            {
                ptCharacter.SetExtendInventoryCount(nCount - 1);
                repl.error_code = ErrorCode.CASH_SHORTAGE;
                return repl;
            }

            // Cash is narrowed to int before subtracting. The clamp keeps the stored cash at 0 or
            // more.
            int nNewCash = (int)ptAccount.GetCash() - nCost;

            if (nNewCash < 0)
            {
                nNewCash = 0;
            }

            ptAccount.SetCash(nNewCash);
            repl.set_remain_cash(ptAccount.GetCash());

            int nExtendInvenSlot = ptCharacter.GetExtendInventorySlotCount();
            // The slot count is cumulative: each extension adds the same table amount to the
            // stored total.
            nExtendInvenSlot = nExtendInvenSlot + tableRestriction.m_lAddInvenSlot;
            ptCharacter.SetExtendInventorySlotCount(nExtendInvenSlot);
            nExtendInvenSlot = ptCharacter.GetExtendInventorySlotCount();

            repl.error_code = ErrorCode.SUCCESS;
            repl.extended_slot_count = nExtendInvenSlot;
            // extended_count is the count after this purchase, which SendExtendInvenSlotReq stores
            // as m_ExtendInvenCount.
            repl.extended_count = nCount;

            LocalDBManager.instance.SaveAccount(ptAccount);

            return repl;
        }

        // 무료선물
        public void SendFreeGiftReq()
        {
            // Rolls a free gift and hands its popup type, drop type and value to the free-gift
            // button. The gift is not granted here; SendTakeFreeGiftReq does that.
            FreeGiftReq request = new FreeGiftReq();
            FreeGiftRepl repl = null;
            repl = OnFreeGift(request);

            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    {
                        //  - 팝업 타입 : NONE( 획득시 팝업창안띄움) , DIRECT( 클릭시 획득바로됌 ), DELAYED ( 클릭해야 하는거 )

                        UI_FreeGiftPopup.eTYPE eType = (UI_FreeGiftPopup.eTYPE)repl.popup_type;
                        // The drop info is read unguarded, which relies on OnFreeGift having
                        // filled it.
                        eDROP_TYPE eDropType = (eDROP_TYPE)repl.drop_info.drop_type;
                        double dValue = repl.drop_info.drop_value;

                        InGameManager.instance.m_uiFreeGiftButton.SetFreeGiftPopup(eType, eDropType, dValue);
                    }
                    break;
                default:
                    {
                        string strMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                        PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks one drop row by weighted roll, without changing or saving the account. The roll is
        /// in 1 to 10000 for a non-negative rand(). Rows are visited in key order and their
        /// m_DropRate values are summed, and the first row whose running sum reaches the roll wins.
        /// With rates 6000, 3000 and 1000, a roll of 7500 picks the second row.
        /// </summary>
        FreeGiftRepl OnFreeGift(FreeGiftReq pRequest)
        {
            FreeGiftRepl repl = new FreeGiftRepl();
            DsAccount ptAccount = m_kSchema.Account_Fetch();
            DsCharacter ptCharacter = ptAccount.GetCharacter(ptAccount.GetCurrentCharacter());

            int nAccumTime = 0;
            int nProb = (rand() % 10000) + 1;

            for (int iCount = 0; iCount < 100; ++iCount)
            {
                // Rows are keyed as double keys with 10000 as the first part and 0 to 99 as the
                // second. The first missing key ends the scan, so rows after a gap are never
                // reached.
                DsDataTable.NpcDropDataTable ptNpcDropDataTable = DsDataTable.GetNpcDropDataTable(DsDataTable.CalcDoubleKeyDataIndex(10000, iCount));

                if (ptNpcDropDataTable == null)
                {
                    Debug.LogError("ptNpcDropDataTable Null ");
                    break;
                }

                nAccumTime += ptNpcDropDataTable.m_DropRate;

                // If no row's running sum reaches the roll, the loop ends and the reply still
                // reports SUCCESS, with no gift info set.
                if (nProb <= nAccumTime)
                {
                    int nMin = ptNpcDropDataTable.m_ValueCountMin;
                    int nMax = ptNpcDropDataTable.m_ValueCountMax;
                    int nDropType = ptNpcDropDataTable.m_DropType;

                    // For most drop types the value is a random amount between the row's minimum
                    // and maximum.
                    int nIndex = RandomMinMax(nMin, nMax);

                    int nPopupWindowType = 0; // 현재 홍보를 위해서 강제로 바로 획득 팝업창.. 1번은 광고보는 타입.. 0은 바로 획득..
                    
                    if (nDropType == (int)eDROP_TYPE.POINT_ALAM_WIN_REWARD
                        || nDropType == (int)eDROP_TYPE.POINT_ALAM_LOSE_REWARD)
                    {
                        // For the two alarm reward types the value is replaced by the row's reward
                        // group id. OnTakeFreeGift later passes that id on into the mail it sends.
                        nIndex = ptNpcDropDataTable.m_DropRewardGroupID; // 그룹 아이디..
                    }

                    syraVex.JalvaLor.FreeGiftInfo info = repl.mutable_freegiftnfo();
                    info.set_drop_type(nDropType);
                    info.set_drop_value(nIndex);
                    // The popup type is always 0 here, whatever row was picked.
                    repl.set_popup_type(nPopupWindowType); //광고보는 팝업창인지 체크..?
                    break;
                }
            } // for

            repl.error_code = ErrorCode.SUCCESS;
            return repl;
        }

        /// <summary>
        /// Grants a previously rolled gift, applies the matching currency, potion or mail mark from
        /// the reply, and then always shows the take-gift popup with the reply's type and value.
        /// </summary>
        public void SendTakeFreeGiftReq(syraVex.JalvaLor.FreeGiftInfo info)
        {
            TakeFreeGiftReq request = new TakeFreeGiftReq();
            TakeFreeGiftRepl repl = null;
            request.gift_info = info;
            repl = OnTakeFreeGift(request);

            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    {
                        // repl.type is the gift's drop type echoed back by OnTakeFreeGift. Types
                        // not listed only reach the popup below.
                        switch (repl.type)
                        {
                            case 1:
                            case 8:  // 아스카론
                                UserManager.instance.SetGoods(RewardType.GOLD, repl.add_gold);
                                break;
                            case 9:  // 월터스
                                UserManager.instance.InsertGoods(RewardType.COIN, repl.remain_coin);
                                break;
                            case 10: // 베히모스
                                UserManager.instance.InsertGoods(RewardType.CASH, repl.remain_cash);
                                break;

                            case 11: //HP
                            case 12: //SP
                            case 13: //SV
                                // The potion code and count come from p_potion, which
                                // OnTakeFreeGift fills only for the potion reward types.
                                PlayerManager.instance.SetTotalPotion((int)repl.p_potion.code, (uint)repl.p_potion.count);
                                break;

                            case 4:  //광고본 보상
                            case 20:
                                {
                                    // For these types the reward goes to the mailbox, so only the
                                    // new-mail mark is set.
                                    InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
                                }
                                break;
                        }

                        // repl.value 그대로 표현..
                        InGameManager.instance.m_uiFreeGiftPopup.SetTakeFreeGift_Show((eDROP_TYPE)repl.type, repl.value);
                    }
                    break;
                default:
                    {
                        string strMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                        PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies a gift by its drop type. Cash is added to the account, potions are added to the
        /// character's potion map, and alarm win/lose rewards become mail in the A mailbox. The
        /// account is saved for every type, including types that match no branch and change
        /// nothing.
        /// </summary>
        TakeFreeGiftRepl OnTakeFreeGift(TakeFreeGiftReq pRequest)
        {
            TakeFreeGiftRepl repl = new TakeFreeGiftRepl();
            DsAccount ptAccount = m_kSchema.Account_Fetch();
            DsCharacter ptCharacter = ptAccount.GetCharacter(ptAccount.GetCurrentCharacter());
            Dictionary<int, DsPotion> playerPotionMap = ptCharacter.FetchPotions();

            TakeFreeGiftReq req = pRequest;
            long eType = req.gift_info.drop_type;
            double dValue = req.gift_info.drop_value;

            int potionCode = 1;// hp-life
            double dResult = 0.0f;

            if (eType == (long)eDROP_TYPE.POINT_CASH_REWARD)
            {
                // The sum is computed in double and truncated to long when stored.
                dResult = ptAccount.GetCash() + dValue;
                ptAccount.SetCash((long)dResult);
                repl.set_remain_cash(ptAccount.GetCash());
            }
            else if (eType == (long)eDROP_TYPE.POINT_POTION_HP_REWARD ||
                    eType == (long)eDROP_TYPE.POINT_POTION_SP_REWARD ||
                    eType == (long)eDROP_TYPE.POINT_POTION_SV_REWARD)
            {
                // This maps the potion reward types onto potion codes starting at 1. The HP reward
                // gives 1, and the next reward values give 2 and 3 when they follow it
                // consecutively.
                potionCode = (int)eType - ((int)eDROP_TYPE.POINT_POTION_HP_REWARD - 1); 

                // A potion the character does not have yet is created with the gift amount. An
                // existing one gets the amount added. Both paths reset the start and elapsed times
                // to 0.
                if (playerPotionMap.ContainsKey(potionCode) == false)
                {
                    DsPotion ptPotion = DsPotion.Create();
                    ptPotion.SetStartTime(0);
                    ptPotion.SetElapsedTime(0);
                    ptPotion.SetCount((int)dValue);

                    playerPotionMap.Add(potionCode, ptPotion);

                    PotionInfo info = repl.mutable_p_potion();
                    MakePotionInfo(potionCode, info, ptPotion);
                }
                else
                {
                    DsPotion ptPotion;
                    playerPotionMap.TryGetValue(potionCode, out ptPotion);
                    int nCurCount = ptPotion.GetCount() + (int)dValue;
                    ptPotion.SetCount(nCurCount);
                    ptPotion.SetStartTime(0);
                    ptPotion.SetElapsedTime(0);

                    PotionInfo info = repl.mutable_p_potion();
                    MakePotionInfo(potionCode, info, ptPotion);
                }
            }
                // 보상은 우편함..
            else if (eType == (int)eDROP_TYPE.POINT_ALAM_WIN_REWARD
                || eType == (int)eDROP_TYPE.POINT_ALAM_LOSE_REWARD)
            {
                // 우편 A함 : 1
                Dictionary<int, DsMailABox> mailBoxMap = ptAccount.FetchMailABoxes();
                // The mailbox owner follows the character class. Archer and wizard get their own
                // owner, and any other class uses WARRIOR.
                MailBoxOwn mailBoxOwn = MailBoxOwn.WARRIOR;

                if (ptCharacter.GetAttrClass() == (int)CharacterClass.ARCHER)
                {
                    mailBoxOwn = MailBoxOwn.ARCHER;
                }
                else if (ptCharacter.GetAttrClass() == (int)CharacterClass.WIZARD)
                {
                    mailBoxOwn = MailBoxOwn.WIZARD;
                }

                int expiryDate = GetMailExpiryDate(MailExpiryType.ADGIFT);

                string mailMsg = "광고 시청 보상";
                int nResultOrder = 0;
                
                // The new mail takes the order after the last stored one. That order is saved back
                // afterwards, so the next mail continues the sequence.
                nResultOrder = ptAccount.GetMailBoxOrder() + 1;
                if (eType == (long)eDROP_TYPE.POINT_ALAM_WIN_REWARD)
                {
                    // The win and lose calls differ only in one literal argument. The gift value,
                    // which is the group id from OnFreeGift, goes into the mail as an int.
                    SendMailToMailBox(mailBoxMap, nResultOrder, mailBoxOwn, 1, 6, 24, (int)dValue, mailMsg, expiryDate);
                }
                else if (eType == (long)eDROP_TYPE.POINT_ALAM_LOSE_REWARD)
                {
                    SendMailToMailBox(mailBoxMap, nResultOrder, mailBoxOwn, 1, 6, 25, (int)dValue, mailMsg, expiryDate);
                }
                ptAccount.SetMailBoxTapNew_0(true);
                ptAccount.SetMailBoxOrder(nResultOrder); // 보낼땐 최근거 넣어줌..
                // The account's new-mail flag for tab 0 is copied into InGameManager so the UI
                // sees the new mail without another read.
                InGameManager.instance.m_MailBoxTapNew[0] = ptAccount.GetMailBoxTapNew_0();
            }

            // Type and value are echoed unchanged so SendTakeFreeGiftReq can pick the UI branch
            // and the popup text.
            repl.set_type(eType);
            repl.set_value(dValue);
            repl.error_code = ErrorCode.SUCCESS;

            LocalDBManager.instance.SaveAccount(ptAccount);

            return repl;
        }

        // 유료.. 무료.. 겜.. 구분좀..
        public void SendUseGoodsReq(CostType costType , double value)
        {
            // Adds or spends cash or coin by a signed value and applies the remaining totals from
            // the reply. The shop's free-gem notice is sent after every outcome, including errors.
            UseGoodsReq request = new UseGoodsReq();
            UseGoodsRepl repl = null;
            request.cost_type = costType;
            request.value = value;
            repl = OnUseGoods(request);

            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    {
                        switch (repl.cost_type)
                        {
                            case blame_messages.CostType.CASH:
                                // Each total is only applied when the reply marks it as specified.
                                // Coin also updates the player's maximum gained coin.
                                if(repl.remain_totalSpecified == true)
                                    UserManager.instance.InsertGoods(RewardType.CASH, repl.remain_total);
                                break;
                            case blame_messages.CostType.COIN:
                                if (repl.remain_totalSpecified == true)
                                    UserManager.instance.InsertGoods(RewardType.COIN, repl.remain_total);

                                if(repl.max_gain_totalSpecified == true)
                                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_MaxGainCoin = repl.max_gain_total;
                                break;
                        }
                    }
                    break;
                case ErrorCode.NOT_EXISTED:
                    // NOT_EXISTED shows nothing.
                    break;
                default:
                    {
                        string strMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                        PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"]);
                    }
                    break;
            }

            if (InGameManager.instance.m_uiShop != null)
            {
                InGameManager.instance.m_uiShop.SendSpendTapjoyFreeGem();
            }
        }

        /// <summary>
        /// A negative value spends and a positive value adds. The value is truncated to int. A
        /// shortage is checked only for negative values: with 100 cash, a value of -150 gives
        /// CASH_SHORTAGE and -30 leaves 70. Cost types other than CASH and COIN change nothing, but
        /// still return SUCCESS with totals of 0 and save the account.
        /// </summary>
        UseGoodsRepl OnUseGoods(UseGoodsReq pRequest)
        {
            UseGoodsRepl repl = new UseGoodsRepl();
            DsAccount ptAccount = m_kSchema.Account_Fetch();
            DsCharacter ptCharacter = ptAccount.GetCharacter(ptAccount.GetCurrentCharacter());

            UseGoodsReq req = pRequest;
            CostType costType = req.cost_type;
            int nValue = (int)req.value;
            int nRemain = 0;
            int nRemainMax = 0;

            switch (costType)
            {
                case CostType.CASH:
                    {
                        if (nValue < 0 && ptAccount.GetCash() + nValue < 0)
                        {
                            repl.error_code = ErrorCode.CASH_SHORTAGE;
                            return repl;
                        }

                        nRemain = (int)ptAccount.GetCash() + nValue;

                        // The clamp keeps stored cash at 0 or more. Coin has no clamp, relying
                        // only on the shortage check above.
                        if (nRemain < 0)
                        {
                            nRemain = 0;
                        }

                        ptAccount.SetCash(nRemain);
                        nRemain = (int)ptAccount.GetCash();
                    }
                    break;
                case CostType.COIN:
                    {
                        if (nValue < 0 && ptCharacter.GetCoin() + nValue < 0)
                        {
                            repl.error_code = ErrorCode.COIN_SHORTAGE;
                            return repl;
                        }

                        nRemain = nValue + (int)ptCharacter.GetCoin();
                        ptCharacter.SetCoin(nRemain);

                        nRemain = (int)ptCharacter.GetCoin();

                        // Only gains raise the lifetime maximum of gained coin. Spending never
                        // lowers it, and its current value is always returned.
                        if (nValue > 0)
                        {
                            nRemainMax = nValue + (int)ptCharacter.GetMaxGainCoin();
                            ptCharacter.SetMaxGainCoin(nRemainMax);
                        }

                        nRemainMax = (int)ptCharacter.GetMaxGainCoin();
                    }
                    break;
            }

            repl.set_cost_type(costType);
            repl.set_remain_total(nRemain);
            repl.set_max_gain_total(nRemainMax);
            repl.error_code = ErrorCode.SUCCESS;

            LocalDBManager.instance.SaveAccount(ptAccount);

            return repl;
        }

        /// <summary>
        /// Applies periodic status from the heartbeat reply. Codes other than SUCCESS are ignored
        /// without any message.
        /// </summary>
        public void SendHeartBeatReq()
        {
            HeartBeatReq request = new HeartBeatReq();
            HeartBeatRepl repl = null;
            repl = OnHeartBeat(request);

            switch (repl.error_code)
            {
                case ErrorCode.SUCCESS:
                    {
                        if(repl.attend_newSpecified == true)
                        {
                            // A new attendance triggers a daily-mission sync through the
                            // NetworkManager's sender.
                            if(repl.attend_new == true)
                            {
                                NetworkManager.instance.networkSender.SendSyncDailyMissionsReq();
                            }
                        }

                        // Attendance infos are applied only when the list is non-null and
                        // non-empty, so an empty list leaves the stored infos untouched.
                        if (repl.attend_infos != null && repl.attend_infos.Count > 0)
                        {
                            UserManager.instance.SetAttendInfos(repl.attend_infos, true);
                        }

                        if (repl.rebirthdg_enter_countSpecified == true)
                        {
                            // Each dungeon's entry count and entered flag are updated together,
                            // and only when the count is marked as specified.
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountRebirthDG = (int)repl.rebirthdg_enter_count;
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredRebirthDG = repl.has_entered_rebirth_dungeon;
                        }

                        if (repl.enchantdg_enter_countSpecified == true)
                        {
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountEnchantDG = (int)repl.enchantdg_enter_count;
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredEnchantDG = repl.has_entered_enchant_dungeon;
                        }
                    }
                    break;
            }
        }
    }
}
