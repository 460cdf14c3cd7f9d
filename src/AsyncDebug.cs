/// <summary>
/// UI_ChangeItemSocket 에서 Debug 대신 쓰는 로그. UnityEngine.Debug 로 넘깁니다.
/// </summary>
public static class AsyncDebug
{
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }
}
