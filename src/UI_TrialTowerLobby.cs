/*
 * Builds the trial tower floor-selection lobby. Awake creates one list entry per tower map from a
 * hidden sample entry, then picks and centres the entry for the floor after m_LastFloor and shows
 * that floor's reward. It also loads the current mode's mini-shop buff flags into the buff
 * toggles. Clicking an entry stores the chosen stage in TrialDungeonManager, enables or disables
 * the enter button by comparing that stage with the next floor's stage, and starts a one-second
 * spin of the background circles and chains, which Update runs and then stops. Toggling a buff
 * writes its flag into the character's mini-shop data and updates the description label. The enter
 * button saves those flags for the mode and then sends the entry request for whatever stage index
 * is stored at that moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class UI_TrialTowerLobby : BaseScene
{
    /// <summary>
    /// Seconds the decoration spin lasts after an entry is clicked; Update counts movingTime down
    /// from this value and resets it to this value when the spin ends.
    /// </summary>
    private const int OBJECT_MOVING_TIME = 1;
    /// <summary>
    /// Base added to a floor number to get its stage index, and subtracted to get the floor back:
    /// floor 3 is stage 36003, and stage 36003 gives floor 3.
    /// </summary>
    private const int STARTING_MAP_INDEX = 36000;
    /// <summary>
    /// Lowest value m_SelFloor may hold; ClickContent clamps to it when a stage index is at or
    /// below the base.
    /// </summary>
    private const int STARTING_FLOOR = 1;
    StringBuilder sb = new StringBuilder();

    UIButton btStart;
    UILabel lbItemInfo;

    /// <summary>
    /// Eight decoration transforms; Update turns indices 0, 3, 4 and 7 one way and indices 1, 2, 5
    /// and 6 the other way, all by the same angle.
    /// </summary>
    Transform[] m_CircleTF;
    UITexture[] m_ChainTF;
    UITextureMoving[] m_ChainMoving;

    /// <summary>
    /// Set by ClickContent and cleared by Update when movingTime runs out; it gates the whole spin.
    /// </summary>
    bool bMoveStart = false;
    float movingTime = 0;
    /// <summary>
    /// Accumulated z angle in degrees; it is never reset, so each new spin continues from where the
    /// last one stopped.
    /// </summary>
    float m_TROutLTAngle = 0;
    float m_ChainMove = 0;

    void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_GP);

        btStart = transform.Find("UI_Right/UI_Buttons/Bt_Enter").GetComponent<UIButton>();
        EventDelegate.Set(btStart.onClick, () =>
        {
            ClickStart();
        });

        GameObject goContentSample = transform.Find("UI_Left/UI_OriginalContent").gameObject;
        goContentSample.SetActive(false);
        // The floor after m_LastFloor, which the lobby treats as the next one to play; with
        // m_LastFloor 0 it is 1.
        int nLastFloor = TrialDungeonManager.instance.m_LastFloor + 1;

        UILabel lbCurFloor = transform.Find("UI_Right/UI_Floor/Label").GetComponent<UILabel>();
        lbCurFloor.text = string.Format("시련의 탑 {0}층", nLastFloor);
        UISlider slExp = transform.Find("UI_Right/UI_Exp/Sl_Exp").GetComponent<UISlider>();
        UILabel lbExp = transform.Find("UI_Right/UI_Exp/Lb_Value").GetComponent<UILabel>();
        lbItemInfo = transform.Find("UI_Right/UI_Buff/Lb_ItemInfo").GetComponent<UILabel>();

        CharacterLobbyInfo charInfo = UserManager.instance.m_CurPlayingCharInfo;
        string strMode = charInfo.gModeName[3];
        charInfo.LoadMiniShopBoughtData(strMode); // 끝나고 항상 저장!

        List<GameObject> listChild = new List<GameObject>();
        List<MapData> tData = TrialDungeonManager.instance.GetTrialTowerMapdatas(CDataManager.MapDatas);

        UITable grid = transform.Find("UI_Left/UI_Table/ScrollView/Table").GetComponent<UITable>();

        // Entries are made in map order, so entry i is floor i + 1 and tData[i] is its map.
        for (int i = 0; i < tData.Count; i++)
        {
            UI_TrialTowerContent floorContent = GameObject.Instantiate(goContentSample).AddComponent<UI_TrialTowerContent>();
            floorContent.transform.parent = grid.transform;
            floorContent.transform.localScale = Vector3.one;

            // These per-iteration copies are needed because a C# for-loop variable is shared by
            // all iterations, so a lambda capturing i would read its final value.
            int nFloor = i + 1;
            int nContentIndex = i;
            // Init receives the floor number, whether it equals the next floor, and whether it
            // lies below the next floor.
            floorContent.Init(nFloor, nLastFloor == nFloor, nFloor < nLastFloor, () =>
            {
                ClickContent(tData[nContentIndex]);
            });

            floorContent.gameObject.SetActive(true);

            listChild.Add(floorContent.gameObject);

        }

        // Worked cases: m_LastFloor 0 gives nLastFloor 1 and index 0; m_LastFloor 40 with 30 maps
        // gives index 29. tData must hold at least one map, since an empty list would leave the
        // index at -1.
        int nSelectIdx = nLastFloor - 1;
        if (nLastFloor <= 0)
        {
            nSelectIdx = 0;
        }
        else if (nSelectIdx >= tData.Count)
        {
            nSelectIdx = tData.Count - 1;
        }

        // The reward is only set here for the initial entry; ClickContent refreshes it for every
        // later click.
        SetReward(tData[nSelectIdx].StageIndex);

        // 이전 층(없을 경우 1층)을 선택한 상태로 한다.
        TrialDungeonManager.instance.curTrialDungeonIdx = STARTING_MAP_INDEX + TrialDungeonManager.instance.m_LastFloor + 1;
        // m_SelFloor is copied from m_PlayableFloor rather than derived from nSelectIdx;
        // ClickContent later overwrites it with the clicked floor.
        TrialDungeonManager.instance.m_SelFloor = TrialDungeonManager.instance.m_PlayableFloor;



        // Buff slots are filled from the first map only, and the toggle handlers below also pass
        // tData[0], so every floor shows the same buff prices and descriptions.
        SetMiniShopBuff(tData[0]);

        for (int i = 0; i < (int)CharacterLobbyInfo.eMINISHOP.MAX; i++)
        {
            UIToggle tgBuffItem = transform.Find("UI_Right/UI_Buff/Slot" + i + "/Tg_Slot").GetComponent<UIToggle>();
            int nIndex = i;

            // Each toggle starts from the saved flag; the value is assigned before the handler is
            // added, so this assignment cannot reach ChangeBuffItemInfo through that handler.
            tgBuffItem.value = charInfo.mShopInfos[strMode].bMiniShopBuy[i];

            EventDelegate.Add(tgBuffItem.onChange, () =>
            {
                ChangeBuffItemInfo(tData[0], nIndex, lbItemInfo, tgBuffItem, tgBuffItem.value);
            });// 이벤트
        }

        m_CircleTF = new Transform[8];
        m_CircleTF[0] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle0");
        m_CircleTF[1] = transform.FindChild("UI_Left/UI_BackGround/Sp_DC0");
        m_CircleTF[2] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle1");
        m_CircleTF[3] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle2");
        m_CircleTF[4] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle3");
        m_CircleTF[5] = transform.FindChild("UI_Left/UI_BackGround/Sp_DC3");
        m_CircleTF[6] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle4");
        m_CircleTF[7] = transform.FindChild("UI_Left/UI_BackGround/Sp_DC4");

        m_ChainTF = new UITexture[4];
        m_ChainMoving = new UITextureMoving[4];

        m_ChainTF[0] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain0").GetComponent<UITexture>();
        m_ChainTF[1] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain1").GetComponent<UITexture>();
        m_ChainTF[2] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain2").GetComponent<UITexture>();
        m_ChainTF[3] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain3").GetComponent<UITexture>();

        m_ChainMoving[0] = m_ChainTF[0].GetComponent<UITextureMoving>();
        m_ChainMoving[1] = m_ChainTF[1].GetComponent<UITextureMoving>();
        // Chains 1 and 3 get dir 1, while chains 0 and 2 keep whatever value their component
        // already holds.
        m_ChainMoving[1].dir = 1;
        m_ChainMoving[2] = m_ChainTF[2].GetComponent<UITextureMoving>();
        m_ChainMoving[3] = m_ChainTF[3].GetComponent<UITextureMoving>();
        m_ChainMoving[3].dir = 1;


        // 신규 마크 표시 제거.
        eGAMEMODE gameMode = eGAMEMODE.eTRIALDUNGEON;
        if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(gameMode))
            UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(gameMode, false);

        // Centers on the same entry whose reward is shown, kept within the list.
        StartCoroutine(SetCenter(grid.GetComponent<UICenterOnChild>(), listChild[nSelectIdx].transform));
    }// Awake()


    void Start()
    {
        // Start runs after every Awake, so the buff label always opens with the selection prompt,
        // even when some toggles start checked.
        lbItemInfo.text = "버프아이템을 선택해 주세요.";
    }// Start()


    void Update()
    {
        // The spin advances by fixed steps per frame, not by elapsed time: at 2 degrees per frame,
        // one second at 60 fps turns the circles about 120 degrees, while movingTime only decides
        // when the spin stops.
        if (bMoveStart == true)
        {
            if (movingTime > 0)
            {
                movingTime -= Time.deltaTime;

                m_TROutLTAngle += 2.0f;
                m_ChainMove += 1.0f;

                Vector3 ClockWiseRightAngles = new Vector3(0.0f, 0.0f, m_TROutLTAngle);
                Vector3 ReverseRightAngles = new Vector3(0.0f, 0.0f, -m_TROutLTAngle);

                // Setting eulerAngles replaces the whole world rotation with a pure z turn.
                m_CircleTF[0].eulerAngles = ClockWiseRightAngles;
                m_CircleTF[3].eulerAngles = ClockWiseRightAngles;
                m_CircleTF[4].eulerAngles = ClockWiseRightAngles;
                m_CircleTF[7].eulerAngles = ClockWiseRightAngles;

                m_CircleTF[1].eulerAngles = ReverseRightAngles;
                m_CircleTF[2].eulerAngles = ReverseRightAngles;
                m_CircleTF[5].eulerAngles = ReverseRightAngles;
                m_CircleTF[6].eulerAngles = ReverseRightAngles;
            }
            else
            {
                // The timer is reset here and again in ClickContent, so the next spin always gets
                // the full second.
                movingTime = OBJECT_MOVING_TIME;
                bMoveStart = false;

                // Stops the chain textures at the same moment the circles stop turning.
                SetUITextureMove(false);
            }
        }
    }// Update()


    IEnumerator SetCenter(UICenterOnChild centerOnChild, Transform trTarget)
    {
        // WaitForSeconds(0) still yields, so the centring runs on a later frame, after Awake has
        // finished adding the entries.
        yield return new WaitForSeconds(0);
        centerOnChild.CenterOn(trTarget);
    }// SetCenter(UICenterOnChild centerOnChild, Transform trTarget)


    /// <summary>
    /// The enter button is allowed only up to the next floor's stage: with m_LastFloor 4 the limit
    /// is 36005, so clicking stage 36007 disables the button and leaves curTrialDungeonIdx at its
    /// earlier value.
    /// </summary>
    void ClickContent(MapData mapData)
    {
        // 현재 넘긴 층이 클리어 가능 층보다 높으면...
        if (mapData.StageIndex > STARTING_MAP_INDEX + TrialDungeonManager.instance.m_LastFloor + 1)
        {
            // 입장 버튼을 비활성 시킨다.
            btStart.GetComponent<BoxCollider>().enabled = false;
            // The disabled look goes with the collider change above; the collider is what stops
            // NGUI from delivering clicks.
            btStart.state = UIButtonColor.State.Disabled;
        }
        else
        {
            // Only stages within the limit become the stage that ClickStart sends.
            TrialDungeonManager.instance.curTrialDungeonIdx = mapData.StageIndex;
            btStart.GetComponent<BoxCollider>().enabled = true;
            btStart.state = UIButtonColor.State.Normal;
        }
        // m_SelFloor updates even for a floor beyond the limit, so it can point past the stage
        // held in curTrialDungeonIdx; a stage of 36000 or below clamps to floor 1.
        TrialDungeonManager.instance.m_SelFloor = mapData.StageIndex - STARTING_MAP_INDEX;
        if (TrialDungeonManager.instance.m_SelFloor < STARTING_FLOOR)
            TrialDungeonManager.instance.m_SelFloor = STARTING_FLOOR;

        SetReward(mapData.StageIndex);

        bMoveStart = true;
        SetUITextureMove(true);

        // A click during a running spin restarts the one-second timer, which extends the spin.
        movingTime = OBJECT_MOVING_TIME;
    }// ClickContent(MapData mapData)


    void ClickStart()
    {
        Debug.Log("ClickTouchArea");

        // 모드별 추가한 미니샵 버프 정보 저장(장착한 버프들을 영구히 저장하지 않는다)
        CharacterLobbyInfo charInfo = UserManager.instance.m_CurPlayingCharInfo;
        string strMode = charInfo.gModeName[3];
        // The buff flags are saved before the request is sent, under the same gModeName[3] key
        // that Awake loaded with.
        charInfo.SaveMiniShopBoughtData(strMode);

        // Sends whatever curTrialDungeonIdx holds: either the next floor set in Awake or the last
        // allowed entry that was clicked.
        NetworkManager.instance.networkSender.SendEnterTrialDungeonReq(TrialDungeonManager.instance.curTrialDungeonIdx);
    }// ClickStart()


    void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
    }


    void ClickSkill()
    {
    }


    /// <summary>
    /// The lbItemInfo parameter shadows the field of the same name; the toggle handlers built in
    /// Awake pass that field and tData[0] as the map.
    /// </summary>
    void ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
    {
        // 정보 뿌려줌
        if (bCheck == true)
        {
            // The label is only shown here; this method never hides it.
            lbItemInfo.gameObject.SetActive(true);
        }

        CharacterLobbyInfo charInfo = UserManager.instance.m_CurPlayingCharInfo;
        string strMode = charInfo.gModeName[3];
        CharacterLobbyInfo.MiniShopInfo info = charInfo.mShopInfos[strMode];
        // The flag is stored before the label logic runs, so the scan below and IsAllBuffItemOff
        // both see the new state.
        info.bMiniShopBuy[nIndex] = bCheck;

        // 상태 체크 후 설명 바꾸기(중앙)

        if (bCheck == true)
        {
            // The three stat buffs take their description from the map data; the skill slot uses
            // fixed text and switches auto skill on.
            switch ((CharacterLobbyInfo.eMINISHOP)nIndex)
            {
                case CharacterLobbyInfo.eMINISHOP.ITEM_HP_UP:
                case CharacterLobbyInfo.eMINISHOP.ITEM_AP_UP:
                case CharacterLobbyInfo.eMINISHOP.ITEM_RECOVERY:
                    lbItemInfo.text = mData.GetMiniShopDescription(mData, nIndex);
                    break;
                case CharacterLobbyInfo.eMINISHOP.ITEM_SKILL:
                    lbItemInfo.text = "자동으로 스킬을 사용합니다.";
                    // A check sets auto skill here; unchecking the skill slot clears it below.
                    PlayerManager.instance.m_bAutoPlay_SKill = bCheck;
                    break;
                default:
                    break;
            }
        }//if (bCheck == true)
        else
        {
            if ((CharacterLobbyInfo.eMINISHOP)nIndex == CharacterLobbyInfo.eMINISHOP.ITEM_SKILL)
            {
                PlayerManager.instance.m_bAutoPlay_SKill = false;
            }
            // 하나라도 켜져있는 상태
            for (int i = 0; i < (int)CharacterLobbyInfo.eMINISHOP.MAX; i++)
            {
                // Shows the first slot still switched on, in index order: with slots 0 and 2 on,
                // unchecking 2 brings back slot 0's description. These descriptions come from
                // MapManager.LastPlayMapData rather than from mData.
                if (UserManager.instance.m_CurPlayingCharInfo.mShopInfos[charInfo.gModeName[3]].bMiniShopBuy[i])
                {
                    // Indices below ITEM_SKILL are the stat buff slots, which is the same range
                    // SetMiniShopBuff fills.
                    if (i < (int)CharacterLobbyInfo.eMINISHOP.ITEM_SKILL)
                    {
                        lbItemInfo.text = MapManager.instance.LastPlayMapData.GetMiniShopDescription(MapManager.instance.LastPlayMapData, i);
                    }
                    else
                    {
                        lbItemInfo.text = "자동으로 스킬을 사용합니다.";
                    }
                    // Returning here skips the all-off check, which only matters when no flag
                    // remains set.
                    return;
                }
            }
        }

        // Reached after a check, or after an uncheck that left nothing on; the prompt appears only
        // if the map data reports every buff off for the mode.
        if (mData.IsAllBuffItemOff(strMode))
        {
            lbItemInfo.text = "버프아이템을 선택해 주세요.";
        }
    }// ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)


    void SetMiniShopBuff(MapData mData)
    {
        UISprite spBuffIcon = null;
        UILabel lbBuffIconValue, lbBuffPrice;
        // Walks the slots before ITEM_SKILL and lets MapData fill each slot's icon and price label
        // by reference.
        for (int i = 0; i < (int)CharacterLobbyInfo.eMINISHOP.ITEM_SKILL; i++)
        {
            spBuffIcon = transform.Find("UI_Right/UI_Buff/Slot" + i + "/Sp_SkillIcon").GetComponent<UISprite>();
            lbBuffIconValue = transform.Find("UI_Right/UI_Buff/Slot" + i + "/Lb_GoldValue").GetComponent<UILabel>();

            mData.SetMiniShopBuff(mData, ref spBuffIcon, ref lbBuffIconValue, i);
        }

        // The skill slot's price label is looked up by the fixed path Slot3, so ITEM_SKILL has to
        // index the fourth slot for the toggle and its price to match.
        lbBuffPrice = transform.Find("UI_Right/UI_Buff/Slot3/Lb_GoldValue").GetComponent<UILabel>();
        mData.SetMiniShopBuff(mData, ref spBuffIcon, ref lbBuffPrice, (int)CharacterLobbyInfo.eMINISHOP.ITEM_SKILL);
    }// SetMiniShopBuff(MapData mData)


    void SetReward(int stageIdx)
    {
        // Only the first reward entry for the stage is used, and only its first atlas, sprite and
        // description.
        MapRewardInfoData rewardInfoData = CDataManager.dyStageIndexMapRewardInfoData[stageIdx][0];

        if (rewardInfoData != null)
        {
            UISprite spRewardIcon = transform.Find("UI_Right/UI_Reward/Sp_Icon").GetComponent<UISprite>();
            UILabel lbRewardValue = transform.Find("UI_Right/UI_Reward/Lb_Value").GetComponent<UILabel>();

            spRewardIcon.atlas = ResourceManager.instance.GetAtlas(rewardInfoData.strAtlasName[0]);
            spRewardIcon.spriteName = rewardInfoData.strSpriteName[0];
            lbRewardValue.text = rewardInfoData.strDescription[0];
            int MAX_HEIGHT = 65;
            // The icon is set to native size first, then scaled down with its aspect kept if it is
            // taller than 65: a 100×130 icon gets rate 0.5 and becomes 50×65, while shorter icons
            // keep their native size.
            spRewardIcon.MakePixelPerfect();
            if (MAX_HEIGHT < spRewardIcon.height)
            {
                float fRate = (float)MAX_HEIGHT / spRewardIcon.height;
                spRewardIcon.width = (int)(spRewardIcon.width * fRate);
                spRewardIcon.height = (int)(spRewardIcon.height * fRate);
            }
        }
    }// SetReward(int stageIdx)


    void ClickGoShop()
    {
        // Show is only called while the shop is hidden, so repeated clicks don't reopen it.
        if (InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }// ClickGoShop()


    #region 오브젝트 이동 연출
    void SetUITextureMove(bool bActive)
    {
        // Switches all four chain movers together; Update switches them off when the spin ends.
        for (int i = 0; i < m_ChainMoving.Length; i++)
        {
            m_ChainMoving[i].bStart = bActive;
        }
    }
    #endregion
}
