/*
 * Drives one row of a ranking list in one of two layouts: a player row showing rank, name and best
 * floor, and a grade row showing grade icon, head count, rate and best floor. Each layout has its
 * own Init method that caches its child widgets and fills them with placeholder dashes. The
 * matching Set method must be called only after that Init, since the other layout's fields stay
 * null.
 */
using UnityEngine;
using blame_messages;

public class UI_Ranking_Contents : MonoBehaviour
{
    private GameObject m_goBackground;
    private GameObject m_goHighlight;
    private UILabel m_lbRank;
    private UILabel m_lbName;
    private UILabel m_lbMyGradeTopfloor;

	private UISprite m_spGradeIco;
    private UILabel m_lbPeopleNum;
    private UILabel m_lbRate;
    private UILabel m_lbGradeTopFloor;

    void Awake()
    {
 
    }

    public int Index
    {
        get;
        private set;
    }

    public void InitMyGradeRank_Contents()
    {
        Transform tfContents = transform;

        m_goBackground = tfContents.FindChild("Sp_bg_bar").gameObject;
        m_goHighlight = tfContents.FindChild("Highlight").gameObject;
        m_lbRank = tfContents.FindChild("Lb_rank").GetComponent<UILabel>();
        m_lbRank.text = "-";
        m_lbName = tfContents.FindChild("Lb_name").GetComponent<UILabel>();
        m_lbName.text = "-";
		m_lbMyGradeTopfloor = tfContents.FindChild("Lb_bestfloor").GetComponent<UILabel>();
		m_lbMyGradeTopfloor.text = "-";
    }

	public void InitGradeRank_Contents()
	{
		Transform tfContents = transform;

		m_goHighlight = tfContents.FindChild("Highlight").gameObject;
		m_goBackground = tfContents.FindChild("Sp_bg_bar").gameObject;
		m_spGradeIco = tfContents.FindChild("Sp_gradeIco").GetComponent<UISprite>();
		m_spGradeIco.spriteName = "ico_star";


		m_lbPeopleNum = tfContents.FindChild("Lb_people_num").GetComponent<UILabel>();
		m_lbPeopleNum.text = "-";

		m_lbRate = tfContents.FindChild("Lb_rate").GetComponent<UILabel>();
		m_lbRate.text = "-";

		m_lbGradeTopFloor = tfContents.FindChild("Lb_bestfloor").GetComponent<UILabel>();
		m_lbGradeTopFloor.text = "-";
	}

	public void SetMyGradeRank(RankerInfo RankInfo, bool _highlight, int Rankindex)
	{
		m_goHighlight.SetActive(_highlight);

		m_lbRank.text = RankInfo.rank.ToString();
		m_lbName.text = RankInfo.name;
		// The floor is shown with an F suffix, so 120 becomes 120 F.
		m_lbMyGradeTopfloor.text = string.Format("{0} F",RankInfo.floor);

		// Odd row indices show the background bar and even ones hide it, which gives alternating
		// stripes.
		if (Rankindex % 2 == 0)
		{
			m_goBackground.SetActive(false);
		}
		else
		{
			m_goBackground.SetActive(true);
		}
	}

	public void SetGradeRank(RankGradeInfo RankGradeInfo, bool _highlight)
	{
		m_goHighlight.SetActive(_highlight);

		// The grade's numeric value picks the icon, so grade 3 uses f_rank_group_3.
		m_spGradeIco.spriteName = string.Format("f_rank_group_{0}", (int)RankGradeInfo.grade);

		m_lbPeopleNum.text = string.Format("{0} {1}",RankGradeInfo.people_num, CDataManager.m_LocalText["peoples_num"] );
        
		// rank_rate is a fraction: 0.01234 becomes 1.234, and with N3 formatting the label reads
		// 1.234%.
		float fRate = RankGradeInfo.rank_rate * 100.0f;
		string Strrate =  fRate.ToString("N3");
		m_lbRate.text = string.Format("{0}%",Strrate);
        
		m_lbGradeTopFloor.text = string.Format("{0} F", RankGradeInfo.floor_area_max);
        
		// Striping here follows the grade value rather than a row index.
		if (RankGradeInfo.grade % 2 == 0)
		{
			m_goBackground.SetActive(false);
		}
		else
		{
			m_goBackground.SetActive(true);
		}
	}
}
