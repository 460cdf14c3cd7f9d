/*
 * Defines a MonoBehaviour with an empty Awake that keeps no state.
 */
using UnityEngine;

public class UI_Option_Layer1 : MonoBehaviour {

	void Awake ()
	{

	}
}
