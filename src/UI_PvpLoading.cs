/*
 * Builds the PvP loading screen. Awake caches the sprites, labels and character anchors by child
 * path, and hides the countdown and the opponent's icon, name and score. SetPlayer walks
 * RaidManager's party list. It fills the local player's panel from PlayerManager's own info and
 * the opponent's panel from level factors plus equipped-item bonuses, and places a UI character
 * model for each. Filling the opponent's panel is what starts the StartPvp coroutine, which shows
 * a three-second countdown and then switches InGameManager into PvP mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_PvpLoading : BaseUIComponent
{
	#region private Variable

	UISprite						m_spCount;			// 3,2,1 카운트다운

	UISprite						m_spMyUserIcon;
	UILabel							m_lbMyLevelUserName;
	UILabel							m_lbMyAccumulateScore;
	GameObject						m_gobjMyCharacterPosition;

	UISprite						m_spOtherUserIcon;
	UILabel							m_lbOtherLevelUserName;
	UILabel							m_lbOtherAccumulateScore;
	GameObject						m_gobjOtherCharacterPosition;

	Transform						myInfoObj;
	Transform						otherInfoObj;

	int								m_nCount;

	/// <summary>
	/// Set to true once an opponent's panel has been filled in SetPlayer.
	/// </summary>
	bool							m_bOtherPlayerFind;
    #endregion

    #region public Variable

        public float m_fTime=0.5f;
        public float m_LoadApplyTime=5;//로드타임 적용 기준
    #endregion
	
	#region Unity_Func

	/// <summary>
	/// Every child path is a fixed string, so renaming a node in the prefab makes FindChild return
	/// null and the chained GetComponent or SetActive call throw. The opponent's icon, name and
	/// score start hidden so nothing shows before SetPlayer fills them. Awake also raises
	/// InGameManager's load-time check flag as soon as this screen wakes.
	/// </summary>
	void Awake()
	{
		m_spCount						= transform.FindChild("Sp_Count").GetComponent<UISprite>();
		m_spCount.gameObject.SetActive(false);

		myInfoObj						= this.transform.FindChild("UI_MyInfo");

		m_spMyUserIcon					= myInfoObj.FindChild("Sp_MyUserIconBackground/Sp_MyUserIcon").GetComponent<UISprite>();
		m_lbMyLevelUserName				= myInfoObj.FindChild("Lb_MyLevelName").GetComponent<UILabel>();
		m_lbMyAccumulateScore			= myInfoObj.FindChild("Lb_MyScore/Lb_MyAccumulateScore").GetComponent<UILabel>();

		otherInfoObj					= this.transform.FindChild("UI_OtherInfo");

		m_spOtherUserIcon				= otherInfoObj.FindChild("Sp_OtherUserIconBackground/Sp_OtherUserIcon").GetComponent<UISprite>();
		m_spOtherUserIcon.gameObject.SetActive(false);
		m_lbOtherLevelUserName			= otherInfoObj.FindChild("Lb_OtherLevelName").GetComponent<UILabel>();
		m_lbOtherLevelUserName.gameObject.SetActive(false);
		m_lbOtherAccumulateScore		= otherInfoObj.FindChild("Lb_OtherScore/Lb_OtherAccumulateScore").GetComponent<UILabel>();
		m_lbOtherAccumulateScore.gameObject.SetActive(false);

		m_gobjMyCharacterPosition		= transform.FindChild("UI_Characters/MyCharacterPosition").gameObject;
		m_gobjOtherCharacterPosition	= transform.FindChild("UI_Characters/OtherCharacterPosition").gameObject;

        ///부하측정 플래그
        InGameManager.instance.m_bStartCheckLoadTime = true;
        
    }
	#endregion
	/// <summary>
	/// Must run after Awake, since it writes to the labels and anchors cached there. Members with a
	/// null name are skipped. The member whose name equals the local player's goes to the left
	/// panel, and every other named member goes through the opponent branch, which also starts the
	/// countdown.
	/// </summary>
	public void SetPlayer()	
	{
		for(int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
		{
			if(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName != null)
            {
                
                // The match uses string.Equals, so it is exact and case-sensitive; a different
                // spelling or case sends the local player down the opponent branch.
                if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName.Equals(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName) == true)
				{
					#region Character Full Info
					PlayerInfo						myInfo					= PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

					m_lbMyLevelUserName.text								= myInfo.strName;

					UILabel							lbMyLevel				= myInfoObj.FindChild("Lb_MyLevel").GetComponent<UILabel>();
					UILabel							lbMyAtk					= myInfoObj.FindChild("Lb_Atk").GetComponent<UILabel>();
					UILabel							lbMyAtkValue			= lbMyAtk.transform.FindChild("Lb_Value").GetComponent<UILabel>();
					UILabel							lbMyDef					= myInfoObj.FindChild("Lb_Def").GetComponent<UILabel>();
					UILabel							lbMyDefValue			= lbMyDef.transform.FindChild("Lb_Value").GetComponent<UILabel>();
					UILabel							lbMyHp					= myInfoObj.FindChild("Lb_HP").GetComponent<UILabel>();
					UILabel							lbMyHpValue				= lbMyHp.transform.FindChild("Lb_Value").GetComponent<UILabel>();
					UILabel							lbMyScore				= myInfoObj.FindChild("Lb_MyScore").GetComponent<UILabel>();
					UILabel							lbMyScoreValue			= lbMyScore.transform.FindChild("Lb_MyAccumulateScore").GetComponent<UILabel>();
					UILabel							lbMyRank				= myInfoObj.FindChild("Lb_MyRank").GetComponent<UILabel>();
					UILabel							lbMyRankValue			= lbMyRank.transform.FindChild("Lb_rank").GetComponent<UILabel>();

					// The localized short-level text is joined with a space and the level, so
					// level 25 shows as that text followed by " 25".
					lbMyLevel.text											= string.Format(CDataManager.m_LocalText["level_short"] + " {0}", myInfo.level);
					lbMyAtk.text											= CDataManager.m_LocalText["status_attack"];
					// Attack is level attack plus item attack read from the already computed
					// damage data. The sum is a float, so any fraction in the item part is shown,
					// unlike the opponent's truncated value.
					lbMyAtkValue.text										= (myInfo.playerCharBase.damageCalculationData.nLV_ATTACK + myInfo.playerCharBase.damageCalculationData.fITEM_ATTACK).ToString();
					lbMyDef.text											= CDataManager.m_LocalText["status_defense"];
					lbMyDefValue.text										= myInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE.ToString();
					lbMyHp.text												= CDataManager.m_LocalText["status_hp"];
					lbMyHpValue.text										= myInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT.ToString();
					lbMyScore.text											= CDataManager.m_LocalText["pvp_score"];
					lbMyScoreValue.text										= myInfo.m_PvpInfo.stackedPoint.ToString();
					lbMyRank.text											= CDataManager.m_LocalText["rank_index"];
					lbMyRankValue.text										= myInfo.m_PvpInfo.myRank.ToString();
					// The rank text is filled above but both rank labels are then hidden, on this
					// panel as on the opponent's.
					lbMyRank.gameObject.SetActive(false);
					lbMyRankValue.gameObject.SetActive(false);
					#endregion

					#region Create My Character Model
					// Makes sure the member info carries a dictionary, even an empty one, when it
					// is handed to CharacterFactory.CreateCharacter.
					if(RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems == null)
					{
						RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems		= new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
					}

					GameObject						myModel					= CharacterFactory.CreateCharacter(RaidManager.instance.m_PartyMemberList[i].rMemInfo, SceneManager.eMAP_CREATE_TYPE.UI);

					myModel.transform.parent								= m_gobjMyCharacterPosition.transform;
					// The model sits 7 units along the anchor's local z, is turned 180 degrees
					// about y and is reset to unit scale; the opponent's model gets the same
					// placement under its own anchor.
					myModel.transform.localPosition							= new Vector3(0f, 0f, 7f);
					myModel.transform.localRotation							= Quaternion.Euler(new Vector3(0f, 180f, 0f));
					myModel.transform.localScale							= Vector3.one;
					#endregion

					m_spMyUserIcon.spriteName								= GetClassIconName(RaidManager.instance.m_PartyMemberList[i].rMemInfo.jobType);
				}
				else
				{
					#region Character Full Info
					PlayerInfo						otherInfo				= PlayerManager.instance.m_PlayerInfo[1];
					// The opponent's base stats come from GetFactorInfo for the member's level,
					// not from precomputed damage data like the local player's.
					FactorListInfo					otherStateInfo			= PlayerManager.instance.GetFactorInfo(RaidManager.instance.m_PartyMemberList[i].rMemInfo, (int)RaidManager.instance.m_PartyMemberList[i].rMemInfo.level);

					m_lbOtherLevelUserName.text								= RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName;
					m_lbOtherLevelUserName.gameObject.SetActive(true);

					UILabel							lbOtherLevel			= otherInfoObj.FindChild("Lb_OtherLevel").GetComponent<UILabel>();
					UILabel							lbOtherAtk				= otherInfoObj.FindChild("Lb_Atk").GetComponent<UILabel>();
					UILabel							lbOtherAtkValue			= lbOtherAtk.transform.FindChild("Lb_Value").GetComponent<UILabel>();
					UILabel							lbOtherDef              = otherInfoObj.FindChild("Lb_Def").GetComponent<UILabel>();
					UILabel							lbOtherDefValue			= lbOtherDef.transform.FindChild("Lb_Value").GetComponent<UILabel>();
					UILabel							lbOtherHp				= otherInfoObj.FindChild("Lb_HP").GetComponent<UILabel>();
					UILabel							lbOtherHpValue			= lbOtherHp.transform.FindChild("Lb_Value").GetComponent<UILabel>();
					UILabel							lbOtherScore			= otherInfoObj.FindChild("Lb_OtherScore").GetComponent<UILabel>();
					UILabel							lbOtherScoreValue		= lbOtherScore.transform.FindChild("Lb_OtherAccumulateScore").GetComponent<UILabel>();
					UILabel							lbOtherRank				= otherInfoObj.FindChild("Lb_OtherRank").GetComponent<UILabel>();
					UILabel							lbOtherRankValue		= lbOtherRank.transform.FindChild("Lb_rank").GetComponent<UILabel>();
					lbOtherRank.gameObject.SetActive(false);
					lbOtherRankValue.gameObject.SetActive(false);

					float 							calStateInfo_Attack		= otherStateInfo.m_nLV_ATTACK;
					// Level defense is cut to an int before item defense is added, so 12.9 level
					// defense plus 5.5 from items gives 17.5, which then shows as "17".
					int								calStateInfo_Defense	= (int)otherStateInfo.m_fLV_DEFENSE;
					float 							calItemInfo_Attack		= 0;
					float 							calItemInfo_HP			= 0;
					float 							calItemInfo_Defense		= 0;

					// Empty equipment slots (null values) add nothing; each equipped item adds its
					// enchant- and grade-adjusted attack, HP and defense from InGameItemManager.
					foreach(KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> Item in RaidManager.instance.m_PartyMemberList[i].rMemInfo.curEquipItems.m_dicItems)
					{
						if(Item.Value != null)
						{
							calItemInfo_Attack		+= InGameItemManager.instance.GetLevelUp_WeaponAttack(Item.Value.ItemSubKind, Item.Value.enchantLevel, Item.Value.baseItemAttack, Item.Value.Grade);
							calItemInfo_HP			+= InGameItemManager.instance.GetLevelUp_HP(Item.Value.ItemSubKind, Item.Value.enchantLevel, Item.Value.baseItemMaxHP, Item.Value.Grade);
							calItemInfo_Defense		+= InGameItemManager.instance.GetLevelUp_Defense(Item.Value.ItemSubKind, Item.Value.enchantLevel, Item.Value.baseItemDefense, Item.Value.Grade);
						}
					}

					// The totals are cast to uint for display, so a fraction is dropped, e.g. 98.7
					// becomes "98". HP is shown as level HP plus the item total.
					float							totalAttack				= calStateInfo_Attack + calItemInfo_Attack;
					float							totalDefense				= calStateInfo_Defense + calItemInfo_Defense;

					lbOtherLevel.text										= string.Format(CDataManager.m_LocalText["level_short"] + " {0}", RaidManager.instance.m_PartyMemberList[i].rMemInfo.level);
					lbOtherAtk.text											= CDataManager.m_LocalText["status_attack"];
					lbOtherAtkValue.text									= ((uint)totalAttack).ToString();
					lbOtherDef.text											= CDataManager.m_LocalText["status_defense"];
					lbOtherDefValue.text									= ((uint)totalDefense).ToString();
					lbOtherHp.text											= CDataManager.m_LocalText["status_hp"];
					// Unlike attack and defense, this sum is not cast, so a fractional item HP
					// total is shown with its decimals.
					lbOtherHpValue.text										= (otherStateInfo.m_nLV_MAX_HP + calItemInfo_HP).ToString();
					lbOtherScore.text										= CDataManager.m_LocalText["pvp_score"];
					// The opponent's score and rank come from the party member entry, not from a
					// PlayerInfo.
					lbOtherScoreValue.text									= RaidManager.instance.m_PartyMemberList[i].pvpScore.ToString();
					m_lbOtherAccumulateScore.gameObject.SetActive(true);
					lbOtherRank.text										= CDataManager.m_LocalText["rank_index"];
					lbOtherRankValue.text									= RaidManager.instance.m_PartyMemberList[i].pvpRank.ToString();
					#endregion

					#region Create Other Character Model
					if(RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems == null)
					{
						RaidManager.instance.m_PartyMemberList[i].rMemInfo.equipedItems		= new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
					}

					InGameManager.instance.LoadAllOtherPlayerItems();
					GameObject						otherModel				= CharacterFactory.CreateCharacter(RaidManager.instance.m_PartyMemberList[i].rMemInfo, SceneManager.eMAP_CREATE_TYPE.UI);

					otherModel.transform.parent								= m_gobjOtherCharacterPosition.transform;
					otherModel.transform.localPosition						= new Vector3(0f, 0f, 7f);
					otherModel.transform.localRotation						= Quaternion.Euler(new Vector3(0f, 180f, 0f));
					otherModel.transform.localScale							= Vector3.one;
					#endregion

					m_spOtherUserIcon.spriteName							= GetClassIconName(RaidManager.instance.m_PartyMemberList[i].rMemInfo.jobType);
					m_spOtherUserIcon.gameObject.SetActive(true);

					m_bOtherPlayerFind										= true;

                    /// 결투시작 최종
                    InGameManager.instance.m_bFinishFloor = true;
                    // The floor is marked finished and event triggers are cleared before the
                    // countdown begins.
                    EventTriggerManager.instance.CleanEventTrigger();
                    Debug.Log("UI_PvpLoading 결투시작 !!!!!!!!");
                    // The coroutine is started by name, so renaming StartPvp without changing this
                    // string stops the countdown from running.
                    StartCoroutine("StartPvp");

                    
				}
                
            }
            
        }
	}
    /// <summary>
    /// Shows the 3, 2 and 1 sprites for one second each, then calls SetPvpMode after about three
    /// seconds; the sprite is left showing the last frame.
    /// </summary>
    IEnumerator StartPvp()
    {
        m_spCount.spriteName = "img_text_3";
        m_spCount.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        m_spCount.spriteName = "img_text_2";
        yield return new WaitForSeconds(1.0f);

        m_spCount.spriteName = "img_text_1";
        yield return new WaitForSeconds(1.0f);

        InGameManager.instance.SetPvpMode();
    }
    /// <summary>
    /// eWarrior maps to "warrior_icon", eWizard and eArcher both map to "mage_icon", and any other
    /// job type returns an empty sprite name.
    /// </summary>
    string GetClassIconName(eCharacter p_eCharacterType)
	{
		string				strImageName		= string.Empty;

		switch(p_eCharacterType)
		{
			case eCharacter.eWarrior:		strImageName = "warrior_icon";			break;
			case eCharacter.eWizard:
			case eCharacter.eArcher:		strImageName = "mage_icon";				break;
		}
		return strImageName;
	}
			
}
