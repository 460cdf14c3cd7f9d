using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public class NpcManager : IxbeTra
{
    private static NpcManager m_Instance = null;

    public static NpcManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(NpcManager).Name).AddComponent<NpcManager>();
                else
                    m_Instance = new NpcManager();
            }
            return m_Instance;
        }
    }
}
