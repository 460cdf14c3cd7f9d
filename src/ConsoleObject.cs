/// <summary>
/// 디버그 콘솔. 입력한 줄을 등록된 리스너들에게 보내고 돌아온 답을 기록합니다.
/// </summary>
public class ConsoleObject : DebugObject
{
    public delegate string ConsoleListener(string line);
    public static event ConsoleListener ConSoleOutPutListener;

    public System.Collections.Generic.List<string> m_listLog = new System.Collections.Generic.List<string>();

    public ConsoleObject(string p_Name) : base(p_Name)
    {
        DebugPanel.instance.AddPanel(this);
    }

    public void Input(string line)
    {
        m_listLog.Add(line);
        if (ConSoleOutPutListener == null)
            return;
        foreach (ConsoleListener kListener in ConSoleOutPutListener.GetInvocationList())
        {
            string strReply = kListener(line);
            if (!string.IsNullOrEmpty(strReply))
                m_listLog.Add(strReply);
        }
    }
}
