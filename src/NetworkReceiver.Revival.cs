/*
 * Handles server replies for item new-marks, multi-ticket purchases and character revival, and
 * shows point-shortage popups. Each Receive handler pulls a typed reply out of the FunMessage body
 * with FunapiMessage.GetMessage. It stops silently when no reply is found, and shows a one-button
 * popup when the reply's error code is not SUCCESS. ShowNotEnoughPoint builds a two-button popup
 * whose shop button leads through ShowShop.
 */
using UnityEngine;
using funapi.network.fun_message;
using Fun;
using MessageType = Fun.MessageType;
using blame_messages;

public partial class NetworkReceiver
{
    public void ReceiveRemoveItemNewMarkRepl(string strMessageType, object body)
    {
        FunMessage fmsg = body as FunMessage;

        //블레임 Message 요청 시 FunapiMessage class를 통해서 메시지를 Get함(code, Message)
        object repl = FunapiMessage.GetMessage(fmsg, MessageType.RemoveItemNewMarkRepl);

        // A null result means the body held no reply of this type, so the handler ends without
        // showing anything.
        if (repl == null)
            return;

        RemoveItemNewMarkRepl msg = repl as RemoveItemNewMarkRepl;

        if (msg.error_code != ErrorCode.SUCCESS)
        {
            PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"]);
            return;
        }

        // The material tap looks up each uid as sent, while every other tap casts it to int for
        // the inventory lookup; either way each listed item loses its new mark.
        if (msg.type == InventoryTapType.MaterialTap)
        {
            for (int i = 0; i < msg.uids.Count; i++)
            {
                ItemData materialItem = InventoryManager.instance.GetBaseMaterialItemByUid(msg.uids[i]);
                materialItem.itemIsNew = false;
            }
        }
        else
        {
            for (int i = 0; i < msg.uids.Count; i++)
            {
                ItemData usableItem = InventoryManager.instance.GetInventoryItemByUid((int)msg.uids[i]);
                usableItem.itemIsNew = false;
            }
        }
    }

    public void ReceivePurchaseMultiTicket(string strMessageType, object body)
    {
        FunMessage fmsg = body as FunMessage;

        //블레임 Message 요청 시 FunapiMessage class를 통해서 메시지를 Get함(code, Message)
        object repl = FunapiMessage.GetMessage(fmsg, MessageType.PurchaseMultiTicketRepl);

        if (repl == null)
            return;

        PurchaseMultiTicketRepl msg = repl as PurchaseMultiTicketRepl;

        // Only a failed purchase leads to a visible result here; a successful reply changes no
        // state in this handler.
        if (msg.error_code != ErrorCode.SUCCESS)
        {
            PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"]);
            return;
        }
    }

    public void ReceiveRisenRepl(string strMessageType, object body)
    {
        FunMessage fmsg = body as FunMessage;

        //블레임 Message 요청 시 FunapiMessage class를 통해서 메시지를 Get함(code, Message)
        object repl = FunapiMessage.GetMessage(fmsg, MessageType.RisenRepl);

        if (repl == null)
            return;

        RisenRepl msg = repl as RisenRepl;

        if (msg.error_code != ErrorCode.SUCCESS)
        {
            // The error popup puts the localized wrong-request text on the first line and the
            // error code on the next.
            string refMsg = string.Concat(CDataManager.m_LocalText["wrong_request"], "\n", msg.error_code);
            PopupManager.instance.ShowPopupOneButton(refMsg, CDataManager.m_LocalText["ok"]);
            return;
        }

        // The cash total is updated only when the server set remain_cash in the reply.
        if (msg.remain_cashSpecified)
            UserManager.instance.InsertGoods(RewardType.Cash, msg.remain_cash);

        // The local player's character is revived only after a successful reply and any cash
        // update.
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.SetCharRevival();
    }

    private void ShowShop(ShopData.eSHOP_TYPE type)
    {
        // The item state of the in-game shop opens for any shop type passed in.
        InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
    }

    private void ShowNotEnoughPoint(eDUNGEONPOINT_TYPE aType, ShopData.eSHOP_TYPE type, string refMsg = null)
    {
        string title = string.Empty,
               content = string.Empty;

        // An aType with no case leaves the title and content empty. eGOLD shows the caller's
        // refMsg as the content.
        switch (aType)
        {
            case eDUNGEONPOINT_TYPE.eAP:
                {
                    title = "AP 부족";
                    content = "입장 시 필요한 [ff370a]모험AP[-]가 부족합니다.\n[ff370a]모험 AP[-]를 충전하시겠습니까?";
                } break;

            case eDUNGEONPOINT_TYPE.eCP:
                {
                    title = "PVP 포인트 부족";
                    content = "입장 시 필요한 포인트가 부족합니다.\n[ff370a]PVP 포인트[-]를 충전하시겠습니까?";
                } break;

            case eDUNGEONPOINT_TYPE.eLP:
                {
                    title = "난투장 포인트 부족";
                    content = "입장 시 필요한 포인트가 부족합니다.\n[ff370a]난투장 포인트[-]를 충전하시겠습니까?";
                } break;

            case eDUNGEONPOINT_TYPE.eGP:
                {
                    title = "입장 포인트 부족";
                    content = "입장 시 필요한 포인트가 부족합니다.\n[ff370a]입장포인트[-]를 충전하시겠습니까?";
                } break;

            case eDUNGEONPOINT_TYPE.eGOLD:
                {
                    title = "GOLD 부족";
                    content = refMsg;
                } break;
        }

        // The cancel button gets no handler, and the second button opens the shop for the given
        // type.
        PopupManager.instance.ShowPopupTwoButton(content, CDataManager.m_LocalText["cancel"], "상점 이동", null, delegate
        {
            ShowShop(type);
        }, title);
    }

    /// <summary>
    /// Byte-backed result values, with SUCCESS as 0 and FAIL as 1.
    /// </summary>
    enum eRESULT : byte 
    { 
        SUCCESS, 
        FAIL 
    };
}
