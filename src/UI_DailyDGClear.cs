/*
 * Shows the result popup after a daily dungeon is cleared. Awake finds the labels, hides all
 * reward rows, and starts a coroutine that exits automatically after 5 real-time seconds.
 * SetRewardInfo is called separately with the dungeon type and reward values. It fills in play
 * time and gold, stops the time check and shows the rewards that match the dungeon type. Exiting,
 * by button or by timer, goes through ClickExit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using blame_messages;

public class UI_DailyDGClear : BaseUIComponent
{
    private Transform m_uiWarn;
    private UILabel lbPlayTimeStr;
    private UILabel lbPlayTimeValue;
    private UILabel lbGainGoldStr;
    private UILabel lbGainGoldValue;
    private GameObject rebirthReward0;
    private GameObject rebirthReward1;
    private GameObject enchantReward;
    private UILabel lb1stRDName;
    private UILabel lb2ndRDName;
    private UILabel lbEDName;

    /// <summary>
    /// Stored by SetRewardInfo and read by SetReward, so SetReward shows these values only after
    /// SetRewardInfo has set them.
    /// </summary>
    int m_RandomboxIndex;
    int m_StoneCount;

	void Awake()
	{
        m_uiWarn = transform.FindChild("Panel/UI_Warn");
        m_uiWarn.gameObject.SetActive(false);


        UILabel nameLabel = transform.FindChild("Panel/Lb_name").GetComponent<UILabel>();
        nameLabel.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;

        lbPlayTimeValue = transform.transform.FindChild("Panel/PlayInfo/Lb_PlayTimeValue").GetComponent<UILabel>();
        lbGainGoldValue = transform.transform.FindChild("Panel/PlayInfo/Lb_GainGoldValue").GetComponent<UILabel>();

        rebirthReward0 = transform.FindChild("Panel/Rewards/UI_Reward/UI_Reward01").gameObject;
        lb1stRDName = rebirthReward0.transform.FindChild("Lb_Name").GetComponent<UILabel>();

        rebirthReward1 = transform.FindChild("Panel/Rewards/UI_Reward/UI_Reward02").gameObject;
        lb2ndRDName = rebirthReward1.transform.FindChild("Lb_Name").GetComponent<UILabel>();

        enchantReward = transform.FindChild("Panel/Rewards/UI_Reward/UI_Reward03").gameObject;
        lbEDName = enchantReward.transform.FindChild("Lb_Name").GetComponent<UILabel>();

        UIButton Bt_Next = transform.FindChild("Panel/Bt_Next").GetComponent<UIButton>();
		EventDelegate.Set( Bt_Next.onClick , delegate() { this.ClickExit(); } );

        rebirthReward0.SetActive(false);
        rebirthReward1.SetActive(false);
        enchantReward.SetActive(false);

        StartCoroutine(DailyDungeonClear());
	}

    /// <summary>
    /// Once InGameManager's m_StopTimer is true, the warning panel is shown. Nothing here hides it
    /// again.
    /// </summary>
    void FixedUpdate()
    {
        if (InGameManager.instance.m_StopTimer)
        {
            m_uiWarn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The play time uses the TimeSpan's Minutes and Seconds parts. For example, 75 seconds gives
    /// Minutes 1 and Seconds 15, which fills the minutes-and-seconds format, while 42 seconds uses
    /// the seconds-only format. Hours are not part of either text.
    /// </summary>
    public void SetRewardInfo(DungeonType dgType, int rBoxIndex, int stoneCount)
    {
        m_RandomboxIndex = rBoxIndex;
        m_StoneCount = stoneCount;
        TimeSpan ts = TimeSpan.FromSeconds(InGameManager.instance.m_fGameDurationTime);
        if (ts.Minutes > 0)
        {
            lbPlayTimeValue.text = string.Format("{0}분 {1}초", ts.Minutes, ts.Seconds);
        }
        else
        {
            lbPlayTimeValue.text = string.Format("{0}초", ts.Seconds);
        }

        lbGainGoldValue.text = UI_Menu.NumToUnitStr(InGameManager.instance.m_TotalGainGold);

        InGameManager.instance.m_bCheckTime = false;
        SetReward(dgType);
    }

    /// <summary>
    /// STONE shows two rows, the stone count and the name of the first entry for m_RandomboxIndex.
    /// ENCHANTSTONE shows one row with the stone count. Any other type leaves all reward rows
    /// hidden.
    /// </summary>
    public void SetReward(DungeonType dgType)
    {
        switch (dgType)
        {
            case DungeonType.STONE:
                this.rebirthReward0.SetActive(true);
                this.rebirthReward1.SetActive(true);
                lb1stRDName.text = string.Format(CDataManager.m_LocalText["rebirth_reward_2"], m_StoneCount);
                lb2ndRDName.text = CDataManager.m_RandomBoxDataDic[m_RandomboxIndex][0].boxName;
                break;
            case DungeonType.ENCHANTSTONE:
                this.enchantReward.SetActive(true);
                lbEDName.text = string.Format(CDataManager.m_LocalText["rebirth_reward_3"], m_StoneCount);
                break;
        }
    }

    /// <summary>
    /// Turns auto save back on, removes this popup and sets InGameManager's exit mode.
    /// </summary>
    private void ClickExit()
    {
        InGameManager.instance.SetAutoSave(true);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DailyDGClear);
        InGameManager.instance.SetExitMode();
    }

    /// <summary>
    /// WaitForSecondsRealtime keeps the 5-second auto exit running even if the time scale is zero.
    /// </summary>
    private IEnumerator DailyDungeonClear()
    {
        yield return new WaitForSecondsRealtime(5);
        ClickExit();
    }
}
