/*
 * Fills the scenario failure panel and routes the player onward. Init removes the in-game HUD
 * components, including the camera view button, tears down event triggers, shows the elapsed time
 * and quest name, and wires five buttons. Each button except the village one rebuilds the scene
 * stack with MyLobby at the bottom and its target on top, then switches the main flow to contents.
 * The skill button's stack holds only MyLobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UI_ScenarioFail : BaseUIComponent
{
    public void Init(int nTime, int nExp)
    {
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameScenario);

        EventTriggerManager.instance.Destroy();

        UILabel lbTime = transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();
        // Uses the same mm:ss trimming as the clear panel, so hours drop out: 3725 seconds prints
        // as 01:02:05 and is shown as 02:05.
        lbTime.text = TimeSpan.FromSeconds(nTime).ToString().Substring(3);

        UILabel lbTitle = transform.Find("Sp_Info/Sp_Title/Lb_Value").GetComponent<UILabel>();
        lbTitle.text = QuestManager.instance.CurrentQuest.ScenarioName;

        UIButton btSkill = transform.Find("Sp_Info/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(btSkill.onClick, () => { ClickSkill(); });

        UIButton btItem = transform.Find("Sp_Info/Bt_Item").GetComponent<UIButton>();
        EventDelegate.Set(btItem.onClick, () => { ClickBuyEquip(); });

        UIButton btToughen = transform.Find("Sp_Info/Bt_Toughen").GetComponent<UIButton>();
        EventDelegate.Set(btToughen.onClick, () => { ClickToughen(); });

        UIButton btGoVillage = transform.Find("Bt_GoVillage").GetComponent<UIButton>();
        EventDelegate.Set(btGoVillage.onClick, () => { ClickGoVillage(); });

        UIButton btRetry = transform.Find("Bt_Retry").GetComponent<UIButton>();
        // Retry returns to the scenario selection screen rather than reloading the map directly.
        EventDelegate.Set(btRetry.onClick, () => { ClickGoScenario(); });
    }
    void ClickGoScenario()
    {
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> stack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

        stack.Push(SceneManager.eSCENE_STATE.MyLobby);
        stack.Push(SceneManager.eSCENE_STATE.Scenario);

        SceneManager.instance.ResetSceneStack(stack);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
    void ClickGoVillage()
    {
        // Leaves through GoDirectToMyLobby instead of a rebuilt stack, and resets the game mode to
        // none, which the other buttons do not do.
        SceneManager.instance.GoDirectToMyLobby();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
    void ClickBuyEquip()
    {
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> stack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

        stack.Push(SceneManager.eSCENE_STATE.MyLobby);
        // Shop is pushed last, on top of MyLobby.
        stack.Push(SceneManager.eSCENE_STATE.Shop);

        SceneManager.instance.ResetSceneStack(stack);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

    }
    void ClickToughen()
    {
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> stack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

        stack.Push(SceneManager.eSCENE_STATE.MyLobby);
        // BlacksmithShop is pushed last, on top of MyLobby.
        stack.Push(SceneManager.eSCENE_STATE.BlacksmithShop);

        SceneManager.instance.ResetSceneStack(stack);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
    void ClickSkill()
    {
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> stack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

        // Only MyLobby is pushed; no skill screen is placed on the stack.
        stack.Push(SceneManager.eSCENE_STATE.MyLobby);

        SceneManager.instance.ResetSceneStack(stack);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
}
