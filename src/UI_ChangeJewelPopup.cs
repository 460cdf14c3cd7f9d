/*
 * Shows a popup for swapping the jewel in one socket of an item. The header describes the jewel
 * now in that socket, or the empty socket, and a scrolling table lists inventory jewels that fit
 * it, highest value first. SetJewelPopupForChange must run after Awake: it fills the header,
 * filters and sorts the candidates, and hands InitContent to KSTableUtil as the row builder.
 * Clicking a row records the selection, and the change button sends an equip request to the
 * server. RemoveChangedJewel later applies the equip locally, and hiding the popup tears it down
 * and removes it from the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObteVex;

public class UI_ChangeJewelPopup : BaseUIComponent
{
    /// <summary>
    /// Jewel now in the target socket. It is null when the socket is empty, and then rows show no
    /// gain arrow.
    /// </summary>
    private ItemData    m_CurEquipJewel;
    private ItemData    m_BaseItem;
    /// <summary>
    /// Set by row clicks and again by ClickChangeJewel. RemoveChangedJewel passes it on, so it must
    /// be assigned before that call.
    /// </summary>
    public ItemData     m_SelectedJewel;
    private int         m_CurEquipJewelSocketIndex;

    UISprite                    m_spEquipJewelIcon;
    UILabel                     m_lbEquipJewelName;
    UILabel                     m_lbEquipJewelOptionValue;
    GameObject                  m_spOKBlock;
    GameObject                  m_lbNone;
    GameObject                  m_TableObj;
    KSTableUtil                 m_tableUtill;
    /// <summary>
    /// Position in m_jewelInInventory of the chosen row. It starts at 0, so the top (highest-value)
    /// jewel counts as selected until a row is clicked.
    /// </summary>
    public int m_nSelectedIndex;

    /// <summary>
    /// Candidate jewels after filtering and sorting; row indexes from the table refer to this list.
    /// </summary>
    List<ItemData> m_jewelInInventory;
    /// <summary>
    /// Row components added by InitContent, walked to move the check mark and to refresh gain
    /// values.
    /// </summary>
    List<UI_ChangeJewel_Content> m_JewelCont;

    /// <summary>
    /// Caches header widgets, sets localized labels and wires the buttons. The lists are only
    /// allocated here, and DestroyChangejewelPopup sets them to null.
    /// </summary>
    private void Awake()
    {
        m_JewelCont = new List<UI_ChangeJewel_Content>();
        m_jewelInInventory = new List<ItemData>();

        UILabel title = transform.FindChild("UI_Title/Label").GetComponent<UILabel>();
        title.text = CDataManager.m_LocalText["change_jewel"];
      
        m_spEquipJewelIcon = transform.FindChild("UI_EquipedJewel/Sp_Jewel").GetComponent<UISprite>();
        m_lbEquipJewelName = transform.FindChild("UI_EquipedJewel/Lb_Name").GetComponent<UILabel>();
        m_lbEquipJewelOptionValue = transform.FindChild("UI_EquipedJewel/Lb_OptionValue").GetComponent<UILabel>();
        m_TableObj = transform.FindChild("UI_Table").gameObject;
        m_tableUtill = m_TableObj.AddComponent<KSTableUtil>();

        UIButton btOkButton = transform.FindChild("UI_Button/Bt_Ok").GetComponent<UIButton>();
        EventDelegate.Set(btOkButton.onClick, delegate {
            ClickChangeJewel();
        });
        UILabel Oklabel = btOkButton.transform.FindChild("Label").GetComponent<UILabel>();
        Oklabel.text = CDataManager.m_LocalText["change"];

        // Lock sprite over the OK button, shown when no jewel fits so nothing can be sent from an
        // empty list.
        m_spOKBlock = transform.FindChild("UI_Button/Sp_OkLock").gameObject;

        UILabel OkBlockLabel = m_spOKBlock.transform.FindChild("Label").GetComponent<UILabel>();
        OkBlockLabel.text = CDataManager.m_LocalText["change"];

        UIButton btCancelButton = transform.FindChild("UI_Button/Bt_Cancel").GetComponent<UIButton>();
        EventDelegate.Set(btCancelButton.onClick, delegate {
            ClickCancel();
        });
        UILabel btCancelLabel = btCancelButton.transform.FindChild("Label").GetComponent<UILabel>();
        btCancelLabel.text = CDataManager.m_LocalText["cancel"];

        UIButton btCloseButton = transform.FindChild("UI_Button/Bt_Close").GetComponent<UIButton>();
        // The close button behaves exactly like Cancel and tears the popup down.
        EventDelegate.Set(btCloseButton.onClick, delegate {
            ClickCancel();
        });

        m_lbNone = transform.FindChild("Lb_None").gameObject;
        UILabel lbNotExistJewel = transform.FindChild("Lb_None").GetComponent<UILabel>();
        lbNotExistJewel.text = CDataManager.m_LocalText["not_exist_equip_jewel"];
    }

    void SetCurEquipJewelInfo(ItemData curEquipJewel)
    {

        // The name is drawn in the grade colour, then the first random option's name in a fixed
        // cyan tag; in this NGUI markup, [-] closes a colour.
        string strColor = ItemManager.instance.GetGradeColor16(curEquipJewel.Grade);
        m_CurEquipJewel = curEquipJewel;

        m_spEquipJewelIcon.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
        m_spEquipJewelIcon.spriteName = curEquipJewel.SpriteName;
        m_lbEquipJewelName.text = string.Format(strColor+"{0}[-]([24C4EEFF]{1}[-])", curEquipJewel.ItemNameId, CDataManager.m_affectCodeNameDic[curEquipJewel.m_randomOptions[0].affectCode]);
        // For the flat-add sub-kinds the value is cast to int, dropping the fraction (12.7 shows
        // as 12); other kinds format the float as stored.
        if (curEquipJewel.ItemSubKind == ItemData.eITEM_SUB_KIND.JEWEL_DEFENCE_ADD ||
            curEquipJewel.ItemSubKind == ItemData.eITEM_SUB_KIND.JEWEL_ATTACK_ADD ||
            curEquipJewel.ItemSubKind == ItemData.eITEM_SUB_KIND.JEWEL_HP_ADD)
        {
            m_lbEquipJewelOptionValue.text = string.Format(curEquipJewel.m_randomOptions[0].valueFormat, (int)curEquipJewel.m_randomOptions[0].value);
        }
        else
        {
            m_lbEquipJewelOptionValue.text = string.Format(curEquipJewel.m_randomOptions[0].valueFormat, curEquipJewel.m_randomOptions[0].value);
            
        }

    }

    void SetEmptyJewelInfo(ItemData baseItem, int socketIndex)
    {
        string strColor = ItemManager.instance.GetGradeColor16(ItemData.eGRADE.NORMAL);
        
        m_spEquipJewelIcon.atlas = ResourceManager.instance.GetAtlas("GEMSTONE_B");
        // The empty socket's grade picks the placeholder sprite, and the grade minus 11 indexes
        // jewelGroupName: grade 12 reads entry 1.
        m_spEquipJewelIcon.spriteName = ItemManager.instance.m_JewelSpriteNameDic[baseItem.SocketProp[socketIndex].grade];
        m_lbEquipJewelName.text = baseItem.jewelGroupName[baseItem.SocketProp[socketIndex].grade - 11] + " : " + CDataManager.m_LocalText["enable_equip"]; //장착가능
        // An empty socket has no option value, so its label is hidden.
        m_lbEquipJewelOptionValue.gameObject.SetActive(false);

    }

    /// <summary>
    /// Row builder called by KSTableUtil with the row object and its real index. Rows past the end
    /// of the list are hidden rather than filled.
    /// </summary>
    void InitContent(GameObject contentObj, int nWrapIndex, int nRealIndex)
    {
        UI_ChangeJewel_Content content = contentObj.GetComponent<UI_ChangeJewel_Content>();
        float diffValue = 0f;

        // A reused row object may already carry the component, so it is added only once.
        if (content == null)
        {
            content = contentObj.AddComponent<UI_ChangeJewel_Content>();
        }

        if (nRealIndex < m_jewelInInventory.Count)
        {
            ItemData jewelData = m_jewelInInventory[nRealIndex];

            if (m_CurEquipJewel != null)
            {
                diffValue = jewelData.m_randomOptions[0].value - m_CurEquipJewel.m_randomOptions[0].value;
            }
            else
            {
                diffValue = 0;
            }

            // Gain is clamped at zero. A candidate at 12.5 against an equipped 10 shows 2.5, and
            // anything lower shows no arrow.
            if (diffValue <= 0)
            {
                diffValue = 0;
            }
            content.InitJewelContent(jewelData, diffValue, nRealIndex, delegate { 
                ClickJewel(jewelData, content); 
            });
            m_JewelCont.Add(content);
            content.gameObject.SetActive(true);
            // The check mark follows m_nSelectedIndex, so a rebuilt row keeps the current
            // selection.
            content.SetActiveCheckBox(nRealIndex == m_nSelectedIndex);
        }

        else
        {
            content.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rows are matched by their stored real index, not list position, so only the clicked jewel's
    /// row ends up checked.
    /// </summary>
    void ClickJewel(ItemData jewel, UI_ChangeJewel_Content content)
    {
        m_SelectedJewel = jewel;
        m_nSelectedIndex = content.m_nIndex;
        for (int i = 0; i < m_JewelCont.Count; ++i)
        {
            m_JewelCont[i].SetActiveCheckBox(m_JewelCont[i].m_nIndex == m_nSelectedIndex);
        }
    }
    /// <summary>
    /// Reads the selection by index rather than relying on m_SelectedJewel; the popup stays open
    /// after sending.
    /// </summary>
    void ClickChangeJewel()
    {
        m_SelectedJewel = m_jewelInInventory[m_nSelectedIndex];

		// The request carries the base item's server id, the chosen jewel's server id and the
		// socket index saved by SetJewelPopupForChange.
		NetworkManager.instance.networkSender.SendEquipJewel(m_BaseItem.m_lServerUniqueId, m_jewelInInventory[m_nSelectedIndex].m_lServerUniqueId, m_CurEquipJewelSocketIndex);
    }

    void ClickCancel()
    {
        SetActiveChangeJewelPopup(false);
    }

    /// <summary>
    /// Entry point after the popup is created. The base item and socket index are kept for the
    /// equip request.
    /// </summary>
    public void SetJewelPopupForChange(ItemData baseItem, ItemData equipJewel, int socketIndex)
    {
        float diffValue = 0f;
        m_BaseItem = baseItem;
        m_CurEquipJewelSocketIndex = socketIndex;
        
        if (equipJewel != null)
        {
            SetCurEquipJewelInfo(equipJewel);
        }
        else
        {
            SetEmptyJewelInfo(baseItem, socketIndex);
        }

        int nJewelSubKind = 0;
        for(int i = 0; i < InventoryManager.instance.Jewels.Count; i++)
        {
            // nJewelSubKind holds the jewel's sub-kind as an int, not a count. It is compared
            // against the equipped jewel's sub-kind, or against the empty socket's grade.
            nJewelSubKind = (int)InventoryManager.instance.Jewels[i].ItemSubKind;
            // Jewels with no random options are logged and skipped, because the sort, the gain and
            // the labels all read option 0.
            if (InventoryManager.instance.Jewels[i].m_randomOptions.Count <= 0)
            {
                Debug.LogError("jewel random option null~~i == " + i);
                continue;
            }

            if (equipJewel != null)
            {
                if (nJewelSubKind == (int)equipJewel.ItemSubKind)
                {
                    m_jewelInInventory.Add(InventoryManager.instance.Jewels[i]);
                }
                
            }
            else 
            {
                if (nJewelSubKind == baseItem.SocketProp[socketIndex].grade)
                {
                    m_jewelInInventory.Add(InventoryManager.instance.Jewels[i]);
                    Debug.Log("===================== grade = " + baseItem.SocketProp[socketIndex].grade);
                }
            }
        }

        // Multiplying CompareTo by -1 reverses the order, so option values 3, 7, 5 become 7, 5, 3.
        int nVector = -1;   // SortDescending
        m_jewelInInventory.Sort((ItemData itemA, ItemData itemB) => itemA.m_randomOptions[0].value.CompareTo(itemB.m_randomOptions[0].value) * nVector); 
        // With no candidates, the OK lock and the none label cover the empty table.
        if (m_jewelInInventory.Count > 0)
        {
            m_spOKBlock.gameObject.SetActive(false);
            m_lbNone.gameObject.SetActive(false);
        }
        else
        {
            m_spOKBlock.gameObject.SetActive(true);
            m_lbNone.gameObject.SetActive(true);
        }

        // KSTableUtil builds the rows through InitContent, which fills m_JewelCont.
        m_tableUtill.SetInit(InitContent, m_jewelInInventory.Count);

        // Pairs each built row with the jewel at the same position and pushes the raw difference.
        // SetDiffValue itself hides zero or negative values.
        for (int i = 0; i < m_JewelCont.Count; ++i)
        {
            if (m_CurEquipJewel != null)
                diffValue = m_jewelInInventory[i].m_randomOptions[0].value - m_CurEquipJewel.m_randomOptions[0].value;
            else
                diffValue = 0f;
            m_JewelCont[i].SetDiffValue(diffValue);
        }
    }

    /// <summary>
    /// Passing false destroys the popup before deactivating it, while true only activates it.
    /// </summary>
    public void SetActiveChangeJewelPopup(bool bActive)
    {
        if (!bActive)
        {
            DestroyChangejewelPopup();
        }
        gameObject.SetActive(bActive);
    }

    public bool GetActiveChangeJewelPopup()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Applies the equip locally, using the jewel stored by the last click or send and the socket
    /// saved by SetJewelPopupForChange.
    /// </summary>
    public void RemoveChangedJewel(ItemData newItem)
    {
        InGameItemManager.instance.EquipJewel(newItem, m_SelectedJewel, m_CurEquipJewelSocketIndex);
    }

    /// <summary>
    /// Drops references, clears the lists, unregisters the popup from the inventory UI and asks
    /// SceneManager to delete the component, so a new popup must be created for the next change.
    /// </summary>
    public void DestroyChangejewelPopup()
    {
        m_CurEquipJewel     = null;
        m_SelectedJewel     = null;
        m_BaseItem          = null;
		if(m_JewelCont != null)
		{
            m_JewelCont.Clear();
            m_JewelCont = null;
		}
		if(m_jewelInInventory != null)
		{
            m_jewelInInventory.Clear();
			m_jewelInInventory = null;
		}

        InGameManager.instance.m_uiInven.m_ChangeJewelPopup = null;
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ChangeJewelPopup);
    }
}
