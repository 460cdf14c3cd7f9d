// Stand-in for the EZObjectPools package: the two scripts of it that the game names (through using aliases).
using UnityEngine;

namespace EZObjectPools
{
    public class SwManagerUI : MonoBehaviour { }
    public class CircularMotion : MonoBehaviour { }
}
