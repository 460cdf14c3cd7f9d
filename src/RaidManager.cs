using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public class RaidManager : IxbeTra
{
    private static RaidManager m_Instance = null;

    public static RaidManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(RaidManager).Name).AddComponent<RaidManager>();
                else
                    m_Instance = new RaidManager();
            }
            return m_Instance;
        }
    }
}
