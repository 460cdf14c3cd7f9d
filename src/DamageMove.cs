/*
 * Moves its object up in local space at 100 units per second.
 */
using UnityEngine;

public class DamageMove : MonoBehaviour {
	
    private float m_fSpeed = 100;

	void Update () 
	{
        this.transform.localPosition += new Vector3(0, 1f, 0) * m_fSpeed * Time.deltaTime;
	}
}
