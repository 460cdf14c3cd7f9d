/*
 * Fills one row of a jewel selection popup from an ItemData: icon, grade background, stat text,
 * grade-colored name and a click handler, with the check mark hidden. The row keeps the position
 * index it was given, so the click handler's owner can tell rows apart. SetCheck toggles the mark
 * afterwards, and Init must run first.
 */
using UnityEngine;

public class UI_EquipJewelPopup_Content : MonoBehaviour
{
    private int m_nIndex = 0;
    public int Index
    {
        get { return m_nIndex; }
    }

    private UISprite m_spCheck = null;

    public void Init(ItemData jewel, int nContentIndex, EventDelegate.Callback callBack)
    {
        m_nIndex = nContentIndex;

        // Background
        UIButton buttonBackground = transform.Find("Bt_Background").GetComponent<UIButton>();
        // EventDelegate.Set replaces any earlier handlers, so calling Init again on a reused row
        // leaves a single callback.
        EventDelegate.Set(buttonBackground.onClick, callBack);

        // Icon
        UISprite iconSprite = transform.Find("UI_Info/Sp_Item").GetComponent<UISprite>();
        iconSprite.atlas = ResourceManager.instance.GetAtlas(jewel.AtlasName);
        iconSprite.spriteName = jewel.SpriteName;

        // Rank
        UISprite backgroundSprite = transform.Find("UI_Info/Sp_Rank_Back").GetComponent<UISprite>();
        // With grade NONE the rank background keeps the prefab's sprite. Otherwise the lowercased
        // enum name is spliced into the sprite name, so a grade named Rare yields "item_rare_gd".
        if (jewel.Grade != ItemData.eGRADE.NONE)
        {
            backgroundSprite.spriteName = "item_" + jewel.Grade.ToString().ToLower() + "_gd";
        }

        // Check
        m_spCheck = transform.Find("UI_Info/Sp_Check").GetComponent<UISprite>();
        m_spCheck.gameObject.SetActive(false);

        // Option
        UILabel enchantStatName = transform.Find("UI_Info/UI_Option/Lb_Option").GetComponent<UILabel>();
        string szEnchantStatName = InventoryManager.instance.GetItemStatName(jewel);
        string szEnchantStatValue = InventoryManager.instance.GetItemStatValue(jewel, jewel.enchantLevel);
        enchantStatName.text = szEnchantStatName + "\n" + szEnchantStatValue;

        // New
        transform.Find("UI_Info/Sp_New").gameObject.SetActive(false);

        // Name
        UILabel nameLabel = transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
        Color resultColor = ItemManager.instance.GetColorOfGrade(jewel.Grade);
        nameLabel.color = resultColor;
        nameLabel.text = jewel.ItemNameId;
    }

    public void SetCheck(bool bActive)
    {
        // Before Init the sprite is null and this call does nothing.
        if(m_spCheck != null)
        {
            m_spCheck.gameObject.SetActive(bActive);
        }
    }
}
