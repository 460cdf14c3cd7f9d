// Stand-in for PathologicalGames' PoolManager: the game imports its namespace and takes nothing from it.
namespace PathologicalGames
{
    public class SpawnPool : UnityEngine.MonoBehaviour { }
}
