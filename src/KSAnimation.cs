using UnityEngine;

/// <summary>
/// 캐릭터 프리팹에 붙는 애니메이션 컴포넌트. DPadMovePlayer는 이것이 붙은 뒤에 이동을 시작한다.
/// </summary>
public class KSAnimation : MonoBehaviour
{
}
