/// <summary>
/// 이름만 보여주는 디버그 패널 버튼.
/// </summary>
public class CommonBtnObject : DebugObject
{
    public CommonBtnObject(string p_Name) : base(p_Name) { }
}
