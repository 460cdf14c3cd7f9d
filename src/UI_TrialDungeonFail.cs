/*
 * Builds the trial dungeon failure screen from an elapsed time passed in by the caller. Init tears
 * down the in-game HUD and the pooled damage numbers, fills the player name, and starts the same
 * scrambled-digit time reveal as the clear screen. It then wires five buttons. Each navigation
 * handler either jumps to the player's lobby or rebuilds SceneManager's scene stack, and then asks
 * LoadingManager to switch the main flow, which performs the scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;

public class UI_TrialDungeonFail : BaseUIComponent {

	public void Init(int nTime, int nExp)
    {
        // Unlike the clear screen, this deletes CameraViewChange and Combo outright and empties
        // the damage number pool.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Combo);
        DamageUIManager.instance.RemoveDamageGroupPool();

        PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        UILabel lbName = transform.Find("UI_Infos/UI_Name/Sp_Background/Lb_Value").GetComponent<UILabel>();
        lbName.text = string.Format("[ffb350]Lv {0} [-] [fff7bf] {1} [-]", playerInfo.level, playerInfo.strName);

        UILabel lbTime = transform.Find("UI_Infos/UI_Time/Lb_Value").GetComponent<UILabel>();
        StartCoroutine(StartTimeAni(lbTime, nTime));

        UIButton btGoVillage = transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
        EventDelegate.Set(btGoVillage.onClick, () =>
        {
            ClickGoVillage();
        });

        // Retry reuses ClickGoLobby, so it returns to the trial tower lobby instead of restarting
        // the dungeon directly.
        UIButton btRetry = transform.Find("UI_Buttons/Bt_Retry").GetComponent<UIButton>();
        EventDelegate.Set(btRetry.onClick, () =>
        {
            ClickGoLobby();
        });

        UIButton btBuyEquip = transform.Find("UI_Buttons/Bt_BuyEquip").GetComponent<UIButton>();
        EventDelegate.Set(btBuyEquip.onClick, () =>
        {
            ClickBuyEquip();
        });

        UIButton btToughen = transform.Find("UI_Buttons/Bt_Toughen").GetComponent<UIButton>();
        EventDelegate.Set(btToughen.onClick, () =>
        {
            ClickToughen();
        });

        UIButton btSkill = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(btSkill.onClick, () =>
        {
            ClickSkill();
        });
    }

    private void ClickGoLobby()
    {
        Stack<SceneManager.eSCENE_STATE> scene_state = new Stack<SceneManager.eSCENE_STATE>();
        scene_state.Push(SceneManager.eSCENE_STATE.MyLobby);
        scene_state.Push(SceneManager.eSCENE_STATE.TrialTowerLobby);

        SceneManager.instance.ResetSceneStack(scene_state);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickGoVillage()
    {
        SceneManager.instance.GoDirectToMyLobby();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickBuyEquip()
    {
        // Shows a fixed one-button notice whose button text comes from the localized "ok" entry;
        // no navigation happens.
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
    }

    private void ClickToughen()
    {
        // The stack is built bottom-up: MyLobby goes in first and BlacksmithShop is pushed last,
        // so it ends on top.
        Stack<SceneManager.eSCENE_STATE> scene_state = new Stack<SceneManager.eSCENE_STATE>();
        scene_state.Push(SceneManager.eSCENE_STATE.MyLobby);
        scene_state.Push(SceneManager.eSCENE_STATE.BlacksmithShop);
        SceneManager.instance.ResetSceneStack(scene_state);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickSkill()
    {
        // Only MyLobby is on the rebuilt stack, so the skill button lands in the player's lobby.
        Stack<SceneManager.eSCENE_STATE> scene_state = new Stack<SceneManager.eSCENE_STATE>();
        scene_state.Push(SceneManager.eSCENE_STATE.MyLobby);

        SceneManager.instance.ResetSceneStack(scene_state);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    /// <summary>
    /// Same reveal as on the clear screen: 100 random readings about 0.01 s apart, then the real
    /// elapsed time.
    /// </summary>
    private IEnumerator StartTimeAni(UILabel lbTime, int nTime)
    {
        for (int i = 0; i < 100; ++i)
        {
            int n10Minute = Random.Range(0, 10);
            int n1Minute = Random.Range(0, 10);
            int n10Second = Random.Range(0, 10);
            int n1Second = Random.Range(0, 10);
            lbTime.text = string.Format("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);

            yield return new WaitForSeconds(0.01f);
        }

        // Substring(3) keeps the mm:ss part of TimeSpan's hh:mm:ss: 65 seconds gives "00:01:05",
        // shown as "01:05".
        lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);
    }

}
