/*
 * Exposes two public methods with empty bodies, so calls do nothing.
 */
using UnityEngine;

public class AnimationTester : MonoBehaviour {

    public void HitPoint_Attack(int hit_Idx)
    {
    }

    public void FX()
    {
    }
}
