/*
 * Turns its direct children on and plays a sound the first time a collider on the Character layer
 * enters its trigger. Awake gathers and hides the children and adds an AudioSource if the object
 * has none.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEventArea : MonoBehaviour 
{
	private List<GameObject> m_gobjEventList;
	private bool m_bEvent = false;

	public AudioClip m_audioclip;
	private AudioSource m_as;

	// Use this for initialization
	void Awake () 
	{
		m_gobjEventList = new List<GameObject> ();

		m_as = GetComponent<AudioSource> ();
		if (m_as == null)
			m_as = gameObject.AddComponent<AudioSource> ();
		if (m_audioclip != null)
			m_as.clip = m_audioclip;

		for (int i = 0; i < transform.childCount; i++) 
		{
			m_gobjEventList.Add(transform.GetChild(i).gameObject);
			m_gobjEventList [i].gameObject.SetActive (false);
		}
	}
	
	public void OnTriggerEnter(Collider p_Collider)
	{
		if (false == m_bEvent) 
		{
			if (p_Collider.gameObject.layer == LayerMask.NameToLayer ("Character")) {
				for (int i = 0; i < m_gobjEventList.Count; i++) {
					if (!m_gobjEventList [i].activeSelf) {
						m_gobjEventList [i].SetActive (true);
					}
				}

				if (m_as != null)
					m_as.Play ();
			}
		}

		// Set after the first entry of any collider, whatever its layer, so from then on later
		// entries change nothing.
		m_bEvent = true;
	}
}
