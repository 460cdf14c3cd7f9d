/*
 * Feeds two global shader vectors: the spot tuning values once at Start and, every frame, the
 * tracked transform's world position with w set to 0.
 */
using UnityEngine;

public class SpotLighter : MonoBehaviour {

    public Transform m_transform;

    public Vector4 _SpotRadPowDelta = new Vector4(7.6f, 0.31f, 4, 1);
    // Use this for initialization
    void Start () {
        Shader.SetGlobalVector("_SpotRadPowDelta", _SpotRadPowDelta);
    }
	
    void Update() {
        if(m_transform != null)
            Shader.SetGlobalVector("_SpotPosition", new Vector4(m_transform.position.x, m_transform.position.y, m_transform.position.z, 0f));        
    }
}
