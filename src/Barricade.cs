/*
 * Turns on NavMesh carving for this object's obstacle two seconds after Awake, if it has one.
 */
using UnityEngine;

public class Barricade : MonoBehaviour 
{
	private UnityEngine.NavMeshObstacle m_Obstacle;

	// Use this for initialization
	void Awake () 
	{
		m_Obstacle = GetComponent<UnityEngine.NavMeshObstacle>();
		if(m_Obstacle != null)
		{
			Invoke("Carve",2.0f);
		}
	}
	void Carve()
	{
		m_Obstacle.carving = true;
	}
}
