/*
 * Holds one animation clip's playback settings plus two runtime counters hidden from Unity's
 * inspector.
 */
using UnityEngine;

public class AnimationData {
	public AnimationClip clip;
	public string clipName;
	public float speed = 1.0f;
	
	public WrapMode wrapMode;
	public float transitionDuration = -1;
	
	[HideInInspector]
	public int timesPlayed;
	[HideInInspector]
	public int stateHash;
	
	public AnimationData() {
		
	}
}
