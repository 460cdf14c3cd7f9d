/*
 * Destroys its GameObject selfdestruct_in seconds, default 4, after Start runs.
 */
using UnityEngine;

public class SelfDestructKS : MonoBehaviour {

    public float selfdestruct_in = 4;

	void Start () {
        Destroy(this.gameObject, selfdestruct_in);
	}
}
