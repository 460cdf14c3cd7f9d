/*
 * Gold dungeon result screen. SetData hides the in-game HUD, resumes the game, fills the player,
 * gold and time labels, and binds the retry and lobby buttons. Both buttons stop the result music
 * and hand control back to the contents flow. Retry goes through a rebuilt scene history, while
 * exit goes straight to the lobby.
 */
using UnityEngine;
using System.Collections;
using System;

public class UI_GoldDungeonResult : BaseUIComponent
{
    public void SetData(int nTime, uint nMonsterGold, int nClearGold)
    {
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons).gameObject.SetActive(false);

        // The camera view change part is checked first and is only hidden when present.
        if(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange) != null)
        {
            SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(false);
        }

        InGameManager.instance.ResumeGame();
        UILabel lbName = transform.Find("Sp_Info/Sp_Name/Lb_Value").GetComponent<UILabel>();
        PlayerInfo MyPlayer = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        string nickName = MyPlayer.strName;
        long level = MyPlayer.level;
        // The level is wrapped in colour markup, so level 12 reads Lv 12 followed by two spaces
        // and the nickname.
        lbName.text = string.Format("[FFB350]Lv {0}[-]  {1}", level, nickName);

        UILabel lbInfo = transform.Find("Sp_Info/Sp_Info/Lb_Value0").GetComponent<UILabel>();
        lbInfo.text = nMonsterGold.ToString("n0");

        UILabel lbTime = transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();
        // The time string drops the leading hours field: 125 seconds formats as 00:02:05 and shows
        // 02:05.
        lbTime.text = TimeSpan.FromSeconds(nTime).ToString().Substring(3);

        UILabel lbClear = transform.Find("Sp_Info/Sp_Info/Lb_Value1").GetComponent<UILabel>();
        // The n0 format adds group separators and no decimals, so 12345 reads 12,345 under a
        // culture using commas.
        lbClear.text = nClearGold.ToString("n0");

        UIButton btRetry = transform.Find("Bt_Retry").GetComponent<UIButton>();
        // EventDelegate.Set replaces earlier handlers, so calling SetData again does not stack
        // clicks.
        EventDelegate.Set(btRetry.onClick, delegate()
        {
            ClickRetry();
        });

        UIButton btGoLobby = transform.Find("Bt_GoLobby").GetComponent<UIButton>();
        EventDelegate.Set(btGoLobby.onClick, delegate()
        {
            ClickExit();
        });

        SoundManager.instance.Stop("Riad_Music", 0.4f);
        SoundManager.instance.PlayMusic("Result_win");
    }

    private void ClickRetry()
    {
        SoundManager.instance.Stop("Result_win", 0.4f);
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> NewHistory = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();
        NewHistory.Push(SceneManager.eSCENE_STATE.MyLobby);
        NewHistory.Push(SceneManager.eSCENE_STATE.WorldMap);
        // Because it is pushed last, the gold dungeon lobby sits on top of the rebuilt history,
        // above the world map and my lobby.
        NewHistory.Push(SceneManager.eSCENE_STATE.GoldDungeonLobby);

        SceneManager.instance.ResetSceneStack(NewHistory);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
        EventTriggerManager.instance.Destroy();
        NpcManager.instance.SetNpcActionStop();
    }
    
    private void ClickExit()
    {
        SoundManager.instance.Stop("Result_win", 0.4f);
        SceneManager.instance.GoDirectToMyLobby();
        
    	SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
        NpcManager.instance.SetNpcActionStop();
    }
}
