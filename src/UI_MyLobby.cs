/*
 * Drives the lobby screen. Awake caches the NGUI tweens, labels and buttons under this transform,
 * wires each button to a scene change through SceneManager, and sets the "new" badges from
 * inventory, quest, mission, attendance and mode state. Start then hooks the side-menu toggle and
 * refreshes the friend badge unless MyLobbyManager reports a character change. It also plays the
 * panel tweens in reverse. SetActiveLobby(false) enables the same tweens and plays them forward.
 * Awake is the only place the tween and label fields are assigned, so it must run before Start,
 * SetActiveLobby or SetLevel.
 */
using UnityEngine;


public class UI_MyLobby : BaseScene
{
    private UIButton m_btTalk;

    /// <summary>
    /// Level last written to the labels by SetLevel. Because it starts at 0, a player level of 0
    /// never triggers a label write.
    /// </summary>
    private long m_nCurLevel = 0;
    private float m_fCurEXP = -1;
    /// <summary>
    /// Side-menu toggle. It is found in Start rather than Awake, so ClickShowSubMenu and GoAttand
    /// rely on Start having run.
    /// </summary>
    private UIToggle m_tgSide;

    /// <summary>
    /// Arrow on the side-menu edge. Its y scale is set to -1 or 1 to mirror it with the menu state.
    /// </summary>
    private UISprite m_spArr;

    private UILabel m_lbName;

    private UILabel m_lbLevelVal;

    private GameObject m_goNew_Friend;
    private GameObject m_goNew_Attend;

    /// <summary>
    /// Scale tweens on the four side-menu buttons. ClickShowSubMenu plays all four together: in
    /// reverse when the menu opens and forward when it closes.
    /// </summary>
    private TweenScale m_SelcharTS;
    private TweenScale m_AttendTS;
    private TweenScale m_AchievmentTS;
    private TweenScale m_FriendTS;

    /// <summary>
    /// Position tweens for the lobby panels. Awake disables each one, and SetActiveLobby drives all
    /// of them except m_BgTopTP.
    /// </summary>
    private TweenPosition m_BgTopTP;
    private TweenPosition m_BgLeftTP;
    private TweenPosition m_BgRightTP;
    private TweenPosition m_CInfoTP;
    private TweenPosition m_mBLeftTP;
    private TweenPosition m_sLeftTP;
    private TweenPosition m_mBRightTP;

    /// <summary>
    /// Badge on the side-menu edge, which Awake turns on unconditionally.
    /// </summary>
    private GameObject m_SlideMenuNewObj;

    void Awake()
    {
        // Registers the top info bar and switches the ticket display to its AP view before any
        // lobby widget is looked up.
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);

        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        // top off
        m_BgTopTP = transform.FindChild("UI_Back/Sp_Title").GetComponent<TweenPosition>();
        m_BgLeftTP = transform.FindChild("UI_Back/UI_Left").GetComponent<TweenPosition>();
        m_BgRightTP = transform.FindChild("UI_Back/UI_Right").GetComponent<TweenPosition>();

        // Disabled so these tweens hold still on load until SetActiveLobby plays them.
        m_BgTopTP.enabled = false;
        m_BgLeftTP.enabled = false;
        m_BgRightTP.enabled = false;

        m_CInfoTP = transform.FindChild("UI_CharacterInfo").GetComponent<TweenPosition>();
        m_CInfoTP.enabled = false;

        // user info
        m_lbName = transform.Find("UI_CharacterInfo/UI_Icon/Lb_Name").GetComponent<UILabel>();
        m_lbLevelVal = transform.Find("UI_CharacterInfo/UI_Icon/Lb_Level_Value").GetComponent<UILabel>();

        UILabel lbMetier = transform.FindChild("UI_CharacterInfo/UI_Icon/Lb_Class").GetComponent<UILabel>();

        // Fills the class label with a fixed Korean name for each of the three job types. Any
        // other job type leaves the label's text as it was.
        switch (UserManager.instance.m_CurPlayingCharInfo.playerInfo.jobType)
        {
            case eCharacter.eWarrior:
                lbMetier.text = "전사";
                break;
            case eCharacter.eWizard:
                lbMetier.text = "비전술사";
                break;
            case eCharacter.eArcher:
                lbMetier.text = "궁수";
                break;
        }

        // button menu
        // left buttons
        m_mBLeftTP = transform.FindChild("UI_Buttons/UI_Left").GetComponent<TweenPosition>();
        m_mBLeftTP.enabled = false;

        UIButton bt = transform.Find("UI_Buttons/UI_Left/Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                                ClickVillageUIButton(SceneManager.eSCENE_STATE.Inventory);
                          });

        // The inventory badge is on when at least one inventory item is flagged new.
        GameObject go = bt.transform.FindChild("Sp_New").gameObject;
        go.SetActive(GetInvenNewItem());

        bt = transform.Find("UI_Buttons/UI_Left/Bt_Skill").GetComponent<UIButton>();
        
        go = bt.transform.FindChild("Sp_New").gameObject;
        // The skill badge looks up a new mark keyed by the enum name of the current stance type.
        go.SetActive(MainManager.instance.GetNewMark(UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType.ToString()));

        bt = transform.Find("UI_Buttons/UI_Left/Bt_Smithy").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickVillageUIButton(SceneManager.eSCENE_STATE.BlacksmithShop);
                          });

        bt = transform.Find("UI_Buttons/UI_Left/Bt_Shop").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickShop();
                          });

        m_mBRightTP = transform.FindChild("UI_Buttons/UI_Right").GetComponent<TweenPosition>();
        m_mBRightTP.enabled = false;

        // right buttons
        bt = transform.Find("UI_Buttons/UI_Right/Bt_Advanture").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickSingleModeBuutton();
                          });

        bt = transform.Find("UI_Buttons/UI_Right/Bt_Battle").GetComponent<UIButton>();

        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickVillageUIButton(SceneManager.eSCENE_STATE.WorldMap);
                          });

        // The battle badge follows CheckNewMode on the current character.
        go = bt.transform.FindChild("Sp_New").gameObject;
        go.SetActive(UserManager.instance.m_CurPlayingCharInfo.CheckNewMode());

        bt = transform.Find("UI_Buttons/UI_Right/Bt_Quest").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickVillageUIButton(SceneManager.eSCENE_STATE.Scenario);
                          });

        // The quest badge mirrors QuestManager's new-scenario flag.
        UISprite sp = transform.Find("UI_Buttons/UI_Right/Bt_Quest/Sp_New").GetComponent<UISprite>();
        sp.gameObject.SetActive(QuestManager.instance.m_bNewScenario);

        // The talk button, shown or hidden by SetTalkActive.
        m_btTalk = transform.Find("UI_Buttons/Bt_Talk").GetComponent<UIButton>();

        // slide menu off
        m_sLeftTP = transform.FindChild("Tg_SideButtons/UI_Left").GetComponent<TweenPosition>();
        m_sLeftTP.enabled = false;

        m_SlideMenuNewObj = transform.FindChild("Tg_SideButtons/UI_Left/Sp_New").gameObject;
        m_SlideMenuNewObj.SetActive(true);

        bt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_SelChar").GetComponent<UIButton>();
        m_SelcharTS = bt.GetComponent<TweenScale>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              GoSelectCharacter();
                          });

        // The character-select badge is always hidden.
        sp = bt.transform.Find("Sp_New").GetComponent<UISprite>();
        sp.gameObject.SetActive(false);

        bt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_Friend").GetComponent<UIButton>();
        m_FriendTS = bt.GetComponent<TweenScale>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickVillageUIButton(SceneManager.eSCENE_STATE.Friend);
                          });

        // The friend badge is only cached here. Its state is set by the public SetFriendNew, which
        // Start calls.
        m_goNew_Friend = bt.transform.FindChild("Sp_New").gameObject;

        bt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_Attend").GetComponent<UIButton>();
        m_AttendTS = bt.GetComponent<TweenScale>();
        EventDelegate.Set(bt.onClick, () =>
        {
            GoAttand();
        });

        m_goNew_Attend = bt.transform.Find("Sp_New").gameObject;
        // The attendance badge is on while the attend state is NOT_YET.
        m_goNew_Attend.SetActive(CheckAttendNew());

        bt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement").GetComponent<UIButton>();
        m_AchievmentTS = bt.GetComponent<TweenScale>();
        EventDelegate.Set(bt.onClick, () =>
                          {
                              ClickMissionButton();
                          });

        sp = bt.transform.Find("Sp_New").GetComponent<UISprite>();
        // The achievement badge follows the mission manager's new-state check.
        sp.gameObject.SetActive(MissionManager.instance.CheckIsMissionStateNew());

        // Writes the name and level labels, which needs the label fields cached above.
        SetLevel();
    }
    // Use this for initialization
    void Start()
    {
        m_tgSide = transform.Find("Tg_SideButtons").GetComponent<UIToggle>();
        m_spArr = m_tgSide.transform.Find("UI_Left/Sp_SlideEdge/Sp_Arrow").GetComponent<UISprite>();

        // Uses Add rather than Set, so this handler is appended to any onChange delegates already
        // on the toggle. It passes the toggle's current value to ClickShowSubMenu.
        EventDelegate.Add(m_tgSide.onChange, () =>
        {
            ClickShowSubMenu(m_tgSide.value);
        });

        // The friend badge is refreshed only when the lobby was not entered through a character
        // change.
        if (!MyLobbyManager.instance.m_bChangeChar)
        {
            SetFriendNew();
        }
        SetActiveLobby(true);

        // Records the lobby start time as the last touch time.
        MyLobbyManager.instance.prevTouchedTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTalkActive(bool bActive)
    {
        m_btTalk.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// With false, it enables the six panel tweens and plays them forward. With true, it plays the
    /// same six in reverse without setting their enabled flag. m_BgTopTP is in neither branch, so
    /// it stays disabled from Awake.
    /// </summary>
    public void SetActiveLobby(bool bActive)
    {
        if (bActive == false)
        {
            m_BgLeftTP.enabled = true;
            m_BgRightTP.enabled = true;
            m_CInfoTP.enabled = true;

            m_mBLeftTP.enabled = true;
            m_sLeftTP.enabled = true;
            m_mBRightTP.enabled = true;

            m_BgLeftTP.PlayForward();
            m_BgRightTP.PlayForward();
            m_CInfoTP.PlayForward();

            m_mBLeftTP.PlayForward();
            m_sLeftTP.PlayForward();
            m_mBRightTP.PlayForward();
        }
        else
        {
            m_BgLeftTP.PlayReverse();
            m_BgRightTP.PlayReverse();
            m_CInfoTP.PlayReverse();

            m_mBLeftTP.PlayReverse();
            m_sLeftTP.PlayReverse();
            m_mBRightTP.PlayReverse();
        }
    }

    public void SetFriendNew()
    {
        m_goNew_Friend.SetActive(isThereFriendNew());
    }

    void ClickShowSubMenu(bool bActive)
    {
        // All axes start at 1. Only y changes: it becomes -1 when the menu opens, mirroring the
        // arrow vertically.
        Vector3 arrowScale;
        arrowScale.y = 1;
        arrowScale.x = 1;
        arrowScale.z = 1;

        if (bActive == true)
        {
            m_SelcharTS.PlayReverse();
            m_AttendTS.PlayReverse();            
            m_AchievmentTS.PlayReverse();
            m_FriendTS.PlayReverse();

            arrowScale.y = -1;
        }
        else
        {
            m_SelcharTS.PlayForward();
            m_AttendTS.PlayForward();
            m_AchievmentTS.PlayForward();
            m_FriendTS.PlayForward();

            arrowScale.y = 1;
        }

        m_spArr.transform.localScale = arrowScale;
    }

    /// <summary>
    /// Plays one position tween and flips the shared arrow. False plays the tween in reverse with y
    /// scale 1; true plays it forward with y scale -1. Because bForward is always true, the else-if
    /// covers exactly the true case.
    /// </summary>
    void ClickSide(bool bActive, TweenPosition tp)
    {
        bool bForward = true;
        Vector3 arrowScale = new Vector3(1, 1, 1);

        if (bActive == false)
        {
            tp.PlayReverse();

            arrowScale.y = 1;
        }
        else if (bActive == bForward)
        {
            tp.PlayForward();
            arrowScale.y = -1;
        }

        m_spArr.transform.localScale = arrowScale;
    }
     /// <summary>
     /// Reads the local player's entry at MYPLAYER_INDEX and rewrites the name and level labels
     /// only when the level differs from m_nCurLevel. For example, with a cache of 0 and level 7 it
     /// writes "7" and caches 7, and a second call at level 7 writes nothing.
     /// </summary>
     void SetLevel()
    {
        if (m_nCurLevel != PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level)
        {
            m_nCurLevel = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level;

            string sName = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;

            m_lbName.text = sName.ToString();
            m_lbLevelVal.text = m_nCurLevel.ToString();
        }
    }

    /// <summary>
    /// True when the character has any friend mail or UtilManager reports a new game friend. Mail
    /// is checked first.
    /// </summary>
    bool isThereFriendNew()
    {
        if (UserManager.instance.m_CurPlayingCharInfo.friendsMail.Count > 0)
        {
            return true;
        }

        if (UtilManager.instance.CheckNewGameFriend())
        {
            return true;
        }

        return false;
    }

    bool CheckAttendNew()
    {
        if (UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear scan that returns at the first item flagged new. An empty inventory gives false.
    /// </summary>
    bool GetInvenNewItem()
    {
        for (int i = 0; i < InventoryManager.instance.inventoryItems.Count; ++i)
        {
            if (InventoryManager.instance.inventoryItems[i].itemIsNew)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True if either the attendance check or the mission check reports something new.
    /// </summary>
    bool isThereSlideMenuNew()
    {
        if (CheckAttendNew())
        {
            return true;
        }

        if (MissionManager.instance.CheckIsMissionStateNew())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// One-button popup showing a fixed message with the localized "ok" label.
    /// </summary>
    void ShowReadyPopup()
    {
        PopupManager.instance.ShowPopupOneButton("준비중입니다.",CDataManager.m_LocalText["ok"], null, false);
    }

    void ClickVillageUIButton(SceneManager.eSCENE_STATE sceneState)
    {
        // Set for every destination before the scene changes.
        TalkManager.instance.m_TalkOnFlag = true;

        // Before switching to the inventory, the enchant level and grade of the right-hand weapon
        // are copied into PlayerManager. With no weapon in that slot, the previous values are left
        // as they were.
        if (sceneState == SceneManager.eSCENE_STATE.Inventory)
        {
            PlayerInfo pData = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
            ItemData wItem = pData.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];

            if(wItem != null)
            {
                PlayerManager.instance.m_preWeaponEffLevel = wItem.enchantLevel;
                PlayerManager.instance.m_preWeaponEffGrade = wItem.Grade;
            }
        }

        SceneManager.instance.SetSceneState(sceneState);
    }

    void ClickSingleModeBuutton()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageSelect);
    }

    void ClickMissionButton()
    {
        MissionManager.instance.InitMissionUITab();
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Mission);
    }

    void ClickShop()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Shop);
    }

    void CheckNew()
    {
    }

    /// <summary>
    /// Changes the scene first, then turns off the lobby's main camera object.
    /// </summary>
    void GoSelectCharacter()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CreateCharacter);
        MyLobbyManager.instance.m_MainCam.SetActive(false);
    }

    void GoAttand()
    {
        // SetSceneState returns the new scene's component. It is cast to UI_AttendNew and given
        // the character's attendance reward count.
        UI_AttendNew attendNew = (UI_AttendNew)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.AttendNew);
        attendNew.Init(UserManager.instance.m_CurPlayingCharInfo.attendRewardCount);

        // Closes the side menu and calls ClickShowSubMenu directly so the button tweens and arrow
        // match the closed state.
        m_tgSide.value = false;
        ClickShowSubMenu(m_tgSide.value);
    }
}
