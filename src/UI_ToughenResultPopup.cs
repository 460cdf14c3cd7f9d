/*
 * Result popup shown after an enhancement. It compares oldItem's stat at its old level with
 * newItem's at its new level and shows the exp bar and percentage, name, level or MAX marker and
 * icon. For equipment it also sets the grade backdrop and socket slots. Confirming closes it; if
 * the new item reached MaxLevel, it also empties the Toughen screen's slots when that screen is
 * present.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ToughenResultPopup : BaseUIComponent
{
    public void Init(ItemData oldItem, ItemData newItem, bool bGetAddExp)
    {
        /* 정보 */
        UILabel lbInfo = transform.Find("Lb_Info").GetComponent<UILabel>();
        lbInfo.text = InventoryManager.instance.GetItemStatName(oldItem);

        UILabel lbInfo_Before = transform.Find("Lb_Info_Before").GetComponent<UILabel>();
        lbInfo_Before.text = InventoryManager.instance.GetItemStatValue(oldItem, oldItem.enchantLevel);

        GameObject goChangeValue = transform.Find("UI_ChangeValue").gameObject;
        UILabel lbInfo_After = transform.Find("UI_ChangeValue/Lb_Info_After").GetComponent<UILabel>();
        UISprite spArrow = transform.Find("UI_ChangeValue/Sp_Arrow").GetComponent<UISprite>();

        GameObject goChangeNone = transform.Find("UI_ChangeNone").gameObject;

        // Only a level change shows the after value and arrow; an unchanged level shows the
        // no-change block.
        if (oldItem.enchantLevel != newItem.enchantLevel)
        {
            goChangeValue.SetActive(true);
            goChangeNone.SetActive(false);
            lbInfo_After.text = InventoryManager.instance.GetItemStatValue(newItem, newItem.enchantLevel);
        }
        else
        {
            goChangeValue.SetActive(false);
            goChangeNone.SetActive(true);
        }

        // 레벨업되면 변하는 스탯에 대한 값
        UISlider progressbar = transform.Find("Progress Bar").GetComponent<UISlider>();

        uint nStepExp = ItemManager.instance.GetExp(newItem);
        // Fraction of the step's exp, e.g. 45 of 60 gives 0.75; a step of 0 shows a full bar.
        progressbar.value = nStepExp != 0 ? (float)(newItem.m_fExp / nStepExp) : 1f;

        UILabel lbExpVal = transform.Find("Lb_LvVal").GetComponent<UILabel>();
        // Truncated to a whole percent, so 0.756 shows "75%".
        int nProgValue = (int)(progressbar.value*100f);
        lbExpVal.text = string.Format("{0}%",nProgValue);
        /* 강화 완료 */
        UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
        lbName.text = newItem.ItemNameId;
        UIButton btnConfirm = transform.Find("Bt_Confirm").GetComponent<UIButton>();
        EventDelegate.Set(btnConfirm.onClick, delegate ()
        {
            ClosePopup(newItem);
        });

        UILabel lbLevel = transform.Find("Lb_Level").GetComponent<UILabel>();
        UILabel lbMax = transform.Find("Lb_ToughenMax").GetComponent<UILabel>();
        if (newItem.MaxLevel == newItem.enchantLevel)
        {
            lbMax.gameObject.SetActive(true);
            lbLevel.gameObject.SetActive(false);
        }
        else
        {
            lbMax.gameObject.SetActive(false);
            lbLevel.gameObject.SetActive(true);
            lbLevel.text = string.Format("강화  +{0}", newItem.enchantLevel); //텍스트
        }
        UISprite spIconImg = transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
        spIconImg.atlas = ResourceManager.instance.GetAtlas(newItem.AtlasName);
        spIconImg.spriteName = newItem.SpriteName;
        /* 강화 완료된 아이템 등급 세팅 */
        UISprite spRank = transform.Find("UI_Item/Sp_Rank").GetComponent<UISprite>();

        // Only equipment gets a grade backdrop, named with the lower-cased grade.
        if (newItem.ItemKind == ItemData.eITEM_KIND.EQUIP) //일단은 이큅만.
        {
            spRank.spriteName = "bg_item_info_" + newItem.Grade.ToString().ToLower();
        }
        UISprite spAddExp = transform.Find("Sp_AddExp").GetComponent<UISprite>();
        spAddExp.gameObject.SetActive(bGetAddExp);

        // Finds and hides three socket slots, then shows the first SocketCount of them, so
        // SocketCount must be at most 3. Each jewel icon is visible only when that socket holds a
        // jewel.
        if (newItem.ItemKind == ItemData.eITEM_KIND.EQUIP) //일단은 이큅만.
        {
            List<GameObject> arSlot = new List<GameObject>();
            List<GameObject> arJewel = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                arSlot.Add(transform.Find("UI_Socket/Sp_Slot" + i).gameObject);
                arSlot[i].SetActive(false);
                arJewel.Add(arSlot[i].transform.Find("Sp_Jewel").gameObject);
            }
            for (int i = 0; i < newItem.SocketCount; i++)
            {
                arSlot[i].SetActive(true);
                arJewel[i].SetActive(newItem.m_jewels[i] != null ? true : false);
            }
        }
        else if (newItem.ItemKind == ItemData.eITEM_KIND.JEWEL)
            transform.Find("UI_Socket").gameObject.SetActive(false);

    }
    /// <summary>
    /// Removes the popup first. Reaching MaxLevel exactly then clears the Toughen screen's slots,
    /// and the null check covers that screen not being present.
    /// </summary>
    private void ClosePopup(ItemData newItem)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ToughenResultPopup);
        if (newItem.MaxLevel == newItem.enchantLevel)
        {
            UI_Toughen _toughen = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen); if (_toughen != null)
                _toughen.EmptyToughenSlots();
        }
    }
}
