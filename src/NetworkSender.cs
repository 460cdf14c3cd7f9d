/*
 * Builds request messages for the game server from client-side state and hands each one to
 * NetworkManager.instance.SendMessageToNetwork together with its matching MessageType. Most Send
 * methods create a fresh request object, fill it from their arguments or by reading singleton
 * managers (PlayerManager, UserManager, LocalDBManager, InventoryManager, NpcManager,
 * InGameManager, MissionManager), and send it at once; many first switch SceneManager to its
 * Indicator component. The Get...ForSending and ForPutIn helpers each turn one local record at an
 * index into a message sub-structure, so the Send methods can loop over a local list and append
 * the results. The class's own state is m_bSendStopCoroutineMsg, which silences the heartbeat and
 * PvP ticket-time checks, and CLIENT_VERSION, which goes out with login. Wherever a mission list
 * is sent, LocalDBManager.PutMissionLocalDB runs before that list is read.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;
using Fun;
using MessageType = Fun.MessageType;

public class NetworkSender
{
    /// <summary>
    /// When true, SendCheck4v4PvpTicketTime and SendHeartBeatReq return at once without building or
    /// sending anything. It starts false and no method of this class changes it, so whatever needs
    /// those two messages stopped must set it from outside, and clear it again to resume them.
    /// </summary>
    public bool m_bSendStopCoroutineMsg = false;
    /// <summary>
    /// Copied verbatim into LoginReq.client_version by SendLogin. It is a public instance field,
    /// not a constant, so its value can be replaced on a given NetworkSender before login is sent.
    /// </summary>
    public string CLIENT_VERSION = "91";

    /// <summary>
    /// Does no setup; every Send method reads what it needs from the singleton managers at the
    /// moment it is called.
    /// </summary>
    public NetworkSender()
    {
    }

    /// <summary>
    /// Sends a single login per touch: the m_bNetTouch flag on NetworkManager is checked and set
    /// here, so a second call before other code clears the flag does nothing at all, not even
    /// showing the indicator. ID and changedID are copied unchanged, along with the client version,
    /// a user mail value and a fixed market type string.
    /// </summary>
    public void SendLogin(string ID, string changedID)
    {
        if (NetworkManager.instance.m_bNetTouch == false)
        {
            NetworkManager.instance.m_bNetTouch = true;
            SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

            LoginReq pkt = new LoginReq();

            // The email read from SOLVITIX.CGPGS.USER_EMAIL is saved to PlayerPrefs under
            // "user_mail" whenever it is non-null, so the last known address survives into later
            // sessions.
            string USER_EMAIL = SOLVITIX.CGPGS.USER_EMAIL;

            if(USER_EMAIL == null)
            {
                USER_EMAIL = "NONE";
            }
            else
            {
                PlayerPrefs.SetString("user_mail", USER_EMAIL);
            }

            pkt.id = ID;
            pkt.changed_id = changedID;
            pkt.client_version = CLIENT_VERSION;

            // The stored PlayerPrefs value takes priority; the "NONE" placeholder is only sent
            // when the email is null and nothing was ever stored. Example: first login with a null
            // email sends "NONE"; after one login with a real address, a later login with a null
            // email still sends that stored address.
            if (PlayerPrefs.HasKey("user_mail") == true)
            {
                pkt.user_mail = PlayerPrefs.GetString("user_mail");
            }            
            else
            {
                pkt.user_mail = USER_EMAIL;
            }

            // The market type is fixed here, whereas SendPurchaseShopItemReq takes it as an
            // argument.
            pkt.market_type = "GOOGLE";
            NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_LOGIN_REQ);
        }
    }

    /// <summary>
    /// Shows the indicator and sends an empty LogOutReq. Unlike SendLogin there is no guard flag,
    /// so each call sends another request.
    /// </summary>
    public void SendLogOut()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        LogOutReq pkt = new LogOutReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_LOGOUT_REQ);
    }

    /// <summary>
    /// Sends the chosen class and name as given; no indicator is shown and no validation of the
    /// name is done on this side.
    /// </summary>
    public void SendCreateCharacter(CharacterClass eClass, string strName)
    {
        CreateCharacterReq pkt = new CreateCharacterReq();
        pkt.attrclass = eClass;
        pkt.name = strName;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CREATE_CHARACTER_REQ);
    }

    /// <summary>
    /// Identifies the character only by its server unique index; nothing local is changed before
    /// the reply.
    /// </summary>
    public void SendDeleteCharacter(long nUniqueIndex)
    {
        DeleteCharacterReq pkt = new DeleteCharacterReq();
        pkt.character_uid = nUniqueIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_DELETE_CHARACTER_REQ);
    }

    /// <summary>
    /// Shows the indicator, then asks the server to select the character with this unique index.
    /// </summary>
    public void SendSelectCharacterReq(long nUniqueIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        SelectCharacterReq pkt = new SelectCharacterReq();
        pkt.character_uid = nUniqueIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SELECT_CHARACTER_REQ);
    }

    /// <summary>
    /// Converts InventoryManager.instance.inventoryItems[idx] into a ClintItemDBInfo: code, level,
    /// server uid and equip state, then every random option, then socket and jewel data for items
    /// whose kind is not ETC, and finally four stat entries. idx must be a valid index into
    /// inventoryItems or the indexer fails before anything is returned.
    /// </summary>
    private ClintItemDBInfo GetItemInfoFromInventory(int idx)
    {
        ClintItemDBInfo peritem = new ClintItemDBInfo();
        peritem.code = InventoryManager.instance.inventoryItems[idx].ItemCode;
        peritem.level = InventoryManager.instance.inventoryItems[idx].m_lLevel;
        peritem.uids = InventoryManager.instance.inventoryItems[idx].m_lServerUniqueId;
        peritem.equipState = InventoryManager.instance.inventoryItems[idx].m_eState;
        // Random options are copied in list order; the affect code enum is cast to int for the
        // message.
        for (int j = 0; j < InventoryManager.instance.inventoryItems[idx].m_randomOptions.Count; j++)
        {
            ItemRandomOption itemrandomop = new ItemRandomOption();

            itemrandomop.affect = (int)InventoryManager.instance.inventoryItems[idx].m_randomOptions[j].affectCode;
            itemrandomop.value = InventoryManager.instance.inventoryItems[idx].m_randomOptions[j].value;

            peritem.rand_option.Add(itemrandomop);
        }

        //No need To Make jewel or socket Information
        if (InventoryManager.instance.inventoryItems[idx].ItemKind != ItemData.eITEM_KIND.ETC)
        {
            // socketIdx is the position in SocketProp, and a socket is only added when its grade
            // cast to uint is non-zero, so socket_prop can have gaps. Example: grades [2, 0, 1]
            // produce two entries with socketIdx 0 and 2.
            for (int socketIndex = 0; socketIndex < InventoryManager.instance.inventoryItems[idx].SocketProp.Count; socketIndex++)
            {
                ItemSocketProperty serialize_socket = new ItemSocketProperty();
                serialize_socket.socketIdx = (uint)socketIndex;
                serialize_socket.jewel_kind = (uint)InventoryManager.instance.inventoryItems[idx].SocketProp[socketIndex].grade;
                if (serialize_socket.jewel_kind != 0)
                {
                    peritem.socket_prop.Add(serialize_socket);
                }
            }
            // Each non-null slot of m_jewels adds one JewelInfo holding only the jewel's ItemCode;
            // socket, option type and value, and inputTime are all set to 0, so the slot position
            // is not carried. Example: m_jewels [A, null, B] yields two entries, A then B.
            for (int jewelIndex = 0; jewelIndex < InventoryManager.instance.inventoryItems[idx].m_jewels.Length; jewelIndex++)
            {
                if (InventoryManager.instance.inventoryItems[idx].m_jewels[jewelIndex] != null)
                {
                    JewelInfo serialize_jewel = new JewelInfo();
                    serialize_jewel.socket = 0;
                    serialize_jewel.id = InventoryManager.instance.inventoryItems[idx].m_jewels[jewelIndex].ItemCode;
                    serialize_jewel.option = new StatInfo();
                    serialize_jewel.option.type = 0;
                    serialize_jewel.option.value = 0;
                    serialize_jewel.inputTime = 0;

                    peritem.jewels.Add(serialize_jewel);
                }
            }
        }

        {
            // These four entries are added for every item, ETC included, always in the order
            // kAttackMin, kAttackMax, kHp, kDefense, each with the item's ratio field as its
            // value.
            StatInfo statData = new StatInfo();
            statData.type = (long)StatType.kAttackMin;
            statData.value = InventoryManager.instance.inventoryItems[idx].itemAttackMinRatio;
            peritem.statInfo.Add(statData);

            statData = new StatInfo();
            statData.type = (long)StatType.kAttackMax;
            statData.value = InventoryManager.instance.inventoryItems[idx].itemAttackMaxRatio;
            peritem.statInfo.Add(statData);

            statData = new StatInfo();
            statData.type = (long)StatType.kHp;
            statData.value = InventoryManager.instance.inventoryItems[idx].itemMaxHPRatio;
            peritem.statInfo.Add(statData);

            statData = new StatInfo();
            statData.type = (long)StatType.kDefense;
            statData.value = InventoryManager.instance.inventoryItems[idx].itemDefenseRatio;
            peritem.statInfo.Add(statData);
        }

        return peritem;
    }

    /// <summary>
    /// Reads index and count from LocalDBManager.instance.m_DbDataInfo_Mission[idx] and always sets
    /// is_reward to false. Callers run PutMissionLocalDB first so that the list reflects current
    /// progress before it is read.
    /// </summary>
    public MissionInfo GetMissionInfoForPutIn(int idx)
    {
        MissionInfo mission = new MissionInfo();
        mission.index = LocalDBManager.instance.m_DbDataInfo_Mission[idx].Index;
        mission.count = LocalDBManager.instance.m_DbDataInfo_Mission[idx].Count;
        mission.is_reward = false;

        return mission;
    }

    /// <summary>
    /// Only the mission index is filled in; every other MissionInfo field keeps the value a new
    /// MissionInfo starts with.
    /// </summary>
    public MissionInfo GetMissionInfoForSyncDailyMission(MissionData mission)
    {
        MissionInfo dailyMission = new MissionInfo();
        dailyMission.index = mission.mission_Index;
        
        return dailyMission;
    }

    /// <summary>
    /// Copies code and count from LocalDBManager.instance.m_DbDataInfo_Potion[idx]; idx must be in
    /// range for that list.
    /// </summary>
    public PotionInfo GetPotionInfoForSending(int idx)
    {
        PotionInfo potion = new PotionInfo();
        potion.code = LocalDBManager.instance.m_DbDataInfo_Potion[idx].Code;
        potion.count = LocalDBManager.instance.m_DbDataInfo_Potion[idx].Count;

        return potion;
    }

    /// <summary>
    /// Copies code and level from LocalDBManager.instance.m_DbDataInfo_MyShop[idx]; idx must be in
    /// range for that list.
    /// </summary>
    public MyShopInfo GetMyShopInfoForSending(int idx)
    {
        MyShopInfo myshop = new MyShopInfo();
        myshop.code = LocalDBManager.instance.m_DbDataInfo_MyShop[idx].Code;
        myshop.level = LocalDBManager.instance.m_DbDataInfo_MyShop[idx].Level;

        return myshop;
    }

    /// <summary>
    /// Copies every pet field of NpcManager.instance.m_PlayerSummonList[idx] and then sets index
    /// equal to the content index, so in this form both index and cont_index carry nContentIndex,
    /// not the list position.
    /// </summary>
    public PetInfo GetMyPetInfoForSending(int idx)
    {
        PetInfo petInfo = new PetInfo();
        petInfo.grade = NpcManager.instance.m_PlayerSummonList[idx].Grade;
        petInfo.exp_level = NpcManager.instance.m_PlayerSummonList[idx].ExpLevel;
        petInfo.exp = NpcManager.instance.m_PlayerSummonList[idx].Exp;
        petInfo.enchant_level = NpcManager.instance.m_PlayerSummonList[idx].EnchantLevel;
        petInfo.is_equip = NpcManager.instance.m_PlayerSummonList[idx].Equip;
        petInfo.equip_index = NpcManager.instance.m_PlayerSummonList[idx].EquipIdx;
        petInfo.acquire = NpcManager.instance.m_PlayerSummonList[idx].Acquire;
        petInfo.is_acquire = NpcManager.instance.m_PlayerSummonList[idx].isAcquire;
        petInfo.is_die = NpcManager.instance.m_PlayerSummonList[idx].Die;
        petInfo.count = NpcManager.instance.m_PlayerSummonList[idx].nCount;

        petInfo.cont_index = NpcManager.instance.m_PlayerSummonList[idx].nContentIndex;
        petInfo.index = petInfo.cont_index;

        return petInfo;
    }

    /// <summary>
    /// Same fields as GetMyPetInfoForSending, but index is the list position idx while cont_index
    /// holds nContentIndex, and exp is cast to long. Example: idx 3 with nContentIndex 1005 gives
    /// index 3 and cont_index 1005, where GetMyPetInfoForSending would give 1005 for both.
    /// </summary>
    public PetInfo GetMyPetInfoLevelUpForSending(int idx)
    {
        PetInfo petInfo = new PetInfo();
        petInfo.index = idx;
        petInfo.exp_level = NpcManager.instance.m_PlayerSummonList[idx].ExpLevel;
        petInfo.exp = (long)NpcManager.instance.m_PlayerSummonList[idx].Exp;
        petInfo.enchant_level = NpcManager.instance.m_PlayerSummonList[idx].EnchantLevel;
        petInfo.grade = NpcManager.instance.m_PlayerSummonList[idx].Grade;
        petInfo.is_equip = NpcManager.instance.m_PlayerSummonList[idx].Equip;
        petInfo.equip_index = NpcManager.instance.m_PlayerSummonList[idx].EquipIdx;
        petInfo.acquire = NpcManager.instance.m_PlayerSummonList[idx].Acquire;
        petInfo.is_acquire = NpcManager.instance.m_PlayerSummonList[idx].isAcquire;
        petInfo.is_die = NpcManager.instance.m_PlayerSummonList[idx].Die;
        petInfo.count = NpcManager.instance.m_PlayerSummonList[idx].nCount;
        petInfo.cont_index = NpcManager.instance.m_PlayerSummonList[idx].nContentIndex;

        return petInfo;
    }

    /// <summary>
    /// Shows the indicator, then sends a full progress snapshot of the local player with the given
    /// stage selection: uid, exp, rebirth count, the pi_ play statistics, PvP attack power, gold
    /// and the current mission list.
    /// </summary>
    public void SendPutInCharacterInfoReq(NextStageState stageSelect)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        PutInCharacterInfoReq pkt = new PutInCharacterInfoReq();

        // The local player is always the entry at PlayerManager.MYPLAYER_INDEX; the same lookup is
        // used by every method here that reads the player's own stats.
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
        pkt.character_exp = playerInfo.exp;
        pkt.stage_select_state = stageSelect;
        pkt.rebirthtimes = playerInfo.RebirthTimes;

        pkt.pi_max_floor = playerInfo.m_MaxFloor;
        pkt.pi_max_rebirthtimes = playerInfo.m_MaxRebirthTimes;
        pkt.pi_playtime = playerInfo.m_PlayTime;
        pkt.pi_total_playtime = playerInfo.m_TotalPlayTime;
        pkt.pi_killmonster = playerInfo.m_KillMonsterCount;
        pkt.pi_total_killmonster = playerInfo.m_MaxKillMonsterCount;
        pkt.pi_gaingold = playerInfo.m_GainGold;
        pkt.pi_max_gaingold = playerInfo.m_MaxGainGold;

        // Keep SetPlayerAttackPower ahead of the m_PvpAttackPower read; SendJumpStageFloor uses
        // the same pairing, while SendPutInPet reads the value without calling it.
        PlayerManager.instance.SetPlayerAttackPower();
        pkt.pvp_attack_power = playerInfo.m_PvpAttackPower;

        pkt.gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

        // PutMissionLocalDB must run before the loop, which then reads m_DbDataInfo_Mission by
        // position through GetMissionInfoForPutIn. An empty list sends an empty missions field
        // rather than skipping the request. The same three steps appear in SendPutInMission,
        // SendJumpStageFloor and SendPickUpPvpPlayer.
        LocalDBManager.instance.PutMissionLocalDB();
        for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Mission.Count; i++)
        {
            MissionInfo missionInfo = GetMissionInfoForPutIn(i);
            pkt.missions.Add(missionInfo);
        }

        // Log marker for the point where the put-in request has been built and is about to go out.
        Debug.Log("Stageclear( ===== ) ===== putin_characterinfoENd");
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PUTIN_CHRINFO_REQ);
    }

    /// <summary>
    /// Sends only the refreshed mission list, with no indicator and no player stats.
    /// </summary>
    public void SendPutInMission()
    {
        PutInMissionReq pkt = new PutInMissionReq();

        LocalDBManager.instance.PutMissionLocalDB();
        for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Mission.Count; i++)
        {
            MissionInfo missionInfo = GetMissionInfoForPutIn(i);
            pkt.missions.Add(missionInfo);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PUTIN_MISSION_REQ);
    }

    /// <summary>
    /// Sends the local player's current gold as the client sees it; no indicator is shown.
    /// </summary>
    public void SendSyncGold()
    {   
        SyncGoldReq pkt = new SyncGoldReq();
        pkt.gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SYNC_GOLD_REQ);
    }

    /// <summary>
    /// Calls InGameManager.NetworkPause(true) before anything is built; nothing in this method
    /// resumes it, so the pause stays in effect after the request is sent.
    /// </summary>
    public void SendPutInPet()
    {
        PutInPetReq pkt = new PutInPetReq();

        InGameManager.instance.NetworkPause(true);

        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

        // Only the keys of m_PutSummonGoldLvUp are used, each as a position in m_PlayerSummonList
        // via GetMyPetInfoForSending; the values are ignored, and the pets are added in the
        // dictionary's enumeration order.
        foreach (KeyValuePair<int, int> goldLvUpPet in InGameManager.instance.m_uiSummon.m_SummonInfo.m_PutSummonGoldLvUp)
        {
            PetInfo putInfo = GetMyPetInfoForSending(goldLvUpPet.Key);
            pkt.mypets.Add(putInfo);
        }

        // Read straight from the player entry without calling SetPlayerAttackPower, so it carries
        // whatever value was last computed.
        pkt.pvp_attack_power = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpAttackPower;

        pkt.total_gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PUTIN_PET_REQ);
    }

    /// <summary>
    /// Passes drop type, reward group and boss flag through unchanged; no indicator is shown.
    /// </summary>
    public void SendDropItem(DropType dropType, int dropGrpID, bool isBoss)
    {
        DropItemReq pkt = new DropItemReq();
        pkt.drop_type = dropType;
        pkt.drop_reward_group_id = dropGrpID;
        pkt.is_boss = isBoss;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_DROP_ITEM_REQ);
    }

    /// <summary>
    /// Sends the character uid and the exp gained as a float.
    /// </summary>
    public void SendPlayerLevelUp(float gainExp)
    {
        PlayerLevelUpReq pkt = new PlayerLevelUpReq();

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
        pkt.gain_exp = gainExp;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PLAYER_LEVEL_UP_REQ);
    }

    /// <summary>
    /// Sends a lighter snapshot than SendPutInCharacterInfoReq: level, exp, skill points, the pi_
    /// play statistics, gold, one PetInfo per equipped summon and the potion cooldown state, with
    /// no mission list and no indicator.
    /// </summary>
    public void SendSimpleCharacterInfoReq()
    {
        SimpleCharacterInfoReq pkt = new SimpleCharacterInfoReq();

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
        pkt.character_level = playerInfo.level;
        pkt.character_exp = playerInfo.exp;
        pkt.skillpoint_1 = playerInfo.MySkillPoint;

        pkt.pi_playtime = playerInfo.m_PlayTime;
        pkt.pi_total_playtime = playerInfo.m_TotalPlayTime;
        pkt.pi_killmonster = playerInfo.m_KillMonsterCount;
        pkt.pi_total_killmonster = playerInfo.m_MaxKillMonsterCount;
        pkt.pi_gaingold = playerInfo.m_GainGold;
        pkt.pi_max_gaingold = playerInfo.m_MaxGainGold;

        pkt.total_gold = playerInfo.gold;

        // Equipped summons come from GetEquipSummons on the player's summon abilities; each
        // value's NpcProperty becomes a PetInfo holding only exp level, exp and content index,
        // added in the dictionary's enumeration order.
        ISummonAbilities iSummon = PlayerManager.instance.GetPlayerSummonAbilities();
        Dictionary<int, SummonAbility> equipSummons = iSummon.GetEquipSummons();
        SummonAbility summonAbility = null;
        PetInfo petInfo = null;

         foreach(var content in equipSummons)
         {
             summonAbility = content.Value;
             petInfo = GetPetExpLevelUpInfo(summonAbility.NpcProperty);

             pkt.petinfo.Add(petInfo);
         }

        MainManager main = MainManager.instance;
        PotionCoolDownTimer cool = main.PotionCoolDownTimer;
        // SendPotionCoolDownData writes the cooldown data into pkt itself, so this call has to
        // stay before SendMessageToNetwork.
        cool.SendPotionCoolDownData(pkt);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SIMPLE_CHRINFO_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends the uid with the flag that selects a doubled coin reward.
    /// </summary>
    public void SendRebirthReward(bool isDouble)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        RebirthRewardReq pkt = new RebirthRewardReq();

        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
        pkt.double_coin = isDouble;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_REBIRTH_REWARD_REQ);
    }

    /// <summary>
    /// Adds every value of SkillDataManager.instance.MySkills in key enumeration order; an empty
    /// dictionary still sends a request with no skills.
    /// </summary>
    public void SendUpdateSkillReq()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        UpdateSkillReq pkt = new UpdateSkillReq();
        foreach (int key in SkillDataManager.instance.MySkills.Keys)
        {
            pkt.skills.Add(SkillDataManager.instance.MySkills[key]);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_UPDATE_SKILL_REQ);
    }

    /// <summary>
    /// Shared by SendSimpleCharacterInfoReq and SendPetExpLevelUpReq; only exp level, exp and index
    /// (taken from Summon_nContentIndex) are filled, leaving grade, equip and other fields at their
    /// starting values.
    /// </summary>
    protected PetInfo GetPetExpLevelUpInfo(NpcInfo.NpcProp kNpcProp)
    {
        PetInfo petInfo = new PetInfo();
        petInfo.exp_level = kNpcProp.SummonExpLevel;
        petInfo.exp = kNpcProp.SummonExp;
        petInfo.index = kNpcProp.Summon_nContentIndex;

        return petInfo;
    }

    /// <summary>
    /// Shows the indicator, then sends one PetInfo for each prop returned by
    /// SummonManager.instance.GetLevelUpSummons, in list order. An empty list still sends the
    /// request with no pets.
    /// </summary>
    public void SendPetExpLevelUpReq()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        PetExpLevelUpReq pkt = new PetExpLevelUpReq();
        pkt.mypets.Clear();
        List<NpcInfo.NpcProp> levelUpList = SummonManager.instance.GetLevelUpSummons();

        // 소환수 레벨업 정보값을 추가한다
        PetInfo expLevelUpPetInfo = null;
        foreach (NpcInfo.NpcProp prop in levelUpList)
        {
            expLevelUpPetInfo = GetPetExpLevelUpInfo(prop);
            pkt.mypets.Add(expLevelUpPetInfo);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PET_EXP_LEVEL_UP_REQ);
    }

    /// <summary>
    /// Sends the pet index together with the client's current gold total; no cost is worked out on
    /// this side.
    /// </summary>
    public void SendPetEnchantLevelUpReq(long petIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        PetEnchantLevelReq pkt = new PetEnchantLevelReq();
        pkt.pet_index = petIndex;
        pkt.total_gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PET_ENCHANT_LEVEL_REQ);
    }

    /// <summary>
    /// The given PetInfo is placed in the request as it is, so the caller decides which fields are
    /// filled; the helpers above build PetInfo values in different shapes.
    /// </summary>
    public void SendPetGradeUpReq(PetInfo petInfo)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        PetGradeUpReq pkt = new PetGradeUpReq();
        pkt.petinfo = petInfo;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PET_GRADE_UP_REQ);
    }

    /// <summary>
    /// Shows the indicator and asks to put the pet in the given slot type and index.
    /// </summary>
    public void SendEquipPetSlot(int petIndex, PetSlotType slotType, int slotIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        EquipPetSlotReq pkt = new EquipPetSlotReq();
        pkt.pet_index = petIndex;
        pkt.slot_type = slotType;
        pkt.slot_index = slotIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_EQUIP_PET_SLOT_REQ);
    }

    /// <summary>
    /// Same arguments and shape as SendEquipPetSlot, sent under the unequip message type.
    /// </summary>
    public void SendUnEquipPetSlot(int petIndex, PetSlotType slotType, int slotIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        UnEquipPetSlotReq pkt = new UnEquipPetSlotReq();
        pkt.pet_index = petIndex;
        pkt.slot_type = slotType;
        pkt.slot_index = slotIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_UNEQUIP_PET_SLOT_REQ);
    }

    /// <summary>
    /// Identifies the slot only by type and index; no pet is named.
    /// </summary>
    public void SendPetSlotLevelUpReq(PetSlotType slotType, int slotIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        PetSlotLevelUpReq pkt = new PetSlotLevelUpReq();
        pkt.slot_type = slotType;
        pkt.slot_index = slotIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PET_SLOT_LEVEL_UP_REQ);
    }

    /// <summary>
    /// Sends an empty request; the server decides which slot set becomes active.
    /// </summary>
    public void SendSwapPetSlotSetReq()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        SwapPetSlotSetReq pkt = new SwapPetSlotSetReq();

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SWAP_PET_SLOT_SET_REQ);
    }

    /// <summary>
    /// Sends the cost type and amount as a double, without the indicator.
    /// </summary>
    public void SendUseGoodsReq(CostType costType, double value)
    {
        UseGoodsReq pkt = new UseGoodsReq();
        pkt.cost_type = costType;
        pkt.value = value;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_USE_GOODS_REQ);
    }

    /// <summary>
    /// The cooldown timer writes its data for kPotionData into the request before it is sent.
    /// </summary>
    public void SendUsePotionReq(PotionData kPotionData)
    {
        UsePotionReq pkt = new UsePotionReq();

        MainManager main = MainManager.instance;
        PotionCoolDownTimer cool = main.PotionCoolDownTimer;
        cool.SendPotionCoolDownData(pkt, kPotionData);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_USE_POTION_REQ);
    }

    /// <summary>
    /// Same flow as SendUsePotionReq, but for a FinishPotionReq.
    /// </summary>
    public void SendFinishPotionReq(PotionData kPotionData)
    {
        FinishPotionReq pkt = new FinishPotionReq();

        MainManager main = MainManager.instance;
        PotionCoolDownTimer cool = main.PotionCoolDownTimer;
        cool.SendPotionCoolDownData(pkt, kPotionData);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FINISH_POTION_REQ);
    }

    /// <summary>
    /// Sends the shop code along with the client's gold total as it stands before the purchase.
    /// </summary>
    public void SendPurchaseGoldBox(long shopIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        PurchaseGoldBoxReq pkt = new PurchaseGoldBoxReq();
        pkt.shop_code = shopIndex;
        pkt.total_gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PURCHASE_GOLDBOX_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends an empty coin box purchase request.
    /// </summary>
    public void SendPurchaseCoinBox()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        PurchaseCoinBoxReq pkt = new PurchaseCoinBoxReq();

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PURCHASE_COINBOX_REQ);
    }

    /// <summary>
    /// Sends an empty request with no indicator.
    /// </summary>
    public void SendFreeGiftReq()
    {
        FreeGiftReq pkt = new FreeGiftReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FREE_GIFT_REQ);
    }

    /// <summary>
    /// Only the FreeGiftInfo passed in goes into the request.
    /// </summary>
    public void SendTakeFreeGiftReq(long adsType, FreeGiftInfo info)
    {
        TakeFreeGiftReq pkt = new TakeFreeGiftReq();
        pkt.gift_info = info;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_TAKE_FREE_GIFT_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends whether the tutorial is to be skipped.
    /// </summary>
    public void SendSkipTutorial(bool isSkip)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        SkipTutorialReq pkt = new SkipTutorialReq();
        pkt.is_skip = isSkip;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SKIP_TUTORIAL_REQ);
    }

    /// <summary>
    /// Wraps the tutorial type and completion flag in a TutorialInfo before attaching it to the
    /// request.
    /// </summary>
    public void SendSetTutorial(TutorialType turorialType, bool bComplete)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        SetTutorialReq pkt = new SetTutorialReq();

        TutorialInfo tutorInfo = new TutorialInfo();
        tutorInfo.type = turorialType;
        tutorInfo.is_complete = bComplete;
        pkt.tutorial_req = tutorInfo;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SET_TUTORIAL_REQ);
    }
    /// <summary>
    /// Sends only the tutorial type to be marked as finished.
    /// </summary>
    public void SendSetFinishTutorial(TutorialType turorialType)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        SetFinishTutorialReq pkt = new SetFinishTutorialReq();
        pkt.type = turorialType;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SET_FINISH_TUTORIAL_REQ);
    }

    /// <summary>
    /// Pauses InGameManager's network handling before showing the indicator and sending; as in
    /// SendPutInPet, nothing here resumes it.
    /// </summary>
    public void SendStageRanking()
    {
        InGameManager.instance.NetworkPause(true);

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        StageRankingListReq pkt = new StageRankingListReq();
        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_STAGE_RANKING_LIST_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends the requested floor with exp, gold, recomputed PvP attack
    /// power and the refreshed mission list, without the pi_ play statistics.
    /// </summary>
    public void SendJumpStageFloor(int reqFloor)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        JumpStageFloorReq pkt = new JumpStageFloorReq();
        
        pkt.request_floor = reqFloor;

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        
        pkt.character_exp = playerInfo.exp;
        
        pkt.gold = playerInfo.gold;
        
        PlayerManager.instance.SetPlayerAttackPower();
        pkt.pvp_attack_power = playerInfo.m_PvpAttackPower;
        
        LocalDBManager.instance.PutMissionLocalDB();
        for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Mission.Count; i++)
        {
            MissionInfo missionInfo = GetMissionInfoForPutIn(i);
            pkt.missions.Add(missionInfo);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_JUMP_STAGE_FLOOR_REQ);
    }

    /// <summary>
    /// Builds one MissionInfo per entry of MissionManager.instance.m_DailyMission.missionData,
    /// carrying only its mission index, in list order.
    /// </summary>
    public void SendSyncDailyMissionsReq()
    {
        SyncDailyMissionsReq pkt = new SyncDailyMissionsReq();
        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
        for (int i = 0; i < MissionManager.instance.m_DailyMission.missionData.Count; i ++)
        {
            MissionInfo missionData = GetMissionInfoForSyncDailyMission(MissionManager.instance.m_DailyMission.missionData[i]);
            pkt.missions.Add(missionData);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SYNC_DAILY_MISSIONS_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends an empty matching request.
    /// </summary>
    public void SendMatch4v4Pvp()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        Matching4v4PvpReq pkt = new Matching4v4PvpReq();

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_MATCHING_4V4_PVP_REQ);
    }

    /// <summary>
    /// Sends the rank index to start from in the high-rankers list.
    /// </summary>
    public void Send4v4PvpHighRankers(long topRankerIndex)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        Get4v4PvpHighRankersReq pkt = new Get4v4PvpHighRankersReq();
        pkt.top_rank_index = topRankerIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_GET_4V4_PVP_HIGH_RANKERS_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends uid, the opponent name held by the PvP lobby UI, exp, gold and
    /// the refreshed mission list.
    /// </summary>
    public void SendPickUpPvpPlayer()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        Pick4v4PvpPlayerReq pkt = new Pick4v4PvpPlayerReq();

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        pkt.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
        pkt.other_name = InGameManager.instance.m_uiPvpLobby.m_AgainstName;
        pkt.character_exp = playerInfo.exp;
        pkt.gold = playerInfo.gold;

        LocalDBManager.instance.PutMissionLocalDB();
        for (int i = 0; i < LocalDBManager.instance.m_DbDataInfo_Mission.Count; i++)
        {
            MissionInfo missionInfo = GetMissionInfoForPutIn(i);
            pkt.missions.Add(missionInfo);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PICK_4V4_PVP_PLAYER_REQ);
    }

    /// <summary>
    /// Reports load completion along with whether PvP was entered by paying cash, as held in
    /// InGameManager.m_bEnterPvpByCash.
    /// </summary>
    public void SendLoadPvpComplete()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        Load4v4PvpCompleteReq pkt = new Load4v4PvpCompleteReq();

        pkt.enter_by_cash = InGameManager.instance.m_bEnterPvpByCash;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_LOAD_4V4_PVP_COMPLETE_REQ);
    }

    /// <summary>
    /// Copies both party lists element by element in order into ateam_count and bteam_count, then
    /// adds the name held in the PVPPLAYER_INDEX player slot.
    /// </summary>
    public void Send4v4PvpResult()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        Result4v4PvpReq pkt = new Result4v4PvpReq();

        for (int i = 0; i < InGameManager.instance.m_myPartys.Count; i++)
        {
            pkt.ateam_count.Add(InGameManager.instance.m_myPartys[i]);
        }

        for (int i = 0; i < InGameManager.instance.m_otherPartys.Count; i++)
        {
            pkt.bteam_count.Add(InGameManager.instance.m_otherPartys[i]);
        }

        pkt.pvp_player_name = PlayerManager.instance.m_PlayerInfo[PlayerManager.PVPPLAYER_INDEX].strName;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RESULT_4V4_PVP_REQ);
    }

    /// <summary>
    /// Returns without sending while m_bSendStopCoroutineMsg is true; otherwise sends an empty
    /// ticket-time check with no indicator.
    /// </summary>
    public void SendCheck4v4PvpTicketTime()
    {
        if(m_bSendStopCoroutineMsg)
        {
            return;
        }

        Check4v4PvpTicketTimeReq pkt = new Check4v4PvpTicketTimeReq();


        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHECK_4V4_PVP_TICKET_TIME_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends the dungeon type to enter.
    /// </summary>
    public void SendEnterDailyDungeon(DungeonType dgType)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        EnterDailyDungeonReq pkt = new EnterDailyDungeonReq();

        pkt.dg_type = dgType;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENTER_DAILY_DUNGEON_REQ);
    }

    /// <summary>
    /// waveCount defaults to 0 when a caller leaves it out.
    /// </summary>
    public void SendClearDailyDungeon(DungeonType dgType, long stageIndex, long waveCount = 0)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        ClearDailyDungeonReq pkt = new ClearDailyDungeonReq();
        
        pkt.dg_type = dgType;
        pkt.dg_index = stageIndex;
        pkt.wave_count = waveCount;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CLEAR_DAILY_DUNGEON_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends the boss level to enter.
    /// </summary>
    public void SendEnterBossDungeon(int bossLv)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        EnterBossDungeonReq pkt = new EnterBossDungeonReq();

        pkt.boss_level = bossLv;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENTER_BOSS_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends the dungeon index in the field named dungopn_index together with the boss level.
    /// </summary>
    public void SendClearBossDungeon(int dungeonIndex, int bossLv)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        ClearBossDungeonReq pkt = new ClearBossDungeonReq();

        pkt.dungopn_index = dungeonIndex;
        pkt.boss_level = bossLv;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CLEAR_BOSS_DUNGEON_REQ);
    }

    /// <summary>
    /// Copies the offered item ids into the request in list order, then sets the wallet value.
    /// </summary>
    public void SendUpgradeItem(long p_nItemUniqueID, List<int> p_nOfferItemUniqueIDList, int p_nWallet)
    {
        UpgradeItemReq pkt = new UpgradeItemReq();

        pkt.item_uid = p_nItemUniqueID;
        for (int i = 0; i < p_nOfferItemUniqueIDList.Count; ++i)
            pkt.offeritem_uids.Add(p_nOfferItemUniqueIDList[i]);
        pkt.wallet = p_nWallet;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_UPGRADE_ITEM_REQ);
    }

    /// <summary>
    /// Sends only the stance whose skills are to be reset.
    /// </summary>
    public void SendResetSkillReq(StanceType eStance)
    {
        ResetSkillReq pkt = new ResetSkillReq();
        pkt.stancetype = eStance;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RESET_SKILL_REQ);
    }

    /// <summary>
    /// Sends the skill code and slot to upgrade.
    /// </summary>
    public void SendUpgradeSkillReq(long lSkillCode, long lSlot)
    {
        UpgradeSkillReq pkt = new UpgradeSkillReq();

        pkt.skill_code = lSkillCode;
        pkt.slot = lSlot;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_UPGRADE_SKILL_REQ);
    }

    /// <summary>
    /// Keeps the request in InventoryManager.instance.m_equipSendMessage before sending, so the
    /// requested uid, status and owner can still be reached from InventoryManager after this
    /// returns.
    /// </summary>
    public void SendEquipItem(long nUniqueID, blame_messages.ItemStatus itemStatus, int itemOwner)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        EquipItemReq pkt = new EquipItemReq();

        pkt.item_uid = nUniqueID;
        pkt.want_status = itemStatus;
        pkt.owner = itemOwner;
        InventoryManager.instance.m_equipSendMessage = pkt;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_EQUIP_ITEM_REQ);
    }

    /// <summary>
    /// Exactly one of the two requests goes out per call: LockItemReq when bLock is true,
    /// UnLockItemReq otherwise.
    /// </summary>
    public void SendItemLock(long nUniqueID, bool bLock)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        if (bLock == true)
        {
            LockItemReq pkt = new LockItemReq();
            pkt.item_uid = nUniqueID;
            NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_LOCK_ITEM_REQ);
        }
        else if (bLock == false)
        {
            UnLockItemReq pkt = new UnLockItemReq();
            pkt.item_uid = nUniqueID;
            NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_UNLOCK_ITEM_REQ);
        }
    }

    /// <summary>
    /// Sends the item, the gold level to reach and the client's current gold total.
    /// </summary>
    public void SendItemGoldUpgrade(long itemUid, long itemLevel)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        ItemGoldUpgradeReq pkt = new ItemGoldUpgradeReq();
        pkt.item_uid = itemUid;
        pkt.item_gold_level = itemLevel;
        pkt.total_gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ITEM_GOLD_UPGRADE_REQ);
    }

    /// <summary>
    /// Builds the request with the item uid only.
    /// </summary>
    public void SendAdvanceItem(long p_nUniqueID, long nMeterialUid)
    {
        AdvanceItemReq pkt = new AdvanceItemReq();
        pkt.item_uid = p_nUniqueID;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ADVANCE_ITEM_REQ);
    }

    /// <summary>
    /// Copies every uid in list order; an empty list sends a request with no items.
    /// </summary>
    public void SendDismatleItem(List<long> p_nUniqueIDs)
    {
        DismantleItemReq pkt = new DismantleItemReq();

        for (int i = 0; i < p_nUniqueIDs.Count; ++i)
            pkt.item_uid.Add(p_nUniqueIDs[i]);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_DISMANTLE_ITEM_REQ);
    }

    /// <summary>
    /// Only materials with a positive count are sent; zero or negative entries are dropped.
    /// Example: {5: 3, 7: 0} sends one entry, item_index 5 with value 3. Entries follow the
    /// dictionary's enumeration order.
    /// </summary>
    public void SendEnchantItem(long uid, Dictionary<uint, long> usedMaterials)
    {
        EnchantItemReq pkt = new EnchantItemReq();
        pkt.item_uid = uid;

        foreach(KeyValuePair<uint, long> pair in usedMaterials)
        {
            if(pair.Value > 0)
            {
                BaseMaterialInfo materialInfo = new BaseMaterialInfo();
                materialInfo.item_index = pair.Key;
                materialInfo.value = pair.Value;

                pkt.materials.Add(materialInfo);
            }
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENCHANT_ITEM_REQ);
    }

    /// <summary>
    /// Sends the item code to make and the wallet value.
    /// </summary>
    public void SendMakeItem(int p_nItemCode, int p_nWallet)
    {
        MakeItemReq pkt = new MakeItemReq();
        pkt.item_index = p_nItemCode;
        pkt.wallet = p_nWallet;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_MAKE_ITEM_REQ);
    }

    /// <summary>
    /// Sends the item, the jewel and the slot it should go into.
    /// </summary>
    public void SendEquipJewel(long nItemUid, long nJewelUid, int nSlot)
    {
        EquipJewelReq pkt = new EquipJewelReq();
        pkt.item_uid = nItemUid;
        pkt.jewel_uid = nJewelUid;
        pkt.slot = nSlot;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_EQUIP_JEWEL_REQ);
    }

    /// <summary>
    /// Records bCheckOpen in RaidManager.instance.m_bPublicRaid at the moment the request is sent,
    /// before any reply arrives.
    /// </summary>
    public void SendCreateMulti(int dungeon_UId, MultiMode mode, bool bCheckOpen)
    {
        CreateMultiReq pkt = new CreateMultiReq();
        pkt.dungeon_uid = dungeon_UId;
        pkt.is_public = bCheckOpen;
        RaidManager.instance.m_bPublicRaid = bCheckOpen;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CREATE_MULTI_REQ);
    }

    /// <summary>
    /// Sends an empty start request.
    /// </summary>
    public void SendStartMulti()
    {
        StartMultiReq pkt = new StartMultiReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_START_MULTI_REQ);
    }

    /// <summary>
    /// Sends the dungeon uid and mode to join.
    /// </summary>
    public void SendJoinMulti(int dungeon_UId, MultiMode mode)
    {
        JoinMultiReq pkt = new JoinMultiReq();
        pkt.dungeon_uid = dungeon_UId;
        pkt.mode = mode;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_JOIN_MULTI_REQ);
    }

    /// <summary>
    /// Sends an empty exit request for the current multi session.
    /// </summary>
    public void SendExitRaid()
    {
        ExitMultiReq pkt = new ExitMultiReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_EXIT_MULTI_REQ);
    }

    /// <summary>
    /// Sends the new public flag; RaidManager.m_bPublicRaid is not updated here, unlike in
    /// SendCreateMulti.
    /// </summary>
    public void SendChangePublic(bool p_bPublic)
    {
        ChangePublicReq pkt = new ChangePublicReq();
        pkt.is_public = p_bPublic;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHANGE_PUBLIC_REQ);
    }

    /// <summary>
    /// Sends the item uid and the slot to clear.
    /// </summary>
    public void SendUnEquipJewel(long nItemUid, int nSlot)
    {
        UnEquipJewelReq pkt = new UnEquipJewelReq();
        pkt.item_uid = nItemUid;
        pkt.slot = nSlot;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_UNEQUIP_JEWEL_REQ);
    }

    /// <summary>
    /// Copies the socket indexes in list order.
    /// </summary>
    public void SendChangeItemSocket(long itemUid, List<int> socketIndex)
    {
        ChangeItemSocketReq pkt = new ChangeItemSocketReq();
        pkt.item_uid = itemUid;

        for(int i = 0; i < socketIndex.Count; ++i)
        {
            pkt.change_socket_index.Add(socketIndex[i]);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHANGE_ITEM_SOCKET_REQ);
    }

    /// <summary>
    /// Sends only the item uid whose socket change count should be reset.
    /// </summary>
    public void SendInitItemSocketChangeCount(long itemUid)
    {
        InitItemSocketChangeCountReq pkt = new InitItemSocketChangeCountReq();
        pkt.item_uid = itemUid;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_INIT_ITEM_SOCKET_CHANGE_COUNT_REQ);
    }

    /// <summary>
    /// Does nothing while MapManager.instance.m_bVillage is true; otherwise converts Unity Vector3
    /// values into message Vec3 objects and sends the move.
    /// </summary>
    public void SendPcMoveReq(long nObject_id, Vector3 current_pos, Vector3 end_pos, float fSpeed, int nType)
    {
        if (!MapManager.instance.m_bVillage)
        {
            PcMoveReq pkt = new PcMoveReq();
            pkt.object_id = nObject_id;

            pkt.end_pos = new Vec3();
            pkt.current_pos = new Vec3();
            pkt.direction = new Vec3();

            pkt.end_pos.x = end_pos.x;
            pkt.end_pos.y = end_pos.y;
            pkt.end_pos.z = end_pos.z;

            pkt.current_pos.x = current_pos.x;
            pkt.current_pos.y = current_pos.y;
            pkt.current_pos.z = current_pos.z;

            // For type 0 the direction fields carry the starting position, current_pos is set to
            // end_pos, and NetworkManager.m_fPingTime is stamped with Time.time. Example: current
            // (1,0,2) and end (4,0,2) send direction (1,0,2) and current_pos (4,0,2).
            if (nType == 0)
            {
                pkt.direction.x = current_pos.x;
                pkt.direction.y = current_pos.y;
                pkt.direction.z = current_pos.z;

                pkt.current_pos = pkt.end_pos;

                NetworkManager.instance.m_fPingTime = Time.time;
            }
            else
            {
                // For any other type, direction is the unit vector from current to end. Example:
                // (1,0,2) to (4,0,2) gives (1,0,0); identical positions give Unity's zero vector.
                Vector3 forward = (end_pos - current_pos).normalized;
                pkt.direction.x = forward.x;
                pkt.direction.y = forward.y;
                pkt.direction.z = forward.z;
            }
            pkt.speed = fSpeed;
            pkt.type = nType;

            NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PC_MOVE_REQ);
        }
    }

    /// <summary>
    /// Sends the attacker's position and end position, skill code, a packed attack flag, the hit
    /// count and one entry per affected target.
    /// </summary>
    public void SendPcAttackReq(long nObject_id, int nSkillIndex, bool bStart, Vector3 current_pos, Vector3 end_pos, List<CharacterBase> Targets, int nHitCnt, int nSpecialType)
    {
        PcAttackReq pkt = new PcAttackReq();
        pkt.object_id = nObject_id;
        pkt.pos = new Vec3();
        pkt.new_pos = new Vec3();

        pkt.pos.x = current_pos.x;
        pkt.pos.y = current_pos.y;
        pkt.pos.z = current_pos.z;

        pkt.new_pos.x = end_pos.x;
        pkt.new_pos.y = end_pos.y;
        pkt.new_pos.z = end_pos.z;

        pkt.skill_code = nSkillIndex;

        // Bit 0 of special_attack_type is 0 when bStart is true and 1 otherwise; nSpecialType is
        // shifted left by one onto the higher bits. Example: bStart false with nSpecialType 3
        // gives 1 + 6 = 7.
        if (bStart == true)
        {
            pkt.special_attack_type = 0;
        }
        else
        {
            pkt.special_attack_type = 1;
        }

        pkt.special_attack_type += nSpecialType << 1;
        

        pkt.normal_attack_type = nHitCnt;

        // A null list sends no targets and null entries are skipped; each target contributes its
        // object id, world position, the hit data already stored in m_HitSkillNetData and its buff
        // list.
        if (Targets != null)
        {
            for (int i = 0; i < Targets.Count; ++i)
            {
                if (Targets[i] == null) continue;

                AffectedTargetInfo targetInfo = new AffectedTargetInfo();
                targetInfo.object_id = Targets[i].m_IngameObjectID;
                targetInfo.current_pos = new Vec3();
                targetInfo.new_pos = new Vec3();

                targetInfo.current_pos.x = Targets[i].m_MyObj.transform.position.x;
                targetInfo.current_pos.y = Targets[i].m_MyObj.transform.position.y;
                targetInfo.current_pos.z = Targets[i].m_MyObj.transform.position.z;

                // new_pos carries the target's forward direction vector here, not a position.
                targetInfo.new_pos.x = Targets[i].m_MyObj.transform.forward.x;
                targetInfo.new_pos.y = Targets[i].m_MyObj.transform.forward.y;
                targetInfo.new_pos.z = Targets[i].m_MyObj.transform.forward.z;

                targetInfo.damage = Targets[i].m_HitSkillNetData.m_iDamage;
                targetInfo.status = Targets[i].m_HitSkillNetData.m_iReactionStatus;

                targetInfo.buff_list.AddRange(Targets[i].m_HitSkillNetData.m_iApplyBuffListSend);

                pkt.targets.Add(targetInfo);
            }
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PC_ATTACK_REQ);
    }

    /// <summary>
    /// Same target handling as SendPcAttackReq, plus an area position; isdamage is the inverse of
    /// bStart, and the extra affect arguments default to 0.
    /// </summary>
    public void SendPcActiveSkillReq(long nObject_id, int nSkillIndex, bool bStart, Vector3 current_pos, Vector3 end_pos, Vector3 area_pos, List<CharacterBase> Targets,
        int nHitCnt, int p_ExtraAffectCode = 0, int p_ExtraAffectValue = 0, float p_ExtraAffectValue2 = 0.0f)
    {
        PcActiveSkillReq pkt = new PcActiveSkillReq();
        pkt.object_id = nObject_id;
        pkt.pos = new Vec3();
        pkt.new_pos = new Vec3();
        pkt.area = new Vec3();

        pkt.pos.x = current_pos.x;
        pkt.pos.y = current_pos.y;
        pkt.pos.z = current_pos.z;

        pkt.new_pos.x = end_pos.x;
        pkt.new_pos.y = end_pos.y;
        pkt.new_pos.z = end_pos.z;

        pkt.area.x = area_pos.x;
        pkt.area.y = area_pos.y;
        pkt.area.z = area_pos.z;

        pkt.skill_code = nSkillIndex;

        if (bStart == true)
        {
            pkt.isdamage = false;
        }
        else
        {
            pkt.isdamage = true;
        }

        pkt.normal_attack_type = nHitCnt;

        if (Targets != null)
        {
            for (int i = 0; i < Targets.Count; ++i)
            {
                if (Targets[i] == null) continue;
                AffectedTargetInfo targetInfo = new AffectedTargetInfo();
                targetInfo.object_id = Targets[i].m_IngameObjectID;
                targetInfo.current_pos = new Vec3();
                targetInfo.new_pos = new Vec3();

                targetInfo.current_pos.x = Targets[i].m_MyObj.transform.position.x;
                targetInfo.current_pos.y = Targets[i].m_MyObj.transform.position.y;
                targetInfo.current_pos.z = Targets[i].m_MyObj.transform.position.z;

                targetInfo.new_pos.x = Targets[i].m_MyObj.transform.forward.x;
                targetInfo.new_pos.y = Targets[i].m_MyObj.transform.forward.y;
                targetInfo.new_pos.z = Targets[i].m_MyObj.transform.forward.z;

                // Skill code 0 forces damage 0 for every target, whatever m_HitSkillNetData holds.
                if (nSkillIndex == 0)
                {
                    targetInfo.damage = 0;
                }
                else
                {
                    targetInfo.damage = Targets[i].m_HitSkillNetData.m_iDamage;
                }

                targetInfo.status = Targets[i].m_HitSkillNetData.m_iReactionStatus;

                targetInfo.buff_list.AddRange(Targets[i].m_HitSkillNetData.m_iApplyBuffListSend);
                // The same extra affect code and values are copied onto every target.
                targetInfo.extra_affected_code = p_ExtraAffectCode;
                targetInfo.extra_affected_value = p_ExtraAffectValue;
                targetInfo.extra_affected_value2 = p_ExtraAffectValue2;

                pkt.affected_targets.Add(targetInfo);
            }
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PC_ACTIVE_SKILL_REQ);
    }

    public void SendNpcUpdateReq(CharacterBase p_NPC)
    {
    }

    public void SendNpcFuryReq()
    {
    }

    /// <summary>
    /// Sends the two jewel uids in the order given.
    /// </summary>
    public void SendComposeJewelReq(long nJewel0UniqueId, long nJewel1UniqueId)
    {
        ComposeJewelReq pkt = new ComposeJewelReq();
        pkt.first_jewel_uid = nJewel0UniqueId;
        pkt.second_jewel_uid = nJewel1UniqueId;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_COMPOSE_JEWEL_REQ);
    }

    /// <summary>
    /// Sends the two item uids in the order given.
    /// </summary>
    public void SendComposeItemReq(long lItemUid0, long lItemUid1)
    {
        ComposeItemReq pkt = new ComposeItemReq();
        pkt.first_item_uid = lItemUid0;
        pkt.second_item_uid = lItemUid1;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_COMPOSE_ITEM_REQ);
    }

    /// <summary>
    /// Looks up the mini-shop state under gModeName[0]: the four bought flags become buff_1 to
    /// buff_3 and is_auto, and GetMiniShopTotalPrice for that mode and dungeon gives buff_wallet.
    /// SendEnterGoldDungeon, SendEnterDayDungeon and SendEnterTrialDungeonReq repeat this with mode
    /// names 1, 2 and 3.
    /// </summary>
    public void SendEnterDungeon(int nDungeonId)
    {
        EnterDungeonReq pkt = new EnterDungeonReq();

        CharacterLobbyInfo characterInfo = UserManager.instance.m_CurPlayingCharInfo;
        string modeName0 = characterInfo.gModeName[0];

        pkt.dungeon_id = nDungeonId;
        pkt.buff_1 = characterInfo.mShopInfos[modeName0].bMiniShopBuy[(int)Item.SHOP_CATEGORY.HP_RECOVERY];
        pkt.buff_2 = characterInfo.mShopInfos[modeName0].bMiniShopBuy[(int)Item.SHOP_CATEGORY.DAMAGE_AMPLIFICATION];
        pkt.buff_3 = characterInfo.mShopInfos[modeName0].bMiniShopBuy[(int)Item.SHOP_CATEGORY.GOLD_GAIN];
        pkt.is_auto = characterInfo.mShopInfos[modeName0].bMiniShopBuy[(int)Item.SHOP_CATEGORY.AUTO];
        pkt.buff_wallet = characterInfo.GetMiniShopTotalPrice(modeName0, nDungeonId);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENTER_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends the base skill, item uid and seal slot as given.
    /// </summary>
    public void SendWorkSeal(int p_nBaseSkill, int p_nItemUniqueID, int p_nSealSlot)
    {
        WorkSealReq pkt = new WorkSealReq();
        pkt.base_skill_index = p_nBaseSkill;
        pkt.item_uid = p_nItemUniqueID;
        pkt.seal_slot = p_nSealSlot;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_WORK_SEAL_REQ);
    }

    /// <summary>
    /// The page is sent one higher than passed in, so page 0 goes out as 1; SendSelectSoulPage and
    /// SendRemoveSoulStone add the same offset.
    /// </summary>
    public void SendWorkSoulStone(int p_nCurrentPage, long p_nItemUniqueID, int p_nSoulstoneSlot)
    {
        WorkSoulstoneReq pkt = new WorkSoulstoneReq();
        pkt.base_soulpage = p_nCurrentPage + 1;
        pkt.item_uid = p_nItemUniqueID;
        pkt.slot = p_nSoulstoneSlot;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_WORK_SOULSTONE_REQ);
    }

    /// <summary>
    /// Sends only the wallet value.
    /// </summary>
    public void SendExtendSoulPage(int p_nWallet)
    {
        ExtendSoulPageReq pkt = new ExtendSoulPageReq();
        pkt.wallet = p_nWallet;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_EXTEND_SOULPAGE_REQ);
    }

    /// <summary>
    /// Adds 1 to the page before sending, as in SendWorkSoulStone.
    /// </summary>
    public void SendSelectSoulPage(int p_nSelectPage)
    {
        SelectSoulPageReq pkt = new SelectSoulPageReq();
        pkt.soulpage = p_nSelectPage + 1;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SELECT_SOULPAGE_REQ);
    }

    /// <summary>
    /// This one sends p_nSelectPage without adding 1, unlike the other soul page methods.
    /// </summary>
    public void SendRenameSoulPage(int p_nSelectPage, string p_strName)
    {
        ReNameSoulPageReq pkt = new ReNameSoulPageReq();
        pkt.soulpage = p_nSelectPage;
        pkt.rename = p_strName;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RENAME_SOULPAGE_REQ);
    }

    /// <summary>
    /// Adds 1 to the page before sending; the slot is sent as given.
    /// </summary>
    public void SendRemoveSoulStone(int p_nSelectPage, int p_nSlot)
    {
        RemoveSoulStoneReq pkt = new RemoveSoulStoneReq();
        pkt.soulpage = p_nSelectPage + 1;
        pkt.slot = p_nSlot;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_REMOVE_SOULSTONE_REQ);
    }

    /// <summary>
    /// Sends the index of the killed monster.
    /// </summary>
    public void SendKillMonsterReq(int nNpcIndex)
    {
        KillMonsterReq pkt = new KillMonsterReq();
        pkt.monster_index = nNpcIndex;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_KILL_MONSTER_REQ);
    }

    /// <summary>
    /// The dungeon id comes from MapManager.instance.LastPlayMapData.StageIndex, not from an
    /// argument.
    /// </summary>
    public void SendClearDungeonReq()
    {
        ClearDungeonReq pkt = new ClearDungeonReq();
        pkt.dungeon_id = MapManager.instance.LastPlayMapData.StageIndex;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CLEAR_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends the reward count as given.
    /// </summary>
    public void SendRewardDungeonReq(int nCount)
    {
        RewardDungeonReq pkt = new RewardDungeonReq();
        pkt.count = nCount;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_REWARD_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends an empty load-complete request for the multi session.
    /// </summary>
    public void SendCompleteMultiLoadReq()
    {
        CompleteMultiLoadReq pkt = new CompleteMultiLoadReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_COMPLETE_MULTI_LOAD_REQ);
    }

    /// <summary>
    /// Sends an empty request for the PvP rank reward.
    /// </summary>
    public void SendPvpRankReward()
    {
        PvpRankRewardReq pkt = new PvpRankRewardReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PVP_RANK_REWARD_REQ);
    }

    /// <summary>
    /// The quest index is sent in the scenario_id field of an OpenScenarioReq.
    /// </summary>
    public void SendOpenQuestReq(int nQuestIndex)
    {
        OpenScenarioReq pkt = new OpenScenarioReq();
        pkt.scenario_id = nQuestIndex;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_OPEN_SCENARIO_REQ);
    }

    /// <summary>
    /// Sends an empty PvP info request.
    /// </summary>
    public void SendPvpInfo()
    {
        PvpInfoReq pkt = new PvpInfoReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PVP_INFO_REQ);
    }

    /// <summary>
    /// Sends the user name to look up.
    /// </summary>
    public void SendGetUserInfoReq(string strUserName)
    {
        GetUserInfoReq pkt = new GetUserInfoReq();
        pkt.name = strUserName;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_GET_USERINFO_REQ);
    }

    /// <summary>
    /// Sends an empty free fight info request.
    /// </summary>
    public void SendFreeFightInfo()
    {
        FreeFightInfoReq pkt = new FreeFightInfoReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FREE_FIGHT_INFO_REQ);
    }

    /// <summary>
    /// Sends the scenario id to mark as complete.
    /// </summary>
    public void SendCompleteScenarioReq(int nScenarioIndex)
    {
        CompleteScenarioReq pkt = new CompleteScenarioReq();
        pkt.scenario_id = nScenarioIndex;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_COMPLETE_SCENARIO_REQ);
    }

    /// <summary>
    /// The object id is taken from the local player's playerCharBase; p_bCash says whether the
    /// revive is paid with cash.
    /// </summary>
    public void SendPcRevive(bool p_bCash)
    {
        PcReviveReq pkt = new PcReviveReq();
        pkt.object_id = PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_IngameObjectID;
        pkt.is_cash = p_bCash;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PC_REVIVE_REQ);
    }

    /// <summary>
    /// Shows the indicator, then sends the server unique ids of the items and of the materials as
    /// two separate lists, each in list order.
    /// </summary>
    public void SendSellItemReq(List<ItemData> nItems, List<ItemData> materials)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        SellItemReq pkt = new SellItemReq();

        for (int i = 0; i < nItems.Count; ++i)
        {
            pkt.offeritem_uids.Add(nItems[i].m_lServerUniqueId);
        }

        for (int i = 0; i < materials.Count; ++i)
        {
            pkt.offermaterial_uid.Add(materials[i].m_lServerUniqueId);
        }
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SELL_ITEM_REQ);
    }

    /// <summary>
    /// Sends the guest and host object ids.
    /// </summary>
    public void SendInvitePvpReq(long nGuestObjID, long nHostObjID)
    {
        InvitePvpReq pkt = new InvitePvpReq();
        pkt.guest_object_id = nGuestObjID;
        pkt.host_object_id = nHostObjID;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_INVITE_PVP_REQ);
    }

    /// <summary>
    /// Resets RaidManager.instance.m_SelectedMode to NONE before the cancel request goes out.
    /// </summary>
    public void SendCancelInvitePvpReq()
    {
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
        CancelInvitePvpReq pkt = new CancelInvitePvpReq();

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CANCEL_INVITE_PVP_REQ);
    }

    /// <summary>
    /// Sends both object ids and whether the invitation was accepted.
    /// </summary>
    public void SendInviteResultPvpReq(long nGuestObjID, long nHostObjID, bool bResult)
    {
        InviteResultPvpReq pkt = new InviteResultPvpReq();
        pkt.guest_object_id = nGuestObjID;
        pkt.host_object_id = nHostObjID;
        pkt.result = bResult;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_INVITE_RESULT_PVP_REQ);
    }

    /// <summary>
    /// Besides the shared buff lookup under gModeName[2], sends the weekday and difficulty;
    /// dungeonIdx is used only for the price lookup.
    /// </summary>
    public void SendEnterDayDungeon(DayoftheWeek p_eDayOfTheWeek, DungeonLevel p_eDungeonLevel, int dungeonIdx)
    {
        EnterDayDungeonReq pkt = new EnterDayDungeonReq();

        CharacterLobbyInfo characterInfo = UserManager.instance.m_CurPlayingCharInfo;
        string modeName2 = characterInfo.gModeName[2];


        pkt.day = p_eDayOfTheWeek;
        pkt.level = p_eDungeonLevel;
        pkt.buff_1 = characterInfo.mShopInfos[modeName2].bMiniShopBuy[(int)Item.SHOP_CATEGORY.HP_RECOVERY];
        pkt.buff_2 = characterInfo.mShopInfos[modeName2].bMiniShopBuy[(int)Item.SHOP_CATEGORY.DAMAGE_AMPLIFICATION];
        pkt.buff_3 = characterInfo.mShopInfos[modeName2].bMiniShopBuy[(int)Item.SHOP_CATEGORY.GOLD_GAIN];
        pkt.is_auto = characterInfo.mShopInfos[modeName2].bMiniShopBuy[(int)Item.SHOP_CATEGORY.AUTO];
        pkt.buff_wallet = characterInfo.GetMiniShopTotalPrice(modeName2, dungeonIdx);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENTER_DAY_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends an empty clear request.
    /// </summary>
    public void SendClearDayDungeon()
    {
        ClearDayDungeonReq pkt = new ClearDayDungeonReq();

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CLEAR_DAY_DUNGEON_REQ);
    }

    /// <summary>
    /// Uses gModeName[1] for the buff flags and price lookup.
    /// </summary>
    public void SendEnterGoldDungeon(int p_nDungeonID)
    {
        EnterGoldDungeonReq pkt = new EnterGoldDungeonReq();

        CharacterLobbyInfo characterInfo = UserManager.instance.m_CurPlayingCharInfo;
        string modeName1 = characterInfo.gModeName[1];

        pkt.dungeon_id = p_nDungeonID;
        pkt.buff_1 = characterInfo.mShopInfos[modeName1].bMiniShopBuy[(int)Item.SHOP_CATEGORY.HP_RECOVERY];
        pkt.buff_2 = characterInfo.mShopInfos[modeName1].bMiniShopBuy[(int)Item.SHOP_CATEGORY.DAMAGE_AMPLIFICATION];
        pkt.buff_3 = characterInfo.mShopInfos[modeName1].bMiniShopBuy[(int)Item.SHOP_CATEGORY.GOLD_GAIN];
        pkt.is_auto = characterInfo.mShopInfos[modeName1].bMiniShopBuy[(int)Item.SHOP_CATEGORY.AUTO];

        pkt.buff_wallet = characterInfo.GetMiniShopTotalPrice(modeName1, p_nDungeonID);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENTER_GOLD_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends the clear flag and the reward gold.
    /// </summary>
    public void SendClearGoldDungeon(bool p_bClear, int p_nKillMonsterCount, uint p_nRewardGold)
    {
        ClearGoldDungeonReq pkt = new ClearGoldDungeonReq();

        pkt.is_clear = p_bClear;
        pkt.reward_gold = p_nRewardGold;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CLEAR_GOLD_DUNGEON_REQ);
    }

    /// <summary>
    /// Uses gModeName[3] for the buff flags and price lookup.
    /// </summary>
    public void SendEnterTrialDungeonReq(int p_nDungeonID)
    {
        EnterTrialDungeonReq pkt = new EnterTrialDungeonReq();

        CharacterLobbyInfo characterInfo = UserManager.instance.m_CurPlayingCharInfo;
        string modeName3 = characterInfo.gModeName[3];

        pkt.dungeon_id = p_nDungeonID;
        pkt.buff_1 = characterInfo.mShopInfos[modeName3].bMiniShopBuy[(int)Item.SHOP_CATEGORY.HP_RECOVERY];
        pkt.buff_2 = characterInfo.mShopInfos[modeName3].bMiniShopBuy[(int)Item.SHOP_CATEGORY.DAMAGE_AMPLIFICATION];
        pkt.buff_3 = characterInfo.mShopInfos[modeName3].bMiniShopBuy[(int)Item.SHOP_CATEGORY.GOLD_GAIN];
        pkt.is_auto = characterInfo.mShopInfos[modeName3].bMiniShopBuy[(int)Item.SHOP_CATEGORY.AUTO];

        pkt.buff_wallet = characterInfo.GetMiniShopTotalPrice(modeName3, p_nDungeonID);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ENTER_TRIAL_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends only whether the trial was cleared.
    /// </summary>
    public void SendClearTrialDungeonReq(bool p_bClear)
    {
        ClearTrialDungeonReq pkt = new ClearTrialDungeonReq();
        pkt.is_clear = p_bClear;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CLEAR_TRIAL_DUNGEON_REQ);
    }

    /// <summary>
    /// Sends the scenario id whose reward is claimed.
    /// </summary>
    public void SendRewardScenarioReq(int nScenarioId)
    {
        RewardScenarioReq pkt = new RewardScenarioReq();
        pkt.scenario_id = nScenarioId;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_REWARD_SCENARIO_REQ);
    }

    /// <summary>
    /// The three flags are read from InGameManager.instance.m_MailBoxTapNew using MailBoxTapType
    /// NORMAL, VIP and GIFT as indexes.
    /// </summary>
    public void SendMailBoxNewReq()
    {
        MailBoxNewReq pkt = new MailBoxNewReq();
        pkt.mailbox_tap_new_0 = InGameManager.instance.m_MailBoxTapNew[(int)MailBoxTapType.NORMAL];
        pkt.mailbox_tap_new_1 = InGameManager.instance.m_MailBoxTapNew[(int)MailBoxTapType.VIP];
        pkt.mailbox_tap_new_2 = InGameManager.instance.m_MailBoxTapNew[(int)MailBoxTapType.GIFT];

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_MAILBOX_NEW_REQ);
    }

    /// <summary>
    /// Sends an empty mail list request.
    /// </summary>
    public void SendMailListReq()
    {
        MailListReq pkt = new MailListReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_MAIL_LIST_REQ);
    }

    /// <summary>
    /// Every field of the reward mail comes straight from the arguments.
    /// </summary>
    public void SendCheatMailReq(int nCharacterUid, RewardType eRewardType, string strSendName, string strReason, int nValue)
    {
        CheatMailReq pkt = new CheatMailReq();
        pkt.character_uid = nCharacterUid;
        pkt.rewardtype = eRewardType;
        pkt.send_name = strSendName;
        pkt.reason = strReason;
        pkt.value = nValue;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHEAT_MAIL_REQ);
    }

    /// <summary>
    /// Copies the mail ids in list order; an empty list sends a request with no ids.
    /// </summary>
    public void SendReceiveMailReq(List<long> lMailIds)
    {
        ReceiveMailReq pkt = new ReceiveMailReq();
        for (int i = 0; i < lMailIds.Count; ++i)
        {
            pkt.mailuids.Add(lMailIds[i]);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RECEIVE_MAIL_REQ);
    }

    /// <summary>
    /// Sends the single mail uid to delete.
    /// </summary>
    public void SendDeleteMail(long mailUid)
    {
        DeleteMailReq pkt = new DeleteMailReq();
        pkt.mailuid = mailUid;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_DELETE_MAIL_REQ);
    }

    /// <summary>
    /// Sends the character name to search for.
    /// </summary>
    public void SendFindFriendReq(string strFriendName)
    {
        FindFriendReq pkt = new FindFriendReq();
        pkt.cname = strFriendName;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FIND_FRIEND_REQ);
    }

    /// <summary>
    /// Sends the name the friend request mail goes to.
    /// </summary>
    public void SendSendFriendMailReq(string strName)
    {
        SendFriendMailReq pkt = new SendFriendMailReq();
        pkt.cname = strName;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SEND_FRIEND_MAIL_REQ);
    }

    /// <summary>
    /// Uses the fully qualified blame_messages type name for the request.
    /// </summary>
    public void SendFriendMailListreq()
    {
        blame_messages.FriendMailListreq pkt = new blame_messages.FriendMailListreq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FRIEND_MAIL_LIST_REQ);
    }

    /// <summary>
    /// Sends the friend mail uid and whether it is accepted.
    /// </summary>
    public void SendAcceptFriendMailReq(long lUid, bool bAccept)
    {
        AcceptFriendMailReq pkt = new AcceptFriendMailReq();
        pkt.friendmailuid = lUid;
        pkt.is_accept = bAccept;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ACCEPT_FRIEND_MAIL_REQ);
    }

    /// <summary>
    /// Sends an empty friend list request.
    /// </summary>
    public void SendFriendListReq()
    {
        FriendListReq pkt = new FriendListReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FRIEND_LIST_REQ);
    }

    /// <summary>
    /// Sends the friend uid to remove.
    /// </summary>
    public void SendDeleteFriendReq(long lFriendUId)
    {
        DeleteFriendReq pkt = new DeleteFriendReq();
        pkt.frienduid = lFriendUId;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_DELETE_FRIEND_REQ);
    }

    /// <summary>
    /// Copies the friend uids in list order.
    /// </summary>
    public void SendSendFriendShipMailReq(List<long> lFriendUIds)
    {
        SendFriendShipMailReq pkt = new SendFriendShipMailReq();

        for (int i = 0; i < lFriendUIds.Count; ++i)
        {
            pkt.frienduids.Add(lFriendUIds[i]);
        }

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SEND_FRIENDSHIP_MAIL_REQ);
    }

    /// <summary>
    /// Logs, shows the indicator and sends the mission index whose reward is claimed.
    /// </summary>
    public void SendRewardMissionReq(long missionIdx)
    {
        Debug.Log("SendRewardMissionReq");
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
        RewardMissionReq pkt = new RewardMissionReq();
        pkt.missionIndex = missionIdx;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_REWARD_MISSION_REQ);
    }

    /// <summary>
    /// Sends the shop index of the pet box to open.
    /// </summary>
    public void SendUsePetRandomBox(long shopIndex)
    {
        UsePetRandomBoxReq pkt = new UsePetRandomBoxReq();
        pkt.shop_index = shopIndex;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_USE_PET_RANDOM_BOX_REQ);
    }

    /// <summary>
    /// Logs the transaction id and product id, then copies the market type, shop index and all
    /// store receipt fields into the request unchanged.
    /// </summary>
    public void SendPurchaseShopItemReq(string marketType, long shopIndex, string gl_productID, string gl_productTocken, string os_xid, string os_signData, string os_pID)
    {
        Debug.Log(string.Format("@@ SendPurchaseShopItemReq TXID = {0} / P_ID = {1}" ,os_xid ,os_pID));
        PurchaseShopItemReq pkt = new PurchaseShopItemReq();
        pkt.market_type = marketType;
        pkt.shopindex = shopIndex;
        pkt.p_id = gl_productID;
        pkt.p_tocken = gl_productTocken;
        pkt.os_txid = os_xid;
        pkt.os_signdata = os_signData;
        pkt.os_product = os_pID;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SEND_PURCHASE_SHOP_ITEM_REQ);
    }

    /// <summary>
    /// Sends the shop code of the flat-rate item that has ended.
    /// </summary>
    public void SendFinishFlatRateShopItem(long shopCode)
    {
        FinishFlatRateShopItemReq pkt = new FinishFlatRateShopItemReq();
        pkt.shop_code = shopCode;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_FINISH_FLATRATE_SHOP_ITEM_REQ);
    }

    /// <summary>
    /// Sends the object id whose intro is skipped.
    /// </summary>
    public void SendPcIntroSkipReq(long p_lObjectID)
    {
        PcIntroSkipReq pkt = new PcIntroSkipReq();
        pkt.object_id = p_lObjectID;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PC_INTRO_SKIP_SEND_REQ);
    }

    /// <summary>
    /// Sends the name of the player to invite.
    /// </summary>
    public void SendInviteRaidReq(string p_invitee_name)
    {
        InviteRaidReq pkt = new InviteRaidReq();
        pkt.invitee_name = p_invitee_name;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_INVITE_RAID_REQ);
    }

    /// <summary>
    /// Sends the invitation key being confirmed.
    /// </summary>
    public void SendConfirmRaidMessageReq(string p_invitation_key)
    {
        ConfirmRaidMessageReq pkt = new ConfirmRaidMessageReq();
        pkt.invitation_key = p_invitation_key;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CONFIRM_RAID_MESSAGE_REQ);
    }

    /// <summary>
    /// Returns without sending while m_bSendStopCoroutineMsg is true; otherwise marks on
    /// UserManager that a live packet is out (bSendLivePkt) and when it left (time_SendLivePkt,
    /// from Time.time) before sending.
    /// </summary>
    public void SendHeartBeatReq()
    {
        if(m_bSendStopCoroutineMsg)
        {
            return;
        }

        HeartBeatReq pkt = new HeartBeatReq();
        UserManager.instance.bSendLivePkt = true;
        UserManager.instance.time_SendLivePkt = Time.time;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_HEART_BEAT_REQ);
    }

    /// <summary>
    /// Sends an empty attendance check.
    /// </summary>
    public void SendCheckAttendanceReq()
    {
        CheckAttendanceReq pkt = new CheckAttendanceReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHECK_ATTENDANCE_REQ);
    }

    /// <summary>
    /// Sends the attendance index whose reward is claimed.
    /// </summary>
    public void SendAttendanceRewardReq(long attendIndex)
    {
        AttendanceRewardReq pkt = new AttendanceRewardReq();
        pkt.attend_index = attendIndex;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_ATTENDANCE_REWARD_REQ);
    }

    /// <summary>
    /// Shows the indicator and sends an empty slot extension request.
    /// </summary>
    public void SendExtendInvenSlotReq()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);

        ExtendInvenSlotReq pkt = new ExtendInvenSlotReq();
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_EXTEND_INVENTORY_SLOT_REQ);
    }

    /// <summary>
    /// Sends the rank type whose weekly reward is claimed.
    /// </summary>
    public void SendReceiveWeekRewardReq(RankType eType)
    {
        ReceiveWeekRewardReq pkt = new ReceiveWeekRewardReq();
        pkt.rtype = eType;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RECEIVE_WEEK_REWARD_REQ);
    }
    /// <summary>
    /// Sends the two skill codes whose slots are exchanged.
    /// </summary>
    public void SendChangeSkillSlotReq(long lSkill1, long lSkill2)
    {
        ChangeSkillSlotReq pkt = new ChangeSkillSlotReq();
        pkt.skill_code1 = lSkill1;
        pkt.skill_code2 = lSkill2;
        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHANGE_SKILL_SLOT_REQ);
    }

    /// <summary>
    /// Sends the stance to switch to.
    /// </summary>
    public void SendChangeStanceReq(StanceType eStanceType)
    {
        ChangeStanceReq pkt = new ChangeStanceReq();
        pkt.stancetype = eStanceType;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_CHANGE_STANCE_REQ);
    }

    /// <summary>
    /// Sends the multi mode whose daily reward is claimed.
    /// </summary>
    public void SendMultiDayRewardReq(MultiMode mode)
    {
        ReceiveMultiDayRewardReq pkt = new ReceiveMultiDayRewardReq();
        pkt.multimode = mode;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RECEIVE_MULTI_DAY_REWARD_REQ);
    }

    /// <summary>
    /// Sends the chapter id whose reward is claimed.
    /// </summary>
    public void SendReceiveChapterRewardReq(long lChapterId)
    {
        ReceiveChapterRewardReq pkt = new ReceiveChapterRewardReq();
        pkt.chapter_id = lChapterId;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RECEIVE_CHAPTER_REWARD_REQ);
    }

    /// <summary>
    /// Sent under MSG_PURCHASE_SKILL_POINT_MESSAGE with the number of points to buy.
    /// </summary>
    public void SendPurchaseSkillPointReq(long skillPointNum)
    {
        PurchaseSkillPointReq pkt = new PurchaseSkillPointReq();
        pkt.skillPoint_num = skillPointNum;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PURCHASE_SKILL_POINT_MESSAGE);
    }

    /// <summary>
    /// Sends the friend's character name.
    /// </summary>
    public void SendShowFriendInfoReq(string friendName)
    {
        ShowFriendInfoReq pkt = new ShowFriendInfoReq();
        pkt.cname = friendName;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_SHOW_FRIEND_INFO_REQ);
    }

    /// <summary>
    /// Sends the inventory tab type and the item uids whose new mark is cleared, in list order.
    /// </summary>
    public void SendRemoveItemNewMarkReq(blame_messages.InventoryTapType tapType, List<long> itemUids)
    {
        RemoveItemNewMarkReq pkt = new RemoveItemNewMarkReq();

        pkt.type = tapType;

        for(int i = 0; i < itemUids.Count; ++i)
            pkt.uids.Add(itemUids[i]);

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_REMOVE_ITEM_NEW_MARK_REQ);
    }

    /// <summary>
    /// Sends the multi mode the ticket is bought for.
    /// </summary>
    public void SendPurchaseMultiTicket(MultiMode mode)
    {
        PurchaseMultiTicketReq pkt = new PurchaseMultiTicketReq();
        pkt.mode = mode;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_PURCHASE_MULTI_TICKET_REQ);
    }

    /// <summary>
    /// Sends only the risen mode.
    /// </summary>
    public void SendRisenReq(RisenMode mode)
    {
        RisenReq pkt = new RisenReq();
        pkt.mode = mode;

        NetworkManager.instance.SendMessageToNetwork(pkt, MessageType.MSG_RISEN_REQ);
    }

    public void SendCheckUserModulatedData(double userData)
    {
        CheckUserModulatedDataReq pkt = new CheckUserModulatedDataReq();
        pkt.data_value = userData;
    }
}
