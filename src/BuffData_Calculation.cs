/// <summary>
/// 능력치를 더하거나 빼는 버프 (공격력/방어력/속도/도트 등).
/// </summary>
public class BuffData_Calculation : BuffData
{
    public void SettingBuff(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kInfo, int p_iHitIndex)
    {
        SettingBase(p_SourceChar, p_Controller, p_kInfo, p_iHitIndex);
        m_eBuffStyle = BUFF_STYLE.BUFF_STYLE_CALCULATION;
    }
}
