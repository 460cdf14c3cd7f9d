/*
 * Extension on the random box tier that loads the RandomBox prefab from Resources.
 */
using UnityEngine;


public static class RandomBoxTier
{
    public static GameObject GetPrefab(this ERandomBoxTier eRandomBox)
    {
        return (GameObject)Resources.Load("Gacha/Prefabs/RandomBox", typeof(GameObject));
    }
}
