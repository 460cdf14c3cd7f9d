using UnityEngine;

public class GachaTestCamera : MonoBehaviour {

    public  GachaTestCamera() {

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Needs MotionBlur and Colorful.RadialBlur on this object; if either is missing, enabling it
    /// throws.
    /// </summary>
    public void OnFX() {

        var motionBlur = GetComponent<MotionBlur>();
        var radialBlur = GetComponent<Colorful.RadialBlur>();

        motionBlur.enabled = true;
        radialBlur.enabled = true;

    }
}
