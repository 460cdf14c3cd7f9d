using UnityEngine;

/// <summary>
/// An empty component with no behaviour of its own.
/// </summary>
public class UI_Option_Layer0 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
	}
}
