/*
 * Builds the pre-battle lobby for the stage held in MapManager's LastPlayMapData: title and stars,
 * buff-item toggles, recommended attack and defense with a three-icon difficulty gauge, a
 * grade-sorted reward list and the chapter clear-reward panel. Awake wires all of it once. The
 * buff toggles route through ChangeBuffItemInfo, which writes the selection into the current
 * mode's MiniShopInfo that LoadMiniShopBoughtData loaded. GetAttackText and GetDefenseText must
 * run before the gauge is set, because they fill m_AttkPer and m_DefPer. Starting play saves the
 * selection and sends the enter-dungeon request, and the chapter-reward reply updates the stored
 * count and redraws that panel.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_StageNewLobby : BaseScene
{
    // UI Object
    GameObject m_goOriginalContent;
    /// <summary>
    /// Reward entries now shown; CreateRewards destroys these and returns the new set.
    /// </summary>
    List<UI_StageLobby_RewardContent> m_contents;
    UITable m_table;
    /// <summary>
    /// One effect transform per buff slot, indexed like the toggles and like bMiniShopBuy.
    /// </summary>
    Transform[] m_FxBtn = new Transform[PlayerInfo.eMAX_MODE_BUFF_COUNT];
    UILabel lbItemInfo;

    /// <summary>
    /// Running sum of each filled slot's MiniShopPrice, added to by SetMiniShopBuff.
    /// </summary>
    uint m_buffItemTotalCost;
    PlayerInfo m_PlayerInfo;

    /// <summary>
    /// Percent gaps between the player's stats and the stage's optimal values; the text methods
    /// write them and Awake sums them for the difficulty gauge.
    /// </summary>
    float m_AttkPer;
    float m_DefPer;

    void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        // 스테이지 정보 셋팅
        UILabel lbTitle = transform.Find("UI_BackGround/Sp_TopBar/Lb_Title").GetComponent<UILabel>();
        int nIndex = MapManager.instance.LastPlayMapData.curStageIndex;
        // A current stage index of 0 is shown as 30, so stage name X in theme 2 reads "X 2-30".
        if (nIndex == 0)
        {
            nIndex = 30;
        }
        lbTitle.text = string.Format("{0} {1}-{2}", MapManager.instance.LastPlayMapData.StageName, MapManager.instance.LastPlayMapData.ThemeIndex, nIndex);

        // 버프아이템 설명 셋팅
        lbItemInfo = transform.Find("UI_MiniShop/Sp_MiniShopBar/Lb_BuffItemDescription").GetComponent<UILabel>();
        m_PlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        
        CharacterLobbyInfo _CurPlayingCharInfo = UserManager.instance.m_CurPlayingCharInfo;
        string curModeName = _CurPlayingCharInfo.gModeName[0];

        // The saved selection for the first mode name is loaded before the loop below reads
        // bMiniShopBuy from mShopInfos.
        _CurPlayingCharInfo.LoadMiniShopBoughtData(curModeName);

        // Fills each slot's icon and cost label and adds the prices to m_buffItemTotalCost.
        SetMiniShopBuff(MapManager.instance.LastPlayMapData);

        for (int i = 0; i < PlayerInfo.eMAX_MODE_BUFF_COUNT; ++i)
        {
            UIToggle tgBuffItem = transform.Find("UI_MiniShop/UI_BuffItem" + i + "/Tg_BuffItem").GetComponent<UIToggle>();

            m_FxBtn[i] = this.transform.FindChild("UI_MiniShop/UI_BuffItem" + i + "/Tg_BuffItem/UI_Activate/Sp_Check/FX_UI_Button");
            // A per-iteration copy, because the anonymous delegate would otherwise capture the
            // shared loop variable i and every toggle would report the final index.
            int buffIndex = i;

            //최초 토글 체크 값 세팅.
            tgBuffItem.value = _CurPlayingCharInfo.mShopInfos[curModeName].bMiniShopBuy[buffIndex];

            // Add appends to onChange; the toggle's value at the time of the change is passed on
            // as bCheck.
            EventDelegate.Add(tgBuffItem.onChange, delegate()
            {
                ChangeBuffItemInfo(buffIndex, lbItemInfo, tgBuffItem, tgBuffItem.value);
            });
            GameObject fx = tgBuffItem.transform.Find("UI_Activate/Sp_Check/FX_UI_Button").gameObject;
            // The effect mirrors the restored toggle state, the same way ChangeBuffItemInfo does
            // on later changes.
            if (tgBuffItem.value == true)
            {
                fx.gameObject.SetActive(true);
            }
            else
            {
                fx.gameObject.SetActive(false);
            }
        }

        UIButton btBag = transform.Find("UI_Buttons/Bt_Bag").GetComponent<UIButton>();
        // Set replaces any delegates already on the button, so each of these buttons ends up with
        // this one handler.
        EventDelegate.Set(btBag.onClick, delegate()
        {
            ClickInventory();
        });

        UIButton btSkill = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(btSkill.onClick, delegate()
        {
            ClickSkill();
        });

        UIButton btStart = transform.Find("UI_Buttons/Bt_Start").GetComponent<UIButton>();
        EventDelegate.Set(btStart.onClick, delegate()
        {
            ClickSinglePlayStart();
        });

        // AP 셋팅
        UILabel lbAP = transform.Find("UI_Buttons/Bt_Start/Sp_Ap/Lb_Value").GetComponent<UILabel>();


        // Auto skill starts off each time the lobby opens; checking the skill toggle in
        // ChangeBuffItemInfo turns it on.
        PlayerManager.instance.m_bAutoPlay_SKill = false;

        UILabel lbAttackValue = transform.Find("UI_Difficulty/Lb_rcAtk_Value").GetComponent<UILabel>();
        lbAttackValue.text = GetAttackText();
        UILabel lbDefenseVlaue = transform.Find("UI_Difficulty/Lb_rcDef_Value").GetComponent<UILabel>();
        lbDefenseVlaue.text = GetDefenseText();


        // Both text calls above must run first since they set these percents. Below -20 all three
        // foreground sprites show, above 20 only the third, otherwise the second and third. For
        // example, an attack gap of 10 and a defense gap of -35 sum to -25 and light all three.
        float per = m_AttkPer + m_DefPer;
        UISprite[] diffIcon = new UISprite[3];
        for (int i = 0; i < diffIcon.Length; ++i)
        {
            diffIcon[i] = transform.FindChild("UI_Difficulty/UI_Difficulty/UI_Diff" + i + "/Sp_Fore").GetComponent<UISprite>();
        }
        if (per < -20f)
        {
            diffIcon[0].gameObject.SetActive(true);
            diffIcon[1].gameObject.SetActive(true);
            diffIcon[2].gameObject.SetActive(true);
        }
        else if (per > 20f)
        {
            diffIcon[0].gameObject.SetActive(false);
            diffIcon[1].gameObject.SetActive(false);
            diffIcon[2].gameObject.SetActive(true);
        }
        else
        {
            diffIcon[0].gameObject.SetActive(false);
            diffIcon[1].gameObject.SetActive(true);
            diffIcon[2].gameObject.SetActive(true);
        }

        m_table = transform.Find("UI_Reward/UI_Table/ScrollView/Table").GetComponent<UITable>();
        m_goOriginalContent = transform.Find("UI_Reward/UI_Table/Bt_ContentOriginal").gameObject;
        m_goOriginalContent.SetActive(false);
        m_contents = new List<UI_StageLobby_RewardContent>();
        // Rewards come back sorted by grade and are laid out in that order.
        List<ItemData> items = GetRewards();
        m_contents = CreateRewards(m_contents, items, m_goOriginalContent, m_table);

        // 보상 점수 셋팅
        for(int i = 0; i < diffIcon.Length; ++i)
        {
            // All three star sprites start hidden; this loop reuses diffIcon.Length as its count
            // of three.
            transform.Find("UI_BackGround/Sp_Star" + i).gameObject.SetActive(false);
        }
        
        if( UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic.ContainsKey(MapManager.instance.LastPlayMapData.StageIndex) == true )
        {
            // Stars 0 up to rank minus 1 take the map's IsClear flag, so a rank of 2 on a cleared
            // map shows two stars and an uncleared map shows none.
            for (int i = 0; i < UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic[MapManager.instance.LastPlayMapData.StageIndex].rank; ++i)
            {                
                transform.Find("UI_BackGround/Sp_Star" + i).gameObject.SetActive( MapManager.instance.LastPlayMapData.IsClear );
            }

            Debug.Log("## Rank Point = " + UserManager.instance.m_CurPlayingCharInfo.StarRankPoint );
        }

        // Also called again from ReceiveFromServer after the reward reply.
        InitChapterReward();
    }

    void Start()
    {
        // Runs after Awake and sets the description label to the selection prompt.
        lbItemInfo.text = "버프아이템을 선택 해 주세요.";
    }

    void Update()
    {
        // Debug builds only: pressing X marks the run for auto-clear and enters the current stage
        // directly, without the mini-shop save done in ClickSinglePlayStart.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.X))
        {
            InGameManager.instance.m_bAutoClearSingleMode = true;
            NetworkManager.instance.networkSender.SendEnterDungeon(MapManager.instance.LastPlayMapData.StageIndex);
        }
    }

    #region --------- [ Server 응답 함수 ] ---------

    /// <summary>
    /// Handles the chapter-reward reply. It shows the gold gained with n0 thousands separators,
    /// then stores remain_chapter_count on the first ChapterCounts entry whose chapter_id matches
    /// the current theme, and redraws the panel from that updated count.
    /// </summary>
    public void ReceiveFromServer(ReceiveChapterRewardRepl message)
    {
        string strRewardText = string.Format("{0}골드를 획득했습니다.", message.wallet.value.ToString("n0"));
        PopupManager.instance.ShowPopupOneButton(strRewardText, CDataManager.m_LocalText["ok"], null, false);

        for (int i = 0; i < UserManager.instance.ChapterCounts.Count; i++)
        {
            if (UserManager.instance.ChapterCounts[i].chapter_id == MapManager.instance.LastPlayMapData.ThemeIndex)
            {
                UserManager.instance.ChapterCounts[i].count = message.remain_chapter_count;
                break;
            }
        }

        InitChapterReward();
    }

    #endregion

    #region --------- [ 보상 관련 함수 ] ---------

    /// <summary>
    /// 클릭시 보상 리스트
    /// </summary>
    List<ItemData> GetRewards()
    {
        // Builds items from the current stage's RewardStageData: Reward_Class1 for warriors and
        // Reward_Class2 for wizards; other job types get an empty list. In the wizard branch an
        // exception is logged, and the items generated before it are kept.
        PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        RewardStageData rewardData = new RewardStageData(MapManager.instance.LastPlayMapData.StageIndex);

        List<ItemData> output = new List<ItemData>();

        switch (pInfo.jobType)
        {
            case eCharacter.eWarrior:
                for (int i = 0; i < rewardData.Reward_Class1.Count; ++i)
                {
                    ItemData item = ItemManager.instance.GenerateItem(rewardData.Reward_Class1[i]);
                    output.Add(item);
                }
                break;
            case eCharacter.eWizard:
                try
                {
                    for (int i = 0; i < rewardData.Reward_Class2.Count; ++i)
                    {
                        ItemData item = ItemManager.instance.GenerateItem(rewardData.Reward_Class2[i]);
                        output.Add(item);
                    }
                }
                catch(System.Exception e)
                {
                    Debug.Log("UI_StageNewLobby.Err = " + e.ToString() );
                }
                
                break;
        }

        // Sorts output in place, so the return value need not be reassigned.
        GetSortItemByGrade(output);

        return output;
    }


    /// <summary>
    /// 드랍할 보상 생성하여 리스트로 보여줌.
    /// </summary>
    /// <param name="items">보상 아이템 리스트.</param>
    /// <param name="goOriginalContent">생성할 오브젝트.</param>
    /// <param name="table">배치할 테이블.</param>
    List<UI_StageLobby_RewardContent> CreateRewards(List<UI_StageLobby_RewardContent> prevContents, List<ItemData> items, GameObject goOriginalContent, UITable table)
    {
        // 이전 아이템 리스트 삭제
        for (int i = 0; i < prevContents.Count; ++i)
        {
            // DestroyImmediate removes old entries at once, so they are gone before Reposition
            // lays out the table; on the first call from Awake the list is empty.
            DestroyImmediate(prevContents[i].gameObject);
        }

        List<UI_StageLobby_RewardContent> output = new List<UI_StageLobby_RewardContent>();

        // 드롭 아이템 리스트 생성
        for (int i = 0; i < items.Count; ++i)
        {
            GameObject goItem = Instantiate(goOriginalContent);
            UI_StageLobby_RewardContent item = goItem.AddComponent<UI_StageLobby_RewardContent>();
            // The column slot passed to Init is the position modulo table.columns; with 4 columns
            // the sixth item (i = 5) gets 1.
            int nModedIndex = ( i % table.columns);
            item.Init(items[i], nModedIndex);
            // Parenting and then resetting the scale to one keeps the clone at the table's scale.
            item.transform.parent = table.transform;
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);

            output.Add(item);
        }

        // UITable에 다시 정렬
        table.Reposition();

        return output;
    }
    /// <summary>
    /// 아이템 리스트를 등급순으로 정렬.
    /// </summary>
    List<ItemData> GetSortItemByGrade(List<ItemData> content)
    {
        // Sorts in ascending order of Grade through CompareTo; List.Sort is not stable, so items
        // of equal grade may change their relative order.
        content.Sort((ItemData item1, ItemData item2) =>
        {
            return item1.Grade.CompareTo(item2.Grade);
        });
        return content;
    }

    #endregion

    #region --------- [ 버프 관련 함수 ] ---------
    void ChangeBuffItemInfo(int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
    {
        MapData mData = MapManager.instance.LastPlayMapData;

        if (bCheck == true)
        {
            lbItemInfo.gameObject.SetActive(true);
            m_FxBtn[nIndex].gameObject.SetActive(true);
        }
        else
        {
            m_FxBtn[nIndex].gameObject.SetActive(false);
        }


        CharacterLobbyInfo _CurPlayingCharInfo = UserManager.instance.m_CurPlayingCharInfo;
        string currentModeName = _CurPlayingCharInfo.gModeName[0];
        CharacterLobbyInfo.MiniShopInfo _MiniShopInfo = _CurPlayingCharInfo.mShopInfos[currentModeName];
        // The selection is written before the uncheck scan below, so that scan no longer sees the
        // slot just cleared.
        _MiniShopInfo.bMiniShopBuy[nIndex] = bCheck;

        GameObject fx = toggle.transform.Find("UI_Activate/Sp_Check/FX_UI_Button").gameObject; ;
        if (toggle.value == true)
        {
            fx.gameObject.SetActive(true);
        }
        else
        {
            fx.gameObject.SetActive(false);
        }

        if (bCheck == true)
        {
            // The slot index is cast to the item type, so slot order must match
            // eBUFF_MINISHOP_ITEM_TYPE.
            switch ((eBUFF_MINISHOP_ITEM_TYPE)nIndex)
            {
                case eBUFF_MINISHOP_ITEM_TYPE.eBuffAtk:
                case eBUFF_MINISHOP_ITEM_TYPE.eBuffHp:
                case eBUFF_MINISHOP_ITEM_TYPE.eBuffSpeed:
                    lbItemInfo.text = MapManager.instance.LastPlayMapData.GetMiniShopDescription(MapManager.instance.LastPlayMapData, nIndex);
                    break;
                case eBUFF_MINISHOP_ITEM_TYPE.eActiveSkill:
                    lbItemInfo.text = "자동으로 스킬을 사용합니다.";
                    Debug.Log( bCheck );
                    // A check sets auto skill here; unchecking the skill slot resets it to false
                    // below.
                    PlayerManager.instance.m_bAutoPlay_SKill = bCheck;
                    break;
            }
        }
        else
        {
            if ((eBUFF_MINISHOP_ITEM_TYPE)nIndex == eBUFF_MINISHOP_ITEM_TYPE.eActiveSkill)
            {
                PlayerManager.instance.m_bAutoPlay_SKill = false;
            }
            // After an uncheck, the label shows the first still-checked slot in index order and
            // returns; with none checked, the scan falls through to the check below.
            for (int i = 0; i < PlayerInfo.eMAX_MODE_BUFF_COUNT; ++i)
            {
                if (UserManager.instance.m_CurPlayingCharInfo.mShopInfos[_CurPlayingCharInfo.gModeName[0]].bMiniShopBuy[i] == true)
                {
                    switch ((eBUFF_MINISHOP_ITEM_TYPE)i)
                    {
                        case eBUFF_MINISHOP_ITEM_TYPE.eBuffAtk:
                        case eBUFF_MINISHOP_ITEM_TYPE.eBuffHp:
                        case eBUFF_MINISHOP_ITEM_TYPE.eBuffSpeed:
                            lbItemInfo.text = MapManager.instance.LastPlayMapData.GetMiniShopDescription(MapManager.instance.LastPlayMapData, i);
                            return;
                        case eBUFF_MINISHOP_ITEM_TYPE.eActiveSkill:
                            lbItemInfo.text = "자동으로 스킬을 사용합니다.";
                            return;
                    }
                }
            }   
        }

        // Reached after every check and after an uncheck that left nothing checked; if every buff
        // item is off for this mode, the prompt is shown again.
        if (MapManager.instance.LastPlayMapData.IsAllBuffItemOff(currentModeName))
        {
            lbItemInfo.text = "버프아이템을 선택해 주세요.";
        }
    }

    void SetMiniShopBuff(MapData mData )
    {         
        UISprite sprIcon = null;
        UILabel lbCost = null;

        // The loop fills slots 0 to eMAX_MODE_BUFF_COUNT minus 2. The eActiveSkill slot is then
        // filled by its enum value with only its cost label looked up, and the icon reference from
        // the loop's final pass is passed along.
        for (int i = 0; i < PlayerInfo.eMAX_MODE_BUFF_COUNT - 1; ++i)
        {
            sprIcon = transform.Find("UI_MiniShop/UI_BuffItem" + i + "/Sp_Icon").GetComponent<UISprite>();
            lbCost = transform.Find("UI_MiniShop/UI_BuffItem" + i + "/Lb_Cost").GetComponent<UILabel>();

            mData.SetMiniShopBuff(mData, ref sprIcon, ref lbCost, i);

            m_buffItemTotalCost += mData.MiniShopPrice[i];
        }

        lbCost = transform.Find("UI_MiniShop/UI_BuffItem" + (int)(eBUFF_MINISHOP_ITEM_TYPE.eActiveSkill) + "/Lb_Cost").GetComponent<UILabel>();
        mData.SetMiniShopBuff(mData, ref sprIcon, ref lbCost, (int)(eBUFF_MINISHOP_ITEM_TYPE.eActiveSkill));

        m_buffItemTotalCost += mData.MiniShopPrice[(int)(eBUFF_MINISHOP_ITEM_TYPE.eActiveSkill)];        
    }
    #endregion

    #region --------- [ 난이도 관련 함수 ] ---------
    string GetAttackText()
    {
        // Current attack is level attack plus item attack, truncated to int.
        int curAttack = (int)(m_PlayerInfo.playerCharBase.damageCalculationData.nLV_ATTACK + m_PlayerInfo.playerCharBase.damageCalculationData.fITEM_ATTACK);
        int optiAttack = (int)MapManager.instance.LastPlayMapData.OptimalAtt;

        int dif = curAttack - optiAttack;

        // A difference of zero or below takes the first colour tag and a minus sign, and anything
        // higher takes the second tag and a plus; the number printed is the absolute difference.
        string Color = (0 >= dif) ? "[008CFF]" : "[FF370A]";
        string sPlusSign = (0 >= dif) ? "-" : "+";

        // Example: attack 1200 against optimal 1000 gives dif 200, a percent of 20 and the text
        // 1,000 ([FF370A]+200[-]), where [-] closes the NGUI colour tag.
        m_AttkPer = dif / (float)optiAttack * 100f;

        return string.Format("{0} ({1}{2}{3}[-])", optiAttack.ToString("n0"), Color, sPlusSign, Mathf.Abs(dif).ToString("n0"));
    }

    string GetDefenseText()
    {
        // Total defense is compared against an optimal value of 0, using the same text format as
        // the attack line.
        int curDefense = (int)(m_PlayerInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE);
        int optiDefense = 0;
        
        int dif = curDefense - optiDefense;

        string Color = (0 >= curDefense - optiDefense) ? "[008CFF]" : "[FF370A]";
        string sPlusSign = (0 >= curDefense - optiDefense) ? "-" : "+";

        m_DefPer = dif / (float)optiDefense * 100f;

        return string.Format("{0} ({1}{2}{3}[-])", optiDefense.ToString("n0"), Color, sPlusSign, Mathf.Abs(dif).ToString("n0"));
    }
    #endregion
    #region --------- [ 버튼 관련 함수 ] ---------

    void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
    }

    void ClickSkill()
    {
    }

    void ClickSinglePlayStart()
    {
        CharacterLobbyInfo _CurPlayingCharInfo = UserManager.instance.m_CurPlayingCharInfo;
        string curModeName = _CurPlayingCharInfo.gModeName[0];

        // The toggle selection is saved for the mode before the enter request is sent.
        _CurPlayingCharInfo.SaveMiniShopBoughtData(curModeName);

        NetworkManager.instance.networkSender.SendEnterDungeon(MapManager.instance.LastPlayMapData.StageIndex);
    }

    void ClickGoShop()
    {
        // Opens the shop on the stat-item tab only when it is not already active.
        if (InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }

    #endregion

    #region --------- [ 챕터 보상 관련 ] ---------

    void InitChapterReward()
    {        
        UILabel lbChpaterTitle = transform.Find("UI_ClearReward/Lb_ChapterIdx").GetComponent<UILabel>();
        // The panel reads ThemeIndex as the chapter number, for example CHAPTER3.
        lbChpaterTitle.text = string.Format("CHAPTER{0}", MapManager.instance.LastPlayMapData.ThemeIndex);

        UILabel lbReward = transform.Find("UI_ClearReward/Sp_ClearReward_GoldIcon/Lb").GetComponent<UILabel>();
        lbReward.text = string.Format("{0}", GetRewardValue(MapManager.instance.LastPlayMapData.ThemeIndex).ToString("n0"));

        UIButton btReward = transform.Find("UI_ClearReward/Btn_ClearReward").GetComponent<UIButton>();
        // Set replaces the earlier handler, so calling this method again after a reply does not
        // stack requests.
        EventDelegate.Set(btReward.onClick, delegate ()
        {
            NetworkManager.instance.networkSender.SendReceiveChapterRewardReq(MapManager.instance.LastPlayMapData.ThemeIndex);
        });

        // The target is five clears. A count of 3 gives a gauge of 0.6, the text 3/5, the block
        // sprite shown and the effect hidden; 5 or more hides the block and shows the effect.
        int nCount = GetRewardNumber(MapManager.instance.LastPlayMapData.ThemeIndex);

        UISlider slProgress = transform.Find("UI_ClearReward/Sl_ClearReward_GaugeBg").GetComponent<UISlider>();
        slProgress.value = nCount / 5f;

        UILabel lbProgress = transform.Find("UI_ClearReward/Lb_Progress").GetComponent<UILabel>();
        lbProgress.text = string.Format("{0}/5", nCount);

        GameObject goBlock = transform.Find("UI_ClearReward/Btn_ClearReward/Sp_Block").gameObject;
        goBlock.SetActive(nCount < 5);

        GameObject goEffect = transform.Find("UI_ClearReward/Btn_ClearReward/FX_UI_Button").gameObject;
        if (nCount >= 5)
        {
            goEffect.SetActive(true);
        }
        else
        {
            goEffect.SetActive(false);
        }
    }

    int GetRewardNumber(int nChapterIndex)
    {
        // Returns the count of the first entry for the chapter, or 0 when none matches.
        for (int i = 0; i < UserManager.instance.ChapterCounts.Count; i++)
        {
            if (UserManager.instance.ChapterCounts[i].chapter_id == nChapterIndex)
            {
                return (int)UserManager.instance.ChapterCounts[i].count;
            }
        }

        return 0;
    }

    long GetRewardValue(int nChapterIndex)
    {
        // Linear scan over the reward table; the first row whose chapter index matches gives the
        // value, otherwise 0.
        for (int i = 0; i < CExcelData_REWARD_CHAPTER_DATA.instance.REWARD_CHAPTER_DATABASE_nRecordCount; i++)
        {
            if(CExcelData_REWARD_CHAPTER_DATA.instance.REWARD_CHAPTER_DATABASE_GetCHAPTER_INDEX(i) == nChapterIndex)
            {
                return CExcelData_REWARD_CHAPTER_DATA.instance.REWARD_CHAPTER_DATABASE_GetREWARD_VALUE(i);
            }
        }

        return 0;
    }

    #endregion
}
