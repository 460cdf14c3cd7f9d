/// <summary>
/// Wraps an ItemData for the shop screens and exposes its display fields and stats. Attack, Defence
/// and Hp are recomputed on each read at the current enchant level, while the Next stats and Atlas
/// are computed once in InsertItemData for the level above. Clear nulls the item, so the forwarding
/// properties must not be read again until InsertItemData runs.
/// </summary>
public class ItemDataExtension : System.IDisposable
{
    private const int NEXT_LEVEL = 1;

    private ItemData m_kItemData;

    public ItemDataExtension()
    {
    }

    public ItemData ItemData
    {
        get { return m_kItemData; }
    }

    public UIAtlas Atlas { get; private set; }
    public string SpriteName { get { return m_kItemData.SpriteName; } }
    public string ItemName { get { return m_kItemData.ItemNameId; } }
    public ItemData.eGRADE Grade { get { return m_kItemData.Grade; } }
    public int EnchantLv { get { return m_kItemData.enchantLevel; } }
    public int EnchantMaxLv { get { return m_kItemData.MaxLevel; } }
    public ItemData.eITEM_SUB_KIND SubKind { get { return m_kItemData.ItemSubKind; } }
    public float Attack { get { return InGameItemManager.instance.GetLevelUp_WeaponAttack(SubKind, EnchantLv, ItemData.baseItemAttack, Grade); } }
    public float Defence { get { return InGameItemManager.instance.GetLevelUp_Defense(SubKind, EnchantLv, ItemData.baseItemDefense, Grade); } }
    public float Hp { get { return InGameItemManager.instance.GetLevelUp_HP(SubKind, EnchantLv, ItemData.baseItemMaxHP, Grade); } }
    public float AttackNext { get; private set; }
    public float DefenceNext { get; private set; }
    public float HpNext { get; private set; }

    public void InsertItemData(ItemData kItemData)
    {
        m_kItemData = kItemData;
        // Next stats use the level one above the current one. Example: enchantLevel 4 gives stats
        // for level 5.
        int nNextLevel = kItemData.enchantLevel + NEXT_LEVEL;

        AttackNext = InGameItemManager.instance.GetLevelUp_WeaponAttack(SubKind, nNextLevel, kItemData.baseItemAttack, Grade);
        DefenceNext = InGameItemManager.instance.GetLevelUp_Defense(SubKind, nNextLevel, kItemData.baseItemDefense, Grade);
        HpNext = InGameItemManager.instance.GetLevelUp_HP(SubKind, nNextLevel, kItemData.baseItemMaxHP, Grade);

        // The atlas is looked up once by name and kept until the next InsertItemData or Clear.
        Atlas = ResourceManager.instance.GetAtlas(m_kItemData.AtlasName);
    }

    public bool Equal(ItemData kItemData)
    {
        return (m_kItemData == kItemData);
    }

    public void Clear()
    {
        m_kItemData = null;
        Atlas = null;

        // The Next stats are zeroed with the item so a cleared wrapper shows no stale preview.
        AttackNext = 0;
        DefenceNext = 0;
        HpNext = 0;
    }

    #region Destroy
    private void Destroy()
    {

    }

    public void Dispose()
    {
        Destroy();
    }
    #endregion
}
