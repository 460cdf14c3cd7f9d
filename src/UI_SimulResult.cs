/*
 * Result popup after a simulation run. Awake fills the localized captions, including the kill
 * count and the formatted reward read from MainManager, and wires the button. A click grants the
 * reward as gold, resets the simulation data, stops summon work, saves the local player's
 * character data and removes this popup.
 */
using UnityEngine;

public class UI_SimulResult : BaseUIComponent
{

    #region Variables

    private UILabel m_lbTitle;
    private UILabel m_lbComeBack;
    private UILabel m_lbKillMsg;
    private UILabel m_lbReward;
    private UILabel m_lbGetReward;
    private UIButton m_btGetReward;
    #endregion

    #region Unity Methods

    void Awake()
    {
        m_lbTitle = transform.FindChild("UI_Title/Lb_Title").GetComponent<UILabel>();
        m_lbTitle.text = CDataManager.m_LocalText["comeback_mag"];

        m_lbComeBack = transform.FindChild("UI_Info/Lb_RibirthInfo").GetComponent<UILabel>();
        m_lbComeBack.text = CDataManager.m_LocalText["comeback_mag1"];

        m_lbKillMsg = transform.FindChild("UI_Info/Lb_RewardInfo").GetComponent<UILabel>();
        // Kill count and reward are read once here, so later changes to them are not shown.
        m_lbKillMsg.text = string.Format(CDataManager.m_LocalText["kill_count_msg"], MainManager.instance.m_SimKillCount);

        m_lbReward = transform.FindChild("UI_Reward/UI_Reward0/Lb_Reward").GetComponent<UILabel>();
        m_lbReward.text = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr(MainManager.instance.m_SimReward));

        m_btGetReward = transform.FindChild("Bt_Rebirth").GetComponent<UIButton>();

        EventDelegate.Set(m_btGetReward.onClick, delegate ()
        {
            // The CONTINUE argument is passed, but ClickGetReward does not read it.
            this.ClickGetReward(blame_messages.NextStageState.CONTINUE);
        }
        );

        m_lbGetReward = m_btGetReward.transform.FindChild("Lb_Name").GetComponent<UILabel>();
        m_lbGetReward.text = CDataManager.m_LocalText["get_sim_reward"];
    }

    #endregion
    #region Private Methods

    private void ClickGetReward(blame_messages.NextStageState stageSelect)
    {
        // SetGoods reads m_SimReward before InitSimulationInfo runs on the next line.
        UserManager.instance.SetGoods(blame_messages.RewardType.Gold, MainManager.instance.m_SimReward);
        MainManager.instance.InitSimulationInfo();

        NpcManager.instance.SetSummonAllWork(false);
        // Saves the player entry at MYPLAYER_INDEX after the gold has been added.
        LocalDBManager.instance.PutCharacterData(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX]);
        // Removing the component through SceneManager is the last step, after all state changes
        // are done.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.SimulResult);
    }
    #endregion

}
