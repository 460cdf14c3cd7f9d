/*
 * Builds one set-bonus record from the set item table row at nExcelIndex, copying its index, name
 * id and count and turning its effect text into an AffectData.
 */
using UnityEngine;

public class SetItemData
{
    public SetItemData(int nExcelIndex)
    {
        setIndex = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetSET_INDEX(nExcelIndex);
        setNameId = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetSET_NAME_ID(nExcelIndex);
        setCount = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetSET_COUNT(nExcelIndex);
        string strData = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetSET_AFFECT(nExcelIndex);
        // For "7,2.5" the affect comes from GetAffect(7) and gets value 2.5; text with no comma
        // throws when index 1 is read.
        string[] resultData = strData.Split(',');
        affect = CDataManager.GetAffect(int.Parse(resultData[0]));
        affect.value = float.Parse(resultData[1]);
    }
    public int setIndex { get; private set; } // 세트 그룹 인덱스
    public string setNameId { get; private set; } // 세트 그룹 이름
    public byte setCount { get; private set; } // 세트 그룹에 포함된 세트 갯수
    public AffectData affect { get; private set; } // 세트 효과
}
