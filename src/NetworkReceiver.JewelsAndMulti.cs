/*
 * Handles server replies for crafting, jewel equip and unequip, item socket changes, multiplayer
 * parties, object placement and raid NPC control, turning each reply into updates of the shared
 * singleton managers and the UI. Every handler follows the same path: it casts the body to a
 * FunMessage, extracts the typed reply with FunapiMessage.GetMessage for the expected MessageType,
 * and returns silently when that yields null. Most handlers then branch on error_code, showing a
 * localized or fixed popup on failure. The broadcast handlers instead act on the payload directly.
 * Party and raid state lives in RaidManager and PlayerManager, which several handlers read and
 * write.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using Fun;
using MessageType = Fun.MessageType;
using fun_message = funapi.network.fun_message;
using fun_deque = System.Collections.Generic.Queue<funapi.network.fun_message.FunMessage>;


using blame_messages;
using LitJson;

public partial class NetworkReceiver
{
    #region Item

    /// <summary>
    /// On failure, shows the generic wrong-request popup. On success, hands the whole reply to
    /// ItemProductionManager only when it carries the produced item; otherwise it shows a fallback
    /// popup.
    /// </summary>
    public void ReceiveMakeItem(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        // A null result means the message did not yield a reply of the expected type, so there is
        // nothing to apply and no popup is shown.
        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kMakeItemRepl);

        if (message == null)
        {
            return;
        }

        MakeItemRepl repl = message as MakeItemRepl;

        if (repl.error_code != ErrorCode.kOk)
        {
            // Enum concatenation appends the error code's name, so the popup reads as the
            // localized text, a line break, then a name such as kNotEnoughCash.
            string errorMessage = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
            PopupManager.instance.ShowPopupOneButton(errorMessage, CDataManager.m_LocalText["ok"]);
        }
        else
        {
            if(repl.Getitem != null) {
                ItemProductionManager.instance.ReceiveMakeItem(repl);
            } else {
                // The fallback popup text starts with the runtime type name of the reply, so it
                // identifies which reply arrived without item data.
                PopupManager.instance.ShowPopupOneButton(repl.GetType().ToString() + "\nItem정보 없음", CDataManager.m_LocalText["ok"]);
            }
        }
    }

    /// <summary>
    /// On kOk it parses the returned item and applies any pending jewel swap from the change-jewel
    /// popup. It then refreshes the first open view showing that item, checking the item popup,
    /// then the compare popup, then the character info panel. Last it refreshes the inventory,
    /// shows a confirmation and plays the equip sound. kInvalidItemType is ignored with no popup,
    /// and every other code shows the wrong-request popup.
    /// </summary>
    public void ReceiveEquipJewel(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kEquipJewelRepl);

        if (message == null)
        {
            return;
        }

        EquipJewelRepl repl = message as EquipJewelRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    if (repl.iteminfo != null) {
                        // The parsed item's m_lServerUniqueId is what the popup branches below
                        // compare against to decide which view shows this item.
                        ItemData inven_item = NetworkManager.instance.ParseItemInfo(repl.iteminfo);

                        // 보석틀에서 보석 장착 -> 인벤토리
                        // 기존 장착된 보석 -> 인벤토리
                        if(InGameManager.instance.m_uiInven.m_ChangeJewelPopup != null && InGameManager.instance.m_uiInven.m_ChangeJewelPopup.GetActiveChangeJewelPopup())
                        {
                            // The selected jewel and slot index are read from the change-jewel
                            // popup while it is still active. Only after EquipJewel uses them is
                            // the popup hidden on the next line.
                            InGameItemManager.instance.EquipJewel(inven_item, InGameManager.instance.m_uiInven.m_ChangeJewelPopup.m_SelectedJewel, InGameManager.instance.m_uiInven.m_ChangeJewelPopup.m_nSelectedIndex);
                            InGameManager.instance.m_uiInven.m_ChangeJewelPopup.SetActiveChangeJewelPopup(false);
                        }

                        UI_ItemPopup ui_item_popup = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;
                        UI_Inventory_Compare ui_item_comp = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare) as UI_Inventory_Compare;

                        // item popup
                        
                        if (ui_item_popup != null && ui_item_popup.selectedItem.m_lServerUniqueId == inven_item.m_lServerUniqueId)
                        {
                            // The stale inventory entry is replaced by the parsed item. The popup
                            // is then re-initialized with the button options and compare mode
                            // captured just before, so it keeps its layout.
                            InventoryManager.instance.ReplaceItem(ui_item_popup.selectedItem, inven_item);

                            UI_Inventory_ItemPopup.eBUTTON[] option = ui_item_popup.buttonsOption;
                            UI_Inventory_ItemPopup.eCOMPARE compare = ui_item_popup.compare;

                            ui_item_popup.Init(inven_item, option, compare);
                        }

                        // compare popup
                        else if (ui_item_comp != null && ui_item_comp.selectedItem.m_lServerUniqueId == inven_item.m_lServerUniqueId)
                        {
                            InventoryManager.instance.ReplaceItem(ui_item_comp.selectedItem, inven_item);
                            // SetUIComponent's return value replaces the local reference, and Init
                            // is called on that returned component rather than on the one fetched
                            // earlier.
                            ui_item_comp = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare) as UI_Inventory_Compare;
                            ui_item_comp.Init(inven_item);
                        }

                        // character info
                        else if(InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo != null && InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.gameObject.activeSelf)
                        {
                            // Unlike the two popup branches, no unique-id match is checked here.
                            // Whatever item the panel has selected is replaced, provided one
                            // exists.
                            ItemData selectedItemData = InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.GetSelectedItem();
                            if(selectedItemData != null)
                            {
                                InventoryManager.instance.ReplaceItem(selectedItemData, inven_item);
                                InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.RefreshItemInfo(inven_item);
                            }
                            
                        }

                        // These refreshes run after whichever view branch matched, including when
                        // none did, but only on the kOk path with item data.
                        InGameManager.instance.m_uiInven.RefreshEquipments();
                        InGameManager.instance.m_uiInven.Refresh();

                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["item_equiped"], CDataManager.m_LocalText["ok"]);
                        SoundManager.instance.PlayFx("Button_Inven_Equip", Vector3.zero);
                    } else {
                        PopupManager.instance.ShowPopupOneButton(repl.GetType().ToString() + "\nItem정보 없음.", CDataManager.m_LocalText["ok"]);
                    }

                    break;
                }
            // This code is swallowed: no popup, no refresh and no inventory change.
            case ErrorCode.kInvalidItemType:
                break;
            default:
                {
                    string errorMessage = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                    PopupManager.instance.ShowPopupOneButton(errorMessage, CDataManager.m_LocalText["ok"]);

                    break;
                }
        }
    }

    /// <summary>
    /// On kOk the fixed success popup appears before any parsing. Then the view showing the
    /// returned item is updated in the same popup, compare, character-info order as when equipping.
    /// The inventory refresh runs even if the reply has no item info.
    /// </summary>
    public void ReceiveUnEquipJewel(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kUnEquipJewelRepl);

        if (message == null)
        {
            return;
        }

        UnEquipJewelRepl repl = message as UnEquipJewelRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    PopupManager.instance.ShowPopupOneButton("해제 되었습니다", CDataManager.m_LocalText["ok"]);

                    UI_ItemPopup ui_item_popup = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;
                    UI_Inventory_Compare ui_item_comp = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare) as UI_Inventory_Compare;
                    // ui reset!

                    if (repl.iteminfo != null)
                    {
                        ItemData slot_item = NetworkManager.instance.ParseItemInfo(repl.iteminfo);
                        // item popup
                        if (ui_item_popup != null && ui_item_popup.selectedItem.m_lServerUniqueId == slot_item.m_lServerUniqueId)
                        {
                            UI_Inventory_ItemPopup.eBUTTON[] option = ui_item_popup.buttonsOption;
                            UI_Inventory_ItemPopup.eCOMPARE compare = ui_item_popup.compare;
                            
                            //unequip JEWEL
                            InGameItemManager.instance.UnEquipJewel(ui_item_popup.selectedItem, (int)repl.slot);

                            // ReplaceItemByUID two lines down receives the selectedItem of the
                            // component returned here after Init, not the reference compared
                            // above.
                            ui_item_popup = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;
                            ui_item_popup.Init(slot_item, option, compare);
                            InventoryManager.instance.ReplaceItemByUID(ui_item_popup.selectedItem, slot_item);
                        }

                        // compare popup
                        else if (ui_item_comp != null && ui_item_comp.selectedItem.m_lServerUniqueId == slot_item.m_lServerUniqueId)
                        {
                            // Same order as the item popup branch, except this branch swaps the
                            // inventory entry with ReplaceItem instead of the by-UID variant.
                            InGameItemManager.instance.UnEquipJewel(ui_item_comp.selectedItem, (int)repl.slot);

                            ui_item_comp = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare) as UI_Inventory_Compare;
                            ui_item_comp.Init(slot_item);
                            InventoryManager.instance.ReplaceItem(ui_item_comp.selectedItem, slot_item);
                        }

                        // character info
                        else if(InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo != null && InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.gameObject.activeSelf)
                        {
                            ItemData selectedItemData = InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.GetSelectedItem();
                            if(selectedItemData != null)
                            {
                                InventoryManager.instance.ReplaceItem(selectedItemData, slot_item);
                                InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.RefreshItemInfo(slot_item);
                            }
                        }
                    }
                    InGameManager.instance.m_uiInven.RefreshEquipments();
                    InGameManager.instance.m_uiInven.Refresh();
                    break;
                }
            case ErrorCode.kInvalidItemType:
                break;
            default:
                {
                    string errorMessage = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                    PopupManager.instance.ShowPopupOneButton(errorMessage, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }

    #endregion

    #region item_socket

    /// <summary>
    /// On kOk it parses the changed item and drives the socket-change UI in order: swap the
    /// inventory item, rebuild the jewel socket info, set the result and show the result panel. The
    /// cash balance is updated only if the reply includes it. Three known failures map to specific
    /// localized popups, and any other code gets the wrong-request popup.
    /// </summary>
    public void ReceiveChangeItemSocket(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        object message = Fun.FunapiMessage.GetMessage(msg, MessageType.kChangeItemSocketRepl);

        if (message == null)
            return;

        ChangeItemSocketRepl repl = message as ChangeItemSocketRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    ItemData item = NetworkManager.instance.ParseItemInfo(repl.item);

                    InGameManager.instance.m_uiInven.m_ChangeItemSocket.ChangeInvenItem(item);
                    InGameManager.instance.m_uiInven.m_ChangeItemSocket.Init_ItemJewelSocketInfo(item, true);
                    InGameManager.instance.m_uiInven.m_ChangeItemSocket.SetChangeResult(item);
                    InGameManager.instance.m_uiInven.m_ChangeItemSocket.SetActiveResultUI(true);

                    // The Specified flag marks whether remain_cash was sent. When it is false, the
                    // cash balance is left as it was.
                    if (repl.remain_cashSpecified == true)
                        UserManager.instance.InsertGoods(RewardType.CASH, repl.remain_cash);
                    
                    break;
                }
            case ErrorCode.kNotEnoughCash:
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"]);
                    break;
                }
            case ErrorCode.kNotFoundItem:
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_exist_item"], CDataManager.m_LocalText["ok"]);
                    break;
                }
            case ErrorCode.kForbiddenItemSocketChangeMaxCount:
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["change_warn_maxcount"], CDataManager.m_LocalText["ok"]);
                    break;
                }
            default:
                {
                    string errorMessage = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                    PopupManager.instance.ShowPopupOneButton(errorMessage, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }

    /// <summary>
    /// Mirrors the socket-change handler but without the result panel. It swaps the item, rebuilds
    /// socket info, applies the reported enchant stone balance if present, and then confirms with a
    /// popup.
    /// </summary>
    public void ReceiveInitItemSocketChangeCount(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        object message = Fun.FunapiMessage.GetMessage(msg, MessageType.kInitItemSocketChangeCountRepl);

        if (message == null)
            return;

        InitItemSocketChangeCountRepl repl = message as InitItemSocketChangeCountRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    ItemData item = NetworkManager.instance.ParseItemInfo(repl.item);

                    InGameManager.instance.m_uiInven.m_ChangeItemSocket.ChangeInvenItem(item);
                    InGameManager.instance.m_uiInven.m_ChangeItemSocket.Init_ItemJewelSocketInfo(item, true);

                    // The remaining enchant stones go to the local player's entry at
                    // MYPLAYER_INDEX, and only when the reply carries the field.
                    if (repl.remain_enchant_stoneSpecified == true)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertEnchantStone(repl.remain_enchant_stone);

                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["msg_init_itemsocket_count"], CDataManager.m_LocalText["ok"]);

                    break;
                }
            case ErrorCode.kNotEnoughEnchantStone:
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_enchant_stone"], CDataManager.m_LocalText["ok"]);
                    break;
                }
            default:
                {
                    string errorMessage = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
                    PopupManager.instance.ShowPopupOneButton(errorMessage, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }   
    }
    #endregion

    #region Multi

    /// <summary>
    /// On kOk it records the local player's name as the raid master. On kNotEnoughAp it opens the
    /// stamina shop prompt. Any other code falls through the switch with no popup.
    /// </summary>
    public void ReceiveCreateMultiMode(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kCreateMultiRepl);

        if (message == null)
            return;

        CreateMultiRepl repl = message as CreateMultiRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    RaidManager.instance.m_MasterRaidName = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName;
                }
                break;
            case ErrorCode.kNotEnoughAp:
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA);
                }
                break;
        }
    }


    /// <summary>
    /// Acts in one of two modes. If the broadcast lists new members, each is registered at its
    /// reported position, and then in PVP every filled party slot other than the local player is
    /// loaded or has its items updated. If no new members are listed, the broadcast is treated as
    /// departures, and the named players' objects are hidden.
    /// </summary>
    public void ReceiveBroadCastUpdateMultiPartyRepl(string strMessageType, object body)
    {
        // -1 matches the not-found value of GetPlayerIndexByName, which is checked below.
        int iPlayerIndex = -1;
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kBroadCastUpdateMultiPartyRepl);

        if (message == null)
            return;

        BroadCastUpdateMultiPartyRepl repl = message as BroadCastUpdateMultiPartyRepl;

        for (int i = 0; i < repl.new_members.Count; ++i)
        {
            // Members are registered first so that the scan of m_PartyMemberList below sees this
            // broadcast's additions.
            NetworkManager.instance.GetRaidMemberInfo(repl.new_members[i], (int)repl.new_members[i].position);
        }

        // Starts at 0 and becomes 1 the first time an unknown name is met. It is only ever passed
        // to LoadPlayerInfo, where its value is always 1.
        int isNewMemeber = 0;

        if (repl.new_members.Count > 0)
        {
            for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
            {
                // A slot qualifies only when it has a name, is not the local player, and the
                // selected mode is PVP. In any other mode the loop runs without effect.
                if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName != null
                    && (!PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName.Equals(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName)
                    && RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP))
                {
                    iPlayerIndex = PlayerManager.instance.GetPlayerIndexByName(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName);
                    if (iPlayerIndex == -1)
                    {
                        isNewMemeber = 1;
                        // A name with no existing player entry gets a full load. A known name only
                        // has its current items refreshed on the next branch, using the found
                        // index.
                        PlayerManager.instance.LoadPlayerInfo(RaidManager.instance.m_PartyMemberList[i].rMemInfo, isNewMemeber);
                    }
                    else
                    {
                        PlayerManager.instance.SetPlayerCurItems(RaidManager.instance.m_PartyMemberList[i].rMemInfo, iPlayerIndex);
                    }
                }
            }
        }
        else
        {
            // Names are copied into m_DeletedMembers at matching indices. This requires that array
            // to have at least as many slots as the broadcast has names, e.g. 3 names fill slots 0
            // to 2.
            for (int i = 0; i < repl.deleted_member_name.Count; i++)
            {
                RaidManager.instance.m_DeletedMembers[i] = repl.deleted_member_name[i];
            }

            // The whole array is scanned, and null slots are skipped. Only names that resolve to a
            // player index and have a scene object are acted on.
            for (int i = 0; i < RaidManager.instance.m_DeletedMembers.Length; i++)
            {
                if (RaidManager.instance.m_DeletedMembers[i] != null)
                {
                    int deletedPlayerIndex = PlayerManager.instance.GetPlayerIndexByName(RaidManager.instance.m_DeletedMembers[i]);
                    if (deletedPlayerIndex != -1)
                    {
                        if (PlayerManager.instance.m_PlayerInfo[deletedPlayerIndex].playerObj != null)
                        {
                            // Departed players are only deactivated here. Their m_PlayerInfo
                            // entries stay in the list.
                            PlayerManager.instance.m_PlayerInfo[deletedPlayerIndex].playerObj.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    #endregion


    #region 기타

    /// <summary>
    /// On kOk it destroys the loaded effect resources. On kNotEnoughAp the point type follows the
    /// current game mode: raid uses AP, PVP uses CP and free-fight uses LP, all with the stamina
    /// shop, and any other mode gets a fixed popup. Every other code gets a fixed cannot-start
    /// popup.
    /// </summary>
    public void ReceiveStartMulti(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kStartMultiRepl);

        if (message == null)
            return;

        StartMultiRepl repl = message as StartMultiRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    EffectResourcesManager.instance.Destroy();
                    break;
                }
            case ErrorCode.kNotEnoughAp:
                {
                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                    {
                        ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA);
                    }
                    else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
                    {
                        ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eCP, ShopData.eSHOP_TYPE.STAMINA);
                    }
                    else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
                    {
                        ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eLP, ShopData.eSHOP_TYPE.STAMINA);
                    }
                    else
                    {
                        PopupManager.instance.ShowPopupOneButton("POINT가 부족합니다.", CDataManager.m_LocalText["ok"]);
                    }
                    break;
                }
            default:
                PopupManager.instance.ShowPopupOneButton("레이드를 시작 할수 없습니다", CDataManager.m_LocalText["ok"]);
                break;
        }

    }

    /// <summary>
    /// Uses the same mode-to-point mapping as ReceiveStartMulti for kNotEnoughAp. kNotFoundParty
    /// gets a fixed popup. kOk and any unlisted code do nothing.
    /// </summary>
    public void ReceiveJoinMulti(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kJoinMultiRepl);

        if (message == null)
            return;

        JoinMultiRepl repl = message as JoinMultiRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                break;
            case ErrorCode.kNotFoundParty:
                PopupManager.instance.ShowPopupOneButton("레이드에 입장 할수 없습니다", CDataManager.m_LocalText["ok"]);
                break;
            case ErrorCode.kNotEnoughAp:

                if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA);
                }
                else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eCP, ShopData.eSHOP_TYPE.STAMINA);
                }
                else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eLP, ShopData.eSHOP_TYPE.STAMINA);
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton("POINT가 부족합니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    /// <summary>
    /// Logs the message type, marks the client online, and copies each player character's id, name,
    /// HP, stance and start position into RaidManager.m_RaidPcInfo by index. In PVP it first clears
    /// NPC lists and sets the map creation type to in-game. Afterwards it resolves the map's event
    /// trigger and scene file from the dungeon and switches the main flow to in-game.
    /// </summary>
    public void ReceiveBroadCastPutObjectRepl(string strMessageType, object body)
    {
        Debug.Log(strMessageType);

        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kBroadcastPutObjectsRepl);

        if (message == null)
            return;

        // The offline flag is cleared as soon as a valid reply arrives, before any mode check, so
        // it applies in every mode.
        InGameManager.instance.m_bOffLine = false;

        BroadcastPutObjectsRepl repl = message as BroadcastPutObjectsRepl;

        if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP)
        {
            NpcManager.instance.ClearLists();
            SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        }

        // Entry i of m_RaidPcInfo takes pcs[i], so that array must hold at least pcs.Count
        // entries. Entries past the count keep whatever they held before.
        for (int i = 0; i < repl.pcs.Count; i++)
        {
            RaidManager.instance.m_RaidPcInfo[i].id = repl.pcs[i].object_id;
            RaidManager.instance.m_RaidPcInfo[i].name = repl.pcs[i].name;
            RaidManager.instance.m_RaidPcInfo[i].iHP = repl.pcs[i].hp;
            RaidManager.instance.m_RaidPcInfo[i].imax_hp = repl.pcs[i].max_hp;
            // The stance is stored one lower than the server value, so a server stance of 1 is
            // kept as 0.
            RaidManager.instance.m_RaidPcInfo[i].istance = repl.pcs[i].stance - 1;
            RaidManager.instance.m_RaidPcInfo[i].iStartPos = new Vector3(repl.pcs[i].start_pos.x, repl.pcs[i].start_pos.y, repl.pcs[i].start_pos.z);
        }

        if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP)
        {
            // The dungeon id, cast to uint, keys dyMapDataSequenceIndex. The resulting sequence
            // index feeds both the event trigger and the scene name lookups, which must be set
            // before the flow change on the following lines.
            SpawnDataManager.instance.EventTriggerIndex = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX(CDataManager.dyMapDataSequenceIndex[(uint)RaidManager.instance.dungeonID]);
            MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)RaidManager.instance.dungeonID]);
            LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
        }
    }

    /// <summary>
    /// On kOk it tears down every player entry except the first and resets the selected game mode
    /// to none. Any other code shows the raw error code name in a popup.
    /// </summary>
    public void ReceiveExitMultiRepl(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kExitMultiRepl);

        if (message == null)
            return;

        ExitMultiRepl repl = message as ExitMultiRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    // Iterates from the end down to index 1, so RemoveAt never shifts an entry not
                    // yet visited and index 0 is kept. With 4 entries, it removes 3, 2 and 1,
                    // leaving one.
                    for (int i = PlayerManager.instance.m_PlayerInfo.Count - 1; i >= 1; i--)
                    {
                        if (PlayerManager.instance.m_PlayerInfo[i].playerObj != null)
                        {
                            // For entries with a scene object, the in-game object id is reset to
                            // -1, the object is hidden and the name is nulled before removal.
                            // Entries without an object are removed directly.
                            PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_IngameObjectID = -1;
                            PlayerManager.instance.m_PlayerInfo[i].playerObj.SetActive(false);
                            PlayerManager.instance.m_PlayerInfo[i].strName = null;
                        }
                        PlayerManager.instance.m_PlayerInfo.RemoveAt(i);
                    }

                    SceneManager.instance.SetSelectedGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
                    break;
                }
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                    break;
                }
        }

    }

    /// <summary>
    /// The reply is extracted, but every error code, including kOk, leads to no action.
    /// </summary>
    public void ReceiveChangePublicRepl(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kChangePublicRepl);

        if (message == null)
            return;

        ChangePublicRepl repl = message as ChangePublicRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the public or private flag only while the scene state is RaidLobby and the current
    /// scene is a UI_RaidLobby. Otherwise m_bPublicRaid is left unchanged. The flag is written
    /// before SetPublic is called.
    /// </summary>
    public void ReceiveBroadcastChangePublicRepl(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kBroadCastChangePublicRepl);

        if (message == null)
            return;

        BroadCastChangePublicRepl repl = message as BroadCastChangePublicRepl;

        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.RaidLobby)
        {
            UI_RaidLobby scene = SceneManager.instance.GetCurrentScene() as UI_RaidLobby;
            if (scene != null)
            {
                RaidManager.instance.m_bPublicRaid = repl.is_public;
                scene.SetPublic();
            }
        }
    }
    #endregion

    #region  time control

    /// <summary>
    /// On kOk in raid mode, the client becomes host only when order_name equals the local player's
    /// name. In that case it applies each NPC pattern; otherwise it clears host play. Outside raid
    /// mode kOk changes nothing. Any error code shows a fixed popup.
    /// </summary>
    public void ReceiveNpcControllerRepl(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kNpcControllerRepl);

        if (message == null)
            return;

        NpcControllerRepl repl = message as NpcControllerRepl;

        switch (repl.error_code)
        {
            case ErrorCode.kOk:
                {
                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                    {
                        if (repl.order_name.Equals(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName))
                        {
                            InGameManager.instance.m_bHostPlay = true;

                            for (int i = 0; i < repl.patterns.Count; ++i)
                            {
                                // Patterns without an object id are skipped, as are ids that
                                // FindCharacterBase does not resolve.
                                if (repl.patterns[i].obj_idSpecified)
                                {
                                    CharacterBase npcCharbase = InGameManager.instance.FindCharacterBase(repl.patterns[i].obj_id);
                                    if (npcCharbase != null)
                                    {
                                        // A direct cast is used, so the character found for obj_id
                                        // is expected to carry an NpcAI.
                                        NpcAI npcAi = (NpcAI)npcCharbase.m_CharAi;

                                        // A page_index of 0 means no jump. Otherwise the page is
                                        // set before the action nodes, and the NPC is then marked
                                        // as driven by the network.
                                        if (npcAi.m_NpcAI_Pattern != null && repl.patterns[i].page_index > 0)
                                        {
                                            npcAi.m_NpcAI_Pattern.JumpToPage(repl.patterns[i].page_index);
                                            npcAi.m_NpcAI_Pattern.JumptoAction(repl.patterns[i].nodes);
                                            npcAi.m_bNpcNetworkController = true;
                                        }

                                        // Battle start is independent of the page jump. Any
                                        // battle_status above 0 begins battle even when no pattern
                                        // page was applied.
                                        if (repl.patterns[i].battle_status > 0)
                                        {
                                            npcAi.BattleBegin();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            InGameManager.instance.m_bHostPlay = false;
                        }
                    }
                    break;
                }
            default:
                PopupManager.instance.ShowPopupOneButton("레이드 실행이 올바르지 않습니다", CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Reacts to the boss status with no error_code check. FURY and RAGE both trigger FuryBossFury,
    /// BROKEN triggers BrokenBossFury, and any other status is ignored.
    /// </summary>
    public void ReceiveBroadcastNpcFury(string strMessageType, object body)
    {
        fun_message.FunMessage msg = body as fun_message.FunMessage;

        var message = Fun.FunapiMessage.GetMessage(msg, MessageType.kBroadCastNpcFuryRepl);

        if (message == null)
            return;

        BroadCastNpcFuryRepl repl = message as BroadCastNpcFuryRepl;

        switch (repl.boss_status)
        {
            case RaidBossStatus.FURY:
            case RaidBossStatus.RAGE:
                RaidManager.instance.FuryBossFury();
                break;
            case RaidBossStatus.BROKEN:
                RaidManager.instance.BrokenBossFury();
                break;
        }
    }

    #endregion
}
