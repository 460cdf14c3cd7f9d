/*
 * Handles server replies and broadcasts for item composition, dungeon entry and clearing, monster
 * kills, multiplayer loading, scenarios, free fights, PVP invites, item selling and raid results.
 * Each handler casts the body to a FunMessage, pulls the typed reply with FunapiMessage.GetMessage
 * for its own message type, and returns quietly when that yields null. Most then branch on
 * error_code: on NONE they update the singleton managers and open or refresh UI, and on other
 * codes they show a one-button popup. RaidManager.m_SelectedMode is shared across the invite
 * handlers as the marker of a pending free PVP. InGameManager.m_eStatus is set to ePLAY by the
 * multi-load broadcast and gates the kill and revive broadcasts.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Fun;
using MessageType = Fun.MessageType;
using funapi;
using funapi.network.tcp;
using funapi.network.http;
using funapi.network.fun_message;
using funapi.network.tcp_message;
using funapi.network.http_message;
using funapi.network.http_action_message;
using LitJson;
using ProtoBuf;
using blame_messages;

public partial class NetworkReceiver
{
	/// <summary>
	/// On success, adds the composed item to the inventory and then removes one of each of the two
	/// source items the Composition UI still holds as SelectedItem0 and SelectedItem1. Those
	/// selections must still be set when the reply arrives. The result animation starts only after
	/// the inventory is updated.
	/// </summary>
	public void ReceiveComposeItemRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		// A null result means the body does not carry this message type, so the reply is dropped
		// without any popup. The handlers below repeat this pattern with their own message type.
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.COMPOSE_ITEM_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.ComposeItemRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			// The cast assumes the Composition component is currently a UI_Composition. It is
			// fetched before new_item is checked.
			UI_Composition ui = ( UI_Composition )SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Composition );
			if( repl.new_item != null )
			{
				ItemData newItem = NetworkManager.instance.ParseItemInfo( repl.new_item );
				InventoryManager.instance.InsertItemToInventory( newItem, false );
				InventoryManager.instance.InventoryItemRemove( ui.SelectedItem0, 1 );
				InventoryManager.instance.InventoryItemRemove( ui.SelectedItem1, 1 );
				// The coroutine runs on MainManager, so its lifetime follows that MonoBehaviour
				// rather than the composition UI.
				MainManager.instance.StartCoroutine( ui.RunResult( newItem ) );
			}
			else
			{
				// A success reply with no item leaves the inventory and the selected items
				// untouched and only reports the reply type name.
				PopupManager.instance.ShowPopupOneButton( repl.GetType().ToString() + "\nItem정보 없음", CDataManager.m_LocalText["ok"], null );
			}
			break;
		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );
			break;
		}
	}

	/// <summary>
	/// Known failure codes are mapped to specific popups. On success the dungeon state is rebuilt
	/// in a fixed order: wallets, then the drop table, map creation type, effect reset, NPC lists,
	/// spawn trigger and scene name, game mode, and finally the flow change to in-game.
	/// </summary>
	public void ReceiveEnterDungeon( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.ENTER_DUNGEON_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.EnterDungeonRepl;

		switch (repl.error_code)
		{
		case ErrorCode.OPEN_BEFORE_MAP_FIRST:
			{
				PopupManager.instance.ShowPopupOneButton("이전 던전이 클리어 안되어있습니다.", CDataManager.m_LocalText["ok"], null);
			}
			break;

		case ErrorCode.SHORT_OF_BUY_GOLD:		//	버프아이템 구매시 골드 부족.
			{
				// Gold shortage passes a message text, while the stamina case below passes null
				// for it.
				ShowNotEnoughPoint( eDUNGEONPOINT_TYPE.eGOLD, ShopData.eSHOP_TYPE.GOLD, "골드가 모자라 버프아이템을 구매할 수 없습니다." );
			}
			break;

		case ErrorCode.SHORT_OF_STAMINA:
			{
				ShowNotEnoughPoint( eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA, null );
			}
			break;

		case ErrorCode.NONE:
			{
				// Each wallet entry in the reply is handed to SetGoods one at a time.
				for ( int i = 0; i < repl.wallets.Count; ++i )
					UserManager.instance.SetGoods( repl.wallets[ i ] );

				// A fresh list replaces the old one, so drops from an earlier entry do not carry
				// over. It gets one DropItemInfo per r_list entry, in reply order.
				NpcManager.instance.m_dropItems = new List<DropItemInfo>();
				for ( int i = 0; i < repl.r_list.Count; i++ )
				{
					DropItemInfo dropItemInfo = new DropItemInfo( repl.r_list[ i ] );
					NpcManager.instance.m_dropItems.Add( dropItemInfo );
				}
				
				// 몬스터 다시 생성할 때 주춤거리는거 해결하기 위해서..
				SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
				
				// '이펙트' 나 '아이템' 의 AniPlayerCalback 에 signal 방식으로 등록되어 있는데 Reset 없이 다시 EnterDungeonRepl 에서 같은 Template 를 계속 가져오면 등록이 또 되면서(중복, 확인해봄) NullReferenceException 발생하므로 이펙트 Reset 해줌.
				EffectResourcesManager.instance.Destroy();
				
				// NPC lists are cleared after the effects are destroyed and before the new map
				// data is set.
				NpcManager.instance.ClearLists();
				
				// Both values come from LastPlayMapData, so it must already describe the dungeon
				// being entered when this reply arrives.
				SpawnDataManager.instance.EventTriggerIndex					= MapManager.instance.LastPlayMapData.EventTriggerIndex;
				MapManager.instance.m_strSceneMapName						= MapManager.instance.LastPlayMapData.StageFileName;
				
				SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_CHAPTER);
				// The main flow switch comes last, so the map name, trigger index and game mode
				// are all in place before the in-game flow starts.
				LoadingManager.instance.ChanageMainFlow( eMAIN_FLOW.eINGAME );
			}
			break;

		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );

			break;
		}
	}

	/// <summary>
	/// level and exp are optional fields, and each is applied only when its Specified flag is set.
	/// A level-up writes the new level to both the PlayerManager copy and the current character
	/// info, then checks reached-level missions, refills HP and plays buff effect 501.
	/// </summary>
	public void ReceiveKillMonsterRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.KILL_MONSTER_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.KillMonsterRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			// level is cast to int for the player records and to uint for the mission check.
			if( repl.levelSpecified == true )
			{
				PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
				playerInfo.level = (int)repl.level;
				UserManager.instance.m_CurPlayingCharInfo.playerInfo.level = ( int )repl.level;
				MissionManager.instance.CheckMission_RechedType( eMISSION_KIND.eREACHED_LEVEL, (uint)repl.level );
				// HP is refilled by copying the maximum into the current value, so a level-up
				// always leaves the player at full health.
				playerInfo.playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
				playerInfo.playerCharBase.m_EffectSkillManager.FX_BUFF( playerInfo.playerCharBase , 501 , -1.0f , false );

				// Open여부가 중복이지만 api에서는 gameMode를 byte로 전달하기에 혹시 바뀔것을 대비해서 이와 같이 한다.
				for( int i = 1 ; i < 6 ; ++i )
					UserManager.instance.m_CurPlayingCharInfo.SetOpenMode( ( eGAMEMODE )( byte )i );
			}
			if( repl.expSpecified == true )
			{
				// exp is written to both player records so they stay consistent. It is applied
				// independently of the level block above.
				PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp = repl.exp;
				UserManager.instance.m_CurPlayingCharInfo.playerInfo.exp = repl.exp;
			}
			break;

		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );

			break;
		}
	}

	/// <summary>
	/// Both ticket fields are optional. A success reply with neither one set changes nothing.
	/// </summary>
	public void ReceiveClearDungeonRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.CLEAR_DUNGEON_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.ClearDungeonRepl;

		switch (repl.error_code)
		{
		case ErrorCode.NONE:
			if (repl.add_ticket_countSpecified)
			{
				// The extra ticket count goes to the stage-clear UI, so that UI must already exist
				// on InGameManager.
				InGameManager.instance.m_uiStageClear.SetAdditionalRewardInfo((int)repl.add_ticket_count);
			}

			if (repl.remain_ticket_countSpecified)
			{
				// The remaining boss-dungeon ticket count is applied to the local player's info.
				PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertTicketBossDG((int)repl.remain_ticket_count);
			}
			break;

		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );

			break;
		}
	}

	public void ReceiveRewardDungeonRepl( string strMessageType, object body )
	{
	}

	/// <summary>
	/// A successful reply has no effect here. Play actually starts only when the broadcast handled
	/// below arrives.
	/// </summary>
	public void ReceiveCompleteMultiLoadRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.COMPLETE_MULTI_LOAD_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.CompleteMultiLoadRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			break;

		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );

			break;
		}
	}

	/// <summary>
	/// The error code is not checked. The loading UI is closed and the status set to ePLAY, which
	/// opens the gate the kill and revive broadcast handlers check.
	/// </summary>
	public void ReceiveBroadcastCompleteMultiLoadRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.BROADCAST_COMPLETE_MULTI_LOAD_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.BroadcastCompleteMultiLoadRepl;

		UI_Loading ui = (UI_Loading)SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Loading );
		ui.DestroyLoadingUI();

		InGameManager.instance.m_eStatus = InGameManager.eSTATUS.ePLAY;

		// The PVP countdown UI opens only in PVP mode. Other modes go straight to play.
		if( SceneManager.instance.GetCurGameMode().Equals( SceneManager.eGAMEMODE.eMODE_PVP ) == true )
			SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.PvpReadyCountDown );
	}

	/// <summary>
	/// On success, stores the scenario list, persists the QuestNew flag as 1 in PlayerPrefs, and
	/// switches to the Scenario scene.
	/// </summary>
	public void ReceiveOpenScenarioRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.OPEN_SCENARIO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.OpenScenarioRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			QuestManager.instance.SetScenarioServerData( repl.scenarios );
			PlayerPrefs.SetInt( "QuestNew", 1 );
			SceneManager.instance.SetSceneState( SceneManager.eSCENE_STATE.Scenario );
			break;
		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );

			break;
		}
	}

	/// <summary>
	/// On success, the PVP management UI is initialised with the reply. If that scene is already
	/// showing, the current scene is reused instead of being switched to again. Error codes are
	/// ignored without a popup.
	/// </summary>
	public void ReceivePvpInfo( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.PVP_INFO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.PvpInfoRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
		if(SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.PvpManagement)
	    {
   			// The cast relies on the current scene being a UI_PvpManagement, which the state check
   			// above establishes.
   			UI_PvpManagement ui = (UI_PvpManagement)SceneManager.instance.GetCurrentScene();
 	  		ui.Init(repl);
	    }
        else
		{
			UI_PvpManagement ui = (UI_PvpManagement)SceneManager.instance.SetSceneState( SceneManager.eSCENE_STATE.PvpManagement );
			ui.Init( repl );
		}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// The error code is not checked. The free-fight end UI is opened and given the score.
	/// </summary>
	public void ReceiveFreeFightResultRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.FREE_FIGHT_RESULT_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.FreeFightResultRepl;

		UI_FreeFightEnd ui = (UI_FreeFightEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.FreeFightEnd);
		ui.Init( repl.score );

	}

	/// <summary>
	/// On success, builds a PlayerInfo for another user from data alone: name, level, class, and
	/// equipped items read from the item table. It then gives the PlayerInfo a fresh CharacterBase
	/// with its buff and damage helpers.
	/// </summary>
	public void ReceiveGetUserInfoRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.GET_USER_INFO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.GetUserInfoRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			
			PlayerInfo pi = new PlayerInfo();

			pi.strName		= repl.userinfo.name;
			pi.level		= repl.userinfo.level;
			
			// Only the three listed classes are mapped. Any other class leaves jobType at its
			// default value.
			switch( repl.userinfo.attrclass )
			{
			case CharacterClass.WARRIOR:
				pi.jobType = eCharacter.eWarrior;
				break;
			case CharacterClass.WIZARD:
				pi.jobType = eCharacter.eWizard;
				break;
			case CharacterClass.ARCHER:
				pi.jobType = eCharacter.eArcher;
				break;
			}

			// 아이템 불러오기. 자신 외의 데이터는 GameObject 없이 ItemTable 에서 정보를 받아서 처리한다.
			pi.curEquipItems		= new EquipedItems();

			// Every item is parsed, but only items whose status is STATUS_EQUIPED are passed to
			// SetEquip. The rest are discarded.
			for( int i = 0 ; i < repl.userinfo.items.Count ; ++i )
			{
				ItemData itemData = NetworkManager.instance.ParseItemInfo( repl.userinfo.items[ i ] );

				if( repl.userinfo.items[ i ].status == blame_messages.ItemStatus.STATUS_EQUIPED )
					pi.curEquipItems.SetEquip( itemData );
			}

			// The equipped-object dictionary starts empty because no GameObjects are created for
			// other users.
			pi.equipedItems			= new Dictionary< ItemData.eITEM_SUB_KIND , GameObject >();
			pi.playerCharBase		= new CharacterBase();
			// Both helpers take the CharacterBase in their constructors, so they are created after
			// it.
			pi.playerCharBase.m_BuffController		= new BuffController( pi.playerCharBase );
			pi.playerCharBase.damageCalculationData	= new DamageCalculationData( pi.playerCharBase );

			break;

		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );
			break;
		}
	}

	/// <summary>
	/// On success, the scene switches to free-fight management, and the returned UI is initialised
	/// with the reply.
	/// </summary>
	public void ReceiveFreeFightInfo( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.FREE_FIGHT_INFO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.FreeFightInfoRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			UI_FreeFightManagement ui = (UI_FreeFightManagement)SceneManager.instance.SetSceneState( SceneManager.eSCENE_STATE.FreeFightManagement );
			ui.Init( repl );
			break;

		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );
			
			break;
		}
	}

	
	/// <summary>
	/// On success, marks the completed scenario open and cleared when its id is present, checks
	/// missions, removes damage UI, and opens the clear screen.
	/// </summary>
	public void ReceiveCompleteScenarioRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.COMPLETE_SCENARIO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.CompleteScenarioRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			if( repl.complete_scenario_idSpecified == true )
			{
				long idx = repl.complete_scenario_id;
				// The long id is cast to int to look up the quest entry. The entry must already
				// exist in DicByQuestIndex.
				QuestManager.instance.DicByQuestIndex[ ( int )idx ].IsOpen		= true;
				QuestManager.instance.DicByQuestIndex[ ( int )idx ].IsClear		= true;
			}

			// This mission check runs even when no id was sent, and it uses CurrentQuest's stage
			// rather than the id from the reply.
			MissionManager.instance.CheckMission_ClearCheckIndexData( eMISSION_KIND.eCLEAR_SPECIFIC_SCENARIO_DUNGEON , ( uint )QuestManager.instance.CurrentQuest.ScenarioStage );

			NpcManager.instance.SelDeleteDamageUI();
			
			UI_ScenarioClear ui = (UI_ScenarioClear)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ScenarioClear );
			// The game duration is truncated toward zero before display, so 83.7 becomes 83.
			ui.Init( ( int )InGameManager.instance.m_fGameDurationTime );

			break;
		default:
			PopupManager.instance.ShowPopupOneButton( repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );

			break;
		}
	}

	/// <summary>
	/// A successful reply has no effect here, and only errors are surfaced.
	/// </summary>
	public void ReceiveRewardScenarioRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.REWARD_SCENARIO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.RewardScenarioRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			break;
		default:
			PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null );
			break;
		}
	}
	
	/// <summary>
	/// Kill broadcasts are ignored unless the status is ePLAY. That status is first set by the
	/// multi-load broadcast, so kills arriving before loading completes are dropped.
	/// </summary>
	public void BroadCastFreeFightKillRepl( string strMessageType, object body )
	{
		if( InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY || InGameManager.instance.m_eStatus == InGameManager.eSTATUS.eEND )
			return;

		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.BROADCAST_FREE_FIGHT_KILL_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.BroadCastFreeFightKillRepl;

		UI_InGameFreeFightInfo ui = ( UI_InGameFreeFightInfo )SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameFreeFightInfo );
		// The killer and victim from the broadcast are passed to the free-fight info UI to update
		// the score.
		ui.SetKillScore( repl.killer , repl.victim );
	}

	/// <summary>
	/// Revives are ignored outside ePLAY. The object id is matched first against the local player,
	/// which revives with true, and then against the other players, which revive with false.
	/// </summary>
	public void BroadCastReviveRepl( string strMessageType, object body )
	{
		if( InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY || InGameManager.instance.m_eStatus == InGameManager.eSTATUS.eEND )
			return;
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.BROADCAST_REVIVE_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.BroadCastReviveRepl;

		if( PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_IngameObjectID == repl.object_id )
		{
			PlayerManager.instance.GetMyPlayerInfo().playerCharBase.CharRevivalPosition( repl , true );
		}
		else
		{
			// The list is scanned from the end, and entries without a playerCharBase are skipped.
			// Only the first match is revived. If nothing matches, nothing happens.
			for( int i = PlayerManager.instance.playerInfoList.Count - 1 ; 0 <= i ; --i )
			{
				if( PlayerManager.instance.playerInfoList[ i ].playerCharBase != null && PlayerManager.instance.playerInfoList[ i ].playerCharBase.m_IngameObjectID == repl.object_id )
				{
					PlayerManager.instance.playerInfoList[ i ].playerCharBase.CharRevivalPosition( repl , false );
					break;
				}
			}
		}
	}

	public void BroadcastPcIntroSkipRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.BROADCAST_PC_INTRO_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.BroadCastPcIntroSkipRepl;
	}

	/// <summary>
	/// The indicator is removed before parsing, so it closes even when the reply cannot be
	/// extracted.
	/// </summary>
	public void ReceiveSellItemRepl( string strMessageType, object body )
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.SELL_ITEM_REPL );
		if ( message == null )
			return;
		
		var repl = message as blame_messages.SellItemRepl;
		
		switch ( repl.error_code )
		{
			case ErrorCode.NONE:
				// Each listed uid is cast to int, looked up, and one unit of the item is removed.
				// The material list is handled the same way through BaseMaterialRemove.
				if (repl.remove_item_uids != null)
				{
					for (int i = 0; i < repl.remove_item_uids.Count; i++)
					{
						ItemData item = InventoryManager.instance.GetInventoryItemByUid((int)repl.remove_item_uids[i]);
						InventoryManager.instance.InventoryItemRemove(item, 1);
					}
				}
				if (repl.remove_material_uid != null)
				{
					for (int i = 0; i < repl.remove_material_uid.Count; i++)
					{
						ItemData itemData = InventoryManager.instance.GetBaseMaterialItemByUid((int)repl.remove_material_uid[i]);
						InventoryManager.instance.BaseMaterialRemove(itemData);
					}
				}

				// 골드 획득
				UserManager.instance.InsertGoods((blame_messages.RewardType.GOLD), repl.total_gold);
				// If an item popup is open, it is closed and the inventory refreshed before the
				// sold popup appears. Otherwise the inventory returns to step 1 and the table is
				// repositioned. The goods receive total_gold, while the popup shows gain_gold.
				if ((InGameManager.instance.m_uiInven.m_ItemPopup != null) && InGameManager.instance.m_uiInven.m_ItemPopup.GetActiveItemPopup())
				{
					InGameManager.instance.m_uiInven.m_ItemPopup.ClickClose();
					InGameManager.instance.m_uiInven.Refresh();
					InGameManager.instance.m_uiInven.m_inventoryItems.ShowSoldPopup((long)repl.gain_gold);
				}
				else
				{
					InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;

					InGameManager.instance.m_uiInven.m_inventoryItems.SetTablePosition();
					InGameManager.instance.m_uiInven.m_inventoryItems.ShowSoldPopup((long)repl.gain_gold);
				}

				// If the jewel popup is open, the inventory is refreshed and the popup closed as
				// well.
				UI_JewelEtcPopup jewelEtc = (UI_JewelEtcPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.JewelEtcPopup);
				if (jewelEtc != null)
				{
					InGameManager.instance.m_uiInven.Refresh();
					jewelEtc.ClickClose();
				}
					
				// Both selection sets are emptied after a successful sale, so the next sale starts
				// from nothing selected.
				InventoryManager.instance.m_selectedItems.Clear();
				InventoryManager.instance.m_selectedMaterials.Clear();
			break;
			default:
			{
				// Failure also resets the inventory to step 1. The popup text joins the localized
				// wrong_request text and the error code name, and the OK button closes the
				// inventory popup.
				InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;

				string msg = CDataManager.m_LocalText["wrong_request"] + "\n" + repl.error_code.ToString();
				PopupManager.instance.ShowPopupOneButton( msg, CDataManager.m_LocalText["ok"], 
				                                         () => 
				                                         {
															InGameManager.instance.m_uiInven.ClickPopupClose();
				                                         }
				                                        );
			}
			break;
		}
	}

	/// <summary>
	/// A successful invite sets the mode to FREE_PVP, which marks a pending free PVP for the other
	/// invite handlers. Four known errors get fixed messages, and any other code gets a generic
	/// one.
	/// </summary>
	public void InvitePvpRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.INVITE_PVP_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.InvitePvpRepl;

		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.FREE_PVP;
			break;

		case ErrorCode.ERROR_INVITE_PVP_ALREADY_MULTI:
			PopupManager.instance.ShowPopupOneButton( "ERROR_INVITE_PVP_ALREADY_MULTI" , CDataManager.m_LocalText["ok"], null );
			break;

		case ErrorCode.ERROR_INVITE_PVP_WRONG_OBJID:
			PopupManager.instance.ShowPopupOneButton( "ERROR_INVITE_PVP_WRONG_OBJID" , CDataManager.m_LocalText["ok"], null );
			break;

		case ErrorCode.ERROR_INVITE_PVP_SECOND_PLAYER_ALREADY_PVP:
			PopupManager.instance.ShowPopupOneButton( "상대방이 친선대전 진행 중입니다." , CDataManager.m_LocalText["ok"], null );
			break;

		case ErrorCode.ERROR_INVITE_PVP_SECOND_PLAYER_ALREADY_READY_PVP:
			PopupManager.instance.ShowPopupOneButton( "상대방이 다른 친선대전 입장 준비 중입니다." , CDataManager.m_LocalText["ok"], null );
			break;
		default:
			PopupManager.instance.ShowPopupOneButton( "InvitePvpRepl에서\n\n기타 오류가 발생하였습니다." , CDataManager.m_LocalText["ok"], null );
			break;
		}
	}

	/// <summary>
	/// If no free PVP is pending, the mode is claimed as FREE_PVP before the popup is shown, so a
	/// second invite that arrives while it is open is declined automatically. If one is already
	/// pending, the invite is declined without touching the mode.
	/// </summary>
	public void ReceiveInvitePvpRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.RECEIVE_INVITE_PVP_REPL );
		if ( message == null )
			return;
		
		var receiveMessage = message as blame_messages.ReceiveInvitePvpRepl;

		if( RaidManager.instance.m_SelectedMode != RaidManager.SelectedMode.FREE_PVP )
		{
			RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.FREE_PVP;

			// The first button label is passed before the second, and the first callback declines
			// while the second accepts.
			PopupManager.instance.ShowPopupTwoButton(
				"[" + receiveMessage.name + "]님께서 친선 대전을 요청하셨습니다.\n\n수락하시겠습니까?" ,
				"아니요" ,
				"예" ,
				() =>
				{
					// Declining clears the mode and sends false with the local player's objID and
					// the inviter's object_id. Accepting sends true and keeps the mode at
					// FREE_PVP.
					RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
					NetworkManager.instance.networkSender.SendInviteResultPvpReq( PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].objID , receiveMessage.object_id , false );
				} ,
				() =>
				{
					NetworkManager.instance.networkSender.SendInviteResultPvpReq( PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].objID , receiveMessage.object_id , true );
				}
				, string.Empty
			);
		}
		else
		{
			NetworkManager.instance.networkSender.SendInviteResultPvpReq( PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].objID , receiveMessage.object_id , false );

		}
		
	}

	/// <summary>
	/// A successful reply has no effect here. The no-room error is acted on only while FREE_PVP is
	/// pending, and it clears the mode first, so repeated replies show the popup once.
	/// </summary>
	public void InviteResultPvpRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.INVITE_RESULT_PVP_REPL );
		if ( message == null )
			return;
		
		var repl = message as blame_messages.InviteResultPvpRepl;
		
		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			break;

		case ErrorCode.ERROR_INVITE_RESULT_PVP_ALREADY_EXIST:
			PopupManager.instance.ShowPopupOneButton( "ERROR_INVITE_RESULT_PVP_ALREADY_EXIST" , CDataManager.m_LocalText["ok"], null );
			break;

		case ErrorCode.ERROR_INVITE_RESULT_PVP_NOT_EXIST_OTHER_PVP:
			if( RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.FREE_PVP )
			{
				RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
				PopupManager.instance.ShowPopupOneButton( "입장할 수 있는 PVP 방이 없습니다." , CDataManager.m_LocalText["ok"], null );
			}
			break;
			
		case ErrorCode.ERROR_INVITE_RESULT_PVP_WRONG_OBJID:
			PopupManager.instance.ShowPopupOneButton( "ERROR_INVITE_RESULT_PVP_WRONG_OBJID" , CDataManager.m_LocalText["ok"], null );
			break;

		case ErrorCode.ERROR_INVITE_RESULT_PVP_NOT_EXIST_OTHER_SESSION:
			PopupManager.instance.ShowPopupOneButton( "ERROR_INVITE_RESULT_PVP_NOT_EXIST_OTHER_SESSION" , CDataManager.m_LocalText["ok"], null );
			break;
		default:
			PopupManager.instance.ShowPopupOneButton( "InviteResultPvpRepl에서\n\n기타 오류가 발생하였습니다." , CDataManager.m_LocalText["ok"], null );
			break;
		}
	}

	/// <summary>
	/// The mode is cleared before the code is checked, so any cancel broadcast ends the pending
	/// free PVP, success included.
	/// </summary>
	public void ReceiveInviteCancelPvpRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.RECEIVE_INVITE_CANCEL_PVP_REPL );
		if ( message == null )
			return;

		var repl = message as blame_messages.ReceiveInviteCancelPvpRepl;

		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
		
		switch( repl.error_code )
		{
		case ErrorCode.NONE:
			PopupManager.instance.ShowPopupOneButton( "상대방이 친선대전 요청을 수락하지 않았거나\n\n친선대전 진행 중입니다." , CDataManager.m_LocalText["ok"], null );
			break;
		default:
			PopupManager.instance.ShowPopupOneButton( "ReceiveInviteCancelPvpRepl에서\n\n기타 오류가 발생하였습니다." , CDataManager.m_LocalText["ok"], null );
			break;
		}
	}

	/// <summary>
	/// NONE falls into the default branch and shows nothing. This handler never changes the mode.
	/// </summary>
	public void CancelInvitePvpRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.CANCEL_INVITE_PVP_REPL );
		if ( message == null )
			return;
		
		var repl = message as blame_messages.CancelInvitePvpRepl;
		
		switch( repl.error_code )
		{
		case ErrorCode.ERROR_CANCEL_INVITE_PVP_NOT_EXIST_PVP:
			PopupManager.instance.ShowPopupOneButton( "ERROR_CANCEL_INVITE_PVP_NOT_EXIST_PVP" , CDataManager.m_LocalText["ok"], null );
			break;
		case ErrorCode.ERROR_CANCEL_INVITE_PVP_ALREADY_START:
			PopupManager.instance.ShowPopupOneButton( "ERROR_CANCEL_INVITE_PVP_ALREADY_START" , CDataManager.m_LocalText["ok"], null );
			break;
		default:
			if( repl.error_code != ErrorCode.NONE )
			{
				PopupManager.instance.ShowPopupOneButton( "CancelInvitePvpRepl에서\n\n기타 오류가 발생하였습니다." , CDataManager.m_LocalText["ok"], null );
			}
			break;
		}
	}

	
	
	/// <summary>
	/// The rebirth popup is closed first. The whole result is applied only if no RaidEnd UI exists
	/// yet, so a repeated broadcast does not grant the rewards twice.
	/// </summary>
	public void BroadCastRaidResultRepl( string strMessageType, object body )
	{
		FunMessage msgBody = body as FunMessage;
		var message = FunapiMessage.GetMessage( msgBody , ( MessageType )blame_messages.MessageType.BROADCAST_RAID_RESULT_REPL );
		if ( message == null )
			return;
		
		var repl = message as blame_messages.BroadCastRaidResultRepl;

		if( SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.PopupRaidRebirth ) != null )
		{
			SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.PopupRaidRebirth );
		}

		if( SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.RaidEnd ) == null )
		{
			UI_RaidEnd ui = (UI_RaidEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidEnd);

			// Each damage entry adds a row of object id and damage, both cast to int.
			for( int i = 0 ; i < repl.rdi.Count ; ++i )
				ui.SetList( ( int )repl.rdi[ i ].obj_id , ( int )repl.rdi[ i ].damage );

			// Reward slots are fixed: the item goes in slot 0, the material in slot 1 (left empty
			// when absent), and gold in slot 2.
			ItemData rewardItem = NetworkManager.instance.ParseItemInfo( repl.getitem );
			ui.SetRewardItem( 0 , rewardItem , 1 );
			InventoryManager.instance.InsertItemToInventory( rewardItem , true );
			
			if( repl.getmaterial == null )
			{
				ui.SetRewardItem( 1 , null , 0 );
			}
			else
			{
				ItemData rewardMaterial = NetworkManager.instance.ParseMaterialInfo( repl.getmaterial );
				ui.SetRewardItem( 1 , rewardMaterial , 1 );
				InventoryManager.instance.InsertItemToInventory( rewardMaterial , true );
			}

			// Gold is displayed only when the wallet type is GOLD, but SetGoods below applies the
			// wallet whatever its type.
			if( repl.wallet.type == RewardType.GOLD )
			{
				ui.SetRewardGold( 2 , ( int )repl.wallet.value );
			}

			UserManager.instance.SetGoods( repl.wallet );
			MissionManager.instance.CheckMission( eMISSION_KIND.eCLEAR_RAID );

			ui.Init( true );

			// 종료 패킷 보낸 후에 몬스터를 죽일 수 있게 한다.
			if( NpcManager.instance.NpcBoss != null )
			{
				// Setting HP to -1 before CheckDie makes the boss count as dead whatever HP it had
				// left.
				NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT = -1.0d;
				NpcManager.instance.NpcBoss.CheckDie( DIE_TYPE.eDIE_NORMAL );
			}
		}
	}
}
