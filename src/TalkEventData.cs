/*
 * Holds one row of dialogue-event data. The constructor copies it once from the
 * CExcelData_TALK_EVENT table, and read-only properties expose it. Each row carries its group and
 * in-group index, the left and right portrait names, which side is highlighted, a timing value,
 * and the speaker name and text. Two properties convert raw numbers on read: CharacterType and
 * ActiveTalk.
 */
using UnityEngine;

public class TalkEventData
{
    /// <summary>
    /// Values map by position from the table's active-talk number: 0 is NONE, 1 is LEFT and 2 is
    /// RIGTH.
    /// </summary>
    public enum eIMAGE_POSITION
    {
        NONE,
        LEFT,
        RIGTH
    }
    
    uint m_unIndexGroup;    // 그룹 인덱스
    int m_nIndex;           // 그룹 내부 인덱스

    string m_strLeftImg = string.Empty;     // 왼쪽 캐릭터 이미지 이름
    string m_strRightImg = string.Empty;    // 우측 캐릭터 이미지 이름

    int m_nCharacterType;
    int m_nActiveTalk;          // 어떤 창을 밝게할 지.
    int m_nTalkActiveTime;      // 대화창이 변경되는 타임

    string m_strTalkName = string.Empty;    // 이름
    string m_strTalkText = string.Empty;    // 텍스트

    /// <summary>
    /// nIndex is a row index in the table, not the in-group index; every field is read from that
    /// same row, so the object is a snapshot of it.
    /// </summary>
    public TalkEventData(int nIndex)
    {
        m_unIndexGroup = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetINDEX_GROUP(nIndex);
        m_nIndex = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_INDEX(nIndex);

        m_nCharacterType = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetCHARACTER_TYPE(nIndex);
        m_strLeftImg = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetLEFT_IMG(nIndex);
        m_strRightImg = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetRIGHT_IMG(nIndex);
        m_nActiveTalk = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetACTIVE_TALK(nIndex);
        m_nTalkActiveTime = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_ACTIV_TIME(nIndex);
        m_strTalkName = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_NAME(nIndex);
        m_strTalkText = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_GetTALK_TEXT(nIndex);
    }

    public uint IndexGroup
    {
        get { return m_unIndexGroup; }
    }
    
    public int Index
    {
        get { return m_nIndex; }
    }

    public eCharacter CharacterType
    {
        get
        {
            // Table codes 1 to 3 pick a fixed class; any other code, such as 0, resolves to the
            // job of player info 0 at the moment the property is read.
            switch (m_nCharacterType)
            {
                case 1:
                    return eCharacter.eWarrior;
                case 2:
                    return eCharacter.eWizard;
                case 3:
                    return eCharacter.eArcher;
                default:
                    return PlayerManager.instance.GetPlayerInfo(0).jobType;
            }
        }
    }

    public string LeftImage
    {
        get { return m_strLeftImg; }
    }
    
    public string RightImage
    {
        get { return m_strRightImg;  }
    }

    public TalkEventData.eIMAGE_POSITION ActiveTalk
    {
        // The cast does no range check, so a table value outside 0 to 2 yields an unnamed
        // eIMAGE_POSITION value.
        get { return (TalkEventData.eIMAGE_POSITION)m_nActiveTalk; }
    }

    public int TalkActiveTime
    {
        get { return m_nTalkActiveTime; }
    }

    public string TalkName
    {
        get { return m_strTalkName; }
    }
    
    public string TalkText
    {
        get { return m_strTalkText; }
    }
}
