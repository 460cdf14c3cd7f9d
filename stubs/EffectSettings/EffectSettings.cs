// Stand-in for the EffectSettings script of a particle effects pack: whether the effect is shown.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public bool IsVisible = true;
}
