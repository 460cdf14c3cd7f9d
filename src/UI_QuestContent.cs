/*
 * Drives a scenario's talk events from its state. NOT_OPEN plays the start talk and then asks the
 * server to open the quest. CLEARED plays the end talk and then asks for the reward. OPEN and
 * REWARDED do nothing. The network request is sent only from the talk's completion callback.
 */
using UnityEngine;

public class UI_QuestContent : MonoBehaviour {

    public void Init(ScenarioData scenarioData)
    {
        switch (scenarioData.State)
        {
            case ScenarioData.eSCENARIO_STATE.NOT_OPEN:
                // A NOT_OPEN scenario plays the OPEN talk, and opening the quest happens in that
                // talk's callback.
                StartTalk(scenarioData, ScenarioData.eSCENARIO_STATE.OPEN);
                break;
            case ScenarioData.eSCENARIO_STATE.OPEN:
                break;
            case ScenarioData.eSCENARIO_STATE.CLEARED:
                StartTalk(scenarioData, ScenarioData.eSCENARIO_STATE.CLEARED);
                break;
            case ScenarioData.eSCENARIO_STATE.REWARDED:
                break;
        }
    }

    void StartTalk( ScenarioData scenarioData, ScenarioData.eSCENARIO_STATE eState)
    {
        // The cast assumes the Talk component returned by SetUIComponent is a UI_Talk.
        UI_Talk talk = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);

        switch (eState)
        {
            case ScenarioData.eSCENARIO_STATE.OPEN:
                // The event number is cast to uint to key the talk groups. A missing group makes
                // the indexer throw before the talk starts.
                talk.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(uint)scenarioData.StartTalkEvent],
                    delegate() { OnOpen(scenarioData); });
                break;
            case ScenarioData.eSCENARIO_STATE.CLEARED:
                // The reward request is sent only after the end talk finishes.
                talk.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(uint)scenarioData.EndTalkEvent],
                    delegate() { OnClear(scenarioData); });
                break;
        }
    }

    void ClickShowQuestBook(VillageCharacterInfo npc)
    {
    }
    void OnOpen(ScenarioData scenarioData)
    {
        NetworkManager.instance.networkSender.SendOpenQuestReq(scenarioData.ScenarioIndex);
    }

    void OnClear(ScenarioData scenarioData)
    {
        NetworkManager.instance.networkSender.SendRewardScenarioReq(scenarioData.ScenarioIndex);
    }
}
