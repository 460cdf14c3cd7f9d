/*
 * Holds one character's lobby-side state, built from a server CharacterInfo message, along with
 * stage ranks, mini-shop purchase flags, paid-shop purchase counts and per-mode new marks.
 * Initialize fills the player status through ParseCharacterInfo before GetInven, because the
 * inventory pass writes equipment into playerInfo.curEquipItems, which ParseCharacterInfo creates.
 * It then loads stage ranks and merges shop purchase records saved in PlayerPrefs. PvpPlayerInit
 * is a lighter path for an opponent: it skips the stage-rank and shop setup and sends pet
 * equipment to RaidManager instead of NpcManager. Destroy clears and nulls the collections, so the
 * instance must be initialized again before further use.
 */
using UnityEngine;
using syraVex.JalvaLor;
using System.Collections.Generic;
using blame_messages;
using WorldMapInfo = blame_messages.WorldMapInfo;
using PurchaseShopItemInfo = blame_messages.PurchaseShopItemInfo;
using System.Linq;
using System.Text;


public class CharacterLobbyInfo
{
	public enum eMINISHOP { ITEM_HP_UP, ITEM_AP_UP, ITEM_RECOVERY, ITEM_SKILL, MAX }	// bMiniShopBuy 인덱스
	public class ShopPurchaseInfo
	{
		public int LastCount;
		public int LastTime;
	}
	
	public struct MiniShopInfo
	{
		/// <summary>
		/// One flag per mini-shop item, indexed by eMINISHOP; true means the item is bought for the
		/// current run of that mode. The struct holds only an array reference, so a copy of the
		/// struct still points at the same array.
		/// </summary>
		public bool[] bMiniShopBuy;
		
		public void InitBoughtState()
		{
			// Four entries, one for each eMINISHOP value before MAX.
			bMiniShopBuy = new bool[4];
			
			for (int i = 0; i < bMiniShopBuy.Length; ++i) {
				bMiniShopBuy[i] = false;		
			}
		}
	}
	public class StageRandInfo
	{
		public int rank;
	}
	
	public bool bStartBingoMission = false;
	/// <summary>
	/// Paid-shop purchase count and last purchase time, keyed by shop data index. It is created
	/// only in Initialize, so SetShopPurchaseInfo and SetPurchaseShopItemInfo need Initialize to
	/// have run first.
	/// </summary>
	public Dictionary<uint, ShopPurchaseInfo> m_ShopPurchaseInfoDic;
	public ShopPurchaseInfo m_ShopPurchaseInfo;
	
    public FriendUpdateEvent g_FriendUpdateEventDeleGate;

	/// <summary>
	/// Rank per stage, keyed by dungeon_id from the server map list. GetAllStageRankInfo looks it
	/// up by MapData.StageIndex.
	/// </summary>
	public Dictionary<int , StageRandInfo> m_StageRankDic;

    public long ChannelIDX { get; private set; }

    /// <summary>
    /// 플레이어 스테이터스 정보
    /// </summary>
    public PlayerInfo playerInfo { get; protected set; }


    /// <summary>
    /// 플레이어 인벤토리
    /// </summary>
    public List<ItemData> InventoryItems { get; set; }

    /// <summary>
    /// 캐릭터 고유값
    /// </summary>
    public long UniqueIndex { get; protected set; }


    /// <summary>
    /// 도달한 맵 정보
    /// </summary>
    public List<WorldMapInfo> MapInfos 
    { get; private set;}

    /// <summary>
    /// 캐릭터 이름
    /// </summary>
    public string name { get; protected set; }

    /// <summary>
    /// pvpDayPoint
    /// </summary>
    public long pvpDayPoint
    {
        get;
        set;
    }

    /// <summary>
    /// freefightDayPoint
    /// </summary>
    public long freefightDayPoint
    {
        get;
        set;
    }
	
	/// <summary>
	/// Attend Reward Count
	/// </summary>
	public long attendRewardCount
    {
        get;
        set;
	}

    public long m_ExtendInvenSlotCount
    {
        get;
        set;
    }
    public long m_ExtendInvenCount
    {
        get;
        set;
    }

    public List<PurchaseShopItemInfo> PurchseShopItemInfos
    {
        get;
        private set;
    }
    /// <summary>
    /// Alias of m_ExtendInvenSlotCount; both names read and write the same value.
    /// </summary>
    public long EX_INVENSLOT_COUNT
    {
        get { return m_ExtendInvenSlotCount; }
        set { m_ExtendInvenSlotCount = value; }
    }

    /// <summary>
    /// Alias of m_ExtendInvenCount.
    /// </summary>
    public long EX_INVEN_COUNT
    {
        get { return m_ExtendInvenCount; }
        set { m_ExtendInvenCount = value; }
    }

    /// <summary>
    /// 친구 정보
    /// </summary>
    public List<FriendInfo> friends
    {
        get;
        set;
    }

    /// <summary>
    /// 친구 메일 정보
    /// </summary>
    public List<FriendMailInfo> friendsMail
    {
        get;
        set;
    } = new List<FriendMailInfo>();

    public long FriendPoint
    {
        get;
        private set;
    }

    public uint StarRankPoint
    {
        get;
        private set;
    }

    /// <summary>
    /// Keys of mShopInfos. Field initializers run before the constructor body, so this array and
    /// mShopInfos exist when InitMiniShopInfo runs.
    /// </summary>
    public string[] gModeName = new string[]
                {"Mode_SingleDungeon","Mode_GoldDungeon", "Mode_DayDungeon", "Mode_TrialDungeon"};

    /// <summary>
    /// Mini-shop state per mode name. Only the four names in gModeName are added, so any other name
    /// passed to the mini-shop methods throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, MiniShopInfo> mShopInfos = new Dictionary<string, MiniShopInfo>();
    

    /// <summary>
    /// Starts pvpDayPoint at 5 and creates an empty bought-state entry for each mode name.
    /// </summary>
    public CharacterLobbyInfo()
    {
        this.pvpDayPoint = 5;
        InitMiniShopInfo();
    }

    /// <summary>
    /// Order matters here: playerInfo must be assigned before GetInven, which clears and fills
    /// playerInfo.curEquipItems. The purchase dictionary must exist before
    /// MakePurchseShopItemInfosDic merges saved records into it.
    /// </summary>
    public virtual void Initialize(syraVex.JalvaLor.CharacterInfo characterInfo) //캐릭터 정보를 이니셜라이즈 하는 부분
	{
        name = characterInfo.name;
        playerInfo = ParseCharacterInfo(characterInfo);
   		InventoryItems = GetInven(characterInfo);
        UniqueIndex = characterInfo.uid;
        MapInfos = characterInfo.maps;
        InitStageRankInfo(characterInfo.maps);
        m_ExtendInvenSlotCount = characterInfo.extendinventorySlotCount;
        m_ExtendInvenCount = characterInfo.extendInventoryCount;

        m_ShopPurchaseInfoDic = new Dictionary<uint, ShopPurchaseInfo>();

        PurchseShopItemInfos = characterInfo.purchaseShopInfo;
        MakePurchseShopItemInfosDic();
    }

    /// <summary>
    /// Sets only name, status, inventory, id and maps. Stage ranks, extended inventory counts and
    /// the shop dictionaries keep whatever they held before, or null on a fresh instance.
    /// </summary>
    public void PvpPlayerInit(syraVex.JalvaLor.CharacterInfo characterInfo)
    {
        this.name = characterInfo.name;
        this.playerInfo = ParseCharacterInfo(characterInfo);
        this.InventoryItems = GetPvpPlayerInven(characterInfo);
        this.UniqueIndex = characterInfo.uid;
        this.MapInfos = characterInfo.maps;
    }

    public void SetChannelIndex(long idx)
    {
        ChannelIDX = idx;
    }
    public void SetMiniShopBuyInfo(string mode, int idx, string state)
    {
        // Accepts both lower-case "true" and the capitalized text that bool.ToString produces;
        // anything else clears the flag.
        if (state.Equals("true") || (state.Equals("True")))
        {
            // Copying the struct still shares its array, so this write changes the flag stored in
            // mShopInfos.
            MiniShopInfo shopInfo = mShopInfos[mode];
            shopInfo.bMiniShopBuy[idx] = true;
        }
        else
        {
            mShopInfos[mode].bMiniShopBuy[idx] = false;
        }
    }

    public void InitMiniShopBuyInfo(string mode)
    {
        // Clears every flag for the mode. The copy in the loop shares the stored array, so the
        // writes persist.
        for(int i = 0; i < mShopInfos[mode].bMiniShopBuy.Length; ++i)
        {
            MiniShopInfo shopInfo = mShopInfos[mode];
            shopInfo.bMiniShopBuy[i] = false;
        }
    }

    /// <summary>
    /// Rebuilds the rank table from scratch. A repeated dungeon_id in the list would make Add
    /// throw.
    /// </summary>
    public void InitStageRankInfo(List<WorldMapInfo> infos)
    {
        m_StageRankDic = new Dictionary<int,StageRandInfo>();
        for (int i = 0; i < infos.Count; ++i)
        {
            StageRandInfo info = new StageRandInfo();
            info.rank = (int)infos[i].rank;
            m_StageRankDic.Add((int)infos[i].dungeon_id, info);
        }
    }

    /// <summary>
    /// Updates the existing entry in place, or adds a new one for a stage seen for the first time.
    /// </summary>
    public void SetStageRankInfo(int dIdx , int rank)
    {
        if (m_StageRankDic.ContainsKey(dIdx) == true)
        {
            m_StageRankDic[dIdx].rank = rank;
        }
        else
        {
            StageRandInfo info = new StageRandInfo();
            info.rank = rank;
            m_StageRankDic.Add(dIdx, info);
        }
    }

    /// <summary>
    /// Stages with no record count as rank 0.
    /// </summary>
    public int GetStageRankInfo(int dIdx)
    {
        if (m_StageRankDic.ContainsKey(dIdx) == true)
        {
            return m_StageRankDic[dIdx].rank;
        }
        return 0;
    }

    /// <summary>
    /// Sums the ranks of cleared stages in chapters 1 up to but not including LastChapterIndex. For
    /// example, two cleared stages with ranks 3 and 2 and one uncleared stage give 5. Cleared
    /// stages with no rank record add 0.
    /// </summary>
    public int GetAllStageRankInfo()
    {
        int rankSum = 0;

        for (int i = 1; i < MapManager.instance.LastChapterIndex; ++i)
        {
            List<MapData> map = MapManager.instance.GetMapDataByChapter(i);
            for (int j = 0; j < map.Count; ++j)
            {
                if(map[j].IsClear)
                    rankSum += GetStageRankInfo(map[j].StageIndex);
            }
        }
        return rankSum;
    }

    /// <summary>
    /// Decides the "&lt;mode&gt;_New" mark from the open level. Below it, the mark is off. At or
    /// above it, a mark already stored locally keeps its current value, and a mode with no stored
    /// mark is marked new. The level check uses UserManager's current playing character, not this
    /// instance's playerInfo.
    /// </summary>
    public void SetOpenMode(eGAMEMODE mode)
    {
        // The open-level table is read at the mode value minus one, so mode 1 reads entry 0.
        int OpenLevel = CExcelData_MODE_OPEN_LEVEL.instance.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL((byte)(((byte)mode) - 1));
        // Enum concatenation uses the member name, so the key is the mode's name followed by
        // "_New".
        string str = mode + "_New";
        if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= OpenLevel)
        {
            if (MainManager.instance.IsLocalData(str))
            {
                if(MainManager.instance.GetNewMark(str))
                {
                    MainManager.instance.SetNewMark(str,true);
                }
                else
                {
                    MainManager.instance.SetNewMark(str, false);
                }
            }
            else
            {
                MainManager.instance.SetNewMark(str, true);
            }
        }
        else
        {
            MainManager.instance.SetNewMark(str, false);
        }
    }

    public void SetModeNewMark(eGAMEMODE mode,bool bActive)
    {
        string str = mode + "_New";
        MainManager.instance.SetNewMark(str, bActive);
    }

    public bool GetModeNewMark(eGAMEMODE mode)
    {
        string str = mode + "_New";
        return MainManager.instance.GetNewMark(str);
    }

    /// <summary>
    /// Checks the new marks of game mode values 1 to 5 and returns true at the first one that is
    /// set.
    /// </summary>
    public bool CheckNewMode()
    {
        for (byte i = 1; i < 6; ++i)
        {
            string str = ((eGAMEMODE)i) + "_New";

            if (MainManager.instance.GetNewMark(str))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Records one purchase of the currently selected paid shop item. The first purchase starts at
    /// count 1; later ones increment the count. Either way the time is set to now and the record is
    /// persisted through MainManager.
    /// </summary>
    public void SetShopPurchaseInfo()
    {
        if (!m_ShopPurchaseInfoDic.ContainsKey(UserManager.instance.m_PaiedShopData.Index))
        {
            ShopPurchaseInfo shopPurchaseinfo = new ShopPurchaseInfo();
            shopPurchaseinfo.LastCount = 1;
            shopPurchaseinfo.LastTime = UtilManager.instance.GetCurrentTime();
            m_ShopPurchaseInfoDic.Add(UserManager.instance.m_PaiedShopData.Index, shopPurchaseinfo);
        }
        else
        {
            m_ShopPurchaseInfoDic[UserManager.instance.m_PaiedShopData.Index].LastCount++;
            m_ShopPurchaseInfoDic[UserManager.instance.m_PaiedShopData.Index].LastTime = UtilManager.instance.GetCurrentTime();
        }
        MainManager.instance.SaveShopPurchaseFreeInfo(UserManager.instance.m_PaiedShopData.Index);
    }
    

    /// <summary>
    /// Runs once from the constructor; a second call would throw on the duplicate keys.
    /// </summary>
    private void InitMiniShopInfo()
    {
        for (int i = 0; i < gModeName.Length; ++i)
        {
            MiniShopInfo miniShopinfo = new MiniShopInfo();
            miniShopinfo.InitBoughtState();

            mShopInfos.Add(gModeName[i], miniShopinfo);
        }
    }

    /// <summary>
    /// Builds the inventory list and, as a side effect, equips items. Equipment is reset to empty
    /// slots first. An item owned by the inventory is only listed. An equipped item with owner
    /// SLOT_000 or above goes on the player if a slot for its sub kind exists; otherwise a popup is
    /// shown. An equipped item with a lower owner value goes to the summon whose index equals that
    /// owner value. Every item is listed whatever its owner, and materials are appended after the
    /// items.
    /// </summary>
    protected virtual List<ItemData> GetInven(blame_messages.CharacterInfo characterInfo)
    {
        List<ItemData> items = new List<ItemData>();
        // Uses the playerInfo property, which ParseCharacterInfo must have replaced beforehand.
        playerInfo.curEquipItems.m_dicItems.Clear();
        playerInfo.curEquipItems.AddEmptyItems();

        for (int i = 0; i < characterInfo.items.Count; ++i)
        {
            ItemData newItem = NetworkManager.instance.ParseItemInfo(characterInfo.items[i]);

            ItemOwner itemOwner = (ItemOwner)characterInfo.items[i].owner;
            if (itemOwner != ItemOwner.INVEN)
            {
                if (itemOwner >= ItemOwner.SLOT_000)
                {
                    if (characterInfo.items[i].status == blame_messages.ItemStatus.EQUIP)
                    {
                        if (playerInfo.curEquipItems.m_dicItems.ContainsKey(newItem.ItemSubKind))
                        {
                            playerInfo.curEquipItems.SetEquip(newItem);
                        }
                        else
                        {
                            string strMessage = CDataManager.m_LocalText["ask_to_front"];
                            PopupManager.instance.ShowPopupOneButton(strMessage, CDataManager.m_LocalText["ok"],
                                () =>UserManager.instance.ClickFeedback(), false);
                        }
                    }
                }
                else
                {
                    if (characterInfo.items[i].status == blame_messages.ItemStatus.EQUIP)
                    {
                        // The owner value doubles as the summon slot index into NpcManager's
                        // player summon list.
                        int PetSlot = (int)characterInfo.items[i].owner;
                        NpcManager.instance.SetSummonEquipItems(PetSlot);
                        NpcManager.instance.m_PlayerSummonList[PetSlot].equipItems.SetEquip(newItem);                        
                    }
                }
            }
            
            items.Add(newItem);
        }
        for (int j = 0; j < characterInfo.materials.Count; ++j)
        {
            ItemData newItem = NetworkManager.instance.ParseMaterialInfo(characterInfo.materials[j]);
            items.Add(newItem);
        }

        return items;
    }
    
    /// <summary>
    /// Same pass as GetInven, but pet equipment goes to RaidManager's opponent pets. The owner slot
    /// is mapped to a pet index through GetSummonIndex.
    /// </summary>
    protected virtual List<ItemData> GetPvpPlayerInven(blame_messages.CharacterInfo characterInfo)
    {
        List<ItemData> items = new List<ItemData>();
        int Summonndex = 0;

        playerInfo.curEquipItems.m_dicItems.Clear();
        playerInfo.curEquipItems.AddEmptyItems();

        for (int i = 0; i < characterInfo.items.Count; ++i)
        {
            ItemData newItem = NetworkManager.instance.ParseItemInfo(characterInfo.items[i]);
            ItemOwner itemOwner = (ItemOwner)characterInfo.items[i].owner;
            if (itemOwner != ItemOwner.INVEN)
            {
                if (itemOwner >= ItemOwner.SLOT_000)
                {
                    if (characterInfo.items[i].status == blame_messages.ItemStatus.EQUIP)
                    {
                        if (playerInfo.curEquipItems.m_dicItems.ContainsKey(newItem.ItemSubKind))
                        {
                            playerInfo.curEquipItems.SetEquip(newItem);
                        }
                        else
                        {
                            string strMessage = CDataManager.m_LocalText["ask_to_front"];
                            PopupManager.instance.ShowPopupOneButton(strMessage, CDataManager.m_LocalText["ok"],
                                () => UserManager.instance.ClickFeedback(), false);
                        }
                    }
                }
                else
                {
                    if (characterInfo.items[i].status == blame_messages.ItemStatus.EQUIP)
                    {
                        int PetSlot = (int)characterInfo.items[i].owner;

                        Summonndex = RaidManager.instance.GetSummonIndex(PetSlot);

                        // A negative index means no matching opponent pet, so the item is listed
                        // but not equipped.
                        if (Summonndex >= 0)
                        {
                            // Creates the pet's equipment container on first use so SetEquip has
                            // somewhere to write.
                            if (RaidManager.instance.m_NonSyncPvpPlayerPets[Summonndex].equipItems == null)
                                RaidManager.instance.m_NonSyncPvpPlayerPets[Summonndex].equipItems = new EquipedItems();

                            Debug.Log("%%%%%% summon Index = "+Summonndex+"/item name = "+newItem.ItemNameId+ "/ grade = "+newItem.Grade);

                            RaidManager.instance.m_NonSyncPvpPlayerPets[Summonndex].equipItems.SetEquip(newItem);
                        }
                    }
                }
            }

            items.Add(newItem);
        }
        for (int j = 0; j < characterInfo.materials.Count; ++j)
        {
            ItemData newItem = NetworkManager.instance.ParseMaterialInfo(characterInfo.materials[j]);
            items.Add(newItem);
        }

        return items;
    }
	
	/// <summary>
	/// Builds a new PlayerInfo from the message. The local variable hides the playerInfo property,
	/// so nothing is assigned to this instance until the caller does it. It also tells
	/// PlayerManager the item owner for the character's class.
	/// </summary>
	protected virtual PlayerInfo ParseCharacterInfo(syraVex.JalvaLor.CharacterInfo characterInfo)
	{
		PlayerInfo playerInfo = new PlayerInfo();
		playerInfo.strName = characterInfo.name;
		playerInfo.level = characterInfo.level;
		playerInfo.exp = (int)characterInfo.exp;

        PlayerManager.instance.SetPlayerItemOwner(characterInfo.attrclass);

        playerInfo.MySkillPoint = characterInfo.skillpoint2;
        playerInfo.curEquipItems = new EquipedItems();
        playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();

		// Only archer, mage and warrior are mapped; any other class leaves jobType at PlayerInfo's
		// default.
		switch (characterInfo.attrclass)
		{
		case CharacterClass.ARCHER:
			playerInfo.jobType = eCharacter.eArcher;
			break;
		case CharacterClass.MAGE:
			playerInfo.jobType = eCharacter.eWizard;
			break;
		case CharacterClass.WARRIOR:
			playerInfo.jobType = eCharacter.eWarrior;
			break;
		}
        playerInfo.m_nExtendinventorySlotCount = characterInfo.extendinventorySlotCount;
        playerInfo.m_nInventoryMaxSlotCount = 100 + playerInfo.m_nExtendinventorySlotCount * 0;
        playerInfo.m_eStanceType = characterInfo.current_stance;
        playerInfo.m_CurFloor = (int)characterInfo.currentstage;
        playerInfo.RebirthTimes = (uint)characterInfo.rebirthtimes;
        playerInfo.m_RebirthLevel = characterInfo.rebirth_level;
        playerInfo.m_RebirthExp = characterInfo.rebirth_exp;

        // Gold and coin are copied only when the message marks them as present; otherwise
        // PlayerInfo keeps its default.
        if(characterInfo.goldSpecified)
		    playerInfo.gold = characterInfo.gold;

        if (characterInfo.coinSpecified)
		    playerInfo.coin = characterInfo.coin;

		playerInfo.pvpTicket = characterInfo.pvp_ticket_count;
        playerInfo.m_MaxFloor = characterInfo.max_floor;
		playerInfo.m_MaxRebirthTimes = (uint)characterInfo.max_rebirthtimes;
        playerInfo.m_lRebirthFloor = characterInfo.rebirth_floor;

        playerInfo.InsertRebirthStone(characterInfo.rebirth_stone);
		playerInfo.hasEnteredRebirthDG = characterInfo.has_entered_rebirthdg;
        playerInfo.enterCountRebirthDG = characterInfo.enter_count_rebirthdg;

        playerInfo.InsertEnchantStone(characterInfo.enchant_stone);
        playerInfo.hasEnteredEnchantDG = characterInfo.has_entered_enchantdg;
        playerInfo.enterCountEnchantDG = characterInfo.enter_count_enchantdg;

        playerInfo.InsertImmotalStone(characterInfo.immotal_stone);
        playerInfo.InsertTicketBossDG(characterInfo.ticket_boss_dungeon);

        playerInfo.m_PlayTime = characterInfo.playtime;
        playerInfo.m_TotalPlayTime = characterInfo.total_playtime;
        playerInfo.m_KillMonsterCount = characterInfo.killmonster;
        playerInfo.m_MaxKillMonsterCount = characterInfo.total_killmonster;

        playerInfo.m_GainGold = characterInfo.gaingold;
        playerInfo.m_MaxGainGold = characterInfo.max_gaingold;
        playerInfo.m_GainCoin = characterInfo.gaincoin;
        playerInfo.m_MaxGainCoin = characterInfo.max_gaincoin;

        playerInfo.m_MyPvpScore = characterInfo.pvp_score;
        playerInfo.m_SavedVersion = characterInfo.savedversion;

        playerInfo.m_EnchantDGLevel = characterInfo.get_enchantdglevel();
        playerInfo.m_RebirthDGLevel = characterInfo.get_rebirthdglevel();

        return playerInfo;
	}

    /// <summary>
    /// Merges purchase records saved under "&lt;index&gt;_LastCount" and "&lt;index&gt;_LastTime"
    /// for each saved shop index. Indexes with no saved count are skipped. The ContainsKey check
    /// keeps a repeated index from throwing.
    /// </summary>
    private void MakePurchseShopItemInfosDic()
    {
        string strSaveKey = "";


        for (int i = 0; i < CDataManager.ShopDataSavedIndex.Count; ++i)
        {
            strSaveKey = CDataManager.ShopDataSavedIndex[i] + "_LastCount";

            if (PlayerPrefs.HasKey(strSaveKey))
            {
                if (!m_ShopPurchaseInfoDic.ContainsKey(CDataManager.ShopDataSavedIndex[i]))
                {
                    ShopPurchaseInfo shopPurchaseinfo = new ShopPurchaseInfo();

                    shopPurchaseinfo.LastCount = PlayerPrefs.GetInt(strSaveKey);
                    strSaveKey = CDataManager.ShopDataSavedIndex[i] + "_LastTime";
                    shopPurchaseinfo.LastTime = PlayerPrefs.GetInt(strSaveKey);

                    m_ShopPurchaseInfoDic.Add(CDataManager.ShopDataSavedIndex[i], shopPurchaseinfo);
                }
            }
        }
    }

    /// <summary>
    /// For each server entry flagged is_reset_count that has a local record, resets the count to 0,
    /// stamps the current time and persists the record. Entries without a local record are left
    /// alone.
    /// </summary>
    public void SetPurchaseShopItemInfo()
    {
        for (int i = 0; i < PurchseShopItemInfos.Count; ++i)
        {
            if (PurchseShopItemInfos[i].is_reset_count && m_ShopPurchaseInfoDic.ContainsKey((uint)PurchseShopItemInfos[i].index))
            {
                m_ShopPurchaseInfoDic[(uint)PurchseShopItemInfos[i].index].LastCount = 0;
                m_ShopPurchaseInfoDic[(uint)PurchseShopItemInfos[i].index].LastTime = UtilManager.instance.GetCurrentTime();

                MainManager.instance.SaveShopPurchaseFreeInfo((uint)PurchseShopItemInfos[i].index);
            }
        }
    }

    public void SetFriendPoint(long val)
    {
        this.FriendPoint = val;
    }


    /// <summary>
    /// Adds the stage's mini-shop price for each bought item. For example, items 0 and 2 bought at
    /// prices 100 and 300 give 400. The total is added up as uint and returned as int.
    /// </summary>
    public int GetMiniShopTotalPrice(string mName, int stageIdx)
    {
        MapData mapData = MapManager.instance.GetMapDataByStageIndex(stageIdx);
        uint price = 0;

        for (int i = 0; i < mShopInfos[mName].bMiniShopBuy.Length; ++i)
        {
            if (mShopInfos[mName].bMiniShopBuy[i])
            {
                price += mapData.MiniShopPrice[i];
            }
        }

        return (int)price;
    }

    /// <summary>
    /// Writes the flags as text that starts with a backtick and has a comma after each value. For
    /// example, only the first item bought gives "`True,False,False,False,".
    /// </summary>
    public void SaveMiniShopBoughtData(string mName)
    {
        string value = "`";

        for (int i = 0; i < mShopInfos[mName].bMiniShopBuy.Length; ++i)
        {
            value = string.Format("{0}{1}", value,
                mShopInfos[mName].bMiniShopBuy[i] + ",");
        }

        PlayerPrefs.SetString(mName, value);
    }

    /// <summary>
    /// An empty or missing PlayerPrefs entry resets all flags. Otherwise the text is split on
    /// commas and each piece is passed to SetMiniShopBuyInfo in order.
    /// </summary>
    public void LoadMiniShopBoughtData(string mName)
    {
        string value = PlayerPrefs.GetString(mName);
        if (value.Equals(string.Empty))
        {
            InitMiniShopBuyInfo(mName);
            return;
        }
        string[] stringSeparators = UtilManager.instance.GetDataValue(value, ",");

        for (int i = 0; i < mShopInfos[mName].bMiniShopBuy.Length; ++i)
        {
            SetMiniShopBuyInfo(mName, i, stringSeparators[i]);
        }
    }
    /// <summary>
    /// Reads playerInfo without a null check, so it expects Initialize or PvpPlayerInit to have
    /// run. Afterwards the nulled collections must be rebuilt before the shop, inventory or map
    /// methods are used again.
    /// </summary>
    public void Destroy()
    {
        if (playerInfo.equipedItems != null)
        {
            playerInfo.equipedItems.Clear();
            playerInfo.equipedItems = null;
        }

        if (playerInfo.curEquipItems != null)
        {
            playerInfo.curEquipItems.m_dicItems.Clear();
            playerInfo.curEquipItems.m_dicItems = null;
        }

        if (playerInfo.myPotionDic != null)
        {
            playerInfo.myPotionDic.Clear();
            playerInfo.myPotionDic = null;
        }
        if (playerInfo.myShopPurchaseDic != null)
        {
            playerInfo.myShopPurchaseDic.Clear();
            playerInfo.myShopPurchaseDic = null;
        }
        if (playerInfo.purchasedShopInfoDic != null)
        {
            playerInfo.purchasedShopInfoDic.Clear();
            playerInfo.purchasedShopInfoDic = null;
        }
        

        if (InventoryItems != null)
        {
            InventoryItems.Clear();
            InventoryItems = null;
        }
        
        if (MapInfos != null)
        {
            MapInfos.Clear();
            MapInfos = null;
        }

        if (PurchseShopItemInfos != null)
        {
            PurchseShopItemInfos.Clear();
            PurchseShopItemInfos = null;
        }

        if (m_ShopPurchaseInfoDic != null)
        {
            m_ShopPurchaseInfoDic.Clear();
            m_ShopPurchaseInfoDic = null;
        }
    }

    /// <summary>
    /// Signature for g_FriendUpdateEventDeleGate: no arguments and no return value.
    /// </summary>
    public delegate void FriendUpdateEvent();
}
