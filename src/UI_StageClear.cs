/*
 * Shows the victory panel after a floor is cleared and then moves play on to the next floor. Awake
 * finds the widgets and instantiates the reward chest prefab under Panel/RewardBox with a
 * UI_RewardChest attached. It also hides the chest and the reward list. When the panel's
 * TweenPosition finishes, the chest appears and plays its pop-up animation, and FixedUpdate
 * reveals the rewards once the chest reports it has opened. Init fills in the name, level,
 * experience, stars and boss drop, and restarts the countdown that FixedUpdate runs.
 * SetAdditionalRewardInfo must come before Init for a second reward button to show, and
 * ClickGoNext, from the button or the countdown, closes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine.Unity;

public class UI_StageClear : BaseUIComponent {

	private ItemData	m_RewardItem;
	/// <summary>
	/// Seconds left on the auto-advance countdown. Awake and Init both set it to 10.9, and it only
	/// falls once m_waitTime has passed 0.5.
	/// </summary>
	private float		m_NextTimer;
	/// <summary>
	/// Time since Init, counted only while the timer is not stopped, so the countdown holds still
	/// for the first 0.5 s.
	/// </summary>
	private float		m_waitTime;
	/// <summary>
	/// FixedUpdate shows this while InGameManager's m_StopTimer is set and hides it otherwise.
	/// </summary>
	private GameObject warnObj;
	private GameObject	m_RewardObj; 
	private Transform	m_BtReward01;
	private Transform	m_BtReward02;

	private GameObject	m_RewardBoxObj;
	private Transform	uiRewardBox;

	// text
	private UILabel		m_LbMaxlvMsg;

	private UILabel		m_LbRewardMat_Name;
	private UISprite	m_SpRewardMat_Icon;

	private UIButton	m_BtNext;
	private UI_RewardChest m_RewardChest;

	private TweenPosition m_TwPos;
	/// <summary>
	/// Count for the second reward button. It is set through SetAdditionalRewardInfo, read by
	/// SetAdditionalReward and reset to 0 by ClickGoNext, and 0 means only the first button is
	/// shown.
	/// </summary>
	private int m_AddRewardCount;

	void Awake () {
		m_NextTimer = 10.9f;

		m_BtNext = this.transform.FindChild("Panel/Bt_Next").GetComponent<UIButton>();
		m_BtNext.gameObject.SetActive(false);

		warnObj = this.transform.FindChild("Panel/UI_Warn").gameObject;
		warnObj.SetActive(false);

		// The tween is optional; with no TweenPosition on this object, FinishTweenPosition never
		// runs and the chest stays hidden.
		m_TwPos = this.transform.GetComponent<TweenPosition>();
		if(m_TwPos != null) {
			EventDelegate.Set(m_TwPos.onFinished, delegate() {
				FinishTweenPosition();
			});
		}

		m_RewardObj	= this.transform.FindChild("Panel/Rewards").gameObject;
		
		uiRewardBox	= this.transform.FindChild("Panel/RewardBox");
		// Resources.Load returns the prefab asset, and NGUITools.AddChild instantiates a copy
		// under RewardBox; the field is then overwritten to point at that instance.
		m_RewardBoxObj = (GameObject)Resources.Load("Reward_Spine/reward_chestPrefab", typeof(GameObject));
		m_RewardBoxObj = NGUITools.AddChild(uiRewardBox.gameObject, m_RewardBoxObj);
		m_RewardBoxObj.transform.localPosition = new Vector3(0.0f, -210.0f);
		m_RewardBoxObj.transform.localScale = new Vector3(70.0f, 70.0f, 70.0f);

		//Text
		m_LbMaxlvMsg = this.transform.FindChild("Panel/Exp/Lb_Msg").GetComponent<UILabel>();
		m_LbMaxlvMsg.text = CDataManager.m_LocalText["player_maxlevel"];

		// Awake shows the max-level message only once the level has reached m_MaxLevel, and Init
		// repeats the check each time the panel opens.
		if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].level >= PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxLevel) {
			m_LbMaxlvMsg.gameObject.SetActive(true);
		}else{
			m_LbMaxlvMsg.gameObject.SetActive(false);
		}

		m_RewardChest = m_RewardBoxObj.AddComponent<UI_RewardChest>();

		if(m_RewardChest != null)
			m_RewardChest.SetSpine();

		// Both start hidden: the tween callback reveals the chest, and FixedUpdate reveals the
		// rewards after the chest opens.
		m_RewardBoxObj.SetActive(false);
		m_RewardObj.SetActive(false);
	}

	void FixedUpdate() {
		if (!InGameManager.instance.m_StopTimer)
		{
			if(warnObj.activeSelf)
				warnObj.SetActive(false);

			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each call advances
			// both timers by one fixed step.
			m_waitTime += Time.deltaTime;
			if (m_waitTime > 0.5f)
			{
				m_NextTimer -= Time.deltaTime;
				// The first threshold reached triggers the advance: from 10.9, after the 0.5 s
				// hold, it takes 5.4 s to reach 5.5, so about 5.9 s after Init. Once ClickGoNext
				// sets m_bAutoNextFloor, neither check fires again while the flag stays true.
				if (m_NextTimer <= 5.5f && !InGameManager.instance.m_bAutoNextFloor) {
					ClickGoNext();
				}
				if (m_NextTimer <= 0f  && !InGameManager.instance.m_bAutoNextFloor) {
					ClickGoNext();
				}
			}
		}
		else
		{
			if (!warnObj.activeSelf)
				warnObj.SetActive(true);
		}
			 
		// Polls the chest's m_bFinishOpenBox flag; clearing it after showing the rewards makes
		// this block run once each time the flag is raised.
		if(m_RewardChest != null && m_RewardChest.m_bFinishOpenBox) {
			m_RewardObj.SetActive(true);
			m_RewardChest.m_bFinishOpenBox = false;
		}
	}
	/// <summary>
	/// Runs when the slide-in tween ends: moves the chest holder to x -262, shows the chest and
	/// starts its box_pop_up animation on the m_RewardChest created in Awake.
	/// </summary>
	private void FinishTweenPosition() {
		uiRewardBox.localPosition = new Vector3(-262.0f, 0f, 0f);
		m_RewardBoxObj.SetActive(true);
		m_RewardChest.SetAnimation("box_pop_up");
	}

	/// <summary>
	/// Opens the panel and fills it for the floor just cleared, resetting both countdown fields so
	/// each opening gets a fresh window of about 5.9 s.
	/// </summary>
	public void Init(int nTime, double nGold, int nCoin, int nCash, long nExp, ItemData rewardItem) {
		// The GameObject is activated first because Unity cannot start the coroutines below on an
		// inactive object.
		SetActiveStageClear (true);
		m_waitTime = 0.0f;
		m_NextTimer = 10.9f;

		m_RewardItem = rewardItem;

		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		UILabel lbName 		= this.transform.Find ("Panel/Lb_name").GetComponent<UILabel> ();
		lbName.text = string.Format ("{0}", playerInfo.strName);

		float maxExp 		= PlayerManager.instance.GetFactorInfoMaxExp(playerInfo);

		UISlider slExp 		= this.transform.Find ("Panel/Exp/Gauge").GetComponent<UISlider> ();
		UILabel lbExp 		= this.transform.Find ("Panel/Exp/Lb_point").GetComponent<UILabel> ();
		UILabel lbExpValue 		= this.transform.Find ("Panel/Exp/Lb_exp").GetComponent<UILabel> ();
		UILabel lbLv		= this.transform.Find ("Panel/Exp/Lb_lv").GetComponent<UILabel> ();
		lbLv.text = string.Format(CDataManager.m_LocalText["level_short"]+" {0}", playerInfo.level);

		GameObject	_levelUpTextObj = this.transform.FindChild("Panel/Exp/levelup_text").gameObject;
		// The level-up banner follows InGameManager's m_bLevelUp flag as it stands when Init runs.
		_levelUpTextObj.SetActive(InGameManager.instance.m_bLevelUp);

		// At max level the bar and both experience labels are hidden and no experience animation
		// runs. Tutorialcomplete, which StartExpAni calls at its end, is therefore not reached in
		// this branch.
		if(playerInfo.level >= playerInfo.m_MaxLevel) {
			//환생가능 체킹
			int maxRebornLevel = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_REBORN_LEVEL(0);
			m_LbMaxlvMsg.text = CDataManager.m_LocalText["player_maxlevel"];
			if(playerInfo.m_RebirthLevel < maxRebornLevel) {
				// This appends to the label text, which is reset to the max-level message just
				// above on every Init.
				m_LbMaxlvMsg.text = m_LbMaxlvMsg.text + "\n환생레벨을 올려주세요!";
			}
			
			m_LbMaxlvMsg.gameObject.SetActive(true);
			slExp.gameObject.SetActive(false);
			lbExp.gameObject.SetActive(false);
			lbExpValue.gameObject.SetActive(false);
		}else{
			m_LbMaxlvMsg.gameObject.SetActive(false);
			slExp.gameObject.SetActive(true);
			lbExp.gameObject.SetActive(true);
			lbExpValue.gameObject.SetActive(true);

			StartCoroutine (StartExpAni (lbExp, slExp, playerInfo.exp, maxExp, nExp)); 
		}

		// All three stars are hidden first so StartAni can show them one at a time.
		GameObject goStar0 		= this.transform.Find ("Panel/Victory/ico_star_left").gameObject;
		goStar0.SetActive (false);
		GameObject goStar1 		= this.transform.Find ("Panel/Victory/ico_star").gameObject;
		goStar1.SetActive (false);
		GameObject goStar2 		= this.transform.Find ("Panel/Victory/ico_star_right").gameObject;
		goStar2.SetActive (false);
		StartCoroutine (StartAni (goStar0, goStar1, goStar2));

		m_BtReward01 = this.transform.FindChild("Panel/Rewards/UI_Reward/Bt_Reward01");
		UISprite spReward 		= this.transform.FindChild ("Panel/Rewards/UI_Reward/Bt_Reward01/chest_icon").GetComponent<UISprite> ();
		UILabel lbCoin		= this.transform.FindChild ("Panel/Rewards/UI_Reward/Bt_Reward01/Lb_Name").GetComponent<UILabel> ();

		m_BtReward02 = this.transform.FindChild("Panel/Rewards/UI_Reward/Bt_Reward02");
		m_SpRewardMat_Icon 		= this.transform.FindChild ("Panel/Rewards/UI_Reward/Bt_Reward02/chest_icon").GetComponent<UISprite> ();
		m_LbRewardMat_Name		= this.transform.FindChild ("Panel/Rewards/UI_Reward/Bt_Reward02/Lb_Name").GetComponent<UILabel> ();
		// SetAdditionalReward uses m_BtReward01, m_BtReward02 and m_LbRewardMat_Name, so it must
		// come after the lookups above.
		SetAdditionalReward();

		UILabel lbReward 		= this.transform.FindChild ("Panel/Rewards/Lb_reward").GetComponent<UILabel> ();
		lbReward.text = CDataManager.m_LocalText["reward_booty"];
		SetReward (spReward, lbCoin);

		
		// Fades out the chapter track for the theme of the map last played over 0.4 s, then starts
		// the win music.
		SoundManager.instance.Stop("Chapter_" + MapManager.instance.LastPlayMapData.ThemeIndex, 0.4f);
		SoundManager.instance.PlayMusic ("Result_win");

		UIButton btNext 		= this.transform.FindChild ("Panel/Bt_Next").GetComponent<UIButton> ();
		btNext.gameObject.SetActive(true);
		// EventDelegate.Set replaces earlier handlers, so opening the panel again does not stack
		// ClickGoNext calls.
		EventDelegate.Set (btNext.onClick, () => {
			ClickGoNext ();
		});
	}

	public void SetActiveStageClear(bool bActive) {
		gameObject.SetActive (bActive);
	}



	/// <summary>
	/// Must be called before Init, which reads the count through SetAdditionalReward; the value
	/// lasts until ClickGoNext resets it.
	/// </summary>
	public void SetAdditionalRewardInfo(int rewardCount) {
		m_AddRewardCount = rewardCount;
	}

	/// <summary>
	/// With count 0 the first button sits alone at x 0. With any other count, e.g. 3, the second
	/// label shows the fixed prefix with 3, and the buttons sit at x -95 and 115.
	/// </summary>
	public void SetAdditionalReward() {
		if(m_AddRewardCount == 0) {
			m_BtReward01.localPosition = new Vector3(0.0f, -170f);
			m_BtReward01.gameObject.SetActive(true);
			m_BtReward02.gameObject.SetActive(false);
		}else{
			m_LbRewardMat_Name.text = string.Format("사자의서 x {0}", m_AddRewardCount);

			m_BtReward01.localPosition = new Vector3(-95.0f, -170f);
			m_BtReward02.localPosition = new Vector3(115.0f, -170f);
			m_BtReward01.gameObject.SetActive(true);
			m_BtReward02.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Fills the first reward button according to InGameManager's boss drop type. A drop type with
	/// no case here leaves the button, its labels and the no-reward label as they were.
	/// </summary>
	private void SetReward(UISprite spReward, UILabel lbReward) {
		GameObject _rewardObj = this.transform.FindChild("Panel/Rewards/UI_Reward").gameObject;
		UILabel lbNotReward	  = this.transform.FindChild ("Panel/Rewards/Lb_rewardNot").GetComponent<UILabel> ();
		UILabel _lbDiff		  = this.transform.FindChild ("Panel/Rewards/UI_Reward/Bt_Reward01/Lb_Diff").GetComponent<UILabel> ();
		UISprite _spDiffUp	  = this.transform.FindChild ("Panel/Rewards/UI_Reward/Bt_Reward01/Sp_DiffUp").GetComponent<UISprite> ();
		
		eDROP_TYPE eBossDropType = InGameManager.instance.m_BossDropType;
		
		
		switch (eBossDropType)
		{
		case eDROP_TYPE.RANDOMBOX_ALL:
			// A random-box drop with no item shows the localized cant_reward text in place of the
			// reward button.
			if (null == InGameManager.instance.m_BossDropItem) {
				_rewardObj.SetActive(false);
				lbNotReward.text = CDataManager.m_LocalText["cant_reward"];
				lbNotReward.gameObject.SetActive(true);
			} else {
				_rewardObj.SetActive(true);
				lbNotReward.gameObject.SetActive(false);
				
				spReward.atlas = ResourceManager.instance.GetAtlas (InGameManager.instance.m_BossDropItem.AtlasName);
				spReward.spriteName = InGameManager.instance.m_BossDropItem.SpriteName;
				
				// Items from the GEMSTONE_B atlas get a 59x63 icon and all others 106x102;
				// MakePixelPerfect runs first, and the explicit size then overrides it.
				if(InGameManager.instance.m_BossDropItem.AtlasName.Equals("GEMSTONE_B")) {
					spReward.MakePixelPerfect();
					spReward.height = 63;
					spReward.width = 59;
				}else{
					spReward.MakePixelPerfect();
					spReward.width = 106; spReward.height = 102;
				}
				
				lbReward.text = InGameManager.instance.m_BossDropItem.ItemNameId + "\n (" + ItemManager.instance.GetGradeText (InGameManager.instance.m_BossDropItem.Grade)+")";
				Color drawColorGraded = ItemManager.instance.GetColorOfGrade (InGameManager.instance.m_BossDropItem.Grade);
				lbReward.color =drawColorGraded ;

				// For equipment, compares the drop with the item equipped in the same sub-kind
				// slot. An empty slot counts as 0, so the drop's whole stat average becomes the
				// gain.
				if(InGameManager.instance.m_BossDropItem.ItemKind == ItemData.eITEM_KIND.EQUIP) {
					ItemData equipedItem = GetEquipedItem(InGameManager.instance.m_BossDropItem);
					float beforeValue = equipedItem != null ? InventoryManager.instance.GetItemStatAverageValue(equipedItem, equipedItem.enchantLevel) : 0f;
					float afterValue = InventoryManager.instance.GetItemStatAverageValue(InGameManager.instance.m_BossDropItem, InGameManager.instance.m_BossDropItem.enchantLevel);
					float diff = afterValue - beforeValue;

					// The value and up arrow appear only for a gain of at least 1. With an
					// equipped average of 120, a drop of 125.5 gives 5.5 and is shown, while a
					// drop of 120.4 gives 0.4 and both are hidden.
					if(diff >= 1f) {
						_lbDiff.gameObject.SetActive(true);
						_spDiffUp.gameObject.SetActive(true);

						switch (InGameManager.instance.m_BossDropItem.ItemSubKind)
						{
						case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
						case ItemData.eITEM_SUB_KIND.HAND_LEFT:
							break;
						case ItemData.eITEM_SUB_KIND.HELMET:
							break;
						case ItemData.eITEM_SUB_KIND.CHEST:
							break;
						case ItemData.eITEM_SUB_KIND.GLOVES:
							break;
						case ItemData.eITEM_SUB_KIND.PANTS:
							break;
						case ItemData.eITEM_SUB_KIND.SHOES:
							break;
						}

						_lbDiff.text = UI_Menu.NumToUnitStr(diff);
					}else{
						_lbDiff.gameObject.SetActive(false);
						_spDiffUp.gameObject.SetActive(false);
					}
				}else{
					_lbDiff.gameObject.SetActive(false);
					_spDiffUp.gameObject.SetActive(false);
				}
			}
			break;
		// Pet drops use the summon icon and name from m_BossDropPet with a fixed beige text
		// colour, and no stat comparison is made.
		case eDROP_TYPE.PET:
			_rewardObj.SetActive(true);
			lbNotReward.gameObject.SetActive(false);
			spReward.atlas = ResourceManager.instance.GetAtlas ("UI_IGCOMMON_A");
			spReward.spriteName = InGameManager.instance.m_BossDropPet.m_PlayerSummonIconName;
			
			spReward.MakePixelPerfect();
			spReward.width = 106; spReward.height = 102;
			
			lbReward.text = InGameManager.instance.m_BossDropPet.m_PlayerSummonName;
			lbReward.color = new Color(210.0f/255.0f, 202.0f/255.0f, 185.0f/255.0f);

			_lbDiff.gameObject.SetActive(false);
			_spDiffUp.gameObject.SetActive(false);
			break;
		// Gold drops show the amount from InGameItemManager, formatted by NumToUnitStr2, in the
		// same fixed colour as pets.
		case eDROP_TYPE.GOLD:
			_rewardObj.SetActive(true);
			lbNotReward.gameObject.SetActive(false);
			spReward.atlas = ResourceManager.instance.GetAtlas ("UI_IGCOMMON_A");
			spReward.spriteName = "icon_popup_gold";
			
			spReward.MakePixelPerfect();
			spReward.width = 85; spReward.height = 80;
			
			lbReward.text = UI_Menu.NumToUnitStr2(InGameItemManager.instance.getBossDropGoldNum()) + " Gold";
			lbReward.color = new Color(210.0f/255.0f, 202.0f/255.0f, 185.0f/255.0f);

			_lbDiff.gameObject.SetActive(false);
			_spDiffUp.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Returns the item equipped in the slot matching the given item's sub-kind, or null when that
	/// slot is empty.
	/// </summary>
	protected ItemData GetEquipedItem(ItemData itemData) {
		Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dic = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].curEquipItems.m_dicItems;
		
		if(dic.ContainsKey(itemData.ItemSubKind)) {
			return PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].curEquipItems.m_dicItems[itemData.ItemSubKind];
		}else{
			return null;
		}
	}

	/// <summary>
	/// Leaves the panel for the next floor. It does nothing while the timer is stopped, so neither
	/// the button nor the countdown can advance then.
	/// </summary>
	private void ClickGoNext() {
		if (InGameManager.instance.m_StopTimer)
		{
			return;
		}
		// Clearing the count means the next panel shows one reward button unless
		// SetAdditionalRewardInfo is called again.
		m_AddRewardCount = 0;
		// Setting this flag also stops FixedUpdate's countdown checks from calling this method
		// again.
		InGameManager.instance.m_bAutoNextFloor = true;

		EventTriggerManager.instance.VictorySceneEndEvent();
		InGameManager.instance.SetNextFloor ();
		// Deactivating the panel also stops any of its coroutines that are still running.
		SetActiveStageClear (false);
	}

	/// <summary>
	/// Completes the tutorial step only when the tutorial is unfinished, the player is on floor 3
	/// with m_MaxRebirthTimes 0, and m_FoorStepInStep is 2.
	/// </summary>
	private void Tutorialcomplete()
	{
		if(!TutorialManager.instance.m_CompleteTutoria
		   && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 3
		   && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0
		   && TutorialManager.instance.m_FoorStepInStep == 2
		   )
		{
			TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
		}

		return;
	}

	/// <summary>
	/// Reveals the left, middle and right stars 0.1 s apart, relying on Init having hidden them.
	/// </summary>
	private IEnumerator StartAni(GameObject goStar0, GameObject goStar1, GameObject goStar2) {
		goStar0.SetActive (true);

		yield return new WaitForSeconds (0.1f);
		goStar1.SetActive (true);

		yield return new WaitForSeconds (0.1f);
		goStar2.SetActive (true);
	}
	/// <summary>
	/// Fills the bar in 100 steps of at least 0.01 s each, e.g. exp 300 of max 1200 gives a ratio
	/// of 0.25, so each step adds 0.0025. Meanwhile the label flickers random values between 0 and
	/// nGainExp.
	/// </summary>
	private IEnumerator StartExpAni(UILabel lbExp, UISlider slExp, long nCurrentExp, float nMaxExp, long nGainExp) {
		slExp.value = 0;
		for (int i=0; i<100; i++) {
			slExp.value += (float)((nCurrentExp/nMaxExp)/100f);
			lbExp.text = string.Format (" +{0}", (long)UnityEngine.Random.Range (0f, nGainExp));
			yield return new WaitForSeconds (0.01f);
		}
		// Sets the exact ratio at the end so rounding from the 100 additions cannot leave the bar
		// off, then shows the real gain and checks tutorial completion.
		slExp.value = nCurrentExp/nMaxExp;
		lbExp.text = string.Format (" +{0}", nGainExp.ToString ());

		Tutorialcomplete();
	}
	/// <summary>
	/// Flickers random mm:ss digits for 100 steps, then shows the real time. TimeSpan.ToString
	/// gives hh:mm:ss and Substring(3) drops the hours, so 125 s shows 02:05.
	/// </summary>
	private IEnumerator StartTimeAni(UILabel lbTime, int nTime) {
		for (int i=0; i<100; i++) {
			int n10Minute = UnityEngine.Random.Range (0, 10);
			int n1Minute = UnityEngine.Random.Range (0, 10);
			int n10Second = UnityEngine.Random.Range (0, 10);
			int n1Second = UnityEngine.Random.Range (0, 10);
			lbTime.text = string.Format ("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);
			yield return new WaitForSeconds (0.01f);
		}
		lbTime.text = TimeSpan.FromSeconds (nTime).ToString ().Substring (3);
	}
	/// <summary>
	/// The flicker runs from 0 to just below 10 to the power of the digit count, e.g. 4321 gives
	/// Range(0, 10000), so it never shows more digits than the final amount.
	/// </summary>
	private IEnumerator StartGoldAni(UILabel lbGold, long nGold) {
		for (int i=0; i<100; i++) {
			lbGold.text = UnityEngine.Random.Range (0, (int)Math.Pow (10, nGold.ToString ().Length)).ToString ();
			yield return new WaitForSeconds (0.01f);
		}
		lbGold.text = nGold.ToString ();
		
	}
}
