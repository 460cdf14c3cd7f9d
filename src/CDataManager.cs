/*
 * Loads game data tables into static lookup structures that the rest of the game reads after Init
 * has run. Most loaders call Create and MEMORYTEXT_Create on a table singleton, then walk rows 0
 * to nRecordCount-1 and read fields by row position. From those rows they build maps from a
 * record's code to its row, lists of record objects, or dictionaries that group rows under a
 * shared key such as stage, group or week type. Some loaders read a table that an earlier loader
 * opened, so the call order inside Init matters. Lookups such as GetAffect and GetSpawnBinFile
 * index these maps directly and throw when the key is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

//! 데이터 관련 매니저
public static class CDataManager
{    
    /// <summary>
    /// Every shop row grouped by its Index, rebuilt from scratch each time InitShopDatas runs.
    /// </summary>
    public static Dictionary<uint, List<ShopData>> ShopDataDic;
    /// <summary>
    /// Localized text by key, filled once by LoadLocalTextData; when keys repeat, the first row's
    /// text is kept.
    /// </summary>
    public static Dictionary<string, string>  m_LocalText = new Dictionary<string, string>();
    /// <summary>
    /// Item code to row position in the item table, so code-based lookups can read fields by row
    /// without scanning.
    /// </summary>
    private static Dictionary<uint, int> m_dyItemDataSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Icon index to row position in the icon table.
    /// </summary>
    private static Dictionary<uint, int> m_dyIconListSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Model index to row position in the item model table; LoadItemModelListSequence replaces this
    /// dictionary with a new instance instead of clearing it.
    /// </summary>
    public static Dictionary<uint, int> m_dyItemModelListSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Effect ID to row position, keeping the first row seen for each ID.
    /// </summary>
    private static Dictionary<uint, int> m_dyEffectListSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Effect name to effect ID, keeping the first row seen for each name.
    /// </summary>
    private static Dictionary<string, uint> m_dyEffectListEffectID = new Dictionary<string, uint>();
    private static Dictionary<uint, int> m_dyItemMakeDataSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Stage index to row position in the map table; GetSpawnBinFile resolves stages through this
    /// map.
    /// </summary>
    private static Dictionary<uint, int> m_dyMapDataSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Event trigger rows grouped by stage, with rows kept in table order inside each stage.
    /// </summary>
    private static Dictionary<uint, List<EventTriggerData>> m_dyEventTriggerData = new Dictionary<uint, List<EventTriggerData>>();
    /// <summary>
    /// Affect index to row position; GetAffect turns this row into an AffectData.
    /// </summary>
    public static Dictionary<int, int> m_dyAffectData = new Dictionary<int, int>();
    /// <summary>
    /// Affect code to its UI text, filled in the same pass as m_dyAffectData.
    /// </summary>
    public static Dictionary<eAffectCode, string> m_affectCodeNameDic = new Dictionary<eAffectCode, string>();
    /// <summary>
    /// Affect code to its UI value format string, filled in the same pass as m_dyAffectData.
    /// </summary>
    public static Dictionary<eAffectCode, string> m_affectCodeValFormatDic = new Dictionary<eAffectCode, string>();
    private static Dictionary<int, SkillEnchantData> m_dyPresentSkillEnchantData = new Dictionary<int, SkillEnchantData>();
    /// <summary>
    /// Skill group to its list of skill codes, read by GetSameSkillGroupFindExcelSequenceIndex.
    /// </summary>
    private static Dictionary<int, List<int>> m_dySkillGroupSkillCodeList = new Dictionary<int, List<int>>();
    /// <summary>
    /// Set item rows grouped by setIndex; this is null until LoadSetItemData runs.
    /// </summary>
    public static Dictionary<int, List<SetItemData>> setItemDatas { get; private set; }

    private static Dictionary<int, SoulStoneChargeData> m_dySoulStoneGradeSoulStoneChargeData = new Dictionary<int, SoulStoneChargeData>();
    private static List<ScenarioData> m_scenarioDatas = new List<ScenarioData>();
    private static List<TalkEventData> m_talkEventDatas = new List<TalkEventData>();
    /// <summary>
    /// Null until LoadMapData runs; after that it holds one MapData per map row, in row order.
    /// </summary>
    private static List<MapData> m_mapDatas = null;
    /// <summary>
    /// The same MapData objects as m_mapDatas, keyed by StageIndex.
    /// </summary>
    private static Dictionary<int, MapData> m_MapDataDic = new Dictionary<int, MapData>();
    /// <summary>
    /// Null until LoadItemData runs; after that it holds one ItemData per item row, in row order.
    /// </summary>
    public static List<ItemData> m_itemDatas = null;
    /// <summary>
    /// Item option rows grouped by GROUP_INDEX.
    /// </summary>
    public static Dictionary<uint, List<ItemData.ItemOptionData>> m_ItemOptionDataDic = new Dictionary<uint, List<ItemData.ItemOptionData>>();

    /// <summary>
    /// Points at the list most recently created for a new group in LoadItemOptionData; each list
    /// itself lives in m_ItemOptionDataDic.
    /// </summary>
    private static List<ItemData.ItemOptionData> itemOptionDataList { get; set; }

    /// <summary>
    /// Event map entries grouped by week type.
    /// </summary>
    private static Dictionary<int, List<EventMapData>> m_dyEventMapDataList = new Dictionary<int, List<EventMapData>>();
    /// <summary>
    /// Map reward rows grouped by stage index.
    /// </summary>
    private static Dictionary<int, List<MapRewardInfoData>> m_dyStageIndexMapRewardInfoData = new Dictionary<int, List<MapRewardInfoData>>();

    /// <summary>
    /// Points at the list most recently created for a new stage in LoadMapRewardInfo.
    /// </summary>
    private static List<MapRewardInfoData> mapRewardInfoList { get; set; }

    /// <summary>
    /// Raid state data keyed by NPC index; a repeated index makes the load throw.
    /// </summary>
    private static Dictionary<int, RaidStateData> m_dyRaidStateList = new Dictionary<int, RaidStateData>();



    /// <summary>
    /// One box entry per index group, holding the display name and image of the group's first row.
    /// </summary>
    public static Dictionary<int, RandomBoxInfo> m_RandomBoxInfo = new Dictionary<int, RandomBoxInfo>();
    /// <summary>
    /// NPC drop rows grouped by INDEX_GROUP.
    /// </summary>
    public static Dictionary<int, List<NpcInfo.NpcDropData>> m_NpcDropDataDic = new Dictionary<int, List<NpcInfo.NpcDropData>>();
    /// <summary>
    /// Every random box row grouped by INDEX_GROUP, with rows kept in table order.
    /// </summary>
    public static Dictionary<int, List<RandomBoxInfo>> m_RandomBoxDataDic = new Dictionary<int, List<RandomBoxInfo>>();
    public static Dictionary<uint, int> RewardStageCodeDic = new Dictionary<uint, int>();

    /// <summary>
    /// Points at the list most recently created for a new group in LoadNpcDropData.
    /// </summary>
    private static List<NpcInfo.NpcDropData> npcDropList { get; set; }
    /// <summary>
    /// Points at the list most recently created for a new group in LoadRandomBoxData.
    /// </summary>
    public static List<RandomBoxInfo> randBoxList { get; private set; }

    public static Dictionary<uint, TextData> TextDatas { get; private set; }

    public static List<RewardStageData> RewardStageDatas { get; private set; }
    /// <summary>
    /// Every shop row in table order; this is null until InitShopDatas runs, and GetShopDataByIndex
    /// scans it.
    /// </summary>
    public static List<ShopData> ShopDatas { get; private set; }
    public static List<ShopData> ShopLotteryData = new List<ShopData>();
    /// <summary>
    /// Only shop rows whose StatType is nonzero, grouped by Index; SetShopDataDic fills it.
    /// </summary>
    public static Dictionary<uint, List<ShopData>> ShopDataStatDic = new Dictionary<uint, List<ShopData>>();
    public static List<uint> ShopDataSavedIndex = new List<uint>();

    /// <summary>
    /// Display labels for equipment sub kinds, added by LoadItemData only for keys that are not
    /// already present.
    /// </summary>
    public static Dictionary<ItemData.eITEM_SUB_KIND, string> m_SubItemNameDic = new Dictionary<ItemData.eITEM_SUB_KIND, string>();

    /// <summary>
    /// Warrior model entries per sub kind; SetItemModelObjectData adds at most one entry per
    /// ModelType within a sub kind.
    /// </summary>
    public static Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>> m_WarriorItemModelDic = new Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>>();
    /// <summary>
    /// Wizard model entries per sub kind, built by the same rules as the warrior dictionary.
    /// </summary>
    public static Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>> m_MagicianItemModelDic = new Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>>();
    /// <summary>
    /// The list most recently created for a new warrior sub kind; it is the same object stored in
    /// m_WarriorItemModelDic.
    /// </summary>
    public static List<PlayerItemModel> m_WModelList { get; set; }
    /// <summary>
    /// The list most recently created for a new wizard sub kind; it is the same object stored in
    /// m_MagicianItemModelDic.
    /// </summary>
    public static List<PlayerItemModel> m_MModelList { get; set; }


    /// <summary>
    /// Potion data keyed by PotionCode; a repeated code makes the load throw.
    /// </summary>
    public static Dictionary<uint, PotionData> m_PotionDataDic = new Dictionary<uint, PotionData>();
    /// <summary>
    /// Null until LoadTipLoading runs, and that method fills it only while it is still null.
    /// </summary>
    public static List<string> m_TextLoadingTips = null;
    /// <summary>
    /// Null until LoadPopupShopData runs, and that method fills it only while it is still null.
    /// </summary>
    public static List<PopupShopData> m_PopupShopDatas = null;
    /// <summary>
    /// Jewel socket change data keyed by grade.
    /// </summary>
    public static Dictionary<int, JewelSocketChangeData> m_JewelSocketChangeDataDic = new Dictionary<int, JewelSocketChangeData>();
    /// <summary>
    /// Attendance reward rows whose Index is exactly 101.
    /// </summary>
    public static List<EventRewardData> m_RunningAttendRewardData = null;
    /// <summary>
    /// Every other attendance reward row.
    /// </summary>
    public static List<EventRewardData> m_AdayAttendRewardData = null;
    /// <summary>
    /// Null until LoadActionGuideInfoData runs; after that it is keyed by action type.
    /// </summary>
    public static Dictionary<int, Action_GuideInfo> m_Action_GuideInfoData = null;
    public static List<LevelUpRebornData> m_LevelUpRebornDataList = new List<LevelUpRebornData>();
    /// <summary>
    /// Built per record by LoadPvpWeeklyRewardInfo, keyed by row position rather than by the row's
    /// Code.
    /// </summary>
    public static Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> pvp_WeeklyRewardInfo;
    public static Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> freefight_WeeklyRewardInfo;
    /// <summary>
    /// Map boss rows grouped by stage index.
    /// </summary>
    public static Dictionary<int, List<MapBossInfoData>> m_MapBossInfoDic = new Dictionary<int, List<MapBossInfoData>>();

    /// <summary>
    /// Points at the list most recently created for a new stage in LoadMapBossInfoData.
    /// </summary>
    private static List<MapBossInfoData> m_MapBossInfoList { get; set; }

    #region Init

    //! 데이터 초기화
    public static void Init()
    {
        // Localized text loads first, before any other table is read.
        LoadLocalTextData();
        LoadRestrictionData();
        NpcManager.instance.LoadExcelDataTable();
        
        
        // The sequence-index maps and event triggers load before the record objects built later in
        // this method, and they open the item and map tables that LoadItemData and LoadMapData
        // read without opening again.
        LoadItemDataExcelSequence();
        LoadIconListSequence();
        LoadItemModelListSequence();
        LoadEffectListExcelSequence();
        LoadMapDataExcelSequence();
        LoadEventTriggerData();
        LoadAffectDataExcelSequence();
        
        LoadScenarioData();
        LoadSetItemData();
        LoadSoulStoneChargeData();
        LoadTalkEvent();
        // LoadMapData uses the map table opened by LoadMapDataExcelSequence above, so it must stay
        // after that call.
        LoadMapData();
        LoadMapFactorData();
        // LoadItemData uses the item table opened by LoadItemDataExcelSequence above, so it must
        // stay after that call.
        LoadItemData();
        LoadItemOptionData();

        LoadEventMapData();
        LoadMapRewardInfo();

        LoadTextData();

        LoadRaidStateData();
        LoadShopData();
        LoadPotionData();
        // LoadRandomBoxInfo opens the random box table, and LoadRandomBoxData on the next line
        // reads it, so this pair must keep its order.
        LoadRandomBoxInfo();
        LoadRandomBoxData();
        LoadNpcDropData();
        LoadPvpInfo();
        LoadPvpWeeklyRewardInfo();
        LoadFreeFightWeeklyRewardInfo();

        LoadChapterData();

        CinemaSceneManager.instance.InitCinemaData();

        LoadItemLvUpFactorData();
        LoadTipLoading();
        LoadPopupShopData();
        LoadJewelSocketChangeData();
        LoadEventRewardData();
        LoadLevelUpRebornData();
        LoadMapBossInfoData();
        LoadShopItem_lv_up_InfoData();
    }
    #endregion
    #region Load Text

    #region LocalizingText
    public static void LoadLocalTextData()
    {
        // The table is read only while the dictionary is empty, so repeated calls do nothing once
        // text has loaded.
        if( m_LocalText.Count <= 0 )
        {
            CExcelData_TEXT_LOCALIZING.instance.Create();
            CExcelData_TEXT_LOCALIZING.instance.MEMORYTEXT_Create();
            for( int i = 0; i < CExcelData_TEXT_LOCALIZING.instance.TEXT_DATABASE_nRecordCount; i++ )
            {
                string key = CExcelData_TEXT_LOCALIZING.instance.TEXT_DATABASE_GetKEY( i );
                // When a key repeats, the first row's text wins and later rows are skipped instead
                // of making Add throw.
                if( m_LocalText.ContainsKey( key ) == false )
                {
                    m_LocalText.Add( key, CExcelData_TEXT_LOCALIZING.instance.TEXT_DATABASE_GetTEXT( i ) );
                }
            }
        }
    }
    #endregion

    #endregion
    #region Load CSV
    private static void LoadItemDataExcelSequence()
    {
        CExcelData_ITEM_DATA.instance.Create();
        CExcelData_ITEM_DATA.instance.MEMORYTEXT_Create();

        m_dyItemDataSequenceIndex.Clear();

        int nRecordCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            // Add throws on a repeated item code; ContainsKey guards in other loaders are what
            // avoid that case.
            m_dyItemDataSequenceIndex.Add(CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_CODE(i), i);
        }
    }
    private static void LoadItemModelListSequence()
    {
        CExcelData_ITEM_MODEL_LIST.instance.Create();
        CExcelData_ITEM_MODEL_LIST.instance.MEMORYTEXT_Create();
        // A new dictionary replaces the old one, so anything holding the previous instance keeps
        // the old contents.
        m_dyItemModelListSequenceIndex = new Dictionary<uint, int>();

        for(int i = 0; i < CExcelData_ITEM_MODEL_LIST.instance.ITEM_MODEL_LISTBASE_nRecordCount; ++i)
        {
            // A repeated model index makes Add throw here.
            m_dyItemModelListSequenceIndex.Add( CExcelData_ITEM_MODEL_LIST.instance.ITEM_MODEL_LISTBASE_GetINDEX( i ), i );
        }
    }
    private static void LoadIconListSequence()
    {
        CExcelData_ICON_LIST.instance.Create();
        CExcelData_ICON_LIST.instance.MEMORYTEXT_Create();

        m_dyIconListSequenceIndex.Clear();

        int nRecordCount = CExcelData_ICON_LIST.instance.ICON_LISTBASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            m_dyIconListSequenceIndex.Add(CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetINDEX(i), i);
        }
    }
    private static void LoadAffectDataExcelSequence()
    {
        CExcelData_AFFECT_DATA.instance.Create();
        CExcelData_AFFECT_DATA.instance.MEMORYTEXT_Create();

        // Only m_dyAffectData is cleared here; the two code dictionaries are added to, so a code
        // already present in them makes Add throw.
        m_dyAffectData.Clear();

        int nRecordCount = CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            m_dyAffectData.Add(CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(i), i);

            // The same INDEX value, cast to eAffectCode, keys the UI text and the value format, so
            // the three affect maps share one set of keys.
            m_affectCodeNameDic.Add((eAffectCode)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(i), CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_TEXT(i));
            m_affectCodeValFormatDic.Add((eAffectCode)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(i), CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_VALUE(i));
        }
    }
    /// <summary>
    /// The setter swaps in a whole dictionary, and GetItem-style lookups through it see the new map
    /// immediately.
    /// </summary>
    public static Dictionary<uint, int> dyItemDataSequenceIndex
    {
        get
        {
            return m_dyItemDataSequenceIndex;
        }
        set
        {
            m_dyItemDataSequenceIndex = value;
        }
    }

    private static void LoadEffectListExcelSequence()
    {
        CExcelData_EFFECT_LIST.instance.Create();
        CExcelData_EFFECT_LIST.instance.MEMORYTEXT_Create();

        m_dyEffectListSequenceIndex.Clear();
        m_dyEffectListEffectID.Clear();

        int nRecordCount = CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            // The first row for an effect ID keeps its row position, and later rows with that ID
            // are ignored.
            if (m_dyEffectListSequenceIndex.ContainsKey(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(i)) == false)
                m_dyEffectListSequenceIndex.Add(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(i), i);

            // The name map is checked separately, so a name keeps the ID of its first row even if
            // that ID was also used by an earlier name.
            if (m_dyEffectListEffectID.ContainsKey(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(i)) == false)
                m_dyEffectListEffectID.Add(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(i), CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(i));
        }
    }
    private static void LoadItemMakeDataExcelSequence()
    {
    }

    //! Affect 가져오기
    public static AffectData GetAffect(int nAffectIndex)
    {
        // Affect index 0 means no affect and returns null without touching the map.
        if (nAffectIndex == 0)
            return null;

        // An index that is not in the affect table throws KeyNotFoundException here.
        int nExcelSequenceIndex = m_dyAffectData[nAffectIndex];
        // AffectData receives the row position, not the affect index.
        return new AffectData(nExcelSequenceIndex);
    }

    private static void LoadItemProductionData()
    {
        // The three production lists are emptied first, so each call rebuilds them from the
        // current table.
        ItemProductionManager.instance.proDuctionItemTotalItemList.Clear();
        ItemProductionManager.instance.proDuctionWeaponItemList.Clear();
        ItemProductionManager.instance.proDuctionDefenceItemList.Clear();


        for (int i = 0; i < CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_nRecordCount; ++i)
        {
            ProductionItemData proDuction = new ProductionItemData();
            // nExcelSequenceIndex holds the table's INDEX field, not the loop position i.
            proDuction.nExcelSequenceIndex = (int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetINDEX(i);
            blame_messages.ItemInfo localItemInfo = ItemProductionManager.instance.GetLocalItemInfo((int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMAKE_ITEM(i));
            proDuction.itemData0 = NetworkManager.instance.ParseItemInfo(localItemInfo);
            blame_messages.ItemInfo localItemInfo2 = ItemProductionManager.instance.GetLocalItemInfo((int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMAKE_ITEM_2(i));
            proDuction.itemData1 = NetworkManager.instance.ParseItemInfo(localItemInfo2);
            proDuction.eItemKind = (ItemData.eITEM_SUB_KIND)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetITEM_SUBKIND(i);
            proDuction.nPrice = (int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMAKE_PRICE(i);
            ProductionMaterialItemData materialData = new ProductionMaterialItemData();
            // Each material field is split on commas; the first piece becomes the item code and
            // the second the required count. A field with fewer than two pieces throws
            // IndexOutOfRangeException, and a piece that is not an integer throws FormatException.
            string[] strDatas = UtilManager.instance.GetDataValue(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_1(i), ",");
            materialData.nItemCode = int.Parse(strDatas[0]);
            materialData.nItemNeedCount = int.Parse(strDatas[1]);
            proDuction.materialItemList.Add(materialData);
            materialData = new ProductionMaterialItemData();
            strDatas = UtilManager.instance.GetDataValue(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_2(i), ",");
            materialData.nItemCode = int.Parse(strDatas[0]);
            materialData.nItemNeedCount = int.Parse(strDatas[1]);
            proDuction.materialItemList.Add(materialData);
            materialData = new ProductionMaterialItemData();
            strDatas = UtilManager.instance.GetDataValue(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_3(i), ",");
            materialData.nItemCode = int.Parse(strDatas[0]);
            materialData.nItemNeedCount = int.Parse(strDatas[1]);
            proDuction.materialItemList.Add(materialData);

            // Right and left hand sub kinds go to the weapon list and every other sub kind to the
            // defence list; each row also goes to the total list.
            switch ((ItemData.eITEM_SUB_KIND)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetITEM_SUBKIND(i))
            {
                case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                case ItemData.eITEM_SUB_KIND.HAND_LEFT: ItemProductionManager.instance.AddWeaponItem(proDuction); break;
                default:
                    ItemProductionManager.instance.AddDefenceItem(proDuction);
                    break;
            }
            ItemProductionManager.instance.AddTotalItem(proDuction);
        }

    }   
    private static void LoadItemOptionData()
    {
        uint prevGroupIndex = 0;
        CExcelData_ITEM_OPTION_DATA.instance.Create();
        CExcelData_ITEM_OPTION_DATA.instance.MEMORYTEXT_Create();
        int nRecorderCount = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_nRecordCount;
        for (int i = 0; i < nRecorderCount; ++i)
        {
            // Each row is filed under its own GROUP_INDEX, so rows of one group do not need to be
            // adjacent in the table.
            prevGroupIndex = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetGROUP_INDEX(i);

            if (!m_ItemOptionDataDic.ContainsKey(prevGroupIndex)) {

                
                // The new list is both stored in the dictionary and kept in itemOptionDataList, so
                // the Add below reaches the same list either way.
                itemOptionDataList = new List<ItemData.ItemOptionData>();
                m_ItemOptionDataDic.Add(prevGroupIndex, itemOptionDataList);
            }
            ItemData.ItemOptionData ItemOptionData = new ItemData.ItemOptionData();
            ItemOptionData.GroupIndex = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetGROUP_INDEX(i);
            ItemOptionData.OptionRate = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetOPTION_RATE(i);
            ItemOptionData.OptionAbliity = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetOPTION_ABILITY(i);
            ItemOptionData.AbilityValueMin = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MIN(i);
            ItemOptionData.AbilityValueMax = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MAX(i);

            m_ItemOptionDataDic[prevGroupIndex].Add(ItemOptionData);

        }
    }

    private static void LoadMapDataExcelSequence()
    {
        CExcelData_MAP_DATA.instance.Create();
        CExcelData_MAP_DATA.instance.MEMORYTEXT_Create();

        m_dyMapDataSequenceIndex.Clear();

        int nRecordCount = CExcelData_MAP_DATA.instance.MAP_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            // Add throws if two map rows share a STAGE_INDEX.
            m_dyMapDataSequenceIndex.Add(CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_INDEX(i), i);
        }
    }

    public static string GetSpawnBinFile(uint p_unStageIndex)
    {
        // A stage index with no map row throws KeyNotFoundException before the table is read.
        return CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSPAWN_BIN_FILE(m_dyMapDataSequenceIndex[p_unStageIndex]);
    }

    public static Dictionary<uint, int> dyMapDataSequenceIndex
    {
        get
        {
            return m_dyMapDataSequenceIndex;
        }
        set
        {
            m_dyMapDataSequenceIndex = value;
        }
    }

    
    private static void LoadEventTriggerData()
    {
        CExcelData_EVENT_TRIGGER.instance.Create();
        CExcelData_EVENT_TRIGGER.instance.MEMORYTEXT_Create();

        m_dyEventTriggerData.Clear();

        int nRecordCount = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            // EventTriggerData reads its own fields from row i, including the StageIndex used as
            // the group key.
            EventTriggerData data = new EventTriggerData(i);

            if (m_dyEventTriggerData.ContainsKey(data.StageIndex))
            {
                m_dyEventTriggerData[data.StageIndex].Add(data);
            }
            else
            {
                m_dyEventTriggerData.Add(data.StageIndex, new List<EventTriggerData>());
                m_dyEventTriggerData[data.StageIndex].Add(data);
            }
        }
    }

    public static Dictionary<uint, List<EventTriggerData>> dyEventTriggerData
    {
        get
        {
            return m_dyEventTriggerData;
        }
        set
        {
            m_dyEventTriggerData = value;
        }
    }

    /// <summary>
    /// Returns true when the next-level skill named by the given enchant row appears in the group's
    /// skill code list. For example, if NEXT_LV_SKILL is 2003 and the group lists 2001, 2002 and
    /// 2003, the loop reaches 2003 and returns true. A group missing from the map throws
    /// KeyNotFoundException.
    /// </summary>
    public static bool GetSameSkillGroupFindExcelSequenceIndex(int p_nSkillGroup, int p_nSkillEnchantExcelSequenceIndex)
    {
        int nSkillCodeCount = m_dySkillGroupSkillCodeList[p_nSkillGroup].Count;
        int nNextLvSkillCode = (int)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetNEXT_LV_SKILL(p_nSkillEnchantExcelSequenceIndex);
        int nSkillCode;
        for (int i = 0; i < nSkillCodeCount; i++)
        {
            nSkillCode = m_dySkillGroupSkillCodeList[p_nSkillGroup][i];
            if (nNextLvSkillCode == nSkillCode)
            {
                return true;
            }
        }

        return false;
    }

    public static Dictionary<int, SkillEnchantData> dyPresentSkillEnchantData
    {
        get
        {
            return m_dyPresentSkillEnchantData;
        }
    }

    private static void LoadSetItemData()
    {
        CExcelData_SET_ITEM_DATA.instance.Create();
        CExcelData_SET_ITEM_DATA.instance.MEMORYTEXT_Create();

        // A fresh dictionary is made on every call, so earlier groupings are dropped.
        setItemDatas = new Dictionary<int, List<SetItemData>>();

        int recordCnt = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_nRecordCount;
        for (int i = 0; i < recordCnt; ++i)
        {
            SetItemData data = new SetItemData(i);

            // Rows are grouped by setIndex whatever their order in the table.
            if (!setItemDatas.ContainsKey(data.setIndex))
            {
                setItemDatas.Add(data.setIndex, new List<SetItemData>());
            }

            setItemDatas[data.setIndex].Add(data);
        }
    }
    private static void LoadSoulStoneChargeData()
    {
    }

    public static Dictionary<int, SoulStoneChargeData> dySoulStoneGradeSoulStoneChargeData
    {
        get
        {
            return m_dySoulStoneGradeSoulStoneChargeData;
        }
        set
        {
            m_dySoulStoneGradeSoulStoneChargeData = value;
        }
    }

    private static void LoadScenarioData()
    {
        CExcelData_SCENARIO_DATA.instance.Create();
        CExcelData_SCENARIO_DATA.instance.MEMORYTEXT_Create();

        // The list is cleared and refilled with one ScenarioData per row, in row order.
        m_scenarioDatas.Clear();

        int nRecordCount = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            m_scenarioDatas.Add(new ScenarioData(i));
        }
    }

    //! Talk이벤트 데이터 로딩
    private static void LoadTalkEvent()
    {

        CExcelData_TALK_EVENT.instance.Create();
        CExcelData_TALK_EVENT.instance.MEMORYTEXT_Create();

        // The list is cleared and refilled with one TalkEventData per row, in row order.
        m_talkEventDatas.Clear();

        int nRecordCount = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            TalkEventData data = new TalkEventData(i);
            m_talkEventDatas.Add(data);
        }
    }

    //! 맵 데이터 로딩
    private static void LoadMapData()
    {

        // Only the list is recreated; m_MapDataDic keeps its entries, so a StageIndex already in
        // it makes Add throw.
        m_mapDatas = new List<MapData>();

        int nRecordCount = CExcelData_MAP_DATA.instance.MAP_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            MapData data = new MapData(i);

            m_mapDatas.Add(data);
            // m_mapDatas[i] is the object added just above, because the list starts empty and
            // grows by one row per pass.
            m_MapDataDic.Add(m_mapDatas[i].StageIndex, m_mapDatas[i]);
        }
    }

    //! 맵팩터 데이터 로딩
    private static void LoadMapFactorData()
    {
        CExcelData_MAP_FACTOR_DATA.instance.Create();
        CExcelData_MAP_FACTOR_DATA.instance.MEMORYTEXT_Create();

    }

    /// <summary>
    /// Returns false when the class's model list for the item's sub kind already holds the item's
    /// ModelType; class kinds other than warrior and wizard always return true. The dictionary
    /// indexer throws if the sub kind key is missing, so callers add the key before calling, as
    /// SetItemModelObjectData does.
    /// </summary>
    private static bool CanInsertModelDic(ItemData item)
    {
        switch (item.ClassKind)
        {
            case ItemData.CLASS_KIND.eWARRIOR:
                for (int i = 0; i < m_WarriorItemModelDic[item.ItemSubKind].Count; i++)
                {
                    if (m_WarriorItemModelDic[item.ItemSubKind][i].ModelType == item.ModelType)
                    {
                        return false;
                    }
                }
                break;
            case ItemData.CLASS_KIND.eWIZARD:
                for (int i = 0; i < m_MagicianItemModelDic[item.ItemSubKind].Count; i++)
                {
                    if (m_MagicianItemModelDic[item.ItemSubKind][i].ModelType == item.ModelType)
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }

    public static void SetItemModelObjectData(ItemData item, eCharacter jobType, Transform parent)
    {
        // ModelType 0 marks an item with no model, and nothing is recorded for it.
        if (item.ModelType == 0)
        {
            return;
        }

        // An item is recorded only when its ClassKind matches the job, so warrior items never
        // reach the wizard dictionary and the reverse.
        switch (jobType)
        {
            case eCharacter.eWarrior:
                if (item.ClassKind == ItemData.CLASS_KIND.eWARRIOR)
                {
                    // The sub kind list is created before CanInsertModelDic runs, because that
                    // method indexes the dictionary without checking the key.
                    if (!m_WarriorItemModelDic.ContainsKey(item.ItemSubKind))
                    {
                        m_WModelList = new List<PlayerItemModel>();
                        m_WarriorItemModelDic.Add(item.ItemSubKind, m_WModelList);
                    }

                    // A model type already listed for this sub kind is skipped, so each sub kind
                    // holds distinct model types.
                    if (CanInsertModelDic(item))
                    {
                        PlayerItemModel model = new PlayerItemModel();
                        model.ModelType = item.ModelType;
                        model.ModelObjPath = item.ModelFileName;

                        m_WarriorItemModelDic[item.ItemSubKind].Add(model);
                    }
                }
                break;
            case eCharacter.eWizard:
                if (item.ClassKind == ItemData.CLASS_KIND.eWIZARD)
                {
                    if (!m_MagicianItemModelDic.ContainsKey(item.ItemSubKind))
                    {
                        m_MModelList = new List<PlayerItemModel>();
                        m_MagicianItemModelDic.Add(item.ItemSubKind, m_MModelList);
                    }

                    if (CanInsertModelDic(item))
                    {
                        PlayerItemModel model = new PlayerItemModel();
                        model.ModelType = item.ModelType;
                        model.ModelObjPath = item.ModelFileName;

                        m_MagicianItemModelDic[item.ItemSubKind].Add(model);
                    }
                }
                break;
        }
    }

    //! 아이템 관련 데이터
    private static void LoadItemData()
    {
        // ItemData is built from each row of the item table, which LoadItemDataExcelSequence
        // opened earlier in Init.
        m_itemDatas = new List<ItemData>();


        int nRecordCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; i++)
        {
            ItemData data = new ItemData(i);
            m_itemDatas.Add(data);
        }

        // The values 1 through 9 are cast to sub kinds, and the switch adds a label for each one
        // that matches a case. A value that matches no case, or a key that is already present,
        // adds nothing.
        for (int i = 1; i < 10; i++)
        {
            if (m_SubItemNameDic.ContainsKey((ItemData.eITEM_SUB_KIND)i) == false)
            {
                switch ((ItemData.eITEM_SUB_KIND)i)
                {
                    case ItemData.eITEM_SUB_KIND.HELMET: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "머리"); break;
                    case ItemData.eITEM_SUB_KIND.CHEST: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "상의"); break;
                    case ItemData.eITEM_SUB_KIND.GLOVES: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "팔"); break;
                    case ItemData.eITEM_SUB_KIND.PANTS: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "바지"); break;
                    case ItemData.eITEM_SUB_KIND.SHOES: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "신발"); break;
                    case ItemData.eITEM_SUB_KIND.HAND_RIGHT: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "무기"); break;
                    case ItemData.eITEM_SUB_KIND.HAND_LEFT: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "보조무기"); break;
                    case ItemData.eITEM_SUB_KIND.NECKLACE: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "목걸이"); break;
                    case ItemData.eITEM_SUB_KIND.RING: m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "반지"); break;
                    default: break;
                }
            }
        }
    }

    private static void LoadEventMapData()
    {
        CExcelData_EVENT_MAP_DATA.instance.Create();
        CExcelData_EVENT_MAP_DATA.instance.MEMORYTEXT_Create();
        m_dyEventMapDataList.Clear();

        int nRecordCount = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_nRecordCount;
        // Starting at -1 forces the dictionary check on the first row. After that, the check runs
        // only when the week type differs from the previous row's.
        int prevWeekType = -1;
        for (int i = 0; i < nRecordCount; i++)
        {

            int nWeekType = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetWEEK_TYPE(i);
            if (prevWeekType != nWeekType)
            {
                prevWeekType = nWeekType;
                // The ContainsKey guard lets a week type that comes back after other week types
                // reuse its existing list instead of throwing.
                if (!m_dyEventMapDataList.ContainsKey(nWeekType))
                {
                    List<EventMapData> list = new List<EventMapData>();
                    m_dyEventMapDataList.Add(nWeekType, list);
                }
            }

            EventMapData data = new EventMapData();
            data.WeekTypeSetting(nWeekType);
            data.strStageName = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetSTAGE_NAME(i);
            data.nDifficulty = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetDIFFICULTY(i);
            data.nFreeTryCount = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetFREE_TRY_COUNT(i);
            data.nReentryPrice = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetREENTRY_PRICE(i);
            data.nDifferentReentryPrice = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetDIFFERENT_REENTRY_PRICE(i);
            data.nStartStageIndex = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetSTART_STAGE_INDEX(i);
            data.strRewardGroup = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetREWARD_GROUP(i);
            data.RewardCount = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetREWARD_COUNT(i);
            data.nOptmalAtt = (int)CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetOPTIMAL_ATT(i);
            data.nOptimalHP = (int)CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetOPTIMAL_HP(i);
            data.strDescription = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetDESCRIPTION(i);

            // Every row is appended to its week type's list in table order.
            m_dyEventMapDataList[nWeekType].Add(data);
        }
    }

    public static Dictionary<int, List<EventMapData>> dyEventMapDataList
    {
        get
        {
            return m_dyEventMapDataList;
        }
    }


    //! 맵 등급별 보상
    private static void LoadMapRewardInfo()
    {
        CExcelData_MAP_REWARD_INFO.instance.Create();
        CExcelData_MAP_REWARD_INFO.instance.MEMORYTEXT_Create();

        int prevStageIndex = 0;
        int nRecordCount = CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            // Rows are grouped by STAGE_INDEX, so a stage's rows may appear anywhere in the table.
            prevStageIndex = (int)CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetSTAGE_INDEX(i);
            if (!m_dyStageIndexMapRewardInfoData.ContainsKey(prevStageIndex))
            {
                mapRewardInfoList = new List<MapRewardInfoData>();
                m_dyStageIndexMapRewardInfoData.Add(prevStageIndex, mapRewardInfoList);
            }
            // MapRewardInfoData reads its own fields from row i.
            MapRewardInfoData itemOptionData = new MapRewardInfoData(i);
            m_dyStageIndexMapRewardInfoData[prevStageIndex].Add(itemOptionData);
        }
    }

    public static Dictionary<int, List<MapRewardInfoData>> dyStageIndexMapRewardInfoData
    {
        get
        {
            return m_dyStageIndexMapRewardInfoData;
        }
    }

    private static void LoadRaidStateData()
    {
        CExcelData_RAID_STATE_DATA.instance.Create();
        CExcelData_RAID_STATE_DATA.instance.MEMORYTEXT_Create();

        m_dyRaidStateList.Clear();

        int nRecordCount = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            RaidStateData data = new RaidStateData();

            data.m_iNpcIndex = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetINDEX(i);
            data.m_iGroggySkill = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetGROGGY_SKILL(i);
            data.m_iFurySkill = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetFURY_SKILL(i);
            data.m_iConditionMax = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetCONDITION_MAX(i);
            data.m_iGroggyTime = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetGROOGY_TIME(i);

            // The NPC index is the key, so two rows for the same NPC make Add throw.
            m_dyRaidStateList.Add(data.m_iNpcIndex, data);
        }
    }

    public static Dictionary<int, RaidStateData> dyRaidStateData
    {
        get
        {
            return m_dyRaidStateList;
        }
    }

    private static void LoadTextData()
    {
        // The whole result of TextData.LoadAll replaces TextDatas.
        TextDatas = TextData.LoadAll();
    }

    private static void LoadRestrictionData()
    {
        CExcelData_RESTRICTION_DATA.instance.Create();
        CExcelData_RESTRICTION_DATA.instance.MEMORYTEXT_Create();
    }

    //! 인덱스로 찾기
    public static ShopData GetShopDataByIndex(uint code)
    {
        // This is a linear scan that returns the first row whose Index matches, or null when none
        // does. ShopDatas is null until LoadShopData has run, and a call before then throws
        // NullReferenceException.
        for (int i = 0; i < ShopDatas.Count; ++i)
        {
            if(ShopDatas[i].Index == code)
            {
                return ShopDatas[i];
            }
        }

        return null;
    }
    public static void LoadShopData()
    {
        CExcelData_SHOP_DATA.instance.Create();
        CExcelData_SHOP_DATA.instance.MEMORYTEXT_Create();

        // InitShopDatas reads the shop table, so it is public and can rebuild the shop lists from
        // a table that is already open.
        InitShopDatas();
    }

    public static void InitShopDatas()
    {
        uint prevIndex = CExcelData_SHOP_DATA.instance.SHOP_DATABASE_GetINDEX(0);
        ShopDatas = null;
        ShopDataDic = null;
        // Both collections are new objects, so references taken before this call still point at
        // the old data.
        ShopDatas = new List<ShopData>();
        ShopDataDic = new Dictionary<uint, List<ShopData>>();
        ShopDatas.Clear();
        ShopDataDic.Clear();

        int nRecordCount = CExcelData_SHOP_DATA.instance.SHOP_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            // ShopDatas[i] below is the row added here, because the list starts empty and gains
            // one entry per pass.
            ShopDatas.Add(new ShopData(i));

            // Rows with a nonzero StatType are also filed in ShopDataStatDic; every row, whatever
            // its StatType, goes to ShopDataDic.
            if ((int)ShopDatas[i].StatType != 0)
            {
                prevIndex = ShopDatas[i].Index;
                SetShopDataDic(ShopDatas[i].Index, ShopDatas[i]);
                
            }
            // ShopDataDic groups all rows by Index, so one shop index can hold several rows.
            if (ShopDataDic.ContainsKey(ShopDatas[i].Index) == false)
            {
                ShopDataDic.Add(ShopDatas[i].Index, new List<ShopData>());
            }
            ShopDataDic[ShopDatas[i].Index].Add(ShopDatas[i]);
        }
    }

    private static void LoadPotionData()
    {
        CExcelData_POTION_DATA.instance.Create();
        CExcelData_POTION_DATA.instance.MEMORYTEXT_Create();

        int nRecordCount = CExcelData_POTION_DATA.instance.POTION_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            PotionData data = new PotionData(i);
            // A repeated PotionCode makes Add throw.
            m_PotionDataDic.Add(data.PotionCode, data);
        }
    }


    /// <summary>
    /// Appends the row under its index in ShopDataStatDic, creating that index's list the first
    /// time it appears.
    /// </summary>
    private static void SetShopDataDic(uint index, ShopData sdata)
    {
        if (ShopDataStatDic.ContainsKey(index) == false)
        {
            ShopDataStatDic.Add(index, new List<ShopData>());
        }

        ShopDataStatDic[index].Add(sdata);
    }

   

    //! 몬스터 및 보스 드랍 데이터
    private static void LoadNpcDropData()
    {
        CExcelData_NPC_DROP_DATA.instance.Create();
        CExcelData_NPC_DROP_DATA.instance.MEMORYTEXT_Create();

        string[] strDatas;
        int prevIndexGroup = 0;
        int nRecordCount = CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            // Each row is filed under its INDEX_GROUP, and the data's IndexGroup holds the same
            // value.
            prevIndexGroup = (int)CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetINDEX_GROUP(i);
            if (!m_NpcDropDataDic.ContainsKey(prevIndexGroup))
            {
                npcDropList = new List<NpcInfo.NpcDropData>();
                m_NpcDropDataDic.Add(prevIndexGroup, npcDropList);
            }
            NpcInfo.NpcDropData data = new NpcInfo.NpcDropData();

            data.IndexGroup = prevIndexGroup;
            data.DropRate = CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetDROP_RATE(i);
            data.DropType = (eDROP_TYPE)CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetDROP_TYPE(i);
            data.DropRewardGroupID = CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(i);
            // VALUE_COUNT is split on commas; if it splits into "1" and "3", then ValueCnt_Min is
            // 1 and ValueCnt_Max is 3. Fewer than two pieces throws IndexOutOfRangeException, and
            // a piece that is not an integer throws FormatException.
            strDatas = UtilManager.instance.GetDataValue(CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetVALUE_COUNT(i), ",");
            data.ValueCnt_Min = int.Parse(strDatas[0]);
            data.ValueCnt_Max = int.Parse(strDatas[1]);

            m_NpcDropDataDic[data.IndexGroup].Add(data);
        }
    }

    //! 랜덤확률박스 데이터
    private static void LoadRandomBoxData()
    {
        int prevIndexGroup = 0;

        // This reads the random box table opened by LoadRandomBoxInfo, which Init calls first.
        int nRecordCount = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            prevIndexGroup = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetINDEX_GROUP(i);
            // Every row is kept, grouped by INDEX_GROUP in table order, unlike LoadRandomBoxInfo,
            // which keeps one row per group.
            if (!m_RandomBoxDataDic.ContainsKey(prevIndexGroup))
            {
                randBoxList = new List<RandomBoxInfo>();
                m_RandomBoxDataDic.Add(prevIndexGroup, randBoxList);
            }
            RandomBoxInfo data = new RandomBoxInfo();

            data.slotRate = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetSLOT_RATE(i);
            data.itemType = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TYPE(i);
            data.itemTier = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TIER(i);
            data.itemGrade = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_GRADE(i);
            data.limitStage = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetLIMIT_STAGE(i);
            data.boxName = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetBOX_NAME(i);

            m_RandomBoxDataDic[prevIndexGroup].Add(data);
            
        }
    }

    //! 보스 상자 데이터
    private static void LoadRandomBoxInfo()
    {
        CExcelData_RANDOMBOX_DATA.instance.Create();
        CExcelData_RANDOMBOX_DATA.instance.MEMORYTEXT_Create();

        int prevIndexGroup = 0;
        // index_group holds the group of the last row kept. Starting it at 0 means a first row in
        // group 0 is skipped.
        int index_group = 0;
        string[] strDatas;
        int nRecordCount = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            RandomBoxInfo data = new RandomBoxInfo();

            prevIndexGroup = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetINDEX_GROUP(i);
            // Only the first row of each run of equal groups is kept. For groups 5, 5, 7 in rows 0
            // to 2, rows 0 and 2 are kept and row 1 is skipped.
            if (prevIndexGroup == index_group)
            {
                continue;
            }

            data.index_group = index_group = prevIndexGroup;
            data.name = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetBOX_NAME(i);
            // BOX_IMG is split on commas into an atlas name and a sprite name, and it must yield
            // at least two pieces.
            strDatas = UtilManager.instance.GetDataValue(CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetBOX_IMG(i), ",");
            data.atlasName = strDatas[0];
            data.spriteName = strDatas[1];
            data.slotRate = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetSLOT_RATE(i);
            data.itemType = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TYPE(i);
            data.itemTier = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TIER(i);
            data.itemGrade = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_GRADE(i);
            data.limitStage = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetLIMIT_STAGE(i);

            // A group that shows up again after a different group makes Add throw, since the group
            // is already a key.
            m_RandomBoxInfo.Add(data.index_group, data);
            
        }
    }

    private static void LoadPvpInfo()
    {
        CExcelData_PVP_DATA.instance.Create();
        CExcelData_PVP_DATA.instance.MEMORYTEXT_Create();
    }

    private static void LoadPvpWeeklyRewardInfo()
    {
        CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.Create();
        CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.MEMORYTEXT_Create();

        // This holds the atlas and sprite pairs for one row and is cleared after each row.
        List<List<string>> strAtlasSpriteList = new List<List<string>>();
        string[] strArr = null;
        // A fresh dictionary is made on every call.
        pvp_WeeklyRewardInfo = new Dictionary<int, ArenaManager.PvPWeeklyRewardInfo>();

        for (int i = 0; i < CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_nRecordCount; i++)
        {
            ArenaManager.PvPWeeklyRewardInfo info = new ArenaManager.PvPWeeklyRewardInfo();

            info.Code = CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetCODE(i);
            info.RewardRank_Min = CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MIN(i);
            info.RewardRank_Max = CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MAX(i);
            info.RewardRank_Type = CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_TYPE(i);

            // Each comma-separated reward type piece is parsed as an int and cast to
            // ePVP_REWARD_TYPE.
            strArr = UtilManager.instance.GetDataValue(CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_TYPE(i), ",");
            for (int j = 0; j < strArr.Length; j++)
            {
                info.RewardType.Add((ePVP_REWARD_TYPE)int.Parse(strArr[j]));
            }
            strArr = UtilManager.instance.GetDataValue(CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_COUNT(i), ",");
            for (int j = 0; j < strArr.Length; j++)
            {
                info.RewardCount.Add(int.Parse(strArr[j]));
            }
            strArr = UtilManager.instance.GetDataValue(CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_AMOUNT(i), ",");
            // Amounts and images are read for as many entries as there are reward types. A row
            // with fewer amounts or image pairs than types throws IndexOutOfRangeException.
            for (int j = 0; j < info.RewardType.Count; j++)
            {
                info.RewardAmount.Add(int.Parse(strArr[j]));
            }
            info.RewardAtlas = new List<string>();
            info.RewardSprite = new List<string>();
            // Each inner list is read as an atlas name at position 0 and a sprite name at position
            // 1.
            strAtlasSpriteList = UtilManager.instance.GetDataValueArr(CExcelData_PVP_COLOSSEUM_WEEKLY_REWARD_DATA.instance.PVP_COLOSSEUM_WEEKLY_REWARD_DATABASE_GetREWARD_IMG(i));
            for (int j = 0; j < info.RewardType.Count; j++)
            {
                info.RewardAtlas.Add(strAtlasSpriteList[j][0]);
                info.RewardSprite.Add(strAtlasSpriteList[j][1]);
            }
            strAtlasSpriteList.Clear();

            // The loop position i is the key, so lookups use the row order, not the Code field.
            pvp_WeeklyRewardInfo.Add(i, info);
        }
    }

    private static void LoadFreeFightWeeklyRewardInfo()
    {
    }

    private static void LoadItemLvUpFactorData()
    {
        CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.Create();
        CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.MEMORYTEXT_Create();
        // The item level-up factor table is opened before InGameItemManager loads from it.
        InGameItemManager.instance.LoadItemLvUpFactor();
    }

    private static void LoadChapterData()
    {
    }



    private static void LoadTipLoading()
    {
        // The tips are loaded only once; later calls see a non-null list and return.
        if (m_TextLoadingTips == null)
        {
            m_TextLoadingTips = new List<string>();


            CExcelData_TIP_LOADING.instance.Create();
            CExcelData_TIP_LOADING.instance.MEMORYTEXT_Create();


            for (int i = 0; i < CExcelData_TIP_LOADING.instance.TIP_LOADINGBASE_nRecordCount; i++)
            {
                // Only the KR column of each tip row is kept.
                m_TextLoadingTips.Add(CExcelData_TIP_LOADING.instance.TIP_LOADINGBASE_GetKR(i));
            }
        }
    }

    private static void LoadPopupShopData()
    {
        // The popup shop rows are loaded only once, on the same null guard used by LoadTipLoading.
        if (m_PopupShopDatas == null)
        {
            m_PopupShopDatas = new List<PopupShopData>();

            CExcelData_POPUP_SHOP_DATA.instance.Create();
            CExcelData_POPUP_SHOP_DATA.instance.MEMORYTEXT_Create();


            for (int i = 0; i < CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_nRecordCount; i++)
            {
                m_PopupShopDatas.Add(new PopupShopData(i));
            }
        }
    }

    private static void LoadJewelSocketChangeData()
    {
        CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.Create();
        CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.MEMORYTEXT_Create();

        for (int i = 0; i < CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_nRecordCount; ++i)
        {
            // GRADE is the key, so two rows with the same grade make Add throw.
            m_JewelSocketChangeDataDic.Add(CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_GetGRADE(i), new JewelSocketChangeData(i));
        }
    }
    private static void LoadEventRewardData()
    {
        // Both lists are recreated on every call, so the split below starts empty.
        m_RunningAttendRewardData = new List<EventRewardData>();
        m_AdayAttendRewardData = new List<EventRewardData>();

        CExcelData_ATTEND_REWARD.instance.Create();
        CExcelData_ATTEND_REWARD.instance.MEMORYTEXT_Create();

        for (int i = 0; i < CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_nRecordCount; i++)
        {
            EventRewardData oEventRewardData = new EventRewardData();

            oEventRewardData.Index = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetINDEX(i);
            oEventRewardData.UserType = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetUSER_TYPE(i);
            oEventRewardData.Attend_Type = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetATTEND_TYPE(i);
            oEventRewardData.Accrue_Day = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetACCRUE_DAY(i);
            oEventRewardData.Reward_Index = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetINDEX(i);
            oEventRewardData.Reward_Quantity = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_QUANTITY(i);
            oEventRewardData.Reward_Name = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetREWARD_NAME(i);
            oEventRewardData.SpriteName = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetITEM_ICON(i);
            oEventRewardData.Description = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetDESCRIPTION(i);
            oEventRewardData.UpperRewardDescription = CExcelData_ATTEND_REWARD.instance.ATTEND_REWARDBASE_GetDESCRIPTION2(i);

            // Rows whose Index is exactly 101 go to the running attendance list, and every other
            // row goes to the daily list.
            if(oEventRewardData.Index == 101)
            {
                m_RunningAttendRewardData.Add(oEventRewardData);
            }
            else
            {
                m_AdayAttendRewardData.Add(oEventRewardData);
            }
        }
    }

    public static void LoadLevelUpRebornData()
    {
        CExcelData_LEVELUP_REBORN_DATA.instance.Create();
        CExcelData_LEVELUP_REBORN_DATA.instance.MEMORYTEXT_Create();

        for (int i = 0; i < CExcelData_LEVELUP_REBORN_DATA.instance.LEVELUP_REBORN_DATABASE_nRecordCount; i++)
        {
            // The list is added to and not cleared, so each call appends one LevelUpRebornData per
            // row.
            m_LevelUpRebornDataList.Add(new LevelUpRebornData(i));
        }
    }

    private static void LoadActionGuideInfoData()
    {
        m_Action_GuideInfoData = new Dictionary<int, Action_GuideInfo>();
        CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.Create();
        CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.MEMORYTEXT_Create();

        for (int i = 0; i < CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_nRecordCount; i++)
        {
            Action_GuideInfo _tmp_Action_GuideInfo = new Action_GuideInfo(); 
            
            _tmp_Action_GuideInfo.nIndex =  (int)CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_GetINDEX(i);
            _tmp_Action_GuideInfo.nAction_Type = (int)CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_GetACTION_TYPE(i);
            _tmp_Action_GuideInfo.nTarget_Starte = (int)CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_GetTARGET_STATE(i);
            _tmp_Action_GuideInfo.nCondition_Type = (int)CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_GetCONDITION_TYPE(i);
            _tmp_Action_GuideInfo.nCondition_Value = (int)CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_GetCONDITION_VALUE(i);
            _tmp_Action_GuideInfo.nCondition_Standards = (int)CExcelData_SUMMON_ACTIONGUIDE_DATA.instance.ACTIONGUIDE_DATABASE_GetCONDITION_STANDARDS(i);

            // The key is nAction_Type rather than nIndex, so two rows with the same action type
            // make Add throw.
            m_Action_GuideInfoData.Add(_tmp_Action_GuideInfo.nAction_Type, _tmp_Action_GuideInfo);
        }
    }

    public static void LoadMapBossInfoData()
    {
        CExcelData_MAP_BOSS_INFO.instance.Create();
        CExcelData_MAP_BOSS_INFO.instance.MEMORYTEXT_Create();

        int prevStageIndex = 0;
        int nRecordCount = CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_nRecordCount;
        for (int i = 0; i < nRecordCount; ++i)
        {
            // Rows are grouped by STAGE_INDEX in table order, and MapBossInfoData reads its own
            // fields from row i.
            prevStageIndex = (int)CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetSTAGE_INDEX(i);
            if (!m_MapBossInfoDic.ContainsKey(prevStageIndex))
            {
                m_MapBossInfoList = new List<MapBossInfoData>();
                m_MapBossInfoDic.Add(prevStageIndex, m_MapBossInfoList);
            }
            MapBossInfoData itemOptionData = new MapBossInfoData(i);
            m_MapBossInfoDic[prevStageIndex].Add(itemOptionData);
        }
    }

    public static void LoadShopItem_lv_up_InfoData()
    {
        // This only opens the shop item level-up factor table; no collection here is filled from
        // it.
        CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.Create();
        CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.MEMORYTEXT_Create();
    }

 

    public static Dictionary<uint, int> dyIconListSequenceIndex
    {
        get
        {
            return m_dyIconListSequenceIndex;
        }
    }

    public static List<ScenarioData> ScenarioDatas
    {
        get
        {
            return m_scenarioDatas;
        }
    }
    public static List<TalkEventData> TalkEventDatas
    {
        get
        {
            return m_talkEventDatas;
        }
    }
    public static List<MapData> MapDatas
    {
        get
        {
            // Returns null until LoadMapData has run.
            return m_mapDatas;
        }
    }

    public static Dictionary<int, MapData> MapDataDic
    {
        get
        {
            return m_MapDataDic;
        }
    }

    public static List<ItemData> ItemDatas
    {
        get
        {
            // Returns null until LoadItemData has run.
            return m_itemDatas;
        }
    }

    public static List<EventRewardData> RunningAttendRewardData
    {
        get
        {
            return m_RunningAttendRewardData;
        }
    }
    public static List<EventRewardData> AdayAttendRewardData
    {
        get
        {
            return m_AdayAttendRewardData;
        }
    }

    public static Dictionary<int, Action_GuideInfo> Action_GuideInfoData
    {
        get
        {
            // Returns null until LoadActionGuideInfoData has run.
            return m_Action_GuideInfoData;
        }
    }
    #endregion
}
