/*
 * Drives the PvP lobby screen. It fills in the player's own stats and pets, shows a 3D model of
 * the player's character, and builds models of up to three top rankers on a podium. It starts
 * matchmaking either with a ticket or, through a confirm popup, by paying gems. Awake caches
 * labels and wires buttons; the owner then calls SetActive(true), which hides the main UI camera
 * and builds the player model, and passes server data in through SetMyInfo, SetMyPets and
 * SetTopRankers. SetActive(false) tears the models down and restores the in-game UI, while ticket
 * state and the player's record are read from PlayerManager's local player entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using blame_messages;

/// <summary>
/// Holds the widgets of one pet slot in the lobby; SetMyPets creates one per slot and fills the
/// fields from that slot's child objects.
/// </summary>
public class MyPetPropInfo
{
	public UILabel lbPetLevel;
	public UILabel lbPetEnchant;
	/// <summary>
	/// One object per grade step; SetMyPets turns on the first Grade entries and leaves the rest
	/// hidden.
	/// </summary>
	public GameObject[] petGrades;

	public MyPetPropInfo()
	{
		petGrades = new GameObject[5];
	}
}

public class UI_PvpLobby : BaseUIComponent
{
	const int TICKET_CHARGE_TIME_BASE = 30;
	
	Camera m_UICam;

	/// <summary>
	/// Characters camera, found in SetMyCharacter; ranker models built later reuse it for drag
	/// rotation, so it must be set before SetTopRankers runs.
	/// </summary>
	GameObject cameraObj;
	/// <summary>
	/// Cached player model; null means it still needs building, and SetActive(false) destroys it
	/// and clears this field.
	/// </summary>
	GameObject pcObj;
	CharacterBase pcCbase;
	
	UILabel lbMyRank;
	UILabel lbMyAttackPower;
	UILabel lbMyMaxRank;
	UILabel lbMyWinRate;
	UILabel lbMyScore;
	UILabel lbMyStreak;
	
	UILabel lbTicketCount;

	long m_TopRankerIndex;
	
	Transform m_uiTicketChargeObj;
	UILabel m_lbTicketChargeTime;	
	int m_CurTicketChargeTime;
	
	/// <summary>
	/// Ranker list as received, sorted in place by rank; its indexes line up with podium slots and
	/// name labels.
	/// </summary>
	List<PvpRankerInfo> topRankersInfo;	
	/// <summary>
	/// Grows by one per built ranker and is capped at three by SetTopRankersPlayerInfo; its count
	/// picks the podium slot, and it is cleared on SetActive(false) so the podium can be rebuilt.
	/// </summary>
	List<PlayerInfo> topRankersPlayerInfo = new List<PlayerInfo>();
	List<GameObject> topRankersBody = new List<GameObject>();
	Transform m_uiTopRankerInfo;

	CharacterBase[] topRankersBodyCbase = new CharacterBase[3];
	UILabel[] lbTopRankersName = new UILabel[3];
	UILabel lbEmptyRankerMsg;

	MyPetPropInfo[] myPetInfo = new MyPetPropInfo[3];

	BoxCollider m_btGoPvpCol;
	GameObject m_uiMatching;

	/// <summary>
	/// Opponent name stored by SetMyInfo and returned by GetAgainstName.
	/// </summary>
	public string m_AgainstName = string.Empty;

	List<UI_ChallengerInfo> challengerInfo = new List<UI_ChallengerInfo>();

	/// <summary>
	/// Looks up each widget by its path under this object and wires the buttons; the refresh,
	/// reward and ticket buttons, the ranker name labels, the empty-ranker message, the ticket
	/// timer and the matching popup all start hidden.
	/// </summary>
	void Awake()
	{
		PlayerInfo myInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

		m_UICam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

		// Back button
		UIButton btBack = transform.FindChild("UI_Buttons/Bt_Back").GetComponent<UIButton>();
		EventDelegate.Set(btBack.onClick, delegate() {
			ClickClose();
		});

		// Refresh button
		UIButton btRefresh = transform.FindChild("UI_Buttons/Bt_Refresh").GetComponent<UIButton>();
		btRefresh.gameObject.SetActive(false);

		Transform uiBlockRefresh = transform.FindChild("UI_Buttons/Sp_BlockRefresh");
		uiBlockRefresh.gameObject.SetActive(false);

		// Rankers Button
		UIButton btRankers = transform.FindChild("UI_Buttons/Bt_Rankers").GetComponent<UIButton>();
		EventDelegate.Set(btRankers.onClick, delegate() {
			ClickTakeRankers();
		});
		UILabel lbRankers = transform.FindChild("UI_Buttons/Bt_Rankers/Lb_Value").GetComponent<UILabel>();
		lbRankers.text = CDataManager.m_LocalText["pvp_rankers"];

		// Reward Button
		UIButton btReward = transform.FindChild("UI_Buttons/Bt_Reward").GetComponent<UIButton>();
		UILabel explainReward = transform.FindChild("UI_Buttons/Bt_Reward/Lb_Value").GetComponent<UILabel>();
		explainReward.text = CDataManager.m_LocalText["pvp_reward_explain"];
		btReward.gameObject.SetActive(false);

		// Charge Ticket Button
		UIButton btTicket = transform.FindChild("UI_Buttons/Bt_Ticket").GetComponent<UIButton>();
		UILabel lbTicket = transform.FindChild("UI_Buttons/Bt_Ticket/Lb_Value").GetComponent<UILabel>();
		lbTicket.text = CDataManager.m_LocalText["pvp_charge_ticket"];
		btTicket.gameObject.SetActive(false);
		
		// My Info
		UILabel lbMyName = transform.FindChild("UI_MyInfo/Lb_MyName").GetComponent<UILabel>();
		lbMyName.text = myInfo.strName;
		
		lbMyRank = transform.FindChild("UI_MyInfo/Lb_MyRank").GetComponent<UILabel>();
		lbMyAttackPower = transform.FindChild("UI_MyInfo/Lb_MyAtkPower").GetComponent<UILabel>();
		lbMyMaxRank = transform.FindChild("UI_MyInfo/Lb_MyMaxRank").GetComponent<UILabel>();
		lbMyWinRate = transform.FindChild("UI_MyInfo/Lb_MyWinRate").GetComponent<UILabel>();
		lbMyScore = transform.FindChild("UI_MyInfo/Lb_MyScore").GetComponent<UILabel>();
		lbMyStreak = transform.FindChild("UI_MyInfo/Lb_MyStreak").GetComponent<UILabel>();
		
		// Ticket Charging
		m_uiTicketChargeObj = transform.FindChild("UI_BackGround/UI_TicketCharge");		
		m_lbTicketChargeTime = m_uiTicketChargeObj.FindChild("Lb_TicketCTime").GetComponent<UILabel>();
		m_uiTicketChargeObj.gameObject.SetActive(false);

		// TIcket Count
		lbTicketCount = transform.FindChild("UI_BackGround/Lb_TicketCount").GetComponent<UILabel>();

		m_uiTopRankerInfo = transform.FindChild("UI_Characters/UI_TopRankers");
		for(int i = 0; i < lbTopRankersName.Length; i++)
		{
			lbTopRankersName[i] = transform.FindChild("UI_TopRankersName/Lb_Char" + i).GetComponent<UILabel>();
			lbTopRankersName[i].gameObject.SetActive(false);
		}
		lbEmptyRankerMsg = transform.FindChild("UI_TopRankersName/Lb_EmptyRanker").GetComponent<UILabel>();
		lbEmptyRankerMsg.gameObject.SetActive(false);
		
		// Go Pvp
		UIButton btGoPvp = transform.FindChild("UI_Buttons/Bt_GoPvp").GetComponent<UIButton>();
		EventDelegate.Set(btGoPvp.onClick, delegate() {
			ClickGoPvp();
		});
		m_btGoPvpCol = transform.FindChild("UI_Buttons/Bt_GoPvp").GetComponent<BoxCollider>();
		m_uiMatching = transform.FindChild("UI_PopupMatching").gameObject;
		m_uiMatching.SetActive(false);

	}

	/// <summary>
	/// While charging runs, redraws the remaining time every frame; SetTicketChargingTime only
	/// decides whether the timer panel is shown.
	/// </summary>
	void Update()
	{
		if(PlayerManager.instance.m_bStartPvpTicketCharge)
		{
			m_lbTicketChargeTime.text = UI_Menu.DisplayRemainTimeMinSec(PlayerManager.instance.m_RemainPvpTicketChargeTime);
		}
	}

	/// <summary>
	/// Shows the timer panel when PlayerManager reports that charging has started and hides it
	/// otherwise.
	/// </summary>
	public void SetTicketChargingTime()
	{
		if(PlayerManager.instance.m_bStartPvpTicketCharge)
		{
			if(!m_uiTicketChargeObj.gameObject.activeSelf)
				m_uiTicketChargeObj.gameObject.SetActive(true);
		}
		else
		{
			m_uiTicketChargeObj.gameObject.SetActive(false);
		}
	}

	public void RefreshTicketCount()
	{
		lbTicketCount.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket.ToString();
	}

	/// <summary>
	/// Writes the localized rank prefix, a space, then the number, so rank 12 ends in " 12".
	/// </summary>
	public void RefreshMyRank(long rank)
	{
		lbMyRank.text = string.Format(CDataManager.m_LocalText["pvp_rank_en"] + " {0}", rank);
	}

	/// <summary>
	/// Fills the stat labels from the server record. A rank of zero or less hides the rank label,
	/// and an attack power of zero shows a dash instead of a number.
	/// </summary>
	public void SetMyInfo(long rank, long maxRank, long winCount, long loseCount, long drawCount, string againstName, long pvpScore)
	{
		double attackPower = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpAttackPower;

		m_AgainstName = againstName;
		lbTicketCount.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket.ToString();
		
		if(rank > 0)
		{
			RefreshMyRank(rank);
			lbMyRank.gameObject.SetActive(true);
		}
		else
		{
			lbMyRank.gameObject.SetActive(false);
		}

		string myText;
		
		if(attackPower == 0)
		{
			myText = CDataManager.m_LocalText["pvp_attackpower"] + " -";
		}
		else
		{
			myText = string.Format(CDataManager.m_LocalText["pvp_attackpower"] + " : {0}", UI_Menu.NumToUnitStr(attackPower));
		}
		lbMyAttackPower.text = myText;

		// The label cached as max rank is given the pvp score text here.
		myText = string.Format(CDataManager.m_LocalText["pvp_my_score"] + " : {0}" + CDataManager.m_LocalText["point"], pvpScore);
		lbMyMaxRank.text = myText;
		
		// Win rate is wins over all games times 100: 3 wins, 1 loss and 0 draws give 3 / 4 = 0.75,
		// shown as 75.00%. With no wins the division is skipped, the rate stays 0 and a dash is
		// shown.
		float winRate = 0;
		if(winCount > 0)
		{
			float f_winCount = winCount;
			float f_loseCount = loseCount;
			float f_drawCount = drawCount;
			float f_winRate = (float)(f_winCount / (f_winCount + f_loseCount + f_drawCount));
			winRate = f_winRate * 100.0f;
		}

		if(winRate == 0)
		{
			myText = CDataManager.m_LocalText["pvp_winrate"] + " -";
		}
		else
		{
			myText = string.Format(CDataManager.m_LocalText["pvp_winrate"] + " : {0:0.00}%", winRate);
		}
		lbMyWinRate.text = myText;

		lbMyScore.text = string.Format(CDataManager.m_LocalText["pvp_winlose"] + " : {0}승 {1}패 {2}무", winCount, loseCount, drawCount);

		lbMyStreak.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the player's model only on the first call, parenting it under the my-character node
	/// in front of the characters camera and moving it to the UI layer; every call then restarts
	/// the idle animation.
	/// </summary>
	public void SetMyCharacter()
	{
		if (pcObj == null) {
			PlayerInfo k_PlayerInfo = PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX];
		
			cameraObj = transform.FindChild ("UI_Characters/CharactersCamera").gameObject;
			GameObject uiMyChar = transform.FindChild ("UI_Characters/UI_MyCharacter").gameObject;

			pcObj = CharacterFactory.CreateCharacter (k_PlayerInfo, SceneManager.eMAP_CREATE_TYPE.UI);
			pcObj.transform.parent = uiMyChar.transform;
			pcCbase = pcObj.GetComponent<CharacterBase> ();

			CharacterDragRolling charDrag = pcObj.GetComponent<CharacterDragRolling> ();
			charDrag.ChangeUICamera (cameraObj);

			pcCbase.SetCharEffectBone (pcObj.transform);

			pcObj.transform.localPosition = new Vector3 (0, 0.2f, 6.0f);
			pcObj.transform.localEulerAngles = new Vector3 (11.0f, 180.0f, 0.0f);
			pcObj.transform.localScale = Vector3.one;

			pcObj.name = "myPvpChar";

			// The layer change runs after parenting, so the new model and its children are
			// included in the recursive pass.
			UI_Menu.ChangeLayersRecursively(uiMyChar.transform, LayerMask.NameToLayer("UI"));
		}
		pcCbase.ksAnimation.PlayAnim ("Idle_Stand", 0.15f, 1f);
	}
	
	/// <summary>
	/// Rebuilds the three pet slots. Each slot's widgets are looked up and all are hidden; slots
	/// holding a summon in the m_SummonSlotGroup entry keyed 1 are then filled and shown.
	/// </summary>
	public void SetMyPets()
	{
		UISprite[] petSprite = new UISprite[3];
		
		for(int i = 0; i < petSprite.Length; i++)
		{
			if (myPetInfo[i] == null)
			{
				myPetInfo[i] = new MyPetPropInfo();
			}
			
			petSprite[i] = transform.FindChild("UI_MyInfo/Sp_MyPetSlot" + i + "/Sp_PetPic").GetComponent<UISprite>(); 
			
			for(int j = 0; j < myPetInfo[i].petGrades.Length; j++)
			{
				myPetInfo[i].petGrades[j] = transform.FindChild("UI_MyInfo/Sp_MyPetSlot" + i + "/UI_Grade/Sp_Grade" + j).gameObject;
				myPetInfo[i].petGrades[j].SetActive(false);
			}
			
			myPetInfo[i].lbPetLevel = transform.FindChild("UI_MyInfo/Sp_MyPetSlot" + i + "/Lb_Level").GetComponent<UILabel>();
			myPetInfo[i].lbPetEnchant = transform.FindChild("UI_MyInfo/Sp_MyPetSlot" + i + "/Lb_Enchant").GetComponent<UILabel>();
			
			myPetInfo[i].lbPetLevel.gameObject.SetActive(false);
			myPetInfo[i].lbPetEnchant.gameObject.SetActive(false);
			petSprite[i].gameObject.SetActive(false);
		}
		
		List<SummonSlotData> data = new List<SummonSlotData>();
		PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_SummonSlotGroup.TryGetValue(1, out data);
		
		SummonData myPetData = null;
		NpcInfo.NpcProp myPetProp = null;
		
		// Slot data index i matches pet slot i; a negative summon index means an empty slot, which
		// stays hidden. The summon index selects the entry in both NpcManager lists.
		for(int i = 0; i < data.Count; i++)
		{
			int summonIndex = data[i].m_SlotSummonIndex;
			if(summonIndex >= 0)
			{
				myPetData = NpcManager.instance.m_PlayerSummonList[summonIndex];
				myPetProp = NpcManager.instance.m_PlayerSummonProp[summonIndex];
				
				petSprite[i].atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
				petSprite[i].spriteName = myPetData.m_PlayerSummonIconName;
				petSprite[i].gameObject.SetActive(true);
				
				// A Grade of 3 turns on grade objects 0 to 2.
				for(int j = 0; j < myPetData.Grade; j++)
				{
					myPetInfo[i].petGrades[j].SetActive(true);
				}
				
				myPetInfo[i].lbPetLevel.text = string.Format(CDataManager.m_LocalText["level_short"] + "{0}", myPetProp.SummonExpLevel);
				myPetInfo[i].lbPetEnchant.text = string.Format(CDataManager.m_LocalText["Plus"] + "{0}", myPetProp.Summon_EnchantLevel);
				
				myPetInfo[i].lbPetLevel.gameObject.SetActive(true);
				myPetInfo[i].lbPetEnchant.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Places a ranker model on the podium: slot 0 is centered and largest at scale 190, slot 1
	/// sits left at 150 and slot 2 right at 125, all with the same tilt and facing. It also writes
	/// that slot's name label from the sorted ranker list.
	/// </summary>
	void SetTopRankersBodyTransform(int index, GameObject bodyObj)
	{
		Vector3 bodyPos = new Vector3();
		Vector3 bodyRot = new Vector3();
		int bodyScale = 0;
		if(index == 0)
		{
			// Important!! Change Z value in m_UICam which object is displayed.
			bodyPos.x = 0;
			bodyPos.y = 0;
			bodyPos.z = 1400;

			bodyRot.x = 11;
			bodyRot.y = 180;
			bodyRot.z = 0;

			bodyScale = 190;
		}
		else if(index == 1)
		{
			bodyPos.x = -205;
			bodyPos.y = 137;
			bodyPos.z = 1400;
			
			bodyRot.x = 11;
			bodyRot.y = 180;
			bodyRot.z = 0;
			
			bodyScale = 150;
		}
		else if(index == 2)
		{
			bodyPos.x = 210;
			bodyPos.y = 140;
			bodyPos.z = 1400;
			
			bodyRot.x = 11;
			bodyRot.y = 180;
			bodyRot.z = 0;
			
			bodyScale = 125;
		}

		bodyObj.transform.parent = m_uiTopRankerInfo;
		bodyObj.transform.localPosition = bodyPos;
		bodyObj.transform.localEulerAngles = bodyRot;
		bodyObj.transform.localScale = new Vector3(bodyScale, bodyScale, bodyScale);
		
		bodyObj.name = "TopRanker_" + index;
		// For example, rank 1 gives "1", the rank_order text, a space, then the ranker's name.
		lbTopRankersName[index].text = string.Format("{0}" + CDataManager.m_LocalText["rank_order"] + " {1}", topRankersInfo[index].rank, topRankersInfo[index].name);
		lbTopRankersName[index].gameObject.SetActive(true);
	}

	/// <summary>
	/// Turns one server ranker record into a PlayerInfo and a UI model. While fewer than three are
	/// built, it maps the job type, gives wizards their weapon arrays, equips only items marked
	/// EQUIPED, fills ten equipment slots with one shared empty GameObject, and builds the model.
	/// It then plays the idle animation for slot idx.
	/// </summary>
	void SetTopRankersPlayerInfo(PvpRankerInfo topRankerInfo, int idx)
	{
		if(topRankersPlayerInfo.Count < 3)
		{   
			PlayerInfo k_PlayerInfo = new PlayerInfo();

			k_PlayerInfo.strName = topRankerInfo.name;
			k_PlayerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
			
			if(topRankerInfo.job_type == CharacterClass.WARRIOR)
			{
				k_PlayerInfo.jobType = eCharacter.eWarrior;
			}
			else if(topRankerInfo.job_type == CharacterClass.WIZARD)
			{
				k_PlayerInfo.jobType = eCharacter.eWizard;
			}

			// Only wizards get weapon arrays here; a job that is neither warrior nor wizard keeps
			// whatever jobType a new PlayerInfo starts with.
			if(k_PlayerInfo.jobType == eCharacter.eWizard)
			{
				k_PlayerInfo.m_Weapons = new GameObject[5];
				k_PlayerInfo.m_MWeapons = new GameObject[2];
			}

			// Slots are cleared and reset to empty entries before the ranker's equipped items are
			// set into them.
			k_PlayerInfo.curEquipItems = new EquipedItems();
			k_PlayerInfo.curEquipItems.m_dicItems.Clear();
			k_PlayerInfo.curEquipItems.AddEmptyItems();

			for(int i = 0; i < topRankerInfo.items.Count; i++)
			{
				ItemData item = NetworkManager.instance.ParseItemInfo(topRankerInfo.items[i]);

				if(topRankerInfo.items[i].status == blame_messages.ItemStatus.EQUIPED)
				{
					k_PlayerInfo.curEquipItems.SetEquip(item);
				}
			}

			GameObject nullObj = new GameObject();
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.CHEST, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.EARRING, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.GLOVES, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.HAND_LEFT, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.HAND_RIGHT, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.HELMET, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.NECKLACE, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.PANTS, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.RING, nullObj);
			k_PlayerInfo.equipedItems.Add(ItemData.eITEM_SUB_KIND.SHOES, nullObj);

			// Item model data is set for the ranker's job only when that job differs from the
			// local player's, with the models placed under m_PlayerAllItemRoot.
			if(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType != k_PlayerInfo.jobType)
			{
				foreach(var item in k_PlayerInfo.curEquipItems.m_dicItems)
				{
					if(item.Value != null)
						CDataManager.SetItemModelObjectData(item.Value, k_PlayerInfo.jobType, InGameManager.instance.m_PlayerAllItemRoot.transform);
				}
			}
			
			topRankersPlayerInfo.Add(k_PlayerInfo);
			
			// The podium slot is the count after adding minus one, so models fill slots 0, 1 and 2
			// in the order rankers arrive; with a freshly cleared list this equals idx.
			int podiumSlot = topRankersPlayerInfo.Count - 1;
			GameObject objBody = CharacterFactory.CreateCharacter(topRankersPlayerInfo[podiumSlot], SceneManager.eMAP_CREATE_TYPE.UI);
			topRankersBody.Add(objBody);
			topRankersBodyCbase[idx] = objBody.GetComponent<CharacterBase>();

			CharacterDragRolling charDrag = objBody.GetComponent<CharacterDragRolling>();
			charDrag.ChangeUICamera(cameraObj);

			SetTopRankersBodyTransform(podiumSlot, objBody);

			// Layers are changed on the whole podium node after each new model is parented.
			UI_Menu.ChangeLayersRecursively(m_uiTopRankerInfo.transform, LayerMask.NameToLayer("UI"));
		}
		topRankersBodyCbase[idx].ksAnimation.PlayAnim ("Idle_Stand", 0.15f, 1f);
	}
	
	/// <summary>
	/// Comparison for Sort: lower rank numbers come first, so rank 1 lands at index 0, the center
	/// slot.
	/// </summary>
	int GetSortByRank(PvpRankerInfo infoA, PvpRankerInfo infoB)
	{
		int retValue = 0;
		
		retValue = infoA.rank.CompareTo(infoB.rank);
		
		if(infoA.rank < infoB.rank)
		{
			return -1;
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Sorts the given list in place, builds models for it, and shows the fixed empty-ranker
	/// message when no ranker model exists. Call this after SetActive(true), since the models need
	/// the camera found by SetMyCharacter.
	/// </summary>
	public void SetTopRankers(List<PvpRankerInfo> randersInfo)
	{
		topRankersInfo = randersInfo;
		topRankersInfo.Sort(GetSortByRank);
		
		for(int i = 0; i < topRankersInfo.Count; i++)
		{
			SetTopRankersPlayerInfo(topRankersInfo[i], i);
		}

		if(topRankersPlayerInfo.Count == 0)
		{
			string msg = "등록된 RANKER가 없습니다.\n1위에 도전해 보세요!";
			lbEmptyRankerMsg.text = msg;
			lbEmptyRankerMsg.gameObject.SetActive(true);
		}
		else
		{
			lbEmptyRankerMsg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Showing hides the main UI camera, builds or reuses the player model, and hides the D-pad,
	/// potion buttons and top info. Hiding destroys every model, clears the ranker caches, turns
	/// the camera back on and unpauses the game.
	/// </summary>
	public void SetActive(bool bActive)
	{
		if(bActive)
		{
			m_UICam.gameObject.SetActive(false);
			SetMyCharacter();
			SetActiveOtherUI(false);
		}
		else
		{
			Destroy(pcObj);
			pcObj = null;

			for(int i = 0; i < topRankersBody.Count; i++)
			{
				Destroy(topRankersBody[i]);
			}
			topRankersBody.Clear();

			for(int i = 0; i < topRankersBodyCbase.Length; i++)
			{
				topRankersBodyCbase[i] = null;
			}
			topRankersPlayerInfo.Clear();
			
			m_UICam.gameObject.SetActive(true);

			InGameManager.instance.m_bPauseAll = false;
			// GetActive still reports the state before the final SetActive call, so the other UI
			// comes back only if the lobby was showing.
			if(GetActive()) SetActiveOtherUI(true);
		}

		m_uiMatching.SetActive(false);

		gameObject.SetActive(bActive);
	}
	
	public bool GetActive()
	{
		return gameObject.activeSelf;
	}

	void SetActiveOtherUI(bool bActive)
	{
		InGameManager.instance.m_uiDPad.gameObject.SetActive(bActive);
		InGameManager.instance.m_uiPotionButtons.SetActive(bActive);
		InGameManager.instance.m_uiInGameTopInfo.gameObject.SetActive(bActive);
	}

	public string GetAgainstName()
	{
		return m_AgainstName;
	}

	/// <summary>
	/// Clears InGameManager's cached ranking before sending the high-ranker request.
	/// </summary>
	void ClickTakeRankers()
	{
		InGameManager.instance.m_PvpRanking.Clear();
		NetworkManager.instance.networkSender.Send4v4PvpHighRankers(1);
	}

	/// <summary>
	/// With at least one ticket, shows the matching popup, disables the Go button's collider to
	/// block repeat taps, marks the entry as not paid by cash and requests a match. With none,
	/// reads the gem cost from the PVP data and opens the two-button popup with it.
	/// </summary>
	void ClickGoPvp()
	{
		if(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket > 0)
		{
			m_uiMatching.SetActive(true);
			m_btGoPvpCol.enabled = false;

			InGameManager.instance.m_bEnterPvpByCash = false;
			
			NetworkManager.instance.networkSender.SendPickUpPvpPlayer();
			InGameManager.instance.SetAutoSave(true);
		}
		else
		{
			int payCash = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetPVP_TICKET_ADD(0);
			string Message = CDataManager.m_LocalText["not_enough_ticket"] + string.Format(CDataManager.m_LocalText["pvp_enter_by_gem"], payCash);
			
			// The UI camera is on only around the popup creation and is turned off again, keeping
			// the off state the lobby uses while shown.
			m_UICam.gameObject.SetActive(true);
			UI_PvpLobbyPopupTwoButton popup = (UI_PvpLobbyPopupTwoButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PvpLobbyPopupTwoButton);
			m_UICam.gameObject.SetActive(false);

			if(popup != null)
			{
				popup.SetPopup(payCash);
			}
		}
	}

	/// <summary>
	/// Called by the two-button popup's OK. If cash is below the cost, a one-button popup opens;
	/// otherwise the matching popup is shown and the match request is sent with the cash flag set.
	/// </summary>
	public void EnterPvpByGem(int payCash)
	{
		if(UserManager.instance.cash < payCash)
		{
			
			m_UICam.gameObject.SetActive(true);
			SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PvpLobbyPopupOneButton);
			m_UICam.gameObject.SetActive(false);
		}
		else
		{
			m_uiMatching.SetActive(true);

			InGameManager.instance.m_bEnterPvpByCash = true;
			InGameManager.instance.SetAutoSave(true);
			NetworkManager.instance.networkSender.SendPickUpPvpPlayer();
		}
	}

	/// <summary>
	/// Hides the lobby, clears its own references through the private Destroy below, then calls
	/// SetHideUI(true) and shows the menu and combo widgets.
	/// </summary>
	void ClickClose()
	{
		SetActive(false);
		Destroy ();

		InGameManager.instance.SetHideUI(true);

		InGameManager.instance.SetActiveUiMenu(true);
		InGameManager.instance.m_uiCombo.gameObject.SetActive(true);
	}

	void ClickRefresh()
	{
		NetworkManager.instance.networkSender.SendMatch4v4Pvp();
	}
	
	/// <summary>
	/// Private cleanup, distinct from Object.Destroy: calls Destroy on each challenger entry and
	/// drops the pet slot references, but destroys no GameObjects itself.
	/// </summary>
	void Destroy()
	{
		for(int i = 0; i < challengerInfo.Count; i++)
		{
			challengerInfo[i].Destroy();
		}

		for(int i = 0; i < myPetInfo.Length; i++)
		{
			if(myPetInfo[i] != null)
			{
				for(int j = 0; j < myPetInfo[i].petGrades.Length; j++)
				{
					myPetInfo[i].petGrades[j] = null;
				}
				myPetInfo[i] = null;
			}
		}
	}
}
