/*
 * Fills one entry of the enhancement list from an ItemData: name, icon, enhancement level, stat
 * line, socket and jewel markers, and grade art. Awake caches the child widgets by fixed path, so
 * it must have run before Init is called. Init then either fills and shows the info block, or
 * hides it and drops the click handlers. SetCheck toggles the selection mark on its own, and every
 * fill resets that mark to off.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Toughen_Content : MonoBehaviour {

    public int m_nContentIndex;

    private UILabel m_lbName;
    private UISprite m_spRankBack;
    private UISprite m_spItem;
    private UISprite m_spCheck;
    private UILabel m_lbToughen;
    private UILabel m_lbStat;

    private UIButton m_bt;
    private UISprite m_spGrade;

    private List<GameObject> m_goSocket = new List<GameObject>();
    private List<GameObject> m_goJewel = new List<GameObject>();

    private GameObject m_goActive;

	/// <summary>
	/// If a child path is missing, Find returns null and the chained GetComponent throws, so the
	/// prefab hierarchy must match these paths.
	/// </summary>
	void Awake()
    {
        m_lbName = transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
        m_spRankBack = transform.Find("UI_Info/Sp_Rank_Back").GetComponent<UISprite>();
        m_spItem = transform.Find("UI_Info/Sp_Item").GetComponent<UISprite>();
        m_spCheck = transform.Find("UI_Info/Sp_Check").GetComponent<UISprite>();
        m_lbToughen = transform.Find("UI_Info/Lb_Toughen").GetComponent<UILabel>();
        m_lbStat = transform.Find("UI_Info/Lb_Stat").GetComponent<UILabel>();

        m_bt = transform.Find("Bt_Background").GetComponent<UIButton>();
        
        m_spGrade = transform.Find("UI_Info/Sp_GradeValue").GetComponent<UISprite>();

        // Exactly three slots are cached, Sp_Slot0 to Sp_Slot2. m_goJewel[i] is the Sp_Jewel child
        // of m_goSocket[i], so the two lists share indices.
        for (int i = 0; i < 3; ++i)
        {
            m_goSocket.Add(transform.Find("UI_Info/UI_Socket/Sp_Slot" + i).gameObject);
            m_goJewel.Add(m_goSocket[i].transform.Find("Sp_Jewel").gameObject);
        }

        m_goActive = transform.Find("UI_Info").gameObject;
	}

    public void Init(ItemData itemData, EventDelegate.Callback callBack = null)
    {
        if (itemData != null)
        {
            SetItemData(itemData, callBack);
            m_goActive.SetActive(true);
        }
        else
        {
            // An empty entry hides its info and clears its click handlers, so tapping the blank
            // slot calls nothing.
            m_goActive.SetActive(false);
            m_bt.onClick.Clear();
        }
    }

    public void SetCheck(bool bActive)
    {
        m_spCheck.gameObject.SetActive(bActive);
    }

    private void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
    {
        m_lbName.text = itemData.ItemNameId;
        m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        m_spItem.spriteName = itemData.SpriteName;

        m_spCheck.gameObject.SetActive(false);
        // Level 0 shows a dash; level 3 shows "+3".
        m_lbToughen.text = itemData.enchantLevel != 0 ? "+" + itemData.enchantLevel : "-";
        m_lbStat.text = InventoryManager.instance.GetItemStatName(itemData) + " " +InventoryManager.instance.GetItemStatValue(itemData, itemData.enchantLevel);

        // EventDelegate.Set replaces the previous handlers instead of adding to them, so reusing
        // this entry for another item does not stack callbacks.
        EventDelegate.Set(m_bt.onClick, callBack);

        // All sockets are hidden first, then only the first SocketCount are shown. Each shown
        // socket displays its jewel when that jewel entry is non-null; with SocketCount 2, slot 2
        // stays hidden.
        for (int i = 0; i < 3; ++i)
        {
            m_goSocket[i].SetActive(false);
        }

        for (int i = 0; i < (int)itemData.SocketCount; ++i)
        {
            m_goSocket[i].SetActive(true);
            m_goJewel[i].SetActive(itemData.m_jewels[i] != null);

        }

        // The grade's enum name, upper-cased, picks both the rank badge sprite and the rank
        // background sprite.
        m_spGrade.spriteName = "img_info_rank_" + itemData.Grade.ToString().ToUpper();
        m_spGrade.gameObject.SetActive(true);
        transform.Find("UI_Info/Sp_Grade").gameObject.SetActive(true);
        m_spRankBack.spriteName = "img_ico_grade_" + itemData.Grade.ToString().ToUpper();
    }
}
