/// <summary>
/// 파티 슬롯 형태의 타입입니다.
/// </summary>
public enum EPartySlotType
{
    /// <summary>
    /// NONE is pinned to -1 so that LEADER is 0 and MEMBER is 1.
    /// </summary>
    NONE = -1,
    LEADER,             // 파티 모자이크 가장 큰 1개
    MEMBER,             // 파티 모자이크 작은 3개 슬롯
}
