/*
 * Draws league ranking rows. The nested Content component fills one row's medal, rank, score, name
 * and level, and the outer layer clones a hidden UI_Content template once per RankingInfo, then
 * repositions the table once. The friend and free-fight layers reuse Content for their rows too.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_PvpLeagueLayer : MonoBehaviour {

    /// <summary>
    /// Row view attached to each clone at runtime. Its Awake caches only the medal and rank fields,
    /// while Init looks up the other labels on every call.
    /// </summary>
    public class Content : MonoBehaviour
    {
        private UISprite m_spMedal;
        private UILabel m_lbRanking;
        private UILabel m_lbScore;
        private UILabel m_lbName;
        private UILabel m_lbLevel;

        /// <summary>
        /// On an inactive clone, Unity delays this Awake until activation. That is why the table
        /// builders activate each row before they call Init.
        /// </summary>
        private void Awake()
        {
            m_spMedal = transform.FindChild("Sp_Medal").GetComponent<UISprite>();
            m_lbRanking = transform.FindChild("Lb_Ranking").GetComponent<UILabel>();
        }

        public void Init(RankingInfo rankInfo)
        {
            // Ranks 1 to 3 get their own medal sprite and colour and a size-30 rank label. Any
            // other rank, including zero or a negative value, takes the grey "etc" medal and size
            // 26.
            if (rankInfo.rank == 1)
            {
                m_spMedal.spriteName = "img_medal_gold";
                m_lbRanking.color = new Color(1f, 0.84313725490196078431372549019608f, 0f);
                m_lbRanking.fontSize = 30;
            }
            else if (rankInfo.rank == 2)
            {
                m_spMedal.spriteName = "img_medal_silver";
                m_lbRanking.color = new Color(1f, 1f, 1f);
                m_lbRanking.fontSize = 30;
            }
            else if (rankInfo.rank == 3)
            {
                m_spMedal.spriteName = "img_medal_bronze";
                m_lbRanking.color = new Color(1f, 0.55294117647058823529411764705882f, 0.07450980392156862745098039215686f);
                m_lbRanking.fontSize = 30;
            }
            else
            {
                //더 낮은 등수의 등수관련
                m_spMedal.spriteName = "img_medal_etc";
                m_lbRanking.color = new Color(0.54901960784313725490196078431373f, 0.54901960784313725490196078431373f, 0.54901960784313725490196078431373f);
                m_lbRanking.fontSize = 26;
            }
            m_lbRanking.text = rankInfo.rank.ToString();

            m_lbScore = transform.FindChild("Lb_Score").GetComponent<UILabel>();
            // The "n0" format adds group separators with no decimals, so a score of 12345 shows as
            // 12,345 under a culture that uses commas.
            m_lbScore.text = rankInfo.score.ToString("n0") + " 점";

            m_lbName = transform.FindChild("Lb_Name").GetComponent<UILabel>();
            m_lbName.text = rankInfo.name;

            m_lbLevel = transform.FindChild("Lb_Level").GetComponent<UILabel>();
            // The level text is taken from the current player's info, not from rankInfo, so every
            // row shows the same level.
            m_lbLevel.text = string.Format("LV {0}", UserManager.instance.m_CurPlayingCharInfo.playerInfo.level);
        }
    }

    GameObject m_goContentOriginal;

    private void Awake()
    {
        m_goContentOriginal = transform.Find("UI_Content").gameObject;
        m_goContentOriginal.SetActive(false);
    }

    public void Init(List<RankingInfo> rankingInfos)
    {
        CreateTable(rankingInfos, m_goContentOriginal);
    }

    //테이블 생성
    private void CreateTable(List<RankingInfo> rankingInfos, GameObject goContent)
    {
        UITable rankingTable = transform.Find("ScrollView/Table").GetComponent<UITable>();
        
        for (int i = 0; i < rankingInfos.Count; ++i)
        {
            var Con = GameObject.Instantiate(goContent).AddComponent<Content>();
            // Activation comes before Init so that Awake has already cached the medal and rank
            // fields.
            Con.gameObject.SetActive(true);
            Con.transform.parent = rankingTable.transform;
            Con.transform.localPosition = Vector3.zero;
            Con.transform.localScale = Vector3.one;
            Con.Init(rankingInfos[i]);
        }
        // The table is laid out once, after all rows are added, instead of once per row.
        rankingTable.Reposition();
    }
}
