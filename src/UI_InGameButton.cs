using UnityEngine;

/// <summary>
/// 인게임 스킬 버튼 하나. 잠금 표시와 입력 막기를 가집니다.
/// </summary>
public class UI_InGameButton : MonoBehaviour
{
    public GameObject m_goLock;
    public bool m_bBlock;

    public void SetBlock(bool bBlock)
    {
        m_bBlock = bBlock;
        BoxCollider kCollider = GetComponent<BoxCollider>();
        if (kCollider != null)
            kCollider.enabled = !bBlock;
    }
}
