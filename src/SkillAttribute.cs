/// <summary>
/// Holds one row of the skill attribute table, read by row index into read-only properties,
/// together with a plain holder for combo values.
/// </summary>
public class SkillAttributeData
{
    /// <summary>
    /// Every property is read from the CExcelData_SKILL_ATTRIBUTE_DATA singleton at the same index.
    /// The setters are private, so the values cannot change after construction.
    /// </summary>
    public SkillAttributeData(int nExcelIndex)
    {
        SkillCode = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetSKILL_CODE(nExcelIndex);
        AttributeLevel = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_LEVEL(nExcelIndex);
        AttributePoint = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_POINT(nExcelIndex);
        AttributePos = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_POS(nExcelIndex);
        AddAffectId = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetADD_AFFECT_ID(nExcelIndex);
        AffectValue = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetAFFECT_VALUE(nExcelIndex);
        AffectIcon = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetAFFECT_ICON(nExcelIndex);
        AttributeText = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_TEXT(nExcelIndex);
        AttributeName = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_NAME(nExcelIndex);
    }

    public int SkillCode { get; private set; }
    public int AttributeLevel { get; private set; }
    public int AttributePoint { get; private set; }
    public int AttributePos { get; private set; }
    public int AddAffectId { get; private set; }
    public float AffectValue { get; private set; }
    public uint AffectIcon { get; private set; }
    public string AttributeText { get; private set; }
    public string AttributeName { get; private set; }
}

/// <summary>
/// Four public ints with no constructor; each starts at zero until a caller assigns it.
/// </summary>
public class SkillComboSet 
{
    public int start_attack;
    public int Normal;
    public int Good;
    public int Perfect;

}
