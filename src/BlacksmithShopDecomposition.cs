/// <summary>
/// Holds one reusable ItemDataExtension for decomposition; ItemExtraction clears it and reloads it
/// with the given item, so each call returns the same instance with new contents.
/// </summary>
public class BlacksmithShopDecomposition : System.IDisposable
{
    private ItemDataExtension m_kCurrentItem;

    public BlacksmithShopDecomposition()
    {
        m_kCurrentItem = new ItemDataExtension();
    }

    public ItemDataExtension CurrentItem
    {
        get { return m_kCurrentItem; }
    }

    public ItemDataExtension ItemExtraction(ItemData kItemData)
    {
        m_kCurrentItem.Clear();
        m_kCurrentItem.InsertItemData(kItemData);

        return m_kCurrentItem;
    }

    #region Destroy
    private void Destroy()
    {
        m_kCurrentItem = null;
    }

    public void Dispose()
    {
        Destroy();
    }
    #endregion
}
