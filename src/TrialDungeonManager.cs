using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public class TrialDungeonManager : IxbeTra
{
    private static TrialDungeonManager m_Instance = null;

    public static TrialDungeonManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(TrialDungeonManager).Name).AddComponent<TrialDungeonManager>();
                else
                    m_Instance = new TrialDungeonManager();
            }
            return m_Instance;
        }
    }
}
