/*
 * Handles server replies and broadcasts for PvP ticket charging, daily and boss dungeons, currency
 * and mail pushes, hot time, maintenance, daily missions, skills and item operations, and writes
 * each payload into the client's singleton managers and UI. Each handler casts the body to
 * FunMessage, pulls the typed payload out with Fun.FunapiMessage.GetMessage and returns early when
 * that yields null. Request replies then branch on error_code. Success branches update shared
 * state such as PlayerManager's player info, InventoryManager's lists, UserManager goods and
 * InGameManager's mailbox flags, then refresh the affected UI. Error codes without their own case
 * fall through to a popup built from the localized wrong_request text and the code's name.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

using funapi.network.fun_message;
using SOLVITIX;

public partial class NetworkReceiver
{
    /// <summary>
    /// Applies the server's answer about the 4v4 PvP ticket recharge timer to PlayerManager and,
    /// when the PvP lobby UI exists, to its ticket display.
    /// </summary>
    public void Receive4v4PvpCheckTicketTime(string strMessageType, object body)
    {
        // The as cast leaves msg null instead of throwing if body is some other type.
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.CHECK_4V4_PVP_TICKET_TIME_REPL);

        // With no payload there is nothing to apply, so every piece of state stays as it was.
        if (obj == null)
            return;

        // The cast assumes GetMessage returned this reply type; any other type leaves the variable
        // null.
        blame_messages.Check4v4PvpTicketTimeRepl check4v4PvpTicketTimeRepl = obj as blame_messages.Check4v4PvpTicketTimeRepl;

        switch (check4v4PvpTicketTimeRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // The outer check skips the whole success branch when finish_charge was not
                    // sent, so such a reply changes no charging state.
                    if (check4v4PvpTicketTimeRepl.finish_chargeSpecified)
                    {
                        // When the recharge has finished, the charging flag and both times are
                        // reset, so later reads see no charge in progress.
                        if (check4v4PvpTicketTimeRepl.finish_charge == true)
                        {
                            PlayerManager.instance.m_bStartPvpTicketCharge = false;
                            PlayerManager.instance.m_FinishPvpTicketChargeTime = 0;
                            PlayerManager.instance.m_RemainPvpTicketChargeTime = 0;

                            // The ticket count is overwritten only when the server sent it;
                            // otherwise the previous count stays.
                            if (check4v4PvpTicketTimeRepl.remain_pvp_ticketSpecified == true)
                                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket = check4v4PvpTicketTimeRepl.remain_pvp_ticket;

                            // The lobby UI may not exist when this reply arrives, so it is
                            // refreshed only if present, with the charging time refreshed before
                            // the ticket count.
                            if (InGameManager.instance.m_uiPvpLobby != null)
                            {
                                InGameManager.instance.m_uiPvpLobby.SetTicketChargingTime();
                                InGameManager.instance.m_uiPvpLobby.RefreshTicketCount();
                            }
                        }
                        else
                        {
                            // While charging continues, the flag is raised only together with a
                            // finish time from this reply, so this path never sets the flag
                            // without also storing the time.
                            if (check4v4PvpTicketTimeRepl.ticket_charge_finish_timeSpecified == true)
                            {
                                PlayerManager.instance.m_bStartPvpTicketCharge = true;
                                PlayerManager.instance.m_FinishPvpTicketChargeTime = check4v4PvpTicketTimeRepl.ticket_charge_finish_time;
                            }
                        }
                    }
                }
                break;
            // Throttled requests are ignored, with no popup and no state change.
            case blame_messages.ErrorCode.REQUEST_TOO_FREQUENTLY:
                {
                }
                break;
            default:
                {
                    // Concatenating the enum appends its name, or its number if the value is
                    // undefined, after a newline below the localized text.
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + check4v4PvpTicketTimeRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 304 = ENTER_DAILY_DUNGEON_REPL
    /// </summary>
    public void ReceiveEnterDailyDungeon(string strMessageType, object body)
    {
        // The loading indicator is removed before the payload check, so it disappears even when
        // the reply carries no payload; the other handlers that start with this call behave the
        // same way.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.ENTER_DAILY_DUNGEON_REPL);

        if (obj == null)
            return;

        blame_messages.EnterDailyDungeonRepl enterDailyDungeonRepl = obj as blame_messages.EnterDailyDungeonRepl;

        switch (enterDailyDungeonRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // remain_cash is handed to InsertGoods only when sent; the move into the
                    // dungeon goes ahead either way.
                    if (enterDailyDungeonRepl.remain_cashSpecified)
                    {
                        UserManager.instance.InsertGoods(blame_messages.RewardType.CASH, enterDailyDungeonRepl.remain_cash);
                    }
                    // m_uiDungeonsLobby is used without a null check, so it must exist whenever
                    // this reply succeeds.
                    InGameManager.instance.m_uiDungeonsLobby.SetGotoDungeon();

                }
                break;
            // A cost shortfall shows the localized not_enough_gem text instead of the generic
            // error.
            case blame_messages.ErrorCode.NOT_ENOUGH_COST:
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], null);
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + enterDailyDungeonRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 312 = CLEAR_DAILY_DUNGEON_REPL
    /// </summary>
    public void ReceiveClearDailyDungeon(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.CLEAR_DAILY_DUNGEON_REPL);

        if (obj == null)
            return;

        blame_messages.ClearDailyDungeonRepl clearDailyDungeonRepl = obj as blame_messages.ClearDailyDungeonRepl;


        switch (clearDailyDungeonRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // SetUIComponent returns the component for the DailyDGClear screen, and the
                    // cast assumes it is a UI_DailyDGClear.
                    BaseUIComponent comp = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DailyDGClear);


                    UI_DailyDGClear dailyDGClear = (UI_DailyDGClear)comp;

                    // All other in-game UI is hidden before the reward data is filled in.
                    InGameManager.instance.SetActiveAllUI(false);

                    // Each reward is set only if its amount was sent. The resurrection reward
                    // carries the random box index, while the enchantment reward passes 0 in that
                    // position. If both fields arrive, both are set on the same screen.
                    if (clearDailyDungeonRepl.add_rebirth_stoneSpecified)
                    {
                        dailyDGClear.SetRewardInfo(blame_messages.DungeonType.RESURRECTION, (int)clearDailyDungeonRepl.randombox_index, (int)clearDailyDungeonRepl.add_rebirth_stone);
                    }

                    if (clearDailyDungeonRepl.add_enchant_stoneSpecified)
                    {
                        dailyDGClear.SetRewardInfo(blame_messages.DungeonType.ENCHANTMENT, 0, (int)clearDailyDungeonRepl.add_enchant_stone);
                    }

                    // Entry counters and entered flags are copied one field at a time as sent,
                    // with the counters narrowed to int.
                    if (clearDailyDungeonRepl.enter_count_rebirth_dungeonSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountRebirthDG = (int)clearDailyDungeonRepl.enter_count_rebirth_dungeon;

                    if (clearDailyDungeonRepl.has_entered_rebirth_dungeonSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredRebirthDG = clearDailyDungeonRepl.has_entered_rebirth_dungeon;

                    if (clearDailyDungeonRepl.enter_count_enchant_dungeonSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountEnchantDG = (int)clearDailyDungeonRepl.enter_count_enchant_dungeon;

                    if (clearDailyDungeonRepl.has_entered_enchant_dungeonSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredEnchantDG = clearDailyDungeonRepl.has_entered_enchant_dungeon;

                    // Only mailbox tabs 0 and 2 can change here, and tab 1 keeps its flag. The
                    // new-mail mark is refreshed afterwards whether or not either tab changed.
                    if (clearDailyDungeonRepl.mailbox_tab_new_0Specified)
                        InGameManager.instance.m_MailBoxTapNew[0] = clearDailyDungeonRepl.mailbox_tab_new_0;

                    if (clearDailyDungeonRepl.mailbox_tab_new_2Specified)
                        InGameManager.instance.m_MailBoxTapNew[2] = clearDailyDungeonRepl.mailbox_tab_new_2;

                    InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + clearDailyDungeonRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 340 = ENTER_BOSS_DUNGEON_REPL
    /// </summary>
    public void ReceiveEnterBossDungeon(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.ENTER_BOSS_DUNGEON_REPL);

        if (obj == null)
            return;

        blame_messages.EnterBossDungeonRepl enterBossDungeonRepl = obj as blame_messages.EnterBossDungeonRepl;

        switch (enterBossDungeonRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // The boss HP bar stops updating only when leaving from chapter mode.
                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
                    {
                        InGameManager.instance.m_uiBossHP.SetUpdateFlag(false);
                    }

                    // The camera is switched to target-lock and look view before the move is
                    // requested.
                    InGameManager.instance.m_MainCam.ChangeCameraMode(CameraManager.CAMERA_VIEW.eTARGETLOCK);
                    InGameManager.instance.m_MainCam.ChangeTargetLookViewMode();

                    // The fade step counter is cleared just before SetMoveToDungeons is called
                    // with boss mode, the BOSSDG selection and the fixed 20001 argument.
                    InGameManager.instance.m_fadeOutStep = 0;
                    InGameManager.instance.SetMoveToDungeons(SceneManager.eGAMEMODE.eMODE_BOSS, RaidManager.SelectedMode.BOSSDG, 20001);
                }
                break;
            case blame_messages.ErrorCode.NOT_ENOUGH_COST:
                {
                    // This case shows a fixed literal message rather than a
                    // CDataManager.m_LocalText lookup.
                    string strError = "티켓 갯수가 부족합니다.";
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + enterBossDungeonRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 342 = CLEAR_BOSS_DUNGEON_REPL
    /// </summary>
    public void ReceiveClearBossDungeon(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.CLEAR_BOSS_DUNGEON_REPL);

        if (obj == null)
            return;

        blame_messages.ClearBossDungeonRepl clearBossDungeonRepl = obj as blame_messages.ClearBossDungeonRepl;

        switch (clearBossDungeonRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // The boss dungeon ticket count goes through InsertTicketBossDG only when
                    // remain_ticket was sent.
                    if (clearBossDungeonRepl.remain_ticketSpecified == true)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertTicketBossDG(clearBossDungeonRepl.remain_ticket);

                    // The pause popup is hidden, and the result panel is filled from reward_infos
                    // before it is activated, so it appears with its data already set.
                    InGameManager.instance.m_uiBossDGHP.SetHidePausePopup();
                    InGameManager.instance.m_uiBossDGResult.SetResultInfo(clearBossDungeonRepl.reward_infos);
                    InGameManager.instance.m_uiBossDGResult.SetActiveGameObject(true);

                    // The local boss dungeon info is refreshed from the reply's boss_dungeon_info.
                    NpcManager.instance.RefreshDungeonBossInfo(clearBossDungeonRepl.boss_dungeon_info);

                    // Unlike the daily dungeon clear, all three mailbox flags are assigned without
                    // Specified checks, so whatever values the reply object holds replace the
                    // local ones.
                    InGameManager.instance.m_MailBoxTapNew[0] = clearBossDungeonRepl.mailbox_tab_new_0;
                    InGameManager.instance.m_MailBoxTapNew[1] = clearBossDungeonRepl.mailbox_tab_new_1;
                    InGameManager.instance.m_MailBoxTapNew[2] = clearBossDungeonRepl.mailbox_tab_new_2;

                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + clearBossDungeonRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    
    /// <summary>
    /// Returns the index of the first ranker whose name equals name, using an ordinal,
    /// case-sensitive comparison, or -1 when none matches or the list is empty. Example: with names
    /// A, B, B and name B, the result is 1.
    /// </summary>
    private int GetMyIndex(List<blame_messages.RankerInfo> info, string name)
    {
        for (int i = 0; i < info.Count; i++)
        {
            if (info[i].name.Equals(name))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Comparison for List.Sort that orders rankers from the highest floor to the lowest by calling
    /// y.CompareTo(x). With x.floor 10 and y.floor 7, 7.CompareTo(10) is negative, so x sorts
    /// first. Equal floors, or a null on either side, give 0.
    /// </summary>
    public int GetSortedByFloor(blame_messages.RankerInfo x, blame_messages.RankerInfo y)
    {
        int nResult = 0;
        if (x != null && y != null)
        {
            nResult = y.floor.CompareTo(x.floor);
            if (nResult == 0)
            {
                if (x.floor > y.floor)
                    return 1;
            }
        }
        return nResult;
    }
    /// <summary>
    /// Sorts RankGradeInfo in the same descending order, keyed on maxFloor instead of floor.
    /// </summary>
    public int GetSortedByFloor(CalleTix.RankGradeInfo x, CalleTix.RankGradeInfo y)
    {
        int nResult = 0;
        if (x != null && y != null)
        {
            nResult = y.maxFloor.CompareTo(x.maxFloor);
            if (nResult == 0)
            {
                if (x.maxFloor > y.maxFloor)
                    return 1;
            }
        }
        return nResult;
    }
    /// <summary>
    /// 276 = BROAD_CAST_REST_API_GOLD_REPL
    /// </summary>
    public void ReceiveBroadCastRestApiGoldRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.BROAD_CAST_REST_API_GOLD_REPL);

        if (obj == null)
            return;

        blame_messages.BroadCastRestApiGoldRepl broadCastRestApiGoldRepl = obj as blame_messages.BroadCastRestApiGoldRepl;

        // Gold is applied with SetGoods from add_gold, while the coin and cash broadcasts below
        // pass their total values to InsertGoods. Nothing changes unless add_gold was sent.
        if (broadCastRestApiGoldRepl.add_goldSpecified)
        {
            UserManager.instance.SetGoods(blame_messages.RewardType.GOLD, broadCastRestApiGoldRepl.add_gold);
        }
    }
    /// <summary>
    /// 277 = BROAD_CAST_REST_API_COIN_REPL
    /// </summary>
    public void ReceiveBroadCastRestApiCoinRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.BROAD_CAST_REST_API_COIN_REPL);

        if (obj == null)
            return;

        blame_messages.BroadCastRestApiCoinRepl broadCastRestApiCoinRepl = obj as blame_messages.BroadCastRestApiCoinRepl;

        // Coin changes only when total_coin was sent.
        if (broadCastRestApiCoinRepl.total_coinSpecified)
        {
            UserManager.instance.InsertGoods(blame_messages.RewardType.COIN, broadCastRestApiCoinRepl.total_coin);
        }
    }
    /// <summary>
    /// 278 = BROAD_CAST_REST_API_CASH_REPL
    /// </summary>
    public void ReceiveBroadCastRestApiCashRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.BROAD_CAST_REST_API_CASH_REPL);

        if (obj == null)
            return;

        blame_messages.BroadCastRestApiCashRepl broadCastRestApiCashRepl = obj as blame_messages.BroadCastRestApiCashRepl;

        // Cash changes only when total_cash was sent.
        if (broadCastRestApiCashRepl.total_cashSpecified)
        {
            UserManager.instance.InsertGoods(blame_messages.RewardType.CASH, broadCastRestApiCashRepl.total_cash);
        }
    }
    /// <summary>
    /// 298 = BROAD_CAST_REST_API_MAIL_REPL
    /// </summary>
    public void ReceiveBroadCastRestApiMailRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.BROAD_CAST_REST_API_MAIL_REPL);

        if (obj == null)
            return;

        blame_messages.BroadCastRestApiMailRepl broadCastRestApiMailRepl = obj as blame_messages.BroadCastRestApiMailRepl;

        // All three mailbox tab flags are replaced from the broadcast, and the in-game menu's
        // new-mail mark is refreshed afterwards.
        InGameManager.instance.m_MailBoxTapNew[0] = broadCastRestApiMailRepl.mailbox_tap_new_0;
        InGameManager.instance.m_MailBoxTapNew[1] = broadCastRestApiMailRepl.mailbox_tap_new_1;
        InGameManager.instance.m_MailBoxTapNew[2] = broadCastRestApiMailRepl.mailbox_tap_new_2;
        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
    }
    /// <summary>
    /// 334 = BROAD_CAST_HOT_TIME
    /// @brief 핫 타임 정보를 받는다.
    /// </summary>
    public void ReceiveBroadCastHotTime(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.BROAD_CAST_HOT_TIME);

        if (obj == null)
            return;

        blame_messages.BroadCastHotTimeRepl BroadCastHotTimeRepl = obj as blame_messages.BroadCastHotTimeRepl;

        // hottime_info is handed to PlayerManager.SetHotTime as received.
        PlayerManager.instance.SetHotTime(BroadCastHotTimeRepl.hottime_info);
    }
    /// <summary>
    /// 10000 = BROAD_CAST_MAINTENANCE
    /// </summary>
    public void ReceiveBroadCastMaintenance(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.BROAD_CAST_MAINTENANCE);

        if (obj == null)
            return;

        blame_messages.BroadCastMaintenanceRepl broadCastMaintenanceRepl = obj as blame_messages.BroadCastMaintenanceRepl;


        // This broadcast does not check an error code. The app-quit check starts first, then the
        // maintenance popup is shown and m_bPauseAll is raised.
        MainManager.instance.StartCheckQuitApp();

        InGameManager.instance.m_uiMainTenancePopup.SetActiveGameObject(true);

        InGameManager.instance.m_bPauseAll = true;
    }
    /// <summary>
    /// 249 = SYNC_DAILY_MISSIONS_REPL
    /// </summary>
    public void ReceiveSyncDailyMissionsRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.SYNC_DAILY_MISSIONS_REPL);

        if (obj == null)
            return;

        blame_messages.SyncDailyMissionsRepl syncDailyMissionsRepl = obj as blame_messages.SyncDailyMissionsRepl;

        switch (syncDailyMissionsRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // Success resets AdsMgr's daily state; nothing else in the reply is read.
                    AdsMgr.Instance.ResetDaily();
                }
                break;
            // MAINTENANCE is dropped without a popup.
            case blame_messages.ErrorCode.MAINTENANCE:
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + syncDailyMissionsRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 27 = UPGRADE_ITEM_REPL
    /// </summary>
    public void ReceiveUpgradeItem(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        // The raw message type is logged before extraction, so it is logged even when the payload
        // turns out null.
        Debug.Log(msg.msgtype);

        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.UPGRADE_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.UpgradeItemRepl upgradeItemRepl = obj as blame_messages.UpgradeItemRepl;

        switch (upgradeItemRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // A success reply without item shows a fixed literal popup in the else branch
                    // and changes nothing else.
                    if (upgradeItemRepl.item != null)
                    {
                        // The server item is converted to ItemData, and its ItemKind selects the
                        // equipment path or the jewel path; any other kind changes nothing.
                        ItemData retUpgradedItem = NetworkManager.instance.ParseItemInfo(upgradeItemRepl.item);

                        if (retUpgradedItem.ItemKind == ItemData.eITEM_KIND.EQUIP)
                        {
                            UI_Toughen toughenCmp = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);

                            // The result coroutine starts only when is_add_upgrade_chance was
                            // sent. It is hosted by MainManager, so it keeps running as long as
                            // that object stays active.
                            if (upgradeItemRepl.is_add_upgrade_chanceSpecified)
                                MainManager.instance.StartCoroutine(toughenCmp.ShowToughenResult(retUpgradedItem, upgradeItemRepl.is_add_upgrade_chance));

                            // The toughen component is fetched again, and the base item and
                            // material slots are then read from it.
                            UI_Toughen toughen = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);


                            // The selected base item is removed and the upgraded copy is inserted
                            // at index 0. Example: [A, base, B] becomes [upgraded, A, B].
                            ItemData baseItem = toughen.selectedItem;
                            InventoryManager.instance.inventoryItems.Remove(baseItem);
                            InventoryManager.instance.inventoryItems.Insert(0, retUpgradedItem);

                            // Every filled material slot's item is removed from inventory, and
                            // empty slots are skipped. The slots are read as they are when the
                            // reply arrives, so they must still hold the materials sent with the
                            // request.
                            for (int i = 0; i < toughen.m_materialSlots.Length; i++)
                            {
                                if (toughen.m_materialSlots[i].Item != null)
                                {
                                    InventoryManager.instance.inventoryItems.Remove(toughen.m_materialSlots[i].Item);
                                }
                            }

                            PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

                            // The equipped item for the base item's sub-kind is swapped for the
                            // upgraded one only when its server unique id matches. Upgrading an
                            // unequipped item therefore leaves equipment unchanged.
                            if (info.curEquipItems.m_dicItems[toughen.selectedItem.ItemSubKind] != null)
                            {
                                if (info.curEquipItems.m_dicItems[toughen.selectedItem.ItemSubKind].m_lServerUniqueId == retUpgradedItem.m_lServerUniqueId)
                                {
                                    info.curEquipItems.m_dicItems[toughen.selectedItem.ItemSubKind] = retUpgradedItem;
                                }
                            }

                            // Goods are replaced from the reply's wallet after the inventory
                            // changes, and the toughen mission is checked last.
                            UserManager.instance.SetGoods(upgradeItemRepl.wallet);

                            MissionManager.instance.CheckMission(eMISSION_KIND.eTOUGHEN_ITEM);
                        }
                        else if (retUpgradedItem.ItemKind == ItemData.eITEM_KIND.JEWEL)
                        {
                            // The jewel path repeats the result, inventory and wallet steps but
                            // has no equipment-slot update and no mission check.
                            UI_Toughen toughen = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);

                            if (upgradeItemRepl.is_add_upgrade_chanceSpecified)
                                MainManager.instance.StartCoroutine(toughen.ShowToughenResult(retUpgradedItem, upgradeItemRepl.is_add_upgrade_chance));




                            ItemData baseItem = toughen.selectedItem;
                            InventoryManager.instance.inventoryItems.Remove(baseItem);
                            InventoryManager.instance.inventoryItems.Insert(0, retUpgradedItem);

                            for (int i = 0; i < toughen.m_materialSlots.Length; i++)
                            {
                                if (toughen.m_materialSlots[i].Item != null)
                                {
                                    InventoryManager.instance.inventoryItems.Remove(toughen.m_materialSlots[i].Item);
                                }
                            }
                            UserManager.instance.SetGoods(upgradeItemRepl.wallet);

                        }
                    }
                    else
                    {
                        PopupManager.instance.ShowPopupOneButton("Packet UpgradeItem\nItem정보 없음", CDataManager.m_LocalText["ok"], null);
                    }
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + upgradeItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 31 = RESET_SKILL_REPL
    /// </summary>
    public void ReceiveResetSkillRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.RESET_SKILL_REPL);

        if (obj == null)
            return;

        blame_messages.ResetSkillRepl resetSkillRepl = obj as blame_messages.ResetSkillRepl;


        switch (resetSkillRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // Remaining and total skill points go straight to the skill UI's
                    // InitAllSkillAttributeData.
                    InGameManager.instance.m_uiSkill.InitAllSkillAttributeData(resetSkillRepl.remain_skillpoint, resetSkillRepl.total_skillpoint);
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + resetSkillRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 33 = UPGRADE_SKILL_REPL
    /// </summary>
    public void ReceiveUpgradeSkillRepl(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.UPGRADE_SKILL_REPL);

        if (obj == null)
            return;

        blame_messages.UpgradeSkillRepl upgradeSkillRepl = obj as blame_messages.UpgradeSkillRepl;


        switch (upgradeSkillRepl.error_code)
        {
            // Success needs no client change in this handler; only failures show a popup.
            case blame_messages.ErrorCode.NONE:
                {
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + upgradeSkillRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// 37 = EQUIP_ITEM_REPL
    /// </summary>
    public void ReceiveEquipItem(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.EQUIP_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.EquipItemRepl equipItemRepl = obj as blame_messages.EquipItemRepl;

        switch (equipItemRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // If item_info is missing, a successful reply changes nothing.
                    if (equipItemRepl.item_info != null)
                    {
                        blame_messages.ItemOwner owner = (blame_messages.ItemOwner)equipItemRepl.item_info.owner;
                        long uid = equipItemRepl.item_info.uid;

                        // The 64-bit uid is narrowed to int for the inventory lookup.
                        ItemData item = InventoryManager.instance.GetInventoryItemByUid((int)uid);

                        // An owner value of -1 leaves the item alone. Otherwise the item is
                        // equipped only when the pending equip request asked for EQUIP status, and
                        // any other requested status changes nothing here.
                        if ((int)owner != -1)
                        {
                            if (InventoryManager.instance.m_equipSendMessage.want_status == blame_messages.ItemStatus.EQUIP)
                                InventoryManager.instance.EquipInvenItem(item);
                        }
                    }
                }
                break;
            case blame_messages.ErrorCode.WRONG_JOB:
                {
                    // The error code's name is followed by a fixed literal message rather than
                    // localized text.
                    string strError = equipItemRepl.error_code.ToString() + "\n 다른 직업의 아이템입니다. \n 착용이 불가능 합니다.";
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
            // TOO_FEW_TIME_PASSED is ignored without a popup.
            case blame_messages.ErrorCode.TOO_FEW_TIME_PASSED:
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + equipItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 295 = LOCK_ITEM_REPL
    /// </summary>
    public void ReceiveLockItem(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.LOCK_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.LockItemRepl lockItemRepl = obj as blame_messages.LockItemRepl;

        switch (lockItemRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // ItemLock applies the reply to the inventory. Then whichever of the item
                    // popup and the jewel/etc popup is open updates its sell block for the item
                    // uid, and each popup is checked for null because either may be closed.
                    InventoryManager.instance.ItemLock(lockItemRepl);

                    UI_ItemPopup itemPopup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);

                    if (itemPopup != null)
                        itemPopup.SetActiveSellBlock(lockItemRepl.item_uid);


                    UI_JewelEtcPopup jewelEtcPopup = (UI_JewelEtcPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.JewelEtcPopup);

                    if (jewelEtcPopup != null)
                        jewelEtcPopup.SetActiveSellBlock(lockItemRepl.item_uid);
                }
                break;
            default:
                {
                    // On failure the reserved lock items are cancelled before the error popup, the
                    // same as in the unlock handler.
                    InventoryManager.instance.CancelReserveLockItems();

                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + lockItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    ///  297 = UNLOCK_ITEM_REPL
    /// </summary>
    public void ReceiveUnLockItem(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.UNLOCK_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.UnLockItemRepl unLockItemRepl = obj as blame_messages.UnLockItemRepl;

        switch (unLockItemRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // The unlock reply goes to the same ItemLock method that handles the lock
                    // reply.
                    InventoryManager.instance.ItemLock(unLockItemRepl);


                    UI_ItemPopup itemPopup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);

                    if (itemPopup != null)
                        itemPopup.SetActiveSellBlock(unLockItemRepl.item_uid);

                    UI_JewelEtcPopup jewelEtcPopup = (UI_JewelEtcPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.JewelEtcPopup);

                    if (jewelEtcPopup != null)
                        jewelEtcPopup.SetActiveSellBlock(unLockItemRepl.item_uid);

                }
                break;
            default:
                {
                    InventoryManager.instance.CancelReserveLockItems();

                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + unLockItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 306 = ITEM_GOLD_UPGRADE_REPL
    /// </summary>
    public void ReceiveItemGoldUpgrade(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.ITEM_GOLD_UPGRADE_REPL);

        if (obj == null)
            return;

        blame_messages.ItemGoldUpgradeRepl itemGoldUpgradeRepl = obj as blame_messages.ItemGoldUpgradeRepl;


        switch (itemGoldUpgradeRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // The whole reply goes to InventoryManager.VerifyGoldUpgradeItem; this handler
                    // does no other work on success.
                    InventoryManager.instance.VerifyGoldUpgradeItem(itemGoldUpgradeRepl);
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + itemGoldUpgradeRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 39 = ADVANCE_ITEM_REPL
    /// </summary>
    public void ReceiveAdvanceItem(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.ADVANCE_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.AdvanceItemRepl advanceItemRepl = obj as blame_messages.AdvanceItemRepl;


        switch (advanceItemRepl.error_code)
        {
            // Success needs no client change in this handler; only failures show a popup.
            case blame_messages.ErrorCode.NONE:
                {
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + advanceItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 60 = DISMANTLE_ITEM_REPL
    /// </summary>
    public void ReceiveDismantleItem(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.DISMANTLE_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.DismantleItemRepl dismantleItemRepl = obj as blame_messages.DismantleItemRepl;


        switch (dismantleItemRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    // items collects the parsed materials in the order the server sent them, for
                    // the result display.
                    List<ItemData> items = new List<ItemData>();

                    if (dismantleItemRepl.material != null)
                    {
                        for (int i = 0; i < dismantleItemRepl.material.Count; i++)
                        {
                            // Each material is parsed, added to the base material inventory and
                            // kept in items.
                            ItemData material = NetworkManager.instance.ParseMaterialInfo(dismantleItemRepl.material[i]);

                            InventoryManager.instance.PutBaseMaterialToInventory(material);

                            items.Add(material);
                        }
                    }

                    if (dismantleItemRepl.removed_items_uid != null)
                    {
                        // Each removed uid is narrowed to int, looked up in the inventory and
                        // removed with a count of 1.
                        for (int i = 0; i < dismantleItemRepl.removed_items_uid.Count; i++)
                        {
                            ItemData item = InventoryManager.instance.GetInventoryItemByUid((int)dismantleItemRepl.removed_items_uid[i]);
                            InventoryManager.instance.InventoryItemRemove(item, 1);
                        }
                    }

                    // The result is displayed only when materials were sent.
                    if (dismantleItemRepl.material != null)
                    {
                        BlacksmithShopState_Decomposition blackSmithShopState_Decomposition = (BlacksmithShopState_Decomposition)InGameManager.instance.m_uiBlacksmithShop.BlackSmithShop.GetState(EBlacksmithShopState.DECOMPOSITION);

                        // m_selectedItems picks the display. When it is empty, the first material
                        // is shown in the decomposition state; otherwise the list panel shows
                        // every material and the state is reset. This check must run before the
                        // selection is cleared below, or the single-item path would always be
                        // taken. Example: three selected items returning five materials open the
                        // panel with five entries.
                        if (InventoryManager.instance.m_selectedItems.Count == 0)
                            blackSmithShopState_Decomposition.SetDecompositionResult(items[0]);
                        else
                        {
                            BaseUIComponent uiComponet = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DecompositionResultItem);
                            UI_DecompositionResultItem panel = (UI_DecompositionResultItem)uiComponet;

                            panel.SetResult(items);
                            blackSmithShopState_Decomposition.Reset();
                        }
                    }

                    // The blacksmith list is refreshed, then the selection is cleared, and the
                    // main inventory view is refreshed last.
                    InGameManager.instance.m_uiBlacksmithShop.RefreshInventoryItems();
                    InventoryManager.instance.m_selectedItems.Clear();

                    InGameManager.instance.m_uiInven.Refresh();
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + dismantleItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }
    /// <summary>
    /// 83 = ENCHANT_ITEM_REPL 
    /// 강화 재료 : remove_material_uids	서버로 유니크한 아이디를 보냈을 때 제거된 강화 재료의 uid리스트, discount_material	깎인 강화 재료들의 uid와 깎인 이후 수치
    /// 재료 아이템 딕셔너리를 업데이트 해줌
    /// </summary>
    public void ReceiveEnchantItem(string strMessageType, object body)
    {
        FunMessage msg = body as FunMessage;
        object obj = Fun.FunapiMessage.GetMessage(msg, Fun.MessageType.ENCHANT_ITEM_REPL);

        if (obj == null)
            return;

        blame_messages.EnchantItemRepl enchantItemRepl = obj as blame_messages.EnchantItemRepl;


        switch (enchantItemRepl.error_code)
        {
            case blame_messages.ErrorCode.NONE:
                {
                    //내구도가 0 이라면 아예 인벤토리에서도 삭제시켜준다.
                    if (enchantItemRepl.remove_material_uids != null)
                    {
                        // Each uid in remove_material_uids is looked up among the base materials
                        // and removed entirely.
                        for (int i = 0; i < enchantItemRepl.remove_material_uids.Count; i++)
                        {
                            ItemData materialitem = InventoryManager.instance.GetBaseMaterialItemByUid((int)enchantItemRepl.remove_material_uids[i]);
                            InventoryManager.instance.BaseMaterialRemove(materialitem);
                        }
                    }

                    if (enchantItemRepl.discount_material != null)
                    {
                        // Each discount_material entry sets that material's count to the server's
                        // remain value. Example: a stack of 10 that used 3 arrives with remain 7
                        // and is set to 7.
                        for (int i = 0; i < enchantItemRepl.discount_material.Count; i++)
                        {
                            InventoryManager.instance.SetBaseMaterialCount(enchantItemRepl.discount_material[i].uid, enchantItemRepl.discount_material[i].remain);
                        }
                    }


                    // The enchant state is fetched from the blacksmith shop's states, and the cast
                    // assumes the ENCHANT state is a BlacksmithShopState_Enchant.
                    UI_BlacksmithShop uiBlackSmithShop = InGameManager.instance.m_uiBlacksmithShop;
                    BlacksmithShop blacksmithShop = uiBlackSmithShop.BlackSmithShop;
                    BlacksmithShopState_Enchant blacksmithShopState_Enchant = (BlacksmithShopState_Enchant)blacksmithShop.GetState(EBlacksmithShopState.ENCHANT);

                    // total_gold is passed to InsertGoods without a Specified check.
                    UserManager.instance.InsertGoods(blame_messages.RewardType.GOLD, enchantItemRepl.total_gold);


                    // OnResult receives the full reply before the state switches to RESULT with
                    // is_success.
                    blacksmithShopState_Enchant.OnResult(enchantItemRepl);
                    blacksmithShopState_Enchant.SetEnchantState(EBlacksmithShopEnchantState.RESULT, enchantItemRepl.is_success);
                    // The mission check requires is_success to be both present and true; a failed
                    // or absent result skips it.
                    if (enchantItemRepl.is_successSpecified && enchantItemRepl.is_success)
                    {
                        MissionManager.instance.CheckMission(eMISSION_KIND.eTOUGHEN_ITEM);
                    }
                }
                break;
            case blame_messages.ErrorCode.NOT_ENOUGH_COST:
                {
                    // This case shows a fixed literal message rather than localized text.
                    string strError = "재료 아이템 갯수가 부족합니다.";
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
            default:
                {
                    string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + enchantItemRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

}
