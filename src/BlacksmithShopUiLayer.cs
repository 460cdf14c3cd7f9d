/*
 * Groups the blacksmith shop's UI GameObjects by shop state so that a whole state can be shown or
 * hidden in one call. On construction a BlacksmithShopUiObject finds every EBlacksmithShopObject
 * under the given root. InitUiLayer then builds one dictionary for each EBlacksmithShopState, and
 * each dictionary maps keys to those same GameObjects. An object can belong to several states:
 * UI_EQUIPMENTS sits in ENCHANT, DECOMPOSITION and CLOSE. SetUiLayer activates every object in a
 * state and then hands an equipment UI type and this layer to EquipmentUiType.Select, while
 * ResetUiLayer deactivates every object in a state. GetObject and GetButton read straight from the
 * full lookup and ignore the state grouping.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BlacksmithShopUiLayer : IDisposable {
    /// <summary>
    /// Lookup of every shop GameObject by key. It is filled once in Init and set to null by
    /// Destroy.
    /// </summary>
    BlacksmithShopUiObject m_kUiObject = null;
    /// <summary>
    /// Per-state groups built by InitUiLayer. The inner dictionaries hold references to the
    /// GameObjects in m_kUiObject, so toggling an object through one state's group also changes it
    /// for every other state that contains it.
    /// </summary>
    Dictionary<EBlacksmithShopState, Dictionary<EBlacksmithShopObject, GameObject>> m_dicUiLayer = null;

    //----- Constructor -----
    public BlacksmithShopUiLayer(Transform kRootTran) {
        Init(kRootTran);
    }

    //----- Initialize -----
    void Init(Transform kRootTran) {
        m_kUiObject = new BlacksmithShopUiObject();
        m_dicUiLayer = new Dictionary<EBlacksmithShopState, Dictionary<EBlacksmithShopObject, GameObject>>();

        // FindObject has to run before InitUiLayer, because AddUiLayerObject reads each GameObject
        // through m_kUiObject's indexer, and that indexer throws KeyNotFoundException for a key
        // that has not been found yet.
        m_kUiObject.FindObject(kRootTran);

        InitUiLayer();
    }

    void InitUiLayer() {
        // Every enum value gets its own dictionary. A state with no case in the switch below keeps
        // an empty group, so SetUiLayer and ResetUiLayer change nothing for it.
        foreach(EBlacksmithShopState eState in Enum.GetValues(typeof(EBlacksmithShopState))) {
            m_dicUiLayer.Add(eState, new Dictionary<EBlacksmithShopObject, GameObject>());

            switch(eState) {
                case EBlacksmithShopState.MAIN_MENU:
                    // The overload with false forces the top-level container hidden while the
                    // groups are built. The objects registered after it keep whatever active flag
                    // they already had.
                    AddUiLayerObject(eState, EBlacksmithShopObject.UI_MAIN_MENU, false);
                    AddUiLayerObject(eState, EBlacksmithShopObject.BT_MAIN_ENCHANT);
                    AddUiLayerObject(eState, EBlacksmithShopObject.BT_MAIN_DECOMPOSITION);
                    AddUiLayerObject(eState, EBlacksmithShopObject.BT_MAIN_MENU_BACK);
                    AddUiLayerObject(eState, EBlacksmithShopObject.LB_MAIN_MENU_NPC_NAME);
                    AddUiLayerObject(eState, EBlacksmithShopObject.LB_MAIN_MENU_TALK);
                    break;
                case EBlacksmithShopState.ENCHANT: {
                        // UI_EQUIPMENTS is registered in both ENCHANT and DECOMPOSITION, so
                        // ResetUiLayer on either state hides it for the other state as well.
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT, false);
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_EQUIPMENTS, false);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_EQUIPMENTS_PARTY_SLOT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_EQUIPMENTS_INVENTORYITEMS);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_EQUIPMENTS_SUBMENU_EQUIPMENTS);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_EQUIPMENTS_SUBMENU_INVENTORYITEMS);

                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_NOT_ENOUGH_GOLD);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_TOPINFO_GOLD);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ENCHANT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_ENCHANT_DISABLE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_BOTTOM);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_BOTTOM_COUNT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_BOTTOM_COST);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_BOTTOM_RATE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_BOTTOM_DISABLE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_MIDDLE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_MIDDLE_COUNT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_MIDDLE_COST);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_MIDDLE_RATE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_MIDDLE_DISABLE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_HIGH);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_HIGH_COUNT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_HIGH_COST);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_HIGH_RATE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_HIGH_DISABLE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_HIGHEST);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_HIGHEST_COUNT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_HIGHEST_COST);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ORICHALCON_HIGHEST_RATE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ORICHALCON_HIGHEST_DISABLE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_ENCHANT_ITEM);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_NAME);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_LEVEL);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_ITEM_ATT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_ATT_VALUE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_ATT_AFTER);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_ITEM_DEF);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_DEF_VALUE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_DEF_AFTER);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_ITEM_HP);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_HP_VALUE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_ITEM_HP_AFTER);

                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RATE_TEXT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RATE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_RESULT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_ENCHANT_RESULT_BG);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RESULT_TEXT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_ENCHANT_RESULT_LIGHT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_ENCHANT_RESULT_ITEM);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_NAME);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_LEVEL);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_STATUS);
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_ATT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_ATT_VALUE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_DEF);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_DEF_VALUE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_HP);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_HP_VALUE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ENCHANT_RESULT_CONFIRM);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_ENCHANT_BACK);

                        // The effect object is part of the group, so it is switched on and off
                        // together with the rest of the enchant state.
                        AddUiLayerObject(eState, EBlacksmithShopObject.FX_ENCHANT);
                    }
                    break;
                case EBlacksmithShopState.DECOMPOSITION: {
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_DECOMPOSITION, false);
                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_EQUIPMENTS, false);

                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_DECOMPOSITION);
                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_DECOMPOSITION);
                        AddUiLayerObject(eState, EBlacksmithShopObject.BT_DECOMPOSITION_BACK);

                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_DECOMPOSITION_ITEM);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_DECOMPOSITION_ITEM_NAME);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_DECOMPOSITION_MENU);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_DECOMPOSITION_NOTICE);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_DECOMP_RESULT);
                        AddUiLayerObject(eState, EBlacksmithShopObject.SP_DECOMP_RESULT_ITEM_ICON);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_NAME);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_COUNT);

                        AddUiLayerObject(eState, EBlacksmithShopObject.UI_DECOMP_GAINABLE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_DECOMP_GAINABLE);
                        AddUiLayerObject(eState, EBlacksmithShopObject.LB_DECOMP_GAINABLE_WARN);

                        AddUiLayerObject(eState, EBlacksmithShopObject.FX_DECOMPOSITION);
                    }
                    break;
                case EBlacksmithShopState.CLOSE:
                    // The CLOSE group holds only the four top-level containers.
                    // ResetUiLayer(CLOSE) deactivates them, and in Unity that hides all their
                    // children in the hierarchy whatever the children's own flags are.
                    AddUiLayerObject(eState, EBlacksmithShopObject.UI_MAIN_MENU);
                    AddUiLayerObject(eState, EBlacksmithShopObject.UI_ENCHANT);
                    AddUiLayerObject(eState, EBlacksmithShopObject.UI_DECOMPOSITION);
                    AddUiLayerObject(eState, EBlacksmithShopObject.UI_EQUIPMENTS);
                    break;
            }
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the same key is added twice, so each key can
    /// appear at most once per state.
    /// </summary>
    void AddUiLayerObject(EBlacksmithShopState eState, EBlacksmithShopObject eKey) {
        m_dicUiLayer[eState].Add(eKey, m_kUiObject[eKey]);
    }

    /// <summary>
    /// The activeSelf check skips the SetActive call when the object is already in the requested
    /// state.
    /// </summary>
    void AddUiLayerObject(EBlacksmithShopState eState, EBlacksmithShopObject eKey, bool bActive) {
        m_dicUiLayer[eState].Add(eKey, m_kUiObject[eKey]);
        GameObject goObject = m_dicUiLayer[eState][eKey];
        if(goObject.activeSelf != bActive) {
            m_dicUiLayer[eState][eKey].SetActive(bActive);
        }
    }

    /// <summary>
    /// Returns the live inner dictionary, not a copy. Adding or removing entries through it changes
    /// what SetUiLayer and ResetUiLayer toggle.
    /// </summary>
    public Dictionary<EBlacksmithShopObject, GameObject> GetUiLayerObjects(EBlacksmithShopState eState) {
        return m_dicUiLayer[eState];
    }

    /// <summary>
    /// Only MAIN_MENU, ENCHANT and DECOMPOSITION do anything here, and CLOSE falls through. For
    /// example, SetUiLayer(DECOMPOSITION) activates the decomposition group and selects
    /// SINGLE_INVENTORY.
    /// </summary>
    public void SetUiLayer(EBlacksmithShopState eBlacksmithState) {
        switch(eBlacksmithState) {
            case EBlacksmithShopState.MAIN_MENU:
                SetUiObject(eBlacksmithState, EEquipmentUiType.NONE);
                break;
            case EBlacksmithShopState.ENCHANT:
                SetUiObject(eBlacksmithState, EEquipmentUiType.NORMAL);
                break;
            case EBlacksmithShopState.DECOMPOSITION:
                SetUiObject(eBlacksmithState, EEquipmentUiType.SINGLE_INVENTORY);
                break;
        }
    }

    public void ResetUiLayer(EBlacksmithShopState eBlacksmithState) {
        Unset(eBlacksmithState);
    }

    /// <summary>
    /// The state's group is activated before EquipmentUiType.Select receives this layer, so that
    /// call sees every object of the state already active.
    /// </summary>
    void SetUiObject(EBlacksmithShopState eBlacksmithState, EEquipmentUiType eEquipmentUiType) {
        SetActiveUiObject(m_dicUiLayer[eBlacksmithState], true);
        EquipmentUiType.Select(eEquipmentUiType, this);
    }

    void Unset(EBlacksmithShopState eBlacksmithState) {
        SetActiveUiObject(m_dicUiLayer[eBlacksmithState], false);
    }

    /// <summary>
    /// Sets every object in the group, including those registered hidden. For example, UI_MAIN_MENU
    /// is hidden at build time but becomes visible on SetUiLayer(MAIN_MENU).
    /// </summary>
    void SetActiveUiObject(Dictionary<EBlacksmithShopObject, GameObject> dicObject, bool bActive = true) {
        GameObject goObject = null;
        foreach(KeyValuePair<EBlacksmithShopObject, GameObject> kPair in dicObject) {
            goObject = kPair.Value;
            goObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// Reads from the full lookup, so it works for any key whether or not that key belongs to the
    /// current state.
    /// </summary>
    public GameObject GetObject(EBlacksmithShopObject eKey) {
        return m_kUiObject[eKey];
    }

    public UIButton GetButton(EBlacksmithShopObject eKey) {
        // GetComponent returns null when the object has no UIButton.
        return m_kUiObject[eKey].GetComponent<UIButton>();
    }

    public void Destroy() {
        // Only the reference to the lookup is dropped. The per-state groups in m_dicUiLayer stay
        // in place.
        m_kUiObject = null;
    }

    public void Dispose() {
        Destroy();
    }
}
