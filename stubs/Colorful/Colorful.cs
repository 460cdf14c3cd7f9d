// Stand-in for Colorful (camera colour effects): the effects keep their settings and draw nothing.
using UnityEngine;

namespace Colorful
{
    public class HueSaturationValue : MonoBehaviour { }
    public class RadialBlur : MonoBehaviour { }
}
