/// <summary> 가챠 시스템 문구 타입</summary>
/// NOT_USED               : 사용하지 않는 타입
/// open                   : 구매하기
/// retry                  : 추가뽑기
/// summonConfirm          : 소환창 확인
/// close                  : 닫기
public enum EGachaLocalTextKey
{
	/// <summary>
	/// NOT_USED is pinned to -1 so that open starts at 0 and the real keys run 0 to 3.
	/// </summary>
	NOT_USED  = -1,
    open,
    retry,
    summonConfirm,
    close,
}
