/*
 * Keeps a player's progress as JSON strings in PlayerPrefs, keeps account objects as
 * BinaryFormatter files under Application.persistentDataPath, and copies the account to a Google
 * Play Games saved game. The Put methods copy live state from PlayerManager, UserManager and
 * MissionManager into the m_DbDataInfo snapshot fields, and the Save methods write those snapshots
 * under keys built from a SaveKey prefix plus the character's jobType. The Load methods read the
 * keys back into the m_Load fields, and the ByDBData methods push those values into PlayerManager.
 * InitLocalDB has to run before any method that builds a key, because the prefixes are only
 * assigned there. Cloud loads and saves go through Play Games callbacks that share the
 * isProcessing flag, and the load coroutine polls that flag before handing the result on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using syraVex;
using UnityEngine.SocialPlatforms;
using ObteVex;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// 로컬데이터베이스관리
/// </summary>
public class LocalDBManager : IxbeTra
{
    /// <summary>
    /// 게임 세이브 파일 이름.
    /// </summary>
    const string m_saveFileName = "game_save_data";

    #region 캐쉬매니저 인스턴스
    /// <summary>
    /// Backing field for the instance property; it holds the one manager object that the property
    /// hands out.
    /// </summary>
    private static LocalDBManager m_Instance = null;
    
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static LocalDBManager instance
    {
        get {
            // The cast to object compares the raw reference, so the first test is true only when
            // nothing was ever assigned. The second test uses Unity's overloaded ==, which also
            // reports a destroyed component as null, so a destroyed manager is recreated while
            // MainManager exists.
            if( (object)m_Instance == null || (MainManager.instance != null && m_Instance == null) )
            {
                if (MainManager.instance != null) {
                    // With a MainManager present, the manager becomes a component on an object
                    // that IxbeTra.CreateManager creates under the class name "LocalDBManager".
                    // This lets Unity call Awake and lets the cloud methods use StartCoroutine.
                    m_Instance = IxbeTra.CreateManager (typeof(LocalDBManager).Name).AddComponent<LocalDBManager> ();
                } else {
                    // Without MainManager the object is built with new. Unity does not call Awake
                    // on an object created this way, so m_bIsAccount stays false until
                    // IsCheckAccount or SetIsAccount changes it.
                    m_Instance = new LocalDBManager ();
                }
            }
            return m_Instance;
        }
    }
    #endregion

	/// <summary>
	/// 첫캐릭터에 넣는 키값
	/// </summary>
	private string SaveKey_Char;
	/// <summary>
	/// 아이템기타정보 (재화)
	/// </summary>
	private string SaveKey_Goods;

    /// <summary>
    /// Prefix of the key holding the comma-separated item code list; RemoveLocalDB reads that list
    /// to find the item records to delete.
    /// </summary>
    private string SaveKey_ItemCode;
    /// <summary>
    /// Prefix for each item record, completed with one entry from the SaveKey_ItemCode list, e.g.
    /// "Item_" plus a code.
    /// </summary>
    private string SaveKey_Item;

    /// <summary>
    /// Completed with jobType (no separator, e.g. "SummonCodes" + jobType) to store the list of
    /// summon positions written by SaveSummon.
    /// </summary>
    private string SaveKey_SummonCode;
    /// <summary>
    /// Completed with a position in m_DbDataInfoPoolSummon, e.g. "Summon_0", to store one summon
    /// record.
    /// </summary>
    private string SaveKey_Summon;

    /// <summary>
    /// Used two ways: "Potion_" plus a potion code holds one record, and "Potion_" plus jobType
    /// holds the list of saved codes.
    /// </summary>
    private string SaveKey_Potion;
    /// <summary>
    /// Same double use as the potion prefix: "MyShop_" plus a shop code holds one record, and
    /// "MyShop_" plus jobType holds the code list.
    /// </summary>
    private string SaveKey_MyShop;

    /// <summary>
    /// Completed with jobType by SaveTutorial.
    /// </summary>
    private string SaveKey_Tutorial;

 
    #region 구조체

    /// <summary>
    /// Goods snapshot written to PlayerPrefs by SaveGoods; JsonUtility serializes its public
    /// fields.
    /// </summary>
    public class DBDataInfo_Goods
    {
        /// <summary>
        /// Filled by PutAllUserGoodsData, which routes the value through uint, or by
        /// PutAllGoodsData from m_LoadGoodsDB.
        /// </summary>
        public double Gold;

        public DBDataInfo_Goods() {}
    }

    /// <summary>
    /// Character snapshot filled by PutCharacterData and saved as JSON under "MyCharacter_" plus
    /// jobType; LoadCharacter parses it back into m_LoadCharDB.
    /// </summary>
    public class DBDataInfo_Character
    {
        
        public long Level;
        public long Exp;

        public int CurFloor;
		public int MaxFloor;
		public uint RebirthTimes;
		public uint MaxRebirthTimes;

		public long SkillPoint_1;
		/// <summary>
		/// PutCharacterData writes 0 here on every call, so the saved JSON carries 0 for this
		/// field.
		/// </summary>
		public long SkillPoint_2;
        
		public eCharacter jobType;

        /// <summary>
        /// Taken from UserManager.m_CurPlayingCharIdx rather than from the PlayerInfo passed in.
        /// </summary>
        public int CurPlayerIndex;

        public double PlayTime;//플레이시간
		public double TotalPlayTime;//플레이 타임 업적
		
		public long KillMonsterCount;//몬스터 사냥
		public long MaxKillMonsterCount;
		
		public double GainGold;//골드 획득량 (누적)
		public double MaxGainGold;
		
		/// <summary>
		/// PutCharacterData does not assign the coin fields, so they keep whatever the snapshot
		/// held before.
		/// </summary>
		public double GainCoin;//코인 획득량 (누적)
		public double MaxGainCoin;

        public DBDataInfo_Character() {}
    }

    /// <summary>
    /// Per-summon record saved by SaveSummon and parsed by GetSummonDBInfo; the field initializers
    /// supply defaults for any field absent from the JSON.
    /// </summary>
    public class DBDataInfo_Summon
    {
		public bool Equip = false;
		public bool Acquire = false;
		public bool isAcquire = false;
		public bool Die = false;
		public int nCount = 0;
		public int MedalLevel = 1; //소환수 계급 레벨 초기값 1렙 부터 10 렙 까지
		public int nContentIndex = 0;
		/// <summary>
		/// -1 is the starting value for a summon with no equip slot.
		/// </summary>
		public int EquipIdx = -1;
	}
    
    /// <summary>
    /// Mission progress entry; SetDbDataInfo_Mission treats Index as the unique key of
    /// m_DbDataInfo_Mission.
    /// </summary>
    public class DBData_Mission
    {
        public uint Index;
        /// <summary>
        /// Copied from MissionData.currentProgress.
        /// </summary>
        public double Count;
    }

    /// <summary>
    /// One saved potion stack, stored under "Potion_" plus Code and converted back into PotionData
    /// by GetPotionLoadedDBData.
    /// </summary>
    public class DBData_Potion
    {
        public int Code;
        public uint Count;
        /// <summary>
        /// Copied to and from PotionData.StartTime without any conversion.
        /// </summary>
        public long StartTime;
    }

    /// <summary>
    /// One shop purchase entry, stored under "MyShop_" plus Code and converted into ShopData by
    /// GetMyShopLoadedDBData.
    /// </summary>
    public class DBData_MyShop
    {
        public int Code;
        public uint Level;
        public long StartTime;
    }

    /// <summary>
    /// RemovePutDatas sets this to null; PutCharacterData recreates it on its next call.
    /// </summary>
    public DBDataInfo_Character m_DbDataInfo_Character = new DBDataInfo_Character();
    /// <summary>
    /// RemovePutDatas sets this to null; PutAllUserGoodsData recreates it, but PutAllGoodsData does
    /// not.
    /// </summary>
    public DBDataInfo_Goods m_DbData_Info_Goods = new DBDataInfo_Goods();

    /// <summary>
    /// Cleared at the start of SaveSummon and by RemovePutDatas.
    /// </summary>
    public Dictionary<int, LocalDBManager.DBDataInfo_Summon> m_DbDataInfoSummon = new Dictionary<int, LocalDBManager.DBDataInfo_Summon>();
	/// <summary>
	/// Source list for SaveSummon; each entry's list position becomes its key suffix, so reordering
	/// the list changes which key a summon lands under.
	/// </summary>
	public List<LocalDBManager.DBDataInfo_Summon> m_DbDataInfoPoolSummon = new List<LocalDBManager.DBDataInfo_Summon>();
    
    /// 미션 정보
    public List<LocalDBManager.DBData_Mission> m_DbDataInfo_Mission = new List<LocalDBManager.DBData_Mission>();

    /// <summary>
    /// Kept at most one entry per Code by PutPotionLocalDB; LoadPotionsByDBData empties it before
    /// rebuilding the live dictionary.
    /// </summary>
    public List<LocalDBManager.DBData_Potion> m_DbDataInfo_Potion = new List<LocalDBManager.DBData_Potion>();

    /// <summary>
    /// Kept at most one entry per Code by PutMyShopLocalDB; LoadMyShopByDBData empties it.
    /// </summary>
    public List<LocalDBManager.DBData_MyShop> m_DbDataInfo_MyShop = new List<LocalDBManager.DBData_MyShop>();

    public class DBData_Tutorial
    {
        public int TutorialType;
        public int TutoriaStep;
        public bool CompleteTutorial;
    }
    
    /// <summary>
    /// Serialized by SaveTutorial; RemovePutDatas sets it to null.
    /// </summary>
    public DBData_Tutorial m_DbDataInfo_Tutorial = new DBData_Tutorial();
    
    #endregion 구조체

    #region 암호키

    /// <summary>
    /// 게임캐릭터 정보 세이프 키 저장
    /// </summary>
    string m_MCKey
    {
        // Assigned in InitLocalDB together with the other key properties in this region.
        get;
        set;
    }

    /// <summary>
    /// 내가 가지고 있는 아이템에 대한 암호키
    /// NOTE ::
    /// 아이템은 인덱스가 숫자가 아니라 머리, 몸, 다리 이런식으로 글자로 지정됩니다. ( 리소스 명칭 사유 )
    /// </summary>
    string m_MIKey
    {
        get;
        set;
    }

    /// <summary>
    /// 내가 가지고 있는 재화에 관한 일반 데이터 암호키 ( 골드, 보석, 다이아, 체력, 펫 수량 등 일반적으로 끼워 맞춰져 있는 정보들 )
    /// </summary>
    string m_MGKey
    {
        get;
        set;
    }

    // 소환 관련 
    string m_MSKey
    {
        get;
        set;
    }

    string m_MPKey
    {
        get;
        set;
    }

    /// <summary>
    /// 상점 구매 정보에 대한 로컬 저장 암호화 키.
    /// </summary>
    string m_MShopKey
    {
        get;
        set;
    }

    /// <summary>
    /// 피비피 관련 정보 키
    /// </summary>
    string m_PvPKey
    {
        get;
        set;
    }

    /// <summary>
    /// 튜토리얼 관련 키
    /// </summary>
    string m_MTKey
    {
        get;
        set;
    }

    #endregion 암호키

    #region 게임 재화
    
    /// <summary>
    /// 캐시
    /// </summary>
    public long Cash
    {
        get;
        set;
    }
    
    /// <summary>
    /// 보류
    /// </summary>
    public long Cash_B
    {
        get;
        set;
    }
    /// <summary>
    /// 골드
    /// </summary>
    public long Gold
    {
        // Separate from m_DbData_Info_Goods.Gold; the goods snapshot takes gold from
        // PlayerManager, not from this property.
        get;
        set;
    }
    
    /// <summary>
    /// 코인
    /// </summary>
    public long Coin
    {
        get;
        set;
    }
    
    #endregion 게임 재화
    
    #region 외부에 접근하는 데이터
    
    /// <summary>
    /// Set by LoadCharacter only when a saved key exists; LoadCharacterInfoByDBData does nothing
    /// while this stays null.
    /// </summary>
    public DBDataInfo_Character m_LoadCharDB = null;
    /// <summary>
    /// PutAllGoodsData reads this without a null check, so it has to be assigned before that call.
    /// </summary>
    public DBDataInfo_Goods m_LoadGoodsDB = null;
    /// <summary>
    /// Created lazily and appended to by LoadPotionData. Nothing here clears it, so a second load
    /// adds the same records again; LoadPotionsByDBData absorbs such repeats by overwriting entries
    /// with the same code.
    /// </summary>
    public List<DBData_Potion> m_LoadPotionDB = null;
    /// <summary>
    /// Holds the last record parsed by GetPotionDBInfo.
    /// </summary>
    DBData_Potion loadPotionInfo = null;
    public List<DBData_MyShop> m_LoadMyShopDB = null;
    /// <summary>
    /// Holds the last record parsed by GetMyShopDBInfo.
    /// </summary>
    DBData_MyShop loadMyShopInfo = null;

    /// <summary>
    /// Holds the last record parsed by GetSummonDBInfo.
    /// </summary>
    public DBDataInfo_Summon loadSummonInfo = null;

    public DBData_Tutorial m_LoadTutoialDB = null;

	/// <summary>
	/// Keeps this list out of the Unity inspector while leaving it public.
	/// </summary>
	[HideInInspector]
	public List<LocalDBManager.DBDataInfo_Summon> m_LoadSummonDB = new List<LocalDBManager.DBDataInfo_Summon>();
    #endregion 외부에 접근하는 데이터

    #region 계정관련
    /// <summary>
    /// SaveAccount and LoadAccount set m_kSchema.m_kAccount to the same object as m_kAccount.
    /// </summary>
    public syraVex.DsSchema m_kSchema = new syraVex.DsSchema();
    /// <summary>
    /// The account that SaveAccount writes, LoadAccount reads and SaveToCloud hands to the cloud.
    /// </summary>
    public syraVex.DsAccount m_kAccount = new syraVex.DsAccount();
    /// <summary>
    /// Mail boxes keyed by int; the mail serialize and deserialize helpers below produce and
    /// consume this dictionary type.
    /// </summary>
    public Dictionary<int, syraVex.DsMailABox> m_kMail = new Dictionary<int, syraVex.DsMailABox>();
    /// <summary>
    /// Holds the account that was last sent to or received from the cloud; LoadFromCloudRoutin
    /// passes it to its callback.
    /// </summary>
    public DsAccount m_kAccountCloud = new DsAccount();
    #endregion
    /// <summary>
    /// True once an account file was found, or once SetIsAccount sets it; LoadAccount uses it to
    /// allow the fallback file "Account.n3f".
    /// </summary>
    bool m_bIsAccount;
    public bool GetIsAccount()
    {
        return m_bIsAccount;
    }
    public void SetIsAccount(bool bValue)
    {
        m_bIsAccount = bValue;
    }
    #region child builtin method

    /// <summary>
    /// Runs only on the AddComponent path; it decides at startup whether a local account file
    /// exists for the stored ID.
    /// </summary>
    void Awake()
    {
        string _ID = string.Empty;
        
        // With no "ID" key the empty string is used, so IsCheckAccount looks for "Account_.n3f"
        // and then "Account.n3f".
        if (PlayerPrefs.HasKey("ID"))
        {
            _ID = PlayerPrefs.GetString("ID");
        }
        
        /// 체크
        m_bIsAccount = IsCheckAccount(_ID) ? true : false;
    }

    #region 바이너리 직렬화
    /// <summary>
    /// Writes t to persistentDataPath/filePath.n3f; for example, "Account_u1" becomes
    /// ".../Account_u1.n3f". FileMode.Create truncates any existing file first.
    /// </summary>
    public static void BinarySerialize<T>(T t, string filePath)
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + filePath + ".n3f", FileMode.Create);
        bFormatter.Serialize(fileStream, t);
        fileStream.Close();
    }
    #endregion 바이너리 직렬화


    #region 바이너리 역직렬화
    /// <summary>
    /// Reads the same path that BinarySerialize writes. FileMode.Open throws FileNotFoundException
    /// when the file is absent, so callers need the file to exist.
    /// </summary>
    public static T BinaryDeserialize<T>(string filePath)
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + filePath + ".n3f", FileMode.Open);
        T t = default(T);

        // The stream is never null after the constructor succeeds, so the effective test is the
        // length: an empty file logs an error and returns default(T), which is null for DsAccount.
        if (fileStream != null && fileStream.Length > 0)
        {
            t = (T)bFormatter.Deserialize(fileStream);
        }
        else
        {
            Debug.LogError("BinaryDeserialize FileStream null");
        }
        fileStream.Close();

        return t;
    }
    #endregion 바이너리 역직렬화, 데이터 변환
    #region Data To String

    /// <summary>
    /// The Make methods all use JsonUtility.ToJson with prettyPrint true, so the stored PlayerPrefs
    /// strings are indented and multi-line.
    /// </summary>
    string MakeTutorialStringData()
    {
        return JsonUtility.ToJson(m_DbDataInfo_Tutorial, true);
    }

    string MakeCharacterStringData()
    {
        return JsonUtility.ToJson(m_DbDataInfo_Character, true);
    }

    string MakeGoodsStringData()
    {
        return JsonUtility.ToJson(m_DbData_Info_Goods, true);
    }

    string MakeSummonStringData(DBDataInfo_Summon summDBInfo)
    {
        return JsonUtility.ToJson(summDBInfo, true);
    }

    string MakePvpDBData(PlayerPvpInfo pvpDBInfo)
    {
        return JsonUtility.ToJson(pvpDBInfo, true);
    }

    string MakePotionDBData(DBData_Potion potionDBInfo)
    {
        return JsonUtility.ToJson(potionDBInfo, true);
    }

    string MakeMyShopDBData(DBData_MyShop myShopDBInfo)
    {
        return JsonUtility.ToJson(myShopDBInfo, true);
    }

    #endregion

    #region String To Data
    /// <summary>
    /// Returns the parsed record and also keeps it in loadSummonInfo; the potion and shop parsers
    /// below follow the same pattern.
    /// </summary>
    DBDataInfo_Summon GetSummonDBInfo(string strInfo)
    {
        loadSummonInfo = JsonUtility.FromJson<DBDataInfo_Summon>(strInfo);
        return loadSummonInfo;
    }

    DBData_Potion GetPotionDBInfo(string strInfo)
    {
        loadPotionInfo = JsonUtility.FromJson<DBData_Potion>(strInfo);
        return loadPotionInfo;
    }

    DBData_MyShop GetMyShopDBInfo(string strInfo)
    {
        loadMyShopInfo = JsonUtility.FromJson<DBData_MyShop>(strInfo);
        return loadMyShopInfo;
    }
    #endregion

    #region Get Db Data
    /// <summary>
    /// Public wrappers so other code can get the same JSON strings that the Save methods store.
    /// </summary>
    public string GetCharacterDBData()
    {
        return MakeCharacterStringData();
    }

    public string GetGoodsDBData()
    {
        return MakeGoodsStringData();
    }

    string GetSummonDBData(DBDataInfo_Summon summonDBData)
    {
        return MakeSummonStringData(summonDBData);
    }

    public string GetPlayerPvpDBData(PlayerPvpInfo pvpDBData)
    {
        return MakePvpDBData(pvpDBData);
    }

    public string GetPotionDBData(DBData_Potion potionDBData)
    {
        return MakePotionDBData(potionDBData);
    }
    public string GetMyShopDBData(DBData_MyShop myShopDBData)
    {
        return MakeMyShopDBData(myShopDBData);
    }

    public string GetTutorialDBData()
    {
        return MakeTutorialStringData();
    }

    #endregion

    /// <summary>
    /// Compares the version saved under "sVersion_" plus jobType with the in-memory m_SavedVersion.
    /// For example, stored "5" against 4 returns true, stored "3" against 4 returns false, and a
    /// missing key returns false.
    /// </summary>
    bool CheckSavedVersion()
    {
        string sVersion = string.Concat("sVersion_", PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType);
        long nVersion = 0;
        string strVer = string.Empty;

        if (PlayerPrefs.HasKey(sVersion) == false)
        {
            return false;
        }

        strVer = PlayerPrefs.GetString(sVersion);
        // Int64.Parse throws FormatException if the stored string is not a whole number.
        nVersion = Int64.Parse(strVer);
        if (nVersion >= PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_SavedVersion)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Must run before any Save, Load or Remove method. Until then the prefixes are null, and C#
    /// concatenation treats null as empty, so keys would be built from the jobType alone.
    /// </summary>
    public void InitLocalDB()
    {
        #region 로컬 저장데이터 키
        m_MCKey = "<MC_KEY_PLACEHOLDER>";
        m_MIKey = "<MI_KEY_PLACEHOLDER>";
        m_MGKey = "<MG_KEY_PLACEHOLDER>";
        m_MSKey = "<MS_KEY_PLACEHOLDER>";
        m_MPKey = "<MP_KEY_PLACEHOLDER>";
        m_MShopKey = "<MSHOP_KEY_PLACEHOLDER>";
        m_PvPKey = "<PVP_KEY_PLACEHOLDER>";
        m_MTKey = "<MT_KEY_PLACEHOLDER>";
        #endregion 로컬 저장데이터 키
        #region 캐릭터
        // Completed with jobType everywhere it is used, e.g. "MyCharacter_" + jobType, so each job
        // has its own character record.
        SaveKey_Char = "MyCharacter_";
        #endregion 캐릭터
        #region 상호저장용 데이터

        // This key carries no jobType suffix, so every character reads and writes the same goods
        // entry.
        SaveKey_Goods = "Goods";

        SaveKey_ItemCode = "ItemCodes_";

        SaveKey_Item = "Item_";

        SaveKey_Summon = "Summon_";
        // This one has no trailing underscore, unlike the other prefixes.
        SaveKey_SummonCode = "SummonCodes";

        SaveKey_Potion = "Potion_";

        SaveKey_MyShop = "MyShop_";

        SaveKey_Tutorial = "Tutorial_";
        #endregion 상호저장용 데이터
    }

    /// <summary>
    /// Copies the save-relevant fields of pInfo into the character snapshot and creates the
    /// snapshot if RemovePutDatas cleared it; a null pInfo throws.
    /// </summary>
    public void PutCharacterData(PlayerInfo pInfo)
    {
        if (m_DbDataInfo_Character == null)
        {
            m_DbDataInfo_Character = new DBDataInfo_Character();
        }

        m_DbDataInfo_Character.jobType = pInfo.jobType;
        m_DbDataInfo_Character.Level = pInfo.level;
        m_DbDataInfo_Character.Exp = pInfo.exp;
        m_DbDataInfo_Character.CurFloor = pInfo.m_CurFloor;
        m_DbDataInfo_Character.MaxFloor = pInfo.m_MaxFloor;
        m_DbDataInfo_Character.RebirthTimes = pInfo.RebirthTimes;
		m_DbDataInfo_Character.MaxRebirthTimes = pInfo.m_MaxRebirthTimes;
        m_DbDataInfo_Character.SkillPoint_1 = pInfo.MySkillPoint;
        m_DbDataInfo_Character.SkillPoint_2 = 0;

        m_DbDataInfo_Character.PlayTime = pInfo.m_PlayTime;
        m_DbDataInfo_Character.TotalPlayTime = pInfo.m_TotalPlayTime;

        m_DbDataInfo_Character.KillMonsterCount = pInfo.m_KillMonsterCount;
        m_DbDataInfo_Character.MaxKillMonsterCount = pInfo.m_MaxKillMonsterCount;

        m_DbDataInfo_Character.GainGold = pInfo.m_GainGold;
        m_DbDataInfo_Character.MaxGainGold = pInfo.m_MaxGainGold;

        // CurPlayerIndex comes from UserManager, so UserManager.instance must exist before this
        // runs.
        m_DbDataInfo_Character.CurPlayerIndex = UserManager.instance.m_CurPlayingCharIdx;
    }

    /// <summary>
    /// Refreshes the goods snapshot from the live gold of the local player and recreates the
    /// snapshot if it was cleared.
    /// </summary>
    public void PutAllUserGoodsData()
    {
        if (m_DbData_Info_Goods == null)
        {
            m_DbData_Info_Goods = new DBDataInfo_Goods();
        }
        
        // The value passes through uint before widening to double, so the snapshot only holds 0 to
        // 4294967295; in an unchecked context, larger or negative amounts keep only their low 32
        // bits.
        m_DbData_Info_Goods.Gold               = (uint)PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;
    }

    /// <summary>
    /// Copies from m_LoadGoodsDB and needs both it and m_DbData_Info_Goods to be non-null, since
    /// neither is created here.
    /// </summary>
    public void PutAllGoodsData()
    {
        m_DbData_Info_Goods.Gold               = m_LoadGoodsDB.Gold;
    }
    
    public void ClearTutorialData()
    {
    }

    #region 일반 미션데이터

    /// <summary>
    /// Linear search over m_DbDataInfo_Mission by Index.
    /// </summary>
    bool CheckDBMissionByIndex(uint index)
    {
        for (int i = 0; i < m_DbDataInfo_Mission.Count; ++i)
        {
            if (index == m_DbDataInfo_Mission[i].Index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the list position of the first entry with a matching Index, or -1.
    /// </summary>
    int GetDBMissionIndex(uint index)
    {
        for (int i = 0; i < m_DbDataInfo_Mission.Count; ++i)
        {
            if (index == m_DbDataInfo_Mission[i].Index)
            {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// 일반 미션 로컬 보관함에 넣어준다.
    /// </summary>
    public void PutMissionLocalDB()
    {
        // Daily, normal and achievement missions go into one list keyed only by mission_Index, so
        // an index shared between types overwrites the earlier entry.
        SetDbDataInfo_Mission(MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY));
        SetDbDataInfo_Mission(MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eNORMAL));
        SetDbDataInfo_Mission(MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eACHIEVEMENT));
    }

    /// <summary>
    /// Overwrites Index and Count of the matching entry; when no entry matches it does nothing.
    /// </summary>
    void UpdateMissionLocalDB(uint index, DBData_Mission dbInfo)
    {
        int nMissionIdx = GetDBMissionIndex(index);
        
        if (nMissionIdx >= 0)
        {
            m_DbDataInfo_Mission[nMissionIdx].Index = dbInfo.Index;
            m_DbDataInfo_Mission[nMissionIdx].Count = dbInfo.Count;
        }
    }

    /// <summary>
    /// Upserts each mission. For example, with {Index 3, Count 1} stored, mission 3 with progress 5
    /// updates that entry to 5, while mission 7 is appended as a new entry. Each mission scans the
    /// list twice, once in the check and once in the lookup.
    /// </summary>
    void SetDbDataInfo_Mission(List<MissionData> mission)
    {
        for (int i = 0; i < mission.Count; ++i)
        {
            DBData_Mission dbData = new DBData_Mission();
            uint index = mission[i].mission_Index;

            dbData.Index = index;
            dbData.Count = mission[i].currentProgress;
            
            if (CheckDBMissionByIndex(index))
            {
                UpdateMissionLocalDB(index, dbData);
            }
            else
            {
                m_DbDataInfo_Mission.Add(dbData);
            }
        }
    }
    
    #endregion 일반 미션데이터 보여주기, 보관하기

    /// <summary>
    /// 포션 정보 로컬저장용으로 바꿔주기.
    /// </summary>
    public void PutPotionLocalDB()
    {
        // Upserts one DBData_Potion per key of the live potion dictionary. Entries already in
        // m_DbDataInfo_Potion whose code has left the dictionary stay in the list.
        var potionKeys = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic.Keys;
        foreach (var pCode in potionKeys)
        {
            DBData_Potion dbData = new DBData_Potion();
            
            dbData.Code = pCode;
            dbData.Count = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic[pCode].PotionCount;
            dbData.StartTime = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic[pCode].StartTime;

            bool find = false;
            for (int i = 0; i < m_DbDataInfo_Potion.Count; i++)
            {
                if (m_DbDataInfo_Potion[i].Code == pCode)
                {
                    find = true;
                    // Replaces the whole stored object rather than editing it, so earlier
                    // references to the old record keep the old values.
                    m_DbDataInfo_Potion[i] = dbData;
                    break;
                }
            }

            if (find == false)
            {
                m_DbDataInfo_Potion.Add(dbData);
            }
        }
    }

    /// <summary>
    /// 나의 상점 정보 로컬저장용으로 바꿔주기.
    /// </summary>
    public void PutMyShopLocalDB()
    {
        // Reads the live shop purchase dictionary and upserts one DBData_MyShop per key, the same
        // way as the potion method.
        var potionKeys = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic.Keys;
        
        foreach (var pCode in potionKeys)
        {
            DBData_MyShop dbData = new DBData_MyShop();
            
            dbData.Code = pCode;
            dbData.Level = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic[pCode].Level;
            dbData.StartTime = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic[pCode].StartTime;

            bool find = false;
            for (int i = 0; i < m_DbDataInfo_MyShop.Count; i++)
            {
                if (m_DbDataInfo_MyShop[i].Code == pCode)
                {
                    find = true;
                    m_DbDataInfo_MyShop[i] = dbData;
                    break;
                }
            }

            if (find == false)
            {
                m_DbDataInfo_MyShop.Add(dbData);
            }
        }
    }

    /// <summary>
    /// Seeds the character snapshot from the PlayerInfo inside a server lobby record.
    /// </summary>
    public void SetFirstLocalDBFromServer(CharacterLobbyInfo characterInfo)
    {
        PutCharacterData(characterInfo.playerInfo);
    }

    /// <summary>
    /// Ignores pInfo and reports only whether the character snapshot exists.
    /// </summary>
    bool CheckPlayerDBData(PlayerInfo pInfo)
    {
        if (m_DbDataInfo_Character != null)
        {
            return true;
        }
        return false;
    }

    public void SaveLocalDB()
    {  
    }
    
    /// <summary>
    /// Returns the same key that SaveCharacter and LoadCharacter use.
    /// </summary>
    public string GetCharacterSaveKey()
    {
        return SaveKey_Char + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
    }

    /// <summary>
    /// Writes the snapshot, not the live PlayerInfo, so PutCharacterData has to run first for
    /// current values to be saved.
    /// </summary>
    public void SaveCharacter()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
        {
            return;
        }
        if (PlayerManager.instance.m_PlayerInfo.Count == 0)
        {
            return;
        }
        if (CheckPlayerDBData(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]))
        {
            string regKeyPlayer = SaveKey_Char + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
            string playerJson = GetCharacterDBData();
            PlayerPrefs.SetString(regKeyPlayer, playerJson);
        }
    }

    /// <summary>
    /// Writes the goods snapshot under the shared "Goods" key.
    /// </summary>
    public void SaveGoods()
    {
        string regKeyGoods = SaveKey_Goods;
        string goodsJson = GetGoodsDBData();
        PlayerPrefs.SetString(regKeyGoods, goodsJson);
    }

	/// <summary>
	/// Stores each summon in m_DbDataInfoPoolSummon under "Summon_" plus its position, and stores
	/// the list of positions under "SummonCodes" plus jobType. For example, three summons give
	/// "Summon_0" to "Summon_2" and the list "`0,1,2". An empty pool writes nothing, so keys from
	/// earlier saves remain.
	/// </summary>
	public void SaveSummon()
	{

        if (NpcManager.instance.m_PlayerSummonList == null)
        {
            return;
        }
		
		m_DbDataInfoSummon.Clear();
        // Every saved list string starts with this backtick, followed by entries joined with
        // commas.
        string pivotCode = "`";
        
        if (m_DbDataInfoPoolSummon.Count > 0)
        {
			// 소환수 현 정보 가져오기
			for (int j = 0; j < m_DbDataInfoPoolSummon.Count; ++j)
			{
                string seperator = ",";
                
                // The last entry gets no comma after it, so the list has no trailing separator.
                if (j == m_DbDataInfoPoolSummon.Count - 1)
                {
                    seperator = string.Empty;
                }
				string summonIdx = j.ToString();
                pivotCode = pivotCode + summonIdx + seperator;
				string regKeySummon = SaveKey_Summon + j.ToString();
				string summonString = GetSummonDBData(m_DbDataInfoPoolSummon[j]);
                PlayerPrefs.SetString(regKeySummon, summonString);
            }
            
            string regKeySummonCode = SaveKey_SummonCode + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
            
            PlayerPrefs.SetString(regKeySummonCode, pivotCode);
        } 

	}

    /// <summary>
    /// Writes each potion record under "Potion_" plus its code, then the code list under "Potion_"
    /// plus jobType. For example, codes 12 and 40 give keys "Potion_12" and "Potion_40" and the
    /// list "`12,40". An empty list writes nothing.
    /// </summary>
    public void SavePotions()
    {
        string pivotCode = "`";
        
        if (m_DbDataInfo_Potion.Count > 0)
        {
            // 현 정보 가져오기
            for (int j = 0; j < m_DbDataInfo_Potion.Count; ++j)
            {
                string sep = ",";
                if (j == m_DbDataInfo_Potion.Count - 1)
                {
                    sep = string.Empty;
                }
                string potionCode = m_DbDataInfo_Potion[j].Code.ToString();
                pivotCode = pivotCode + potionCode + sep;
                string regKeyPotion = SaveKey_Potion + potionCode;
                string potionString = GetPotionDBData(m_DbDataInfo_Potion[j]);

                PlayerPrefs.SetString(regKeyPotion, potionString);
            }
            
            string regKeyPotionCode = SaveKey_Potion + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
            
            PlayerPrefs.SetString(regKeyPotionCode, pivotCode);
        } 
    }

    /// <summary>
    /// Same scheme as SavePotions, using the "MyShop_" prefix for both the records and the code
    /// list.
    /// </summary>
    public void SaveMyShops()
    {
        string pivotCode = "`";
        
        if (m_DbDataInfo_MyShop.Count > 0)
        {
            // 현 정보 가져오기
            for (int j = 0; j < m_DbDataInfo_MyShop.Count; ++j)
            {
                string sep = ",";
                if (j == m_DbDataInfo_MyShop.Count - 1)
                {
                    sep = string.Empty;
                }

                string myShopCode = m_DbDataInfo_MyShop[j].Code.ToString();
                pivotCode = pivotCode + myShopCode + sep;
                string regKeyMyShop = SaveKey_MyShop + myShopCode;
                string myShopString = GetMyShopDBData(m_DbDataInfo_MyShop[j]);
                
                PlayerPrefs.SetString(regKeyMyShop, myShopString);
            }
            
            string regKeyMyShopCode = SaveKey_MyShop + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
            
            PlayerPrefs.SetString(regKeyMyShopCode, pivotCode);
        } 
    }


    /// <summary>
    /// Serializes the live m_PvpInfo directly, with no snapshot step; its key uses a literal
    /// prefix, so it does not depend on InitLocalDB.
    /// </summary>
    public void SavePlayerPvpData()
    {
        string regKeyPlayerPvp = "pvpData_" + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
        string playerPvpJson = GetPlayerPvpDBData(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpInfo);
        PlayerPrefs.SetString(regKeyPlayerPvp, playerPvpJson);
    }

    /// <summary>
    /// Writes the tutorial snapshot under "Tutorial_" plus jobType.
    /// </summary>
    public void SaveTutorial()
    {
        string regKeyTutorial = SaveKey_Tutorial + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;
        string tutorialStatJson = GetTutorialDBData();
        PlayerPrefs.SetString(regKeyTutorial, tutorialStatJson);
    }

    /// <summary>
    /// Only fills m_LoadCharDB; LoadCharacterInfoByDBData has to be called afterwards to apply the
    /// values. A missing key leaves m_LoadCharDB as it was.
    /// </summary>
    public void LoadCharacter()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
        {
            return;
        }
        if (PlayerManager.instance.m_PlayerInfo.Count == 0)
        {
            return;
        }

        string regKeyPlayer = SaveKey_Char + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        string playerJson = null;
        string charDB = null;

        if (!PlayerPrefs.HasKey(regKeyPlayer))
        {
            return;
        }

        playerJson = PlayerPrefs.GetString(regKeyPlayer);

        if (playerJson == null)
        {
            return;
        }
        charDB = playerJson;

        if (charDB == null)
        {
            return;
        }
        // JsonUtility.FromJson throws on malformed JSON, so a corrupt entry stops the load at this
        // point.
        m_LoadCharDB = JsonUtility.FromJson<DBDataInfo_Character>(charDB);
    }

    /// <summary>
    /// Reads the code list saved by SavePotions, loads each listed record that still has a key,
    /// appends it to m_LoadPotionDB and then applies the list to the live player.
    /// </summary>
    public void LoadPotionData()
    {
        string regKeyPotionCode         = null;
        string[] aPotionCodes = null;

        regKeyPotionCode = SaveKey_Potion + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        if (!PlayerPrefs.HasKey(regKeyPotionCode))
        {
            return;
        }

        if (m_LoadPotionDB == null)
        {
            m_LoadPotionDB = new List<DBData_Potion>();
        }

        string potionCodeKeys = PlayerPrefs.GetString(regKeyPotionCode);

        if (potionCodeKeys == null)
        {
            return;
        }

        // Splits the stored list with UtilManager.GetDataValue using a comma separator.
        aPotionCodes = UtilManager.instance.GetDataValue(potionCodeKeys, ",");

        if (aPotionCodes == null)
        {
            return;
        }

        for (int i = 0; i < aPotionCodes.Length; ++i)
        {
            string key = SaveKey_Potion + aPotionCodes[i];

            // A listed code whose record key is gone is skipped without an error.
            if (PlayerPrefs.HasKey(key))
            {
                string potionJson = PlayerPrefs.GetString(key);

                if (potionJson != null)
                {
                    string potionDB = potionJson;

                    DBData_Potion loadedPotionDb = GetPotionDBInfo(potionDB);
                    m_LoadPotionDB.Add(loadedPotionDb);
                }
            }
        }

        // Applies everything accumulated in m_LoadPotionDB, replacing the player's whole potion
        // dictionary.
        LoadPotionsByDBData();
    }

    /// <summary>
    /// Mirror of LoadPotionData for shop purchases, ending with LoadMyShopByDBData.
    /// </summary>
    public void LoadMyShopData()
    {
        string regKeyMyShopCode = null;
        string[] aMyShopCodes = null;

        regKeyMyShopCode = SaveKey_MyShop + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        if (!PlayerPrefs.HasKey(regKeyMyShopCode))
        {
            return;
        }
        
        if (m_LoadMyShopDB == null)
        {
            m_LoadMyShopDB = new List<DBData_MyShop>();
        }
        
        string myShopCodeKeys = PlayerPrefs.GetString(regKeyMyShopCode);
        
        if (myShopCodeKeys == null)
        {
            return;
        }
        
        aMyShopCodes = UtilManager.instance.GetDataValue(myShopCodeKeys, ",");
        
        if (aMyShopCodes == null)
        {
            return;
        }

        for (int i = 0; i < aMyShopCodes.Length; ++i)
        {
            string key = SaveKey_MyShop + aMyShopCodes[i];

            if (PlayerPrefs.HasKey(key))
            {
                string myShopJson = PlayerPrefs.GetString(key);
                
                if (myShopJson != null)
                {
                    string myShopDB = myShopJson;
                    
                    DBData_MyShop loadedMyShopDb = GetMyShopDBInfo(myShopDB);
                    m_LoadMyShopDB.Add(loadedMyShopDb);
                }
            }
        }
        
        LoadMyShopByDBData();
    }

    /// <summary>
    /// Replaces the local player's m_PvpInfo with the object parsed from "pvpData_" plus jobType; a
    /// missing key leaves the current value untouched.
    /// </summary>
    public void LoadPlayerPvpData()
    {
        string regKeyPlayerPvp = "pvpData_" + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        if (!PlayerPrefs.HasKey(regKeyPlayerPvp))
        {
            return;
        }

        string playerPvpJson = PlayerPrefs.GetString(regKeyPlayerPvp);
        if (playerPvpJson == null)
        {
            return;
        }
        string pvpDB = playerPvpJson;
        if (pvpDB == null)
        {
            return;
        }
        if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpInfo == null)
        {
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpInfo = new PlayerPvpInfo();
        }
        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpInfo = JsonUtility.FromJson <PlayerPvpInfo>(pvpDB);
    }

    public void LoadTutorial()
    {
    }
    
    /// <summary>
    /// Applies level, exp, rebirth count and current floor to both UserManager's current character
    /// and PlayerManager's local player. Skill points go only to PlayerManager. The snapshot is
    /// then rebuilt from the updated PlayerInfo so the next save writes the loaded values.
    /// </summary>
    public void LoadCharacterInfoByDBData()
    {
        if (m_LoadCharDB != null)
        {
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.level = m_LoadCharDB.Level;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.exp = m_LoadCharDB.Exp;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.RebirthTimes = m_LoadCharDB.RebirthTimes;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_CurFloor = m_LoadCharDB.CurFloor;

            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level = m_LoadCharDB.Level;
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp = m_LoadCharDB.Exp;
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].RebirthTimes = m_LoadCharDB.RebirthTimes;
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor = m_LoadCharDB.CurFloor;
            // The saved value is a long; the int cast keeps only the low 32 bits of values outside
            // the int range.
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].MySkillPoint = (int)m_LoadCharDB.SkillPoint_1;
            
            PutCharacterData(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]);
        }
    }

    /// <summary>
    /// Builds a fresh PotionData; the int code is cast to uint, so a negative code would wrap to a
    /// large value.
    /// </summary>
    PotionData GetPotionLoadedDBData(DBData_Potion loadedPotionInfo)
    {
        PotionData newPotionData = new PotionData();

        newPotionData.PotionCode = (uint)loadedPotionInfo.Code;
        newPotionData.PotionCount = loadedPotionInfo.Count;
        newPotionData.StartTime = loadedPotionInfo.StartTime;

        return newPotionData;
    }

    /// <summary>
    /// Builds a fresh ShopData from a loaded record, casting Code to uint for Index.
    /// </summary>
    ShopData GetMyShopLoadedDBData(DBData_MyShop loadedMyShopInfo)
    {
        ShopData newShopData = new ShopData();
        newShopData.Index = (uint)loadedMyShopInfo.Code;
        newShopData.Level = loadedMyShopInfo.Level;
        newShopData.StartTime = loadedMyShopInfo.StartTime;
        return newShopData;
    }

    /// <summary>
    /// Replaces the player's potion dictionary with a new one built from m_LoadPotionDB and empties
    /// the save list, so potions not in the loaded data are dropped. Null records are skipped.
    /// </summary>
    public void LoadPotionsByDBData()
    {
        if (m_LoadPotionDB != null)
        {
            m_DbDataInfo_Potion.Clear();
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic = null;
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic = new Dictionary<int, PotionData>();

            for (int i = 0; i < m_LoadPotionDB.Count; ++i)
            {
                if (m_LoadPotionDB[i] != null)
                {
                    PotionData newPotionData = GetPotionLoadedDBData(m_LoadPotionDB[i]);
                    
                    // For a repeated code, only count and start time are overwritten on the
                    // existing entry, so the later record wins.
                    if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic.ContainsKey(m_LoadPotionDB[i].Code))
                    {

                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic[m_LoadPotionDB[i].Code].PotionCount = newPotionData.PotionCount;
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic[m_LoadPotionDB[i].Code].StartTime = newPotionData.StartTime;

                    }
                    else
                    {
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myPotionDic.Add(m_LoadPotionDB[i].Code, newPotionData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same replacement as the potion version, except that a repeated code swaps in the whole new
    /// ShopData object instead of editing fields.
    /// </summary>
    public void LoadMyShopByDBData()
    {
        if (m_LoadMyShopDB != null)
        {
            m_DbDataInfo_MyShop.Clear();
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic = null;
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic = new Dictionary<int, ShopData>();

            for (int i = 0; i < m_LoadMyShopDB.Count; ++i)
            {
                if (m_LoadMyShopDB[i] != null)
                {
                    ShopData newShopData = GetMyShopLoadedDBData(m_LoadMyShopDB[i]);
                    if (!PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic.ContainsKey(m_LoadMyShopDB[i].Code))
                    {
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic.Add(m_LoadMyShopDB[i].Code, newShopData);
                    }
                    else
                    {
                        PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].myShopPurchaseDic[m_LoadMyShopDB[i].Code] = newShopData;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Deletes the character key for the current jobType, the shared goods key, and every item
    /// record listed under the item code key plus that list. Potion, shop, summon, PvP, tutorial
    /// and version keys are left in place.
    /// </summary>
    public void RemoveLocalDB()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
        {
            return;
        }

        if (PlayerManager.instance.m_PlayerInfo.Count == 0)
        {
            return;
        }
        
        string regKeyPlayer = SaveKey_Char + PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

        if (PlayerPrefs.HasKey(regKeyPlayer))
        {
            PlayerPrefs.DeleteKey(regKeyPlayer);
        }

        regKeyPlayer = SaveKey_Goods;

        if (PlayerPrefs.HasKey(regKeyPlayer))
        {
            PlayerPrefs.DeleteKey(regKeyPlayer);
        }
        regKeyPlayer = SaveKey_ItemCode;
        if (PlayerPrefs.HasKey(regKeyPlayer))
        {
            string _str = PlayerPrefs.GetString(regKeyPlayer);
            // Each listed item code is combined with "Item_" to find the record that gets deleted.
            string[] aItemCode = UtilManager.instance.GetDataValue(_str, ",");

            for (int i = 0; i < aItemCode.Length; i++)
            {
                regKeyPlayer = SaveKey_Item + aItemCode[i];
                if (PlayerPrefs.HasKey(regKeyPlayer))
                {
                    PlayerPrefs.DeleteKey(regKeyPlayer);
                }
            }
            regKeyPlayer = SaveKey_ItemCode;
            PlayerPrefs.DeleteKey(regKeyPlayer);
        }
    }

    /// <summary>
    /// Resets the in-memory snapshots. After this call, PutCharacterData and PutAllUserGoodsData
    /// recreate their objects, but m_DbDataInfoPoolSummon and the m_Load fields are left untouched.
    /// </summary>
    public void RemovePutDatas()
    {
        if (m_DbDataInfo_Character != null)
        {
            m_DbDataInfo_Character = null;
        }
        if (m_DbData_Info_Goods != null)
        {
            m_DbData_Info_Goods = null;
        }

		#region 미션데이터
        if (m_DbDataInfo_Mission != null)
        {
            m_DbDataInfo_Mission.Clear();
        }
		#endregion 미션데이터
        
        if (m_DbDataInfo_Potion != null)
        {
            m_DbDataInfo_Potion.Clear();
        }

        if (m_DbDataInfo_MyShop != null)
        {
            m_DbDataInfo_MyShop.Clear();
        }
        if (m_DbDataInfoSummon != null)
        {
            m_DbDataInfoSummon.Clear();
        }

        if (m_DbDataInfo_Tutorial != null)
        {
            m_DbDataInfo_Tutorial = null;
        }
    }

    /// <summary>
    /// Pre-increments the player's m_SavedVersion and stores the new value. For example, 4 becomes
    /// 5 both in memory and as the string "5", so CheckSavedVersion returns true right afterwards.
    /// </summary>
    public void SaveVersion()
    {
        string sVersion = string.Concat("sVersion_", PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType);

        string nVersion = (++PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_SavedVersion).ToString();

        PlayerPrefs.SetString(sVersion, nVersion);
    }

    /// <summary>
    /// Makes account the current m_kAccount, points the schema at the same object, and writes it to
    /// "Account_" plus its ID plus ".n3f".
    /// </summary>
    public void SaveAccount(DsAccount account)
    {
        string _key = "Account_" + account.GetID();

        m_kAccount = account;
        m_kSchema.m_kAccount = account;
        BinarySerialize<DsAccount>( account, _key );
    }
    

    /// <summary>
    /// Prefers "Account_&lt;id&gt;.n3f". If that file is missing and m_bIsAccount is true, it falls
    /// back to "Account.n3f". If neither applies, the key stays "Account_&lt;id&gt;" and
    /// BinaryDeserialize throws on the missing file.
    /// </summary>
    public DsAccount LoadAccount(string _id)
    {
        string _key = "Account_" + _id;

        string _Filestr = Application.persistentDataPath + "/Account_" + _id + ".n3f";
        
        FileInfo _FileInfo = new FileInfo(_Filestr);
        if (_FileInfo.Exists == true)
        {
        }
        else if(m_bIsAccount == true)
        {
            string _Filestr2 = Application.persistentDataPath + "/Account.n3f";
            FileInfo _FileInfo2 = new FileInfo(_Filestr2);
            if (_FileInfo2.Exists == true)
            {
                // Example: for id "u1" with only "Account.n3f" on disk and m_bIsAccount true, the
                // key becomes "Account" and that file is read.
                _key = "Account";
            }
        }
        // Whatever is read, including null from an empty file, replaces both m_kAccount and the
        // schema's account.
        m_kAccount = BinaryDeserialize<DsAccount>(_key);
        m_kSchema.m_kAccount = m_kAccount;
        return m_kAccount;
    }

    /// <summary>
    /// Returns true if either "Account_&lt;userid&gt;.n3f" or "Account.n3f" exists, and sets
    /// m_bIsAccount only in that case; a false result leaves the flag unchanged.
    /// </summary>
    public bool IsCheckAccount(string _userid)
    {
        bool accountExists = false;
        string _Filestr = Application.persistentDataPath + "/Account_" + _userid + ".n3f";
        FileInfo _FileInfo = new FileInfo(_Filestr);
        if (_FileInfo.Exists == true)
        {
            Debug.LogError("_Filestr == " + _Filestr);
            accountExists = true;
            m_bIsAccount = true;
        }
        else
        {
            string _Filestr2 = Application.persistentDataPath + "/Account.n3f";
            FileInfo _FileInfo2 = new FileInfo(_Filestr2);
            if (_FileInfo2.Exists == true)
            {
                Debug.LogError("_Filestr2 == " + _Filestr2);
                accountExists = true;
                m_bIsAccount = true;
            }
        }
        return accountExists;
    }
    #endregion child builtin method

    #region save_loadgamedata 
    // 현 로드 중인지를 나타내는 가변변수
    public bool isProcessing { get; private set; }
    // 로드한 데이터 확인용 가변변수
    public string loadedData { get; private set; }

    /// <summary>
    /// 인증 상태.
    /// </summary>
    public bool isAuthenticated
    {
        // Reflects the authentication state of Unity's Social.localUser at the moment it is read.
        get { return Social.localUser.authenticated; }
    }
    // 로그인 호출 메서드
    public void Login()
    {
        // 로컬 유저(Google Play Game) 로그인 (로그인 성공 후 수행할 익명 함수 (성공 여부가 들어온다))
        Social.localUser.Authenticate((bool success) => 
            {
                // A failure is only logged; the save or load that triggered Login is not retried,
                // so the caller has to call it again once authenticated.
                if (!success)
                {
                    Debug.Log("Fail Login");
                }
                return;
            });
    }
    // 클라우드에서 받은 이진 데이터를 계정 정보로 변환하는 메서드
    private void ProcessCloudData(byte[] cloudData)
    {
        // A null buffer leaves m_kAccountCloud unchanged. ByteArrayToClass returns null when
        // deserialization fails, so m_kAccountCloud can end up null.
        if (cloudData == null)
        {
            Debug.Log("No Data saved to the cloud");
            return;
        }
        m_kAccountCloud = ByteArrayToClass(cloudData);
    }

    //구글 클라우드 저장된 데이터를 불러옴.
    public void LoadFromCloud(Action<DsAccount> afterLoadAction)
    {
        //로그인이 되었고 업데이트 중이 아닌경우
        if (isAuthenticated && !isProcessing)
        {
            // StartCoroutine needs an active MonoBehaviour, so this works only on the instance
            // created through AddComponent.
            StartCoroutine(LoadFromCloudRoutin(afterLoadAction));
        }
        else
        {
            //로그인 시도
            Login();
        }
    }
    // 데이터를 읽어들이는 코루틴
    IEnumerator LoadFromCloudRoutin(Action<DsAccount> loadAction)
    {
        // Set before the open request so the loop below waits; only OnFileOpenToLoad on failure or
        // OnGameLoad clears it.
        isProcessing = true;
        Debug.Log("Loading game progress from the cloud.");
        // 구글로그인 API에 (파일 이름, 로컬 캐시 우선 여러 방법 준 상태로 데이터를 읽어들인다(파일불러오기, 불러오기 성공 여부))
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveFileName,
            DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnFileOpenToLoad);
        // 데이터 갱신(불러오기)이 끝날 때까지 기다린다.
        while (isProcessing)
        {
            // Waits one frame per check until a callback clears isProcessing.
            yield return null;
        }
        // The callback gets m_kAccountCloud even when the open or read failed, in which case it
        // still holds the previous value.
        loadAction(m_kAccountCloud);
    }
    

    //구글 Cloud 파일에 저장.
    public void SaveToCloud()
    {
        // Starts a cloud save when authenticated and otherwise only attempts a login.
        Debug.LogError("SaveToCloud()~~~  isAuthenticated  === " + isAuthenticated);

        if (isAuthenticated)
        {
            // Copies the reference, not the data, so edits made to m_kAccount before
            // OnFileOpenToSave runs are included in the upload.
            m_kAccountCloud = m_kAccount;
            isProcessing = true;
            // 구글로그인 API에 (파일 이름, 로컬 캐시 우선 여러 방법 준 상태로 데이터를 읽어들인다(파일불러오기, 불러오기 성공 여부))
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveFileName,
            DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnFileOpenToSave);
        }
        else
        {
            Login();
        }
    }

    /// <summary>
    /// Called by Play Games after the saved game opens; on success it serializes m_kAccountCloud
    /// and commits it, and OnGameSave clears isProcessing.
    /// </summary>
    void OnFileOpenToSave(SavedGameRequestStatus status, ISavedGameMetadata metaData)
    {
        Debug.LogError("OnFileOpenToSave()~~~  status === " + status);
        if (status == SavedGameRequestStatus.Success)
        {
            string sSaveData = Application.persistentDataPath + "/Account";

            // 바이트 데이터를 가져옴
            byte[] bytesToSave = ClassToByteArray(m_kAccountCloud);

            // 저장
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // The builder has no fields set, so the commit sends new data with an empty metadata
            // update.
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            
            // 수행
            ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(metaData, updatedMetadata, bytesToSave, OnGameSave);

        }
        else
        {
            Debug.LogError("Error opening Saved Game" + status);
            isProcessing = false;
        }

    }

    // 클라우드 파일에서 파일을 연 후 호출됩니다.
    void OnFileOpenToLoad(SavedGameRequestStatus status, ISavedGameMetadata metaData)
    {
        // On success the binary contents are read and passed to OnGameLoad; on failure
        // isProcessing is cleared here so the waiting coroutine can finish.
        if (status == SavedGameRequestStatus.Success)
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(metaData, OnGameLoad);
        }
        else
        {
            Debug.LogError("Error opening Saved Game" + status);
            isProcessing = false;
        }
    }
    /// <summary>
    /// Clears isProcessing whether the read succeeded or not, which releases LoadFromCloudRoutin.
    /// </summary>
    void OnGameLoad(SavedGameRequestStatus status, byte[] bytes)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            ProcessCloudData(bytes);
        }
        else
        {
            Debug.LogError("Error Saving" + status);
        }
        isProcessing = false;
    }
    /// <summary>
    /// Ends a cloud save by clearing isProcessing, whatever the status.
    /// </summary>
    void OnGameSave(SavedGameRequestStatus status, ISavedGameMetadata metaData)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            
        }
        else
        {
            Debug.LogError("Error Saving" + status);
        }
        isProcessing = false;
    }
    #endregion save_loadgamedata 

    #region string to byte, byte to string
    // 문자열(string)을 바이너리(Byte[])로 변환
    private byte[] StringToBytes(string stringToConvert)
    {
        // UTF-8 round trip with BytesToString.
        return System.Text.Encoding.UTF8.GetBytes(stringToConvert);
    }
    // 이진 -> 문자열 변환 
    private string BytesToString(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
    #endregion


    /// <summary>
    /// 계정 파일 바이트로 변환
    /// </summary>
    /// <param name="_account"></param>
    /// <returns></returns>
    public byte[] ClassToByteArray(DsAccount _account)
    {
        // BinaryFormatter image of the account in memory; any exception is logged and null is
        // returned.
        byte[] data = null;
        try
        {
#pragma warning disable 0219
            IFormatter bFormatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                // 계정 클래스
                bFormatter.Serialize(stream, _account);
                
                // 계정 바이트 배열로
                data = stream.ToArray();
            }
        }
        catch (Exception e) { Debug.LogError("FileToByteArray Exception e = " + e ); }
        return data;
    }

    /// <summary>
    /// 우편 파일 바이트로 변환
    /// </summary>
    /// <param name="_mail"></param>
    /// <returns></returns>
    public byte[] ClassToByteArray(Dictionary<int, DsMailABox> _mail)
    {
        // Same as the account overload, applied to the mail dictionary.
        byte[] data = null;
        try
        {
#pragma warning disable 0219
            IFormatter bFormatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                // 우편 클래스
                bFormatter.Serialize(stream, _mail);

                // 우편 바이트 배열로
                data = stream.ToArray();
            }
        }
        catch (Exception e) { Debug.LogError("FileToByteArray Exception e = " + e); }
        return data;
    }

    /// <summary>
    /// Inverse of ClassToByteArray. A null buffer or a bad payload throws inside the try, which
    /// logs the error and returns null.
    /// </summary>
    public DsAccount ByteArrayToClass(byte[] buffer)
    {
        try
        {
#pragma warning disable 0219
            IFormatter bFormatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                return (DsAccount)bFormatter.Deserialize(stream);
            }
        }
        catch (Exception e) { Debug.LogError("ByteArrayToFile Exception e = " + e); }
        return null;
    }
 

    /// <summary>
    /// Inverse of the mail overload of ClassToByteArray, returning null on any exception.
    /// </summary>
    public Dictionary<int, DsMailABox> ByteArrayToMailClass(byte[] buffer)
    {
        try
        {
#pragma warning disable 0219
            IFormatter bFormatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                return (Dictionary<int, DsMailABox>)bFormatter.Deserialize(stream);
            }
        }
        catch (Exception e) { Debug.LogError("ByteArrayToMailClass Exception e = " + e); }
        return null;
    }


    /// <summary>
    /// Deflate-compresses the input. ToArray is read only after the DeflateStream is disposed,
    /// because disposing writes the final compressed block; a MemoryStream still allows ToArray
    /// once closed.
    /// </summary>
    public byte[] BytesCompress2(byte[] compressByte)
    {
        byte[] compressByteData;

#pragma warning disable 0168
        using (MemoryStream stream = new MemoryStream())
        {
            using (Unity.IO.Compression.DeflateStream DS = new Unity.IO.Compression.DeflateStream(stream, Unity.IO.Compression.CompressionMode.Compress))
            {
                DS.Write(compressByte, 0, compressByte.Length);
            }

            compressByteData = stream.ToArray();


            Debug.LogError("Deflate 압축 알고리즘을 사용하여 압축한 문자열 바이트: compressedByte.Length = " + compressByteData.Length);
        }

        return compressByteData;
    }
    /// <summary>
    /// Same result as BytesCompress2 without the log; Close inside the using flushes the final
    /// block before ToArray.
    /// </summary>
    public byte[] BytesCompress(byte[] compressByte) 
    { 
        byte[] compressedByte = null;
        using (MemoryStream output = new MemoryStream())
        {
            using (Unity.IO.Compression.DeflateStream deflateStream = new Unity.IO.Compression.DeflateStream(output, Unity.IO.Compression.CompressionMode.Compress))
            {
                deflateStream.Write(compressByte, 0, compressByte.Length);
                deflateStream.Flush();
                deflateStream.Close();
            }
            compressedByte = output.ToArray();
        }

        
        return compressedByte;
    }

    /// <summary>
    /// Inflates into a new MemoryStream, reading in 32768-byte chunks until Read returns 0, then
    /// rewinds it so readers start at offset 0. The caller owns the returned stream, and leaveOpen
    /// true keeps the input stream from being closed by the DeflateStream.
    /// </summary>
    public System.IO.Stream BytesDeCompress(byte[] compressedBytes) 
    {
        MemoryStream input = new MemoryStream(compressedBytes);
        MemoryStream output = null;
        
        using (Unity.IO.Compression.DeflateStream deflateStream = new Unity.IO.Compression.DeflateStream(input, Unity.IO.Compression.CompressionMode.Decompress, true))
        {
            byte[] writeData = new byte[32768];
            output = new MemoryStream();
            while (true)
            {
                int size = deflateStream.Read(writeData, 0, writeData.Length);
                if (size > 0)
                {
                    output.Write(writeData, 0, size);
                }
                else
                {
                    break;
                }
            }
            output.Flush();
            output.Seek(0, SeekOrigin.Begin);

            deflateStream.Flush();
            deflateStream.Close();
        }
        
        return output;
    }

    /// <summary>
    /// Reverses the compression and serialization steps. The cast holds because BytesDeCompress
    /// returns a MemoryStream, and any exception is logged and turned into null.
    /// </summary>
    public DsAccount StreamToClass(byte[] buffer)
    {
        try
        {
#pragma warning disable 0219
            IFormatter bFormatter = new BinaryFormatter();
            using (MemoryStream stream = (MemoryStream)BytesDeCompress(buffer))
            {
                
                return (DsAccount)bFormatter.Deserialize(stream);
            }
        }
        catch (Exception e) { Debug.LogError("StreamToClass Exception e = " + e); }
        return null;
    }

    /// <summary>
    /// Mail counterpart of StreamToClass for a compressed BinaryFormatter dictionary.
    /// </summary>
    public Dictionary<int, DsMailABox> StreamToDsMailABox(byte[] buffer)
    {
        try
        {
#pragma warning disable 0219
            IFormatter bFormatter = new BinaryFormatter();
            using (MemoryStream stream = (MemoryStream)BytesDeCompress(buffer))
            {
                return (Dictionary<int, DsMailABox>)bFormatter.Deserialize(stream);
            }
        }
        catch (Exception e) { Debug.LogError("StreamToDsMailABox Exception e = " + e); }
        return null;
    }

    /// <summary>
    /// Coroutine that serializes m_kAccount, Deflate-compresses it and posts it as the file field
    /// "SaveData" named "Account.n3f", along with a "UserID" field.
    /// </summary>
    public IEnumerator SaveMailFileUpload()
    {
        byte[] bSaveData = LocalDBManager.instance.ClassToByteArray(LocalDBManager.instance.m_kAccount);

        Debug.LogError("압축 전의 문자열 바이트: bSaveData.Length = " + bSaveData.Length);
        
        string ID = LocalDBManager.instance.m_kAccount.GetID();

        WWWForm form = new WWWForm();
        {
            // 계정 데이터 압축하기
            byte[] comByteScript;
            using (MemoryStream output4 = new MemoryStream())
            {
                using (Unity.IO.Compression.DeflateStream dstream = new Unity.IO.Compression.DeflateStream(output4, Unity.IO.Compression.CompressionMode.Compress))
                {
                    dstream.Write(bSaveData, 0, bSaveData.Length);
                }
                comByteScript = output4.ToArray();

                Debug.LogError("Deflate 압축 알고리즘을 사용하여 압축한 문자열 바이트: compressedByte.Length = " + comByteScript.Length);
            }

            form.AddBinaryData("SaveData", comByteScript, "Account.n3f");
            form.AddField("UserID", ID);
        }

        // A WWW built with a form sends a POST request.
        WWW www = new WWW("http://save-server.example/Save.php", form);

        // Suspends the coroutine until the request finishes.
        yield return www;

        if (www.error == null)
        {
            UnityEngine.Debug.LogError("SaveMailFileUpload www.text = " + www.text);
        }
        else
        {
            UnityEngine.Debug.LogError("SaveMailFileUpload www.error = " + www.error);
        }
        // Hides the indicator whether the upload succeeded or failed.
        UI_Menu.HideIndicator();
    }
}
