/*
 * Fills the scenario clear panel. It removes the in-game HUD components, tears down event
 * triggers, and shows the elapsed time and the current quest's name; its OK button returns the
 * player to the scenario screen stacked above the lobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UI_ScenarioClear : BaseUIComponent
{
    public void Init(int nTime)
    {
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameScenario);

        EventTriggerManager.instance.Destroy();

        UILabel lbTime = transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();
        // For times under a day, TimeSpan prints hh:mm:ss, and dropping the first three characters
        // leaves mm:ss; 125 seconds gives 00:02:05, shown as 02:05.
        lbTime.text = TimeSpan.FromSeconds(nTime).ToString().Substring(3);
        UIButton btOK = transform.Find("Sp_Info/Bt").GetComponent<UIButton>();
        EventDelegate.Set(btOK.onClick, () => { ClickGoLobby(); });

        UILabel lbTitle = transform.Find("Sp_Info/Sp_Title/Lb_Value").GetComponent<UILabel>();
        lbTitle.text = QuestManager.instance.CurrentQuest.ScenarioName;
    }
    void ClickGoLobby()
    {
        QuestManager.instance.m_bFinishScenario = false;
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> stack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

        stack.Push(SceneManager.eSCENE_STATE.MyLobby);
        // Scenario is pushed last, so it sits on top of MyLobby.
        stack.Push(SceneManager.eSCENE_STATE.Scenario);

        SceneManager.instance.ResetSceneStack(stack);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

        // Set so that UI_Scenario.Awake builds its quest panel when the scenario screen opens.
        TalkManager.instance.m_TalkOnFlag = true;
    }
}
