/*
 * One entry in the quest book list. Init stores the scenario, binds the caller's click callback to
 * the background button, hides the selection check and fills the title and condition labels.
 * SetSelected must run after Init, because it uses the stored scenario and the check sprite.
 */
using UnityEngine;

public class UI_QuestBook_Content : MonoBehaviour {

    ScenarioData m_scenarioData;

    public ScenarioData ScenarioData
    {
        get { return m_scenarioData; }
    }

    UISprite m_spCheck;

    public void Init(ScenarioData scenarioData, EventDelegate.Callback callBack)
    {
        m_scenarioData = scenarioData;

        UIButton btn = transform.Find("Bt_Background").GetComponent<UIButton>();
        // Set replaces any earlier handler, so calling Init again rebinds the button to the new
        // callback.
        EventDelegate.Set(btn.onClick, callBack);

        m_spCheck = transform.Find("Sp_Select").GetComponent<UISprite>();
        // Every entry starts unselected. Only SetSelected shows the check.
        m_spCheck.gameObject.SetActive(false);

        UILabel lbTitleName = transform.Find("Sp_Title/Label").GetComponent<UILabel>();
        lbTitleName.text = scenarioData.ScenarioName;

        UILabel lbInfo0 = transform.Find("Lb_Info0").GetComponent<UILabel>();
        lbInfo0.text = GetQuestInfo0(scenarioData);
        UILabel lbInfo1 = transform.Find("Lb_Info1").GetComponent<UILabel>();
        lbInfo1.text = GetQuestInfo1(scenarioData);
        
        UILabel lbIng = transform.Find("Lb_Info0/Lb_Ing").GetComponent<UILabel>();
        UILabel lbComplete = transform.Find("Lb_Info0/Lb_Complete").GetComponent<UILabel>();

        SetState(scenarioData, lbIng, lbComplete);
    }

    public void SetSelected(bool bCheck)
    {
        // Saves this entry's index whether bCheck is true or false.
        PlayerPrefs.SetInt("LastQuestIndex", m_scenarioData.ScenarioIndex);
        m_spCheck.gameObject.SetActive(bCheck);
    }

    void SetState(ScenarioData scenarioData, UILabel lbIng, UILabel lbComplete)
    {
    }

    string GetQuestInfo0(ScenarioData scenarioData)
    {
        // One fixed text for STAGE_CLEAR and another for every other condition type.
        if (scenarioData.ConditionType == ScenarioData.eCONDITION_TYPE.STAGE_CLEAR)
            return "스테이지 클리어";
        else
            return "몬스터 처치";
    }

    string GetQuestInfo1(ScenarioData scenarioData)
    {
        return string.Empty;
    }
}
