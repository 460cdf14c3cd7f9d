/*
 * Empty MonoBehaviour used as a common base class, for example by the raid popup.
 */
using ObteVex;
using UnityEngine;

public class BaseScene : MonoBehaviour {


}
