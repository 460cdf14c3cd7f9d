/*
 * Popup that shows a quest's two rewards and its name. Its confirm button closes the popup and has
 * the scenario screen build its quest panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ScenarioReward : BaseUIComponent
{
    public void Init(ScenarioData data)
    {
        m_rewards = new List<UI_Scenario_Reward>();
        int i;
        // Uses the same two slots as UI_Scenario, index 0 for the random box and index 1 for gold,
        // but looks them up under UI_Rewards.
        for (i = 0; i < 2; ++i)
        {
            m_rewards.Add(transform.Find("UI_Rewards/Sp_Reward" + i).gameObject.AddComponent<UI_Scenario_Reward>());
            m_rewards[i].Init(null);
        }

        m_rewards[0].Init(data);
        m_rewards[1].Init(data.RewardGold);

        UIButton btConfirm = transform.Find("Bt_Confirm").GetComponent<UIButton>();
        EventDelegate.Set(btConfirm.onClick, () => { ClickConfirm(); });

        UILabel lbText = transform.Find("Sp_Title/Label").GetComponent<UILabel>();
        lbText.text = data.ScenarioName;
    }

    private List<UI_Scenario_Reward> m_rewards = null;

    public void ClickConfirm()
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ScenarioReward);
        // The cast assumes the current scene is a UI_Scenario and throws otherwise. m_TalkOnFlag
        // is set here and cleared again inside SetScenarioRewardFlag.
        UI_Scenario scene=(UI_Scenario)SceneManager.instance.GetCurrentScene();
        TalkManager.instance.m_TalkOnFlag = true; 
        scene.SetScenarioRewardFlag();
    }
}
