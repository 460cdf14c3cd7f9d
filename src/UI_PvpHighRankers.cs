/*
 * Hosts the PvP high-ranker list. SetInfo stores the leaderboard entries and attaches a
 * KSTableUtil to the UI_Table child with the entry count, and the table calls InitTableContents to
 * fill each row object.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_PvpHighRankers : BaseUIComponent
{
	ObteVex.KSTableUtil m_table_rankers;
	List<LeaderBoardInfo> m_RankersInfo = null;
	Transform m_PhrObj;
	List<UI_PvpHighRankerInfo> m_Content = new List<UI_PvpHighRankerInfo>();
	
	void Awake()
	{
		m_PhrObj = transform;

		UIButton btClose = transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, delegate()
		{
			ClickClose();
		});
	}

	/// <summary>
	/// Adds the row component the first time a row object is seen. A real index past the end of the
	/// list blanks the row.
	/// </summary>
	void InitTableContents(GameObject go, int nWrapIndex, int nRealIndex)
	{
		UI_PvpHighRankerInfo content = go.GetComponent<UI_PvpHighRankerInfo>();
		if (content == null)
		{
			content = go.AddComponent<UI_PvpHighRankerInfo>();
			m_Content.Add(content);
		}
	
		if (nRealIndex < m_RankersInfo.Count)
		{
			content.Init(m_RankersInfo[nRealIndex], nRealIndex);
		}
		else
		{
			content.Init(null, nRealIndex);
		}
	}
	
	/// <summary>
	/// Closing deletes the whole component through SceneManager.
	/// </summary>
	void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PvpHighRankers);
	}

	public void SetInfo(List<LeaderBoardInfo> usersInfo)
	{
		m_RankersInfo = usersInfo;

		m_table_rankers = transform.FindChild("UI_Table").gameObject.AddComponent<ObteVex.KSTableUtil>();
		m_table_rankers.SetInit(InitTableContents, usersInfo.Count);
	}
	
}
