/*
 * Serializable cloud settings whose float fields start at the defaults below.
 */
using System;

[Serializable]
public class CloudParameters {
	public float Tone = 1.5f;
	public float Shading = 0.5f;
	public float Density = 1.0f;
	public float Sharpness = 1.0f;
	public float Speed1 = 0.5f;
	public float Speed2 = 1.0f;
	public float Scale1 = 3.0f;
	public float Scale2 = 7.0f;
}
