/*
UI_ShopContent_Pkg
*/

using UnityEngine;
using blame_messages;
using System.Collections.Generic;
using System;

/// <summary>
/// Package row. The base fills the common row (price, button state), then this lays out one
/// icon-and-amount slot for each ShopData entry sharing the package's Index.
/// </summary>
public class UI_ShopPkgContents : UI_ShopContent {

    /// <summary>
    /// Template slot. The first content uses it directly; further contents are clones of it.
    /// </summary>
    private GameObject  m_goItemPrefab;
    private UILabel     m_lbInfo;

    /// <summary>
    /// Runs at the end of the base Awake; it only needs this object's own children.
    /// </summary>
    protected override void OnAwake()
    {
        m_goItemPrefab      = transform.FindChild("ItemGroup/Item" ).gameObject;
        m_lbInfo            = transform.FindChild("ItemGroup/Label").GetComponent<UILabel>();
    }

    public override void Init(ShopData _shopdata, Action<ShopData> _onClick )
    {
        // Base setup runs first so the button state, price and click handler are set even when the
        // slot rebuild below returns early.
        base.Init( _shopdata, _onClick );

        // Collects every ShopData row with the same Index, in table order. These rows are the
        // package contents.
        List<ShopData>      items       = new List<ShopData>();
        for(int i=0; i<CDataManager.ShopDatas.Count; i++)
        {
            if(CDataManager.ShopDatas[i].Index == _shopdata.Index)
            {
                items.Add(CDataManager.ShopDatas[i]);
            }
        }

        Transform trItemPrefab = m_goItemPrefab.transform;
        Transform trItemParent = trItemPrefab.parent;
        
        m_lbInfo.text = _shopdata.ItemDesc;

        // If the parent already holds a slot for every content besides the info label, and there is
        // more than one content, the slots were built earlier and are not rebuilt. Only the info text is refreshed.
        if (items.Count > 1 && trItemParent.childCount > items.Count)
            return;

        // Slots sit 50 apart and are centered on 0. Example: 3 items give minGap -50, so x = -50,
        // 0, 50. A single item sits at 0.
        float minGap = -25f * (items.Count - 1);
        for(int i=0; i<items.Count; i++)
        {
            ShopData item = items[i];
            if(i > 0)
                trItemPrefab = GameObject.Instantiate(m_goItemPrefab).transform;

            // SetParent keeps the world position by default, which can change local scale. Scale
            // and local position are therefore reset explicitly.
            trItemPrefab.SetParent(trItemParent);
            trItemPrefab.localScale = Vector3.one;
            trItemPrefab.localPosition = new Vector3(minGap + i * 50, 0, 0);

            UISprite icon = trItemPrefab.FindChild("icon" ).GetComponent<UISprite>();
            UILabel label = trItemPrefab.FindChild("Label").GetComponent<UILabel>();

            // Currency-like types format this through NumToUnitStr; countable items show the plain
            // number.
            long itemGainValue = UI_Shop.GetShopDataGainValue( item );

            switch(item.ItemType)
            {
                case ShopData.eNITEM_TYPE.GOLD:
                    {
                        icon.spriteName = "icon_s_gold";
                        label.text = UI_Menu.NumToUnitStr(itemGainValue);
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.CASH:
                    {
                        icon.spriteName = "icon_s_gem";
                        label.text = UI_Menu.NumToUnitStr(itemGainValue);
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.COIN:
                    {
                        icon.spriteName = "icon_s_coin";
                        label.text = UI_Menu.NumToUnitStr(itemGainValue);
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.LOTTO:
                    {
                        icon.spriteName = "icon_Treasure_s";
                        label.text = UI_Menu.NumToUnitStr(itemGainValue);
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.POTION_ATTACK:
                    {
                        icon.spriteName = "icon_potion_power_s";
                        label.text = UI_Menu.NumToUnitStr(itemGainValue);
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.POTION_SPEED:
                    {
                        icon.spriteName = "icon_potion_speed_s";
                        label.text = UI_Menu.NumToUnitStr(itemGainValue);
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.HEAL_POTION:
                    {
                        icon.spriteName = "icon_s_portion";
                        label.text = itemGainValue.ToString();
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.SKILL_POINT:
                    {
                        icon.spriteName = "icon_s_skillpoint";
                        label.text = itemGainValue.ToString();
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.SUMMON:
                    {
                        // The last decimal digit of Index picks the sprite: 1 gives "_n", 2 gives
                        // "_m", anything else gives "_p". Example: Index 2012 ends in 2 and gets
                        // "_m".
                        if(item.Index%10 == 1)
                        {
                            icon.spriteName = "icon_s_summon_n";
                        }
                        else if(item.Index%10 == 2)
                        {
                            icon.spriteName = "icon_s_summon_m";
                        }
                        else
                        {
                            icon.spriteName = "icon_s_summon_p";
                        }
                        label.text = itemGainValue.ToString();
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.ENCHANT_STONE:
                    {
                        icon.spriteName = "UpgradeStone_s";
                        label.text = itemGainValue.ToString();
                        icon.MakePixelPerfect();
                    }
                    break;
                case ShopData.eNITEM_TYPE.REBIRTH_STONE:
                    break;
                case ShopData.eNITEM_TYPE.ORICHALCON:
                    {
                        // Any ItemValue other than the four listed leaves the sprite and text as
                        // the template or clone had them.
                        switch(item.ItemValue)
                        {
                            case 10001:         // 간절한
                                {
                                    icon.spriteName = "Mat_Orichalcon_0";
                                    label.text = itemGainValue.ToString();
                                }
                                break;
                            case 10002:         // 영예로운
                                {
                                    icon.spriteName = "Mat_Orichalcon_1";
                                    label.text = itemGainValue.ToString();
                                }
                                break;
                            case 10003:         // 운명의
                                {
                                    icon.spriteName = "Mat_Orichalcon_2";
                                    label.text = itemGainValue.ToString();
                                }
                                break;
                            case 10004:         // 자유로운
                                {
                                    icon.spriteName = "Mat_Orichalcon_3";
                                    label.text = itemGainValue.ToString();
                                }
                                break;
                        }

                        icon.MakePixelPerfect();

                        // After MakePixelPerfect sets native size, the icon is scaled to width 50
                        // with the same aspect. Example: native 64x80 gives rate 1.25, so 50x62
                        // after truncating 62.5.
                        float kHeightRate = 0f;
                        kHeightRate = icon.height / (float)icon.width;
                        icon.width = 50;
                        icon.height = (int) (icon.width * kHeightRate);
                    }
                    break;
            }
        }
    }
}
