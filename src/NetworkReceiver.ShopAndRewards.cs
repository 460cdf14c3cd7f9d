/*
 * Handles the server's replies for shop purchases, pet random boxes, flat-rate items, raid
 * invitations, heartbeats, attendance, inventory expansion, skills and several rewards. Every
 * handler follows the same path. It casts the body to the network message container and asks
 * GetMessage for the reply of one expected type. If that yields null it returns at once; otherwise
 * it branches on error_code. On success the handlers write the reply into shared singletons such
 * as NpcManager, UserManager, PlayerManager and InGameManager and then refresh whichever UI pieces
 * are open. Most failures end in a one-button popup that shows the error code's enum name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Text;
using blame_messages;

public partial class NetworkReceiver
{
    /// <summary>
    /// Applies a pet random box reply. It marks the purchase finished, then on success adds each
    /// returned pet to the local summon records, applies any goods totals and closes the gacha
    /// flow. Three error codes each have their own popup, and every other code does nothing.
    /// </summary>
    public void ReceiveusePetRandomBox(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        // GetMessage is given the exact reply type this handler expects; a null result means the
        // body did not hold that reply, and the handler returns without changing any state,
        // PurchaseState included.
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_UsePetRandomBoxRepl);
        if (null == message)
            return;

        UsePetRandomBoxRepl receiveMessage = message as UsePetRandomBoxRepl;

        // This is set before the error code is examined, so every outcome that gets this far,
        // success, any error and even the empty ServerError branch, leaves the shop out of its
        // pending purchase state.
        UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.COMPLETE;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // If a successful reply carries no pets list, nothing further runs: no goods are
            // applied, the indicator is not hidden and PurchaseComplete is never called.
            if (null != receiveMessage.pets)
            {

                // The gacha UI is told how many pets to expect before the loop, and PurchaseSummon
                // then runs once per pet in reply order, so the two counts match.
                InGameManager.instance.m_uiShop.UiGacha.PurchaseInitialize(receiveMessage.pets.Count);

                // GachaPurchaseData is read after PurchaseInitialize and goes to SendLogAppEvent
                // once per reply, not once per pet.
                ShopData pkg_Shop = InGameManager.instance.m_uiShop.UiGacha.GachaPurchaseData;
                InGameManager.instance.m_uiShop.SendLogAppEvent(pkg_Shop);

                // The summon card view is fetched once and used only when a pet is acquired for
                // the first time.
                UI_SummonInfo Card = InGameManager.instance.m_uiSummon.m_SummonInfo;

                for (int i = 0; i < receiveMessage.pets.Count; i++)
                {
                    // The reply's pet index is used directly as the position in
                    // m_PlayerSummonList, m_PlayerSummonProp and Card.contents, so all three must
                    // share the same indexing.
                    int PetIndex = (int)receiveMessage.pets[i].index;

                    // First acquisition sets Acquire and isAcquire on the list entry and on the
                    // matching prop entry in one chained assignment each. The count is added
                    // rather than set, so an existing nCount is kept; for example, nCount 0 plus a
                    // reply count of 3 gives 3.
                    if (NpcManager.instance.m_PlayerSummonList[PetIndex].Acquire == false)
                    {
                        NpcManager.instance.m_PlayerSummonList[PetIndex].Acquire = NpcManager.instance.m_PlayerSummonProp[PetIndex].Summon_Check_Acquire = true;
                        NpcManager.instance.m_PlayerSummonList[PetIndex].isAcquire = NpcManager.instance.m_PlayerSummonProp[PetIndex].Summon_Check_isAcquire = true;
                        NpcManager.instance.m_PlayerSummonList[PetIndex].nCount += (int)receiveMessage.pets[i].count;
                        // The prop's Summon_nCount is copied from the list after the addition,
                        // which keeps the prop as a mirror of the list entry.
                        NpcManager.instance.m_PlayerSummonProp[PetIndex].Summon_nCount = NpcManager.instance.m_PlayerSummonList[PetIndex].nCount;

                        // Only newly acquired pets reach this call, which passes the card's
                        // m_spSummonBackAcquireOff object with false to that pet's card.
                        Card.contents[PetIndex].SetActiveAcquire(Card.contents[PetIndex].m_spSummonBackAcquireOff.gameObject, false);
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                    }
                    else
                    {
                        // For a pet already owned, only the count grows and isAcquire is set
                        // again; for example, 2 owned plus 1 received gives 3. Acquire is left as
                        // it is.
                        NpcManager.instance.m_PlayerSummonList[PetIndex].nCount += (int)receiveMessage.pets[i].count;
                        NpcManager.instance.m_PlayerSummonProp[PetIndex].Summon_nCount = NpcManager.instance.m_PlayerSummonList[PetIndex].nCount;
                        NpcManager.instance.m_PlayerSummonList[PetIndex].isAcquire = NpcManager.instance.m_PlayerSummonProp[PetIndex].Summon_Check_isAcquire = true;
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                    }
                        
                    // The up mark is updated for every pet whether it was new or already owned,
                    // using the prop entry after its count has been updated.
                    InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[PetIndex]);
                    
                    //Gacha Log
                    InGameManager.instance.m_uiShop.UiGacha.PurchaseSummon(NpcManager.instance.m_PlayerSummonList[PetIndex], receiveMessage.pets[i]);
                }

                // Cash and coin are applied only when their Specified flags are set, and the
                // reply's total value is passed to InsertGoods as it stands.
                if (receiveMessage.total_cashSpecified)
                {
                    UserManager.instance.InsertGoods(blame_messages.RewardType.blame_CASH, receiveMessage.total_cash);
                }
                if (receiveMessage.total_coinSpecified)
                {
                    UserManager.instance.InsertGoods(blame_messages.RewardType.blame_COIN, receiveMessage.total_coin);
                }

                // The indicator is hidden and the purchase completed only after all pets and goods
                // have been applied, so the gacha result sees the final counts.
                UI_Menu.HideIndicator();
                InGameManager.instance.m_uiShop.UiGacha.PurchaseComplete();
            }
        }
        else if (receiveMessage.error_code == ErrorCode.blame_NotEnoughCash)
        {
            // A cash shortage shows a popup, and the shop is hidden only when the player presses
            // OK.
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_gem"], () =>
            {
                InGameManager.instance.m_uiShop.Hide();
            });
        }
        else if(receiveMessage.error_code == ErrorCode.blame_PetRandomBoxLack)
        {
            // A lack of random boxes shows a popup but leaves the shop open.
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["randombox_error_1"], CDataManager.m_LocalText["ok"]);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_ServerError)
        {
        }

    }

    /// <summary>
    /// Applies a general shop purchase reply. Every known failure maps to a localized popup, which
    /// is suppressed while UI_Shop.IsSilence is true, and the two receipt failures also consume the
    /// store product. Success applies stats, potions, skill points, a pet, flat-rate info, goods
    /// and mailbox marks, then refreshes the open purchase UIs. After any branch an active
    /// immortality shop receives the reply.
    /// </summary>
    public void ReceivePurchaseShopItemRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_PurchaseShopItemRepl);
        if (null == message)
            return;

        PurchaseShopItemRepl receiveMessage = message as PurchaseShopItemRepl;

        // As in the pet box handler, this runs before the error branches, so every decoded reply
        // ends the pending purchase.
        UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.COMPLETE;

        // The failure branches below change no state apart from the receipt cases. Their popups
        // pass a null callback, so closing them does nothing else.
        if (receiveMessage.error_code == ErrorCode.blame_AlreadyExist)
        {
            //구매 불가
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["shop_purchased_use"], null);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_PurchaseLimitExceed)
        {
            //구매 불가
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["shop_purchased_limit"], null);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_AlreadyExistByPurchase)
        {
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["shop_purchased_same"], null);
        }
        // iOS Receipt Validation 실패 시, 다시 재구매 하도록 수정
        else if (receiveMessage.error_code == ErrorCode.blame_WrongReceipt)
        {
            // The product id comes from the shop's current PurchaseInfo rather than from the
            // reply, so PurchaseInfo must still describe the purchase this reply answers.
            SOLVITIX.IAPMgr.Instance.ConsumeProduct(UI_Shop.Instance.PurchaseInfo.productId);

            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["wrong_receipt"], null);
        }
        // 1회 구매인 상품의 재화를 받았으나 구매 실패한 경우
        else if (receiveMessage.error_code == ErrorCode.blame_AlreadyExistByReceiptConflict)
        {
            // A receipt conflict consumes the product and refreshes the open UIs with
            // ApplyValue(true), showing no popup whatever IsSilence holds.
            SOLVITIX.IAPMgr.Instance.ConsumeProduct(UI_Shop.Instance.PurchaseInfo.productId);

            // Each of the three purchase UIs is refreshed only while its GameObject is active.
            if (InGameManager.instance.m_uiShop.gameObject.activeSelf)
                InGameManager.instance.m_uiShop.ApplyValue(true);

            if (InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
                InGameManager.instance.m_uiPurchasePopup.ApplyValue(true);

            if (InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
                InGameManager.instance.m_uiFreePotionPopup.ApplyValue(true);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_NotEnoughCash)
        {
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_gem"], null);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_NotEnoughCoin)
        {
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_coin"], null);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_StatMax)
        {
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["stat_max_level"], null);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_NoError)//정상 구매 한 경우
        {
            // Count is read directly from p_stats and p_potion, so both lists must be present in a
            // successful reply even when they are empty.
            if (receiveMessage.p_stats.Count > 0)
            {
                // SetMyShop receives the whole stat list first, and SetAdd_ShopStatValue is then
                // called with 0 once per stat code in the reply.
                PlayerManager.instance.SetMyShop(receiveMessage.p_stats, 0);

                for (int i = 0; i < receiveMessage.p_stats.Count; i++)
                {
                    int Code = (int)receiveMessage.p_stats[i].code;
                    PlayerManager.instance.SetAdd_ShopStatValue(Code, 0);
                }
            }

            if (receiveMessage.p_potion.Count > 0)
            {
                for (int i = 0; i < receiveMessage.p_potion.Count; i++)
                {
                    // AddPotion gets the code cast to Int32 and the count cast to UInt32. The
                    // button refresh below depends on the code: 1 maps to HEAL, 2 to ATTACK and 3
                    // to GAME_SPEED. Any other code still adds potions but refreshes no button.
                    PlayerManager.instance.AddPotion((Int32)receiveMessage.p_potion[i].code, (UInt32)receiveMessage.p_potion[i].count);

                    long PotionCode = receiveMessage.p_potion[i].code;
                    if (PotionCode == 1)
                        InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.HEAL);
                    else if (PotionCode == 2)
                        InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.ATTACK);
                    else if (PotionCode == 3)
                        InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.GAME_SPEED);
                }
            }

            // Skill points are written to m_PlayerInfo[0] only when the reply marks them as
            // present; the total is cast to int.
            if (receiveMessage.p_skillpointSpecified)
            {
                PlayerManager.instance.m_PlayerInfo[0].MySkillPoint = receiveMessage.p_skillpoint;
                PlayerManager.instance.m_PlayerInfo[0].MyTotalSkillPoint = (int)receiveMessage.total_skillpoint;
            }

            //의뢰 드래곤
            if (receiveMessage.p_petcodeSpecified)
            {
                // p_petcode is used directly as the summon index. An owned pet gains exactly 1, so
                // 4 becomes 5, while an unowned pet has its count set to 1, which drops any
                // earlier count. The random box path adds the reply's count instead.
                if (NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].Acquire)
                {
                    NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].nCount += 1;
                    NpcManager.instance.m_PlayerSummonProp[receiveMessage.p_petcode].Summon_nCount = NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].nCount;
                    NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].isAcquire = NpcManager.instance.m_PlayerSummonProp[receiveMessage.p_petcode].Summon_Check_isAcquire = true;
                    InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                }
                else
                {
                    NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].Acquire = NpcManager.instance.m_PlayerSummonProp[receiveMessage.p_petcode].Summon_Check_Acquire = true;
                    NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].isAcquire = NpcManager.instance.m_PlayerSummonProp[receiveMessage.p_petcode].Summon_Check_isAcquire = true;
                    NpcManager.instance.m_PlayerSummonList[receiveMessage.p_petcode].nCount = NpcManager.instance.m_PlayerSummonProp[receiveMessage.p_petcode].Summon_nCount = 1;

                    UI_SummonInfo Card = InGameManager.instance.m_uiSummon.m_SummonInfo;
                    Card.contents[receiveMessage.p_petcode].SetActiveAcquire(Card.contents[receiveMessage.p_petcode].m_spSummonBackAcquireOff.gameObject, false);
                    InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                }

                // The up mark and SaveSummon run only when a pet came with the purchase; the
                // random box handler does not call SaveSummon.
                InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[receiveMessage.p_petcode]);
                LocalDBManager.instance.SaveSummon();
            }

            // FixedPrice 구매시, 서버로 부터 받은 플랫 레이트 정보를 저장
            FixedPriceManager.Instance.RegistShopPurchasedList(receiveMessage.flat_rate_info);

            // Validation defaults to true and is overridden only when the reply marks it as
            // present. For example, an unspecified flag passes true to each ApplyValue below.
            bool bValidate = true;
            if (receiveMessage.is_receipt_validateSpecified == true)
            {
                bValidate = receiveMessage.is_receipt_validate;
            }

            // The coin cap changes only when max_coin is specified; otherwise the previous cap
            // stays.
            if (receiveMessage.max_coinSpecified)
            {
                PlayerManager.instance.m_PlayerInfo[0].m_MaxGainCoin = receiveMessage.max_coin;
            }

            // Unlike the optional fields above, the remaining cash and coin are applied on every
            // successful purchase without checking any Specified flag.
            UserManager.instance.InsertGoods(blame_messages.RewardType.blame_CASH, receiveMessage.total_remain_cash);
            UserManager.instance.InsertGoods(blame_messages.RewardType.blame_COIN, receiveMessage.total_remain_coin);

            // Each open purchase UI receives the same validation result, so a failed validation
            // reaches all three.
            if (InGameManager.instance.m_uiShop.gameObject.activeSelf)
                InGameManager.instance.m_uiShop.ApplyValue(bValidate);

            if (InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
                InGameManager.instance.m_uiPurchasePopup.ApplyValue(bValidate);

            if (InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
                InGameManager.instance.m_uiFreePotionPopup.ApplyValue(bValidate);

            // 우편함 tap new mark update
            if (receiveMessage.mailbox_tap_new_0Specified)
                InGameManager.instance.m_MailBoxTapNew[0] = receiveMessage.mailbox_tap_new_0;

            // Each mailbox tab flag is overwritten only when specified and otherwise keeps its old
            // value. The mail new mark is recomputed afterwards in every case.
            if (receiveMessage.mailbox_tap_new_1Specified)
                InGameManager.instance.m_MailBoxTapNew[1] = receiveMessage.mailbox_tap_new_1;

            if (receiveMessage.mailbox_tap_new_2Specified)
                InGameManager.instance.m_MailBoxTapNew[2] = receiveMessage.mailbox_tap_new_2;

            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
        }
        else if (receiveMessage.error_code == ErrorCode.blame_ServerError)
        {
        }
        else
        {
            // Error codes not handled above show the localized wrong-request text with the code's
            // enum name on the next line.
            string sErrMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
            if (!UI_Shop.IsSilence)
                UI_Menu.ShowPopupOK(sErrMsg, null);
        }

        // This runs after every branch, including ServerError and all failures, whenever the
        // immortality shop is active, and it receives the whole reply.
        if (InGameManager.instance.m_uiImmortalityShop.gameObject.activeSelf)
        {   
            InGameManager.instance.m_uiImmortalityShop.OnReceivePurchased(receiveMessage);
        }
    }

    // FixedPrice 상점 남은 일수 카운트 요청 모두 끝난 경우 응답
    public void ReceiveFinishFlatRateShopItem(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        // The expected type is passed as a Fun.MessageType member directly rather than cast from
        // MessageType as in the other handlers. Success does nothing; a not-purchased code shows a
        // fixed message, and any other code shows the wrong-request text with the code name.
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, Fun.MessageType.finish_flat_rate_shop_item);
        if (null == message)
            return;

        FinishFlatRateShopItemRepl receiveMessage = message as FinishFlatRateShopItemRepl;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
        }
        else if (receiveMessage.error_code == ErrorCode.blame_FixedPriceNotPurchased)
        {
            string sErrMsg = ("구매하지 않은 샵 코드 입니다.");
            PopupManager.instance.ShowPopupOneButton(sErrMsg, CDataManager.m_LocalText["ok"]);
        }
        else
        {
            string sErrMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
            PopupManager.instance.ShowPopupOneButton(sErrMsg, CDataManager.m_LocalText["ok"]);
        }
    }

    /// <summary>
    /// Only failures are acted on, with a popup whose text is the raw error code name; success
    /// changes nothing.
    /// </summary>
    public void ReceiveInviteRaidRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_InviteRaidRepl);
        if (null == message)
            return;

        InviteRaidRepl receiveMessage = message as InviteRaidRepl;


        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {

        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    /// <summary>
    /// Handles an incoming raid invitation. The guards run in order: an open one- or two-button
    /// popup, the in-game flow, then notices set to NOTUSE. Any guard drops the invite silently and
    /// does not queue it. Only after all of them pass are the chat channel joined and the accept or
    /// decline popup shown.
    /// </summary>
    public void ReceiveInviteRaidMessageRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_InviteRaidMessageRepl);
        if (null == message)
            return;

        InviteRaidMessageRepl receiveMessage = message as InviteRaidMessageRepl;

        if (PopupManager.instance.m_PopupOneButton != null ||
            PopupManager.instance.m_PopupTwoButton != null) // 이미 팝업이 있다면 바로 종료
        {
            return;
        }

        if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
        {
            return;
        }

        if (MainManager.instance.m_NoticeState == eTOGGLESTATE.NOTUSE) // 필터 설정이 정 해제면 바로 종료
        {
            return;
        }

        // The party chat channel is joined before the player answers, so it is joined even if the
        // invitation is later declined.
        if (receiveMessage.chat_channelSpecified)
            ChatNetworkManager.instance.JoinChannel(receiveMessage.chat_channel, ChatNetworkManager.eCHANNEL.PARTY);

        // If the dungeon uid maps to no stage, the fixed default name is kept, so the popup always
        // has a map name.
        MapData mapData = MapManager.instance.GetMapDataByStageIndex(receiveMessage.dungeon_uid);

        string mapname = "레이드";
        if (mapData != null)
            mapname = mapData.StageName;

        StringBuilder sb = new StringBuilder();
        // The format string carries bracketed color tags for the UI text; {0} is the inviter's
        // name and {1} is the map name.
        sb.AppendFormat("[[0FFF0F]{0}[-]]님께서 [FF0F0F]{1}[-] 레이드에 초대하셨습니다.\n\n수락하시겠습니까?", receiveMessage.inviter_name, mapname);

        // The first button has a null callback, and only the second button's callback sends the
        // acceptance with the reply's dungeon uid and invitation key.
        PopupManager.instance.ShowPopupTwoButton(sb.ToString(), "아니요", "예", null, // 여기는 null이 필요하다. 기본 팝업
            () =>
            {
                RaidManager.instance.InviateRaid(receiveMessage.dungeon_uid, receiveMessage.invitation_key);
            }); // 예
    }

    /// <summary>
    /// Only failures are acted on, with the raw error code name in a popup.
    /// </summary>
    public void ReceiveConfirmRaidMessageRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ConfirmRaidMessageRepl);
        if (null == message)
            return;

        ConfirmRaidMessageRepl receiveMessage = message as ConfirmRaidMessageRepl;


        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {

        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    /// <summary>
    /// Success changes nothing, and any failure shows the raw error code name.
    /// </summary>
    public void ReceiveInviteRaidMessageResultRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_InviteRaidMessageResultRepl);
        if (null == message)
            return;

        InviteRaidMessageResultRepl receiveMessage = message as InviteRaidMessageResultRepl;


        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    /// <summary>
    /// Applies a heartbeat reply. On success it may request a daily mission sync, replaces
    /// attendance info and updates dungeon entry counts. The liveness fields at the end are updated
    /// whatever the error code.
    /// </summary>
    public void ReceiveHeartBeatRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_HeartBeatRepl);
        if (null == message)
            return;

        HeartBeatRepl receiveMessage = message as HeartBeatRepl;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // The mission sync is sent only when attend_new is both specified and true; a missing
            // flag counts as false.
            if(receiveMessage.attend_newSpecified && receiveMessage.attend_new == true) // 새로운 날 플레이 최초
            {
                NetworkManager.instance.networkSender.SendSyncDailyMissionsReq(); // 미션 새로 받아서 최신화 하기.
            }

            // Attendance info is replaced only when the list is present and non-empty, so an empty
            // list keeps the current info.
            if (receiveMessage.attend_infos != null && receiveMessage.attend_infos.Count > 0)
            {
                UserManager.instance.SetAttendInfos(receiveMessage.attend_infos, true);
            }

            if(receiveMessage.rebirthdg_enter_countSpecified)
            {
                // The entered flag is copied together with the count and is guarded only by the
                // count's Specified flag, not by a flag of its own.
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountRebirthDG = (int)receiveMessage.rebirthdg_enter_count;
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredRebirthDG = receiveMessage.has_entered_rebirth_dungeon;
            }

            if(receiveMessage.enchantdg_enter_countSpecified)
            {
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountEnchantDG = (int)receiveMessage.enchantdg_enter_count;
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredEnchantDG = receiveMessage.has_entered_enchant_dungeon;
            }
        }

        // These run for every decoded heartbeat, error or not: the pending flag is cleared and the
        // receive time is stamped with Time.time, so any reply counts as a sign of life.
        UserManager.instance.bSendLivePkt = false;
        UserManager.instance.time_RecvLivePkt = Time.time;
    }

    /// <summary>
    /// A fixed success popup or the error code name; no state changes.
    /// </summary>
    public void ReceiveCheatExpRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.cs_CheatExpRepl);
        if (null == message)
            return;

        CheatExpRepl receiveMessage = message as CheatExpRepl;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            PopupManager.instance.ShowPopupOneButton("성공", "ㅇㅇ");
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    /// <summary>
    /// Applies an attendance check reply. The attendance state and the missions are loaded before
    /// the error code is examined, so they apply even when the check fails.
    /// </summary>
    public void ReceiveCheckAttendanceRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_CheckAttendanceRepl);
        if (null == message)
            return;

        CheckAttendanceRepl receiveMessage = message as CheckAttendanceRepl;

        UserManager.instance.m_attendState = (eATTEND_STATE)receiveMessage.status;
        // Mission 초기화 여부 체크
        MissionManager.instance.LoadMission(receiveMessage.missions);
        // New marks are set after LoadMission so they are computed from the freshly loaded
        // missions.
        MissionManager.instance.SetNewMarkOnEachMission();

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // The return value of SetSceneState is cast to UI_AttendNew, so the AttendNew state
            // must yield that component. With reward_count 4, Init receives 5.
            UI_AttendNew uiAttendNew = (UI_AttendNew)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.AttendNew);
            uiAttendNew.Init(receiveMessage.reward_count + 1); // 출석 누적 보상 + 1 call 하면 ok 
        }
        else if (receiveMessage.error_code == ErrorCode.blame_AttendAlreadyExist)
        {
            // For an attendance already recorded, reward_count 4 stores 4 when the state is DONE
            // and 5 when it is NOT_YET; any other state leaves attendRewardCount unchanged.
            if (UserManager.instance.m_attendState == eATTEND_STATE.DONE)
            {
                UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = receiveMessage.reward_count;
            }
            else if (UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET)
            {
                UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = receiveMessage.reward_count + 1;
            }
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    public void ReceiveAttendanceRewardRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_AttendanceRewardRepl);
        if (null == message)
            return;

        AttendanceRewardRepl receiveMessage = message as AttendanceRewardRepl;

        // Both of these codes show the wrong-request text without the code name, unlike the
        // default branch below.
        if (receiveMessage.error_code == ErrorCode.blame_AttendNoMoreReward ||
            receiveMessage.error_code == ErrorCode.blame_InvalidRequest)
        {
            string sErrMsg = CDataManager.m_LocalText["wrong_request"];
            PopupManager.instance.ShowPopupOneButton(sErrMsg, CDataManager.m_LocalText["ok"]);

        }
        else if (receiveMessage.error_code == ErrorCode.blame_AlreadyReceivedReward)
        {
            string sErrMsg = CDataManager.m_LocalText["already_have_received_reward"];
            PopupManager.instance.ShowPopupOneButton(sErrMsg, CDataManager.m_LocalText["ok"]);
        }
        else if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // Attendance reward info is replaced only when present. The three mailbox tab flags
            // that follow are copied on every success without a Specified check, unlike in the
            // purchase handler.
            if (receiveMessage.attend_info != null)
            {
                UserManager.instance.SetAttendRewardInfo(receiveMessage.attend_info);
            }
            // 우편함 tap new mark update
            InGameManager.instance.m_MailBoxTapNew[0] = receiveMessage.mailbox_tab_new_0;
            InGameManager.instance.m_MailBoxTapNew[1] = receiveMessage.mailbox_tab_new_1;
            InGameManager.instance.m_MailBoxTapNew[2] = receiveMessage.mailbox_tab_new_2;

            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
        }
        else
        {
            string sErrMsg = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
            PopupManager.instance.ShowPopupOneButton(sErrMsg, CDataManager.m_LocalText["ok"]);
        }
    }

    public void ReceiveExtendInvenSlotRepl(string strMessageType, object body)
    {
        // The indicator is removed before the reply is decoded, so it disappears even when
        // GetMessage yields null.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ExtendInvenSlotRepl);
        if (null == message)
            return;

        ExtendInvenSlotRepl receiveMessage = message as ExtendInvenSlotRepl;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // Both counts are overwritten with the server's values rather than added to.
            UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount = receiveMessage.extended_slot_count;
            UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount = receiveMessage.extended_count;

            // Cash is applied only when remain_cash is specified.
            if (receiveMessage.remain_cashSpecified)
                UserManager.instance.InsertGoods(blame_messages.RewardType.blame_CASH, receiveMessage.remain_cash); // 보상이 1개이므로 for문 없이

            // The InventoryItems component is used without a null check, so it must exist when a
            // successful reply arrives. The order is: refresh the extend button and view, set the
            // step to 1, then show the confirmation.
            UI_InventoryItems uiInven = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
            uiInven.SetActiveExtendButton();
            uiInven.RefreshExtend();
            uiInven.inventoryStep = 1;
            // Pressing OK closes the inventory popup; the final argument passes false to
            // ShowPopupOneButton.
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inventorySlotPurchaseConfirm"], CDataManager.m_LocalText["ok"], () => {
                InGameManager.instance.m_uiInven.ClickPopupClose();
            }, false);
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    public void ReceiveReceiveWeekRewardRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ReceiveWeekRewardRepl);
        if (null == message)
            return;

        ReceiveWeekRewardRepl receiveMessage = message as ReceiveWeekRewardRepl;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // A fixed success message is shown and PvP info is requested again right away, without
            // waiting for the popup to close.
            PopupManager.instance.ShowPopupOneButton("보상을 받았습니다.\n우편함을 확인하세요.", CDataManager.m_LocalText["ok"], null, true);
            NetworkManager.instance.networkSender.SendPvpInfo();
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    public void ReceiveChangeSkillSlotRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ChangeSkillSlotRepl);
        if (null == message)
            return;

        ChangeSkillSlotRepl receiveMessage = message as ChangeSkillSlotRepl;

        // UIScene에 대한 분류화 진행
        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // The Skill_Equip component is cast and used without a null check, so it must exist
            // when a successful reply arrives.
            UI_Skill_Equip uiSkillEquip = (UI_Skill_Equip)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill_Equip);
            uiSkillEquip.ReceiveFromServer();
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }

    public void ReceiveChangeStanceRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ChangeStanceRepl);
        if (null == message)
            return;

        ChangeStanceRepl receiveMessage = message as ChangeStanceRepl;

        UI_Skill uiSkill;

        // UIScene에 대한 분류화 진행
        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // The Skill component must be present on success, since Callback_ChangeStance is
            // called on it directly.
            uiSkill = (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
            uiSkill.Callback_ChangeStance();


        }
        else
        {
            string sErrMsg = receiveMessage.error_code.ToString();
            PopupManager.instance.ShowPopupOneButton(sErrMsg, CDataManager.m_LocalText["ok"]);
        }
    }

    public void ReceiveMultiDayRewardRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ReceiveMultiDayRewardRepl);
        if (null == message)
            return;
        // 미참여 미션 보상 
        ReceiveMultiDayRewardRepl receiveMessage = message as ReceiveMultiDayRewardRepl;

        // Success does nothing, and failures show the raw error code name.
        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {

        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);

        }
    }

    public void ReceiveReceiveChapterRewardRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ReceiveChapterRewardRepl);
        if (null == message)
            return;

        ReceiveChapterRewardRepl receiveMessage = message as ReceiveChapterRewardRepl;

        // UIScene에 대한 분류화 진행
        UI_StageNewLobby uiStageLobby;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // The current scene is cast explicitly, so it must be a UI_StageNewLobby on success;
            // otherwise the cast throws an InvalidCastException.
            uiStageLobby = (UI_StageNewLobby)SceneManager.instance.GetCurrentScene();
            uiStageLobby.ReceiveFromServer(receiveMessage);


        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);

        }

    }

    public void ReceivePurchaseSkillPointRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_PurchaseSkillPointRepl);
        if (null == message)
            return;

        PurchaseSkillPointRepl receiveMessage = message as PurchaseSkillPointRepl;

        // UIScene에 대한 분류화 진행
        UI_Skill uiSkill;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
            // The purchased point count and the whole wallet come from the reply. The Skill view
            // is refreshed only if present, the BuySkillPoint component is removed, and a fixed
            // completion popup follows.
            UserManager.instance.PurchaseSkillPoint = receiveMessage.purchase_skillpoint;
            UserManager.instance.SetGoods(receiveMessage.wallet);


            uiSkill = (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);

            if (uiSkill != null)
            {
                uiSkill.SetSkillPointInfo();
            }


            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.BuySkillPoint);

            PopupManager.instance.ShowPopupOneButton("스킬 포인트 구매가 완료되었습니다.", CDataManager.m_LocalText["ok"]);
       }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }


    }

    /// <summary>
    /// Only failures are acted on, with a popup showing the raw error code name.
    /// </summary>
    public void ReceiveShowFriendInfoRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage FunMessage = body as funapi.network.fun_message.FunMessage;
        System.Object message = Fun.FunapiMessage.GetMessage(FunMessage, (Fun.MessageType)MessageType.blame_ShowFriendInfoRepl);
        if (null == message)
            return;

        ShowFriendInfoRepl receiveMessage = message as ShowFriendInfoRepl;

        if (receiveMessage.error_code == ErrorCode.blame_NoError)
        {
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"]);
        }
    }
}
