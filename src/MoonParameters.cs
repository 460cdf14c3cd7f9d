/*
 * Serializable moon settings: phase, a dim default light intensity, black halo.
 */
using System;
using UnityEngine;

[Serializable]
public class MoonParameters {
	public float Phase;
	public float LightIntensity = 0.05f;
	public Color HaloColor = Color.black;
}
