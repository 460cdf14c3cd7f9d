/*
 * One row component shared by both list tables. Each row object gets it once and is set up for
 * either the leaderboard layout or the reward layout by InitMyPvpRank_Contents or
 * InitRewardList_Contents, which look up only that layout's widgets. The matching setter,
 * SetMyPvpRank or SetRawerdList, then refills the row each time it shows a new entry; a setter
 * called without its init finds its widget fields unset. The background bar is toggled on an odd
 * or even value to stripe the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_PvpRanking_Contents : MonoBehaviour
{
    GameObject m_goBackground;
    GameObject m_goHighlight;

    UILabel m_lbRank;
    UILabel m_lbName;
    UILabel m_lbMyPvpScore;
    UILabel m_lbrewardCondition;
    List<UISprite> m_spRewordIco = new List<UISprite>();
    List<UILabel> m_lbRewardNum = new List<UILabel>();

    public int Index { get; private set; }

    void Awake()
    {
    }

    /// <summary>
    /// The labels show "-" until SetMyPvpRank fills them.
    /// </summary>
    public void InitMyPvpRank_Contents()
    {
        Transform trans = transform;

        m_goBackground = trans.Find("Sp_bg_bar").gameObject;
        m_goHighlight = trans.Find("Highlight").gameObject;

        m_lbRank = trans.Find("Lb_rank").GetComponent<UILabel>();
        m_lbRank.text = "-";
        m_lbName = trans.Find("Lb_name").GetComponent<UILabel>();
        m_lbName.text = "-";
        m_lbMyPvpScore = trans.Find("Lb_score").GetComponent<UILabel>();
        m_lbMyPvpScore.text = "-";
    }

    /// <summary>
    /// Expects two boxes, RewardBox_0 and RewardBox_1; the lists are rebuilt so a repeated init
    /// holds no duplicates.
    /// </summary>
    public void InitRewardList_Contents()
    {
        Transform trans = transform;
        m_spRewordIco = new List<UISprite>();
        m_lbRewardNum = new List<UILabel>();

        m_goBackground = trans.Find("Sp_bg_bar").gameObject;
        m_goHighlight = trans.Find("Highlight").gameObject;

        m_lbrewardCondition = trans.Find("Lb_RewordCondition").GetComponent<UILabel>();
        m_lbrewardCondition.text = "-";

        for (int i = 0; i < 2; ++i)
        {
            m_spRewordIco.Add(trans.Find("RewardBox_" + i + "/Sp_rewardListico").GetComponent<UISprite>());
            m_lbRewardNum.Add(trans.Find("RewardBox_" + i + "/Lb_rewardAmount").GetComponent<UILabel>());
        }
    }

    public void SetMyPvpRank(blame_messages.LeaderBoardInfo RankInfo, bool _highlight, int Rankindex)
    {
        m_goHighlight.SetActive(_highlight);

        m_lbRank.text = string.Format("{0}", RankInfo.rank);
        m_lbName.text = RankInfo.name;
        m_lbMyPvpScore.text = string.Format("{0}", RankInfo.score);

        // Stripes the rows by rank: an odd rank such as 3 shows the background bar and an even
        // rank such as 4 hides it.
        if (RankInfo.rank % 2 == 0)
            m_goBackground.SetActive(false);
        else
            m_goBackground.SetActive(true);
    }

    public void SetRawerdList(ArenaManager.PvPWeeklyRewardInfo Reword, bool _highlight)
    {
        m_goHighlight.SetActive(_highlight);

        string str;

        // Rank-type condition text: min 4 and max 10 give "4 ~ 10" with the rank_order suffix on
        // each number; equal bounds give one number with the suffix.
        if (Reword.RewardRank_Type == 0)
        {

            if (Reword.RewardRank_Min == Reword.RewardRank_Max)
            {
                str = string.Format("{0}{1}", Reword.RewardRank_Min, CDataManager.m_LocalText["rank_order"]);

            }
            else
            {
                str = string.Format("{0}{2} ~ {1}{2}", Reword.RewardRank_Min, Reword.RewardRank_Max, CDataManager.m_LocalText["rank_order"]);
            }
        }
        else
        {
            // Percent-type condition text: equal bounds give "5%" and a range gives "1% ~ 5%".
            if (Reword.RewardRank_Min == Reword.RewardRank_Max)
            {
                str = string.Format("{0}%", Reword.RewardRank_Min, CDataManager.m_LocalText["rank_order"]);

            }
            else
            {
                str = string.Format("{0}% ~ {1}%", Reword.RewardRank_Min, Reword.RewardRank_Max);
            }
        }

        m_lbrewardCondition.text = str.ToString();

        // Every slot is cleared first so skipped slots show nothing left over from a
        // different band, because rows are reused.
        for (int i = 0; i < m_spRewordIco.Count; ++i)
        {
            m_spRewordIco[i].spriteName = "";
            m_lbRewardNum[i].text = "";
			if (i >= Reword.RewardType.Count || Reword.RewardType[i] == 0) 	continue;

            string atlasStr = Reword.RewardAtlas[i];
            m_spRewordIco[i].atlas = ResourceManager.instance.GetAtlas(atlasStr);
            m_spRewordIco[i].spriteName = Reword.RewardSprite[i];

            // Cash shows RewardAmount and other types show RewardCount; the same rule is used for
            // the player's own reward boxes.
            if (Reword.RewardType[i] == ePVP_REWARD_TYPE.eCASH)
            {
                m_lbRewardNum[i].text = string.Format("x {0}", Reword.RewardAmount[i]);
            }
            else
            {
                m_lbRewardNum[i].text = string.Format("x {0}", Reword.RewardCount[i]);

            }

        }
        // Stripes the reward rows by the entry's Code, odd or even, in the same way as the ranking
        // rows.
        if (Reword.Code % 2 == 0) m_goBackground.SetActive(false);
        else m_goBackground.SetActive(true);
    }
}
