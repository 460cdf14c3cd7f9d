/*
 * Runs the raid party lobby screen. Awake caches the widgets of four party slots and hooks the
 * back button to ExitRaidParty. SetPartyInfo then mirrors RaidManager's member list into those
 * slots, spawning a character preview per member, and applies pending removals from
 * m_DeletedMembers. SetUtil shows either the host's invite, start and public-toggle buttons or a
 * waiting message for guests, and SetPublic reflects RaidManager.m_bPublicRaid. The buttons only
 * send network requests; this class changes RaidManager's data only by clearing member names and
 * filling missing equipment dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_RaidLobby : BaseScene
{
	/// <summary>
	/// Cached widgets of one party slot plus the character preview spawned into it; SetPartyInfo
	/// compares m_goCharacter and ClearSlot destroys it.
	/// </summary>
	private class RaidUserInfo
	{
		public UILabel m_lbSlotName;
		public UILabel m_lbSlotLevel;
		public UISprite m_spCharacterIcon;
		public UISprite m_spBackGround;
		public GameObject m_goCharacter;
		public Transform m_trPosition;
		public UISprite m_spMaster;
		public UILabel m_lbGuest;
	}

	/// <summary>
	/// One entry per party slot, in slot order 0 to 3; SetPartyInfo indexes it with a running slot
	/// counter.
	/// </summary>
	private List<RaidUserInfo> m_RaidUserInfo;
	/// <summary>
	/// Bottom panels for the host and for other members; SetUtil keeps one of them active and the
	/// other hidden.
	/// </summary>
	private GameObject m_goMaster;
	private GameObject m_goNoneMaster;

	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UI_BackButton tBackButton = (UI_BackButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		tBackButton.AddCallback(ExitRaidParty);

		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

		m_RaidUserInfo = new List<RaidUserInfo>();

		// Fixed slot count. The scene must contain Sp_PartySlot0 through Sp_PartySlot3, or Find
		// returns null and the following GetComponent call throws.
		int iPartySlotCount = 4;

		m_goMaster = transform.Find( "BottomUtilGroup/Master" ).gameObject;
		m_goNoneMaster = transform.Find( "BottomUtilGroup/NoneMaster" ).gameObject;

		GameObject CurStage = transform.Find("UI_Title/Lb_Title").gameObject;
		if (CurStage != null)
		{
			UILabel Label = CurStage.GetComponent<UILabel>();
			MapData mapData = RaidManager.instance.GetMapDataCurRaidDungeon();
			if (mapData != null)
			{
				Label.text = mapData.StageName;
			}
		}

		for (int iLoop = 0 ; iLoop < iPartySlotCount ; ++iLoop)
		{
			RaidUserInfo tRaidUserInfo = new RaidUserInfo();
			tRaidUserInfo.m_goCharacter = null;
			tRaidUserInfo.m_lbSlotName = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/Lb_Name").GetComponent<UILabel>();
			tRaidUserInfo.m_lbSlotLevel = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/Lb_Level").GetComponent<UILabel>();
			tRaidUserInfo.m_spCharacterIcon = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/Sp_CharacterIcon").GetComponent<UISprite>();
			tRaidUserInfo.m_spBackGround = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/Sp_BackGround").GetComponent<UISprite>();
			tRaidUserInfo.m_spMaster = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/Sp_PartyMasterDeco").GetComponent<UISprite>();
			tRaidUserInfo.m_lbGuest = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/Lb_Guest").GetComponent<UILabel>();
			tRaidUserInfo.m_trPosition = transform.Find("SlotGroup/Sp_PartySlot"+iLoop+"/CharacterPosition");

			// The host marker and guest label start hidden; SetPartyInfo turns on one of them for
			// each filled slot.
			tRaidUserInfo.m_spMaster.gameObject.SetActive(false);
			tRaidUserInfo.m_lbGuest.gameObject.SetActive(false);

			m_RaidUserInfo.Add(tRaidUserInfo);
		}
	}

	/// <summary>
	/// Works in three passes: fill slots from the member list, clear unused trailing slots, then
	/// empty the slots of members listed in m_DeletedMembers.
	/// </summary>
	public void SetPartyInfo()
	{
		// The host is chosen by comparing the raid master's name with the local player's name;
		// name equality is the only identity check used here.
		if (RaidManager.instance.m_MasterRaidName.Equals(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName))
		{
			SetUtil(true);
		}
		else 
		{
			SetUtil(false);
		}

		int iSrcIndex = -1;
		// uIndex counts filled slots, so members are packed into the first slots in list order.
		// For example, named members at list indices 0, 2 and 5 land in slots 0, 1 and 2. More
		// than four named members would index past m_RaidUserInfo.
		int uIndex = 0;
		for (int iLoop = 0 ; iLoop < RaidManager.instance.m_PartyMemberList.Length ; ++iLoop)
		{
			// Entries with a null name are empty or already removed and take no slot.
			if( null == RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.strName )
				continue;
			
			// A slot that already shows this member keeps its character, so repeated calls do not
			// spawn duplicate previews; only the host marker is refreshed.
			if( null == m_RaidUserInfo[uIndex].m_goCharacter || !string.Equals(m_RaidUserInfo[uIndex].m_lbSlotName.text, RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.strName) )
			{
				// A slot reassigned to a different member drops the previous preview before
				// spawning the new one.
				if( null != m_RaidUserInfo[uIndex].m_goCharacter )
				{
					Object.DestroyObject(m_RaidUserInfo[uIndex].m_goCharacter);
				}

				// The local player's own slot gets a distinct background sprite.
				if( true == RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.strName.Equals(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName) )
				{
					m_RaidUserInfo[uIndex].m_spBackGround.spriteName = "raid_party_me";
				}
				else
				{
					m_RaidUserInfo[uIndex].m_spBackGround.spriteName = "raid_party_on";
				}

				m_RaidUserInfo[uIndex].m_lbSlotName.text = RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.strName;
				m_RaidUserInfo[uIndex].m_lbSlotLevel.text = RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.level.ToString();
				
				// The icon is looked up by the member's index in m_PartyMemberList.
				SetCharacterIcon(uIndex, iLoop);
				
				// Gives the member an empty equipment dictionary instead of null before the
				// factory call; the dictionary is stored back on RaidManager's member info.
				if (RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.equipedItems == null)
				{
					RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
				}
				
				m_RaidUserInfo[uIndex].m_goCharacter = CharacterFactory.CreateCharacter(RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo, SceneManager.eMAP_CREATE_TYPE.UI);
				
				// Attaching to the slot's anchor and resetting the local transform puts the
				// preview on that anchor whatever placement the factory gave it.
				m_RaidUserInfo[uIndex].m_goCharacter.transform.parent = m_RaidUserInfo[uIndex].m_trPosition;
				m_RaidUserInfo[uIndex].m_goCharacter.transform.localPosition = Vector3.zero;
				m_RaidUserInfo[uIndex].m_goCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
				m_RaidUserInfo[uIndex].m_goCharacter.transform.localScale = Vector3.one;
			}

			// Runs for every named member, even when the preview was kept, so a change of host
			// updates the markers without respawning characters.
			if( RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.strName.Equals(RaidManager.instance.m_MasterRaidName) )
			{
				m_RaidUserInfo[uIndex].m_spMaster.gameObject.SetActive(true);
				m_RaidUserInfo[uIndex].m_lbGuest.gameObject.SetActive(false);
			}
			else
			{
				m_RaidUserInfo[uIndex].m_spMaster.gameObject.SetActive(false);
				m_RaidUserInfo[uIndex].m_lbGuest.gameObject.SetActive(true);
			}

			++uIndex;
		}

		// Slots after the last member are emptied; for example, three members leave slot 3
		// cleared.
		for (int iSlot = uIndex ; iSlot < m_RaidUserInfo.Count ; ++iSlot)
		{
			ClearSlot(m_RaidUserInfo[iSlot]);
			m_RaidUserInfo[iSlot].m_lbGuest.gameObject.SetActive(false);
		}

		// Removed members still had names during the first pass, so their slots were filled above
		// and are emptied here. The emptied slot stays in place and later slots do not shift until
		// the next call, after the names have been nulled.
		uIndex  = 0;
		for( int iLoop = 0 ; iLoop < RaidManager.instance.m_DeletedMembers.Length ; ++iLoop )
		{
			if( null == RaidManager.instance.m_DeletedMembers[iLoop] )
				continue;

			// Each name in m_DeletedMembers must resolve to a member, because the returned index
			// is used directly on m_PartyMemberList.
			iSrcIndex = RaidManager.instance.GetMemberIndexByName(RaidManager.instance.m_DeletedMembers[iLoop]);

			// The slot is found by the name its label shows, so only a slot still displaying that
			// member is cleared.
			for (int iLoop2 = 0 ; iLoop2 < m_RaidUserInfo.Count; ++iLoop2)
			{
				if (m_RaidUserInfo[iLoop2].m_lbSlotName.text.Equals(RaidManager.instance.m_PartyMemberList[iSrcIndex].rMemInfo.strName))
				{
					ClearSlot(m_RaidUserInfo[iLoop2]);
					
					int iIndex = PlayerManager.instance.GetPlayerIndexByName(RaidManager.instance.m_DeletedMembers[iLoop]);
					// The removed member's player object is hidden only when PlayerManager knows
					// the name and the object exists.
					if ((iIndex != -1) && (PlayerManager.instance.m_PlayerInfo[iIndex].playerObj != null))
					{
						PlayerManager.instance.m_PlayerInfo[iIndex].playerObj.SetActive(false);
					}
					break;
				}
			}
			
			// Nulling the name makes later calls skip this member, and clearing the entry keeps it
			// from being processed twice.
			RaidManager.instance.m_PartyMemberList[iSrcIndex].rMemInfo.strName = null;
			RaidManager.instance.m_DeletedMembers[iLoop] = null;
		}
	}

	/// <summary>
	/// Returns a slot to its empty look and destroys its preview; the guest label is not touched,
	/// so callers hide it where needed.
	/// </summary>
	private void ClearSlot(RaidUserInfo tRaidUserInfo)
	{
		tRaidUserInfo.m_lbSlotName.text = null;
		tRaidUserInfo.m_lbSlotLevel.text = null;
		tRaidUserInfo.m_spCharacterIcon.gameObject.SetActive(false);
		tRaidUserInfo.m_spBackGround.spriteName = "raid_party_off";
		tRaidUserInfo.m_spMaster.gameObject.SetActive(false);
		Object.DestroyObject(tRaidUserInfo.m_goCharacter);
	}

	/// <summary>
	/// nPlayerIndex selects the slot and nMemberIndex the entry in m_PartyMemberList. A job type
	/// outside the three cases leaves the icon visible with its previous sprite.
	/// </summary>
	private void SetCharacterIcon(int nPlayerIndex, int nMemberIndex)
	{
		m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.gameObject.SetActive(true);
		switch (RaidManager.instance.m_PartyMemberList[nMemberIndex].rMemInfo.jobType)
		{
		case eCharacter.eWarrior:
			m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.spriteName = "ico_worrior_S";
			break;
		case eCharacter.eArcher:
			m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.spriteName = "eArcher";
			break;
		case eCharacter.eWizard:
			m_RaidUserInfo[nPlayerIndex].m_spCharacterIcon.spriteName = "ico_magician_S";
			break;
		}
	}

	/// <summary>
	/// bCheckMaster is true when the local player is the host. EventDelegate.Set replaces any
	/// earlier handlers, so repeated calls do not stack click callbacks.
	/// </summary>
	private void SetUtil(bool bCheckMaster)
	{
		if (bCheckMaster)
		{
			m_goMaster.gameObject.SetActive(true);
			m_goNoneMaster.gameObject.SetActive(false);

			UIButton tUI = m_goMaster.transform.Find("Bt_Invite").GetComponent<UIButton>();
			EventDelegate.Set(tUI.onClick, ClickInviteButton);
			tUI = m_goMaster.transform.Find("Bt_Start").GetComponent<UIButton>();
			EventDelegate.Set(tUI.onClick, ClickStartButton);
			tUI = m_goMaster.transform.Find("Bt_ChangePublinc").GetComponent<UIButton>();
			EventDelegate.Set(tUI.onClick, ClickChangePublicButton);
		}
		else 
		{
			m_goMaster.gameObject.SetActive(false);
			m_goNoneMaster.gameObject.SetActive(true);
			
			UILabel tLabel = m_goNoneMaster.transform.Find("Lb_Guide").GetComponent<UILabel>();
			tLabel.text = "파티원을 모으는 중입니다\n잠시만 기다려 주세요......";
		}

		// Runs for both roles. SetPublic reads widgets under the host panel even when that panel
		// is inactive, and Transform.Find also searches inactive children.
		SetPublic();
	}

	/// <summary>
	/// Shows exactly one of the open and closed room markers. Once the raid is public, the toggle
	/// button is disabled.
	/// </summary>
	public void SetPublic()
	{
		UIButton tBtn = m_goMaster.transform.Find("Bt_ChangePublinc").GetComponent<UIButton>();
		UILabel tLb = m_goMaster.transform.Find("Bt_ChangePublinc/Lb_Invite").GetComponent<UILabel>();
		Transform tCloseRoom = this.transform.Find ("UI_RoomState/Sp_RoomClose");
		Transform tOpenRoom = this.transform.Find ("UI_RoomState/Sp_RoomOpen");
		tCloseRoom.gameObject.SetActive (false);
		tOpenRoom.gameObject.SetActive (false);
		if (RaidManager.instance.m_bPublicRaid)
		{
			tBtn.isEnabled = false;
			tOpenRoom.gameObject.SetActive (true);
		}
		else
		{
			tLb.text = "공개 방 전환";
			tCloseRoom.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Back-button callback. It wipes the slot list and RaidManager's pending removals and member
	/// names, resets the game mode to none, then tells the server the player left.
	/// </summary>
	void ExitRaidParty()
	{
		m_RaidUserInfo.Clear();
		// Reset Delete Member
		for (int iLoop = 0 ; iLoop < RaidManager.instance.m_DeletedMembers.Length ; ++iLoop)
		{
			RaidManager.instance.m_DeletedMembers[iLoop]= null;
		}
		
		// Raid 유저 정보를 초기화 시켜 준다
		for (int iLoop = 0 ; iLoop < RaidManager.instance.m_PartyMemberList.Length ; ++iLoop)
		{
			if (RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo != null)
			{
				RaidManager.instance.m_PartyMemberList[iLoop].rMemInfo.strName = null;
			}
		}
		
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		NetworkManager.instance.networkSender.SendExitRaid();
	}

	void ClickInviteButton()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidInvite);
	}

	/// <summary>
	/// The start request is sent only when a map exists for dungeonID, and only after its theme
	/// index is stored in InGameManager.
	/// </summary>
	void ClickStartButton()
	{
		MapData mapData = MapManager.instance.GetMapDataByStageIndex(RaidManager.instance.dungeonID);
		if (mapData != null)
		{
			InGameManager.instance.m_CurTheme = mapData.ThemeIndex;

			NetworkManager.instance.networkSender.SendStartMulti();
		}
	}

	/// <summary>
	/// Requests the opposite of the current public flag. The local flag is not changed here, so
	/// SetPublic keeps showing the old state until m_bPublicRaid is updated elsewhere.
	/// </summary>
	void ClickChangePublicButton()
	{
		NetworkManager.instance.networkSender.SendChangePublic(!RaidManager.instance.m_bPublicRaid);
	}
}
