/*
 * Fills one row of the weekly reward list with a rank range and up to three reward slots, whose
 * icon and count widgets Awake looks up under UI_Reward_0 to UI_Reward_2.
 */
using UnityEngine;

public class UI_RankingRewardInfo_Contents : MonoBehaviour
{
    private UILabel m_lbRankRange;
    private UISprite[] m_spRewardIcons = new UISprite[3];
    private UILabel[] m_lbRewardCnts = new UILabel[3];

    private void Awake()
    {
        Transform tf = transform;
        m_lbRankRange = tf.FindChild("Lb_Subject").GetComponent<UILabel>();

        for (int i = 0; i < 3; i++)
        {
            Transform rewardSlot = tf.FindChild("UI_Reward_" + i);
            m_spRewardIcons[i] = rewardSlot.FindChild("Sp_Reward").GetComponent<UISprite>();
            m_lbRewardCnts[i] = rewardSlot.FindChild("Lb_Reward").GetComponent<UILabel>();
        }
    }

    public void Set(ArenaManager.PvPWeeklyRewardInfo _rinfo)
    {
        // Rank text has three shapes: with min 5 and max 5 it reads 5 plus the rank_order suffix;
        // with max at 0 or below it is open-ended, such as 100 plus the suffix and a trailing ~;
        // otherwise it shows both ends, such as 11 plus the suffix ~ 50 plus the suffix.
        if(_rinfo.RewardRank_Min == _rinfo.RewardRank_Max)
            m_lbRankRange.text = string.Format("{0}{1}", _rinfo.RewardRank_Min, CDataManager.m_LocalText["rank_order"]);
        else if (_rinfo.RewardRank_Max <= 0)
            m_lbRankRange.text = string.Format("{0}{1} ~ ", _rinfo.RewardRank_Min, CDataManager.m_LocalText["rank_order"]);
        else
            m_lbRankRange.text = string.Format("{0}{1} ~ {2}{3}", _rinfo.RewardRank_Min, CDataManager.m_LocalText["rank_order"], _rinfo.RewardRank_Max, CDataManager.m_LocalText["rank_order"]);

        // Only as many slots as both the widgets and the reward data allow are updated, so with
        // two reward types the third slot is left as it was.
        int nRewardCount = Mathf.Min(m_spRewardIcons.Length, _rinfo.RewardType.Count);
        for (int i = 0; i < nRewardCount; i++)
        {
            if (_rinfo.RewardType[i] == ePVP_REWARD_TYPE.eNONE)
            {
                // An eNONE reward hides the whole slot through the icon's parent object and skips
                // its atlas, sprite and count.
                m_spRewardIcons[i].transform.parent.gameObject.SetActive(false);
                continue;
            }

            m_spRewardIcons[i].transform.parent.gameObject.SetActive(true);
            m_spRewardIcons[i].atlas = ResourceManager.instance.GetAtlas(_rinfo.RewardAtlas[i]);
            m_spRewardIcons[i].spriteName = _rinfo.RewardSprite[i];

            // Counts go through NumToUnitStr with an x prefix.
            m_lbRewardCnts[i].text = string.Format("x{0}", UI_Menu.NumToUnitStr(_rinfo.RewardAmount[i]));
        }
    }
}
