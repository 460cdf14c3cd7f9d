/*
 * Battle reward screen driven as five phase children, each given its phase component in Awake and
 * hidden until SetState turns it on. Start opens phase 0 with the reward list, so SetData should
 * be called before Start runs. Phases 0 and 1 receive this controller, and the last phase shows
 * the in-game items together with the selected item.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BattleReward : BaseUIComponent
{
    public enum eSTATE
    {
        PHASE0 = 0,
        PHASE1 = 1,
        PHASE2 = 2,
        PHASE3 = 3,
        PHASE4 = 4
    }

    public UI_BattleReward_Phase0 m_phase0;
    public UI_BattleReward_Phase1 m_phase1;
    public UI_BattleReward_Phase2 m_phase2;
    public UI_BattleReward_Phase3 m_phase3;
    public UI_BattleReward_Phase4 m_phase4;

    private List<ItemData> m_rewardItems;
    private ItemData m_selectedItem;
    private List<ItemData> m_getItemsIngame;

    private GameObject m_goWhiteOut;

    private void Awake()
    {
        // AddComponent at runtime replaces whatever the public fields held, attaching a fresh
        // phase script to each named child.
        m_phase0 = transform.FindChild("UI_RewardPhase0").gameObject.AddComponent<UI_BattleReward_Phase0>();
        m_phase1 = transform.FindChild("UI_RewardPhase1").gameObject.AddComponent<UI_BattleReward_Phase1>();
        m_phase2 = transform.FindChild("UI_RewardPhase2").gameObject.AddComponent<UI_BattleReward_Phase2>();
        m_phase3 = transform.FindChild("UI_RewardPhase3").gameObject.AddComponent<UI_BattleReward_Phase3>();
        m_phase4 = transform.FindChild("UI_RewardPhase4").gameObject.AddComponent<UI_BattleReward_Phase4>();

        m_phase0.gameObject.SetActive(false);
        m_phase1.gameObject.SetActive(false);
        m_phase2.gameObject.SetActive(false);
        m_phase3.gameObject.SetActive(false);
        m_phase4.gameObject.SetActive(false);

        m_goWhiteOut = transform.FindChild("FX_UI_REWARD_WHITEOUT_01").gameObject;
        // Set on sharedMaterial, so the render queue of 4000 applies to every renderer using that
        // material, not only this whiteout.
        m_goWhiteOut.GetComponent<Renderer>().sharedMaterial.renderQueue = 4000;
        m_goWhiteOut.SetActive(false);
    }

    void Start()
    {
        SetState(eSTATE.PHASE0);
    }

	public void SetData(List<ItemData> rewardItems, List<ItemData> getItemsIngame)
	{
		m_rewardItems = rewardItems;
		m_getItemsIngame = getItemsIngame;
	}

    public void SetSeletedItem(ItemData selectedItem)
    {
        m_selectedItem = selectedItem;

        // Also forwarded to phase 0; phase 4 later receives it through SetState.
        m_phase0.SetSelectedItem(m_selectedItem);
    }

    public void ShowWhiteOut()
    {
        m_goWhiteOut.SetActive(true);
    }

    public void SetState(eSTATE eState)
    {
        switch(eState)
        {
            case eSTATE.PHASE0:
                m_phase0.gameObject.SetActive(true);
                m_phase0.SetData(m_rewardItems, this);
                break;

            case eSTATE.PHASE1:
                m_phase1.gameObject.SetActive(true);
                m_phase1.Init(this);
                break;

            case eSTATE.PHASE2:
                m_phase2.gameObject.SetActive(true);
                break;
            
            case eSTATE.PHASE3:
                m_phase3.gameObject.SetActive(true);
                break;

            case eSTATE.PHASE4:
                // Only phases 0 and 1 are hidden here; phases 2 and 3 keep whatever active state
                // they had.
                m_phase0.gameObject.SetActive(false);
                m_phase1.gameObject.SetActive(false);
                m_phase4.gameObject.SetActive(true);
                m_phase4.SetData(m_getItemsIngame, m_selectedItem);
                break;
        }
    }
}
