/*
 * Holds one level-price row behind read-only properties. MaterialNextDataInfo finds rows by Tgl,
 * spends Exp as the experience needed to pass a level, and multiplies EnchantPrice by the number
 * of materials.
 */
using UnityEngine;

public class ItemLvPriceData
{
    private uint m_unTgl; // 소재 레벨 { key }
    private uint m_unExp; // 소재 획득 경험치
    private uint m_unEnchantPrice;// 강화 가격
    private ushort m_usMaterialCount; // 소모할 소재 개수

    public ItemLvPriceData(int nExcelIndex)
    {
        m_unTgl = CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetTGL(nExcelIndex);
        m_unExp = CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetEXP(nExcelIndex);
        m_unEnchantPrice = CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetENCHANT_PRICE(nExcelIndex);
        m_usMaterialCount = CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetMATERIAL_COUNT(nExcelIndex);
    }//ItemLvPriceData()

    public uint Tgl
    {
        get { return m_unTgl; }
    }

    public uint Exp
    {
        get { return m_unExp; }
    }

    public uint EnchantPrice
    {
        get { return m_unEnchantPrice; }
    }

    public ushort MaterialCount
    {
        get { return m_usMaterialCount; }
    }

}//class ItemLvPriceData
