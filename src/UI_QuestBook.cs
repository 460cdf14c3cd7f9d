/*
 * Quest book scene that shows the selected scenario's title and story and launches its stage.
 * Awake sets up the shared top bar, the back button and the AP ticket display, then finds the
 * buttons and labels. Selecting an entry deselects the others, marks it and fills the info panel,
 * which also stores the selection. The OK button is disabled and greyed while nothing is selected,
 * and pressing it rebuilds the scene stack to go to the stage lobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_QuestBook : BaseScene {

    UILabel m_lbTitle;
    UILabel m_lbStory;
    UIButton m_btCancel;
    UIButton m_btOK;
    /// <summary>
    /// Found in Awake but given no click handler. It is only hidden when the selection is cleared.
    /// </summary>
    UIButton m_btGetReward;

    List<UI_QuestBook_Content> m_contents = new List<UI_QuestBook_Content>();

    /// <summary>
    /// Set only by SetQuestInfo. ClickDoQuest depends on it being non-null, which the OK button's
    /// disabled collider enforces.
    /// </summary>
    ScenarioData m_selectedScenarioData;

	// Use this for initialization
    void Awake()
    {
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        m_btCancel = transform.Find("Sp_Right/Bt_Cancel").GetComponent<UIButton>();
        EventDelegate.Set(m_btCancel.onClick, delegate() { ClickCancel(); });

        m_btOK = transform.Find("Sp_Right/Bt_Ok").GetComponent<UIButton>();
        EventDelegate.Set(m_btOK.onClick, delegate (){ ClickDoQuest(); });

        m_btGetReward = transform.Find("Sp_Right/Bt_GetReward").GetComponent<UIButton>();

		m_lbTitle = transform.Find("Sp_Right/UI_MissionInfo/Lb_Title").GetComponent<UILabel>();
        m_lbStory = transform.Find("Sp_Right/UI_MissionInfo/Lb_Story").GetComponent<UILabel>();
    }

    void ClickDoQuest()
    {
        Stack<SceneManager.eSCENE_STATE> sceneStack = new Stack<SceneManager.eSCENE_STATE>();
        // The dictionary indexer throws if the scenario's stage index has no map data.
        MapData mapData = MapManager.instance.DicMapDatasByStageIndex[m_selectedScenarioData.ScenarioStage];
        MapManager.instance.LastPlayMapData = mapData;
        // The target state is set before the stack is reset. StageSelect is pushed last, so it
        // sits on top of MyLobby for the back path.
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageNewLobby);
        sceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
        sceneStack.Push(SceneManager.eSCENE_STATE.StageSelect);
        SceneManager.instance.ResetSceneStack(sceneStack);
    }

    void ClickCancel()
    {
        // Jumps to the lobby and then steps back one scene from there.
        SceneManager.instance.GoDirectToMyLobby();
        SceneManager.instance.GoPrevScene();
    }

    void ClickContent(UI_QuestBook_Content clickedContent)
    {
        for(int i = 0; i < m_contents.Count; i++)
        {
            // Only active entries are deselected. Each SetSelected call also writes its index to
            // PlayerPrefs, so the clicked entry, selected last, is the index left saved.
            if (m_contents[i].gameObject.activeSelf)
                m_contents[i].SetSelected(false);
        }

        clickedContent.SetSelected(true);
        
        //축약어를 사용하지 않고 풀어쓴 이유는 빌드하지 않아도 실수를 확인할 수 있기 때문
        SetQuestInfo(clickedContent.ScenarioData, m_lbTitle, m_lbStory);
    }
    void SetQuestInfo(ScenarioData scenarioData, UILabel lbTitle, UILabel lbStory)
    {
        // Stored before the null check, so a null argument clears the selection that ClickDoQuest
        // relies on.
        m_selectedScenarioData = scenarioData;

        if (scenarioData == null)
        {
            lbTitle.text = string.Empty;
            lbStory.text = string.Empty;

            m_btGetReward.gameObject.SetActive(false);

            m_btCancel.gameObject.SetActive(true);
            m_btOK.gameObject.SetActive(true);
            // Turning off the collider stops clicks. The grey tint only shows the disabled state.
            m_btOK.GetComponent<Collider>().enabled = false;
            UtilManager.instance.ButtonImageAllColorChange(m_btOK, new Color(0.5f, 0.5f, 0.5f));
        }
        else
        {
            lbTitle.text = scenarioData.ScenarioName;
            lbStory.text = scenarioData.ScenarioInfo;

            // Re-enables what the null branch disabled. The reward, cancel and OK visibility is
            // left as it was.
            m_btOK.GetComponent<Collider>().enabled = true;
            UtilManager.instance.ButtonImageAllColorChange(m_btOK, Color.white);
        }
    }


}
