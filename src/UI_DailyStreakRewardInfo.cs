/*
 * Displays rows of daily streak rewards. InitContent sets up each row's UI_DayilyStreak_Contents,
 * adding it on first use, and passes in the PvP data entry found under that row's index. Each
 * contents component shows a streak point subject line and one icon and label per reward type in
 * that entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_DailyStreakRewardInfo : BaseUIComponent
{
	List<UI_DayilyStreak_Contents> m_Contents;
    private Dictionary<int, ArenaManager.PvpDataInfo> m_PvpInfo;
	
	void Awake()
    {
        InitDailyStreakRewardInfo();

		m_Contents = new List<UI_DayilyStreak_Contents>();
	}

    public void InitDailyStreakRewardInfo()
	{
	}
	
	/// <summary>
	/// The component is added and recorded in m_Contents only the first time a given row object
	/// comes through. m_PvpInfo is a dictionary, so m_PvpInfo[nRealIndex] is a key lookup, and an
	/// index below Count only finds an entry when the keys run from 0 upward. Rows at or past Count
	/// receive null.
	/// </summary>
	private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		UI_DayilyStreak_Contents contents = go.GetComponent<UI_DayilyStreak_Contents>();
		
		if(contents == null)
		{
			contents = go.AddComponent<UI_DayilyStreak_Contents>();
			m_Contents.Add(contents);
		}
		
        if (nRealIndex < m_PvpInfo.Count)
        {
            contents.Init(m_PvpInfo[nRealIndex], nRealIndex);
        }
        else
        {
            contents.Init(null, nRealIndex);
        }
	}
}

public class UI_DayilyStreak_Contents : MonoBehaviour
{
	public ArenaManager.PvpDataInfo m_Pvpdata;
	
    UILabel m_LbSubject;
    UISprite[] m_SpReward;
    UILabel[] m_LbReward;
	
	public int m_nContentIndex;
	
	void Awake()
    {
		m_LbSubject = transform.Find("Lb_Subject").GetComponent<UILabel>();
        
	}

    /// <summary>
    /// A null pvpData changes nothing, so the row keeps whatever it showed before. Otherwise the
    /// reward arrays are sized to rewardType.Count, and children UI_Reward_0, UI_Reward_1 and so on
    /// must exist for every index.
    /// </summary>
    public void Init(ArenaManager.PvpDataInfo pvpData, int nIdx)
	{
        
		if(pvpData != null)
		{
			m_Pvpdata = pvpData;
			m_nContentIndex = nIdx;

            m_LbSubject.text = string.Format("누적점수 {0}점 달성",pvpData.streakPoint);
            m_LbReward = new UILabel[pvpData.rewardType.Count];
            m_SpReward = new UISprite[pvpData.rewardType.Count];

            for (int i = 0; i < pvpData.rewardType.Count; i++)
            {
                m_SpReward[i] = transform.Find(string.Format("UI_Reward_{0}/Sp_Reward",i)).GetComponent<UISprite>();
                m_LbReward[i] = transform.Find(string.Format("UI_Reward_{0}/Lb_Reward", i)).GetComponent<UILabel>();
                SetReward(pvpData,i);
            }
		}
	}

    /// <summary>
    /// Both widgets are activated first, so only eNONE hides them. The atlas, sprite and amount
    /// come from parallel lists indexed by idx. For eITEM, the rewardAmount value is cast to uint
    /// and passed to GenerateItem, and the same value is shown as the count after the item name.
    /// </summary>
    private void SetReward(ArenaManager.PvpDataInfo pvpData,int idx)
    {
        m_SpReward[idx].gameObject.SetActive(true);
        m_LbReward[idx].gameObject.SetActive(true);
        switch(pvpData.rewardType[idx])
        {
            case ePVP_REWARD_TYPE.eCASH:
            case ePVP_REWARD_TYPE.eGOLD:
                m_SpReward[idx].atlas = ResourceManager.instance.GetAtlas(pvpData.rewardAtlas[idx]);
                m_SpReward[idx].spriteName = pvpData.rewardSprite[idx];
                m_LbReward[idx].text = string.Format("x{0}",pvpData.rewardAmount[idx]);
                break;
            case ePVP_REWARD_TYPE.eITEM:
                ItemData itemData = ItemManager.instance.GenerateItem((uint)pvpData.rewardAmount[idx]);
                m_SpReward[idx].atlas = ResourceManager.instance.GetAtlas(pvpData.rewardAtlas[idx]);
                m_SpReward[idx].spriteName = pvpData.rewardSprite[idx];
                m_LbReward[idx].text = string.Format("{0} x{1}",itemData.ItemNameId,pvpData.rewardAmount[idx]);
                break;
            case ePVP_REWARD_TYPE.eGACHA:
                m_SpReward[idx].atlas = ResourceManager.instance.GetAtlas(pvpData.rewardAtlas[idx]);
                m_SpReward[idx].spriteName = pvpData.rewardSprite[idx];
                m_LbReward[idx].text = string.Format("소환권 x{0}", pvpData.rewardAmount[idx]);
                break;
            case ePVP_REWARD_TYPE.eNONE:
                m_SpReward[idx].gameObject.SetActive(false);
                m_LbReward[idx].gameObject.SetActive(false);
                break;
        }
    }
}
