/// <summary>
/// 캐릭터가 쓸 수 있는 스킬 하나의 정보 (스킬 테이블 행).
/// </summary>
public class CAttackInfo
{
    public SkillDataInfo.SkillInfo skillinfo;
}
