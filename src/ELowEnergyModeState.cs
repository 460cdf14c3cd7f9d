// NONE  : 기본 상태 ( 정상모드 )
// START : 모드 발동 ( 저전력모드에 처음 진입 )
// RESET : 모드 종료 ( 저전력모드가 끝나고 정상화면으로는 돌아왔지만 정상동작은 아직 안함 )
// WAITING : 대기   ( 발동 혹은 종료 직후 일설 시간 대기중 )
// ENTRY : 정상 모드로 진입 ( 정상 화면에 진입 처리중 )
// STOP : 정상 화면 진입 성공
public enum ELowEnergyModeState
{
	/// <summary>
	/// These run from NONE 0 to STOP 5, so reordering changes the stored numbers.
	/// </summary>
	NONE = 0,
	START,
	RESET,
	WAITING,
	ENTRY,
	STOP ,
}
