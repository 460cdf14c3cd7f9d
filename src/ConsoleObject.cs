/// <summary>
/// 디버그 콘솔. 입력한 줄을 받을 리스너들이 등록됩니다.
/// </summary>
public class ConsoleObject : DebugObject
{
    public delegate string ConsoleListener(string line);
    public static event ConsoleListener ConSoleOutPutListener;

    public ConsoleObject(string p_Name) : base(p_Name)
    {
        DebugPanel.instance.AddPanel(this);
    }
}
