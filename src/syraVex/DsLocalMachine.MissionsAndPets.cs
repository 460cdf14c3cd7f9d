/*
 * Runs game requests locally instead of over a network: each public Send method builds a request
 * object, passes it straight to the matching On handler in this class, and then switches on the
 * reply's error_code to update managers and UI. The handlers work on the current character of the
 * account returned by m_kSchema.Account_Fetch(), changing its missions, potions, pets, pet slots,
 * gold, cash, level and skill points. Some handlers save with LocalDBManager.SaveAccount before
 * returning; others only change the fetched objects. Mission indexes are split arithmetically:
 * index / 100 is the group key into the character's mission dictionary, index % 100 is the step,
 * and the group's last digit is its kind (4 or 9 repeating, 1 challenge).
 */
#pragma warning disable 0219
#pragma warning disable 0414
#pragma warning disable 0168
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace syraVex
{
	// \brief 인게임 로컬 머신.
	public partial class DsLocalMachine : NetworkSender
	{
		#region 미션 보상
		/// <summary>
		/// Processes a reward claim in the same call via OnRewardMission. The client-side state
		/// change reads MissionManager.instance.m_RewardMissionData, so that field must already
		/// point at the mission whose index is passed here.
		/// </summary>
		public void SendRewardMissionReq(long missionIdx)
		{
			syraVex.JalvaLor.RewardMissionReq reqInfo = new syraVex.JalvaLor.RewardMissionReq();
			syraVex.JalvaLor.RewardMissionRepl replInfo = null;
			
			reqInfo.missionIndex = missionIdx;

			replInfo = OnRewardMission(reqInfo);
			
			// NO_ERROR applies state and rewards. ALREADY_DAILY_REWARD marks the mission cleared
			// and refreshes the mission list after the popup. REWARDING_NOT_YET is ignored
			// silently. Every other code shows its raw value in a popup.
			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
			{
				// A mission_Repeat of 0 means one-time, so it stays cleared. Otherwise progress
				// goes back to 0 and the state to eNOT_CLEAR so the mission can be completed and
				// claimed again.
				MissionData data = MissionManager.instance.m_RewardMissionData;
				//1.미션 클리어 상태변경
				if (MissionManager.instance.m_RewardMissionData.mission_Repeat == 0)
				{
					MissionManager.instance.SetRewardState(data, eMISSION_CLEAR_STATE.eHAVE_CLEARED);
				}
				else
				{
					MissionManager.instance.m_RewardMissionData.currentProgress = 0;
					MissionManager.instance.SetRewardState(data, eMISSION_CLEAR_STATE.eNOT_CLEAR);
				}
				//2.보상받기
				
				if (replInfo.reward_goldSpecified == true)
				{
					// In OnRewardMission, reward_gold is the amount added, while reward_cash
					// (below) is the account's cash total after adding.
					UserManager.instance.SetGoods(blame_messages.RewardType.REWARD_CURSEOR, replInfo.reward_gold);
				}
				
				if( replInfo.reward_cashSpecified == true ) 
				{
					UserManager.instance.InsertGoods(blame_messages.RewardType.REWARD_CASH, replInfo.reward_cash);
				}
				
				if (replInfo.reward_potion != null)
				{
					// The reply's potion is filled from the stored potion after its count was
					// raised, so the count here is the new total for that code.
					PlayerManager.instance.SetTotalPotion((int)replInfo.reward_potion.code, (uint)replInfo.reward_potion.count);
				}
				
				//미션, 업적씬에서만
				if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null)
				{
					UI_Menu.Instance.m_uiMissionReward.Show(CDataManager.m_LocalText["mission_reward"], data.reward_Type, data.reward_Index_Warrior, data.reward_Value);
				}
				else if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.ACHIEVEMENT && UI_Menu.Instance.m_uiAchievement != null)
				{
					UI_Menu.Instance.m_uiMissionReward.Show(CDataManager.m_LocalText["achievement_reward"], data.reward_Type, data.reward_Index_Warrior, data.reward_Value);
				}				
			}
				break;
			case blame_messages.ErrorCode.ALREADY_DAILY_REWARD:
				{
					MissionData data = MissionManager.instance.m_RewardMissionData;
					MissionManager.instance.SetRewardState(data, eMISSION_CLEAR_STATE.eHAVE_CLEARED);

					UI_Menu.ShowPopupOK(CDataManager.m_LocalText["already_have_received_reward"], () =>
						{
							if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null)
							{	
								UI_Menu.Instance.m_uiMission.RefreshContents();
							}
						}
					);
				}
				break;

			case blame_messages.ErrorCode.REWARDING_NOT_YET:
				break;

			default:
				{
					// 정체모를 버그
					PopupManager.instance.ShowPopupOneButton(
						"Err : " + replInfo.error_code, 
						CDataManager.m_LocalText["ok"], 
						null, 
						false
					);
					break;
				}
			}		

			// These three steps run after every outcome, including errors: refresh mission and
			// achievement views, resume network handling, and remove the loading indicator.
			UI_Menu.RefreshMissionAchievement();
			InGameManager.instance.NetworkPause(false);
			
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		}
		
		/// <summary>
		/// Resets daily missions. For each requested index, the group gets the index's step with
		/// count 0 and the reward flag cleared. Example: index 2903 sets group 29 to step 3. Each
		/// requested group is expected to already exist in the character's missions. The account is
		/// not saved here.
		/// </summary>
		syraVex.JalvaLor.SyncDailyMissionsRepl OnSyncDailyMissions(syraVex.JalvaLor.SyncDailyMissionsReq pRequest)
		{
			syraVex.JalvaLor.SyncDailyMissionsRepl ret = new syraVex.JalvaLor.SyncDailyMissionsRepl();
			
			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.SyncDailyMissionsReq kReq = pRequest;
			
			Dictionary<int, DsMission> PlayerMissions = character.FetchMissions();
			
			for (int i = 0; i < kReq.missions_size(); i ++)
			{
				blame_messages.MissionInfo MissionInfo = kReq.missions[i];
				
				int decimalKey = (int)(MissionInfo.index);
				int tensKey = decimalKey / 100;
				int unitKey = decimalKey % 100; ;
				
				DsMission PlayerMission;
				PlayerMissions.TryGetValue(tensKey, out PlayerMission);
				
				// DB에 바로 저장, 단 Step이랑 count만, 반복횟수는 저장하지 않음!
				PlayerMission.SetStep(unitKey);
				PlayerMission.SetCount(0);
				PlayerMission.SetIsReward(false);
			}
			
			// 최종 미션 리셋 시간을 저장.
			int nextResetTime = (int)CurrentTime();
			character.SetMissionResetTime(nextResetTime);
			
			// 응답값 준비.
			
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			return ret;
		}
		
		/// <summary>
		/// Merges client-reported mission progress into the character's missions and always replies
		/// NO_ERROR without saving. A group not seen before is created at step 1 with count 0,
		/// ignoring the reported step and count for that entry.
		/// </summary>
		syraVex.JalvaLor.PutInMissionRepl OnPutinMission(syraVex.JalvaLor.PutInMissionReq pRequest)
		{
			syraVex.JalvaLor.PutInMissionRepl ret = new syraVex.JalvaLor.PutInMissionRepl();
			
			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.PutInMissionReq kReq = pRequest;
			
			Dictionary<int, DsMission> PlayerMissions = character.FetchMissions();
			
			// Holds only the most recently updated repeating group. Later entries of that group
			// are skipped until another repeating group is updated. Because it starts at 0,
			// existing group 0 (indexes below 100) is always skipped.
			int ignoreDecimalKey = 0;
			
			for (int i = 0; i < kReq.missions_size(); i ++)
			{
				blame_messages.MissionInfo MissionInfo = kReq.missions[i];
				int decimalKey = (int)(MissionInfo.index);
				int tensKey = decimalKey / 100;
				// Example: index 2903 gives group 29 and kind digit 9, so it is handled as
				// repeating.
				int kindDigit = tensKey % 10;
				
				#region 이전에 받아온 미션 데이터가 없는 경우 세팅해준다.
				if (!PlayerMissions.ContainsKey(tensKey))
				{
					DsMission NewMission = DsMission.Create();
					NewMission.SetStep(1);
					NewMission.SetCount(0);
					NewMission.SetIsReward(false);
					
					PlayerMissions.Add(tensKey, NewMission);
				}
				#endregion
				
				else if(!ignoreDecimalKey.Equals(tensKey)) // 같은 Tens Key는 무시
				{
					DsMission PlayerMission;
					PlayerMissions.TryGetValue(tensKey, out PlayerMission);
					int unitKey = decimalKey % 100;
					
					if (kindDigit == 4 || kindDigit == 9) // 반복성 과제
					{
						// A repeating group is updated only while its reward is still unclaimed.
						// The SetIsReward call leaves the flag as it was.
						if (!PlayerMission.GetIsReward()) // 받을 보상이 있는 상태
						{
							PlayerMission.SetStep(unitKey);
							PlayerMission.SetCount((int)MissionInfo.count);
							PlayerMission.SetIsReward(PlayerMission.GetIsReward());

							ignoreDecimalKey = tensKey;
						}
					}
					else // 반복성 과제가 아닌 경우 (100.. 단위로 스킵됨)
					{
						// Non-repeating groups have no skip, so when several entries share a
						// group, the last one's step and count win.
						PlayerMission.SetStep(unitKey);
						PlayerMission.SetCount((int)MissionInfo.count);
						PlayerMission.SetIsReward(PlayerMission.GetIsReward());
					}
				}

			}
			
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			return ret;
		}
		
		/// <summary>
		/// Claims a mission reward. The checks run in order: group missing or null gives
		/// INVALID_ARG, already rewarded gives ALREADY_DAILY_REWARD, and a missing data row gives
		/// NO_DATA. After that, mission progress is advanced by kind, the reward is paid by type,
		/// and the account is saved. Kinds other than 1, 4 and 9 skip the progress change but are
		/// still paid.
		/// </summary>
		syraVex.JalvaLor.RewardMissionRepl OnRewardMission(syraVex.JalvaLor.RewardMissionReq pRequest)
		{
			syraVex.JalvaLor.RewardMissionRepl ret = new syraVex.JalvaLor.RewardMissionRepl();
			
			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.RewardMissionReq kReq = pRequest;
			
			int decimalKey = (int)(kReq.missionIndex);
			int tensKey = decimalKey / 100;
			
			// kindDigit is the kind digit of the group and groupWithoutKind is the group with that digit
			// cleared: group 29 gives 9 and 20.
			int kindDigit = tensKey % 10;
			int groupWithoutKind = tensKey - kindDigit;
			
			#region 보상지급
			//======================================================================
			// 1. 리워드 지급 로직.
			//======================================================================
			
			// 미션이 존재하지 않는 경우,
			Dictionary<int, DsMission> PlayerMissions = character.FetchMissions();
			Dictionary<int, DsPotion> PlayerPotions = character.FetchPotions();
			
			// Same value as tensKey; used as the mission dictionary key.
			int tensDecimalKey = decimalKey / 100;
			
			if (!PlayerMissions.ContainsKey(tensDecimalKey))
			{
				ret.set_error_code(blame_messages.ErrorCode.INVALID_ARG);
				return ret;
			}
			
			// 이미 보상을 받은 경우,
			DsMission PlayerMission;
			PlayerMissions.TryGetValue(tensDecimalKey, out PlayerMission);
			
			if (PlayerMission == null)
			{
				ret.set_error_code(blame_messages.ErrorCode.INVALID_ARG);
				return ret;
			}
			
			if (PlayerMission.GetIsReward())
			{
				ret.set_error_code(blame_messages.ErrorCode.ALREADY_DAILY_REWARD);
				return ret;
			}
			
			
			// 1) 조건 체크.
			DsDataTable.MissionDataTable curMission = DsDataTable.GetMissionDataTable(decimalKey);
			
			if (curMission == null)
			{
				ret.set_error_code(blame_messages.ErrorCode.NO_DATA);
				return ret;
			}

			// 1-2) 다음 미션 데이터. 
			DsDataTable.MissionDataTable nextMission;
			
			int nextStep = 0;

			if (kindDigit == 4 || kindDigit == 9)
			{
				// A repeatable row keeps the step and only resets count and flag, so the same
				// index can be claimed again. No mission index is written to the reply in this
				// branch.
				if (curMission.m_bMissionRepeat) 
				{
					PlayerMission.SetCount(0);
					PlayerMission.SetIsReward(false);
				}
				else
				{
					// The next step's row is looked up at decimalKey + 1. Example: 2903 looks for
					// 2904; if no row exists, 2903 is the final step.
					nextMission = DsDataTable.GetMissionDataTable(decimalKey + 1);

					if (nextMission == null) // 넥스트 미션 데이터 없으면 최종 미션이므로 리워드만 반환
					{	
						PlayerMission.SetIsReward(true);
						ret.set_missionindex(decimalKey);
						ret.set_mission_reward(PlayerMission.GetIsReward());								
					}
					else
					{	
						// groupWithoutKind is 290 only for groups 294 and 299, that is, indexes
						// 29400–29499 and 29999 down to 29900. Example: 29903 gives group 299,
						// kind 9, base 290.
						if(groupWithoutKind == 290) // 레벨 미션이면
						{	// 레벨 카운트 갱신
							PlayerMission.SetCount(character.GetLevel());
						}
						else
						{	
							// Any init type other than 0 carries the current count over into the
							// next step.
							if(nextMission.m_lInitType == 0) 
							{	// 이니셜 타입이 0이면(없으면) COUNT = 0
								PlayerMission.SetCount(0);
							}
						}
						
						// The step goes up by one but never past the next row's m_lCount. Example:
						// step 3 with m_lCount 3 stays at 3.
						nextStep = PlayerMission.GetStep() + 1;
						
						if (nextStep >= nextMission.m_lCount) // 최대로 누적된 count를 넘지 않도록
						{
							nextStep = nextMission.m_lCount;
						}
						
						PlayerMission.SetStep(nextStep);					
						PlayerMission.SetIsReward(false);

						ret.set_missionindex(decimalKey + 1);
						ret.set_mission_reward(PlayerMission.GetIsReward());					
					}				
				}
			}
			else if(kindDigit == 1)
			{
				// 도전과제는 다음 미션 없이 무조건 종료
				PlayerMission.SetIsReward(true);
				
				ret.set_missionindex(decimalKey);
				ret.set_mission_reward(PlayerMission.GetIsReward());
			}

			// 2) 조건이 부합되면 보상지급.
			int myRewardType = curMission.m_lRewardType;
			int myRewardValue = curMission.m_lRewardValue;
			
			// Reward type 1 adds to character gold, 3 adds to account cash, and 7 gives potions.
			// Any other type pays nothing, but the reply is still NO_ERROR and progress is saved.
			switch (myRewardType)
			{
			case 1: // 골드
				{
					double myGold = character.GetGold() + myRewardValue;
					character.SetGold(myGold);
					ret.set_reward_gold(myRewardValue);
				}
				break;
				
			case 3: // 캐시
				{
					// The cash sum is cast to int. The reply then carries the account's total
					// cash, not the amount added.
					int myCash = (int)(account.GetCash() + myRewardValue);
					account.SetCash(myCash);
					ret.set_reward_cash(account.GetCash());
				}
				break;
				
			case 7: // 물약, 이전에 획득한 물약이면 예외처리.
				{
					// m_lRewardIndex1 is used as the potion id key. m_lRewardValue is the number
					// of potions.
					int targetID = curMission.m_lRewardIndex1;
					if (!PlayerPotions.ContainsKey(targetID))
					{
						// 포션 자료형 생성.
						DsPotion giveOne = DsPotion.Create();
						giveOne.SetCount(myRewardValue);
						giveOne.SetStartTime(0);	
						giveOne.SetElapsedTime(0);
						PlayerPotions.Add(targetID, giveOne);
						
						// 리턴을 위한 셋.
						syraVex.JalvaLor.PotionInfo rewardPotion = ret.mutable_reward_potion();
						MakePotionInfo(targetID, rewardPotion, giveOne);
					}
					else
					{
						DsPotion samePotion;
						PlayerPotions.TryGetValue(targetID, out samePotion);
						
						// For an owned potion, the reward count is added and both timers are reset
						// to 0.
						int myPotions = samePotion.GetCount() + myRewardValue;
						samePotion.SetCount(myPotions);					
						samePotion.SetStartTime(0);						
						samePotion.SetElapsedTime(0);
						
						syraVex.JalvaLor.PotionInfo rewardPotion = ret.mutable_reward_potion();
						MakePotionInfo(targetID, rewardPotion, samePotion);
					}		
				}
				break;

			default:
				break;				
			}
			#endregion			
			//========================
			// 5. 마무리
			//========================
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			// Saves once after all changes, so progress and payout are persisted together.
			LocalDBManager.instance.SaveAccount(account);
			
			return ret;
		}	
		
		#endregion
		
		// 진급.
		public void SendPetEnchantLevelUpReq(long petIndex)
		{
			syraVex.JalvaLor.PetEnchantLevelReq reqInfo = new syraVex.JalvaLor.PetEnchantLevelReq();
			syraVex.JalvaLor.PetEnchantLevelRepl replInfo = null;
			
			reqInfo.pet_index = petIndex;
			reqInfo.total_gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;
			replInfo = OnPetEnchantLevelUp(reqInfo);
			
			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
				{
					// Both remaining values are totals after spending. The NOT_ENOUGH_GOLD and
					// NOT_ENOUGH_ENCHANT_STONE cases below are silent.
					if (replInfo.remain_enchant_stoneSpecified == true) 
					{
						PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertEnchantStone(replInfo.remain_enchant_stone);
					}
					if (replInfo.remain_goldSpecified == true) 
					{
						UserManager.instance.InsertGoods(blame_messages.RewardType.REWARD_CURSEOR, replInfo.remain_gold);
					}
					
					if (replInfo.petinfo != null) 
					{
						InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmEnchantUp(replInfo.petinfo);
					}
				}
				break;

			case blame_messages.ErrorCode.NOT_ENOUGH_GOLD:
				break;
				
			case blame_messages.ErrorCode.NOT_ENOUGH_ENCHANT_STONE:
				break;

			default:
				{
					string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + replInfo.error_code;
					PopupManager.instance.ShowPopupOneButton(
						msg, 
						CDataManager.m_LocalText["ok"], 
						null, 
						true
					);
				}
				break;
			}
		}

		/// <summary>
		/// Raises a pet's enchant level by one. All checks (pet exists, table row, max level, gold,
		/// stones) run before any change, so a failure leaves the data untouched. The account is
		/// not saved in this handler.
		/// </summary>
		syraVex.JalvaLor.PetEnchantLevelRepl OnPetEnchantLevelUp(syraVex.JalvaLor.PetEnchantLevelReq pRequest)
		{
			syraVex.JalvaLor.PetEnchantLevelRepl ret = new syraVex.JalvaLor.PetEnchantLevelRepl();

			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.PetEnchantLevelReq kReq = pRequest;
			
			int petId = (int)(kReq.pet_index);
			double totalGold = kReq.total_gold;
			
			Dictionary<int, DsPet> pets = character.FetchPets();
			
			if (pets.ContainsKey(petId) == false)
			{
				ret.set_error_code(blame_messages.ErrorCode.TARGET_DATA_NOT_EXIST);
				return ret;
			}

			DsPet myPet = null;
			pets.TryGetValue(petId, out myPet);
			
			int grade = myPet.GetGrade();
			// The summon row key comes from pet id and grade. Example: pet 5 at grade 2 gives 5 +
			// 2000 − 1000 = 1005, and the row read is 1006.
			int key = petId + (grade * 1000) - 1000;
			DsDataTable.SummonDataTable summonTable = DsDataTable.GetSummonDataTable(key + 1);
			if (summonTable == null)
			{
				ret.set_error_code(blame_messages.ErrorCode.TARGET_DATA_NOT_EXIST);
				return ret;
			}
			int curEnchantLevel = myPet.GetEnchantLevel();
			if (curEnchantLevel >= summonTable.m_SummonMaxEnchant)
			{
				ret.set_error_code(blame_messages.ErrorCode.MAX_ENCHANT_LEVEL);
				return ret;
			}
			
			//========================
			// 1. 소모될 골드 체크
			//========================
			int nextEnchantLevel = curEnchantLevel + 1;
			// Costs are computed for the target level, not the current one.
			double cost = GetPetEnchantLevelUpGoldCost(nextEnchantLevel);
			
			// Having exactly the cost passes, leaving 0 gold.
			if (totalGold - cost < 0)
			{
				ret.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_GOLD);
				return ret;
			}
			
			//========================
			// 2. 소모될 강화석 체크
			//========================
			int stoneCost = GetPetEnchantLevelUpStoneCost(nextEnchantLevel);
			
			double myStone = character.GetEnchantStone();
			if (myStone - stoneCost < 0)
			{
				ret.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_ENCHANT_STONE);
				return ret;
			}

			//========================
			// 3. 실제로 강화하는 부분
			//========================
			myPet.SetEnchantLevel(nextEnchantLevel);
			
			// 정보 갱신. S -> C
			syraVex.JalvaLor.PetInfo curPetInfo;
			curPetInfo = ret.mutable_petinfo();
			MakePetInfo(petId, curPetInfo, myPet);
			
			//========================
			// 4. 골드 차감, 강화석 차감
			//========================
			double newTempGold = totalGold - cost;
			character.SetGold(newTempGold);
			
			int newTempEnchantStone = character.GetEnchantStone() - stoneCost;
			
			character.SetEnchantStone(newTempEnchantStone);
			
			ret.set_remain_gold(character.GetGold());
			ret.set_remain_enchant_stone(character.GetEnchantStone());
			
			//========================
			// 5. 마무리
			//========================
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);

			return ret;
		}
		
		/// <summary>
		/// Gold cost is start + norm × round(nextLevel ^ quot), then rounded again. Example: quot
		/// 2, start 100, norm 10, level 3 gives 100 + 10 × 9 = 190. The math runs through Mathf in
		/// float precision, and Mathf.Round sends .5 to the nearest even number.
		/// </summary>
		double GetPetEnchantLevelUpGoldCost(int nextLevel)
		{
			double cost = 0.0f;
			
			DsDataTable.NpcFactorDataTable npcFactor = DsDataTable.GetNpcFactorDataTable();
			
			double levelPow = Mathf.Round(Mathf.Pow(nextLevel, (float)npcFactor.m_PetGoldQuot));
			cost = npcFactor.m_PetGoldStart + (npcFactor.m_PetGoldNorm * levelPow);
			cost = Mathf.Round((float)cost * 1.0f);
			
			return cost;
		}

		/// <summary>
		/// Stone cost is start plus (nextLevel − 1) / norm, truncated to int. Example: start 1,
		/// norm 5, level 11 gives 1 + 10 / 5 = 3.
		/// </summary>
		int GetPetEnchantLevelUpStoneCost(int nextLevel)
		{
			int cost = 0;
			
			DsDataTable.NpcFactorDataTable npcFactor = DsDataTable.GetNpcFactorDataTable();
			
			cost = (int)npcFactor.m_PetEnchantStoneStart + (int)((nextLevel - 1) / npcFactor.m_PetEnchantStoneNorm);
			
			return cost;
		}
		
		// 레벨업.
		public void SendPetExpLevelUpReq()
		{
			syraVex.JalvaLor.PetExpLevelUpReq reqInfo = new syraVex.JalvaLor.PetExpLevelUpReq();
			syraVex.JalvaLor.PetExpLevelUpRepl replInfo = null;
			
			reqInfo.mypets.Clear();
			
			List<NpcInfo.NpcProp> pets = SummonManager.instance.GetLevelUpSummons();
			blame_messages.PetInfo petInfo = null;
			
			foreach (NpcInfo.NpcProp pet in pets)
			{
				petInfo = GetPetExpLevelUpInfo(pet);
				reqInfo.mypets.Add(petInfo);
			}
			replInfo = OnPetExpLevelUp(reqInfo);
			
			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
				{
					if (replInfo.petinfos.Count > 0) 
					{
						SummonManager.instance.GainSummonLevelUp_Receive(replInfo.petinfos);
					}
				}
				break;
				
			default:
				{
					// On error, network handling is resumed before the popup; the NO_ERROR path
					// does not do this here.
					InGameManager.instance.NetworkPause(false);
					
					string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + replInfo.error_code;
					PopupManager.instance.ShowPopupOneButton(
						msg, 
						CDataManager.m_LocalText["ok"], 
						null, 
						true
					);
				}
				break;
			}
		}

		/// <summary>
		/// For each requested pet, the exp carried in the request is compared with GetPetMaxExp for
		/// the pet's current level. A pet levels up when it is below the reborn cap (m_Max_Lv_Pet +
		/// m_add_Max_Lv_Pet) and the exp reaches the threshold.
		/// </summary>
		syraVex.JalvaLor.PetExpLevelUpRepl OnPetExpLevelUp(syraVex.JalvaLor.PetExpLevelUpReq pRequest)
		{
			syraVex.JalvaLor.PetExpLevelUpRepl ret = new syraVex.JalvaLor.PetExpLevelUpRepl();

			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.PetExpLevelUpReq kReq = pRequest;
			
			Dictionary<int, DsPet> pets = character.FetchPets();
			
			int rebornLevel = character.GetRebirthLevel();
			
			DsDataTable.LevelUpRebornDataTable levelUpReborn = DsDataTable.GetLevelUpRebornDataTable(rebornLevel);
			
			if (levelUpReborn == null) 
			{
				ret.set_error_code(blame_messages.ErrorCode.NO_DATA);
				return null;
			}
			
			foreach (blame_messages.PetInfo curPet in kReq.mypets)
			{
				int curId = (int)(curPet.index);
				
				if (pets.ContainsKey(curId) == false)
				{
					ret.set_error_code(blame_messages.ErrorCode.TARGET_DATA_NOT_EXIST);
					return null;
				}
				
				DsPet currPet = null;
				pets.TryGetValue(curId, out currPet);
				
				// A key present with a null value is skipped rather than failing the whole
				// request.
				if (currPet == null) continue;
				
				double gainExp = curPet.exp;
				// Check levelup
				double petExpLevel = currPet.GetExpLevel();
				double maxExpOfExpLevel = GetPetMaxExp((int)petExpLevel);
				
				double critraLevel = currPet.GetExpLevel();
				double limitLevelForCharacter = levelUpReborn.m_Max_Lv_Pet + levelUpReborn.m_add_Max_Lv_Pet; 
				
				// A pet gains at most one level per request, and its exp is set to 0, so any
				// excess is dropped. Pets that do not qualify are unchanged and left out of the
				// reply.
				if (critraLevel < limitLevelForCharacter && gainExp >= maxExpOfExpLevel)
				{
					double levelNext = currPet.GetExpLevel() + 1;
					currPet.SetExpLevel((int)levelNext);
					currPet.SetExp(0);
					
					syraVex.JalvaLor.PetInfo petInfo = ret.add_petinfos();
					MakePetInfo(curId, petInfo, currPet);
				}
			}
			
			//========================
			// 5. 마무리
			//========================
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			LocalDBManager.instance.SaveAccount(account);
			
			return ret;
		}

		// 강화.
		public void SendPetGradeUpReq(blame_messages.PetInfo petInfo)
		{
			syraVex.JalvaLor.PetGradeUpReq reqInfo = new syraVex.JalvaLor.PetGradeUpReq();
			syraVex.JalvaLor.PetGradeUpRepl replInfo = null;
			
			reqInfo.petinfo = petInfo;

			replInfo = OnPetGradeUp(reqInfo);

			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
				{
					InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmGradelUp(replInfo.petinfo);
				}
				break;
				
			case blame_messages.ErrorCode.REWARDING_NOT_YET:
				break;

			default:
				{
					string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + replInfo.error_code;
					PopupManager.instance.ShowPopupOneButton(
						msg, 
						CDataManager.m_LocalText["ok"], 
						() => 
						{
							InGameManager.instance.m_uiSkill.SetSkillHide(false);
						}, 
						true
					);
				}
				break;
			}
		}
		
		/// <summary>
		/// Promotes a pet by one grade by consuming copies. The summon row is chosen by the same id
		/// + grade × 1000 − 1000 + 1 rule as enchanting. After promotion, the next attempt reads
		/// the row for the new grade.
		/// </summary>
		syraVex.JalvaLor.PetGradeUpRepl OnPetGradeUp(syraVex.JalvaLor.PetGradeUpReq pRequest)
		{
			syraVex.JalvaLor.PetGradeUpRepl ret = new syraVex.JalvaLor.PetGradeUpRepl();
			
			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.PetGradeUpReq kReq = pRequest;
			
			int pInfoIdx = (int)(kReq.petinfo.index);
			
			Dictionary<int, DsPet> pets = character.FetchPets();
			
			if (pets.ContainsKey(pInfoIdx) == false)
			{
				ret.set_error_code(blame_messages.ErrorCode.TARGET_DATA_NOT_EXIST);
				return null;
			}

			blame_messages.PetInfo baseInfo = kReq.petinfo;
			
			DsPet myPet = null;
			pets.TryGetValue(pInfoIdx, out myPet);

			int grade = myPet.GetGrade();
			int key = pInfoIdx + (grade * 1000) - 1000;
			DsDataTable.SummonDataTable summonTable = DsDataTable.GetSummonDataTable(key + 1);
			
			if (summonTable == null)
			{
				ret.set_error_code(blame_messages.ErrorCode.TARGET_DATA_NOT_EXIST);
				return null;
			}
			
			int myCount = myPet.GetCount();
			// Example: count 12 with m_ChangeCount 10 passes, leaving count 2 and grade + 1. A
			// count of 9 returns NOT_ENOUGH_ITEM.
			if (myCount < summonTable.m_ChangeCount)
			{
				ret.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_ITEM);
				return null;
			}

			int newTempCount = myCount - summonTable.m_ChangeCount;
			
			int newTempGrade = myPet.GetGrade() + 1;
			
			myPet.SetGrade(newTempGrade);
			myPet.SetCount(newTempCount);
			
			syraVex.JalvaLor.PetInfo curPetInfo;
			curPetInfo = ret.mutable_petinfo();
			MakePetInfo(pInfoIdx, curPetInfo, myPet);
			
			//========================
			// 5. 마무리
			//========================
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			LocalDBManager.instance.SaveAccount(account);

			return ret;
		}
	

		// 슬롯 레벨업.

		public void SendPetSlotLevelUpReq(blame_messages.PetSlotType slotType, int slotIndex)
		{
			syraVex.JalvaLor.PetSlotLevelUpReq reqInfo = new syraVex.JalvaLor.PetSlotLevelUpReq();
			syraVex.JalvaLor.PetSlotLevelUpRepl replInfo = null;
			
			reqInfo.slot_type = slotType;
			reqInfo.slot_index = slotIndex;
			replInfo = OnPetSlotLevelUp(reqInfo);
			
			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
				
				SummonManager.instance.ConfirmSlotLevelUp(replInfo);
				
				if (replInfo.remain_cashSpecified == true)
				{
					UserManager.instance.InsertGoods(blame_messages.RewardType.REWARD_CASH, replInfo.remain_cash);
					SummonManager.instance.CanclePurchasePopup();
				}
				
				break;

			default:
				{
					string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + replInfo.error_code;
					PopupManager.instance.ShowPopupOneButton(
						msg, 
						CDataManager.m_LocalText["ok"], 
						() => 
						{
							SummonManager.instance.CanclePurchasePopup();
						}, 
						true
					);
				}
				break;
			}
		}

		/// <summary>
		/// Levels one of three slots in a pet slot group, paid in cash. The loop stops at the first
		/// slot whose own type value matches the request. If none matches, or the index is not 0–2,
		/// nothing changes, yet the reply is NO_ERROR with slot_level unset, and the account is
		/// still saved.
		/// </summary>
		syraVex.JalvaLor.PetSlotLevelUpRepl OnPetSlotLevelUp(syraVex.JalvaLor.PetSlotLevelUpReq pRequest)
		{
			syraVex.JalvaLor.PetSlotLevelUpRepl ret = new syraVex.JalvaLor.PetSlotLevelUpRepl();
			
			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			syraVex.JalvaLor.PetSlotLevelUpReq kReq = pRequest;
			
			int petSlotType = (int)(kReq.slot_type);
			int petSlotIndex = kReq.slot_index;
			
			Dictionary<int, DsPetSlot> petSlots = character.FetchPetSlots();
			
			// The cash check uses this value read before the loop. The deduction re-reads
			// account.GetCash().
			long account_myCash = account.GetCash();	

			int upPrice = 0;
			int nowLevel = 0;
			long after_myCash = 0;

			foreach(var key in petSlots.Keys)
			{
				Debug.Log("PetSlotKeys Key = " + key);

				DsPetSlot anPetSlot;
				petSlots.TryGetValue(key, out anPetSlot);
				
				if (anPetSlot == null) 
				{
					UnityEngine.Debug.Log("OnPetSlotLevelUp PetSlot. Key but no Value");
					continue;
				}
				
				// GetType here is DsPetSlot's own int-returning method, compared with the
				// request's slot type cast to int.
				int slotType = anPetSlot.GetType();
				
				if (slotType == petSlotType)
				{
					// DsCharacter 의 PetSlot만 강화가 된다.
					if (petSlotIndex == 0)
					{
						// The price is looked up for the target level. Example: first slot at
						// level 2 becomes 3 and costs the 1st-slot price of row (type, 3).
						nowLevel = anPetSlot.GetFirstSlot_Level() + 1;
						
						upPrice = GetPetSlotLevelUpPrice(petSlotType, petSlotIndex, nowLevel);
						
						if (account_myCash - upPrice < 0)
						{
							ret.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_CASH);
							return ret;
						}
						
						anPetSlot.SetFirstSlot_Level(nowLevel);
						
						after_myCash = account.GetCash() - upPrice;
						account.SetCash(after_myCash);
						
						ret.set_slot_level(anPetSlot.GetFirstSlot_Level());
						
						break;
					}
					if (petSlotIndex == 1)
					{
						nowLevel = anPetSlot.GetSecondSlot_Level() + 1;
						
						upPrice = GetPetSlotLevelUpPrice(petSlotType, petSlotIndex, nowLevel);
						
						if (account_myCash - upPrice < 0)
						{
							ret.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_CASH);
							return ret;
						}
						
						anPetSlot.SetSecondSlot_Level(nowLevel);

						after_myCash = account.GetCash() - upPrice;
						account.SetCash(after_myCash);
						
						ret.set_slot_level(anPetSlot.GetSecondSlot_Level());
						break;
					}
					if (petSlotIndex == 2)
					{
						nowLevel = anPetSlot.GetThirdSlot_Level() + 1;
						
						upPrice = GetPetSlotLevelUpPrice(petSlotType, petSlotIndex, nowLevel);
						
						if (account_myCash - upPrice < 0)
						{
							ret.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_CASH);
							return ret;
						}
						
						anPetSlot.SetThirdSlot_Level(nowLevel);
						
						after_myCash = account.GetCash() - upPrice;
						account.SetCash(after_myCash);
						
						ret.set_slot_level(anPetSlot.GetThirdSlot_Level());
						
						break;
					}
				}
			}

			// Type and index echo the request. remain_cash is the account's cash after any
			// deduction.
			ret.set_slot_type(petSlotType);
			ret.set_slot_index(petSlotIndex);	
			
			ret.set_remain_cash(account.GetCash());
			
			//========================
			// 5. 마무리
			//========================
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			LocalDBManager.instance.SaveAccount(account);
			return ret;
		}
		
		/// <summary>
		/// Picks the row by (slotType, level) through CalcDoubleKeyDataIndex, then the column by
		/// slot index. Returns -1 when the row is missing or the index is outside 0–2.
		/// </summary>
		public int GetPetSlotLevelUpPrice(int slotType, int slotIndex, int level)
		{
			DsDataTable.PetOpenLevelUpPerPriceTable cost = DsDataTable.GetPetOpenLevelUpPerPriceTable(DsDataTable.CalcDoubleKeyDataIndex(slotType, level));
			if (cost == null)
			{
				return -1;
			}
			if (slotIndex == 0)
				return cost.m_PriceOfLevelUp_1stSlot;
			if (slotIndex == 1)
				return cost.m_PriceOfLevelUp_2ndSlot;
			if (slotIndex == 2)
				return cost.m_PriceOfLevelUp_3rdSlot;
			
			return -1;
		}
		
		#region 캐릭터 레벨업
		/// <summary>
		/// The float exp gained is truncated to int by the handler. MAX_LEVEL is silent, and it
		/// also covers the case where exp was only accumulated without a level-up.
		/// </summary>
		public void SendPlayerLevelUp(float gainExp)
		{
			syraVex.JalvaLor.PlayerLevelUpReq reqInfo = new syraVex.JalvaLor.PlayerLevelUpReq();
			syraVex.JalvaLor.PlayerLevelUpRepl replInfo = null;
			
			PlayerInfo myPlayer = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
			
			reqInfo.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
			
			reqInfo.gain_exp = gainExp;

			replInfo = OnPlayerLevelUp(reqInfo);

			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
				{
					// On success, level and exp are set directly. Skill points and the warrior
					// stance "new" mark are only touched when the reply carries
					// remain_skill_point.
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level = replInfo.level;

					if (replInfo.expSpecified == true) 
					{
						PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp = replInfo.exp;
					}	
					
					if (replInfo.remain_skill_pointSpecified == true)
					{
						PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint = (int) replInfo.remain_skill_point;
						PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MyTotalSkillPoint = (int) replInfo.total_skill_point;
						
						MainManager.instance.SetNewMark(blame_messages.StanceType.STANCE_TYPE_WARRIOR.ToString(), true);
					}
					
					InGameManager.instance.SetOpenMode();
					InGameItemManager.instance.SetPlayerLevelUp();
				}
				break;
				
			case blame_messages.ErrorCode.ERR_EXPIRED_KEY:
				break;
				
			case blame_messages.ErrorCode.MAX_LEVEL:
				break;
				
			default:
				{
					string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + replInfo.error_code;
					PopupManager.instance.ShowPopupOneButton(
						msg, 
						CDataManager.m_LocalText["ok"], 
						null, 
						false
					);
				}
				break;
			}
		}
		
		/// <summary>
		/// Levels the current character by at most one per call. character_uid is read but the
		/// character used is always the account's current one. The cap comes from the reborn table:
		/// m_Max_Lv_Char + m_add_Max_Lv_Character.
		/// </summary>
		syraVex.JalvaLor.PlayerLevelUpRepl OnPlayerLevelUp(syraVex.JalvaLor.PlayerLevelUpReq pRequest)
		{
			syraVex.JalvaLor.PlayerLevelUpRepl ret = new syraVex.JalvaLor.PlayerLevelUpRepl();

			//========================
			// 0. 초기화 
			//========================
			DsAccount account = m_kSchema.Account_Fetch();
			
			syraVex.JalvaLor.PlayerLevelUpReq kReq = pRequest;
			int character_uid = (int)(kReq.character_uid);
			int gain_exp = (int)(kReq.gain_exp);
			
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			Dictionary<int, DsSkill> skills = character.FetchSkills();

			int rebornLevel = character.GetRebirthLevel();
			
			DsDataTable.LevelUpRebornDataTable levelUpReborn = DsDataTable.GetLevelUpRebornDataTable(rebornLevel);
			
			if (levelUpReborn == null) 
			{
				ret.set_error_code(blame_messages.ErrorCode.NO_DATA);
				return ret;
			}
			
			int level = character.GetLevel();
			
			int limitLevelForCharacter = levelUpReborn.m_Max_Lv_Char + levelUpReborn.m_add_Max_Lv_Character;
			
			if (level >= limitLevelForCharacter) 
			{
				ret.set_error_code(blame_messages.ErrorCode.MAX_LEVEL);
				return ret;
			}
			
			//========================
			// 1. 레벨업.
			//========================
			int exp = (int)character.GetExp();
			exp += gain_exp;
			
			// The character's threshold uses the same curve as pets, GetPetMaxExp.
			int maxExpOfLevel = (int)GetPetMaxExp(level);
			if (exp >= maxExpOfLevel)
			{
				DsDataTable.RestrictionDataTable restriction = DsDataTable.GetRestrictionDataTable();
				// Example: level 9 becomes 10, giving skillPoint1 = 9 and skillPoint2 one more
				// than before. The total sent is skillPoint1 plus bought points.
				int playerLevel = character.GetLevel() + 1;
				int monsterLevel = restriction.m_lCharMaxLevel;
				int skillPoint1 = playerLevel - 1;
				int skillPoint2 = character.GetSkillPoint2() + 1;

				character.SetLevel(playerLevel);
				// Exp is set to 0 on level-up, so exp beyond the threshold is dropped.
				character.SetExp(0);

				// Above the restriction's m_lCharMaxLevel, the level still rises but no skill
				// fields are set, so the client skips the skill update.
				if (playerLevel <= monsterLevel) 
				{
					character.SetSkillPoint1(skillPoint1);
					character.SetSkillPoint2(skillPoint2);

					int totalSkillPoint = character.GetSkillPoint1() + character.GetBoughtSkillPoint(); 	// 총 스킬 획득 포인트.
					ret.set_total_skill_point(totalSkillPoint);
					ret.set_my_skill_point(character.GetSkillPoint1());
					ret.set_remain_skill_point(character.GetSkillPoint2());
				}

				ret.set_level(character.GetLevel());
				ret.set_exp(character.GetExp());
			}
			else
			{
				// Not enough exp is reported as MAX_LEVEL; the added exp is stored, so the next
				// request adds to it.
				character.SetExp(exp);
				ret.set_error_code(blame_messages.ErrorCode.MAX_LEVEL);
				return ret;
			}
			
			//========================
			// 5. 마무리
			//========================
			ret.set_error_code(blame_messages.ErrorCode.NO_ERROR);
			
			LocalDBManager.instance.SaveAccount(account);
			
			return ret;
		}
		
		/// <summary>
		/// Exp needed for a level, shared by pets and the player. levelRow cycles 1–50 (level 51 →
		/// 1, 120 → 20) and picks table row (1, levelRow). A missing row returns 105.
		/// </summary>
		double GetPetMaxExp(int level)
		{
			int levelRow = ((level - 1) % 50) + 1;
			
			DsDataTable.NpcFactorDataTable npcFactor = DsDataTable.GetNpcFactorDataTable();
			DsDataTable.LevelUpDataTable curLevelupInfo = DsDataTable.GetLevelUpDataTable(DsDataTable.CalcDoubleKeyDataIndex(1, levelRow));
			
			if (curLevelupInfo == null)
			{
				return 105;
			}
			
			// Level 1 gives levelBlock 0, so blockPow is 0 for a positive exponent and only the
			// row's exp remains.
			int levelBlock = (level - 1) / 50;
			int expQuot = (int)(npcFactor.m_PetExpQuot);
			
			// Above 1600 the increment is 0.025 × whole 50-level blocks, truncated to int with the
			// base. Example: level 2000 adds 0.2, leaving expQuot unchanged; the exponent only
			// rises once 40 blocks are reached, at level 3600.
			if (level > 1600)
			{
				expQuot = (int)(expQuot + (0.025f * ((level - 1600) / 50)));
			}
			
			// Block count raised to the exponent: level 120 has levelBlock 2, so with quot 2 blockPow is
			// 4.
			double blockPow = Mathf.Round(Mathf.Pow(levelBlock, expQuot));
			
			double rowNextExp = curLevelupInfo.m_lNextExp;
			
			// Exp needed is norm * blockPow plus the table row's next exp.
			return ((npcFactor.m_PetExpNorm * blockPow) + rowNextExp);
		}
		#endregion
		
		/// <summary>
		/// PotionCoolDownTimer.SendPotionCoolDownData fills the request from the potion data before
		/// OnUsePotion handles it. On success, the reply's potion code and count replace the
		/// client's potion total.
		/// </summary>
		public void SendUsePotionReq(PotionData kPotionData)
		{
			syraVex.JalvaLor.UsePotionReq reqInfo = new syraVex.JalvaLor.UsePotionReq();
			syraVex.JalvaLor.UsePotionRepl replInfo = null;
			
			MainManager mainInstance = MainManager.instance;
			PotionCoolDownTimer potionCoolDown = mainInstance.PotionCoolDownTimer;
			potionCoolDown.SendPotionCoolDownData(reqInfo, kPotionData);
			
			replInfo = OnUsePotion(reqInfo);
			
			switch (replInfo.error_code)
			{
			case blame_messages.ErrorCode.NO_ERROR:
			{				
				blame_messages.PotionInfo curPotion = replInfo.potion;
				PlayerManager myManager = PlayerManager.instance;
				myManager.SetTotalPotion((int)curPotion.code, (uint)curPotion.count);
			}
			break;

			default:
				{
					string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + replInfo.error_code;
					PopupManager.instance.ShowPopupOneButton(
						msg, 
						CDataManager.m_LocalText["ok"], 
						null, 
						false
					);
				}
				break;
			}
		}
	}
}
