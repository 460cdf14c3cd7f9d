/*
 * Loads a map's spawn points from a binary asset into lists for heroes and NPCs, plus a table of
 * waypoint positions keyed by spawner group. Initialize must run first because it creates the
 * collections. InitSpawnData then empties them, and SpawnDataLoad appends to them, so loading
 * without clearing adds to earlier records. The asset holds a version and the hero records, then,
 * when NPCs are requested, the NPC records; positions, angles and scales are stored as strings
 * parsed as floats. The lookup methods scan the NPC list and return -1 when no spawner ID matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class SpawnDataManager : ObteVex.IxbeTra
{
    private List<HeroSpawnerData> m_HeroSpawnerDataList;            //! 히어로 스폰데이터.
    private List<NpcSpawnerData> m_NpcSpawnerDataList;              //! 몬스터 스폰데이터.
    private List<NpcSpawnerData> m_HeroNpcSpawnerDataList;          //! 히어로+몬스터 스폰데이터.

    private static SpawnDataManager m_Instance = null;

    /// <summary>
    /// Starting value exposed through EventTriggerIndex; nothing in this class changes it.
    /// </summary>
    private int m_nEventTriggerIndex = 10001;
    /// <summary>
    /// Keyed by spawner group below 100, holding the position of the first NPC record seen for that
    /// group.
    /// </summary>
    public Dictionary<int, Vector3> m_WayPointsDic;

    public int m_WayPointIdx;

    public static SpawnDataManager instance
    {
        get
        {
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(SpawnDataManager).Name).AddComponent<SpawnDataManager>();
                else
                    m_Instance = new SpawnDataManager();
            }

            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_HeroSpawnerDataList = new List<HeroSpawnerData>();
        m_NpcSpawnerDataList = new List<NpcSpawnerData>();
        m_HeroNpcSpawnerDataList = new List<NpcSpawnerData>();
        m_WayPointsDic = new Dictionary<int, Vector3>();
    }

    public void InitSpawnData()
    {
        // Resets the waypoint index to 1 and empties the collections before a new map is loaded.
        m_WayPointIdx = 1;

        m_HeroSpawnerDataList.Clear();
        m_NpcSpawnerDataList.Clear();
        m_HeroNpcSpawnerDataList.Clear();
        m_WayPointsDic.Clear();
    }

    public override void Destroy()
    {
        if (m_HeroSpawnerDataList != null)  m_HeroSpawnerDataList.Clear();
        if (m_NpcSpawnerDataList != null) m_NpcSpawnerDataList.Clear();

        base.Destroy();
    }

    //! 스폰데이터 로드 하기.
    public void SpawnDataLoad(string p_strSpawnName, bool bHeroLoad)
    {
        // The result only ends this method early; nothing else follows.
        if (!MapBinDataLoad(p_strSpawnName, bHeroLoad))
            return;
    }

    //! 맵 바이너리 스폰데이터 읽기. 
    private bool MapBinDataLoad(string p_strSpawnName, bool bHeroLoad)
    {
        BinaryReader br = null;

        //! 파일을 읽어서 Stream으로 만든다.
        TextAsset ta = AssetBundleManager.instance.Tmp_GetObjectInAssetbundle("Data/MapToolFileBinFile/" + p_strSpawnName) as TextAsset;

        // If the bundle lookup returns nothing or a non-TextAsset, ta is null and reading its
        // bytes throws NullReferenceException.
        Stream stream = new MemoryStream(ta.bytes);
        br = new BinaryReader(stream);

        // The version is read to move past the header so that the hero record count follows.
        int Version = br.ReadInt32();            // Header - Version Check 
        int RecordCount = br.ReadInt32();        //! HeroSpawner Data Record 수.

        HeroSpawnerData HeroData = null;

        // Each hero record is two Int32 values followed by nine length-prefixed strings, three
        // each for position, Euler angles and scale; parsing them with the invariant culture keeps
        // a dot as the decimal separator on any device locale, so "1.5" reads the same everywhere.
        for (int i = 0; i < RecordCount; i++)
        {
            HeroData = new HeroSpawnerData();
            //! Hero 스래머 ID.
            HeroData.m_nHeroSpawnerID = br.ReadInt32();
            //! Hero Spawner Group.
            HeroData.m_nHeroSpawnerGroup = br.ReadInt32();
            //! 스폰 Position 세팅.
            HeroData.m_v3Position = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                 float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                  float.Parse(br.ReadString(), CultureInfo.InvariantCulture));
            //! 스폰 Angle 세팅.
            HeroData.m_v3EulerAngles = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                     float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                      float.Parse(br.ReadString(), CultureInfo.InvariantCulture));
            //! 스폰 Scale 세팅.
            HeroData.m_v3LocalScale = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                    float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                     float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

            //! HeroSpawnDataList 추가 하기.
            m_HeroSpawnerDataList.Add(HeroData);
        }

        //! MatchMakingInDungeon 인경우 Hero의 Spawn Data만 가지고 온다.
        if (!bHeroLoad)
        {
            // The NPC section is read only when bHeroLoad is false; with true, the NPC list and
            // waypoints keep whatever they held before.
            RecordCount = br.ReadInt32();            //! NpcSpawner Data Record 수.

            NpcSpawnerData NpcData = null;
            // Each NPC record is five Int32 values (spawner ID, group, NPC code, activity radius,
            // AI group ID) followed by the same nine float strings as a hero record.
            for (int i = 0; i < RecordCount; i++)
            {
                NpcData = new NpcSpawnerData();
                //! Npc 스래머 ID.
                NpcData.m_nSpawnerID = br.ReadInt32();
                //! Npc Spawner Group.
                NpcData.m_nNpcSpawnerGroup = br.ReadInt32();
                //! NPC ID.
                NpcData.m_nNpcCode = br.ReadInt32();

                // NPC codes from 10000 up to 19999 are raised by 20 per floor above the first; for
                // example code 10005 on floor 3 becomes 10005 + (3 - 1) * 20 = 10045, and floor 1
                // leaves it unchanged.
                if (NpcData.m_nNpcCode >= 10000 && NpcData.m_nNpcCode < 20000)
                {
                    // 던전인경우는 몬스터 레벨을 올려줌.
                    NpcData.m_nNpcCode += (InGameManager.instance.GetModefiedCurrentFloor() - 1) * 20;
                }

                //! FreeActivity Radius
                NpcData.m_nFreeActivityRadius_cm = br.ReadInt32();
                //! AI Group ID
                NpcData.m_nAIGroupID = br.ReadInt32();

                //! 스폰 Position 세팅.
                NpcData.m_v3Position = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                     float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                      float.Parse(br.ReadString(), CultureInfo.InvariantCulture));
                //! 스폰 Angle 세팅.
                NpcData.m_v3EulerAngles = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                         float.Parse(br.ReadString(), CultureInfo.InvariantCulture));
                //! 스폰 Scale 세팅.
                NpcData.m_v3LocalScale = new Vector3(float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                       float.Parse(br.ReadString(), CultureInfo.InvariantCulture),
                                                        float.Parse(br.ReadString(), CultureInfo.InvariantCulture));

                // Records in groups 200 to 999 are read but not stored in the NPC list; groups
                // below 200 or from 1000 up are kept.
                if (NpcData.m_nNpcSpawnerGroup < 200 || NpcData.m_nNpcSpawnerGroup >= 1000)
                {
                    m_NpcSpawnerDataList.Add(NpcData);
                }

                // Only groups below 100 become waypoints, and only the first record per group is
                // kept, since later duplicates fail the ContainsKey test.
                if (!m_WayPointsDic.ContainsKey(NpcData.m_nNpcSpawnerGroup) && NpcData.m_nNpcSpawnerGroup < 100)
                {
                    m_WayPointsDic.Add(NpcData.m_nNpcSpawnerGroup, NpcData.m_v3Position);
                }

                // Reset for every record, leaving the index at 1 after loading.
                m_WayPointIdx = 1;
            }
        }

        // Closing the reader also closes the MemoryStream it wraps.
        br.Close();
        stream.Close();
        ta = null;

        // Every path that reaches here returns true; a malformed file fails by exception rather
        // than by returning false.
        return true;
    }

    //! 히어로 스폰 데이터 리스트.
    public List<HeroSpawnerData> HeroSpawnerDataList { get { return m_HeroSpawnerDataList; } }
    //! NPC 스폰 데이터 리스트.
    public List<NpcSpawnerData> NpcSpawnerDataList { get { return m_NpcSpawnerDataList; } }
    //! HeroNpc 스폰 데이터 리스트.
    public List<NpcSpawnerData> HeroNpcSpawnerDataList { get { return m_HeroNpcSpawnerDataList; } }

    /// <summary>
    /// Linear scan returning the position of the first NPC record with this spawner ID, or -1 if
    /// none; the index stays valid only until the list is cleared or reloaded.
    /// </summary>
    public int GetNpcSpawnerDataListIndexByID(int id)
    {
        for (int i = 0; i < m_NpcSpawnerDataList.Count; ++i)
        {
            int spawnerId = m_NpcSpawnerDataList[i].m_nSpawnerID;

            if (id == spawnerId)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same scan, but returns the matching record's spawner group, or -1 when no ID matches.
    /// </summary>
    public int GetSpawnGroupIdBySpawnerID(int spawnerID)
    {
        for (int i = 0; i < m_NpcSpawnerDataList.Count; ++i)
        {
            int spawnerId = m_NpcSpawnerDataList[i].m_nSpawnerID;

            if (spawnerID == spawnerId)
            {
                return m_NpcSpawnerDataList[i].m_nNpcSpawnerGroup;
            }
        }

        return -1;
    }

    public int EventTriggerIndex
    {
        get { return m_nEventTriggerIndex; }
        set { m_nEventTriggerIndex = value; }
    }
}
