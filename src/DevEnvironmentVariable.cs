using UnityEngine;

public static class DevEnvironmentVariable
{
    /// <summary>
    /// 서버 주소 바꾸기
    /// </summary>
    public static EDSDServer CONNECTION_SERVER = EDSDServer.DEV_199;

    public static string CONNECTION_ID = "tester01";
}
