/*
 * Shows the result after a rebirth. ComponentInitialize caches the two reward labels, the level
 * widgets and the level-up marker, and starts the popup hidden. SetNotice fills these from the
 * server reply and the player's current rebirth level and experience, then RebirthLevelAttribute
 * lists each attribute effect with its icon, name and percentage. The OK button clears
 * InGameManager's stored rebirth result and hides the popup.
 */
using UnityEngine;

/// <summary>
/// Description : 환생 알림 결과 팝업
/// </summary>
public class UI_RebirthNotice : BaseUIComponent
{
    #region Display Object 경로
    private const string OBJECT_PATH_UI_ATTRIBUTE = "Panel/UI_Attribute";
    private const string OBJECT_PATH_UI_INFO = "UI_Content{0}/UI_Info";
    private const string OBJECT_PATH_SP_ICON = "Sp_Icon";
    private const string OBJECT_PATH_LB_ATTRIBUTE = "Lb_Attribute";
    private const string OBJECT_PATH_LB_VALUE = "Lb_Value";
    #endregion Display Object 경로

    private UILabel m_LbRebirthLevel;
    private UILabel m_LbRebirthExp;
    private UISprite m_SpExpGauge;

    private GameObject m_LevelUpObj;

    private UILabel[] m_LbReward;

    public override void ComponentInitialize()
    {
        this.m_LbReward = new UILabel[2];
        UILabel label = null;
        int i = 0;
        for (i = 0; i < this.m_LbReward.Length; i++)
        {
            // Reward labels sit under Sp_IconBox_0 and Sp_IconBox_1; SetNotice writes experience
            // to index 0 and coins to index 1.
            this.m_LbReward[i] = this.transform.FindChild("Panel/RewardPopup/Sp_IconBox_" + i + "/Lb_RewardTxt").GetComponent<UILabel>(); ;
        }

        label = this.transform.FindChild("Panel/Lb_Title").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["rebirth_done"];

        UIButton btn = this.transform.FindChild("Panel/Bt_OK").GetComponent<UIButton>();
        label = btn.transform.FindChild("Lb_OK").GetComponent<UILabel>();
        label.text = CDataManager.m_LocalText["ok"];

        EventDelegate.Set(btn.onClick, () =>
        {
            InGameManager.instance.m_RebirthFinishInfo = null;
            this.RebirthNoticeActive(false);
        });

        this.m_LevelUpObj = this.transform.FindChild("Panel/RewardPopup/Sp_LevelUp").gameObject;
        this.m_LevelUpObj.SetActive(false);

		m_LbRebirthLevel = this.transform.FindChild("Panel/UI_RebirthLevelInfo/Lb_LevelVal").GetComponent<UILabel>();
		m_LbRebirthExp = this.transform.FindChild("Panel/UI_RebirthLevelInfo/Lb_Exp").GetComponent<UILabel>();
		m_SpExpGauge = this.transform.FindChild("Panel/UI_RebirthLevelInfo/Sp_ExpGauge").GetComponent<UISprite>();

		// The popup starts hidden, and SetNotice fills its content without showing it.
		this.RebirthNoticeActive(false);
    }

    public void SetNotice(blame_messages.RebirthRewardRepl message)
    {
        PlayerInfo pi = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        int nMaxLevel = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_REBORN_LEVEL(0);
        float fCurExp = pi.m_RebirthExp;
        float fMaxExp = CDataManager.m_LevelUpRebornDataList[(int)pi.m_RebirthLevel].m_NextExp;

        // The level-up marker is shown only when the reply carries the field and also sets it
        // true.
        if (message.rebirth_levelupSpecified == true && message.rebirth_levelup == true)
        {
            this.m_LevelUpObj.SetActive(true);
        }

        m_LbRebirthLevel.text = pi.m_RebirthLevel.ToString();
        // At the level cap the gauge is full and shows Max; otherwise 450 of 900, for example,
        // fills half the gauge and reads 50.0%.
        if (pi.m_RebirthLevel == nMaxLevel)
        {
            this.m_SpExpGauge.fillAmount = 1.0f;
            this.m_LbRebirthExp.text = string.Format("[ Max ]");
        }
        else
        {
            float fRatio = fCurExp / fMaxExp;
            this.m_SpExpGauge.fillAmount = fRatio;
            float fPercent = fRatio * 100.0f;
            this.m_LbRebirthExp.text = string.Format("EXP[{0:0} / {1:0} ({2:0.0}%)]", UI_Menu.NumToUnitStr2(fCurExp), UI_Menu.NumToUnitStr2(fMaxExp), fPercent);
        }

        // The first label shows the gained rebirth experience with a plus sign, and the second
        // shows the coins through a localized format.
        this.m_LbReward[0].text = string.Format("+{0}", UI_Menu.NumToUnitStr2(message.add_rebirth_exp));
        this.m_LbReward[1].text = string.Format(CDataManager.m_LocalText["rebirth_reward_1"], UI_Menu.NumToUnitStr2(message.add_coin));

        this.RebirthLevelAttribute();
    }

    public void RebirthNoticeActive(bool bActive)
    {
        this.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// 환생레벨에 따른 어빌리티 표기
    /// </summary>
    private void RebirthLevelAttribute()
    {
        PlayerInfo pi = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        Transform uiRootTf = this.transform.FindChild(OBJECT_PATH_UI_ATTRIBUTE);

        AttributeAffect infoObj = null;
        Transform tf = null;
        UISprite sp = null;
        UILabel label = null;

        int iResIndex = 0;
        string contentObjPath = string.Empty;
        string strCode = string.Empty;

        // Enum values are walked in the order Enum.GetValues returns them, and the Nth value fills
        // UI_Content{N}, so the panel needs a content node for each value.
        foreach(EAttributeAffect eaa in System.Enum.GetValues(typeof(EAttributeAffect)))
        {
            infoObj = pi.GetAttributeAffect(eaa);

            contentObjPath = string.Format(OBJECT_PATH_UI_INFO, iResIndex);

            tf = uiRootTf.FindChild(contentObjPath);
            sp = tf.FindChild(OBJECT_PATH_SP_ICON).GetComponent<UISprite>();
            strCode = infoObj.Code.ToString();
            // The affect code's string form is the dictionary key, and that entry's Value names
            // the sprite.
            sp.spriteName = UI_RebirthLevelAttribute.DicAffectCode[strCode].Value;

            label = tf.FindChild(OBJECT_PATH_LB_ATTRIBUTE).GetComponent<UILabel>();
            label.text = infoObj.Data.text;
            label = tf.FindChild(OBJECT_PATH_LB_VALUE).GetComponent<UILabel>();
            // The value is printed as a percentage, so 15 becomes 15%.
            label.text = string.Format("{0}%", infoObj.Value);

            iResIndex++;
        }
    }
}
