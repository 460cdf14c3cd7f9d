/*
 * Drives the in-game main menu bar. Initialize finds each menu button by child path, wires its
 * click to a handler and caches its "Sp_New" or "Sp_Up" badge, so it must run before any handler
 * or badge setter is used. Most click handlers first check InGameManager.CanAccessState, and many
 * also check TutorialClickPass, before opening a panel owned by InGameManager, slowing time scale
 * or sending a network request. Badge setters show or hide a badge and start or stop the button's
 * TweenPosition. PVP matching state, read from InGameManager, drives the matching buttons and an
 * animated row of dots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_InGameMenu : BaseUIComponent
{
    /// <summary>
    /// Seconds between dot steps of the matching animation; timeToNextDot counts down from this
    /// value.
    /// </summary>
    private const float MATCHINGTIME_FREQ = 0.3f;

    float timeToNextDot = MATCHINGTIME_FREQ;

    private GameObject m_uiLoading;
    private GameObject m_uiCancel;
    /// <summary>
    /// Dots lit one after another while matching; FixedUpdate indexes up to 3, so at least four
    /// entries are needed.
    /// </summary>
    private UISprite[] m_SpDot;

    public UIButton m_btPvpReq;
    private UIButton m_btPvpMatching;
    private UILabel m_lbMatching;

    public UIButton btInven; //inventory
    public UIButton btSkill;
    public UIButton btShop;
    public UIButton btPet;
    public UIButton btRebirth;
    public UIButton btPvpMode;
    public Transform btPvpModeBlock;
    /// <summary>
    /// Collider of the same Bt_PvpMode object; disabling it stops further clicks on the PVP button.
    /// </summary>
    private BoxCollider m_btGoPvpCol;

    public UIButton btBossDgMode;
    public UIButton btBlacksmith;
    public UIButton btMail;
    public UIButton btEvent; //event
    public UIButton btImmortalityShop; //불멸상점
    public GameObject m_kImmortalityShopNewMark; //불멸의 상인 NEW 표시
    public UIButton btDailyDG;

    public Transform btDailyDGBlock;

    GameObject m_btPet_isNewMark;
    GameObject m_btPet_isUpMark;
    GameObject m_btSkill_isNewMark;
    GameObject m_btInven_isNewMark;
    GameObject m_btMail_isNewMark;
    GameObject m_btEvent_isNewMark;

    /// <summary>
    /// How many dots the next animation step lights, cycling from 0 to 4.
    /// </summary>
    int m_effSprIdx = 0;

    public void Initialize()
    {
        // Each lookup uses a fixed child path; a renamed or missing child makes FindChild return
        // null and the following GetComponent or gameObject access throws.
        btInven = transform.FindChild("UI_ButtonGroup/Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Add(btInven.onClick, delegate ()
        {
            this.ClickInventory();
        });
        m_btInven_isNewMark = btInven.transform.FindChild("Sp_New").gameObject;

        btSkill = transform.FindChild("UI_ButtonGroup/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Add(btSkill.onClick, delegate ()
        {
            this.ClickSkill();
        });
        m_btSkill_isNewMark = btSkill.transform.FindChild("Sp_New").gameObject;

        btShop = transform.FindChild("UI_ButtonGroup/Bt_Shop").GetComponent<UIButton>();
        EventDelegate.Add(btShop.onClick, delegate ()
        {
            this.ClickShop();
        });

        btPet = transform.FindChild("UI_ButtonGroup/Bt_Pet").GetComponent<UIButton>();
        EventDelegate.Add(btPet.onClick, delegate ()
        {
            this.ClickPet();
        });

        btMail = transform.FindChild("UI_ButtonGroup/Bt_Mail").GetComponent<UIButton>();
        EventDelegate.Add(btMail.onClick, delegate ()
        {
            this.ClickMail();
        });
        m_btMail_isNewMark = btMail.transform.FindChild("Sp_New").gameObject;

        btEvent = transform.FindChild("UI_ButtonGroup/Bt_Event").GetComponent<UIButton>();
        EventDelegate.Add(btEvent.onClick, delegate ()
        {
            this.ClickEvent();
        });
        m_btEvent_isNewMark = btEvent.transform.FindChild("Sp_New").gameObject;

        m_btPet_isNewMark = btPet.transform.FindChild("Sp_New").gameObject;
        m_btPet_isUpMark = btPet.transform.FindChild("Sp_Up").gameObject;

        btRebirth = transform.FindChild("UI_ButtonGroup/Bt_Rebirth").GetComponent<UIButton>();
        EventDelegate.Add(btRebirth.onClick, delegate ()
        {
            this.ClickRebirth();
        });

        btPvpMode = transform.FindChild("UI_ButtonGroup/Bt_PvpMode").GetComponent<UIButton>();
        m_btGoPvpCol = transform.FindChild("UI_ButtonGroup/Bt_PvpMode").GetComponent<BoxCollider>();

        btBlacksmith = transform.FindChild("UI_ButtonGroup/Bt_Blacksmith").GetComponent<UIButton>();
        EventDelegate.Add(btBlacksmith.onClick, delegate ()
        {
            ClickBlacksmith();
        });

        btBossDgMode = transform.FindChild("UI_ButtonGroup/Bt_BossDungeon").GetComponent<UIButton>();
        EventDelegate.Add(btBossDgMode.onClick, delegate ()
        {
            ClickBossDungeon();
        });

        btDailyDG = transform.FindChild("UI_ButtonGroup/Bt_Dungeons").GetComponent<UIButton>();
        btDailyDGBlock = transform.FindChild("UI_ButtonGroup/Bt_DungeonsBlock");
        EventDelegate.Add(btDailyDG.onClick, delegate ()
        {
            ClickDailyDG();
        });

        PlayerInfo myLocalPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        if (myLocalPlayerInfo.level >= 10)
        {
            btDailyDGBlock.gameObject.SetActive(false);
            btDailyDG.gameObject.SetActive(true);
        }
        else
        {
            btDailyDGBlock.gameObject.SetActive(true);
            btDailyDG.gameObject.SetActive(false);
        }


        btImmortalityShop = transform.FindChild("UI_ButtonGroup/Bt_ImmortalityShop").GetComponent<UIButton>();
        EventDelegate.Add(btImmortalityShop.onClick, delegate () { ClickImmortalityShop(); });
        m_kImmortalityShopNewMark = transform.FindChild("UI_ButtonGroup/Bt_ImmortalityShop/Sp_New").gameObject;
        Set_isNewMark_ImmotalityShop();

        // Only the pet badge is skipped in non-sync PVP. All other badges are reset, and the mail
        // and immortality shop badges are computed from current data.
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eNONSYNC_PVP)
            Set_isNewMark_Pet(false);
        Set_isNewMark_Skill(false);
        Set_isNewMark_Inven(false);
        Set_isUpMark_Pet(false);
        Set_isNewMark_Mail();
        Set_isNewMark_Event(false);
    }

    void FixedUpdate()
    {
        // Runs only while matching. Each step relights the first m_effSprIdx dots. Trace: index 0
        // lights none, 1 lights dot 0, and so on up to 4 lighting dots 0 to 3. The step after
        // index 4 hides every dot and restarts at 0, giving a five-step cycle of 0.3 s each.
        if (InGameManager.instance.GetPvpStatus() == InGameManager.ePVP_STATUS.MATCHING)
        {
            if (bChangeSprite())
            {
                // The countdown restarts only when a step fires, so the dot timer keeps running
                // across matching sessions.
                timeToNextDot = MATCHINGTIME_FREQ;
                for (int i = 0; i < m_effSprIdx; i++)
                {
                    m_SpDot[i].gameObject.SetActive(true);
                }
                m_effSprIdx++;
                if (m_effSprIdx > 4)
                {
                    for (int i = 0; i < m_SpDot.Length; i++)
                    {
                        m_SpDot[i].gameObject.SetActive(false);
                    }
                    m_effSprIdx = 0;
                }
            }
        }
    }

    public void Check_SetActivePVP()
    {
    }

    public void Check_SetActiveDailyDG()
    {
        PlayerInfo myLocalPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        if (myLocalPlayerInfo.level >= 10)
        {
            btDailyDGBlock.gameObject.SetActive(false);
            btDailyDG.gameObject.SetActive(true);
        }
        else
        {
            btDailyDGBlock.gameObject.SetActive(true);
            btDailyDG.gameObject.SetActive(false);
        }
    }

    public void StartNewMarkSkill()
    {
        // StopAllCoroutines stops every coroutine on this component, not only an earlier skill
        // check, so at most one polling loop exists.
        StopAllCoroutines();
        StartCoroutine(CheckNewMarkSkill());
    }

    /// <summary>
    /// Polls forever every 0.1 s of real time, so SlowTimeScale does not slow it. The skill badge
    /// shows while the local player has at least one skill point, for example 1 shows it and 0
    /// hides it.
    /// </summary>
    IEnumerator CheckNewMarkSkill()
    {
        while(true)
        {
            Set_isNewMark_Skill(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint > 0 ? true : false);
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    public void SetActiveRebirthButton(bool bActive)
    {
        btRebirth.gameObject.SetActive(bActive);
    }

	public void SetActivePetButton(bool bActive)
	{
		btPet.gameObject.SetActive(bActive);
	}

	public void SetActiveBlacksmithButton(bool bActive)
	{
		btBlacksmith.gameObject.SetActive(bActive);
	}

	public void SetActiveMailButton(bool bActive)
	{
		btMail.gameObject.SetActive(bActive);
	}

    bool bChangeSprite()
    {
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed time step, so the countdown
        // advances once per physics step.
        timeToNextDot -= Time.deltaTime;
        if(timeToNextDot <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps the current PVP status onto button visibility. Only NORMAL also shows the matching
    /// label and resets the game mode to chapter, and only MATCHED schedules the loading screen.
    /// </summary>
    public void SetPvpState()
    {
        switch (InGameManager.instance.GetPvpStatus())
        {
            case InGameManager.ePVP_STATUS.NORMAL:
                {
                    m_btPvpReq.gameObject.SetActive(false);
                    m_btPvpMatching.gameObject.SetActive(false);
                    ClickActivePvpCancel(false);
                }
                break;
            case InGameManager.ePVP_STATUS.MATCHING:
                {
                    m_btPvpReq.gameObject.SetActive(false);
                    m_btPvpMatching.gameObject.SetActive(true);
                }
                break;
            case InGameManager.ePVP_STATUS.MATCHED:
                {
                    m_btPvpReq.gameObject.SetActive(false);
                    m_btPvpMatching.gameObject.SetActive(false);
                    // Invoke looks the method up by name, so renaming Go_PvpLoading silently stops
                    // the transition.
                    Invoke("Go_PvpLoading", 1);
                }
                break;
            case InGameManager.ePVP_STATUS.BATTLEPLAY:
                {
                    m_btPvpReq.gameObject.SetActive(false);
                    m_btPvpMatching.gameObject.SetActive(false);
                }
                break;
        }
    }

    //매칭 완료 후 1초후 로딩 화면 이행
    public void Go_PvpLoading()
    {
        // Opens the PVP loading screen and fills in the players. It then hides the floor UI, top
        // info, character info, D-pad, summon HP bars and NPC HP bars, stops the local player's
        // auto AI and marks the floor finished. The cast requires the character's m_CharAi to be
        // an AutoAI.
        UI_PvpLoading ui_pvploading = (UI_PvpLoading)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PvpLoading);
        ui_pvploading.SetPlayer();

        InGameManager.instance.m_uiIngameFloor.gameObject.SetActive(false);
        InGameManager.instance.m_uiInGameTopInfo.gameObject.SetActive(false);
        InGameManager.instance.SetActiveInGameCharInfo(false);
        InGameManager.instance.m_uiInGameInfo.gameObject.SetActive(false);

        UI_DPad ui_dpad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);
        ui_dpad.gameObject.SetActive(false);
        // The D-pad is released as well as hidden, so no held direction carries into the next
        // scene.
        ui_dpad.DoRelease();

        InGameManager.instance.SetActiveAllSummonHpBar(false);

        AutoAI ai = (AutoAI)PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_CharAi;
        ai.StopAutoPlay();

        InGameManager.instance.m_bFinishFloor = true;
        NpcManager.instance.HideAllNpcHPbar(false);
        InGameManager.instance.SetHideUI(false);
        InGameManager.instance.SetActiveInGameMenu(false);
        InGameManager.instance.UiIngameSummonSetActive(true);
    }

    void ClickShop()
    {
        if( !InGameManager.instance.CanAccessState() )
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		// Opens the shop on the stat item tab only when it is closed; clicking while it is open
		// does nothing, unlike the toggling handlers.
		if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
			InGameManager.instance.SlowTimeScale(true);
			InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }

    void ClickSkill()
    {
        if (!InGameManager.instance.CanAccessState())
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		bool bActive = false;
        // Toggles the skill panel. Closing it calls SetHideUI(true), while opening fills it with
        // SetSkill first and calls SetHideUI(false).
        if (InGameManager.instance.m_uiSkill.GetActiveSkill())
        {
            bActive = false;
            InGameManager.instance.SetHideUI(true);
        }
        else
        {
            bActive = true;
            InGameManager.instance.m_uiSkill.SetSkill();
            InGameManager.instance.SetHideUI(false);
        }

        InGameManager.instance.SlowTimeScale(true);

		InGameManager.instance.m_uiSkill.SetActiveSkill(bActive, false);

		// Tutorial hook: on floor 5 for a player with m_MaxRebirthTimes of 0, clicking the skill
		// button during tutorial step 1 or 3 completes that floor's tutorial step.
		if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 5 && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0)
		{
			if (TutorialManager.instance.m_FoorStepInStep == 1 || TutorialManager.instance.m_FoorStepInStep == 3)
			{
				TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
			}
		}
	}

    void ClickInventory()
    {
        if( !InGameManager.instance.CanAccessState() )
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		bool bActive = false;
        // Same toggle pattern as the skill panel. The side menu is also marked not showing and
        // moved back before the inventory is switched.
        if (InGameManager.instance.m_uiInven.GetActiveInventory())
        {
            bActive = false;
            InGameManager.instance.SetHideUI(true);
        }
        else
        {
            bActive = true;
            InGameManager.instance.SetHideUI(false);
        }


        InGameManager.instance.SlowTimeScale(true);
        UI_Menu.IsShowing = false;
        UI_Menu.Instance.SetMenuPosition(false);

        InGameManager.instance.m_uiInven.SetActiveInventory(bActive);
    }

    private void ClickPvpRequest(blame_messages.NextStageState stageSelect)
    {
        if (!InGameManager.instance.CanAccessState())
            return;

        // Raid mode and game mode are switched to PVP before the character info for the chosen
        // stage is handed to InGameManager.
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.PVP;
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_PVP);

		InGameManager.instance.SetPutInCharacterInfoForSend(stageSelect);
	}

    void ClickActivePvpCancel(bool bActive)
    {
        // The matching label is shown when bActive is false and hidden when it is true; the game
        // mode is reset to chapter in both cases.
        m_lbMatching.gameObject.SetActive(bActive ? false : true);
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_CHAPTER);
    }

    public void ClickPvpCancel()
    {
        // Clears the party member names and deleted-member slots left from matching, then tells
        // the server to leave the raid and returns the status to NORMAL.
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
        }
        for (int i = 0; i < RaidManager.instance.m_DeletedMembers.Length; i++)
        {
            RaidManager.instance.m_DeletedMembers[i] = null;
        }
        NetworkManager.instance.networkSender.SendExitRaid();
        InGameManager.instance.SetPvpStatus(InGameManager.ePVP_STATUS.NORMAL);
    }

    public void ClickPvpMode()
    {
        if (!InGameManager.instance.CanAccessState())
            return;

        // The PVP button's collider stays off after the match request, blocking repeat requests
        // until SetPvpButtonColiderActive(true) is called.
        SetPvpButtonColiderActive(false);
        NetworkManager.instance.networkSender.SendMatch4v4Pvp();
    }

    public void ClickBossDungeon()
    {
        if (!InGameManager.instance.CanAccessState())
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		UI_Menu.IsShowing = false;

		InGameManager.instance.SlowTimeScale(true);
        InGameManager.instance.m_uiBossDGLobby.SetBossDungeon();
        InGameManager.instance.m_uiBossDGLobby.SetActiveBossDGLobby(true);
    }

    public void ClickBlacksmith()
    {
        if (!InGameManager.instance.CanAccessState())
            return;
        UI_Menu.IsShowing = false;
        UI_Menu.Instance.SetMenuPosition(false);
        InGameManager.instance.m_uiBlacksmithShop.RequestOpen();
    }

    public void SetPvpButtonColiderActive(bool bActive)
    {
        m_btGoPvpCol.enabled = bActive;
    }

    public void ClickPvpRank()
    {
        // The ranking list is emptied before requesting page 1, so replies fill a fresh list.
        InGameManager.instance.m_PvpRanking.Clear();
        NetworkManager.instance.networkSender.Send4v4PvpHighRankers(1);
    }

    void ClickRebirth()
    {
        if (!InGameManager.instance.CanAccessState())
            return;

        PlayerInfo LocalPlayerInfo = PlayerManager.instance.GetMyPlayerInfo();
            // Rebirth needs floor 31 or higher; on floor 30, for example, only a localized popup
            // appears.
            if( LocalPlayerInfo.m_CurFloor < 31 ) {
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["enableRebirthMinFloor"], CDataManager.m_LocalText["ok"]);
            }
            else {
            InGameManager.instance.SlowTimeScale(true);
                bool isActive = false;
                // Toggles the rebirth panel. When opening, it sets m_bRibirthPopup and prepares
                // the goods reward and panel reward before showing the panel.
                if (InGameManager.instance.m_uiRebirth.GetActiveRebirth())
                {
                    isActive = false;
                }
                else
                {
                    isActive = true;
                    InGameManager.instance.m_bRibirthPopup = true;
                }

                if( isActive && InGameManager.instance.m_uiRebirth != null ) {
                    InGameManager.instance.SetRebirthGoodsReward();
                    InGameManager.instance.m_uiRebirth.InitReward();
                }

                InGameManager.instance.m_uiRebirth.SetActiveRebirth(isActive);
            }
    }

    public void ClickMail()
    {
        if (!InGameManager.instance.CanAccessState())
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		InGameManager.instance.SetHideUI(false);

        // Only the mail list is requested here. The mail UI itself is not opened in this method.
        NetworkManager.instance.networkSender.SendMailListReq();
    }

    public void ClickEvent()
    {
        if (!InGameManager.instance.CanAccessState())
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		InGameManager.instance.SetHideUI(false);

        InGameManager.instance.m_uiEvent.Show();
    }

    public void ClickPet()
    {
        if( !InGameManager.instance.CanAccessState() )
            return;

        // Always opens the summon detail info, never toggles it, and clears both pet badges first.
        // If the summon tutorial is incomplete, bHide is passed as true.
        bool bActive = true;
        bool bHide = false;

        InGameManager.instance.SetHideUI(false);
        Set_isNewMark_Pet(false);
        Set_isUpMark_Pet(false);

        if (!TutorialManager.instance.CheckComplete_SummonTutorial())
            bHide = true;

        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(bActive, UI_SummonInfo.eOPTION.DETAILINFO, bHide);
        InGameManager.instance.SlowTimeScale(true);
    }

    public void ClickDailyDG()
    {
        if (!InGameManager.instance.CanAccessState())
            return;

		InGameManager.instance.SlowTimeScale(true);

		InGameManager.instance.m_uiDungeonsLobby.SetActive(true);
    }

    public void ClickImmortalityShop()
    {
        InGameManager ingame = InGameManager.instance;
        if (!ingame.CanAccessState())
            return;
		if (!InGameManager.instance.TutorialClickPass())
			return;

		ingame.m_uiImmortalityShop.OnOpen();

        // The immortality shop badge is cleared once the shop opens. Set_isNewMark_ImmotalityShop
        // can show it again.
        if (m_kImmortalityShopNewMark.activeSelf)
        {
            m_kImmortalityShopNewMark.SetActive( false );
        }
    }

    public void Set_isUpMark_Pet(bool isUpMark, NpcInfo.NpcProp SummonProp = null)
    {
        // Returns early when no badge was found or when the requested state already matches. A
        // request to show passes only if CheckSummonGradeMark allows it; otherwise it is turned
        // into a hide.
        if (m_btPet_isUpMark == null)
            return;
        if (m_btPet_isUpMark.activeSelf == isUpMark)
            return;

        if (isUpMark)
        {
            // SummonProp must be non-null here because its Grade is read; the null default is only
            // valid for hide requests.
            if (CheckSummonGradeMark(SummonProp))
            {
                Set_isUpMark(isUpMark, m_btPet_isUpMark, btPet.GetComponent<TweenPosition>());
                return;
            }
            isUpMark = false;
        }
        Set_isUpMark(isUpMark, m_btPet_isUpMark, btPet.GetComponent<TweenPosition>());
    }

    public void Set_isNewMark_Pet(bool isNewMark)
    {
        // The pet's new and up badges share btPet's TweenPosition, so hiding either one stops the
        // tween and snaps the button even if the other badge is still shown.
        Set_isNewMark(isNewMark, m_btPet_isNewMark, btPet.GetComponent<TweenPosition>());
    }

    public void Set_isNewMark_Skill(bool _isNewMark)
    {
        Set_isNewMark(_isNewMark, m_btSkill_isNewMark, btSkill.GetComponent<TweenPosition>());
    }

    public void Set_isNewMark_Inven(bool _isNewMark)
    {
        Set_isNewMark(_isNewMark, m_btInven_isNewMark, btInven.GetComponent<TweenPosition>());
    }




    bool GetIsNew_Mail()
    {
        // Only the first three mailbox tabs are checked; any one flagged new makes the result
        // true.
        for (int i = 0; i < 3; ++i)
        {
            if (InGameManager.instance.m_MailBoxTapNew[i])
            {
                return true;
            }
        }

        return false;
    }
    public void Set_isNewMark_Mail()
    {
        // The result is stored in InGameManager.m_MailNew before the badge is set, so other code
        // reading that flag sees the same value as the badge.
        InGameManager.instance.m_MailNew = GetIsNew_Mail();
        m_btMail_isNewMark.SetActive(InGameManager.instance.m_MailNew);
    }

    public void Set_isNewMark_Event(bool _isNewMark)
    {
        Set_isNewMark_EventButton(_isNewMark, m_btEvent_isNewMark, btEvent.GetComponent<TweenPosition>());
    }

    public bool CheckSummonGradeMark(NpcInfo.NpcProp SummonProp)
    {
        // Grade 5 and above never gets the upgrade badge. Below that, the badge is allowed when
        // the owned count reaches the pieces needed for the next grade, for example 10 owned
        // against 10 needed returns true.
        if (SummonProp.Grade >= 5)
            return false;
        int nCount = NpcManager.instance.NextGradePieceCount(SummonProp);
        if (SummonProp.Summon_nCount >= nCount)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same as Set_isNewMark except for the resting y position: the event button snaps to 1085
    /// instead of 1185.
    /// </summary>
    void Set_isNewMark_EventButton(bool _isNewMark, GameObject _goNewMark, TweenPosition _tweener)
    {
        if (_goNewMark.activeSelf != _isNewMark)
            _goNewMark.SetActive(_isNewMark);

        // The tween is enabled on every call and disabled again only when the badge is hidden.
        // Hiding also resets the button's local y to a fixed value while keeping x and z.
        _tweener.enabled = true;
        if (!_isNewMark)
        {
            _tweener.enabled = false;
            Vector3 _LocalPos = _tweener.transform.localPosition;
            _LocalPos.y = 1085;
            _tweener.transform.localPosition = _LocalPos;
        }
    }
    void Set_isNewMark(bool _isNewMark, GameObject _goNewMark, TweenPosition _tweener)
    {
        // SetActive is called only when the state changes; Set_isUpMark below calls it every time.
        if (_goNewMark.activeSelf != _isNewMark)
            _goNewMark.SetActive(_isNewMark);

        _tweener.enabled = true;
        if (!_isNewMark)
        {
            _tweener.enabled = false;
            Vector3 _LocalPos = _tweener.transform.localPosition;
            _LocalPos.y = 1185;
            _tweener.transform.localPosition = _LocalPos;
        }
    }
    void Set_isUpMark(bool _isUpMark, GameObject _goNewMark, TweenPosition _tweener)
    {
        _goNewMark.SetActive(_isUpMark);

        _tweener.enabled = true;
        if (!_isUpMark)
        {
            _tweener.enabled = false;
            Vector3 _LocalPos = _tweener.transform.localPosition;
            _LocalPos.y = 1185;
            _tweener.transform.localPosition = _LocalPos;
        }
    }



    public void Set_isNewMark_ImmotalityShop()
    {
        // The badge shows at 100 or more ImmotalStone, so 99 hides it and 100 shows it. This is
        // checked in Initialize and whenever this method is called again.
        bool NewMark = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].ImmotalStone >= 100;
        m_kImmortalityShopNewMark.SetActive( NewMark );
    }
}
