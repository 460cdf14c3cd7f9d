/*
 * Plays footstep clips while the controller is grounded and moving faster than 2 units per second,
 * and other clips when it is grounded and slower. After each clip it waits Speed seconds.
 */
using UnityEngine;
using System.Collections;

public class shagi : MonoBehaviour {
	
	public CharacterController controller;
	public AudioClip[] Shagi;
	public AudioClip[] ohhahh;
	
	public float Speed;
	IEnumerator Start () {
	
		while (true) {
			if (controller.isGrounded) {
							if (controller.velocity.magnitude > 2f) {
								// Each clip array needs at least one entry for this random index.
								// Clips play at half volume.
								GetComponent<AudioSource> ().PlayOneShot (Shagi [Random.Range (0, Shagi.Length)], 0.5f);
				
								yield return new WaitForSeconds (Speed);
						}
				}
				if (controller.isGrounded) {
						if (controller.velocity.magnitude < 2f) {
								GetComponent<AudioSource> ().PlayOneShot (ohhahh [Random.Range (0, ohhahh.Length)], 0.5f);
			
								yield return new WaitForSeconds (Speed);
								continue;
						}
				}
				// At exactly 2 units per second, or while airborne, it waits one frame.
				yield return 0;
			
			


		}
	
	
	}
}
