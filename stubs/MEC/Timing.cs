// Stand-in for More Effective Coroutines (MEC): the game only imports the namespace.
namespace MEC
{
    public class Timing : UnityEngine.MonoBehaviour { }
}
