using System.Collections.Generic;

/// <summary>
/// 디버그 패널 항목의 기반. 이름, 버튼 이벤트 목록, 하위 항목을 가집니다.
/// </summary>
public abstract class DebugObject
{
    public string m_strName;
    public List<DebugObjectEvent> m_listEvent = new List<DebugObjectEvent>();
    public List<DebugObject> m_listChild = new List<DebugObject>();

    public DebugObject(string p_Name)
    {
        m_strName = p_Name;
    }

    public virtual void Init() { }
    public virtual void Update() { }

    public void AddParambject(DebugObjectEvent p_Event)
    {
        m_listEvent.Add(p_Event);
    }

    public void AddChildObject(DebugObject p_Child)
    {
        m_listChild.Add(p_Child);
    }
}
