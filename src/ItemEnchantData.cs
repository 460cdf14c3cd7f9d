/*
 * Reads one enchant-table row: a grade index, an enchant level and four rates labeled low, middle,
 * high and highest. Private setters keep all values fixed after construction.
 */
using UnityEngine;

public class ItemEnchantData
{
    /// <summary>
    /// Holds the table's grade index as a plain int, not as an ItemData.eGRADE.
    /// </summary>
    public int m_ItemGrade { get; private set; }
    public int m_EnchantLevel { get; private set; }
    public float m_EnchantRate_Low { get; private set; }
    public float m_EnchantRate_Middle { get; private set; }
    public float m_EnchantRate_High { get; private set; }
    public float m_EnchantRate_Highest { get; private set; }

    public ItemEnchantData(int nExcelIndex)
    {
        m_ItemGrade = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetENCHANT_GRADE_INDEX(nExcelIndex);
        m_EnchantLevel = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetENCHANT_LEVEL(nExcelIndex);
        m_EnchantRate_Low = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetLOW_ENCHANT_RATE(nExcelIndex);
        m_EnchantRate_Middle = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetMIDDLE_ENCHANT_RATE(nExcelIndex);
        m_EnchantRate_High = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetHIGH_ENCHANT_RATE(nExcelIndex);
        m_EnchantRate_Highest = CExcelData_ITEM_ENCHANT_DATA.instance.ITEM_ENCHANT_DATABASE_GetHIGHEST_ENCHANT_RATE(nExcelIndex);
    }
}
