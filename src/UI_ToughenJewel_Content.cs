/*
 * Shows one jewel cell in the enhancement table. Awake finds its child widgets by path. Init
 * either fills them from an item and binds the click callback, or hides the info block and clears
 * click handlers for an empty cell. The parent screen reuses cells by setting m_nContentIndex and
 * calling Init again.
 */
using UnityEngine;
public class UI_ToughenJewel_Content : MonoBehaviour
{
    /// <summary>
    /// Position in the parent's sorted list, row * 2 + column.
    /// </summary>
    public int m_nContentIndex;

    private UILabel m_lbName;
    private UISprite m_spCheck;
    private UISprite m_spRankBack;
    private UISprite m_spItem;
    private UILabel m_lbToughen;
    private UIButton m_bt;
    private UILabel m_lbOption;

    private GameObject m_goActive;
    private void Awake()
    {
        m_lbName = transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
        m_spRankBack = transform.Find("UI_Info/Sp_Rank_Back").GetComponent<UISprite>();
        m_spItem = transform.Find("UI_Info/Sp_Item").GetComponent<UISprite>();
        m_spCheck = transform.Find("UI_Info/Sp_Check").GetComponent<UISprite>();
        m_lbToughen = transform.Find("UI_Info/Lb_Toughen").GetComponent<UILabel>();
        m_bt = transform.Find("Bt_Background").GetComponent<UIButton>();
        m_lbOption = transform.Find("UI_Info/UI_Option/Lb_Option").GetComponent<UILabel>();

        m_goActive = transform.Find("UI_Info").gameObject;
    }

    public void Init(ItemData itemData, EventDelegate.Callback callBack = null)//슬롯 초기화
    {
        if (itemData != null)//아이템이 있을 경우
        {
            SetItemData(itemData, callBack);
            m_goActive.SetActive(true);
        }
        else
        {
            m_goActive.SetActive(false);
            // Clearing handlers keeps a hidden cell from still calling the previous item's
            // callback.
            m_bt.onClick.Clear();
        }
    }

    public void SetCheck(bool bActive) //체크 표시 초기화
    {
        m_spCheck.gameObject.SetActive(bActive);
    }

    private void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
    {
        m_lbName.text = itemData.ItemNameId;
        m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        m_spItem.spriteName = itemData.SpriteName;
        m_spCheck.gameObject.SetActive(false);
        // Level 0 shows "-"; otherwise level 4, for example, shows "+4".
        m_lbToughen.text = (itemData.enchantLevel != 0 ? "+" + itemData.enchantLevel : "-");
        EventDelegate.Set(m_bt.onClick, callBack);
        // The rank backdrop uses one fixed sprite whatever the item's grade.
        m_spRankBack.spriteName = "img_ico_grade_D";
        m_lbOption.transform.parent.gameObject.SetActive(true);
        // Stat name and value on two lines, each prefixed with an NGUI color tag; the value is
        // taken at the current enchant level.
        string strName = "[6482DC]" + InventoryManager.instance.GetItemStatName(itemData);
        string strValue = "\n[FF9B28]" + InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);
        m_lbOption.text = strName + strValue;
    }
}
