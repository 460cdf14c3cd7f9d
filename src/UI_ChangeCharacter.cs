/*
 * Character selection screen: lists the user's characters in a scrolling table, shows a 3D model
 * of the selected one, and starts, switches or deletes characters. Awake gives InitContent to
 * KSTableUtil, which calls it for each slot, and slot 0 starts out selected. Selecting a slot runs
 * the SetCharacter coroutine, which rebuilds the model. The start button either returns to the
 * previous scene for the character already in play, or swaps the playing character and sends a
 * select request. Deleting goes through a warning popup, plus a second confirmation popup from
 * level 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ChangeCharacter : BaseScene 
{
	UI_CharacterLobbyContent m_selectedContent;
	CharacterLobbyInfo m_deletedCharacter;

	GameObject m_goCharacter;

	/// <summary>
	/// Holds every slot component created by InitContent, including slots past the last character.
	/// </summary>
	List<UI_CharacterLobbyContent> m_contents = new List<UI_CharacterLobbyContent> ();

	public UI_CharacterLobbyContent SelectedContent
	{
		get{	return m_selectedContent;		}
	}

	public CharacterLobbyInfo DeletedCharacter
	{
		get{	return m_deletedCharacter;		}
	}

	void Awake()
	{
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.TopInfo);
		
		UtilManager.instance.SetTicketPointUI (UtilManager.instance.m_CurTpState);
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.BackButton);

		UIButton btStart = transform.Find ("UI_FrontPanel/Bt_GameStart").GetComponent<UIButton> ();
		EventDelegate.Set (btStart.onClick, () =>
			{
				ClickStartButton();
			});

		ObteVex.KSTableUtil tableUtil	= transform.Find ("UI_Slot").gameObject.AddComponent<ObteVex.KSTableUtil>();
		// InitContent runs once per slot, with the number of characters as the item count.
		tableUtil.SetInit (InitContent, UserManager.instance.m_CharacterInfos.Count);

		UISprite arrowUp = transform.Find ("UI_FrontPanel/Sp_UpArrow").GetComponent<UISprite> ();
		UISprite arrowDown = transform.Find ("UI_FrontPanel/Sp_DownArrow").GetComponent<UISprite> ();

		tableUtil.SetArrow (arrowUp, arrowDown);
	}
	
	void Start () 
	{
	}
	
	void ClickSlot( UI_CharacterLobbyContent content )
	{
		// Only slots that have a character are deselected; empty slots keep their state.
		for (int i = 0; i < m_contents.Count; i++) 
		{
			if (m_contents[i].CharacterInfo != null) 
			{
				m_contents[i].SetState (UI_CharacterLobbyContent.eSTATE.NONSELECT);
			}
		}

		content.SetState (UI_CharacterLobbyContent.eSTATE.SELECT);
		m_selectedContent	= content;

		StartCoroutine (SetCharacter(content.CharacterInfo));
	}

	/// <summary>
	/// nRealIndex indexes UserManager's character list. Slots at or past its count are added to
	/// m_contents but are never initialised.
	/// </summary>
	void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		UI_CharacterLobbyContent content = go.AddComponent<UI_CharacterLobbyContent> ();
		
		m_contents.Add (content);

		if (nRealIndex >= UserManager.instance.m_CharacterInfos.Count)
			return;
		
		CharacterLobbyInfo characterLobbyInfo	= UserManager.instance.m_CharacterInfos [nRealIndex];
		
		content.Init (characterLobbyInfo, () =>
			{
				ClickSlot(content);
			},
		              
		              () =>
		              {
						  ShowWarningPopup (characterLobbyInfo);
		              },
		              null );

		if (nRealIndex == 0)
		{
			content.SetState( UI_CharacterLobbyContent.eSTATE.SELECT );
			m_selectedContent	= content;
			
			StartCoroutine (SetCharacter(characterLobbyInfo));
		}
		else 
		{
			content.SetState( UI_CharacterLobbyContent.eSTATE.NONSELECT );
		}
	}

	void CreateCharacter()
	{
		SceneManager.instance.SetSceneState (SceneManager.eSCENE_STATE.CreateCharacter);
	}

	void ClickStartButton()
	{
		if (m_selectedContent != null) 
		{
			// Characters are matched by name: choosing the one already in play just goes back.
			if( m_selectedContent.CharacterInfo.playerInfo.strName.Equals( UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName ) )
				SceneManager.instance.GoPrevScene();
			else
			{
				// The channel index is saved before the current character info is switched to the
				// selected character, then put back on the new info.
				long channelIdx = UserManager.instance.m_CurPlayingCharInfo.ChannelIDX;
				UserManager.instance.SetCurrentPlayingCharacterInfo (UserManager.instance.m_CharacterInfos.IndexOf (m_selectedContent.CharacterInfo));	
				UserManager.instance.m_CurPlayingCharInfo.SetChannelIndex (channelIdx);

				// The current player's object is destroyed and the player list emptied before the
				// select request is sent.
				Destroy (PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX].playerObj);
				PlayerManager.instance.m_PlayerInfo [PlayerManager.MYPLAYER_INDEX] = null;
				PlayerManager.instance.m_PlayerInfo.Clear ();

				NetworkManager.instance.networkSender.SendSelectCharacterReq( UserManager.instance.m_CurPlayingCharInfo.UniqueIndex );
				MyLobbyManager.instance.SetReload (true);
			}
		}	
		else
		{
			PopupManager.instance.ShowPopupOneButton ("캐릭터를 선택해주세요", CDataManager.m_LocalText["ok"], null, false);
		}
	}
	
	IEnumerator SetCharacter( CharacterLobbyInfo selecedCharacter )
	{
		// Waits one frame before building the model, as a Unity coroutine does for any yielded
		// value that is not a yield instruction.
		yield return true;

		InventoryManager.instance.nInventoryMaxCount	= selecedCharacter.playerInfo.m_nInventoryMaxSlotCount;

		if (m_goCharacter != null) 
		{
			// DestroyImmediate removes the old model at once, so only one model sits under the
			// anchor.
			DestroyImmediate (m_goCharacter);
		}

		// If the character has no equipped-items dictionary yet, an empty one is created before it
		// goes to the factory.
		if (selecedCharacter.playerInfo.equipedItems == null)
			selecedCharacter.playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject > ();

		m_goCharacter = CharacterFactory.CreateCharacter( selecedCharacter.playerInfo, SceneManager.eMAP_CREATE_TYPE.UI );
		
		Transform trPosition	= transform.FindChild( "UI_FrontPanel/UI_CharacterPosition/Position" );
		
		Vector3 anchorPosition	= trPosition.localPosition;
		// The anchor's z is set to 600 on every call. The model is then scaled to 0.7, parented to
		// the anchor at its origin and turned 180 degrees about Y.
		anchorPosition.z		= 600f;
		trPosition.localPosition 	= anchorPosition;
		
		m_goCharacter.transform.localScale	= Vector3.one * 0.7f;
		m_goCharacter.transform.parent		= trPosition;
		m_goCharacter.transform.localPosition	= new Vector3 (0.0f, 0.0f, 0.0f);
		m_goCharacter.transform.localRotation	= Quaternion.Euler(new Vector3( 0.0f, 180.0f, 0.0f ));
	}
	
	void ClickDelete( CharacterLobbyInfo characterLobbyInfo )
	{
		long level	= characterLobbyInfo.playerInfo.level;

		// Characters at level 10 or above need a second confirmation popup; lower levels are
		// deleted straight away.
		if (10 <= level) 
		{
			UI_DeleteCharacterPopup deleteCharacterPopup	= (UI_DeleteCharacterPopup)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.DeleteCharacterPopup);

			deleteCharacterPopup.Init (()=>
				{
					SendDelete(characterLobbyInfo);
				});	
		}
		else 
		{
			SendDelete(characterLobbyInfo);
		}
	}

	void SendDelete( CharacterLobbyInfo characterLobbyInfo )
	{
		// Stored before the request is sent and exposed through DeletedCharacter.
		m_deletedCharacter	= characterLobbyInfo;
		NetworkManager.instance.networkSender.SendDeleteCharacter (characterLobbyInfo.UniqueIndex);
	}

	void ShowWarningPopup( CharacterLobbyInfo characterLobbyInfo )
	{
		PopupManager.instance.ShowPopupTwoButton ("캐릭터의 모든 정보가 삭제됩니다.\n삭제된 캐릭터는 고객센터에서\n복구 신청이 가능합니다.", CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],null, () =>{
			ClickDelete(characterLobbyInfo);    
		}, string.Empty);
	}
}
