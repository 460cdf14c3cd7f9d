/*
 * Handles server replies for the account and character flow: login, logout, duplicate-login and
 * ban broadcasts, character creation, deletion and selection, level-up, character saves, gold sync
 * and mission submission. Each public receive method has the same shape. It unwraps the FunMessage
 * with FunapiMessage.GetMessage for its own MessageType and returns quietly if that yields null.
 * It then casts the message to the matching reply type and switches on error_code. Success
 * branches write into shared singleton managers (PlayerManager, UserManager, InGameManager,
 * LocalDBManager, NpcManager and others), and most failures show a one-button popup built from
 * localized text.
 */
using Fun;
using funapi.network.fun_message;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NetworkReceiver
{
    /// <summary>
    /// Reads the "nResult" entry of a parsed JSON result and maps it to eRESULT. Only the value 1
    /// counts as success. A missing key throws KeyNotFoundException from the dictionary indexer,
    /// and a non-numeric value throws from Int32.Parse.
    /// </summary>
    private eRESULT IsSuccess(Dictionary<string, object> dicResult)        //결과값 체크
    {
        // ToString followed by Parse accepts either a boxed integer or a numeric string. For
        // example, a stored "1" or 1 both become 1.
        int result = Int32.Parse(dicResult["nResult"].ToString());
        // Any other number, such as 0 or -1, falls to FAIL, so callers cannot tell different
        // failure codes apart from this result.
        if (result == 1)
         {
             return eRESULT.SUCCESS;
         }
         else 
         {
             return eRESULT.FAIL;
         }
    }

    /// <summary>
    /// Produces a dictionary by serializing the input to a JSON string and parsing it back, so the
    /// caller gets a freshly built dictionary rather than the object it passed in.
    /// </summary>
    private Dictionary<string, object> GetResultFromJson(object json)           //json으로 부터 결과값 Dictionary 받아오기
    {
        // The `as` cast yields null for any input that is not a Dictionary<string, object>, so
        // only dictionaries carry their contents through the round trip.
        string ResultString = MiniJSON.Json.Serialize(json as Dictionary<string, object>);

		return (Dictionary<string, object>)MiniJSON.Json.Deserialize(ResultString);
	}


    //======================= receive method =======================


    public void ReceiveLogin(string strMessageType, object body)
    {
        // The indicator is removed before the message is checked, so the waiting UI goes away even
        // when the reply cannot be decoded and the method returns early.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage responseMessage = body as FunMessage;
        // GetMessage is asked for the LOGIN_REPL payload specifically. A null result means this
        // body did not carry that reply, and nothing else is done.
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.LOGIN_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.LoginRepl receiveMessage = message as blame_messages.LoginRepl;
        // Two error codes get dedicated popups, ERROR_NONE runs the login path, and every other
        // code shows its raw enum name in a generic popup.
        switch (receiveMessage.error_code)
        {
            //클라이언트 버전 불일치
            case blame_messages.ErrorCode.ERROR_CLIENT_VERSION_IS_NOT_THE_SAME:
                // The popup's confirm action opens the store page for the app, so a version
                // mismatch leads the player to update instead of retrying.
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["app_update"], CDataManager.m_LocalText["ok"],
                    () => { Application.OpenURL("market://details?id=com.example.battlegame"); }, false);
                break;
            //운영자 Ban 당함
            case blame_messages.ErrorCode.ERROR_ID_BANNED:
                // A null callback means confirming the ban popup only closes it, and no further
                // login step runs.
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["id_banned"], CDataManager.m_LocalText["ok"], null, false);
                break;

            case blame_messages.ErrorCode.ERROR_NONE:
                //이전 로그인 정보가 남아 있을 수 있으니 체크 
                if (PlayerManager.instance.m_PlayerInfo.Count > 0)
                {
                    // Stale player entries from an earlier session are cleared before new login
                    // data is applied, so lists indexed by player position start empty.
                    PlayerManager.instance.ClearPlayerInfo();
                }

                //로그인 성공 
                if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Title)
                {
                    // On the title scene the login info is set before the title UI is notified, so
                    // UI_Title.ReceiveLogin sees the new data.
                    SetLogInInfo(receiveMessage);
                    // The cast assumes the current scene object is a UI_Title whenever the scene
                    // state is Title, and it throws InvalidCastException otherwise.
                    UI_Title uiTitle = (UI_Title)SceneManager.instance.GetCurrentScene();
                    uiTitle.ReceiveLogin();
                }
                else
                {
                    // Outside the title scene the same info is stored first, and then
                    // TitleManager.SetLogIn carries on the login instead of a title UI.
                    SetLogInInfo(receiveMessage);

                    //다이아 구매의 경우 영수증 검증이 필요하기에 리시브 타이틀에서 한번만 체크!! 
                    TitleManager.instance.SetLogIn();
                }
                break;

            //Login 실패
            default:
                // Unhandled codes show error_code.ToString(), which is the enum member name rather
                // than localized text.
                PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"], null, false);
                break;
        }

  
    }







    private void SetLogInInfo(blame_messages.LoginRepl receiveMessage)
    {
    }




    /// <summary>
    /// Resets the cached lobby, shop, summon, mission, potion and per-player data in one pass,
    /// checking for null and for emptiness before each Clear. It ends by clearing the fixed-price
    /// manager.
    /// </summary>
    private void ClearAllPlayerDatas()
    {
        // Returns at once when the ranker list is missing, so none of the later clearing runs in
        // that case; an empty list still goes on to clear the remaining data.
        if (InGameManager.instance.m_CurGroupRankers == null)
            return;

        // The fade step goes back to 0 so a later fade sequence starts from the beginning.
        InGameManager.instance.m_fadeOutStep = 0;

        //InGame에서 사용하는 Ranker정보 삭제 
        if (InGameManager.instance.m_CurGroupRankers != null && InGameManager.instance.m_CurGroupRankers.Count > 0)
        {
            // By this point the ranker list is known to be non-null because of the early return,
            // so only the Count check decides whether Clear runs.
            InGameManager.instance.m_CurGroupRankers.Clear();
        }

        //로비 Shop정보 삭제     
        CDataManager.InitShopDatas();

        //로비 상점, 소환에 사용되었던 MyShop, SummonList 삭제 
        NpcManager.instance.InitSummonDatas();
        // Each local DB list is cleared only when it exists and has entries. A null list is
        // skipped rather than recreated.
        if (LocalDBManager.instance.m_DbDataInfoSummon != null && LocalDBManager.instance.m_DbDataInfoSummon.Count > 0)
        {
            LocalDBManager.instance.m_DbDataInfoSummon.Clear();
        }
        if (LocalDBManager.instance.m_DbDataInfo_MyShop != null && LocalDBManager.instance.m_DbDataInfo_MyShop.Count > 0)
        {
            LocalDBManager.instance.m_DbDataInfo_MyShop.Clear();
        }

        //미션 최신화 
        if (LocalDBManager.instance.m_DbDataInfo_Mission != null && LocalDBManager.instance.m_DbDataInfo_Mission.Count > 0)
        {
            LocalDBManager.instance.m_DbDataInfo_Mission.Clear();
        }

        //포션 최신화 
        if (LocalDBManager.instance.m_DbDataInfo_Potion != null && LocalDBManager.instance.m_DbDataInfo_Potion.Count > 0)
        {
            LocalDBManager.instance.m_DbDataInfo_Potion.Clear();
        }

        //InGame 캐릭터, NPC정보 삭제 
        if (PlayerManager.instance.m_PlayerInfo != null)
        {
            // Walks every player entry, not just the local player, so AI actions and purchase
            // state are reset for NPC and other slots too.
            for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
            {
                if (PlayerManager.instance.m_PlayerInfo[i].playerCharBase != null)
                {
                    // The explicit cast passes a null m_CharAi through as null, but it throws
                    // InvalidCastException if the AI object is some other type.
                    AutoAI autoAI = (AutoAI)PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_CharAi;
                    if (autoAI != null && autoAI.m_ActionController != null)
                    {
                        autoAI.m_ActionController.RemoveAllAction();            //Ai액션 초기화 
                    }
                }

                //포션 소유 상태 초기화 
                if (PlayerManager.instance.m_PlayerInfo[i].myPotionDic != null && PlayerManager.instance.m_PlayerInfo[i].myPotionDic.Count > 0)
                {
                    PlayerManager.instance.m_PlayerInfo[i].myPotionDic.Clear();
                }

                //구매 제한 상품 초기화 
                if (PlayerManager.instance.m_PlayerInfo[i].myShopPurchaseDic != null && PlayerManager.instance.m_PlayerInfo[i].myShopPurchaseDic.Count > 0)
                {
                    PlayerManager.instance.m_PlayerInfo[i].myShopPurchaseDic.Clear();
                }

                //구매 시간 제한 상품 초기화 
                if (PlayerManager.instance.m_PlayerInfo[i].purchasedShopInfoDic != null && PlayerManager.instance.m_PlayerInfo[i].purchasedShopInfoDic.Count > 0)
                {
                    PlayerManager.instance.m_PlayerInfo[i].purchasedShopInfoDic.Clear();
                }

                // The affects list is cleared before the status object is dropped, because once
                // m_ItemStatus is null the list can no longer be reached through this entry.
                if (PlayerManager.instance.m_PlayerInfo[i].m_ItemStatus != null && PlayerManager.instance.m_PlayerInfo[i].m_ItemStatus.affects != null && PlayerManager.instance.m_PlayerInfo[i].m_ItemStatus.affects.Count > 0)
                {
                    PlayerManager.instance.m_PlayerInfo[i].m_ItemStatus.affects.Clear();
                }

                // Dropping m_ItemStatus means any later code must rebuild or null-check the item
                // status before using it.
                if (PlayerManager.instance.m_PlayerInfo[i].m_ItemStatus != null)
                {
                    PlayerManager.instance.m_PlayerInfo[i].m_ItemStatus = null;
                }
            }
        }

        //고정상품 정보 초기화 
        FixedPriceManager.Instance.Clear();

    }

    /// <summary>
    /// Tears down session state after the server confirms logout and returns the game to the title
    /// flow. Unlike ClearAllPlayerDatas, it clears each container directly and only touches the
    /// local player's entry.
    /// </summary>
    public void ReceiveLogOut(string strMessageType, object body)
    {
        Debug.Log("ReceiveLogOut()  ````````````````````````````````     1    ``````````````````````");
        
        // The indicator is removed before decoding, matching the login handler, so it disappears
        // even for an undecodable reply.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.LOG_OUT_REPL);
        if (null == message)
        {
            return;
        }

        // The cast result is used directly, so the method relies on GetMessage returning a
        // LogOutRepl for LOG_OUT_REPL.
        blame_messages.LogOutRepl receiveMessage = message as blame_messages.LogOutRepl;

        //로그아웃 수신이 됬다면, 로그아웃 메세지 전송 가능 
        NetworkManager.instance.m_bSendLogOut = true;

        // The logout-send flag above is set before this switch, so it becomes true whether or not
        // the server reports an error.
        switch (receiveMessage.error_code)
        {
            // The success path resets equipment, characters, floor objects, timers, rankers, shop,
            // summon, DB caches and the local player's potion and purchase data, in that order,
            // before changing flow.
            case blame_messages.ErrorCode.ERROR_NONE:
                {
                    //장비 착용 
                    InventoryManager.instance.m_IngameEquipItem = false;

                    //캐릭터 초기화 
                    UserManager.instance.m_CharacterInfos.Clear();

                    //캐릭터 정보 나가기 
                    InGameManager.instance.CleanUpFloor(true);

                    //4v4 체크 초기화 
                    InGameManager.instance.StopCheck4v4PvpTicketTime();

                    //페이드 초기화 
                    InGameManager.instance.m_fadeOutStep = 0;

                    //인게임 정보 초기화 
                    InGameManager.instance.m_CurGroupRankers.Clear();
                    
                    //로비 Shop정보 초기화      - ManuelSendLogout시 로그아웃 메세지 수신될때까지 Shop에서 참조하는 Player정보가 있으니 미리 초기화 ! 
                    CDataManager.InitShopDatas();

                    //소환슬롯 초기화(My, SummonList Clear)
                    NpcManager.instance.InitSummonDatas();

                    //DB 초기화 
                    LocalDBManager.instance.m_DbDataInfoSummon.Clear();
                    // These four DB lists are cleared without null checks, so each must already
                    // exist when a logout reply arrives.
                    LocalDBManager.instance.m_DbDataInfo_MyShop.Clear();
                    LocalDBManager.instance.m_DbDataInfo_Mission.Clear();
                    LocalDBManager.instance.m_DbDataInfo_Potion.Clear();

                    //포션 보유정보 리셋 
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic.Clear();
                    // Only the entry at MYPLAYER_INDEX is reset here, and entries for other
                    // players keep their dictionaries.
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic.Clear();
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].purchasedShopInfoDic.Clear();
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus.affects.Clear();
                    // The affects list is cleared on the line before the status object is set to
                    // null, because after this assignment it would be unreachable.
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus = null;

                    //고정상품 정보 초기화 
                    FixedPriceManager.Instance.Clear();

                    // Both branches delete all PlayerPrefs and go to the title flow. The
                    // GUEST_TO_GOOGLE branch first copies the stored "ID" into NetworkManager.
                    if (MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
                    {
                        Debug.Log("ReceiveLogOut() eLOGIN_TYPE.GUEST_TO_GOOGLE````````````````````````````````     1 - 1    ``````````````````````");
                        //차후에 로그인 정보를 plyaer prefs에 저장함으로써 로그인 프로세스를 간소화 시키는 작업 ! 
                        NetworkManager.instance.m_GuestLoginID = PlayerPrefs.GetString("ID");
                        // The "ID" value is read into m_GuestLoginID before DeleteAll runs,
                        // because DeleteAll removes that key along with every other saved
                        // preference.
                        PlayerPrefs.DeleteAll();
                        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
                    }
                    else
                    {
                        Debug.Log("ReceiveLogOut() eLOGIN_TYPE.GUEST_TO_GOOGLE````````````````````````````````     1 - 2    ``````````````````````");
                        // This branch saves nothing before wiping PlayerPrefs, so no guest ID
                        // carries over to the next login.
                        PlayerPrefs.DeleteAll();
                        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
                    }
                }
                break;
            // On failure, no session state is cleared and the flow is not changed. The player only
            // sees the localized "wrong_request" text with the error code.
            default:
                {
                    // The text is built as the localized "wrong_request" string, then a newline,
                    // then the error code name.
                    string resultText = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
                    PopupManager.instance.ShowPopupOneButton(resultText, CDataManager.m_LocalText["ok"], null, false);
                }
                break;
        }
    }

    /// <summary>
    /// Reacts to a server push that reports the same account has logged in elsewhere. The session
    /// is forced to end by exiting the application once the popup is confirmed.
    /// </summary>
    public void BroadCastDuplicatedLogIn(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        // It uses the BROADCAST_DUPLICATED_LOGIN_REPL type, so replies meant for other handlers
        // come back as null here.
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.BROADCAST_DUPLICATED_LOGIN_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.BroadCastDuplicatedLogInRepl receiveMessage = message as blame_messages.BroadCastDuplicatedLogInRepl;
        // Only ERROR_EXCEPTION_DUPLICATED_LOG_IN is handled. Any other error code on this
        // broadcast is silently ignored.
        switch (receiveMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_EXCEPTION_DUPLICATED_LOG_IN:
                // DUPLICATEDLOGIN is raised before the popup appears, so other code that checks
                // the flag sees the state while the popup is open.
                NetworkManager.instance.DUPLICATEDLOGIN = true;

                // The time scale is slowed while the popup waits, rather than leaving gameplay
                // running at full speed until the player confirms.
                InGameManager.instance.SlowTimeScale(true);

                string strMsg = CDataManager.m_LocalText["duplicated_login_msg"];

                // The confirm callback is the only exit path shown, and it calls ApplicationExit
                // rather than returning to the title.
                PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"], delegate ()
                {
                    MainManager.instance.ApplicationExit();
                }, false);
                break;
        }
    }

    /// <summary>
    /// Handles the server push for a banned user being logged out. It follows the same steps as the
    /// duplicate-login broadcast but uses a different message text.
    /// </summary>
    public void BroadCastBannedUserLogOut(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.BROADCAST_BANNED_USER_LOGOUT_REPL);
        if (null == message)
        {
            return;
        }

        // The reply is cast to BroadCastBannedUserLogOutRepl, which is paired with
        // BROADCAST_BANNED_USER_LOGOUT_REPL in the GetMessage call above.
        blame_messages.BroadCastBannedUserLogOutRepl receiveMessage = message as blame_messages.BroadCastBannedUserLogOutRepl;
        switch (receiveMessage.error_code)
        {
            // Only ERROR_EXCEPTION_BANNED_USER_LOG_OUT triggers the exit popup, and other codes
            // are ignored.
            case blame_messages.ErrorCode.ERROR_EXCEPTION_BANNED_USER_LOG_OUT:
                // The same DUPLICATEDLOGIN flag is set for a ban, so code that reads it cannot
                // tell a ban from a duplicate login.
                NetworkManager.instance.DUPLICATEDLOGIN = true;

                InGameManager.instance.SlowTimeScale(true);

                string strMsg = CDataManager.m_LocalText["banned_user_logout_msg"];

                // Confirming the popup exits the application, which ends the session the same way
                // as the duplicate-login case.
                PopupManager.instance.ShowPopupOneButton(strMsg, CDataManager.m_LocalText["ok"], delegate ()
                {
                    MainManager.instance.ApplicationExit();
                }, false);
                break;
        }
    }

    /// <summary>
    /// Handles the reply to a character-creation request. Nickname errors are sent to the
    /// character-select UI. On success the code builds a new lobby entry, marks the first pet as
    /// owned, registers the character, sends the selection to the server and records tracking
    /// events.
    /// </summary>
    public void ReceiveCreateCharacter(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.CREATE_CHARACTER_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.CreateCharacterRepl receiveMessage = message as blame_messages.CreateCharacterRepl;

        // strResult is only filled in for the failure popups, whose text is the localized
        // "ask_to_front" string followed by the error code.
        string strResult = string.Empty;

        // Two nickname errors each call their own popup on the character-select UI, a missing
        // character is only logged, and the remaining codes show a feedback popup.
        switch (receiveMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_INVALID_NICKNAME:
                {
                    UI_CharacterSelect ui_CharSelect = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
                    ui_CharSelect.ShowErrorPopup();
                }
                break;
            case blame_messages.ErrorCode.ERROR_EXIST_NICKNAME:
                {
                    UI_CharacterSelect ui_CharSelect = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
                    ui_CharSelect.ShowExistIDPopup();
                }
                break;
            case blame_messages.ErrorCode.ERROR_CHARACTER_NOT_EXIST:
                {
                    Debug.Log("캐릭터가 존재 하지 않음");
                }
                break;
            // ERROR_NONE still fails over to the feedback popup when the reply has no character,
            // so success requires both the code and a character payload.
            case blame_messages.ErrorCode.ERROR_NONE:
                // All of the setup below uses receiveMessage.character, so a null character skips
                // it entirely.
                if (receiveMessage.character != null)
                {
                    if (PlayerPrefs.HasKey("DailyCheckTime"))            //기존 캐릭터 마이로비에서 얻어진 데일리보상 시간 데이터 삭제 
                    {
                        PlayerPrefs.DeleteKey("DailyCheckTime");
                    }

                    if (PlayerPrefs.HasKey("QuarterViewCameraModeEnumValue"))            //쿼터뷰로 변경 
                    {
                        PlayerPrefs.DeleteKey("QuarterViewCameraModeEnumValue");
                    }

                    // AutoBossCheck is forced to 0 for every new character, unlike the two keys
                    // above, which are deleted only when present.
                    PlayerPrefs.SetInt("AutoBossCheck", 0);             //스킬사용자동차감 끄기 


                    UI_CharacterSelect ui_CharSelect = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
                    // A fresh CharacterLobbyInfo replaces whatever was selected before, and the
                    // potion, pet and registration steps below all act on this new object.
                    ui_CharSelect.m_Select_CharacterInfo = new CharacterLobbyInfo();

                    // Potions are filled in only when the new info's dictionary is null. If the
                    // constructor already created one, the server potions are not added here.
                    if (ui_CharSelect.m_Select_CharacterInfo.playerInfo.myPotionDic == null)
                    {
                        ui_CharSelect.m_Select_CharacterInfo.playerInfo.myPotionDic = new Dictionary<int, PotionData>();
                        // Each potion is keyed by its code cast to int. Dictionary.Add throws
                        // ArgumentException if two potions in the reply share a code.
                        for (int i = 0; i < receiveMessage.potions.Count; i++)
                        {
                            ui_CharSelect.m_Select_CharacterInfo.playerInfo.myPotionDic.Add((int)receiveMessage.potions[i].code, PlayerManager.instance.GetPotionData(receiveMessage.potions[i]));
                        }
                    }

                    // first_pet_index is stored as an int and then used below to pick the summon
                    // entry to unlock.
                    ui_CharSelect.m_Select_CharacterInfo.playerInfo.firstPet_Index = (int)receiveMessage.first_pet_index;

                    // The summon list is zero-based while first_pet_index is one-based. A
                    // first_pet_index of 1 updates entry 0, and a value of 3 updates entry 2.
                    NpcManager.instance.m_PlayerSummonList[ui_CharSelect.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].Acquire = true;
           
                    NpcManager.instance.m_PlayerSummonList[ui_CharSelect.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].isAcquire = true;

                    NpcManager.instance.m_PlayerSummonList[ui_CharSelect.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].nCount = 1;
                    

                    // Starting cash is applied only when no character change is in progress and
                    // the reply marks start_cash as specified.
                    if (!MyLobbyManager.instance.m_bChangeChar)
                    {
                        if (receiveMessage.start_cashSpecified) { UserManager.instance.SetGoods(blame_messages.RewardType.REWARD_CASH, receiveMessage.start_cash); }
                    }

                    //캐릭터 정보 설정 
                    UserManager.instance.AddCharacterLobbyInfo(ui_CharSelect.m_Select_CharacterInfo);
                    // The user count goes up after the lobby info is added, so the count and the
                    // stored characters stay in step.
                    UserManager.instance.iUserCount++;

                    //로비씬에서 캐릭터 생성시 해당부분 호출
                    if (SceneManager.instance.GetPrevScene() != SceneManager.eSCENE_STATE.MyLobby)
                    {
                        // When the previous scene was not MyLobby, the character index is set from
                        // the new uid before m_CurPlayingCharIdx is read on the next line.
                        UserManager.instance.SetCharacterIndex(receiveMessage.character.uid);
                        UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CurPlayingCharIdx);
                    }

                    //현재 캐릭터 idx 서버로 전송
                    ui_CharSelect.ClickButton_SendSelChar();

                    #region  -------------------------------신규캐릭터 생성시 Tapjoy로 정보 -------------------------------
                    // Only CLASS_B takes the first branch, and every other class value sends the
                    // second event.
                    if (receiveMessage.character.attrclass == blame_messages.CharacterClass.CLASS_B)
                    {
                        //신규캐릭터 성별(Male)
                        SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.newcharater_male.ToString());
                    }
                    else
                    {
                        //신규캐릭터 성별(Female)
                        SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.newcharater_female.ToString());
                    }

                    // The event name is the enum name with "1" appended, giving
                    // "characterlevel_1". The rebirth event below appends "0" the same way.
                    SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.characterlevel_.ToString() + "1"); //캐릭터레벨

                    SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.reborn_level_.ToString() + "0"); //환생레벨
                    #endregion
                }
                else
                {
                    // This branch runs for ERROR_NONE when the character is missing, and it uses
                    // the same text and feedback action as the default case.
                    strResult = CDataManager.m_LocalText["ask_to_front"] + "\n" + receiveMessage.error_code;

                    PopupManager.instance.ShowPopupOneButton(strResult, CDataManager.m_LocalText["feedback"], delegate ()
                    {
                        UserManager.instance.ClickFeedback();
                    }, false);
                }
                break;
            // Any code not listed above shows the "ask_to_front" text with a feedback button that
            // calls UserManager.ClickFeedback.
            default:
                strResult = CDataManager.m_LocalText["ask_to_front"] + "\n" + receiveMessage.error_code;

                PopupManager.instance.ShowPopupOneButton(strResult, CDataManager.m_LocalText["feedback"], delegate ()
                {
                    UserManager.instance.ClickFeedback();
                }, false);
                break;
        }

        
    }

    /// <summary>
    /// Applies a confirmed character deletion to the lobby, or shows the "wrong_request" popup with
    /// the error code.
    /// </summary>
    public void ReceiveDeleteCharacter(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.DELETE_CHARACTER_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.DeleteCharacterRepl receiveMessage = message as blame_messages.DeleteCharacterRepl;
        // The server reply carries no character identity that this method reads. The character to
        // remove comes from the lobby UI's DeletedCharacter.
        switch (receiveMessage.error_code) 
        {
            case blame_messages.ErrorCode.ERROR_NONE:
                // The cast assumes the current scene is a UI_CharacterLobby when this reply
                // arrives, and it throws InvalidCastException otherwise.
                UI_CharacterLobby ui_CharLobby = (UI_CharacterLobby)SceneManager.instance.GetCurrentScene();
                // LobbyManager removes whatever the UI recorded as DeletedCharacter, so the UI
                // must set that value before the request is sent.
                LobbyManager.instance.DeleteCharacter(ui_CharLobby.DeletedCharacter);
                break;
            // On failure, the lobby is left as it was.
            default:
                string resultText = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
                PopupManager.instance.ShowPopupOneButton(resultText, CDataManager.m_LocalText["ok"], null, false);
                break;
        }
    }


    /// <summary>
    /// Loads the chosen character from the select reply into the shared managers and then switches
    /// to the contents flow. The steps run in order: the lobby slot and player data structures come
    /// first, then the reply's missions, skills, potions, shop, pets, timers and tutorials, and
    /// finally the scene stack reset and flow change.
    /// </summary>
    public void ReceiveSelectCharacterRepl(string strMessageType, object body)
    {
        // The indicator is removed before decoding, so it is cleared even when the method returns
        // early.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.SELECT_CHARACTER_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.SelectCharacterRepl receiveMessage = message as blame_messages.SelectCharacterRepl;
        switch (receiveMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_NONE:
                {
                    // Clearing m_bSendStopCoroutineMsg on the sender happens first on success,
                    // before any character data is loaded.
                    NetworkManager.instance.networkSender.m_bSendStopCoroutineMsg = false;

                    CharacterLobbyInfo characterInfo = new CharacterLobbyInfo();
                    // A blank CharacterLobbyInfo is stored at the current index before
                    // SetCurrentPlayingCharacterInfo reads that index, so m_CurPlayingCharInfo
                    // points at this new object.
                    UserManager.instance.InsertCharacterLobbyInfo(UserManager.instance.m_CurPlayingCharIdx, characterInfo);
                    UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CurPlayingCharIdx);

                    // Player data is initialized from the character class before LoadPlayerInfo
                    // and the setters below write into it.
                    PlayerManager.instance.InitPlayerInfoData((int)receiveMessage.select_character.attrclass);

                    // Both branches load player info at slot 0. The character-change branch first
                    // resets in-game numbering with SetCharacterChangeDatas.
                    if (!MyLobbyManager.instance.m_bChangeChar)
                    {
                        PlayerManager.instance.LoadPlayerInfo(UserManager.instance.m_CurPlayingCharInfo.playerInfo
                            , 0);
                    }
                    else
                    {
                        //캐릭터 변경시 필요한 InGame 넘버링 초기화 설정 
                        InGameManager.instance.SetCharacterChangeDatas();

                        PlayerManager.instance.LoadPlayerInfo(UserManager.instance.m_CurPlayingCharInfo.playerInfo
                            , 0);
                    }

                    //출석정보 
                    if (receiveMessage.attend_infos != null)
                    {
                        UserManager.instance.SetAttendInfos(receiveMessage.attend_infos, false);
                    }

                    //핫타임 정보 
                    if (receiveMessage.hottime_info != null)
                    {
                        PlayerManager.instance.SetHotTime(receiveMessage.hottime_info);
                    }

                    //미션정보 
                    MissionManager.instance.LoadMission(receiveMessage.missions);

                    //보유한 스킬 정보 
                    SkillDataManager.instance.SetMySkillInfo(receiveMessage.skills);


                    //보유한 포션정보 
                    PlayerManager.instance.SetMyPotion(receiveMessage.potions);

                    //구매 제한정보 
                    PlayerManager.instance.SetMyShop(receiveMessage.myshop, 0);

                    //내 펫 정보 
                    PlayerManager.instance.SetMyPets(receiveMessage.mypets);
                    // current_Player is read after SetMyPets has run, so the summon slot init
                    // below sees the freshly set pet data.
                    PlayerInfo current_Player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

                    //NPC 소환 관련 
                    NpcManager.instance.SummonSlotGroupInit(current_Player.m_SummonSlotGroup);
                    NpcManager.instance.SetPetSlotInfo(receiveMessage.pet_slot_infos);

                    //구매 유효시간 정보 
                    PlayerManager.instance.SetMyShopPurchasedTime(receiveMessage.purchased_shop_timeinfo);
                    // The same purchased-time list goes to both PlayerManager and
                    // FixedPriceManager, so each keeps its own copy of the timed purchases.
                    FixedPriceManager.Instance.RegistShopPurchasedList(receiveMessage.purchased_shop_timeinfo);

                    //보유한 스킬포인트 정보 
                    PlayerManager.instance.SetMyTotalSkillPoint(receiveMessage.my_total_skillpoint);

                    //우편함 빨간Dot정보 
                    InGameManager.instance.m_MailBoxTapNew[0] = receiveMessage.mailbox_tab_new_0;
                    // The three flags fill mailbox tab indices 0, 1 and 2, so m_MailBoxTapNew must
                    // have at least three entries.
                    InGameManager.instance.m_MailBoxTapNew[1] = receiveMessage.mailbox_tab_new_1;
                    InGameManager.instance.m_MailBoxTapNew[2] = receiveMessage.mailbox_tab_new_2;

                    //처음 접속시 무료 타임어택 던전 입장 여부와 입장 횟수 
                    if (receiveMessage.can_enter_rebirth_dungeonSpecified)
                    {
                        InGameManager.instance.m_bEnterRebirthDGFree = receiveMessage.can_enter_rebirth_dungeon;
                    }
                    // Dungeon entry flags and counts change only when the reply marks them
                    // specified. Unspecified fields keep their earlier values.
                    if (receiveMessage.enter_count_rebirth_dgSpecified) { InGameManager.instance.m_EnterCount_RebirthDG = (uint)receiveMessage.enter_count_rebirth_dg; }

                    if (receiveMessage.can_enter_enchant_dungeonSpecified) { InGameManager.instance.m_bEnterEnchantDGFree = receiveMessage.can_enter_enchant_dungeon; }
                    if (receiveMessage.enter_count_enchant_dgSpecified) { InGameManager.instance.m_EnterCount_EnchantDG = (uint)receiveMessage.enter_count_enchant_dg; }

                    // These two flags are set before the DB save and the flow change that follow.
                    MainManager.instance.m_bCheckSimul = true;
                    TitleManager.instance.m_bFromTitle = true;

                    //DB저장 
                    LocalDBManager.instance.PutCharacterData(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]);

                    // InsertGoods takes remain_cash with no Specified check, whereas character
                    // creation calls SetGoods only when start_cash is specified.
                    UserManager.instance.InsertGoods(blame_messages.RewardType.REWARD_CASH, receiveMessage.remain_cash);

                    //유니크 ID로 다 바뀔때까지 일부 Manager에서 카운팅 변수만 계속 사용
                    InGameItemManager.instance.m_bUseUniqueIDCount = false;

                    //Item New Marker
                    InventoryManager.instance.CleanNewItemPool();

                    //구매샵 아이템 처리
                    UserManager.instance.m_CurPlayingCharInfo.SetPurchaseShopItemInfo();

                    //마이로비에서만 실행, 인게임 HeartBeat 시간 리셋시키지 마세요 !!! 
                    if (!MyLobbyManager.instance.m_bChangeChar)
                    {
                        // m_bChangeChar is still read here before it is reset to false a few lines
                        // below, so the heartbeat starts only on a normal selection and not during
                        // a character change.
                        UserManager.instance.BeginSendingHeartBeat();
                    }
                    //Observer에서 4v4PVP 최대 입장권 보유시 시간이 흐르지 않는 버그 수정 
                    InGameManager.instance.BeginCheck4v4PvpTicketTime();

                    //동맹전레이드(4v4)
                    RaidManager.instance.Initialize();

                    //캐릭터 변경상태 취소 
                    MyLobbyManager.instance.m_bChangeChar = false;

                    // The ticket count is overwritten only when the server specifies it. Otherwise
                    // the earlier pvpTicket value is compared with the maximum below.
                    if (receiveMessage.remain_pvp_ticket_countSpecified)
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket = (int)receiveMessage.remain_pvp_ticket_count;

                    // The maximum is looked up with the argument 0 from the PVP data table.
                    int Max_tickets = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetPVP_TICKET_MAX(0);

                    // Charging starts only below the maximum. For example, with a maximum of 5 and
                    // 3 tickets held, the charge flag is set and the finish time is copied, while
                    // holding 5 leaves charging off.
                    if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket < Max_tickets)
                    {
                        PlayerManager.instance.m_bStartPvpTicketCharge = true;
                        PlayerManager.instance.m_FinishPvpTicketChargeTime = receiveMessage.pvp_ticket_charge_finish_time;
                    }

                    // The daily-mission reset flag is only written when is_new_day is specified,
                    // and otherwise it keeps its earlier value.
                    if (receiveMessage.is_new_daySpecified)
                    {
                        MissionManager.instance.m_bResetDailyMission = receiveMessage.is_new_day;

                    }

                    //보스던전 클리어수 계산.
                    NpcManager.instance.SetDungeonBossInfos(receiveMessage.select_character);

                    //마이로비 이외의 UI 전부 삭제 
                    Stack<SceneManager.eSCENE_STATE> scenes = new Stack<SceneManager.eSCENE_STATE>();
                    // The new stack holds only MyLobby, so after the reset every other scene on
                    // the stack is dropped.
                    scenes.Push(SceneManager.eSCENE_STATE.MyLobby);
                    // The scene stack is reset before the tutorial checks and the flow change, so
                    // those run with MyLobby as the only scene.
                    SceneManager.instance.ResetSceneStack(scenes);

                    //튜토리얼 정보 
                    TutorialManager.instance.SetSkipMyTutorial(receiveMessage.tutorial_is_complete);
                    TutorialManager.instance.Check_LoginCompleteTutorial(receiveMessage.tutorials);

                    // Switching to the contents flow is the last step, after all data above has
                    // been loaded.
                    LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

                    UnityEngine.Debug.Log("ReceiveSelectCharacterRepl() blame_messages.ErrorCode.ERROR_NONE");
                }
                break;
            // On failure, none of the selection data is loaded, and the error text is both logged
            // and shown in a popup.
            default:
                {
                    string resultText = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
                    UnityEngine.Debug.Log("ReceiveSelectCharacterRepl() " + resultText);
                    PopupManager.instance.ShowPopupOneButton(resultText, CDataManager.m_LocalText["ok"], null, false);

                }
                break;
        }

    }



    /// <summary>
    /// Writes the server-confirmed level, experience and skill points into the local player, then
    /// refreshes open modes and item state.
    /// </summary>
    public void ReceivePlayerLevelUp(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.PLAYER_LEVELUP_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.PlayerLevelUpRepl receiveMessage = message as blame_messages.PlayerLevelUpRepl;
        switch (receiveMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_NONE:
                // The level is always written on success, while experience and skill points below
                // depend on their Specified flags.
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level = receiveMessage.level;

                // Experience changes only when exp is specified, and otherwise it keeps its
                // earlier value.
                if (receiveMessage.expSpecified) { PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp = receiveMessage.exp; }

                // MySkillPoint, MyTotalSkillPoint and the new-mark all depend on
                // remain_skill_pointSpecified. total_skill_point is read without its own check.
                if (receiveMessage.remain_skill_pointSpecified)
                {
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint = (int)receiveMessage.remain_skill_point;
                    // The total skill point value is taken from the reply in the same step as the
                    // remaining points, so the two are updated together.
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MyTotalSkillPoint = (int)receiveMessage.total_skill_point;
                    MainManager.instance.SetNewMark(blame_messages.StanceType.STANCE_PLAYER.ToString(), true);
                }

                // SetOpenMode runs after the new level is stored, so it sees the updated level.
                InGameManager.instance.SetOpenMode();

                InGameItemManager.instance.SetPlayerLevelUp();               
                break;
            // Not enough experience is only logged, and player state is left unchanged.
            case blame_messages.ErrorCode.ERROR_LACK_EXP:   // 경험치 아직 안참
                Debug.Log("[PlayerLevelUp Err] Player Exp is Lower than Next Level Exp");
                break;
            // A max-level rejection is also only logged, without a popup.
            case blame_messages.ErrorCode.ERROR_OVER_MAX_LEVEL: //계정 만랩보다 작음
                Debug.Log("[PlayerLevelUp Err] Player Max Level is Lower than current Player Level");
                break;
            default:
                string resultText = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
                PopupManager.instance.ShowPopupOneButton(resultText, CDataManager.m_LocalText["ok"], null, false);
                break;
        }
    }


    /// <summary>
    /// Handles the reply to a character save. Item level-up handling is finished only when the
    /// pending save state is LEVELUP, shop expirations are applied, and the save state then returns
    /// to NONE.
    /// </summary>
    public void ReceiveSimpleCharacterInfoRepl(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.SIMPLE_CHARACTER_INFO_REPL);
        if (null == message)
        {
            return;
        }

        blame_messages.SimpleCharacterInfoRepl receiveMessage = message as blame_messages.SimpleCharacterInfoRepl;
        switch (receiveMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_NONE:
                // Only LEVELUP triggers an action. DIE and NPCGROUP_ALL_DIE are listed but do
                // nothing, and other states are passed over.
                switch (InGameManager.instance.m_GameSaveState)
                {
                    case InGameManager.eGAME_SAVE_STATE.LEVELUP:
                        InGameItemManager.instance.SetPlayerLevelUp();
                        break;
                    case InGameManager.eGAME_SAVE_STATE.DIE:
                        break;
                    case InGameManager.eGAME_SAVE_STATE.NPCGROUP_ALL_DIE:
                        break;
                }

                // Shop expirations are applied only when the reply carries shop_init_info.
                if (receiveMessage.shop_init_info != null)
                {
                    FixedPriceManager.Instance.Expire(receiveMessage.shop_init_info);
                }

                // The save state returns to NONE only on success. On ERROR_BUFFER_COPY or another
                // error it keeps its pending value.
                InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
                break;
            // This code is accepted silently, with no popup and no state change.
            case blame_messages.ErrorCode.ERROR_BUFFER_COPY:    //DB에 정보가 없을 경우
                break;
            default:
                string resultText = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code.ToString();
                PopupManager.instance.ShowPopupOneButton(resultText, CDataManager.m_LocalText["ok"], null, false);
                break;
        }
    }


    /// <summary>
    /// Replaces the base materials in the inventory with the server's list and then reopens the
    /// blacksmith shop UI.
    /// </summary>
    public void ReceiveSyncGold(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.SYNC_GOLD_REPL);
        if (null == message)
        {
            return;
        }
        blame_messages.SyncGoldRepl receiveMessage = message as blame_messages.SyncGoldRepl;

        string strResult = string.Empty;

        switch (receiveMessage.error_code)
        {
            case blame_messages.ErrorCode.ERROR_NONE:
                // All base materials are removed before the server list is added back, so the
                // inventory ends up with exactly the materials in the reply.
                InventoryManager.instance.RemoveAllBaseMaterials();

                // If the reply's materials list is null, the inventory is left with no base
                // materials after the removal above.
                if (receiveMessage.materials != null)
                {
                    for (int i = 0; i < receiveMessage.materials.Count; i++)
                    {
                        // Each server entry is turned into ItemData by NetworkManager before it is
                        // put into the inventory.
                        ItemData data = NetworkManager.instance.ParseMaterialInfo(receiveMessage.materials[i]);
                        InventoryManager.instance.PutBaseMaterialToInventory(data);
                    }
                }

                // OnOpen is called after the inventory is refilled, so the blacksmith shop shows
                // the synced materials.
                InGameManager.instance.m_uiBlacksmithShop.OnOpen();
                break;
            default:
                strResult = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code;
                PopupManager.instance.ShowPopupOneButton(strResult, CDataManager.m_LocalText["ok"], null,false);
                break;
        }
    }

    /// <summary>
    /// Confirms that a mission submission reached the server. It takes no action on success and
    /// shows the "wrong_request" popup with the error code on failure.
    /// </summary>
    public void ReceivePutInMission(string strMessageType, object body)
    {
        FunMessage responseMessage = body as FunMessage;
        object message = FunapiMessage.GetMessage(responseMessage, MessageType.PUTIN_MISSION_REPL);
        if (null == message)
        {
            return;
        }
        blame_messages.PutInMissionRepl receiveMessage = message as blame_messages.PutInMissionRepl;

        string strResult = string.Empty;

        switch (receiveMessage.error_code)
        {
            // Success changes no local state here.
            case blame_messages.ErrorCode.ERROR_NONE:
                break;
            default:
                strResult = CDataManager.m_LocalText["wrong_request"] + "\n" + receiveMessage.error_code;
                PopupManager.instance.ShowPopupOneButton(strResult, CDataManager.m_LocalText["ok"], null, false);
                break;
        }
    }
}
