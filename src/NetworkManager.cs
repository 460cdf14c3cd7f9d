/*
 * Connects the game client to its game server over a single encrypted TCP transport and sends and
 * dispatches server messages. It also runs the account login flow and builds client item and raid
 * member objects from server data. Connect creates or reuses one FunapiNetwork object, and the
 * session and transport callbacks attached there drive disconnect popups and reconnection. Message
 * handlers are registered on that same network object, and outgoing messages go through it. Login
 * first checks a local account, then asks a remote save service, and finally sends the login and
 * persists the ID in PlayerPrefs. ParseItemInfo is shared by GetRaidMemberInfo, which also writes
 * into RaidManager's party list.
 */
using UnityEngine;
using System.Collections;

using Fun;
using funapi;
using funapi.network.fun_message;

using blame_messages;

using funapi.service.multicast_relay;

using funapi.service.multi_node_pvp;
using funapi.service.free_match_pvp;

using funapi.service.multi_node_party;

using funapi.management.maintenance_message;

using ObteVex;

using LitJson;

/// <summary>
/// Singleton network component. The instance getter adds it to a GameObject through AddComponent,
/// so it behaves as a Unity Component, and StartCoroutine is used for the HTTP requests.
/// </summary>
public class NetworkManager : IxbeTra {
    public float m_fPingTime = 0;
    public float m_fPing = 0;

    public bool m_bSessionClosed = false;

    public static float PLAYER_MOVE_DELAY = 0.3f;
    public static float HEART_BIT_DELAY = 3.0f;
    public static float NPC_MOVE_DELAY = 0.16f;

    /// <summary>
    /// Port for the TCP transport built in GetNewTransport, paired with m_strServerIp. Both are
    /// read only when a transport is created, so changing the IP later does not affect a transport
    /// that is already attached.
    /// </summary>
    private const int svrPORT = 8112;

// 상용 아이피
    public string m_strServerIp = DevEnvironmentSetting.LIVE_SERVER_IP;

    /// <summary>
    /// Null until Connect runs and set back to null by DisConnect. SendMessageToNetwork and
    /// SetHandler dereference it without a check, so Connect must run before either of them.
    /// </summary>
    private FunapiNetwork m_network = null;

    /// <summary>
    /// Set to HIDE by OnTransportStarted. It starts at NONE.
    /// </summary>
    private NetworkManager.eINDICATOR m_eIndicatorState = eINDICATOR.NONE;
    private GameObject m_goIndicator = null;

    /// <summary>
    /// Reset to zero by SetConnectFailPopup and InitReconnectCount, and read through
    /// GetReconnectCount.
    /// </summary>
    private int m_ReConnectTryCount;

    /// <summary>
    /// Outgoing request builder, created together with the manager. The login paths below call its
    /// SendLogin after the account data is ready.
    /// </summary>
    private syraVex.DsLocalMachine m_networkSender = new syraVex.DsLocalMachine();
    public syraVex.DsLocalMachine networkSender
    {
        get { return m_networkSender; }
    }

    /// <summary>
    /// Owner of the ReceiveXxx callbacks that SetHandlerMessages binds to server message types.
    /// </summary>
    private NetworkReceiver m_networkReceiver = new NetworkReceiver();
    public NetworkReceiver networkReceiver
    {
        get { return m_networkReceiver; }
    }

    /// <summary>
    /// Passed to every FunapiNetwork that Connect constructs. Because it is readonly and true, each
    /// network built here asks for session reliability.
    /// </summary>
    private readonly bool with_session_reliability_ = true;
    /// <summary>
    /// While true, SetConnectFailPopup and SetDisConnectPopup show nothing.
    /// </summary>
    public bool m_bChangeAccount = false;

    /// <summary>
    /// Backing field for instance. It is compared both as a plain object and through Unity's
    /// overloaded equality, so a destroyed component is also detected.
    /// </summary>
    private static NetworkManager m_Instance = null;

    /// <summary>
    /// When true, the next session close reconnects over TCP and then clears this flag. This gives
    /// one reconnect per logout.
    /// </summary>
    public bool m_bSendLogOut = false;
    /// <summary>
    /// While true, SendMessageToNetwork drops every outgoing message without sending it.
    /// </summary>
    public bool DUPLICATEDLOGIN = false;

    public string m_GuestLoginID = "";

    /// <summary>
    /// Cleared when the connect-fail popup is confirmed and in ReTryLogin.
    /// </summary>
    public bool m_bNetTouch = false;

    public bool m_bCouponTestServer = false;

    public string ServerIp{ get{ return m_strServerIp; } }
    public bool SessionReliabilty { get { return (with_session_reliability_); } }
    public static NetworkManager instance
    {
        get
        {
            // The cast to object tests for a real null reference. The second test uses Unity's ==
            // and also catches a component whose GameObject was destroyed, but only while
            // MainManager exists to host a replacement.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    // With a MainManager present, the manager is attached to a GameObject made by
                    // CreateManager and named after this type.
                    m_Instance = IxbeTra.CreateManager(typeof(NetworkManager).Name).AddComponent<NetworkManager>();
                }
                else
                {
                    // Without a MainManager, a plain object is constructed and has no GameObject
                    // behind it.
                    m_Instance = new NetworkManager();
                }
            }
            return m_Instance;
        }
    }

    public override void Process()
    {
        if (m_network != null)
        {
        }
    }

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
        // The network is stopped before base.Destroy, so no network callbacks remain attached to a
        // half-destroyed manager.
        DisConnect();
        base.Destroy();
    }

    /// <summary>
    /// Registers the handler under the enum member's name string, for example "login_repl" for
    /// Fun.MessageType.login_repl. The registration belongs to the FunapiNetwork object current at
    /// the time of the call.
    /// </summary>
    public void SetHandler(Fun.MessageType eMessageType, FunapiNetwork.MessageEventHandler messageHandler)
    {
        m_network.RegisterHandler(eMessageType.ToString(), messageHandler);
    }

    /// <summary>
    /// Wraps the payload in a FunMessage tagged with its type. It sends with the same
    /// kIFunEngine1Encryption that GetNewTransport sets on the TCP transport.
    /// </summary>
    public void SendMessageToNetwork(object objMessage, Fun.MessageType eMessageType)
    {
        if (DUPLICATEDLOGIN)
            return;

        funapi.network.fun_message.FunMessage funMessage;
        funMessage = FunapiMessage.CreateFunMessage(objMessage, eMessageType);
        m_network.SendMessage(eMessageType, funMessage, EncryptionType.kIFunEngine1Encryption);
    }

    /// <summary>
    /// Starts the platform login while the Indicator UI is shown, and continues in the callback. If
    /// a local account exists, it logs in at once. Otherwise it asks the save service through
    /// CheckSaveUserData. A failed platform login only removes the indicator and logs.
    /// </summary>
    public void GoogleLogIn()
    {
        UnityEngine.Debug.Log("GoogleLogIn() ````````````````````````````````   1    ``````````````````````");

        string userId = string.Empty;

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        bool isSaveFile = false;

		UnityEngine.Debug.Log("GoogleLogIn() ```````````````````` isSaveFile ```````````` `````` == " + isSaveFile);

        SOLVITIX.CGPGS.Login((_b) =>
        {
            // The indicator is removed on both outcomes, before the result is examined.
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
            if ( _b )
            {
               UnityEngine.Debug.Log("GoogleLogIn() ````````````````````````````````   2 - 1    ``````````````````````");
               userId = SOLVITIX.CGPGS.USER_ID;
               UnityEngine.Debug.Log("GoogleLogIn() ````````````````````````````````   2 - 2    ``````````````````````");

               // A local account for this user ID skips the remote save check entirely.
               isSaveFile = LocalDBManager.instance.IsCheckAccount(userId);
               if ( isSaveFile )
               {
                    NetworkManager.instance.networkSender.SendLogin(userId, "NONE" );
                    SaveID(userId, eLOGIN_TYPE.GOOGLE);
               }
               else
               {
                    // This needs a coroutine because the save check waits on an HTTP response. The
                    // login is sent later from CheckSaveUserData's result.
                    StartCoroutine(CheckSaveUserData(userId) );
               }
            }
            else
                UnityEngine.Debug.Log("GoogleLogIn() ````````````````````````````````   2 - 3    ``````````````````````");
        } );
	}

    /// <summary>
    /// Login path used when saved data is absent or declined. It sends the login with "NONE" as the
    /// second argument, then records the ID under the GOOGLE login type.
    /// </summary>
    public void ClickNoLoadGameStart(string _userid)
    {
        NetworkManager.instance.networkSender.SendLogin(_userid, "NONE");
        SaveID(_userid, eLOGIN_TYPE.GOOGLE);
        UI_Menu.HideIndicator();
    }

    /// <summary>
    /// Restores the downloaded save before logging in. The bytes become the account, the schema is
    /// pointed at that same account object, and the account is persisted. Only then is the login
    /// sent. _SaveData must not be null, because its Length is read first.
    /// </summary>
    public void ClickLoadGameStart(string _userid, byte[] _SaveData)
    {
        UI_Menu.ShowIndicator();
        
        UnityEngine.Debug.LogError("ClickLoadGameStart download 바이트: savedata.Length == " + _SaveData.Length);
        LocalDBManager.instance.m_kAccount = LocalDBManager.instance.StreamToClass(_SaveData);
        LocalDBManager.instance.m_kSchema.m_kAccount = LocalDBManager.instance.m_kAccount;
        LocalDBManager.instance.SaveAccount(LocalDBManager.instance.m_kAccount);

        NetworkManager.instance.networkSender.SendLogin(_userid, "NONE" );
        SaveID(_userid, eLOGIN_TYPE.GOOGLE);

        UI_Menu.HideIndicator();
    }

    /// <summary>
    /// Posts the user ID as form field "UserID" and waits for the reply. A successful non-empty
    /// body is converted into mail boxes and attached to the current account. An empty body leaves
    /// mail unchanged, and an HTTP error is only logged.
    /// </summary>
    IEnumerator LoadSaveUserMailData(string _UserId)
    {

        string userid = _UserId;
        UnityEngine.Debug.LogError("LoadSaveUserMailData _UserId = " + _UserId);
        WWWForm form = new WWWForm();
          form.AddField("UserID", userid);

        WWW www = new WWW("http://save-server.example/LoadMailData.php", form);

        yield return www;

        if (www.error == null)
        {
            UnityEngine.Debug.LogError("LoadSaveUserMailData www.text = " + www.text);

            byte[] savemaildata = www.bytes;

            if (savemaildata.Length > 0)
            {
                UnityEngine.Debug.LogError("LoadSaveUserMailData download 바이트: savemaildata.Length == " + savemaildata.Length);
                LocalDBManager.instance.m_kMail = LocalDBManager.instance.ByteArrayToMailClass(savemaildata);
                // m_kAccount must already be set, because the converted mail is attached to it.
                LocalDBManager.instance.m_kAccount.SetMailABoxes(LocalDBManager.instance.m_kMail);
            }

        }
        else
        {
            UnityEngine.Debug.LogError("LoadSaveUserMailData www.error = " + www.error);
        }

    }


    /// <summary>
    /// Asks the save service whether this user ID has stored data. A reply body of exactly "0"
    /// means none, and play starts without loading. Any other reply, including an empty body, opens
    /// a two-button popup offering to load. An HTTP error is only logged and no login is sent.
    /// </summary>
    IEnumerator CheckSaveUserData(string _UserId)
    {
        string userid = _UserId;
        UnityEngine.Debug.LogError("CheckSavaUserData _UserId = " + _UserId);
        WWWForm form = new WWWForm();
        form.AddField("UserID", userid);

        WWW www = new WWW("http://save-server.example/CheckLoad.php", form);

        yield return www;

        if (www.error == null)
        {
            UnityEngine.Debug.LogError("CheckSavaUserData www.text = " + www.text);

            // The bytes are captured before the popup so that the load choice uses this exact
            // response body.
            byte[] savedata = www.bytes;
            UnityEngine.Debug.LogError("CheckSavaUserData download 바이트: savedata.Length == " + savedata.Length);

            // Compares the body as text. For example, a reply of "0" goes to ClickNoLoadGameStart,
            // while a reply "1" or a serialized save opens the popup.
            if (www.text.Equals("0") )
            {
                ClickNoLoadGameStart(_UserId);
            }
            else
            {
                // The two delegates follow the cancel and ok labels in order. The first starts
                // without loading, and the second loads savedata through ClickLoadGameStart.
                PopupManager.instance.ShowPopupTwoButton("저장된 데이타가 있습니다. \n 데이타를 불러오시겠습니까?",
                CDataManager.m_LocalText["cancel"],
                CDataManager.m_LocalText["ok"],
                delegate() {
                    ClickNoLoadGameStart(_UserId);
                },
                delegate ()
                {
                    ClickLoadGameStart(_UserId, savedata);
                }, string.Empty);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("CheckSavaUserData www.error = " + www.error);
        }
    }
    

    /// <summary>
    /// Persists the login in PlayerPrefs as "ID", plus "LoginType" holding the enum member name
    /// (for example "GOOGLE"). It also records the type on MainManager, which must exist at this
    /// point.
    /// </summary>
    public void SaveID(string loginID, eLOGIN_TYPE type)
    {
        Debug.Log("SaveID() ~~~~~ loginID = " + loginID + ",,,,,,type.ToString() === " + type.ToString() );
        PlayerPrefs.SetString("ID", loginID);
        PlayerPrefs.SetString("LoginType", type.ToString());
        MainManager.instance.m_LastLogInType = type;
    }

    public string MakeTimeChar()
    {
        string timechar = string.Empty;

        // Ticks counts 100-nanosecond intervals of the local clock. The string is a long decimal
        // number that changes with the time zone, and two calls within the same tick return the
        // same text.
        timechar = System.DateTime.Now.Ticks.ToString();

        return timechar;
    }

    /// <summary>
    /// Builds a new network when there is none or when the current one lacks session reliability.
    /// Otherwise it reuses the network, adds a transport only if one for this protocol is missing,
    /// and makes the protocol the default. Start runs in every case.
    /// </summary>
    public void Connect(TransportProtocol protocol)
    {
        if (m_network == null || m_network.SessionReliability == false )
        {
            // Dropping the old reference loses its registered handlers and event subscriptions
            // along with it. SetHandlerMessages registrations apply only to the network object
            // that exists when they run.
            m_network = null;
            m_network = new FunapiNetwork(with_session_reliability_);

            // Turns on the library's check of message sequence numbers for this session.
            m_network.SequenceNumberValidation = true;

            // All six session and transport events are subscribed only on a freshly built network.
            // The reuse branch therefore never subscribes them a second time.
            m_network.OnSessionInitiated += OnSessionInitiated;
            m_network.OnSessionClosed += OnSessionClosed;
            m_network.MaintenanceCallback += OnMaintenanceMessage;
            m_network.StoppedAllTransportCallback += OnStoppedAllTransport;
            m_network.TransportConnectFailedCallback += OnTransportConnectFailed;
            m_network.TransportDisconnectedCallback += OnTransportDisconnected;

            FunapiTransport t = GetNewTransport(protocol);
            m_network.AttachTransport(t);
        }
        else
        {
            // For example, a second Connect(kTcp) on the same reliable network finds the TCP
            // transport present. It only sets kTcp as the default and restarts.
            if (m_network.HasTransport(protocol) == false)
            {
                FunapiTransport t = GetNewTransport(protocol);
                m_network.AttachTransport(t);
            }

            m_network.SetDefaultProtocol(protocol);
        }

        // Called on both branches, so Connect also restarts a network that was reused.
        m_network.Start();
    }

    private void DisConnect()
    {
        if (m_network != null)
        {
            // Stops the network through Stop(true, false), then drops it. The next Connect
            // therefore builds a new network with new subscriptions.
            m_network.Stop(true, false);
            m_network = null;
        }
    }

    /// <summary>
    /// Only kTcp produces a transport, aimed at m_strServerIp:svrPORT with protobuf encoding. It
    /// has automatic reconnect turned off and kIFunEngine1Encryption set. Any other protocol
    /// returns null.
    /// </summary>
    private FunapiTransport GetNewTransport(TransportProtocol protocol)
    {
        FunapiTransport newTransport = null;
        FunEncoding encoding = FunEncoding.kProtobuf;


        if (newTransport == null && protocol == TransportProtocol.kTcp)
        {
            newTransport = new FunapiTcpTransport(m_strServerIp, svrPORT, encoding);
            newTransport.AutoReconnect = false;
            newTransport.SetEncryption(EncryptionType.kIFunEngine1Encryption);

        }
        if (newTransport != null)
        {
            // Per-transport callbacks, attached only when a transport was built. The connect
            // timeout is 10 seconds.
            newTransport.StartedCallback += OnTransportStarted;
            newTransport.StoppedCallback += OnTransportClosed;
            newTransport.FailureCallback += OnTransportFailure;
            newTransport.ConnectTimeoutCallback += OnConnectTimeout;
            newTransport.ConnectTimeout = 10.0f;
        }

        return newTransport;
    }
    

    private void OnTransportStarted(TransportProtocol protocol)
    {
        // A started transport marks the indicator to be hidden and lets the in-game timer run
        // again.
        m_eIndicatorState = eINDICATOR.HIDE;
        InGameManager.instance.m_StopTimer = false;
    }

    private void OnTransportClosed(TransportProtocol protocol)
    {
    }

    private void OnTransportFailure(TransportProtocol protocol)
    {
    }

    private void OnSessionInitiated(string session_id)
    {
        // Cleared here and set in OnSessionClosed, so m_bSessionClosed tracks the latest session
        // event.
        m_bSessionClosed = false;
    }
 
    /// <summary>
    /// Marks the session as closed and shows the reconnect popup. If a logout was pending, it opens
    /// a new TCP connection, which reuses the reliable network object through Connect's second
    /// branch.
    /// </summary>
    private void OnSessionClosed()
    {
        Debug.Log("######################  Session 끊김");
        m_bSessionClosed = true;

        SetDisConnectPopup();

        // Goes through the singleton rather than this object, so the reconnect acts on the shared
        // manager.
        if (instance.m_bSendLogOut)
        {
            Debug.Log("######################  Call Connect kTCP / loginType = " + MainManager.instance.m_LastLogInType);
            instance.Connect(TransportProtocol.kTcp);
            instance.m_bSendLogOut = false;
        }
    }

    /// <summary>
    /// Reads the encoding of the default protocol's transport. With kNone it returns at once. With
    /// protobuf it extracts the can_update_service_info payload from the FunMessage and returns if
    /// that is absent.
    /// </summary>
    private void OnMaintenanceMessage(string msg_type, object body)
    {
        FunEncoding encoding = m_network.GetEncoding( m_network.GetDefaultProtocol() );
        if (encoding == FunEncoding.kNone)
        {
		    return;
        }

        if (encoding == FunEncoding.kProtobuf)
        {
            var funMessage = body as FunMessage;
            var message = FunapiMessage.GetMessage(funMessage, Fun.MessageType.can_update_service_info);

            if (message == null)
                return;

            var msgMaintenanceMessage = message as MaintenanceMessage;
        }
    }

    private void OnStoppedAllTransport()
    {
        Debug.Log("OnStoppedAllTransport called.");
    }

    /// <summary>
    /// A failed connect and a dropped transport both route to ShowErrorMessage_ReConnect after
    /// logging.
    /// </summary>
    private void OnTransportConnectFailed(TransportProtocol protocol)
    {
        Debug.Log("OnTransportConnectFailed called.");

        ShowErrorMessage_ReConnect();
    }

    private void OnTransportDisconnected(TransportProtocol protocol)
    {
        // Reads m_network.Connected and Started for the log line, so m_network must not be null
        // when this callback fires.
        Debug.Log("OnTransportDisconnected called. Server die protocol = " + protocol + " / m_network.Connected = " + m_network.Connected + " / m_network.Started = " + m_network.Started);

        ShowErrorMessage_ReConnect();
    }


    private void OnConnectTimeout(TransportProtocol protocol)
    {
    }

    private void ShowErrorMessage_ReConnect()
    {
    }


    /// <summary>
    /// Shows the connect-failure popup. It does nothing during an account change or while a
    /// one-button popup already exists, which keeps popups from stacking. The indicator is removed
    /// and the reconnect count is reset first.
    /// </summary>
    public void SetConnectFailPopup()
    {
        if (m_bChangeAccount == false)
        {
            if (PopupManager.instance.m_PopupOneButton == null)
            {
                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
                m_ReConnectTryCount = 0;

                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["connect_fail"],
                    CDataManager.m_LocalText["ok"],
                delegate () {
                    instance.Initialize();
                    m_bNetTouch = false;
                }
                , false);
            }

        }
    }

    /// <summary>
    /// Shows the reconnect popup under the same guards as SetConnectFailPopup. Before that it hides
    /// any open SimulResult UI and, when in game, pauses everything and hides the menu. Confirming
    /// the popup runs ReTryLogin.
    /// </summary>
    public void SetDisConnectPopup()
    {
        if ( m_bChangeAccount == false)
        {
            if (PopupManager.instance.m_PopupOneButton == null)
            {
                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

                // Checks with GetUIComponent first, so SetUIComponent is used only to reach a
                // SimulResult that already exists.
                if ( SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.SimulResult ) != null )
                {
                    SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.SimulResult).gameObject.SetActive(false);
                }

                if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
                {
                    InGameManager.instance.m_bPauseAll = true;
                    InGameManager.instance.SetMenuUIActive(false);
                }

                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["reconnect"],
                    CDataManager.m_LocalText["ok"],
                    delegate ()
                    {
                        ReTryLogin();
                    }, false );
            }
        }
    }

    /// <summary>
    /// Fades out, clears in-game data and m_bNetTouch, then returns the main flow to the title. It
    /// does not reconnect; any reconnect happens later through Connect.
    /// </summary>
    public void ReTryLogin()
    {
        UI_Fade pFadeComponent = (UI_Fade)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Fade);

        pFadeComponent.Init(UI_Fade.eSTATE.OUT, null);

        InGameManager.instance.InitInGameDatas();
        m_bNetTouch = false;
        instance.Initialize();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
    }

    public void InitReconnectCount()
    {
        m_ReConnectTryCount = 0;
    }

    public int GetReconnectCount()
    {
        return m_ReConnectTryCount;
    }

    /// <summary>
    /// Binds each server message type to its receiver method through SetHandler. It needs a
    /// non-null m_network, and its bindings apply only to the network object present at call time.
    /// </summary>
    private void SetHandlerMessages()
    {
        // Account messages: login and logout replies, and server broadcasts for a duplicate login
        // or a banned user being logged out.
        SetHandler(Fun.MessageType.login_repl, networkReceiver.ReceiveLogin);
        SetHandler(Fun.MessageType.logout_repl, networkReceiver.ReceiveLogOut);
        SetHandler(Fun.MessageType.broadcast_duplicated_login, networkReceiver.BroadCastDuplicatedLogIn); // 중복로그인 BroadCast
        SetHandler(Fun.MessageType.broadcast_banned_user_logout, networkReceiver.BroadCastBannedUserLogOut); // 벤당한 유저 BroadCast

        SetHandler(Fun.MessageType.create_character_repl, networkReceiver.ReceiveCreateCharacter);
        SetHandler(Fun.MessageType.select_character_repl, networkReceiver.ReceiveSelectCharacterRepl);
        SetHandler(Fun.MessageType.broadcast_player_level_up, networkReceiver.ReceivePlayerLevelUp);
        SetHandler(Fun.MessageType.simple_character_info_repl, networkReceiver.ReceiveSimpleCharacterInfoRepl);
        SetHandler(Fun.MessageType.put_in_character_info_repl, networkReceiver.ReceivePutInCharacterInfoRepl);
        SetHandler(Fun.MessageType.sync_gold, networkReceiver.ReceiveSyncGold);
        SetHandler(Fun.MessageType.put_in_mission, networkReceiver.ReceivePutInMission);
        SetHandler(Fun.MessageType.drop_item, networkReceiver.ReceiveDropItem);
        SetHandler(Fun.MessageType.rebirth_reward, networkReceiver.ReceiveRebirthReward);
        SetHandler(Fun.MessageType.sync_daily_missions_repl, networkReceiver.ReceiveSyncDailyMissionsRepl);
        SetHandler(Fun.MessageType.use_goods_repl, networkReceiver.ReceiveUseGoods);
        SetHandler(Fun.MessageType.use_potion_repl, networkReceiver.ReceiveUsePotion);
        SetHandler(Fun.MessageType.finish_potion_repl, networkReceiver.ReceiveFinishPotion);
        SetHandler(Fun.MessageType.purchase_shop_item_repl, networkReceiver.ReceivePurchaseShopItemRepl);
        SetHandler(Fun.MessageType.finish_flat_rate_shop_item, networkReceiver.ReceiveFinishFlatRateShopItem);
        SetHandler(Fun.MessageType.use_pet_random_box, networkReceiver.ReceiveusePetRandomBox);
        SetHandler(Fun.MessageType.purchase_gold_box_repl, networkReceiver.ReceivePurchaseGoldBoxRepl);
        SetHandler(Fun.MessageType.purchase_coin_box_repl, networkReceiver.ReceivePurchaseCoinBoxRepl);
        SetHandler(Fun.MessageType.free_gift_repl, networkReceiver.ReceiveFreeGiftRepl);
        SetHandler(Fun.MessageType.take_free_gift_repl, networkReceiver.ReceiveTakeFreeGift);
        SetHandler(Fun.MessageType.equip_item_repl, networkReceiver.ReceiveEquipItem);
        SetHandler(Fun.MessageType.lock_item_repl, networkReceiver.ReceiveLockItem);
        SetHandler(Fun.MessageType.item_gold_upgrade_repl, networkReceiver.ReceiveItemGoldUpgrade);
        SetHandler(Fun.MessageType.unlock_item_repl, networkReceiver.ReceiveUnLockItem);
        SetHandler(Fun.MessageType.equip_jewel_repl, networkReceiver.ReceiveEquipJewel);
        SetHandler(Fun.MessageType.unequip_jewel_repl, networkReceiver.ReceiveUnEquipJewel);
        SetHandler(Fun.MessageType.change_item_socket_repl, networkReceiver.ReceiveChangeItemSocket);
        SetHandler(Fun.MessageType.init_item_socket_change_count_repl, networkReceiver.ReceiveInitItemSocketChangeCount);
        SetHandler(Fun.MessageType.reward_mission_repl, networkReceiver.ReceiveRewardMissionRepl);
        SetHandler(Fun.MessageType.heart_beat_repl, networkReceiver.ReceiveHeartBeatRepl);
        SetHandler(Fun.MessageType.skip_tutorial_repl, networkReceiver.ReceiveSkipTutorialRepl);
        SetHandler(Fun.MessageType.set_tutorial, networkReceiver.ReceiveSetTutorial);
        SetHandler(Fun.MessageType.set_finish_tutorial, networkReceiver.ReceiveSetFinishTutorial);
        SetHandler(Fun.MessageType.get_stage_ranking_repl, networkReceiver.ReceiveStageRanking);
        SetHandler(Fun.MessageType.jump_stage_floor, networkReceiver.ReceiveJumpStageFloor);
        SetHandler(Fun.MessageType.pick_up_pvp_player, networkReceiver.ReceivePickUpPvpPlayer);
        SetHandler(Fun.MessageType.load_pvp_complete_repl, networkReceiver.ReceiveLoadPvpComplete);
        SetHandler(Fun.MessageType.matching_4v4_pvp_repl, networkReceiver.ReceiveMatching4v4Pvp);
        SetHandler(Fun.MessageType.get_4v4_pvp_high_rankers_repl, networkReceiver.ReceiveGet4v4PvpHighRankers);
        SetHandler(Fun.MessageType.pvp_4v4_result, networkReceiver.Receive4v4PvpResult);
        SetHandler(Fun.MessageType.check_ticket_time_repl, networkReceiver.Receive4v4PvpCheckTicketTime);
        SetHandler(Fun.MessageType.pet_grade_up_repl, networkReceiver.ReceivePetGradeUp);
        SetHandler(Fun.MessageType.pet_exp_level_up_repl, networkReceiver.ReceivePetExpLevelUp);
        SetHandler(Fun.MessageType.put_in_pet_repl, networkReceiver.ReceivePutInPet);
        SetHandler(Fun.MessageType.pet_enchant_level_up, networkReceiver.ReceivePetEnchantLevelUp);
        SetHandler(Fun.MessageType.equip_pet_slot_repl, networkReceiver.ReceiveEquipPetSlot);
        SetHandler(Fun.MessageType.unequip_pet_slot_repl, networkReceiver.ReceiveUnEquipPetSlot);
        SetHandler(Fun.MessageType.pet_slot_level_up_repl, networkReceiver.ReceivePetSlotLevelUp);
        SetHandler(Fun.MessageType.swap_pet_slot_set_repl, networkReceiver.ReceiveSwapPetSlotSet);
        SetHandler(Fun.MessageType.enter_daily_dungeon, networkReceiver.ReceiveEnterDailyDungeon);
        SetHandler(Fun.MessageType.clear_daily_dungeon, networkReceiver.ReceiveClearDailyDungeon);
        SetHandler(Fun.MessageType.enter_boss_dungeon, networkReceiver.ReceiveEnterBossDungeon);
        SetHandler(Fun.MessageType.clear_boss_dungeon, networkReceiver.ReceiveClearBossDungeon);
        SetHandler(Fun.MessageType.mail_list_repl, networkReceiver.ReceiveMailListRepl);
        SetHandler(Fun.MessageType.receive_mail_repl, networkReceiver.ReceiveReceiveMailRepl);
        SetHandler(Fun.MessageType.delete_mail, networkReceiver.ReceiveDeleteMail);
        SetHandler(Fun.MessageType.mail_box_new_repl, networkReceiver.ReceiveMailBoxNewRepl);

        // Broadcasts pushed from the server for gold, coin, cash and mail changes, plus hot-time
        // events.
        SetHandler(Fun.MessageType.broadcast_rest_api_gold_repl, networkReceiver.ReceiveBroadCastRestApiGoldRepl);
        SetHandler(Fun.MessageType.broadcast_rest_api_coin_repl, networkReceiver.ReceiveBroadCastRestApiCoinRepl);
        SetHandler(Fun.MessageType.broadcast_rest_api_cash_repl, networkReceiver.ReceiveBroadCastRestApiCashRepl);
        SetHandler(Fun.MessageType.broadcast_rest_api_mail_repl, networkReceiver.ReceiveBroadCastRestApiMailRepl);
        SetHandler(Fun.MessageType.broadcast_hottime, networkReceiver.ReceiveBroadCastHotTime);

        // maintenance_message is also handled here as an ordinary message, in addition to the
        // MaintenanceCallback subscription in Connect.
        SetHandler(Fun.MessageType.maintenance_message, networkReceiver.ReceiveBroadCastMaintenance);

        SetHandler(Fun.MessageType.delete_character_repl, networkReceiver.ReceiveDeleteCharacter);
        SetHandler(Fun.MessageType.upgrade_item_repl, networkReceiver.ReceiveUpgradeItem);
        SetHandler(Fun.MessageType.update_skill, networkReceiver.ReceiveUpdateSkill);
        SetHandler(Fun.MessageType.upgrade_skill_repl, networkReceiver.ReceiveUpgradeSkillRepl);
        SetHandler(Fun.MessageType.advance_item_repl, networkReceiver.ReceiveAdvanceItem);
        SetHandler(Fun.MessageType.dismantle_item_repl, networkReceiver.ReceiveDismantleItem);
        SetHandler(Fun.MessageType.enchant_item_repl, networkReceiver.ReceiveEnchantItem);
        SetHandler(Fun.MessageType.make_item_repl, networkReceiver.ReceiveMakeItem);
        SetHandler(Fun.MessageType.compose_jewel_repl, networkReceiver.ReceiveComposeJewelRepl);
        SetHandler(Fun.MessageType.compose_item_repl, networkReceiver.ReceiveComposeItemRepl);
        SetHandler(Fun.MessageType.enter_dungeon, networkReceiver.ReceiveEnterDungeon);
        // Multiplayer relay messages: room creation, start, join, party and object updates, and
        // movement, attack and skill replies.
        SetHandler(Fun.MessageType.create_multi_relay_mode, networkReceiver.ReceiveCreateMultiMode);
        SetHandler(Fun.MessageType.start_multi, networkReceiver.ReceiveStartMulti);
        SetHandler(Fun.MessageType.join_multi, networkReceiver.ReceiveJoinMulti);
        SetHandler(Fun.MessageType.broadcast_update_multi_party_repl, networkReceiver.ReceiveBroadCastUpdateMultiPartyRepl);
        SetHandler(Fun.MessageType.broadcast_put_object_repl, networkReceiver.ReceiveBroadCastPutObjectRepl);
        SetHandler(Fun.MessageType.exit_multi_repl, networkReceiver.ReceiveExitMultiRepl);
        SetHandler(Fun.MessageType.change_public_repl, networkReceiver.ReceiveChangePublicRepl);
        SetHandler(Fun.MessageType.broadcast_change_public_repl, networkReceiver.ReceiveBroadcastChangePublicRepl);
        SetHandler(Fun.MessageType.npc_controller_repl, networkReceiver.ReceiveNpcControllerRepl);
        SetHandler(Fun.MessageType.broadcast_npc_fury, networkReceiver.ReceiveBroadcastNpcFury);
        SetHandler(Fun.MessageType.broadcast_move_repl, networkReceiver.ReceiveBroadcastMoveRepl);
        SetHandler(Fun.MessageType.broadcast_attack_repl, networkReceiver.ReceiveBroadcastAttackRepl);
        SetHandler(Fun.MessageType.broadcast_active_skill_repl, networkReceiver.ReceiveBroadcastActiveSkillRepl);
        SetHandler(Fun.MessageType.pc_move_repl, networkReceiver.ReceivePcMoveRepl);
        SetHandler(Fun.MessageType.pc_attack_repl, networkReceiver.ReceivePcAttackRepl);
        SetHandler(Fun.MessageType.pc_active_skill_repl, networkReceiver.ReceivePcActiveSkillRepl);
        SetHandler(Fun.MessageType.broadcast_end_multi_repl, networkReceiver.ReceiveBroadcastEndMultiRepl);
        SetHandler(Fun.MessageType.complete_multi_load_repl, networkReceiver.ReceiveCompleteMultiLoadRepl);
        SetHandler(Fun.MessageType.broadcast_complete_multi_load_repl, networkReceiver.ReceiveBroadcastCompleteMultiLoadRepl);
        SetHandler(Fun.MessageType.broadcast_pvp_result_repl, networkReceiver.ReceiveBroadcastPVPResultRepl);
        SetHandler(Fun.MessageType.open_scenario_repl, networkReceiver.ReceiveOpenScenarioRepl);
        SetHandler(Fun.MessageType.pvp_info, networkReceiver.ReceivePvpInfo);
        SetHandler(Fun.MessageType.free_fight_result_repl, networkReceiver.ReceiveFreeFightResultRepl);
        SetHandler(Fun.MessageType.free_fight_kill_repl, networkReceiver.BroadCastFreeFightKillRepl);
        SetHandler(Fun.MessageType.get_user_info_repl, networkReceiver.ReceiveGetUserInfoRepl);
        SetHandler(Fun.MessageType.free_fight_info, networkReceiver.ReceiveFreeFightInfo);
        SetHandler(Fun.MessageType.complete_scenario_repl, networkReceiver.ReceiveCompleteScenarioRepl);
        SetHandler(Fun.MessageType.sell_item_repl, networkReceiver.ReceiveSellItemRepl);
        SetHandler(Fun.MessageType.kill_monster_repl, networkReceiver.ReceiveKillMonsterRepl);
        SetHandler(Fun.MessageType.clear_dungeon_repl, networkReceiver.ReceiveClearDungeonRepl);
        SetHandler(Fun.MessageType.reward_dungeon_repl, networkReceiver.ReceiveRewardDungeonRepl);
        SetHandler(Fun.MessageType.broadcast_revive_repl, networkReceiver.BroadCastReviveRepl);
        SetHandler(Fun.MessageType.broadcast_pc_intro_skip_repl, networkReceiver.BroadcastPcIntroSkipRepl);
        SetHandler(Fun.MessageType.invite_pvp_repl, networkReceiver.InvitePvpRepl);
        SetHandler(Fun.MessageType.receive_invite_pvp_repl, networkReceiver.ReceiveInvitePvpRepl);
        SetHandler(Fun.MessageType.invite_result_pvp_repl, networkReceiver.InviteResultPvpRepl);
        SetHandler(Fun.MessageType.receive_invite_cancel_pvp_repl, networkReceiver.ReceiveInviteCancelPvpRepl);
        SetHandler(Fun.MessageType.cancel_invite_pvp_repl, networkReceiver.CancelInvitePvpRepl);
        SetHandler(Fun.MessageType.broadcast_raid_result_repl, networkReceiver.BroadCastRaidResultRepl);
        SetHandler(Fun.MessageType.cheat_item_repl, networkReceiver.ReceiveCheatItemRepl);
        SetHandler(Fun.MessageType.cheat_erase_id, networkReceiver.ReceiveCheatEraseID);
        SetHandler(Fun.MessageType.enter_day_dungeon, networkReceiver.ReceiveEnterDayDungeon);
        SetHandler(Fun.MessageType.clear_day_dungeon, networkReceiver.ReceiveClearDayDungeon);
        SetHandler(Fun.MessageType.enter_gold_dungeon, networkReceiver.ReceiveEnterGoldDungeon);
        SetHandler(Fun.MessageType.clear_gold_dungeon, networkReceiver.ReceiveClearGoldDungeon);
        SetHandler(Fun.MessageType.enter_trial_dungeon, networkReceiver.ReceiveEnterTrialDungeon);
        SetHandler(Fun.MessageType.clear_trial_dungeon, networkReceiver.ReceiveClearTrialDungeon);
        SetHandler(Fun.MessageType.reward_scenario_repl, networkReceiver.ReceiveRewardScenarioRepl);
        SetHandler(Fun.MessageType.cheat_mail_repl, networkReceiver.ReceiveCheatMailRepl);
        SetHandler(Fun.MessageType.find_friend_repl, networkReceiver.ReceiveFindFriendRepl);
        SetHandler(Fun.MessageType.send_friend_mail_repl, networkReceiver.ReceiveSendFriendMailRepl);
        SetHandler(Fun.MessageType.friend_mail_list_repl, networkReceiver.ReceiveFriendMailListRepl);
        SetHandler(Fun.MessageType.accept_friend_mail_repl, networkReceiver.ReceiveAcceptFriendMailRepl);
        SetHandler(Fun.MessageType.friend_list_repl, networkReceiver.ReceiveFriendListRepl);
        SetHandler(Fun.MessageType.delete_friend_repl, networkReceiver.ReceiveDeleteFriendRepl);
        SetHandler(Fun.MessageType.send_friendship_mail_repl, networkReceiver.ReceiveSendFriendShipMailRepl);
        SetHandler(Fun.MessageType.invite_raid_repl, networkReceiver.ReceiveInviteRaidRepl);
        SetHandler(Fun.MessageType.broadcast_invite_raid_repl, networkReceiver.ReceiveInviteRaidMessageRepl);
        SetHandler(Fun.MessageType.confirm_raid_repl, networkReceiver.ReceiveConfirmRaidMessageRepl);
        SetHandler(Fun.MessageType.result_invite_raid_repl, networkReceiver.ReceiveInviteRaidMessageResultRepl);
        SetHandler(Fun.MessageType.cheat_exp_repl, networkReceiver.ReceiveCheatExpRepl);
        SetHandler(Fun.MessageType.check_attendance_repl, networkReceiver.ReceiveCheckAttendanceRepl);
        SetHandler(Fun.MessageType.attendance_reward_repl, networkReceiver.ReceiveAttendanceRewardRepl);
        SetHandler(Fun.MessageType.receive_week_reward_repl, networkReceiver.ReceiveReceiveWeekRewardRepl);
        SetHandler(Fun.MessageType.reset_skill_repl, networkReceiver.ReceiveResetSkillRepl);
        SetHandler(Fun.MessageType.change_skill_slot_repl, networkReceiver.ReceiveChangeSkillSlotRepl);
        SetHandler(Fun.MessageType.change_stance_repl, networkReceiver.ReceiveChangeStanceRepl);
        SetHandler(Fun.MessageType.multi_day_reward_repl, networkReceiver.ReceiveMultiDayRewardRepl);
        SetHandler(Fun.MessageType.receive_chapter_reward_repl, networkReceiver.ReceiveReceiveChapterRewardRepl);
        SetHandler(Fun.MessageType.extend_inven_slot_repl, networkReceiver.ReceiveExtendInvenSlotRepl);
        SetHandler(Fun.MessageType.purchase_skill_point_repl, networkReceiver.ReceivePurchaseSkillPointRepl);
        SetHandler(Fun.MessageType.show_friend_info_repl, networkReceiver.ReceiveShowFriendInfoRepl);
        SetHandler(Fun.MessageType.remove_item_new_mark_repl, networkReceiver.ReceiveRemoveItemNewMarkRepl);
        SetHandler(Fun.MessageType.purchase_multi_ticket, networkReceiver.ReceivePurchaseMultiTicket);
        SetHandler(Fun.MessageType.risen_repl, networkReceiver.ReceiveRisenRepl);
        SetHandler(Fun.MessageType.pvp_rank_reward_repl, networkReceiver.ReceivePvpRankRewardRepl);
    }

    /// <summary>
    /// Creates the item from its table ID and copies the server state onto it. It converts stat
    /// ratios into fixed values, calls SetItemStat, attaches random options, places jewels into
    /// sockets, and finally recomputes option and jewel effects in that order.
    /// </summary>
    public ItemData ParseItemInfo(ItemInfo itemInfo)
    {
        ItemData tempItemData = ItemManager.instance.GenerateItem((uint)itemInfo.id);
        tempItemData.m_lServerUniqueId = itemInfo.uid;
        tempItemData.m_fExp = itemInfo.exp;
        tempItemData.m_lGetTime = itemInfo.gettime;
        tempItemData.itemIsNew = itemInfo.isNew;
        tempItemData.m_eState = itemInfo.status;
        tempItemData.SocketProp = itemInfo.socketProps;
        tempItemData.itemIsLock = itemInfo.islock;
        tempItemData.enchantLevel = itemInfo.enchant_level;
        // The socket count comes from the number of socket properties, and it also sizes m_jewels
        // below.
        tempItemData.SocketCount = (uint)itemInfo.socketProps.Count;
        tempItemData.m_SocketChangeCount = (int)itemInfo.socket_change_count;
        tempItemData.m_ItemOwner = (ItemOwner)itemInfo.owner;

        for (int ii = 0; ii < itemInfo.stats.Count; ++ii)
        {
            StatInfo stat_info = itemInfo.stats[ii];

            // Each stat stores the server ratio, and the fixed value is base times ratio. For
            // example, a baseItemAttack of 100 with kAttackMin 1.2 gives fITEM_FIX_ATTACK_MIN 120
            // and itemAttackMinRatio 1.2. Stat types not listed are ignored.
            switch ((StatType)stat_info.type)
            {
                case StatType.kNone:
                    break;
                case StatType.kAttackMin:
                    {
                        tempItemData.fITEM_FIX_ATTACK_MIN = (tempItemData.unItemAttack * (float)stat_info.value);
                        tempItemData.fITEM_FIX_ATTACK_MIN = (tempItemData.baseItemAttack * (float)stat_info.value);
                        tempItemData.itemAttackMinRatio = (float)stat_info.value;
                    }
                    break;
                case StatType.kAttackMax:
                    {
                        tempItemData.fITEM_FIX_ATTACK_MAX = (tempItemData.unItemAttack * (float)stat_info.value);
                        tempItemData.fITEM_FIX_ATTACK_MAX = (tempItemData.baseItemAttack * (float)stat_info.value);
                        tempItemData.itemAttackMaxRatio = (float)stat_info.value;
                    }
                    break;
                case StatType.kDefense:
                    {
                        tempItemData.fITEM_FIX_DEFENSE = (tempItemData.fItemDefense * (float)stat_info.value);
                        tempItemData.fITEM_FIX_DEFENSE = (tempItemData.baseItemDefense * (float)stat_info.value);
                        tempItemData.itemDefenseRatio = (float)stat_info.value;
                    }
                    break;
                case StatType.kHp:
                    {
                        {
                            tempItemData.fITEM_FIX_MAX_HP = (tempItemData.usItemMaxHP * (float)stat_info.value);
                            tempItemData.fITEM_FIX_MAX_HP = (tempItemData.baseItemMaxHP * (float)stat_info.value);
                            tempItemData.itemMaxHPRatio = (float)stat_info.value;
                        }
                    }
                    break;

            }
        }

        // Runs after all stat ratios are applied and before options are added.
        ItemManager.instance.SetItemStat(tempItemData);

        for (int ii = 0; ii < itemInfo.options.Count; ++ii)
        {
            // An option whose type has no affect data returns null and is skipped. Otherwise the
            // returned AffectData has its value set from the server before it is added.
            AffectData tempOption = CDataManager.GetAffect((int)itemInfo.options[ii].type);
            if (tempOption != null)
            {
                tempOption.value = (float)itemInfo.options[ii].value;
                tempItemData.m_randomOptions.Add(tempOption);
            }
        }

        // For example, three socket properties give three slots. A jewel with socket 1 lands at
        // index 1, and slots without a jewel stay null.
        tempItemData.m_jewels = new ItemData[tempItemData.SocketCount];
        for (int ii = 0; ii < itemInfo.jewels.Count; ++ii)
        {
            ItemData tempJewel = ItemManager.instance.GenerateItem((uint)itemInfo.jewels[ii].id);
            AffectData tempJewelInfo = CDataManager.GetAffect((int)itemInfo.jewels[ii].option.type);
            // A jewel is placed only when its option type resolves to affect data.
            if (tempJewelInfo != null)
            {
                tempJewelInfo.value = (float)itemInfo.jewels[ii].option.value;
                tempJewel.m_randomOptions.Add(tempJewelInfo);
                tempItemData.m_jewels[itemInfo.jewels[ii].socket] = tempJewel;
            }
        }

        // Option effects are computed before jewel effects, after both lists are filled.
        tempItemData.OptionSetting();
        tempItemData.JewelOptionSetting();
        return tempItemData;
    }

    /// <summary>
    /// Builds a stack item from its table index. The server's value becomes the added stack count,
    /// and remain becomes the current stack count.
    /// </summary>
    public ItemData ParseMaterialInfo(BaseMaterialInfo materialInfo)
    {
        ItemData tempMaterial = ItemManager.instance.GenerateItem((uint)materialInfo.item_index);
        tempMaterial.m_lServerUniqueId = materialInfo.uid;
        tempMaterial.m_nAddStackCount = materialInfo.value;
        tempMaterial.m_nCurrentStackCount = materialInfo.remain;
        tempMaterial.itemIsNew = materialInfo.is_new;

        return tempMaterial;
    }

    /// <summary>
    /// Turns one raid or PvP member record into RaidMemberInfo. It maps class and equipped gear,
    /// and fills skills and stores the result only when the party slot at playerIdx has no name
    /// yet. It also updates raid leader, host and public flags on shared managers. playerIdx must
    /// be a valid index into m_PartyMemberList.
    /// </summary>
    public RaidManager.RaidMemberInfo GetRaidMemberInfo(MultiMemberInfo memberInfo, int playerIdx)
    {
        RaidManager.RaidMemberInfo tempMemberInfo = new RaidManager.RaidMemberInfo();

        // Makes sure a PlayerInfo with an equipment holder exists before fields are written into
        // it.
        if (tempMemberInfo.rMemInfo == null)
        {
            tempMemberInfo.rMemInfo = new PlayerInfo();
            tempMemberInfo.rMemInfo.curEquipItems = new EquipedItems();
        }

        tempMemberInfo.position = memberInfo.position;
        tempMemberInfo.rMemInfo.strName = memberInfo.name;
        tempMemberInfo.rMemInfo.level = memberInfo.level;

        // PvP score and rank are copied only when the server marked them as present, so absent
        // fields keep their defaults.
        if (memberInfo.pvp_win_scoreSpecified)
        {
            tempMemberInfo.pvpScore = memberInfo.pvp_win_score;
        }

        if (memberInfo.pvp_rankSpecified)
        {
            tempMemberInfo.pvpRank = memberInfo.pvp_rank;
        }

        // Only archer, wizard and warrior are mapped. Any other class leaves jobType at its
        // default.
        switch (memberInfo.attrclass)
        {
            case CharacterClass.kArcher:
                tempMemberInfo.rMemInfo.jobType = eCharacter.eArcher;
                break;
            case CharacterClass.kWizard:
                tempMemberInfo.rMemInfo.jobType = eCharacter.eWizard;
                break;
            case CharacterClass.kWarrior:
                tempMemberInfo.rMemInfo.jobType = eCharacter.eWarrior;
                break;
        }

        for (int ii = 0; ii < memberInfo.items.Count; ++ii)
        {
            ItemData tempItem = ParseItemInfo(memberInfo.items[ii]);

            // Every item is parsed, but only items with kWear status are equipped. The rest are
            // dropped.
            if (memberInfo.items[ii].status == blame_messages.ItemStatus.kWear)
            {
                tempMemberInfo.rMemInfo.curEquipItems.SetEquip(tempItem);
            }
        }

        // A null name marks an empty party slot. For an occupied slot, the returned info has no
        // skill slots filled and the party list is left unchanged.
        if (RaidManager.instance.m_PartyMemberList[playerIdx].rMemInfo.strName == null)
        {
            tempMemberInfo.rMemInfo.curSkillSlots = new long[tempMemberInfo.rMemInfo.m_nCurSkillCount];

            for (int ii = 0; ii < 6 && ii < memberInfo.skills.Count; ++ii)  // <<=== memberInfo.skills.Count 하지말고 6으로 해볼께요
            {
                // slot_no is 1-based and accepted from 1 to m_nCurSkillCount. With a count of 4,
                // slot_no 3 goes to index 2, while slot_no 0 or 5 is skipped.
                if (memberInfo.skills[ii].slot_no > 0 && memberInfo.skills[ii].slot_no <= tempMemberInfo.rMemInfo.m_nCurSkillCount)
                {
                    int skillIdx = (int)(memberInfo.skills[ii].slot_no - 1);
                    tempMemberInfo.rMemInfo.curSkillSlots[skillIdx] = memberInfo.skills[ii].id;
                }
            }

            RaidManager.instance.m_PartyMemberList[playerIdx] = tempMemberInfo;
        }

        // The member flagged as leader sets the raid master name. If that name equals the local
        // player's name, this client plays as host. Host play is not cleared otherwise.
        if (memberInfo.is_order == true)
        {
            RaidManager.instance.m_MasterRaidName = memberInfo.name;

            if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName.Equals(memberInfo.name))
            {
                InGameManager.instance.m_bHostPlay = true;
            }
        }

        // Each call overwrites the public raid flag, so the last member parsed decides it.
        RaidManager.instance.m_bPublicRaid = memberInfo.is_public;

        return tempMemberInfo;
    }

    /// <summary>
    /// Values for m_eIndicatorState.
    /// </summary>
    public enum eINDICATOR
    {
        NONE = 0,
        SHOW = 1,
        HIDE = 2,
    }
}
