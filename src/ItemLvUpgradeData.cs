/*
 * Holds one level-upgrade row: a Ctsg value and a float MaxValue, both read once from the table
 * and exposed read-only.
 */
using UnityEngine;

public class ItemLvUpgradeData
{
    private uint m_unCtsg; // 승급등급
    private float m_unMaxValue; // 레벨 최대치

    public ItemLvUpgradeData(int nExcelIndex)
    {
        m_unCtsg = CExcelData_ITEM_LV_UPGRADE_DATA.instance.ITEM_LV_UPGRADE_DATABASE_GetCTSG(nExcelIndex);
        m_unMaxValue = CExcelData_ITEM_LV_UPGRADE_DATA.instance.ITEM_LV_UPGRADE_DATABASE_GetMAX_VALUE(nExcelIndex);
    }//ItemLvUpgradeData()

    public uint Ctsg
    {
        get { return m_unCtsg; }
    }

    public float MaxValue
    {
        get { return m_unMaxValue; }
    }
    
}//ItemLvUpgradeData
