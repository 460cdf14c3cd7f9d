/*
 * Loads UI atlases from Resources under "UI/Atlas/" and caches each one by name, so a name is
 * loaded only once after its load succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class ResourceManager : IxbeTra
{
    private static ResourceManager m_Instance = null;

    private Dictionary<string, UIAtlas> m_dyAtlas = new Dictionary<string, UIAtlas>();

    public static ResourceManager instance
    {
        get
        {
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = CreateManager(typeof(ResourceManager).Name).AddComponent<ResourceManager>();
                else
                    m_Instance = new ResourceManager();

                // Initialize runs only when the instance is created, giving it an empty atlas
                // cache.
                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_dyAtlas = new Dictionary<string, UIAtlas>();
    }

    public UIAtlas GetAtlas(string p_strName)
    {
        // A name whose prefab is missing returns null and is not cached, so later calls retry the
        // load; a prefab without a UIAtlas component caches null.
        if (m_dyAtlas.ContainsKey(p_strName) == false)
        {
            GameObject obj = Resources.Load("UI/Atlas/" + p_strName) as GameObject;

            if (obj != null)
            {
                m_dyAtlas.Add(p_strName, obj.GetComponent<UIAtlas>());
                obj = null;
            }
            else
                return null;
        }

        return m_dyAtlas[p_strName];
    }
}
