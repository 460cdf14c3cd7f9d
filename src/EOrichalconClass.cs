/// <summary>
/// 현재 강화구슬 판매 클래스는 VIP 클래스와 공용으로 사용하므로
/// siteConstant.itemClass의 맨 앞에 '1'과 같이 넘버를 부여했습니다.
/// 클래스 번호의 맨 마지막 번호가 1이면 하급, 2면 중급입니다.
/// </summary>
public enum EOrichalconClass
{
    ORICHALCON_BOTTOM = 10001,
    ORICHALCON_MIDDLE = 10002,
    /// <summary>
    /// These follow the same last-digit pattern: 3 is HIGH and 4 is HIGHEST.
    /// </summary>
    ORICHALCON_HIGH = 10003,
    ORICHALCON_HIGHEST = 10004,
}
