/// <summary>
/// 캐릭터의 기타(ETC) 동작 상태: 로비에서 가끔 하는 감정 동작 등.
/// </summary>
public class ObjectState_ETC
{
    public enum eSTATE
    {
        HAPTIC,
    }
}
