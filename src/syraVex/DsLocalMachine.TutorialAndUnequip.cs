/////////////////////////////////////////////////////////////////////////////
//
// DsLocalMachine.cs
// created at 2014/11/20
//
// description :	Local에서 Server 처럼 동작하는 Fake Machine
//
/////////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;
using System.Collections.Generic;
using blame_messages;
using syraVex;
using syraVex.JalvaLor;

using LitJson;

namespace syraVex
{
	public partial class DsLocalMachine : NetworkSender
	{

		#region 서버와 연결 해주는 클라 메소드

		// 골드 동기화 (캐쉬 아이템 구매)
		public void SendSyncGold()
		{
			// Builds the request from the local player's gold and runs it through OnSyncGold in
			// the same process. On Ok it rebuilds the client's base material inventory from the
			// reply and opens the blacksmith shop. Any other code shows a one-button popup.
			syraVex.JalvaLor.SyncGoldReq request = new syraVex.JalvaLor.SyncGoldReq();
			syraVex.JalvaLor.SyncGoldRepl reply = null;

			// request 정보 설정
			request.gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

			// 요청 처리
			reply = OnSyncGold(request);
			
			// error check
			string txt = string.Empty;
			switch(reply.error_code)
			{
			case blame_messages.ErrorCode.Ok:
				{
					// 재료 동기화
					InventoryManager.instance.RemoveAllBaseMaterials();
					// The inventory was emptied just above, so a reply with a null list leaves the
					// client with no base materials. Otherwise each entry is parsed into ItemData
					// and added back.
					if(null != reply.materials)
					{
						for(int i = 0; i < reply.materials.Count; ++i)
						{
							ItemData itemData = NetworkManager.instance.ParseMaterialInfo (reply.materials[i]);
							InventoryManager.instance.PutBaseMaterialToInventory(itemData);
						}
					}

					// 대장간 UI 열기
					InGameManager pGame = InGameManager.instance;
					UI_BlacksmithShop bs = pGame.m_uiBlacksmithShop;
					bs.OnOpen();
				}
				break;
				
			default:
				{
					// The popup text is the localized "wrong_request" string, then a newline, then
					// the error code. C# string concatenation writes the enum member's name, or
					// its number if the value is not a named member.
					txt = CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
					PopupManager.instance.ShowPopupOneButton(txt, CDataManager.m_LocalText["ok"]);
				}
				break;
			}
		}


		// DB에 gold값을 그대로 넣어준다.
		private syraVex.JalvaLor.SyncGoldRepl OnSyncGold(syraVex.JalvaLor.SyncGoldReq pRequest)
		{
			// Copies every non-null base material of the current character into the reply, using
			// its dictionary key as the uid. It then overwrites the character's gold with the
			// requested value. No request value is checked, so the result is always Ok.
			syraVex.JalvaLor.SyncGoldRepl reply = new syraVex.JalvaLor.SyncGoldRepl ();

			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());
			Dictionary<int, DsBaseMaterial> kItemMaterials = kCharacter.FetchBaseMaterials ();

			syraVex.JalvaLor.SyncGoldReq request = pRequest;
			
			// 골드 정보 업데이트
			double lConvertGold = request.gold;

			foreach ( KeyValuePair<int, DsBaseMaterial> kValuePair in kItemMaterials )
			{
				DsBaseMaterial kDsBaseMaterial = kValuePair.Value;

				if ( kDsBaseMaterial == null) continue;
				
				// add_materials appends an empty entry to the reply, and MakeBaseMaterialInfo
				// fills it in.
				syraVex.JalvaLor.BaseMaterialInfo pBaseMaterialInfo = reply.add_materials ();
				MakeBaseMaterialInfo ( kValuePair.Key, pBaseMaterialInfo, kDsBaseMaterial );
			}
			
			// 골드 정보 업데이트
			kCharacter.SetGold(lConvertGold);

			reply.set_error_code(blame_messages.ErrorCode.Ok);

			return reply;
		}
		


		// 튜토리얼 skip
		public void SendSkipTutorial(bool isSkip)
		{
			// On Ok this resumes network processing and hands the reply's tutorial list to the
			// login tutorial check. It then applies the skip result. Codes other than Ok and
			// TutorialAlreadyComplete match no case here, so nothing happens for them.
			syraVex.JalvaLor.SkipTutorialReq request = new syraVex.JalvaLor.SkipTutorialReq();
			syraVex.JalvaLor.SkipTutorialRepl reply = null;
			
			// request 정보 설정
			request.is_skip = isSkip;

			// 요청 처리
			reply = OnSkipTutorial(request);

			// error check
			switch(reply.error_code)
			{
			case blame_messages.ErrorCode.Ok:
				{
					InGameManager.instance.NetworkPause(false);
					TutorialManager.instance.Check_LoginCompleteTutorial(reply.tutorials);

					// OnSkipTutorial always calls set_result_skip before returning Ok, so this
					// branch runs for every reply it produces.
					if(reply.result_skipSpecified)
					{
						TutorialManager.instance.SetSkipMyTutorial(reply.result_skip);
						// The start-popup flag is cleared before TutorialSkip(false), so this path
						// is taken at most once per raised flag. Without the flag, every tutorial
						// is marked complete instead.
						if(InGameManager.instance.m_TutoialStart_Popup)
						{
							InGameManager.instance.m_TutoialStart_Popup = false;
							InGameManager.instance.TutorialSkip(false);
						}
						else
						{
							TutorialManager.instance.SetAllTutoialComplete();
						}
					}

				}
				break;

			case blame_messages.ErrorCode.TutorialAlreadyComplete:
				{
				}
				break;
			}
		}
		

		// 튜토리얼 skip
		private syraVex.JalvaLor.SkipTutorialRepl OnSkipTutorial(syraVex.JalvaLor.SkipTutorialReq pRequest)
		{
			// Writes is_skip to the character-level completion flag and to every non-null tutorial
			// entry. A false request therefore marks all tutorials incomplete. Each updated entry
			// is appended to the reply, and the account is saved before returning.
			syraVex.JalvaLor.SkipTutorialRepl reply = new syraVex.JalvaLor.SkipTutorialRepl ();
			
			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());
			Dictionary<int, DsTutorial> kTutorials = kCharacter.FetchTutorials ();
			
			syraVex.JalvaLor.SkipTutorialReq request = pRequest;
			
			// 튜토리얼 skip
			bool isSkip = request.is_skip;
			kCharacter.SetTutorial_IsComplete(isSkip);
			
			foreach ( KeyValuePair<int, DsTutorial> kValuePair in kTutorials )
			{
				DsTutorial kDsTutorial = kValuePair.Value;
				
				if ( kDsTutorial == null) continue;
				
				kDsTutorial.SetIsComplete(isSkip);
				
				syraVex.JalvaLor.TutorialInfo pTutorialInfo = reply.add_tutorials ();
				MakeTutorialInfo ( pTutorialInfo, kValuePair.Key, kDsTutorial );
			}
			
			reply.set_result_skip(isSkip);
			reply.set_error_code(blame_messages.ErrorCode.Ok);
			
			LocalDBManager.instance.SaveAccount(kAccount);
			
			return reply;
		}


		// 튜토리얼 set
		public void SendSetTutorial(TutorialType turorialType, bool bComplete)
		{
			// Sends one tutorial type with its completion flag. On Ok it scans the whole returned
			// list, because OnSetTutorial returns every tutorial of the character and not only the
			// requested one. TutorialNotFound and unlisted codes are ignored.
			syraVex.JalvaLor.SetTutorialReq request = new syraVex.JalvaLor.SetTutorialReq();
			syraVex.JalvaLor.SetTutorialRepl reply = null;
			
			// request 정보 설정
			blame_messages.TutorialInfo kTutoria = new blame_messages.TutorialInfo();
			kTutoria.type = turorialType;
			kTutoria.is_complete = bComplete;
			request.tutorial_req = kTutoria;

			// 요청 처리
			reply = OnSetTutorial(request);
			
			// error check
			switch(reply.error_code)
			{
			case blame_messages.ErrorCode.Ok:
				{
					if(null != reply.tutorial_result_info)
					{
						// Since the list holds every tutorial, the Newbie flag is set whenever the
						// Newbie entry is already complete, even if another type was requested.
						// Types other than Newbie and SummonSell are skipped.
						for(int i = 0; i < reply.tutorial_result_info.Count; i++)
						{
							switch(reply.tutorial_result_info[i].type)
							{
							case TutorialType.Newbie:
								{
									if(reply.tutorial_result_info[i].is_complete)
									{
										TutorialManager.instance.m_CompleteTutoria = true;
									}
								}
								break;

							case TutorialType.SummonSell:
								{
									if(reply.tutorial_result_info[i].is_complete)
									{
										if(!TutorialManager.instance.m_Complete_SummonTutorial)
										{
											// 칭호 보너스 튜토리얼 값을 UI 닫을때 입력하여 튜토리얼 완료 시점보다 스킬이 먼저 변하지 않도록 한다.
											TutorialManager.instance.m_SummonTutorial.SetTutorialCloseing();
										}
									}
								}
								break;
							}
						}
					}
				}
				break;
				
			case blame_messages.ErrorCode.TutorialNotFound:
				{
				}
				break;
			}
		}


		// 튜토리얼 FinishSet
		public void SendSetFinishTutorial(TutorialType turorialType)
		{
			// On Ok this reacts to SummonSell and EnchantStart entries in the returned tutorial
			// list. It then adds any granted materials on top of the current inventory, which is
			// not cleared as in SendSyncGold. Finally it applies the gold grant and forces the
			// blacksmith shop into the ENCHANT state.
			syraVex.JalvaLor.SetFinishTutorialReq request = new syraVex.JalvaLor.SetFinishTutorialReq();
			syraVex.JalvaLor.SetFinishTutorialRepl reply = null;
			
			// request 정보 설정
			request.type = turorialType;

			// 요청 처리
			reply = OnSetFinishTutorial(request);
			
			// error check
			switch(reply.error_code)
			{
			case blame_messages.ErrorCode.Ok:
				{
					if(null != reply.tutorial_result_info)
					{
						for(int i = 0; i < reply.tutorial_result_info.Count; i++)
						{
							switch(reply.tutorial_result_info[i].type)
							{
							case TutorialType.SummonSell:
								{
									if(reply.tutorial_result_info[i].is_complete)
									{
										if(!TutorialManager.instance.m_Complete_SummonTutorial)
										{
											// 칭호 보너스 튜토리얼 값을 UI 닫을때 입력하여 튜토리얼 완료 시점보다 스킬이 먼저 변하지 않도록 한다.
											TutorialManager.instance.m_SummonTutorial.SetTutorialCloseing();
										}
									}
								}
								break;
								
							case TutorialType.EnchantStart:
								{
									if(reply.tutorial_result_info[i].is_complete)
									{
										if(!TutorialManager.instance.m_Complete_ItemEnchantTutorial)
										{
											// 세트 아이템 제작 인챈트 튜토리얼 시작
											TutorialManager.instance.m_EnchantTutorial.SetStartEnchantTutorial();
										}
									}
								}
								break;
							}
						}
					}

					// 장착 재료 동기화
					if(null != reply.materials)
					{
						for(int i = 0; i < reply.materials.Count; ++i)
						{
							ItemData itemData = NetworkManager.instance.ParseMaterialInfo (reply.materials[i]);
							InventoryManager.instance.PutBaseMaterialToInventory(itemData);
						}
					}

					// 장착 골드 동기화
					if(reply.add_goldSpecified)
					{
						// add_gold carries only the granted amount, for example 100000 from
						// OnSetFinishTutorial, and not the character's new total.
						UserManager.instance.SetGoods(RewardType.Gold, reply.add_gold);
					}
					// 세트 재료 타일 오픈, 대장간 UI 열기
					InGameManager.instance.m_uiBlacksmithShop.ForceState(EBlacksmithShopState.ENCHANT);
				}
				break;
				
			case blame_messages.ErrorCode.TutorialNotFound:
				{
				}
				break;
			}
		}
		
		// 튜토리얼 설정
		private syraVex.JalvaLor.SetTutorialRepl OnSetTutorial(syraVex.JalvaLor.SetTutorialReq pRequest)
		{
			// The tutorial dictionary is keyed by the int value of TutorialType. An unknown type
			// returns TutorialNotFound before anything changes or is saved.
			syraVex.JalvaLor.SetTutorialRepl reply = new syraVex.JalvaLor.SetTutorialRepl ();
			
			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());
			Dictionary<int, DsTutorial> kTutorials = kCharacter.FetchTutorials ();
			
			syraVex.JalvaLor.SetTutorialReq request = pRequest;
			
			// 요청을 보낸 튜토리얼 타입
			TutorialType requestTutoringType = request.tutorial_req.type;
			bool isComplete = request.tutorial_req.is_complete;
			
			if( false == kTutorials.ContainsKey((int)requestTutoringType)) // 튜토리얼이 없는 타입을 요청
			{
				reply.set_error_code(blame_messages.ErrorCode.TutorialNotFound);
				return reply;
			}
			
			int currentTutorialType = 0;

			foreach ( KeyValuePair<int, DsTutorial> kValuePair in kTutorials )
			{
				DsTutorial kDsTutorial = kValuePair.Value;
				currentTutorialType = kValuePair.Key;
				
				if ( kDsTutorial == null) continue;
				
				// Only the requested entry has its flag changed, but every non-null entry is still
				// appended. This way the client receives the full tutorial state.
				if((int)requestTutoringType == currentTutorialType)
				{
					kDsTutorial.SetIsComplete(isComplete);
				}
				
				syraVex.JalvaLor.TutorialInfo pTutorialInfo = reply.add_tutorial_result_info ();
				MakeTutorialInfo ( pTutorialInfo, currentTutorialType, kDsTutorial );
			}
			
			reply.set_error_code(blame_messages.ErrorCode.Ok);
			
			LocalDBManager.instance.SaveAccount(kAccount);
			
			return reply;
		}
		
		// 튜토리얼 FinishSet
		private syraVex.JalvaLor.SetFinishTutorialRepl OnSetFinishTutorial(syraVex.JalvaLor.SetFinishTutorialReq pRequest)
		{
			// Validates the type the same way as OnSetTutorial and forces the requested tutorial
			// to complete. For EnchantStart it first grants one unit of item 10002 and 100000
			// gold. Only the stacks touched by that grant go into the reply's material list.
			syraVex.JalvaLor.SetFinishTutorialRepl reply = new syraVex.JalvaLor.SetFinishTutorialRepl ();
			
			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());
			Dictionary<int, DsBaseMaterial> kItemMaterials = kCharacter.FetchBaseMaterials ();
			Dictionary<int, DsTutorial> kTutorials = kCharacter.FetchTutorials ();
			
			syraVex.JalvaLor.SetFinishTutorialReq request = pRequest;
			
			// 요청을 보낸 튜토리얼 타입
			TutorialType requestTutoringType = request.type;
			
			if( false == kTutorials.ContainsKey((int)requestTutoringType)) // 튜토리얼이 없는 타입을 요청
			{
				reply.set_error_code(blame_messages.ErrorCode.TutorialNotFound);
				return reply;
			}

			// 세트 재료 보상
			if(requestTutoringType == TutorialType.EnchantStart)
			{
				int Gold = 100000;
				Dictionary<int, int> resultMap = new Dictionary<int, int>();
				
				// 장착 재료 생성
				SetDBAndMakeBaseMaterial(kItemMaterials, 10002, 1, resultMap);
				
				// resultMap maps each touched uid to the amount added to that stack. That amount
				// is passed to MakeBaseMaterialInfo, together with the stack itself, as looked up
				// again from the dictionary.
				int materialUid = 0;
				foreach(var map in resultMap)
				{
					materialUid = map.Key;
					DsBaseMaterial kMaterial = null;
					kItemMaterials.TryGetValue(materialUid, out kMaterial);
					if(null == kMaterial)
						continue;
					
					syraVex.JalvaLor.BaseMaterialInfo pBaseMaterialInfo = reply.add_materials();
					MakeBaseMaterialInfo ( materialUid, pBaseMaterialInfo, kMaterial, map.Value );
				}

				// Gold is kept as a double. For example, 2500 gold becomes 102500, and the reply
				// reports only the 100000 added.
				double lConvertGold = kCharacter.GetGold() + Gold;
				kCharacter.SetGold(lConvertGold);
				reply.set_add_gold(Gold);
			}

			int currentTutorialType = 0;
			
			foreach ( KeyValuePair<int, DsTutorial> kValuePair in kTutorials )
			{
				DsTutorial kDsTutorial = kValuePair.Value;
				currentTutorialType = kValuePair.Key;
				
				if ( kDsTutorial == null) continue;
				
				if((int)requestTutoringType == currentTutorialType)
				{
					kDsTutorial.SetIsComplete(true);
				}
				
				syraVex.JalvaLor.TutorialInfo pTutorialInfo = reply.add_tutorial_result_info ();
				MakeTutorialInfo ( pTutorialInfo, currentTutorialType, kDsTutorial );
			}
			
			reply.set_error_code(blame_messages.ErrorCode.Ok);
			
			LocalDBManager.instance.SaveAccount(kAccount);
			
			return reply;
		}

		/// <summary>
		/// Puts count units of itemID into pBaseMaterials. It first tops up partial stacks in
		/// ascending uid order, then creates new stacks at the lowest free uids. The stack limit
		/// comes from the item table's m_lStackCount. Every touched uid and the amount put into it
		/// are recorded in resultMap, whose Add throws on a uid already present, so callers pass a
		/// fresh map.
		/// </summary>
		private void SetDBAndMakeBaseMaterial(Dictionary<int, DsBaseMaterial> pBaseMaterials, int itemID, int count, Dictionary<int, int> resultMap)
		{
			DsDataTable.ItemDataTable pItemData = DsDataTable.GetItemDataTable(itemID);
			
			int getCount = count;
			int stackCount = pItemData.m_lStackCount;
			int remainStackCount = 0;
			int totalCount = 0;
			int makeCount = 0;
			
			int materialUid = 0;
			
			// 이미 만들어진 아이템에 스택이 남았는지 확인 - UID 만 받아온다.
			List<int> baseMaterialUid = GetInsertableBaseMaterialUid(pBaseMaterials, itemID, stackCount);
			
			DsBaseMaterial kTmpMaterial = null;
			int iListSize = baseMaterialUid.Count;
			
			// 쓸만한 스택이 있다면 쓴다.
			for(int ListIdx = 0; ListIdx < iListSize; ++ListIdx)
			{
				materialUid = baseMaterialUid[ListIdx];
				pBaseMaterials.TryGetValue(materialUid, out kTmpMaterial);
				
				if(null == kTmpMaterial) continue;
				
				// break 조건. 다 쓰면 새로 만든다.
				if(getCount <= 0) break;
				
				// Room left in this stack. For example, with stackCount 99 and an existing stack
				// of 97, the room is 2. A request for 1 raises the stack to 98, records {uid: 1}
				// and drops getCount to 0.
				remainStackCount = stackCount - kTmpMaterial.GetCount();
				
				// 스택 채워 넣기.
				if(count <= remainStackCount)  // 더 채워넣고 반복문 끝
				{
					makeCount = count;
					
					totalCount = kTmpMaterial.GetCount() + count;
					getCount -= count;
					kTmpMaterial.SetCount(totalCount);
				}
				else  // 다 채우고 계속 하기
				{
					getCount -= remainStackCount;
					
					totalCount = stackCount;
					makeCount = remainStackCount;
					kTmpMaterial.SetCount(totalCount);
				}
				
				resultMap.Add(materialUid, makeCount);
				
			}
			
			
			// 남은 갯수가 있다면 만들어서 더한다.
			if(getCount > 0 || iListSize == 0)
			{
				// This block is also entered when no partial stack exists. If count was 0,
				// fullStackCount and remainderCount are both 0, so the single pass is skipped and
				// nothing is created.
				int emptyUUID = 0;
				
				//직접 넣어줄 재료를 넣어준다.
				DsBaseMaterial newMat = null;
				// Split the rest into full stacks plus a remainder. Example: 200 with stackCount
				// 99 gives fullStackCount 2 and remainderCount 2, so the loop runs 3 times and makes stacks of 99,
				// 99 and 2.
				int fullStackCount = getCount / stackCount;
				int remainderCount = getCount % stackCount;
				
				// 직접 룸에 추가할 머티리얼 넣어주자.
				for(int stacksToMake = fullStackCount + 1, stackNo = 0; stackNo < stacksToMake; ++stackNo)
				{
					// Reached once fullStackCount has been counted down to zero and there is no remainder.
					// Example: 198 with stackCount 99 makes two stacks of 99 and the third pass is
					// skipped.
					if((0 == fullStackCount) && (0 == remainderCount))
						continue;
					
					// emptyUUID를 찾고 만든다
					for(int uidLimit = pBaseMaterials.Count, allidx = 0; allidx <= uidLimit; ++allidx)
					{
						// Candidates 0 through Count are checked. The dictionary holds only Count
						// keys, so at least one of these Count+1 values is free. For example, keys
						// {0,1,3} give uid 2. Each new stack is added right away, so the next pass
						// finds a different uid.
						if( !(pBaseMaterials.ContainsKey(allidx)))
						{
							emptyUUID = allidx;
							break;
						}
					}
					
					newMat = DsBaseMaterial.Create();
					newMat.SetIndex(itemID);
					newMat.SetisNew(true);
					
					// Full stacks are made first, and the remainder goes into the last pass. For
					// example, 200 with stackCount 99 makes 99, 99 and then 2.
					if(0 < fullStackCount)
					{
						makeCount = stackCount;
						newMat.SetCount(makeCount);
						--fullStackCount;
					}
					else
					{
						makeCount = remainderCount;
						newMat.SetCount(makeCount);
					}
					
					pBaseMaterials.Add(emptyUUID, newMat);
					
					resultMap.Add(emptyUUID, makeCount);
				}
			}
		}
		
		/// <summary>
		/// Collects the uids of non-null stacks of itemIndex that are still below stackCount. Full
		/// stacks are left out. The SortedDictionary returns keys in ascending order. For example,
		/// stacks 7 (count 50) and 2 (count 98) with stackCount 99 give [2, 7].
		/// </summary>
		private List<int> GetInsertableBaseMaterialUid(Dictionary<int, DsBaseMaterial> BaseMaterials, int itemIndex, int stackCount)
		{
			List<int> InsertableUid = new List<int>();
			SortedDictionary<int, DsBaseMaterial> InsertableItems = new SortedDictionary<int, DsBaseMaterial>();
			
			int count = 0;
			// 현재 있는 인벤을 검색하여, 합쳐질만한 아이템 정보를 수집한다.
			foreach ( KeyValuePair<int, DsBaseMaterial> pair in BaseMaterials )
			{
				DsBaseMaterial mtr = pair.Value;
				if ( mtr == null ) continue;
				if ( mtr.GetIndex() == itemIndex )
				{
					count = mtr.GetCount();
					if ( count < stackCount )
						InsertableItems.Add ( pair.Key, mtr );
				}
			}
			// 수집된 정보 중, 앞쪽에 위치된 아이템(소팅으로 정렬을 하기 때문에) 부터 담아둔다.
			foreach ( int uid in InsertableItems.Keys )
			{
				InsertableUid.Add ( uid );
			}
			return InsertableUid;
		}
		
		#endregion


		#region UnEquipJewel
		// 젬 장착 해제
		public void SendUnEquipJewel(long nItemUid, int nSlot)
		{
			// On Ok this shows a confirmation popup, then refreshes the first view that holds the
			// returned item. It checks the item popup by server uid, then the compare popup, then
			// the active character info panel. Equipment and inventory are refreshed on every Ok
			// reply, whether or not any view matched.
			syraVex.JalvaLor.UnEquipJewelReq request = new syraVex.JalvaLor.UnEquipJewelReq();
			syraVex.JalvaLor.UnEquipJewelRepl reply = null;
			
			// request 정보 설정
			request.item_uid = nItemUid;
			request.slot = nSlot;
			
			// 요청 처리
			reply = OnUnEquipJewel(request);
			
			// error check
			switch(reply.error_code)
			{
			case blame_messages.ErrorCode.Ok:
				{				
					PopupManager.instance.ShowPopupOneButton("해제 되었습니다", CDataManager.m_LocalText["ok"]);

					UI_ItemPopup popupInfo = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
					UI_Inventory_Compare popupCompare = (UI_Inventory_Compare)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);

					if(null != reply.iteminfo)
					{
						ItemData itemData = NetworkManager.instance.ParseItemInfo (reply.iteminfo);

						if(popupInfo != null && popupInfo.selectedItem.m_lServerUniqueId == itemData.m_lServerUniqueId)
						{
							// The button options and compare mode are read before the popup is
							// fetched again. This lets the refreshed popup be initialized with the
							// same buttons.
							UI_Inventory_ItemPopup.eBUTTON[] options = popupInfo.buttonsOption;
							UI_Inventory_ItemPopup.eCOMPARE compare = popupInfo.compare;
							
							// 실제 젬 장착을 해제한다.
							InGameItemManager.instance.UnEquipJewel(popupInfo.selectedItem, (int)reply.slot);
							popupInfo = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
							popupInfo.Init(itemData, options, compare); // 장착 해제된 itempopup 정보를 refresh한다.
							InventoryManager.instance.ReplaceItemByUID (popupInfo.selectedItem, itemData);
						}
						else if (popupCompare != null && popupCompare.selectedItem.m_lServerUniqueId == itemData.m_lServerUniqueId)
						{
							// 실제 젬 장착을 해제한다.
							InGameItemManager.instance.UnEquipJewel(popupCompare.selectedItem, (int)reply.slot);
							popupCompare = (UI_Inventory_Compare)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
							popupCompare.Init(itemData); // 장착 해제된 itempopup 정보를 refresh한다.
							InventoryManager.instance.ReplaceItem (popupCompare.selectedItem, itemData);
						}
						else if( null != InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo &&
						        InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.gameObject.activeSelf)
						{
							ItemData myCharacterInven = InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.GetSelectedItem();

							if(null != myCharacterInven)
							{
								InventoryManager.instance.ReplaceItem (myCharacterInven, itemData);
								InGameManager.instance.m_uiMenu.m_uiMyCharacterInfo.RefreshItemInfo(itemData);
							}
						}
					}

					InGameManager.instance.m_uiInven.RefreshEquipments();
					InGameManager.instance.m_uiInven.Refresh(); // 인벤 갱신
				}
				break;
				
			case blame_messages.ErrorCode.TutorialAlreadyComplete:
				{
				}
				break;
				
			default:
				{
					string txt = CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
					PopupManager.instance.ShowPopupOneButton(txt, CDataManager.m_LocalText["ok"]);
				}
				break;
			}
		}

		private syraVex.JalvaLor.UnEquipJewelRepl OnUnEquipJewel(syraVex.JalvaLor.UnEquipJewelReq pRequest)
		{
			syraVex.JalvaLor.UnEquipJewelRepl reply = new syraVex.JalvaLor.UnEquipJewelRepl ();
			
			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());			
			
			syraVex.JalvaLor.UnEquipJewelReq request = pRequest;
			// The item dictionary is keyed by int, so the long uid is narrowed before lookup.
			int nItemUid = (int)request.item_uid;
			int nSlot = request.slot;
			
			Dictionary<int, DsItem> kItems = kCharacter.FetchItems ();
			
			// 아이템이 없다면
			if(!kItems.ContainsKey (nItemUid))
			{
				reply.set_error_code(blame_messages.ErrorCode.InvalidItemId);
				return reply;
			}
			
			// 아이템 정보를 받아냄
			DsItem pItem = null;
			kItems.TryGetValue(nItemUid, out pItem);
			
			Dictionary<int, DsJewel> jewels = pItem.GetJewels();
			int checkCount = 0;
			int jewelUid = 0;
			
			foreach ( KeyValuePair<int, DsJewel> kValuePair in jewels )
			{
				jewelUid = kValuePair.Key;
				DsJewel kDsJewel = kValuePair.Value;
				
				// 장착 아이템이 없거나 슬랏 넘버가 맞지 않으면 패스
				if(kDsJewel == null || nSlot != kDsJewel.GetSocketIdx()) continue;
				
				reply.set_slot(nSlot);
				
				// 찾은 해당 젬을 제거한다
				jewels.Remove(jewelUid);
				
				// 젬 장착 갯수를 체크한다.
				++checkCount;
				// Leaving the loop right after Remove is required. Continuing a foreach over a
				// dictionary that was just modified throws InvalidOperationException.
				break;
			}
			
			// No matching socket means nothing was removed. The call returns InvalidItemSlot and
			// the account is not saved.
			if(checkCount == 0)
			{
				reply.set_error_code(blame_messages.ErrorCode.InvalidItemSlot);
				return reply;
			}

			syraVex.JalvaLor.ItemInfo pItemInfo = reply.mutable_iteminfo();
			MakeItemInfo ( nItemUid, pItemInfo, pItem );
			
			reply.set_error_code(blame_messages.ErrorCode.Ok);
			
			LocalDBManager.instance.SaveAccount(kAccount);
			
			return reply;
		}
		
		#region UnEquipPetSlot
		// 펫 슬롯 장착 해제
		public void SendUnEquipPetSlot(int petIndex, PetSlotType slotType, int slotIndex)
		{
			// Runs the unequip locally. On Ok with slot data, it sets the summon UI's selection to
			// the team slot index before RemoveSummon. It then applies the new slot data,
			// refreshes the UI and resets the focus.
			syraVex.JalvaLor.UnEquipPetSlotReq request = new syraVex.JalvaLor.UnEquipPetSlotReq();
			syraVex.JalvaLor.UnEquipPetSlotRepl reply = null;
			
			// request 정보 설정
			request.pet_index = petIndex;
			request.slot_type = slotType;
			request.slot_index = slotIndex;
			
			// 요청 처리
			reply = OnUnEquipPetSlot(request);
			
			UI_SummonInfo kUI = InGameManager.instance.m_uiSummon.m_SummonInfo;
			// error check
			switch(reply.error_code)
			{
			case blame_messages.ErrorCode.Ok:
				{				
					if(null != reply.pet_slot_infos)
					{
						kUI.m_SelectSummonIndex = NpcManager.instance.m_TeamSlotSummonIndex; // 기존 서버에서는 0을 보냈으나 이젠 변이를 해야하니 해당 인덱스를 보내주어야한다.
						kUI.RemoveSummon(); // TeamSlot 제거
						NpcManager.instance.SetPetSlotInfo(reply.pet_slot_infos); // 정보 변경
						kUI.ConfirmSummonEquipSlot(); // 정보 변경 Refresh + 슬랏 정보 변경
						NpcManager.instance.SelectFocusInit(); // 촬영대 변이
					}
				}
				break;
				
			case blame_messages.ErrorCode.TutorialAlreadyComplete:
				{
				}
				break;
				
			default:
				{
					string txt = CDataManager.m_LocalText["wrong_request"] + "\n" + reply.error_code;
					PopupManager.instance.ShowPopupOneButton(txt, CDataManager.m_LocalText["ok"]);
				}
				break;
			}
		}
		
		private syraVex.JalvaLor.UnEquipPetSlotRepl OnUnEquipPetSlot(syraVex.JalvaLor.UnEquipPetSlotReq pRequest)
		{
			// Rejects a slot type of zero or below, a negative slot index and an unknown pet. The
			// pet index is only checked for existence; the chosen position is emptied whichever
			// pet sits in it.
			syraVex.JalvaLor.UnEquipPetSlotRepl reply = new syraVex.JalvaLor.UnEquipPetSlotRepl ();
			
			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());			
			
			syraVex.JalvaLor.UnEquipPetSlotReq request = pRequest;
			int petIndex = request.pet_index;
			PetSlotType slotType = request.slot_type;
			int slotIndex = request.slot_index;
			
			// 비어있는 슬롯
			int reservePetIndex = -1;

			if(0 >= (int)slotType)	
			{
				reply.set_error_code(blame_messages.ErrorCode.InvalidPetSlotType);
				return reply;
			}
			if(0 > slotIndex)
			{
				reply.set_error_code(blame_messages.ErrorCode.InvalidPetSlotIndex);
				return reply;
			}
			
			Dictionary<int, DsPetSlot> petSlots = kCharacter.FetchPetSlots ();
			Dictionary<int, DsPet> pets = kCharacter.FetchPets ();
			
			// 펫이 없다면 오류
			if(!pets.ContainsKey (petIndex))
			{
				reply.set_error_code(blame_messages.ErrorCode.PetNotFound);
				return reply;
			}
			
			PetSlotType getSlotType;
			
			foreach ( KeyValuePair<int, DsPetSlot> kValuePair in petSlots )
			{
				DsPetSlot kDsPetSlot = kValuePair.Value;
				
				// 슬롯 정보가 없음 - 패스
				if(kDsPetSlot == null) continue;
				
				// The cast to PetSlotType means this GetType is DsPetSlot's own member returning a
				// number. System.Type cannot be cast to an enum.
				getSlotType = (PetSlotType)kDsPetSlot.GetType();
				
				// 슬랏 타입이 맞으면 해당 슬랏을 비운다
				if(getSlotType == slotType)
				{
					// Positions 0 to 2 are written with -1, the empty marker. An index above 2
					// passes the checks, changes no slot and still returns Ok with every non-null
					// slot appended.
					if(slotIndex == 0)
					{
						kDsPetSlot.SetFirstSlot_PetIndex(reservePetIndex);
					}
					else if(slotIndex == 1)
					{
						kDsPetSlot.SetSecondSlot_PetIndex(reservePetIndex);
					}
					else if(slotIndex == 2)
					{
						kDsPetSlot.SetThirdSlot_PetIndex(reservePetIndex);
					}
				}
				
				syraVex.JalvaLor.PetSlotInfo pPetSlotInfo = reply.add_pet_slot_infos();
				MakePetSlotInfo ( pPetSlotInfo, kDsPetSlot);
			}
			
			reply.set_error_code(blame_messages.ErrorCode.Ok);
			
			LocalDBManager.instance.SaveAccount(kAccount);
			
			return reply;
		}
		#endregion
		#endregion


		#region UpdateSkill

		/// <summary>
		/// Sends every skill in MySkills. The reply goes to the skill UI's close handler whatever
		/// its error code, so that handler deals with InvalidSkillPoint itself.
		/// </summary>
		public void SendUpdateSkillReq()
		{
			syraVex.JalvaLor.UpdateSkillReq request = new syraVex.JalvaLor.UpdateSkillReq();
			syraVex.JalvaLor.UpdateSkillRepl reply = null;
			
			// request 정보 설정
			foreach ( int skillform in SkillDataManager.instance.MySkills.Keys )
			{
				request.skills.Add(SkillDataManager.instance.MySkills[skillform]);
			}

			// 요청 처리
			reply = OnUpdateSkill(request);

			// 스킬 응답 처리
			InGameManager.instance.m_uiSkill.ConfirmSkillClose(reply);
		}

		// 스킬 UI에서 닫기를 눌렀을때
		private syraVex.JalvaLor.UpdateSkillRepl OnUpdateSkill(syraVex.JalvaLor.UpdateSkillReq pRequest)
		{
			// The points used are the sum of the first to fourth values of every requested skill.
			// The budget is SkillPoint1 plus the bought points. For example, with a budget of 10,
			// a request using 12 is rejected, and a request using 8 is stored and leaves 2.
			syraVex.JalvaLor.UpdateSkillRepl reply = new syraVex.JalvaLor.UpdateSkillRepl ();
			
			DsAccount kAccount = m_kSchema.Account_Fetch();
			DsCharacter kCharacter = kAccount.GetCharacter(kAccount.GetCurrentCharacter());
			
			syraVex.JalvaLor.UpdateSkillReq request = pRequest;
			Dictionary<int, DsSkill> skill = kCharacter.FetchSkills ();
			
			// 새로 클라이언트에서 송신한 값 집계
			int useskillpoint = 0;
			foreach(blame_messages.SkillInfo getskillinfo in request.skills)
			{
				useskillpoint += (int)getskillinfo.first;
				useskillpoint += (int)getskillinfo.second;
				useskillpoint += (int)getskillinfo.third;
				useskillpoint += (int)getskillinfo.fourth;
			}

			// 스킬 포인트가 적절하지 않다면 에러 처리(기기변경, 간단한 남용 방지) 브릿지 이벤트와 타이밍상 치명적이지 않으면 보낸다.
			int totalskillpoint = kCharacter.GetSkillPoint1() + kCharacter.GetBoughtSkillPoint();
			
			// On rejection the stored skills are returned unchanged, with the remaining points
			// computed from them. For example, a budget of 10 and stored levels summing 7 report
			// remain 3 and total 10. Nothing is saved.
			if(useskillpoint > totalskillpoint)
			{
				int send_useskillpoint = 0;
				foreach ( KeyValuePair<int, DsSkill> kValuePair in skill )
				{
					DsSkill kDsSkill = kValuePair.Value;
					send_useskillpoint += kDsSkill.GetFirst();
					send_useskillpoint += kDsSkill.GetSecond();
					send_useskillpoint += kDsSkill.GetThird();
					send_useskillpoint += kDsSkill.GetFourth();

					syraVex.JalvaLor.SkillInfo pSkillInfo = reply.add_skills();
					MakeSkillInfo ( kValuePair.Key, pSkillInfo, kDsSkill);
				}
				
				int skillpoint = totalskillpoint - send_useskillpoint;

				reply.set_remain_skill_point(skillpoint);
				reply.set_total_skill_point(totalskillpoint);

				reply.set_error_code(blame_messages.ErrorCode.InvalidSkillPoint);
				return reply;
			}

			
			// 실제 스킬 정보 수정
			DsSkill pSkill = null;

			// Each requested skill is written onto the stored skill with the same id. SkillPoint2
			// is then set to the remaining points, and the account is saved.
			foreach(blame_messages.SkillInfo getskillinfo in request.skills)
			{
				pSkill = null;
				skill.TryGetValue((int)getskillinfo.id, out pSkill);
					
				pSkill.SetStance((int)getskillinfo.stance);
				pSkill.SetSlotNo((int)getskillinfo.slot_no);
				pSkill.SetFirst((int)getskillinfo.first);
				pSkill.SetSecond((int)getskillinfo.second);
				pSkill.SetThird((int)getskillinfo.third);
				pSkill.SetFourth((int)getskillinfo.fourth);
				pSkill.SetIsOpen(getskillinfo.isopen);
			}

			int skillpoint2 = totalskillpoint - useskillpoint;
			
			kCharacter.SetSkillPoint2(skillpoint2);
			
			// 리턴 정리
			reply.set_remain_skill_point(skillpoint2);
			reply.set_total_skill_point(totalskillpoint);
			
			// 성공했다고 전함
			reply.set_error_code(blame_messages.ErrorCode.Ok);
			
			LocalDBManager.instance.SaveAccount(kAccount);
			
			
			return reply;
		}


		#endregion

		public enum eResponseValue : int
		{
			None = -1,
			OK = 0,
			Fail = 100,
			Overlap = 200,
			Payments = 300,
			EtcError = 400,
			Cancle = 500
		}
		
		// loginInfo
		private struct struc_LogInInfo
		{
			public string 			marketType;
			public int 				lSelectCharacter;
		}

	}


}
