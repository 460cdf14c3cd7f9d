/*
 * Serializable day settings: Rayleigh and Mie multipliers, brightness, haziness and a black color.
 */
using System;
using UnityEngine;

[Serializable]
public class DayParameters {
	public float RayleighMultiplier = 1.0f;
	public float MieMultiplier = 0.1f;
	public float Brightness = 10.0f;
	public float Haziness = 0.5f;
	public Color Color = Color.black;
}
