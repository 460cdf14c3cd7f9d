/*
 * Tracks the other players in the village, keyed by an int taken from each user's network
 * position, and runs the village load as coroutines on MainManager. InitVillage allocates the
 * shared dictionary and id list, so it must run before SetVillageUsers fills them from server
 * messages. LoadVillage, ReLoadVillage and LoadVillageUsers later build avatars from those
 * entries. DeleteVillageUser and DeleteVillageAllUsers drop them again. The list keeps the spawn
 * order, and the dictionary holds the data, so every lookup checks the dictionary before trusting
 * an id from the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public sealed class LobbyManager : IxbeTra
{
	public enum eSTATUS : byte
	{
		ePREPARE,
		ePLAY,
		eEND,
		eNONE
	}

	public eSTATUS m_eStatus = eSTATUS.ePREPARE;
	public AsyncOperation m_async = null;


	private static LobbyManager m_Instance = null;
	public static LobbyManager instance
	{
		get
		{
			// Casting to object tests for a real null reference. The second test uses Unity's
			// overloaded equality, which also reports a destroyed component as null, so a
			// destroyed instance is rebuilt as a component while MainManager exists. Without
			// MainManager it is created with plain new.
			if( (object)m_Instance == null || (MainManager.instance != null && m_Instance == null) )
			{
				if( MainManager.instance != null )
				{
					m_Instance = CreateManager( typeof(LobbyManager).Name ).AddComponent<LobbyManager>();
				}
				else
				{
					m_Instance = ( new LobbyManager() );
				}
			}
			
			return m_Instance;
		}
	}
	
	private List<IxbeTra> m_Managers;
	
	public Dictionary<int , VillageUserInfo> m_VillageUserInfos;
	public List<int> m_VillageUserIDList;
	
	/// <summary>
	/// One record per village user. SetVillageUsers fills m_VpInfo and startPos, and the avatar
	/// loaders later add playerObj, playerCharBase and nameInfo.
	/// </summary>
	public class VillageUserInfo
	{
		public PlayerInfo m_VpInfo;
		public List<ItemData> m_items;
		public Vector3 startPos;
		public VillageCharacterInfo nameInfo;
	}
	
	public void DeleteCharacter( CharacterLobbyInfo deletedCharacterInfo )
	{
		// Only the first character whose name matches is removed. The break matters because Remove
		// shifts later entries down and would throw off the index.
		for( int i = 0 ; i < UserManager.instance.m_CharacterInfos.Count ; i++ )
		{
			if( UserManager.instance.m_CharacterInfos[i].name == deletedCharacterInfo.playerInfo.strName )
			{
				UserManager.instance.m_CharacterInfos.Remove( UserManager.instance.m_CharacterInfos [i] );
				break;
			}
			
		}
		
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CharacterLobby);
	}
	
	public void InitVillage( long ch_idx )
	{
		// Replaces both collections with empty ones, and sets the channel on the character that is
		// currently being played.
		m_VillageUserIDList = new List<int>();
		m_VillageUserInfos = new Dictionary<int, VillageUserInfo>();
		UserManager.instance.m_CurPlayingCharInfo.SetChannelIndex( ch_idx );
	}
	
	public void LoadVillage()
	{
		MainManager.instance.StartCoroutine( StartLoadVillage() );
	}

	public void ReLoadVillage()
	{
		MainManager.instance.StartCoroutine( StartReLoadVillage() );
	}

	
	public void SetVillageUsers(blame_messages.MultiMemberInfo userInfo , blame_messages.Vec3 startPos	)
	{
		VillageUserInfo curInfo = new VillageUserInfo() ;
		
		curInfo.m_VpInfo = new PlayerInfo();
		curInfo.m_items = new List<ItemData>() ;
		curInfo.m_VpInfo.curEquipItems = new EquipedItems();
		curInfo.m_VpInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		
		// A class outside the three cases below leaves jobType at its PlayerInfo default.
		curInfo.m_VpInfo.strName = userInfo.name ;
		curInfo.m_VpInfo.level = userInfo.level ;
		
		switch(userInfo.attrclass)
		{
		case blame_messages.CharacterClass.CHARACTERCLASS_WARRIOR:
			curInfo.m_VpInfo.jobType = eCharacter.eWarrior ;
			break;
		case blame_messages.CharacterClass.CHARACTERCLASS_MAGE:
			curInfo.m_VpInfo.jobType = eCharacter.eWizard ;
			break;
		case blame_messages.CharacterClass.CHARACTERCLASS_ARCHER:
			curInfo.m_VpInfo.jobType = eCharacter.eArcher ;
			break;
		}
		
		// Every item is parsed, but only items with EQUIP status reach curEquipItems.
		for( int i = 0 ; i < userInfo.items.Count ; i++ )
		{
			ItemData item = NetworkManager.instance.ParseItemInfo(userInfo.items[i]);

			if( userInfo.items[i].status == blame_messages.ItemStatus.EQUIP )
			{
				curInfo.m_VpInfo.curEquipItems.SetEquip( item ) ;
			}
		}
		
		curInfo.startPos = new Vector3(startPos.x , startPos.y , startPos.z ) ;
		// The position doubles as the object id. For example, position 7 gives key 7, and when the
		// avatar is built it gets objID 7 and charUniqID 8. A position that is already a key makes
		// Dictionary.Add throw.
		m_VillageUserIDList.Add( (int)userInfo.position );
		m_VillageUserInfos.Add( (int)userInfo.position , curInfo );
		
	}
	
	public void LoadVillageUsers( long objID )
	{
		MainManager.instance.StartCoroutine( LoadVillageUerObj(objID) );
	}
	
	public void DeleteVillageUser( long id )
	{
		int Intid = (int)id;
		// The avatar is only deactivated, not destroyed. The id stays in m_VillageUserIDList, but
		// the ContainsKey checks elsewhere skip it once the entry is removed.
		if( true == m_VillageUserInfos.ContainsKey( Intid ) )
		{
			if( null != m_VillageUserInfos[Intid].m_VpInfo.playerObj )
			{
				m_VillageUserInfos[Intid].m_VpInfo.playerObj.SetActive(false);
			}
			
			if( null != m_VillageUserInfos[Intid].nameInfo )
			{
				m_VillageUserInfos[Intid].nameInfo.SetHideNameText( false );
			}
			
			m_VillageUserInfos[Intid].m_VpInfo = null ;
			if( null != m_VillageUserInfos[Intid].m_items )
			{
				m_VillageUserInfos[Intid].m_items.Clear();
				m_VillageUserInfos[Intid].m_items = null ;
			}
			
			m_VillageUserInfos.Remove( Intid ) ;
		}
	}
	
	
	public void DeleteVillageAllUsers()
	{
		for( int i = 0 ; i < m_VillageUserIDList.Count ; i++ )
		{
			if( true == m_VillageUserInfos.ContainsKey( m_VillageUserIDList[i] ) )
			{
				m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo = null ;
				if( null != m_VillageUserInfos[m_VillageUserIDList[i]].m_items )
				{
					m_VillageUserInfos[m_VillageUserIDList[i]].m_items.Clear();
					m_VillageUserInfos[m_VillageUserIDList[i]].m_items = null ;
				}
			}
		}
		
		m_VillageUserIDList.Clear();
		m_VillageUserInfos.Clear();
	}

	public CharacterBase FindCharacterBase(long obj)
	{
		int nIngameObjectId = (int)obj;
		// Returns a character only for a tracked user whose avatar exists, is active and carries
		// the same objID as the key. Otherwise it returns null.
		if(null != m_VillageUserInfos 
		   && true == m_VillageUserInfos.ContainsKey(nIngameObjectId) 
		   && null != m_VillageUserInfos[nIngameObjectId].m_VpInfo.playerObj
	       && true == m_VillageUserInfos[nIngameObjectId].m_VpInfo.playerObj.activeSelf
	       && m_VillageUserInfos[nIngameObjectId].m_VpInfo.objID == nIngameObjectId)
		{
		   return m_VillageUserInfos[nIngameObjectId].m_VpInfo.playerCharBase;
		}

		return null;


	}
	
	
	public void ReplaceVillagePlayerItems( long objID , List<ulong> itemIdx  )
	{
		ItemData itemData = null ;
		
		int Intid = (int)objID ;
		
		// Each id is cast to uint and looked up in the local inventory. Ids with no inventory item
		// are skipped, and each item found is equipped on that user's avatar in its sub-kind slot.
		if( itemIdx.Count > 0 )
		{
			
			for( int i = 0 ; i < itemIdx.Count ; i++ )
			{
				itemData = InventoryManager.instance.GetInventoryItemByUnCode( (uint)itemIdx[i] );
				
				if( itemData != null )
				{
					if( true == m_VillageUserInfos.ContainsKey( Intid ) )
					{
						CharacterFactory.EquipParts(  m_VillageUserInfos[Intid].m_VpInfo , m_VillageUserInfos[Intid].m_VpInfo.playerObj , itemData , itemData.ItemSubKind ,SceneManager.eMAP_CREATE_TYPE.IN_GAME ) ;
					}
				}
				
			}
		}
		else
		{
			// Only users that are still tracked and already have an avatar are re-equipped.
			if( true == m_VillageUserInfos.ContainsKey( Intid ) && null != m_VillageUserInfos[Intid].m_VpInfo.playerObj )
			{
				CharacterFactory.EquipAllParts( m_VillageUserInfos[Intid].m_VpInfo.playerObj ,  m_VillageUserInfos[Intid].m_VpInfo , SceneManager.eMAP_CREATE_TYPE.IN_GAME );
			}
		}
		
	}
	
	IEnumerator StartLoadVillage()
	{
		UI_Loading loading = SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.Loading ) as UI_Loading;
		
		// Spawn data is loaded before the scene so that the hero spawner list and event trigger
		// index are ready when the village starts.
		SetSpawnData();
		
		// Scene, NPC and character steps run one after another, each awaited before the next
		// starts.
		yield return MainManager.instance.StartCoroutine( LoadScene(loading) );
		yield return MainManager.instance.StartCoroutine( LoadNPC(loading) );
		yield return MainManager.instance.StartCoroutine( LoadCharacter(loading) ) ;
		
		RaidManager.instance.Initialize();
		
		// Not awaited: avatars keep spawning 0.1 seconds apart while the camera and event triggers
		// are set up and the loading UI is dismissed.
		MainManager.instance.StartCoroutine( LoadVillageUserObjs() ) ;
		
		SceneManager.instance.GoPrevScene();
		
		
		EventTriggerManager.instance.Initialize();
		
		CameraManager cameraManager = Camera.main.GetComponent<CameraManager>();
		cameraManager.ChangeQuaterViewMode(CameraManager.CAME_DIST_MODE.eVILLAGE);

		loading.DestroyLoadingUI(0.5f);
	}

	IEnumerator StartReLoadVillage()
	{
		UI_Loading loading = SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.Loading ) as UI_Loading;

		// Here all avatars are awaited before the scene switches to Inventory and the loading UI
		// is removed.
		yield return MainManager.instance.StartCoroutine( LoadCharacter(loading) );
		yield return MainManager.instance.StartCoroutine( LoadVillageUserObjs() ) ;
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
		loading.DestroyLoadingUI(0.5f);
	}

	void SetSpawnData()
	{
		uint villageObjIdx = 20011 ; 
		
		// The hero spawner list is cleared first so that loading the village spawn file does not
		// add to entries left from an earlier map.
		SpawnDataManager.instance.HeroSpawnerDataList.Clear() ;

		SpawnDataManager.instance.EventTriggerIndex = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX( CDataManager.dyMapDataSequenceIndex[ villageObjIdx ] ) ;
		SpawnDataManager.instance.SpawnDataLoad( CDataManager.GetSpawnBinFile( villageObjIdx ), false ) ;

	}
	
	IEnumerator LoadScene( UI_Loading loading )
	{
		loading.SetText("마을에 풀 심는 중");
		
		// Sets the village flag before the scene bundle loads.
		MapManager.instance.m_bVillage = true;
		
		yield return StartCoroutine( AssetBundleManager.instance.LoadLevelSceneAssetbundle("Village" , SceneManager.instance.GetCurGameMode()) );
		
		// By the time the bundle coroutine finishes, m_async must refer to the scene load. It is
		// polled once per frame and then cleared so that the next load starts fresh.
		while (!m_async.isDone)
		{
			yield return true;
		}
		m_async = null;
	}

	
	IEnumerator LoadNPC( UI_Loading loading )
	{
		loading.SetText("마을 주민 입주 중");
		NpcManager.instance.Initialize();
		
		// Puts NpcManager back to its prepare state after Initialize, then yields briefly before
		// the next loading step.
		NpcManager.instance.npcMgrStatus = NpcManager.eSTATUS.ePREPARE ;
		
		yield return new WaitForSeconds(.1f);
	}
	
	IEnumerator LoadCharacter( UI_Loading loading )
	{
		// Only updates the loading text and waits 0.1 seconds.
		loading.SetText("마을에 방문 중");
		
		yield return new WaitForSeconds(.1f);
		
	}
	
	
	IEnumerator LoadVillageUserObjs()
	{
		// Ids are skipped if they were removed from the dictionary, if they belong to the local
		// player (matched by name), or if their avatar already exists. Each id still costs a 0.1
		// second wait, so 5 ids take about half a second.
		for( int i = 0 ; i < m_VillageUserIDList.Count ; i++ )
		{
			if( true == m_VillageUserInfos.ContainsKey( m_VillageUserIDList[i] ) )
			{
				if( false == m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.strName.Equals( PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName ) )
				{
					if(  null != m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj )
					{
						continue ;
					}
					
					// The avatar is kept inactive while its name tag, position, ids and AI are set
					// up, and it is shown only at the end.
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj = CharacterFactory.CreateCharacter( m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo , SceneManager.eMAP_CREATE_TYPE.VILLAGE ) ;
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj.SetActive( false );		
					m_VillageUserInfos[m_VillageUserIDList[i]].nameInfo = m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj.AddComponent<VillageCharacterInfo>();
					m_VillageUserInfos[m_VillageUserIDList[i]].nameInfo.Init(  m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.strName , VillageCharacterInfo.eTYPE.PC );
					
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj.name = m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.strName ;
					
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj.transform.position = m_VillageUserInfos[m_VillageUserIDList[i]].startPos;
					
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase = m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj.GetComponent<CharacterBase>();
					// The in-game id, objID and key stay equal, which is what FindCharacterBase
					// checks. charUniqID is offset by one.
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.m_IngameObjectID = m_VillageUserIDList[i] ;
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.charUniqID = m_VillageUserIDList[i] + 1;
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.objID = m_VillageUserIDList[i] ;
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.m_CharAi = m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.GetComponent<AutoAI>();
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.m_CharAi.Init(eAIType.ePC, m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.OnAiEventEnd);
					((AutoAI)m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerCharBase.m_CharAi).SetCharacter_Auto( m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo );
					
					m_VillageUserInfos[m_VillageUserIDList[i]].m_VpInfo.playerObj.SetActive( true );
				}	
			}
			
			yield return new WaitForSeconds(.1f);
		}
		
	}
	
	
	IEnumerator LoadVillageUerObj( long id )
	{
		int objID = (int)id ;
		
		if( true == m_VillageUserInfos.ContainsKey( objID ) )
		{
			// Same setup as one pass of LoadVillageUserObjs, for a single id. This pass does not
			// check for an existing avatar.
			if( false == m_VillageUserInfos[objID].m_VpInfo.strName.Equals( PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName ) )
			{
				m_VillageUserInfos[objID].m_VpInfo.playerObj = CharacterFactory.CreateCharacter( m_VillageUserInfos[objID].m_VpInfo , SceneManager.eMAP_CREATE_TYPE.VILLAGE ) ;
				m_VillageUserInfos[objID].m_VpInfo.playerObj.SetActive( false );		
				
				m_VillageUserInfos[objID].nameInfo = m_VillageUserInfos[objID].m_VpInfo.playerObj.AddComponent<VillageCharacterInfo>();
				m_VillageUserInfos[objID].nameInfo.Init(  m_VillageUserInfos[objID].m_VpInfo.strName , VillageCharacterInfo.eTYPE.PC );
				
				m_VillageUserInfos[objID].m_VpInfo.playerObj.name = m_VillageUserInfos[objID].m_VpInfo.strName ;
				
				m_VillageUserInfos[objID].m_VpInfo.playerObj.transform.position = m_VillageUserInfos[objID].startPos;
				
				m_VillageUserInfos[objID].m_VpInfo.playerCharBase = m_VillageUserInfos[objID].m_VpInfo.playerObj.GetComponent<CharacterBase>();
				m_VillageUserInfos[objID].m_VpInfo.playerCharBase.m_IngameObjectID = objID ;
				m_VillageUserInfos[objID].m_VpInfo.playerCharBase.charUniqID = objID + 1;

				m_VillageUserInfos[objID].m_VpInfo.objID = objID ;
				m_VillageUserInfos[objID].m_VpInfo.playerCharBase.m_CharAi = m_VillageUserInfos[objID].m_VpInfo.playerCharBase.GetComponent<AutoAI>();
				m_VillageUserInfos[objID].m_VpInfo.playerCharBase.m_CharAi.Init(eAIType.ePC, m_VillageUserInfos[objID].m_VpInfo.playerCharBase.OnAiEventEnd);
				((AutoAI)m_VillageUserInfos[objID].m_VpInfo.playerCharBase.m_CharAi).SetCharacter_Auto( m_VillageUserInfos[objID].m_VpInfo );
				
				m_VillageUserInfos[objID].m_VpInfo.playerObj.SetActive( true );
 			}
		}
		
		yield return new WaitForSeconds(.1f);
		
	}
	
	
	// NPC 와의 거리 체크
	List<GameObject> CheckCharacterInTalkDistace( GameObject goPlayer )
	{
		// Collects the NPC objects lying strictly closer than 3 units to the player.
		List<GameObject> returnObj = new List<GameObject>() ;

		List<CharacterBase> stSc2CharInfoList = NpcManager.instance.m_monsterCharObjects ;

		for (int i = 0; i < stSc2CharInfoList.Count ; ++i )
		{
			if ( Vector3.Distance(goPlayer.transform.position, stSc2CharInfoList[i].transform.position ) < 3f)
			{
				returnObj.Add( stSc2CharInfoList[i].gameObject );
			}
		}

		return returnObj ;

	}
	
	
	public override void Initialize()
	{
		m_Managers = new List<IxbeTra>();
		// Resets to prepare so that the first Process call moves to play.
		m_eStatus = eSTATUS.ePREPARE;

	}
	
	public override void Process()
	{
		switch( m_eStatus )
		{
		case eSTATUS.ePREPARE:
			{
				
				// Prepare lasts exactly one Process call. The play and end states do nothing here.
				m_eStatus = eSTATUS.ePLAY;
			}
			break;
			
		case eSTATUS.ePLAY:
			{
				

			}
			break;
			
		case eSTATUS.eEND:
			{

			}
			break;
		}
	}
	
	public override void Destroy()
	{
		m_eStatus = eSTATUS.eEND;
		
		// Marks the end state, tears down effect resources, and clears the manager list only if
		// Initialize created it.
		EffectResourcesManager.instance.Destroy();
		
		if( m_Managers != null )
		{
			m_Managers.Clear();
		}
	}
}
