/*
 * Runs the rebirth popup, which shows the rewards and rebirth level progress. It picks among three
 * layouts depending on whether the current floor has passed the player's rebirth floor and whether
 * the player holds enough rebirth stones. Awake fills the fixed texts and wires the buttons, then
 * InitRebirthPopupObject caches the layout objects and writes the stone and gem costs. InitReward
 * refreshes the rewards, experience and layout, and SetActiveRebirth opens or closes the popup
 * while mirroring its state into InGameManager.
 */
using UnityEngine;

/// <summary>
/// Description : 환생 팝업
/// </summary>
public class UI_Rebirth : BaseUIComponent
{
	private UILabel m_Reward_0;
	private UILabel m_Reward_1;

	private bool m_bActive = false;

    #region Rebirth Popup Object
    public UIButton btRebirth;

    GameObject m_kRewardInfoObject;         // 보상 레이블
    GameObject m_kRebirthButtonObject;      // 환생버튼
    GameObject m_kRebirthConditionObject;   // 조건텍스트
    GameObject m_kRebirthDisableObject;     // 재개불가능텍스트
    GameObject m_kRebirthTriableObject;     // 재개 또는 중단
    UILabel m_kRebirthStoneUseCountLabel;

    TweenScale m_kButtonTweenScale;
    GameObject m_kDoubleRebirthStoneObject;
    GameObject m_kDoubleRebirthGemObject;
    UILabel m_kGemButtonGemUseCountLabel;
    UILabel m_kGemButtonStoneUseCountLabel;
    #endregion Rebirth Popup Object

	private UILabel m_LbRebirthLevel;
	private UILabel m_LbRebirthExp;
	private UISprite m_SpExpGauge;

    /// <summary>
    /// 초기화
    /// </summary>
	void Awake()
	{
        // Popup Title
        UILabel label = this.transform.FindChild("UI_Title/Lb_Title").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirth_title"];

        // Popup Text1
        label = this.transform.FindChild("UI_Info/Lb_RewardInfo").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirth_info_1"];
        this.m_kRewardInfoObject = label.gameObject;

        // Popup Text2
        label = this.transform.FindChild("UI_Info/Lb_RibirthInfo").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirth_info_2"];

        // Popup Text3
        label = this.transform.FindChild("UI_Info/Lb_RewardText").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["reward_en"];

        // Popup Text4
        label = this.transform.FindChild("UI_Info/Lb_RibirthInfo_1").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirth_info_3"];

        // Popup ReviveButton
        this.btRebirth = this.transform.FindChild("Bt_Rebirth").GetComponent<UIButton>();

        label = this.transform.FindChild("Bt_Rebirth/Lb_Name").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirth_button"];

        // Bt_Rebirth and Bt_RebirthStone both trigger a normal rebirth; only Bt_RebirthDouble
        // passes true, which makes ClickRebirth check the gem cost.
        EventDelegate.Set(this.btRebirth.onClick, () =>
        {
            this.ClickRebirth(false);
        });

        // Popup CloseButton
		UIButton btResult = this.transform.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btResult.onClick, () =>
        {
            this.ClickClose();
        });

        // Popup Reward
		this.m_Reward_0 = this.transform.FindChild("UI_Reward/UI_Reward0/Lb_Reward").GetComponent<UILabel>();
		this.m_Reward_1 = this.transform.FindChild("UI_Reward/UI_Reward1/Lb_Reward").GetComponent<UILabel>();

		this.m_LbRebirthLevel = this.transform.FindChild("UI_Info/UI_RebirthLevelInfo/Lb_LevelVal").GetComponent<UILabel>();
		this.m_LbRebirthExp = this.transform.FindChild("UI_Info/UI_RebirthLevelInfo/Lb_Exp").GetComponent<UILabel>();
		this.m_SpExpGauge = this.transform.FindChild("UI_Info/UI_RebirthLevelInfo/Sp_ExpGauge").GetComponent<UISprite>();

        this.InitRebirthPopupObject();
    }

    /// <summary>
    /// Rebirth Popup UI Object 초기화
    /// </summary>
    private void InitRebirthPopupObject()
    {
        PlayerManager pm = PlayerManager.instance;
        PlayerInfo pi = pm.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        Transform tf = null;
        Transform ctf = null;
        UIButton button = null;
        UILabel label = null;
        string stringValue = string.Empty;

        // 환생버튼
        this.m_kRebirthButtonObject = this.btRebirth.gameObject;

        // 조건 미달성 보상화면
        tf = this.transform.FindChild("UI_Info/RebirthDisable");
        this.m_kRebirthDisableObject = tf.gameObject;

        ctf = tf.FindChild("Lb_RebirthCondition");
        this.m_kRebirthConditionObject = ctf.gameObject;
        label = ctf.GetComponent<UILabel>();
        stringValue = CDataManager.m_LocalText["rebirthPopupCondition"];
        // The condition text is a format string whose first placeholder receives the player's
        // rebirth floor, read once here during Awake.
        label.text = string.Format(stringValue, pi.m_lRebirthFloor);

        // 조건달성후 중단,개시 가능 보상화면
        tf = this.transform.FindChild("UI_Info/RebirthTriable");
        this.m_kRebirthTriableObject = tf.gameObject;

        // 조건달성후 중단 버튼
        ctf = tf.FindChild("Bt_RebirthStone");
        button = ctf.GetComponent<UIButton>();
        // 기존 tween의 EventDelegate는 계속 유지되므로 여기서 연결할필요가 없다.
        this.m_kButtonTweenScale = ctf.GetComponent<TweenScale>();
        EventDelegate.Set(button.onClick, () =>
        {
            this.ClickRebirth(false);
        });

        ctf = ctf.FindChild("Lb_Name");
        label = ctf.GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirthStoneButtonText"];

        // This is looked up from the button itself, because ctf now points at its Lb_Name child.
        ctf = button.transform.FindChild("Lb_RebirthStoneUseCount");
        this.m_kRebirthStoneUseCountLabel = ctf.GetComponent<UILabel>();

        // 조건달성후 개시 버튼
        tf = this.transform.FindChild("Bt_RebirthDouble");
        button = tf.GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, () =>
        {
            this.ClickRebirth(bDouble: true);
        });

        ctf = tf.FindChild("Lb_Name");
        label = ctf.GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirthDoubleButtonText"];

        ctf = tf.Find("RebirthStone");
        this.m_kDoubleRebirthStoneObject = ctf.gameObject;
        ctf = ctf.FindChild("Lb_RebirthStoneUseCount");
        this.m_kGemButtonStoneUseCountLabel = ctf.GetComponent<UILabel>();

        ctf = tf.Find("Gem");
        this.m_kDoubleRebirthGemObject = ctf.gameObject;
        ctf = ctf.FindChild("Lb_GemUseCount");
        this.m_kGemButtonGemUseCountLabel = ctf.GetComponent<UILabel>();

        // The count labels are filled now, so they already hold values before the first layout
        // switch.
        this.CalcRebirthStoneNGemCount();
    }

	public void InitReward()
	{
		this.RefreshGoodsInfo();
		
		// The level cap comes from the restriction table; at the cap the gauge shows full with a
		// Max label instead of a ratio.
		int nMaxLevel = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_REBORN_LEVEL(0);
        int nCurLevel = (int)PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_RebirthLevel;
        this.m_LbRebirthLevel.text = nCurLevel.ToString();
        if (nCurLevel == nMaxLevel)
        {
            this.m_SpExpGauge.fillAmount = 1.0f;
            this.m_LbRebirthExp.text = string.Format("[ Max ]");
        }
        else
        {
            float fCurExp = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_RebirthExp;
            // Next-level experience comes from the table row for the current level, so 300 of 1200
            // fills a quarter of the gauge and reads 25.0%.
            float fMaxExp = CDataManager.m_LevelUpRebornDataList[nCurLevel].m_NextExp;
            float fRatio = fCurExp / fMaxExp;
            this.m_SpExpGauge.fillAmount = fRatio;
            this.m_LbRebirthExp.text = string.Format("EXP[{0} / {1} ({2:0.0}%)]", UI_Menu.NumToUnitStr2(fCurExp), UI_Menu.NumToUnitStr2(fMaxExp), fRatio * 100);
        }

        // The layout is chosen after the level display, from the player's current floor, rebirth
        // floor and stone count.
        this.SetRebitrhPopupObject();
	}

    public void RefreshGoodsInfo()
    {
		this.m_Reward_0.text = string.Format(CDataManager.m_LocalText["rebirth_reward_4"], UI_Menu.NumToUnitStr(InGameManager.instance.m_RebirthExpReward));
		this.m_Reward_1.text = string.Format(CDataManager.m_LocalText["rebirth_reward_1"], UI_Menu.NumToUnitStr(InGameManager.instance.m_RebirthCoinReward));
    }

    public void SetActiveRebirth(bool bActive)
    {
        this.m_bActive = bActive;
        base.gameObject.SetActive(this.m_bActive);
        // InGameManager's popup flag follows visibility, and the scale tween plays only when the
        // popup opens.
        InGameManager.instance.m_bRibirthPopup = bActive;

        if (bActive == true)
        {
            UI_Menu.PlayTweenScale(UI_Menu.GetTweener<TweenScale>(this.transform), null);
        }
    }

    public bool GetActiveRebirth()
    {
        return this.m_bActive;
    }

	private void ClickRebirth(bool bDouble)
	{
        #region 튜토리얼
        // Tutorial completion is checked when the player is on floor 16 with no previous rebirths
        // at tutorial step 2, before any cost check.
        if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 16
            && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0
            && TutorialManager.instance.m_FoorStepInStep == 2)
        {
            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
        }
        #endregion

		// 보석 소모하여 환생할 경우에만 보유량 확인
		if (bDouble == true)
		{
			// Only the gem rebirth checks its cost here; when cash is short, a one-button notice
			// appears and the popup stays open.
			double nNeedCount = this.NeedGemCount();
			bool bAbleUse = UserManager.instance.cash >= nNeedCount;
			if (bAbleUse == false)
			{
				PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], null);
				return;
			}
		}

		// The popup closes first, then InGameManager performs the rebirth with the double flag,
		// auto-save is turned on and the slowed time scale is restored.
		this.SetActiveRebirth(false);
		InGameManager.instance.SetRebirth(bDouble);
		InGameManager.instance.SetAutoSave(true);
		InGameManager.instance.SlowTimeScale(false);

	}

    public void ClickClose()
    {
        // Closing without a rebirth clears the popup flag and also restores the normal time scale.
        InGameManager.instance.m_bRibirthPopup = false;
        this.SetActiveRebirth(false);
        InGameManager.instance.SlowTimeScale(false);
    }

    public void SetRebitrhPopupObject()
    {
        PlayerManager pm = PlayerManager.instance;
        PlayerInfo pi = pm.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        
        // Past the rebirth floor, the plain rebirth layout shows. Below it, having enough stones
        // shows the stone and gem choice with its button tween running; otherwise the condition
        // and disabled texts show as well. For example, floor 1000 with rebirth floor 900 takes
        // the first branch.
        bool bTriable = pi.m_CurFloor > pi.m_lRebirthFloor;
        double stoneCount = this.NeedRebirthStoneCount();
        if (bTriable == true)
        {
            this.SetActiveRebirtEnable();
        }
        else if (pi.RebirthStone >= stoneCount)
        {
            this.SetActiveRebirtDisable(true);
        }
        else
        {
            this.SetActiveRebirtDisable();
        }
    }

    private void SetActiveRebirtEnable()
    {
        this.m_kRebirthButtonObject.SetActive(true);

        this.m_kRewardInfoObject.SetActive(true);
        this.m_kRebirthConditionObject.SetActive(false);
        this.m_kRebirthTriableObject.SetActive(false);

        this.m_kRebirthDisableObject.SetActive(false);

        // In this layout the double button shows gems only, and the gem icon moves to x -55.
        this.m_kDoubleRebirthStoneObject.SetActive(false);
        this.CalcRebirthStoneNGemCount();

        Transform tf = this.m_kDoubleRebirthGemObject.transform;
        Vector3 point = tf.localPosition;
        point.x = -55.0f;
        tf.localPosition = point;
    }

    private void SetActiveRebirtDisable(bool bTriable = false)
    {
        // XOR with true inverts bTriable, so the condition and disabled objects show exactly when
        // bTriable is false.
        bool bBitXORTemp = true;
        
        this.m_kRebirthButtonObject.SetActive(false);

        // if bTriable == true -> 조건시 차이안남 show
        // if bTriable == false -> 조건시 차이안남 hide
        this.m_kRewardInfoObject.SetActive(bTriable);
        // if bTriable == true -> 환생재개 시간남음 hide
        // if bTriable == false -> 환생재개 시간남음 show
        this.m_kRebirthConditionObject.SetActive(bTriable ^ bBitXORTemp);
        this.m_kRebirthTriableObject.SetActive(true);
        // The stone button's tween runs only when the player has enough stones.
        this.m_kButtonTweenScale.enabled = bTriable;

        this.m_kRebirthDisableObject.SetActive(bTriable ^ bBitXORTemp);

        this.CalcRebirthStoneNGemCount();

        Transform tf = this.m_kDoubleRebirthGemObject.transform;
        Vector3 point = tf.localPosition;
        // The gem icon is put back at x 0, undoing the -55 that SetActiveRebirtEnable sets.
        point.x = 0.0f;
        tf.localPosition = point;
    }

    /// <summary>
    /// (조건층 - 현재층) / 50개 소모, 최소 1개
    /// </summary>
    private double NeedRebirthStoneCount()
    {
        PlayerManager pm = PlayerManager.instance;
        PlayerInfo pi = pm.GetMyPlayerInfo();
        // For example, rebirth floor 1000 and current floor 880 give 120 / 50, kept as 2 after the
        // int conversion; when the current floor is within 50 floors of the rebirth floor or past
        // it, the count is raised to 1.
        int nCnt = (int)((pi.m_lRebirthFloor - pi.m_CurFloor) / 50);

        if (nCnt < 1) nCnt = 1;

        return nCnt;
    }

    private int NeedGemCount()
    {
        PlayerManager pm = PlayerManager.instance;
        PlayerInfo pi = pm.GetMyPlayerInfo();

        // Gems cost 5% of the current floor, rounded, so floor 1234 gives 61.7 and costs 62; every
        // floor past 10000 costs the 500 cap.
        int cnt = Mathf.RoundToInt(pi.m_CurFloor * 0.05f);

        if (cnt > 500)
        {
            cnt = 500;
        }

        return cnt;
    }

    private void CalcRebirthStoneNGemCount()
    {
        // The same stone count goes to both stone labels, and the gem count goes to the double
        // button.
        double rebirthStoneCount = this.NeedRebirthStoneCount();
        string strRebirthStone = rebirthStoneCount.ToString();

        int gemCount = this.NeedGemCount();

        this.m_kRebirthStoneUseCountLabel.text = strRebirthStone;
        this.m_kGemButtonStoneUseCountLabel.text = strRebirthStone;
        this.m_kGemButtonGemUseCountLabel.text = gemCount.ToString();
    }
}
