/// <summary>RandomBoxTier 유닛모델의 티어 구분 정수값이 정의된 enum타입</summary>
/// NORMAL   : 노말
/// HIGH     : 하이
/// PREMIUM  : 프리미엄
/// ROYAL    : 로얄
public enum ERandomBoxTier
{
    /// <summary>
    /// NORMAL is pinned to 901, so the others are 902, 903 and 904.
    /// </summary>
    NORMAL = 901,
    HIGH,
    PREMIUM,
    ROYAL,
}
