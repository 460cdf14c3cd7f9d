/// <summary> 가챠 시스템 상세보기 팝업 문구 타입 </summary>
/// gachaPopupTitle         : 상세보기 제목
/// gachaPopupDesc          : 기본 스탯
/// gachaPopupDescUpgrade   : 성장 스탯
/// Upgrade keys must stay contiguous and directly after gachaPopupDescUpgrade; MakeContents derives star counts from their positions.
public enum EGachaPopupLocalTextKey
{
    gachaPopupTitle,
    gachaPopupDesc,
    gachaPopupDescUpgrade,
    /// <summary>
    /// The upgrade keys sit right after gachaPopupDescUpgrade (2), so the offset from it is the
    /// star count. For example, gachaPopupDescUpgrade_3 (5) minus 2 gives 3.
    /// </summary>
    gachaPopupDescUpgrade_1,
    gachaPopupDescUpgrade_2,
    gachaPopupDescUpgrade_3,
    gachaPopupDescUpgrade_4,
    /// <summary>
    /// The last key is 7, an offset of 5, which matches SummonValues.SUMMON_GRADE_MAX.
    /// </summary>
    gachaPopupDescUpgrade_5,
}
