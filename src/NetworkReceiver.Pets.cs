/*
 * Handles server replies for pet drops, pet growth and slots, rebirth, stage progress, skills,
 * potions and shop purchases. Each handler gets the reply out of the FunMessage body with
 * Fun.FunapiMessage.GetMessage and returns at once if that yields null. It then branches on
 * error_code. On NoError it writes the reply's data into the shared singletons (InGameManager,
 * PlayerManager, NpcManager, UserManager, SummonManager and others). Most other codes show a
 * one-button popup of localized text. Most handlers first remove the Indicator UI component.
 * Fields that carry a Specified flag are applied only when the flag is set, so an absent value
 * leaves client state as it was.
 */
using UnityEngine;
using funapi.network.fun_message;
using funapi.network.enumeration;
using blame_messages;

public partial class NetworkReceiver {
	#region Inventory

	#region PutInPet
	/// <summary>
	/// Lifts the network pause and then shows a popup for any code other than NoError; a successful
	/// reply changes nothing else here.
	/// </summary>
	public void ReceivePutInPet(string strMessageType, object body) {
	
		FunMessage fmsMessage = body as FunMessage;
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPutInPetRepl);
		
		// Runs before the null check, so the pause is lifted even when the reply cannot be read.
		InGameManager.instance.NetworkPause(false);

		if(msg == null) {
			return;
		}
		
		PutInPetRepl repl = (PutInPetRepl)msg;
		string text = string.Empty;
				
		switch(repl.error_code) {
		case ErrorCode.NoError:
			break;
		default:
			// The popup text is the localized "wrong_request" string, a newline, then the error
			// code; concatenating an enum appends its member name.
			text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	
	#endregion //PutInPet
	
	#region DropItem

	/// <summary>
	/// Applies a dropped item and/or a dropped pet from one reply; each part is handled on its own
	/// when present, and a reply with neither changes nothing.
	/// </summary>
	public void ReceiveDropItem(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InDropItemRepl);

		if(msg == null) {
			return;
		}

		DropItemRepl repl = (DropItemRepl)msg;

		switch(repl.error_code) {
		case ErrorCode.NoError :
			if(repl.dropitem != null) {
				// For a boss drop, ParseItemInfo is called a second time to fill m_BossDropItem,
				// and that field is what SetDropItem receives; otherwise dropItem is shown.
				InGameManager.instance.dropItem	= NetworkManager.instance.ParseItemInfo(repl.dropitem);
				if(repl.is_boss) {
					InGameManager.instance.m_BossDropItem	= NetworkManager.instance.ParseItemInfo(repl.dropitem);
					InGameManager.instance.SetDropItem(InGameManager.instance.m_BossDropItem);
				}
				else
					InGameManager.instance.SetDropItem(InGameManager.instance.dropItem);
				// The inventory gets dropItem in both the boss and the normal case.
				InventoryManager.instance.InsertItemToInventory(InGameManager.instance.dropItem, true);
				InGameManager.instance.m_uiInven.Refresh();
				InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(true);
			}
			if(repl.droppet != null) {
				// The server's pet index addresses both m_PlayerSummonList and m_PlayerSummonProp,
				// so the two collections must stay aligned by index.
				int	nIndex	= (int)repl.droppet.index;
				if(repl.is_boss) {
					InGameManager.instance.m_BossDropPet	= NpcManager.instance.m_PlayerSummonList[nIndex];
				}
				int	nCount	= (int)repl.droppet.count;
				// Acquire picks the path. A pet already owned only gets its count and isAcquire
				// flag updated. A first acquisition also sets Acquire, updates the summon info
				// entry's acquire-off background and checks the eGET_PET mission. In both paths
				// the count is overwritten with the server value, not added to it.
				if(NpcManager.instance.m_PlayerSummonList[nIndex].Acquire) {
					NpcManager.instance.m_PlayerSummonList[nIndex].nCount		= nCount;
					NpcManager.instance.m_PlayerSummonProp[nIndex].Summon_nCount		= nCount;
					// The chained assignment sets the list's isAcquire and the prop's
					// Summon_Check_isAcquire to true in one statement.
					NpcManager.instance.m_PlayerSummonProp[nIndex].Summon_Check_isAcquire	= NpcManager.instance.m_PlayerSummonList[nIndex].isAcquire	= true;
					InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
				} else {
					NpcManager.instance.m_PlayerSummonProp[nIndex].Summon_Check_Acquire	= NpcManager.instance.m_PlayerSummonList[nIndex].Acquire	= true;
					NpcManager.instance.m_PlayerSummonProp[nIndex].Summon_Check_isAcquire	= NpcManager.instance.m_PlayerSummonList[nIndex].isAcquire	= true;
					NpcManager.instance.m_PlayerSummonList[nIndex].nCount		= nCount;
					NpcManager.instance.m_PlayerSummonProp[nIndex].Summon_nCount		= nCount;
					InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
					UI_SummonInfo uiSummonInfo	= InGameManager.instance.m_uiSummon.m_SummonInfo;
					// Passes the entry's acquire-off background object to SetActiveAcquire with
					// false; the entry is found by the same pet index.
					uiSummonInfo.contents[nIndex].SetActiveAcquire(uiSummonInfo.contents[nIndex].m_spSummonBackAcquireOff.gameObject, false);
					MissionManager.instance.CheckMission(eMISSION_KIND.eGET_PET);
				}

                // Runs for both the owned and the newly acquired path, with the prop at the pet's
                // index.
                InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[nIndex]);
			}
			break;
		case ErrorCode.InvenMaxError :
			// The full-inventory popup is shown only if no one-button popup exists yet, so
			// repeated drop replies do not stack popups.
			if(PopupManager.instance.m_PopupOneButton== null )
			{
			if (InGameManager.instance.m_uiInven.GetActiveInventory()) {
					// While the inventory is open, the inventory step is set to 1 and closing the
					// popup calls ClickPopupClose.
					InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;
					PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"],()=>{InGameManager.instance.m_uiInven.ClickPopupClose();});
				} else {
					PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"]);
				}
			}
			break;	
		// NotExistPackage is ignored with no popup.
		case ErrorCode.NotExistPackage :
			break;	
		default:			
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	
	#endregion //DropItem
	
	#region Rebirth

	/// <summary>
	/// On success, applies rebirth info and balances, then schedules a rebirth floor load.
	/// Shortages of stones or cash get their own messages, and NotExistPackage is ignored.
	/// </summary>
	public void ReceiveRebirthReward(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InRebirthRewardRepl);

		if(msg == null) {
			return;
		}

		RebirthRewardRepl repl = (RebirthRewardRepl)msg;
		string text;
		switch(repl.error_code) {
		case ErrorCode.NoError :

			// The player's rebirth info is set from the whole reply before any balance is updated.
			PlayerManager.instance.SetPlayerRebirthInfo(repl);

			if(repl.remain_cashSpecified) {
				UserManager.instance.InsertGoods(RewardType.Cash, repl.remain_cash);
			}
			if(repl.remain_rebirth_stoneSpecified) {
				PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertRebirthStone(repl.remain_rebirth_stone);
			}
			
			// Only slot 1 of m_MailBoxTapNew is set from the reply, and the mail new-mark is then
			// refreshed.
			InGameManager.instance.m_MailBoxTapNew[1] = repl.mailbox_tap_new_1;
			InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
			
			// The next floor id is 10000 plus the modified current floor: floor 37 gives 10037.
			// ReceivePutInCharacterInfoRepl builds the REBIRTH_INITIALIZE_NEW stage id with the
			// same offset, so the two must agree.
			int CurMapStage	= InGameManager.instance.GetModefiedCurrentFloor();

			InGameManager.instance.m_PreThemeIdx		= 0;
			InGameManager.instance.m_GameSaveState		= InGameManager.eGAME_SAVE_STATE.REBIRTH;
			InGameManager.instance.SetNextFloorInfos(10000 + CurMapStage, NextStageState.NextStage_REBIRTH_INITIALIZE_NEW);
            // The full reply is kept on InGameManager for later use after the floor change.
            InGameManager.instance.m_RebirthFinishInfo  = repl;

            // Tracks a Tapjoy event only when the rebirth raised the level; the activity name is
            // "reborn_level_" followed by the level, e.g. "reborn_level_3".
            if (repl.rebirth_levelup)
                SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.reborn_level_.ToString() + repl.rebirth_level.ToString()); //Reborn

			break;		
		case ErrorCode.NotExistPackage :
			break;	
		case ErrorCode.RebirthStoneNotEnough :
			text	= CDataManager.m_LocalText["notEnoughRebirthStone"];
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;	
		case ErrorCode.NotEnoughCash :
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"]);
			break;
		default:			
			text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	
	#endregion //Rebirth
	
	#region Summon

	/// <summary>
	/// Only PVP and chapter modes act on success. PVP joins a multiplayer dungeon. Chapter mode
	/// stores the floors and prepares the next stage from stage_select_state. Other game modes do
	/// nothing on success.
	/// </summary>
	public void ReceivePutInCharacterInfoRepl(string strMessageType, object body) {

		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPutInCharacterInfoRepl);
		if(msg == null) {
			return;
		}
		PutInCharacterInfoRepl repl	= (PutInCharacterInfoRepl)msg;
		Debug.Log("###################################################");
		Debug.Log("ReceivePutInCharacterInfoRepl ===================  errCode = " + repl.error_code);
		
		
		switch(repl.error_code) {
		case ErrorCode.NoError :

			if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP) {
				// The dungeon id is stored on RaidManager before SendJoinMulti reads it back as
				// its first argument.
				RaidManager.instance.dungeonID	= 20010;
				NetworkManager.instance.networkSender.SendJoinMulti(RaidManager.instance.dungeonID,MultiMode.MultiPlayPvP);
			} else if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER) {
				
				if(repl.current_stageSpecified) {
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor	= (int)repl.current_stage;
				}
				if(repl.max_stageSpecified) {
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_MaxFloor	= (int)repl.max_stage;
					// After the server max is stored, the playerInfoList entry's max is raised to
					// its current floor when current is higher: current 52 with max 50 gives 52.
					if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor > PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxFloor)
						PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxFloor	= PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
				}

				// Next loads LastPlayMapData.NextStage, Loop reloads the same StageIndex, and
				// REBIRTH_INITIALIZE_NEW loads 10000 plus the floor. Any other state sets no
				// stage, but the flags after the switch are still reset.
				switch(repl.stage_select_state) {
				case NextStageState.NextStage_Next :
					int	TempNextStageIndex		= MapManager.instance.LastPlayMapData.NextStage;
					InGameManager.instance.SetNextStageDatas(TempNextStageIndex);
					// A theme change is found by comparing the stored previous theme with the
					// theme of the last played map.
					if(InGameManager.instance.m_PreThemeIdx != MapManager.instance.LastPlayMapData.ThemeIndex) {
						InGameManager.instance.SetClearNextTheme();
					}
					MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_SINGLE_DUNGEON);

					#region Tapjoy Event
					int floor = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;

					// Milestone floors for tracking: every floor from 1 to 30, multiples of 10
					// below 100, of 50 below 500, of 100 below 1000, and of 500 up to 10000. So 40
					// and 450 are tracked, 45 is not, 1500 is tracked and 1550 is not.
					if ((floor > 0 && floor < 31) ||
						(floor % 10 == 0 && floor < 100) ||
						(floor % 50 == 0 && floor < 500) ||
						(floor % 100 == 0 && floor < 1000) ||
						(floor % 500 == 0 && floor <= 10000))
					{
						SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.stageclear_.ToString() + floor.ToString());
					}
					#endregion

					InGameManager.instance.SetNextStageForLoad(NextStageState.NextStage_Next);
					break;
				case NextStageState.NextStage_Loop :
					int	TempLoopStageIndex		= MapManager.instance.LastPlayMapData.StageIndex;
					InGameManager.instance.SetNextStageDatas(TempLoopStageIndex);
					InGameManager.instance.SetNextStageForLoad(NextStageState.NextStage_Loop);
					break;
				case NextStageState.NextStage_REBIRTH_INITIALIZE_NEW :
					int	CurMapStage	= 10000 + InGameManager.instance.GetModefiedCurrentFloor();
					InGameManager.instance.SetNextStageDatas(CurMapStage);
					InGameManager.instance.SetClearNextTheme();
					InGameManager.instance.SetNextStageForLoad(NextStageState.NextStage_REBIRTH_INITIALIZE_NEW);
					break;
				}
				// These run after every chapter-mode stage choice: auto-advance off, flow state
				// GOOUT_GAME, save state NONE.
				InGameManager.instance.m_bAutoNextFloor			= false;
				InGameManager.instance.m_GameFlowState			= InGameManager.eGAME_FLOW_STATE.GOOUT_GAME;
					InGameManager.instance.m_GameSaveState			= InGameManager.eGAME_SAVE_STATE.NONE;
			}

			break;
		
		// NotExistPackage is only logged; no popup is shown, unlike the default case.
		case ErrorCode.NotExistPackage :
			Debug.Log("NetworkReceiver.ReceivePutInCharacterInfoRepl() Errcode = " + repl.error_code);
			break;

		default:
			Debug.Log("NetworkReceiver.ReceivePutInCharacterInfoRepl() Errcode = " + repl.error_code);
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	
	#endregion //Summon

	#region EnchantLevel

	/// <summary>
	/// On success, a non-empty petinfos list goes to SummonManager, and an empty list changes
	/// nothing. Only the failure path lifts the network pause before its popup.
	/// </summary>
	public void ReceivePetExpLevelUp(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPetExpLevelUpRepl);
		if(msg == null) {
			return;
		}
		PetExpLevelUpRepl repl	= (PetExpLevelUpRepl)msg;
		string text;
		switch(repl.error_code) {
		case ErrorCode.NoError :
			if(repl.petinfos.Count > 0) {
				SummonManager.instance.GainSummonLevelUp_Receive(repl.petinfos);
			}
			break;

		default:
			InGameManager.instance.NetworkPause(false);
			text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"], null, true);
			break;
		}
	}
	
	#endregion //EnchantLevel

	#region EnchantUp

	/// <summary>
	/// On success, the remaining enchant stones and gold are applied when specified, and then the
	/// summon UI confirms the new pet info. MaxEnchantCount and MaxEnchantLevel are ignored without
	/// a popup.
	/// </summary>
	public void ReceivePetEnchantLevelUp(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPetEnchantLevelRepl);
		if(msg == null) {
			return;
		}
		PetEnchantLevelRepl repl	= (PetEnchantLevelRepl)msg;
		string text;
		switch(repl.error_code) {
		case ErrorCode.NoError :

			if(repl.remain_enchant_stoneSpecified) {
				PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertEnchantStone(repl.remain_enchant_stone);
			}
			if(repl.remain_goldSpecified) {
				// The remaining gold is stored under RewardType.Item_Coin.
				UserManager.instance.InsertGoods(RewardType.Item_Coin, repl.remain_gold);
			}
			if(repl.petinfo != null) {
				InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmEnchantUp(repl.petinfo);
			}
			break;
		
		case ErrorCode.MaxEnchantCount :
			break;
			
		case ErrorCode.MaxEnchantLevel :
			break;
		default:
			text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"], null, true);
			break;
		}
	}

	#endregion //EnchantUp

	#region TeamSet

	/// <summary>
	/// Rebuilds the equipped pet team from the server's slot list. NotExistPackage and unknown
	/// errors reset the slot-change focus with (false, 1), and NotGainPetBefore shows its own
	/// message.
	/// </summary>
	public void ReceiveEquipPetSlot(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InEquipPetSlotRepl);
		if(msg == null) {
			return;
		}

		EquipPetSlotRepl repl			= (EquipPetSlotRepl)msg;
		UI_SummonInfo uiSummonInfo		= InGameManager.instance.m_uiSummon.m_SummonInfo;
		// The party abilities object is fetched before the switch, so this happens on error
		// replies too.
		PartyMemberAbilities _abi = PlayerManager.instance.GetPartyMemberAbilities();
		switch(repl.error_code) {
		case ErrorCode.NoError :

			if(repl.pet_slot_infos != null) {
				// RemoveSummonAllPartyAffect runs while the previous slot infos are still in
				// place, and AddSummonAllPartyAffect runs only after SetPetSlotInfo stores the new
				// ones. Keeping this order matters when changing the steps.
				InGameManager.instance.RemoveSummonAllPartyAffect();
				uiSummonInfo.RemoveSummon();
				NpcManager.instance.SetPetSlotInfo(repl.pet_slot_infos);
				InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmSummonEquipSlot();
				uiSummonInfo.SetEquipSummon();
				InGameManager.instance.AddSummonAllPartyAffect();
				_abi.SetPartyAffectOption(0);
				NpcManager.instance.SelectFocusInit();
			}
			
			break;
		case ErrorCode.NotExistPackage:
			InGameManager.instance.m_uiSummon.m_SummonInfo.SlotChangeSelectFocusInit(false, 1);
			break;
		case ErrorCode.NotGainPetBefore:
			// A variable declared in a switch section is scoped to the whole switch, so the
			// default case can assign and reuse text.
			string text = CDataManager.m_LocalText["gain_pet_notyet"];
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		default:
			text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			
			InGameManager.instance.m_uiSummon.m_SummonInfo.SlotChangeSelectFocusInit(false, 1);
			break;
		}
	}
	
	/// <summary>
	/// Applies the server's slot list after an unequip. Unlike equipping, party affects are neither
	/// removed nor re-added here.
	/// </summary>
	public void ReceiveUnEquipPetSlot(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InUnEquipPetSlotRepl);
		if(msg == null) {
			return;
		}
		UI_SummonInfo uiSummonInfo		= InGameManager.instance.m_uiSummon.m_SummonInfo;
		
		UnEquipPetSlotRepl repl			= (UnEquipPetSlotRepl)msg;
		switch(repl.error_code) {
		case ErrorCode.NoError :
			
			if(repl.pet_slot_infos != null) {
				// The selection index is set from the team-slot index before RemoveSummon runs.
				uiSummonInfo.m_SelectSummonIndex	= NpcManager.instance.m_TeamSlotSummonIndex;
				uiSummonInfo.RemoveSummon();
				NpcManager.instance.SetPetSlotInfo(repl.pet_slot_infos);
				uiSummonInfo.ConfirmSummonEquipSlot();
				NpcManager.instance.SelectFocusInit();
			}
			
			break;
		case ErrorCode.NotExistPackage :
			break;
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	
	#endregion //TeamSet

	#region SlotLevelUp

	/// <summary>
	/// On success the slot level-up is confirmed first. The purchase popup is closed only when a
	/// remaining cash value came back. On failure the popup's button callback closes it instead.
	/// </summary>
	public void ReceivePetSlotLevelUp(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPetSlotLevelUpRepl);
		if(msg == null) {
			return;
		}
		PetSlotLevelUpRepl repl	= (PetSlotLevelUpRepl)msg;
		switch(repl.error_code) {
		case ErrorCode.NoError :
            SummonManager.instance.ConfirmSlotLevelUp(repl);

            if (repl.remain_cashSpecified) {
				UserManager.instance.InsertGoods(RewardType.Cash, repl.remain_cash);
                SummonManager.instance.CanclePurchasePopup();
            }
			break;
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"], () => SummonManager.instance.CanclePurchasePopup(), true);
			break;
		}
	}

	#endregion //SlotLevelUp
	#region SwapSetChange
	/// <summary>
	/// Uses the same remove-apply-add order as ReceiveEquipPetSlot, with swap-specific UI calls. It
	/// has no NotExistPackage case, so every error code shows a popup.
	/// </summary>
	public void ReceiveSwapPetSlotSet(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InSwapPetSlotSetRepl);
		if(msg == null) {
			return;
		}
		
		SwapPetSlotSetRepl repl			= (SwapPetSlotSetRepl)msg;
		UI_SummonInfo uiSummonInfo		= InGameManager.instance.m_uiSummon.m_SummonInfo;
		PartyMemberAbilities _abi = PlayerManager.instance.GetPartyMemberAbilities();
		
		switch(repl.error_code) {
		case ErrorCode.NoError :
			
			if(repl.pet_slot_infos != null) {
				InGameManager.instance.RemoveSummonAllPartyAffect();
				uiSummonInfo.SetSwapSetSummon();
				NpcManager.instance.SetPetSlotInfo(repl.pet_slot_infos);
				InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmSummonEquipSlot();
				uiSummonInfo.SetSwapAbilities();
				InGameManager.instance.AddSummonAllPartyAffect();
				_abi.SetPartyAffectOption(0);
				NpcManager.instance.SelectFocusInit();
			}
			
			break;
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"], null, true);
			break;
		}
	}
	#endregion


	#region GradeUp

	/// <summary>
	/// On failure, the popup's callback calls SetSkillHide(false) on the skill UI. NotExistPackage
	/// is ignored.
	/// </summary>
	public void ReceivePetGradeUp(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPetGradeUpRepl);
		if(msg == null) {
			return;
		}
		PetGradeUpRepl repl		= (PetGradeUpRepl)msg;
		switch(repl.error_code) {
		case ErrorCode.NoError :
			InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmGradelUp(repl.petinfo);
			break;
		case ErrorCode.NotExistPackage :
			break;
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"],()=>{InGameManager.instance.m_uiSkill.SetSkillHide(false);}, true);
			break;
		}
	}

	#endregion //GradeUp


	#region skillUpdate
	
	/// <summary>
	/// There is no error_code check here: every parsed reply, successful or not, goes to
	/// ConfirmSkillClose.
	/// </summary>
	public void ReceiveUpdateSkill(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InUpdateSkillRepl);
		if(msg == null) {
			return;
		}
		UpdateSkillRepl repl		= (UpdateSkillRepl)msg;
		InGameManager.instance.m_uiSkill.ConfirmSkillClose(repl);
	}

	#endregion //skillUpdate 

	#endregion //Inventory

	#region Shop
	#region UseGoods
	
	/// <summary>
	/// On success, cost_type chooses which balance to update. The cash primary type sets cash. Gold
	/// sets gold and the player's maximum gain coin. Any other cost type changes nothing.
	/// </summary>
	public void ReceiveUseGoods(string strMessageType, object body) {

		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InUseGoodsRepl);
		
		if(msg == null) {
			return;
		}

		UseGoodsRepl repl				= (UseGoodsRepl)msg;
		switch(repl.error_code) {
		case ErrorCode.NoError :
            switch (repl.cost_type)
            {
                case CostType.Cost_CashPrimary :

                    if (repl.remain_totalSpecified) {
                        UserManager.instance.InsertGoods(RewardType.Cash, repl.remain_total);
                    }

                    break;
                case CostType.Cost_Gold:

                    if (repl.remain_totalSpecified) {
                        UserManager.instance.InsertGoods(RewardType.Gold, repl.remain_total);
                    }

                    if (repl.max_gain_totalSpecified) {
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_MaxGainCoin = repl.max_gain_total;
                    }

                    break;
            }

			break;
		
		case ErrorCode.NotExistPackage :
			break;

		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
		
		// Runs after the switch for every parsed reply, whatever its error code, provided the shop
		// UI exists. A null reply returns before reaching it.
		if(InGameManager.instance.m_uiShop != null) InGameManager.instance.m_uiShop.SendSpendTapjoyFreeGem();
	}
	#endregion //UseGoods

	/// <summary>
	/// On success, the potion's total is set from the server's code and count.
	/// </summary>
	public void ReceiveUsePotion(string strMessageType, object body) {
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InUsePotionRepl);
		
		if(msg == null) {
			return;
		}
		
		UsePotionRepl repl				= (UsePotionRepl)msg;
		switch(repl.error_code) {
		case ErrorCode.NoError :
			PotionInfo _potion = repl.potion;
			PlayerManager instance = PlayerManager.instance;
			
			instance.SetTotalPotion((int)_potion.code, (uint)_potion.count);
			
			break;
			
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	

	#region FinishPotion
	
	/// <summary>
	/// The potion info is read before the switch because both the success case and the Limit case
	/// use it. Limit passes it to the potion cooldown timer instead of changing the total.
	/// </summary>
	public void ReceiveFinishPotion(string strMessageType, object body) {
		
		FunMessage fmsMessage = body as FunMessage;
		
		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InFinishPotionRepl);
		
		if(msg == null) {
			return;
		}
		
		FinishPotionRepl repl			= (FinishPotionRepl)msg;
		PotionInfo _potion = repl.potion;
		switch(repl.error_code) {
		case ErrorCode.NoError :
			PlayerManager instance = PlayerManager.instance;
			instance.SetTotalPotion((int)_potion.code, (uint)_potion.count);
			break;

		case ErrorCode.Limit :
			MainManager.instance.PotionCoolDownTimer.ValidPotionInfo(_potion);
			break;
			
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			break;
		}
	}
	#endregion //FinishPotion

	#region GoldBoxPurchase
	
	/// <summary>
	/// On success, the buy callback runs first. Then the cash balance is updated and the gold is
	/// set from add_gold. A purchase-complete popup is shown, and the gold shop popup, its button
	/// and the pending shop data are cleared.
	/// </summary>
	public void ReceivePurchaseGoldBoxRepl(string strMessageType, object body) {
		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage fmsMessage = body as FunMessage;

		object msg = Fun.FunapiMessage.GetMessage(fmsMessage, Fun.MessageType.InPurchaseGoldBoxRepl);
		
		if(msg == null) {
			return;
		}
		
		PurchaseGoldBoxRepl repl		= (PurchaseGoldBoxRepl)msg;
		switch(repl.error_code) {
		case ErrorCode.NoError :
			if(InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback != null)
				InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback.Invoke();

			if(repl.remain_cashSpecified) {
				UserManager.instance.InsertGoods(RewardType.Cash, repl.remain_cash);
			}
			if(repl.add_goldSpecified) {
				// Uses SetGoods rather than InsertGoods, converting add_gold to double.
				UserManager.instance.SetGoods(RewardType.Item_Coin, (double)repl.add_gold);
			}
			// While the inventory is open, it is refreshed and the popup's close calls
			// ClickPopupClose. The NotEnoughCash and default cases follow the same open-inventory
			// pattern.
			if(InGameManager.instance.m_uiInven.GetActiveInventory())
			{
				InGameManager.instance.m_uiInven.Refresh();
				PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["purchase_complete"], CDataManager.m_LocalText["ok"],()=>{InGameManager.instance.m_uiInven.ClickPopupClose();});
			}
			else
			{
				PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["purchase_complete"], CDataManager.m_LocalText["ok"]);
			}
				
			InGameManager.instance.m_GameSaveState			= InGameManager.eGAME_SAVE_STATE.NONE;
			InGameManager.instance.m_uiGoldShopPopup.SetActive(false);
			InGameManager.instance.m_uiGoldShopButton.SetActive(false);
			// Clearing m_PopupGoldShopData comes after the popup and button are hidden.
			InventoryManager.instance.m_PopupGoldShopData	= null;
			break;
			
		case ErrorCode.NotEnoughCash :
			if(InGameManager.instance.m_uiInven.GetActiveInventory())
			{
				PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"],()=>{InGameManager.instance.m_uiInven.ClickPopupClose();});
			}
			else
			{
				PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"]);
			}
			break;		
		case ErrorCode.NotExistPackage :
			break;		
		default:
			string text = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code;
			if(InGameManager.instance.m_uiInven.GetActiveInventory())
			{
				PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"],()=>{InGameManager.instance.m_uiInven.ClickPopupClose();});
			}
			else
			{
				PopupManager.instance.ShowPopupOneButton(text, CDataManager.m_LocalText["ok"]);
			}
			break;
		}
	}

    #endregion //GoldBoxPurchase
    #endregion //Shop
}
