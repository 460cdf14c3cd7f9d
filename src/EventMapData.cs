using UnityEngine;
using blame_messages;

/// <summary>
/// 요일 던전 정보 
/// </summary>
public class EventMapData
{
    public enum eWEEK_TYPE
    {
        SUNDAY = 0,
        MONDAY,
        TUESDAY,
        WEDNESDAY,
        THURSDAY,
        FRIDAY,
        SATURDAY,
    }

    /// <summary>
    /// Stores the weekday both as its raw number and as eWEEK_TYPE; WeekTypeSetting is the only
    /// place that sets them, and it keeps the two in step.
    /// </summary>
    private int m_nWeekType;
    private string m_strStageName;
    private int m_nDifficulty;
    /// <summary>
    /// Number of free entries allowed per day.
    /// </summary>
    private int m_nFreeTryCount;
    private int m_nReentryPrice;
    /// <summary>
    /// Price for entering the dungeon at a different level.
    /// </summary>
    private int m_nDifferentReentryPrice;
    /// <summary>
    /// Becomes the manager's nMapIndex when DungeonStart begins this dungeon.
    /// </summary>
    private int m_nStartStageIndex;
    private string m_strRewardGroup;
    private int m_RewardCount;
    private int m_nOptmalAtt;
    private int m_nOptimalHP;
    private string m_strDescription;
    private eWEEK_TYPE m_eWeekType;

    public EventMapData()
	{
	}

    ~EventMapData()
    {
        
    }

    /// <summary>
    /// 요일
    /// </summary>
    /// <param name="p_nWeekType"></param>
    public void WeekTypeSetting(int p_nWeekType)
    {
        m_nWeekType = p_nWeekType;
        // Values outside 0 to 6 are still cast and kept, they just match no named day.
        m_eWeekType = (eWEEK_TYPE)p_nWeekType;
    }

    /// <summary>
    /// 요일 (index);
    /// </summary>
    public int nWeekType
    {
        get { return m_nWeekType; }
    }

    /// <summary>
    /// 맵 이름;
    /// </summary>
    public string strStageName
    {
        get { return m_strStageName; }
        set { m_strStageName = value; }
    }

    /// <summary>
    /// 난이도
    /// </summary>
    public int nDifficulty
    {
        get { return m_nDifficulty; }
        set { m_nDifficulty = value; }
    }

    /// <summary>
    /// 하루 무료 입장 가능 횟수
    /// </summary>
    public int nFreeTryCount
    {
        get { return m_nFreeTryCount; }
        set { m_nFreeTryCount = value; }
    }

    /// <summary>
    /// 재입장가격
    /// </summary>
    public int nReentryPrice
    {
        get { return m_nReentryPrice; }
        set { m_nReentryPrice = value; }
    }

    /// <summary>
    /// 다른 레벨 던전 입장 가격;
    /// </summary>
    public int nDifferentReentryPrice
    {
        get { return m_nDifferentReentryPrice; }
        set { m_nDifferentReentryPrice = value; }
    }

    /// <summary>
    /// 시작 인덱스 (페스의 첫번째 스테이지 인덱스)
    /// </summary>
    public int nStartStageIndex
    {
        get { return m_nStartStageIndex; }
        set { m_nStartStageIndex = value; }
    }

    /// <summary>
    /// 보상 그룹
    /// </summary>
    public string strRewardGroup
    {
        get { return m_strRewardGroup; }
        set { m_strRewardGroup = value; }
    }

    /// <summary>
    /// 보상개수
    /// </summary>
    public int RewardCount
    {
        get { return m_RewardCount; }
        set { m_RewardCount = value; }
    }

    /// <summary>
    /// 권장 공격력
    /// </summary>
    public int nOptmalAtt
    {
        get { return m_nOptmalAtt; }
        set { m_nOptmalAtt = value; }
    }

    /// <summary>
    /// 권장 체력
    /// </summary>
    public int nOptimalHP
    {
        get { return m_nOptimalHP; }
        set { m_nOptimalHP = value; }
    }
   
    /// <summary>
    /// 설명
    /// </summary>
    public string strDescription
    {
        get { return m_strDescription; }
        set { m_strDescription = value; }
    }

    /// <summary>
    /// 오늘
    /// </summary>
    public eWEEK_TYPE eWeekType
    {
        get { return m_eWeekType; }
    }
}
