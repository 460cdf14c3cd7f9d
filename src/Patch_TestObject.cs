/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Patch_TestObject : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
