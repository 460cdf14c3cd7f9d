/*
 * Fills a scrollable ranking table with one row per RankingInfo. Awake keeps the UI_Content child
 * as a hidden template. Init clones that template for each entry, attaches
 * UI_PvpLeagueLayer.Content to draw the row, and lays the table out once at the end. Each call
 * appends rows and keeps earlier ones.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_FreeFightRankLayer : MonoBehaviour
{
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
        UITable rankTable = transform.Find("ScrollView/Table").GetComponent<UITable>();
        
        for (int i = 0; i < rankingInfos.Count; ++i)
        {
            var row = GameObject.Instantiate(goContent).AddComponent<UI_PvpLeagueLayer.Content>();
            // The clone of the inactive template is inactive, so activating it here runs the
            // Content Awake before Init reads its cached fields.
            row.gameObject.SetActive(true);
            row.transform.parent = rankTable.transform;
            row.transform.localScale = Vector3.one;            
            row.Init(rankingInfos[i]);
        }
        rankTable.Reposition();
    }
}
