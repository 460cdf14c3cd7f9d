/*
 * Reads one dismantle-table row: the output item index and a minimum and maximum output count.
 */
using UnityEngine;

public class ItemDismantleData
{
    public uint m_OutPutItemIndex { get; private set; }
    public int m_OutPutItemMinCount { get; private set; }
    public int m_OutPutItemMaxCount { get; private set; }

    public ItemDismantleData(int nExcelIndex)
    {        
        m_OutPutItemIndex = CExcelData_ITEM_DISMANTLE_DATA.instance.ITEM_DISMANTL_DATABASE_GetDIS_ITEM(nExcelIndex);

        string itemCount = CExcelData_ITEM_DISMANTLE_DATA.instance.ITEM_DISMANTL_DATABASE_GetMATERIAL_COUNT(nExcelIndex);
        // The count cell is split on the backtick and then on commas. Elements 0 and 1 become the
        // minimum and maximum, so at least two numbers are required.
        string countRange = UtilManager.instance.SplitString("`",itemCount);
        int[] counts = UtilManager.instance.SplitIntArr(",",countRange);

        m_OutPutItemMinCount = counts[0];
        m_OutPutItemMaxCount = counts[1];
    } 
}
