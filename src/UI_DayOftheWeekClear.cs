/*
 * Shows the day-of-the-week dungeon clear result: the player's level and name, the run time, and
 * the earned material's name, count and icon. It also swaps the stage music for the winning theme.
 * Retry rebuilds the scene stack with the dungeon selection on top, and the lobby button goes
 * straight to the lobby with the game mode reset. Both buttons stop the theme and switch the main
 * flow to contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_DayOftheWeekClear : BaseUIComponent
{
	public void Init(int nTime, ItemData material, long lMaterialNumber)
	{
		UILabel nameLabel = base.transform.Find("Sp_Info/Sp_Name/Lb_Value").GetComponent<UILabel>();
		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		string strName = playerInfo.strName;
		long level = playerInfo.level;
		nameLabel.text = string.Format("[FFB350]Lv {0}[-]  {1}", level, strName);
		UILabel timeLabel = base.transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();
		// Drops the hours from hh:mm:ss. For example, 3725 seconds gives 01:02:05 and shows 02:05.
		timeLabel.text = TimeSpan.FromSeconds((double)nTime).ToString().Substring(3);
		UIButton lobbyButton = base.transform.Find("Bt_GoLobby").GetComponent<UIButton>();
		EventDelegate.Set(lobbyButton.onClick, delegate
		{
			this.ClickGoVillage();
		});
		UIButton retryButton = base.transform.Find("Bt_Retry").GetComponent<UIButton>();
		EventDelegate.Set(retryButton.onClick, delegate
		{
			this.ClickRetry();
		});
		UILabel rewardNameLabel = base.transform.FindChild("Sp_Info/Sp_Reward/Lb_Name").GetComponent<UILabel>();
		// ItemNameId is followed directly by X and the count with no spaces, so a count of 5 ends
		// in X5.
		rewardNameLabel.text = material.ItemNameId + "X" + lMaterialNumber;
		UISprite rewardIcon = base.transform.FindChild("Sp_Info/Sp_Reward/Sp_Value").GetComponent<UISprite>();
		rewardIcon.atlas = ResourceManager.instance.GetAtlas(material.AtlasName);
		rewardIcon.spriteName = material.SpriteName;
		SoundManager.instance.Stop("Chapter_1", 0.4f);
		SoundManager.instance.PlayMusic("Result_win");
	}

	private void ClickRetry()
	{
		SoundManager.instance.Stop("Result_win", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.WorldMap);
		// DayOfTheWeekDungeon is pushed last, so it sits on top with WorldMap and MyLobby beneath
		// it.
		stack.Push(SceneManager.eSCENE_STATE.DayOfTheWeekDungeon);
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	private void ClickGoVillage()
	{
		SoundManager.instance.Stop("Result_win", 0.4f);
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
