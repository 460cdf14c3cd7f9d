/*
 * Maps each EBlacksmithShopObject key to the GameObject found under a root Transform, at the child
 * path that EnumString.GetString gives for that key, and exposes the map through a read-only
 * indexer.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BlacksmithShopUiObject : IDisposable {
    /// <summary>
    /// The map starts empty. FindObject fills it, and calling FindObject a second time would throw
    /// on Add because the keys are already present.
    /// </summary>
    Dictionary<EBlacksmithShopObject, GameObject> m_dicObject = new Dictionary<EBlacksmithShopObject, GameObject>();

    //----- Constructor -----
    public BlacksmithShopUiObject() {
        Init();
    }

    public GameObject this[EBlacksmithShopObject eKey] {
        get { return m_dicObject[eKey]; }
    }

    void Init() {
        m_dicObject = new Dictionary<EBlacksmithShopObject, GameObject>();
    }

    public void FindObject(Transform kRootTran) {
        // Every enum value is looked up. If a child is missing, FindChild returns null and the
        // .gameObject access that follows throws, which ends the loop.
        foreach(EBlacksmithShopObject eBlacksmithUi in Enum.GetValues(typeof(EBlacksmithShopObject))) {
            Find(kRootTran, eBlacksmithUi);
        }
    }

    void Find(Transform kRootTran, EBlacksmithShopObject eKey, bool bActive) {
        Transform kTransform = kRootTran.FindChild(EnumString.GetString(eKey));
        m_dicObject.Add(eKey, kTransform.gameObject);
        m_dicObject[eKey].SetActive(bActive);
    }

    void Find(Transform kRootTran, EBlacksmithShopObject eKey) {
        Transform kTransform = kRootTran.FindChild(EnumString.GetString(eKey));
        m_dicObject.Add(eKey, kTransform.gameObject);
    }

    public void Destroy() {
        m_dicObject.Clear();
    }

    public void Dispose() {
        Destroy();
    }
}
