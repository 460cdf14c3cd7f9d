// Stand-in for the A* Pathfinding Project (Pathfinding): the game imports the namespace and finds paths with the engine's NavMesh.
namespace Pathfinding
{
    public class Seeker : UnityEngine.MonoBehaviour { }
}
