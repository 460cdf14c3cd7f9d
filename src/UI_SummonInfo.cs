/*
 * Drives the summon management screen. Init finds the widgets in the child hierarchy, builds one
 * list-book entry per element of NpcManager.m_PlayerSummonProp and one management slot per
 * team-slot entry in the player's m_SummonSlotGroup, then switches between the detail, enchant and
 * team-management tabs. Taps on list entries and team slots pass through a two-entry selection
 * (m_SelectFocus[0] is the first pick, [1] the target of a move) that ends in a network equip
 * request. The pending request is stored on NpcManager so that SetEquipSummon, RemoveSummon,
 * ConfirmSummonEquipSlot and SlotChange can apply it once the server answers. Initialize must run
 * before Init, because Init fills the lists that Initialize creates. A 3D preview model of the
 * shown summon is loaded under m_MdSummon and destroyed before the next one is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Screen component that keeps the summon list, the team slots and the selected summon's detail
/// panel in step with NpcManager's summon data.
/// </summary>
public class UI_SummonInfo : BaseUIComponent
{
    //UI Setting
   
    bool m_bActive;

    /// <summary>
    /// Root of the 3D preview area. It is shown only on the detail tab.
    /// </summary>
    GameObject m_UiSummonCharacter;
    /// <summary>
    /// Parent transform for the preview model that LoadPlayerSummonPrefabObj instantiates.
    /// </summary>
    public GameObject m_MdSummon;

    //뷰버타이저
    GameObject m_PlayerSummonObj;

    Camera m_SummonCharCam;
    /// <summary>
    /// One entry per summon, added in InitSummonListBook in the order of m_PlayerSummonProp. A
    /// summon index therefore also indexes this list.
    /// </summary>
    public List<UI_Summon_Contents> contents { get; private set; }

    /// <summary>
    /// Skill icon components, created in SetButtonGroup. SetSummonSkill fills them front to back.
    /// </summary>
    List<UI_SummonSkillIcon> m_uiSummonSkillIconList;

    /// <summary>
    /// Index into NpcManager.m_PlayerSummonProp of the summon the detail and enchant panels show.
    /// SetChangeTab treats -1 as 0.
    /// </summary>
    public int m_SelectSummonIndex;

    //장착 슬롯 번호
    int m_SummonEquipIndex;

    //장착 슬롯 bool
    bool m_SummonEquipSlot;

    AnimationClip m_Aniclip;
    Animation m_ani;
    GameObject m_SummonObj;
    KSTableUtil m_tableUtill;

    /// <summary>
    /// Set to 1 at the end of Init.
    /// </summary>
    public int SummonMenuStep;

    long m_levelEnchant;
    long m_levelGold;
    double m_NextlevelUpExp;
    /// <summary>
    /// Piece count needed for the next grade, cached by Update_NextGradePiceCount. SetGradeUpPiece
    /// and SetGradeActiveButton read it right after refreshing it.
    /// </summary>
    public int m_NextGrade_PieceCount;

    bool m_SummonSelect_Focus;
    bool m_TeamSlotGroupSelect_Focus;

    public int m_SelectSlotGroupIndex;
    public int m_SelectSlotIndex;

    GameObject[] m_isEquip_slot = new GameObject[3];
    /// <summary>
    /// Only the length of this array (5) is used. It sets how many skill icons SetButtonGroup
    /// creates and SetSummonSkill fills.
    /// </summary>
    GameObject[] m_goSkillIcon = new GameObject[5];
    UI_SummonSkillIcon[] m_uiSummonSkillIcon = new UI_SummonSkillIcon[5];

    #region Init
    /// <summary>
    /// Creates the collections that Init and its helpers append to: star sprites, tweens, grade
    /// labels, the gold level-up set and the two selection entries. Calling Init first would
    /// dereference these lists while they are still null.
    /// </summary>
    public void Initialize()
    {
        m_SummonEquipSlot = false;
        // -1 marks "no equip slot chosen".
        m_SummonEquipIndex = -1;
        m_lbGradeProperty = new List<UILabel>();
        m_spGradeStar = new List<UISprite>();
        m_twGradeStar = new List<TweenScale>();
        m_twRGradeStar = new List<TweenRotation>();
        m_PutSummonGoldLvUp = new Dictionary<int, int>();

        //TeamManager
        m_SelectFocus = new List<SelectFocus>();
    }

    void OnDestroy()
    {
        // Destroys the preview model and stops the idle-animation coroutine when the component
        // goes away, so no orphaned model remains under m_MdSummon.
        RemoveSummonPrefab();
    }

    /// <summary>
    /// Read by RemoveSummonPrefab to decide whether NpcManager's pet-menu coroutine must be
    /// stopped. Nothing in this class sets it to true.
    /// </summary>
    public bool m_coroutine_is_running = false;

    /// <summary>
    /// Builds the whole screen in a fixed order. The selection entries come first. The list book
    /// must exist before the management slots and buttons, because SetSelectFocusActive and the
    /// slot callbacks index contents and m_dicTeamSlotGroup. Re-running Init replaces both
    /// collections, so the dictionary Add calls in InitManagementContent do not meet existing keys.
    /// </summary>
    public void Init()
    {
        contents = new List<UI_Summon_Contents>();
        m_dicTeamSlotGroup = new Dictionary<int, List<UI_SummonManagementSlot>>();
        m_NowSummonContent = null;

        // -1 in both fields means no team slot is selected.
        m_SelectSlotGroupIndex = -1;
        m_SelectSlotIndex = -1;

        SelectFoucsInit();

        UiTabInit();
        InitSummonListBook();
        Ui_SummonCharacterInit();
        SummonPopupInit();
        SetButtonGroup();

        SummonMenuStep = 1;
    }

    /// <summary>
    /// Adds exactly two selection entries. Index 0 holds the first tap and index 1 the target of a
    /// slot-to-slot move, which SlotChange reads as a pair.
    /// </summary>
    void SelectFoucsInit()
    {
        for (int i = 0; i < 2; i++)
        {
            SelectFocus selectFocus = new SelectFocus();
            // SummonIndex is not assigned here. It keeps the class default of -1.
            selectFocus.SummonListTab = eSUMMONLISTTAB.NONE;
            selectFocus.SummonSelectFocus = false;
            selectFocus.SummonTeamSlotGroupIndex = -1;
            selectFocus.SummonSlotIndex = -1;
            m_SelectFocus.Add(selectFocus);
        }
    }

    /// <summary>
    /// Tells which list a selection came from. The follow-up logic differs when both taps come from
    /// the same list.
    /// </summary>
    public enum eSUMMONLISTTAB
    {
        NONE,
        SUMMONLISTBOOK,
        TEAMSLOTGROUP
    }
    #endregion

    #region UITAB & Group

    /// <summary>
    /// Caches the three tab toggles and routes their changes to SetChangeTab. It starts with
    /// DETAILINFO as the current tab.
    /// </summary>
    void UiTabInit()
    {
        m_tgDetailInfoTab = null;
        m_tgEnchantTab = null;
        m_tgTeamManagement = null;
        
        m_SelTabOption = eOPTION.DETAILINFO;
        m_goUITab = transform.Find("UI_Tab").gameObject;
        m_tgDetailInfoTab = transform.Find("UI_Tab/UI_DetailInfoTab").GetComponent<UIToggle>();
        m_tgEnchantTab = transform.Find("UI_Tab/UI_EnchantTab").GetComponent<UIToggle>();
        m_tgTeamManagement = transform.Find("UI_Tab/UI_TeamManagement").GetComponent<UIToggle>();

        m_tgDetailInfoTab.startsActive = true;

        // onChange fires both when a toggle turns on and when it turns off. The value check makes
        // only the toggle that became active switch the tab.
        EventDelegate.Add(m_tgDetailInfoTab.onChange, delegate()
        {
            if (m_tgDetailInfoTab.value)
                SetChangeTab(eOPTION.DETAILINFO);
        });
        // The enchant and team-management tabs also report progress to the summon tutorial. The
        // detail tab does not.
        EventDelegate.Add(m_tgEnchantTab.onChange, delegate()
        {
            if (m_tgEnchantTab.value)
            {
                SetChangeTab(eOPTION.ENCHANT);
                TutorialManager.instance.Check_CompleteSummonTutorial();
            }
        });
        EventDelegate.Add(m_tgTeamManagement.onChange, delegate()
        {
            if (m_tgTeamManagement.value)
            {
                SetChangeTab(eOPTION.TEAMMANAGEMENT);
                TutorialManager.instance.Check_CompleteSummonTutorial();
            }
        });
    }
       
    #endregion

    #region Init
    /// <summary>
    /// Runs the setup of each tab panel. The common header must be built first, because
    /// SetChangeTab later uses its widgets for both the detail and the enchant tab.
    /// </summary>
    void SummonPopupInit()
    {
        DetailInfoEnchantTab_CommonInit();
        DetailInfoTabInit();
        EnchantTabInit();
        ManagementTabInit();
    }

    void DetailInfoEnchantTab_CommonInit()
    {
        // Shared header (name, enchant level, grade stars) that both the detail and the enchant
        // tab show.
        m_TrDetail_Enchant_TabCommon = transform.Find("DetailInfoEnchantTab_Common").transform;

        // 슬롯 이름
        m_GoSummonName_Line = m_TrDetail_Enchant_TabCommon.Find("Sp_TitleLine").gameObject;
        m_GoSummonName_BackImg = m_TrDetail_Enchant_TabCommon.Find("Sp_TtileBackGround").gameObject;

        m_lbSummonName = m_TrDetail_Enchant_TabCommon.Find("Lb_SummonName").GetComponent<UILabel>();

        // 슬롯 강화수치
        m_lbSummonEnchantLevel = m_TrDetail_Enchant_TabCommon.Find("Lb_EnchantLevel").GetComponent<UILabel>();

        // 별 등급
        // GradeStar
        for (int i = 0; i < 5; i++)//정해진 5성만큼
        {
            // The five star sprites are found as "Sp_Star (0)" to "Sp_Star (4)". Each iteration
            // adds the sprite and both of its tweens, so m_spGradeStar[i], m_twGradeStar[i] and
            // m_twRGradeStar[i] always refer to the same star, which SetActiveStarIcon relies on.
            m_spGradeStar.Add(m_TrDetail_Enchant_TabCommon.transform.Find("TopIcoStar/Sp_Star (" + i + ")").GetComponent<UISprite>());
            m_twGradeStar.Add(UI_Menu.GetTweener<TweenScale>(m_spGradeStar[m_spGradeStar.Count - 1].transform));
            m_twRGradeStar.Add(UI_Menu.GetTweener<TweenRotation>(m_spGradeStar[m_spGradeStar.Count - 1].transform));
        }
    }

    void DetailInfoTabInit()
    {
        //DetailInfoTab

        m_goSummonDetailPopup = transform.Find("Summon_DetailInfoTab").gameObject;

        //레벨 정보
        m_lbSummonExpLavelTxt = m_goSummonDetailPopup.transform.Find("SummonLevelInfo/Lb_Level").GetComponent<UILabel>();
        m_slExpGage = m_goSummonDetailPopup.transform.Find("SummonLevelInfo/Exp_GageBackund").GetComponent<UISlider>();
        m_lbSummonExpTxt = m_goSummonDetailPopup.transform.Find("SummonLevelInfo/Exp_GageBackund/Lb_Piece").GetComponent<UILabel>();

        //Summon_AbilityBox-------------
        m_lbAttackTxt = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityAttack/Lb_AttackTxt").GetComponent<UILabel>();
        // Static captions are filled once from the localization table. The numeric labels next to
        // them are set per summon in GradeAbility.
        m_lbAttackTxt.text = CDataManager.m_LocalText["status_attack"];
        m_lbAttackNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityAttack/Lb_AttackNum").GetComponent<UILabel>();

        m_lbDefenseTxt = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityDefense/Lb_DefenseTxt").GetComponent<UILabel>();
        m_lbDefenseTxt.text = CDataManager.m_LocalText["status_defense"];
        m_lbDefenseNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityDefense/Lb_DefenseNum").GetComponent<UILabel>();

        m_lbStrengthTxt = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityStrength/Lb_StrengthTxt").GetComponent<UILabel>();
        m_lbStrengthTxt.text = CDataManager.m_LocalText["status_hp"];
        m_lbStrengthNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityStrength/Lb_StrengthNum").GetComponent<UILabel>();

    	var kSummon_AbilityBox = m_goSummonDetailPopup.transform;
        // The critical rate and critical damage values sit under different parents but share the
        // child name Lb_StrengthNum, so the parent path tells them apart.
        m_kCriticalRateLabel = kSummon_AbilityBox.Find("Summon_AbilityBox/AbilityCri_rate/Lb_StrengthNum").GetComponent<UILabel>();
        m_kCriticalPowerLabel = kSummon_AbilityBox.Find("Summon_AbilityBox/AbilityCri_Damage/Lb_StrengthNum").GetComponent<UILabel>();

        //GradeUp
        m_slGradeGage = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/Sp_GageBackund").GetComponent<UISlider>();
        m_lbGradePieceNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/Sp_GageBackund/Lb_Piece").GetComponent<UILabel>();
        m_lbGradeSummonIcon = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/Sp_GageBackund/Sp_SummonIcon").GetComponent<UISprite>();

        // Four grade-property labels. GradeInfo fills index 0 to 3 with the two-star to five-star
        // descriptions.
        for (int i = 0, MAX = 4; i < MAX; i++)
        {
            m_lbGradeProperty.Add(m_goSummonDetailPopup.transform.Find("GradeUp_infoBox/GradPropertyinfo (" + i + ")" + "/Lb_Grade").GetComponent<UILabel>());
        }

        // 스킬
        m_lbSkillTxt = m_goSummonDetailPopup.transform.Find("Lb_SkillTxt").GetComponent<UILabel>();
        m_lbSkillTxt.text = CDataManager.m_LocalText["MainSkill"];
        m_spSkillIcon = m_goSummonDetailPopup.transform.Find("Lb_SkillTxt/Sp_SkillIcon").GetComponent<UISprite>();

        // BackGround
        m_GoDetailTab_BackImg = m_goSummonDetailPopup.transform.Find("BackGround_Img/Sp_BackImg").gameObject;
        m_GoDetailTab_BackBottomImg = m_goSummonDetailPopup.transform.Find("BackGround_Img/Sp_BottomBackImg").gameObject;

        // The equip hint label is set once here and is not kept in a field.
        UILabel lb_SummonEquipInformation = m_goSummonDetailPopup.transform.Find("Lb_SummonEquipInformation").GetComponent<UILabel>();
        lb_SummonEquipInformation.text = CDataManager.m_LocalText["summonEquipInformation"];
    }

    void EnchantTabInit()
    {
        // Adds a new UI_SummonEnchantTab component to the enchant panel and initializes it at
        // once. SetChangeTab drives it from then on.
        m_UiEnchantTap = transform.Find("Summon_EnchantTab").gameObject.AddComponent<UI_SummonEnchantTab>();

        m_UiEnchantTap.Initialize();
    }
    #endregion

    #region MANAGEMENT
    /// <summary>
    /// MANAGEMENT
    /// </summary>

    void ManagementTabInit()
    {
        // Binds one UI slot group per entry of the player's summon slot groups. index counts the
        // dictionary's enumeration order, not its keys, so "MainSlotGroup_0" goes to the first
        // enumerated group. That first group is built as a non-slave group, and every later group
        // is built as a slave group.
        int index = 0;
        m_goTeamManagement = transform.Find("TeamGroupSlot").gameObject;

        // The local player's info is read from the eMAX entry of m_PlayerInfo, as everywhere else
        // in this class.
        PlayerInfo m_MyInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];
        Dictionary<int, List<SummonSlotData>> kSummonSlotGroup = m_MyInfo.m_SummonSlotGroup;

        // 팀 슬롯
        foreach (KeyValuePair<int, List<SummonSlotData>> summonEquipSlotGroup in kSummonSlotGroup)
        {
            // TeamSlotGroup index
            var SlotGroup = m_goTeamManagement.transform.Find("MainSlotGroup_" + index).transform;

            // Labels each group with the localized name under key "TeamManagementSlotName_" plus
            // the UI index, e.g. "TeamManagementSlotName_1" for the second group.
            SetManagementSlotLabelName(SlotGroup, index);

            if (index == 0)
            {
                InitManagementContent(SlotGroup, summonEquipSlotGroup.Value, index, false);
            }else
            {
                InitManagementContent(SlotGroup, summonEquipSlotGroup.Value, index, true);
            }
            index++;
        }

        //슬롯 Label정보
        ManagementTabLabelInfo();
    }
    
    void SetManagementSlotLabelName(Transform kTransform, int nTeamSlotIndex)
    {
        //팀슬롯 이름
        string kTeamSlotName = "TeamManagementSlotName_" + nTeamSlotIndex;

        UILabel lb_nTeamTxt = kTransform.Find("SlotName/Lb_SummonEquipTxt").GetComponent<UILabel>();
        lb_nTeamTxt.text = string.Format("{0}", CDataManager.m_LocalText[kTeamSlotName]);
    }

    /// <summary>
    /// Fills the static help texts of the team-management info box from fixed localization keys.
    /// Rows 3 and 4 have a second label for their extra line.
    /// </summary>
    void ManagementTabLabelInfo()
    {
        Transform kChildTransform = m_goTeamManagement.transform.FindChild("GradeUp_infoBox");

        UILabel kTeamPossess = kChildTransform.Find("Lb_Gradeinfo").GetComponent<UILabel>();
        kTeamPossess.text = string.Format("{0}", CDataManager.m_LocalText["SubSlotInfoTitle"]);

        UILabel kSubSlotPossess = kChildTransform.Find("GradPropertyinfo (0)/Lb_Info").GetComponent<UILabel>();
        kSubSlotPossess.text = string.Format("{0}", CDataManager.m_LocalText["SubSlotInfo_0"]);

        UILabel kSwapInfo = kChildTransform.Find("GradPropertyinfo (1)/Lb_Info").GetComponent<UILabel>();
        kSwapInfo.text = string.Format("{0}", CDataManager.m_LocalText["SubSlotInfo_1"]);

        UILabel kSlotUpIfo = kChildTransform.Find("GradPropertyinfo (2)/Lb_Info").GetComponent<UILabel>();
        kSlotUpIfo.text = string.Format("{0}", CDataManager.m_LocalText["SubSlotInfo_2"]);

        UILabel kSlotLevelExp = kChildTransform.Find("GradPropertyinfo (3)/Lb_Info").GetComponent<UILabel>();
        kSlotLevelExp.text = string.Format("{0}", CDataManager.m_LocalText["SlotlevelExp"]);

        UILabel kSlotExpFormula = kChildTransform.Find("GradPropertyinfo (3)/Lb_Info_1").GetComponent<UILabel>();
        kSlotExpFormula.text = string.Format("{0}", CDataManager.m_LocalText["SlotExpFormula"]);

        UILabel kSwapButtonInfo = kChildTransform.Find("GradPropertyinfo (4)/Lb_Info").GetComponent<UILabel>();
        kSwapButtonInfo.text = string.Format("{0}", CDataManager.m_LocalText["SwapButtonInfo"]);

        UILabel kSwapButtonExpFormula = kChildTransform.Find("GradPropertyinfo (4)/Lb_Info_1").GetComponent<UILabel>();
        kSwapButtonExpFormula.text = string.Format("{0}", CDataManager.m_LocalText["SwapButtonInfo_1"]);
    }

    /// <summary>
    /// Prepares one UI slot per entry of a team group and registers the list in m_dicTeamSlotGroup.
    /// kSlaveSlot is passed on to each slot's InitComponents.
    /// </summary>
    void InitManagementContent(Transform kTransform, List<SummonSlotData> kSummonSlotGroupList, int k_TeamSlotGroupIndex, bool kSlaveSlot)
    {       
        // TeamSlotGroup index
        List<UI_SummonManagementSlot> kManagementSlot = new List<UI_SummonManagementSlot>();
        // The dictionary key is the UI index plus one: UI group 0 is stored under key 1.
        // ConfirmSummonEquipSlot, SetSelectFocusActive and CheckTeamSlotGroup all use this shifted
        // number, and CheckTeamSlotGroup also uses it as the key into m_SummonSlotGroup.
        int a_kTeamSlotGroupIndex = k_TeamSlotGroupIndex + 1;

        for (int i = 0; i < kSummonSlotGroupList.Count; i++)
        {
            int a_kSummonIndex = kSummonSlotGroupList[i].m_SlotSummonIndex;            
            int kSummonLevel = kSummonSlotGroupList[i].m_SlotLavel;

            //해당 Summon Index가 -1이면 소환수가 등록되지 않은 슬롯
            int s_kSlotIndex = i;

            NpcInfo.NpcProp kSummonProp = null;

            UI_SummonManagementSlot ui_SummonManagementSlot = kTransform.Find("Sp_Slot (" + i + ")").GetComponent<UI_SummonManagementSlot>();

            // Reuses an existing component and adds one only when none is present, so repeated
            // setup does not stack components on the slot.
            if (ui_SummonManagementSlot == null)
                ui_SummonManagementSlot = kTransform.Find("Sp_Slot (" + i + ")").gameObject.AddComponent<UI_SummonManagementSlot>();

            // A summon index of -1 marks an empty slot. The prop then stays null and the slot UI
            // is initialized without a summon.
            if (a_kSummonIndex > -1)
            {
                kSummonProp = NpcManager.instance.m_PlayerSummonProp[a_kSummonIndex];
            }

            ui_SummonManagementSlot.InitComponents(kSlaveSlot);
            // The tap callback carries the summon index known at this moment.
            // ConfirmSummonEquipSlot re-runs Init on each slot with a new callback after equip
            // changes, so taps do not use stale indices.
            ui_SummonManagementSlot.Init(kSummonProp, kSummonLevel, a_kTeamSlotGroupIndex, i, delegate ()
            {
                // m_SelTabOption is read when the slot is tapped, not when it is built, so the
                // current tab decides which checks apply.
                SetTeamSlotGroup(m_SelTabOption, a_kTeamSlotGroupIndex, s_kSlotIndex, a_kSummonIndex, true);
            });

            kManagementSlot.Add(ui_SummonManagementSlot);
        }

        // dictionary 저장
        m_dicTeamSlotGroup.Add(a_kTeamSlotGroupIndex, kManagementSlot);
    }
    #endregion
    #region Behaviour
    /// <summary>
    /// Creates one list-book entry per summon prop. Each needs a matching "Summon_Slot (i)" child
    /// under the grid.
    /// </summary>
    void InitSummonListBook()
    {
        GameObject kContent = transform.Find("SummonSlotInfo_scroolView/Scroll View/GridContents").gameObject;
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; i++)
        {
            InitContent(kContent, i, false);
        }
    }

    /// <summary>
    /// Caches the preview root, its camera and the model anchor used by LoadPlayerSummonPrefabObj.
    /// </summary>
    void Ui_SummonCharacterInit()
    {
        m_UiSummonCharacter = transform.Find("UI_SummonCharacter").gameObject;
        m_SummonCharCam = m_UiSummonCharacter.transform.Find("Camera").GetComponent<Camera>();
        m_MdSummon = m_UiSummonCharacter.transform.Find("Md_Summon").gameObject;

    }

    /// <summary>
    /// Wires the bottom button bar. Most groups start hidden, and SetChangeButton shows the set
    /// that belongs to the current tab.
    /// </summary>
    void SetButtonGroup()
    {
        Transform childTransform = transform.Find("Tab_SetButton");

        m_backButton = childTransform.Find("bt_BackButton").GetComponent<UIButton>();
        EventDelegate.Set(m_backButton.onClick, BackButton);

        //GradeLevelUp
        m_btGradeUp_fx = childTransform.Find("Bt_GradeUp/FX_UI_Button").gameObject;
        m_goGradeLevelUp = childTransform.Find("Bt_GradeUp").gameObject;
        m_btGradeLevelUp = childTransform.Find("Bt_GradeUp/Bt_BackGround").GetComponent<UIButton>();
        EventDelegate.Set(m_btGradeLevelUp.onClick, ClickGradeLevelUp);

        // The grade-up button stays hidden until SetGradeActiveButton shows it for a selected
        // summon.
        m_btGradeLevelUp.gameObject.SetActive(false);
        m_btGradeLevelUp_Block = childTransform.Find("Bt_GradeUp/Bt_GradeUp_Block").gameObject;
        m_btGradeLevelUp_Block.SetActive(false);
        m_lbGradeLevelUp = childTransform.Find("Bt_GradeUp/Bt_BackGround/Lb_GradeUp").GetComponent<UILabel>();
        m_lbGradeLevelUp.text = CDataManager.m_LocalText["GradeUpText"];

        //Enchant
        m_goEnchantUp = childTransform.Find("Bt_EnchantLevelUp").gameObject;
       
        m_btEnchant_fx = childTransform.Find("Bt_EnchantLevelUp/FX_UI_Button").gameObject;
          m_btEnchant_fx.SetActive(false);
        m_btEnchantUp = childTransform.Find("Bt_EnchantLevelUp/Bt_BackGround").GetComponent<UIButton>();
        EventDelegate.Set(m_btEnchantUp.onClick, ClickEnchantUp);
        m_btEnchantUp.gameObject.SetActive(true);
        m_btEnchantUp_Block = childTransform.Find("Bt_EnchantLevelUp/Bt_EnchantUp_Block").gameObject;
        m_btEnchantUp_Block.SetActive(false);
        UILabel lbBtnText = childTransform.Find("Bt_EnchantLevelUp/Bt_BackGround/Lb_EnchantUp").GetComponent<UILabel>();
        lbBtnText.text = CDataManager.m_LocalText["Enchant"];
        // The whole enchant group is hidden until the enchant tab turns it on through
        // SetSummonEnchantTabButton.
        m_goEnchantUp.SetActive(false);
            
        //ETC SlotGroup
        ManagementTabInitButton(childTransform);
        

        m_lbSummonShopTxt = childTransform.Find("Bt_SummonShop/Lb_SummonShop").GetComponent<UILabel>();
        m_lbSummonShopTxt.text = CDataManager.m_LocalText["summon_gacha"];
        m_goSummonShop = childTransform.Find("Bt_SummonShop").gameObject;
        // The shop button starts hidden. The detail and enchant tabs show it and the team tab
        // hides it again.
        m_goSummonShop.gameObject.SetActive(false);
        m_btSummonShop = childTransform.Find("Bt_SummonShop/Bt_BackGround").GetComponent<UIButton>();
        EventDelegate.Set(m_btSummonShop.onClick, ClickSummonShopButton);

        m_uiSummonSkillIconList = new List<UI_SummonSkillIcon>();

        List<UI_SummonSkillIcon> uiSummonSkillIcon = new List<UI_SummonSkillIcon>();
        m_GoSkillIcon = childTransform.Find("Bt_SkillIcon").gameObject;
        // Creates m_goSkillIcon.Length (5) skill icon components named "Bt_SkillIcon (0)" to
        // "(4)". SetSummonSkill relies on the list having exactly that length.
        for (int i = 0; i < m_goSkillIcon.Length; i++)
        {
            UI_SummonSkillIcon kSummonIcon = childTransform.Find("Bt_SkillIcon/Bt_SkillIcon (" + i + ")").gameObject.AddComponent<UI_SummonSkillIcon>();
            kSummonIcon.InitSkillIcon();
            m_uiSummonSkillIconList.Add(kSummonIcon);
        }

    }

    /// <summary>
    /// Caches the swap button and the sub-slot level-up buttons with their effect and block
    /// overlays. The four lists share one index per button.
    /// </summary>
    void ManagementTabInitButton(Transform kTransform)
    {
        m_btSlaveSlotLevelUpButton = new List<UIButton>();
        m_goSlaveSlotLevelUp_fx = new List<GameObject>();
        m_goSlaveSlotLevelUp_Block = new List<GameObject>();
        m_lbSlaveSlotLevelUp = new List<UILabel>();

        m_btSlotSwapButton = kTransform.Find("bt_SwapButton").GetComponent<UIButton>();
        // The swap button sends a swap request. The server reply is handled outside this method.
        EventDelegate.Set(m_btSlotSwapButton.onClick, delegate ()
        {
            SummonSlotSwapButton();
        });
        m_spSwapButtonBlock = m_btSlotSwapButton.transform.FindChild("sp_SwapBlock").gameObject;
        m_twSwapRotation = m_btSlotSwapButton.transform.GetComponent<TweenRotation>();

        m_goManagementSlaveSlot = kTransform.Find("Bt_SubGroupSlotLavel").gameObject;
       

        // The button count is (int)eSLAVESLOTMAX.TEAMMANAGEMENT + 1. TEAMMANAGEMENT is the third
        // enum value (2), so three buttons "Bt_Slot_0" to "Bt_Slot_2" are wired.
        for (int i = 0, MAX = (int)eSLAVESLOTMAX.TEAMMANAGEMENT + 1; i < MAX; i++)
        {
            // Copied so that each click handler keeps its own button index rather than the shared
            // loop variable.
            int kButtonIndex = i;
            UIButton m_Button = m_goManagementSlaveSlot.transform.Find("Bt_Slot_" + i + "/Bt_BackGround").GetComponent<UIButton>();
            EventDelegate.Set(m_Button.onClick, delegate ()
            {
                SetSlaveSlotLevelUp(kButtonIndex);
            });
            m_btSlaveSlotLevelUpButton.Add(m_Button);

            UILabel m_Lb_SlotName = (m_Button.transform.FindChild("Lb_BtName").GetComponent<UILabel>());
            m_lbSlaveSlotLevelUp.Add(m_Lb_SlotName);

            GameObject m_SlaveSlotLevelUp_fx = m_goManagementSlaveSlot.transform.Find("Bt_Slot_" + i + "/FX_UI_Button").gameObject;
            m_goSlaveSlotLevelUp_fx.Add(m_SlaveSlotLevelUp_fx);
            //슬롯 막기
            GameObject m_SlaveSlotLevelUp_Block = m_goManagementSlaveSlot.transform.Find("Bt_Slot_" + i + "/sp_BackBlock").gameObject;
            m_goSlaveSlotLevelUp_Block.Add(m_SlaveSlotLevelUp_Block);
        }

        
        // The management buttons stay hidden until the team-management tab calls
        // SetManagementButton.
        GameobjectSetActive(m_btSlotSwapButton.gameObject, false);
        GameobjectSetActive(m_goManagementSlaveSlot, false);
    }

    /// <summary>
    /// Binds list-book entry number ContentIndex to the summon prop at the same index and adds it
    /// to contents. Calling it in index order keeps contents[i] matched to m_PlayerSummonProp[i].
    /// </summary>
    void InitContent(GameObject go, int ContentIndex, bool Equip)
    {                
        UI_Summon_Contents kContent = go.transform.Find("Summon_Slot (" + ContentIndex + ")").GetComponent<UI_Summon_Contents>();

        if (kContent == null)
            kContent = go.transform.Find("Summon_Slot (" + ContentIndex + ")").gameObject.AddComponent<UI_Summon_Contents>();

        kContent.InitComponents();

        // ContentIndex is a parameter, so each closure keeps its own value. A tap routes to
        // SetSummonListBook with the tab current at tap time.
        kContent.Init(NpcManager.instance.m_PlayerSummonProp[ContentIndex], delegate ()
        {
            SetSummonListBook(m_SelTabOption, ContentIndex, true);
        });

        // Outside the eNONSYNC_PVP game mode, the prop and the entry both record the entry's
        // position. SetContent_GradeNoti and the prop-to-object lookups read these values.
        if(SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            NpcManager.instance.m_PlayerSummonProp[ContentIndex].Summon_nContentIndex = kContent.m_nContentIndex = ContentIndex;
        }

        contents.Add(kContent);
    }
    
    /// <summary>
    /// Syncs the toggle state with a tab chosen in code. Only DETAILINFO is handled. For the other
    /// tabs the toggles are left as they are.
    /// </summary>
    void SetChangeToggleTab(eOPTION k_SelectTabOption)
    {
        if (k_SelectTabOption == eOPTION.DETAILINFO)
        {
            m_tgDetailInfoTab.value = true;
        }
    }
    #endregion

    #region Team Management

    /// <summary>
    /// Clears one selection entry back to its empty values, including SummonIndex.
    /// </summary>
    void SelectFocusInit(int kSelectFocusStep)
    {
        m_SelectFocus[kSelectFocusStep].SummonSelectFocus = false;
        m_SelectFocus[kSelectFocusStep].SummonListTab = eSUMMONLISTTAB.NONE;
        m_SelectFocus[kSelectFocusStep].SummonIndex = -1;
        m_SelectFocus[kSelectFocusStep].SummonSlotIndex = -1;
        m_SelectFocus[kSelectFocusStep].SummonTeamSlotGroupIndex = -1;
    }

    /// <summary>
    /// Marks a selection entry as filled and records where the tap came from and which summon it
    /// refers to.
    /// </summary>
    void SettingSelectSummon(int kSelectFocusStep, eSUMMONLISTTAB kSummonListTab, int kSlotIndex, int kTeamSlotGroupIndex = -1, int kSummonIndex = -1)
    {
        m_SelectFocus[kSelectFocusStep].SummonSelectFocus = true;
        m_SelectFocus[kSelectFocusStep].SummonListTab = kSummonListTab;
        m_SelectFocus[kSelectFocusStep].SummonIndex = kSummonIndex;
        m_SelectFocus[kSelectFocusStep].SummonSlotIndex = kSlotIndex;
        m_SelectFocus[kSelectFocusStep].SummonTeamSlotGroupIndex = kTeamSlotGroupIndex;
    }
   
    /// <summary>
    /// Dispatches a tap to the handler of its list. A NONE tab does nothing. The helpers' results
    /// are not passed on, and this method returns false on every path.
    /// </summary>
    bool SummonSelectFocus(eOPTION kTabOption, eSUMMONLISTTAB kSummonListTab, int kSummonIndex, int kSlotIndex, int kTeamSlotGroupIndex = -1)
    {
        switch (kSummonListTab)
        {
            case eSUMMONLISTTAB.SUMMONLISTBOOK:
                CheckSelectFocusListBook(kTabOption, kSummonListTab, kSummonIndex, kSlotIndex, kTeamSlotGroupIndex);
                break;
            case eSUMMONLISTTAB.TEAMSLOTGROUP:
                CheckTeamSlotGroup(kTabOption, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex);
                break;
        }

        return false;
    }

    /// <summary>
    /// Handles a tap on a list-book entry. Callers pass the same number for kSummonIndex and
    /// kSlotIndex, because a list-book entry's position is its summon index.
    /// </summary>
    bool CheckSelectFocusListBook(eOPTION kTabOption, eSUMMONLISTTAB kSummonListTab, int kSummonIndex, int kSlotIndex, int kTeamSlotGroupIndex = -1)
    {
        NpcInfo.NpcProp kSummonProp = NpcManager.instance.m_PlayerSummonProp[kSlotIndex];

        // On the team-management tab, summons that were not acquired or are dead cannot be picked.
        // The tap is then ignored and no selection changes.
        if(!ChaeckSummonListBook(kTabOption, kSummonProp))
        {
            return false;
        }


        // With no current selection, the tap becomes the first pick. Its slot index is also stored
        // as its summon index.
        if (IsSelectFocusEmpty(0))
        {
            //오브젝트 셋팅
            m_SelectSummonIndex = kSummonIndex;
            SetSelectFocusActive(true, 0, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex, kSlotIndex);
            return true;
        }
        else
        {
            //같은 탭에서 같은거라면 deactive 하면 됨
            CheckSameListBookTab(kSummonListTab, kSummonIndex, kSlotIndex, kTeamSlotGroupIndex);
        }

        return true;
    }

    bool ChaeckSummonListBook(eOPTION kTabOption, NpcInfo.NpcProp kSummonProp)
    {
        if (kTabOption == eOPTION.TEAMMANAGEMENT)
        {
            //소환수를 얻지 못했거나, 죽은 소환수라면 셋팅하면 안됨
            if (!kSummonProp.Summon_Check_Acquire || kSummonProp.Summon_Check_Die)
            {
                return false;
            }

            return true;
        }

        return true;
    }


    /// <summary>
    /// Second tap whose first pick is in selection entry 0. If both taps are in the list book, the
    /// highlight toggles or moves. If the first pick was a team slot, the tapped summon is equipped
    /// into that slot, provided it is not equipped anywhere yet.
    /// </summary>
    void CheckSameListBookTab(eSUMMONLISTTAB kSummonListTab, int kSummonIndex, int kSlotIndex, int kTeamSlotGroupIndex = -1)
    {
        if (m_SelectFocus[0].SummonListTab == kSummonListTab)
        {
            //같은 슬롯을 2번 선택했다면 그냥 꺼짐
            if (m_SelectFocus[0].SummonSlotIndex == kSlotIndex)
            {
                SetSelectFocusActive(false, 0, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex);
            }
            else
            {
                // A different entry in the same list moves the highlight: the old one is cleared
                // first, then the new one is set. Clearing afterwards would wipe entry 0 again.
                SetSelectFocusActive(false, 0, m_SelectFocus[0].SummonListTab, m_SelectFocus[0].SummonSlotIndex, m_SelectFocus[0].SummonTeamSlotGroupIndex);
                m_SelectSummonIndex = kSlotIndex;
                SetSelectFocusActive(true, 0, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex, kSlotIndex);
            }
        }
        else
        {               
            //슬롯이 비어있는 건지?
            if (!CheckSameSummonIsEquipSlot(kSummonIndex, kSlotIndex, kTeamSlotGroupIndex))
            {
                //슬롯이 비어있으면 알아서 장착해줌
                m_SelectSummonIndex = kSummonIndex;
                SummonSendEquipSlot(kSummonListTab, kSummonIndex, m_SelectFocus[0].SummonSlotIndex, m_SelectFocus[0].SummonTeamSlotGroupIndex);
            }
            else
            {
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["IsEquipSummon"], CDataManager.m_LocalText["ok"]);
            }
        }
    }
    
    /// <summary>
    /// Records the pending equip on NpcManager (summon, slot, group and whether it is a move
    /// between two focused slots), then sends the request. The confirmation handlers read these
    /// NpcManager fields rather than parameters.
    /// </summary>
    void SummonSendEquipSlot(eSUMMONLISTTAB kSummonListTab, int kSummonIndex, int kSlotIndex, int kTeamSlotGroupIndex = -1, bool kSummonSlotChange = false)
    {
        NpcManager.instance.m_TeamSlotSummonIndex = kSummonIndex;
        NpcManager.instance.m_TeamSlotIndex = kSlotIndex;
        NpcManager.instance.m_TeamSlotGroupIndex = kTeamSlotGroupIndex;
        NpcManager.instance.m_TeamSummonSlotChange = kSummonSlotChange;

        // The team group number is cast straight to the network slot type. Only the MAIN type
        // loads the summon's equipment before sending.
        blame_messages.PetSlotType ePetSlotType = (blame_messages.PetSlotType)kTeamSlotGroupIndex;        
        if (ePetSlotType == blame_messages.PetSlotType.MAIN)
        {
            NpcManager.instance.SetSummonEquipItems(kSummonIndex);
        }

        NetworkManager.instance.networkSender.SendEquipPetSlot(kSummonIndex, ePetSlotType, kSlotIndex);
    }

    /// <summary>
    /// Server confirmation of an equip. Every team-slot UI is re-initialized from the updated
    /// player data, and each tap callback gets the new summon index.
    /// </summary>
    public void ConfirmSummonEquipSlot()
    {
        PlayerInfo m_MyInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];
        Dictionary<int, List<SummonSlotData>> kSummonSlotGroup = m_MyInfo.m_SummonSlotGroup;

        // Starts at 1 to match the shifted keys InitManagementContent stored. Like there, it
        // relies on the same enumeration order of m_SummonSlotGroup.
        int i = 1;

        // 팀 슬롯
        foreach (KeyValuePair<int, List<SummonSlotData>> summonEquipSlotGroup in kSummonSlotGroup)
        {
            // TeamSlotGroup index

            for (int j = 0; j < summonEquipSlotGroup.Value.Count; j++)
            {
                NpcInfo.NpcProp kSummonProp = null;
                
                // Per-iteration copies for the callback closure, for the same reason as in
                // InitManagementContent.
                int s_kSlotIndex = j;
                int s_kGroupIndex = i;
                int s_kSummonIndex = -1;
                if (summonEquipSlotGroup.Value[j].m_SlotSummonIndex > -1)
                {
                    s_kSummonIndex = summonEquipSlotGroup.Value[j].m_SlotSummonIndex;
                    kSummonProp = NpcManager.instance.m_PlayerSummonProp[s_kSummonIndex];
                    Debug.Log("############## Equip Summon index = " + s_kSummonIndex + "/ grp idx = " + s_kGroupIndex);
                }
                m_dicTeamSlotGroup[i][j].Init(kSummonProp, summonEquipSlotGroup.Value[j].m_SlotLavel, i, j, delegate ()
                {
                    SetTeamSlotGroup(m_SelTabOption, s_kGroupIndex, s_kSlotIndex, s_kSummonIndex, true);
                });

            }
            i++;
        }

        // For a move between two focused slots (flag set by SummonSendEquipSlot), the live summon
        // objects are also swapped through SlotChange.
        if (NpcManager.instance.m_TeamSummonSlotChange)
        {
            SlotChange();
        }
    }

    #region INGAME에서 요청하는 Function

    /// <summary>
    /// Main + Sub 슬롯 셋팅 해줌.
    /// </summary>
    public void SetSwapSetSummon()
    {
        // Swaps which group is active in play. Summons in the MAIN group are marked SLAVE,
        // stopped, and their in-game slot UI is cleared. Summons in any other group are marked
        // MAIN, activated, revived and shown in in-game slot i. The groups in m_SummonSlotGroup
        // themselves are only read here.
        PlayerInfo m_MyInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];
        Dictionary<int, List<SummonSlotData>> kSummonSlotGroup = m_MyInfo.m_SummonSlotGroup;

        ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();
        foreach (KeyValuePair<int, List<SummonSlotData>> summonEquipSlotGroup in kSummonSlotGroup)
        {
            for (var i = 0; i < summonEquipSlotGroup.Value.Count; ++i)
            {
                NpcInfo.NpcProp kSummonProp = null;

                int kListInSlotIndex = i;
                int kEquipedSummonObjIndex = -1;
                int kEquipedSummonPropIndex = -1;

                // For MAIN entries the in-game slot i is cleared even when the slot is empty. For
                // other groups, UI changes only happen for occupied slots.
                if (summonEquipSlotGroup.Key == (int)blame_messages.PetSlotType.MAIN)
                {
                    kEquipedSummonPropIndex = summonEquipSlotGroup.Value[i].m_SlotSummonIndex;

                    if (summonEquipSlotGroup.Value[i].m_SlotSummonIndex > -1)
                    {
                        kSummonProp = NpcManager.instance.m_PlayerSummonProp[kEquipedSummonPropIndex];

                        kEquipedSummonObjIndex = kSummonProp.Summon_EquipObjIndex;

                        kSummonProp.Summon_EquipSlotGroupIndex = (int)blame_messages.PetSlotType.SLAVE;

                        NpcManager.instance.SetSummonStop(NpcManager.instance.m_PlayerSummonObjs[kEquipedSummonObjIndex]);
                    }
                    InGameManager.instance.m_uiIngameSummonInfo.SummonSlotInit(i);
                }
                else
                {
                    kEquipedSummonPropIndex = summonEquipSlotGroup.Value[i].m_SlotSummonIndex;
                    
                    if (summonEquipSlotGroup.Value[i].m_SlotSummonIndex > -1)
                    {
                        kSummonProp = NpcManager.instance.m_PlayerSummonProp[kEquipedSummonPropIndex];


                        kSummonProp.Summon_EquipSlotGroupIndex = (int)blame_messages.PetSlotType.MAIN;

                        kEquipedSummonObjIndex = kSummonProp.Summon_EquipObjIndex;

                        NpcManager.instance.m_PlayerSummonObjs[kEquipedSummonObjIndex].gameObject.SetActive(true);

                        NpcManager.instance.SummonRevival(NpcManager.instance.m_PlayerSummonObjs[kEquipedSummonObjIndex]);
                        InGameManager.instance.UiSetEquipSummon(NpcManager.instance.m_PlayerSummonProp[kEquipedSummonPropIndex], i);
                    }
                    
                }
            }
        }
        // After all groups are processed, NpcManager's summons are switched with
        // SetSummonAllWork(false).
        NpcManager.instance.SetSummonAllWork(false);
    }

    /// <summary>
    /// 어빌리티 부여 해주는 곳
    /// </summary>
    public void SetSwapAbilities()
    {
        // Re-applies abilities for every equipped summon by unequipping and then re-equipping it.
        // The order matters: the unequip removes the old bonuses before the equip adds them again
        // with the summon's current group.
        PlayerInfo m_MyInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];
        Dictionary<int, List<SummonSlotData>> kSummonSlotGroup = m_MyInfo.m_SummonSlotGroup;

        ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();
        foreach (KeyValuePair<int, List<SummonSlotData>> summonEquipSlotGroup in kSummonSlotGroup)
        {
            for (var i = 0; i < summonEquipSlotGroup.Value.Count; ++i)
            {
                int kEquipedSummonObjIndex = -1;
                int kEquipedSummonPropIndex = -1;

                NpcInfo.NpcProp kSummonProp = null;

                if (summonEquipSlotGroup.Value[i].m_SlotSummonIndex > -1)
                {
                    kEquipedSummonPropIndex = summonEquipSlotGroup.Value[i].m_SlotSummonIndex;

                    kSummonProp = NpcManager.instance.m_PlayerSummonProp[kEquipedSummonPropIndex];

                    kEquipedSummonObjIndex = kSummonProp.Summon_EquipObjIndex;

                    summonAbilitys.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[kEquipedSummonObjIndex], false);
                    summonAbilitys.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[kEquipedSummonObjIndex], true);
                }

            }
        }
    }

    /// <summary>
    /// Handles a tap on a team slot. The group number is the shifted key also used for
    /// m_SummonSlotGroup, and -1 means no group, so nothing happens.
    /// </summary>
    bool CheckTeamSlotGroup(eOPTION kTabOption, eSUMMONLISTTAB kSummonListTab, int kSlotIndex, int kTeamSlotGroupIndex = -1)
    {
        if (kTeamSlotGroupIndex == -1)
        {
            return false;
        }

        PlayerInfo myInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];

        List<SummonSlotData> kSummonSlotGroup = new List<SummonSlotData>();
        NpcInfo.NpcProp kSummonProp = null;

        int kSummonIndex = -1;
        myInfo.m_SummonSlotGroup.TryGetValue(kTeamSlotGroupIndex, out kSummonSlotGroup);
        //가져온 시퀀스 data의 해당 인덱스의 데이터.
        kSummonIndex = kSummonSlotGroup[kSlotIndex].m_SlotSummonIndex;

        if (kSummonIndex > -1)
        {
            kSummonProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];
        }
        

        // select focus셋팅
        if (IsSelectFocusEmpty(0))
        {
            // 소환수가 존재하지 않는 슬롯은 무시
            if (kSummonProp == null || !ChaeckSummonTeamSlot(kTabOption, kSummonProp, kSummonSlotGroup[kSlotIndex]))
            {
                return false;
            }

            m_SelectSummonIndex = kSummonIndex;
            SetSelectFocusActive(true, 0, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex, kSummonIndex);
            return true;
        }
        else
        {
            // As a second pick an empty target is accepted, which lets a summon move into an empty
            // slot. An occupied target must pass the same checks as a first pick.
            if (kSummonProp != null)
            {                
                if (!ChaeckSummonTeamSlot(kTabOption, kSummonProp, kSummonSlotGroup[kSlotIndex]))
                {
                    return false;
                }
            }

            //같은 탭에서 같은거라면 deactive 하면 됨
            CheckSameTeamSlotGroupTab(kSummonListTab, kSummonIndex, kSlotIndex, kTeamSlotGroupIndex);
        }
        return true;
        
    }

    /// <summary>
    /// Second tap on a team slot. Tapping the same slot again (same slot and group) clears the
    /// selection. Any other team slot becomes selection entry 1, and the first pick's summon is
    /// sent into it with the move flag set. If the first pick came from the list book, that summon
    /// is equipped here instead.
    /// </summary>
    void CheckSameTeamSlotGroupTab(eSUMMONLISTTAB kSummonListTab, int kSummonIndex, int kSlotIndex, int kTeamSlotGroupIndex = -1)
    {
        if (m_SelectFocus[0].SummonListTab == kSummonListTab)
        {
            //같은 슬롯을 2번 선택했다면 그냥 꺼짐
            if (m_SelectFocus[0].SummonSlotIndex == kSlotIndex && m_SelectFocus[0].SummonTeamSlotGroupIndex == kTeamSlotGroupIndex)
            {
                SetSelectFocusActive(false, 0, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex);
            }
            else if (m_SelectFocus[0].SummonTeamSlotGroupIndex == kTeamSlotGroupIndex)
            {
                // Example: group 1 slot 0 holds summon 4, and then group 2 slot 1 holding summon 7
                // is tapped. Entry 1 records (slot 1, group 2, summon 7), and the request equips
                // summon 4 at slot 1 of group 2 with the move flag. The confirmation then runs
                // SlotChange to swap both.
                m_SelectSummonIndex = m_SelectFocus[0].SummonIndex;
                SettingSelectSummon(1, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex, kSummonIndex);
                SummonSendEquipSlot(kSummonListTab, m_SelectFocus[0].SummonIndex, kSlotIndex, kTeamSlotGroupIndex, true);
            }
            else
            {
                m_SelectSummonIndex = m_SelectFocus[0].SummonIndex;
                SettingSelectSummon(1, kSummonListTab, kSlotIndex, kTeamSlotGroupIndex, kSummonIndex);
                SummonSendEquipSlot(kSummonListTab, m_SelectFocus[0].SummonIndex, kSlotIndex, kTeamSlotGroupIndex, true);
            }
        }
        else
        {
            //슬롯이 비어있는 건지?
            if (!CheckSameSummonIsEquipSlot(m_SelectFocus[0].SummonSlotIndex, kSlotIndex, kTeamSlotGroupIndex))
            {
                //슬롯이 비어있으면 알아서 장착해줌
                m_SelectSummonIndex = m_SelectFocus[0].SummonIndex;
                SummonSendEquipSlot(kSummonListTab, m_SelectFocus[0].SummonIndex, kSlotIndex, kTeamSlotGroupIndex);
            }
            else
            {
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["IsEquipSummon"], CDataManager.m_LocalText["ok"]);
            }
        }
    }

    /// <summary>
    /// Team-tab rule for team slots: a dead summon, or a slot whose level is 0, cannot be picked.
    /// Other tabs accept every slot.
    /// </summary>
    bool ChaeckSummonTeamSlot(eOPTION kTabOption, NpcInfo.NpcProp kSummonProp, SummonSlotData kTeamSlotData)
    {
        if (kTabOption == eOPTION.TEAMMANAGEMENT)
        {
            //죽은 소환수이거나 슬롯 레벨이 0이면 셋팅하면 안됨
            if (kSummonProp.Summon_Check_Die || kTeamSlotData.m_SlotLavel == 0)
            {
                return false;
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// Clears the move flag and marks a group swap on NpcManager before requesting it.
    /// SetEquipSummon and RemoveSummon return early while the move flag is set, so clearing it
    /// first keeps them active.
    /// </summary>
    void SummonSlotSwapButton()
    {
        NpcManager.instance.m_TeamSummonSlotChange = false;
        NpcManager.instance.m_TeamSwap = true;

        NetworkManager.instance.networkSender.SendSwapPetSlotSetReq();
    }
    #endregion

    #region SelectFocus
    /// <summary>
    /// 선택 포커스가 비어있는지?
    /// </summary>
    bool IsSelectFocusEmpty(int kSelectFocusStep)
    {
        // An entry counts as empty only by its SummonSelectFocus flag. Its other fields are not
        // checked.
        if (!m_SelectFocus[kSelectFocusStep].SummonSelectFocus)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Turns the highlight of a list entry or team slot on or off and updates the selection entry.
    /// Turning it off always clears entry 0, whatever kSelectFocusStep says.
    /// </summary>
    public void SetSelectFocusActive(bool kActive, int kSelectFocusStep, eSUMMONLISTTAB kSummonListTab, int kSlotIndex, int kTeamSlotGroupIndex = -1, int kSummonIndex = -1)
    {
        switch (kSummonListTab)
        {
            case eSUMMONLISTTAB.SUMMONLISTBOOK:
                contents[kSlotIndex].SetSelectFocus(kActive);

                if (kActive)
                {
                    SettingSelectSummon(kSelectFocusStep, eSUMMONLISTTAB.SUMMONLISTBOOK, kSlotIndex, kTeamSlotGroupIndex, kSummonIndex);
                }
                else
                {
                    SelectFocusInit(0);
                }
                break;
            case eSUMMONLISTTAB.TEAMSLOTGROUP:                
                // Team slots are found by their shifted group key and their position in the group.
                m_dicTeamSlotGroup[kTeamSlotGroupIndex][kSlotIndex].SetSelectFocus(kActive);

                if (kActive)
                {
                    SettingSelectSummon(kSelectFocusStep, eSUMMONLISTTAB.TEAMSLOTGROUP, kSlotIndex, kTeamSlotGroupIndex, kSummonIndex);
                }
                else
                {
                    SelectFocusInit(0);
                }
                break;
        }
    }

    #endregion
    /// <summary>
    /// 해당 소환수가 이미 장착된 슬롯인지 체크해줌
    /// </summary>
    /// <param name="kSummonIndex"></param>
    /// <returns></returns>
    bool CheckSameSummonIsEquipSlot(int kSummonIndex, int kSlotIndex, int kTeamSlotGroupIndex)
    {
        // Returns true if any slot in any group holds kSummonIndex. Only kSummonIndex affects the
        // result. Passing -1 matches any empty slot and so returns true whenever one exists.
        PlayerInfo myInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];

        Dictionary<int, List<SummonSlotData>> kSummonSlotGroup = myInfo.m_SummonSlotGroup;

        int kTestSlotGroupIndex = 1;
        foreach (KeyValuePair<int, List<SummonSlotData>> summonEquipSlotGroup in kSummonSlotGroup)
        {
            for (int i = 0; i < summonEquipSlotGroup.Value.Count; ++i)
            {
                //이미 장착된 슬롯이라면 true
                if (summonEquipSlotGroup.Value[i].m_SlotSummonIndex == kSummonIndex)
                {
                    return true;
                }
            }

            kTestSlotGroupIndex++;
        }

        return false;
    }
    #endregion

    #region Behaviour

    /// <summary>
    /// Tap on a list-book entry. The selection is updated first. Then the current tab is redrawn
    /// for m_SelectSummonIndex with SummonSelect true, which lets SummonPopup clear the entry's
    /// new-acquire mark.
    /// </summary>
    void SetSummonListBook(eOPTION kTabOption, int kSummonIndex, bool SummonSelect = false)
    {
        NpcInfo.NpcProp kSummonProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];

        SummonSelectFocus(kTabOption, eSUMMONLISTTAB.SUMMONLISTBOOK, kSummonIndex, kSummonIndex);

        SetChangeTab(kTabOption, true);

        TutorialManager.instance.Check_CompleteSummonTutorial();
    }



    /// <summary>
    /// Tap on a team slot. Only the selection logic runs; the tab is not redrawn.
    /// </summary>
    void SetTeamSlotGroup(eOPTION kTabOption, int kTeamSlotGroupIndex, int kTeamSlotIndex, int kSummonIndex, bool SummonSelect = false)
    {
        SummonSelectFocus(kTabOption, eSUMMONLISTTAB.TEAMSLOTGROUP, kSummonIndex, kTeamSlotIndex, kTeamSlotGroupIndex);

        TutorialManager.instance.Check_CompleteSummonTutorial();
    }


    public enum eOPTION
    {
        DETAILINFO,
        ENCHANT,
        TEAMMANAGEMENT,
    }
    /// <summary>
    /// Current tab. Slot and list callbacks read it at tap time to decide which rules apply.
    /// </summary>
    eOPTION m_SelTabOption;

    GameObject m_goUITab;
    public UIToggle m_tgDetailInfoTab;
    public UIToggle m_tgEnchantTab;
    public UIToggle m_tgTeamManagement;

    bool m_TeamManagementTab;

    /// <summary>
    /// Shows the panels of the chosen tab for m_SelectSummonIndex (-1 falls back to summon 0) and
    /// updates the button bar.
    /// </summary>
    void SetChangeTab(eOPTION kTabOption, bool SummonSelect = false)
    {
        m_SelTabOption = kTabOption;

        // 슬롯 셀렉트 포커스로 소환수 정보를 얻음.
        int kSummonIndex = m_SelectSummonIndex;

        if (kSummonIndex == -1)
            kSummonIndex = 0;

        switch (kTabOption)
        {
            // Detail tab: header, preview and detail panel on, enchant and team panels off. A
            // team-slot selection from the team tab is dropped.
            case eOPTION.DETAILINFO:
                GameobjectSetActive(m_goUITab, true);
                GameobjectSetActive(m_TrDetail_Enchant_TabCommon.gameObject, true);                
                GameobjectSetActive(m_UiSummonCharacter, true);
                GameobjectSetActive(m_goSummonDetailPopup, true);
                m_UiEnchantTap.SetActiveEnchantTabActive(kSummonIndex, false);
                GameobjectSetActive(m_goTeamManagement, false);

                SetCommonInfo(kSummonIndex);
                SummonPopup(kSummonIndex, SummonSelect);
                SetChangeButton(kTabOption, kSummonIndex);
                CheckSelectFocusTabChange();
                break;
            // Enchant tab: header and enchant panel on, detail panel and preview off. A team-slot
            // selection is dropped here as well.
            case eOPTION.ENCHANT:
                GameobjectSetActive(m_goUITab, true);
                GameobjectSetActive(m_TrDetail_Enchant_TabCommon.gameObject, true);
                GameobjectSetActive(m_goSummonDetailPopup, false);
                GameobjectSetActive(m_UiSummonCharacter, false);

                GameobjectSetActive(m_goTeamManagement, false);

                SetCommonInfo(kSummonIndex);
                m_UiEnchantTap.SetActiveEnchantTabActive(kSummonIndex, true);
                SetChangeButton(kTabOption, kSummonIndex);

                CheckSelectFocusTabChange();
                break;
            // Team tab: the header, detail and preview are hidden, while the tab strip is left as
            // it is. The current selection is kept.
            case eOPTION.TEAMMANAGEMENT:
                GameobjectSetActive(m_TrDetail_Enchant_TabCommon.gameObject, false);
                GameobjectSetActive(m_goSummonDetailPopup, false);
                GameobjectSetActive(m_UiSummonCharacter, false);
                m_UiEnchantTap.SetActiveEnchantTabActive(kSummonIndex, false);

                GameobjectSetActive(m_goTeamManagement, true);

                SetTeamSlotGroupTab();
                SetChangeButton(kTabOption, kSummonIndex);
                break;
        }
    }


    /// <summary>
    /// Clears selection entry 0 if it came from a team slot, so a half-finished team move does not
    /// carry over into another tab. Each iteration tests entry 0, so the loop acts as one check.
    /// </summary>
    void CheckSelectFocusTabChange()
    {
        if (m_SelectFocus == null)
            return;

        for (int i = 0; i < m_SelectFocus.Count; i++)
        {
            if (m_SelectFocus[0].SummonListTab == eSUMMONLISTTAB.TEAMSLOTGROUP)
            {
                //오브젝트 셋팅
                SetSelectFocusActive(false, 0, m_SelectFocus[0].SummonListTab, m_SelectFocus[0].SummonSlotIndex, m_SelectFocus[0].SummonTeamSlotGroupIndex);
                return;
            }
        }
    }

    public GameObject m_goSummonDetailPopup;

    UI_SummonEnchantTab m_UiEnchantTap;
    public GameObject m_goEnchantTab;

    public GameObject m_goTeamManagement;

    void SetNowSelectContent(UI_Summon_Contents content)
    {
        // A null content keeps the previous one.
        if (content != null)
            m_NowSummonContent = content;
    }

    public UI_Summon_Contents m_NowSummonContent { get; private set; }
    /// <summary>
    /// Calls SetActive only when the state really changes.
    /// </summary>
    void GameobjectSetActive(GameObject kGameObject, bool kActive)
    {
        if (kGameObject.activeSelf != kActive)
            kGameObject.SetActive(kActive);
    }

    public UIButton m_backButton;

    /// <summary>
    /// Leaving the screen clears all new-acquire marks (and queues those summons in
    /// m_PutSummonGoldLvUp), shows the in-game summons and UI again, and recalculates the player's
    /// attack power.
    /// </summary>
    void BackButton()
    {
        Set_isNewAcquire();

        InGameManager.instance.SetHideSummon(false);
        InGameManager.instance.SetHideUI(true);
        PlayerManager.instance.SetPlayerAttackPower();
        m_bActive = false;
    }

    //Common
    Transform m_TrDetail_Enchant_TabCommon;

    UILabel m_lbSummonName;
    UILabel m_lbSummonEnchantLevel;
    GameObject m_GoSummonName_Line;
    GameObject m_GoSummonName_BackImg;

    #region DETAIL INFO
    //DETAIL INFO

    //경험치
    GameObject m_GoDetailTab_BackImg;
    GameObject m_GoDetailTab_BackBottomImg;

    UILabel m_lbSummonExpLavelTxt;
    UILabel m_lbSummonExpTxt;
    UISlider m_slExpGage;
    //능력치
    UILabel m_lbAttackTxt;
    UILabel m_lbAttackNum;

    UILabel m_lbDefenseTxt;
    UILabel m_lbDefenseNum;

    UILabel m_lbStrengthTxt;
    UILabel m_lbStrengthNum;

    UILabel m_kCriticalRateLabel;
    UILabel m_kCriticalPowerLabel;

    //GradeUp
    //기물 개수 설정
    UILabel m_lbGradePieceNum;
    UISlider m_slGradeGage;
    UISprite m_lbGradeSummonIcon;
    //기물 레벨업 효과
    List<UILabel> m_lbGradeProperty;
    List<UISprite> m_spGradeStar;
    UILabel m_lbGrade;

    List<TweenScale> m_twGradeStar;
    List<TweenRotation> m_twRGradeStar;

    //스킬
    UILabel m_lbSkillTxt;
    GameObject m_GoSkillIcon;
    UISprite m_spSkillIcon;
    #endregion

    /// <summary>
    /// Fills the detail panel for one summon. Experience, grade pieces, icon, stats and grade texts
    /// are set, the preview model is replaced and the skill icons are refreshed. -1 does nothing.
    /// </summary>
    void SummonPopup(int k_SummonIndex, bool Select)
    {
        if (k_SummonIndex == -1)
            return;
        m_SelectSummonIndex = k_SummonIndex;

        if (!m_goSummonDetailPopup.activeSelf)
            m_goSummonDetailPopup.SetActive(true);

        //레벨 정보 구해옴.
        SetExpLevel(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex]);


        SetGradeUpPiece(m_SelectSummonIndex);

        //아이콘 설정.
        m_lbGradeSummonIcon.spriteName = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_IconPathName;

        //Ability
        GradeAbility(m_SelectSummonIndex);
        GradeInfo(m_SelectSummonIndex);

        //3D 모델
        RemoveSummonPrefab();
        string kPath = null;

        // The model path is the model list entry's folder and prefab name, joined with "/".
        // LoadPlayerSummonPrefabObj appends "_PET".
        kPath = NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Data_route + "/" + NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Prefabs_Name;

        LoadPlayerSummonPrefabObj(kPath, NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex], NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex]);

        // Only a tap by the player (Select true) on a newly acquired summon clears its new mark in
        // the list entry, the summon list and the prop, and queues it for the gold level-up send.
        if (Select && NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_Check_isAcquire)
        {
            contents[m_SelectSummonIndex].is_NewAcquire(false);
            NpcManager.instance.m_PlayerSummonList[m_SelectSummonIndex].isAcquire =
            NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_Check_isAcquire = false;

            PutSummonGoldLvUp(m_SelectSummonIndex);
        }

        SetSummonSkill(m_SelectSummonIndex);
    }

    void SetTeamSlotGroupTab()
    {
    }
    #region 등급 & 경험치
    /// <summary>
    /// 등급 & 경험치 셋팅 함수
    /// </summary>
    void SetExpLevel(NpcInfo.NpcProp nProp)
    {
        // The gauge ratio is current experience over the level's maximum. The text shows it times
        // 100 with two decimals, e.g. a ratio of 0.25 reads "25.00". The slider gets the raw
        // ratio.
        double kMaterialPercent = nProp.SummonExp / nProp.SummonLevelMaxExp;

        string kSummonExp = UI_Menu.NumToUnitStr(nProp.SummonExp);
        string kSummonLevelMaxExp = UI_Menu.NumToUnitStr(nProp.SummonLevelMaxExp);
        string kPercent = string.Format("{0:f2}", kMaterialPercent * 100);

        // A summon that was not acquired shows a blank level, zero values and an empty gauge.
        if (!nProp.Summon_Check_Acquire)
        {
            m_lbSummonExpLavelTxt.text = string.Format("{0} {1}", CDataManager.m_LocalText["level_short"], string.Empty);
            m_lbSummonExpTxt.text = string.Format("{0} / {1} ({2}%)", "0", "0", "0");
            m_slExpGage.value = 0;
        }
        else
        {
            m_lbSummonExpLavelTxt.text = string.Format("{0} {1}", CDataManager.m_LocalText["level_short"], nProp.SummonExpLevel);
            m_lbSummonExpTxt.text = string.Format("{0} / {1} ({2}%)", kSummonExp, kSummonLevelMaxExp, kPercent);
            m_slExpGage.value = (float)kMaterialPercent;
        }
    }


    /// <summary>
    /// 경험치에 따른 Grade Up 가능한 Summon Icon Indicate한 개수 비교 및 총 수량 검색.해서 ACTIVE OR DEACTIVE
    /// </summary>
    public void SetContent_GradeNoti()
    {
        // Turns on the grade-up badge of each list entry whose acquired summon has enough pieces
        // for the next grade. Five-star summons are skipped. This method only turns badges on;
        // SetGradeActiveButton turns them off.
        int kNextGrade_PieceCount;
        int kSummonIndex;
        NpcInfo.NpcProp m_kProp;

        for (int i = 0; i < contents.Count; ++i)
        {
            kSummonIndex = contents[i].m_nContentIndex;            
            m_kProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];

            kNextGrade_PieceCount = NpcManager.instance.NextGradePieceCount(m_kProp);

            // Acquire = true면 진행하고, false면 그냥 넘어감.
            if (m_kProp.Summon_Check_Acquire)
            {                
                //필요 조각 개수 비교하고,
                if (m_kProp.Summon_nCount >= kNextGrade_PieceCount)
                {
                    // 5성이면 제외.
                    if (m_kProp.Grade == (int)eGRADE.eFIVE_STAR)
                        continue;

                    //indicator On 처리
                    contents[i].SetGradeUpNoti(true);
                }
            }
        }
    }


    /// <summary>
    /// Five stars or more shows a full gauge and the "Max" text. Otherwise it shows owned over
    /// needed pieces, e.g. 3 of 10 gives "3 / 10" and a gauge of 0.3.
    /// </summary>
    void SetGradeUpPiece(int k_SummonIndex)
    {
        if (NpcManager.instance.m_PlayerSummonProp[k_SummonIndex].Grade >= (int)eGRADE.eFIVE_STAR)
        {
            m_slGradeGage.value = 1;
            m_lbGradePieceNum.text = string.Format("{0}", CDataManager.m_LocalText["Max"]);
        }
        else
        {            
            // Refreshes the cached requirement first, because both the gauge and the label below
            // read m_NextGrade_PieceCount.
            Update_NextGradePiceCount(NpcManager.instance.m_PlayerSummonProp[k_SummonIndex]);

            SetGradeGage(k_SummonIndex, m_NextGrade_PieceCount);

            m_lbGradePieceNum.text = string.Format("{0} / {1}",
            NpcManager.instance.m_PlayerSummonProp[k_SummonIndex].Summon_nCount, m_NextGrade_PieceCount);
        }
    }

    /// <summary>
    /// 조각개수 계산
    /// </summary>
    /// <param name="NextGrade_PieceCount"></param>
    void SetGradeGage(int kSummonIndex, int NextGrade_PieceCount)
    {
        // A requirement met or exceeded gives a full gauge. This branch also catches a requirement
        // of 0 before the division below.
        if (NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_nCount >= NextGrade_PieceCount)
        {
            m_slGradeGage.value = 1;
        }
        else
        {
            // Float division: 1.0f / 10 * 3 gives 0.3 for 3 of 10 pieces.
            m_slGradeGage.value = 1.0f / NextGrade_PieceCount * (NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_nCount);
        }
    }

    public void Update_NextGradePiceCount(NpcInfo.NpcProp tmpProp)
    {
        m_NextGrade_PieceCount = NpcManager.instance.NextGradePieceCount(tmpProp);
    }

    #endregion

    /// <summary>
    /// Shows each stat as the prop's base value combined with the summon's ability bonuses from the
    /// player's summon abilities.
    /// </summary>
    void GradeAbility(int nSelectSummonIndex)
    {
        NpcInfo.NpcProp summonProp = NpcManager.instance.m_PlayerSummonProp[nSelectSummonIndex];

        ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();
        SummonAbility summonAbility = summonAbilitys.GetSummonAbility(nSelectSummonIndex);
        SummonAbilityData summonAbilityData = summonAbility.GetDirectAbillityData();

        m_lbAttackNum.text = GetStatusText(summonProp.Npc_AttackValue, summonAbilityData.TotalPhysicalAttackRatio);
        m_lbDefenseNum.text = GetStatusText(summonProp.Npc_DefenseValue, summonAbilityData.TotalDefense);
        // HP is passed a bonus of 0, so it is always shown as the plain floored value.
        m_lbStrengthNum.text = GetStatusText(summonProp.Npc_HPValue, 0);
        m_kCriticalRateLabel.text = GetStatusText(summonProp.Critical_Rate, summonAbilityData.TotalCriticalRate, true);
        m_kCriticalPowerLabel.text = GetStatusText(summonProp.Critical_Power, summonAbilityData.TotalCriticalPower, true);
    }
    
    /// <summary>
    /// Formats a stat for display. Bonus 0 shows just the floored base. With bAdd the bonus is
    /// added to the base, otherwise it scales the base by percent. Either way the text ends with
    /// the bonus followed by "%".
    /// </summary>
    string GetStatusText(float fSummonValue, float fAbillityValue, bool bAdd = false)
    {
        float fFlooredValue = Mathf.Floor(fSummonValue);       
        double kUnitChange = fFlooredValue;
        string kSummonValueText = string.Empty;
        string SummonValueText = string.Empty;
        

        // 어빌리티가 0이면
        if (fAbillityValue == 0)
        {
            fFlooredValue = Mathf.Floor(fSummonValue);
            SummonValueText = UI_Menu.NumToUnitStr(fFlooredValue);
        }else
        {
            if(bAdd)
            {
                // Additive case, used for the critical stats: base 5 with bonus 10 gives 15, shown
                // as NumToUnitStr(15) followed by " (+10%)".
                fFlooredValue = Mathf.Floor(fSummonValue + fAbillityValue);
            }
            else
            {
                // Percent case: base 200 with bonus 50 gives floor(200 * 1.5) = 300, shown as
                // NumToUnitStr(300) followed by " (+50%)".
                fFlooredValue = Mathf.Floor(fSummonValue * (1 + (fAbillityValue * 0.01f)));
            }
            
            kSummonValueText = UI_Menu.NumToUnitStr(fFlooredValue);
            SummonValueText = string.Format("{0} (+{1}%)", kSummonValueText, fAbillityValue);
        }

        return SummonValueText;
    }


    void GradeInfo(int kSummonIndex)
    {
        switch (NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Grade)
        {
            case (int)eGRADE.eONE_STAR:
                m_lbGradeProperty[0].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[1].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[2].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);
                break;
            case (int)eGRADE.eTWO_STAR:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[2].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);
                break;
            case (int)eGRADE.eTHREE_STAR:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[2].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);
                break;
            case (int)eGRADE.eFOUR_STAR:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[2].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);
                break;
            case (int)eGRADE.eFIVE_STAR:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[2].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[3].color = new Color(0.85f, 1f, 0.45f);
                break;
        }
        // The texts are always refreshed, whatever the grade.
        m_lbGradeProperty[0].text = NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_TwoStartHis;
        m_lbGradeProperty[1].text = NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_ThreeStartHis;
        m_lbGradeProperty[2].text = NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_FourStartHis;
        m_lbGradeProperty[3].text = NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_FiveStartHis;
    }

    #region SetActive
    /// <summary>
    /// Shows or hides star nIndex and plays its scale and rotation tweens when asked or when the
    /// summon is newly acquired. Both completion callbacks reset the star's scale to one.
    /// </summary>
    void SetActiveStarIcon(NpcInfo.NpcProp nProp, bool nTweenStart, bool nActive, int nIndex)
    {
        bool isStart = nTweenStart;

        if (nProp.Summon_Check_isAcquire)
        {
            isStart = true;
        }

        m_spGradeStar[nIndex].gameObject.SetActive(nActive);

        if (isStart == true)
        {
            UI_Menu.PlayTweenScale(m_twGradeStar[nIndex], delegate ()
            {
                m_twGradeStar[nIndex].transform.localScale = Vector3.one;
            });


            UI_Menu.PlayTweenRotation(m_twRGradeStar[nIndex], delegate ()
            {
                m_twRGradeStar[nIndex].transform.localScale = Vector3.one;
            });

        }
    }
    #endregion

    #region Skill Info
    // 소환수 스킬 세팅
    public List<int> NewPatternSkillSetting(NpcInfo.NpcProp kSummonProp)
    {
        // Returns the summon's skill ids. If the first pattern entry is 0, a new list copied from
        // Npc_skill_Id is returned. Otherwise the prop's own m_NewPatternSkillId list instance is
        // returned, so changing the result changes the prop.
        int nNpcSkillCount = 0;

        List<int> kNewPatternSkillId = new List<int>();
        if (kSummonProp.m_PatternList[0] == 0)
        {
            nNpcSkillCount = kSummonProp.Npc_skill_Id.Length;

            for (int i = 0; i < kSummonProp.Npc_skill_Id.Length; i++)
            {
                kNewPatternSkillId.Add(kSummonProp.Npc_skill_Id[i]);
            }
        }
        else
        {
            kNewPatternSkillId = kSummonProp.m_NewPatternSkillId;
        }

        return kNewPatternSkillId;
    }
    
    /// <summary>
    /// Fills the skill icons from the summon's skill ids, at most m_goSkillIcon.Length of them.
    /// Skipped ids leave no gap, because kSkillIconIndex only advances for filled icons, and the
    /// remaining icons are hidden at the end.
    /// </summary>
    void SetSummonSkill(int k_SummonIndex)
    {
        int kSkillIconIndex = 0;

        SetButton(m_GoSkillIcon, true);

        List<int> skillIds = new List<int>();
        skillIds = NewPatternSkillSetting(NpcManager.instance.m_PlayerSummonProp[k_SummonIndex]);

        for (int i = 0; i < m_goSkillIcon.Length; i++)
        {
            if (i < skillIds.Count)
            {
                string skillIdText = skillIds[i].ToString();
                int kStringLength = skillIdText.Length;

                // Ids whose decimal text starts with "9" get no icon. Example: ids 1001, 9001,
                // 1002 fill icons 0 and 1 and hide icons 2 to 4.
                if (skillIdText.StartsWith("9"))
                {
                    continue;
                }

                // Looks up the icon through the skill code dictionary, then the skill table's icon
                // code. Code 0 means no icon, and the skill is skipped.
                int kIconCode = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(SkillDataManager.instance.m_SkillCodeDic[skillIds[i]]);
                if (kIconCode == 0)
                {
                    continue;
                }

                // The icon code is mapped to a row of the icon list, which gives the sprite and
                // atlas names.
                int kGlobalIndex = CDataManager.dyIconListSequenceIndex[(uint)kIconCode];

                string kIconName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(kGlobalIndex);
                string kAtlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(kGlobalIndex);
                string kSkillExplanation = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(SkillDataManager.instance.m_SkillCodeDic[skillIds[i]]);

                m_uiSummonSkillIconList[kSkillIconIndex].Set_btSkillIconInit(skillIds[i], kAtlasName, kIconName, kSkillExplanation);

                if (!m_uiSummonSkillIconList[kSkillIconIndex].go_SkillIcon.activeSelf)
                {
                    m_uiSummonSkillIconList[kSkillIconIndex].go_SkillIcon.SetActive(true);
                }

                // A press on the icon opens the tip popup through PressSkillIcon, and releasing it
                // closes the popup.
                UIEventListener.Get(m_uiSummonSkillIconList[kSkillIconIndex].go_SkillIcon).onPress += PressSkillIcon;
                kSkillIconIndex++;
            }
        }

        for (int i = kSkillIconIndex; i < m_goSkillIcon.Length; i++)
        {
            m_uiSummonSkillIconList[i].go_SkillIcon.SetActive(false);
        }
    }

    // 스킬아이콘 설명 출력.
    void SetSummonSkillInfoPopup(string skillExplanationStr)
    {
        // Shows the skill description in the tip popup.
        PopupManager.instance.ShowTipPopup(skillExplanationStr);
    }

    //소환수 죽었을때 팝업창 세팅해줌.
    public void SummonPopupRefresh(int kSummonIndex)
    {
        // 소환수 죽음 여부
        contents[kSummonIndex].SetDie(NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_Check_Die);

        // 어빌리티 셋팅
        GradeAbility(m_SelectSummonIndex);

        // 버튼 설정
        SetGradeActiveButton(kSummonIndex);

        // The die state comes from kSummonIndex, while the abilities and grade texts are redrawn
        // for m_SelectSummonIndex.
        GradeInfo(m_SelectSummonIndex);
    }

    // InGame에서 DIE패킷이 왔을 떄.
    public void SetDieInit(int kSummonIndex, int kSlotGroupIndex, int kSlotIndex)
    {
        // Clears the dead mark on the list entry and on the team slot given by group key and slot
        // position.
        contents[kSummonIndex].SetDie(false);
        m_dicTeamSlotGroup[kSlotGroupIndex][kSlotIndex].SetDie(false);
    }
    #endregion

    #region On/Off Button
    /// <summary>
    /// Does nothing for a null object and calls SetActive only on a real change.
    /// </summary>
    public void SetButton(GameObject go, bool Active)
    {
        if (go == null)
            return;

        if (go.activeSelf != Active)
        {
            go.SetActive(Active);
            return;
        }
    }
    /// <summary>
    /// Each tab first hides the buttons of the other tabs and then shows its own, so no button set
    /// stays visible across tabs.
    /// </summary>
    void SetChangeButton(eOPTION kTabOption, int kSummonIndex, bool SummonSelect = false)
    {
        switch (kTabOption)
        {
            case eOPTION.DETAILINFO:
                DeActiveEnchantEabButton();
                DeActivetManagementButton();

                SetDetailInfoButton(kSummonIndex);                
                break;
            case eOPTION.ENCHANT:
                OffDetailButton();
                DeActivetManagementButton();

                SetSummonEnchantTabButton(kSummonIndex);                
                break;
            case eOPTION.TEAMMANAGEMENT:
                DeActiveEnchantEabButton();
                OffDetailButton();
                
                SetManagementButton();                
                break;
        }
    }

    /// <summary>
    /// Detail tab buttons: grade-up and shop are shown, and the grade-up state follows the summon's
    /// pieces and grade.
    /// </summary>
    void SetDetailInfoButton(int kSummonIndex)
    {
        SetButton(m_goGradeLevelUp, true);

        SetSummonShop_Active(true);

        SetGradeActiveButton(kSummonIndex);
    }

    //진화 버튼
    UIButton m_btGradeLevelUp;
    GameObject m_btGradeLevelUp_Block;
    UILabel m_lbGradeLevelUp;

    GameObject m_btGradeUp_fx;
    /// <summary>
    /// Hides the grade-up group and the skill icons, which only the detail tab uses.
    /// </summary>
    void OffDetailButton()
    {
        SetButton(m_goGradeLevelUp, false);

        SetButton(m_GoSkillIcon, false);
    }


    GameObject m_goGradeLevelUp;

    //강화 버튼

    UIButton m_btEnchantUp;
    GameObject m_goEnchantUp;
    GameObject m_btEnchantUp_Block;
    GameObject m_btEnchant_fx;
    //소환수 관리 버튼

    public void SetSlaveSlotLevelUp(int kSlotIndex)
    {
        // kSlotIndex is the sub-slot button index from 0 to 2. The unlock check itself is done in
        // NpcManager.CheckLockOpen.
        NpcManager.instance.CheckLockOpen(kSlotIndex);
    }

    #region EnchantUp
    void DeActiveEnchantEabButton()
    {
        SetButton(m_goEnchantUp, false);
    }
    /// <summary>
    /// When the enchant tab reports that enchanting is possible, the block overlay is hidden and
    /// the effect shown. Otherwise the block overlay is shown and the effect hidden.
    /// </summary>
    void SetSummonEnchantTabButton(int kSummonIndex)
    {
        SetSummonShop_Active(true);
        SetButton(m_goEnchantUp, true);

        if (m_UiEnchantTap.IsEnchantUpButtonOn(kSummonIndex))
        {
            SetButton(m_btEnchantUp_Block, false);
            SetButton(m_btEnchant_fx, true);            
        }
        else
        {
            SetButton(m_btEnchantUp_Block, true);
            SetButton(m_btEnchant_fx, false);
        }
    }
    #endregion
    #region TeamManaggement
    //소환수 슬롯 스왑 버튼
    UIButton m_btSlotSwapButton;
    GameObject m_spSwapButtonBlock;
    TweenRotation m_twSwapRotation;

    public GameObject m_goManagementSlaveSlot;
    public List<UIButton> m_btSlaveSlotLevelUpButton;
    public List<GameObject> m_goSlaveSlotLevelUp_Block;
    public List<GameObject> m_goSlaveSlotLevelUp_fx;
    public List<UILabel> m_lbSlaveSlotLevelUp;

    /// <summary>
    /// Two-entry selection state shared by the tap handlers, SlotChange and
    /// SlotChangeSelectFocusInit. Entry 0 is the first pick and entry 1 the target of a move.
    /// </summary>
    public List<SelectFocus> m_SelectFocus;

    /// <summary>
    /// Team tab buttons: the shop is hidden, swap and sub-slot buttons are shown, and their enabled
    /// look is refreshed.
    /// </summary>
    void SetManagementButton()
    {
        SetSummonShop_Active(false);

        SetButton(m_btSlotSwapButton.gameObject, true);
        SetButton(m_goManagementSlaveSlot, true);        

        // 스왑버튼            
        SetTeamSwapBlock();

        // 슬롯 레벨업 버튼
        SetTeamSlaveSlotLevelUpButton();
    }

    void DeActivetManagementButton()
    {
        SetButton(m_btSlotSwapButton.gameObject, false);
        SetButton(m_goManagementSlaveSlot, false);
    }

    /// <summary>
    /// When NpcManager.CheckSwapBlock returns false, the swap button gets its block overlay and its
    /// rotation tween stops. When it returns true, the tween runs and the overlay is hidden.
    /// </summary>
    public void SetTeamSwapBlock()
    {
        if (!NpcManager.instance.CheckSwapBlock())
        {
            m_twSwapRotation.enabled = false;
            SetButton(m_spSwapButtonBlock, true);            
        }
        else
        {
            m_twSwapRotation.enabled = true;
            SetButton(m_spSwapButtonBlock, false);
        }
    }

    /// <summary>
    /// Applies NpcManager.CheckSlaveSlotLevelUp to each of the three sub-slot buttons. Allowed
    /// buttons show the effect; the others are covered by the block overlay.
    /// </summary>
    public void SetTeamSlaveSlotLevelUpButton()
    {        
       for (int i = 0, MAX = (int)eSLAVESLOTMAX.TEAMMANAGEMENT + 1; i < MAX; i++)
       {
            if (NpcManager.instance.CheckSlaveSlotLevelUp(i))
            {
                SetButton(m_goSlaveSlotLevelUp_fx[i], true);
                SetButton(m_goSlaveSlotLevelUp_Block[i], false);               
            }
            else
            {
                SetButton(m_goSlaveSlotLevelUp_fx[i], false);
                SetButton(m_goSlaveSlotLevelUp_Block[i], true);
            }
        }
    }
    #endregion

    #region Summon Shop Button
    UIButton m_btSummonShop;
    GameObject m_goSummonShop;
    UILabel m_lbSummonShopTxt;

    void SetSummonShop_Active(bool kActiveBuuton)
    {
        if (!kActiveBuuton)
        {
            SetButton(m_goSummonShop.gameObject, false);
        }
        else
        {
            SetButton(m_goSummonShop.gameObject, true);
        }
    }
    #endregion
    #endregion
    #endregion

    #region SetActiveButton
    /// <summary>
    /// Sets the grade-up button for one summon. Not acquired, five stars, or too few pieces all
    /// block the button and clear the list entry's badge. Only an acquired summon below five stars
    /// with enough pieces gets the open button with its effect, e.g. 12 pieces of 10 needed.
    /// </summary>
    void SetGradeActiveButton(int kSummonIndex)
    {
        NpcInfo.NpcProp m_kProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];

        SetButton(m_btGradeLevelUp.gameObject, true);

        //소환수 획득 했으면, 
        if (m_kProp.Summon_Check_Acquire)
        {
            //5성이면 진화 버튼 막는다.  
            if (m_kProp.Grade >= (int)eGRADE.eFIVE_STAR)
            {
                SetButton(m_btGradeLevelUp_Block, true);
                SetButton(m_btGradeUp_fx, false);

                contents[kSummonIndex].SetGradeUpNoti(false);

                return;
            }

            // Refreshes the cached requirement before comparing it with the owned pieces.
            Update_NextGradePiceCount(m_kProp);

            if (m_kProp.Summon_nCount >= m_NextGrade_PieceCount)
            {
                SetButton(m_btGradeLevelUp_Block, false);
                SetButton(m_btGradeUp_fx, true);
            }
            else
            {
                SetButton(m_btGradeLevelUp_Block, true);
                SetButton(m_btGradeUp_fx, false);

                contents[kSummonIndex].SetGradeUpNoti(false);
            }
        }
        else
        {
            SetButton(m_btGradeLevelUp_Block, true);
            SetButton(m_btGradeUp_fx, false);

            contents[kSummonIndex].SetGradeUpNoti(false);
        }
    }
    #endregion


    #region SummonSlotHide
    /// <summary>
    /// Returns the summon index of the first occupied slot in the dictionary's enumeration order,
    /// or -1 when every slot is empty.
    /// </summary>
    int FindFirstEquipSummonIndex(Dictionary<int, List<SummonSlotData>> h_SummonslotGroup)
    {
        int Index = -1;
        foreach (KeyValuePair<int, List<SummonSlotData>> summonEquipSlotGroup in h_SummonslotGroup)
        {
                for (int i = 0; i < summonEquipSlotGroup.Value.Count;++i)
                {
                    if(summonEquipSlotGroup.Value[i].m_SlotSummonIndex != -1)
                    {
                        Index = summonEquipSlotGroup.Value[i].m_SlotSummonIndex;
                        return Index;
                    }
               }
        }
        return Index;
    }

    /// <summary>
    /// Opening shows the first equipped summon (summon 0 if none is equipped) on the chosen tab and
    /// syncs the toggle. Closing stops the preview coroutine, hides the detail panel and closes any
    /// tip popup.
    /// </summary>
    public void SetHideSummoninfo(bool bActive, eOPTION k_SelectTabOption)
    {
        int kSummonIndex = -1;

        PlayerInfo m_MyInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];

        Dictionary<int, List<SummonSlotData>> kSummonSlotGroup = m_MyInfo.m_SummonSlotGroup;

        if (bActive)
        {
            kSummonIndex = FindFirstEquipSummonIndex(kSummonSlotGroup);
            if(kSummonIndex == -1)
            {
                m_SelectSummonIndex = 0;
                SetChangeTab(k_SelectTabOption);
            }
            else
            {
                m_SelectSummonIndex = kSummonIndex;
                SetChangeTab(k_SelectTabOption);
            }
            SetChangeToggleTab(k_SelectTabOption);    
        }
        else
        {
            NpcManager.instance.PetMenuStopCoroutine();
            m_goSummonDetailPopup.SetActive(bActive);
            PopupManager.instance.TipPopupClose();
        }
    }
    #endregion

    #region Shop 테스트용.
    /// <summary>
    /// Marks newly acquired summons in the list book with the new mark and effect and refreshes
    /// their stars. Every acquired summon loses the dark "not acquired" backdrop.
    /// </summary>
    public void SetShow_SummonBook_Sp()
    {
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; i++)
        {
            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire)
            {
                // 획득하면 => New 마크 & 획득 이펙트
                contents[i].m_spSummonAcquire.gameObject.SetActive(true);
                contents[i].m_spSummonAcquireFx.gameObject.SetActive(true);
                contents[i].m_spSummonBackAcquireOff.gameObject.SetActive(false);                

                contents[i].Update_SetGradeStart(NpcManager.instance.m_PlayerSummonProp[i]);
            }

            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_Acquire)
            {
                contents[i].m_spSummonBackAcquireOff.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Etc
    /// <summary>
    /// Matches the pressed object to a skill icon by GameObject name. A press shows that icon's
    /// description and a release closes the tip.
    /// </summary>
    void PressSkillIcon(GameObject _obj, bool isPressed)
    {
        if (isPressed)
        {
            for (int i = 0; i < m_uiSummonSkillIconList.Count; i++)
            {
                if (_obj.name.Equals(m_uiSummonSkillIconList[i].go_SkillIcon.name))
                {
                    PopupManager.instance.ShowTipPopup(m_uiSummonSkillIconList[i].m_skillExplanation);
                }
            }
        }
        else
        {
            PopupManager.instance.TipPopupClose();
        }
    }
    void SetEnchantUpPrice()
    {
    }
    void ClickGradeLevelUp()
    {
        PutGradeLevelUp();
    }
    #endregion

    #region SCENE CHANGE - Grade Up
    /// <summary>
    /// Returns without sending while SceneManager reports an Indicator component. Otherwise it
    /// sends a grade-up request for the selected summon.
    /// </summary>
    void PutGradeLevelUp()
    {
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) != null)
            return;
        blame_messages.PetInfo kSenderPets = NetworkManager.instance.networkSender.GetMyPetInfoLevelUpForSending(m_SelectSummonIndex);
        NetworkManager.instance.networkSender.SendPetGradeUpReq(kSenderPets);
    }

    /// <summary>
    /// Server answer to a grade-up. The returned pet fields are copied into the summon list entry
    /// at cont_index. SetGradeUp then copies level, grade and piece count into the prop and
    /// refreshes everything.
    /// </summary>
    public void ConfirmGradelUp(blame_messages.PetInfo mypets)
    {
        int kSummonIndex = (int)mypets.cont_index;


        NpcManager.instance.m_PlayerSummonList[kSummonIndex].ExpLevel = (int)mypets.exp_level;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Exp = (int)mypets.exp;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].EnchantLevel = (int)mypets.enchant_level;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Grade = (int)mypets.grade;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Equip = mypets.is_equip;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].EquipIdx = (int)mypets.equip_index;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Acquire = mypets.acquire;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].isAcquire = mypets.is_acquire;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Die = mypets.is_die;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].nCount = (int)mypets.count;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].nContentIndex = (int)mypets.cont_index;

        SetGradeUp(kSummonIndex);
    }

    /// <summary>
    /// Fills the shared header. The name comes from the list entry, and the enchant level label is
    /// placed right after the name: a name at x = 10 with width 120 puts the level at x = 130. The
    /// stars follow m_SelectSummonIndex.
    /// </summary>
    public void SetCommonInfo(int kSummonIndex)
    {
        NpcInfo.NpcProp kProp = null;
        kProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];


        Vector3 kEnchantLevelPosition = new Vector3();

         setGradeStar(m_SelectSummonIndex);


        m_lbSummonName.text = contents[kSummonIndex].m_lbSummonName;
        m_lbSummonEnchantLevel.text = string.Format("  {0} {1}", CDataManager.m_LocalText["Plus"], kProp.Summon_EnchantLevel);
        //SummonNameLine : 이름 Width 값 가져옴.            
        kEnchantLevelPosition = m_lbSummonName.transform.localPosition;
        kEnchantLevelPosition.x += m_lbSummonName.width;
        m_lbSummonEnchantLevel.transform.localPosition = kEnchantLevelPosition;
    }

    /// <summary>
    /// Star i (0 to 4) is lit when the summon is acquired and its grade is at least i + 1, so a
    /// three-star summon lights stars 0 to 2. The header and the list entry get the same stars.
    /// </summary>
    void setGradeStar(int SummonIndex)
    {
        for (int i = 0; i < 5; i++)
        {

            if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_Check_Acquire)
            {
                if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Grade >= i + 1)
                {
                    SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[SummonIndex], false, true, i);

                    contents[SummonIndex].m_spGradeStar[i].gameObject.SetActive(true);
                }
                else
                {
                    SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[SummonIndex], false, false, i);

                    contents[SummonIndex].m_spGradeStar[i].gameObject.SetActive(false);
                }
            }
            else
            {
                // 비활성화.

                SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[SummonIndex], false, false, i);

                contents[SummonIndex].m_spGradeStar[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Grode Up Tween
    /// </summary>
    void SetGradeUp(int SummonIndex)
    {
        //1.소환수 개체 레벨,등급 상승 
        //2.클라이언트 기물 값 초기화     
        NpcManager.instance.m_PlayerSummonProp[SummonIndex].SummonExpLevel = (uint)NpcManager.instance.m_PlayerSummonList[SummonIndex].ExpLevel;
        // Copies the confirmed level, grade and piece count from the summon list into the prop.
        // All later steps read the prop, so this must run first.
        NpcManager.instance.m_PlayerSummonProp[SummonIndex].Grade = NpcManager.instance.m_PlayerSummonList[SummonIndex].Grade;
        NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_nCount = NpcManager.instance.m_PlayerSummonList[SummonIndex].nCount;

        NpcManager.instance.Set_SummonExpAbility(NpcManager.instance.m_PlayerSummonProp[SummonIndex]);

        NpcInfo.NpcProp summonProp = NpcManager.instance.m_PlayerSummonProp[SummonIndex];

        // Rebuilds the link-skill data: it is reset, each link skill type is applied in turn, and
        // the result is sorted.
        SummonAbilityLinkSkill.ResetSummonAbillityLinkSkill(summonProp);
        for (int i=0; i< (int)eSUMMON_LINK_SKILL_TYPE.LINK_SKILL_MAX; ++i)
        {
            SummonAbilityLinkSkill.SetSummonAbilityLinkSkill(summonProp, null, i);
        }
        SummonAbilityLinkSkill.SummonAbilityLinkSkillLevelSorting(summonProp);

        // 별 아이콘
        SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex], true, true,
            NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Grade - 1);

        for (int i = 0; i < NpcManager.instance.m_PlayerSummonObjs.Count; i++)
        {
            // Finds the live summon object with the same content index as the upgraded prop. Its
            // damage data, grade abilities, pattern skills and attack infos are rebuilt, and the
            // loop stops at the first match.
            if (NpcManager.instance.m_PlayerSummonObjs[i].m_CharAi.GetNpcProp().Summon_nContentIndex == NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_nContentIndex)
            {
                NpcManager.instance.m_PlayerSummonObjs[i].damageCalculationData.SetCharacterLevelAbility(null, NpcManager.instance.m_PlayerSummonObjs[i].m_CharAi.GetNpcProp());

                NpcManager.instance.m_PlayerSummonObjs[i].damageCalculationData.SetLevelUpAbilityVelue();

                ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();
                summonAbilitys.SummonGradeUp(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex],
                   NpcManager.instance.m_PlayerSummonObjs[i].damageCalculationData);

                SummonManager.instance.LoadHeroNewPatternSkillIdDataLode(summonProp);

                EffectSkillManager a_EffectSkillManager = NpcManager.instance.m_PlayerSummonObjs[i].m_MyObj.gameObject.GetComponent<EffectSkillManager>();
                // Attack infos are cleared before InitAttackInfo_Summon rebuilds them, so the old
                // skill set is not kept alongside the new one.
                NpcManager.instance.m_PlayerSummonObjs[i].m_AttackInfos.Clear();
                NpcManager.instance.m_PlayerSummonObjs[i].InitAttackInfo_Summon(ref a_EffectSkillManager);
                SetSummonSkill(SummonIndex);
                break;
            }
        }

        contents[SummonIndex].Update_SetGradeStart(NpcManager.instance.m_PlayerSummonProp[SummonIndex]);
        //기물 조각 수 리프레쉬
        SetGradeUpPiece(SummonIndex);

        SummonPopupRefresh(SummonIndex);

        // If the summon sits in a team slot, that slot's stars are refreshed as well.
        CheckTeamSlotGradeUpRefresh(summonProp);
    }

    void SetGradeUpSkillLode(NpcInfo.NpcProp a_SummonProp, CharacterBase a_CharacterBase)
    {
        if (a_SummonProp.Grade == (int)eGRADE.eFIVE_STAR)
        {
            // Only a five-star summon reloads its grade-up skills.
            a_CharacterBase.SetGradeUpSkillLode();
        }
    }
    #endregion

    #region Enchant Up
    void ClickEnchantUp()
    {
        // Same Indicator guard as PutGradeLevelUp before an enchant request is sent.
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) != null)
            return;
        SenderNet_Enchant(m_SelectSummonIndex);
    }
    void SenderNet_Enchant(int kSummonIndex)
    {
        NetworkManager.instance.networkSender.SendPetEnchantLevelUpReq(kSummonIndex);
    }

    /// <summary>
    /// Server answer to an enchant. The returned fields are copied into the summon list, and the
    /// new enchant level into the prop, before summonEnchantUp redraws.
    /// </summary>
    public void ConfirmEnchantUp(blame_messages.PetInfo mypets)
    {
        int kSummonIndex = (int)mypets.cont_index;
        //서버에서 받아온 소환수 리스트
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Grade = (int)mypets.grade;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].EnchantLevel = (int)mypets.enchant_level;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Equip = mypets.is_equip;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].EquipIdx = (int)mypets.equip_index;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Acquire = mypets.acquire;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].isAcquire = mypets.is_acquire;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].Die = mypets.is_die;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].nCount = (int)mypets.count;
        NpcManager.instance.m_PlayerSummonList[kSummonIndex].nContentIndex = (int)mypets.cont_index;
        NpcManager.instance.m_PlayerSummonProp[kSummonIndex].Summon_EnchantLevel = NpcManager.instance.m_PlayerSummonList[kSummonIndex].EnchantLevel;

        summonEnchantUp(kSummonIndex);
    }


    /// <summary>
    /// Re-applies abilities for the new enchant level, updates the enchant panel, refreshes the
    /// button bar for the current tab and updates the team slot that holds the summon. A null prop
    /// stops here.
    /// </summary>
    public void summonEnchantUp(int kSummonIndex)
    {

        NpcInfo.NpcProp kProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];

        if (kProp == null)
            return;


        SetEnchantAbilitySetting(kProp);

        m_UiEnchantTap.SetEnchantInfo(kProp);

        SetChangeButton(m_SelTabOption, kSummonIndex);

        CheckTeamSlotEnchantUpRefresh(kProp);
    }

    /// <summary>
    /// 현재 시점에서 Update 할 만한거 -> 열린상황에서 업데이트라 보기 편함
    /// </summary>
    /// <param name="kSummonProp"></param>
    private void CheckTeamSlotEnchantUpRefresh(NpcInfo.NpcProp kSummonProp)
    {

        // Summon_EquipIndex is the summon's position inside its team group. Both it and the group
        // must be above -1, i.e. the summon must be equipped, before the slot UI is updated.
        int kSummonindex = kSummonProp.Summon_EquipIndex;
        int kTeamSlotGroupIndex = kSummonProp.Summon_EquipSlotGroupIndex;
        
        if (kSummonindex > -1 && kTeamSlotGroupIndex > -1)
        {
           m_dicTeamSlotGroup[kTeamSlotGroupIndex][kSummonindex].Update_SetEnchantLevel(kSummonProp);
        }
    }
    private void CheckTeamSlotGradeUpRefresh(NpcInfo.NpcProp kSummonProp)
    {
        
        int kSummonindex = kSummonProp.Summon_EquipIndex;
        int kTeamSlotGroupIndex = kSummonProp.Summon_EquipSlotGroupIndex;

        if (kSummonindex > -1 && kTeamSlotGroupIndex > -1)
        {
            m_dicTeamSlotGroup[kTeamSlotGroupIndex][kSummonindex].SetGradeStart(kSummonProp);
        }
    }

    /// <summary>
    /// 강화 Update 어빌리티에 적용해줌.
    /// </summary>
    /// <param name="k_aSummonProp"></param>
    void SetEnchantAbilitySetting(NpcInfo.NpcProp k_aSummonProp)
    {
        // Recomputes the prop's experience abilities and redraws the header. The live object's
        // damage data is updated only when live objects exist and the prop has an object index
        // above -1.
        int kObjIndex = k_aSummonProp.Summon_EquipObjIndex;

        CharacterBase m_SummonBase = null;

        NpcManager.instance.Set_SummonExpAbility(k_aSummonProp);

        SetCommonInfo(k_aSummonProp.Summon_nContentIndex);

        if (NpcManager.instance.m_PlayerSummonObjs.Count > 0 && kObjIndex > -1)
        {
            m_SummonBase = NpcManager.instance.m_PlayerSummonObjs[kObjIndex];
            //강화된 Ability 어빌리티에 셋팅
            m_SummonBase.damageCalculationData.SetCharacterLevelAbility(null, k_aSummonProp);
            m_SummonBase.damageCalculationData.SetLevelUpAbilityVelue();
        }
    }
    #endregion

    #region GetGoldItemAddPosition
    /// <summary>
    /// Used as a set of summon indices waiting for the gold level-up send; key and value are the
    /// same index. PutSummonGoldLvUp ignores duplicates.
    /// </summary>
    public Dictionary<int, int> m_PutSummonGoldLvUp;

    public void PutSummonGoldLvUp(int selectIndex)
    {

        if (!m_PutSummonGoldLvUp.ContainsKey(selectIndex))
            m_PutSummonGoldLvUp.Add(selectIndex, selectIndex);
    }

    public void SendPutGoldLvUp()
    {
        // Sends the put-in request. The queued indices are not read or cleared here.
        NetworkManager.instance.networkSender.SendPutInPet();
    }
    #endregion

    #region SUMMON SHOP BUTTON
    /// <summary>
    /// 소환수 상점 버튼
    /// </summary>
    void ClickSummonShopButton()
    {
        // Opens the shop on its gacha page, or switches an open shop to that page, and slows game
        // time.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.GACHA);
        }
        else
        {
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.GACHA);
        }

        InGameManager.instance.SlowTimeScale(true);
    }
    #endregion


    /// <summary>
    /// INGAME에서 생성된 소환수들이 방금 전부 생성됨.
    /// 선택된 팀과 그룹에 맞춰서 
    /// 출력이 되면서 생성이 되거나, 숨겨진 상태로 생성이 됨.
    /// </summary>
    public void SetEquipSummon()
    {
        // Applies a confirmed equip from the NpcManager request fields. It returns early when
        // there is no slot data, the player data does not yet show the target slot filled, or the
        // request is a move handled by SlotChange. Otherwise the former holder of the slot is
        // released, the new summon is assigned, its equipment and item status are set up, its live
        // object is loaded or refreshed, and MAIN placements are shown in the in-game UI.
        PlayerInfo myInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];

        List<SummonSlotData> kSummonSlotGroup = new List<SummonSlotData>();

        //1. 까지 순수히 장착 유무 체크
        if (myInfo.m_SummonSlotGroup == null)
            return;

        myInfo.m_SummonSlotGroup.TryGetValue(NpcManager.instance.m_TeamSlotGroupIndex, out kSummonSlotGroup);

        // 장착 슬롯인지
        if (kSummonSlotGroup[NpcManager.instance.m_TeamSlotIndex].m_SlotSummonIndex < 0)
        {
            return;
        }

        //맨 처음 모아서 생성 작업이 필요할 때는 무시해줘야함.
        if (NpcManager.instance.m_TeamSummonSlotChange)
        {
            return;
        }

        // 해당 프로파티를 활성화
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; ++i)
        {
            // 모든 슬롯들을 돌아서 장착중인 슬롯인지 체크   
            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_EquipIndex == NpcManager.instance.m_TeamSlotIndex
                && NpcManager.instance.m_PlayerSummonProp[i].Summon_EquipSlotGroupIndex == NpcManager.instance.m_TeamSlotGroupIndex
                )
            {                
                NpcManager.instance.m_PlayerSummonProp[i].Summon_EquipIndex = -1;
                NpcManager.instance.m_PlayerSummonProp[i].Summon_EquipSlotGroupIndex = 0;
                
                for (var j = 0; j < NpcManager.instance.m_PlayerSummonObjs.Count; ++j)
                {
                    if (NpcManager.instance.m_PlayerSummonObjs[j].m_CharAi.GetNpcProp().Summon_nContentIndex == i)
                    {
                        NpcManager.instance.m_PlayerSummonObjs[j].m_CharAi.GetNpcProp().Summon_EquipIndex = -1;
                        NpcManager.instance.m_PlayerSummonObjs[j].m_CharAi.GetNpcProp().Summon_EquipSlotGroupIndex = 0;
                        break;
                    }
                }
                break;                    
            }
        }

        NpcInfo.NpcProp curProp = NpcManager.instance.m_PlayerSummonProp[NpcManager.instance.m_TeamSlotSummonIndex];

        NpcManager.instance.m_PlayerSummonProp[NpcManager.instance.m_TeamSlotSummonIndex].Summon_EquipIndex = NpcManager.instance.m_TeamSlotIndex;
        NpcManager.instance.m_PlayerSummonProp[NpcManager.instance.m_TeamSlotSummonIndex].Summon_EquipSlotGroupIndex = NpcManager.instance.m_TeamSlotGroupIndex;
        
        // A summon without an equipment holder gets an empty one. When it already has one and goes
        // into the MAIN group, its party effect is added.
        if (curProp.curSummonEquipItems == null)
        {
            curProp.curSummonEquipItems = new EquipedItems();
        }
        else
        {
            if (NpcManager.instance.m_TeamSlotGroupIndex == (int)blame_messages.PetSlotType.MAIN)
            {
                InGameItemManager.instance.AddPartyAffect(NpcManager.instance.m_TeamSlotSummonIndex);
            }
        }

        // Equipment stored on the summon list entry replaces the prop's holder. Item status is
        // built from it only once. In the SLAVE group the party effect is removed again.
        if (NpcManager.instance.m_PlayerSummonList[NpcManager.instance.m_TeamSlotSummonIndex].equipItems != null)
        {
            curProp.curSummonEquipItems = NpcManager.instance.m_PlayerSummonList[NpcManager.instance.m_TeamSlotSummonIndex].equipItems;
            if(curProp.summonItemStatus == null)
            {
                curProp.summonItemStatus = new ItemStatus(curProp.curSummonEquipItems.m_dicItems, 0);

                if(curProp.Summon_EquipSlotGroupIndex == (int)blame_messages.PetSlotType.SLAVE)
                {
                    InGameItemManager.instance.RemovePartyAffect(NpcManager.instance.m_TeamSlotSummonIndex);
                }
            }                
        }
        else if (curProp.summonItemStatus == null)
            curProp.summonItemStatus = new ItemStatus();
        
        // Loads or refreshes the live object of the summon now in the slot and applies its
        // abilities.
        SetSummonLoadCheck(kSummonSlotGroup[NpcManager.instance.m_TeamSlotIndex].m_SlotSummonIndex, NpcManager.instance.m_TeamSlotGroupIndex);

        if (NpcManager.instance.m_TeamSlotGroupIndex == (int)blame_messages.PetSlotType.MAIN)
        {
            InGameManager.instance.UiSetEquipSummon(curProp, NpcManager.instance.m_TeamSlotIndex);
        }
    }

    /// <summary>
    /// 해당 소환수에 장착된 슬롯을 해체
    /// </summary>
    public void RemoveSummon()
    {
        // Releases the summon in the requested slot. The same guards as SetEquipSummon apply: slot
        // data, an occupied slot and no pending move. Every live object whose content index
        // matches the slot's summon is stopped and loses its abilities.
        ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();

        PlayerInfo myInfo = PlayerManager.instance.m_PlayerInfo[(int)eCHARACTER_TYPE.eMAX];

        List<SummonSlotData> kSummonSlotGroup = new List<SummonSlotData>();

        //1. 까지 순수히 장착 유무 체크
        if (myInfo.m_SummonSlotGroup == null)
            return;

        myInfo.m_SummonSlotGroup.TryGetValue(NpcManager.instance.m_TeamSlotGroupIndex, out kSummonSlotGroup);

        // 장착 슬롯이 아니라면
        if (kSummonSlotGroup[NpcManager.instance.m_TeamSlotIndex].m_SlotSummonIndex < 0)
        {
            return;
        }

        //맨 처음 모아서 생성 작업이 필요할 때는 무시해줘야함.
        if (NpcManager.instance.m_TeamSummonSlotChange)
        {
            return;
        }

        for (int i = 0; i < NpcManager.instance.m_PlayerSummonObjs.Count; ++i)
        {
            if (NpcManager.instance.m_PlayerSummonObjs[i].m_CharAi.GetNpcProp().Summon_nContentIndex
                 == kSummonSlotGroup[NpcManager.instance.m_TeamSlotIndex].m_SlotSummonIndex
                )
            {
                //비활성화 해줘야됨                
                NpcManager.instance.SetSummonStop(NpcManager.instance.m_PlayerSummonObjs[i]);

                NpcManager.instance.m_PlayerSummonProp[NpcManager.instance.m_TeamSlotSummonIndex].Summon_EquipIndex = -1;
                NpcManager.instance.m_PlayerSummonProp[NpcManager.instance.m_TeamSlotSummonIndex].Summon_EquipSlotGroupIndex = -1;
                
                // In the MAIN group the in-game slot is also cleared, the party effect removed and
                // the party abilities set with AddPartyAbilities(obj, 0).
                if (NpcManager.instance.m_TeamSlotGroupIndex == (int)blame_messages.PetSlotType.MAIN)
                {
                    InGameManager.instance.m_uiIngameSummonInfo.SummonSlotInit(NpcManager.instance.m_TeamSlotIndex);
                    //슬롯에서 제거 한 FX 클라이언트에서 제거
                    InGameItemManager.instance.RemovePartyAffect(NpcManager.instance.m_PlayerSummonObjs[i].m_CharAi.GetNpcProp().Summon_nContentIndex);
                    NpcManager.instance.AddPartyAbilities(NpcManager.instance.m_PlayerSummonObjs[i], 0);
                }
                summonAbilitys.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[i], false);
            }
        }
    }
    
    /// <summary>
    /// 포커스가 있는 소환수 2개 위치 변경
    /// </summary>
    public void SlotChange()
    {
        // Swaps the two summons held in m_SelectFocus[0] and [1]. Both are first stopped and
        // stripped of abilities. Then each takes the other's slot and group, and a summon that
        // lands in the MAIN group is activated, revived and put to work. Example: summon 4 in MAIN
        // slot 0 and summon 7 in another group's slot 2 end with 7 in MAIN slot 0 and 4 in slot 2.
        // If entry 1 held no summon (-1), only summon 4 moves.
        ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();

        // 위치 변경 SummonIndex
        int kSummonIndex_0 = -1;
        int kSummonIndex_1 = -1;

        kSummonIndex_0 = m_SelectFocus[0].SummonIndex;
        kSummonIndex_1 = m_SelectFocus[1].SummonIndex;

        //장착한 슬롯, 비장착 슬롯
        for (int i = 0; i < m_SelectFocus.Count; ++i)
        {
            // Step one for each focused summon: clear its MAIN in-game slot, stop it and remove
            // its abilities, so no bonus is counted twice when it is re-equipped below.
            if (m_SelectFocus[i].SummonIndex > -1)
            {
                int kObjIndex = NpcManager.instance.m_PlayerSummonProp[m_SelectFocus[i].SummonIndex].Summon_EquipObjIndex;
                if (m_SelectFocus[i].SummonTeamSlotGroupIndex == (int)blame_messages.PetSlotType.MAIN)
                {                    
                    //슬롯 이미지 출력
                    InGameManager.instance.m_uiIngameSummonInfo.SummonSlotInit(m_SelectFocus[i].SummonSlotIndex);
                }
                //소환수 Disable
                NpcManager.instance.SetSummonStop(NpcManager.instance.m_PlayerSummonObjs[kObjIndex]);
                //어빌리티 뺏어주기
                summonAbilitys.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[kObjIndex], false);
            }
        }

        //한개라도 장착 슬롯이 포커스가 되었으면 실행됨.
        if (kSummonIndex_0 > -1)
        {
            //Summon Slot Info 위치 변경
            int kObjIndex = NpcManager.instance.m_PlayerSummonProp[kSummonIndex_0].Summon_EquipObjIndex;

            //소환수 장착 슬롯 변경
            NpcManager.instance.m_PlayerSummonProp[kSummonIndex_0].Summon_EquipIndex = m_SelectFocus[1].SummonSlotIndex;
            NpcManager.instance.m_PlayerSummonProp[kSummonIndex_0].Summon_EquipSlotGroupIndex = m_SelectFocus[1].SummonTeamSlotGroupIndex;

            if (m_SelectFocus[1].SummonTeamSlotGroupIndex == (int)blame_messages.PetSlotType.MAIN)
            {
                //소환수 Equip Slot image 교체
                //소환수 화면에 활성화
                InGameManager.instance.UiSetEquipSummon(NpcManager.instance.m_PlayerSummonProp[kSummonIndex_0], m_SelectFocus[1].SummonSlotIndex);
                
                NpcManager.instance.m_PlayerSummonObjs[kObjIndex].gameObject.SetActive(true);

                NpcManager.instance.SummonRevival(NpcManager.instance.m_PlayerSummonObjs[kObjIndex]);

                NpcManager.instance.SetSummonWork(NpcManager.instance.m_PlayerSummonObjs[kObjIndex]);
            }

            // Abilities are re-applied whatever the new group is, and activation only happens for
            // MAIN.
            summonAbilitys.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[kObjIndex], true);
        }
        
        if (kSummonIndex_1 > -1)
        {
            int kObjIndex = NpcManager.instance.m_PlayerSummonProp[kSummonIndex_1].Summon_EquipObjIndex;

            //Summon Slot Info 위치 변경            
            NpcManager.instance.m_PlayerSummonProp[kSummonIndex_1].Summon_EquipIndex = m_SelectFocus[0].SummonSlotIndex;
            NpcManager.instance.m_PlayerSummonProp[kSummonIndex_1].Summon_EquipSlotGroupIndex = m_SelectFocus[0].SummonTeamSlotGroupIndex;

            if (m_SelectFocus[0].SummonTeamSlotGroupIndex == (int)blame_messages.PetSlotType.MAIN)
            {
                //소환수 Equip Slot image 교체
                //소환수 화면에 활성화
                InGameManager.instance.UiSetEquipSummon(NpcManager.instance.m_PlayerSummonProp[kSummonIndex_1], m_SelectFocus[0].SummonSlotIndex);
                NpcManager.instance.m_PlayerSummonObjs[kObjIndex].gameObject.SetActive(true);
                NpcManager.instance.SummonRevival(NpcManager.instance.m_PlayerSummonObjs[kObjIndex]);
                NpcManager.instance.SetSummonWork(NpcManager.instance.m_PlayerSummonObjs[kObjIndex]);
            }
            summonAbilitys.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[kObjIndex], true);
        }
     
    }

    public void SlotChangeSelectFocusInit(bool kActive, int kSelectFocusStep)
    {        
        // The stored group index and summon index are passed in their matching parameters.
        SetSelectFocusActive(kActive, kSelectFocusStep, m_SelectFocus[kSelectFocusStep].SummonListTab, m_SelectFocus[kSelectFocusStep].SummonSlotIndex, m_SelectFocus[kSelectFocusStep].SummonTeamSlotGroupIndex, m_SelectFocus[kSelectFocusStep].SummonIndex);
    }

    /// <summary>
    /// 선택된 데이터를 기반으로 로드 검사하기.
    /// </summary>
    public void SetSummonLoadCheck(int kSummonIndex, int kTeamSlotGroupIndex)
    {
        // Finds the live object whose m_SummonSlotIndex equals kSummonIndex and refreshes its
        // equipment. If there is none, a new object is loaded and the last entry of
        // m_PlayerSummonObjs is treated as that object. Either way party abilities are set with 0,
        // abilities are equipped, and objects in the SLAVE group are added to SummonManager's
        // slave check list.
        bool Exist = false;

        CharacterBase m_CharacterBase = null;

        for (int i = 0; i < NpcManager.instance.m_PlayerSummonObjs.Count; i++)
        {
            // Insatnce가 존재하면?
            if (NpcManager.instance.m_PlayerSummonObjs[i] != null)
            {
                // Set Sorting
                if (NpcManager.instance.m_PlayerSummonObjs[i].m_SummonSlotIndex == kSummonIndex)
                {
                    NpcManager.instance.SetEquipRefresh(NpcManager.instance.m_PlayerSummonObjs[i]);

                    Exist = true;
                    m_CharacterBase = NpcManager.instance.m_PlayerSummonObjs[i];
                    break;
                }
            }
        }

        //Instance가 존재하지 않으면?
        if (Exist == false)
        {
            string Path = null;

            Path = NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Data_route + "/" + NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Prefabs_Name;

            NpcManager.instance.LoadPlayerSummonPrefabObj(Path, NpcManager.instance.m_PlayerSummonProp[kSummonIndex], NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex],
                            kSummonIndex, false, NpcManager.instance.m_PlayerSummonList[kSummonIndex]);

            NpcManager.instance.m_PlayerSummonObjs[NpcManager.instance.m_PlayerSummonObjs.Count - 1].gameObject.SetActive(true);
            m_CharacterBase = NpcManager.instance.m_PlayerSummonObjs[NpcManager.instance.m_PlayerSummonObjs.Count - 1];
        }

        AI myAi = m_CharacterBase.m_CharAi;
        NpcInfo.NpcProp summonProp = myAi.GetNpcProp();

        NpcManager.instance.AddPartyAbilities(m_CharacterBase, 0);

        ISummonAbilities summonAbilitys = PlayerManager.instance.GetPlayerSummonAbilities();
        //어빌리티 장착
        summonAbilitys.EquipSummon(m_CharacterBase, true);

        if (m_CharacterBase != null && kTeamSlotGroupIndex == (int)blame_messages.PetSlotType.SLAVE)
        {
            SummonManager.instance.m_listCheckSlaveSlotCharacterBase.Add(m_CharacterBase);
        }
    }

    #region ACQUITE CHAEKCH
    public void Set_isNewAcquire()
    {
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; i++)
        {
            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire)
            {
                contents[i].is_NewAcquire(false);
                NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire = false;
                NpcManager.instance.m_PlayerSummonList[i].isAcquire = NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire;

                //골드 넣는 과정
                PutSummonGoldLvUp(i);
            }
        }
    }

    public void SetSummonSaveDataAcquire(int selectIndex)
    {

    }

    /// <summary>
    /// 소환수 소환수들에 체크 사망.
    /// 
    /// </summary>
    /// <param name="selectIndex"></param>
    /// <param name="kSetDie"></param>
    public void SetSummonCheckDie(int selectIndex, bool kSetDie)
    {
        // Reads the summon's equip slot and group before changing anything. It then sets the die
        // state on the prop and the summon list and refreshes the in-game slot, the list entry and
        // the team slot. The team slot lookup expects the summon to be equipped.
        int kEquipSlotIndex = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_EquipIndex;
        int kEquipSlotGroudIndex = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_EquipSlotGroupIndex;

        NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_Check_Die = kSetDie;
        NpcManager.instance.m_PlayerSummonList[selectIndex].Die = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_Check_Die;

        //슬롯 UI 죽음 리프레시
        InGameManager.instance.UISetEquipSummonDie(NpcManager.instance.m_PlayerSummonProp[selectIndex], kSetDie);
       
        //포탑 UI 죽음 리프레시
        contents[selectIndex].SetDie(kSetDie);

        //Team Slot UI 죽음 리프레시        
        m_dicTeamSlotGroup[kEquipSlotGroudIndex][kEquipSlotIndex].SetDie(kSetDie);

    }
    #endregion

    #region Prefabs
    /// <summary>
    /// 소환수 프리팹 로드
    /// </summary>
    GameObject LoadPlayerSummonPrefabObj(string path, NpcInfo.NpcProp prop, NpcInfo.NpcModelList NpcModeList)
    {
        // Loads the preview model "<route>/<prefab>_PET" from the asset bundle and names it
        // "<prefab>_PET". It turns off shadows, light probes and reflection probes on every
        // renderer, adds a looping Idle clip, places the model under m_MdSummon, removes its
        // NavMeshAgent and starts the idle coroutine.
        string kPath = path;
        string name = NpcModeList.Model_Prefabs_Name + "_PET";

        string Path_Summon = kPath + "_PET";

        m_SummonObj = ObteVex.KSResource.AssetBundleInstantiate<GameObject>(Path_Summon);

        UtilManager.instance.ResetShader(m_SummonObj);

        m_SummonObj.tag = "UI_SummonInfo";

        m_ani = m_SummonObj.GetComponent<Animation>();

        UtilManager.instance.ResetShader(m_SummonObj);

        m_SummonObj.name = name;

        Renderer[] m_Renderer = m_SummonObj.GetComponentsInChildren<Renderer>();


        for (int i = 0; i < m_Renderer.Length; i++)
        {
            m_Renderer[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            m_Renderer[i].receiveShadows = false;

            m_Renderer[i].useLightProbes = false;

            m_Renderer[i].reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            // For boss and raid boss classes, renderers tagged "Npc_Weapon" get blended reflection
            // probes again after the reset above.
            if (prop.Npc_Class == eNPC_CLASS.eBOSS || prop.Npc_Class == eNPC_CLASS.eRAIDBOSS)
            {
                if (m_Renderer[i].CompareTag("Npc_Weapon"))
                {
                    m_Renderer[i].reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.BlendProbes;
                }
            }
        }

        //해당 소환수 프리팹 Idle 애니메이션을 로드한다.
        string Path_Summon_ani = NpcModeList.Model_Data_route + "/Animations/Idle";

        m_Aniclip = ObteVex.KSResource.AssetBundleInstantiate<AnimationClip>(Path_Summon_ani, true);
        if (m_Aniclip != null)
            m_Aniclip.wrapMode = WrapMode.Loop;
        m_ani.AddClip(m_Aniclip, "Idle");

        //Mdl_Summon 기준 인스턴스 생성.
        m_SummonObj.transform.parent = m_MdSummon.transform;
        m_SummonObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Placed at the anchor origin with a uniform scale taken from the summon list entry, and
        // turned 180 degrees around Y.
        float SummonScale = NpcManager.instance.m_PlayerSummonList[prop.Summon_nContentIndex].m_PlayerSummonScale;

        m_SummonObj.transform.localScale = new Vector3(SummonScale, SummonScale, SummonScale);
        m_SummonObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

        NavMeshAgent m_NM = m_SummonObj.GetComponent<NavMeshAgent>();
        // The NavMeshAgent is destroyed so the preview copy cannot be driven by navigation.
        Destroy(m_NM);

        NpcManager.instance.PetMenuStartCoroutine(m_ani, "Idle", false);

        return m_SummonObj;
    }

    /// <summary>
    /// Stops the idle coroutine when m_coroutine_is_running says it runs, destroys the preview
    /// model and clears the animation references, so SummonPopup can load the next model.
    /// </summary>
    void RemoveSummonPrefab()
    {
        if (m_Aniclip != null)
        {
            if(m_coroutine_is_running)
            {
                NpcManager.instance.PetMenuStopCoroutine();
            }          
            
            m_Aniclip = null;
            Resources.UnloadAsset(m_Aniclip);
        }

        if (m_SummonObj != null)
        {
            Destroy(m_SummonObj);
            m_SummonObj = null;
        }

        if (m_ani != null)
            m_ani = null;
    }

    #endregion
    /// <summary>
    /// One selection entry. SummonSlotIndex is the list position for list-book picks, where it
    /// equals SummonIndex, and the slot position for team picks. SummonTeamSlotGroupIndex is the
    /// shifted group key, or -1.
    /// </summary>
    public class SelectFocus
    {
        public bool SummonSelectFocus = false;
        public eSUMMONLISTTAB SummonListTab = eSUMMONLISTTAB.NONE;
        public int SummonTeamSlotGroupIndex = -1;
        public int SummonSlotIndex = -1;
        public int SummonIndex = -1;
    }

    public delegate void Callback_SummonPopup();

    /// <summary>
    /// Team slot UIs keyed by the shifted group number (UI group 0 is key 1), each a list in slot
    /// order. Filled by InitManagementContent.
    /// </summary>
    public Dictionary<int, List<UI_SummonManagementSlot>> m_dicTeamSlotGroup { get; private set; }

    /// <summary>
    /// Its TEAMMANAGEMENT value plus one (3) sets how many sub-slot level-up buttons exist.
    /// </summary>
    public enum eSLAVESLOTMAX
    {
        DETAILINFO,
        ENCHANT,
        TEAMMANAGEMENT,
    }
}
