using UnityEngine;
using System.Collections.Generic;

public class UI_Quest : BaseUIComponent {

    List<UI_QuestContent> m_questContents;

    void Awake()
    {
        // m_questContents is filled from the child UI_QuestContent components, including inactive
        // ones, before Reset runs.
        m_questContents = new List<UI_QuestContent>(GetComponentsInChildren<UI_QuestContent>(true));
        Reset();
    }

    public void Reset()
    {
        ScenarioData curScenarioData = QuestManager.instance.CurrentQuest;
        // With no current quest, the content slots keep their existing active state.
        if (curScenarioData != null)
        {
            m_questContents[0].gameObject.SetActive(true);
            m_questContents[0].Init(curScenarioData);
        }
    }
}
