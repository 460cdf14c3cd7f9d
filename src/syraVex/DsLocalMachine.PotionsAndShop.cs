/*
 * Handles potion and shop requests locally and synchronously. Each Send method builds a request,
 * passes it straight to an On handler in this class, and then applies the reply's error code to
 * the player, NPC and UI managers. The potion handlers read and change the current character's
 * potions from m_kSchema's account, and call SaveAccount only on their OK path.
 * SendPurchaseShopItemReq hands receipt fields to OnPurchaseShopItem, then applies a successful
 * reply to stats, potions, skill points, pets, currency, mailbox flags and any open shop screens.
 */
using System.Collections.Generic;
using blame_messages;

namespace syraVex
{
	public partial class DsLocalMachine : NetworkSender
	{
				/// <summary>
				/// Finishes a potion cooldown. On OK the player's total for the potion code becomes
				/// the returned count. On DOES_NOT_FINISH_TIME the returned info goes back to the
				/// cooldown timer. Any other code shows the localized "wrong_request" text with the
				/// code.
				/// </summary>
				public void SendFinishPotionReq( PotionData kPotionData )
				{			
					syraVex.JalvaLor.FinishPotionReq req = new syraVex.JalvaLor.FinishPotionReq();
					syraVex.JalvaLor.FinishPotionRepl resp = null;

					var kMainManager			= MainManager.instance;
					PotionCoolDownTimer kTimer	= kMainManager.PotionCoolDownTimer;

					// OnFinishPotion reads code, start time and elapsed time from req.potion_info,
					// so the timer must fill the request before the handler runs.
					kTimer.SendPotionCoolDownData( req, kPotionData );

					resp = OnFinishPotion( req );

					// For UNKNOWN_POTION_CODE the handler never fills this field, but that code
					// reaches the default branch, which does not use poInfo.
					PotionInfo poInfo = resp.potion;

					switch( resp.error_code )
					{
					case ErrorCode.OK:
						PlayerManager.instance.SetTotalPotion( (int)poInfo.code, (uint)poInfo.count );
						break;
					case ErrorCode.DOES_NOT_FINISH_TIME:
						// OnFinishPotion zeroes the times before its check, so this info carries
						// start and elapsed times of 0.
						MainManager.instance.PotionCoolDownTimer.ValidPotionInfo( poInfo );
						break;
					default:
						string localMsg = string.Concat( CDataManager.m_LocalText[ "wrong_request" ], "\n", resp.error_code );
						
						PopupManager.instance.ShowPopupOneButton( localMsg, CDataManager.m_LocalText[ "ok" ], null, false );
						break;
					}
				}

				/// <summary>
				/// Spends one potion of the requested code. It stores the request's start and
				/// elapsed times on the potion and returns the updated info. For example, a count
				/// of 3 becomes 2.
				/// </summary>
				private syraVex.JalvaLor.UsePotionRepl OnUsePotion( syraVex.JalvaLor.UsePotionReq pRequest )
				{
					syraVex.JalvaLor.UsePotionRepl resp = new syraVex.JalvaLor.UsePotionRepl();
					
					DsAccount account = m_kSchema.Account_Fetch();
					DsCharacter character = account.GetCharacter( account.GetCurrentCharacter() );
					
					syraVex.JalvaLor.UsePotionReq req = pRequest;
					int iPotionCode = (int)req.potion_info.code;
					Dictionary<int, DsPotion> dicPotions = character.FetchPotions();
					// An unknown code returns before any potion change or account save.
					if( false == dicPotions.ContainsKey( iPotionCode ) )
					{
						resp.set_error_code( ErrorCode.UNKNOWN_POTION_CODE );
						return resp;
					}
					
					DsPotion potion = null;
					// The ContainsKey check above guarantees this lookup succeeds, so potion is
					// not null here.
					dicPotions.TryGetValue( iPotionCode, out potion );
					
					// A count of 0 or less is rejected and the count is left unchanged.
					if( potion.GetCount() < 1 )
					{
						resp.set_error_code( ErrorCode.NOT_ENOUGH_POTION );
						return resp;
					}
					
					int iModifiedCount = potion.GetCount() - 1;
					potion.SetCount( iModifiedCount );
					potion.SetStartTime( (int)req.potion_info.start_time );
					potion.SetElapsedTime( (int)req.potion_info.elapsed_time );
					
					syraVex.JalvaLor.PotionInfo info = resp.mutable_potion();
					
					// Filled after the update, so the reply shows the decremented count and the
					// new times.
					MakePotionInfo( iPotionCode, info, potion );
					
					resp.set_error_code( ErrorCode.OK );
					// Persisting happens only here, after every check has passed.
					LocalDBManager.instance.SaveAccount( account );
					
					return resp;
				}

				/// <summary>
				/// Resets the requested potion's start and elapsed times to 0 and returns its info.
				/// It accepts the finish only if the request's own times were already both zero.
				/// </summary>
				private syraVex.JalvaLor.FinishPotionRepl OnFinishPotion( syraVex.JalvaLor.FinishPotionReq pRequest )
				{
					syraVex.JalvaLor.FinishPotionRepl resp = new syraVex.JalvaLor.FinishPotionRepl();
					
					DsAccount account = m_kSchema.Account_Fetch();
					DsCharacter character = account.GetCharacter( account.GetCurrentCharacter() );
					
					syraVex.JalvaLor.FinishPotionReq req = pRequest;
					PotionInfo reqPotion = req.potion_info;
					
					int potion_code = (int)reqPotion.code;
					int iStartTime = (int)reqPotion.start_time;
					int elapsedTime = (int)reqPotion.elapsed_time;
					
					Dictionary<int, DsPotion> dicPotions = character.FetchPotions();
					if( false == dicPotions.ContainsKey( potion_code ) )
					{
						resp.set_error_code( ErrorCode.UNKNOWN_POTION_CODE );
						return resp;
					}
					
					DsPotion potion = null;
					dicPotions.TryGetValue( potion_code, out potion );
					
					// This reset comes before the time check below, so both the OK reply and the
					// DOES_NOT_FINISH_TIME reply report zero times.
					potion.SetStartTime( 0 );
					potion.SetElapsedTime( 0 );
					
					syraVex.JalvaLor.PotionInfo info = resp.mutable_potion();
					MakePotionInfo( potion_code, info, potion );
					
					// For example, start 0 with elapsed 5 returns DOES_NOT_FINISH_TIME without
					// calling SaveAccount.
					if( 0 != iStartTime || 0 != elapsedTime )
					{
						resp.set_error_code( ErrorCode.DOES_NOT_FINISH_TIME );
						return resp;
					}
					
					resp.set_error_code( ErrorCode.OK );
					LocalDBManager.instance.SaveAccount( account );
					
					return resp;
				}

				/// <summary>
				/// Copies market, shop index and receipt fields into the request. It stores
				/// _m_ResponseValue (default -1) in the m_ResponseValue field, then runs
				/// OnPurchaseShopItem. Error popups are skipped while UI_Shop.IsSilence is true.
				/// </summary>
				public void SendPurchaseShopItemReq( string marketType, long shopIndex, string gl_productID, string gl_productTocken , string os_xid, string os_signData, string os_pID,  int _m_ResponseValue = -1 )
				{		
					syraVex.JalvaLor.PurchaseShopItemReq req = new syraVex.JalvaLor.PurchaseShopItemReq();
					syraVex.JalvaLor.PurchaseShopItemRepl resp = null;
					
					req.market_type = marketType;
					req.shopindex = shopIndex;
					req.p_id = gl_productID;
					req.p_tocken = gl_productTocken;
					req.os_txid = os_xid;
					req.os_signdata = os_signData;
					req.os_product = os_pID;
					m_ResponseValue = _m_ResponseValue;
					
					resp = OnPurchaseShopItem( req );				// Client
					
					// Set before the switch, so the shop leaves its purchasing state for every
					// result, failures included.
					UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.COMPLETE;
					
					switch( resp.error_code )
					{
					case ErrorCode.ALREADY_POSSESSION_SKILL:
					{
						string localMsg = CDataManager.m_LocalText["shop_purchased_use"];
						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( localMsg,	null ); }
					}
						break;
					case ErrorCode.SHOP_PURCHASED_ITEM_WITH_LIMIT:
					{
						string localMsg = CDataManager.m_LocalText["shop_purchased_limit"];
						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( localMsg,	null ); }
					}
					break;
					case ErrorCode.SHOP_PURCHASED_SAME_ITEM:
					{												
						string localMsg = CDataManager.m_LocalText["shop_purchased_same"];
						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( localMsg,	null ); }
					}
					break;
						
					case ErrorCode.SHOP_PURCHASED_DUPLICATE:
						// Duplicate and failed purchases both consume the store product identified
						// by UI_Shop's PurchaseInfo.productId.
						SOLVITIX.IAPMgr.Instance.ConsumeProduct( UI_Shop.Instance.PurchaseInfo.productId, null, null );
						if(!UI_Shop.IsSilence){UI_Menu.ShowPopupOK( CDataManager.m_LocalText[ "wrong_receipt" ], null ); }
						break;
					case ErrorCode.SHOP_PURCHASED_FAILED:						
						SOLVITIX.IAPMgr.Instance.ConsumeProduct( UI_Shop.Instance.PurchaseInfo.productId, null, null );

						// After a failure, any open shop, purchase or free-potion screen is
						// refreshed with true.
						if(InGameManager.instance.m_uiShop.gameObject.activeSelf)
							InGameManager.instance.m_uiShop.ApplyValue( true );

						if(InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
							InGameManager.instance.m_uiPurchasePopup.ApplyValue( true );

						if(InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
							InGameManager.instance.m_uiFreePotionPopup.ApplyValue( true );

						break;
					case ErrorCode.SHOP_PURCHASED_NOT_ENOUGH_COIN:

						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( CDataManager.m_LocalText["not_enough_coin"],null ); }
						break;
					case ErrorCode.OK:
						if( 0 < resp.p_stats.Count )
						{
							// Stores the purchased stats, then resets each purchased stat code's
							// shop add value to 0.
							PlayerManager.instance.SetMyShop( resp.p_stats, 0 );
							
							for( int ii = 0; ii < resp.p_stats.Count; ++ii )
							{
								PlayerManager.instance.SetAdd_ShopStatValue( (int)resp.p_stats[ii].code, 0 );
							}
						}

						if( 0 < resp.p_potion.Count )
						{
							for( int ii = 0; ii < resp.p_potion.Count; ++ii )
							{
								PlayerManager.instance.SetTotalPotion( (int)resp.p_potion[ ii ].code, (uint)resp.p_potion[ ii ].count );

								// Only HEAL, ATTACK and GAME_SPEED refresh their potion button;
								// other codes only get their total updated.
								switch( resp.p_potion[ ii ].code )
								{
								case (long)PotionData.ePOTION_KIND.HEAL:
								{	
									InGameManager.instance.m_uiPotionButtons.Refresh( PotionData.ePOTION_KIND.HEAL );													
								}
									break;							
								case (long)PotionData.ePOTION_KIND.ATTACK:
								{								
									InGameManager.instance.m_uiPotionButtons.Refresh( PotionData.ePOTION_KIND.ATTACK );								
								}
									break;
								case (long)PotionData.ePOTION_KIND.GAME_SPEED:
								{													
									InGameManager.instance.m_uiPotionButtons.Refresh( PotionData.ePOTION_KIND.GAME_SPEED );									
								}
									break;							
								}
							}							
						}

						// Both skill point values change only when the reply marks p_skillpoint as
						// present.
						if( resp.p_skillpointSpecified )
						{
							PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint = (resp.p_skillpoint);
							PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MyTotalSkillPoint = (int)(resp.total_skillpoint);
						}

						if( resp.p_petcodeSpecified )
						{
							// For a pet already acquired, the list count rises by one and the
							// property count by petCount. For example, a property count of 2 with
							// petCount 3 becomes 5.
							if( NpcManager.instance.m_PlayerSummonList[
							    resp.p_petcode]
							    .Acquire  == true ) {
								
								NpcManager.instance.m_PlayerSummonList[resp.p_petcode].nCount++;
								NpcManager.instance.m_PlayerSummonList[resp.p_petcode].isAcquire
									= NpcManager.instance.m_PlayerSummonProp[resp.p_petcode].Summon_Check_isAcquire  	= true;
								
								InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
								
								NpcManager.instance.m_PlayerSummonProp[resp.p_petcode].Summon_nCount	+= resp.petCount;
							}
							else {
								// On first acquisition both acquire flags are set, both counts
								// become petCount, and the summon info entry's acquire-off graphic
								// is switched off.
								NpcManager.instance.m_PlayerSummonList[resp.p_petcode].Acquire	
									= NpcManager.instance.m_PlayerSummonProp[resp.p_petcode].Summon_Check_Acquire 		= true;
								
								NpcManager.instance.m_PlayerSummonList[resp.p_petcode].isAcquire
									= NpcManager.instance.m_PlayerSummonProp[resp.p_petcode].Summon_Check_isAcquire 	= true;
								
								NpcManager.instance.m_PlayerSummonList[resp.p_petcode].nCount
									= NpcManager.instance.m_PlayerSummonProp[resp.p_petcode].Summon_nCount
									= resp.petCount;

								UI_SummonInfo SummonInfoUI = InGameManager.instance.m_uiSummon.m_SummonInfo;

								SummonInfoUI.contents[ resp.p_petcode ].SetActiveAcquire( SummonInfoUI.contents[resp.p_petcode].m_spSummonBackAcquireOff.gameObject, false );
																
								InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
							}
							
							InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[resp.p_petcode]);

							// Summon data is saved after either branch.
							LocalDBManager.instance.SaveSummon();
						}

						FixedPriceManager.Instance.RegistShopPurchasedList( resp.flat_rate_info );
						
						// Defaults to true; when the reply carries a receipt validation flag, that
						// value is passed to the open screens' ApplyValue instead.
						bool bAppMenu = true;
						if( resp.is_receipt_validateSpecified )
						{
							bAppMenu = resp.is_receipt_validate;
						}
						
						if( resp.max_coinSpecified )
						{
							PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_MaxGainCoin = resp.max_coin;
						}
						
						// Passes the reply's remaining cash and coin totals to UserManager under
						// R_CASH and R_CASH_PAID.
						UserManager.instance.InsertGoods( RewardType.R_CASH, resp.total_remain_cash );
						UserManager.instance.InsertGoods( RewardType.R_CASH_PAID, resp.total_remain_coin );
						
						if( InGameManager.instance.m_uiShop.gameObject.activeSelf )
							InGameManager.instance.m_uiShop.ApplyValue( bAppMenu );
						
						if( InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf )
							InGameManager.instance.m_uiPurchasePopup.ApplyValue( bAppMenu );

						if( InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf )
							InGameManager.instance.m_uiFreePotionPopup.ApplyValue( bAppMenu );

						// Only tab flags present in the reply are overwritten; the others keep
						// their earlier values before the mail mark is recomputed.
						if( resp.mailbox_tap_new_0Specified )InGameManager.instance.m_MailBoxTapNew[0] = resp.mailbox_tap_new_0;
						if( resp.mailbox_tap_new_1Specified )InGameManager.instance.m_MailBoxTapNew[1] = resp.mailbox_tap_new_1;
						if( resp.mailbox_tap_new_2Specified )InGameManager.instance.m_MailBoxTapNew[2] = resp.mailbox_tap_new_2;
						
						InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();

						break;
					case ErrorCode.NOT_ENOUGH_GEM:
						
						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( CDataManager.m_LocalText["not_enough_gem"],null ); }
						break;
					case ErrorCode.STAT_MAX_LEVEL:
						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( CDataManager.m_LocalText["stat_max_level"],null ); }
						break;
					// A database write failure shows no popup.
					case ErrorCode.SHOP_PURCHASED_DB_WRITE_FAILED:
						break;
					// Any unlisted code shows "wrong_request" with the numeric error code, unless
					// silenced.
					default: {
						string localMsg = CDataManager.m_LocalText[ "wrong_request" ] + "\n" + resp.error_code;
						if(!UI_Shop.IsSilence){ UI_Menu.ShowPopupOK( localMsg, null ); }
						break; }		
					}

					// Runs after the switch, so an open immortality shop receives the full reply
					// for every error code.
					if( InGameManager.instance.m_uiImmortalityShop.gameObject.activeSelf )
						InGameManager.instance.m_uiImmortalityShop.OnReceivePurchased( resp );

				}				
	}
}
