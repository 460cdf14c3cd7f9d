/*
 * Shows the day-of-the-week dungeon failure result. Init removes the in-game controls, fills in
 * the player's level, name and run time, wires five buttons and swaps the stage music for the
 * losing theme. Every button stops that theme and switches the main flow to contents. Retry and
 * lobby also clear InGameManager's fail flag. Retry, equip, toughen and skill rebuild the scene
 * stack first, with MyLobby at the bottom and their target state on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_DayOfTheWeekFail : BaseUIComponent
{
	public void Init(int nTime)
	{
		// The in-game HUD components are deleted so that only the result panel remains.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
		UILabel nameLabel = base.transform.Find("Sp_Info/Sp_Name/Lb_Value").GetComponent<UILabel>();
		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		string strName = playerInfo.strName;
		long level = playerInfo.level;
		// [FFB350]...[-] is NGUI color markup that colors only the level part, which is followed
		// by two spaces and the name.
		nameLabel.text = string.Format("[FFB350]Lv {0}[-]  {1}", level, strName);
		UILabel timeLabel = base.transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();
		// TimeSpan text under one day reads hh:mm:ss, and Substring(3) drops the hours. For
		// example, 125 seconds gives 00:02:05 and shows 02:05.
		timeLabel.text = TimeSpan.FromSeconds((double)nTime).ToString().Substring(3);
		UIButton lobbyButton = base.transform.Find("Bt_GoLobby").GetComponent<UIButton>();
		// Set replaces any earlier handler on the button instead of adding another.
		EventDelegate.Set(lobbyButton.onClick, delegate
		{
			this.ClickGoLobby();
		});
		UIButton retryButton = base.transform.Find("Bt_Retry").GetComponent<UIButton>();
		EventDelegate.Set(retryButton.onClick, delegate
		{
			this.ClickRetry();
		});
		UIButton equipButton = base.transform.Find("Sp_Info/Bt_Equip").GetComponent<UIButton>();
		EventDelegate.Set(equipButton.onClick, delegate
		{
			this.ClickBuyEquip();
		});
		UIButton toughenButton = base.transform.Find("Sp_Info/Bt_Toughen").GetComponent<UIButton>();
		EventDelegate.Set(toughenButton.onClick, delegate
		{
			this.ClickToughen();
		});
		UIButton skillButton = base.transform.Find("Sp_Info/Bt_Skill").GetComponent<UIButton>();
		EventDelegate.Set(skillButton.onClick, delegate
		{
			this.ClickSkill();
		});
		SoundManager.instance.Stop("Chapter_1", 0.4f);
		SoundManager.instance.PlayMusic("Result_lose");
	}

	private void ClickRetry()
	{
		InGameManager.instance.m_bIngameFail = false;
		SoundManager.instance.Stop("Result_lose", 0.4f);
		// Pushed bottom to top: MyLobby, then WorldMap, then DayOfTheWeekDungeon on top.
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.WorldMap);
		stack.Push(SceneManager.eSCENE_STATE.DayOfTheWeekDungeon);
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	private void ClickGoLobby()
	{
		InGameManager.instance.m_bIngameFail = false;
		SoundManager.instance.Stop("Result_lose", 0.4f);
		// Goes straight to the lobby instead of rebuilding a stack, and resets the game mode to
		// none before the flow change.
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	private void ClickBuyEquip()
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.Shop);
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	private void ClickToughen()
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.BlacksmithShop);
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	private void ClickSkill()
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		// Only MyLobby is pushed, so nothing else sits above the lobby.
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
