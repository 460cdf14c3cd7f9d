/*
 * One reward slot. Awake caches its label and icon, and the two Init overloads fill it with a
 * quest's random box or a gold amount.
 */
using UnityEngine;

public class UI_Scenario_Reward : MonoBehaviour
{
    UILabel m_lbName = null;
    UISprite m_spIcon = null;

	void Awake()
	{
		m_lbName					= transform.Find("Lb_Name").GetComponent<UILabel>();
		m_spIcon					= transform.Find("Sp_Icon").GetComponent<UISprite>();
	}

	public void Init(ScenarioData data)
	{
		if (data != null)
		{
			m_spIcon.gameObject.SetActive(true);
			// The quest's random box kind is cast to int to index CDataManager.m_RandomBoxInfo,
			// which supplies the atlas, sprite and name.
			m_spIcon.atlas			= ResourceManager.instance.GetAtlas(CDataManager.m_RandomBoxInfo[(int)data.m_randomBoxReward].atlasName);
			m_spIcon.spriteName		= CDataManager.m_RandomBoxInfo[(int)data.m_randomBoxReward].spriteName;
			m_spIcon.MakePixelPerfect();
			m_lbName.text			= CDataManager.m_RandomBoxInfo[(int)data.m_randomBoxReward].name;
		}
	}

	public void Init(uint unGold)
	{
		// Also activates the slot itself, which the ScenarioData overload does not do.
		gameObject.SetActive(true);
		m_spIcon.gameObject.SetActive(true);
		m_spIcon.atlas				= ResourceManager.instance.GetAtlas("UICOMMON_A");
		m_spIcon.spriteName			= "ico_jaewha_money";
		m_spIcon.MakePixelPerfect();
		// For example, 500 gold gives the label 골드 500.
		m_lbName.text				= string.Format("골드 {0}", unGold);
	}
}
