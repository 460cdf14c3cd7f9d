/*
 * Drives the character creation and selection screen in two modes: creating a new character when
 * entered from the title scene, or switching among owned characters when opened from inside the
 * game. Awake caches the scene objects, fills class labels and wires the buttons, then hides the
 * screen so that Show is the entry point. Show slides the panel and both cameras in, spawns the
 * owned character models and preselects a class. Selection through buttons or 3D clicks goes
 * through SelectCharacter, which swaps highlights and info panels. Create, start and close send
 * network requests or leave through Hide, which slides everything back out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using blame_messages;

public class UI_CharacterSelect : BaseUIComponent
{
    /// <summary>
    /// Off-screen start offsets: the UI panel begins 1280 units to the right, the background camera
    /// 1280 to the left and the character camera 2560 to the left; the show tweens move all three
    /// to zero and Hide moves them back.
    /// </summary>
    private readonly Vector3 START_POS_UI		  = new Vector3( 1280, 0.0f, 0.0f);
    private readonly Vector3 START_POS_BG_CAM = new Vector3(-1280, 0.0f, 0.0f);
    private readonly Vector3 START_POS_CHAR_CAM = new Vector3(-2560, 0.0f, 0.0f);

    /// <summary>
    /// Stored by Show and passed to Hide by ClickClose, so it runs once the slide-out has finished.
    /// </summary>
    public System.Action m_onCallbackClose;

    private TweenPosition m_TweenPositionBgCam;
    private TweenPosition m_TweenPositionCharCam;
    private TweenPosition m_TweenPositionUI;

    /// <summary>
    /// Read by the create button's handler at click time, so it always holds the class most
    /// recently passed to SelectCharacter.
    /// </summary>
    private CharacterClass	m_eSelectCharacter = CharacterClass.WARRIOR;
    /// <summary>
    /// Compared by the click handlers so that picking the class already shown does not restart its
    /// tweens.
    /// </summary>
    private CharacterClass	m_preSelectCharacter;
    private PlayerInfo		m_PInfo;
    private UIButton		m_tgClass0;
    private UIButton		m_tgClass1;
    private GameObject		m_selectCircle0;
    private GameObject		m_selectCircle1;
    private TweenScale		m_tgClass0Scale;
    private TweenScale		m_tgClass1Scale;
    private TweenAlpha		m_twIconFx0Alpha;
    private TweenScale		m_twIconFx0Scale;
    private GameObject		m_iconFx0;
    private TweenAlpha		m_twIconFx1Alpha;
    private TweenScale		m_twIconFx1Scale;
    private GameObject		m_iconFx1;
    private GameObject		m_goCharacter0;
    private GameObject		m_goCharacter1;
    private GameObject		m_ClassInfo0;
    private GameObject		m_ClassInfo1;
    private GameObject		m_SelectClassInfo;
    private TweenRotation	m_tweenRotation;
    private GameObject		m_goStartGame;
    private GameObject		m_goUIInput;
    private UIButton		m_btCreate;

    /// <summary>
    /// True when the screen was opened from any scene other than Title (switching characters) and
    /// false for first-time creation; Show recomputes it every time.
    /// </summary>
    private bool			m_bChangeChar = false;
    private Transform		m_CharacterCam;
    /// <summary>
    /// Models spawned by SetCharacter, destroyed by RemoveLoadedCharObj; m_cBase holds their
    /// CharacterBase components for Update.
    /// </summary>
    private List<GameObject>	m_CurCharacter;
    private List<CharacterBase>	m_cBase;
    /// <summary>
    /// Index 0 is the slot's UI_UnLock child and index 1 its UI_Lock child; SelectCharacter turns
    /// on the unlocked one for the chosen class and the locked one for the other.
    /// </summary>
    private GameObject[]		m_LockInfo0 = new GameObject[2];
    private GameObject[]		m_LockInfo1 = new GameObject[2];

    /// <summary>
    /// The owned character that start and select requests act on; set by SelectCharacter or
    /// LoadCharacter and null until an owned character of the chosen class is found.
    /// </summary>
    public CharacterLobbyInfo	m_Select_CharacterInfo = null;
    private Camera			m_camBackground;
    private Camera			m_camCharacter;
    private Ray				m_Ray;

    private Transform      m_tfUIPanel;

    private GameObject      m_goPanelTitleText;
    private GameObject      m_goPanelSelect;
    private GameObject      m_goSelectClass0;
    private GameObject      m_goSelectClass1;

    private GameObject      m_goBtClose;

    /// <summary>
    /// Runs once; every FindChild path below must exist in the prefab, since each result is used
    /// without a null check except ComingSoon.
    /// </summary>
    void Awake()
	{
        #region components
        Transform tf = transform;

        Transform trChild = transform;

        m_tfUIPanel = trChild.FindChild("UI_Panel");

        UIButton ui_btClose = m_tfUIPanel.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(ui_btClose.onClick, ClickClose);
        m_goBtClose = ui_btClose.gameObject;

        m_camBackground = trChild.FindChild("UI_Background/Camera").GetComponent<Camera>();
        m_camCharacter = trChild.FindChild("UI_Characters/Camera").GetComponent<Camera>();

        // Tweeners for the panel and both cameras, reused by Show and Hide for the slide
        // animations.
        m_TweenPositionUI = UI_Menu.GetTweener<TweenPosition>(m_tfUIPanel);
        m_TweenPositionBgCam = UI_Menu.GetTweener<TweenPosition>(m_camBackground.transform);
        m_TweenPositionCharCam = UI_Menu.GetTweener<TweenPosition>(m_camCharacter.transform);

        // Needed this early so the class icons below get the right visibility before Show runs.
        if (SceneManager.instance.GetPrevScene() != SceneManager.eSCENE_STATE.Title)
        {
            m_bChangeChar = true;
        }

        // The title gets two strings, each joining the "char" and "creation" localized words, once
        // from the _en keys and once from the plain ones.
        m_tfUIPanel.FindChild("UI_Title_text").gameObject.AddComponent<UI_MenuTitle>().Set(
            string.Format("{0} {1}", CDataManager.m_LocalText["char_en"], CDataManager.m_LocalText["creation_en"]),
            string.Format("{0} {1}", CDataManager.m_LocalText["char"], CDataManager.m_LocalText["creation"]),
            false, false);
        m_goPanelTitleText = tf.gameObject;

        // Created here and again in Show if missing, so Update can read m_cBase.Count before the
        // first Show.
        m_CurCharacter = new List<GameObject>();
        m_cBase = new List<CharacterBase>();

        // This pivot holds both class slots; rotating it around Y brings one model to the front.
        m_tweenRotation = trChild.FindChild("UI_Characters/UI_Rotation").GetComponent<TweenRotation>();

        m_goUIInput = m_tfUIPanel.FindChild("UI_Center/UI_InputName").gameObject;
        UIInput ui_input = m_goUIInput.transform.FindChild("Input").GetComponent<UIInput>();

        ui_input.label.text = CDataManager.m_LocalText["input_name"];

        m_btCreate = m_tfUIPanel.FindChild("Bt_Create").GetComponent<UIButton>();
        // The lambda captures ui_input, so whatever name is typed when the button is pressed is
        // what gets checked.
        EventDelegate.Set(m_btCreate.onClick, () =>
        {
            ClickCreate(this.m_eSelectCharacter, ui_input.value);
        });

        trChild = m_tfUIPanel.FindChild("UI_StartGame");
        UIButton ui_btStart = trChild.FindChild("Bt_StartGame").GetComponent<UIButton>();
        EventDelegate.Set(ui_btStart.onClick, () =>
        {
            ClickStartButton();
        });

        m_goStartGame = trChild.gameObject;

        m_CharacterCam = tf.FindChild("UI_Characters/Camera");
        // Placeholder models for each slot; Update turns them toward the camera, and SetCharacter
        // hides one and copies its transform when a real character is spawned.
        m_goCharacter0 = tf.FindChild("UI_Characters/UI_Rotation/UI_Class0/CS_Warroir").gameObject;

        m_ClassInfo0 = m_tfUIPanel.FindChild("UI_Info/UI_Class0").gameObject;
        PlayerDataInfo pInfo = null;
        // Class data is indexed by the CharacterClass value cast to int, so that table must have
        // an entry at each class's number.
        pInfo = PlayerManager.instance.m_PlayerDataInfo[(int)CharacterClass.WARRIOR];
        trChild = m_tfUIPanel.FindChild("UI_Center/UI_Class0");
        m_goSelectClass0 = trChild.gameObject;
        // The UI_Icon visibility follows the current mode; Show sets it again on each open.
        trChild.FindChild("UI_Icon").gameObject.SetActive(m_bChangeChar);
        Transform classNameTr = trChild.FindChild("ClassName1");
        classNameTr.FindChild("Lb_Name").GetComponent<UILabel>().text = pInfo.class_name;
        classNameTr = trChild.FindChild("ClassName2");
        classNameTr.FindChild("Lb_Name").GetComponent<UILabel>().text = pInfo.class_name;

        trChild = m_ClassInfo0.transform;

        trChild.FindChild("UI_Title/Label").GetComponent<UILabel>().text = pInfo.class_name;
        trChild.FindChild("UI_Stats/UI_Stat0/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_attack"];
        trChild.FindChild("UI_Stats/UI_Stat1/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_defense"];
        trChild.FindChild("UI_Stats/UI_Stat2/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_hp"];
        trChild.FindChild("UI_Stats/UI_Stat3/Label").GetComponent<UILabel>().text = pInfo.attackType;
        trChild.FindChild("UI_Stats/UI_Stat3/Lb_Value").GetComponent<UILabel>().text = pInfo.attackType;
        trChild.FindChild("Lb_Text").GetComponent<UILabel>().text = pInfo.explain;


        // Second slot: the same label setup as the warrior, filled from the magician's data.
        m_goCharacter1 = tf.FindChild("UI_Characters/UI_Rotation/UI_Class1/CS_Magician").gameObject;

        m_ClassInfo1 = m_tfUIPanel.FindChild("UI_Info/UI_Class1").gameObject;
        pInfo = PlayerManager.instance.m_PlayerDataInfo[(int)CharacterClass.MAGICIAN];
        trChild = m_tfUIPanel.FindChild("UI_Center/UI_Class1");
        m_goSelectClass1 = trChild.gameObject;
        trChild.FindChild("UI_Icon").gameObject.SetActive(m_bChangeChar);
        classNameTr = trChild.FindChild("ClassName1");
        classNameTr.FindChild("Lb_Name").GetComponent<UILabel>().text = pInfo.class_name;
        classNameTr = trChild.FindChild("ClassName2");
        classNameTr.FindChild("Lb_Name").GetComponent<UILabel>().text = pInfo.class_name;

        trChild = m_ClassInfo1.transform;

        trChild.FindChild("UI_Title/Label").GetComponent<UILabel>().text = pInfo.class_name;
        trChild.FindChild("UI_Stats/UI_Stat0/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_attack"];
        trChild.FindChild("UI_Stats/UI_Stat1/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_defense"];
        trChild.FindChild("UI_Stats/UI_Stat2/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_hp"];
        trChild.FindChild("UI_Stats/UI_Stat3/Label").GetComponent<UILabel>().text = pInfo.attackType;
        trChild.FindChild("UI_Stats/UI_Stat3/Lb_Value").GetComponent<UILabel>().text = pInfo.attackType;
        trChild.FindChild("Lb_Text").GetComponent<UILabel>().text = pInfo.explain;

        // Stats panel for an owned character; only the fixed captions are set here, and
        // ShowCharacterInfo fills in the values.
        trChild = m_tfUIPanel.FindChild("UI_Info/UI_Select");
        trChild.FindChild("UI_Stats/stats/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["status_en"];
        m_SelectClassInfo = trChild.gameObject;
        trChild.FindChild("stats_title/Label").GetComponent<UILabel>().text = string.Format("{0} {1}", CDataManager.m_LocalText["char"], CDataManager.m_LocalText["select"]);
        trChild.FindChild("UI_Stats/stats/UI_Stat0/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_attack"];
        trChild.FindChild("UI_Stats/stats/UI_Stat1/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_defense"];
        trChild.FindChild("UI_Stats/stats/UI_Stat2/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["stat_hp"];

        // Class toggle buttons; each has lock or unlock children, a selection circle, a scale
        // tween and an icon effect that SelectCharacter drives.
        m_tgClass0 = m_tfUIPanel.FindChild("UI_Select/Tg_Class0").GetComponent<UIButton>();
        m_tgClass1 = m_tfUIPanel.FindChild("UI_Select/Tg_Class1").GetComponent<UIButton>();

        m_LockInfo0[0] = m_tgClass0.gameObject.transform.FindChild("UI_UnLock").gameObject;
        m_LockInfo0[1] = m_tgClass0.gameObject.transform.FindChild("UI_Lock").gameObject;
        m_selectCircle0 = m_tgClass0.gameObject.transform.FindChild("frame_circle_fx").gameObject;

        m_LockInfo1[0] = m_tgClass1.gameObject.transform.FindChild("UI_UnLock").gameObject;
        m_LockInfo1[1] = m_tgClass1.gameObject.transform.FindChild("UI_Lock").gameObject;
        m_selectCircle1 = m_tgClass1.gameObject.transform.FindChild("frame_circle_fx").gameObject;

        // Scale tweens stay disabled until SelectCharacter sets their range and plays them.
        m_tgClass0Scale = m_tgClass0.GetComponent<TweenScale>();
        m_tgClass0Scale.enabled = false;
        m_tgClass1Scale = m_tgClass1.GetComponent<TweenScale>();
        m_tgClass1Scale.enabled = false;

        // Icon pulse effects start hidden and are shown only for the selected class.
        m_iconFx0 = m_tgClass0.gameObject.transform.FindChild("icon_fx").gameObject;
        m_twIconFx0Scale = m_iconFx0.GetComponent<TweenScale>();
        m_twIconFx0Alpha = m_iconFx0.GetComponent<TweenAlpha>();
        m_iconFx0.SetActive(false);

        m_iconFx1 = m_tgClass1.gameObject.transform.FindChild("icon_fx").gameObject;
        m_twIconFx1Scale = m_iconFx1.GetComponent<TweenScale>();
        m_twIconFx1Alpha = m_iconFx1.GetComponent<TweenAlpha>();
        m_iconFx1.SetActive(false);

        // Same guard as the 3D click path in Update: choosing the class already shown does
        // nothing.
        EventDelegate.Set(m_tgClass0.onClick, () =>
        {
            if (m_preSelectCharacter != CharacterClass.WARRIOR)
                SelectCharacter(CharacterClass.WARRIOR, m_goCharacter0, true);
        });

        EventDelegate.Set(m_tgClass1.onClick, () =>
        {
            if (m_preSelectCharacter != CharacterClass.MAGICIAN)
                SelectCharacter(CharacterClass.MAGICIAN, m_goCharacter1, true);
        });

        m_goPanelTitleText = m_tfUIPanel.FindChild("UI_Title_text").gameObject;
        m_goPanelSelect = m_tfUIPanel.FindChild("UI_Select").gameObject;

        // The ComingSoon marker is optional in the prefab; when present it is hidden so the
        // magician slot can be chosen.
        Transform  comingSoon  = m_tgClass1.transform.FindChild("ComingSoon" );
        if ( comingSoon != null )
        {
            comingSoon.gameObject.SetActive( false );
        }
        #endregion
                
        // Deactivating here makes Show's activeSelf check pass on the first call.
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Runs every frame while the screen is open: turns the models toward the camera and handles
	/// clicks and Escape.
	/// </summary>
	void Update()
	{
        // The look target uses the camera's X and Z but the model's own Y, so each model turns
        // only about its vertical axis and never tilts toward the camera height.
        if (m_goCharacter0 != null)
        {
            Vector3 pos = m_CharacterCam.position;
            Vector3 lookPosition = new Vector3(pos.x, m_goCharacter0.transform.position.y, m_CharacterCam.position.z);
            m_goCharacter0.transform.LookAt(lookPosition);
        }

        if (m_goCharacter1 != null)
        {
            Vector3 pos = m_CharacterCam.position;
            Vector3 lookPosition = new Vector3(pos.x, m_goCharacter1.transform.position.y, m_CharacterCam.position.z);
            m_goCharacter1.transform.LookAt(lookPosition);
        }

        // Spawned characters face the camera through their own LookAtY; null entries are skipped.
        if (m_cBase.Count > 0)
        {
            for (int i = 0; i < m_cBase.Count; ++i)
            {
                if (m_cBase[i] != null)
                {
                    m_cBase[i].LookAtY(m_CharacterCam.position);
                }
            }
        }

        // A click is ignored while a one- or two-button popup exists, so a press on the popup
        // cannot also change the selection behind it.
        if (Input.GetMouseButtonDown(0))
        {
            if( PopupManager.instance.m_PopupOneButton != null || PopupManager.instance.m_PopupTwoButton != null)
            {
                return;
            }

            // The ray is cast from the character camera because the models are rendered by it and
            // not by the UI camera.
            m_Ray = m_camCharacter.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(m_Ray, out hit))
            {
                if (hit.collider != null)
                {
                    // The hit collider's tag picks the class; any other tag does nothing.
                    switch (hit.collider.tag)
                    {
                        case "Warrior":
                            {
                                if (m_preSelectCharacter != CharacterClass.WARRIOR)
                                    SelectCharacter(CharacterClass.WARRIOR, m_goCharacter0, true);
                            }
                            break;
                        case "Magician":
                            {
                                if (m_preSelectCharacter != CharacterClass.MAGICIAN)
                                    SelectCharacter(CharacterClass.MAGICIAN, m_goCharacter1, true);
                            }
                            break;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            // In creation mode ClickClose returns at once, so Escape only closes the screen when
            // switching characters.
            ClickClose();
        }
    }

    /// <summary>
    /// True turns the character camera 5 degrees around Y and shifts UI_Center 80 units left; false
    /// restores zero rotation and position. Show always resets it to false.
    /// </summary>
    public void SetCameraView(bool _bChangeView)
    {
        if (_bChangeView)
        {
            m_CharacterCam.localRotation = Quaternion.Euler(0, 5f, 0);
            m_tfUIPanel.FindChild("UI_Center").localPosition = new Vector3(-80, 0, 0);
        }
        else
        {
            m_CharacterCam.localRotation = Quaternion.identity;
            m_tfUIPanel.FindChild("UI_Center").localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Repeated calls while the screen is open return early, so the first caller's close callback
    /// is kept.
    /// </summary>
    public void Show(System.Action _onClose)
    {
        if (this.gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        // Stored before anything else so a close during the slide-in still reaches the caller.
        m_onCallbackClose = _onClose;

        // m_cBase is cleared because the models it referred to are destroyed when the screen
        // hides; LoadCharacter refills it.
        if (m_cBase == null)
        {
            m_cBase = new List<CharacterBase>();
        }

        m_cBase.Clear();
        if (m_CurCharacter == null)
        {
            m_CurCharacter = new List<GameObject>();
        }

        // From in-game, the screen's cameras sit just below the menu camera: with a menu depth of
        // 5, background gets 3 and characters 4, so both draw first and the menu draws over them.
        // The panel moves to the UIMenu layer to match.
        if (SceneManager.instance.GetPrevScene() != SceneManager.eSCENE_STATE.Title)
        {
            m_bChangeChar = true;
            m_camBackground.depth = UI_Menu.MenuCamera.depth - 2;
            m_camCharacter.depth = UI_Menu.MenuCamera.depth - 1;

            UI_Menu.ChangeLayersRecursively(m_tfUIPanel, LayerMask.NameToLayer("UIMenu"));
        }
        else
        {
            // From the title there is no menu camera, so fixed depths -2 and -1 and the Default
            // layer are used.
            m_camBackground.depth = -2;
            m_camCharacter.depth = -1;

            UI_Menu.ChangeLayersRecursively(m_tfUIPanel, LayerMask.NameToLayer("Default"));
        }

        // Starts with the centered layout and no camera yaw each time the screen opens.
        SetCameraView(false);

        // Switching mode shows the close and start controls; creation mode shows the title, class
        // toggles and name input instead.
        m_goBtClose.SetActive(m_bChangeChar);
        MyLobbyManager.instance.m_bChangeChar = m_bChangeChar;
        m_goPanelTitleText.SetActive(!m_bChangeChar);
        m_goPanelSelect.SetActive(!m_bChangeChar);

        // Resets the input's label text to the localized prompt on each open.
        UIInput ui_input = m_tfUIPanel.FindChild("UI_Center/UI_InputName/Input").GetComponent<UIInput>();
        ui_input.label.text = CDataManager.m_LocalText["input_name"];

        m_goUIInput.SetActive(!m_bChangeChar);
        m_goStartGame.SetActive(m_bChangeChar);

        // Each class block shows its icon and ClassName1 while switching, and only ClassName2
        // while creating.
        Transform iconTr = m_goSelectClass0.transform;
        iconTr.FindChild("UI_Icon").gameObject.SetActive(m_bChangeChar);
        iconTr.FindChild("ClassName1").gameObject.SetActive(m_bChangeChar);
        iconTr.FindChild("ClassName2").gameObject.SetActive(!m_bChangeChar);

        iconTr = m_goSelectClass1.transform;
        iconTr.FindChild("UI_Icon").gameObject.SetActive(m_bChangeChar);
        iconTr.FindChild("ClassName1").gameObject.SetActive(m_bChangeChar);
        iconTr.FindChild("ClassName2").gameObject.SetActive(!m_bChangeChar);

        // Clears the previous open's selection effects before SelectCharacter turns on those for
        // the new class.
        m_tgClass0Scale.enabled = false;
        m_tgClass1Scale.enabled = false;
        m_iconFx0.SetActive(false);
        m_iconFx1.SetActive(false);

        // Switching mode: the preselected class is the current player's job, and the three parts
        // slide in from their start offsets to zero.
        if (m_bChangeChar)
        {
            m_PInfo = UI_Menu.GetCurrPlayerInfo();
            // The GameObject argument only feeds the select animation, which runs in creation mode
            // only, so passing the warrior slot here has no effect for other classes.
            SelectCharacter((CharacterClass)m_PInfo.jobType, m_goCharacter0, true);

            // Runs after SelectCharacter so that, if a remembered selection exists,
            // LoadCharacter's choice of m_Select_CharacterInfo replaces the one SelectCharacter
            // found.
            LoadCharacter();

            //카메라 이동
            m_TweenPositionBgCam.transform.localPosition = START_POS_BG_CAM;
            // Each tween's callback snaps its object exactly onto zero once the tween completes.
            EventDelegate.Callback onBgCamDone = CBPos_BgCamDone;
            UI_Menu.PlayTweenPosition(m_TweenPositionBgCam, m_TweenPositionBgCam.transform.localPosition, Vector3.zero, onBgCamDone, 0.2f);

            m_TweenPositionCharCam.transform.localPosition = START_POS_CHAR_CAM;
            EventDelegate.Callback onCharCamDone = CBPos_CharCamDone;
            UI_Menu.PlayTweenPosition(m_TweenPositionCharCam, m_TweenPositionCharCam.transform.localPosition, Vector3.zero, onCharCamDone, 0.2f);

            m_TweenPositionUI.transform.localPosition = START_POS_UI;
            EventDelegate.Callback onUIDone = CBPos_UIDone;
            UI_Menu.PlayTweenPosition(m_TweenPositionUI, m_TweenPositionUI.transform.localPosition, Vector3.zero, onUIDone, 0.2f);

        }
        else
        {
            // Creation mode always starts on the warrior.
            SelectCharacter(CharacterClass.WARRIOR, m_goCharacter0, true);
            LoadCharacter();
        }
    }
    /// <summary>
    /// Tween-finish callbacks for Show; they leave each part exactly at its resting position.
    /// </summary>
    void CBPos_BgCamDone() { m_TweenPositionBgCam.transform.localPosition = Vector3.zero; }
    void CBPos_CharCamDone() { m_TweenPositionCharCam.transform.localPosition = Vector3.zero; }
    void CBPos_UIDone() { m_TweenPositionUI.transform.localPosition = Vector3.zero; }

    /// <summary>
    /// With _immediate the object is deactivated and _onFinish runs at once; otherwise the three
    /// parts slide back to their start offsets and only the panel tween's callback deactivates the
    /// object and calls _onFinish.
    /// </summary>
    public void Hide(bool _immediate = false, System.Action _onFinish = null)
    {
        // Cleared before the active check, so the pause that SetCharacter sets is lifted even if
        // the screen was already hidden.
        InGameManager.instance.m_bPauseAll = false;

        if (!this.gameObject.activeSelf)
            return;

        if (_immediate)
        {
            this.gameObject.SetActive(false);

            if (_onFinish != null)
            {
                _onFinish();
            }

            return;
        }

        // The camera tweens only restore their positions; the panel tween is the one that ends the
        // hide, so the three tweens are expected to finish together.
        EventDelegate.Callback onBgCamDone = () => { m_TweenPositionBgCam.transform.localPosition = START_POS_BG_CAM; };
        UI_Menu.PlayTweenPosition(m_TweenPositionBgCam, m_TweenPositionBgCam.transform.localPosition, START_POS_BG_CAM, onBgCamDone, 0.2f);

        EventDelegate.Callback onCharCamDone = () => { m_TweenPositionCharCam.transform.localPosition = START_POS_CHAR_CAM; };
        UI_Menu.PlayTweenPosition(m_TweenPositionCharCam, m_TweenPositionCharCam.transform.localPosition, START_POS_CHAR_CAM, onCharCamDone, 0.2f);

        EventDelegate.Callback onUIDone = () =>
        {
            m_TweenPositionUI.transform.localPosition = START_POS_UI;
            this.gameObject.SetActive(false);

            if (_onFinish != null)
            {
                _onFinish();
            }
        };
        UI_Menu.PlayTweenPosition(m_TweenPositionUI, m_TweenPositionUI.transform.localPosition, START_POS_UI, onUIDone, 0.2f);

        // Spawned models are destroyed at once, while the slide-out is still running.
        RemoveLoadedCharObj();
    }

    /// <summary>
    /// Destroys every spawned model with DestroyImmediate and empties the list; null entries are
    /// skipped.
    /// </summary>
    public void RemoveLoadedCharObj()
    {
        if (m_CurCharacter != null)
        {
            for (int i = 0; i < m_CurCharacter.Count; ++i)
            {
                if (m_CurCharacter[i] != null)
                    GameObject.DestroyImmediate(m_CurCharacter[i]);
            }
            m_CurCharacter.Clear();
        }
    }

    public void ShowErrorPopup()
    {
        UI_Menu.ShowPopupOK(CDataManager.m_LocalText["error_id"], null);
    }

    /// <summary>
    /// Both popups show a single localized message with no callback.
    /// </summary>
    public void ShowExistIDPopup()
    {
        UI_Menu.ShowPopupOK(CDataManager.m_LocalText["exist_id"], null);
    }

    /// <summary>
    /// Only works in switching mode. It clears the lobby's switching flag, restarts the potion
    /// button cooldowns, then hides with the stored close callback.
    /// </summary>
    private void ClickClose()
    {
        if (!m_bChangeChar)
            return;

        if (MyLobbyManager.instance.m_bChangeChar)
        {
            MyLobbyManager.instance.m_bChangeChar = false;
        }

        InGameManager.instance.m_uiPotionButtons.StartCoolTime();

        Hide(false, m_onCallbackClose); 
    }

    /// <summary>
    /// Nothing happens when bActive is false. Otherwise it highlights the chosen class and dims the
    /// other, rotates the pivot toward it, and in switching mode shows the owned character of that
    /// class when one exists, or the create controls when none does.
    /// </summary>
    private void SelectCharacter(CharacterClass eSelectCharacter, GameObject goCharacter, bool bActive)
    {
        if (bActive)
        {
            m_eSelectCharacter = eSelectCharacter;

            switch (eSelectCharacter)
            {
                case CharacterClass.WARRIOR:
                    // The pivot turns from its current angle to Y = 30 for the warrior, or 150 for
                    // the magician, so switching mid-turn continues smoothly.
                    m_tweenRotation.from = m_tweenRotation.transform.localRotation.eulerAngles;
                    m_tweenRotation.to = new Vector3(0, 30, 0);
                    m_tweenRotation.ResetToBeginning();
                    m_tweenRotation.PlayForward();

                    // Only in creation mode does the pivot's finish start a random select motion
                    // on the model once it has turned to the front.
                    Animation animation = goCharacter.GetComponent<Animation>();
                    if(!m_bChangeChar)
                        m_tweenRotation.SetOnFinished(() => { StartCoroutine(StartAni(animation)); });

                    // The chosen toggle shrinks from 1.1 to 0.9 while the other is set straight to
                    // 0.8, so the chosen one stays larger.
                    m_tgClass0Scale.from = new Vector3(1.1f, 1.1f, 1f);
                    m_tgClass0Scale.to = new Vector3(0.9f, 0.9f, 1f);
                    m_tgClass0Scale.ResetToBeginning();
                    m_tgClass0Scale.PlayForward();

                    m_tgClass1.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

                    // Unlock visual on the chosen slot and lock visual on the other.
                    m_LockInfo0[0].SetActive(true);
                    m_LockInfo0[1].SetActive(false);

                    m_LockInfo1[0].SetActive(false);
                    m_LockInfo1[1].SetActive(true);

                    m_selectCircle0.SetActive(true);
                    m_selectCircle1.SetActive(false);

                    // The icon effect grows from 0.9 to 1.1 while fading from fully opaque to
                    // clear, played once per selection.
                    m_twIconFx0Scale.from = new Vector3(0.9f, 0.9f, 1f);
                    m_twIconFx0Scale.to = new Vector3(1.1f, 1.1f, 1f);
                    m_twIconFx0Scale.ResetToBeginning();
                    m_twIconFx0Scale.PlayForward();
                    m_twIconFx0Alpha.from = 1f;
                    m_twIconFx0Alpha.to = 0f;
                    m_twIconFx0Alpha.ResetToBeginning();
                    m_twIconFx0Alpha.PlayForward();
                    m_twIconFx0Scale.enabled = true;
                    m_twIconFx0Alpha.enabled = true;

                    m_iconFx0.SetActive(true); 
                    m_iconFx1.SetActive(false);

                    m_ClassInfo0.gameObject.SetActive(true);
                    m_ClassInfo1.gameObject.SetActive(false);

                    m_goSelectClass0.SetActive(true);
                    m_goSelectClass1.SetActive(false);

                    // Recorded last so the click guards see the new class.
                    m_preSelectCharacter = eSelectCharacter;
                    break;
                case CharacterClass.MAGICIAN:
                    m_tweenRotation.from = m_tweenRotation.transform.localRotation.eulerAngles;
                    // Magician branch: the same steps as the warrior with the slots swapped and
                    // the pivot aimed at Y = 150.
                    m_tweenRotation.to = new Vector3(0, 150, 0);
                    m_tweenRotation.ResetToBeginning();
                    m_tweenRotation.PlayForward();

                    animation = goCharacter.GetComponent<Animation>();
                    if (!m_bChangeChar)
                        m_tweenRotation.SetOnFinished(() => { StartCoroutine(StartAniMag(animation)); });
                    m_tgClass1Scale.from = new Vector3(1.1f, 1.1f, 1f);
                    m_tgClass1Scale.to = new Vector3(0.9f, 0.9f, 1f);
                    m_tgClass1Scale.ResetToBeginning();
                    m_tgClass1Scale.PlayForward();

                    m_tgClass0.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

                    m_LockInfo1[0].SetActive(true);
                    m_LockInfo1[1].SetActive(false);

                    m_LockInfo0[0].SetActive(false);
                    m_LockInfo0[1].SetActive(true);

                    m_selectCircle1.SetActive(true);
                    m_selectCircle0.SetActive(false);

                    m_twIconFx1Scale.from = new Vector3(0.9f, 0.9f, 1f);
                    m_twIconFx1Scale.to = new Vector3(0.9f, 0.9f, 1f);
                    m_twIconFx1Scale.ResetToBeginning();
                    m_twIconFx1Scale.PlayForward();
                    m_twIconFx1Alpha.from = 1f;
                    m_twIconFx1Alpha.to = 0f;
                    m_twIconFx1Alpha.ResetToBeginning();
                    m_twIconFx1Alpha.PlayForward();
                    m_twIconFx1Scale.enabled = true;
                    m_twIconFx1Alpha.enabled = true;

                    m_iconFx1.SetActive(true); 
                    m_iconFx0.SetActive(false);

                    m_ClassInfo1.gameObject.SetActive(true);
                    m_ClassInfo0.gameObject.SetActive(false);

                    m_goSelectClass1.SetActive(true);
                    m_goSelectClass0.SetActive(false);

                    m_preSelectCharacter = eSelectCharacter;
                    break;
            }

            // Only the first owned character whose job matches the class is used; in that case the
            // class description is swapped for its live stats and the start button, and the method
            // returns before the create controls are shown.
            if (m_bChangeChar && UserManager.instance.m_CharacterInfos.Count > 0)
            {
                for (int i = 0; i < UserManager.instance.m_CharacterInfos.Count; ++i)
                {
                    // jobType is compared as a byte against the enum's int value, so a job value
                    // of 2 matches the class whose number is 2.
                    if ((byte)UserManager.instance.m_CharacterInfos[i].playerInfo.jobType == (int)eSelectCharacter)
                    {
                        m_Select_CharacterInfo = UserManager.instance.m_CharacterInfos[i];
                        m_ClassInfo0.SetActive(false);
                        m_ClassInfo1.SetActive(false);
                        ShowCharacterInfo(true);
                        m_goStartGame.SetActive(true);
                        m_goUIInput.SetActive(false);
                        m_btCreate.gameObject.SetActive(false);
                        return;
                    }
                }
            }

            // Reached in creation mode or when no owned character has this class: the stats panel
            // is hidden and the name input and create button are shown.
            ShowCharacterInfo(false);
            m_goStartGame.SetActive(false);
            m_goUIInput.SetActive(true);
            m_btCreate.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays one of three warrior select motions at random, waits the clip's length, then
    /// cross-fades back to Idle_Stand.
    /// </summary>
    private IEnumerator StartAni(Animation animation)
    {
        string[] strClips = { "WARRIOR_SELECT_MOTION01", "WARRIOR_SELECT_MOTION02", "WARRIOR_SELECT_MOTION03"};
        // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2.
        string strClip = strClips[Random.Range(0, strClips.Length)];
        // Clears the clip's animation events so none fire while it plays in the menu.
        animation.GetClip(strClip).events = null;
        animation.CrossFade(strClip);
        yield return new WaitForSeconds(animation.GetClip(strClip).length);
        animation.CrossFade("Idle_Stand");
    }

    /// <summary>
    /// Like StartAni for the magician, but clips 0 and 1 play at half speed, so the wait doubles: a
    /// 1.5-second clip holds for 3 seconds before returning to idle, while clip 2 plays at normal
    /// speed.
    /// </summary>
    private IEnumerator StartAniMag(Animation animation)
    {
        string[] strClips = { "MAGICIAN_SELECT_MOTION01", "MAGICIAN_SELECT_MOTION02", "MAGICIAN_SELECT_MOTION03"};
        int aniIdx = 0;
        float aniPlayTime = 0.0f;
        // 몇몇 애니메이션은 속도를 조절해야 한다.
        aniIdx = Random.Range(0, strClips.Length);
        // The wait starts at the clip's length and is doubled only in the slowed branch below.
        string strClip = strClips[aniIdx];
        aniPlayTime = animation.GetClip(strClip).length;
        animation.GetClip(strClip).events = null;
        if (aniIdx != 2)
        {
            animation[strClip].speed = 0.5f;
            aniPlayTime = animation.GetClip(strClip).length * 2;
        }
        animation.CrossFade(strClip);
        yield return new WaitForSeconds(aniPlayTime);
        animation.CrossFade("Idle_Stand");
    }

    /// <summary>
    /// Plays Idle once and cross-fades back to Idle after its length.
    /// </summary>
    private IEnumerator StartAniEtc(Animation animation)
    {
        string[] strClips = { "Idle" };
        string strClip = strClips[Random.Range(0, strClips.Length)];
        animation.GetClip(strClip).events = null;
        animation.CrossFade(strClip);
        yield return new WaitForSeconds(animation.GetClip(strClip).length);
        animation.CrossFade("Idle");
    }

    /// <summary>
    /// A name that passes the length check brings up a two-button confirmation showing it in angle
    /// brackets, and creation is sent only from the confirm button; any other name shows the error
    /// popup.
    /// </summary>
    private void ClickCreate(CharacterClass eSelectCharacter, string strName)
    {
        if (CheckUseful(strName))
        {
            // Button labels are cancel then ok; only the second has an action, SendCreate with the
            // class and name captured at click time.
            UI_Menu.ShowPopupTwoButton(string.Empty, string.Format("<{0}>\n{1}",
                strName, CDataManager.m_LocalText["confirm_create_character"]),
                CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                null, () => { SendCreate(eSelectCharacter, strName); });
        }
        else if (!CheckUseful(strName))
        {
            ShowErrorPopup();
        }
    }

    /// <summary>
    /// Stops all summons, then asks the server to create a character of the given class and name.
    /// </summary>
    private void SendCreate(CharacterClass eSelectCharacter, string strName)
    {
        NpcManager.instance.SetSummonAllStop(true);

        // When the selected owned character is the one being played, the current player's combo is
        // stopped, the lobby's switching flag is set and summon data is reset before the request
        // goes out.
        if (m_Select_CharacterInfo != null && m_Select_CharacterInfo.playerInfo.strName.Equals(UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName))
        {
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.ComboStop();
            MyLobbyManager.instance.m_bChangeChar = true;
            NpcManager.instance.SetSummonAllStop(true);
            NpcManager.instance.InitSummonDatas();
        }
        NetworkManager.instance.networkSender.SendCreateCharacter(eSelectCharacter, strName);
    }

    /// <summary>
    /// Accepts a name whose byte length under Encoding.Default is from 3 to 18 inclusive: "ab" (2
    /// bytes) fails and "abc" (3 bytes) passes. Characters outside ASCII can take more than one
    /// byte, so they use up the limit faster.
    /// </summary>
    private bool CheckUseful(string strName)
    {
        byte[] nameBytes = System.Text.Encoding.Default.GetBytes(strName);
        int stringLen = System.Text.Encoding.Default.GetByteCount(strName);

        // An empty string has 0 bytes and fails this range.
        if (3 <= stringLen && stringLen <= 18)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no remembered selection (-1), spawns a model for each owned warrior or magician into
    /// its slot; other classes are skipped. With a remembered UniqueIndex, sends a select request
    /// for the matching character and spawns nothing.
    /// </summary>
    private void LoadCharacter()
    {
        // -1 marks that no earlier selection is waiting to be resent.
        if (UserManager.instance.m_last_select_character == -1)
        {
            for (int i = 0; i < UserManager.instance.m_CharacterInfos.Count; ++i)
            {
                CharacterClass selected_class = (CharacterClass)UserManager.instance.m_CharacterInfos[i].playerInfo.jobType;

                switch (selected_class)
                {
                    case CharacterClass.WARRIOR:
                        StartCoroutine(SetCharacter(UserManager.instance.m_CharacterInfos[i], m_goCharacter0));
                        break;
                    case CharacterClass.MAGICIAN:
                        StartCoroutine(SetCharacter(UserManager.instance.m_CharacterInfos[i], m_goCharacter1));
                        break;
                }
            }
        }
        else
        {
            // Only the first character with a matching UniqueIndex is selected; if none matches,
            // nothing is sent and the value is left unchanged.
            for (int i = 0; i < UserManager.instance.m_CharacterInfos.Count; ++i)
            {
                if (UserManager.instance.m_CharacterInfos[i].UniqueIndex == UserManager.instance.m_last_select_character)
                {
                    m_Select_CharacterInfo = UserManager.instance.m_CharacterInfos[i];
                    ClickButton_SendSelChar();
                    // Reset after sending so the next Show spawns models instead of selecting
                    // again.
                    UserManager.instance.m_last_select_character = -1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Expects m_Select_CharacterInfo to be set. Stores its UniqueIndex locally and sends the same
    /// index in the select request.
    /// </summary>
    public void ClickButton_SendSelChar()
    {
        NpcManager.instance.SetSummonAllStop(true);
        UserManager.instance.SetCharacterIndex(m_Select_CharacterInfo.UniqueIndex);
        NetworkManager.instance.networkSender.SendSelectCharacterReq(m_Select_CharacterInfo.UniqueIndex);
    }

    /// <summary>
    /// Does nothing with no owned character selected. Picking the one already played either returns
    /// to the previous scene (creation mode) or closes this screen (switching mode); picking
    /// another prepares the player state and asks the server to switch.
    /// </summary>
    private void ClickStartButton()
    {
        if (m_Select_CharacterInfo != null)
        {
            if (m_Select_CharacterInfo.playerInfo.strName.Equals(UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName))
            {
                // In creation mode the lobby's main camera is turned back on before going to the
                // previous scene.
                if (!m_bChangeChar)
                {
                    MyLobbyManager.instance.m_MainCam.SetActive(true);
                    SceneManager.instance.GoPrevScene();
                }
                else
                {
                    ClickClose();
                }
            }
            else
            {
                // Before switching, the boss HP display stops updating, the current combo stops
                // and summons are halted and reset, in the same way SendCreate prepares a switch.
                InGameManager.instance.m_uiBossHP.SetUpdateFlag(false);
                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.ComboStop();
                MyLobbyManager.instance.m_bChangeChar = true;
                NpcManager.instance.SetSummonAllStop(true);
                NpcManager.instance.InitSummonDatas();
                UserManager.instance.SetCharacterIndex(m_Select_CharacterInfo.UniqueIndex);
                NetworkManager.instance.networkSender.SendSelectCharacterReq(m_Select_CharacterInfo.UniqueIndex);
            }
        }
    }
    /// <summary>
    /// True fills the stats panel from m_Select_CharacterInfo and shows it; false only hides it, so
    /// m_Select_CharacterInfo may be null in that case.
    /// </summary>
    void ShowCharacterInfo(bool p_bVisible)
    {
        if (p_bVisible)
        {
            Transform selectInfo = m_SelectClassInfo.transform;

            Transform attackLable;
            // Class data is looked up by job number, in the same way Awake looks it up by class.
            PlayerDataInfo pDataInfo = PlayerManager.instance.m_PlayerDataInfo[(int)m_Select_CharacterInfo.playerInfo.jobType];

            // Hides Lb_Text_0 to Lb_Text_2, then shows only the one for this job: job 1 shows
            // Lb_Text_0 and job 2 shows Lb_Text_1. Missing labels are skipped.
            for (int i = 0; i < 3; ++i)
            {
                attackLable = selectInfo.FindChild("Lb_Text_" + i);
                if (attackLable != null)
                    attackLable.gameObject.SetActive(false);
            }

            attackLable = selectInfo.FindChild("Lb_Text_" + ((int)m_Select_CharacterInfo.playerInfo.jobType - 1));
            if (attackLable != null)
                attackLable.gameObject.SetActive(true);

            selectInfo.FindChild("UI_Title/Lv").GetComponent<UILabel>().text = "Lv " + m_Select_CharacterInfo.playerInfo.level.ToString();
            selectInfo.FindChild("UI_Title/Name").GetComponent<UILabel>().text = m_Select_CharacterInfo.playerInfo.strName;
            selectInfo.FindChild("UI_Title/Class").GetComponent<UILabel>().text = pDataInfo.class_name;

            {
                UISlider expSlider = selectInfo.FindChild("UI_Stats/UI_Stat3/Progress Bar").GetComponent<UISlider>();

                // Fill is exp divided by the level's max exp: 250 of 1000 gives 0.25.
                float maxExp = PlayerManager.instance.GetFactorInfoMaxExp(m_Select_CharacterInfo.playerInfo);

                // Zero or negative exp gives an empty bar without dividing.
                if (m_Select_CharacterInfo.playerInfo.exp > 0)
                    expSlider.value = m_Select_CharacterInfo.playerInfo.exp / maxExp;
                else
                    expSlider.value = 0.0f;
            }
            selectInfo.FindChild("UI_Stats/stats/UI_Stat0/Value").GetComponent<UILabel>().text = UI_Menu.NumToUnitStr(PlayerManager.instance.GetFactorInfoAttack(m_Select_CharacterInfo.playerInfo));
            selectInfo.FindChild("UI_Stats/stats/UI_Stat1/Value").GetComponent<UILabel>().text = UI_Menu.NumToUnitStr(PlayerManager.instance.GetFactorInfoDefense(m_Select_CharacterInfo.playerInfo));
            selectInfo.FindChild("UI_Stats/stats/UI_Stat2/Value").GetComponent<UILabel>().text = UI_Menu.NumToUnitStr(PlayerManager.instance.GetFactorInfoHp(m_Select_CharacterInfo.playerInfo));
        }
        // Done outside the if so that both the show and hide paths end here.
        m_SelectClassInfo.SetActive(p_bVisible);
    }

	/// <summary>
	/// Coroutine started once per owned character by LoadCharacter. It waits a frame, loads the
	/// character's items, builds its model and puts it in place of the slot's placeholder.
	/// </summary>
	IEnumerator SetCharacter(CharacterLobbyInfo selecedCharacter, GameObject slot_char)
	{
		// Yielding first delays the work by one frame, after Show has finished its setup.
		yield return true;

		PlayerInfo pInfo = null;
		// Sets the global pause while menu characters are built; Hide clears it.
		InGameManager.instance.m_bPauseAll = true;
		pInfo = selecedCharacter.playerInfo;
		
		InventoryManager.instance.nInventoryMaxCount = selecedCharacter.playerInfo.m_nInventoryMaxSlotCount;
		// Gives the item loader an empty equipment dictionary when none exists yet.
		if ( selecedCharacter.playerInfo.equipedItems == null )
			selecedCharacter.playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND,GameObject>();

		// The placeholder is hidden; its transform is still read below to place the real model.
		slot_char.SetActive(false);

		InGameManager.instance.LoadPlayerAllItems(pInfo);

		// 아이템 까지 다 생성이 완료되고 보여야 한다.

		m_CurCharacter.Add(CharacterFactory.CreateCharacter(pInfo, SceneManager.eMAP_CREATE_TYPE.UI));
		// The new model takes the placeholder's parent, scale and local position, so it turns with
		// the rotation pivot.
		Transform trPosition = slot_char.transform.parent;
		// The model added just above is always the last entry in the list.
		if (m_CurCharacter.Count > 0)
		{
			int cIdx = m_CurCharacter.Count - 1;
            CharacterBase cBase = m_CurCharacter[cIdx].GetComponent<CharacterBase>();

            // Put on the UIMenuCharacter layer so the character camera can render it; only the
            // root object's layer is changed.
            m_CurCharacter[cIdx].layer = LayerMask.NameToLayer("UIMenuCharacter");
            m_CurCharacter[cIdx].transform.SetParent(trPosition);
			m_CurCharacter[cIdx].transform.localScale = slot_char.transform.localScale;
			m_CurCharacter[cIdx].transform.localPosition = slot_char.transform.localPosition;
			// Turned 180 degrees about Y to face forward; Update then keeps it turned toward the
			// camera through its CharacterBase.
			m_CurCharacter[cIdx].transform.localEulerAngles = new Vector3(0, 180,0);

			// Registered so Update calls LookAtY on it each frame.
			m_cBase.Add(cBase);
		}
	}
}
