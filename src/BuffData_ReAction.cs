/// <summary>
/// 넉백/에어본/기절 같은 피격 반응 버프.
/// </summary>
public class BuffData_ReAction : BuffData
{
    /// <summary>
    /// Hides BuffData's eReActionType with two values of its own; m_iReActionType and SettingBuff
    /// use this nested type, not the base one.
    /// </summary>
    public new enum eReActionType { REACTION, CROWDCONTROL }

    public eReActionType m_iReActionType;

    public void SettingBuff(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kInfo, int p_iHitIndex, eReActionType p_eType)
    {
        SettingBase(p_SourceChar, p_Controller, p_kInfo, p_iHitIndex);
        m_eBuffStyle = BUFF_STYLE.BUFF_STYLE_REACTION;
        m_iReActionType = p_eType;
    }
}
