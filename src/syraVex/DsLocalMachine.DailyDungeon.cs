/*
 * Runs a set of request handlers entirely on the device. Each public Send method fills a request
 * message, passes it straight to the matching On handler, then applies the reply to the client
 * managers and UI or shows an error popup. The On handlers read and change the account fetched
 * from m_kSchema and answer with an error code plus whichever reply fields apply. The
 * dungeon-clear and dismantle handlers persist the account through LocalDBManager.SaveAccount on
 * success. Entering a daily dungeon only checks the gem cost; the charge, the entry count and the
 * mailed rewards all happen when the clear request arrives. ItemCreates and SettingOption roll new
 * items with random sockets, stats and weighted options from the data tables.
 */
using System.Collections.Generic;
using blame_messages;

namespace syraVex
{
    using syraVex.JalvaLor;
	public partial class DsLocalMachine : NetworkSender
	{

		/// <summary>
		/// Creates lCount copies of item lItemIndex, gives each the lowest free key in Items and
		/// appends that key to UidVec. Each copy gets its own socket, stat and option rolls.
		/// Returns false, adding nothing, only when the item table row is missing.
		/// </summary>
		bool		ItemCreates(Dictionary<int, DsItem> Items, int lItemIndex, blame_messages.ItemStatus eItemStatus, int lCount, List<int> UidVec, Dictionary<MissionType, Dictionary<int, int>> MissionMap)
		{
			// Chance out of 10000 that a grade 0 item gets four sockets instead of three; 2500
			// gives roughly one in four.
			int				lItemSocketCountMaxRate = 2500;

			DsDataTable.ItemDataTable			pTable		= DsDataTable.GetItemDataTable(lItemIndex);

			if (null == pTable)
			{
				return false;
			}

			long			lCurrentTime	= CurrentTime();

			for (int i=0; i<lCount; i++)
			{
				int		lUid	= 0;
				int		size = Items.Count;
				// Scans keys 0 through Items.Count. With Count keys present, at least one of those
				// Count+1 values is free, so a key is always found. Example: keys {0,1,3} give 2;
				// the next copy, with keys {0,1,2,3}, gets 4.
				for (int j=0;j<=size;j++)
				{
					if (Items.ContainsKey(j) == false)
					{
						lUid = j;
						break;
					}
				}

				DsItem		pItem	= DsItem.Create();

				pItem.SetID(lItemIndex);

				pItem.SetKind(pTable.m_lItemKind);
				pItem.SetEnchantLevel(0);
				pItem.SetExp(0);
				pItem.SetStatus((int)eItemStatus);
				pItem.SetOwner(-1);				//	미사용
				pItem.SetGetTime(lCurrentTime);	//This is the server time and could be different with client.
				pItem.SetSocketChangeCount(0);
				pItem.SetisNew(true);

				Dictionary<int, int>	JewelProps	= pItem.GetSocketProps();

				int					lJewelID	= 0;
				// Jewel ids are drawn from the range between the first and last entries of this
				// list, so it must be non-empty with its bounds at the ends. Any value between
				// those two can be drawn, whether or not it appears in the list.
				List<int>			lJewelList	= DsDataTable.GetJewelSubkind();
				int					JewelRangeBeg	= lJewelList[0];
				int					JewelRangeEnd	= lJewelList[lJewelList.Count - 1];

				// The table's socket range applies to every grade except 0, which replaces it
				// below.
				int					lSocketCount    = RandomMinMax(pTable.m_lSocketCount, pTable.m_lSocketCountMax);

				if (0 == pTable.m_lGrade)
				{
					// A draw of 2500 or less gives four sockets; anything higher gives three.
					int				lProb	= RandomMinMax(0, 10000) + 1;

					if (lProb <= lItemSocketCountMaxRate)
					{
						lSocketCount	= 4;
					}
					else
					{
						lSocketCount	= 3;
					}
				}

				// Socket slots are keyed 0 to lSocketCount-1. Add throws if a slot key is already
				// present, so the socket map must start empty.
				for (int lJewelCount=0; lJewelCount<lSocketCount; ++lJewelCount)
				{
					lJewelID	= RandomMinMax(JewelRangeBeg, JewelRangeEnd);

					JewelProps.Add(lJewelCount, lJewelID);
				}

				Dictionary<int, double>		Stats	= pItem.GetStats();

				// Kind 1 gets four rolled stat ratios plus options, kind 10 gets options only, and
				// every other kind gets neither.
				if (pTable.m_lItemKind == 1 || pTable.m_lItemKind == 10)
				{
					if (pTable.m_lItemKind == 1)
					{
						{
							// Ratios are rolled at three-decimal precision: bounds are scaled by
							// 1000 and truncated to int, a value is drawn between them, then
							// divided back. Example: 0.95 to 1.05 becomes 950 to 1050, and a draw
							// of 1003 gives 1.003.
							int			lRatioMin	= (int)(pTable.m_fItemAttackMinRatioMin * 1000);
							int			lRatioMax	= (int)(pTable.m_fItemAttackMinRatioMax * 1000);

							double		dRatioRnd	= RandomMinMax(lRatioMin, lRatioMax);
							double		dItemRatio	= dRatioRnd / 1000;

							// Stat keys 1 to 4 hold, in order, the attack-min, attack-max,
							// defence-max and HP-max ratios.
							Stats.Add(1, dItemRatio);
						}

						{
							int			lRatioMin	= (int)(pTable.m_fItemAttackMaxRatioMin * 1000);
							int			lRatioMax	= (int)(pTable.m_fItemAttackMaxRatioMax * 1000);

							double		dRatioRnd	= RandomMinMax(lRatioMin, lRatioMax);
							double		dItemRatio	= dRatioRnd / 1000;

							Stats.Add(2, dItemRatio);
						}

						{
							int			lRatioMin	= (int)(pTable.m_fItemDefMaxRatioMin * 1000);
							int			lRatioMax	= (int)(pTable.m_fItemDefMaxRatioMax * 1000);

							double		dRatioRnd	= RandomMinMax(lRatioMin, lRatioMax);
							double		dItemRatio	= dRatioRnd / 1000;

							Stats.Add(3, dItemRatio);
						}

						{
							int			lRatioMin	= (int)(pTable.m_fItemHpMaxRatioMin * 1000);
							int			lRatioMax	= (int)(pTable.m_fItemHpMaxRatioMax * 1000);

							double		dRatioRnd	= RandomMinMax(lRatioMin, lRatioMax);
							double		dItemRatio	= dRatioRnd / 1000;

							Stats.Add(4, dItemRatio);
						}
					}

					// An option id of 0 means the item has no random options.
					if (pTable.m_lRandomOptionID != 0)
					{
						Dictionary<int, double>		Options	= pItem.GetOptions();

						SettingOption(pTable.m_lRandomOptionID, pTable.m_lOptionCount, Options);
					}
				}

				// Items.Add throws on a repeated key; the free-key scan above keeps lUid unused.
				Items.Add(lUid, pItem);

				UidVec.Add(lUid);
			}

			return	true;
		}

		/// <summary>
		/// Reads option rows (lOptionId, 0), (lOptionId, 1) and so on until the first missing row
		/// or 100 rows, summing their weights. It then picks lOptionCount rows by weight without
		/// repeats and writes one rolled value per picked row into Options, keyed by its ability.
		/// Returns false when the weights sum to zero or a picked row cannot be re-read, and true
		/// otherwise, even if fewer than lOptionCount rows were picked.
		/// </summary>
		public bool SettingOption(int lOptionId, int lOptionCount, Dictionary<int, double> Options)
		{
			int										WholeOptionRate	= 0;

			Dictionary<int, int>					OptionRate		= new Dictionary<int, int>();

			int QueryOptionCount = 0;
			// Rows must be numbered contiguously from 0; a gap ends the scan and any later rows
			// are ignored.
			for (int i = 0; i < 100; ++i)
			{
				DsDataTable.ItemOptionDataTable	pOptionTable = DsDataTable.GetItemOptionDataTable(DsDataTable.CalcDoubleKeyDataIndex(lOptionId, i));

				if (null == pOptionTable)
				{
					break;
				}
				OptionRate[i] = pOptionTable.m_lOptionRate;
				WholeOptionRate += pOptionTable.m_lOptionRate;

				QueryOptionCount++;
			}

			if (0 == WholeOptionRate)
			{
				return	false;
			}

			// Example: weights 50, 30, 20 (total 100) and lValue 60. The running sum reaches 50,
			// then 80, so row 1 is picked. Its weight is removed, leaving 50, 0, 20 and a total of
			// 70 for the next pick.
			for (int i=0; i<lOptionCount; i++)
			{
				// lValue may equal WholeOptionRate; the <= test below still matches the last row
				// with weight left. Rows with no weight left are never picked.
				int		lValue	= RandomMinMax(0, WholeOptionRate);

				int		lAccRate	= 0;

				for (int j = 0; j < QueryOptionCount; ++j)
				{
					lAccRate	+= OptionRate[j];

					if (OptionRate[j] > 0 && lValue <= lAccRate)
					{
						DsDataTable.ItemOptionDataTable	pOptionTable = DsDataTable.GetItemOptionDataTable(DsDataTable.CalcDoubleKeyDataIndex(lOptionId, j));

						if (null == pOptionTable)
						{
							return	false;
						}

						// Same three-decimal rolling as the item stats: bounds times 1000, integer
						// draw, divided by 1000.
						int			value_min	= (int)(pOptionTable.m_dAbilityValueMin * 1000);
						int			value_max	= (int)(pOptionTable.m_dAbilityValueMax * 1000);

						double		dRatioRnd	= RandomMinMax(value_min, value_max);
						double		dItemRatio	= dRatioRnd / 1000;


						// Add throws on a repeated key, so picked rows of one option id need
						// distinct abilities.
						Options.Add(pOptionTable.m_lOptionAbility, dItemRatio);

						// Zeroing the weight and shrinking the total keeps the next draw within
						// the remaining rows and stops this row from being picked again.
						WholeOptionRate -= OptionRate[j];
						OptionRate[j] = 0;

						break;
					}
				}
			}

			return	true;
		}

		/// <summary>
		/// Asks the local handler whether the player may enter dungeon dgType. On success it
		/// refreshes the gem count from remain_cash and moves the lobby into the dungeon; no gems
		/// are taken at this point. A gem shortfall gets its own popup; any other error gets a
		/// generic popup with the code appended.
		/// </summary>
		public void 				SendEnterDailyDungeon(DungeonType dgType)
		{
			EnterDailyDungeonReq	request			= new EnterDailyDungeonReq();
			EnterDailyDungeonRepl	reply			= null;

			// 요청 메시지 구성
			request.dg_type	= dgType;

			reply	= OnEnterDailyDungeon(request);

			if (reply.error_code == ErrorCode.ERR_NONE)
			{
				if (reply.remain_cashSpecified == true)
				{
					// remain_cash is the unchanged balance, since entering does not charge.
					UserManager.instance.InsertGoods(RewardType.GEM, reply.remain_cash);
				}

				InGameManager.instance.m_uiDungeonsLobby.SetGotoDungeon();

			}
			else if (reply.error_code == ErrorCode.ERR_NO_CASH)		// 보석 부족
			{
				PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], null, false);
			}
			else
			{
				string strText	= CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
				PopupManager.instance.ShowPopupOneButton(strText, CDataManager.m_LocalText["ok"], null);
			}
		}

		/// <summary>
		/// Reports the end of a daily dungeon stage to the local handler, with waveCount and
		/// whether it was cleared. On success it opens the clear screen, hides the in-game UI and
		/// shows each reward the reply carries. It also copies entry counts, levels, entered flags
		/// and mailbox new-marks into local state, leaving alone any field the reply did not set.
		/// Both error branches show the same generic popup.
		/// </summary>
		public void				SendClearDailyDungeon(DungeonType dgType, long stageIndex, long waveCount = 0L, bool _bClear = true)
		{
			ClearDailyDungeonReq request = new ClearDailyDungeonReq();
			ClearDailyDungeonRepl reply = null;

			// 요청 메시지 구성
			request.dg_type = dgType;
			request.dg_index = stageIndex;
			request.wave_count = waveCount;
			request.set_stageclear(_bClear);

			reply = OnClearDailyDungeon(request);

			string strText = string.Empty;
			if (reply.error_code == ErrorCode.ERR_NONE)
			{
				UI_DailyDGClear _dailyDGClear	= (UI_DailyDGClear)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DailyDGClear);

				InGameManager.instance.SetActiveAllUI(false);

				if (true == reply.add_rebirth_stoneSpecified)
				{
					// For the rebirth dungeon, randombox_index holds the value of the last reward
					// row the handler processed.
					_dailyDGClear.SetRewardInfo(DungeonType.REBIRTH_DG, (int)reply.randombox_index, (int)reply.add_rebirth_stone);
				}

				if (true == reply.add_enchant_stoneSpecified)
				{
					_dailyDGClear.SetRewardInfo(DungeonType.ENCHANT_DG, 0, (int)reply.add_enchant_stone);
				}

				if (true == reply.enter_count_rebirth_dungeonSpecified)
				{
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountRebirthDG = (int)reply.enter_count_rebirth_dungeon;
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_RebirthDGLevel = reply.get_rebirthdglevel();
				}

				if (true == reply.has_entered_rebirth_dungeonSpecified)
				{
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredRebirthDG = reply.has_entered_rebirth_dungeon;

				}

				if (true == reply.enter_count_enchant_dungeonSpecified)
				{
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountEnchantDG = (int)reply.enter_count_enchant_dungeon;
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_EnchantDGLevel = reply.get_enchantdglevel();
				}

				if (true == reply.has_entered_enchant_dungeonSpecified)
				{
					PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredEnchantDG = reply.has_entered_enchant_dungeon;
				}

				if (true == reply.mailbox_tab_new_0Specified)
				{
					// The clear handler only ever flags mailbox tabs 0 and 2.
					InGameManager.instance.m_MailBoxTapNew[0] = reply.mailbox_tab_new_0;
				}
				if (true == reply.mailbox_tab_new_2Specified)
				{
					InGameManager.instance.m_MailBoxTapNew[2] = reply.mailbox_tab_new_2;
				}
			}
			else if (reply.error_code == ErrorCode.ERR_NO_EXIST_DATA)
			{
				strText = CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
				PopupManager.instance.ShowPopupOneButton(strText, CDataManager.m_LocalText["ok"], null);
			}
			else
			{
				strText = CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
				PopupManager.instance.ShowPopupOneButton(strText, CDataManager.m_LocalText["ok"], null);
			}
		}

		/// <summary>
		/// Checks only whether the player can afford another entry. The first entry is free; once
		/// the entered flag is set, each entry costs the current entry count times the per-type
		/// extra cost from the restriction table. It changes no account state, because charging
		/// happens in OnClearDailyDungeon.
		/// </summary>
		EnterDailyDungeonRepl	OnEnterDailyDungeon(EnterDailyDungeonReq pRequest)
		{
			EnterDailyDungeonRepl		pResponse	= new EnterDailyDungeonRepl();

			DsAccount					pAccount	= m_kSchema.Account_Fetch();
			DsCharacter					pCharacter	= pAccount.GetCharacter(pAccount.GetCurrentCharacter());

			EnterDailyDungeonReq		Request		= pRequest;

			DungeonType					eType		= Request.dg_type;

			bool						bIsEntered	= false;
			int							lEnterCount = 0;
			int							lConsumCash	= 0;

			DsDataTable.RestrictionDataTable	pTable	= DsDataTable.GetRestrictionDataTable();

			switch (eType)
			{
				case DungeonType.REBIRTH_DG:
				{
					bIsEntered		= pCharacter.GetHasEnteredDailyRebirthDG();
					lEnterCount		= pCharacter.GetEnterRebirthDGCount();

					if (true == bIsEntered)
					{
						// Example: flag set, entry count 3 and m_lRsAddCash 10 cost 30 gems. A
						// balance of 25 leaves -5, which returns ERR_NO_CASH.
						lConsumCash	= lEnterCount * pTable.m_lRsAddCash;

						int	lRemainCash	= (int)pAccount.GetCash() - lConsumCash;

						if (lRemainCash < 0)
						{
							pResponse.set_error_code(ErrorCode.ERR_NO_CASH);

							return pResponse;
						}
					}
				}
				break;
				// Every type other than REBIRTH_DG is priced as the enchant dungeon.
				default:
				{
					bIsEntered		= pCharacter.GetHasEnteredDailyEnchantDG();
					lEnterCount		= pCharacter.GetEnterEnchantDGCount();

					if (true == bIsEntered)
					{
						lConsumCash	= lEnterCount * pTable.m_lUsAddCash;

						int	lRemainCash	= (int)pAccount.GetCash() - lConsumCash;

						if (lRemainCash < 0)
						{
							pResponse.set_error_code(ErrorCode.ERR_NO_CASH);

							return pResponse;
						}
					}
				}
				break;
			}

			// This is the balance before any charge.
			pResponse.set_remain_cash(pAccount.GetCash());

			pResponse.set_error_code(ErrorCode.ERR_NONE);

			return	pResponse;
		}


		/// <summary>
		/// Applies the result of one daily dungeon run. It charges the entry cost using the same
		/// formula OnEnterDailyDungeon checked, adds one to the entry count, stamps the entry time,
		/// sets the entered flag and updates the dungeon level. It then mails each reward from the
		/// map reward table row for the stage; rewards never go straight to the character. The
		/// account is saved only at the end; the ERR_NO_EXIST_DATA returns come after the charge
		/// and counters were set on the fetched account, and they skip that save.
		/// </summary>
		ClearDailyDungeonRepl	OnClearDailyDungeon(ClearDailyDungeonReq pRequest)
		{
			ClearDailyDungeonRepl		pResponse	= new ClearDailyDungeonRepl();

			DsAccount					pAccount	= m_kSchema.Account_Fetch();
			DsCharacter					pCharacter	= pAccount.GetCharacter(pAccount.GetCurrentCharacter());

			Dictionary<int, DsMailABox>	dicMail		= pAccount.FetchMailABoxes();

			ClearDailyDungeonReq		Request		= pRequest;

			DungeonType					eType		= Request.dg_type;
			int							lDGIndex	= (int)Request.dg_index;
			int							lWaveCount	= (int)Request.wave_count;
			int							lEnterCount = 0;
			int							lConsumCash	= 0;
			bool						bIsEntered	= false;
			bool						bIsClear	= Request.get_stageclear();

			int							lLastLevel	= 0;

			MailBoxOwn					eMailTarget = MailBoxOwn.ALL;

			DsDataTable.RestrictionDataTable	pTable	= DsDataTable.GetRestrictionDataTable();

			// Class 1 mails to the warrior box, class 2 to the magician box, and anything else to
			// all.
			if (1 == pCharacter.GetAttrClass())
			{
				eMailTarget = MailBoxOwn.WARRIOR;
			}
			else if (2 == pCharacter.GetAttrClass())
			{
				eMailTarget = MailBoxOwn.MAGICIAN;
			}

			string						strReason	= string.Empty;
			int							lExpireTime = GetMailExpiryDate(MailExpiryType.DEFAULT);

			if (eType == DungeonType.REBIRTH_DG)
			{
				bIsEntered = pCharacter.GetHasEnteredDailyRebirthDG();
				lEnterCount = pCharacter.GetEnterRebirthDGCount();
				lLastLevel = pCharacter.GetRebirthDG_Level();

				// The rebirth level rises only for this one stage index, whether or not the stage
				// was cleared. The stored level is written back either way.
				if (lDGIndex == 38003)
				{
					lLastLevel++;
				}

				pCharacter.SetRebirthDG_Level(lLastLevel);

				// The cost uses the count before this run's increment, matching the check made on
				// entry; the balance is not re-checked here.
				if (bIsEntered == true)
				{
					lConsumCash = lEnterCount * pTable.m_lRsAddCash;
					
					int lRemainCash =  (int)pAccount.GetCash() - lConsumCash;
					pAccount.SetCash(lRemainCash);
				}

				int newEnterCount = lEnterCount + 1;
				pCharacter.SetEnterRebirthDGCount(newEnterCount);

				pCharacter.SetEnteredDailyRebirthDGTime((int)CurrentTime());
				pCharacter.SetHasEnteredDailyRebirthDG(true);

				pResponse.set_has_entered_rebirth_dungeon(pCharacter.GetHasEnteredDailyRebirthDG());

				pResponse.set_enter_count_rebirth_dungeon(pCharacter.GetEnterRebirthDGCount());

				pResponse.set_rebirthdglevel(pCharacter.GetRebirthDG_Level());


				// Rebirth rewards come from the row keyed by the stage and 0, whatever the wave
				// count.
				DsDataTable.MapRewardInfoTable pMapInfoTable = DsDataTable.GetMapRewardInfoTable(DsDataTable.CalcDoubleKeyDataIndex(lDGIndex, 0));
				if (pMapInfoTable == null)
				{
					pResponse.set_error_code(ErrorCode.ERR_NO_EXIST_DATA);

					return pResponse;
				}

				strReason = "환생던전 클리어 보상";

				int iMapInfoCnt = pMapInfoTable.m_RewardTypeVec.Count;
				for (int i = 0; i < iMapInfoCnt; ++i)
				{
					int iRewardType = pMapInfoTable.m_RewardTypeVec[i];
					int iRewardValue = pMapInfoTable.m_RewardValueVec[i];
					// Each reward takes the next mail order number. The stored order advances
					// after every row, even one whose type matches none of the branches below.
					int iMailBoxOrder = pAccount.GetMailBoxOrder() + 1;

					if (iRewardType == (int)RewardType.REBIRTH_STONE)
					{
						// Rebirth stones scale by 10% per level, using the level after any
						// increment above, and never drop below 1. Example: base 10 at level 5
						// gives 10 × 1.5 = 15.
						iRewardValue = (int)(iRewardValue * (1 + lLastLevel * 0.1f));

						if(iRewardValue < 1)
						{
							iRewardValue = 1;
						}

						SendMailToMailBox(dicMail, iMailBoxOrder, eMailTarget, (int)MailTapType.ITEM, (int)MailCategoryType.REWARD, (int)MailContentType.REWARD_SYSTEM_REBIRTH_STONE, iRewardValue, strReason, lExpireTime);
						pAccount.SetMailBoxTapNew_2(true);
						pResponse.set_mailbox_tab_new_2(true);
						pResponse.set_add_rebirth_stone(iRewardValue);
						// This reads the character's stone count as it stands; the new stones are
						// still in the mail.
						pResponse.set_remain_rebirth_stone(pCharacter.GetRebirthStone());
					}
					else if (iRewardType == (int)RewardType.EXP_WEAPON)
					{
						SendMailToMailBox(dicMail, iMailBoxOrder, eMailTarget, (int)MailTapType.BASIC, (int)MailCategoryType.REWARD, (int)MailContentType.REWARD_SYSTEM_WEAPON_EXP, iRewardValue, strReason, lExpireTime);
						pAccount.SetMailBoxTapNew_0(true);
						pResponse.set_mailbox_tab_new_0(true);
					}
					else if (iRewardType == (int)RewardType.REWARD_RANDOM_BOX)
					{
						SendMailToMailBox(dicMail, iMailBoxOrder, eMailTarget, (int)MailTapType.BASIC, (int)MailCategoryType.REWARD, iRewardType, iRewardValue, strReason, lExpireTime);
						pAccount.SetMailBoxTapNew_0(true);
						pResponse.set_mailbox_tab_new_0(true);
					}

					pAccount.SetMailBoxOrder(iMailBoxOrder);

					// Overwritten on every row, so the reply ends up with the last row's value,
					// whatever its type.
					pResponse.set_randombox_index(iRewardValue);
				}


			}
			else
			{
				bIsEntered = pCharacter.GetHasEnteredDailyEnchantDG();
				lEnterCount = pCharacter.GetEnterEnchantDGCount();

				// Same cost rule as the rebirth branch, using m_lUsAddCash.
				if (bIsEntered == true)
				{
					lConsumCash = lEnterCount * pTable.m_lUsAddCash;

					int lRemainCash = (int)pAccount.GetCash() - lConsumCash;
					pAccount.SetCash(lRemainCash);
				}

				int newEnterCount = lEnterCount + 1;
				pCharacter.SetEnterEnchantDGCount(newEnterCount);

				pCharacter.SetEnteredDailyEnchantDGTime((int)CurrentTime());
				pCharacter.SetHasEnteredDailyEnchantDG(true);

				pResponse.set_has_entered_enchant_dungeon(pCharacter.GetHasEnteredDailyEnchantDG());

				pResponse.set_enter_count_enchant_dungeon(pCharacter.GetEnterEnchantDGCount());

				lLastLevel = pCharacter.GetEnchantDG_Level();

				// The enchant level only rises on a cleared stage; the response always carries the
				// current level.
				if (bIsClear == true)
				{
					lLastLevel++;
					pCharacter.SetEnchantDG_Level(lLastLevel);
				}
				pResponse.set_enchantdglevel(pCharacter.GetEnchantDG_Level());

				// Enchant rewards are keyed by stage and wave count, so each wave count reached
				// needs its own table row.
				DsDataTable.MapRewardInfoTable pMapInfoTable = DsDataTable.GetMapRewardInfoTable(DsDataTable.CalcDoubleKeyDataIndex(lDGIndex, lWaveCount));
				if (pMapInfoTable == null)
				{
					pResponse.set_error_code(ErrorCode.ERR_NO_EXIST_DATA);

					return pResponse;
				}

				strReason = "강화던전 클리어 보상";

				int iMapInfoCnt = pMapInfoTable.m_RewardTypeVec.Count;
				for (int i = 0; i < iMapInfoCnt; ++i)
				{
					int iRewardType = pMapInfoTable.m_RewardTypeVec[i];
					int iMailBoxOrder = pAccount.GetMailBoxOrder() + 1;

					// Type 0 marks an empty reward slot; it is skipped without using a mail order
					// number.
					if (iRewardType == 0)
					{
						continue;
					}

					int iRewardValue = pMapInfoTable.m_RewardValueVec[i];
					// Scaling uses the level after the clear increment above, so a cleared run is
					// paid at the new level. Example: a 10-stone base at level 2 gives 12.
					iRewardValue = (int)(iRewardValue*(1 + lLastLevel * 0.1f));
					if (iRewardValue < 1)
					{
						iRewardValue = 1;
					}

					// Only enchant stone rows are mailed, and only this branch advances the mail
					// order; other nonzero types send nothing.
					if (iRewardType == (int)RewardType.ENCHANT_STONE)
					{
						SendMailToMailBox(dicMail, iMailBoxOrder, eMailTarget, (int)MailTapType.ITEM, (int)MailCategoryType.DUNGEON_REWARD, (int)MailContentType.REWARD_SYSTEM_ENCHANT_STONE, iRewardValue, strReason, lExpireTime);
						pAccount.SetMailBoxTapNew_2(true);
						pAccount.SetMailBoxOrder(iMailBoxOrder);
						pResponse.set_mailbox_tab_new_2(true);
						pResponse.set_add_enchant_stone(iRewardValue);
						pResponse.set_remain_enchant_stone(pCharacter.GetEnchantStone());
					}
				}

			}
			pResponse.set_error_code(ErrorCode.ERR_NONE);

			// Persists the charge, counters, level, mail order and mails set above.
			LocalDBManager.instance.SaveAccount(pAccount);

			return	pResponse;
		}

		/// <summary>
		/// Dismantles the items with the given unique ids through the local handler. On success it
		/// adds every returned material to the inventory, removes each returned item id, shows the
		/// result, refreshes the blacksmith and inventory views and clears the selection. On error
		/// the inventory is left as it was and a generic popup appears.
		/// </summary>
		public void					SendDismatleItem(List<long> p_nUniqueIDs)
		{
			DismantleItemReq			request					= new DismantleItemReq();
			DismantleItemRepl			reply					= null;

			for (int i = 0; i < p_nUniqueIDs.Count; ++i)
			{
				request.item_uid.Add(p_nUniqueIDs[i]);
			}

			reply	= OnDismantleItem(request);

			if (ErrorCode.ERR_NONE != reply.error_code)
			{
				string	strText	= CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
				PopupManager.instance.ShowPopupOneButton(strText, CDataManager.m_LocalText["ok"], null);

				return;
			}

			List<ItemData>			vecItemData				= new List<ItemData>();

			if (null != reply.material)
			{
				for (int i = 0; i < reply.material.Count; ++i)
				{
					ItemData	itemData	= NetworkManager.instance.ParseMaterialInfo(reply.material[i]);

					InventoryManager.instance.PutBaseMaterialToInventory(itemData);

					vecItemData.Add(itemData);
				}
			}

			if (null != reply.removed_items_uid)
			{
				for (int i = 0; i < reply.removed_items_uid.Count; ++i)
				{
					// Removed ids come back as item uids and are cast to int to look up the
					// inventory entry.
					ItemData	itemData	= InventoryManager.instance.GetInventoryItemByUid((int)reply.removed_items_uid[i]);

					InventoryManager.instance.InventoryItemRemove(itemData, 1);
				}
			}

			if (null != reply.material)
			{
				BlacksmithShopState_Decomposition	compState = (BlacksmithShopState_Decomposition)InGameManager.instance.m_uiBlacksmithShop.BlackSmithShop.GetState(EBlacksmithShopState.DECOMPOSITION);

				// The selection is read here, before it is cleared below. With nothing selected,
				// the decomposition panel shows the first material alone, so the list needs at
				// least one entry. With a selection, a result window lists every material and the
				// panel resets.
				if (InventoryManager.instance.m_selectedItems.Count == 0)
				{
					compState.SetDecompositionResult(vecItemData[0]);
				}
				else
				{
					UI_DecompositionResultItem	failItem	= (UI_DecompositionResultItem)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DecompositionResultItem);
					failItem.SetResult(vecItemData);

					compState.Reset();
				}
			}

			InGameManager.instance.m_uiBlacksmithShop.RefreshInventoryItems();
			InventoryManager.instance.m_selectedItems.Clear();

			InGameManager.instance.m_uiInven.Refresh();
		}

		/// <summary>
		/// Validates every requested item before changing anything. An item that is missing, fails
		/// to fetch, has an owner other than -1, is equipped, or has no item table row ends the
		/// call with its error code and leaves the account untouched. Each valid item rolls one
		/// dismantle result, and material counts are merged by material id. Only after the loop are
		/// materials credited, the items removed and the account saved.
		/// </summary>
		DismantleItemRepl			OnDismantleItem(DismantleItemReq pRequest)
		{
			DismantleItemRepl			pResponse	= new DismantleItemRepl();

			DsAccount					pAccount	= m_kSchema.Account_Fetch();
			DsCharacter					pCharacter	= pAccount.GetCharacter(pAccount.GetCurrentCharacter());

			DismantleItemReq			pReqInfo	= pRequest;

			Dictionary<int, DsBaseMaterial>		BaseMaterials	= pCharacter.FetchBaseMaterials();
			Dictionary<int, DsItem>				Items			= pCharacter.FetchItems();

			Dictionary<int, int>				dicMakeMaterial	= new Dictionary<int, int>();

			List<int>							vecItemID		= new List<int>();

			foreach (var val in pReqInfo.item_uid)
			{
				long			UID	= val;

				// Item keys are ints, so each request uid is truncated to int before lookup.
				if (false == Items.ContainsKey((int)UID))
				{
					pResponse.set_error_code(ErrorCode.ERR_NOT_FOUND_ITEM);

					return	pResponse;
				}

				DsItem		pItem	= pCharacter.Item_Fetch((int)UID);

				if (null == pItem)
				{
					pResponse.set_error_code(ErrorCode.ERR_INVALID_ITEM);

					return pResponse;
				}

				if (pItem.GetOwner() != -1)
				{
					pResponse.set_error_code(ErrorCode.ERR_ITEM_IN_USE);

					return	pResponse;
				}

				if (pItem.GetStatus() == (int)blame_messages.ItemStatus.EQUIPED)
				{
					pResponse.set_error_code(ErrorCode.ERR_EQUIPED_ITEM);

					return	pResponse;
				}


				DsDataTable.ItemDataTable	pItemTable	= DsDataTable.GetItemDataTable((int)pItem.GetID());

				if (null == pItemTable)
				{
					pResponse.set_error_code(ErrorCode.ERR_DATA_TABLE);

					return	pResponse;
				}

				int		lProbability	= 0;
				// For non-negative rand() values, this roll lies in 1..10000.
				int		rand100			= rand() % 10000 + 1;

				// Walks up to 10 dismantle rows, adding their percentages out of 10000 until the
				// sum reaches the roll. Example: 6000, 3000, 1000 with a roll of 7500 stops at row
				// 1 (sum 9000). A row missing before the hit fails the whole request; if ten rows
				// never reach the roll, the item yields nothing but is still removed.
				for (int i=0; i<10; ++i)
				{
					DsDataTable.ItemDismantleDataTable	pDissTable	= DsDataTable.GetItemDismantleDataTable(DsDataTable.CalcDoubleKeyDataIndex(pItemTable.m_lDisMantleID, i));

					if (null == pDissTable)
					{
						pResponse.set_error_code(ErrorCode.ERR_DATA_TABLE);

						return pResponse;
					}

					lProbability	+= pDissTable.m_lPercentage;

					if (lProbability >= rand100)
					{
						int		lBaseMaterialID	= pDissTable.m_DisItem;
						// The material count is drawn between the first two entries of the row's
						// count list.
						int		lMaterialCount	= RandomMinMax(pDissTable.m_lMaterialCountVec[0], pDissTable.m_lMaterialCountVec[1]);

						// Materials with the same id from several items are summed into one entry.
						bool		calc_same_value = CheckSameKeyInMap(dicMakeMaterial, lBaseMaterialID);
						if (calc_same_value == true)
						{
							dicMakeMaterial[lBaseMaterialID]	+= lMaterialCount;
						}
						else
						{
							dicMakeMaterial.Add(lBaseMaterialID, lMaterialCount);
						}

						break;
					}
				}

				vecItemID.Add((int)UID);
			}
			
			Dictionary<int, int>				TempMakeMaterial	= new Dictionary<int, int>();

			foreach (KeyValuePair<int, int> kvp in dicMakeMaterial)
			{
				// SetDBAndMakeBaseMaterial is handed TempMakeMaterial to fill; the reply below is
				// built only from its entries.
				SetDBAndMakeBaseMaterial(BaseMaterials, kvp.Key, kvp.Value, TempMakeMaterial);
			}

			{
			int				lBaseMaterialID			= 0;

				foreach (KeyValuePair<int, int> kvp in TempMakeMaterial)
				{
					lBaseMaterialID					= kvp.Key;

					DsBaseMaterial		pBaseMaterial;
					BaseMaterials.TryGetValue(lBaseMaterialID, out pBaseMaterial);

					// A material id with no entry in BaseMaterials is left out of the reply.
					if (null == pBaseMaterial)
					{
						continue;
					}

					syraVex.JalvaLor.BaseMaterialInfo	Info	= pResponse.add_material();

					MakeBaseMaterialInfo(lBaseMaterialID, Info, pBaseMaterial, kvp.Value);
				}
			}

			{
				int				lUniqueID	= 0;

				for (int i=0; i<vecItemID.Count; ++i)
				{
					lUniqueID	= vecItemID[i];

					// Removal happens only here, after every item has passed validation and rolled
					// its materials.
					Items.Remove(lUniqueID);

					pResponse.add_removed_items_uid(lUniqueID);
				}
			}

			pResponse.set_error_code(ErrorCode.ERR_NONE);

			LocalDBManager.instance.SaveAccount(pAccount);

			return	pResponse;
		}

		/// <summary>
		/// Requests a drop for group dropGrpID through OnDropItem and applies the result. A reply
		/// may carry an item, a pet, or both. The item becomes the in-game drop (or the boss drop
		/// when is_boss is set), goes into the inventory and is marked new; the pet updates the
		/// summon list and its props. A full inventory shows a popup, ERR_NO_DROP_ITEM stays
		/// silent, and any other code shows the generic popup.
		/// </summary>
		public void				SendDropItem(DropType dropType, int dropGrpID, bool isBoss)
		{
			DropItemReq			request			= new DropItemReq();
			DropItemRepl		reply			= null;

			// 요청 메시지 구성
			request.drop_type			= dropType;
			request.drop_reward_group_id= dropGrpID;
			request.is_boss				= isBoss;

			reply						= OnDropItem(request);


			switch (reply.error_code)
			{
				case ErrorCode.ERR_NONE:
				if (null != reply.dropitem)
				{
					//protobuf dll에 가서 필드 이름이 XXXSpecified 인 xxx 에 처리를 본다.
					InGameManager.instance.dropItem		= NetworkManager.instance.ParseItemInfo(reply.dropitem);

					// The boss slot gets its own parse of the same reply item; dropItem is still
					// what goes into the inventory below.
					if (reply.is_boss)
						InGameManager.instance.m_BossDropItem = NetworkManager.instance.ParseItemInfo(reply.dropitem);
					else
						InGameManager.instance.SetDropItem(InGameManager.instance.dropItem);
					
					InventoryManager.instance.InsertItemToInventory(InGameManager.instance.dropItem, true);

					// 인벤토리 새로고침
					InGameManager.instance.m_uiInven.Refresh();

					InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(true);
				}
				if (null != reply.droppet)
				{
					// The pet index is used directly to index both m_PlayerSummonList and
					// m_PlayerSummonProp, so both must hold it.
					int		index = (int)reply.droppet.index;

					// XXXSpecific 체크를 하지 않고.
					if (reply.is_boss)
						InGameManager.instance.m_BossDropPet = NpcManager.instance.m_PlayerSummonList[index];
						
					int		cnt	  = (int)reply.droppet.count;
					// An already acquired pet only takes the new count. A first acquisition also
					// sets the acquire flags, clears the not-acquired look in the summon panel and
					// checks the get-pet mission.
					if (NpcManager.instance.m_PlayerSummonList[index].Acquire)
					{
						NpcManager.instance.m_PlayerSummonList[index].nCount				= cnt;
						NpcManager.instance.m_PlayerSummonProp[index].Summon_nCount			= cnt;
						NpcManager.instance.m_PlayerSummonProp[index].Summon_Check_isAcquire= NpcManager.instance.m_PlayerSummonList[index].isAcquire = true;

						InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
					}
					else
					{
						NpcManager.instance.m_PlayerSummonProp[index].Summon_Check_Acquire		= NpcManager.instance.m_PlayerSummonList[index].Acquire		= true;
						NpcManager.instance.m_PlayerSummonProp[index].Summon_Check_isAcquire	= NpcManager.instance.m_PlayerSummonList[index].isAcquire	= true;
						NpcManager.instance.m_PlayerSummonList[index].nCount			 = cnt;
						NpcManager.instance.m_PlayerSummonProp[index].Summon_nCount		 = cnt;

						InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);

						UI_SummonInfo	uiSummon	= InGameManager.instance.m_uiSummon.m_SummonInfo;

						uiSummon.contents[index].SetActiveAcquire(uiSummon.contents[index].m_spSummonBackAcquireOff.gameObject, false);
					
						MissionManager.instance.CheckMission(eMISSION_KIND.eGET_PET);
					}

					//반드시 수치가 바뀌므로+알림 셋팅
					InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[index]);

				}
				break;

				case ErrorCode.ERR_INVEN_ITEM_FULL:		// 인벤토리 공간 부족
				// A one-button popup already on screen suppresses this one, so repeated
				// full-inventory replies do not stack popups.
				if (null == PopupManager.instance.m_PopupOneButton)
				{
					// When the inventory is open, the inventory step is set to 1 and the OK button
					// also closes it through ClickPopupClose.
					if (InGameManager.instance.m_uiInven.GetActiveInventory() == true)
					{
						InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;

						PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"],
																 delegate()
						                                         {
							InGameManager.instance.m_uiInven.ClickPopupClose();
						} );
					}
					else
					{
						PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"], null);
					}
				}
				break;

				case ErrorCode.ERR_NO_DROP_ITEM:
				break;

				// 에러 코드가 설정되지 않으면 기본으로 실패 팝업 생성
				default:
				{
					string	strText	= CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
					PopupManager.instance.ShowPopupOneButton(strText, CDataManager.m_LocalText["ok"], null);
				}
				break;
			}
		}

	}	//	class DSLocalMachine

}	//	namespace SYRAVEX
