/*
 * Adds a kinematic Rigidbody and an upright trigger capsule to the object at runtime.
 * bColliderEnter then reports whether the object is inside a collider tagged Col.
 */
using UnityEngine;

public class CharacterTriggerCheck : MonoBehaviour {

    private Rigidbody m_rbTempPosition = null;
    private CapsuleCollider m_ccTempPosition = null;

    private bool m_bColliderEnter = false;

    private CameraManager m_CameraManager = null;

	// Use this for initialization
	void Start () {
        // Unity sends trigger messages only when one side has a Rigidbody, and a kinematic one
        // lets them arrive without physics moving the object.
        m_rbTempPosition = gameObject.AddComponent<Rigidbody>();
        m_rbTempPosition.isKinematic = true;
        m_rbTempPosition.useGravity = false;

        m_ccTempPosition = gameObject.AddComponent<CapsuleCollider>();
        m_ccTempPosition.center = new Vector3(0.0f, 1.0f, 0.0f);
        m_ccTempPosition.radius = 0.56f;
        m_ccTempPosition.height = 2.0f;
        // Direction 1 aligns the capsule along Y, and with center 1 and height 2 it spans from the
        // pivot up to 2 units.
        m_ccTempPosition.direction = 1;
        m_ccTempPosition.isTrigger = true;
        m_CameraManager = Camera.main.GetComponent<CameraManager>();
	}

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Col"))
        {
            m_bColliderEnter = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Col"))
        {
            m_bColliderEnter = false;
        }
    }

	public bool bColliderEnter
    {
        get { return m_bColliderEnter; }
        set { m_bColliderEnter = value; }
    }
}
