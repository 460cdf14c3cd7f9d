/*
 * Keeps one lazily created instance holding a string-keyed GameObject dictionary, which Destroy
 * empties.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

/// <summary>
/// 불러온 이펙트 리소스를 경로별로 보관해 다시 불러오지 않게 합니다.
/// </summary>
public class EffectResourcesManager : IxbeTra
{
    private static EffectResourcesManager m_Instance = null;
    public Dictionary<string, GameObject> m_EffectResObj = new Dictionary<string, GameObject>();

    public static EffectResourcesManager instance
    {
        get
        {
            // The (object) cast catches a field that was never set. The second test uses Unity's
            // overloaded ==, so a destroyed component is replaced while MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(EffectResourcesManager).Name).AddComponent<EffectResourcesManager>();
                else
                    m_Instance = new EffectResourcesManager();
            }
            return m_Instance;
        }
    }

    public override void Destroy()
    {
        m_EffectResObj.Clear();
    }
}
