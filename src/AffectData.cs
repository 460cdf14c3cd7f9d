/*
 * Holds one affect: display text, value format, affect code and a numeric value, loaded from an
 * affect-table row or built directly from a code and value.
 */
using UnityEngine;

public class AffectData
{
    public string text { get; set; }
    public float value { get; set; }
    public string valueFormat { get; private set; }
    public eAffectCode affectCode { get; set; }

    public AffectData()
    {
    }

    // 테이블의 AffectData를 불러오는 생성자
    public AffectData(int nExcelIndex)
    {
        text = CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_TEXT(nExcelIndex);
        valueFormat = CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_VALUE(nExcelIndex);
        // Casting through byte keeps only the low 8 bits of the table index before it becomes the
        // enum.
        affectCode = (eAffectCode)(byte)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(nExcelIndex);
    }

    public AffectData(eAffectCode code, float optValue)
    {
        affectCode = code;
        value = optValue;
    }
}
