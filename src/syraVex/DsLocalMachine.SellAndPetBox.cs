/*
 * Each operation here works as a request and reply pair handled on the device itself: a public
 * Send… method builds a request, passes it straight to the matching On… handler in this class, and
 * then updates managers and UI according to the reply's error code. Each handler fetches the
 * account through m_kSchema, takes the current character, checks the request, changes the stored
 * data and calls LocalDBManager.instance.SaveAccount before returning. The operations cover
 * selling items and materials, opening pet random boxes, syncing character and pet progress, and
 * swapping pet slot sets. There are also private helpers for adding mail to a mailbox dictionary
 * and for advancing attendance records by calendar day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using ProtoBuf;

namespace syraVex
{
	public partial class DsLocalMachine : NetworkSender
	{

		/// <summary>
		/// Adds one mail entry under the lowest integer key not yet used in MailBoxes. For example,
		/// with keys {0,1,3} the count is 3, the scan finds 2 free and the new mail is stored as 2.
		/// A remainTime of -1 creates a locked mail, and any other value creates an unlocked one.
		/// </summary>
		private void SendItemMailToMailBox(Dictionary<int, DsMailABox> MailBoxes, int orderCount, blame_messages.MailBoxOwn mailboxOwn, int mailboxType,
											int mailboxSource, int rewardType, int mailboxItemIdx, int mailboxValue, string mailboxReason, int remainTime)
		{
			int nMailboxIndex = 0;

			int nCnt = MailBoxes.Count;
			// The loop runs up to and including Count. Count keys cannot fill all Count+1 values
			// from 0 to Count, so a free key is always found and the Add below cannot hit a
			// duplicate.
			for (int i = 0; i <= nCnt; i++) {
				if (!MailBoxes.ContainsKey (i)) {
					nMailboxIndex = i;
					break;
				}
			}

			// The new mail is always flagged as unread, and its order index comes from the caller
			// so the mails stay in sequence.
			DsMailABox mailBox = DsMailABox.Create ();
			mailBox.SetMailBoxOrderIndex (orderCount);
			mailBox.SetMailOwned ((int)mailboxOwn);
			mailBox.SetMailBoxType (mailboxType);
			mailBox.SetMailBoxSource (mailboxSource);
			mailBox.SetRewardType (rewardType);
			mailBox.SetItemIndex (mailboxItemIdx);
			mailBox.SetValue (mailboxValue);
			mailBox.SetIsMailNew(true);
			mailBox.SetReason(mailboxReason);
			mailBox.SetRemainTime(remainTime);
			if (remainTime == -1) {
				mailBox.SetIsLock(true);
			}
			else {
				mailBox.SetIsLock(false);
			}

			MailBoxes.Add (nMailboxIndex, mailBox);
		}

		private void SetUpdateReward(DsAccount pAccount, DsCharacter pCharacter, Dictionary<int, DsMailABox> MailBoxes, string reasonStr)
		{
			// Grants a cash reward of 300 as server-owned mail that expires after a week, with
			// reasonStr as the reason shown.
			blame_messages.MailBoxOwn MailOwned = blame_messages.MailBoxOwn.MOB_SERVER;

			int nMailExpiryDate = GetMailExpiryDate(blame_messages.MailExpiryType.MET_WEEK);

			// The account's mail order counter is read, the new mail takes counter+1, and the
			// counter is written back after the mail is added. Each call therefore hands out the
			// next order number.
			int nMailOrderIndex = pAccount.GetMailBoxOrder() + 1;

			// 리셋 보상은 n 일 정도의 여유를 준다.
			SendMailToMailBox (MailBoxes, nMailOrderIndex, MailOwned, (int)blame_messages.MailBoxType.MBT_MAIL, (int)blame_messages.MailSource.MS_ALL_TYPE_GIVEN,
							   (int)blame_messages.RewardType.RT_CASH, 300, reasonStr, nMailExpiryDate);

			// If this line were skipped, the next mail would reuse the same order index.
			pAccount.SetMailBoxOrder (nMailOrderIndex);
		}

		/// <summary>
		/// Advances or resets each attendance record according to how many calendar days have
		/// passed since its last reward time. Null entries are skipped.
		/// </summary>
		private void SetAttendances(Dictionary<int, DsAttend> Attends)
		{
			int nOverDayCount = 0;
			int nLastDayCount = 0;
			int nAttendIndex = 0;
			foreach (KeyValuePair<int, DsAttend> kvPair in Attends) {
				DsAttend _Attend = kvPair.Value;
				nAttendIndex = kvPair.Key;

				if (_Attend == null) {
					continue;
				}

				// Key 101 uses a 7-day cycle and key 201 a 28-day cycle. For any other key,
				// nLastDayCount keeps the value set by an earlier entry, or 0 if none was set.
				if ( nAttendIndex == 101 ) {
					nLastDayCount = 7;
				}
				else if( nAttendIndex == 201 ) {
					nLastDayCount = 28;
				}
				nOverDayCount = OverDayCount (_Attend.GetRewardReceiveTime ());

				// For type 1, missing more than one day resets the record to status 1 with a zero
				// count and time, and exactly one day with status 2 moves it forward. Other types
				// move forward after any day gap when the status is 2 and are never reset here.
				if (_Attend.GetType () == 1) {
					if (nOverDayCount > 1) {
						_Attend.SetStatus (1);
						_Attend.SetDayCount (0);
						_Attend.SetRewardReceiveTime (0);
					} else if (nOverDayCount == 1) {
						if (_Attend.GetStatus () == 2) {
							SetAttendData (_Attend, nLastDayCount);
						}
					}
				} else {
					if (nOverDayCount != 0 && _Attend.GetStatus () == 2) {
						SetAttendData (_Attend, nLastDayCount);
					}
				}
			}
		}

		/// <summary>
		/// Returns 0 if the last reward time is on today's local calendar date. It returns 2 when
		/// more than one calendar day has passed, and otherwise 1. For example, last Mar 5 23:00
		/// and now Mar 6 01:00 gives 1, while last Mar 3 and now Mar 6 gives 2.
		/// </summary>
		private int OverDayCount(int lastTime)
		{
			DateTime Now = DateTime.Now;
			DateTime beforeReceiveTime = FromUnixTime(lastTime);
			double OverReceiveTime = (Now - beforeReceiveTime).TotalDays;
			// The day count compares dates only, so the time of day is ignored. A gap of 26 hours
			// that spans two midnights counts as 2 days.
			int count = (Now.Date - beforeReceiveTime.Date).Days;

			if (Now.Day == beforeReceiveTime.Day && Now.Month == beforeReceiveTime.Month && Now.Year == beforeReceiveTime.Year)
				count = 0;
			else 
			{
				// Any gap of two or more calendar days is reported as 2, which SetAttendances
				// treats as a missed day.
				if (count > 1)
					return 2;

				count = 1;
				// When the day-of-month matches but the month or year differs, the result is also
				// 2.
				if(Now.Day == beforeReceiveTime.Day)
				{
					//달의 마지막 주의 경우 처리
					if(!(Now.Month == beforeReceiveTime.Month && Now.Year == beforeReceiveTime.Year))
						return 2;
				}
			}
				
			return count;
		}

		/// <summary>
		/// Sets the status to 1 and moves the day count forward by one. Once the count has reached
		/// maxDayCount-1, it wraps to 0 and the reward time is cleared. With maxDayCount 7, a count
		/// of 5 becomes 6 and a count of 6 becomes 0.
		/// </summary>
		private void SetAttendData(DsAttend _Attend, int maxDayCount)
		{
			int nStatus = 0;
			int nDayCount = 0;

			//Set Status
			//상태를 SUCCESS로 설정.
			nStatus = 1;
			_Attend.SetStatus (nStatus);
			//~SetStatus

			//Set DayCount
			nDayCount = _Attend.GetDayCount ();
			//출석완성 했을 경우
			if (nDayCount >= maxDayCount - 1) {
				//카운트를 초기화 한다.
				_Attend.SetDayCount (0);
				_Attend.SetRewardReceiveTime (0);
			} else {
				int resultDay = nDayCount + 1;
				//현재 출석을 카운트 한다.
				_Attend.SetDayCount(resultDay);
			}
			//~Set DayCount
		}

		/// <summary>
		/// Copies an attendance record into a reply message. The stored int type and status are
		/// cast straight to the message enums.
		/// </summary>
		private void MakeAttendInfo(syraVex.JalvaLor.AttendInfo info, int index, DsAttend _Attend)
		{

			info.set_index (index);
			info.set_type ((blame_messages.AttendanceType)_Attend.GetType ());
			info.set_status ((blame_messages.AttendanceStatus)_Attend.GetStatus ());
			info.set_day_count (_Attend.GetDayCount ());
			info.set_reward_receive_time (_Attend.GetRewardReceiveTime ());
		}

		//판매
		public void SendSellItemReq(List<ItemData> nItems, List<ItemData> materials)
		{
			// The request lists server unique ids for the equipment items and for the base
			// materials to sell. Either list may be empty, but not both.
			syraVex.JalvaLor.SellItemReq pReq = new syraVex.JalvaLor.SellItemReq ();
			syraVex.JalvaLor.SellItemRepl pRepl = null;
			for(int i=0; i<nItems.Count; i++)
				pReq.offeritem_uids.Add (nItems[i].m_lServerUniqueId);

			for(int i=0; i<materials.Count; i++)
				pReq.offermaterial_uid.Add (materials[i].m_lServerUniqueId);

			// The handler runs synchronously in this class and has already saved the account when
			// it returns.
			pRepl = OnSellItem (pReq);

			switch (pRepl.error_code) {
			case blame_messages.ErrorCode.EC_SUCCESS:
				{
					if(null != pRepl.remove_item_uids)
					{
						for(int i=0; i<pRepl.remove_item_uids.Count; i++)
						{
							// Reply uids are cast back to int to look up the inventory entry. Each
							// item is removed with a quantity of 1, and each material is removed
							// whole.
							ItemData item = InventoryManager.instance.GetInventoryItemByUid( (int)pRepl.remove_item_uids[i]);
							InventoryManager.instance.InventoryItemRemove( item , 1);
						}
					}
					if(null != pRepl.remove_material_uid)
					{
						for(int i=0; i<pRepl.remove_material_uid.Count; i++)
						{
							ItemData item = InventoryManager.instance.GetBaseMaterialItemByUid( (int)pRepl.remove_material_uid[i]);
							InventoryManager.instance.BaseMaterialRemove(item);
						}
					}
					

					// The reply's total_gold is the character's gold after the sale, not the
					// amount gained. The popup below shows gain_gold instead.
					UserManager.instance.InsertGoods( blame_messages.RewardType.RT_GOLD, pRepl.total_gold);

					// If an item popup is open, it is closed and the inventory refreshed before
					// showing the sold popup. Otherwise the inventory goes back to step 1 and its
					// table is repositioned.
					if(InGameManager.instance.m_uiInven.m_ItemPopup != null && InGameManager.instance.m_uiInven.m_ItemPopup.GetActiveItemPopup())
					{
						InGameManager.instance.m_uiInven.m_ItemPopup.ClickClose();
						InGameManager.instance.m_uiInven.Refresh();
						InGameManager.instance.m_uiInven.m_inventoryItems.ShowSoldPopup((long)pRepl.gain_gold);
					}
					else
					{
						InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;
						InGameManager.instance.m_uiInven.m_inventoryItems.SetTablePosition();
						InGameManager.instance.m_uiInven.m_inventoryItems.ShowSoldPopup((long)pRepl.gain_gold);
					}

					UI_JewelEtcPopup popup = (UI_JewelEtcPopup)SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.JewelEtcPopup);
					if(popup != null)
					{
						InGameManager.instance.m_uiInven.Refresh();
						popup.ClickClose();
					}
						
					// Both selection lists are cleared only after a successful sale, so a failed
					// request leaves the selection as it was.
					InventoryManager.instance.m_selectedItems.Clear();
					InventoryManager.instance.m_selectedMaterials.Clear();
					
					break;
				}
			default:
				{
					// On any error the inventory goes back to step 1 and the localized error text
					// with the error code is shown. Confirming the popup closes the inventory
					// popup.
					InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;

					string strDisplay = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
					PopupManager.instance.ShowPopupOneButton(strDisplay, CDataManager.m_LocalText["ok"], delegate() 
					{
						InGameManager.instance.m_uiInven.ClickPopupClose();
					});
					break;
				}
			}

		}

		/// <summary>
		/// Works in two phases. First every requested uid is checked and priced, and any unknown
		/// uid or missing data table ends the request before anything is removed. Only after that
		/// are the items and materials removed and the gold added.
		/// </summary>
		syraVex.JalvaLor.SellItemRepl OnSellItem(syraVex.JalvaLor.SellItemReq pRequest)
		{
			syraVex.JalvaLor.SellItemRepl pkRepl = new syraVex.JalvaLor.SellItemRepl();
			DsAccount pkAccount = m_kSchema.Account_Fetch();
			DsCharacter pkCharacter = pkAccount.GetCharacter(pkAccount.GetCurrentCharacter());
			syraVex.JalvaLor.SellItemReq pkReq = pRequest;

			Dictionary<int, DsItem> pkItems = pkCharacter.FetchItems();
			Dictionary<int, DsBaseMaterial> pkBaseMaterials = pkCharacter.FetchBaseMaterials();

			int nReqItemCnt = pkReq.offeritem_uids.Count;
			int nReqBaseMaterialCnt = pkReq.offermaterial_uid.Count;
			List<int> items = new List<int> ();
			List<int> baseMaterials = new List<int>();
			int nGold = 0;

			// A request with no items and no materials is rejected with EC_ITEM_NO_OFFERED.
			if(nReqItemCnt == 0 && nReqBaseMaterialCnt == 0)
			{
				pkRepl.set_error_code(blame_messages.ErrorCode.EC_ITEM_NO_OFFERED);
				return pkRepl;
			}

			int nUidIndex = 0;
			int nItemIndex = 0;
			foreach (long lReqUid in pkReq.offeritem_uids)
			{
				nUidIndex = (int)lReqUid;

				if (false == pkItems.ContainsKey(nUidIndex))
				{
					pkRepl.set_error_code(blame_messages.ErrorCode.EC_SERVER_ITEM_NOT_FOUND);
					return pkRepl;
				}

				DsItem item = null;
				pkItems.TryGetValue (nUidIndex, out item);
				// The key exists at this point, so only a null stored value is skipped. It is not
				// priced and not removed.
				if (null == item)
					continue;

				nItemIndex = (int)item.GetID();
				DsDataTable.ItemDataTable table = DsDataTable.GetItemDataTable(nItemIndex);
				if(null == table)
				{
					pkRepl.set_error_code(blame_messages.ErrorCode.EC_WRONG_DATA_TABLE_NUMBER);
					return pkRepl;
				}
				items.Add(nUidIndex);
				// Each item sells for one sell price from the table.
				nGold += table.m_lPriceSell;
			}

			foreach (long lReqUid in pkReq.offermaterial_uid)
			{
				nUidIndex = (int)lReqUid;

				if (false == pkBaseMaterials.ContainsKey(nUidIndex))
				{
					pkRepl.set_error_code(blame_messages.ErrorCode.EC_SERVER_ITEM_NOT_FOUND);
					return pkRepl;
				}
				DsBaseMaterial baseMaterial = null;
				pkBaseMaterials.TryGetValue(nUidIndex, out baseMaterial);
				if (null == baseMaterial)
					continue;

				nItemIndex = baseMaterial.GetIndex();
				DsDataTable.ItemDataTable table = DsDataTable.GetItemDataTable(nItemIndex);
				if(null == table)
				{
					pkRepl.set_error_code(blame_messages.ErrorCode.EC_WRONG_DATA_TABLE_NUMBER);
					return pkRepl;
				}
				baseMaterials.Add(nUidIndex);
				// Materials sell as stack count × sell price. For example, items priced 100 and
				// 100 plus 3 materials at 20 give 100+100+60 = 260 gold.
				nGold += (baseMaterial.GetCount() * table.m_lPriceSell);
			}

			int nRemovedUid = 0;
			for(int i=0; i<items.Count; i++)
			{
				nRemovedUid = items[i];
				pkItems.Remove(nRemovedUid);
				pkRepl.add_remove_item_uids (nRemovedUid);
			}
			for(int i=0; i<baseMaterials.Count; i++)
			{
				nRemovedUid = baseMaterials[i];
				pkBaseMaterials.Remove(nRemovedUid);
				pkRepl.add_remove_material_uid (nRemovedUid);
			}

			// The int total is added to the character's double gold. The reply carries both the
			// gain and the new total.
			double totalGold = pkCharacter.GetGold() + nGold;
			pkCharacter.SetGold(totalGold);
			pkRepl.set_gain_gold( nGold );
			pkRepl.set_total_gold( pkCharacter.GetGold() );
			pkRepl.set_error_code(blame_messages.ErrorCode.EC_SUCCESS);

			// The account is saved only on success. The early error returns above leave the stored
			// data unchanged.
			LocalDBManager.instance.SaveAccount(pkAccount);
			
			return pkRepl;
			
		}

		public void SendUsePetRandomBox(long shopIndex)
		{
			syraVex.JalvaLor.UsePetRandomBoxReq pReq = new syraVex.JalvaLor.UsePetRandomBoxReq ();
			syraVex.JalvaLor.UsePetRandomBoxRepl pRepl = null;
			// The shop index selects the rows of the shop table that define the box.
			pReq.shop_index = shopIndex;
			
			
			pRepl = OnUsePetRandomBox (pReq);
			
			// The purchase state is set to COMPLETE whatever the outcome, before the error code is
			// checked.
			UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.COMPLETE;

			switch (pRepl.error_code) {
			case blame_messages.ErrorCode.EC_SUCCESS:
				{
					if(null != pRepl.pets)
					{
						//(구매 데이타 형성)
						InGameManager.instance.m_uiShop.UiGacha.PurchaseInitialize( pRepl.pets.Count );
						
						ShopData purchaseData = InGameManager.instance.m_uiShop.UiGacha.GachaPurchaseData;
						
						//(구매 이벤트 발송)
						InGameManager.instance.m_uiShop.SendLogAppEvent (purchaseData);
						
						UI_SummonInfo uiSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
						//(소환수 정보 갱신)
						for (int k = 0; k < pRepl.pets.Count; k++) {
							int nPetIndex = ( int)pRepl.pets [k].index;
							// The pet index from the reply is used directly as the key into the
							// player summon list and properties.
							SummonData ncProperty = NpcManager.instance.m_PlayerSummonList[nPetIndex];
							// Both branches add the reply count and set isAcquire and the new-pet
							// mark. Only a pet not yet owned also sets Acquire and switches off
							// the "not acquired" background in the summon info UI.
							if (ncProperty.Acquire == true) {
								ncProperty.nCount += (int)pRepl.pets[k].count;
								NpcManager.instance.m_PlayerSummonProp [nPetIndex].Summon_nCount = ncProperty.nCount;
								ncProperty.isAcquire = NpcManager.instance.m_PlayerSummonProp [nPetIndex].Summon_Check_isAcquire = true;

								//새로운 소환수를 얻으면 new마크를 온.
								InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
								
							}
							
							else {
								ncProperty.Acquire = NpcManager.instance.m_PlayerSummonProp [nPetIndex].Summon_Check_Acquire = true;
								ncProperty.isAcquire = NpcManager.instance.m_PlayerSummonProp [nPetIndex].Summon_Check_isAcquire = true;
								ncProperty.nCount += (int)pRepl.pets[k].count;
								NpcManager.instance.m_PlayerSummonProp [nPetIndex].Summon_nCount = ncProperty.nCount;
								
								uiSummonInfo.contents [nPetIndex].SetActiveAcquire (uiSummonInfo.contents [nPetIndex].m_spSummonBackAcquireOff.gameObject,false);
								
								
								//기존에 없던 소환수를 잡으면 new마크를 온.
								InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
							}
							
							InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet (true, NpcManager.instance.m_PlayerSummonProp [nPetIndex]);
							
							
							InGameManager.instance.m_uiShop.UiGacha.PurchaseSummon(ncProperty, pRepl.pets[k]);
						}
						
						// Cash and coin totals are applied only when the reply marks them as set.
						// The handler always sets both on success.
						if(pRepl.total_cashSpecified)
							UserManager.instance.InsertGoods( blame_messages.RewardType.RT_CASH, pRepl.total_cash );
						
						if(pRepl.total_coinSpecified)
							UserManager.instance.InsertGoods( blame_messages.RewardType.RT_COIN, pRepl.total_coin );
						
						UI_Menu.HideIndicator();
						
						InGameManager.instance.m_uiShop.UiGacha.PurchaseComplete();
					}
					break;
				}
			// When cash is short, a popup is shown and the shop closes after it is confirmed.
			// EC_NPC_NOT_EQUIPMENT_INDEX_NOT_FOUND and any unlisted code cause no UI action.
			case blame_messages.ErrorCode.EC_NOTENOUGHCASH:
				{
					UI_Menu.ShowPopupOK( CDataManager.m_LocalText["not_enough_gem"], delegate() {
						InGameManager.instance.m_uiShop.Hide();
					} );
					break;
				}
			case blame_messages.ErrorCode.EC_PET_RANDOM_BOX_ERROR_1:
				{
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText["randombox_error_1"], CDataManager.m_LocalText["ok"], null, false);
					break;
				}
				
			case blame_messages.ErrorCode.EC_NPC_NOT_EQUIPMENT_INDEX_NOT_FOUND:
				{
					break;
				}
				
			}

		}

		/// <summary>
		/// Charges the box cost and draws pets. The box is made of up to five shop table rows keyed
		/// by (shop index, row), and reading stops at the first missing row.
		/// </summary>
		syraVex.JalvaLor.UsePetRandomBoxRepl OnUsePetRandomBox(syraVex.JalvaLor.UsePetRandomBoxReq pRequest)
		{
			syraVex.JalvaLor.UsePetRandomBoxRepl pkRepl = new syraVex.JalvaLor.UsePetRandomBoxRepl();
			DsAccount pkAccount = m_kSchema.Account_Fetch();
			DsCharacter pkCharacter = pkAccount.GetCharacter(pkAccount.GetCurrentCharacter());
			Dictionary<int, DsPet> pkPets = pkCharacter.FetchPets();
			syraVex.JalvaLor.UsePetRandomBoxReq pkReq = pRequest;
			
			int usedCash = 0;
			int randomBoxIndex = (int)pkReq.shop_index;
			int nIndex = 0;
			// The first pass adds up only the rows whose cost type is 1 as cash. Rows with other
			// cost types add nothing to usedCash.
			for (nIndex = 0; nIndex < 5; ++nIndex)
			{
				DsDataTable.ShopDataTable shopDataTable = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(randomBoxIndex, nIndex));
				if (null == shopDataTable)
					break;
				
				if(shopDataTable.m_lCostType == 1)
				{
					usedCash += shopDataTable.m_lCostValue;
				}
			}
			
			
			// The cash check happens before any pet is drawn, so a rejected box changes nothing.
			if(pkAccount.GetCash() - usedCash < 0)
			{
				pkRepl.set_error_code(blame_messages.ErrorCode.EC_NOTENOUGHCASH);
				return pkRepl;
			}
			
			//랜덤박스 처리
			int nRowIndex = 0;
			for (nRowIndex = 0; nRowIndex < 5; ++nRowIndex)
			{
				DsDataTable.ShopDataTable shopDataTable = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(randomBoxIndex, nRowIndex));
				if (null == shopDataTable)
					break;
				
				// Only rows of item type 13 give pets. Each such row makes m_lGiveCount separate
				// draws, using its item value as the random box table key.
				if(shopDataTable.m_lItemType == 13)
				{
					for (int j = 0; j < shopDataTable.m_lGiveCount; j++)
					{
						int nTotalRandomRate = 0;
						// For a non-negative rand() result, the roll is between 1 and 10000
						// inclusive.
						int nRandomValue = rand() % 10000 + 1;
						
						
						
						// Walks up to 100 reward rows and adds up slot rates until the roll fits
						// under the running total. With rates 5000, 3000 and 2000, a roll of 6200
						// fails at 5000 and picks the second row at 8000. If the rates add up to
						// less than the roll, that draw gives nothing.
						for (int x = 0; x < 100; ++x)
						{
							DsDataTable.RandomBoxDataTable randomBoxDataTable = DsDataTable.GetRandomBoxDataTable( DsDataTable.CalcDoubleKeyDataIndex(shopDataTable.m_lItemValue, x));
							if (null == randomBoxDataTable)
								break;
							
							nTotalRandomRate += randomBoxDataTable.m_lSlotRate;
							
							if (nRandomValue <= nTotalRandomRate)
							{
								int nPetIndex = DsDataTable.GetPetRandomBoxReward(randomBoxDataTable.m_lItemTier);
								int nPetGrade = randomBoxDataTable.m_lItemGrade;
								
								int totalPetCount = 0;
								
								// A pet not yet owned is created with the listed starting values,
								// and the row's grade value is passed as its last argument.
								if(pkPets.ContainsKey(nPetIndex) == false)
								{
									DsPet pet = DsPet.Create();
									
									SetPetDataBase(pet, 1, 1, 0, 1, 0, false, -1, true, true, false, nPetIndex, nPetGrade);
									pkPets.Add(nPetIndex, pet);
									syraVex.JalvaLor.PetInfo pinfo = pkRepl.add_pets();
									MakePetInfo(nPetIndex, pinfo, pet);
									
									totalPetCount = pet.GetCount();
								}
								else
								{
									DsPet pet = null;
									pkPets.TryGetValue(nPetIndex, out pet);
									
									// An existing pet keeps all its fields and only its count
									// rises, by the row's grade value. The reply entry carries
									// that increase, not the new total.
									SetPetDataBase(pet, pet.GetGrade(), pet.GetLevel(), pet.GetEnchantLevel(), pet.GetExpLevel(), pet.GetExp(), pet.GetIsEquip(), pet.GetEquipIndex(), pet.GetAcquire(), pet.GetIsAcquire(), pet.GetIsDie(), pet.GetContentIndex(), pet.GetCount() + nPetGrade);
									syraVex.JalvaLor.PetInfo pinfo = pkRepl.add_pets();
									MakePetInfoUseCount(nPetIndex, pinfo, pet, nPetGrade);
									
									totalPetCount = pet.GetCount();
								}
								break;
							}
						}
					}

				}
			}

			// The cost is taken after the draws. It is clamped at zero, although the earlier check
			// already keeps it from going negative.
			long nextCash = pkAccount.GetCash() - usedCash;
			if(nextCash < 0)
				nextCash = 0;
			pkAccount.SetCash(nextCash);

			pkRepl.set_total_cash( pkAccount.GetCash() );
			// Coin is not changed by this operation. It is only reported so the client can refresh
			// its value.
			pkRepl.set_total_coin( pkCharacter.GetCoin() );
			pkRepl.set_error_code(blame_messages.ErrorCode.EC_SUCCESS);
			

			LocalDBManager.instance.SaveAccount(pkAccount);
			
			return pkRepl;
		}

		/// <summary>
		/// Fills a PetInfo from the stored pet but uses the given count instead of the pet's own.
		/// The random box uses this to report just the increase, which the client adds to its local
		/// count.
		/// </summary>
		public void MakePetInfoUseCount(int Index, syraVex.JalvaLor.PetInfo pMyPetInfo, DsPet pMyPet, int count)
		{
			SetPetInfo(pMyPetInfo, Index, pMyPet.GetGrade(), pMyPet.GetLevel(), pMyPet.GetToughenLevel(), pMyPet.GetEnchantLevel(),
			           pMyPet.GetExpLevel(), pMyPet.GetExp(), pMyPet.GetIsEquip(), pMyPet.GetEquipIndex(), pMyPet.GetAcquire(),
			           pMyPet.GetIsAcquire(), pMyPet.GetIsDie(), pMyPet.GetContentIndex(), count);
		}

		//캐릭터 정보 갱신
		public void SendSimpleCharacterInfoReq()
		{
			syraVex.JalvaLor.SimpleCharacterInfoReq pReq = new syraVex.JalvaLor.SimpleCharacterInfoReq ();
			syraVex.JalvaLor.SimpleCharacterInfoRepl pRepl = null;
			
			// Builds a snapshot of the local player's level, experience, skill points, play
			// statistics and gold to store in the account.
			PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
			
			pReq.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
			
			pReq.character_level = playerInfo.level;
			pReq.character_exp = playerInfo.exp;
			
			pReq.skillpoint_1 = playerInfo.MySkillPoint;
			
			pReq.pi_playtime = playerInfo.m_PlayTime;
			pReq.pi_total_playtime = playerInfo.m_TotalPlayTime;
			pReq.pi_killmonster = playerInfo.m_KillMonsterCount;
			pReq.pi_total_killmonster = playerInfo.m_MaxKillMonsterCount;
			pReq.pi_gaingold = playerInfo.m_GainGold;
			pReq.pi_max_gaingold = playerInfo.m_MaxGainGold;
			pReq.total_gold = playerInfo.gold;
			
			ISummonAbilities baseSummoneAbilities = PlayerManager.instance.GetPlayerSummonAbilities();
			Dictionary<int, SummonAbility> equipSummone = baseSummoneAbilities.GetEquipSummons();
			SummonAbility equipSummoneAbility = null;
			blame_messages.PetInfo pMyPetInfo = null;
			// One PetInfo with experience data is added for each equipped summon.
			foreach(KeyValuePair<int, SummonAbility> kv in equipSummone) 
			{
				equipSummoneAbility = kv.Value;
				
				pMyPetInfo = GetPetExpLevelUpInfo(equipSummoneAbility.NpcProperty);

				// SimpleCharacterInfo Send
				pReq.petinfo.Add( pMyPetInfo );
			}
			
			MainManager mainManager = MainManager.instance;
			PotionCoolDownTimer CoolDownTimer = mainManager.PotionCoolDownTimer;
			// The potion cooldown timer writes the active potion data into the same request before
			// it is handled.
			CoolDownTimer.SendPotionCoolDownData(pReq);
			
			pRepl = OnSimpleCharacterInfo (pReq);
			
			
			switch (pRepl.error_code) {
			case blame_messages.ErrorCode.EC_SUCCESS:
			{

				// After a successful save, the pending save reason decides any follow-up. Only
				// LEVELUP triggers the level-up handling, and DIE and NPCGROUP_ALL_DIE need
				// nothing here.
				switch(InGameManager.instance.m_GameSaveState)
				{
				case InGameManager.eGAME_SAVE_STATE.LEVELUP:
					InGameItemManager.instance.SetPlayerLevelUp();
					break;
				case InGameManager.eGAME_SAVE_STATE.DIE:
					break;
				case InGameManager.eGAME_SAVE_STATE.NPCGROUP_ALL_DIE:
					break;
				}

				// Shop entries whose timers ran out in the handler are passed on to be expired on
				// the client.
				if( null != pRepl.shop_init_info )
					FixedPriceManager.Instance.Expire(pRepl.shop_init_info);

				// The save state is reset only on success, so after an error the pending reason
				// stays set.
				InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;

				break;
			}
			case blame_messages.ErrorCode.EC_NPC_NOT_EQUIPMENT_INDEX_NOT_FOUND:
				{
					break;
				}
			default:
				{
					string strDisplay = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
					PopupManager.instance.ShowPopupOneButton(strDisplay, CDataManager.m_LocalText["ok"], null);
					break;
				}
			}
			

		}

		/// <summary>
		/// Overwrites the character's experience, play time, kill counts and gold with the client's
		/// values. It then updates pet experience and potion timers and resets expired timed shop
		/// entries. An unknown pet or potion returns an error before SaveAccount, although the
		/// character fields already set remain on the fetched objects.
		/// </summary>
		syraVex.JalvaLor.SimpleCharacterInfoRepl OnSimpleCharacterInfo(syraVex.JalvaLor.SimpleCharacterInfoReq message)
		{
			syraVex.JalvaLor.SimpleCharacterInfoRepl pkRepl = new syraVex.JalvaLor.SimpleCharacterInfoRepl();
			DsAccount pkAccount = m_kSchema.Account_Fetch();
			syraVex.JalvaLor.SimpleCharacterInfoReq pkReq = message;
			
			int nCharaterUid			= (int)pkReq.character_uid;
			
			int nExp					= (int)pkReq.character_exp;
			
			int nPiPlayTime				= (int)pkReq.pi_playtime;
			int nPiTotalPlayTime		= (int)pkReq.pi_total_playtime;
			int nPiKill					= (int)pkReq.pi_killmonster;
			int nPiTotalKill			= (int)pkReq.pi_total_killmonster;
			double dPiGain				= pkReq.pi_gaingold;
			double dPiMaxGain			= pkReq.pi_max_gaingold;

			double totalGold			= pkReq.total_gold;
			
			DsCharacter pkCharacter = pkAccount.GetCharacter(pkAccount.GetCurrentCharacter());
			Dictionary<int, DsPet> pkPets = pkCharacter.FetchPets();
			Dictionary<int, DsPotion> pkPotions = pkCharacter.FetchPotions();
			Dictionary<int, DsShopInfo> pkShopInfos = pkCharacter.FetchShopInfos();
			
			pkCharacter.SetExp(nExp);
			
			pkCharacter.SetPlayTime(nPiPlayTime);
			pkCharacter.SetTotalPlayTime(nPiTotalPlayTime);
			
			pkCharacter.SetKillMonsterCount(nPiKill);
			pkCharacter.SetTotalKillMonsterCount(nPiTotalKill);
			
			pkCharacter.SetGold(totalGold);
			
			pkCharacter.SetGainGold(dPiGain);
			pkCharacter.SetMaxGainGold(dPiMaxGain);
			
			
			//Pet Exp Info
			foreach( blame_messages.PetInfo petInfo in pkReq.petinfo )
			{
				int petIndex = (int)petInfo.index;
				if(pkPets.ContainsKey(petIndex) == false)
				{
					pkRepl.set_error_code(blame_messages.ErrorCode.EC_CHARACTER_PET_NOT_FOUND);
					return pkRepl;
				}
				
				double petExp = petInfo.exp;
				double petExpLevel = petInfo.exp_level;
				
				DsPet pet = pkPets[petIndex];
			
				// 2014.10.27 server ruin avoid
				if(petExpLevel > pet.GetLevel())
				{
					// The experience level is raised only when the reported value is greater than
					// the pet's GetLevel value, so lower values are ignored. The experience amount
					// below is always overwritten.
					pet.SetExpLevel((int)petExpLevel);
				}
				
				pet.SetExp((int)petExp);
			}
			
			
			//PotionInfo
			foreach( blame_messages.PotionInfo potionInfo in pkReq.using_potion_info )
			{
				int nPotionCode = (int)potionInfo.code;
				
				if(pkPotions.ContainsKey(nPotionCode) == false)
				{
					pkRepl.set_error_code(blame_messages.ErrorCode.EC_CHARACTER_POTION_NOT_FOUND);
					return pkRepl;
				}
				
				int nStartTime = (int)potionInfo.start_time;
				int nElapsedTime = (int)potionInfo.elapsed_time;
				
				DsPotion pot = pkPotions[nPotionCode];
				// Potion start and elapsed times are stored as sent, cast to int.
				pot.SetStartTime(nStartTime);
				pot.SetElapsedTime(nElapsedTime);
			}
			
			// Only shop entries whose first table row has a non-zero fix range type are checked
			// for time limits. Entries with no table row are skipped too.
			foreach(KeyValuePair<int, DsShopInfo> shopinfo in pkShopInfos)
			{
				int fixedpriceIndex = shopinfo.Key;
				
				DsDataTable.ShopDataTable shopData = DsDataTable.GetShopDataTable(DsDataTable.CalcDoubleKeyDataIndex(fixedpriceIndex, 0));
				
				if(shopData == null || shopData.m_lFixRageType == 0)
					continue; //Random box는 시간과 상관없는 것이므로 체크할 필요 없다.
				
				DsShopInfo pet = shopinfo.Value;
				if(pet == null)
					continue;
				
				int finishTime = pet.GetFinishTime();
				// A finish time of 0 means no active timer. Once the current time reaches the
				// finish time, both times are cleared and the entry is added to the reply.
				if(finishTime > 0 && CurrentTime(0) >= finishTime)
				{
					pet.SetPurchasedTime(0);
					pet.SetFinishTime(0);
					
					// 2015.08.04 client crush avoid.
					syraVex.JalvaLor.ShopPurchasedInfo info = pkRepl.add_shop_init_info();
					MakeShopPurchasedInfo(fixedpriceIndex, info, pet);
				}
			}


			pkRepl.set_error_code(blame_messages.ErrorCode.EC_SUCCESS);

			LocalDBManager.instance.SaveAccount(pkAccount);
			return pkRepl;
		}

		/// <summary>
		/// The request has no fields, because the handler simply swaps the two stored slot sets.
		/// </summary>
		public void SendSwapPetSlotSetReq ()
		{
			syraVex.JalvaLor.SwapPetSlotSetReq pReq = new syraVex.JalvaLor.SwapPetSlotSetReq ();
			syraVex.JalvaLor.SwapPetSlotSetRepl pRepl = null;
			
			pRepl = OnSwapPetSlotSet (pReq);
			
			UI_SummonInfo uiSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
			PartyMemberAbilities partyMember = PlayerManager.instance.GetPartyMemberAbilities ();
			
			switch (pRepl.error_code) {
			case blame_messages.ErrorCode.EC_SUCCESS:
			{
				if(null != pRepl.pet_slot_infos)
				{
					// Party effects are removed before the new slot data is applied and added
					// again afterwards, so the effects match the swapped set. Focus and the party
					// effect option are reset last.
					InGameManager.instance.RemoveSummonAllPartyAffect();
					uiSummonInfo.SetSwapSetSummon();
					
					//기존 서버내에 슬롯 종속 정보를 교체 해줌.
					NpcManager.instance.SetPetSlotInfo(pRepl.pet_slot_infos);
					
					uiSummonInfo.ConfirmSummonEquipSlot();
					uiSummonInfo.SetSwapAbilities();
					InGameManager.instance.AddSummonAllPartyAffect();
					partyMember.SetPartyAffectOption(0);
					NpcManager.instance.SelectFocusInit();//Focus 정보 초기화
				}
				
				break;
			}
			default:
			{
				string strDisplay = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
				PopupManager.instance.ShowPopupOneButton(strDisplay, CDataManager.m_LocalText["ok"], null, true);
				break;
			}
			}
			
		}

		/// <summary>
		/// Swaps the three pet indices between the PARTY and SUMMON slot types. For example, party
		/// [4,7,9] and summon [1,2,3] become party [1,2,3] and summon [4,7,9].
		/// </summary>
		private syraVex.JalvaLor.SwapPetSlotSetRepl OnSwapPetSlotSet (syraVex.JalvaLor.SwapPetSlotSetReq pRequest)
		{
			syraVex.JalvaLor.SwapPetSlotSetRepl pkRepl = new syraVex.JalvaLor.SwapPetSlotSetRepl();
			DsAccount pkAccount = m_kSchema.Account_Fetch();
			DsCharacter pkCharacter = pkAccount.GetCharacter(pkAccount.GetCurrentCharacter());
			syraVex.JalvaLor.SwapPetSlotSetReq pkReq = pRequest;
			Dictionary<int, DsPetSlot> pkPetSlots = pkCharacter.FetchPetSlots();

			List<int> summonPet = new List<int>();
			List<int> partyPet = new List<int>();

			// The first pass collects the PARTY slot pets into summonPet and the SUMMON slot pets
			// into partyPet. These are the lists each type will receive in the second pass.
			foreach(int dataKey in pkPetSlots.Keys)
			{
				DsPetSlot petSlot;
				pkPetSlots.TryGetValue(dataKey, out petSlot);
				if(null == petSlot)
				{
					UnityEngine.Debug.Log ("OnSwapPetSlotSet PetSlot. Key but no Value 1");
					continue;
				}

				blame_messages.PetSlotType eType = (blame_messages.PetSlotType)petSlot.GetType();
				if(eType == blame_messages.PetSlotType.PARTY_SLOT)
				{
					summonPet.Add(petSlot.GetFirstSlot_PetIndex());
					summonPet.Add(petSlot.GetSecondSlot_PetIndex());
					summonPet.Add(petSlot.GetThirdSlot_PetIndex());
				}
				else if(eType == blame_messages.PetSlotType.SUMMON_SLOT)
				{
					partyPet.Add(petSlot.GetFirstSlot_PetIndex());
					partyPet.Add(petSlot.GetSecondSlot_PetIndex());
					partyPet.Add(petSlot.GetThirdSlot_PetIndex());
				}
			}

			foreach(int dataKey in pkPetSlots.Keys)
			{
				DsPetSlot petSlot;
				pkPetSlots.TryGetValue(dataKey, out petSlot);
				if(null == petSlot)
				{
					UnityEngine.Debug.Log ("OnSwapPetSlotSet PetSlot. Key but no Value 2");
					continue;
				}
				
				blame_messages.PetSlotType eType = (blame_messages.PetSlotType)petSlot.GetType();
				if(eType == blame_messages.PetSlotType.PARTY_SLOT)
				{
					// Only the first three collected indices are used. A list with fewer than
					// three entries makes the List indexer throw, so a slot of each type must
					// exist.
					petSlot.SetFirstSlot_PetIndex(partyPet[0]);
					petSlot.SetSecondSlot_PetIndex(partyPet[1]);
					petSlot.SetThirdSlot_PetIndex(partyPet[2]);
				}
				else if(eType == blame_messages.PetSlotType.SUMMON_SLOT)
				{
					petSlot.SetFirstSlot_PetIndex(summonPet[0]);
					petSlot.SetSecondSlot_PetIndex(summonPet[1]);
					petSlot.SetThirdSlot_PetIndex(summonPet[2]);
				}

				// Every slot, whatever its type, is added to the reply, and the client takes that
				// list as the new slot layout.
				syraVex.JalvaLor.PetSlotInfo newPetSlotInfo = pkRepl.add_pet_slot_infos();
				MakePetSlotInfo(newPetSlotInfo, petSlot);
			}

			pkRepl.set_error_code(blame_messages.ErrorCode.EC_SUCCESS);

			LocalDBManager.instance.SaveAccount(pkAccount);
			
			return pkRepl;
		}

	}
}
