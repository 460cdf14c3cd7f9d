/*
 * Hands out pooled UI widgets built from six prefabs, one pool per kind, and takes each back when
 * its display ends. Initialize creates the pools, and each pool's factory wraps a new UI instance
 * in a UIPoolItem that remembers its pool index. A New call takes an item, records its GameObject
 * in m_AllUIPoolObj and activates it. When the display ends, the UI_DamageGroup end callback runs
 * UIPoolItem.End, which hides the item and returns it through the singleton. Destroy and
 * RemoveDamageGroupPool tear the pools down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObteVex;

public class DamageUIManager : IxbeTra {
    private static DamageUIManager m_Instance;
    /// <summary>
    /// Creates the instance on first use, and again when a destroyed one is seen while MainManager
    /// exists. The cast to object tests the plain reference, while Unity's overloaded == also
    /// treats a destroyed component as null. With MainManager present the manager is added as a
    /// component on a created object; otherwise it is constructed directly.
    /// </summary>
    public static DamageUIManager instance { 
        get
        {
            if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if(MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(DamageUIManager).Name).AddComponent<DamageUIManager>();
                }
                else
                {
                    m_Instance = new DamageUIManager();
                }
            }

            return m_Instance;
        }
    }

    private ObjectPool<UIPoolItem> m_pUI_PC_DamagePool = null;
    private ObjectPool<UIPoolItem> m_pUI_NPC_DamagePool = null;
    private ObjectPool<UIPoolItem> m_pUI_CriticalPool = null;
    private ObjectPool<UIPoolItem> m_pUI_StatePool = null;
    private ObjectPool<UIPoolItem> m_pUI_HealPool = null;
    private ObjectPool<UIPoolItem> m_pUI_DropGoldPool = null;

    private List<GameObject> m_AllUIPoolObj = null;
    
    public override void Initialize()
    {
        // The number given to each UIPoolItem is its pool index, which End uses to choose the pool
        // to return to. It must match the pool it is built in, 0 to 5 in this order.
        m_pUI_PC_DamagePool = new ObjectPool<UIPoolItem>(() =>
        {
            return new UIPoolItem(KSUIManager.CreateUI("UI/Prefabs/UI_DamageGroup_PC"), 0);

        }, 10);

        m_pUI_NPC_DamagePool = new ObjectPool<UIPoolItem>(() =>
        {
            return new UIPoolItem(KSUIManager.CreateUI("UI/Prefabs/UI_DamageGroup_NPC"), 1);
        }, 32);

        m_pUI_CriticalPool = new ObjectPool<UIPoolItem>(() =>
        {
            return new UIPoolItem(KSUIManager.CreateUI("UI/Prefabs/UI_DamageGroup_Critical"), 2);
        }, 10);

        m_pUI_StatePool = new ObjectPool<UIPoolItem>(() =>
        {
            return new UIPoolItem(KSUIManager.CreateUI("UI/Prefabs/UI_DamageGroup_Evasion"), 3);
        }, 10);


        m_pUI_HealPool = new ObjectPool<UIPoolItem>(() =>
        {
            return new UIPoolItem(KSUIManager.CreateUI("UI/Prefabs/UI_HealGroup_PC"), 4);
        }, 10);

        m_pUI_DropGoldPool = new ObjectPool<UIPoolItem>(() =>
        {
            return new UIPoolItem(KSUIManager.CreateUI("UI/Prefabs/UI_DropGold_PC"), 5);
        }, 16);

        m_AllUIPoolObj = new List<GameObject>();
    }

    /// <summary>
    /// Clears and drops each pool that exists, so a repeated call skips pools already dropped, then
    /// runs the base teardown.
    /// </summary>
    public override void Destroy()
    {
        if (m_pUI_PC_DamagePool != null)
        {
            m_pUI_PC_DamagePool.Clear();
            m_pUI_PC_DamagePool = null;
        }

        if (m_pUI_NPC_DamagePool != null)
        {
            m_pUI_NPC_DamagePool.Clear();
            m_pUI_NPC_DamagePool = null;
        }

        if (m_pUI_CriticalPool != null)
        {
            m_pUI_CriticalPool.Clear();
            m_pUI_CriticalPool = null;
        }

        if (m_pUI_StatePool != null)
        {
            m_pUI_StatePool.Clear();
            m_pUI_StatePool = null;
        }

        if (m_pUI_HealPool != null)
        {
            m_pUI_HealPool.Clear();
            m_pUI_HealPool = null;
        }

        if (m_pUI_DropGoldPool != null)
        {
            m_pUI_DropGoldPool.Clear();
            m_pUI_DropGoldPool = null;
        }

        base.Destroy();
    }

    public eAffectCode GetAffectCode(string code)
    {
        // Builds the enum member name by prefixing e, so code X parses as eX. Enum.Parse throws
        // ArgumentException when no member has that name.
        return (eAffectCode)Enum.Parse(typeof(eAffectCode), "e" + code);
    }

    /// <summary>
    /// Initialize must have run first, since the pools are created there. The widget is recorded so
    /// RemoveDamageGroupPool can destroy it later. It is activated here because UIPoolItem keeps it
    /// hidden while pooled.
    /// </summary>
    public UI_DamageGroup NewPCDamgeUI()
    {
        UIPoolItem pPObj = m_pUI_PC_DamagePool.ObjectNew();
        UI_DamageGroup pDamageGroup = pPObj.m_Prefeb;
        m_AllUIPoolObj.Add(pDamageGroup.gameObject);
        pDamageGroup.gameObject.SetActive(true);
        return pDamageGroup;
    }

    public UI_DamageGroup NewNPCDamgeUI()
    {
        UIPoolItem pPObj = m_pUI_NPC_DamagePool.ObjectNew();
        UI_DamageGroup pDamage = pPObj.m_Prefeb;
        m_AllUIPoolObj.Add(pDamage.gameObject);
        pDamage.gameObject.SetActive(true);
        return pDamage;
    }

    public UI_DamageGroup NewCriCDamgeUI()
    {
        UIPoolItem pPObj = m_pUI_CriticalPool.ObjectNew();
        UI_DamageGroup pDamage = pPObj.m_Prefeb;
        m_AllUIPoolObj.Add(pDamage.gameObject);
        pDamage.gameObject.SetActive(true);
        return pDamage;
    }

    public UI_DamageGroup NewStateDamgeUI()
    {
        UIPoolItem pPObj = m_pUI_StatePool.ObjectNew();
        UI_DamageGroup pDamage = pPObj.m_Prefeb;
        m_AllUIPoolObj.Add(pDamage.gameObject);
        pDamage.gameObject.SetActive(true);
        return pDamage;
    }

    public UI_DamageGroup NewHealDamgeUI()
    {
        UIPoolItem pPObj = m_pUI_HealPool.ObjectNew();
        UI_DamageGroup pDamage = pPObj.m_Prefeb;
        m_AllUIPoolObj.Add(pDamage.gameObject);
        pDamage.gameObject.SetActive(true);
        return pDamage;
    }

    public UI_DamageGroup NewDropGoldUI()
    {
        UIPoolItem pPObj = m_pUI_DropGoldPool.ObjectNew();
        UI_DamageGroup pDamage = pPObj.m_Prefeb;
        m_AllUIPoolObj.Add(pDamage.gameObject);
        pDamage.gameObject.SetActive(true);
        return pDamage;
    }

    /// <summary>
    /// Unlike Destroy, this leaves the pool fields set. It then destroys every widget ever handed
    /// out by the New methods.
    /// </summary>
    public void RemoveDamageGroupPool()
    {
        if (m_pUI_PC_DamagePool != null)
            m_pUI_PC_DamagePool.Clear();
        if (m_pUI_NPC_DamagePool != null)
            m_pUI_NPC_DamagePool.Clear();
        if (m_pUI_CriticalPool != null)
            m_pUI_CriticalPool.Clear();
        if (m_pUI_StatePool != null)
            m_pUI_StatePool.Clear();
        if (m_pUI_HealPool != null)
            m_pUI_HealPool.Clear();
        if (m_pUI_DropGoldPool != null)
            m_pUI_DropGoldPool.Clear();

        for (int i = 0; i < m_AllUIPoolObj.Count; ++i)
        {
            DestroyObject(m_AllUIPoolObj[i]);
        }
    }
    
    /// <summary>
    /// Pairs one UI instance with its pool index. The constructor captures the starting local
    /// position and the child tweeners once, so Init can restore them on each reuse.
    /// </summary>
    private class UIPoolItem : PoolItem
    {
        public UI_DamageGroup m_Prefeb = null;
        private UITweener[] m_AllTweener = null;
        private int m_iIndex = 0;
        private Vector3 m_LocalPosition;
        public UIPoolItem(GameObject p_Prefeb, int p_iIndex)
        {
            m_Prefeb = p_Prefeb.AddComponent<UI_DamageGroup>();
            m_Prefeb.m_EndCallBack += new UI_DamageGroup.EndCallBack(End);
            m_LocalPosition = m_Prefeb.transform.localPosition;
            m_AllTweener = p_Prefeb.GetComponentsInChildren<UITweener>();
            m_Prefeb.gameObject.SetActive(false);
            m_iIndex = p_iIndex;
        }

        /// <summary>
        /// Rewinds and replays every child tweener and moves the widget back to its saved local
        /// position, so a reused item starts like a fresh one.
        /// </summary>
        public override void Init()
        {
            for (int i = 0; i < m_AllTweener.Length; ++i)
            {
                m_AllTweener[i].ResetToBeginning();
                m_AllTweener[i].PlayForward();
            }

            m_Prefeb.transform.localPosition = m_LocalPosition;
        }

        /// <summary>
        /// Reached through the UI_DamageGroup end callback. It hides the widget and returns this
        /// item to the pool for m_iIndex through the singleton. An index outside 0 to 5 hides the
        /// widget without returning it.
        /// </summary>
        public void End()
        {
            m_Prefeb.gameObject.SetActive(false);
            switch (m_iIndex)
            {
                case 0:
                    DamageUIManager.instance.m_pUI_PC_DamagePool.ObjectDelete(this);
                    break;
                case 1:
                    DamageUIManager.instance.m_pUI_NPC_DamagePool.ObjectDelete(this);
                    break;
                case 2:
                    DamageUIManager.instance.m_pUI_CriticalPool.ObjectDelete(this);
                    break;
                case 3:
                    DamageUIManager.instance.m_pUI_StatePool.ObjectDelete(this);
                    break;

                case 4:
                    DamageUIManager.instance.m_pUI_HealPool.ObjectDelete(this);
                    break;

                case 5:
                    DamageUIManager.instance.m_pUI_DropGoldPool.ObjectDelete(this);
                    break;
            }
        }
    }
}
