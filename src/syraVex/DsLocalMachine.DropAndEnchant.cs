/*
 * Runs the item drop, enchant and equip requests against the locally stored account instead of a
 * remote server. Each handler named On… reads the current character from m_kSchema, checks the
 * request, changes items, pets, materials or gold, saves the account through LocalDBManager and
 * returns a reply with an error code. The Send… methods build the request, call the matching
 * handler directly, and apply the reply to InventoryManager, popups and blacksmith UI state. Drops
 * choose a row of a random box table by weighted roll, step down to a row the current stage
 * allows, and turn that row into an item code or pet slot.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace syraVex
{
	public partial class DsLocalMachine : NetworkSender 
	{
		#region OnDropItem

		/// <summary>
		/// Works in a fixed order: weighted roll, stage limit, then the equip or pet branch. Any
		/// early return sends an error code without saving. A drop type other than equip or pet
		/// changes nothing, but the reply is still success and the account is still saved.
		/// </summary>
		private syraVex.JalvaLor.DropItemRepl OnDropItem(syraVex.JalvaLor.DropItemReq pRequest)
		{
			syraVex.JalvaLor.DropItemRepl kDropItemRepl = new syraVex.JalvaLor.DropItemRepl();
			
			DsAccount account = m_kSchema.Account_Fetch();
			
			syraVex.JalvaLor.DropItemReq request = pRequest;
			blame_messages.DropType DropType = request.drop_type;

			int RewardGroupID = request.drop_reward_group_id;
			bool isBoss = request.is_boss;

			DsCharacter Character = account.GetCharacter(account.GetCurrentCharacter());
			Dictionary<int, DsItem> Items = Character.FetchItems();

			// Roll in 1..10000, matched against the running total of table slot rates.
			int lRand = rand() % 10000 + 1;
			int RandomBoxDataIndex = 0;

			// These group IDs use the floor-adjusted rates; every other group uses the plain table
			// rates.
			switch(RewardGroupID)
			{

			case 10001:
			case 10002:
			case 10003:
			case 1008:
				RandomBoxDataIndex = GetRandomBoxRateUpDataIndex(RewardGroupID, lRand);
				break;
			default:
				RandomBoxDataIndex = GetRandomBoxDataIndex(RewardGroupID, lRand);	
				break;
			}

			// Can step back to an earlier row the current stage allows, or return -1 when the
			// rolled row does not exist.
			int RealRandomBoxDataIndex = GetRealRandomBoxIndex(Character.GetCurrentStage(), RewardGroupID, RandomBoxDataIndex);

			if (DropType == blame_messages.DropType.DROP_TYPE_EQUIP) //drop item..
			{
				Dictionary<int,DsItem> tempItems = Character.FetchItems();
				int MaxItemInvenCount = Character.GetExtendInventorySlotCount();
				// The count returned is unequipped inventory items plus base material stacks.
				// Reaching the extended slot count means no room, so nothing is created.
				int AvailableInvenSlotCount = GetAvailableInvenSlotCount(Character, Items, MaxItemInvenCount);

				if(AvailableInvenSlotCount >= MaxItemInvenCount)
				{
					//invalid item inventory..
					kDropItemRepl.set_error_code(blame_messages.ErrorCode.E_ERROR_INVALID_ITEM_INVENTORY);
					return kDropItemRepl;
				}
				
				if(RealRandomBoxDataIndex == -1)
				{
					//invalid item..
					kDropItemRepl.set_error_code(blame_messages.ErrorCode.E_ERROR_INVALID_DROP_ITEM);
					return kDropItemRepl;
				}

				// Both this and the -1 check above rely on RealRandomBoxDataIndex naming a row
				// that exists in the group.
				int ItemCode = MakeDropItemCode(Character.GetAttrClass(), RewardGroupID, RealRandomBoxDataIndex);
				List<int> itemUid = new List<int>();
				Dictionary<blame_messages.MissionType, Dictionary<int, int> > missionTypeMap = new Dictionary<blame_messages.MissionType, Dictionary<int, int>>();

				bool isWork = ItemCreates(tempItems, ItemCode, blame_messages.ItemStatus.IS_INVEN, 1, itemUid, missionTypeMap);
				if (false == isWork) 
				{
					kDropItemRepl.set_error_code(blame_messages.ErrorCode.E_ERROR_ABNORMAL);
					return kDropItemRepl; 
				}

				Dictionary<int, DsItem> checkItems = Character.FetchItems();
				DsItem checkItem;
				
				// ItemCreates put the new item's uid in itemUid, so the new item is read back from
				// the character's item map.
				checkItems.TryGetValue( itemUid[0], out checkItem);
				
				DsDataTable.ItemDataTable kItemTableData = DsDataTable.GetItemDataTable((int)checkItem.GetID());
				
				// Looks for an equipped item with the same sub kind as the new drop. At the first
				// match, the new item is locked if its table grade is 0 and its enchant level is
				// set to 0. The drop is still given when there is no match.
				foreach (KeyValuePair<int, DsItem> pair in checkItems)
				{
					DsItem item = pair.Value;
					if (item == null)
						continue;
					
					if (item.GetStatus() == (int)blame_messages.ItemStatus.IS_EQUIP) 
					{
						DsDataTable.ItemDataTable equippedItemData = DsDataTable.GetItemDataTable((int)item.GetID());
						if (equippedItemData == null) 
						{
							kDropItemRepl.set_error_code(blame_messages.ErrorCode.E_ERROR_ABNORMAL);
							return kDropItemRepl; 
						}
						
						if (kItemTableData.m_lItemSubKind == equippedItemData.m_lItemSubKind)
						{
							if(kItemTableData.m_lGrade == 0)
							{
								checkItem.SetisLock(true);
							}
							
							checkItem.SetEnchantLevel(0);
							break;
						}
					}
				}
				
				syraVex.JalvaLor.ItemInfo itemInfo = kDropItemRepl.mutable_dropitem();
				MakeItemInfo(itemUid[0], itemInfo, checkItem);
				kDropItemRepl.set_is_boss(isBoss);
			}
			else if(DropType == blame_messages.DropType.DROP_TYPE_PET)	//drop pet..
			{
				if(RealRandomBoxDataIndex == -1)
				{
					kDropItemRepl.set_error_code(blame_messages.ErrorCode.E_ERROR_INVALID_MERCENARY_PET);
					return kDropItemRepl;
				}
				
				DsDataTable.RandomBoxDataTable randomBoxDataTable = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(RewardGroupID, RealRandomBoxDataIndex));
				// Pets are keyed by item tier minus one, so a tier 3 row gives pet slot 2.
				int index = randomBoxDataTable.m_lItemTier - 1;
				int nAccumCount = 0;

				Dictionary<int, DsPet> Pets = Character.FetchPets();
				bool exist = Pets.ContainsKey(index);

				if (false == exist)
				{
					DsPet pet = DsPet.Create();
					// A new pet starts with count 1 in the last argument. The other values are
					// stored as given.
					SetPetDataBase(pet, 1, 1, 0, 1, 0, false, -1, true, true, false, index, 1);
					Pets.Add(index, pet);

					syraVex.JalvaLor.PetInfo petInfo = kDropItemRepl.mutable_droppet();
					MakePetInfo(index, petInfo, pet);
					
					nAccumCount = pet.GetCount();
				}
				else
				{
					DsPet pet;
					Pets.TryGetValue(index, out pet);

					// Rewrites the existing pet with all current values and a count one higher, so
					// a repeat drop adds to the count instead of creating a second pet.
					SetPetDataBase(pet, pet.GetGrade(), pet.GetLevel(), pet.GetEnchantLevel(), 
					               pet.GetExpLevel(), pet.GetExp(), pet.GetIsEquip(), pet.GetEquipIndex(), pet.GetAcquire(),

					               pet.GetIsAcquire(), pet.GetIsDie(), pet.GetContentIndex(), pet.GetCount() + 1);

					syraVex.JalvaLor.PetInfo petInfo = kDropItemRepl.mutable_droppet();
					MakePetInfo(index, petInfo, pet);

					nAccumCount = pet.GetCount();
				}
				kDropItemRepl.set_is_boss(isBoss);
			}	
			
			kDropItemRepl.set_error_code(blame_messages.ErrorCode.E_ERROR_SUCCESS);
			// Persists every change made above, including new items, pets and lock or enchant
			// flags.
			LocalDBManager.instance.SaveAccount(account);
			return kDropItemRepl;
		}
		
		/// <summary>
		/// Walks rows 0..99 of the group and adds up slot rates until the total reaches the roll.
		/// Example: rates 5000, 3000, 2000 and roll 6000 give totals 5000 (below) and 8000
		/// (reached), so the result is 1. If the rows run out or the rates never reach the roll,
		/// the result is 0.
		/// </summary>
		private int GetRandomBoxDataIndex(int randomBoxGrpID, int _lRand)
		{
			int totalSlotRate = 0;
			
			for(int ii = 0; ii < 100; ii++)
			{
				DsDataTable.RandomBoxDataTable pTable = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(randomBoxGrpID, ii));
				if(pTable == null){ break; }
				
				totalSlotRate += pTable.m_lSlotRate;
				
				if(_lRand <= totalSlotRate)
					return ii;
			}
			return 0;
		}

		/// <summary>
		/// Same cumulative walk as GetRandomBoxDataIndex, but each row's rate is shifted by the
		/// player's current floor before it is added. A missing row ends the walk with 0.
		/// </summary>
		private int GetRandomBoxRateUpDataIndex(int randomBoxGrpID, int _lRand)
		{
			int totalSlotRate = 0;

			// The floor comes from the local player's info in PlayerManager, not from the
			// character passed to OnDropItem.
			float plyaerCurrentFloor = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
			int nowFloorRate = 0;
			int boxGradeRate = 240;
			int maxUpRate = 40;

			int[] rateByItemGrade = new int[]{  4, 4, 8, 16, 32, 32, 32,  };
			
			// Floors up to 240 give no shift. Above that, the step is floor / 240 rounded down,
			// capped at 40. Example: floor 720 gives 3.
			if(plyaerCurrentFloor > boxGradeRate)
			{
				nowFloorRate = (int)(plyaerCurrentFloor / boxGradeRate);
			
				if(nowFloorRate > maxUpRate)
					nowFloorRate = maxUpRate;
			}
			
			for(int ii = 0; ii < 100; ii++)
			{
				DsDataTable.RandomBoxDataTable pTable = 
					DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(randomBoxGrpID, ii));
				
				if(pTable == null)
				{
					return 0;
				}

				int GradeBasicRate = pTable.m_lItemGrade;
				int tableSlotRate = pTable.m_lSlotRate;

				// Group 10003 reads each table grade one higher before the shift is looked up.
				if(randomBoxGrpID == 10003)
					GradeBasicRate = pTable.m_lItemGrade + 1;

				// Grades 6 and 7 lose 32 × step; grades 1..5 gain 4, 4, 8, 16 or 32 × step.
				// Example: step 3 and grade 4 add 48. Other grades are unchanged.
				if(GradeBasicRate == 7 || GradeBasicRate == 6){ //Sudden Rate Up Down for 6grade and 7grade
					tableSlotRate = tableSlotRate - rateByItemGrade[GradeBasicRate - 1] * nowFloorRate;
				}else if(GradeBasicRate <= 5 && GradeBasicRate >= 1){
					tableSlotRate = tableSlotRate + rateByItemGrade[GradeBasicRate - 1] * nowFloorRate;
				}

				totalSlotRate += tableSlotRate;
				
				if(_lRand <= totalSlotRate)
					return ii;
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the rolled index if the current stage meets that row's limit stage. Otherwise
		/// walks down to the nearest lower row whose limit is met. Example: row 3 needs stage 50
		/// and row 2 needs stage 20, so at stage 30 the result is 2. A missing rolled row gives -1;
		/// no eligible lower row gives 0.
		/// </summary>
		private int GetRealRandomBoxIndex(int curStage, int groupID, int randomBoxIdx)
		{
			DsDataTable.RandomBoxDataTable pTable = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(groupID, randomBoxIdx));
			if(pTable == null)
			{
				return -1;
			}
			
			if(curStage >= pTable.m_llimitStage)
			{
				return randomBoxIdx;
			}
			
			for(int ii = randomBoxIdx-1; ii >= 0; --ii)
			{
				pTable = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(groupID, ii));
				if(pTable == null)
				{
					return 0;
				}
				
				if(curStage >= pTable.m_llimitStage)
				{
					return ii;
				}
			}
			
			return 0;
		}
		
		/// <summary>
		/// Despite its use as a room check, this adds up occupied slots: unequipped, ownerless
		/// inventory items plus every base material entry. The slot count argument is not read.
		/// </summary>
		private int GetAvailableInvenSlotCount(DsCharacter pCharacter, Dictionary<int, DsItem> MyItems, int myInvenSlotCount)
		{
			Dictionary<int, DsBaseMaterial> BaseMaterials = pCharacter.FetchBaseMaterials();
			
			int unEquipItemCount = GetUnEquipItemCount(MyItems);
			return unEquipItemCount + BaseMaterials.Count;
		}
		
		/// <summary>
		/// Counts only items in inventory status with the null owner, so equipped items do not
		/// count.
		/// </summary>
		private int GetUnEquipItemCount(Dictionary<int, DsItem> items)
		{
			int count = 0;
			
			foreach(KeyValuePair<int, DsItem> pair in items)
			{
				DsItem item = pair.Value;
				if(item == null){ continue; }
				
				if(item.GetStatus() == (int)blame_messages.ItemStatus.IS_INVEN && item.GetOwner() == (int)blame_messages.ItemOwner.OWNER_NULL)
				{
					count += 1;
				}
			}
			
			return count;
		}
		
		/// <summary>
		/// Builds a numeric item code as a digit string and parses it to int. A missing table row
		/// gives a fixed fallback code.
		/// </summary>
		private int MakeDropItemCode(int attrClass, int groupID, int rBoxIdx)
		{
			int result = 0;
			string sendCode ;
			
			DsDataTable.RandomBoxDataTable pTable = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(groupID, rBoxIdx));
			if(pTable == null)
			{
				return 101010102;
			}
			
			if(pTable.m_lItemType == (int)blame_messages.ItemSubKind.ITEM_SUB_KIND_PET_COLLECT)
			{
				int stage = 0;
				int next = 0;
				
				stage = RandomMinMax(0, 12);
				next = 8-pTable.m_lItemGrade;
				// Pet collect code: main kind as two digits, a random stage from RandomMinMax(0,
				// 12) as two digits, and 8 minus the table grade as one digit.
				sendCode = string.Format("{0:D2}{1:D2}{2:D1}", (int)blame_messages.ItemMainKind.ITEM_MAIN_KIND_TIER, stage,next);
			}
			else
			{
				// Equipment code is the class number, then four parts each written as "0" plus the
				// value. Example: class 1, tier 2, sub type 6, class type 3, grade 5 (8 - 5 = 3)
				// give "102060303". A part of two or more digits makes the string longer, because
				// the "0" is a fixed prefix.
				string ownCode = attrClass.ToString();
				string type = string.Format("0{0}", pTable.m_lItemTier);
				
				int subType = 1;
				if(pTable.m_lItemType == (int)blame_messages.ItemSubKind.ITEM_SUB_KIND_WEAPON)
				{
					subType = RandomMinMax(6, 7);
				}
				else if(pTable.m_lItemType == (int)blame_messages.ItemSubKind.ITEM_SUB_KIND_ARMOR)
				{
					subType = RandomMinMax(1, 5);
				}
				else if(pTable.m_lItemType == (int)blame_messages.ItemSubKind.ITEM_SUB_KIND_WEAPON_ARMOR)
				{
					// Mixed rows choose a weapon sub type for rolls 1..4499 and an armor sub type
					// otherwise.
					int i64Rand = rand() % 10000 + 1;
					if(i64Rand < 4500)
					{
						subType = RandomMinMax(6, 7);
					}
					else
					{
						subType = RandomMinMax(1, 5);
					}
				}
				
				string SubType = string.Format("0{0}", subType);
				
				int classType = 0;
				if(pTable.m_lItemTier == 3 ||pTable.m_lItemTier ==4)
				{
					classType = 1; // 기획변경 한손검 이상 세트에매칭
				}
				else
				{
					classType = RandomMinMax(1, 3);
				}
				
				string ClassType = string.Format("0{0}", classType);
				// Grade digit counts down from 8, so table grade 7 gives 1 and grade 1 gives 7.
				int gradeType = 8 - pTable.m_lItemGrade;
				string GradeType = string.Format("0{0}", gradeType);
				
				sendCode = ownCode + type + SubType + ClassType + GradeType;
			}
			result = int.Parse(sendCode);
			
			return result;
		}

		#endregion
		
		#region Enchant

		/// <summary>
		/// Sends only materials with a positive count. The local handler runs at once, and its
		/// reply is applied to the client state here.
		/// </summary>
		public void SendEnchantItem(long uid, Dictionary<uint, long> usedMaterials)
		{
			syraVex.JalvaLor.EnchantItemReq requestMsg = new syraVex.JalvaLor.EnchantItemReq();
			syraVex.JalvaLor.EnchantItemRepl replyMsg = null;

			requestMsg.item_uid = uid;

			foreach( KeyValuePair<uint, long> pair in usedMaterials )
			{
				if( pair.Value <= 0 ) continue;

				blame_messages.BaseMaterialInfo matInfo = new blame_messages.BaseMaterialInfo();
				matInfo.item_index = pair.Key;
				matInfo.value = pair.Value;

				requestMsg.materials.Add( matInfo );
			}

			replyMsg = OnEnchantItem ( requestMsg );
			switch( replyMsg.error_code )
			{
			case blame_messages.ErrorCode.E_ERROR_SUCCESS:
				// Uids in remove_material_uids are stacks used up completely, so they are taken
				// out of the client inventory. discount_material lists stacks that were only
				// reduced, with their new counts.
				if( replyMsg.remove_material_uids != null )
				{
					for( int i = 0; i < replyMsg.remove_material_uids.Count; i++ )
					{
						ItemData item = InventoryManager.instance.GetBaseMaterialItemByUid( (int)replyMsg.remove_material_uids[ i ] );
						InventoryManager.instance.BaseMaterialRemove( item ); 
					}
				}
				
				if( replyMsg.discount_material != null )
				{
					for( int i = 0; i < replyMsg.discount_material.Count; i++ )
					{
						InventoryManager.instance.SetBaseMaterialCount( replyMsg.discount_material[ i ].uid, replyMsg.discount_material[ i ].remain ); 
					}
				}
				
				UI_BlacksmithShop bs_ui = InGameManager.instance.m_uiBlacksmithShop;
				BlacksmithShop BS = bs_ui.BlackSmithShop;
				BlacksmithShopState_Enchant enchantState = (BlacksmithShopState_Enchant)BS.GetState( EBlacksmithShopState.ENCHANT );

				// total_gold is the character's gold after the cost was taken off, passed to
				// InsertGoods as it is.
				UserManager.instance.InsertGoods(blame_messages.RewardType.REWARD_TYPE_GOLD, replyMsg.total_gold);
				
				enchantState.OnResult(replyMsg);
				enchantState.SetEnchantState( EBlacksmithShopEnchantState.RESULT, replyMsg.is_success );

				// Enchant missions are checked only on a success that the reply marks as
				// specified.
				if( replyMsg.is_successSpecified && replyMsg.is_success )
				{
					MissionManager.instance.CheckMission( eMISSION_KIND.eTOUGHEN_ITEM );
				}
				break;
			case blame_messages.ErrorCode.E_ERROR_NOT_ENOUGH_BASE_MATERIAL:
				PopupManager.instance.ShowPopupOneButton("재료 아이템 갯수가 부족합니다.", CDataManager.m_LocalText["ok"]);
				break;
			default:
				PopupManager.instance.ShowPopupOneButton(
					CDataManager.m_LocalText["wrong_request"] + "\n" + replyMsg.error_code, 
					CDataManager.m_LocalText["ok"]);
				break;
			}
		}
		
		/// <summary>
		/// Checks the item, merges the requested materials, works out success rate and gold cost,
		/// checks gold and materials, and only then rolls. Gold and materials are consumed whether
		/// the roll succeeds or fails. Any early return leaves the account unchanged and unsaved.
		/// </summary>
		private syraVex.JalvaLor.EnchantItemRepl OnEnchantItem(syraVex.JalvaLor.EnchantItemReq pRequest)
		{
			syraVex.JalvaLor.EnchantItemRepl replyMsg = new syraVex.JalvaLor.EnchantItemRepl();
			
			DsAccount account = m_kSchema.Account_Fetch();
			
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			Dictionary<int, DsItem> items = character.FetchItems();
			Dictionary<int, DsBaseMaterial> baseMats = character.FetchBaseMaterials();
			
			syraVex.JalvaLor.EnchantItemReq request = pRequest;
			int uid = (int)request.item_uid;
			
			if( items.ContainsKey( uid ) == false )
			{
				replyMsg.set_error_code( blame_messages.ErrorCode.E_ERROR_INVALID_ITEM_UID );
				return replyMsg;
			}
			
			DsItem item;
			items.TryGetValue( uid, out item );
			if( item == null )
			{
				replyMsg.set_error_code( blame_messages.ErrorCode.E_ERROR_INVALID_ITEM );
				return replyMsg;
			}
			
			DsDataTable.ItemDataTable itemData = DsDataTable.GetItemDataTable( (int)item.GetID() );
			
			int matIndex_Orichalk = 10001;	//오리할콘
			int matIndex_Voltron = 10002;	//볼트론
			int matIndex_CrystalOfFlame = 10003;	//염화의 결정
			int matIndex_Sallyeon = 10004;	//살륜석
			
			Dictionary<int/*materialItemIndex*/, int/*materialCount*/> usedMaterialMap = new Dictionary<int, int>();
			int itemGrade = itemData.m_lGrade;
			int currentEnchantLevel = item.GetEnchantLevel();
			
			int materialIndex = 0;
			int usedCount = 0;
			bool findSameKeyMap = false;
			
			double totalSuccessRate = 0.0f;
			double totalUsingGold = 0.0f;
			
			// The same material index can appear more than once in a request, so counts are added
			// into one entry per index.
			foreach( blame_messages.BaseMaterialInfo matInfo in request.materials )
			{
				materialIndex = (int)matInfo.item_index;
				usedCount = (int)matInfo.value;
				
				findSameKeyMap = CheckSameKeyInMap(usedMaterialMap, materialIndex);
				if( findSameKeyMap == true )
				{
					usedMaterialMap[ materialIndex ] += usedCount;
				}
				else
				{
					usedMaterialMap.Add( materialIndex, usedCount );
				}
			}
			
			// The success chance per material comes from the row for (item grade, current enchant
			// level). The gold cost per material always comes from row (8, 0).
			DsDataTable.ItemEnchantDataTable enchantDataTable_Item = DsDataTable.GetItemEnchantDataTable( DsDataTable.CalcDoubleKeyDataIndex( itemGrade, currentEnchantLevel ) );
			DsDataTable.ItemEnchantDataTable enchantDataTable_Material = DsDataTable.GetItemEnchantDataTable( DsDataTable.CalcDoubleKeyDataIndex( 8, 0 ) );
			if( enchantDataTable_Item == null || enchantDataTable_Material == null )
			{
				replyMsg.set_error_code( blame_messages.ErrorCode.E_ERROR_ACCESS_TABLE );
				return replyMsg;
			}
			
			
			int countOrichalk = 0;
			int countVoltron = 0;
			int countCRY = 0;
			int countSallyeon = 0;
			int curMatIndex = 0;
			int curMatCount = 0;
			
			// Each of the four material indices adds count × its tier rate to the success chance
			// and count × the same tier's row (8, 0) rate to the cost. Other indices add nothing
			// but are still checked and consumed later.
			foreach( KeyValuePair<int, int> pair in usedMaterialMap )
			{
				curMatIndex = pair.Key;
				curMatCount = pair.Value;
				
				if( curMatIndex == matIndex_Orichalk )
				{
					totalSuccessRate += curMatCount * enchantDataTable_Item.m_Rate_Low;
					totalUsingGold += curMatCount * enchantDataTable_Material.m_Rate_Low;
					countOrichalk = curMatCount;
				}
				else if( curMatIndex == matIndex_Voltron )
				{
					totalSuccessRate += curMatCount * enchantDataTable_Item.m_Rate_Middle;
					totalUsingGold += curMatCount * enchantDataTable_Material.m_Rate_Middle;
					countVoltron = curMatCount;
				}
				else if( curMatIndex == matIndex_CrystalOfFlame )
				{
					totalSuccessRate += curMatCount * enchantDataTable_Item.m_Rate_High;
					totalUsingGold += curMatCount * enchantDataTable_Material.m_Rate_High;
					countCRY = curMatCount;
				}
				else if( curMatIndex == matIndex_Sallyeon )
				{
					totalSuccessRate += curMatCount * enchantDataTable_Item.m_Rate_Highest;
					totalUsingGold += curMatCount * enchantDataTable_Material.m_Rate_Highest;
					countSallyeon = curMatCount;
				}
			}
			
			if( totalSuccessRate > 100 ) 
			{
				totalSuccessRate = 100f;
			}
			
			// Set effect 89 gives a percent discount. Example: a total of 10 cuts a cost of 500 to
			// 450.
			int nEnchantCostDiscountEffectIndex = 89;
			int nEnchantCostAffectValue = GetAllSetItemValue( items, nEnchantCostDiscountEffectIndex );
			float enchantCostDiscountRate = nEnchantCostAffectValue * 0.01f;
			
			totalUsingGold -= totalUsingGold * enchantCostDiscountRate;
			
			if( character.GetGold() - totalUsingGold < 0 )
			{
				replyMsg.set_error_code( blame_messages.ErrorCode.E_ERROR_FIELD_GOLD );
				return replyMsg;
			}

			// Each merged material must be covered by the combined count of all stacks with that
			// index.
			int containingCount = 0;
			foreach( KeyValuePair<int, int> pair in usedMaterialMap )
			{
				containingCount = GetBaseMaterialCountByItemIndex( baseMats, pair.Key );
				if( containingCount < pair.Value )
				{
					replyMsg.set_error_code( blame_messages.ErrorCode.E_ERROR_NOT_ENOUGH_BASE_MATERIAL );
					return replyMsg;
				}
			}
			
			bool enchantSuccess = false;
			// The chance is a percent with five decimal places of precision. The roll is
			// 1..10,000,000, and a 37.5 percent chance passes for rolls up to 3,750,000. A chance
			// of 100 passes every roll.
			int basePersent = 100000;
			int rateMAX = basePersent * 100;
			int RAND = rand() % rateMAX + 1;
			int repRate = (int)(totalSuccessRate * basePersent);
			
			if(RAND <= repRate)
			{
				int currentEnchantLv = item.GetEnchantLevel () + 1;
                
				item.SetEnchantLevel(currentEnchantLv);
				enchantSuccess = true;
			}
			else
			{
				enchantSuccess = false;
			}
			
			replyMsg.set_is_success( enchantSuccess );
			
			// decUid is set once before the loop and then updated by the helper. When it is not
			// negative, that stack's remaining count is reported as a discount material.
			List<int> removeUids = null;
			List<int> toRemoveUids = new List<int>();
			int decUid = -1;
			
			foreach( KeyValuePair<int, int> pair in usedMaterialMap )
			{
				removeUids = GetBaseMaterialUidsAndSetCount( baseMats, pair.Value, pair.Key, ref decUid );
				
				for( int i=0; i<removeUids.Count; i++ )
				{
					replyMsg.add_remove_material_uids( removeUids[i] );
					toRemoveUids.Add( removeUids[ i ] );
				}
				
				if( decUid >= 0 )
				{
					DsBaseMaterial mat;
					baseMats.TryGetValue( decUid, out mat );
					if( mat == null ) continue;
					
					syraVex.JalvaLor.BaseMaterialInfo matInfo = replyMsg.add_discount_material();
					MakeBaseMaterialInfo( decUid, matInfo, mat, 0 );
				}
			}
			
			syraVex.JalvaLor.ItemInfo itemInfo = replyMsg.mutable_item();
			MakeItemInfo( uid, itemInfo, item );
			
			//Gold Count..
			double remainGold=0;
			// The cost is taken off after the roll, so a failed enchant also spends gold.
			remainGold = character.GetGold() - totalUsingGold;
			character.SetGold(remainGold);
			replyMsg.set_total_gold(character.GetGold());
			
			// Used-up stacks kept their entries during the consume loop and are removed from the
			// character's materials only here.
			for( int i = 0; i < toRemoveUids.Count; i++ )
			{
				baseMats.Remove( toRemoveUids[ i ] );
			}
			
			replyMsg.set_error_code( blame_messages.ErrorCode.E_ERROR_SUCCESS );
			LocalDBManager.instance.SaveAccount(account);
			return replyMsg;
		}
		
		/// <summary>
		/// Plain key test used when merging requested material counts.
		/// </summary>
		private bool CheckSameKeyInMap(Dictionary<int, int> _map, int index)
		{
			if( _map.ContainsKey( index ) == true ) return true;
			return false;
		}
		
		/// <summary>
		/// First pass: counts equipped items per owner and per set group; items with group 0 are
		/// skipped. Second pass: for each counted group, checks set rows 0..4. Every row whose
		/// piece count is reached and whose affect equals affectIndex adds its value. Example: 3
		/// pieces, and rows needing 2 and 4, add only the first row's value. A missing item table
		/// entry stops the first pass.
		/// </summary>
		private int GetAllSetItemValue(Dictionary<int,DsItem> Items, int affectIndex)
		{
			Dictionary<int, Dictionary<int, int>> SetGroupMap = new Dictionary<int, Dictionary<int, int>>();
			
			int nItemID = 0;
			int nEquipValue = 0;
			int nOwner = 0;
			DsItem checkItem = null;
			
			bool findSameKeyMap = false;
			foreach(KeyValuePair<int, DsItem> pair in Items)
			{
				checkItem = pair.Value;
				if (checkItem.GetKind() != (int)blame_messages.ItemKind.ITEM_KIND_EQUIP) 
					continue;
				
				nItemID = (int)checkItem.GetID();
				if (checkItem == null)
					continue;
				
				if (checkItem.GetStatus() == (int)blame_messages.ItemStatus.IS_EQUIP)
				{
					DsDataTable.ItemDataTable kItemData = DsDataTable.GetItemDataTable(nItemID);
					if (kItemData == null) break;
					
					int nGroupId = kItemData.m_lSetGroupID;
					if (nGroupId == 0)
						continue;
					
					int curOwner = checkItem.GetOwner();
					findSameKeyMap = SetGroupMap.ContainsKey( curOwner );	
					if (findSameKeyMap == true)
					{
						Dictionary<int, int> eachSetMap = SetGroupMap[ curOwner ];
						findSameKeyMap = eachSetMap.ContainsKey( nGroupId );

						if( findSameKeyMap == true )
						{
							eachSetMap[ nGroupId ] += 1;
						}
						else
						{
							eachSetMap.Add( nGroupId, 1 );
						}
					}
					else
					{
						SetGroupMap.Add( curOwner, new Dictionary<int, int>(){ { nGroupId, 1 } } );
					}
				}
			}
			
			int affect = 0;
			int resultValue = 0;
			int currentOwner = 0;
			
			foreach( KeyValuePair<int, Dictionary<int, int>> pair in SetGroupMap )
			{
				currentOwner = pair.Key;
				foreach (KeyValuePair<int,int> curMap in pair.Value) 
				{
					for( int i = 0 ; i < 5; i ++ )
					{
						DsDataTable.SetItemDataTable kSetItemData = DsDataTable.GetSetItemDataTable( DsDataTable.CalcDoubleKeyDataIndex( curMap.Key, i ) );
						if( kSetItemData == null ) break;
						
						if( curMap.Value >= kSetItemData.m_lSetCount )
						{
							affect = kSetItemData.m_lAffect;
							
							if(affectIndex == affect)
							{
								resultValue += kSetItemData.m_AffectValue;
							}
						}
					}
				}
			}
			
			return resultValue;
		}
		
		/// <summary>
		/// Adds up the counts of every stack whose material index matches, across all stacks.
		/// </summary>
		private int GetBaseMaterialCountByItemIndex(Dictionary<int, DsBaseMaterial> BaseMaterials,
		                                            int itemIndex)
		{
			int count = 0;
			
			foreach(KeyValuePair<int, DsBaseMaterial> pair in BaseMaterials)
			{
				DsBaseMaterial item = pair.Value;
				if(item == null){ continue; }
				
				if(item.GetIndex() == itemIndex)
				{
					count += item.GetCount();
				}
			}
			
			return count;
		}
		
		/// <summary>
		/// Takes removeCount units from matching stacks in ascending uid order. A stack that runs
		/// out is listed for removal and keeps its old count. The first stack with units left has
		/// its count lowered and its uid written to decUid, and later matching stacks are then
		/// skipped. Example: take 15 from stacks of 10 and 8. The first is listed, leaving 5 to
		/// take; the second drops to 3 and becomes decUid.
		/// </summary>
		private List<int> GetBaseMaterialUidsAndSetCount(Dictionary<int, DsBaseMaterial> BaseMaterials,
		                                                 int removeCount,
		                                                 int matIndex,
		                                                 ref int decUid)
		{
			List<int> resultUids = new List<int>();
			DsDataTable.ItemDataTable itemTable = DsDataTable.GetItemDataTable(matIndex);
			int rmCount = removeCount;
			int result = 0;
			
			List<int> sortedMatUids = GetSortedBaseMaterialUidsByCount( BaseMaterials );

			int uid = 0;
			int matcount = sortedMatUids.Count;
			for( int i=0; i<matcount; i++ )
			{
				uid = sortedMatUids[ i ];
				DsBaseMaterial bm;
				BaseMaterials.TryGetValue( uid, out bm );
				if( bm == null ) continue;
				
				if( bm.GetIndex() == matIndex )
				{
					if( rmCount > 0 )
					{
						result = bm.GetCount() - rmCount;
						rmCount -= bm.GetCount();
						
						if( result <= 0 )
						{
							resultUids.Add( uid );
						}
						else
						{
							bm.SetCount( result );
							decUid = uid;
						}
					}
					else break;
				}
			}
			
			return resultUids;
		}
		
		/// <summary>
		/// The sorted dictionary is keyed by uid, so the list holds non-null material uids in
		/// ascending uid order. Stack counts do not affect the order.
		/// </summary>
		private List<int> GetSortedBaseMaterialUidsByCount( Dictionary<int, DsBaseMaterial> BaseMaterials )
		{
			List<int> resultUids = new List<int>();
			
			SortedDictionary<int, DsBaseMaterial> _SortedMatsByCount = new SortedDictionary<int, DsBaseMaterial>();
			int count = 0;
			
			foreach( KeyValuePair<int, DsBaseMaterial> pair in BaseMaterials )
			{
				DsBaseMaterial item = pair.Value;
				if( item == null ) continue;
				
				count = item.GetCount();
				
				_SortedMatsByCount.Add( pair.Key, item );
			}

			foreach( int uid in _SortedMatsByCount.Keys )
			{
				resultUids.Add(uid);
			}
			
			return resultUids;
		}
		
		#endregion
		
		#region Equip
		/// <summary>
		/// The request is kept in InventoryManager.m_equipSendMessage, and its want_status is read
		/// back when the reply is applied.
		/// </summary>
		public void SendEquipItem(long nUniqueID, blame_messages.ItemStatus itemStatus, int itemOwner)
		{
			syraVex.JalvaLor.EquipItemReq requestMsg = new syraVex.JalvaLor.EquipItemReq();
			syraVex.JalvaLor.EquipItemRepl replyMsg = null;
			
			requestMsg.item_uid = nUniqueID;
			requestMsg.want_status = itemStatus;
			requestMsg.owner = itemOwner;
			
			InventoryManager.instance.m_equipSendMessage = requestMsg;
			
			replyMsg = OnEquipItem(requestMsg);
			switch( replyMsg.error_code )
			{
			case blame_messages.ErrorCode.E_ERROR_SUCCESS:
				if( replyMsg.item_info != null )
				{
					blame_messages.ItemOwner itemOwnerState = (blame_messages.ItemOwner)(int)replyMsg.item_info.owner;
					long resultUid = replyMsg.item_info.uid;
					
					ItemData item = InventoryManager.instance.GetInventoryItemByUid((int)resultUid);
					
					// Success with a non-null owner updates the client only when equipping was
					// asked for. A null owner means the item is back in the inventory, so it is
					// unequipped on the client.
					if( itemOwnerState != blame_messages.ItemOwner.OWNER_NULL )
					{
						if( InventoryManager.instance.m_equipSendMessage.want_status == blame_messages.ItemStatus.IS_EQUIP )
						{
							InventoryManager.instance.EquipInvenItem( item );
						}
					}
					else
					{
						InventoryManager.instance.UnEquipInvenItem( item );
					}
				}
				break;
			case blame_messages.ErrorCode.E_ERROR_NOT_EQUIP_PART:
				PopupManager.instance.ShowPopupOneButton(replyMsg.error_code + "\n 다른 직업의 아이템입니다. \n 착용이 불가능 합니다.", 
				                                         CDataManager.m_LocalText[ "ok" ] );
				break;
			// A full inventory reply shows no popup.
			case blame_messages.ErrorCode.E_ERROR_INVALID_INVENTORY://,	///< 아이템 꺼내려 할 때 인벤에 자리가 없다.
				break;
			default:
				PopupManager.instance.ShowPopupOneButton(
					CDataManager.m_LocalText[ "wrong_request" ] + "\n" + replyMsg.error_code, 
					CDataManager.m_LocalText[ "ok" ] );
				break;
			}
		}
		
		/// <summary>
		/// Only equip-kind items are accepted. Equipping swaps out the first equipped item with the
		/// same sub kind and owner. Unequipping applies only to an item that is equipped now. Any
		/// other status request changes nothing but still returns success and saves.
		/// </summary>
		private syraVex.JalvaLor.EquipItemRepl OnEquipItem(syraVex.JalvaLor.EquipItemReq pRequest)
		{
			syraVex.JalvaLor.EquipItemRepl replyMsg = new syraVex.JalvaLor.EquipItemRepl();
			
			DsAccount account = m_kSchema.Account_Fetch();
			
			DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
			Dictionary<int, DsItem> items = character.FetchItems();
			Dictionary<int, DsEnableAffect> enableAffects = character.FetchEnableAffects();
			
			syraVex.JalvaLor.EquipItemReq request = pRequest;
			int uid = (int)request.item_uid;
			blame_messages.ItemStatus status = request.want_status;
			int owner = request.owner;
			
			bool isExist = items.ContainsKey(uid);
			if(isExist == false)
			{
				replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_ITEM_NOT_EXIST);
				return replyMsg;
			}
			
			DsItem item;
			items.TryGetValue(uid, out item);
			if(item == null)
			{
				replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_INVALID_ITEM);
				return replyMsg;
			}
			
			DsDataTable.ItemDataTable tableData = DsDataTable.GetItemDataTable((int)item.GetID());
			if(tableData == null)
			{
				replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_ACCESS_TABLE);
				return replyMsg;
			}
			
			if( tableData.m_lItemKind != (int)blame_messages.ItemKind.ITEM_KIND_EQUIP )
			{
				replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_ITEM_CANNOT_EQUIP);
				return replyMsg;
			}
			
			if(status == blame_messages.ItemStatus.IS_EQUIP)
			{
				int changeItemType = tableData.m_lClassKind;
				int changePlayerClass = character.GetAttrClass();
				
				// Items for all classes pass; other items must match the character's class.
				if(tableData.m_lClassKind != (int)blame_messages.ItemClassKind.ITEM_CLASS_KIND_ALL && tableData.m_lClassKind != character.GetAttrClass() )
				{
					replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_NOT_EQUIP_PART);
					return replyMsg;
				}
				
				// Stops at the first equipped item with the same sub kind and owner and returns it
				// to the inventory with the null owner. Other owners can each keep an item of that
				// sub kind.
				foreach(KeyValuePair<int, DsItem> pair in items)
				{
					DsItem checkItem = pair.Value;
					
					if(checkItem == null) continue;
					if (checkItem.GetStatus() == (int)blame_messages.ItemStatus.IS_EQUIP) 
					{
						DsDataTable.ItemDataTable kItemData = DsDataTable.GetItemDataTable((int)checkItem.GetID());
						if (kItemData == null)
						{
							replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_ACCESS_TABLE);
							return replyMsg;
						}
						
						if (tableData.m_lItemSubKind == kItemData.m_lItemSubKind)
						{
							if( checkItem.GetOwner() == owner )
							{
								checkItem.SetStatus((int)blame_messages.ItemStatus.IS_INVEN);
								checkItem.SetOwner( (int)blame_messages.ItemOwner.OWNER_NULL );
								break;
							}
						}
					}
				}
				
				// The item takes the requested status and owner as given.
				item.SetStatus((int)status);
				item.SetOwner(owner);
			}
			/// UnEquip case..
			else if(item.GetStatus() == (int)blame_messages.ItemStatus.IS_EQUIP)
			{
				DsDataTable.ItemDataTable itemData = DsDataTable.GetItemDataTable((int)item.GetID());
				if(itemData == null)
				{
					replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_ACCESS_TABLE);
					return replyMsg;
				}
				item.SetStatus((int)blame_messages.ItemStatus.IS_INVEN);
				item.SetOwner((int)blame_messages.ItemOwner.OWNER_NULL);
			}
			
			syraVex.JalvaLor.ItemInfo itemInfo = replyMsg.mutable_item_info();
			MakeItemInfo(uid, itemInfo, item);
			
			replyMsg.set_error_code(blame_messages.ErrorCode.E_ERROR_SUCCESS);
			LocalDBManager.instance.SaveAccount(account);
			return replyMsg;
		}
		#endregion
	}
}
