/*
 * Runs the player's lobby through a singleton manager. Initialize either sets up the lobby, with
 * the current character spawned in front, or, for asynchronous PvP, goes straight to LoadMyLobby.
 * LoadMyLobby starts a coroutine chain on MainManager. The chain shows the loading screen, loads
 * the Blank scene bundle and waits on m_async. It then starts PvP, switches to the in-game flow or
 * enters a dungeon, according to the selected raid mode. Each Process call watches clicks:
 * releasing on a character that is not in front requests a character switch, and a press restarts
 * a 40-second idle timer that hides the lobby UI.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Sw = EZObjectPools.SwManagerUI;
using Cr = EZObjectPools.CircularMotion;
using Colorful;
using UnityEngine.Advertisements;

public class MyLobbyManager : ObteVex.IxbeTra
{
    private long       myLevel;                // 마이로비지 로딩시 레벨 중복으로 변경되는 현상 잡기 위해 사용.
    
    public GameObject m_MainCam;
    /// <summary>
    /// Index into UserManager's character list that QuickChangeCharacter selects when a switch is
    /// clicked.
    /// </summary>
    public int m_OtherPlayerIdx = 1;
    public bool        m_bChangeChar = false;   // 캐릭터가 바꼇는지에 대한 체크

    private static MyLobbyManager        m_Instance = null;
    /// <summary>
    /// Scene load operation that LoadScene polls; it is reset to null when the load finishes.
    /// </summary>
    public         AsyncOperation        m_async    = null;

    /// <summary>
    /// Time.time of the last press; SetActiveMenu measures the 40-second idle window from it.
    /// </summary>
    public float prevTouchedTime = 0.0f;
    /// <summary>
    /// True while the idle timeout has hidden the lobby UI, so the hide happens once.
    /// </summary>
    private bool m_bDisapr = false;

    public Dictionary<eGAMEMODE, GameModeOpenData> m_gModeOpenDataDic = new Dictionary<eGAMEMODE, GameModeOpenData>();
    public bool       m_bReload = false;

    // 친구 캐릭터 정보
    public CharacterLobbyInfo m_FriendInfo;

    [SerializeField]
    public HueSaturationValue m_HSV;

    public static MyLobbyManager instance
    {
        get
        {
            
            // The object cast tests the raw reference, while Unity's overloaded == also reports a
            // destroyed component as null, so a destroyed instance is rebuilt whenever MainManager
            // exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(MyLobbyManager).Name).AddComponent<MyLobbyManager>();
                }
                else
                {
                    // Without a MainManager the instance is created with new rather than added as
                    // a component to a GameObject.
                    m_Instance = new MyLobbyManager();
                }
            }
            return m_Instance;
        }
    }

    public override void Initialize()
    {
        // Clears the idle-hide flag so a fresh lobby starts with its menu counted as visible.
        m_bDisapr = false;
        // 로비 카메라는 씬의 메인 카메라이다. LoadCharacter처럼 게임 모드를 되돌리고 현재 캐릭터를 앞에 세우며,
        // 로비의 인벤토리가 읽는 아이템 능력치는 CreateHero처럼 한 번 만든다.
        if (m_MainCam == null && Camera.main != null)
            m_MainCam = Camera.main.gameObject;
        // 비동기 PvP로 가는 길(UI_PvpVS, 상대 뽑기 응답)이면 로비를 거쳐 Blank 씬을 불러 인게임으로 들어간다.
        if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.NONSYNC_PVP)
        {
            // This path skips the lobby setup below, so no lobby character is spawned and no D-pad
            // component is added.
            LoadMyLobby();
            return;
        }
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.LOBBY);
        SetChangeCurCharacter();
        PlayerInfo kInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        // 옵션의 로그아웃이 영웅의 D패드 이동을 끊으므로 로비의 영웅도 CreateHero처럼 그것을 가진다.
        PlayerManager.instance.m_DpadMovePlayer = kInfo.playerObj.AddComponent<DPadMovePlayer>();
        // Ability stats are built only when absent, so re-entering keeps an existing ItemStatus;
        // the slot's party-affect entries are cleared first.
        if (kInfo.m_ItemStatus == null)
        {
            PlayerManager.instance.GetPartyMemberAbilities().ClearDicPartyAffects(PlayerManager.MYPLAYER_INDEX);
            kInfo.m_ItemStatus = new ItemStatus(kInfo.curEquipItems.m_dicItems, PlayerManager.MYPLAYER_INDEX);
        }
    }
    public override void Process()
    {
        // Runs every frame; ChangeCurrentCharacter checks the MyLobby state itself, while the idle
        // timer is gated here.
        ChangeCurrentCharacter();
        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
        {
            SetActiveMenu();
        }
    }

    public override void Destroy()
    {
    }

    public void LoadMyLobby()
    {
        // Unity runs a started coroutine up to its first yield before StartCoroutine returns, so
        // the loading screen and the Blank bundle load begin before the lines below.
        MainManager.instance.StartCoroutine(StartLoadBlank());


        NpcManager.instance.m_bLoadNpcPrefab = true;
        SpawnDataManager.instance.HeroSpawnerDataList.Clear();

        // 층 정보는 1이 제일 낮은 층이다.
        if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor== 0)
            PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor = 1;

        // Only with no raid mode is the next stage set from the floor: a modified floor of 3 gives
        // m_NextStageIndex 10003.
        if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.NONE)
        {
            int idx = InGameManager.instance.GetModefiedCurrentFloor();
            MapManager.instance.m_NextStageIndex = 10000 + idx;

            // The previous theme is seeded only while it is still 0; the current theme is always
            // overwritten from the last played map.
            if (InGameManager.instance.m_PreThemeIdx == 0)
                InGameManager.instance.m_PreThemeIdx = MapManager.instance.LastPlayMapData.ThemeIndex;
            InGameManager.instance.m_CurTheme = MapManager.instance.LastPlayMapData.ThemeIndex;
        }        
    }

    public void LoadGameModeOpenData()
    {
    }

    public void SetReload(bool sw)
    {
        m_bReload = sw;
    }
    
    // 로비로 들어올 경우 사용됨, 현재 캐릭터가 강제로 변경되게 만든다.
    public void SetChangeCurCharacter()
    {
        // 캐릭터가 변경 되도록한다.
        if (PlayerManager.instance.m_PlayerInfo.Count > 1 && PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType != UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo.jobType)
        {
            // With at least two entries and differing job types, the old entry is inserted at
            // position 1 and the playing character's info at position 0.
            PlayerManager.instance.InsertPlayerInfo(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX], 1, 0);
            PlayerManager.instance.InsertPlayerInfo(UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo, 0, 0);
        }

        PlayerInfo lobbyPlayer = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        // A new object is built on every call with the IN_GAME create type, and marking it front
        // keeps the click handler from treating it as a switch target.
        lobbyPlayer.playerObj     = CharacterFactory.CreateCharacter(UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo, SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        lobbyPlayer.playerCharBase = lobbyPlayer.playerObj.GetComponent<CharacterBase>();
        lobbyPlayer.playerCharBase.m_bFront = true;

        lobbyPlayer.playerObj.transform.position = new Vector3(0f, 0f, 0.9f);
        lobbyPlayer.playerObj.SetActive(true);
    }

    public IEnumerator StartLoadBlank()
    {
        // Waits for LoadScene as a nested coroutine, also started on MainManager.
        yield return MainManager.instance.StartCoroutine(LoadScene());
    }

    private IEnumerator StartLoadMyLobby()
    {
        yield return true;
    }

    private IEnumerator LoadScene()
    {
        //우선 로딩화면은 해놓고...
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Loading) == null)
        {
            InGameManager.instance.m_Loading = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Loading) as UI_Loading;
            InGameManager.instance.m_Loading.Initialize();
            InGameManager.instance.m_Loading.LoadingSetGameObjectInit();
        }        

        // The bundle loads with the current game mode, which Initialize's async PvP path leaves
        // unchanged.
        yield return StartCoroutine(AssetBundleManager.instance.LoadLevelSceneAssetbundle("Blank", SceneManager.instance.GetCurGameMode()));
     

        // Polls once per frame until the operation reports done; m_async must already be set here
        // because it is read without a null check.
        while (m_async.isDone == false)
        {
            yield return true;
        }

        if (m_async.isDone == true)
        {
            // Yielding the unload waits for unused assets to be freed before the next mode starts.
            yield return Resources.UnloadUnusedAssets();

            if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP)
            {
                // Only the client whose name matches the first party member sends the multiplayer
                // start, so other members do not send it.
                if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName == RaidManager.instance.m_PartyMemberList[0].rMemInfo.strName)
                {
                    NetworkManager.instance.networkSender.SendStartMulti();
                }
            }
            else if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.NONSYNC_PVP)
            {
                LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
            }
            else
            {
                InGameItemManager.instance.EnterDungeon();
            }
        }
        m_async = null;
    }
    
    /// <summary>
    /// Resets the game mode and spawns the front character as Initialize does, then waits 0.1 s.
    /// </summary>
    private IEnumerator LoadCharacter(UI_Loading loading)
    {
        // 게임모드가 바뀐 상황이 어디선가 넘어와서 초기 설정된다.(겜모드의 변경으로 인해 로비로 넘어갈때 문제가 발생한다.)
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);

        SetChangeCurCharacter();

        yield return new WaitForSeconds(0.1f);
    }

    private IEnumerator LoadAllCharacter(UI_Loading loading)
    {
        // 최초 공장화
        for (int i = 0; i < UserManager.instance.m_CharacterInfos.Count; i++)
        {
            // Each owned character gets an object built with the LOBBY create type, left inactive
            // and not in front, so the click handler treats any of them as a switch target.
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj = CharacterFactory.CreateCharacter(UserManager.instance.m_CharacterInfos[i].playerInfo, SceneManager.eMAP_CREATE_TYPE.LOBBY);
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerCharBase = UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj.GetComponent<CharacterBase>();
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerObj.SetActive(false);
            UserManager.instance.m_CharacterInfos[i].playerInfo.playerCharBase.m_bFront = false;
        }

        yield return new WaitForSeconds(0.1f);
    }

    private void ChangeCurrentCharacter()
    {
        if (SceneManager.instance.GetCurSceneState() != SceneManager.eSCENE_STATE.MyLobby)
            return;
        
        // Acts on button release, and only when a main camera exists to cast from.
        if (Input.GetMouseButtonUp(0) && Camera.main != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // RaycastAll returns every collider on the ray, not only the nearest, so a front
            // character does not block one behind it; each non-front hit calls
            // QuickChangeCharacter.
            RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction);
            foreach (RaycastHit hit in hits)
            {
                var character = hit.transform.GetComponent<CharacterBase>();
                if (character != null && !character.m_bFront)
                {
                    QuickChangeCharacter();
                }
            }
        }
    }
    // 캐릭터 전환
    private void QuickChangeCharacter()
    {
        // Writes go through the singleton, so the flag and m_OtherPlayerIdx used are those of
        // instance.
        instance.m_bChangeChar = true;

        // 서버에 보내는 캐릭터 인덱스를 증가 시켜 주어 m_CurPlayingCharIdx 값이 바꾸게끔 한다.
        // 이중 전환이 일어나지 않도록 한다.
        UserManager.instance.SetCharacterIndex(UserManager.instance.m_CharacterInfos[instance.m_OtherPlayerIdx].UniqueIndex);
        // SelectIdx 가 캐릭터 변경했기에 ++ 됨
        NetworkManager.instance.networkSender.SendSelectCharacterReq(UserManager.instance.m_CharacterInfos[instance.m_OtherPlayerIdx].UniqueIndex);
    }

   
	private void SetActiveMenu()
    {
        // A press anywhere records the time, shows the lobby UI and clears the hidden flag.
        if (Input.GetMouseButtonDown(0))
        {
            prevTouchedTime = Time.time;

            // Process calls this only in the MyLobby state, and the direct cast expects a
            // UI_MyLobby; the null check covers only a missing scene.
            UI_MyLobby uiMyLobby = (UI_MyLobby)SceneManager.instance.GetCurrentScene();
            if (uiMyLobby != null)
            {
                uiMyLobby.SetActiveLobby(true);
            }
            m_bDisapr = false;
        }
        
        //40초간 반응 없으면 사라지기.
        if (Time.time - prevTouchedTime > 40.0f && !m_bDisapr)
        {
            // A press at t = 10 hides the UI on the first frame after t = 50, and m_bDisapr keeps
            // the hide from repeating each frame.
            UI_MyLobby uiMyLobby = (UI_MyLobby)SceneManager.instance.GetCurrentScene();
            if (uiMyLobby != null)
            {
                uiMyLobby.SetActiveLobby(false);
            }
            m_bDisapr = true;
        }
    }

    /// <summary>
    /// Pairs a game mode with the level at which it opens; m_gModeOpenDataDic holds these keyed by
    /// mode.
    /// </summary>
    public class GameModeOpenData
    {
        public eGAMEMODE mode_Type;
        public uint      open_Level;
    }
}
