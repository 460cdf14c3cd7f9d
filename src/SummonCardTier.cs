/*
 * Maps each card tier to a Resources path, filled once in the static constructor; GetPrefab loads
 * that prefab, and a tier missing from the map throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SummonCardTier
{
    static Dictionary<ESummonCardTier, string> SummonCardPrefabData;

    static SummonCardTier()
    {
        SummonCardPrefabData = new Dictionary<ESummonCardTier, string>
        {
            { ESummonCardTier.NORMAL, "Gacha/Prefabs/SummonCard" },
            { ESummonCardTier.RARE, "Gacha/Prefabs/SummonCard_R" }
        };
    }

    public static GameObject GetPrefab(this ESummonCardTier eCardTier)
    {
        string strPrefabPath = SummonCardPrefabData[eCardTier];
        return (GameObject)Resources.Load(strPrefabPath, typeof(GameObject));
    }
}
