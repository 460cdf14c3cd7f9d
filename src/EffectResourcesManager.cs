using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public class EffectResourcesManager : IxbeTra
{
    private static EffectResourcesManager m_Instance = null;

    public static EffectResourcesManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(EffectResourcesManager).Name).AddComponent<EffectResourcesManager>();
                else
                    m_Instance = new EffectResourcesManager();
            }
            return m_Instance;
        }
    }
}
