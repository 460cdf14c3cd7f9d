/// <summary>
/// 디버그 패널 버튼 하나: 이름과 눌렀을 때 부를 함수.
/// </summary>
public class DebugObjectEvent
{
    public delegate int DebugEvent(int p_iOption);

    public string m_strName;
    public DebugEvent m_Event;

    public DebugObjectEvent(string p_Name, DebugEvent p_Event)
    {
        m_strName = p_Name;
        m_Event = p_Event;
    }

    public int Execute(int p_iOption)
    {
        return m_Event != null ? m_Event(p_iOption) : 0;
    }
}
