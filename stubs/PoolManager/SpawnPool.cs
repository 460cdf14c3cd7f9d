// Stand-in for PathologicalGames' PoolManager: a SpawnPool hands out real copies of a prefab and takes them back.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<Transform, Transform> m_prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> m_despawned = new List<Transform>();

        public Transform Spawn(Transform prefab)
        {
            Transform inst = m_despawned.Find(t => t != null && m_prefabOf[t] == prefab);
            if (inst != null) m_despawned.Remove(inst);
            else { inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform; m_prefabOf[inst] = prefab; }
            inst.parent = transform;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!m_prefabOf.ContainsKey(instance) || m_despawned.Contains(instance)) return;
            instance.gameObject.SetActive(false);
            m_despawned.Add(instance);
        }
    }
}
