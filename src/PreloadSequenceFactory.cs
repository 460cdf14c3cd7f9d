/*
 * Maps each preload segment to its matching sequence subclass and builds it with the managers and
 * callback passed in unchanged. PreloadComponent calls this once per segment while it initializes.
 */
using UnityEngine;

public class PreloadSequenceFactory
{
    public const string INVALID_SEGMENT = "error.. Invalid Segment";

    public static PreloadSequence Create(EPreloadSegment eSegment, SceneManager kSceneManager, InGameManager kInGameManager, PreloadSequence.delegateInitialiaze func)
    {
        PreloadSequence kSequence = null;

        switch (eSegment)
        {
            case EPreloadSegment.GLOBAL :
                kSequence = new PreloadSequence_Global(eSegment, kSceneManager, kInGameManager, func);
                break;

            case EPreloadSegment.DUNGEON :
                kSequence = new PreloadSequence_Dungeon(eSegment, kSceneManager, kInGameManager, func);
                break;

            case EPreloadSegment.NONSYNC_PVP :
                kSequence = new PreloadSequence_NonSyncPvp(eSegment, kSceneManager, kInGameManager, func);
                break;

            case EPreloadSegment.DUNGEON_ENCHANT :
                kSequence = new PreloadSequence_DungeonEnchant(eSegment, kSceneManager, kInGameManager, func);
                break;

            case EPreloadSegment.DUNGEON_REBIRTH :
                kSequence = new PreloadSequence_DungeonRebirth(eSegment, kSceneManager, kInGameManager, func);
                break;

            case EPreloadSegment.BOSS_DUNGEON :
                kSequence = new PreloadSequence_BossDungeon(eSegment, kSceneManager, kInGameManager, func);
                break;
        }

        // A segment with no case here gets null back.
        return kSequence;
    }
}
