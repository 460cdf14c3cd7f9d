/*
 * Plays the particle effect and this object's AudioSource when a Player-tagged collider enters the
 * trigger; any collider leaving stops both.
 */
using UnityEngine;

public class ActivateEffects : MonoBehaviour {

    public ParticleSystem particleEffect;
	
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.tag=="Player"){
			
		particleEffect.Play();
		GetComponent<AudioSource>().Play();
		}
	}
	
	void OnTriggerExit(Collider other){
		
		particleEffect.Stop();
		GetComponent<AudioSource>().Stop();
	}
}
