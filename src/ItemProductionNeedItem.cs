/*
 * One material slot on the crafting screen. Awake finds its button, icon sprite, count label and
 * grade background among its children. ShowItem loads the material's icon and writes owned/needed
 * counts. Empty hides the icon and label but leaves the background showing. The TweenAlpha
 * properties expose the tweens on those parts for fading.
 */
using UnityEngine;

public class ItemProductionNeedItem : MonoBehaviour
{
    private UIButton		m_btSlot;
    private UISprite		m_spItem;
    private UILabel			m_lbName;

    public TweenAlpha TweenAlpha_Item{
        get { return m_spItem.GetComponent<TweenAlpha>(); }
    }

    public TweenAlpha TweenAlpha_Background{
        // m_spBackground is only assigned in Awake, so this property is valid only after Awake has
        // run.
        get { return m_spBackground.GetComponent<TweenAlpha>(); }
    }

    public TweenAlpha TweenAlpha_Name{
        get { return m_lbName.GetComponent<TweenAlpha>(); }
    }

    private UISprite m_spBackground;

    private void Awake()
    {
        m_btSlot				= gameObject.GetComponent<UIButton>();
        m_spItem				= transform.FindChild( "Sp_Item" ).GetComponent<UISprite>();
        m_lbName				= transform.FindChild( "Lb_Name" ).GetComponent<UILabel>();
        m_spBackground          = transform.Find("Sp_Grade").GetComponent<UISprite>();
    }

    public void Empty()
    {
        // Clears any click handlers, so an empty slot does nothing when pressed.
        m_btSlot.onClick.Clear();

        m_spItem.gameObject.SetActive( false );
        m_lbName.gameObject.SetActive( false );
    }
    public void ShowItem( ProductionMaterialItemData p_MaterialItem )
    {
        // ShowItem also clears click handlers, so a filled slot has no click action.
        m_btSlot.onClick.Clear();
        
        // The icon comes from a generated item for the code, not from the inventory stack, so it
        // shows even when none are owned.
        ItemData Item			= ItemManager.instance.GenerateItem((uint)p_MaterialItem.nItemCode);

        m_spItem.atlas			= ResourceManager.instance.GetAtlas( Item.AtlasName );
        m_spItem.spriteName		= Item.SpriteName;

        ItemData InventoryItem	= InventoryManager.instance.GetInventoryItemByUnCode( ( uint )p_MaterialItem.nItemCode );
        string itemNameText		= Item.ItemNameId;
        // A material absent from the inventory counts as 0, e.g. needing 5 with none owned shows
        // "0/5".
        long itemCount          = InventoryItem == null ? 0 : InventoryItem.m_nCurrentStackCount;
        m_lbName.text = string.Format("{0}/{1}", itemCount, p_MaterialItem.nItemNeedCount);

        m_spItem.gameObject.SetActive( true );
        m_lbName.gameObject.SetActive( true );
    }
}
