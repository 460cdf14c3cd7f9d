/*
 * Serializable sun settings holding default light intensity, falloff and coloring.
 */
using System;

[Serializable]
public class SunParameters {
	public float LightIntensity = 0.75f;
	public float Falloff = 1.25f;
	public float Coloring = 0.25f;
}
