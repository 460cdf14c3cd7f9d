/*
 * Deactivates and destroys this object one frame after CinemaEnd is called; EffectPlay does
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class ScenemaDirEventListener : MonoBehaviour 
{
    public void EffectPlay()
    {
    }

    public void CinemaEnd()
    {
        StartCoroutine(CinemaDestroy());  
    }

    IEnumerator CinemaDestroy()
    {
        yield return null;

        gameObject.SetActive(false);
        DestroyImmediate(gameObject);
    }
}
