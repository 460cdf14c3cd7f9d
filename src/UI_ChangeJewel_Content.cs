/*
 * Displays one jewel row in the change popup: icon, coloured name, option name and value, an
 * optional gain arrow, and a check mark. Awake caches the child widgets, and InitJewelContent
 * fills them and binds the row's click. The popup later calls SetDiffValue and SetActiveCheckBox
 * to update the row.
 */
using UnityEngine;

public class UI_ChangeJewel_Content : MonoBehaviour
{

    ItemData        m_JewelItem;

    UISprite        m_spJewelIcon;
    UISprite        m_spJewelOptionDiff;
    UILabel         m_lbJewelName;
    UILabel         m_lbJewelOption;
    UILabel         m_lbJewelOptionValue;
    UILabel         m_lbJewelOptionDiff;

    GameObject      m_CheckBoxObj;

    /// <summary>
    /// Real index in the popup's candidate list, which the popup compares to decide which row is
    /// checked.
    /// </summary>
    public int      m_nIndex { get; private set; }
    void Awake()
    {
        m_spJewelIcon       = transform.FindChild("UI_Info/Sp_Jewel").GetComponent<UISprite>();
        m_spJewelOptionDiff = transform.FindChild("UI_Info/Sp_Arrow").GetComponent<UISprite>();
        m_lbJewelName       = transform.FindChild("UI_Info/Lb_Name").GetComponent<UILabel>();
        m_lbJewelOption     = transform.FindChild("UI_Info/Lb_Option").GetComponent<UILabel>();
        m_lbJewelOptionValue = transform.FindChild("UI_Info/Lb_OptionValue").GetComponent<UILabel>();
        m_lbJewelOptionDiff = transform.FindChild("UI_Info/Lb_OptionValueDiff").GetComponent<UILabel>();

        m_CheckBoxObj       = transform.FindChild("Sp_Check").gameObject;

        // Rows start unchecked; the popup turns the mark on for the selected index.
        SetActiveCheckBox(false);

    }


    void Update()
    {

    }

    public void InitJewelContent(ItemData jewelItem, float diffValue, int nContentIndex, EventDelegate.Callback callBack)
    {
        // A null item leaves the row untouched, including its index and click binding.
        if (jewelItem != null)
        {
            m_JewelItem = jewelItem;
            m_nIndex = nContentIndex;
            UIButton btBackGround = transform.Find("Bt_Background").GetComponent<UIButton>();
            // Set replaces any earlier click handler, so a reused row calls only the latest
            // callback.
            EventDelegate.Set(btBackGround.onClick, callBack);

            string strColor = ItemManager.instance.GetGradeColor16(jewelItem.Grade);;
            m_spJewelIcon.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
            m_spJewelIcon.spriteName = jewelItem.SpriteName;
            m_lbJewelName.text = string.Format(strColor+"{0}[-]", jewelItem.ItemNameId);
			m_lbJewelOption.text = CDataManager.m_affectCodeNameDic[jewelItem.m_randomOptions[0].affectCode];
            // Flat-add sub-kinds show the value truncated to int; other kinds show the float.
            if (jewelItem.ItemSubKind == ItemData.eITEM_SUB_KIND.JEWEL_DEFENCE_ADD || 
                jewelItem.ItemSubKind == ItemData.eITEM_SUB_KIND.JEWEL_ATTACK_ADD ||
                jewelItem.ItemSubKind == ItemData.eITEM_SUB_KIND.JEWEL_HP_ADD)
            {
                m_lbJewelOptionValue.text = string.Format(jewelItem.m_randomOptions[0].valueFormat, (int)jewelItem.m_randomOptions[0].value);
            }
            else
            {
                m_lbJewelOptionValue.text = string.Format(jewelItem.m_randomOptions[0].valueFormat, jewelItem.m_randomOptions[0].value);
            }

            SetDiffValue(diffValue);

        }
        
    }

    public void SetDiffValue(float diffValue)
    {
        // Only a positive gain shows, with three decimals: 2.5 becomes 2.500. Zero or less hides
        // both the label and the arrow.
        if (diffValue > 0)
        {
            m_lbJewelOptionDiff.text = string.Format("{0:0.000}", diffValue);
            m_lbJewelOptionDiff.gameObject.SetActive(true);
            m_spJewelOptionDiff.gameObject.SetActive(true);
        }
        else
        {
            m_lbJewelOptionDiff.gameObject.SetActive(false);
            m_spJewelOptionDiff.gameObject.SetActive(false);
        }
    }

    public void SetActiveCheckBox(bool bActive)
    {
        m_CheckBoxObj.SetActive(bActive);
    }

    public void DisplayJewlelInfo(int i)
    {
        // Logs the item name with the given number. It reads m_JewelItem, so InitJewelContent must
        // run first.
        Debug.Log(i + "th DisplayJewlelInfo() name = " + m_JewelItem.ItemNameId);
    }



}
