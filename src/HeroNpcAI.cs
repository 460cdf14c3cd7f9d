using UnityEngine;

/// <summary>
/// 플레이어 소환수(영웅 NPC)의 AI. NPC AI 의 탐색/이동/패턴을 그대로 쓰고 정지 거리만 받습니다.
/// </summary>
public class HeroNpcAI : NpcAI
{
    public void SetMoveState(Vector3 p_TargetPos, float p_fStopDistance)
    {
        SetMoveState(p_TargetPos, null, p_fStopDistance);
    }
}
