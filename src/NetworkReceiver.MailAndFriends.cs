/*
 * Handles server replies for cheat commands, the day, gold and trial dungeons, mail, and friends.
 * Each handler unpacks the FunMessage body with FunapiMessage.GetMessage for its own reply type,
 * returns quietly when nothing comes back, casts the result to the matching blame_messages reply
 * and switches on error_code. On OK it updates the singleton managers (UserManager,
 * InventoryManager, NpcManager, the dungeon managers) and the UI. Most other codes show a
 * one-button popup. Some handlers chain requests: a successful friend request asks for the friend
 * list, and the friend list reply asks for the friend mail list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using funapi.network.fun_message;
using Fun;

public partial class NetworkReceiver
{
    //---------------------[ CHEAT ]--------------------
    public void ReceiveCheatItemRepl(string strMessageType, object body)
    {
        // The body is cast with as, so a body of another type becomes null here. GetMessage then
        // pulls out the payload for CS_CHEAT_ITEM_REPL. Every handler below starts with this same
        // unpack step.
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_CHEAT_ITEM_REPL);

        // A null payload ends the handler with no popup and no state change. The user gets no
        // feedback for a reply that could not be read.
        if (message == null)
            return;

        blame_messages.CheatItemRepl data = message as blame_messages.CheatItemRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // The reply may carry an item, a material, both or neither. Each one that is
                    // present is parsed by its own NetworkManager parser and inserted with false
                    // as the second argument. The mail reward path passes true for items instead.
                    if (data.getitem != null)
                    {
                        ItemData newItem = NetworkManager.instance.ParseItemInfo(data.getitem);
                        InventoryManager.instance.InsertItemToInventory(newItem, false);
                    }
                    if (data.getmaterial != null)
                    {
                        ItemData newMaterial = NetworkManager.instance.ParseMaterialInfo(data.getmaterial);
                        InventoryManager.instance.InsertItemToInventory(newMaterial, false);
                    }
                    // This fixed Korean text is shown on success, not a localized string. The
                    // message itself asks the user to leave and re-enter the inventory scene.
                    PopupManager.instance.ShowPopupOneButton("아이템을 생성했습니다.\n인벤토리 씬 일경우 씬을 나갔다 들어오세요", CDataManager.m_LocalText["ok"]);
                }
                break;

            default:
                {
                    // For any code other than OK, the popup text is the enum member name from
                    // ToString(), not localized text.
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }        
    }

    public void ReceiveCheatEraseID(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_CHEAT_ERASE_ID_REPL);

        if (message == null)
            return;

        blame_messages.CheatEraseIDRepl data = message as blame_messages.CheatEraseIDRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // Success only shows a fixed Korean popup asking the user to restart the game.
                    // No local account or manager state is cleared by this handler.
                    PopupManager.instance.ShowPopupOneButton("계정이 삭제 되었습니다.\n게임을 다시 실행해 주세요.", CDataManager.m_LocalText["ok"]);                    
                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    //---------------------[ 요일 던전 ]--------------------
    public void ReceiveEnterDayDungeon(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_ENTER_DAY_DUNGEON_REPL);

        if (message == null)
            return;

        blame_messages.EnterDayDungeonRepl data = message as blame_messages.EnterDayDungeonRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {                    
                    // The three dungeon entry handlers run the same steps in order: set the map
                    // create type to IN_GAME, clear NPC lists, set the spawn trigger index, apply
                    // wallet entries, destroy the previous scene's effect resources, then start
                    // the dungeon.
                    SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);

                    // Clear Lists
                    NpcManager.instance.ClearLists();

                    // set trigger index
                    SpawnDataManager.instance.EventTriggerIndex = DayOfTheWeekDungeonManager.instance.nMapIndex;

                    // The day dungeon reply names its list wallet, while the gold and trial
                    // replies use wallets. Each entry is applied separately through SetGoods, so
                    // an empty list leaves the player's goods unchanged.
                    for (int i = 0; i < data.wallet.Count; ++i)
                        UserManager.instance.SetGoods(data.wallet[i]);

                    // 이펙트 리소스 이전 씬의 리소스 삭제
                    EffectResourcesManager.instance.Destroy();

                    // The dungeon is started last. By this point the NPC lists are cleared, the
                    // trigger index is set and the goods are updated.
                    DayOfTheWeekDungeonManager.instance.DungeonStart();

                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveClearDayDungeon(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_CLEAR_DAY_DUNGEON_REPL);

        if (message == null)
            return;

        blame_messages.ClearDayDungeonRepl data = message as blame_messages.ClearDayDungeonRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // The whole reply object goes to ClearDungeon. bFreePassUse is set to true
                    // only after that call returns, and only on OK.
                    DayOfTheWeekDungeonManager.instance.ClearDungeon( data );

                    DayOfTheWeekDungeonManager.instance.bFreePassUse = true;
                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }    

    //---------------------[ 금화 던전 ]--------------------
    public void ReceiveEnterGoldDungeon(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_ENTER_GOLD_DUNGEON_REPL);

        if (message == null)
            return;

        blame_messages.EnterGoldDungeonRepl data = message as blame_messages.EnterGoldDungeonRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // This follows the same entry order as the day dungeon. Only the trigger index
                    // source differs: GetStageIndex() here, nMapIndex for the day dungeon and
                    // curTrialDungeonIdx for the trial dungeon.
                    SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);

                    // Clear Lists
                    NpcManager.instance.ClearLists();

                    // set trigger index
                    SpawnDataManager.instance.EventTriggerIndex = GoldDungeonManager.instance.GetStageIndex();

                    for (int i = 0; i < data.wallets.Count; ++i)
                        UserManager.instance.SetGoods(data.wallets[i]);

                    // 이펙트 리소스 이전 씬의 리소스 삭제
                    EffectResourcesManager.instance.Destroy();

                    GoldDungeonManager.instance.EnterDungeon();
                }
                break;

            // A point shortage opens the not-enough-point flow with eGP and the STAMINA shop type
            // instead of a generic popup. The trial dungeon's NOT_ENOUGH_TRIAL_POINT case uses the
            // same arguments.
            case (blame_messages.ErrorCode.NOT_ENOUGH_POINT):
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eGP, ShopData.eSHOP_TYPE.STAMINA);
                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveClearGoldDungeon(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_CLEAR_GOLD_DUNGEON_REPL);

        if (message == null)
            return;

        blame_messages.ClearGoldDungeonRepl data = message as blame_messages.ClearGoldDungeonRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {                     
                    // The result is shown before the wallet is applied. The wallet is optional in
                    // this reply, so it is null-checked. With no wallet, goods stay as they were.
                    GoldDungeonManager.instance.ShowDungeonResult();

                    if (data.wallet != null)
                        UserManager.instance.SetGoods(data.wallet);
                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    //---------------------[ 시련 던전 ]--------------------
    public void ReceiveEnterTrialDungeon(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_ENTER_TRIAL_DUNGEON_REPL);

        if (message == null)
            return;

        blame_messages.EnterTrialDungeonRepl data = message as blame_messages.EnterTrialDungeonRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);

                    // Clear Lists
                    NpcManager.instance.ClearLists();

                    // set trigger index
                    SpawnDataManager.instance.EventTriggerIndex = TrialDungeonManager.instance.curTrialDungeonIdx;

                    for (int i = 0; i < data.wallets.Count; ++i)
                        UserManager.instance.SetGoods(data.wallets[i]);

                    // 이펙트 리소스 이전 씬의 리소스 삭제
                    EffectResourcesManager.instance.Destroy();

                    // EnterDungeon receives the server's gauge use flag and the remaining gauge.
                    // The trial manager therefore takes its gauge state from the reply, not from a
                    // local count.
                    TrialDungeonManager.instance.EnterDungeon(data.is_gauge_use, data.remain_gauge);
                }
                break;

            case (blame_messages.ErrorCode.NOT_ENOUGH_TRIAL_POINT):
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eGP, ShopData.eSHOP_TYPE.STAMINA);
                }
                break;


            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveClearTrialDungeon(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_CLEAR_TRIAL_DUNGEON_REPL);

        if (message == null)
            return;

        blame_messages.ClearTrialDungeonRepl data = message as blame_messages.ClearTrialDungeonRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // SetDungeonFloor runs only when the selected floor equals m_PlayableFloor.
                    // For example, with m_PlayableFloor 5 and m_SelFloor 5, SetDungeonFloor(5) is
                    // called before the result. With m_SelFloor 3 that step is skipped and only
                    // the result is shown.
                    if (TrialDungeonManager.instance.m_PlayableFloor == TrialDungeonManager.instance.m_SelFloor)
                        TrialDungeonManager.instance.SetDungeonFloor( TrialDungeonManager.instance.m_PlayableFloor );                    

                    TrialDungeonManager.instance.DungeonResultShow( data );
                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    /// <summary>
    /// This switch has no default branch, so any code other than OK is ignored with no popup.
    /// </summary>
    public void ReceiveMailBoxNewRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_MAIL_NEW_REPL);

        if (message == null)
            return;

        blame_messages.MailBoxNewRepl data = message as blame_messages.MailBoxNewRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // On OK, this undoes the SlowTimeScale(true) that ReceiveMailListRepl applies
                    // when the mail UI opens. It then sets the mail new mark and removes the Mail
                    // UI component.
                    InGameManager.instance.SlowTimeScale(false);
                    
                    InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();

                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Mail);
                }
                break;
        }
    }
    //-------------------[ 우편 ] ---------------------
    public void ReceiveMailListRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_MAIL_LIST_REPL);

        if (message == null)
            return;

        blame_messages.MailListRepl data = message as blame_messages.MailListRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // The server list replaces the stored mails as a whole. It is stored before
                    // the UI is built. SetMailList takes no arguments, so the list is not handed
                    // to it.
                    UserManager.instance.Mails = data.mails;

                    InGameManager.instance.SlowTimeScale(true);

                    // SetUIComponent creates or returns the Mail component, and the result is cast
                    // to UI_Mail. The time scale was slowed on the line before, and
                    // ReceiveMailBoxNewRepl restores it.
                    UI_Mail mailUI = (UI_Mail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Mail);                    
                    mailUI.SetMailList();
                }
                break;

            default:
                {                    
                    // The error popup joins the localized wrong_request text, a newline and the
                    // error code's enum name.
                    string errorMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + data.error_code;

                    PopupManager.instance.ShowPopupOneButton(errorMsg, CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveCheatMailRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_CHEAT_MAIL_REPL);

        if (message == null)
            return;

        blame_messages.CheatMailRepl data = message as blame_messages.CheatMailRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // Unlike the other popups here, this one passes null as its third argument
                    // (the position that takes a callback elsewhere) and true as a fourth
                    // argument.
                    PopupManager.instance.ShowPopupOneButton("성공\n우편함을 확인하세요", CDataManager.m_LocalText["ok"], null, true);                    
                }
                break;

            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);                    
                }
                break;
        }
    }

    public void ReceiveReceiveMailRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_RECEIVE_MAIL_REPL);

        if (message == null)
            return;

        blame_messages.ReceiveMailRepl data = message as blame_messages.ReceiveMailRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {
                    // The mail list UI is only looked up (GetUIComponent) and may be null; this is
                    // checked before it is used below. The receive-mail UI is created with
                    // SetUIComponent so each reward can be added to it.
                    UI_Mail mailUI = (UI_Mail)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail);
                    UI_ReceiveMail receiveMailUI = (UI_ReceiveMail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ReceiveMail);
                    
                    // Gold
                    if (data.add_goldSpecified)
                    {
                        var resultPoint = data.add_gold;
                        // The localized template is filled with the amount in unit form from
                        // NumToUnitStr. The same value is then passed to SetGoods for RT_GOLD.
                        string strGold = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr(data.add_gold));
                        UserManager.instance.SetGoods(blame_messages.RewardType.RT_GOLD, resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_GOLD, strGold);
                    }

                    // 큐브
                    if( data.remain_cashSpecified )
                    {
                        var resultPoint = data.remain_cash;
                        string strCash = UI_Menu.NumToUnitStr(data.add_cash);
                        string strCash2 = string.Format(CDataManager.m_LocalText["reward_gem"], strCash);
                        UserManager.instance.InsertGoods(blame_messages.RewardType.RT_CASH, resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_CASH, strCash2);
                    }

                    // 영혼
                    if (data.remain_coinSpecified)
                    {
                        // As with cash, remain_coin goes to InsertGoods and add_coin is formatted
                        // into the rebirth_reward_1 text for display.
                        var resultPoint = data.remain_coin;
                        string strCoin = UI_Menu.NumToUnitStr(data.add_coin);
                        string strCoin2 = string.Format(CDataManager.m_LocalText["rebirth_reward_1"], UI_Menu.NumToUnitStr(data.add_coin));
                        UserManager.instance.InsertGoods(blame_messages.RewardType.RT_COIN, resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_COIN, strCoin2);
                    }

                    // 장비
                    for (int i = 0; i < data.getitem.Count; ++i)
                    {
                        ItemData newItem = NetworkManager.instance.ParseItemInfo(data.getitem[i]);
                        InventoryManager.instance.InsertItemToInventory(newItem, true);
                        string strItem = newItem.ItemNameId;
                        receiveMailUI.ShowItemRandomBox(newItem, strItem);
                    }

                    // 소모재료
                    if (data.get_material != null && data.get_material.Count > 0)
                    {
                        ItemData newMaterial = null;
                        long itemIdx = 0;
                        long itemCount = 0;
                        for (int i = 0; i < data.get_material.Count; ++i)
                        {
                            newMaterial = NetworkManager.instance.ParseMaterialInfo(data.get_material[i]);
                            InventoryManager.instance.PutBaseMaterialToInventory(newMaterial);

                            itemIdx = data.get_material[i].item_index;
                            itemCount = data.add_material_count;
                        }

                        // The name returned by GetName(itemIdx) is used as the format template,
                        // with itemCount filling its placeholder. The Count > 0 guard above means
                        // itemIdx always comes from at least one material.
                        string strMaterial = string.Format(ItemManager.instance.GetName(itemIdx), itemCount);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_SOUL, strMaterial, itemIdx);
                    }

                    //Pet 
                    for (int i = 0; i < data.pet_info.Count; ++i)
                    {
                        // The server pet index is used directly to index m_PlayerSummonList,
                        // m_PlayerSummonProp and the summon UI contents. These collections must
                        // therefore be indexable by every index the server sends.
                        var petIdx = (int)data.pet_info[i].index;
                        var petCount = (int)data.pet_info[i].count;

                        // Acquire splits a repeat pet from a first-time one. In both branches the
                        // count is set to the server's count, not added to it, and the pet new
                        // mark is raised.
                        if (NpcManager.instance.m_PlayerSummonList[petIdx].Acquire == true)
                        {
                            //획득 한적이있는 소환수
                            NpcManager.instance.m_PlayerSummonList[petIdx].nCount = petCount;
                            NpcManager.instance.m_PlayerSummonProp[petIdx].Summon_nCount = petCount;

                            // This chained assignment sets both the list entry's isAcquire and the
                            // prop's Summon_Check_isAcquire to true.
                            NpcManager.instance.m_PlayerSummonList[petIdx].isAcquire = NpcManager.instance.m_PlayerSummonProp[petIdx].Summon_Check_isAcquire = true;
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                        }
                        else
                        {
                            //획득 한적없는 소환수 - 최초획득
                            NpcManager.instance.m_PlayerSummonProp[petIdx].Summon_Check_Acquire = NpcManager.instance.m_PlayerSummonList[petIdx].Acquire = true;

                            NpcManager.instance.m_PlayerSummonProp[petIdx].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[petIdx].isAcquire = true;

                            NpcManager.instance.m_PlayerSummonList[petIdx].nCount = petCount;
                            NpcManager.instance.m_PlayerSummonProp[petIdx].Summon_nCount = petCount;
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);

                            var uiSummoninfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
                            uiSummoninfo.contents[petIdx].SetActiveAcquire(uiSummoninfo.contents[petIdx].m_spSummonBackAcquireOff.gameObject,false);

                            //최초획득 미션
                            MissionManager.instance.CheckMission(eMISSION_KIND.eGET_PET);
                        }

                        // The pet up mark is set for every pet in the reply, whether or not it was
                        // already acquired.
                        InGameManager.instance.m_uiIngameMenu.
                            Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[petIdx]);

                        string strPetName = NpcManager.instance.m_PlayerSummonList[petIdx].m_PlayerSummonName + " " + CDataManager.m_LocalText["mail_info_msg_2"];
                        // pet_star_count is a single field of the reply, so every pet shown from
                        // one reply uses the same star count.
                        receiveMailUI.ShowPetRandomBox((int)data.pet_info[i].index, strPetName, (int)data.pet_star_count);
                    }

                    // 환생석
                    if (data.add_rebirth_stoneSpecified)
                    {
                        // As in the other stone and ticket blocks, the remaining total goes to the
                        // player's Insert method. The added amount, converted to double, is only
                        // formatted into the display text.
                        var resultPoint = data.remain_rebirth_stone;
                        var resultAdd = Convert.ToDouble(data.add_rebirth_stone);
                        string strStone = string.Format(CDataManager.m_LocalText["rebirth_reward_2"], Convert.ToDouble(data.add_rebirth_stone));
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertRebirthStone(resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_RB_STONE, strStone);
                    }

                    // 강화석
                    if (data.add_enchant_stoneSpecified)
                    {
                        var resultPoint = data.remain_enchant_stone;
                        var resultAdd = Convert.ToDouble(data.add_enchant_stone);
                        string strStone = string.Format(CDataManager.m_LocalText["rebirth_reward_3"], Convert.ToDouble(data.add_enchant_stone));
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertEnchantStone(resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_EN_STONE, strStone);
                    }
                    
                    // 불사의 경화
                    if (data.add_immotal_stoneSpecified)
                    {
                        // Immortal stone rewards also raise the immortality shop new mark after
                        // the reward is shown.
                        var resultPoint = data.remain_immotal_stone;
                        var resultAdd = Convert.ToDouble(data.add_immotal_stone);
                        string strStone = string.Format(CDataManager.m_LocalText["reward_immotal_stone"], Convert.ToDouble(data.add_immotal_stone));
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertImmotalStone(resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_IMM_STONE, strStone);

                        // 신규 아이템 표시
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_ImmotalityShop();
                    }

                    // 보스 던전 이용권
                    if (data.add_ticket_boss_dgSpecified)
                    {
                        // The boss dungeon ticket is added to the receive-mail UI under
                        // RT_SMB_TICKET. The remaining count goes to InsertTicketBossDG.
                        var resultPoint = data.remain_ticket_boss_dg;
                        var resultAdd = Convert.ToDouble(data.add_ticket_boss_dg);
                        string strTicket = string.Format(CDataManager.m_LocalText["reward_bossdg_ticket"], Convert.ToDouble(data.add_ticket_boss_dg));
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertTicketBossDG(resultPoint);
                        receiveMailUI.ShowGoods(blame_messages.RewardType.RT_SMB_TICKET, strTicket);
                    }

                    // mailUI is null when the mail list UI is not open. In that case claimed mails
                    // are not removed from any view, and the top info refresh below still runs.
                    if (mailUI != null)
                    {
                        // mailuids lists all mails claimed in this reply. Removing them and then
                        // refreshing the new mark keeps the mailbox badge in step with the
                        // remaining mails.
                        mailUI.RemoveMails(data.mailuids);
                        mailUI.SetNewMark();
                    }

                    // The top info bar is refreshed once, after all goods, stones and tickets have
                    // been applied.
                    InGameManager.instance.m_uiInGameTopInfo.RefleshAll();
                }
                break;

            case (blame_messages.ErrorCode.FULL_INVENTORY):
                {
                    // 인벤토리 구매 팝업 보여주기
                    if ( PopupManager.instance.m_PopupOneButton == null )
                    {
                        // With the inventory open, inventoryStep is set to 1, and pressing OK
                        // calls ClickPopupClose on the inventory. Otherwise the same text is shown
                        // with no callback.
                        if( InGameManager.instance.m_uiInven.GetActiveInventory() )
                        {
                            InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;
                            PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"],
                                                                        delegate() { InGameManager.instance.m_uiInven.ClickPopupClose(); } );
                        }
                        else
                            PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"] );
                    }
                }
                break;

            // Both max-count codes share the localized randombox_error_0 message.
            case (blame_messages.ErrorCode.MAX_COUNT):
            case (blame_messages.ErrorCode.EXPIRED_MAX_COUNT):
                {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["randombox_error_0"], CDataManager.m_LocalText["ok"]);                    
                }
                break;

            default:
                {
                    // As in the mail list handler, the text is the localized wrong_request, a
                    // newline and the enum name of the code.
                    string errorMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + data.error_code;

                        PopupManager.instance.ShowPopupOneButton( errorMsg, CDataManager.m_LocalText["ok"] );
                    }
                    break;
        }
    }

    public void ReceiveDeleteMail(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_DELETE_MAIL_REPL);

        if (message == null)
            return;

        blame_messages.DeleteMailRepl data = message as blame_messages.DeleteMailRepl;

        switch (data.error_code)
        {
            case (blame_messages.ErrorCode.OK):
                {         
                    // The mail UI may not be open. When it is null, a successful delete changes
                    // nothing on screen.
                    UI_Mail mailUI = (UI_Mail)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail);
                    
                    if (mailUI != null)
                    {
                        // The single deleted mailuid is wrapped in a list so the same RemoveMails
                        // and SetNewMark path used for claimed mails can be reused.
                        List<long> mailuids = new List<long>();
                        mailuids.Add(data.mailuid);
                        mailUI.RemoveMails(mailuids);
                        mailUI.SetNewMark();
                    }
                }
                break;

            // MONEY_MAIL_NOT_DELETED shares the default branch. Unlike the list and receive
            // handlers, the popup shows only the wrong_request text, with no error code.
            case (blame_messages.ErrorCode.MONEY_MAIL_NOT_DELETED):
            default: 
                {
                    string errorMsg = CDataManager.m_LocalText["wrong_request"];

                    PopupManager.instance.ShowPopupOneButton(errorMsg, CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }


    //---------------------[ 친구 ]----------------------
    public void ReceiveFindFriendRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_FIND_FRIEND_REPL);

        if (message == null) return;

        blame_messages.FindFriendRepl data = message as blame_messages.FindFriendRepl;

        switch (data.error_code)
        {
            case blame_messages.ErrorCode.OK:
                {
                    // The current scene is cast to UI_Friend, and the result is checked for null
                    // before the found friend is handed to the search panel.
                    UI_Friend friendUI = (UI_Friend)SceneManager.instance.GetCurrentScene();
                    if (friendUI != null)
                    {
                        friendUI.SearchFriend.ReceiveSearchFriend(data.friend);
                    }
                }
                break;
            case blame_messages.ErrorCode.NOT_FOUND_FRIEND:
                {
                    // Fixed Korean text is used for NOT_FOUND_FRIEND. Any other failure shows the
                    // enum name.
                    PopupManager.instance.ShowPopupOneButton("검색하신 아이디의 캐릭터가 존재하지 않습니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;

        }
    }

    public void ReceiveSendFriendMailRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_SEND_FRIEND_MAIL_REPL);

        if (message == null) 
            return;

        blame_messages.SendFriendMailRepl data = message as blame_messages.SendFriendMailRepl;

        // The refusal codes (already a friend, target cannot receive requests, already sent, not
        // found) each get their own fixed Korean popup. Any code not listed falls to the enum name
        // popup.
        switch (data.error_code)
        {
            case blame_messages.ErrorCode.ALREADY_FRIEND:
                {
                    PopupManager.instance.ShowPopupOneButton("이미 친구입니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            case blame_messages.ErrorCode.CANT_RECEIVE_FRIEND:
                {
                    PopupManager.instance.ShowPopupOneButton("상대방이 더 이상 친구 신청을 받을 수 없습니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            case blame_messages.ErrorCode.ALREADY_SENT:
                {
                    PopupManager.instance.ShowPopupOneButton("이미 신청을 보낸 캐릭터입니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            case blame_messages.ErrorCode.OK:
                {                    
                    UI_Friend friendUI = (UI_Friend)SceneManager.instance.GetCurrentScene();
                    // On success, the search result is blocked with SetBlock(true) and a friend
                    // list request is sent. That reply is handled by ReceiveFriendListRepl, which
                    // then requests the friend mail list.
                    friendUI.SearchFriend.SearchResultContent.SetBlock(true);
                    NetworkManager.instance.networkSender.SendFriendListReq();
                }
                break;
            case blame_messages.ErrorCode.NOT_FOUND:
                {
                    PopupManager.instance.ShowPopupOneButton("존재하지 않는 캐릭터입니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveFriendMailListRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_FRIEND_MAIL_LIST_REPL);

        if (message == null) return;

        blame_messages.FriendMailListRepl data = message as blame_messages.FriendMailListRepl;

        switch (data.error_code)
        {
            // A successful friend mail list reply causes no client change here. Only failures have
            // an effect, a popup with the enum name.
            case blame_messages.ErrorCode.OK:
                {
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveAcceptFriendMailRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_ACCEPT_FRIEND_MAIL_REPL);

        if (message == null)
            return;

        blame_messages.AcceptFriendMailRepl data = message as blame_messages.AcceptFriendMailRepl;

        switch (data.error_code)
        {            
            case blame_messages.ErrorCode.OK:
                {
                    UI_Friend friendUI = (UI_Friend)SceneManager.instance.GetCurrentScene();
                    // The accepted request is passed to the application panel by its
                    // friendmailuid, and the new marks are refreshed. The static m_bCanSendList
                    // flag on UI_Friend_GameFriend is then set to true.
                    friendUI.Application.ReceiveAcceptResult(data.friendmailuid);
                    friendUI.RefleshNewMark();

                    UI_Friend_GameFriend.m_bCanSendList = true;
                }
                break;

            case blame_messages.ErrorCode.NOT_FOUND:
                {
                    PopupManager.instance.ShowPopupOneButton("캐릭터가 존재하지 않습니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            case blame_messages.ErrorCode.CANT_ADD_FRIEND:
                {
                    PopupManager.instance.ShowPopupOneButton("상대방이 더 이상 친구를 추가할 수 없습니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            case blame_messages.ErrorCode.CANT_MAKE_FRIEND:
                {
                    PopupManager.instance.ShowPopupOneButton("더 이상 친구를 추가할 수 없습니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveFriendListRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_FRIEND_LIST_REPL);

        if (message == null) return;

        blame_messages.FriendListRepl data = message as blame_messages.FriendListRepl;

        switch (data.error_code)
        {
            case blame_messages.ErrorCode.OK:
                {
                    // The current character's friend list is replaced with the server's list.
                    // Subscribers to g_FriendUpdateEventDeleGate are invoked only when at least
                    // one is attached.
                    UserManager.instance.m_CurPlayingCharInfo.friends = data.friends;

                    if (UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate != null)
                        UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate();
                    
                    // After the list is stored and listeners are notified, checking is started and
                    // the friend mail list is requested. That reply is handled by
                    // ReceiveFriendMailListRepl.
                    UI_Friend_GameFriend.StartChecking();

                    NetworkManager.instance.networkSender.SendFriendMailListreq();
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveDeleteFriendRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_DELETE_FRIEND_REPL);

        if (message == null)
            return;

        blame_messages.DeleteFriendRepl data = message as blame_messages.DeleteFriendRepl;

        switch (data.error_code)
        {
            case blame_messages.ErrorCode.OK:
                {
                    UI_Friend friendUI = (UI_Friend)SceneManager.instance.GetCurrentScene();
                    // The game friend panel removes the friend identified by the reply's
                    // frienduid. The current scene is taken as UI_Friend without a null check.
                    friendUI.GameFriend.DeleteFriend(data.frienduid);
                }
                break;
            case blame_messages.ErrorCode.BEYOND_MAX_COUNT:
                {
                    // BEYOND_MAX_COUNT shows fixed Korean text instead of the enum name.
                    PopupManager.instance.ShowPopupOneButton("1일 친구 삭제는 최대 10명까지 가능합니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }

    public void ReceiveSendFriendShipMailRepl(string strMessageType, object body)
    {
        FunMessage fun_message = body as FunMessage;
        object message = Fun.FunapiMessage.GetMessage(fun_message, Fun.MessageType.CS_SEND_FRIEND_SHIP_MAIL_REPL);

        if (message == null) 
            return;

        blame_messages.SendFriendShipMailRepl data = message as blame_messages.SendFriendShipMailRepl;

        switch (data.error_code)
        {
            case blame_messages.ErrorCode.OK:
                {
                    UI_Friend friendUI = (UI_Friend)SceneManager.instance.GetCurrentScene();
                    // The panel receives the list of friends who were sent points. The single
                    // wallet in the reply then updates goods, and the eHELP_FRIEND mission is
                    // checked, in that order.
                    friendUI.GameFriend.RecieveSendPoint(data.frienduids);
                    UserManager.instance.SetGoods(data.wallet);

                    MissionManager.instance.CheckMission(eMISSION_KIND.eHELP_FRIEND);
                }
                break;
            case blame_messages.ErrorCode.BEYOND_MAX_COUNT:
                {
                    // This BEYOND_MAX_COUNT case uses the same fixed text as the delete friend
                    // handler.
                    PopupManager.instance.ShowPopupOneButton("1일 친구 삭제는 최대 10명까지 가능합니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(data.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }
}
