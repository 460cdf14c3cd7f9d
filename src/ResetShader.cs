/*
 * Holds an empty Awake method, so the component itself does nothing.
 */
using UnityEngine;

public class ResetShader : MonoBehaviour
{
    void Awake()
    {
    }
}
