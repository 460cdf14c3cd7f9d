//! 상점 팝업 데이터 (POPUP_SHOP_DATA 한 줄)
public class PopupShopData
{
    public byte Index { get; private set; }
    public uint ShopIndex { get; private set; }
    public uint ViewFloor { get; private set; }
    public string Title { get; private set; }
    public string Name { get; private set; }
    public string Desc1 { get; private set; }
    public string Desc2 { get; private set; }
    public string Icon { get; private set; }
    public string Atlas { get; private set; }

    /// <summary>
    /// nExcelIndex picks the row of the POPUP_SHOP_DATA table, while Index is the value read from
    /// that row's INDEX column, so the two need not be equal. Every property is read once here and
    /// cannot change afterwards.
    /// </summary>
    public PopupShopData(int nExcelIndex)
    {
        // All columns come from the shared table instance; nothing here creates or loads the
        // table.
        CExcelData_POPUP_SHOP_DATA t = CExcelData_POPUP_SHOP_DATA.instance;
        Index = t.POPUP_SHOP_DATABASE_GetINDEX(nExcelIndex);
        ShopIndex = t.POPUP_SHOP_DATABASE_GetSHOP_DATA_INDEX(nExcelIndex);
        ViewFloor = t.POPUP_SHOP_DATABASE_GetVIEW_FLOOR(nExcelIndex);
        Title = t.POPUP_SHOP_DATABASE_GetTITLE(nExcelIndex);
        Name = t.POPUP_SHOP_DATABASE_GetNAME(nExcelIndex);
        Desc1 = t.POPUP_SHOP_DATABASE_GetDESC1(nExcelIndex);
        Desc2 = t.POPUP_SHOP_DATABASE_GetDESC2(nExcelIndex);
        Icon = t.POPUP_SHOP_DATABASE_GetICON(nExcelIndex);
        Atlas = t.POPUP_SHOP_DATABASE_GetATLAS(nExcelIndex);
    }
}
