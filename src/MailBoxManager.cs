using UnityEngine;
using System.Collections.Generic;





/// <summary>
/// 메일함 매니저.
/// </summary>
public class MailBoxManager : ObteVex.IxbeTra
{
    /// <summary>
    /// Stays null until Initialize runs, so a component created without going through instance has
    /// no list.
    /// </summary>
    private List<MailDataInformation> m_MailDataInformationList;

    // Client MailBox Max Count. client에서는 86까지만 보여짐.
    private readonly int m_nMaxMailBoxCount = 86;

    /// <summary>
    /// The setter replaces the whole list, including with null, which makes MailBoxInit throw
    /// afterwards.
    /// </summary>
    public List<MailDataInformation> mailDataInformationList
    {
        get { return m_MailDataInformationList; }
        set { m_MailDataInformationList = value; }
    }

    /// <summary>
    /// Display cap only: nothing here trims the list to this count.
    /// </summary>
    public int nMaxMailBoxCount
    {
        get { return m_nMaxMailBoxCount; }
    }

    /// <summary>Instance of class.</summary>
    private static MailBoxManager m_Instance;

    /// <summary>Gets instance of.</summary>
    public static MailBoxManager instance
    {
        get
        {
            // The first access creates and initializes the instance, as a scene component when
            // MainManager exists and as a plain object otherwise.
            if (null == (object)m_Instance || (null == m_Instance && MainManager.instance != null))
            {
                if (MainManager.instance != null)
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(MailBoxManager).Name).AddComponent<MailBoxManager>();
                else
                    m_Instance = new MailBoxManager();
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 매니져 프로세스 함수.
    /// </summary>
    public override void Process()
    { }

    /// <summary>
    /// 매니져 초기화 처리.
    /// </summary>
    public override void Initialize()
    {
        m_MailDataInformationList = new List<MailDataInformation>();   
    }

    /// <summary>
    /// 매니져 파괴.
    /// </summary>
    public override void Destroy()
    { }

    // 메시지 정리 함수.
    public void MailBoxInit()
    {
        m_MailDataInformationList.Clear();
    }

}
