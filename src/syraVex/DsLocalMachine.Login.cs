/*
 * Serves local handlers for the heartbeat, item locking, stage floor jumps, login and mail. Each
 * public Send method builds a request message and passes it directly to a matching On handler.
 * Most handlers read and change the current account and character from m_kSchema and save through
 * LocalDBManager. The Send method then switches on the reply's error code to update the managers
 * and UI, or to show a localized popup. Daily resets for attendance and the once-per-day dungeons
 * all depend on IsResetNewDayFlag, which compares a stored Unix time with the local clock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace syraVex
{
	public partial class DsLocalMachine : NetworkSender
	{
		#region HeartBeat
		/// <summary>
		/// Builds a heartbeat reply that carries only the daily resets that actually happened.
		/// Attendance data is included when the last attendance reward time falls on an earlier
		/// day. Cleared entry flags and counts are included for the rebirth and enchant dungeons
		/// when their entry time falls on an earlier day. Fields left unset mean no reset took
		/// place.
		/// </summary>
		private syraVex.JalvaLor.HeartBeatRepl OnHeartBeat(syraVex.JalvaLor.HeartBeatReq pRequest)
		{
			syraVex.JalvaLor.HeartBeatRepl kRepl = new syraVex.JalvaLor.HeartBeatRepl();

			DsAccount kAccount = m_kSchema.Account_Fetch();

			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());

			Dictionary<int, DsAttend> attends = kAccount.FetchAttends();

			// The attendance reset is keyed on the reward receive time. After the entries are
			// added, that time is stamped with the current time, so a later heartbeat on the same
			// day finds no new day and sends no attendance data.
			bool bNewDay = IsResetNewDayFlag(kAccount.GetReceiveAttendRewardTime());
			if (bNewDay)
			{
				kRepl.set_attend_new(bNewDay);
				// SetAttendances works on the same dictionary before the copy loop, so the reply
				// reflects whatever it changed.
				SetAttendances(attends);

				foreach (KeyValuePair<int, DsAttend> data in attends)
				{
					DsAttend att = null;
					// The lookup reads back the value being iterated. A null value is logged and
					// skipped instead of being added as an empty AttendInfo.
					attends.TryGetValue(data.Key, out att);
					if (att == null)
					{
						Debug.Log("HeartBeatRepl Attend. Key but no Value");
						continue;
					}

					syraVex.JalvaLor.AttendInfo info = kRepl.add_attend_infos();
					MakeAttendInfo(info, data.Key, att);
				}

				kAccount.SetReceiveAttendRewardTime(CurrentTime());
			}


			//&&&&&&&&&&&&&&&&&&&&&&&&& 일일던전제한 체크 &&&&&&&&&&&&&&&&&&&&&&&
			// 환생/강화 던전은 하루 한번 제한이 있다.

			bool bIsEnteredRebirthDG = kCharacter.GetHasEnteredDailyRebirthDG();
			// Only a character flagged as having entered is checked. Its stored entry time decides
			// whether a new day has begun. On a reset, the flag and the count both go back to
			// false and zero, and both are echoed in the reply. bNewDay is reused for each check.
			if (bIsEnteredRebirthDG == true)
			{
				int iTimeRebirthDG = kCharacter.GetEnteredDailyRebirthDGTime();
				bNewDay = IsResetNewDayFlag(iTimeRebirthDG);
				if (bNewDay)
				{
					kCharacter.SetHasEnteredDailyRebirthDG(false);
					kCharacter.SetEnterRebirthDGCount(0);
					kRepl.set_rebirthdg_enter_count(kCharacter.GetEnterRebirthDGCount());
					kRepl.set_has_entered_rebirth_dungeon(kCharacter.GetHasEnteredDailyRebirthDG());
				}
			}

			bool bIsEnteredEnchantDG = kCharacter.GetHasEnteredDailyEnchantDG();
			// Runs independently of the rebirth check, so one heartbeat can reset both dungeons.
			if (bIsEnteredEnchantDG == true)
			{
				int iTimeEnchantDG = kCharacter.GetEnteredDailyEnchantDGTime();
				bNewDay = IsResetNewDayFlag(iTimeEnchantDG);
				if (bNewDay)
				{
					kCharacter.SetHasEnteredDailyEnchantDG(false);
					kCharacter.SetEnterEnchantDGCount(0);
					kRepl.set_enchantdg_enter_count(kCharacter.GetEnterEnchantDGCount());
					kRepl.set_has_entered_enchant_dungeon(kCharacter.GetHasEnteredDailyEnchantDG());
				}
			}

			return kRepl;
		}
		#endregion



		/// <summary>
		/// Locks or unlocks one item by its unique ID through OnLockItem or OnUnLockItem. Both
		/// branches handle the reply the same way; only the reply type passed to ItemLock differs.
		/// On success, the inventory and any open item or jewel popup refresh the sell block for
		/// that item.
		/// </summary>
		public void SendItemLock(long nUniqueID, bool bLock)
		{
			if (bLock)
			{
				var kRequest = new syraVex.JalvaLor.LockItemReq();
				syraVex.JalvaLor.LockItemRepl kRepl = null;

				kRequest.item_uid = nUniqueID;

				kRepl = OnLockItem(kRequest);

				switch (kRepl.error_code)
				{
					case blame_messages.ErrorCode.NONE:
						{
							InventoryManager.instance.ItemLock(kRepl);


							UI_ItemPopup ui_item;
							// Either popup may be absent, so each one is null-checked and
							// refreshed on its own.
							ui_item = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
							if (ui_item != null)
							{
								ui_item.SetActiveSellBlock(kRepl.item_uid);
							}

							UI_JewelEtcPopup ui_jewel;
							ui_jewel = (UI_JewelEtcPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.JewelEtcPopup);
							if (ui_jewel != null)
							{
								ui_jewel.SetActiveSellBlock(kRepl.item_uid);
							}
						}
						break;

					default:
						{
							// On any error code, reserved lock items are cancelled before the
							// popup is shown. The popup joins the localized wrong_request text and
							// the error code, on two lines.
							InventoryManager.instance.CancelReserveLockItems();

							string error = CDataManager.m_LocalText["wrong_request"] + "\n" + kRepl.error_code;
							PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
						}
						break;
				}
			}
			else
			{
				var kRequest = new syraVex.JalvaLor.UnLockItemReq();
				syraVex.JalvaLor.UnLockItemRepl kRepl = null;

				kRequest.item_uid = nUniqueID;

				kRepl = OnUnLockItem(kRequest);

				switch (kRepl.error_code)
				{
					case blame_messages.ErrorCode.NONE:
						{
							InventoryManager.instance.ItemLock(kRepl);

							UI_ItemPopup ui_item;
							ui_item = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
							if (ui_item != null)
							{
								ui_item.SetActiveSellBlock(kRepl.item_uid);
							}

							UI_JewelEtcPopup ui_jewel;
							ui_jewel = (UI_JewelEtcPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.JewelEtcPopup);
							if (ui_jewel != null)
							{
								ui_jewel.SetActiveSellBlock(kRepl.item_uid);
							}
						}
						break;

					default:
						{
							InventoryManager.instance.CancelReserveLockItems();

							string error = CDataManager.m_LocalText["wrong_request"] + "\n" + kRepl.error_code;
							PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
						}
						break;
				}
			}

		}

		#region ItemLock
		/// <summary>
		/// Sets the lock flag on one of the current character's items and saves the account. The
		/// request's long uid is cast to int to index the item dictionary. A missing key returns
		/// InvalidIndex before anything is saved. A key whose value is null still returns NONE and
		/// saves, but leaves item_uid unset in the reply.
		/// </summary>
		private syraVex.JalvaLor.LockItemRepl OnLockItem(syraVex.JalvaLor.LockItemReq pRequest)
		{
			syraVex.JalvaLor.LockItemRepl kRepl = new syraVex.JalvaLor.LockItemRepl();

			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());

			syraVex.JalvaLor.LockItemReq kReq = pRequest;
			Dictionary<int, DsItem> items = kCharacter.FetchItems();

			int iItem_id = (int)kReq.item_uid;

			if (items.ContainsKey(iItem_id) == false)
			{
				kRepl.set_error_code(blame_messages.ErrorCode.InvalidIndex);
				return kRepl;
			}

			DsItem kItem = null;
			items.TryGetValue(iItem_id, out kItem);
			if (kItem != null)
			{
				kItem.SetisLock(true);
				kRepl.set_item_uid(iItem_id);
			}

			kRepl.set_error_code(blame_messages.ErrorCode.NONE);

			LocalDBManager.instance.SaveAccount(kAccount);

			return kRepl;
		}

		/// <summary>
		/// Mirrors OnLockItem but clears the lock flag, with the same InvalidIndex path and the
		/// same save.
		/// </summary>
		private syraVex.JalvaLor.UnLockItemRepl OnUnLockItem(syraVex.JalvaLor.UnLockItemReq pRequest)
		{
			syraVex.JalvaLor.UnLockItemRepl kRepl = new syraVex.JalvaLor.UnLockItemRepl();

			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());

			syraVex.JalvaLor.UnLockItemReq kReq = pRequest;
			Dictionary<int, DsItem> items = kCharacter.FetchItems();

			int iItem_id = (int)kReq.item_uid;

			if (items.ContainsKey(iItem_id) == false)
			{
				kRepl.set_error_code(blame_messages.ErrorCode.InvalidIndex);
				return kRepl;
			}

			DsItem kItem = null;
			items.TryGetValue(iItem_id, out kItem);
			if (kItem != null)
			{
				kItem.SetisLock(false);
				kRepl.set_item_uid(iItem_id);
			}

			kRepl.set_error_code(blame_messages.ErrorCode.NONE);

			LocalDBManager.instance.SaveAccount(kAccount);

			return kRepl;
		}
		#endregion

		/// <summary>
		/// Asks to jump to reqFloor, sending the current exp, gold and PvP attack power. On success
		/// it copies the new floor and stone count into the local player and has InGameManager load
		/// the next stage. Known error codes map to specific localized popups; any other code shows
		/// the generic wrong_request text.
		/// </summary>
		public void SendJumpStageFloor(int reqFloor)
		{
			var kRequest = new syraVex.JalvaLor.JumpStageFloorReq();
			syraVex.JalvaLor.JumpStageFloorRepl kRepl = null;

			kRequest.request_floor = reqFloor;

			PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
			kRequest.character_exp = pInfo.exp;
			kRequest.gold = pInfo.gold;
			// The attack power is recomputed first, so the request carries a fresh
			// m_PvpAttackPower.
			PlayerManager.instance.SetPlayerAttackPower();
			kRequest.pvp_attack_power = pInfo.m_PvpAttackPower;

			kRepl = OnJumpStageFloor(kRequest);

			switch (kRepl.error_code)
			{

				case blame_messages.ErrorCode.NONE:
					{
						// These fields are copied only when the reply marks them as specified.
						// OnJumpStageFloor sets the remaining stone but not the jump count, so
						// m_FloorJumpingCount keeps its old value.
						if (kRepl.today_jump_countSpecified == true)
							PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_FloorJumpingCount = kRepl.today_jump_count;

						if (kRepl.rermain_rebirth_stoneSpecified == true)
							PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].RebirthStone = kRepl.rermain_rebirth_stone;
						PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor = kRepl.current_stage_floor;

						InGameManager.instance.CleanUpFloor(true);

						// The stage data key is 10000 plus the modified current floor; for
						// example, floor 35 gives 10035.
						int nextFloor = 10000 + InGameManager.instance.GetModefiedCurrentFloor();
						InGameManager.instance.SetNextStageDatas(nextFloor);
						InGameManager.instance.SetClearNextTheme();

						InGameManager.instance.SetNextStageForLoad(blame_messages.NextStageState.NextStageMove);
						InGameManager.instance.m_bAutoNextFloor = false;

						// The flow state and save state are set last, after the next stage data,
						// theme and load state are in place and auto-advance is turned off.
						InGameManager.instance.m_GameFlowState = InGameManager.eGAME_FLOW_STATE.GOOUT_GAME;
						InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
					}
					break;

				case blame_messages.ErrorCode.NotEnoughRebirthStone:
					{
						string error = CDataManager.m_LocalText["notEnoughRebirthStone"];
						PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
					}
					break;
				case blame_messages.ErrorCode.TodayJumpFloorOver:
					{
						string error = CDataManager.m_LocalText["msg_limit_jumpfloor"];
						PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
					}
					break;
				case blame_messages.ErrorCode.OverJumpFloor:
					{
						string error = CDataManager.m_LocalText["err_msg_over_req_jumpfloor"];
						PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
					}
					break;
				default:
					{
						string error = CDataManager.m_LocalText["wrong_request"] + "\n" + kRepl.error_code;
						PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
					}
					break;
			}
		}

		/// <summary>
		/// Checks and pays for a floor jump on the current character. The cost and the ceiling are
		/// derived from the current stage, the rebirth record floor and the rebirth level bonus.
		/// The stone check runs first, so a request that fails both checks reports
		/// NotEnoughRebirthStone.
		/// </summary>
		public syraVex.JalvaLor.JumpStageFloorRepl OnJumpStageFloor(syraVex.JalvaLor.JumpStageFloorReq pRequest)
		{
			syraVex.JalvaLor.JumpStageFloorRepl kRepl = new syraVex.JalvaLor.JumpStageFloorRepl();

			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());

			syraVex.JalvaLor.JumpStageFloorReq kReq = pRequest;


			int reqFloor = kReq.request_floor;
			int currentFloor = kCharacter.GetCurrentStage();
			// Integer division charges one stone per full ten floors plus one. For example,
			// jumping from 100 to 135 costs 35/10+1 = 4 stones, and any jump under ten floors
			// costs 1.
			int needStone = ((reqFloor - currentFloor) / 10) + 1;

			double playerRebirthStone = kCharacter.GetRebirthStone();
			int rebirthFloor = kCharacter.GetRebirthFloor(); //최고 기록 환생 층 수

			// The bonus is a percentage added to a 70% base. For example, rebirth floor 200 with a
			// bonus of 5 gives (int)(200*0.75) = 150 as the highest allowed floor.
			float attr_optionconst = GetRebirthLevelAttribute_JumpFloorMaxRatioAdd(kCharacter) * 0.01f;
			int retMaxFloor = (int)(rebirthFloor * (0.7f + attr_optionconst));

			if (playerRebirthStone < needStone)
			{
				kRepl.set_error_code(blame_messages.ErrorCode.NotEnoughRebirthStone);
				return kRepl;
			}

			if (reqFloor > retMaxFloor)
			{
				kRepl.set_error_code(blame_messages.ErrorCode.OverJumpFloor);
				return kRepl;
			}

			// Stones are deducted and the stage is moved only after both checks pass. The reply
			// echoes the values read back from the character.
			int updateStone = kCharacter.GetRebirthStone() - needStone;
			kCharacter.SetRebirthStone(updateStone);
			kCharacter.SetCurrentStage(reqFloor);

			kRepl.set_rermain_rebirth_stone(kCharacter.GetRebirthStone());
			kRepl.set_current_stage_floor(kCharacter.GetCurrentStage());
			kRepl.set_error_code(blame_messages.ErrorCode.NONE);

			return kRepl;
		}

		/// <summary>
		/// Returns the jump-floor max ratio bonus from the reborn level-up table row for the
		/// character's rebirth level, or 0 when no row exists. The caller scales the result by
		/// 0.01.
		/// </summary>
		public float GetRebirthLevelAttribute_JumpFloorMaxRatioAdd(DsCharacter pCharacter)
		{
			int nRebirthLevel = pCharacter.GetRebirthLevel();

			DsDataTable.LevelUpRebornDataTable dataTbl = DsDataTable.GetLevelUpRebornDataTable(nRebirthLevel);
			if (dataTbl == null)
			{
				return 0.0f;
			}

			return dataTbl.m_fJumpFloorMaxRatioAdd;
		}

		#region Login
		/// <summary>
		/// Builds the login request from the IDs, the client version, a mail address and a fixed
		/// market type string, then runs OnAccountLogin. The reply decides whether to prompt for an
		/// app update, report a ban, load the login state, or show the raw error code.
		/// </summary>
		public void SendLogin(string ID, string changedID)
		{
			var kRequest = new syraVex.JalvaLor.LoginReq();
			syraVex.JalvaLor.LoginRepl kRepl = null;

			string gmail = SOLVITIX.CGPGS.USER_EMAIL;

			// A non-null USER_EMAIL is stored under the user_mail pref. A null one becomes NONE,
			// which is sent only when no pref was stored earlier.
			if (gmail == null)
			{
				gmail = "NONE";
			}
			else
			{
				PlayerPrefs.SetString("user_mail", gmail);
			}

			kRequest.id = ID;
			kRequest.changed_id = changedID;
			kRequest.client_version = CLIENT_VERSION;
			// The stored pref wins. A mail just stored is read back, and a null mail falls back to
			// whatever an earlier session stored.
			if( PlayerPrefs.HasKey("user_mail") )
			{
				kRequest.user_mail = PlayerPrefs.GetString("user_mail" );
			}
			else
			{
				kRequest.user_mail = gmail;
			}
			kRequest.market_type = "GOOGLE";

			kRepl = OnAccountLogin(kRequest);

			switch (kRepl.error_code)
			{
				// The OK button opens the store page, and the method returns without any further
				// login handling.
				case blame_messages.ErrorCode.VersionCheckFail_AppUpdate:
					{
						PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["app_update"], CDataManager.m_LocalText["ok"],
							() => Application.OpenURL("market://details?id=com.example.app"));
					}
					return;
				case blame_messages.ErrorCode.LoginFail_Ban:
					PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["id_banned"], CDataManager.m_LocalText["ok"], null);
					break;
				case blame_messages.ErrorCode.NONE:
					{
						// Existing player info is cleared before SetLogInInfo refills user state,
						// so a repeat login starts from empty player info.
						if (PlayerManager.instance.m_PlayerInfo.Count > 0)
						{
							PlayerManager.instance.ClearPlayerInfo();
						}

						// Both branches call SetLogInInfo first. They differ only in who is told:
						// the UI_Title scene when in the Title state, otherwise TitleManager.
						if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Title)
						{
							SetLogInInfo(kRepl);
							UI_Title ui_title = (UI_Title)SceneManager.instance.GetCurrentScene();
							ui_title.ReceiveLogin();
						}
						else
						{
							SetLogInInfo(kRepl);
							TitleManager.instance.SetLogIn();
						}
					}
					break;

				default:
					{
						PopupManager.instance.ShowPopupOneButton(kRepl.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
					}
					break;
			}
		}

		/// <summary>
		/// Resolves the account in one of three ways. It is loaded from the local DB by ID and
		/// assigned to m_kSchema.Account; or found through a platform account that maps the ID to
		/// an account ID; or created from a template. The first two set bFound, and only then are
		/// characters added to the reply. A template account is saved, but lSelectCharacter stays
		/// -1 and the reply has no characters. The reply's error code is set to NONE on every
		/// return path.
		/// </summary>
		public syraVex.JalvaLor.LoginRepl OnAccountLogin(syraVex.JalvaLor.LoginReq kLoginReq)
		{
			DsAccount kAccount = null;
			DsPlatFormAccount kPlatFormAccount = null;
			syraVex.JalvaLor.LoginRepl kRepl = new syraVex.JalvaLor.LoginRepl();

			string ID = kLoginReq.id;
			string changedID = kLoginReq.changed_id;
			string cVersion = kLoginReq.client_version;
			string userMail = kLoginReq.user_mail;
			string marketType = kLoginReq.market_type;

			int lSelectCharacter = -1;
			bool bFound = false;
			bool bIsNewAccount = false;

			// This first fetch is replaced in each of the branches below.
			kAccount = m_kSchema.Account_FetchByID(ID);
			bFound = LocalDBManager.instance.IsCheckAccount(ID);
			if (bFound == false)
			{
				kPlatFormAccount = m_kSchema.PlatFormAccount_FetchByID(ID);
				if (kPlatFormAccount != null)
				{
					kAccount = m_kSchema.Account_FetchByID(kPlatFormAccount.GetAccountID());

					bFound = true;
				}
				else
				{
					kAccount = m_kSchema.CreateAccountFromTemplate(ID);
				}
				LocalDBManager.instance.SaveAccount(kAccount);
			}
			else
			{
				kAccount = LocalDBManager.instance.LoadAccount(ID);
				m_kSchema.Account = kAccount;
				bFound = true;
			}

			// For each character, lSelectCharacter takes the attribute class of the one whose Id
			// matches the account's current character. Skill point 1 is reset from the capped
			// level, and bought skill points go to zero, before the character info is built.
			if (bFound == true)
			{
				string accountID = ID;

				var characters = kAccount.FetchCharacters();
				kAccount.SetUserMail(userMail);

				DsCharacter kCharacter = null;
				string cName = string.Empty;

				foreach (KeyValuePair<string, DsCharacter> data in characters)
				{
					kCharacter = data.Value;
					cName = data.Key;

					if (kAccount.GetCurrentCharacter() == kCharacter.Id())
					{
						lSelectCharacter = kCharacter.GetAttrClass();
					}

					if (bIsNewAccount == true)
					{
						lSelectCharacter = 1;
					}

					CExcelData_RESTRICTION_DATA restrictionData = CExcelData_RESTRICTION_DATA.instance;

					// The level cap comes from restriction data at index 0. For example, level 75
					// with a cap of 60 stores 59 as skill point 1.
					int iCharMaxLV = restrictionData.RESTRICTION_DATABASE_GetCHAR_MAX_LV(0);

					Dictionary<int, DsShopInfo> shopInfos = kCharacter.FetchShopInfos();

					int lDayDungeonCount = 0;

					int cappedLevel = kCharacter.GetLevel();
					if (cappedLevel >= iCharMaxLV)
						cappedLevel = iCharMaxLV;

					int iSkill1_point = cappedLevel - 1;

					kCharacter.SetSkillPoint1(iSkill1_point);
					kCharacter.SetBoughtSkillPoint(0);
					syraVex.JalvaLor.CharacterInfo cInfo = kRepl.add_characters();
					
					// The attribute class is passed as the info uid, which is the same value
					// stored in lSelectCharacter. That lets SetLogInInfo match them.
					MakeCharacterInfo(kCharacter.GetAttrClass(), cInfo, kCharacter,lDayDungeonCount);
				}
			}

			string accountName = kAccount.Id();

			struc_LogInInfo logInInfo;
			logInInfo.lSelectCharacter = lSelectCharacter;
			logInInfo.marketType = marketType;

			kAccount.Refresh();
			kAccount.SetMarketType(marketType);

			// 출석 체크
			bool bLoginAttended = kAccount.GetIsAttended();
			// An attended account whose last reward time falls on an earlier day has its attended
			// flag cleared before the account is saved.
			if (bLoginAttended)
			{
				long lReceiveAttendTime = kAccount.GetReceiveAttendRewardTime();
				bool bNewDay = IsResetNewDayFlag(lReceiveAttendTime);
				if (bNewDay)
					kAccount.SetIsAttended(false);
			}

			kRepl.set_cash(kAccount.GetCash());
			kRepl.set_current_time(CurrentTime());
			kRepl.set_select_character(logInInfo.lSelectCharacter);
			kRepl.set_error_code(blame_messages.ErrorCode.NONE);

			LocalDBManager.instance.SaveAccount(kAccount);

			return kRepl;
		}

		/// <summary>
		/// Copies a character's state into a CharacterInfo. It also changes the character in two
		/// ways: the max stage record is raised to the current stage when that is higher, and some
		/// items lose their new flag. Each item is then appended through MakeItemInfo under its
		/// dictionary key.
		/// </summary>
		private void MakeCharacterInfo(int lUid, syraVex.JalvaLor.CharacterInfo pCharacterInfo, DsCharacter pCharacter,int lDayDungeonCount)
		{
			Dictionary<int, DsItem> items = pCharacter.FetchItems();

			int iLevel = pCharacter.GetLevel();
			// Uses the uncapped level. For example, level 75 sends 74 as skillpoint1 even when
			// OnAccountLogin stored 59.
			int iMaxStatPt = iLevel - 1;

			pCharacterInfo.set_uid(lUid);
			pCharacterInfo.set_name(pCharacter.GetName());
			pCharacterInfo.set_attrclass((blame_messages.CharacterClass)pCharacter.GetAttrClass());
			pCharacterInfo.set_level(iLevel);
			pCharacterInfo.set_exp(pCharacter.GetExp());
			pCharacterInfo.set_currentstage(pCharacter.GetCurrentStage());
			pCharacterInfo.set_rebirthtimes(pCharacter.GetRebirthTimes());
			pCharacterInfo.set_rebirth_floor(pCharacter.GetRebirthFloor());
			pCharacterInfo.set_rebirth_stone(pCharacter.GetRebirthStone());
			pCharacterInfo.set_has_entered_rebirthdg(pCharacter.GetHasEnteredDailyRebirthDG());
			pCharacterInfo.set_enter_count_rebirthdg(pCharacter.GetEnterRebirthDGCount());
			pCharacterInfo.set_enchant_stone(pCharacter.GetEnchantStone());
			pCharacterInfo.set_has_entered_enchantdg(pCharacter.GetHasEnteredDailyEnchantDG());
			pCharacterInfo.set_enter_count_enchantdg(pCharacter.GetEnterEnchantDGCount());
			pCharacterInfo.set_extendinventoryslotcount(pCharacter.GetExtendInventorySlotCount());
			pCharacterInfo.set_extendinventorycount(pCharacter.GetExtendInventoryCount());
			pCharacterInfo.set_apoint(pCharacter.GetAPoint());
			pCharacterInfo.set_lastresetapointtime(pCharacter.GetLastResetAPointTime());
			pCharacterInfo.set_pvppoint(pCharacter.GetPvpPoint());
			pCharacterInfo.set_lastresetpvppointtime(pCharacter.GetLastResetPPointTime());
			pCharacterInfo.set_ffpoint(pCharacter.GetFFPoint());
			pCharacterInfo.set_lastresetffpointtime(pCharacter.GetLastResetFPointTime());
			pCharacterInfo.set_trialpoint(pCharacter.GetTrialPoint());
			pCharacterInfo.set_lastresettpointtime(pCharacter.GetLastResetTPointTime());
			pCharacterInfo.set_daydungeoncheck(lDayDungeonCount);
			pCharacterInfo.set_lasttrialdungeon(pCharacter.GetLastTrialDungeon());
			pCharacterInfo.set_trialgauge(pCharacter.GetTrialGauge());
			pCharacterInfo.set_skillpoint1(iMaxStatPt);
			pCharacterInfo.set_skillpoint2(pCharacter.GetSkillPoint2());
			pCharacterInfo.set_fspoint(pCharacter.GetFSPoint());
			pCharacterInfo.set_current_stance((blame_messages.StanceType)pCharacter.GetCurrentStance());
			pCharacterInfo.set_shopfreetickettime(pCharacter.GetShopFreeTicketTime());
			pCharacterInfo.set_currentstage(pCharacter.GetCurrentStage());
			pCharacterInfo.set_rebirthtimes(pCharacter.GetRebirthTimes());
			pCharacterInfo.set_savedversion(pCharacter.GetSavedVersion());
			pCharacterInfo.set_gold(pCharacter.GetGold());
			pCharacterInfo.set_coin(pCharacter.GetCoin());
			pCharacterInfo.set_pvp_ticket_count(pCharacter.GetPvpTicketCount());
			pCharacterInfo.set_rebirth_level(pCharacter.GetRebirthLevel());
			pCharacterInfo.set_rebirth_exp(pCharacter.GetRebirthExp());



			int currentFloor = pCharacter.GetCurrentStage();
			int maxRecordFloor = pCharacter.GetMaxCurrentStage();

			// The record is raised before it is read into max_floor, so max_floor is never below
			// the current stage.
			if (currentFloor > maxRecordFloor)
			{
				pCharacter.SetMaxCurrentStage(currentFloor);

			}

			pCharacterInfo.set_max_floor(pCharacter.GetMaxCurrentStage());
			pCharacterInfo.set_max_rebirthtimes(pCharacter.GetMaxRebirthTimes());

			pCharacterInfo.set_playtime(pCharacter.GetPlayTime());
			pCharacterInfo.set_total_playtime(pCharacter.GetTotalPlayTime());
			pCharacterInfo.set_killmonster(pCharacter.GetKillMonsterCount());
			pCharacterInfo.set_total_killmonster(pCharacter.GetTotalKillMonsterCount());
			pCharacterInfo.set_gaingold(pCharacter.GetGainGold());
			pCharacterInfo.set_max_gaingold(pCharacter.GetMaxGainGold());
			pCharacterInfo.set_gaincoin(pCharacter.GetCoin());
			pCharacterInfo.set_max_gaincoin(pCharacter.GetMaxGainCoin());
			pCharacterInfo.set_enchantdglevel(pCharacter.GetEnchantDG_Level());
			pCharacterInfo.set_rebirthdglevel(pCharacter.GetRebirthDG_Level());


			DsItem pItem = null;
			foreach (KeyValuePair<int, DsItem> data in items)
			{
				pItem = data.Value;

				if (pItem != null)
				{
					// The new flag is cleared before MakeItemInfo copies it, so items with status
					// 1 or an owner other than -1 are sent with isnew false.
					if (pItem.GetStatus() == 1 || pItem.GetOwner() != -1)
						pItem.SetisNew(false);

					long lUniqueID = pItem.GetID();

					syraVex.JalvaLor.ItemInfo item = pCharacterInfo.add_items();
					MakeItemInfo(data.Key, item, pItem);
				}
			}
		}

		/// <summary>
		/// Converts the stored Unix time with FromUnixTime and compares it with DateTime.Now. The
		/// same calendar date returns false. Otherwise the result is true when at least a full day
		/// has passed or when the day of month differs. For example, 23:50 on one day and 00:10 on
		/// the next gives a 20-minute interval with Days 0, but the days differ, so the result is
		/// true.
		/// </summary>
		private bool IsResetNewDayFlag(long lastTime)
		{
			DateTime current = DateTime.Now;

			DateTime lastSaveTime = FromUnixTime(lastTime);

			bool dateCheck = false;
			if ((current.Day == lastSaveTime.Day) && (current.Month == lastSaveTime.Month) && (current.Year == lastSaveTime.Year))
			{
				dateCheck = false;
			}
			else
			{
				TimeSpan interval = current - lastSaveTime;
				int days = interval.Days;
				if (days >= 1)
				{
					dateCheck = true;
				}
				else if ((current.Day != lastSaveTime.Day))
				{
					dateCheck = true;
				}
			}
			return dateCheck;
		}

		/// <summary>
		/// Copies an item's scalar fields, then its stats, options, jewels and socket props, each
		/// as repeated entries in the same order as the source dictionaries.
		/// </summary>
		private void MakeItemInfo(int lUid, syraVex.JalvaLor.ItemInfo pItemInfo, DsItem pItem)
		{
			pItemInfo.set_uid(lUid);
			pItemInfo.set_id(pItem.GetID());
			pItemInfo.set_status((blame_messages.ItemStatus)pItem.GetStatus());
			pItemInfo.set_gettime(pItem.GetGetTime());
			pItemInfo.set_level(pItem.GetLevel());
			pItemInfo.set_exp(pItem.GetExp());
			pItemInfo.set_enchant_level(pItem.GetEnchantLevel());
			pItemInfo.set_isnew(pItem.GetisNew());
			pItemInfo.set_islock(pItem.GetisLock());
			pItemInfo.set_socket_change_count(pItem.GetSocketChangeCount());
			pItemInfo.set_owner(pItem.GetOwner());

			var stats = pItem.GetStats();
			foreach (KeyValuePair<int, double> data in stats)
			{
				syraVex.JalvaLor.StatInfo stat = pItemInfo.add_stats();
				stat.set_type(data.Key);
				stat.set_value(data.Value);
			}

			var options = pItem.GetOptions();
			foreach (KeyValuePair<int, double> data in options)
			{
				syraVex.JalvaLor.StatInfo option = pItemInfo.add_options();
				option.set_type(data.Key);
				option.set_value(data.Value);
			}

			var jewels = pItem.GetJewels();
			foreach (KeyValuePair<int, DsJewel> data in jewels)
			{
				DsJewel jewel = data.Value;
				if (jewel != null)
				{
					syraVex.JalvaLor.JewelInfo jewelInfo = pItemInfo.add_jewels();
					jewelInfo.set_socket(jewel.GetSocketIdx());
					jewelInfo.set_id(jewel.GetID());

					jewelInfo.set_inputtime(jewel.GetInputTime());

					var JewelOptions = jewel.GetOptions();
					// A jewel with no options is still added with its socket, id and input time;
					// the continue skips only the option copy.
					if (JewelOptions.Count <= 0)
						continue;

					foreach (KeyValuePair<int, double> Joption in JewelOptions)
					{
						syraVex.JalvaLor.StatInfo stat = jewelInfo.mutable_option();
						stat.set_type(Joption.Key);
						stat.set_value(Joption.Value);
					}
				}
			}

			var props = pItem.GetSocketProps();
			foreach (KeyValuePair<int, int> data in props)
			{
				syraVex.JalvaLor.SocketProp SP = pItemInfo.add_socketprops();
				SP.set_index(data.Key);
				SP.set_grade(data.Value);
			}
		}

		/// <summary>
		/// Walks the reply's characters. The one whose uid equals select_character becomes
		/// SelectedCharacterInfo, along with its index. Each of the others overwrites
		/// notSelectedCharacterInfo, so only the last one is wrapped as a ReserveCharacterLobbyInfo
		/// and added. The optional fields are copied only when their Specified flag is set. The
		/// character count and the login flag are set last.
		/// </summary>
		private void SetLogInInfo(syraVex.JalvaLor.LoginRepl receiveMessage)
		{
			UserManager instance = UserManager.instance;

			syraVex.JalvaLor.CharacterInfo selectedCharacterInfo = null;
			syraVex.JalvaLor.CharacterInfo notSelectedCharacterInfo = null;

			int countCharacter = receiveMessage.characters.Count;
			for (int i = 0; i < countCharacter; ++i)
			{
				selectedCharacterInfo = (syraVex.JalvaLor.CharacterInfo)receiveMessage.characters[i];

				// 셀렉트 캐릭 체크
				if (selectedCharacterInfo.uid == receiveMessage.select_character)
				{
					instance.SelectedCharacterInfo = selectedCharacterInfo;
					instance.m_CurPlayingCharIdx = i;
				}
				else
				{
					notSelectedCharacterInfo = selectedCharacterInfo;
				}
			}

			if (notSelectedCharacterInfo != null)
			{
				CharacterLobbyInfo userCharInfo = new ReserveCharacterLobbyInfo();
				userCharInfo.Initialize(notSelectedCharacterInfo);
				instance.AddCharacterLobbyInfo(userCharInfo);
			}

			if (receiveMessage.select_characterSpecified == true)
			{
				UserManager.instance.m_last_select_character = receiveMessage.select_character;
			}

			if (receiveMessage.current_timeSpecified == true)
			{
				// The reply time goes through UI_Menu.ServerTimeToTicks before being stored as the
				// login time.
				UI_Menu.LoginTime = UI_Menu.ServerTimeToTicks(receiveMessage.current_time);
			}

			if (receiveMessage.cashSpecified == true)
			{
				UserManager.instance.cash = receiveMessage.cash;
			}

			UserManager.instance.iUserCount = receiveMessage.characters.Count;

			UserManager.instance.m_bLoginFlag = true;
		}
		#endregion
		#region MailMessage
		/// <summary>
		/// Loads the mail list through OnMailList. On success it stores the mails, slows the time
		/// scale and opens the mail UI. SendMailBoxNewReq later restores the time scale and removes
		/// that UI.
		/// </summary>
		public void SendMailListReq()
		{
			var kRequest = new syraVex.JalvaLor.MailListReq();
			syraVex.JalvaLor.MailListRepl kRepl = null;

			kRepl = OnMailList(kRequest);

			switch (kRepl.error_code)
			{
				case blame_messages.ErrorCode.NONE:
					{
						UserManager.instance.Mails = kRepl.mails;

						InGameManager.instance.SlowTimeScale(true);
						UI_Mail ui_mail = (UI_Mail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Mail);
						ui_mail.SetMailList();
					}
					break;

				default:
					{
						string error = CDataManager.m_LocalText["wrong_request"] + "\n" + kRepl.error_code;
						PopupManager.instance.ShowPopupOneButton(error, CDataManager.m_LocalText["ok"], null);
					}
					break;
			}
		}

		// NewMark
		public void SendMailBoxNewReq()
		{
			// Sends the three mailbox tab new flags from InGameManager. On NONE it restores the
			// time scale, updates the menu's mail new mark and removes the mail UI component.
			var kRequest = new syraVex.JalvaLor.MailBoxNewReq();
			syraVex.JalvaLor.MailBoxNewRepl kRepl = null;

			kRequest.mailbox_tap_new_0 = InGameManager.instance.m_MailBoxTapNew[0];
			kRequest.mailbox_tap_new_1 = InGameManager.instance.m_MailBoxTapNew[1];
			kRequest.mailbox_tap_new_2 = InGameManager.instance.m_MailBoxTapNew[2];

			kRepl = OnMailBoxNew(kRequest);

			switch (kRepl.error_code)
			{
				case blame_messages.ErrorCode.NONE:
					{
						InGameManager.instance.SlowTimeScale(false);

						InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();

						SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Mail);
					}
					break;
			}
		}
		#endregion
	}
}
