/*
 * Builds a friend ranking table the same way as the free-fight rank layer. A hidden UI_Content
 * template is cloned once per RankingInfo and drawn by UI_PvpLeagueLayer.Content, and Reposition
 * runs once after all rows exist. Rows from earlier calls stay in place.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_PvpFriendLayer : MonoBehaviour {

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
            var Con = GameObject.Instantiate(goContent).AddComponent<UI_PvpLeagueLayer.Content>();
            Con.gameObject.SetActive(true);
            Con.transform.parent = rankingTable.transform;
            // Each row's position is zeroed before Reposition lays the rows out.
            Con.transform.localPosition = Vector3.zero;
            Con.transform.localScale = Vector3.one;
            Con.Init(rankingInfos[i]);
        }
        rankingTable.Reposition();
    }
}
