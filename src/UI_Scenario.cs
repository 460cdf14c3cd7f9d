/*
 * Drives the scenario selection screen. It builds one row per quest of the shown chapter inside an
 * NGUI table, shows the selected quest's text and two reward slots, and launches the chosen
 * quest's map. Awake wires the chapter arrows to SetChapter, which rebuilds the rows, picks a
 * quest and refreshes the panel. Rows call ClickContent, which refreshes the info panel and
 * rewards without rebuilding anything. The selected quest is kept in m_curScenarioData for the
 * start button, and the quest panel under EmptyQuest is built only when TalkManager's m_TalkOnFlag
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Scenario : BaseScene
{
    GameObject						m_goContent_Original			= null;
    /// <summary>
    /// Rows currently in the table. It is null until the first SetChapter, then replaced on every
    /// chapter change after the old rows are destroyed.
    /// </summary>
    List<UI_Scenario_Content>		m_contents						= null;
	UISprite                        m_spInfoImage					= null;
	UILabel							m_lbInfo						= null;
	UILabel							m_lbInfoTitle					= null;
	UILabel							m_lbInfoQuest					= null;
	/// <summary>
	/// Cover shown over the info panel whenever the selected quest is not in the OPEN state.
	/// </summary>
	GameObject						m_goBlind						= null;
	int								m_nCurrentChapter				= 0;
	/// <summary>
	/// Exactly two slots, filled in Awake: index 0 shows the quest's random box reward, index 1 its
	/// gold.
	/// </summary>
	List<UI_Scenario_Reward>		m_rewards						= null;
	/// <summary>
	/// Quest shown in the info panel; the start button launches this one.
	/// </summary>
	ScenarioData					m_curScenarioData				= null;
    UI_QuestContent m_questContents = null;
    GameObject m_EmptyQuest = null;

    public bool m_RewardFlag = false;
	void Awake()
	{
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        m_goBlind						= transform.Find("Sp_Blind").gameObject;
		m_spInfoImage					= transform.Find("Sp_Info/Sp_Image").GetComponent<UISprite>();
		m_lbInfo						= transform.Find("Sp_Info/Lb_Info").GetComponent<UILabel>();
		m_lbInfoTitle					= transform.Find("Sp_Info/Lb_Title").GetComponent<UILabel>();
		m_lbInfoQuest					= transform.Find("Sp_Info/Lb_Quest").GetComponent<UILabel>();
        m_rewards = new List<UI_Scenario_Reward>();
        int		i;
        for (i = 0; i < 2; ++i) m_rewards.Add(transform.Find("Sp_Rewards/Sp_Reward" + i).gameObject.AddComponent<UI_Scenario_Reward>());

		m_goContent_Original		= transform.Find("UI_Table/Bt_ContentOriginal").gameObject;
        m_goContent_Original.SetActive(false);

        UITable table = transform.Find("UI_Table/ScrollView/Table").GetComponent<UITable>();
		// The first chapter shown is that of the current quest, or of the first scenario entry
		// when there is no current quest.
		ScenarioData data			= QuestManager.instance.CurrentQuest != null ? QuestManager.instance.CurrentQuest : CDataManager.ScenarioDatas[0];
		m_nCurrentChapter			= data.ChapterIndex;
		UISprite spChapter			= transform.Find("Sp_Chapter").GetComponent<UISprite>();
		// init
		SetChapter(m_contents, m_nCurrentChapter, table, m_goContent_Original, spChapter);
		// 다음 버튼
		UIButton buttonNext			= transform.Find("Sp_Chapter/Bt_Next").GetComponent<UIButton>();
		// The lambdas read m_contents and m_nCurrentChapter when clicked, not when created. Each
		// press therefore destroys the rows that exist at that moment and steps from the chapter
		// currently shown.
		EventDelegate.Set(buttonNext.onClick, () => { SetChapter(m_contents, m_nCurrentChapter + 1, table, m_goContent_Original, spChapter); });
		// 이전 버튼
		UIButton buttonPrev			= transform.Find("Sp_Chapter/Bt_Prev").GetComponent<UIButton>();
		EventDelegate.Set(buttonPrev.onClick, () => { SetChapter(m_contents, m_nCurrentChapter - 1, table, m_goContent_Original, spChapter); });
		// 출정하기 버튼
		UIButton buttonStart		= transform.Find("Bt_Start").GetComponent<UIButton>();
		EventDelegate.Set(buttonStart.onClick, () => { ClickStart(m_curScenarioData); });
		// 스킬 버튼
		UIButton buttonSkill		= transform.Find("Bt_Skill").GetComponent<UIButton>();
		EventDelegate.Set(buttonSkill.onClick, () => { ClickSkill(); });
		// 인벤토리 버튼
		UIButton buttonInventory	= transform.Find("Bt_Inventory").GetComponent<UIButton>();
		EventDelegate.Set(buttonInventory.onClick, () => { ClickInventory(); });

        // Empty holder named EmptyQuest. initQuest looks it up by that name, so it must exist
        // before SetScenarioRewardFlag runs below.
        m_EmptyQuest = new GameObject();
        m_EmptyQuest.name = "EmptyQuest";
        m_EmptyQuest.transform.parent = transform;

        if (TalkManager.instance.m_TalkOnFlag)
        {
            SetScenarioRewardFlag();
        }
	}
    private void initQuest()
    {
        // Adds a UI_QuestContent to the holder, and Reset then fills it.
        UI_QuestContent questContents = transform.Find("EmptyQuest").gameObject.AddComponent<UI_QuestContent>();
        m_questContents = questContents;
        Reset();
    }
    public void Reset()
    {
        // The panel stays hidden when there is no current quest.
        m_questContents.gameObject.SetActive(false);
        ScenarioData scenarioDatas = QuestManager.instance.CurrentQuest;
        if (scenarioDatas != null)
        {
            m_questContents.gameObject.SetActive(true);
            m_questContents.Init(scenarioDatas);
        }
    }
    private void SetRewards(ScenarioData scenarioData)
	{
		for (int i = 0; i < m_rewards.Count; ++i)
		{
			// null binds to the ScenarioData overload, since uint cannot be null.
			m_rewards[i].Init(null);
		}

        m_rewards[0].Init(scenarioData);
		m_rewards[1].Init(scenarioData.RewardGold);
	}
	// chapter
	void SetChapter(List<UI_Scenario_Content> contents, int nChapter, UITable table, GameObject goOriginalContent, UISprite spChapter)
	{
		// Chapters outside the range from the first entry's chapter index to the last entry's are
		// ignored. For example, with entries spanning chapters 1 to 3, pressing next on chapter 3
		// asks for 4, fails this test and leaves the screen as it is.
		if (CDataManager.ScenarioDatas[0].ChapterIndex <= nChapter && nChapter <= CDataManager.ScenarioDatas[CDataManager.ScenarioDatas.Count - 1].ChapterIndex)
		{
			DeleteContents(contents);

			m_nCurrentChapter			= nChapter;
			m_contents					= CreateTableContents(GetChapterQuest(nChapter), QuestManager.instance.CurrentQuest, table, goOriginalContent, m_goBlind);
			// The banner sprite is picked by number, e.g. chapter 2 uses img_chapter2.
			spChapter.spriteName		= "img_chapter" + nChapter;
			// If the current quest belongs to this chapter it is selected; otherwise the chapter's
			// first entry in data order is selected.
			if (QuestManager.instance.CurrentQuest != null && QuestManager.instance.CurrentQuest.ChapterIndex == nChapter)
			{
				SetQuest(QuestManager.instance.CurrentQuest);
				SetHighlight(m_contents, QuestManager.instance.CurrentQuest);
				SetRewards(QuestManager.instance.CurrentQuest);
			}
			else
			{
				ScenarioData scenarioData = GetChapterQuest(nChapter)[0];
				SetQuest(scenarioData);
				SetHighlight(m_contents, scenarioData);
				SetRewards(scenarioData);
			}
		}
	}

	void DeleteContents(List<UI_Scenario_Content> contents)
	{
		if (contents != null)
		{
			for (int i = 0; i < contents.Count; ++i)
			{
				// DestroyImmediate removes the rows at once, so the table holds only the new rows
				// when CreateTableContents repositions it.
				DestroyImmediate(contents[i].gameObject);
			}
		}
	}

	// highlight
	void SetHighlight(List<UI_Scenario_Content> contents, ScenarioData scenarioData)
	{
		for (int i = 0; i < contents.Count; ++i)
		{
			// Compares references, so only the very same ScenarioData object matches; the first
			// match is checked and the loop stops.
			if (contents[i].ScenarioData == scenarioData)
			{
				contents[i].SetCheck();
				break;
			}
		}
	}

	// 퀘스트 세팅
	void SetQuest(ScenarioData scenarioData)
	{
		m_curScenarioData				= scenarioData;
		if (scenarioData.State == ScenarioData.eSCENARIO_STATE.OPEN) m_goBlind.SetActive(false);
		else m_goBlind.SetActive(true);

		// Both the info label and the quest label show ScenarioInfo.
		m_lbInfo.text					= scenarioData.ScenarioInfo;
		m_lbInfoTitle.text				= scenarioData.ScenarioName;
		m_lbInfoQuest.text				= scenarioData.ScenarioInfo;
	}

	// table content 생성
	List<UI_Scenario_Content> CreateTableContents(List<ScenarioData> scenarioDatas, ScenarioData currentQuest, UITable table, GameObject goContent_Original, GameObject goBlind)
	{
		List<UI_Scenario_Content> contents	= new List<UI_Scenario_Content>();

		foreach (ScenarioData scenarioData in scenarioDatas)
		{
			// Clones the hidden template, parents the clone under the table and activates it,
			// since the clone inherits the template's inactive state. Scale is reset to one after
			// reparenting.
			UI_Scenario_Content content	= Instantiate(goContent_Original).AddComponent<UI_Scenario_Content>();
			content.transform.parent	= table.transform;
            content.gameObject.SetActive(true);
			content.transform.localScale= Vector3.one;
			// False for every row when there is no current quest.
			bool	bCurrent			= currentQuest != null ? scenarioData == currentQuest : false;
			content.Init(scenarioData, bCurrent, () => { ClickContent(scenarioData); });
			contents.Add(content);
		}

		// Lays out the rows once, after all of them have been added.
		table.Reposition();

		return contents;
	}

	// tap content 
	void ClickContent(ScenarioData scenarioData)
	{
		// A row tap changes only the info panel and rewards; the rows and the highlight stay as
		// they are.
		SetQuest(scenarioData);
		SetRewards(scenarioData);
	}

	List<ScenarioData> GetChapterQuest(int nChapterIndex)
	{
		List<ScenarioData> scenarioData		= new List<ScenarioData>();
		// Linear scan over all scenario entries that keeps data order. A chapter with no entries
		// gives an empty list.
		for (int i = 0; i < CDataManager.ScenarioDatas.Count; ++i)
		{
			if (CDataManager.ScenarioDatas[i].ChapterIndex == nChapterIndex)
			{
				scenarioData.Add(CDataManager.ScenarioDatas[i]);
			}
		}
		return scenarioData;
	}

	#region UI CallBack
	/// <summary>
	/// 출정하기 버튼
	/// </summary>
	void	ClickStart(ScenarioData scenarioData)
	{
		SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
		NpcManager.instance.ClearLists();
        //맵이동
        QuestManager.instance.m_CurCount = 0;

		// Takes the first map whose StageIndex equals the quest's ScenarioStage. Its event trigger
		// index and scene file name are set before the main flow switches to in-game, which
		// happens last.
		MapData mapData = null;

		for (int i=0; i<CDataManager.MapDatas.Count; ++i)
		{
			if(CDataManager.MapDatas[i].StageIndex == scenarioData.ScenarioStage)
			{
				mapData = CDataManager.MapDatas[i];
				break;
			}
		}

        SpawnDataManager.instance.EventTriggerIndex = mapData.EventTriggerIndex;

		MapManager.instance.m_strSceneMapName = mapData.StageFileName;

		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_SCENARIO);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
	}

	/// <summary>
	/// 인벤토리 버튼
	/// </summary>
	void	ClickInventory()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
	}

	/// <summary>
	/// 스킬 버튼
	/// </summary>
	void	ClickSkill()
	{
	}
	#endregion
    /// <summary>
    /// Builds the quest panel and clears m_TalkOnFlag so the flag is used once. It is called from
    /// Awake and from UI_ScenarioReward's confirm button.
    /// </summary>
    public void SetScenarioRewardFlag()
    {
        initQuest();
        TalkManager.instance.m_TalkOnFlag = false;
    }
}
