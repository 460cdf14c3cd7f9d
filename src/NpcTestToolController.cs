/*
 * Registers the NPC test tool as the active UI component with SceneManager on Awake.
 */
using UnityEngine;

public class NpcTestToolController : MonoBehaviour {

	public int m_nNpcCode = 10001;

	// Use this for initialization
	void Awake () {
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.NpcTestTool );
	}
	
	void Start () {
		
	}

	void Update () {
		
	}
}
