/*
 * One quest row in the scenario table. Init shows parts of the row according to the quest's state
 * and wires the row's click, and SetCheck ticks the row's toggle.
 */
using UnityEngine;

public class UI_Scenario_Content : MonoBehaviour
{
	/// <summary>
	/// Kept so UI_Scenario.SetHighlight can find the row for a quest by reference.
	/// </summary>
	public ScenarioData ScenarioData { get; private set; }
	UIToggle m_tgCheck = null;
    public void Init(ScenarioData scenarioData, bool bCurrentQuest, EventDelegate.Callback callback)
	{
        ScenarioData = scenarioData;
		UILabel lbTitleNormal		= transform.Find("Lb_Title_Normal").GetComponent<UILabel>();
		lbTitleNormal.text			= scenarioData.ScenarioName;
		// global:: is needed because the ScenarioData property hides the type name inside this
		// class.
		lbTitleNormal.gameObject.SetActive(scenarioData.State == global::ScenarioData.eSCENARIO_STATE.OPEN);
		UILabel lbTitleComplete		= transform.Find("Lb_Title_Clear").GetComponent<UILabel>();
		lbTitleComplete.text		= scenarioData.ScenarioName;

		transform.Find("Sp_Current").gameObject.SetActive(scenarioData.State == global::ScenarioData.eSCENARIO_STATE.OPEN);

		GameObject goSpComplete		= transform.Find("Sp_Complete").gameObject;
		// OPEN shows the normal title and current marker, CLEARED or REWARDED shows the clear
		// title and mark, and NOT_OPEN shows the lock; any other state shows none of these.
		if (scenarioData.State == global::ScenarioData.eSCENARIO_STATE.CLEARED || scenarioData.State == global::ScenarioData.eSCENARIO_STATE.REWARDED)
		{
			goSpComplete.SetActive(true);
			lbTitleComplete.gameObject.SetActive(true);
		}
		else
		{
			goSpComplete.SetActive(false);
			lbTitleComplete.gameObject.SetActive(false);
		}

		transform.Find("Sp_Lock").gameObject.SetActive(scenarioData.State == global::ScenarioData.eSCENARIO_STATE.NOT_OPEN);
		UILabel lbLookTitle			= transform.Find("Sp_Lock/Lb_Title").GetComponent<UILabel>();
		lbLookTitle.text			= scenarioData.ScenarioName;

		m_tgCheck					= GetComponent<UIToggle>();

		UIButton button				= transform.GetComponent<UIButton>();
		// Set replaces any handler already on the button, so a row keeps a single callback.
		EventDelegate.Set(button.onClick, callback);
	}

	public void SetCheck()
	{
		// Relies on Init having run first, since Init caches the toggle.
		m_tgCheck.value				= true;
	}
}
