/*
 * Holds one jewel socket change row: grade, maximum change count, cash price per change, and the
 * item index and price used for a reset. The table constructor sets every field once.
 */
using UnityEngine;

public class JewelSocketChangeData
{
    public int grade { get; private set;}       // 등급
    public int countMax { get; private set; }   // 최대 횟수
    public int price_Cash { get; private set; } // 세공 교체 시 캐쉬
    public int init_itemIndex { get; private set; } // 초기화 시 아이템. 템 코드
    public int price_Init { get; private set; }     // 초기화 시 비용

    /// <summary>
    /// Leaves every field at 0.
    /// </summary>
    public JewelSocketChangeData()
    {
    }

    public JewelSocketChangeData(int eIndex)
    {
        grade = CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_GetGRADE(eIndex);
        countMax = CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_COUNT_MAX(eIndex);
        price_Cash = CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_CASH_PRICE(eIndex);
        init_itemIndex = CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_INIT_STONE_INDEX(eIndex);
        price_Init = CExcelData_JEWEL_SOCKET_CHANGE_DATA.instance.JEWEL_SOCKET_CHANGE_DATABASE_GetCHANGE_INIT_PRICE(eIndex);
    }
}
