/*
 * Shows an upgraded equipment item: its icon, name, sell price, enchant progress and a scrollable
 * option list. Awake adds the icon setter and table helper and wires the table's arrows. Init then
 * stores the item, fills the fixed fields and registers InitContents, which the table calls to
 * build row text from the stored item. The experience bar, its label and the enchant label are
 * located in Init and exposed through public properties.
 */
using ObteVex;
using UnityEngine;

public class UI_ToughenResultInformationLayer : BaseUIComponent
{
    private ItemData m_selectedEquipItem;
    private UI_ItemIconSetter m_ItemIcon;
    private KSTableUtil m_TableUtil;
    private UISlider m_pbExp;
    private UILabel m_lbExp;
    private UILabel m_lbImprove;

    public ItemData SelectedEquipItem 
	{ 
        get
        {
            return m_selectedEquipItem;
        }
    }

    private void Awake()
    {
        m_ItemIcon = transform.Find("UI_ItemInfo/UI_Slot").gameObject.AddComponent<UI_ItemIconSetter>();
        m_TableUtil = transform.Find("UI_Info").gameObject.AddComponent<KSTableUtil>();
        UISprite spUp = transform.Find("UI_Info/Sp_UpArrow").GetComponent<UISprite>();
        UISprite spDown = transform.Find("UI_Info/Sp_DownArrow").GetComponent<UISprite>();
        m_TableUtil.SetArrow(spUp, spDown);
    }

    public void Init(ItemData equipItem)
    {
        m_selectedEquipItem = equipItem;
        var btItem = m_ItemIcon.transform.Find("Bt_Item").GetComponent<UIButton>();
        var spGrade = m_ItemIcon.transform.Find("Sp_Level").GetComponent<UISprite>();
        var lbLevel = m_ItemIcon.transform.Find("Lb_Number").GetComponent<UILabel>();
        var lbRank = m_ItemIcon.transform.Find("Lb_Rank").GetComponent<UILabel>();
        m_ItemIcon.Init(btItem,spGrade, lbLevel, null, lbRank);
		m_ItemIcon.SetItem(equipItem, null);

        UILabel lb = transform.Find("UI_ItemInfo/Lb_Name").GetComponent<UILabel>();
        lb.text = equipItem.ItemNameId;
        lb = transform.Find("UI_ItemInfo/Lb_Price").GetComponent<UILabel>();
        lb.text = equipItem.PriceSell.ToString();
        // InitContents reads m_selectedEquipItem, which is why the item is stored at the top of
        // Init before this registration.
        m_TableUtil.SetInit(InitContents);

        m_pbExp = transform.FindChild("Pb_Exp").GetComponent<UISlider>();
        m_lbExp = m_pbExp.transform.FindChild("Lb_Exp").GetComponent<UILabel>();
        m_lbImprove = transform.FindChild("UI_ImproveInfo/Label").GetComponent<UILabel>();
        // With enchantLevel 3 and MaxLevel 10 the label reads "강화차수 3/10".
        m_lbImprove.text = "강화차수 " + equipItem.enchantLevel + "/" + equipItem.MaxLevel;
    }

    /// <summary>
    /// Shows name, price and icon like the one-item overload, but through an icon setter and table
    /// helper it adds itself, and calls SetInit without a row callback.
    /// </summary>
    public void Init(ItemData equipItem, ItemData equipItem2)
    {
        m_selectedEquipItem = equipItem;
        var itemIcon = transform.Find("UI_ItemInfo/UI_Slot").gameObject.AddComponent<UI_ItemIconSetter>();
        var btItem = itemIcon.transform.Find("Bt_Item").GetComponent<UIButton>();
        var spGrade = itemIcon.transform.Find("Sp_Level").GetComponent<UISprite>();
        var lbLevel = itemIcon.transform.Find("Lb_Number").GetComponent<UILabel>();
        itemIcon.Init(btItem, spGrade, lbLevel);
		itemIcon.SetItem(equipItem, null);

        UILabel lb = transform.Find("UI_ItemInfo/Lb_Name").GetComponent<UILabel>();
        lb.text = equipItem.ItemNameId;
        lb = transform.Find("UI_ItemInfo/Lb_Price").GetComponent<UILabel>();
        lb.text = equipItem.PriceSell.ToString();
        KSTableUtil tableUtil = transform.Find("UI_Info").gameObject.AddComponent<KSTableUtil>();
        tableUtil.SetInit();
        UISprite spUp = transform.Find("UI_Info/Sp_UpArrow").GetComponent<UISprite>();
        UISprite spDown = transform.Find("UI_Info/Sp_DownArrow").GetComponent<UISprite>();
        tableUtil.SetArrow(spUp, spDown);

        UISlider pbExp = transform.FindChild("Pb_Exp").GetComponent<UISlider>();
        lb = pbExp.transform.FindChild("Lb_Exp").GetComponent<UILabel>();
    }

    public UISlider pbExp
    {
        get { return m_pbExp; }
        set { m_pbExp = value; }
    }

    public UILabel lbExp
    {
        get { return m_lbExp; }
        set { m_lbExp = value; }
    }

    public UILabel lbImprove
    {
        get { return m_lbImprove; }
        set { m_lbImprove = value; }
    }

    /// <summary>
    /// Table row callback; both index arguments are ignored, so every row gets the full option text
    /// rebuilt from m_selectedEquipItem.
    /// </summary>
    void InitContents(GameObject go, int nWrapIndex, int nRealIndex)
    {
        UILabel lbOption = go.transform.Find("Label").GetComponent<UILabel>();
        string strOption = string.Empty;

        // The blue header is added only when the item has random options; [0000ff]...[-] is NGUI
        // color markup.
        if (m_selectedEquipItem.m_randomOptions.Count > 0)
        {
            strOption = "[0000ff]아이템 옵션[-]\n\n";
        }

        for (int i = 0; i < m_selectedEquipItem.m_randomOptions.Count; ++i)
        {
            string name = m_selectedEquipItem.m_randomOptions[i].text;
            // Values are truncated by the int cast, so an option "ATK" at 12.9 prints "ATK +12".
            int value = (int)m_selectedEquipItem.m_randomOptions[i].value;
            strOption += string.Format("{0} +{1}\n", name, value);
        }

        // A blank line always separates item options from socket sections, even when no item
        // options exist.
        strOption += "\n";

        // 보석 옵션
        for (int i = 0; i < m_selectedEquipItem.m_jewels.Length; ++i)
        {
            // Empty sockets are skipped, but the header number stays 1-based by array position, so
            // a jewel only at index 2 shows as "소켓 3옵션".
            if (null != m_selectedEquipItem.m_jewels[i])
            {
                strOption += string.Format("[0000ff]소켓 {0}옵션[-]\n\n", i + 1);

                for (int j = 0; j < m_selectedEquipItem.m_jewels[i].m_randomOptions.Count; ++j)
                {
                    string name = m_selectedEquipItem.m_jewels[i].m_randomOptions[j].text;
                    int value = (int)m_selectedEquipItem.m_jewels[i].m_randomOptions[j].value;
                    strOption += string.Format("{0} +{1}\n", name, value);
                }
            }
        }
        lbOption.text = strOption;
    }
}
