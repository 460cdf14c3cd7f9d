/*
 * A MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class IPreloadSequence : MonoBehaviour
{
	void Start ()
    { }
	
	void Update ()
    { }
}
