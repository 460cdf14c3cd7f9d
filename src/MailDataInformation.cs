/*
 * Holds one mail record together with an integer index; both are plain get/set properties with no
 * checks.
 */
using UnityEngine;
using blame_messages;
using ObteVex;

public class MailDataInformation
{
    int m_nIndex;

    MailInfo m_MailInfo;

    public MailDataInformation()
    {
    }

    ~MailDataInformation()
    {
    }

    // Property.
    public int nIndex
    {
        get { return m_nIndex; }
        set { m_nIndex = value; }
    }

    public MailInfo mailInfo
    {
        get { return m_MailInfo; }
        set { m_MailInfo = value; }
    }
}
