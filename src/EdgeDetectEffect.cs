/*
 * Blits each rendered frame through the inherited material, passing the squared threshold.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]

public class EdgeDetectEffect : ImageEffectBase
{
	public float threshold = 0.2f;
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// The value is squared first, so 0.2 is sent as 0.04.
		material.SetFloat("_Treshold", threshold * threshold);
		Graphics.Blit (source, destination, material);
	}
}
