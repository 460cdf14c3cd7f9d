/*
 * Scrolls one texture's offset on one material of the renderer each frame, at a set rate per
 * second.
 */
using UnityEngine;

public class NxTextureUVScroll : MonoBehaviour {

	
	public string textureName = "_MainTex";
	public Vector2 UVaniRate = new Vector2(1.0f, 1.0f);
	public int materialIndex = 0;
	private Vector2 TexUVScale;
	private Vector2 texcoord = Vector2.zero;
	void Start () {
		TexUVScale = GetComponent<Renderer>().material.GetTextureScale(textureName);	
	}
	
	void LateUpdate () {

		// Unscaled time keeps scrolling while Time.timeScale is zero.
		texcoord += UVaniRate * Time.unscaledDeltaTime;
		// Wrapping keeps the offset small. For example, with a rate of 1 after 1.25 seconds, x is
		// 0.25.
		texcoord.x = texcoord.x % 1.0f;	texcoord.y = texcoord.y % 1.0f;		
		if( GetComponent<Renderer>().enabled )
		{
			GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, texcoord);
		}
		
	}
}
