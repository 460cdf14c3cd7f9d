/*
 * Shows the defeat screen. Init removes the in-game HUD components and the damage-number pool,
 * fills in the player's level and name, runs count-up animations for experience, gold and play
 * time, wires the buttons, and swaps the chapter music for the lose track. Each button except
 * Skill clears InGameManager's m_bIngameFail, stops the lose music and switches the main flow to
 * eCONTENTS. They differ only in which scene or scene stack they set first, while Skill just opens
 * the Skill UI component over this screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UI_StageFail : BaseUIComponent {
	public void Init(int nTime, int nExp, int nGold) {
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.InGameButtons);
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.CameraViewChange);
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.BossHP);
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Combo);

		DamageUIManager.instance.RemoveDamageGroupPool ();

		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		UILabel lbLevel 	= this.transform.Find ("UI_Infos/UI_Name/Lb_Value").GetComponent<UILabel> ();
		lbLevel.text = string.Format ("{0}", playerInfo.level);

		UILabel lbName 		= this.transform.Find ("UI_Infos/UI_Name/Lb_Name").GetComponent<UILabel> ();
		lbName.text = string.Format ("{0}", playerInfo.strName);

		UISlider slExp 		= this.transform.Find ("UI_Infos/UI_Exp/Sl").GetComponent<UISlider> ();
		float maxExp 		= PlayerManager.instance.GetFactorInfoMaxExp(playerInfo);
		
		UILabel lbExp 		= this.transform.Find ("UI_Infos/UI_Exp/Lb_Value").GetComponent<UILabel> ();

		// The three animations run side by side, each for 100 steps of at least 0.01 s.
		StartCoroutine (StartExpAni (lbExp, slExp, playerInfo.exp, maxExp, nExp)); 

		UILabel lbGold 		= this.transform.Find ("UI_Infos/UI_Gold/Lb_Value").GetComponent<UILabel> ();
		StartCoroutine (StartGoldAni (lbGold, nGold)); 

		UILabel lbTime 		= this.transform.Find ("UI_Infos/UI_Time/Lb_Value").GetComponent<UILabel> ();
		StartCoroutine (StartTimeAni (lbTime, nTime));

		UIButton btGoVillage 		= this.transform.Find ("UI_Buttons/Bt_GoVillage").GetComponent<UIButton> ();
		// EventDelegate.Set replaces earlier handlers, so calling Init again leaves one handler on
		// each button.
		EventDelegate.Set (btGoVillage.onClick, () => {
			ClickGoVillage ();
		});

		UIButton btRetry 		= this.transform.Find ("UI_Buttons/Bt_Retry").GetComponent<UIButton> ();
		EventDelegate.Set (btRetry.onClick, () => {
			ClickRetry ();
		});
		
		UIButton btChapter		= this.transform.Find ("UI_Buttons/Bt_Chapter").GetComponent<UIButton> ();
		EventDelegate.Set (btChapter.onClick, () => {
			ClickChapter();
		});

		UIButton btGoPrev 		= this.transform.Find ("UI_Buttons/Bt_GoPrev").GetComponent<UIButton> ();
		EventDelegate.Set (btGoPrev.onClick, () => {
			ClickPrevStage ();
		});

		GameObject goBlockImg 			= this.transform.Find ("UI_Buttons/Bt_GoPrev/Sp_Block").gameObject;

		UIButton btBuyEquip 		= this.transform.Find ("UI_Infos/Bt_BuyEquip").GetComponent<UIButton> ();
		EventDelegate.Set (btBuyEquip.onClick, () => {
			ClickBuyEquip ();
		});

		UIButton btToughen 		= this.transform.Find ("UI_Infos/Bt_Toughen").GetComponent<UIButton> ();
		EventDelegate.Set (btToughen.onClick, () => {
			ClickToughen ();
		});

		UIButton btSkill 		= this.transform.Find ("UI_Infos/Bt_Skill").GetComponent<UIButton> ();
		EventDelegate.Set (btSkill.onClick, () => {
			ClickSkill ();
		});

		SoundManager.instance.Stop("Chapter_" + MapManager.instance.LastPlayMapData.ThemeIndex, 0.4f);
		SoundManager.instance.PlayMusic ("Result_lose");
	}
 
	/// <summary>
	/// Returns to the stage lobby; ClickPrevStage takes exactly the same steps.
	/// </summary>
	private void ClickRetry() {
		InGameManager.instance.m_bIngameFail = false;

		SoundManager.instance.Stop ("Result_lose", 0.4f);
		SceneManager.instance.GoDirectToStageLobby ();
		LoadingManager.instance.ChanageMainFlow (eMAIN_FLOW.eCONTENTS);
	}
	
	private void ClickPrevStage() {
		InGameManager.instance.m_bIngameFail = false;

		SoundManager.instance.Stop ("Result_lose", 0.4f);
		SceneManager.instance.GoDirectToStageLobby ();
		LoadingManager.instance.ChanageMainFlow (eMAIN_FLOW.eCONTENTS);
	}
	
	private void ClickGoVillage() {
		InGameManager.instance.m_bIngameFail = false;

		SoundManager.instance.Stop ("Result_lose", 0.4f);
		SceneManager.instance.GoDirectToMyLobby();
		// Besides going to the player's lobby, this resets the game mode to eMODE_NONE before the
		// flow change.
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow (eMAIN_FLOW.eCONTENTS);
	}

	private void ClickChapter() {
		InGameManager.instance.m_bIngameFail = false;

		SoundManager.instance.Stop ("Result_lose", 0.4f);
		// Order matters: MyLobby is pushed first and StageSelect last, so StageSelect is the top
		// scene with MyLobby beneath it.
		Stack<SceneManager.eSCENE_STATE> lobbyStack = new Stack<SceneManager.eSCENE_STATE> ();
		lobbyStack.Push (SceneManager.eSCENE_STATE.MyLobby);
		lobbyStack.Push (SceneManager.eSCENE_STATE.StageSelect);
		SceneManager.instance.ResetSceneStack(lobbyStack);
		LoadingManager.instance.ChanageMainFlow (eMAIN_FLOW.eCONTENTS);
	}

	private void ClickBuyEquip() {
		GotoContentsMenu (SceneManager.eSCENE_STATE.Shop);
	}

	private void ClickToughen() {
		GotoContentsMenu (SceneManager.eSCENE_STATE.BlacksmithShop);
	}

	/// <summary>
	/// Unlike the other buttons, this keeps the fail screen, m_bIngameFail and the lose music as
	/// they are.
	/// </summary>
	private void ClickSkill() {
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Skill);
	}

	/// <summary>
	/// Shared by the shop and blacksmith buttons: builds a stack with MyLobby under the given
	/// state, so the chosen menu opens on top of the lobby.
	/// </summary>
	private void GotoContentsMenu(SceneManager.eSCENE_STATE state) {
		SoundManager.instance.Stop ("Result_lose", 0.4f);
		InGameManager.instance.m_bIngameFail = false;

		Stack<SceneManager.eSCENE_STATE> lobbyStack = new Stack<SceneManager.eSCENE_STATE> ();
		lobbyStack.Push (SceneManager.eSCENE_STATE.MyLobby);
		lobbyStack.Push (state);
		SceneManager.instance.ResetSceneStack(lobbyStack);
		LoadingManager.instance.ChanageMainFlow (eMAIN_FLOW.eCONTENTS);
	}

	#region Anim
	/// <summary>
	/// The bar fills as in the stage-clear version, but the label flickers from 0 to just below 10
	/// to the digit count, e.g. a gain of 250 flickers over 0 to 999, before the real value
	/// appears.
	/// </summary>
	private IEnumerator StartExpAni(UILabel lbExp, UISlider slExp, long nCurrentExp, float nMaxExp, int nGainExp) {
		slExp.value = 0f;
		for (int i=0; i<100; i++) {
			slExp.value += nCurrentExp/nMaxExp/100f;
			lbExp.text = string.Format ("+{0}", UnityEngine.Random.Range (0, (int)Math.Pow (10, nGainExp.ToString ().Length)));
			yield return new WaitForSeconds (0.01f);
		}
		slExp.value = nCurrentExp/nMaxExp;
		lbExp.text = string.Format ("+{0}", nGainExp.ToString ());
	}
	private IEnumerator StartTimeAni(UILabel lbTime, int nTime) {
		for (int i=0; i<100; i++) {
			int n10Minute = UnityEngine.Random.Range (0, 10);
			int n1Minute = UnityEngine.Random.Range (0, 10);
			int n10Second = UnityEngine.Random.Range (0, 10);
			int n1Second = UnityEngine.Random.Range (0, 10);
			lbTime.text = string.Format ("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);
			yield return new WaitForSeconds (0.01f);
		}
		// Substring(3) drops the hours from hh:mm:ss, so 75 s shows 01:15.
		lbTime.text = TimeSpan.FromSeconds (nTime).ToString ().Substring (3);
	}
	/// <summary>
	/// Flickers random numbers with at most as many digits as nGold for 100 steps, e.g. 950 gives 0
	/// to 999, then shows the real amount.
	/// </summary>
	private IEnumerator StartGoldAni(UILabel lbGold, int nGold) {
		for (int i=0; i<100; i++) {
			lbGold.text = UnityEngine.Random.Range (0, (int)Math.Pow (10, nGold.ToString ().Length)).ToString ();
			yield return new WaitForSeconds (0.01f);
		}
		lbGold.text = nGold.ToString ();
		
	}
	#endregion
}
