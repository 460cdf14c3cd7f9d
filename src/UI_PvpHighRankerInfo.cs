/*
 * Fills one row of the PvP leaderboard. Awake caches the name, rank and flag widgets and hides the
 * pet pictures, and Init fills the row from a LeaderBoardInfo or blanks it when given null.
 */
using UnityEngine;
using blame_messages;

public class UI_PvpHighRankerInfo : MonoBehaviour
{
	#region Member Variable
	private UILabel m_LbName;
	private UILabel m_LbAtkPower;
	private UILabel m_LbMaxFloor;
	private UISprite m_SpFlag;
	private UILabel m_LbRank;

	private UISprite[] m_SpPetPics = new UISprite[3];
	#endregion

	#region Unity Method
	void Awake()
	{
		m_LbName = transform.FindChild("UI_Info/Lb_PcName").GetComponent<UILabel>();
		m_LbAtkPower = transform.FindChild("UI_Info/Lb_AtkPower").GetComponent<UILabel>();
		m_LbMaxFloor = transform.FindChild("UI_Info/Lb_MaxFloor").GetComponent<UILabel>();
		m_SpFlag = transform.FindChild("UI_Flag/Sp_Flag").GetComponent<UISprite>();
		m_LbRank = transform.FindChild("UI_Flag/Sp_Flag/Lb_Rank").GetComponent<UILabel>();
		
		for (int i = 0; i < m_SpPetPics.Length; i++)
		{
			m_SpPetPics[i] = transform.FindChild("Sp_PetSlot" + i + "/Sp_PetPic").GetComponent<UISprite>();
			m_SpPetPics[i].gameObject.SetActive(false);
		}
	}
	#endregion

	#region Class Method
	public void Init(LeaderBoardInfo userInfo, int _Index)
	{
		m_SpFlag.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");

		// A null entry clears the rank and name but leaves the flag sprite as it was.
		if (userInfo == null)
		{
			m_LbRank.text = string.Empty;
			m_LbName.text = string.Empty;
			return;
		}
		
		// Rank bands pick the flag: 1, 2–5, 6–10, 11–50 and 51–100; e.g. rank 7 uses rank_3. Ranks
		// outside 1–100 keep the previous sprite name.
		if (userInfo.rank == 1)
		{
			m_SpFlag.spriteName = "rank_1";
		}
		else if (userInfo.rank > 1 && userInfo.rank <= 5)
		{
			m_SpFlag.spriteName = "rank_2";
		}
		else if (userInfo.rank > 5 && userInfo.rank <= 10)
		{
			m_SpFlag.spriteName = "rank_3";
		}
		else if (userInfo.rank > 10 && userInfo.rank <= 50)
		{
			m_SpFlag.spriteName = "rank_4";
		}
		else if (userInfo.rank > 50 && userInfo.rank <= 100)
		{
			m_SpFlag.spriteName = "rank_5";
		}

		m_LbRank.text = userInfo.rank.ToString();
		m_LbName.text = userInfo.name;
	}
	#endregion
}
