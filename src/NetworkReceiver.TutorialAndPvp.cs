/*
 * Handles the server's replies for coin-box purchases, free gifts, tutorial progress, mission
 * rewards, stage ranking, floor jumping and 4v4 PvP, as one part of the partial NetworkReceiver
 * class. Every handler casts the body to FunMessage and asks FunapiMessage.GetMessage for the
 * reply of its own MessageType. If that returns null, the handler ends at once. Otherwise it
 * switches on error_code. Success paths copy reply fields into shared singletons (UserManager,
 * PlayerManager, InGameManager, RaidManager, TutorialManager, MissionManager) and then drive the
 * UI, while most failure codes show a one-button popup built from CDataManager.m_LocalText. Many
 * handlers also remove the Indicator component, and some call NetworkPause(false), so these steps
 * sit where they run even on an early return.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Fun;
using MessageType = Fun.MessageType;
using funapi.network.fun_message;
using blame_messages;


public partial class NetworkReceiver
{
    // 코인상자 구매
    public void ReceivePurchaseCoinBoxRepl(string strMessageType, object body)
    {
        // The Indicator is removed before the reply is parsed. Because of that order, it is
        // cleared even when GetMessage returns null and the handler ends without a popup.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        // GetMessage is asked for the PURCHASE_COIN_BOX_REPL payload only. A null result leaves
        // goods and popups untouched.
        object jo = FunapiMessage.GetMessage(funmessage, MessageType.PURCHASE_COIN_BOX_REPL);
        if (jo == null)
        {
            return;
        }

        blame_messages.PurchaseCoinBoxRepl replMessage = jo as blame_messages.PurchaseCoinBoxRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The gold shop popup is closed before its stored buy callback runs and before
                    // balances change. The callback is invoked only when one was assigned.
                    InGameManager.instance.m_uiGoldShopPopup.ClickClose();
                    if (InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback != null)
                        InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback();

                    // Each balance is applied only when its Specified flag is set. A field the
                    // server leaves out keeps the client's current value instead of being
                    // overwritten with a default.
                    if (replMessage.remain_cashSpecified)
                        UserManager.instance.InsertGoods(RewardType.RT_CASH, replMessage.remain_cash);
                    if (replMessage.remain_coinSpecified)
                        UserManager.instance.InsertGoods(RewardType.RT_COIN, replMessage.remain_coin);
                    // max_coin is stored on the local player's entry, at MYPLAYER_INDEX in
                    // m_PlayerInfo.
                    if (replMessage.max_coinSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_MaxGainCoin = replMessage.max_coin;

                    // When the inventory is open, the popup's OK button also runs ClickPopupClose
                    // on the inventory. Otherwise a plain popup with no callback is shown.
                    if (InGameManager.instance.m_uiInven.GetActiveInventory())
                    {
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["purchase_complete"], CDataManager.m_LocalText["ok"], delegate ()
                        {
                            InGameManager.instance.m_uiInven.ClickPopupClose();
                        });
                    }
                    else
                    {
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["purchase_complete"], CDataManager.m_LocalText["ok"]);
                    }
                    break;
                }
            // A cash shortage also closes the gold shop. Outside the inventory, OK sends the
            // player to the CASH tab of the shop; inside the inventory, OK only closes the
            // inventory popup.
            case ErrorCode.BLAME_NOT_ENOUGH_CASH:
                {
                    InGameManager.instance.m_uiGoldShopPopup.ClickClose();
                    if (InGameManager.instance.m_uiInven.GetActiveInventory())
                    {
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], delegate()
                        {
                            InGameManager.instance.m_uiInven.ClickPopupClose();
                        });
                    }
                    else
                    {
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], delegate ()
                        {
                            UI_Menu.GotoShop(UI_Shop.eSTATE.CASH);
                        });
                    }
                    break;
                }
            // FAIL ends quietly, with no popup and no change to goods.
            case ErrorCode.FAIL:
                {
                        break;
                }
            default:
                {
                    // Any other code shows the localized wrong_request text with the error code
                    // appended on a second line. The inventory-aware OK behaviour is the same as
                    // in the success branch.
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;

                    if (InGameManager.instance.m_uiInven.GetActiveInventory())
                    {
                        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], delegate ()
                        {
                            InGameManager.instance.m_uiInven.ClickPopupClose();
                        });
                    }
                    else
                    {
                        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    }
                    break;
                }
        }
    }


    public void ReceiveFreeGiftRepl(string strMessageType, object body)
    {
        // This handler does not remove the Indicator, unlike the coin-box handler above.
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.FREE_GIFT_REPL);
        if (jo == null)
        {
            return;
        }

        FreeGiftRepl replMessage = jo as FreeGiftRepl;
        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // popup_type and drop_info.drop_type are cast straight to client enums, so
                    // their numeric values must line up with UI_FreeGiftPopup.eTYPE and
                    // eDROP_TYPE.
                    UI_FreeGiftPopup.eTYPE type = (UI_FreeGiftPopup.eTYPE)replMessage.popup_type;
                    eDROP_TYPE dropType = (eDROP_TYPE)replMessage.drop_info.drop_type;
                    double val = replMessage.drop_info.drop_value;
                    // The free gift button receives the popup type, drop type and drop_value and
                    // sets up the popup from them.
                    InGameManager.instance.m_uiFreeGiftButton.SetFreeGiftPopup(type, dropType, val);
                    break;
                }
            default:
                {
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }

    public void ReceiveTakeFreeGift(string strMessageType, object body)
    {
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.TAKE_FREE_GIFT_REPL);
        if (jo == null)
        {
            return;
        }

        TakeFreeGiftRepl replMessage = jo as TakeFreeGiftRepl;
        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // type selects which balance is updated. Values 8 and 1 share the gold branch.
                    // A value not listed updates nothing here but still reaches
                    // SetTakeFreeGift_Show below.
                    switch (replMessage.type)
                    {
                        case 8:
                        case 1:
                            {
                                // Gold goes through SetGoods with add_gold, while coin and cash go
                                // through InsertGoods with the remain_ fields.
                                UserManager.instance.SetGoods(RewardType.RT_GOLD, replMessage.add_gold);
                                break;
                            }
                        case 9:
                            {
                                UserManager.instance.InsertGoods(RewardType.RT_COIN, replMessage.remain_coin);
                                break;
                            }
                        case 10:
                            {
                                UserManager.instance.InsertGoods(RewardType.RT_CASH, replMessage.remain_cash);
                                break;
                            }
                        case 11:
                            {
                                // The potion code is cast to int and the count to uint before
                                // AddPotion is called.
                                PlayerManager.instance.AddPotion((int)replMessage.p_potion.code, (uint)replMessage.p_potion.count);
                                break;
                            }
                    }
                    // This runs after the inner switch for every type value, casting it to
                    // eDROP_TYPE and showing value in the free gift popup.
                    InGameManager.instance.m_uiFreeGiftPopup.SetTakeFreeGift_Show((eDROP_TYPE)replMessage.type, replMessage.value);
                    break;
                }
            default:
                {
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }
    #region NO_USE. 튜토리얼 스킵/성공에 대한 리시브.
    // 튜토리얼 스킵
    public void ReceiveSkipTutorialRepl(string strMessageType, object body)
    {
        // The Indicator is removed before parsing, as in the other handlers that start this way.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.SKIP_TUTORIAL_REPL);
        if (jo == null)
        {
            return;
        }

        blame_messages.SkipTutorialRepl replMessage = jo as blame_messages.SkipTutorialRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The game is unpaused before the tutorial state from the reply is applied.
                    InGameManager.instance.NetworkPause(false);
                    // The tutorials list is checked on every success, whether or not result_skip
                    // is present.
                    TutorialManager.instance.Check_LoginCompleteTutorial(replMessage.tutorials);
                    // Skip handling runs only when result_skip is present. Without it, only the
                    // login tutorial check above takes effect.
                    if (replMessage.result_skipSpecified)
                    {
                        TutorialManager.instance.SetSkipMyTutorial(replMessage.result_skip);
                        // m_TutoialStart_Popup chooses the path. When it is set, the flag is
                        // cleared and TutorialSkip(false) is called; when it is not set, every
                        // tutorial is marked complete.
                        if (InGameManager.instance.m_TutoialStart_Popup)
                        {
                            InGameManager.instance.m_TutoialStart_Popup = false;
                            InGameManager.instance.TutorialSkip(false);
                        }
                        else
                        {
                            TutorialManager.instance.SetAllTutoialComplete();
                        }
                    }
                    break;
                }
            // FAIL does nothing. With no default case, any other code also leaves state unchanged.
            case ErrorCode.FAIL:
                {
                    break;
                }
        }

    }

    // 튜토리얼 컴플인스 저장.
    public void ReceiveSetTutorial(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.SET_TUTORIAL_REPL);
        if (jo == null)
        {
            return;
        }

        blame_messages.SetTutorialRepl replMessage = jo as blame_messages.SetTutorialRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // A null tutorial_result_info list skips the loop. Inside the loop, only boss
                    // battle and story entries are acted on; other types are ignored.
                    if (replMessage.tutorial_result_info != null)
                    {
                        for (int i = 0; i < replMessage.tutorial_result_info.Count; i++)
                        {
                            switch (replMessage.tutorial_result_info[i].type)
                            {
                                case TutorialType.TUTORIAL_BOSSBATTLE:
                                    {
                                        if (replMessage.tutorial_result_info[i].is_complete)
                                        {
                                            // A completed boss battle entry sets
                                            // m_CompleteTutoria. An incomplete entry leaves it as
                                            // it was.
                                            TutorialManager.instance.m_CompleteTutoria = true;
                                        }
                                        break;
                                    }
                                case TutorialType.TUTORIAL_STORY:
                                    {
                                        if (replMessage.tutorial_result_info[i].is_complete)
                                        {
                                            // A completed story entry closes the summon tutorial,
                                            // but only when m_Complete_SummonTutorial is still
                                            // false, so a finished summon tutorial is not closed
                                            // twice.
                                            if (!TutorialManager.instance.m_Complete_SummonTutorial)
                                            {
                                                TutorialManager.instance.m_SummonTutorial.SetTutorialCloseing();
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                    break;
                }
            // This code ends the handler with no message.
            case ErrorCode.BLAME_CANNT_CHANGE_TUTORIAL_STATE:
                {
                    break;
                }
        }
    }

    public void ReceiveSetFinishTutorial(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.SET_FINISH_TUTORIAL_REPL);
        if (jo == null)
        {
            return;
        }

        blame_messages.SetFinishTutorialRepl replMessage = jo as blame_messages.SetFinishTutorialRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    if (replMessage.tutorial_result_info != null)
                    {
                        // Each result entry is checked by type. Story and blacksmith entries are
                        // handled; other types are skipped.
                        for (int i = 0; i < replMessage.tutorial_result_info.Count; i++)
                        {
                            switch (replMessage.tutorial_result_info[i].type)
                            {
                                case TutorialType.TUTORIAL_STORY:
                                    {
                                        if (replMessage.tutorial_result_info[i].is_complete)
                                        {
                                            if (!TutorialManager.instance.m_Complete_SummonTutorial)
                                            {
                                                TutorialManager.instance.m_SummonTutorial.SetTutorialCloseing();
                                            }
                                        }
                                        break;
                                    }
                                case TutorialType.TUTORIAL_BLACKSMITHSHOP:
                                    {
                                        // The enchant tutorial starts only when the blacksmith
                                        // entry is complete and m_Complete_ItemEnchantTutorial is
                                        // still false.
                                        if (replMessage.tutorial_result_info[i].is_complete && !TutorialManager.instance.m_Complete_ItemEnchantTutorial)
                                        {
                                            TutorialManager.instance.m_EnchantTutorial.SetStartEnchantTutorial();
                                        }
                                        break;
                                    }
                            }
                        }
                    }

                    // Each material in the reply is parsed into ItemData by NetworkManager and
                    // then put into the inventory in list order.
                    if (replMessage.materials != null)
                    {
                        for (int i = 0; i < replMessage.materials.Count; i++)
                        {
                            ItemData itemData = NetworkManager.instance.ParseMaterialInfo(replMessage.materials[i]);
                            InventoryManager.instance.PutBaseMaterialToInventory(itemData);
                        }
                    }
                        

                    // Gold is set from add_gold only when the field was sent.
                    if (replMessage.add_goldSpecified)
                        UserManager.instance.SetGoods(RewardType.RT_GOLD, replMessage.add_gold);

                    
                    // The blacksmith shop is forced into the ENCHANT state on every success,
                    // whichever tutorial entries the reply carried.
                    InGameManager.instance.m_uiBlacksmithShop.ForceState(EBlacksmithShopState.ENCHANT);
                    break;
                }
            case ErrorCode.BLAME_CANNT_CHANGE_TUTORIAL_STATE:
                {
                    break;
                }
        }
    }
    #endregion

    #region NO_USE. 미션.
    //미션 보상.
    public void ReceiveRewardMissionRepl(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.REWARD_MISSION_REPL);
        if (jo == null)
        {
            return;
        }

        RewardMissionRepl replMessage = jo as RewardMissionRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The mission being rewarded is read from m_RewardMissionData, which must
                    // already hold the mission this reply is for.
                    MissionData missionData = MissionManager.instance.m_RewardMissionData;

                    // mission_Repeat of 0 marks the mission eHAVE_CLEARED. Any other value resets
                    // currentProgress to 0 and sets eNOT_CLEAR, so the mission can be done again.
                    if (MissionManager.instance.m_RewardMissionData.mission_Repeat == 0)
                    {
                        MissionManager.instance.SetRewardState(missionData, eMISSION_CLEAR_STATE.eHAVE_CLEARED);
                    }
                    else
                    {
                        MissionManager.instance.m_RewardMissionData.currentProgress = 0;
                        MissionManager.instance.SetRewardState(missionData, eMISSION_CLEAR_STATE.eNOT_CLEAR);
                    }

                    // Gold uses SetGoods and cash uses InsertGoods, each only when its Specified
                    // flag is set.
                    if (replMessage.reward_goldSpecified)
                        UserManager.instance.SetGoods(RewardType.RT_GOLD, replMessage.reward_gold);
                    if (replMessage.reward_cashSpecified)
                        UserManager.instance.InsertGoods(RewardType.RT_CASH, replMessage.reward_cash);
                    // The potion reward is applied with SetTotalPotion and only when reward_potion
                    // is non-null.
                    if (replMessage.reward_potion != null)
                        PlayerManager.instance.SetTotalPotion((int)replMessage.reward_potion.code, (uint)replMessage.reward_potion.count);

                    // The reward popup appears only when the menu is in the MISSION or ACHIEVEMENT
                    // state and that panel exists. The title key depends on which state it is; in
                    // any other state, rewards are applied but no popup appears.
                    if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null)
                    {
                        UI_Menu.Instance.m_uiMissionReward.Show(CDataManager.m_LocalText["mission_reward"], missionData.reward_Type, missionData.reward_Index_Warrior, missionData.reward_Value);
                    }
                    else if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.ACHIEVEMENT && UI_Menu.Instance.m_uiAchievement != null)
                    {
                        UI_Menu.Instance.m_uiMissionReward.Show(CDataManager.m_LocalText["achievement_reward"], missionData.reward_Type, missionData.reward_Index_Warrior, missionData.reward_Value);
                    }
                    break;
                }
            // For this code the mission is still marked eHAVE_CLEARED and the
            // already_have_received_reward popup is shown. On OK, the mission list is refreshed if
            // the mission panel is open.
            case ErrorCode.BLAME_NOT_FINISHED_MISSION:
                {
                    MissionData missionData = MissionManager.instance.m_RewardMissionData;
                    MissionManager.instance.SetRewardState(missionData, eMISSION_CLEAR_STATE.eHAVE_CLEARED);
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["already_have_received_reward"], () =>
                    {
                        if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null)
                        {
                            UI_Menu.Instance.m_uiMission.RefreshContents();
                        }
                    });
                    break;
                }
            case ErrorCode.FAIL:
                {
                    break;
                }
            default:
                {
                    // The default case shows the raw text "Err : " plus the code, not localized
                    // text.
                    PopupManager.instance.ShowPopupOneButton("Err : " + replMessage.error_code, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }

        // These steps run after the switch for every error code, but not after the early return on
        // a null reply. They refresh mission and achievement displays, unpause, and remove the
        // Indicator again.
        UI_Menu.RefreshMissionAchievement();
        InGameManager.instance.NetworkPause(false);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
    }
    #endregion


    #region 스테이지 랭킹
    public void ReceiveStageRanking(string strMessageType, object body)
    {
        // Unpausing and removing the Indicator come before parsing, so both happen even if the
        // reply cannot be read.
        InGameManager.instance.NetworkPause(false);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.STAGE_RATING_LIST_REPL);
        if (jo == null)
        {
            return;
        }

        StageRankingListRepl replMessage = jo as StageRankingListRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // nCurFloor becomes the index of the first ranker whose floor equals the local
                    // player's m_MaxFloor, or stays -1 when none match. For example, ranker floors
                    // 12, 10, 10 with a max floor of 10 give an index of 1.
                    int nCurFloor = -1;

                    if (replMessage.cur_group_rankers != null)
                    {
                        // m_CurGroupRankers is emptied and refilled only when cur_group_rankers
                        // was sent. A null list in the reply leaves the previous rankers in place.
                        if (InGameManager.instance.m_CurGroupRankers != null)
                            InGameManager.instance.m_CurGroupRankers.Clear();

                        for (int i = 0; i < replMessage.cur_group_rankers.Count; i++)
                        {
                            if (nCurFloor == -1 && replMessage.cur_group_rankers[i].floor == PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxFloor)
                                nCurFloor = i;

                            InGameManager.instance.m_CurGroupRankers.Add(replMessage.cur_group_rankers[i]);
                        }
                    }

                    // m_GroupRankers is cleared even when grade_ranks is null, so a missing list
                    // leaves it empty.
                    if (InGameManager.instance.m_GroupRankers != null)
                        InGameManager.instance.m_GroupRankers.Clear();

                    if (replMessage.grade_ranks != null)
                    {
                        for (int i = 0; i < replMessage.grade_ranks.Count; ++i)
                            InGameManager.instance.m_GroupRankers.Add(replMessage.grade_ranks[i]);
                    }

                    // SetRanking receives the matched index, which may be -1 when no ranker is on
                    // the player's max floor.
                    UI_Menu.Instance.SetRanking(nCurFloor);

                    break;
                }
            case ErrorCode.FAIL: // 이미 받았음.
                break;
            // A rate-server-not-initialized code falls through to the default case. Both reset the
            // menu state to NONE and show wrong_request with the code.
            case ErrorCode.BLAME_RATE_SERVER_NOT_INITIALIZED:
            default:
                {
                    UI_Menu.Instance.SetState(UI_Menu.eSTATE.NONE);
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                }
                break;
        }
    }
    #endregion

    #region 점프 스테이지
    public void ReceiveJumpStageFloor(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.JUMP_STAGE_FLOOR_REPL);
        if (jo == null)
        {
            return;
        }

        JumpStageFloorRepl replMessage = jo as JumpStageFloorRepl;

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The jump count and rebirth stone are updated only when sent.
                    // current_stage_floor is always written.
                    if (replMessage.today_jump_countSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_FloorJumpingCount = replMessage.today_jump_count;
                    if (replMessage.rermain_rebirth_stoneSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].RebirthStone = replMessage.rermain_rebirth_stone;

                    // The current floor is written before CleanUpFloor and before the stage number
                    // is derived from GetModefiedCurrentFloor.
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor = replMessage.current_stage_floor;

                    InGameManager.instance.CleanUpFloor();

                    // The stage number is 10000 plus the modified floor. For example, a result of
                    // 37 gives stage 10037, which is passed to SetNextStageDatas.
                    int nStageNum = 10000 + InGameManager.instance.GetModefiedCurrentFloor();

                    InGameManager.instance.SetNextStageDatas(nStageNum);

                    // The next theme is cleared and loading is set to JUMP_UNLOCK_CHECK. Auto next
                    // floor is turned off, the flow state becomes GOOUT_GAME, and the save state
                    // is reset to NONE.
                    InGameManager.instance.SetClearNextTheme();
                    InGameManager.instance.SetNextStageForLoad(NextStageState.JUMP_UNLOCK_CHECK);
                    InGameManager.instance.m_bAutoNextFloor = false;
                    InGameManager.instance.m_GameFlowState = InGameManager.eGAME_FLOW_STATE.GOOUT_GAME;
                    InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
                    break;
                }
            // Each jump failure code maps to its own localized message key. All of them use a
            // plain one-button popup.
            case ErrorCode.BLAME_NOT_ENOUGH_HOLY_STONE_TO_JUMP:
                {
                    string msg = CDataManager.m_LocalText["notEnoughRebirthStone"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
            case ErrorCode.BLAME_EXCEED_LIMIT_COUNT_TO_JUMP_FLOOR:
                {
                    string msg = CDataManager.m_LocalText["msg_limit_jumpfloor"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
            case ErrorCode.BLAME_EXEED_CAN_JUMP_FLOOR:
                {
                    string msg = CDataManager.m_LocalText["err_msg_over_req_jumpfloor"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
            default:
                {
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }
    #endregion

    #region Pvp
    public void ReceiveMatching4v4Pvp(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.MATCHING_4v4_PVP_REPL);
        if (jo == null)
        {
            return;
        }

        Matching4v4PvpRepl replMessage = jo as Matching4v4PvpRepl;

        // The PvP button collider is turned back on for every reply that parses, before the error
        // code is checked.
        InGameManager.instance.m_uiIngameMenu.SetPvpButtonColiderActive(true);

        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // On success, the game is paused and the UI hidden before the lobby opens.
                    InGameManager.instance.m_bPauseAll = true;
                    
                    InGameManager.instance.SetHideUI(true);

                    // The charge fields change only when finish_charge is sent. false stores the
                    // finish time and starts charging; true resets the time to 0 and stops
                    // charging.
                    if (replMessage.finish_chargeSpecified)
                    {
                        if (!replMessage.finish_charge)
                        {
                            PlayerManager.instance.m_FinishPvpTicketChargeTime = replMessage.ticket_charge_finish_time;
                            PlayerManager.instance.m_bStartPvpTicketCharge = true;
                        }
                        else
                        {
                            PlayerManager.instance.m_FinishPvpTicketChargeTime = 0;
                            PlayerManager.instance.m_bStartPvpTicketCharge = false;
                        }
                    }

                    // The remaining ticket count is written to the local player only when sent.
                    if (replMessage.remain_pvp_ticketSpecified)
                    {
                        PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].pvpTicket = replMessage.remain_pvp_ticket;
                    }

                    // The lobby is activated first and then filled with the player's rank and
                    // record, pets, top rankers and ticket charging time.
                    InGameManager.instance.m_uiPvpLobby.SetActive(true);
                    InGameManager.instance.m_uiPvpLobby.SetMyInfo(replMessage.my_rank, replMessage.my_maxrank, replMessage.my_wincount, replMessage.my_losecount, replMessage.my_drawcount, replMessage.challenger_name, replMessage.my_pvpscore);
                    InGameManager.instance.m_uiPvpLobby.SetMyPets();
                    InGameManager.instance.m_uiPvpLobby.SetTopRankers(replMessage.top_rankers);
                    InGameManager.instance.m_uiPvpLobby.SetTicketChargingTime();

                    // The main menu and combo UI are hidden while the lobby is shown.
                    InGameManager.instance.m_uiMenu.gameObject.SetActive(false);
                    InGameManager.instance.m_uiCombo.gameObject.SetActive(false);

                    break;
                }
            case ErrorCode.FAIL_PVP_SEASON_END:
                {
                    // This message is a fixed string with an inline color tag, not an m_LocalText
                    // entry.
                    string msg = "PVP 시즌 정산 중입니다." + "\n" + "[FF7900FF]점검시간 AM 04:00 ~ AM 05:00[-]";
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
            // This code shows the not_response_leaderboard text.
            case ErrorCode.BLAME_MATCH_COST_IS_NOT_ENOUGH:
                {
                    string msg = CDataManager.m_LocalText["not_response_leaderboard"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break; 
                }
            default:
                {
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }

    public void ReceiveGet4v4PvpHighRankers(string strMessageType, object body)
    {
        // Unpausing and removing the Indicator happen before parsing, so they run even on a null
        // reply.
        InGameManager.instance.NetworkPause(false);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.GET_4v4_PVP_RANKERS_REPL);
        if (jo == null)
        {
            return;
        }

        Get4v4PvpHighRankersRepl replMessage = jo as Get4v4PvpHighRankersRepl;
        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The whole my_rank object is stored, and only its rank field is passed to the
                    // lobby.
                    InGameManager.instance.m_MyPvpRanking = replMessage.my_rank;
                    InGameManager.instance.m_uiPvpLobby.RefreshMyRank(replMessage.my_rank.rank);

                    // Rankers are appended to m_PvpRanking. This handler does not clear the list
                    // first, so any entries it already holds remain.
                    for (int i = 0; i < replMessage.rankers.Count; i++)
                    {
                        InGameManager.instance.m_PvpRanking.Add(replMessage.rankers[i]);
                    }

                    // The UI is unhidden. The ranking panel is opened if it is inactive, or
                    // refreshed with RankUpdataSetState if it is already showing.
                    InGameManager.instance.SetHideUI(false);
                    if (!InGameManager.instance.m_uiPvpRanking.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiPvpRanking.SetActivePvpRanking(true);
                    }
                    else
                    {
                        InGameManager.instance.m_uiPvpRanking.RankUpdataSetState();
                    }

                    break;
                }
            case ErrorCode.BLAME_MATCH_COST_IS_NOT_ENOUGH:
            {
                    string msg = CDataManager.m_LocalText["not_response_leaderboard"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
            }
            default:
                {
                    // The default case hides the UI again before showing the error popup.
                    InGameManager.instance.SetHideUI(true);
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }


    public void ReceivePickUpPvpPlayer(string strMessageType, object body)
    {
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.PICK_4v4_PVP_PLAYER_REPL);
        if (jo == null)
        {
            return;
        }

        Pick4v4PvpPlayerRepl replMessage = jo as Pick4v4PvpPlayerRepl;
        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The local player's hit points are restored to maximum and the combo count
                    // reset to 0 before the match is set up.
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT
                        = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.damageCalculationData.fMAX_HIT_POINT;
                    PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_ComboCount = 0;

                    // The local pets, summon slot group and pet slot info are set from the reply
                    // before the opponent's data is loaded.
                    PlayerManager.instance.SetMyPets(replMessage.my_pets);
                    PlayerInfo npcInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
                    NpcManager.instance.SummonSlotGroupInit(npcInfo.m_SummonSlotGroup);
                    NpcManager.instance.SetPetSlotInfo(replMessage.pet_slot_infos);


                    // Opponent data goes into RaidManager. A fresh CharacterLobbyInfo is created,
                    // and LoadPlayerInfo fills player slot 1, which the lines below read as the
                    // opponent's entry in m_PlayerInfo.
                    RaidManager.instance.SetNonSyncPvpPlayerPets(replMessage.pvp_player_pets);
                    RaidManager.instance.m_NonPvpPlayer = new CharacterLobbyInfo();
                    PlayerManager.instance.LoadPlayerInfo(RaidManager.instance.m_NonPvpPlayer.playerInfo, 1);
                    // The local player's attack combo set is copied into RaidManager.
                    RaidManager.instance.m_AttackComboSet = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_charController.m_AttackComboSet;

                    // PvP player items are reloaded only when the local player and slot 1 have
                    // different job types.
                    if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType != PlayerManager.instance.m_PlayerInfo[1].jobType)
                    {
                        InGameManager.instance.LoadPvpPlayerItems();
                    }

                    // The opponent's skills, stats (SetMyShop with slot 1), summon slot group and
                    // pet slot info are applied in this order.
                    RaidManager.instance.SetPvpPlayerSkill(replMessage.pvp_player_skills);
                    PlayerManager.instance.SetMyShop(replMessage.pvp_player_stats, 1);
                    NpcManager.instance.SummonSlotGroupInit(PlayerManager.instance.m_PlayerInfo[1].m_SummonSlotGroup);
                    RaidManager.instance.SetNonSyncPvpPlayerPetSlotInfo(replMessage.pvp_player_pet_slot_infos);

                    // The map is looked up by RaidManager.dungeonID, and its StageFileName becomes
                    // the scene map name.
                    MapData newMap = MapManager.instance.GetMapDataByStageIndex(RaidManager.instance.dungeonID);

                    MapManager.instance.m_strSceneMapName = newMap.StageFileName;
                    // The eTRIED_PVP mission is checked and the current floor cleaned up before
                    // the scene changes.
                    MissionManager.instance.CheckMission(eMISSION_KIND.eTRIED_PVP);
                    InGameManager.instance.CleanUpFloor();

                    // The same dungeonID also sets the spawn trigger index and LastPlayMapData.
                    SpawnDataManager.instance.EventTriggerIndex = RaidManager.instance.dungeonID;

                    int mapNum = RaidManager.instance.dungeonID;

                    MapManager.instance.LastPlayMapData = MapManager.instance.GetMapDataByStageIndex(mapNum);

                    // Both SceneManager and RaidManager are switched to the non-sync PvP mode
                    // before the fade step is reset and the lobby scene is entered.
                    SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eNONSYNC_PVP);
                    RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONSYNC_PVP;
                    InGameManager.instance.m_fadeOutStep = 0;
                    SceneManager.instance.GoDirectToMyLobby();

                    // The main flow moves to eCONTENTS and the boss HP bar is hidden.
                    LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

                    InGameManager.instance.m_uiBossHP.gameObject.SetActive(false);

                    // In this handler the Indicator is removed only here, at the end of the
                    // success path.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
                    break;
                }
            case ErrorCode.BLAME_NOT_ENOUGH_PVP_TICKET:
                {
                    string msg = CDataManager.m_LocalText["not_enough_ticket"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
            // A cash shortage shows not_enough_gem, with no shop redirect.
            case ErrorCode.BLAME_NOT_ENOUGH_CASH:
            {
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"]);
            }
            break;
            default:
                {
                    // The default case hides the UI before the error popup.
                    InGameManager.instance.SetHideUI(true);
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }

    public void ReceiveLoadPvpComplete(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.LOAD_4v4_PVP_COMPLETE_REPL);
        if (jo == null)
        {
            return;
        }

        Load4v4PvpCompleteRepl replMessage = jo as Load4v4PvpCompleteRepl;
        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    if (replMessage.total_cashSpecified)
                    {
                        // total_cash is passed to InsertGoods only when sent.
                        UserManager.instance.InsertGoods(RewardType.RT_CASH, replMessage.total_cash);
                    }

                    if (replMessage.ticket_charge_finish_timeSpecified)
                    {
                        // The charge finish time is recorded only when it is sent and greater than
                        // zero. A zero or missing value leaves the existing charge state as it
                        // was.
                        if (replMessage.ticket_charge_finish_time > 0)
                        {
                            PlayerManager.instance.m_FinishPvpTicketChargeTime = replMessage.ticket_charge_finish_time;
                            PlayerManager.instance.m_bStartPvpTicketCharge = true;
                        }
                    }

                    // The remaining ticket count is written to the local player only when sent.
                    if (replMessage.remain_pvp_ticketSpecified)
                    {
                        PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].pvpTicket = replMessage.remain_pvp_ticket;
                    }

                    // 젬으로 입장해도, 상대방 Info는 표시바람.
                    InGameManager.instance.m_bEnterPvpByCash = false;

                    // The PvP ready countdown component is shown once the reply has been applied.
                    SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PvpReadyCountDown);
                    break;
                }
            default:
                {
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }

    public void Receive4v4PvpResult(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        FunMessage funmessage = body as FunMessage;

        object jo = FunapiMessage.GetMessage(funmessage, MessageType.RESULT_4v4_REPL);
        if (jo == null)
        {
            return;
        }

        Result4v4PvpRepl replMessage = jo as Result4v4PvpRepl;
        switch (replMessage.error_code)
        {
            case ErrorCode.BLAME_SUCCESS:
                {
                    // The end screen is initialised with the whole reply before it is activated.
                    InGameManager.instance.m_uiPvpEnd.InitResult(replMessage);
                    InGameManager.instance.m_uiPvpEnd.gameObject.SetActive(true);

                    // Each reward potion in the list is added with its code cast to int and its
                    // count cast to uint.
                    for (int i = 0; i < replMessage.reward_potion.Count; i++)
                        PlayerManager.instance.AddPotion((int)replMessage.reward_potion[i].code, (uint)replMessage.reward_potion[i].count);
                    break;
                }
            // A result timeout ends the handler with no popup.
            case ErrorCode.BLAME_MILLISECONDS_RESULT_TIMEOUT: // 거의 실패하는 경우는 없음.
                {
                    break;
                }
            // This code shows the not_response_leaderboard text, as in the other PvP handlers.
            case ErrorCode.BLAME_MATCH_COST_IS_NOT_ENOUGH:
            {
                    string msg = CDataManager.m_LocalText["not_response_leaderboard"];

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
            }
            default:
                {
                    // Any other code shows wrong_request with the error code on a second line.
                    string msg = CDataManager.m_LocalText["wrong_request"] + '\n' + replMessage.error_code;

                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"]);
                    break;
                }
        }
    }
    #endregion
}
